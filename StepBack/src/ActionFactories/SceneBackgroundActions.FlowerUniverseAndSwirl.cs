/*
 * Per-frame drawing helpers for several canvas scenes, each receiving its own state object by ref.
 * Each draw method clears its canvas to black, plots 1×1 white pixels from a geometric formula,
 * then advances an angle in the state so the next call draws a shifted frame. The caller must fill
 * in the state's context, canvas size and scene data (points, radius) before the first call.
 */
namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    /// <summary>
    /// Standard rotation about the z axis by angleU radians, returning a new object; for example,
    /// (1, 0) at π/2 gives roughly (0, 1), and z passes through unchanged.
    /// </summary>
    internal static dynamic RotatePoint(dynamic point, double angleU)
    {
        dynamic rotatedPoint = StepBack.Helpers.JS.Object();
        rotatedPoint.x = point.x * StepBack.Helpers.JS.cos(angleU) - point.y * StepBack.Helpers.JS.sin(angleU);
        rotatedPoint.y = point.x * StepBack.Helpers.JS.sin(angleU) + point.y * StepBack.Helpers.JS.cos(angleU);
        rotatedPoint.z = point.z;
        return rotatedPoint;
    }
    private static void DrawRotatingPoints(ref FlowerUniverseState state)
    {
        state.ctx.fillStyle = "black";
        state.ctx.fillRect((double)0, (double)0, state.canvas.width, state.canvas.height);
        // Only angleU feeds the rotation below, so the point cloud turns 0.001 radians per call.
        state.angleU = state.angleU + .001;
        state.angleV = state.angleV + .002;
        {
            {
                var i = 0;
                for (; i < state.points.length; i++)
                {
                    dynamic point = state.points[i];
                    dynamic rotatedPoint = RotatePoint(point, state.angleU);
                    // The rotated point and the canvas size go to FindScenePoint, whose x and y
                    // are floored to whole pixel coordinates before plotting.
                    dynamic projectedPoint = FindScenePoint(rotatedPoint, (state.canvas.width, state.canvas.height));
                    state.ctx.fillStyle = "white";
                    state.ctx.fillRect(StepBack.Helpers.JS.floor(projectedPoint.x), StepBack.Helpers.JS.floor(projectedPoint.y), 1, 1);
                }
            }
        }
    }
    private static void PlotSwirlPixel(int x, int y, ref FlyingNetState state)
    {
        state.ctx.fillStyle = "White";
        state.ctx.fillRect((double)x, (double)y, (double)1, (double)1);
    }
    private static void ClearSwirl(ref FlyingNetState state)
    {
        state.ctx.fillStyle = "Black";
        state.ctx.fillRect((double)0, (double)0, state.canvas.width, state.canvas.height);
    }
    private static void DrawSwirl(ref FlyingNetState state)
    {
        ClearSwirl(ref state);
        {
            // The x and y loops run from -half to +half inclusive, using integer halves; a width
            // of 101 gives x from -50 to 50.
            var x = -state.canvas.width / 2;
            for (; !(x > state.canvas.width / 2); x++)
            {
                {
                    var y = -state.canvas.height / 2;
                    for (; !(y > state.canvas.height / 2); y++)
                    {
                        double r = StepBack.Helpers.JS.sqrt(x * x + y * y);
                        // Only the disc of radius 20 around the centre is drawn, about 1257 pixels
                        // per frame.
                        if (r < (double)20)
                        {
                            var u = x + state.canvas.width / 2;
                            var v = y + state.canvas.height / 2;
                            // Subtracting half the canvas size times cos or sin of the angle moves
                            // each pixel along a circle. The extra r*0.05 term turns outer rings
                            // further, which makes the swirl: r = 10 adds 0.5 radians.
                            var polarX = u - state.canvas.width / 2 * StepBack.Helpers.JS.cos(state.angle + r * 0.05);
                            var polarY = v - state.canvas.height / 2 * StepBack.Helpers.JS.sin(state.angle + r * 0.05);
                            PlotSwirlPixel((int)StepBack.Helpers.JS.round(polarX), (int)StepBack.Helpers.JS.round(polarY), ref state);
                        }
                    }
                }
            }
        }
        // frameCount is only counted here, while the 0.01 step in angle is what animates the
        // swirl.
        state.frameCount++;
        state.angle = state.angle + .01;
    }
    private static void PlotWarpPixel(double x, double y, ref GiantEyeLinesState state)
    {
        // Warped coordinates can land far outside the canvas, so off-canvas points are dropped
        // here.
        if (x >= (double)0 && x < state.canvas.width && y >= (double)0 && y < state.canvas.height)
        {
            state.ctx.fillStyle = "white";
            state.ctx.fillRect((int)x, (int)y, (double)1, (double)1);
        }
    }
    private static void DrawWarp(ref GiantEyeLinesState state)
    {
        state.ctx.fillStyle = "black";
        state.ctx.fillRect((double)0, (double)0, state.canvas.width, state.canvas.height);
        {
            var x = 0;
            for (; x < state.canvas.width; x++)
            {
                {
                    var y = 0;
                    for (; y < state.canvas.height; y++)
                    {
                        double dx = x - state.canvas.width / 2;
                        double dy = y - state.canvas.height / 2;
                        double p = StepBack.Helpers.JS.sqrt(dx * dx + dy * dy);
                        // dx and dy are replaced by a vector of length distance-from-centre plus
                        // radius. Because x and 10 are both ints, x / 10 is integer division:
                        // columns 20 to 29 share the angle offset 2.
                        dx = (p + state.radius) * StepBack.Helpers.JS.cos(state.angle + x / 10);
                        dy = (p + state.radius) * StepBack.Helpers.JS.sin(state.angle + x / 10);
                        var u = x + dx;
                        var v = y + dy;
                        PlotWarpPixel(u, v, ref state);
                    }
                }
            }
        }
        state.angle = state.angle + .01;
    }
    private static void ClearSmallScreen(ref GlitchQuarterState state)
    {
        state.ctx.fillStyle = "black";
        // Clears a fixed 119×58 block at the origin, since this state holds no canvas size.
        state.ctx.fillRect((double)0, (double)0, (double)119, (double)58);
    }
    private static void PlotSmallScreenPixel(int x, int y, ref GlitchQuarterState state)
    {
        state.ctx.fillStyle = "white";
        state.ctx.fillRect((double)x, (double)y, (double)1, (double)1);
    }




    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class FlowerUniverseState
    {
        public StepBack.Helpers.Canvas ctx;
        public (int width, int height) canvas;
        /// <summary>
        /// Rotation angles in radians, advanced on each call to DrawRotatingPoints.
        /// </summary>
        public dynamic angleU;
        public dynamic angleV;
        /// <summary>
        /// Each element must expose numeric x, y and z for RotatePoint.
        /// </summary>
        public StepBack.Helpers.JsArray<dynamic> points;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class FlyingNetState
    {
        public StepBack.Helpers.Canvas ctx;
        public (int width, int height) canvas;
        public dynamic angle;
        public dynamic frameCount;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class GiantEyeLinesState
    {
        public (int width, int height) canvas;
        public StepBack.Helpers.Canvas ctx;
        /// <summary>
        /// Added to every pixel's distance from the centre, so larger values push the warped
        /// pattern outward.
        /// </summary>
        public dynamic radius;
        public dynamic angle;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class GlitchQuarterState
    {
        public StepBack.Helpers.Canvas ctx;
    }
}
