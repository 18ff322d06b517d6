/*
 * Adds one randomly lit pixel object per cell of a PixelCanvas grid to its pixel list.
 */
#define RELEASE
using System;
using System.Numerics;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    /// <summary>
    /// Appends without clearing, so a (3, 2) canvas gains six pixels per call; a zero dimension
    /// adds none.
    /// </summary>
    private static void FillRandomPixels(ref SceneBackgroundActions.PixelCanvas a)
    {
        for (int i = 0; i < a.canvas.Item1; i++)
        {
            for (int j = 0; j < a.canvas.Item2; j++)
            {
                dynamic pix = JS.Object();
                pix.x = i;
                pix.y = j;
                // Each pixel is on with about even odds.
                pix.isOn = JS.random() > 0.5;
                a.pixels.push(pix);
            }
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class PixelCanvas
    {
        public (int, int) canvas;
        public JsArray<dynamic> pixels;
    }
}
