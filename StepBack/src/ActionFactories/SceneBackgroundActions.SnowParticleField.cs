/*
 * Simulates falling snow on a canvas held in a ParticleField that is passed by ref. Each animation
 * step adds one particle at a random x on the top edge, moves every particle down by its own speed
 * until it reaches the canvas height, then repaints the canvas black and draws each particle as a
 * white pixel.
 */
using System;
using Action = System.Action;

using static StepBack.Helpers.JS;
using MoonSharp.Interpreter;
using StepBack.Helpers;

using Function = System.Action;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private struct ParticleField
        {
            internal (int, int) canvas;
            internal Canvas ctx;
            internal JsArray<dynamic> particles;
        }

        internal static dynamic createParticle(double x, double y)
        {
            dynamic particle = JS.Object();
            particle.x = x;
            particle.y = y;
            particle.size = random() * 5 + 1;
            // Each speed falls between -1.5/64 and 1.5/64; the size falls between 1 and 6.
            particle.speedX = (random() * 3 - 1.5) / 64;
            particle.speedY = (random() * 3 - 1.5) / 64;
            return particle;
        }

        static void createParticle(ref ParticleField a) {
            dynamic d = JS.Object();
            d.x = random() * a.canvas.Item1;
            d.y = 0;
            // Falls 0.15 to 1.15 pixels per step.
            d.speed = 0.15 + random();
            a.particles.push(d);
        }
        static void updateParticles(ref ParticleField a) {
            for (int i = 0; i < a.particles.length; i++) {
                dynamic particle = a.particles[i];
                // Particles stop at the bottom but stay in the array, which grows by one each
                // step.
                if ((particle.y < a.canvas.Item2)) {
                    particle.y += particle.speed;
                }
            }
        }
        static void drawParticles(ref ParticleField a) {
            // The black fill erases the previous frame before the pixels are drawn.
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            a.ctx.fillStyle = "white";
            for (int i = 0; i < a.particles.length; i++) {
                dynamic particle = a.particles[i];
                a.ctx.fillRect(particle.x, particle.y, 1, 1);
            }
        }
        static void animateParticles(ref ParticleField a)
        {
            // A new particle is moved once before its first draw, so it first appears at y equal
            // to its speed.
            createParticle(ref a);
            updateParticles(ref a);
            drawParticles(ref a);
        }
    }
}
