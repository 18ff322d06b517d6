using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    /// <summary>
    /// Builds an idle particle at (x, y); it stays undrawn until the second loop in DrawCentreSpray marks it
    /// moving and resets its position.
    /// </summary>
    internal static dynamic CreateIdleParticle(int x, int y)
    {
        dynamic particle = JS.Object();
        particle.x = x;
        particle.y = y;
        particle.moving = false;
        return particle;
    }

    static void DrawCentreSpray(ref SceneBackgroundActions.CentreSprayState state)
    {
        state.animationFrame = (state.animationFrame)+ 1; // increment frame
        // Truncated to an integer, so a waveSpeed of 0.02 at frame 120 gives 2.4, stored as 2.
        state.waveOffset = Convert.ToInt32((state.animationFrame)* (state.waveSpeed));

        // Clear the background
        state.ctx.fillStyle = "black";
        state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

        // Update and render pixels with waterfall-like motion
        for(int i = 0; i < state.pixels.length; i++) {
            dynamic particle = state.pixels[i];
            if(particle.moving) {
                // Both axes share one wave phase, offset by 0.01 per index, so neighbouring
                // particles follow nearly the same path.
                particle.x = (particle.x)+ (JS.sin((state.animationFrame)* (state.waveSpeed)+ i * 0.01)* state.waveHeight);
                particle.y = (particle.y)+ (JS.cos((state.animationFrame)* (state.waveSpeed)+ i * 0.01)* state.waveHeight);

                // Allow the pixel to stay white to simulate the waterfall splashes
                state.ctx.fillStyle = "white";
                state.ctx.fillRect(particle.x, particle.y, 1, 1);
            }
        }

        // Randomly start idle pixels near the center
        for(int i = 0; i < state.pixels.length; i++) {
            dynamic particle = state.pixels[i];
            if(!particle.moving) {
                // About 5% of idle particles start each frame; nothing ever sets moving back to
                // false.
                if(JS.random() < 0.05) {
                    particle.moving = true;
                    // Integer division by 2, then a jitter of -5 to +5 pixels.
                    particle.x = (state.canvas.Item1)/ 2 + (JS.random()* 10 - 5); // Random horizontal position near the center
                    particle.y = (state.canvas.Item2)/ 2 + (JS.random()* 10 - 5); // Slight vertical randomness
                }
            }
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class CentreSprayState
    {
        public dynamic animationFrame;
        public dynamic waveOffset;
        public dynamic waveSpeed;
        public Canvas ctx;
        public (int, int) canvas;
        public JsArray<dynamic> pixels;
        public dynamic waveHeight;
    }
}
