using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Reflection;
using StepBack.ActionFactories;
using StepBack.ActionFactories.Microprograms;
using StepBack.Assets.Microprograms.Interaction;
using StepBack.WorldEmulator;
using Xunit;

namespace StepBack.Tests
{
    /// <summary>
    /// Microprograms run through their own frame loop: Init, then one ProcessFrame per frame with
    /// the key of that frame in the scene package, as the transitions drive them.
    /// </summary>
    [Collection("Engine")]
    public class MicroprogramTests
    {
        private static readonly Assembly Engine = typeof(Microprogram).Assembly;

        /// <summary>
        /// The screen and its background, foreground and transition layers, as the game engine
        /// lays them out, which the microprograms draw their scenes on.
        /// </summary>
        public MicroprogramTests()
        {
            if (Globals.raster == null) Globals.raster = new Rendering.Raster(120, 30);
            if (Game.GameEngine.Background_SubRaster == null)
            {
                Game.GameEngine.Background_SubRaster = Globals.raster.AddNewLayer<Rendering.Raster>();
                Game.GameEngine.Foreground_SubRaster = Globals.raster.AddNewLayer<Rendering.Raster>();
                Game.GameEngine.Transition_SubRaster = Globals.raster.AddNewLayer<Rendering.Raster>();
            }
        }

        private static (Microprogram mp, OperationContext ocx, ScenePackage pck) Start(string name, object payload = null, Rationale rat = null)
        {
            var mp = WorldEntityDefaultCache.BLINDMAKE(name) as Microprogram;
            Assert.NotNull(mp);
            Assert.Equal(name, mp.GetType().Name);
            var ocx = new OperationContext(rat)
            {
                ctx_ExecutionContext = new OperationExecutionContext(),
                ctx_Payload = payload,
            };
            var pck = new ScenePackage();
            mp.Init(ocx, pck);
            return (mp, ocx, pck);
        }

        private static string Frame(Microprogram mp, OperationContext ocx, ScenePackage pck, ConsoleKey? key = null)
        {
            pck.fn_input = key;
            var raster = mp.ProcessFrame(ocx, pck);
            return string.Join("\n", raster.Select(line => new string(line)));
        }

        private static void InSelector(bool value) =>
            Engine.GetType("StepBack.ActionFactories.Microprograms.MP_BonusSelector")
                .GetField("inSelector", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, value);

        [Fact]
        public void MinesweeperIsPlayedByKeysToItsSpoils()
        {
            InSelector(true);
            try
            {
                var rat = new Rationale(new WorldState());
                var (mp, ocx, pck) = Start("MP_BonusMinesweeper", rat: rat);
                for (int i = 0; i < 20; i++) Frame(mp, ocx, pck); // the BONUS intro

                Frame(mp, ocx, pck, ConsoleKey.Enter);  // actions menu on the cursor cell
                Frame(mp, ocx, pck, ConsoleKey.Enter);  // Reveal: the first dig never hits a mine
                Assert.True(mp.isExecuting);
                Frame(mp, ocx, pck, ConsoleKey.Backspace); // cash out

                Assert.False(mp.isExecuting);
                Assert.True(rat.State.Facts.Spoils > 0);
                Assert.Equal(0, rat.State.Facts.Spoils % 5);
            }
            finally
            {
                // The game's background and music end with it.
                ActionFactory.SetAnimatedBackground(null);
                Rendering.Sound.MusicLogic.StopMusic();
                InSelector(false);
            }
        }

