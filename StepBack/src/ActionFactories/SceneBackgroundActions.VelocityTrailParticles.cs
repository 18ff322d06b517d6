/*
 * Paints the canvas black, then draws each object as a dot trailed along its velocity, moves it
 * one velocity step and bounces it off the canvas edges.
 */
using Ceras;

using Newtonsoft.Json;


using StepBack.Helpers;

using System;
using System.Collections.Generic;
using System.Collections.Immutable;


namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    public static void DrawParticles(Canvas ctx, (int, int) canvas, List<dynamic> objects)
    {
    	ctx.fillStyle = "black";
    	ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

    	objects.forEach((dynamic o) => {
    		ctx.beginPath();

    		var r = (2 + JS.random() * 4);

    		ctx.RAW_arc_fill(o.x, o.y, r, 0, 2 * Math.PI);
    		ctx.fillStyle = "white";

    		if(o.vx != 0 || o.vy != 0) {
    			var length = JS.sqrt(JS.pow(o.vx, 2) + JS.pow(o.vy, 2));
    			var stepX = o.vx / length;
    			var stepY = o.vy / length;

    			// Dots sit one unit apart along the velocity; velocity (3, 4) gives length 5, step
    			// (0.6, 0.8) and five dots.
    			for(int step = 1; step <= length; step++) {
    				var trailX = o.x + stepX * step;
    				var trailY = o.y + stepY * step;
    				ctx.beginPath();
    				ctx.RAW_arc_fill(trailX, trailY, r, 0, 2 * Math.PI);
    				ctx.fillStyle = "white";
    			}
    		}

    		o.x += o.vx;
    		o.y += o.vy;

    		// Position is not clamped; a velocity component flips once the object passes that
    		// edge.
    		if(o.x < 0 || o.x > canvas.Item1) o.vx *= -1;
    		if(o.y < 0 || o.y > canvas.Item2) o.vy *= -1;
    	});
    }
}
