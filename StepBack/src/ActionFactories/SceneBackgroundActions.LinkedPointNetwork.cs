/*
 * Draws one pass of a drifting point network: clears the canvas to black, moves each point by its
 * dx/dy, bounces it off the edges, links pairs closer than 15 units with white lines, and draws
 * each point as a radius-2 dot. Points are changed in place, so their positions carry over to the
 * next call.
 */
using Math = System.Math;
using System;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        static void DrawPointNetwork(ref LinkedParticlesState scene)
        {
            scene.ctx.fillStyle = "black";
            scene.ctx.fillRect(0, 0, scene.canvas.Item1,
                scene.canvas.Item2);
            scene.ctx.fillStyle = "white";
            for (int i = 0; i < scene.points.length; i++)
            {
                dynamic point = scene.points[i];
                point.x += point.dx;
                point.y += point.dy;
                // Velocity flips only after the move, so x=799 with dx=3 on an 800-wide canvas
                // reaches 802 before heading back.
                if (point.x < 0 || point.x > scene.canvas.Item1) point.dx = -point.dx;
                if (point.y < 0 || point.y > scene.canvas.Item2) point.dy = -point.dy;
                // Each pair is tested once, and point j has not moved yet in this pass.
                for (int j = i + 1; j < scene.points.length; j++)
                {
                    dynamic other = scene.points[j];
                    if (StepBack.Helpers.JS.hypot(point.x - other.x,
                        point.y - other.y) < 15)
                    {
                        scene.ctx.beginPath();
                        scene.ctx.moveTo(point.x, point.y);
                        scene.ctx.lineTo(other.x, other.y);
                        scene.ctx.strokeStyle = "white";
                        scene.ctx.stroke();
                    }
                }
                scene.ctx.RAW_arc_fill(point.x, point.y, 2, 0,
                    Math.PI * 2);
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class LinkedParticlesState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            public StepBack.Helpers.JsArray<dynamic> points;
        }
    }
}
