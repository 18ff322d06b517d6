/*
 * Draws frame-by-frame monochrome background animations on a dynamic canvas context. Each Draw
 * method first fills the whole canvas, then plots white pixels, bars or strokes from sine and
 * cosine formulas, and advances a phase value on its state so the next call shifts the pattern.
 * Every animation has its own state class, passed by ref to its Draw method and any helper it
 * calls. That class holds the context, the canvas size as a (width, height) tuple and the changing
 * phase values. CreateParticle builds a JS object at a random integer position inside the canvas.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void DrawSineInterference(ref EggSheetState state)
        {
            ((dynamic)state.ctx).fillStyle = "black";
            ((dynamic)state.ctx).fillRect(0d, 0d, state.canvas.Item1, state.canvas.Item2);
            for (int i = 0; i < state.canvas.Item2; i++)
            {
                for (int j = 0; j < state.canvas.Item1; j++)
                {
                    // Two sines sum to a value in -2..2; the second term of each sine is a fixed
                    // phase, and motion comes from xOff and yOff. With offsets and speeds at zero,
                    // pixel (0,0) gives 0.
                    double num = JS.sin((j + state.xOff) / 10.0 + state.waveSpeedX * 0.01) + JS.sin((i + state.yOff) / 5.0 + state.waveSpeedY * 0.005);
                    // Only sums strictly inside -1..1 become white, so bands where the waves
                    // reinforce stay black; the (0,0) example above is plotted.
                    if (num > -1.0 && num < 1.0)
                    {
                        ((dynamic)state.ctx).fillStyle = "white";
                        ((dynamic)state.ctx).fillRect(j, i, 1d, 1d);
                    }
                }
            }
            // Adding the speed to the offset moves the pattern left and up by that many pixels per
            // frame.
            state.xOff += state.waveSpeedX;
            state.yOff += state.waveSpeedY;
        }
        private static void DrawWaveLines(ref FlickeringWavesState state)
        {
            ((dynamic)state.ctx).fillStyle = "black";
            ((dynamic)state.ctx).fillRect(0d, 0d, state.canvas.Item1, state.canvas.Item2);
            ((dynamic)state.ctx).fillStyle = "white";
            for (int i = 0; i < state.canvas.Item2; i++)
            {
                for (int j = 0; j < state.canvas.Item1; j++)
                {
                    // i / 5 is integer division, so the phase steps once every five rows rather
                    // than smoothly.
                    double num = JS.sin((j + state.waveOffset) / 10.0 + i / 5);
                    // The int cast truncates toward zero; for row 10, sine 0.5 and waveHeight 4
                    // the pixel lands on row 12.
                    int num2 = (int)(num * state.waveHeight + i);
                    // Rows pushed above or below the canvas are skipped.
                    if (num2 >= 0 && num2 < state.canvas.Item2)
                    {
                        ((dynamic)state.ctx).fillStyle = "white";
                        ((dynamic)state.ctx).fillRect(j, num2, 1d, 1d);
                    }
                }
            }
            state.waveOffset += state.waveSpeed;
        }
        private static void DrawMirroredWave(double x, double y1, double y2, ref FlickeringLongSinesState state)
        {
            for (int i = 0; i < state.canvas.Item1; i++)
            {
                // y1 is offset by a sine of amplitude 5 whose phase advances by waveSpeed per
                // column; the mirrored copy is drawn at height minus that y.
                double num = y1 + JS.sin(state.angle + i * state.waveSpeed) * 5.0;
                ((dynamic)state.ctx).fillStyle = "white";
                ((dynamic)state.ctx).fillRect(i, num, 1d, 1d);
                ((dynamic)state.ctx).fillRect(i, state.canvas.Item2 - num, 1d, 1d);
            }
        }
        private static void DrawMirroredWaves(ref FlickeringLongSinesState state)
        {
            ((dynamic)state.ctx).fillStyle = "black";
            ((dynamic)state.ctx).fillRect(0d, 0d, state.canvas.Item1, state.canvas.Item2);
            // The angle is advanced before drawing, so even the first frame uses the shifted
            // phase.
            state.angle += state.waveSpeed;
            for (int i = 0; i < 10; i++)
            {
                // Each of the ten waves gets a fresh y1 of 0..29 on every call, so the lines jump
                // between frames.
                DrawMirroredWave(i * 12 + 5, JS.floor(JS.random() * 30.0), state.canvas.Item2 - JS.floor(JS.random() * 30.0), ref state);
            }
        }
        private static void DrawBeadedWave(ref MarchingSpikyLineState state)
        {
            ((dynamic)state.ctx).fillStyle = "black";
            ((dynamic)state.ctx).fillRect(0d, 0d, state.canvas.Item1, state.canvas.Item2);
            ((dynamic)state.ctx).strokeStyle = "white";
            ((dynamic)state.ctx).lineWidth = 2d;
            // Points run from x = 5 in steps of 10 while x < width - 5; for width 100 that is 5 to
            // 85, nine points. The first point opens the path.
            for (int i = 5; i < state.canvas.Item1 - 5; i += 10)
            {
                // Baseline y is 28 with a swing of ±10; i / 5 is integer division.
                double num = 28.0 + JS.sin(state.frameCount / 2 + i / 5) * 10.0;
                if (i == 5)
                {
                    ((dynamic)state.ctx).beginPath();
                    ((dynamic)state.ctx).moveTo(i, num);
                }
                else
                {
                    ((dynamic)state.ctx).lineTo(i, num);
                }
            }
            ((dynamic)state.ctx).stroke();
            ((dynamic)state.ctx).fillStyle = "black";
            // Small filled circles every 10 pixels in black are drawn over the white line using a
            // different phase formula, so they sit above or below it.
            for (int i = 0; i < state.canvas.Item1; i += 10)
            {
                double num = 28.0 + JS.sin(state.frameCount / 5 + i / 2) * 5.0;
                ((dynamic)state.ctx).beginPath();
                ((dynamic)state.ctx).RAW_arc_fill(i, num, 2d, 0d, 6.283185307179586, false);
            }
            state.frameCount++;
        }
        private static void PlotPixel(int x, int y, ref RotatingFieldState state)
        {
            ((dynamic)state.ctx).fillStyle = state.WHITE;
            ((dynamic)state.ctx).fillRect(x, y, 1d, 1d);
        }
        private static void ClearScreen(ref RotatingFieldState state)
        {
            ((dynamic)state.ctx).fillStyle = state.BLACK;
            ((dynamic)state.ctx).fillRect(0d, 0d, state.canvas.Item1, state.canvas.Item2);
        }
        private static void DrawRotatingField(ref RotatingFieldState state)
        {
            ClearScreen(ref state);
            for (int i = 0; i < state.canvas.Item1; i++)
            {
                for (int j = 0; j < state.canvas.Item2; j++)
                {
                    // Both terms share the factor cos(j/5), and the angle phase only enters
                    // through i.
                    double num = JS.sin(state.angle + i / 10.0) * JS.cos(j / 5.0);
                    double num2 = JS.cos(state.angle + i / 10.0) * JS.cos(j / 5.0);
                    double num3 = JS.sin(j / 2.0);
                    // num4 exceeds 0.9 only when the absolute sum is below 0.3. At angle 0, pixel
                    // (0,0) sums to 1, giving about 0.667, so it is not plotted.
                    double num4 = 1.0 - JS.abs(num + num2 + num3) / 3.0;
                    if (num4 > 0.9)
                    {
                        PlotPixel(i, j, ref state);
                    }
                }
            }
            // A fixed 0.01 radians per frame, independent of any speed field.
            state.angle += 0.01;
        }
        private static void DrawWaveColumns(double x, double y, ref WaveColumnsState state)
        {
            for (int i = 0; i < state.canvas.Item1; i++)
            {
                // waveHeight scales the column index inside the sine, so it sets horizontal
                // frequency rather than amplitude; the offset shifts every column down by the same
                // amount.
                double num = state.waveOffset + JS.sin((x + i * state.waveHeight) / 10.0) * 5.0;
                ((dynamic)state.ctx).fillStyle = "white";
                ((dynamic)state.ctx).fillRect(i, y - JS.floor(num), 1d, state.canvas.Item2);
            }
        }
        private static void DrawBouncingWave(ref WaveColumnsState state)
        {
            ((dynamic)state.ctx).fillStyle = "black";
            ((dynamic)state.ctx).fillRect(0d, 0d, state.canvas.Item1, state.canvas.Item2);
            // The columns are anchored at half the canvas height, and the current offset is also
            // passed as the sine's phase.
            DrawWaveColumns(state.waveOffset, JS.floor(state.canvas.Item2 / 2), ref state);
            state.waveOffset += state.waveSpeed * state.waveDirection;
            // The bounds are checked after the step, so the offset can overshoot by up to one step
            // before the sign flip brings it back.
            if (state.waveOffset > (double)state.canvas.Item1 || state.waveOffset < 0.0)
            {
                state.waveDirection *= -1;
            }
        }
        private static dynamic CreateParticle(ref RisingPointsState state)
        {
            dynamic particle = JS.Object();
            // Flooring random times (width - 1) gives 0 to width - 2.
            particle.x = JS.floor(JS.random() * (state.canvas.Item1 - 1));
            particle.y = JS.floor(JS.random() * (state.canvas.Item2 - 1));
            return particle;
        }







        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class EggSheetState
        {
            public Canvas ctx;
            /// <summary>
            /// Canvas size as (width, height); each draw loop uses Item1 for width and Item2 for
            /// height.
            /// </summary>
            public (int, int) canvas;
            /// <summary>
            /// Added to the column index before the sine, and grown by waveSpeedX each frame.
            /// </summary>
            public dynamic xOff;
            public dynamic waveSpeedX;
            public dynamic yOff;
            public dynamic waveSpeedY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class FlickeringWavesState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic waveOffset;
            public dynamic waveHeight;
            public dynamic waveSpeed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class FlickeringLongSinesState
        {
            public (int, int) canvas;
            public dynamic angle;
            public dynamic waveSpeed;
            public Canvas ctx;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class MarchingSpikyLineState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic frameCount;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class RotatingFieldState
        {
            public Canvas ctx;
            /// <summary>
            /// Fill styles used by PlotPixel and ClearScreen instead of the literal colour strings.
            /// </summary>
            public dynamic WHITE;
            public dynamic BLACK;
            public (int, int) canvas;
            public dynamic angle;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class WaveColumnsState
        {
            public (int, int) canvas;
            public dynamic waveOffset;
            public dynamic waveHeight;
            public Canvas ctx;
            public dynamic waveSpeed;
            /// <summary>
            /// Used as a ±1 multiplier on waveSpeed, and negated when waveOffset leaves 0..width.
            /// </summary>
            public dynamic waveDirection;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class RisingPointsState
        {
            public (int, int) canvas;
            public Canvas ctx;
            public JsArray<dynamic> wavePoints;
        }
    }
}
