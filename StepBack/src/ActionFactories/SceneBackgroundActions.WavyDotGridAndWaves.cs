/*
 * Draws animated black-and-white canvas backgrounds, one frame per call. Each Draw method paints
 * the whole canvas black, draws white dots, bars or lines from sine and cosine terms, then
 * advances the animation fields of the state object it gets by ref, so the next call draws the
 * following frame. Each state class holds the canvas context, the canvas size as a (width, height)
 * tuple and dynamic numeric fields. The point-projection helpers rotate a 3D point about the X or
 * Y axis and map it to canvas pixels with a perspective divide, returning JS-style arrays built
 * with push.
 */
using Math = System.Math;
using System;
using static StepBack.Helpers.JS;
using StepBack;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {

        static void DrawWavyDotGrid(ref WavyDotGridState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

            // offset is both the grid spacing and the phase divisor, so it must be positive or the
            // loops never advance.
            for (var x = 0; x < state.canvas.Item1; x += state.offset)
            {
                for (var y = 0; y < state.canvas.Item2; y += state.offset)
                {
                    state.ctx.fillStyle = "white";

                    // Each dot sways up to 5 pixels, with a phase taken from its grid index. For
                    // example, with offset 20, x 40 and angle 0, X = 40 + sin(2)*5 ≈ 44.5.
                    var X = x + sin(state.angle + x / state.offset) * 5;
                    var Y = y + cos(state.angle + y / state.offset) * 5;

                    state.ctx.fillRect(X, Y, 2, 2);
                }
            }
            // angle is never wrapped and grows by 0.01 each frame.
            state.angle += 0.01;
        }


        static void DrawTwinWaves(ref TwinWavesState state)
        {
            state.ctx.fillStyle = "Black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

            // top wave
            state.ctx.beginPath();
            // With waveHeight kept in [0, 2π], this starting x stays between about -4.8 and 1.8
            // pixels.
            state.ctx.moveTo(0 + state.waveHeight * sin(state.waveHeight), 29);

            for (var i = 1; i < state.canvas.Item1; i++)
            {
                // The top wave is centred on y = 29 and moves up to 8 pixels either way (5 from
                // the sine, 3 from the cosine). waveHeight acts as the shared phase.
                var y = 29 + sin(i * state.speedX1 + state.waveHeight) * 5 + cos((i * state.speedY1 + state.waveHeight) / 2) * 3;
                state.ctx.lineTo(i, y);
            }
            state.ctx.strokeStyle = "White";
            state.ctx.stroke();

            // bottom wave
            state.ctx.beginPath();
            state.ctx.moveTo(state.canvas.Item1 - state.waveHeight * sin(state.waveHeight), state.canvas.Item2 - 29);

            // The bottom wave is traced right to left, near the bottom edge, with its own pair of
            // speeds.
            for (var i = state.canvas.Item1 - 1; i > 0; i--)
            {
                var y = state.canvas.Item2 - 29 + sin(i * state.speedX2 + state.waveHeight) * 5 + cos((i * state.speedY2 + state.waveHeight) / 2) * 3;
                state.ctx.lineTo(i, y);
            }
            state.ctx.strokeStyle = "White";
            state.ctx.stroke();

            state.waveHeight += 0.01;
            // Resetting the phase after 2π keeps it bounded, with only a jump of at most 0.01 at
            // the wrap.
            if (state.waveHeight > Math.PI * 2)
            {
                state.waveHeight = 0;
            }
        }


        static void DrawBouncingSineBars(ref SineBarsState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

            for (var i = 0; i < state.canvas.Item1; i++)
            {
                // The sine period across columns is 2π·radius/10. With radius 50 that is about
                // 31.4 columns, and the amplitude equals radius.
                double y = state.centerY + sin((i * 10 + state.centerX) / state.radius) * state.radius;
                state.ctx.fillStyle = "white";
                // Each column gets a 1-pixel bar of height radius whose bottom edge sits at y.
                state.ctx.fillRect(i, y - state.radius, 1, state.radius);
            }

            state.centerX += state.speedX;
            state.centerY += state.speedY;

            // The position is not clamped, so the reversed speed carries the centre back inside on
            // later frames.
            if (state.centerX > state.canvas.Item1 || state.centerX < 0)
            {
                state.speedX = -state.speedX;
            }

            if (state.centerY > state.canvas.Item2 || state.centerY < 0)
            {
                state.speedY = -state.speedY;
            }
        }


        static void DrawNoisyWave(ref NoisyWaveState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

            state.ctx.fillStyle = "white";

            for (var i = 0; i < state.canvas.Item1; i++)
            {
                // Amplitude and bar size are drawn anew for every column on every frame, which
                // makes the wave jitter. For example, with min 10, max 30 and random 0.5, the
                // amplitude is 20.
                var amplitude = random() * (state.maxAmplitude - state.minAmplitude) + state.minAmplitude;
                // Item2 / 2 is integer division, so a height of 101 gives a centre of 50.
                var y = state.canvas.Item2 / 2 + sin((i + state.x) * 0.01) * amplitude;
                var size = random() * (state.maxSize - state.minSize) + state.minSize;

                // The bar is centred on y, and both its top and its size are truncated to whole
                // pixels.
                state.ctx.fillRect(i, (int)(y - size / 2), 1, (int)size);
            }


            state.x += state.speedX;
            state.y += state.speedY;

            if (state.x > state.canvas.Item1)
            {
                // x wraps to -1 once it passes the right edge.
                state.x = -1;
            }
            if (state.y > state.canvas.Item2)
            {
                state.y = 0;
            }
        }


        private static void DrawPoint(double x, double y, ref PointProjectionState state)
        {
            state.ctx.fillStyle = "white";
            double width = 1;
            double height = 1;
            double startX = x;
            double startY = y;
            // Coordinates are truncated, so a point at (3.9, 2.1) fills pixel (3, 2).
            state.ctx.fillRect((int)startX, (int)startY, width, height);
        }
        private static void ClearCanvas(ref PointProjectionState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
        }

        /// <summary>
        /// Rotates about the X axis, leaving x unchanged, and returns [x, y', z']. At angle π/2,
        /// (0, 1, 0) becomes (0, 0, 1).
        /// </summary>
        internal static object RotateX(double x, double y, double z, double angle)
        {
            dynamic rotated = Array();
            rotated.push(x);
            rotated.push(y * cos(angle) - z * sin(angle));
            rotated.push(y * sin(angle) + z * cos(angle));

            return (object)rotated;
        }


        /// <summary>
        /// Rotates about the Y axis, leaving y unchanged. At angle π/2, (1, 0, 0) becomes (0, 0,
        /// -1).
        /// </summary>
        internal static object RotateY(double x, double y, double z, double angle)
        {
            dynamic rotated = Array();
            rotated.push(x * cos(angle) + z * sin(angle));
            rotated.push(y);
            rotated.push(-x * sin(angle) + z * cos(angle));

            return (object)rotated;
        }


        private static object Project(double x, double y, double z, ref PointProjectionState state)
        {
            // Larger z is nearer the viewer and scaled up: z = 0 gives 25 and z = 1 gives about
            // 33.3. At z = 4 the double division yields infinity.
            double scale = 100 / (4 - z);
            double projectedX = x * scale + state.canvas.Item1 / 2;
            // y is negated because canvas y grows downward. On a 200×200 canvas, the point (1, 1,
            // 0) maps to (125, 75).
            double projectedY = -y * scale + state.canvas.Item2 / 2;
            dynamic projected = Array();
            projected.push(projectedX);
            projected.push(projectedY);

            return projected;

        }






        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class NoisyWaveState
        {
            public StepBack.Helpers.Canvas ctx;
            /// <summary>
            /// The pair is width then height in pixels, used for clearing and as the loop bounds.
            /// </summary>
            public (int, int) canvas;
            public dynamic maxAmplitude;
            public dynamic minAmplitude;
            public dynamic x;
            public dynamic maxSize;
            public dynamic minSize;
            public dynamic speedX;
            public dynamic y;
            public dynamic speedY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SineBarsState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            public dynamic centerY;
            public dynamic centerX;
            public dynamic radius;
            public dynamic speedX;
            public dynamic speedY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class TwinWavesState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Despite its name, this field is the phase of both waves and is kept in [0, 2π].
            /// </summary>
            public dynamic waveHeight;
            public dynamic speedX1;
            public dynamic speedY1;
            public dynamic speedX2;
            public dynamic speedY2;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class WavyDotGridState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            public dynamic offset;
            public dynamic angle;
        }
    }
}
