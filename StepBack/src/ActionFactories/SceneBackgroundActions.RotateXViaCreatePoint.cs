using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions {
    /// <summary>
    ///  Rotates a point around the x axis by the given angle.
    /// </summary>
    internal static dynamic RotatePointAboutX(dynamic point, double angle) => CreatePoint(
        (double)point.x,
        (double)(point.y * JS.cos(angle) - point.z * JS.sin(angle)),
        (double)(point.y * JS.sin(angle) + point.z * JS.cos(angle)));
}
