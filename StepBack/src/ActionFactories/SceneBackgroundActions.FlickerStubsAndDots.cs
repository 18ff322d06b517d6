/*
 * Draws one animation frame on the shared canvas state: it clears to black, then draws white line
 * stubs and white dots, advancing each by its velocity. Line stubs reverse direction at the canvas
 * edges. Dots found outside the bounds after moving are removed from the array.
 */
using StepBack;
using StepBack.Game;
using StepBack.Helpers;
using System;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void DrawJitterLinesAndDots(ref JitterLinesAndDotsState a)
        {
            // Filling first erases the previous frame; the strokes and dots below draw on top of
            // it.
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            for (int ii = 0; ii < a.lines.length; ii++)
            {
                var l = a.lines[ii];
                a.ctx.strokeStyle = "white";
                a.ctx.lineWidth = 2;
                a.ctx.beginPath();
                a.ctx.moveTo(l.x, l.y);
                // The endpoint takes a new random offset every frame, so the stub jitters while
                // its start point drifts.
                a.ctx.lineTo(l.x + random() * 10, l.y + random() * 10);
                a.ctx.stroke();
                l.x += l.dx;
                l.y += l.dy;
                // The bounds test is strict, so a line reverses only after it has stepped past an
                // edge.
                if (l.x < 0 || l.x > a.canvas.Item1)
                {
                    l.dx *= -1;
                }
                if (l.y < 0 || l.y > a.canvas.Item2)
                {
                    l.dy *= -1;
                }
            }

            // The count is taken once and lowered on each removal, so it keeps matching the
            // shrinking array.
            var d = System.Convert.ToInt32(a.pixels.length);
            for (int ni = 0; ni < d; ni++)
            {
                var p = a.pixels[ni];
                a.ctx.fillStyle = "white";
                a.ctx.RAW_arc_fill(p.x, p.y, 1, 0, System.Math.PI * 2);
                p.x += p.dx;
                p.y += p.dy;
                
                if (p.x < 0 || p.x > a.canvas.Item1)
                {
                    p.dx *= -1;
                }
                if (p.y < 0 || p.y > a.canvas.Item2)
                {
                    p.dy *= -1;
                }
                if (p.x < 0 || p.x > a.canvas.Item1 || p.y < 0 || p.y > a.canvas.Item2)
                {
                    a.pixels.splice(ni, 1);
                    // Stepping back rechecks the element that splice shifted into this slot. For
                    // example, with 5 dots and a removal at index 2, ni returns to 2 and d becomes
                    // 4.
                    ni--;
                    d--;
                }
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class JitterLinesAndDotsState
        {
            public Canvas ctx;
            /// <summary>
            /// Holds the canvas width and height; all bounds checks above use it.
            /// </summary>
            public (int, int) canvas;
            public JsArray<dynamic> lines;
            public JsArray<dynamic> pixels;
        }
    }
}
