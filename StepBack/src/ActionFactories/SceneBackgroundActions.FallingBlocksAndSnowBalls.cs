/*
 * Each method here draws one frame of an animated background onto a canvas and then advances the
 * state struct it gets by ref, so repeated calls produce the motion. Every scene first paints the
 * whole canvas black, then draws white shapes over it. Each state struct carries the drawing
 * context and a (width, height) tuple, where Item1 bounds x and Item2 bounds y. Any motion state
 * that must survive between frames lives in that struct or in the arrays and objects it
 * references.
 */
using System;
using System.Linq;
using StepBack.Helpers;


// All of these scenes are in the code because I didn't find it worthwhile to create a new file format
// for such a simple purpose. 
namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// Draws each grid cell as an 11×5 white block at its x, y position, then moves the cell
        /// down by its own speed. The grid must hold `rows` rows of at least `cols` cells, and each
        /// cell must have x, y and speed members.
        /// </summary>
        private static void FallingGridScene(ref FallingBlocksState a)
        {
            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int row = 0; row < a.rows; row++)
            {
                for (int col = 0; col < a.cols; col++)
                {
                    dynamic cell = a.grid[row][col];
                    a.ctx.fillStyle = "White";
                    a.ctx.fillRect(cell.x, cell.y, 11, 5);
                    cell.y += cell.speed;
                    // A cell that passes the bottom edge wraps to y = -10, so it slides back in
                    // from above. For example, with a height of 200, y = 203 becomes -10.
                    if (cell.y > a.canvas.Item2) cell.y = -10;
                }
            }
        }

        private static double RandomX(ref FallingSnowBallsState a)
        {
            // Scales the random value to the width minus 2 and then adds 1, keeping new points off
            // the left edge. For example, a width of 100 and a random value of 0.5 give floor(49)
            // + 1 = 50.
            return Math.Floor(JS.random() * (a.canvas.Item1 - 2)) + 1;
        }
        /// <summary>
        /// pointsX and pointsY are parallel arrays, so pointsY must be at least as long as pointsX.
        /// Every point falls by the same speed and is drawn as a dot of radius 1.5.
        /// </summary>
        private static void RainScene(ref FallingSnowBallsState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            for (int i = 0; i < a.pointsX.length; i++)
            {
                a.ctx.fillStyle = "white";
                a.ctx.beginPath();
                a.ctx.RAW_arc_fill(a.pointsX[i], a.pointsY[i], 1.5, 0, 2 * Math.PI, false);
                a.pointsY[i] += a.speed;

                // A point that falls past the bottom restarts at y = 0 in a new random column.
                if (a.pointsY[i] > a.canvas.Item2)
                {
                    a.pointsX[i] = RandomX(ref a);
                    a.pointsY[i] = 0;
                }
            }
        }

        private static void RANDOM_10PX_VerticalStripesScene(ref FastFillWhiteState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            // Rows i run over the height and columns j over the width, so pixelStates must be at
            // least [height, width]. The 8×8 ditherPattern tiles the canvas by taking indices
            // modulo 8.
            for (int i = 0; i < a.canvas.Item2; i++)
            {
                for (int j = 0; j < a.canvas.Item1; j++)
                {
                    var rand = JS.random();
                    var threshold = a.ditherPattern[i % 8, j % 8];
                    // Brightness builds up across frames. For example, with a threshold of 40 and
                    // a random value of 0.7, 44.8 beats 40 and the pixel gains 64 or 32. When the
                    // threshold is not beaten and the same random value is below 0.1, the pixel
                    // loses 32 or 16 instead.
                    if (rand * 64 > threshold)
                    {
                        // The sum is clamped before the byte cast so that it cannot wrap past 255;
                        // the Max(0, …) below does the same for negative results.
                        a.pixelStates[i, j] = (byte)Math.Min(255, a.pixelStates[i, j] + (JS.random() < 0.5 ? 64 : 32));
                    }
                    else if (rand < 0.1)
                    {
                        a.pixelStates[i, j] = (byte)Math.Max(0, a.pixelStates[i, j] - (JS.random() < 0.5 ? 32 : 16));
                    }
                    // Only pixels above 127 are painted, so a pixel needs several brightening
                    // frames before it shows.
                    if (a.pixelStates[i, j] > 127)
                    {
                        a.ctx.fillStyle = "white";
                        a.ctx.fillRect(j, i, 1, 1);
                    }
                }
            }
        }

        private static void SnakeScene(ref FastSpinningAtomState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            a.ctx.strokeStyle = "white";
            a.ctx.lineWidth = 2;

            // Ten strokes run from an ellipse with radii 50×25 to one with radii 60×30 around the
            // canvas centre, with each stroke offset by i in the phase.
            for (int i = 0; i < 10; i++)
            {
                a.ctx.beginPath();
                a.ctx.moveTo(JS.sin(a.x + i) * 50 + a.canvas.Item1 / 2, JS.cos(a.y + i) * 25 + a.canvas.Item2 / 2);
                a.ctx.lineTo(JS.sin(a.x + i) * 60 + a.canvas.Item1 / 2, JS.cos(a.y + i) * 30 + a.canvas.Item2 / 2);
                a.ctx.stroke();
            }

            for (int i = 0; i < 50; i++)
            {
                // Each frame randomly picks which of the 50 points on the smaller 20×10 ellipse
                // get drawn, which makes them flicker.
                if (JS.random() > 0.5)
                {
                    a.ctx.fillStyle = "white";
                    a.ctx.fillRect(JS.sin(a.x + i * 3) * 20 + a.canvas.Item1 / 2, JS.cos(a.y + i * 3) * 10 + a.canvas.Item2 / 2, 1, 1);
                }
            }

            a.x += a.speedX;
            a.y += a.speedY;

            // Reversing the speed instead of clamping the value leaves x briefly past its bound,
            // and the next step moves it back. This keeps x roughly within -50 to 100 and y within
            // -20 to 30.
            if (a.x > 100 || a.x < -50)
            {
                a.speedX *= -1;
            }

            if (a.y > 30 || a.y < -20)
            {
                a.speedY *= -1;
            }
        }

        private static void Siner(ref FerrisWheelState a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);

            // a.x and a.y are overwritten on every pass, so after the call they hold the last
            // item's position. The ellipse is centred on the canvas origin, not the canvas middle.
            for (var i = 0; i < a.count; i++)
            {
                a.x = JS.sin(a.angle + i) * a.canvas.Item1 / 2;
                a.y = JS.cos(a.angle + i) * a.canvas.Item2 / 2;

                a.ctx.beginPath();
                // Each path starts `radius` to the right of the item's point, then joins ten
                // points offset from it.
                a.ctx.moveTo(a.x + a.radius, a.y);

                for (var j = 1; j <= 10; j++)
                {
                    var dx = a.x + JS.sin(a.angle + i + j) * a.canvas.Item1 / 2;
                    var dy = a.y + JS.cos(a.angle + i + j) * a.canvas.Item2 / 2;
                    a.ctx.lineTo(dx, dy);
                }

                a.ctx.strokeStyle = "white";
                a.ctx.lineWidth = 1;
                a.ctx.stroke();
            }

            // The rotation advances by 0.01 per frame regardless of count.
            a.angle += 0.01;
        }





        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal struct FallingBlocksState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic rows;
            public dynamic cols;
            /// <summary>
            /// Cells are read as dynamic, so each one needs x, y and speed members.
            /// </summary>
            public JsArray<JsArray<object>> grid;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal struct FallingSnowBallsState
        {
            public (int, int) canvas;
            public Canvas ctx;
            public JsArray<double> pointsX;
            public JsArray<double> pointsY;
            public dynamic speed;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal struct FastFillWhiteState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public int[,] ditherPattern;
            /// <summary>
            /// Holds each pixel's brightness between frames and is indexed as [row, column].
            /// </summary>
            public byte[,] pixelStates;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal struct FastSpinningAtomState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic x;
            public dynamic y;
            public dynamic speedX;
            public dynamic speedY;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal struct FerrisWheelState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic count;
            public dynamic x;
            public dynamic y;
            public dynamic angle;
            public dynamic radius;
        }
    }
}
