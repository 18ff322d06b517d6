/*
 * Each property here returns an action that takes a ScenePackage, adds a transparent character
 * layer to its raster, builds a 119 by 58 Canvas with a black background, and sets up the starting
 * data for one effect. It then loops while ActionFactory.CurrentBackground still equals that
 * property's exact name. On each pass it waits for GameEngine.Frame to change, passes the effect's
 * state object by ref to its draw method, and flushes the canvas onto the layer. The action does
 * not return to its caller until another background is selected, so each call holds its thread for
 * as long as its effect is shown.
 */
using System;
using System.Threading;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    /// <summary>
    /// The getter returns a new lambda on each read, so every invocation gets its own layer, canvas
    /// and random shapes. Nothing is shared with earlier runs of the same background.
    /// </summary>
    public Action<ScenePackage> BG_JsPort_FIELD_FlickeringDonuts {
                    get => (pck) =>
                {
                    // Every call of the action adds one more layer to the package's raster, and
                    // the layer is made transparent before any drawing happens.
                    var l = pck.Raster.AddNewLayer<CharLayer>();
                    l.SetTransparent();
                    // Constants
                    int width = 119;
                    int height = 58;
                    // The tuple carries the size to the state: Item1 is the width (119) and Item2
                    // the height (58).
                    var canvas = (width, height);

                    // Initialize canvas
                    var ctx = new Canvas(width, height, "black");
                    // The colours are held as dynamic strings and passed into the state, so the
                    // draw step reads them from there rather than from these locals.
                    dynamic backgroundColor = "black";
                    dynamic lineColor = "white";
                    var shapes = JS.Array();

                    // Create donuts
                    for (int i = 0; i < 100; i++)
                    {
                        dynamic shape = JS.Object();
                        // Positions scale random() by the canvas size, so a draw of 0.5 for x
                        // gives 59.5 and a draw of 0.5 for y gives 29.
                        shape.x = JS.random() * (canvas.Item1);
                        shape.y = JS.random() * (canvas.Item2);
                        // Subtracting 0.5 centres the velocity on zero, so a draw of 0.8 gives vx
                        // = 0.3 and a draw of 0.2 gives -0.3.
                        shape.vx = JS.random() - 0.5;
                        shape.vy = JS.random() - 0.5;
                        shapes.push(shape);
                    }

                    // c counts the engine frames that were actually drawn in this run.
                    var c = 0;
                    var _ = true;
                    var flickeringDonuts = new FlickeringDonutsState { canvas = canvas, ctx = ctx, backgroundColor = backgroundColor, lineColor = lineColor, shapes = shapes };
                    // f holds the last frame number handled, so the loop draws only once the
                    // engine has moved past it.
                    var f = GameEngine.Frame;
                    // The string must match the property name exactly. If the property is renamed
                    // without changing this string, the loop ends at once and nothing is drawn.
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_FlickeringDonuts") {
                        // While the frame number is unchanged, the loop sleeps 15 ms and checks
                        // again. If the engine advances several frames during one sleep, only one
                        // draw follows, so skipped frames are not caught up.
                        if (GameEngine.Frame == f) {
                            Thread.Sleep(15);
                            continue;
                        }
                        // f is updated before drawing, so the next pass waits for a later frame,
                        // not the one just drawn.
                        f=GameEngine.Frame;
                        c++;

                        // The shape list and colours sit in the state, so the draw method can move
                        // shapes and keep that state across frames.
                        DrawFlickeringDonuts(ref flickeringDonuts);
                        // Each draw is written onto this action's own layer l, never onto the
                        // layers of other backgrounds.
                        ctx.flush(l,false);
			}
		};
        }
        /// <summary>
        /// Points are laid on a u,v grid from -π to π in steps of 0.1, roughly 63 values per axis
        /// and about 4,000 points in all. Each point is built once before the loop.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_FlowerUniverse {
                    get => (pck) =>
                {
                    var l = pck.Raster.AddNewLayer<CharLayer>();
                    l.SetTransparent();
                    // Constants
                    int width = 119;
                    int height = 58;
                    var canvas = (width, height);

                    var ctx = new Canvas(width, height, "black");
                    var points = new JsArray<object>();

                    // Generate points with a repeating pattern of layers
                    for (double u = -JS.PI; u <= JS.PI; u += 0.1)
                    {
                        for (double v = -JS.PI; v <= JS.PI; v += 0.1)
                        {
                            dynamic point = JS.Object();
                            // x and y place the point at distance |u| at angle v, and z = u² - v²
                            // forms a saddle shape. For example, u = 1 and v = 0 gives the point
                            // (1, 0, 1).
                            point.x = u * JS.cos(v);
                            point.y = u * JS.sin(v);
                            point.z = u * u - v * v;
                            points.push(point);
                        }
                    }

                    // Camera setup
                    double angleU = 0;
                    double angleV = 0;

                    var c = 0;
                    var _ = true;
                    var flowerUniverse = new FlowerUniverseState { canvas = canvas, ctx = ctx, points = points, angleU = angleU, angleV = angleV };
                    var f = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_FlowerUniverse") {
						if (GameEngine.Frame == f) {
							Thread.Sleep(15);
							continue;
						}
						f=GameEngine.Frame;
						c++;
						
						DrawRotatingPoints(ref flowerUniverse);
						ctx.flush(l,false);
					}
		};
        }
        /// <summary>
        /// This net effect starts with no stored shapes. Its state holds only a frame counter and
        /// an angle, both starting at zero, which the draw method keeps across frames.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_FlyingNet {
                    get => (pck) =>
                {
                    var l = pck.Raster.AddNewLayer<CharLayer>();
                    l.SetTransparent();
                    // Constants
                    int width = 119;
                    int height = 58;
                    var canvas = (width, height);

                    var ctx = new Canvas(width, height, "black");
                    int frameCount = 0;
                    double angle = 0;

                    var c = 0;
                    var _ = true;
                    // frameCount here is separate from c and GameEngine.Frame. The draw method
                    // counts inside the state.
                    var flyingNet = new FlyingNetState { canvas = canvas, ctx = ctx, frameCount = frameCount, angle = angle };
                    var f = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_FlyingNet") {
                        if (GameEngine.Frame == f) {
                            Thread.Sleep(15);
                            continue;
                        }
                        f=GameEngine.Frame;
                        c++;
                        
                        DrawSwirl(ref flyingNet);
                        ctx.flush(l,false);
                    }
		};
        }
        /// <summary>
        /// The eye effect starts at angle 0 with a radius of 50 cells. That radius is larger than
        /// half the 58-row height, so the figure can extend past the top and bottom edges.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_GiantEyeLines {
                    get => (pck) =>
                {
                    var l = pck.Raster.AddNewLayer<CharLayer>();
                    l.SetTransparent();
                    // Constants
                    int width = 119;
                    int height = 58;
                    var canvas = (width, height);

                    var ctx = new Canvas(width, height, "black");
                    double angle = 0;
                    double radius = 50;

                    var c = 0;
                    var _ = true;
                    // Only the angle and radius travel through the state. The loop itself never
                    // changes them.
                    var giantEye = new GiantEyeLinesState { canvas = canvas, ctx = ctx, angle = angle, radius = radius };
                    var f = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_GiantEyeLines") {
                        if (GameEngine.Frame == f) {
                            Thread.Sleep(15);
                            continue;
                        }
                        f=GameEngine.Frame;
                        c++;
                        
                        DrawWarp(ref giantEye);
                        ctx.flush(l,false);
                    }
		};
        }
        /// <summary>
        /// This effect keeps nothing but the canvas in its state. Any size it needs has to come
        /// from the canvas, since the tuple is not passed in.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_GlitchQuarter {
                    get => (pck) =>
                {
                    var l = pck.Raster.AddNewLayer<CharLayer>();
                    l.SetTransparent();
                    // Constants
                    int width = 119;
                    int height = 58;
                    var canvas = (width, height);

                    var ctx = new Canvas(width, height, "black");

                    var c = 0;
                    var _ = true;
                    var glitchQuarter = new GlitchQuarterState { ctx = ctx };
                    var f = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_GlitchQuarter") {
                        if (GameEngine.Frame == f) {
                            Thread.Sleep(15);
                            continue;
                        }
                        f=GameEngine.Frame;
                        c++;
                        
                        RunFrameSteps(ref glitchQuarter);
                        ctx.flush(l,false);
                    }
		};
        }
        /// <summary>
        /// Twenty particles are created before the loop. Each is placed with random() scaled by the
        /// width and height minus 10, so x falls in [0, 109) and y in [0, 48), leaving a 10-cell
        /// margin on the right and bottom.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_GlitchTriangles {
                    get => (pck) =>
                {
                    var l = pck.Raster.AddNewLayer<CharLayer>();
                    l.SetTransparent();
                    // Constants
                    int width = 119;
                    int height = 58;
                    var canvas = (width, height);

                    // Initialize canvas
                    var ctx = new Canvas(width, height, "black");

                    // Wavy triangles
                    var wavyElements = JS.Array();
                    for (int i = 0; i < 20; i++)
                    {
                        wavyElements.push(CreateParticle(JS.random() * (canvas.Item1 - 10), JS.random() * (canvas.Item2 - 10)));
                    }
                    // This 4 by 4 ordered-dither matrix holds each multiple of 4 from 0 to 60
                    // exactly once. Its entries work as 16 distinct thresholds that repeat every
                    // four cells in both directions.
                    dynamic ditherMatrix = new int[,]{
                        {0, 48, 12, 60},
                        {32, 16, 44, 28},
                        { 8, 56, 4, 52},
                        {40, 24, 36, 20}
                    };

                    var c = 0;
                    var _ = true;
                    var glitchTriangles = new GlitchTrianglesState { canvas = canvas, ctx = ctx, wavyElements = wavyElements, ditherMatrix = ditherMatrix };
                    var f = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_GlitchTriangles") {
                        if (GameEngine.Frame == f) {
                            Thread.Sleep(15);
                            continue;
                        }
                        f=GameEngine.Frame;
                        c++;
                        
                        DrawWavyBackground(ref glitchTriangles);
                        ctx.flush(l,false);
                    }
		};
        }
        /// <summary>
        /// Fifty points start at whole-cell positions. The literals 119 and 58 match the canvas
        /// size, so x falls in 0 to 118 and y in 0 to 57.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_GlitteringBalls {
                    get => (pck) =>
                {
                    var l = pck.Raster.AddNewLayer<CharLayer>();
                    l.SetTransparent();
                    // Constants
                    int width = 119;
                    int height = 58;
                    var canvas = (width, height);

                    var ctx = new Canvas(width, height, "black");
                    var             points = JS.Array();

                    // Initialize points
                    for (int i = 0; i < 50; i++)
                    {
                        dynamic obj = JS.Object();
                        // JS.floor snaps the start position to a cell, while the speeds stay
                        // fractional, so points drift off whole cells as they move.
                        obj.x      = JS.floor(JS.random() * 119);
                        obj.y      = JS.floor(JS.random() * 58);
                        // Speeds fall in [-0.05, 0.05), so a draw of 0.75 gives 0.025, about one
                        // cell every 40 frames.
                        obj.speedX = JS.random() * 0.1 - 0.05;
                        obj.speedY = JS.random() * 0.1 - 0.05;
                        points.push(obj);
                    }

                    var c = 0;
                    var _ = true;
                    var glitteringBalls = new GlitteringBallsState { canvas = canvas, ctx = ctx, points = points };
                    var f = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_GlitteringBalls") {
                        if (GameEngine.Frame == f) {
                            Thread.Sleep(15);
                            continue;
                        }
                        f=GameEngine.Frame;
                        c++;
                        
                        DrawGlitteringBalls(ref glitteringBalls);
                        ctx.flush(l,false);
                    }
		};
        }
        /// <summary>
        /// The split effect carries only the size tuple and the canvas, so everything it shows is
        /// computed afresh inside the draw method.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_GlitterSplit {
                    get => (pck) =>
                {
                    var l = pck.Raster.AddNewLayer<CharLayer>();
                    l.SetTransparent();
                    // Constants
                    int width = 119;
                    int height = 58;
                    var canvas = (width, height);

                    // Initialize canvas
                    var ctx = new Canvas(width, height, "black");

                    var c = 0;
                    var _ = true;
                    var glitterSplit = new GlitterSplitState { canvas = canvas, ctx = ctx };
                    var f = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_GlitterSplit") {
                        if (GameEngine.Frame == f) {
                            Thread.Sleep(15);
                            continue;
                        }
                        f=GameEngine.Frame;
                        c++;
                        
                        DrawDotGrid(ref glitterSplit);
                        ctx.flush(l,false);
                    }
		};
        }
        /// <summary>
        /// Lines start at angle 0 and offset 0, and speed sets how far the local angle moves on
        /// each drawn frame.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_GrandFlippingLines {
                    get => (pck) =>
                {
                    var l = pck.Raster.AddNewLayer<CharLayer>();
                    l.SetTransparent();
                    // Constants
                    int width = 119;
                    int height = 58;
                    var canvas = (width, height);

                    var ctx = new Canvas(width, height, "black");
                    double angle = 0;
                    double offset = 0.0;
                    var c = 0;
                    double  speed = 0.01;
                    var _ = true;
                    var flippingLines = new GrandFlippingLinesState { canvas = canvas, ctx = ctx, angle = angle, offset = offset };
                    var f = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_GrandFlippingLines") {
                        if (GameEngine.Frame == f) {
                            Thread.Sleep(15);
                            continue;
                        }
                        f=GameEngine.Frame;
                        c++;
                        
                        // angle grows by speed (0.01) and offset by 0.01 on each drawn frame.
                        // After 100 drawn frames, each has gained about 1.0.
                        angle += speed;
                        offset +=0.01;
                        DrawWaveBars(ref flippingLines);
                        ctx.flush(l,false);
                    }
		};
        }
        /// <summary>
        /// The sine field starts at angle 0 with speed 0.05, and both are placed in the state. The
        /// draw method therefore reads the step size from the state and not from this local.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_GrandSineField {
                    get => (pck) =>
                {
                    var l = pck.Raster.AddNewLayer<CharLayer>();
                    l.SetTransparent();
                    // Constants
                    var width = 119;
                    var height = 58;
                    var canvas = (width, height);

                    var ctx = new Canvas(width, height, "black");

                    double angle = 0;
                    double speed = 0.05;
                    var c = 0;
                    
                    var _ = true;
                    var sineField = new GrandSineFieldState { canvas = canvas, ctx = ctx, angle = angle, speed = speed };
                    var f = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_GrandSineField") {
                        if (GameEngine.Frame == f) {
                            Thread.Sleep(15);
                            continue;
                        }
                        f=GameEngine.Frame;
                        c++;
                        
                        // The ripple lines are redrawn once per new engine frame, using whatever
                        // angle the state holds after the previous call.
                        DrawRippleLines(ref sineField);
                        ctx.flush(l,false);
                    }
		};
        }
    }
