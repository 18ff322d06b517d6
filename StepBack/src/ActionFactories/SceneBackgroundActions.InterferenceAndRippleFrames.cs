/*
 * Draws single frames of several black-and-white canvas animations. Each Draw...Frame method takes
 * its own state object, paints into that state's ctx within canvas (Item1 is the width, Item2 the
 * height), and then advances a phase, frame counter or position, so calling it repeatedly animates
 * the scene. Because the states are classes, the methods change the caller's object directly. The
 * ghost trail also keeps a second pixel buffer, ctxGhost: each frame decays it, refills it from
 * ctx and then clears ctx, and DitherGhost can reduce it to on/off pixels. InitWaves seeds a
 * falling-waves state before use.
 */
using System;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// Sets its own stroke colour and width on each call, so it does not depend on settings
        /// left on ctx by earlier drawing.
        /// </summary>
        static void DrawLine(double x1, double y1, double x2, double y2, ref InterferenceState state)
        {
            state.ctx.beginPath();
            state.ctx.moveTo(x1, y1);
            state.ctx.lineTo(x2, y2);
            state.ctx.strokeStyle = "White";
            state.ctx.lineWidth = 2;
            state.ctx.stroke();
        }

        /// <summary>
        /// Fills a 2x2 square whose top-left corner is (x, y), so neighbouring lit pixels overlap
        /// and the stripes read as solid.
        /// </summary>
        static void DrawDot(int x, int y, ref InterferenceState state)
        {
            state.ctx.fillStyle = "White";
            state.ctx.fillRect(x, y, 2, 2);
        }

        static void DrawInterferenceFrame(ref InterferenceState state)
        {
            // Clearing first is the only thing that removes the previous frame, because the dots
            // below only add white.
            state.ctx.fillStyle = "Black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

            for (int i = 0; i < state.canvas.Item1; i++)
            {
                for (int j = 0; j < state.canvas.Item2; j++)
                {
                    // The two sines sum to a value in [-2, 2], so scaling by 10 and flooring gives
                    // a band index from -20 to 20, and even bands are lit. At frame 0, pixel (0,0)
                    // gives floor(0) = 0, which is even, so it is drawn. In C# -3 % 2 is -1, so
                    // negative odd bands stay dark just as positive ones do.
                    if (Helpers.JS.floor((Helpers.JS.sin((i + state.frame) * .1) + Helpers.JS.sin((j + state.frame) * .1)) * 10) % 2 == 0)
                    {
                        DrawDot(i, j, ref state);
                    }
                }
            }

            // The line is drawn after the dots so it sits on top, and before the move, so each
            // frame shows the position that the previous call reached.
            DrawLine(state.x1, state.y1, state.x2, state.y2, ref state);

            // Both endpoints share one velocity, so the segment moves without changing its length
            // or angle.
            state.x1 += state.dx;
            state.x2 += state.dx;
            state.y1 += state.dy;
            state.y2 += state.dy;
            // Only the first endpoint decides a bounce. Its position is not clamped, so it may sit
            // one step past the edge on the frame where the direction flips.
            if (state.x1 < 0 || state.x1 >= state.canvas.Item1)
            {
                state.dx *= -1;
            }
            if (state.y1 < 0 || state.y1 >= state.canvas.Item2)
            {
                state.dy *= -1;
            }

            // Because frame is added to both i and j, speed sets how far the stripe pattern shifts
            // diagonally per frame.
            state.frame += state.speed;
        }

        static void DrawDotWaveFrame(ref DottedWaveState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

            // The grid is 30 by 10 dots in cell units, and each cell is dotSize pixels, so at rest
            // it covers 120 by 40 pixels.
            int numDotsX = 30;
            int numDotsY = 10;
            int dotSize = 4;

            for (int y = 0; y < numDotsY; y++)
            {
                for (int x = 0; x < numDotsX; x++)
                {
                    // The horizontal offset depends only on the column and the vertical offset
                    // only on the row, each up to plus or minus 3 cells. Dividing by 10d keeps the
                    // phase fractional even if frame holds an integer. At frame 0, column 1 gives
                    // 1 + sin(0.5) * 3, about 2.44 cells, which is drawn at pixel 9.
                    double dotX = x + Helpers.JS.sin(state.frame / 10d + x * .5) * 3;
                    double dotY = y + Helpers.JS.sin(state.frame / 10d + y * .5) * 3;

                    // The cast truncates toward zero, so a dot pushed to -2.5 cells lands at -10
                    // pixels, partly off the canvas.
                    int drawX = (int)(dotX * dotSize);
                    int drawY = (int)(dotY * dotSize);

                    state.ctx.fillStyle = "white";
                    state.ctx.fillRect(drawX, drawY, dotSize, dotSize);
                }
            }

            state.frame++;
        }

        static void DrawWaveLayersFrame(ref WaveLayersState state)
        {
            state.ctx.fillStyle = "Black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
            // Three passes each draw one sine band around the vertical middle, with amplitudes of
            // 10, 20 and 30 pixels and their own horizontal frequency. All three share angle, so
            // they drift together.
            for (int i = 0; i < state.canvas.Item1; i++)
            {
                // canvas.Item2 / 2 is integer division, so on an odd height the centre line rounds
                // down.
                double v = Helpers.JS.sin(state.angle + i * state.waveSpeed) * 10 + state.canvas.Item2 / 2;
                if (v > 0 && v < state.canvas.Item2)
                {
                    state.ctx.fillStyle = "White";
                    // The 1x5 column is drawn just above the curve point, spanning v - 5 to v.
                    state.ctx.fillRect(i, v - 5, 1, 5);
                }
            }
            for (int i = 0; i < state.canvas.Item1; i++)
            {
                double v = Helpers.JS.sin(state.angle + i * state.bubbleSpeed) * 20 + state.canvas.Item2 / 2;
                if (v > 0 && v < state.canvas.Item2)
                {
                    state.ctx.fillStyle = "White";
                    state.ctx.fillRect(i, v - 10, 3, 5);
                }
            }
            for (int i = 0; i < state.canvas.Item1; i++)
            {
                double v = Helpers.JS.sin(state.angle + i * state.laserSpeed) * 30 + state.canvas.Item2 / 2;
                if (v > 0 && v < state.canvas.Item2 - 5)
                {
                    state.ctx.fillStyle = "White";
                    state.ctx.fillRect(i, v - 25, 5, 10);
                }
            }
            // A single step moves the phase of all three bands at once.
            state.angle += .01;
        }

        static void DrawDiamondFrame(ref DiamondState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

            for (int y = 0; y < state.canvas.Item2; y++)
            {
                for (int x = 0; x < state.canvas.Item1; x++)
                {
                    // Manhattan distance makes each set of equal-distance points a diamond rather
                    // than a circle, and every tenth diamond is lit. With the centre at (50, 20),
                    // pixels (60, 20) and (55, 25) are both at distance 10 and are drawn. A pixel
                    // is lit only at an exact multiple of 10, so the centre must stay on whole
                    // numbers for any rings to appear.
                    double dist = Helpers.JS.abs(x - state.x) + Helpers.JS.abs(y - state.y);
                    if (dist % 10 == 0)
                    {
                        state.ctx.fillStyle = "white";
                        state.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }

            state.x += state.dx;
            state.y += state.dy;

            // The test includes the edge itself (<= 0), so a centre moving left in whole steps
            // turns around when it reaches 0.
            if (state.x >= state.canvas.Item1 || state.x <= 0)
            {
                state.dx = -state.dx;
            }
            if (state.y >= state.canvas.Item2 || state.y <= 0)
            {
                state.dy = -state.dy;
            }
        }

        static void DrawGhostTrailFrame(ref GhostTrailState state)
        {
            // Every ghost value fades by 3 per frame before new drawing is copied in, so a pixel
            // stored at 255 is gone after 85 frames. number - 3 is computed as an int, so Math.Max
            // keeps a value of 1 or 2 from wrapping round to a large byte.
            for (int y = 0; y < state.canvas.Item2; y++)
            {
                for (int x = 0; x < state.canvas.Item1; x++)
                {
                    byte number = state.ctxGhost.pixelBuffer[y][x];
                    if (number > 0)
                    {
                        state.ctxGhost.pixelBuffer[y][x] = (byte)Math.Max(0, number - 3);
                    }
                }
            }



            // Ten spokes fan out from the moving point. Spoke i reaches i * 5 pixels to the right,
            // with a sine-shaped vertical offset of at most 20.
            for (int i = 0; i < 10; i++)
            {
                double v = Helpers.JS.sin(state.angle + i * .1) * 20;
                state.ctx.beginPath();
                state.ctx.moveTo(state.x, state.y);
                state.ctx.lineTo(state.x + i * 5, state.y + v);
                state.ctx.strokeStyle = "white";
                state.ctx.lineWidth = 1;
                state.ctx.stroke();

                // The point moves half a pixel along angle after each spoke, about 5 pixels per
                // frame. While it is outside the canvas, each step rotates the heading by PI/8 for
                // the x edges or PI/16 for the y edges.
                state.x += Helpers.JS.cos(state.angle) * .5;
                state.y += Helpers.JS.sin(state.angle) * .5;

                if (state.x > state.canvas.Item1 || state.x < 0)
                    state.angle -= Helpers.JS.PI / 8;
                if (state.y > state.canvas.Item2 || state.y < 0)
                    state.angle -= Helpers.JS.PI / 16;
            }

            // Fifty dots land within 3 pixels of the canvas centre. x and y each use a separate
            // random angle, so the dots fill a small square rather than lying on a circle of
            // radius r.
            for (int i = 0; i < 50; i++)
            {
                double r = Helpers.JS.random() * 2 + 1;
                double x = Helpers.JS.cos(state.angle + Helpers.JS.random() * Helpers.JS.PI * 2) * r + state.canvas.Item1 / 2;
                double y = Helpers.JS.sin(state.angle + Helpers.JS.random() * Helpers.JS.PI * 2) * r + state.canvas.Item2 / 2;

                state.ctx.beginPath();
                state.ctx.fillStyle = "white";
                state.ctx.RAW_arc_fill(x, y, 1.5, 0, Helpers.JS.PI * 2, false);

                if (x > state.canvas.Item1 || x < 0)
                    state.angle -= Helpers.JS.PI / 16;
                if (y > state.canvas.Item2 || y < 0)
                    state.angle -= Helpers.JS.PI / 32;
            }

            // Copies every nonzero pixel drawn this frame into the ghost buffer, overwriting the
            // faded value there. Both buffers are indexed [y][x].
            for (int y = 0; y < state.canvas.Item2; y++)
            {
                for (int x = 0; x < state.canvas.Item1; x++)
                {
                    if (state.ctx.pixelBuffer[y][x] > 0)
                    {
                        state.ctxGhost.pixelBuffer[y][x] = state.ctx.pixelBuffer[y][x];
                    }
                }
            }
            // Clearing ctx last means the next call's copy step sees only what that call drew, so
            // older strokes survive only in ctxGhost.
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
        }

        static void DitherGhost(ref GhostTrailState state)
        {
            Globals.ThreadSafeRandom rand = Globals.IntemporalRandom;
            for (int y = 0; y < state.canvas.Item2; y++)
            {
                for (int x = 0; x < state.canvas.Item1; x++)
                {
                    byte number = state.ctxGhost.pixelBuffer[y][x];
                    if (number > 0)
                    {
                        // Each nonzero value survives at full strength with probability value /
                        // 255; for example, 51 is kept in about 20 percent of pixels. Zero pixels
                        // are untouched, and afterwards only 0 and 255 remain, so the decay in
                        // DrawGhostTrailFrame restarts from 255 for every kept pixel.
                        double probability = number / 255.0;

                        bool keepPixel = rand.NextDouble() < probability;

                        state.ctxGhost.pixelBuffer[y][x] = keepPixel ? (byte)255 : (byte)0;
                    }
                }
            }
        }

        static void ClearTorus(ref TorusState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
        }

        static void PlotTorusPixel(double x, double y, ref TorusState state)
        {
            state.ctx.fillStyle = "white";
            state.ctx.fillRect(x, y, 1, 1);
        }

        static void DrawTorus(double angleParam, ref TorusState state)
        {
            // Samples u and v every 5 degrees, giving 72 by 72 = 5184 points per frame.
            for (int i = 0; i < 360; i += 5)
            {
                for (int j = 0; j < 360; j += 5)
                {
                    double u = i * Helpers.JS.PI / 180;
                    double v = j * Helpers.JS.PI / 180;

                    // Both screen coordinates scale by 3 + cos(v) sin(u), while z = sin(v) sin(u)
                    // stays within [-1, 1].
                    double x = Helpers.JS.cos(u) * (3 + Helpers.JS.cos(v) * Helpers.JS.sin(u));
                    double y = Helpers.JS.sin(u) * (3 + Helpers.JS.cos(v) * Helpers.JS.sin(u));
                    double z = Helpers.JS.sin(v) * Helpers.JS.sin(u);

                    // The denominator stays between 3 and 5, so scale ranges from 10 to about 16.7
                    // and never divides by zero, and the angle only changes this depth scaling. At
                    // u = 0 the point is (3, 0, 0), which gives scale 12.5 and x1 = half the width
                    // + 37.5.
                    double scale = 50 / (4 - z * Helpers.JS.cos(angleParam));
                    double x1 = state.canvas.Item1 / 2 + x * scale;
                    double y1 = state.canvas.Item2 / 2 + y * scale;

                    // Bounds are checked before flooring, so anything at or past the right or
                    // bottom edge is dropped.
                    if (x1 >= 0 && x1 < state.canvas.Item1 && y1 >= 0 && y1 < state.canvas.Item2)
                    {
                        PlotTorusPixel(Helpers.JS.floor(x1), Helpers.JS.floor(y1), ref state);
                    }
                }
            }
        }

        static void DrawTorusFrame(ref TorusState state)
        {
            // The clear has to come first because DrawTorus only adds white points.
            ClearTorus(ref state);
            DrawTorus(state.angle, ref state);
            state.angle += 0.1;
        }

        static void DrawWaveGridFrame(ref WaveGridState state)
        {
            // There is no full clear. Each frame blacks out every eighth diagonal plus about 5
            // percent of random pixels, so earlier white points fade over several frames instead
            // of vanishing at once.
            for (int y = 0; y < state.canvas.Item2; y++)
            {
                for (int x = 0; x < state.canvas.Item1; x++)
                {
                    if ((x + y) % 8 == 0 || Helpers.JS.random() < 0.05)
                    {
                        state.ctx.fillStyle = "black";
                        state.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }

            for (int i = 0; i < state.waveCountY; i++)
            {
                for (int j = 0; j < state.waveCountX; j++)
                {
                    // A cell is the canvas size divided by the wave count, rounded down if both
                    // are integers. Each cell's anchor sways by up to one cell, horizontally by
                    // column and vertically by row.
                    double xOffset = Helpers.JS.sin(state.angle + j * state.waveSpeedX) * (state.canvas.Item1 / state.waveCountX);
                    double yOffset = Helpers.JS.sin(state.angle + i * state.waveSpeedY) * (state.canvas.Item2 / state.waveCountY);

                    state.ctx.fillStyle = "white";

                    for (int k = 0; k < 10; k++)
                    {
                        // Each of the ten points per cell adds fixed cos(k) and sin(k) offsets
                        // plus a phase-shifted term of up to one cell. Points can therefore wander
                        // well outside their cell, and they are kept only if they fall strictly
                        // inside the canvas.
                        double pixelX = j * (state.canvas.Item1 / state.waveCountX) + xOffset + Helpers.JS.cos(k) * state.canvas.Item1 / 20 - Helpers.JS.sin(state.angle + i * state.waveSpeedY + k) * (state.canvas.Item2 / state.waveCountY);
                        double pixelY = i * (state.canvas.Item2 / state.waveCountY) + yOffset + Helpers.JS.sin(k) * state.canvas.Item2 / 10 - Helpers.JS.cos(state.angle + j * state.waveSpeedX + k) * (state.canvas.Item1 / state.waveCountX);

                        if (pixelX > 0 && pixelX < state.canvas.Item1 && pixelY > 0 && pixelY < state.canvas.Item2)
                        {
                            double distToCenter = Helpers.JS.sqrt(Helpers.JS.pow(pixelX - state.canvas.Item1 / 2, 2) + Helpers.JS.pow(pixelY - state.canvas.Item2 / 2, 2));
                            double maxDist = Helpers.JS.sqrt(Helpers.JS.pow(state.canvas.Item1 / 2, 2) + Helpers.JS.pow(state.canvas.Item2 / 2, 2));
                            double normalizedDist = distToCenter / maxDist;

                            // Points thin out with distance from the centre: at the centre the
                            // chance of drawing is almost 1, and at a corner normalizedDist is 1,
                            // so the chance is one half.
                            if (Helpers.JS.random() > normalizedDist * 0.5)
                            {
                                state.ctx.fillRect(pixelX, pixelY, state.pixelSize, state.pixelSize);
                            }
                        }
                    }
                }
            }

            state.angle += 0.01;
        }

        static void DrawRippleFrame(ref RippleState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);

            for (int x = 0; x < state.canvas.Item1; x++)
            {
                for (int y = 0; y < state.canvas.Item2; y++)
                {
                    // Integer division puts the centre at the rounded-down midpoint.
                    double distanceFromCenter = Helpers.JS.sqrt(Helpers.JS.pow(x - state.canvas.Item1 / 2, 2) + Helpers.JS.pow(y - state.canvas.Item2 / 2, 2));
                    // The phase grows by one radian per pixel of distance, so rings repeat about
                    // every 6.3 pixels. angle and offset together shift the rings by 0.011 per
                    // frame.
                    double wave = Helpers.JS.sin(state.angle + distanceFromCenter + state.offset);
                    // |sin| never exceeds 1, so a density of 1 or more draws nothing and a
                    // negative density lights every pixel. At 0.5, about two thirds of each period
                    // is lit.
                    if (Helpers.JS.abs(wave) > state.density)
                    {
                        state.ctx.fillStyle = "white";
                        state.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }
            state.angle += 0.01;
            state.offset += 0.001;
        }

        static void PlotPixel(int x, int y, ref DistortionState state)
        {
            state.ctx.fillStyle = "white";
            state.ctx.fillRect(x, y, 1, 1);
        }

        /// <summary>
        /// The final fill covers the white pass, so the whole canvas is black when this returns.
        /// </summary>
        static void FillAndClear(ref DistortionState state)
        {
            for (int x = 0; x < state.canvas.Item1; x++)
            {
                for (int y = 0; y < state.canvas.Item2; y++)
                {
                    PlotPixel(x, y, ref state);
                }
            }
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
        }

        /// <summary>
        /// Time comes from the caller and nothing in the state advances, so the motion depends
        /// entirely on the sequence of t values passed in.
        /// </summary>
        static void DrawDistortionFrame(double t, ref DistortionState state)
        {
            FillAndClear(ref state);
            for (int x = 0; x < state.canvas.Item1; x++)
            {
                for (int y = 0; y < state.canvas.Item2; y++)
                {
                    // Each source pixel shifts sideways by up to 2 pixels depending on its row,
                    // and vertically by up to 4 depending on its column. At t = 0, pixel (0, 0)
                    // maps to (0, -4), above the canvas.
                    int ix = (int)Math.Floor(x + Helpers.JS.sin((t + y / 5d) * Math.PI) * 2);
                    int iy = (int)Math.Floor(y - Helpers.JS.cos((t + x / 5d) * Math.PI) * 4);
                    PlotPixel(ix, iy, ref state);
                }
            }
        }

        /// <summary>
        /// Appends ten waves at random positions inside the canvas. The list is not cleared first,
        /// so a second call leaves twenty, and waves must already exist.
        /// </summary>
        static void InitWaves(ref FallingWavesState state)
        {
            for (int i = 0; i < 10; i++)
            {
                dynamic wave = Helpers.JS.Object();
                wave.x = Helpers.JS.random() * state.canvas.Item1; // Random x position along the canvas width
                wave.y = Helpers.JS.random() * state.canvas.Item2; // Random y position along the canvas height
                state.waves.push(wave);
            }
        }










        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class InterferenceState
        {
            public StepBack.Helpers.Canvas ctx;
            /// <summary>
            /// Every loop here uses Item1 as the x range and Item2 as the y range.
            /// </summary>
            public (int, int) canvas;
            /// <summary>
            /// The stripe phase, advanced by speed each frame.
            /// </summary>
            public dynamic frame;
            /// <summary>
            /// Line endpoints; only x1 and y1 are checked for bouncing.
            /// </summary>
            public dynamic x1;
            public dynamic y1;
            public dynamic x2;
            public dynamic y2;
            /// <summary>
            /// A velocity shared by both endpoints, whose sign flips on a bounce.
            /// </summary>
            public dynamic dx;
            public dynamic dy;
            public dynamic speed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DottedWaveState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// A frame counter that goes up by one per frame and is divided by 10 to give the wave
            /// phase.
            /// </summary>
            public dynamic frame;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class WaveLayersState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// The shared phase for all three bands, stepped by 0.01 per frame.
            /// </summary>
            public dynamic angle;
            /// <summary>
            /// Per-pixel phase steps that set each band's horizontal frequency.
            /// </summary>
            public dynamic waveSpeed;
            public dynamic bubbleSpeed;
            public dynamic laserSpeed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DiamondState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// The diamond centre; it and dx, dy need whole values for rings to appear.
            /// </summary>
            public dynamic x;
            public dynamic y;
            public dynamic dx;
            public dynamic dy;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class GhostTrailState
        {
            public (int, int) canvas;
            /// <summary>
            /// A second surface whose pixelBuffer holds the decaying trail values, indexed [y][x]
            /// like ctx.
            /// </summary>
            public dynamic ctxGhost;
            /// <summary>
            /// The heading of the moving point, rotated whenever the point leaves the canvas.
            /// </summary>
            public dynamic angle;
            public StepBack.Helpers.Canvas ctx;
            public dynamic x;
            public dynamic y;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class TorusState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// The rotation angle, advanced 0.1 per frame; only its cosine affects the drawing.
            /// </summary>
            public dynamic angle;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class WaveGridState
        {
            public (int, int) canvas;
            public StepBack.Helpers.Canvas ctx;
            /// <summary>
            /// Grid rows and columns. They divide the canvas size, so zero is not a usable value.
            /// </summary>
            public dynamic waveCountY;
            public dynamic waveCountX;
            public dynamic angle;
            public dynamic waveSpeedX;
            public dynamic waveSpeedY;
            /// <summary>
            /// The side length, in pixels, of each drawn point.
            /// </summary>
            public dynamic pixelSize;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class RippleState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            public dynamic angle;
            /// <summary>
            /// An extra phase that drifts 0.001 per frame on top of angle.
            /// </summary>
            public dynamic offset;
            /// <summary>
            /// The threshold compared against |sin| when deciding which ripple pixels to light.
            /// </summary>
            public dynamic density;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DistortionState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class FallingWavesState
        {
            /// <summary>
            /// Filled by InitWaves with objects that carry x and y.
            /// </summary>
            public StepBack.Helpers.JsArray<dynamic> waves;
            public (int, int) canvas;
            public StepBack.Helpers.Canvas ctx;
            public dynamic speed;
        }
    }
}
