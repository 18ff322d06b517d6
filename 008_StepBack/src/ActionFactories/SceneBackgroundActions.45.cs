using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using LunarBind;
using StepBack.Async;
using StepBack.ChartFactory;
using StepBack.EvalFactory;
using StepBack.GUI;
using StepBack.GUI.GUIFactory;
using StepBack.GUI.Layouts;
using StepBack.Helpers;
using StepBack.ModFactory;
using StepBack.ModFactory.BaseClasses;
using StepBack.Online;
using StepBack.ResourceFactory;
using StepBack.RhythmMinigames;
using StepBack.Rooms;
using StepBack.SceneGameFactory.BaseClasses;
using StepBack.SceneGameFactory.Character;
using StepBack.SceneTextFactory;
using StepBack.SelectionFactories.Backgrounds;
using StepBack.ShaderFactory;
using StepBack.UISceneFactory;
using StepBack.VFXObjectFactory;
using StepBack.VFXObjectFactory.Particles;
using StepBack.VSRGFactory;
using StepBack.WindowFactory;
using SixLabors.Fonts;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Drawing.Processing;
using SixLabors.ImageSharp.Drawing;
using SixLabors.ImageSharp.Processing;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Formats.Jpeg;
using StepBack.GUI.UIActions;
using StepBack.ObjectFactory;
using Image = SixLabors.ImageSharp.Image;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Clears the canvas to black, then advances, bounces, pairs and draws each particle in one
        /// pass; scale multiplies each particle's size and defaults to 1.
        /// </summary>
        private static void DrawParticles(JsArray<object> particles, StepBack.Helpers.Canvas ctx, string color, [Optional, DefaultParameterValue(1d)] double scale, ref ug scene)
        {
            ctx.fillStyle = "black";
            ctx.fillRect(0, 0, scene.canvas.Item1, scene.canvas.Item2);
            for (int i = 0; i < particles.length; i++)
            {
                dynamic p = particles[i];
                p.x += p.speedX;
                p.y += p.speedY;

                // The speed is only negated, not the position clamped, so a particle may sit up to
                // one step outside the canvas for a frame before coming back.
                if (p.x < 0 || p.x > scene.canvas.Item1)
                {
                    p.speedX *= -1;
                }

                if (p.y < 0 || p.y > scene.canvas.Item2)
                {
                    p.speedY *= -1;
                }
                // Starting at i + 1 visits each unordered pair once; with 4 particles that is 6
                // calls, and a single particle makes none.
                for (int j = i + 1; j < particles.length; j++)
                {
                    aqx(p, particles[j]);
                }
                // Set again on every particle because the black fill above changed fillStyle.
                ctx.fillStyle = color;
                ctx.RAW_arc_fill(p.x, p.y, p.size * scale, 0, 2 * Math.PI);
            }
        }
    }
}
