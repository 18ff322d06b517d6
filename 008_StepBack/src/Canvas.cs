using System;
using System.Collections.Generic;

namespace StepBack.Helpers
{
    /// <summary>
    /// Drawing surface holding one grayscale byte per pixel, rows first. Coordinates go through the
    /// current transform before being drawn.
    /// </summary>
    public class Canvas
    {
        public double width { get; internal set; }
        public double height { get; internal set; }
        public byte backColor = 0;
        public double lineWidth = 0;
        public byte[][] pixelBuffer;
        /// <summary>
        /// Unknown names, and black, give 0.
        /// </summary>
        public byte getByteFromColorName(string value)
        {
            switch (value.ToUpper())
            {
                case "BLACK": return 0;
                case "WHITE": return 255;
                case "GRAY": return 128;
                case "DARKGRAY": return 112;
                default: return 0;
            }
        }

        /// <summary>
        /// Fill and stroke both set one shared drawing color, so the later assignment wins.
        /// </summary>
        public string fillStyle
        {
            set { currentDrawingColor = getByteFromColorName(value); }
        }

        public string strokeStyle
        {
            set { currentDrawingColor = getByteFromColorName(value); }
        }



        public byte currentDrawingColor = 0;

        public Stack<JsPath> savedPaths = new Stack<JsPath>();

        public JsPath currentPath = null;
        public AffineTransform transform = new AffineTransform();

        // constructor
        public Canvas(double _width, double _height, string _backColor = "black")
        {
            width = _width;
            height = _height;
            backColor = getByteFromColorName(_backColor);

            // Sizes are cut down to whole numbers; a 10.7 width gives 10 columns.
            pixelBuffer = new byte[(int)height][];
            for (int i = 0; i < height; i++)
                pixelBuffer[i] = new byte[(int)width];
        }


        /// <summary>
        /// The size as (width, height), read by script code as ctx.canvas.
        /// </summary>
        public (double, double) canvas => (width, height);

        /// <summary>
        /// Adds the outline of the rectangle to the current path.
        /// </summary>
        public void rect(double x, double y, double w, double h)
        {
            moveTo(x, y);
            lineTo(x + w, y);
            lineTo(x + w, y + h);
            lineTo(x, y + h);
            lineTo(x, y);
        }

        /// <summary>
        /// Adds an arc to the current path; stroke() does not draw arcs.
        /// </summary>
        public void arc(double x, double y, double radius, double startAngle, double endAngle, bool anticlockwise = false)
        {
            var points = transform.TransformCoords(x, y);
            currentPath.Arc(points.Item1, points.Item2, radius, startAngle, endAngle, anticlockwise);
        }

        /// <summary>
        /// Draws the outline of the rectangle at once and leaves the current path as it was.
        /// </summary>
        public void strokeRect(double x, double y, double w, double h)
        {
            var path = currentPath;
            beginPath();
            rect(x, y, w, h);
            stroke();
            currentPath = path;
        }

        /// <summary>
        /// Fills the rectangle with the back color.
        /// </summary>
        public void clearRect(double x, double y, double w, double h)
        {
            byte tempCol = currentDrawingColor;
            currentDrawingColor = backColor;
            fillRect(x, y, w, h);
            currentDrawingColor = tempCol;
        }

        /// <summary>
        /// Draws a circle outline in the named color; the drawing color stays as it was.
        /// </summary>
        public void strokeCircle(double x, double y, double radius, string color)
        {
            byte tempCol = currentDrawingColor;
            currentDrawingColor = getByteFromColorName(color);
            RAW_arc_stroke(x, y, radius, 0, 2 * Math.PI);
            currentDrawingColor = tempCol;
        }

        public void fillRect(double _x, double _y, double _width, double _height)
        {
            // Steps one unit at a time from the start value, so fractional starts sample positions
            // offset by that fraction.
            for (double y = _y; y < _y + _height; y++)
            {
                for (double x = _x; x < _x + _width; x++)
                    drawPixel(x, y, currentDrawingColor);
            }
        }

