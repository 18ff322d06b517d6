using System;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    /// <summary>
    /// Moves the elements of a bounce action by its speed and reverses
    /// the speed at the canvas edges. Should be called once
    /// each step.
    /// </summary>
    /// <param name="args">The state of the bounce action.</param>
    private static void bounce(ref BounceArgs args)
    {

        for (var i = 0; i < args.elements.length; i++)
        {

            var item = args.elements[i];

            item.x += args.speedX;
            item.y += args.speedY;
            if ((item.x > args.canvas.Item1 - 2) || (item.x < 1))
            {
                // The speed is shared, so a flip here also changes how later elements move in this
                // step, and a second element past an edge flips it back.
                args.speedX *= -1;
            };
            if ((item.y > args.canvas.Item2 - 2) || (item.y < 1))
            {
                args.speedY *= -1;
            };
            // The element is replaced by a fresh object holding only x and y.
            args.elements[i] = Object();
            args.elements[i].x = item.x;
            args.elements[i].y = item.y;
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class BounceArgs
    {
        public StepBack.Helpers.JsArray<dynamic> elements;
        public dynamic speedX;
        public dynamic speedY;
        public (int, int) canvas;
    }
}
