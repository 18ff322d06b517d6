/*
 * Scene-background painters that each draw through a dynamic state object `a` holding a canvas
 * context, the canvas size tuple, offsets and points. Each one starts by filling the whole canvas
 * black. DrawGround advances `a.x` on every call, so repeated calls scroll its white sine wave.
 * DrawSphereBack wobbles the stored points by the engine frame count.
 */
using System;
using StepBack.Game;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{

    private static void DrawGround(ref dynamic a) {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        a.ctx.fillStyle = "white";
        for (var i = 0; i < 119; i++) {
            // The wave has amplitude 10 around the baseline `a.y`, with `a.x` as its phase.
            var y = JS.sin(i + a.x) * 10 + a.y;
            a.ctx.beginPath();
            a.ctx.moveTo(i, y);
            a.ctx.lineTo(i + 1, JS.sin(i + 1 + a.x) * 10 + a.y);
            a.ctx.stroke();
            // The dot column slants 2 pixels down per step to the right and is clipped to the
            // canvas width.
            for (var j = -5; j <= 5; j++) {
                var px = i + j;
                if (px >= 0 && px < a.canvas.Item1) {
                    a.ctx.fillRect(px, y + j * 2, 1, 1);
                }
            }
        }

        // This phase step per call makes the wave drift.
        a.x += 0.05;
        for (var i = -10; i <= 10; i++) {
            // Both x and y move with `i`, giving a 21-pixel diagonal from (50, height−20+a.y) to
            // (70, height+a.y).
            var h = (a.canvas.Item2 - 10) + a.y + i;
            a.ctx.fillRect(60 + i, h, 1, 1);
        }
    }


    private static void DrawPoint(double x, double y, ref dynamic a) {
        a.ctx.beginPath();
        // Point coordinates are scaled by `a.resolution` when drawn.
        a.ctx.RAW_arc_fill(x * a.resolution, y * a.resolution, 1, 0, Math.PI * 2);
        a.ctx.fillStyle = "White";
        a.ctx.fill();
    }

    private static void DrawSphereBack(ref dynamic a) {
        a.ctx.fillStyle = "Black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        // Integer division by 5 makes the wobble phase change only every fifth frame.
        long frame = GameEngine.Frame / 5;
        for (var i = 0; i < a.points.length; i++) {
            var point = a.points[i];
            var x = JS.floor(point.x + JS.sin(frame + i * 0.01) * 2);
            var y = JS.floor(point.y + JS.cos(frame + i * 0.01) * 2);
            // The bounds test uses the unscaled 119×58 grid.
            if ((x >= 0 && x < 119 && y >= 0 && y < 58)) {
                DrawPoint((double)x, (double)y, ref a);
            }
        }
    }

    private static void DrawRandomPoint(int x, int y, ref dynamic a) {
        a.ctx.fillStyle = "white";
        a.ctx.fillRect(x, y, 1, 1);
    }

    private static void GenerateRandomFilterNoise(ref dynamic a) {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
    }

}
