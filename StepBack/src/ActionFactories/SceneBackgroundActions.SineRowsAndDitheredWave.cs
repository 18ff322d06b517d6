/*
 * Draws two animated monochrome backgrounds on a canvas, each driven by a state object passed by
 * ref. updateBackground paints black, then for each row draws a horizontal white line, a
 * sine-threshold pixel pattern and one point on an ellipse, and advances its angle by 0.125.
 * updateBackgroundOld writes a sine wave with a fading edge into an intensity buffer, then passes
 * every cell to renderPixel, which turns each intensity into a solid or 2×2-dithered white pixel.
 * Each call draws one frame and advances the angle kept in its state, so successive calls animate;
 * ball builds a dynamic object with position and velocity.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void updateBackground(ref locals a)
        {
            a.ctx.fillStyle = "black";

            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (var y = 0; y < a.canvas.Item2; y++)
            {
                a.ctx.beginPath();

                // y / 2 is integer division, so each pair of rows shares one phase; the amplitude
                // height − y shrinks to zero at the bottom row, and a negative sine places the
                // line above the canvas.
                a.ctx.moveTo(0, (int)(JS.Sin(a.angle + y / 2) * (a.canvas.Item2 - y)));
                a.ctx.lineTo(a.canvas.Item1, (int)(JS.Sin(a.angle + y / 2) * (a.canvas.Item2 - y)));

                a.ctx.strokeStyle = "white";
                a.ctx.lineWidth = 1;
                a.ctx.stroke();

                for (var x = 0; x < a.canvas.Item1; x++)
                {
                    // Where sin(y / 2 + angle) is negative, every pixel in that row passes,
                    // because an absolute value is never negative; x / 10 gives ten-pixel-wide
                    // bands of equal phase.
                    if (JS.Abs(JS.Sin(x / 10 + a.angle)) > JS.Sin(y / 2 + a.angle))
                    {
                        a.ctx.fillStyle = "white";

                        a.ctx.fillRect(x, y, 1, 1);
                    }
                }

                // a.x and a.y trace an ellipse centred on the bottom-left corner as angle + y
                // varies.
                a.x = JS.Floor(a.canvas.Item1 * JS.Cos(a.angle + y));
                a.y = a.canvas.Item2 - JS.Floor(a.canvas.Item2 * JS.Sin(a.angle + y));

                if (a.x >= 0 && a.x < a.canvas.Item1)
                {
                    a.ctx.fillStyle = "white";

                    a.ctx.fillRect((int)a.x, (int)a.y, 1, 1);
                }
            }

            a.angle += 0.125;
        }

        static void renderPixel(int x, int y, double intensity, ref waveLocals a)
        {
            // 將強度分為五個層級
            int level = (int)System.Math.Min(4, System.Math.Floor(intensity * 4));
            // For example, intensity 1.0 gives level 4, 0.7 gives floor(2.8) = 2, 0.4 gives
            // floor(1.6) = 1, and anything below 0.25 gives level 0.
            if (level == 0) return; // 最淺的部分不渲染

            if (level == 4)
            {
                // 最深的部分使用純白色
                a.ctx.fillStyle = "white";

                a.ctx.fillRect(x, y, 1, 1);
            }
            else
            {
                // 使用抖動效果
                var pattern = a.ditherPatterns[level];
                // The pattern is read as a 2×2 grid by row parity, then column parity, so each
                // level repeats every two pixels in both directions.
                if (pattern[y % 2, x % 2])
                {
                    a.ctx.fillStyle = "white";

                    a.ctx.fillRect(x, y, 1, 1);
                }
            }
        }

        static void updateBackgroundOld(ref waveLocals a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            var waveBuffer = new double[a.canvas.Item1, a.canvas.Item2];

            // 生成波
            for (var y = 0; y < a.canvas.Item2; y++)
            {
                // The amplitude is width / 2 − 5, computed in integers, which keeps the centre up
                // to five pixels inside each edge before the offset is added.
                var waveX = JS.sin(a.angle + y * a.waveSpeed) * (a.canvas.Item1 / 2 - 5);

                // offset persists across frames: each fourth row is shifted right by the current
                // offset, which then grows by 0.05, so a 100-row canvas adds 1.25 per frame.
                if (y % 4 == 0)
                {
                    waveX += a.offset;

                    a.offset += 0.05;
                }

                int centerX = (int)((a.canvas.Item1 / 2) + waveX);

                if (centerX >= 0 && centerX < a.canvas.Item1)
                {
                    waveBuffer[centerX, y] = 1;

                    // 為中心點兩側添加較淺的部分（模擬色階）
                    for (var offset = 1; offset <= 2; offset++)
                    {
                        // Neighbours one and two pixels away get 0.7 and 0.4, which renderPixel
                        // maps to dither levels 2 and 1.
                        var intensity = 1 - (offset * 0.3);

                        if (centerX - offset >= 0) waveBuffer[centerX - offset, y] = intensity;

                        if (centerX + offset < a.canvas.Item1) waveBuffer[centerX + offset, y] = intensity;
                    }
                }
            }

            // 渲染波
            for (var y = 0; y < a.canvas.Item2; y++)
            {
                for (var x = 0; x < a.canvas.Item1; x++)
                {
                    renderPixel(x, y, waveBuffer[x, y], ref a);
                }
            }

            // 更新角度以創造移動效果
            a.angle += 0.01;

            // The reset above 10 bounds how far the fourth-row shift can drift between frames.
            if (a.offset > 10)
            {
                a.offset = 0;
            }
        }

        /// <summary>
        /// Returns a dynamic object with position x, y and velocity vx, vy exactly as given.
        /// </summary>
        internal static dynamic ball(double x, double y, double vx, double vy)
        {
            var ball = JS.Object();

            ball.x = x;
            ball.y = y;
            ball.vx = vx;
            ball.vy = vy;

            return ball;
        }


        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class locals
        {
            public Canvas ctx;
            /// <summary>
            /// Canvas size as (width, height): Item1 bounds x and Item2 bounds y throughout.
            /// </summary>
            public (int, int) canvas;
            public dynamic angle;
            /// <summary>
            /// Overwritten for each row by updateBackground with the latest ellipse point.
            /// </summary>
            public dynamic x;
            public dynamic y;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class waveLocals
        {
            public Canvas ctx;
            /// <summary>
            /// Indexed by levels 1 to 3; each entry is a boolean grid read by [row, column] parity.
            /// </summary>
            public dynamic ditherPatterns;
            public (int, int) canvas;
            public dynamic angle;
            public dynamic waveSpeed;
            public dynamic offset;
        }
    }
}
