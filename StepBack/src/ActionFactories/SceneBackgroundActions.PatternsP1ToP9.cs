/*
 * Animates monochrome background patterns for a scene, one frame per call, by drawing on a Canvas
 * or, for p2, writing into its pixel buffer. Each pattern routine takes its own state object,
 * where ctx is the target and canvas holds width in Item1 and height in Item2. Most routines clear
 * the frame to black, plot white shapes from trig formulas, and then advance fields such as angle,
 * frameCount, speeds or y so the next call shows the next step. p7 has no animation field and
 * follows JS.now(), while p4 and p5 also draw random shapes. pixel, bg1, pixelBuf and the DrawBar
 * helpers work on the same state object as the routine that calls them.
 */
using StepBack.Helpers;
using System;

namespace StepBack.ActionFactories{
internal partial class SceneBackgroundActions
{
    
    /// <summary>
    /// Paints a single 1x1 white cell. Fractional coordinates from p1 are passed through unrounded.
    /// </summary>
    static void pixel(double x, double y, ref P1State a)
    {
        a.ctx.fillStyle = "white";
        a.ctx.fillRect(x, y, 1, 1);
    }
    
    /// <summary>
    /// Clears the whole canvas to black so the previous frame doesn't show through.
    /// </summary>
    static void bg1(ref P1State a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
    }
    
    /// <summary>
    /// For each pixel, dx and dy are its offsets from the centre divided by 10, and the pixel turns
    /// white when sin(dx)cos(dy)+cos(dx)sin(dy)sin(angle) is positive. Changing angle by 0.01 each
    /// frame slowly reshapes the blobs.
    /// </summary>
    static void p1(ref P1State a)
    {
        bg1(ref a);
        a.angle += 0.01;
        for (var x = 0; x < a.canvas.Item1; x++)
        {
            for (var y = 0; y < a.canvas.Item2; y++)
            {
                // Halving the size uses integer division, so a width of 119 gives 59 and column 69
                // maps to (69-59)/10.0 = 1.0.
                var dx = (x - a.canvas.Item1 / 2) / 10.0;
                var dy = (y - a.canvas.Item2 / 2) / 10.0;
                var d = JS.sin(dx) * JS.cos(dy) + JS.cos(dx) * JS.sin(dy) * JS.sin(a.angle);
                if (d > 0)
                {
                    pixel(x, y, ref a);
                }
            }
        }
        // Fifty points lie on an ellipse with radii 20 and 10 around the centre, and their phase
        // follows angle.
        for (var i = 0; i < 50; i++)
        {
            var x = JS.sin(i * 0.1 + a.angle) * 20 + a.canvas.Item1 / 2;
            var y = JS.cos(i * 0.1 + a.angle) * 10 + a.canvas.Item2 / 2;
            var z = i * 0.1;
            // z runs from 0 to 4.9, so the test skips only i = 0. The divisor stays below 1.05,
            // which pulls each point slightly toward the origin: with z = 1, fx = x/1.01.
            if (z > 0) {
                var fx = x / (1 + z / 100);
                var fy = y / (1 + z / 100);
                pixel(fx, fy, ref a);
            }
        }
    }
    
    /// <summary>
    /// The bounds are fixed at 119x58 whatever the canvas size, and out-of-range writes are
    /// dropped. Cells are set to full brightness, 255.
    /// </summary>
    static void pixelBuf(int x, int y, ref P2State a)
    {
        if (x < 0 || x > 118 || y < 0 || y > 57) return;
        a.ctx.pixelBuffer[y][x] = 255;
    }
    