        public void quadraticCurveTo(double cpx, double cpy, double x, double y)
        {
            if (currentPath == null)
            {
                beginPath();
            }

            // Starts from the path's static current point, which is already in transformed space.
            double lastX = JsPath.currentX;
            double lastY = JsPath.currentY;

            var controlPointTransformed = transform.TransformCoords(cpx, cpy);
            var endPointTransformed = transform.TransformCoords(x, y);

            // Approximates the curve with 20 line segments. t starts at 1, so the start point is
            // not added again.
            int numPoints = 20; // Number of points to approximate the curve
            for (int i = 1; i <= numPoints; i++)
            {
                double t = (double)i / numPoints;

                // Calculate the point on the curve using the quadratic Bézier curve formula
                double pointX = Math.Pow(1 - t, 2) * lastX + 2 * (1 - t) * t * controlPointTransformed.Item1 + Math.Pow(t, 2) * endPointTransformed.Item1;
                double pointY = Math.Pow(1 - t, 2) * lastY + 2 * (1 - t) * t * controlPointTransformed.Item2 + Math.Pow(t, 2) * endPointTransformed.Item2;

                currentPath.LineTo(pointX, pointY);
            }

            // Snaps the current point exactly to the end point.
            JsPath.currentX = endPointTransformed.Item1;
            JsPath.currentY = endPointTransformed.Item2;
        }

        /// <summary>
        /// Cubic curve from the current point, approximated like quadraticCurveTo with 20 line
        /// segments.
        /// </summary>
        public void bezierCurveTo(double cp1x, double cp1y, double cp2x, double cp2y, double x, double y)
        {
            if (currentPath == null)
            {
                beginPath();
            }

            double lastX = JsPath.currentX;
            double lastY = JsPath.currentY;

            var cp1 = transform.TransformCoords(cp1x, cp1y);
            var cp2 = transform.TransformCoords(cp2x, cp2y);
            var end = transform.TransformCoords(x, y);

            int numPoints = 20;
            for (int i = 1; i <= numPoints; i++)
            {
                double t = (double)i / numPoints;
                double pointX = Math.Pow(1 - t, 3) * lastX + 3 * Math.Pow(1 - t, 2) * t * cp1.Item1 + 3 * (1 - t) * t * t * cp2.Item1 + Math.Pow(t, 3) * end.Item1;
                double pointY = Math.Pow(1 - t, 3) * lastY + 3 * Math.Pow(1 - t, 2) * t * cp1.Item2 + 3 * (1 - t) * t * t * cp2.Item2 + Math.Pow(t, 3) * end.Item2;
                currentPath.LineTo(pointX, pointY);
            }

            JsPath.currentX = end.Item1;
            JsPath.currentY = end.Item2;
        }

        /// <summary>
        /// Kept as set; drawing does not composite.
        /// </summary>
        public string globalCompositeOperation { get; set; }

        /// <summary>
        /// Repaints every pixel with backColor, then puts back the drawing color.
        /// </summary>
        public void reset()
        {
            byte tempCol = currentDrawingColor;
            currentDrawingColor = backColor;
            fillRect(0, 0, width, height);
            currentDrawingColor = tempCol;
        }


        /// <summary>
        /// Clips silently, so callers may pass any coordinates. Values are cut toward zero, so -0.5
        /// is rejected first by the check below zero.
        /// </summary>
        public void drawPixel(double _x, double _y, byte _color)
        {
            //Do intrinsic bounds checking here because sometimes these checks are annoying
            if (_x < 0) return;
            if (_y < 0) return;
            if (_x >= width) return;
            if (_y >= height) return;
            pixelBuffer[(int)_y][(int)_x] = _color;
        }


        /// <summary>
        /// Plots one pixel in the grey level of a console colour, named as getByteFromColorName
        /// knows it.
        /// </summary>
        public void drawPixel(double _x, double _y, ConsoleColor color) => drawPixel(_x, _y, getByteFromColorName(color.ToString()));

        /// <summary>
        /// Plots one pixel with a shade from 0 to 255; values outside are clamped.
        /// </summary>
        public void drawPixel(double _x, double _y, double shade) => drawPixel(_x, _y, (byte)Math.Max(0, Math.Min(255, shade)));

        /// <summary>
        /// Plots one pixel in the grey level of an RGB triple (the mean of its parts).
        /// </summary>
        public void drawPixel(double _x, double _y, (int, int, int) rgb) => drawPixel(_x, _y, (rgb.Item1 + rgb.Item2 + rgb.Item3) / 3.0);

