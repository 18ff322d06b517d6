using StepBack.Helpers;
using static System.Runtime.CompilerServices.RuntimeHelpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
		private static void CreateBackgroundTriangle(ref MethodQueue a)
		{
			// Paint the whole canvas black first, so each call starts from an empty background
			// before the elements are drawn over it.
			a.ctx.fillStyle = "Black";
			a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
			for (int i = 0; i < a.elements.length; i++)
            {
                dynamic e = a.elements[i];
                // Each element has about a 50/50 chance of either form, picked anew on every call,
                // so the pattern changes each time this runs.
                if (JS.random() > 0.5)
                {
                    CreateTriangleShape((double)e.x, (double)e.y, ref a);
                }
                else
                {
                    PutDotOfTriangleLine((double)e.x, (double)e.y, ref a);
                }
            }
            // The stroke colour is set only after the loop, so it affects later drawing, not the
            // shapes drawn above.
            a.ctx.strokeStyle = "White";
        }
        private static void CreateMoreTriangles(ref MethodQueue a)
		{
			// Order matters: the triangle background clears the canvas to black, so it must run
			// first or it erases the squares.
			CreateBackgroundTriangle(ref a);
			CreateBackgroundSquares(ref a);
		}

		/// <summary>
		/// Strokes a small triangle with its top corner at (x, y), in the current stroke colour.
		/// </summary>
		private static void CreateTriangleShape(double x, double y, ref MethodQueue a)
		{
			a.ctx.beginPath();
			a.ctx.moveTo(x, y);
			a.ctx.lineTo(x + 3, y + 4);
			a.ctx.lineTo(x - 3, y + 4);
			a.ctx.closePath();
			a.ctx.stroke();
		}

		/// <summary>
		/// Plots a single white dot at (x, y).
		/// </summary>
		private static void PutDotOfTriangleLine(double x, double y, ref MethodQueue a)
		{
			a.ctx.fillStyle = "White";
			a.ctx.fillRect(x, y, 1, 1);
		}

		/// <summary>
		/// Strokes a small square around every element.
		/// </summary>
		private static void CreateBackgroundSquares(ref MethodQueue a)
		{
			for (int i = 0; i < a.elements.length; i++)
			{
				dynamic e = a.elements[i];
				a.ctx.strokeRect(e.x - 2, e.y - 2, 4, 4);
			}
		}

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class MethodQueue
        {
            public Canvas ctx;
            public (int, int) canvas;
            public JsArray<dynamic> elements;
        }
	}
}
