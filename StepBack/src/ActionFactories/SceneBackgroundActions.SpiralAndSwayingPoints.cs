/*
 * Three canvas backgrounds for a scene. A rotating field of dots is redrawn each call from a frame
 * counter. A set of points drifts sideways with a time-based sine and is repainted every call. Two
 * pixel and line primitives serve the bouncing-shapes state. Each helper takes its state object by
 * ref and reads the shared canvas context and size from it.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void DrawSpiralBackground(ref TriWingLasersState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Plots 100 by 100 dots each call; off-canvas dots are simply skipped.
            for (var i = 0; i < 100; i++)
            {
                for (var j = 0; j < 100; j++)
                {
                    // The angle grows with i and with frames, so incrementing frames at the end
                    // rotates the whole pattern. For example, at i=0, j=0, frames=0, X=0 and Y=0.
                    var X = JS.cos(i * .1 + a.frames * .01) * (j * .1 + JS.sin(i * .1 + a.frames * .01));
                    var Y = JS.sin(i * .1 + a.frames * .01) * (j * .1 + JS.cos(i * .1 + a.frames * .01));
                    var Z = JS.sin(i * .1 + j * .1 + a.frames * .01);

                    // Z lies in [-1, 1], so S stays near 1 (about 0.91 to 1.11), a mild
                    // perspective squeeze.
                    var S = 10 / (Z + 10);

                    X *= S;
                    Y *= S;

                    // Scales by 10 and centres the dot. Integer division halves the size. For the
                    // i=0, j=0 case, x is the canvas width / 2.
                    var x = (int)JS.floor(X * 10 + a.canvas.Item1 / 2);
                    var y = (int)JS.floor(Y * 10 + a.canvas.Item2 / 2);

                    if (x >= 0 && x < a.canvas.Item1 && y >= 0 && y < a.canvas.Item2)
                    {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }

            a.frames++;
        }

        static void DrawPoint(int x, int y, ref UndecisivePointsState a)
        {
            a.ctx.fillStyle = "white";
            a.ctx.fillRect(x, y, 1, 1);
        }

        static void DrawPoints(JsArray<object> points, ref UndecisivePointsState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Points are read dynamically and need x and y members.
            for (var i = 0; i < points.length; i++)
            {
                dynamic point = points[i];

                DrawPoint((int)point.x, (int)point.y, ref a);
            }
        }

        static void MovePoint(dynamic point, ref UndecisivePointsState a)
        {
            // Time is in seconds. Each call moves x by at most one pixel.
            point.x += JS.sin(JS.now() / 1000d + point.offset) * 1;

            // Flips the sign of offset once x leaves [0, width-1].
            if (point.x < 0 || point.x > a.canvas.Item1 - 1) point.offset = -point.offset;
        }

        static void MoveAndDrawPoints(JsArray<object> points, ref UndecisivePointsState a)
        {
            // All points move before the repaint, so the drawn frame shows the updated positions.
            for (var i = 0; i < points.length; i++)
            {
                MovePoint(points[i], ref a);
            }

            DrawPoints(points, ref a);
        }

        static void DrawPointsBackground(ref UndecisivePointsState a)
        {
            MoveAndDrawPoints(a.points, ref a);
        }

        static void DrawPixel(double x, double y, ref BouncingShapesState a)
        {
            a.ctx.fillStyle = a.white;
            // Coordinates are rounded to the nearest pixel.
            a.ctx.fillRect((int)JS.round(x), (int)JS.round(y), 1, 1);
        }

        static void DrawLine(double x1, double y1, double x2, double y2, ref BouncingShapesState a)
        {
            // No stroke style is set here, so the line uses whatever the context already holds.
            a.ctx.beginPath();
            a.ctx.moveTo(x1, y1);
            a.ctx.lineTo(x2, y2);
            a.ctx.stroke();
        }



        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class TriWingLasersState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic frames;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class UndecisivePointsState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic points;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BouncingShapesState
        {
            public Canvas ctx;
            public dynamic white;
            public dynamic black;
            public (int, int) canvas;
            public JsArray<dynamic> shapes;
        }
    }
}
