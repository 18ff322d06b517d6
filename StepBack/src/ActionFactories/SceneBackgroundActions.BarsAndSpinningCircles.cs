/*
 * Animated backgrounds for a character-cell raster. Each public property returns an action that
 * adds a transparent CharLayer to the package's raster and draws on a 119 by 58 Canvas. The action
 * keeps running as long as ActionFactory.CurrentBackground equals that property's own name string.
 * On each new GameEngine.Frame the loop calls a drawer and then flushes the canvas to the layer,
 * so inside every pass drawing comes before the flush. Scenes that need memory between frames keep
 * it in a state object passed by ref to a Draw method, while the JS_ drawers at the end take only
 * the canvas. Two scenes are reachable under both a FIELD and a CIRCLE name, and each name gets
 * its own canvas and state.
 */
#define CMDS
using StepBack.Game;
using MoonSharp.Interpreter;

using StepBack.Rendering;
using System;
using System.Threading;
using System.Xml.Serialization;
using StepBack.Helpers;
namespace StepBack.ActionFactories
{
	partial class SceneBackgroundActions
	{
        #region FIELD SCENES
        public Action<ScenePackage> BG_JsPort_FIELD_BarCodeExplosion {
			get {
				// Every read of the property builds a new lambda. Invoking it blocks the calling
				// thread in the loop below until the background changes, so the caller stays
				// occupied for as long as this scene is current.
				return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // BarCode Explosion
                    bg.SetTransparent();
                    // The size is fixed here rather than taken from the raster. The JS_ drawers
                    // read it back through ctx.width and ctx.height, so changing these two numbers
                    // resizes every drawing that uses them.
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1,canvas.Item2,"black");
                    var num = 0;
                    var running = true;
                    // Seeding lastFrame with the current frame means the first draw waits for the
                    // engine's next frame instead of happening at once.
                    long lastFrame = GameEngine.Frame;
                    // The literal must match exactly the name under which this scene is made
                    // current. If CurrentBackground differs on entry, the loop never runs and the
                    // action returns having only added the layer. Switching to any other
                    // background ends the loop at the next check, at most one draw or one 15 ms
                    // sleep later.
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BarCodeExplosion") {
                        // This polls rather than waiting on a signal. While the engine has not
                        // advanced, the loop sleeps 15 ms and checks again, so at most one draw
                        // happens per engine frame. Several engine frames passing during one draw
                        // count as a single step here.
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        // JS_BarCodeExplosion takes its phase from bgClock and not from num, so
                        // bar growth follows elapsed time even when engine frames are skipped.
                        JS_BarCodeExplosion(ref ctx);
                        // The flush comes after the draw, so bg receives this frame's finished
                        // canvas.
                        ctx.flush(bg);
                    }
                };
			}
		}
        public Action<ScenePackage> BG_JsPort_FIELD_SpinningHollowMoon {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // spinning hollow moon
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var torusMajorRadius = 20;
                    var torusMinorRadius = 10;
                    var rotation = 0d;
                    var num = 0;
                    var running = true;
                    // The state receives the canvas, its size, major radius 20 and rotation 0. The
                    // same local is passed by ref on every pass, so any change
                    // DrawSpinningHollowMoon makes to it carries into the next frame.
                    var scene = new SpinningHollowMoonState { ctx = ctx, canvas = canvas, torusMajorRadius = torusMajorRadius, rotation = rotation };
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_SpinningHollowMoon") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        DrawSpinningHollowMoon(ref scene);
                        ctx.flush(bg);
                    }
                };
            }

        }
        public Action<ScenePackage> BG_JsPort_FIELD_AtomicForce {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // atomic force
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var angle = 0d;
                    var num = 0;
                    var running = true;
                    // AtomicForceState starts with only the canvas and its size set here. Its
                    // other fields hold whatever the type gives them until DrawAtom changes them.
                    var atom = new AtomicForceState { ctx = ctx, canvas = canvas };
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_AtomicForce") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        DrawAtom(ref atom);
                        ctx.flush(bg);
                    }
                };
            }

        }
        public Action<ScenePackage> BG_JsPort_FIELD_BlackHole {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // black hole
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var angle = 0d;
                    var radius = 30d;
                    var num = 0;
                    var running = true;
                    // The starting angle 0 and radius 30 are copied into the state as numbers.
                    // From then on only scene.angle and scene.radius can change, not these locals.
                    var scene = new BlackHoleState { ctx = ctx, canvas = canvas, angle = angle, radius = radius };
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BlackHole") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        DrawBlackHole(ref scene);
                        ctx.flush(bg);
                    }
                };
            }

        }
        public Action<ScenePackage> BG_JsPort_FIELD_BlackSpot {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // black spot
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var angle = 0d;
                    var num = 0;
                    var running = true;
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BlackSpot") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        // The drawer repaints the whole field on each call, so no separate clear
                        // is needed before the flush.
                        JS_BlackSpot(ref ctx);
                        ctx.flush(bg);
                    }
                };
            }

        }
        public Action<ScenePackage> BG_JsPort_FIELD_BarWaves {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // bar waves
                    bg.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var x = 0d;
                    var y = 20d;
                    var num = 0;
                    var running = true;
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BarWaves") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        // JS_BarWaves clears with fillAll first, then redraws every bar from
                        // bgClock.
                        JS_BarWaves(ref ctx);
                        ctx.flush(bg);
                    }
                };
            }

        }
        public Action<ScenePackage> BG_JsPort_FIELD_SpinningFlower {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // spinning flower
                    bg.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var angle = 0d;
                    var num = 0;
                    var running = true;
                    // The starting angle 0 goes into the state. DrawSpinningFlower sees the same
                    // state object on every frame.
                    var scene = new SpinningFlowerState { ctx = ctx, canvas = canvas, angle = angle };
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_SpinningFlower") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        DrawSpinningFlower(ref scene);
                        ctx.flush(bg);
                    }

                };
            }

        }
        public Action<ScenePackage> BG_JsPort_FIELD_AbyssSpace {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // abyss space
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var points = JS.Array();

                    // The loop bound uses integer division: 119 * 58 = 6902, and 6902 / 10 gives
                    // 690 points. JS.floor rounds each random position down to a whole cell.
                    for (var i = 0; i < canvas.Item1 * canvas.Item2 / 10; i++) {
                        points.push(CreatePoint(JS.floor(JS.random() * canvas.Item1), JS.floor(JS.random() * canvas.Item2)));
                    }

                    var num = 0;
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_AbyssSpace") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        JS_AbyssSpace(ref ctx);
                        ctx.flush(bg);
                    }


                };
            }

        }
        public Action<ScenePackage> BG_JsPort_FIELD_BigSquareHideGlittering {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // Big Square Hide Glittering
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var angle = 0d;
                    var num = 0;
                    var running = true;
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BigSquareHideGlittering") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        // The drawer runs twice per engine frame before a single flush. Each pass
                        // starts from fillAll and scatters a fresh set of 300 random dots.
                        JS_BigSquareHideGlittering(ref ctx);
                        JS_BigSquareHideGlittering(ref ctx);
                        ctx.flush(bg);
                    }
                };
            }

        }
        public Action<ScenePackage> BG_JsPort_FIELD_BarsMarchingUp {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // bars marching up
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    // Define waves as an array
                    var waves = JS.Array();
            
                    // Dynamically create waves based on canvas width
                    for (var i = 0; i < canvas.Item1; i++) {
                        // One wave is created per column, 119 in all. Each is given the integer
                        // half-height 58 / 2 = 29.
                        waves.push(CreateWave(i, canvas.Item2 / 2));
                    }

                    var num = 0;
                    var running = true;
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BarsMarchingUp") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        JS_BarsMarchingUp(ref ctx);
                        ctx.flush(bg);
                    }

                };
            }

        }
        public Action<ScenePackage> BG_JsPort_FIELD_BeeperSpiral {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // beeper spiral
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var resolution = 5;
                    var points = JS.Array();

                    // The bounds 119 and 58 are written out here rather than read from canvas. A
                    // cell is kept when the sine of its distance from the top-left corner is
                    // positive. For example, (1, 0) has distance 1 and sin 1 ≈ 0.84, so it is
                    // kept. (3, 4) has distance 5 and sin 5 ≈ −0.96, so it is skipped. (0, 0)
                    // gives sin 0 = 0, which the strict test leaves out.
                    for (var x = 0; x < 119; x++) {
                        for (var y = 0; y < 58; y++) {
                            if (JS.sin(JS.sqrt(x * x + y * y)) > 0) {
                                // Each kept cell becomes a dynamic object whose x and y are set as
                                // properties. Those names are only checked when they are read at
                                // run time.
                                dynamic point = JS.Object();
                                point.x = x;
                                point.y = y;
                                points.push(point);
                            }
                        }
                    }

                    var num = 0;
                    var running = true;
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BeeperSpiral") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        // JS_BeeperSpiral writes every cell itself, so the canvas is fully
                        // replaced each frame without a fillAll.
                        JS_BeeperSpiral(ref ctx);
                        ctx.flush(bg);
                    }


                };
            }

        }

