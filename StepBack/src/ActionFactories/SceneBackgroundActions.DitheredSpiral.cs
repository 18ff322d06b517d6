using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
	private static void DrawSpiralBackground(ref SpiralBackgroundState state)
	{
		state.ctx.fillStyle = "black";
		state.ctx.fillRect(0d, 0d, state.canvas.Item1, state.canvas.Item2);

		state.ctx.strokeStyle = "white";
		for (int i = 0; i < state.canvas.Item2; i++)
		{
			// Half-width plus a sine offset whose amplitude shrinks as i grows, so line length
			// falls to zero at the bottom row; adding PI for x1 mirrors x2 across the centre.
			int x2 = (int)(state.canvas.Item1 / 2 + JS.sin(state.angle + i * 0.05) * (state.canvas.Item2 - i));
			int x1 = (int)(state.canvas.Item1 / 2 + JS.sin(state.angle + i * 0.05 + JS.PI) * (state.canvas.Item2 - i));
			state.ctx.beginPath();
			state.ctx.moveTo(x2, i);
			state.ctx.lineTo(x1, i);
			state.ctx.stroke();
		}

		// Loop through the pixels and decide which ones to light up.
		for (int y = 0; y < state.canvas.Item2; y++)
		{
			for (int x = 0; x < state.canvas.Item1; x++)
			{
				// Depth d is zero where the sine crosses zero and largest near the top rows.
				double d = JS.abs(JS.sin(state.angle + x * 0.05) * (state.canvas.Item2 - y));
				double z = 255 - d * 25;

				// random
				double ran = JS.random() * 5 * 50;

				z -= ran;

				// The threshold is decided by IsSpiralPixelOn; z can go well below zero.
				if (IsSpiralPixelOn(z, x, y, ref state))
				{
					state.ctx.fillStyle = "white";
					state.ctx.fillRect(x, y, 1d, 1d);
				}
			}
		}

		// Adjust the angle.
		state.angle += 0.01;
	}

	/// <summary>
	/// Ordered 4x4 dither: the pixel is lit when the brightness z (0 to 255) is above the matrix
	/// cell for (x, y) scaled by 16, so z at or below zero never lights a pixel.
	/// </summary>
	private static bool IsSpiralPixelOn(double z, int x, int y, ref SpiralBackgroundState state)
	{
		var bayer = new int[,] { { 0, 8, 2, 10 }, { 12, 4, 14, 6 }, { 3, 11, 1, 9 }, { 15, 7, 13, 5 } };
		return z > bayer[y % 4, x % 4] * 16;
	}

	/// <summary>
	/// State that the helpers of this piece share by ref.
	/// </summary>
	internal class SpiralBackgroundState
	{
		public Canvas ctx;
		public (int, int) canvas;
		public dynamic angle;
	}
}
