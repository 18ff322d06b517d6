/*
 * Moves one particle by its speed, flips a speed component when it passes a canvas edge, then
 * pulls it toward each particle after it in the shared state.
 */
namespace StepBack.ActionFactories
{
	internal partial class SceneBackgroundActions
	{
		private static void particleProc(dynamic p, int i, ref GravityParticlesState a)
		{
			p.x += p.speedX;
			p.y += p.speedY;
			if (p.x < 0 || p.x > a.canvas.Item1)
			{
				p.speedX *= -1;
			}
			if (p.y < 0 || p.y > a.canvas.Item2)
			{
				p.speedY *= -1;
			}
			// Only particles after index i are visited, so each pair is reached from its lower
			// index.
			for (int j = i + 1; j < a.particles.length; j++)
			{
				PullTowards(p, a.particles[j]);
			}
		}

		/// <summary>
		/// State that the helpers of this piece share by ref.
		/// </summary>
		internal class GravityParticlesState
		{
			public (int, int) canvas;
			public StepBack.Helpers.JsArray<dynamic> particles;
			public StepBack.Helpers.Canvas ctx;
		}
	}
}
