using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using StepBack.Helpers;

namespace StepBack.Rendering
{
    /// <summary>
    /// The tilesets that the render window draws characters from. BaseTilesetConsole.png holds the
    /// 256 glyphs (16 by 16 tiles of 9 by 17 pixels, light on dark); GenerateColorTileSet colours
    /// it for every background/foreground pair into TilesetConsole.png (16 by 16 blocks, block
    /// (foreground, background)), and LoadTileset cuts that file into one bitmap per pair.
    /// </summary>
    public class TextRender
    {
        public const int TileWidth = 9;
        public const int TileHeight = 17;
        const int SheetWidth = TileWidth * 16;
        const int SheetHeight = TileHeight * 16;

        public static TextRender me;
        public static string tilesetFile => Path.Combine(Globals.tilesetsDir, "TilesetConsole.png");
        static string baseTilesetFile => Path.Combine(Globals.tilesetsDir, "BaseTilesetConsole.png");

        readonly DirectBitmap[,] colorTilesets = new DirectBitmap[16, 16];
        readonly object tilesetLock = new object();
        bool loaded = false;

        /// <summary>
        /// Loads the given tileset (the coloured one when null), generating it first when asked
        /// to or when it is not there.
        /// </summary>
        public TextRender(bool regenerate, string tileset)
        {
            me = this;
            if (regenerate || !File.Exists(tileset ?? tilesetFile)) GenerateColorTileSet();
            LoadTileset(tileset ?? tilesetFile, false);
        }

        /// <summary>
        /// The 256 glyphs in the given colours, or null when no tileset is loaded.
        /// </summary>
        public DirectBitmap GetColorTileset(ConsoleColor back, ConsoleColor front)
        {
            lock (tilesetLock) return colorTilesets[(int)back, (int)front];
        }

        /// <summary>
        /// Top-left pixel of a glyph inside a tileset.
        /// </summary>
        public Point GetTileLocation(int glyph) => new Point((glyph & 0xFF) % 16 * TileWidth, (glyph & 0xFF) / 16 * TileHeight);

        /// <summary>
        /// Cuts a coloured tileset file into its 256 colour pairs. Without reload, a tileset that is
        /// already loaded stays.
        /// </summary>
        public void LoadTileset(string file, bool reload)
        {
            if (loaded && !reload) return;
            if (!File.Exists(file)) return;
            using (var sheet = new Bitmap(file))
            {
                var pixels = ReadPixels(sheet);
                var cut = new DirectBitmap[16, 16];
                for (int back = 0; back < 16; back++)
                    for (int front = 0; front < 16; front++)
                        cut[back, front] = Cut(pixels, sheet.Width, sheet.Height, front * SheetWidth, back * SheetHeight);
                lock (tilesetLock)
                {
                    for (int back = 0; back < 16; back++)
                        for (int front = 0; front < 16; front++)
                        {
                            colorTilesets[back, front]?.Dispose();
                            colorTilesets[back, front] = cut[back, front];
                        }
                    loaded = true;
                }
            }
        }

        static DirectBitmap Cut(int[] pixels, int width, int height, int left, int top)
        {
            var bmp = new DirectBitmap(SheetWidth, SheetHeight);
            for (int y = 0; y < SheetHeight && top + y < height; y++)
                for (int x = 0; x < SheetWidth && left + x < width; x++)
                    bmp.SetPixelInt(x, y, pixels[(top + y) * width + left + x]);
            return bmp;
        }

