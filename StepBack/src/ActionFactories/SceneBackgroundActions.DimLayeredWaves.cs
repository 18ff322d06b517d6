/*
 * Draws an animated frame of white sine curves over a dark fill, then moves each column's wave
 * phase and advances the frame counter. DrawWaves both reads and mutates the shared
 * ColumnWavesState, so each call paints the frame after the previous one.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using JSC = StepBack.Helpers.JS;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions {
    private static void DrawWaves(ref SceneBackgroundActions.ColumnWavesState state) {
            state.ctx.fillStyle = "rgb(20, 20, 20)" ;
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
            // Each column strokes its own path from that column to the right edge, so a canvas W
            // pixels wide draws W overlapping curves.
            for (int column = 0; column < state.canvas.Item1; column++) {
                dynamic wave = state.waves[column];
                state.ctx.beginPath();
                // With height 100 and both sines at 0.5: 50 + 0.5 × 0.5 × 80 = 70. The cast
                // truncates toward zero.
                state.ctx.moveTo(column, (int) (state.canvas.Item2 / 2 + JSC.sin(wave.x + state.frameCount * 0.01) * JSC.sin(state.frameCount * 0.005) * (state.canvas.Item2 - 20)));
                for (int x = column; x < state.canvas.Item1; x++) {
                    dynamic point = state.waves[x];
                    state.ctx.lineTo(x, (int) (state.canvas.Item2 / 2 + JSC.sin(point.x + state.frameCount * 0.01) * JSC.sin(state.frameCount * 0.005) * (state.canvas.Item2 - 20)));
                }
                state.ctx.strokeStyle = "white" ;
                state.ctx.lineWidth = 1;
                state.ctx.stroke();
            }
            for (int column = 0; column < state.canvas.Item1; column++) {
                dynamic wave = state.waves[column];
                wave.x += wave.speedX;
                // The sign of speedX flips once x leaves 0..width, but x is not pulled back, so it
                // may overshoot by one step.
                if (wave.x > state.canvas.Item1 || wave.x < 0) {
                    wave.speedX *= -1;
                }
            }
            state.frameCount++;
        }


    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class ColumnWavesState
    {
        public StepBack.Helpers.Canvas ctx;
        public (int, int) canvas;
        /// <summary>
        /// Must be indexable from 0 to canvas width minus one, each element holding x and speedX.
        /// </summary>
        public dynamic waves;
        public dynamic frameCount;
    }
}
