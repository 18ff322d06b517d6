/*
 * Pairs a committed WorldState with the Next state being built from it. Building from a state
 * draws the next seed from the committed state's generator, clones the state unless cloning is
 * switched off or it has no GameState, and then links ids and advances the step count. Commit
 * passes the transaction to TransactionManager, either inline or on a pool task, depending on
 * TimeFlow.SyncCommit. GenerateDump and the dump constructor convert the committed state to and
 * from bytes.
 */
using StepBack.Helpers;
using StepBack.Rendering;
using System;
using System.Threading.Tasks;

namespace StepBack.WorldEmulator
{
    public class WorldStateTransaction
    {
        public byte[] StateDump { get; set; } = null;

        public long Id { get; set; } = -1;
        public WorldState ComittedState { get; set; } = null;
        public WorldState Next { get; set; } = null;

        public WorldStateTransaction(WorldState state)
        {
            ComittedState = state;
            Id = ComittedState.WorldStateId;
            PrepareNextState();
        }
        /// <summary>
        /// Only ComittedState is restored here and Next stays null; a null dump gives a null
        /// committed state.
        /// </summary>
        public WorldStateTransaction(long WorldStateId, byte[] data) //From Dump
        {
            this.Id = WorldStateId;
            ComittedState = ReloadFromDump(data);

        }

        void PrepareNextState()
        {
            if (ComittedState.rnd == null)
                ComittedState.rnd = new Random(ComittedState.SEED);

            // The seed is drawn from the committed state's generator. A state with no generator
            // yet gets one seeded from SEED, so its first transaction always gets the same next
            // seed for the same SEED.
            var nextSeed = ComittedState.rnd.Next(int.MaxValue);

            if (Program.noClone || Program.minimalRender)
            {
                // Without a clone, Next is the committed object itself, so the id, seed and step
                // changes below also change ComittedState.
                Next = ComittedState;
            }
            else
            {
                if (ComittedState.GameState is not null)
                    Next = (WorldState)ComittedState.Clone();
                else
                    Next = ComittedState;
            }

            #region Preemptive

            Next.PrevWorldStateId = ComittedState.WorldStateId;
            Next.WorldStateId = Helpers.StaticExtensions.GetUniqueLong();
            Next.SEED = nextSeed;
            // Example: a committed state with Steps 5 produces a Next with Steps 6, a
            // PrevWorldStateId equal to the committed id, and a new unique id.
            Next.Steps++;
            #endregion

        }

        public void Commit()
        {
            if (TimeFlow.SyncCommit)
                TransactionManager.CommitState(this);
            else
                Task.Run(() =>
                {
                    TransactionManager.CommitState(this);
                });
        }

        public void GenerateDump()
        {
            StateDump = Helpers.StaticExtensions.BinSerialize(ComittedState);
        }

        WorldState ReloadFromDump(byte[] data)
        {
            if (data == null) return null;
            var state = StaticExtensions.BinDeserialize<WorldState>(data);
            return state;
        }
    }
}
