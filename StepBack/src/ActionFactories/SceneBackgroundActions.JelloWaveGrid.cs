/*
 * Draws one animation frame: clears to black, plots every wave point as a white pixel wobbled up
 * to 5 units by sine and cosine, then moves each point by its speed, bouncing off a 0–118 by 0–57
 * box.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static void DrawWaveBackground(ref StaticWallJelloState state)
    {
        (state.ctx as Canvas).fillStyle = "black";
        (state.ctx as Canvas).fillRect(0.0, 0.0, state.canvas.Item1, state.canvas.Item2);
        for (int i = 0; i < state.wave.length; i++)
        {
            for (int j = 0; j < state.wave[i].length; j++)
            {
                // Phase rises 0.01 per frame, row and column; frame 100, i 2, j 3 gives 1.05.
                double num = (double)(state.frame * 0.01) + (double)i * 0.01 + (double)j * 0.01;
                dynamic obj = state.wave[i][j].x + JS.sin(num) * 5.0;
                dynamic obj2 = state.wave[i][j].y + JS.cos(num) * 5.0;
                (state.ctx as Canvas).fillStyle = "white";
                (state.ctx as Canvas).fillRect(obj, obj2, 1, 1);
                state.wave[i][j].x += state.wave[i][j].speedX;
                state.wave[i][j].y += state.wave[i][j].speedY;

                // Checked after the move, so a point may sit out of bounds for a frame before its
                // speed flips.
                if (state.wave[i][j].x < 0 || state.wave[i][j].x > 118)
                {
                    state.wave[i][j].speedX *= -1;
                }

                if (state.wave[i][j].y < 0 || state.wave[i][j].y > 57)
                {
                    state.wave[i][j].speedY *= -1;
                }
            }
        }

        state.frame++;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class StaticWallJelloState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public JsArray<dynamic> wave;
        public dynamic frame;
    }
}
