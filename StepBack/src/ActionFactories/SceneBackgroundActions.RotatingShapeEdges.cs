/*
 * Draws a 3D wireframe by projecting both endpoints of each edge to 2D with Project and plotting
 * pixels along the segment through DrawPixel, sharing the rotating-shape state.
 */
using static StepBack.Helpers.JS;
using StepBack.Helpers;
using StepBack;


namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {

        
        private static void DrawEdges(JsArray<dynamic> points, JsArray<dynamic> edges, ref RotatingShapeState a)
        {
            int i;
            for (i = 0; i < edges.length; i++)
            {
                // Each edge holds two indices into points, whose entries hold x, y, z.
                dynamic c = points[edges[i][0]];
                dynamic d = points[edges[i][1]];
                double x1 = c[0], y1 = c[1], z1 = c[2];
                dynamic start = Project(x1, y1, z1, ref a);
                double x2 = d[0], y2 = d[1], z2 = d[2];
                dynamic end = Project(x2, y2, z2, ref a);
                dynamic startX = start[0];
                dynamic startY = start[1];
                dynamic endX = end[0];
                dynamic endY = end[1];
                dynamic dx = endX - startX;
                dynamic dy = endY - startY;
                dynamic length = JS.sqrt(dx * dx + dy * dy);
                // One pixel per unit of length, with t below 1, so the end pixel is skipped:
                // length 2.5 gives t = 0, 0.4, 0.8. Zero length draws nothing.
                for (int step = 0; step < length; step++)
                {
                    dynamic t = step / length;
                    // Floor snaps the interpolated position to whole pixel coordinates.
                    DrawPixel((int)JS.floor(startX + t * dx), (int)JS.floor(startY + t * dy), ref a);
                }
            }
        }
    }
}
