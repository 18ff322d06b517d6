using StepBack.Game;
using StepBack.WorldEmulator;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WPoint = StepBack.WorldEmulator.WLoc;

namespace StepBack.ActionFactories
{
    internal partial class SceneTransitionActions
    {
        public Action<ScenePackage> TR_StepBack => (pck) =>
        {
            try
            {
              var screenshot = Globals.raster.GetRaster();

              // transfer the screenshot as scene to the raster - we don't want it to be sliced
              var drw = pck.Raster.AddNewLayer<CharLayer>();
              drw.WriteText(screenshot, new Point(0, 0));

              var topLayer = pck.Raster.AddNewLayer<CharLayer>();
              topLayer.SetTransparent();

              // layered addition channels will be added below
              var serviceCanvas = pck.Raster.AddNewLayer<CharLayer>();
              serviceCanvas.SetTransparent();

              // find out the randomized text
              var rndr = Globals.IntemporalRandom.Next(1, 20);

              // build a glyph representing the screenshot - that we will draw in chunks
              Glyph stepbackGlyph;
              // An empty time flow always gets the fixed caption. Otherwise one of the numbered
              // captions is picked, with rndr in 1..19, since the upper bound of Next is
              // exclusive.
              if (TimeFlow.IsTimeFlowEmpty())
                  stepbackGlyph = new Glyph($"UI_STEPBACK_EMPTY", null);
              else
                  stepbackGlyph = new Glyph($"UI_STEPBACK{rndr}", null);

              // place the glyph in the middle of the screen, slightly raised
              int w = pck.Raster.Width;
              int h = pck.Raster.Height;

              var x = w / 2 - stepbackGlyph.size.Width/2;
              // The caption is centred and then lifted 6 rows. For example, h=40 and a glyph
              // height of 8 give y = 20 - 4 - 6 = 10.
              var y = h / 2 - stepbackGlyph.size.Height/2 - 6;

              serviceCanvas.DrawGlyph(stepbackGlyph, new Point(x,y));

              ColorGrid.ColorizeRegion(x, y, stepbackGlyph.size.Width, stepbackGlyph.size.Height, foreColor: ConsoleColor.Black, backColor: ConsoleColor.White);
    
              // prepare a queue for the control channel, containing the ready normal image
              var ints = new int[h];
              for (int i = 0; i < h; i++) ints[i] = i;

              // Only Monochrome entries are queued here, so each step can only recolour lines; no
              // line is blanked the way the save and load screens do it.
              var lines = new List<(int, LineActionTaken)>();
              lines.AddRange(ints.Select(it => (it, LineActionTaken.Monochrome)));

              // for the random noise effect
              var alines = new Queue<(int, LineActionTaken)>(lines.OrderBy(it => Globals.IntemporalRandom.Next()).ToArray());

              // for the monochrome rndr - the single glyphs to transit, infinitely recylced
              var qc = new Queue<int>(ints.OrderBy(it => Globals.IntemporalRandom.Next()).ToArray());

              // for the monochrome setFg effect, let's build a "ready" image and prepare queues
              var readyLines = new Queue<char>[h];

              for (int i = 0; i < h; i++)
                  readyLines[i] = new Queue<char>(screenshot[i]);

              // start to drain our queues
              int framesPassed = 0;

              // also keep track of game ticks
              var lastTick = GameEngine.Frame;

              // Runs for exactly 8 engine ticks. At 4 lines per tick, only 32 lines get
              // recoloured, so on a screen taller than 32 rows some lines keep their old colours.
              while (framesPassed < 8)
              {
                  // wait for a tick, sleep shortly if we are earlier
                  if (GameEngine.Frame == lastTick)
                  {
                      // This busy-waits in 2 ms steps until GameEngine.Frame changes, so the
                      // effect advances once per engine tick however fast this thread runs.
                      Thread.Sleep(2);
                      continue;
                  }
                  else
                      lastTick = GameEngine.Frame; // resync the tick for next loops

                  // The counter only goes up on a new tick. Iterations spent sleeping through the
                  // continue above are not counted toward the 8.
                  framesPassed++;

                  // this allows for a buffer with slower processors
                  var takenLines = alines.TakeAndRemove(4).ToArray();

                  foreach (var aline in takenLines)
                  {
                      // action/line on the control channel
                      if (aline.Item2 == LineActionTaken.Monochrome)
                      {
                          // (re)colorize foreground to white
                          ColorGrid.ColorizeRegion(0, aline.Item1, w, 1, ConsoleColor.Black, ConsoleColor.White);
                      }
                  }

                  // each tick, take 7 chars for the active progress
                  int nchars = 7;

                  // qc holds each line index once and is rotated, so the 7 shifts go to 7
                  // consecutive entries of one fixed shuffled order. When h is below 7, a line can
                  // be shifted more than once in a tick.
                  for (int i = 0; i < nchars; i++)
                  {
                      var lineIndex = qc.Dequeue();
                      qc.Enqueue(lineIndex); // recycle the line index

                      // Each line is a circular queue of its own characters. Moving one char from
                      // the front to the back rotates the line left by one column, and its length
                      // stays the same.
                      var line = readyLines[lineIndex];

                      // dequeue = takes a single char
                      var cx = line.Dequeue();

                      // and put it back at the end of the line
                      line.Enqueue(cx);
                  }

                  // Every tick rebuilds the whole grid from the rotated lines and overwrites the
                  // bottom layer from the origin.
                  var renderCtx = readyLines.Select(it => it.ToArray()).ToArray();
                  drw.WriteText(renderCtx, new Point(0, 0));
              }

              // calculate the (or a) paradox state and modify colors for our ending!
              var state = SB.Rationale;
              var ctlEntity = state.GameCtx.GetControlEntity();
              var ctlPoint = (WPoint)ctlEntity.Location;

              var ctlSector = state.State.GetSector(ctlPoint);

              // Both branches currently set the same colours, so the paradox check does not change
              // the outcome.
              if (ctlSector.IsParadox)
                  ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
              else
                  ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
            }
            catch (Exception ex)
            {
                // The finally block still runs after the error is handed to ErrorLogic, so the
                // layers are cleared and the transition name is released.
                ErrorLogic.Throw(ex);
            }
            finally
            {
                // reenable coloring
                ColorGrid.FreezeColoring = false;

                // done
                pck.Raster.ClearLayers();

                // CurrentTransition is reset only if it still names this transition, so a
                // different transition started in the meantime is left untouched.
                if (ActionFactory.CurrentTransition == "TR_StepBack")
                    ActionFactory.CurrentTransition = null;
            }

        };