        [Fact]
        public void TheSelectorOffersEveryBonusGameAndEachNameMakesThatGame()
        {
            var (mp, ocx, pck) = Start("MP_BonusSelector");
            try
            {
                var offered = (string[])mp.GetType().GetField("bonusMicroprograms", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mp);
                Assert.Contains("MP_Bonus2048", offered);
                Assert.Contains("MP_BonusMinesweeper", offered);
                Assert.DoesNotContain("MP_BonusSelector", offered);
                // What Enter hands to SB.RunMicroprogram is the name; each must make its own game.
                foreach (var name in offered)
                    Assert.Equal(name, WorldEntityDefaultCache.BLINDMAKE(name).GetType().Name);

                Assert.Contains("SELECTOR", Frame(mp, ocx, pck));
                var list = (Rendering.ConsoleControls.ConsoleSelectList)mp.GetType().GetField("csl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mp);
                int before = list.selectPos;
                Frame(mp, ocx, pck, ConsoleKey.DownArrow);
                Assert.Equal(before + 1, list.selectPos);

                Frame(mp, ocx, pck, ConsoleKey.Backspace);
                Assert.Equal(2, ocx.ctx_ExecutionContext.result);
                Assert.False(mp.isExecuting);
                // Back boots the title menu, which asks for its menu and waits for it.
                Assert.True(SpinWait.SpinUntil(() => ActionFactory.RequestedTransitionQueue.Any(it => it.Name == "TR_GameSelectMenu"), 5000));
                Assert.Equal("SCENE_MainMenu", ActionFactory.CurrentForeground);
            }
            finally
            {
                // The menu scene is ended and its queued menu dropped, which frees its wait, so no
                // later test meets either; the selector's music stops.
                var scene = ActionFactory.ForegroundTask;
                ActionFactory.SetAnimatedForeground(null);
                ActionFactory.ClearTransactionQueue(true);
                Assert.True(scene == null || scene.Wait(5000), "the title menu did not end");
                Rendering.Sound.MusicLogic.StopMusic();
                InSelector(false);
            }
        }

        [Fact]
        public void ACavernRunnerRunsWhereTheKeySaysAndFallsIntoTheRoomBelow()
        {
            var room = new SubWorldContext { MapName = "CAVERNTRAINING1", WorldCoords = new Point(10, 10), CurrentWorldCoords = new Point(10, 10), StartPos = new Point(20, 11) };
            var (mp, ocx, pck) = Start("MP_CavernRun", room, new Rationale(new WorldState()));
            var runner = (CavernMicroprogram)mp;
            try
            {
                Frame(mp, ocx, pck);
                int x0 = RunnerCommon.getCurrentPos(runner).X;
                Frame(mp, ocx, pck, ConsoleKey.RightArrow);
                // Open floor below the start: the character drops out of the bottom edge.
                for (int i = 0; i < 10 && room.CurrentWorldCoords.Y == 10; i++) Frame(mp, ocx, pck);

                Assert.Equal(new Point(10, 11), room.CurrentWorldCoords);
                Assert.True(RunnerCommon.getCurrentPos(runner).X > x0);
                Assert.Same(mp, RunnerCommon.mpRef);

                ocx.ctx_ExecutionContext.result = -1;
                Frame(mp, ocx, pck);
                Assert.False(mp.isExecuting);
            }
            finally { CavernWorkFlow.IsInCavern = false; }
        }

        [Fact]
        public void ADialogueAdvancesToItsChoiceAndFollowsTheChosenLabel()
        {
            string script = string.Join(Environment.NewLine,
                "SPEAKER:BOTH",
                "TEXT:Hello there",
                "WAIT",
                "========================",
                "TEXT:Which way?",
                "CHOICE:LEFT",
                "GOTO:WENT_LEFT",
                "CHOICE:RIGHT",
                "GOTO:WENT_RIGHT",
                "========================",
                "LABEL:WENT_LEFT",
                "TEXT:Left it is",
                "WAIT",
                "========================",
                "LABEL:WENT_RIGHT",
                "TEXT:Right it is",
                "WAIT");
            var (mp, ocx, pck) = Start("MP_Dialogue", script);

            string screen = null;
            for (int i = 0; i < 300 && !(screen ?? "").Contains(">"); i++) screen = Frame(mp, ocx, pck);
            Assert.Contains("Hello there", screen);

            Frame(mp, ocx, pck, ConsoleKey.Enter);
            for (int i = 0; i < 300 && !screen.Contains("> LEFT"); i++) screen = Frame(mp, ocx, pck);
            Assert.Contains("> LEFT", screen);
            Assert.Contains("  RIGHT", screen);

            screen = Frame(mp, ocx, pck, ConsoleKey.RightArrow);
            screen = Frame(mp, ocx, pck);
            Assert.Contains("> RIGHT", screen);

            Frame(mp, ocx, pck, ConsoleKey.Enter);
            for (int i = 0; i < 300 && !screen.Contains("Right it is"); i++) screen = Frame(mp, ocx, pck);
            Assert.Contains("Right it is", screen);
            Assert.True(mp.isExecuting);
        }

        [Fact]
        public void AnIgnoredStanStillAsksWhatWasFoundAfterTheFirstCavern()
        {
            Game.GameEngine.InitializeNewSimulation(1);
            var rat = SB.Rationale;
            // As the first call's trigger marks a call that was let ring.
            FactsManager.Set($"{FactsManager.DIALOGUE}_STANWASIGNORED", rat);
            var (mp, ocx, pck) = Start("MP_Dialogue", Assets.DialogueTree.Stan_Mainline3_Remote_AfterFirstCavern, rat);
            try
            {
                string screen = "";
                bool scolded = false;
                for (int i = 0; i < 3000 && !screen.Contains("What did you find over there?"); i++)
                {
                    screen = Frame(mp, ocx, pck, screen.Contains(">") ? ConsoleKey.Enter : (ConsoleKey?)null);
                    scolded |= screen.Contains("Hey don't ignore my calls");
                }
                Assert.True(scolded);
                Assert.Contains("What did you find over there?", screen);
                Assert.True(mp.isExecuting);
            }
            finally { Rendering.Sound.MusicLogic.StopMusic(); }
        }

        [Fact]
        public void SeatsNamedAfterNoTemplateShowTheirPortraitsAndText()
        {
            Game.GameEngine.InitializeNewSimulation(1);
            string script = string.Join(Environment.NewLine,
                "SEAT1:Narrator",
                "SEAT2:Stranger",
                "SPEAKER:BOTH",
                "TEXT:Hello there",
                "WAIT");
            var (mp, ocx, pck) = Start("MP_Dialogue", script, SB.Rationale);

            string screen = "";
            for (int i = 0; i < 300 && !screen.Contains("Hello there"); i++) screen = Frame(mp, ocx, pck);
            Assert.Contains("Hello there", screen);
            Assert.Contains("Narrator", screen);
            Assert.Contains("Stranger", screen);
        }

        [Fact]
        public void ADodgedLaserHalvesTheDamageOnce()
        {
            var (mp, ocx, pck) = Start("MP_OneLaser_Defense");
            ocx.ctx_ExecutionContext.damage = 40;

            // The warning blinks a dotted line down into the square of the lane it will strike; two
            // steps away from that side leave the lane wherever the player stood.
            string[] rows = new string[0];
            for (int i = 0; i < 30 && !(rows.Length > 10 && rows[10].Contains(".")); i++) rows = Frame(mp, ocx, pck).Split('\n');
            int lane = rows[10].IndexOf('.') / 12;
            var away = lane == 0 ? ConsoleKey.RightArrow : ConsoleKey.LeftArrow;
            Frame(mp, ocx, pck, away);
            Frame(mp, ocx, pck, away);
            for (int i = 0; i < 40 && mp.isExecuting; i++) Frame(mp, ocx, pck);

            Assert.False(mp.isExecuting);
            Assert.Equal(0, ocx.ctx_ExecutionContext.result);
            Assert.Equal(20, ocx.ctx_ExecutionContext.damage);
        }

        [Fact]
        public void AFavourableFortuneGivesTheHighestWinChance()
        {
            // The fortune is the first draw of Init: below 31 it reads favourably, above 69 not.
            int FortuneFor(Func<int, bool> roll)
            {
                int seed = Enumerable.Range(0, 1000).First(s => roll(new Random(s).Next(100)));
                var keep = Globals.IntemporalRandom;
                Globals.IntemporalRandom = new Globals.ThreadSafeRandom(seed);
                try
                {
                    var (mp, _, _) = Start("MP_BonusValorExtremeGold");
                    return (int)mp.GetType().GetField("fortune", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mp);
                }
                finally { Globals.IntemporalRandom = keep; }
            }
            Assert.Equal(69, FortuneFor(roll => roll < 31));
            Assert.Equal(31, FortuneFor(roll => roll > 69));
        }

        [Fact]
        public void TheOnlineLayerReadsTheTokenCountFromTheBank()
        {
            var folder = Path.Combine(Path.GetTempPath(), "bank_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "tokens.json"),
                "[{\"type\":2,\"token_value\":\"40\"},{\"type\":2,\"token_value\":\"2\"},{\"type\":3,\"token_value\":\"7\"},{\"type\":1,\"token_value\":\"APP_FLAG\"}]");
            var bank = new OnlineBank.OnlineBank(folder, 500);
            bank.Start();
            try
            {
                Game.GameEngine.InitializeNewSimulation(1);
                Rendering.AlwaysOnTop.CurrentBankAddress = "localhost";
                OnlineBackend.timeout = 2000;
                typeof(OnlineBackend).GetMethod("ResetSession", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

                var getMaterials = typeof(OnlineBackend).GetMethod("GetMaterials", BindingFlags.NonPublic | BindingFlags.Static);
                Assert.Equal(42, getMaterials.Invoke(null, new object[] { TokenType.EXOTIC }));
                Assert.Equal(7, getMaterials.Invoke(null, new object[] { TokenType.GRANULAR }));
            }
            finally
            {
                bank.Stop();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ADisabledBankGivesNoTokens()
        {
            Rendering.AlwaysOnTop.CurrentBankAddress = "disabled.bank.example";
            OnlineBackend.timeout = 2000;
            typeof(OnlineBackend).GetMethod("ResetSession", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var getMaterials = typeof(OnlineBackend).GetMethod("GetMaterials", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(0, getMaterials.Invoke(null, new object[] { TokenType.EXOTIC }));
            Rendering.AlwaysOnTop.CurrentBankAddress = "localhost";
        }
    }
}
