using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack
{
    /// <summary>
    /// The engine's start: the switches read all over the engine, the start words (EvalArgs), the
    /// start of the engine (Run) and the modes the start program picks (CLASSIC console, YUEIDE,
    /// BACKGROUNDTEST), and the keyboard, which hands keys to whatever has the screen.
    /// </summary>
    public static class Program
    {
        #region Switches
        /// <summary>
        /// Frames go to the console (no render window).
        /// </summary>
        public static bool legacyRender = false;
        /// <summary>
        /// CLASSIC console mode.
        /// </summary>
        public static bool classic = false;
        /// <summary>
        /// No screen at all: the animation loop is not started (nodes).
        /// </summary>
        public static bool headless = false;
        /// <summary>
        /// No music or sound, no time chain and one frame a second.
        /// </summary>
        public static bool minimalRender = false;
        /// <summary>
        /// World states are changed in place instead of cloned for each transaction.
        /// </summary>
        public static bool noClone = false;
        public static bool neverRepeatKeys = false;
        public static bool enhanceConsole = false;
        /// <summary>
        /// The console's cursor and size are left alone.
        /// </summary>
        public static bool disableConsoleAlterations = false;
        public static bool forceDebug = false;
        public static bool noStretching = false;
        public static bool integerScaling = false;
        public static bool ignoreAspectRatio = false;
        /// <summary>
        /// The render window shows its character test instead of the engine's frames.
        /// </summary>
        public static bool CharTest = false;
        /// <summary>
        /// Set when an error screen is up in headless mode; cleared when the player goes on.
        /// </summary>
        public static bool error = false;
        /// <summary>
        /// A file named on the command line, to be opened at start.
        /// </summary>
        public static string loadarg = null;

        /// <summary>
        /// Swaps the Back and the second Action key (Backspace and Spacebar); kept in the
        /// FLIPCONTROLBUTTONS parameter.
        /// </summary>
        public static bool FlipControlButtons
        {
            get => Params.IsParamSet("FLIPCONTROLBUTTONS");
            set
            {
                if (value) Params.SetParam("FLIPCONTROLBUTTONS", null);
                else Params.RemoveParam("FLIPCONTROLBUTTONS");
            }
        }
        #endregion

        #region Node
        /// <summary>
        /// The simulation steps on its own while set.
        /// </summary>
        public static volatile bool nodeRunning = false;
        /// <summary>
        /// Asks the world scene for one redraw.
        /// </summary>
        public static volatile bool nodeRequestFrame = false;
        /// <summary>
        /// Without it the node steps at most NodeStepsPerSecond times a second.
        /// </summary>
        public static volatile bool unlockNodeLimiter = false;
        /// <summary>
        /// The node writes its status line to DATA/NODE/STATUS for the nerve.
        /// </summary>
        public static bool outputStatusToNerve = false;
        /// <summary>
        /// Name the controlled character gets back once targetEpoch is reached.
        /// </summary>
        public static string nodeReturnControl = null;
        /// <summary>
        /// Transaction count at which a running node stops (0: none).
        /// </summary>
        public static long targetEpoch = 0;
        public static long transactionsCalculated = 0;
        public static long actionsEvaluated = 0;

        public const int NodeStepsPerSecond = 90;
        #endregion

        #region Start
        enum BootMode { Menu, YueIDE, BackgroundTest }
        static BootMode bootMode = BootMode.Menu;
        static bool debugServer = false;
        static bool noSound = false;
        static bool running = false;

        /// <summary>
        /// Reads the start words (any case, spaces around them ignored): classic, color/nocolor,
        /// sound/nosound, audiolow, debug, noclone, debugserver, enhanced, animated, chartest (the
        /// window's character test) and noconsole (the console is left as it is). Any other word
        /// that names a file is kept in loadarg.
        /// </summary>
        public static void EvalArgs(string[] args)
        {
            foreach (var arg in args ?? new string[0])
            {
                switch (arg.Trim().ToLowerInvariant())
                {
                    case "classic": classic = true; legacyRender = true; break;
                    case "color": ColorGrid.ColorEnabled = true; break;
                    case "nocolor": ColorGrid.ColorEnabled = false; break;
                    case "sound": MusicLogic.MusicEnabled = true; SfxLogic.SfxEnabled = true; break;
                    case "nosound": noSound = true; MusicLogic.MusicEnabled = false; SfxLogic.SfxEnabled = false; break;
                    case "audiolow": AudioWrapper_NAudio.ChangeProcessVolume(25); break;
                    case "debug": forceDebug = true; break;
                    case "noclone": noClone = true; break;
                    case "debugserver": debugServer = true; break;
                    case "enhanced": enhanceConsole = true; break;
                    case "animated": ActionFactory.UseAnimatedBackgrounds = true; break;
                    case "chartest": CharTest = true; break;
                    case "noconsole": disableConsoleAlterations = true; break;
                    default:
                        if (File.Exists(arg)) loadarg = arg;
                        break;
                }
            }
        }

        /// <summary>
        /// Starts the engine and returns: screen, layers and animation loop (not when headless),
        /// the gamepad, the debug server when asked for, the node loop, and the first screen of
        /// the chosen mode (the menu, unless headless).
        /// </summary>
        public static void Run()
        {
            if (running) return;
            running = true;
            Globals.Logger ??= new Logger();
            Globals.Log("[StepBack Engine] Starting");
            if (minimalRender)
            {
                MusicLogic.MusicEnabled = false;
                SfxLogic.SfxEnabled = false;
            }

            GameEngine.PrepareMultimedia();
            // Starting the sound reads the saved sound settings; "nosound" still wins for this run.
            if (noSound)
            {
                MusicLogic.MusicEnabled = false;
                SfxLogic.SfxEnabled = false;
            }

            if (!headless)
            {
                brk = new KeyBreaker();
                new GamepadHelper().Run();
            }

            if (debugServer) Server.Run();

            new Thread(NodeLoop) { IsBackground = true, Name = "NODE" }.Start();

            if (headless) return;

            switch (bootMode)
            {
                case BootMode.YueIDE:
                    Task.Run(() =>
                    {
                        EnsureSimulation();
                        SB.RunMicroprogram("MP_HelloIDE_Example", SB.Rationale);
                    });
                    break;
                case BootMode.BackgroundTest:
                    new Thread(BackgroundTestLoop) { IsBackground = true, Name = "BACKGROUNDTEST" }.Start();
                    break;
                default:
                    BootToMenuScreen();
                    break;
            }
        }

        /// <summary>
        /// CLASSIC: the engine in the console, fed with keys from the console (or from standard
        /// input when it is redirected) until the player exits (the exit menu, or end of input).
        /// </summary>
        public static void MainClassic(string[] args)
        {
            EvalArgs(args);
            classic = true;
            legacyRender = true;
            if (!disableConsoleAlterations && !Console.IsOutputRedirected)
            {
                // The enhanced console writes UTF-8 (the box and block characters) and takes the
                // size of the screen where the system lets it.
                if (enhanceConsole)
                {
                    Console.OutputEncoding = System.Text.Encoding.UTF8;
                    Console.Title = "StepBack Engine";
                    if (WindowsHandler.UseWindows) Console.SetWindowSize(Math.Min(GameEngine.resolutionX + 1, Console.LargestWindowWidth), Math.Min(GameEngine.resolutionY + 1, Console.LargestWindowHeight));
                }
                Console.CursorVisible = false;
                Console.Clear();
            }
            Run();

            while (true)
            {
                ConsoleKey? key;
                if (Console.IsInputRedirected)
                {
                    int c = Console.In.Read();
                    if (c < 0) break;
                    key = CharToKey((char)c);
                }
                else key = MapKey(Console.ReadKey(true).Key);

                if (key.HasValue)
                {
                    Brk_OnKeyDown(key.Value);
                    Brk_OnKeyUp(key.Value);
                }
            }
            Globals.Log("[StepBack Engine] Console input ended");
        }

        /// <summary>
        /// YUEIDE: a new session at every launch (the session folder is emptied) and, once the
        /// engine runs, the IDE's panel instead of the menu. The start program goes on to the
        /// window afterwards.
        /// </summary>
        public static void MainYueIDE(string[] args)
        {
            foreach (var file in Directory.GetFiles(Globals.sessionDir)) File.Delete(file);
            bootMode = BootMode.YueIDE;
        }

        /// <summary>
        /// BACKGROUNDTEST: once the engine runs, every animated background is shown in turn, each
        /// for BackgroundTestSeconds or until Enter; Backspace goes one back. The start program
        /// goes on to the window afterwards.
        /// </summary>
        public static void MainBackgroundTest(string[] args)
        {
            bootMode = BootMode.BackgroundTest;
        }

        public const int BackgroundTestSeconds = 10;
        static volatile int backgroundTestStep = 0;

        static void BackgroundTestLoop()
        {
            ActionFactory.PreloadActions();
            var names = ActionFactory.AnimatedActionDistributor.Keys.Where(it => it.StartsWith("BG_")).OrderBy(it => it).ToList();
            if (names.Count == 0) return;
            int index = 0;
            while (true)
            {
                Globals.Log($"[StepBack Engine] Background test: {names[index]}");
                backgroundTestStep = 0;
                ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = GameEngine.Background_SubRaster, Name = names[index] });
                var until = DateTime.UtcNow.AddSeconds(BackgroundTestSeconds);
                while (DateTime.UtcNow < until && backgroundTestStep == 0) Thread.Sleep(50);
                index = (index + (backgroundTestStep < 0 ? names.Count - 1 : 1)) % names.Count;
            }
        }

        static void EnsureSimulation()
        {
            if (TimeFlow.getCurrentState() == null) GameEngine.InitializeNewSimulation();
        }

        /// <summary>
        /// Steps the simulation while nodeRunning (capped unless unlocked), stops at targetEpoch
        /// and gives the controlled character its name back, and writes the status line for the
        /// nerve every second.
        /// </summary>
        static void NodeLoop()
        {
            var lastStatus = DateTime.MinValue;
            while (true)
            {
                try
                {
                    if (nodeRunning && TimeFlow.getCurrentState() != null)
                    {
                        TimeFlow.PerformStep(false);
                        if (targetEpoch > 0 && transactionsCalculated >= targetEpoch)
                        {
                            nodeRunning = false;
                            targetEpoch = 0;
                            if (nodeReturnControl != null) SB.Rationale.GameCtx.GetControlEntity().CharacterIdentity.Name = nodeReturnControl;
                            nodeReturnControl = null;
                            nodeRequestFrame = true;
                            Console.WriteLine("TARGET EPOCH REACHED");
                        }
                        if (!unlockNodeLimiter) FramerateLimiter.LimitFrameRate(NodeStepsPerSecond);
                    }
                    else Thread.Sleep(50);

                    if (outputStatusToNerve && (DateTime.UtcNow - lastStatus).TotalSeconds >= 1)
                    {
                        lastStatus = DateTime.UtcNow;
                        File.WriteAllText(Path.Combine(Globals.nodeStatusDir, $"{Process.GetCurrentProcess().Id}.out"), NodeStatus());
                    }
                }
                catch (Exception ex) when (!(ex is ThreadAbortException))
                {
                    Globals.Logger?.Message(ex.ToString());
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// World | node state | epoch | transactions | actions | seed, the six fields the nerve
        /// reads.
        /// </summary>
        static string NodeStatus()
        {
            var state = TimeFlow.getCurrentState();
            return $"{state?.WorldKey}|{(nodeRunning ? "RUNNING" : "STOPPED")}|{Clock.GetEpoch()}|{transactionsCalculated}|{actionsEvaluated}|{state?.SEED}";
        }
        #endregion

        #region Boot
        /// <summary>
        /// Shows the main menu (its scene takes over the foreground); from a microprogram, what it
        /// queued is dropped first. replaceFaces is handed to the menu scene.
        /// </summary>
        public static void BootToMenuScreen(bool replaceFaces = true, bool forMicroProgram = false)
        {
            if (forMicroProgram) ActionFactory.ClearTransactionQueue();
            ActionFactory.SetAnimatedBackground(null);
            ColorGrid.Reset();
            ActionFactory.SetAnimatedForeground(new ScenePackage()
            {
                Raster = GameEngine.Foreground_SubRaster,
                Name = "SCENE_MainMenu",
                ctx_payload = replaceFaces
            });
        }

        public static void BootToBonusSelector()
        {
            EnsureSimulation();
            SB.RunMicroprogram("MP_BonusSelector", SB.Rationale);
        }

        public static void BootToVRUN()
        {
            EnsureSimulation();
            SB.RunMicroprogram("MP_VRUN", SB.Rationale);
        }

        /// <summary>
        /// The VRUN start with the SWAP music.
        /// </summary>
        public static void BootToEscapeSwap()
        {
            EnsureSimulation();
            MusicLogic.PlayMusic("SWAP_1");
            SB.RunMicroprogram("MP_VRUN", SB.Rationale);
        }

        /// <summary>
        /// Opens the online layer, as its entry in the options menu does.
        /// </summary>
        public static void BootToOnlineLayer()
        {
            AlwaysOnTop.RunOnlineNext = true;
        }
        #endregion

        #region Window
        /// <summary>
        /// Set by the render window: lays it out again.
        /// </summary>
        public static Action NudgeResizeAction = null;

        public static void NudgeResize() => NudgeResizeAction?.Invoke();
        #endregion

        #region Keyboard
        /// <summary>
        /// The held key and its repeat countdown in frames, which the animation loop runs down.
        /// </summary>
        public class KeyBreaker
        {
            public ConsoleKey? lastKey = null;
            public int keyTimeout = 0;
            public int defaultTimeout = 5;
        }

        /// <summary>
        /// Null until the engine runs with a screen.
        /// </summary>
        public static KeyBreaker brk = null;

        /// <summary>
        /// A key goes down: it is handed on at once and repeats while held.
        /// </summary>
        public static void Brk_OnKeyDown(ConsoleKey key)
        {
            EvalKey(key);
            if (brk == null) return;
            brk.keyTimeout = brk.defaultTimeout;
            brk.lastKey = key;
        }

        public static void Brk_OnKeyUp(ConsoleKey key)
        {
            if (brk != null && brk.lastKey == key) brk.lastKey = null;
        }

        /// <summary>
        /// Keys that are not game controls (letters and digits other than W A S D Z X, and the
        /// punctuation keys) are typed into what has the screen; true when the key was taken.
        /// </summary>
        public static bool Brk_OnAnyKey(ConsoleKey key)
        {
            if (MapKey(key) != key) return false;
            bool typed = (key >= ConsoleKey.A && key <= ConsoleKey.Z) || (key >= ConsoleKey.D0 && key <= ConsoleKey.D9)
                || (key >= ConsoleKey.Oem1 && key <= ConsoleKey.Oem102);
            if (!typed) return false;
            EvalKey(key);
            return true;
        }

        /// <summary>
        /// Only the arrows repeat, and only while the engine evaluates repeating keys.
        /// </summary>
        public static bool IsRepeatableKey(ConsoleKey key)
        {
            if (neverRepeatKeys || !Globals.Flags.EvaluateRepeatingKeys) return false;
            return key == ConsoleKey.UpArrow || key == ConsoleKey.DownArrow || key == ConsoleKey.LeftArrow || key == ConsoleKey.RightArrow;
        }

        /// <summary>
        /// Hands a key to whatever has the screen: the open menu (Escape opens the options when
        /// none is), else the running transition, else the foreground scene. Backspace and
        /// Spacebar swap when FlipControlButtons is set.
        /// </summary>
        public static void EvalKey(ConsoleKey key)
        {
            if (FlipControlButtons)
            {
                if (key == ConsoleKey.Backspace) key = ConsoleKey.Spacebar;
                else if (key == ConsoleKey.Spacebar) key = ConsoleKey.Backspace;
            }

            if (bootMode == BootMode.BackgroundTest)
            {
                if (key == ConsoleKey.Enter) backgroundTestStep = 1;
                if (key == ConsoleKey.Backspace) backgroundTestStep = -1;
            }

            if (AlwaysOnTop.SendKey(key)) return;

            var transition = ActionFactory.CurrentTransition != null ? ActionFactory.CurrentTransitionPackage : null;
            var target = transition ?? ActionFactory.CurrentForegroundPackage;
            if (target != null) target.fn_input = key;
            GameEngine.ActionIngest = key;
        }

        /// <summary>
        /// W A S D move, Z is Back and X the second Action key, as in the render window.
        /// </summary>
        static ConsoleKey MapKey(ConsoleKey key)
        {
            switch (key)
            {
                case ConsoleKey.W: return ConsoleKey.UpArrow;
                case ConsoleKey.S: return ConsoleKey.DownArrow;
                case ConsoleKey.A: return ConsoleKey.LeftArrow;
                case ConsoleKey.D: return ConsoleKey.RightArrow;
                case ConsoleKey.Z: return ConsoleKey.Backspace;
                case ConsoleKey.X: return ConsoleKey.Spacebar;
                default: return key;
            }
        }

        static ConsoleKey? CharToKey(char c)
        {
            switch (c)
            {
                case '\n': return ConsoleKey.Enter;
                case '\r': return null;
                case ' ': return ConsoleKey.Spacebar;
                case '\b': return ConsoleKey.Backspace;
                case '\u001b': return ConsoleKey.Escape;
            }
            if (char.IsLetter(c)) return MapKey((ConsoleKey)char.ToUpperInvariant(c));
            if (char.IsDigit(c)) return (ConsoleKey)c;
            return null;
        }
        #endregion
    }
}
