/*
 * Four canvas background animations each draw one frame per call and keep their state in a class
 * passed by ref, so the next call carries on from where the last one stopped. Each draw method
 * except the dither check first clears the canvas to black and then draws in white. A state
 * object's context, canvas size and dynamic fields must be set before its draw method is called,
 * since none of the methods fill them in.
 */
using System;
using StepBack.Helpers;
using System.Collections.Concurrent;
using Microsoft.CSharp.RuntimeBinder;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void DrawStaticDots(ref StaticDotsState state)
        {
            // The phase moves 0.3 radians per frame, so one full orbit of a dot takes about 21
            // frames.
            state.frameCounter += 0.3;
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
            state.ctx.fillStyle = "white";

            // The grid is 20 by 10 dots; yOffset sets the horizontal base and xOffset the vertical
            // base, so xOffset 4 and yOffset 3 give a base of (20, 14).
            for (int xOffset = 0; xOffset < 20; xOffset++)
            {
                for (int yOffset = 0; yOffset < 10; yOffset++)
                {
                    // Adding the grid offsets to the phase staggers neighbouring dots, and each
                    // dot circles its base with radius 2.
                    double t = state.frameCounter + xOffset + yOffset;
                    double x = 5 + yOffset * 5 + JS.sin(t) * 2;
                    double y = 2 + xOffset * 3 + JS.cos(t) * 2;
                    state.ctx.fillRect(x, y, 2, 2);
                }
            }
        }

        static void DrawZigzagWave(ref ZigzagWaveState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
            state.ctx.fillStyle = "white";
            state.ctx.strokeStyle = "white";
            // The pen goes back to the left edge every frame, so only offset carries over between
            // frames.
            state.x = 0;
            for (int i = 0; i < 20; i++)
            {
                // Each segment index i samples the sine 3 radians further on, giving a wave
                // centred at y 25 that swings by amplitude.
                double waveY = Helpers.JS.sin(i * 3 + state.offset) * state.amplitude + 25;
                state.ctx.beginPath();
                state.ctx.moveTo(state.x, waveY);
                state.ctx.lineTo(state.x + 5, waveY + 5);
                state.ctx.lineTo(state.x + 10, waveY);
                state.ctx.lineTo(state.x + 15, waveY + 5);
                state.ctx.lineTo(state.x + 20, waveY);
                state.ctx.stroke();
                // Each zigzag is 20 wide, but the pen moves only 5 pixels, so neighbouring zigzags
                // overlap.
                state.x += 5;
                if (state.x > state.canvas.Item1)
                {
                    state.x = 0;
                }
            }
            state.offset += state.speed;
            // Wrapping offset after one period keeps it small without changing the sine's output.
            if (state.offset > 2 * Helpers.JS.PI)
            {
                state.offset = 0;
            }
        }

        private static void DrawFallingLines(ref FallingLinesState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
            int i;
            for (i = 0; i < state.points.length; i++)
            {
                dynamic p = state.points[i];
                p.y += 1;
                if (p.y > state.canvas.Item2)
                {
                    // A point that drops below the bottom reappears above the top at a random
                    // height between minus the canvas height and 0.
                    p.y = -(Helpers.JS.random() * state.canvas.Item2);
                }
            }
            // Lines is emptied and then refilled with this frame's segments.
            state.lines.splice(0, state.lines.Count);
            int column = 0;
            while ((double)column < state.canvas.Item1)
            {
                // Segments join each point to the next one, so the count is the smaller of the
                // canvas width and the point count minus one.
                if ((double)(column + 1) <= state.points.length - 1)
                {
                    dynamic startY = state.points[column].y;
                    dynamic startX = state.points[column].x;
                    dynamic endY = state.points[column + 1].y;
                    dynamic endX = state.points[column + 1].x;
                    state.ctx.beginPath();
                    state.ctx.lineWidth = 1;
                    state.ctx.strokeStyle = "white";
                    state.ctx.moveTo(startX, startY);
                    state.ctx.lineTo(endX, endY);
                    state.ctx.stroke();
                    dynamic item = JS.Object();
                    item.y = startY;
                    state.lines.push(item);
                }
                column++;
            }
            for (i = 0; i < state.points.length; i++)
            {
                state.ctx.fillStyle = "white";
                // Each point is drawn as a single pixel at its rounded y.
                state.ctx.fillRect(state.points[i].x, Helpers.JS.Math.round(state.points[i].y), 1, 1);
            }
        }

        private static bool IsDitherPixelOn(int pixelX, int pixelY, double brightness, ref DitherState state)
        {
            brightness = JS.min(1, JS.max(0, brightness));
            // The clamped brightness gives a level from 0 to 4, so 0.6 becomes 2.4 and then level
            // 2.
            int pattern = (int)(brightness * 4);
            // The 2x2 cell index runs from 0 to 3 for pixels that are not negative, so pixel (3,
            // 2) gives 0*2 + 1 = 1.
            return state.ditherPatterns[pattern][(pixelY % 2) * 2 + (pixelX % 2)] == 1;
        }




        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class DitherState
        {
            /// <summary>
            /// Indexed first by level, then by cell, and a cell is on when it holds 1.
            /// </summary>
            public dynamic ditherPatterns;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class FallingLinesState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public JsArray<dynamic> points;
            /// <summary>
            /// Rebuilt on each frame, holding the start y of each drawn segment.
            /// </summary>
            public JsArray<dynamic> lines;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class StaticDotsState
        {
            public dynamic frameCounter;
            public Canvas ctx;
            public (int, int) canvas;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class ZigzagWaveState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic x;
            public dynamic offset;
            public dynamic amplitude;
            public dynamic speed;
        }
    }
}
