/*
 * Paints the canvas black, then moves one walker per pixel column by a sine step and plots it as a
 * white pixel; the walkers keep their x and y in SineWalkersState between calls.
 */
using StepBack.Helpers;
using YamlDotNet.Serialization;

namespace StepBack.ActionFactories
{
	partial class SceneBackgroundActions
	{
		private static void DrawSineWalkers(ref SceneBackgroundActions.SineWalkersState scene)
		{
			scene.ctx.fillStyle = "Black";
			scene.ctx.fillRect(0, 0, scene.canvas.Item1, scene.canvas.Item2);
			int i = 0;
			while (i < scene.canvas.Item1)
			{
				// waves needs at least one entry per column of the canvas width.
				dynamic wave = scene.waves[i];
				dynamic nextY = JS.sin(wave.x * 0.1 + wave.a) * wave.a + wave.y;
				if (nextY < 0 || nextY > scene.canvas.Item2)
				{
					// A step that would leave the canvas is dropped: y stays clamped to 0..height
					// while x still advances.
					wave.y = JS.min(scene.canvas.Item2, JS.max(0, wave.y));
					wave.x += 0.1 / wave.a;
				}
				else
				{
					wave.x += 0.1 / wave.a;
					wave.y = nextY;
				}
				scene.ctx.fillStyle = "White";
				scene.ctx.fillRect(i, (int)JS.floor(wave.y), 1, 1);
				i += 1;
			}
		}

		/// <summary>
		/// State that the helpers of this piece share by ref.
		/// </summary>
		internal class SineWalkersState
		{
			public Canvas ctx;
			public (int, int) canvas;
			public dynamic waves;
		}
	}
}
