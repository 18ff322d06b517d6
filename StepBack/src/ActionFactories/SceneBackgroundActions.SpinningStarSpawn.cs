/*
 * Spawns stars at the canvas centre with a random angle, then grows and turns each one per update
 * until it is dropped from the shared stars array.
 */
using System;
using System.Runtime.CompilerServices;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
	partial class SceneBackgroundActions
	{

		private sealed partial class StarBackgroundScene
		{

			internal void spawnStar()
			{

				double x = this.canvas.Item1 / 2;
				double y = this.canvas.Item2 / 2;
				var radius = 0.1;
				// Random angle in radians, from 0 up to 2π.
				var rotation = JS.random() * Math.PI * 2;

				dynamic star = JS.Object();
				star.x = x;
				star.y = y;
				star.radius = radius;
				star.rotation = rotation;

				this.stars.push(star);

			}

			internal void updateStar(dynamic star)
			{

				star.radius += 0.02;

				star.rotation += 0.002;

				// From 0.1 at 0.02 per call, a star with canvas.Item1 of 800 is removed after
				// about 40,000 updates.
				if (star.radius > this.canvas.Item1)
				{
					var idx = this.stars.indexOf(star);
					this.stars.splice(idx, 1);
				}
			}

		}

	}

}
