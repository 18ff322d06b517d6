/*
 * Strokes one white sloped sine line on the shared canvas context, starting at the wave's point
 * and stepping right one unit per step across the canvas width.
 */
using YamlDotNet.Core.Tokens;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void DrawSlantedWave(dynamic wave, ref SlantedWaveState a)
        {
            a.ctx.beginPath();
            a.ctx.moveTo(wave.x, wave.y);
            for (int i = 0; i < a.canvas.Item1; i++)
            {
                dynamic curVal = wave.x + i;
                dynamic sin = JS.sin((curVal * 0.1) + (wave.vx * 10));
                // vy sets both the ripple height (vy/2) and the slope (vy*i/5); with vy 10 and i
                // 50, that is a ripple of ±5 around a drop of 100.
                a.ctx.lineTo(curVal, wave.y + (sin * (wave.vy / 2)) + ((wave.vy * i) / 5));
            }
            a.ctx.strokeStyle = "white";
            a.ctx.stroke();
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SlantedWaveState
        {
            public Canvas ctx;
            public (int, int) canvas;
        }
    }
}
