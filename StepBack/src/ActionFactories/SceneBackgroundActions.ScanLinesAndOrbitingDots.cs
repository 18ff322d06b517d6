/*
 * These methods draw animated monochrome backgrounds through a canvas context held on a dynamic
 * state object, which also carries the canvas size as a tuple (Item1 width, Item2 height) and each
 * effect's own fields such as angle, phase, frameCount or waveOffsetX. Each effect method paints
 * one frame and then changes its state fields, and the object is passed by ref. Calling the same
 * method once per frame therefore animates it. Helpers such as DrawPixel, DrawWaveColumn, DrawWave
 * and ClearScreen are called only from the effect methods, and CreatePoint builds a plain JS
 * object holding x, y and z.
 */
using System;
using System.Dynamic;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static private void DrawScanLines(ref dynamic a)
        {
            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Each entry of a.lines is an object whose x and y are changed in place, so positions
            // carry over to the next frame.
            for (var i = 0; i < a.lines.length; i++)
            {
                dynamic line = a.lines[i];
                // Each line walks down one pixel per frame; on reaching the bottom row it wraps to
                // the top and steps one column right, wrapping back to the left edge at the right edge.
                if (line.y < a.canvas.Item2 - 1) line.y++;
                else { line.x = (line.x + 1) % a.canvas.Item1; line.y = 0; }

                a.ctx.fillStyle = "White";
                a.ctx.fillRect(line.x, line.y, 1, 1);
            }

            // Runs from the right edge to the left. Each column strokes a short segment along the
            // top row, up to 10 pixels long at random, so that edge flickers every frame.
            for (var i = a.canvas.Item1 - 1; i >= 0; i--)
            {
                a.ctx.beginPath();
                a.ctx.moveTo(i, 0);
                a.ctx.lineTo(i + JS.random() * 10, 0);
                a.ctx.strokeStyle = "White";
                a.ctx.stroke();
            }
        }

        static private void DrawPixel(double x, double y, ref dynamic a)
        {
            a.ctx.fillStyle = "white";
            a.ctx.fillRect(x, y, 1, 1);
        }

        static private void DrawPattern(ref dynamic a)
        {
            // This samples 101 by 51 = 5151 points, each placed around the canvas centre by a
            // sin/cos product scaled by a.scale.
            for (var i = -50; i <= 50; i++)
            {
                for (var j = -25; j <= 25; j++)
                {
                    var x = a.canvas.Item1 / 2 + JS.sin(i * 0.1) * JS.cos(j * 0.1) * a.scale;
                    var y = a.canvas.Item2 / 2 + JS.cos(i * 0.1) * JS.sin(j * 0.1) * a.scale;
                     // The shift shrinks as i moves away from -angle. For example, xoffset 1, i 0
                     // and angle 0.5 give 1/0.5 = 2 pixels right.
                     x += (a.xoffset - i) / (i + a.angle);
                     y += (a.yoffset - j) / (j + a.angle);

                    // Only draw pixels near the canvas bounds
                    if (x >= -10 && x <= a.canvas.Item1 + 10 && y >= -10 && y <= a.canvas.Item2 + 10)
                    {
                        DrawPixel(x, y, ref a);
                    }
                }
            }
        }

        static void AnimatePattern(ref dynamic a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            // The state is advanced before drawing, so even the first frame uses the incremented
            // angle and offsets.
            a.angle += 0.01;
            a.xoffset += 0.1;
            a.yoffset += 0.2;
            DrawPattern(ref a);
        }

        static private void DrawOrbitingDots(ref dynamic a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // The body also adds xSpeed and ySpeed to the loop variables, so dot spacing depends
            // on those speeds as well as the step of 5.
            for (var x = 0.0; x < a.canvas.Item1; x += 5)
            {
                for (var y = 0.0; y < a.canvas.Item2; y += 5)
                {
                    a.ctx.fillStyle = "white";

                    // This is the dot's direction from the canvas centre, rotated by 0.01 radian
                    // per frame. The radius along it swings between 4 and 6 as frameCount grows.
                    var angle = JS.atan2(y - a.canvas.Item2 / 2, x - a.canvas.Item1 / 2) + a.frameCount * 0.01;
                    var xoffset = JS.cos(angle) * (5 + JS.sin(a.frameCount * 0.05));
                    var yoffset = JS.sin(angle) * (5 + JS.cos(a.frameCount * 0.05));

                    a.ctx.beginPath();
                    a.ctx.RAW_arc_fill(x + xoffset, y + yoffset, 2, 0, Math.PI * 2, false);
                    var newX = x + a.xSpeed;
                    var newY = y + a.ySpeed;
                    // A speed flips sign once the next position would leave 0 to the canvas size.
                    if (newX < 0 || newX > a.canvas.Item1) a.xSpeed *= -1;
                    if (newY < 0 || newY > a.canvas.Item2) a.ySpeed *= -1;
                    x = newX;
                    y = newY;
                }
            }

            a.angle += 0.01;
            a.frameCount++;
        }

        static private void DrawWaveColumn(int x, int y, ref dynamic a)
        {
            for (var j = -5; j <= 5; j++)
            {
                // Rows run from j of -5 to 5, spreading up to 29 pixels (58/2) either side of y.
                // With waveOffsetX at 0 and j at 0, nu equals y.
                double nu = y + JS.sin((j) / 5.0 + a.waveOffsetX / 10.0) * 58 / 2;
                a.ctx.fillRect(x, nu, 1, 1);
            }
        }

        static private void ClearScreen(ref dynamic a)
        {
            a.ctx.fillStyle = "black";
            // This clears a fixed 119 by 58 area whatever a.canvas holds. DrawNoiseWaves uses the
            // same bounds.
            a.ctx.fillRect(0, 0, 119, 58);
        }

        static private void DrawNoiseWaves(ref dynamic a)
        {
            ClearScreen(ref a);

            for (var i = 0; i < 119; i++)
            {
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(i, (int)(JS.random() * 58), 1, 1);
            }

            for (var i = 0; i < 119; i++)
            {
                // DrawWaveColumn sets no fill colour, so it relies on the white set in the loop
                // above.
                DrawWaveColumn(i, (int)(JS.random() * 58), ref a);
            }

            a.waveOffsetX += 1; // Change the wave offset for more complex movement
        }

        static private void DrawWave(double x, double y, double width, double height, ref dynamic a)
        {
            for (var i = 0; i < width; i++)
            {
                // The phase follows the clock through JS.now() rather than a frame counter. The
                // height swings between -height and +height.
                var waveHeight = JS.sin(i * 0.1 + JS.now()/100) * height;
                a.ctx.fillStyle = a.white;
                a.ctx.fillRect(x + i, y + height - waveHeight, 1, waveHeight);
            }
        }

        static private void DrawWaves(ref dynamic a)
        {
            a.ctx.fillStyle = a.black;
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (var i = 0; i < 10; i++)
            {
                // Gives a random origin at least 5 pixels inside the right and bottom edges. Each
                // wave is a tenth of the canvas wide and as tall as the canvas.
                var x = JS.floor(JS.random() * (a.canvas.Item1 - 5));
                var y = JS.floor(JS.random() * (a.canvas.Item2 - 5));
                DrawWave(x + i, y, a.canvas.Item1 / 10, a.canvas.Item2, ref a);
            }
        }

        static private void DrawSineLines(ref dynamic a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            a.ctx.strokeStyle = "white";
            a.ctx.lineWidth = 2;

            for (var i = 0; i < 10; i++)
            {
                a.ctx.beginPath();
                // Each of the ten lines is traced across every column. Line i is shifted 10
                // columns in phase and bobs vertically by up to 5 pixels through sin(angle + i).
                for (var j = 0; j < a.canvas.Item1; j++)
                {
                    // Implement sine wave motion
                    var y = JS.sin((j + a.phase + i * 10) / 10) * 20 + a.canvas.Item2 / 2 + JS.sin(a.angle + i) * 5;
                    a.ctx.lineTo(j, y);
                }
                a.ctx.stroke();
            }

            for (var i = 0; i < 10; i++)
            {
                // Places ten dots on a radius-20 circle around the centre, at a.angle + i radians.
                var x = JS.sin(a.angle + i) * 20 + a.canvas.Item1 / 2;
                var y = JS.cos(a.angle + i) * 20 + a.canvas.Item2 / 2;
                a.ctx.beginPath();
                a.ctx.RAW_arc_fill(x, y, 2, 0, Math.PI * 2, false);
            }

            a.angle += 0.01;
            a.phase += 0.1;
        }

        internal static object CreatePoint(double x, double y, double z)
        {
            dynamic point = JS.Object();
            point.x = x;
            point.y = y;
            point.z = z;
            return point;
        }
    }
}
