using MoonSharp.Interpreter;
using StepBack.Helpers;
using System;
using System.Linq;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Scale is 4/(4-z), so z=2 doubles size; z=4 divides by zero, and integer z gives integer
        /// division.
        /// </summary>
        private static dynamic FindScenePoint(dynamic point, (int, int) canvas)
        {
            //Get the perspective scale from the depth
            dynamic scale = 4 / (4 - point.z);

            dynamic offsetLayers = JS.Object();

            //Offset to the centre of the canvas
            offsetLayers.x = point.x * scale * 20 + canvas.Item1 / 2;
            // Y is negated to flip its direction; height stretches half as much as width.
            offsetLayers.y = -point.y * scale * 10 + canvas.Item2 / 2;
            return offsetLayers;
        }
    }
}
