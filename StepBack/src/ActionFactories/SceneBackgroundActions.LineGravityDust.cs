/*
 * Pulls particle p1 toward a nearby p2 by adding to its speed along the direction between them,
 * and draws a white line joining the two when they nearly touch.
 */
using MoonSharp.Interpreter;
using StepBack.Helpers;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void AddDust(dynamic p1, dynamic p2, ref BackgroundState a)
        {
            dynamic dx = p2.x - p1.x;
            dynamic dy = p2.y - p1.y;
            dynamic dist = JS.sqrt(dx * dx + dy * dy);
            if (dist < 100)
            {
                // Pull grows with distance and p1.size, e.g. dist 50 and size 1000 gives 50/10000
                // * 1 = 0.005.
                dynamic size = dist / 10000 * (p1.size * 0.001);
                dynamic angle = JS.atan2(dy, dx);

                // Only p1 is changed; p2 is only read.
                p1.speedX += size * JS.cos(angle);
                p1.speedY += size * JS.sin(angle);

                if (dist < 7)
                {
                    a.ctx.beginPath();
                    a.ctx.moveTo(p1.x, p1.y);
                    a.ctx.lineTo(p2.x, p2.y);
                    a.ctx.strokeStyle = "White";
                    a.ctx.stroke();
                }
            }
        }
    }
}