        /// <summary>
        /// The saving screen keeps animating until the background save has finished and every
        /// queued line action has been drained. It can also stop early if CurrentTransition
        /// changes.
        /// </summary>
        public Action<ScenePackage> TR_SaveState => (pck) =>
        {
            try
            {
                // backup the colors first to avoid long-disabling the coloring (slow)
                var colorBackup = ColorGrid.GetColorBackup(false);
                // The colours are captured before the task starts, because the recolouring below
                // overwrites them. They are reloaded once the loop ends.
                ColorGrid.SaveColorBackup(colorBackup);

                // save music seek
                MusicLogic.SaveMusicSeeks();

                // take the current screen as a "ready" screenshot
                var screenshot = Globals.raster.GetRaster();

                bool saveDone = false;

                // this is a heavy thread that lets us proceed with an additive
                var saveStateTask = new Task(() =>
                {
                    // This runs on a separate task. saveDone is a plain local shared with the loop
                    // thread, which reads it without any lock.
                    Thread.CurrentThread.Name = "SAVESTATE";

                    // sleep first to let transition complete. before waiting, we will add a layer with SAVING... text.
                    Thread.Sleep(2000);

                    // save the state
                    TransactionManager.SaveState("ram");

                    // recover from a corrupted state?
                    if (Globals.Flags.EngineCorrupted)
                    {
                            // After a corrupted engine state, the backup tileset is loaded and the
                            // glyph cache is rebuilt so that later glyphs use the reloaded tiles.
                            // The flag is then cleared.
                            var tilesetPath = Path.Combine(Globals.tilesetsDir, "TilesetConsole_Backup.png");

                        TextRender.me.LoadTileset(tilesetPath, true);
                        GlyphMachine.ReloadCache();

                        Globals.Flags.EngineCorrupted = false;
                    }

                    // The flag is set only after the save and any recovery have finished. If
                    // SaveState throws, it never becomes true, and the loop passes the task's
                    // error on instead.
                    saveDone = true;
                }, TaskCreationOptions.LongRunning);
                saveStateTask.Start();


                // add layers
                var screenshotLayer = pck.Raster.AddNewLayer<CharLayer>();
                screenshotLayer.WriteText(screenshot, new Point(0, 0));

                var topLayer = pck.Raster.AddNewLayer<CharLayer>();
                topLayer.SetTransparent();

                // layered addition channels will be added below
                var serviceCanvas = pck.Raster.AddNewLayer<CharLayer>();
                serviceCanvas.SetTransparent();

                // build the "Saving..." glyph and draw it in the middle of the screen on the serviceCanvas
                var savingGlyph = new Glyph("UI_SAVING", null);

                int w = pck.Raster.Width;
                int h = pck.Raster.Height;

                var x = w / 2 - savingGlyph.size.Width / 2;
                var y = h / 2 - savingGlyph.size.Height / 2;

                serviceCanvas.DrawGlyph(savingGlyph, new Point(x, y));

                ColorGrid.ColorizeRegion(x, y, savingGlyph.size.Width, savingGlyph.size.Height, foreColor: ConsoleColor.Black, backColor: ConsoleColor.White);

                // prepare a queue for the control channel, containing the ready normal image
                var ints = new int[h];
                for (int i = 0; i < h; i++) ints[i] = i;

                var lines = new List<(int, LineActionTaken)>();
                lines.AddRange(ints.Select(it => (it, LineActionTaken.Monochrome)));
                // Each row is queued twice, once to recolour and once to blank on the top layer.
                // That gives 2*h actions; at 4 per tick, h=40 means 20 ticks minimum.
                lines.AddRange(ints.Select(it => (it, LineActionTaken.Static)));

                // for the random noise effect
                var alines = new Queue<(int, LineActionTaken)>(lines.OrderBy(it => Globals.IntemporalRandom.Next()).ToArray());

                // for the monochrome saving - the single glyphs to transit, infinitely recylced
                var qc = new Queue<int>(ints.OrderBy(it => Globals.IntemporalRandom.Next()).ToArray());

                // for the monochrome setFg effect, let's build a "ready" image and prepare queues
                var readyLines = new Queue<char>[h];

                for (int i = 0; i < h; i++)
                    readyLines[i] = new Queue<char>(screenshot[i]);

                // start to drain our queues
                int framesPassed = 0;

                // also keep track of game ticks
                var lastTick = GameEngine.Frame;

                // The loop stops on a name change or on the break below. Nothing here sets the
                // name, so only outside code can end the loop that way.
                while (ActionFactory.CurrentTransition == "TR_SaveState")
                {
                    // The first pass skips the tick wait, so the first step happens at once. After
                    // that the counter is pinned to 1 and every later pass waits for a new tick.
                    framesPassed++;

                    // wait for a tick, sleep shortly if we are earlier
                    if (GameEngine.Frame == lastTick && framesPassed > 1)
                    {
                        Thread.Sleep(2);
                        continue;
                    }
                    else
                        lastTick = GameEngine.Frame; // resync the tick for next loops

                    // Holding the counter at 1 stops it growing without bound during long waits.
                    if (framesPassed > 1) framesPassed = 1;

                    // if save is done and the color queue is emptied - quit by break...
                    if (saveStateTask.IsFaulted)
                        throw saveStateTask.Exception.GetBaseException();

                    if (alines.Count == 0 & saveDone == true)
                    {
                        // Both conditions are needed. The queue can empty before the save ends,
                        // and the save can end before the queue empties.
                        break;
                    }

                    // this allows for a buffer with slower processors
                    var takenLines = alines.TakeAndRemove(4).ToArray();

                    foreach (var aline in takenLines)
                    {
                        // action/line on the control channel
                        if (aline.Item2 == LineActionTaken.Monochrome)
                        {
                            // (re)colorize foreground to white
                            ColorGrid.ColorizeRegion(0, aline.Item1, w, 1, ConsoleColor.Black, ConsoleColor.White);
                        }
                        else
                        {
                            // action/line on the character channel
                            var str = new string(new char[w].Select(it => ' ').ToArray());
                            // A row of w spaces on the top layer covers that row of the scrambled
                            // screenshot.
                            topLayer.WriteText(str, new Point(0, aline.Item1));
                        }
                    }

                    // each tick, take a single char for the active progress
                    int nchars = 1;

                    for (int i = 0; i < nchars; i++)
                    {
                        var lineIndex = qc.Dequeue();
                        qc.Enqueue(lineIndex); // recycle the line index

                        var line = readyLines[lineIndex];

                        // dequeue = takes a single char
                        var ch = line.Dequeue();

                        // and put it back at the end of the line
                        line.Enqueue(ch);
                    }

                    var renderCtx = readyLines.Select(it => it.ToArray()).ToArray();
                    screenshotLayer.WriteText(renderCtx, new Point(0, 0));
                }

                // The optional callback runs only after the animation has ended, and before the
                // colour backup is reloaded.
                pck.ActionData?.Invoke();

                screenshotLayer.SetTransparent();

                // restore the color backup
                ColorGrid.ReloadFromBackup(colorBackup);
            }
            catch (Exception ex)
            {
                ErrorLogic.Throw(ex);
            }
            finally
            {
                // done
                pck.Raster.ClearLayers();

                if (ActionFactory.CurrentTransition == "TR_SaveState")
                    ActionFactory.CurrentTransition = null;
            }

        };

