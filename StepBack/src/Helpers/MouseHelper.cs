/*
 * Holds global mouse state shared across the program, where -1 coordinates and null buttons mean
 * there is no reading. Enable clears stale values before raising the flag, and Disable lowers the
 * flag before clearing.
 */
namespace StepBack.Helpers
{
    public static class MouseHelper
    {
        public static bool MouseEnabled { get; internal set; } = false;
        public static int MouseX { get; set; } = -1;
        public static int MouseY { get; set; } = -1;
        public static bool? MouseLeft { get; set; } = null;
        public static bool? MouseRight { get; set; } = null;

        public static void Disable()
        {
            MouseEnabled = false;
            Reset();
        }
        public static void Enable()
        {
            Reset();
            MouseEnabled = true;
        }
        public static void Reset()
        {
            MouseX = -1;
            MouseY = -1;
            MouseLeft = null;
            MouseRight = null;
        }
    }
}
