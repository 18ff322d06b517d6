/*
 * Builds animated character-cell backgrounds. Each property returns a lambda that, given a
 * ScenePackage, adds a transparent CharLayer to its raster, creates a 119 by 58 Canvas with its
 * own starting state, and then loops. Each pass of the loop waits for GameEngine.Frame to change,
 * draws one or two steps into the canvas, and flushes it to the layer, until
 * ActionFactory.CurrentBackground no longer holds that property's name. The static helpers at the
 * end take no per-scene motion state and get their phase from bgClock. The other draw methods
 * receive a state object by ref, so what they change carries into the next frame. The lambda does
 * not return while its background stays current, so it blocks whichever thread invokes it.
 */
using StepBack.Helpers;
using StepBack.Game;
using StepBack.Rendering;
using System.Buffers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// Each read of this property returns a new lambda, and nothing is drawn until that lambda
        /// is invoked with a ScenePackage. Each invocation adds its own layer and runs its own
        /// loop, as do the other properties below.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_ONCE_SmallParticleExplosion
        {
            get
            {
                return (pck) =>
                {
                    // Each run adds a fresh layer to pck.Raster, and this run's canvas is flushed
                    // only into this layer.
                    var layer = pck.Raster.AddNewLayer<CharLayer>();

                    layer.SetTransparent();

                    // w and h size both the Canvas and the canvas tuple. Helpers loop over the
                    // tuple and write through ctx, so the two must agree.
                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var particles = JS.Array();

                    // For every cell a fresh random centre is placed around (59, 29), the integer
                    // halves of 119 and 58, at radius JS.floor(JS.random() * 5 + 10), which is 10
                    // to 14 for a random value in [0, 1). The cell becomes a particle only if it
                    // lies within 5 of that centre. A cell at distance d from (59, 29) can only
                    // pass when 5 < d < 19, so the middle cell, always 10 or more from the centre,
                    // is never seeded and the seeds form a ring band.
                    for(int ny = 0; ny < canvas.Item2; ny++)
                    {
                        for (int nx = 0; nx < canvas.Item1; nx++)
                        {
                            var rndAngle = Math.Tau * JS.random();
                            var rndRadius = JS.floor(JS.random() * 5 + 10);
                            var centerX = canvas.Item1 / 2 + JS.cos(rndAngle) * rndRadius;
                            var centerY = canvas.Item2 / 2 + JS.sin(rndAngle) * rndRadius;
                            var dx = centerX - nx;
                            var dy = centerY - ny;
                            var dlen = JS.sqrt(dx * dx + dy * dy);
                            if (dlen < 5)
                            {
                                // AddParticle receives the cell coordinates and the shared
                                // particles array, which the scene state below then carries.
                                AddParticle(nx, ny, particles);
                            }
                        }
                    }

                    int f = 0;
                    bool flush = true;
                    // scene is built once and passed by ref on every call, so whatever the draw
                    // method updates in it is what the next frame starts from.
                    var scene = new SmallParticleExplosionState { canvas = canvas, ctx = ctx, particles = particles };
                    // lastRenderedFrame starts at the current engine frame, so the first draw
                    // waits for the next frame instead of running at once.
                    long lastRenderedFrame = GameEngine.Frame;
                    // The condition is checked only at the top, so once CurrentBackground holds
                    // any other name the current pass still finishes, and then the lambda returns.
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_ONCE_SmallParticleExplosion))
                    {
                        // GameEngine.Frame is polled: while it has not moved since the last draw,
                        // the thread sleeps 15 ms and checks again, so there is at most one
                        // draw-and-flush per distinct frame value.
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        // The frame is recorded before drawing, so if the engine advances during
                        // the draw, the next check sees a new value and draws again without
                        // sleeping. Frames that pass during a long draw are merged into one.
                        lastRenderedFrame = GameEngine.Frame;

                        f++;
                        // DrawSmallParticleExplosion is called twice before each flush, so the particles advance two
                        // steps for every frame that is shown.
                        DrawSmallParticleExplosion(ref scene);
                        DrawSmallParticleExplosion(ref scene);
                        // The flush comes after both steps, so the state between the two steps is
                        // never handed to the layer.
                        ctx.flush(layer);
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_ONCE_SmokeParticles
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();

                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var wave = JS.Array();

                    // Seeds 100 wave points. x is random across the width, and y is the bottom
                    // edge 58 plus a sine offset of 58 / 5 = 11 rows (integer division). The angle
                    // steps by pi/10, so the pattern repeats every 20 points: i = 5 gives y = 69
                    // and i = 15 gives y = 47. Indices 0 to 10 of every 20 start at y of 58 or
                    // more, past the last row index 57. Every point gets the same speedY of
                    // -pi/20, about -0.157.
                    for (int i = 0; i < 100; i++)
                    {
                        wave.push(JS.Object());
                        (wave[i]).x = JS.random() * canvas.Item1;
                        (wave[i]).y = canvas.Item2 + JS.sin((Math.PI / 10) * (double)i) * (canvas.Item2 / 5);
                        (wave[i]).speedY = -Math.PI / 20 * 1;
                    }

                    int f = 0;
                    bool flush = true;
                    // The wave array goes into scene once; DrawSmokeParticles then receives scene
                    // by ref each frame.
                    var scene = new SmokeParticlesState { canvas = canvas, ctx = ctx, wave = wave };
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_ONCE_SmokeParticles))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f++;
                        DrawSmokeParticles(ref scene);
                        ctx.flush(layer);
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_ONCE_StaticGeometricExplosion
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();

                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var frame = 0;

                    // pixels is indexed [x][y], w columns of h zeros. It holds a brightness per
                    // cell that outlives each frame, which is what lets trails fade over several
                    // frames.
                    var pixels = new JsArray<JsArray<int>>();

                    for (int x = 0; x < w; x++)
                    {
                        pixels.push(new JsArray<int>());
                        for (int y = 0; y < h; y++)
                        {
                            pixels[x].push(0);
                        }
                    }

                    var lines = new JsArray<object>();
                    // Makes fifty lines with integer ends inside the canvas and a speed from 0.05
                    // up to 0.15, given JS.random() in [0, 1).
                    for (int i = 0; i < 50; i += 1)
                    {
                        var line = JS.Object();
                        (line).x1 = JS.floor(JS.random() * w);
                        (line).y1 = JS.floor(JS.random() * h);
                        (line).x2 = JS.floor(JS.random() * w);
                        (line).y2 = JS.floor(JS.random() * h);
                        (line).speed = JS.random() * 0.1 + 0.05;
                        lines.push(line);
                    }

                    int f = 0;
                    bool flush = true;
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_ONCE_StaticGeometricExplosion))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f++;
                        // DrawStaticGeometricExplosion takes no arguments, so anything it changes, including the pixels and
                        // lines built above, has to reach it some other way than as a parameter.
                        DrawStaticGeometricExplosion();
                        ctx.flush(layer);
                    }

                    // Every line moves its ends by its speed, marks the cells it crosses in
                    // pixels, and the marked cells fade out.
                    void DrawStaticGeometricExplosion()
                    {
                        // The canvas is filled afresh each step. The fading memory lives in
                        // pixels, not in the canvas.
                        ctx.fillAll();
                        foreach (dynamic line in lines)
                        {
                            // Only x2 and y1 move: x2 by speed * 10 (0.5 to 1.5 cells per step)
                            // and y1 by speed * 5. The modulo wraps both, so all four ends stay
                            // within [0, w) and [0, h).
                            line.x2 = (line.x2 + line.speed * 10) % w;
                            line.y1 = (line.y1 + line.speed * 5) % h;
                            // The segment is sampled in steps of 0.02, about fifty samples. Each
                            // sample lies between the two ends, so the truncating casts stay
                            // inside pixels' bounds. A segment much longer than fifty cells leaves
                            // gaps between the samples. Every sampled cell is set to 255, whatever
                            // it held.
                            for (double t = 0; t <= 1; t += 0.02)
                                pixels[(int)(line.x1 + (line.x2 - line.x1) * t)][(int)(line.y1 + (line.y2 - line.y1) * t)] = 255;
                        }
                        // Each cell is drawn with its current value before it decays, so a cell
                        // hit in this step shows at 255.
                        for (int x = 0; x < w; x++)
                            for (int y = 0; y < h; y++)
                            {
                                ctx.drawPixel(x, y, (byte)pixels[x][y]);
                                // Integer decay by 9/10 gives 255, 229, 206, 185 and so on.
                                // Truncation turns 9 into 8 and 1 into 0, so an untouched cell
                                // always reaches 0, and values never leave 0..255, which keeps the
                                // byte cast exact.
                                pixels[x][y] = pixels[x][y] * 9 / 10;
                            }
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_SCROLL_2WayGlitchLines
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();

                    layer.SetTransparent();

                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var angleX = (Math.PI / 4);
                    var angleY = (Math.PI / 6);

                    int f = 0;
                    int f2 = 0;
                    bool flush = true;
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SCROLL_2WayGlitchLines))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f2++;
                        // Only canvas and ctx are passed. The scrolling comes from bgClock inside
                        // Draw2WayGlitchLines, not from f2.
                        Draw2WayGlitchLines(canvas, ctx);
                        ctx.flush(layer);
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_SCROLL_45DegreesColumnsOfParticles
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();

                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    // The state is an anonymous object held as dynamic. Members of an anonymous
                    // type are read-only, so Draw45DegreesColumnsOfParticles can read these values but cannot assign to them.
                    // Any per-frame motion has to live elsewhere, or inside the points array,
                    // which can still be changed.
                    dynamic state = new
                    {
                        x = 0d,
                        y = 0d,
                        speedX = 1d,
                        speedY = 1d,
                        waveHeight = (int)Math.Floor((double)canvas.Item2 / 10),
                        points = JS.Array(),
                    };

                    int f = 0;
                    bool flush = true;
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SCROLL_45DegreesColumnsOfParticles))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f++;
                        // state is dynamic, so its members are bound at run time. A misspelt
                        // member name in the helper fails only when this call runs, not at compile
                        // time.
                        Draw45DegreesColumnsOfParticles(canvas, ctx, state);
                        ctx.flush(layer);
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_SCROLL_AbstractSmoke
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();

                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var angle = 0d;
                    // The patterns run from a single 0, all off, to a single 1, all on. The
                    // nine-entry ones are 3 by 3 tiles with more set cells further down the table,
                    // so a higher index reads as a denser tone.
                    var ditherPatterns = new byte[][] {
                        new byte[]{0},
                        new byte[]{0,0,0,1,0,0,0,0,0},
                        new byte[]{0,0,1,0,0,1,0,0,0},
                        new byte[]{0,1,0,1,0,1,0,1,0},
                        new byte[]{1,0,1,0,1,0,1,0,1},
                        new byte[]{1,1,1,0,1,1,0,1,1},
                        new byte[]{1,1,1,1,0,1,1,1,1},
                        new byte[]{1},
                    };

                    int f = 0;
                    bool flush = true;
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SCROLL_AbstractSmoke))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f++;
                        // Only the dither table is passed. The local angle is not passed, so DrawAbstractSmoke
                        // cannot advance it.
                        DrawAbstractSmoke(canvas, ctx, ditherPatterns);
                        ctx.flush(layer);
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_SCROLL_DiagonalScrollingGrid
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();

                    var w = 119;
                    var h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var frameCount = 0;
                    // pixelSize stays at 1, which means one canvas cell per grid cell. Neither
                    // this value nor frameCount is passed to DrawDiagonalScrollingGrid.
                    var pixelSize = 1;

                    int f = 0;
                    bool flush = true;
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SCROLL_DiagonalScrollingGrid))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f++;
                        // DrawDiagonalScrollingGrid draws bgGrid with a line every 10 cells.
                        DrawDiagonalScrollingGrid(canvas, ctx);
                        ctx.flush(layer);
                    }
                };
            }
        }
        /// <summary>
        /// This is the same loop as DiagonalScrollingGrid except that it draws with DrawDiagonalScrollingGridTighter.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_SCROLL_DiagonalScrollingGridTighter
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();

                    var w = 119;
                    var h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var frameCount = 0;
                    var pixelSize = 1;

                    int f = 0;
                    bool flush = true;
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SCROLL_DiagonalScrollingGridTighter))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f++;
                        // This draws bgGrid with a gap of 5, half the spacing of the plain grid.
                        DrawDiagonalScrollingGridTighter(canvas, ctx);
                        ctx.flush(layer);
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_SCROLL_DiscoFloorMoving
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();
                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var angle = 0d;

                    int f = 0;
                    bool flush = true;
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SCROLL_DiscoFloorMoving))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;
                        
                        f++;
                        // DrawDiscoFloorMoving runs twice per shown frame, so this floor moves at twice the
                        // per-step rate.
                        DrawDiscoFloorMoving(canvas, ctx);
                        DrawDiscoFloorMoving(canvas, ctx);
                        ctx.flush(layer);
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_SCROLL_DroppingWireDot
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();

                    layer.SetTransparent();
                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    // The points list is created once and passed to SceneBgDraw on every frame, so it
                    // keeps its contents across frames for as long as this background runs.
                    var points = JS.Array();

                    int f = 0;
                    // The state is built once before the loop, so points and anything SceneBgDraw
                    // stores in scene carry from frame to frame.
                    var scene = new SceneBgState { canvas = canvas, ctx = ctx, points = points };
                    bool flush = true;
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SCROLL_DroppingWireDot))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f++;
                        // SceneBgDraw receives scene by ref, so fields it assigns are still set on
                        // the next frame.
                        SceneBgDraw(ref scene);
                        ctx.flush(layer);
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_SCROLL_EggSheet
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();

                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var xOff = 0d;
                    var yOff = 0d;
                    var waveSpeedX = 1d;
                    var waveSpeedY = 1d;

                    int f = 0;
                    bool flush = true;
                    // The doubles are copied into scene here, so from now on the offsets and
                    // speeds live only in scene. Changing the locals xOff to waveSpeedY after this
                    // line would not reach DrawSineInterference.
                    var scene = new EggSheetState { canvas = canvas, ctx = ctx, xOff = xOff, yOff = yOff, waveSpeedX = waveSpeedX, waveSpeedY = waveSpeedY };
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SCROLL_EggSheet))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f++;
                        DrawSineInterference(ref scene);
                        ctx.flush(layer);
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_SCROLL_FlickeingWaves
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();

                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var waveHeight = 20d;
                    var waveSpeed = 0.5d;
                    var waveOffset = 0d;

                    int f = 0;
                    bool flush = true;
                    // As with the egg sheet, waveOffset, waveHeight (20) and waveSpeed (0.5) are
                    // copied into scene. DrawWaveLines sees only the scene's values.
                    var scene = new FlickeringWavesState { canvas = canvas, ctx = ctx, waveOffset = waveOffset, waveHeight = waveHeight, waveSpeed = waveSpeed };
                    long lastRenderedFrame = GameEngine.Frame;
                    // The loop compares against nameof this property, so CurrentBackground must
                    // hold exactly this spelling for the loop to run.
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SCROLL_FlickeingWaves))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f++;
                        DrawWaveLines(ref scene);
                        ctx.flush(layer);
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_SCROLL_FlickeringLongSines
        {
            get
            {
                return (pck) =>
                {

                    var layer = pck.Raster.AddNewLayer<CharLayer>();

                    layer.SetTransparent();

                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var angle = 0d;
                    // Tau / 120 is one 120th of a full turn, 3 degrees in radians.
                    var waveSpeed = Math.Tau / 120;

                    int f = 0;
                    bool flush = true;
                    var scene = new FlickeringLongSinesState { canvas = canvas, ctx = ctx, angle = angle, waveSpeed = waveSpeed };
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SCROLL_FlickeringLongSines))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f++;
                        DrawMirroredWaves(ref scene);
                        ctx.flush(layer);
                    }
                };
            }
        }
        public Action<ScenePackage> BG_JsPort_SCROLL_MarchingSpikyLine
        {
            get
            {
                return (pck) =>
                {
                    var layer = pck.Raster.AddNewLayer<CharLayer>();

                    layer.SetTransparent();

                    int w = 119;
                    int h = 58;
                    var canvas = (w, h);
                    var ctx = new Canvas(w, h);

                    var frameCount = 0;

                    int f2 = 0;
                    bool flush = true;
                    // The local frameCount is only the starting value. DrawBeadedWave works on the
                    // copy held in scene, which it receives by ref.
                    var scene = new MarchingSpikyLineState { canvas = canvas, ctx = ctx, frameCount = frameCount };
                    long lastRenderedFrame = GameEngine.Frame;
                    while (ActionFactory.CurrentBackground == nameof(BG_JsPort_SCROLL_MarchingSpikyLine))
                    {
                        if (GameEngine.Frame == lastRenderedFrame)
                        {
                            Thread.Sleep(15);
                            continue;
                        }
                        lastRenderedFrame = GameEngine.Frame;

                        f2++;
                        DrawBeadedWave(ref scene);
                        ctx.flush(layer);
                    }
                };
            }
        }

        /// <summary>
        /// Seconds on the wall clock, the phase for helpers that get no state of their own.
        /// </summary>
        static double bgClock => JS.Date().now() / 1000.0;

        /// <summary>
        /// Rows of glitch dashes; even rows slide right and odd rows slide left.
        /// </summary>
        static void Draw2WayGlitchLines((int, int) canvas, Canvas ctx)
        {
            ctx.fillAll();
            // Only even rows are drawn. Rows where y % 4 == 0 (0, 4, 8, ...) get a positive shift
            // and rows 2, 6, 10, ... a negative one, so neighbouring drawn rows slide in opposite
            // directions.
            for (int y = 0; y < canvas.Item2; y += 2)
            {
                // The shift is the clock times 30, truncated and reduced modulo the width, so it
                // lies between -(w - 1) and w - 1. A product of 250 gives 250 % 119 = 12, and -250
                // gives -12 because C# % keeps the sign of the left operand.
                var shift = (int)(bgClock * 30 * (y % 4 == 0 ? 1 : -1)) % canvas.Item1;
                // Adding canvas.Item1 keeps the sum positive even for the most negative shift, so
                // % 13 gives 0 to 12. A cell is lit when that result is under 4, which gives runs
                // of 4 cells in every 13, offset per row by y * 7. The JS.random() < 0.9 test
                // drops some of those cells each pass, which makes the dashes flicker.
                for (int x = 0; x < canvas.Item1; x++)
                    if ((x + shift + y * 7 + canvas.Item1) % 13 < 4 && JS.random() < 0.9) ctx.drawPixel(x, y, (byte)255);
            }
        }

        /// <summary>
        /// Particles in columns at 45 degrees, scrolling along the diagonal.
        /// </summary>
        static void Draw45DegreesColumnsOfParticles((int, int) canvas, Canvas ctx, dynamic state)
        {
            ctx.fillAll();
            // offset grows by 10 times state.speedX per unit of bgClock. speedX is 1 in the state
            // built by the caller.
            var offset = bgClock * 10 * state.speedX;
            // A cell is lit when x + y + offset, truncated, is a multiple of 8, which places it on
            // diagonals of constant x + y spaced 8 apart. It must also have (y + offset) %
            // waveHeight of 0 or 1. With waveHeight = 58 / 10 = 5, that keeps 2 of every 5 rows
            // and breaks each diagonal into dashes that shift as offset grows.
            for (int x = 0; x < canvas.Item1; x++)
                for (int y = 0; y < canvas.Item2; y++)
                    if ((int)(x + y + offset) % 8 == 0 && (y + (int)offset) % state.waveHeight < 2) ctx.drawPixel(x, y, (byte)255);
        }

        /// <summary>
        /// Drifting smoke: a value from crossing sines picks a dither pattern for every cell.
        /// </summary>
        static void DrawAbstractSmoke((int, int) canvas, Canvas ctx, byte[][] ditherPatterns)
        {
            // The clock is read once, so every cell of this pass uses the same phase.
            var t = bgClock;
            for (int x = 0; x < canvas.Item1; x++)
                for (int y = 0; y < canvas.Item2; y++)
                {
                    // Each sine lies in [-1, 1], so the sum plus 3 lies in [0, 6] and v in [0, 1].
                    var v = (Math.Sin(x / 9.0 + t) + Math.Sin(y / 7.0 - t * 0.7) + Math.Sin((x + y) / 13.0 + t * 0.3) + 3) / 6;
                    // The index is v times 7, truncated, so v = 0.5 gives index 3. Any v below 1/7
                    // picks the all-off entry, and only v exactly 1 reaches index 7.
                    var pattern = ditherPatterns[(int)(v * (ditherPatterns.Length - 1))];
                    // A single-entry pattern applies to every cell it is picked for. A nine-entry
                    // pattern is read as a 3 by 3 tile at row y % 3 and column x % 3; for x = 1, y
                    // = 0 the index is 1.
                    var on = pattern.Length == 1 ? pattern[0] : pattern[(y % 3) * 3 + x % 3];
                    // Every cell gets 0 or 255, so each pass writes the whole canvas and no
                    // separate fill step is called here.
                    ctx.drawPixel(x, y, (byte)(on * 255));
                }
        }

        /// <summary>
        /// A grid of lines every gap cells, scrolling down and to the right.
        /// </summary>
        static void bgGrid((int, int) canvas, Canvas ctx, int gap)
        {
            ctx.fillAll();
            // offset rises 8 per unit of bgClock and is shared by both axes, so vertical lines
            // move right and horizontal lines move down together, giving the diagonal drift.
            var offset = (int)(bgClock * 8);
            // Lines sit where x or y is congruent to offset modulo gap: with gap 10 and offset 23
            // they are at 3, 13, 23 and so on. Adding 1000 * gap, a multiple of gap, does not
            // change which cells pass.
            for (int x = 0; x < canvas.Item1; x++)
                for (int y = 0; y < canvas.Item2; y++)
                    if ((x - offset + 1000 * gap) % gap == 0 || (y - offset + 1000 * gap) % gap == 0) ctx.drawPixel(x, y, (byte)255);
        }

        static void DrawDiagonalScrollingGrid((int, int) canvas, Canvas ctx) => bgGrid(canvas, ctx, 10);

        /// <summary>
        /// The same grid as DrawDiagonalScrollingGrid, with the lines closer together.
        /// </summary>
        static void DrawDiagonalScrollingGridTighter((int, int) canvas, Canvas ctx) => bgGrid(canvas, ctx, 5);

        /// <summary>
        /// A checkered floor in perspective that moves towards the viewer.
        /// </summary>
        static void DrawDiscoFloorMoving((int, int) canvas, Canvas ctx)
        {
            ctx.fillAll();
            // Time enters this floor only through t, four times bgClock.
            var t = bgClock * 4;
            // Rows above 58 / 3 = 19 (integer division) get no floor pixels.
            for (int y = canvas.Item2 / 3; y < canvas.Item2; y++)
            {
                // depth falls as y goes down: 200 at row 19, 100 at row 20, and about 5.1 at the
                // last row 57 (200 / 39). Rows near the top of the floor therefore stand for
                // far-away squares.
                var depth = 200.0 / (y - canvas.Item2 / 3 + 1);
                for (int x = 0; x < canvas.Item1; x++)
                {
                    // u spreads x around the middle column 59, scaled by depth / 20, so a square
                    // spans 20 / depth columns. At row 57 that is about 4 columns.
                    var u = (x - canvas.Item1 / 2) * depth / 20;
                    // A cell is lit when floor(u) + floor(depth + t) is even. A negative odd sum
                    // gives -1, not 0, so the parity test also holds left of the middle. Growing t
                    // shifts which depth bands are even, so the bands move over time. Brightness
                    // is 255 - depth * 2: 55 at row 20 and 244 at row 57.
                    if (((int)Math.Floor(u) + (int)Math.Floor(depth + t)) % 2 == 0) ctx.drawPixel(x, y, (byte)(255 - depth * 2));
                }
            }
        }
    }
}
