/*
 * Canvas routines for the background animations. Each takes one dynamic state object `a` that
 * holds the 2D context in `ctx`, the canvas width and height as `canvas.Item1` and `canvas.Item2`,
 * and fields of its own such as `angle`, `frameCount` or `points`. Every Draw method paints the
 * whole frame black first, then draws in white or gray, then writes an advanced angle, counter or
 * position back onto `a`. Calling a method again with the same object therefore gives the next
 * frame. DrawSpiral calls DrawDitheredPixel, which reads `a.ditherPatterns`. AddSnowPoint draws
 * nothing and only appends a point.
 */
using System;
using System.Linq;

namespace StepBack
{
    // BACKGROUND animations

    using static Helpers.JS;

    using static Globals;
    using Helpers;


    namespace ActionFactories
    {
        internal partial class SceneBackgroundActions
        {

            static void Draw3D(dynamic a)
            {
                #region 3D
                {
                    a.ctx.fillStyle = "black";
                    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
                    a.ctx.fillStyle = "white";

                    // For j outside -10..10, `100 - j*j` is negative and sqrt gives NaN. NaN fails
                    // both comparisons on the next test, so only j from -10 to 10 draws, with y
                    // between 0 and 10.
                    for (var i = -10; i <= 10; i++)
                    {
                        for (var j = -20; j <= 20; j++)
                        {
                            var y = sqrt(100 - j * j);
                            if (y >= -10 && y <= 10)
                            {
                                var x1 = a.canvas.Item1 / 2 + j * cos(a.angleY) * sin(a.angleX) * i;
                                var y1 = a.canvas.Item2 / 2 + y * cos(a.angleX);
                                if (x1 >= 0 && x1 < a.canvas.Item1 && y1 >= 0 && y1 < a.canvas.Item2)
                                {
                                    // Builds a row-major index from the row and column, then
                                    // splits it back with a row length of 119 in each fillRect
                                    // below.
                                    var pos = ((int)y1 | 0) * a.canvas.Item1 + ((int)x1 | 0);
                                    a.ctx.fillStyle = "white";

                                    a.ctx.fillRect(pos % 119, floor(pos / 119), 1, 1);
                                    // Second point: the same column, mirrored vertically about the
                                    // canvas middle.
                                    pos = (int)(a.canvas.Item2 - y1 - 1) * a.canvas.Item1 + ((int)x1 | 0);
                                    a.ctx.fillRect(pos % 119, floor(pos / 119), 1, 1);

                                    var x2 = a.canvas.Item1 / 2 + j * cos(a.angleY) * i - x1;
                                    var y2 = a.canvas.Item2 / 2 - y * sin(a.angleY);
                                    // Here the index is built as column times height plus row, the
                                    // reverse of the other three points.
                                    pos = (int)(x2 * a.canvas.Item2 + y2);
                                    a.ctx.fillRect(pos % 119, floor(pos / 119), 1, 1);

                                    pos = ((int)y1 | 0) * a.canvas.Item1 +
                                      (int)(a.canvas.Item1 / 2 + j * cos(a.angleY) * i - x1);
                                    a.ctx.fillRect(pos % 119, floor(pos / 119), 1, 1);
                                }
                            }
                        }
                    }

                    // Only angleX advances, by 0.001 per frame. angleY is only read here.
                    a.angleX = a.angleX + 0.001;
                }
                #endregion 3D
            }

            static void DrawWave(dynamic a)
            {
                #region wave
                {
                    a.ctx.fillStyle = "black";
                    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

                    for (var i = 0; i < a.points.length; i++)
                    {
                        var point = a.points[i];
                        // The horizontal offset swings within ±waveHeight. The vertical offset
                        // from cos stays within ±1 pixel.
                        var x = sin(a.x + i * 10) * a.waveHeight;
                        var y = cos(a.y + i * 5);
                        a.ctx.fillStyle = "white";

                        a.ctx.fillRect(Math.Floor(point.x + x), Math.Floor(point.y + y), 1, 1);
                    }

                    a.x = a.x + a.speedX;
                    a.y = a.y + a.speedY;

                    // Once x passes the right edge it restarts at -waveHeight, so the wave
                    // re-enters from just left of the canvas.
                    if (a.x > a.canvas.Item1)
                    {
                        a.x = -a.waveHeight;
                    }
                    if (a.y > a.canvas.Item2)
                    {
                        a.y = 0;
                    }

                    dynamic newPoint = JS.Object();
                    newPoint.x = Math.Floor(a.x);
                    newPoint.y = Math.Floor(a.y);

                    a.points.push(newPoint);

                    // Push then shift keeps the list at most twice the width. For example, with
                    // width 120 the list holds at most 240 points, dropping the oldest each frame
                    // after that.
                    if (a.points.length > a.canvas.Item1 * 2)
                    {
                        a.points.shift();
                    }
                }
                #endregion wave
            }

