/*
 * Each frame paints a black background and strokes a short white line for each wave object, then
 * moves every wave by its speed and reverses its direction at the canvas edges. The shared state
 * carries the drawing context, the canvas size and the waves. Drawing comes before movement, so
 * each frame shows the positions from the previous update.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions
{

    static void DrawWaves(ref FewSpazzingStarsState scene)
    {
        scene.ctx.fillStyle = "black";
        scene.ctx.fillRect(0, 0, scene.canvas.Item1, scene.canvas.Item2);
        for (var i = 0; i < scene.waves.length; i++)
        {
            var w = scene.waves[i];
            scene.ctx.beginPath();
            scene.ctx.moveTo(w.x, w.y);
            // The random bound is drawn anew on every check of the condition, so each line has an
            // unpredictable number of segments, at most nine.
            for (var j = 1; j <= JS.floor(JS.random() * 10); j++)
            {
                var y = w.y + JS.sin(w.x / scene.canvas.Item1 * JS.PI * 2 + j / 5) * w.amplitude;
                scene.ctx.lineTo(w.x + j, y);
            }
            scene.ctx.strokeStyle = "white";
            // Gives a random stroke width of 1, 2 or 3 for each line.
            scene.ctx.lineWidth = JS.floor(JS.random() * 3) + 1;
            scene.ctx.stroke();
        }

        for (var i = 0; i < scene.waves.length; i++)
        {
            var w = scene.waves[i];
            w.x += w.speedX;
            w.y += w.speedY;
            // Only the sign flips, so a wave can end up one step past the edge before it heads
            // back.
            if (w.x > scene.canvas.Item1 || w.x < 0)
            {
                w.speedX *= -1;
            }
            if (w.y > scene.canvas.Item2 || w.y < 0)
            {
                w.speedY *= -1;
            }
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal struct FewSpazzingStarsState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public JsArray<dynamic> waves;
    }
}
