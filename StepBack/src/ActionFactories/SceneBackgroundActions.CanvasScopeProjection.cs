/*
 * Projects a 3D point to canvas pixels with a perspective divide, a scale of 20 and centring,
 * using the canvas size in the shared scope.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions {
	private static dynamic ProjectPoint(dynamic point, ref CanvasScope scope) {
		// Nearer points (larger z) are divided by less and spread wider: (1, 1, 2) gives 1/2 =
		// 0.5.
		var projectedX = point[0] / (4 - point[2]);
		var projectedY = point[1] / (4 - point[2]);
		JsArray<object> result = JS.Array();
		result.push(projectedX * 20 + scope.canvas.Item1 / 2);
		// Y is negated so positive y points up on screen.
		result.push(-projectedY * 20 + scope.canvas.Item2 / 2);
		return result;
	}

	/// <summary>
	/// State that the helpers of this piece share by ref.
	/// </summary>
	internal class CanvasScope
	{
		public (int, int) canvas;
		public Canvas ctx;
		public JsArray<dynamic> torusPoints;
		public JsArray<dynamic> points;
		public dynamic rotation;
	}
}
