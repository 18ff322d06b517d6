/*
 * Plays scripted scene transitions on the raster carried by a ScenePackage, each one blocking its
 * calling thread with Thread.Sleep or by polling GameEngine.Frame. The reboot transition writes a
 * timed boot log with sound effects and coloured status tags, then resets the world,
 * re-initializes the simulation and repairs the glyph cache along the way. The three animation
 * transitions load frames from CutsceneManager for the string in ctx_payload and render one frame
 * per engine frame. They differ in transparency flags and in whether playback stops or repeats.
 * Every transition clears the package raster's layers when it finishes. It also clears
 * ActionFactory.CurrentTransition only while that still holds its own name, and most of them also
 * leave a screenshot in ActionFactory for the next full-context transition.
 */
using System;
using System.Drawing;
using System.Threading;

using StepBack;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;

using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories;


internal partial class SceneTransitionActions
{
    /// <summary>
    /// Each get returns a new lambda; the work runs only when the returned action is invoked. The
    /// whole sequence is synchronous, so the caller is blocked until the boot log and the garbled
    /// restart text have finished.
    /// </summary>
    public Action<ScenePackage> TR_RebootCutscene2 { get => (ScenePackage pck) => {
        try
        {
            // A transparent CharLayer on the package raster holds every line of the boot log;
            // ResetLayer later wipes it between the log and the restart messages.
            var physLayer = pck.Raster.AddNewLayer<CharLayer>();
            physLayer.SetTransparent();

            // Width positions the status column; height centres the restart messages near the end.
            var raster_width = pck.Raster.Width;
            var raster_height = pck.Raster.Height;

            #region Skybox init

            // Switches the engine's background sub-raster to the animation named BG_Empty before
            // the log is drawn over it.
            ActionFactory.SetAnimatedBackground(new ScenePackage {Raster = GameEngine.Background_SubRaster, Name = "BG_Empty"});

            #endregion Skybox init


            #region Text Sequence

            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
            
            // Music stops before the reboot sounds fire; a different track starts again only once
            // the log has finished.
            MusicLogic.StopMusic();
            SfxLogic.FireSfx("HardReboot");
            

            Thread.Sleep(69);

            SfxLogic.FireSfx("HDDNoises");

            Thread.Sleep(666);

            // current_row is incremented before every write, so the first line lands on row 5. The
            // seventeen log lines fill rows 5 to 21, so a raster shorter than 22 rows would run
            // out of room.
            int current_row = 4;
            int left_column = 5;
            // Status tags start 11 columns from the right edge. With a width of 80, right_column
            // is 69, and the 11-character "[ PARTIAL ]" fills columns 69 to 79, the last column.
            int right_column = raster_width - 11;

            current_row++;
            physLayer.WriteLine($"Restarting simulation core...", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");

            Thread.Sleep(666);

            // The universe is reset here, after the first log line is shown and before the
            // simulation is re-initialized on the next line.
            TimeFlow.ResetUniverse();

            current_row++;
            physLayer.WriteLine($" ", new Point(left_column, current_row));
            
            current_row++;
            physLayer.WriteLine($"Initializing World Matrix", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            // The simulation is rebuilt while "Initializing World Matrix" is on screen; the later
            // "World" lines only print text.
            GameEngine.InitializeNewSimulation();
            Thread.Sleep(69);
            // PadRight(10) widens short tags with spaces. Tags of 10 characters or more, such as
            // "[ PARTIAL ]", are left at full length.
            physLayer.WriteLine($"[ OK ]".PadRight(10), new Point(right_column, current_row));
            SfxLogic.FireSfx("Text");
            // Offsets +2 and +3 are the two letters of "OK" inside "[ OK ]", so only the word
            // turns green and the brackets keep the screen colours.
            ColorGrid.ColorizeRegion(right_column + 2, current_row, ConsoleColor.Black, ConsoleColor.Green);
            ColorGrid.ColorizeRegion(right_column + 3, current_row, ConsoleColor.Black, ConsoleColor.Green);
            Thread.Sleep(420);

            current_row++;
            physLayer.WriteLine($"Initializing World Sectors", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(69);
            physLayer.WriteLine($"[ OK ]".PadRight(10), new Point(right_column, current_row));
            SfxLogic.FireSfx("Text");
            ColorGrid.ColorizeRegion(right_column + 2, current_row, ConsoleColor.Black, ConsoleColor.Green);
            ColorGrid.ColorizeRegion(right_column + 3, current_row, ConsoleColor.Black, ConsoleColor.Green);
            Thread.Sleep(420);

            current_row++;
            physLayer.WriteLine($"Initializing World Areas", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(69);
            physLayer.WriteLine($"[ OK ]".PadRight(10), new Point(right_column, current_row));
            SfxLogic.FireSfx("Text");
            ColorGrid.ColorizeRegion(right_column + 2, current_row, ConsoleColor.Black, ConsoleColor.Green);
            ColorGrid.ColorizeRegion(right_column + 3, current_row, ConsoleColor.Black, ConsoleColor.Green);
            Thread.Sleep(666);
            
            current_row++;
            physLayer.WriteLine($"Initializing Glyph Cache", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(69);
            // This tag is a scripted line: the glyph cache is only repaired further down, after
            // the progress bar fills.
            physLayer.WriteLine($"[ ERROR ]".PadRight(10), new Point(right_column, current_row));
            SfxLogic.FireSfx("Text");
            // Offsets +2 to +6 cover the five letters of "ERROR" inside "[ ERROR ]".
            ColorGrid.ColorizeRegion(right_column + 2, current_row, ConsoleColor.Black, ConsoleColor.Red);
            ColorGrid.ColorizeRegion(right_column + 3, current_row, ConsoleColor.Black, ConsoleColor.Red);
            ColorGrid.ColorizeRegion(right_column + 4, current_row, ConsoleColor.Black, ConsoleColor.Red);
            ColorGrid.ColorizeRegion(right_column + 5, current_row, ConsoleColor.Black, ConsoleColor.Red);
            ColorGrid.ColorizeRegion(right_column + 6, current_row, ConsoleColor.Black, ConsoleColor.Red);

            Thread.Sleep(420);

            current_row++;
            physLayer.WriteLine($"Rebuilding Glyph Cache : ", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(69);

            // Each bar frame is 22 characters written at fixed column 35, so it spans columns 35
            // to 56 whatever the raster width is. Each frame overwrites the previous one on the
            // same row.
            physLayer.WriteLine($"▒░░░░░░░░░░░░░░░░░░░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(69);
            physLayer.WriteLine($"▒▒▒░░░░░░░░░░░░░░░░░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(69);
            physLayer.WriteLine($"▒▒▒▒░░░░░░░░░░░░░░░░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(69);
            physLayer.WriteLine($"▒▒▒▒▒░░░░░░░░░░░░░░░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(420);
            physLayer.WriteLine($"▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(1000);
            physLayer.WriteLine($"▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(420);
            physLayer.WriteLine($"▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(69);

            // The glyph cache is repaired only after the bar reaches its solid final frame, and
            // before the row's OK tag is written.
            GlyphMachine.UncorruptGlyphCache();

            physLayer.WriteLine($"[ OK ]".PadRight(10), new Point(right_column, current_row));
            SfxLogic.FireSfx("Text");
            ColorGrid.ColorizeRegion(right_column + 2, current_row, ConsoleColor.Black, ConsoleColor.Green);
            ColorGrid.ColorizeRegion(right_column + 3, current_row, ConsoleColor.Black, ConsoleColor.Green);
            Thread.Sleep(420);

            current_row++;
            physLayer.WriteLine($"Checking System Shards integrity", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(420);
            physLayer.WriteLine($"[ PARTIAL ]".PadRight(10), new Point(right_column, current_row));
            SfxLogic.FireSfx("Text");
            // Offsets +2 to +8 colour the seven letters of "PARTIAL" yellow.
            ColorGrid.ColorizeRegion(right_column + 2, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 3, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 4, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 5, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 6, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 7, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 8, current_row, ConsoleColor.Black, ConsoleColor.Yellow);

            Thread.Sleep(69);

            current_row++;
            physLayer.WriteLine($"Checking Firmware containment", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(420);
            physLayer.WriteLine($"[ PARTIAL ]".PadRight(10), new Point(right_column, current_row));
            SfxLogic.FireSfx("Text");
            ColorGrid.ColorizeRegion(right_column + 2, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 3, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 4, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 5, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 6, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 7, current_row, ConsoleColor.Black, ConsoleColor.Yellow);
            ColorGrid.ColorizeRegion(right_column + 8, current_row, ConsoleColor.Black, ConsoleColor.Yellow);

            Thread.Sleep(69);



            current_row++;
            // The row of "Restoring Firmware containment" is kept so that its OK tag can be
            // written back there after the five sub-step lines have been printed below it.
            int _cached_row = current_row;
            physLayer.WriteLine($"Restoring Firmware containment", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(420);

            current_row++;
            physLayer.WriteLine($"Careless Firmware is operational [1/5]", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(333);
            
            current_row++;
            physLayer.WriteLine($"Switching Firmware to read-only [2/5]", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(210);
                    
            current_row++;
            physLayer.WriteLine($"Switching Firmware to read-only [3/5]", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(333);
                    
            current_row++;
            physLayer.WriteLine($"Switching Firmware to read-only [4/5]", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(420);
                    
            current_row++;
            physLayer.WriteLine($"Switching Firmware to read-only [5/5]", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(69);






            // Writes to _cached_row, not current_row, so the tag lands beside the restoring line
            // and not beside the last sub-step.
            physLayer.WriteLine($"[ OK ]".PadRight(10), new Point(right_column, _cached_row));
            SfxLogic.FireSfx("Text");
            ColorGrid.ColorizeRegion(right_column + 2, _cached_row, ConsoleColor.Black, ConsoleColor.Green);
            ColorGrid.ColorizeRegion(right_column + 3, _cached_row, ConsoleColor.Black, ConsoleColor.Green);
            Thread.Sleep(666);

            current_row++;
            physLayer.WriteLine($"Checking Simulation stability", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(666);
            physLayer.WriteLine($"[ OK ]".PadRight(10), new Point(right_column, current_row));
            SfxLogic.FireSfx("Text");
            ColorGrid.ColorizeRegion(right_column + 2, current_row, ConsoleColor.Black, ConsoleColor.Green);
            ColorGrid.ColorizeRegion(right_column + 3, current_row, ConsoleColor.Black, ConsoleColor.Green);

            Thread.Sleep(69);

            current_row++;
            physLayer.WriteLine($"Resuming Simulation", new Point(left_column, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(32);
            physLayer.WriteLine($"▒░░░░░░░░░░░░░░░░░░░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(32);
            physLayer.WriteLine($"▒▒░░░░░░░░░░░░░░░░░░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(32);
            physLayer.WriteLine($"▒▒▒░░░░░░░░░░░░░░░░░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(32);
            physLayer.WriteLine($"▒▒▒▒░░░░░░░░░░░░░░░░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(666);
            physLayer.WriteLine($"▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(32);
            physLayer.WriteLine($"▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░░", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(323);
            physLayer.WriteLine($"▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓", new Point(35, current_row));
            SfxLogic.FireSfx("Text");
            Thread.Sleep(69);

            Thread.Sleep(666);
            physLayer.WriteLine($"[ OK ]".PadRight(10), new Point(right_column, current_row));
            SfxLogic.FireSfx("Text");
            ColorGrid.ColorizeRegion(right_column + 2, current_row, ConsoleColor.Black, ConsoleColor.Green);
            ColorGrid.ColorizeRegion(right_column + 3, current_row, ConsoleColor.Black, ConsoleColor.Green);

            // The new track starts as the log is wiped, so it plays under the restart messages.
            MusicLogic.PlayMusic("EventSecondCrash");
            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
            // Clears the log so the restart messages appear on an empty layer.
            physLayer.ResetLayer();

            Thread.Sleep(420);

            // The messages are placed relative to the middle row. With a height of 30, they land
            // on rows 11, 12 and 15. useTransparency is false for these calls.
            physLayer.WriteText("V+ Instance 'Home' has restarted", new Point(3, raster_height / 2 - 4), useTransparency: false);
            Thread.Sleep(69);
            physLayer.WriteText($"\u00AD> Subsystem initializing", new Point(3, raster_height / 2 - 3), useTransparency: false);
            Thread.Sleep(69);

            physLayer.WriteText("Cluster scenario resumed", new Point(3, raster_height / 2), useTransparency: false);
            Thread.Sleep(69);
            
            
            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
            // The same three positions are overwritten with altered spellings after a short pause,
            // and the layer is wiped again right after.
            physLayer.WriteText("V+ Instance 'Hom e' has restrted\"", new Point(3, raster_height / 2 - 4), useTransparency: false);
            physLayer.WriteText($"\u00AD> Subsystem initializiig", new Point(3, raster_height / 2 - 3), useTransparency: false);
            physLayer.WriteText("Clster scenrio resmed", new Point(3, raster_height / 2), useTransparency: false);
            
            Thread.Sleep(69);
            physLayer.ResetLayer();

            // Flags the next full-context transition to use a screenshot, set here to a filled
            // char array the size of the raster. The finally block sets both of these again
            // afterwards.
            ActionFactory.UseScreenshotNextFullContextTransaction = true;
            ActionFactory.TransitionScreenshot = AsciiHelpers.GetFilled2dCharArray(raster_width, raster_height);
            ActionFactory.CurrentBackground = null;
            
            // Both engine sub-rasters and the current background are dropped, so the next scene
            // starts without leftover layers.
            GameEngine.Background_SubRaster.ClearLayers();
            GameEngine.Foreground_SubRaster.ClearLayers();
            #endregion Text Sequence
        }
        catch (Exception ex)
        {
            // Any failure in the sequence is passed to ErrorLogic; the finally block still runs
            // afterwards.
            ErrorLogic.Throw(ex);
        }
        finally
        {
            // Runs on success and on failure. It captures the global raster as it stands now,
            // which replaces the array assigned in the try block.
            ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
            ActionFactory.UseScreenshotNextFullContextTransaction = true;
            pck.Raster.ClearLayers();
            // CurrentTransition is cleared only if it still names this action, so a transition set
            // by other code in the meantime is left in place.
            if (ActionFactory.CurrentTransition == "TR_RebootCutscene2") ActionFactory.CurrentTransition = null;
        }
    };}

    /// <summary>
    /// Plays the animation named by ctx_payload once, advancing one frame per engine frame. Unlike
    /// TR_PlayAnimation, it does not change the screen colours or set up a screenshot.
    /// </summary>
    public Action<ScenePackage> TR_PlayAnimationTransparentToBackground { get => (ScenePackage pck) => {
        try
        {
            var physLayer = pck.Raster.AddNewLayer<CharLayer>();
            physLayer.SetTransparent();
            
            // Frames are rendered into this second layer; the first transparent layer is created
            // but not drawn on here.
            var nextLayer = pck.Raster.AddNewLayer<CharLayer>();
            nextLayer.SetTransparent();

            var raster_width = pck.Raster.Width;
            var raster_height = pck.Raster.Height;
            
            // ctx_payload must hold a string naming the animation; a value of another type makes
            // this cast throw, which is handled by the catch below.
            var ctx_payload = (string)pck.ctx_payload;
            var frames = CutsceneManager.GetFrames(ctx_payload);
    
            int load_count = frames.Count;
    
            #region Frame Time
            int current_frame = 0;
            // Starting from the current engine frame means the first animation frame waits for the
            // next engine tick.
            var last_frame = GameEngine.Frame;
    
            // The loop also ends early when CurrentTransition is changed to another value by other
            // code.
            while (ActionFactory.CurrentTransition == "TR_PlayAnimationTransparentToBackground" )
            {
                // Polls every 5 ms until GameEngine.Frame changes, which paces playback to exactly
                // one animation frame per engine frame.
                if (GameEngine.Frame == last_frame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                
                last_frame = GameEngine.Frame;
                
                //render frame
                if (current_frame < load_count)
                {
                    var current_frame_obj = frames[current_frame];
                    // Passes SetTransparent and LastFrameToBackground as true, where
                    // TR_PlayAnimation passes both as false.
                    CutsceneManager.RunFrame(current_frame_obj, nextLayer, 0, SetTransparent: true, LastFrameToBackground: true);
                
                }
                // The index advances even when nothing was drawn. With zero frames, the first tick
                // moves it to 1, and since 1 is not below 0 the loop breaks.
                current_frame++;
            
                //loop frame
                var loop = current_frame < load_count;
                // For 3 frames, frames 0, 1 and 2 are drawn on three successive ticks. After the
                // third, current_frame is 3 and the loop breaks.
                if (loop)
                        continue;
                    
                break;
            }
            #endregion Frame Time
        }
        catch (Exception ex)
        {
            ErrorLogic.Throw(ex);
        }
        finally
        {
            // Only the package raster is cleared; no screenshot is stored and the engine
            // sub-rasters are left as they are.
            pck.Raster.ClearLayers();
            if (ActionFactory.CurrentTransition == "TR_PlayAnimationTransparentToBackground") ActionFactory.CurrentTransition = null;
        }
    };}

    /// <summary>
    /// Plays the animation once with opaque frames, then tears down the battle and background state
    /// before returning.
    /// </summary>
    public Action<ScenePackage> TR_PlayAnimation { get => (ScenePackage pck) => {
        
        try
        {
            

            var physLayer = pck.Raster.AddNewLayer<CharLayer>();
            physLayer.SetTransparent();
            
            var nextLayer = pck.Raster.AddNewLayer<CharLayer>();
            nextLayer.SetTransparent();

            var raster_width = pck.Raster.Width;
            var raster_height = pck.Raster.Height;
            
            var ctx_payload = (string)pck.ctx_payload;
            var frames = CutsceneManager.GetFrames(ctx_payload);
            
            // Colours are reset before the first frame, so frames are drawn over plain black and
            // white.
            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
    
            int load_count = frames.Count;
    
            #region Frame Time
            int current_frame = 0;
            var last_frame = GameEngine.Frame;
    
            while (ActionFactory.CurrentTransition == "TR_PlayAnimation" )
            {
                if (GameEngine.Frame == last_frame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                
                last_frame = GameEngine.Frame;
                
                //render frame
                if (current_frame < load_count)
                {
                    var current_frame_obj = frames[current_frame];
                    // Both flags are false, so frames are drawn the opposite way from the
                    // transparent variant.
                    CutsceneManager.RunFrame(current_frame_obj, nextLayer, 0, SetTransparent: false, LastFrameToBackground: false);
                
                }
                current_frame++;
            
                
                // With loop false, the step after the last frame falls through to the
                // end-of-cutscene block instead of restarting at frame 0.
                var loop = false;
                if (current_frame < load_count)
                        continue;
                if (loop)
                {
                    current_frame = 0;
                    continue;
                }
                
                //end cutscene
                ActionFactory.UseScreenshotNextFullContextTransaction = true;
                // Flags the next full-context transition to use a screenshot, set here to a filled
                // array the size of the raster. The finally block replaces it with a capture of
                // the global raster.
                ActionFactory.TransitionScreenshot = AsciiHelpers.GetFilled2dCharArray(raster_width, raster_height);
                // The battle scene is forced to update before the background and both engine
                // sub-rasters are cleared.
                BattleSceneController.BattleForceUpdate();

                ActionFactory.CurrentBackground = null;

                GameEngine.Background_SubRaster.ClearLayers();
                GameEngine.Foreground_SubRaster.ClearLayers();
                
                break;
               
    
            }
            #endregion Frame Time


        }
        catch (Exception ex)
        {
            ErrorLogic.Throw(ex);
        }
        finally
        {
            // The screenshot is recaptured here whether playback ended normally, was cut short by
            // a transition change, or threw.
            ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
            ActionFactory.UseScreenshotNextFullContextTransaction = true;
            pck.Raster.ClearLayers();
            // Clears the transition name only if it still belongs to this action.
            if (ActionFactory.CurrentTransition == "TR_PlayAnimation") ActionFactory.CurrentTransition = null;
        }
    };}


    /// <summary>
    /// Identical to TR_PlayAnimation except that playback wraps around, so it keeps repeating the
    /// animation until CurrentTransition stops naming this action.
    /// </summary>
    public Action<ScenePackage> TR_PlayAnimationLoop { get => (ScenePackage pck) => {
        
        try
        {
            

            var physLayer = pck.Raster.AddNewLayer<CharLayer>();
            physLayer.SetTransparent();
            
            var nextLayer = pck.Raster.AddNewLayer<CharLayer>();
            nextLayer.SetTransparent();

            var raster_width = pck.Raster.Width;
            var raster_height = pck.Raster.Height;
            
            var ctx_payload = (string)pck.ctx_payload;
            var frames = CutsceneManager.GetFrames(ctx_payload);
            
            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
    
            int load_count = frames.Count;
    
            #region Frame Time
            int current_frame = 0;
            var last_frame = GameEngine.Frame;
    
            // Changing CurrentTransition to another value, or an exception, is the only way out of
            // this loop, because playback restarts at frame 0 after the last frame.
            while (ActionFactory.CurrentTransition == "TR_PlayAnimationLoop" )
            {
                if (GameEngine.Frame == last_frame)
                {
                    Thread.Sleep(5);
                    continue;
                }
                
                last_frame = GameEngine.Frame;
                
                //render frame
                if (current_frame < load_count)
                {
                    var current_frame_obj = frames[current_frame];
                    // Frames are drawn opaque, with the same flags as TR_PlayAnimation.
                    CutsceneManager.RunFrame(current_frame_obj, nextLayer, 0, SetTransparent: false, LastFrameToBackground: false);
                
                }
                current_frame++;
            
                
                // With loop true, reaching the end resets current_frame to 0, so the
                // end-of-cutscene block after it is not reached.
                var loop = true;
                if (current_frame < load_count)
                        continue;
                if (loop)
                {
                    // Restarting at 0 means a 4-frame animation draws frames 0, 1, 2, 3, 0, 1 and
                    // so on, one per engine tick.
                    current_frame = 0;
                    continue;
                }
                
                //end cutscene
                ActionFactory.UseScreenshotNextFullContextTransaction = true;
                ActionFactory.TransitionScreenshot = AsciiHelpers.GetFilled2dCharArray(raster_width, raster_height);
                BattleSceneController.BattleForceUpdate();

                ActionFactory.CurrentBackground = null;

                GameEngine.Background_SubRaster.ClearLayers();
                GameEngine.Foreground_SubRaster.ClearLayers();
                
                break;
               
    
            }
            #endregion Frame Time


        }
        catch (Exception ex)
        {
            ErrorLogic.Throw(ex);
        }
        finally
        {
            // When the loop ends because CurrentTransition changed, this is where the screenshot
            // is taken and the raster cleared.
            ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
            ActionFactory.UseScreenshotNextFullContextTransaction = true;
            pck.Raster.ClearLayers();
            // After an outside change the name no longer matches, so this reset only happens when
            // the action exits through an exception.
            if (ActionFactory.CurrentTransition == "TR_PlayAnimationLoop") ActionFactory.CurrentTransition = null;
        }
    };}
}
