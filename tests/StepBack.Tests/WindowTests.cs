using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using StepBack.ActionFactories;
using StepBack.Helpers;
using StepBack.WorldEmulator;
using Xunit;

// One test at a time: the engine's state is static, its scenes and transitions run on threads of
// their own, and Mono's loader fails when several tests load assemblies and domains at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StepBack.Tests
{
    [CollectionDefinition("Modes", DisableParallelization = true)]
    public class ModesCollection { }

    /// <summary>
    /// StepBack.exe's modes, entered as its Main enters them once the licence check has passed. Each
    /// runs in an application domain of its own, so every start finds the engine as a new process
    /// would; the domain's engine works in the folder that was current when it was made.
    /// </summary>
    public class ModeRunner : MarshalByRefObject
    {
        public ModeRunner()
        {
            _ = Globals.currentDir;
        }

        public static string Screen() => Globals.raster == null ? "" : string.Join("\n", Globals.raster.GetRaster().Select(r => new string(r)));

        /// <summary>
        /// The window path of Main: YUEIDE and BACKGROUNDTEST set their mode, then the loader opens
        /// the render window on a thread of its own.
        /// </summary>
        public void StartWindow(string[] args)
        {
            var ui = new Thread(() =>
            {
                if (args.Any(it => it.ToUpper() == "YUEIDE")) Program.MainYueIDE(args);
                if (args.Any(it => it.ToUpper() == "BACKGROUNDTEST")) Program.MainBackgroundTest(args);
                Program.EvalArgs(args);
                Params.SetParam("NO_UPDATE_CHECK", null);
                Application.Run(new StepBackWindows.WinFormsLoader());
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(SpinWait.SpinUntil(() => StepBackRender.RenderForm.rf?.ready == true, 30000));
        }

        public bool ScreenShows(string text, int seconds = 30) => SpinWait.SpinUntil(() => Screen().Contains(text), seconds * 1000);

        public string[] WindowOpens()
        {
            StartWindow(new[] { "nosound" });
            var rf = StepBackRender.RenderForm.rf;
            var first = rf.framebuffer.Pixels.ToArray();
            Assert.True(ScreenShows("> New Game"));
            Thread.Sleep(500);
            bool changed = !first.SequenceEqual(rf.framebuffer.Pixels);
            // Down, as the window's message filter gets it from the keyboard.
            rf.Invoke((Action)(() =>
            {
                var down = Message.Create(rf.Handle, 0x100, (IntPtr)Keys.Down, IntPtr.Zero);
                rf.PreFilterMessage(ref down);
            }));
            return new[] { rf.Text, rf.Visible.ToString(), changed.ToString(), ScreenShows("> Options").ToString() };
        }

        /// <summary>
        /// The BIOS, as Quit in the game's options opens it, boots the entry point chosen with
        /// Enter. It opens over the background test (once its first background shows), which runs
        /// no transition that it would wait for.
        /// </summary>
        public bool[] QuitToTheBios()
        {
            StartWindow(new[] { "BACKGROUNDTEST", "nosound" });
            Assert.True(SpinWait.SpinUntil(() => ActionFactory.CurrentBackground?.StartsWith("BG_") == true, 30000));
            ActionFactory.AddCodeInTransitionQueue(() => SB.RunMicroprogram("MP_Bios"));
            bool listed = ScreenShows("Select a system entry point:") && Screen().Contains("Eternal Degrade");
            Program.EvalKey(ConsoleKey.Enter);
            return new[] { listed, SpinWait.SpinUntil(() => !Screen().Contains("Select a system entry point:") && Screen().Contains("> New Game"), 30000) };
        }

        public string[] BackgroundTest()
        {
            StartWindow(new[] { "BACKGROUNDTEST", "nosound" });
            string first = null, next = null;
            SpinWait.SpinUntil(() => (first = ActionFactory.CurrentBackground)?.StartsWith("BG_") == true, 30000);
            Program.EvalKey(ConsoleKey.Enter);
            SpinWait.SpinUntil(() => (next = ActionFactory.CurrentBackground)?.StartsWith("BG_") == true && next != first, 30000);
            return new[] { first, next };
        }

        /// <summary>
        /// CLASSIC as CONSOLE starts it, fed with keys from standard input, each key once the screen
        /// shows what it waits for, until the input ends.
        /// </summary>
        public void Classic(params (string waitFor, char key)[] keys) => Classic(new KeysAsScreenShows(keys));

        void Classic(TextReader keys)
        {
            Console.SetOut(terminal);
            Console.SetIn(keys);
            Program.MainClassic(new[] { "classic", "sound", "enhanced", "color", "noclone", "audiolow ", "animated" });
        }

        /// <summary>
        /// New Game in CLASSIC, Enter through the start's lines until the party may move, then Left,
        /// Right and Up (Simon's door stands above the spawn). The party's place and the steps at
        /// the start and after each key, then what stands above the party.
        /// </summary>
        public string[] NewGameWalk()
        {
            var seen = new List<string>();
            Classic(new KeysFrom(Walk(seen)));
            return seen.ToArray();
        }

        IEnumerable<char> Walk(List<string> seen)
        {
            string Now() => $"{SB.Rationale.GameCtx.CurrentPartyLocation} {SB.Rationale.State.Steps}";
            SpinWait.SpinUntil(() => Screen().Contains("> New Game"), 30000);
            yield return '\n';
            for (int i = 0; i < 60 && SB.Rationale?.State.Facts.CanMoveParty != true; i++)
            {
                Thread.Sleep(500);
                yield return '\n';
            }
            // The world takes a key once no transition runs or waits and it is done with the last.
            bool WorldTakesKeys() => ActionFactory.NotInTransition && ActionFactory.CurrentForegroundPackage.fn_input == null;
            SpinWait.SpinUntil(WorldTakesKeys, 10000);
            seen.Add(Now());
            foreach (var key in "adw")
            {
                long steps = SB.Rationale.State.Steps;
                yield return key;
                SpinWait.SpinUntil(() => SB.Rationale.State.Steps > steps && WorldTakesKeys(), 10000);
                seen.Add(Now());
            }
            var rat = SB.Rationale;
            seen.Add(rat.State.GetEntity(rat.GameCtx.CurrentPartyLocation.TryMoveUp().Value).GetName());
        }

        /// <summary>
        /// One Enter on Continue in CLASSIC: the world scene of the save follows the load, or the
        /// error screen when the save does not load.
        /// </summary>
        public bool ContinueReachesTheWorld() => Continue(() => ActionFactory.CurrentForeground == "SCENE_World");

        public bool ContinueShowsTheErrorScreen() => Continue(() => ActionFactory.CurrentTransition == "TR_ErrorMessage");

        bool Continue(Func<bool> reached)
        {
            Classic(("> Continue", '\n'));
            return SpinWait.SpinUntil(reached, 30000);
        }

        readonly StringWriter terminal = new StringWriter();

        // Console.Out is the synchronised writer that the engine's frames go through.
        public string Terminal()
        {
            lock (Console.Out) return terminal.ToString();
        }

        class KeysFrom : TextReader
        {
            readonly IEnumerator<char> keys;

            public KeysFrom(IEnumerable<char> keys) { this.keys = keys.GetEnumerator(); }

            public override int Read() => keys.MoveNext() ? keys.Current : -1;
        }

        class KeysAsScreenShows : TextReader
        {
            readonly (string waitFor, char key)[] keys;
            int next = 0;

            public KeysAsScreenShows((string, char)[] keys) { this.keys = keys; }

            public override int Read()
            {
                if (next == keys.Length) return -1;
                var (waitFor, key) = keys[next++];
                SpinWait.SpinUntil(() => Screen().Contains(waitFor), 30000);
                return key;
            }
        }
    }

    /// <summary>
    /// StepBack.exe's licence check (a start without DATA/serial.key runs in a child process) and
    /// the modes it lets through.
    /// </summary>
    [Collection("Modes")]
    public class WindowTests : IDisposable
    {
        // The build folder (the test runner loads this assembly from a shadow copy).
        static readonly string bin = Path.GetDirectoryName(new Uri(typeof(WindowTests).Assembly.CodeBase).LocalPath);

        static string NewFolder(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "WindowTests." + name + "." + Process.GetCurrentProcess().Id);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Starts mono (under xvfb-run when xvfb is set) in dir, collects what it prints, and
        /// returns once it exits or the seconds run out (then it is killed).
        /// </summary>
        static (Process process, StringBuilder output) Start(string dir, bool xvfb, string arguments, string proxy = null)
        {
            var psi = new ProcessStartInfo(xvfb ? "xvfb-run" : "mono", (xvfb ? "-a mono " : "") + arguments)
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = true,
            };
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(dir, "appdata");
            if (proxy != null) psi.EnvironmentVariables["http_proxy"] = proxy;
            var output = new StringBuilder();
            var process = new Process { StartInfo = psi };
            DataReceivedEventHandler collect = (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
            process.OutputDataReceived += collect;
            process.ErrorDataReceived += collect;
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return (process, output);
        }

        static string Finish(Process process, StringBuilder output, int seconds)
        {
            if (!process.WaitForExit(seconds * 1000)) process.Kill();
            process.WaitForExit();
            lock (output) return output.ToString();
        }

        [Fact]
        public void WithoutAKeyTheStartRunsTheUnlockToolAndStops()
        {
            string dir = NewFolder("licence");
            try
            {
                // The unlock tool, which is not part of this source, is stood in for by a script
                // that leaves a mark.
                string unlock = Path.Combine(dir, "UnlockOnline.exe");
                File.WriteAllText(unlock, "#!/bin/sh\necho started > unlock_started.txt\n");
                Process.Start("chmod", "+x \"" + unlock + "\"").WaitForExit();

                var (process, output) = Start(dir, false, "\"" + Path.Combine(bin, "StepBack.exe") + "\" classic");
                string printed = Finish(process, output, 30);

                Assert.Equal(255, process.ExitCode);
                Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(dir, "unlock_started.txt")), 5000));
                // The engine never started: it printed nothing and made none of its folders.
                Assert.DoesNotContain("[StepBack Engine]", printed);
                Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(dir, "DATA")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        AppDomain domain;

        ModeRunner InDomain(string name)
        {
            string dir = NewFolder(name);
            string current = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(dir);
            try
            {
                domain = AppDomain.CreateDomain(name, null, new AppDomainSetup { ApplicationBase = bin });
                return (ModeRunner)domain.CreateInstanceAndUnwrap(typeof(ModeRunner).Assembly.FullName, typeof(ModeRunner).FullName);
            }
            finally
            {
                Directory.SetCurrentDirectory(current);
            }
        }

        /// <summary>
        /// The mode's engine threads (its clock, window, scenes, transitions, backgrounds and node
        /// loop) end with its domain, so none runs on beside a later test.
        /// </summary>
        public void Dispose()
        {
            if (domain != null) AppDomain.Unload(domain);
        }

        [Fact]
        public void TheWindowOpensDrawsFramesAndTakesKeysThroughItsFilter()
        {
            var opened = InDomain("window").WindowOpens();
            Assert.StartsWith("Eternal Degrade", opened[0]);
            Assert.Equal("True", opened[1]);
            // The framebuffer changed as frames were drawn, and Down moved the menu.
            Assert.Equal("True", opened[2]);
            Assert.Equal("True", opened[3]);
        }

        [Fact]
        public void ClassicDrawsTheGameInTheTerminalAndAnswersKeys()
        {
            var runner = InDomain("classic");
            runner.Classic(("> New Game", 's'));
            Assert.True(runner.ScreenShows("> Options"));
            Assert.True(SpinWait.SpinUntil(() => runner.Terminal().Contains("> Options"), 5000));
        }

        [Fact]
        public void NewGameStartsOnTheSurfaceAndThePartyWalksUntilADoorStopsIt()
        {
            var seen = InDomain("newgame").NewGameWalk();
            // The start trigger ran through (it linked the outposts, then let the party move) and
            // each key took a step; Up left the party where it was, under the locked door.
            Assert.Equal(new[] { "1,1,1,1,26,6 1", "1,1,1,1,25,6 2", "1,1,1,1,26,6 3", "1,1,1,1,26,6 4", "LockedDoor" }, seen);
        }

        [Fact]
        public void ContinueOnTheTitleMenuLoadsTheSaveIntoTheWorldWithOneEnter()
        {
            // A new game stepped in the world and saved by the engine here (headless) is the save
            // that the mode's title menu offers. Its load outlasts the load screen's animation, so
            // the screen ends as soon as the load is done and before the world is handed over.
            WorldTests.NewSimulation().Context = GameContext.WORLD;
            for (int i = 0; i < 3; i++) TimeFlow.PerformStep();
            TransactionManager.SaveState("continue");
            var runner = InDomain("continue");
            string session = Path.Combine(Path.GetTempPath(), "WindowTests.continue." + Process.GetCurrentProcess().Id, "DATA", "SESSION");
            Directory.CreateDirectory(session);
            foreach (var ext in new[] { ".bin", ".meta" })
                File.Copy(Path.Combine(Globals.sessionDir, "continue" + ext), Path.Combine(session, "ram" + ext));
            Assert.True(runner.ContinueReachesTheWorld());
        }

        [Fact]
        public void ContinueOnASaveThatDoesNotLoadShowsTheErrorScreen()
        {
            string session = Path.Combine(Path.GetTempPath(), "WindowTests.badsave." + Process.GetCurrentProcess().Id, "DATA", "SESSION");
            var runner = InDomain("badsave");
            Directory.CreateDirectory(session);
            // A ram.bin that is no zip archive: the load throws on its background task.
            File.WriteAllText(Path.Combine(session, "ram.bin"), "not a save");
            File.WriteAllText(Path.Combine(session, "ram.meta"), "1");
            Assert.True(runner.ContinueShowsTheErrorScreen(), "the load of a broken save never left the loading screen");
        }

        [Fact]
        public void YueIdeEmptiesTheSessionAndOpensTheIdePanel()
        {
            string session = Path.Combine(Path.GetTempPath(), "WindowTests.yueide." + Process.GetCurrentProcess().Id, "DATA", "SESSION");
            var runner = InDomain("yueide");
            Directory.CreateDirectory(session);
            File.WriteAllText(Path.Combine(session, "old.json"), "{}");
            runner.StartWindow(new[] { "YUEIDE", "nosound" });
            Assert.True(runner.ScreenShows("StepBack Engine Yue IDE Mode"));
            Assert.False(File.Exists(Path.Combine(session, "old.json")));
        }

        [Fact]
        public void TheBiosListsTheEntryPointsAndBootsTheChosenOne()
        {
            var shown = InDomain("bios").QuitToTheBios();
            Assert.True(shown[0]);
            Assert.True(shown[1]);
        }

        [Fact]
        public void BackgroundTestShowsTheBackgroundsInTurnAndEnterGoesOn()
        {
            var shown = InDomain("backgroundtest").BackgroundTest();
            Assert.StartsWith("BG_", shown[0]);
            Assert.StartsWith("BG_", shown[1]);
            Assert.NotEqual(shown[0], shown[1]);
        }
    }
}
