/*
 * Defines a set of animated backgrounds, each an Action<ScenePackage> property on the partial
 * SceneBackgroundActions class; the expression body builds a fresh delegate on every read. Each
 * action adds a transparent CharLayer to the package's raster and draws into a 119×58 Canvas
 * through JavaScript-style helpers (JS, JsArray, dynamic). It then loops for as long as
 * ActionFactory.CurrentBackground equals its own property name. On each new GameEngine.Frame the
 * loop bumps a local frameCount, runs one or more drawing steps, and flushes the canvas onto the
 * layer. Per-scene state lives in locals captured by local functions, so it persists across frames
 * and is rebuilt whenever the action runs again.
 */
using StepBack.Game;
using System;
using StepBack.Rendering;
using StepBack.Helpers;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using System.Threading;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Builds a torus of points once. Each frame it spins the stored points further, projects
        /// them with a perspective divide and draws each as a small white dot. The canvas is
        /// painted black only once, before the loop, so dots from earlier frames stay visible.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_PersonalSpikes => new Action<ScenePackage>((pck) =>
        {
            // Each run adds a new layer; this scene reaches it only through ctx.flush in the loop
            // below.
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            // The tuple only carries the size. Later width / 2 and height / 2 use integer
            // division, giving the centre 59, 29.
            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            ctx.fillStyle = "black";
            ctx.fillRect(0, 0, canvas.width, canvas.height);
            // Set once here and never changed inside fn, so every arc fill below is white.
            ctx.fillStyle = "white";

            // Define the torus parameters
            var torusPoints = new JsArray<dynamic>();
            // i steps the angle around the ring and j the angle around the tube, 10 degrees each,
            // giving 36 × 36 = 1296 points. The ring radius is 10 and the tube radius 5; for
            // example, i = j = 0 gives (15, 5, 0).
            for (var i = 0; i < 360; i += 10)
            {
                for (var j = 0; j < 360; j += 10)
                {
                    var x = JS.cos(i * JS.PI / 180) * (10 + JS.cos(j * JS.PI / 180) * 5);
                    var y = JS.cos(j * JS.PI / 180) * 5;
                    var z = JS.sin(i * JS.PI / 180) * (10 + JS.cos(j * JS.PI / 180) * 5);
                    // Each point is a three-element JS array, so fn can overwrite its coordinates
                    // in place.
                    var arr = JS.Array();
                    arr.push(x);
                    arr.push(y);
                    arr.push(z);
                    torusPoints.push(arr);
                }
            }

            var frameCount = 0;

            var frame = GameEngine.Frame;
            // Runs on the calling thread until another background name is set. The check happens
            // once per pass, so a switch is noticed after at most one sleep or one frame of
            // drawing.
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_PersonalSpikes))
            {
                // While the engine frame number is unchanged, the thread sleeps 15 ms. At most one
                // draw happens per engine frame, and frames that pass during a long draw are
                // skipped rather than caught up.
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                // Counts drawn frames, not engine frames; it is 1 on the first draw.
                frameCount++;

                fn();
                // Hands this frame's canvas to the layer only after fn has finished drawing.
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {

                // Both angles grow with frameCount and are applied to points that already hold
                // earlier rotations, so the turns add up. After n frames the total is
                // 0.01·n(n+1)/2 rad, for example 0.55 rad after 10 frames, so the spin speeds up
                // over time.
                var angleX = frameCount * 0.01;
                var angleZ = frameCount * 0.01;

                // Rotate the points
                for (var i = 0; i < torusPoints.length; i++)
                {
                    var point = torusPoints[i];
                    var x = point[0];
                    var y = point[1];
                    var z = point[2];

                    // These depend only on the frame, not on the point, so they are the same for
                    // all 1296 points in one call.
                    var cosX = JS.cos(angleX);
                    var sinX = JS.sin(angleX);
                    var cosZ = JS.cos(angleZ);
                    var sinZ = JS.sin(angleZ);

                    // Rotation in the y–z plane (about the x axis), computed from the original y
                    // and z.
                    var newY = y * cosX - z * sinX;
                    var newZ = y * sinX + z * cosX;

                    // The second rotation, in the x–z plane, uses the already rotated newZ, so the
                    // order of the two steps matters; swapping them gives a different orientation.
                    var newX = x * cosZ - newZ * sinZ;
                    newZ = x * sinZ + newZ * cosZ;

                    // Writing back mutates torusPoints, which is what carries the rotation into
                    // the next frame.
                    point[0] = newX;
                    point[1] = newY;
                    point[2] = newZ;
                }

                // Project the points to 2D
                var projectedPoints = new JsArray<dynamic>();
                for (var i = 0; i < torusPoints.length; i++)
                {
                    var point = torusPoints[i];
                    var x = point[0];
                    var y = point[1];
                    var z = point[2];
                    // Perspective divide with a camera offset of 15 and a scale of 20, then a
                    // shift to the canvas centre. For the starting point (15, 5, 0): x = 15/15·20
                    // + 59 = 79, y = 5/15·20 + 29 ≈ 35.7.
                    var xProjected = (x / (z + 15) * 20) + canvas.width / 2;
                    var yProjected = (y / (z + 15) * 20) + canvas.height / 2;
                    // Anonymous objects keep z so the sort can order them; they are read back
                    // through dynamic.
                    projectedPoints.push(new { x = xProjected, y = yProjected, z });
                }

                // Sort the points by distance to the camera
                projectedPoints.sort((a, b) =>
                {
                    // The result is negative when a.z < b.z, so the order is ascending z. Points
                    // with larger z are drawn last and end up on top where dots overlap.
                    return a.z - b.z;
                });

                // Draw the points
                for (var i = 0; i < projectedPoints.length; i++)
                {
                    var point = projectedPoints[i];
                    var x = point.x;
                    var y = point.y;

                    ctx.beginPath();
                    // A radius-1 full circle, filled with the white fillStyle set before the loop.
                    ctx.arc(x, y, 1, 0, JS.PI * 2);
                    ctx.fill();
                }
            }
        });

        /// <summary>
        /// Precomputes offset tables for every 23rd slot, but each frame draws only slot 0's 11
        /// full-width horizontal lines. Nothing here depends on frameCount and the canvas is not
        /// cleared, so the picture is the same every frame.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_PhasingDotLines => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            var resolution = 119;
            // floor(119 / 5) = 23, so slots 0, 23, 46, 69, 92 and 115 get a table.
            var numPixelsPerWave = (int)Math.Floor(resolution / 5d);

            var pixelPositions = new JsArray<JsArray<double>>();
            // Fills every slot with an empty array first, so the indexed writes below and the
            // reads of pixelPositions[0] have an element to address.
            for (var i = 0; i < resolution; i++)
            {
                pixelPositions.Add(new JsArray<double>());
            }
            for (var i = 0; i < resolution; i++)
            {
                if (i % numPixelsPerWave == 0)
                {
                    pixelPositions[i] = new JsArray<double>();
                    // Math.Floor(11.6) is 11, so j runs from 0 to 10.
                    for (var j = 0; j < Math.Floor(11.6); j++)
                    {
                        // Offset j is sin(jπ/11)·(j+1). For example, j = 0 gives 0, j = 5 about
                        // 5.94, j = 7 about 7.28 and j = 10 about 3.10, so all lines fall between
                        // rows 0 and roughly 7.3.
                        pixelPositions[i].push(JS.sin(j * JS.PI / Math.Floor(11.6)) * (j + 1));
                    }
                }
            }

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_PhasingDotLines))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {

                ctx.strokeStyle = "white";
                // Only table 0 is drawn; each entry becomes one line across the whole width at
                // that y.
                for (var i = 0; i < pixelPositions[0].length; i++)
                {
                    ctx.beginPath();
                    ctx.moveTo(0, pixelPositions[0][i]);
                    ctx.lineTo(canvas.width, pixelPositions[0][i]);
                    ctx.stroke();
                }
            }
        });

        /// <summary>
        /// Draws five patches of 2×2 white squares around fixed centres. Each patch grows and
        /// shrinks with a sine of frameCount offset by its index, so the five pulse out of step.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_PlasmaWall => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            ctx.fillStyle = "black";
            ctx.fillRect(0, 0, canvas.width, canvas.height);

            // fn never changes angle, so it stays 0 and the five centres stay fixed.
            var angle = 0.0;

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_PlasmaWall))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                for (var i = 0; i < 5; i++)
                {
                    // The centres use different angular steps in x (π/2.5) and y (π/3.5). For i =
                    // 1: x = 59 + 30·sin(0.4π) ≈ 87.5 and y = 29 + 20·cos(π/3.5) ≈ 41.5. i = 0
                    // gives (59, 49).
                    var centerX = canvas.width / 2 + 30 * JS.sin(angle + JS.PI / 2.5 * i);
                    var centerY = canvas.height / 2 + 20 * JS.cos(angle + JS.PI / 3.5 * i);

                    // fill the area with black dithering
                    for (var x = 0; x < canvas.width; x++)
                    {
                        for (var y = 0; y < canvas.height; y++)
                        {
                            // index is four times the row-major cell number and is used as both x
                            // and y, so only values below 58 land inside the canvas. Only the
                            // row-0 cells x = 0..14 reach it, painting the diagonal points (0,0),
                            // (4,4) … (56,56).
                            var index = (y * canvas.width + x) * 4;
                            ctx.fillStyle = "black";
                            ctx.fillRect(index, index, 1, 1);
                        }
                    }

                    // create a circle with a grid of black and white dots
                    var squareSize = 2; // adjust the size of the dots as needed
                    var gridSize = 10; // adjust the size of the grid as needed

                    ctx.fillStyle = "white";
                    // x and y run from 0 to 10 inclusive in steps of 2 pixels. Each patch
                    // therefore covers offsets 0..20 to the right of and below its centre, a
                    // quarter of a disc.
                    for (var y = 0; y <= gridSize; y++)
                    {
                        for (var x = 0; x <= gridSize; x++)
                        {
                            var circleX = centerX + x * squareSize;
                            var circleY = centerY + y * squareSize;
                            // Because circleX − centerX is just 2x, this equals 2·√(x² + y²) and
                            // does not depend on the centre.
                            var dist = JS.Math.sqrt(JS.Math.pow(circleX - centerX, 2) + JS.Math.pow(circleY - centerY, 2));

                            // adjust the threshold to create a dithered circle
                            if (dist <= 10 + 10 * JS.Math.sin((frameCount + i) * 0.1))
                            {
                                // The threshold 10 + 10·sin((frameCount + i)·0.1) swings between 0
                                // and 20 with a period of about 63 frames. At the peak, every grid
                                // cell with x² + y² ≤ 100 gets a square.
                                ctx.fillRect(circleX, circleY, squareSize, squareSize);
                            }
                        }
                    }
                }
            }
        });

        /// <summary>
        /// Builds twelve short wave shapes once. Each frame it clears to black and draws them side
        /// by side, all raised and lowered together by a slow sine of frameCount.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_PressureFire => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            var waves = JS.Array();
            double xSpeed = 0.5;
            double ySpeed = 1;
            var waveSize = 10;
            var amplitude = 5;

            // Runs once before the loop. C# allows the call here because fn reads only canvas,
            // waveSize and waves, all of which are assigned above.
            fn();


            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_PressureFire))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                gn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                // i = 0, 10, …, 110 gives 12 waves, one per 10-column strip.
                for (var i = 0; i < canvas.width; i += waveSize)
                {
                    var positions = JS.Array();
                    for (var j = 0; j < waveSize; j++)
                    {
                        // Offset j is sin(jπ/10)·(j+1): 0 at j = 0, 6 at j = 5, about 6.7 at j =
                        // 6, falling to about 3.1 at j = 9.
                        positions.push(JS.sin(j * JS.PI / waveSize) * (j + 1));
                    }
                    waves.push(new { positions, phase = (JS.random() * JS.PI) });
                }
            }

            void gn()
            {
                // Clearing first means only the current frame's waves are visible.
                ctx.fillStyle = "black";
                ctx.fillRect(0, 0, canvas.width, canvas.height);

                ctx.strokeStyle = "white";
                ctx.lineWidth = 1.5;
                // One full up-and-down cycle takes 360 frames. startY ranges from −5 to 5; for
                // example, it is 5 at frameCount 90.
                var startY = JS.sin(frameCount * JS.PI / 180) * amplitude;

                for (var i = 0; i < waves.length; i++)
                {
                    dynamic wave = waves[i];
                    var positions = wave.positions;
                    // Wave i starts at column 10·i, so the strips sit edge to edge.
                    var startX = i * waveSize;

                    ctx.beginPath();
                    ctx.moveTo(startX, startY + positions[0]);

                    // j runs up to waveSize inclusive, giving 11 points. j % positions.length
                    // wraps the last one back to positions[0] = 0, so each strip ends at its
                    // starting height on column startX + 10.
                    for (var j = 0; j <= waveSize; j++)
                    {
                        var x = startX + j;
                        var y = startY + positions[j % positions.length];

                        ctx.lineTo(x, y);
                        ctx.moveTo(x, y);
                    }
                    ctx.closePath();
                    ctx.stroke();
                }
            }
        });

        /// <summary>
        /// Moves a 20×20 square outline around an ellipse about the centre. The canvas is never
        /// cleared, so the outlines pile up into a trail.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_PullingRope => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            double xSpeed = 1;
            double ySpeed = 0.5;
            double angle = 0;

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_PullingRope))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                // angle is in radians and grows 0.005 per frame, so one lap of the ellipse takes
                // about 2π / 0.005 ≈ 1257 frames. The reset at 360 only happens after 72,000
                // frames.
                angle = angle + 0.005;
                if (angle >= 360)
                {
                    angle = 0;
                }

                // With xSpeed 1 and ySpeed 0.5 the radii are 30 and 10. On the first frame, angle
                // 0.005 puts the centre near (89, 29.05), so the outline spans (79, 19.05) to (99,
                // 39.05).
                var x = canvas.width / 2 + 30 * JS.cos(angle) * xSpeed;
                var y = canvas.height / 2 + 20 * JS.sin(angle) * ySpeed;

                ctx.strokeStyle = "white";
                ctx.strokeRect(x - 10, y - 10, 20, 20);
            }
        });

        /// <summary>
        /// Shades each pixel with a 2×2 ordered pattern chosen from the sine of its column's
        /// position. This gives bands across the width that run from solid white through a
        /// checkerboard to black.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_SpinningColumn => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            double angle = 0;
            double speed = 0.05;
            // Ten 2×2 masks ordered by density. Entries 4 to 9 are all ones, so any shade of 4 or
            // more is solid white.
            var ditherPatterns = new int[10][];
            ditherPatterns[0] = new int[] { 0, 0, 0, 0 };
            ditherPatterns[1] = new int[] { 1, 0, 0, 0 };
            ditherPatterns[2] = new int[] { 1, 0, 0, 1 };
            ditherPatterns[3] = new int[] { 1, 0, 1, 1 };
            ditherPatterns[4] = new int[] { 1, 1, 1, 1 };
            ditherPatterns[5] = new int[] { 1, 1, 1, 1 };
            ditherPatterns[6] = new int[] { 1, 1, 1, 1 };
            ditherPatterns[7] = new int[] { 1, 1, 1, 1 };
            ditherPatterns[8] = new int[] { 1, 1, 1, 1 };
            ditherPatterns[9] = new int[] { 1, 1, 1, 1 };

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SpinningColumn))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                for (var y = 0; y < canvas.height; y++)
                {
                    for (var x = 0; x < canvas.width; x++)
                    {
                        // Maps x across one full turn: x = 0 gives 0 rad and x = 70 about 3.70
                        // rad.
                        var localAngle = angle + (x / (double)canvas.width) * JS.PI * 2;
                        // shadow lies in 0..10 and is truncated to a pattern index. For example: x
                        // = 0 gives 5, solid white; x = 70 gives sin ≈ −0.53, so 2.37 and pattern
                        // 2, a checkerboard; x = 89 gives sin ≈ −1, so 0, black.
                        var shadow = 5 + JS.sin(localAngle) * 5;
                        var dither = ditherPatterns[((int)shadow)];

                        // (y % 2)·2 + (x % 2) picks the mask entry for the pixel's place in its
                        // 2×2 tile: 0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right.
                        // Pattern 2, {1,0,0,1}, therefore lights (even, even) and (odd, odd)
                        // pixels.
                        var pixel = (dither[(y % 2) * 2 + (x % 2)] == 1) ? 1 : 0;
                        ctx.fillStyle = pixel == 1 ? "white" : "black";
                        ctx.fillRect(x, y, 1, 1);
                    }
                }
            }
        });

        /// <summary>
        /// Every eighth frame, paints a 23×11 grid of 5×5 blocks white or black from the bits of
        /// state. The grid covers 115×55 pixels, so fn never touches the rightmost 4 columns or the
        /// bottom 3 rows.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_QrGenerator => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            var pixelSize = 5;
            // Integer division: 58 / 5 = 11 rows and 119 / 5 = 23 columns.
            int rows = canvas.height / pixelSize;
            int cols = canvas.width / pixelSize;
            int state = 2;

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_QrGenerator))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;
                // frameCount starts at 1, so the first paint happens on the eighth drawn frame;
                // until then flush sends the canvas as it was created.
                if (frameCount % 8 == 0)
                    fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                for (var i = 0; i < cols; i++)
                {
                    for (var j = 0; j < rows; j++)
                    {

                        var x = i * pixelSize;
                        var y = j * pixelSize;

                        // Cell (i, j) tests bit i + j·23. C# masks an int shift count to its low
                        // five bits, so cells whose numbers differ by 32 test the same bit. For
                        // example, (1, 0) and (10, 1), numbered 1 and 33, both test bit 1.
                        ctx.fillStyle = (JS.@int(state) & (1 << (i + j * cols))) > 0 ? "white" : "black";
                        ctx.fillRect(x, y, pixelSize, pixelSize);
                    }
                }
            }
        });

        /// <summary>
        /// Plots two sine traces of 2×2 white dots across the width. fn runs twice per frame and
        /// shifts the traces on each call; the canvas is never cleared, so the dots build up into
        /// bands.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_QuadHelix => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");

            double angle = 0;

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_QuadHelix))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                for (var x = 0; x < canvas.width; x++)
                {
                    // The wave repeats every 15 columns, since 4x·π/30 = 2π at x = 15. Each call
                    // adds 0.1 to angle, shifting the argument by 1 and the wave by a quarter
                    // column. For example, x = 0 with angle 0 gives y1 = 29.
                    var y1 = JS.sin((x * 4 - angle * 10) * JS.PI / 30) * 20 + canvas.height / 2;
                    // π is added before the π/30 scale, so this trace leads the first by π²/30 ≈
                    // 0.33 rad, about 0.8 of a column. It is also drawn one column further right.
                    var y2 = JS.sin((x * 4 - angle * 10 + JS.PI) * JS.PI / 30) * 20 + canvas.height / 2;

                    var color1 = "white";
                    var color2 = "white";

                    ctx.fillStyle = color1;
                    ctx.fillRect(x, y1, 2, 2);
                    ctx.fillStyle = color2;
                    ctx.fillRect(x + 1, y2, 2, 2);
                }
                // Updating angle inside fn is what makes the second call in the same frame draw a
                // shifted copy.
                angle += 0.1;
            }
        });

        /// <summary>
        /// Runs fn twice per new frame. Each call repaints the whole canvas black, so the flushed
        /// picture is plain black.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_RadarDetection => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            var x = 0.0;
            var y = 0.0;
            // A jagged array of 58 rows by 119 bytes, one byte per canvas cell.
            var previousFrame = new byte[canvas.height][];
            for (int row = 0; row < canvas.height; row++)
            {
                previousFrame[row] = new byte[canvas.width];
            }
            var random = new Random();

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_RadarDetection))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                // NextDouble returns a value in [0, 1), so x grows by less than 0.07 and y by less
                // than 0.23 per call.
                x += 0.07 * random.NextDouble();
                y += 0.23 * random.NextDouble();

                // Clears the canvas and then fills it black, in that order.
                ctx.clearRect(0, 0, canvas.width, canvas.height);
                ctx.fillStyle = "black";
                ctx.fillRect(0, 0, canvas.width, canvas.height);
            }
        });

        /// <summary>
        /// Builds a 10,000-point torus once, then hands it with the canvas to torusStep on every
        /// frame through a CanvasScope passed by ref.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_RotatingDonutParticles => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            ctx.fillStyle = "black";
            ctx.fillRect(0, 0, canvas.width, canvas.height);
            ctx.fillStyle = "white";

            var torusPoints = new JsArray<dynamic>();
            // i and j step 0.1 rad over 100 values, reaching 9.9 rad, about one and a half turns,
            // so later points retrace earlier ones. The ring radius is 2 and the tube radius 1,
            // with the ring in the x–y plane; i = j = 0 gives (3, 0, 0).
            for (var i = 0; i < 100; i++)
            {
                for (var j = 0; j < 100; j++)
                {
                    var x = JS.cos(i * 0.1) * (2 + JS.cos(j * 0.1));
                    var y = JS.sin(i * 0.1) * (2 + JS.cos(j * 0.1));
                    var z = JS.sin(j * 0.1);
                    var arr = JS.Array();
                    arr.push(x);
                    arr.push(y);
                    arr.push(z);
                    torusPoints.push(arr);
                }
            }

            var frameCount = 0;

            // Passing by ref lets torusStep change the scope variable itself and have that change
            // seen on the next frame.
            var donut = new CanvasScope { ctx = ctx, canvas = canvas, torusPoints = torusPoints };
            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_RotatingDonutParticles))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                torusStep(ref donut);
                ctx.flush(charLayer, false);
            }
        });

        /// <summary>
        /// Packs its settings into a SquareWaveState and calls DrawSquareWave on it twice per
        /// frame.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_RotatingSquareSpine => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            var RESOLUTION = 8;
            double angle = 0;
            double waveHeight = 20;
            double speed = 0.05;

            var frameCount = 0;

            // The values are copied into the state, so changes DrawSquareWave makes through the
            // ref never reach the locals above. The state alone carries them from call to call.
            var spine = new SquareWaveState { ctx = ctx, canvas = canvas, RESOLUTION = RESOLUTION, angle = angle, waveHeight = waveHeight, speed = speed };
            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_RotatingSquareSpine))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                DrawSquareWave(ref spine);
                DrawSquareWave(ref spine);
                ctx.flush(charLayer, false);
            }
        });

        /// <summary>
        /// fn draws nothing, so each frame flushes the canvas as it was created. The action still
        /// holds its thread and layer until the background name changes.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_RoundMovingBorders => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_RoundMovingBorders))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
            }
        });

        /// <summary>
        /// Strokes a sine polyline whose start point bounces around the canvas, and writes a
        /// "Frame: n" label. Nothing is cleared, so strokes and labels draw over each other.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_RunningSpine => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            var x = 0.0;
            var y = 0.0;
            var speedX = 1.0;
            var speedY = 1.0;

            // This frame is fn's own draw counter for the label; the engine frame is tracked in
            // frame2.
            var frame = 0;

            var frameCount = 0;

            var frame2 = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_RunningSpine))
            {
                if (GameEngine.Frame == frame2)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame2 = GameEngine.Frame;

                frameCount++;

                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                ctx.fillStyle = "#ffffff";

                // Draw main spine
                ctx.beginPath();
                ctx.moveTo(x, y + (5 * JS.Math.cos(x * 0.05))); // offsetting the spine in the y-axis by 5 pixels
                for (int i = 0; i <= canvas.width; i++)
                {
                    var xi = i + x;
                    // At 7° per column the wavelength is about 51 columns, and the 5·cos(x·0.05)
                    // term shifts the whole line with the start position. On the first call (x = y
                    // = 0), i = 0 gives yi = floor(−10 + 0 + 5) = −5 and i = 13 gives floor(4.998)
                    // = 4.
                    var yi = JS.Math.floor((y - 10d) + (10 * JS.Math.sin(xi * 7 * JS.PI / 180)) + (5 * JS.Math.cos(x * 0.05))); // offsetting the spine in the y-axis by 5 pixels
                    ctx.lineTo(xi, yi);
                }
                ctx.stroke();

                frame++;

                // Update position
                x += speedX;
                // x rises by 1 until it passes 119 (at 120), then falls until it passes 0 (at −1),
                // so the start point goes one step beyond each edge before turning.
                if (x > canvas.width)
                {
                    speedX = -speedX;
                }
                else if (x < 0)
                {
                    speedX = Math.Abs(speedX);
                }
                // Same bounce vertically: y turns at 59 and at −1.
                y += speedY;
                if (y > canvas.height)
                {
                    speedY = -speedY;
                }
                else if (y < 0)
                {
                    speedY = Math.Abs(speedY);
                }

                // Draw frame count
                ctx.font = "12px Arial";
                ctx.fillStyle = "#ffffff";
                // frame counts fn calls, so it matches frameCount here. The label is redrawn at
                // (10, 20) each frame over the previous one.
                ctx.fillText("Frame: " + frame, 10, 20);
            }
        });

        /// <summary>
        /// Moves a point diagonally, bouncing off the edges, and stamps up to 360 sparse white
        /// squares centred on it, sized by the point's distance from the centre. The canvas is
        /// never cleared, so the stamps leave a trail.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ScanBeam => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            var x = 0.0;
            var y = 0.0;
            var speedX = 1.0;
            var speedY = 1.0;
            var radius = 10.0;
            var waveSpeed = 0.05;

            var ditherMatrix = new int[][] {
                new int[]{ 0, 8, 2, 10 },
                new int[]{ 12, 4, 14, 6 },
                new int[]{ 3, 11, 1, 9 },
                new int[]{ 15, 7, 13, 5 }
            };

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_ScanBeam))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                x += speedX;
                y += speedY;

                // The direction test stops a reflection from flipping back while the point is
                // still past the edge. Starting at (0, 0) with speed 1, the point reaches y = 58
                // on frame 58 and x = 119 on frame 119.
                if (x >= canvas.width && speedX > 0 || x <= 0 && speedX < 0)
                {
                    speedX = -speedX;
                }
                if (y >= canvas.height && speedY > 0 || y <= 0 && speedY < 0)
                {
                    speedY = -speedY;
                }

                ctx.strokeStyle = "white";
                for (int angle = 0; angle < 360; angle++)
                {
                    // Calculate the size of the scanning beam based on overlap with other shapes
                    var distanceToMid = JS.Math.sqrt(JS.Math.pow(x - canvas.width / 2, 2) + JS.Math.pow(y - canvas.height / 2, 2));
                    // distanceToMid is measured from (59, 29); maxRadius is never below radius,
                    // 10.
                    var maxRadius = JS.Math.max(distanceToMid, radius);
                    // waveSpeed·10 = 0.5, so the inner angle is angle·π/2880, running from 0 to
                    // about 0.39 rad. Its cosine falls from 1 to about 0.924, so the |sin| factor
                    // rises from 0 to about 0.46. For example, on frame 1 at (1, 1) the distance
                    // is √(58² + 28²) ≈ 64.4, so at angle 359 currentRadius ≈ 29.5.
                    var currentRadius = JS.Math.abs(JS.Math.sin(2 * JS.PI * JS.cos((double)angle * JS.PI / 180 / 8 * waveSpeed * 10))) * maxRadius;

                    // 4·r / (2·10) = r / 5, then floored. So 29.5 gives size 5, while angle 0
                    // gives size 0 and draws nothing.
                    var size = (int)JS.Math.floor(4 * currentRadius / (2 * radius));

                    // Fill in each pixel based on dither pattern
                    for (int row = 0; row < size; row++)
                    {
                        for (int col = 0; col < size; col++)
                        {
                            // col / 2 and row / 2 are integer divisions, so floor and ceil receive
                            // whole numbers and both branches give row + col / 2.
                            var i = (int)(row % 2 == 0 ? row + JS.Math.floor(col / 2) : row + JS.Math.ceil(col / 2));
                            // Likewise j = col − row / 2, which goes negative once row / 2 exceeds
                            // col.
                            var j = (int)(col % 2 == 0 ? col - JS.Math.floor(row / 2) : col - JS.Math.ceil(row / 2));
                            // (v % 4 + 4) % 4 keeps the index in 0..3 for negative i or j, because
                            // C# % keeps the sign of the dividend.
                            var cell = ditherMatrix[(i % 4 + 4) % 4][(j % 4 + 4) % 4];
                            // The matrix holds each of 0..15 exactly once, so only the cells equal
                            // to 0 or 1 light a pixel: 2 of every 16 positions.
                            if (cell == 0)
                            {
                                ctx.fillStyle = "white";
                                // size / 2 is integer division and centres the square on the
                                // moving point; size 5, for example, offsets by 2.
                                ctx.fillRect(x + j - size / 2, y + i - size / 2, 1, 1);
                            }
                            else if (cell == 1)
                            {
                                ctx.fillStyle = "white";
                                ctx.fillRect(x + j - size / 2, y + i - size / 2, 1, 1);
                            }
                        }
                    }
                }
            }
        });

        /// <summary>
        /// Every fourth frame, repaints the canvas as a checkerboard of 2×2 blocks; the pattern
        /// never changes.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ScratchWireStatic => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_ScratchWireStatic))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                // frameCount starts at 1, so the first paint happens on the fourth drawn frame.
                if (frameCount % 4 == 0)
                {
                    for (var y = 0; y < canvas.height; y += 2)
                    {
                        for (var x = 0; x < canvas.width; x += 2)
                        {
                            // With x and y both even, (x + y) % 4 == 0 alternates block by block:
                            // (0,0) is white, (2,0) black, (2,2) white.
                            ctx.fillStyle = ((x + y) % 4 == 0) ? "white" : "black";
                            ctx.fillRect(x, y, 2, 2);
                        }
                    }
                }
            }
        });

        /// <summary>
        /// Each frame clears to black and splits the canvas into 4×4 regions in checker order.
        /// White regions get a fresh scatter of random dots and flicker; black regions get black
        /// dots on black and stay dark.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ScrollField => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            double angle = 0.0;
            var ditherMatrix = new int[,] {
                {0, 12, 3, 15},
                {8, 4, 11, 7},
                {2, 14, 1, 13},
                {10, 6, 9, 5}
            };

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_ScrollField))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                ctx.fillStyle = "black";
                ctx.fillRect(0, 0, canvas.width, canvas.height);

                for (var y = 0; y < 4; y++)
                {
                    for (var x = 0; x < 4; x++)
                    {
                        // fn never changes angle, so the colour depends only on region parity:
                        // (0,0) and (1,1) are white, (1,0) is black.
                        var color = (((int)angle + x + y) % 2 == 0 ? "white" : "black");

                        // canvas.width / 4 = 29 and canvas.height / 4 = 14, so each region gets
                        // 29·14 = 406 dots, and dots can land on the same pixel.
                        for (var i = 0; i < JS.@int(canvas.width / 4); i++)
                        {
                            for (var j = 0; j < JS.@int(canvas.height / 4); j++)
                            {
                                ctx.fillStyle = color;
                                // Region starts use integer division, x·119/4 and y·58/4, giving
                                // columns 0, 29, 59, 89 and rows 0, 14, 29, 43. Each dot is offset
                                // from its start by a random fraction of one region width and
                                // height.
                                ctx.fillRect(JS.@int((x * canvas.width / 4) + (canvas.width / 4) * JS.Math.random()), JS.@int((y * canvas.height / 4) + (canvas.height / 4) * JS.Math.random()), 1, 1);
                            }
                        }
                    }
                }
            }
        });

        /// <summary>
        /// Creates 100 short random line segments once, then each frame clears the canvas and
        /// redraws the same segments in white.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ShakingCrookedLines => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            double xSpeed = 1;
            double ySpeed = 1;
            var lineSegments = JS.Array();

            for (var i = 0; i < 100; i++)
            {
                // Start points are spread over the canvas by scaling JS.random by its width and
                // height.
                lineSegments.push(fn(JS.random() * canvas.width, JS.random() * canvas.height));
            }

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_ShakingCrookedLines))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                gn();
                ctx.flush(charLayer, false);
            }
            return;

            // Builds a segment as nested anonymous objects whose end is offset from the start by
            // JS.random()·5 − 2.5 on each axis. It is returned as dynamic so gn can read start and
            // end without a named type.
            dynamic fn(double x, double y)
            {
                return new
                {
                    start = new { x, y },
                    end = new
                    {
                        x = x + JS.random() * 5 - 2.5,
                        y = y + JS.random() * 5 - 2.5
                    }
                };
            }

            void gn()
            {
                ctx.clearRect(0, 0, canvas.width, canvas.height);

                ctx.strokeStyle = "white";

                // The segments are fixed after setup, so every frame shows the same picture.
                foreach (dynamic segment in lineSegments)
                {
                    ctx.beginPath();
                    ctx.moveTo(segment.start.x, segment.start.y);
                    ctx.lineTo(segment.end.x, segment.end.y);
                    ctx.stroke();
                }
            }
        });

        /// <summary>
        /// Three times per frame, strokes for every pixel a white arc centred on that pixel, with a
        /// radius equal to its distance from a reference point, from the pixel's angle to 0.01 rad.
        /// The canvas is never cleared.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_SlowParticleBlur => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            double angle = 0;
            ushort offset = 10;

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SlowParticleBlur))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                fn();
                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                // centerX takes height / 2 = 29 and centerY takes width / 2 = 59, so the reference
                // point is (29, 59), below the 58-row canvas, and every dy is negative.
                var centerX = canvas.height / 2;
                var centerY = canvas.width / 2;

                for (var x = 0; x < canvas.width; x++)
                {
                    for (var y = 0; y < canvas.height; y++)
                    {
                        var dx = x - centerX;
                        var dy = y - centerY;
                        // For example, pixel (0, 0) gives dx = −29, dy = −59, dist ≈ 65.7 and
                        // pixelAngle ≈ −2.03 rad.
                        var dist = JS.Math.sqrt(dx * dx + dy * dy);
                        var pixelAngle = JS.Math.atan2(dy, dx);

                        if (Math.Abs(pixelAngle - angle) < 0.01)
                        {
                            continue;
                        }

                        ctx.strokeStyle = "white";
                        ctx.lineWidth = 1;

                        ctx.beginPath();
                        ctx.arc(x, y, dist, pixelAngle, 0.01);
                        ctx.stroke();
                    }
                }
                // With three calls per frame, angle grows by 0.03 per frame.
                angle += 0.01;
            }
        });

        /// <summary>
        /// Plots one white pixel per fn call. With waveHeight at 0 and inputs that never change,
        /// every call lands on the centre (59, 29).
        /// </summary>
        public Action<ScenePackage> BG_JsPort_SlowSineChain => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            double waveHeight = 0;
            double speedX1 = -1;
            double speedY1 = 0.2;
            double speedX2 = 1;
            double speedY2 = 0.3;

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SlowSineChain))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                // Center of canvas
                var centerX = canvas.width / 2;
                var centerY = canvas.height / 2;

                // First sine wave
                var x1 = centerX + waveHeight * JS.Math.sin(centerY * speedX1);
                var y1 = centerY + waveHeight * JS.Math.cos(centerX * speedY1);

                // Second sine wave
                var x2 = centerX + waveHeight * JS.Math.sin(centerY * speedX2);
                var y2 = centerY + waveHeight * JS.Math.cos(centerX * speedY2);

                // Draw pixels
                ctx.fillStyle = "#FFFFFF";
                ctx.fillRect(x1, y1, 1, 1);
            }
        });

        /// <summary>
        /// Moves a white dot along a curve around (59.5, 29.5), driven by JS.Date().now() rather
        /// than by frameCount. The canvas is never cleared, so the dot leaves a trail.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_SlowSpikeSine => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            double centerX = 59.5;
            double centerY = 29.5;
            double radius = 10;
            double speedX = 0.05;
            double speedY = 0.02;

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SlowSpikeSine))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                // speedX and speedY are in the ratio 5:2, so x and y trace a Lissajous curve with
                // that frequency ratio within 10 of the centre: x in 49.5..69.5, y in 19.5..39.5.
                // Each of the two calls per frame reads the clock separately.
                var x = centerX + radius * JS.Math.sin(speedX * JS.Date().now());
                var y = centerY + radius * JS.Math.cos(speedY * JS.Date().now());

                // The translate is undone right after the 1×1 fill, so the next call starts from
                // the untranslated origin; without the undo, the offsets would add up across
                // calls.
                ctx.translate(x, y);
                ctx.fillStyle = "white";
                ctx.fillRect(0, 0, 1, 1);
                ctx.translate(-x, -y);
            }
        });

        /// <summary>
        /// Each frame clears to black and strokes one short line of random height and length. It
        /// then moves the start right by that length and down by 0.1, wrapping at the right and
        /// bottom edges.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_SoundWave => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            var x = 0.0;
            var y = 0.0;
            var speedX = 0.1;
            var speedY = 0.1;
            double maxSize = 10, minSize = 1;
            double maxAmplitude = 3, minAmplitude = 1;

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_SoundWave))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                // floor(r·(max − min + 1)) + min maps an r in [0, 1) to a whole number from min to
                // max: 1..3 here and 1..10 for size below.
                var amplitude = JS.Math.floor(JS.Math.random() * (maxAmplitude - minAmplitude + 1)) + minAmplitude;
                var size = JS.Math.floor(JS.Math.random() * (maxSize - minSize + 1)) + minSize;

                ctx.fillStyle = "black";
                ctx.fillRect(0, 0, canvas.width, canvas.height);

                ctx.strokeStyle = "white";
                ctx.lineWidth = 2;
                ctx.beginPath();
                var posX = x;
                var posY = y + (amplitude * JS.Math.sin(x));
                ctx.moveTo(posX, posY);
                for (var i = 0; i < size; i++)
                {
                    var newPosX = posX + speedX;
                    // x does not change inside the loop, so every step adds the same
                    // amplitude·sin(x + 0.1) and the path is straight. For example, with amplitude
                    // 2, size 5 and x = y = 0, each step rises about 0.2 and ends near (0.5, 1.0);
                    // the extra lineTo then goes to (1.0, 1.0).
                    var newPosY = posY + (amplitude * JS.Math.sin(x + speedX));
                    ctx.lineTo(newPosX, newPosY);
                    posX = newPosX;
                    posY = newPosY;
                }
                ctx.lineTo(posX + (speedX * size), posY);
                ctx.stroke();

                // x advances by 0.1 to 1.0 per frame depending on size. x and y return to 0 once
                // they pass the right and bottom edges.
                x += speedX * size;
                y += speedY;

                if (x > canvas.width)
                {
                    x = 0;
                }
                if (y > canvas.height)
                {
                    y = 0;
                }
            }
        });

        /// <summary>
        /// On a 2-pixel grid, paints every block black, then white if its direction from (59, 29)
        /// is within about 26° of straight down. fn never changes angle, so the same wedge is drawn
        /// every frame.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_SpacePointCloud => new Action<ScenePackage>((pck) =>
        {
            CharLayer charLayer = pck.Raster.AddNewLayer<CharLayer>();
            charLayer.SetTransparent();

            var canvas = (width: 119, height: 58);
            var ctx = new Canvas(canvas.width, canvas.height, "black");
            double angle = 0;

            var frameCount = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_SpacePointCloud))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;

                frameCount++;

                fn();
                ctx.flush(charLayer, false);
            }
            return;

            void fn()
            {
                for (var x = 0; x < canvas.width; x += 2)
                {
                    for (var y = 0; y < canvas.height; y += 2)
                    {
                        var dx = x - canvas.width / 2;
                        var dy = y - canvas.height / 2;
                        // y grows downward here, so an atan2 result of π/2 points straight down.
                        var angleOffset = JS.Math.atan2(dy, dx);
                        var angleWithOffset = angle + angleOffset;
                        var dist = JS.Math.sqrt(dx * dx + dy * dy);
                        ctx.fillStyle = "black";
                        ctx.fillRect(x, y, 2, 2);
                        // sin > 0.9 holds for directions between about 1.12 and 2.02 rad. For
                        // example, (58, 40) has dx = −1, dy = 11 and sin ≈ 0.996, so it is white;
                        // (70, 40) has dx = dy = 11 and sin ≈ 0.71, so it stays black.
                        if (JS.Math.sin(angleWithOffset) > 0.9)
                        {
                            ctx.fillStyle = "white";
                            ctx.fillRect(x, y, 2, 2);
                        }
                    }
                }
            }
        });
    }
}
