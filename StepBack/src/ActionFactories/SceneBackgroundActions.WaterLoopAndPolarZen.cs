/*
 * Animated backgrounds for a canvas, each driven by a per-effect state object passed by ref. Each
 * call to a drawing method paints one frame: it clears the canvas to black, plots white points,
 * lines, squares or arcs placed with sine and cosine around the canvas centre, and usually
 * advances a phase, angle or frame field so the next call draws the next frame. PlasmaP keeps no
 * counter and reads the shared GameEngine.Frame instead. The dynamic state fields are used
 * directly in arithmetic, so callers must give them numbers before the first call.
 */
using Newtonsoft.Json.Linq;
using StepBack.Game;
using StepBack.Helpers;
using System;
using System.IO.Compression;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using System.Timers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Draws 20 strands in two passes. The first pass starts on an ellipse of radius 70 by 35
        /// around the centre and adds 5 segments of up to 8 pixels each. The second pass restarts
        /// 20 pixels to the left with 10 segments of up to 2 pixels, using a phase divided by 5 so
        /// it moves twice as fast.
        /// </summary>
        static void backgroundActions_WaterLoop(ref registeredActions_WaterLoop_Info info)
        {
            info.ctx.fillStyle = "black";
            info.ctx.fillRect(0, 0, info.canvas.Item1, info.canvas.Item2);
            for (int i = 0; i < 20; i++)
            {
                // Width and height are ints, so the centre uses integer division: a 161 by 91
                // canvas gives a centre of (80, 45).
                double x = JS.sin(i + info.offsetX / 10) * 70 + info.canvas.Item1 / 2;
                double y = JS.cos(i + info.offsetY / 10) * 35 + info.canvas.Item2 / 2;

                info.ctx.strokeStyle = "white";
                info.ctx.beginPath();
                info.ctx.moveTo(x, y);
                for (int j = 0; j < 5; j++)
                {
                    x += JS.sin(j + i + info.offsetX / 10) * 8;
                    y += JS.cos(j + i + info.offsetY / 10) * 8;
                    info.ctx.lineTo(x, y);
                }
                info.ctx.stroke();

                info.ctx.beginPath();
                // moveTo starts a new, unconnected path, and x is shifted to match so the fine
                // pass continues from that point.
                info.ctx.moveTo(x - 20, y);
                x -= 20;
                for (int j = 0; j < 10; j++)
                {
                    x += JS.sin(j + i + info.offsetX / 5) * 2;
                    y += JS.cos(j + i + info.offsetY / 5) * 2;
                    info.ctx.lineTo(x, y);
                }
                info.ctx.strokeStyle = "white";
                info.ctx.stroke();
            }
            // The vertical phase grows at half the horizontal rate, so the strand shapes keep
            // drifting instead of repeating each turn.
            info.offsetX += 0.1;
            info.offsetY += 0.05;
        }

        /// <summary>
        /// Plots one white pixel as a 1 by 1 rectangle. Its callers pass coordinates already
        /// floored to ints.
        /// </summary>
        static void backgroundActions_PolarZen_DrawPoint(int x, int y, ref registeredActions_PolarZen_Info info)
        {
            info.ctx.fillStyle = "White";
            info.ctx.fillRect(x, y, 1, 1);
        }

        static void backgroundActions_PolarZen_ClearCanvas(ref registeredActions_PolarZen_Info info)
        {
            info.ctx.fillStyle = "Black";
            info.ctx.fillRect(0, 0, info.canvas.Item1, info.canvas.Item2);
        }

        /// <summary>
        /// Plots three rings of 100 points each around the centre, with base radius 20. The radius
        /// is modulated by sin(3θ) times 5, sin(5θ) times 5 and sin(7θ) times 10, so the rings have
        /// 3, 5 and 7 lobes and span radii 15 to 25, 15 to 25 and 10 to 30.
        /// </summary>
        static void backgroundActions_PolarZen(ref registeredActions_PolarZen_Info info)
        {
            backgroundActions_PolarZen_ClearCanvas(ref info);

            double centerX = info.canvas.Item1 / 2;
            double centerY = info.canvas.Item2 / 2;
            double radius = 20;
            int numPoints = 100;
            // With 100 points, each step is 2π/100, about 0.0628 radians, so one ring covers a
            // full turn.
            double angleStep = (2 * Math.PI) / numPoints;
            // frame times 0.01 rotates all three rings together. About 628 calls make one full
            // turn.
            double time = info.frame * 0.01;

            for (int i = 0; i < numPoints; i++)
            {
                double angle = (i * angleStep + time);
                double currentRadius = radius + JS.sin(angle * 3) * 5;
                double x = centerX + JS.cos(angle) * currentRadius;
                double y = centerY + JS.sin(angle) * currentRadius;
                backgroundActions_PolarZen_DrawPoint((int)JS.floor(x), (int)JS.floor(y), ref info);
            }

            for (int i = 0; i < numPoints; i++)
            {
                double angle = (i * angleStep + time);
                double currentRadius = radius + JS.sin(angle * 5) * 5;
                double x = centerX + JS.cos(angle) * currentRadius;
                double y = centerY + JS.sin(angle) * currentRadius;
                backgroundActions_PolarZen_DrawPoint((int)JS.floor(x), (int)JS.floor(y), ref info);
            }

            for (int i = 0; i < numPoints; i++)
            {
                double angle = (i * angleStep + time);
                double currentRadius = radius + JS.sin(angle * 7) * 10;
                double x = centerX + JS.cos(angle) * currentRadius;
                double y = centerY + JS.sin(angle) * currentRadius;
                backgroundActions_PolarZen_DrawPoint((int)JS.floor(x), (int)JS.floor(y), ref info);
            }
            info.frame++;
        }

        /// <summary>
        /// Tests every pixel and whitens it when sin(dist) times the sum of two cosines falls
        /// strictly between -1 and 2. The product can range from -2 to 2. The canvas is cleared and
        /// refilled pixel by pixel on each call, so the cost grows with width times height.
        /// </summary>
        static void backgroundActions_PlasmaP(ref registeredActions_PlasmaP_Info info)
        {
            info.ctx.fillStyle = "black";
            info.ctx.fillRect(0, 0, info.canvas.Item1, info.canvas.Item2);

            // Time comes from the global engine frame, so this effect advances only with
            // GameEngine.Frame and never changes its own state.
            double time = StepBack.Game.GameEngine.Frame * 0.06;

            for (int x = 0; x < info.canvas.Item1; x++)
            {
                for (int y = 0; y < info.canvas.Item2; y++)
                {
                    int offsetX = x - info.canvas.Item1 / 2;
                    int offsetY = y - info.canvas.Item2 / 2;
                    double dist = JS.sqrt(offsetX * offsetX + offsetY * offsetY);

                    double value = JS.sin(dist) * (JS.cos(time + x / 10.0) + JS.cos(time + y / 10.0));
                    if (value > -1 && value < 2)
                    {
                        info.ctx.fillStyle = "white";
                        info.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Draws 10 two-pixel squares on an ellipse of radius 30 by 20 centred at the fixed point
        /// (60, 30), not at the canvas centre. info.x and info.y act as the phases.
        /// </summary>
        static void backgroundActions_OrbitalMind(ref registeredActions_OrbitalMind_Info info)
        {
            info.ctx.fillStyle = "Black";
            info.ctx.fillRect(0, 0, info.canvas.Item1, info.canvas.Item2);

            for (int i = 0; i < 10; i++)
            {
                double x = JS.sin(info.x + i) * 30 + 60;
                double y = JS.cos(info.y + i) * 20 + 30;

                info.ctx.fillStyle = "White";
                info.ctx.fillRect(x, y, 2, 2);
            }

            info.x += info.dx;
            info.y += info.dy;

            // The bounds are checked after the step, so a phase can overshoot by one step before
            // reversing. With width 160, x 159.5 and dx 1, x becomes 160.5, dx flips to -1 and the
            // next call brings x back to 159.5.
            if (info.x > info.canvas.Item1 || info.x < 0)
            {
                info.dx *= -1;
            }

            if (info.y > info.canvas.Item2 || info.y < 0)
            {
                info.dy *= -1;
            }
        }

        /// <summary>
        /// Whitens each pixel that lies within a radius around the centre. The radius is 20 plus 20
        /// times a squared sine, which lies between 0 and 1, so the blob edge wobbles between 20
        /// and 40 pixels.
        /// </summary>
        static void backgroundActions_LiquidHarmony(ref registeredActions_LiquidHarmony_Info info)
        {
            // The timer advances before drawing, so even the first frame is drawn with timer
            // already increased by speed.
            info.timer += info.speed;

            info.ctx.fillStyle = "black";
            info.ctx.fillRect(0, 0, info.canvas.Item1, info.canvas.Item2);

            info.ctx.fillStyle = "white";
            for (int y = 0; y < info.canvas.Item2; y++)
            {
                for (int x = 0; x < info.canvas.Item1; x++)
                {
                    double dist = JS.sqrt(JS.pow(x - info.canvas.Item1 / 2, 2) + JS.pow(y - info.canvas.Item2 / 2, 2));
                    double angle = JS.atan2((double)(y - info.canvas.Item2 / 2), (double)(x - info.canvas.Item1 / 2));
                    // The sine is multiplied by itself, so line is never negative and peaks at 1.
                    double line = JS.sin(info.timer + x * info.speedX + y * info.speedY) * JS.sin(info.timer + x * info.speedX + y * info.speedY);

                    if (dist < 20 + JS.abs(line) * 20)
                    {
                        info.ctx.fillStyle = "white";
                        info.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Places particleCount circles of radius 3 on an ellipse that spans the whole canvas, with
        /// half-width and half-height as its radii, spaced 0.1 radians apart. angle grows by 0.01
        /// per call.
        /// </summary>
        static void backgroundActions_SpinningParticles(ref registeredActions_SpinningParticles_Info info)
        {
            info.ctx.fillStyle = "black";
            info.ctx.fillRect(0, 0, info.canvas.Item1, info.canvas.Item2);

            for (int i = 0; i < info.particleCount; i++)
            {
                double x = JS.sin(info.angle + i * 0.1) * (info.canvas.Item1 / 2) + info.canvas.Item1 / 2;
                double y = JS.cos(info.angle + i * 0.1) * (info.canvas.Item2 / 2) + info.canvas.Item2 / 2;

                info.ctx.fillStyle = "white";
                // A new path is started for each particle, so earlier arcs are not part of later
                // drawing calls.
                info.ctx.beginPath();
                info.ctx.RAW_arc_fill(x, y, 3, 0, 2 * Math.PI, false);
            }

            info.angle += 0.01;
        }

        static void backgroundActions_FractalFire_DrawPoint(int x, int y, ref registeredActions_FractalFire_Info info)
        {
            info.ctx.fillStyle = "white";
            info.ctx.fillRect(x, y, 1, 1);
        }

        static void backgroundActions_FractalFire_ClearCanvas(ref registeredActions_FractalFire_Info info)
        {
            info.ctx.fillStyle = "black";
            info.ctx.fillRect(0, 0, info.canvas.Item1, info.canvas.Item2);
        }

        /// <summary>
        /// Draws two rotating square grids of pixels around the centre. The first has 21 by 21
        /// points spaced 2 pixels apart and spans ±20 pixels. The second has 11 by 11 points spaced
        /// 4 pixels apart, also spans ±20 pixels, and turns at twice the angle.
        /// </summary>
        static void backgroundActions_FractalFire(ref registeredActions_FractalFire_Info info)
        {
            backgroundActions_FractalFire_ClearCanvas(ref info);

            int centerX = info.canvas.Item1 / 2;
            int centerY = info.canvas.Item2 / 2;
            int heightBase = 100;
            double angle = info.frame * 0.01;

            for (int i = -10; i <= 10; i++)
            {
                for (int j = -10; j <= 10; j++)
                {
                    // This is a standard 2D rotation of the offset (2i, 2j). At angle 0 the point
                    // (i, j) = (3, -1) lands at centre plus (6, -2).
                    int x = centerX + (int)Math.Floor(i * 2 * Math.Cos(angle) - j * 2 * Math.Sin(angle));
                    int y = centerY + (int)Math.Floor(i * 2 * Math.Sin(angle) + j * 2 * Math.Cos(angle));
                    // heightBase is 100 and the squared terms are never negative, so height is
                    // positive for every i and j here. Only the bounds tests can skip a point.
                    int height = heightBase + (int)Math.Floor(Convert.ToDouble(i * i + j * j));

                    if (height > 0 && x >= 0 && x < info.canvas.Item1 && y >= 0 && y < info.canvas.Item2)
                    {
                        backgroundActions_FractalFire_DrawPoint(x, y, ref info);
                    }
                }
            }

            for (int i = -5; i <= 5; i++)
            {
                for (int j = -5; j <= 5; j++)
                {
                    int x = centerX + (int)Math.Floor(i * 4 * Math.Cos(angle * 2) - j * 4 * Math.Sin(angle * 2));
                    int y = centerY + (int)Math.Floor(i * 4 * Math.Sin(angle * 2) + j * 4 * Math.Cos(angle * 2));
                    int height = heightBase + (int)Math.Floor(Convert.ToDouble(i * i * 2 + j * j * 2));

                    if (height > 0 && x >= 0 && x < info.canvas.Item1 && y >= 0 && y < info.canvas.Item2)
                    {
                        backgroundActions_FractalFire_DrawPoint(x, y, ref info);
                    }
                }
            }

            info.frame++;
        }

        /// <summary>
        /// Draws 10 line segments, each running from a point on a 50 by 25 ellipse to the next
        /// phase step on a larger 60 by 30 ellipse. It then draws 10 by 10 white squares centred on
        /// the segment start points, offset by 5 to centre them.
        /// </summary>
        static void backgroundActions_MicCheck(ref registeredActions_MicCheck_Info info)
        {
            info.ctx.fillStyle = "black";
            info.ctx.fillRect(0, 0, info.canvas.Item1, info.canvas.Item2);
            info.ctx.fillStyle = "white";
            for (int i = 0; i < 10; i++)
            {
                info.ctx.beginPath();
                info.ctx.moveTo(JS.sin((info.x) + i) * 50 + info.canvas.Item1 / 2, JS.cos(info.y + i) * 25 + info.canvas.Item2 / 2);
                info.ctx.lineTo(JS.sin((info.x) + i + 1) * 60 + info.canvas.Item1 / 2, JS.cos(info.y + i + 1) * 30 + info.canvas.Item2 / 2);
                info.ctx.stroke();
            }

            for (int i = 0; i < 10; i++)
            {
                info.ctx.fillRect(JS.sin((info.x) + i) * 50 + info.canvas.Item1 / 2 - 5, JS.cos(info.y + i) * 25 + info.canvas.Item2 / 2 - 5, 10, 10);
            }

            // The vertical phase advances twice as fast as the horizontal one, which gives a
            // Lissajous-like drift.
            info.x += 0.01;
            info.y += 0.02;
        }

        /// <summary>
        /// Plots up to 121 pixels around the floored centre. Index i sets the direction as angle
        /// plus i times speed, and j sets the distance as cos(j times speed) times 10. With speed
        /// 0.1 the directions span ±0.5 radians and the distances run from about 8.8 to 10.
        /// </summary>
        static void backgroundActions_CraquelurRitmic(ref registeredActions_CraquelurRitmic_Info info)
        {
            info.ctx.fillStyle = "black";
            info.ctx.fillRect(0, 0, info.canvas.Item1, info.canvas.Item2);

            for (int i = -5; i <= 5; i++)
            {
                for (int j = -5; j <= 5; j++)
                {
                    // cos is even, so j and -j give the same distance and each such point is
                    // plotted twice.
                    double x = JS.floor(info.canvas.Item1 / 2) + JS.cos(info.angle + i * info.speed) * (JS.cos(j * info.speed) * 10);
                    double y = JS.floor(info.canvas.Item2 / 2) + JS.sin(info.angle + i * info.speed) * (JS.cos(j * info.speed) * 10);

                    // Points off the canvas are skipped rather than clipped by the canvas.
                    if (x >= 0 && x < info.canvas.Item1 && y >= 0 && y < info.canvas.Item2)
                    {
                        info.ctx.fillStyle = "white";
                        info.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }
            info.angle += info.speed;
        }

        /// <summary>
        /// Draws 10 filled dots of radius 3 on a circle around the centre. The radius gets a random
        /// whole-number jitter from 0 to 4 for every dot on every call, which makes the circle
        /// flicker.
        /// </summary>
        static void backgroundActions_PulsatingLights(ref registeredActions_PulsatingLights_Info info)
        {
            info.ctx.fillStyle = "Black";
            info.ctx.fillRect(0, 0, info.canvas.Item1, info.canvas.Item2);

            info.ctx.fillStyle = "White";
            for (int i = 0; i < 10; i++)
            {
                double radius = info.radius + JS.floor(JS.random() * 5);
                // info.x is stepped inside the loop, so each dot sees a slightly different x.
                // Their angles are 1 radian apart plus dx/10 more per dot, and x moves 10 steps
                // per call.
                double angle = info.x / 10 + i;
                double x = info.canvas.Item1 / 2 + JS.cos(angle) * radius;
                double y = info.canvas.Item2 / 2 + JS.sin(angle) * radius;
                info.ctx.beginPath();
                info.ctx.RAW_arc_fill(x, y, 3, 0, 2 * JS.PI, false);
                info.ctx.fill();
                // Both x and y bounce between 0 and the canvas size. A bound is checked after
                // every step, so a reversal can happen partway through the 10 dots.
                info.x += info.dx;
                info.y += info.dy;

                if (info.x > info.canvas.Item1 || info.x < 0)
                {
                    info.dx *= -1;
                }

                if (info.y > info.canvas.Item2 || info.y < 0)
                {
                    info.dy *= -1;
                }
            }
        }

        /// <summary>
        /// Strokes one white line, 1 pixel wide, between two points. A fresh path is started first,
        /// so earlier segments are not stroked again.
        /// </summary>
        static void backgroundActions_NeuralLink_DrawLine(double x1, double y1, double x2, double y2, ref registeredActions_NeuralLink_Info info)
        {
            info.ctx.beginPath();
            info.ctx.moveTo(x1, y1);
            info.ctx.lineTo(x2, y2);
            info.ctx.strokeStyle = "white";
            info.ctx.lineWidth = 1;
            info.ctx.stroke();
        }











        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class registeredActions_CraquelurRitmic_Info
        {
            public Canvas ctx;
            /// <summary>
            /// Holds width and height in pixels, used to clear the canvas and to find its integer
            /// centre.
            /// </summary>
            public (int, int) canvas;
            public dynamic angle;
            /// <summary>
            /// Sets both the angular spacing between rays and the per-call rotation step.
            /// </summary>
            public dynamic speed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class registeredActions_FractalFire_Info
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// A frame counter that the drawing method increments once per call. Its value times
            /// 0.01 gives the rotation angle.
            /// </summary>
            public dynamic frame;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class registeredActions_LiquidHarmony_Info
        {
            public dynamic timer;
            /// <summary>
            /// Added to timer on every call before drawing.
            /// </summary>
            public dynamic speed;
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Scales x and y inside the sine, which sets how many ripple bands cross the canvas.
            /// </summary>
            public dynamic speedX;
            public dynamic speedY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class registeredActions_MicCheck_Info
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic x;
            public dynamic y;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class registeredActions_NeuralLink_Info
        {
            public Canvas ctx;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class registeredActions_OrbitalMind_Info
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Phases that bounce between 0 and the canvas width or height, reversing the sign of
            /// dx or dy when they leave that range.
            /// </summary>
            public dynamic x;
            public dynamic y;
            public dynamic dx;
            public dynamic dy;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class registeredActions_PlasmaP_Info
        {
            public Canvas ctx;
            public (int, int) canvas;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class registeredActions_PolarZen_Info
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic frame;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class registeredActions_PulsatingLights_Info
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// The base circle radius, before the random 0 to 4 jitter is added.
            /// </summary>
            public dynamic radius;
            public dynamic x;
            public dynamic dx;
            public dynamic y;
            public dynamic dy;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class registeredActions_SpinningParticles_Info
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Used as the loop bound, so it sets how many circles are drawn on each call.
            /// </summary>
            public dynamic particleCount;
            public dynamic angle;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class registeredActions_WaterLoop_Info
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// These phases grow by 0.1 and 0.05 per call and are divided by 10 or 5 inside the
            /// sine and cosine terms.
            /// </summary>
            public dynamic offsetX;
            public dynamic offsetY;
        }
    }
}
