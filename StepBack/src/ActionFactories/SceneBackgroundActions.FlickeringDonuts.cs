/*
 * Each call redraws one frame: it clears the canvas with the background color, strokes a circle
 * for each shape at a radius of JS.random() times 2 plus 1, then moves that shape by its velocity
 * plus random jitter. Shapes are changed in place, so their positions carry over to the next call.
 */
using System;
using Microsoft.CSharp.RuntimeBinder;
using MoonSharp.Interpreter;
using NAudio.Midi;
using StepBack.Helpers;
using XInput.Wrapper;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void DrawFlickeringDonuts(ref FlickeringDonutsState state)
		{
			state.ctx.fillStyle = state.backgroundColor;
			state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
			unchecked
			{
				for(int i = 0; i < state.shapes.length; i++)
				{
				dynamic c = state.shapes[i];
				state.ctx.beginPath();
				state.ctx.strokeStyle = state.lineColor;
				state.ctx.RAW_arc_stroke(c.x, c.y, JS.random() * 2 + 1, 0, 2 * Math.PI);
				c.x += c.vx; c.y += c.vy;
				// Velocity flips only when the position before jitter is outside 0 to canvas size
				// minus 5, so the clamps below are still needed.
				if(c.x < 0 || c.x > state.canvas.Item1 - 5) c.vx *= -1;
				if(c.y < 0 || c.y > state.canvas.Item2 - 5) c.vy *= -1;
				c.x += JS.random() * 2 - 1;
				c.y += JS.random() * 2 - 1;
				// Clamping holds each coordinate between 0 and canvas size minus 5; for a width of
				// 800, x is capped at 795.
				if(c.x < 0) c.x = 0;
				if(c.y < 0) c.y = 0;
				if(c.x > state.canvas.Item1 - 5) c.x = state.canvas.Item1 - 5;
				if(c.y > state.canvas.Item2 - 5) c.y = state.canvas.Item2 - 5;

				}
			}
		}

		/// <summary>
		/// State that the helpers of this piece share by ref.
		/// </summary>
		internal class FlickeringDonutsState
		{
			public Canvas ctx;
			public dynamic backgroundColor;
			public (int, int) canvas;
			public JsArray<dynamic> shapes;
			public dynamic lineColor;
		}
	}
}
