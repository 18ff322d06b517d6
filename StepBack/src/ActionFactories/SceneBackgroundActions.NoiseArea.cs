/*
 * Builds plain JS point objects and paints square patches of white pixels onto the canvas held in
 * the shared state, picking pixels by a fixed formula so the same patch always gets the same
 * pattern.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        internal static dynamic CreatePoint(double x, double y)
        {
            dynamic a = JS.Object();
            a.x = x;
            a.y = y;
            return a;
        }
        private static void DrawNoiseArea(double x, double y, double width, double intensity, ref SparkingLinksState a)
        {
            // Width sets both sides, so the patch is square; a fractional width like 2.5 still
            // runs three columns.
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    int px = (int)(x + i);
                    int py = (int)(y + j);
                    // Clips to the canvas, so a patch that starts off-canvas draws only its
                    // visible part.
                    if (px >= 0 && px < a.canvas.Item1 && py >= 0 && py < a.canvas.Item2)
                    {
                        // Non-negative coordinates give a value in [0,1), so intensity acts as a
                        // coverage threshold; at px 2, py 0 the value is about 0.46.
                        double noise = (px * 0.73 + py * 1.27) % 1;
                        if (noise < intensity)
                        {
                            a.ctx.fillStyle = "white";
                            a.ctx.fillRect(px, py, 1, 1); // Simple pixel approximation
                        }
                    }
                }
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SparkingLinksState
        {
            public (int, int) canvas;
            public Canvas ctx;
            public JsArray<dynamic> points;
        }
    }
}
