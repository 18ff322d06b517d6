/*
 * Holds the single current WorldState in a static field and moves it through time. PerformStep
 * takes a transaction from the current state, makes its Next state current, commits it and reseeds
 * the state's random generator from its SEED. StepBack walks back through PrevWorldStateId links
 * resolved by WorldStateFactory, and PerformStep(true) uses it to rewind before stepping again.
 * TimeLock serializes stepping, rationale building and chain clearing. Rationale bundles a state
 * with the contexts fetched for it.
 */
using System.Collections.Concurrent;

using StepBack.Game;
using StepBack.Rendering;

namespace StepBack.WorldEmulator
{
    public static class TimeFlow
    {
        /// <summary>
        /// Null before BeginTime or PreSitWorldState and after ResetUniverse. In that case
        /// PerformStep and GetRationale return null, while IsTimeFlowEmpty and StepBack need it to
        /// be set.
        /// </summary>
        static WorldState currentState = null;

        /// <summary>
        /// Fixed at type initialization. It is 0 with Program.minimalRender, which makes
        /// TransactionManager.Recycle keep only the newest transaction; otherwise it is 16, the
        /// newest plus up to 15 ancestors.
        /// </summary>
        public static int ChainSize = Program.minimalRender ? 0 : 16;

        public static WorldState getCurrentState() => currentState;

        internal static int ConsecutiveStepBacks = 0;

        public static bool SyncCommit = false;

        public static object TimeLock = new();
        /// <summary>
        /// Using-scope guard: constructing one sets SyncCommit and disposing it clears the flag.
        /// The flag is one bool rather than a count, so disposing an inner scope also clears it for
        /// an enclosing one.
        /// </summary>
        public class SyncCommits : IDisposable
        {
            public SyncCommits() { TimeFlow.SyncCommit = true; }
            public void Dispose() { TimeFlow.SyncCommit = false; }
        }
        public static SyncCommits Sync => new SyncCommits();
        
        /// <summary>
        /// Before any state is loaded, the current UTC tick count serves as the serial; afterwards
        /// the current state supplies it.
        /// </summary>
        public static long GetSerial()
        {
            var curState = getCurrentState();
            if (curState == null)
                return DateTime.UtcNow.Ticks;
            else return curState.GetSerial();
        }
        
        internal static void ResetUniverse()
        {
            // The current state is dropped first; TransactionManager.Reset then dumps and replaces
            // the stored transactions.
            currentState = null;

            TransactionManager.Reset();
        }

        internal static void BeginTime(WorldState state, bool doStep = true)
        {
            currentState = state;
            // With doStep false the state is only installed, and nothing advances until
            // PerformStep is called.
            if (doStep)
                PerformStep();
        }

        public static WorldState PerformStep(bool stepBack = false)
        {
            lock (TimeLock)
            {
                WorldState preInit = null;
                // StepBack moves currentState back one or two levels. It returns the parent it
                // loaded, or null at the root of the chain.
                if (stepBack) preInit = StepBack();

                var curState = currentState;

                if (curState == null)
                {
                    return null;
                }
                // Next is read before Commit, because TransactionManager.CommitState clears Next
                // on the transaction it stores.
                var wst = curState.GetTransaction();
                currentState = wst.Next;
                wst.Commit();

                Program.transactionsCalculated++;

                // After a rewind, the regenerated state takes the parent's SEED. The reseeded
                // generator below therefore yields the same sequence as one seeded from the
                // parent.
                if (preInit != null)
                    currentState.SEED = preInit.SEED;

                /// re-initialize the RND WorldState value...
                currentState.rnd = new Random(currentState.SEED);

                AlwaysOnTop.UpdateHeader(currentState); // Also refresh the header!

                return currentState;
            }
        }
        internal static void PreSitWorldState(WorldState preInit)
        {
            currentState = preInit;
        }

        /// <summary>
        /// True unless both the parent and the grandparent of the current state can be loaded,
        /// which are the two levels StepBack rewinds over. A null current state throws.
        /// </summary>
        public static bool IsTimeFlowEmpty()
        {
            if (currentState.PrevWorldStateId == 0) return true;
            var state = WorldStateFactory.GetWorldFromId(currentState.PrevWorldStateId);
            if (state != null)
                if (state.PrevWorldStateId != 0)
                {
                    var peer = state.PrevWorldStateId;
                    var result = WorldStateFactory.GetWorldFromId(peer);
                    if (result != null) return false;
                }
            return true;
        }

