/*
 * Draws one animation frame of the glittering balls scene, using the canvas, size and point list
 * carried in a GlitteringBallsState. The background is cleared to black and white dots are filled
 * at the points. A single path joining the points is then stroked. Each frame also moves every
 * point by its speed and keeps it inside the canvas.
 */
using StepBack.Helpers;
using System;
using System.Net.Http;
using System.Timers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void DrawGlitteringBalls(ref GlitteringBallsState scene)
        {
            scene.ctx.fillStyle = "black";
            scene.ctx.fillRect(0, 0, scene.canvas.Item1, scene.canvas.Item2);

            scene.ctx.fillStyle = "white";

            // Only the first 50 points are drawn as dots, so points must hold at least 50 entries.
            for (var i = 0; i < 50; i++)
            {
                scene.ctx.beginPath();
                scene.ctx.RAW_arc_fill(scene.points[i].x, scene.points[i].y, 2, 0, 2 * Math.PI);
                // Each dot has a 5% chance per frame to jump; floor of random times 119 gives a
                // whole x from 0 to 118, and y from 0 to 57.
                if(JS.random() < 0.05)
                {
                    scene.points[i].x = JS.floor(JS.random() * 119);
                    scene.points[i].y = JS.floor(JS.random() * 58);
                }

            }

            scene.ctx.lineWidth = 1;
            scene.ctx.fillStyle = "black";

            scene.ctx.beginPath();
            for (var i = 0; i < scene.points.length; ++i)
            {
                // The first point starts the path with moveTo, so no segment leads into it.
                if (i == 0)
                {
                    scene.ctx.moveTo(scene.points[i].x, scene.points[i].y);
                }
                else
                {
                    scene.ctx.lineTo(scene.points[i].x, scene.points[i].y);
                }

                scene.points[i].x += scene.points[i].speedX;
                scene.points[i].y += scene.points[i].speedY;

                if (scene.points[i].x < 0)
                {
                    scene.points[i].x = 0;
                }
                else if (scene.points[i].x > scene.canvas.Item1 -1 )
                {
                    scene.points[i].x = scene.canvas.Item1 -1;
                }

                if (scene.points[i].y < 0)
                {
                    scene.points[i].y = 0;
                }
                else if (scene.points[i].y > scene.canvas.Item2 - 1)
                {
                    scene.points[i].y = scene.canvas.Item2 - 1;
                }
            }

            scene.ctx.stroke();
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class GlitteringBallsState
        {
            public Canvas ctx;
            /// <summary>
            /// Width in Item1 and height in Item2, used for the clear and for clamping.
            /// </summary>
            public (int, int) canvas;
            public JsArray<dynamic> points;
        }
    }
}
