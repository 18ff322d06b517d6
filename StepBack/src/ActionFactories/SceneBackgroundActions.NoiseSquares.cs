/*
 * Draws one frame of white dots on black: each stored point is shifted by sine waves of the
 * current time and its own coordinates, then plotted if it lands on the canvas.
 */
using StepBack.Helpers;
using XInput.Wrapper;


namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void noiseSquares(ref StaticScanlinesDarkerState c)
        {
            c.ctx.fillStyle = "Black";
            c.ctx.fillRect(0, 0, c.canvas.Item1, c.canvas.Item2);

            // s is the vertical wave amplitude; the horizontal amplitude is fixed at 10.
            int s = 5;
            for (int i = 0; i < c.pixels.length; i++)
            {
                dynamic pix = c.pixels[i];
                dynamic x = JS.sin(JS.now() / 100 + pix.x * 2) * 10 + pix.x;
                dynamic y = JS.sin(JS.now() / 50 + pix.y * 5) * s + pix.y;
                c.ctx.fillStyle = "White";
                if (x >= 0 && x <= c.canvas.Item1 && y >= 0 && y <= c.canvas.Item2)
                    c.ctx.fillRect(JS.floor(x), JS.floor(y), 1, 1);
                // Only x is written back, so horizontal shifts add up across calls while y wobbles
                // around its stored value.
                c.pixels[i].x = x;
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class StaticScanlinesDarkerState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public JsArray<dynamic> pixels;
        }
    }
}
