/*
 * Builds a ball for the Firelines background scene: CreateBall reads the canvas size from a
 * FirelinesState passed by ref and returns a dynamic object holding a position and a speed.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using Ceras;
using MoonSharp.Interpreter;
using Newtonsoft.Json;
using Renci.SshNet;
using StepBack.Helpers;
using XInput.Wrapper;
using Random = System.Random;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    private static object CreateBall(ref FirelinesState scene)
    {
        dynamic ball = JS.Object();
        // Item1 of canvas scales x and Item2 scales y, so the spawn point grows with the canvas
        // size.
        ball.x = JS.random() * scene.canvas.Item1;
        ball.y = JS.random() * scene.canvas.Item2;
        // For a draw of 0.25, speedX becomes -0.25, and the same draw would give speedY 2.25.
        ball.speedX = JS.random() - 0.5;
        ball.speedY = (JS.random() + 2);
        return ball;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal struct FirelinesState
    {
        public (int, int) canvas;
        public Canvas ctx;
        public JsArray<dynamic> particles;
        public dynamic xSpeed;
    }
}
