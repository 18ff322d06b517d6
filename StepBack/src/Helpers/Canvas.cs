using System;
using System.Collections.Generic;
using System.Linq;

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
        /// Unknown names, and black, give 0; hex, rgb() and named colours give their grey level.
        /// </summary>
        public byte getByteFromColorName(string value)
        {
            switch (value.ToUpper())
            {
                case "BLACK": return 0;
                case "WHITE": return 255;
                case "GRAY": return 128;
                case "DARKGRAY": return 112;
            }
            // "#rrggbb", "rgb(r, g, b)" / "rgba(r, g, b, a)" and the named web colours give the mean
            // of their three parts; anything else gives 0.
            if (value.Length == 7 && value[0] == '#')
                return (byte)((Convert.ToInt32(value.Substring(1, 2), 16) + Convert.ToInt32(value.Substring(3, 2), 16) + Convert.ToInt32(value.Substring(5, 2), 16)) / 3);
            var rgb = System.Text.RegularExpressions.Regex.Match(value, @"^rgba?\(\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (rgb.Success)
                return (byte)Math.Min(255, (int.Parse(rgb.Groups[1].Value) + int.Parse(rgb.Groups[2].Value) + int.Parse(rgb.Groups[3].Value)) / 3);
            var named = System.Drawing.Color.FromName(value);
            return named.IsKnownColor && named.A > 0 ? (byte)((named.R + named.G + named.B) / 3) : (byte)0;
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
            charRows = new string[(int)height][];
            for (int i = 0; i < (int)height; i++)
            {
                pixelBuffer[i] = new byte[(int)width];
                charRows[i] = new string[(int)width];
            }
        }


        /// <summary>
        /// The size as (width, height), read by script code as ctx.canvas.
        /// </summary>
        public (double width, double height) canvas => (width, height);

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
            if (currentPath == null) beginPath();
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
        /// Draws a circle outline in the named color, or in the drawing color when none is given;
        /// the drawing color stays as it was.
        /// </summary>
        public void strokeCircle(double x, double y, double radius, string color = null)
        {
            byte tempCol = currentDrawingColor;
            if (color != null) currentDrawingColor = getByteFromColorName(color);
            RAW_arc_stroke(x, y, radius, 0, 2 * Math.PI);
            currentDrawingColor = tempCol;
        }

        /// <summary>
        /// Fills the rectangle in a named colour, leaving the drawing color as it was.
        /// </summary>
        public void fillRect(double _x, double _y, double _width, double _height, string color)
        {
            byte tempCol = currentDrawingColor;
            currentDrawingColor = getByteFromColorName(color);
            fillRect(_x, _y, _width, _height);
            currentDrawingColor = tempCol;
        }

        public void fillRect(double x, double y, double width, double height)
        {
            // Steps one unit at a time from the start value, so fractional starts sample positions
            // offset by that fraction.
            for (double py = y; py < y + height; py++)
            {
                for (double px = x; px < x + width; px++)
                    drawPixel(px, py, currentDrawingColor);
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
            if (_x >= (int)width) return;
            if (_y >= (int)height) return;
            if (clipArcs != null && !clipArcs.Exists(a => (_x - a.X) * (_x - a.X) + (_y - a.Y) * (_y - a.Y) <= a.Radius * a.Radius)) return;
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
        /// Plots one pixel in the grey level of an [r, g, b] array (the mean of its parts).
        /// </summary>
        public void setPixel(double _x, double _y, JsArray<int> rgb) => drawPixel(_x, _y, (rgb[0] + rgb[1] + rgb[2]) / 3.0);

        /// <summary>
        /// Plots one pixel in a named colour, as getByteFromColorName reads it.
        /// </summary>
        public void setPixel(double _x, double _y, string color) => drawPixel(_x, _y, getByteFromColorName(color));

        /// <summary>
        /// Kept as set; text is written with the layer's own characters, in one size.
        /// </summary>
        public string font { get; set; }

        /// <summary>
        /// Text waiting for the next flush, at canvas coordinates.
        /// </summary>
        public List<(double x, double y, string text)> textOverlays = new List<(double, double, string)>();

        /// <summary>
        /// Writes text over the picture at (x, y): it is put on the layer, one character per cell,
        /// by the next flush.
        /// </summary>
        public void fillText(string text, double x, double y) => textOverlays.Add((x, y, text));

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
            if (currentPath == null) beginPath();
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

        /// <summary>
        /// Fills the inside of the current path in the drawing color: its segments by the even-odd
        /// rule, row by row, and each arc as a whole disc. The path stays, but a later fill() of
        /// the same path takes only what was added to it since, so code that adds a shape and fills
        /// it again and again (without beginPath) stays linear in time.
        /// </summary>
        public void fill()
        {
            if (currentPath == null) return;
            if (filledPath != currentPath) { filledPath = currentPath; filledLines = 0; filledArcs = 0; }
            var lines = currentPath.lines.GetRange(filledLines, currentPath.lines.Count - filledLines);
            var arcs = currentPath.arcs.GetRange(filledArcs, currentPath.arcs.Count - filledArcs);
            filledLines = currentPath.lines.Count;
            filledArcs = currentPath.arcs.Count;
            if (lines.Count > 0)
            {
                int top = Math.Max(0, (int)lines.Min(l => Math.Min(l.Y1, l.Y2)));
                int bottom = Math.Min((int)height - 1, (int)lines.Max(l => Math.Max(l.Y1, l.Y2)));
                for (int y = top; y <= bottom; y++)
                {
                    var xs = new List<double>();
                    foreach (var l in lines)
                        if ((l.Y1 <= y + 0.5) != (l.Y2 <= y + 0.5))
                            xs.Add(l.X1 + (y + 0.5 - l.Y1) * (l.X2 - l.X1) / (l.Y2 - l.Y1));
                    xs.Sort();
                    for (int i = 0; i + 1 < xs.Count; i += 2)
                        for (var x = Math.Ceiling(xs[i] - 0.5); x < xs[i + 1] - 0.5; x++)
                            drawPixel(x, y, currentDrawingColor);
                }
            }
            foreach (var a in arcs)
                if (a.Radius > 0) RAW_arc_fill(a.X, a.Y, a.Radius, 0, 2 * Math.PI);
        }

        JsPath filledPath;
        int filledLines, filledArcs;

        /// <summary>
        /// Same as fill(); the fill rule is not used.
        /// </summary>
        public void fill(string fillRule) => fill();

        /// <summary>
        /// The back colour as "#rrggbb".
        /// </summary>
        public string backgroundColor => "#" + backColor.ToString("x2") + backColor.ToString("x2") + backColor.ToString("x2");

        /// <summary>
        /// The pixel at (x, y) as "#rrggbb" (grey), black outside the canvas.
        /// </summary>
        public string getPixelStr(double x, double y)
        {
            byte b = x < 0 || y < 0 || x >= (int)width || y >= (int)height ? (byte)0 : pixelBuffer[(int)y][(int)x];
            return "#" + b.ToString("x2") + b.ToString("x2") + b.ToString("x2");
        }

        /// <summary>
        /// Circles of the current path that drawing is limited to from now on; null draws
        /// everywhere.
        /// </summary>
        public List<JsArc> clipArcs = null;

        /// <summary>
        /// Limits all later drawing to the inside of the circles (arcs) of the current path.
        /// </summary>
        public void clip() => clipArcs = new List<JsArc>(currentPath?.arcs ?? new List<JsArc>());

        /// <summary>
        /// One flake: a random pixel of the canvas lit white.
        /// </summary>
        public void flake() => drawPixel(JS.random() * width, JS.random() * height, (byte)255);

        /// <summary>
        /// Writes one character over the picture at canvas (x, y), like fillText; the colours are
        /// not kept, the layer has one.
        /// </summary>
        public void textOverlayChar(double x, double y, string c, string color, string backColor) => fillText(c, x, y);

        /// <summary>
        /// Draws each stored segment, then starts a new empty path. Arcs are not drawn here.
        /// </summary>
        public void stroke()
        {
            if (currentPath == null) beginPath();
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
            if (currentPath == null) beginPath();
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
            if (currentPath == null) beginPath();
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
            if (numSegments == 0) return;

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
            if (numSegments == 0) return;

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

            if (numSegments == 0) return;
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

            if (numSegments == 0) return;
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

            for (int y = 0; y < pixelBuffer.Length; y++)
            {
                //Each char covers two pixel rows, so odd rows are handled together with the even row above them
                if (y % 2 != 0) continue;

                //Y1 is P[y]
                byte[] row1 = pixelBuffer[y];
                //Y2 is P[y + 1]
                byte[] row2 = y + 1 < pixelBuffer.Length ? pixelBuffer[y + 1] : new byte[row1.Length];

                for (int x = 0; x < row1.Length; x++)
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

            // Written characters go on over the pixels; of two rows in one cell the lower wins.
            for (int y = 0; y < charRows.Length; y++)
                for (int x = 0; x < charRows[y].Length; x++)
                    if (!string.IsNullOrEmpty(charRows[y][x])) workLayer.WriteChar(charRows[y][x][0], x, y / 2);

            // Text from fillText goes on after the pixels; two pixel rows make one cell row.
            foreach (var (x, y, text) in textOverlays)
                workLayer.WriteText(text, (int)x, (int)y / 2);
            textOverlays.Clear();
        }

        /// <summary>
        /// Characters written on the canvas by cell, rows first (null where none is written). They
        /// stay until overwritten and go on over the pixels at every flush.
        /// </summary>
        public string[][] charRows;

        /// <summary>
        /// The row of written characters at y, read and written as ctx[y][x].
        /// </summary>
        public string[] this[int y] => charRows[y];

        /// <summary>
        /// Writes character c at canvas cell (x, y); cells outside the canvas are skipped.
        /// </summary>
        public void schar(double x, double y, string c)
        {
            if (x < 0 || y < 0 || x >= (int)width || y >= (int)height) return;
            charRows[(int)y][(int)x] = c;
        }

        /// <summary>
        /// A line of character c from (x1, y1) to (x2, y2).
        /// </summary>
        public void line(double x1, double y1, double x2, double y2, string c)
        {
            var steps = Math.Max(Math.Abs(x2 - x1), Math.Abs(y2 - y1));
            for (var i = 0; i <= steps; i++)
                schar(Math.Round(x1 + (x2 - x1) * i / Math.Max(steps, 1)), Math.Round(y1 + (y2 - y1) * i / Math.Max(steps, 1)), c);
        }

        /// <summary>
        /// A circle outline of c around (x, y); with fill the inside is written with fillChar.
        /// </summary>
        public void circle(double x, double y, double radius, char fillChar = default, bool fill = false, string c = "#")
        {
            for (var cy = Math.Floor(y - radius); cy <= y + radius; cy++)
                for (var cx = Math.Floor(x - radius); cx <= x + radius; cx++)
                {
                    var d = Math.Sqrt((cx - x) * (cx - x) + (cy - y) * (cy - y));
                    if (Math.Abs(d - radius) < 0.5) schar(cx, cy, c);
                    else if (fill && d < radius) schar(cx, cy, fillChar.ToString());
                }
        }

        /// <summary>
        /// Like circle, with outline as the outline character when c is not given.
        /// </summary>
        public void circleov(double x, double y, double radius, char outline = default, bool fill = false, char fillChar = default, string c = null) => circle(x, y, radius, fillChar, fill, c ?? outline.ToString());

        /// <summary>
        /// A w by h box of c from (x, y): the whole box with fill, else its border; where a mask is
        /// given, only cells whose mask entry (by cell / scale, repeating) is true are written, and
        /// with fill the others get fillChar.
        /// </summary>
        public void rect(double x, double y, double w, double h, bool fill, char fillChar, bool[,] mask, int scale, string c)
        {
            scale = Math.Max(scale, 1);
            for (var j = 0; j < h; j++)
                for (var i = 0; i < w; i++)
                {
                    if (!fill && j != 0 && i != 0 && j != (int)h - 1 && i != (int)w - 1) continue;
                    if (mask == null || mask[j / scale % mask.GetLength(0), i / scale % mask.GetLength(1)]) schar(x + i, y + j, c);
                    else if (fill) schar(x + i, y + j, fillChar.ToString());
                }
        }

        /// <summary>
        /// The same box as rect, written with the character c.
        /// </summary>
        public void over(double x, double y, double w, double h, bool fill, char c, bool[,] mask, int scale) => rect(x, y, w, h, fill, default, mask, scale, c.ToString());

        /// <summary>
        /// A filled ellipse w wide and h high centred on (x, y), writing c on the cells of the canvas
        /// where mask(x)(y) is true.
        /// </summary>
        public void sharm(double x, double y, double w, double h, Func<int, Func<int, bool>> mask, object unused1 = null, object unused2 = null, string c = "#")
        {
            for (var cy = (int)(y - h / 2); cy <= y + h / 2; cy++)
                for (var cx = (int)(x - w / 2); cx <= x + w / 2; cx++)
                    if (cx >= 0 && cy >= 0 && cx < width && cy < height && Math.Pow((cx - x) / (w / 2), 2) + Math.Pow((cy - y) / (h / 2), 2) <= 1 && mask(cx)(cy)) schar(cx, cy, c);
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
