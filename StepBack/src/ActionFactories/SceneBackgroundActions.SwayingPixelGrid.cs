/*
 * Animates a grid of white one-pixel dots on black: each call redraws every dot once, moving it
 * sideways by its speed and swaying it vertically on a sine wave.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
        internal partial class SceneBackgroundActions
    {
        static void DrawPixelDrift(ref PixelDriftState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            a.ctx.fillStyle = "white";
            // The loops span the canvas size, so pixels needs at least width columns of height
            // entries each.
            for (int i = 0; i < a.canvas.Item1; i++)
            {
                for (int j = 0; j < a.canvas.Item2; j++)
                {
                    var p = a.pixels[i][j];
                    var x = p.x + p.speed;
                    // Example: p.x 48, speed 2 and time 0 give x 50 and an offset of 2·sin(5),
                    // about -1.9.
                    var y = p.y + JS.sin(x / 10 + a.time / 100d) * 2;
                    if (x < 0 || x >= a.canvas.Item1)
                    {
                        p.moving = !p.moving;
                    }
                    if (y < 0 || y >= a.canvas.Item2)
                    {
                        p.moving = !p.moving;
                    }
                    // Uses moving after any toggle above, so a dot about to leave the canvas steps
                    // back instead.
                    p.x += p.moving ? p.speed : -p.speed;
                    p.y = y;

                    a.ctx.fillRect(p.x, p.y, 1, 1);
                }
            }
            // Shifts the sine phase by 0.01 for the next frame.
            a.time++;
        }

            /// <summary>
            /// State that the helpers of this piece share by ref.
            /// </summary>
            internal class PixelDriftState
            {
                public Canvas ctx;
                public (int, int) canvas;
                public dynamic pixels;
                public dynamic time;
            }
    }
}
