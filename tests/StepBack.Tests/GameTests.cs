using StepBack.ActionFactories;
using StepBack.ActionFactories.Microprograms;
using StepBack.EntityTemplateFactory;
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using Xunit;

namespace StepBack.Tests
{
    [Collection("Engine")]
    public class GameTests
    {
        // Everything a seed decides: the next seed, the materials, what stands where and its value
        // (serials are clock-based).
        static string WorldSnapshot()
        {
            var state = TimeFlow.getCurrentState();
            // Empty cells are skipped so that only placed entities are compared.
            return $"{state.SEED}|{state.Facts.Materials}|" + string.Join(";", state.GetAllEntities().Where(it => it?.GetEntity() != null)
                .Select(it => $"{it.Location.wX},{it.Location.wY},{it.Location.sX},{it.Location.sY},{it.Location.lX},{it.Location.lY}:{it.GetName()}:{it.GetValue()}"));
        }

        [Fact]
        public void ANewSimulationFromASeedIsAlwaysTheSameWorld()
        {
            GameEngine.InitializeNewSimulation(1234);
            var first = TimeFlow.getCurrentState();
            string world = WorldSnapshot();
            Assert.NotNull(first.GameState.GetControlEntity());

            GameEngine.InitializeNewSimulation(1234);
            // The same seed also yields the same next seed.
            Assert.Equal(first.SEED, TimeFlow.getCurrentState().SEED);
            Assert.Equal(world, WorldSnapshot());

            GameEngine.InitializeNewSimulation(4321);
            // A different seed must change the world, or the equality above would prove nothing.
            Assert.NotEqual(world, WorldSnapshot());
        }

        [Fact]
        public void FactsLiveInTheStateAndANamespaceClearsAlone()
        {
            GameEngine.InitializeNewSimulation(77);
            var rat = SB.Rationale;

            FactsManager.Set($"{FactsManager.VALOR}_Honesty", rationale: rat);
            FactsManager.Set($"{FactsManager.DUNGEON}_COREISARMED", "YES", rat);
            Assert.True(FactsManager.IsSet($"{FactsManager.VALOR}_Honesty", rat.State));
            // A Get without a rationale sees what was set through SB.Rationale.
            Assert.Equal("YES", FactsManager.Get($"{FactsManager.DUNGEON}_COREISARMED"));

            FactsManager.DeleteNamespace(FactsManager.VALOR, rat);
            // Only VALOR facts go; the DUNGEON fact below survives.
            Assert.False(FactsManager.IsSet($"{FactsManager.VALOR}_Honesty", rat));
            Assert.True(FactsManager.IsSet($"{FactsManager.DUNGEON}_COREISARMED"));

            // Setting null removes the fact.
            FactsManager.Set($"{FactsManager.DUNGEON}_COREISARMED", null, rat);
            Assert.Null(FactsManager.Get($"{FactsManager.DUNGEON}_COREISARMED", rat));
            // An unset fact reads as -1.
            Assert.Equal(-1, FactsManager.GetLong(FactsManager.FIRMWARECARELESS_SIMON_WEAPONBOSS, rat));
        }

        [Fact]
        public void AnElementThatBeatsTheDefenderDoublesTheHitAndTheReverseHalvesIt()
        {
            WorldEntity Holding(Element element) => new WorldEntity(Game.Items.ItemTemplates.Sword.SetEntityElement(element));

            // From a base of 10, a beating element doubles the hit to 20, the reverse halves it to
            // 5, and Neutral leaves 10 without a good hit.
            var (damage, good) = ElementLogic.CalculateAttack(null, Holding(Element.Silly), Holding(Element.Talkative), 10);
            Assert.Equal((20, true), (damage, good));
            (damage, good) = ElementLogic.CalculateAttack(null, Holding(Element.Talkative), Holding(Element.Silly), 10);
            Assert.Equal((5, false), (damage, good));
            (damage, good) = ElementLogic.CalculateAttack(null, Holding(Element.Neutral), Holding(Element.Silly), 10);
            Assert.Equal((10, false), (damage, good));
            Assert.Equal(Element.Silly, ElementLogic.GetResultingStrongerElement(Element.Talkative, Element.Silly));
        }

