/*
 * Runs microprograms as animated boxed overlays on a scene package's raster. The dispatcher picks
 * a transition by the program's runtime type, puts that transition's name into
 * ActionFactory.CurrentTransition and calls it through AnimatedActionDistributor. Each transition
 * then loops once per change of GameEngine.Frame for as long as CurrentTransition still holds its
 * own name. Each one saves the colour grid and builds a frame on screen, then calls Init or Resume
 * on the program. It plays an intro, draws ProcessFrame output while isExecuting holds, and
 * restores colours at the end. In finally blocks the layers added to the package raster are
 * cleared, and the transition name is released only if it is still held.
 */
using StepBack.ActionFactories.Microprograms;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;

using static StepBack.SB;

namespace StepBack.ActionFactories
{
    internal partial class SceneTransitionActions
    {
        /// <summary>
        /// Runs the microprogram of the payload's execution context in the transition made for
        /// its kind, in place on this package.
        /// </summary>
        public Action<ScenePackage> TR_ExecuteMicroprogram => (pck) =>
        {
            var context = pck.ctx_payload as OperationContext;
            // A saved program in resume takes precedence; otherwise one is built from the
            // microprogram entry, and the as-cast gives null when the result is not a
            // Microprogram. Here mp only selects the transition; the root, warning and critical
            // transitions below resolve the program again from the same context.
            var mp = context.ctx_ExecutionContext.resume ?? WorldEntityDefaultCache.BLINDMAKE(context.ctx_ExecutionContext.microprogram) as Microprogram;
            // Switch arms are tried from top to bottom, so a program matching an earlier listed
            // type gets that transition, and any other non-null Microprogram falls through to the
            // root transition.
            string transition = mp switch
            {
                null => null,
                Assets.Microprograms.Interaction.CavernMicroprogram => nameof(TR_ExecuteCavernMicroprogram),
                FullscreenMicroprogram => nameof(TR_ExecuteMicroprogramFullscreen),
                BorderlessMicroprogram => nameof(TR_ExecuteBorderlessMicroprogram),
                SystemWarningMicroprogram => nameof(TR_ExecuteSystemWarningMicroprogram),
                SystemCriticalMicroprogram => nameof(TR_ExecuteSystemCriticalMicroprogram),
                _ => nameof(TR_ExecuteRootMicroprogram),
            };
            // Nothing runs unless CurrentTransition still names this dispatcher, so a request that
            // was superseded before it arrived here is dropped.
            if (transition == null || ActionFactory.CurrentTransition != nameof(TR_ExecuteMicroprogram))
            {
                // The name is cleared only when it is ours, so a null program frees the slot
                // without wiping another transition's name.
                if (ActionFactory.CurrentTransition == nameof(TR_ExecuteMicroprogram)) ActionFactory.CurrentTransition = null;
                return;
            }
            // The chosen transition runs while CurrentTransition names it and clears it when done.
            ActionFactory.CurrentTransition = transition;
            // The call is synchronous: the transitions below loop on this thread until their name
            // leaves CurrentTransition. Setting the name first is required, because each loop
            // tests for its own name and would otherwise exit at once.
            ActionFactory.AnimatedActionDistributor[transition](pck);
        };

