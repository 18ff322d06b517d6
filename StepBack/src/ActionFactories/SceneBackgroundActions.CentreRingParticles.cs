/*
 * Advances and draws one frame of a particle field. Particles outside the canvas are spliced out.
 * The rest move by their speed, are sometimes nudged toward the canvas centre, and are painted as
 * white squares. The state object carries the particle list, canvas size and drawing context
 * between calls.
 */
using Math = System.Math;
using System;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    static void DrawExplosionParticles(ref SmallParticleExplosionState a)
    {
        int i = 0;
        while (i < a.particles.length)
        {
            dynamic e = a.particles[i];
            // Bounds are inclusive, so a particle exactly on an edge (x equal to the width) stays.
            if (e.x > a.canvas.Item1 || e.x < 0 || e.y > a.canvas.Item2 || e.y < 0)
            {
                a.particles.splice(i, 1, new object[0]);
            }
            else
            {
                e.x += e.speedX;
                e.y += e.speedY;
                // Roughly once per hundred frames per particle, speed gets a 0.005 push along the
                // unit vector toward a random point 5 to 14 units from the centre;
                // floor(random()*10+5) gives integers 5 through 14.
                if (random() < 0.01)
                {
                    double angle = 2 * Math.PI * random();
                    double radian = floor(random() * 10 + 5);
                    double xE = a.canvas.Item1 / 2 + cos(angle) * radian;
                    double yE = a.canvas.Item2 / 2 + sin(angle) * radian;
                    dynamic ex = xE - e.x;
                    dynamic ey = yE - e.y;
                    dynamic hypot = sqrt(ex * ex + ey * ey);
                    e.speedX += ex / hypot * 0.005;
                    e.speedY += ey / hypot * 0.005;
                }
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(e.x, e.y, e.size, e.size);
            }
            i++;
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class SmallParticleExplosionState
    {
        public StepBack.Helpers.JsArray<dynamic> particles;
        public (int, int) canvas;
        public StepBack.Helpers.Canvas ctx;
    }
}
