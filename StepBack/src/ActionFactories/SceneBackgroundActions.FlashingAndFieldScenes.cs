/*
 * Animated scene backgrounds, each a property returning an Action<ScenePackage> that adds a
 * transparent CharLayer to the package's raster, draws on a 119 by 58 Canvas and flushes that
 * canvas onto the layer. Every action runs a blocking loop while ActionFactory.CurrentBackground
 * still holds the action's own name, so the call returns only after some other code changes that
 * name. Inside the loop, drawing happens once per change of GameEngine.Frame. A local draw
 * function updates state (angles, counters, positions) that the lambda captures and keeps between
 * frames.
 */
using System;
using System.Linq;
using System.Threading;

using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        #region Top::Bottom
        /// <summary>
        /// Black vertical bars on white: one fixed set and one set that slides sideways by angle,
        /// whose overlap makes the shifting pattern.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_WobblyBarsShifting
        {
            get => (ScenePackage pck) =>
                {
                    // The layer is created once per run of the action, and the canvas below is
                    // flushed onto it after every drawn frame.
                    CharLayer l_backgroundJs = pck.Raster.AddNewLayer<CharLayer>();
                    l_backgroundJs.SetTransparent();

                    // Width and height of the drawing surface in character cells, used for both
                    // the Canvas size and all the fills.
                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var angle = 0d;

                    // Starting from the current frame means nothing is drawn until the engine's
                    // frame counter moves on at least once.
                    long frameLast = Game.GameEngine.Frame;
                    int fc = 0;
                    // The string must equal the property name exactly; if the value stored in
                    // CurrentBackground and this literal differ, the loop ends at once and the
                    // action returns having drawn nothing.
                    while(ActionFactory.CurrentBackground == "BG_JsPort_FIELD_WobblyBarsShifting")
                    {
                        // While the engine frame has not changed, the thread sleeps 15 ms and
                        // polls again, so each engine frame is drawn at most once.
                        if(Game.GameEngine.Frame == frameLast)
                        {
                            // for couple of ms it trying alot to flip twice
                            // do not do that
                            Thread.Sleep(15);
                            continue;
                        }

                        // Recording the frame before drawing means any frames the engine passes
                        // during a long draw are skipped, not caught up.
                        frameLast = Game.GameEngine.Frame;

                        fc++;

                        // Two calls move angle by 10 per flushed frame; each call repaints the
                        // whole canvas white first, so what gets flushed is the second call's
                        // drawing.
                        func(); func();

                        //flush
                        ctx.flush(l_backgroundJs, false);
                    }


                    // === DEFINITIONS
                    void func()
                    {
                        // Sine in -1..1 gives 2..10 after truncation, so the loop step lineWidth *
                        // 2 is never below 4. At angle 0 the width is 6 and the step 12, giving
                        // bars at 0, 12, ..., 108.
                        var lineWidth = (int)(Math.Sin(angle / 32) * 4 + 6);

                        ctx.fillStyle = "white";
                        ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

                        ctx.fillStyle = "black";
                        // i runs over the full width; each pass draws one moving bar and one fixed
                        // bar with the same width.
                        for (int i = 0; i < canvas.Item1; i += lineWidth * 2)
                        {
                            // Adding angle and wrapping with % 119 slides the bar to the right and
                            // brings it back in at the left edge; e.g. i = 108 at angle 20 gives x
                            // = 9.
                            ctx.fillRect((i + angle) % canvas.Item1, 0, lineWidth, canvas.Item2);
                            ctx.fillRect(i, 0, lineWidth, canvas.Item2);
                        }

                        angle += 5;
                    };

                };
        }
        #endregion


        #region Top::Bottom
        /// <summary>
        /// Three single-cell points, red, green and blue, that circle the canvas centre with a
        /// radius that grows and shrinks.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_WormsDraw
        {
            get => (ScenePackage pck) =>
                {
                    // === JS PORT
                    CharLayer l_magicCircle = pck.Raster.AddNewLayer<CharLayer>();
                    // This layer gets only the three dots, since the canvas is cleared at the
                    // start of every draw.
                    l_magicCircle.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    // angle is the only state between frames and goes up by 1 per draw.
                    var angle = 0d;

                    long frameLast = Game.GameEngine.Frame;
                    int fc = 0;
                    while(ActionFactory.CurrentBackground == "BG_JsPort_WormsDraw")
                    {

                        if(Game.GameEngine.Frame == frameLast)
                        {
                            // for couple of ms it trying alot to flip twice
                            // do not do that
                            Thread.Sleep(15);
                            continue;
                        }

                        frameLast = Game.GameEngine.Frame;

                        fc++;

                        func();

                        // flush
                        ctx.flush(l_magicCircle, false);

                    }


                    // === DEFINITIONS
                    void func()
                    {
                        // Clearing the whole canvas first means each flushed frame shows just the
                        // three current points and no trail.
                        ctx.clearRect(0, 0, canvas.Item1, canvas.Item2);

                        // A dynamic JsObject reused as a scratch point; its x and y are
                        // overwritten before each of the three strokes.
                        dynamic w = new JsObject
                        {
                            ["x"] = 0,
                            ["y"] = 0
                        };
                        angle += 1;
                        // At angle 32 this is about 114.59, and the trig argument below becomes
                        // (114.59 + 0.15) / PI, about 36.5.
                        var rot = angle / 32 / 3.141592 * 360;
                        // Radius swings between 8 and 48 cells around the centre.
                        var radius = Math.Sin(angle / 32) * 20 + 28;

                        // The centre is (59, 29) by integer division of 119 and 58; the ±0.15
                        // offsets in the three blocks place the red and blue points on either side
                        // of the green one.
                        w.x = Math.Cos((rot + 0.15) / Math.PI) * radius + canvas.Item1 / 2;
                        w.y = Math.Sin((rot + 0.15) / Math.PI) * radius + canvas.Item2 / 2;
                        ctx.strokeStyle = "rgb(255, 0, 0)";
                        ctx.strokeRect(w.x, w.y, 1, 1);

                        w.x = Math.Cos((rot) / Math.PI) * radius + canvas.Item1 / 2;
                        w.y = Math.Sin((rot) / Math.PI) * radius + canvas.Item2 / 2;
                        ctx.strokeStyle = "rgb(0, 255, 0)";
                        ctx.strokeRect(w.x, w.y, 1, 1);

                        w.x = Math.Cos((rot - 0.15) / Math.PI) * radius + canvas.Item1 / 2;
                        w.y = Math.Sin((rot - 0.15) / Math.PI) * radius + canvas.Item2 / 2;
                        ctx.strokeStyle = "rgb(0, 0, 255)";
                        ctx.strokeRect(w.x, w.y, 1, 1);

                    };
                };
        }
        #endregion


        #region Left::Right
        /// <summary>
        /// Four translucent gray washes, each with a path of line segments built from a phase that
        /// cycles over 56 steps.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ZoomStarsAndBar
        {
            get => (ScenePackage pck) =>
                {

                    CharLayer l_circle = pck.Raster.AddNewLayer<CharLayer>();
                    l_circle.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    // frameCount advances only inside func, so it counts draws, not engine frames.
                    var frameCount = 0;

                    long frameLast = Game.GameEngine.Frame;
                    int fc = 0;
                    while(ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ZoomStarsAndBar")
                    {
                        if(Game.GameEngine.Frame == frameLast)
                        {
                            // for couple of ms it trying alot to flip twice
                            // do not do that
                            Thread.Sleep(15);
                            continue;
                        }

                        frameLast = Game.GameEngine.Frame;

                        fc++;

                        // Drawing happens on every second new engine frame, while the flush below
                        // runs on every one, so half the flushes resend the unchanged canvas.
                        if(fc % 2 == 0) func();

                        // flush
                        ctx.flush(l_circle, false);
                    }


                    // === DEFINITIONS
                    void func()
                    {

                        ctx.fillStyle = "black";
                        ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

                        ctx.lineWidth = 1;
                        frameCount++;

                        // half is (59, 29) by integer division and gives the pull towards the
                        // centre as scale grows.
                        dynamic half = new JsObject
                        {
                            ["x"] = canvas.Item1 / 2,
                            ["y"] = canvas.Item2 / 2
                        };


                        // The four passes are offset by 14 in a 56-step cycle, a quarter apart: at
                        // frameCount 1, t is 1, 15, 29 and 43.
                        for (int i = 0; i < 4; i++)
                        {
                            ctx.beginPath();

                            // scale
                            var t = (frameCount + i * 14) % 56;
                            // t / 56.0 is a fraction in 0..1, so scale grows and a fades as
                            // frameCount advances.
                            var scale = t / 56.0;
                            // a is the wash alpha: 1 when t is 0, falling to 1/56 when t is 55.
                            var a = 1 - scale;

                            // Each pass covers the whole canvas with gray at alpha a, so passes
                            // drawn later tint over earlier ones.
                            ctx.fillStyle = "rgba(191, 191, 191," + a + ")";
                            ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);


                            // A two-element JS array holding a random first value scaled by 12 and
                            // zero.
                            var last = JS.Array(
                                new[]{
                                JS.random() * 12,
                                0});

                            // Seven columns per pass, j from -3 to 3.
                            for (int j = -3; j <= 3; j += 1)
                            {
                                // 119 / 2 is 59 in integer division, so the base is 82.6; for i =
                                // 0, j = -3 this gives 34.6, and each step of i + j moves it 16
                                // cells.
                                var x = canvas.Item1 / 2 * 1.4 + (i + j) * 16;
                                var y = canvas.Item2 / 2;

                                // The vertex is x minus 116, scaled by cos(scale), plus scale
                                // times 59 horizontally, and sin(i) times 29 plus scale times 29
                                // vertically.
                                Action<object> fun = o =>
                                {
                                    var nx = x - 116;

                                    ctx.lineTo((Math.Cos(scale) * nx + scale * half.x), (Math.Sin(i) * y + scale * half.y));
                                };

                                // Both calls add a vertex to the path opened by beginPath at the
                                // top of the pass.
                                fun(last);
                                fun(JS.Array(last[0], canvas.Item2 / 2 * 2));
                            }

                            // The same path is stroked twice, gray and then white.
                            ctx.strokeStyle = "gray";
                            ctx.stroke();

                            ctx.strokeStyle = "white";

                            ctx.stroke();
                        }
                    };
                };
        }
        #endregion


        #region Left::Right
        /// <summary>
        /// Short random Bezier curves on black, redrawn every frame with new random control points,
        /// which makes them shake.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FLASHING_CurvyLinesShaking
        {
            get => (ScenePackage pck) =>
                {
                    CharLayer l_circle = pck.Raster.AddNewLayer<CharLayer>();
                    l_circle.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                    long frameLast = Game.GameEngine.Frame;
                    int fc = 0;
                    while(ActionFactory.CurrentBackground == "BG_JsPort_FLASHING_CurvyLinesShaking")
                    {

                        if(Game.GameEngine.Frame == frameLast)
                        {
                            // for couple of ms it trying alot to flip twice
                            // do not do that
                            Thread.Sleep(15);
                            continue;
                        }

                        frameLast = Game.GameEngine.Frame;

                        fc++;

                        func();

                        //flush
                        ctx.flush(l_circle, false);
                    }


                    // === DEFINITIONS
                    void func()
                    {
                        ctx.fillStyle = "black";
                        ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);
                        // Line width and colour are set before the curves are built and apply to
                        // every stroke in this draw.
                        ctx.lineWidth = 2;
                        ctx.strokeStyle = "white";

                        dynamic half = new JsObject
                        {
                            ["x"] = canvas.Item1 / 2,
                            ["y"] = canvas.Item2 / 2,
                        };

                        // Frame is a long, so this is integer division and frameCount moves by 1
                        // every two engine frames.
                        var frameCount = Game.GameEngine.Frame / 2;
                        // frameCount / 32 is also integer division, so the sine steps only every
                        // 64 engine frames; scale then ranges from -2 to 4.
                        var scale = (100 + Math.Sin(frameCount / 32) * 300) / 100;
                        // With half.x = 59 this gives 55 to 67 as scale runs from -2 to 4.
                        var width = (half.x + scale * 2);

                        // Nine curves, i from -4 to 4, each with its own vertical phase.
                        for (int i = -4; i <= 4; i += 1)
                        {
                            // C# % keeps the sign, so negative sums give negative steps: at
                            // frameCount 0 and i = -3 the step is -6 and y is 29 + 33 * -6 / 12 =
                            // 13 by integer division. The highest step, 11, gives 29 + 30 = 59.
                            var y = half.y + (half.y + 4) * ((frameCount + i * 6) % 12) / 12;
                            // Start x is random across width, shifted left by half of the width
                            // beyond 61.
                            drawCurve(JS.random() * width - (width - half.x - 2) / 2, y, 12);
                        }

                        void drawCurve(double x, double y, int length)
                        {
                            ctx.beginPath();
                            ctx.moveTo(x, y);

                            // Both control points get their own random horizontal offset from the
                            // start x.
                            var cp1x = x + (JS.random() * width - (width - half.x - 2) / 2);
                            var cp2x = x + (JS.random() * width - (width - half.x - 2) / 2);
                            var start = scale;

                            // The index covers 0 to 6; cases 4 and 3 mirror control points around
                            // half.x, cases 2 and 1 make them equal, and 0, 5 and 6 keep them as
                            // they are.
                            switch ((int)(Math.Sin(frameCount / 16) * 3 + 3))
                            {
                                case 4:
                                    cp2x = half.x - ((cp2x - half.x) * Math.Sin(frameCount / 16));
                                    cp1x = half.x - ((cp1x - half.x) * Math.Sin(frameCount / 16));
                                    break;
                                case 3:
                                    cp1x = half.x - ((cp1x - half.x) * Math.Sin(frameCount / 16));
                                    break;
                                case 2:
                                    cp2x = cp1x;
                                    break;
                                case 1:
                                    cp1x = cp2x;
                                    break;
                            }

                            // draw curve
                            ctx.bezierCurveTo(start * cp1x, y, start * cp2x, y + 2, x + 24 * scale, y + 2);

                            ctx.stroke();
                        }
                    };
                };
        }
        #endregion


        #region Circle version
        /// <summary>
        /// One black disc moving over a white background along sine paths driven by x, with its
        /// radius and horizontal offset wobbling with dx.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FLASHING_HardcoreSineFlash
        {
            get => (ScenePackage pck) =>
                {
                    CharLayer l_circle = pck.Raster.AddNewLayer<CharLayer>();
                    l_circle.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                    // init
                    var dx = 0.0;
                    // Random start inside a 5-cell margin on the right and bottom edges.
                    var x = JS.random() * (canvas.Item1 - 5);
                    var y = JS.random() * (canvas.Item2 - 5);
                    // speedX is the step added to x each draw; its sign flips whenever x is
                    // re-rolled.
                    var speedX = 1d;

                    long frameLast = Game.GameEngine.Frame;
                    int fc = 0;
                    while(ActionFactory.CurrentBackground == "BG_JsPort_FLASHING_HardcoreSineFlash")
                    {
                        if(Game.GameEngine.Frame == frameLast)
                        {
                            // for couple of ms it trying alot to flip twice
                            // do not do that
                            Thread.Sleep(15);
                            continue;
                        }

                        frameLast = Game.GameEngine.Frame;

                        fc++;

                        func();
                        //flush
                        ctx.flush(l_circle, false);
                    }


                    // === DEFINITIONS
                    void func()
                    {

                        ctx.fillStyle = "white";
                        ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

                        ctx.beginPath();

                        // When x leaves 0..114 it is re-rolled inside that range and its direction
                        // is reversed; the loop repeats until the new x is in range.
                        while (x > canvas.Item1 - 5 || x < 0)
                        {
                            speedX = -speedX;
                            x = JS.random() * (canvas.Item1 - 5);
                        }
                        while (y > canvas.Item2 - 5 || y < 0)
                        {
                            y = JS.random() * (canvas.Item2 - 5);
                        }
                        x += speedX;
                        // dx grows by 0.5 per draw, so dx / 10 goes through a full sine period in
                        // about 126 draws.
                        dx += 0.5;

                        // x is taken as degrees: at x = 90 the sine is 1, giving a centre near
                        // (87, 107), below the 58-row canvas. The radius 6 + cos(dx / 10) stays
                        // between 5 and 7.
                        ctx.arc(27 + Math.Sin((float)(x * Math.PI / 180)) * 60 + 6 * Math.Sin(dx / 10),
                                27 + Math.Sin((float)(x * Math.PI / 180)) * 80,
                                6 + Math.Cos(dx / 10),
                                0, Math.PI * 2, true);

                        // The arc path is closed and filled black over the fresh white background.
                        ctx.closePath();
                        ctx.fillStyle = "black";
                        ctx.fill();

                    };

                };
        }
        #endregion


        #region Top::Bottom
        /// <summary>
        /// Ten wavy horizontal lines, each sliding at its own random speed, whose wave shape
        /// stretches and relaxes as fc advances.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FLASHING_LargeBlockyWallLeft
        {
            get => (ScenePackage pck) =>
                {
                    CharLayer l_waves = pck.Raster.AddNewLayer<CharLayer>();
                    l_waves.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    // numWaves sets both how many speeds are made and how many lines are drawn per
                    // frame.
                    var numWaves = 10;
                    var speeds = new JsArray<object>();
                    for (int i = 0; i < numWaves; i++)
                    {
                        // Speeds are stored as boxed objects; the cast in func must unbox each one
                        // as a double.
                        speeds.push(JS.random() * 2);
                    }

                    long frameLast = Game.GameEngine.Frame;
                    int fc = 0;
                    while(ActionFactory.CurrentBackground == "BG_JsPort_FLASHING_LargeBlockyWallLeft")
                    {

                        if(Game.GameEngine.Frame == frameLast)
                        {
                            // for couple of ms it trying alot to flip twice
                            // do not do that
                            Thread.Sleep(15);
                            continue;
                        }

                        frameLast = Game.GameEngine.Frame;

                        fc++;

                        // The drawn-frame counter is passed in and drives both scroll offset and
                        // stretch.
                        func(fc);

                        //flush
                        ctx.flush(l_waves, false);

                    }

                    // === DEFINITIONS
                    void func(int fc)
                    {
                        ctx.fillStyle = "black";
                        ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);
                        ctx.lineWidth = 2;
                        // Line index i doubles as the vertical slot: a line's baseline is i * 6,
                        // from 0 to 54.
                        for (int i = 0; i < numWaves; i += 1)
                        {
                            // Both branches choose white, so all ten lines are white.
                            ctx.strokeStyle = i % 2 == 1 ? "white" : "white";
                            wave(i, (double)speeds[i]);
                        }

                        void wave(double y, double speedY)
                        {
                            // fc / 32 is integer division, so scale changes only every 32 frames,
                            // and it stays in 0..1.
                            var scale = (Math.Sin(fc / 32) + 1) / 2;
                            var scaleInv = 1 - scale;

                            ctx.beginPath();

                            // Offset grows by speedY each frame, and each line scrolls at its own
                            // rate.
                            var offset = fc * speedY;
                            // Stepping to 120 runs the line past the 119-wide right edge.
                            for (int x = 0; x < canvas.Item1 + 2; x += 2)
                            {
                                // cpx blends each sample's own x with the centre 59 by scale; at
                                // scale 1 every sample uses 59 and the wave flattens.
                                var cpx = x * scaleInv + canvas.Item1 / 2 * scale;
                                // Horizontal jitter is offset % 4, between 0 and 4; the vertical
                                // term is baseline minus six times (fractional part of offset plus
                                // a sine of period about 100 cells).
                                ctx.lineTo(Math.Max(x + (offset % 4), 0), y * 6 - ((offset % 1) + Math.Sin((cpx + offset) / 16)) * 6);
                            }

                            ctx.stroke();
                        }
                    };
                };
        }
        #endregion


        #region Left::Right
        /// <summary>
        /// A grid of small white dots that moves across the canvas on a gentle vertical wave, with
        /// each dot's radius pulsing along the way.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FLASHING_PulsatingBall
        {
            get => (ScenePackage pck) =>
                {
                    CharLayer l_stripes = pck.Raster.AddNewLayer<CharLayer>();
                    l_stripes.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var angle = 0d;
                    var speed = 1d;
                    // Vertical wave height in unscaled units before the division by vscale.
                    var waveAmplitude = 5d;



                    long frameLast = Game.GameEngine.Frame;
                    int fc = 0;
                    while(ActionFactory.CurrentBackground == "BG_JsPort_FLASHING_PulsatingBall")
                    {

                        if(Game.GameEngine.Frame == frameLast)
                        {
                            // for couple of ms it trying alot to flip twice
                            // do not do that
                            Thread.Sleep(15);
                            continue;
                        }

                        frameLast = Game.GameEngine.Frame;

                        fc++;

                        func();

                        //flush
                        ctx.flush(l_stripes, false);
                    }


                    // === DEFINITIONS
                    void func()
                    {
                        // t grows by 1/32 per draw because angle goes up by 1 at the end of func.
                        double t = angle / 32;
                        ctx.fillStyle = "black";
                        ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

                        ctx.fillStyle = "white";

                        // canvas.Item2 / 100d is 0.58, so the y coordinate below is scaled up.
                        // hscale is 2 * 119 / 100 in integer division, which is 2.
                        var vscale = canvas.Item2 / 100d;
                        var hscale = 2 * canvas.Item1 / 100;

                        // 25 columns (ix 0..96 step 4) times 4 rows (iy 0, 6, 12, 18) give 100
                        // dots per frame.
                        for (int ix = 0; ix < 100; ix += 4)
                        {
                            for (int iy = 0; iy < 20; iy += 6)
                            {
                                double x = speed * t + ix;
                                // The sine has a period of 400 in x, so the wave changes slowly
                                // across the grid.
                                double y = waveAmplitude * Math.Sin(x * 0.005 * Math.PI) + iy;
                                // The radius follows a sine with a period of 200 in x and never
                                // goes below 0.2.
                                double r = Math.Max(0.2, Math.Sin(x * 0.01 * Math.PI));
                                ctx.beginPath();
                                // x wraps at 119 and is halved; y wraps at 94 and is divided by
                                // 0.58, so y = 18 lands near row 31.
                                ctx.arc(Math.Abs(x % canvas.Item1) / hscale, Math.Abs(y % (canvas.Item2 + 36)) / vscale,
                                        r, 0, 2 * Math.PI);
                                ctx.fill();
                            }
                        }

                        angle += 1;
                    };
                };
        }
        #endregion


        #region Top::Bottom
        /// <summary>
        /// Twelve spokes of chained line segments around the centre, each segment stroked white or
        /// black by parity, turning as the engine frame advances.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FLASHING_SpinningBarrelAndSymbols
        {
            get => (ScenePackage pck) =>
                {
                    CharLayer l_magicCircle = pck.Raster.AddNewLayer<CharLayer>();
                    l_magicCircle.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                    long frameLast = Game.GameEngine.Frame;
                    int fc = 0;
                    while(ActionFactory.CurrentBackground == "BG_JsPort_FLASHING_SpinningBarrelAndSymbols")
                    {

                        if(Game.GameEngine.Frame == frameLast)
                        {
                            // for couple of ms it trying alot to flip twice
                            // do not do that
                            Thread.Sleep(15);
                            continue;
                        }

                        frameLast = Game.GameEngine.Frame;

                        fc++;

                        func();

                        //flush
                        ctx.flush(l_magicCircle, false);

                    }

                    // === DEFINITIONS
                    void func()
                    {
                        // Width, colour and composite mode are set once per draw before any path
                        // is built.
                        ctx.lineWidth = 2;
                        ctx.strokeStyle = "white";
                        ctx.fillStyle = "black";
                        ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);
                        ctx.globalCompositeOperation = "source-draw";

                        dynamic half = new JsObject
                        {
                            ["x"] = canvas.Item1 / 2,
                            ["y"] = canvas.Item2 / 2
                        };
                        // Frame is a long, so frameCount / 32 below is integer division and
                        // changes every 16 engine frames.
                        var frameCount = Game.GameEngine.Frame * 2;
                        // scaleInv is zero, so scale is 1 and the multiplications by scale keep
                        // coordinates unchanged.
                        var scaleInv = 0;
                        var scale = 1 - scaleInv;
                        // Sine shifted into 0..1 and multiplied by PI gives an offset between 0
                        // and PI that turns all spokes together.
                        var offset = (Math.Sin(frameCount / 32 % (2 * Math.PI)) + 1) / 2 * Math.PI;


                        // Spoke i starts at angle i / 12 of a full turn plus offset.
                        for (int i = 0; i < 12; i += 1)
                        {

                            ctx.beginPath();

                            dynamic last = new JsObject
                            {
                                ["x"] = (i / 12.0 * Math.PI * 2) + offset,
                                ["y"] = canvas.Item2 / 2
                            };

                            // each is PI / 12, and j starts at last.x rounded to the nearest
                            // multiple of it and runs to last.x + 32 steps, about 33 segments per
                            // spoke.
                            var each = Math.PI / 12;
                            for (double j = Math.Round(last.x / each) * each; j <= last.x + 32 * each; j += each)
                            {
                                var x = j;
                                var y = canvas.Item2 / 2;
                                // frameCount / 32 is integer division before it is added, so this
                                // angle steps with the frame.
                                var lastScale = (last.x + frameCount / 32) / Math.PI;
                                var nextScale = x;

                                // The integer part of lastScale picks the colour: odd means white,
                                // even means black.
                                ctx.strokeStyle = (int)lastScale % 2 == 1 ? "white" : "black";
                                // Filling and stroking the pending path, then starting a new one,
                                // keeps each segment apart from the next.
                                ctx.fill();
                                ctx.stroke();
                                ctx.beginPath();

                                // to center
                                ctx.moveTo(scale * (Math.Cos(lastScale) * last.x + half.x),
                                           scale * (Math.Sin(lastScale) * last.y + half.y));

                                // and then to other side
                                ctx.lineTo(scale * (Math.Cos(nextScale) * x + half.x),
                                           scale * (Math.Sin(nextScale) * y + half.y));

                                ctx.stroke();
                                ctx.beginPath();

                                // The end point becomes the next segment's start, so segments join
                                // into a chain.
                                last = new JsObject
                                {
                                    ["x"] = x,
                                    ["y"] = y
                                };
                            }
                        }
                    };


                };
        }
        #endregion


        #region first version
        /// <summary>
        /// A black area from the top down to y, which moves up and down, with a white band below it
        /// whose upper and lower edges follow moving sine waves.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FLASHING_ThrobbingFilledSine
        {
            get => (ScenePackage pck) =>
                {
                    CharLayer l_waves = pck.Raster.AddNewLayer<CharLayer>();
                    l_waves.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                    // y is the level that bounces between the top and bottom edges; wavyLineY
                    // shifts the band's lower edge over time.
                    var y = 0d;
                    var speedY = 1d;
                    var wavyLineY = 0d;


                    long frameLast = Game.GameEngine.Frame;
                    int fc = 0;
                    while(ActionFactory.CurrentBackground == "BG_JsPort_FLASHING_ThrobbingFilledSine")
                    {

                        if(Game.GameEngine.Frame == frameLast)
                        {
                            // for couple of ms it trying alot to flip twice
                            // do not do that
                            Thread.Sleep(15);
                            continue;
                        }

                        frameLast = Game.GameEngine.Frame;

                        fc++;

                        func();

                        //flush
                        ctx.flush(l_waves, false);

                    }


                    // === DEFINITIONS
                    void func()
                    {

                        ctx.fillStyle = "white";
                        ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

                        ctx.fillStyle = "black";
                        // Direction flips only after y has left 0..58: going down from 58 gives
                        // 59, then the next draw flips speedY and y goes back to 58.
                        if (y > canvas.Item2 || y < 0) speedY = -speedY;

                        y += speedY;
                        // wavyLineY moves a tenth of y's step, in the opposite direction.
                        wavyLineY -= speedY / 10;

                        // repeated twice
                        func12(ctx);
                        // The second call redraws the same shapes with the same values.
                        func12(ctx);

                        void func12(Canvas ctx)
                        {
                            ctx.fillStyle = "black";
                            ctx.beginPath();
                            // A closed rectangle from y up to row 0 across the whole width, filled
                            // black.
                            ctx.moveTo(0, y);
                            ctx.lineTo(canvas.Item1, y);
                            ctx.lineTo(canvas.Item1, 0);
                            ctx.lineTo(0, 0);
                            ctx.closePath();
                            ctx.fill();

                            ctx.fillStyle = "white";
                            ctx.beginPath();
                            ctx.moveTo(0, y + 3);

                            // The upper edge starts at y + 3 with samples every 15 cells up to
                            // 105; the sine has a period of 50 cells and moves 4 cells per engine
                            // frame.
                            for (var sx = 0; sx < canvas.Item1; sx += 15)
                            {
                                // sin wave
                                ctx.lineTo(sx, y + 3 + (Math.Sin(((double)sx + Game.GameEngine.Frame * 4) * Math.PI / 50)) * 4);
                            }

                            // The lower edge goes back from 119 down to 14 at 12 + wavyLineY below
                            // the upper edge, with the same sine, which closes the band.
                            for (var sx = canvas.Item1; sx > 0; sx -= 15)
                            {
                                // sin wave
                                ctx.lineTo(sx, 12 + y + wavyLineY + 3 + (Math.Sin(((double)sx + Game.GameEngine.Frame * 4) * Math.PI / 50)) * 4);
                            }

                            ctx.closePath();
                            ctx.fill();
                        };


                    };
                };
        }
        #endregion


        #region Top::Bottom
        /// <summary>
        /// White vertical stripes on black, one fixed set and one set sliding by angle, with stripe
        /// width swelling and shrinking slowly.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MovingWallsStripes
        {
            get => (ScenePackage pck) =>
                {
                    CharLayer l_stripes = pck.Raster.AddNewLayer<CharLayer>();
                    l_stripes.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    var angle = 0d;


                    long frameLast = Game.GameEngine.Frame;
                    int fc = 0;
                    while(ActionFactory.CurrentBackground == "BG_JsPort_FIELD_MovingWallsStripes")
                    {

                        if(Game.GameEngine.Frame == frameLast)
                        {
                            // for couple of ms it trying alot to flip twice
                            // do not do that
                            Thread.Sleep(15);
                            continue;
                        }

                        frameLast = Game.GameEngine.Frame;

                        fc++;

                        // Two draws per flushed frame move angle by 2; the flush shows the second
                        // draw, since each draw first clears to black.
                        func(); func();
                        //flush
                        ctx.flush(l_stripes, false);
                    }


                    // === DEFINITIONS
                    void func()
                    {
                        ctx.fillStyle = "black";
                        ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

                        // Width ranges from 4 to 36, so the loop step (int)cw * 2 is at least 8.
                        // At angle 0 the width is 20 and stripes start every 40 cells.
                        var cw = Math.Sin(angle / 128) * 16 + 20;

                        for (int i = 0; i < canvas.Item1; i += (int)cw * 2)
                        {
                            ctx.fillStyle = "white";
                            // The sliding stripe wraps at 119 as angle grows, like the fixed one
                            // at i.
                            ctx.fillRect((i + angle) % canvas.Item1, 0, (int)cw, canvas.Item2);
                            ctx.fillRect(i, 0, (int)cw, canvas.Item2);
                        }

                        angle += 1;
                    };
                };
        }
        #endregion


        #region Right to Left
        /// <summary>
        /// 100 white dots whose x is recomputed every frame from a wind term and a speed per dot,
        /// while y keeps its starting value.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_ONCE_BallsFlyingAwayRightWind
        {
            get => (ScenePackage pck) =>
                {
                    CharLayer l_stars = pck.Raster.AddNewLayer<CharLayer>();
                    l_stars.SetTransparent();

                    var canvas = (119, 58);
                    var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
                    // frameCount is the wind phase and goes up by 1 per draw.
                    var frameCount = 0;
                    var waveSpeed = 0.01;

                    // Initialize stars
                    var particles = JS.Array();
                    for (int i = 0; i < 100; i++)
                    {
                        // Star positions start in 0..1 here, and the drawing code below
                        // multiplies them by the canvas size.
                        particles.push(star(
                            JS.random(),
                            JS.random()));
                    }


                    long frameLast = Game.GameEngine.Frame;
                    int fc = 0;
                    while(ActionFactory.CurrentBackground == "BG_JsPort_ONCE_BallsFlyingAwayRightWind")
                    {

                        if(Game.GameEngine.Frame == frameLast)
                        {
                            // for couple of ms it trying alot to flip twice
                            // do not do that
                            Thread.Sleep(15);
                            continue;
                        }

                        frameLast = Game.GameEngine.Frame;

                        fc++;

                        func();

                        //flush
                        ctx.flush(l_stars, false);
                    }


                    // === DEFINITIONS
                    dynamic star(double x, double y)
                    {
                        // Each star holds normalized x and y, a random speed and lastWindmillX,
                        // which starts at 0 and nothing here changes.
                        return new JsObject
                        {
                            ["x"] = x,
                            ["y"] = y,
                            ["speed"] = JS.random() * 0.5 + 0.1,
                            ["lastWindmillX"] = 0
                        };
                    }

                    void func()
                    {
                        frameCount += 1;

                        ctx.fillStyle = "black";
                        ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

                        var radius = 1;
                        var backgroundFactor = 2;
                        ctx.fillStyle = "white";

                        for (int i = 0; i < particles.Length; i++)
                        {
                            dynamic o = particles[i];

                            var posX = o.x;
                            var posY = o.y;
                            var instSpeed = o.speed;
                            // lastWinX is read from the star for nextpos; since it stays 0 there,
                            // nextpos's i is just posX times (1 - speed).
                            var lastWinX = o.lastWindmillX;

                            // wavy wind
                            var waveX = Math.Sin((o.x - frameCount) * waveSpeed);
                            // This reduces to o.x - waveX.
                            var windmillX = (o.x + waveX) - waveX * 2;

                            // Position times canvas size assumes x and y in 0..1. nextpos keeps x
                            // in that range, and y keeps its starting value in that range.
                            var beforeW = posX * canvas.Item1;
                            var beforeH = posY * canvas.Item2;

                            ctx.beginPath();
                            // Each dot is a filled circle of radius 1 at its old position; the new
                            // x is worked out after drawing.
                            ctx.arc(beforeW, beforeH, radius, 0, 2 * Math.PI);
                            ctx.fill();

                            // offset by wind
                            posX = nextpos(posX + windmillX * backgroundFactor, lastWinX, instSpeed);
                            // Only x is written back, so dots move only horizontally.
                            o.x = posX;
                        }


                        double nextpos(double posX, double lastWinX, double instSpeed)
                        {
                            // With lastWinX 0 and speed 0.3, an input of 1.51 gives i = 1.057.
                            var i = (posX - lastWinX) * (1 - instSpeed);

                            // The value passed to JS.Range is posX times speed plus 1, 1.453 in
                            // that example, and its result is subtracted from 1.
                            posX = 1 - JS.Range((posX - i + 1), 0, 1);
                            return posX;
                        }

                    };
                };
        }
        #endregion
    }
}
