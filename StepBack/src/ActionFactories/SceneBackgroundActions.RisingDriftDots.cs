/*
 * Draws one frame of dots that drift up and to the right over a black canvas, recycling those that
 * leave the top.
 */
using System;
using System.Collections.Generic;
using StepBack.Helpers;
using Dictionary = System.Collections.Generic.Dictionary<string, dynamic>;
namespace StepBack.ActionFactories
{
	internal partial class SceneBackgroundActions
	{
		private static void DrawRisingPoints(ref RisingPointsState state)
		{
			state.ctx.fillStyle = "black";
			state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
			state.ctx.fillStyle = "white";
			for (int i = 0; i < state.wavePoints.length; i++)
			{
				dynamic point = state.wavePoints[i];
				point.y -= 0.1;

				if (point.x < state.canvas.Item1)
				{
					point.x += 0.5;
				}
				else {
					point.x = 0;
				}
				state.ctx.fillRect(point.x, JS.floor(point.y), 2, 2);
				// Replacing a dot that rose past the top with a new one from CreateParticle keeps
				// the dot count constant.
				if (point.y < 0)
				{
					state.wavePoints.splice(i, 1, Array.Empty<object>());
					state.wavePoints.push(CreateParticle(ref state));
				}
			}
			for (int i = 0; i < state.wavePoints.length; i++)
			{
				dynamic point = state.wavePoints[i];
				// About one dot in twenty per frame jumps right and up by up to a tenth of the
				// canvas size.
				if (JS.random() < 0.05)
				{
					point.x += JS.floor(JS.random() * (state.canvas.Item1 / 10));
					point.y -= JS.floor(JS.random() * (state.canvas.Item2 / 10));
				}
			}
		}
	}
}
