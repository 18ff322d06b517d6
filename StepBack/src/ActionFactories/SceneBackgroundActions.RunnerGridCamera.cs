/*
 * Reads the runner's camera and motion state from the active run microprogram, and tops up each
 * enabled background layer with drifting particles. GetRunnerState falls back to fixed defaults
 * when no such program is active or reading it throws. UpdateGridCamera spawns particles over a
 * canvas padded by 100 on every side, placing one only where that layer's spatial grid accepts the
 * point.
 */
using MoonSharp.Interpreter.Interop;
using MoonSharp.Interpreter;
using System.Collections.Concurrent;

using StepBack.Helpers;

#pragma warning disable CS8618
#pragma warning disable CS8600
#pragma warning disable CS8625
#pragma warning disable CS8604
#pragma warning disable CS8622
#pragma warning disable CS8602
#pragma warning disable CS0219
#pragma warning disable CS8601

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        internal static (double camX, double camY, int virtualBoxSizeX, int virtualBoxSizeY, bool inDash, double velocityY, double pushY, (bool holdingJump, int tempNoGravity, double velocityX)) GetRunnerState()
        {
            try
            {
                var mp = Assets.Microprograms.Interaction.RunnerCommon.mpRef;
                if (mp != null && mp is Assets.Microprograms.Interaction.MP_OmegaRun omega)
                {
                    // The last three values travel as a nested tuple inside the outer one.
                    return (omega.camX, omega.camY, omega.virtualBoxSizeX, omega.virtualBoxSizeY, omega.inDash, omega.velocityY, omega.pushY, (omega.canUseAltAction, omega.tempNoGravity, omega.velocityX));
                }
            }
            catch { }
            // Fallback: camera at origin, a 100 by 100 box, no dash and no motion.
            return (0, 0, 100, 100, false, 0, 0, (false, 0, 0));
        }
        static void UpdateGridCamera(ref SceneBackground bg)
        {
            for (int i = 0; i < bg.layers.length; i++)
            {
                dynamic layer = bg.layers[i];
                if (!layer.enabled) continue;
                var grid = bg.spatialGrids[i];
                // With cw 800 and ch 600, the area is 1000 × 800 = 800000, so a density of 0.001
                // targets 800 particles.
                double canvasArea = (bg.cw + 200.0) * (bg.ch + 200.0); // buffered
                int targetCount = (int)(canvasArea * layer.baseDensity);

                int spawnTries = 0;
                // Allowing three tries per target particle stops a crowded grid from looping
                // forever.
                int maxTries = targetCount * 3;
                while (layer.particles.length < targetCount && spawnTries < maxTries)
                {
                    spawnTries++;
                    // The point falls between -100 and cw+100, matching the padded area.
                    double rx = (JS.random() * (bg.cw + 200) - 100);
                    double ry = (JS.random() * (bg.ch + 200) - 100);

                    if (grid.CanPlace(rx, ry))
                    {
                        var p = new CameraParticle
                        {
                            offsetX = rx,
                            offsetY = ry,
                            layerIndex = i,
                            age = 0,
                            driftX = (JS.random() - 0.5) * 0.05,
                            driftY = (JS.random() - 0.5) * 0.05
                        };
                        layer.particles.push(p);
                        // The point is registered in the grid so later CanPlace checks see it.
                        grid.Add(p, rx, ry);
                    }
                }
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SceneBackground
        {
            public JsArray<dynamic> layers;
            public dynamic spatialGrids;
            public dynamic cw;
            public dynamic ch;
        }
    }
}
