/*
 * Draws one frame of a particle background: it fills the canvas black, moves each particle and
 * bounces it off the edges, then draws a white line from it to a shared moving point and a small
 * white dot at the particle. State lives in SweepingLasersState, so frameCount carries across
 * calls.
 */
namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        static void DrawParticleBackground(ref SweepingLasersState scene)
        {
            scene.ctx.fillStyle = "black";
            scene.ctx.fillRect(0d, 0d, scene.canvas.Item1, scene.canvas.Item2);
            for (int index = 0; index < scene.particleArray.length; index++)
            {
                dynamic particle = scene.particleArray[index];
                particle.x += particle.speedX;
                particle.y += particle.speedY;
                // The particle is not clamped, so it can sit just outside the canvas for a frame
                // while its reversed speed carries it back in.
                if (particle.x < 0 || particle.x > scene.canvas.Item1)
                {
                    particle.speedX *= -1;
                }
                if (particle.y < 0 || particle.y > scene.canvas.Item2)
                {
                    particle.speedY *= -1;
                }
                scene.ctx.strokeStyle = "white";
                scene.ctx.beginPath();
                scene.ctx.moveTo(particle.x, particle.y);
                // The target point moves on an ellipse around the centre, 20 wide and 10 tall. At
                // frameCount 0 it is at (width/2, height/2 + 10), and it takes about 628 frames to
                // go round once.
                scene.ctx.lineTo(scene.canvas.Item1 / 2 + StepBack.Helpers.JS.sin(scene.frameCount * 0.01) * 20d, scene.canvas.Item2 / 2 + StepBack.Helpers.JS.cos(scene.frameCount * 0.01) * 10d);
                scene.ctx.stroke();
                scene.ctx.fillStyle = "white";
                // The 2x2 square is centred on the particle.
                scene.ctx.fillRect(particle.x - 1, particle.y - 1, 2, 2);
            }
            scene.frameCount++;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SweepingLasersState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            public StepBack.Helpers.JsArray<dynamic> particleArray;
            public dynamic frameCount;
        }
    }
}
