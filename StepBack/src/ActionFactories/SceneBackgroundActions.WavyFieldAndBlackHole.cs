/*
 * Animated black-and-white backgrounds drawn on a `Canvas`, one frame per call. Each animation
 * routine takes its state object by ref. It clears the canvas to black, draws white shapes from
 * sines and cosines of phase fields, and then advances a phase so the next call draws the next
 * frame. Some routines build on small helpers: `flashyBars` uses `drawLine` and `drawPixel`, and
 * `matrixValues` runs `drawMaps`, which clears through `mapArea` and plots through `setMapDot`.
 * `waterSurface` draws its lines first and then dithers the canvas's `pixelBuffer` through
 * `floydSteinbergWithPatternAnimation`, so that order matters. In every state object,
 * `canvas.Item1` is used as the width and `canvas.Item2` as the height.
 */
using StepBack.Helpers;
using System;
using System.Runtime.CompilerServices;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        //[ACTIONSTART]
        static void wavyField(ref wavyFieldValue a)
        {

            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Draws a one-pixel sine trace, up to 4 pixels above or below `a.y`, in every column;
            // at phase 0 column 0 gets sin(0)*4 = 0, so it sits exactly on `a.y`.
            for (int i = 0; i < a.canvas.Item1; ++i)
            {
                double y = JS.sin(a.x + i * 2) * 4; // Adjust the frequency and amplitude as needed
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(i, a.y + y, 1, 1);
            }

            // Adds vertical strokes in every third column, reaching from the wave point back
            // toward `a.y`; the width is integer-divided, so 100 columns give 33 strokes.
            for (int i = 0; i < a.canvas.Item1 / 3; ++i)
            {
                double y = JS.sin(a.x + i * 2) * 4;
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(i * 3, a.y - y, 1, y);
            }

            for (int i = 0; i < a.canvas.Item1 / 5; ++i)
            {
                double y = JS.sin(a.x + i * 2) * 4; // Adjust the frequency and amplitude as needed
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(i * 5, a.y + y, 1, 1);
            }

            // Every tenth column gets a mirrored pair of strokes, one in the column and one 5
            // pixels to its right.
            for (int i = 0; i < a.canvas.Item1 / 10; ++i)
            {
                double y = JS.sin(a.x + i * 2) * 4;
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(i * 10, a.y - y, 1, y);
                a.ctx.fillRect(i * 10 + 5, a.y + y, 1, y);
            }

            // Update variables for animation
            a.x += 0.01; // Adjust the speed as needed
        }

        static void chaosField(ref chaosFieldValues a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Ten short polylines, each anchored at x in 40..80 and y in 20..40: floor(sin*20)+60
            // and floor(cos*10)+30. Each gets 5 segments from a tiny ellipse around its anchor,
            // with the ellipse's phase stepping by 0.2 per segment.
            for (int i = 0; i < 10; ++i)
            {
                double x = JS.floor(JS.sin(a.angle + i) * 20) + 60;
                double y = JS.floor(JS.cos(a.angle + i) * 10) + 30;

                a.ctx.beginPath();
                a.ctx.moveTo(x, y);

                for (int j = 0; j < 5; ++j)
                {
                    double x1 = x + JS.sin(a.angle + i + j / 5.0) * 4 - 2;
                    double y1 = y + JS.cos(a.angle + i + j / 5.0) * 2;

                    a.ctx.lineTo(x1, y1);
                }

                a.ctx.strokeStyle = "white";
                a.ctx.lineWidth = 1;

                a.ctx.stroke();
            }

            // Update variables for animation
            a.angle += a.waveSpeed;
        }

        static void uberWaves(ref uberWavesValues a)
        {
            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Points trace a Lissajous-like loop around the centre. The radii come from integer
            // division, so a 160x100 canvas gives x = 80 ± 40 and y = 50 ± 33. The coordinates are
            // also stored, so `xCoords` and `yCoords` must hold at least `nPoints` entries.
            for (int i = 0; i < a.nPoints; ++i)
            {
                double x = a.canvas.Item1 / 2 + JS.sin(a.offsetX + i * 0.1) * (a.canvas.Item1 / 4);
                double y = a.canvas.Item2 / 2 + JS.cos(a.offsetY + i * 0.2) * (a.canvas.Item2 / 3);

                a.xCoords[i] = x;
                a.yCoords[i] = y;

                a.ctx.fillStyle = "White";
                a.ctx.fillRect(x - 1, y - 1, 2, 2);
            }

            a.offsetX += 0.01;
            a.offsetY += 0.005;
        }

        static void blackHole(ref blackHoleValues a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            a.ctx.strokeStyle = "white";
            a.ctx.lineWidth = 2;

            // For each row `i`, one stroke joins (x1, i) to (x2, height-i). x1 swings ±40 around
            // the horizontal centre and x2 swings ±30, so the strokes cross near the middle row
            // and form a twisting band.
            for (int i = 0; i < a.canvas.Item2; ++i)
            {
                int x1 = (int)JS.floor(JS.sin(a.angle + i * a.speed) * 40 + a.canvas.Item1 / 2);
                int y1 = i;
                int x2 = (int)JS.floor(JS.cos(a.angle + (a.canvas.Item2 - i) * a.speed) * 30 + a.canvas.Item1 / 2);
                int y2 = a.canvas.Item2 - i;

                a.ctx.beginPath();
                a.ctx.moveTo(x1, y1);
                a.ctx.lineTo(x2, y2);
                a.ctx.stroke();

                // Fill in pixels around the lines
                for (int j = 0; j < a.canvas.Item1; ++j)
                {
                    // For each row, every column `j` is jittered by up to ±10 pixels in x and ±5
                    // in y. The bounds check drops dots that land off the canvas. This costs
                    // width*height fill calls per frame.
                    int x = (int)JS.floor(JS.sin(a.angle + j * a.speed) * 10 + j);
                    int y = (int)JS.floor(JS.cos(a.angle + j * a.speed) * 5 + i);

                    if (x >= 0 && x < a.canvas.Item1 && y >= 0 && y < a.canvas.Item2)
                    {
                        // `fillStyle` is still the black set for the clear, so these dots are
                        // filled in black over the white strokes.
                        a.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }

            // Update variables for animation
            a.angle += 0.01;
        }

        static void lissajousCurves(ref lissajousCurvesValues a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int i = 0; i < a.numPoints; ++i)
            {
                // `i * 10` and `i * 5` jump far along the sine between points, so consecutive
                // points scatter widely and the joined segments cross one another.
                int x = (int)(JS.sin(a.x + i * 10) * 50 + a.canvas.Item1 / 2);
                int y = (int)(JS.cos(a.y + i * 5) * 20 + a.canvas.Item2 / 2);

                // Point i-1 has already been overwritten earlier in this frame, so each segment
                // joins two current-frame positions.
                if (i > 0)
                {
                    a.ctx.beginPath();
                    a.ctx.moveTo(a.points[i - 1].x, a.points[i - 1].y);
                    a.ctx.lineTo(x, y);
                    a.ctx.strokeStyle = "white";
                    a.ctx.lineWidth = 2;
                    a.ctx.stroke();
                }

                // `points` grows by one object per index on the first frame and is then updated in
                // place, which keeps its length equal to the largest `numPoints` seen.
                if (i >= a.points.length)
                {
                    dynamic point = JS.Object();
                    point.x = x; point.y = y;
                    a.points.push(point);
                }
                else
                {
                    a.points[i].x = x;
                    a.points[i].y = y;
                }
            }

            // Update variables for animation
            a.x += a.speedX * 0.1;
            // On a 160-wide canvas, `speedX` is negated once `a.x` passes 160 or -160. Because `x`
            // is advanced before the test, it can overshoot by one step before it turns back.
            a.y += a.speedY * 0.05;

            // Reverse the direction if reaching canvas boundaries
            if (a.x > a.canvas.Item1 || a.x < -(a.canvas.Item1))
            {
                a.speedX *= -1;
            }
            if (a.y > a.canvas.Item2 || a.y < -(a.canvas.Item2))
            {
                a.speedY *= -1;
            }
        }


        static void floydSteinbergWithPatternAnimation(ref myFloydSteinbergWithPatternValues a)
        {

            // The buffer is copied so that diffused error accumulates in the copy while results go
            // to `pixelBuffer`. `ch` rows by `cw` columns must fit inside `pixelBuffer`.
            byte[][] imageData = new byte[a.ch][];
            for (var i = 0; i < a.ch; i++)
            {
                imageData[i] = new byte[a.cw];
                for (var j = 0; j < a.cw; j++)
                {
                    imageData[i][j] = a.ctx.pixelBuffer[i][j];
                }
            }

            for (int y = 0; y < a.ch; y++)
            {
                for (int x = 0; x < a.cw; x++)
                {
                    var index = imageData[y][x];
                    // Each pixel is thresholded at 128 to pure black or white, and the difference
                    // is pushed to unvisited neighbours in the weights 7, 3, 5 and 1 sixteenths.
                    // For example, 100 becomes 0 with error 100, so the right neighbour gets +43,
                    // below-left +18, below +31 and below-right +6.
                    var newPixel = index >= 128 ? (byte)255 : (byte)0;

                    
                    a.ctx.pixelBuffer[y][x] = newPixel;

                    

                    // A negative error darkens the neighbours. For example, 200 becomes 255 with
                    // error -55, and the right neighbour gets -385/16 = -24, since integer
                    // division truncates toward zero.
                    var error = (int)index - newPixel;

                    // Each sum is clamped to 0..255 before the byte cast, so saturated neighbours
                    // don't wrap around.
                    if (x + 1 < a.cw)
                        imageData[y][x + 1] = (byte)Math.Min(255, Math.Max(0, imageData[y][x + 1] + (error * 7) / 16));
                    if (y + 1 < a.ch)
                    {
                        if (x > 0)
                            imageData[y + 1][x - 1] = (byte)Math.Min(255, Math.Max(0, imageData[y + 1][x - 1] + (error * 3) / 16));
                        imageData[y + 1][x] = (byte)Math.Min(255, Math.Max(0, imageData[y + 1][x] + (error * 5) / 16));
                        if (x + 1 < a.cw)
                            imageData[y + 1][x + 1] = (byte)Math.Min(255, Math.Max(0, imageData[y + 1][x + 1] + (error) / 16));
                    }
                }
            }
        }

        static void waterSurface(ref myFloydSteinbergWithPatternValues a)
        {

            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);


            for (int y = 0; y < a.canvas.Item2; y++)
            {
                // `wave` runs from 0 to the full width. On a 160-wide canvas it is sin*80 + 80, so
                // each row gets a line from the left edge to a point that moves as the phase
                // advances.
                double wave = JS.sin(a.angle + y * a.offset) * (a.canvas.Item1 / 2) + a.canvas.Item1 / 2;
                a.ctx.strokeStyle = "white";
                a.ctx.lineWidth = 1;
                a.ctx.beginPath();
                a.ctx.moveTo(0, y);
                a.ctx.lineTo(wave, y);
                a.ctx.stroke();


                // The next row is drawn with its own phase as well. Every row except the last is
                // therefore stroked twice per frame: once here and once as `y` in the following
                // iteration.
                if (y + 1 < a.canvas.Item2)
                {
                    double wave2 = JS.sin(a.angle + (y + 1) * a.offset) * (a.canvas.Item1 / 2) + a.canvas.Item1 / 2;
                    a.ctx.beginPath();
                    a.ctx.moveTo(0, y + 1);
                    a.ctx.lineTo(wave2, y + 1);
                    a.ctx.stroke();
                }
            }

            // Dithering runs after the lines are drawn, so it thresholds the freshly drawn frame
            // in `pixelBuffer`.
            floydSteinbergWithPatternAnimation(ref a);
            // Update variables for animation
            a.angle += a.speed;
        }

        static void mapArea(ref mapAreaValues a)
        {
            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        }

        /// <summary>
        /// Coordinates are floored, so each dot snaps to the pixel that contains it.
        /// </summary>
        static void setMapDot(double x, double y, ref mapAreaValues a)
        {
            a.ctx.fillStyle = "White";
            a.ctx.fillRect((int)JS.floor(x), (int)JS.floor(y), 1, 1);
        }

        static void drawMaps(ref mapAreaValues a)
        {
            mapArea(ref a);

            JsArray<dynamic> lines = JS.Array();

            for (int i = 0; i < 100; ++i)
            {
                // Points lie on two circles of radius 20, one stepped twice as fast as the other.
                double x1 = JS.cos(i * 0.1 + a.angle) * 20;
                double y1 = JS.sin(i * 0.1 + a.angle) * 20;
                double x2 = JS.cos(i * 0.2 + a.angle) * 20;
                double y2 = JS.sin(i * 0.2 + a.angle) * 20;

                // The factor 4/(4-x2) is a perspective-like scale taken from the second circle. At
                // x2 = -20 it is 4/24 ≈ 0.17; at x2 = 0 it is 1. It grows without bound as x2
                // nears 4 and turns negative beyond it, which mirrors the point.
                double x = x1 * (4 / (4 - x2)) + a.canvas.Item1 / 2;
                double y = y1 * (4 / (4 - x2)) + a.canvas.Item2 / 2;

                lines.push(JS.Array(x, y));
            }

            // The positions are gathered in one pass and plotted in a second, reading each [x, y]
            // pair back as doubles.
            for (int i = 0; i < lines.length; ++i)
            {
                double x1 = (double)lines[i][0];
                double y1 = (double)lines[i][1];
                setMapDot(x1, y1, ref a);
            }
        }

        /// <summary>
        /// Runs `drawMaps` and then advances `angle`, so the 100 points rotate by 0.01 radian per
        /// frame.
        /// </summary>
        static void matrixValues(ref mapAreaValues a)
        {
            drawMaps(ref a);

            // Update variables for animation
            a.angle += 0.01;
        }

        static void windyDiagonals(ref windyDiagonalsValues a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int y = 0; y < a.canvas.Item2; y++)
            {
                for (int x = 0; x < a.canvas.Item1; x++)
                {
                    // The sine argument is constant where (x + offset)/10 + y/10 is constant,
                    // which is along lines where x + y is fixed, giving diagonal bands.
                    double wave = JS.sin((x + a.waveOffsetX) / 10 + y * 0.1);
                    // Only points in bands with |sin| > 0.5 qualify, and each lights with about
                    // 10% chance per frame, so the bands shimmer instead of appearing solid.
                    if (JS.abs(wave) > 0.5 && JS.random() > 0.9)
                    {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }

            // Update variables for animation
            a.waveOffsetX += 0.01;
        }


        /// <summary>
        /// Strokes with whatever `strokeStyle` and `lineWidth` the context currently holds.
        /// </summary>
        static void drawLine(double x1, double y1, double x2, double y2, ref flashyBarsValues a)
        {
            a.ctx.beginPath();
            a.ctx.moveTo(x1, y1);
            a.ctx.lineTo(x2, y2);
            a.ctx.stroke();
        }

        static void drawPixel(double x, double y, ref flashyBarsValues a)
        {
            a.ctx.fillStyle = "white";
            a.ctx.fillRect(x, y, 1, 1);
        }

        static void flashyBars(ref flashyBarsValues a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Draw lines with wave patterns
            for (int y = 0; y < a.canvas.Item2; y++)
            {
                // Row `y` gets a 10-pixel bar starting at floor(waveSpeedX*y). With waveSpeedX =
                // 0.5, row 20 spans x = 10..20, so the bars form a slanted line whose slope drifts
                // each frame.
                double x = JS.floor(a.waveSpeedX * y);
                drawLine(x, y, x + 10, y, ref a);
            }

            // Fill in pixels with random chance
            for (int y = 0; y < a.canvas.Item2; y += 2)
            {
                for (int x = 0; x < a.canvas.Item1; ++x)
                {
                    if (JS.random() > 0.5)
                    {
                        drawPixel(x, y, ref a);
                    }
                }
            }

            // Update variables for animation
            a.waveSpeedX -= 0.001;
            // Drifting down by 0.001 per frame, `waveSpeedX` takes thousands of frames to pass
            // -10, and then it jumps back to 10.
            if (a.waveSpeedX < -10)
            {
                a.waveSpeedX = 10;
            }
        }


        //[ACTIONEND]









        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class blackHoleValues
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Phase in radians, advanced by 0.01 per frame.
            /// </summary>
            public dynamic angle;
            /// <summary>
            /// Scales row and column indices into phase, which sets how tightly the strokes twist.
            /// </summary>
            public dynamic speed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class chaosFieldValues
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic angle;
            /// <summary>
            /// Added to `angle` once per frame.
            /// </summary>
            public dynamic waveSpeed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class flashyBarsValues
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Slope of the bar line: row `y` starts its bar at floor(waveSpeedX*y).
            /// </summary>
            public dynamic waveSpeedX;
            public dynamic waveSpeedY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class lissajousCurvesValues
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic numPoints;
            /// <summary>
            /// Phase for x; `speedX` moves it, and its sign flips when `x` leaves the range
            /// -width..width.
            /// </summary>
            public dynamic x;
            public dynamic y;
            /// <summary>
            /// Positions from the last drawn frame, reused as objects with `x` and `y` members.
            /// </summary>
            public JsArray<dynamic> points;
            public dynamic speedX;
            public dynamic speedY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class mapAreaValues
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Phase added to every point's angle, advanced by 0.01 per frame.
            /// </summary>
            public dynamic angle;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class myFloydSteinbergWithPatternValues
        {
            /// <summary>
            /// Row count for dithering; it is also the first index into `pixelBuffer`.
            /// </summary>
            public dynamic ch;
            /// <summary>
            /// Column count for dithering; it is the second index into `pixelBuffer`.
            /// </summary>
            public dynamic cw;
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic angle;
            /// <summary>
            /// Phase step per row, which sets how many wave periods fit down the canvas.
            /// </summary>
            public dynamic offset;
            public dynamic speed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class uberWavesValues
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic nPoints;
            /// <summary>
            /// Phases for x and y, advanced by 0.01 and 0.005 per frame, so the loop slowly changes
            /// shape.
            /// </summary>
            public dynamic offsetX;
            public dynamic offsetY;
            /// <summary>
            /// Index-addressed stores for each point's last x and y.
            /// </summary>
            public dynamic xCoords;
            public dynamic yCoords;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class wavyFieldValue
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Phase shared by all four passes, advanced by 0.01 per frame.
            /// </summary>
            public dynamic x;
            /// <summary>
            /// Baseline row around which the wave swings ±4 pixels.
            /// </summary>
            public dynamic y;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class windyDiagonalsValues
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Shifts the diagonal bands sideways by 0.01 per frame.
            /// </summary>
            public dynamic waveOffsetX;
        }
    }
}
