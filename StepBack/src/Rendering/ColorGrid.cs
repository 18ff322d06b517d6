using System;
using System.IO;
using System.Text;
using StepBack.Game;

namespace StepBack.Rendering
{
    /// <summary>
    /// Background and foreground colour of every cell of the screen, in screen coordinates. The
    /// animation loop hands it with each frame to ConsoleRender when the render window set one,
    /// and otherwise writes the frame to the console with these colours.
    /// </summary>
    public static class ColorGrid
    {
        static ConsoleColor[][] gridBack;
        static ConsoleColor[][] gridFront;
        static (ConsoleColor[][], ConsoleColor[][])? nextBackup = null;
        static ConsoleColor[][] monoBack, monoFront;
        static readonly object gridLock = new object();

        /// <summary>
        /// Target that draws the frames; null writes them to the console.
        /// </summary>
        public static IConsoleRender ConsoleRender { get; set; } = null;
        public static bool ColorEnabled { get; set; } = true;
        public static bool ColorWorld { get; set; } = true;
        /// <summary>
        /// While set, colouring of the shared grid is ignored; work grids passed in are still
        /// coloured.
        /// </summary>
        public static bool FreezeColoring { get; set; } = false;
        public static bool DontRestoreColorsBeforeExit { get; set; } = false;

        static int Width => Globals.raster?.Width ?? GameEngine.resolutionX;
        static int Height => Globals.raster?.Height ?? GameEngine.resolutionY;

        public static void Init()
        {
            lock (gridLock)
            {
                gridBack = NewGrid(ConsoleColor.Black);
                gridFront = NewGrid(ConsoleColor.White);
                nextBackup = null;
            }
        }

        /// <summary>
        /// Every cell back to white on black.
        /// </summary>
        public static void Reset() => Init();

        static ConsoleColor[][] NewGrid(ConsoleColor color)
        {
            var grid = new ConsoleColor[Height][];
            for (int y = 0; y < grid.Length; y++)
            {
                grid[y] = new ConsoleColor[Width];
                Array.Fill(grid[y], color);
            }
            return grid;
        }

        static void EnsureInit()
        {
            if (gridBack == null) Init();
        }

        public static void ColorizeRegion(int x, int y, ConsoleColor? backColor, ConsoleColor? foreColor = null, ConsoleColor[][] workGridBack = null, ConsoleColor[][] workGridFront = null)
            => ColorizeRegion(x, y, 1, 1, backColor, foreColor, workGridBack, workGridFront);

        /// <summary>
        /// Colours size by height cells from (x, y); a null colour leaves that channel as it is.
        /// Cells outside the grid are skipped.
        /// </summary>
        public static void ColorizeRegion(int x, int y, int size, int height, ConsoleColor? backColor, ConsoleColor? foreColor, ConsoleColor[][] workGridBack = null, ConsoleColor[][] workGridFront = null)
        {
            bool shared = workGridBack == null && workGridFront == null;
            if (shared)
            {
                if (FreezeColoring) return;
                EnsureInit();
            }
            lock (gridLock)
            {
                var back = shared ? gridBack : workGridBack;
                var front = shared ? gridFront : workGridFront;
                for (int j = y; j < y + height; j++)
                {
                    for (int i = x; i < x + size; i++)
                    {
                        if (backColor.HasValue && back != null && IsInside(back, i, j)) back[j][i] = backColor.Value;
                        if (foreColor.HasValue && front != null && IsInside(front, i, j)) front[j][i] = foreColor.Value;
                    }
                }
            }
        }

        static bool IsInside(ConsoleColor[][] grid, int x, int y) => y >= 0 && y < grid.Length && x >= 0 && x < grid[y].Length;

        public static void ColorizeScreen(ConsoleColor backColor, ConsoleColor foreColor)
            => ColorizeRegion(0, 0, Width, Height, backColor, foreColor);

        /// <summary>
        /// A copy of the grid. With vtext, a backup taken by SetNextColorBackup is handed out
        /// instead, once.
        /// </summary>
        public static (ConsoleColor[][] back, ConsoleColor[][] front) GetColorBackup(bool vtext = true)
        {
            EnsureInit();
            lock (gridLock)
            {
                if (vtext && nextBackup.HasValue)
                {
                    var next = nextBackup.Value;
                    nextBackup = null;
                    return next;
                }
                return (Copy(gridBack), Copy(gridFront));
            }
        }

        /// <summary>
        /// Keeps the colours of now for the next GetColorBackup.
        /// </summary>
        public static void SetNextColorBackup()
        {
            var backup = GetColorBackup(false);
            lock (gridLock) nextBackup = backup;
        }

