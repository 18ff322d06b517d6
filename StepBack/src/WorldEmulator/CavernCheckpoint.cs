using System;
using System.Drawing;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// Where a cavern run can be taken up again: the map prefix and room, the position in it, the
    /// runner that played it and the overrides its payload had, plus the action to run on resume.
    /// </summary>
    public class CavernCheckpoint
    {
        public Action<OperationContext> actionPayload = null;
        public string entryPoint = null;
        public Point worldPos = new Point(0, 0);
        public Point startPos = new Point(0, 0);
        public string microprogram = null;
        public bool overrideCanExit = false;
        public bool overrideCorruptionSpreads = false;
        public string overrideMusic = null;
    }
}
