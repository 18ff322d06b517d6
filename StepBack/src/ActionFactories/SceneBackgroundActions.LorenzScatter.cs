/*
 * Scatters pixels on a 119 by 58 small-screen grid: each cell seeds a point from jittered trig
 * values, runs ten Lorenz steps, and is plotted when its fractional x,y lie near zero.
 */
using System;
using Newtonsoft.Json;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static void DrawLorenzPixels(ref GlitchQuarterState a)
    {
        JsArray<object> xs = JS.Array();
        JsArray<object> ys = JS.Array();
        JsArray<object> zs = JS.Array();
        // 6902 is 119 times 58, so each index maps to exactly one grid cell.
        for (int index = 0; index < 6902; index++)
        {
            double x = JS.sin(JS.PI * (JS.random() + index) / 6902);
            double y = JS.cos(JS.PI * (JS.random() + index) / 6902);
            double z = JS.tan(JS.PI * (JS.random() + index) / 6902);
            dynamic distance;
            for (int step = 0; step < 10; step++)
            {
                // Euler steps with constants 10, 28 and 8/3 at step .01; y and z use the
                // already-updated coordinates.
                x += 10 * (y - x) * .01;
                y += (x * (28 - z) - y) * .01;
                z += (x * y - 8d / 3 * z) * .01;
            }

            xs.push(x);
            ys.push(y);
            zs.push(z);
            distance = JS.sqrt(JS.pow((dynamic)xs[index] % 1, 2) + JS.pow((dynamic)ys[index] % 1, 2));
            // Negative fractional parts still square positively; e.g. x 2.2, y -1.3 gives about
            // .36, so it is plotted.
            if (distance < .5)
            {
                // Index 120 lands at column 1, row 1.
                PlotSmallScreenPixel(index % 119, JS.floor(index / 119), ref a);
            }
        }
    }
}
