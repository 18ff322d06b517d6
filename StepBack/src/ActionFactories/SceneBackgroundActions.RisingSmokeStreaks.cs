/*
 * Renders animated particle effects onto a black-cleared canvas each call. DrawSmokeParticles
 * moves every point in the shared wave array upward, strokes a white segment from its old to new
 * position, drops points past half a canvas height above the top, and adds at most one new point
 * per call until 100 exist.
 */
using System;
using StepBack.Helpers;
using Convert = System.Convert;
using JS = StepBack.Helpers.JS;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
		static void DrawSmallParticleExplosion( ref SmallParticleExplosionState a) {
			a.ctx.fillStyle = "black";
			a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
			SceneBackgroundActions.DrawExplosionParticles(ref a);
		}
		static void DrawSmokeParticles( ref SmokeParticlesState a) {
			a.ctx.fillStyle = "black";
			a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
			for (int i = 0; i < a.wave.length; i++) {
				dynamic point = a.wave[i] ;
				a.ctx.beginPath();
				a.ctx.moveTo(point.x, point.y);
				point.y += point.speedY;
				// Removing a point shifts the next one into slot i, so i is stepped back to avoid
				// skipping it.
				if (point.y > -a.canvas.Item2 / 2) {
					// Sway depends on array index, e.g. i = 24 gives sin(π/2)·0.5 = 0.5.
					point.x += JS.sin(3.141592653589793 * (i + 1) / 50) * 0.5;
				} else {
					a.wave.splice(i, 1);
					i--;
				}
				a.ctx.lineTo(point.x, point.y);
				a.ctx.strokeStyle = "white";
				a.ctx.stroke();
			}
			if (a.wave.length < 100) {
				var iN = Convert.ToInt32(a.wave.length);
				a.wave.push(JS.Object());
				(a.wave[iN] as dynamic).x = JS.random() * a.canvas.Item1;
				(a.wave[iN] as dynamic).y = a.canvas.Item2 + JS.sin(0.3141592653589793 * iN) * (a.canvas.Item2 / 5);
				(a.wave[iN] as dynamic).speedY = -0.15707963267948966;
			}
		}

		/// <summary>
		/// State that the helpers of this piece share by ref.
		/// </summary>
		internal class SmokeParticlesState
		{
			public Canvas ctx;
			public (int, int) canvas;
			public JsArray<dynamic> wave;
		}
	}
}
