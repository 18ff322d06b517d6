/*
 * Advances a character-cell scene one tick and plots half-block lines onto a top layer.
 * UpdateScene adds a line while there are fewer than 25, calls UpdateLines, then FadeWorkLayer, so
 * fading acts on the state the update left. FadeWorkLayer lightens random cells and then passes
 * each line to LineProcedure2. DrawHalfBlockLine packs two pixel rows into each cell row by using
 * upper and lower half-block glyphs.
 */
using System;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static void FadeWorkLayer(ref CharLinesState state)
    {
        var raster = state.WorkLayer.GetRaster();
        var row = 0;
        while (row < state.WorkLayer.Height)
        {
            var column = 0;
            while (column < state.WorkLayer.Width)
            {
                // Next(100) yields 0 to 99, so values 0 through 69 fade the cell: a 70% chance per
                // cell per call. Higher rolls leave the cell unchanged.
                var roll = Globals.IntemporalRandom.Next(100);
                if (roll > 69)
                {
                    column += 1;
                    continue;
                }

                var current = raster[row][column];
                // Each fade steps one shade lighter: full, dark, medium, light, then space. Any
                // other character, space included, is written back as a space.
                var faded = ' ';
                switch (current)
                {
                    case '█':
                        faded = '▓';
                        break;
                    case '▓':
                        faded = '▒';
                        break;
                    case '▒':
                        faded = '░';
                        break;
                    case '░':
                        faded = ' ';
                        break;
                }

                state.WorkLayer.WriteChar(faded, column, row);
                column += 1;
            }

            row += 1;
        }

        // This runs after the fading loop, so LineProcedure2 sees the faded layer.
        for (var index = 0; index < state.lines.Count; index += 1)
        {
            LineProcedure2(state.lines[index], ref state);
        }
    }

    private static void UpdateScene(ref CharLinesState state)
    {
        // At most one line is added per call, so the count climbs to 25 over successive ticks.
        if (state.lines.Count < 25)
        {
            addLine(ref state);
        }

        UpdateLines(ref state);
        FadeWorkLayer(ref state);
    }

    private static void DrawHalfBlockLine(double x1, double y1, double x2, double y2, ref BattleFirmwareReasonableState state)
    {
        // Rounding makes every step a whole unit, so the exact equality test that ends the loop is
        // reached.
        x1 = Math.Round(x1);
        y1 = Math.Round(y1);
        x2 = Math.Round(x2);
        y2 = Math.Round(y2);
        var deltaX = Math.Abs(x2 - x1);
        var deltaY = Math.Abs(y2 - y1);
        int stepX;
        if (x1 < x2)
        {
            stepX = 1;
        }
        else
        {
            stepX = -1;
        }

        int stepY;
        if (y1 < y2)
        {
            stepY = 1;
        }
        else
        {
            stepY = -1;
        }

        double error = deltaX - deltaY;
        while (true)
        {
            var pixelX = Convert.ToInt32(x1);
            var pixelY = Convert.ToInt32(y1);
            // Two pixel rows share one cell row. Pixel y 5 gives cell row (5 - 1) / 2 = 2 and,
            // being odd, the lower half glyph; y 4 gives the same row with the upper half.
            var cellRow = (pixelY - pixelY % 2) / 2;
            var glyph = pixelY % 2 == 0 ? '▀' : '▄';
            {
                state.TopLayer.WriteChar(glyph, pixelX, cellRow);
                if (x1 == x2 && y1 == y2)
                {
                    return;
                }

                var doubledError = 2.0 * error;
                if (doubledError > -deltaY)
                {
                    error -= deltaY;
                    x1 += stepX;
                }

                // Reaching deltaX skips the y step. For (0,0) to (4,1) the plotted points are
                // (0,0), (1,0), (2,0), (3,1), (4,1).
                if (doubledError >= deltaX)
                {
                    continue;
                }

                error += deltaX;
                y1 += stepY;
            }
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class BattleFirmwareReasonableState
    {
        public StepBack.Rendering.CharLayer TopLayer;
        public StepBack.Rendering.CharLayer WorkLayer;
        public System.Collections.Generic.List<dynamic> lines;
        public int cw;
        public int ch;
    }
}
