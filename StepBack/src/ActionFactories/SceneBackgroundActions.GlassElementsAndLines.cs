/*
 * Helpers that draw three animated backgrounds on a canvas: moving square-like outlines, swaying
 * coloured vertical lines with specks, and a dithered wave column. Each helper draws a single
 * frame and takes its own state object, whose `canvas` tuple holds width in Item1 and height in
 * Item2. The glass and line helpers first paint the whole canvas black and then store updated
 * positions back into their state, so calling them once per frame makes the picture move.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    /// <summary>
    /// Creates actions to determine the background of a scene, like a program canvas.
    /// </summary>
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Builds an element whose field names match what DrawElements reads back, so the two must
        /// stay in step.
        /// </summary>
        internal static dynamic CreateElement(double x, double y, double speedX, double speedY, double radius, double size, double angle)
        {
            dynamic obj = JS.Object();
            obj.x = x;
            obj.y = y;
            obj.speedX = speedX;
            obj.speedY = speedY;
            obj.radius = radius;
            obj.size = size;
            obj.angle = angle;
            return obj;
        }

        static void DrawElement(double x, double y, double speedX, double speedY, double radius, double size, double angle, ref GlassExplosionState a)
        {
            a.ctx.strokeStyle = "white";
            a.ctx.lineWidth = size;

            // Draws one stroke per step from -size to size; size 2 gives five strokes at radius-2
            // through radius+2, size 1.5 gives four, and a negative size draws nothing.
            for (double i = -size; i <= size; i++)
            {
                double startX = x + JS.cos(angle) * (radius + i);
                double startY = y + JS.sin(angle) * (radius + i);
                // The end point uses the angle plus a quarter turn, so each stroke joins two
                // points at the same distance from (x, y).
                double endX = x + JS.cos(angle + Math.PI / 2) * (radius + i);
                double endY = y + JS.sin(angle + Math.PI / 2) * (radius + i);

                a.ctx.beginPath();
                a.ctx.moveTo(startX, startY);
                a.ctx.lineTo(endX, endY);
                a.ctx.stroke();
            }
        }

        static void DrawElements(ref GlassExplosionState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int i = 0; i < a.elements.length; i++)
            {
                dynamic element = a.elements[i];

                var elX = element.x;
                var elY = element.y;

                // Each element moves by its speed before it is drawn, and the new position is
                // written back below so the next frame continues from it.
                elX += element.speedX;
                elY += element.speedY;

                double n = elX;
                double r = elY;

                double speedX = element.speedX;
                double speedY = element.speedY;

                double radius = element.radius;
                double size = element.size;
                double angle = element.angle;

                DrawElement(n, r, speedX, speedY, radius, size, angle, ref a);

                a.elements[i].x = elX;
                a.elements[i].y = elY;
            }
        }

        static void DrawLines(ref SwayingLinesState a)
        {
            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int i = 0; i < a.numLines; i++)
            {
                double newX = a.lineX[i] + JS.sin(JS.now() * 0.0005 + i) * 2;
                double newY = a.lineY[i] + JS.cos(JS.now() * 0.0001 + i) * 2;

                a.lineX[i] = newX;
                a.lineY[i] = newY;

                // The bounds test uses the nudged value, and a line that leaves the canvas jumps
                // to a random position instead of bouncing back.
                if (newX < 0 || newX > a.canvas.Item1)
                {
                    a.lineX[i] = JS.random() * a.canvas.Item1;
                }
                if (newY < 0 || newY > a.canvas.Item2)
                {
                    a.lineY[i] = JS.random() * a.canvas.Item2;
                }

                // lineX, lineY and colors are indexed up to numLines - 1, so each needs at least
                // numLines entries.
                a.ctx.strokeStyle = a.colors[i];
                a.ctx.beginPath();
                a.ctx.moveTo(a.lineX[i], 0);
                a.ctx.lineTo(a.lineX[i], a.canvas.Item2);
                a.ctx.lineWidth = JS.floor(JS.random() * 5) + 1;
                a.ctx.stroke();

                // Ten 2-by-2 specks per line sit within the bottom 20 pixels and sway around the
                // line's x position.
                for (int j = 0; j < 10; j++)
                {
                    double particleX = a.lineX[i] + JS.sin(JS.now() * 0.01 + i + j) * 5;
                    double particleY = a.canvas.Item2 - JS.floor(JS.random() * 20);

                    a.ctx.fillStyle = a.colors[i];
                    a.ctx.fillRect(particleX, particleY, 2, 2);
                }
            }
        }

        static void DrawWave(int x, int frameCount, ref ColumnWaveState a)
        {
            for (int i = -5; i <= 5; i++)
            {
                // All eleven samples are drawn in the same column x and differ only through i *
                // waveSpeed.
                double waveY = JS.sin((x + i * a.waveSpeed) / 2.0) * a.waveHeight;

                int ditherValue = (int)Math.Abs(waveY * 8);
                // The threshold comes from an 8-by-8 tile of the matrix, chosen by column and
                // frame, so x and frameCount must not be negative; for example, waveY 0.6 gives
                // ditherValue 4, which turns white only against a threshold below 4.
                int thresholdValue = a.ditheringMatrix[x % 8, frameCount % 8];
                a.ctx.fillStyle = ditherValue > thresholdValue ? "white" : "black";

                // Integer halving puts the centre row at 50 for a height of 101.
                a.ctx.fillRect(x, a.canvas.Item2 / 2 + (int)waveY, 1, 1);
            }
        }



        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class GlassExplosionState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public JsArray<dynamic> elements;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SwayingLinesState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic numLines;
            public dynamic lineX;
            public dynamic lineY;
            public dynamic colors;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class ColumnWaveState
        {
            public dynamic waveSpeed;
            public dynamic waveHeight;
            public dynamic ditheringMatrix;
            public Canvas ctx;
            public (int, int) canvas;
        }
    }
}
