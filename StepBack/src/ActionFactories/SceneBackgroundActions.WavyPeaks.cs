/*
 * Renders one animation frame and then moves the peaks for the next one. The canvas is filled
 * black and the pixels grid is zeroed. Each peak then gets a white horizontal segment, centred on
 * it, whose half-width follows a sine of its height, plus a black dot at its centre. Finally every
 * peak drifts down.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private sealed partial class WavyPeaksScene
    {
        public Canvas ctx;
        public (int, int) canvas;
        public JsArray<dynamic> wavyPeaks;
        public int[][] pixels;

        internal void DrawWavyPeaks()
        {
            ctx.fillStyle = "black";
            ctx.fillRect(0d, 0d, canvas.Item1, canvas.Item2);

            for (int i = 0; i < canvas.Item2; i++)
            {
                for (int j = 0; j < canvas.Item1; j++)
                {
                    // Indexed [row][column], so pixels needs at least canvas.Item2 rows of
                    // canvas.Item1 entries.
                    pixels[i][j] = 0;
                }
            }
            wavyPeaks.forEach((dynamic peak) =>
            {
                // Half-width a stays between -10 and 10 and repeats every 40 rows. For a height of
                // 200 and y=90, (100-90)*π/20 = π/2 gives a=10.
                dynamic a = JS.sin((canvas.Item2 / 2 - peak.y) * JS.PI / 20) * 10;
                dynamic b = JS.floor(peak.x - a);
                dynamic c = JS.floor(peak.y);
                dynamic d = JS.floor(peak.x + a);
                dynamic e = JS.floor(peak.y);
                // Both ends must lie within the width, or the peak is not drawn.
                if (b >= 0 && b < canvas.Item1 && d >= 0 && d < canvas.Item1)
                {
                    ctx.strokeStyle = "white";
                    ctx.beginPath();
                    ctx.moveTo(b, c);
                    ctx.lineTo(d, e);
                    ctx.stroke();
                    ctx.strokeStyle = "black";
                    ctx.beginPath();
                    ctx.RAW_arc_fill(peak.x, peak.y, 2, 0, 2d * JS.PI);
                }
            });

            wavyPeaks.forEach((dynamic peak) =>
            {
                // About 1% of peaks per frame jump to a random row in [0, height-10). The rest
                // drift 0.1 down and wrap to the top.
                if (JS.random() < 0.01)
                {
                    peak.y = JS.floor(JS.random() * (canvas.Item2 - 10));
                }
                else
                {
                    peak.y += 0.1;
                    if (peak.y > canvas.Item2) peak.y = 0;
                }
            });
        }
    }
}
