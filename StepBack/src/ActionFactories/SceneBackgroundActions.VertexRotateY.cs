/*
 * Rotates a four-component vertex about the Y axis by the given angle.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    internal static dynamic rotateVertex(dynamic vertex, double angle)
    {
        // Only x and z are mixed by the rotation; y and the fourth component pass through
        // unchanged.
        return JS.Array(
            vertex[0] * JS.cos(angle) + vertex[2] * JS.sin(angle),
            vertex[1],
            -vertex[0] * JS.sin(angle) + vertex[2] * JS.cos(angle),
            vertex[3]);
    }
}
