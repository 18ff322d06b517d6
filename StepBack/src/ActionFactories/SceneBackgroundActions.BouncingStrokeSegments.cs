/*
 * Draws one animation frame: it paints the canvas black, then moves each line segment by the
 * shared speed, reverses that speed when a segment leaves the canvas, and strokes a short white
 * line from it. Because the speed lives in the shared state, one segment's bounce changes the
 * motion of later segments and of later frames.
 */
using Math = System.Math;
using StepBack.Helpers;
using System;
using static StepBack.Helpers.JS;
using static StepBack.Helpers.Canvas;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void DrawBouncingSegments(ref BouncingSegmentsState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
            for (int i = 0; i < state.lineSegments.length; i++)
            {
                dynamic seg = state.lineSegments[i];

                // Every segment moves by the same speed, so a reversal triggered earlier in this
                // loop already applies here.
                seg.x += state.xSpeed;
                seg.y += state.ySpeed;
                
                if ((seg.x < 0) || (seg.x > state.canvas.Item1))
                {
                    state.xSpeed = state.xSpeed * -1;
                }
                if ((seg.y < 0) || (seg.y > state.canvas.Item2))
                {
                    state.ySpeed = state.ySpeed * -1;
                }
                state.ctx.beginPath();
                state.ctx.moveTo(seg.x, seg.y);
                // The end point is offset by a 10-unit vector whose angle follows x across the
                // width: at x=0 the offset is (0,10), at half width it is (10,0).
                state.ctx.lineTo(seg.x + (JS.sin(seg.x / state.canvas.Item1 * Math.PI) * 10), (seg.y + (JS.cos(seg.x / state.canvas.Item1 * Math.PI) * 10)));
                state.ctx.strokeStyle = "white";
                state.ctx.stroke();
            }

        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BouncingSegmentsState
        {
            public Canvas ctx;
            /// <summary>
            /// Item1 is the width and Item2 is the height, used for the fill and for the bounce
            /// tests.
            /// </summary>
            public (int, int) canvas;
            public JsArray<dynamic> lineSegments;
            public dynamic xSpeed;
            public dynamic ySpeed;
        }
    }
}
