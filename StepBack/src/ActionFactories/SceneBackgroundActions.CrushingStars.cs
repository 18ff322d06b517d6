/*
 * Draws one frame of a star field: fills the canvas black, then for each point draws a white dot,
 * drifts it toward the canvas centre, re-randomises any coordinate leaving the bounds, and joins
 * it to every later point.
 */
using Microsoft.CSharp.RuntimeBinder;
using StepBack.Helpers;
using System;

namespace StepBack.ActionFactories
{
    // SceneBackgroundActions
    internal partial class SceneBackgroundActions
    {
        private static void DrawCrushingStars(ref CrushingStarsState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            for (int i = 0; i < a.points.length; ++i)
            {
                a.ctx.fillStyle = "white";
                dynamic p = a.points[i];
                a.ctx.beginPath();
                a.ctx.RAW_arc_fill(p.x, p.y, 2, 0, 2 * Math.PI);
                int cx = a.canvas.Item1 / 2;
                int cy = a.canvas.Item2 / 2;
                // Angle from the point toward the centre; for centre (100, 50) and point (100, 0),
                // da is π/2, so the point moves down.
                var da = JS.atan2(cy - p.y, cx - p.x);
                // About one step in a hundred moves 1 unit instead of 0.1.
                if (JS.random() < 0.01)
                {
                    p.x += JS.cos(da) * 1;
                    p.y += JS.sin(da) * 1;
                }
                else
                {
                    p.x += JS.cos(da) * 0.1;
                    p.y += JS.sin(da) * 0.1;
                }
                // Each axis is reset on its own, so only the escaped coordinate changes.
                if (p.x < 0 || p.x > a.canvas.Item1)
                {
                    p.x = JS.random() * a.canvas.Item1;
                }
                if (p.y < 0 || p.y > a.canvas.Item2)
                {
                    p.y = JS.random() * a.canvas.Item2;
                }
                a.ctx.beginPath();
                // Starting at i + 1 links each pair once; later points have not yet moved this
                // frame.
                for (int j = i + 1; j < a.points.length; ++j)
                {
                    dynamic p2 = a.points[j];
                    a.ctx.moveTo(p.x, p.y);
                    a.ctx.lineTo(p2.x, p2.y);
                }
                a.ctx.strokeStyle = "black";
                a.ctx.stroke();
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class CrushingStarsState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public JsArray<dynamic> points;
        }
    }
}