        /// <summary>
        /// Fills the whole canvas with a console colour, black when none is given.
        /// </summary>
        public void fillAll(ConsoleColor color = ConsoleColor.Black)
        {
            byte tempCol = currentDrawingColor;
            currentDrawingColor = getByteFromColorName(color.ToString());
            fillRect(0, 0, width, height);
            currentDrawingColor = tempCol;
        }

        /// <summary>
        /// Draws a line at once in white scaled by opacity (0 to 1), leaving the drawing color as
        /// it was.
        /// </summary>
        public void drawLine(double x1, double y1, double x2, double y2, double opacity)
        {
            byte tempCol = currentDrawingColor;
            currentDrawingColor = (byte)Math.Max(0, Math.Min(255, 255 * opacity));
            RAW_lineTo((int)x1, (int)y1, (int)x2, (int)y2);
            currentDrawingColor = tempCol;
        }

        /// <summary>
        /// Also sets the shared static current point back to 0,0.
        /// </summary>
        public void beginPath()
        {
            currentPath = new JsPath(0, 0);
        }

        public void moveTo(double x, double y)
        {
            var points = transform.TransformCoords(x, y);
            currentPath.MoveTo(points.Item1, points.Item2);
        }

        /// <summary>
        /// Bresenham line between integer end points, including both ends. err tracks the distance
        /// from the ideal line.
        /// </summary>
        public void RAW_lineTo(int x1, int y1, int x2, int y2)
        {
            // Calculate the absolute differences between the coordinates
            int dx = Math.Abs(x2 - x1);
            int dy = Math.Abs(y2 - y1);

            // Determine the direction of the line
            int sx = x1 < x2 ? 1 : -1;
            int sy = y1 < y2 ? 1 : -1;

            // Initialize variables for the algorithm
            int err = dx - dy;

            while (true)
            {
                if (x1 >= 0 && y1 >= 0 && x1 < width && y1 < height)
                    drawPixel(x1, y1, currentDrawingColor);

                if (x1 == x2 && y1 == y2)
                {
                    break;
                }

                int e2 = 2 * err;

                // Both branches may run in one step, which gives a diagonal move.
                if (e2 >= -dy)
                {
                    err -= dy;
                    x1 += sx;
                }

                if (e2 <= dx)
                {
                    err += dx;
                    y1 += sy;
                }
            }
        }

        public void fill()
        {
        }

        /// <summary>
        /// Draws each stored segment, then starts a new empty path. Arcs are not drawn here.
        /// </summary>
        public void stroke()
        {
            foreach (JsLine line in currentPath.lines)
            {
                RAW_lineTo((int)line.X1, (int)line.Y1, (int)line.X2, (int)line.Y2);
            }

            currentPath = new JsPath(0, 0);
        }

        /// <summary>
        /// Brings back the last saved path but not the transform that save() cleared.
        /// </summary>
        public void restore()
        {
            if (savedPaths.Count > 0)
            {
                currentPath = savedPaths.Pop();
            }
        }

        public void closePath()
        {
            List<JsLine> lines = currentPath.GetLines();
            if (lines.Count > 0)
            {
                JsLine startP = lines[0];
                // Connects to the first segment's start point, which is already transformed, so it
                // goes straight to JsPath without passing through the transform again.
                currentPath.LineTo(startP.X1, startP.Y1); // Close the path by connecting the last point to the starting point
            }
        }


        public void lineTo(double x, double y)
        {
            var points = transform.TransformCoords(x, y);
            currentPath.LineTo(points.Item1, points.Item2);
        }

        public void RAW_ellipse_stroke(
            double x,
            double y,
            double radiusX,
            double radiusY,
            double rotation,
            double startAngle,
            double endAngle,
            bool anticlockwise = false
        )
        {
            double arcLength = endAngle - startAngle;
            // The angle step is the arc span divided by max radius times pi. For example, a full
            // circle with radius 10 steps by 2π/(10π), which is 0.2 rad.
            double numSegments = arcLength / (Math.Max(radiusX, radiusY) * Math.PI);

            // Steps from startAngle up to endAngle. anticlockwise only mirrors the points through
            // the center, it does not change direction.
            for (double angle = startAngle; angle <= endAngle; angle += numSegments)
            {
                double pointX = radiusX * Math.Cos(angle);
                double pointY = radiusY * Math.Sin(angle);

                double rotatedX = pointX * Math.Cos(rotation) - pointY * Math.Sin(rotation);
                double rotatedY = pointX * Math.Sin(rotation) + pointY * Math.Cos(rotation);

                double drawX = x + (anticlockwise ? -rotatedX : rotatedX);
                double drawY = y + (anticlockwise ? -rotatedY : rotatedY);

                drawPixel(drawX, drawY, currentDrawingColor);
            }
        }

