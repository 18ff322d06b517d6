/*
 * Draws animated black-and-white canvas backgrounds: a warped dot grid, rows of wavy lines with
 * dithered squares, and stacked sine waves. Each drawing method clears to black, paints in white
 * and then advances its angle or phase, so repeated calls animate. State lives in context objects
 * passed by ref. dither must fill ditherPatterns before lobyrynth runs, because ditherRect indexes
 * that list from 0 to 4.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// Each grid point, spaced 10 pixels apart, is shifted by cos and sin of the angle, scaled
        /// by x/5 and y/5, so points far from the top-left corner move most. Points pushed off the
        /// canvas are not drawn. y / 10 is integer division, so every point in a row shares one
        /// phase.
        /// </summary>
        static void beam(ref BeamContext a) {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.width, a.canvas.height);
            for (var y = 0; y < a.canvas.height; y += 10) {
                for (var x = 0; x < a.canvas.width; x += 10) {
                    var nx = x + JS.cos(a.angle + y / 10) * (x / 5);
                    var ny = y + JS.sin(a.angle + y / 10) * (y / 5);
                    if (nx >= 0 && nx < a.canvas.width && ny >= 0 && ny < a.canvas.height) {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect((int)nx, (int)ny, 2, 2);
                    }

                }
            }
            // Advancing after drawing makes the next call show the next frame.
            a.angle += a.speed;
        }
        /// <summary>
        /// Builds five 4x4 masks of increasing density, from index 0 (no pixels set) to index 4
        /// (all set). Each call appends five more, and ditherRect reads only indices 0 to 4.
        /// </summary>
        static void dither(ref DitherContext a) {
            var p0 = JS.Array();
            for (var i = 0; i < 4; i++) p0.push(new bool[4]);
            a.ditherPatterns.push(p0);
            var p1 = JS.Array();
            p1.push(new[] { true, false, false, false });
            p1.push(new bool[4]);
            p1.push(new[] { false, false, true, false });
            p1.push(new bool[4]);
            a.ditherPatterns.push(p1);
            var p2 = JS.Array();
            p2.push(new[] { true, false, true, false });
            p2.push(new bool[4]);
            p2.push(new[] { true, false, true, false });
            p2.push(new bool[4]);
            a.ditherPatterns.push(p2);
            var p3 = JS.Array();
            p3.push(new[] { true, false, true, false });
            p3.push(new[] { false, true, false, true });
            p3.push(new[] { true, false, true, false });
            p3.push(new[] { false, true, false, false });
            a.ditherPatterns.push(p3);
            var p4 = JS.Array();
            for (var i = 0; i < 4; i++) p4.push(new[] { true, true, true, true });
            a.ditherPatterns.push(p4);
        }
        static void ditherRect(int x, int y, double intensity, ref DitherContext a) {
            // Clamping keeps the index below in the range 0 to 4. For example, intensity 0.6 gives
            // floor(2.4) = 2, and intensity 1 gives index 4, the full mask.
            intensity = JS.Math.max(0, JS.Math.min(1, intensity));
            var ip = (int)JS.Math.floor(intensity * 4);
            dynamic dithPattern = a.ditherPatterns[ip];
            var size = 4;
            for (var dy = 0; dy < size; dy++) {
                for (var dx = 0; dx < size; dx++) {
                    var px = x + dx;
                    var py = y + dy;

                    // Checks bounds per pixel, so a square at an edge is clipped rather than
                    // skipped.
                    if (px >= 0 && px < a.canvas.width && py >= 0 && py < a.canvas.height) {
                        if (dithPattern[dy][dx]) {
                            a.ctx.fillStyle = "white";
                            a.ctx.fillRect(px, py, 1, 1);
                        }
                    }
                }
            }
        }
        static void lobyrynth(ref DitherContext a) {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.width, a.canvas.height);

            for (var y = 0; y < a.canvas.height; y += 1) {
                var wave = JS.sin(a.angle + (double)y / a.canvas.height) * a.waveHeight;
                var startX = 10 + (int)(JS.Math.floor((y - wave) * (a.canvas.width - 20)) % a.canvas.width);
                var endX = y;
                var xx = 109 - startX;
                a.ctx.beginPath();
                a.ctx.strokeStyle = "white";
                a.ctx.lineWidth = 1;
                a.ctx.moveTo(startX, endX);
                a.ctx.lineTo(xx, endX);
                a.ctx.stroke();

                // us2 lies between -1 and 1. When it is zero or less, numCubes is zero or less and
                // no squares are drawn for that row. For example, us2 = 0.5 gives 2 squares at
                // intensity 0.75, which is pattern 3.
                var us2 = JS.sin(a.angle + (double)y / a.canvas.height);
                var numCubes = (int)JS.Math.floor(us2 * 5);
                for (var i = 0; i < numCubes; i++) {
                    var xPos = a.canvas.width - 10 + (i % 3) * (a.canvas.width / 3);
                    var intensity = (us2 + 1) / 2;
                    ditherRect(xPos - 2, endX - 2, intensity, ref a);
                }
            }
            // The step is fixed here, while beam uses its context's speed.
            a.angle += 0.01;
        }
        /// <summary>
        /// Draws ten sine curves centred vertically with half-height amplitude, each offset 10
        /// pixels in phase from the one before. The first lineTo of each path acts as its starting
        /// point.
        /// </summary>
        static void wave(ref GridContext a) {

            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0, 0, a.canvas.width, a.canvas.height);
            a.ctx.strokeStyle = "White";
            a.ctx.lineWidth = 1;

            for (var l = 0; l < 10; l++) {
                a.ctx.beginPath();

                for (var x = 0; x < a.canvas.width; x++) {
                    var y = JS.sin((x + a.phase + l * 10) / 10.0) * (a.canvas.height / 2) + a.canvas.height / 2;
                    a.ctx.lineTo(x, y);
                }
                a.ctx.stroke();
            }
            a.phase += 0.1;
        }


        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BeamContext
        {
            public Canvas ctx;
            public dynamic canvas;
            public dynamic angle;
            public dynamic speed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DitherContext
        {
            public JsArray<dynamic> ditherPatterns;
            public dynamic canvas;
            public Canvas ctx;
            public dynamic angle;
            public dynamic waveHeight;
        }
    }
}
