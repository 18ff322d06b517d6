/*
 * Plays a scripted reboot sequence on a transparent character layer. It stops the music, plays
 * reboot sounds, then prints a boot checklist with timed pauses, and between those lines it calls
 * the real universe reset, simulation initialization and glyph cache repair. A single row counter,
 * shared by two local helpers, decides where each line lands, and the status column is derived
 * from the raster width. It ends with a closing message and a glitched copy of it, clears the
 * background and foreground layers, and prepares a transition screenshot. Every step runs
 * synchronously with Thread.Sleep, so the invoking thread is blocked for the whole cutscene.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using static StepBack.Rendering.GlyphMachine;

namespace StepBack.ActionFactories;

/// <summary>
/// Methods to take script methods based on easier key strings, easier to debug scripts and turn trigger chains into a database system.
/// </summary>
internal partial class SceneTransitionActions
{
    /// <summary>
    /// Each read of this property builds a new delegate, and nothing happens until that delegate is
    /// invoked with a ScenePackage. The package's Raster supplies the screen size and receives the
    /// overlay layer that the finally block clears again.
    /// </summary>
    public Action<ScenePackage> TR_RebootCutscene
    {
        get
        {
            return new Action<ScenePackage>((ScenePackage pck) =>
            {
                try
                {
                    // The overlay is a new layer on the package raster, so the
                    // pck.Raster.ClearLayers() call in the finally block also removes it.
                    var sub_Raster = pck.Raster.AddNewLayer<CharLayer>();
                    sub_Raster.SetTransparent();

                    // Width and height are read once. They set the status column, the rows of the
                    // centered closing message and the size of the blank screenshot.
                    int width = pck.Raster.Width;
                    int height = pck.Raster.Height;

                    //First blackout background
                    ActionFactory.SetAnimatedBackground(new()
                    {
                        Raster = GameEngine.Background_SubRaster,
                        Name = "BG_Empty",
                    });

                    //Black out the screen
                    ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                    // Music stops before the reboot sounds start, and new music only begins once
                    // the checklist has finished.
                    MusicLogic.StopMusic();
                    SfxLogic.FireSfx("HardReboot", null);
                    // Thread.Sleep takes milliseconds, so these pauses space the two sounds apart
                    // before any text appears.
                    Thread.Sleep(69);
                    SfxLogic.FireSfx("HDDNoises", null);
                    Thread.Sleep(666);

                    // Despite its name, read_head_x_pos is passed as the second coordinate and
                    // acts as the current row. It is incremented before each write, so the first
                    // line lands on row 5. read_head_x_pos_private is the fixed left column for
                    // every checklist label.
                    int read_head_x_pos = 4;
                    int read_head_x_pos_private = 5;

                    // With a raster width of 80 the status column is 69, so a status padded to 10
                    // characters fills columns 69 to 78.
                    int check_x_pos = width - 11;

                    // Advances the row by extra and writes a single space there, leaving a gap. At
                    // the call below the row goes from 5 to 6, and the next increment puts
                    // "Initializing World Matrix" on row 7.
                    void NextLine(int extra = 1)
                    {
                        read_head_x_pos += extra;
                        sub_Raster.WriteLine(" ", new(read_head_x_pos_private, read_head_x_pos));
                    }

                    // Moves one row down, writes the label, waits wait ms, writes the padded
                    // status at the status column, colors it and pauses. The loop colors
                    // status.Length - 4 cells starting two columns in, past "[ ". "[ OK ]" (6
                    // chars) colors 2 cells, the letters OK. "[ ERROR ]" (9 chars) colors 5 cells,
                    // the letters ERROR. Padding to 10 overwrites any longer status left from
                    // before.
                    void ChecklistAction(string text, int wait, string status = "[ OK ]", ConsoleColor color = ConsoleColor.Green, int pause = 420)
                    {
                        read_head_x_pos++;
                        sub_Raster.WriteLine(text,new(read_head_x_pos_private,read_head_x_pos));
                        SfxLogic.FireSfx("Text", null);
                        Thread.Sleep(wait);
                        sub_Raster.WriteLine(status.PadRight(10),new(check_x_pos,read_head_x_pos));
                        SfxLogic.FireSfx("Text", null);
                        for (int i = 0; i < status.Length - 4; i++)
                            ColorGrid.ColorizeRegion(check_x_pos + 2 + i, read_head_x_pos, ConsoleColor.Black, color);
                        Thread.Sleep(pause);
                    }

                    read_head_x_pos++;
                    sub_Raster.WriteLine("Restarting simulation core...", new(read_head_x_pos_private, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(666);
                    // The universe reset runs only after its message has been shown and the pause
                    // has elapsed.
                    TimeFlow.ResetUniverse();
                    NextLine();
                    read_head_x_pos++;
                    sub_Raster.WriteLine("Initializing World Matrix", new(read_head_x_pos_private, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    // The simulation is initialized between writing the label and writing its
                    // status. That is why this step repeats ChecklistAction's steps inline instead
                    // of calling it.
                    GameEngine.InitializeNewSimulation();
                    Thread.Sleep(69);
                    sub_Raster.WriteLine("[ OK ]".PadRight(10), new(check_x_pos, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    // These two calls color the same two cells that ChecklistAction colors for "[
                    // OK ]".
                    ColorGrid.ColorizeRegion(check_x_pos + 2, read_head_x_pos, ConsoleColor.Black, ConsoleColor.Green);
                    ColorGrid.ColorizeRegion(check_x_pos + 3, read_head_x_pos, ConsoleColor.Black, ConsoleColor.Green);
                    Thread.Sleep(420);

                    ChecklistAction("Initializing World Sectors", 69);
                    ChecklistAction("Initializing World Areas", 69, pause: 666);
                    // The glyph cache step reports an error, and the lines that follow show the
                    // cache being rebuilt on a new row.
                    ChecklistAction("Initializing Glyph Cache", 69, "[ ERROR ]", ConsoleColor.Red);
                    read_head_x_pos++;
                    sub_Raster.WriteLine("Rebuilding Glyph Cache : ", new(read_head_x_pos_private, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(69);
                    // The progress bar is 22 characters wide at fixed column 35 on the current
                    // row. Each write overwrites the one before it, so the bar appears to grow,
                    // and the uneven sleeps make it stall and then jump.
                    sub_Raster.WriteLine("▒░░░░░░░░░░░░░░░░░░░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(69);
                    sub_Raster.WriteLine("▒▒▒░░░░░░░░░░░░░░░░░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(69);
                    sub_Raster.WriteLine("▒▒▒▒░░░░░░░░░░░░░░░░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(69);
                    sub_Raster.WriteLine("▒▒▒▒▒░░░░░░░░░░░░░░░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(420);
                    sub_Raster.WriteLine("▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(1000);
                    sub_Raster.WriteLine("▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(420);
                    sub_Raster.WriteLine("▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(69);
                    // The glyph cache is repaired only after the bar is full and before its status
                    // is shown.
                    GlyphMachine.UncorruptGlyphCache();
                    sub_Raster.WriteLine("[ OK ]".PadRight(10), new(check_x_pos, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    ColorGrid.ColorizeRegion(check_x_pos + 2, read_head_x_pos, ConsoleColor.Black, ConsoleColor.Green);
                    ColorGrid.ColorizeRegion(check_x_pos + 3, read_head_x_pos, ConsoleColor.Black, ConsoleColor.Green);
                    Thread.Sleep(420);



                    ChecklistAction("Checking System Shards integrity", 420, "[ ERROR ]", ConsoleColor.Red, 69);
                    ChecklistAction("Checking Firmware containment", 420, "[ ERROR ]", ConsoleColor.Red, 69);
                    read_head_x_pos++;

                    // Saves the row of the "Restoring Firmware containment" heading. The five
                    // sub-steps then take the rows below it, and the final status is written back
                    // to the heading row instead of the last sub-step.
                    int read_head_x_pos_cache = read_head_x_pos;

                    sub_Raster.WriteLine("Restoring Firmware containment", new(read_head_x_pos_private, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(420);
                    read_head_x_pos++;
                    sub_Raster.WriteLine("Switching Firmware to read-only [1/5]", new(read_head_x_pos_private, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(333);
                    read_head_x_pos++;
                    sub_Raster.WriteLine("Switching Firmware to read-only [2/5]", new(read_head_x_pos_private, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(210);
                    read_head_x_pos++;
                    sub_Raster.WriteLine("Switching Firmware to read-only [3/5]", new(read_head_x_pos_private, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(333);
                    read_head_x_pos++;
                    sub_Raster.WriteLine("Switching Firmware to read-only [4/5]", new(read_head_x_pos_private, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(420);
                    read_head_x_pos++;
                    sub_Raster.WriteLine("Switching Firmware to read-only [5/5]", new(read_head_x_pos_private, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(69);
                    // The status goes to the saved heading row, not to the current row.
                    sub_Raster.WriteLine("[ OK ]".PadRight(10), new(check_x_pos, read_head_x_pos_cache));
                    SfxLogic.FireSfx("Text", null);
                    ColorGrid.ColorizeRegion(check_x_pos + 2, read_head_x_pos_cache, ConsoleColor.Black, ConsoleColor.Green);
                    ColorGrid.ColorizeRegion(check_x_pos + 3, read_head_x_pos_cache, ConsoleColor.Black, ConsoleColor.Green);
                    Thread.Sleep(666);
                    // The stability check continues below the [5/5] line because the row counter
                    // was left there.
                    ChecklistAction("Checking Simulation stability", 666, pause: 69);

                    // This progress bar uses the same overwrite pattern as the glyph cache bar,
                    // but no engine call runs between it and its status.
                    read_head_x_pos++;
                    sub_Raster.WriteLine("Resuming Simulation", new(read_head_x_pos_private, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(32);
                    sub_Raster.WriteLine("▒░░░░░░░░░░░░░░░░░░░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(32);
                    sub_Raster.WriteLine("▒▒░░░░░░░░░░░░░░░░░░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(32);
                    sub_Raster.WriteLine("▒▒▒░░░░░░░░░░░░░░░░░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(32);
                    sub_Raster.WriteLine("▒▒▒▒░░░░░░░░░░░░░░░░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(666);
                    sub_Raster.WriteLine("▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(32);
                    sub_Raster.WriteLine("▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░░", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(323);
                    sub_Raster.WriteLine("▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓", new(35, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    Thread.Sleep(69);
                    // These two sleeps back to back hold the full bar for 735 ms before the status
                    // appears.
                    Thread.Sleep(666);
                    sub_Raster.WriteLine("[ OK ]".PadRight(10), new(check_x_pos, read_head_x_pos));
                    SfxLogic.FireSfx("Text", null);
                    ColorGrid.ColorizeRegion(check_x_pos + 2, read_head_x_pos, ConsoleColor.Black, ConsoleColor.Green);
                    ColorGrid.ColorizeRegion(check_x_pos + 3, read_head_x_pos, ConsoleColor.Black, ConsoleColor.Green);

                    // New music starts and ResetLayer wipes the checklist from the overlay before
                    // the closing message is drawn.
                    MusicLogic.PlayMusic("EventFirstCrash");
                    ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                    sub_Raster.ResetLayer();
                    Thread.Sleep(420);
                    // The closing lines are placed relative to the middle row. With a height of 25
                    // the middle is 12, so the lines land on rows 8, 9, 12 and 13.
                    sub_Raster.WriteText("V+ Instance 'Home' has restarted", new(3, height / 2 - 4), false);
                    Thread.Sleep(69);
                    sub_Raster.WriteText("­> Subsystem initializing", new(3, height / 2 - 3), false);
                    Thread.Sleep(69);
                    sub_Raster.WriteText($"Cluster scenario signed by", new(3, height / 2), false);
                    Thread.Sleep(69);
                    sub_Raster.WriteText($"- Bluechemist Labs", new(3, height / 2 + 1), false);
                    Thread.Sleep(69);
                    sub_Raster.WriteText($"- Orvanek Research Labs", new(3, height / 2 + 1), false);
                    Thread.Sleep(2420);
                    // After the long pause, altered copies of the closing lines overwrite the same
                    // rows for a moment, and then the layer is reset.
                    ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                    sub_Raster.WriteText("V+ Instance 'Hom e' has restrted\"", new(3, height / 2 - 4), false);
                    sub_Raster.WriteText("­> Subsystem initializiig", new(3, height / 2 - 3), false);
                    sub_Raster.WriteText("C1uster scenario signed by", new(3, height / 2), false);
                    sub_Raster.WriteText("- Orvanek Bluchmst Labs", new(3, height / 2 + 1), false);
                    Thread.Sleep(69);
                    sub_Raster.ResetLayer();

                    //Reset Animated background.
                    ActionFactory.UseScreenshotNextFullContextTransaction = true;
                    // The background state is reset, and a blank width by height array of spaces
                    // is set as the transition screenshot, with the screenshot flag set.
                    ActionFactory.TransitionScreenshot = AsciiHelpers.GetFilled2dCharArray(width, height, ' ');
                    ActionFactory.CurrentBackground = null;
                    GameEngine.Background_SubRaster.ClearLayers();
                    GameEngine.Foreground_SubRaster.ClearLayers();
                }
                catch (Exception e)
                {
                    // Any exception is passed to ErrorLogic.Throw, and the finally block below
                    // still runs.
                    ErrorLogic.Throw(e);
                }
                finally
                {
                    // This runs on every exit and replaces the blank array set at the end of the
                    // try block with the value from Globals.raster.GetRaster(). The flag is set
                    // again, so it is also set on the error path.
                    ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
                    ActionFactory.UseScreenshotNextFullContextTransaction = true;
                    // Removes every layer of the package raster, including the overlay created at
                    // the start.
                    pck.Raster.ClearLayers();
                    // The current transition is cleared only if it still names this cutscene, so a
                    // transition set by other code in the meantime is left unchanged.
                    if (ActionFactory.CurrentTransition == nameof(TR_RebootCutscene)) ActionFactory.CurrentTransition = null;
                }
            });
        }
    }
}
