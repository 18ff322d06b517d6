/*
 * Draws one animation frame over a black background: each wave in the shared WaveScene moves right
 * by its speed and wraps past the right edge, then gets a white stroke and a few sparkle dots.
 */
using StepBack.Helpers;
namespace StepBack.ActionFactories;
internal partial class SceneBackgroundActions
{
    static void DrawWaves(ref WaveScene dm)
    {
        dm.ctx.fillStyle = "black";
        dm.ctx.fillRect(
            0,0,
            dm.canvas.Item1,dm.canvas.Item2
        );
        for (var i = 0; i < dm.waves.length; i++)
        {
            var w = dm.waves[i];
            w.x += w.speed;
            // Wraps to just left of the canvas, at mid-height plus or minus up to 20 pixels.
            if (w.x > dm.canvas.Item1)
            {
                w.x = -10;
                w.y = dm.canvas.Item2 / 2 + JS.sin(i * 0.1 + JS.now() * 0.01) * 20;
            }
            dm.ctx.strokeStyle = "white";
            dm.ctx.lineWidth = 1;
            dm.ctx.beginPath();
            dm.ctx.moveTo(w.x, w.y);
            // The end is mirrored vertically: a wave at y=100 on a 400-high canvas ends near
            // y=300.
            dm.ctx.lineTo(w.x + JS.sin(i * 0.1 + JS.now() * 0.01) * (w.amplitude / 10), dm.canvas.Item2 - (w.y + JS.cos(i * 0.1 + JS.now() * 0.01) * 5));
            dm.ctx.stroke();
            // Floored random times 5 sets this wave's dot count; each dot lands within 5 pixels of
            // the stroke's end.
            var count = JS.floor(JS.random() * 5);
            for (var j = 0; j < count; j++)
            {
                var px = w.x + JS.sin(i * 0.1 + JS.now() * 0.01) * (w.amplitude / 10) + JS.cos(JS.now() * 0.01 + j * 0.05) * 5;
                var py = dm.canvas.Item2 - (w.y + JS.cos(i * 0.1 + JS.now() * 0.01) * 5) + JS.sin(JS.now() * 0.01 + j * 0.05) * 5;
                dm.ctx.fillStyle = "white";
                dm.ctx.fillRect(
                    px,
                    py,
                    2,
                    2
                );
            }
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class WaveScene
    {
        public Canvas ctx;
        public (int, int) canvas;
        public JsArray<dynamic> waves;
    }
}
