/*
 * Draws one animation frame: clears the canvas to black, moves each particle by a tenth of its
 * velocity plus a sine/cosine wobble, reverses velocity at the edges, then draws each particle as
 * a white dot.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    static void DrawFlushingDiamondBalls(int frameCount, ref FlushingDiamondBallsState canvas)
    {
        canvas.ctx.fillStyle = "black";
        canvas.ctx.fillRect(0, 0, canvas.canvas.Item1, canvas.canvas.Item2);

        for (int i = 0; i < canvas.particles.length; i++)
        {
            dynamic d = canvas.particles[i];
            d.x += 0.1 * d.vx;
            d.y += 0.1 * d.vy;
            // Leaving the bounds only reverses the velocity component; the position is not
            // clamped, so the particle drifts back over later frames.
            if (d.x < 0 || d.x > canvas.canvas.Item1)
            {
                d.vx *= -1;
            }
            if (d.y < 0 || d.y > canvas.canvas.Item2)
            {
                d.vy *= -1;
            }
            // frameCount / 100 is integer division, so this phase term changes once every 100
            // frames; frames 0 to 99 all add 0.
            dynamic dx = Helpers.JS.sin(d.y / 10 + frameCount / 100) * 5;
            dynamic dy = Helpers.JS.cos(d.x / 20 + frameCount / 50) * 3;
            d.x += dx;
            d.y += dy;
        }
        canvas.ctx.fillStyle = "white";
        for (int i = 0; i < canvas.particles.length; i++)
        {
            dynamic g = canvas.particles[i];
            canvas.ctx.beginPath();
            // Each dot has radius 2 and spans a full circle of 2π radians.
            canvas.ctx.RAW_arc_fill(g.x, g.y, 2, 0, 6.283185307179586);
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class FlushingDiamondBallsState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public JsArray<dynamic> particles;
    }
}