        /// <summary>
        /// Runs a program in a red-bordered box that grows over a few frames, shows the program's
        /// frames, then dissolves the drawn cells in random groups before restoring the saved
        /// colours.
        /// </summary>
        public Action<ScenePackage> TR_ExecuteRootMicroprogram
        {
            get
            {
                return (pck) =>
                {
                    try
                    {
                        // The colour grid is saved before anything is coloured so that every exit
                        // path below can put it back; Item1 holds back colours and Item2 fore
                        // colours, as the restore loop near the end shows.
                        var savedColors = ColorGrid.GetColorBackup();

                        var context = pck.ctx_payload as OperationContext;

                        //this microprogram runs in its own queue block
                        Microprogram mp = null;
                        // A program being resumed is reused as it is; only a fresh run builds a
                        // new instance from the microprogram entry.
                        if (context.ctx_ExecutionContext.resume != null)
                        {
                            mp = context.ctx_ExecutionContext.resume;//(Clean a resuming program if you encounter issues with recursive programs)
                        }
                        else if (context.ctx_ExecutionContext.microprogram != null)
                            mp = WorldEntityDefaultCache.BLINDMAKE(context.ctx_ExecutionContext.microprogram) as Microprogram;

                        // With no program there is nothing to draw; the finally block still clears
                        // layers and releases the transition name.
                        if (mp == null) return;

                        var rootProg = false;
                        // rootProg ends up true only when mp is not a RootMicroprogram, so the
                        // location override below applies only to RootMicroprogram instances.
                        if (mp as RootMicroprogram == null) rootProg = true;

                        // protoLayer is the visible layer on the package raster. Drawing happens
                        // on workLayer in a separate off-screen raster, which is copied onto
                        // protoLayer at the end of each loop frame that does not return.
                        var protoLayer = pck.Raster.AddNewLayer<CharLayer>();
                        protoLayer.SetTransparent();

                        var protoRaster = new Raster(Globals.raster.Width, Globals.raster.Height);
                        var workLayer = protoRaster.AddNewLayer<CharLayer>();
                        workLayer.SetTransparent();

                        var screenSizeX = pck.Raster.Width;
                        var screenSizeY = pck.Raster.Height;

                        // Program content is written two cells in from the frame's corner, so the
                        // frame adds two cells on each side around boxSizeX by boxSizeY.
                        var mpSizeX = mp.boxSizeX + 4;
                        var mpSizeY = mp.boxSizeY + 4;

                        // Centres the frame one row below exact centre. Example: a 20x10 program
                        // on an 80x25 raster gives a 24x14 frame at (28,6) and a content origin of
                        // (30,8).
                        var placementCoordsX = (screenSizeX / 2) - (mpSizeX / 2);
                        var placementCoordsY = (screenSizeY / 2) - (mpSizeY / 2) + 1;

                        if (rootProg == false)
                        {
                            var castedRootProg = mp as RootMicroprogram;
                            // A RootMicroprogram with a location puts the frame's top-left corner
                            // there instead of centring it; the content origin set next follows
                            // from it.
                            if (castedRootProg.location != null)
                            {
                                placementCoordsX = castedRootProg.location.Value.X;
                                placementCoordsY = castedRootProg.location.Value.Y;
                            }
                        }


                        // VirtualX and VirtualY mark where program content starts, two cells
                        // inside the frame; they are set before Init or Resume runs.
                        pck.VirtualX = placementCoordsX + 2;
                        pck.VirtualY = placementCoordsY + 2;

                        // Both outro markers stay at -1 until the first frame after the program
                        // stops executing, and are then fixed once.
                        var expansionFrameNo = -1;
                        var collapseFrameToNo = -1;

                        var consoleUi = new ConsoleTextPanel(mpSizeX, mpSizeY, "", '┼', 2);
                        var consoleRaster = consoleUi.GetRaster();

                        // A blank framed panel the size of the frame; it is redrawn on each
                        // program frame to wipe the previous output before ProcessFrame's text
                        // goes on top.
                        var consoleUiClean = new ConsoleTextPanel(mpSizeX, mpSizeY, "", '┼', 2);
                        var consoleRasterClean = consoleUiClean.GetRaster();

                        // Holds the dissolve groups: each entry is one batch of cells with their
                        // character and their saved back and fore colours.
                        var outroAccum = new List<List<(Point, char, ConsoleColor, ConsoleColor)>>();
                        // Number of intro frames in which the box grows; SkipIntro sets it to 0,
                        // so the box appears at full size on the first frame.
                        var additionalBurstLines = 4;

                        // With SkipIntro the final colours are applied at once: red over the whole
                        // frame, then white over the content area.
                        if (pck.SkipIntro)
                        {
                            ColorGrid.ColorizeRegion(placementCoordsX, placementCoordsY, mpSizeX, mpSizeY, backColor: ConsoleColor.Black, foreColor: ConsoleColor.Red);
                            // With SkipIntro the content area is coloured from VirtualX/VirtualY
                            // to the program size.
                            ColorGrid.ColorizeRegion(pck.VirtualX, pck.VirtualY, mp.boxSizeX, mp.boxSizeY, backColor: ConsoleColor.Black, foreColor: ConsoleColor.White);
                            additionalBurstLines = 0;
                        }

                        var burstLinesPrevent = additionalBurstLines + (pck.SkipOutro ? 0 : 20) + 5;

                        var expand = 0;

                        // Init starts a fresh program and Resume continues a saved one; either is
                        // called once, after layers and colours are set up and before the frame
                        // loop.
                        if (context.ctx_ExecutionContext.resume == null)
                            mp.Init(context, pck);
                        else
                            mp.Resume(context, pck);

                        // The loop takes one step per engine frame; comparing with the last frame
                        // number seen keeps it from taking several steps within one frame.
                        var lastInternalFrame = GameEngine.Frame;

                        // The loop runs until something replaces the name in CurrentTransition, or
                        // until one of the returns below ends the run.
                        while (ActionFactory.CurrentTransition == "TR_ExecuteRootMicroprogram")
                        {
                            if (GameEngine.Frame == lastInternalFrame)
                            {
                                // Polls every 4 ms until the engine's frame counter moves on.
                                Thread.Sleep(4);//until engine changes
                                continue;
                            }

                            lastInternalFrame = GameEngine.Frame;

                            // Intro frames: while expand is below additionalBurstLines, the box
                            // outline grows toward the frame's corners. On expand 0, step is 0 and
                            // nothing is drawn; only the opening sound can fire.
                            if (mp.isExecuting && expand < additionalBurstLines)
                            {
                                if (expand == 0 && !pck.SkipIntroNoise)
                                    SfxLogic.FireSfx("Viral_Open");

                                // The growth origin uses half the program size, not half the frame
                                // size; for the 20x10 example placed at (28,6), centerFinal is
                                // (38,11).
                                var center = new System.Drawing.Point(mp.boxSizeX / 2, mp.boxSizeY / 2);//The center of our final up-to-size box
                                var centerFinal = new System.Drawing.Point(center.X + placementCoordsX, center.Y + placementCoordsY);

                                // Fraction of full size reached on this frame; with 4 burst lines,
                                // expand 2 gives 0.5.
                                double step = Convert.ToDouble(expand) / Convert.ToDouble(additionalBurstLines);

                                //Draw box going to full
                                var tempPointTL = new System.Drawing.Point(placementCoordsX, placementCoordsY);
                                var tempPointTR = new System.Drawing.Point(placementCoordsX + mpSizeX, placementCoordsY);
                                var tempPointBL = new System.Drawing.Point(placementCoordsX, placementCoordsY + mpSizeY);
                                var tempPointBR = new System.Drawing.Point(placementCoordsX + mpSizeX, placementCoordsY + mpSizeY);

                                //Rough FIX
                                if (step > 1) step = 1;

                                // Each corner moves from the origin by step times its offset,
                                // rounded down. Example with step 0.5 and origin (38,11): left x
                                // 28 gives offset -10, -5, x 33; right x 52 gives 14, 7, x 45; top
                                // y 6 gives -5, floor -3, y 8; bottom y 20 gives 9, 4, y 15.
                                var diff1 = tempPointTL.X - centerFinal.X;
                                var diff1Final = Convert.ToInt32(Math.Floor(diff1 * step));
                                var now1 = centerFinal.X + diff1Final;

                                var diff2 = tempPointTL.Y - centerFinal.Y;
                                var diff2Final = Convert.ToInt32(Math.Floor(diff2 * step));
                                var now2 = centerFinal.Y + diff2Final;

                                var diff3 = tempPointTR.X - centerFinal.X;
                                var diff3Final = Convert.ToInt32(Math.Floor(diff3 * step));
                                var now3 = centerFinal.X + diff3Final;

                                var diff4 = tempPointTR.Y - centerFinal.Y;
                                var diff4Final = Convert.ToInt32(Math.Floor(diff4 * step));
                                var now4 = centerFinal.Y + diff4Final;

                                var diff5 = tempPointBL.X - centerFinal.X;
                                var diff5Final = Convert.ToInt32(Math.Floor(diff5 * step));
                                var now5 = centerFinal.X + diff5Final;

                                var diff6 = tempPointBL.Y - centerFinal.Y;
                                var diff6Final = Convert.ToInt32(Math.Floor(diff6 * step));
                                var now6 = centerFinal.Y + diff6Final;

                                var diff7 = tempPointBR.X - centerFinal.X;
                                var diff7Final = Convert.ToInt32(Math.Floor(diff7 * step));
                                var now7 = centerFinal.X + diff7Final;

                                var diff8 = tempPointBR.Y - centerFinal.Y;
                                var diff8Final = Convert.ToInt32(Math.Floor(diff8 * step));
                                var now8 = centerFinal.Y + diff8Final;

                                // In the example, sizeX and sizeY are 12 and 7; a zero or negative
                                // size skips drawing for this frame.
                                var sizeX = now3 - now1;
                                var sizeY = now6 - now2;

                                if (sizeX > 0 && sizeY > 0)
                                {
                                    // The four edges are coloured red on black. The bordered array
                                    // drawn over the box covers what the previous, smaller box
                                    // left inside it.
                                    ColorGrid.ColorizeRegion(now1, now2, now3 - now1, 1, backColor: ConsoleColor.Black, foreColor: ConsoleColor.Red);
                                    ColorGrid.ColorizeRegion(now5, now6, now7 - now5, 1, backColor: ConsoleColor.Black, foreColor: ConsoleColor.Red);
                                    ColorGrid.ColorizeRegion(now1, now2, 1, now6 - now2, backColor: ConsoleColor.Black, foreColor: ConsoleColor.Red);
                                    ColorGrid.ColorizeRegion(now3, now4, 1, now8 - now4, backColor: ConsoleColor.Black, foreColor: ConsoleColor.Red);

                                    var arr = AsciiHelpers.GetFilled2dCharArrayWithBorder(now3 - now1, now6 - now2, ' ', '┼');
                                    workLayer.DrawCharArray(arr, now1, now2);
                                }
                            }

                            // On the frame where expand equals additionalBurstLines, the final
                            // colours are laid. The else branch still increments expand, so
                            // program frames begin one engine frame later.
                            if (mp.isExecuting && expand == additionalBurstLines)
                            {
                                ColorGrid.ColorizeRegion(placementCoordsX, placementCoordsY, mpSizeX, mpSizeY, backColor: ConsoleColor.Black, foreColor: ConsoleColor.Red);
                                ColorGrid.ColorizeRegion(pck.VirtualX, pck.VirtualY, mp.boxSizeX, mp.boxSizeY, backColor: ConsoleColor.Black, foreColor: ConsoleColor.White);
                            }

                            // Program frames: the clean panel wipes the frame, then the program's
                            // next frame is written at the content origin.
                            if (mp.isExecuting && expand > additionalBurstLines)
                            {
                                workLayer.WriteText(consoleRasterClean, placementCoordsX, placementCoordsY, false);

                                var microprogramFrame = mp.ProcessFrame(context, pck);

                                workLayer.WriteText(microprogramFrame, placementCoordsX + 2, placementCoordsY + 2, false);
                            }
                            else
                            {
                                // expand counts intro frames and, after the program stops, outro
                                // frames as well, because this branch also runs once isExecuting
                                // is false.
                                expand = expand + 1;
                            }

                            //end
                            if (!mp.isExecuting && !pck.SkipOutro)
                            {
                                // Outro: cells of the visible layer holding anything other than
                                // the '¶' marker are collected, shuffled and cleared group by
                                // group, and each cleared cell gets its saved colours back.
                                var pRaster = protoLayer.GetRaster();

                                var points = new List<Point>();

                                for (var y = 0; y < pRaster.Length; y++)
                                {
                                    for (var x = 0; x < pRaster[0].Length; x++)
                                    {
                                        var p = new Point(x, y);
                                        var val = pRaster[y][x];
                                        if (val != '¶')
                                        {
                                            points.Add(p);

                                        }
                                    }
                                }

                                // Random sort keys shuffle the cells so that they vanish in
                                // scattered order; the Split helper then cuts the shuffled
                                // sequence into the groups used for clearing.
                                var points2 = points.OrderBy(it => SB.Random.Next());
                                var pointGroups = points2.Split(10).ToList();

                                foreach (var group in pointGroups)
                                {
                                    var lst = new List<(Point, char, ConsoleColor, ConsoleColor)>();

                                    foreach (var it in group)
                                    {
                                        var p = it;
                                        var @char = pRaster[it.Y][it.X];
                                        var @orig = savedColors.Item1[it.Y][it.X];
                                        var now = savedColors.Item2[it.Y][it.X];
                                        lst.Add((p, @char, orig, now));
                                    }

                                    // Groups are appended on every outro frame, so outroAccum
                                    // keeps growing while the dissolve runs.
                                    outroAccum.Add(lst);
                                }

                                // Both markers are set on the first outro frame only. Example: if
                                // expand is E there and G groups were just added, the closing
                                // sound fires at E+1, on the second outro frame, and the run ends
                                // once expand passes E+G.
                                if (collapseFrameToNo == -1)
                                    collapseFrameToNo = expand + outroAccum.Count;

                                if (expansionFrameNo == -1)
                                    expansionFrameNo = expand + 1;

                                if (expand == expansionFrameNo && !pck.SkipOutroNoise)
                                    SfxLogic.FireSfx("Viral_Close");

                                // diff chooses which group to clear; on the first outro frame it
                                // is G - ((E+G) - E) = 0, the first group.
                                var diff = outroAccum.Count - (collapseFrameToNo - expand);

                                // Only indices below the last entry of outroAccum are used here.
                                if (diff < outroAccum.Count - 1)
                                {
                                    var lst = outroAccum[diff];

                                    foreach (var it in lst)
                                    {
                                        // Writing the '¶' marker over a cell clears it on the work
                                        // layer, and its colours go back to the snapshot values.
                                        workLayer.WriteText("¶", it.Item1.X, it.Item1.Y, false);
                                        ColorGrid.ColorizeRegion(it.Item1.X, it.Item1.Y, 1, 1, backColor: it.Item3, foreColor: it.Item4);
                                    }
                                }

                                // Once expand passes collapseFrameToNo, all colours are restored
                                // from the snapshot and the transition returns; the finally block
                                // then clears the layers.
                                if (expand > collapseFrameToNo)
                                {
                                    ColorGrid.RestoreColorSnapshot(savedColors);
                                    return;
                                }
                            }
                            //THIS is it for non-full screen
                            if (!mp.isExecuting && pck.SkipOutro)
                            {
                                // With SkipOutro there is no dissolve: every cell's back and fore
                                // colour is put back from the snapshot on the first frame after
                                // the program stops.
                                for (var y = 0; y < screenSizeY; y++)
                                {
                                    for (var x = 0; x < screenSizeX; x++)
                                    {
                                        var @orig = savedColors.Item1[y][x];
                                        var now = savedColors.Item2[y][x];
                                        ColorGrid.ColorizeRegion(x, y, 1, 1, backColor: @orig, foreColor: @now);
                                    }
                                }
                                return;
                            }

                            // Copies this frame's work onto the visible layer; the returns above
                            // skip this, so a final outro frame is not copied.
                            protoLayer.WriteText(workLayer.GetRaster(), false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception is passed to ErrorLogic.Throw; the finally block runs
                        // either way.
                        ErrorLogic.Throw(ex);
                    }
                    finally
                    {
                        // Removes the layers added to the package raster, protoLayer included, and
                        // releases the transition name only if no other transition has taken it.
                        pck.Raster.ClearLayers();
                        if (ActionFactory.CurrentTransition == "TR_ExecuteRootMicroprogram")
                            ActionFactory.CurrentTransition = null;
                    }

                };
            }
        }

        /// <summary>
        /// Runs a program in a dark-red box with no growing intro and no dissolve: the error sound
        /// plays once, the box appears at once, and the colours are restored as soon as the program
        /// stops.
        /// </summary>
        public Action<ScenePackage> TR_ExecuteSystemWarningMicroprogram
        {
            get
            {
                return (pck) =>
                {
                    try
                    {
                        var savedColors = ColorGrid.GetColorBackup();

                        var context = pck.ctx_payload as OperationContext;

                        //this microprogram runs in its own queue block
                        Microprogram mp = null;
                        if (context.ctx_ExecutionContext.resume != null)
                        {
                            mp = context.ctx_ExecutionContext.resume;//(Clean a resuming program if you encounter issues with recursive programs)
                        }
                        else if (context.ctx_ExecutionContext.microprogram != null)
                            mp = WorldEntityDefaultCache.BLINDMAKE(context.ctx_ExecutionContext.microprogram) as Microprogram;

                        if (mp == null) return;

                        // The sound fires only after a program has been found, and before Init or
                        // Resume runs.
                        SfxLogic.FireSfx("SimulationError");

                        var protoLayer = pck.Raster.AddNewLayer<CharLayer>();
                        protoLayer.SetTransparent();

                        var protoRaster = new Raster(Globals.raster.Width, Globals.raster.Height);
                        var workLayer = protoRaster.AddNewLayer<CharLayer>();
                        workLayer.SetTransparent();

                        var screenSizeX = pck.Raster.Width;
                        var screenSizeY = pck.Raster.Height;

                        var mpSizeX = mp.boxSizeX + 4;
                        var mpSizeY = mp.boxSizeY + 4;

                        var placementCoordsX = (screenSizeX / 2) - (mpSizeX / 2);
                        // Same centring as the root transition, one row below exact centre; there
                        // is no location override here.
                        var placementCoordsY = (screenSizeY / 2) - (mpSizeY / 2) + 1;

                        pck.VirtualX = placementCoordsX + 2;
                        pck.VirtualY = placementCoordsY + 2;

                        var consoleUi = new ConsoleTextPanel(mpSizeX, mpSizeY, "", '┼', 2);
                        var consoleRaster = consoleUi.GetRaster();

                        var consoleUiClean = new ConsoleTextPanel(mpSizeX, mpSizeY, "", '┼', 2);
                        var consoleRasterClean = consoleUiClean.GetRaster();

                        var outroAccum = new List<List<(Point, char, ConsoleColor, ConsoleColor)>>();

                        var expand = 0;

                        if (context.ctx_ExecutionContext.resume == null)
                            mp.Init(context, pck);
                        else
                            mp.Resume(context, pck);


                        var lastInternalFrame = GameEngine.Frame;

                        while (ActionFactory.CurrentTransition == "TR_ExecuteSystemWarningMicroprogram")
                        {
                            if (GameEngine.Frame == lastInternalFrame)
                            {
                                Thread.Sleep(4);//until engine changes
                                continue;
                            }

                            lastInternalFrame = GameEngine.Frame;


                            // expand changes only after the program stops, so this holds on every
                            // running frame and the colours are laid again each time.
                            if (mp.isExecuting && expand == 0)
                            {
                                ColorGrid.ColorizeRegion(placementCoordsX, placementCoordsY, mpSizeX, mpSizeY, backColor: ConsoleColor.Black, foreColor: ConsoleColor.DarkRed);
                                ColorGrid.ColorizeRegion(pck.VirtualX, pck.VirtualY, mp.boxSizeX, mp.boxSizeY, backColor: ConsoleColor.Black, foreColor: ConsoleColor.White);
                            }

                            // Each running frame wipes the box with the clean panel and writes
                            // ProcessFrame's output two cells inside it.
                            if (mp.isExecuting)
                            {
                                workLayer.WriteText(consoleRasterClean, placementCoordsX, placementCoordsY, false);

                                var microprogramFrame = mp.ProcessFrame(context, pck);

                                workLayer.WriteText(microprogramFrame, placementCoordsX + 2, placementCoordsY + 2, false);
                            }
                            else
                            {
                                expand = expand + 1;
                            }

                            //end
                            if (!mp.isExecuting)
                            {
                                // The first frame with isExecuting false restores the snapshot and
                                // returns before anything is copied to the visible layer.
                                ColorGrid.RestoreColorSnapshot(savedColors);
                                return;
                            }

                            // Copies the frame's work onto the visible layer on the package
                            // raster.
                            protoLayer.WriteText(workLayer.GetRaster(), false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions go to ErrorLogic.Throw, and cleanup still follows.
                        ErrorLogic.Throw(ex);
                    }
                    finally
                    {
                        // Removes the package raster's layers and releases the name only if this
                        // transition still holds it.
                        pck.Raster.ClearLayers();
                        if (ActionFactory.CurrentTransition == "TR_ExecuteSystemWarningMicroprogram")
                            ActionFactory.CurrentTransition = null;
                    }

                };
            }
        }

        /// <summary>
        /// Runs a program in a box revealed from the top two panel rows per frame in dark red, with
        /// a closing line drawn under the revealed rows. It then shows the program's frames and,
        /// when the program stops, restores colours cell by cell with no dissolve.
        /// </summary>
        public Action<ScenePackage> TR_ExecuteSystemCriticalMicroprogram
        {
            get
            {
                return (pck) =>
                {
                    try
                    {
                        var savedColors = ColorGrid.GetColorBackup();

                        var context = pck.ctx_payload as OperationContext;

                        //this microprogram runs in its own queue block
                        Microprogram mp = null;
                        if (context.ctx_ExecutionContext.resume != null)
                        {
                            mp = context.ctx_ExecutionContext.resume;//(Clean a resuming program if you encounter issues with recursive programs)
                        }
                        else if (context.ctx_ExecutionContext.microprogram != null)
                            mp = WorldEntityDefaultCache.BLINDMAKE(context.ctx_ExecutionContext.microprogram) as Microprogram;

                        if (mp == null) return;

                        var protoLayer = pck.Raster.AddNewLayer<CharLayer>();
                        protoLayer.SetTransparent();

                        var protoRaster = new Raster(Globals.raster.Width, Globals.raster.Height);
                        var workLayer = protoRaster.AddNewLayer<CharLayer>();
                        workLayer.SetTransparent();

                        var screenSizeX = pck.Raster.Width;
                        var screenSizeY = pck.Raster.Height;

                        var mpSizeX = mp.boxSizeX + 4;
                        var mpSizeY = mp.boxSizeY + 4;

                        var placementCoordsX = (screenSizeX / 2) - (mpSizeX / 2);
                        var placementCoordsY = (screenSizeY / 2) - (mpSizeY / 2) + 1;

                        pck.VirtualX = placementCoordsX + 2;
                        pck.VirtualY = placementCoordsY + 2;

                        var expansionFrameNo = -1;
                        var collapseFrameToNo = -1;

                        var consoleUi = new ConsoleTextPanel(mpSizeX, mpSizeY, "", '┼', 2);
                        var consoleRaster = consoleUi.GetRaster();

                        var consoleUiClean = new ConsoleTextPanel(mpSizeX, mpSizeY, "", '┼', 2);
                        var consoleRasterClean = consoleUiClean.GetRaster();

                        // One intro frame per pair of panel rows, plus one. Example: a 14-row
                        // panel gives 8, so kF 0 to 6 draw rows (0,1) to (12,13) and kF 7 draws
                        // nothing. A 15-row panel also gives 8, and kF 7 draws row 14 alone
                        // through the odd-row branch.
                        var totalLinesToBurst = (consoleRaster.Length / 2) + 1;

                        // SkipIntro colours the whole frame white at once and sets
                        // totalLinesToBurst to 0. The first loop frame then plays the error sound,
                        // and program frames start on the next one.
                        if (pck.SkipIntro)
                        {
                            ColorGrid.ColorizeRegion(placementCoordsX, placementCoordsY, mpSizeX, mpSizeY, backColor: ConsoleColor.Black, foreColor: ConsoleColor.White);
                            totalLinesToBurst = 0;
                        }

                        var burstLinesPrevent = totalLinesToBurst + (pck.SkipOutro ? 0 : 20) + 5;

                        // kF counts intro frames and keeps counting after the program stops,
                        // because the else branch below runs then too.
                        var kF = 0;

                        if (context.ctx_ExecutionContext.resume == null)
                            mp.Init(context, pck);
                        else
                            mp.Resume(context, pck);

                        var lastInternalFrame = GameEngine.Frame;

                        while (ActionFactory.CurrentTransition == "TR_ExecuteSystemCriticalMicroprogram")
                        {
                            if (GameEngine.Frame == lastInternalFrame)
                            {
                                Thread.Sleep(4);//until engine changes
                                continue;
                            }

                            lastInternalFrame = GameEngine.Frame;


                            if (mp.isExecuting && kF < totalLinesToBurst)
                            {
                                if (kF == 0 && !pck.SkipIntroNoise) SfxLogic.FireSfx("SimulationCritical");
                                // Row indices for this frame: kF 3 gives rows 6 and 7, with the
                                // closing line at row 8.
                                var topLineNo = kF * 2;
                                var botLineNo = kF * 2 + 1;
                                var lineToCloseBxNo = kF * 2 + 2;

                                if (botLineNo < consoleRaster.Length)
                                {
                                    var topLine = consoleRaster[topLineNo];
                                    var botLine = consoleRaster[botLineNo];

                                    workLayer.WriteLine(topLine, placementCoordsX, placementCoordsY + topLineNo);
                                    workLayer.WriteLine(botLine, placementCoordsX, placementCoordsY + botLineNo);
                                    // Both revealed rows are coloured dark red on dark red.
                                    ColorGrid.ColorizeRegion(placementCoordsX, placementCoordsY + topLineNo, topLine.Length, 2, backColor: ConsoleColor.DarkRed, foreColor: ConsoleColor.DarkRed);
                                }
                                else if (topLineNo < consoleRaster.Length)//for odd segments
                                {
                                    var topLine = consoleRaster[topLineNo];
                                    workLayer.WriteLine(topLine, placementCoordsX, placementCoordsY + topLineNo);
                                    ColorGrid.ColorizeRegion(placementCoordsX, placementCoordsY + topLineNo, topLine.Length, 1, backColor: ConsoleColor.DarkRed, foreColor: ConsoleColor.DarkRed);
                                }

                                // The panel's last row is drawn just below the revealed rows so
                                // the box looks closed while it grows; the next frame's pair
                                // overwrites it.
                                if (lineToCloseBxNo < consoleRaster.Length)
                                {
                                    var topLine = consoleRaster[topLineNo];
                                    var lastLine = consoleRaster[consoleRaster.Length - 1];

                                    workLayer.WriteLine(lastLine, placementCoordsX, placementCoordsY + lineToCloseBxNo);
                                    ColorGrid.ColorizeRegion(placementCoordsX, placementCoordsY + lineToCloseBxNo, topLine.Length, 1, backColor: ConsoleColor.DarkRed, foreColor: ConsoleColor.DarkRed);
                                }

                            }

                            // On the frame where kF reaches totalLinesToBurst, the error sound
                            // plays and the content area turns white on black. The else branch
                            // still increments kF, so program output begins on the following
                            // frame.
                            if (mp.isExecuting && kF == totalLinesToBurst)
                            {
                                SfxLogic.FireSfx("SimulationError");
                                ColorGrid.ColorizeRegion(placementCoordsX + 2, placementCoordsY + 2, mp.boxSizeX, mp.boxSizeY, backColor: ConsoleColor.Black, foreColor: ConsoleColor.White);
                            }

                            if (mp.isExecuting && kF > totalLinesToBurst)
                            {
                                workLayer.WriteText(consoleRasterClean, placementCoordsX, placementCoordsY, false);
                                var microprogramFrame = mp.ProcessFrame(context, pck);
                                workLayer.WriteText(microprogramFrame, placementCoordsX + 2, placementCoordsY + 2, false);
                            }
                            else
                            {
                                kF = kF + 1;
                            }

                            //end
                            if (!mp.isExecuting)
                            {
                                // On the first frame after the program stops, every cell's back
                                // and fore colour is restored from the snapshot, and the
                                // transition returns.
                                for (var y = 0; y < screenSizeY; y++)
                                {
                                    for (var x = 0; x < screenSizeX; x++)
                                    {
                                        var @orig = savedColors.Item1[y][x];
                                        var now = savedColors.Item2[y][x];
                                        ColorGrid.ColorizeRegion(x, y, 1, 1, backColor: @orig, foreColor: @now);
                                    }
                                }

                                return;
                            }

                            // Copies the work layer onto the visible layer for this frame.
                            protoLayer.WriteText(workLayer.GetRaster(), false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions go to ErrorLogic.Throw, and the finally block still runs.
                        ErrorLogic.Throw(ex);
                    }
                    finally
                    {
                        // Clears the package raster's layers and frees the transition name only
                        // while this transition still holds it.
                        pck.Raster.ClearLayers();
                        if (ActionFactory.CurrentTransition == "TR_ExecuteSystemCriticalMicroprogram")
                            ActionFactory.CurrentTransition = null;
                    }

                };
            }
        }
    }
}
