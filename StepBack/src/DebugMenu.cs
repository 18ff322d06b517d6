using StepBack.Game;

namespace StepBack
{
    /// <summary>
    /// Debug switches on the running simulation.
    /// </summary>
    public static class DebugMenu
    {
        /// <summary>
        /// Makes the controlled character the Ghost, which walks through blocking entities.
        /// </summary>
        public static void SetGhostON()
        {
            SB.Rationale.GameCtx.GetControlEntity().CharacterIdentity.Name = "Ghost";
        }
    }
}
