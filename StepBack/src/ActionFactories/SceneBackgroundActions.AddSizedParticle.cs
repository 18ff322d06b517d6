/*
 * Creates a particle at a given point with random drift and size, and appends it to the shared
 * list.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// A random value of 0.8 gives speed 0.15; size 0.5 gives floor(1.5)+1 = 2.
        /// </summary>
        static dynamic AddParticle(double x, double y, JsArray<object> particles) { dynamic b = JS.Object(); b.x = x; b.y = y; b.speedX = JS.random() * 0.5 - 0.25; b.speedY = JS.random() * 0.5 - 0.25; b.size = JS.floor(JS.random() * 3) + 1; particles.push(b); return b; }
    }
}
