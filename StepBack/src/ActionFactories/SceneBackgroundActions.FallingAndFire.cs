/*
 * Defines a set of animated backgrounds, each a delegate that adds a transparent CharLayer to the
 * package's raster and fills a per-scene state struct around a black 119 by 58 Canvas. After
 * seeding that state, the delegate blocks its calling thread in a polling loop. The loop runs
 * while ActionFactory.CurrentBackground equals that scene's own name string, so switching the
 * current background is what ends it. On each new GameEngine.Frame it passes the state by ref to
 * one scene step method and then flushes the canvas into the layer. The static JS import lets
 * random(), JsArray and JS.Object be called unqualified.
 */
using Math = System.Math;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Game;
using static System.Drawing.Color;
using System.Threading.Channels;
using System.Runtime.CompilerServices;
using static StepBack.ActionFactories.SceneBackgroundActions;
using static StepBack.Helpers.JS;
#pragma warning disable 168
#pragma warning disable 649

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {

        /// <summary>
        /// The state is a local struct passed by ref to the step method, so changes the step makes
        /// persist from one frame to the next within this single call.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_FallingBlocks => (pck) =>
        {
            FallingBlocksState instance;

            CharLayer DrawLayer = pck.Raster.AddNewLayer<CharLayer>();
            DrawLayer.SetTransparent();
            // The same 119 by 58 size goes into both the state's canvas tuple and the Canvas, so
            // code reading instance.canvas sees the bounds the Canvas draws into.
            var canvasSz = (x: 119, y: 58);
            instance.canvas = (canvasSz);

            instance.ctx = new Canvas(canvasSz.x, canvasSz.y, "black");
            instance.rows = 10;
            instance.cols = 11;
            instance.grid = new JsArray<JsArray<object>>();

            // Initialise drop blocks grid
            for(int r = 0; r < instance.rows; r++)
            {
                instance.grid.push(new JsArray<object>());
                for(int c = 0; c < instance.cols; c++)
                {
                    dynamic p = JS.Object();
                    // This gives 10 rows of 11 blocks, 110 in all; c * 11 spaces the columns 11
                    // cells apart, from x = 0 at c = 0 to x = 110 at c = 10, inside the 119-wide
                    // canvas.
                    p.x = (c * 11);
                    // The values are stored as members of a dynamic JS object, so they are read by
                    // name (x, y, speed) rather than through a typed field.
                    p.y = (random() * 55);
                    p.speed = (random());
                    instance.grid[r].push(p);
                }
            }

            // Update loop
            long prevFrame = GameEngine.Frame;
            // Exits only when the current background name changes; the string must match this
            // property's name exactly or the loop never runs.
            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_FallingBlocks")
            {
                // Polls until the engine frame changes. For example, if Frame stays at 100 the
                // loop sleeps 15 ms at a time, and at 101 it runs one step. A jump from 100 to 103
                // between checks also gives just one step, because the test is equality, not a
                // count.
                if (GameEngine.Frame == prevFrame) { Thread.Sleep(15); continue; } else { prevFrame = GameEngine.Frame; }
                FallingGridScene(ref instance);
                // Flushes after the step so the layer shows the state just computed.
                instance.ctx.flush(DrawLayer);
            }
        };


        public Action<ScenePackage> BG_JsPort_FallingSnowBalls => (pck) =>
        {
            FallingSnowBallsState instance;

            CharLayer DrawLayer = pck.Raster.AddNewLayer<CharLayer>();
            DrawLayer.SetTransparent();
            var canvasSz = (x: 119, y: 58);
            instance.canvas = (canvasSz);

            instance.ctx = new Canvas(canvasSz.x, canvasSz.y, "black");
            instance.speed = (0.1);
            instance.pointsX = new JsArray<double>();
            instance.pointsY = new JsArray<double>();
            // Initialise points
            for (int i = 0; i < instance.canvas.Item1 / instance.speed; i++)
            {
                // The bound is width over speed: 119 / 0.1 gives 1190 points. Speed only changes
                // later in the update loop, so its later increases never add points.
                instance.pointsX.push(RandomX(ref instance));
                // Math.Floor makes each starting y a whole row number.
                instance.pointsY.push(Math.Floor(random() * instance.canvas.Item2));
            }

            // Update loop
            double speedUpCounter = 0;
            long prevFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_FallingSnowBalls")
            {
                if (GameEngine.Frame == prevFrame) { Thread.Sleep(15); continue; } else { prevFrame = GameEngine.Frame; }
                // Two steps run per engine frame, doubling the motion between flushes.
                RainScene(ref instance);
                RainScene(ref instance);
                instance.ctx.flush(DrawLayer);
                speedUpCounter++;
                // Every 666 frames that pass the gate, speed grows by 0.0001. After 6660 frames it
                // is 0.1 + 10 × 0.0001 = 0.101. Sleeping iterations never increment the counter.
                if(speedUpCounter >= 666)
                {
                    instance.speed = instance.speed + 0.0001;
                    speedUpCounter = 0;
                }
            }
        };


        public Action<ScenePackage> BG_JsPort_FIELD_FastFillWhite => (pck) =>
        {
            // Starting from default zeroes every field, so any field not set here begins at zero.
            FastFillWhiteState instance = default;

            CharLayer DrawLayer = pck.Raster.AddNewLayer<CharLayer>();
            DrawLayer.SetTransparent();
            var canvasSz = (x: 119, y: 58);
            instance.canvas = (canvasSz);

            instance.ctx = new Canvas(canvasSz.x, canvasSz.y, "black");
            // Indexed [row, column], so its size is [58, 119], the reverse of the canvas tuple's
            // (x, y) order.
            instance.pixelStates = new byte[instance.canvas.Item2, instance.canvas.Item1];
            // An 8 by 8 table of 64 threshold values kept on the state for the scene step to read.
            instance.ditherPattern = new int[,]
        {
            { 0, 32, 8, 40, 2, 34, 10, 42 },
            { 48, 16, 56, 24, 50, 18, 58, 26 },
            { 12, 44, 4, 36, 14, 46, 6, 38 },
            { 60, 28, 52, 20, 62, 30, 54, 22 },
            { 3, 35, 11, 43, 1, 33, 9, 41 },
            { 51, 19, 59, 27, 49, 17, 57, 25 },
            { 15, 47, 7, 39, 13, 45, 5, 37 },
            { 63, 31, 55, 23, 61, 29, 53, 21 }
        };

            // Counts only frames that passed the gate, so the scene step runs on every second new
            // frame.
            int slowFrame = 0;

            // Update loop
            long prevFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_FastFillWhite")
            {
                if (GameEngine.Frame == prevFrame) { Thread.Sleep(15); continue; } else { prevFrame = GameEngine.Frame; }
                slowFrame++; //Pffff, times by 2 to slow it down
                if (slowFrame % 2 == 0)
                {
                    RANDOM_10PX_VerticalStripesScene(ref instance);
                }
                // Flushes on every frame, including odd ones where no step ran, so the layer then
                // receives the unchanged canvas again.
                instance.ctx.flush(DrawLayer);
            }
        };


        public Action<ScenePackage> BG_JsPort_FIELD_FastSpinningAtom => (pck) =>
        {
            FastSpinningAtomState instance;

            CharLayer DrawLayer = pck.Raster.AddNewLayer<CharLayer>();
            DrawLayer.SetTransparent();
            var canvasSz = (x: 119, y: 58);
            instance.canvas = (canvasSz);

            instance.ctx = new Canvas(canvasSz.x, canvasSz.y, "black");
            // Starts at the top-left corner with 1.5 cells per step on each axis.
            instance.x = (0);
            instance.y = (0);
            instance.speedX = (1.5);
            instance.speedY = (1.5);

            long prevFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_FastSpinningAtom")
            {
                if (GameEngine.Frame == prevFrame) { Thread.Sleep(15); continue; } else { prevFrame = GameEngine.Frame; }
                SnakeScene(ref instance);
                instance.ctx.flush(DrawLayer);
            }
        };


        public Action<ScenePackage> BG_JsPort_FIELD_FerrisWheel => (pck) =>
        {
            // The default initialiser zeroes every field, so anything not assigned below stays
            // zero when Siner first runs.
            FerrisWheelState instance = default;

            CharLayer DrawLayer = pck.Raster.AddNewLayer<CharLayer>();
            DrawLayer.SetTransparent();
            var canvasSz = (x: 119, y: 58);
            instance.canvas = (canvasSz);

            instance.ctx = new Canvas(canvasSz.x, canvasSz.y, "black");
            double xSpeed = (random() * 1.5) - 0.75;
            double ySpeed = (random() * 2) - 1;
            // The wheel starts with radius 10, count 50 and angle 0; Siner takes these through the
            // state by ref, so its changes carry into later frames.
            instance.radius = (10);
            instance.count = (50);
            instance.angle = (0);

            long prevFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_FerrisWheel")
            {
                if (GameEngine.Frame == prevFrame) { Thread.Sleep(15); continue; } else { prevFrame = GameEngine.Frame; }
                Siner(ref instance);
                instance.ctx.flush(DrawLayer);
            }
        };


        public Action<ScenePackage> BG_JsPort_FIELD_FewSpazzingStars => (pck) =>
        {
            FewSpazzingStarsState instance;

            CharLayer DrawLayer = pck.Raster.AddNewLayer<CharLayer>();
            DrawLayer.SetTransparent();
            var canvasSz = (x: 119, y: 58);
            instance.canvas = (canvasSz);

            instance.ctx = new Canvas(canvasSz.x, canvasSz.y, "black");
            instance.waves = JS.Array();
            for (int points = 0; points < 5; points++)
            {
                dynamic i = JS.Object();
                // The value is random() times 109; together with y at random() times 48, this
                // keeps a 10-cell margin at the right and bottom edges whenever random() stays
                // below 1.
                i.x = (random() * (instance.canvas.Item1 - 10));
                i.y = (random() * (instance.canvas.Item2 - 10));
                i.speedX = (random() * 2);
                i.speedY = (random());
                i.amplitude = (random() * 2);
                // Five such objects are pushed once before the loop, and DrawWaves works on this
                // same array every frame.
                instance.waves.push(i);
            }

            long prevFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_FewSpazzingStars")
            {
                if (GameEngine.Frame == prevFrame) { Thread.Sleep(15); continue; } else { prevFrame = GameEngine.Frame; }
                // Three steps per frame triple the motion between flushes.
                DrawWaves(ref instance);
                DrawWaves(ref instance);
                DrawWaves(ref instance);
                instance.ctx.flush(DrawLayer);
            }
        };


        public Action<ScenePackage> BG_JsPort_FIELD_Firelines => (pck) =>
        {
            FirelinesState instance;

            CharLayer DrawLayer = pck.Raster.AddNewLayer<CharLayer>();
            DrawLayer.SetTransparent();
            var canvasSz = (x: 119, y: 58);
            instance.canvas = (canvasSz);

            instance.ctx = new Canvas(canvasSz.x, canvasSz.y, "black");
            instance.xSpeed = (0.5);
            instance.particles = JS.Array();

            // Initialize fire particles
            for (int i = 0; i < 500; i++)
            {
                // 500 particles are created once, before the loop starts; CreateBall gets the
                // instance by ref, so it can read the canvas set above.
                instance.particles.push(CreateBall(ref instance));
            }

            long prevFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_Firelines")
            {
                if (GameEngine.Frame == prevFrame) { Thread.Sleep(15); continue; } else { prevFrame = GameEngine.Frame; }
                // Steps the particles created above; none are added here, so the set holds the 500
                // built before the loop.
                DrawParticleBackground(ref instance);
                instance.ctx.flush(DrawLayer);
            }
        };


        public Action<ScenePackage> BG_JsPort_FIELD_FireParticles => (pck) =>
        {
            // Uses StarfieldState and DrawStarfield, and starts with an empty points array and no
            // other seeding before the loop.
            StarfieldState instance;

            CharLayer DrawLayer = pck.Raster.AddNewLayer<CharLayer>();
            DrawLayer.SetTransparent();
            var canvasSz = (x: 119, y: 58);
            instance.canvas = (canvasSz);

            instance.ctx = new Canvas(canvasSz.x, canvasSz.y, "black");
            instance.points = JS.Array();

            long prevFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_FireParticles")
            {
                if (GameEngine.Frame == prevFrame) { Thread.Sleep(15); continue; } else { prevFrame = GameEngine.Frame; }
                DrawStarfield(ref instance);
                instance.ctx.flush(DrawLayer);
            }
        };


        public Action<ScenePackage> BG_JsPort_FIELD_FlashGrid => (pck) =>
        {
            FlashGridState instance;

            CharLayer DrawLayer = pck.Raster.AddNewLayer<CharLayer>();
            DrawLayer.SetTransparent();
            var canvasSz = (x: 119, y: 58);
            instance.canvas = (canvasSz);

            instance.ctx = new Canvas(canvasSz.x, canvasSz.y, "black");
            // The angle starts at 0; drawFrame receives the state by ref, so any change it makes
            // to angle carries into the next frame.
            instance.angle = (0);

            long prevFrame = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_FlashGrid")
            {
                if (GameEngine.Frame == prevFrame) { Thread.Sleep(15); continue; } else { prevFrame = GameEngine.Frame; }
                // Runs one drawFrame per new engine frame, then flushes the result into the layer.
                drawFrame(ref instance);
                instance.ctx.flush(DrawLayer);
            }
        };








    }
}
