/*
 * Builds a particle whose position is scaled by the canvas tuple, first item for x and second for
 * y.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static object CreateParticle((double, double) canvas)
    {
        // Declaring it dynamic resolves each field assignment below by name at runtime.
        dynamic particle = JS.Object();
        particle.x = JS.random() * canvas.Item1;
        particle.y = JS.random() * canvas.Item2;
        particle.vx = JS.random() - 0.5;
        particle.vy = JS.random() - 0.5;
        return particle;
    }
}