        /// <summary>
        /// Here the state load and the handover to the game run on the task, while this thread
        /// animates. It is the loop that decides when the screen ends.
        /// </summary>
        public Action<ScenePackage> TR_LoadState => (pck) =>
        {
            try
            {
                MusicLogic.PlayMusic("SystemLoad");

                // take the current screen as a "ready" screenshot
                var screenshot = Globals.raster.GetRaster();

                bool loadDone = false;

                // add layers
                var screenshotLayer = pck.Raster.AddNewLayer<CharLayer>();
                // The pre-load screenshot is the scrambled image. Anything the task draws only
                // lands on the service layer.
                screenshotLayer.WriteText(screenshot, new Point(0, 0));

                var threeLayer = pck.Raster.AddNewLayer<CharLayer>();
                threeLayer.SetTransparent();

                // layered addition channels will be added below
                var serviceCanvas = pck.Raster.AddNewLayer<CharLayer>();
                serviceCanvas.SetTransparent();

                int w = pck.Raster.Width;
                int h = pck.Raster.Height;

                // build the "Loading" glyph and draw it in the middle of the screen on the serviceCanvas
                var savingGlyph = new Glyph("UI_LOADING", null);
                var x = w / 2 - savingGlyph.size.Width / 2;
                var y = h / 2 - savingGlyph.size.Height / 2;

                serviceCanvas.DrawGlyph(savingGlyph, new Point(x, y));

                // The task sets loadDone before it draws the loaded caption and schedules the
                // context transition. So the loop can break while those steps are still running.
                var saveStateTask = new Task(() =>
                {
                    Thread.CurrentThread.Name = "LOADSTATE";

                    // load the state
                    long newState = TransactionManager.LoadState(false, "ram");

                    // recover from a corrupted state?
                    if (Globals.Flags.EngineCorrupted)
                    {
                            var tilesetPath = Path.Combine(Globals.tilesetsDir, "TilesetConsole_Backup.png");

                        TextRender.me.LoadTileset(tilesetPath, true);
                        GlyphMachine.ReloadCache();

                        Globals.Flags.EngineCorrupted = false;
                    }

                    loadDone = true;

                    // build the "Loaded" glyph and draw it in the middle of the screen on the serviceCanvas
                    var loadedGlyph = new Glyph("UI_LOADED", null);
                    var xx = w / 2 - loadedGlyph.size.Width / 2;
                    var yy = h / 2 - loadedGlyph.size.Height / 2;

                    serviceCanvas.DrawGlyph(loadedGlyph, new Point(xx, yy));

                    // The screenshot is taken both before and after the jump and scheduling. The
                    // second capture overwrites the first.
                    ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();

                    MusicLogic.StopMusic();
                    SfxLogic.FireSfx("Loaded");

                    // The next full context transition is flagged to clear colours and reuse the
                    // screenshot before it is scheduled, so that the scheduled transition sees the
                    // flags.
                    TimeFlow.JumpToState(newState);

                    ActionFactory.ClearColorsNextFullContextTransition = true;
                    ActionFactory.UseScreenshotNextFullContextTransaction = true;

                    ActionFactory.ScheduleContextTransition(SB.Rationale, instant: false);

                    ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
                }, TaskCreationOptions.LongRunning);
                saveStateTask.Start();

                // prepare a queue for the control channel, containing the ready normal image
                var ints = new int[h];
                for (int i = 0; i < h; i++) ints[i] = i;

                var lines = new List<(int, LineActionTaken)>();
                lines.AddRange(ints.Select(it => (it, LineActionTaken.Monochrome)));
                lines.AddRange(ints.Select(it => (it, LineActionTaken.Static)));

                // for the random noise effect
                var alines = new Queue<(int, LineActionTaken)>(lines.OrderBy(it => Globals.IntemporalRandom.Next()).ToArray());

                // for the monochrome rndr - the single glyphs to transit, infinitely recylced
                var qc = new Queue<int>(ints.OrderBy(it => Globals.IntemporalRandom.Next()).ToArray());

                // for the monochrome setFg effect, let's build a "ready" image and prepare queues
                var readyLines = new Queue<char>[h];

                for (int i = 0; i < h; i++)
                    readyLines[i] = new Queue<char>(screenshot[i]);

                // start to drain our queues
                int framesPassed = 0;

                // also keep track of game ticks
                var lastTick = GameEngine.Frame;

                while (ActionFactory.CurrentTransition == "TR_LoadState")
                {
                    framesPassed++;

                    // wait for a tick, sleep shortly if we are earlier
                    if (GameEngine.Frame == lastTick && framesPassed > 1)
                    {
                        Thread.Sleep(2);
                        continue;
                    }
                    else
                        lastTick = GameEngine.Frame; // resync the tick for next loops

                    if (framesPassed > 1) framesPassed = 1;

                    // if save is done and the color queue is emptied - quit
                    if (saveStateTask.IsFaulted)
                        throw saveStateTask.Exception.GetBaseException();

                    if (alines.Count == 0 & loadDone == true)
                    {
                        break;
                    }

                    bool restoreFg = false;
                    // This is true when actions remain before this step. If this step then empties
                    // the queue, it is the last one to recolour.
                    bool last1WasStatic = alines.Count > 0;

                    // this allows for a buffer with slower processors
                    var takenLines = alines.TakeAndRemove(3).ToArray();

                    // this will be last value
                    if (last1WasStatic && alines.Count == 0)
                    {
                        // The stored colours are restored exactly once, on the step that drains
                        // the last action. A later step that finds the queue empty does not reload
                        // them.
                        restoreFg = true;
                    }

                    foreach (var aline in takenLines)
                    {
                        // Static entries do nothing on this screen. They only stretch the queue,
                        // so the animation lasts about 2*h/3 ticks.
                        if (aline.Item2 == LineActionTaken.Monochrome)
                        {
                            // (re)colorize foreground
                            ColorGrid.ColorizeRegion(0, aline.Item1, w, 1, ConsoleColor.Black, ConsoleColor.DarkGray);
                        }
                    }

                    if (restoreFg)
                    {
                        // The colours come from the session file on disk, not from an in-memory
                        // backup.
                        var fileToLoad = Path.Combine(Globals.sessionDir, "color.bin");
                        ColorGrid.LoadColorBackup(fileToLoad);
                    }

                    // each tick, take 2 chars for the active progress
                    int nchars = 2;
                    for (int i = 0; i < nchars; i++)
                    {
                        var lineIndex = qc.Dequeue();
                        qc.Enqueue(lineIndex); // recycle the line index

                        var line = readyLines[lineIndex];

                        // dequeue = takes a single char
                        var ch = line.Dequeue();

                        // and put it back at the end of the line
                        line.Enqueue(ch);
                    }

                    var renderCtx = readyLines.Select(it => it.ToArray()).ToArray();
                    screenshotLayer.WriteText(renderCtx, new Point(0,0));
                }
            }
            catch (Exception ex)
            {
                ErrorLogic.Throw(ex);
            }
            finally
            {
                if (ActionFactory.CurrentTransition == "TR_LoadState")
                    ActionFactory.CurrentTransition = null;
            }
        };


