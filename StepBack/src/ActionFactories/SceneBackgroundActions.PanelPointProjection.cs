/*
 * Projects a 3D point onto 2D panel coordinates with a perspective divide and returns a new object
 * holding x and y.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        internal static object ProjectPoint(dynamic point)
        {
            // A z of 0 gives scale 1, and a z of 2 gives scale 2.
            dynamic scale = 4 / (4 - point.z);
            dynamic x = point.x * scale * 20 + 59.5;
            // Y is negated, so a larger y ends up at a smaller screen y.
            dynamic y = -point.y * scale * 20 + 29.5;
            dynamic result = JS.Object();
            result.x = x;
            result.y = y;
            return result;
        }
    }
}
