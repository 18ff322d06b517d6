/*
 * Draws one frame of a background where white circles swing in small loops while their stored
 * positions creep toward the horizontal middle third and the vertical centre of the canvas.
 * DrawBallsFromSideToCenter takes the drawing context, canvas size and circle list from a shared
 * BallsFromSideToCenterState, so calling it repeatedly animates the drift.
 */
using System.Dynamic;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void DrawBallsFromSideToCenter(ref BallsFromSideToCenterState scene)
        {
            // *** 初始化变量
            var dx = 0d;
            var dy = 0d;

            // 清空画布并设置背景为黑色
            scene.ctx.fillStyle = "black";
            // Repaints the whole width-by-height area first so circles from the previous frame do
            // not remain.
            scene.ctx.fillRect(0, 0, scene.canvas.Item1, scene.canvas.Item2);

            // 绘制和更新每个圆圈的位置
            for (var i = 0; i < scene.wave.length; i++)
            {
                var circle = scene.wave[i];

                // 绘制圆圈
                scene.ctx.fillStyle = "white";
                scene.ctx.beginPath();
                // The drawn centre is offset by sin and cos of the same time value times the
                // radius, so each circle traces a loop of its own radius around its stored x and
                // y, which this call does not change.
                scene.ctx.RAW_arc_fill(circle.x + sin(now() * 0.001) * circle.radius,
                    circle.y + cos(now() * 0.001) * circle.radius,
                    circle.radius, 0, 2 * PI);

                // Integer division sets the band: for width 900, x below 300 steps right and x at
                // 600 or more steps left, so x settles between 300 and 599; the now() modulo test
                // allows a step on only some calls.
                if (circle.x < scene.canvas.Item1 / 3 && now() % 100 > 50)
                {
                    circle.x++;
                }
                else if (circle.x >= scene.canvas.Item1 - scene.canvas.Item1 / 3 && now() % 100 > 50)
                {
                    circle.x--;
                }
                // For height 600 both limits are 300, so y below 300 steps down and y at 300 or
                // more steps up, leaving y alternating around the centre line.
                if (circle.y < scene.canvas.Item2 / 2 && now() % 200 > 100)
                {
                    circle.y++;
                }
                else if (circle.y >= scene.canvas.Item2 - scene.canvas.Item2 / 2 && now() % 200 > 100)
                {
                    circle.y--;
                }
                if (circle.x < 0 ||
                    circle.x + circle.radius * 2 > scene.canvas.Item1)
                {
                    dx = -dx;
                }
                if (circle.y < 0 ||
                    circle.y + circle.radius * 2 > scene.canvas.Item2)
                {
                    dy = -dy;
                }
                dx += random() / 10;
                dy += random() / 10;

                if (circle.x < 0 ||
                    circle.x + circle.radius * 2 > scene.canvas.Item1)
                {
                    dx = -dx;
                }
                if (circle.y < 0 ||
                    circle.y + circle.radius * 2 > scene.canvas.Item2)
                {
                    dy = -dy;
                }
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BallsFromSideToCenterState
        {
            public StepBack.Helpers.Canvas ctx;
            /// <summary>
            /// Item1 is the canvas width and Item2 the height, used for clearing and for the drift
            /// limits.
            /// </summary>
            public (int, int) canvas;
            /// <summary>
            /// Elements are read dynamically and need numeric x, y and radius members.
            /// </summary>
            public StepBack.Helpers.JsArray<dynamic> wave;
        }
    }
}
