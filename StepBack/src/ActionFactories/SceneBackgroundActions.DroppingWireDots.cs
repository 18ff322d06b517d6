/*
 * Animates a black backdrop on which white dots fall from the top edge, each linked by a swaying
 * line to the dot before it in the list. Each SceneBgDraw call clears the canvas, then draws,
 * moves and prunes the dots in one pass, and sometimes adds one; all of this reads the one
 * SceneBgState passed by ref.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void SceneBgDraw(ref SceneBgState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (var i = 0; i < a.points.length; i++)
            {
                var point = a.points[i];
                a.ctx.fillStyle = "white";
                a.ctx.RAW_arc_fill(point.x, point.y, 1.5, 0, 2 * Math.PI);
                if (i > 0)
                {
                    var prevPoint = a.points[i - 1];
                    a.ctx.beginPath();
                    // The sway is sine of a tenth of the vertical gap, so a gap of -15 gives
                    // sin(-1.5), about -1, shifting the line one unit left.
                    a.ctx.moveTo(prevPoint.x + JS.sin((prevPoint.y - point.y) / 10), prevPoint.y);
                    a.ctx.lineTo(point.x + JS.sin((prevPoint.y - point.y) / 10), point.y);
                    a.ctx.strokeStyle = "white";
                    a.ctx.lineWidth = 1;
                    a.ctx.stroke();
                }

                point.y += 0.5;

                if (point.y > a.canvas.Item2)
                {
                    a.points.splice(i, 1);
                    // Splice shifts the next dot into index i, so stepping back keeps it from
                    // being skipped.
                    i--;
                }
            }

            // At 5% per frame, a new dot appears about once every 20 draws on average.
            if (JS.random() < 0.05)
            {
                SceneBgCreatePoint(ref a);
            }
        }

        /// <summary>
        /// Adds a dot at a random column on the top row; SceneBgDraw then moves it down.
        /// </summary>
        private static void SceneBgCreatePoint(ref SceneBgState a)
        {
            a.points.push(CreatePoint(JS.random() * a.canvas.Item1, 0));
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SceneBgState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public JsArray<dynamic> points;
        }
    }
}
