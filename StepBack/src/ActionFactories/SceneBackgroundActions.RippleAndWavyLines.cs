/*
 * Draws four animated white-on-black canvas backgrounds: a ripple projected from a 100×100 grid,
 * fans of wavy strokes, three stacked sine waves and a pulse pattern. Each effect has its own
 * state class holding a drawing context and a (width, height) tuple, which its helpers share by
 * ref. Each top-level draw clears the canvas to black and then redraws the frame from the angle or
 * the current JS.now() value.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        static void DrawPixel(int x, int y, string color, ref RippleCanvasState state) { state.ctx.fillStyle = color; state.ctx.fillRect(x, y, 1.0d, 1.0d); }
        static void ClearRippleCanvas(ref RippleCanvasState state) { state.ctx.fillStyle = "black"; state.ctx.fillRect(0.0d, 0.0d, state.canvas.Item1, state.canvas.Item2); }
        /// <summary>
        /// Clears first, so each call draws one complete frame.
        /// </summary>
        static void DrawRipple(double angle, ref RippleCanvasState state)
        {
            ClearRippleCanvas(ref state); for (int col = 0; col < 100; col++)
            {
                for (int row = 0; row < 100; row++)
                {
                    // Depth lies in [-100, 100], so the divisor depth + 100 lies in [0, 200]. For
                    // example, with dx = 10, depth = 0 and a width of 200, px = 10·0.5/100·200 +
                    // 100 = 110. When depth nears -100, the point is thrown far off-canvas. At
                    // exactly -100 the result is infinite or NaN, and the bounds check rejects it.
                    double dx = col - 50; double dy = row - 50; double depth = JS.sin(JS.sqrt(dx * dx + dy * dy) + angle) * 100.0d; double px =
(dx * 0.5d / (depth + 100.0d) * state.canvas.Item1 + state.canvas.Item1 / 2); double py =
(dy * 0.5d / (depth + 100.0d) * state.canvas.Item2 + state.canvas.Item2 / 2); if (px >= 0.0d && px < state.canvas.Item1 && py >= 0.0d && py < state.canvas.Item2)
                        DrawPixel((int)JS.floor(px), (int)JS.floor(py), "white", ref state);
                }
            }
        }
        static void DrawLine(double x1, double y1, double x2, double y2, ref SpazzingCloudsState state) { state.ctx.beginPath(); state.ctx.moveTo(x1, y1); state.ctx.lineTo(x2, y2); state.ctx.strokeStyle = "white"; state.ctx.lineWidth = 2.0d; state.ctx.stroke(); }
        /// <summary>
        /// Every segment starts at the fixed point (x, y) and ends at (x + step, y ± 5). The 121
        /// steps therefore draw a fan of strokes rather than a single joined curve. The speed value
        /// acts as a phase offset.
        /// </summary>
        static void DrawWavyLine(double x, double y, double speed, ref SpazzingCloudsState state) { double amplitude = 5.0d; var frequency = 0.1d; double offset; for (double step = -10.0d; step <= 110.0d; step++) { offset = JS.sin(frequency * step + JS.now() / 1000.0d + speed); DrawLine(x, y, x + step, y + offset * amplitude, ref state); } }
        /// <summary>
        /// Each wavyLines entry is read dynamically and must expose x, y and speed.
        /// </summary>
        static void DrawWavyLines(ref SpazzingCloudsState state) { state.ctx.fillStyle = "black"; state.ctx.fillRect(0.0d, 0.0d, state.canvas.Item1, state.canvas.Item2); for (int i = 0; i < state.wavyLines.length; i++) { dynamic line = state.wavyLines[i]; double x = line.x; double y = line.y; double speed = line.speed; DrawWavyLine(x, y, speed, ref state); } }
        /// <summary>
        /// At x = 0 with a phase of 0, the sine term is zero, so the point sits at mid-height.
        /// </summary>
        static void DrawWave(double amplitude, double frequency, double phase, ref LayeredWavesState state) { for (int x = 0; x < state.canvas.Item1; x++) { double y = state.canvas.Item2 / 2 + JS.sin((x * frequency + phase) / 10.0d) * amplitude; state.ctx.fillStyle = "white"; state.ctx.fillRect(x, JS.floor(y), 1.0d, 1.0d); } }
        /// <summary>
        /// Each column is kept with a probability of about one half, so the dotted pattern changes
        /// on every frame.
        /// </summary>
        static void DrawSparseWave(double amplitude, double frequency, double phase, ref LayeredWavesState state) { for (int x = 0; x < state.canvas.Item1; x++) { double y = state.canvas.Item2 / 2 + JS.sin((x * frequency + phase) / 10.0d) * amplitude; if (JS.random() > 0.5d) { state.ctx.fillStyle = "white"; state.ctx.fillRect(x, JS.floor(y), 1.0d, 1.0d); } } }
        /// <summary>
        /// A point is plotted only below row height − 1. With a height of 10, the centre is 5, so
        /// sin·amplitude must exceed 4.
        /// </summary>
        static void DrawBottomWave(double amplitude, double frequency, double phase, ref LayeredWavesState state) { for (int x = 0; x < state.canvas.Item1; x++) { double y = state.canvas.Item2 / 2 + JS.sin((x * frequency + phase) / 10.0d) * amplitude; if (y > state.canvas.Item2 - 1.0d) { state.ctx.fillStyle = "white"; state.ctx.fillRect(x, JS.floor(y), 1.0d, 1.0d); } } }
        /// <summary>
        /// The three amplitudes swing over time within [-2, 2], [-1, 1] and [-5, 5]. The raw
        /// JS.now() value serves as the phase.
        /// </summary>
        static void DrawWaves(ref LayeredWavesState state) { state.ctx.fillStyle = "black"; state.ctx.fillRect(0.0d, 0.0d, state.canvas.Item1, state.canvas.Item2); DrawWave(JS.sin(JS.now() / 100.0d) * 2.0d, 0.01d, JS.now(), ref state); DrawSparseWave(JS.cos(JS.now() / 50.0d), 0.02d, JS.now(), ref state); DrawBottomWave(JS.sin(JS.now() / 20.0d) * 5.0d, 0.03d, JS.now(), ref state); }
        static void DrawPoint(double x, double y, ref PulseCanvasState state) { state.ctx.fillStyle = "white"; state.ctx.fillRect(x, y, 1.0d, 1.0d); }
        static void ClearPulseCanvas(ref PulseCanvasState state) { state.ctx.fillStyle = "black"; state.ctx.fillRect(0.0d, 0.0d, state.canvas.Item1, state.canvas.Item2); }
        /// <summary>
        /// x / 10 is integer division, so the sine changes in steps of ten columns. In the second
        /// pass, |sin| is at most 1, which keeps the disc at the top-left within a radius of 20.
        /// For example, |sin| = 0.25 gives distance² &lt; 100, so the radius is 10.
        /// </summary>
        static void DrawPulse(ref PulseCanvasState state) { ClearPulseCanvas(ref state); for (int x = 0; x < state.canvas.Item1; x++) { for (int y = 0; y < state.canvas.Item2; y++) { double wave = JS.sin(x / 10 + JS.now() * 0.001) * JS.cos(y); if (JS.abs(wave) <= 1.0d && x >= -wave * 50.0d && x <= 50.0d + wave * 50.0d && y >= -wave * 20.0d && y <= 20.0d + wave * 20.0d) { DrawPoint(x, y, ref state); } } } for (int x = 0; x < state.canvas.Item1; x++) { for (int y = 0; y < state.canvas.Item2; y++) { double distance = JS.sqrt(x * x + y * y); if (distance <= 50.0d && JS.abs(JS.sin(JS.now() * 0.001)) > JS.pow(distance, 2.0d) / 400.0d) { DrawPoint(x, y, ref state); } } } }




        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class RippleCanvasState
        {
            public Canvas ctx;
            /// <summary>
            /// Item1 is the width and Item2 the height; both are used for clearing and bounds
            /// checks.
            /// </summary>
            public (int, int) canvas;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SpazzingCloudsState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public JsArray<dynamic> wavyLines;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class LayeredWavesState
        {
            public (int, int) canvas;
            public Canvas ctx;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class PulseCanvasState
        {
            public Canvas ctx;
            public (int, int) canvas;
        }
    }
}
