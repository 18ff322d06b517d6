/*
 * Draws one frame of a wiggling white line on black, then randomly nudges the stored points so the
 * next call draws a slightly different shape.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions
{
    static void _BG_anim(dynamic a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

        a.ctx.beginPath();
        // Stops one short of the end because each pass joins point i to point i+1.
        for (int i = 0; i < a.pointsX.length - 1; i++)
        {
            dynamic pX = a.pointsX[i];
            dynamic pY = a.pointsY[i];
            dynamic p1X = a.pointsX[i + 1];
            dynamic p1Y = a.pointsY[i + 1];

            a.ctx.moveTo(pX, pY);
            a.ctx.lineTo(p1X, p1Y);
            // Control point sits halfway along x and 30% along y, so from (0,0) to (10,10) it is
            // (5,3).
            a.ctx.quadraticCurveTo(pX + (p1X - pX) / 2, JS.floor(pY + (p1Y - pY) * 0.3), p1X, p1Y);
        }
        a.ctx.strokeStyle = "white";
        a.ctx.stroke();

        for (int j = 0; j < a.pointsX.length; j++)
        {
            // dX falls in -2..2 and dY in -1..1; a step that would leave 0..118 or 0..57 is
            // skipped.
            var dX = JS.floor(JS.random() * 5) - 2;
            if (a.pointsX[j] + dX >= 0 && a.pointsX[j] + dX <= 118)
                a.pointsX[j] += dX;
            var dY = JS.floor(JS.random() * 3) - 1;
            if (a.pointsY[j] + dY >= 0 && a.pointsY[j] + dY <= 57)
                a.pointsY[j] += dY;
        }
    }

}
