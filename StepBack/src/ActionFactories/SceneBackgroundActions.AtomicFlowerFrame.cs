/*
 * Each call to DrawFrame paints one animation frame: it blacks out the canvas, then plots two
 * rose-style curves as single white pixels around the canvas centre. It then advances the shared
 * angle, so successive calls rotate the petals. All helpers read and write the one state object
 * passed by ref.
 */
using StepBack.Helpers;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories;
partial class SceneBackgroundActions
{
    static void DrawPixel(int x, int y, ref AtomicFlowerState a)
    {
        a.ctx.fillStyle = "white";
        a.ctx.fillRect(x, y, 1, 1);
    }
    static void ClearCanvas(ref AtomicFlowerState a)
    {
        // clear
        a.ctx.fillStyle = "black";
        // Item1 is the width and Item2 the height, so this covers the whole canvas.
        a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
    }
    static void DrawFrame(ref AtomicFlowerState a)
    {
        // draw
        ClearCanvas(ref a);
        (int X, int Y) center = (a.canvas.Item1 / 2, a.canvas.Item2 / 2);
        double radius = 20;
        int numPoints = 100;
        for (int i = 0; i < numPoints; i++)
        {
            double t = (double)i / numPoints * PI * 2;
            // A negative r plots the point on the opposite side of the centre; with i = 0 and
            // angle 0, r is 0 and the pixel lands on the centre.
            double r = radius * sin(t * 3 + a.angle);
            double x = center.X + r * cos(t);
            double y = center.Y + r * sin(t);
            DrawPixel((int)floor(x), (int)floor(y), ref a);
        }
        for (int i = 0; i < numPoints; i++)
        {
            double t = (double)i / numPoints * PI * 2;
            double r = radius * sin(t * 5 + a.angle * 2);
            // Doubling t makes this loop sweep the full circle twice.
            double x = center.X + r * cos(t * 2);
            double y = center.Y + r * sin(t * 2);
            DrawPixel((int)floor(x), (int)floor(y), ref a);
        }
        // Adding 0.01 per call shifts both curves' phase on every frame.
        a.angle += 0.01;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class AtomicFlowerState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public dynamic angle;
    }
}
