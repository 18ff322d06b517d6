using System.Drawing;

namespace StepBack.Assets.Microprograms.Interaction
{
    /// <summary>
    /// The payload a cavern runner gets from CavernWorkFlow.RunFlow: which map to play, where to
    /// start, and how the run behaves. A "GLYPH" crawler plays the single map MapName; any other
    /// crawler treats MapName as the prefix of rooms named "&lt;MapName&gt;_&lt;x&gt;_&lt;y&gt;" and
    /// starts in the room at WorldCoords.
    /// </summary>
    public class SubWorldContext
    {
        public string MapName = null;
        public string CrawlerType = "WORLD";
        public string Microprogram = null;
        public Point? StartPos = null;
        public Point? WorldCoords = null;
        /// <summary>
        /// The room the runner is in now; the runners update it as the player walks off an edge.
        /// </summary>
        public Point CurrentWorldCoords = new Point(0, 0);
        public bool CanExit = false;
        public bool CorruptionSpreads = false;
        public string OverrideMusic = null;
        public bool NewGame = true;
        public bool SizeExtension = false;
        public bool IsParadox = false;
        public bool AllowTimeFlow = false;
        public bool RetroReary = false;

        /// <summary>
        /// The glyph name of the room being played.
        /// </summary>
        public string GetCurrentFullName() => CrawlerType == "GLYPH" ? MapName : $"{MapName}_{CurrentWorldCoords.X}_{CurrentWorldCoords.Y}";
    }
}
