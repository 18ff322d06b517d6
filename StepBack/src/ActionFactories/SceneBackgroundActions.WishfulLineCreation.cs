/*
 * Builds random lines whose start and end points lie on the edges of a width-by-height area,
 * appending each to the list in a shared state object, and writes characters from that state's
 * character set into its work layer at given cells.
 */
using System;
using System.Dynamic;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions
{
    static dynamic createLine(ref CharLinesState a)
    {
        dynamic line = new ExpandoObject();

        // Each draw is 0 to 3 and picks an edge: 0 is top and 1 is bottom, both with random x; 2
        // is left (x 0) and 3 is right (x width), both with random y.
        double b = Math.Floor(JS.random() * 4);
        double c = Math.Floor(JS.random() * 4);

        line.startX = b < 2 ? JS.random() * a.width : b == 2 ? 0 : a.width;
        line.startY = b < 2 ? b == 0 ? 0 : a.height : JS.random() * a.height;
        line.endX = c < 2 ? JS.random() * a.width : c == 2 ? 0 : a.width;
        line.endY = c < 2 ? c == 0 ? 0 : a.height : JS.random() * a.height;
        line.speed = JS.random() * 1.69;
        // Lifetime falls between 50/3 and 150/3, about 16.7 to 50.
        line.lifetime = (JS.random() * 100 + 50) / 3;

        return line;
    }

    static void addLine(ref CharLinesState a)
    {
        dynamic line = createLine(ref a);
        a.lines.Add(line);
    }
    
    static void drawChar(int x, int y, ref CharLinesState a)
    {
        // The character comes from PickOne applied to linechars.
        a.WorkLayer.WriteChar(a.linechars.PickOne(),x,y);
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class CharLinesState
    {
        public double width;
        public double height;
        public System.Collections.Generic.List<dynamic> lines;
        public StepBack.Rendering.CharLayer WorkLayer;
        public string linechars;
        public dynamic cw;
        public dynamic ch;
    }
}
