/*
 * Per-frame drawing steps for animated black-and-white canvas backgrounds. Each step takes its
 * state tuple or scope by ref, paints a black background, plots 1×1 white pixels, and then, except
 * for the waves step, changes that state so the next call draws the following frame. The steps
 * share no state with each other, so each one only needs its own state carried from one call to
 * the next.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// Plots every torus point first and only then rotates the stored points, so each frame
        /// shows the positions from before this call's rotation.
        /// </summary>
        private static void torusStep(ref CanvasScope a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0d, 0d, a.canvas.Item1, a.canvas.Item2);
            a.ctx.fillStyle = "white";

            for (int i = 0; i < a.torusPoints.length; i++)
            {
                object torus = a.torusPoints[i];
                dynamic projected = ProjectPoint(torus, ref a);
                a.ctx.fillRect(projected[0], projected[1], 1, 1);
            }

            // Turns each point 0.01 radians about the y axis, which leaves y unchanged. The
            // results go into new three-element arrays that replace the entries in torusPoints.
            for (int j = 0; j < a.torusPoints.length; j++)
            {
                dynamic point = a.torusPoints[j];
                dynamic x = point[0];
                dynamic y = point[1];
                dynamic z = point[2];
                dynamic rotatedX = x * StepBack.Helpers.JS.cos(0.01) - z * StepBack.Helpers.JS.sin(0.01);
                dynamic rotatedZ = x * StepBack.Helpers.JS.sin(0.01) + z * StepBack.Helpers.JS.cos(0.01);
                var new_point = StepBack.Helpers.JS.Array();
                new_point.push(rotatedX);
                new_point.push(y);
                new_point.push(rotatedZ);
                a.torusPoints[j] = new_point;
            }
        }

        private static void noiseStep(ref (StepBack.Helpers.Canvas ctx, (double, double) canvas, int numPixelsPerWave, int resolution, StepBack.Helpers.JsArray<StepBack.Helpers.JsArray<double>> pixelPositions) a)
        {
            a.ctx.fillStyle = "black";
            // Only a strip 58 pixels high and resolution pixels wide is cleared, which matches the
            // vertical range the waves are drawn in.
            a.ctx.fillRect(0d, 0d, a.resolution, 58d);

            for (int column = 0; column < a.resolution; column++)
            {
                // Only columns that are multiples of numPixelsPerWave are drawn or updated.
                // pixelPositions is indexed by the column number itself, so it needs an entry at
                // each of those indexes.
                if (column % a.numPixelsPerWave == 0)
                {
                    int waveX = column;
                    // The baseline slides with the clock; Math.Floor(11.6) is 11. At column 0,
                    // when now()/1000 is a whole multiple of π, the sine is 0 and the baseline is
                    // floor(0·11 + 28) = 28.
                    int baselineY = (int)Math.Floor(StepBack.Helpers.JS.sin(waveX * StepBack.Helpers.JS.PI / a.resolution + StepBack.Helpers.JS.now() / 1000.0) * Math.Floor(11.6) + 28.0);
                    for (int sample = 0; sample < a.pixelPositions[column].length; sample++)
                    {
                        int pixelX = waveX;
                        // Each stored sample is an offset from the baseline. A sample of 0.5 adds
                        // floor(5.5) = 5, which puts the pixel at row 33 when the baseline is 28.
                        int pixelY = baselineY + (int)Math.Floor(a.pixelPositions[column][sample] * Math.Floor(11.6));
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(pixelX, pixelY, 1d, 1d);
                    }
                }
            }

            for (int v = 0; v < a.resolution; v++)
            {
                if (v % a.numPixelsPerWave == 0)
                {
                    int roll;
                    // Shifts the samples one slot toward the front, dropping the oldest, so the
                    // last slot is free for a new value.
                    for (int slot = 0; slot < a.pixelPositions[v].length - 1.0; slot++)
                    {
                        a.pixelPositions[v][slot] = a.pixelPositions[v][slot + 1];
                    }
                    // roll is 0 to 4, so about one call in five takes a fresh sine value, and the
                    // rest pick a random value within the column's current range.
                    roll = (int)Math.Floor(StepBack.Helpers.JS.random() * 5.0);
                    if (roll == 0)
                    {
                        a.pixelPositions[v][Convert.ToInt32(a.pixelPositions[v].length - 1.0)] = StepBack.Helpers.JS.sin(StepBack.Helpers.JS.now() / 100.0 + v * StepBack.Helpers.JS.PI / a.resolution) * Math.Floor(11.6);
                    }
                    else
                    {
                        double minSample = double.MaxValue;
                        double maxSample = double.MinValue;
                        // The min and max scan includes the last slot, which still holds its value
                        // from before the shift.
                        for (int sample = 0; sample < a.pixelPositions[v].length; sample++)
                        {
                            if (a.pixelPositions[v][sample] < minSample)
                            {
                                minSample = a.pixelPositions[v][sample];
                            }
                            if (a.pixelPositions[v][sample] > maxSample)
                            {
                                maxSample = a.pixelPositions[v][sample];
                            }
                        }
                        a.pixelPositions[v][Convert.ToInt32(a.pixelPositions[v].length - 1.0)] = StepBack.Helpers.JS.random() * (maxSample - minSample) + minSample;
                    }
                }
            }
        }

        private static void lasersStep(ref (StepBack.Helpers.Canvas ctx, (double, double) canvas, double angle) a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0d, 0d, a.canvas.Item1, a.canvas.Item2);

            for (int x = 0; x < a.canvas.Item1; x++)
            {
                for (int y = 0; y < a.canvas.Item2; y++)
                {
                    // At angle 0 and pixel (0,0), swayX and swayY are 0 and depth is 1, so the
                    // pixel stays at (0,0).
                    double swayX = StepBack.Helpers.JS.sin(a.angle + x / 10.0);
                    double swayY = -StepBack.Helpers.JS.cos(a.angle + x / 10.0) * StepBack.Helpers.JS.sin(2.0 * a.angle + y / 5.0);
                    double depth = StepBack.Helpers.JS.cos(2.0 * a.angle + y / 5.0);
                    // The offsets are divided by depth + 1, which reaches zero when depth is -1. The
                    // bounds check then filters out-of-range or non-finite results.
                    double warpedX = x + swayX * 10.0 / (depth + 1.0);
                    double warpedY = y + swayY * 20.0 / (depth + 1.0);
                    if (StepBack.Helpers.JS.floor(warpedX) >= 0.0 && StepBack.Helpers.JS.floor(warpedX) < a.canvas.Item1 && StepBack.Helpers.JS.floor(warpedY) >= 0.0 && StepBack.Helpers.JS.floor(warpedY) < a.canvas.Item2)
                    {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(StepBack.Helpers.JS.floor(warpedX), StepBack.Helpers.JS.floor(warpedY), 1d, 1d);
                    }
                }
            }
            // The angle advances only after the whole frame is drawn, so every pixel in a frame
            // uses the same phase.
            a.angle += 0.01;
        }

        private static void wavesStep(ref (StepBack.Helpers.Canvas ctx, (double, double) canvas, double angle, double amplitude, StepBack.Helpers.JsArray<object> waves) a)
        {
            // Makes canvas-width points on every call. Existing slots are reused, so the list
            // stays at canvas width.
            for (int i = 0; i < a.canvas.Item1; i++)
            {
                dynamic new_wave = StepBack.Helpers.JS.Object();
                new_wave.x = StepBack.Helpers.JS.random() * a.canvas.Item1;
                // canvas.Item2 is a double, so the division is not truncated. With a height of
                // 100, an amplitude of 10 and i = 1, y = 50 + sin(1)·10 ≈ 58.4.
                new_wave.y = a.canvas.Item2 / 2 + StepBack.Helpers.JS.sin(i) * a.amplitude;
                if (i < a.waves.length)
                {
                    a.waves[i] = new_wave;
                }
                else
                {
                    a.waves.push(new_wave);
                }
            }

            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0d, 0d, a.canvas.Item1, a.canvas.Item2);
            a.ctx.fillStyle = "white";
            // Every point is replaced with a new random x before it is drawn, and angle is never
            // changed here, so frames share no positions.
            for (int i = 0; i < a.waves.length; i++)
            {
                dynamic wave = a.waves[i];
                a.ctx.fillRect(wave.x, wave.y, 1d, 1d);
            }
        }
    }
}
