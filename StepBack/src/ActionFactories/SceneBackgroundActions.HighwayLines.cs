/*
 * Renders one frame of a scrolling road. The canvas is cleared to black, and each centre segment
 * and each pair of side strokes is drawn, moved down and lengthened, with any that have left the
 * bottom spliced out. HighwayState holds the canvas, the speed and both segment lists. A fresh
 * HighwayLineStepper per frame carries the running indices its forEach callbacks need to remove
 * the current item. New segments are added now and then at startY with startLength.
 */
using StepBack.Helpers;
using System;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private sealed partial class HighwayState
        {
            public Canvas ctx;
            /// <summary>
            /// Width and height of the canvas, as the full-canvas fill in DrawFrame uses them.
            /// </summary>
            public (int, int) canvas;
            public double speed;
            public double gap;
            public double startY;
            public double startLength;
            public JsArray<object> lines;
            public JsArray<object> sideLines;

            internal void DrawSideLine(dynamic sideLine)
            {
                ctx.beginPath();
                // The top end sits 0.12 × gap further out than the bottom, so each stroke leans
                // outward going up; with width 800, length 20 and gap 100 the left stroke runs
                // from x 278 to x 290.
                ctx.moveTo(canvas.Item1 / 2 - (int)sideLine.length / 2 - gap * 1.12, (int)sideLine.y - (int)sideLine.length);
                ctx.lineTo(canvas.Item1 / 2 - (int)sideLine.length / 2 - gap, (int)sideLine.y);
                ctx.moveTo(canvas.Item1 / 2 + (int)sideLine.length / 2 + gap * 1.12, (int)sideLine.y - (int)sideLine.length);
                ctx.lineTo(canvas.Item1 / 2 + (int)sideLine.length / 2 + gap, (int)sideLine.y);
                ctx.strokeStyle = "white";
                ctx.stroke();
            }

            internal void DrawFrame()
            {
                HighwayLineStepper stepper = new HighwayLineStepper();
                stepper.highway = this;
                ctx.fillStyle = "black";
                ctx.fillRect(0.0, 0.0, canvas.Item1, canvas.Item2);
                stepper.lines_i = 0;
                lines.forEach(new Action<object>(stepper.DrawAndMoveLine));
                stepper.sideLines_i = 0;
                sideLines.forEach(new Action<object>(stepper.DrawAndMoveSideLine));
                // Adds a new centre segment and side pair only when the random value is below
                // 0.04.
                if (JS.random() + 0.04 < 0.08)
                {
                    lines.push(CreateLineSegment(startY, startLength));
                    sideLines.push(CreateShortLineSegment(startY, startLength));
                }
            }
        }

        private sealed partial class HighwayLineStepper
        {
            public int lines_i;

            public int sideLines_i;

            public HighwayState highway;

            /// <summary>
            /// Draws one centre line on the road's middle, then moves it down and lengthens it by
            /// the speed, so it comes toward the viewer; a line past the bottom is removed.
            /// </summary>
            internal void DrawAndMoveLine(object o)
            {
                dynamic line = o;
                highway.ctx.beginPath();
                highway.ctx.moveTo(highway.canvas.Item1 / 2, (double)line.y - (double)line.length);
                highway.ctx.lineTo(highway.canvas.Item1 / 2, (double)line.y);
                highway.ctx.strokeStyle = "white";
                highway.ctx.stroke();
                // The step scales with length, so longer, nearer segments move faster; y 300,
                // length 20 and speed 0.1 give y 302 and length 20.1.
                line.y += highway.speed * line.length;
                line.length += highway.speed;
                // lines_i advances only for kept segments, so it stays the position of the current
                // one for splice.
                if (line.y - line.length > highway.canvas.Item2)
                    highway.lines.splice(lines_i, 1);
                else
                    lines_i++;
            }

            /// <summary>
            /// Draws one pair of side strokes with DrawSideLine, then moves and lengthens them like the centre
            /// lines; a pair past the bottom is removed.
            /// </summary>
            internal void DrawAndMoveSideLine(object o)
            {
                dynamic sideLine = o;
                highway.DrawSideLine(sideLine);
                sideLine.y += highway.speed * sideLine.length;
                sideLine.length += highway.speed;
                if (sideLine.y - sideLine.length > highway.canvas.Item2)
                    highway.sideLines.splice(sideLines_i, 1);
                else
                    sideLines_i++;
            }
        }
    }
}
