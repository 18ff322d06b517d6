/*
 * Keeps one rectangular grid of characters as a drawable layer of a Raster. Init attaches the
 * parent and allocates the grid, the fill and reset methods replace the whole array, and the draw
 * and write methods change single cells in place. The size follows the parent unless WidthOverride
 * or HeightOverride is set. '¶' marks a see-through cell: drawing methods skip it unless asked to
 * flatten it to a space, and the owning Raster lets lower layers show through it. When UseLock is
 * true every read and write goes through dataLock, so threads sharing a layer should set it before
 * they draw.
 */
using System;
using System.Drawing;
using System.Linq;
using StepBack.Helpers;
using StepBack.Models;

#pragma warning disable CS8073

namespace StepBack.Rendering
{
    public class CharLayer : IRasterizable
    {
        /// <summary>
        /// Guards _data only while UseLock is true. It is public, so outside code can lock on it to
        /// keep its own work in step with the layer's writes.
        /// </summary>
        public object dataLock = new();

        public bool UseLock = false;

        public bool IsHidden { get; set; } = false;

        public int Width
        {
            get
            {
                // A WidthOverride of -1 means follow the parent, and with no parent the width
                // reads -1.
                return WidthOverride == -1 ? parent?.Width ?? -1 : WidthOverride;
            }
        }

        public int Height
        {
            get
            {
                // Same rule as Width: -1 follows the parent, or gives -1 when there is no parent.
                return HeightOverride == -1 ? parent?.Height ?? -1 : HeightOverride;
            }
        }

        private Raster parent = null;

        /// <summary>
        /// Indexed rows first, as _data[y][x]. It stays null until Init or a fill runs, so drawing
        /// before Init throws.
        /// </summary>
        private volatile char[][] _data = null;

        /// <summary>
        /// Chooses the background that ResetLayer fills with: '¶' when true, a space when false.
        /// </summary>
        private bool transparent = false;

        public int WidthOverride = -1;

        // DO NOT USE MA FRIEND
        public bool keepTransparentChars { get; set; } = false;

        public int HeightOverride = -1;

        public CharLayer()
        {

        }

        public char[][] GetRaster()
        {
            if (!UseLock)
            {
                return _data;
            }
            lock (dataLock)
            {
                return _data;
            }
        }
        /// <summary>
        /// Builds a new grid and swaps it in whole. A size of -1 takes the parent's size for this
        /// call. Any other value is also stored as the override, so Width and Height report it
        /// afterwards. Example: ResetLayer(10, -1) on a 40-by-12 parent gives 12 rows of 10
        /// columns.
        /// </summary>
        public void ResetLayer(int _Width = -1, int _Height = -1)
        {
            if (_Width == -1) _Width = parent.Width; else WidthOverride = _Width;
            if (_Height == -1) _Height = parent.Height; else HeightOverride = _Height;
            var wData = AsciiHelpers.GetFilled2dCharArray(_Width, _Height, transparent ? '¶' : ' ');
            if (!UseLock)
            {
                _data = wData; // newer is better
            }
            else
            {
                lock (dataLock)
                {
                    _data = wData;
                }
            }
        }

        /// <summary>
        /// Sets the background for later resets and clears the whole layer to '¶' now, erasing
        /// anything already drawn.
        /// </summary>
        public void SetTransparent()
        {
            transparent = true;
            FillLayer('¶');
        }

        public void SetOpaque()
        {
            transparent = false;
            FillLayer(' ');
        }

        /// <summary>
        /// The new grid is sized from the parent's Width and Height, not from WidthOverride or
        /// HeightOverride.
        /// </summary>
        public void FillLayer(char c = ' ')
        {
            var wData = AsciiHelpers.GetFilled2dCharArray(parent.Width, parent.Height, c);

            if (!UseLock)
            {
                _data = wData; // newer is better
            }
            else
            {
                lock (dataLock)
                {
                    _data = wData;
                }
            }
        }

        public void FillPattern(string pattern) => FillPattern(pattern.ToArray());
        /// <summary>
        /// The counter runs on across rows instead of restarting, so the pattern wraps. Example:
        /// "ab" on a 3-wide parent gives row 0 "aba" and row 1 "bab". An empty pattern makes the
        /// modulo divide by zero and throw.
        /// </summary>
        public void FillPattern(char[] pattern)
        {
            int patternCounter = 0;
            int patternCount = pattern.Length;
            var charPat = AsciiHelpers.GetEmpty2dCharArray(parent.Width, parent.Height);
            for (int y = 0; y < parent.Height; y++)
            {
                for (int x = 0; x < parent.Width; x++)
                {
                    charPat[y][x] = pattern[patternCounter % patternCount];
                    patternCounter++;
                }
            }
            if (!UseLock)
            {
                _data = charPat; // newer is better
            }
            else
            {
                lock (dataLock)
                {
                    _data = charPat;
                }
            }
        }

