/*
 * Tests whether a point lies inside a polygon by ray casting: each edge that a rightward
 * horizontal ray from the point crosses flips the flag, so an odd count means inside.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        internal static bool IsPointInPolygon(double x, double y, StepBack.Helpers.JsArray<dynamic> polygon)
        {
            bool inside = false;
            // Starting at the last vertex makes the first edge close the polygon.
            int previous = System.Convert.ToInt32(polygon.length - 1d);

            for (int current = 0; current < polygon.length; current++)
            {
                // The straddle test ensures the two y values differ, so the division never divides
                // by zero.
                if (polygon[current].y > y != polygon[previous].y > y && x < (polygon[previous].x - polygon[current].x) * (y - polygon[current].y) / (polygon[previous].y - polygon[current].y) + polygon[current].x)
                {
                    inside = !inside;
                }

                previous = current;
            }

            return inside;
        }
    }
}
