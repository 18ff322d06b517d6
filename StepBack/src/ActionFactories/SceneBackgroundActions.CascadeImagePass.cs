
/*
 * Advances one frame of a background effect in which moving lines leave fading trails. The work
 * layer's characters fade through a shade ramp and drip down into blank cells, and shade is seeded
 * under the previous frame's half-block strokes on the top layer. Only then is the top layer
 * cleared and the lines redrawn, so the trail lags one frame behind the lines.
 */
namespace StepBack.ActionFactories;
internal partial class SceneBackgroundActions
{
    static void CascadeImagePass(ref BattleFirmwareReasonableState a)
    {
        var data = a.TopLayer.GetRaster();
        var dataE = a.WorkLayer.GetRaster();

        for (var y = 0; y < a.WorkLayer.Height; y++)
        {
            for (var x = 0; x < a.WorkLayer.Width; x++)
            {
                // Each half-block stroke on the top layer leaves a '▓' one row lower in the work
                // layer, so the trail starts just beneath the line.
                switch (data[y][x])
                {
                    case '▀':
                    case '▄':
                        a.WorkLayer.WriteChar('▓', x, y + 1);
                        break;
                }
                char current = dataE[y][x];
                // Each pass lightens a cell one step, '▀'/'▄' → '▓' → '▒' → '░' → ' ', and any
                // character outside the ramp becomes '¶'.
                char replace = '¶';
                switch (current)
                {
                    case '▀':
                    case '▄':
                        replace = '▓';
                        break;
                    case '▓':
                        replace = '▒';
                        break;
                    case '▒':
                        replace = '░';
                        break;
                    case '░':
                        replace = ' ';
                        break;
                }

                // The bottom row has no row below it and is skipped. Where the cell below is
                // blank, the unfaded character drops one row, and the blank written at y is then
                // overwritten by replace.
                if (y != a.WorkLayer.Height - 1)
                {
                    char nextChar = dataE[y + 1][x];
                    if (nextChar == ' ')
                    {
                        a.WorkLayer.WriteChar(current, x, y + 1);
                        a.WorkLayer.WriteChar(' ', x, y);
                    }
                }
                a.WorkLayer.WriteChar(replace, x, y);
            }
        }

                bool S = true;
                a.TopLayer.ResetLayer(-1, -1);

                // prev starts at the first point's position before that point moves, so the first
                // segment traces the point's own step. Later segments join consecutive moved
                // points.
                for (var i = 0; i < a.lines.Count; i++)
                {
                    dynamic prevX = null;
                    dynamic prevY = null;
                    if (S)
                    {
                        prevX = a.lines[i][0].x;
                        prevY = a.lines[i][0].y;
                    }

                    for (int j = 0; j < a.lines[i].Count; j++)
                    {
                        dynamic nextX = null;
                        dynamic nextY = null;
                        if (S)
                        {
                            a.lines[i][j].x += a.lines[i][j].dx;
                            a.lines[i][j].y += a.lines[i][j].dy;
                            nextX = a.lines[i][j].x;
                            nextY = a.lines[i][j].y;
                        }

                        double x1 = prevX;
                        double y1 = prevY;
                        double x2 = nextX;
                        double y2 = nextY;
                        DrawHalfBlockLine(x1, y1, x2, y2, ref a);

                        if (S)
                        {
                            prevX = nextX;
                            prevY = nextY;

                            // A point past 0 or the canvas extent keeps its overshoot this frame
                            // but has its velocity reversed, e.g. x=cw+0.5 with dx=1 gets dx=-1
                            // and heads back next frame.
                            if (a.lines[i][j].x < 0 || a.lines[i][j].x > a.cw)
                            {
                                a.lines[i][j].dx = -a.lines[i][j].dx;
                            }

                            if (a.lines[i][j].y < 0 || a.lines[i][j].y > a.ch)
                            {
                                a.lines[i][j].dy = -a.lines[i][j].dy;
                            }
                        }
                    }
                }
    }
}