        /// <summary>
        /// All pixels of an image as 32-bit ARGB, row after row.
        /// </summary>
        static int[] ReadPixels(Bitmap image)
        {
            var pixels = new int[image.Width * image.Height];
            var data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < image.Height; y++)
                System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * image.Width, image.Width);
            image.UnlockBits(data);
            return pixels;
        }

        /// <summary>
        /// Replaces about the given share of the glyphs of the loaded tileset by those of another
        /// coloured tileset file.
        /// </summary>
        public void CorruptTileset(string file, double share)
        {
            if (!File.Exists(file)) return;
            var rnd = Globals.IntemporalRandom;
            using (var sheet = new Bitmap(file))
            {
                var pixels = ReadPixels(sheet);
                lock (tilesetLock)
                {
                    for (int glyph = 0; glyph < 256; glyph++)
                    {
                        if (rnd.NextDouble() >= share) continue;
                        var at = GetTileLocation(glyph);
                        for (int back = 0; back < 16; back++)
                            for (int front = 0; front < 16; front++)
                            {
                                var bmp = colorTilesets[back, front];
                                if (bmp == null) continue;
                                for (int y = 0; y < TileHeight; y++)
                                    for (int x = 0; x < TileWidth; x++)
                                    {
                                        int sx = front * SheetWidth + at.X + x, sy = back * SheetHeight + at.Y + y;
                                        if (sx < sheet.Width && sy < sheet.Height) bmp.SetPixelInt(at.X + x, at.Y + y, pixels[sy * sheet.Width + sx]);
                                    }
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Colours BaseTilesetConsole.png for every colour pair (pastel colours when the
        /// USE_PASTEL_COLORING parameter is set) and writes TilesetConsole.png. The brightness of a
        /// base pixel picks between background (dark) and foreground (light). A missing base
        /// tileset is first drawn from the system's monospace font.
        /// </summary>
        public void GenerateColorTileSet()
        {
            if (!File.Exists(baseTilesetFile)) DrawBaseTileset(baseTilesetFile);
            bool pastel = Params.IsParamSet("USE_PASTEL_COLORING");
            using (var baseSheet = new Bitmap(baseTilesetFile))
            using (var sheet = new Bitmap(SheetWidth * 16, SheetHeight * 16, PixelFormat.Format32bppArgb))
            {
                var basePixels = ReadPixels(baseSheet);
                var level = new float[SheetWidth, SheetHeight];
                for (int y = 0; y < SheetHeight; y++)
                    for (int x = 0; x < SheetWidth; x++)
                        level[x, y] = x < baseSheet.Width && y < baseSheet.Height ? Color.FromArgb(basePixels[y * baseSheet.Width + x]).GetBrightness() : 0;

                var palette = new Color[16];
                for (int i = 0; i < 16; i++) palette[i] = ConsoleRGB((ConsoleColor)i, pastel);
                var data = sheet.LockBits(new Rectangle(0, 0, sheet.Width, sheet.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                var row = new int[sheet.Width];
                for (int y = 0; y < sheet.Height; y++)
                {
                    var back = palette[y / SheetHeight];
                    for (int x = 0; x < sheet.Width; x++)
                    {
                        var front = palette[x / SheetWidth];
                        float t = level[x % SheetWidth, y % SheetHeight];
                        row[x] = Color.FromArgb(
                            (int)(back.R + (front.R - back.R) * t),
                            (int)(back.G + (front.G - back.G) * t),
                            (int)(back.B + (front.B - back.B) * t)).ToArgb();
                    }
                    System.Runtime.InteropServices.Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                }
                sheet.UnlockBits(data);
                sheet.Save(tilesetFile, ImageFormat.Png);
            }
        }

        static void DrawBaseTileset(string file)
        {
            using (var sheet = new Bitmap(SheetWidth, SheetHeight, PixelFormat.Format32bppArgb))
            {
                using (var g = Graphics.FromImage(sheet))
                {
                    g.Clear(Color.Black);
                    try
                    {
                        using (var font = new Font(FontFamily.GenericMonospace, 11, GraphicsUnit.Pixel))
                        using (var format = new StringFormat(StringFormat.GenericTypographic) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        {
                            for (int glyph = 1; glyph < 256; glyph++)
                            {
                                var at = new Point(glyph % 16 * TileWidth, glyph / 16 * TileHeight);
                                g.DrawString(AsciiMapper.ByteAsciiChar(glyph).ToString(), font, Brushes.White, new RectangleF(at.X, at.Y, TileWidth, TileHeight), format);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // No font to draw with: the placeholder tileset stays blank.
                        Globals.Log($"[StepBack Engine] Blank tileset: {ex.Message}");
                    }
                }
                sheet.Save(file, ImageFormat.Png);
            }
        }

        /// <summary>
        /// The colour of a console colour on screen; pastel mixes it (black excepted) halfway with
        /// white.
        /// </summary>
        public static Color ConsoleRGB(ConsoleColor color, bool pastel = false)
        {
            int[] rgb =
            {
                0x000000, 0x000080, 0x008000, 0x008080, 0x800000, 0x800080, 0x808000, 0xC0C0C0,
                0x808080, 0x0000FF, 0x00FF00, 0x00FFFF, 0xFF0000, 0xFF00FF, 0xFFFF00, 0xFFFFFF,
            };
            var c = Color.FromArgb(rgb[(int)color] | unchecked((int)0xFF000000));
            return pastel && color != ConsoleColor.Black ? Color.FromArgb((c.R + 255) / 2, (c.G + 255) / 2, (c.B + 255) / 2) : c;
        }
    }
}
