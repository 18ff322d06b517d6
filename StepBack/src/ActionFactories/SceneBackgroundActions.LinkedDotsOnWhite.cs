namespace StepBack.ActionFactories {
	partial class SceneBackgroundActions
    {
        /// <summary>
        /// Redraws one frame: clears, advances every dot, bounces it at the canvas edges, draws it
        /// and links it to the previous dot.
        /// </summary>
        static void moveDots(ref SceneState m)
        {
			m.ctx.fillStyle = "white";
			m.ctx.fillRect(0, 0, m.canvas.Item1, m.canvas.Item2);
            for (int i = 0; i < m.points.length; ++i)
            {
                var point = m.points[i];
                point.x += point.speedX * 0.1;
                point.y += point.speedY * 0.1;
                // Only the sign of the speed flips and the position is not clamped, so a dot may
                // sit just outside the canvas for a frame before returning.
                if (point.x < 0 || point.x >= m.canvas.Item1)
                {
                    point.speedX *= -1;
                }
                if (point.y < 0 || point.y >= m.canvas.Item2)
                {
                    point.speedY *= -1;
                }
                double px = point.x;
                double py = point.y;
                drawDot(px, py, 2, 0.8, ref m);
                if (i > 0)
                {
                    // Dot i-1 has already moved this frame, so the line joins two current
                    // positions.
                    var point2 = m.points[i - 1];
                    double x1 = point2.x + 3;
                    double y1 = point2.y;
                    double x2 = point.x - 3;
                    double y2 = point.y;
                    drawLine(x1, y1, x2, y2, 0.5, ref m);
                }
            }
        }

        /// <summary>
        /// Fills a black dot of the given radius at (x, y) on the white background; the canvas
        /// keeps one shade per colour, so alpha does not change it.
        /// </summary>
        static void drawDot(double x, double y, double radius, double alpha, ref SceneState m)
        {
            m.ctx.fillStyle = "black";
            m.ctx.beginPath();
            m.ctx.RAW_arc_fill(x, y, radius, 0, 2 * System.Math.PI);
        }

        /// <summary>
        /// Strokes a black line of the given width from (x1, y1) to (x2, y2).
        /// </summary>
        static void drawLine(double x1, double y1, double x2, double y2, double width, ref SceneState m)
        {
            m.ctx.beginPath();
            m.ctx.moveTo(x1, y1);
            m.ctx.lineTo(x2, y2);
            m.ctx.strokeStyle = "black";
            m.ctx.lineWidth = width;
            m.ctx.stroke();
        }
    }
}
