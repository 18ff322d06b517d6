/*
 * Defines eight console-style background animations as Action<ScenePackage> properties, each
 * drawing white or red circles on its own 119 by 58 Canvas. Every action adds a transparent
 * CharLayer to the package's raster and sets up its particles or phase values in locals captured
 * by the lambda. It then loops, polling GameEngine.Frame and sleeping 15 ms until the frame number
 * changes. On each new frame it runs a local update function one to three times and flushes the
 * canvas into the layer. The action blocks its calling thread until
 * ActionFactory.CurrentBackground stops equalling the exact name string in its while condition.
 */
using System;
using System.Threading;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using JsMath = StepBack.Helpers.JS;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// Drifts 120 points rightward with a random vertical drift; x runs 0 to 119 inclusive
        /// because the loop uses &lt;=, so one line starts on every column plus the right edge.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_NoisyWhiteWaves => (pck) =>
        {
            var RasterLayer = pck.Raster.AddNewLayer<CharLayer>();
            RasterLayer.SetTransparent();
            int canvasWidth = 119;
            int canvasHeight = 58;
            var canvas = (canvasWidth, canvasHeight);
            var ctx = new Canvas(canvasWidth, canvasHeight, "black");
            var wavyLines = new JsArray<dynamic>();

            for (int i = 0; i <= canvas.Item1; i++)
            {
                var line = JS.Object();
                line.x = i;
                // Each line starts at a random height in [0, 58); speedX falls in [0, 1) and
                // speedY in [-1, 1), so lines never move left but may rise or fall.
                line.y = JS.random() * (canvas.Item2 * 1);
                line.speedX = JS.random() * 1;
                line.speedY = JS.random() * 2 - 1;  // Nuevo: Asignar una velocidad aleatoria en Y
                wavyLines.push(line);
            }

            int time = 0;
            bool alive = true;
            long CurrentFrame = GameEngine.Frame;

            // The loop continues only while CurrentBackground holds exactly this string, so the
            // string and whatever assigns CurrentBackground must agree or the animation either
            // never starts or never stops.
            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_NoisyWhiteWaves")
            {
                // Sleeping rather than spinning keeps the thread idle until the engine advances,
                // giving at most one pass of the body per engine frame.
                if (GameEngine.Frame == CurrentFrame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                CurrentFrame = GameEngine.Frame;

                time++;

                void ____function_update()
                {
                    for (int i = 0; i < wavyLines.length; i++)
                    {
                        var line = wavyLines[i];

                        line.x += line.speedX;
                        line.y += line.speedY;  // Nuevo: Cambiar la posición en Y de la línea

                        // Wrapping happens after the move, so a line at x = 118.7 with speedX 0.5
                        // reaches 119.2, exceeds 119 and restarts at 0; y wraps both ways between
                        // 0 and 58.
                        if (line.x > canvas.Item1) line.x = 0;
                        if (line.y > canvas.Item2) line.y = 0;  // Nuevo: Controlar los límites en Y
                        if (line.y < 0) line.y = canvas.Item2;

                        ctx.strokeCircle(line.x, line.y, 1, "white");
                    }
                };

                // Two calls per frame advance every line two steps and stroke it twice before the
                // single flush.
                ____function_update();
                ____function_update();

                ctx.flush(RasterLayer, false);
            }
        };

        /// <summary>
        /// Orbits one circle of radius 2 around a fixed marker at the middle of the canvas, at a
        /// distance of 10.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ParticleColumnCenter => (pck) =>
        {
            var RasterLayer = pck.Raster.AddNewLayer<CharLayer>();
            RasterLayer.SetTransparent();
            int canvasWidth = 119;
            int canvasHeight = 58;
            var canvas = (canvasWidth, canvasHeight);
            var ctx = new Canvas(canvasWidth, canvasHeight, "black");
            double radius = 10;
            double angle = 0;
            double speed = 1;

            double uaa;
            int time = 1;
            int frame = 1;
            int time2 = 0;
            bool alive = true;
            long CurrentFrame = GameEngine.Frame;

            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ParticleColumnCenter")
            {
                if (GameEngine.Frame == CurrentFrame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                CurrentFrame = GameEngine.Frame;

                time2++;

                void ____function_update()
                {

                    // This is the only animation in the file that calls ctx.reset, and it does so
                    // before each of the three update calls that precede one flush.
                    ctx.reset();
                    // The centre comes from ctx.canvas rather than the local tuple, so it follows
                    // the Canvas's own reported size.
                    var center = new
                    {
                        x = ctx.canvas.width / 2,
                        y = ctx.canvas.height / 2
                    };
                    ctx.strokeCircle(center.x, center.y, 3, "red");
                    ctx.strokeCircle(center.x, center.y, 2, "red");
                    ctx.strokeCircle(center.x, center.y, 3, "white");
                    var pos = new
                    {
                        x = center.x + Math.Cos(angle) * radius,
                        y = center.y + Math.Sin(angle) * radius
                    };

                    ctx.strokeCircle(pos.x, pos.y, 2);
                    // With three updates per frame the angle grows 0.3 radians per frame, so one
                    // full orbit of 2π takes about 21 frames.
                    angle += 0.1;
                };

                ____function_update();
                ____function_update();
                ____function_update();
                ctx.flush(RasterLayer, false);
            }
        };

        /// <summary>
        /// Rains 100 points downward with a slight sideways drift.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ParticleColumnsShower => (pck) =>
        {
            var RasterLayer = pck.Raster.AddNewLayer<CharLayer>();
            RasterLayer.SetTransparent();
            int canvasWidth = 119;
            int canvasHeight = 58;
            var canvas = (canvasWidth, canvasHeight);
            var ctx = new Canvas(canvasWidth, canvasHeight, "black");
            var points = JS.Array();

            for (int i = 0; i < 100; i++)
            {
                var point = JS.Object();
                point.x = JS.random() * canvas.Item1;
                point.y = JS.random() * canvas.Item2;
                // vx lies in [-0.5, 0.5) and vy in [0, 2); because vy is never negative, only the
                // bottom edge needs a wrap for y.
                point.vx = JS.random() - 0.5;
                point.vy = JS.random() * 2;
                points.push(point);
            }

            int time = 0;
            bool alive = true;
            long CurrentFrame = GameEngine.Frame;

            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ParticleColumnsShower")
            {
                if (GameEngine.Frame == CurrentFrame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                CurrentFrame = GameEngine.Frame;

                time++;

                void ____function_update()
                {

                    for (int i = 0; i < points.length; i++)
                    {
                        var p = points[i];

                        p.x += p.vx;
                        p.y += p.vy;

                        if (p.x > canvas.Item1) p.x = 0;  // Si la partícula sale por la derecha, regresar a la izquierda
                        if (p.y > canvas.Item2) p.y = 0;  // Si la partícula sale por abajo, regresar arriba

                        // Siempre dibujamos la partícula en un tono de blanco para el fondo.
                        ctx.strokeCircle(p.x, p.y, 1, "white");
                    }
                };

                ____function_update();
                ____function_update();
                ctx.flush(RasterLayer, false);
            }
        };

        /// <summary>
        /// Draws one sine wave across the left part of the canvas and slides its phase each update.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ParticleDepthWaver => (pck) =>
        {
            var RasterLayer = pck.Raster.AddNewLayer<CharLayer>();
            RasterLayer.SetTransparent();
            int canvasWidth = 119;
            int canvasHeight = 58;
            var canvas = (canvasWidth, canvasHeight);
            var ctx = new Canvas(canvasWidth, canvasHeight, "black");
            double offset = 0;

            int time = 0;
            bool alive = true;
            long CurrentFrame = GameEngine.Frame;

            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ParticleDepthWaver")
            {
                if (GameEngine.Frame == CurrentFrame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                CurrentFrame = GameEngine.Frame;

                time++;

                void ____function_update()
                {

                    double width = canvas.Item1;
                    double height = canvas.Item2;

                    // (119 / 2) + 10 is 69.5, truncated to 69, so points are drawn at x = 2
                    // through 70.
                    int iterations = (int)((width / 2) + 10);

                    for (int i = 0; i < iterations; i++)
                    {
                        // Dividing by 10.0 keeps the phase step fractional; the vertical centre is
                        // 29 and the sine scale of 10 keeps y between 19 and 39.
                        double y = (height / 2) - JsMath.sin(offset + (i / 10.0)) * 10; // Desplazado a la izquierda en movimiento

                        ctx.strokeCircle(i + 2, y, 2, "white");
                    }

                    // Two updates per frame move the phase 0.1 per frame, so at a fixed column the
                    // sine argument completes a cycle in about 63 frames.
                    offset += 0.05;
                };

                ____function_update();
                ____function_update();
                ctx.flush(RasterLayer, false);
            }
        };

        /// <summary>
        /// Traces two red circles around the centre on independent cosine and sine phases over a
        /// translucent black fill.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ParticleDesintegrate => (pck) =>
        {
            var RasterLayer = pck.Raster.AddNewLayer<CharLayer>();
            RasterLayer.SetTransparent();
            int canvasWidth = 119;
            int canvasHeight = 58;
            var canvas = (canvasWidth, canvasHeight);
            var ctx = new Canvas(canvasWidth, canvasHeight, "black");
            double alpha = 0;
            double beta = 0;
            double gamma = 0;
            double delta = 0;

            int time = 0;
            bool alive = true;
            long CurrentFrame = GameEngine.Frame;

            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ParticleDesintegrate")
            {
                if (GameEngine.Frame == CurrentFrame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                CurrentFrame = GameEngine.Frame;

                time++;

                void ____function_update()
                {

                    // A fill of black at 0.1 alpha is applied over the whole canvas before each
                    // pair of circles is drawn.
                    ctx.fillRect(0, 0, canvas.Item1, canvas.Item2, "rgba(0, 0, 0, 0.1)");

                    // x follows cos(alpha) and y follows sin(beta), each scaled by 10 around the
                    // centre; alpha grows 0.03 and beta 0.1 per update, a 3 to 10 ratio that
                    // traces a looping figure rather than a circle.
                    var x = (ctx.canvas.width / 2) + JsMath.cos(alpha) * 10;
                    var y = (ctx.canvas.height / 2) + JsMath.sin(beta) * 10;

                    ctx.strokeCircle(x, y, 2, "red");
                    alpha += 0.03;
                    beta += 0.1;

                    // The second circle is computed after the increments, so it sits exactly one
                    // update step ahead of the first.
                    var x2 = (ctx.canvas.width / 2) + JsMath.cos(alpha) * 10;
                    var y2 = (ctx.canvas.height / 2) + JsMath.sin(beta) * 10;

                    ctx.strokeCircle(x2, y2, 2, "red");

                    gamma += 0.05;
                    delta += 0.05;

                };

                ____function_update();
                ctx.flush(RasterLayer, false);
            }
        };

        /// <summary>
        /// Moves 200 particles in straight lines with a constant diagonal bias, wrapping on all
        /// four edges and colouring each by its horizontal direction.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ParticleFireWaves => (pck) =>
        {
            var RasterLayer = pck.Raster.AddNewLayer<CharLayer>();
            RasterLayer.SetTransparent();
            int canvasWidth = 119;
            int canvasHeight = 58;
            var canvas = (canvasWidth, canvasHeight);
            var ctx = new Canvas(canvasWidth, canvasHeight, "black");
            var particles = JS.Array();
            double speedX = 0.05;

            void ____function_setup()
            {
                for (int i = 0; i < 200; i++)
                {
                    // Particles are JS.Object instances here. The update below writes
                    // to p.x and p.y, so the position fields must be writable at run time.
                    var particle = JS.Object();
                    particle.x = JsMath.random() * canvas.Item1;
                    particle.y = JsMath.random() * canvas.Item2;
                    // Both velocity components lie in [-1, 1).
                    particle.vx = (JsMath.random() - 0.5) * 2;
                    particle.vy = (JsMath.random() - 0.5) * 2;  // Adicionando componente vertical à velocidade
                    particles.push(particle);
                }
            };

            ____function_setup();

            int time = 0;
            bool alive = true;
            long CurrentFrame = GameEngine.Frame;

            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ParticleFireWaves")
            {
                if (GameEngine.Frame == CurrentFrame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                CurrentFrame = GameEngine.Frame;

                time++;

                void ____function_update()
                {

                    for (int i = 0; i < particles.length; i++)
                    {
                        var p = particles[i];

                        // The shared speedX of 0.05 pushes every particle right and up, and the
                        // halving slows the result; for vx = 0.4 the particle moves (0.4 + 0.05) /
                        // 2 = 0.225 per frame.
                        p.x += (p.vx + speedX) / 2;
                        p.y += (p.vy - speedX) / 2;  // Atualiza a posição vertical

                        // The casts turn the dynamic fields into doubles before the comparisons
                        // against the integer canvas size.
                        if (((double)p.x) > canvas.Item1) p.x = 0;
                        if (((double)p.x) < 0) p.x = canvas.Item1;
                        if (((double)p.y) > canvas.Item2) p.y = 0;
                        if (((double)p.y) < 0) p.y = canvas.Item2;

                        // vx is set once in setup and never changes, so each particle keeps one
                        // colour for its whole life: red if it drifts right, white otherwise.
                        var color = (((double)p.vx) > 0) ? "red" : "white";
                        ctx.strokeCircle(p.x, p.y, 2, color);
                    }
                };

                ____function_update();
                ctx.flush(RasterLayer, false);
            }
        };

        /// <summary>
        /// Draws a small horizontal sine wave near row 20 that scrolls sideways and blinks on and
        /// off.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ParticleVortex => (pck) =>
        {
            var RasterLayer = pck.Raster.AddNewLayer<CharLayer>();
            RasterLayer.SetTransparent();
            int canvasWidth = 119;
            int canvasHeight = 58;
            var canvas = (canvasWidth, canvasHeight);
            var ctx = new Canvas(canvasWidth, canvasHeight, "black");
            var pixels = JS.Array();

            dynamic ____function_pixel(int x, int y)
            {
                return 0;
            }

            // The nested loops push one entry per cell, 119 × 58 = 6902 in all, each the 0
            // returned by ____function_pixel.
            for (int i = 0; i < canvas.Item1; i++)
            {
                for (int j = 0; j < canvas.Item2; j++)
                {
                    pixels.push(____function_pixel(i, j));
                }
            }
            int animationFrame = 0;
            double waveSpeed = 0.1;
            int waveHeight = 2;
            int waveOffset = 0;

            int time = 0;
            bool alive = true;
            long CurrentFrame = GameEngine.Frame;

            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ParticleVortex")
            {
                if (GameEngine.Frame == CurrentFrame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                CurrentFrame = GameEngine.Frame;

                time++;

                void ____function_update()
                {

                    for (int x = 0; x < canvas.Item1; x++)
                    {
                        // sin times 2 lies in [-2, 2] and the int cast truncates toward zero, so
                        // waveY stays within 18 to 22; at x = 0 with waveOffset 0 it is exactly
                        // 20.
                        int waveY = (int)(Math.Sin((x + waveOffset) * waveSpeed) * waveHeight) + 20;

                        // Strokes happen only while animationFrame mod 30 is below 15, that is,
                        // for the first 15 of every 30 frames.
                        if (animationFrame % 30 < 15)
                        {
                            ctx.strokeCircle(x, waveY, 1, "white");
                        }
                    }

                    // Both counters advance even on frames when nothing is drawn; raising
                    // waveOffset by one shifts the pattern one column left per frame.
                    animationFrame++;
                    waveOffset++;
                };

                ____function_update();
                ctx.flush(RasterLayer, false);
            }
        };

        /// <summary>
        /// Fills the canvas with one particle per cell and lets random particles slide down their
        /// column, wrap to the top and stop.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_ParticleWave => (pck) =>
        {
            var RasterLayer = pck.Raster.AddNewLayer<CharLayer>();
            RasterLayer.SetTransparent();
            int canvasWidth = 119;
            int canvasHeight = 58;
            var canvas = (canvasWidth, canvasHeight);
            var ctx = new Canvas(canvasWidth, canvasHeight, "black");
            var pixels = new JsArray<dynamic>();

            for (int x = 0; x < canvas.Item1; x++)
            {
                // pixels is indexed [x][y], column first, matching the x-outer loop in update.
                pixels.Add(new JsArray<object>());
                for (int y = 0; y < canvas.Item2; y++)
                {
                    var particle = JS.Object();
                    particle.x = x;
                    particle.y = y;
                    particle.moving = false;
                    particle.speed = JS.random() * 0.1;
                    pixels[x].Add(particle);
                }
            }

            double time = 0;

            int time2 = 0;
            bool alive = true;
            long CurrentFrame = GameEngine.Frame;

            while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ParticleWave")
            {
                if (GameEngine.Frame == CurrentFrame)
                {
                    Thread.Sleep(15);
                    continue;
                }
                CurrentFrame = GameEngine.Frame;

                time2++;

                void ____function_update()
                {

                    for (int x = 0; x < canvas.Item1; x++)
                    {
                        for (int y = 0; y < canvas.Item2; y++)
                        {
                            var particle = pixels[x][y];

                            // Each resting particle has a 0.3 % chance per frame to start, so
                            // across 6902 cells about 21 begin falling each frame.
                            if (!particle.moving && JsMath.random() < 0.003)
                            {
                                particle.moving = true;
                                particle.speed = JsMath.random() * 0.1;
                            }

                            if (particle.moving)
                            {
                                // Speed is below 0.1 cells per frame, so a particle starting at
                                // row 0 needs more than 580 frames to pass row 58.
                                particle.y += particle.speed;
                                if (particle.y > canvas.Item2)
                                {
                                    // Reaching the bottom returns the particle to row 0 and stops
                                    // it there; it waits for another random start, and its x never
                                    // changes.
                                    particle.y = 0;
                                    particle.moving = false;
                                }
                            }
                            // Every particle is stroked each frame whether or not it moves, so all
                            // 6902 cells are drawn every pass.
                            ctx.strokeCircle(particle.x, particle.y, 1, "white");

                        }
                    }
                    time++;
                };

                ____function_update();
                ctx.flush(RasterLayer, false);
            }
        };
    }
}
