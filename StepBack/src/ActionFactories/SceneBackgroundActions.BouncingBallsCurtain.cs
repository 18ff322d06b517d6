/*
 * Renders one frame of a dot background: a black field with bouncing white dots, a waving black
 * curtain hanging from the top, and rings around the canvas centre. Each call also moves the dots,
 * so the DotsBackgroundState instance carries their motion from frame to frame.
 */
namespace StepBack.ActionFactories;
using System;
using StepBack.Helpers;


partial class SceneBackgroundActions
{
    static void DrawBackground(ref DotsBackgroundState a)
    {
        a.ctx.fillStyle = "Black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        a.ctx.fillStyle = "White";
        for (int engramIndex = 0; engramIndex < a.points.length; engramIndex++)
        {
            dynamic point = a.points[engramIndex];
            a.ctx.beginPath();
            a.ctx.RAW_arc_fill(point.x, point.y, 2, 0, Math.PI * 2);
            // Dots move after being drawn, and the bounds check runs after the move, so a dot can
            // sit just outside 0..119 or 0..58 until its velocity flips.
            point.x += point.vx;
            point.y += point.vy;

            if (point.x < 0 || point.x > 119) { point.vx = -point.vx; }
            if (point.y < 0 || point.y > 58) { point.vy = -point.vy; }
        }
        a.ctx.strokeStyle = "black";
        for (int x = 0; x < 119; x++)
        {
            // Height swings between 9 and 49 around 29 and shifts with the clock, so the curtain
            // waves over time.
            double height = JS.sin(x / 10 + (JS.now() / 100d)) * 20 + 29;
            a.ctx.beginPath();
            a.ctx.moveTo(x, 0);
            a.ctx.lineTo(x, height);
            a.ctx.stroke();
        }
        for (int engramIndex = 0; engramIndex < a.points.length; engramIndex++)
        {
            dynamic point = a.points[engramIndex];
            dynamic dist = JS.sqrt(JS.pow((point.x - a.canvas.Item1 / 2), 2) + JS.pow((point.y - a.canvas.Item2 / 2), 2));
            // A dot 20 units from the centre gets a ring of radius 20. Dots nearer than 10 or
            // farther than 30 get none.
            if (dist > 10 && dist < 30)
            {
                a.ctx.beginPath();
                a.ctx.RAW_arc_stroke(a.canvas.Item1 / 2, a.canvas.Item2 / 2, dist, 0, Math.PI * 2);
                a.ctx.lineWidth = 1;
                a.ctx.strokeStyle = "black";
                a.ctx.stroke();
            }
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class DotsBackgroundState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public JsArray<dynamic> points;
    }
}
