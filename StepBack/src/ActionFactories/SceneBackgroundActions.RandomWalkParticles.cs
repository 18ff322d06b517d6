/*
 * Renders one frame of a random-walk particle effect by clearing to black, then randomly moving
 * each particle and painting it white.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void DrawRandomWalk(ref SceneBackgroundActions.RandomWalkState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            int index = 0;
            while (index < a.particles.length)
            {
                dynamic particle = a.particles[index];
                // Roughly one check in five moves the particle horizontally.
                if (JS.random() > 0.8)
                {
                    particle.x += a.speedX;
                    if (particle.x >= a.canvas.Item1 - 2 || particle.x <= 1)
                    {
                        // speedX is shared, so a bounce reverses direction for every particle
                        // processed after this one.
                        a.speedX *= -1.0;
                    }
                }
                if (JS.random() > 0.9)
                {
                    // For example, a sine of 0.5 at canvas height 400 gives y 200.
                    particle.y = JS.floor(JS.sin(particle.x / 10 + JS.now() * 0.001) * a.canvas.Item2);
                }
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(particle.x, particle.y, 2, 2);
                index++;
            }
        }
    }
}
