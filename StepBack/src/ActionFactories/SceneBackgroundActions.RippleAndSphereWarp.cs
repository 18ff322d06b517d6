/*
 * Draws animated canvas backgrounds: a rippling column of white dots, a warped grid of points, and
 * the seeding of random-walk particles. Each helper takes its own state object by ref. It reads
 * the canvas size from the state's tuple and draws through its context. The draw helpers advance
 * phase fields, so calling them again draws the next frame.
 */
namespace StepBack.ActionFactories;

using global::StepBack.Helpers;
using System;

partial class SceneBackgroundActions {
	private static void DrawRippleEffect(ref RippleEffectState state) { // Ripple Effect
		state.ctx.fillStyle = "black";
		state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
		for (int y = 0; y < state.canvas.Item2; y++) {
			// Each row restarts at the horizontal centre and then adds 21 sine steps, each up to
			// width/20 pixels. For a width of 200 that is a start of 100 and steps of at most ±10.
			int shift = (int)Math.Floor(state.canvas.Item1 / 2.0);
			for (int x = -10; x <= 10; x++) {
				double val = JS.sin((state.offset + x) * 0.1 + y * 0.05);
				shift += (int)Math.Floor(val * state.canvas.Item1 / 20);
				state.ctx.fillStyle = "white";
				state.ctx.fillRect(shift, y, 1, 1);
			}
		}
		state.offset += 0.01;
	}
	private static void DrawSperSphere(ref SperSphereState state) { // SperSphere
		state.ctx.fillStyle = "Black";
		state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
		JsArray<dynamic> nums = new();
		for (int x = 0; x < 119; x++) {
			for (int y = 0; y < 58; y++) {
				double numX = JS.sin(state.alpha + x * 0.1) * JS.cos(state.beta + y * 0.1);
				double numY = JS.sin(state.beta + y * 0.1) * JS.cos(state.gamma + x * 0.1);
				double numZ = JS.sin(state.gamma + x * 0.1) * JS.cos(state.delta + y * 0.1);
				double numDepth = JS.sin(state.delta + y * 0.1);
				// For depth 0 the factor is -1, which mirrors the point. For depth -0.5 it is
				// 0.5/-1.5 = -1/3, which shrinks the point.
				double len = (numDepth + 1) / (numDepth - 1);
				numX *= len;
				numY *= len;
				// 119 / 2 is integer division, so x is centred on column 59 and y on row 29.
				numX += x - Math.Floor(119 / 2 + 0.5);
				numY += y - Math.Floor(58 / 2.0);
				nums.push(new double[] { numX, numY });
			}
		}
		state.ctx.fillStyle = "White";
		for (int i = 0; i < nums.length; i++) {
			dynamic pixX = nums[i][0];
			dynamic pixY = nums[i][1];
			// Points that centring or scaling pushes off the canvas are skipped.
			if (pixX >= 0 && pixX < state.canvas.Item1 &&
					pixY >= 0 && pixY < state.canvas.Item2) {
				state.ctx.fillRect((int)pixX, (int)pixY, 1, 1);
			}
		}
		// The unequal steps make the four phases drift apart from frame to frame.
		state.alpha += 0.01;
		state.beta += 0.02;
		state.gamma += 0.03;
		state.delta += 0.04;
	}
	private static void SpawnRandomWalkParticles(ref RandomWalkState state) { // Random Walk
		// Appends width*height/10 particles per call without clearing existing ones, so 100x50
		// adds 500.
		for (int i = 0; i < state.canvas.Item1 * state.canvas.Item2 / 10; i++) {
			double x = JS.floor(JS.random() * state.canvas.Item1);
			double y = JS.floor(JS.random() * state.canvas.Item2);
			dynamic particle = JS.Object();
			particle.x = x;
			particle.y = y;
			state.particles.push(particle);
		}
	}



	/// <summary>
	/// State that the helpers of this piece share by ref.
	/// </summary>
	internal class RippleEffectState
	{
		public StepBack.Helpers.Canvas ctx;
		public (int, int) canvas;
		public dynamic offset;
	}

	/// <summary>
	/// State that the helpers of this piece share by ref.
	/// </summary>
	internal class SperSphereState
	{
		public StepBack.Helpers.Canvas ctx;
		public (int, int) canvas;
		public dynamic alpha;
		public dynamic beta;
		public dynamic gamma;
		public dynamic delta;
	}

	/// <summary>
	/// State that the helpers of this piece share by ref.
	/// </summary>
	internal class RandomWalkState
	{
		public (int, int) canvas;
		public StepBack.Helpers.JsArray<dynamic> particles;
		public StepBack.Helpers.Canvas ctx;
		public dynamic speedX;
	}
}
