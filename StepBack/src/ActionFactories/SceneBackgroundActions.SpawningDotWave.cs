/*
 * Draws one animation frame of drifting dots: it clears the canvas to black, draws each dot as a
 * small circle, then nudges it and reflects it off the edges, while random chances add and remove
 * dots. Dots persist in the wave array, so repeated DrawWave calls animate them.
 */
using System;

using Newtonsoft.Json.Linq;

using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        struct WaveState
        {
            public Canvas ctx;
            /// <summary>
            /// Canvas width in Item1, height in Item2.
            /// </summary>
            public (int, int) canvas;
            public JsArray<dynamic> wave;
            public JsArray<dynamic> waves;
        }

        static void DrawWave(ref WaveState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            // Length is re-read on each pass, so dots pushed during the loop are still drawn this
            // frame.
            for (var i = 0; i < a.wave.length; i++)
            {
                var x = a.wave[i];
                a.ctx.beginPath();
                a.ctx.RAW_arc_fill(x.x, x.y, JS.random() * 2 + 1, 0, 2 * Math.PI);
                a.ctx.fillStyle = "white";
                if (JS.random() < 0.05)
                {
                    var x1 = JS.Object();
                    x1.x = JS.random() * (a.canvas.Item1 - 1);
                    x1.y = JS.random() * a.canvas.Item2;
                    a.wave.push(x1);
                }
                x.x += JS.sin(a.wave.length + i / 10) * 2 * 0.1;
                x.y += JS.sin(i / 5) * 0.05;
                // Mirrors across the crossed edge: with width 100, x 101 becomes 99 and x -2
                // becomes 2.
                if (x.x > a.canvas.Item1 || x.x < 0)
                {
                    a.wave[i].x = x.x > a.canvas.Item1 ? 2 * a.canvas.Item1 - a.wave[i].x : -a.wave[i].x;
                }
                if (x.y > a.canvas.Item2 || x.y < 0)
                {
                    a.wave[i].y = x.y > a.canvas.Item2 ? 2 * a.canvas.Item2 - a.wave[i].y : -a.wave[i].y;
                }
                if (JS.random() < 0.05)
                {
                    // Picks an index below i, or 0 when i is 0, so the removed dot is one already
                    // visited this frame.
                    var rr = JS.floor(JS.random() * i);
                    if (rr < a.wave.length)
                    {
                        a.wave.splice(
                            Convert.ToInt32(rr),
                            1,
                            new object[] { }
                        );
                    }
                }
            }
        }
    }
}
