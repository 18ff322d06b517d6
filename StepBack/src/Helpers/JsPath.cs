/*
 * Records a path as straight segments and arcs for the canvas to stroke and fill. The pen position
 * lives in static fields, so it is shared by every path, and creating a path moves it to the
 * constructor's point. A LineTo before any MoveTo only places the pen; later ones add a JsLine
 * from the pen to the new point. Arc stores a JsArc and leaves the pen at the arc's end.
 */
using System;
using System.Collections.Generic;

namespace StepBack.Helpers
{
    using System.Drawing;

    public class JsPath
    {
        /// <summary>
        /// Canvas's curve methods read and set these directly as the curve's starting point.
        /// </summary>
        public static double currentX;
        public static double currentY;
        public List<JsLine> lines { get; set; } = new List<JsLine>();
        public List<JsArc> arcs = new List<JsArc>();
        public bool FirstNode = true;
        public JsPath(int x, int y)
        {
            currentX = x;
            currentY = y;
        }

        public void MoveTo(double x, double y)
        {
            currentX = x;
            currentY = y;
            FirstNode = false;
        }

        public void LineTo(double x, double y)
        {
            if (FirstNode)
            {
                MoveTo(x, y);
            }
            else
            {
                // Add the line segment to the list of lines
                JsLine line = new JsLine(currentX, currentY, x, y);
                lines.Add(line);

                // Update the current point to the new point
                currentX = x;
                currentY = y;
            }
        }

        private Point RotatePoint(double x, double y, double angle)
        {
            double rotatedX = x * Math.Cos(angle) - y * Math.Sin(angle);
            double rotatedY = x * Math.Sin(angle) + y * Math.Cos(angle);

            return new Point((int)rotatedX, (int)rotatedY);
        }


        public void Arc(double x, double y, double radius, double startAngle, double endAngle, bool anticlockwise = false)
        {
            arcs.Add(new JsArc(x, y, radius, startAngle, endAngle, anticlockwise));
            // The pen goes to the point at the end angle: an arc at (10, 10) with radius 5 ending
            // at angle 0 leaves it at (15, 10). Anticlockwise does not change where it lands.
            currentX = x + radius * Math.Cos(endAngle);
            currentY = y + radius * Math.Sin(endAngle);
        }

        /// <summary>
        /// Both getters return the path's own list, not a copy, so a caller's changes reach the
        /// path.
        /// </summary>
        public List<JsArc> GetArcs()
        {
            return arcs;
        }

        public List<JsLine> GetLines()
        {
            return lines;
        }
    }

    public class JsLine
    {
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }

        public JsLine(double x1, double y1, double x2, double y2)
        {
            this.X1 = x1;
            this.Y1 = y1;
            this.X2 = x2;
            this.Y2 = y2;
        }
    }

    public class JsArc
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }

        public double EndAngle { get; set; }

        public bool Anticlockwise { get; set; }

        public JsArc(double x, double y, double radius, double startAngle, double endAngle, bool anticlockwise)
        {
            X = x;
            Y = y;
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
            Anticlockwise = anticlockwise;
        }
    }
}