#endregion FIELD SCENES
#region CIRCLE SCENES
        public Action<ScenePackage> BG_JsPort_CIRCLE_RotatingWheel {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // rotating wheel
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var angle = 0d;
                    var speed = 1d;
                    var num = 0;
                    var running = true;
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_RotatingWheel") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        // The wheel angle comes from bgClock inside the drawer, so its turning
                        // speed follows elapsed time, not the frame rate.
                        JS_RotatingWheel(ref ctx);
                        ctx.flush(bg);
                    }
                };
            }

        }
        public Action<ScenePackage> BG_JsPort_CIRCLE_SpinningBlocksWaves {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // spinning blocks waves
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var waveSpeed = 1d;


                    var waveHeight = 10d;


                    var waveOffset = 0d;


                    var bubbleSpeed = 2d;


                    var bubbleOffset = 0d;

                    var bubbleSize = 5d;
                    var bubbleCount = 10;

                    var laserSpeed = 5d;

                    var laserOffset = 0d;
                    var num = 0;
                    var running = true;
                    // All eleven settings are passed into the state once, and the locals above are
                    // not consulted again. Tuning the scene therefore means changing these
                    // starting values or what DrawSpinningBlocksWaves does with them.
                    var scene = new SpinningBlocksWavesState { ctx = ctx, canvas = canvas, waveOffset = waveOffset, waveSpeed = waveSpeed, waveHeight = waveHeight, bubbleCount = bubbleCount, bubbleOffset = bubbleOffset, bubbleSpeed = bubbleSpeed, bubbleSize = bubbleSize, laserOffset = laserOffset, laserSpeed = laserSpeed };
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_SpinningBlocksWaves") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        DrawSpinningBlocksWaves(ref scene);
                        ctx.flush(bg);
                    }

                };
            }

        }
        public Action<ScenePackage> BG_JsPort_CIRCLE_SpinningSpikeDisc {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // spinning spike disc
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                    var angle = 0d;
                    var num = 0;
                    var running = true;
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_SpinningSpikeDisc") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        // The drawer runs three times on one canvas before a single flush. Each
                        // call begins with fillAll and reads bgClock, so the three passes draw at
                        // nearly the same angle.
                        JS_SpinningSpikeDisc(ref ctx);
                        JS_SpinningSpikeDisc(ref ctx);
                        JS_SpinningSpikeDisc(ref ctx);
                        ctx.flush(bg);
                    }

                };
            }
        }
        public Action<ScenePackage> BG_JsPort_CIRCLE_SquareCircleRotate {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // square circle rotate
                    bg.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var angle = 0d;
                    var xSpeed = Math.PI / 50;
                    var ySpeed = Math.PI / 100;
                    var num = 0;
                    var running = true;
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_SquareCircleRotate") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        // Both shapes' positions are computed from bgClock inside the drawer,
                        // which needs nothing else from this action.
                        JS_SquareCircleRotate(ref ctx);
                        ctx.flush(bg);
                    }
                };
            }

        }




        public Action<ScenePackage> BG_JsPort_CIRCLE_SpinningHollowMoon {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // spinning hollow moon
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var torusMajorRadius = 20;
                    var torusMinorRadius = 10;
                    var rotation = 0d;
                    var num = 0;
                    var running = true;
                    // The setup is the same as the FIELD version of this scene, and only the
                    // loop's name string differs. Each name therefore runs with its own canvas and
                    // its own state.
                    var scene = new SpinningHollowMoonState { ctx = ctx, canvas = canvas, torusMajorRadius = torusMajorRadius, rotation = rotation };
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_SpinningHollowMoon") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        DrawSpinningHollowMoon(ref scene);
                        ctx.flush(bg);
                    }
                };
            }

        }

        public Action<ScenePackage> BG_JsPort_CIRCLE_SpinningFlower {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // spinning flower
                    bg.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var angle = 0d;
                    var num = 0;
                    var running = true;
                    // This copies the FIELD SpinningFlower setup. The state here is separate from
                    // the FIELD scene's state.
                    var scene = new SpinningFlowerState { ctx = ctx, canvas = canvas, angle = angle };
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_SpinningFlower") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        DrawSpinningFlower(ref scene);
                        ctx.flush(bg);
                    }

                };
            }

        }

        public Action<ScenePackage> BG_JsPort_CIRCLE_SplittingLineFlower {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // splitting line flower
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var t = 0d;

                    var angle = 0d;
                    var num = 0;
                    var running = true;
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_SplittingLineFlower") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        // The drawer runs four times on one canvas before a single flush. Every
                        // call restarts from fillAll, and the line count follows bgClock.
                        JS_SplittingLineFlower(ref ctx);
                        JS_SplittingLineFlower(ref ctx);
                        JS_SplittingLineFlower(ref ctx);
                        JS_SplittingLineFlower(ref ctx);

                        ctx.flush(bg);
                    }

                };
            }


        }


        public Action<ScenePackage> BG_JsPort_CIRCLE_SpazzyCircleBalls {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // spazzy circle balls
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var x = 0d;
                    var y = 0d;
                    var dx = 1d;
                    var dy = 2d;
                    var radius = 10d;
                    var num = 0;
                    var running = true;
                    // The state type and the drawer carry the names
                    // registeredActions_PulsatingLights_Info and
                    // backgroundActions_PulsatingLights. The starting values are x = 0, y = 0, dx
                    // = 1, dy = 2 and radius 10. Once copied, the state holds the only copies that
                    // change between frames.
                    var scene = new registeredActions_PulsatingLights_Info { ctx = ctx, canvas = canvas, radius = radius, x = x, dx = dx, y = y, dy = dy };
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_SpazzyCircleBalls") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        backgroundActions_PulsatingLights(ref scene);
                        ctx.flush(bg);
                    }

                };
            }

        }

        public Action<ScenePackage> BG_JsPort_CIRCLE_SpiderYoyo {
            get {
                return (pck) => {
                    var bg = pck.Raster.AddNewLayer<CharLayer>();
                    // spider yoyo
                    bg.SetTransparent();
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var points = JS.Array();

                    var num = 0;
                    var running = true;
                    // The state starts with an empty points array. DrawSpiderYoyo receives the
                    // same state on every frame.
                    var scene = new SpiderYoyoState { ctx = ctx, canvas = canvas, points = points };
                    long lastFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_SpiderYoyo") {
                        if (GameEngine.Frame == lastFrame) {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastFrame = GameEngine.Frame;
                        num++;
                        DrawSpiderYoyo(ref scene);

                        // num only advances on passes where the engine frame has changed, so this
                        // fires on every 4000th drawn frame, not every 4000th engine frame. It
                        // runs after the draw and before the flush, so that frame shows a black
                        // canvas. It also replaces scene.points with a fresh empty array, and
                        // whatever DrawSpiderYoyo had collected starts over.
                        if (num % 4000 == 0) {
                            ctx.fillStyle = "black";
                            // The named arguments cover the full canvas from the origin, 119 by
                            // 58.
                            ctx.fillRect(
                                x: 0,
                                y: 0,
                                width: canvas.Item1,
                                height: canvas.Item2
                            );
                            scene.points = JS.Array();
                        }
                        ctx.flush(bg);
                    }

                };
            }
        }
