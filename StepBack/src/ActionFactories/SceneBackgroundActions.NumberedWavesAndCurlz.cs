/*
 * Draws a family of animated monochrome backgrounds on a Canvas, one static method per effect,
 * each taking its own state object by ref. Every drawing method first clears the whole canvas
 * (width canvas.Item1, height canvas.Item2) to black and then paints its pattern in white or gray
 * shades. Most then advance animation fields in their state, so the next call draws the following
 * frame. wave9 keeps no animation fields and reads GameEngine.Frame instead. test4 uses dithering
 * as a shared 4×4 ordered threshold to choose which pixels get a stroke.
 */
using System;
using StepBack.Game;
using StepBack.Helpers;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories;

/// <summary>
/// This class is NOT an ActionFactory it gets called by some of them.
/// </summary>
partial class SceneBackgroundActions
{
	/// <summary>
	/// Walks the width in steps of waveHeight, drawing a short white segment at a sine height for
	/// each step. It then scatters waveHeight single pixels near the bottom edge.
	/// </summary>
	static void wave2(ref Wave2State a)
	{
		a.ctx.fillStyle = "Black";
		a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

		for (double x = 0; x < a.canvas.Item1; x += a.waveHeight)
		{
			// A negative sine places the segment above the top edge, so on screen the segments
			// only cover the upper half.
			var y = sin((x + a.offset) / 10) * (a.canvas.Item2 / 2);
			a.ctx.beginPath();
			a.ctx.moveTo(x, y);
			a.ctx.lineTo(x + a.waveHeight, y);
			a.ctx.strokeStyle = "White";
			a.ctx.stroke();

			for (var line = 0; line < a.waveHeight; line++)
			{
				var xx = x + floor(line / 2);

				// line / 2 is again integer division. The odd pixel of each pair is raised one
				// pixel, which gives two-pixel-tall marks below the bottom edge.
				var yy = a.canvas.Item2 - sin((xx + a.offset) / 10 + line / 2) * (a.canvas.Item2 / 4) - (line % 2 == 1 ? 1 : 0);
				a.ctx.fillStyle = "White";
				a.ctx.fillRect(xx, yy, 1, 1);
			}
		}

		// The phase moves by 0.5 per call, and it is divided by 10 in the sine, so the wave shifts
		// by 0.05 radians per call.
		a.offset += 0.5;
	}

    /// <summary>
    /// Tests every pixel and paints it dark gray when it falls on the fractional band of a sine
    /// offset. This costs width × height checks per call.
    /// </summary>
    static void test3(ref Test3State a)
	{
        int i, j;

        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

        for (j = 0; j < a.canvas.Item2; j++)
        {
            for (i = 0; i < a.canvas.Item1; i++)
            {
                // PI * j / height adds up to half a turn from the top row to the bottom row, which
                // slants the bands.
                double v = sin((i + a.xOff) / 5 +
                    PI * j / a.canvas.Item2) * a.amp;

                a.ctx.fillStyle = "DarkGray";
                // C# % keeps the sign of the dividend, so every negative j - v gives a negative
                // remainder and passes. For positive values, only a fractional part below 0.5
                // passes, e.g. 3.3 passes and 3.7 does not.
                if ((j - v) % 1 < 0.5)
                {
                    a.ctx.fillRect(i, j, 1, 1);
                }
            }
        }

        // Only xOff feeds the drawing above, so speedX is what makes the pattern scroll.
        a.xOff += a.speedX;
        a.yOff += a.speedY;
    }

    /// <summary>
    /// Maps value from the range -1..1 onto 0..1 and compares it with a 4×4 Bayer threshold, which
    /// is a bayer entry divided by 16 (0 to 0.9375). Example: value 0 gives s = 0.5. At (0,0) the
    /// threshold is 0, so it returns true; at x=3, y=0 the threshold is 10/16 = 0.625, so it
    /// returns false. x and y must be non-negative, because a negative % result would index outside
    /// the array and throw.
    /// </summary>
    internal static bool dithering(double value, int x, int y)
    {
        double s = (value + 1) / 2; // normalize renge
                                    // * bayer 4x4
        var bayer = new int[,] { { 0, 8, 2, 10 },{ 12, 4, 14, 6 },{ 3, 11, 1, 9 },{ 15, 7, 13, 5 } };
        var dv = bayer[y % 4, x % 4] / 16.0;
        return s > dv;
    }

