/*
 * Draws animated white-on-black canvas backgrounds, one piece per Draw method, each of which
 * clears the whole canvas before drawing shapes placed by sine and cosine of an angle. The balls
 * and depth-loop pieces read and advance an angle (and, for the balls, drifting offsets) kept in
 * their state object, which is passed by ref so every call continues where the last left off. The
 * crosses piece derives its motion from the game engine's frame counter instead of stored state.
 * Two helpers build plain dynamic objects: a point rotated about the y-axis and a fire particle.
 */
namespace StepBack.ActionFactories
{
    using System;
    using StepBack.Game;
    using StepBack.Helpers;

    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// Applies the y-axis rotation matrix with angle in radians, leaving y unchanged; for
        /// example (1,0,0) rotated by π/2 gives x=0, z=-1.
        /// </summary>
        internal static object RotatePointAboutY(dynamic point, double angle)
        {
            dynamic a = JS.Object();
            a.x = point.x * JS.cos(angle) + point.z * JS.sin(angle);
            a.y = point.y;
            a.z = -point.x * JS.sin(angle) + point.z * JS.cos(angle);
            return a;
        }

        private static void DrawCirculatingBalls(ref CirculatingBallsState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            a.ctx.strokeStyle = "white";
            for (int i = 0; i < 20; i++)
            {
                // Twenty balls 0.1 radians apart trace an ellipse of radii 50 by 20; canvas size
                // is an int tuple, so halving truncates (width 101 gives centre 50).
                double x = JS.sin(a.angle + i * .1) * 50 + (a.canvas.Item1 / 2) + a.xOffset;
                double y = JS.cos(a.angle + i * .1) * 20 + (a.canvas.Item2 / 2) + a.yOffset;
                a.ctx.beginPath();
                a.ctx.RAW_arc_fill(x, y, 2, 0, Math.PI * 2, false);
                a.ctx.stroke();
            }
            for (int i = 0; i < 10; i++)
            {
                // An inner ellipse of radii 30 by 10 holds ten strokes spaced 0.2 radians apart.
                double x = JS.sin(a.angle + i * .2) * 30 + (a.canvas.Item1 / 2) + a.xOffset;
                double y = JS.cos(a.angle + i * .2) * 10 + (a.canvas.Item2 / 2) + a.yOffset;
                a.ctx.beginPath();
                a.ctx.moveTo(x, y);
                // Each stroke is 5 pixels long and points along its own angle's direction.
                a.ctx.lineTo(x + JS.sin(a.angle + i * .2) * 5, y + JS.cos(a.angle + i * .2) * 5);
                a.ctx.stroke();
            }
            a.angle += .01;
            a.xOffset += a.xSpeed;
            a.yOffset += a.ySpeed;
            // The offset moves before this check, so it can pass ±10 (or ±5 for y) by one step
            // before the speed's sign flips and it drifts back.
            if (a.xOffset > 10 || a.xOffset < -10)
            {
                a.xSpeed = a.xSpeed * -1;
            }
            if (a.yOffset > 5 || a.yOffset < -5)
            {
                a.ySpeed = a.ySpeed * -1;
            }
        }

        private static void StrokeCrossArm(double x1, double y1, double x2, double y2, ref DancingCrossesState a)
        {
            a.ctx.beginPath();
            a.ctx.strokeStyle = "white";
            a.ctx.moveTo(x1, y1);
            a.ctx.lineTo(x2, y2);
            a.ctx.stroke();
        }

        private static void PlotCrossCentre(double x, double y, ref DancingCrossesState a)
        {
            a.ctx.fillStyle = "white";
            a.ctx.fillRect(x, y, 1, 1);
        }

        private static void DrawDancingCrosses(ref DancingCrossesState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Every cross shares the rotation t, so the arms turn together while the 50 centres,
            // one radian apart, circle an ellipse fixed near the top-left (x 0 to 100, y -10 to
            // 30).
            double t = GameEngine.Frame * .1;
            for (int i = 0; i < 50; i++)
            {
                double x = JS.sin(i + t) * 50 + 50;
                double y = JS.cos(i + t) * 20 + 10;
                PlotCrossCentre(x, y, ref a);
                // The two arms go in opposite directions from the centre, together forming one
                // 10-pixel line.
                StrokeCrossArm(x, y, x + JS.sin(t) * 5, y + JS.cos(t) * 5, ref a);
                StrokeCrossArm(x, y, x - JS.sin(t) * 5, y - JS.cos(t) * 5, ref a);

            }
        }

        private static void DrawDepthCircleLoop(ref DepthCircleLoopState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            for (int i = 0; i < 50; i++)
            {
                // Positions are floored to whole pixels and written into the state, so after the
                // loop x and y hold the last of the 50 points.
                a.x = JS.floor(JS.sin(a.angle + i * .1) * 10 + (a.canvas.Item1 / 2));
                a.y = JS.floor(JS.cos(a.angle + i * .1) * 5 + (a.canvas.Item2 / 2));
                a.ctx.beginPath();
                // A slanted stroke runs from 4 pixels above the point to 3 right and 4 below.
                a.ctx.moveTo(a.x, a.y - 4);
                a.ctx.lineTo(a.x + 3, a.y + 4);
                a.ctx.strokeStyle = "white";
                a.ctx.stroke();
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(a.x, a.y, 2, 2);
                // Five 3-pixel spokes at 0 to 1.6 radians fan out over roughly a quarter turn.
                for (int i2 = 0; i2 < 5; i2++)
                {
                    double x = a.x + JS.cos(i2 * .4) * 3;
                    double y = a.y + JS.sin(i2 * .4) * 3;
                    a.ctx.beginPath();
                    a.ctx.moveTo(a.x, a.y);
                    a.ctx.lineTo(x, y);
                    a.ctx.strokeStyle = "white";
                    a.ctx.stroke();
                }
            }
            a.angle += .01;
        }

        internal static object CreateFireParticle(double x, double y)
        {
            dynamic a = JS.Object();
            a.x = x;
            a.y = y;
            // Intensity falls in [0, 255) and life in [10, 30).
            a.intensity = JS.random() * 255;
            a.life = JS.random() * 20 + 10;
            return a;
        }



        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class CirculatingBallsState
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Radians, advanced by 0.01 per draw.
            /// </summary>
            public dynamic angle;
            public dynamic xOffset;
            public dynamic yOffset;
            /// <summary>
            /// Only its sign changes, flipped at the offset bounds.
            /// </summary>
            public dynamic xSpeed;
            public dynamic ySpeed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DancingCrossesState
        {
            public Canvas ctx;
            public (int, int) canvas;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DepthCircleLoopState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic x;
            public dynamic y;
            public dynamic angle;
        }
    }
}
