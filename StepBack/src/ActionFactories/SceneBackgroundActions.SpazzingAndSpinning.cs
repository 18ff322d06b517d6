/*
 * Animated background effects, each exposed as an Action<ScenePackage> that adds a transparent
 * CharLayer to the package's raster, draws into a 119 by 58 Canvas created with "black", and
 * flushes that canvas onto the layer. Every action runs a blocking loop that lasts only while
 * ActionFactory.CurrentBackground equals its own name, so changing the background ends the loop.
 * Inside the loop each action polls GameEngine.Frame, sleeps 15 ms while it is unchanged, and then
 * draws and flushes once. Some effects draw with local functions that close over the canvas and
 * counters. Others pass a state value by ref to shared drawing routines, so changes to that value
 * carry over between frames.
 */
using System;
using System.Threading;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions
{
    /// <summary>
    /// Stars lie on 60 rays spaced 2.399 radians apart; the whole set turns by the growing angle
    /// while each star's distance from the centre cycles outwards.
    /// </summary>
    public Action<ScenePackage> BG_JsPort_FIELD_SpaceWarpStars => new((pck) =>
    {
        // Each run adds a fresh layer to pck.Raster, and every flush copies the canvas onto that
        // layer.
        CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
        layer.SetTransparent();

        // Integer halves of these sizes, 59 and 29, serve as the drawing centre.
        var canvas = (w: 119, h: 58);
        var ctx = new Canvas(canvas.w, canvas.h, "black");


        var angle = 0.0;
        var frame = 0;

        var animFrame1 = true;
        long lastTickCount = GameEngine.Frame;
        // The literal must match this property's name exactly, or the loop body never runs.
        while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_SpaceWarpStars")
        {
            // Waits until the engine frame counter moves on, so at most one picture is drawn per
            // engine frame; the short sleep keeps the wait from spinning a core.
            if (GameEngine.Frame == lastTickCount)
            {
                Thread.Sleep(15);
                continue;
            }
            lastTickCount = GameEngine.Frame;
            frame++;
            spaceWarpStars(angle);

            // The angle grows 0.02 per drawn frame, which moves every star 1.2 cells outwards per
            // frame through the a * 60 term.
            angle += 0.02;

            ctx.flush(layer);
        }

        // Stars on fixed rays from the centre, pushed outwards as the angle grows.
        void spaceWarpStars(double a)
        {
            ctx.fillAll();
            for (var i = 0; i < 60; i++)
            {
                var ray = i * 2.399;
                // Distance wraps within [0, 70): for i = 3 at a = 0 it is 21, and after 50 frames
                // (a = 1.0) it is (21 + 60) % 70 = 11. Brightness 100 + dist * 2 therefore stays
                // between 100 and 240, inside the byte range.
                var dist = (i * 7 + a * 60) % 70;
                ctx.drawPixel(canvas.w / 2 + Math.Cos(ray + a) * dist, canvas.h / 2 + Math.Sin(ray + a) * dist, (byte)(100 + dist * 2));
            }
        }
    });

    /// <summary>
    /// Three dynamic line records drive this effect; the drawing routine gets them through a state
    /// value passed by ref.
    /// </summary>
    public Action<ScenePackage> BG_JsPort_FIELD_SpazzingClouds => new((pck) =>
    {
        CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
        layer.SetTransparent();

        var canvas = (w: 119, h: 58);
        var ctx = new Canvas(canvas.w, canvas.h, "black");

        dynamic wavyLines = JS.Array();

        // Each record has x, y and speed fields and is pushed in order, so wl1 is entry 0.
        dynamic wl1 = JS.Object();
        wl1.x = 10;
        wl1.y = 20;
        wl1.speed = -0.01;
        wavyLines.push(wl1);

        dynamic wl2 = JS.Object();
        wl2.x = 30;
        wl2.y = 40;
        wl2.speed = -0.02;
        wavyLines.push(wl2);

        dynamic wl3 = JS.Object();
        wl3.x = 50;
        wl3.y = 60;
        wl3.speed = -0.03;
        wavyLines.push(wl3);

        var frame = 0;

        var animFrame1 = true;
        // Passed by ref each frame, so any change DrawWavyLines makes to scene is still there on
        // the next frame.
        var scene = new SpazzingCloudsState { ctx = ctx, canvas = canvas, wavyLines = wavyLines };
        long lastTickCount = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_SpazzingClouds")
        {
            if (GameEngine.Frame == lastTickCount)
            {
                Thread.Sleep(15);
                continue;
            }
            lastTickCount = GameEngine.Frame;
            frame++;
            DrawWavyLines(ref scene);

            ctx.flush(layer);
        }
    });

    /// <summary>
    /// The line is rebuilt every frame: its row swings on a sine of the frame counter and each
    /// column jitters on its own.
    /// </summary>
    public Action<ScenePackage> BG_JsPort_FIELD_SpazzingLazerLine => new((pck) =>
    {
        CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
        layer.SetTransparent();

        var canvas = (w: 119, h: 58);
        var ctx = new Canvas(canvas.w, canvas.h, "black");


        var frame = 0;

        var animFrame1 = true;
        long lastTickCount = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_SpazzingLazerLine")
        {
            if (GameEngine.Frame == lastTickCount)
            {
                Thread.Sleep(15);
                continue;
            }
            lastTickCount = GameEngine.Frame;
            frame++;
            spazzingLazerLine();

            ctx.flush(layer);
        }

        // One horizontal beam that jumps to a random row and shakes every frame.
        void spazzingLazerLine()
        {
            ctx.fillAll();
            // The row is 29 plus up to 58 / 3, about 19.3, rows either way, with one full swing
            // every 20π, about 63, frames.
            var y = canvas.h / 2 + Math.Sin(frame / 10.0) * canvas.h / 3;
            for (var x = 0; x < canvas.w; x++)
                ctx.drawPixel(x, y + (JS.random() - 0.5) * 3, (byte)255);
        }
    });

    public Action<ScenePackage> BG_JsPort_FIELD_SpikySunset => new((pck) =>
    {
        CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
        layer.SetTransparent();

        var canvas = (w: 119, h: 58);
        var ctx = new Canvas(canvas.w, canvas.h, "black");


        var frame = 0;

        var animFrame1 = true;
        long lastTickCount = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_SpikySunset")
        {
            if (GameEngine.Frame == lastTickCount)
            {
                Thread.Sleep(15);
                continue;
            }
            lastTickCount = GameEngine.Frame;
            frame++;
            spikySunset();

            ctx.flush(layer);
        }

        // A half sun on the horizon whose spikes grow and shrink with the frame.
        void spikySunset()
        {
            ctx.fillAll();
            ctx.fillStyle = "white";
            for (var i = 0; i < 24; i++)
            {
                // Angles run from π to 2π in 23 equal steps; with y growing downwards this fans
                // the spikes across the upper half circle.
                var a = Math.PI + i * Math.PI / 23;
                // Even spikes have length 25 + 5 sin(frame / 8), between 20 and 30; odd spikes
                // stay at 15.
                var len = 15 + (i % 2 == 0 ? 10 + Math.Sin(frame / 8.0) * 5 : 0);
                // The x extent is doubled, so spikes reach twice as far sideways as they do
                // upwards.
                ctx.drawLine(canvas.w / 2, canvas.h - 1, canvas.w / 2 + Math.Cos(a) * len * 2, canvas.h - 1 + Math.Sin(a) * len, 1);
            }
            // Drawn after the spikes, the radius-10 half disc lies over their shared base at the
            // bottom centre.
            ctx.RAW_arc_fill(canvas.w / 2, canvas.h - 1, 10, Math.PI, 2 * Math.PI);
        }
    });

    public Action<ScenePackage> BG_JsPort_FIELD_Spinning3dRandomShape => new((pck) =>
    {
        CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
        layer.SetTransparent();

        var canvas = (w: 119, h: 58);
        var ctx = new Canvas(canvas.w, canvas.h, "black");

        // 100 points with each coordinate drawn uniformly from [-100, 100), fixed for the effect's
        // life.
        dynamic points = JS.Array();
        for (var i = 0; i < 100; i++)
        {
            dynamic pObj = JS.Object();
            pObj.x = JS.random() * 200 - 100;
            pObj.y = JS.random() * 200 - 100;
            pObj.z = JS.random() * 200 - 100;
            points.push(pObj);
        }
        var rotation = 0.0;

        var frame = 0;

        var animFrame1 = true;
        long lastTickCount = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_Spinning3dRandomShape")
        {
            if (GameEngine.Frame == lastTickCount)
            {
                Thread.Sleep(15);
                continue;
            }
            lastTickCount = GameEngine.Frame;
            frame++;
            spinning3dRandomShape();

            ctx.flush(layer);
        }

        // The points turn about the y axis and are drawn in perspective.
        void spinning3dRandomShape()
        {
            ctx.fillAll();
            // Rotation advances before drawing, so the first picture already uses 0.02 radians.
            rotation += 0.02;
            foreach (var p in points)
            {
                double x = p.x * Math.Cos(rotation) - p.z * Math.Sin(rotation);
                // Adding 300 pushes the shape away from the viewer; rotated x and z stay within
                // about 141 of zero, so z stays between about 159 and 441 and never reaches 0.
                double z = p.x * Math.Sin(rotation) + p.z * Math.Cos(rotation) + 300;
                // Perspective divides by z, with the vertical scale half the horizontal;
                // brightness 255 - z / 2 gives about 105 at z = 300, 175 at the front and 35 at
                // the back.
                ctx.drawPixel(canvas.w / 2 + x * 150 / z, canvas.h / 2 + p.y * 75 / z, (byte)(255 - z / 2));
            }
        }
    });

    /// <summary>
    /// Draws wavyField five times per flushed frame from one shared state that starts at x = 10, y
    /// = 25.
    /// </summary>
    public Action<ScenePackage> BG_JsPort_SpinningBarbWire => new((pck) =>
    {
        CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
        layer.SetTransparent();

        var canvas = (w: 119, h: 58);
        var ctx = new Canvas(canvas.w, canvas.h, "black");

        double x = 10, y = 25;

        var frame = 0;

        var animFrame1 = true;
        var scene = new wavyFieldValue { ctx = ctx, canvas = canvas, x = x, y = y };
        long lastTickCount = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_SpinningBarbWire")
        {
            if (GameEngine.Frame == lastTickCount)
            {
                Thread.Sleep(15);
                continue;
            }
            lastTickCount = GameEngine.Frame;
            frame++;
            // All five calls land on the canvas before the single flush below, so each shown frame
            // holds five steps.
            wavyField(ref scene);
            wavyField(ref scene);
            wavyField(ref scene);
            wavyField(ref scene);
            wavyField(ref scene);

            ctx.flush(layer);
        }
    });

    public Action<ScenePackage> BG_JsPort_FIELD_SpinningLs => new((pck) =>
    {
        CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
        layer.SetTransparent();

        var canvas = (w: 119, h: 58);
        var ctx = new Canvas(canvas.w, canvas.h, "black");

        double angle = 0, waveSpeed = 1;

        var frame = 0;

        var animFrame1 = true;
        // angle starts at 0 and waveSpeed at 1; chaosField receives them once per frame through
        // the ref.
        var scene = new chaosFieldValues { ctx = ctx, canvas = canvas, angle = angle, waveSpeed = waveSpeed };
        long lastTickCount = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_SpinningLs")
        {
            if (GameEngine.Frame == lastTickCount)
            {
                Thread.Sleep(15);
                continue;
            }
            lastTickCount = GameEngine.Frame;
            frame++;
            chaosField(ref scene);

            ctx.flush(layer);
        }
    });

    public Action<ScenePackage> BG_JsPort_FIELD_SpinningSineOfBalls => new((pck) =>
    {
        CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
        layer.SetTransparent();

        var canvas = (w: 119, h: 58);
        var ctx = new Canvas(canvas.w, canvas.h, "black");

        int nPoints = 50;

        double[] xCoords = new double[nPoints];
        double[] yCoords = new double[nPoints];

        double[] velX = new double[nPoints]; double[] velY = new double[nPoints];

        for (var i = 0; i < nPoints; i++) { velX[i] = 1; velY[i] = 0.5; }

        double offsetX = 0, offsetY = 0;

        var frame = 0;

        var animFrame1 = true;
        // Both coordinate arrays hold nPoints = 50 entries, all zero at the start.
        var scene = new uberWavesValues { ctx = ctx, canvas = canvas, nPoints = nPoints, offsetX = offsetX, offsetY = offsetY, xCoords = xCoords, yCoords = yCoords };
        long lastTickCount = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_SpinningSineOfBalls")
        {
            if (GameEngine.Frame == lastTickCount)
            {
                Thread.Sleep(15);
                continue;
            }
            lastTickCount = GameEngine.Frame;
            frame++;
            uberWaves(ref scene);

            ctx.flush(layer);
        }
    });

    public Action<ScenePackage> BG_JsPort_FIELD_SpinningThunderbolt => new((pck) =>
    {
        CharLayer layer = pck.Raster.AddNewLayer<CharLayer>();
        layer.SetTransparent();

        var canvas = (w: 119, h: 58);
        var ctx = new Canvas(canvas.w, canvas.h, "black");

        double angle = 0, speed = 0.05;

        var frame = 0;

        var animFrame1 = true;
        // angle 0 and speed 0.05 are the starting values handed to blackHole.
        var scene = new blackHoleValues { ctx = ctx, canvas = canvas, angle = angle, speed = speed };
        long lastTickCount = GameEngine.Frame;
        while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_SpinningThunderbolt")
        {
            if (GameEngine.Frame == lastTickCount)
            {
                Thread.Sleep(15);
                continue;
            }
            lastTickCount = GameEngine.Frame;
            frame++;
            // Three calls per frame reach the canvas before a single flush.
            blackHole(ref scene);
            blackHole(ref scene);
            blackHole(ref scene);

            ctx.flush(layer);
        }
    });
}
