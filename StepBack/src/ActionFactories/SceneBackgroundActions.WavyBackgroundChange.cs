/*
 * Paints a black background and fifty-segment white wavy strokes from each line's start point,
 * then moves each start point by its velocity and bounces it off the canvas edges, so repeated
 * calls animate.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
	partial class SceneBackgroundActions
	{
		static void WavyBackgroundChange(ref SpachettiWavesState a)
		{
			a.ctx.fillStyle = "black";
			a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
			for (int i = 0; i < a.wavyLines.length; i++)
			{
				dynamic wavyLine = a.wavyLines[i];
				a.ctx.beginPath();
				a.ctx.moveTo(wavyLine.x, wavyLine.y);
				for (int j = 1; j <= 50; j++)
				{
					// The sway depends on the start x, not the segment's own position; with vx 0
					// every segment shares one cosine, giving a straight slanted line.
					dynamic cStep = (wavyLine.x + (j * wavyLine.vx)) / 10;
					dynamic amplitude = JS.cos(cStep) * wavyLine.amplitude;
					dynamic lStep = wavyLine.y + j * wavyLine.vy;
					a.ctx.lineTo(wavyLine.x + j * amplitude, lStep);
				}
				a.ctx.strokeStyle = "white";
				a.ctx.stroke();
			}

			for (int i = 0; i < a.wavyLines.length; i++)
			{
				a.wavyLines[i].x += a.wavyLines[i].vx;
				a.wavyLines[i].y += a.wavyLines[i].vy;
				// A crossed edge only flips velocity without clamping, so the point re-enters on
				// the next call.
				if (a.wavyLines[i].x > a.canvas.Item1 || a.wavyLines[i].x < 0)
				{
					a.wavyLines[i].vx = a.wavyLines[i].vx * -1;
				}
				if (a.wavyLines[i].y > a.canvas.Item2 || a.wavyLines[i].y < 0)
				{
					a.wavyLines[i].vy = a.wavyLines[i].vy * -1;
				}
			}
		}

		/// <summary>
		/// State that the helpers of this piece share by ref.
		/// </summary>
		internal class SpachettiWavesState
		{
			public Canvas ctx;
			public (int, int) canvas;
			public JsArray<dynamic> wavyLines;
		}
	}
}
