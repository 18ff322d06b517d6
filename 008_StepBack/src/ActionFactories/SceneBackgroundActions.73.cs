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
    }
}
