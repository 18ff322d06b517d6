/*
 * Draws one frame of a dot background: the canvas is cleared to black, each live particle is
 * moved, its vertical speed grows by waveSpeed, and it is drawn in white. ParticleShowerState
 * carries the canvas, the particle list and the frame counter from one call to the next.
 */
using StepBack.Helpers;
using System;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    static void UpdateBackground(ref ParticleShowerState state)
    {
        state.ctx.fillStyle = "black";
        state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
        state.ctx.fillStyle = "white";
        // Survivors are copied into a fresh array that replaces particles, so dead dots drop out
        // without in-place removal.
        var arr = JS.Array();
        for (var i = 0; i < state.particles.length; i++)
        {
            dynamic p = state.particles[i];
            if (p.alive)
            {
                p.x += p.speedX;
                p.y += p.speedY;
                p.speedY += state.waveSpeed;
                state.ctx.beginPath();
                state.ctx.RAW_arc_fill(p.x, p.y, p.size, 0, Math.PI * 2);
                // The bounds check runs after drawing, so a dot is still painted on the frame it
                // leaves the canvas.
                if (p.x > state.canvas.Item1 || p.x < 0 || p.y > state.canvas.Item2 || p.y < 0) p.alive = false;
                if (p.alive) arr.push(p);
            }
        }
        state.particles = arr;
        // One dot is added at a random point inside the canvas when frameCount is a multiple of
        // 10, for example 0, 10 or 20.
        if (state.frameCount % 10 == 0) state.particles.push(EM1(JS.random() * state.canvas.Item1, JS.random() * state.canvas.Item2));
        state.frameCount++;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class ParticleShowerState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public JsArray<dynamic> particles;
        public dynamic waveSpeed;
        public dynamic frameCount;
    }
}