    /// <summary>
    /// Draws a diagonal white stroke from each pixel that passes dithering, with a length equal to
    /// that pixel's wave value. It then evolves the whole wave grid. Drawing happens before the
    /// update, so each frame shows the values left by the previous call.
    /// </summary>
    static void test4(ref Test4State a)
    {
        a.ctx.fillStyle = "Black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        a.ctx.strokeStyle = "White";
        for (var x = 0; x < a.canvas.Item1; x++)
        {
            for (var y = 0; y < a.canvas.Item2; y++)
            {
                var x1 = x;
                var y1 = y;
                // a.wave is indexed [x][y] and must cover at least the full canvas width and
                // height.
                if (dithering(a.wave[x][y], x, y))
                {
                    a.ctx.beginPath();
                    a.ctx.moveTo(x1, y1);
                    // Negative wave values point the stroke up and to the left.
                    a.ctx.lineTo(x1 + a.wave[x][y], y1 + a.wave[x][y]);
                    a.ctx.stroke();
                }
            }
        }

        a.offset += 1;

        for (var x = 0; x < a.canvas.Item1; x++)
        {
            for (var y = 0; y < a.canvas.Item2; y++)
            {
                a.wave[x][y] += sin(((x + a.offset) * 0.1) + ((y + a.offset) * 0.05)) * 0.5;
                // %= 2 keeps each value strictly between -2 and 2 while keeping its sign. Values
                // outside -1..1 saturate the dithering test, always passing above 1 and never
                // passing below -1.
                a.wave[x][y] %= 2;
            }
        }
    }

    /// <summary>
    /// Draws one gray horizontal line per row, running from the left edge to a sine-driven x
    /// centred on the middle of the canvas. It adds eleven dark gray dots spread around that
    /// endpoint.
    /// </summary>
    static void wave5(ref Wave5State a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        a.ctx.strokeStyle = "gray";
        a.ctx.lineWidth = 1;

        for (var i = 0; i < a.canvas.Item2; i++)
        {
            // With a sine in -1..1, x spans 0 to the full width. The large 4.2 step per row makes
            // neighbouring rows jump far apart.
            var x = sin(a.wavePhase + i * 4.2) * a.canvas.Item1 / 2 + a.canvas.Item1 / 2;
            a.ctx.beginPath();
            a.ctx.moveTo(0, i);
            a.ctx.lineTo(x, i);
            a.ctx.stroke();

            for (var l = -5; l <= 5; l++)
            {
                // The dot spread grows with l + 1, so the offsets reach ±12 pixels at the outer
                // dots, and l = -1 puts one dot exactly on x.
                var wx = x + sin(i / 4.2 + a.wavePhase) * (l + 1) * 2;
                a.ctx.fillStyle = "darkgray";
                a.ctx.fillRect(wx, i, 1, 1);
            }
        }

        a.wavePhase += 0.069;
    }

    /// <summary>
    /// Compares a per-column sine against twice a per-row sine, painting white where the column
    /// value is at least as large.
    /// </summary>
    static void bands(ref BandsState a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        for (var c = 0; c < a.canvas.Item2; c++)
        {
            var w = sin((a.offset + c) / 10);
            for (var x = 0; x < a.canvas.Item1; x++)
            {
                if (x - floor(x) <= 0.5)
                {
                    // When w is above 0.5, twice w exceeds 1, so that row paints nothing as long
                    // as the sine stays within -1..1.
                    if (sin((a.offset + x) / 10) >= w * 2)
                    {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(x, c, 1, 1);
                    }
                }
            }
        }
        a.offset += a.waveSpeed;
    }

