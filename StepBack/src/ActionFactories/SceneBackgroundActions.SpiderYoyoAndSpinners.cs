/*
 * Draws animated monochrome backgrounds onto a canvas context, one frame per call. Each Draw
 * method paints the whole canvas black, plots white pixels, lines or squares computed from its
 * state object, then changes that state (offsets, angle, rotation or the point list) so the next
 * call draws a moved frame. The state classes carry the context, the canvas size as a (width,
 * height) pair, and the values each animation reads and advances.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions
{
	private static void DrawSpiderYoyo(ref SpiderYoyoState a)
	{
        a.ctx.fillStyle = "black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

        for (int i = 0; i < a.points.length; i++)
        {
            var point = a.points[i];
            // Each point drifts by a time- and index-based phase, up to 1 pixel in x and 2 in y
            // per call, so every segment of the chain wobbles differently.
            point.x += JS.sin(JS.now() * 0.001 + i) * 1;
            point.y += JS.cos(JS.now() * 0.001 + i) * 2;

            if (i > 0)
            {
                double prevX = a.points[i - 1].x;
                double prevY = a.points[i - 1].y;
                double currX = point.x;
                double currY = point.y;
                DrawLine(prevX, prevY, currX, currY, ref a);
            }
            else
            {
                // The oldest point is tied to the canvas centre, whose y bobs by up to 5 pixels;
                // width / 2 is integer division, so a width of 101 gives 50.
                DrawLine((double)point.x, (double)point.y, a.canvas.Item1 / 2, a.canvas.Item2 / 2 + JS.sin(JS.now() * 0.001 + i) * 5, ref a);
            }
        }

        // The chain grows by one centre point per call until it holds 50 points, then drops its
        // oldest point instead of adding one.
        if (a.points.length < 50)
        {
            var point = JS.Object();
            point.x = a.canvas.Item1 / 2;
            point.y = a.canvas.Item2 / 2;
            a.points.push(point);
        }	
        else
        {
            a.points.shift();
        }
	}
    private static void DrawSpinningBlocksWaves(ref SpinningBlocksWavesState a)
    {
        // Clear the canvas
        a.ctx.fillStyle = "Black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

        // Set fill color
        a.ctx.fillStyle = "White";

        // Render the wave
        for (int x = 0; x < a.canvas.Item1; x++)
        {
            // Wave height around the vertical centre; with a height of 200 and waveHeight 30, y
            // stays between 70 and 130.
            var y = JS.sin((x + a.waveOffset) * a.waveSpeed) * a.waveHeight + a.canvas.Item2 / 2;
            a.ctx.fillRect(x, y, 1, 2);
        }

        // Render the bubbles
        for (int i = 0; i < a.bubbleCount; i++)
        {
            // Sine for x and a quarter-turn-shifted sine (a cosine) for y place the bubbles on an
            // ellipse 100 wide and 40 tall, each bubble's phase shifted by its index.
            var x = JS.sin((a.bubbleOffset + i) * a.bubbleSpeed) * 50 + a.canvas.Item1 / 2;
            var y = JS.sin((a.bubbleOffset + i) * a.bubbleSpeed + JS.PI / 2) * 20 + a.canvas.Item2 / 2;
            a.ctx.fillRect(x, y, a.bubbleSize, a.bubbleSize);
        }

        // Render the laser line
        for (int x = 0; x < a.canvas.Item1; x++)
        {
            // The laser line swings up to 10 pixels around the centre, with its own offset and
            // speed.
            var y = a.canvas.Item2 / 2 + JS.sin((x + a.laserOffset) * a.laserSpeed) * 10;
            a.ctx.fillRect(x, y, 1, 2);
        }

        // Increase display offsets
        a.waveOffset += 0.01;
        // Offsets advance at different rates, so the wave, bubbles and laser move at separate
        // speeds.
        a.bubbleOffset += 0.05;
        a.laserOffset += 0.1;
    }
    private static void DrawSpinningFlower(ref SpinningFlowerState a)
	{
        a.ctx.fillStyle = "Black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

        for (int x = 0; x < a.canvas.Item1; x++)
        {
            for (int y = 0; y < a.canvas.Item2; y++)
            {
                double dx = x - a.canvas.Item1 / 2;
                double dy = y - a.canvas.Item2 / 2;
                // depth is 100 plus at most 50 either way, so it ranges from 50 to 150.
                double depth = 100 + JS.sin(a.angle + dx * 0.01 + dy * 0.01) * 50;
                double distance = JS.sqrt(dx * dx + dy * dy);
                double angle = JS.atan2(dy, dx);
                // The target ring radius swings between 10 and 30 five times around the centre,
                // which draws five petals; for example, with angle 0 at a direction of π/10,
                // sin(π/2) is 1, giving radius 30.
                double radius = JS.sin(angle * 5 + a.angle) * 10 + 20;

                // Each of the width × height pixels is tested, and one is lit only if it lies
                // within 2 pixels of that petal outline.
                if (JS.abs(distance - radius) < 2 && depth > 0)
                {
                    a.ctx.fillStyle = "White";
                    a.ctx.fillRect(x, y, 1, 1);
                }
            }
        }

        a.angle += 0.01;
	}
    private static void DrawSpinningHollowMoon(ref SpinningHollowMoonState a)
    {
        a.ctx.fillStyle = "Black";
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

        for (int dx = -a.torusMajorRadius; dx <= a.torusMajorRadius; dx++)
        {
            for (int dy = -a.torusMajorRadius; dy <= a.torusMajorRadius; dy++)
            {
                var distance = JS.sqrt(dx * dx + dy * dy);
                if (distance <= a.torusMajorRadius)
                {
                    var theta = JS.atan2(dy, dx);
                    // phi is the height of a hemisphere of radius torusMajorRadius above the
                    // point, so the disc becomes a dome.
                    var phi = JS.sqrt(a.torusMajorRadius * a.torusMajorRadius - distance * distance);
                    var rotatedX = dx * JS.cos(a.rotation) - phi * JS.sin(a.rotation);
                    // Rotates the dome about the vertical axis by the current rotation; at
                    // rotation 0, dx=20 with radius 20 gives phi 0 and keeps x at 20.
                    var rotatedZ = dx * JS.sin(a.rotation) + phi * JS.cos(a.rotation);

                    // Project onto XY plane
                    var screenX = rotatedX * 50d / (rotatedZ + 50d);
                    // Perspective with a focal distance of 50: points with larger rotatedZ shrink
                    // toward the centre, and at rotatedZ 0 the coordinates pass through unchanged.
                    var screenY = dy * 50d / (rotatedZ + 50d);

                    var x = (int)JS.floor(screenX + a.canvas.Item1 / 2);
                    var y = (int)JS.floor(screenY + a.canvas.Item2 / 2);

                    // Projected pixels that fall outside the canvas are skipped.
                    if (x >= 0 && x < a.canvas.Item1 && y >= 0 && y < a.canvas.Item2)
                    {
                        a.ctx.fillStyle = "White";
                        a.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }
        }

        // The dome turns 0.01 radians per call.
        a.rotation += 0.01;
    }




    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class SpinningBlocksWavesState
    {
        public Canvas ctx;
        public (int, int) canvas;
        /// <summary>
        /// The offset fields below are advanced by DrawSpinningBlocksWaves after every frame; the
        /// speed fields scale the sine phase and the height field sets wave amplitude in pixels.
        /// </summary>
        public dynamic waveOffset;
        public dynamic waveSpeed;
        public dynamic waveHeight;
        public dynamic bubbleCount;
        public dynamic bubbleOffset;
        public dynamic bubbleSpeed;
        public dynamic bubbleSize;
        public dynamic laserOffset;
        public dynamic laserSpeed;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class SpinningFlowerState
    {
        public Canvas ctx;
        public (int, int) canvas;
        /// <summary>
        /// Phase of the petal pattern and of depth, increased by 0.01 per frame.
        /// </summary>
        public dynamic angle;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class SpinningHollowMoonState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic torusMajorRadius;
        public dynamic rotation;
    }
}
