/*
 * Adds to the first object's speed, in the direction of the second, when they are under 100 units
 * apart.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        internal static void PullTowards(dynamic x, dynamic y)
        {
            dynamic x2 = y.x - x.x;
            dynamic y2 = y.y - x.y;

            var ds = JS.sqrt(x2 * x2 + y2 * y2);

            if (ds < 100)
            {
                // Pull grows with distance and the first object's size: distance 50 and size 200
                // give 0.005 × 0.2 = 0.001.
                dynamic size = ds / 10000 * (x.size * 0.001);
                dynamic angle = JS.atan2(y2, x2);

                x.speedX += size * JS.cos(angle);
                x.speedY += size * JS.sin(angle);
            }
        }
    }
}
