/*
 * Renders one frame of falling, swaying white lines on a black canvas: each stored point moves
 * down by the speed, is dropped once past the bottom, and is joined to its predecessor by a stroke
 * offset by a time-based sine sway.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static void DrawFallingWaves(ref SceneBackgroundActions.FallingWavesState scene)
    {
        scene.ctx.fillStyle = "black";
        scene.ctx.fillRect(0.0, 0.0, scene.canvas.Item1, scene.canvas.Item2);
        // Walks backwards so that splicing out index i only shifts entries already visited this
        // frame.
        for (int i = Convert.ToInt32(scene.waves.length) - 1; i >= 0; i--)
        {
            dynamic obj = scene.waves[i];
            obj.y += scene.speed;
            if (obj.y > scene.canvas.Item2)
            {
                scene.waves.splice(Convert.ToInt32(i), 1, Array.Empty<object>());
            }

            scene.ctx.strokeStyle = "white";
            scene.ctx.lineWidth = 2.0;
            scene.ctx.beginPath();
            // The sway depends on both index and time, so neighbouring points differ in phase by
            // 0.1 radians.
            double sway = Helpers.JS.sin(i / 10.0 + Helpers.JS.now() * scene.speed);
            scene.ctx.moveTo(obj.x, obj.y - sway);
            if (i > 0)
            {
                dynamic obj2 = scene.waves[Convert.ToInt32(i) - 1];
                double prevSway = Helpers.JS.sin((i - 1) / 10.0 + Helpers.JS.now() * scene.speed);
                scene.ctx.lineTo(obj2.x, obj2.y - prevSway);
            }
            else
            {
                // The first point has no predecessor, so its line is anchored to the bottom-left
                // corner.
                scene.ctx.lineTo(0.0, scene.canvas.Item2);
            }

            scene.ctx.stroke();
            scene.ctx.fillStyle = "white";
            scene.ctx.fillRect(obj.x, obj.y - sway, 2, 2);
            if (obj.y < 0 && i == 0)
            {
                scene.waves[0].y = scene.canvas.Item2;
            }
        }
    }
}
