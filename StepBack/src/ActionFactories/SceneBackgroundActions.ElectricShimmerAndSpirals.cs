/*
 * Renders frames of several monochrome background effects onto a Canvas; each drawing method takes
 * a state object by ref whose canvas tuple gives width in Item1 and height in Item2. Each
 * full-frame effect paints the canvas black, plots white lines or single pixels, and then advances
 * its phase field, so repeated calls animate it. The shimmer effect passes each candidate pixel to
 * an ordered-dither test that decides whether it is lit. The lightning and snow helpers draw one
 * mark each and do not clear the canvas.
 */
using Math = System.Math;
using System;
using StepBack.Helpers;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static void DrawElectricWaveShimmer(ref ElectricWaveShimmerState a) { // Magnetic field lines that are attracted to a point (and self anchored to the center of the screen)
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        for (var x = 0; x < a.canvas.Item1; x++)
        {
            // x / 5 is integer division, so the phase steps once every five columns. The offset
            // swings up to a quarter of the height, itself integer-divided, around the stored y1.
            var y1 = (double)(a.y1 + sin(a.angle + x / 5) * (a.canvas.Item2 / 4));
            var y2 = (double)(a.y2 - cos(a.angle + x / 5) * (a.canvas.Item2 / 4));
            a.ctx.beginPath();
            a.ctx.moveTo(x, y1);
            // Each column gets a vertical white line between the two curves, so together the
            // curves bound a filled band.
            a.ctx.lineTo(x, y2);
            a.ctx.strokeStyle = "white";
            a.ctx.lineWidth = 1;
            a.ctx.stroke();
            for (var y = 0; y < a.canvas.Item2; y++)
            {
                // This is the squared distance from the moving point (a.x, y1). The limit of 100
                // keeps the glow within a radius of 10 pixels, and the y > y1 and x > a.x checks
                // keep only the quarter below and to the right of it.
                var distance = (y - y1) * (y - y1) + (x - a.x) * (x - a.x);
                if (distance <= 100 && y > y1 && x > a.x)
                {
                    // Alpha falls linearly with squared distance: 0 gives 1, 50 gives 0.5 and 100
                    // gives 0.
                    var alpha = 1 - distance / 100;
                    if (IsShimmerPixelOn(x, y, alpha, ref a))
                    {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }
        }
        a.angle = a.angle + 0.01; 
        // The glow point moves one column per frame and wraps to 0 at the right edge.
        a.x = (a.x + 1) % a.canvas.Item1;
        // Both curve centres are rebuilt around mid-height from the new angle, so y1 stays within
        // a quarter height of the centre.
        a.y1 = a.canvas.Item2 / 2 - sin(a.angle) * (a.canvas.Item2 / 4);
        a.y2 = a.canvas.Item2 / 2 + cos(a.angle) * (a.canvas.Item2 / 4); 
        if (a.y1 < 0 || a.y1 > a.canvas.Item2)
        {
            a.y1 = a.canvas.Item2 / 2 - sin(0.0) * (a.canvas.Item2 / 4);
        }
        if (a.y2 < 0 || a.y2 > a.canvas.Item2)
        {
            a.y2 = a.canvas.Item2 / 2 + cos(0.0) * (a.canvas.Item2 / 4);
        }
    }

    /// <summary>
    /// Ordered 4x4 dither: the pixel is lit when alpha (0 to 1) scaled to 16 levels is above the
    /// matrix cell for (x, y).
    /// </summary>
    private static bool IsShimmerPixelOn(int x, int y, double alpha, ref ElectricWaveShimmerState a)
    {
        var bayer = new int[,] { { 0, 8, 2, 10 }, { 12, 4, 14, 6 }, { 3, 11, 1, 9 }, { 15, 7, 13, 5 } };
        // For example, alpha 0.5 scales to 8 and lights the 8 cells valued 0 to 7. Alpha 1 lights
        // all 16 cells, and alpha below 1/16 truncates to 0 and lights none.
        return (int)(alpha * 16) > bayer[y % 4, x % 4];
    }

    private static void DrawElectronBeam(ref ElectronBeamState a) { // Radahn's whirlpool
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        // The fill colour is set once and stays white for both passes below.
        a.ctx.fillStyle = "white";
        for (var y = 0; y < a.canvas.Item2; y++)
        {
            for (var x = 0; x < a.canvas.Item1; x++)
            {
                // The offset of each coordinate from the centre is scaled by sin(angle) or
                // cos(angle), so the copy stretches and shrinks as angle advances. Points that
                // land outside the canvas are dropped.
                var x1 = (double)floor(x + sin(a.angle) * (x - a.canvas.Item1 / 2));
                var y1 = (double)floor(y + cos(a.angle) * (y - a.canvas.Item2 / 2));
                if (x1 >= 0 && x1 < a.canvas.Item1 && y1 >= 0 && y1 < a.canvas.Item2)
                {
                    a.ctx.fillRect(x1, y1, 1, 1);
                }
            }
        }
        // The second pass recomputes the same mapped point and pushes it outward along the pixel's
        // offset from the centre.
        for (var y = 0; y < a.canvas.Item2; y++)
        {
            for (var x = 0; x < a.canvas.Item1; x++)
            {
                var x1 = (double)floor(x + sin(a.angle) * (x - a.canvas.Item1 / 2));
                var y1 = (double)floor(y + cos(a.angle) * (y - a.canvas.Item2 / 2));
                if (x1 >= 0 && x1 < a.canvas.Item1 && y1 >= 0 && y1 < a.canvas.Item2)
                {
                    var dx = x - a.canvas.Item1 / 2.0;
                    var dy = y - a.canvas.Item2 / 2.0;
                    var distance = sqrt(dx * dx + dy * dy);
                    // The push grows with distance. At distance 0 the offset is zero, at 10 the
                    // factor is 5, and at 90 the factor is 1, so a pixel 90 to the right of centre
                    // lands a further 90 to the right.
                    var expandfactor = 100 / (distance + 10);
                    var x2 = floor(x1 + expandfactor * dx);
                    var y2 = floor(y1 + expandfactor * dy);
                    if (x2 >= 0 && x2 < a.canvas.Item1 && y2 >= 0 && y2 < a.canvas.Item2)
                    {
                        a.ctx.fillRect(x2, y2, 1, 1);
                    }
                }
            }
        }
        // Angle is the only state carried between frames, and it is not wrapped here.
        a.angle = a.angle + 0.01;
    }

    private static void DrawEtherealSpirals(ref EtherealSpiralsState a) { // rippling wave field
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        for (var x = 0; x < a.canvas.Item1; x++)
        {
            for (var y = 0; y < a.canvas.Item2; y++)
            {
                // a.x and a.y are overwritten for every pixel, so after the call they hold the
                // last pixel's values. Both lie between -1 and 1, so a pixel moves by up to half
                // the canvas on each axis.
                a.x = (double)(sin(x * 0.1 + a.t) * cos(y * 0.1 + a.t));
                a.y = (double)(sin(x * 0.1 - a.t) * cos(y * 0.1 - a.t));
                var newX = x + a.x * (a.canvas.Item1 / 2);
                var newY = y + a.y * (a.canvas.Item2 / 2);
                if (newX >= 0 && newX < a.canvas.Item1 && newY >= 0 && newY < a.canvas.Item2)
                {
                    a.ctx.fillStyle = "white";
                    a.ctx.fillRect(newX, newY, 1, 1);
                }
            }
        }
        a.t += 0.001;
        // The reset comes after one full period of sin and cos, about 6283 frames at this step.
        if (a.t > (2 * Math.PI))
        {
            a.t = 0;
        }
    }

    private static void DrawLightningStroke(double x, double y, ref LightningSnowState a) { // lightning
        a.ctx.beginPath();
        a.ctx.moveTo(x, y);
        // The end point is offset by floor(random()*3) on each axis, so with a random value below
        // 1 the stroke reaches at most two pixels each way. Strokes build up across calls.
        a.ctx.lineTo(x + floor(random() * 3), y + floor(random() * 3));
        a.ctx.strokeStyle = "White";
        a.ctx.lineWidth = 1;
        a.ctx.stroke();
    }

    private static void DrawSnowFlake(double x, double y, ref LightningSnowState a) { // snow storm
        a.ctx.fillStyle = "White";
        a.ctx.fillRect(x, y, 1, 1);
    }




    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class ElectricWaveShimmerState
    {
        public Canvas ctx;
        /// <summary>
        /// Width is in Item1 and height is in Item2; every loop bound reads them.
        /// </summary>
        public (int, int) canvas;
        /// <summary>
        /// The centre of the upper curve, recomputed at the end of each frame.
        /// </summary>
        public dynamic y1;
        public dynamic angle;
        public dynamic y2;
        /// <summary>
        /// The column of the dithered glow point.
        /// </summary>
        public dynamic x;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class ElectronBeamState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic angle;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class EtherealSpiralsState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic x;
        /// <summary>
        /// The phase, which DrawEtherealSpirals resets to 0 once it exceeds 2π.
        /// </summary>
        public dynamic t;
        public dynamic y;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class LightningSnowState
    {
        /// <summary>
        /// Only the drawing context is held here; positions are passed as arguments.
        /// </summary>
        public Canvas ctx;
    }
}
