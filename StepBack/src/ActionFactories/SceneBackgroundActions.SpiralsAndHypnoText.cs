/*
 * Renders animated background frames onto a canvas: drifting white particles, a pixel pattern
 * shaded by distance from the centre, and a grid of small wavy triangles with extra strokes near
 * the bottom. nShapes clears to black, speeds up each wave, recycles waves that fall off the
 * bottom, and hands each to drawParticle to move and plot. threeSpirals and hypnoText read and
 * update a shared SceneState, so each call draws the next frame. drawPixel writes intensities
 * straight into the context's pixel buffer.
 */
namespace StepBack.ActionFactories;
using static StepBack.Helpers.JS;
partial class SceneBackgroundActions
{
    sealed class SceneState
    {
        public StepBack.Helpers.Canvas ctx;
        /// <summary>
        /// Item1 is the width and Item2 the height, as every bounds check assumes.
        /// </summary>
        public (int, int) canvas;
        public double angle;
        public int frameCount;
        public StepBack.Helpers.JsArray<dynamic> points;
    }
    static void nShapes((int, int) canvas, StepBack.Helpers.Canvas ctx, dynamic waves)
    {
        ctx.fillStyle = "black";
        ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

        for (var i = 0; i < waves.length; i++)
        {
            var wave = waves[i];
            // Velocity grows on every call, so particles keep accelerating until they are
            // recycled.
            wave.vx += 0.01;
            wave.vy += 0.001;
            // Only y and the velocity are reset, so a recycled particle re-enters at the top with
            // its old x.
            if (wave.y > canvas.Item2)
                (wave.y, wave.vx, wave.vy) =
                    (-10, random() * 2, random() * 3);
            drawParticle(wave, ctx);
        }
    }
    /// <summary>
    /// Moves the particle by its velocity, then plots it as one white pixel; nShapes only changes
    /// the velocity.
    /// </summary>
    static void drawParticle(dynamic p, StepBack.Helpers.Canvas ctx)
    {
        p.x += p.vx;
        p.y += p.vy;
        ctx.fillStyle = "white";
        ctx.fillRect(p.x, p.y, 1, 1);
    }
    /// <summary>
    /// A state must be passed, because the default for this class parameter is null.
    /// </summary>
    static void drawPixel(int x, int y, byte intensity = 0xff, SceneState a = default)
    {
        // Coordinates off the canvas are dropped silently; the buffer is indexed by row, then
        // column.
        if (x >= 0 && x < a.canvas.Item1 && y >= 0 && y < a.canvas.Item2)
        {
            a.ctx.pixelBuffer[y][x] = intensity;
        }
    }
    static void clearscreenBlack(SceneState a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
    }
    static void threeSpirals(SceneState a)
    {
        clearscreenBlack(a);
        for (int x = 0; x < a.canvas.Item1; x++)
        {
            for (int y = 0; y < a.canvas.Item2; y++)
            {
                // r is measured from the top-left corner, not the centre.
                double r = sqrt(x * x + y * y);
                // Width over two is integer division before the division by 10.0, so for width 800
                // and x = 0, theta is angle minus 40.
                double theta = a.angle + (x - a.canvas.Item1 / 2) / 10.0;
                double height = (y - a.canvas.Item2 / 2) / 5.0;

                double xx = cos(theta) * cos(height) * (r + cos(theta));
                double yy = sin(theta) * cos(height) * (r + cos(theta));

                if (xx >= 0 && xx <= a.canvas.Item1 - 1 && yy >= 0 && yy <= a.canvas.Item2 - 1)
                {
                    double cx = a.canvas.Item1 / 2;
                    double cy = a.canvas.Item2 / 2;
                    double distToCenter = sqrt((xx - cx) * (xx - cx) + (yy - cy) * (yy - cy));
                    double maxDist = sqrt(cx * cx + cy * cy);
                    // Glow falls from 1 at the centre to 0.5 at a corner distance, which gives
                    // intensity 127 there.
                    double glow = 1.0 - distToCenter / maxDist * 0.5;
                    byte intensity = (byte)(255.0 * glow);

                    drawPixel((int)xx, (int)yy, intensity, a);
                }
            }
        }

        a.angle += 0.01;
        a.frameCount++;
    }
    static void hypnoText(SceneState a)
    {
        a.ctx.fillStyle = "Black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

        for (int j = 0; j < a.canvas.Item2; j += 5)
        {
            for (int i = 0; i < a.canvas.Item1; i += 10)
            {
                // The divisions are integer ones, so the phase changes in steps; frameCount 0 to 9
                // all give 0.
                double x = i + sin(a.frameCount / 10 + i / 100 + j / 50) * 2;
                double y = j + cos(a.frameCount / 20 + i / 200 + j / 100) * 2;
                a.ctx.fillStyle = "white";
                a.ctx.beginPath();
                a.ctx.moveTo(x, y);
                a.ctx.lineTo(x - 5, y + 10);
                a.ctx.lineTo(x + 5, y + 10);
                a.ctx.fill();
                // Extra strokes appear only in the left 90% of columns and on rows below a wavy
                // threshold near 80% of the height.
                if ((double)i / a.canvas.Item1 < 0.9 &&
                    j > a.canvas.Item2 * 0.8 - sin(a.frameCount / 20 + i / 200 + j / 100) * 5)
                {
                    a.ctx.beginPath();
                    a.ctx.moveTo(x, y);
                    // The end x is x plus or minus one, scaled by 10 on rows below 80% of the
                    // height and by 5 elsewhere.
                    a.ctx.lineTo((x + (i < 40 ? 1 : -1)) * (j > a.canvas.Item2 * 0.8 ? 10 : 5),
                        j > a.canvas.Item2 * 0.8 ? j + sin(a.frameCount / 20 + i / 200 + j / 100) * 2 : y);
                    a.ctx.strokeStyle = "white";
                    a.ctx.stroke();
                }
            }
        }

        a.frameCount++;
    }
}