        /// <summary>
        /// This runs the start-up script payload on a task while a loading screen plays. Entering
        /// the game is scheduled from finally, so it always happens, even after an error.
        /// </summary>
        public Action<ScenePackage> TR_LoadFirmware => (pck) =>
        {
            try
            {
                // take the current screen as a "ready" screenshot
                var screenshot = Globals.raster.GetRaster();

                bool loadDone = false;
                bool finalizing = false;

                // add layers
                var screenshotLayer = pck.Raster.AddNewLayer<CharLayer>();
                screenshotLayer.WriteText(screenshot, new Point(0, 0));

                var topLayer = pck.Raster.AddNewLayer<CharLayer>();
                topLayer.SetTransparent();

                // layered addition channels will be added below
                var serviceCanvas = pck.Raster.AddNewLayer<CharLayer>();
                serviceCanvas.SetTransparent();

                int w = pck.Raster.Width;
                int h = pck.Raster.Height;

                // build the "Loading" glyph and draw it in the middle of the screen on the serviceCanvas
                var savingGlyph = new Glyph("UI_LOADING", null);
                var x = w / 2 - savingGlyph.size.Width / 2;
                var y = h / 2 - savingGlyph.size.Height / 2;

                serviceCanvas.DrawGlyph(savingGlyph, new Point(x, y));

                var loadStateTask = new Task(() =>
                {
                    Thread.CurrentThread.Name = "LOADFIRMWARE";

                    // run the payload - all reality game script is executed in this pre-context step
                    (pck.ctx_payload as Action).Invoke();

                    // Once this is set, the loop stops darkening lines, so the whole-screen colour
                    // set below is not overwritten line by line.
                    finalizing = true;

                    // build the "Loaded" glyph and draw it in the middle of the screen
                    var loadedGlyph = new Glyph("UI_LOADED", null);
                    var xx = w / 2 - loadedGlyph.size.Width / 2;
                    var yy = h / 2 - loadedGlyph.size.Height / 2;

                    serviceCanvas.DrawGlyph(loadedGlyph, new Point(xx, yy));

                    ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);

                    // force reset anyway
                    ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();

                    // enter the game
                    SB.Rationale.GameCtx.LastDirectionKey = ConsoleKey.Enter;
                    ActionFactory.UseScreenshotNextFullContextTransaction = true;

                    MusicLogic.StopMusic();
                    SfxLogic.FireSfx("LoadedFirmware");

                    // This is set last, so the loop cannot exit before the loaded caption, the
                    // colours and the sound are in place.
                    loadDone = true;
                }, TaskCreationOptions.LongRunning);
                loadStateTask.Start();

                // prepare a queue for the control channel, containing the ready normal image
                var ints = new int[h];
                for (int i = 0; i < h; i++) ints[i] = i;

                var lines = new List<(int, LineActionTaken)>();
                lines.AddRange(ints.Select(it => (it, LineActionTaken.Monochrome)));
                lines.AddRange(ints.Select(it => (it, LineActionTaken.Static)));

                // for the random noise effect
                var alines = new Queue<(int, LineActionTaken)>(lines.OrderBy(it => Globals.IntemporalRandom.Next()).ToArray());

                // for the monochrome rndr - the single glyphs to transit, infinitely recylced
                var qc = new Queue<int>(ints.OrderBy(it => Globals.IntemporalRandom.Next()).ToArray());

                // for the monochrome setFg effect, let's build a "ready" image and prepare queues
                var readyLines = new Queue<char>[h];

                for (int i = 0; i < h; i++)
                    readyLines[i] = new Queue<char>(screenshot[i]);

                // start to drain our queues
                int framesPassed = 0;

                // also keep track of game ticks
                var lastTick = GameEngine.Frame;

                while (ActionFactory.CurrentTransition == "TR_LoadFirmware")
                {
                    framesPassed++;

                    // wait for a tick, sleep shortly if we are earlier
                    if (GameEngine.Frame == lastTick && framesPassed > 1)
                    {
                        Thread.Sleep(2);
                        continue;
                    }
                    else
                        lastTick = GameEngine.Frame; // resync the tick for next loops

                    if (framesPassed > 1) framesPassed = 1;

                    // if save is done and the color queue is emptied - quit
                    if (loadStateTask.IsFaulted)
                        throw loadStateTask.Exception.GetBaseException();

                    if ((alines.Count == 0 & loadDone == true))
                    {
                        break;
                    }

                    // this allows for a buffer with slower processors
                    var takenLines = alines.TakeAndRemove(2).ToArray();

                    foreach (var aline in takenLines)
                    {
                        if (aline.Item2 == LineActionTaken.Monochrome)
                        {
                            if (!finalizing) // go sneaky at the end to avoid color issues, apply them at once at the end
                                // (re)colorize foreground
                                ColorGrid.ColorizeRegion(0, aline.Item1, w, 1, ConsoleColor.Black, ConsoleColor.DarkGray);
                        }
                    }

                    // each tick, take 2 chars for the active progress
                    int nchars = 2;
                    for (int i = 0; i < nchars; i++)
                    {
                        var lineIndex = qc.Dequeue();
                        qc.Enqueue(lineIndex); // recycle the line index

                        var line = readyLines[lineIndex];

                        // dequeue = takes a single char
                        var ch = line.Dequeue();

                        // and put it back at the end of the line
                        line.Enqueue(ch);
                    }

                    var renderCtx = readyLines.Select(it => it.ToArray()).ToArray();
                    screenshotLayer.WriteText(renderCtx, new Point(0, 0));
                }
            }
            catch (Exception ex)
            {
                ErrorLogic.Throw(ex);
            }
            finally
            {
                if (ActionFactory.CurrentTransition == "TR_LoadFirmware")
                    ActionFactory.CurrentTransition = null;

                // schedule a full context transition to enter the game
                var ctxRctl = SB.Rationale;

                // The foreground is cleared and pending transactions are dropped before
                // scheduling, so the game context starts without leftover queued work.
                ActionFactory.CurrentForeground = null;

                ActionFactory.ClearTransactionQueue();

                ActionFactory.ScheduleContextTransition(ctxRctl);
            }
        };
    }
}
