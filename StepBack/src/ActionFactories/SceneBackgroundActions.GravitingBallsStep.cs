/*
 * Draws one frame of an animated background and then advances it. The canvas is cleared to black,
 * each stored point is painted as a white 3 by 3 square, and each point steps one unit in a
 * direction set by a shared angle. All of this goes through one state object, so calling the
 * method repeatedly with the same state animates the points frame by frame.
 */
using System.Numerics;
using System.Security.AccessControl;
using System;
using System.Drawing;
using System.Xml.Linq;
using System.Xml.Schema;
using YamlDotNet.Core.Tokens;
using Action = System.Action;
using Console = System.Console;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;
using String = System.String;
using X = YamlDotNet.Core.Tokens.Tag;
using Thread = System.Threading.Thread;
using System.Reflection.Metadata;
using static StepBack.Helpers.JS;
using System.Collections.Concurrent;
using System.Net.Sockets;
using StepBack.Helpers;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using NAudio.Utils;


namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {

        /// <summary>
        /// Drawing comes before moving, so the squares show where the points were before this
        /// call's step.
        /// </summary>
        private static void DrawBallsGravitingInAngle(ref BallsGravitingInAngleState state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.x, state.canvas.y);
            for (int j = 0; j < state.pixels.length; j++)
            {
                var pixel = state.pixels[j];
                // Every tenth point (j = 0, 10, 20, ...) is drawn shifted sideways by up to 2
                // units. Because j / 5 is integer division, points 0 to 4 share one phase, points
                // 5 to 9 the next, and so on.
                if (j % 10 == 0)
                {
                    var jiggleX = sin(state.angle + j / 5) * 2;
                    state.ctx.fillStyle = "white";
                    state.ctx.fillRect(pixel.x + jiggleX, pixel.y, 3, 3);
                }
                else
                {
                    state.ctx.fillStyle = "white";
                    state.ctx.fillRect(pixel.x, pixel.y, 3, 3);
                }
            }
            for (int j = 0; j < state.pixels.length; j++)
            {
                var pixel = state.pixels[j];
                if (j % 10 == 0)
                {
                    var jiggleX = sin(state.angle + j / 5) * 2;
                    // With angle 0 and j = 10, the phase is 2, so x gains about 1.82 - 0.42 = 1.40
                    // and y gains about 0.91.
                    var nextX = pixel.x + jiggleX + cos(state.angle + j / 5) * 1;
                    var nextY = pixel.y + sin(state.angle + j / 5) * 1;
                    // A point moves only if both new coordinates stay strictly inside the canvas;
                    // otherwise it keeps its place this frame.
                    var isOnCanvasFacingLeft = nextX < state.canvas.x && nextX > 0;
                    var isOnCanvasFacingUp = nextY < state.canvas.y && nextY > 0;
                    if (isOnCanvasFacingLeft && isOnCanvasFacingUp)
                    {
                        pixel.x = nextX;
                        pixel.y = nextY;
                    }
                }
                else
                {
                    var nextX = pixel.x + cos(state.angle + j / 5) * 1;
                    var nextY = pixel.y + sin(state.angle + j / 5) * 1;
                    var isOnCanvasFacingLeft = nextX < state.canvas.x && nextX > 0;
                    var isOnCanvasFacingUp = nextY < state.canvas.y && nextY > 0;
                    if (isOnCanvasFacingLeft && isOnCanvasFacingUp)
                    {
                        pixel.x = nextX;
                        pixel.y = nextY;
                    }

                }
            }
            // At 0.01 per call, the direction turns a full circle after about 628 calls.
            state.angle += 0.01;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BallsGravitingInAngleState
        {
            public Canvas ctx;
            /// <summary>
            /// Width and height, used both as the area to clear and as the movement bounds.
            /// </summary>
            public (int x, int y) canvas;
            public JsArray<dynamic> pixels;
            public dynamic angle;
        }
    }
}
