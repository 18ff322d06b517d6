/*
 * Draws one frame of a swirling disc of white points on a black canvas. DrawSwirl clears the
 * canvas, plots each point through PlotPoint and then lowers the shared angle, so repeated calls
 * animate it.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static void ClearCanvas(ref BigBallExplosionState a) { a.ctx.fillStyle = "black"; a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2); }
    private static void PlotPoint(double x, double y, ref BigBallExplosionState a) { a.ctx.fillStyle = "white"; a.ctx.fillRect((int)x, (int)y, 1, 1); }
    /// <summary>
    /// At angle 0 the sine is 0, so each point lands at its own offset and the disc looks flat.
    /// Otherwise points are pushed outward by scale, which shrinks as distance grows.
    /// </summary>
    private static void DrawSwirl(ref BigBallExplosionState a) { ClearCanvas(ref a); for (double dx = -a.radius; dx <= a.radius; dx++)for (double dy = -a.radius; dy <= a.radius; dy++) { var distance = JS.sqrt(dx * dx + dy * dy); if (distance < a.radius) { var pointX = a.centerX + dx; var pointY = a.centerY + dy; var depth = JS.cos(a.angle) + distance / 10; var scale = 100 / (depth + 1); var screenX = pointX + dx * JS.sin(a.angle) * scale; var screenY = pointY + dy * JS.sin(a.angle) * scale; PlotPoint(screenX, screenY, ref a); } } a.angle -= 0.001; }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class BigBallExplosionState
    {
        public Canvas ctx;
        public (int, int) canvas;
        /// <summary>
        /// Sets both the square of integer offsets scanned and the disc kept from it.
        /// </summary>
        public dynamic radius;
        public dynamic centerX;
        public dynamic centerY;
        public dynamic angle;
    }
}
