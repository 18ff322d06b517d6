/*
 * Builds the options-menu dialogs for the console overlay. Each one is a static property that
 * constructs a fresh ConsoleSelectBox or ConsoleMessageBox every time it is read, so titles, text
 * and preselected items reflect the settings at that moment. Select boxes send each item to
 * AlwaysOnTop.PushControl with another property from this class, forming a menu tree rooted at
 * MainOptions. Most message-box choices apply a setting and then call AlwaysOnTop.GoBack to return
 * a level. Settings land in Params flags, static fields on Program and the audio, glyph and color
 * classes, or files in the tileset and cache directories. A few choices start an external tool and
 * end the process.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using StepBack.ActionFactories;
using StepBack.ActionFactories.Microprograms;
using StepBack.Assets;
using StepBack.Helpers;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using StepBack.Rendering.Voice;

namespace StepBack.Rendering.ConsoleControls
{
    /// <summary>
    /// Holds no fields, so all state lives in the classes it reads and writes. Every member is an
    /// expression-bodied property rather than a stored instance, so references between dialogs,
    /// such as MainOptions pushing ExitApplication, are resolved only when an item's action runs
    /// and never form an initialization cycle.
    /// </summary>
    public static class ColorControlsTemplates
    {
        /// <summary>
        /// Height switches between 13 and 11 with AlwaysOnTop.OnlineAvailable, matching the two
        /// online rows. When online is unavailable those rows become (null, null) tuples instead of
        /// being left out. Entries labelled " " with empty actions are spacer rows that do nothing
        /// when chosen. The online item does not push or pop a control. It sets a 5000 backend
        /// timeout, plays a sound and raises RunOnlineNext.
        /// </summary>
        public static ConsoleSelectBox MainOptions => new ConsoleSelectBox() { SelectedIndex = 0, Width = 30, Height = AlwaysOnTop.OnlineAvailable ? 13 : 11, Title = "Select an option", Location = new Point(3, 2), Items = new()
        {
            AlwaysOnTop.OnlineAvailable ? ("Online layer", () => {OnlineBackend.timeout = 5000; SfxLogic.FireSfx("Menu_Action"); AlwaysOnTop.RunOnlineNext = true;}) : (null, null),
            AlwaysOnTop.OnlineAvailable ? (" ", () => {}) : (null, null),
            ("View controls", () => {AlwaysOnTop.PushControl(ViewControls);}),
            ("Audio settings", () => {AlwaysOnTop.PushControl(AudioSettings);}),
            ("Game settings", () => {AlwaysOnTop.PushControl(GameSettings);}),
            (" ", () => {}),
            ("Quest Help", () => {AlwaysOnTop.PushControl(QuestHelp);}),
            (" ", () => {}),
            ("Exit the application", () => {AlwaysOnTop.PushControl(ExitApplication);}),
        }};

        /// <summary>
        /// EXIT calls Environment.Exit(0) right away, so nothing is saved on this path. That
        /// matches the warning in the text. BACK is preselected at index 0.
        /// </summary>
        public static ConsoleMessageBox ExitApplication => new ConsoleMessageBox() { SelectedIndex = 0, Width = 78, Height = 11, Title = "Exit the application", Text = @"
Warning: This will quit StepBack Engine. 
Any unsaved progress will be lost.

Select an option:


", Location = new Point(20, 9), Items = new()
        {
            ("BACK", () => {AlwaysOnTop.GoBack();}),
            ("EXIT", () => {Environment.Exit(0);}),
        }};


        /// <summary>
        /// Each of the four action/back lines is picked at build time from the FLIPCONTROLBUTTONS
        /// parameter, so the keyboard and controller lists always show the same mapping. The text
        /// is rebuilt each time the dialog is pushed.
        /// </summary>
        public static ConsoleMessageBox ViewControls => new ConsoleMessageBox() { SelectedIndex = 0, Width = 38, Height = 21, Title = "View Controls", Text = $@"
Keyboard
---------------------------------
Directions: Arrows
{(Params.IsParamSet("FLIPCONTROLBUTTONS") ? "Action: Enter, Backspace, Z" : "Action: Enter, Space, X")}
{(Params.IsParamSet("FLIPCONTROLBUTTONS") ? "Back: Space, X" : "Back: Backspace, Z")}
Options: Escape

Controller (XInput)
---------------------------------
Directions: D-Pad, Left Analog
{(Params.IsParamSet("FLIPCONTROLBUTTONS") ? "Action: X, Start" : "Action: A, B, Y, Start")}
{(Params.IsParamSet("FLIPCONTROLBUTTONS") ? "Back: A, B, Y," : "Back: X")}
Options: Select

Windowed / FullScreen toggle: F8", Location = new Point(8, 5), Items = new()
        {
            ("OK", () => {AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Each non-spacer row opens one more dialog. Volume and enable/disable choices are applied
        /// there, not here.
        /// </summary>
        public static ConsoleSelectBox AudioSettings => new ConsoleSelectBox() { SelectedIndex = 0, Width = 30, Height = 12, Title = "Audio Settings", Location = new Point(8, 5), Items = new()
        {
            ("General Volume", () => {AlwaysOnTop.PushControl(GeneralVolume);}),
            (" ", () => {}),
            ("Music", () => {AlwaysOnTop.PushControl(MusicVolume);}),
            ("SFX", () => {AlwaysOnTop.PushControl(SfxVolume);}),
            ("Voice", () => {AlwaysOnTop.PushControl(VoiceVolume);}),
            (" ", () => {}),
            ("Music Test", () => {AlwaysOnTop.PushControl(MusicTest);}),
            ("Midi Test", () => {AlwaysOnTop.PushControl(MidiTest);}),
        }};

        /// <summary>
        /// Each row only pushes a sub-dialog. GameUpdates is kept below a spacer row.
        /// </summary>
        public static ConsoleSelectBox GameSettings => new ConsoleSelectBox() { SelectedIndex = 0, Width = 30, Height = 11, Title = "Game Settings", Location = new Point(8, 5), Items = new()
        {
            ("Control settings", () => {AlwaysOnTop.PushControl(ControlSettings);}),
            ("Engine settings", () => {AlwaysOnTop.PushControl(EngineSettings);}),
            ("Video settings", () => {AlwaysOnTop.PushControl(VideoSettings);}),
            ("Online settings", () => {AlwaysOnTop.PushControl(OnlineSettings);}),
            ("Accessibility settings", () => {AlwaysOnTop.PushControl(AccessibilitySettings);}),
            (" ", () => {}),
            ("Game/Engine updates", () => {AlwaysOnTop.PushControl(GameUpdates);}),
        }};

        /// <summary>
        /// Opens three independent toggles. The text of NoStretching says it overrides the other
        /// two.
        /// </summary>
        public static ConsoleSelectBox VideoSettings => new ConsoleSelectBox() { SelectedIndex = 0, Width = 33, Height = 11, Title = "Video Settings", Location = new Point(13, 8), Items = new()
        {
            ("No Stretching", () => {AlwaysOnTop.PushControl(NoStretching);}),
            ("Ignore Aspect Ratio", () => {AlwaysOnTop.PushControl(IgnoreAspectRatio);}),
            ("Integer Scaling", () => {AlwaysOnTop.PushControl(IntegerScaling);}),
        }};

        /// <summary>
        /// SelectedIndex mirrors the current value, with 1 meaning ENABLED to match the item order.
        /// Both choices write Program.noStretching and then call Program.NudgeResize before
        /// leaving, so the new scaling takes effect without a manual window resize.
        /// </summary>
        public static ConsoleMessageBox NoStretching => new ConsoleMessageBox() { SelectedIndex = Program.noStretching ? 1 : 0, Width = 78, Height = 12, Title = "No Stretching", Text = $@"
No Stretching is currently set to [{(Program.noStretching ? "ENABLED" : "DISABLED")}]

This will make the image render centered and non-stretched.
This option overrides the other ones

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("DISABLED", () => {Program.noStretching = false; Program.NudgeResize(); AlwaysOnTop.GoBack();}),
            ("ENABLED", () => {Program.noStretching = true; Program.NudgeResize(); AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Follows the same pattern as NoStretching: the preselected index comes from
        /// Program.ignoreAspectRatio, and each choice sets the field, nudges a resize, then goes
        /// back.
        /// </summary>
        public static ConsoleMessageBox IgnoreAspectRatio => new ConsoleMessageBox() { SelectedIndex = Program.ignoreAspectRatio ? 1 : 0, Width = 78, Height = 11, Title = "Ignore Aspect Ratio", Text = $@"
Ignore Aspect Ratio is currently set to [{(Program.ignoreAspectRatio ? "ENABLED" : "DISABLED")}]

This will make the image render fully stretched to the window

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("DISABLED", () => {Program.ignoreAspectRatio = false; Program.NudgeResize(); AlwaysOnTop.GoBack();}),
            ("ENABLED", () => {Program.ignoreAspectRatio = true; Program.NudgeResize(); AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Program.integerScaling works the same way as the other video toggles: index 1 is
        /// ENABLED, and the setting is followed by NudgeResize and GoBack.
        /// </summary>
        public static ConsoleMessageBox IntegerScaling => new ConsoleMessageBox() { SelectedIndex = Program.integerScaling ? 1 : 0, Width = 78, Height = 11, Title = "Integer Scaling", Text = $@"
Integer Scaling is currently set to [{(Program.integerScaling ? "ENABLED" : "DISABLED")}]

This will make the image render scale to only integers (1x,2x,3x,etc)

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("DISABLED", () => {Program.integerScaling = false; Program.NudgeResize(); AlwaysOnTop.GoBack();}),
            ("ENABLED", () => {Program.integerScaling = true; Program.NudgeResize(); AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// The Bootloader row opens BootIntro. The other rows open dialogs of the same name.
        /// </summary>
        public static ConsoleSelectBox EngineSettings => new ConsoleSelectBox() { SelectedIndex = 0, Width = 33, Height = 11, Title = "Engine Settings", Location = new Point(13, 8), Items = new()
        {
            ("Bootloader", () => {AlwaysOnTop.PushControl(BootIntro);}),
            ("Color Rendering", () => {AlwaysOnTop.PushControl(ColorRendering);}),
            ("Glyph Cache", () => {AlwaysOnTop.PushControl(GlyphCache);}),
            ("Low Power Mode", () => {AlwaysOnTop.PushControl(LowPower);}),
            (" ", () => {}),
            ("Reset to Factory Default", () => {AlwaysOnTop.PushControl(ResetToFactoryDefault);}),
        }};

        /// <summary>
        /// Groups the online dialogs. DisableBank changes only session state, while the other two
        /// touch the disk or start a tool.
        /// </summary>
        public static ConsoleSelectBox OnlineSettings => new ConsoleSelectBox() { SelectedIndex = 0, Width = 30, Height = 11, Title = "Online Settings", Location = new Point(13, 8), Items = new()
        {
            ("Reset Online Layer", () => {AlwaysOnTop.PushControl(ResetOnlineLayer);}),
            ("Register Online Key", () => {AlwaysOnTop.PushControl(RegisterOnlineKey);}),
            ("Disable Bank", () => {AlwaysOnTop.PushControl(DisableBank);}),
        }};

        /// <summary>
        /// The flag has negative meaning: having NO_RANDOMIZED_TEXT set means disabled, so index 1
        /// (DISABLED) is preselected. Both choices re-run RNDSTR.Init("EN") after changing the
        /// parameter, so the change is applied before returning.
        /// </summary>
        public static ConsoleMessageBox RandomizedText => new ConsoleMessageBox() { SelectedIndex = Params.IsParamSet("NO_RANDOMIZED_TEXT") ? 1 : 0, Width = 78, Height = 11, Title = "Randomized Text", Text = $@"
Randomized Text is currently set to [{(!Params.IsParamSet("NO_RANDOMIZED_TEXT") ? "ENABLED" : "DISABLED")}]

Warning: Changing this may diminish the intended experience.

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("ENABLED", () => {Params.RemoveParam("NO_RANDOMIZED_TEXT");    RNDSTR.Init("EN"); AlwaysOnTop.GoBack();}),
            ("DISABLED", () => {Params.SetParam("NO_RANDOMIZED_TEXT", null); RNDSTR.Init("EN"); AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// The switch maps the stored REGENDERIZED_TEXT value to an item index. "S" gives 1, "TY"
        /// gives 2, and anything else, including an unset parameter, gives 0. The first choice
        /// removes the parameter rather than storing a value, so the default case covers it. Every
        /// choice re-runs RNDSTR.Init("EN") afterwards.
        /// </summary>
        public static ConsoleMessageBox RegenderizedText => new ConsoleMessageBox() { SelectedIndex = Params.ReadParam("REGENDERIZED_TEXT") switch { "S" => 1, "TY" => 2, _ => 0 }, Width = 78, Height = 11, Title = "Regenderized Text", Text = $@"
Regenderized Text is currently set to [{Params.ReadParam("REGENDERIZED_TEXT") switch { "S" => "S##", "TY" => "T##Y", _ => "H##" }}]

Warning: Regenderization affects all text.

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("H##", () => {Params.RemoveParam("REGENDERIZED_TEXT"); RNDSTR.Init("EN"); AlwaysOnTop.GoBack();}),
            ("S##", () => {Params.SetParam("REGENDERIZED_TEXT", "S"); RNDSTR.Init("EN"); AlwaysOnTop.GoBack();}),
            ("T##Y", () => {Params.SetParam("REGENDERIZED_TEXT", "TY"); RNDSTR.Init("EN"); AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Index 0 (ANIMATED) is preselected when NO_ANIMATED_BACKGROUNDS is absent. Each choice
        /// updates both the stored parameter and ActionFactory.UseAnimatedBackgrounds, so the
        /// setting persists and also applies in the running session.
        /// </summary>
        public static ConsoleMessageBox AnimatedBackgrounds => new ConsoleMessageBox() { SelectedIndex = !Params.IsParamSet("NO_ANIMATED_BACKGROUNDS") ? 0 : 1, Width = 78, Height = 11, Title = "Animated Backgrounds", Text = $@"
Animated Backgrounds is currently set to [{(!Params.IsParamSet("NO_ANIMATED_BACKGROUNDS") ? "ENABLED" : "DISABLED")}]

Warning: Changing this may diminish the intended experience.

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("ANIMATED", () => {Params.RemoveParam("NO_ANIMATED_BACKGROUNDS"); ActionFactory.UseAnimatedBackgrounds = true;  AlwaysOnTop.GoBack();}),
            ("NOT ANIMATED", () => {Params.SetParam("NO_ANIMATED_BACKGROUNDS", null); ActionFactory.UseAnimatedBackgrounds = false;  AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Like AnimatedBackgrounds, each choice writes both the NO_GLITCH_VISUALS parameter and
        /// the live Globals.Flags.NoGlitchVisuals flag. The two have the same polarity: DISABLED
        /// sets both.
        /// </summary>
        public static ConsoleMessageBox GlitchVisuals => new ConsoleMessageBox() { SelectedIndex = !Params.IsParamSet("NO_GLITCH_VISUALS") ? 0 : 1, Width = 78, Height = 14, Title = "Glitch Visuals", Text = $@"
Glitch Visuals is currently set to [{(!Params.IsParamSet("NO_GLITCH_VISUALS") ? "ENABLED" : "DISABLED")}]

This option will disable Shimmering and Glitch Effects
Glitch visuals include Line flickering and #& character flickers.

Warning: Changing this may diminish the intended experience.

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("ENABLED", () => {Params.RemoveParam("NO_GLITCH_VISUALS"); StepBack.Globals.Flags.NoGlitchVisuals = false;  AlwaysOnTop.GoBack();}),
            ("DISABLED", () => {Params.SetParam("NO_GLITCH_VISUALS", null); StepBack.Globals.Flags.NoGlitchVisuals = true;  AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Switching the tileset copies one of two source images over BaseTilesetConsole.png,
        /// regenerates the colored tileset and reloads TilesetConsole.png, all on the calling
        /// thread. That is why the text warns the window will freeze.
        /// </summary>
        public static ConsoleMessageBox DeepFriedTileset => new ConsoleMessageBox() { SelectedIndex = !Params.IsParamSet("NO_DEEPFRIED_TILESET") ? 0 : 1, Width = 78, Height = 14, Title = "Deep Fried Tileset", Text = $@"
Deep Fried Tileset is currently set to [{(!Params.IsParamSet("NO_DEEPFRIED_TILESET") ? "ENABLED" : "DISABLED")}]

Warning: Changing this may diminish the intended experience.

Long Operation: This window will freeze while the graphics 
are being regenerated.

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("DEEP FRIED", () => {
                // The sound plays first, before the blocking work starts.
                SfxLogic.FireSfx("VRUN_HealthGet");
                // The parameter is updated ahead of the file work. If a later step throws, the
                // parameter stays changed but the dialog stays open.
                Params.RemoveParam("NO_DEEPFRIED_TILESET"); 
                string ptt = Path.Combine(StepBack.Globals.tilesetsDir, "TILESET_DeepFried.png");
                string ltt = Path.Combine(StepBack.Globals.tilesetsDir, "BaseTilesetConsole.png");
                // Overwrites the base image, which File.Copy allows because its last argument is
                // true. If the source file is missing, this throws and the remaining steps do not
                // run.
                File.Copy(ptt, ltt, true);
                // The base file has already been replaced, so the regeneration runs after the new
                // base is in place.
                TextRender.me.GenerateColorTileSet();
                string final_ptt = Path.Combine(StepBack.Globals.tilesetsDir, "TilesetConsole.png");
                // Loads the regenerated file rather than the base file that was just copied.
                TextRender.me.LoadTileset(final_ptt, true);
                AlwaysOnTop.GoBack();
            }),
            ("NOT DEEP FRIED", () => {
                // The mirror of the deep-fried branch: it sets NO_DEEPFRIED_TILESET and copies
                // TILESET_Classic.png before running the same regenerate-and-load sequence.
                SfxLogic.FireSfx("VRUN_HealthGet");
                Params.SetParam("NO_DEEPFRIED_TILESET", null);  
                string ptt = Path.Combine(StepBack.Globals.tilesetsDir, "TILESET_Classic.png");
                string ltt = Path.Combine(StepBack.Globals.tilesetsDir, "BaseTilesetConsole.png");
                File.Copy(ptt, ltt, true);
                TextRender.me.GenerateColorTileSet();
                string final_ptt = Path.Combine(StepBack.Globals.tilesetsDir, "TilesetConsole.png");
                TextRender.me.LoadTileset(final_ptt, true);
                AlwaysOnTop.GoBack();
            }),
        }};

        /// <summary>
        /// STANDARD is index 0 and is preselected when USE_PASTEL_COLORING is absent. Both choices
        /// regenerate the tileset from whichever base image the deep-fried setting currently
        /// selects.
        /// </summary>
        public static ConsoleMessageBox TilesetColoring => new ConsoleMessageBox() { SelectedIndex = !Params.IsParamSet("USE_PASTEL_COLORING") ? 0 : 1, Width = 78, Height = 14, Title = "Tileset Coloring", Text = $@"
Tileset Coloring is currently set to [{(!Params.IsParamSet("USE_PASTEL_COLORING") ? "STANDARD" : "PASTEL")}]

Warning: Changing this may diminish the intended experience.

Long Operation: This window will freeze while the graphics 
are being regenerated.

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("STANDARD", () => {
                // The sound fires before the blocking regeneration starts.
                SfxLogic.FireSfx("VRUN_HealthGet");
                // The coloring parameter changes before the base copy and regeneration that
                // follow.
                Params.RemoveParam("USE_PASTEL_COLORING");
                string classic = Path.Combine(StepBack.Globals.tilesetsDir, "TILESET_Classic.png");
                string fried = Path.Combine(StepBack.Globals.tilesetsDir, "TILESET_DeepFried.png");
                string destination = Path.Combine(StepBack.Globals.tilesetsDir, "BaseTilesetConsole.png");
                // The base source is chosen from the stored deep-fried setting, so changing the
                // coloring keeps that choice. For example, with NO_DEEPFRIED_TILESET set,
                // TILESET_Classic.png is copied.
                string source = Params.IsParamSet("NO_DEEPFRIED_TILESET") ? classic : fried;
                File.Copy(source, destination, true);
                // The regeneration runs only after the base file is in place.
                TextRender.me.GenerateColorTileSet();
                string final_ptt = Path.Combine(StepBack.Globals.tilesetsDir, "TilesetConsole.png");
                // Reloads the generated TilesetConsole.png, then returns.
                TextRender.me.LoadTileset(final_ptt, true);
                AlwaysOnTop.GoBack();
            }),
            ("PASTEL", () => {
                // The same sequence as STANDARD, except this branch sets USE_PASTEL_COLORING
                // instead of removing it.
                SfxLogic.FireSfx("VRUN_HealthGet");
                Params.SetParam("USE_PASTEL_COLORING", null);  
                string classic = Path.Combine(StepBack.Globals.tilesetsDir, "TILESET_Classic.png");
                string fried = Path.Combine(StepBack.Globals.tilesetsDir, "TILESET_DeepFried.png");
                string destination = Path.Combine(StepBack.Globals.tilesetsDir, "BaseTilesetConsole.png");
                string source = Params.IsParamSet("NO_DEEPFRIED_TILESET") ? classic : fried;
                // The copy overwrites the existing base file. A missing source throws here and
                // leaves the dialog open with the parameter already set.
                File.Copy(source, destination, true);
                TextRender.me.GenerateColorTileSet();
                string final_ptt = Path.Combine(StepBack.Globals.tilesetsDir, "TilesetConsole.png");
                // The reload follows regeneration, so the new coloring is shown right away.
                TextRender.me.LoadTileset(final_ptt, true);
                AlwaysOnTop.GoBack();
            }),
        }};

        /// <summary>
        /// Each row pushes its own toggle dialog.
        /// </summary>
        public static ConsoleSelectBox AccessibilitySettings => new ConsoleSelectBox() { SelectedIndex = 0, Width = 30, Height = 11, Title = "Accessibility Settings", Location = new Point(13, 8), Items = new()
        {
            ("Randomized Text", () => {AlwaysOnTop.PushControl(RandomizedText);}),
            ("Regenderized Text", () => {AlwaysOnTop.PushControl(RegenderizedText);}),
            ("Animated Backgrounds", () => {AlwaysOnTop.PushControl(AnimatedBackgrounds);}),
            ("Glitch Visuals", () => {AlwaysOnTop.PushControl(GlitchVisuals);}),
            ("Deep Fried Tileset", () => {AlwaysOnTop.PushControl(DeepFriedTileset);}),
            ("Tileset Coloring", () => {AlwaysOnTop.PushControl(TilesetColoring);}),
        }};

        /// <summary>
        /// The main quest, sub-quest and description are read from FactsManager when the property
        /// is accessed, so reopening the dialog shows the quest current at that time.
        /// </summary>
        public static ConsoleMessageBox QuestHelp => new ConsoleMessageBox() { SelectedIndex = 0, Width = 78, Height = 21, Title = "Quest Help", Text = $@"
The current quest is:
{FactsManager.CurrentMainQuest}
{FactsManager.CurrentSubQuest}

{FactsManager.CurrentQuestDescription}

", Location = new Point(20, 4), Items = new()
        {
            ("BACK", () => {AlwaysOnTop.GoBack();}),
            ("GIVE ME A HINT", () => {AlwaysOnTop.PushControl(QuestHint);}),
        }};

        /// <summary>
        /// The whole body comes from FactsManager.CurrentQuestHint. The box is wider than the
        /// others, at 84 columns, and is placed further left to fit.
        /// </summary>
        public static ConsoleMessageBox QuestHint => new ConsoleMessageBox() { SelectedIndex = 0, Width = 84, Height = 11, Title = "Give me a hint", Text = FactsManager.CurrentQuestHint, Location = new Point(17, 9), Items = new()
        {
            ("BACK", () => {AlwaysOnTop.GoBack();}),
        }};


        /// <summary>
        /// The preselected index reads the FLIPCONTROLBUTTONS parameter, but both choices write
        /// Program.FlipControlButtons. In the table, {""} interpolates as nothing and {'|'} as a
        /// single pipe character.
        /// </summary>
        public static ConsoleMessageBox ControlSettings => new ConsoleMessageBox() { SelectedIndex = Params.IsParamSet("FLIPCONTROLBUTTONS") ? 1 : 0, Width = 89, Height = 15, Title = "Control Settings", Text = $@"
The Action and Back commands are currently [{(Params.IsParamSet("FLIPCONTROLBUTTONS") ? "SWAPPED ORDER" : "DEFAULT ORDER")}]


DEFAULT ORDER{""}             (controller)     SWAPPED ORDER{""}                (controller)
Action: Enter, Space, X {'|'} A, B, Y, Start   Action: Enter, Backspace, Z {'|'} X, Start
Back: Backspace, Z      {'|'} X                Back: Space, X              {'|'} A, B, Y


Select an option:
", Location = new Point(14, 9), Items = new()
        {
            ("DEFAULT ORDER", () => {Program.FlipControlButtons = false;  AlwaysOnTop.GoBack();}),
            ("SWAPPED ORDER", () => {Program.FlipControlButtons = true; AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Index 0 is NO INTRO, so it is preselected when NO_BOOT_INTRO is set. Disabling sets that
        /// parameter to null and enabling removes it. No other state is touched.
        /// </summary>
        public static ConsoleMessageBox BootIntro => new ConsoleMessageBox() { SelectedIndex = Params.IsParamSet("NO_BOOT_INTRO") ? 0 : 1, Width = 78, Height = 11, Title = "Simulation Boot Intro", Text = $@"
The Boot Intro is currently [{(!Params.IsParamSet("NO_BOOT_INTRO") ? "ENABLED" : "DISABLED")}]

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("NO INTRO", () => {Params.SetParam("NO_BOOT_INTRO", null);  AlwaysOnTop.GoBack();}),
            ("ENABLE INTRO", () => {Params.RemoveParam("NO_BOOT_INTRO"); AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Both choices call GlyphMachine.ReloadCache after setting GlyphCacheEnabled, so the cache
        /// is rebuilt or dropped to match the new flag before returning.
        /// </summary>
        public static ConsoleMessageBox GlyphCache => new ConsoleMessageBox() { SelectedIndex = GlyphMachine.GlyphCacheEnabled ? 1 : 0, Width = 78, Height = 11, Title = "Glyph Cache", Text = $@"
The Glyph Cache is currently [{(GlyphMachine.GlyphCacheEnabled ? "ENABLED" : "DISABLED")}]

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("NO CACHE", () => {GlyphMachine.GlyphCacheEnabled = false; GlyphMachine.ReloadCache();  AlwaysOnTop.GoBack();}),
            ("ENABLE CACHE", () => {GlyphMachine.GlyphCacheEnabled = true; GlyphMachine.ReloadCache();    AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Only Program.noClone is written, with no Params call. This fits the text's note that the
        /// mode resets to standard at every start.
        /// </summary>
        public static ConsoleMessageBox LowPower => new ConsoleMessageBox() { SelectedIndex = Program.noClone ? 1 : 0, Width = 78, Height = 11, Title = "Low Power Mode", Text = $@"
Low Power Mode is currently [{(Program.noClone ? "ENABLED" : "DISABLED")}]

(This parameter resets to normal at every start)

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("STANDARD", () => {Program.noClone = false;  AlwaysOnTop.GoBack();}),
            ("LOW POWER MODE", () => {Program.noClone = true;   AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// RESET DATA hands the work to an external tool and ends the game.
        /// </summary>
        public static ConsoleMessageBox ResetToFactoryDefault => new ConsoleMessageBox() { SelectedIndex = 0, Width = 78, Height = 13, Title = "Reset To Factory Default", Text = @"
This will reset the game to its default state.
The tool will empty all caches and session files.

Select an option:


", Location = new Point(20, 9), Items = new()
        {
            ("BACK", () => {AlwaysOnTop.GoBack();}),
            ("RESET DATA", () => {
                // The tool starts in Globals.currentDir. The game then exits immediately rather
                // than waiting for the tool.
                Process.Start(new ProcessStartInfo { FileName = "TOOL_RestoreDefault.exe", WorkingDirectory =  StepBack.Globals.currentDir});
                Environment.Exit(0);
            }),
        }};

        /// <summary>
        /// RUN UPDATER follows the same launch-then-exit pattern as the factory reset.
        /// </summary>
        public static ConsoleMessageBox GameUpdates => new ConsoleMessageBox() { SelectedIndex = 0, Width = 78, Height = 13, Title = "StepBack Updater", Text = @"
This will run the updater tool and attempt to fetch the latest updates.
The game will close as the updater runs and will restart afterwards.

Warning: You may need to create a new game after updating.

Select an option:


", Location = new Point(20, 9), Items = new()
        {
            ("BACK", () => {AlwaysOnTop.GoBack();}),
            ("RUN UPDATER", () => {
                // Starts the updater in Globals.currentDir and then ends this process, as the
                // dialog text says.
                Process.Start(new ProcessStartInfo { FileName = "TOOL_UpdatePull.exe", WorkingDirectory =  StepBack.Globals.currentDir});
                Environment.Exit(0);
            }),
        }};

        /// <summary>
        /// REGISTER KEY launches the key form and ends the game straight away.
        /// </summary>
        public static ConsoleMessageBox RegisterOnlineKey => new ConsoleMessageBox() { SelectedIndex = 0, Width = 78, Height = 13, Title = "Register Online Key", Text = @"
This will close the game and open the Key registration form.
The game will reopen after a key has been entered

Select an option:


", Location = new Point(20, 9), Items = new()
        {
            ("BACK", () => {AlwaysOnTop.GoBack();}),
            ("REGISTER KEY", () => {
                // The process exits right after starting the form and does not wait for it to
                // finish.
                Process.Start(new ProcessStartInfo { FileName = "UnlockOnline.exe", WorkingDirectory =  StepBack.Globals.currentDir});
                Environment.Exit(0);
            }),
        }};

        /// <summary>
        /// DISABLE BANK only replaces AlwaysOnTop.CurrentBankAddress with a fixed host name.
        /// Nothing is written to Params, which matches the text's warning that it is not saved.
        /// </summary>
        public static ConsoleMessageBox DisableBank => new ConsoleMessageBox() { SelectedIndex = 0, Width = 78, Height = 13, Title = "Disable Bank", Text = @"
This will disable connections to the Bank for the current session.
This is used to diagnose connections to the Bank server.

WARNING: This setting is not saved permanently.

Select an option:


", Location = new Point(20, 9), Items = new()
        {
            ("BACK", () => AlwaysOnTop.GoBack()),
            ("DISABLE BANK", () => {AlwaysOnTop.CurrentBankAddress = "disabled.bank.example"; AlwaysOnTop.GoBack(); }),
        }};

        /// <summary>
        /// RESET CACHE deletes cached files from four directories in sequence and then returns.
        /// Subdirectories are left alone, because only GetFiles results are deleted.
        /// </summary>
        public static ConsoleMessageBox ResetOnlineLayer => new ConsoleMessageBox() { SelectedIndex = 0, Width = 78, Height = 13, Title = "Reset Online Layer", Text = @"
This will empty all caches for the Online Layer, effectively resetting
it to default. It will need internet connectivity for redownloading.

Exotic materials, Granular materials and Asset Tokens are stored online.

Select an option:


", Location = new Point(20, 9), Items = new()
        {
            ("BACK", () => AlwaysOnTop.GoBack()),
            ("RESET CACHE", () => {
                
                // Lua cache
                var sub = new DirectoryInfo(StepBack.Globals.luaDir);
                // In the Lua directory, files whose names end in ".exe" are kept and all others
                // are deleted. If the directory does not exist, GetFiles throws and none of the
                // later directories are cleared.
                foreach (var file in sub.GetFiles())
                    if (!file.Name.EndsWith(".exe"))
                        file.Delete();

                // Flags cache
                sub = new DirectoryInfo(StepBack.Globals.luaFlagsDir);
                // Every file in the flags cache directory is deleted without a filter.
                foreach (var file in sub.GetFiles())
                    file.Delete();

                // Glyphs cache
                sub = new DirectoryInfo(StepBack.Globals.luaGlyphsDir);
                // Every file in the glyph cache directory is deleted.
                foreach (var file in sub.GetFiles())
                    file.Delete();

                // Midis cache
                sub = new DirectoryInfo(StepBack.Globals.midiDir);
                // Every file in the MIDI directory is deleted.
                foreach (var file in sub.GetFiles())
                    file.Delete();

                // Runs only if all four deletions complete, since any IO exception skips it.
                AlwaysOnTop.GoBack();
            }),
        }};

        /// <summary>
        /// NO COLORS resets the whole screen to black on white before clearing
        /// ColorGrid.ColorEnabled. ENABLE COLORS only sets the flag back to true.
        /// </summary>
        public static ConsoleMessageBox ColorRendering => new ConsoleMessageBox() { SelectedIndex = ColorGrid.ColorEnabled ? 1 : 0, Width = 78, Height = 11, Title = "Color Rendering", Text = $@"
The Color Rendering is currently [{(ColorGrid.ColorEnabled ? "ENABLED" : "DISABLED")}]

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("NO COLORS", () => {ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White); ColorGrid.ColorEnabled = false;  AlwaysOnTop.GoBack();}),
            ("ENABLE COLORS", () => {ColorGrid.ColorEnabled = true; AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// SelectedIndex is always 0, whatever the current process volume. Each row passes its
        /// percentage (100, 69, 25 or 0) to AudioWrapper_NAudio.ChangeProcessVolume.
        /// </summary>
        public static ConsoleMessageBox GeneralVolume => new ConsoleMessageBox() { SelectedIndex = 0, Width = 78, Height = 9, Title = "General Volume", Text = $@"

Select a volume target:
", Location = new Point(20, 9), Items = new()
        {
            ("100%", () => {AudioWrapper_NAudio.ChangeProcessVolume(100); AlwaysOnTop.GoBack();}),
            ("69%", () => {AudioWrapper_NAudio.ChangeProcessVolume(69); AlwaysOnTop.GoBack();}),
            ("25%", () => {AudioWrapper_NAudio.ChangeProcessVolume(25); AlwaysOnTop.GoBack();}),
            ("0%", () => {AudioWrapper_NAudio.ChangeProcessVolume(0); AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Disabling mutes the main wrapper first and then calls DisableMusic. Enabling reverses
        /// that order and always restores volume 100, whatever level was set before.
        /// </summary>
        public static ConsoleMessageBox MusicVolume => new ConsoleMessageBox() { SelectedIndex = MusicLogic.MusicEnabled ? 1 : 0, Width = 78, Height = 11, Title = "Music", Text = $@"
The Music is currently [{(MusicLogic.MusicEnabled ? "ENABLED" : "DISABLED")}]

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("NO MUSIC", () => {MusicLogic.mainWrapper.SetVolume(0); MusicLogic.DisableMusic();  AlwaysOnTop.GoBack();}),
            ("ENABLE MUSIC", () => {MusicLogic.EnableMusic(); MusicLogic.mainWrapper.SetVolume(100); AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Each choice only toggles SfxLogic, and the current state sets the preselected row.
        /// </summary>
        public static ConsoleMessageBox SfxVolume => new ConsoleMessageBox() { SelectedIndex = SfxLogic.SfxEnabled ? 1 : 0, Width = 78, Height = 11, Title = "SFX", Text = $@"
The SFX are currently [{(SfxLogic.SfxEnabled ? "ENABLED" : "DISABLED")}]

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("NO SFX", () => {SfxLogic.DisableSFX();  AlwaysOnTop.GoBack();}),
            ("ENABLE SFX", () => {SfxLogic.EnableSFX(); AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Disabling stops any voice that is speaking before turning voice off. Enabling speaks a
        /// fixed test sentence right away as an audible check.
        /// </summary>
        public static ConsoleMessageBox VoiceVolume => new ConsoleMessageBox() { SelectedIndex = VoiceLogic.VoiceEnabled ? 1 : 0, Width = 78, Height = 11, Title = "Voice", Text = $@"
The voice synthesizer is currently [{(VoiceLogic.VoiceEnabled ? "ENABLED" : "DISABLED")}]

Select an option:
", Location = new Point(20, 9), Items = new()
        {
            ("NO VOICE", () => {VoiceLogic.StopVoice(); VoiceLogic.DisableVoice();  AlwaysOnTop.GoBack();}),
            ("ENABLE VOICE", () => {VoiceLogic.EnableVoice(); VoiceLogic.FireVoice("The talkative null jumps over the lazy blob");   AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// The list is built once per access from GetExistingMusic. It keeps names that start with
        /// "Cavern" or end with "Stage3" or "Tree", then drops any ending in "0". For example,
        /// "Cavern1" is listed and "Cavern0" is not.
        /// </summary>
        public static ConsoleSelectBox MusicTest => new ConsoleSelectBox() { SelectedIndex = 0, Width = 30, Height = 21, Title = "Music Test", Location = new Point(23, 4), Items = MusicLogic.GetExistingMusic().Where(it=>(it.StartsWith("Cavern") || it.EndsWith("Stage3") || it.EndsWith("Tree")) && !it.EndsWith("0")).Select(it2 =>
            (it2, new Action(() => { 
                // Playback starts before MusicListening is built, so that dialog's text picks up
                // the track that was just started.
                MusicLogic.PlayMusic(it2);
                // Pushed on top of MusicTest, so BACK in MusicListening returns to this list.
                AlwaysOnTop.PushControl(MusicListening); 
            }))
        ).ToList()};

        /// <summary>
        /// OrderBy on a bool puts false first, and the sort is stable. Names without "_MNES" come
        /// first, and within each group names without "_" come first. For example, "Theme",
        /// "Boss_A" and "Theme_MNES" appear in that order.
        /// </summary>
        public static ConsoleSelectBox MidiTest => new ConsoleSelectBox() { SelectedIndex = 0, Width = 30, Height = 21, Title = "Midi Test", Location = new Point(23, 4), Items = MidiLogic.GetExistingMidis().OrderBy(it => it.Contains("_MNES")).ThenBy(it2 => it2.Contains("_")).Select(it3 =>
            (it3, new Action(() => { 
                // The MIDI starts before MidiListening is read, so that dialog shows it as the
                // current MIDI.
                MidiLogic.PlayMidi(it3);
                // MidiListening opens over this list, and BACK there returns here.
                AlwaysOnTop.PushControl(MidiListening); 
            }))
        ).ToList()};

        /// <summary>
        /// The track name is read from MusicLogic.CurrentMusic when the dialog is built. BACK calls
        /// PlayMusic with MusicLogic.TempReturn before leaving.
        /// </summary>
        public static ConsoleMessageBox MusicListening => new ConsoleMessageBox() { SelectedIndex = 0, Width = 84, Height = 11, Title = "Music Listening", Text = $@"
You are currently listening to :

{MusicLogic.CurrentMusic}

", Location = new Point(17, 9), Items = new()
        {
            ("BACK", () => {MusicLogic.PlayMusic(MusicLogic.TempReturn); AlwaysOnTop.GoBack();}),
        }};

        /// <summary>
        /// Shows MidiLogic.CurrentMidi as it was when the dialog was built. BACK, like
        /// MusicListening's, calls MusicLogic.PlayMusic with TempReturn before returning to
        /// MidiTest.
        /// </summary>
        public static ConsoleMessageBox MidiListening => new ConsoleMessageBox() { SelectedIndex = 0, Width = 84, Height = 11, Title = "Midi Listening", Text = $@"
You are currently listening to :

{MidiLogic.CurrentMidi}

", Location = new Point(17, 9), Items = new()
        {
            ("BACK", () => {MusicLogic.PlayMusic(MusicLogic.TempReturn); AlwaysOnTop.GoBack();}),
        }};
    }
}
