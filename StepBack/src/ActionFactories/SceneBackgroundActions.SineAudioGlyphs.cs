/*
 * Animates a background layer in which glyphs drift leftward along sine curves and leave trail
 * characters that fade out at random. The state object carries the layer, the glyph list and the
 * trail character from one frame to the next.
 */
using System;

namespace StepBack.ActionFactories {
    internal partial class SceneBackgroundActions {
        /// <summary>
        /// Per-frame step: erodes existing trail cells, spawns at most one glyph (anywhere across the
        /// width when randX is set), then moves every glyph one step along its sine path.
        /// </summary>
        private static void DrawBattleFirmwareNeutral(ref SceneBackgroundActions.BattleFirmwareNeutralState state, bool randX = false) {
            char[][] raster = state.WorkLayer.GetRaster();
            int row = 0;
            int col;
            char cell;
            int roll;
            for (; row < state.WorkLayer.Height; row++) {
                col = 0;
                for (; col < state.WorkLayer.Width; col++) {
                    cell = raster[row][col];
                    if (cell == state.trail) {
                        // Next(100) returns 0 to 99, so each trail cell is blanked with a 20%
                        // chance per frame.
                        roll = Globals.IntemporalRandom.Next(100);
                        if (roll < 20) raster[row][col] = ' ';
                    }
                }
            }
            // At one spawn per frame, the list reaches its cap of 69 glyphs after 69 frames.
            if (state.pixels.Count < 69) {
                state.pixels.Add(MakeRandomSineAudioPoint(randX, ref state));
            }
            int index = 0;
            dynamic pixel, px, py;
            for (; index < state.pixels.Count; index++) {
                pixel = state.pixels[index];
                px = Convert.ToInt32(pixel.x);
                py = Convert.ToInt32(pixel.y);
                // The old position becomes a trail cell. Halving y maps it to layer rows, so y=17
                // lands on row 8.
                state.WorkLayer.WriteChar(state.trail, px, py / 2);
                pixel.x -= pixel.speed;
                // The height is recomputed from the new x, so the glyph stays on a sine wave
                // centred on state.ch/2.
                pixel.y = state.ch / 2 + pixel.amplitude * Math.Sin(pixel.frequency * pixel.x);
                px = Convert.ToInt32(pixel.x);
                py = Convert.ToInt32(pixel.y);
                state.WorkLayer.WriteChar(pixel.c, px, py / 2);
                if (pixel.x < 0) {
                    state.pixels.Remove(pixel);
                    // Removing an item shifts the next glyph into this slot, so the index steps
                    // back to avoid skipping it.
                    index--;
                }
            }
        }
    }
}
