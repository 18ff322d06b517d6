/*
 * Clears the frame and projects each point toward the canvas centre, scaled by its depth, then
 * plots it. It then moves the point onto a time-driven circle for the next call and draws a short
 * run at the following point's projection.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void DrawProjectedPoints(ref BlackHoleFlareState state)
        {
            ClearToBlack(ref state);
            for (int i = 0; i < state.points.length; i++)
            {
                var point = state.points[i];
                int x = state.canvas.Item1 / 2;
                int y = state.canvas.Item2 / 2;
                // Only w and z feed the depth, which sets how far the offset from the centre
                // shrinks.
                var depth = JS.sqrt(point.w * point.w + point.z * point.z);
                // Depth 0 gives scale 5 and depth 40 gives scale 1, so farther points sit nearer
                // the centre.
                var scale = 50 / (depth + 10);
                x += (point.x - state.canvas.Item1 / 2) * scale;
                // Subtracting means a larger y lands higher on the canvas.
                y -= (point.y - state.canvas.Item2 / 2) * scale;
                PlotPixel(x, y, ref state);

                // Cosine stays within -1..1, so x stays within 40..60 and y within 15..35. Adding
                // i staggers the points' phases.
                state.points[i].x = JS.floor(JS.cos(JS.now() * 0.001 + i) * 10d) + 50d;
                state.points[i].y = JS.floor(JS.sin(JS.now() * 0.001 + i) * 10d) + 25d;

                if (i < state.points.length - 1)
                {
                    // The next point still holds its earlier coordinates, because it is only moved
                    // on its own pass.
                    var next = state.points[i + 1];
                    x = state.canvas.Item1 / 2;
                    y = state.canvas.Item2 / 2;
                    depth = JS.sqrt(next.w * next.w + next.z * next.z);
                    scale = 50 / (depth + 10);
                    x += (next.x - state.canvas.Item1 / 2) * scale;
                    y -= (next.y - state.canvas.Item2 / 2) * scale;
                    for (int m = JS.floor(x); m < JS.ceil(x); m++)
                    {
                        PlotPixel(m, y, ref state);
                    }
                }
            }
        }
    }
}
