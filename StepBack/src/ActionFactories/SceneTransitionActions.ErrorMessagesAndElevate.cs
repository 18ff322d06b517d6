/*
 * Holds the scene transitions that run as frame-paced animations on the package's raster: fake and
 * real error screens, two "elevate" sequences, an enemy death burst and an image wave. Each
 * property returns a new lambda that adds layers to pck.Raster and counts passes in a local
 * duration. It loops while ActionFactory.CurrentTransition still equals its own name, doing one
 * step per new GameEngine.Frame. Its finally block clears the layers and resets CurrentTransition
 * only if that name is still set. State shared between them includes ColorGrid.FreezeColoring,
 * ActionFactory.TransitionScreenshot, UseScreenshotNextFullContextTransaction and Program.error.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.Rendering.Voice;
using StepBack.WorldEmulator;
using System.Diagnostics;
using System.Drawing;

namespace StepBack.ActionFactories
{
    // This Module denotes generic and resuseable Actions related to the Gameloop for ordinary Scene/Stage traversal
    internal partial class SceneTransitionActions
    {
        /// <summary>
        /// Collapses the current screen into particles, shows the exception in ctx_payload in dark
        /// red, stops the music, then waits for Enter before clearing Program.error. Being an
        /// expression-bodied property, every read builds a fresh delegate, so the locals below are
        /// per run.
        /// </summary>
        public Action<ScenePackage> TR_FakeErrorMessage => (ScenePackage pck) =>
    {
        // Taken before any layer is added, so the particles are built from exactly what was on
        // screen when the transition began.
        char[][] backup = Globals.raster.GetRaster();
        try
        {
            CharLayer? errorMsg = pck.Raster.AddNewLayer<CharLayer>();

            Exception? ex = pck.ctx_payload as Exception;
            // Drops any stored screenshot, so code reading TransitionScreenshot after this sees
            // null.
            ActionFactory.TransitionScreenshot = null;
            CharLayer? burnAwayCover = pck.Raster.AddNewLayer<CharLayer>();
            burnAwayCover.SetTransparent();
            int cW = pck.Raster.Width;
            int cH = pck.Raster.Height;
            char[][] errMsg = null;
            try
            {
                // try turning the exception into a pretty presentation
                var errMsgPanel = new ConsoleTextPanel(cW - 3, cH * 4, ex.ToString(), ' ', 3, false);
                errMsg = errMsgPanel.GetRaster();
            }
            catch
            {
                // If the panel can't be built, the text is only logged and return skips straight
                // to finally, which clears the layers and releases CurrentTransition without any
                // animation.
                Globals.Logger?.Message(ex.ToString());
                return;
            }
            // Coloring stays frozen for the whole run; finally unfreezes it on every exit path.
            ColorGrid.ColorizeScreen(ConsoleColor.Black, ConsoleColor.DarkRed);
            ColorGrid.FreezeColoring = true;
            // -- MUSIC --
            MusicLogic.HoldOnMusic(false);
            MusicLogic.StopMusic();
            // bombs away..
            var particles = new List<CharParticle>();
            for (int y = 0; y < cH; y++)
            {
                for (int x = 0; x < cW; x++)
                {
                    char c = backup[y][x];
                    var point = new Point(x, y);
                    var target = new Point(cW / 2, cH / 2);
                    var particle = new CharParticle(c, point, target, -1, .03d, 3, false);
                    particles.Add(particle);
                }
            }
            // The exit prompt and input check start only once duration passes 42, that is from the
            // 43rd frame on.
            const int durationThreshold = 42;
            int duration = 0;
            long workingFrame = GameEngine.Frame;
            // Another caller changing CurrentTransition ends this loop at the next check, so the
            // animation can be cut short from outside.
            while (ActionFactory.CurrentTransition == "TR_FakeErrorMessage")
            {
                // Polls every 10 ms until the engine frame changes; if several frames pass during
                // one sleep, only one animation step is taken.
                if (GameEngine.Frame == workingFrame)
                {
                    Thread.Sleep(10);
                    continue;
                }
                workingFrame = GameEngine.Frame;
                // The cover is wiped each frame and every particle redrawn at its next position;
                // positions that land off screen are skipped by IsInbound.
                burnAwayCover.ResetLayer();
                foreach (var particle in particles)
                {
                    var point = particle.GetNext();
                    var cC = particle.c;
                    int cX = point.X;
                    int cY = point.Y;
                    if (AsciiHelpers.IsInbound(cW, cH, cX, cY))
                        burnAwayCover.WriteChar(cC, cX, cY);
                }
                if (duration == 0)
                {
                    SfxLogic.FireSfx("Destroy");
                }
                // The error text is written once, on the 26th frame, to a layer that is never
                // reset, so it stays visible until finally clears the layers.
                if (duration == 25)
                {
                    errorMsg.WriteText(errMsg, false);
                }
                duration++;
                // Because burnAwayCover is reset every frame, the 40x3 box at column 3, row cH-5
                // and the prompt on its middle row (cH-4) are redrawn on each pass.
                if (duration > durationThreshold)
                {
                    char[][] exitBox = AsciiHelpers.GetFilled2dCharArrayWithBorder(40, 3, ' ', '┼');
                    burnAwayCover.WriteText(exitBox, 3, cH - 5);
                    burnAwayCover.WriteLine("Press action to restart", 6, cH - 4);

                    // Input is looked at only after the prompt appears, so a key pressed earlier
                    // stays pending until then. Enter ends the run; any other key is cleared so it
                    // can't be read again on the next frame.
                    if (pck.fn_input != null)
                    {
                        if (pck.fn_input == ConsoleKey.Enter)
                        {
                            Program.error = false;
                            break;
                        }
                        else
                        {
                            pck.fn_input = null;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Errors from the animation are only logged; finally still restores coloring and
            // releases the transition.
            Globals.Logger?.Message(ex.ToString());
        }
        finally
        {
            ColorGrid.FreezeColoring = false;
            pck.Raster.ClearLayers();
            // The check keeps a transition that someone else started from being cancelled here.
            if (ActionFactory.CurrentTransition == "TR_FakeErrorMessage") ActionFactory.CurrentTransition = null;
        }
    };
        /// <summary>
        /// Runs the same screen collapse as TR_FakeErrorMessage but leaves the music alone and
        /// shows a "continue" prompt. When ctx_payload is not an Exception, it builds one from a
        /// fixed message plus GenerateFakeStackTrace().
        /// </summary>
        public Action<ScenePackage> TR_FakeErrorMessageReboot => (ScenePackage pck) =>
    {
        char[][] backup = Globals.raster.GetRaster();
        try
        {
            CharLayer? errorMsg = pck.Raster.AddNewLayer<CharLayer>();

            Exception? ex = pck.ctx_payload as Exception;
            if (ex == null)
            {
                // This fallback means the message panel always has text to show, even when the
                // caller passes no exception.
                ex = new Exception($"\r\nSimulation encountered a critical error\r\nEngine seats completely full.\r\n\r\n{GenerateFakeStackTrace()}");
            }
            ActionFactory.TransitionScreenshot = null;
            CharLayer? burnAwayCover = pck.Raster.AddNewLayer<CharLayer>();
            burnAwayCover.SetTransparent();
            int cW = pck.Raster.Width;
            int cH = pck.Raster.Height;
            char[][] errMsg = null;
            try
            {
                // try turning the exception into a pretty presentation
                var errMsgPanel = new ConsoleTextPanel(cW - 3, cH * 4, ex.ToString(), ' ', 3, false);
                errMsg = errMsgPanel.GetRaster();
            }
            catch
            {
                Globals.Logger?.Message(ex.ToString());
                return;
            }
            // Unlike TR_FakeErrorMessage, the music is neither released nor stopped here.
            ColorGrid.ColorizeScreen(ConsoleColor.Black, ConsoleColor.DarkRed);
            ColorGrid.FreezeColoring = true;
            // bombs away..
            var particles = new List<CharParticle>();
            for (int y = 0; y < cH; y++)
            {
                for (int x = 0; x < cW; x++)
                {
                    char c = backup[y][x];
                    var point = new Point(x, y);
                    var target = new Point(cW / 2, cH / 2);
                    var particle = new CharParticle(c, point, target, -1, .03d, 3, false);
                    particles.Add(particle);
                }
            }
            const int durationThreshold = 42;
            int duration = 0;
            long workingFrame = GameEngine.Frame;
            while (ActionFactory.CurrentTransition == "TR_FakeErrorMessageReboot")
            {
                if (GameEngine.Frame == workingFrame)
                {
                    Thread.Sleep(10);
                    continue;
                }
                workingFrame = GameEngine.Frame;
                burnAwayCover.ResetLayer();
                foreach (var particle in particles)
                {
                    var point = particle.GetNext();
                    var cC = particle.c;
                    int cX = point.X;
                    int cY = point.Y;
                    if (AsciiHelpers.IsInbound(cW, cH, cX, cY))
                        burnAwayCover.WriteChar(cC, cX, cY);
                }
                if (duration == 0)
                {
                    SfxLogic.FireSfx("Destroy");
                }
                if (duration == 25)
                {
                    // As in TR_FakeErrorMessage, the text appears on the 26th frame and persists
                    // on an unreset layer.
                    errorMsg.WriteText(errMsg, false);
                }
                duration++;
                if (duration > durationThreshold)
                {
                    char[][] exitBox = AsciiHelpers.GetFilled2dCharArrayWithBorder(40, 3, ' ', '┼');
                    burnAwayCover.WriteText(exitBox, 3, cH - 5);
                    burnAwayCover.WriteLine("Press action to continue", 6, cH - 4);

                    if (pck.fn_input != null)
                    {
                        if (pck.fn_input == ConsoleKey.Enter)
                        {
                            // Enter clears the global error flag and leaves the loop; finally then
                            // clears the layers.
                            Program.error = false;
                            break;
                        }
                        else
                        {
                            pck.fn_input = null;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Globals.Logger?.Message(ex.ToString());
        }
        finally
        {
            ColorGrid.FreezeColoring = false;
            pck.Raster.ClearLayers();
            if (ActionFactory.CurrentTransition == "TR_FakeErrorMessageReboot") ActionFactory.CurrentTransition = null;
        }
    };

        /// <summary>
        /// Plays a 90-frame glitch sequence over a snapshot of the screen. It switches music to the
        /// track named by a string payload and shows an intro panel and then an outro panel. At the
        /// end it sets the "ELEVATEDCORE" animation background and stores the final screen as
        /// TransitionScreenshot.
        /// </summary>
        public Action<ScenePackage> TR_CoreElevate => (ScenePackage pck) =>
    {
        char[][] flashSnapshot = Globals.raster.GetRaster();
        try
        {
            CharLayer? flashPull = pck.Raster.AddNewLayer<CharLayer>();

            // A payload is at most one of Exception or string; nextIndex is what PlayMusic
            // receives, and it is null when the payload isn't a string.
            Exception? ex = pck.ctx_payload as Exception;
            string? nextIndex = pck.ctx_payload as string;
            string textIn = $"\r\n\r\n> Core Elevation\r\n\r\n\r\n\r\n";
            string textOut = $"\r\n\r\n> HARMONIZING CONFLICT AREA\r\n> PURGING TEMPORAL SYSTEM\r\n> DEPLOYING SECURITY\r\n\r\n";
            CharLayer? flashCover = pck.Raster.AddNewLayer<CharLayer>();
            flashCover.SetTransparent();
            int cW = pck.Raster.Width;
            int cH = pck.Raster.Height;
            // Both panels are assigned in the try below; because the catch returns, textInPanel is
            // definitely assigned before the loop uses it.
            char[][] textInPanel,
                     textOutPanel = null;
            try
            {
                int textPanelW = 50;
                int textPanelH = 10;
                // Both panels are 50x10 with a '┼' border character.
                var textPanelIn = new ConsoleTextPanel(textPanelW, textPanelH, textIn, '┼', 1, false);
                textInPanel = textPanelIn.GetRaster();

                var textPanelOut = new ConsoleTextPanel(textPanelW, textPanelH, textOut, '┼', 1, false);
                textOutPanel = textPanelOut.GetRaster();
            }
            catch
            {
                Globals.Logger?.Message(ex.ToString());
                return;
            }
            ColorGrid.ColorizeScreen(ConsoleColor.Black, ConsoleColor.White);
            ColorGrid.FreezeColoring = true;
            // The loop ends once duration exceeds 89, after 90 frames.
            const int durationThreshold = 89;
            int duration = 0;
            long workingFrame = GameEngine.Frame;

            while (ActionFactory.CurrentTransition == "TR_CoreElevate")
            {
                if (GameEngine.Frame == workingFrame)
                {
                    Thread.Sleep(10);
                    continue;
                }
                workingFrame = GameEngine.Frame;
                if (duration < 40)
                    flashCover.ResetLayer();

                if (duration == 0)
                {
                    // The snapshot goes onto flashPull, which is never reset, so the random stamps
                    // written in later frames accumulate on top of it until frame 40.
                    flashPull.WriteText(flashSnapshot, false);

                    SfxLogic.FireSfx("LoadedFirmware");
                    MusicLogic.StopMusic();
                    MusicLogic.PlayMusic(nextIndex);
                    // The new track is played and then held. TR_FakeErrorMessage releases this
                    // hold before stopping music.
                    MusicLogic.HoldOnMusic(true);

                    // OutputGlitch stays on until the final frame below turns it off; an early
                    // exit through catch leaves it set.
                    Globals.Flags.OutputGlitch = true;
                }
                if (duration > 5)
                {
                    // Next(117) gives a column in 0 to 116 and Next(29) a row in 0 to 28, so
                    // stamps may start near the right edge.
                    int randX = Globals.IntemporalRandom.Next(117);
                    int randY = Globals.IntemporalRandom.Next(29);
                    flashPull.WriteText("¶ ¶ ¶ ¶ ¶", randX, randY, false);
                }
                if (duration > 15)
                {
                    int randX = Globals.IntemporalRandom.Next(117);
                    int randY = Globals.IntemporalRandom.Next(29);
                    // From frame 17 on, a blank run of five spaces is stamped each frame, punching
                    // holes into the accumulated pattern.
                    flashPull.WriteText("     ", randX, randY, false);
                }
                if (duration > 45)
                {
                    int randX = Globals.IntemporalRandom.Next(117);
                    int randY = Globals.IntemporalRandom.Next(29);
                    flashPull.WriteText("¶#¶#¶", randX, randY, false);
                }
                // For frames 21 to 39 the intro panel is rewritten at (4,2) and the Text_Stop
                // sound fires on each of those 19 frames.
                if (duration > 20 && duration < 40)
                {
                    flashPull.WriteText(textInPanel, 4, 2, false);
                    SfxLogic.FireSfx("Text_Stop");
                }
                if (duration == 40)
                {
                    // A fresh snapshot is taken of the whole raster, so the frozen background from
                    // here on includes the noise gathered so far.
                    flashSnapshot = Globals.raster.GetRaster();
                    flashPull.WriteText(flashSnapshot, false);

                    flashPull.WriteText(textOutPanel, 4, 2, false);
                    SfxLogic.FireSfx("Text_Stop");

                    // Rebuilds the layer list so only flashCover and flashPull remain, registered
                    // in that order.
                    pck.Raster.ClearLayers();
                    pck.Raster.RegisterLayer(flashCover);
                    pck.Raster.RegisterLayer(flashPull);
                }

                if (duration > 40)
                {
                    // After frame 40 each pass restores the frame-40 snapshot and the outro panel.
                    // Stamps written later in the same pass therefore last one frame instead of
                    // piling up.
                    flashPull.WriteText(flashSnapshot, false);
                    flashPull.WriteText(textOutPanel, 4, 2, false);
                }
                if (duration > 65)
                {
                    int randX = Globals.IntemporalRandom.Next(117);
                    int randY = Globals.IntemporalRandom.Next(29);
                    flashPull.WriteText("##########", randX, randY, false);
                }
                if (duration > 75)
                {
                    // From frame 77 on, 34 random bars are stamped per frame, filling more of the
                    // screen as the end nears.
                    for (int i = 0; i < 34; i++)
                    {
                        int randX = Globals.IntemporalRandom.Next(117);
                        int randY = Globals.IntemporalRandom.Next(29);
                        flashPull.WriteText("▓▓▓▓▓▓▓▓▓▓▓", randX, randY, false);
                    }
                }

                if (duration > 45)
                {
                    // These are growing columns of PickNoisePattern() text. They start at frames 46, 51 and 55,
                    // and each gains one row per frame, so by frame 89 the first column has 44
                    // rows and runs past a 30-row screen.
                    for (int i = 0; i < (duration - 45); i++)
                        flashPull.WriteText(PickNoisePattern(), 56, 4 + i, false);
                }
                // The second and third columns sit 20 and 40 cells to the right of the first, at x
                // 76 and 96.
                if (duration > 50)
                {
                    for (int i = 0; i < (duration - 50); i++)
                        flashPull.WriteText(PickNoisePattern(), 76, 4 + i, false);
                }
                if (duration > 55)
                {
                    for (int i = 0; i < (duration - 55); i++)
                        flashPull.WriteText(PickNoisePattern(), 96, 4 + i, false);
                }
                duration++;
                if (duration > durationThreshold)
                {
                    // The glitch flag is cleared and the background switched only on this normal
                    // exit, not when the loop ends because CurrentTransition changed.
                    Globals.Flags.OutputGlitch = false;
                    ActionFactory.SetAnimationBackground("ELEVATEDCORE", true);
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            Globals.Logger?.Message(ex.ToString());
        }
        finally
        {
            // Captured before ClearLayers runs, on every exit path, so the next transition can
            // start from the screen as this one left it.
            ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
            ColorGrid.FreezeColoring = false;
            pck.Raster.ClearLayers();
            if (ActionFactory.CurrentTransition == "TR_CoreElevate") ActionFactory.CurrentTransition = null;
        }
    };
        /// <summary>
        /// Collapses the screen into particles while the music switches to the track named by a
        /// string payload. At frame 40 the background becomes BG_Empty and a two-line panel is
        /// shown. On the 46th frame it stores a screenshot and sets the BG_StaticImage background.
        /// </summary>
        public Action<ScenePackage> TR_ChrononElevate => (ScenePackage pck) =>
    {
        char[][] flashSnapshot = Globals.raster.GetRaster();
        // TR_WaveEffect sets this flag; when it is set, the stored screenshot replaces the live
        // raster as the starting image. Clearing the flag means only one transition consumes that
        // screenshot.
        if (ActionFactory.UseScreenshotNextFullContextTransaction)
        {
            flashSnapshot = ActionFactory.TransitionScreenshot;
            ActionFactory.UseScreenshotNextFullContextTransaction = false;
        }
        try
        {
            CharLayer? textCover = pck.Raster.AddNewLayer<CharLayer>();

            Exception? ex = pck.ctx_payload as Exception;
            string? nextIndex = pck.ctx_payload as string;
            string textIn = $"\r\n\r\n> Elevated Simulation Privileges\r\n\r\n\r\n\r\n";
            string textIn2 = $"\r\n\r\n> Elevated Simulation Privileges\r\n\r\n> Entering Subsystem\r\n\r\n";
            CharLayer? flashCover = pck.Raster.AddNewLayer<CharLayer>();
            flashCover.SetTransparent();
            int cW = pck.Raster.Width;
            int cH = pck.Raster.Height;
            char[][] textInPanel,
                     textIn2Panel = null;
            try
            {
                int textPanelW = 50;
                int textPanelH = 10;
                var textPanelIn = new ConsoleTextPanel(textPanelW, textPanelH, textIn, '┼', 1, false);
                textInPanel = textPanelIn.GetRaster();

                var textPanelIn2 = new ConsoleTextPanel(textPanelW, textPanelH, textIn2, '┼', 1, false);
                textIn2Panel = textPanelIn2.GetRaster();
            }
            catch
            {
                Globals.Logger?.Message(ex.ToString());
                return;
            }
            ColorGrid.ColorizeScreen(ConsoleColor.Black, ConsoleColor.White);
            ColorGrid.FreezeColoring = true;

            var particles = new List<CharParticle>();
            for (int y = 0; y < cH; y++)
            {
                for (int x = 0; x < cW; x++)
                {
                    // The snapshot is indexed [y][x] across the whole raster, so a stored
                    // screenshot smaller than the raster throws here; the outer catch logs it.
                    char c = flashSnapshot[y][x];
                    var point = new Point(x, y);
                    var target = new Point(cW / 2, cH / 2);
                    // These particles use a larger step and a different last flag than the error
                    // screens, so the collapse moves differently.
                    var particle = new CharParticle(c, point, target, -1, .05d, 5, true);
                    particles.Add(particle);
                }
            }
            // The sequence ends once duration exceeds 45, after 46 frames.
            const int durationThreshold = 45;
            int duration = 0;
            long workingFrame = GameEngine.Frame;
            while (ActionFactory.CurrentTransition == "TR_ChrononElevate")
            {
                if (GameEngine.Frame == workingFrame)
                {
                    Thread.Sleep(10);
                    continue;
                }
                workingFrame = GameEngine.Frame;
                flashCover.ResetLayer();
                foreach (var particle in particles)
                {
                    var point = particle.GetNext();
                    var cC = particle.c;
                    int cX = point.X;
                    int cY = point.Y;
                    if (AsciiHelpers.IsInbound(cW, cH, cX, cY))
                        flashCover.WriteChar(cC, cX, cY);
                }
                if (duration == 0)
                {
                    SfxLogic.FireSfx("CorruptionDamage");
                    SfxLogic.FireSfx("LoudBang");

                    // Music is switched without HoldOnMusic, unlike TR_CoreElevate.
                    MusicLogic.StopMusic();
                    MusicLogic.PlayMusic(nextIndex);
                }
                if (duration > 20 && duration < 40)
                {
                    textCover.WriteText(textInPanel, 4, 2, false);
                    SfxLogic.FireSfx("Text_Stop");
                }
                if (duration == 40)
                {
                    // The background is emptied first, so the snapshot taken next shows the screen
                    // without the old animated background.
                    ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = GameEngine.Background_SubRaster, Name = "BG_Empty" });
                    flashSnapshot = Globals.raster.GetRaster();
                    textCover.WriteText(flashSnapshot, false);

                    textCover.WriteText(textIn2Panel, 4, 2, false);
                    SfxLogic.FireSfx("Text_Stop");

                    // As in TR_CoreElevate, only the two layers of this transition stay
                    // registered, flashCover first.
                    pck.Raster.ClearLayers();
                    pck.Raster.RegisterLayer(flashCover);
                    pck.Raster.RegisterLayer(textCover);
                }
                if (duration > 40)
                {
                    // The frozen frame-40 image and the second panel are rewritten each pass,
                    // while flashCover keeps showing the moving particles.
                    textCover.WriteText(flashSnapshot, false);
                    textCover.WriteText(textIn2Panel, 4, 2, false);
                }

                duration++;
                if (duration > durationThreshold)
                {
                    flashSnapshot = Globals.raster.GetRaster();
                    // Passing null to KeepTheseForegroundLayers is done before the screenshot is
                    // stored and the static-image background is set.
                    ActionFactory.KeepTheseForegroundLayers(null);
                    ActionFactory.TransitionScreenshot = flashSnapshot;
                    ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = GameEngine.Background_SubRaster, Name = "BG_StaticImage" });
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            Globals.Logger?.Message(ex.ToString());
        }
        finally
        {
            // This overwrites the screenshot stored on the last frame with the raster as it is at
            // exit, after the background change.
            ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
            ColorGrid.FreezeColoring = false;
            pck.Raster.ClearLayers();
            if (ActionFactory.CurrentTransition == "TR_ChrononElevate") ActionFactory.CurrentTransition = null;
        }
    };

        /// <summary>
        /// Shows a real exception from ctx_payload in white on dark blue over a collapsing screen
        /// and waits for Enter. Unlike the fake variants, it restores the previous screen colors
        /// when it finishes.
        /// </summary>
        public Action<ScenePackage> TR_ErrorMessage => (ScenePackage pck) =>
    {
        // The color state is saved before ColorizeScreen below, so finally can reload it on every
        // exit path.
        var colorBackup = ColorGrid.GetColorBackup();
        char[][] backup = Globals.raster.GetRaster();
        try
        {
            CharLayer? errorMsg = pck.Raster.AddNewLayer<CharLayer>();

            Exception? ex = pck.ctx_payload as Exception;
            ActionFactory.TransitionScreenshot = null;
            CharLayer? burnAwayCover = pck.Raster.AddNewLayer<CharLayer>();
            burnAwayCover.SetTransparent();
            int cW = pck.Raster.Width;
            int cH = pck.Raster.Height;
            char[][] errMsg = null;
            try
            {
                // try turning the exception into a pretty presentation
                var errMsgPanel = new ConsoleTextPanel(cW - 3, cH * 4, ex.ToString(), ' ', 3, false);
                errMsg = errMsgPanel.GetRaster();
            }
            catch
            {
                Globals.Logger?.Message(ex.ToString());
                return;
            }
            // The colors differ from the fake error screens, which leave the screen dark red until
            // something else recolors it.
            ColorGrid.ColorizeScreen(ConsoleColor.DarkBlue, ConsoleColor.White);
            ColorGrid.FreezeColoring = true;
            // bombs away..
            var particles = new List<CharParticle>();
            for (int y = 0; y < cH; y++)
            {
                for (int x = 0; x < cW; x++)
                {
                    char c = backup[y][x];
                    var point = new Point(x, y);
                    var target = new Point(cW / 2, cH / 2);
                    var particle = new CharParticle(c, point, target, -1, .03d, 3, false);
                    particles.Add(particle);
                }
            }
            const int durationThreshold = 42;
            int duration = 0;
            long workingFrame = GameEngine.Frame;
            while (ActionFactory.CurrentTransition == "TR_ErrorMessage")
            {
                if (GameEngine.Frame == workingFrame)
                {
                    Thread.Sleep(10);
                    continue;
                }
                workingFrame = GameEngine.Frame;
                burnAwayCover.ResetLayer();
                foreach (var particle in particles)
                {
                    var point = particle.GetNext();
                    var cC = particle.c;
                    int cX = point.X;
                    int cY = point.Y;
                    if (AsciiHelpers.IsInbound(cW, cH, cX, cY))
                        burnAwayCover.WriteChar(cC, cX, cY);
                }
                if (duration == 0)
                {
                    SfxLogic.FireSfx("Destroy");
                }
                if (duration == 25)
                {
                    errorMsg.WriteText(errMsg, false);
                }
                duration++;
                if (duration > durationThreshold)
                {
                    char[][] exitBox = AsciiHelpers.GetFilled2dCharArrayWithBorder(40, 3, ' ', '┼');
                    burnAwayCover.WriteText(exitBox, 3, cH - 5);
                    // The prompt text is longer than in the fake variants but still fits inside
                    // the 40-wide box.
                    burnAwayCover.WriteLine("Press action button to resume", 6, cH - 4);

                    if (pck.fn_input != null)
                    {
                        if (pck.fn_input == ConsoleKey.Enter)
                        {
                            // When a debugger is attached, Enter pauses execution here with the
                            // exception held in a local, before the error flag is cleared and the
                            // loop exits.
                            if (Debugger.IsAttached)
                            {
                                Exception localEx = ex;
                                Debugger.Break();
                            }
                            Program.error = false;
                            break;
                        }
                        else
                        {
                            pck.fn_input = null;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Globals.Logger?.Message(ex.ToString());
        }
        finally
        {
            ColorGrid.FreezeColoring = false;
            // Reloaded after unfreezing, so the restored colors aren't blocked by the freeze.
            ColorGrid.ReloadFromBackup(colorBackup);
            pck.Raster.ClearLayers();
            if (ActionFactory.CurrentTransition == "TR_ErrorMessage") ActionFactory.CurrentTransition = null;
        }
    };

        // ---- (SCENE TRANSITIONS) ----

        public Action<ScenePackage> TR_EnemyDeath => (ScenePackage pck) =>
    {
        // Bursts the character art in ctx_payload into particles at the enemy's screen position
        // for 43 frames. On the first frame it also plays a scream voice and the Destroy sound,
        // forces a battle redraw and sets GlitchTilt to 8. Errors are passed to ErrorLogic.Throw
        // instead of being logged.
        try
        {
            char[][] ai = pck.ctx_payload as char[][];
            CharLayer? flashExplosionEffect = pck.Raster.AddNewLayer<CharLayer>();
            flashExplosionEffect.SetTransparent();
            int sW = pck.Raster.Width;
            int sH = pck.Raster.Height;
            // The width is taken from the first row, so the art must be a non-empty array whose
            // rows are at least that long. A null or empty payload throws, and the exception goes
            // to ErrorLogic.Throw.
            int aiW = ai[0].Length;
            int aiH = ai.Length;
            char[][] blankai = AsciiHelpers.GetFilled2dCharArray(aiW, aiH);
            int entity_x = aiW - 4;
            // Without ctx_target the art is centred; for a 120x30 screen and 20x10 art, the
            // top-left lands at (50, 10).
            int entity_xTarget = pck.ctx_target?.X ?? ((sW / 2) - (aiW / 2));
            int entity_yTarget = pck.ctx_target?.Y ?? ((sH / 2) - (aiH / 2));
            var particles = new List<CharParticle>();
            for (int y = 0; y < aiH; y++)
            {
                for (int x = 0; x < aiW; x++)
                {
                    char c = ai[y][x];
                    var point = new Point(x, y);
                    // Particle coordinates are relative to the art and collapse toward its own
                    // centre; the screen offset is added when drawing.
                    var target = new Point(aiW / 2, aiH / 2);
                    var particle = new CharParticle(c, point, target);
                    particles.Add(particle);
                }
            }
            const int durationThreshold = 42;
            int duration = 0;
            long workingFrame = GameEngine.Frame;
            while (ActionFactory.CurrentTransition == "TR_EnemyDeath")
            {
                if (GameEngine.Frame == workingFrame)
                {
                    Thread.Sleep(10);
                    continue;
                }
                workingFrame = GameEngine.Frame;
                flashExplosionEffect.ResetLayer();
                // A block the size of the art is written at its position every frame, before the
                // particles, under the moving characters.
                flashExplosionEffect.WriteText(blankai, entity_xTarget, entity_yTarget);
                foreach (var particle in particles)
                {
                    var point = particle.GetNext();
                    var c = particle.c;
                    int cx = entity_xTarget + point.X;
                    int cy = entity_yTarget + point.Y;
                    if (AsciiHelpers.IsInbound(sW, sH, cx, cy))
                        flashExplosionEffect.WriteChar(c, cx, cy);
                }
                if (duration == 0)
                {
                    VoiceLogic.FireVoice(NameGenerator.GetCryVoice(), VoiceTemplates.Scream);
                    SfxLogic.FireSfx("Destroy");
                    BattleSceneController.BattleForceUpdate();

                    Globals.Flags.GlitchTilt = 8;
                }
                duration++;
                // The effect ends on its own, with no input wait.
                if (duration > durationThreshold)
                    break;
            }
        }
        catch (Exception ex)
        {
            ErrorLogic.Throw(ex);
        }
        finally
        {
            pck.Raster.ClearLayers();
            if (ActionFactory.CurrentTransition == "TR_EnemyDeath") ActionFactory.CurrentTransition = null;
        }
    };

        /// <summary>
        /// Paints the image named in the payload one pixel row per frame, stretching each pixel
        /// into a full-height screen column of shade characters. It plays the given sound and stops
        /// the music first. At the end it clears backgrounds and foregrounds and sets the
        /// screenshot flag for the next transition.
        /// </summary>
        public Action<ScenePackage> TR_WaveEffect => (ScenePackage pck) =>
    {
        try
        {
            // InPOST stays true for the whole effect and finally resets it on every exit path.
            GameEngine.InPOST = true;
            CharLayer? writeable = pck.Raster.AddNewLayer<CharLayer>();
            writeable.SetTransparent();
            CharLayer? imgCover = pck.Raster.AddNewLayer<CharLayer>();
            imgCover.SetTransparent();

            int cW = pck.Raster.Width;
            int cH = pck.Raster.Height;

            (string imgpath, string sfxIndex) imgArgs = ((string imgpath, string sfxIndex))pck.ctx_payload;
            Bitmap img = new Bitmap(imgArgs.imgpath);
            int imgH = img.Height;
            int duration = 0;
            long workingFrame = GameEngine.Frame;
            while (ActionFactory.CurrentTransition == "TR_WaveEffect")
            {
                if (GameEngine.Frame == workingFrame)
                {
                    // This loop polls every 5 ms rather than 10.
                    Thread.Sleep(5);
                    continue;
                }
                workingFrame = GameEngine.Frame;

                if (duration == 0)
                {
                    MusicLogic.StopMusic();
                    SfxLogic.FireSfx(imgArgs.sfxIndex);
                }
                // Reached only when the image has at least 374 rows, since the loop stops after
                // row imgH-1.
                if (duration == 373)
                {
                    ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                }
                // Row duration of the image is read each frame. For a 2-row image, passes 0 and 1
                // draw rows 0 and 1, and pass 2 draws nothing and exits.
                if (duration < imgH)
                {
                    for (int x = 0; x < img.Width; x++)
                    {
                        Color pixel = img.GetPixel(x, duration);
                        char c = ' ';
                        // Only exact gray values are matched; every other color, including
                        // near-white, becomes a space.
                        if (pixel.R == 255 && pixel.G == 255 && pixel.B == 255)
                        {
                            c = '▓';
                        }
                        else if (pixel.R == 195 && pixel.G == 195 && pixel.B == 195)
                        {
                            c = '▒';
                        }
                        else if (pixel.R == 127 && pixel.G == 127 && pixel.B == 127)
                        {
                            c = '░';
                        }
                        // Each pixel fills its entire column, so the screen shows vertical bands
                        // that change as the rows advance.
                        for (int i = 0; i < cH; i++)
                        {
                            imgCover.WriteChar(c, new Point(x, i));
                        }
                    }
                }
                duration++;
                if (duration > imgH)
                {
                    // The flag and blank screenshot prepare the next transition, such as
                    // TR_ChrononElevate, to start from this screenshot instead of the live raster.
                    ActionFactory.UseScreenshotNextFullContextTransaction = true;
                    ActionFactory.TransitionScreenshot = AsciiHelpers.GetFilled2dCharArray(cW, cH, ' ');
                    BattleSceneController.BattleForceUpdate();
                    ActionFactory.CurrentBackground = null;
                    GameEngine.Background_SubRaster.ClearLayers();
                    GameEngine.Foreground_SubRaster.ClearLayers();
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogic.Throw(ex);
        }
        finally
        {
            // Runs on every exit, including errors, so the flag ends up set and the stored
            // screenshot is the raster at exit, replacing the blank grid from the last pass.
            ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
            ActionFactory.UseScreenshotNextFullContextTransaction = true;
            pck.Raster.ClearLayers();
            if (ActionFactory.CurrentTransition == "TR_WaveEffect") ActionFactory.CurrentTransition = null;
            GameEngine.InPOST = false;
        }
    };


    }
}