        [Fact]
        public void ATemplateIsFetchedFreshByItsEntityName()
        {
            var a = TemplateFactory.FetchTemplate("Saucy");
            var b = TemplateFactory.FetchTemplate("Saucy");
            Assert.Equal("Saucy", a.Name);
            // Each fetch is a new copy, while the Templates table keeps one instance per name.
            Assert.NotSame(a, b);
            Assert.Same(TemplateFactory.Templates["Saucy"], TemplateFactory.Templates["Saucy"]);
            Assert.Null(TemplateFactory.FetchTemplate("NoSuchThing"));
        }

        /// <summary>
        /// What the animation clock does for transitions: start the queued one, count frames.
        /// </summary>
        internal static Task TransitionClock(CancellationToken stop) => Task.Run(() =>
        {
            while (!stop.IsCancellationRequested)
            {
                // One transition runs at a time, as in RunTransitionQueue.
                if (ActionFactory.CurrentTransition == null && ActionFactory.RequestedTransitionQueue.TryDequeue(out var pck))
                    ActionFactory.SetAnimatedTransition(pck);
                GameEngine.Frame++;
                Thread.Sleep(5);
            }
        });

        [Fact]
        public async Task AMicroprogramRunsFrameByFrameUntilItEndsWithItsResult()
        {
            Globals.raster = new Raster(GameEngine.resolutionX, GameEngine.resolutionY);
            GameEngine.Transition_SubRaster = Globals.raster.AddNewLayer<Raster>();
            ColorGrid.Init();
            var stop = new CancellationTokenSource();
            var clock = TransitionClock(stop.Token);
            try
            {
                // Frames is static, so it is reset before each run.
                MP_GameTestCountdown.Frames = 0;
                // The run returns the result set on the third frame.
                long? result = SB.RunMicroprogram(nameof(MP_GameTestCountdown), exitOnResult: true, restoreOldContext: true, respectWaitFlags: true, resetSwallowedContext: true);
                Assert.Equal(7, result);
                Assert.Equal(3, MP_GameTestCountdown.Frames);

                // Started from inside a running transition, it runs in place instead of queueing
                // behind the transition that is waiting for it.
                MP_GameTestCountdown.Frames = 0;
                long? nested = null;
                using var done = new ManualResetEventSlim();
                // The second run starts from inside a running transition.
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    nested = SB.RunMicroprogram(nameof(MP_GameTestCountdown), exitOnResult: true, restoreOldContext: true, respectWaitFlags: true, resetSwallowedContext: true);
                    done.Set();
                });
                // If the nested run queued behind the transition waiting for it, neither would
                // end, and this times out after 10 s.
                Assert.True(done.Wait(10000));
                Assert.Equal(7, nested);
                Assert.Equal(3, MP_GameTestCountdown.Frames);
            }
            finally
            {
                stop.Cancel();
                // A clock that does not stop holds the test for at most two more seconds.
                await Task.WhenAny(clock, Task.Delay(2000));
            }
        }
    }

    /// <summary>
    /// Ends with result 7 on its third frame.
    /// </summary>
    public class MP_GameTestCountdown : Microprogram
    {
        public static int Frames;
        bool running;
        public override int boxSizeX => 10;
        public override int boxSizeY => 3;
        public override bool isExecuting => running;
        public override void Init(OperationContext ocx, ScenePackage pck) => running = true;
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // The third frame sets result 7 and stops the run.
            if (++Frames == 3)
            {
                ocx.ctx_ExecutionContext.result = 7;
                running = false;
            }
            // Every frame returns a 10 × 3 box of dots.
            return Enumerable.Range(0, boxSizeY).Select(_ => new string('.', boxSizeX).ToCharArray()).ToArray();
        }
        public override void SendKey(ScenePackage scene) { }
    }
}
