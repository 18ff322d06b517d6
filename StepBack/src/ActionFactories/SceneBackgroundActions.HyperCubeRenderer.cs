/*
 * Clears the canvas to black and draws a wireframe: each vertex is rotated by rotate_x and then
 * rotateVertex, projected, scaled by 30, offset to the canvas centre and plotted as a white pixel.
 * Each edge then re-transforms its two endpoints the same way and plots pixels along the line
 * between them.
 */
using StepBack.Helpers;
using Newtonsoft.Json.Linq;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        static void DrawObjectVertices(dynamic obj, double angle, ref RenderContext a)
        {
            // Clearing first means each call redraws the whole frame for the given angle.
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            for (int i = 0; i < obj.vertices.length; i++)
            {
                dynamic vertex = obj.vertices[i];
                vertex = rotate_x(vertex, angle);
                vertex = rotateVertex(vertex, angle);
                dynamic vertex_project = ProjectVertex(vertex);
                // For a 200 by 100 canvas, a projected point (1, -0.5) lands at x = floor(30 +
                // 100) = 130 and y = floor(-15 + 50) = 35.
                var vertex_x = JS.floor(vertex_project[0] * 30 + a.canvas.Item1 / 2);
                var vertex_y = JS.floor(vertex_project[1] * 30 + a.canvas.Item2 / 2);

                a.ctx.fillStyle = "white";
                a.ctx.fillRect(vertex_x, vertex_y, 1, 1);
            }

            for (int j = 0; j < obj.edges.length; j++)
            {
                dynamic edge = obj.edges[j];

                // Endpoints are transformed again rather than reused, so both loops must apply the
                // same rotations in the same order to stay aligned.
                dynamic start = obj.vertices[edge[0]];
                start = rotate_x(start, angle);
                start = rotateVertex(start, angle);
                dynamic start_project = ProjectVertex(start);
                var start_x = JS.floor(start_project[0] * 30 + a.canvas.Item1 / 2);
                var start_y = JS.floor(start_project[1] * 30 + a.canvas.Item2 / 2);

                dynamic end = obj.vertices[edge[1]];
                end = rotate_x(end, angle);
                end = rotateVertex(end, angle);
                dynamic end_project = ProjectVertex(end);
                var end_x = JS.floor(end_project[0] * 30 + a.canvas.Item1 / 2);
                var end_y = JS.floor(end_project[1] * 30 + a.canvas.Item2 / 2);

                a.ctx.fillStyle = "white";
                var x = end_x - start_x;
                var y = end_y - start_y;
                var distance = JS.sqrt(x * x + y * y);
                // A 3-4 offset gives distance 5 and steps k = 0 to 4; a zero-length edge plots
                // nothing here.
                for (var k = 0; k < distance; k++)
                {
                    var t = k / distance;
                    a.ctx.fillRect(JS.floor(start_x + t * x), JS.floor(start_y + t * y), 1, 1);
                }
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class RenderContext
        {
            public Canvas ctx;
            /// <summary>
            /// Item1 is width and Item2 height, used both to clear and to centre points.
            /// </summary>
            public (int, int) canvas;
        }
    }
}
