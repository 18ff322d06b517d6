/*
 * Five canvas-port background animations, each an Action<ScenePackage> that adds a transparent
 * CharLayer to the scene raster and draws on a 119×58 Canvas. The lambda blocks its caller in a
 * loop that runs only while ActionFactory.CurrentBackground equals its own name. Each time
 * GameEngine.Frame changes it advances the animation once and flushes the canvas into the layer;
 * otherwise it sleeps 15 ms and polls again. Animation state lives in closure locals that the loop
 * and a nested draw function share.
 */
using Math = System.Math;
using StepBack.Game;
using StepBack.Rendering;
using StepBack.Helpers;
using System;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions {
    /// <summary>
    /// Keeps ten points that jump in random directions, each drawing a two-cell stroke where it
    /// lands; unlike LinesBlow, this lambda never fills the canvas, so it draws no background
    /// itself.
    /// </summary>
    public Action<ScenePackage> BG_JsPort_ONCE_LaserStrike => (ScenePackage pck) => {
        CharLayer fg = pck.Raster.AddNewLayer<CharLayer>();
        fg.SetTransparent();
        var canvas = (119, 58);
        var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
        int numLines = 10;
        JsArray<double> lineX = new JsArray<double>();
        JsArray<double> lineY = new JsArray<double>();
        JsArray<string> colors = new JsArray<string>();

        // Start positions are spread over the whole canvas, and every point is white until it
        // first leaves the bounds and respawns.
        for (int i = 0; i < numLines; i++) {
            lineX.push(random() * canvas.Item1);
            lineY.push(random() * canvas.Item2);
            colors.push("White");
        }

        int counter = 0;
        var frame = true;
        var lastFrame = GameEngine.Frame;
        // The string must match the property name exactly, or the loop ends at once and nothing is
        // drawn.
        while (ActionFactory.CurrentBackground == "BG_JsPort_ONCE_LaserStrike") {
            // The frame is compared to the last one handled, so the animation steps at most once
            // per engine frame no matter how fast this thread spins.
            if (GameEngine.Frame == lastFrame) {
                System.Threading.Thread.Sleep(15);
                continue;
            }
            lastFrame = GameEngine.Frame;
            counter += 1;

            DrawLaserStrike();

            ctx.flush(fg);
        }

        void DrawLaserStrike() {
            for (int i = 0; i < numLines; i++) {
                // Math.Cos and Math.Sin take radians, so random() * 360 covers about 57 turns and
                // just acts as a random direction; each step moves the point 10 cells, e.g. angle
                // 0 moves it from x 50 to x 60.
                double angle = random() * 360;
                lineX[i] += Math.Cos(angle) * 10;
                lineY[i] += Math.Sin(angle) * 10;

                // Leaving the canvas respawns the point at a random spot and gives it a random
                // color, which it keeps until it leaves again.
                if (lineX[i] < 0 || lineX[i] > canvas.Item1 || lineY[i] < 0 || lineY[i] > canvas.Item2) {
                    lineX[i] = random() * canvas.Item1;
                    lineY[i] = random() * canvas.Item2;

                    // Truncating random() * 5 yields 0 to 4 for draws below 1, one index for each
                    // of the five colors.
                    int colorIndex = (int)(random() * 5);
                    switch (colorIndex) {
                        case 0:
                            colors[i] = "Red";
                            break;
                        case 1:
                            colors[i] = "Orange";
                            break;
                        case 2:
                            colors[i] = "Yellow";
                            break;
                        case 3:
                            colors[i] = "Green";
                            break;
                        case 4:
                            colors[i] = "Blue";
                            break;
                    }
                }

                ctx.strokeStyle = colors[i];
                ctx.lineWidth = 1;
                ctx.beginPath();
                ctx.moveTo(lineX[i], lineY[i]);
                // The stroke ends up to 2 cells away in a second random direction, separate from
                // the move direction above.
                ctx.lineTo(lineX[i] + Math.Cos(random() * 360) * 2, lineY[i] + Math.Sin(random() * 360) * 2);
                ctx.stroke();
            }
        }
    };

    /// <summary>
    /// Draws a column-by-column dithered sine pattern whose amplitude grows each frame.
    /// </summary>
    public Action<ScenePackage> BG_JsPort_ONCE_LinesBlow => (ScenePackage pck) => {
        CharLayer fg = pck.Raster.AddNewLayer<CharLayer>();
        fg.SetTransparent();
        var canvas = (119, 58);
        var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
        double waveHeight = 10;
        double waveSpeed = 2;
        // An 8×8 ordered-dither table holding 0 to 63, indexed by row and column modulo 8 so it
        // tiles across the canvas.
        int[,] ditheringMatrix = new int[,]
        {
            { 0, 32, 8, 40, 2, 34, 10, 42 },
            { 48, 16, 56, 24, 50, 18, 58, 26 },
            { 12, 44, 4, 36, 14, 46, 6, 38 },
            { 60, 28, 52, 20, 62, 30, 54, 22 },
            { 3, 35, 11, 43, 1, 33, 9, 41 },
            { 51, 19, 59, 27, 49, 17, 57, 25 },
            { 15, 47, 7, 39, 13, 45, 5, 37 },
            { 63, 31, 55, 23, 61, 29, 53, 21 }
        };

        int counter = 0;
        var frame = true;
        var lastFrame = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_ONCE_LinesBlow") {
            if (GameEngine.Frame == lastFrame) {
                System.Threading.Thread.Sleep(15);
                continue;
            }
            lastFrame = GameEngine.Frame;
            counter += 1;

            // Clearing to black first means only this frame's cells show.
            ctx.fillStyle = "black";
            ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

            for (int x = 0; x < canvas.Item1; x++) {
                DrawLinesBlowColumn(x, counter);
            }

            // waveHeight grows 0.1 per frame from 10 until it hits canvas.Item2 / 2, which is
            // integer division and so 29, reached after 190 frames.
            waveHeight += 0.1;
            if (waveHeight > canvas.Item2 / 2) {
                waveHeight = canvas.Item2 / 2;
            }

            ctx.flush(fg);
        }

        // Each column gets a new random chunk height and a random sign per frame, which is what
        // makes the pattern flicker.
        void DrawLinesBlowColumn(int x, int frame) {
            int chunkSize = RandomBetween(10, 25);
            int direction = random() > 0.5 ? 1 : -1;
            // The horizontal wave uses spatial frequency 0.1 and full amplitude; the vertical wave
            // uses half of both, so it bends more slowly and half as far.
            double wave = Math.Sin((x + frame * waveSpeed) * 0.1) * waveHeight;

            double verticalWave = Math.Sin((x + frame * waveSpeed) * 0.05) * (waveHeight / 2);

            for (int y = 0; y < canvas.Item2; y += chunkSize) {
                int offset = (int)(wave * direction);
                int dithering = ditheringMatrix[y % 8, x % 8];

                ctx.fillStyle = "white";
                for (int i = 0; i < chunkSize; i++) {
                    // Within a chunk, row i is lit only while dithering + offset >= i: with
                    // dithering 0 and offset 3, rows 0 to 3 light; with dithering 40, the whole
                    // chunk of at most 25 rows lights; a negative sum lights nothing.
                    if (y + i < canvas.Item2 && dithering + offset >= i) {
                        ctx.fillRect(x + offset, y + i + (int)(verticalWave * direction), 1, 1);
                    }
                }
            }
        }
    };

    /// <summary>
    /// Bounces ten colored strokes and one white dot for every canvas cell (119 × 58 = 6902) around
    /// the canvas.
    /// </summary>
    public Action<ScenePackage> BG_JsPort_ONCE_ParticleBlastIntoButterflies =>
    (ScenePackage pck) => {
        CharLayer fg = pck.Raster.AddNewLayer<CharLayer>();
        fg.SetTransparent();
        var canvas = (119, 58);
        var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
        var numLines = 10;
        var lines = new JsArray<object>();
        for (int i = 0; i < numLines; i++) {
            // Object() gives a dynamic value whose x, y, dx and dy members are set here and read
            // back in the draw function.
            dynamic line = Object();
            line.x = random() * (canvas.Item1 - 5);
            line.y = random() * (canvas.Item2 - 5);
            // Speeds are drawn from random() * 2, so every line starts moving right and down.
            line.dx = random() * 2;
            line.dy = random() * 2;
            lines.push(line);
        }

        var numPixels = canvas.Item1 * canvas.Item2;
        var pixels = new JsArray<object>();
        for (int i = 0; i < numPixels; i++) {
            dynamic pixel = Object();
            pixel.x = random() * canvas.Item1;
            pixel.y = random() * canvas.Item2;
            pixel.dx = random() * 2;
            pixel.dy = random() * 2;
            pixels.push(pixel);
        }

        int counter = 0;
        var frame = true;
        var lastFrame = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_ONCE_ParticleBlastIntoButterflies") {
            if (GameEngine.Frame == lastFrame) {
                System.Threading.Thread.Sleep(15);
                continue;
            }
            lastFrame = GameEngine.Frame;
            counter += 1;

            // The draw runs twice, so every line and dot moves two steps per engine frame.
            DrawParticleBlastIntoButterflies();
            DrawParticleBlastIntoButterflies();

            ctx.flush(fg);
        }

        void DrawParticleBlastIntoButterflies() {
            for (int i = 0; i < lines.length; i++) {
                dynamic line = lines[i];

                // white sparkles and blue butterflies
                if (i % 2 == 1)
                    ctx.strokeStyle = "blue";
                else
                    ctx.strokeStyle = "white";
                ctx.beginPath();
                ctx.moveTo(line.x, line.y);
                ctx.lineTo(line.x + line.dx, line.y + line.dy);
                ctx.stroke();

                line.x += line.dx;
                line.y += line.dy;

                // Only the velocity flips at the edge and the position is left outside, so the
                // next step brings it back in.
                if (line.x < 0 || line.x > canvas.Item1) {
                    line.dx = -line.dx;
                }

                if (line.y < 0 || line.y > canvas.Item2) {
                    line.dy = -line.dy;
                }
            }
            for (int i = 0; i < pixels.length; i++) {
                dynamic pixel = pixels[i];

                ctx.fillStyle = "white";
                ctx.fillRect(pixel.x, pixel.y, 1, 1);
                pixel.x += pixel.dx;
                pixel.y += pixel.dy;

                if (pixel.x < 0 || pixel.x > canvas.Item1) {
                    pixel.dx = -pixel.dx;
                }

                if (pixel.y < 0 || pixel.y > canvas.Item2) {
                    pixel.dy = -pixel.dy;
                }
            }
        }
    };

    /// <summary>
    /// Moves half as many points as there are cells (6902 / 2 = 3451) diagonally, each drawing a
    /// random streak and a dot.
    /// </summary>
    public Action<ScenePackage> BG_JsPort_ONCE_QuickParticleRain => (pck) => {
        CharLayer fg = pck.Raster.AddNewLayer<CharLayer>();
        fg.SetTransparent();
        var canvas = (119, 58);
        var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
        var xSpeed = 0.5;
        var ySpeed = 1d;
        var waveHeight = 10d;
        var points = Array();
        for (int i = 0; i < canvas.Item1 * canvas.Item2 / 2; i++) {
            dynamic point = Object();
            point.x = random() * canvas.Item1;
            point.y = random() * canvas.Item2;
            points.push(point);
        }

        int counter = 0;
        var frame = true;
        var lastFrame = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_ONCE_QuickParticleRain") {
            if (GameEngine.Frame == lastFrame) {
                System.Threading.Thread.Sleep(15);
                continue;
            }
            lastFrame = GameEngine.Frame;
            counter += 1;

            DrawQuickParticleRain();

            ctx.flush(fg);
        }

        void DrawQuickParticleRain() {
            for (int i = 0; i < points.length; i++) {
                dynamic point = points[i];

                // Each frame adds 0.5 to x and 1 to y, so a point drifts down twice as fast as it
                // drifts right.
                point.x += xSpeed;
                point.y += ySpeed;

                // Passing an edge resets that coordinate to 0 and drops the overshoot; x 119.3
                // becomes 0, not 0.3.
                if (point.x > canvas.Item1) {
                    point.x = 0;
                }
                if (point.y > canvas.Item2) {
                    point.y = 0;
                }

                ctx.fillStyle = "white";
                ctx.strokeStyle = "white";
                ctx.beginPath();
                ctx.moveTo(point.x, point.y);
                // Each streak reaches up to waveHeight (10) cells right and down, with fresh
                // random lengths every frame.
                ctx.lineTo(point.x + waveHeight * random(), point.y + waveHeight * random());
                ctx.stroke();
                ctx.fillRect(point.x, point.y, 1, 1);
            }
        }
    };

    /// <summary>
    /// Moves 50 points around and links each one to its near neighbours with jittered line paths.
    /// </summary>
    public Action<ScenePackage> BG_JsPort_ONCE_ScaredLineWires => (pck) => {
        CharLayer fg = pck.Raster.AddNewLayer<CharLayer>();
        fg.SetTransparent();
        var canvas = (119, 58);
        var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
        var xMove = 0.5;
        var yMove = 1d;
        var points = Array();
        var pointCount = 50;
        for (int i = 0; i < pointCount; i++) {
            dynamic point = Object();
            point.x = random() * canvas.Item1;
            point.y = random() * canvas.Item2;
            // dx and dy start from random() and are scaled by xMove and yMove, so a step is below
            // 0.5 cells across and below 1 cell down.
            point.dx = random();
            point.dy = random();
            points.push(point);
        }

        int counter = 0;
        var frame = true;
        var lastFrame = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_ONCE_ScaredLineWires") {
            if (GameEngine.Frame == lastFrame) {
                System.Threading.Thread.Sleep(15);
                continue;
            }
            lastFrame = GameEngine.Frame;
            counter += 1;

            DrawScaredLineWires();

            ctx.flush(fg);
        }

        void DrawScaredLineWires() {
            for (int i = 0; i < points.length; i++) {
                dynamic point = points[i];
                point.x += xMove * point.dx;
                point.y += yMove * point.dy;

                if (point.x > canvas.Item1 || point.x < 0) {
                    // Leaving an edge takes back twice the step before the direction flips: x
                    // 118.8 stepping 0.4 reaches 119.2, is pulled back to 118.4, then moves left.
                    point.x -= xMove * point.dx * 2;
                    point.dx *= -1;
                }
                if (point.y > canvas.Item2 || point.y < 0) {
                    point.y -= yMove * point.dy * 2;
                    point.dy *= -1;
                }

                ctx.fillStyle = "white";
                ctx.strokeStyle = "white";
                ctx.beginPath();
                ctx.moveTo(point.x, point.y);
                // pointCount and points.length are both 50 here, so this inner loop visits every
                // point.
                for (int a = 0; a < pointCount; a++) {
                    dynamic other = points[a];
                    // The check compares references, so only the point itself is skipped, even if
                    // another point sits at the same spot.
                    if (point == other)
                        continue;

                    // Only points within 25 cells on both axes are joined, a square window rather
                    // than a circle.
                    if (Math.Abs(point.x - other.x) > 25 || Math.Abs(point.y - other.y) > 25)
                        continue;

                    // Two independent draws mix the coordinates, so x lands between 0 and other.x
                    // + point.x; equal draws of 0.5 put it at their midpoint. For y, the roles of
                    // the two points are swapped.
                    ctx.lineTo(other.x * random() + (1 - random()) * point.x, point.y * random() + (1 - random()) * other.y);
                }
                ctx.stroke();
            }
        }
    };
}
