/*
 * Rotates a dynamic point with x, y and z members about the Y axis by an angle in radians,
 * returning a new ExpandoObject.
 */
using System;
namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        internal static object RotatePointAroundYAxis(dynamic point, double angle)
        {
            dynamic pointAfterRotation = new System.Dynamic.ExpandoObject();
            pointAfterRotation.x = point.x * Math.Cos(angle) + point.z * Math.Sin(angle);
            pointAfterRotation.y = point.y;
            // With angle π/2, the point (1,0,0) becomes x≈0, z=-1, and y is kept.
            pointAfterRotation.z = point.z * Math.Cos(angle) + -Math.Sin(angle) * point.x;
            return pointAfterRotation;
        }
    }
}
