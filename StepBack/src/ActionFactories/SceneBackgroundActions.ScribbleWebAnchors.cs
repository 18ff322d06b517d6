using StepBack.Helpers;
using System;

#nullable enable


namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{

	private static object CreateWaveDots(ref DriftingPolylineState scene)
		{
		JsArray<object> result = JS.Array();
		// One dot every 2 pixels of Item1, so a value of 300 gives 150 dots with x from 0 to 298.
		for (int i = 0; (i < ((scene.canvas.Item1 / 2) | 0)); i++)
		{
			int x = ((i * 2) | 0);
			// i / 10 is integer division, so the sine input steps once per 10 dots; the time term
			// shifts the phase, and y stays within 5 of Item2.
			double y = (scene.canvas.Item2 - (JS.sin((i / 10) + ((JS.now()) / 100d))) * 5d);
			dynamic dot = JS.Object();
			dot.x = x;
			dot.y = y;
			result.push(dot);
		}
		return result;
	}

	private static object CreateSparkles(ref DriftingPolylineState scene)
		{
		JsArray<object> sparkles = JS.Array();
		// One sparkle per 10 units of Item1.
		for (int i = 0; (i < ((scene.canvas.Item1 / 10) | 0)); i++)
		{
			// With Item1 = 100, x is floor(random × 80) + 10, which gives 10 to 89, keeping a
			// 10-unit margin.
			double x = (JS.floor(((JS.random()) * (scene.canvas.Item1 - 20))) + 10d);
			double y = (JS.floor(((JS.random()) * (scene.canvas.Item2 - 20))) + 10d);
			dynamic sparkle = JS.Object();
			sparkle.x = x;
			sparkle.y = y;
			sparkles.push(sparkle);
		}
		return sparkles;
	}

	private static object CreateBottomSparkles(ref DriftingPolylineState scene)
		{
		JsArray<object> sparkles = JS.Array();
		for (int i = 0; (i < ((scene.canvas.Item1 / 10) | 0)); i++)
		{
			// With Item1 = 100, x is 1 to 98.
			double x = (JS.floor(((JS.random()) * (scene.canvas.Item1 - 2))) + 1d);
			// Every sparkle sits exactly on the Item2 edge.
			int y = scene.canvas.Item2;
			dynamic sparkle = JS.Object();
			sparkle.x = x;
			sparkle.y = y;
			sparkles.push(sparkle);
		}
		return sparkles;
	}

	private static object CreateRandomLines(ref DriftingPolylineState scene)
		{
		JsArray<object> lines = JS.Array();
		for (int i = 0; (i < ((scene.canvas.Item1 / 10) | 0)); i++)
		{
			dynamic line = JS.Object();
			// Each endpoint is drawn on its own, so lines can cross or have zero length.
			line.x1 = ((JS.floor(((JS.random()) * (scene.canvas.Item1 - 20))) + 10d));
			line.y1 = ((JS.floor(((JS.random()) * (scene.canvas.Item2 - 20))) + 10d));
			line.x2 = ((JS.floor(((JS.random()) * (scene.canvas.Item1 - 20))) + 10d));
			line.y2 = ((JS.floor(((JS.random()) * (scene.canvas.Item2 - 20))) + 10d));
			lines.push(line);
		}
		return lines;
	}

	/// <summary>
	/// State that the helpers of this piece share by ref.
	/// </summary>
	internal class DriftingPolylineState
	{
		/// <summary>
		/// Item1 bounds x values and Item2 bounds y values in the helpers.
		/// </summary>
		public (int, int) canvas;
		public Canvas ctx;
		public JsArray<dynamic> points;
		public dynamic xSpeed;
		public dynamic ySpeed;
	}
}
