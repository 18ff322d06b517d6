/*
 * Draws several animated white-on-black canvas backgrounds, a rotating point torus, spoked square
 * waves, dot and line waves, dithered waves and height lines. Each Draw method clears the whole
 * canvas, paints one frame, and then advances counters or angles in the state object it receives
 * by ref. The motion comes from calling it again with that same object, once per frame.
 * DrawSquareWave hands each square to DrawRotatedSquare, and DrawDitheredWaves plots each line
 * through DrawDitheredLine, which asks ShouldDither whether each pixel is lit.
 */
using Math = System.Math;
using Newtonsoft.Json;
using StepBack.Game;
using StepBack.Helpers;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Each call rotates every stored torus point about the y axis by 0.01 radians and writes
        /// the result back into torusPoints, so the rotation builds up from frame to frame. It then
        /// projects and plots each point as one pixel.
        /// </summary>
        static void DrawTorus(ref CanvasScope a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            a.ctx.fillStyle = "white";

            double angle = 0.01;
            for (int i = 0; i < a.torusPoints.length; i++)
            {
                var point = a.torusPoints[i];
                var x = point[0];
                var y = point[1];
                var z = point[2];

                point[0] = x * JS.cos(angle) - z * JS.sin(angle);
                point[1] = y;
                point[2] = x * JS.sin(angle) + z * JS.cos(angle);
            }

            for (int i = 0; i < a.torusPoints.length; i++)
            {
                var point = ProjectPoint(a.torusPoints[i], ref a);
                a.ctx.fillRect(point[0], point[1], 1, 1);
            }
        }

        /// <summary>
        /// The corners are (-h,h), (h,h), (h,-h) and (-h,-h) with h = size/2, each rotated by the
        /// angle, so the outline is a square of side size centred on the given point. The angle
        /// adds centerX * speed, so squares at different x turn at different phases.
        /// </summary>
        static void DrawRotatedSquare(double centerX, double centerY, double size, ref SquareWaveState a)
        {
            double half_diag = size / 2;
            double cos_angle = JS.cos(a.angle + centerX * a.speed);
            double sin_angle = JS.sin(a.angle + centerX * a.speed);


            var x1 = centerX - (half_diag * cos_angle) - half_diag * sin_angle;
            var y1 = centerY - half_diag * sin_angle + half_diag * cos_angle;
            var x2 = centerX + half_diag * cos_angle - half_diag * sin_angle;
            var y2 = centerY + half_diag * sin_angle + half_diag * cos_angle;
            var x3 = centerX + half_diag * cos_angle + half_diag * sin_angle;
            var y3 = centerY + half_diag * sin_angle - half_diag * cos_angle;
            var x4 = centerX - half_diag * cos_angle + half_diag * sin_angle;
            var y4 = centerY - half_diag * sin_angle - half_diag * cos_angle;

            a.ctx.beginPath();
            a.ctx.moveTo(x1, y1);
            a.ctx.lineTo(x2, y2);
            a.ctx.lineTo(x3, y3);
            a.ctx.lineTo(x4, y4);
            // Returning to the first corner closes the outline.
            a.ctx.lineTo(x1, y1);
            a.ctx.strokeStyle = "white";
            a.ctx.lineWidth = 1;
            a.ctx.stroke();
        }

        /// <summary>
        /// Draws one white spoke per step from the baseline point (x, height/2) to a point
        /// waveHeight away from it, then a square of side RESOLUTION at the spoke's far end.
        /// RESOLUTION must be positive or the loop never advances.
        /// </summary>
        static void DrawSquareWave(ref SquareWaveState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int x = 0; x < a.canvas.Item1; x += a.RESOLUTION)
            {
                // Worked example: with angle 0, x 0, waveHeight 20 and canvas height 100, the
                // spoke ends at y = 0, z = 70.
                var y = x + JS.sin(a.angle + x * a.speed) * a.waveHeight;
                var z = a.canvas.Item2 / 2 + JS.cos(a.angle + x * a.speed) * a.waveHeight;

                a.ctx.beginPath();
                a.ctx.moveTo(y, z);
                a.ctx.lineTo(x, a.canvas.Item2 / 2);
                a.ctx.strokeStyle = "white";
                a.ctx.lineWidth = 1;
                a.ctx.stroke();

                DrawRotatedSquare(y, z, a.RESOLUTION, ref a);
            }
            // Advancing the angle is what moves the wave on the next frame.
            a.angle += 0.01;
        }

        static void DrawDotWave(ref DotWaveState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            a.ctx.fillStyle = "white";

            for (int y = 0; y < a.canvas.Item2; y++)
            {
                for (int x = 0; x < a.canvas.Item1; x++)
                {
                    // Each dot is shifted up to 10 px sideways and 5 px vertically. If frameCount
                    // holds an integer, these divisions truncate, so the offset changes in steps
                    // of 10 rows or columns.
                    var vx = x + JS.sin((y + a.frameCount) / 10) * 10;
                    var vy = y + JS.sin((x + a.frameCount) / 10) * 5;
                    // Skips dots that the shift pushes off the canvas. A dot of radius 2 is drawn
                    // for every pixel that stays on it.
                    if (vx >= 0 && vx < a.canvas.Item1 && vy >= 0 && vy < a.canvas.Item2)
                    {
                        a.ctx.RAW_arc_fill(vx, vy, 2, 0, 2 * Math.PI);
                    }
                }
            }
            a.frameCount++;
        }

        static void DrawLineWaves(ref LineWaveState a)
        {
            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Draws ten columns spaced 12 px apart, with column i at x = i * 12.
            for (int i = 0; i < 10; i++)
            {
                var x1 = JS.sin((a.x + i) / 5) * (a.canvas.Item2 / 2);
                var y1 = JS.sin((a.x + i) / 4) * (a.canvas.Item2 / 3);

                a.ctx.beginPath();
                a.ctx.moveTo(i * 12, a.canvas.Item2 - x1);
                a.ctx.lineTo(i * 12, a.canvas.Item2 - y1);
                a.ctx.strokeStyle = "White";
                a.ctx.lineWidth = 1;
                a.ctx.stroke();

                for (int j = 0; j < 10; j++)
                {

                    // The divisor 2.0 forces floating-point division here, unlike the divisions by
                    // 5 and 4 above.
                    var x2 = JS.cos(((a.x + i) / 2.0) + j) * (a.canvas.Item1 / 4);
                    var y2 = JS.sin(((a.y + i) / 2.0) + j) * (a.canvas.Item2 / 5);

                    a.ctx.beginPath();
                    // Ten dots go down the column, 6 px to the right of its line and starting 6 px
                    // above its top end.
                    a.ctx.RAW_arc_fill(i * 12 + 6, a.canvas.Item2 - x1 - 6 + j, 2, 0, 2 * Math.PI);
                    a.ctx.fillStyle = "White";

                    a.ctx.beginPath();
                    a.ctx.moveTo(x2 + i * 12, a.canvas.Item2 - y2 - x1 - 6 + j);
                    // The far end is moved sideways by sin(...), which is at most 1 px.
                    a.ctx.lineTo(x2 + i * 12 + JS.sin((a.x + i) / 10.0), a.canvas.Item2 - y2 - y1 - 6 + j);
                    a.ctx.strokeStyle = "White";
                    a.ctx.lineWidth = 0.5;
                    a.ctx.stroke();
                }

            }

            a.x += a.speedX;
            a.y += a.speedY;
            // The else-if lets only one coordinate wrap per frame, and each wrap adds one to
            // frame.
            if (a.x > a.canvas.Item1)
            {
                a.x = -119;
                a.frame++;
            }
            else if (a.y > a.canvas.Item2)
            {
                a.y = -58;
                a.frame++;
            }
        }

        /// <summary>
        /// Maps intensity to a threshold out of 16 and lights the pixel only when it exceeds the
        /// matrix cell at (x mod 4, y mod 4). For example, intensity 0.8 gives 12. ditherMatrix is
        /// indexed jagged, by row and then column.
        /// </summary>
        static bool ShouldDither(int x, int y, double intensity, ref DitherWaveState a)
        {
            var threshold = (int)(intensity * 16);
            var ditherX = x % 4;
            var ditherY = y % 4;
            return threshold > a.ditherMatrix[ditherY][ditherX];
        }

        static void DrawDitheredWaves(ref DitherWaveState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Draws one line for each integer offset i from -radius to radius. Each line runs from
            // x to x + radius, and its ends sit on the sine wave sampled at those two positions
            // with phase i.
            for (int i = (int)-a.radius; i <= a.radius; i++)
            {
                double height = JS.sin(a.waveSpeed * a.x + i) * (a.canvas.Item2 / 2);
                double heightRadius = JS.sin(a.waveSpeed * (a.x + a.radius) + i) * (a.canvas.Item2 / 2);

                var x0 = (int)a.x;
                var y0 = (int)(a.y + a.canvas.Item2 / 2 - height);
                var x1 = (int)(a.x + a.radius);
                var y1 = (int)(a.y + a.canvas.Item2 / 2 - heightRadius);

                DrawDitheredLine(x0, y0, x1, y1, 0.8, ref a);
            }

            a.x += a.speedX;
            // On wrapping past either edge, x jumps to the other edge and speedY changes sign.
            if (a.x > a.canvas.Item1)
            {
                a.x = 0;
                a.speedY = -a.speedY;
            }
            else if (a.x < 0)
            {
                a.x = a.canvas.Item1;
                a.speedY = -a.speedY;
            }

            // Once every 15 engine frames, the wave frequency rises by 0.0001.
            if (GameEngine.Frame % 15 == 0)
            {
                a.waveSpeed += 0.0001;
            }
        }

        /// <summary>
        /// Walks the line pixel by pixel using the integer Bresenham algorithm and plots both end
        /// points. Worked example: from (0,0) to (3,1), with dx 3, dy 1 and err starting at 2, it
        /// visits (0,0), (1,0), (2,1) and (3,1).
        /// </summary>
        static void DrawDitheredLine(int x0, int y0, int x1, int y1, double intensity, ref DitherWaveState a)
        {
            int dx = Math.Abs(x1 - x0);
            int dy = Math.Abs(y1 - y0);
            int sx = x0 < x1 ? 1 : -1;
            int sy = y0 < y1 ? 1 : -1;
            int err = dx - dy;

            while (true)
            {
                // Clipping here means only on-canvas pixels reach ShouldDither, so x0 and y0 are
                // never negative there.
                if (x0 >= 0 && x0 < a.canvas.Item1 && y0 >= 0 && y0 < a.canvas.Item2)
                {
                    if (ShouldDither(x0, y0, intensity, ref a))
                    {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(x0, y0, 1, 1);
                    }
                }

                // The check comes after plotting so the end point is drawn, and it stops the loop.
                if (x0 == x1 && y0 == y1) break;
                // e2 decides whether this step moves in x, in y or in both.
                int e2 = 2 * err;
                if (e2 > -dy)
                {
                    err -= dy;
                    x0 += sx;
                }
                if (e2 < dx)
                {
                    err += dx;
                    y0 += sy;
                }
            }
        }

        static void DrawHeightLines(ref HeightLinesState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int y = 0; y < a.canvas.Item2; y++)
            {
                for (int x = 0; x < a.canvas.Item1; x++)
                {
                    // y / 5 is integer division. The amplitude shrinks by a third of a pixel per
                    // row as y grows.
                    var height = JS.sin((x + a.frameCount * 2) / 10 + y / 5) * (a.canvas.Item2 - y / 3);
                    // Plots only heights that fall inside the canvas. Each canvas pixel can put
                    // one point into its column.
                    if (height > 0 && height < a.canvas.Item2)
                    {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(x, (int)JS.floor(height), 1, 1);
                    }
                }
            }
            a.frameCount++;
        }

        /// <summary>
        /// Scales a 0–255 value to 0–16, so 255 gives 16 and 128 gives 8. x and y must be
        /// non-negative, because the C# % operator keeps the sign and a negative index would fall
        /// outside the 4×4 matrix.
        /// </summary>
        static bool ShouldDitherValue(double value, int x, int y, ref DitherValueState a)
        {
            int threshold = (int)((value / 255.0) * 16);
            int ditherX = x % 4;
            int ditherY = y % 4;
            return threshold > a.ditherMatrix[ditherY, ditherX];
        }







        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DitherValueState
        {
            /// <summary>
            /// Indexed here as a two-dimensional [row, column] array at runtime, through dynamic
            /// binding.
            /// </summary>
            public dynamic ditherMatrix;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DitherWaveState
        {
            /// <summary>
            /// Read by ShouldDither as a jagged array: the row is y mod 4 and the column is x mod
            /// 4.
            /// </summary>
            public dynamic ditherMatrix;
            public Canvas ctx;
            /// <summary>
            /// Item1 is read as the width and Item2 as the height.
            /// </summary>
            public (int, int) canvas;
            public dynamic x;
            public dynamic radius;
            /// <summary>
            /// Frequency of the sine wave. DrawDitheredWaves raises it slowly over time.
            /// </summary>
            public dynamic waveSpeed;
            public dynamic y;
            public dynamic speedX;
            public dynamic speedY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DotWaveState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic frameCount;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class HeightLinesState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic frameCount;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class LineWaveState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic x;
            public dynamic y;
            public dynamic speedX;
            public dynamic speedY;
            /// <summary>
            /// Counts the wraps performed by DrawLineWaves.
            /// </summary>
            public dynamic frame;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SquareWaveState
        {
            public dynamic angle;
            public dynamic speed;
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Serves as both the x step of the wave and the side length of each square.
            /// </summary>
            public dynamic RESOLUTION;
            public dynamic waveHeight;
        }
    }
}
