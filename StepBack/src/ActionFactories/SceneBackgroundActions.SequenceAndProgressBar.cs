/*
 * Draws two canvas background effects. sequence paints black, strokes one white path through the
 * given dot segments, scatters random single-pixel white noise, and logs two values from a seeded
 * generator. progressBar strokes centred horizontal white lines for each side line whose range
 * lies near a given position.
 */
using StepBack.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    public static void sequence(List<(int, int, int, int, double, JsObject)> dots, (int, int) canvas, Canvas ctx, int t)
    {
        int ydir = 1;
        UInt32 state = 12345;
        // One step of a 32-bit linear congruential generator from seed 12345; the result divided
        // by 2^32 lies in [0,1), so with canvas height 60 the value is truncated into 1..9.
        int pl0 = (int)(1 + (state = (UInt32)((1664525 * state + 1013904223) % Math.Pow(2, 32))) / Math.Pow(2, 32) * ((canvas).Item2 / 6 - 1));
        // Each tuple becomes an object with fields Item1→x1, Item2→y1, Item3→x2, Item4→y2 and
        // Item5→speed, so draw can read them dynamically.
        JsArray<object> lines = dots.map(((int, int, int, int, double, JsObject) line) =>
        {
            return (object) new JsObject
            {
                ["speed"] = line.Item5,
                ["x1"] = line.Item1,
                ["x2"] = line.Item3,
                ["y1"] = line.Item2,
                ["y2"] = line.Item4
            };
        });

        // Grid of canvas.Item2/4+2 rows, each holding canvas.Item1/4+2 zeros.
        var pixels = new JsArray<JsArray<int>>(Enumerable.Range(1,canvas.Item2/4 + 2).Select(i => new JsArray<int>(Enumerable.Range(1,canvas.Item1/4 + 2).Select(j => 0).ToArray())).ToArray());
        int frame = 0;

        Action draw = () =>
        {
            ctx.fillStyle = "Black";
            ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);


            ctx.beginPath();

            lines.forEach(
                (dynamic line) => {
                // Since draw runs once with frame 0, each point is just (x1, y1).
                dynamic c = line.x1 + (line.x2 - line.x1) * frame * line.speed;
                dynamic d = line.y1 + (line.y2 - line.y1) * frame * line.speed;

                ctx.lineTo(c, d); }
            );
            ctx.strokeStyle = "White";
            ctx.lineWidth = 1;
            ctx.stroke();

            for (int x = 0; x < pixels.Length; x++)
            {
                for (int y = 0; y < pixels[x].Length; y++)
                {
                    // Each cell has a 5% chance per draw to light, and is reset after painting, so
                    // nothing carries over between frames.
                    if (JS.random() < 0.05) pixels[x][y] = 1;
                    if (pixels[x][y] == 1)
                    {
                        ctx.fillStyle = "White";
                        ctx.fillRect(x, y, 1, 1);
                        pixels[x][y] = 0;
                    }
                }
            }
            frame = frame + 1;
        };
        draw();

        state = 12345;
        // The seed is reset to 12345, so with ydir 1 this repeats the computation of pl0, with
        // floor instead of a cast.
        int pl = (int)JS.floor(1 + (state = (UInt32)((1664525 * state + 1013904223) % Math.Pow(2, 32))) / Math.Pow(2, 32) * (ydir * (canvas.Item2 / 6 - 1)));
        Console.WriteLine(pl + " " + pl0);
    }

    // Progress bar
    internal static void progressBar((int, int) canvas, Canvas ctx, JsArray<object> sideLines, int position)
    {
        var startY = JS.random() * (canvas.Item2 / 2 - 40) + 20;
        var gap = 40;

        var lines = sideLines.filter((dynamic line) => {
            // A line needs a begin key and a range widened by gap; begin 100, end 200 matches
            // positions 60 through 240.
            return line.ContainsKey("begin") && line.begin - gap <= position && line.end + gap >= position;
        });
        var startLength = JS.random() * (canvas.Item1 / 2 - 400) + 200;
        var speed = JS.random() > 0.5 ? JS.random() * 50 + 20 : JS.random() * 50 - 20;

        lines.forEach((dynamic line) =>
        {
            ctx.beginPath();
            // The line spans its length centred on the canvas midpoint, at its own y.
            ctx.moveTo(canvas.Item1 / 2 - (int)line.length / 2, (int)line.y);
            ctx.lineTo(canvas.Item1 / 2 + (int)line.length / 2, (int)line.y);
            ctx.strokeStyle = "white";
            ctx.stroke();
        });
    }
}
