/*
 * Draws animated monochrome frames on a canvas context held in a dynamic state object `a`, which
 * carries `ctx`, a canvas size tuple (Item1 is the width, Item2 the height) and animation fields
 * such as `angle`, `t` and `xSpeed`. Each frame method first fills the whole canvas black and then
 * draws white shapes from trigonometric formulas, some of them projected with a simple perspective
 * divide. Each frame method also advances its animation fields, so repeated calls animate the
 * scene. The other helpers create a particle with a random drift, or scatter black pixels along a
 * line or inside a disc with a given probability.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        static void pixel(int x, int y, ref dynamic a)
        {
            // The fill colour is set on every call because `line` and `circulo` leave it black.
            a.ctx.fillStyle = "White";
            a.ctx.fillRect(x, y, 1, 1);
        }

        static void clear (ref dynamic a)
        {
            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        }

        static void nightScene(ref dynamic a)
        {
            clear(ref a);

            // The angle is advanced before drawing, so even the first frame is already rotated by
            // 0.01.
            a.angle += 0.01;
            
            for (int i = 0; i < 360; i+= 10)
            {
                for (int j = 0; j < 360; j+=10)
                {
                    // This traces a 36 by 36 grid of 1296 points on a ring. R ranges from 15 at
                    // i=0 to 5 at i=180, and the ring is rotated by `angle` about the vertical
                    // axis.
                    double R = 10 + 5 * JS.cos(i * JS.PI / 180);
                    double rx = R * JS.cos(j * JS.PI / 180) * JS.cos(a.angle);
                    double ry = R * JS.sin(j * JS.PI / 180);
                    double rz = R * JS.cos(j * JS.PI / 180) * JS.sin(a.angle);
    
                    // The perspective scale is 50/(rz+50). With rz between -15 and 15 it lies
                    // between about 0.77 and 1.43, and rz=0 leaves the offset unscaled around the
                    // canvas centre.
                    int x = (int)JS.floor(rx * 50 / (rz + 50) + a.canvas.Item1 / 2);
                    int y = (int)JS.floor(-ry * 50 / (rz + 50) + a.canvas.Item2 / 2);
    
                    // Points that project outside the canvas are skipped.
                    if(x >= 0 && x < a.canvas.Item1 && y >= 0 && y < a.canvas.Item2)
                    {
                        pixel(x, y, ref a);
                    }
                }
            }
        }
    
        static void wormholePixel (int x, int y, ref dynamic a)
        {
            a.ctx.fillStyle = "White";
            a.ctx.fillRect(x, y, 1, 1);
        }

        static void wormholeScene(double t, double angle, ref dynamic a)
        {
            double R = 10;
            double r = 20;
        
            // One point is drawn per degree. Because the inner offset uses theta*t, it winds
            // around t times, so the outline twists more as t grows.
            for (int i = 0; i < 360; i++)
            {
                double theta = i * Math.PI / 180;
                double ox = r * JS.cos(theta);
                double oy = r * JS.sin(theta);
        
                double dx = R * JS.cos(theta * t);
                double dy = R * JS.sin(theta * t);
        
                double rz = R * JS.cos(theta * angle);
                // With R=10, this scale lies between 50/60 and 50/40, about 0.83 to 1.25.
                double z = 50 / (rz + 50);
        
                double x = (ox + dx) * z + a.canvas.Item1 / 2;
                double y = -(oy + dy) * z + a.canvas.Item2 / 2;
        
                if(x >= 0 && x < a.canvas.Item1 && y >= 0 && y < a.canvas.Item2)
                {
                    wormholePixel((int)Math.Floor(x), (int)Math.Floor(y), ref a);
                }
            }
        }
        
        static void wormhole(ref dynamic a)
        {
            a.ctx.fillStyle = "Black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
        
            // The current t and angle are drawn before both advance. At t=0 the offset is (10,0),
            // so the frame is a radius-20 circle shifted 10 pixels right.
            wormholeScene(a.t, a.angle, ref a);
        
            a.t += 0.01;
            a.angle += 0.01;
        }

        static void luminaScene(ref dynamic a)
        {
            a.ctx.fillStyle = "black";
            a.ctx.fillRect(0, 0, a.canvas.Item1, a.canvas.Item2);
            a.ctx.fillStyle = "white";
        
            for (int i = 0; i < 10; i++)
            {
                // Ten bars at phases angle+i radians orbit the point (59,29). Each bar spans
                // radius 20 to 30 along the cosine.
                var positionY = JS.sin(a.angle + i) * 25 + 29;
                var positionX = JS.cos(a.angle + i) * 20 + 59;
                var positionX2 = JS.cos(a.angle + i) * 30 + 59;
                a.ctx.beginPath();
                a.ctx.moveTo(positionX, positionY);
                a.ctx.lineTo(positionX2, positionY);
                a.ctx.stroke();
                
                for (int j = -5; j <= 5; j++)
                {
                    // Eleven 1-pixel-wide marks, at cosine radii 5 to 15, each cover positionY-5
                    // to positionY+5.
                    var positionX3 = JS.cos(a.angle + i) * (j + 10) + 59;
                    a.ctx.fillRect(positionX3, positionY - 5, 1, 10);
                }
            }
        
            a.angle += a.xSpeed;
        }
        
        internal static dynamic particle(double x, double y)
        {
            dynamic p = JS.Object();
            p.x = x;
            p.y = y;
            // Each speed falls in the range -0.5 up to but not including 0.5.
            p.speedX = JS.random() - .5;
            p.speedY = JS.random() - .5;
        
            return p;
        }
        
        static void line(double x1, double y1, double x2, double y2, double intensity, ref dynamic a)
        {
            double dx = x2 - x1;
            double dy = y2 - y1;
        
            // Steps is the longer axis, so each sample moves at most one pixel. For example, (0,0)
            // to (4,2) gives increments of 1 and 0.5 and five samples. A zero-length line returns
            // early before the division.
            double steps = JS.max(JS.abs(dx), JS.abs(dy));
            if (steps == 0) return;
        
            double xIncrement = dx / steps;
            double yIncrement = dy / steps;
        
            double x = x1;
            double y = y1;
        
            for (int i = 0; i <= steps; i++)
            {
                // Intensity is the chance that each sample is drawn: 1 draws all samples, and 0
                // draws none.
                if (JS.random() < intensity)
                {
                    a.ctx.fillStyle = "black";
                    a.ctx.fillRect(JS.floor(x), JS.floor(y), 1, 1);
                }
                x += xIncrement;
                y += yIncrement;
            }
        }
        
        static void circulo(double x, double y, double radius, double intensity, ref dynamic a)
        {
            double radiusSquared = radius * radius;
            // The loop scans the bounding square one unit at a time and keeps the points within
            // the radius. With radius 2 that is 13 of 25 points.
            for (double j = y - radius; j <= y + radius; j++)
            {
                for (double i = x - radius; i <= x + radius; i++)
                {
                    double distanceSquared = (i - x) * (i - x) + (j - y) * (j - y);
                    if (distanceSquared <= radiusSquared)
                    {
                        if(JS.random() < intensity)
                        {
                            a.ctx.fillStyle = "black";
                            a.ctx.fillRect(JS.floor(i), JS.floor(j), 1, 1);
                        }
                    }
                }
            }
        }
    }
}
