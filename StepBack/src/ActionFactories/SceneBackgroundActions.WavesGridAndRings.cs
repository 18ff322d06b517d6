/*
 * Paints animated black-and-white backgrounds onto a Canvas: moving wave lines with speckle, a
 * wobbling grid, and fixed rings and diamonds with random noise. Each drawer takes a small context
 * struct by ref, so state it changes (wave heights and velocities, grid phase) stays in the
 * caller's struct for the next frame. Each drawer first fills the whole canvas black and then
 * draws in white.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        struct WaveContext
        {
            public Canvas ctx;
            /// <summary>
            /// Both arrays are indexed by column from 0 to width minus one, so each needs at least
            /// width entries; DrawWaves updates them in place every call.
            /// </summary>
            public JsArray<dynamic> waveHeight;
            public JsArray<dynamic> velocity;
            /// <summary>
            /// Item1 is used as the width and Item2 as the height throughout.
            /// </summary>
            public (int, int) canvas;
        }
        struct GridContext
        {
            /// <summary>
            /// Grows by 0.01 on every DrawGrid call, which is what makes the grid lines sway
            /// between frames.
            /// </summary>
            public double phase;
            public Canvas ctx;
            public (int width, int height) canvas;
        }
        struct RingContext
        {
            public Canvas ctx;
            public (int, int) canvas;
        }
        struct FlashContext
        {
            public Canvas ctx;
            public (int, int) canvas;
        }

        static void DrawWaves(ref WaveContext a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0.0, 0.0, a.canvas.Item1, a.canvas.Item2);
            for (int i = 0; i < a.canvas.Item1; i++)
            {
                int x = i;
                // The offset stays within -5 to 5 and shifts with the clock; a negative value
                // places the point below the bottom edge, outside the canvas.
                dynamic l = JS.sin(a.waveHeight[i] + JS.now() / 200.0) * 5;
                a.ctx.beginPath();
                a.ctx.moveTo(i, a.canvas.Item2 - l);
                // Columns past the right edge are skipped, so each path runs from column i to the
                // last column and the work grows with the square of the width.
                for (int j = 0; j < a.canvas.Item1; j++)
                {
                    x = i + j;
                    if (x < a.canvas.Item1)
                    {
                        l = JS.sin(a.waveHeight[x] + JS.now() / 200.0) * 5;
                        a.ctx.lineTo(x, a.canvas.Item2 - l);
                    }
                }
                a.ctx.strokeStyle = "white";
                a.ctx.stroke();
                a.waveHeight[i] += a.velocity[i] * 0.01;
                // The velocity flips once a height leaves 0 to π/2; with velocity 1 a height moves
                // 0.01 per frame, so it crosses the range in about 157 frames.
                if (a.waveHeight[i] > JS.PI / 2)
                {
                    a.velocity[i] *= -1;
                }
                else if (a.waveHeight[i] < 0)
                {
                    a.velocity[i] *= -1;
                }
            }
            // Every pixel has about a one-in-ten chance of turning white, picked afresh on each
            // call.
            for (int i = 0; i < a.canvas.Item1 * a.canvas.Item2; i++)
            {
                int x = JS.floor(i / a.canvas.Item2);
                int y = i % a.canvas.Item2;
                if (JS.random() > 0.9)
                {
                    a.ctx.fillStyle = "white";
                    a.ctx.fillRect(x, y, 1, 1);
                }
            }
        }

        static void DrawGrid(ref GridContext a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0.0, 0.0, a.canvas.Item1, a.canvas.Item2);
            a.ctx.strokeStyle = "white";
            a.ctx.lineWidth = 2.0;
            const int step = 10;
            for (int y = 0; y < a.canvas.Item2; y += step)
            {
                a.ctx.beginPath();
                // The right end uses phase plus π, which gives the opposite sign, so each line
                // tilts; for y = 10 and phase 0 the left end is near 14.2 and the right end near
                // 5.8.
                a.ctx.moveTo(0.0, y + JS.sin(a.phase + y * 0.1) * 5.0);
                a.ctx.lineTo(a.canvas.Item1, y + JS.sin(a.phase + y * 0.1 + JS.PI) * 5.0);
                a.ctx.stroke();
            }
            for (int x = 0; x < a.canvas.Item1; x += step)
            {
                a.ctx.beginPath();
                a.ctx.moveTo(x + JS.sin(a.phase + x * 0.1) * 5.0, 0.0);
                a.ctx.lineTo(x + JS.sin(a.phase + x * 0.1 + JS.PI) * 5.0, a.canvas.Item2);
                a.ctx.stroke();
            }
            a.phase += 0.01;
        }

        static void DrawRingPixel(int x, int y, ref RingContext a)
        {
            a.ctx.fillStyle = "White";
            a.ctx.fillRect(x, y, 1.0, 1.0);
        }

        static void ClearRings(ref RingContext a)
        {
            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0.0, 0.0, a.canvas.Item1, a.canvas.Item2);
        }

        static void DrawRings(ref RingContext a)
        {
            ClearRings(ref a);
            for (int y = 0; y < a.canvas.Item2; y++)
            {
                for (int x = 0; x < a.canvas.Item1; x++)
                {
                    // Pixels in the distance band above 27.5 and up to 28.5 form a one-pixel
                    // circle outline centred at (59, 28.5).
                    double d = JS.sqrt(JS.pow(x - 59, 2) + JS.pow(y - 28.5, 2));
                    if (d <= 28.5 && d > 27.5)
                    {
                        DrawRingPixel(x, y, ref a);
                    }
                }
            }
            for (int y = 0; y < a.canvas.Item2; y++)
            {
                for (int x = 0; x < a.canvas.Item1; x++)
                {
                    // This is the sum of the axis distances, so the bands here form diamonds
                    // rather than circles, each ten pixels thick.
                    double d = JS.abs(x - 59) + JS.abs(y - 28.5);
                    if (d <= 30 && d > 20)
                    {
                        DrawRingPixel(x, y, ref a);
                    }
                }
            }
            for (int y = 0; y < a.canvas.Item2; y++)
            {
                for (int x = 0; x < a.canvas.Item1; x++)
                {
                    double d = JS.abs(x - 59) + JS.abs(y - 28.5);
                    if (d <= 50 && d > 40)
                    {
                        DrawRingPixel(x, y, ref a);
                    }
                }
            }
            int noiseSize = 1000;
            for (int i = 0; i < noiseSize; i++)
            {
                // random() is below 1, so the floored coordinate stays between 0 and width minus
                // one.
                int x = (int)JS.floor(JS.random() * a.canvas.Item1);
                int y = (int)JS.floor(JS.random() * a.canvas.Item2);
                DrawRingPixel(x, y, ref a);
            }
        }

        /// <summary>
        /// Same white one-pixel fill as DrawRingPixel, but for a FlashContext.
        /// </summary>
        static void DrawFlashPixel(int x, int y, ref FlashContext a)
        {
            a.ctx.fillStyle = "White";
            a.ctx.fillRect(x, y, 1.0, 1.0);
        }

        static void ClearFlash(ref FlashContext a)
        {
            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0.0, 0.0, a.canvas.Item1, a.canvas.Item2);
        }
    }
}
