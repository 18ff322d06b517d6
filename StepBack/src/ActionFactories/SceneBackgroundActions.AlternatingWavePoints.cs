/*
 * Draws one animation frame by clearing the canvas to black and plotting each stored point as a
 * white pixel after moving it. Even-index points step along x with a sine wobble on y, and
 * odd-index points step along y with a cosine wobble on x.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;
partial class SceneBackgroundActions
{
	static void DrawCrossWaveDots(ref CrossWaveDotsState a)
	{
		a.ctx.fillStyle = "black";
		a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

		for (int i = 0; i < a.points.length; i++)
		{
			dynamic p = a.points[i];
			dynamic x = p.x;
			dynamic y = p.y;

			if (i % 2 == 0)
			{
				x += a.xSpeed;
				y = y - JS.sin(x / 10 + i * 0.1) * a.waveHeight;
			}
			else
			{
				y += a.ySpeed;
				x = x - JS.cos(y / 20 + i * 0.2) * a.waveHeight;
			}

			#region boundaries
			// Clamps into 0..size-1 so dots pile up at the edges instead of leaving, e.g. width
			// 200 and x 205 gives 199.
			x = JS.max(0, JS.min(x, a.canvas.Item1 - 1));
			y = JS.max(0, JS.min(y, a.canvas.Item2 - 1));
			#endregion

			// Writing back into the shared array makes the next call continue from these
			// positions.
			p.x = x;
			p.y = y;

			a.ctx.fillStyle = "white";
			a.ctx.fillRect(x, y, 1, 1);
		}

	}

	/// <summary>
	/// State that the helpers of this piece share by ref.
	/// </summary>
	internal class CrossWaveDotsState
	{
		public Canvas ctx;
		public (int, int) canvas;
		public JsArray<dynamic> points;
		public dynamic xSpeed;
		public dynamic waveHeight;
		public dynamic ySpeed;
	}
}
