using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.WorldEmulator;

namespace StepBack
{
    /// <summary>
    /// Messages from the engine to the player: each one goes to the log and is shown in a
    /// notification box over the scene.
    /// </summary>
    public static class MetaLogger
    {
        public enum MetaLogLevel
        {
            DEBUG,
            INFO,
        }

        /// <summary>
        /// DEBUG messages are shown only in debug mode. sfx names the sound of the box (its
        /// default when null).
        /// </summary>
        public static void Log(MetaLogLevel level, string text, string sfx = null)
        {
            Globals.Log($"[{level}] {text}");
            if (level == MetaLogLevel.DEBUG && !GameEngine.Debug) return;
            if (Program.headless || GameEngine.Transition_SubRaster == null) return;
            ActionFactory.RequestTransition(new ScenePackage()
            {
                Raster = GameEngine.Transition_SubRaster,
                Name = "TR_MessageNotification",
                ctx_rationale = SB.Rationale,
                ctx_payload = (text, sfx)
            });
        }

        /// <summary>
        /// A thought of a character, shown as its line.
        /// </summary>
        public static void Think(WorldEntity entity, string thought)
            => Log(MetaLogLevel.INFO, $"{entity?.GetName()}: {thought}", "Text");
    }
}
