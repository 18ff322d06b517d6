/*
 * Clears the canvas to black, then for each neighbouring pair of points draws a segment, adds
 * noise patches near both ends and nudges the two points in opposite directions by time-driven
 * sine and cosine offsets. Points are changed in place, so the next call starts from the moved
 * positions.
 */
using static StepBack.Helpers.JS;

using StepBack.Helpers;

namespace StepBack.ActionFactories
{
  partial class SceneBackgroundActions
  {
    static void DrawSparkingLinks(ref SparkingLinksState a)
    {
      a.ctx.fillStyle = "black";
      a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
      int q = 0;
      // Pairs point q with q+1, so fewer than two points draws only the fill.
      while (q < a.points.length - 1)
      {
        a.ctx.strokeStyle = "black";

        dynamic p = a.points[q];
        dynamic d = a.points[q + 1];
        a.ctx.beginPath();
        a.ctx.moveTo(p.x, p.y);
        a.ctx.lineTo(d.x, d.y);
        a.ctx.stroke();
        a.ctx.strokeStyle = "white";
        // Offsets are whole numbers: 0–4 pixels outward horizontally and 0–1 pixel upward.
        dynamic startSparkX = p.x - floor(random() * 5.0);
        dynamic startSparkY = p.y - floor(random() * 2.0);
        dynamic endSparkX = d.x + floor(random() * 5.0);
        dynamic endSparkY = d.y - floor(random() * 2.0);
        DrawNoiseArea((double)startSparkX, (double)startSparkY, 3, 0.8, ref a);
        DrawNoiseArea((double)endSparkX, (double)endSparkY, 3, 0.7, ref a);

        var slowPhase = now() / 1000.0;
        var fastPhase = now() / 500.0;
        // Each endpoint moves at most 0.5 per axis for each pair it belongs to.
        p.x += cos(slowPhase) * 0.5;
        p.y += sin(fastPhase) * 0.5;
        d.x -= cos(slowPhase) * 0.5;
        d.y -= sin(fastPhase) * 0.5;

        // Clamps into the canvas, e.g. width 640 turns x 640.2 into 639.
        if (p.x < 0)
          p.x = 0;
        if (p.x >= a.canvas.Item1)
          p.x = a.canvas.Item1 - 1;
        if (p.y < 0)
          p.y = 0;
        if (p.y >= a.canvas.Item2)
          p.y = a.canvas.Item2 - 1;

        if (d.x < 0)
          d.x = 0;
        if (d.x >= a.canvas.Item1)
          d.x = a.canvas.Item1 - 1;
        if (d.y < 0)
          d.y = 0;
        if (d.y >= a.canvas.Item2)
          d.y = a.canvas.Item2 - 1;
        q++;
      }
    }
  }
}
