/*
 * Five full-screen background effects, each exposed as a property that returns an action taking a
 * ScenePackage. Each action adds a transparent character layer, creates a black 119×58 Canvas,
 * seeds its particles into a scene state and then loops on the calling thread for as long as
 * ActionFactory.CurrentBackground still equals that property's own name. On each new GameEngine
 * frame it advances the state one to three times through its Draw step and flushes the canvas onto
 * the layer; between frames it sleeps 15 ms.
 */
using Math = System.Math;
using System;
using System.Threading;
using StepBack.Game;
using StepBack.Rendering;
using StepBack.Helpers;
using static StepBack.Helpers.JS;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions {



    public Action<ScenePackage> BG_JsPort_ONCE_BallsFromSideToCenter { get => (ScenePackage pck) => {

        // Every run of the action adds another layer to pck.Raster, so drawing always goes to a
        // fresh layer of its own.
        var charLayer = pck.Raster.AddNewLayer<CharLayer>();
        charLayer.SetTransparent();

        var width = 119;
        var height = 58;
        // The tuple takes its element names from the variables, which is why canvas.width and
        // canvas.height work below and in the state objects.
        var canvas = (width, height);

        var ctx = new Canvas(width, height, "black");

        var wave = new JsArray<object>();

        for (int i = 0; i < 100; i++)
        {

            dynamic waveelement = JS.Object();
            // If random() returns values in [0,1) as JavaScript's Math.random does, floor(r*3)+1
            // gives a radius of 1, 2 or 3.
            waveelement.radius = JS.Math.floor(random() * 3) + 1;
            // Subtracting the radius shrinks the range for x; with radius 3, x falls between 0 and
            // 115 on the 119-wide canvas.
            waveelement.x = JS.Math.floor(random() * (canvas.width - waveelement.radius));
            waveelement.y = JS.Math.floor(random() * (canvas.height - waveelement.radius));

            wave.push(waveelement);

        }

        var n = 0;
        var loop = true;

        // The state is passed by ref on every step, so whatever the Draw method changes in it
        // carries over to the next frame.
        var scene = new BallsFromSideToCenterState { ctx = ctx, canvas = canvas, wave = wave };
        // The current frame is taken as a snapshot, so the first step waits for the engine to tick
        // once more.
        long currentFrame = GameEngine.Frame;

        // The string must match the property name exactly; once another background is selected,
        // the loop ends and the action returns.
        while (ActionFactory.CurrentBackground == "BG_JsPort_ONCE_BallsFromSideToCenter")
        {
            // Steps are tied to the engine's frame counter rather than to wall time, so the effect
            // cannot run ahead of the engine.
            if (GameEngine.Frame != currentFrame)
            {
                currentFrame = GameEngine.Frame;


                n++;

                DrawBallsFromSideToCenter(ref scene);


                ctx.flush(charLayer);
            }
            else
            {
                // Sleeping between checks keeps the loop from spinning the CPU while it waits for
                // the next frame.
                Thread.Sleep(15);
            }

        }

    }; }

    public Action<ScenePackage> BG_JsPort_ONCE_BigBallExplosion { get => (ScenePackage pck) => {


        var charLayer = pck.Raster.AddNewLayer<CharLayer>();
        charLayer.SetTransparent();

        var width = 119;
        var height = 58;
        var canvas = (width, height);

        var ctx = new Canvas(width, height, "black");

        var angle = 0.0;
        var radius = 50.0;


        // 59 and 29 are the middle of the 119×58 canvas, rounded down.
        var centerX = 59.0;
        var centerY = 29.0;

        var n = 0;
        var loop = true;


        var scene = new BigBallExplosionState { ctx = ctx, canvas = canvas, angle = angle, radius = radius, centerX = centerX, centerY = centerY };
        long currentFrame = GameEngine.Frame;

        while (ActionFactory.CurrentBackground == "BG_JsPort_ONCE_BigBallExplosion")
        {
            if (GameEngine.Frame != currentFrame)
            {
                currentFrame = GameEngine.Frame;
                n++;

                DrawSwirl(ref scene);

                // Two steps run before each flush, so this effect moves twice as far per engine
                // frame as a single-step one.
                DrawSwirl(ref scene);


                ctx.flush(charLayer);
            }
            else
            {
                Thread.Sleep(15);
            }

        }

    }; }

    public Action<ScenePackage> BG_JsPort_ONCE_CrushingStars { get => (ScenePackage pck) => {
        var charLayer = pck.Raster.AddNewLayer<CharLayer>();
        charLayer.SetTransparent();

        var width = 119;
        var height = 58;
        var canvas = (width, height);

        var ctx = new Canvas(width, height, "black");

        var points = JS.Array();

        for (int i = 0; i < 100; i++)
        {
            dynamic point = JS.Object();
            // Unlike the ball positions, these coordinates are not floored and keep their
            // fractional part.
            point.x = random() * canvas.width;
            point.y = random() * canvas.height;
            points.push(point);
        }



        var n = 0;
        var loop = true;
        var scene = new CrushingStarsState { ctx = ctx, canvas = canvas, points = points };
        long currentFrame = GameEngine.Frame;

        while (ActionFactory.CurrentBackground == "BG_JsPort_ONCE_CrushingStars")
        {
            if (GameEngine.Frame != currentFrame)
            {
                currentFrame = GameEngine.Frame;
                n++;

                DrawCrushingStars(ref scene);

                DrawCrushingStars(ref scene);


                ctx.flush(charLayer);
            }
            else
            {
                Thread.Sleep(15);
            }
        }

    }; }

    public Action<ScenePackage> BG_JsPort_ONCE_FlushingDiamondBalls { get => (ScenePackage pck) => {
        var charLayer = pck.Raster.AddNewLayer<CharLayer>();
        charLayer.SetTransparent();

        var width = 119;
        var height = 58;
        var canvas = (width, height);

        var ctx = new Canvas(width, height, "black");

        var particles = JS.Array();


        // CreateParticle receives the canvas tuple, so the particles are sized against the same
        // 119×58 area.
        for (int i = 0; i < 1000; i++) particles.push(CreateParticle(canvas));



        var n = 0;
        var loop = true;
        var scene = new FlushingDiamondBallsState { ctx = ctx, canvas = canvas, particles = particles };
        long currentFrame = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_ONCE_FlushingDiamondBalls")
        {
            if (GameEngine.Frame != currentFrame)
            {
                currentFrame = GameEngine.Frame;
                n++;

                // The frame counter n is handed to the step, so this effect can vary over time,
                // unlike the others, which take only their scene state.
                DrawFlushingDiamondBalls(n, ref scene);

                ctx.flush(charLayer);
            }
            else
            {
                Thread.Sleep(15);
            }
        }

    }; }

    public Action<ScenePackage> BG_JsPort_ONCE_GlassExplosion { get => (ScenePackage pck) => {
        var charLayer = pck.Raster.AddNewLayer<CharLayer>();
        charLayer.SetTransparent();

        var width = 119;
        var height = 58;
        var canvas = (width, height);

        var ctx = new Canvas(width, height, "black");

        var elements = JS.Array();


        for (int i = 0; i < 100; i++)
        {
            // If random() is in [0,1), the two velocity arguments fall in [-0.25, 0.25), the next
            // two are whole numbers 1 to 10 and 1 to 2, and the last is an angle from 0 up to 2π.
            var particle = CreateElement(
              floor(random() * canvas.width),
              floor(random() * canvas.height),
              (random() - 0.5) * 0.5,
              (random() - 0.5) * 0.5,
              floor(random() * 10) + 1,
              floor(random() * 2) + 1,
              random() * Math.PI * 2);

            elements.push(particle);
        }

        var n = 0;
        var loop = true;

        var scene = new GlassExplosionState { ctx = ctx, canvas = canvas, elements = elements };
        long currentFrame = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_ONCE_GlassExplosion")
        {
            if (GameEngine.Frame != currentFrame)
            {
                currentFrame = GameEngine.Frame;
                n++;

                DrawElements(ref scene);

                DrawElements(ref scene);

                // The third call means three steps are drawn into the canvas before the flush that
                // follows.
                DrawElements(ref scene);

                ctx.flush(charLayer);
            }
            else
            {
                Thread.Sleep(15); 
            }

        }

    }; }
}