#endregion CIRCLE SCENES

        // The JS_ scenes get only the canvas, so they take their phase from the wall clock
        // (bgClock, seconds) and draw a whole frame on every call.

        /// <summary>Vertical bars of random length bursting out of the middle row.</summary>
        static void JS_BarCodeExplosion(ref Canvas ctx)
        {
            ctx.fillAll();
            // spread grows 20 cells per second of bgClock and wraps at ctx.height. With height 58
            // it climbs from 0 to just under 58 in 2.9 s, then drops back to 0.
            var spread = (bgClock * 20) % ctx.height;
            // A bar goes in every second column: x = 0, 2, …, 118 gives 60 bars on a 119-wide
            // canvas.
            for (var x = 0; x < ctx.width; x += 2)
            {
                var len = JS.random() * spread;
                // Each bar's length is a fresh random share of spread, centred on the middle row
                // and reaching len/2 above and below it. When spread is 0, every bar shrinks to a
                // point.
                ctx.drawLine(x, ctx.height / 2 - len / 2, x, ctx.height / 2 + len / 2, 1);
            }
        }

        /// <summary>A white field with a black spot that wanders across it.</summary>
        static void JS_BlackSpot(ref Canvas ctx)
        {
            // The field is filled gray here. The spot is then drawn in colour 0 over it.
            ctx.fillRect(0, 0, ctx.width, ctx.height, "gray");
            ctx.currentDrawingColor = 0;
            // The centre swings ±40 cells across and ±18 down from the middle at different rates,
            // 1 and 1.3, so the path does not close after one cycle. On the 119 by 58 canvas the
            // radius-8 disc stays within the frame. At bgClock = 0 the centre sits 40 cells right
            // of the middle, at mid height.
            ctx.RAW_arc_fill(ctx.width / 2 + Math.Cos(bgClock) * 40, ctx.height / 2 + Math.Sin(bgClock * 1.3) * 18, 8, 0, 2 * Math.PI);
        }

        /// <summary>Vertical bars whose heights follow a travelling sine.</summary>
        static void JS_BarWaves(ref Canvas ctx)
        {
            ctx.fillAll();
            for (var x = 0; x < ctx.width; x += 3)
            {
                // h runs from 0 to height/2 as the sine runs from −1 to 1. With height 58, a crest
                // gives (1 + 1) · 58 / 4 = 29 cells. Because the phase is x/10 + 3·bgClock, a
                // crest moves 30 columns to the left per second.
                var h = (Math.Sin(x / 10.0 + bgClock * 3) + 1) * ctx.height / 4;
                // Bars are 2 wide on a 3-column pitch, leaving a one-column gap. Starting at
                // height − h makes each bar stand on the bottom edge.
                ctx.fillRect(x, ctx.height - h, 2, h, "white");
            }
        }

        /// <summary>Specks rushing out of the deep, brighter as they come closer.</summary>
        static void JS_AbyssSpace(ref Canvas ctx)
        {
            ctx.fillAll();
            for (var i = 0; i < 150; i++)
            {
                // For non-negative bgClock, % leaves the fractional part, so z lies in (0, 1] and
                // never reaches 0, which keeps the divisions below finite. As time passes, z falls
                // from 1 toward 0 over 1/0.3 ≈ 3.3 s, then jumps back to 1. The i * 0.618 term
                // staggers the specks so they do not all restart together.
                var z = 1 - (bgClock * 0.3 + i * 0.618) % 1;
                // Each speck keeps a fixed direction, turned 2.399 radians from the one before, so
                // the 150 directions spread around the centre.
                var a = i * 2.399;
                // Distance from the centre scales with 1/z and brightness with 1 − z. At z = 1 a
                // speck sits 8 across and 4 down from the centre at brightness 0. At z = 0.5 it is
                // 16 and 8 out at about 127.
                ctx.drawPixel(ctx.width / 2 + Math.Cos(a) * 8 / z, ctx.height / 2 + Math.Sin(a) * 4 / z, 255 * (1 - z));
            }
        }

        /// <summary>A big square that hides behind a glitter of random dots and shows again.</summary>
        static void JS_BigSquareHideGlittering(ref Canvas ctx)
        {
            ctx.fillAll();
            // Taking the absolute value of the sine makes the half-size swell from 0 to 40 and
            // back every π seconds, about 3.14 s.
            var size = Math.Abs(Math.Sin(bgClock)) * 40;
            ctx.strokeStyle = "white";
            // The outline is 2·size wide and size tall, centred on the middle. At the peak it
            // measures 80 by 40 cells.
            ctx.strokeRect(ctx.width / 2 - size, ctx.height / 2 - size / 2, size * 2, size);
            // The 300 dots are drawn after the outline, so they land on top of it, at new random
            // positions on every call.
            for (var i = 0; i < 300; i++) ctx.drawPixel(JS.random() * ctx.width, JS.random() * ctx.height, (byte)255);
        }

        /// <summary>Horizontal bars that climb up the screen and come back in at the bottom.</summary>
        static void JS_BarsMarchingUp(ref Canvas ctx)
        {
            ctx.fillAll();
            // offset grows 10 cells per second and wraps at 8 every 0.8 s. Since 8 is also the row
            // spacing, the rows move up 8 cells and the wrap puts a new row at the bottom without
            // a visible jump.
            var offset = (bgClock * 10) % 8;
            // Rows are drawn from height − offset upward in steps of 8 while y > 0. With height 58
            // and offset 0 that gives eight rows, at y = 58, 50, …, 2.
            for (var y = ctx.height - offset; y > 0; y -= 8)
                for (var x = 0; x < ctx.width; x++)
                    ctx.fillRect(x, y + Math.Sin(x / 8.0 + bgClock) * 2, 1, 3, "white");
        }

        /// <summary>Rings from the top-left corner that pulse outwards like a beeper.</summary>
        static void JS_BeeperSpiral(ref Canvas ctx)
        {
            for (var x = 0; x < ctx.width; x++)
                for (var y = 0; y < ctx.height; y++)
                    ctx.drawPixel(x, y, Math.Sin(Math.Sqrt(x * x + y * y) - bgClock * 5) > 0 ? (byte)255 : (byte)0);
        }

        /// <summary>A wheel with spokes that turns.</summary>
        static void JS_RotatingWheel(ref Canvas ctx)
        {
            ctx.fillAll();
            // The rim has radius 25 around the canvas centre and is drawn before the spokes.
            ctx.strokeCircle(ctx.width / 2, ctx.height / 2, 25, "white");
            for (var i = 0; i < 8; i++)
            {
                // Eight spokes sit π/4 (45°) apart and turn at one radian per second of bgClock.
                var a = bgClock + i * Math.PI / 4;
                // The spokes use 25 on both axes, the same value as the rim's radius.
                ctx.drawLine(ctx.width / 2, ctx.height / 2, ctx.width / 2 + Math.Cos(a) * 25, ctx.height / 2 + Math.Sin(a) * 25, 1);
            }
        }

        /// <summary>A disc with spikes round its edge that turns.</summary>
        static void JS_SpinningSpikeDisc(ref Canvas ctx)
        {
            ctx.fillAll();
            for (var i = 0; i < 16; i++)
            {
                // Sixteen spokes sit π/8 (22.5°) apart and turn at 2 radians per second.
                var a = bgClock * 2 + i * Math.PI / 8;
                // Even spokes reach out to r = 26 and odd ones to 16, which alternates long and
                // short spikes.
                var r = i % 2 == 0 ? 26 : 16;
                // Each spoke starts on an inner ring 16 across by 8 down and ends at r·2 across by
                // r down, so x is always stretched to twice y. For example, an odd spoke runs from
                // (16, 8) to (32, 16), scaled by its cos and sin.
                ctx.drawLine(ctx.width / 2 + Math.Cos(a) * 16, ctx.height / 2 + Math.Sin(a) * 8, ctx.width / 2 + Math.Cos(a) * r * 2, ctx.height / 2 + Math.Sin(a) * r, 1);
            }
        }

        /// <summary>A square and a circle moving round each other.</summary>
        static void JS_SquareCircleRotate(ref Canvas ctx)
        {
            ctx.fillAll();
            // x completes two cycles for each cycle of y (2·bgClock against bgClock). The offset
            // therefore traces a figure of eight, ±30 across and ±15 down.
            var x = Math.Cos(bgClock * 2) * 30;
            var y = Math.Sin(bgClock) * 15;
            ctx.strokeStyle = "white";
            // The 16 by 8 rectangle is centred at the middle plus the offset, and the radius-6
            // circle at the middle minus it, so the two stay mirrored through the centre. At
            // bgClock = 0 they sit 30 cells to the right and left of it.
            ctx.strokeRect(ctx.width / 2 + x - 8, ctx.height / 2 + y - 4, 16, 8);
            ctx.strokeCircle(ctx.width / 2 - x, ctx.height / 2 - y, 6, "white");
        }

        /// <summary>A line that splits into more and more petals and folds back.</summary>
        static void JS_SplittingLineFlower(ref Canvas ctx)
        {
            ctx.fillAll();
            // n steps from 1 to 12, going up by one each second of bgClock. It drops back to 1
            // when the remainder wraps every 12 s.
            var n = 1 + (int)(bgClock % 12);
            for (var i = 0; i < n; i++)
            {
                // The lines are spaced π/n across half a turn, and each passes through the centre,
                // so n lines give 2n evenly spaced arms. The whole set turns at 0.3 rad per
                // second. With n = 4, which holds while bgClock is between 3 and 4, the lines sit
                // 45° apart.
                var a = i * Math.PI / n + bgClock * 0.3;
                // Each line runs from −(50, 25) to +(50, 25), scaled by cos and sin. That makes it
                // 100 cells end to end when horizontal and 50 when vertical.
                ctx.drawLine(ctx.width / 2 - Math.Cos(a) * 50, ctx.height / 2 - Math.Sin(a) * 25, ctx.width / 2 + Math.Cos(a) * 50, ctx.height / 2 + Math.Sin(a) * 25, 1);
            }
        }
    }
}
