/*
 * Draws two animated canvas backgrounds and builds small plain JS objects describing line segments
 * and circles. Each draw method first fills the whole canvas black and then paints in white,
 * reading the canvas size from a state object passed by ref. The zigzag drawer advances its two
 * phase counters at the end, so calling it once per frame moves the pattern.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        internal static dynamic CreateLineSegment(double y, double length)
        {
            dynamic ds = JS.Object();
            ds.y = y;
            ds.length = length;
            return ds;
        }

        internal static dynamic CreateShortLineSegment(double y, double length)
        {
            dynamic ds = JS.Object();
            ds.y = y;
            // Keeps 30% of the given length, so a length of 10 becomes 3.
            ds.length = length * 0.3;
            return ds;
        }

        private static void DrawWaveBackground(ref MeltingWebState a)
        {
            dynamic ctx = a.ctx;
            ctx.fillStyle = "black";
            ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            ctx.fillStyle = "white";

            for (double y = 0; y < a.canvas.Item2; y += 3)
            {
                // Amplitude and frequency grow linearly with y, so the top row is flat and a row
                // halfway down gets amplitude 12 and 0.21π radians per pixel.
                double magnitude = 24 * (y / a.canvas.Item2);
                double frequency = 0.42 * JS.PI * (y / a.canvas.Item2);

                for (int x = 0; x < a.canvas.Item1; x++)
                {
                    // Dividing the current time by 420 shifts the phase between calls, which
                    // animates the wave without any stored state.
                    double offset = magnitude * JS.sin((frequency * x) + (JS.now() / 420d));
                    ctx.fillRect(x, y + offset, 1, 1);
                }
            }
        }

        internal static dynamic CreateCircle(double x, double y, double radius, double rotation)
        {
            dynamic ds = JS.Object();
            ds.x = x;
            ds.y = y;
            ds.radius = radius;
            ds.rotation = rotation;
            return ds;
        }

        private static void DrawZigzagBackground(ref PulseWaveState a)
        {
            dynamic ctx = a.ctx;
            ctx.fillStyle = "black";
            ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            ctx.strokeStyle = "white";

            for (int y = 0; y < a.canvas.Item2; y += 27)
            {
                ctx.beginPath();
                ctx.moveTo(0, y);
                for (int x = 0; x < a.canvas.Item1; x++)
                {
                    int lineX = x;
                    // x/2 is integer division, so the line jumps between y+10 and y−10 in runs of
                    // about ten pixels, shifted along x by t2.
                    int lineY = y + ((x / 2 + a.t2) % 10 < 5 ? 10 : -10);
                    ctx.lineTo(lineX, lineY);
                }
                ctx.stroke();
            }

            for (int y = 1; y < a.canvas.Item2; y += 50)
            {
                ctx.beginPath();
                ctx.moveTo(0, y);
                for (int x = 0; x < a.canvas.Item1; x++)
                {
                    int lineX = x;
                    // The divisor is redrawn for every pixel, somewhere between 5 and 15, so these
                    // lines jitter irregularly instead of repeating.
                    int lineY = y + ((x + a.t) % (JS.random() * 10 + 5) < 5 ? 10 : -10);
                    ctx.lineTo(lineX, lineY);
                }
                ctx.stroke();
            }

            // t and t2 grow by different steps, so the two line sets drift at different speeds.
            a.t = a.t + 1.25;
            a.t2 = a.t2 + 1.125;
        }


        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class MeltingWebState
        {
            public Canvas ctx;
            public (int, int) canvas;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class PulseWaveState
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Phase counters for the two line sets, advanced on each zigzag draw.
            /// </summary>
            public dynamic t2;
            public dynamic t;
        }
    }
}
