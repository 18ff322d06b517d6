/*
 * Renders one animation frame on a canvas. Random black pixels are stamped in every column so that
 * older white marks fade gradually into trails. Each point is then drawn, moved by its velocity
 * and bounced at the canvas edges. A point sitting exactly on the left or right edge is sometimes
 * replaced by a fresh one on that edge.
 */
namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        private struct BackgroundScene
        {
            /// <summary>
            /// Width then height in pixels; Item1 bounds x and Item2 bounds y.
            /// </summary>
            public (int, int) canvas;
            public Helpers.Canvas ctx;
            public Helpers.JsArray<object> points;
        }

        private static void DrawFrame(ref BackgroundScene scene)
        {
            int column = 0;
            for (;column < scene.canvas.Item1;column++) { 
                scene.ctx.fillStyle = "black";
                // The row is truncated from random times (height - 1), so it falls between 0 and
                // height - 2.
                scene.ctx.fillRect(column, (int)(Helpers.JS.random() * (scene.canvas.Item2 - 1)), 1, 1);
                scene.ctx.fillRect(column + 1, (int)(Helpers.JS.random() * (scene.canvas.Item2 - 1)), 1, 1);
            }
            int index = 0;
            for (;index < scene.points.length; index++) {
                dynamic point = scene.points[index];
                scene.ctx.fillStyle = "white";
                scene.ctx.fillRect((int)point.x, (int)point.y, 2, 2);
                point.x += point.velX;
                point.y += point.velY;
                // The bounce test runs after the move, so a point can sit just outside the canvas
                // for one frame before its flipped velocity brings it back.
                if (point.x < 0 || point.x > scene.canvas.Item1) {
                    point.velX *= -1;
                }
                if (point.y < 0 || point.y > scene.canvas.Item2) {
                    point.velY *= -1;
                }

                if (Helpers.JS.random() < 0.05 && point.x == 0) {
                    scene.points.splice(scene.points.indexOf(point), 1);
                    dynamic p = Helpers.JS.Object();
                    p.x = 0;
                    p.y = Helpers.JS.random() * scene.canvas.Item2;
                    // Velocities fall between -0.25 and just under 0.25 pixels per frame; for
                    // example, a random value of 0.9 gives 0.2.
                    p.velX = (Helpers.JS.random() - 0.5) / 2;
                    p.velY = (Helpers.JS.random() - 0.5) / 2;
                    scene.points.push(p);
                } else {
                    if (Helpers.JS.random() < 0.05 && point.x == scene.canvas.Item1) {
                        scene.points.splice(scene.points.indexOf(point), 1);
                        dynamic s = Helpers.JS.Object();
                        s.x = scene.canvas.Item1;
                        s.y = Helpers.JS.random() * scene.canvas.Item2;
                        s.velX = (Helpers.JS.random() - 0.5) / 2;
                        s.velY = (Helpers.JS.random() - 0.5) / 2;
                        scene.points.push(s);
                    }
                }
            }
        }
    }
}
