using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using StepBackAudio;
using StepBackBloop;
using StepBackSdkLauncher;
using StepBackVoice;
using Xunit;

namespace StepBack.Tests
{
    /// <summary>
    /// The tool forms, driven through their own handlers (run under xvfb-run, as CI does).
    /// </summary>
    [Collection("Engine")]
    public class ToolTests
    {
        [Fact]
        public void TheAudioFormPlaysStopsAndSkipsToTheNextTrack()
        {
            using (var form = new AudioTest())
            {
                // Handlers get a null sender and EventArgs.Empty; Form1_Load fills lbMUSIC.
                Call(form, "Form1_Load");
                var tracks = Field<ListBox>(form, "lbMUSIC");
                // The list needs at least two tracks for the next-track step.
                tracks.SelectedIndex = 0;
                string first = (string)tracks.Items[0], second = (string)tracks.Items[1];

                Call(form, "btnPlayClick");
                Assert.Equal(first, MusicLogic.CurrentMusic);
                Assert.True(MusicLogic.IsPlaying);
                // Playing a track loads its loop point into nmLoopPoint.
                Assert.Equal(MusicLogic.GetMusic(first).LoopPoint, Field<NumericUpDown>(form, "nmLoopPoint").Value);
                long before = MusicLogic.mainWrapper.Position;
                Thread.Sleep(300);
                Assert.True(MusicLogic.mainWrapper.Position > before, "the track did not move on");

                // Next track moves the selection down by one and plays that track.
                Call(form, "btnNextTrack_Click");
                Assert.Equal(1, tracks.SelectedIndex);
                Assert.Equal(second, MusicLogic.CurrentMusic);
                Assert.Equal(second, MusicLogic.mainWrapper.CurrentMusic.Name);

                Call(form, "btnStopClick");
                Assert.False(MusicLogic.IsPlaying);
                Assert.Null(MusicLogic.CurrentMusic);
            }
        }

        [Fact]
        public void TheBloopFormPlaysTheBloopItsControlsDescribe()
        {
            using (var form = new BloopTest())
            {
                Call(form, "VoiceTest_Load");
                Call(form, "btnNew_Click");
                // btnNew's default script. Setting nmLoops rewrites its eighth field, 1 becoming
                // 10.
                Assert.Equal("420:0:0:69:0:0:0:1:1:0:0", Field<TextBox>(form, "tbScript").Text);
                Field<NumericUpDown>(form, "nmLoops").Value = 10; // 690 ms, long enough to watch it play
                Assert.Equal("420:0:0:69:0:0:0:10:1:0:0", Field<TextBox>(form, "tbScript").Text);

                Call(form, "btnPlay_Click");
                // BloopLogic's private static wrapper is read to see that the bloop plays.
                var wrapper = (AudioWrapper_NAudio)typeof(BloopLogic).GetField("wrapper", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Assert.True(wrapper.IsPlaying);
                Thread.Sleep(30);
                Assert.True(wrapper.Position > 0);
            }
        }

        [Fact]
        public void TheVoiceFormSpeaksTheLineWithTheChosenVoice()
        {
            using (var form = new VoiceTest())
            {
                Call(form, "VoiceTest_Load");
                Field<TextBox>(form, "tbScript").Text = "hello world";

                Call(form, "btnPlay_Click");
                // The voice plays through the sfx named Voice.
                var voice = SfxLogic.GetSfx("Voice").sfxWrapper;
                Assert.True(voice.IsPlaying);
                Thread.Sleep(100);
                Assert.True(voice.Position > 0, "the rendered line did not play");
                // Stopped here so the line does not play on into later tests.
                SfxLogic.StopSfx("Voice");
            }
        }

        [Fact]
        public void TheLauncherStartsTheBloopToolFromTheWorkingFolder()
        {
            // The folder and the child list are taken first, so only a process started by the
            // click counts.
            string cwd = Environment.CurrentDirectory;
            int self = Process.GetCurrentProcess().Id;
            var before = ChildrenOf(self);
            int[] started = new int[0];
            try
            {
                // The launcher starts the tool from the current folder, so the current folder is
                // set to the build folder and restored in finally.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                using (var form = new SdkLauncher())
                    Call(form, "btnBloopTesting_Click");
                var clock = Stopwatch.StartNew();
                while (started.Length == 0 && clock.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(50);
                    started = ChildrenOf(self).Except(before).ToArray();
                }
                Assert.Single(started);
                Assert.Contains("TEST_Bloop.exe", File.ReadAllText($"/proc/{started[0]}/cmdline"));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                foreach (var id in started) Process.GetProcessById(id).Kill();
            }
        }

        /// <summary>
        /// Runs a private instance event handler with a null sender and empty args.
        /// </summary>
        static object Call(object form, string handler) =>
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

        static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>The processes whose parent is the given one (field 4 of /proc/id/stat).</summary>
        internal static int[] ChildrenOf(int parent) => Directory.GetDirectories("/proc")
            .Select(Path.GetFileName)
            .Where(name => name.All(char.IsDigit))
            .Where(name =>
            {
                // A process name may hold spaces or ')', so the split is after the last ')'. For "
                // S 1 ...", splitting on ' ' gives "", "S", "1", so index 2 is the parent id. A
                // process that exits between listing and reading throws IOException and is
                // skipped.
                try { return File.ReadAllText($"/proc/{name}/stat").Split(')').Last().Split(' ')[2] == parent.ToString(); }
                catch (IOException) { return false; }
            })
            .Select(int.Parse)
            .ToArray();
    }
}
