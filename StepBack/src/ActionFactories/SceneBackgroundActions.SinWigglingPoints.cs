/*
 * Draws one animation frame on the shared state: clears the canvas to black, moves each point by
 * its velocity, sets its horizontal speed from the sine of its height, sends points below the
 * bottom back to the top at a random x, and joins near pairs with white lines.
 */
using Microsoft.CSharp.RuntimeBinder;
using StepBack.Helpers;
using System.Runtime.CompilerServices;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        private static void arg(ref SinWigglingState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (var i = 0; i < a.points.length; i++) {
                var i_d = a.points[i];

                i_d.x += i_d.dx;
                i_d.y += i_d.dy;
                // dx is set after x has moved, so the new sine value shifts x only on the next
                // call.
                i_d.dx = i_d.amplitude * JS.sin(i_d.y * i_d.frequency);

                if (i_d.y > a.canvas.Item2)
                {
                    i_d.y = 0;
                    i_d.x = (JS.random() * a.canvas.Item1);
                }

                // Starting j at i+1 checks each pair once, and later points have not yet moved in
                // this call.
                for (var j = i + 1; j < a.points.length; j++) {
                    var j_d = a.points[j];

                    var distance = JS.hypot(i_d.x - j_d.x, i_d.y - j_d.y);
                    // Only pairs closer than 15 units get a line.
                    if (distance < 15)
                    {

                        a.ctx.beginPath();

                        a.ctx.moveTo(i_d.x, i_d.y);
                        a.ctx.lineTo(j_d.x, j_d.y);
                        a.ctx.strokeStyle = "white";
                        a.ctx.stroke();
                    }
                }
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SinWigglingState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public JsArray<dynamic> points;
        }
    }
}