            static void DrawDitheredPixel(int x, int y, double intensity, dynamic a)
            {
                // Clamps intensity to 0..1 and truncates it to a pattern index. With 5 patterns,
                // intensity 0.6 gives 0.6 × 4 = 2.4, so level 2.
                intensity = Math.Max(0, Math.Min(1, intensity));
                var level = (int)(intensity * (a.ditherPatterns.Length - 1));
                var pattern = a.ditherPatterns[level];

                // A one-element pattern means solid: 1 always lights the pixel and 0 never does.
                if (pattern.Length == 1 && pattern[0] == 1)
                {
                    a.ctx.fillStyle = "White";
                    a.ctx.fillRect(x, y, 1, 1);
                }
                else if (pattern.Length == 1 && pattern[0] == 0)
                {
                    return;
                }
                else
                {
                    // Other patterns are read as a size × size tile repeated across the canvas by
                    // x % size and y % size. The idx check guards lengths that are not perfect
                    // squares.
                    var size = (int)Math.Sqrt(pattern.Length);
                    var xx = x % size;
                    var yy = y % size;
                    var idx = yy * size + xx;
                    if (idx < pattern.Length && pattern[idx] == 1)
                    {
                        a.ctx.fillStyle = "White";
                        a.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }

            static void DrawSpiral(dynamic a)
            {
                a.ctx.fillStyle = "Black";
                a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

                for (var y = 0; y < a.canvas.Item2; y++)
                {
                    // t = angle + y/height·π runs from angle to angle + π down the canvas. offset
                    // = sin(t) lifts each row's line by up to one pixel.
                    var offset = sin(a.angle + y / (double)a.canvas.Item2 * PI);
                    var xLeft = a.canvas.Item1 / 2 + cos(a.angle + y / (double)a.canvas.Item2 * PI) * 10;
                    var xRight = a.canvas.Item1 / 2 + cos(a.angle + y / (double)a.canvas.Item2 * PI - PI / 4) * 15;

                    a.ctx.beginPath();
                    a.ctx.lineWidth = 1;
                    a.ctx.strokeStyle = "White";
                    a.ctx.moveTo(xLeft, y + offset);
                    a.ctx.lineTo(xRight, y + offset);
                    a.ctx.stroke();

                    // The loop count is floor(offset × 10), so rows where offset is below 0.1,
                    // including all negative ones, get no dithered pixels. With offset 0.5 there
                    // are 5 pixels at intensities 1, 0.8, 0.6, 0.4 and 0.2.
                    for (var i = 0; i < floor(offset * 10); i++)
                    {
                        var x = a.canvas.Item1 / 2 + cos(a.angle + y / (double)a.canvas.Item2 * PI - i / 10.0) *
                            (15 + sin(a.angle + y / (double)a.canvas.Item2 * PI + i / 10.0) * 5);
                        var intensity = 1 - i / (offset * 10);
                        // The dithered pixels sit on row y itself, not on the shifted line at y +
                        // offset.
                        DrawDitheredPixel((int)x, y, intensity, a);
                    }
                }

                a.angle = a.angle + 0.01;
            }

            static void DrawRainbowStatic(dynamic a)
            {
                #region raindowStatic
                {
                    a.ctx.fillStyle = "black";
                    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

                    for (var i = 0; i < a.canvas.Item1; i++)
                    {
                        for (var j = 0; j < a.canvas.Item2; j++)
                        {
                            // If frameCount holds an integer, the divisions truncate. The vertical
                            // lines then move one column every 2 frames and the horizontal lines
                            // one row every 4 frames, on a 20-pixel grid.
                            if ((i + a.frameCount / 2) % 20 == 0 || (j + a.frameCount / 4) % 20 == 0)
                            {
                                var chance = Globals.IntemporalRandom.Next(100);
                                // Next(100) gives 0–99: 91–99 (9%) gray, 70–90 (21%) white, 0–69
                                // (70%) dark gray.
                                a.ctx.fillStyle = chance > 69 ? chance > 90 ? "Gray" : "White" : "DarkGray";
                                a.ctx.fillRect(i, j, a.pixelSize, a.pixelSize);
                            }
                        }
                    }

                    a.frameCount++;
                }
                #endregion raindowStatic
            }

            static void DrawStaticForeground(dynamic a)
            {
                #region staticFg
                {
                    a.ctx.fillStyle = "black";
                    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

                    for (var i = 0; i < a.canvas.Item1; i++)
                    {
                        for (var j = 0; j < a.canvas.Item2; j++)
                        {
                            // Same scheme as DrawRainbowStatic on a 10-pixel grid.
                            if ((i + a.frameCount / 2) % 10 == 0 || (j + a.frameCount / 4) % 10 == 0)
                            {
                                var chance = Globals.IntemporalRandom.Next(100);
                                // 70–99 (30%) gray, 51–69 (19%) white, 0–50 (51%) dark gray.
                                a.ctx.fillStyle = chance > 50 ? chance > 69 ? "Gray" : "White" : "DarkGray";
                                a.ctx.fillRect(i, j, a.pixelSize, a.pixelSize);
                            }
                        }
                    }

                    a.frameCount++;
                }
                #endregion staticFg
            }

            static void DrawPulsingCircles(dynamic a)
            {
                #region bth
                {
                    a.ctx.fillStyle = "black";
                    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
                    a.ctx.fillStyle = "white";

                    for (var y = 0d; y < a.canvas.Item2; y += 5)
                    {
                        for (var x = 0d; x < a.canvas.Item1; x += 5)
                        {
                            // The radius depends only on x and angle, so each column of circles
                            // shares one size. The size wave drifts sideways as angle grows.
                            var radius = sin(a.angle + x * 0.1) * 4;
                            // Circles with zero or negative radius are skipped, as are those that
                            // would cross the top or bottom edge. Any positive radius fails at y =
                            // 0, so the first row never draws.
                            if (radius > 0 && y - radius >= 0 && y + radius <= a.canvas.Item2)
                            {
                                a.ctx.beginPath();
                                a.ctx.RAW_arc_fill(x, y, radius, 0, 2 * PI, false);
                            }
                        }
                    }

                    a.angle = a.angle + 0.01;
                }
                #endregion bth
            }

            static void AddSnowPoint(dynamic a)
            {
                #region snow
                {
                    dynamic newPoint = JS.Object();
                    // The new point starts on the top row at a random column across the canvas
                    // width.
                    newPoint.x = random() * a.canvas.Item1;
                    newPoint.y = 0;
                    a.points.push(newPoint);
                }
                #endregion snow
            }

        } // class
    } // namespace
} //namespace
