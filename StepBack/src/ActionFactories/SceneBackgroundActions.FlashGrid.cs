/*
 * Draws one animation frame: clears the canvas to black, plots white pixels offset around the
 * centre by the sine and cosine of a running angle, then advances that angle for the next call.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static void plotPoint(double x, double y, ref FlashGridState a)
    {
        a.ctx.fillStyle = "white";
        a.ctx.fillRect(x * 1, y * 1, 1, 1);
    }

    private static void drawFrame(ref FlashGridState a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        for (var i = 0; i < a.canvas.Item1; i++)
        {
            for (var j = 0; j < a.canvas.Item2; j++)
            {
                var dx = JS.sin(a.angle + i) * 50;
                var dy = JS.cos(a.angle + j) * 30;

                // Integer half-size centres the offset, so a 200-wide canvas turns dx in [-50, 50]
                // into x in [50, 150]. A negative sum stays negative under %, so the check below
                // skips it.
                var x = (dx + a.canvas.Item1 / 2) % a.canvas.Item1;
                var y = (dy + a.canvas.Item2 / 2) % a.canvas.Item2;
                if (x >= 0 && x < a.canvas.Item1 && y >= 0 && y < a.canvas.Item2)
                {

                    plotPoint(x, y, ref a);
                }
            }
        }
        // Each call moves the pattern one step further.
        a.angle += 0.01;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal struct FlashGridState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic angle;
    }
}
