/*
 * Draws one frame of white one-pixel dots on a cleared black canvas, then moves each dot and
 * reverses its speed at fixed bounds.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    static void DrawWaves(ref SceneBackgroundActions.WaveState state)
    {
      state.ctx.fillStyle = "black";
      state.ctx.fillRect(0.0, 0.0, state.canvas.Item1, state.canvas.Item2);
      int index = 0;
      while (index < state.waves.length)
      {
        dynamic wave = state.waves[index];
        // The sine term only shifts where the dot is drawn, by up to 3 pixels either way; the
        // stored x is unchanged.
        dynamic drawX = wave.x + JS.sin(wave.y / 5) * 3;
        dynamic drawY = wave.y;
        state.ctx.fillStyle = "white";
        state.ctx.fillRect(JS.floor(drawX), JS.floor(drawY), 1, 1);
        wave.x += wave.speedX;
        wave.y += wave.speedY;
        // The check runs after the move, so a dot can be one step past 0 or 119 before it turns
        // back.
        if (wave.x < 0 || wave.x > 119)
          wave.speedX = -wave.speedX;
        if (wave.y < 0 || wave.y > 58)
          wave.speedY = -wave.speedY;
        ++index;
      }
    }
}
