/*
 * Eight scene backgrounds are defined here, each as a property that returns an action taking a
 * ScenePackage. Each action adds a CharLayer to the package's raster, sets up a 119 by 58 Canvas
 * with "black", and builds a state value from its starting data. It then loops for as long as
 * ActionFactory.CurrentBackground still holds its own property name. On each new GameEngine.Frame
 * it passes the state by ref to one draw helper and flushes the canvas to the layer. The state
 * lives only inside that one run of the action.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using System;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Each read of this property builds a new lambda, so every run starts from a fresh layer,
        /// canvas and point set. The lambda does not return until the background name changes, so
        /// it holds the calling thread for that whole time.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_SunBurnParticles
        {
            get => (pck) =>
            {
                // Every frame of this run is flushed to this layer.
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                (int, int) canvas = (119, 58);
                // Width and height come from the canvas tuple, so the canvas is 119 columns by 58
                // rows.
                var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                int pixelSize = 1;
                double angleX = 0, angleY = 0;
                dynamic points = JS.Array();
                // The two loops fill a 100 by 100 grid, which gives 10,000 points.
                for (int i = 0; i < 100; ++i)
                {
                    for (int j = 0; j < 100; ++j)
                    {
                        // x and y run from -5.0 (index 0) to 4.9 (index 99) in steps of 0.1, so
                        // the grid sits around the origin.
                        double x = (i - 50) * 0.1;
                        double y = (j - 50) * 0.1;
                        // z is the sine of the distance from the origin, so it forms rings. For
                        // example, x = 3 and y = 4 give a distance of 5 and z = sin 5 ≈ -0.96.
                        double z = JS.sin(JS.sqrt(x * x + y * y));
                        points.push(CreatePoint(x, y, z));
                    }
                }

                #region rendering
                int frameCount = 0;
                bool rotateClockwise = true;
                // The state is passed by ref below, so whatever DrawRotatingPoints changes in it
                // carries into the next frame.
                var sunBurn = new BackgroundState { ctx = ctx, canvas = canvas, pixelSize = pixelSize, angleX = angleX, angleY = angleY, points = points };
                long frame = GameEngine.Frame;
                // The name is compared as an exact string once per pass. When another background
                // is selected, the loop ends after the current pass and the action returns.
                while (ActionFactory.CurrentBackground == "BG_JsPort_SunBurnParticles")
                {
                    // If the engine has not moved on to a new frame, the loop sleeps 15 ms and
                    // checks again. This allows at most one draw per engine frame and avoids
                    // spinning the CPU.
                    if (GameEngine.Frame == frame)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    // The current engine frame is stored rather than last value plus one. If
                    // several engine frames pass during a draw, only one step is drawn and the
                    // missed frames are not made up.
                    frame = GameEngine.Frame;

                    frameCount++;
                    // The draw comes before the flush, so each flush shows the state after this
                    // frame's update.
                    DrawRotatingPoints(ref sunBurn);
                    ctx.flush(layer, false);
                }
                #endregion
            };
        }
        public Action<ScenePackage> BG_JsPort_SweepingLasers
        {
            get => (pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                (int, int) canvas = (119, 58);
                var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                int frameCount = 0;
                dynamic particleArray = JS.Array();
                for (int i = 0; i < 100; i++)
                    particleArray.push(GetParticleData(JS.random() * canvas.Item1, JS.random() * canvas.Item2));

                #region rendering
                int frames = 0;
                bool rotateClockwise = true;
                // frameCount is 0 at this point and is copied into the state. The helper works on
                // the copy held in lasers.
                var lasers = new SweepingLasersState { ctx = ctx, canvas = canvas, particleArray = particleArray, frameCount = frameCount };
                long frame = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_JsPort_SweepingLasers")
                {
                    if (GameEngine.Frame == frame)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    frame = GameEngine.Frame;

                    frames++;
                    // Same order as the other loops: one state update, then one flush to the
                    // layer.
                    DrawParticleBackground(ref lasers);
                    ctx.flush(layer, false);
                }
                #endregion
            };
        }

        public Action<ScenePackage> BG_JsPort_FIELD_SwingingNet
        {
            get => (pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                (int, int) canvas = (119, 58);
                var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                double angle = 0;
                double speed = 0.05, waveSpeed = 0.01;
                JsArray<JsArray<bool>> pixels = new JsArray<JsArray<bool>>();
                // The grid has one row per canvas row and one entry per column, so 58 rows of 119
                // values. It is read as pixels[y][x], and every entry starts as true.
                for (int y = 0; y < canvas.Item2; y++)
                {
                    pixels.Add(new JsArray<bool>());
                    for (int x = 0; x < canvas.Item1; x++)
                        pixels[y].Add(true);
                }

                #region rendering
                int frames = 0;
                bool rotateClockwise = true;
                // angle starts at 0, with speed 0.05 and waveSpeed 0.01. Between frames these
                // exist only inside swingingNet, so BuildMatrix has to write back any change it
                // wants kept.
                var swingingNet = new SwingingNetState { ctx = ctx, canvas = canvas, angle = angle, speed = speed, waveSpeed = waveSpeed, pixels = pixels };
                long frame = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_SwingingNet")
                {
                    if (GameEngine.Frame == frame)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    frame = GameEngine.Frame;

                    frames++;
                    BuildMatrix(ref swingingNet);
                    ctx.flush(layer, false);
                }
                #endregion
            };
        }
        public Action<ScenePackage> BG_JsPort_FIELD_ThickSeaweed
        {
            get => (pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                (int, int) canvas = (119, 58);
                var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                // The wave starts at the origin with a step of 1 on each axis and an amplitude of
                // 10. These are the only values ThickSeaweedState receives.
                double x = 0, y = 0, speedX = 1, speedY = 1, amplitude = 10;

                #region rendering
                int frames = 0;
                bool rotateClockwise = true;
                var wave = new ThickSeaweedState { ctx = ctx, canvas = canvas, x = x, y = y, speedX = speedX, speedY = speedY, amplitude = amplitude };
                long frame = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ThickSeaweed")
                {
                    if (GameEngine.Frame == frame)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    frame = GameEngine.Frame;

                    frames++;
                    // BuildWave gets the state by ref, so any position it advances stays for the
                    // next frame.
                    BuildWave(ref wave);
                    ctx.flush(layer, false);
                }
                #endregion
            };
        }
        public Action<ScenePackage> BG_JsPort_FIELD_ThickSmokeUp
        {
            get => (pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                (int, int) canvas = (119, 58);
                var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                // speed is 1/60, and angle starts at 0.
                double angle = 0.0, speed = 0.016666666666666666;

                #region rendering
                int frames = 0;
                bool rotateClockwise = true;
                var smoke = new ThickSmokeUpState { ctx = ctx, canvas = canvas, angle = angle, speed = speed };
                long frame = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ThickSmokeUp")
                {
                    if (GameEngine.Frame == frame)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    frame = GameEngine.Frame;

                    frames++;
                    // BuildMatrixRain is the only place smoke changes between frames.
                    BuildMatrixRain(ref smoke);
                    ctx.flush(layer, false);
                }
                #endregion
            };
        }

        public Action<ScenePackage> BG_JsPort_FIELD_TrailingBullets
        {
            get => (pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                (int, int) canvas = (119, 58);
                var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                dynamic points = JS.Array();
                for (int i = 0; i < 50; i++)
                {
                    dynamic point = JS.Object();
                    // Positions are random fractions inside the 119 by 58 canvas.
                    point.x = JS.random() * canvas.Item1;
                    point.y = JS.random() * canvas.Item2;
                    // Subtracting .5 centres the random value on zero, and dividing by 2 limits
                    // each velocity to [-0.25, 0.25). Points can therefore move in any direction.
                    point.velX = (JS.random() - .5) / 2;
                    point.velY = (JS.random() - .5) / 2;
                    points.push(point);
                }

                #region rendering
                int frames = 0;
                bool rotateClockwise = true;
                // The 50 points are held inside bullets, and the three DrawFrame calls below all
                // update that same state.
                var bullets = new BackgroundScene { ctx = ctx, canvas = canvas, points = points };
                long frame = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_TrailingBullets")
                {
                    if (GameEngine.Frame == frame)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    frame = GameEngine.Frame;

                    frames++;
                    // DrawFrame runs three times before each flush, so these points move three steps
                    // per engine frame and only the result of the third step is shown.
                    DrawFrame(ref bullets);
                    DrawFrame(ref bullets);
                    DrawFrame(ref bullets);
                    ctx.flush(layer, false);
                }
                #endregion
            };
        }
        public Action<ScenePackage> BG_JsPort_FIELD_TriWingLasers
        {
            get => (pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                (int, int) canvas = (119, 58);
                var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                // frames is 0 here and is copied into the state. The loop counts with frameCounter
                // instead.
                int frames = 0;

                #region rendering
                int frameCounter = 0;
                bool rotateClockwise = true;
                var lasers = new TriWingLasersState { ctx = ctx, canvas = canvas, frames = frames };
                long frame = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_TriWingLasers")
                {
                    if (GameEngine.Frame == frame)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    frame = GameEngine.Frame;

                    frameCounter++;
                    // DrawSpiralBackground gets the state by ref, so its copy of frames can
                    // advance from frame to frame.
                    DrawSpiralBackground(ref lasers);
                    ctx.flush(layer, false);
                }
                #endregion
            };
        }
        public Action<ScenePackage> BG_JsPort_FIELD_UndecisivePoints
        {
            get => (pck) =>
            {
                var layer = pck.Raster.AddNewLayer<CharLayer>();
                layer.SetTransparent();

                (int, int) canvas = (119, 58);
                var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

                dynamic points = JS.Array();
                for (int i = 0; i < 200; i++)
                {
                    dynamic point = JS.Object();
                    // Multiplying by width minus 1 and flooring gives whole-number cells, x in 0
                    // to 117 and y in 0 to 56. The last column and the last row are never chosen
                    // as starting cells.
                    point.x = JS.floor(JS.random() * (canvas.Item1 - 1));
                    point.y = JS.floor(JS.random() * (canvas.Item2 - 1));
                    // Each point gets its own offset in [0, 1), separate from its position.
                    point.offset = JS.random();
                    points.push(point);
                }

                #region rendering
                int frames = 0;
                bool rotateClockwise = true;
                var undecisive = new UndecisivePointsState { ctx = ctx, canvas = canvas, points = points };
                long frame = GameEngine.Frame;
                while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_UndecisivePoints")
                {
                    if (GameEngine.Frame == frame)
                    {
                        System.Threading.Thread.Sleep(15);
                        continue;
                    }
                    frame = GameEngine.Frame;

                    frames++;
                    // DrawPointsBackground gets the state by ref, so its changes to the 200 points
                    // carry over between frames.
                    DrawPointsBackground(ref undecisive);
                    ctx.flush(layer, false);
                }
                #endregion
            };
        }

    }
}