        public void DrawGlyph(Glyph g, int x, int y, bool flattenTransparency = false) => DrawGlyph(g, new(x,y), flattenTransparency);
        public void DrawGlyph(Glyph g, bool flattenTransparency = false) => DrawGlyph(g, new(0, 0), flattenTransparency);
        /// <summary>
        /// Copies the glyph with its top-left corner at p. Glyph cells that fall outside the parent
        /// are skipped, so a glyph may hang partly off any edge.
        /// </summary>
        public void DrawGlyph(Glyph g, Point p, bool flattenTransparency = false)
        {
            var cDat = g.charArrays;
            for (int y = 0; y < g.size.Height; y++)
            {
                var pY = y + p.Y;
                if (pY < 0 || pY >= parent.Height) continue;

                for (int x = 0; x < g.size.Width; x++)
                {
                    var pX = x + p.X;

                    if (pX < 0 || pX >= parent.Width) continue;

                    // A glyph row may be shorter than its declared width. The rest of a short row
                    // leaves the layer untouched.
                    if (x >= cDat[y].Length) break;

                    var z = cDat[y][x];

                    // '¶' in the source leaves the cell below unchanged, or writes a space when
                    // flattenTransparency is true.
                    if ( z == '¶')
                    {
                        if (flattenTransparency) z = ' ';
                        else continue;
                    }
                    if (!UseLock)
                    {
                        _data[pY][pX] = z;
                    }
                    else
                    {
                        lock (dataLock)
                        {
                            _data[pY][pX] = z;
                        }
                    }


                }
            }
        }
        public void DrawCharArray(char[][] charArray, int x, int y, bool flattenTransparency = false) => DrawCharArray(charArray, new Point(x, y), flattenTransparency);
        public void DrawCharArray(char[][] charArray, bool flattenTransparency = false) => DrawCharArray(charArray, new(0, 0), flattenTransparency);
        /// <summary>
        /// Follows the same placement, clipping and '¶' rules as DrawGlyph. The column count comes
        /// from the first row, and each shorter row stops at its own end.
        /// </summary>
        public void DrawCharArray(char[][] charArray, Point p, bool flattenTransparency = false)
        {
            for (int y = 0; y < charArray.Length; y++)
            {
                var pY = y + p.Y;
                if (pY < 0 || pY >= parent.Height)
                {
                    continue;
                }

                for (int x = 0; x < charArray[0].Length; x++)
                {
                    var pX = x + p.X;
                    if (pX < 0 || pX >= parent.Width)
                    {
                        continue;
                    }

                    if (x >= charArray[y].Length) break;

                    var z = charArray[y][x];

                    if (z == '¶')
                    {
                        if (flattenTransparency) z = ' ';
                        else continue;
                    }
                    if(!UseLock)
                    {
                        _data[pY][pX] = z;
                    }
                    else
                    {
                        lock (dataLock)
                        {
                            _data[pY][pX] = z;
                        }
                    }
 
                }
            }
        }

        /// <summary>
        /// Must run before any drawing. It stores the parent that sizes and clips the layer, then
        /// allocates the first grid.
        /// </summary>
        public void Init(Raster raster)
        {
            parent = raster;
            ResetLayer(-1,-1);
        }

        public void WriteChar(char c, Point p) => WriteChar(c, p.X, p.Y);
        /// <summary>
        /// Clips against the size of the current grid, not the parent, so an overridden size is
        /// respected. Out-of-range points are dropped silently.
        /// </summary>
        public void WriteChar(char c, int x, int y)
        {
            var height = _data.Length;

            var width = _data[0].Length;

            if (x < 0 || y < 0 || x >= width || y >= height ) return;

            Threadsafe();



            // The local functions let one Worker body run either inside or outside the lock,
            // depending on UseLock.
            void Threadsafe()
            {
                if (UseLock)
                {
                    lock (dataLock)
                    {
                        Worker();
                    }
                }
                else
                {
                    Worker();
                }
            }

            void Worker()
            {
                // DO NOT USE THREADPOOL

                _data[y][x] = c;
            }
        }



        public void WriteLine(string line, Point point) => WriteLine(line.ToArray(), point);
        public void WriteLine(string line, int x, int y) => WriteLine(line.ToArray(), x, y);
        public void WriteLine(char[] line, Point point) => WriteLine(line, point.X, point.Y);
        /// <summary>
        /// Writes the characters left to right along row y, starting at column x. Cells the parent
        /// reports out of bounds are skipped. Unlike WriteText this has no transparency, so a '¶'
        /// in the line is written as is.
        /// </summary>
        public void WriteLine(char[] line, int x, int y)
        {
            void Threadsafe()
            {
                if (!UseLock)
                {
                    Worker();
                }
                else
                {
                    lock (dataLock)
                    {
                        Worker();
                    }
                }
            }

            void Worker()
            {
                // DO NOT USE THREADPOOL

                for (int i = 0; i < line.Length; i ++)
                {
                    int cX = i + x;
                    int cY = y;
                    if (!parent.IsInbound(cX, cY)) continue;
                    char cVal = line[i];
                    _data[cY][cX] = cVal;
                }
            }

            Threadsafe();
            
        }

