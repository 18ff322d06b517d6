using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Game.Characters;
using StepBack.Game.Items;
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
        internal static WorldState NewSimulation()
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

        /// <summary>
        /// A battle step-back that reaches the chain start (0) or a parent no longer loaded while
        /// the enemy is still ahead stops there instead of retrying the same lookup for ever.
        /// </summary>
        [Theory]
        [InlineData(0L)]
        [InlineData(long.MaxValue)]
        public void BattleStepBackStopsWhereTheChainEnds(long missingParent)
        {
            var head = TransactionManager.RequestState(NewSimulation().PrevWorldStateId);
            head.PrevWorldStateId = missingParent;
            head.Context = GameContext.BATTLE;
            head.GameState.EnemyParty[0] = new WorldEntity(CharacterTemplates.Blerb);
            head.GameState.EnemyWaiting[0] = BattleWorkFlow.EnemyTurnWait - 1;

            var stepBack = Task.Run(() => TimeFlow.StepBack());

            Assert.True(stepBack.Wait(5000), "the step-back did not end");
            Assert.Same(head, stepBack.Result);
            Assert.Same(head, TimeFlow.getCurrentState());
        }

        /// <summary>
        /// A non-party character that steps onto an item takes it while it holds no more than two
        /// items, and leaves it on the ground once it holds more.
        /// </summary>
        [Theory]
        [InlineData(0, true)]
        [InlineData(3, false)]
        public void ACharacterSteppingOnAnItemPicksItUpUnlessItsHandsAreFull(int held, bool picksUp)
        {
            NewSimulation();
            var state = SB.Rationale.State;
            var from = state.GameState.GetControlEntity().Location.TryMoveLeft().Value;
            var to = from.TryMoveLeft().Value;
            var walker = new WorldEntity(CharacterTemplates.Blerb);
            walker.CharacterIdentity.Items = Enumerable.Range(0, held).Select(_ => ItemTemplates.Rock).Cast<ItemEntity>().ToList();
            var apple = ItemTemplates.Apple;
            state.PushEntity(walker, from, state.GetEntity(from));
            state.PushEntity(new WorldEntity(apple), to);

            state.MoveEntity(walker, from, to);

            Assert.Equal(picksUp, walker.CharacterIdentity.Items.Contains(apple));
            Assert.Equal(held + (picksUp ? 1 : 0), walker.CharacterIdentity.Items.Count);
            Assert.Equal(!picksUp, walker.WorldHold.ItemIdentity == apple);
        }

        static void WaitUntil(Func<bool> done, string what, int seconds = 30)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!done())
            {
                Assert.False(Program.error, $"an error screen came up while waiting until {what}");
                Assert.True(DateTime.UtcNow < end, $"timed out waiting until {what}");
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// An enemy put beside the party by hand is walked into with the left arrow in the world
        /// scene: the battle scene opens, and Attack (Enter on the menu, Enter on the enemy) is
        /// played turn after turn, the menu coming back each time, until the enemy is down and the
        /// game is back in the world without it.
        /// </summary>
        [Fact]
        public void AnEnemyWalkedIntoIsFoughtWithAttackToTheWin()
        {
            NewSimulation();
            ActionFactory.ClearTransactionQueue(true);
            Program.error = false;
            var rat = SB.Rationale;
            rat.State.Context = GameContext.WORLD;
            rat.State.Facts.CanMoveParty = true;
            var control = rat.GameCtx.GetControlEntity();
            // The story's start trigger, run by the first context transition, is not this test's.
            ActionFactory.RemoveTriggers(control);
            var enemy = new WorldEntity(CharacterTemplates.Blerb);
            enemy.CharacterIdentity.Serial = Globals.Ctx.UniqueSerial;
            // Two hits of Simon's punch: an exchange, the menu back, and the winning turn.
            enemy.SetValue(2);
            var spot = control.Location.TryMoveLeft().Value;
            rat.State.PushEntity(enemy, spot, rat.State.GetEntity(spot));

            var stop = new CancellationTokenSource();
            var clock = GameTests.TransitionClock(stop.Token);
            try
            {
                ActionFactory.SetAnimatedForeground(new ScenePackage { Raster = GameEngine.Foreground_SubRaster, Name = "SCENE_World", ctx_rationale = rat });
                WaitUntil(() => ActionFactory.CurrentForegroundPackage.fn_running && ActionFactory.NotInTransition, "the world scene runs");
                Program.EvalKey(ConsoleKey.LeftArrow);
                WaitUntil(() => ActionFactory.CurrentForeground == "SCENE_Battle", "the battle scene opens");
                var battle = ActionFactory.CurrentForegroundPackage;
                Assert.Equal(GameContext.BATTLE, SB.Rationale.State.Context);

                int turns = 0;
                while (SB.Rationale.State.Context == GameContext.BATTLE)
                {
                    Assert.True(++turns <= 10, "the battle did not end");
                    WaitUntil(() => ActionFactory.NotInTransition && BattleSceneController.ActionPanel != null, "the battle menu is up");
                    var menu = BattleSceneController.ActionPanel;
                    foreach (var key in new[] { ConsoleKey.Enter, ConsoleKey.Enter })
                    {
                        Program.EvalKey(key);
                        WaitUntil(() => ActionFactory.CurrentForegroundPackage.fn_input == null, "the key is taken");
                    }
                    // The menu comes back for the next turn (a new one), or the battle is over.
                    WaitUntil(() => SB.Rationale.State.Context != GameContext.BATTLE
                        || ActionFactory.NotInTransition && BattleSceneController.ActionPanel != null && BattleSceneController.ActionPanel != menu, "the turn is played");
                }
                WaitUntil(() => ActionFactory.CurrentForeground == "SCENE_World" && ActionFactory.NotInTransition, "the world scene is back");
                var world = ActionFactory.CurrentForegroundPackage;
                // The battle scene ends without sending the game to the world a second time.
                WaitUntil(() => !battle.fn_running, "the battle scene has ended");
                Assert.True(ActionFactory.NotInTransition);
                Assert.Same(world, ActionFactory.CurrentForegroundPackage);

                Assert.Equal(2, turns);
                Assert.Equal(1, BattleWorkFlow.Kills);
                Assert.All(SB.Rationale.GameCtx.EnemyParty, it => Assert.Null(it));
                Assert.NotEqual(enemy.Serial, SB.Rationale.State.GetEntity(spot).Serial);
                Assert.False(Program.error);
            }
            finally
            {
                // No scene is left to run, nor to be brought back by a later microprogram.
                ActionFactory.CurrentForeground = null;
                ActionFactory.CurrentForegroundPackage = null;
                ActionFactory.CurrentBackground = null;
                stop.Cancel();
                clock.Wait(2000);
                ActionFactory.ClearTransactionQueue(true);
            }
        }

        /// <summary>
        /// The scrambled enemies (BadData) that New Game places near the start take another form
        /// on their turn; one of them walks up to the party, which only paces between two tiles
        /// and never steps into anything, and asks for the battle itself (its own head start and
        /// MISSION_Fight, not the bump of a party walking into it).
        /// </summary>
        [Fact]
        public void AnEnemyPlacedNearTheStartChangesComesToThePartyAndStartsTheBattle()
        {
            NewSimulation();
            ActionFactory.ClearTransactionQueue(true);
            var rat = SB.Rationale;
            rat.State.Context = GameContext.WORLD;
            rat.State.Facts.CanMoveParty = true;
            var control = rat.GameCtx.GetControlEntity();
            ActionFactory.RemoveTriggers(control);
            var placed = rat.State.GetArea(control.Location).entities.SelectMany(row => row)
                .Where(it => it.GetName() == "BadData").ToDictionary(it => it.Serial, it => it.Location);
            Assert.NotEmpty(placed);
            var evalMoveParty = typeof(WorldManipulation).GetMethod("EvalMoveParty", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                var pace = ConsoleKey.LeftArrow;
                for (int steps = 0; SB.Rationale.State.Context != GameContext.BATTLE; steps++)
                {
                    Assert.True(steps < 100, "no enemy came to start a battle");
                    rat = SB.Rationale;
                    var free = WorldManipulation.GetPossibleMoves(rat, rat.GameCtx.GetControlEntity().Location).Select(it => it.Item2).ToList();
                    var key = free.Contains(pace) ? pace : free.First();
                    evalMoveParty.Invoke(null, new object[] { rat, key });
                    pace = pace == ConsoleKey.LeftArrow ? ConsoleKey.RightArrow : ConsoleKey.LeftArrow;
                }

                rat = SB.Rationale;
                int slot = Array.FindIndex(rat.GameCtx.EnemyParty, it => it != null);
                var enemy = rat.State.GetNewEntityReference(rat.GameCtx.EnemyParty[slot]);
                Assert.Contains(enemy.Serial, placed.Keys);
                Assert.NotEqual("BadData", enemy.GetName());
                Assert.NotEqual(placed[enemy.Serial], enemy.Location);
                Assert.True(WorldManipulation.isNeighborEntity(enemy, rat.GameCtx.GetControlEntity()));
                Assert.Equal("MISSION_Fight", enemy.CharacterIdentity.Missions.First());
                Assert.Equal(6, rat.GameCtx.EnemyWaiting[slot]);
                Assert.False(Program.error);
            }
            finally
            {
                // The battle's context transition is queued, never run.
                ActionFactory.ClearTransactionQueue(true);
            }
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
