/*
 * Paints one frame: clears the canvas to black, draws 100 white dots, then moves each by its
 * velocity, bouncing at edges, with a sine wobble on x; WobblingDotsState holds the context, size
 * and dots.
 */
#pragma warning disable
using StepBack.Helpers;

using System;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void DrawWobblingDots(ref WobblingDotsState scene)
        {
            scene.ctx.fillStyle = "black";
            scene.ctx.fillRect(0, 0, scene.canvas.Item1, scene.canvas.Item2);

            {
                int i = 0;
                // The count is fixed at 100, so points needs at least 100 entries.
                while (i < 100)
                {
                    var point = scene.points[i];
                    scene.ctx.fillStyle = "white";
                    scene.ctx.beginPath();
                    // Dots are drawn before moving.
                    scene.ctx.RAW_arc_fill(point.x, point.y, 1, 0, 2 * Math.PI);
                    point.x += point.vx;
                    point.y += point.vy;
                    // Only velocity flips; position isn't clamped.
                    if (point.x < 0 || point.x > scene.canvas.Item1) point.vx *= -1;
                    if (point.y < 0 || point.y > scene.canvas.Item2) point.vy *= -1;
                    // Applied after the edge checks, e.g. x=50, i=0 shifts by 2·sin(5) ≈ -1.92.
                    point.x += JS.sin((point.x / 10) + (i * 0.01)) * 2;
                    i++;
                };
            }
        }//end DrawWobblingDots

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class WobblingDotsState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic points;
        }
    }//end SceneBackgroundActions
}//end
