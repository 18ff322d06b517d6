/*
 * Four scene transitions are built here as properties of SceneTransitionActions, each returning an
 * Action<ScenePackage>: a loading screen that runs an Action payload on a background task, a
 * directional slide between two screen grids, a typed message box, and a plain action runner. The
 * three animated ones draw on layers they add to pck.Raster and advance only when GameEngine.Frame
 * changes. Their loops keep running only while ActionFactory.CurrentTransition holds the handler's
 * own name, so changing that value ends them early. Exceptions inside each try block go to
 * ErrorLogic.Throw, and every handler clears CurrentTransition only if it still holds its own
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StepBack;
using StepBack.Game;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;
using StepBack.Helpers;
using StepBack.Models;

namespace StepBack.ActionFactories
{
    internal partial class SceneTransitionActions
    {
        /// <summary>
        /// Shows the current screen with a centered LOADING glyph while the Action in ctx_payload
        /// runs on a background task. Meanwhile the screen's rows are rotated and grayed out in
        /// random order. The loop exits once every queued row entry is used and the task has
        /// finished, and then the next context transition is scheduled.
        /// </summary>
        public Action<ScenePackage> TR_LoadSurface
        {
            get
            {
                return (pck) => {
                    try
                    {
                        // Create a "temp" layer of just the UI with nothing in it.
                        // The UI will keep getting drawn over this specific layer.
                        var currentGrid = Globals.raster.GetRaster();
                        // Both flags are locals captured by the task lambda and by the draw loop.
                        // The task sets finalizing as soon as the payload returns and sets
                        // loadDone only after its screenshot and sound steps. The loop reads them
                        // to stop graying rows and to decide when it may exit.
                        bool loadDone = false;
                        bool finalizing = false;

                        // First thing that happens is it loads the UI in solid.
                        var tempLayer = pck.Raster.AddNewLayer<CharLayer>();
                        // tempLayer gets the screen copy now and is rewritten with the rotated
                        // rows on every draw cycle below.
                        tempLayer.WriteText(currentGrid, new Point(0, 0));

                        // Create an empty transparent "surface" layer.
                        var scrambleLayer = pck.Raster.AddNewLayer<CharLayer>();
                        scrambleLayer.SetTransparent();

                        // topLayer holds only the centered glyphs: LOADING now, with UI_LOADED
                        // drawn over it by the task once the payload finishes.
                        CharLayer topLayer = pck.Raster.AddNewLayer<CharLayer>();
                        topLayer.SetTransparent();

                        int w = pck.Raster.Width;
                        int h = pck.Raster.Height;
                        
                        // Load the LOADING graphic.
                        var _surf = new Glyph("UI_LOADING");

                        // Draw the LOADING graphic on the top layer, somewhere in the middle of the screen.
                        int cw = w / 2 - _surf.size.Width / 2;
                        // The centering uses integer division: with h = 30 and a glyph 6 rows
                        // tall, the top edge lands at 15 - 3 = 12. Odd sizes round toward the
                        // top-left.
                        int ch = h / 2 - _surf.size.Height / 2;
                        topLayer.DrawGlyph(_surf, new Point(cw, ch));

                        // The payload Action runs inside this task, so the draw loop below stays
                        // on the calling thread. If ctx_payload is not an Action, the as-cast
                        // gives null and Invoke throws, which faults the task; the loop then
                        // rethrows that failure.
                        Task loadingTask = new Task(() => {
                            Thread.CurrentThread.Name = "LOADSURFACE";
                            (pck.ctx_payload as Action).Invoke();
                            // From here on the loop stops recoloring rows, so its dark-gray rows
                            // are no longer painted after the black-and-white screen colors are
                            // set below.
                            finalizing = true;

                            // Load the LOADED graphic.
                            var _surf2 = new Glyph("UI_LOADED");
                            // This is the same integer centering as the LOADING glyph, done
                            // against the UI_LOADED glyph's own size.
                            int cw2 = w / 2 - _surf2.size.Width / 2;
                            int ch2 = h / 2 - _surf2.size.Height / 2;
                            topLayer.DrawGlyph(_surf2, new Point(cw2, ch2));

                            // Make the colors BLACK & WHITE, load in the screenshot and cue the screenshot TR once the TR_LoadSurface's done. Then break from the while loop.
                            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                            // The screenshot is taken after the LOADED glyph and the whole-screen
                            // color change, so reordering these steps changes what is stored in
                            // TransitionScreenshot.
                            ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
                            ActionFactory.UseScreenshotNextFullContextTransaction = true;

                            MusicLogic.StopMusic();
                            SfxLogic.FireSfx("LoadedFirmware");
                            // loadDone is set last, so the loop's normal exit cannot happen before
                            // the screenshot, music and sound steps have all run.
                            loadDone = true;
                        }, TaskCreationOptions.LongRunning);
                        loadingTask.Start();

                        // colarr holds the row indices 0..h-1. Although the names below say
                        // column, every index is used as a row (y) coordinate.
                        int[] colarr = new int[h];
                        for (int i = 0; i < h; i++)
                        {
                            colarr[i] = i;
                        }

                        // columns and their update method.
                        var positions_left = new List<(int col, LineActionTaken act)>();
                        // Each row appears twice, once per action, so the list holds 2*h entries.
                        // At two entries per cycle it empties after h cycles, for example 60
                        // entries over 30 cycles when h = 30. Only Monochrome entries change
                        // anything in the loop; Static entries are used up with no effect.
                        positions_left.AddRange(colarr.Select(it => (it, LineActionTaken.Monochrome)));
                        positions_left.AddRange(colarr.Select(it => (it, LineActionTaken.Static)));
                        // Shuffle columns and line action priority
                        var positions_left_queue = new Queue<(int col, LineActionTaken act)>(positions_left.OrderBy(it => Globals.IntemporalRandom.Next()).ToArray());
                        // the column destination for new scrambles
                        var rowsClone = new Queue<int>(colarr.OrderBy(it => Globals.IntemporalRandom.Next()).ToArray());

                        // There is one character queue per screen row, copied from the snapshot.
                        // Rotating a queue by one moves its first character to the end, shifting
                        // that row's text one cell left with wraparound.
                        var columns = new Queue<char>[h];
                        for (int i = 0; i < h; i++)
                        {
                            columns[i] = new Queue<char>(currentGrid[i]);
                        }

                        // Do an initial scramble
                        int allowedDraws = 1;
                        // Together, allowedDraws = 1 and the counter dc allow one draw per engine
                        // frame. The first pass draws at once (dc is 1). On the second pass dc is
                        // 2, so it sleeps until the frame changes, then resets dc to 1 and draws.
                        int dc = 0;
                        var lastSeenFrame = GameEngine.Frame;
                        // If something else replaces CurrentTransition, this loop ends and the
                        // finally block runs even while the loading task is still working.
                        while (ActionFactory.CurrentTransition == "TR_LoadSurface")
                        {
                            // A failure in the payload or in the task's later steps is rethrown
                            // here on this thread, so the catch below reports it through
                            // ErrorLogic.Throw.
                            if (loadingTask.IsFaulted) throw loadingTask.Exception.GetBaseException();
                            dc++;
                            if (GameEngine.Frame == lastSeenFrame && dc > allowedDraws)
                            {
                                Thread.Sleep(2);
                                continue;
                            }
                            lastSeenFrame = GameEngine.Frame;
                            if (dc > allowedDraws) dc = 1;
                            // Two rows are rotated by one cell per cycle. With h entries in
                            // rowsClone, each row is shifted once every h/2 cycles, for example
                            // every 15 cycles when h = 30.
                            var scrambleDrawCount = 2;
                            // A normal exit needs both conditions. If loading finishes early, the
                            // loop continues until every row entry is used; if the entries run out
                            // first, the loop keeps cycling until loadDone is set.
                            if (positions_left_queue.Count == 0 & loadDone) break;
                            var takenLines = positions_left_queue.TakeAndRemove(2).ToArray();
                            foreach (var item in takenLines)
                            {
                                if (item.act == LineActionTaken.Monochrome)
                                {
                                    // After finalizing is set, Monochrome entries are still used
                                    // up but no longer recolor their row. When they do recolor,
                                    // the region spans the full width w and one row.
                                    if (!finalizing)
                                        ColorGrid.ColorizeRegion(0, item.col, w, 1, ConsoleColor.Black, ConsoleColor.DarkGray);
                                }
                            }

                            for (int i = 0; i < scrambleDrawCount; i++)
                            {
                                // Remember the row's previous position, and shuffle those positions at the end of the Queue.
                                int currentRowBuffer = rowsClone.Dequeue();
                                rowsClone.Enqueue(currentRowBuffer);

                                // Add the scramble as a randomized position to toggle between characters and empty spaces for the character row.
                                Queue<char> currentRowChar = columns[currentRowBuffer];
                                // A row's queue never loses characters, so rotation is cyclic:
                                // after as many rotations as the row is long, the row shows its
                                // original text again.
                                char c = currentRowChar.Dequeue();
                                currentRowChar.Enqueue(c);
                            }

                            // Convert all the Stack shuffled ordering into their respective characters for drawing.
                            var arro = columns.Select(it => it.ToArray()).ToArray();

                            // Clear the loading & portal surface layer, then redraw the graphic with this draw cycle's shuffle.
                            tempLayer.WriteText(arro, new Point(0, 0));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Setup errors, draw errors and rethrown task failures all end here. The
                        // return ends the lambda, and the finally block still runs.
                        ErrorLogic.Throw(ex);
                        return;
                    }
                    finally
                    {
                        // This finally runs on success and on error alike. It clears the
                        // transition only if it still holds this name, so a transition that
                        // replaced it is left alone. It then reads SB.Rationale, drops the
                        // foreground and pending transactions, and schedules a context transition
                        // with that rationale.
                        if (ActionFactory.CurrentTransition == "TR_LoadSurface") ActionFactory.CurrentTransition = null;
                        var r = SB.Rationale;
                        ActionFactory.CurrentForeground = null;
                        ActionFactory.ClearTransactionQueue();
                        ActionFactory.ScheduleContextTransition(r, false);
                    }
                };
            }
        }

        /// <summary>
        /// Slides the previous screen out and the next screen in, in the arrow direction given by
        /// the ScrollTransitionPayload. It moves one step per engine frame, optionally carries each
        /// cell's colors along, and then runs ActionData.
        /// </summary>
        public Action<ScenePackage> TR_Scroll
        {
            get
            {
                return (pck) => {
                    // With Bug_NoScroll set, nothing is animated: ActionData runs at once, the
                    // layers are cleared and the transition is released. Unlike the normal path,
                    // the music update in the finally block is never reached, and exceptions from
                    // ActionData here are not caught.
                    if (Globals.Jank.Bug_NoScroll)
                    {
                        // Just JANK this with an ExecuteAction at the end.
                        if (pck.ActionData != null)
                        {
                            pck.ActionData();
                        }
                        pck.Raster.ClearLayers();
                        if (ActionFactory.CurrentTransition == "TR_Scroll") ActionFactory.CurrentTransition = null;
                        return;
                    }
                    try
                    {
                        var scrollLayer = pck.Raster.AddNewLayer<CharLayer>();

                        // This is a direct cast, so a payload of another type throws
                        // InvalidCastException. The catch reports it, and the finally still clears
                        // the layers and updates the music.
                        var payload = (ScrollTransitionPayload)pck.ctx_payload;
                        // The size comes from Globals.raster rather than pck.Raster. Both payload
                        // grids are indexed over this full h by w area, so each needs at least h
                        // rows of w characters.
                        int w = Globals.raster.Width;
                        int h = Globals.raster.Height;

                        // Every '¶' in both grids, the character TR_MessageBig writes while
                        // closing, is replaced with a space before drawing. The arrays are changed
                        // in place, so the payload's grids stay modified afterward.
                        for (int validateGridY = 0; validateGridY < h; validateGridY++)
                        {
                            for (int validateGridX = 0; validateGridX < w; validateGridX++)
                            {
                                if (payload.PrevScreenChar[validateGridY][validateGridX] == '¶') payload.PrevScreenChar[validateGridY][validateGridX] = ' ';
                                if (payload.NextScreenChar[validateGridY][validateGridX] == '¶') payload.NextScreenChar[validateGridY][validateGridX] = ' ';
                            }
                        }

                        // The previous screen is drawn once up front. For Enter or any other
                        // unhandled key, this is the only drawing before ActionData runs.
                        scrollLayer.WriteText(payload.PrevScreenChar, false);

                        switch (payload.ScrollDirection)
                        {
                            case ConsoleKey.DownArrow:
                                {
                                    // Down moves 4 rows per step over rate = Height / 4 steps.
                                    // With Height 40, rate is 10 and the loop runs for i = 0..10,
                                    // which is 11 frames. At i = 0 the next screen sits at offset
                                    // 40 and the previous one at 0; at i = 10 the next one is at 0
                                    // and the previous at -40.
                                    int rate = Globals.raster.Height / 4;
                                    int i = 0;
                                    var lastSeenFrame = GameEngine.Frame;
                                    while (ActionFactory.CurrentTransition == "TR_Scroll")
                                    {
                                        // Each step waits for GameEngine.Frame to change, polling
                                        // every 5 ms. The first step is drawn on the frame after
                                        // the loop starts, and after that exactly one step is
                                        // drawn per frame.
                                        if (GameEngine.Frame == lastSeenFrame)
                                        {
                                            Thread.Sleep(5);
                                            continue;
                                        }
                                        lastSeenFrame = GameEngine.Frame;

                                        // The two screens stay rate*4 rows apart. When Height is
                                        // not a multiple of 4, for example 42 with rate 10, they
                                        // are only 40 rows apart and overlap by 2 rows. Here the
                                        // previous screen is written second.
                                        int offsetNext = (rate + (i * -1)) * 4;
                                        int offsetPrev = (i * -1) * 4;
                                        scrollLayer.WriteText(payload.NextScreenChar, 0, offsetNext, false);
                                        scrollLayer.WriteText(payload.PrevScreenChar, 0, offsetPrev, false);

                                        // With colorize set, each cell's colors follow its
                                        // character to the shifted row. y2 can fall above or below
                                        // the screen, and is passed to ColorizeRegion as it is.
                                        // Colors go in the same order as the text: next screen
                                        // first, then previous.
                                        for (int y = 0; y < h; y++)
                                        {
                                            for (int x = 0; x < w; x++)
                                            {
                                                int y2 = y + offsetNext;
                                                int x2 = x;
                                                if (payload.colorize)
                                                    ColorGrid.ColorizeRegion(x2, y2, payload.NextScreenBackColor[y][x], payload.NextScreenFrontColor[y][x]);
                                            }
                                        }
                                        for (int y = 0; y < h; y++)
                                        {
                                            for (int x = 0; x < w; x++)
                                            {
                                                int y2 = y + offsetPrev;
                                                int x2 = x;
                                                if (payload.colorize)
                                                    ColorGrid.ColorizeRegion(x2, y2, payload.PrevScreenBackColor[y][x], payload.PrevScreenFrontColor[y][x]);
                                            }
                                        }
                                        i++;
                                        // The break comes only after i passes rate, so the last
                                        // drawn step always puts the next screen at offset 0.
                                        if (i > rate)
                                        {
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case ConsoleKey.UpArrow:
                                {
                                    // Up mirrors Down: the previous screen moves down by i*4 while
                                    // the next comes from (i - rate)*4 above, for example -40 at i
                                    // = 0 with Height 40, reaching 0 at i = rate. Here the next
                                    // screen is written and colored after the previous one.
                                    int rate = Globals.raster.Height / 4;
                                    int i = 0;
                                    var lastSeenFrame = GameEngine.Frame;
                                    while (ActionFactory.CurrentTransition == "TR_Scroll")
                                    {
                                        if (GameEngine.Frame == lastSeenFrame)
                                        {
                                            Thread.Sleep(5);
                                            continue;
                                        }
                                        lastSeenFrame = GameEngine.Frame;

                                        int offsetPrev = (i) * 4;
                                        int offsetNext = ((rate * -1) + i) * 4;
                                        scrollLayer.WriteText(payload.PrevScreenChar, 0, offsetPrev, false);
                                        scrollLayer.WriteText(payload.NextScreenChar, 0, offsetNext, false);

                                        for (int y = 0; y < h; y++)
                                        {
                                            for (int x = 0; x < w; x++)
                                            {
                                                int y2 = y + offsetPrev;
                                                int x2 = x;
                                                if (payload.colorize)
                                                    ColorGrid.ColorizeRegion(x2, y2, payload.PrevScreenBackColor[y][x], payload.PrevScreenFrontColor[y][x]);
                                            }
                                        }
                                        for (int y = 0; y < h; y++)
                                        {
                                            for (int x = 0; x < w; x++)
                                            {
                                                int y2 = y + offsetNext;
                                                int x2 = x;
                                                if (payload.colorize)
                                                    ColorGrid.ColorizeRegion(x2, y2, payload.NextScreenBackColor[y][x], payload.NextScreenFrontColor[y][x]);
                                            }
                                        }
                                        i++;
                                        if (i > rate)
                                        {
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case ConsoleKey.RightArrow:
                                {
                                    // Right works on columns: it moves 8 columns per step over
                                    // rate = Width / 8 steps. With Width 80 the next screen starts
                                    // at x offset 80 and the slide takes 11 frames; the vertical
                                    // offset stays 0 throughout.
                                    int rate = Globals.raster.Width / 8;
                                    int i = 0;
                                    var lastSeenFrame = GameEngine.Frame;
                                    while (ActionFactory.CurrentTransition == "TR_Scroll")
                                    {
                                        if (GameEngine.Frame == lastSeenFrame)
                                        {
                                            Thread.Sleep(5);
                                            continue;
                                        }
                                        lastSeenFrame = GameEngine.Frame;

                                        int offsetNext = (rate + (i * -1)) * 8;
                                        int offsetPrev = (i * -1) * 8;
                                        scrollLayer.WriteText(payload.NextScreenChar, offsetNext, 0, false);
                                        scrollLayer.WriteText(payload.PrevScreenChar, offsetPrev, 0, false);

                                        for (int y = 0; y < h; y++)
                                        {
                                            for (int x = 0; x < w; x++)
                                            {
                                                int y2 = y;
                                                int x2 = offsetNext + x;
                                                if (payload.colorize)
                                                    ColorGrid.ColorizeRegion(x2, y2, payload.NextScreenBackColor[y][x], payload.NextScreenFrontColor[y][x]);
                                            }
                                        }
                                        for (int y = 0; y < h; y++)
                                        {
                                            for (int x = 0; x < w; x++)
                                            {
                                                int y2 = y;
                                                int x2 = offsetPrev + x;
                                                if (payload.colorize)
                                                    ColorGrid.ColorizeRegion(x2, y2, payload.PrevScreenBackColor[y][x], payload.PrevScreenFrontColor[y][x]);
                                            }
                                        }
                                        i++;
                                        if (i > rate)
                                        {
                                            break;
                                        }
                                    }
                                    break;
                                }
                            case ConsoleKey.LeftArrow:
                                {
                                    // Left mirrors Right: the previous screen moves right by i*8
                                    // while the next enters from x offset -rate*8, with the next
                                    // screen written and colored last.
                                    int rate = Globals.raster.Width / 8;
                                    int i = 0;
                                    var lastSeenFrame = GameEngine.Frame;
                                    while (ActionFactory.CurrentTransition == "TR_Scroll")
                                    {
                                        if (GameEngine.Frame == lastSeenFrame)
                                        {
                                            Thread.Sleep(5);
                                            continue;
                                        }
                                        lastSeenFrame = GameEngine.Frame;

                                        int offsetPrev = (i) * 8;
                                        int offsetNext = ((rate * -1) + i) * 8;
                                        scrollLayer.WriteText(payload.PrevScreenChar, offsetPrev, 0, false);
                                        scrollLayer.WriteText(payload.NextScreenChar, offsetNext, 0, false);

                                        for (int y = 0; y < h; y++)
                                        {
                                            for (int x = 0; x < w; x++)
                                            {
                                                int y2 = y;
                                                int x2 = offsetPrev + x;
                                                if (payload.colorize)
                                                    ColorGrid.ColorizeRegion(x2, y2, payload.PrevScreenBackColor[y][x], payload.PrevScreenFrontColor[y][x]);
                                            }
                                        }
                                        for (int y = 0; y < h; y++)
                                        {
                                            for (int x = 0; x < w; x++)
                                            {
                                                int y2 = y;
                                                int x2 = offsetNext + x;
                                                if (payload.colorize)
                                                    ColorGrid.ColorizeRegion(x2, y2, payload.NextScreenBackColor[y][x], payload.NextScreenFrontColor[y][x]);
                                            }
                                        }
                                        i++;
                                        if (i > rate)
                                        {
                                            break;
                                        }
                                    }
                                    break;
                                }
                            // Enter and all other keys draw no animation; control goes straight to
                            // ActionData.
                            case ConsoleKey.Enter:
                                break;
                            default:
                                break;
                        }
                        // ActionData runs after the slide ends, whether all steps were drawn or
                        // the loop stopped because CurrentTransition changed.
                        pck.ActionData?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        ErrorLogic.Throw(ex);
                    }
                    finally
                    {
                        // On success and on error, the layers are cleared and the music is updated
                        // from SB.Rationale.
                        pck.Raster.ClearLayers();
                        if (ActionFactory.CurrentTransition == "TR_Scroll") ActionFactory.CurrentTransition = null;
                        var r = SB.Rationale;
                        MusicLogic.UpdateMusic(r, false);
                    }
                };
            }
        }

        /// <summary>
        /// Opens a 70 by 15 bordered box at the center of pck.Raster and types the payload text
        /// into it one entry per frame with sound. It can pause for Enter, then closes the box from
        /// the top down while restoring the saved screen colors.
        /// </summary>
        public Action<ScenePackage> TR_MessageBig
        {
            get
            {
                return (pck) =>
                {
                    try
                    {
                        (ConsoleColor[][] sideBackColor, ConsoleColor[][] sideFrontColor) backup = ColorGrid.GetColorBackup();

                        // Gather the across-all context-wide size of the transition targets.
                        var notifLayer = pck.Raster.AddNewLayer<CharLayer>();
                        notifLayer.SetTransparent();

                        int w = pck.Raster.Width;
                        int h = pck.Raster.Height;
                        int widthOfBox = 70;
                        int heightOfBox = 15;

                        // For example, on an 80 by 30 raster the box starts at column 40 - 35 = 5
                        // and row 15 - 7 = 8.
                        int widthDrawOffset = w / 2 - widthOfBox / 2;
                        int heightDrawOffset0 = h / 2 - heightOfBox / 2;

                        string arg0 = pck.ctx_payload as string;
                        // A null payload, or one that is not a string, falls back to this text.
                        if (arg0 == null) arg0 = "The Notification textbox had no payload.";

                        bool isPersistentMessageBox = false;

                        // A leading '_' marks a persistent box: it is stripped from the text and
                        // passed to GetRasters as a flag. An empty string makes arg0[0] throw
                        // here, and that goes to the catch.
                        if (arg0[0] == '_')
                        {
                            arg0 = arg0.Substring(1);
                            isPersistentMessageBox = true;
                        }
                        // consoleControl has no text and supplies only the frame rows used by the
                        // open and close animations. consoleControl_1 carries the text and yields
                        // the typed steps. Each step pairs a row grid (Item1) with a value passed
                        // to SfxLogic.TextSound (Item2).
                        var consoleControl = new ConsoleTextPanel(widthOfBox, heightOfBox, "", '┼', 2, false);
                        var consoleControl_1 = new ConsoleTextPanel(widthOfBox, heightOfBox, arg0, '┼', 2, true);
                        var consoleControl_t = consoleControl.GetRaster();
                        var subPanelRaster = consoleControl_1.GetRasters(false, isPersistentMessageBox);

                        int transitionDrawCount = subPanelRaster.Count;
                        const int transitionDrawCountLongest = 25;

                        // i counts engine frames, and the loop returns once i passes
                        // maximumCycles, so the box lasts maximumCycles + 1 frames plus any wait
                        // for Enter. The fixed 25, together with the frame's height, decides when
                        // closing starts after the text.
                        int maximumCycles = transitionDrawCountLongest + transitionDrawCount;

                        int i = 0;
                        var lastSeenFrame = GameEngine.Frame;
                        while (ActionFactory.CurrentTransition == "TR_MessageBig")
                        {
                            // Wait for the frame to pass before doing any drawing.
                            if (GameEngine.Frame == lastSeenFrame)
                            {
                                Thread.Sleep(2);
                                continue;
                            }

                            lastSeenFrame = GameEngine.Frame;

                            // notBusy is the number of opening frames: two frame rows per frame,
                            // plus one. A 15-row frame gives 8 opening frames, i = 0..7.
                            int notBusy = consoleControl_t.Length / 2 + 1;

                            if (i < notBusy)
                            {
                                if (i == 0) SfxLogic.FireSfx("Text_Open");

                                // Frame i draws rows 2i and 2i+1, plus the frame's last row at
                                // 2i+2 as a moving bottom edge that the next frame overwrites. For
                                // 15 rows, i = 0 draws rows 0 and 1 with the edge at 2. At i = 7
                                // row 15 does not exist, so the else branch draws row 14, the real
                                // bottom row.
                                int d = i * 2; // 0
                                int d1 = (i * 2) + 1; // 1
                                int drChain = (i * 2) + 2; // 2

                                // Draw the 2-line top emerge -- 0 and 1
                                if (d1 < consoleControl_t.Length)
                                {
                                    char[] row0 = consoleControl_t[d];
                                    char[] row1 = consoleControl_t[d1];
                                    notifLayer.WriteLine(row0, widthDrawOffset, heightDrawOffset0 + d);
                                    notifLayer.WriteLine(row1, widthDrawOffset, heightDrawOffset0 + d1);

                                    // Colorize top text box segment if not WORLD
                                    if (pck.ctx_rationale.State.Context != GameContext.WORLD)
                                        ColorGrid.ColorizeRegion(widthDrawOffset, heightDrawOffset0 + d, row0.Length, 2, ConsoleColor.Black, ConsoleColor.White);
                                }
                                else if (d < consoleControl_t.Length)
                                {
                                    char[] row = consoleControl_t[d];
                                    notifLayer.WriteLine(row, widthDrawOffset, heightDrawOffset0 + d);

                                    // Colorize top text box segment if not WORLD
                                    if (pck.ctx_rationale.State.Context != GameContext.WORLD)
                                        ColorGrid.ColorizeRegion(widthDrawOffset, heightDrawOffset0 + d, row.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                                }

                                // Draw the last line of the start segment. (3rd line)
                                if (drChain < consoleControl_t.Length)
                                {
                                    // row0 is read only for its width; the row actually written is
                                    // the frame's last row.
                                    char[] row0 = consoleControl_t[d];
                                    char[] row1 = consoleControl_t[consoleControl_t.Length - 1];
                                    notifLayer.WriteLine(row1, widthDrawOffset, heightDrawOffset0 + drChain);

                                    // Colorize top text box segment if not WORLD
                                    if (pck.ctx_rationale.State.Context != GameContext.WORLD)
                                        ColorGrid.ColorizeRegion(widthDrawOffset, heightDrawOffset0 + drChain, row0.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                                }
                            }

                            //Text drawing
                            var drawStartLine = notBusy;
                            // The text phase starts on the frame right after opening ends and uses
                            // one subPanelRaster entry per frame, in order.
                            var drawEndLine = drawStartLine + subPanelRaster.Count;
                            if (i >= drawStartLine && i < drawEndLine)
                            {
                                // Each text frame fires "Text" and then TextSound with that
                                // entry's Item2, before the null check below.
                                SfxLogic.FireSfx("Text");
                                int ds = i - drawStartLine;
                                var rw = subPanelRaster[ds].Item1;
                                SfxLogic.TextSound(subPanelRaster[ds].Item2);

                                // Write the draw line
                                if (rw != null)
                                {
                                    notifLayer.WriteText(rw, widthDrawOffset, heightDrawOffset0, false);

                                    // On world backgrounds, color only the written characters; elsewhere color the whole box solid.
                                    if (pck.ctx_rationale.State.Context == GameContext.WORLD)
                                    {
                                        // Only interior cells are recolored; the border rows and
                                        // columns are skipped. Spaces get back the colors saved in
                                        // the backup at the same screen cell.
                                        for (int ry = 0; ry < rw.Length; ry++)
                                        {
                                            if (ry == 0 || ry == rw.Length - 1)
                                                continue;

                                            var sch = rw[ry];
                                            for (int rx = 0; rx < sch.Length; rx++)
                                            {
                                                if (rx == 0 || rx == sch.Length - 1)
                                                    continue;

                                                if (rw[ry][rx] != ' ')
                                                    ColorGrid.ColorizeRegion(widthDrawOffset + rx, heightDrawOffset0 + ry, 1, 1, ConsoleColor.Black, ConsoleColor.White);
                                                else
                                                    ColorGrid.ColorizeRegion(widthDrawOffset + rx, heightDrawOffset0 + ry, 1, 1, backup.sideBackColor[heightDrawOffset0 + ry][widthDrawOffset + rx], backup.sideFrontColor[heightDrawOffset0 + ry][widthDrawOffset + rx]);
                                            }
                                        }
                                    }
                                    else
                                        ColorGrid.ColorizeRegion(widthDrawOffset, heightDrawOffset0, widthOfBox, heightOfBox, ConsoleColor.Black, ConsoleColor.White);
                                }
                                else
                                {
                                    // A null Item1 is a pause. fn_input is cleared so an earlier
                                    // key cannot count, then polled every 33 ms; any key other
                                    // than Enter is reset to null. The wait also ends if
                                    // CurrentTransition changes. i does not advance meanwhile.
                                    pck.fn_input = null;
                                    while (ActionFactory.CurrentTransition == "TR_MessageBig")
                                    {
                                        if (pck.fn_input != null)
                                        {
                                            if (pck.fn_input == ConsoleKey.Enter)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                pck.fn_input = null;
                                            }
                                        }
                                        Thread.Sleep(33);
                                    }
                                }
                            }

                            // Close the box early by having the texboxwrite function render Uncolored characters instead of typeface.
                            var closeTime = maximumCycles - consoleControl_t.Length;
                            // The closing phase covers i = closeTime+1 up to maximumCycles, which
                            // is exactly one frame per frame row. With 15 rows and 3 entries,
                            // maximumCycles is 28 and closeTime is 13, so closing covers i =
                            // 14..28. Frames 11..13 are idle after the last text frame at 10.
                            if (i > closeTime)
                            {
                                if (i == closeTime + 1) SfxLogic.FireSfx("Text_Close");
                                // realI is the row being closed, starting at 0. The frame's top
                                // row is redrawn one row lower as a descending edge. Row realI is
                                // overwritten with '¶' across the frame's width, and its colors
                                // are restored from the backup across the whole screen width w.
                                int realI = i - 1 - closeTime;
                                // Draw the top portion by emulating the shortcut frame in the ConsoleTextPanel function with the asterik top or bottom row.
                                if (realI + 1 < consoleControl_t.Length && realI < consoleControl_t.Length - 1)
                                {
                                    char[] row = consoleControl_t[0];
                                    notifLayer.WriteLine(row, widthDrawOffset, heightDrawOffset0 + realI + 1);
                                }

                                int width = consoleControl_t[0].Length;
                                string line = AsciiHelpers.GetFilledLine('¶', width);
                                notifLayer.WriteLine(line, widthDrawOffset, heightDrawOffset0 + realI);

                                int externalPoint = heightDrawOffset0 + realI;
                                for (int x = 0; x < w; x++)
                                {
                                    var bc2 = backup.sideBackColor[externalPoint][x];
                                    var fc2 = backup.sideFrontColor[externalPoint][x];

                                    ColorGrid.ColorizeRegion(x, externalPoint, 1, 1, bc2, fc2);
                                }
                            }

                            i++;
                            // This return is inside the try, so the finally still clears the
                            // layers and releases the transition.
                            if (i > maximumCycles) return;
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLogic.Throw(ex);
                    }
                    finally
                    {
                        // Only the box's layer is removed here. Colors the box changed are
                        // restored only by the closing phase, so a box cut short by a transition
                        // change keeps the colors last set.
                        pck.Raster.ClearLayers();
                        if (ActionFactory.CurrentTransition == "TR_MessageBig") ActionFactory.CurrentTransition = null;
                    }
                };
            }
        }

        /// <summary>
        /// Runs the Action in ctx_payload and draws nothing; a payload that is not an Action, or is
        /// null, does nothing. Exceptions are reported, and the transition is released only if it
        /// still holds this name.
        /// </summary>
        public Action<ScenePackage> TR_ExecuteAction
        {
            get
            {
                return (pck) => {
                    try
                    {
                        (pck.ctx_payload as Action)?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        ErrorLogic.Throw(ex);
                    }
                    finally
                    {
                        if (ActionFactory.CurrentTransition == "TR_ExecuteAction") ActionFactory.CurrentTransition = null;
                    }
                };
            }
        }
    }
}
