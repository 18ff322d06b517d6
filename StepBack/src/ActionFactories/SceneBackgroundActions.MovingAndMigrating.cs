/*
 * Animated text-mode backgrounds, each exposed as a property that yields an Action<ScenePackage>.
 * Every action adds a CharLayer to the package's raster, makes it transparent, builds a 119×58
 * Canvas, and keeps its animation state in locals captured by a nested DrawFrame function. A
 * polling loop then runs for as long as ActionFactory.CurrentBackground equals that property's
 * name. Each pass waits for GameEngine.Frame to change, increments the counter i, calls DrawFrame
 * once or twice, and flushes the canvas into the layer. The loop does not return until the
 * background name changes, so the action holds its calling thread for the whole time its
 * background is current.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using System;
using System.Linq;

namespace StepBack.ActionFactories
{
    /// <summary>
    /// Factory for JsPort backgrounds
    /// </summary>
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// Lights a grid pattern with one spotlight centred 50 rows above the top edge; its
        /// horizontal centre sways with cos(i / 60). The property is expression-bodied, so every
        /// get builds a new delegate, and each invocation owns its own layer, canvas and counters.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_LongSpotlights => (Action<ScenePackage>)((pck) =>
               {
                   // Each run calls AddNewLayer once and draws only into the layer it gets back.
                   CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
                   layer.SetTransparent();
                   (int, int) canvas = (119, 58);
                   // All drawing calls target ctx; the layer receives them only through ctx.flush
                   // at the end of each loop pass.
                   var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                   var ditherMatrix = new int[,]
                   {
                    { 0, 8, 2, 10 },
                    { 12, 4, 14, 6 },
                    { 3, 11, 1, 9 },
                    { 15, 7, 13, 5 }
                   };

                   var offsetX = 0.0;

                   int i = 0;
                   bool flag = true;
                   // Snapshot of the engine frame; the loop compares against it so DrawFrame runs
                   // at most once per engine frame.
                   var frame = GameEngine.Frame;

                   void DrawFrame()
                   {
                       {
                           var __MSTL_CtxRef = ctx;
                           // The fill is stored as object so one dispatch expression serves every
                           // form: a curried Func is called per cell as a1(y)(x), a string is used
                           // as is, and anything else (such as a char) goes through ToString,
                           // falling back to a single space on null. This lattice leaves every
                           // fourth row and column blank: (x=5, y=4) gets a space because 4 % 4 ==
                           // 0, while (5, 5) gets █.
                           var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => (y % 4 == 0 || x % 4 == 0) ? " " : "█");
                           for (int y = 0; y < canvas.Item2; y++)
                               for (int x = 0; x < canvas.Item1; x++)
                                   __MSTL_CtxRef.schar(x,
                                       y,
                                       __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                       }

                       // The spotlight pass may paint '#' over the lattice; cells it skips keep
                       // their lattice glyph from the fill above.
                       for (int x = 0; x < canvas.Item1; x++)
                       {
                           for (int y = 0; y < canvas.Item2; y++)
                           {
                               // Calculate distance from top-middle point
                               var spotX = canvas.Item1 / 2 + JS.cos(i / 60) * 50;
                               // canvas.Item1 / 2 is 59, and i / 60 is integer division, so the
                               // centre moves only once every 60 frames. For i = 1–59, cos(0)·50
                               // puts spotX at 59 + 50 = 109.
                               var spotY = (double)(-50);
                               // sqrt(pow(a, 2)) is |a|, so distance is the Manhattan distance |x
                               // − spotX| + |y + 50|. With spotY at −50, row 0 is already 50 away,
                               // so even directly beneath the centre intensity peaks at 100 − 50 =
                               // 50 and reaches 0 by row 50.
                               var distance = JS.sqrt(Math.Pow(x - spotX, 2)) + JS.sqrt(Math.Pow(y - spotY, 2));

                               // Decrease intensity based on distance and border threshold
                               var intensity = JS.max((double)0, 100 - distance);

                               // Apply dithering
                               if (JS.random() < intensity / 100)
                               {
                                   // A cell is painted with probability intensity/100. A cell 20
                                   // columns off-centre in row 0 has distance 70, intensity 30,
                                   // and a 30% chance of '#'. The draw is random every frame, so
                                   // the lit area flickers.
                                   char __MSTL_Paint_Char = '#';
                                   {
                                       var __MSTL_CtxRef = ctx;
                                       // A char is neither a Func nor a string, so the dispatch
                                       // falls through to ToString and yields "#".
                                       var __MSTL_Char = (object)__MSTL_Paint_Char;
                                       __MSTL_CtxRef.schar(x,
                                           y,
                                           __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                                   }
                               }
                           }
                       }
                   }

                   // The name is re-checked only between passes, so a background switch stops this
                   // loop after the pass in progress.
                   while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_LongSpotlights))
                   {
                       // Polls with a 15 ms sleep until the engine advances; without this gate the
                       // effect would redraw as fast as the thread allows.
                       if (GameEngine.Frame == frame)
                       {
                           System.Threading.Thread.Sleep(15);
                           continue;
                       }
                       // Frames that elapse during a slow draw are not queued: the next pass
                       // simply picks up the latest value. i is 1 on the first draw.
                       frame = GameEngine.Frame;
                       i++;

                       DrawFrame();

                       // Flush happens once per pass, after all drawing for that pass is done.
                       ctx.flush(layer, false);
                   }
               });

        /// <summary>
        /// Draws rings with third argument 0 to 9 whose shared centre circles the middle of the
        /// canvas on a radius of 10 cells. The angle grows 0.01 radians per frame, so one orbit
        /// takes about 628 frames.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_LowResMovingTarget => (Action<ScenePackage>)((pck) =>
        {
            // Same setup as the other effects: a fresh transparent layer and a 119×58 canvas owned
            // by this run.
            CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
            layer.SetTransparent();
            (int, int) canvas = (119, 58);
            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            const int RESOLUTION = 5;
            var x = 0.0d;
            var y = 0.0d;
            var angle = 0.0d;

            int i = 0;
            bool flag = true;
            var frame = GameEngine.Frame;

            void DrawFrame()
            {
                {
                    var __MSTL_CtxRef = ctx;
                    // Writes a space to every cell before the rings are redrawn, so nothing from
                    // the previous frame remains in ctx.
                    var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                    for (int y = 0; y < canvas.Item2; y++)
                        for (int x = 0; x < canvas.Item1; x++)
                            __MSTL_CtxRef.schar(x,
                                y,
                                __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                }

                // angle += 0.01 runs inside the cos call, so the new angle feeds both coordinates:
                // centre = (59 + 10·cos a, 29 + 10·sin a). After the first call a = 0.01, giving
                // about (69.0, 29.1).
                x = canvas.Item1 / 2 + JS.cos(angle += 0.01) * 10;
                y = canvas.Item2 / 2 + JS.sin(angle) * 10;

                // Ten calls share the same centre and differ only in the third argument, j.
                for (int j = 0; j < 10; j++)
                {
                    {
                        var __MSTL_CtxRef = ctx;
                        // The pattern function is not evaluated per cell here. The dispatch calls
                        // a1(default)(default), that is, with 0 and 0, and gets █ because 0 % 10 <
                        // 3. Every ring therefore receives the single string █.
                        var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => (JS.abs(x) % 10 < 3 || Math.Abs(JS.abs(y) - 5) % 10 < 3) ? "█" : "#");
                        __MSTL_CtxRef.circle(x,
                            y,
                            (double)(j),
                            default,
                            default,
                            __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(default)(default) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                    }
                }
            }

            // Same frame-gated loop as the other effects, keyed to this property's name.
            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_LowResMovingTarget))
            {
                if (GameEngine.Frame == frame)
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;
                i++;

                DrawFrame();

                ctx.flush(layer, false);
            }
        });

        /// <summary>
        /// Simulates 1190 drifting particles with random kicks, damping and edge bounces, and plots
        /// each one as '#'. The four arrays are parallel: index p in x, y, dx and dy belongs to the
        /// same particle.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MagenticCloud => (Action<ScenePackage>)((pck) =>
              {
                  CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
                  layer.SetTransparent();
                  (int, int) canvas = (119, 58);
                  var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                  var x = JS.Array();
                  var y = JS.Array();
                  var dx = JS.Array();
                  var dy = JS.Array();

                  // canvas.Item1 * 10 gives 1190 particles. Initial dx lies in [−0.025, 0.025) and
                  // dy in [−1/60, 1/60), so particles start almost still.
                  for (int n = 0; n < canvas.Item1 * 10; n++)
                  {
                      x.push(JS.random() * canvas.Item1);
                      y.push(JS.random() * canvas.Item2);
                      dx.push((JS.random() - 0.5) / 20);
                      dy.push((JS.random() - 0.5) / 30);
                  }

                  int i = 0;
                  bool flag = true;
                  var frame = GameEngine.Frame;

                  void DrawFrame()
                  {
                      {
                          var __MSTL_CtxRef = ctx;
                          var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                          for (int y = 0; y < canvas.Item2; y++)
                              for (int x = 0; x < canvas.Item1; x++)
                                  __MSTL_CtxRef.schar(x,
                                      y,
                                      __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                      }

                      // Per particle: move, maybe kick, damp, bounce, then plot. The position is
                      // updated before the velocity changes, so a kick or bounce only shows from
                      // the next frame.
                      for (int p = 0; p < x.length; p++)
                      {
                          x[p] = (double)x[p] + (double)dx[p];
                          y[p] = (double)y[p] + (double)dy[p];

                          // Apply magnetic force
                          if (JS.random() < 0.05)
                          {
                              // With probability 0.05 per frame a particle gets a kick of up to
                              // ±1/60 horizontally and ±0.025 vertically, the reverse of the
                              // initial ranges.
                              dx[p] = (double)dx[p] + ((JS.random() - 0.5) / 30);
                              dy[p] = (double)dy[p] + ((JS.random() - 0.5) / 20);
                          }

                          // Apply damping
                          dx[p] = (double)dx[p] * 0.99;
                          // Damping at 0.99 per frame leaves about 37% of a velocity after 100
                          // frames (0.99^100 ≈ 0.366), so without kicks particles coast to a stop.
                          dy[p] = (double)dy[p] * 0.99;

                          // Bounce off edges
                          if ((double)x[p] < 0 || (double)x[p] > canvas.Item1)
                              dx[p] = (double)dx[p] * -1;
                          // A bounce only flips the sign of the velocity; the position is not
                          // clamped, so a particle past an edge stays there until the flipped
                          // velocity carries it back.
                          if ((double)y[p] < 0 || (double)y[p] > canvas.Item2)
                              dy[p] = (double)dy[p] * -1;

                          // The remainder folds positions onto the grid width and height before
                          // they are truncated to int for schar. For example, x = 120.4 gives 1.4
                          // and column 1.
                          double __MSTL_Paint_X = ((double)x[p]) % canvas.Item1;
                          double __MSTL_Paint_Y = ((double)y[p]) % canvas.Item2;
                          char __MSTL_Paint_Char = '#';
                          {
                              var __MSTL_CtxRef = ctx;
                              var __MSTL_Char = (object)__MSTL_Paint_Char;
                              __MSTL_CtxRef.schar((int)__MSTL_Paint_X,
                                  (int)__MSTL_Paint_Y,
                                  __MSTL_Char is Func<int, Func<int, string>> a1 ? a1((int)__MSTL_Paint_Y)((int)__MSTL_Paint_X) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                          }
                      }
                  }

                  // The loop runs while this background is current; i is kept in step with the
                  // other effects, though DrawFrame here reads only the particle arrays.
                  while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MagenticCloud))
                  {
                      if (GameEngine.Frame == frame)
                      {
                          System.Threading.Thread.Sleep(15);
                          continue;
                      }
                      frame = GameEngine.Frame;
                      i++;

                      DrawFrame();

                      ctx.flush(layer, false);
                  }
              });

        /// <summary>
        /// Sprays 360 random walks outward from the canvas centre on each DrawFrame. Each walk
        /// marks cells with '#' more sparsely the further it goes.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MegaBomb => (Action<ScenePackage>)((pck) =>
        {
            CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
            layer.SetTransparent();
            (int, int) canvas = (119, 58);
            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            var angle = 0.0d;

            int i = 0;
            bool flag = true;
            var frame = GameEngine.Frame;

            void DrawFrame()
            {
                {
                    var __MSTL_CtxRef = ctx;
                    var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                    for (int y = 0; y < canvas.Item2; y++)
                        for (int x = 0; x < canvas.Item1; x++)
                            __MSTL_CtxRef.schar(x,
                                y,
                                __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                }

                // tx and ty sit one cell from the centre in direction j, where j is taken as
                // radians. dx and dy are that unit offset divided by 25.
                for (int j = 0; j < 360; j++)
                {
                    var tx = canvas.Item1 / 2 + JS.cos(j);
                    var ty = canvas.Item2 / 2 + JS.sin(j);

                    var dx = (tx - ctx.canvas.Item1 / 2) / 25;
                    var dy = (ty - ctx.canvas.Item2 / 2) / 25;
                    // If ctx.canvas holds the 119×58 size given to the constructor, the centres
                    // cancel and d = (1/25)/5 = 0.008. The inner loop then takes 10 / 0.008 = 1250
                    // steps per direction, about 450,000 steps per DrawFrame.
                    var d = JS.sqrt(dx * dx + dy * dy) / 5;

                    // angle persists across calls and grows by 0.001 per direction: 0.36 per
                    // DrawFrame, 0.72 per engine frame.
                    angle += 0.001;

                    var x = (double)(canvas.Item1 / 2);
                    var y = (double)(canvas.Item2 / 2);

                    // Each step moves one cell in direction angle + random·10, so the walk wanders
                    // instead of heading along j.
                    for (double k = 0; k < 10; k += d)
                    {
                        x += JS.cos(angle + JS.random() * 10);
                        y += JS.sin(angle + JS.random() * 10);

                        // '#' appears with probability 1 − k/10: almost always at the start (k ≈
                        // 0) and about half the time at k = 5. Otherwise a space is written, which
                        // can erase an earlier walk's mark.
                        char __MSTL_Paint_Char = k / 10 < JS.random() ? '#' : ' ';
                        {
                            var __MSTL_CtxRef = ctx;
                            var __MSTL_Char = (object)__MSTL_Paint_Char;
                            __MSTL_CtxRef.schar((int)x,
                                (int)y,
                                __MSTL_Char is Func<int, Func<int, string>> a1 ? a1((int)y)((int)x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                        }
                    }
                }
            }

            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MegaBomb))
            {
                if (GameEngine.Frame == frame)
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;
                i++;

                // Both calls advance angle. Each call starts by writing a space to every cell, so
                // ctx holds the second call's burst when it is flushed.
                DrawFrame();
                DrawFrame();

                ctx.flush(layer, false);
            }
        });

        /// <summary>
        /// Draws three curves built from sums of sines, each marked wherever a cell lies within 2
        /// rows of the curve. The first two sink 0.2 rows per frame; the third stays near row 40
        /// and ripples sideways as i grows.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MessOfCurves => (Action<ScenePackage>)((pck) =>
             {
                 CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
                 layer.SetTransparent();
                 (int, int) canvas = (119, 58);
                 var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                 int i = 0;
                 bool flag = true;
                 var frame = GameEngine.Frame;

                 void DrawFrame()
                 {
                     {
                         var __MSTL_CtxRef = ctx;
                         var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                         for (int y = 0; y < canvas.Item2; y++)
                             for (int x = 0; x < canvas.Item1; x++)
                                 __MSTL_CtxRef.schar(x,
                                     y,
                                     __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                     }

                     // i % 140 runs 0–139, so 19 − i % 140 spans −120 to 19 and its absolute value
                     // 0–120. seafoam therefore ranges from 0 (when i % 140 == 19) up to about 12.
                     var seafoam = JS.abs(19 - i % 140) / 10;

                     // The pass count is 5 + seafoam·10: 5 at i = 19 and about 125 at i = 139. At
                     // 125 passes that is 375 full-canvas fills, about 2.6 million schar calls, in
                     // one frame.
                     for (int pass = 0; pass < 5 + seafoam * 10; pass++)
                     {
                         // Curves
                         {
                             var __MSTL_CtxRef = ctx;
                             // A cell gets '#' when it lies within 2 rows of 16 + 0.2·i +
                             // 15·sin(0.162x) + 10·sin(0.1162x), and a space otherwise. At i = 0
                             // and x = 0 the curve is at row 16, so rows 15–17 are marked.
                             var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => (JS.abs(y - (16 + i * 0.2 + 15 * JS.sin(x * 0.162) + 10 * JS.sin(x * 0.1162))) < 2) ? "#" : " ");
                             for (int y = 0; y < canvas.Item2; y++)
                                 for (int x = 0; x < canvas.Item1; x++)
                                     __MSTL_CtxRef.schar(x,
                                         y,
                                         __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                         }
                         {
                             var __MSTL_CtxRef = ctx;
                             // Second curve, marked '@', around the same sinking baseline. Each of
                             // the three fills writes every cell, so their order decides what each
                             // cell finally shows.
                             var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => (JS.abs(y - (16 + i * 0.2 + 15 * JS.cos(x * 0.162) - 20 * JS.sin(x * 0.253))) < 2) ? "@" : " ");
                             for (int y = 0; y < canvas.Item2; y++)
                                 for (int x = 0; x < canvas.Item1; x++)
                                     __MSTL_CtxRef.schar(x,
                                         y,
                                         __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                         }
                         {
                             var __MSTL_CtxRef = ctx;
                             // The third curve sits around row 40 with a 5-row ripple whose phase
                             // moves 0.1 per frame, so it slides horizontally instead of sinking.
                             var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => (JS.abs(y - (40 + 5 * JS.sin((i * 0.1) + x * 0.15) + 7 * JS.cos(x * 0.112))) < 2) ? "#" : " ");
                             for (int y = 0; y < canvas.Item2; y++)
                                 for (int x = 0; x < canvas.Item1; x++)
                                     __MSTL_CtxRef.schar(x,
                                         y,
                                         __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                         }
                     }
                 }

                 while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MessOfCurves))
                 {
                     if (GameEngine.Frame == frame)
                     {
                         System.Threading.Thread.Sleep(15);
                         continue;
                     }
                     frame = GameEngine.Frame;
                     i++;

                     DrawFrame();

                     ctx.flush(layer, false);
                 }
             });

        /// <summary>
        /// Moves a 2×2 block of '@' in a slow wobble driven by two sine waves that share one random
        /// phase.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MetalFence => (Action<ScenePackage>)((pck) =>
        {
            CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
            layer.SetTransparent();
            (int, int) canvas = (119, 58);
            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            var xSpeed = 0.1;
            var ySpeed = 0.05;
            // waveOffset is a random phase in [0, 10). The start corner is floored into columns
            // 0–116 and rows 0–55, so the block begins fully inside the canvas.
            var waveOffset = JS.random() * 10;
            var bubbleSize = (double)2;
            var bubbleX = JS.floor(JS.random() * (canvas.Item1 - bubbleSize));
            var bubbleY = JS.floor(JS.random() * (canvas.Item2 - bubbleSize));

            int i = 0;
            bool flag = true;
            var frame = GameEngine.Frame;

            void DrawFrame()
            {
                {
                    var __MSTL_CtxRef = ctx;
                    var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                    for (int y = 0; y < canvas.Item2; y++)
                        for (int x = 0; x < canvas.Item1; x++)
                            __MSTL_CtxRef.schar(x,
                                y,
                                __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                }

                // waveEffect swings between −2 and 2 with period 2π/0.1, about 63 frames.
                var waveEffect = JS.sin(((double)i * xSpeed) + waveOffset) * 2;

                // Move bubble - Part 1
                bubbleX = bubbleX + ((JS.sin(((double)i * ySpeed) + waveOffset) * 2) * 0.05);
                // Together with the x step above, the block moves at most 0.1 cells per axis per
                // frame. x follows the slower wave (period about 126 frames) and y follows
                // waveEffect.
                bubbleY = bubbleY + waveEffect * 0.05;

                // Move bubble - Part 2
                if (bubbleX < 0 || bubbleX >= canvas.Item1 - bubbleSize)
                    bubbleX = bubbleX + (waveEffect * 0.1);

                // At an edge, one extra step of up to ±0.2 is added from the other axis's wave.
                // The move is not clamped, so the block can still cross the border.
                if (bubbleY < 0 || bubbleY >= canvas.Item2 - bubbleSize)
                    bubbleY = bubbleY + ((JS.sin(((double)i * ySpeed) + waveOffset) * 2) * 0.1);

                // Create bubble
                {
                    var __MSTL_CtxRef = ctx;
                    var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => "@");
                    // The loop bounds use the truncated corner, so the block covers exactly 2×2
                    // cells: corner (10.7, 5.2) fills columns 10–11 and rows 5–6.
                    for (int y = (int)bubbleY; y < (int)bubbleY + bubbleSize; y++)
                        for (int x = (int)bubbleX; x < (int)bubbleX + bubbleSize; x++)
                            __MSTL_CtxRef.schar(x,
                                y,
                                __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                }
            }

            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MetalFence))
            {
                if (GameEngine.Frame == frame)
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;
                i++;

                DrawFrame();

                ctx.flush(layer, false);
            }
        });

        /// <summary>
        /// One particle per column, 119 in all, bobs vertically on a sine of its column plus the
        /// frame counter, each with a random base row and amplitude.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MigratingParticles => (Action<ScenePackage>)((pck) =>
               {
                   CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
                   layer.SetTransparent();
                   (int, int) canvas = (119, 58);
                   var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                   var waves = JS.Array();

                   for (int n = 0; n < canvas.Item1; n++)
                   {
                       // wave.x is the column, wave.y the base row in [0, 58), and wave.a the
                       // amplitude in [1, 6). None of them change after setup.
                       dynamic wave = JS.Object();
                       wave.x = n;
                       wave.y = JS.random() * canvas.Item2;
                       wave.a = JS.random() * 5 + 1;
                       waves.push(wave);
                   }

                   int i = 0;
                   bool flag = true;
                   var frame = GameEngine.Frame;

                   void DrawFrame()
                   {
                       {
                           var __MSTL_CtxRef = ctx;
                           var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                           for (int y = 0; y < canvas.Item2; y++)
                               for (int x = 0; x < canvas.Item1; x++)
                                   __MSTL_CtxRef.schar(x,
                                       y,
                                       __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                       }

                       for (int j = 0; j < ((dynamic)waves).length; j++)
                       {
                           // Row = (base + sin(column + i)·a) % 58, with the sine argument in
                           // radians. Neighbouring columns are one radian out of phase, and the
                           // pattern shifts one radian per frame. For example, base 10, a = 3,
                           // column 0 and i = 1 give 10 + 3·sin 1 ≈ 12.5, so row 12.
                           var y = (double)((((dynamic)waves)[j].y) + ((double)JS.sin((dynamic)((int)((((dynamic)waves)[j].x)) + (double)(i)))) * (((dynamic)waves)[j].a)) % (double)canvas.Item2;

                           var __MSTL_CtxRef = ctx;
                           var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => "#");
                           // The column is the stored x (already 0–118) modulo 119, with third
                           // argument 0. The "#" comes from calling the pattern with (row, 0).
                           __MSTL_CtxRef.circle((int)((dynamic)((dynamic)((dynamic)((dynamic)(waves)[j]).x) % canvas.Item1)),
                               (int)(y),
                               0,
                               default,
                               default,
                               __MSTL_Char is Func<int, Func<int, string>> a1 ? a1((int)(y))(default) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                       }
                   }

                   while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MigratingParticles))
                   {
                       if (GameEngine.Frame == frame)
                       {
                           System.Threading.Thread.Sleep(15);
                           continue;
                       }
                       frame = GameEngine.Frame;
                       i++;

                       DrawFrame();

                       ctx.flush(layer, false);
                   }
               });

        /// <summary>
        /// Scatters boxes of 4×4 cells that drift along sine and cosine fields tied to their own
        /// positions and wrap around the canvas edges.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MigratingSquares => (Action<ScenePackage>)((pck) =>
             {
                 CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
                 layer.SetTransparent();
                 (int, int) canvas = (119, 58);
                 var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                 var pixelSize = 4;
                 var pixels = new JsArray<object>();

                 // 119·58 / 16 with integer division is 6902 / 16 = 431 boxes.
                 for (int n = 0; n < (canvas.Item1 * canvas.Item2 / (pixelSize * pixelSize)); n++)
                 {
                     dynamic pixel = JS.Object();
                     pixel.x = JS.random() * canvas.Item1;
                     pixel.y = JS.random() * canvas.Item2;
                     pixels.push(pixel);
                 }

                 int i = 0;
                 bool flag = true;
                 var frame = GameEngine.Frame;

                 void DrawFrame()
                 {
                     {
                         var __MSTL_CtxRef = ctx;
                         var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                         for (int y = 0; y < canvas.Item2; y++)
                             for (int x = 0; x < canvas.Item1; x++)
                                 __MSTL_CtxRef.schar(x,
                                     y,
                                     __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                     }

                     // Each box steps by sin((i + x)/10) horizontally and cos((i + y)/10)
                     // vertically, at most one cell per axis per frame. The wrap (v + size) % size
                     // keeps coordinates in range because one step cannot push a value below
                     // −size. For example, x = 118.6 plus 0.8 gives 119.4, and (119.4 + 119) % 119
                     // = 0.4.
                     for (int j = 0; j < ((dynamic)pixels).length; j++)
                     {
                         // Move the pixel
                         ((dynamic)pixels)[j].x = (double)(((dynamic)pixels)[j].x) + JS.sin((double)(((double)i + ((dynamic)pixels)[j].x) / 10));
                         ((dynamic)pixels)[j].y = (double)(((dynamic)pixels)[j].y) + JS.cos((double)(((double)i + ((dynamic)pixels)[j].y) / 10));

                         // WRAP INSIDE THE SCREEN BOUNDS
                         ((dynamic)pixels)[j].x = (double)((dynamic)(((((dynamic)pixels)[j].x) + canvas.Item1) % canvas.Item1));
                         ((dynamic)pixels)[j].y = (double)((dynamic)(((((dynamic)pixels)[j].y) + canvas.Item2) % canvas.Item2));

                         {
                             var __MSTL_CtxRef = ctx;
                             // The glyph depends only on i and the box index: "0" when |i − j| %
                             // 10 ≥ 5, otherwise "+". For i = 7, boxes 0–2 get "0", boxes 3–11 get
                             // "+", and boxes 12–16 get "0" again. The bands move by one index
                             // each frame.
                             var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => JS.abs(i - j) % 10 >= 5 ? "0" : "+");
                             // (int)(v / 1) * 1 reduces to truncation toward zero; width and
                             // height are both pixelSize.
                             __MSTL_CtxRef.rect((int)((double)((((dynamic)pixels)[j].x) / 1)) * 1,
                                 (int)((double)((((dynamic)pixels)[j].y) / 1)) * 1,
                                 pixelSize,
                                 pixelSize,
                                 false,
                                 default,
                                 default,
                                 0,
                                 __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(default)(default) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                         }
                     }
                 }

                 while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MigratingSquares))
                 {
                     if (GameEngine.Frame == frame)
                     {
                         System.Threading.Thread.Sleep(15);
                         continue;
                     }
                     frame = GameEngine.Frame;
                     i++;

                     DrawFrame();

                     ctx.flush(layer, false);
                 }
             });

        /// <summary>
        /// Draws a '#' line and a small '#' shape near the left edge whose heights follow sines of
        /// a running x/y recurrence. It also draws one flickering slash at column 30, row 20.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MovingStraws => (Action<ScenePackage>)((pck) =>
             {
                 CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
                 layer.SetTransparent();
                 (int, int) canvas = (119, 58);
                 var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                 var x = 0.0d;
                 var y = 0.0d;

                 int i = 0;
                 bool flag = true;
                 var frame = GameEngine.Frame;

                 void DrawFrame()
                 {
                     {
                         var __MSTL_CtxRef = ctx;
                         var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                         for (int y = 0; y < canvas.Item2; y++)
                             for (int x = 0; x < canvas.Item1; x++)
                                 __MSTL_CtxRef.schar(x,
                                     y,
                                     __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                     }

                     // The endpoints are (1, sin(x + i)·y·5) and (21, cos(x + i)·y·5), using the x
                     // and y left by the previous call. On the first call y = 0, so both ends sit
                     // on row 0.
                     ctx.line(1, JS.sin((x + (double)i)) * y * 5, 20 + 1, JS.cos((x + (double)i)) * y * 5, "#");

                     // x gains 0.01, then the old y (through x += y inside the call), and y
                     // becomes the sine of the new x, keeping y within [−1, 1]. From x = y = 0,
                     // the first call gives x = 0.01 and y ≈ 0.01; the second gives x ≈ 0.03 and y
                     // ≈ 0.03.
                     x += 0.01;
                     y = JS.sin(x += y);

                     // i / 10 is integer division, so the threshold holds for ten frames at a
                     // time. '/' wins with probability sin(i/10) when that is positive and never
                     // otherwise; for i = 10–19 that is sin 1 ≈ 0.84.
                     var __MSTL_Paint_Char = JS.sin(i / 10) > JS.random() ? '/' : '\\';
                     {
                         var __MSTL_CtxRef = ctx;
                         var __MSTL_Char = (object)__MSTL_Paint_Char;
                         __MSTL_CtxRef.schar(30,
                             20,
                             __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(20)(30) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                     }
                     {
                         var __MSTL_CtxRef = ctx;
                         var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => "#");
                         // The second argument, sin(x + i)·5, stays within ±5. Here x and i are
                         // the captured outer values, not cell indices.
                         __MSTL_CtxRef.circle(1,
                             JS.sin(x + i) * 5,
                             1,
                             default,
                             default,
                             __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(default)(default) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                     }
                 }

                 while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MovingStraws))
                 {
                     if (GameEngine.Frame == frame)
                     {
                         System.Threading.Thread.Sleep(15);
                         continue;
                     }
                     frame = GameEngine.Frame;
                     i++;

                     // Two calls per frame advance the x/y recurrence twice. Both start by writing
                     // spaces, so ctx holds the second call's drawing at flush.
                     DrawFrame();
                     DrawFrame();

                     ctx.flush(layer, false);
                 }
             });

        /// <summary>
        /// Moves a circle of radius 10 across the lower half of the canvas, with a masked '.'
        /// overlay just above its centre. It is driven by an angle that sweeps 0 to π, jumps to 2π,
        /// and keeps growing until a fixed limit before starting over.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MovingSunHills => (Action<ScenePackage>)((pck) =>
        {
            CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
            layer.SetTransparent();
            (int, int) canvas = (119, 58);
            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            var angle = 0.0;
            // waveSpeed is π/100. With two DrawFrame calls per frame, the first sweep from 0 to π
            // takes 100 calls, or 50 frames.
            var waveSpeed = 0.031415926535897934;
            var bubbleSize = (double)10;
            var bubbleCount = 20;

            int i = 0;
            bool flag = true;
            var frame = GameEngine.Frame;

            void DrawFrame()
            {
                {
                    var __MSTL_CtxRef = ctx;
                    var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                    for (int y = 0; y < canvas.Item2; y++)
                        for (int x = 0; x < canvas.Item1; x++)
                            __MSTL_CtxRef.schar(x,
                                y,
                                __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                }

                // Calculate bubble position
                var __MSTL_Paint_X = (canvas.Item1 / 2) + JS.cos(angle) * 20;
                // The centre x, 59 + 20·cos(angle), runs from 79 down to 39 during the first
                // sweep. y is fixed at 29 + 20 = 49, so the circle reaches past the last row, 57.
                var __MSTL_Paint_Y = (double)((canvas.Item2 / 2) + 20);
                {
                    var __MSTL_CtxRef = ctx;
                    var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => "@");
                    // The pattern is called with (0, 0) and returns "@"; it is passed along with
                    // the centre, 10, '#' and true.
                    __MSTL_CtxRef.circle((int)__MSTL_Paint_X,
                        (int)__MSTL_Paint_Y,
                        10,
                        '#',
                        true,
                        __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(default)(default) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                }

                // A 2×2 mask built from cos(angle). At angle 0, cos = 1 gives {{true, false},
                // {true, true}}, because 1 − cos is 0 only when cos is exactly 1.
                var mask = new bool[,] { { JS.cos(angle) != 0, 1 - JS.cos(angle) != 0 }, { true, JS.cos(angle) != 0 } };

                // Bubble reflection
                ctx.over(
                    (int)((canvas.Item1 / 2) + JS.cos(angle) * 20),
                    (canvas.Item2 / 2) + 19,
                    (int)(bubbleSize),
                    (int)(bubbleSize),
                    false,
                    '.',
                    mask,
                    1);

                // The angle grows on every call; `flag` marks the first sweep.
                angle += waveSpeed;

                // Once π is passed, the angle is set to 2π and `flag` is cleared until the reset
                // below.
                if (flag && angle >= JS.PI)
                {
                    // Jumping to 2π moves cos(angle) from about −1 to 1, so the circle snaps from
                    // x ≈ 39 back to x = 79.
                    angle = JS.PI * 2;
                    flag = false;
                }

                // The limit is 119 / 2 + 20 = 79 with integer division. The second phase climbs
                // from 2π ≈ 6.28 to 79 in steps of π/100, about 2315 calls or 1158 frames, and the
                // circle keeps swinging because cos is periodic.
                if (flag == false && angle > canvas.Item1 / 2 + 20)
                {
                    angle = 0;
                    flag = true;
                }
            }

            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MovingSunHills))
            {
                if (GameEngine.Frame == frame)
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;
                i++;

                DrawFrame();
                DrawFrame();

                ctx.flush(layer, false);
            }
        });

        /// <summary>
        /// Draws three lines fanned from points just above the top edge to a target that drifts
        /// right and cycles vertically.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MovingTargetFull => (Action<ScenePackage>)((pck) =>
        {
            CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
            layer.SetTransparent();
            (int, int) canvas = (119, 58);
            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            var x = 0.0d;
            var y = 0.0d;

            int i = 0;
            bool flag = true;
            var frame = GameEngine.Frame;

            void DrawFrame()
            {
                {
                    var __MSTL_CtxRef = ctx;
                    var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                    for (int y = 0; y < canvas.Item2; y++)
                        for (int x = 0; x < canvas.Item1; x++)
                            __MSTL_CtxRef.schar(x,
                                y,
                                __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                }

                // x = (59 + cos(1)·i)·0.5 ≈ 29.5 + 0.27·i, so x grows by about 0.27 columns per
                // frame with no bound; at i = 100 it is about 56.5.
                x = (canvas.Item1 / 2 + JS.cos(1) * i) * 0.5;
                // % binds before * 0.95, so the offset is ((sin(1)·i) % 20)·0.95. y climbs from 29
                // by about 0.8 rows per frame and drops back to 29 roughly every 24 frames.
                y = canvas.Item2 / 2 + (JS.sin(1) * i) % 20 * 0.95;

                // Three lines start at column 20 on rows −20, −21 and −22 and share one end point.
                // The '-' line is drawn last, so it shows wherever the lines share cells.
                ctx.line(20, -20, x, y, "█");
                ctx.line(20, -21, x, y, "#");
                ctx.line(20, -22, x, y, "-");
            }

            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MovingTargetFull))
            {
                if (GameEngine.Frame == frame)
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;
                i++;

                DrawFrame();

                ctx.flush(layer, false);
            }
        });

        /// <summary>
        /// Slides three dithered 71×71 shapes horizontally across the canvas on cosines of one
        /// angle, each with its own 2×2 dither density.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MovingVees => (Action<ScenePackage>)((pck) =>
                 {
                     CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
                     layer.SetTransparent();
                     (int, int) canvas = (119, 58);
                     var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                     var angle = 0.0;
                     var speed = (double)1;
                     // 2×2 masks with one, two and three true entries out of four: 25%, 50% and
                     // 75% coverage.
                     var dither25 = new bool[,] { { true, false }, { false, false } };
                     var dither50 = new bool[,] { { true, false }, { false, true } };
                     var dither75 = new bool[,] { { true, true }, { true, false } };

                     int i = 0;
                     bool flag = true;
                     var frame = GameEngine.Frame;

                     void DrawFrame()
                     {
                         {
                             var __MSTL_CtxRef = ctx;
                             var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                             for (int y = 0; y < canvas.Item2; y++)
                                 for (int x = 0; x < canvas.Item1; x++)
                                     __MSTL_CtxRef.schar(x,
                                         y,
                                         __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                         }

                         // With speed 1, angle = 2π·(1 − (i % 100)/100). It counts down from 2π to
                         // 0.02π over 100 frames, then jumps back to 2π; i = 25 gives 1.5π.
                         angle = JS.PI * 2 * (1 - i % (100 / speed) / ((double)100 / speed));

                         {
                             var __MSTL_CtxRef = ctx;
                             var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => "█");
                             // The first argument is 60 + cos(angle + π)·59.5·1.9 = 60 −
                             // 113.05·cos(angle), which ranges from about −53 to 173 over a cycle.
                             // Size is (int)(59.5·1.2) = 71 both ways. The mask is read as [k % 2,
                             // j % 2].
                             __MSTL_CtxRef.sharm((int)(60 + JS.cos(angle + JS.PI) * ((double)canvas.Item1 / 2) * 1.9),
                                 0,
                                 (int)((double)canvas.Item1 / 2 * 1.2),
                                 (int)((double)canvas.Item1 / 2 * 1.2),
                                 (Func<int, Func<int, bool>>)(j => k => dither75[(k) % 2, (j) % 2]),
                                 default,
                                 default,
                                 __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(default)(default) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                         }
                         {
                             var __MSTL_CtxRef = ctx;
                             var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => "█");
                             // The 50% shape uses cos(angle), so its first argument mirrors the
                             // first shape's about column 60.
                             __MSTL_CtxRef.sharm((int)(60 + JS.cos(angle) * ((double)canvas.Item1 / 2) * 1.9),
                                 0,
                                 (int)((double)canvas.Item1 / 2 * 1.2),
                                 (int)((double)canvas.Item1 / 2 * 1.2),
                                 (Func<int, Func<int, bool>>)(j => k => dither50[(k) % 2, (j) % 2]),
                                 default,
                                 default,
                                 __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(default)(default) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                         }
                         {
                             var __MSTL_CtxRef = ctx;
                             var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => "█");
                             // cos(angle + 3π) equals cos(angle + π), so this 25% shape gets the
                             // same first argument as the 75% shape and is drawn after it.
                             __MSTL_CtxRef.sharm((int)(60 + JS.cos(angle + JS.PI * 3) * ((double)canvas.Item1 / 2) * 1.9),
                                 0,
                                 (int)((double)canvas.Item1 / 2 * 1.2),
                                 (int)((double)canvas.Item1 / 2 * 1.2),
                                 (Func<int, Func<int, bool>>)(j => k => dither25[(k) % 2, (j) % 2]),
                                 default,
                                 default,
                                 __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(default)(default) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                         }
                     }

                     while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MovingVees))
                     {
                         if (GameEngine.Frame == frame)
                         {
                             System.Threading.Thread.Sleep(15);
                             continue;
                         }
                         frame = GameEngine.Frame;
                         i++;

                         DrawFrame();

                         ctx.flush(layer, false);
                     }
                 });

        /// <summary>
        /// Fifty points made by CreatePoint at random positions drift in a common direction with
        /// small random jitter. Each is drawn as a random symbol from "@#$%*+=".
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MovingVortex => (Action<ScenePackage>)((pck) =>
        {
            CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
            layer.SetTransparent();
            (int, int) canvas = (119, 58);
            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            var frameNumber = 0.05;
            var angle = 0.0;
            var points = JS.Array();
            for (int n = 0; n < 50; n++)
                points.push(CreatePoint(JS.random() * canvas.Item1, JS.random() * canvas.Item2));


            int i = 0;
            bool flag = true;
            var frame = GameEngine.Frame;

            void DrawFrame()
            {
                {
                    var __MSTL_CtxRef = ctx;
                    var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                    for (int y = 0; y < canvas.Item2; y++)
                        for (int x = 0; x < canvas.Item1; x++)
                            __MSTL_CtxRef.schar(x,
                                y,
                                __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                }

                // frameNumber is only read here, so angle is the same on every call: 0.05 +
                // sin(0.05)/2 ≈ 0.075 radians.
                angle = frameNumber + JS.sin(frameNumber) / 2;

                foreach (dynamic point in points)
                {
                    // Each frame a point moves about 0.299 plus [0, 0.05) right and 0.022 plus [0,
                    // 0.05) down (cos 0.075·0.3 and sin 0.075·0.3). Stored positions grow without
                    // bound and are folded only when drawn.
                    point.x = (double)point.x + JS.random() / 20 + JS.cos(angle) * 0.3;
                    point.y = (double)point.y + JS.random() / 20 + JS.sin(angle) * 0.3;
                }

                // Seven one-character strings, rebuilt on every call.
                var symbols = "@#$%*+=".ToCharArray().Select(x => x.ToString()).ToArray();

                for (int i1 = 0; i1 < points.length; i1++)
                {
                    // Positions fold with % (width + 20) and % (height + 20): 139 and 78 if
                    // ctx.canvas matches the constructor size. A point therefore spends part of
                    // each lap outside the 119×58 grid.
                    double __MSTL_Paint_X = (double)(((dynamic)points)[i1].x % (ctx.canvas.Item1 + 20));
                    double __MSTL_Paint_Y = (double)(((dynamic)points)[i1].y % (ctx.canvas.Item2 + 20));
                    // (int)(random·7) is already 0–6, so the round leaves it unchanged and every
                    // index is in range.
                    string __MSTL_Paint_Char = symbols[(int)JS.round((int)(JS.random() * symbols.Length))];
                    {
                        var __MSTL_CtxRef = ctx;
                        var __MSTL_Char = (object)__MSTL_Paint_Char;
                        __MSTL_CtxRef.schar((int)__MSTL_Paint_X,
                            (int)__MSTL_Paint_Y,
                            __MSTL_Char is Func<int, Func<int, string>> a1 ? a1((int)__MSTL_Paint_Y)((int)__MSTL_Paint_X) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                    }
                }
            }

            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MovingVortex))
            {
                if (GameEngine.Frame == frame)
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;
                i++;

                DrawFrame();

                ctx.flush(layer, false);
            }
        });

        /// <summary>
        /// Draws ten circles spread across the canvas whose heights follow a shared sine of the
        /// frame counter. A random speed term is redrawn every 666 frames.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_MultiParticleSines => (Action<ScenePackage>)((pck) =>
        {
            CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
            layer.SetTransparent();
            (int, int) canvas = (119, 58);
            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            const int RESOLUTION = 119;
            // HEIGHT sets the sine period: π·i/58 completes a full cycle every 116 frames.
            const int HEIGHT = 58;

            int waveCount = 10;
            var wavyOffset = 0.0d;
            var waveSpeed = 1.0d;

            int waveSpeedFrame = 0;
            int TARGET_WAVE_SPEED_CHANGE_FRAME = 666;
            int i = 0;

            bool flag = true;
            var frame = GameEngine.Frame;

            void DrawFrame()
            {
                {
                    var __MSTL_CtxRef = ctx;
                    // Clear pass: the lambda ignores both arguments and returns a space for every
                    // cell.
                    var __MSTL_Char = (object)(Func<int, Func<int, string>>)(wavyOffset => i => " ");
                    for (int __mstl_i = 0; __mstl_i < canvas.Item2; __mstl_i++)
                        for (int __mstl_j = 0; __mstl_j < canvas.Item1; __mstl_j++)
                            __MSTL_CtxRef.schar(__mstl_j,
                                __mstl_i,
                                __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(__mstl_i)(__mstl_j) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                }

                for (int j = 0; j < 10; j++)
                {
                    // 119 / 9 is 13 with integer division, so x = 13·j + 1 gives columns 1, 14, …,
                    // 118.
                    var x = (double)((canvas.Item1 / (waveCount - 1) * j) + 1);

                    // The amplitude shrinks with j as 10 − (50/119)·j, from 10 for the first
                    // circle to about 6.2 for the last, around row 30.
                    var y = JS.sin(JS.PI * i / HEIGHT + waveSpeed) * (10 - ((double)50 / canvas.Item1 * j)) + 30;

                    // distance = 35·waveSpeed + wavyOffset. It is 35 with the initial waveSpeed 1
                    // and wavyOffset 0, and it is the same for all ten circles in one call.
                    var distance = (((double)350 / waveCount) * waveSpeed) + wavyOffset;

                    // offset = π·distance/58 picks the glyph: "o" when sin(offset) > 0, else ".".
                    // For distance 35, offset ≈ 1.90 and its sine ≈ 0.95, giving "o".
                    var offset = (JS.PI * distance) / HEIGHT;

                    {
                        var __MSTL_CtxRef = ctx;
                        var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => ((0.5 + JS.sin(offset) * 0.5) > 0.5) ? "o" : ".");
                        // The row adds 29 / (2 − 2·sin(distance)) to y. For distance 35, sin(35) ≈
                        // −0.43, so the shift is 29 / 2.86 ≈ 10.1.
                        __MSTL_CtxRef.circleov((int)(x),
                            (int)(y + ((double)canvas.Item2 / 2) / (2 + (-2 * JS.sin(distance)))),
                            10,
                            default,
                            true,
                            '+',
                            __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(default)(default) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                    }
                }


                // wavyOffset grows 0.01 per frame, slowly changing distance and with it both the
                // glyph and the row shift.
                wavyOffset += 0.01;
            }

            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_MultiParticleSines))
            {
                if (GameEngine.Frame == frame)
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                frame = GameEngine.Frame;
                i++;
                // waveSpeedFrame counts frames since the last speed change.
                waveSpeedFrame++;

                // When the counter reaches 666, the speed is redrawn from [2, 7) and the counter
                // restarts. The first change lands on frame 666 and each later one 666 frames
                // after the previous.
                if (!(waveSpeedFrame < TARGET_WAVE_SPEED_CHANGE_FRAME))
                {
                    waveSpeed = JS.random() * 5 + 2;
                    waveSpeedFrame = 0;
                }

                DrawFrame();

                ctx.flush(layer, false);
            }
        });

        /// <summary>
        /// Shades cells with one of four block glyphs chosen from a per-cell interference value
        /// that drifts as frameNumber rises by 0.05 per frame.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_NegativeCancerSmoke => (Action<ScenePackage>)((pck) =>
        {
            CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
            layer.SetTransparent();
            (int, int) canvas = (119, 58);
            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            var frameNumber = 0.0d;

            int i = 0;
            bool flag = true;
            var frame = GameEngine.Frame;

            void DrawFrame()
            {
                {
                    var __MSTL_CtxRef = ctx;
                    var __MSTL_Char = (object)(Func<int, Func<int, string>>)(y => x => " ");
                    for (int y = 0; y < canvas.Item2; y++)
                        for (int x = 0; x < canvas.Item1; x++)
                            __MSTL_CtxRef.schar(x,
                                y,
                                __MSTL_Char is Func<int, Func<int, string>> a1 ? a1(y)(x) : __MSTL_Char is string s1 ? s1 : __MSTL_Char?.ToString() ?? " ");
                }

                for (int j = 0; j < canvas.Item1; j++)
                {
                    for (int k = 0; k < canvas.Item2; k++)
                    {
                        // oo mixes sin(cos(j)) and cos(k), scaled by 10 and offset by frameNumber.
                        // It is the divisor inside bb, so cells where oo is near 0 feed very large
                        // arguments to the sines.
                        var oo = (JS.sin(JS.cos(j)) + JS.cos(k)) * 10 + frameNumber;
                        var bb = JS.sin(j / oo * 10) + JS.sin(k / oo * 10 + 10) * 10;

                        // The four tests run in order and each later match replaces the earlier
                        // glyph, so a cell ends with the last test it passes. C#'s % keeps the
                        // sign of bb and returns a magnitude below the divisor's: 0.37 % −0.2 =
                        // 0.17, which fails the c1 test (< 0.1).
                        var c0 = JS.abs(bb % (-0.1)) < 0.15;
                        // These writes use the canvas indexer as ctx[row][column] rather than
                        // schar.
                        if (c0) ctx[k][j] = "█";

                        var c1 = JS.abs(bb % (-0.2)) < 0.1;
                        if (c1) ctx[k][j] = "▓";

                        var c2 = JS.abs(bb % (-0.5)) < 0.4;
                        if (c2) ctx[k][j] = "▒";

                        var c3 = JS.abs(bb % (-1)) < 1;
                        if (c3) ctx[k][j] = "░";
                    }
                }

                // frameNumber is the only state carried between calls; i is counted by the loop
                // but not read here.
                frameNumber += 0.05;
            }

            while (ActionFactory.CurrentBackground == nameof(BG_JsPort_FIELD_NegativeCancerSmoke))
            {
                if (GameEngine.Frame == frame)
                {
                    // This loop sleeps 16 ms rather than 15 while waiting for the next engine
                    // frame.
                    System.Threading.Thread.Sleep(16);
                    continue;
                }
                frame = GameEngine.Frame;
                i++;

                DrawFrame();

                ctx.flush(layer, false);
            }
        });
    }
}
