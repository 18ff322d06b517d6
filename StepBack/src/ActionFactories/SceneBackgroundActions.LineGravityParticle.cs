/*
 * Builds a dynamic particle object at a given position, with a random size and a slow random
 * drift.
 */
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories;
partial class SceneBackgroundActions
{
     internal static object LineGravityParticle(double x, double y)
{
dynamic particle = Object();
particle.x = x;
particle.y = y;
particle.size = random() * 4 + 1;
// If random() is in [0,1), each speed falls in [-0.09375, 0.09375), so particles drift either way.
particle.speedX = (random() * 3 - 1.5) / 16;
particle.speedY = (random() * 3 - 1.5) / 16;



return particle;
}

}
