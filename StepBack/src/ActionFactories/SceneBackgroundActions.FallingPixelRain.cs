/*
 * Renders one frame of a falling-pixel background: clears the canvas to black, paints each lit
 * pixel as a white square, moves lit pixels down, then adds new lit pixels at random rows.
 * Positions are grid cells, scaled by pixelSize when drawn.
 */
using Math = System.Math;
using StepBack.Helpers;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions {
    static void DrawFallingPixels(ref FallingPixelsState state) {
        state.ctx.fillStyle = "black";
        state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

        // Drawing comes before moving, so a newly added pixel first shows at its seeded row on the
        // next frame.
        for (var i = 0; i < state.pixels.length; i++) {
            var pixel = state.pixels[i];
            if (pixel!.isOn) {
                state.ctx.fillStyle = "white";
                state.ctx.fillRect(pixel.x * state.pixelSize, pixel.y * state.pixelSize, state.pixelSize, state.pixelSize);
            }
        }

        for (var i = 0; i < state.pixels.length; i++) {
            var pixel = state.pixels[i];
            if (pixel.isOn) {
                pixel.y += state.waveSpeed;
                // With height 600 and pixelSize 10, a pixel turns off once y reaches 60;
                // switched-off pixels stay in the array.
                if (pixel.y >= state.canvas.Item2 / state.pixelSize) {
                    pixel.isOn = false;
                }
            }
        }

        for (var x = 0; x < state.canvas.Item1; x++) {
            var y = JS.Math.floor(random() * state.canvas.Item2 / state.pixelSize);
            bool on = false;
            // Also matches switched-off pixels, so one left at that cell blocks a new pixel there.
            for (var i = 0; i < state.pixels.length; i++) {
                dynamic pixel = state.pixels[i];
                if (pixel.x == x && pixel.y == y) {
                    on = true;
                    break;
                }
            }

            if (!on) {
                dynamic pixel = Object();
                pixel.x = x;
                pixel.y = y;
                pixel.isOn = true;
                state.pixels.push(pixel);
            }


        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class FallingPixelsState
    {
        public Canvas ctx;
        /// <summary>
        /// Width and height in canvas units.
        /// </summary>
        public (int, int) canvas;
        public JsArray<dynamic> pixels;
        public dynamic pixelSize;
        public dynamic waveSpeed;
    }
}
