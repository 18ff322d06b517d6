/*
 * Draws one frame of a particle background: the canvas is cleared to black, each particle moves
 * and bounces vertically, then is drawn as a white dot with short strokes, and vertical lines are
 * drawn every 5 pixels on top.
 */
using System;
using System.Dynamic;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        
        private static void DrawParticleBackground(ref FirelinesState scene)
        {
            scene.ctx.fillStyle = "black";
			scene.ctx.fillRect(0, 0, scene.canvas.Item1, scene.canvas.Item2);

			for (var i = 0; i < scene.particles.length; i++)
			{
				dynamic particle = scene.particles[i];
				if (particle.y > scene.canvas.Item2)
				{
					// Flipping speedY bounces the particle without clamping it, so it can stay
					// past the edge for a frame.
					particle.speedY *= -1;
				}
				else if (particle.y < 0)
				{
					particle.speedY *= -1;
				}

				// Only horizontal motion is scaled by xSpeed.
				particle.x += particle.speedX * scene.xSpeed;
				particle.y += particle.speedY;

				scene.ctx.fillStyle = "white";
				scene.ctx.beginPath();
				scene.ctx.RAW_arc_fill(particle.x, particle.y, 3, 0, Math.PI * 2);
				for (int m = -5; m <= 5; m++)
				{
					var e = particle.y + m;
					if (e > 0 && e < scene.canvas.Item2)
					{
						scene.ctx.beginPath();
						scene.ctx.moveTo(particle.x, e);
						scene.ctx.lineTo(particle.x + JS.sin(e / 10), e);
						scene.ctx.stroke();
					}
				}

			}

			for (int i = 0; i < scene.canvas.Item1; i += 5)
			{
				int x = i;
				scene.ctx.beginPath();
				scene.ctx.moveTo(x, 0);
				// x is an int, so x / 20 is integer division: x = 25 gives sin(1), about a 0.84
				// pixel slant.
				scene.ctx.lineTo(x + JS.sin(x / 20), scene.canvas.Item2);
				scene.ctx.stroke();
			}
		
        }
	}
}
