/*
 * Rotates a 3D point about the vertical axis by the shared rotation angle, then projects it to 2D
 * with a simple perspective divide, returning a new object holding only x and y.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        static object? ConvertPoints(dynamic point, ref BackgroundParams a)
        {
            dynamic rotatedX = point.x * JS.cos(a.rotation) - point.z * JS.sin(a.rotation);
            dynamic rotatedZ = point.x * JS.sin(a.rotation) + point.z * JS.cos(a.rotation);
            dynamic y = point.y;
            // Scales by depth: z of 0 gives 1, z of 100 gives 200/100 = 2, so nearer points spread
            // outward.
            dynamic perspective = 200 / (200 - rotatedZ);
            dynamic result = JS.Object();
            result.x = rotatedX * perspective;
            result.y = y * perspective;
            return result;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BackgroundParams
        {
            /// <summary>
            /// Angle ConvertPoints uses to rotate x and z.
            /// </summary>
            public dynamic rotation;
        }
    }
}