        static ConsoleColor[][] Copy(ConsoleColor[][] grid)
        {
            var copy = new ConsoleColor[grid.Length][];
            for (int y = 0; y < grid.Length; y++) copy[y] = (ConsoleColor[])grid[y].Clone();
            return copy;
        }

        /// <summary>
        /// Puts a backup back into the grid, cell by cell, as far as both reach.
        /// </summary>
        public static void ReloadFromBackup((ConsoleColor[][], ConsoleColor[][]) backup)
        {
            EnsureInit();
            lock (gridLock)
            {
                CopyInto(backup.Item1, gridBack);
                CopyInto(backup.Item2, gridFront);
            }
        }

        public static void RestoreColorSnapshot((ConsoleColor[][], ConsoleColor[][]) snapshot) => ReloadFromBackup(snapshot);

        static void CopyInto(ConsoleColor[][] from, ConsoleColor[][] to)
        {
            if (from == null) return;
            for (int y = 0; y < Math.Min(from.Length, to.Length); y++)
                Array.Copy(from[y], to[y], Math.Min(from[y].Length, to[y].Length));
        }

        /// <summary>
        /// Writes a backup to the session folder (color.bin), where LoadColorBackup reads it.
        /// </summary>
        public static void SaveColorBackup((ConsoleColor[][], ConsoleColor[][]) backup)
        {
            using (var writer = new BinaryWriter(File.Create(Path.Combine(Globals.sessionDir, "color.bin"))))
            {
                writer.Write(backup.Item1.Length);
                writer.Write(backup.Item1.Length > 0 ? backup.Item1[0].Length : 0);
                foreach (var grid in new[] { backup.Item1, backup.Item2 })
                    foreach (var row in grid)
                        foreach (var c in row) writer.Write((byte)c);
            }
        }

        /// <summary>
        /// Reads a file written by SaveColorBackup into the grid; a missing file changes nothing.
        /// </summary>
        public static void LoadColorBackup(string file)
        {
            if (!File.Exists(file)) return;
            using (var reader = new BinaryReader(File.OpenRead(file)))
            {
                int h = reader.ReadInt32(), w = reader.ReadInt32();
                var grids = new ConsoleColor[2][][];
                for (int g = 0; g < 2; g++)
                {
                    grids[g] = new ConsoleColor[h][];
                    for (int y = 0; y < h; y++)
                    {
                        grids[g][y] = new ConsoleColor[w];
                        for (int x = 0; x < w; x++) grids[g][y][x] = (ConsoleColor)reader.ReadByte();
                    }
                }
                ReloadFromBackup((grids[0], grids[1]));
            }
        }

        /// <summary>
        /// Shows one frame: through ConsoleRender when set, else on the console, in colour when
        /// ColorEnabled and plain otherwise.
        /// </summary>
        public static void WriteWithColor(char[][] raster, int h, int w)
        {
            EnsureInit();
            ConsoleColor[][] back, front;
            lock (gridLock)
            {
                back = gridBack;
                front = gridFront;
            }
            if (ConsoleRender != null)
            {
                // Without colour the window shows the frame white on black.
                if (!ColorEnabled)
                {
                    back = monoBack ??= NewGrid(ConsoleColor.Black);
                    front = monoFront ??= NewGrid(ConsoleColor.White);
                }
                ConsoleRender.WriteScreen(raster, w, h, back, front);
                ConsoleRender.Draw();
                return;
            }

            var sb = new StringBuilder();
            for (int y = 0; y < Math.Min(h, raster.Length); y++)
            {
                int rowWidth = Math.Min(w, raster[y].Length);
                if (!ColorEnabled)
                {
                    sb.Append(raster[y], 0, rowWidth).Append('\n');
                    continue;
                }
                int x = 0;
                while (x < rowWidth)
                {
                    // Runs of cells with the same colours are written in one go.
                    var b = y < back.Length && x < back[y].Length ? back[y][x] : ConsoleColor.Black;
                    var f = y < front.Length && x < front[y].Length ? front[y][x] : ConsoleColor.White;
                    int start = x;
                    while (x < rowWidth
                        && (y < back.Length && x < back[y].Length ? back[y][x] : ConsoleColor.Black) == b
                        && (y < front.Length && x < front[y].Length ? front[y][x] : ConsoleColor.White) == f) x++;
                    Console.BackgroundColor = b;
                    Console.ForegroundColor = f;
                    Console.Write(raster[y], start, x - start);
                }
                Console.ResetColor();
                Console.Write('\n');
            }
            if (sb.Length > 0) Console.Write(sb.ToString());
        }
    }
}