    /// <summary>
    /// Fades every cell first, so plotted points leave trails. A cell at 255 drops by 10 per frame
    /// and reaches 5 after 25 frames, then 0 on the 26th.
    /// </summary>
    static void p2(ref P2State a)
    {
        for (var y = 0; y < a.canvas.Item2; y++)
        {
            for (var x = 0; x < a.canvas.Item1; x++)
            {
                if (a.ctx.pixelBuffer[y][x] > 10)
                {
                    a.ctx.pixelBuffer[y][x] -= 10;
                }
                else if (a.ctx.pixelBuffer[y][x] > 0)
                {
                    a.ctx.pixelBuffer[y][x] = 0;
                }
            }
        }
        //outer ring
        for (int b = -5; b <= 5; b++)
        {
            // An 11x7 grid of anchors, spaced 5.8 by 4.83 around (59,28), is shifted by offsets
            // that rotate with angle. At b = 0 and i = 0 both l and o are 0, so that point stays
            // at (59,28).
            for (int i = -3; i <= 3; i++)
            {
                int x = (int)JS.round(5.8 * b + 59);
                int y = (int)JS.round(4.8333333333333333 * i + 28);
                double f = JS.cos(a.angle + b) * JS.sin(i);
                double r = -JS.sin(a.angle + b) * JS.cos(i);
                double l = i, o = b;
                x += (int)JS.round(5.8 * (f * o - r * l));
                y -= (int)JS.round(4.8333333333333333 * (r * f + l * o));
                pixelBuf(x, y, ref a);
            }
        }
        //inner ring
        a.angle += 0.01;
        for (int p = -2; p <= 2; p++)
        {
            for (int i = -2; i <= 2; i++)
            {
                int x = (int)JS.round(14.5 * p + 59);
                int y = (int)JS.round(7.25 * i + 28);
                // s is the grid distance divided by 1-e^-2 (about 0.865), which pushes points
                // outward. This ring and the lines below never read angle, so they land on the
                // same cells each frame and stay bright while the outer ring leaves fading trails.
                double s = JS.sqrt(p * p + i * i) / (1 - JS.exp(-2));
                double g = JS.atan2(i, p);
                x += (int)JS.round(14.5 * s * JS.cos(g));
                y -= (int)JS.round(7.25 * s * JS.sin(g));
                pixelBuf(x, y, ref a);
            }
        }
        //rotating lines
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dy = -1; dy <= 1; dy++)
            {
                // Nine anchors on a 3x3 grid spaced 29 by 14.5, each offset by fixed cos and sin
                // terms.
                int x = (int)JS.round(29 * dx + 59);
                int y = (int)JS.round(14.5 * dy + 28);
                double dz = JS.atan2(dy, dx) + Math.PI / 4;
                double mg = JS.sqrt(dx * dx + dy * dy);
                x += (int)JS.round(29 * (mg + 0.5 * JS.cos(dz)) * JS.cos(2 * Math.PI / 10));
                y -= (int)JS.round(14.5 * (mg + 0.5 * JS.sin(dz)) * JS.sin(2 * Math.PI / 10));
                pixelBuf(x, y, ref a);
            }
        }
    }
    
    /// <summary>
    /// heartbeat swings between -10 and 10, so the heart-line row at height-heartbeat can fall up
    /// to 10 rows below the bottom edge.
    /// </summary>
    static void p3(ref P3State a)
    {
	    a.ctx.fillStyle = "black";
	    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
	    var heartbeat = JS.sin(a.frameCount / 5.0) * 10;
	    for (int x = 0; x < a.canvas.Item1; x++)
	    {
		    //heart line
		    double y = x + JS.cos((a.frameCount + x) / 2.0) * 2;
		    // y is used as the column here: x jittered by up to ±2, kept only while it stays
		    // within the width.
		    if (y >= 0 && y <= a.canvas.Item1)
		    {
			    a.ctx.fillStyle = "white";
			    a.ctx.fillRect(JS.floor(y), JS.floor(a.canvas.Item2 - heartbeat), 1, 1);
		    }
	    }
	    // Ten dots on radii 5 to 14 around the centre, each at an angle of frameCount+i radians.
	    for (int i = 0; i < 10; i++)
	    {
		    double x = a.canvas.Item1 / 2 + JS.cos(a.frameCount + i) * (i + 5);
		    double y = a.canvas.Item2 / 2 + JS.sin(a.frameCount + i) * (i + 5);
		    if (x >= 0 && x <= a.canvas.Item1 && y >= 0 && y <= a.canvas.Item2)
		    {
			    a.ctx.fillStyle = "white";
			    a.ctx.fillRect(JS.floor(x), JS.floor(y), 1, 1);
		    }
	    }
	    for (int x = 0; x < a.canvas.Item1; x++)
	    {
		    //ECG Line
		    double y = x + a.frameCount / 10.0;
		    // Because y - x equals frameCount/10, this test passes only while frameCount is
		    // between 0 and 20. The row height-(frameCount % 50) repeats every 50 frames.
		    if (y >= x && y <= x + 2)
		    {
			    a.ctx.fillStyle = "white";
			    a.ctx.fillRect(JS.floor(y), JS.floor(a.canvas.Item2 - (a.frameCount % 50)), 1, 1);
		    }
	    }
	    a.frameCount++;
    }
    
    /// <summary>
    /// Each of 100 random points is either a white pixel or, with equal chance, a line of half the
    /// distance to the centre.
    /// </summary>
    static void p4(ref P4State a)
    {
	    a.ctx.fillStyle = "black";
	    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
	    for (int i = 0; i < 100; i++)
	    {
		    double x = JS.floor(JS.random() * a.canvas.Item1);
		    double y = JS.floor(JS.random() * a.canvas.Item2);
		    if (JS.random() < 0.5)
		    {
			    a.ctx.fillStyle = "white";
			    a.ctx.fillRect(x, y, 1, 1);
		    }
		    else
		    {
			    // With these atan2 arguments the end point moves halfway toward the centre
			    // horizontally but halfway away from it vertically. On a 100x50 canvas, (20,10)
			    // ends at (35,2.5).
			    double angle = JS.atan2(y - a.canvas.Item2 / 2, a.canvas.Item1 / 2 - x);
                double length = JS.sqrt(JS.pow((y - a.canvas.Item2 / 2),2) + JS.pow(a.canvas.Item1 / 2 - x,2));
                a.ctx.beginPath();
                a.ctx.lineWidth = 1;
                a.ctx.strokeStyle = "white";
                a.ctx.moveTo(x, y);
                a.ctx.lineTo(x + JS.cos(angle) * length * 0.5, y + JS.sin(angle) * length * 0.5);
                a.ctx.stroke();
		    }
	    }
    }
    
    /// <summary>
    /// x/10 is integer division, so the sine input changes only every 10 columns. dx also grows by
    /// speedX/100 per column, that is width*speedX/100 per frame.
    /// </summary>
    static void p5(ref P5State a)
    {
	    a.ctx.fillStyle = "black";
	    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
	    for (int x = 0; x < a.canvas.Item1; x++)
	    {
		    double y = JS.sin(x / 10 + a.dx) * 2;
		    a.ctx.beginPath();
		    a.ctx.RAW_arc_fill(x, a.y + y, 5, 0, 2 * Math.PI, false);
		    a.ctx.fillStyle = "white";
		    a.ctx.fill();

		    a.dx += (double)a.speedX / 100;
	    }

	    // currentY restarts at -1 each frame, so this row of circles, with amplitude height/2,
	    // drifts the same way on every call.
	    double currentY = -1;
        int width = a.canvas.Item1;
	    for (int i = 0; i < width; i++)
	    {
		    a.ctx.beginPath();
		    a.ctx.RAW_arc_fill(i, a.y + JS.sin(i / 5 + a.dx) * a.canvas.Item2 / 2 + currentY * 5, 5, 0, 2 * Math.PI, false);
		    a.ctx.fillStyle = "white";
		    a.ctx.fill();

		    currentY += (double)a.speedX / 100;
	    }

	    for (int x = 0; x < a.canvas.Item1; x++)
	    {
		    // r is a whole number from 2 to 11, so each random spoke from (x, a.y) is 2 to 11
		    // pixels long.
		    double r = JS.floor(JS.random() * 10) + 2;
		    double theta = JS.random() * Math.PI * 2;
		    double xEnd = x + JS.cos(theta) * r;
		    double yEnd = a.y + JS.sin(theta) * r;

		    a.ctx.beginPath();
		    a.ctx.moveTo(x, a.y);
		    a.ctx.lineTo(xEnd, yEnd);
		    a.ctx.strokeStyle = "white";
		    a.ctx.lineWidth = 1;
		    a.ctx.stroke();
		    a.x += (double)a.speedX / 100;
		    // Once a.x passes the width it wraps to a random spot below width-5.
		    if (a.x > a.canvas.Item1)
		    {
			    a.x = JS.random() * (a.canvas.Item1 - 5);
		    }
	    }
    }
    
    /// <summary>
    /// size is a random whole width of 4 to 8. Every row of the bar is painted white or black by
    /// the sign of the sine, so the whole column span is overwritten.
    /// </summary>
    static void DrawBar(double x, double y, double speed, int i, ref FlickeringBarsState a)
    {
        double size = JS.floor(4 + JS.random() * 5);
        for (int yd = 0; yd < a.canvas.Item2; yd++) {
            if (JS.sin((x + yd / 10.0) * speed + i) > 0) {
                a.ctx.fillStyle = "white";
                a.ctx.fillRect(x, yd, size, 1);
            }
            else {
                a.ctx.fillStyle = "black";
                a.ctx.fillRect(x, yd, size, 1);
            }
        }
    }
    
    /// <summary>
    /// Bars start at a random offset of 0 to 9 and repeat every 2 columns. Since they are wider
    /// than 2, later bars paint over earlier ones. speeds must hold at least numWaves entries.
    /// </summary>
    static void DrawBars(int i, ref FlickeringBarsState a)
    {
        double st = JS.floor(JS.random() * 10);
        for (int x = 0; x < a.numWaves; x++){
            double xpos = st + x * 2;
            double ypos = JS.floor(a.canvas.Item2 / 2) - 1;
            
            DrawBar(xpos, ypos, (double)a.speeds[x], i, ref a);
        }
    }
    
    /// <summary>
    /// After drawing, each speed takes a random step of at most ±0.005, so the flicker pattern
    /// drifts between frames.
    /// </summary>
    static void DrawFlickeringBars(int i, ref FlickeringBarsState a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        
        DrawBars(i, ref a);
        
        double st = JS.floor(JS.random() * 10);
        for (int x = 0; x < a.numWaves; x++){
            a.speeds[x] += (JS.random() - 0.5) / 100;
        }
    }
    
    /// <summary>
    /// Draws a disk of radius height/2 whose vertical centre shifts on each row by wave, which
    /// makes the edges ripple as angle moves by speed each frame. The strict &lt; leaves the rim
    /// itself black.
    /// </summary>
    static void p6(ref P6State a)
    {
	    a.ctx.fillStyle = "black";
	    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
	    for (int y = 0; y < a.canvas.Item2; y++)
	    {
		    double wave = JS.sin(a.angle + y / a.waveAmplitude) * a.waveAmplitude;
            for (int x = 0; x < a.canvas.Item1; x++)
            {
                if ((x - a.canvas.Item1 / 2) * (x - a.canvas.Item1 / 2) + (y - (wave + a.canvas.Item2 / 2)) * (y - (wave + a.canvas.Item2 / 2)) < (a.canvas.Item2 / 2) * (a.canvas.Item2 / 2))
                {
                    a.ctx.fillStyle = "white";
                    a.ctx.fillRect(x, y, 1, 1);
                }
            }
	    }

	    a.angle += a.speed;
    }
    
    /// <summary>
    /// All motion comes from JS.now(). The ten lines move within rows 5 to 45, and the dots within
    /// columns 45 to 65.
    /// </summary>
    static void p7(ref P7State a)
    {
	    a.ctx.fillStyle = "Black";
	    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

        for(int n = 0; n < 10; n++)
	    {
		    double sg1 = JS.sin(n * 5 + JS.now() / 100) * 20 + 25;
		    a.ctx.beginPath();
		    a.ctx.strokeStyle = "White";
		    a.ctx.lineWidth = 2;
		    a.ctx.moveTo(0, sg1);
		    a.ctx.lineTo(a.canvas.Item1, sg1);
		    a.ctx.stroke();

		    // Draw moving dots
            for (int i = 0; i < 5; i++) {
                double dotX = JS.sin(i * 10 + JS.now() / 50) * 10 + 55;
                a.ctx.beginPath();
                a.ctx.RAW_arc_fill(dotX, sg1 - 5, 2, 0, 2 * Math.PI, false);
                a.ctx.fillStyle = "White";
                a.ctx.fill();

                // Draw lines from dot
                double ang = i * Math.PI / 4;
                double lineX = dotX + JS.cos(ang) * 10;
                double lineY = sg1 + JS.sin(ang) * 10;
                a.ctx.beginPath();
                a.ctx.strokeStyle = "White";
                a.ctx.lineWidth = 2;
                a.ctx.moveTo(dotX, sg1);
                a.ctx.lineTo(lineX, lineY);
                a.ctx.stroke();
            }
        }
    }
    
    static void p8(ref P8State a)
    {
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
	    a.ctx.strokeStyle = "white";
	    a.ctx.lineWidth = 2;

	    for (int x = 0; x < a.canvas.Item1; x++)
	    {
            // One full sine cycle spans the width, with an amplitude of 5, and its phase comes
            // from wavyLineY.
            double y = a.y + JS.sin((double)x / a.canvas.Item1 * JS.PI * 2 + a.wavyLineY) * 5;
		    a.ctx.beginPath();
		    a.ctx.moveTo(x, y);
            a.ctx.lineTo(x, a.canvas.Item2 - (y % a.canvas.Item2));
		    a.ctx.stroke();
	    }

	    // Since the step comes before the check, y can pass 0 or the height by up to one step
	    // before speedY flips and brings it back.
	    a.y += a.speedY;
	    if (a.y > a.canvas.Item2 || a.y < 0)
	    {
		    a.speedY *= -1;
	    }

	    // Keeps the phase within [0, 2π).
	    a.wavyLineY = (a.wavyLineY + 0.01) % (JS.PI * 2);
    }
    
    static void p9(ref P9State a)
    {
	    a.ctx.fillStyle = "black";
	    a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
	    // Covers only the first width*height/2 pixels, which is the top half of the rows. With
	    // 119x58 the last row reached is 28.
	    for (int i = 0; i < a.canvas.Item1 * a.canvas.Item2 / 2; i++)
	    {
		    int x = JS.floor(i % a.canvas.Item1);
            int y = JS.floor((i - x) / a.canvas.Item1);
		    if ((x + y) % 5 == 0)
		    {
			    a.ctx.fillStyle = "white";
			    a.ctx.fillRect(x, y, 1, 1);
		    }
		    else
		    {
			    a.ctx.fillStyle = "black";
			    a.ctx.fillRect(x, y, 1, 1);
		    }
		    double wx = JS.sin(a.angle + x / 10.0) * 5;
		    double wy = JS.cos(a.angle + x / 10.0) * 5;
		    // wx and wy are doubles in [-5,5], so the white branch needs their sum to be an exact
		    // multiple of 10. Most iterations paint black at the displaced spot, which can cover
		    // stripe pixels drawn before.
		    if ((wx + wy) % 10 == 0 && (x + y) % 2 == 1)
		    {
			    a.ctx.fillStyle = "white";
			    a.ctx.fillRect(JS.floor(x + wx), JS.floor(y + wy), 1, 1);
		    }
		    else
		    {
			    a.ctx.fillStyle = "black";
			    a.ctx.fillRect(JS.floor(x + wx), JS.floor(y + wy), 1, 1);
		    }
	    }
	    a.angle += 0.01;
    }
    
    /// <summary>
    /// Builds a dynamic object with speedX in [0,2), speedY in [-1,1), size in [0,2) and alive set
    /// to true.
    /// </summary>
    internal static dynamic EM1(double x, double y)
    {
        dynamic a = JS.Object();
        a.x = x;
        a.y = y;
        a.speedX = JS.random() * 2;
        a.speedY = JS.random() * 2 - 1;
        a.size = JS.random() * 2;
        a.alive = true;
        return a;
    }










    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class P1State
    {
        public Canvas ctx;
        /// <summary>
        /// Item1 is the width and Item2 the height, both in pixels.
        /// </summary>
        public (int, int) canvas;
        public dynamic angle;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class P2State
    {
        /// <summary>
        /// p2 reads and writes ctx.pixelBuffer as [row][column].
        /// </summary>
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic angle;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class P3State
    {
        public Canvas ctx;
        public (int, int) canvas;
        /// <summary>
        /// Advanced by one after each p3 frame. The heart line and dots depend on it.
        /// </summary>
        public dynamic frameCount;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class P4State
    {
        public Canvas ctx;
        public (int, int) canvas;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class P5State
    {
        public Canvas ctx;
        public (int, int) canvas;
        /// <summary>
        /// Phase added to the circle rows in p5, growing on every column drawn.
        /// </summary>
        public dynamic dx;
        public dynamic y;
        public dynamic speedX;
        public dynamic x;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class FlickeringBarsState
    {
        public (int, int) canvas;
        public Canvas ctx;
        /// <summary>
        /// Per-bar frequencies indexed from 0 to numWaves-1, nudged randomly every frame.
        /// </summary>
        public dynamic speeds;
        public dynamic numWaves;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class P6State
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic angle;
        /// <summary>
        /// Used both as the divisor of y and as the ripple height in p6.
        /// </summary>
        public dynamic waveAmplitude;
        public dynamic speed;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class P7State
    {
        public Canvas ctx;
        public (int, int) canvas;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class P8State
    {
        public Canvas ctx;
        public (int, int) canvas;
        /// <summary>
        /// Base row of the p8 waves, bouncing between 0 and the height by speedY.
        /// </summary>
        public dynamic y;
        public dynamic wavyLineY;
        public dynamic speedY;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class P9State
    {
        public Canvas ctx;
        public (int, int) canvas;
        /// <summary>
        /// Phase of the displaced pixels in p9, advanced by 0.01 per frame.
        /// </summary>
        public dynamic angle;
    }
}
}
