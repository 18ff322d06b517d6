using System;

namespace StepBack.ActionFactories {
	internal partial class SceneBackgroundActions {
		private static void RunFrameSteps(ref SceneBackgroundActions.GlitchQuarterState a) {
			ClearSmallScreen(ref a);
			DrawLorenzPixels(ref a);
			FinishFrame(ref a);
		}

		/// <summary>
		/// Last frame step: the background's own frame loop runs RunFrameSteps again for the next
		/// frame, so nothing is left to schedule here.
		/// </summary>
		private static void FinishFrame(ref SceneBackgroundActions.GlitchQuarterState a) {
		}
		internal static object CreateParticle(double x, double y) {
			dynamic a = StepBack.Helpers.JS.Object();
			a.x = x;
			a.y = y;
			a.speedX = StepBack.Helpers.JS.random() * 1;
			a.speedY = StepBack.Helpers.JS.random() * 0.5;
			return a;
		}
	
		private static bool IsDitherPixelOn(int x, int y, double intensity, ref SceneBackgroundActions.GlitchTrianglesState a) {
			int a1 = (int)(intensity * 255);
			// Each pattern entry is scaled by 17. For example, entry 7 gives 119, so an intensity
			// of 0.5 (127) lights the pixel.
			int b = a.ditherMatrix[y % 4, x % 4] * 17;
			// The comparison is strict, so an intensity equal to the threshold stays off.
			return a1 > b;
		}

		/// <summary>
		/// State that the helpers of this piece share by ref.
		/// </summary>
		internal class GlitchTrianglesState
		{
			public dynamic ditherMatrix;
			public StepBack.Helpers.Canvas ctx;
			public (int, int) canvas;
			public StepBack.Helpers.JsArray<dynamic> wavyElements;
		}
	}
}
