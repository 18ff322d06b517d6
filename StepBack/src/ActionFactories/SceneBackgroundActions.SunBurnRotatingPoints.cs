/*
 * Draws one animation frame: it fills the canvas black, then passes each point through RotateX,
 * RotatePointAroundYAxis and ProjectPoint and paints a white square where the result lands inside
 * the canvas. It then advances both angles, so each call shows the points turned slightly further.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        private static void DrawRotatingPoints(ref SceneBackgroundActions.BackgroundState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0d, 0d, a.canvas.Item1, a.canvas.Item2);
            for (int b = 0; b < a.points.length; b++)
            {
                object c = a.points[b];
                object d = RotateX(c, a.angleX);
                object e = RotatePointAroundYAxis(d, a.angleY);
                dynamic f = ProjectPoint(e);
                // Bounds are strict, so a point projected exactly onto an edge such as x = 0 is
                // skipped.
                if (f.x > 0 && f.x < a.canvas.Item1 && f.y > 0 && f.y < a.canvas.Item2)
                {
                    a.ctx.fillStyle = "white";
                    a.ctx.fillRect(JS.floor(f.x), JS.floor(f.y), a.pixelSize, a.pixelSize);
                }
            }

            // Y turns twice as fast as X per frame, 0.002 against 0.001.
            a.angleX = a.angleX + .001d;
            a.angleY = a.angleY + .002d;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BackgroundState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public JsArray<dynamic> points;
            public dynamic angleX;
            public dynamic angleY;
            public dynamic pixelSize;
            public JsArray<dynamic> particles;
        }
    }
}
