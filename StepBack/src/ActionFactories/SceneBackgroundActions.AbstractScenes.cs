/*
 * Supplies animated background scenes as actions that each add a transparent character layer to
 * the scene package's raster and draw onto a 119 by 58 canvas created with a black fill. Each
 * action builds its starting state once, then loops on the calling thread while
 * ActionFactory.CurrentBackground still equals the property's own name as text. Selecting any
 * other background ends that loop and the action returns. A drawing pass runs only when
 * GameEngine.Frame has changed since the previous pass; otherwise the thread sleeps 15 ms and
 * checks again. Each pass calls draw methods by name with the canvas and a dynamic object or a
 * state value passed by ref, then flushes the canvas to the layer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.CSharp.RuntimeBinder;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;

#pragma warning disable CS8600
#pragma warning disable CS8602
#pragma warning disable CS8604

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    /// <summary>
    /// Every read of this getter returns a new lambda, and each run of it creates its own layer,
    /// canvas and points, so two runs share no state. This scene fills a cube of 11 × 11 × 11 =
    /// 1331 points and calls stars twice per engine frame.
    /// </summary>
    public Action<ScenePackage> BG_JsPort_ABSTRACT_LinesBuildingColumn
    {
        get
        {
            return ((ScenePackage pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                int width = 119, height = 58;
                var canvas = (width, height);
                var ctx = new Canvas(width, height, "black");

                // --- Configuration ---
                double t = 0.0;

                // --- Data ---

                var points = new JsArray<dynamic>();
                for (int x = -5; x <= 5; x++)
                {
                    for (int y = -5; y <= 5; y++)
                    {
                        for (int z = -5; z <= 5; z++)
                        {
                            dynamic p = JS.Object();
                            // t is 0 here, so each offset adds nothing: for x = -5 the point gets
                            // floor(-5 + 0) = -5, and every coordinate is the whole loop value
                            // from -5 to 5.
                            p.x = JS.floor(x + (t * 0.1));
                            p.y = JS.floor(y + (t * 0.2));
                            p.z = JS.floor(z + (t * 0.3));
                            points.push(p);
                        }
                    }
                }

                int frame = 0;
                bool runStuff = true;
                // The Canvas also answers width and height, as the script canvas element did.
                dynamic env = JS.Object();
                env.ctx = ctx;
                env.canvas = ctx;
                // env.t gets the value t has now, so later writes to env.t inside a draw method do
                // not change the local t.
                env.t = t;
                env.points = points;
                // Starting from the current engine frame means the first pass waits until the
                // frame counter next changes, rather than drawing at once.
                long last = GameEngine.Frame;


                // The name is compared as text on every pass and on every 15 ms wait, so renaming
                // the property without changing this string would end the scene after the first
                // check.
                while (ActionFactory.CurrentBackground == "BG_JsPort_ABSTRACT_LinesBuildingColumn")
                {
                    // If several engine frames go by between checks, last jumps straight to the
                    // newest value, so missed frames are skipped rather than drawn in a burst.
                    if (GameEngine.Frame == last) { Thread.Sleep(15); continue; }

                    last = GameEngine.Frame;
                    frame++;

                    // Both stars calls work on the same env before a single flush, so the layer
                    // only ever shows the result of the two calls together.
                    stars(env);
                    stars(env);
                    // The canvas goes to this action's own layer once per pass, after all drawing
                    // for that pass; every scene here passes false as the second argument.
                    ctx.flush(layer, false);
                }
            });
        }
    }

    public Action<ScenePackage> BG_JsPort_ABSTRACT_LineSineTall
    {
        get
        {
            return ((ScenePackage pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                int width = 119, height = 58;
                var canvas = (width, height);
                var ctx = new Canvas(width, height, "black");

                double angle = 0;
                double waveSpeed = 0.05;
                // The start keeps a 10-cell margin from the right and bottom edges: the random
                // value is scaled by 119 - 10 = 109 across and 58 - 10 = 48 down.
                double bubbleX = JS.random() * (canvas.Item1 - 10);
                double bubbleY = JS.random() * (canvas.Item2 - 10);

                int frame = 0;
                bool runStuff = true;
                // The Canvas also answers width and height, as the script canvas element did.
                dynamic env = JS.Object();
                env.ctx = ctx;
                env.canvas = ctx;
                env.angle = angle;
                env.waveSpeed = waveSpeed;
                env.bubbleX = bubbleX;
                long last = GameEngine.Frame;


                while (ActionFactory.CurrentBackground == "BG_JsPort_ABSTRACT_LineSineTall")
                {
                    if (GameEngine.Frame == last) { Thread.Sleep(15); continue; }

                    last = GameEngine.Frame;
                    frame++;

                    // underwater runs once per engine frame against the values stored in env
                    // above.
                    underwater(env);
                    ctx.flush(layer, false);
                }
            });
        }
    }

    public Action<ScenePackage> BG_JsPort_ABSTRACT_MovingGraphBars
    {
        get
        {
            return ((ScenePackage pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                int width = 119, height = 58;
                var canvas = (width, height);
                var ctx = new Canvas(width, height, "black");

                // The sine drawing starts at the origin with angle 0 and a radius of 10 cells, all
                // handed over through env.
                double x = 0, y = 0, angle = 0, radius = 10;

                int frame = 0;
                bool runStuff = true;
                // The Canvas also answers width and height, as the script canvas element did.
                dynamic env = JS.Object();
                env.ctx = ctx;
                env.canvas = ctx;
                env.x = x;
                env.y = y;
                env.angle = angle;
                env.radius = radius;
                long last = GameEngine.Frame;


                while (ActionFactory.CurrentBackground == "BG_JsPort_ABSTRACT_MovingGraphBars")
                {
                    if (GameEngine.Frame == last) { Thread.Sleep(15); continue; }

                    last = GameEngine.Frame;
                    frame++;

                    // sine runs twice on the same env per engine frame before the flush.
                    sine(env);
                    sine(env);
                    ctx.flush(layer, false);
                }
            });
        }
    }

    public Action<ScenePackage> BG_JsPort_ABSTRACT_NonEucledianBox
    {
        get
        {
            return ((ScenePackage pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                int width = 119, height = 58;
                var canvas = (width, height);
                var ctx = new Canvas(width, height, "black");

                // State
                double rotation = 0;

                int frame = 0;
                bool runStuff = true;
                // The state starts at rotation 0 and holds the canvas and its size, so the draw
                // method needs no other arguments.
                var box = new RotatingShapeState(rotation) { ctx = ctx, canvas = canvas };
                long last = GameEngine.Frame;


                while (ActionFactory.CurrentBackground == "BG_JsPort_ABSTRACT_NonEucledianBox")
                {
                    if (GameEngine.Frame == last) { Thread.Sleep(15); continue; }

                    last = GameEngine.Frame;
                    frame++;

                    // Passing box by ref lets DrawRotatingShape write back into this local, so
                    // what it stores is where the next pass begins.
                    DrawRotatingShape(ref box);
                    ctx.flush(layer, false);
                }
            });
        }
    }

    public Action<ScenePackage> BG_JsPort_ABSTRACT_SideViewMorphs
    {
        get
        {
            return ((ScenePackage pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                int width = 119, height = 58;
                var canvas = (width, height);
                var ctx = new Canvas(width, height, "black");

                int frame = 0;

                int frameCount = 0;
                bool runStuff = true;
                // frame is still 0 when it is handed to the state; the loop counts passes in
                // frameCount.
                var morphs = new WarpPatternState(frame, canvas, ctx);
                long last = GameEngine.Frame;


                while (ActionFactory.CurrentBackground == "BG_JsPort_ABSTRACT_SideViewMorphs")
                {
                    if (GameEngine.Frame == last) { Thread.Sleep(15); continue; }

                    last = GameEngine.Frame;
                    frameCount++;


                    // Three calls on the same state run before each flush, so each engine frame
                    // shows the result of all three.
                    DrawWarpPattern(ref morphs);
                    DrawWarpPattern(ref morphs);
                    DrawWarpPattern(ref morphs);
                    ctx.flush(layer, false);
                }
            });
        }
    }

    public Action<ScenePackage> BG_JsPort_ABSTRACT_SpachettiWaves
    {
        get
        {
            return ((ScenePackage pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                int width = 119, height = 58;
                var canvas = (width, height);
                var ctx = new Canvas(width, height, "black");


                var wavyLines = new JsArray<dynamic>();
                // Each of the 20 lines starts inside the 109 by 48 area left by the 10-cell
                // margin; its vx is scaled by 2, its vy by 1, and its amplitude is 1 plus up to 5
                // times a random value.
                for (int i = 0; i < 20; i++)
                {
                    dynamic line = JS.Object();
                    line.x = JS.random() * (canvas.Item1 - 10);
                    line.y = JS.random() * (canvas.Item2 - 10);
                    line.vx = JS.random() * 2;
                    line.vy = JS.random() * 1;
                    line.amplitude = (JS.random() * 5) + 1;
                    wavyLines.push(line);
                }

                int frame = 0;
                bool runStuff = true;
                // The state holds the list built above, so changes the draw method makes to the
                // line objects carry into later passes.
                var spaghetti = new SpachettiWavesState { ctx = ctx, canvas = canvas, wavyLines = wavyLines };
                long last = GameEngine.Frame;


                while (ActionFactory.CurrentBackground == "BG_JsPort_ABSTRACT_SpachettiWaves")
                {
                    if (GameEngine.Frame == last) { Thread.Sleep(15); continue; }

                    last = GameEngine.Frame;
                    frame++;

                    WavyBackgroundChange(ref spaghetti);
                    ctx.flush(layer, false);
                }
            });
        }
    }

    public Action<ScenePackage> BG_JsPort_ABSTRACT_ThickDualSpirals
    {
        get
        {
            return ((ScenePackage pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                int width = 119, height = 58;
                var canvas = (width, height);
                var ctx = new Canvas(width, height, "black");

                // State
                double xOff = 0, yOff = 0, angle = 0;

                int frame = 0;
                bool runStuff = true;
                // The offsets and angle all start at 0 and live only in the state from here on,
                // since the locals are copied in.
                var spirals = new ThickDualSpiralsState { ctx = ctx, xOff = xOff, yOff = yOff, angle = angle };
                long last = GameEngine.Frame;


                while (ActionFactory.CurrentBackground == "BG_JsPort_ABSTRACT_ThickDualSpirals")
                {
                    if (GameEngine.Frame == last) { Thread.Sleep(15); continue; }

                    last = GameEngine.Frame;
                    frame++;

                    // Unlike the other scenes, this one does not pass the canvas size, so the draw
                    // method relies only on ctx and its offsets.
                    DrawThickDualSpirals(ref spirals);
                    ctx.flush(layer, false);
                }
            });
        }
    }

    public Action<ScenePackage> BG_JsPort_ABSTRACT_WiggleLines
    {
        get
        {
            return ((ScenePackage pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                int width = 119, height = 58;
                var canvas = (width, height);
                var ctx = new Canvas(width, height, "black");

                // The two arrays are parallel: index i of pointsX and index i of pointsY form one
                // point, and the random values are scaled by 118 and 57, one less than each canvas
                // size, then floored to whole cells.
                var pointsX = JS.Array();
                var pointsY = JS.Array();
                for (int i = 0; i < 50; i++)
                {
                    pointsX.push(JS.floor(JS.random() * 118));
                    pointsY.push(JS.floor(JS.random() * 57));
                }

                int frame = 0;
                bool runStuff = true;
                dynamic wiggle = JS.Object();
                wiggle.ctx = ctx;
                wiggle.canvas = canvas;
                wiggle.pointsX = pointsX;
                wiggle.pointsY = pointsY;
                long last = GameEngine.Frame;


                while (ActionFactory.CurrentBackground == "BG_JsPort_ABSTRACT_WiggleLines")
                {
                    if (GameEngine.Frame == last) { Thread.Sleep(15); continue; }

                    last = GameEngine.Frame;
                    frame++;


                    // _BG_anim gets everything through the wiggle object, which is the same object
                    // on every pass.
                    _BG_anim(wiggle);
                    ctx.flush(layer, false);
                }
            });
        }
    }

    public Action<ScenePackage> BG_JsPort_CIRCLE_AtomicFlower
    {
        get
        {
            return ((ScenePackage pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                int width = 119, height = 58;
                var canvas = (width, height);
                var ctx = new Canvas(width, height, "black");

                double angle = 0;

                int frame = 0;
                bool runStuff = true;
                // The flower state starts at angle 0 and is passed by ref each pass, so the angle
                // the draw method stores carries forward.
                var flower = new AtomicFlowerState { ctx = ctx, canvas = canvas, angle = angle };
                long last = GameEngine.Frame;


                while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_AtomicFlower")
                {
                    if (GameEngine.Frame == last) { Thread.Sleep(15); continue; }

                    last = GameEngine.Frame;
                    frame++;

                    DrawFrame(ref flower);
                    ctx.flush(layer, false);
                }
            });
        }
    }

    public Action<ScenePackage> BG_JsPort_CIRCLE_BallsGravitingInAngle
    {
        get
        {
            return ((ScenePackage pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                int width = 119, height = 58;
                var canvas = (width, height);
                var ctx = new Canvas(width, height, "black");


                // The whole canvas is painted black once during setup; the loop below does not
                // repeat this fill itself.
                ctx.fillStyle = "black";
                ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

                double x = JS.floor(JS.random() * 109);
                double y = JS.floor(JS.random() * 48);

                var pixels = JS.Array();
                // Each of the 1000 points gets whole-cell coordinates by flooring a random value
                // scaled by the full width of 119 and height of 58.
                for (int i = 0; i < 1000; i++)
                {
                    double xx = JS.floor(JS.random() * canvas.Item1);
                    double yy = JS.floor(JS.random() * canvas.Item2);

                    dynamic p = JS.Object();
                    p.x = xx;
                    p.y = yy;

                    pixels.push(p);
                }

                double angle = 0;

                int frame = 0;
                bool runStuff = true;
                var balls = new BallsGravitingInAngleState { ctx = ctx, canvas = canvas, pixels = pixels, angle = angle };
                long last = GameEngine.Frame;


                while (ActionFactory.CurrentBackground == "BG_JsPort_CIRCLE_BallsGravitingInAngle")
                {
                    if (GameEngine.Frame == last) { Thread.Sleep(15); continue; }

                    last = GameEngine.Frame;
                    frame++;
                    // Two calls on the same state run before each flush, so each engine frame
                    // shows the result of both.
                    DrawBallsGravitingInAngle(ref balls);
                    DrawBallsGravitingInAngle(ref balls);
                    ctx.flush(layer, false);
                }
            });
        }
    }
}
