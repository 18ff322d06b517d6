/*
 * Returns a per-frame drawing action: it clears the canvas to black, moves each stored point right
 * and vertically, adds ten random points, draws every point and joins neighbouring points with
 * lines. The points array and angle live in the closure, so they persist across calls.
 */
using StepBack.Helpers;
using System;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        public static Action HeaderDripper(Canvas ctx, ValueTuple<int, int> canvas)
        {
            JsArray<dynamic> points = JS.Array();
            double angle = 0;

            return () => {
                ctx.fillStyle = "Black";
                ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

                ctx.fillStyle = "White";

                int points_i = 0;
                points.forEach((dynamic point) =>
                {
                    point[0] += 0.1;
                    // Every point shares this frame's angle, which grows 0.01 per call: at angle 0
                    // points don't move vertically, and after about 157 calls (angle near 1.57)
                    // each moves nearly 1 unit per frame.
                    point[1] += 1 * JS.sin(angle);

                    // Drops points whose x has reached the canvas width.
                    if (point[0] >= canvas.Item1) { points.splice(points_i, 1); }

                    points_i += 1;
                });

                for (int i = 0; i < 10; i++)
                {
                    // Positions are floored to whole pixels inside the canvas.
                    double x = JS.floor(JS.random() * canvas.Item1);
                    double y = JS.floor(JS.random() * canvas.Item2);

                    JsArray<object> point = JS.Array();
                    point.push(x);
                    point.push(y);
                    points.push(point);
                }

                for (int i = 0; i < points.length; i++)
                {
                    ctx.beginPath();
                    ctx.RAW_arc_fill(points[i][0], points[i][1], 2, 0, 2 * JS.PI);
                }

                // Stops one short so each point links only to the next in array order.
                for (int i = 0; i < points.length - 1; i++)
                {
                    ctx.beginPath();
                    ctx.moveTo(points[i][0], points[i][1]);
                    ctx.lineTo(points[i + 1][0], points[i + 1][1]);
                    ctx.strokeStyle = "black";
                    ctx.stroke();
                }

                angle += 0.01;
            };
        }
    }
}
