using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions
{
    static void DrawStarfield(ref StarfieldState state)
    {
        state.ctx.fillStyle = "black";
        state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

        // Iterates from the end so that splicing out index i shifts only points already visited.
        for (var i = state.points.length - 1; i >= 0; i--)
        {
            dynamic p = state.points[Convert.ToInt32(i)];

            state.ctx.fillStyle = "white";
            // Drawn at the position from before this frame's move.
            state.ctx.fillRect((int)p.x, (int)p.y, 1, 1);

            p.x += p.vx;
            p.y += p.vy;

            // Collision with left or right edge: flip velocity
            if (p.x < 0 || p.x > state.canvas.Item1 - 1) p.vx = -p.vx;
            // Collision with top or bottom edge: flip velocity
            if (p.y < 0 || p.y > state.canvas.Item2 - 1) p.vy = -p.vy;

            // Remove points which reach the top edge.
            if (p.y < 0.1) state.points.splice(Convert.ToInt32(i), 1);
        }

        // Add 10 more points along the bottom edge of the screen.
        for (var i = 0; i < 10; i++)
        {
            dynamic point = JS.Object();
            point.x = JS.random() * state.canvas.Item1;
            // Spawns within 0.1 of the bottom row; a height of 600 gives y between 598.9 and
            // 599.1.
            point.y = state.canvas.Item2 - 1 + (JS.random() * 2 - 1) * 0.1;
            point.vx = JS.random() * 2 - 1;
            // The range is -1 to 1, so some new points head downward first and bounce off the
            // bottom.
            point.vy = -(JS.random() * 2 - 1);

            state.points.push(point);
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal struct StarfieldState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public JsArray<dynamic> points;
    }
}
