/*
 * Draws animated black-and-white backgrounds, one frame per call. Each routine takes its own state
 * object by ref, paints the canvas area black, and marks white pixels, dots or strokes wherever a
 * trigonometric or random test passes. It then advances a phase field (angle, offset or frame), so
 * the next call draws the next step. The state objects carry the drawing target in ctx, the width
 * and height in canvas.Item1 and Item2, and the phase between calls, so a caller animates by
 * passing the same object again each frame.
 */
using Ceras;
using Newtonsoft.Json.Linq;
using StepBack.Helpers;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using YamlDotNet.Core;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// Lights a pixel when a sine of the phase plus a distance-like value lands in the top part
        /// of its range, giving rings that shift as angle grows. The scan covers a fixed 119 by 58
        /// area whatever the canvas size.
        /// </summary>
        static void twisting_light(ref RotatingCloudState props)
        {
            fillBackground(ref props);
            
            // Loop through the canvas
            for (var x = 0; x < 119; x++)
            {
                for (var y = 0; y < 58; y++)
                {
                    // Calculate the distance from the centre
                    var dx = JS.abs(x - props.canvas.Item1 / 2);
                    // canvas holds ints, so the centre uses integer division: a width of 119 puts
                    // the centre column at 59.
                    var dy = JS.abs(y - props.canvas.Item2 / 2);
                    // Example with centre (60, 30) and pixel (63, 34): dx is 3, dy is 4, distance
                    // is 70, and value below is sqrt(9 + 16 + 4900), about 70.18. Only the exact
                    // centre gives 0 and is skipped.
                    var distance = (dx + dy) * 10;

                    // If the distance is greater than 0
                    if (distance > 0)
                    {
                        // Calculate the new value
                        var value = JS.sqrt(dx * dx + dy * dy + distance * distance);
                        // Maps sin from -1..1 onto 0..255 and floors it. Passing the test below
                        // needs at least 201, which means sin of at least about 0.58.
                        var normalized_value = JS.floor((JS.sin(props.angle + value) + 1) / 2 * 255);

                        // If the value is greater than 200
                        if (normalized_value > 200)
                        {
                            // Set the pixel to white
                            set_white_pixel(x, y, ref props);
                        }
                    }
                }
            }

            // The phase moves 0.01 radian per call, so the ring pattern drifts slowly from frame
            // to frame.
            props.angle += 0.01;
        }

        /// <summary>
        /// Runs the same per-pixel test, area and phase step as twisting_light on a
        /// RotatingCloudState.
        /// </summary>
        static void psychedelic_rainbow(ref RotatingCloudState props)
        {
            fillBackground(ref props);

            for (var x = 0; x < 119; x++)
            {
                for (var y = 0; y < 58; y++)
                {
                    var dx = JS.abs(x - props.canvas.Item1 / 2);
                    var dy = JS.abs(y - props.canvas.Item2 / 2);
                    var distance = (dx + dy) * 10;

                    if (distance > 0)
                    {
                        var value = JS.sqrt(dx * dx + dy * dy + distance * distance);
                        var normalized_value = JS.floor((JS.sin(props.angle + value) + 1) / 2 * 255);

                        if (normalized_value > 200)
                        {
                            set_white_pixel(x, y, ref props);
                        }
                    }
                }
            }

            props.angle += 0.01;
        }

        /// <summary>
        /// Tests every pixel of the canvas. Each column x turns by angle plus x times pixelSize,
        /// and y scales the rotated offset. A pixelSize square is filled wherever the rotated point
        /// falls inside a circle centred on the canvas, with radius half the height.
        /// </summary>
        static void rotating_space(ref RotatingSpaceState props)
        {
            props.ctx.fillStyle = "black";
            props.ctx.fillRect(0, 0, props.canvas.Item1, props.canvas.Item2);

            for (int x = 0; x < props.canvas.Item1; x++)
            {
                for (int y = 0; y < props.canvas.Item2; y++)
                {
                    var xRotated = JS.sin(
                            props.angle + x * props.pixelSize
                        ) * (y * props.pixelSize)
                        - JS.cos(props.angle + x * props.pixelSize) * (props.canvas.Item2 / 2);

                    var yRotated = JS.cos(props.angle + x * props.pixelSize) * (y * props.pixelSize)
                        + JS.sin(props.angle + x * props.pixelSize) * (props.canvas.Item2 / 2);

                    if (
                        (xRotated - props.canvas.Item1 / 2) * (xRotated - props.canvas.Item1 / 2)
                            + (yRotated - props.canvas.Item2 / 2)
                                * (yRotated - props.canvas.Item2 / 2)
                        <= props.canvas.Item2 / 2 * (props.canvas.Item2 / 2)
                    )
                    {
                        props.ctx.fillStyle = "white";
                        props.ctx.fillRect(x, y, props.pixelSize, props.pixelSize);
                    }
                }
            }

            // rotateSpeed sets how far the pattern turns per frame.
            props.angle += props.rotateSpeed;
        }

        /// <summary>
        /// Draws 30 flakes per call, continuing from the x and y left by the previous call, so the
        /// flake run walks across and down the canvas over successive frames.
        /// </summary>
        static void snowy(ref SnowyState props)
        {
            props.ctx.fillStyle = "black";
            props.ctx.fillRect(0, 0, props.canvas.Item1, props.canvas.Item2);

            for (int i = 0; i < 30; i++)
            {
                var size = 2.0 * JS.random() + 1;
                props.ctx.fillStyle = "white";
                props.ctx.fillRect(props.x, props.y, size, size);

                // Each flake advances x by its size plus a 5 pixel gap. Once x passes the width,
                // the row restarts at 0 one flake-step lower.
                props.x += (size + 5);
                if (props.x > props.canvas.Item1)
                {
                    props.x = 0;
                    props.y += (size + 5);
                }
            }

            // A slow 0.1 downward drift per frame. y wraps to 0 once it passes the canvas height.
            props.y += 0.1;
            if (props.y > props.canvas.Item2)
            {
                props.y = 0;
            }
        }

        /// <summary>
        /// Scatters 4 by 4 white squares on a 5 pixel grid, each shown when JS.random() is below
        /// 0.1. It then strokes a one-pixel segment every 10 rows at a horizontal position that
        /// follows a sine of the row and drifts with frame and speedX.
        /// </summary>
        static void stormy(ref StormyState props)
        {
            props.ctx.fillStyle = "black";
            props.ctx.fillRect(0, 0, props.canvas.Item1, props.canvas.Item2);

            for (var y = 0; y < props.canvas.Item2; y += 5)
            {
                for (var x = 0; x < props.canvas.Item1; x += 5)
                {
                    if (JS.random() < 0.1)
                    {
                        props.ctx.fillStyle = "white";
                        props.ctx.fillRect(x, y, 4, 4);
                    }
                }
            }

            for (var y = 0; y < props.canvas.Item2; y += 10)
            {
                // The double modulo keeps x in 0..width-1 even when the floored value is negative.
                // With a width of 100, -30 % 100 is -30, plus 100 is 70, and 70 % 100 stays 70.
                var x = ((JS.floor(JS.sin(y / 50.0) * props.canvas.Item1 / 2 + props.frame * props.speedX * 5) % props.canvas.Item1) + props.canvas.Item1) % props.canvas.Item1;
                props.ctx.beginPath();
                props.ctx.moveTo(x, y);
                props.ctx.lineTo(x + 1, y);
                props.ctx.strokeStyle = "white";
                props.ctx.stroke();
            }

            props.frame += 0.01;
        }

        /// <summary>
        /// Each pixel is lit at random, with a chance set by a sine-cosine product of its
        /// centre-relative position scaled by angle.
        /// </summary>
        static void crazy(ref CrazyState props)
        {
            props.ctx.fillStyle = "black";
            props.ctx.fillRect(0, 0, props.canvas.Item1, props.canvas.Item2);

            for (var x = 0; x < props.canvas.Item1; x++)
            {
                for (var y = 0; y < props.canvas.Item2; y++)
                {
                    var normalisedX = (x - props.canvas.Item1 / 2.0) / 10;
                    var normalisedY = (y - props.canvas.Item2 / 2.0 )/ 10;
                    var value = JS.sin(normalisedX * props.angle) * JS.cos(normalisedY * props.angle);
                    // Moves the product from -1..1 to 0..1. On the centre column normalisedX is 0,
                    // so value is 0 and the chance is one half.
                    var normalisedValue = (value + 1) / 2;

                    if (JS.random() < normalisedValue)
                    {
                        props.ctx.fillStyle = "white";
                        props.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }
            
            props.angle += 0.01;
        }

        /// <summary>
        /// Strokes 10 horizontal sine waves of amplitude 10 around the vertical middle, each
        /// phase-shifted by i times 10. It then fills a 10 by 10 grid of wobbling dots near the
        /// top-left corner.
        /// </summary>
        static void strange(ref StrangeState props)
        {
            props.ctx.fillStyle = "black";
            props.ctx.fillRect(0, 0, props.canvas.Item1, props.canvas.Item2);

            props.ctx.strokeStyle = "white";
            props.ctx.lineWidth = 2;

            for (var i = 0; i < 10; i++)
            {
                props.ctx.beginPath();
                for (var x = 0; x < props.canvas.Item1; x++)
                {
                    var y = JS.sin((x + props.offset + i * 10) * 0.01) * 10 + props.canvas.Item2 / 2;
                    props.ctx.lineTo(x, y);
                }
                props.ctx.stroke();
            }

            for (var x = 0; x < 10; x++)
            {
                for (var y = 0; y < 10; y++)
                {
                    // Axes are crossed here: the inner y index sets the horizontal spacing of 10
                    // pixels and the outer x index the vertical spacing, each with a sine or
                    // cosine wobble of amplitude 10.
                    var x2 = JS.sin((x + props.offset) * 0.1) * 10 + y * 10;
                    var y2 = JS.cos((y + props.offset) * 0.1) * 10 + x * 10;
                    props.ctx.fillStyle = "white";
                    props.ctx.fillRect(x2, y2, 2, 2);
                }
            }

            // The same offset drives both the waves and the dots, so they move together.
            props.offset += 0.1;
        }

        /// <summary>
        /// Lights each pixel where sin(x + offset) times cos(y) exceeds cos(offset). Then it moves
        /// x and y by their speeds and bounces them off the canvas edges.
        /// </summary>
        static void swoopy(ref SwoopyState props)
        {
            props.ctx.fillStyle = "black";
            props.ctx.fillRect(0, 0, props.canvas.Item1, props.canvas.Item2);

            for (var x = 0; x < props.canvas.Item1; x++)
            {
                for (int y = 0; y < props.canvas.Item2; y++)
                {
                    // At offset 0 the threshold is cos(0) = 1. The product can never exceed 1, so
                    // nothing is lit until offset grows and the threshold drops.
                    if (JS.sin(x + props.offset) * JS.cos(y) > JS.cos(props.offset))
                    {
                        props.ctx.fillStyle = "white";
                        props.ctx.fillRect(x, y, 1, 1);
                    }
                }
            }

            props.x += props.speedX;
            props.y += props.speedY;

            // Flipping the sign of the speed reverses the motion once x leaves 0..width. The same
            // rule applies to y.
            if (props.x < 0 || props.x > props.canvas.Item1)
            {
                props.speedX = -props.speedX;
            }

            if (props.y < 0 || props.y > props.canvas.Item2)
            {
                props.speedY = -props.speedY;
            }

            props.offset += 0.01;
        }

        /// <summary>
        /// frame is incremented before drawing, so the first drawn frame already uses the advanced
        /// value. Circles of radius 2 are filled on a pixelSize grid, each shifted by up to 10
        /// pixels along sine and cosine curves.
        /// </summary>
        static void swirly(ref SwirlyState props)
        {
            props.frame++;

            props.ctx.fillStyle = "black";
            props.ctx.fillRect(0, 0, props.canvas.Item1, props.canvas.Item2);

            props.ctx.fillStyle = "white";
            for (var x = 0; x < props.canvas.Item1; x += props.pixelSize)
            {
                for (var y = 0; y < props.canvas.Item2; y += props.pixelSize)
                {
                    // x and y are ints here, so x / 10 is integer division: columns 20 to 29 share
                    // the same phase term. props.x and props.y are overwritten per cell and end
                    // holding the last circle centre.
                    props.x = JS.sin(props.frame * 0.01 + x / 10) * 10 + x;
                    props.y = JS.cos(props.frame * 0.01 + y / 10) * 10 + y;
                    props.ctx.beginPath();
                    props.ctx.RAW_arc_fill(props.x, props.y, 2, 0, 2 * Math.PI, false);
                }
            }
        }

        /// <summary>
        /// Marks a single 1 by 1 white pixel for the RotatingCloudState routines.
        /// </summary>
        private static void set_white_pixel(int x, int y, ref RotatingCloudState props)
        {
            props.ctx.fillStyle = "white";
            props.ctx.fillRect(x, y, 1, 1);
        }

        /// <summary>
        /// Clears the whole canvas area to black before a RotatingCloudState frame is drawn.
        /// </summary>
        private static void fillBackground(ref RotatingCloudState props)
        {
            props.ctx.fillStyle = "black";
            props.ctx.fillRect(0, 0, props.canvas.Item1, props.canvas.Item2);
        }









        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class RotatingSpaceState
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Phase in radians. It is added to each column's x times pixelSize in rotating_space.
            /// </summary>
            public dynamic angle;
            public dynamic pixelSize;
            /// <summary>
            /// Amount added to angle after each frame.
            /// </summary>
            public dynamic rotateSpeed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SnowyState
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Position where the next flake is drawn. It persists between calls and wraps at the
            /// canvas edges.
            /// </summary>
            public dynamic x;
            public dynamic y;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class StormyState
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Grows by 0.01 per call and, multiplied by speedX, shifts the stormy line positions.
            /// </summary>
            public dynamic frame;
            public dynamic speedX;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class CrazyState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic angle;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class StrangeState
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Phase for strange, advanced by 0.1 per call.
            /// </summary>
            public dynamic offset;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SwoopyState
        {
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Phase for swoopy. It sets the pixel threshold as cos(offset).
            /// </summary>
            public dynamic offset;
            public dynamic x;
            /// <summary>
            /// Velocity whose sign flips whenever x leaves 0..width. speedY does the same for y.
            /// </summary>
            public dynamic speedX;
            public dynamic y;
            public dynamic speedY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class SwirlyState
        {
            /// <summary>
            /// Counter bumped once per swirly call. Times 0.01, it sets the swirl phase.
            /// </summary>
            public dynamic frame;
            public Canvas ctx;
            public (int, int) canvas;
            /// <summary>
            /// Grid step for the swirly circles.
            /// </summary>
            public dynamic pixelSize;
            public dynamic x;
            public dynamic y;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class RotatingCloudState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic angleX;
            public dynamic angleY;
            public JsArray<dynamic> points;
            /// <summary>
            /// Phase used by twisting_light and psychedelic_rainbow, advanced by 0.01 per call.
            /// </summary>
            public dynamic angle;
        }
    }
}
