using StepBack.Game;
using StepBack.WorldEmulator;

namespace StepBack
{
    /// <summary>
    /// The simulation that this process runs (the node's view of it).
    /// </summary>
    public static class SimulationHost
    {
        public static Rationale Rationale => SB.Rationale;
    }
}
