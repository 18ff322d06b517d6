using System;
using System.Linq;
using System.Reflection;
using StepBack.Game;
using StepBack.Game.Characters;
using StepBack.Helpers;
using StepBack.WorldEmulator;
using Xunit;

namespace StepBack.Tests
{
    [Collection("Engine")]
    public class WorldTests
    {
        static readonly object bootLock = new object();
        static bool booted;

        /// <summary>
        /// A new simulation from a fixed seed, on the headless engine (no window, no animation
        /// thread), with commits done in place so the stored chain can be read at once.
        /// </summary>
        static WorldState NewSimulation()
        {
            lock (bootLock)
            {
                if (!booted)
                {
                    Program.headless = true;
                    typeof(GameEngine).GetMethod("PrepareMultimedia", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                    booted = true;
                }
            }
            TimeFlow.SyncCommit = true;
            GameEngine.InitializeNewSimulation(1234);
            return TimeFlow.getCurrentState();
        }

        [Fact]
        public void TimeFlowStepCommitsTheNextStateOfTheChain()
        {
            var before = NewSimulation();
            var after = TimeFlow.PerformStep();

            Assert.NotSame(before, after);
            Assert.Equal(before.Steps + 1, after.Steps);
            Assert.Equal(before.WorldStateId, after.PrevWorldStateId);
            Assert.Same(before, TransactionManager.RequestState(before.WorldStateId));
            Assert.Equal(before.GameState.CurrentPartyLocation, after.GameState.CurrentPartyLocation);
        }

        [Fact]
        public void BattleTurnThatDownsTheLastEnemyEndsTheBattle()
        {
            NewSimulation();
            var rat = SB.Rationale;
            rat.State.Context = GameContext.WORLD;
            var control = rat.GameCtx.GetControlEntity();
            var enemy = new WorldEntity(CharacterTemplates.Blerb);
            enemy.CharacterIdentity.Serial = Globals.Ctx.UniqueSerial;
            var spot = control.Location.TryMoveLeft().Value;
            rat.State.PushEntity(enemy, spot, rat.State.GetEntity(spot));

            Assert.True(BattleWorkFlow.RequestBattleSlot(enemy, 0, false, true, rat));
            Assert.Equal(GameContext.BATTLE, rat.State.Context);

            // The waits run until the friendly may act (10 before the enemy's 17), and its menu is built.
            BattleWorkFlow.MaxWaiters(rat);
            Assert.Equal(control.Serial, BattleWorkFlow.GetFriendlysTurn(rat.State).Serial);
            Assert.Contains(rat.BattleCtx.BattleMenu.SubItems, it => it.Name == "Attack");

            var ocx = new OperationContext(rat, control, enemy) { ctx_ExecutionContext = new OperationExecutionContext { damage = enemy.GetValue() + 3 } };
            BattleWorkFlow.ExecuteBattleAction(ocx, false, true, false);
            Assert.Equal(0, enemy.GetValue());
            Assert.Equal(1, BattleWorkFlow.Kills);

            BattleWorkFlow.BattleCheck(rat, false);
            Assert.Equal(GameContext.WORLD, rat.State.Context);
            Assert.All(rat.GameCtx.EnemyParty, it => Assert.Null(it));
            Assert.NotEqual(enemy.Serial, rat.State.GetEntity(spot).Serial);
        }

        [Fact]
        public void SavedSimulationLoadsBackTheSameState()
        {
            NewSimulation();
            // The chain restarts with one committed state, the one a load jumps back to.
            TransactionManager.PurgeLivingStates();
            var head = TransactionManager.RequestState(TimeFlow.getCurrentState().PrevWorldStateId);
            var saved = StaticExtensions.BinSerialize(head);

            TransactionManager.SaveState("worldtests");
            var id = TransactionManager.LoadState(false, "worldtests");

            Assert.Equal(head.WorldStateId, id);
            var loaded = TransactionManager.RequestState(id);
            Assert.NotSame(head, loaded);
            Assert.Equal(saved, StaticExtensions.BinSerialize(loaded));
        }

        [Fact]
        public void StepsCarryOverAreaAndSectorEdgesAndStopAtTheWorldEdge()
        {
            var areaEdge = new WLoc(0, 0, 0, 0, 47, 13);
            Assert.Equal(new WLoc(0, 0, 1, 0, 0, 13), areaEdge.TryMoveRight());
            Assert.Equal(new WLoc(0, 0, 0, 1, 47, 0), areaEdge.TryMoveDown());
            Assert.Equal(new WLoc(1, 0, 0, 2, 0, 5), new WLoc(0, 0, 2, 2, 47, 5).TryMoveRight());
            Assert.Null(new WLoc(0, 0, 0, 0, 0, 3).TryMoveLeft());
            Assert.Null(new WLoc(2, 2, 2, 2, 10, 13).TryMoveDown());
        }
    }
}