        public void WriteText(string s, int x, int y, bool useTransparency = false) => WriteText(s, new(x, y), useTransparency);
        public void WriteText(string s, bool useTransparency = false) => WriteText(s, new(0, 0), useTransparency);
        /// <summary>
        /// The string is split on Environment.NewLine into rows, so each line lands one row below
        /// the previous one and starts at point.X.
        /// </summary>
        public void WriteText(string s, Point point, bool useTransparency = false) => WriteText(s.Split(Environment.NewLine), point, useTransparency);
        public void WriteText(string[] s, Point point, bool useTransparency = false) => WriteText(s.Select(it => it.ToArray()).ToArray<char[]>(), point, useTransparency);
        public void WriteText(char[][] s, bool useTransparency = false) => WriteText(s, 0, 0, useTransparency);
        public void WriteText(char[][] charArray, Point point, bool useTransparency = false) => WriteText(charArray, point.X, point.Y, useTransparency);
        /// <summary>
        /// Placement, clipping and the useTransparency rule are left to
        /// AsciiHelpers.WriteCharArray, which runs under dataLock when UseLock is set.
        /// </summary>
        public void WriteText(char[][] charArray, int x, int y, bool useTransparency = false)
        {
            if (!UseLock)
            {
                AsciiHelpers.WriteCharArray(charArray, _data, x, y, useTransparency);
            }
            else
            {
                lock (dataLock)
                {
                    AsciiHelpers.WriteCharArray(charArray, _data, x, y, useTransparency);
                }
            }
        }

        public void WriteTextTransparent(string s, int x, int y) => WriteTextTransparent(s, new(x, y));
        public void WriteTextTransparent(string s) => WriteTextTransparent(s, new(0, 0));
        public void WriteTextTransparent(string s, Point point) => WriteTextTransparent(s.Split(Environment.NewLine), point);
        public void WriteTextTransparent(string[] s, Point point) => WriteTextTransparent(s.Select(it => it.ToArray()).ToArray<char[]>(), point);
        public void WriteTextTransparent(char[][] s) => WriteTextTransparent(s, 0, 0);
        public void WriteTextTransparent(char[][] charArray, Point point) => WriteTextTransparent(charArray, point.X, point.Y);
        /// <summary>
        /// Same as WriteText with useTransparency forced to true.
        /// </summary>
        public void WriteTextTransparent(char[][] charArray, int x, int y)
        {
            if (!UseLock)
            {
                AsciiHelpers.WriteCharArray(charArray, _data, x, y, true);
            }
            else
            {
                lock (dataLock)
                {
                    AsciiHelpers.WriteCharArray(charArray, _data, x, y, true);
                }
            }
        }

        /// <summary>
        /// Rasterises a line on a Canvas twice as tall as the layer, with y coordinates doubled. It
        /// flushes the Canvas into a scratch layer of a fresh Width-by-Height Raster, then copies
        /// every cell that is neither a space nor '¶' into this layer through WriteChar. When c is
        /// given, it replaces each copied character. Example: DrawLine(0, 0, 10, 3) strokes from
        /// (0, 0) to (10, 6) on the canvas.
        /// </summary>
        internal void DrawLine(int x1, int y1, int x2, int y2, char? c = null)
        {
            // obviously inefficient
            int bitsX = Width;
            int bitsY = Height * 2;
            Raster _rast = new(Width, Height);
            var _mapl = _rast.AddNewLayer<CharLayer>();
            Canvas _c = new(bitsX, bitsY, "black");
            _c.beginPath();
            _c.moveTo(x1, y1 * 2);
            _c.lineTo(x2, y2 * 2);
            _c.strokeStyle = "White";
            _c.stroke();
            _c.flush(_mapl, false);
            var _map = _mapl.GetRaster();
            for (int _y = 0; _y < _map.Length; _y++)
            {
                for (int _x = 0; _x < _map[_y].Length; _x++)
                {
                    var _cChar = _map[_y][_x];
                    if (_cChar != ' ' && _cChar != '¶')
                    {
                        if (c is not null)
                        {
                            this.WriteChar((char)c, _x, _y);
                        }
                        else this.WriteChar(_cChar, _x, _y);
                    }
                }
            }
        }
    }
}
