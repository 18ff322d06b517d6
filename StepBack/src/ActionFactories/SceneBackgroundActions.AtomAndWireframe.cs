/*
 * Draws small monochrome canvas backgrounds: orbiting dots around fixed frame points, a centred
 * pentagon, an atom glyph, a perspective-projected rotating wireframe with dotted edges, and pixel
 * and clear helpers for a flare piece. Each drawing method takes its piece's state object by ref,
 * which holds the canvas context and the (width, height) tuple. DrawOrbitingFrames advances a
 * timer and DrawRotatingWireframe advances an angle, so each call renders one animation frame.
 */
using MoonSharp.Interpreter;
using NAudio.CoreAudioApi;

using StepBack.Helpers;


namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {



        static void DrawOrbitingFrames(ref OrbitingFramesState a)
        {

            // The timer rises by one per call and drives both the swing phase and the line
            // blinking below.
            a.timer = a.timer + 1;
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0.0, 0.0, a.canvas.Item1, a.canvas.Item2);
            for (int i = 0; i < a.frames.length; i += 1)
            {
                dynamic frame = a.frames[i];
                // The angle is sin(timer/10 + x*0.01)*π, so it swings within [-π, π], and frames
                // at different x swing out of step; for example, timer 1 and x 100 give sin(1.1)*π
                // ≈ 2.80 rad.
                dynamic angle = JS.sin(((double)(a.timer / 10.0) + frame.x * 0.01)) * JS.PI;
                // The dot sits 2 pixels from its frame point in the direction of the angle.
                dynamic px = frame.x + JS.cos(angle) * 2;
                dynamic py = frame.y + JS.sin(angle) * 2;
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(px, py, 1, 1);
                // Lines are stroked only while timer % 10 is 0 to 4, so they blink on for five
                // calls and off for five.
                if (a.timer % 10 < 5)
                {
                    a.ctx.beginPath();
                    a.ctx.moveTo(frame.x, frame.y);
                    a.ctx.lineTo(px, py);
                    a.ctx.strokeStyle = "white";
                    a.ctx.lineWidth = 0.2;
                    a.ctx.stroke();
                }
            }
        }

        static void DrawPentagon(ref PentagonState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0.0, 0.0, a.canvas.Item1, a.canvas.Item2);
            a.ctx.strokeStyle = "white";
            a.ctx.beginPath();
            // Moves the origin to the canvas centre so each vertex can be placed straight above it
            // before rotating.
            a.ctx.translate(a.canvas.Item1 / 2, a.canvas.Item2 / 2);
            int segments = 5;
            double angle = 2 * JS.PI / segments;
            for (int i = 0; i < segments; i += 1)
            {
                // The first lineTo after beginPath only sets the start point; each vertex lies
                // half the canvas height from the centre.
                a.ctx.lineTo(0.0, (-a.canvas.Item2 / 2));
                a.ctx.rotate(angle);
            }
            a.ctx.closePath();
            a.ctx.stroke();
            // The five rotations of 2π/5 add up to a full turn, so only the translation needs
            // undoing; C# integer division truncates both offsets alike, so the two translations
            // cancel.
            a.ctx.translate(-a.canvas.Item1 / 2, -a.canvas.Item2 / 2);
        }

        static void FillCircle(double x, double y, double radius, ref AtomicForceState a)
        {
            a.ctx.RAW_arc_fill(x, y, radius, 0.0, 2 * JS.PI, false);
        }

        static void StrokeEllipse(double x, double y, double radiusX, double radiusY, double rotation, ref AtomicForceState a)
        {
            a.ctx.RAW_ellipse_stroke(x, y, radiusX, radiusY, rotation, 0.0, 2 * JS.PI, false);
        }

        static void DrawAtom(ref AtomicForceState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0.0, 0.0, a.canvas.Item1, a.canvas.Item2);
            a.ctx.strokeStyle = "white";
            FillCircle(a.canvas.Item1 / 2, a.canvas.Item2 / 2, 5.0, ref a);
            FillCircle(a.canvas.Item1 / 2, a.canvas.Item2 / 2, 15.0, ref a);
            // The two 30 by 7.5 ellipses are turned by π/4 and 3π/4, so they cross at right angles
            // around the nucleus.
            StrokeEllipse(a.canvas.Item1 / 2, a.canvas.Item2 / 2, 30.0, 7.5, (JS.PI * 1.0 / 4.0), ref a);
            StrokeEllipse(a.canvas.Item1 / 2, a.canvas.Item2 / 2, 30.0, 7.5, (JS.PI * 3.0 / 4.0), ref a);
        }

        static void DrawDottedLine(double x1, double y1, double x2, double y2, ref RotatingWireframeState a)
        {
            double dx = x2 - x1;
            double dy = y2 - y1;
            // The line length sets the dot count, about one dot per pixel; (0,0) to (3,4) has
            // length 5.
            double steps = JS.sqrt((dx * dx) + (dy * dy));
            // The bound is inclusive, so both endpoints get a dot; for length 5, p runs 0, 0.2, …
            // 1, giving six dots.
            for (int i = 0; i <= (int)JS.floor(steps); i += 1)
            {
                double p = (double)i / (int)JS.floor(steps);
                double ix = x1 + (p * dx);
                double iy = y1 + (p * dy);
                a.ctx.fillRect(ix, iy, 1.0, 1.0);
            }
        }

        static void DrawRotatingWireframe(ref RotatingWireframeState a)
        {
            // DrawDottedLine relies on this fill colour too; this method never clears the canvas.
            a.ctx.fillStyle = "white";
            for (int i1 = 0; i1 < a.points.length; i1 += 1)
            {
                // Rotates about the vertical axis by mixing components 0 and 2 with the current
                // angle.
                var rotatedX = a.points[i1][0] * JS.cos(a.angle) - a.points[i1][2] * JS.sin(a.angle);
                var rotatedY = a.points[i1][1] * JS.cos(a.angle) - a.points[i1][3] * JS.sin(a.angle);
                var rotatedZ = a.points[i1][2] * JS.cos(a.angle) + a.points[i1][0] * JS.sin(a.angle);
                // This is the perspective factor with the camera at z = 5; z = 1 gives w = 0.25,
                // so one unit spans 12.5 pixels.
                var w = 1.0 / (5.0 - rotatedZ);

                var screenX = a.canvas.Item1 / 2 + rotatedX * (w * 50);
                var screenY = a.canvas.Item2 / 2 + rotatedY * (w * 50);
                a.ctx.fillRect(screenX, screenY, 1.0, 1.0);
            }
            for (int i = 0; i < a.connections.length; i += 1)
            {
                // Each connection holds two indexes into points; its edge is projected the same
                // way as the vertices above.
                var firstPoint = a.points[a.connections[i][0]];
                var secondPoint = a.points[a.connections[i][1]];
                var rotatedX1 = firstPoint[0] * JS.cos(a.angle) - firstPoint[2] * JS.sin(a.angle);
                var rotatedY1 = firstPoint[1] * JS.cos(a.angle) - firstPoint[3] * JS.sin(a.angle);
                var rotatedZ = firstPoint[2] * JS.cos(a.angle) + firstPoint[0] * JS.sin(a.angle);
                var w = 1.0 / (5.0 - rotatedZ);

                var screenX1 = a.canvas.Item1 / 2 + rotatedX1 * (w * 50);
                var screenY1 = a.canvas.Item2 / 2 + rotatedY1 * (w * 50);
                var rotatedX2 = secondPoint[0] * JS.cos(a.angle) - secondPoint[2] * JS.sin(a.angle);
                var rotatedY2 = secondPoint[1] * JS.cos(a.angle) - secondPoint[3] * JS.sin(a.angle);
                var rotatedZ2 = secondPoint[2] * JS.cos(a.angle) + secondPoint[0] * JS.sin(a.angle);
                var w2 = 1.0 / (5.0 - rotatedZ2);

                var screenX2 = a.canvas.Item1 / 2 + rotatedX2 * (w2 * 50);
                var screenY2 = a.canvas.Item2 / 2 + rotatedY2 * (w2 * 50);
                DrawDottedLine(screenX1, screenY1, screenX2, screenY2, ref a);
            }
            // This adds 0.01 rad per call, so a full turn takes about 628 calls.
            a.angle = a.angle + 0.01;
        }

        static void PlotPixel(int x, int y, ref BlackHoleFlareState a)
        {
            a.ctx.fillStyle = "white";
            a.ctx.fillRect(x, y, 1.0, 1.0);
        }

        static void ClearToBlack(ref BlackHoleFlareState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0.0, 0.0, a.canvas.Item1, a.canvas.Item2);
        }





        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class PentagonState
        {
            public Canvas ctx;
            /// <summary>
            /// Canvas width and height in pixels.
            /// </summary>
            public (int, int) canvas;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class AtomicForceState
        {
            public Canvas ctx;
            public (int, int) canvas;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class RotatingWireframeState
        {
            public Canvas ctx;
            /// <summary>
            /// Vertex arrays indexed by component, read at indexes 0 to 3.
            /// </summary>
            public JsArray<dynamic> points;
            /// <summary>
            /// Rotation angle in radians, advanced by DrawRotatingWireframe.
            /// </summary>
            public dynamic angle;
            public (int, int) canvas;
            public JsArray<dynamic> connections;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BlackHoleFlareState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public JsArray<dynamic> points;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class OrbitingFramesState
        {
            /// <summary>
            /// Frame counter incremented by DrawOrbitingFrames.
            /// </summary>
            public dynamic timer;
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Objects with x and y fields that anchor each orbiting dot.
            /// </summary>
            public JsArray<dynamic> frames;
        }
    }
}
