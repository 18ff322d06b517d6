/*
 * Plots points on a character layer at twice its vertical resolution, using half-block glyphs, and
 * rotates dynamic points about the x axis. The shared state holds the target layer, a point list
 * and an angle.
 */
using System;
using System.Numerics;
namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        private static void DrawHalfBlock(int x, int y, ref SceneBackgroundActions.BattleFirmwareUnluckyState context)
        {
            // An even y gets the upper half block and an odd y the lower, so two pixel rows share
            // one character row.
            bool upperHalf = y % 2 == 0;
            char glyph = ' ';
            if (upperHalf)
            {
                glyph = '▀';
            }
            else
            {
                glyph = '▄';
            }
            // Integer division maps y onto its character row, so y=5 draws '▄' on row 2.
            context.WorkLayer.WriteChar(glyph, Convert.ToInt32(x), y / 2);
        }

        internal static dynamic RotateX(dynamic point, double angle)
        {
            dynamic rotated = new System.Dynamic.ExpandoObject();
            rotated.x = point.x;
            // This is a rotation about the x axis, and x is copied unchanged. At angle 0 it
            // returns the same y and z.
            rotated.y = Math.Cos(angle) * point.y - Math.Sin(angle) * point.z;
            rotated.z = Math.Sin(angle) * point.y + Math.Cos(angle) * point.z;
            return rotated;
        }


        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BattleFirmwareUnluckyState
        {
            public StepBack.Rendering.CharLayer WorkLayer;
            public System.Collections.Generic.List<dynamic> points;
            public dynamic angle;
        }
    }
}
