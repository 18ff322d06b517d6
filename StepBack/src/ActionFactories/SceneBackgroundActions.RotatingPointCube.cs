/*
 * Renders one frame of a rotating point cube: clears the canvas, rotates each of 1000 grid points
 * about X then Y, projects it to 2D and plots those landing inside the canvas. The angle in
 * PointProjectionState is shared by ref with every helper and grows after each frame, so repeated
 * calls animate the spin.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static void DrawPointCube(ref SceneBackgroundActions.PointProjectionState a)
    {
        ClearCanvas(ref a);
        {
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    for (int k = 0; k < 10; k++)
                    {
                        // Subtracting 5 maps indices 0..9 to -5..4, placing the grid roughly
                        // around the origin that the rotations turn about.
                        int offsetX = i - 5;
                        int offsetY = j - 5;
                        int offsetZ = k - 5;
                        dynamic rotated = RotateX(offsetX, offsetY, offsetZ, a.angle);
                        double rotatedX = rotated[0];
                        double rotatedY = rotated[1];
                        double rotatedZ = rotated[2];
                        dynamic transformed = RotateY(rotatedX, rotatedY, rotatedZ, a.angle);
                        double transformedX = transformed[0];
                        double transformedY = transformed[1];
                        double transformedZ = transformed[2];
                        dynamic point = Project(transformedX, transformedY, transformedZ, ref a);
                        // Item1 bounds x and Item2 bounds y, so points projected off the canvas
                        // are skipped.
                        if (point[0] >= 0 && point[0] < a.canvas.Item1 && point[1] >= 0 && point[1] < a.canvas.Item2)
                        {
                            double x0 = JS.floor(point[0]);
                            double y0 = JS.floor(point[1]);
                            DrawPoint(x0, y0, ref a);
                        }
                    }
                }
            }

            // Advanced once per call, after drawing, so all points in a frame share one angle.
            a.angle += 0.01;
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class PointProjectionState
    {
        public dynamic angle;
        public (int, int) canvas;
        public Canvas ctx;
    }
}