        public void RAW_arc_stroke(double x, double y, double radius, double startAngle, double endAngle, bool anticlockwise = false)
        {
            double arcLength = endAngle - startAngle;
            // The step is the span over the circumference. For example, a full circle with radius
            // 5 gives 2π/(10π), which is 0.2 rad, so about 31 points.
            double numSegments = arcLength / (2 * Math.PI * radius);

            for (double angle = startAngle; angle <= endAngle; angle += numSegments)
            {
                double drawX = x + radius * Math.Cos(angle);
                double drawY = y + radius * Math.Sin(angle);

                if (anticlockwise)
                {
                    drawX = x - radius * Math.Cos(angle);
                    drawY = y - radius * Math.Sin(angle);
                }


                drawPixel(drawX, drawY, currentDrawingColor);
            }
        }

        public void RAW_arc_fill(double x, double y, double radius, double startAngle, double endAngle, bool anticlockwise = false)
        {
            double arcLength = endAngle - startAngle;
            double numSegments = arcLength / (2 * Math.PI * radius);

            // Fills by drawing circles of each whole radius from 0 out to radius, using the same
            // angle step.
            for (double r = 0; r <= radius; r++)
            {
                for (double angle = startAngle; angle <= endAngle; angle += numSegments)
                {
                    double drawX = x + r * Math.Cos(angle);
                    double drawY = y + r * Math.Sin(angle);

                    if (anticlockwise)
                    {
                        drawX = x - r * Math.Cos(angle);
                        drawY = y - r * Math.Sin(angle);
                    }

                    drawPixel(drawX, drawY, currentDrawingColor);
                }
            }
        }

