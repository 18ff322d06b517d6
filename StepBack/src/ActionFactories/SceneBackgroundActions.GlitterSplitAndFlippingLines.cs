/*
 * Three canvas background renderers, each clearing the canvas to black and drawing in white: a dot
 * grid displaced by a time-based phase, a row of short strokes whose ends swing on opposite sine
 * phases, and horizontal lines bent by a running sine sum. Each takes its own state object by ref,
 * and only the ripple renderer advances its own angle.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
internal partial class SceneBackgroundActions
{
	private static void DrawDotGrid(ref SceneBackgroundActions.GlitterSplitState state)
	{
		state.ctx.fillStyle = "black";
		state.ctx.fillRect(0.0, 0.0, state.canvas.Item1, state.canvas.Item2);
		// Phase makes one full turn per 10000 units of JS.now(); at 2500 it is π/2.
		double phase = Math.PI * 2 * (JS.now() / 10000.0);
		for (int i = -10; i < 11; i++)
		{
			for (int j = -10; j < 11; j++)
			{
				// The 21 by 21 grid is centred on (50, 25).
				state.x = i + 50;
				state.y = j + 25;
				// The displacement shrinks as the index grows; with i = 4 and cos = 1 it is
				// floor(55 / 5) = 11.
				int offsetX = (int)Math.Floor(55.0 * JS.cos(phase) / (double)(i + 1));
				int offsetY = (int)Math.Floor(27.5 * JS.sin(phase) / (double)(j + 1));
				state.ctx.fillStyle = "white";
				state.ctx.fillRect((int)Math.Floor(state.x - (double)offsetX), (int)Math.Floor(state.y - (double)offsetY), 1.0, 1.0);
			}
		}
	}

	private static void DrawLine(double x1, double y1, double x2, double y2, ref SceneBackgroundActions.GrandFlippingLinesState state)
	{
		state.ctx.beginPath();
		state.ctx.strokeStyle = "white";
		state.ctx.lineWidth = 2.0;
		state.ctx.moveTo(x1, y1);
		state.ctx.lineTo(x2, y2);
		state.ctx.stroke();
	}

	private static void DrawWaveBars(ref SceneBackgroundActions.GrandFlippingLinesState state)
	{
		state.ctx.fillStyle = "black";
		state.ctx.fillRect(0.0, 0.0, state.canvas.Item1, state.canvas.Item2);
		for (int i = 0; i < 20; i++)
		{
			// Stroke i starts at i*6 + offset and ends 5 pixels right; its end heights use phases
			// π apart, so they mirror about the canvas middle.
			SceneBackgroundActions.DrawLine((double)(i * 6) + state.offset, state.canvas.Item2 / 2.0 + JS.sin(state.angle + (double)i * 0.1) * (state.canvas.Item2 / 2.0), (double)(i * 6) + state.offset + 5.0, state.canvas.Item2 / 2.0 + JS.sin(state.angle + (double)i * 0.1 + JS.PI) * (state.canvas.Item2 / 2.0), ref state);
		}
	}

	private static void DrawRippleLines(ref SceneBackgroundActions.GrandSineFieldState state)
	{
		state.ctx.fillStyle = "black";
		state.ctx.fillRect(0.0, 0.0, state.canvas.Item1, state.canvas.Item2);
		// Only every second pixel row gets a line.
		for (double row = 0.0; row < state.canvas.Item2; row += 2.0)
		{
			double wave = JS.sin(state.angle + row * state.speed);
			state.ctx.beginPath();
			state.ctx.moveTo(0.0, row + wave);
			for (double column = 1.0; column <= state.canvas.Item1; column += 1.0)
			{
				state.ctx.lineTo(column, row + wave);
				// The sine is added onto wave, so the drift accumulates along the line instead of
				// staying within ±1.
				wave = JS.sin(state.angle + column * state.speed + row * state.speed) + wave;
			}
			state.ctx.strokeStyle = "white";
			state.ctx.stroke();
		}
		// Advancing angle here makes each later call draw the next frame.
		state.angle += 0.01;
	}



	/// <summary>
	/// State that the helpers of this piece share by ref.
	/// </summary>
	internal class GlitterSplitState
	{
		public Canvas ctx;
		public (int, int) canvas;
		public dynamic x;
		public dynamic y;
	}

	/// <summary>
	/// State that the helpers of this piece share by ref.
	/// </summary>
	internal class GrandFlippingLinesState
	{
		public Canvas ctx;
		public (int, int) canvas;
		public dynamic offset;
		public dynamic angle;
	}

	/// <summary>
	/// State that the helpers of this piece share by ref.
	/// </summary>
	internal class GrandSineFieldState
	{
		public Canvas ctx;
		public (int, int) canvas;
		public dynamic angle;
		public dynamic speed;
	}
}
}