        /// <summary>
        /// Returns the parent state, or null when PrevWorldStateId is 0. currentState is left at
        /// the grandparent when that loads, else at the parent. In battle the walk repeats while
        /// the enemy side is closer to acting and a further parent loads, so the returned value is
        /// the one loaded in the last pass.
        /// </summary>
        public static WorldState StepBack()
        {
            if (currentState.PrevWorldStateId == 0) return null;
            WorldState correspondingBackState = null;

            WorldState worldState = null;
            while (true)
            {
                worldState = WorldStateFactory.GetWorldFromId(currentState.PrevWorldStateId);

                // If the parent is no longer loaded currentState stays unchanged; in battle with
                // the enemy ahead the loop only goes on while the next parent can still be loaded.
                if (worldState != null)
                {
                    correspondingBackState = worldState;
                    if (worldState.PrevWorldStateId != 0)
                    {
                        var peer = worldState.PrevWorldStateId;
                        var result = WorldStateFactory.GetWorldFromId(peer);
                        if (result != null) correspondingBackState = result;
                    }
                    currentState = correspondingBackState;
                }

                if (currentState.Context == GameContext.BATTLE && !Globals.Jank.Bug_BadBattleStepbackEnemyAction)
                { // Resume a proper HIT-AND-MISS ANIMATION when it may have been intercepted by the Player or some Actor.

                    // HIT CHECK:
                    var maxCharWait = 0;
                    // Only the first three slots of each party are read, and empty slots are
                    // skipped so their waits are ignored.
                    for (int i = 0; i < 3; i++)
                    {
                        var charExist = currentState.GameState.FriendlyParty[i];
                        var charWait = currentState.GameState.FriendlyWaiting[i];
                        if (charExist == null) continue;
                        if (charWait > maxCharWait) maxCharWait = charWait;
                    }
                    var maxEnemyWait = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        var enemyExist = currentState.GameState.EnemyParty[i];
                        var enemyWait = currentState.GameState.EnemyWaiting[i];
                        if (enemyExist == null) continue;
                        if (enemyWait > maxEnemyWait) maxEnemyWait = enemyWait;
                    }


                    // Both values are the highest wait in each party. Example:
                    // a top enemy wait of 12 leaves 17-12=5, a top character wait of 4 leaves
                    // 10-4=6, so the enemy is nearer to acting and the loop steps back again.
                    var enemyRemainingWait = BattleWorkFlow.EnemyTurnWait - maxEnemyWait;
                    var charRemainingWait = BattleWorkFlow.FriendlyTurnWait - maxCharWait;
                    // A tie goes to the characters and stops the loop. The loop also stops when
                    // the current state's parent cannot be loaded.
                    if (enemyRemainingWait < charRemainingWait && WorldStateFactory.GetWorldFromId(currentState.PrevWorldStateId) != null)
                    { // The Enemy Player be ACTIVE
                        continue;
                    } // Else, the Character be ACTIVE
                }
                break;
            }

            return worldState;
        }
        public static void JumpToState(long id)
        {
            // The id must resolve to a loaded state, otherwise the next line throws. The generator
            // is reseeded the same way PerformStep does it, and no TimeLock is taken here.
            currentState = WorldStateFactory.GetWorldFromId(id);
            currentState.rnd = new Random(currentState.SEED);
        }
        public static Rationale GetRationale()
        {
            // Built under TimeLock, so no PerformStep can replace the state between reading it and
            // fetching its contexts.
            lock (TimeLock)
            {
                var ws = getCurrentState();
                if (ws == null) return null;
                return new Rationale(ws);
            }
        }

        internal static void ClearTimeChain()
        {
            // Lock order is TimeLock, then TransactionManager.lockObject. PurgeLivingStates calls
            // PerformStep, which re-enters TimeLock on the same thread.
            lock (TimeLock)
            {
                TransactionManager.PurgeLivingStates();
            }
        }

    }

    /// <summary>
    /// Snapshot of a WorldState with the local and global contexts fetched for it, plus the battle
    /// context only in battle. GameCtx is read through State on each access.
    /// </summary>
    public class Rationale
    {
        public GameState GameCtx => State?.GameState;

        public BattleContext BattleCtx = null;
        public LocalWorldContext LocalCtx = null;
        public GlobalWorldContext GlobalCtx = null;
        public WorldState State = null;

        public Rationale(WorldState state)
        {
            State = state;
            LocalCtx = LocalWorld.FetchContext(this);
            GlobalCtx = GlobalWorld.FetchContext(this);
            if (state.Context == GameContext.BATTLE)
                BattleCtx = Battle.FetchContext(this);
        }

        public void Refresh()
        {
            var rat = SB.Rationale;
            // Copies all four fields from SB.Rationale. This instance is left as it is when that
            // value is null or lacks its local context, global context or state.
            if (rat == null || rat.LocalCtx == null || rat.GlobalCtx == null || rat.State == null) return;
            BattleCtx = rat.BattleCtx;
            LocalCtx = rat.LocalCtx;
            GlobalCtx = rat.GlobalCtx;
            State = rat.State;
        }
    }
}
