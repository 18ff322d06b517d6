/*
 * Builds a new point through CreatePoint from x and z mixed by JS.cos and JS.sin of angle, keeping
 * y.
 */
using System.Collections.Concurrent;

using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        internal static object RotateAroundY(object point, double angle)
        {
            // Needs readable x, y and z members, else the runtime binder throws.
            dynamic p = point;
            return CreatePoint(
                (double)(p.x * JS.cos(angle) + p.z * JS.sin(angle)),
                (double)p.y,
                (double)(-p.x * JS.sin(angle) + p.z * JS.cos(angle)));
        }
    }
}
