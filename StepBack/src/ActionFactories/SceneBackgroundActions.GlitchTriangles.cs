/*
 * Renders one frame: clears the canvas to black, then, for each wavy element, draws a dithered
 * triangle widening downward from its position and moves the element, bouncing it off the canvas
 * edges.
 */
using System;
using System.ComponentModel.Design;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void DrawWavyBackground(ref SceneBackgroundActions.GlitchTrianglesState state)
		{
			state.ctx.fillStyle = "black";
			state.ctx.fillRect(0.0, 0.0, (double)state.canvas.Item1, (double)state.canvas.Item2);
			for (int i = 0; i < state.wavyElements.length; i++)
			{
				dynamic element = state.wavyElements[i];
				for (int j = 1; j <= state.canvas.Item2 / 2; j++)
				{
					for (int k = -j; k <= j; k++)
					{
						int pixelX = (int)(element.x + k);
						int pixelY = (int)(element.y + j);
						// Fades from 1 at the center column to 0 at the triangle's edges, e.g.
						// j=4, k=2 gives 0.5.
						double intensity = 1.0 - Math.Abs((double)k) / (double)j;
						if (pixelX >= 0 && pixelX < state.canvas.Item1 && pixelY >= 0 && pixelY < state.canvas.Item2 && SceneBackgroundActions.IsDitherPixelOn(pixelX, pixelY, intensity, ref state))
						{
							state.ctx.RAW_pixel(pixelX, pixelY, 255);
						}
					}
				}
				element.x += element.speedX;
				// Only the speed flips here; the element keeps its out-of-range position and moves
				// back on later frames.
				if (element.x > state.canvas.Item1 || element.x < 0)
				{
					element.speedX *= -1;
				}
				element.y += element.speedY;
				if (element.y > state.canvas.Item2 || element.y < 0)
				{
					element.speedY *= -1;
				}
			}
		}
    }
}
