/*
 * Scene transitions, each exposed as a property whose getter returns a fresh lambda taking a
 * ScenePackage. Every lambda adds layers to pck.Raster. It then blocks its calling thread in a
 * loop that advances one step per new GameEngine.Frame, polling with 10 ms sleeps, for as long as
 * ActionFactory.CurrentTransition still holds its own name. Its finally block always clears
 * pck.Raster and resets CurrentTransition only if that still matches. Several runs end by putting
 * a blank screenshot into ActionFactory.TransitionScreenshot, which TR_LineWipeScreenReverseShow
 * later takes and clears. Some runs call pck.ActionData last as a continuation.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static System.Net.Mime.MediaTypeNames;

namespace StepBack.ActionFactories
{
    internal partial class SceneTransitionActions
    {
        /// <summary>
        /// Shows a centred "BATTLE_VICTORY" glyph in a bordered box over a random row-by-row wipe,
        /// plays a victory cue on the first step and finishes after 70 steps.
        /// </summary>
        public Action<ScenePackage> TR_BattleVictory
        {
            get => (ScenePackage pck) =>
            {
                try
                {
                    Glyph g = new Glyph("BATTLE_VICTORY");

                    char[][] glchars = g.charArrays;
                    // cl receives the blanked rows and cl_i the banner. Both are transparent, so
                    // cells never written on them keep showing what lies beneath.
                    CharLayer cl = pck.Raster.AddNewLayer<CharLayer>();
                    cl.SetTransparent();
                    CharLayer cl_i = pck.Raster.AddNewLayer<CharLayer>();
                    cl_i.SetTransparent();


                    int rw = pck.Raster.Width;
                    int rh = pck.Raster.Height;

                    List<int> all_lines = new List<int>();
                    for (int i = 0; i < rh; i++) all_lines.Add(i);
                    // Shuffles the rows by sorting them on random keys. Each row index appears
                    // exactly once, so the queue wipes each row at most once; a 3-row raster might
                    // yield 2, 0, 1.
                    Queue<int> line_order = new Queue<int>(all_lines.OrderBy(it => Globals.IntemporalRandom.Next()).ToList());


                    // The width comes from the first glyph row, so the glyph needs at least one
                    // row; an empty glyph makes this throw, and the catch handles it.
                    int w = glchars[0].Length;
                    int h = glchars.Length;
                    // ibc is a blank field reaching 4 cells beyond the glyph on every side, and br
                    // is a bordered box reaching 2 cells beyond it. For a 20x5 glyph they are
                    // 28x13 and 24x9, drawn at posx-4 and posx-2 so all three share a centre.
                    char[][] ibc = AsciiHelpers.GetFilled2dCharArray(w + 8, h + 8, ' ');
                    char[][] br = AsciiHelpers.GetFilled2dCharArrayWithBorder(w + 4, h + 4, ' ', '┼');

                    int lstep = w - 4;
                    // Integer centring leans left or up on odd sizes: rw 120 and w 20 give posx
                    // 50, and rh 30 and h 5 give posy 13.
                    int posx = rw / 2 - w / 2;
                    int posy = rh / 2 - h / 2;

                    // tick is incremented before the tick > tickacc test, so the loop completes on
                    // its 70th processed frame.
                    int tickacc = 69;
                    int tick = 0;

                    // A step runs only when the engine frame number has changed since the last
                    // step. A jump of several frames still yields just one step, so the duration
                    // counts processed frames, not elapsed frames.
                    long prevFrame = GameEngine.Frame;
                    // If anything else changes CurrentTransition, the loop stops without the
                    // completion steps below, though finally still clears the layers.
                    while (ActionFactory.CurrentTransition == "TR_BattleVictory")
                    {
                        if (GameEngine.Frame == prevFrame)
                        {
                            Thread.Sleep(10);
                            continue;
                        }
                        prevFrame = GameEngine.Frame;

                        // First step only: stops the music and picks the victory cue.
                        if (tick == 0)
                        {
                            MusicLogic.StopMusic();

                            Rationale rat = SB.Rationale;
                            // Any firmware context other than SURFACE takes the firmware branch,
                            // where CARELESS has its own cue and every other context gets
                            // Victory15. The element switch is used only under SURFACE, and a null
                            // WorldHold counts as Neutral.
                            bool fw = rat.State.FirmwareContext != ProviderFirmwareContext.SURFACE;
                            Element enit = SB.Control.WorldHold?.GetElement() ?? Element.Neutral;

                            if (fw)
                            {
                                switch (rat.State.FirmwareContext)
                                {
                                    case ProviderFirmwareContext.CARELESS: SfxLogic.FireSfx("FirmwareCarelessVictory"); break;
                                    default: SfxLogic.FireSfx("Victory15"); break;
                                }
                            }
                            else
                            {
                                switch (enit)
                                {
                                    case Element.Neutral: SfxLogic.FireSfx("Victory15"); break;
                                    case Element.Silly: SfxLogic.FireSfx("Victory27"); break;
                                    case Element.Talkative: SfxLogic.FireSfx("Victory3"); break;
                                    case Element.Careless: SfxLogic.FireSfx("Victory4"); break;
                                    case Element.Unlucky: SfxLogic.FireSfx("Victory6"); break;
                                    case Element.Reasonable: SfxLogic.FireSfx("Victory27"); break;
                                    default: SfxLogic.FireSfx("Victory15"); break;
                                }
                            }
                        }

                        // The wipe starts at tick 11 and removes one row per step. With 70 steps,
                        // ticks 11 to 69 wipe at most 59 rows, so taller rasters keep some rows
                        // unwiped when the run ends.
                        if (tick > 10 && line_order.Count > 0)
                        {
                            var line = line_order.Dequeue();
                            // Recolours every cell of the chosen row with the Black/White pair
                            // before the row's characters are blanked.
                            for (int i = 0; i < rw; i++)
                                ColorGrid.ColorizeRegion(i, line, ConsoleColor.Black, ConsoleColor.White);

                            cl.WriteLine(AsciiHelpers.GetFilledLine(' ', rw), 0, line);
                        }

                        // Redrawing the blank field every step erases the previous banner frame.
                        // From tick 55 on, only the blank field is drawn, so the last 15 steps
                        // show an empty hole where the banner was.
                        cl_i.WriteText(ibc, posx - 4, posy - 4 );
                        if (tick < 55)
                        {
                            cl_i.WriteText(br, posx - 2, posy - 2);
                            cl_i.WriteTextTransparent(glchars, posx, posy);
                        }
                        tick++;
                        // Completion: a blank full-size screenshot is flagged for the next
                        // full-context transaction. The battle scene is forced to update, the
                        // background is dropped, and both engine sub-rasters are emptied before
                        // leaving the loop.
                        if (tick > tickacc)
                        {
                            ActionFactory.UseScreenshotNextFullContextTransaction = true;
                            // A later TR_LineWipeScreenReverseShow prefers this screenshot to the
                            // live raster, so it starts from an empty screen.
                            ActionFactory.TransitionScreenshot = AsciiHelpers.GetFilled2dCharArray(rw, rh, ' ');

                            BattleSceneController.BattleForceUpdate();
                            ActionFactory.CurrentBackground = null;

                            GameEngine.Background_SubRaster.ClearLayers();
                            GameEngine.Foreground_SubRaster.ClearLayers();

                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors go to ErrorLogic, and finally still runs afterwards, so the layers
                    // are cleared even after a failure.
                    ErrorLogic.Throw(e);
                }
                finally
                {
                    pck.Raster.ClearLayers();
                    // The name is checked so that a transition another caller has already set is
                    // not cancelled here.
                    if (ActionFactory.CurrentTransition == "TR_BattleVictory")
                        ActionFactory.CurrentTransition = null;
                }
            };
        }

        
        /// <summary>
        /// Same flow as TR_BattleVictory with the "CATASTROPHIC_FAILURE" glyph, a DarkRed wipe and
        /// a fixed "Defeat" cue, but it advances more slowly.
        /// </summary>
        public Action<ScenePackage> TR_CatastrophicFailure
        {
            get => (ScenePackage pck) =>
            {
                try
                {
                    Glyph g = new Glyph("CATASTROPHIC_FAILURE");

                    char[][] glchars = g.charArrays;
                    CharLayer cl = pck.Raster.AddNewLayer<CharLayer>();
                    cl.SetTransparent();
                    CharLayer cl_i = pck.Raster.AddNewLayer<CharLayer>();
                    cl_i.SetTransparent();


                    int rw = pck.Raster.Width;
                    int rh = pck.Raster.Height;

                    List<int> all_lines = new List<int>();
                    for (int i = 0; i < rh; i++) all_lines.Add(i);
                    Queue<int> line_order = new Queue<int>(all_lines.OrderBy(it => Globals.IntemporalRandom.Next()).ToList());


                    int w = glchars[0].Length;
                    int h = glchars.Length;
                    char[][] ibc = AsciiHelpers.GetFilled2dCharArray(w + 8, h + 8, ' ');
                    char[][] br = AsciiHelpers.GetFilled2dCharArrayWithBorder(w + 4, h + 4, ' ', '┼');

                    int lstep = w - 4;
                    int posx = rw / 2 - w / 2;
                    int posy = rh / 2 - h / 2;

                    int tickacc = 69;
                    int tick = 0;

                    long prevFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentTransition == "TR_CatastrophicFailure")
                    {
                        // Frames whose number is divisible by 3 are also skipped, so only two of
                        // every three frames advance. The 70 steps therefore take about 105 engine
                        // frames: frames 1 and 2 step, and frame 3 waits.
                        if (GameEngine.Frame == prevFrame || GameEngine.Frame % 3 == 0)
                        {
                            Thread.Sleep(10);
                            continue;
                        }
                        prevFrame = GameEngine.Frame;

                        if (tick == 0)
                        {
                            MusicLogic.StopMusic();

                            Rationale rat = SB.Rationale;
                            bool fw = rat.State.FirmwareContext != ProviderFirmwareContext.SURFACE;
                            Element enit = SB.Control.WorldHold?.GetElement() ?? Element.Neutral;

                            // The cue is "Defeat" whatever the firmware context or element.
                            SfxLogic.FireSfx("Defeat");
                        }

                        if (tick > 10 && line_order.Count > 0)
                        {
                            var line = line_order.Dequeue();
                            for (int i = 0; i < rw; i++)
                                ColorGrid.ColorizeRegion(i, line, ConsoleColor.Black, ConsoleColor.DarkRed);

                            cl.WriteLine(AsciiHelpers.GetFilledLine(' ', rw), 0, line);
                        }

                        cl_i.WriteText(ibc, posx - 4, posy - 4 );
                        if (tick < 55)
                        {
                            cl_i.WriteText(br, posx - 2, posy - 2);
                            cl_i.WriteTextTransparent(glchars, posx, posy);
                        }
                        tick++;
                        if (tick > tickacc)
                        {
                            ActionFactory.UseScreenshotNextFullContextTransaction = true;
                            ActionFactory.TransitionScreenshot = AsciiHelpers.GetFilled2dCharArray(rw, rh, ' ');

                            BattleSceneController.BattleForceUpdate();
                            ActionFactory.CurrentBackground = null;

                            GameEngine.Background_SubRaster.ClearLayers();
                            GameEngine.Foreground_SubRaster.ClearLayers();

                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorLogic.Throw(e);
                }
                finally
                {
                    pck.Raster.ClearLayers();
                    if (ActionFactory.CurrentTransition == "TR_CatastrophicFailure")
                        ActionFactory.CurrentTransition = null;
                }
            };
        }
        /// <summary>
        /// Animates one particle per spoils count and plays "CoinGet" as particles report it. It
        /// finishes once no particle is still playing, after forcing a world update.
        /// </summary>
        public Action<ScenePackage> TR_Spoils
        {
            get => (ScenePackage pck) =>
            {
                try
                {
                    // The colours are backed up before the optional whole-screen override, and the
                    // particle layer receives this backup as colorSnapshot.
                    var colorSnapshot = ColorGrid.GetColorBackup();
                    // ctx_payload must hold a boxed bool. Null or any other type throws while
                    // unboxing, and the catch handles that.
                    bool disableColors = (bool)pck.ctx_payload;
                    if (disableColors) ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);

                    CharLayer fg = pck.Raster.AddNewLayer<CharLayer>();
                    fg.SetTransparent();

                    var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
                    WorkLayer.SetTransparent();
                    int width = pck.Raster.Width;
                    int height = pck.Raster.Height;
                    bool firesound = false;

                    // Stores SB.Rationale on the package, which the particle helpers reach through
                    // scope.pck; the spoils count below is read from it.
                    pck.ctx_rationale = SB.Rationale;
                    // scope and particles go to the helpers by ref, so their changes to fields
                    // such as firesound are visible in this loop.
                    var scope = new ParticleScope { pck = pck };
                    var particles = new ParticleLayer { width = width, height = height, WorkLayer = WorkLayer, disableColors = disableColors, colorSnapshot = colorSnapshot };

                    List<CharAnimatedParticle> spoils_coins = new List<CharAnimatedParticle>();
                    // A spoils count of 0 leaves the list empty; the all-finished check then
                    // passes on the first step, and the run ends after one frame.
                    int spoilsCount = pck.ctx_rationale.State.Facts.Spoils;
                    for (int i=0; i < spoilsCount; i++) spoils_coins.Add(CreateSpoilParticle(ref particles));

                    // Clears ColorGrid.FreezeColoring before the per-frame colorising starts.
                    ColorGrid.FreezeColoring = false;

                    int ticker = 0;
                    long prevFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentTransition == "TR_Spoils")
                    {
                        if (GameEngine.Frame == prevFrame) { Thread.Sleep(10); continue; }
                        prevFrame = GameEngine.Frame;



                        // Each step first replaces the work layer's content with FadeRaster's
                        // output, then moves the particles, then colours them.
                        WorkLayer.WriteText(FadeRaster(ref particles));

                        

                        foreach (var sp_coin in spoils_coins) AdvanceParticle(sp_coin, ref scope, ref particles);
                        // However many particles set firesound during a step, the flag plays at
                        // most one "CoinGet" per step and is reset straight away.
                        if (particles.firesound) { particles.firesound = false; SfxLogic.FireSfx("CoinGet"); }

                        ColorizeParticles(ref particles);


                        ticker++;

                        // The run ends only when every particle has stopped its animation.
                        bool all_spoils_animated = true;
                        for (int i=0; i < spoils_coins.Count; i++)
                        {
                            if (spoils_coins[i].animationPlaying)
                            {
                                all_spoils_animated = false; 
                                break;
                            }
                        }

                        if (all_spoils_animated)
                        {
                            WorldSceneController.WorldForceUpdate();
                            // CurrentTransition is cleared here directly, so the name check in
                            // finally finds nothing left to reset.
                            ActionFactory.CurrentTransition = null;
                            break;
                        }
                    }


                    
                }
                catch (Exception e)
                {
                    ErrorLogic.Throw(e);
                }
                finally
                {
                    pck.Raster.ClearLayers();
                    if (ActionFactory.CurrentTransition == "TR_Spoils")
                        ActionFactory.CurrentTransition = null;
                }
            };
        }

        /// <summary>
        /// Plays "NewGame" and performs the same 70-step white wipe and completion as
        /// TR_BattleVictory without a banner. It then clears the colour-update marker and runs
        /// pck.ActionData.
        /// </summary>
        public Action<ScenePackage> TR_LineWipeScreen
        {
            get => (ScenePackage pck) =>
            {
                try
                {
                    CharLayer cl = pck.Raster.AddNewLayer<CharLayer>();
                    cl.SetTransparent();
                    CharLayer cl_i = pck.Raster.AddNewLayer<CharLayer>();
                    cl_i.SetTransparent();


                    int width = pck.Raster.Width;
                    int height = pck.Raster.Height;

                    List<int> all_lines = new List<int>();
                    for (int i = 0; i < height; i++) all_lines.Add(i);
                    Queue<int> line_order = new Queue<int>(all_lines.OrderBy(it => Globals.IntemporalRandom.Next()).ToList());

                    int tickacc = 69;
                    int tick = 0;

                    long prevFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentTransition == "TR_LineWipeScreen")
                    {
                        if (GameEngine.Frame == prevFrame) { Thread.Sleep(10); continue; }
                        prevFrame = GameEngine.Frame;

                        if (tick == 0)
                        {
                            MusicLogic.StopMusic();
                            SfxLogic.FireSfx("NewGame");
                        }

                        // As in the victory wipe, rows are blanked only from tick 11, so at most
                        // 59 rows change before completion.
                        if (tick > 10 && line_order.Count > 0)
                        {
                            var line = line_order.Dequeue();
                            for (int i = 0; i < width; i++)
                                ColorGrid.ColorizeRegion(i, line, ConsoleColor.Black, ConsoleColor.White);

                            cl.WriteLine(AsciiHelpers.GetFilledLine(' ', width), 0, line);
                        }

                        tick++;
                        if (tick > tickacc)
                        {
                            ActionFactory.UseScreenshotNextFullContextTransaction = true;
                            ActionFactory.TransitionScreenshot = AsciiHelpers.GetFilled2dCharArray(width, height, ' ');

                            BattleSceneController.BattleForceUpdate();
                            ActionFactory.CurrentBackground = null;

                            GameEngine.Background_SubRaster.ClearLayers();
                            GameEngine.Foreground_SubRaster.ClearLayers();

                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorLogic.Throw(e);
                }
                finally
                {
                    pck.Raster.ClearLayers();
                    if (ActionFactory.CurrentTransition == "TR_LineWipeScreen")
                        ActionFactory.CurrentTransition = null;
                    // Cleared after every run, whether it finished, was interrupted or failed.
                    ColorLogic.lastColorUpdate = null;

                    // The continuation runs last, after the layers are gone and CurrentTransition
                    // is reset, so it can begin another transition. It runs on interrupted and
                    // failed runs too.
                    pck.ActionData?.Invoke();
                }
            };
        }

        /// <summary>
        /// An immediate wipe with the "Escape" cue that blanks every row before completing.
        /// </summary>
        public Action<ScenePackage> TR_LineWipeScreenEscape
        {
            get => (ScenePackage pck) =>
            {
                try
                {
                    CharLayer cl = pck.Raster.AddNewLayer<CharLayer>();
                    cl.SetTransparent();
                    CharLayer cl_i = pck.Raster.AddNewLayer<CharLayer>();
                    cl_i.SetTransparent();


                    int width = pck.Raster.Width;
                    int height = pck.Raster.Height;

                    List<int> all_lines = new List<int>();
                    for (int i = 0; i < height; i++) all_lines.Add(i);
                    Queue<int> line_order = new Queue<int>(all_lines.OrderBy(it => Globals.IntemporalRandom.Next()).ToList());

                    // The step limit equals the row count, so with no start delay every row gets
                    // wiped. With 30 rows, steps 1 to 30 each blank one row, and step 31 (tick 31
                    // > 30) runs the completion.
                    int tickacc = line_order.Count;
                    int tick = 0;

                    long prevFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentTransition == "TR_LineWipeScreenEscape")
                    {
                        if (GameEngine.Frame == prevFrame) { Thread.Sleep(10); continue; }
                        prevFrame = GameEngine.Frame;

                        if (tick == 0)
                        {
                            MusicLogic.StopMusic();
                            SfxLogic.FireSfx("Escape");
                        }

                        // Unlike the other wipes, there is no 10-step delay before the first row
                        // is blanked.
                        if (line_order.Count > 0)
                        {
                            var line = line_order.Dequeue();
                            for (int i = 0; i < width; i++)
                                ColorGrid.ColorizeRegion(i, line, ConsoleColor.Black, ConsoleColor.White);

                            cl.WriteLine(AsciiHelpers.GetFilledLine(' ', width), 0, line);
                        }

                        tick++;
                        if (tick > tickacc)
                        {
                            ActionFactory.UseScreenshotNextFullContextTransaction = true;
                            ActionFactory.TransitionScreenshot = AsciiHelpers.GetFilled2dCharArray(width, height, ' ');

                            BattleSceneController.BattleForceUpdate();
                            ActionFactory.CurrentBackground = null;

                            GameEngine.Background_SubRaster.ClearLayers();
                            GameEngine.Foreground_SubRaster.ClearLayers();

                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorLogic.Throw(e);
                }
                finally
                {
                    pck.Raster.ClearLayers();
                    if (ActionFactory.CurrentTransition == "TR_LineWipeScreenEscape")
                        ActionFactory.CurrentTransition = null;

                    pck.ActionData?.Invoke();
                }
            };
        }
        /// <summary>
        /// Draws a saved screenshot, or the live raster if none is saved, then overwrites its rows
        /// in random order with '¶' lines. It ends one step after the last row and then runs
        /// pck.ActionData.
        /// </summary>
        public Action<ScenePackage> TR_LineWipeScreenReverseShow
        {
            get => (ScenePackage pck) =>
            {
                try
                {
                    char[][] screenshot = ActionFactory.TransitionScreenshot ?? Globals.raster.GetRaster();
                    // The screenshot is cleared once taken, so each stored screenshot is shown by
                    // only one run.
                    ActionFactory.TransitionScreenshot = null;
                    CharLayer cl = pck.Raster.AddNewLayer<CharLayer>();
                    cl.WriteText(screenshot);

                    int width = pck.Raster.Width;
                    int height = pck.Raster.Height;

                    List<int> all_lines = new List<int>();
                    for (int i = 0; i < height; i++) all_lines.Add(i);
                    Queue<int> line_order = new Queue<int>(all_lines.OrderBy(it => Globals.IntemporalRandom.Next()).ToList());

                    // With 30 rows, rows are replaced on steps 1 to 30, and step 31 exits. No
                    // completion steps run here besides those in finally.
                    int tickacc = line_order.Count;
                    int tick = 0;

                    long prevFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentTransition == "TR_LineWipeScreenReverseShow")
                    {
                        if (GameEngine.Frame == prevFrame) { Thread.Sleep(10); continue; }
                        prevFrame = GameEngine.Frame;

                        if (tick == 0)
                        {
                            SfxLogic.FireSfx("LoadedFirmware");
                        }

                        if (line_order.Count > 0)
                        {
                            var line = line_order.Dequeue();
                            // The row is replaced with a full-width line of '¶' characters rather
                            // than spaces.
                            cl.WriteLine(AsciiHelpers.GetFilledLine('¶', width), 0, line);
                        }

                        tick++;
                        if (tick > tickacc)
                        {
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorLogic.Throw(e);
                }
                finally
                {
                    pck.Raster.ClearLayers();
                    if (ActionFactory.CurrentTransition == "TR_LineWipeScreenReverseShow")
                        ActionFactory.CurrentTransition = null;

                    pck.ActionData?.Invoke();
                }
            };
        }
        /// <summary>
        /// Applies the pending fight result once and draws a bordered box around the fight text.
        /// For the first 20 steps the text alternates between the new and previous fight strings,
        /// then settles on the new one, and the run ends after 61 steps.
        /// </summary>
        public Action<ScenePackage> TR_ShowCoreBattleStat
        {
            get => (ScenePackage pck) =>
            {
                try
                {
                    CharLayer fg = pck.Raster.AddNewLayer<CharLayer>();
                    fg.SetTransparent();
                    int width = pck.Raster.Width;
                    int height = pck.Raster.Height;

                    // Flags
                    bool shkinit = false;

                    // Constants
                    int anim_duration = 60;

                    // Variables
                    int ctx = 0;
                    long prevFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentTransition == "TR_ShowCoreBattleStat")
                    {
                        if (GameEngine.Frame == prevFrame) { Thread.Sleep(10); continue; }
                        prevFrame = GameEngine.Frame;

                        // Recomputed every step from the current fight text's length: length 6
                        // puts the box at x 90, and length 10 at x 86. The y position stays at 21.
                        int cx = 90 - (CoreBattleContext.Instance.CurrentFight.Length - 6);
                        int cy = 21;

                        // First step only: the result side and damage are read and applied through
                        // ProcessFight, then a box sized to the new text is drawn.
                        if (ctx == 0)
                        {
                            fg.SetTransparent();
                            shkinit = true;
                            CoreBattleSide result_eff = CoreBattleContext.Instance.ResultSide;
                            int result_dmg = CoreBattleContext.Instance.ResultDmg;
                            CoreBattleContext.Instance.ProcessFight(result_eff, result_dmg);
                            string currstat = CoreBattleContext.Instance.CurrentFight;
                            // The box is length + 8 wide and 5 high. The bracketed text, 2
                            // characters longer than the string, is written at cx + 3 on row cy +
                            // 2, the box's middle row, so it ends inside the right border.
                            char[][] borderBox = AsciiHelpers.GetFilled2dCharArrayWithBorder(currstat.Length + 8, 5, ' ', '┼');
                            fg.WriteText(borderBox, cx, cy);
                        }
                        // anim_duration / 3 is 20, so the alternation stops at step 20.
                        if (ctx == anim_duration / 3)
                        {
                            shkinit = false;
                        }

                        if (shkinit)
                        {
                            // ctx / 3 % 2 switches every 3 steps: steps 0 to 2 show the current
                            // fight, 3 to 5 the previous one, 6 to 8 the current one, and so on
                            // until step 19.
                            if (ctx / 3 % 2 == 0)
                            {
                                string currstat = CoreBattleContext.Instance.CurrentFight;
                                fg.WriteText($"[{currstat}]", cx + 3, cy + 2);
                            }
                            else
                            {
                                string currstat = CoreBattleContext.Instance.PrevFight;
                                fg.WriteText($"[{currstat}]", cx + 3, cy + 2);
                            }
                        }
                        else
                        {
                            string currstat = CoreBattleContext.Instance.CurrentFight;
                            fg.WriteText($"[{currstat}]", cx + 3, cy + 2);
                        }


                        ctx++;
                        // ctx runs from 0 to 60 before this test passes, giving 61 drawn steps.
                        if (ctx > anim_duration)
                        {
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorLogic.Throw(e);
                }
                finally
                {
                    pck.Raster.ClearLayers();
                    if (ActionFactory.CurrentTransition == "TR_ShowCoreBattleStat")
                        ActionFactory.CurrentTransition = null;

                    // As in the wipes, the continuation runs after cleanup whether the run
                    // finished, was interrupted or failed.
                    pck.ActionData?.Invoke();
                }
            };
        }
    }
}
