/*
 * Renders five animated black-and-white backgrounds onto a canvas, one per Draw method, each
 * taking its own state object by ref. Each Draw call fills the whole canvas with a background
 * colour, paints one frame from the state's size and phase fields, and then advances a phase value
 * so the next call moves the picture. The state objects carry the drawing context, the (width,
 * height) pair and the animation parameters between frames, and the code reads these fields
 * without defaults. The dithered-triangle effect is a chain: DrawDitheredTriangles lays out
 * triangles and an intensity, FillDitheredTriangle rasterises each one on a 2-pixel grid, and
 * PlotDitheredCell turns the intensity into a 2x2 pattern.
 */
using Math = System.Math;
using System;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        static void DrawWaveBubbles(ref WaveBubblesState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            a.ctx.strokeStyle = "white";
            a.ctx.lineWidth = 2;

            // The wave is drawn as one-pixel horizontal segments, one per column, with amplitude
            // 20 around the vertical centre; Item2 / 2 is integer division, so a height of 101
            // centres on 50.
            for (int x = 0; x < a.canvas.Item1; x++)
            {
                double y = sin(a.angle + x * a.waveSpeed) * 20 + a.canvas.Item2 / 2;
                a.ctx.beginPath();
                a.ctx.moveTo(x, y);
                a.ctx.lineTo(x + 1, y);
                a.ctx.stroke();
            }

            // Bubbles cluster around the canvas centre, within ±10 px horizontally and ±5 px
            // vertically, with phases spread by i * waveSpeed.
            for (int i = 0; i < a.bubbleCount; i++)
            {
                double x = sin(a.angle * 2 + i * a.waveSpeed) * 10 + a.canvas.Item1 / 2;
                double y = cos(a.angle * 3 + i * a.waveSpeed) * 5 + a.canvas.Item2 / 2;

                a.ctx.beginPath();
                a.ctx.fillStyle = "white";
                a.ctx.RAW_arc_fill(x, y, a.bubbleSize, 0, Math.PI * 2, false);

                x += sin(a.angle * 4 + i * a.waveSpeed) * 1;
                if (x < 0 || x > a.canvas.Item1)
                {
                    x = a.canvas.Item1 / 2 + random() * 10 - 5;
                }
            }

            // The phase grows by waveSpeed per frame, so the same field sets both the scroll rate
            // and the spacing along the wave.
            a.angle += a.waveSpeed;
        }
        static void DrawDriftingRings(ref DriftingRingsState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int y = 0; y < a.canvas.Item2; y++)
            {
                for (int x = 0; x < a.canvas.Item1; x++)
                {
                    // A pixel is white when the sine of its distance from (a.x, a.y) exceeds 0.5,
                    // which holds for distances between π/6 and 5π/6 modulo 2π, giving rings about
                    // 2.1 px wide repeating every 6.28 px.
                    if (sin(sqrt((y - a.y) * (y - a.y) + (x - a.x) * (x - a.x))) > 0.5)
                    {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }

            // Moving the centre by (0.01, 0.005) per frame makes the rings drift slowly down and
            // to the right.
            a.x += 0.01;
            a.y += 0.005;
        }
        static void PlotDitheredCell(int x, int y, double intensity, ref DitheredTrianglesState a)
        {
            // Intensity bands: below 0.25 nothing, [0.25, 0.5) uses dither25, [0.5, 0.75)
            // dither50, [0.75, 1) dither75, and 1 or more one solid pixel.
            if (intensity < 0.25)
            {
                return;
            }
            var dither = intensity < 0.5 ? a.dither25 : intensity < 0.75 ? a.dither50 : intensity < 1 ? a.dither75 : null;

            if (dither == null)
            {
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(x, y, 1, 1);
                return;
            }

            for (int dy = 0; dy < 2; dy++)
            {
                for (int dx = 0; dx < 2; dx++)
                {
                    // Patterns are indexed [dx, dy], and cells that would cross the right or
                    // bottom edge are clipped.
                    if (dither[dx, dy] && x + dx < a.canvas.Item1 && y + dy < a.canvas.Item2)
                    {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(x + dx, y + dy, 1, 1);
                    }
                }
            }
        }
        static void FillDitheredTriangle(double x1, double y1, double x2, double y2, double x3, double y3, double intensity, ref DitheredTrianglesState a)
        {
            // The bounding box is truncated to int and stepped by 2 in both directions, so each
            // plotted point owns the 2x2 cell PlotDitheredCell fills.
            int minX = (int)Math.Min(Math.Min(x1, x2), x3);
            int maxX = (int)Math.Max(Math.Max(x1, x2), x3);
            int minY = (int)Math.Min(Math.Min(y1, y2), y3);
            int maxY = (int)Math.Max(Math.Max(y1, y2), y3);

            for (int x = minX; x <= maxX; x += 2)
            {
                for (int y = minY; y <= maxY; y += 2)
                {
                    // Barycentric weights relative to vertex 3; a point is inside or on the
                    // triangle when all three are non-negative.
                    double w1 = ((y2 - y3) * (x - x3) + (x3 - x2) * (y - y3)) / ((y2 - y3) * (x1 - x3) + (x3 - x2) * (y1 - y3));
                    double w2 = ((y3 - y1) * (x - x3) + (x1 - x3) * (y - y3)) / ((y2 - y3) * (x1 - x3) + (x3 - x2) * (y1 - y3));
                    double w3 = 1 - w1 - w2;

                    if (w1 >= 0 && w2 >= 0 && w3 >= 0)
                    {
                        double centroidDist = Math.Sqrt(Math.Pow(x - (x1 + x2 + x3) / 3, 2) + Math.Pow(y - (y1 + y2 + y3) / 3, 2));
                        // Shading fades with distance d from the centroid by the factor 1 - min(d
                        // / 20, 0.5); e.g. intensity 0.8 at d = 5 gives 0.6, which selects
                        // dither50, and from d = 10 outward the intensity stays halved.
                        double adjIntensity = intensity * (1 - Math.Min(centroidDist / 20, 0.5));
                        PlotDitheredCell(x, y, adjIntensity, ref a);
                    }
                }
            }
        }
        static void DrawDitheredTriangles(ref DitheredTrianglesState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Triangles are seeded on a 5-pixel grid and reach up to 30 px above their seed row,
            // so neighbouring triangles overlap.
            for (double x = 0; x < a.canvas.Item1; x += 5)
            {
                for (double y = 0; y < a.canvas.Item2; y += 5)
                {
                    // Create points around a moving curve
                    double x1 = x + sin(a.angle + x * a.speed) * 10;
                    double y1 = y;
                    double x2 = x + cos(a.angle + x * a.speed) * 15;
                    double y2 = y - 20;
                    double x3 = x + sin(a.angle + x * a.speed + Math.PI / 2) * 15;
                    double y3 = y - 30;

                    // Adjust intensity based on position in the sinusoid
                    double sinVal = (sin(a.angle + x * 0.1) + 1) * 0.5;

                    // Fill the triangle with dithered shading
                    FillDitheredTriangle(x1, y1, x2, y2, x3, y3, sinVal, ref a);
                }
            }

            // A fixed step of 0.01 per frame; a.speed only scales the phase along x.
            a.angle += 0.01;
        }
        static void DrawSineDots(ref SineDotsState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int i = 0; i < a.RESOLUTION; i++)
            {
                // a.x advances two units per dot but only feeds the phase, while the dot itself is
                // drawn at column i; after the loop a.x and a.y hold the last dot's values.
                a.x = i * 2;
                // Dots sit within ±10 px of HEIGHT / 2, and a larger waveSpeed stretches the wave
                // horizontally.
                a.y = a.HEIGHT / 2 + sin((a.x + a.wavyOffset) / a.waveSpeed) * 10;

                a.ctx.fillStyle = "white";
                a.ctx.fillRect(i, a.y, 1, 1);
            }

            a.wavyOffset += 0.05;
        }
        static void DrawRippledRows(ref RippledRowsState a)
        {
            a.ctx.fillStyle = "white";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // The loop variable named x counts rows over the height (Item2) and is used as the
            // row's y coordinate.
            for (int x = 0; x < a.canvas.Item2; x++)
            {
                // Ripple lies in [0, 10] and sets how strongly this row's points are displaced.
                double ripple = abs(sin(a.frameNumber + x * 0.1)) * 10;
                double rotAngle = a.frameNumber * 0.01;

                a.ctx.beginPath();
                a.ctx.fillStyle = "black";
                a.ctx.moveTo(0, x);

                for (int y = 0; y < a.canvas.Item1; y++)
                {
                    // The inner variable named y steps across the width and becomes the point's
                    // horizontal position, nudged by up to ±10 px.
                    double px = y + cos(rotAngle + ripple * sin(a.frameNumber + y * 0.1)) * 10;
                    double py = x - ripple * cos(a.frameNumber + y * 0.1) * 2;
                    a.ctx.lineTo(px, py);
                }

                a.ctx.stroke();
            }

            // Draw bubbles
            for (int x = 0; x < a.canvas.Item1 / 20; x++)
            {
                // One bubble every 20 px across the width; its y stays within ±10 of 0, so the
                // bubbles are centred on the top edge and half clipped.
                double bubbleX = x * 20;
                double bubbleY = sin(a.frameNumber + bubbleX * 0.1) * 10;

                a.ctx.beginPath();
                a.ctx.RAW_arc_fill(bubbleX, bubbleY, 5, 0, Math.PI * 2, false);
                a.ctx.fillStyle = "black";
            }

            // frameNumber feeds every phase in this effect, so its step of 0.01 sets the whole
            // animation speed.
            a.frameNumber += 0.01;
        }





        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class WaveBubblesState
        {
            public StepBack.Helpers.Canvas ctx;
            /// <summary>
            /// Item1 is the width and Item2 the height in every loop that reads this pair.
            /// </summary>
            public (int, int) canvas;
            public dynamic angle;
            public dynamic waveSpeed;
            public dynamic bubbleCount;
            public dynamic bubbleSize;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DriftingRingsState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            public dynamic y;
            public dynamic x;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DitheredTrianglesState
        {
            /// <summary>
            /// The three patterns are read as 2x2 boolean grids indexed [dx, dy], chosen by
            /// intensity band in PlotDitheredCell.
            /// </summary>
            public dynamic dither25;
            public dynamic dither50;
            public dynamic dither75;
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            public dynamic angle;
            public dynamic speed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SineDotsState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Number of dots drawn per frame, one per column starting at column 0.
            /// </summary>
            public dynamic RESOLUTION;
            public dynamic x;
            public dynamic y;
            public dynamic HEIGHT;
            public dynamic wavyOffset;
            public dynamic waveSpeed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class RippledRowsState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Accumulated phase advanced by 0.01 each frame, used both as a sine phase and, scaled
            /// by 0.01, as the row rotation angle.
            /// </summary>
            public dynamic frameNumber;
        }
    }
}
