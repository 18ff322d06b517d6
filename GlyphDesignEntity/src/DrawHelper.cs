namespace GlyphDesign
{
	public static class DrawHelper
	{
		/// <summary>
		/// Fills the rectangle on the bitmap with the colour.
		/// </summary>
		public static void DrawRectangle(Bitmap bitmap, Color color, Rectangle rectangle)
		{
			using (var g = Graphics.FromImage(bitmap))
			using (var brush = new SolidBrush(color))
			{
				g.FillRectangle(brush, rectangle);
			}
		}
	}
}
