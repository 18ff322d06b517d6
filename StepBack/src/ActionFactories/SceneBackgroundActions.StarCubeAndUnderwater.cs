/*
 * Renders animated scene backgrounds as white pixels, lines and bars on black, drawing through the
 * canvas context held in a dynamic env object. Each of stars, underwater and sine clears the whole
 * canvas, draws one frame, then advances a counter on env (t or angle), so each call moves the
 * picture on. They read and update shared env fields such as t, angle, bubbleX, waveSpeed and
 * radius.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void drawPixel(double x, double y, dynamic env)
        {
            env.ctx.fillStyle = "white";
            env.ctx.fillRect(x, y, 1, 1);
        }

        static void stars(dynamic env)
        {
            env.ctx.fillStyle = "black";
            env.ctx.fillRect(0, 0, env.canvas.width, env.canvas.height);
            // The point list is rebuilt every frame as an 11 by 11 by 11 grid of 1331 points,
            // shifted by t at different rates per axis.
            env.points = new JsArray<dynamic>();

            for (var x = -5; x <= 5; x++)
            {
                for (var y = -5; y <= 5; y++)
                {
                    for (var z = -5; z <= 5; z++)
                    {
                        dynamic point = JS.Object();
                        point.x = JS.floor(x + env.t * 0.1);
                        point.y = JS.floor(y + env.t * 0.2);
                        point.z = JS.floor(z + env.t * 0.3);
                        env.points.push(point);
                    }
                }
            }

            // The projection distance grows with the square root of t; for example t = 4 gives 4.
            var factor = JS.sqrt(env.t) + 2;

            for (var i = 0; i < env.points.length; i++)
            {
                var P = env.points[i];
                var K = env.canvas.width / 2 + (P.x * factor) / (factor - P.z);
                // Once |z| exceeds factor this is the square root of a negative number, giving
                // NaN, so the bounds test below fails and the point is skipped.
                var L = JS.sqrt(1 - JS.pow(P.z, 2) / JS.pow(factor, 2));
                double newX = K;
                double newY = (env.canvas.height / 2 - P.y * factor) * L;

                // Only pixels inside a fixed 119 by 58 area are drawn, whatever the canvas size.
                if (newX >= 0 && newX < 119 && newY >= 0 && newY < 58) {
                    drawPixel(JS.floor(newX), JS.floor(newY), env);
                }
            }

            env.t += 0.01;
        }

        static void drawLine(double x1, double y1, double x2, double y2, dynamic env)
        {
            env.ctx.beginPath();
            env.ctx.moveTo(x1 + env.canvas.width / 2, y1 + env.canvas.height / 2);
            env.ctx.lineTo(x2 + env.canvas.width / 2, y2 + env.canvas.height / 2);
            env.ctx.strokeStyle = "white";
            env.ctx.lineWidth = 0.5;
            env.ctx.stroke();
        }

        static void drawBubble(double x, double y, dynamic env)
        {
            // Radius is 1 to 3, chosen anew on each call, so the bubble flickers between frames.
            var bubbleSize = (int)(JS.random() * 3 + 1);

            for (var c = -bubbleSize; c <= bubbleSize; c++)
            {
                for (var r = -bubbleSize; r <= bubbleSize; r++)
                {
                    // Fills a disc: radius 1 gives the centre plus its 4 neighbours, because the
                    // diagonals lie at about 1.41.
                    if (JS.sqrt(c * c + r * r) <= bubbleSize)
                    {
                        var xPos = (int)(x + env.canvas.width / 2 + c);
                        var yPos = (int)(y + env.canvas.height / 2 + r);

                        env.ctx.fillStyle = "white";
                        env.ctx.fillRect(xPos, yPos, 1, 1);
                    }
                }
            }
        }

        static void underwater(dynamic env)
        {
            env.ctx.fillStyle = "black";
            env.ctx.fillRect(0, 0, env.canvas.width, env.canvas.height);

            for (var i = -10; i <= 10; i++)
            {
                // Draws 21 vertical segments 2 px apart, from x = -20 to 20, with their ends at
                // sine and cosine heights truncated to within ±20.
                drawLine(i * 2, (int)(JS.sin(env.angle + i) * 20), i * 2, (int)(JS.cos(env.angle + i) * 20), env);
            }

            env.bubbleX += env.waveSpeed;

            // The bubble bounces by reversing its speed once it leaves the range 0 to the canvas
            // width.
            if (env.bubbleX >= env.canvas.width || env.bubbleX <= 0)
            {
                env.waveSpeed = -env.waveSpeed;
            }

            // drawBubble takes offsets from the centre, so the absolute bubbleX is passed as one.
            drawBubble(env.bubbleX - env.canvas.width / 2, 0, env);

            env.angle += 0.01;
        }

        static void sine(dynamic env)
        {
            env.ctx.fillStyle = "black";
            env.ctx.fillRect(0, 0, env.canvas.width, env.canvas.height);

            for (var i = 0; i < env.canvas.width / env.radius; i++)
            {
                env.x = Math.Floor(i * env.radius);
                // Bar heights range over ±20, and each bar rests on the bottom edge because it
                // starts at height - y.
                env.y = JS.sin(env.angle + i) * 20;

                env.ctx.fillStyle = "white";
                env.ctx.fillRect(env.x, env.canvas.height - env.y, env.radius, env.y);
            }

            env.angle += 0.01;
        }
    }
}
