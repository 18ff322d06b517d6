using System.Diagnostics;
using System.Threading;

namespace StepBack.Helpers
{
    /// <summary>
    /// Holds a loop to a number of passes per second.
    /// </summary>
    public static class FramerateLimiter
    {
        [ThreadStatic] static Stopwatch watch;

        /// <summary>
        /// Sleeps for what is left of this pass's share of the second since the last call.
        /// </summary>
        public static void LimitFrameRate(int fps)
        {
            if (watch == null) watch = Stopwatch.StartNew();
            long frameMs = 1000 / System.Math.Max(1, fps);
            long left = frameMs - watch.ElapsedMilliseconds;
            if (left > 0) Thread.Sleep((int)left);
            watch.Restart();
        }
    }
}
