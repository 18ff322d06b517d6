/*
 * Animates dots in a random walk on a 119 by 58 area: each call paints it black, steps every dot
 * by -1, 0 or +1 per axis and draws it white, keeping positions in shared state between calls.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
		private static void DrawJitteringPixels(ref JitteringPixelsState state)
		{
			state.ctx.fillStyle = "black";
			state.ctx.fillRect(0.0, 0.0, 119.0, 58.0);
			for (int i = 0; i < state.pixels.length; i++)
			{
				// The floor of random times 3 is 0, 1 or 2, so subtracting one gives a step of -1,
				// 0 or +1.
				double num = JS.floor(JS.random() * 3.0) - 1.0;
				double num4 = JS.floor(JS.random() * 3.0) - 1.0;
				dynamic x = state.pixels[i][0] + num;
				dynamic x2 = state.pixels[i][1] + num4;
				if (x >= 0 && x < 119 && x2 >= 0 && x2 < 58)
				{
					state.ctx.fillStyle = "white";
					state.ctx.fillRect(x, x2, 1, 1);
					state.pixels[i][0] = x;
					state.pixels[i][1] = x2;
				}
				else
				{
					// A dot that would step outside is moved to a random spot and is not drawn
					// until the next call.
					state.pixels[i][0] = JS.floor(JS.random() * 119.0);
					state.pixels[i][1] = JS.floor(JS.random() * 58.0);
				}
			}
		}

		/// <summary>
		/// State that the helpers of this piece share by ref.
		/// </summary>
		internal class JitteringPixelsState
		{
			public Canvas ctx;
			public JsArray<dynamic> pixels;
		}
	}
}
