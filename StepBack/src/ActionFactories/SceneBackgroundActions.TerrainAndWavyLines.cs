/*
 * Draws monochrome animated backgrounds on a canvas, one frame per call, using white pixels or
 * strokes on a black fill. The scenes are dithered terrain with a scattered shadow, a rotating
 * blob, dotted wavy lines and a sine wave with a dot row. Each scene method takes its own state
 * object by ref, which holds the canvas size and animation phases. The terrain, wavy-line and sine
 * methods advance those phases at the end of a call, while the rotating pattern takes its angle
 * from GameEngine.Frame.
 */
using StepBack.Game;
using System;
using System.Numerics;
using System.Runtime.InteropServices;
using StepBack.Helpers;

namespace StepBack.ActionFactories {
    internal partial class SceneBackgroundActions {

        /// <summary>
        /// Ordered 4x4 dithering: intensity is scaled to a threshold from 0 to 16, and a pixel is
        /// lit when the threshold exceeds the matrix cell. For example, intensity 0.5 gives 8 and
        /// lights 8 of the 16 cells, 1.0 lights all of them, and 0 lights none.
        /// </summary>
        internal static bool ShouldDither(int x, int y, double intensity) {
            int threshold = (int)(intensity * 16);
            int[,] bayerMatrix = new int[,] {
            { 0,  8,  2, 10 },
            { 12,  4, 14,  6 },
            { 3, 11,  1,  9 },
            { 15,  7, 13,  5 }
            };

            // The row index comes from y and the column from x, so the pattern repeats every 4
            // pixels in both directions.
            int clampOne = x % 4;
            int clampTwo = y % 4;

            int v = bayerMatrix[clampTwo, clampOne];

            return threshold > v;
        }

        private static void DrawTerrain(ref TerrainState state) {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

            for (int y = 0; y < state.canvas.Item2; y++) {
                // Because y / 5 is integer division, the vertical offset only changes every five
                // rows.
                double lineYOffset = JS.sin((state.x + state.y) / 10d + y / 5) * 2d;
                // The fill width is the canvas width minus up to 10 pixels, swinging with the
                // frame phase. It is the same for every row within one frame.
                double lineXOffset = state.canvas.Item1 - JS.cos(state.x + state.y) * 10d;

                for (int x = 0; x < lineXOffset; x++) {
                    // n falls from 1 at x = 0 toward 0 at the row end, so intensity rises from 0.2
                    // to nearly 1. With a width of 100 and x = 50, intensity is 0.6 and the
                    // threshold is 9.
                    double n = JS.abs(lineXOffset - x) / lineXOffset;
                    double appliedIntensity = 1d - n * 0.8;
                    if (ShouldDither(x, y, appliedIntensity)) {
                        state.ctx.fillStyle = "white";
                        state.ctx.fillRect(x, y, 1, 1);
                    }
                }

                // shadow
                for (int offsetY = JS.floor(y / 2); offsetY < state.canvas.Item2; offsetY++) {
                    // Shadow dots are only drawn on every third row, and only where the column
                    // differs from this row's edge by more than 2.
                    double offsetX = state.canvas.Item1 - JS.cos(state.x + state.y + offsetY / 5) * 10d;
                    if (JS.abs(offsetX - lineXOffset) > 2 && y % 3 == 0) {
                        double dist = JS.abs(offsetX - lineXOffset) + JS.abs(offsetY - y);
                        // The chance decays with Manhattan distance: 0.8 at distance 0, and about
                        // 0.27 at distance 10.
                        double chance = 0.8 / (1 + dist * 0.2);

                        if (JS.random() < chance) {
                            state.ctx.fillStyle = "white";
                            state.ctx.fillRect(offsetX, lineYOffset + offsetY + JS.sin((state.x + state.y + offsetY / 5) / 10d), 1, 1);
                        }
                    }
                }
            }

            // The phase advances after drawing, so the next call draws a shifted frame.
            state.x += state.waveSpeedX;
            state.y += state.waveSpeedY;
        }

        private static void ClearScreen(ref SpiderYoyoState state) {
            state.ctx.fillStyle = "Black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
        }
        private static void DrawPixel(int x, int y, ref SpiderYoyoState state) {
            state.ctx.fillStyle = "White";
            state.ctx.fillRect(x, y, 1, 1);
        }