    // CURLZ
    static void curlz(ref CurlzState a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

        // All drifts grow by speed on each call, so the strands move right and leave the canvas
        // once dx exceeds the width.
        a.dx1 += a.speed;
        a.dy1 -= a.speed;
        a.dx2 += a.speed;
        a.dy2 -= a.speed;
        a.dx3 += a.speed;
        a.dy3 -= a.speed;
        a.dx4 += a.speed;
        a.dy4 -= a.speed;

        a.ctx.fillStyle = "white";
        for (var y = 0; y < a.canvas.Item2; y++)
        {
            var x = (int)((sin(a.waveOffset + y * 0.05) + 1) / 2 * 50 + a.dx1);
            // Only the starting column is checked, so a wide strand may extend past the right
            // edge.
            if (x >= 0 && x < a.canvas.Item1)
            {
                a.ctx.fillRect(x, y, 2, 1);
            }

            x = (int)((sin(a.waveOffset + y * 0.05 + PI / 4) + 1) / 2 * 50 + a.dx2);
            if (x >= 0 && x < a.canvas.Item1)
            {
                a.ctx.fillRect(x, y, 3, 1);
            }

            x = (int)((sin(a.waveOffset + y * 0.05 + PI / 2) + 1) / 2 * 50 + a.dx3);
            if (x >= 0 && x < a.canvas.Item1)
            {
                a.ctx.fillRect(x, y, 5, 1);
            }

            x = (int)((sin(a.waveOffset + y * 0.05 + 3 * PI / 4) + 1) / 2 * 50 + a.dx4);
            if (x >= 0 && x < a.canvas.Item1)
            {
                a.ctx.fillRect(x, y, 7, 1);
            }
        }

        a.waveOffset += a.speed;
    }

    // WAVES
    static void wave7(ref Wave7State a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        a.ctx.strokeStyle = "white";

        for (var i = 0; i < a.canvas.Item2; i++)
        {
            a.ctx.beginPath();
            // i / 2 is integer division, so rows 2k and 2k+1 share one phase.
            a.ctx.moveTo(0, i + sin(a.angle + i / 2) * 5);
            a.ctx.lineTo(a.canvas.Item1, i + sin(a.angle + i / 2) * 5);
            a.ctx.stroke();
        }

        for (var x = 0; x < a.canvas.Item1; x++)
        {
            for (var y = 0; y < a.canvas.Item2; y++)
            {
                // Each pixel is painted with a random draw above 0.9, so about a tenth of the
                // canvas becomes noise on each call.
                if (random() > 0.9)
                {
                    a.ctx.fillStyle = "white";
                    a.ctx.fillRect(x, y, 1, 1);
                }
            }
        }
        a.angle += a.speed;
    }

    /// <summary>
    /// Draws ten vertical strokes spaced 11.9 pixels apart, plus a row of random squares at height
    /// y that moves down by dy on each call.
    /// </summary>
    static void wave8(ref Wave8State a)
    {
        a.ctx.fillStyle = "Black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        for (var i = 0; i < 10; i++)
        {
            var r = sin(a.x + i) * 20;
            a.ctx.beginPath();
            a.ctx.moveTo(i * 11.9, a.y);
            for (var j = 1; j <= a.canvas.Item1 / 11.9; j++)
            {
                var sx = a.canvas.Item2 - (sin(j * 0.1 + a.x + i) + 1) * 28;
                // Only every fifth j adds a point, and every point reuses x = i * 11.9, so each
                // path stays vertical and just varies how far it reaches.
                if (j % 5 == 0)
                {
                    a.ctx.lineTo(i * 11.9, sx);
                }
            }
            a.ctx.strokeStyle = "White";
            a.ctx.stroke();
        }
        a.ctx.fillStyle = "White";
        for (var i = 0; i < a.canvas.Item1 / 10; i++)
        {
            if (random() > 0.7) a.ctx.fillRect(i * 10, a.y, 2, 2);
        }
        a.x += 0.01;
        a.y += a.dy;
        // x grows by 0.01 per call, so it passes 100π after about 31,416 calls, and from then on y
        // is reset to 0 on every call.
        if (a.x > PI * 100 || a.x < -PI * 100)
        {
            a.dx *= -1;
            a.y = 0;
        }
    }

