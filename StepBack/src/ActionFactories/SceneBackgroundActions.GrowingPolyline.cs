using System;
using StepBack;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
	internal partial class SceneBackgroundActions
	{

		/// <summary>
		/// Only the first pointCount - 1 entries are drawn and moved, so with pointCount of 0 or 1
		/// the frame is just cleared to black.
		/// </summary>
		private static void DrawBouncingPolyline(ref SceneBackgroundActions.BouncingPolylineState a)
		{

		    ///  Clear the canvas each time before drawing the new background
		    a.ctx.fillStyle = "black";
		    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

		    /// Loop through each point and connect it to the next one with a line
		    for (var i = 0; i < a.pointCount - 1; i++)
		    {
		        dynamic curr = a.points[i];
		        dynamic next = a.points[i + 1];

		        a.ctx.beginPath();
		        // Coordinates are floored so each segment starts and ends on whole pixels.
		        a.ctx.moveTo(JS.Math.floor(curr.x), JS.Math.floor(curr.y));
		        a.ctx.lineTo(JS.Math.floor(next.x), JS.Math.floor(next.y));
		        a.ctx.strokeStyle = "white";
		        a.ctx.lineWidth = 2;
		        a.ctx.stroke();

		        curr.x += a.xMove;
		        /// If this point is left of x=0 or past the width of the screen, reverse the y speed and the point's dx
		        if (curr.x > a.canvas.Item1 || curr.x < 0)
		        {
		            // The speeds are shared, so one point crossing an edge flips the direction for
		            // every later point in this frame.
		            a.yMove *= -1;
		            curr.dx *= -1;
		        }
		        curr.y += a.yMove;
		        /// If this point is above y=0 or past the height of the screen, reverse the x speed and the point's dy
		        if (curr.y > a.canvas.Item2 || curr.y < 0)
		        {
		            a.xMove *= -1;
		            curr.dy *= -1;
		        }
		        a.points[i] = curr;

		        /// Add a random point while fewer than pointCount exist and the last point is away from the centre of the screen
		        next = a.points[Convert.ToInt32(a.points.length - 1)];
		        // This runs once per segment, but pushing stops once pointCount points exist. On
		        // an 800x600 canvas, pushing also stops while the last point is within 5 of (400,
		        // 300).
		        if (a.points.length < a.pointCount && (JS.Math.abs(next.x - a.canvas.Item1 / 2) > 5 || JS.Math.abs(next.y - a.canvas.Item2 / 2) > 5))
		        {
		            dynamic newPoint = JS.Object();
		            newPoint.x = JS.random() * a.canvas.Item1;
		            newPoint.y = JS.random() * a.canvas.Item2;
		            newPoint.dx = JS.random();
		            newPoint.dy = JS.random();

		            a.points.push(newPoint);
		        }
		    }
		}


		/// <summary>
		/// State that the helpers of this piece share by ref.
		/// </summary>
		internal class BouncingPolylineState
		{
			public Canvas ctx;
			public (int, int) canvas;
			public dynamic pointCount;
			public JsArray<dynamic> points;
			public dynamic xMove;
			public dynamic yMove;
		}
	}
}
