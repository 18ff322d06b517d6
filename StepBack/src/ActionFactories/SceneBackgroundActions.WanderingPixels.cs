/*
 * Draws one frame of white one-unit pixels drifting over a black canvas, then moves each pixel for
 * the next frame, using a shared state that holds the context, the canvas size and the pixel
 * array.
 */
namespace StepBack.ActionFactories;
using StepBack;
using StepBack.Helpers;

internal partial class SceneBackgroundActions
{
    private static void DrawDriftingPixels(ref DriftingPixelsState a)
    {
        // Painting the whole canvas black first wipes the previous frame's pixels.
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        for (int i = 0; i < a.pixels.length; i++)
        {
            dynamic p = a.pixels[i];

            // Pixels more than one unit outside the canvas are skipped, so they are neither drawn
            // nor moved again.
            if (p.x >= -1 && p.y >= -1 && p.x <= a.canvas.Item1 + 1 && p.y <= a.canvas.Item2 + 1)
            {
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(p.x, p.y, 1, 1);
                p.x += p.speedX;
                p.y += p.speedY;
                // Once a pixel is outside the range, its speed is reversed; for example, x = -0.3
                // with speedX -0.5 gets speedX 0.5.
                if (p.x < 0 || p.x >= a.canvas.Item1)
                {
                    p.speedX *= -1;
                }
                if (p.y < 0 || p.y >= a.canvas.Item2)
                {
                    p.speedY *= -1;
                }
                // Each speed changes by a random amount in [-0.005, 0.005) every frame.
                p.speedX += JS.random() * 0.01 - 0.005;
                p.speedY += JS.random() * 0.01 - 0.005;
            }
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class DriftingPixelsState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public JsArray<dynamic> pixels;
    }
}
