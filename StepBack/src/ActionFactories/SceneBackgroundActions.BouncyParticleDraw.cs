/*
 * Draws one animation frame of bouncing particles. The canvas is cleared to black, then each
 * particle is moved by its speed, bounced off the canvas edges and passed to PullTowards with
 * every later particle. It is then filled as a circle. BouncyParticlesState supplies the canvas
 * size used for both clearing and bouncing.
 */
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using StepBack.Helpers;
using SixLabors.Fonts;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Formats.Jpeg;
using Image = SixLabors.ImageSharp.Image;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Only the circle radius is multiplied by scale; positions and speeds stay in canvas
        /// units.
        /// </summary>
        private static void DrawParticles(JsArray<object> particles, StepBack.Helpers.Canvas ctx, string color, [Optional, DefaultParameterValue(1d)] double scale, ref BouncyParticlesState scene)
        {
            ctx.fillStyle = "black";
            ctx.fillRect(0, 0, scene.canvas.Item1, scene.canvas.Item2);
            for (int i = 0; i < particles.length; i++)
            {
                dynamic p = particles[i];
                p.x += p.speedX;
                p.y += p.speedY;

                // The bounds test runs after the move, and the position is not clamped, so an
                // escaped particle turns back on later frames.
                if (p.x < 0 || p.x > scene.canvas.Item1)
                {
                    p.speedX *= -1;
                }

                if (p.y < 0 || p.y > scene.canvas.Item2)
                {
                    p.speedY *= -1;
                }
                // Starting at i + 1 visits each pair once, while particle i has already moved and
                // later particles have not.
                for (int j = i + 1; j < particles.length; j++)
                {
                    PullTowards(p, particles[j]);
                }
                ctx.fillStyle = color;
                ctx.RAW_arc_fill(p.x, p.y, p.size * scale, 0, 2 * Math.PI);
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BouncyParticlesState
        {
            /// <summary>
            /// Canvas width in Item1 and height in Item2.
            /// </summary>
            public (int, int) canvas;
            public dynamic particles;
            public Canvas ctx;
            public dynamic particles2;
            public dynamic ctx2;
        }
    }
}
