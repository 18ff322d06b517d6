/*
 * Draws five animated black-and-white canvas backgrounds: plasma, rain, nebula, waves and a
 * dithered spiral. Each action draws one frame onto a canvas context, using state held in its own
 * Vars class that is passed by ref. Every action first clears the whole canvas to black, then
 * draws white pixels, lines or blocks. It then advances its own state (index, counter, frame,
 * offset or angle), so the next call draws the next frame. The nebula action shares its Vars3 with
 * drawPoint, drawRing3D and drawDiskLight3D, and the caller must invoke each action once per
 * frame.
 */
#pragma warning disable IDE0051
using System;
using StepBack.Helpers;
// ReSharper disable ParameterTypeCanBeEnumerable.Local

#pragma warning disable CA1822

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /**
         * <summary>
         * PLASMA!
         * </summary>
         */
        private static void plasmaAction(ref Vars1 a) {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.x, a.canvas.y);
            for (var i = 0; i < a.frames[a.animationIndex].length; i++) {
                var f = a.frames[a.animationIndex][i];
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(f.x, f.y, 1, 1);
            }
            // The index wraps modulo the frame count, so with 3 frames an index of 2 goes back to
            // 0; Convert.ToInt32 turns the dynamic result back into an integer index.
            a.animationIndex = Convert.ToInt32((a.animationIndex + 1) % a.frames.length);

            // The counter rises by 0.25 per call and the drift below only runs once it passes 0.5,
            // which is on the third call (0.75). Resetting it to 0 at the end makes the drift
            // happen every third frame.
            a.counter += 0.25;
            if (a.counter <= 0.5) return;
            
            for (var i = 0; i < a.frameCount; i++) {
                var p = a.pixels[i];
                // x and y get the same shift, because both use the same sine argument; the shift
                // lies within ±2 px and the modulo wraps it by the canvas size.
                p.x = (p.x + JS.sin((a.counter + i) * 0.01) * 2) % a.canvas.x;
                p.y = (p.y + JS.sin((a.counter + i) * 0.01) * 2) % a.canvas.y;
            }
            a.counter = 0;
        }

        /**
         * <summary>
         * RAIN!
         * </summary>
         */
        private static void rainAction(ref Vars2 a) {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.x, a.canvas.y);
            for (var i = 0; i < a.linesX.length; i++) {
                a.ctx.strokeStyle = "white";
                a.ctx.lineWidth = 1;
                a.linesX[i] += a.lineSpeedsX[i];
                a.linesY[i] += a.lineSpeedsY[i];
                // A drop is respawned only when it leaves the horizontal range; its new speeds
                // fall in [-0.05, 0.05).
                if (a.linesX[i] < 0 || a.linesX[i] > a.canvas.x) {
                    a.linesX[i] = JS.random() * a.canvas.x;
                    a.linesY[i] = JS.random() * a.canvas.y;
                    a.lineSpeedsX[i] = JS.random() * 0.1 - 0.05;
                    a.lineSpeedsY[i] = JS.random() * 0.1 - 0.05;
                }
                a.ctx.beginPath();
                a.ctx.moveTo(a.linesX[i], a.linesY[i]);
                // Each drop trails a line to the bottom-right corner of the canvas.
                a.ctx.lineTo(a.canvas.x, a.canvas.y);
                a.ctx.stroke();
                a.ctx.fillStyle = "white";
                // This draws a 10×5 block starting 5 px right of the drop, centred on its y.
                a.ctx.fillRect(a.linesX[i] + 5, a.linesY[i] - 2.5, 10, 5);
                a.ctx.beginPath();
                // A disc of radius 2.5 centred on the block's left edge rounds that end of the
                // block.
                a.ctx.RAW_arc_fill(a.linesX[i] + 5, a.linesY[i], 2.5, 0, Math.PI * 2, false);
                a.ctx.fill();
                // On about 5% of draws per drop, an extra block is drawn shifted horizontally by h
                // - 5, which lies in [-5, 5).
                if (JS.random() < 0.05) {
                    var h = JS.random() * 10;
                    a.ctx.fillStyle = "white";
                    a.ctx.fillRect(a.linesX[i] + h - 5, a.linesY[i] - 2.5, 10, 5);
                }
            }
        }

        /**
         * <summary>
         * NEBULA!
         * </summary>
         */
        private static void drawPoint(double x, double y, ref Vars3 a) {
            a.ctx.fillStyle = "white";
            a.ctx.fillRect(x, y, 1, 1);
        }

        private static void drawRing3D(double x, double y, double z, ref Vars3 a) {
            for (int dx = -5; dx <= 5; dx++) {
                for (int dy = -5; dy <= 5; dy++) {
                    // z adds to the distance, so the ring shrinks as |z| grows. At z = 0 the lit
                    // offsets lie between radius 5 and 6; at z = ±5 they need dx²+dy² in (0, 11).
                    var dist = JS.sqrt(dx * dx + dy * dy + z * z);
                    if (dist is > 5 and < 6) {
                        drawPoint(x + dx, y + dy, ref a);
                    }
                }
            }
        }

        private static void drawDiskLight3D(double x, double y, double z, ref Vars3 a) {
            for (int dx = -10; dx <= 10; dx++) {
                for (int dy = -10; dy <= 10; dy++) {
                    // z is not used here, so every call with the same centre draws the same
                    // annulus with radius between 6 and 8.
                    var dist = JS.sqrt(dx * dx + dy * dy);
                    if (dist is > 6 and < 8) {
                        drawPoint(x + dx, y + dy, ref a);
                    }
                }
            }
        }

        private static void nebulaAction(ref Vars3 a) {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.x, a.canvas.y);
            
            // closeZ grows by 0.02 per frame and drives the wobble of the outer ring.
            var closeZ = a.frame / 50d;
            
            for (var x = -10; x <= 10; x++) {
                for (var y = -10; y <= 10; y++) {
                    var d = JS.sqrt(JS.pow(x, 2) + JS.pow(y, 2));
                    // Offsets between radius 9 and 9.5 form a ring around (50, 25); each point is
                    // then displaced by up to 5 px, using cosine and sine of its own offset.
                    if (d is > 9 and < 9.5) {
                        drawPoint(50 + x + JS.cos(closeZ + x / 3d) * 5, 25 + y + JS.sin(closeZ + y / 3d) * 5, ref a);
                    }
                }
            }

            for (var z = -5; z <= 5; z++) {
                // The centre orbits (50, 25) at radius 10, taking 2π·50 ≈ 314 frames per turn;
                // stacking z from -5 to 5 fills the ring's inner area.
                drawRing3D(50 + JS.cos(a.frame / 50d) * 10, 25 + JS.sin(a.frame / 50d) * 10, z, ref a);
                drawDiskLight3D(50 + JS.cos(a.frame / 50d) * 10, 25 + JS.sin(a.frame / 50d) * 10, z, ref a);
            }
            a.frame++;
        }
        
        /**
         * <summary>
         * WAVES!
         * </summary>
         */
        private static void wavesAction(ref Vars4 a) {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.x, a.canvas.y);
            for (var y = 0; y < a.canvas.y; y++) {
                var o = JS.sin(y / 10d + a.offsetX) * 5;
                for (var x = 0; x < a.canvas.x; x++) {
                    var cx = a.canvas.x / 2d;
                    var dx = Math.Abs(x - cx);
                    var X = JS.sin(y / 10d + a.offsetX) * 5;
                    var Y = JS.cos(x / 20d + a.offsetX) * 5;
                    // z falls linearly from 1 at the horizontal centre to 0 at the edges; on a
                    // canvas 100 wide, x = 25 gives z = 0.5.
                    var z = 1 - dx / (a.canvas.x / 2d);
                    // X lies in [-5, 5], so rows where the sine peaks are scaled to 0 and stay
                    // dark.
                    z *= 1 - Math.Abs(X / 5);
                    z = Math.Max(0, z);
                    // The matrix entry at row and column modulo 4, times 16, is this pixel's
                    // threshold. If an entry of 7 gives 112, then z = 0.5 (127.5) lights the
                    // pixel; an entry of 8 gives 128 and leaves it dark.
                    var ditherValue = a.ditherMatrix[y % 4, x % 4] * 16;
                    var pixelOn = z * 255 > ditherValue;
                    if (!pixelOn) continue;
                    a.ctx.fillStyle = "white";
                    a.ctx.fillRect(x, y, 1, 1);
                }
            }
            a.offsetX += 0.01;
        }
        
        /**
         * <summary>
         * DITHERED SPIRAL!
         * </summary>
         */
        private static void spiralAction(ref Vars5 a) {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.x, a.canvas.y);
            // The grid is sampled every RESOLUTION px and each lit sample fills a RESOLUTION-sized
            // square.
            for (var y = 0; y < a.canvas.y; y += a.RESOLUTION) {
                for (var x = 0; x < a.canvas.x; x += a.RESOLUTION) {
                    var distance = JS.sqrt(JS.pow((x - a.x), 2) + JS.pow((y - a.y), 2));
                    a.ctx.fillStyle = "white";
                    // Distance modulo 10 gives rings 5 px wide around (a.x, a.y): distance 7 is
                    // lit, 12 is dark and 17 is lit.
                    if (distance % 10 > 5) {
                        a.ctx.fillRect(x, y, a.RESOLUTION, a.RESOLUTION);
                    }
                }
            }
            // The centre moves after drawing, along an ellipse inset 10 px horizontally and 20 px
            // vertically, so the first frame uses the initial x and y.
            a.angle += 0.01;
            a.x = a.canvas.x / 2 + JS.cos(a.angle) * (a.canvas.x / 2 - 10);
            a.y = a.canvas.y / 2 + JS.sin(a.angle) * (a.canvas.y / 2 - 20);
        }





        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class Vars1
        {
            public Canvas ctx;
            public dynamic canvas;
            /// <summary>
            /// Each frame is a list of points with x and y; animationIndex selects which frame to
            /// draw.
            /// </summary>
            public JsArray<dynamic> frames;
            public dynamic animationIndex;
            public dynamic counter;
            public dynamic frameCount;
            /// <summary>
            /// This is read for indices 0 to frameCount - 1, and each entry needs x and y.
            /// </summary>
            public dynamic pixels;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class Vars2
        {
            public Canvas ctx;
            public dynamic canvas;
            /// <summary>
            /// These are parallel arrays with one entry per drop; the loop runs to linesX.length,
            /// so the other three need at least that many entries.
            /// </summary>
            public JsArray<dynamic> linesX;
            public dynamic lineSpeedsX;
            public dynamic linesY;
            public dynamic lineSpeedsY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class Vars3
        {
            public Canvas ctx;
            public dynamic canvas;
            public dynamic frame;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class Vars4
        {
            public Canvas ctx;
            public dynamic canvas;
            public dynamic offsetX;
            /// <summary>
            /// This is indexed as [y % 4, x % 4], so it must be at least 4×4.
            /// </summary>
            public dynamic ditherMatrix;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class Vars5
        {
            public Canvas ctx;
            public dynamic canvas;
            /// <summary>
            /// This is the loop step, so it must be positive for the spiral loops to end.
            /// </summary>
            public dynamic RESOLUTION;
            public dynamic x;
            public dynamic y;
            public dynamic angle;
        }
    }
}
