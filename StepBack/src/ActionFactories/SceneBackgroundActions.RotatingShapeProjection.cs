/*
 * Helpers for the canvas context in the shared state: clearing it to black, plotting one-pixel
 * white points and projecting 3D points to screen coordinates.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void DrawPixel(int x, int y, ref RotatingShapeState state)
        {
            state.ctx.fillStyle = "white";
            state.ctx.fillRect((double)x, (double)y, 1.0, 1.0);
        }

        private static void ClearCanvas(ref RotatingShapeState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0.0, 0.0, state.canvas.Item1, state.canvas.Item2);
        }

        private static object Project(
          double x,
          double y,
          double z,
          ref RotatingShapeState state)
        {
            // Perspective divide with viewer distance 100: x = 50 at z = 100 gives 25.
            double num1 = x * 100.0 / (z + 100.0);
            double num2 = y * 100.0 / (z + 100.0);
            JsArray<object> point = JS.Array();
            point.push((object)(num1 + state.canvas.Item1 / 2));
            // Y is negated because canvas y grows downward; both axes are then centred.
            point.push((object)(-num2 + state.canvas.Item2 / 2));
            return point;
        }
    }
}
