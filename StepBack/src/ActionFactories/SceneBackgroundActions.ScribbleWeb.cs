/*
 * Draws one animation frame of a drifting black polyline on a white canvas, then advances the
 * polyline's state for the next frame. Each call clears the canvas and strokes consecutive points.
 * It then moves the points and appends one random point. Finally it draws connector lines between
 * the polyline and the points returned by four helper calls. The speeds live in the state passed
 * by ref, so their sign flips carry over between frames.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
	static void DrawDriftingPolyline(ref DriftingPolylineState a)
	{
		a.ctx.fillStyle = "white";

		a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

		a.ctx.fillStyle = "black";

        // plot polyline

		for (var i = 0; i < a.points.length - 1; i++)
		{
			a.ctx.beginPath();

			a.ctx.moveTo(a.points[i].x, a.points[i].y);
			a.ctx.lineTo(a.points[i + 1].x, a.points[i + 1].y);
			a.ctx.strokeStyle = "black";
			a.ctx.stroke();
		}

		for (int i = 0; i < a.points.length; i++)
		{
			dynamic x = a.points[i].x;

			dynamic y = a.points[i].y;

			// Even-index points move by xSpeed and odd-index points by ySpeed. Because each speed
			// is shared, one point leaving the canvas flips the direction for every later point in
			// the same pass.
			if (i % 2 == 0)
			{
				x += a.xSpeed;

				if (x > a.canvas.Item1 || x < 0)

					a.xSpeed *= -1;
			}
			else
			{
				y -= a.ySpeed;

				if (y > a.canvas.Item2 || y < 0)

					a.ySpeed *= -1;
			}

			a.points[i].x = x;

			a.points[i].y = y;
		}

        // add new point

		dynamic newPoint = JS.Object();

		newPoint.x = JS.floor(JS.random() * a.canvas.Item1);

		newPoint.y = JS.floor(JS.random() * a.canvas.Item2);

		// Each test draws a fresh random number, so ySpeed flips with about 0.95 × 0.1 = 9.5%
		// chance.
		if (JS.random() < 0.05)

			a.xSpeed *= -1;

		else if (JS.random() < 0.1)

			a.ySpeed *= -1;

		a.points.push(newPoint);

		// Dropping the oldest point after the push caps the polyline at 300 points.
		if (a.points.length > 300)

			a.points.shift();

		dynamic firstPoints = CreateWaveDots(ref a);
		dynamic secondPoints = CreateSparkles(ref a);
		dynamic thirdPoints = CreateBottomSparkles(ref a);
		dynamic segments = CreateRandomLines(ref a);

		// The count is bounded by both arrays, so neither index passes its end.
		for (int i = 0; i < JS.min(a.points.length - 1, firstPoints.length); i++)
		{
			a.ctx.beginPath();

			a.ctx.moveTo(firstPoints[i].x, firstPoints[i].y);
			a.ctx.lineTo(a.points[i].x, a.points[i].y);
			a.ctx.stroke();
		}

		for (int i = 0; i < JS.min(a.points.length - 1, secondPoints.length); i++)
		{
			a.ctx.beginPath();

			a.ctx.moveTo(secondPoints[i].x, secondPoints[i].y);
			a.ctx.lineTo(a.points[i].x, a.points[i].y);
			a.ctx.stroke();
		}

		for (int i = 0; i < JS.min(a.points.length - 1, thirdPoints.length); i++)
		{
			a.ctx.beginPath();

			a.ctx.moveTo(thirdPoints[i].x, thirdPoints[i].y);
			a.ctx.lineTo(a.points[i].x, a.points[i].y);
			a.ctx.stroke();
		}

		for (int i = 0; i < JS.min(a.points.length - 1, segments.length); i++)
		{
			a.ctx.beginPath();

			a.ctx.moveTo(segments[i].x1, segments[i].y1);
			a.ctx.lineTo(segments[i].x2, segments[i].y2);
			a.ctx.stroke();
		}
	}
}