    /// <summary>
    /// Draws sine traces driven by GameEngine.Frame, so the animation follows the global frame
    /// counter instead of any state field.
    /// </summary>
    static void wave9(ref Wave9State a)
    {
        a.ctx.fillStyle = "Black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        for (var x = 0; x < a.canvas.Item1; x++)
        {
            // x is an int, so x / 10 is integer division and y steps only once every 10 columns.
            var y = sin(x / 10 + GameEngine.Frame / 24.0) * (a.canvas.Item2 - 2);
            a.ctx.fillStyle = "White";
            a.ctx.fillRect(x, y, 1, 4);
            for (var i = 0; i < 3; i++)
            {
                var y1 = sin((x + i * 10) / 20 + GameEngine.Frame / 24.0) * (a.canvas.Item2 - 2);
                a.ctx.fillStyle = "White";
                a.ctx.fillRect(x, y1, 1, 2);
            }
        }
        for (var i = 0; i < a.canvas.Item1; i++)
        {
            var x = floor(random() * (a.canvas.Item1 - 5)) + 2;
            var y = sin((i + GameEngine.Frame / 2.4) / 20) * (a.canvas.Item2 - 4);
            a.ctx.fillStyle = "White";
            a.ctx.fillRect(i, y, 1, 2);
        }
    }

    /// <summary>
    /// Shades each pixel by the magnitude of a nested sine, using a cutoff of 0b10111110 (190): |v|
    /// × 255 below 190 paints black, and anything else paints white.
    /// </summary>
    static void wave10(ref Wave10State a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

        for (var y = 0; y < a.canvas.Item2; y++)
        {
            for (var x = 0; x < a.canvas.Item1; x++)
            {
                var v = sin((x + a.xOff) / 2 + sin(y + a.yOff) / 2);
                // Example: v = 0.8 gives c = 204, which is white; v = 0.5 gives c = 127, which is
                // black.
                var c = floor(abs(v) * 0xFF);

                // Pixels whose c floors to 0 are skipped and keep the black background.
                if (c > 0)
                {
                    if (c < 0b10111110) a.ctx.fillStyle = "black";
                    else a.ctx.fillStyle = "white";

                    a.ctx.fillRect(x, y, 1, 1);
                }
            }
        }

        a.xOff += 0.5;
        a.yOff += 0.5;
    }

    // SPONGE BAND
    static void wave11(ref Wave11State a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        for (var y = 0; y < a.canvas.Item2; y++)
        {
            var o = sin((a.xOff + y) / 10) * 4;
            a.ctx.fillStyle = "white";
            a.ctx.beginPath();
            a.ctx.moveTo(0, y + o);
            for (var x = 1; x <= a.canvas.Item1 - 1; x++)
            {
                a.ctx.lineTo(x, y + sin((a.xOff + y + x) / 10) * 4);
            }
            // Ending at the same offset o as the start keeps the filled shape aligned at both
            // edges.
            a.ctx.lineTo(a.canvas.Item1, y + o);
            a.ctx.fill();
            a.ctx.strokeStyle = "white";
            a.ctx.stroke();
        }
        // xOff moves 0.1 per call, which is 0.01 radians after the division by 10, so the ripple
        // drifts slowly.
        a.xOff += 0.1;
    }











    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class Wave2State
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic waveHeight;
        public dynamic offset;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class Test3State
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic xOff;
        public dynamic amp;
        public dynamic speedX;
        public dynamic yOff;
        public dynamic speedY;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class Test4State
    {
        public Canvas ctx;
        public (int, int) canvas;
        /// <summary>
        /// A jagged array indexed [x][y] that test4 both reads and rewrites on every call, so it
        /// must be at least canvas width by canvas height.
        /// </summary>
        public dynamic wave;
        public dynamic offset;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class Wave5State
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic wavePhase;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class BandsState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic offset;
        public dynamic waveSpeed;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class CurlzState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic dx1;
        public dynamic speed;
        public dynamic dy1;
        public dynamic dx2;
        public dynamic dy2;
        public dynamic dx3;
        public dynamic dy3;
        public dynamic dx4;
        public dynamic dy4;
        public dynamic waveOffset;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class Wave7State
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic angle;
        public dynamic speed;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class Wave8State
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic x;
        public dynamic y;
        public dynamic dy;
        public dynamic dx;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class Wave9State
    {
        public Canvas ctx;
        public (int, int) canvas;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class Wave10State
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic xOff;
        public dynamic yOff;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class Wave11State
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic xOff;
    }
}
