using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using static StepBack.ActionFactories.ActionFactory;
namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    public Action<ScenePackage> BG_JsPort_SCROLL_MeltedForms
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            string BLACK = "Black";
            string WHITE = "White";

            double angle = 0;

            int frameCount = 0;
            bool first = true;
            long prevFrame = GameEngine.Frame;
            // The loop runs until another background is chosen. It checks the name every time, so
            // switching CurrentBackground stops the loop at the next check, and this layer is then
            // left with its last frame.
            while (CurrentBackground == "BG_JsPort_SCROLL_MeltedForms")
            {
                // This waits for the engine frame counter to change, polling every 15 ms, so the
                // loop draws at most once per engine frame no matter how fast the thread runs.
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                MeltedForms(ref ctx, ref angle, BLACK, WHITE);

                ctx.flush(PlotLayer);
            }

        };
    }
    public Action<ScenePackage> BG_JsPort_SCROLL_MovingFireUpDown
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            double waveSpeed = 0.5;        // Швидкість русу луча
            double waveHeight = 10;       // Висота луча (максимальна амплітуда)
            int waveDirection = 1;        // Напрямок руху: 1 — вниз, -1 — вгору
            double waveOffset = 0;        // Поточний зсув (зміщення)



            int frameCount = 0;
            bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_MovingFireUpDown")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                // Малюємо кожний промінь 
                RandomFireLine(ref ctx);
                // There are three calls per frame, so three random fire lines are drawn between
                // flushes.
                RandomFireLine(ref ctx);
                RandomFireLine(ref ctx);



                ctx.flush(PlotLayer);
            }
        };
    }
    public Action<ScenePackage> BG_JsPort_SCROLL_ParticleRaceUp
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            var wavePoints = JS.Array();
            // The count scales with the canvas width: 119 / 2 gives 59 points under integer
            // division.
            for (int i = 0; i < canvas.Item1 / 2; i++)
            {
                wavePoints.push(WavePoint(ref canvas));
            }

            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_ParticleRaceUp")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                // ---- Анімовані хвилі з іншого кінця ----
                ParticleRace(ref ctx, wavePoints);

                ctx.flush(PlotLayer);
            }
        };
    }
    public Action<ScenePackage> BG_JsPort_SCROLL_ParticleWavesAndPlatforms
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            double waveHeight = 10;     // амплітуда хвилі
            double offset = 0;      // зсув фази

            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_ParticleWavesAndPlatforms")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                WavesAndPlatforms(ref ctx, waveHeight, ref offset);

                ctx.flush(PlotLayer);
            }

        };
    }

    public Action<ScenePackage> BG_JsPort_SCROLL_ScrollingRibs
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            double xOff = 0;  // Горизонтальний зсув для анімації
            double yOff = 0;  // Вертикальний зсув для анімації

            double amp = 5;   // Амплітуда коливань (наскільки далеко хвиля відхиляється від центру)

            double speedX = 1;     // Швидкість руху по горизонталі
            double speedY = 0.05;     // Швидкість руху по вертикалі

            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_ScrollingRibs")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                ScrollingRibs(ref ctx, ref xOff, ref yOff, amp, speedX, speedY);

                ctx.flush(PlotLayer);
            }

        };
    }

    public Action<ScenePackage> BG_JsPort_SCROLL_ScrollingStaticSync
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            int offset = 0; // зсув, щоб хвилі рухались
            JsArray<object> wave = new JsArray<object>();

            // Генеруємо синхронні хвилі по горизонталі
            for (int x = 0; x < canvas.Item1; x++)
            {
                wave.Add(new JsArray<object>());

                for (int y = 0; y < canvas.Item2; y++)
                {
                    ((dynamic)wave[x]).Add(JS.random() * 2 - 1);
                }
            }

            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_ScrollingStaticSync")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                StaticSync(ref ctx, ref offset, wave);

                ctx.flush(PlotLayer);
            }

        };
    }

    public Action<ScenePackage> BG_JsPort_SCROLL_SharpSpikes
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            double wavePhase = 0;           // Фаза хвилі, яка рухається

            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_SharpSpikes")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                // The phase advances only on even frame counts, so the spikes move at half the
                // engine frame rate. The check runs before frameCount++, which means the first
                // real frame does advance the phase.
                if (frameCount % 2 == 0) wavePhase = progressWavePhaseHorizont(wavePhase);
                frameCount++;

                SharpSpikes(ref ctx, wavePhase);

                ctx.flush(PlotLayer);
            }

        };
    }

    public Action<ScenePackage> BG_JsPort_SCROLL_SlowWavesDiagonal
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            double waveSpeed = 0.05;     // швидкість хвилі
            double offset = 0;           // зміщення для анімації

            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_SlowWavesDiagonal")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                StatisticalWaveFlat(ref ctx);


                ctx.flush(PlotLayer);
            }

        };
    }

    public Action<ScenePackage> BG_JsPort_SCROLL_SmokeTrail
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");


            double speed = 0.01;     // швидкість хвилі
            double dx1 = 0, dy1 = -5;   // Перше джерело диму (зміщення по x та y)
            double dx2 = 10, dy2 = 3;   // Друге джерело диму
            double dx3 = -8, dy3 = 4;   // Третє джерело диму
            double dx4 = 6, dy4 = -7;   // Четверте джерело диму
            double waveOffset = 0;      // Зміщення сінусоїди для плавності

            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_SmokeTrail")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                // Two calls per flush make the smoke advance two steps per engine frame.
                SmokeTrail(ref ctx, speed);
                SmokeTrail(ref ctx, speed);

                ctx.flush(PlotLayer);
            }

        };
    }

    public Action<ScenePackage> BG_JsPort_SCROLL_StaticLinesVhold
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            double angle = 0;     // Початковий кут для анімації
            double speed = 1;     // Швидкість обертання

            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_StaticLinesVhold")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                StaticLinesVhold(ref ctx, angle, speed);


                ctx.flush(PlotLayer);
            }

        };
    }

    public Action<ScenePackage> BG_JsPort_SCROLL_ThinLineGraph
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            double x = 0;      // початкова x координата
            double y = 0;      // початкова y координата
            double dx = 1;     // горизонтальна швидкість точки
            double dy = 1;     // вертикальна швидкість точки




            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_ThinLineGraph")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                // The point is stepped twice per engine frame. Its position and speed are kept by
                // ref, so they carry over to the next frame.
                ThinLineGraph(ref ctx, ref x, ref y, ref dx, ref dy);
                ThinLineGraph(ref ctx, ref x, ref y, ref dx, ref dy);



                ctx.flush(PlotLayer);
            }

        };
    }

    public Action<ScenePackage> BG_JsPort_SCROLL_UnderSideFast
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_UnderSideFast")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                UnderSideHorizontalFast(ref ctx);


                ctx.flush(PlotLayer);
            }

        };
    }

    public Action<ScenePackage> BG_JsPort_SCROLL_WavyLinesGoingUp
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            // Параметри рухомих синусоїдальних гвинтиків
            double xOff = 0;  // Горизонтальний зсув для анімації
            double yOff = 0;  // Вертикальний зсув для анімації

            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_WavyLinesGoingUp")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                WavyLinesGoingUp(ref ctx);


                ctx.flush(PlotLayer);
            }

        };
    }

    public Action<ScenePackage> BG_JsPort_SCROLL_WhiteWindowSmoke
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();

            var canvas = (119, 58);

            var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

            double xOff = 0; // зсув по осі X для ефекту "йоганого" диму



            int frameCount = 0;

                bool first = true;
            long prevFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_SCROLL_WhiteWindowSmoke")
            {
                if (GameEngine.Frame == prevFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevFrame = GameEngine.Frame;
                frameCount++;

                WhiteWindowSmoke(ref ctx);


                ctx.flush(PlotLayer);
            }

        };
    }

    public Action<ScenePackage> BG_JsPort_FIELD_ParallaxDepth
    {
        get => (ScenePackage pck) =>
        {
            var PlotLayer = pck.Raster.AddNewLayer<CharLayer>();
            PlotLayer.SetTransparent();


            var cw = 119;
            var ch = 58;

            var canvas = (cw, ch);

            var ctx = new Canvas(cw, ch, "black");

            // -=-=- КОНФІГУРАЦІЯ ДЕЯКИХ ПАРАМЕТРІВ ПЕРЕД ЦИКЛОМ АНІМАДІЇ -=-=-

            var layers = new JsArray<object>();                   // Створюємо порожній масив layers

            layers.push(setMagicCircle());  // push — додаємо перший шар у масив

            layers.push(setCircleParticles());  // Другий шар з іншими параметрами

            layers.push(setGreenLineParticles()); // Третій шар ще повільніший

            layers.push(setSmallStarParticles()); // Четвертий шар найповільніший


            // ✨ ДОДАЄМО PARTICLE EFFECT
            var spatialGrids = new SpatialGrid[Convert.ToInt32(layers.length)];
            for (int i = 0; i < layers.length; i++)
            {
                spatialGrids[i] = new SpatialGrid(20, 3); // 20px cells, 3px max distance
            }

            // ✨ Зберігаємо попередні позиції камери для layer 0
            double prevCamX = 0;
            double prevCamY = 0;

            // Stop movement tracking
            bool hadDashAbility = false;
            bool hasPerformedDash = false; // Track if player has ever dashed
            bool dashStartedInAir = false; // Track if current dash started in air

            // Previous player state tracking
            bool prevPlayerInDash = false;
            double prevPlayerVelocityY = 0;
            double prevPlayerPushY = 0;

            // Track previous frame for copying
            bool prevShouldClear = false;
            char[][] prevFrame = null;

            // Setup runs once before the loop, using the layers and grids already built.
            // DrawCameraParticles then changes the same objects on every frame.
            var setup = new SceneBackground { layers = layers, spatialGrids = spatialGrids, cw = cw, ch = ch };
            UpdateGridCamera(ref setup);
            var parallax = new ParallaxDepthState { ctx = ctx, canvas = canvas, layers = layers, spatialGrids = spatialGrids, cw = cw, ch = ch, prevCamX = prevCamX, prevCamY = prevCamY, hadDashAbility = hadDashAbility, hasPerformedDash = hasPerformedDash, dashStartedInAir = dashStartedInAir, prevPlayerInDash = prevPlayerInDash, prevPlayerVelocityY = prevPlayerVelocityY, prevPlayerPushY = prevPlayerPushY };

            long prevEngineFrame = GameEngine.Frame;
            while (CurrentBackground == "BG_JsPort_FIELD_ParallaxDepth")
            {
                if (GameEngine.Frame == prevEngineFrame) // Маємо обмежувати фрейми бо інакше цей код виконається на багато швидше в головному потоці
                {
                    System.Threading.Thread.Sleep(15);
                    continue;
                }
                prevEngineFrame = GameEngine.Frame;

                DrawCameraParticles(ref parallax);
                prevCamX = parallax.prevCamX; prevCamY = parallax.prevCamY;
                hadDashAbility = parallax.hadDashAbility; hasPerformedDash = parallax.hasPerformedDash; dashStartedInAir = parallax.dashStartedInAir;

                // The player state is read again after DrawCameraParticles, so the clear and trail
                // choices use the values for this frame. Item1 and Item2 are compared with the
                // camera values.
                var playerState = GetRunnerState();
                bool isTeleporting = playerState.inDash;
                double playerPushY = playerState.pushY;
                double playerVelocityY = playerState.velocityY;
                double playerSpeedX = playerState.Item8.velocityX;
                int playerActionState = playerState.Item8.tempNoGravity;

                // ✨ Conditions for full screen clear:
                // 1. PlayerActionState == 0 (player stopped)
                // 2. NOT in teleportation
                // 3. Player is stationary (velocity near 0)
                bool shouldClearScreen = playerActionState <= 0 && !isTeleporting &&
                    JS.abs(playerVelocityY) < 0.01 && JS.abs(playerPushY) < 0.01;

                // The deltas are measured against prevCamX and prevCamY, which DrawCameraParticles
                // updates by ref earlier in the same iteration. Moving this read above that call
                // would compare against last frame's stored values instead.
                double camDeltaX = playerState.Item1 - prevCamX;
                double camDeltaY = playerState.Item2 - prevCamY;
                bool cameraMoved = JS.abs(camDeltaX) > 0.01 || JS.abs(camDeltaY) > 0.01;

                // Check if player is in normal movement
                bool isNormalMovement = playerActionState > 0 && JS.abs(playerSpeedX) > 0.01;

                // A camera move with almost no vertical push (below 0.01) counts as leaving a
                // crystal and forces a clear.
                bool leavesCrystal = cameraMoved && JS.abs(playerPushY) < 0.01;

                // Dash is in air (started in air after previous dash)
                bool dashInAir = hadDashAbility && hasPerformedDash && dashStartedInAir && !shouldClearScreen;

                // If any of these conditions => clear trails, otherwise copy and restore
                bool shouldClear = isTeleporting || leavesCrystal || isNormalMovement || dashInAir;

                // Flush the ctx first
                ctx.flush(PlotLayer, shouldClear);

                // Replays the snapshot only on the first frame after a clearing frame, so trails
                // reappear once and do not stack every frame; each cell is restored with
                // probability 0.5, which leaves a broken, fading copy of the last cleared picture.
                if (prevShouldClear && !shouldClear && prevFrame != null)
                {
                    // Restore last snapshot
                    for (int y = 0; y < prevFrame.Length && y < ch; y++)
                    {
                        for (int x = 0; x < prevFrame[y].Length && x < cw; x++)
                        {
                            // Only overlay 'x' if random condition met
                            if (JS.random() < 0.5)
                            {
                                PlotLayer.WriteChar(prevFrame[y][x], x, y);
                            }
                        }
                    }
                }

                // Capture the actual shouldClear value for next frame detection
                prevShouldClear = shouldClear;

                // Save current frame as a COPY
                if (shouldClear)
                {
                    // The snapshot is taken only on clearing frames, so prevFrame always holds the
                    // last frame drawn before a clear. Each row is copied into a new array, which
                    // keeps later writes to the layer from changing the saved picture.
                    var rast_1 = PlotLayer.GetRaster();
                    prevFrame = new char[rast_1.Length][];
                    for (int y = 0; y < rast_1.Length; y++)
                    {
                        prevFrame[y] = new char[rast_1[y].Length];
                        Array.Copy(rast_1[y], prevFrame[y], rast_1[y].Length);
                    }
                }
            }


        };
    }

    /// <summary>
    /// This switches the cutscene to a new animation. It clears reportedBack, loads the frames from
    /// dynamicAnimationFolder plus "&lt;name&gt;.txt", and resets execCount to 0 so playback starts
    /// at the first frame. maxFrames comes from the frame count, so an empty file gives 0.
    /// </summary>
    private static void SetNewCamera(string animationName, ref EnterTheCage a)
           {
            a.reportedBack = false;

                Camera = NextCamera;
                a.currentExpectedAnimation = animationName;
                a.animationPath = Path.Combine(a.dynamicAnimationFolder, a.currentExpectedAnimation + ".txt");
                a.animationFrames = CutsceneManager.GetFrames(a.animationPath);
                a.maxFrames = a.animationFrames.Count;
                a.execCount = 0;
            }

    /// <summary>
    /// The target is recorded as soon as any neighbour lands on it, before bounds or visited
    /// checks. The path is then read back from the target through the parent links.
    /// </summary>
    private static void ScanPath(MutableCharWatch watch, ref PathSearch a)
        {
            if (watch.p == a.target)
                a.path = watch;
        }

    /// <summary>
    /// This expands one node into its four neighbours, in the order left, right, up, down. Once a
    /// path has been found, later calls do nothing. Each neighbour is checked against the target
    /// before the bounds test, so a target on an edge can still be reached.
    /// </summary>
    private static void FindPath(MutableCharWatch watch, char charCheck, ref PathSearch a)
        {
            if (a.path != null) return;
            List<MutableCharWatch> Watchs = new List<MutableCharWatch>(); ;

            Point currentPos = new Point(watch.p.X - 1, watch.p.Y);
            MutableCharWatch leftwatch = new MutableCharWatch(currentPos, charCheck)
            {
                parent = watch
            };

            ScanPath(leftwatch, ref a);
            if (IsGoodPoint(currentPos,ref  a)) Watchs.Add(leftwatch);

            currentPos = new Point(watch.p.X + 1, watch.p.Y);
            MutableCharWatch rightwatch = new MutableCharWatch(currentPos, charCheck)
            {
                parent = watch
            };
            ScanPath(rightwatch, ref a);
            if (IsGoodPoint(currentPos,ref  a)) Watchs.Add(rightwatch);

            currentPos = new Point(watch.p.X, watch.p.Y - 1);
            MutableCharWatch upperwatch = new MutableCharWatch(currentPos, charCheck)
            {
                parent = watch
            };
            ScanPath(upperwatch, ref a);
            if (IsGoodPoint(currentPos,ref a)) Watchs.Add(upperwatch);

            currentPos = new Point(watch.p.X, watch.p.Y + 1);
            MutableCharWatch bellowwatch = new MutableCharWatch(currentPos, charCheck)
            {
                parent = watch
            };
            ScanPath(bellowwatch, ref a);
            if(IsGoodPoint(currentPos,ref  a)) Watchs.Add(bellowwatch);
            // A neighbour is added to pointWatch here, which marks it as seen; later IsGoodPoint
            // calls then reject it. It is drawn only when skipDraw is false.
            if (Watchs.Count > 0)
            {
                foreach (var canditate in Watchs) {
                a.pointWatch.Add(canditate);
                    if(!a.skipDraw)    a.WorkLayer.WriteChar(canditate.c, canditate.p);   
                }
            }
        }

    /// <summary>
    /// A point is accepted only if it is inside the scene raster and has not already been queued in
    /// pointWatch, which keeps the search from visiting a cell twice.
    /// </summary>
    private static bool IsGoodPoint(Point p,ref  PathSearch a)
    {
        if (!a.pck.Raster.IsInbound(p))
        {
            return false;
        }
        if (PathFinding.ContainsPoint(a.pointWatch, p))
        {
            return false;
        }
        return true;
    }


    // The scroll scenes below get the canvas (and a few values) by ref; what moves without a
    // value of its own takes its phase from the wall clock (bgClock, seconds).

    /// <summary>Blobs that melt downwards from the top, turning with angle.</summary>
    static void MeltedForms(ref Canvas ctx, ref double angle, string black, string white)
    {
        ctx.fillRect(0, 0, ctx.width, ctx.height, black);
        angle += 0.03;
        for (var x = 0; x < ctx.width; x++)
        {
            var drip = (Math.Sin(x / 7.0 + angle) + Math.Sin(x / 3.0 - angle * 1.7) * 0.5 + 1.5) * ctx.height / 4;
            ctx.fillRect(x, 0, 1, drip, white);
        }
    }

    /// <summary>One flickering fire line from the bottom at a random column.</summary>
    static void RandomFireLine(ref Canvas ctx)
    {
        ctx.fillRect(0, 0, ctx.width, ctx.height, "black");
        var x = JS.random() * ctx.width;
        var top = ctx.height / 2 + Math.Sin(bgClock * 2) * ctx.height / 3;
        for (var y = ctx.height - 1; y > top; y--) ctx.drawPixel(x + (JS.random() - 0.5) * 3, y, (byte)(255 * (y - top) / (ctx.height - top)));
    }

    /// <summary>A particle at a random column below the bottom edge, with its own speed.</summary>
    static dynamic WavePoint(ref (int, int) canvas)
    {
        dynamic p = JS.Object();
        p.x = JS.random() * canvas.Item1;
        p.y = canvas.Item2 + JS.random() * canvas.Item2;
        p.speed = JS.random() * 2 + 0.5;
        return p;
    }

    /// <summary>The particles race upwards, swaying, and start again from the bottom.</summary>
    static void ParticleRace(ref Canvas ctx, JsArray<dynamic> wavePoints)
    {
        ctx.fillAll();
        foreach (var p in wavePoints)
        {
            p.y -= p.speed;
            if (p.y < 0) p.y = ctx.height + JS.random() * 10;
            ctx.fillRect(p.x + Math.Sin(p.y / 5.0) * 2, p.y, 1, 3, "white");
        }
    }

    /// <summary>A sine wave of particles over a row of platforms, moving by offset.</summary>
    static void WavesAndPlatforms(ref Canvas ctx, double waveHeight, ref double offset)
    {
        ctx.fillAll();
        offset += 0.1;
        for (var x = 0; x < ctx.width; x++)
        {
            ctx.drawPixel(x, ctx.height / 3 + Math.Sin(x / 8.0 + offset) * waveHeight, (byte)255);
            if ((x + (int)(offset * 5)) % 20 < 12) ctx.drawPixel(x, ctx.height * 3 / 4, (byte)160);
        }
    }

    /// <summary>Rib-like vertical stripes that bend with a sine and scroll by the offsets.</summary>
    static void ScrollingRibs(ref Canvas ctx, ref double xOff, ref double yOff, double amp, double speedX, double speedY)
    {
        ctx.fillAll();
        xOff += speedX; yOff += speedY;
        for (var y = 0; y < ctx.height; y++)
            for (var x = 0; x < ctx.width; x++)
                if ((int)(x + xOff + Math.Sin(y / 6.0 + yOff) * amp + 1000) % 8 < 2) ctx.drawPixel(x, y, (byte)255);
    }

    /// <summary>The noise table scrolled sideways by offset, lit where its value is positive.</summary>
    static void StaticSync(ref Canvas ctx, ref int offset, JsArray<object> wave)
    {
        offset = (offset + 1) % wave.Count;
        for (var x = 0; x < ctx.width; x++)
        {
            dynamic column = wave[(x + offset) % wave.Count];
            for (var y = 0; y < ctx.height; y++) ctx.drawPixel(x, y, column[y] > 0 ? (byte)255 : (byte)0);
        }
    }

    /// <summary>The phase one step further, kept within a full turn.</summary>
    static double progressWavePhaseHorizont(double wavePhase) => (wavePhase + 0.1) % (2 * Math.PI);

    /// <summary>A row of sharp spikes rising from the bottom edge, sliding sideways with the wave phase.</summary>
    static void SharpSpikes(ref Canvas ctx, double wavePhase)
    {
        ctx.fillAll();
        for (var x = 0; x < ctx.width; x++)
        {
            var h = Math.Pow(Math.Abs(Math.Sin(x / 6.0 + wavePhase)), 6) * ctx.height / 2;
            ctx.fillRect(x, ctx.height - h, 1, h, "white");
        }
    }

    /// <summary>A flat band of random heights, like a bar chart of noise.</summary>
    static void StatisticalWaveFlat(ref Canvas ctx)
    {
        ctx.fillAll();
        for (var x = 0; x < ctx.width; x++)
            ctx.fillRect(x, ctx.height / 2 - JS.random() * 4, 1, JS.random() * 8, "white");
    }

    /// <summary>Smoke puffs rising from the bottom at the given speed, fading out as they rise.</summary>
    static void SmokeTrail(ref Canvas ctx, double speed)
    {
        ctx.fillAll();
        var t = bgClock * speed * 100;
        for (var i = 0; i < 30; i++)
        {
            var y = ctx.height - (t + i * 7) % ctx.height;
            ctx.currentDrawingColor = (byte)(255 * y / ctx.height);
            ctx.RAW_arc_fill(ctx.width / 2 + Math.Sin(y / 8.0 + i) * 15, y, 1 + (ctx.height - y) / 15, 0, 2 * Math.PI);
        }
    }

    /// <summary>Static lines that roll like a television losing vertical hold.</summary>
    static void StaticLinesVhold(ref Canvas ctx, double angle, double speed)
    {
        ctx.fillAll();
        var roll = (bgClock * speed * 20 + angle) % ctx.height;
        for (var y = 0; y < ctx.height; y++)
        {
            if (Math.Abs(y - roll) < 3) continue;
            for (var x = 0; x < ctx.width; x++) if (JS.random() < 0.3) ctx.drawPixel(x, y, (byte)(JS.random() * 255));
        }
    }

    /// <summary>A point that bounces around the canvas, tracing a thin line behind it.</summary>
    static void ThinLineGraph(ref Canvas ctx, ref double x, ref double y, ref double dx, ref double dy)
    {
        if (x + dx < 0 || x + dx >= ctx.width) dx = -dx;
        if (y + dy < 0 || y + dy >= ctx.height) dy = -dy;
        ctx.drawLine(x, y, x + dx, y + dy, 1);
        x += dx; y += dy;
    }

    /// <summary>Fast horizontal streaks along the bottom edge.</summary>
    static void UnderSideHorizontalFast(ref Canvas ctx)
    {
        ctx.fillAll();
        var shift = bgClock * 80;
        for (var y = ctx.height * 2 / 3; y < ctx.height; y += 2)
            for (var x = 0; x < ctx.width; x++)
                if ((int)(x + shift * (y % 4 + 1)) % 15 < 6) ctx.drawPixel(x, y, (byte)255);
    }

    /// <summary>Sine lines drifting up the canvas.</summary>
    static void WavyLinesGoingUp(ref Canvas ctx)
    {
        ctx.fillAll();
        var rise = bgClock * 10;
        for (var line = 0; line < ctx.height; line += 8)
            for (var x = 0; x < ctx.width; x++)
                ctx.drawPixel(x, (line - rise % 8 + ctx.height) % ctx.height + Math.Sin(x / 6.0 + line) * 2, (byte)255);
    }

    /// <summary>Soft white smoke in a window, drawn as a crossing of sines.</summary>
    static void WhiteWindowSmoke(ref Canvas ctx)
    {
        var t = bgClock;
        for (var x = 0; x < ctx.width; x++)
            for (var y = 0; y < ctx.height; y++)
                ctx.drawPixel(x, y, 128 + 127 * Math.Sin(x / 10.0 + t) * Math.Sin(y / 7.0 - t * 0.8));
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class EnterTheCage
    {
        public dynamic reportedBack;
        public dynamic currentExpectedAnimation;
        public dynamic animationPath;
        public dynamic dynamicAnimationFolder;
        public List<dynamic> animationFrames;
        public dynamic maxFrames;
        public dynamic execCount;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class PathSearch
    {
        public dynamic target;
        public dynamic path;
        public List<MutableCharWatch> pointWatch;
        public dynamic skipDraw;
        public CharLayer WorkLayer;
        public dynamic pck;
    }
}