        /// <summary>
        /// When draw is false, the method only clears the screen and runs the per-pixel test.
        /// </summary>
        private static void DrawRotatingPattern([Optional, DefaultParameterValue(false)] bool draw, ref SpiderYoyoState state) {
            ClearScreen(ref state);

            // The angle grows by 20 degrees per engine frame.
            double angle = Math.PI / 180 * (GameEngine.Frame * 20);
            // Both factors lie between -0.5 and 1.5 and scale the centred coordinates
            // independently.
            double cosOffset = JS.cos(angle) + 0.5;
            double sinOffset = JS.sin(angle) + 0.5;

            // quicker to do it like this than two seperate i value and nested for loops
            for (int i = 0; i < state.canvas.Item1 * state.canvas.Item2; i++) {
                int x = (int)((i % state.canvas.Item1) * cosOffset - state.canvas.Item1 / 2 * cosOffset);
                int y = (int)((Math.Floor(i / (double)state.canvas.Item1)) * sinOffset - state.canvas.Item2 / 2 * sinOffset);

                double d = JS.sqrt(x * x + y * y);

                // Pixels whose scaled distance from the centre is below ln(width) are lit, about
                // 5.5 for a width of 256. A factor near zero stretches the region into a band.
                if (d < JS.log(state.canvas.Item1)) {
                    // The pixel is plotted at its unscaled column and row.
                    if (draw) DrawPixel(i % state.canvas.Item1, Convert.ToInt32(Math.Floor(i / (double)state.canvas.Item1)), ref state);
                }
            }
        }

        private static void DrawWavyLines(ref WavyLinesState state) {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

            // for x
            for (int x = 0; x < state.canvas.Item1; x++) {
                // and y
                for (int y = 0; y < state.canvas.Item2; y++) {
                    // if this x and y are set
                    if (state.lines[x][y]) { // use pre-calculated values
                        // lines holds a flag for each column and row, and wave holds one phase per
                        // column. Each set pixel is displaced up to 2 pixels, and the displacement
                        // changes every 10 rows.
                        double littleDx = x + JS.sin(state.wave[x] + y / 10) * 2;
                        double littleDy = y + JS.cos(state.wave[x] + y / 10) * 2;

                        state.ctx.fillStyle = "white";
                        state.ctx.fillRect((int)littleDx, (int)littleDy, 1, 1);
                    }
                }

                // increase wavelength per x
                state.wave[x] += 0.01;
            }
        }

        private static void DrawSineWave(ref SineWaveState state) {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

            state.ctx.strokeStyle = "white";
            for (int x = 0; x < state.canvas.Item1; x++) {
                // The curve is centred at half height with an amplitude of a quarter of the
                // height. A larger speed gives a longer period.
                double y1 = state.canvas.Item2 / 2 + JS.sin((x + state.xOff) / state.speed) * (state.canvas.Item2 / 4);

                state.ctx.beginPath();
                state.ctx.moveTo(x, y1);
                state.ctx.lineTo(x + 1, y1 + JS.sin((x + 1 + state.xOff) / state.speed) * (state.canvas.Item2 / 4));
                state.ctx.stroke();
            }

            for (int x = 0; x < state.canvas.Item1; x++) {
                double xp = x;
                // A second row of dots hugs the bottom edge, with an amplitude of a tenth of the
                // height.
                double yp = state.canvas.Item2 - JS.sin((xp + state.xOff) / state.speed) * (state.canvas.Item2 / 10);

                if (yp > 0) {
                    state.ctx.RAW_arc_fill(xp, yp, 1, 0, Math.PI * 2);
                }
            }

            // The phase is divided by speed inside the sine, so the scroll rate per frame is 0.01
            // / speed.
            state.xOff += 0.01;
        }

        // Function to draw a line between two points

        private static void DrawLine(double x1, double y1, double x2, double y2, ref SpiderYoyoState state) {
            state.ctx.beginPath();
            state.ctx.moveTo(x1, y1);
            state.ctx.lineTo(x2, y2);
            state.ctx.strokeStyle = "white";
            state.ctx.lineWidth = 0.5;
            state.ctx.stroke();
        }

        // Create a new point and add it to the points array
        private static void AddRandomPoint(ref SpiderYoyoState state) {
            // The number of points is capped at the canvas width. Once the cap is reached, further
            // calls add nothing.
            if (state.points.length < state.canvas.Item1) {
                double x = JS.floor(JS.random() * state.canvas.Item1);
                double y = JS.floor(JS.random() * state.canvas.Item2);
                // Each entry is an integer [x, y] pair inside the canvas.
                state.points.push(JS.Array(x, y));
            }
        }





        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class TerrainState
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// The sum of x and y is the phase that all terrain waves read.
            /// </summary>
            public dynamic x;
            public dynamic y;
            /// <summary>
            /// These are added to x and y after every frame.
            /// </summary>
            public dynamic waveSpeedX;
            public dynamic waveSpeedY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class WavyLinesState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic lines;
            public dynamic wave;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SineWaveState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic xOff;
            public dynamic speed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SpiderYoyoState
        {
            public Canvas ctx;
            public JsArray<dynamic> points;
            public (int, int) canvas;
        }
    }
}
