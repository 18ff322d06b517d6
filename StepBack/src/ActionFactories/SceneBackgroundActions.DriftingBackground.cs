using Microsoft.CSharp.RuntimeBinder;
using StepBack.Helpers;
using StepBack.Rendering;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Fades and drops the background block pixels, then moves the drifting pixels across the scene.
        /// </summary>
        private static void AnimateDriftingBackground(ref BattleFirmwareTalkativeState scene)
        {
            char[][] workLayerRaster = scene.WorkLayer.GetRaster();
            char c;

            // MOVEY PIXEL SIMULATION
            for (int y = 0; y < scene.WorkLayer.Height; y++)
            {
                for (int x = 0; x < scene.WorkLayer.Width; x++)
                {
                    // Should we animate this tile?
                    if (Globals.IntemporalRandom.Next(100) > 69) continue;

                    // Pixel state
                    char currentBg = workLayerRaster[y][x];
                    // Any character not matched below, including blanks, is written back as a
                    // blank.
                    char newBg = ' ';
                    var rng = Globals.IntemporalRandom.Next(100);

                    // Animation logic
                    switch (currentBg)
                    {
                        case '▀':
                            // Values 70 to 99 give a 30% chance of the block starting to fade.
                            if (rng > 69) newBg = '▒';
                            else newBg = '▀';
                            break;

                        case '▄':
                            if (rng > 69) newBg = '▒';
                            else newBg = '▄';
                            break;

                        case '▒':
                            // Values 51 to 99 give a 49% chance of fading one step further.
                            if (rng > 50) newBg = '░';
                            else newBg = '▒';
                            break;

                        case '░':
                            // Values 0 to 68 give a 69% chance of the lightest shade vanishing.
                            if (rng < 69) newBg = ' ';
                            else newBg = '░';
                            break;
                    }

                    // Do we have space below to "fall" into?
                    // Half-block pixels never fall, and the bottom row has nothing below it
                    var isCharTextPixel = "▀▄".Contains(currentBg);
                    if (y != scene.WorkLayer.Height - 1 && !isCharTextPixel)
                    {
                        char nextBg = workLayerRaster[y + 1][x];
                        // A fresh roll keeps the 30% fall chance independent of the fade roll.
                        rng = Globals.IntemporalRandom.Next(100);
                        if (nextBg == ' ' && rng > 69)
                        {
                            scene.WorkLayer.WriteChar(currentBg, x, y + 1); // write current char to new position
                            scene.WorkLayer.WriteChar(' ', x, y); // clear old char
                        }
                    }

                    // This runs after the fall, so the old cell ends up holding the faded
                    // character rather than the blank written just above.
                    scene.WorkLayer.WriteChar(newBg, x, y);
                }
            }
            c = ' ';
            for (int i = 0; i < scene.pixels.Count; i++)
            {
                dynamic bg = scene.pixels[i];
                // Even rows use the upper half block and odd rows the lower one.
                if (Convert.ToInt32(bg.y) % 2 == 0)
                {
                    c = '▀';
                }
                else
                {
                    c = '▄';
                }

                // The particle is drawn at its position before this frame's move.
                scene.WorkLayer.WriteChar(c, Convert.ToInt32(bg.x), Convert.ToInt32(bg.y));
                if (bg.direction == "left")
                {
                    bg.x--;
                    // Each frame there is a 10% chance to veer, split evenly between up and down.
                    if (JS.random() < 0.1)
                    {
                        bg.direction = JS.random() < 0.5 ? "up" : "down";
                    }
                }
                else
                {
                    if (bg.direction == "up")
                    {
                        bg.y--;
                        if (JS.random() < 0.1)
                        {
                            bg.direction = "left";
                        }
                    }
                    else
                    {
                        // A particle with any other direction value stays in place.
                        if (bg.direction == "down")
                        {
                            bg.y++;
                            if (JS.random() < 0.1)
                            {
                                bg.direction = "left";
                            }
                        }
                    }
                }

                // Only the left edge wraps; y is not bounded while moving up or down.
                if (bg.x < 0) // behind the screen to the left
                {
                    bg.x = 119; // behind the screen to the right
                    // This gives a whole-number row from 0 to 57.
                    bg.y = Math.Floor(JS.random() * 58); // choose a random row
                    bg.direction = "left"; // reset the direction
                }
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BattleFirmwareTalkativeState
        {
            public CharLayer WorkLayer;
            public System.Collections.Generic.List<dynamic> pixels;
        }
    }
}
