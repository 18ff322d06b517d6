using System;
using System.Linq;
using System.Threading;
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using Xunit;

namespace StepBack.Tests
{
    [Collection("Engine")]
    public class ActionTests
    {
        /// <summary>
        /// The layers the transitions draw on, as GameEngine lays them out at startup.
        /// </summary>
        static void PrepareRasters()
        {
            // No scene left running by another test may queue its menus into these tests.
            ActionFactory.CurrentForegroundPackage = null;
            if (Globals.raster != null && GameEngine.Transition_SubRaster != null) return;
            Globals.raster = new Raster(120, 30);
            ColorGrid.Init();
            GameEngine.Background_SubRaster = Globals.raster.AddNewLayer<Raster>();
            GameEngine.Foreground_SubRaster = Globals.raster.AddNewLayer<Raster>();
            GameEngine.Foreground_SubRaster.SetTransparent();
            GameEngine.Transition_SubRaster = Globals.raster.AddNewLayer<Raster>();
            GameEngine.Transition_SubRaster.SetTransparent();
        }

        /// <summary>
        /// Hands queued transitions to SetAnimatedTransition one at a time and advances the frame
        /// counter, as the animation clock does, until the queue is empty and nothing runs.
        /// </summary>
        static void RunTransitionQueue(TimeSpan limit)
        {
            var end = DateTime.UtcNow + limit;
            while (!ActionFactory.NotInTransition)
            {
                Assert.True(DateTime.UtcNow < end, $"transition {ActionFactory.CurrentTransition} did not end");
                if (ActionFactory.CurrentTransition == null && ActionFactory.RequestedTransitionQueue.TryDequeue(out var pck))
                    ActionFactory.SetAnimatedTransition(pck);
                GameEngine.Frame++;
                Thread.Sleep(2);
            }
            ActionFactory.TransitionTask?.Wait(1000);
        }

        [Fact]
        public void ATransitionRunsToItsEnd()
        {
            PrepareRasters();
            ActionFactory.ClearTransactionQueue(true);
            ActionFactory.UseScreenshotNextFullContextTransaction = false;
            int after = 0;
            // The screen wipe the engine queues before a context change.
            ActionFactory.RequestedTransitionQueue.Enqueue(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_LineWipeScreen", ActionData = () => after++ });

            RunTransitionQueue(TimeSpan.FromSeconds(20));

            // The wipe reached its last frame: it left a blank screenshot for the next context
            // transition and ran its follow-up action once.
            Assert.True(ActionFactory.UseScreenshotNextFullContextTransaction);
            Assert.True(ActionFactory.TransitionScreenshot.All(row => row.All(c => c == ' ')));
            Assert.Equal(1, after);
            Assert.Null(ActionFactory.CurrentTransition);
        }

        /// <summary>
        /// A new game whose party holds none of the story's triggers.
        /// </summary>
        static (Rationale rat, WorldEntity control) NewGameWithoutItsStartTrigger()
        {
            PrepareRasters();
            ActionFactory.ClearTransactionQueue(true);
            GameEngine.InitializeNewSimulation(42);
            var control = SB.Rationale.GameCtx.GetControlEntity();
            ActionFactory.RemoveTriggers(control);
            return (SB.Rationale, control);
        }

        [Fact]
        public void ATriggerFiresItsActionOnce()
        {
            var (rat, control) = NewGameWithoutItsStartTrigger();
            // The new game's own start trigger is swapped for the debug start, whose action queues
            // the code that frees the party.
            ActionFactory.AddTrigger(control, "TRIGGER_ROOT_Mainline1_StartDebug");
            Assert.Single(ActionFactory.GetTriggers(control), it => it.Name == "TRIGGER_ROOT_Mainline1_StartDebug");

            ActionFactory.ExecuteRootTrigger(rat);
            // The trigger queued its code and its holder is gone.
            Assert.Single(ActionFactory.RequestedTransitionQueue);
            Assert.DoesNotContain(ActionFactory.GetTriggers(control), it => it.Name == "TRIGGER_ROOT_Mainline1_StartDebug");

            ActionFactory.ExecuteRootTrigger(rat);
            Assert.Equal("TR_ExecuteAction", Assert.Single(ActionFactory.RequestedTransitionQueue).Name);
            ActionFactory.ClearTransactionQueue(true);
        }

        [Fact]
        public void BumpingASignpostRunsTheTriggerItHoldsAndShowsItsText()
        {
            var (rat, control) = NewGameWithoutItsStartTrigger();
            var sign = new WorldEntity(Game.Characters.CharacterTemplates.Signpost);
            var spot = control.Location.TryMoveLeft().Value;
            rat.State.PushEntity(sign, spot, rat.State.GetEntity(spot));
            ActionFactory.SetBrainValue(sign, "TEXT", "Read me");

            // The party's step to the left, as the world scene hands it on.
            typeof(WorldManipulation).GetMethod("EvalMoveParty", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { rat, ConsoleKey.LeftArrow });

            var shown = Assert.Single(ActionFactory.RequestedTransitionQueue, it => it.Name == "TR_MessageProfile");
            Assert.Equal("Read me", (((string, WorldEntity))shown.ctx_payload).Item1);
            ActionFactory.ClearTransactionQueue(true);
        }

        [Fact]
        public void AQueuedMicroprogramRunsInTheTransitionOfItsKindToItsEnd()
        {
            PrepareRasters();
            ActionFactory.ClearTransactionQueue(true);
            // The quest banner is a fullscreen microprogram; ExecuteMicroprogram queues it under
            // the general microprogram transition.
            var ocx = new OperationContext(null, null, null, ("QUEST", "subquest", true))
            {
                ctx_ExecutionContext = new OperationExecutionContext() { microprogram = "MP_Banner" },
            };
            ActionFactory.ExecuteMicroprogram(ocx, waitQueue: false);
            Assert.True(ActionFactory.RequestedTransitionQueue.TryDequeue(out var pck));
            ActionFactory.SetAnimatedTransition(pck);

            string ranAs = null;
            var end = DateTime.UtcNow.AddSeconds(20);
            while (ActionFactory.CurrentTransition != null)
            {
                Assert.True(DateTime.UtcNow < end, $"transition {ActionFactory.CurrentTransition} did not end");
                if (ActionFactory.CurrentTransition != "TR_ExecuteMicroprogram") ranAs = ActionFactory.CurrentTransition;
                GameEngine.Frame++;
                Thread.Sleep(2);
            }
            Assert.Equal("TR_ExecuteMicroprogramFullscreen", ranAs);
        }

        [Fact]
        public void TheIntroAnimationThatTheBuildShipsPlaysToItsEnd()
        {
            PrepareRasters();
            ActionFactory.ClearTransactionQueue(true);
            ActionFactory.UseScreenshotNextFullContextTransaction = false;
            // The den sequence and the intro scene play this file from the build's DATA folder.
            string intro = System.IO.Path.Combine(Globals.animDir, "INTRO.txt");
            Assert.True(System.IO.File.Exists(intro));
            ActionFactory.RequestedTransitionQueue.Enqueue(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_PlayAnimation", ctx_payload = intro });

            RunTransitionQueue(TimeSpan.FromSeconds(20));

            Assert.True(ActionFactory.UseScreenshotNextFullContextTransaction);
            Assert.Null(ActionFactory.CurrentTransition);
        }
    }
}
