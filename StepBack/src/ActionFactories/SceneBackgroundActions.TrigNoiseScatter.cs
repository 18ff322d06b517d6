/*
 * Draws a noise pattern on a 119-by-58 grid: the first pass stores jittered trigonometric samples
 * and plots cells whose fractional values lie near zero, then the second paints every cell white,
 * nudged by those samples and one random angle.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static void DrawBackground(ref BouncingShapesState context)
    {
        var sines = JS.Array();
        var cosines = JS.Array();
        var tangents = JS.Array();
        var arcTangents = JS.Array();
        
        // 6902 is 119 times 58, so index 238 maps to column 238 % 119 = 0, row floor(238 / 119) =
        // 2.
        for (var index = 0; index < 6902; index++)
        {
          // Each sample gets its own random jitter within one PI / 6902 step.
          var sine = JS.sin(JS.PI * (JS.random() + index) / 6902);
          var cosine = JS.cos(JS.PI * (JS.random() + index) / 6902);
          var tangent = JS.tan(JS.PI * (JS.random() + index) / 6902);
          var arcTangent = JS.atan(JS.PI * (JS.random() + index) / 6902);
          sines.push(sine);
          cosines.push(cosine);
          tangents.push(tangent);
          arcTangents.push(arcTangent);
    
          // Taking % 1 keeps only the fractional part, so even huge tangents near PI / 2 give a
          // distance below the square root of 3.
          var distance = JS.sqrt(JS.pow(sines[index] % 1, 2) + JS.pow(cosines[index] % 1, 2) + JS.pow(tangents[index] % 1, 2));
          if (distance < 0.5)
          {
            DrawPixel(index % 119, JS.floor(index / 119), ref context);
          }
        }
    
        var angle = JS.PI * (JS.random() + 10);
        var otherAngle = JS.PI * (JS.random() + 20);
        for (var index = 0; index < 6902; index++)
        {
          var radius = JS.sqrt(JS.pow(sines[index] % 1, 2) + JS.pow(cosines[index] % 1, 2));
          context.ctx.fillStyle = "white";
          // The radius stays below the square root of 2, so the floored offset moves each white
          // pixel at most two cells from its grid cell shifted by 59 and 29.
          context.ctx.fillRect(index % 119 + 59 - JS.floor(radius * JS.cos(angle)), JS.floor(index / 119) + 29 - JS.floor(radius * JS.sin(angle)), 1, 1);
        }
    }
}
