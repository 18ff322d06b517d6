/*
 * Draws one frame of one of four animated canvas backgrounds: bouncing dots, a rotating projection
 * of a four-dimensional grid, random line bursts, or a sine wave over a dense pixel pattern. Each
 * mng_bg overload takes its effect's state object, clears the canvas to black and draws in white.
 * The dots, grid and wave overloads also advance fields on that state, so repeated calls animate
 * the effect. The fractal overload changes no state, so each call draws a new random frame.
 */
using Math = System.Math;
using System;
using StepBack.Helpers;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// Each dot is stroked as a radius-2 circle outline, then moved by its velocity. The edge
        /// test runs after the move, so a dot can sit one step outside before turning back. For
        /// example, with width 800, x 799 and dx 3, x becomes 802, dx becomes -3, and the next
        /// frame puts the dot back at 799.
        /// </summary>
        static void mng_bg(ref SceneBackgroundActions.BouncingDotsState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            // The count comes from x, so y, dx and dy need at least as many entries.
            for (int i = 0; i < a.x.length; i++)
            {
                a.ctx.beginPath();
                // An end angle of 360 degrees in radians (2π) gives a full circle.
                a.ctx.RAW_arc_stroke(
                    a.x[i],
                    a.y[i],
                    2,
                    0,
                    (360d) * Math.PI / 180);
                a.ctx.strokeStyle = "white";
                a.ctx.stroke();
                a.x[i] += a.dx[i];
 a.y[i] += a.dy[i];
                if (a.x[i] > a.canvas.Item1 || a.x[i] < 0) {
                    a.dx[i] *= -1;
                }

                if (a.y[i] > a.canvas.Item2 || a.y[i] < 0) {
                    a.dy[i] *= -1;
                }
            }
        }

        /// <summary>
        /// Visits all 14,641 points of an 11×11×11×11 integer grid. Screen x mixes i and l, and
        /// screen y mixes j and k, by the current angle. Both are scaled by 5 pixels and centred.
        /// At angle 0, screenX is i*5 plus half the width, so points span 25 pixels either side of
        /// centre.
        /// </summary>
        static void mng_bg(ref SceneBackgroundActions.HypercubeState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int i = -5; i <= 5; i++)
            {
                for (int j = -5; j <= 5; j++)
                {
                    for (int k = -5; k <= 5; k++)
                    {
                        for (int l = -5; l <= 5; l++)
                        {
                            // Compute projected screen position of 4D point
                            int screenX = (int)Math.Floor(((i * cos(a.angle) - l * sin(a.angle)) * 5) + a.canvas.Item1 / 2);
                            int screenY = (int)Math.Floor(((j * cos(a.angle) - k * sin(a.angle)) * 5) + a.canvas.Item2 / 2);

                            // Projected points that land off the canvas are skipped.
                            if (screenX >= 0 && screenX < a.canvas.Item1 && screenY >= 0 && screenY < a.canvas.Item2)
                            {
                                a.ctx.fillStyle = "white";
                                a.ctx.fillRect(screenX, screenY, 1, 1);
                            }
                        }
                    }
                }
            }

            // Advancing the angle by 0.01 radians each call rotates the grid.
            a.angle += 0.01;
        }

        /// <summary>
        /// With angle coordinates aside, the first pass draws one line per canvas column. Each line
        /// runs from a random start to 0.1*i pixels lower. The start range shrinks as i grows, so
        /// the end x stays inside the width.
        /// </summary>
        static void mng_bg(ref SceneBackgroundActions.FractalState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int i = 0; i < a.canvas.Item1; i++)
            {
                int x1 = (int)(random() * (a.canvas.Item1 - i));
                int y1 = (int)(random() * (a.canvas.Item2 - i * 0.05));
                int x2 = i + x1;
                double y2 = y1 + i * 0.1;

                a.ctx.beginPath();
                a.ctx.moveTo(x1, y1);
                a.ctx.lineTo(x2, y2);
                a.ctx.strokeStyle = "white";
                a.ctx.lineWidth = 1;
                a.ctx.stroke();

                // This loop runs while j < 0.05*i, so i = 100 gives 5 iterations. Each one draws a
                // radius-1 arc at a random offset right of and below the line's end.
                for (int j = 0; j < i * 0.05; j++)
                {
                    int pointX = (int)(random() * (a.canvas.Item1 - x2));
                    int pointY = (int)(random() * (a.canvas.Item2 - y2));

                    a.ctx.beginPath();
                    a.ctx.RAW_arc_fill(
                        pointX + x2, 
                         pointY + y2,
                        1,
                        0,
                        (360d) * Math.PI / 180,
                        false);
                    a.ctx.fillStyle = "white";
                }
            }

            // The second pass repeats the line drawing at width 2, without the arcs.
            for (int i = 0; i < a.canvas.Item1; i++)
            {
                int x1 = (int)(random() * (a.canvas.Item1 - i));
                int y1 = (int)(random() * (a.canvas.Item2 - i * 0.05));
                int x2 = i + x1;
                double y2 = y1 + i * 0.1;

                a.ctx.beginPath();
                a.ctx.moveTo(x1, y1);
                a.ctx.lineTo(x2, y2);
                a.ctx.strokeStyle = "white";
                a.ctx.lineWidth = 2;
                a.ctx.stroke();
            }
        }

        /// <summary>
        /// The wave has a baseline and amplitude of half the height and a period of 20π pixels. For
        /// example, at i 0 and offset 0, the point sits at half the height.
        /// </summary>
        static void mng_bg(ref SceneBackgroundActions.WavesState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int i = 0; i < a.canvas.Item1; i++)
            {
                double waveY = sin(i / 10d + a.waveOffset) * (a.canvas.Item2 / 2) + a.canvas.Item2 / 2;
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(i, waveY, 1, 1);
            }

            // Every pixel is tested, and pixels where the two sine terms differ by more than 0.1
            // are painted.
            for (int y = 0; y < a.canvas.Item2; y++)
            {
                for (int x = 0; x < a.canvas.Item1; x++)
                {
                    if (abs(sin((x + a.bubbleX) / (a.bubbleSize * 2))
                            - sin(y / (a.bubbleSize * 2))) > 0.1)
                    {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }

            a.waveOffset += a.xSpeed;
            a.bubbleX += a.xSpeed;
            // xSpeed reverses when the bubble's edge reaches either side of the canvas. This turns
            // both the bubble and the wave's drift.
            if (a.bubbleX + a.bubbleSize >= a.canvas.Item1 || a.bubbleX - a.bubbleSize <= 0)
            {
                a.xSpeed *= -1;
            }

            a.bubbleY += a.ySpeed;
        }





        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BouncingDotsState
        {
            public Canvas ctx;
            /// <summary>
            /// Canvas width and height in pixels.
            /// </summary>
            public (int, int) canvas;
            public JsArray<dynamic> x;
            public dynamic y;
            public dynamic dx;
            public dynamic dy;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class FractalState
        {
            public Canvas ctx;
            public (int, int) canvas;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class HypercubeState
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Rotation in radians.
            /// </summary>
            public dynamic angle;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class WavesState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic waveOffset;
            public dynamic bubbleX;
            public dynamic bubbleSize;
            /// <summary>
            /// Shared by the wave phase and the bubble's horizontal motion. Its sign flips at the
            /// canvas edges.
            /// </summary>
            public dynamic xSpeed;
            public dynamic bubbleY;
            public dynamic ySpeed;
        }
    }
}
