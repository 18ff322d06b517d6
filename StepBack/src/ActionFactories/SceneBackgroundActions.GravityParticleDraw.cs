/*
 * Clears a canvas to black and, for every particle, runs particleProc on it and then strokes a
 * circle at its x, y with radius size. CreateParticle builds the dynamic particle objects whose
 * fields are read here.
 */
#pragma warning disable CS1998

using Math = System.Math;
using System;

using static StepBack.Helpers.JS;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        static void DrawParticles(ref GravityParticlesState a)
        {
            {
                a.ctx.fillStyle = "black";
                // Covering the whole canvas erases the previous frame, so old circles don't leave
                // trails.
                a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
                for (var i = 0; i < a.particles.length; i += 1)
                {
                    object particle = a.particles[i];
                    particleProc(particle, i, ref a);
                    // The same particle is passed to particleProc three times in a row, so whatever
                    // particleProc does to it happens three times per frame before the circle is
                    // drawn.
                    particleProc(particle, i, ref a);
                    particleProc(particle, i, ref a);
                    a.ctx.fillStyle = "white";
                    a.ctx.RAW_arc_stroke(((dynamic)particle).x, ((dynamic)particle).y, ((dynamic)particle).size, 0, 2 * Math.PI);
                }
            }
        }

        internal static object CreateParticle(double x, double y, double speed = 1)
        {
            // With the default speed of 1, each velocity component lies in [-0.375, 0.375), and
            // size lies in [1, 6).
            speed *= 0.25;
            dynamic outs = JS.Object();
            outs.x = x;
            outs.y = y;
            outs.size = JS.random() * 5 + 1;
            outs.speedX = (JS.random() * 3 - 1.5) * speed;
            outs.speedY = (JS.random() * 3 - 1.5) * speed;
            return outs;
        }

    }
}