        public void RAW_ellipse_fill(
            double x,
            double y,
            double radiusX,
            double radiusY,
            double rotation,
            double startAngle,
            double endAngle,
            bool anticlockwise = false
        )
        {
            double arcLength = endAngle - startAngle;
            double numSegments = arcLength / (Math.Max(radiusX, radiusY) * Math.PI);

            // Fills by sweeping every pair of whole radii on the two axes, which costs radiusX
            // times radiusY times the number of angles.
            for (double r = 0; r <= radiusX; r++)
            {
                for (double rY = 0; rY <= radiusY; rY++)
                {
                    for (double angle = startAngle; angle <= endAngle; angle += numSegments)
                    {
                        double pointX = r * Math.Cos(angle);
                        double pointY = rY * Math.Sin(angle);

                        double rotatedX = pointX * Math.Cos(rotation) - pointY * Math.Sin(rotation);
                        double rotatedY = pointX * Math.Sin(rotation) + pointY * Math.Cos(rotation);

                        double drawX = x + (anticlockwise ? -rotatedX : rotatedX);
                        double drawY = y + (anticlockwise ? -rotatedY : rotatedY);

                        drawPixel(drawX, drawY, currentDrawingColor);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the current path and sets the transform back to identity. The old transform is
        /// not stored.
        /// </summary>
        public void save()
        {
            if (currentPath != null)
            {
                savedPaths.Push(currentPath);
            }
            transform = new AffineTransform();
        }

        public void rotate(double angleInRadians)
        {
            transform.RotateMatrix(angleInRadians);
        }

        public void translate(double tx, double ty)
        {
            transform.TranslateMatrix(tx, ty);
        }

        public void scale(double sx, double sy)
        {
            transform.ScaleMatrix(sx, sy);
        }

        /// <summary>
        /// Returns a shifted copy the same size as the source. Pixels moved past the edges are
        /// dropped, and uncovered pixels become 0.
        /// </summary>
        public byte[][] translateRender(int dx, int dy, byte[][] buffer = null)
        {
            if (buffer == null) buffer = this.pixelBuffer;

            byte[][] pixelBuffer = new byte[buffer.Length][];

            for (int a = 0; a < buffer.Length; a++)
            {
                pixelBuffer[a] = new byte[buffer[a].Length];
            }

            for (int y = 0; y < buffer.Length; y++)
            {
                for (int x = 0; x < buffer[y].Length; x++)
                {
                    int targetX = x + dx;
                    int targetY = y + dy;

                    if (targetX >= 0 && targetX < buffer[y].Length && targetY >= 0 && targetY < buffer.Length)
                    {
                        pixelBuffer[targetY][targetX] = buffer[y][x];
                    }
                }
            }
            return pixelBuffer;
        }

        //Flush our pixel buffer
        internal void flush(StepBack.Rendering.CharLayer workLayer, bool blackPassthrough = false)
        {
            byte[][] pixelBuffer = this.pixelBuffer;

            for (int y = 0; y < height; y++)
            {
                //Each char covers two pixel rows, so odd rows are handled together with the even row above them
                if (y % 2 != 0) continue;

                //Y1 is P[y]
                byte[] row1 = pixelBuffer[y];
                //Y2 is P[y + 1]
                byte[] row2 = y + 1 < pixelBuffer.Length ? pixelBuffer[y + 1] : new byte[row1.Length];

                for (int x = 0; x < width; x++)
                {
                    //Work out which char to use for individual pair
                    byte byte1 = row1[x];
                    byte byte2 = row2[x];

                    char character = ' ';

                    //Black pass-through
                    bool blackPass_byte1 = (byte1 < 64 && byte1 < 64 && byte1 < 64);
                    bool blackPass_byte2 = (byte2 < 64 && byte2 < 64 && byte2 < 64);

                    //Light block
                    bool byte1_isLight = (byte1 >= 64 && byte1 <= 127);
                    bool byte2_isLight = (byte2 >= 64 && byte2 <= 127);

                    //Medium block
                    bool byte1_isMed = (byte1 > 127 && byte1 <= 220);
                    bool byte2_isMed = (byte2 > 127 && byte2 <= 220);

                    //Solid block
                    bool byte1_isSolid = byte1 > 220;
                    bool byte2_isSolid = byte2 > 220;

                    // Pairs that match no case keep a space, so some mixed pairs come out blank.
                    if (blackPass_byte1 && blackPass_byte2) character = ' ';
                    else if (byte1_isSolid && byte2_isSolid) character = '█'; // Solid
                    else if (byte1_isMed && byte2_isMed) character = '▒'; // Medium
                    else if (byte1_isLight && byte2_isLight) character = '░'; // Light
                    else if (byte1_isSolid && byte2_isMed) character = '▓';
                    else if (byte1_isMed && byte2_isSolid) character = '▓';
                    else if (byte1_isSolid && byte2_isLight) character = '▓';
                    else if (byte1_isLight && byte2_isSolid) character = '▓';
                    else if (byte1_isMed && byte2_isLight) character = '▒'; // Medium
                    else if (byte1_isLight && byte2_isMed) character = '▒'; // Medium
                    else if (blackPass_byte1 && byte2_isMed) character = '▒'; // Medium
                    else if (byte1_isMed && blackPass_byte2) character = '▒'; // Medium
                    else if (blackPass_byte1 && byte2_isLight) character = '▒'; // Medium
                    else if (byte1_isLight && blackPass_byte2) character = '▒'; // Medium

                    //Weird double bytes
                    else if (blackPass_byte1 && byte2_isSolid) character = '▄'; // Solid
                    else if (byte1_isSolid && blackPass_byte2) character = '▀'; // Solid

                    if (character == ' ')
                    {
                        // With passthrough on, blank cells are skipped so the layer's content
                        // below shows through.
                        if (blackPassthrough) continue;
                        workLayer.WriteChar(character, x, y / 2);
                    }
                    else
                    {
                        workLayer.WriteChar(character, x, y / 2);
                    }
                }
            }
        }

        /// <summary>
        /// Writes without bounds checks or transform; coordinates outside the buffer throw.
        /// </summary>
        internal void RAW_pixel(int drawX, int drawY, byte pix = 255)
        {
            pixelBuffer[drawY][drawX] = pix;
        }
    }
}
