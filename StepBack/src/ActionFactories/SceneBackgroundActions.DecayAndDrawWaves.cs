/*
 * Fades and drops the characters already on the work layer, then draws fresh noisy wave lines over
 * it. DecayAndDrawWaves runs the fade pass over every cell first and then calls DrawWave once per
 * wave row. DrawWave and DrawLine both draw through PlotPoint, which picks a random character from
 * state.linechars.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories {
    internal partial class SceneBackgroundActions {
        /// <summary>
        /// Callers pass y in half-row units, because y / 2 (integer division) maps two y values
        /// onto one layer row, e.g. y 7 lands on row 3.
        /// </summary>
        private static void PlotPoint(int x, int y, ref CharLinesState state) {
            state.WorkLayer.WriteChar(state.linechars.PickOne(), x, y / 2);
        }

        private static void DrawLine(double x1, double y1, double x2, double y2, ref SceneBackgroundActions.CharLinesState state) {
            double dx = Math.Abs(x2 - x1);
            var dy = Math.Abs(y2 - y1);

            int stepX = x1 < x2 ? 1 : -1;
            int stepY = y1 < y2 ? 1 : -1;

            // Bresenham error term: doubling it each step decides whether x, y or both advance
            // toward the end point.
            double err = dx - dy;

            while (true) {
                PlotPoint(Convert.ToInt32(x1), Convert.ToInt32(y1), ref state);
                if (x1 == x2 && y1 == y2) break;
                double err2 = 2 * err;
                if (err2 > -dy) {
                    err -= dy;
                    x1 += stepX;
                }

                if (err2 < dx) {
                    err += dx;
                    y1 += stepY;
                }
            }
        }

        private static void DrawWave(double yOffset, double time, ref CharLinesState state) {
            for (int x = 0; x < state.cw; x++) {
                var distort = 10.0 + JS.random() * 10.0;
                // x / 5 is integer division, so the sine phase changes only every five columns.
                // time / 1000 adds a small shift (0.0005 for the 0.5 passed in). Adding distort
                // (10–20) and the ±2.5 jitter keeps the wave within about yOffset−2.5 to
                // yOffset+22.5 half-rows.
                var height = yOffset + Math.Abs(Math.Sin(x / 5 + time / 1000 + JS.random() / 2)) * distort +
                             JS.random() * 5.0 - 2.5;
                PlotPoint(x, Convert.ToInt32(height), ref state);
            }
        }

        private static void DecayAndDrawWaves(ref CharLinesState state) {
            var rast = state.WorkLayer.GetRaster();
            for (int y = 0; y < state.WorkLayer.Height; ++y) {
                for (int x = 0; x < state.WorkLayer.Width; ++x) {
                    //decay
                    if (Globals.IntemporalRandom.Next(100) > 69) {
                        continue;
                    }

                    char character = rast[y][x];
                    // Any character outside the four shade blocks falls through to this default
                    // and is cleared to a space.
                    char transChar = ' ';
                    switch (character) {
                        case '█':
                            transChar = '▓';
                            break;
                        case '▓':
                            transChar = '▒';
                            break;
                        case '▒':
                            transChar = '░';
                            break;
                        case '░':
                            transChar = ' ';
                            break;
                    }

                    //fall if empty under
                    if (y != state.WorkLayer.Height - 1) {
                        char below = rast[y + 1][x];
                        if (below == ' ') {
                            state.WorkLayer.WriteChar(character, x, y + 1);
                            state.WorkLayer.WriteChar(' ', x, y);
                        }
                    }

                    // Written last, so it replaces the space written above when the character
                    // moved down.
                    state.WorkLayer.WriteChar(transChar, x, y);
                }
            }

            // Row counts in half-rows, so with ch 40 the waves start at 20, 25, 30 and 35 and are
            // drawn from layer row 10 downward.
            for (int row = state.ch / 2; row < state.ch; row += 5) {
                DrawWave(row, 0.5, ref state);
            }
        }

    }
}
