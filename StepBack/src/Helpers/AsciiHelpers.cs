/*
 * Converts ASCII art between newline-joined text and a jagged array of char rows, and builds,
 * composites and reshapes such grids. Rows are split and joined on Environment.NewLine. The
 * character '¶' marks transparency: AutoTransparent and AddTransparentCorners write it into
 * background spaces, while WriteCharArray (when asked) and ApplyTransparentText skip it so the
 * target keeps its existing cell. Generators produce blank, filled or bordered grids and
 * Manhattan-distance heat maps, and the linking passes rewrite placeholder glyphs into connected
 * box-drawing or arrow characters. Several grid methods take the width from row 0, so they expect
 * at least one row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using StepBack.Rendering;

namespace StepBack.Helpers
{
    public static class AsciiHelpers
    {
        /// <summary>
        /// The char-array overload joins the rows into a string first, so both overloads write the
        /// same text.
        /// </summary>
        public static void SquareView(char[][] squareCharArray) => SquareView(GetSquare(squareCharArray));
        /// <summary>
        /// Overwrites view.txt in the process's current working directory with the art.
        /// </summary>
        public static void SquareView(string square)
        {
            File.WriteAllText("view.txt", square);
        }

        /// <summary>
        /// Splits only on Environment.NewLine, so text using a different line ending stays a single
        /// row; an empty string gives one empty row.
        /// </summary>
        public static string[] GetLines(string square) => square.Split(Environment.NewLine);
        /// <summary>
        /// Each row becomes its own string, so ragged row lengths are kept.
        /// </summary>
        public static string[] GetLines(char[][] squareCharArray)
        {
            return squareCharArray.Select(it => new string(it)).ToArray();
        }

        /// <summary>
        /// Makes a deep copy: every row is a new array, so writes to the result never reach the
        /// input, and ragged row lengths are preserved.
        /// </summary>
        public static char[][] Copy2DCharArray(char[][] input)
        {
            var result = new char[input.Length][];

            for (var i = 0; i < input.Length; i++)
            {
                var original = input[i];
                result[i] = new char[original.Length];
                for (var j = 0; j < original.Length; j++)
                {
                    result[i][j] = original[j];
                }
            }

            return result;
        }

        /// <summary>
        /// Each row's array is exactly as long as its line, so the result can be ragged.
        /// </summary>
        public static char[][] Get2DCharArray(this string square) => Get2DCharArray(GetLines(square));
        public static char[][] Get2DCharArray(string[] lines)
        {
            return lines.Select(it => it.ToCharArray()).ToArray();
        }
        /// <summary>
        /// Joins with Environment.NewLine and adds no trailing line ending, so text split by
        /// Get2DCharArray and joined here round-trips unchanged.
        /// </summary>
        public static string GetSquare(this char[][] squareCharArray) => GetSquare(GetLines(squareCharArray));
        public static string GetSquare(string[] lines)
        {
            return string.Join(Environment.NewLine, lines);
        }
        /// <summary>
        /// Scans Height rows by Width columns of the raster and returns false at the first cell
        /// that differs from c. A zero Width or Height leaves allMatch true.
        /// </summary>
        public static bool IsAllSameChar(this IRasterizable ir, char c)
        {
            var ra = ir.GetRaster();
            var allMatch = true;
            for (var y = 0; y < ir.Height; y++)
            {
                for (var x = 0; x < ir.Width; x++)
                {
                    if (ra[y][x] != c)
                    {
                        allMatch = false;
                        break;
                    }
                }
                // The inner break only leaves the column loop, so this second check is needed to
                // stop the row loop too.
                if (!allMatch) break;
            }

            return allMatch;
        }
        /// <summary>
        /// True when (x,y) lies in the half-open rectangle 0 ≤ x &lt; width, 0 ≤ y &lt; height. For
        /// example, width 4 allows x from 0 to 3, so x = 4 is out.
        /// </summary>
        internal static bool IsInbound(int width, int height, int x, int y)
        {
            if (x < 0) return false;
            if (y < 0) return false;
            if (x >= width) return false;
            if (y >= height) return false;
            return true;
        }

        /// <summary>
        /// Stamps inputArray onto writeArray with its top-left at (x,y) and clips every cell that
        /// falls outside the target, so offsets may be negative or run past the edge. Example: a
        /// 2×2 input at x = 3 on a 4-wide target writes only its first column, into target column
        /// 3. With useTransparency set, '¶' cells are skipped and the target keeps what it had.
        /// </summary>
        internal static void WriteCharArray(char[][] inputArray, char[][] writeArray, int x = 0, int y = 0, bool useTransparency = false)
        {
            // Width is the widest row, so the loops can visit columns that shorter rows don't
            // have.
            var baseArray = Get2dCharArraySize(inputArray);
            var finalSize = Get2dCharArraySize(writeArray);
            for (var iy = 0; iy < baseArray.Height; iy++)
            {
                for (var ix = 0; ix < baseArray.Width; ix++)
                {
                    var px = x + ix;
                    var py = y + iy;
                    // Clipping uses the target's widest row and its row count.
                    if (IsInbound(finalSize.Width, finalSize.Height, px, py))
                    {
                        // With the CorruptionProtection flag set, cells past the end of a short
                        // input row are skipped; without it, such a row makes the next line throw
                        // IndexOutOfRangeException.
                        if (Globals.Flags.CorruptionProtection && (iy >= inputArray.Length || ix >= inputArray[iy].Length)) continue;
                        var c = inputArray[iy][ix];
                        if (useTransparency && c == '¶') continue;
                        writeArray[py][px] = c;
                    }
                }
            }
        }
        /// <summary>
        /// Returns (longest row length, row count). For example, rows of lengths 3, 5 and 2 give 5
        /// by 3, and no rows give 0 by 0.
        /// </summary>
        private static Size Get2dCharArraySize(char[][] inputArray)
        {
            var height = inputArray.Length;
            if (height == 0)
                return new Size(0, 0);
            var curR = 0;
            for (var lines = 0; lines < height; lines++)
            {
                var lineSize = inputArray[lines].Length;
                if (lineSize > curR)
                    curR = lineSize;
            }
            return new Size(curR, height);
        }

        /// <summary>
        /// These overloads forward to the coordinate form; the Size forms use Width and Height as
        /// the bounds.
        /// </summary>
        internal static bool IsInbound(int width, int height, System.Drawing.Point p) => IsInbound(width, height, p.X, p.Y);
        internal static bool IsInbound(System.Drawing.Size s, int x, int y) => IsInbound(s.Width, s.Height, x, y);
        internal static bool IsInbound(this System.Drawing.Size s, System.Drawing.Point p) => IsInbound(s.Width, s.Height, p.X, p.Y);

        /// <summary>
        /// Manhattan distance: the sum of the absolute x and y differences. For example, (1,2) to
        /// (4,6) gives 3 + 4 = 7.
        /// </summary>
        public static int GetCrudeDistanceBetweenPoints(System.Drawing.Point start, System.Drawing.Point end)
        {
            var dif = 0;
            dif += Math.Abs(end.X - start.X);
            dif += Math.Abs(end.Y - start.Y);
            return dif;
        }

        /// <summary>
        /// Fills a width×height grid with each cell's Manhattan distance from (centerX,centerY).
        /// With the defaults the center holds 0 and each corner holds 8. If the center lies outside
        /// the grid, no cell is 0.
        /// </summary>
        public static int[][] GetHeatMap(int centerX = 4, int centerY = 4, int width = 9, int height = 9)
        {
            var tempArray = new int[height][];
            var cp = new System.Drawing.Point(centerX, centerY);
            for (var y = 0; y < height; y++)
            {
                tempArray[y] = new int[width];
                for (var x = 0; x < width; x++)
                {
                    tempArray[y][x] = GetCrudeDistanceBetweenPoints(cp, new System.Drawing.Point(x, y));
                }
            }

            return tempArray;
        }
        /// <summary>
        /// Keeps only the cells within one step beyond the smallest top-row distance and zeroes the
        /// rest, leaving a diamond of values around the center.
        /// </summary>
        public static int[][] GetDiamondHeatMap(int centerX = 4, int centerY = 4, int width = 9, int height = 9)
        {

            //get a heatmap
            var tempArray = GetHeatMap(centerX, centerY, width, height);

            //get the minimum value and add 1
            var top = tempArray[0];
            // min is the smallest distance in row 0, which is the center's distance to the top
            // edge when centerX lies inside the grid.
            var min = int.MaxValue;
            for (var i = 0; i < top.Length; i++)
            {
                var val = top[i];
                if (val < min)
                    min = val;
            }
            // With the defaults min is 4 and finalDist is 5. A corner (8) becomes 0, while (4,0)
            // at 4 and (0,3) at 5 stay. The center's own 0 is kept, so 0 stands for both the
            // center and a blanked cell.
            var finalDist = min + 1; //find the distance minimum

            //loop over all the points
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    //if a point exceeds the stated distance...
                    var dist = tempArray[y][x];
                    if (dist > finalDist)
                        tempArray[y][x] = 0; //blank it out
                }
            }

            return tempArray;
        }
        /// <summary>
        /// Inverts the diamond so cells near the center get large values and its rim gets small
        /// ones, while 0 cells stay 0.
        /// </summary>
        public static int[][] GetReverseDiamondHeatMap(int centerX = 4, int centerY = 4, int width = 9, int height = 9)
        {

            //get a heatmap
            var tempArray = GetDiamondHeatMap(centerX, centerY, width, height);

            //get the maximum value
            var max = 0;
            // max comes from row 0 of the diamond. With the defaults that row holds
            // 0,0,0,5,4,5,0,0,0, so max is 5.
            var top = tempArray[0];
            for (var i = 0; i < width; i++)
            {
                var val = top[i];
                if (val > max)
                    max = val;
            }

            //loop over all the points
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    //if this point has a value...
                    var dist = tempArray[y][x];
                    if (dist != 0)
                    {
                        // Each kept value d becomes max + 1 − d. With max 5, (3,0) at 5 becomes 1,
                        // (4,0) at 4 becomes 2, and (4,3) at 1 becomes 5. The center, 0, fails the
                        // check above and remains 0.
                        dist = max + 1 - dist; //set new distance
                        tempArray[y][x] = dist; //do reassignment
                    }
                }
            }

            return tempArray;
        }

        /// <summary>
        /// Gives the same distances as GetHeatMap rendered as characters, keeping only the last
        /// digit, so a distance of 12 shows as '2'. With the defaults no distance exceeds 8, so
        /// every digit is exact.
        /// </summary>
        public static char[][] GetCharHeatMap(int centerX = 4, int centerY = 4, int width = 9, int height = 9)
        {
            var tempArray = GetHeatMap(centerX, centerY, width, height);
            // Pre-filling with spaces only supplies rows of the right size; every cell is
            // overwritten below.
            var c2da = GetFilled2dCharArray(width, height, ' ');
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    c2da[y][x] = tempArray[y][x].ToString().Last();
                }
            }
            return c2da;
        }

        /// <summary>
        /// Gives (widest line, line count) of newline-separated text. For example, "ab" + NewLine +
        /// "cde" gives 3 by 2.
        /// </summary>
        public static System.Drawing.Size ComputeSize(this string input)
        {
            var lines = input.Split(Environment.NewLine);
            var widest = 0;
            foreach (var l in lines)
                if (l.Length > widest)
                    widest = l.Length;
            var height = lines.Length;
            var classSize = new System.Drawing.Size(widest, height);
            return classSize;
        }
        /// <summary>
        /// Marks the background of the art as transparent: every space reachable from the outer
        /// edge through other spaces becomes '¶', while spaces enclosed by other characters stay
        /// spaces. It works as a breadth-first flood fill. Border spaces seed a queue, and each
        /// dequeued cell converts and queues its up, down, left and right space neighbours.
        /// Example: " x " becomes "¶x¶", but the middle space of a 3×3 box of '#' stays. Empty
        /// input returns "".
        /// </summary>
        public static string AutoTransparent(string input)
        {
            var raster = Get2DCharArray(input);
            // The width comes from the longest row. Shorter rows are guarded by the length
            // checks below.
            var dims = Get2dCharArraySize(raster);
            //get the raster
            if (dims.Width == 0 || dims.Height == 0) return "";
            // A tile is turned into '¶' as it is queued, so it no longer matches ' ' and is never
            // queued twice; the loop therefore runs at most once per space.
            var bannedTiles = new Queue<(int x, int y)>(); //banned because there is no possible transparency behind the tile O.o
            // Every space in row 0 is seeded here, which is why the upward step in the loop never
            // has to reach row 0.
            for (var x = 0; x < dims.Width; x++) //mark top row as banned tiles
            {
                var y = 0; //top row
                if (x < raster[y].Length && raster[y][x] == ' ')
                {
                    bannedTiles.Enqueue((x, y)); //add to the queue
                    raster[y][x] = '¶';
                }
            }

            for (var x = 0; x < dims.Width; x++) //mark bottom row as banned tiles
            {
                var y = dims.Height - 1; //bottom row
                // Rows may be ragged, so each edge check first confirms that the column exists in
                // that row.
                if (x < raster[y].Length)
                
                if (raster[y][x] == ' ')
                {
                    bannedTiles.Enqueue((x, y)); //add to the queue
                    raster[y][x] = '¶';
                }
            }

            for (var y = 0; y < dims.Height; y++) //mark left tiles as banned
            {
                var x = 0; //left-most tile
                if (x < raster[y].Length)
                
                if (raster[y][x] == ' ')
                {
                    bannedTiles.Enqueue((x, y));
                    raster[y][x] = '¶';
                }
            }

            for (var y = 0; y < dims.Height; y++) //mark right tiles as banned
            {
                // The right edge is the widest row's last column, so shorter rows have no cell
                // there and are not seeded from the right.
                var x = dims.Width - 1; //right-most tile
                if (x < raster[y].Length)
                    
                    if (raster[y][x] == ' ')
                    {
                        bannedTiles.Enqueue((x, y));
                        raster[y][x] = '¶';
                    }
            }

            // Runs until the queue is empty. Every queued tile is already converted, so the
            // processing order doesn't change the final result.
            while (bannedTiles.Count != 0) //control loop
            {
                var xy = bannedTiles.Dequeue(); //get the next item & remove it from the queue
                // x can be -1 here; the length check passes and IsInbound then rejects it.
                var x = xy.x - 1; //0, -1 relative to the focus
                var y = xy.y;
                
                if (x < raster[y].Length)
                
                if (IsInbound(dims, x, y))
                {
                    if (raster[y][x] == ' ')
                    {
                        bannedTiles.Enqueue((x, y));
                        raster[y][x] = '¶';
                    }
                }

                x = xy.x + 1; //0, 1
                y = xy.y;
                
                // x can pass the end of a short row; the length check stops it before the row is
                // indexed.
                if (x < raster[y].Length)
                
                if (IsInbound(dims, x, y) && raster[y][x] == ' ')
                {
                    bannedTiles.Enqueue((x, y));
                    raster[y][x] = '¶';
                }

                x = xy.x;
                y = xy.y - 1; //0, -1 
                // Skipping y = 0 loses nothing because every top-row space was seeded already; it
                // also keeps y = -1 out of the index.
                if (y > 0)
                
                if (x < raster[y].Length)
                
                if (IsInbound(dims, x, y) && raster[y][x] == ' ')
                {
                    bannedTiles.Enqueue((x, y));
                    raster[y][x] = '¶';
                }

                x = xy.x;
                y = xy.y + 1; //1, 0 
                
                // Guards the row index before raster[y] is read, since y equals the row count
                // below the bottom row.
                if (y < raster.Length)
                
                if (x < raster[y].Length)
                
                if (IsInbound(dims, x, y))
                    if (raster[y][x] == ' ')
                    {
                        bannedTiles.Enqueue((x, y));
                        raster[y][x] = '¶';
                    }
                
            }

            // Joins the modified raster back into text, keeping ragged rows at their original
            // lengths.
            return GetSquare(raster);

        }
        /// <summary>
        /// Trims fully blank rows from the top and bottom and fully blank columns from the left and
        /// right, after right-padding every line to the longest. Example: "    ", " ab ", "    "
        /// gives a margin of 1 on each side and returns "ab". If nothing is blank, or every line is
        /// blank, the original input is returned rather than the padded copy.
        /// </summary>
        public static string CompactArt(string input)
        {
            //removes unnecessary whitespace from the given input ASCII art
            try
            {
                var lines = input.Split(Environment.NewLine);
                var BlankLinesTop = 0;
                var BlankLinesBottom = 0;
                var BlankLinesLeft = 0;
                var BlankLinesRight = 0;
                var height = lines.Length;
                var width = 0; //longest line
                foreach (var line in lines)
                    if (line.Length > width)
                        width = line.Length;
                // Padding makes every line exactly width long, so the column scans can index it[x]
                // on any line.
                for (var i = 0; i < height; i++) //pad each line to be equal lengths
                    lines[i] = lines[i].PadRight(width, ' ');

                for (var i = 0; i < height; i++)
                {
                    // IsNullOrWhiteSpace counts tabs and other whitespace as blank, not only
                    // spaces.
                    if (string.IsNullOrWhiteSpace(lines[i]))
                        BlankLinesTop++;
                    else
                        break;
                }

                // When all rows are blank it returns early, before the margin arithmetic could
                // leave nothing or a negative width.
                if (BlankLinesTop == height) return input;

                for (var i = height - 1; i >= 0; i--)
                {
                    if (string.IsNullOrWhiteSpace(lines[i]))
                        BlankLinesBottom++;
                    else
                        break;

                }

                //rotate the ASCII 90 degrees
                var line_X_flippage = "";
                for (var x = 0; x < width; x++)
                {
                    // Builds column x as a string with one character per line, so a blank column
                    // can be tested the same way as a blank row.
                    line_X_flippage = new string(lines.Select(it => it[x]).ToArray());
                    if (string.IsNullOrWhiteSpace(line_X_flippage))
                        BlankLinesLeft++;
                    else
                        break;

                }

                // Scans from the last column and stops at the first non-blank one. Because some
                // content exists, the left and right margins can't overlap.
                for (var x = width - 1; x >= 0; x--)
                {
                    line_X_flippage = new string(lines.Select(it => it[x]).ToArray());
                    if (string.IsNullOrWhiteSpace(line_X_flippage))
                        BlankLinesRight++;
                    else
                        break;
                }



                if (BlankLinesTop == 0 && BlankLinesBottom == 0 && BlankLinesLeft == 0 && BlankLinesRight == 0) return input;

                //assemble
                var ober = new List<string>();
                for (int i = BlankLinesTop; i < height - BlankLinesBottom; i++)
                {
                    string line = lines[i];
                    var LineX = line.PadRight(width, ' ');
                    // The kept width is the original width less both blank margins; in the
                    // example, 4 − 1 − 1 = 2.
                    var WriteProtectWidth = width - BlankLinesLeft - BlankLinesRight;
                    var valProt = LineX.Substring(BlankLinesLeft, WriteProtectWidth);
                    ober.Add(valProt);
                }
                return string.Join(Environment.NewLine, ober);

            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns true at the first cell equal to c. The column count comes from row 0 and is used
        /// for every row.
        /// </summary>
        public static bool HasAtLeastOne(char[][] charArray, char c)
        {
            var height = charArray.Length;
            var width = charArray[0].Length;
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    if (charArray[y][x] == c)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Every cell holds '\0', the default char; Crop leaves that value in cells it has no
        /// source for.
        /// </summary>
        public static char[][] GetEmpty2dCharArray(int width, int height)
        {
            var charArray = new char[height][];

            for (var y = 0; y < height; y++)
            {
                charArray[y] = new char[width];
            }

            return charArray;
        }

        /// <summary>
        /// Builds a rectangular grid of height rows, each holding width copies of fillChar; a zero
        /// size gives no rows or empty rows.
        /// </summary>
        public static char[][] GetFilled2dCharArray(int width, int height, char fillChar = ' ')
        {
            var charArray = new char[height][];

            for (var y = 0; y < height; y++)
            {
                charArray[y] = new char[width];
                for (int x = 0; x < width; x++)
                    charArray[y][x] = fillChar;
            }

            return charArray;
        }

        /// <summary>
        /// Puts borderChar on the first and last rows and columns and fillChar inside. When the
        /// border is '┼' or '╬', the matching linking pass then turns it into connected glyphs. A
        /// width or height of 1 or 2 leaves no interior.
        /// </summary>
        public static char[][] GetFilled2dCharArrayWithBorder(int width, int height, char fillChar = ' ', char borderChar = Globals.Uniques.LineChar)
        {
            var charArray = new char[height][];

            for (var y = 0; y < height; y++)
            {
                charArray[y] = new char[width];
                for (int x = 0; x < width; x++)
                {
                    if (x == 0 || x == width - 1 || y == 0 || y == height - 1)
                    {
                        charArray[y][x] = borderChar;
                    }
                    else
                    {
                        charArray[y][x] = fillChar;
                    }
                }
            }
            //link up line and pipe borders
            if (borderChar == '┼')
                LinkLines(charArray);
            else if (borderChar == '╬')
                LinkPipes(charArray);
            return charArray;

        }
        /// <summary>
        /// Rewrites each '╬' cell into the double-line glyph that matches which of its four
        /// neighbours are also '╬'. Example: on a 3×3 border, (0,0) has neighbours to the right and
        /// below and becomes '╔', and (1,0) has left and right neighbours and becomes '═'.
        /// </summary>
        public static void LinkPipes(char[][] workCharMap)
        {
            var filler = '╬';
            var height = workCharMap.Length;
            // Row 0's length is used as the width for every row, so the map is expected to be
            // rectangular.
            var width = workCharMap[0].Length;
            // Replacements are collected and applied only after the scan, so every neighbour test
            // sees the original '╬' cells. Writing in place would change a cell before its later
            // neighbours count it.
            var fixes = new List<MutableCharWatch>();
            for (var startY = 0; startY < height; startY++)
            {
                for (var startX = 0; startX < width; startX++)
                {
                    var dot = workCharMap[startY][startX];
                    if (dot == filler)
                    {
                        var left = IsInbound(width, height, startX - 1, startY) && workCharMap[startY][startX - 1] == filler;
                        var right = IsInbound(width, height, startX + 1, startY) && workCharMap[startY][startX + 1] == filler;
                        var up = IsInbound(width, height, startX, startY - 1) && workCharMap[startY - 1][startX] == filler;
                        var down = IsInbound(width, height, startX, startY + 1) && workCharMap[startY + 1][startX] == filler;
                        var tally = 0;
                        if (left) tally++;
                        if (right) tally++;
                        if (up) tally++;
                        if (down) tally++;
                        // With four neighbours the cell stays a cross.
                        if (tally == 4)
                        {
                            //cross
                            fixes.Add(new MutableCharWatch(startX, startY, filler));
                        }
                        else if (tally == 3)
                        {
                            if (up && down && left)
                                //left tee
                                fixes.Add(new MutableCharWatch(startX, startY, '╣'));
                            else if (up && down && right)
                                //right tee
                                fixes.Add(new MutableCharWatch(startX, startY, '╠'));
                            else if (up && left && right)
                                //up tee
                                fixes.Add(new MutableCharWatch(startX, startY, '╩'));
                            else if (down && left && right)
                                //down tee
                                fixes.Add(new MutableCharWatch(startX, startY, '╦'));
                        }
                        else if (tally == 2)
                        {
                            if (up && down)
                                //vertical
                                fixes.Add(new MutableCharWatch(startX, startY, '║'));
                            else if (left && right)
                                //horizontal
                                fixes.Add(new MutableCharWatch(startX, startY, '═'));
                            else if (up && left)
                                //bottom right
                                fixes.Add(new MutableCharWatch(startX, startY, '╝'));
                            else if (up && right)
                                //bottom left
                                fixes.Add(new MutableCharWatch(startX, startY, '╚'));
                            else if (down && left)
                                //top right
                                fixes.Add(new MutableCharWatch(startX, startY, '╗'));
                            else if (down && right)
                                //top left
                                fixes.Add(new MutableCharWatch(startX, startY, '╔'));
                        }
                        else if (tally == 1)
                        {
                            // With one neighbour the piece runs along that axis; for example, a
                            // cell with only a neighbour below becomes '║'. An isolated cell falls
                            // to the horizontal piece.
                            if (up || down) fixes.Add(new MutableCharWatch(startX, startY, '║'));
                            else if (left || right) fixes.Add(new MutableCharWatch(startX, startY, '═'));
                        }
                        else
                        {
                            //isolated
                            fixes.Add(new MutableCharWatch(startX, startY, '═'));
                        }
                    }
                }
            }

            //apply fixes
            foreach (var m in fixes)
                workCharMap[m.p.Y][m.p.X] = m.c;
        }

        /// <summary>
        /// Follows the same procedure as LinkPipes for '┼' cells and produces single-line box
        /// glyphs. For example, the top row of a 3×3 border becomes '┌', '─', '┐'.
        /// </summary>
        public static void LinkLines(char[][] workCharMap)
        {
            var filler = '┼';
            var height = workCharMap.Length;
            var width = workCharMap[0].Length;
            var fixes = new List<MutableCharWatch>();
            for (var startY = 0; startY < height; startY++)
            {
                for (var startX = 0; startX < width; startX++)
                {
                    var dot = workCharMap[startY][startX];
                    if (dot == filler)
                    {
                        var left = IsInbound(width, height, startX - 1, startY) && workCharMap[startY][startX - 1] == filler;
                        var right = IsInbound(width, height, startX + 1, startY) && workCharMap[startY][startX + 1] == filler;
                        var up = IsInbound(width, height, startX, startY - 1) && workCharMap[startY - 1][startX] == filler;
                        var down = IsInbound(width, height, startX, startY + 1) && workCharMap[startY + 1][startX] == filler;
                        var tally = 0;
                        if (left) tally++;
                        if (right) tally++;
                        if (up) tally++;
                        if (down) tally++;
                        if (tally == 4)
                        {
                            //cross
                            fixes.Add(new MutableCharWatch(startX, startY, filler));
                        }
                        else if (tally == 3)
                        {
                            if (up && down && left)
                                //left tee
                                fixes.Add(new MutableCharWatch(startX, startY, '┤'));
                            else if (up && down && right)
                                //right tee
                                fixes.Add(new MutableCharWatch(startX, startY, '├'));
                            else if (up && left && right)
                                //up tee
                                fixes.Add(new MutableCharWatch(startX, startY, '┴'));
                            else if (down && left && right)
                                //down tee
                                fixes.Add(new MutableCharWatch(startX, startY, '┬'));
                        }
                        else if (tally == 2)
                        {
                            if (up && down)
                                //vertical
                                fixes.Add(new MutableCharWatch(startX, startY, '│'));
                            else if (left && right)
                                //horizontal
                                fixes.Add(new MutableCharWatch(startX, startY, '─'));
                            else if (up && left)
                                //bottom right
                                fixes.Add(new MutableCharWatch(startX, startY, '┘'));
                            else if (up && right)
                                //bottom left
                                fixes.Add(new MutableCharWatch(startX, startY, '└'));
                            else if (down && left)
                                //top right
                                fixes.Add(new MutableCharWatch(startX, startY, '┐'));
                            else if (down && right)
                                //top left
                                fixes.Add(new MutableCharWatch(startX, startY, '┌'));
                        }
                        else if (tally == 1)
                        {
                            if (up || down) fixes.Add(new MutableCharWatch(startX, startY, '│'));
                            else if (left || right) fixes.Add(new MutableCharWatch(startX, startY, '─'));
                        }
                        else
                        {
                            //isolated
                            fixes.Add(new MutableCharWatch(startX, startY, '─'));
                        }
                    }
                }
            }

            //apply fixes
            foreach (var m in fixes)
                workCharMap[m.p.Y][m.p.X] = m.c;
        }

        /// <summary>
        /// Rewrites each '▲' cell into an arrow glyph chosen by which of its neighbours are '╬' or
        /// '┼'. Example: a spike with such a cell only above becomes '▼', one with cells to the
        /// left and right also becomes '▼', and one with none stays '▲'. Only spike cells are
        /// rewritten; the neighbouring line cells are left unchanged.
        /// </summary>
        public static void AlignSpikes(char[][] workCharMap)
        {
            var filler = '╬';
            var matchForSpike = '┼';
            var spikeChar = '▲';
            var height = workCharMap.Length;
            var width = workCharMap[0].Length;
            // Replacements are deferred as in LinkPipes, so every decision is based on the map as
            // it was before the pass.
            var fixes = new List<MutableCharWatch>();
            for (var startY = 0; startY < height; startY++)
            {
                for (var startX = 0; startX < width; startX++)
                {
                    var dot = workCharMap[startY][startX];
                    if (dot == spikeChar)
                    {
                        // A neighbour counts if it holds either the pipe or the line placeholder,
                        // so spikes align against both kinds of border.
                        var left = IsInbound(width, height, startX - 1, startY) && (workCharMap[startY][startX - 1] == filler || workCharMap[startY][startX - 1] == matchForSpike);
                        var right = IsInbound(width, height, startX + 1, startY) && (workCharMap[startY][startX + 1] == filler || workCharMap[startY][startX + 1] == matchForSpike);
                        var up = IsInbound(width, height, startX, startY - 1) && (workCharMap[startY - 1][startX] == filler || workCharMap[startY - 1][startX] == matchForSpike);
                        var down = IsInbound(width, height, startX, startY + 1) && (workCharMap[startY + 1][startX] == filler || workCharMap[startY + 1][startX] == matchForSpike);
                        var tally = 0;
                        if (left) tally++;
                        if (right) tally++;
                        if (up) tally++;
                        if (down) tally++;
                        if (tally == 4)
                        {
                            //cross
                            fixes.Add(new MutableCharWatch(startX, startY, spikeChar));
                        }
                        else if (tally == 3)
                        {
                            if (up && down && left)
                                //left spike
                                fixes.Add(new MutableCharWatch(startX, startY, '►'));
                            else if (up && down && right)
                                //right spike
                                fixes.Add(new MutableCharWatch(startX, startY, '◄'));
                            else if (up && left && right)
                                //up spike
                                fixes.Add(new MutableCharWatch(startX, startY, '▼'));
                            else if (down && left && right)
                                //down spike
                                fixes.Add(new MutableCharWatch(startX, startY, '▲'));
                        }
                        else if (tally == 2)
                        {
                            if (up && down)
                                //vertical
                                fixes.Add(new MutableCharWatch(startX, startY, '▲'));
                            else if (left && right)
                                //horizontal
                                fixes.Add(new MutableCharWatch(startX, startY, '▼'));
                            else if (up && left)
                                //bottom right
                                fixes.Add(new MutableCharWatch(startX, startY, '▼'));
                            else if (up && right)
                                //bottom left
                                fixes.Add(new MutableCharWatch(startX, startY, '▼'));
                            else if (down && left)
                                //top right
                                fixes.Add(new MutableCharWatch(startX, startY, '▲'));
                            else if (down && right)
                                //top left
                                fixes.Add(new MutableCharWatch(startX, startY, '▲'));
                        }
                        else if (tally == 1)
                        {
                            if (up) fixes.Add(new MutableCharWatch(startX, startY, '▼'));
                            else if (down) fixes.Add(new MutableCharWatch(startX, startY, '▲'));
                            else if (left) fixes.Add(new MutableCharWatch(startX, startY, '►'));
                            else if (right) fixes.Add(new MutableCharWatch(startX, startY, '◄'));
                        }
                        else
                        {
                            //isolated
                            fixes.Add(new MutableCharWatch(startX, startY, '▲'));
                        }
                    }
                }
            }

            //apply fixes
            foreach (var m in fixes)
                workCharMap[m.p.Y][m.p.X] = m.c;
        }
        /// <summary>
        /// Char-array form of GetFilledLine.
        /// </summary>
        public static char[] GetFilledLineChar(char c, int length) => GetFilledLine(c, length).ToCharArray();

        /// <summary>
        /// Builds a string of length copies of c; a length of zero gives an empty string.
        /// </summary>
        public static string GetFilledLine(char c, int length)
        {
            var lineChar = new char[length];
            for (var i = 0; i < length; i++)
            {
                lineChar[i] = c;
            }
            return new string(lineChar);
        }
        /// <summary>
        /// Turns each of the four corner cells into transparentChar only if it is a space, so drawn
        /// corners stay intact. The width comes from row 0, and there must be at least one row. On
        /// a 1×1 grid all four checks hit the same cell.
        /// </summary>
        public static void AddTransparentCorners(char[][] charArray, char transparentChar = '¶')
        {
            var height = charArray.Length;
            var width = charArray[0].Length;
            if (charArray[0][0] == ' ') charArray[0][0] = transparentChar;
            if (charArray[height - 1][0] == ' ') charArray[height - 1][0] = transparentChar;
            if (charArray[0][width - 1] == ' ') charArray[0][width - 1] = transparentChar;
            if (charArray[height - 1][width - 1] == ' ') charArray[height - 1][width - 1] = transparentChar;
        }

        /// <summary>
        /// Copies text onto the top-left of charArray, clipped to whichever is smaller in each
        /// direction. Characters equal to transparentChar are skipped, so those cells keep their
        /// existing content. For example, a three-line text on a two-row grid writes only its first
        /// two lines.
        /// </summary>
        public static void ApplyTransparentText(string text, char[][] charArray, char transparentChar = '¶')
        {
            var height = charArray.Length;
            var width = charArray[0].Length;
            var lines = text.Split(Environment.NewLine);
            // The row limit is the smaller of the grid height and the text's line count; the
            // column limit is set per line below.
            var HAugh = height;
            if (lines.Length < HAugh) HAugh = lines.Length;
            for (var y = 0; y < HAugh; y++)
            {
                var line = lines[y];
                var WAugh = width;
                if (line.Length < WAugh) WAugh = line.Length;
                for (var x = 0; x < WAugh; x++)
                {
                    char c = line[x];
                    if (c == transparentChar) continue;
                    charArray[y][x] = c;
                }
            }
        }

        /// <summary>
        /// Copies a width×height window of frame starting at (x,y). x and y may be negative or run
        /// past the frame, and any window cell with no source cell keeps '\0'.
        /// </summary>
        internal static char[][] Crop(string frame, int x, int y, int width, int height)
        {
            var end = GetEmpty2dCharArray(width, height);
            var p = Get2DCharArray(frame);
            for (var h2 = 0; h2 < height; h2++)
            {
                for (var w2 = 0; w2 < width; w2++)
                {
                    if (h2 < 0 || h2 >= end.Length || w2 < 0 || w2 >= end[h2].Length) continue;
                    // The source cell (x + w2, y + h2) is read only if that row exists and is long
                    // enough. For example, a window at x = -1 leaves column 0 of every row as
                    // '\0'.
                    if (h2 + y < 0 || h2 + y >= p.Length || w2 + x < 0 || w2 + x >= p[h2 + y].Length) continue;
                    end[h2][w2] = p[h2 + y][w2 + x];
                }
            }

            return end;
        }

        /// <summary>
        /// Swaps a character with its listed counterpart, such as '[' with ']' or '/' with '\\'.
        /// Every listed pair maps both ways, so applying this twice restores the input, and any
        /// unlisted character comes back unchanged.
        /// </summary>
        internal static char FlipChar(char c)
        {
            return c switch
            {
                '←' => '→',
                '→' => '←',
                '►' => '◄',
                '◄' => '►',
                '/' => '\\',
                '\\' => '/',
                '[' => ']',
                ']' => '[',
                'Γ' => 'π',
                'π' => 'Γ',
                '≥' => '≤',
                '≤' => '≥',
                'å' => 'ë',
                'ë' => 'å',
                'ê' => 'ä',
                'ä' => 'ê',
                'ü' => 'é',
                'é' => 'ü',
                'ç' => 'ï',
                'ï' => 'ç',
                'ì' => 'Ä',
                'Ä' => 'ì',
                'æ' => 'Æ',
                'Æ' => 'æ',
                'ö' => 'ÿ',
                'ÿ' => 'ö',
                'Ö' => 'û',
                'û' => 'Ö',
                'ù' => '¢',
                '¢' => 'ù',
                '¥' => '₧',
                '₧' => '¥',
                'í' => 'ó',
                'ó' => 'í',
                'ñ' => '¿',
                '¿' => 'ñ',
                '¬' => 'Ñ',
                'Ñ' => '¬',
                'º' => '½',
                '½' => 'º',
                '¡' => '«',
                '«' => '¡',
                '┤' => '├',
                '├' => '┤',
                '╡' => '╞',
                '╞' => '╡',
                '╢' => '╟',
                '╟' => '╢',
                '╠' => '╣',
                '╣' => '╠',
                '╖' => '╓',
                '╓' => '╖',
                '╕' => '╒',
                '╒' => '╕',
                '┐' => '┌',
                '┌' => '┐',
                '╗' => '╔',
                '╔' => '╗',
                '┘' => '└',
                '└' => '┘',
                'Ü' => 'ò',
                'ò' => 'Ü',
                '▐' => '▌',
                '▌' => '▐',
                _ => c
            };
        }
    }
}
