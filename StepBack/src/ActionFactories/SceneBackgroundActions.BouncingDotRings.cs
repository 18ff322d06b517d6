using System;
using MoonSharp.Interpreter;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{

    /// <summary>
    /// Per-frame step: clears the canvas, moves every shape, then draws a ring of 36 points around
    /// each via DrawPixel. Shapes are changed in place, so each call advances the animation.
    /// </summary>
    static void DrawBouncingRings(ref BouncingShapesState state)
    {

		state.ctx.fillStyle = state.black;
		state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
        for (int i = 0; i < state.shapes.length; i++)
        {
            dynamic s = state.shapes[i];


            s.x += s.speedX;
            s.y += s.speedY;

            // The speed flips only after the move, so a shape can sit up to one step past the edge
            // for a frame before heading back.
            if (s.x < 0 || s.x > state.canvas.Item1 - 1)
            {
                s.speedX *= -1;
            }
            if (s.y < 0 || s.y > state.canvas.Item2 - 1)
            {
                s.speedY *= -1;
            }
            // Ring radius is drawn anew per shape each frame, in [2, 7).
            double dist = JS.random() * 5 + 2;
            for (int j = 0; j < 360; j += 10)
            {

                // Step of 10 degrees gives 36 points; j = 0 sits straight above the shape because
                // y is reduced by cos.
                double angle = j * Math.PI / 180.0;
                double s1x = s.x + JS.sin(angle) * dist;
                double s1y = s.y - JS.cos(angle) * dist;

                DrawPixel(s1x, s1y, ref state);


            }
        }
    }
}
