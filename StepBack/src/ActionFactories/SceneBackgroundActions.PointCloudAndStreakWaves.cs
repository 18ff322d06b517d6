/*
 * Repaints whole animated canvas backgrounds, one frame per call: a grid of white points placed by
 * sine and cosine of a stored angle, and stacked sine strokes under random vertical lines. Each
 * draw method takes its state by ref, and the points one advances that angle so repeated calls
 * animate.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

/// <summary>
/// Functions that draw scene backgrounds
/// </summary>
internal partial class SceneBackgroundActions
{
    private static void DrawRotatingPoints(ref RotatingPointsState a)
    {
        a.ctx.fillStyle = "Black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        var num = 20.0;
        var num2 = 100;
        var num3 = 50.0;
        for (var i = 0; i < num2; i++)
        {
            for (var j = 0; j < num2; j++)
            {
                var num4 = JS.sin(i * 0.1 + a.angle) * num;
                var num5 = JS.cos(j * 0.1 + a.angle) * num;
                var num6 = JS.sin((i + j) * 0.1 + a.angle) * num3;
                // Depth factor scaling each offset from the centre; for example num6 = 2 gives 4 /
                // 2 = 2, doubling the offset.
                var num7 = 4.0 / (4.0 - num6);
                var x = num4 * num7 + a.canvas.Item1 / 2;
                var y = num5 * num7 + a.canvas.Item2 / 2;

                a.ctx.fillStyle = "White";
                a.ctx.fillRect(x, y, 1, 1);
            }
        }

        // Advancing the angle here shifts every point on the next call.
        a.angle += 0.01;
    }
    

    private static void DrawWaves(ref WavesBackgroundState a)
    {
        a.ctx.fillStyle = "black";
		a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
		// One wave per ten pixels of width, so an 800-wide canvas draws 80 strokes.
		var num = JS.floor(a.canvas.Item1 / 10);

		for (var i = 0; i < num; i++)
		{
			a.ctx.fillStyle = "white";
			a.ctx.beginPath();
			a.ctx.moveTo(i * 5, a.canvas.Item2 / 2 + JS.sin(JS.PI * (i + 1) / num) * 10);

			for (var x = 0; x < a.canvas.Item1; x += 5)
			{
				// The i * 5 term shifts each stroke's phase, so the waves do not overlap.
				var y = a.canvas.Item2 / 2 + JS.sin(JS.PI * ((x + i * 5) / (num * 5.0))) * 10;
				a.ctx.lineTo(x, y);
			}

			a.ctx.stroke();
		}

		for (var i = 0; i < a.canvas.Item1; i++)
		{
			// x falls in 0..i, so lines gather toward the left edge; at i = 0 it is always 0.
			int x = (int)(JS.floor(JS.random() * (i + 1)));
			a.ctx.fillStyle = "white";
			a.ctx.fillRect(x, 0, 1, a.canvas.Item2);
		}
	}
    
    private static void DrawWavesBackground(ref WavesBackgroundState a)
    {
        DrawWaves(ref a);
    }

    /// <summary>
    /// Produces a JS object describing a single wave for a "waves" scene background
    /// </summary>
    internal static dynamic CreateWave(double x, double y)
    {
        dynamic result = JS.Object();
        result.x = x;
        result.y = y;
        // Speed falls in [0.2, 0.7) and amplitude in [0, 10).
        result.speed = (JS.random() * 0.5 + 0.2);
        result.amplitude = (JS.random() * 10);
        return result;
    }


    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class RotatingPointsState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic angle;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class WavesBackgroundState
    {
        public Canvas ctx;
        public (int, int) canvas;
    }
}
