/*
 * Builds looping ASCII background animations for battle and bonus scenes, each exposed as a
 * property whose getter returns a fresh Action<ScenePackage>. When invoked, an action adds one or
 * two CharLayers to the package's raster and then loops on the calling thread until
 * ActionFactory.CurrentBackground no longer equals the property's own name, so that string and the
 * property name must stay identical. Every loop paces itself on GameEngine.Frame, sleeping briefly
 * while the frame number is unchanged. Most effects age glyphs through one decay chain: shade
 * blocks, then F down to 0, then '¶'. The particle effects keep per-cell state in MutableCharWatch
 * lists and hand spawning and drawing to BulletPath, DrawBattleFirmwareNeutral and UpdateScene
 * through state variables passed by ref.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;

using static StepBack.Helpers.AsciiHelpers;
using static StepBack.Helpers.StaticExtensions;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        #region Battle
        /// <summary>
        /// Scatters shaded cells that now and then fire BulletPath and then fade down the decay
        /// chain, adding new cells at random as it runs.
        /// </summary>
        public Action<ScenePackage> BG_Battle_Unlucky
        {
            // Each read of the property builds a new delegate, and all state below is local to one
            // invocation, so restarting the background starts from a fresh set of cells.
            get => new(
            (ScenePackage pck) =>
            {
                CharLayer WorkLayer;
                WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();
                // Cells is the starting population; Life is the counter each seed carries, and it
                // is decremented only when the cell fires.
                int Cells = 10;
                int Life = 20;

                // pointWatch is the live cell list; spread stores a reference to the same list
                // together with the layer and the package, so BulletPath reaches them all through
                // one ref argument.
                var pointWatch = new List<MutableCharWatch>();
                var spread = new BulletSpreadState { pointWatch = pointWatch, WorkLayer = WorkLayer, pck = pck };
                for (int i = 0; i < Cells; i++)
                {
                    // Random.Next(n) returns 0 to n - 1, so seeds always land inside the raster.
                    int rRaster_x = Globals.IntemporalRandom.Next(pck.Raster.Width);
                    int rRaster_y = Globals.IntemporalRandom.Next(pck.Raster.Height);

                    Point rPoint = new Point(rRaster_x, rRaster_y);

                    pointWatch.Add(new MutableCharWatch(rPoint, '▓', Life));
                }
                // Draws the seeds once so they show before the first frame's update.
                foreach (MutableCharWatch item in pointWatch)
                {
                    WorkLayer.WriteChar(item.c, item.p);
                }

                // triggerCounter lets two passes run per engine frame: the pass that sees a new
                // frame resets it to 1, the next pass reaches 2 and still runs, and from 3 on the
                // loop sleeps 5 ms until the frame number changes.
                int triggerThreshold = 2;
                int triggerCounter = 0;
                long fpsCounter = GameEngine.Frame;
                // The loop ends only when another background is selected; the compared string must
                // match this property's name.
                while (ActionFactory.CurrentBackground == "BG_Battle_Unlucky")
                {
                    // The counter keeps rising while the loop sleeps, so the first pass of a new
                    // frame always finds it above the threshold and resets it.
                    triggerCounter++;
                    if (GameEngine.Frame == fpsCounter)
                    {
                        if (triggerCounter > triggerThreshold)
                        {
                            Thread.Sleep(5);
                            continue;
                        }
                    }
                    fpsCounter = GameEngine.Frame;

                    if (triggerCounter > triggerThreshold)
                        triggerCounter = 1;

                    // Next(100) yields 0 to 99, so odds > 80 covers 19 values: about a 19% chance
                    // per pass to seed one more cell.
                    int odds = Globals.IntemporalRandom.Next(100);
                    if (odds > 80)
                    {
                        int rRaster_x = Globals.IntemporalRandom.Next(pck.Raster.Width);
                        int rRaster_y = Globals.IntemporalRandom.Next(pck.Raster.Height);

                        Point rPoint = new Point(rRaster_x, rRaster_y);

                        pointWatch.Add(new MutableCharWatch(rPoint, '▓', Life));
                    }
                    // The grid is fetched once per pass and given to every BulletPath call in it.
                    char[][] grid = WorkLayer.GetRaster();

                    // Iterates a snapshot array because cells are removed from pointWatch inside
                    // the loop, which would break enumeration of the list itself; anything
                    // appended to pointWatch during the pass is first visited on the next one.
                    var pointWatchArray = pointWatch.ToArray();
                    for (int i = 0; i < pointWatchArray.Length; i++)
                    {
                        MutableCharWatch item = pointWatchArray[i];
                        // A cell whose life has run out is forced to the terminal '¶', so it is
                        // written once more and dropped below, whatever glyph it held.
                        if (item.life < 1)
                        {
                            item.c = '¶';
                        }
                        switch (item.c)
                        {
                            // A fresh '▓' fires with the same 19% chance per pass: it spends one
                            // life, passes the reduced life to BulletPath and turns '▒', which
                            // starts its fade.
                            case '▓':
                                odds = Globals.IntemporalRandom.Next(100);


                                if (odds > 80)
                                {
                                    item.life--;
                                    BulletPath(item, '▓', item.life, grid, ref spread);
                                    item.c = '▒';
                                }
                                break;
                            // Each later case moves one step down the chain; from '▒' a cell needs
                            // 18 passes to reach '¶', about nine frames at two passes per frame.
                            case '▒':
                                item.c = '░';
                                break;
                            case '░':
                                item.c = 'F';
                                break;
                            case 'F':
                                item.c = 'E';
                                break;
                            case 'E':
                                item.c = 'D';
                                break;
                            case 'D':
                                item.c = 'C';
                                break;
                            case 'C':
                                item.c = 'B';
                                break;
                            case 'B':
                                item.c = 'A';
                                break;
                            case 'A':
                                item.c = '9';
                                break;
                            case '9':
                                item.c = '8';
                                break;
                            case '8':
                                item.c = '7';
                                break;
                            case '7':
                                item.c = '6';
                                break;
                            case '6':
                                item.c = '5';
                                break;
                            case '5':
                                item.c = '4';
                                break;
                            case '4':
                                item.c = '3';
                                break;
                            case '3':
                                item.c = '2';
                                break;
                            case '2':
                                item.c = '1';
                                break;
                            case '1':
                                item.c = '0';
                                break;
                            case '0':
                                item.c = '¶';
                                break;

                            // Glyphs ':' through '@' match but are rewritten unchanged, so a cell
                            // holding one of them does not age.
                            case ':':
                                break;
                            case ';':
                                break;
                            case '<':
                                break;
                            case '=':
                                break;
                            case '>':
                                break;
                            case '?':
                                break;
                            case '@':
                                break;
                        }
                        // Every live cell is rewritten each pass, the final '¶' included, before
                        // it leaves the list.
                        WorkLayer.WriteChar(item.c, item.p);

                        if (item.c == '¶')
                            pointWatch.Remove(item);

                        
                        
                    }
                    
                    
                }
            }
            );
        }
        /// <summary>
        /// Redraws a striped wall layer and, once per cycle, runs PathFinding.GetPathLegacy as a
        /// task from the left edge to the right edge on the middle row, stamping the result on the
        /// transparent path layer and fading it down the decay chain.
        /// </summary>
        public Action<ScenePackage> BG_Battle_Reasonable
        {
            get => new(
            (ScenePackage pck) =>
            {
                try
                {
                    // walls is added first and path second; only the path layer is made
                    // transparent.
                    CharLayer walls = pck.Raster.AddNewLayer<CharLayer>();
                    CharLayer path = pck.Raster.AddNewLayer<CharLayer>();

                    path.SetTransparent();


                    int cw = path.Width;
                    int ch = path.Height;

                    // emptyCharArray is the grid handed to the path finder and also the content
                    // written to the path layer to blank it when no path comes back.
                    char[][] emptyCharArray = AsciiHelpers.GetFilled2dCharArray(cw, ch);

                    // Both endpoints sit on row ch / 2: for a height of 58 that is row 29, running
                    // from column 0 to column cw - 1.
                    Point start = new Point(0, ch / 2);
                    Point target = new Point(cw - 1, ch / 2);

                    // Shade blocks followed by spaces; the wall writer indexes this string
                    // cyclically through txOff.
                    string wall = "▓▒░       ";

                    int wallSize = wall.Length;
                    // triggerThreshold counts frames from 0 up to trefresh + 1 = 70 and then
                    // resets, so one cycle spans 71 frames; wall redraws, path fades and the
                    // search launch are all keyed to its value.
                    int trefresh = 69;
                    int txOff = 0;
                    int triggerThreshold = 0;
                    // Holds at most one in-flight search; null means none is running or its result
                    // has already been drawn.
                    Task<Point[]>? pathWatch = null;
                    long fpsCounter = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_Battle_Reasonable")
                    {
                        // Strictly one pass per engine frame: while the frame number is unchanged
                        // the loop sleeps 5 ms and polls again.
                        if (GameEngine.Frame == fpsCounter)
                        {
                            Thread.Sleep(5);
                            continue;
                        }
                        
                        fpsCounter = GameEngine.Frame;
                        if (pathWatch is not null)
                        {
                            // A finished search is drawn on the first frame that sees it complete
                            // and then cleared, so a new one can start at the end of a later
                            // cycle.
                            if (pathWatch.IsCompleted)
                            {
                                var result = pathWatch.Result;
                                if (result is null)
                                {
                                    // A null result blanks the path layer and writes an error text
                                    // in place of a path.
                                    path.WriteText(emptyCharArray);
                                    path.WriteText("PATH NULL ERROR");
                                }
                                else
                                {
                                    foreach (var item in result)
                                    {
                                        path.WriteChar('▓', item);
                                    }
                                }
                                pathWatch = null;
                            }
                        }

                        // On every even non-zero count (2, 4 ... 70) the whole wall layer is
                        // rewritten. txOff advances per cell and is never reset, so each redraw
                        // continues the pattern where the last one stopped, and the stripes shift
                        // unless cw * ch is a multiple of the pattern length.
                        if (triggerThreshold != 0 && triggerThreshold % 2 == 0)
                        {
                            for (int y = 0; y < ch; y++)
                            {
                                for (int x = 0; x < cw; x++)
                                {
                                    char cWall = wall[txOff % wallSize];
                                    walls.WriteChar(cWall, x, y);
                                    txOff++;
                                }
                            }
                        }

                        // At counts 20, 40 and 60 each path cell steps once down the chain, so a
                        // stamped '▓' needs 19 steps to reach '¶', spread over six or seven
                        // cycles.
                        if (triggerThreshold != 0 && triggerThreshold % 20 == 0)
                        {
                            var pathR = path.GetRaster();
                            for (int y = 0; y < ch; y++)
                            {
                                for (int x = 0; x < cw; x++)
                                {
                                    var t = pathR[y][x];
                                    switch (t)
                                    {
                                        case '▓':
                                            path.WriteChar('▒', x, y);
                                            break;
                                        case '▒':
                                            path.WriteChar('░', x, y);
                                            break;
                                        case '░':
                                            path.WriteChar('F', x, y);
                                            break;
                                        case 'F':
                                            path.WriteChar('E', x, y);
                                            break;
                                        case 'E':
                                            path.WriteChar('D', x, y);
                                            break;
                                        case 'D':
                                            path.WriteChar('C', x, y);
                                            break;
                                        case 'C':
                                            path.WriteChar('B', x, y);
                                            break;
                                        case 'B':
                                            path.WriteChar('A', x, y);
                                            break;
                                        case 'A':
                                            path.WriteChar('9', x, y);
                                            break;
                                        case '9':
                                            path.WriteChar('8', x, y);
                                            break;
                                        case '8':
                                            path.WriteChar('7', x, y);
                                            break;
                                        case '7':
                                            path.WriteChar('6', x, y);
                                            break;
                                        case '6':
                                            path.WriteChar('5', x, y);
                                            break;
                                        case '5':
                                            path.WriteChar('4', x, y);
                                            break;
                                        case '4':
                                            path.WriteChar('3', x, y);
                                            break;
                                        case '3':
                                            path.WriteChar('2', x, y);
                                            break;
                                        case '2':
                                            path.WriteChar('1', x, y);
                                            break;
                                        case '1':
                                            path.WriteChar('0', x, y);
                                            break;
                                        case '0':
                                            path.WriteChar('¶', x, y);
                                            break;
                                        // ':' through '@', '¶' and glyphs outside the chain are
                                        // left as they are.
                                        case ':':
                                            break;
                                        case ';':
                                            break;
                                        case '<':
                                            break;
                                        case '=':
                                            break;
                                        case '>':
                                            break;
                                        case '?':
                                            break;
                                        case '@':
                                            break;
                                    }
                                }
                            }
                        }
                        // At count 70 the counter resets without incrementing; if the previous
                        // search has not yet been consumed the loop blocks on it instead of
                        // starting another, which keeps a single search in flight.
                        if (triggerThreshold > trefresh)
                        {
                            triggerThreshold = 0;

                            if (pathWatch is not null)
                            {
                                //pause this round
                                pathWatch.Wait();
                            }
                            else
                            {
                                // The search works on emptyCharArray with the shared random source
                                // and the argument 50; its result is picked up by the completion
                                // check at the top of a later frame.
                                pathWatch = Task.Factory.StartNew(() => PathFinding.GetPathLegacy(emptyCharArray, start, target, Globals.IntemporalRandom, 50));
                            }
                        }
                        else
                        {
                            triggerThreshold++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception from any step ends this background: it is caught here, nothing
                    // is rethrown and the action returns.
                    object o = new();
                }
            }
            );
        }
        #endregion Battle
        #region Bonus
        /// <summary>
        /// Animates horizontal stripes that run in opposite directions on alternate rows,
        /// rebuilding a 120-column buffer from a cyclic pattern every other frame and writing it
        /// row by row to the walls layer.
        /// </summary>
        public Action<ScenePackage> BG_Bonus_GOLD
        {
            get => new(
            (ScenePackage pck) =>
            {
                try
                {
                    CharLayer walls = pck.Raster.AddNewLayer<CharLayer>();
                    CharLayer path = pck.Raster.AddNewLayer<CharLayer>();

                    path.SetTransparent();


                    int cw = path.Width;
                    int ch = path.Height;

                    char[][] emptyCharArray = AsciiHelpers.GetFilled2dCharArray(cw, ch);

                    // The buffer is fixed at 120 columns (im) whatever the layer width, with one
                    // row per layer row (iv).
                    int im = 120;
                    int iv = ch;

                    char[][] rasterClone = AsciiHelpers.GetFilled2dCharArray(120, ch);

                    Point start = new Point(0, ch / 2);
                    Point target = new Point(cw - 1, ch / 2);

                    string wall = "▓▒░       ";

                    int wallSize = wall.Length;
                    int txOff = 0;
                    int triggerThreshold = 0;
                    Task<Point[]>? pathWatch = null;
                    long fpsCounter = GameEngine.Frame;

                    while (ActionFactory.CurrentBackground == "BG_Bonus_GOLD")
                    {
                        // One pass per engine frame, polling every 16 ms while the frame number is
                        // unchanged.
                        if (GameEngine.Frame == fpsCounter)
                        {
                            Thread.Sleep(16);
                            continue;
                        }
                        else
                        {
                            fpsCounter = GameEngine.Frame;
                        }

                        // Draws on even counts, starting with the very first frame, so the stripes
                        // move every second frame.
                        if (triggerThreshold % 2 == 0)
                        {
                            //Draw step
                            for (int y = 0; y < iv; y++)
                            {
                                // Each cell takes the next pattern char; with a pattern length
                                // that divides 120, such as ten, every row starts on the same
                                // phase, which gives vertical stripes.
                                for (int x = 0; x < im; x++)
                                {
                                    char cWall = wall[txOff % wallSize];
                                    rasterClone[y][x] = cWall;
                                    txOff++;

                                }

                            }
                            // Rows 0, 2, 4 ... are reversed into a new array with '▓' blanked; odd
                            // rows are written straight from the buffer.
                            for (int i = 0; i < iv; i++)
                            {
                                var charA = rasterClone[i];

                                if (i % 2 == 0)
                                {
                                    charA = charA.AsEnumerable().Reverse().Select(it => it == '▓' ? ' ' : it).ToArray();
                                }
                                walls.WriteLine(charA, new Point(0, i));
                            }
                            // Across one draw txOff grows by 120 * ch + 1; for a ten-char pattern
                            // the 120 * ch part is whole repeats, so the net change is one column
                            // per draw: odd rows drift left and the reversed even rows drift
                            // right.
                            txOff++;
                        }
                        triggerThreshold++;
                    }
                }
                catch (Exception ex)
                {
                    object o = new();
                }
            }
            );
        }
        /// <summary>
        /// Uses the same scrolling-stripe scheme as BG_Bonus_GOLD with a different pattern, drawing
        /// every third frame and mirroring every third row.
        /// </summary>
        public Action<ScenePackage> BG_Bonus_Pachinko
        {
            get => new(
            (ScenePackage pck) =>
            {
                try
                {
                    CharLayer walls = pck.Raster.AddNewLayer<CharLayer>();
                    CharLayer path = pck.Raster.AddNewLayer<CharLayer>();

                    path.SetTransparent();


                    int cw = path.Width;
                    int ch = path.Height;

                    char[][] emptyCharArray = AsciiHelpers.GetFilled2dCharArray(cw, ch);

                    int im = 120;
                    int iv = ch;

                    char[][] rasterClone = AsciiHelpers.GetFilled2dCharArray(120, ch);

                    Point start = new Point(0, ch / 2);
                    Point target = new Point(cw - 1, ch / 2);

                    string wall = "  ░░▒▒░░▒▒";

                    int wallSize = wall.Length;
                    int txOff = 0;
                    int triggerThreshold = 0;
                    Task<Point[]>? pathWatch = null;
                    long fpsCounter = GameEngine.Frame;

                    while (ActionFactory.CurrentBackground == "BG_Bonus_Pachinko")
                    {
                        if (GameEngine.Frame == fpsCounter)
                        {
                            Thread.Sleep(16);
                            continue;
                        }
                        else
                        {
                            fpsCounter = GameEngine.Frame;
                        }

                        // Counts 0, 3, 6 ... draw, so the pattern moves one step per three frames.
                        if (triggerThreshold % 3 == 0)
                        {
                            //Draw step
                            for (int y = 0; y < iv; y++)
                            {
                                for (int x = 0; x < im; x++)
                                {
                                    char cWall = wall[txOff % wallSize];
                                    rasterClone[y][x] = cWall;
                                    txOff++;

                                }

                            }
                            for (int i = 0; i < iv; i++)
                            {
                                var charA = rasterClone[i];

                                // Rows 0, 3, 6 ... run mirrored and lose their '▒' cells; the
                                // other rows keep the full pattern and drift the opposite way.
                                if (i % 3 == 0)
                                {
                                    charA = charA.AsEnumerable().Reverse().Select(it => it == '▒' ? ' ' : it).ToArray();
                                }
                                walls.WriteLine(charA, new Point(0, i));
                            }
                            // The pattern here is ten chars long, so as in BG_Bonus_GOLD this
                            // extra increment shifts it by one column per draw.
                            txOff++;
                        }

                        triggerThreshold++;
                    }
                }
                catch (Exception ex)
                {
                    object o = new();
                }
            }
            );
        }
        /// <summary>
        /// Twinkling dots: every other frame each empty cell of the path layer may sprout a '.',
        /// which grows and then clears, and every frame the path raster is copied onto the walls
        /// layer.
        /// </summary>
        public Action<ScenePackage> BG_Bonus_Breakout
        {
            get => new(
            (ScenePackage pck) =>
            {
                try
                {
                    CharLayer walls = pck.Raster.AddNewLayer<CharLayer>();
                    CharLayer path = pck.Raster.AddNewLayer<CharLayer>();

                    path.SetTransparent();


                    int cw = path.Width;
                    int ch = path.Height;

                    int triggerThreshold = 0;
                    long fpsCounter = GameEngine.Frame;

                    while (ActionFactory.CurrentBackground == "BG_Bonus_Breakout")
                    {
                        if (GameEngine.Frame == fpsCounter)
                        {
                            Thread.Sleep(16);
                            continue;
                        }
                        else
                        {
                            fpsCounter = GameEngine.Frame;
                        }

                        // Runs on even counts only, so a dot lives three draws, six frames: '.'
                        // then '+' then '*' then blank.
                        if (triggerThreshold % 2 == 0)
                        {
                            var pathR = path.GetRaster();
                            for (int y = 0; y < path.Height; y++)
                            {
                                for (int x = 0; x < path.Width; x++)
                                {
                                    var t = pathR[y][x];
                                    switch (t)
                                    {
                                        case '*':
                                            path.WriteChar(' ', x, y);
                                            break;
                                        case '+':
                                            path.WriteChar('*', x, y);
                                            break;
                                        case '.':
                                            path.WriteChar('+', x, y);
                                            break;
                                        // '¶' and ' ' both count as empty; Next(100) < 3 gives a
                                        // 3-in-100 chance per empty cell per draw.
                                        case '¶':
                                        case ' ':
                                            int odds = Globals.IntemporalRandom.Next(100);
                                            if (odds < 3)
                                                path.WriteChar('.', x, y);
                                            break;
                                        case ',':
                                            break;
                                        case '-':
                                            break;
                                    }
                                }
                            }
                        }


                        // Copies the whole path raster onto walls from the origin every frame,
                        // including frames on which the path layer did not change.
                        walls.WriteText(path.GetRaster(), new Point(0, 0));
                        triggerThreshold++;
                    }
                }
                catch (Exception ex)
                {
                    object o = new();
                }
            }
            );
        }
        /// <summary>
        /// Stacks two effects: on the transparent walls layer, heads dropped at the top fall row by
        /// row leaving fading trails; on the paths layer, a double-height row queue scrolls up one
        /// row per frame, and diamond glyphs are written into its hidden lower half so they rise
        /// into view.
        /// </summary>
        public Action<ScenePackage> BG_Bonus_Slots
        {
            get => new(
            (ScenePackage pck) =>
            {
                try
                {
                    // paths is added before walls, and walls is the one made transparent.
                    CharLayer paths = pck.Raster.AddNewLayer<CharLayer>();
                    CharLayer walls = pck.Raster.AddNewLayer<CharLayer>();
                    walls.SetTransparent();

                    int cw = walls.Width;
                    int ch = walls.Height;

                    // With factor 2 the queue holds twice the visible height: rows 0 to ch - 1 are
                    // shown and rows ch to 2ch - 1 are a staging area for new glyphs.
                    int factor = 2;
                    var rasterP = AsciiHelpers.GetFilled2dCharArray(cw, ch * factor);
                    // The queue is filled from rasterP's rows; the initializer body adds nothing.
                    Queue<char[]> queueR = new(rasterP)
                    {

                    };

                    Point start = new Point(0, ch / 2);
                    Point target = new Point(cw - 1, ch / 2);
                    Glyph gly1 = new Glyph("DIAMOND");
                    Glyph gly2 = new Glyph("DIAMOND_BIG");
                    Glyph gly3 = new Glyph("DIAMOND_LARGE");
                    Glyph gly4 = new Glyph("DIAMOND_TALL");


                    // triggerCounter runs from 0 to 13 and resets on the pass after it exceeds 12,
                    // so a glyph is dropped once every 14 frames.
                    int triggerThreshold = 12;
                    int triggerCounter = 0;
                    long fpsCounter = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_Bonus_Slots")
                    {
                        // One pass per engine frame, polling every 5 ms while the frame number is
                        // unchanged.
                        if (GameEngine.Frame == fpsCounter)
                        {
                            Thread.Sleep(5);
                            continue;
                        }
                        fpsCounter = GameEngine.Frame;

                        // wh is edited in place during the scan and written back to walls after
                        // it.
                        var wh = walls.GetRaster();

                        // Scanning from the bottom row up means a head moved into row y + 1 lands
                        // in a row already scanned this pass, so it advances one row per frame
                        // instead of racing to the bottom.
                        for (int y = ch - 1; y >= 0; y--)
                        {
                            for (int x = 0; x < cw; x++)
                            {
                                var t = wh[y][x];
                                switch (t)
                                {
                                    // A head becomes a '▓' trail and, unless on the bottom row,
                                    // reappears one row down: odds 0 to 39 step left, 40 to 60 go
                                    // straight, 61 to 99 step right (about 40%, 21%, 39%); a step
                                    // that would leave the grid goes straight down instead.
                                    case '█':
                                        wh[y][x] = '▓';
                                        if (y + 1 < ch)
                                        {
                                            int roffPos = 0;
                                            int odds = Globals.IntemporalRandom.Next(100);
                                            if (odds < 40)
                                            {
                                                roffPos = -1;
                                            }
                                            else if (odds > 60)
                                            {
                                                roffPos = 1;
                                            }
                                            if (x + roffPos < 0 || (x + roffPos) >= cw)
                                                roffPos = 0;
                                            wh[y + 1][x + roffPos] = '█';
                                        }
                                        break;
                                    // Trail cells fade one step per frame: '▒', '░', F down to 0,
                                    // then '¶'.
                                    case '▓':
                                        wh[y][x] = '▒';
                                        break;
                                    case '▒':
                                        wh[y][x] = '░';
                                        break;
                                    case '░':
                                        wh[y][x] = 'F';
                                        break;
                                    case 'F':
                                        wh[y][x] = 'E';
                                        break;
                                    case 'E':
                                        wh[y][x] = 'D';
                                        break;
                                    case 'D':
                                        wh[y][x] = 'C';
                                        break;
                                    case 'C':
                                        wh[y][x] = 'B';
                                        break;
                                    case 'B':
                                        wh[y][x] = 'A';
                                        break;
                                    case 'A':
                                        wh[y][x] = '9';
                                        break;
                                    case '9':
                                        wh[y][x] = '8';
                                        break;
                                    case '8':
                                        wh[y][x] = '7';
                                        break;
                                    case '7':
                                        wh[y][x] = '6';
                                        break;
                                    case '6':
                                        wh[y][x] = '5';
                                        break;
                                    case '5':
                                        wh[y][x] = '4';
                                        break;
                                    case '4':
                                        wh[y][x] = '3';
                                        break;
                                    case '3':
                                        wh[y][x] = '2';
                                        break;
                                    case '2':
                                        wh[y][x] = '1';
                                        break;
                                    case '1':
                                        wh[y][x] = '0';
                                        break;
                                    case '0':
                                        wh[y][x] = '¶';
                                        break;

                                    case ':':
                                        break;
                                    case ';':
                                        break;
                                    case '<':
                                        break;
                                    case '=':
                                        break;
                                    case '>':
                                        break;
                                    case '?':
                                        break;
                                    case '@':
                                        break;
                                }
                            }
                        }
                        // A new head appears in a random top-row column whenever the engine frame
                        // number is a multiple of 3; it first moves during the next frame's scan.
                        if (fpsCounter % 3 == 0)
                        {
                            int xpos = Globals.IntemporalRandom.Next(cw);
                            wh[0][xpos] = '█';
                        }
                        walls.WriteText(wh);
                        // Drops the top row and appends a row of cw spaces, scrolling the queue up
                        // by one while its length stays 2 * ch.
                        queueR.Dequeue();
                        var newArr = new char[cw];
                        for (int x = 0; x < cw; x++)
                        {
                            newArr[x] = ' ';
                        }
                        queueR.Enqueue(newArr);

                        // Queue<T>.ToArray copies row references, so qArr rows are the same arrays
                        // the queue holds; only the first ch rows are sent to the paths layer.
                        var qArr = queueR.ToArray();
                        var qArrFin = new char[ch][];
                        for (int i = 0; i < ch; i++)
                        {
                            qArrFin[i] = qArr[i];
                        }

                        paths.WriteText(qArrFin);

                        if (triggerCounter > triggerThreshold)
                        {
                            triggerCounter = 0;
                            // Next(20) yields 0 to 19, split into four bands of five, so each
                            // diamond glyph is picked with a 1-in-4 chance.
                            int odds = Globals.IntemporalRandom.Next(20);
                            Glyph glyph;

                            if (odds < 5) glyph = gly1;
                            else if (odds >= 5 && odds < 10) glyph = gly2;
                            else if (odds >= 10 && odds < 15) glyph = gly3;
                            else glyph = gly4;

                            var glyphRows = glyph.charArrays;
                            var glyphSize = glyph.size;
                            // Centres the glyph on a random column: for a width of 7 and a pick of
                            // 10, xtrOff is 7 and columns 7 to 13 are written.
                            int xtrOff = Globals.IntemporalRandom.Next(cw) - glyphSize.Width / 2;
                            for (int y = 0; y < glyphSize.Height; y++)
                            {
                                for (int x = 0; x < glyphSize.Width; x++)
                                {
                                    // With CorruptionProtection set, cells that size promises but
                                    // charArrays lacks are skipped instead of indexed; a missing
                                    // row breaks only the inner loop, and every later row breaks
                                    // the same way.
                                    if (Globals.Flags.CorruptionProtection)
                                    {
                                        if (y >= glyphRows.Length)
                                            break;

                                        var hline = glyphRows[y];
                                        if (x >= hline.Length)
                                            break;
                                    }
                                    // Columns outside the grid wrap to the other side: with cw
                                    // 119, an offset of -2 writes column 117 and 120 writes column
                                    // 1. Rows are offset by ch into the hidden half, so a glyph
                                    // must be no taller than ch.
                                    if (xtrOff + x < 0)
                                    {
                                        qArr[ch + y][(xtrOff + x) + cw] = glyphRows[y][x];
                                        continue;
                                    }
                                    else if (xtrOff + x >= cw)
                                    {
                                        qArr[ch + y][(xtrOff + x) - cw] = glyphRows[y][x];
                                        continue;
                                    }
                                    else
                                    {
                                        qArr[ch + y][xtrOff + x] = glyphRows[y][x];
                                        continue;
                                    }

                                }

                            }
                            // Rebuilding from qArr keeps the same rows in the same order, now
                            // carrying the glyph; its top row becomes visible on the next frame's
                            // scroll and the rest follows one row per frame.
                            queueR = new(qArr);
                        }
                        else
                        {
                            triggerCounter++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    object o = new object();
                }
            }
            );
        }

        /// <summary>
        /// A denser particle field: half-block seeds turn '▓', fire BulletPath with a 69% chance
        /// per pass and fade quickly, while maintenance passes refill the list to 69 cells and trim
        /// it back to 840.
        /// </summary>
        public Action<ScenePackage> BG_Battle_FirmwareCareless
        {
            get => new(
            (ScenePackage pck) =>
            {
                CharLayer WorkLayer;
                WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();
                // maxCells is the ceiling maintenance trims to, cells the floor it refills to, and
                // Life the starting counter of every cell.
                int maxCells = 840;
                int cells = 69;
                int Life = 138;

                var pointWatch = new List<MutableCharWatch>();
                var spread = new BulletSpreadState { pointWatch = pointWatch, WorkLayer = WorkLayer, pck = pck };
                for (int i = 0; i < cells; i++)
                {
                    int rRaster_x = Globals.IntemporalRandom.Next(pck.Raster.Width);
                    int rRaster_y = Globals.IntemporalRandom.Next(pck.Raster.Height);

                    Point rPoint = new Point(rRaster_x, rRaster_y);

                    pointWatch.Add(new MutableCharWatch(rPoint, "▀▄".PickOne(), Life));
                }
                foreach (MutableCharWatch item in pointWatch)
                {
                    WorkLayer.WriteChar(item.c, item.p);
                }

                // Same pacing as BG_Battle_Unlucky: two update passes per engine frame.
                int triggerThreshold = 2;
                int triggerCounter = 0;
                int replacedChars = 0;
                long fpsCounter = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_Battle_FirmwareCareless")
                {
                    triggerCounter++;
                    if (GameEngine.Frame == fpsCounter)
                    {
                        if (triggerCounter > triggerThreshold)
                        {
                            Thread.Sleep(5);
                            continue;
                        }
                    }
                    fpsCounter = GameEngine.Frame;

                    if (triggerCounter > triggerThreshold)
                        triggerCounter = 1;

                    // replacedChars alternates between 1 and 0, so the trim and refill block runs
                    // on every other admitted pass, about once per frame.
                    if (replacedChars > 0)
                    {
                        replacedChars--;

                        // New cells are appended at the end, so trimming from the front removes
                        // the oldest first, blanking each removed cell's position.
                        while (pointWatch.Count > maxCells)
                        {
                            var toRemove = pointWatch.FirstOrDefault();
                            if (toRemove is not null)
                            {
                                pointWatch.Remove(toRemove);
                                WorkLayer.WriteChar(' ', toRemove.p);
                            }
                        }
                        // Tops the list up with random half-block seeds until it holds at least 69
                        // cells.
                        while (pointWatch.Count < cells)
                        {
                            int rRaster_x = Globals.IntemporalRandom.Next(pck.Raster.Width);
                            int rRaster_y = Globals.IntemporalRandom.Next(pck.Raster.Height);

                            Point rPoint = new Point(rRaster_x, rRaster_y);
                            pointWatch.Add(new MutableCharWatch(rPoint, "▀▄".PickOne(), Life));
                        }
                    }
                    else
                        replacedChars = 1;

                    int odds = Globals.IntemporalRandom.Next(100);
                    // A 19% chance per pass to add one cell, but only while fewer than maxCells -
                    // 420, that is 420, cells are live.
                    if (odds > 80)
                    {
                        int rRaster_x = Globals.IntemporalRandom.Next(pck.Raster.Width);
                        int rRaster_y = Globals.IntemporalRandom.Next(pck.Raster.Height);

                        Point rPoint = new Point(rRaster_x, rRaster_y);
                        if (pointWatch.Count < (maxCells - 420))
                            pointWatch.Add(new MutableCharWatch(rPoint, "▀▄".PickOne(), Life));
                    }
                    char[][] grid = WorkLayer.GetRaster();

                    var pointWatchArray = pointWatch.ToArray();
                    for (int i = 0; i < pointWatchArray.Length; i++)
                    {
                        MutableCharWatch item = pointWatchArray[i];
                        if (item.life < 1)
                        {
                            item.c = '¶';
                        }
                        // odds is drawn per cell before the switch, so each '▓' decides on its
                        // own: values 0 to 68 fire, 69 in 100.
                        odds = Globals.IntemporalRandom.Next(100);
                        switch (item.c)
                        {
                            case '▓':
                                if (odds < 69)
                                {
                                    item.life--;
                                    BulletPath(item, "▀▄".PickOne(), item.life, grid, ref spread);
                                    item.c = '▒';
                                }
                                break;
                            // A half-block seed spends one pass becoming '▓' before it can fire.
                            case '▀':
                                item.c = '▓';
                                break;
                            case '▄':
                                item.c = '▓';
                                break;
                            // After firing a cell shows '▒', then '░', then blank, and turns '¶'
                            // on the third pass, when it is written and removed.
                            case '▒':
                                item.c = '░';
                                break;
                            case '░':
                                item.c = ' ';
                                break;
                            case ' ':
                                item.c = '¶';
                                break;
                        }
                        WorkLayer.WriteChar(item.c, item.p);

                        if (item.c == '¶')
                            pointWatch.Remove(item);
                    }


                }
            }
            );
        }
        /// <summary>
        /// Drives DrawBattleFirmwareNeutral over a fixed area with a glyph set and trail char
        /// chosen once per run; the drawing and the pixels list are handled by that helper through
        /// the state variable.
        /// </summary>
        public Action<ScenePackage> BG_Battle_FirmwareNeutral
        {
            get => new(
            (ScenePackage pck) =>
            {
                CharLayer WorkLayer;
                WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();

                // The area is fixed at 119 by 58 rather than read from the layer.
                var cw = 119;
                var ch = 58;

                bool triggerState = true;
                var pixels = new List<object>();

                // One of three glyph sets is picked for the whole run.
                var combo = new[]
                {
                    "█▓▓■▀▄",
                    "*.¨:~¤°♦",
                    "≡═=¯-_┴┬┼─"
                }.PickOne();

                char trail = "·∙~`,".PickOne();
                var neutral = new BattleFirmwareNeutralState { cw = cw, ch = ch, combo = combo, WorkLayer = WorkLayer, trail = trail, pixels = pixels };
                // 69 warm-up calls, with the second argument true, run before the first frame.
                for (int i = 0; i < 69; i++)
                {
                    DrawBattleFirmwareNeutral(ref neutral, true);
                }

                // The counter admits two passes per engine frame, as in BG_Battle_Unlucky.
                int triggerThreshold = 2;
                int triggerCounter = 0;
                long fpsCounter = GameEngine.Frame;

                while (ActionFactory.CurrentBackground == "BG_Battle_FirmwareNeutral")
                {
                    triggerCounter++;
                    if (GameEngine.Frame == fpsCounter)
                    {
                        if (triggerCounter > triggerThreshold)
                        {
                            Thread.Sleep(5);
                            continue;
                        }
                    }
                    fpsCounter = GameEngine.Frame;

                    // triggerState flips on each admitted pass and skips drawing when it turns
                    // true, so the frame-change pass draws and the second pass is skipped: about
                    // one draw per frame. A skipped pass also skips the counter reset below.
                    triggerState = !triggerState;

                    if (triggerState)
                    {
                        continue;
                    }
                    if (triggerCounter > triggerThreshold)
                        triggerCounter = 1;

                    // Passed by ref so the helper's changes to the state variable carry over to
                    // the next frame.
                    DrawBattleFirmwareNeutral(ref neutral);


                }
            }
            );
        }
        /// <summary>
        /// Uses the same pacing as BG_Battle_FirmwareNeutral to drive UpdateScene over a fixed area
        /// with the four shade blocks as line glyphs; with no warm-up, the first lines come from
        /// the first update.
        /// </summary>
        public Action<ScenePackage> BG_Battle_FirmwareWishful
        {
            get => new(
            (ScenePackage pck) =>
            {
                CharLayer WorkLayer;
                WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                WorkLayer.SetTransparent();

                var cw = 119;
                var ch = 58;

                bool triggerState = true;
                var lines = new List<object>();

                string linechars = "█▓▒░";
                // width and height are set to the same 119 by 58 values as cw and ch.
                var wishful = new CharLinesState { width = cw, height = ch, lines = lines, WorkLayer = WorkLayer, linechars = linechars, cw = cw, ch = ch };

                int triggerThreshold = 2;
                int triggerCounter = 0;
                long fpsCounter = GameEngine.Frame;

                while (ActionFactory.CurrentBackground == "BG_Battle_FirmwareWishful")
                {
                    triggerCounter++;
                    if (GameEngine.Frame == fpsCounter)
                    {
                        if (triggerCounter > triggerThreshold)
                        {
                            Thread.Sleep(5);
                            continue;
                        }
                    }
                    fpsCounter = GameEngine.Frame;

                    triggerState = !triggerState;

                    if (triggerState)
                    {
                        continue;
                    }
                    if (triggerCounter > triggerThreshold)
                        triggerCounter = 1;

                    // Passed by ref so the lines list and any other state UpdateScene changes
                    // persist between frames.
                    UpdateScene(ref wishful);


                }
            }
            );
        }
        #endregion Bonus
    }
}
