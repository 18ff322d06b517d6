using System;
using MoonSharp.Interpreter;
using StepBack;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    //a class for making animated screen backgrounds
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Draws one frame and advances state.angle by state.speed, so the swirl only animates if
        /// this is called every frame with the same state.
        /// </summary>
        static void DrawSwirlBackground(ref CircleCUState state)
        {
            //fill background black
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
            //set stroke color to white
            state.ctx.strokeStyle = "white";
            //set line width to 2
            state.ctx.lineWidth = 2;
            // Ten arcs share the center (59, 29) with radii 2 apart, so radius 10 gives rings from
            // 10 to 28.
            for (int i = 0; i < 10; i++)
            {
                double r = state.radius + i * 2;
                state.ctx.beginPath();
                state.ctx.RAW_arc_stroke(59, 29, r, JS.sin(state.angle + i * 0.1), JS.cos(state.angle + i * 0.1) + Math.PI);
                state.ctx.stroke();
            }
            // Second pass swaps sin and cos for the start and end angles, drawing a mirrored set
            // of the same rings.
            for (int i = 0; i < 10; i++)
            {
                double r = state.radius + i * 2;
                state.ctx.beginPath();
                state.ctx.RAW_arc_stroke(59, 29, r, JS.cos(state.angle + i * 0.1), JS.sin(state.angle + i * 0.1) + Math.PI);
                state.ctx.stroke();
            }
            state.angle += state.speed;
        }

        //rotates a point around the X axis
        internal static object RotatePointAroundX(dynamic point, double angle)
        {
            // Builds a new object, so the input point is left unchanged.
            dynamic o = JS.Object();

            o.x = point.x;
            // Standard rotation in the y-z plane; x stays fixed. With angle = PI/2, (y, z) = (1,
            // 0) maps to (0, 1).
            o.y = point.y * JS.cos(angle) - point.z * JS.sin(angle);
            o.z = point.y * JS.sin(angle) + point.z * JS.cos(angle);

            return o;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class CircleCUState
        {
            public Canvas ctx;
            public (int, int) canvas;
            public dynamic radius;
            public dynamic angle;
            public dynamic speed;
        }
    }
}
