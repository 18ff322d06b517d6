/*
 * Renders five animated black-and-white canvas backgrounds, one frame per call. Each Draw method
 * takes its own state object, clears the canvas to black, draws white strokes or pixels from that
 * state, then advances the state for the next call. The wave routines step the phase counters t
 * and t2. The noise routines re-roll the levels they have just used.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories {
    partial class SceneBackgroundActions {
        static void DrawTangentWaves(ref TangentWavesState state) { state.ctx.fillStyle = "black";
        state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
        state.ctx.strokeStyle = "white";

        for (var i = 0; i < state.canvas.Item2; i += 18) {
            state.ctx.beginPath();
            state.ctx.moveTo(0, i);
            // Traced right to left, so the path first jumps from (0, i) to the right edge; j / 4
            // is integer division, so with a width of 400 the row sits 399 / 4 = 99 pixels below i
            // at x = 399.
            for (var j = state.canvas.Item1 - 1; j >= 0; j--) {
                var x = j;
                var y = i + j / 4 + JS.cos((j / 2 + state.t2) / 5) * JS.tan((j / 2 + state.t2) / 5) * 5;
                state.ctx.lineTo(x, y);
            }
            state.ctx.stroke();
        }

        for (var i = 1; i < state.canvas.Item2; i += 29) {
            state.ctx.beginPath();
            state.ctx.moveTo(0, i);
            for (var j = 0; j < state.canvas.Item1; j++)
            {
                var x = j;
                // JS.random() is sampled per point, so these rows get fresh jitter every frame on
                // top of the t-driven wave, scaled by 10 with it.
                var y = i + 12 + (JS.cos((j + state.t) / 2.5) * JS.tan((j + state.t) / 2.5) + JS.random() * 2 - 1) * 10;
                state.ctx.lineTo(x, y);
            }
            state.ctx.stroke();
        }

        // Per frame the first set's argument moves by 0.125 / 5 = 0.025 and this set's by 0.25 /
        // 2.5 = 0.1, so the jittering rows scroll four times faster.
        state.t += 0.25;
        state.t2 += 0.125; }


        /// <summary>
        /// Same drawing steps and increments as DrawTangentWaves, on its own state type.
        /// </summary>
        static void DrawTangentWavesAlternate(ref TangentWavesAlternateState state) { state.ctx.fillStyle = "black";
        state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
        state.ctx.strokeStyle = "white";

        for (var i = 0; i < state.canvas.Item2; i += 18) {
            state.ctx.beginPath();
            state.ctx.moveTo(0, i);
            for (var j = state.canvas.Item1 - 1; j >= 0; j--) {
                var x = j;
                var y = i + j / 4 + JS.cos((j / 2 + state.t2) / 5) * JS.tan((j / 2 + state.t2) / 5) * 5;
                state.ctx.lineTo(x, y);
            }
            state.ctx.stroke();
        }

        for (var i = 1; i < state.canvas.Item2; i += 29) {
            state.ctx.beginPath();
            state.ctx.moveTo(0, i);
            for (var j = 0; j < state.canvas.Item1; j++) {
                var x = j;
                var y = i + 12 + (JS.cos((j + state.t) / 2.5) * JS.tan((j + state.t) / 2.5) + JS.random() * 2 - 1) * 10;
                state.ctx.lineTo(x, y);
            }
            state.ctx.stroke();
        }

        state.t += 0.25;
        state.t2 += 0.125; }


        static void DrawSineWaves(ref SineWavesState state) { state.ctx.fillStyle = "black";
        state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
        state.ctx.strokeStyle = "white";

        for (var i = 0; i < state.canvas.Item2; i += 6) {
            state.ctx.beginPath();
            state.ctx.moveTo(0, i);
            for (var j = 0; j < state.canvas.Item1; j++) {
                var x = j;
                var y = i + JS.sin((j / 2 + state.t2) / 5) * 5;
                state.ctx.lineTo(x, y);
            }
            state.ctx.stroke();
        }

        for (var i = 1; i < state.canvas.Item2; i += 15) {
            state.ctx.beginPath();
            state.ctx.moveTo(0, i);
            for (var j = 0; j < state.canvas.Item1; j++) {
                var x = j;
                var y = i + JS.sin((j + state.t) / 2.5) * 2;
                state.ctx.lineTo(x, y);
            }
            state.ctx.stroke();
        }

        state.t += 0.25;
        // With t2 rising by 1.125, the 6-pixel rows' argument moves 0.225 per frame against 0.1
        // for the 15-pixel rows.
        state.t2 += 1.125; }


        static void DrawPixelNoiseRegions(ref PixelNoiseRegionsState state) {
        state.ctx.fillStyle = "black";
        state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

        // regionSize must be positive for these loops to advance; i walks columns of cells and j
        // rows, so noiseLevels is indexed by column first.
        for (var i = 0; i < state.canvas.Item1; i += state.regionSize)
            for (var j = 0; j < state.canvas.Item2; j += state.regionSize) {
                // Cells with no entry in noiseLevels, in either dimension, stay black.
                if (i / state.regionSize >= state.noiseLevels.Count)
                    continue;
                var noiseLevel = state.noiseLevels[i / state.regionSize];
                if (j / state.regionSize >= noiseLevel.Count)
                    continue;
                var curNoiseLevel = state.noiseLevels[i / state.regionSize][j / state.regionSize];
                // Each pixel gets its own 1 by 1 fillRect, white when a fresh JS.random() is below
                // the cell's level; edge cells can reach past the canvas because x and y always
                // run to regionSize.
                for (var x = 0; x < state.regionSize; x++)
                    for (var y = 0; y < state.regionSize; y++) {
                        var color = JS.random() < curNoiseLevel ? "white" : "black";
                        state.ctx.fillStyle = color;
                        state.ctx.fillRect(i + x, j + y, 1, 1);
                    }

                // The level is replaced after drawing, so each frame shows the value rolled on the
                // previous frame.
                state.noiseLevels[i / state.regionSize][j / state.regionSize] = JS.random();
            } }


        /// <summary>
        /// One noiseLevel applies to every cell here, and each cell is filled whole.
        /// </summary>
        static void DrawRegionNoise(ref RegionNoiseState state) { state.ctx.fillStyle = "black";
        state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

        for (var i = 0; i < state.canvas.Item1; i += state.regionSize)
            for (var j = 0; j < state.canvas.Item2; j += state.regionSize) {
                var color = JS.random() < state.noiseLevel ? "white" : "black";
                state.ctx.fillStyle = color;
                state.ctx.fillRect(i, j, state.regionSize, state.regionSize);
            }

        // Rolled after drawing, so the first frame uses the caller's initial value.
        state.noiseLevel = JS.random(); }





        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class TangentWavesState
        {
            public Canvas ctx;
            /// <summary>
            /// Item1 is used as the width and x bound, Item2 as the height and y bound.
            /// </summary>
            public (int, int) canvas;
            /// <summary>
            /// Phase of the 18-pixel rows.
            /// </summary>
            public dynamic t2;
            /// <summary>
            /// Phase of the jittering 29-pixel rows.
            /// </summary>
            public dynamic t;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class TangentWavesAlternateState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic t2;
            public dynamic t;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SineWavesState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic t2;
            public dynamic t;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class PixelNoiseRegionsState
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Side of one square cell in pixels.
            /// </summary>
            public dynamic regionSize;
            /// <summary>
            /// One inner list of levels per column of cells.
            /// </summary>
            public System.Collections.Generic.List<dynamic> noiseLevels;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class RegionNoiseState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic regionSize;
            public dynamic noiseLevel;
        }
    }
}
