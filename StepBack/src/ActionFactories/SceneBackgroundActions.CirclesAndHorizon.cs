/*
 * Draws two background scenes on the 2D context of "canvas-test", each sized from the window once:
 * a grid of white 5 px squares that occasionally jitter, and a row of sine-shaped line segments
 * above a strip of dots along the bottom edge. Each method builds its state locally, then calls
 * its local draw once, which paints and afterwards moves that state.
 */
using Math = System.Math;
using System;
using static StepBack.Helpers.JS;
using StepBack.Helpers;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
	public void circles(){
		var canvas = (w: window.innerWidth, h: window.innerHeight);
		// One 5 px cell per grid slot; a 1000 by 500 window gives 200 * 100 = 20000 cells.
		var pixelsNb = (canvas.w / 5) * (canvas.h / 5);
		var ctx = GetCanvasElement("canvas-test").getContext("2d");

		var pixelSize = 5;

		var pixels = new Canvas();

		for (var i = 0; i < pixelsNb; i++)
		{
			dynamic co = new Canvas();
			// Index maps row-major: with 200 cells per row, i = 205 lands at (25*5, 1*5) = (125,
			// 5).
			co.x = (i % (int)(canvas.w / pixelSize)) * pixelSize;
			co.y = floor(i / (float)(canvas.w / pixelSize)) * pixelSize;
			pixels.push(co);
		}

		void draw()
		{
			ctx.fillStyle = "black";
			ctx.fillRect(0, 0, canvas.w, canvas.h);

			for (var i = 0; i < pixels.length; i++)
			{
				ctx.fillStyle = "white";
				ctx.fillRect(pixels[i].x, pixels[i].y, pixelSize, pixelSize);
			}

			for (var i = 0; i < pixels.length; i++)
			{
				// About one pixel in a hundred moves per draw, by up to 1 px per axis, then is
				// clamped inside the canvas.
				if (random() > 0.99)
				{
					dynamic currentSpot = pixels[i];
					currentSpot.x += random() * 2 - 1;
					currentSpot = pixels[i];
					currentSpot.y += random() * 2 - 1;
					pixels[i].x = Math.Max(0, Math.Min(pixels[i].x, canvas.w));
					pixels[i].y = Math.Max(0, Math.Min(pixels[i].y, canvas.h));
				}
			}
		}

		draw();
	}

	public void horizon(){
		var canvas = (w: window.innerWidth, h: window.innerHeight);
		var ctx = GetCanvasElement("canvas-test").getContext("2d");
		double x = 0;
		double y = 0;

		void draw()
		{
			ctx.fillStyle = "black";
			ctx.fillRect(0, 0, canvas.w, canvas.h);

			for (var i = 0; i < 10; i++)
			{
				ctx.strokeStyle = "white";
				ctx.lineWidth = 2;
				ctx.beginPath();
				// Segment start heights span 0 to 40 and end heights 10 to 50, measured from the
				// top.
				var y1 = sin(x + i * 5) * 20+20;
				var y2 = sin(x + i * 5 + 0.785) * 20+30;
				ctx.moveTo(i * 10, canvas.h);
				ctx.lineTo(i * 10, y1);
				ctx.lineTo((i + 1) * 10, y2);
				ctx.stroke();
			}
			for (var i = 0; i < 100; i++)
			{
				var x1 = x + sin(x + i * 5) * 3;
				var y1 = canvas.h-cos(y + i * 1.57) * 2;
				ctx.fillStyle = "white";
				ctx.fillRect(floor(x1), floor(y1), 1, 1);
			}
			// Advancing the phases after painting means only a further draw would show the motion.
			x += 0.01;
			y += 0.005;
		}

		draw();
	}
}
