/*
 * Draws three animated black-and-white backgrounds on a canvas, one frame per call. They are a
 * rippling field of white dots, a sine-driven stripe pattern with a bouncing phase, and jittered
 * lines that then rise and fade. Each builder clears to black first, then reads and advances its
 * own state object passed by ref, so the next call draws the next frame. The rain builder strokes
 * through Line and then edits ctx.pixelBuffer directly.
 */
using System.Runtime.InteropServices;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {

        private static void BuildMatrix(ref SwingingNetState a) {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Every cell is reset to true each frame. The second pass sets a cell false where a
            // dot lands, so a hit cell that the scan has not reached yet is skipped.
            for (int y = 0; y < a.canvas.Item2; y++) {
                for (int x = 0; x < a.canvas.Item1; x++) {
                    a.pixels[y][x] = true;
                }
            }

            for (int y = 0; y < a.canvas.Item2; y++) {
                for (int x = 0; x < a.canvas.Item1; x++) {
                    if (a.pixels[y][x]) {
                        int x1 = x;
                        int y1 = y;

                        // floor receives the int result of Item1 / 2, so a 101-wide canvas has its
                        // centre column at 50.
                        double distance = sqrt((x1 - floor(a.canvas.Item1 / 2)) * (x1 - floor(a.canvas.Item1 / 2)) + (y1 - floor(a.canvas.Item2 / 2)) * (y1 - floor(a.canvas.Item2 / 2)));
                        // The offset scales with horizontal distance from centre and swings with a
                        // cosine phased by radial distance. On a 100x100 canvas with angle 0 and
                        // waveSpeed 0, pixel (60,50) gets offset 10 and a dot at (80,70).
                        double offsetx = sqrt((x1 - floor(a.canvas.Item1 / 2)) * (x1 - floor(a.canvas.Item1 / 2))) * cos(a.angle + distance * a.waveSpeed);

                        int newX = (int)(x + floor(offsetx * 2));
                        // The same offset is added to both axes, so dots shift along the diagonal.
                        int newY = (int)(y + floor(offsetx * 2));

                        if (newX >= 0 && newX < a.canvas.Item1 && newY >= 0 && newY < a.canvas.Item2) {
                            a.ctx.fillStyle = "white";
                            a.ctx.fillRect(newX, newY, 2, 2);
                            a.pixels[newY][newX] = false;
                        }
                    }
                }
            }

            a.angle += a.speed;
        }
        private static void BuildWave(ref ThickSeaweedState a) {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int y = 0; y < a.canvas.Item2; y++) {
                // Each row is shifted by a sine of a.x plus the row index. A row whose newX falls
                // outside 0..width is left black.
                double offsetX = sin((a.x + y) / 5) * a.amplitude;
                double newX = y - offsetX;

                if (newX >= 0 && newX <= a.canvas.Item1) {
                    a.ctx.fillStyle = "white";
                    for (int x = 0; x < a.canvas.Item1; x++) {
                        // (x + y) / 5 divides ints, so the right-hand sine changes only once every
                        // 5 units of x + y.
                        if (sin((a.x + x) / 5) > sin((x + y) / 5)) {
                            int px = x - (int)newX;
                            int py = y;

                            if (px >= 0 && px < a.canvas.Item1 && py >= 0 && py < a.canvas.Item2) {
                                a.ctx.fillRect(px, py, 1, 1);
                            }
                        }
                    }
                }
            }

            a.x += a.speedX;
            a.y += a.speedY;

            // Reversing the speed once the coordinate leaves the canvas makes x and y bounce
            // between 0 and the canvas size.
            if (a.x > a.canvas.Item1 || a.x < 0) a.speedX *= -1;
            if (a.y > a.canvas.Item2 || a.y < 0) a.speedY *= -1;
        }
        /// <summary>
        /// intensity acts as a probability. The path is stroked when intensity is 1 or more, and
        /// otherwise only when random() falls below it, so 0.3 strokes about three calls in ten.
        /// </summary>
        private static void Line(double x1, double y1, double x2, double y2, [Optional, DefaultParameterValue(1.0)] double intensity, ref ThickSmokeUpState a) {
            a.ctx.beginPath();
            a.ctx.moveTo(x1, y1);
            a.ctx.lineTo(x2, y2);

            // Generate intensity threshold
            if (intensity >= 1 || random() < intensity) {
                a.ctx.strokeStyle = "white";
                a.ctx.lineWidth = 2;
                a.ctx.stroke();
            }
        }
        private static void BuildMatrixRain(ref ThickSmokeUpState a) {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // Simulate matrix rain effect
            for (int y = 0; y < a.canvas.Item2; y++) {
                // Before jitter, x1 swings over 30..70 and x2 over 40..80 as the row and angle
                // change.
                double x1 = (sin(a.angle + y / 10.0)) * 20 + 50;
                double x2 = (cos(a.angle + y / 10.0)) * 20 + 60;
                double y1 = y;

                // Line intensity (strength of lighting)
                double intensity = (sin(y * 0.5 + a.angle * 2) + 1) / 2;

                for (int i = 0; i < 3; i++) {
                    double offsetX = random() * 4 - 2;
                    double offsetY = random() * 2 - 1;
                    // col grows from 0.5 at the top row toward 1 at the bottom, so lower lines are
                    // stroked more often. At y = 0 with angle 0, intensity is 0.5 and intens is
                    // 0.25.
                    double col = 0.5 + (double)y / a.canvas.Item2 * 0.5;
                    double intens = intensity * col;
                    Line(x1 + offsetX, y1 + offsetY, x2 + offsetX, y1 + offsetY, intens, ref a);
                }
            }

            for (int y = 0; y < a.canvas.Item2; y++) {
                for (int x = 0; x < a.canvas.Item1; x++) {
                    byte c = a.ctx.pixelBuffer[y][x];
                    if (c > 0) {
                        // With chance 0.2 a lit pixel moves one row up and at most one column
                        // sideways, and its old cell is cleared. The scan runs top down, so a
                        // moved pixel lands in a row already passed and rises at most one row per
                        // frame. The y > 0 test keeps row -1 out.
                        if (random() < 0.2 && y > 0) {
                            int offsetY = -1;
                            int offsetX = (int)(random() * 3) - 1;

                            if ((x + offsetX) >= 0 && (x + offsetX) < a.canvas.Item1 && (y + offsetY) >= 0 && (y + offsetY) < a.canvas.Item2) {
                                a.ctx.pixelBuffer[y + offsetY][x + offsetX] = c;
                                a.ctx.pixelBuffer[y][x] = 0;
                            }
                        }

                        // Apart from any move, one in ten lit cells is cleared, which fades the
                        // rain.
                        if (random() < 0.1) {
                            a.ctx.pixelBuffer[y][x] = 0;
                        }
                    }
                }
            }

            a.angle += a.speed;
        }



        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SwingingNetState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Indexed as pixels[y][x]. BuildMatrix writes every cell within the canvas size, so
            /// the array must be at least that large.
            /// </summary>
            public dynamic pixels;
            public dynamic angle;
            public dynamic waveSpeed;
            public dynamic speed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class ThickSeaweedState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            public dynamic x;
            public dynamic amplitude;
            public dynamic speedX;
            public dynamic y;
            public dynamic speedY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class ThickSmokeUpState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
            public dynamic angle;
            public dynamic speed;
        }
    }
}
