/*
 * Projects a 3D point onto the 2D background canvas through a perspective divide, then scales and
 * centres it.
 */
using MoonSharp.Interpreter;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static dynamic projectPoint(dynamic point, BackgroundScene a)
    {
        // Depth sets the scale: z=0 gives 1, z=2 gives 4/2=2.
        var scale = 4 / (4 - point[2]);
        var result = JS.Array();
        result.push(point[0] * scale * 20 + a.canvas.Item1 / 2);
        // Y is negated and scaled by 10 rather than 20, halving vertical spread.
        result.push(-point[1] * scale * 10 + a.canvas.Item2 / 2);
        return result;
    }
}
