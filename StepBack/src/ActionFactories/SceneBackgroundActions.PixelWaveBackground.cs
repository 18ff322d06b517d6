/*
 * Draws an animated background by plotting scattered pixels on a cleared canvas, with helpers for
 * random integers and for projecting a four-component vertex to three components.
 * DrawWaveBackground depends on GameEngine.Frame, so the pattern moves from frame to frame.
 */
using Newtonsoft.Json;
using System;
using StepBack.Helpers;
using StepBack.Game;
using System.Collections.Concurrent;
using Newtonsoft.Json.Linq;
using static System.Formats.Asn1.AsnWriter;
using MoonSharp.Interpreter;
using YamlDotNet.Core.Tokens;
using System.Xml.Schema;
using Ceras;
using Newtonsoft.Json.Serialization;
using Microsoft.VisualBasic;


namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        internal static int RandomBetween(int min, int max)
        {
            return Globals.IntemporalRandom.Next(min, max);
        }

        private static void DrawWaveBackground(ref BlackHoleFlareState scene)
        {
            // The canvas is cleared first so that only this frame's pixels are visible.
            ClearToBlack(ref scene);

            for (int x = 0; x < scene.canvas.Item1; x++)
            {
                for (int y = 0; y < scene.canvas.Item2; y++)
                {

                    int a1 = 0;

                    if (x ==0)
                    {
                        a1 = RandomBetween(0, 3);
                    } else
                    {
                        // Frame*100*0.0005 is Frame*0.05. Flooring a sine gives -1 or 0, and 1
                        // only where the sine is exactly 1.
                        a1 = (int)JS.floor(JS.sin(x / 10d + GameEngine.Frame * 100L * 0.0005));
                    }

                    int b = 0;

                    if (y == 0)
                    {
                        b = RandomBetween(0, 2);
                    }
                    else
                    {
                        b = (int)JS.floor(JS.sin(y / 10d + GameEngine.Frame * 100L * 0.0003));
                    }

                    // Each term is 0 or ±1 away from the first row and column, so z is usually 0,
                    // 1 or √2.
                    double z = JS.sqrt(a1 * a1 + b * b);

                    // If z=1, x=3, y=2 and the height is 100, then w=95. If z=0, then w equals the
                    // height and nothing is plotted.
                    int w = -(int)(z * (x + y)) + scene.canvas.Item2;

                    if (w > 0 && w < scene.canvas.Item2)
                    {
                        PlotPixel(x, w, ref scene);
                    }
                }
            }

        }

        internal static object ProjectVertex(dynamic vertex)
        {
            // Divides by 4 minus the fourth component, so vertices with a larger fourth value are
            // scaled up more.
            dynamic scale = 4 / (4 - vertex[3]);
            return JS.Array(vertex[0] * scale, vertex[1] * scale, vertex[2] * scale);
        }
    }
}
