/*
 * Draws one frame of a white sine curve running down a black canvas, one pixel per row, then
 * advances the phase.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void DrawVerticalSine(ref VerticalSineState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
            for (int i = 0; i < state.canvas.Item2; i++)
            {
                // The column is the sine of the phase plus i times speed, scaled by radius and
                // centred; with angle 0, row 0 lands at mid-width.
                state.x = JS.floor(JS.sin(state.angle + i * state.speed) * state.radius) + state.canvas.Item1 / 2;
                state.ctx.fillStyle = "white";
                state.ctx.fillRect(state.x, i, 1, 1);
            }

            // Shifting the phase per call moves the next frame's curve.
            state.angle += 0.01;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class VerticalSineState
        {
            public Canvas ctx;
            /// <summary>
            /// Item1 is the width and Item2 the height.
            /// </summary>
            public (int, int) canvas;
            public dynamic x;
            public dynamic angle;
            public dynamic speed;
            public dynamic radius;
        }
    }
}
