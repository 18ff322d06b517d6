/*
 * Builds the animated backgrounds a scene can run, each exposed as a property that returns an
 * action taking a ScenePackage. Every action adds its own CharLayer to pck.Raster, draws a
 * starting picture, then loops until ActionFactory.CurrentBackground stops naming it; a few wipe
 * effects instead return after a fixed number of frames. Most loops sleep 5 ms until
 * GameEngine.Frame changes, so they advance once per engine frame. The static fields are the
 * channel that game code outside these loops uses to steer BG_DynamicAnimation while it runs, and
 * BG_DynamicAnimation also reports back into the core battle workflow when a non-looping clip
 * ends.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions
{
    /// <summary>
    /// File name, inside the folder given by the package payload, of the clip BG_DynamicAnimation
    /// should play; each change makes the running loop reload and restart from the first frame, and
    /// null keeps whatever is already loaded.
    /// </summary>
    public static string? CurrentDynamicAnimation = null;
    /// <summary>
    /// When true, BG_DynamicAnimation replays its clip from frame 0; when false, it stops at the
    /// end and ticks the core battle once.
    /// </summary>
    public static bool DynamicAnimationLoop = false;
    /// <summary>
    /// Index of the screen-wide slice that BG_DynamicAnimation shows: it is passed to
    /// CutsceneManager.RunFrame and sets the X window for particles, read fresh every frame.
    /// </summary>
    public static int Camera = 0;
    public static int NextCamera = -1;

    /// <summary>
    /// Fills the layer with spaces and then only polls every 40 ms until another background is
    /// chosen; nothing is redrawn while it waits.
    /// </summary>
    public Action<ScenePackage> BG_Empty =>
    (ScenePackage pck) =>
    {
        var art = pck.Raster.AddNewLayer<CharLayer>();
        art.FillPattern(" ");

        var startFrame = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == nameof(BG_Empty))
        {
            Thread.Sleep(40);
            continue;
        }
    };
    /// <summary>
    /// Same hold as BG_Empty, but the layer is filled with '¶' instead of spaces.
    /// </summary>
    public Action<ScenePackage> BG_Transparent =>
    (ScenePackage pck) =>
    {
        var art = pck.Raster.AddNewLayer<CharLayer>();
        art.FillPattern("¶");

        var startFrame = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == nameof(BG_Transparent))
        {
            Thread.Sleep(40);
            continue;
        }
    };
    /// <summary>
    /// Writes ActionFactory.TransitionScreenshot onto the layer once and holds it, polling every 40
    /// ms, until the background changes.
    /// </summary>
    public Action<ScenePackage> BG_StaticImage =>
    (ScenePackage pck) =>
    {
        var art = pck.Raster.AddNewLayer<CharLayer>();
        art.WriteText(ActionFactory.TransitionScreenshot, false);

        var startFrame = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == nameof(BG_StaticImage))
        {
            Thread.Sleep(40);
            continue;
        }
    };
    /// <summary>
    /// Copies the first layer of the foreground sub-raster onto the new background layer, then
    /// refills that foreground layer with '¶'; the wipe below then works on the copy, one row per
    /// frame.
    /// </summary>
    public Action<ScenePackage> BG_VerticalLineForegroundEatBlack =>
        (ScenePackage pck) =>
        {
            var art = pck.Raster.AddNewLayer<CharLayer>();
            var prevLayer = GameEngine.Foreground_SubRaster.GetLayers().FirstOrDefault();
            if (prevLayer != null)
            {
                var raster = prevLayer.GetRaster();
                art.WriteText(raster, 0, 0, false);
                (prevLayer as CharLayer)?.FillPattern("¶");
            }

            // The wipe stops by itself after 40 frames, returning even if CurrentBackground still
            // names this action; verticalTarget is the row reached so far.
            int verticalLimit = 40;
            int verticalTarget = 0;
            var startFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_VerticalLineForegroundEatBlack))
            {
                // Busy-waits in 5 ms sleeps until the engine frame counter moves, then records the
                // new frame, so each pass of the body runs once per engine frame however fast the
                // loop spins.
                if (GameEngine.Frame == startFrame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                startFrame = GameEngine.Frame;

                var row = verticalTarget;
                var rowAbove = row - 1;
                if (row >= 0 && row < art.Height)
                {
                    for (int i = 0; i < art.Width; i++)
                    {
                        // Next(100) gives 0 to 99, so roll < 69 is true for 69 of 100 values: each
                        // cell of the row behind the front is blanked with a 69% chance, leaving a
                        // ragged edge.
                        int roll = Globals.IntemporalRandom.Next(100);
                        if (roll < 69)
                        {
                            ColorGrid.ColorizeRegion(i, rowAbove, ConsoleColor.Black, ConsoleColor.White);
                            art.WriteChar(' ', i, rowAbove);
                        }
                    }
                }
                // Every cell of the current row is set to a space on a black background, giving a
                // solid front line.
                if (rowAbove >= 0 && rowAbove < art.Height)
                {
                    for (int i = 0; i < art.Width; i++)
                    {
                        ColorGrid.ColorizeRegion(i, row, ConsoleColor.Black, ConsoleColor.White);
                        art.WriteChar(' ', i, row);
                    }
                }
                // One row per frame: with the limit of 40, the front reaches row 39 on the 40th
                // frame and the action then returns.
                verticalTarget++;
                if (verticalTarget >= verticalLimit)
                {
                    return;
                }
            }
        };
    /// <summary>
    /// Same copy-and-clear start as BG_VerticalLineForegroundEatBlack, but the front leaves
    /// cave-like shading instead of black, and it runs for 69 frames.
    /// </summary>
    public Action<ScenePackage> BG_VerticalLineForegroundEatCaverns =>
        (ScenePackage pck) =>
        {
            var art = pck.Raster.AddNewLayer<CharLayer>();
            var prevLayer = GameEngine.Foreground_SubRaster.GetLayers().FirstOrDefault();
            if (prevLayer != null)
            {
                art.WriteText(prevLayer.GetRaster(), 0, 0, false);
                (prevLayer as CharLayer)?.FillPattern("¶");
            }

            int verticalLimit = 69;
            int verticalTarget = 0;
            var startFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_VerticalLineForegroundEatCaverns))
            {
                if (GameEngine.Frame == startFrame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                startFrame = GameEngine.Frame;

                var row = verticalTarget;
                var rowAbove = row - 1;
                if (row >= 0 && row < art.Height)
                {
                    for (int i = 0; i < art.Width; i++)
                    {
                        // roll > 69 holds for 70 to 99, so each cell of the front row gets '▒'
                        // with a 30% chance; the other cells keep the copied picture.
                        int roll = Globals.IntemporalRandom.Next(100);
                        if (roll > 69)
                            art.WriteChar('▒', i, row);
                    }
                }
                if (rowAbove >= 0 && rowAbove < art.Height)
                {
                    for (int i = 0; i < art.Width; i++)
                    {
                        int roll = Globals.IntemporalRandom.Next(100);
                        // The chance of '░' falls by 3 points per row: rowAbove 10 gives roll <
                        // 70, a 70% chance, while from rowAbove 34 on the bound is 100 - 102 = -2
                        // and every cell becomes a space.
                        if (roll < 100 - rowAbove * 3)
                            art.WriteChar('░', i, rowAbove);
                        else
                            art.WriteChar(' ', i, rowAbove);
                    }
                }
                // Stops after 69 frames, so the front row never goes past 68.
                verticalTarget++;
                if (verticalTarget >= verticalLimit)
                {
                    return;
                }
            }
        };

    /// <summary>
    /// Clears the layer and redraws one glyph, named by the package payload, at the top-left corner
    /// on every engine frame until the background changes.
    /// </summary>
    public Action<ScenePackage> BG_FrameGlyph =>
        (ScenePackage pck) =>
        {
            var art2 = pck.Raster.AddNewLayer<CharLayer>();
            art2.FillPattern(" ");
            // The payload must be a string; any other type makes this cast throw before anything
            // is drawn.
            var glyphName = (string)pck.ctx_payload;
            Glyph gl = new(glyphName);
            int cyclevar = 0;
            int x = 15;
            var startFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_FrameGlyph))
            {
                if (GameEngine.Frame == startFrame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                startFrame = GameEngine.Frame;

                art2.DrawGlyph(gl, 0, 0);
                cyclevar++;
                if (cyclevar >= x) cyclevar = 0;
            }
        };

    /// <summary>
    /// Loops a file-based animation: frames come from "&lt;payload&gt;.txt" under Globals.animDir
    /// and one frame is played per engine frame.
    /// </summary>
    public Action<ScenePackage> BG_PlayAnimation =>
        (ScenePackage pck) =>
        {
            var art = pck.Raster.AddNewLayer<CharLayer>();
            art.FillPattern(" ");
            var gfxName = (string)pck.ctx_payload;
            var animationPath = Path.Combine(Globals.animDir, gfxName + ".txt");
            var theAnimation = CutsceneManager.GetFrames(animationPath);
            var maxFrames = theAnimation.Count();
            int execCount = 0;

            var startFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_PlayAnimation))
            {
                if (GameEngine.Frame == startFrame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                startFrame = GameEngine.Frame;

                // With 3 frames execCount runs 0, 1, 2, then wraps to 0; with an empty file
                // maxFrames is 0, execCount goes 0, 1, back to 0 and no frame is ever drawn.
                if (execCount < maxFrames)
                {
                    var FOR_NOW = theAnimation[execCount];
                    CutsceneManager.RunFrame(FOR_NOW, art);
                }
                execCount++;
                if (execCount >= maxFrames) execCount = 0;
            }
        };

    /// <summary>
    /// Plays clips chosen at run time from a folder named by the payload, follows the Camera slice,
    /// animates particles the frames emit, and when a clip ends either loops it or ticks the core
    /// battle once.
    /// </summary>
    public Action<ScenePackage> BG_DynamicAnimation =>
        (ScenePackage pck) =>
        {
            var art = pck.Raster.AddNewLayer<CharLayer>();
            art.FillPattern(" ");
            var gfxName = (string)pck.ctx_payload;
            // Clip names set in CurrentDynamicAnimation are resolved inside this folder.
            string dynamicAnimationFolder = Path.Combine(Globals.animDir, gfxName);

            string currentExpectedAnimation = null;
            string animationPath = null;
            List<AnimationFrame> animationFrames = null;
            int maxFrames = 0;
            int execCount = 0;
            // Guards the end-of-clip tick so it fires once per loaded clip; it is reset whenever a
            // new clip is loaded.
            bool reportedBack = false;
            // Particles accepted from earlier frames; they keep animating across frames, one point
            // per frame, until they report that they stopped playing.
            List<CharAnimatedParticle> successfulStrikes = new List<CharAnimatedParticle>();


            var startFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_DynamicAnimation))
            {
                // Checked before the frame wait, so a clip change is picked up on the very next
                // spin of the loop and playback restarts at frame 0.
                if (CurrentDynamicAnimation != null)
                {
                    if(currentExpectedAnimation != CurrentDynamicAnimation)
                    {
                        //design flaw: cutscene must be loaded in a single-thread context.
                        //(cutscenemanager static method)
                        currentExpectedAnimation = CurrentDynamicAnimation;
                        // The clip name is used as given, with no ".txt" added, unlike
                        // BG_PlayAnimation.
                        animationPath = Path.Combine(dynamicAnimationFolder, currentExpectedAnimation);
                        animationFrames = CutsceneManager.GetFrames(animationPath);
                        maxFrames = animationFrames.Count;
                        execCount = 0;
                        reportedBack = false;
                    }
                }

                if (GameEngine.Frame == startFrame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                startFrame = GameEngine.Frame;

                // Frames are played and particles advanced only while the clip is unfinished; once
                // a non-looping clip ends, execCount keeps growing and this block is skipped.
                if (execCount < maxFrames)
                {
                    var FOR_NOW = animationFrames![execCount];

                    // RunFrame here also takes the camera index and returns the particles the
                    // frame spawned, with points in whole-scene coordinates.
                    var frameParticles = CutsceneManager.RunFrame(FOR_NOW, art, Camera);
                    if (frameParticles.Count > 0)
                    {
                        // The camera shows columns Camera*Width to (Camera+1)*Width; with Width
                        // 120 and Camera 1 that is 120 to 240, and a particle starting at X 150 is
                        // moved to local X 30.
                        int leftBoundary = (Camera) * art.Width;
                        int rightBoundary = (Camera + 1) * art.Width;
                        foreach (var particle in frameParticles)
                        {
                            // Both bounds are strict, so a particle whose first point lies exactly
                            // on a boundary column, such as X 120 above, is dropped; only
                            // particles starting inside the slice are kept.
                            if (particle.animationPoints[0].X > leftBoundary && particle.animationPoints[0].X < rightBoundary)
                            {
                                particle.animationPoints = particle.animationPoints.Select(it => new Point(it.X - leftBoundary, it.Y)).ToList();
                                // Next(0, 3) yields 0, 1 or 2, so about one particle in three
                                // takes the battle's light colour and the rest the dark one.
                                particle.color = Globals.IntemporalRandom.Next(0, 3) == 1 ? CoreBattleContext.Instance.LightColor : CoreBattleContext.Instance.DarkColor;
                                successfulStrikes.Add(particle);
                            }
                        }
                    }

                    if (successfulStrikes.Count > 0)
                    {
                        var finishedStrikes = new List<CharAnimatedParticle>();
                        // Resets the whole screen to white on black on each frame that has live
                        // particles, before they are recoloured below.
                        ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                        foreach (var stk in successfulStrikes)
                        {
                            // Stopped particles are gathered and removed after the loop, since
                            // removing from a list while a foreach walks it throws.
                            if (!stk.animationPlaying)
                            {
                                finishedStrikes.Add(stk);
                                continue;
                            }

                            // Each frame consumes the first remaining point, so a particle moves
                            // one step per frame along its path.
                            var p = stk.animationPoints[0];
                            stk.animationPoints.RemoveAt(0);
                            // Points outside the layer are consumed but not drawn; the test is
                            // strict, so column 0 and row 0 are skipped as well.
                            if (p.X > 0 && p.Y > 0 && p.X < art.Width && p.Y < art.Height)
                            {
                                art.WriteChar(stk.c, p);
                                ColorGrid.ColorizeRegion(p.X, p.Y, ConsoleColor.Black, stk.color);
                            }
                        }
                        foreach (var stk in finishedStrikes)
                        {
                            successfulStrikes.Remove(stk);
                        }
                        successfulStrikes = successfulStrikes.OrderBy(it => Globals.IntemporalRandom).ToList();
                    }

                    //SKIPPING?
                    if (CoreBattleContext.Instance.QTE_Success && CoreBattleContext.Instance.State == CoreBattleState.Flow)
                        execCount = maxFrames;
                }
                // When the battle is in the Flow state with a successful QTE, execCount was set to
                // maxFrames, so this increment pushes it past the end and the clip finishes at
                // once.
                execCount++;
                // With no clip loaded yet maxFrames is 0, so this branch is also reached on each
                // frame until a clip name appears.
                if (execCount >= maxFrames)
                {
                    if (DynamicAnimationLoop) execCount = 0;
                    else
                    {
                        // Ticking the battle happens on this background thread, once per clip
                        // thanks to reportedBack.
                        if (!reportedBack)
                        {
                            //super unsafe: I want it here as a sign that code is bad.
                            CoreBattleWorkFlow.TickCoreBattle(CoreBattleContext.Instance);
                            reportedBack = true;
                        }
                    }
                }
            }
        };

    //CUTSCENE EXPLORATION: pathfinding
    public Action<ScenePackage> BG_Test_PathFinding =>
        (ScenePackage pck) =>
        {
            // Pathfinding demo: draws the "OLD_MAZE" glyph, finds the cells marked 'A' and 'B',
            // asks PathFinding.GetPath for a route and marks it with '♦'.
            var art = pck.Raster.AddNewLayer<CharLayer>();
            art.SetTransparent();
            var maze = new Glyph("OLD_MAZE");
            art.DrawGlyph(maze);
            var width = art.Width;
            var height = art.Height;
            Point a = new(0, 0), b = new(0, 0);

            // Scans the drawn layer row by row; if a letter appears more than once the last one
            // wins, and a missing letter leaves that end at (0, 0).
            char[][] artRaster = art.GetRaster();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    char chr = artRaster[y][x];
                    if (chr == 'A') a = new Point(x, y);
                    if (chr == 'B') b = new Point(x, y);
                }
            }
            // The search runs on the glyph's own character arrays, while the endpoints came from
            // the drawn layer, so both must line up at (0, 0).
            var path = PathFinding.GetPath(maze.charArrays, a, b, Globals.IntemporalRandom);
            if (path == null)
                throw new Exception("WHAT");

            foreach (var p in path)
            {
                art.WriteChar('♦', p);
            }

            // After drawing, it only waits frame by frame until the background changes.
            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_Test_PathFinding))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                else frame = GameEngine.Frame;
            }
        };

    /// <summary>
    /// Older pathfinding demo: a flood fill over the same maze run by hand, after which the route
    /// is traced back through parent links and marked with '♦'.
    /// </summary>
    public Action<ScenePackage> BG_Test_OldPathFinding =>
        (ScenePackage pck) =>
        {
            var workLayer = pck.Raster.AddNewLayer<CharLayer>();
            workLayer.SetTransparent();
            // With skipDraw true the search neither draws its progress nor waits for frames, so
            // the whole search runs in the first spin of the loop.
            var skipDraw = true;//default true
            // Percent threshold for holding back a frontier cell: a cell spreads only when
            // Next(100) exceeds 60, a 39% chance per pass, and 0 makes every cell spread on every
            // pass.
            var pathSpeedReverse = 60;
            // When drawing, about this many search passes run per engine frame.
            var pingRate = 8;

            //maze
            var maze = new Glyph("OLD_MAZE");
            workLayer.DrawGlyph(maze, new Point(0, 0));
            var width = workLayer.Width;
            var height = workLayer.Height;
            // Start and target defaults used when the maze has no 'A' or 'B'.
            Point a = new(1, 1), target = new(118, 28);
            MutableCharWatch? path = null;

            // Holds every known cell: the maze walls as '▒', then each reached cell; PingEntry
            // skips points already in this list, which is what keeps the fill out of walls and off
            // visited cells.
            var pointWatch = new List<MutableCharWatch>();
            var charAarray = workLayer.GetRaster();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (charAarray[y][x] == 'A') a = new Point(x, y);
                    if (charAarray[y][x] == 'B') target = new Point(x, y);
                    if (charAarray[y][x] == '▒') pointWatch.Add(new MutableCharWatch(new Point(x, y), '▒'));
                }
            }
            // The start is the first frontier cell, marked '♥'; frontier cells are the only ones
            // that spread.
            pointWatch.Add(new MutableCharWatch(a, '♥'));

            if (!skipDraw)
                foreach (var point in pointWatch)
                    workLayer.WriteChar(point.c, point.p);

            int cyclevar = pingRate;
            // Marks the four neighbours of watch with charCheck, one step further from the start;
            // cells off the layer or already watched are skipped, and reaching the target sets path.
            void PingEntry(MutableCharWatch watch, char charCheck)
            {
                if (path != null) return;
                foreach (var nextP in new[] { new Point(watch.p.X - 1, watch.p.Y), new Point(watch.p.X + 1, watch.p.Y), new Point(watch.p.X, watch.p.Y - 1), new Point(watch.p.X, watch.p.Y + 1) })
                {
                    var nextWatch = new MutableCharWatch(nextP, charCheck) { parent = watch, life = watch.life + 1 };
                    if (nextP == target) path = nextWatch;
                    if (nextP.X >= 0 && nextP.Y >= 0 && nextP.X < width && nextP.Y < height && !PathFinding.ContainsPoint(pointWatch, nextP))
                        pointWatch.Add(nextWatch);
                }
            }
            int cycle = 0;
            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_Test_PathFinding))
            {
                cycle++;
                // Pacing applies only when drawing: once cycle passes cyclevar with the frame
                // unchanged the loop sleeps, and on a new frame cycle drops back to 1, giving
                // about eight passes per frame.
                if (!skipDraw)
                    if (GameEngine.Frame == frame)
                        if (cycle > cyclevar)
                        {
                            Thread.Sleep(5);
                            continue;
                        }
                frame = GameEngine.Frame;
                if (cycle > cyclevar) cycle = 1;

                if (path != null)
                {
                    break;
                }

                // Iterates a copy, so cells added by PingEntry during this pass wait until the
                // next pass; the fill therefore grows at most one step per pass.
                var array = pointWatch.ToArray();
                for (int i = 0; i < array.Length; i++)
                {
                    var p = array[i];
                    if (p.p.X == target.X && p.p.Y == target.Y)
                        path = p;

                    if (path != null)
                    {
                        break;
                    }

                    switch (p.c)
                    {
                        case '♥':
                            if (pathSpeedReverse == 0 || Globals.IntemporalRandom.Next(100) > pathSpeedReverse)
                            {
                                PingEntry(p, '♥');
                                // A spent cell becomes ' ' but stays in pointWatch, so the fill
                                // never re-enters it.
                                p.c = ' ';
                            }
                            break;
                        default:
                            continue;
                    }
                    if (!skipDraw) workLayer.WriteChar(p.c, p.p);
                }

                // With no '♥' left, the frontier is exhausted and the target was not reached.
                if (!PathFinding.ContainsChar(pointWatch, '♥'))
                {
                    break;
                }
            }

            // Reaching this point without a path means the maze has no route from start to target.
            if(path == null) throw new Exception("FAILED TO FIND PATH");

            if(!skipDraw)
            {
                workLayer.DrawGlyph(maze, new Point(0, 0));
            }

            // Walks from the target node back to the start through parent links, marking each cell
            // on the route.
            while (path != null)
            {
                workLayer.WriteChar('♦', path.p);
                path = path.parent;
            }

            // Idles with the same frame pacing until the background changes.
            cycle = 0;
            frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_Test_PathFinding))
            {
                cycle++;
                if (GameEngine.Frame == frame)
                    if (cycle > cyclevar)
                    {
                        Thread.Sleep(5);
                        continue;
                    }
                frame = GameEngine.Frame;
                if (cycle > cyclevar) cycle = 1;
            }
        };


    /// <summary>
    /// Battle background with a fixed "×  " pattern behind a layer of junk characters that are
    /// seeded at the top and bottom edges and fall one row per step.
    /// </summary>
    public Action<ScenePackage> BG_Battle_Careless =>
        (ScenePackage pck) =>
        {
            var backLayer = pck.Raster.AddNewLayer<CharLayer>();
            backLayer.FillPattern("×  ");
            var junkLayer = pck.Raster.AddNewLayer<CharLayer>();
            junkLayer.SetTransparent();
            int shift = 0;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_Battle_Careless))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                frame = GameEngine.Frame;

                // The first 50 steps run five per frame, so the screen fills over the first 10
                // frames; after that it is one step per frame.
                if (shift < 50)
                {
                    DoRandomShiftOfBack();
                    DoRandomShiftOfBack();
                    DoRandomShiftOfBack();
                    DoRandomShiftOfBack();
                    DoRandomShiftOfBack();
                }
                else
                    DoRandomShiftOfBack();

                void DoRandomShiftOfBack()
                {
                    shift++;

                    var chars = backLayer.GetRaster();

                    // Picks one random column per step; new junk is seeded only where the back
                    // pattern has a space at that column's edge.
                    int randX = Globals.IntemporalRandom.Next(pck.Raster.Width);
                    if (chars[0][randX] == ' ')
                    {
                        // Next(100) > 50 holds for 51 to 99, so seeding happens 49% of the time.
                        if (Globals.IntemporalRandom.Next(100) > 50)
                        {
                            string junk = "._'";
                            junkLayer.WriteChar(junk[Globals.IntemporalRandom.Next(junk.Length)], randX, 0);
                        }
                    }
                    if (chars[pck.Raster.Height - 1][randX] == ' ')
                    {
                        if (Globals.IntemporalRandom.Next(100) > 50)
                        {
                            string junk = "¨·";
                            junkLayer.WriteChar(junk[Globals.IntemporalRandom.Next(junk.Length)], randX, pck.Raster.Height - 1);
                        }
                    }

                    //moving junk only down
                    {
                        char? tail = null;

                        string junk;
                        // Two pools, the second with an extra '['; the character dropped at the
                        // top of the column at the end of the step is drawn from the chosen pool.
                        if (Globals.IntemporalRandom.Next(100) > 50)
                            junk = ")(]«»";
                        else
                            junk = ")(]«»[";
                        junk += tail;

                        var junkchars = junkLayer.GetRaster();
                        // Walks bottom-up so a character moved down is not met again and moved
                        // twice in the same pass.
                        for (int i = junkchars.Length - 1; i >= 0; i--)
                        {
                            var arr = junkchars[i];
                            for (int a = arr.Length - 1; a >= 0; a--)
                            {
                                var chr = arr[a];
                                if (chr != ' ' && chr != '\0')
                                {
                                    // Characters on the last row are erased, so junk leaves the
                                    // screen at the bottom.
                                    if (i >= junkchars.Length - 1)
                                    {
                                        junkLayer.WriteChar(' ', a, i);
                                    }
                                    else
                                    {
                                        // Values 90 to 99 give a 10% chance per step that a
                                        // falling character vanishes.
                                        if (Globals.IntemporalRandom.Next(100) >= 90)
                                        {
                                            tail = chr;
                                            junkLayer.WriteChar(' ', a, i);
                                        }
                                        else
                                        {
                                            // Copies the character one row down without clearing
                                            // its old cell, so each piece leaves a trail until the
                                            // 10% erase removes it.
                                            junkLayer.WriteChar(chr, a, i + 1);
                                        }
                                    }
                                }

                            }
                        }
                        // Drops a fresh piece at the top of the chosen column each step.
                        junkLayer.WriteChar(junk[Globals.IntemporalRandom.Next(junk.Length)], randX, 0);
                    }
                }
            }
        };

    /// <summary>
    /// Battle background that repaints the layer with a randomly chosen pattern, shifted by one
    /// position every other frame, and blanks one random row each time.
    /// </summary>
    public Action<ScenePackage> BG_Battle_Silly =>
        (ScenePackage pck) =>
        {
            var backLayer = pck.Raster.AddNewLayer<CharLayer>();
            string[] patterns = new[] { "  _  ▒", "   ▒.  ▒▒ ", "  _.  ▒   ", "..   ▒ ▒ ", "▒   ▒ ▒ ", "▒   ▒▒  _." };
            var selectedPattern = patterns[Globals.IntemporalRandom.Next(patterns.Length)];
            // Taking length - 1 characters and re-queuing them moves the pattern's start back by
            // one: with "abcd", three are taken ("abc"), the queue becomes "dabc", and the next
            // fill starts "dab".
            var changeInPattern = selectedPattern.Length - 1;
            Queue<char> patternQueue = new Queue<char>(selectedPattern);
            var halfswitch = true;

            var frame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_Battle_Silly))
            {
                if (GameEngine.Frame == frame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                frame = GameEngine.Frame;

                // Toggled every frame, so the repaint happens on every second frame.
                halfswitch = !halfswitch;
                if (halfswitch) continue;

                var chars = new char[changeInPattern];
                for (int i = 0; i < changeInPattern; i++)
                {
                    var n = patternQueue.Dequeue();
                    chars[i] = n;
                    patternQueue.Enqueue(n);
                }
                backLayer.FillPattern(chars);

                // A random row is overwritten with spaces after each repaint, giving a flickering
                // gap.
                var blankRow = Globals.IntemporalRandom.Next(pck.Raster.Height);
                var blankLine = new char[pck.Raster.Width];
                for (int i = 0; i < pck.Raster.Width; i++)
                    blankLine[i] = ' ';
                backLayer.WriteLine(blankLine, new Point(0, blankRow));
            }
        };

    //This one more likely to BE a background not animated. But there's
    // a place to animiate! Maybe even p[arametrize it.
    public Action<ScenePackage> BG_Battle_Wishful =>
        (ScenePackage pck) =>
        {
            // Fading speckles: each frame drops new shaded cells at random spots, then ages every
            // cell one shade lighter.
            var layer_Empty = pck.Raster.AddNewLayer<CharLayer>();
            // Writes c on one random cell of the layer.
            void PlaceBaseRandomPixel(char c)
            {
                layer_Empty.WriteChar(c, Globals.IntemporalRandom.Next(pck.Raster.Width), Globals.IntemporalRandom.Next(pck.Raster.Height));
            }

            var startFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_Battle_Wishful))
            {
                if (GameEngine.Frame == startFrame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                else startFrame = GameEngine.Frame;

                var width = pck.Raster.Width;
                var height = pck.Raster.Height;

                // Next(100) > 70 gives '░' a 29% chance per frame and > 40 gives '▒' a 59% chance;
                // one '▓' is placed every frame.
                int roll = Globals.IntemporalRandom.Next(100);
                if (roll > 70)
                {
                    PlaceBaseRandomPixel('░');
                }
                roll = Globals.IntemporalRandom.Next(100);
                if (roll > 40)
                {
                    PlaceBaseRandomPixel('▒');
                }
                PlaceBaseRandomPixel('▓');

                // Every cell moves one stage along ▓ → ▒ → ░ → . → ¶ per frame, so a '▓' placed
                // this frame already shows as '▒'.
                var chars = layer_Empty.GetRaster();
                for(int i = 0; i < height; i++)
                {
                    for(int c = 0; c < width; c++)
                    {
                        char chr = chars[i][c];
                        switch (chr)
                        {
                            case '▓':
                                layer_Empty.WriteChar('▒', c, i);
                                break;
                            case '▒':
                                layer_Empty.WriteChar('░', c, i);
                                break;
                            case '░':
                                layer_Empty.WriteChar('.', c, i);
                                break;
                            case '.':
                                layer_Empty.WriteChar('¶', c, i);
                                break;
                        }
                    }
                }
            }
        };

    public Action<ScenePackage> BG_Battle_Talkative =>
        (ScenePackage pck) =>
        {
            // Battle background of spreading "worms": random seed cells grow into free neighbours
            // and fade through ▓, ▒, ░ to blank.
            var wormsLayer = pck.Raster.AddNewLayer<CharLayer>();
            // 69 seeds at random points; two can land on the same cell.
            int worms = 69;
            var pointWatch = new List<MutableCharWatch>();
            for (int i = 0; i < worms; i++)
            {
                var rx = Globals.IntemporalRandom.Next(pck.Raster.Width);
                var ry = Globals.IntemporalRandom.Next(pck.Raster.Height);
                var p = new Point(rx, ry);
                pointWatch.Add(new MutableCharWatch(p, '▓'));
            }
            foreach (var p in pointWatch)
            {
                wormsLayer.WriteChar(p.c, p.p);
            }
            // A worm spreads to its four neighbours on the layer that no worm holds yet.
            void PingEntry(MutableCharWatch watch, char charCheck)
            {
                foreach (var nextP in new[] { new Point(watch.p.X - 1, watch.p.Y), new Point(watch.p.X + 1, watch.p.Y), new Point(watch.p.X, watch.p.Y - 1), new Point(watch.p.X, watch.p.Y + 1) })
                {
                    if (nextP.X >= 0 && nextP.Y >= 0 && nextP.X < pck.Raster.Width && nextP.Y < pck.Raster.Height && !PathFinding.ContainsPoint(pointWatch, nextP))
                        pointWatch.Add(new MutableCharWatch(nextP, charCheck) { parent = watch, life = watch.life + 1 });
                }
            }

            var halfswitch = true;

            var startFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_Battle_Talkative))
            {
                if (GameEngine.Frame == startFrame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                startFrame = GameEngine.Frame;

                halfswitch = !halfswitch;
                // Without colour support the step runs on every second frame only; with colour it
                // runs every frame.
                if (!ColorGrid.ColorEnabled & halfswitch) continue;

                // Works on a copy, so cells added by PingEntry in this pass start aging next pass.
                var array = pointWatch.ToArray();
                for (int i = 0; i < array.Length; i++)
                {
                    var p = array[i];
                    switch (p.c)
                    {
                        // A '▓' spreads once, then ages; '▒' and '░' only age; a blank entry is
                        // dropped from the list, which frees its cell for a later worm to spread
                        // into again.
                        case '▓':
                            PingEntry(p, '▓');
                            p.c = '▒';
                            break;
                        case '▒':
                            p.c = '░';
                            break;
                        case '░':
                            p.c = ' ';
                            break;
                        default:
                            pointWatch.Remove(p);
                            continue;
                    }
                    wormsLayer.WriteChar(p.c, p.p);
                }
            }
        };

    /// <summary>
    /// Battle background with three layers: characters falling on the back layer with a slowing
    /// rate, and two ground layers rewritten each frame from per-row character queues.
    /// </summary>
    public Action<ScenePackage> BG_Battle_Neutral =>
        (ScenePackage pck) =>
        {
            var back_FallingTexts = pck.Raster.AddNewLayer<CharLayer>();
            back_FallingTexts.FillPattern(" ");
            var back_GroundTexts = pck.Raster.AddNewLayer<CharLayer>();
            back_GroundTexts.SetTransparent();
            var front_GroundTexts = pck.Raster.AddNewLayer<CharLayer>();
            front_GroundTexts.SetTransparent();

            string[] patterns = new[] { "█▓▓■▀▄", "*.¨:~¤°♦", "≡═=¯-_┴┬┼─" };
            var initLine = patterns[Globals.IntemporalRandom.Next(patterns.Length)];
            // One queue per screen row for each ground layer, each filled with Width copies of
            // '¶'.
            var lanes = new Queue<char>[pck.Raster.Height];
            var lanes2 = new Queue<char>[pck.Raster.Height];
            for (int i = 0; i < lanes.Length; i++)
            {
                var rnd_init = new char[pck.Raster.Width];
                for (int z = 0; z < rnd_init.Length; z++)
                    rnd_init[z] = '¶';
                lanes[i] = new Queue<char>(rnd_init);
            }
            for (int i = 0; i < lanes2.Length; i++)
            {
                var rnd_init = new char[pck.Raster.Width];
                for (int z = 0; z < rnd_init.Length; z++)
                    rnd_init[z] = '¶';
                lanes2[i] = new Queue<char>(rnd_init);
            }

            // shifts counts steps taken so far and sets how many run per frame; flipflip picks
            // which set of queues the steps rotate this frame.
            int shifts = 0;
            bool flipflip = true;

            var startFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == nameof(BG_Battle_Neutral))
            {
                if (GameEngine.Frame == startFrame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                startFrame = GameEngine.Frame;

                flipflip = !flipflip;

                // Steps per frame fall from five to one as shifts passes each fifth of the width:
                // with Width 120 the cut-offs are 24, 48, 72 and 96.
                if (shifts < pck.Raster.Width / 5)
                {
                    DoRandomShiftOfBack(); DoRandomShiftOfBack(); DoRandomShiftOfBack(); DoRandomShiftOfBack(); DoRandomShiftOfBack();
                }
                else if (shifts < pck.Raster.Width * 2 / 5)
                {
                    DoRandomShiftOfBack(); DoRandomShiftOfBack(); DoRandomShiftOfBack(); DoRandomShiftOfBack();
                }
                else if (shifts < pck.Raster.Width * 3 / 5)
                {
                    DoRandomShiftOfBack(); DoRandomShiftOfBack(); DoRandomShiftOfBack();
                }
                else if (shifts < pck.Raster.Width * 4 / 5)
                {
                    DoRandomShiftOfBack(); DoRandomShiftOfBack();
                }
                else
                    DoRandomShiftOfBack();

                // Each frame, both sets of row queues are copied out as arrays and written over
                // the two ground layers from the top-left corner.
                var _raster = lanes.Select(it => it.ToArray()).ToArray();
                front_GroundTexts.WriteText(_raster, new Point(0, 0), false);
                var raster = lanes2.Select(it => it.ToArray()).ToArray();
                back_GroundTexts.WriteText(raster, new Point(0, 0), false);


                void DoRandomShiftOfBack()
                {
                    shifts++;

                    var chars = back_FallingTexts.GetRaster();

                    // Random column per step; a top edge space may get '»' or '«' and a bottom
                    // edge space may get '‖', each with a 49% chance.
                    int randX = Globals.IntemporalRandom.Next(pck.Raster.Width);
                    if (chars[0][randX] == ' ')
                    {
                        if (Globals.IntemporalRandom.Next(100) > 50)
                        {
                            char[] junk = { '»', '«' };
                            back_FallingTexts.WriteChar(junk[Globals.IntemporalRandom.Next(junk.Length)], randX, 0);
                        }
                    }
                    if (chars[pck.Raster.Height - 1][randX] == ' ')
                    {
                        if (Globals.IntemporalRandom.Next(100) > 50)
                        {
                            char[] junk = { '‖' };
                            back_FallingTexts.WriteChar(junk[Globals.IntemporalRandom.Next(junk.Length)], randX, pck.Raster.Height - 1);
                        }
                    }

                    // Peek, Enqueue, then Dequeue moves each row's front character to its back,
                    // rotating that row one place.
                    for (int i = 0; i < lanes.Length; i++)
                    {
                        var queue = flipflip ? lanes[i] : lanes2[i];

                        var value = queue.Peek();
                        queue.Enqueue(value);
                        var item = queue.Dequeue();
                    }

                    // Walks rows bottom-up; the bottom row is cleared and every other non-blank
                    // character moves down one row, clearing its old cell.
                    for (int i = chars.Length - 1; i >= 0; i--)
                    {
                        var arr = chars[i];
                        for (int a = 0; a < arr.Length; a++)
                        {
                            var chr = arr[a];
                            if (chr != ' ' && chr != '\0')
                            {
                                if (i >= chars.Length - 1)
                                {
                                    back_FallingTexts.WriteChar(' ', a, i);
                                }
                                else
                                {
                                    // '«' and '»' swap on each step down, so falling arrows
                                    // flicker; '‖' falls unchanged.
                                    switch (chr)
                                    {
                                        case '«':
                                            chr = '»';
                                            break;
                                        case '»':
                                            chr = '«';
                                            break;
                                        case '‖':
                                            break;
                                    }
                                    back_FallingTexts.WriteChar(' ', a, i);
                                    back_FallingTexts.WriteChar(chr, a, i + 1);
                                }
                            }
                        }
                    }
                }
            }
        };
}
