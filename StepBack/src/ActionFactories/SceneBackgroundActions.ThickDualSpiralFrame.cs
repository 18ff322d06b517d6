/*
 * Draws one animation frame on a canvas: a black 119-by-58 background with white spiral and wave
 * strokes. It then advances the offsets and angle in the shared state object, so each call shifts
 * the pattern.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
	internal partial class SceneBackgroundActions
	{
		private static void DrawSpiral(double x, double y, ref SceneBackgroundActions.ThickDualSpiralsState a)
		{
			a.ctx.beginPath();
			for (int i = -119; i <= 119; i++)
			{
				// The radius grows with |i|, from 10 (8 vertically) at the centre to 129 (127) at
				// the ends, so the 239 points wind outward in both directions.
				double pointX = x + JS.sin(((double)i + a.xOff) / 5.0 + a.angle) * (10.0 + JS.abs((double)i));
				double pointY = y + JS.cos(((double)i + a.yOff) / 5.0 + a.angle) * (8.0 + JS.abs((double)i));
				if (i == -119)
				{
					a.ctx.moveTo(pointX, pointY);
				}
				else
				{
					a.ctx.lineTo(pointX, pointY);
				}
			}
			a.ctx.strokeStyle = "white";
			a.ctx.lineWidth = 1.0;
			a.ctx.stroke();
		}

		private static void DrawWave(double x, double y, ref SceneBackgroundActions.ThickDualSpiralsState a)
		{
			a.ctx.beginPath();
			for (int i = -119; i <= 119; i++)
			{
				// Integer division i / 2 gives i = 2 and i = 3 the same angle of 1, and every
				// point lies on a unit circle around (x, y).
				double pointX = x + JS.cos((double)(i / 2) + a.angle);
				double pointY = y + JS.sin((double)(i / 2) + a.angle);
				if (i == -119 || i == 119)
				{
					a.ctx.moveTo(pointX, pointY);
				}
				else
				{
					a.ctx.lineTo(pointX, pointY);
				}
			}
			for (int i = 119; i >= -119; i--)
			{
				double pointX = x + JS.cos((double)(i / 2) + a.angle);
				double pointY = y + JS.sin((double)(i / 2) + a.angle);
				if (i == 0)
				{
					a.ctx.moveTo(pointX, pointY);
				}
				else
				{
					a.ctx.lineTo(pointX, pointY);
				}
			}
			a.ctx.strokeStyle = "white";
			a.ctx.lineWidth = 1.0;
			a.ctx.stroke();
		}

		private static void DrawThickDualSpirals(ref SceneBackgroundActions.ThickDualSpiralsState a)
		{
			a.ctx.fillStyle = "black";
			a.ctx.fillRect(0.0, 0.0, 119.0, 58.0);
			for (int i = -10; i <= 10; i++)
			{
				// The C# remainder keeps the sign, so i = -10 with xOff 0 gives x = -10.
				SceneBackgroundActions.DrawSpiral(((double)i + a.xOff) % 119.0, 29.0, ref a);
			}
			for (int i = -20; i <= 20; i += 2)
			{
				SceneBackgroundActions.DrawWave((double)(i * 3 % 119), 29.0 + JS.sin(a.angle / 10.0) * 5.0, ref a);
			}
			// Advancing after drawing means the next call draws a shifted frame.
			a.xOff += 0.1;
			a.yOff += 0.05;
			a.angle += 0.01;
		}


		/// <summary>
		/// State that the helpers of this piece share by ref.
		/// </summary>
		internal class ThickDualSpiralsState
		{
			public Canvas ctx;
			public dynamic xOff;
			public dynamic angle;
			public dynamic yOff;
		}
	}
}
