/*
 * Turns a grid of characters and console colours into 9x17-pixel tiles in the shared framebuffer
 * of RenderForm.rf, and lets Draw hand that framebuffer to the DirectX renderer. WriteScreen walks
 * the visible window of the grid, converts each row to bytes, and has DrawTile copy the matching
 * glyph pixels out of a tileset chosen by the cell's colour pair. Init must run before
 * WriteScreen, because DrawTile reads the static textRender that Init creates.
 */
using StepBack.Helpers;
using StepBack.Rendering;
using System;
using System.Drawing;

namespace StepBackRender
{
    internal class ConsoleRender : IConsoleRender
    {

        /// <summary>
        /// Shared by every instance and null until Init runs.
        /// </summary>
        public static TextRender textRender;
        /// <summary>
        /// Built from the constants below, so every tile covers 9 by 17 framebuffer pixels.
        /// </summary>
        private Size tileSize = new Size(tileWidth, tileHeight);

        /// <summary>
        /// This prevents wasteful draw calls from outside
        /// </summary>
        private bool inConsoleWriting;

        public const int tileWidth = 9;
        public const int tileHeight = 17;

        ConsoleColor IConsoleRender.BackgroundColor { get; set; }
        ConsoleColor IConsoleRender.ForegroundColor { get; set; }

        public static void Init()
        {
            textRender = new TextRender(false, null);
        }

        /// <summary>
        /// Direct draw using third party engine
        /// </summary>
        public void Draw()
        {
            // Skipped while WriteScreen is filling the framebuffer, so a half-written frame is not
            // presented.
            if (!inConsoleWriting)
                RenderForm.rf.DxRender.Draw(RenderForm.rf.framebuffer);
        }

        void IConsoleRender.Write(char[] buffer, int index, int count)
        {
            return;
        }

        public void WriteScreen(char[][] charArrayRaster, int width, int height, ConsoleColor[][] gridBackgroundColor, ConsoleColor[][] gridForegroundColor)
        {
            inConsoleWriting = true;
            // A nonzero horizontal drift replaces the caller's width and height with the form's
            // default resolution.
            if (RenderForm.driftSeekX != 0)
            {
                width = RenderForm.defaultResWidth;
                height = RenderForm.defaultResHeight;
            }
            // Rows and columns are offset by the drift, so grid cell (driftSeekX, driftSeekY)
            // lands at screen tile (0, 0).
            for (int y = RenderForm.driftSeekY; y < height + RenderForm.driftSeekY; y++)
            {
                char[] line = charArrayRaster[y];
                byte[] buff = AsciiMapper.Fast_UTF8_To_ASCII_Byte(line);
                for (int x = RenderForm.driftSeekX; x < width + RenderForm.driftSeekX; x++)
                {
                    ConsoleColor BackColor = gridBackgroundColor[y][x];
                    ConsoleColor ForeColor = gridForegroundColor[y][x];
                    // Cells holding '¶' are skipped, so the pixels already in the framebuffer at
                    // that tile stay as they were.
                    if (line[x] == '¶') continue;
                    byte b = buff[x];
                    // For example, with driftSeekX = 3 the cell at x = 5 is drawn in screen column
                    // 2.
                    Point p = new Point(x - RenderForm.driftSeekX, y - RenderForm.driftSeekY);
                    DrawTile(b, p, BackColor, ForeColor);
                }
            }
            inConsoleWriting = false;
        }

        private void DrawTile(byte b, Point p, ConsoleColor BackColor, ConsoleColor ForeColor)
        {
            // The tile position is scaled to pixels; tile (2, 1) starts at pixel (18, 17).
            Point origin = new Point(p.X * tileSize.Width, p.Y * tileSize.Height);
            Rectangle r = new Rectangle(origin, tileSize);
            DirectBitmap bmp = textRender.GetColorTileset(BackColor, ForeColor);
            Point pos = textRender.GetTileLocation(b);
            // If no tileset exists for this colour pair, the tile is left undrawn.
            if (bmp != null)
            {

                for (int dy = 0; dy < tileSize.Height; dy++)
                    for (int dx = 0; dx < tileSize.Width; dx++)
                    {

                        // The source pixel is offset by the glyph's location inside the tileset,
                        // and the target pixel is offset by the tile's origin.
                        var i = bmp.GetPixelInt(dx + pos.X, dy + pos.Y);
                        RenderForm.rf.framebuffer.SetPixelInt(r.Location.X + dx, r.Location.Y + dy, i);
                    }

            }
        }

    }
}
