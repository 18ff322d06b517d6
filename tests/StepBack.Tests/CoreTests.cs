using System.IO;
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using Xunit;

namespace StepBack.Tests
{
    [Collection("Engine")]
    public class CoreTests
    {
        [Fact]
        public void EvalArgsSetsTheSwitchesOfTheStartWords()
        {
            bool color = ColorGrid.ColorEnabled;
            try
            {
                // The words are matched in either case, as "CLASSIC" and "nocolor" show.
                Program.EvalArgs(new[] { "CLASSIC", "nocolor", "noclone", "audiolow " });
                Assert.True(Program.classic);
                // Classic turns on legacy rendering as well.
                Assert.True(Program.legacyRender);
                Assert.False(ColorGrid.ColorEnabled);
                Assert.True(Program.noClone);
            }
            finally
            {
                // The static switches are restored so that later tests in the collection see the
                // defaults.
                Program.classic = Program.legacyRender = Program.noClone = false;
                ColorGrid.ColorEnabled = color;
            }
        }

        [Fact]
        public void RunHeadlessBuildsTheScreenAndItsLayers()
        {
            Program.headless = true;
            try
            {
                Program.Run();

                var frame = Globals.raster.GetRaster();
                Assert.Equal(GameEngine.resolutionY, frame.Length);
                Assert.Equal(GameEngine.resolutionX, frame[0].Length);
                Assert.NotNull(GameEngine.AlwaysOnTop_SubRaster);
                // The top row carries the engine banner.
                Assert.StartsWith("StepBack Engine", new string(frame[0]));
            }
            finally
            {
                // It is reset even on failure, so later tests do not run headless.
                Program.headless = false;
            }
        }

        [Fact]
        public void KeysGoToTheForegroundSceneAndFlipSwapsBackAndAction()
        {
            var scene = new ScenePackage() { Name = "SCENE_Test" };
            var before = ActionFactory.CurrentForegroundPackage;
            bool flip = Program.FlipControlButtons;
            try
            {
                ActionFactory.CurrentForegroundPackage = scene;
                Program.FlipControlButtons = false;
                Program.EvalKey(System.ConsoleKey.Backspace);
                Assert.Equal(System.ConsoleKey.Backspace, scene.fn_input);

                Program.FlipControlButtons = true;
                Program.EvalKey(System.ConsoleKey.Backspace);
                // With the flip on, Backspace reaches the scene as Spacebar.
                Assert.Equal(System.ConsoleKey.Spacebar, scene.fn_input);
            }
            finally
            {
                Program.FlipControlButtons = flip;
                ActionFactory.CurrentForegroundPackage = before;
            }
        }

        [Fact]
        public void ColorRegionsAreClippedAndSurviveTheSessionFile()
        {
            ColorGrid.Init();
            // A 3-by-3 region from -1 covers -1..1 and is clipped to 0..1, so [1][1] is painted
            // and [2][2] stays black.
            ColorGrid.ColorizeRegion(-1, -1, 3, 3, System.ConsoleColor.DarkRed, null);
            var backup = ColorGrid.GetColorBackup(false);
            Assert.Equal(System.ConsoleColor.DarkRed, backup.back[1][1]);
            Assert.Equal(System.ConsoleColor.Black, backup.back[2][2]);
            // The untouched foreground stays at its default white.
            Assert.Equal(System.ConsoleColor.White, backup.front[0][0]);

            ColorGrid.SaveColorBackup(backup);
            ColorGrid.Reset();
            // This reads the file SaveColorBackup wrote under sessionDir.
            ColorGrid.LoadColorBackup(Path.Combine(Globals.sessionDir, "color.bin"));
            // After Reset, DarkRed here can only come from the file.
            Assert.Equal(System.ConsoleColor.DarkRed, ColorGrid.GetColorBackup(false).back[0][0]);
        }

        [Fact]
        public void FrozenColoringLeavesTheScreenButNotAWorkGrid()
        {
            ColorGrid.Init();
            var work = (ColorGrid.GetColorBackup(false).back, ColorGrid.GetColorBackup(false).front);
            ColorGrid.FreezeColoring = true;
            try
            {
                // With coloring frozen, the screen grid keeps black, but a grid that is passed in
                // is still painted.
                ColorGrid.ColorizeRegion(0, 0, System.ConsoleColor.Blue);
                ColorGrid.ColorizeRegion(0, 0, System.ConsoleColor.Blue, null, work.back, work.front);
                Assert.Equal(System.ConsoleColor.Black, ColorGrid.GetColorBackup(false).back[0][0]);
                Assert.Equal(System.ConsoleColor.Blue, work.back[0][0]);
            }
            finally
            {
                // Unfrozen on every path, or every later test's coloring would be dropped.
                ColorGrid.FreezeColoring = false;
            }
        }
    }
}
