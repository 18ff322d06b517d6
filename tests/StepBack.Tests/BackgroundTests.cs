using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using Xunit;

namespace StepBack.Tests
{
    [Collection("Engine")]
    public class BackgroundTests
    {
        [Fact]
        public void BackgroundStartedByNameDrawsOnItsLayerAndStopsWhenTheBackgroundChanges()
        {
            // A transparent raster shows '¶' wherever no layer has drawn.
            var raster = new Raster(20, 10);
            raster.SetTransparent();
            Assert.All(raster.GetRaster(), row => Assert.All(row, c => Assert.Equal('¶', c)));

            ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = raster, Name = "BG_Empty" });
            var first = ActionFactory.BackgroundTask;
            Assert.Equal("BG_Empty", ActionFactory.CurrentBackground);
            // BG_Empty fills its own layer with blanks, which cover the transparent cells.
            Assert.True(SpinWait.SpinUntil(() => raster.GetRaster().All(row => row.All(c => c == ' ')), 2000));

            ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = raster, Name = "BG_Transparent" });
            Assert.True(first.Wait(2000));
            Assert.Equal("BG_Transparent", ActionFactory.CurrentBackground);
            var second = ActionFactory.BackgroundTask;

            // A name that no background has stops the running one and starts nothing.
            ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = raster, Name = "BG_NoSuchBackground" });
            Assert.True(second.Wait(2000));
            Assert.Null(ActionFactory.CurrentBackground);
        }

        [Theory]
        [InlineData("BG_JsPort_FIELD_ParticleFireWaves")]
        [InlineData("BG_JsPort_FIELD_ScanBeam")]
        [InlineData("BG_JsPort_FIELD_GrowingSignal", false)]
        [InlineData("BG_JsPort_FIELD_WheelOfStars")]
        [InlineData("BG_JsPort_SCROLL_SharpSpikes")]
        [InlineData("BG_JsPort_FIELD_MovingVortex")]
        public void JsPortBackgroundKeepsDrawingFrameAfterFrame(string name, bool drawsMarks = true)
        {
            var raster = new Raster(119, 29);
            raster.SetTransparent();
            ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = raster, Name = name });
            var task = ActionFactory.BackgroundTask;
            try
            {
                // These backgrounds draw once per engine frame; count frames as the engine does.
                for (int i = 0; i < 50 && !task.IsCompleted; i++)
                {
                    GameEngine.Frame++;
                    Thread.Sleep(20);
                }
                Assert.False(task.IsFaulted, $"{name} crashed: {task.Exception?.InnerException}");
                Assert.Equal(name, ActionFactory.CurrentBackground);
                // A blank canvas flushes spaces; a background that draws marks leaves more.
                Assert.Contains(raster.GetRaster(), row => row.Any(c => c != '¶' && (!drawsMarks || c != ' ')));
            }
            finally
            {
                // A crashed task would be rethrown by the next SetAnimatedBackground, which waits on it.
                if (task.IsFaulted) ActionFactory.BackgroundTask = null;
                ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = raster, Name = "BG_NoSuchBackground" });
            }
            Assert.True(task.Wait(2000));
            Assert.Null(ActionFactory.CurrentBackground);
        }

        [Fact]
        public void MoreTrianglesKeepTheSquareAroundEachElement()
        {
            var type = typeof(ActionFactory).Assembly.GetType("StepBack.ActionFactories.SceneBackgroundActions");
            var queue = Activator.CreateInstance(type.GetNestedType("MethodQueue", BindingFlags.NonPublic));
            var ctx = new Canvas(20, 20, "black");
            dynamic element = JS.Object();
            element.x = 10.0;
            element.y = 10.0;
            queue.GetType().GetField("ctx").SetValue(queue, ctx);
            queue.GetType().GetField("canvas").SetValue(queue, (20, 20));
            queue.GetType().GetField("elements").SetValue(queue, new JsArray<dynamic> { element });
            type.GetMethod("CreateMoreTriangles", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { queue });
            // The square's corners, (8, 8) and (12, 8), lie off the triangle and the dot.
            Assert.Equal(255, ctx.pixelBuffer[8][8]);
            Assert.Equal(255, ctx.pixelBuffer[8][12]);
        }

        [Fact]
        public void SequenceSpecklesACanvasOfTheEngineSizeWithinItsGrid()
        {
            // The speckle grid is built from the canvas size (16 rows of 31 for 119 by 58); loops
            // over a fixed 119 by 58 ran past it.
            var sequence = typeof(ActionFactory).Assembly.GetType("StepBack.ActionFactories.SceneBackgroundActions").GetMethod("sequence");
            var ctx = new StepBack.Helpers.Canvas(119, 58);
            sequence.Invoke(null, new object[] { new System.Collections.Generic.List<(int, int, int, int, double, StepBack.Helpers.JsObject)>(), (119, 58), ctx, 0 });
            Assert.Contains(ctx.pixelBuffer, row => row.Any(b => b == 255));
        }

        [Fact]
        public void UnderwaterDrawsItsBubbleAtItsOwnColumnOnTheMiddleRow()
        {
            var ctx = new StepBack.Helpers.Canvas(119, 58);
            dynamic env = new System.Dynamic.ExpandoObject();
            env.ctx = ctx;
            env.canvas = ctx;
            env.angle = 0.0;
            env.waveSpeed = 0.0;
            env.bubbleX = 10.0;
            typeof(ActionFactory).Assembly.GetType("StepBack.ActionFactories.SceneBackgroundActions")
                .GetMethod("underwater", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { env });
            // The bubble was centred twice: it showed 59 columns right, at the bottom edge.
            Assert.Equal(255, ctx.pixelBuffer[29][10]);
        }

        [Fact]
        public void TransitionsSetInARowFromTheNamedClockThreadEachRun()
        {
            // The animation clock, on a pool thread that it has named, sets each transition once the
            // last one has ended. Each transition task names its thread too: one that the wait ran
            // in place, on the clock's thread, failed, and the wait rethrew it.
            int ran = 0;
            Task.Run(() =>
            {
                Thread.CurrentThread.Name = "ANIMATION_Test";
                for (int i = 0; i < 100; i++)
                    ActionFactory.SetAnimatedTransition(new ScenePackage { Name = "TR_ExecuteAction", ctx_payload = (Action)(() => Interlocked.Increment(ref ran)) });
                ActionFactory.TransitionTask.Wait();
            }).Wait();
            Assert.Equal(100, ran);
        }
    }
}
