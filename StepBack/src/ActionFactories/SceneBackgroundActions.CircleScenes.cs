using System;
using System.Threading;
using MoonSharp.Interpreter;
using Newtonsoft.Json.Linq;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using System.Linq.Expressions;
namespace StepBack.ActionFactories;
/// <summary>
/// This is the available <seealso cref="Scene.Background"/> actions for <see cref="SceneActionFactory"/>. Every method here is a JS-Port Background. JS-Port Backgrounds will use the provided <see cref="ScenePackage.Raster"/> for the canvas.
/// 
/// \* P.S. name bg methods like this "BG_JsPort_x_y" where x is the group folder name and y is the filename, without the ".js"
/// therefore, my sample function i get to make should be named (since its in the Rings folder, and is RingSphere.js ) "BG_JsPort_Rings_RingSphere"
/// per code standards with uppercase for classes and methods, as it is better broken up that way and to keep consistent 
/// </summary>
internal partial class SceneBackgroundActions //class left non-static, just in case we need to make backgrounds stateful
{
    #region BG_JsPort_CIRCLE_BlackHoleFlare
    //C# background port of JS: BlackHoleFlare
    public Action<ScenePackage> BG_JsPort_CIRCLE_BlackHoleFlare
    {
        // The getter builds a new delegate on every read. Each call blocks its calling thread in
        // the loop below until another background is selected, so one call drives one running
        // instance.
        get => (pck) =>
        {
            // All per-run animation state lives in this instance. Selecting the background again
            // starts from fresh state.
            var local = new BlackHoleFlareState();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            // The layer is transparent so the scene layers below still show through wherever this
            // background does not draw.
            raster.SetTransparent(); // set the layer to transparent


            // Deconstruction sets local.canvas and the width/height locals from one tuple. The
            // canvas and the layout math therefore agree on the 119 by 58 size.
            var (width, height) = local.canvas = (119, 58);
            // The canvas starts black. Each flush copies its content onto the transparent layer
            // added above.
            local.ctx = new Canvas(width, height, "black");
            local.points = JS.Array();
            // Seed 1000 stars once. x floors to 0..118 and y to 0..57, so every star lands on a
            // valid cell. z and w are in 5..14, because floor(random*10) gives 0..9 and then 5 is
            // added.
            for (var i = 0; i < 1000; i++)
            {
                var star = JS.Object();
                star.x = JS.floor(JS.random() * local.canvas.Item1);
                star.y = JS.floor(JS.random() * local.canvas.Item2);
                star.z = JS.floor(JS.random() * 10) + 5;
                star.w = JS.floor(JS.random() * 10) + 5;
                local.points.push(star);
            }
            // This counter is local to the loop. It is separate from any frame state held on the
            // background object.
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            // This literal must match the property name exactly. It is the only exit condition, so
            // a typo or a rename that misses it makes the loop end after the first check, or never
            // end.
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_BlackHoleFlare") // a new one is created if the background gets swapped out
            {
                // GameEngine.Frame is polled instead of waited on. At most one frame is drawn per
                // observed change, so ticks that pass during a long draw are skipped, not caught
                // up.
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    // Sleeping keeps the wait from spinning a core while no new tick has arrived.
                    Thread.Sleep(15);
                    continue;
                }
                // Store the tick before drawing. The next pass then waits for a newer tick, not
                // the one this frame was drawn for.
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                DrawProjectedPoints(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_BlackHoleFlare
    #region BG_JsPort_CIRCLE_CircleCU
    //C# background port of JS: CircleCU
    public Action<ScenePackage> BG_JsPort_CIRCLE_CircleCU
    {
        // This follows the same pattern as the other backgrounds: a new layer, fresh state, then
        // one redraw per engine tick until CurrentBackground changes.
        get => (pck) =>
        {
            var local = new CircleCUState();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            // The angle starts at 0, the radius at 10 canvas units, and the angle advances by
            // speed 0.01 per step inside DrawSwirlBackground.
            local.angle = 0;
            local.radius = 10;
            local.speed = 0.01;
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_CircleCU") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                DrawSwirlBackground(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_CircleCU
    #region BG_JsPort_CIRCLE_CircleRing
    //C# background port of JS: CircleRing
    public Action<ScenePackage> BG_JsPort_CIRCLE_CircleRing
    {
        get => (pck) =>
        {
            var local = new BG_CircleRing();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            local.angleX = 0;
            local.angleY = 0;
            local.points = new JsArray<object?>();
            // Both angles step by 10 degrees from 0 to 350, which gives 36 by 36 = 1296 points,
            // built once.
            for (var i = 0; i < 360; i += 10)
            {
                for (var j = 0; j < 360; j += 10)
                {
                    // The ring radius is (10 + cos j) * 10, so it ranges 90..110. This is well
                    // beyond the 119 by 58 canvas, and ActualBackgroundLoop has to project or
                    // scale it.
                    var x = JS.cos(i * JS.PI / 180) * (10 + JS.cos(j * JS.PI / 180)) * 10;
                    var y = JS.sin(i * JS.PI / 180) * (10 + JS.cos(j * JS.PI / 180)) * 10;
                    // z stays within -10..10 because sin is bounded and scaled by 10.
                    var z = JS.sin(j * JS.PI / 180) * 10;
                    var point = JS.Object();
                    point.x = x;
                    point.y = y;
                    point.z = z;
                    local.points.push(point);
                }
            }
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_CircleRing") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                local.ActualBackgroundLoop();
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_CircleRing
    #region BG_JsPort_CIRCLE_CirculatingBalls
    //C# background port of JS: CirculatingBalls
    public Action<ScenePackage> BG_JsPort_CIRCLE_CirculatingBalls
    {
        get => (pck) =>
        {
            var local = new CirculatingBallsState();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            local.angle = 0;
            local.xOffset = 0;
            local.yOffset = 0;
            // The x and y offsets advance at different rates, 0.1 and 0.05, so the motion pattern
            // does not repeat every step on both axes together.
            local.xSpeed = 0.1;
            local.ySpeed = 0.05;
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_CirculatingBalls") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                DrawCirculatingBalls(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_CirculatingBalls
    #region BG_JsPort_CIRCLE_DancingCrosses
    //C# background port of JS: DancingCrosses
    public Action<ScenePackage> BG_JsPort_CIRCLE_DancingCrosses
    {
        get => (pck) =>
        {
            var local = new DancingCrossesState();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_DancingCrosses") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                DrawDancingCrosses(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_DancingCrosses
    #region BG_JsPort_CIRCLE_DepthCircleLoop
    //C# background port of JS: DepthCircleLoop
    public Action<ScenePackage> BG_JsPort_CIRCLE_DepthCircleLoop
    {
        get => (pck) =>
        {
            var local = new DepthCircleLoopState();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            local.angle = 0;
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_DepthCircleLoop") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                // DrawDepthCircleLoop is called three times per engine tick, so this animation
                // moves three steps per shown frame. Only the last step's canvas is flushed.
                DrawDepthCircleLoop(ref local);
                DrawDepthCircleLoop(ref local);
                DrawDepthCircleLoop(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_DepthCircleLoop
    #region BG_JsPort_CIRCLE_FireSnake
    //C# background port of JS: FireSnake
    public Action<ScenePackage> BG_JsPort_CIRCLE_FireSnake
    {
        get => (pck) =>
        {
            var local = new FireSnakeState();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            // FireSnake keeps a second full-size canvas for the fire, separate from ctx, so each
            // can be flushed on its own.
            local.fireLayer = new Canvas(width, height, "black");
            local.scale = 10;
            local.offset = 0;
            local.fireParticles = JS.Array();
            int frame = 0;
            // Seed 100 particles at uniform random positions in [0,119) by [0,58). Unlike the
            // stars above, these are not floored.
            for (var i = 0; i < 100; i++)
            {
                double x = JS.random() * local.canvas.Item1;
                double y = JS.random() * local.canvas.Item2;
                local.fireParticles.push(CreateFireParticle(x, y));
            }
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_FireSnake") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                // Both canvases are drawn in one step and flushed right after, so the two layers
                // always show the same step.
                DrawFrame(ref local);
                // ready to flush canvas to target
                local.fireLayer.flush(raster, false);
                local.ctx.flush(raster, true);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_FireSnake
    #region BG_JsPort_CIRCLE_HexagonsPerspective
    //C# background port of JS: HexagonsPerspective
    public Action<ScenePackage> BG_JsPort_CIRCLE_HexagonsPerspective
    {
        get => (pck) =>
        {
            var local = new registeredActions_WaterLoop_Info();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            local.offsetX = 0;
            local.offsetY = 0;
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_HexagonsPerspective") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                backgroundActions_WaterLoop(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_HexagonsPerspective
    #region BG_JsPort_CIRCLE_HyperFlower
    //C# background port of JS: HyperFlower
    public Action<ScenePackage> BG_JsPort_CIRCLE_HyperFlower
    {
        get => (pck) =>
        {
            var local = new registeredActions_PolarZen_Info();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            // local.frame is the background's own counter, separate from the loop's frame local.
            local.frame = 0;
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_HyperFlower") // a new one is created if the background gets swapped out
            {
                // The wait between polls here is 50 ms, not 15. A new engine tick can be noticed
                // up to about 50 ms late, which lowers the effective redraw rate.
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(50);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                backgroundActions_PolarZen(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_HyperFlower
    #region BG_JsPort_CIRCLE_ObstructedCircle
    //C# background port of JS: ObstructedCircle
    public Action<ScenePackage> BG_JsPort_CIRCLE_ObstructedCircle
    {
        get => (pck) =>
        {
            var local = new registeredActions_PlasmaP_Info();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_ObstructedCircle") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                backgroundActions_PlasmaP(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_ObstructedCircle
    #region BG_JsPort_CIRCLE_ParticleOrbitsSpaz
    //C# background port of JS: ParticleOrbitsSpaz
    public Action<ScenePackage> BG_JsPort_CIRCLE_ParticleOrbitsSpaz
    {
        get => (pck) =>
        {
            var local = new registeredActions_OrbitalMind_Info();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent      

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            local.x = 0;
            local.y = 0;
            // Start at the origin, moving one unit per step along each axis.
            local.dx = 1;
            local.dy = 1;
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_ParticleOrbitsSpaz") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                backgroundActions_OrbitalMind(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_ParticleOrbitsSpaz
    #region BG_JsPort_CIRCLE_PhasingBlobDiagonalLines
    //C# background port of JS: PhasingBlobDiagonalLines
    public Action<ScenePackage> BG_JsPort_CIRCLE_PhasingBlobDiagonalLines
    {
        get => (pck) =>
        {
            var local = new registeredActions_LiquidHarmony_Info();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            // The x and y speeds have opposite signs, so the blob starts moving diagonally up-left
            // or down-right, depending on how backgroundActions_LiquidHarmony applies y.
            local.speedX = -1;
            local.speedY = 1;
            local.speed = 0.1;
            local.timer = 0;
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_PhasingBlobDiagonalLines") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                backgroundActions_LiquidHarmony(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_PhasingBlobDiagonalLines
    #region BG_JsPort_CIRCLE_RotatingBallsInCircle
    //C# background port of JS: RotatingBallsInCircle
    public Action<ScenePackage> BG_JsPort_CIRCLE_RotatingBallsInCircle
    {
        get => (pck) =>
        {
            var local = new registeredActions_SpinningParticles_Info();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            local.angle = 0;
            // The particle count is fixed at 100 when the background starts.
            // backgroundActions_SpinningParticles reads it from the local state.
            local.particleCount = 100;
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_RotatingBallsInCircle") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                backgroundActions_SpinningParticles(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_RotatingBallsInCircle
    #region BG_JsPort_CIRCLE_RotatingParticleSquares
    //C# background port of JS: RotatingParticleSquares
    public Action<ScenePackage> BG_JsPort_CIRCLE_RotatingParticleSquares
    {
        get => (pck) =>
        {
            var local = new registeredActions_FractalFire_Info();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent


            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            // local.frame starts at zero for each new selection, so the animation restarts from
            // its first step.
            local.frame = 0;
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_RotatingParticleSquares") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                backgroundActions_FractalFire(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_RotatingParticleSquares
    #region BG_JsPort_CIRCLE_RotatingSquares
    //C# background port of JS: RotatingSquares
    public Action<ScenePackage> BG_JsPort_CIRCLE_RotatingSquares
    {
        get => (pck) =>
        {
            var local = new registeredActions_MicCheck_Info();
            // definitions
            CharLayer raster;
            // initialization when the background is hot swapped 
            raster = pck.Raster.AddNewLayer<CharLayer>(); // add a new CharLayer to the provided Raster, to the top of all other layers.
            raster.SetTransparent(); // set the layer to transparent

            var (width, height) = local.canvas = (119, 58);
            local.ctx = new Canvas(width, height, "black");
            local.x = 0;
            local.y = 0;
            int frame = 0;
            var frameCounter = GameEngine.Frame;
            while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_RotatingSquares") // a new one is created if the background gets swapped out
            {
                if (GameEngine.Frame == frameCounter) // speed control for advancing the frame every optimal vsync if needed
                {
                    Thread.Sleep(15);
                    continue;
                }
                frameCounter = GameEngine.Frame;
                // ready to pick up next frame
                frame++;
                backgroundActions_MicCheck(ref local);
                // ready to flush canvas to target
                local.ctx.flush(raster, false);
            }
            // we are finished here!
        };
    }
    #endregion BG_JsPort_CIRCLE_RotatingSquares

    /// <summary>
    /// State of CircleRing: the ring's points (x, y, z) and its two turning angles.
    /// </summary>
    internal class BG_CircleRing
    {
        public Canvas ctx;
        public (int width, int height) canvas;
        public double angleX;
        public double angleY;
        public JsArray<object?> points;

        /// <summary>
        /// One frame: turns the ring about both axes and plots every point in perspective,
        /// nearer points brighter.
        /// </summary>
        public void ActualBackgroundLoop()
        {
            ctx.fillAll();
            angleX += 0.02;
            angleY += 0.01;
            foreach (dynamic p in points)
            {
                double y = p.y * JS.cos(angleX) - p.z * JS.sin(angleX);
                double z = p.y * JS.sin(angleX) + p.z * JS.cos(angleX);
                double x = p.x * JS.cos(angleY) + z * JS.sin(angleY);
                z = z * JS.cos(angleY) - p.x * JS.sin(angleY) + 200;
                ctx.drawPixel(canvas.width / 2 + x * 100 / z, canvas.height / 2 + y * 50 / z, 255 * 150 / z);
            }
        }
    }
}
