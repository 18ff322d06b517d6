/*
 * Rotates a four-element vertex by mixing its second and third elements through cos and sin,
 * leaving the first and fourth unchanged.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    #region Move vertices

    internal static dynamic rotate_x(dynamic vertex, double angle)
    {
        // Example: angle π/2 turns (0, 1, 0, w) into (0, 0, 1, w).
        return JS.Array(vertex[0],
            vertex[1] * JS.cos(angle) - vertex[2] * JS.sin(angle),
            vertex[1] * JS.sin(angle) + vertex[2] * JS.cos(angle),
            vertex[3]);
    }

    #endregion
}
