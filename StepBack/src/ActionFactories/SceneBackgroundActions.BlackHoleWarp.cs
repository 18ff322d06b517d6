/*
 * Draws three animated canvas backgrounds, one frame per call: a shifting wave grid with projected
 * particles, a swirling black-hole pattern and a pulsing radial warp. Each routine takes its own
 * state by ref and first paints or clears the whole canvas. It then plots white pixels over it and
 * moves the state's angle on by 0.01 rad, so the next call draws the next frame. The canvas tuple
 * is read as width then height, and the angle field carries the animation from frame to frame.
 */
using StepBack.Helpers;
using System.Runtime.CompilerServices;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using static StepBack.Helpers.JS;
using System.Linq.Expressions;
namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Per frame: clears the canvas, advances angle 0.01 rad, plots the wave grid, then projects 100
        /// particles onto the canvas.
        /// </summary>
        private static void DrawMovingChecker(ref PointProjectionState a)
        {
            ClearCanvas(ref a);
            a.angle = a.angle + 0.01D;
            for (int i = 0; i < a.canvas.Item1; i++)
            {
                for (int j = 0; j < a.canvas.Item2; j++)
                {
                    // The product is positive in alternating blocks about 31 cells wide (half of
                    // 2π/0.1). This gives a checker that drifts diagonally as the angle grows.
                    double value = sin((double)i * 0.1D + a.angle) * cos((double)j * 0.1D + a.angle);
                    if (value > 0.0D)
                    {
                        DrawPoint(i, j, ref a);
                    }
                }
            }
            int num = 100;
            JsArray<object> jsArray = Array();
            if (jsArray.length == 0.0D)
            {
                for (int k = 0; k < num; k++)
                {
                    // Each coordinate is uniform in [-5, 5).
                    jsArray.push(CreatePoint(random() * 10.0D - 5.0D, random() * 10.0D - 5.0D, random() * 10.0D - 5.0D));
                }
            }
            for (int l = 0; l < num; l++)
            {
                dynamic dynamic = jsArray[l];
                // Perspective divide with the eye at z = 4, then centering. For example, a point
                // with x = 1 and z = 2 scales by 4/2 = 2 and lands 2 cells right of the canvas
                // middle.
                double value2 = (double)(dynamic.x * (4 / (4 - dynamic.z)) + a.canvas.Item1 / 2);
                double value3 = (double)(dynamic.y * (4 / (4 - dynamic.z)) + a.canvas.Item2 / 2);
                int num2 = (int)floor(value2);
                int num3 = (int)floor(value3);
                // Projected points outside the canvas are dropped, since DrawPoint is called with
                // in-range cells only.
                if (num2 >= 0 && num2 < a.canvas.Item1 && num3 >= 0 && num3 < a.canvas.Item2)
                {
                    DrawPoint(num2, num3, ref a);
                }
            }
        }

        private static void DrawBlackHole(ref BlackHoleState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0.0D, 0.0D, a.canvas.Item1, a.canvas.Item2);
            for (int i = 0; i < a.canvas.Item1; i++)
            {
                for (int j = 0; j < a.canvas.Item2; j++)
                {
                    // This is the distance from the canvas center. Added to radius, it sets both
                    // the twist frequency and the displacement size, so pixels farther from the
                    // center swirl harder.
                    double num = sqrt((i - a.canvas.Item1 / 2.0D) * (i - a.canvas.Item1 / 2.0D) + (j - a.canvas.Item2 / 2.0D) * (j - a.canvas.Item2 / 2.0D));
                    double radians = a.angle + atan2((double)j - (double)a.canvas.Item2 / 2.0D, (double)i - (double)a.canvas.Item1 / 2.0D);
                    double num2 = a.radius + num;
                    double x = (double)i + cos(num2 * sin(radians)) * (num2 + num) + (j - (double)a.canvas.Item2 / 2.0D);
                    double y = (double)j + sin(num2 * sin(radians)) * (num2 + num) + (i - (double)a.canvas.Item1 / 2.0D);
                    a.ctx.fillStyle = "white";
                    // Pixels are plotted without a bounds check, unlike in the other two routines.
                    a.ctx.fillRect((int)x, (int)y, 1.0, 1.0);
                }
            }
            a.angle = a.angle + 0.01D;
        }

        private static void DrawRadialWarp(ref RadialWarpState a)
        {
            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0.0D, 0.0D, a.canvas.Item1, a.canvas.Item2);
            for (int i = 0; i < a.canvas.Item1; i++)
            {
                for (int j = 0; j < a.canvas.Item2; j++)
                {
                    double value = sqrt(pow(i - a.canvas.Item1 / 2, 2.0D) + pow(j - a.canvas.Item2 / 2, 2.0D));
                    double value2 = atan2((double)(j - a.canvas.Item2 / 2), (double)(i - a.canvas.Item1 / 2));
                    // The displacement length swings between 20 and 40, with three lobes around
                    // the center. At angle 0, a pixel straight right of center moves 30 cells
                    // further right.
                    double radius = sin(value2 * 3.0D + a.angle) * 10.0D + 30.0D;

                    int num = (int)floor(i + radius * cos(value2));
                    int num2 = (int)floor(j + radius * sin(value2));
                    // Shifted pixels that leave the canvas are skipped.
                    if (num >= 0 && num < a.canvas.Item1 && num2 >= 0 && num2 < a.canvas.Item2)
                    {
                        a.ctx.fillStyle = "White";
                        a.ctx.fillRect(num, num2, 1.0, 1.0);
                    }
                }
            }
            a.angle = a.angle + 0.01;
        }




        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BlackHoleState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic angle;
            /// <summary>
            /// A constant offset added to each pixel's center distance in DrawBlackHole.
            /// </summary>
            public dynamic radius;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class RadialWarpState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic angle;
        }
    }
}
