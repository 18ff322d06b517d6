/*
 * Redraws a frame on a black background in which each stored point draws a line to the next point
 * and creeps half a unit toward it. The last point instead heads for the middle of the canvas's
 * right edge. Points that come within one unit of their target are removed, and random points are
 * added while the count is below the canvas width.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions
{
    /// <summary>
    /// Mutates scene.points in place, so each call advances the animation by one step as well as
    /// drawing it.
    /// </summary>
    static void DrawLinkedPoints(ref SpiderYoyoState scene)
    {
        scene.ctx.fillStyle = "black";
        scene.ctx.fillRect(0, 0, scene.canvas.Item1, scene.canvas.Item2);
        for (var i = 0; i < scene.points.length; i++) {
            var p1 = scene.points[i][0];
            var p2 = scene.points[i][1];
            if (i + 1 < scene.points.length) {
                var p1b = scene.points[(i + 1)][0];
                var p2b = scene.points[(i + 1)][1];
                DrawLine((double)p1, (double)p2, (double)p1b, (double)p2b, ref scene);
                // A unit vector toward the next point is scaled by 0.5. For example, from (0,0) to
                // (3,4) gives d=5 and a step of (0.3,0.4).
                var p1c3 = p1b - p1;
                var p2c3 = p2b - p2;
                if (p1c3 != 0 || p2c3 != 0) {
                    var d = JS.sqrt((p1c3 * p1c3) + (p2c3 * p2c3));
                    var p1c4 = p1c3 / d;
                    var p2c4 = p2c3 / d;
                    scene.points[i][0] += (p1c4 * 0.5);
                    scene.points[i][1] += (p2c4 * 0.5);
                    if (JS.abs(scene.points[i][0] - p1b) < 1 && JS.abs(scene.points[i][1] - p2b) < 1) {
                        // Removing the point shifts the next one into index i, and the decrement
                        // makes the loop revisit that index.
                        scene.points.splice(i, 1);
                        i--;
                    }
                }
            } else {
                // The last point's target is (canvas width, half the canvas height).
                var p1d = scene.canvas.Item1;
                var p1e = scene.canvas.Item2 / 2;
                if (scene.points[i][0] < p1d) {
                    scene.points[i][0] += 1;
                }
                if (JS.abs(scene.points[i][0] - p1d) < 1 && JS.abs(scene.points[i][1] - p1e) < 1) {
                    scene.points.splice(i, 1);
                    i--;
                } else {
                    // p1 and p2 were read before the x increment, so the line starts where the
                    // point was at the start of this frame.
                    DrawLine((double)p1, (double)p2, p1d, p1e, ref scene);
                    var p1f2 = p1d - p1;
                    var p2i = p1e - p2;
                    if (p1f2 != 0 || p2i != 0) {
                        var d5 = JS.sqrt((p1f2 * p1f2) + (p2i * p2i));
                        var p1f3 = p1f2 / d5;
                        var p2j = p2i / d5;
                        var p1g = scene.points[i][0];
                        scene.points[i][0] = p1g + ((p1f3 * 0.5));
                        var p1h = scene.points[i][1];
                        scene.points[i][1] = p1h + ((p2j * 0.5));
                    }
                }
            }
            // Checked on every iteration, so AddRandomPoint can run several times in one frame.
            if (scene.points.length < scene.canvas.Item1) {
                AddRandomPoint(ref scene);
            }
        }
    }
}
