/*
 * Renders animated background effects into a scene's character raster. Each property yields an
 * Action<ScenePackage> that adds a transparent CharLayer to pck.Raster, creates a 119×58 Canvas
 * with a black background, and keeps its effect state in the lambda's locals. A local animate
 * function draws one step of the effect on the canvas. The action then loops on its calling thread
 * while ActionFactory.CurrentBackground equals the effect's own name, sleeping 15 ms whenever
 * GameEngine.Frame is unchanged; on each new engine frame it runs animate (two or three times for
 * some effects) and flushes the canvas into the layer. Setting CurrentBackground to any other
 * string ends the loop, and every run builds fresh state and a new layer.
 */
using StepBack.Game;
using System;
using System.Threading;
using StepBack.Helpers;
using StepBack.Rendering;
using JS = StepBack.Helpers.JS;

using System.Runtime.CompilerServices;
using static StepBack.ActionFactories.SceneBackgroundActions;

namespace StepBack.ActionFactories
{
	/// <summary>
	/// <b>This is a private class</b>
	/// </summary>
	internal partial class SceneBackgroundActions
	{
		public Action<ScenePackage> BG_JsPort_FIELD_GrowingSignal => pck =>
		{
			var layer = pck.Raster.AddNewLayer<CharLayer>();
			layer.SetTransparent();

			int canvasWidth = 119;
			int canvasHeight = 58;
			var canvas = (canvasWidth, canvasHeight);
			var ctx = new Canvas(canvasWidth, canvasHeight, "black");
			var waves = new JsArray<dynamic>();
			// One wave per canvas column, so 119 waves. i / 10 is integer division, so waves 0–9
			// share y = sin(0) and waves 10–19 share y = sin(1).
			for (int i = 0; i < canvas.Item1; i++)
			{
				dynamic wave = JS.Object();
				wave.x = JS.random() * canvas.Item1;
				wave.y = JS.sin(i / 10);
				wave.speedX = JS.random() * 0.1 - 0.05;
				wave.speedY = JS.random() * 0.01;
				waves.push(wave);
			}
			// Index of the wave used as the start of the next trace; it advances only when animate
			// walks every later wave without returning early.
			var frameCount = 0;

			#region _Do() local method declaration

			void animate()
			{
				var xOff = canvas.Item1 / 2;
				var yOff = canvas.Item2 / 2;
				var startX = waves[frameCount].x;
				var startY = waves[frameCount].y;
				var startSpeed = waves[frameCount].speedY;
				double distFromStart = Math.Sqrt(Math.Pow(startX - xOff, 2) + Math.Pow(startY - yOff, 2));
				// Floors the distance at 0.001 so a start point exactly on the centre still gives
				// a positive distance.
				distFromStart = Math.Max(distFromStart, 0.001);
				// The force is (500 / cos(π/11 · startX/10))². For example, startX = 0 gives cos 0
				// = 1, so the force is 500² = 250000.
				double startForce = Math.Pow(500 * 1 / Math.Cos(Math.PI / (10 + 1) * startX / 10), 2);
				// Skips the trace when the force-scaled band around startY would leave the canvas
				// and the start point lies closer to the centre than the force value.
				if ((startY + 0.1 * startForce > yOff * 2 || startY - 0.1 * startForce < 0) && distFromStart < startForce) return;
				var deltaSpeed = startForce * 0.0001;
				var wY = startY;
				var wYSpeed = startSpeed;
				// Walks the waves after the start one by one, taking each wave's own x but
				// carrying y and y-speed over from the previous step through wY and wYSpeed.
				for (var i = frameCount + 1; i < waves.Length; i++)
				{
					var x = waves[i].x;
					var speed = waves[i].speedY;
					var y = wY;
					var ySpeed = wYSpeed;
					var distFromCenter = Math.Sqrt(Math.Pow(x - xOff, 2) + Math.Pow(y - yOff, 2));
					// The jitter in [-0.1, 0.1) is scaled by the distance from the centre, by
					// deltaSpeed and by the offset from the middle row over 200. At y == yOff the
					// offset is 0, so the speed does not change there.
					var newYSpeed = ySpeed + (JS.random() * 0.2 - 0.1) * distFromCenter * deltaSpeed * (y - yOff) / 200;
					var newY = y + newYSpeed;
					// Crossing the bottom edge fills the whole canvas white and ends the call.
					// Crossing the top edge clears it with fillAll's default and ends the call.
					if (newY > canvas.Item2)
					{
						ctx.fillAll(ConsoleColor.White);
						return;
					}
					else if (newY < 0)
					{
						ctx.fillAll();
						return;
					}
					// Stops the trace when the speed came out unchanged, or when pulling the point
					// toward the middle row would carry it onto or across that row.
					if (newY == y + ySpeed || (newY > yOff && newY - distFromCenter / 350 * (newY - yOff) <= yOff) || (newY < yOff && newY + distFromCenter / 350 * (yOff - newY) >= yOff))
					{
						return;
					}
					// Pulls the drawn y toward the middle row by distFromCenter/350 of its offset;
					// a point 35 cells from the centre is drawn 10% closer to the middle row.
					ctx.drawPixel(x, newY - distFromCenter / 350 * (newY - yOff), ConsoleColor.White);
					wYSpeed = newYSpeed;
					wY = newY;
				}
				frameCount++;
			}

			#endregion

			int tick = 0;
			bool _do = true;
			long lastGameFrameRef = GameEngine.Frame;
			// The string must match the property name exactly, or the loop never runs or never
			// ends.
			while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_GrowingSignal")
			{
				// Polls for a new engine frame so animation speed follows the game's frame rate,
				// not this thread's.
				if (GameEngine.Frame == lastGameFrameRef)
				{
					Thread.Sleep(15);
					continue;
				}
				lastGameFrameRef = GameEngine.Frame;
				tick++;

				animate();
				animate();
				ctx.flush(layer);
			}
		};

		public Action<ScenePackage> BG_JsPort_DistortVortex => pck =>
		{
			var layer = pck.Raster.AddNewLayer<CharLayer>();
			layer.SetTransparent();

			int canvasWidth = 119;
			int canvasHeight = 58;
			var canvas = (canvasWidth, canvasHeight);
			var ctx = new Canvas(canvasWidth, canvasHeight, "black");
			var pixels = new JsArray<dynamic>();
			// Builds a 58-row by 119-column grid indexed [row][column], where each cell is 255
			// with probability 0.1 and 0 otherwise.
			for (int height = 0; height < canvas.Item2; height++)
			{
				pixels.Add(new JsArray<dynamic>());
				for (int width = 0; width < canvas.Item1; width++)
				{
					pixels[height].Add(JS.random() < 0.1 ? 255 : 0);
				}
			}

			double angle = 0;

			#region _Do() local method declaration

			void animate()
			{
				var xOff = canvas.Item1 / 2;
				var yOff = canvas.Item2 / 2;
			
				// Rounding can yield 119 or 58, one past the grid; the bounds check after each
				// rotation step ends the trace before such a point is used as an index.
				double startX = (int)Math.Round(JS.random() * canvas.Item1)	;
				double startY = (int)Math.Round(JS.random() * canvas.Item2);
			
				// The angle persists across frames and only decreases, so the per-step rotation
				// grows each frame. animate never clears the canvas, so earlier traces stay
				// visible.
				angle -= 0.005;
			
				double x = 0;
			
				for (int i = 0; i < 100; i++)
				{
					x++;
					startX =	(int)Math.Round(xOff + (startX - xOff) * Math.Cos(angle) - (startY - yOff) * Math.Sin(angle));
					// This reads the startX already updated on the line above.
					startY =	(int)Math.Round(yOff + (startX - xOff) * Math.Sin(angle) + (startY - yOff) * Math.Cos(angle) );
					// Leaving the grid ends the trace, which keeps the indexing below within
					// bounds.
					if (startX < 0 || startX >= canvas.Item1 || startY < 0 || startY >= canvas.Item2) break;
					// Bright grid cells draw white. Other cells draw the step count over 10, from
					// 0.1 at step 1 up to 10 at step 100.
					if (pixels[(int)startY][(int)startX] == 255)
					{
						ctx.drawPixel(startX, startY, ConsoleColor.White);
					} else ctx.drawPixel(startX, startY, x / 10);
				}
			}

			#endregion

			int i = 0;
			bool _do = true;
			long lastGameFrameRef = GameEngine.Frame;
			while (ActionFactory.CurrentBackground == "BG_JsPort_DistortVortex")
			{
				if (GameEngine.Frame == lastGameFrameRef) 
				{
					Thread.Sleep(15);
					continue;
				}
				lastGameFrameRef = GameEngine.Frame;
				i++;

				animate();
				ctx.flush(layer);
			}
		};

		public Action<ScenePackage> BG_JsPort_HyperTile => pck =>
		{
			var layer = pck.Raster.AddNewLayer<CharLayer>();
			layer.SetTransparent();

			int canvasWidth = 119;
			int canvasHeight = 58;
			var canvas = (canvasWidth, canvasHeight);
			var ctx = new Canvas(canvasWidth, canvasHeight, "black");
			double angle = 0;

			#region _Do() local method declaration

			void animate()
			{
				// Clears the canvas each frame because the whole grid is redrawn at the new angle.
				ctx.fillAll();

				for (int height = 0; height < canvas.Item2; height++)
				{
					for (int width = 0; width < canvas.Item1; width++)
					{
						// Rotates each cell about the canvas centre (59, 29 by integer division),
						// then offsets x by 29 and y by 59. At angle 0 this gives x = width − 30
						// and y = height + 30.
						var x = (width - canvas.Item1 / 2) * JS.cos(angle) - (height - canvas.Item2 / 2) * JS.sin(angle) + canvas.Item2 / 2;
						var y = (width - canvas.Item1 / 2) * JS.sin(angle) + (height - canvas.Item2 / 2) * JS.cos(angle) + canvas.Item1 / 2;
						if (x < 0 || x >= canvas.Item1 || y < 0 || y >= canvas.Item2) continue;
						// Multiples of 9 are tested first because they are also multiples of 3. So
						// every 9th row or column draws gray, the other 3rd rows or columns draw
						// white, and all other cells are left black.
						if (height % 9 == 0 || width % 9 == 0) ctx.drawPixel((int)Math.Round(x), (int)Math.Round(y), ConsoleColor.Gray);
						else if (height % 3 == 0 || width % 3 == 0) ctx.drawPixel((int)Math.Round(x), (int)Math.Round(y), ConsoleColor.White);
					}
				}
				angle += 0.0005;
			}

			#endregion

			int i = 0;
			bool _do = true;
			long lastGameFrameRef = GameEngine.Frame;
			while (ActionFactory.CurrentBackground == "BG_JsPort_HyperTile")
			{
				if (GameEngine.Frame == lastGameFrameRef)
				{
					Thread.Sleep(15);
					continue;
				}
				lastGameFrameRef = GameEngine.Frame;
				i++;

				animate();
				ctx.flush(layer);
			}
		};

		public Action<ScenePackage> BG_JsPort_FIELD_LargeSineMeteor => pck =>
		{
			var layer = pck.Raster.AddNewLayer<CharLayer>();
			layer.SetTransparent();

			int canvasWidth = 119;
			int canvasHeight = 58;
			var canvas = (canvasWidth, canvasHeight);
			var ctx = new Canvas(canvasWidth, canvasHeight, "black");
			// yOff rises by 0.04 per frame and drives both the sine phase and the shape of the
			// bands. animate does not clear the canvas, so pixels accumulate.
			double xOff = 0, yOff = 0;

			#region _Do() local method declaration

			void animate()
			{
				double Amax = 2;
				double Bmin = -2, Bmax = 1;
				double Cmin = -1, Cmax = 1;
				for (int height = 0; height < canvas.Item2; height++)
				{
					for (int width = 0; width < canvas.Item1; width++)
					{
						double A = Math.Sin(JS.PI / 5 * ((double)width / canvas.Item1) + yOff) * Amax;
						// Maps the row linearly from −2 at the top toward 1 at the bottom; row 29
						// gives −0.5.
						double B = (Bmax - Bmin) * ((double)height / canvas.Item2) + Bmin;
						// sin(...) is in [−1, 1], so C is in [−3, 1].
						double C = Math.Sin(JS.PI / 6 * (A + 0.9)) * (Cmax - Cmin) + Cmin;
						// Draws a horizontal band from row 20(1+2·yOff) to row 21(1+2·yOff). At
						// yOff = 0 those are rows 20–21. The band moves down and widens, and its
						// top passes row 57 once yOff exceeds 0.925, about 24 frames in.
						if ((1 + yOff * 2) * 20 <= height && height <= (1 + yOff * 2) * 21) ctx.drawPixel(width, height, ConsoleColor.White);
						else if (B * ((1 + yOff * 4) * 7 - 3.5) - A <= C && C <= B * ((1 + yOff * 4) * 7 + 3.5) + A) ctx.drawPixel(width, height, ConsoleColor.White);
					}
				}
				if (xOff < 0) xOff += 2;
				yOff += 0.04;
			}

			#endregion

			int i = 0;
			bool _do = true;
			long lastGameFrameRef = GameEngine.Frame;
			while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_LargeSineMeteor")
			{
				if (GameEngine.Frame == lastGameFrameRef)
				{
					Thread.Sleep(15);
					continue;
				}
				lastGameFrameRef = GameEngine.Frame;
				i++;

				animate();
				ctx.flush(layer);
			}
		};

		public Action<ScenePackage> BG_JsPort_FIELD_LeftHorizontalBarSpikes => pck =>
		{
			var layer = pck.Raster.AddNewLayer<CharLayer>();
			layer.SetTransparent();

			int canvasWidth = 119;
			int canvasHeight = 58;
			var canvas = (canvasWidth, canvasHeight);
			var ctx = new Canvas(canvasWidth, canvasHeight, "black");
			var waveSpeed = 0.01;
			var waveAmp = 4d;
			double wavePhase = 0;
			double boxX = 0;
			double boxW = canvas.Item1;
			double boxH = canvas.Item2;

			#region _Do() local method declaration

			void animate()
			{
				// Wraps the phase at 2π so it stays small however long the effect runs.
				wavePhase = (wavePhase + waveSpeed) % (JS.PI * 2);
				double halfH = boxH / 2;
				for (int py = 0; py < boxH; py++)
				{
					// dy is the distance from the middle row, so distFromMid is 1 at the middle
					// and falls to 0 at the top and bottom edges.
					double dy = Math.Abs(py - halfH);
					double sinOffset = Math.Sin(wavePhase + dy * 0.1) * waveAmp;
					double distFromMid = Math.Pow(1 - dy / halfH, 1);
					double spikeLength = distFromMid * 30;
					double maxX = boxW - waveAmp + sinOffset + spikeLength;
					if (boxX < maxX) ctx.drawPixel((int)boxX, py, ConsoleColor.White);
				}
				// Keeps boxX in [0, 1), so (int)boxX is 0 and pixels go to column 0.
				boxX = (boxX + 0.05) % 1;
			}

			#endregion

			int i = 0;
			bool _do = true;
			long lastGameFrameRef = GameEngine.Frame;
			while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_LeftHorizontalBarSpikes")
			{
				if (GameEngine.Frame == lastGameFrameRef)
				{
					Thread.Sleep(15);
					continue;
				}
				lastGameFrameRef = GameEngine.Frame;
				i++;

				animate();
				ctx.flush(layer);
			}
		};

		public Action<ScenePackage> BG_JsPort_FIELD_LineBarGraphBundles => pck =>
		{
			var layer = pck.Raster.AddNewLayer<CharLayer>();
			layer.SetTransparent();

			int canvasWidth = 119;
			int canvasHeight = 58;
			var canvas = (canvasWidth, canvasHeight);
			var ctx = new Canvas(canvasWidth, canvasHeight, "black");
			var waveCount = 10;
			var waves = new JsArray<JsArray<dynamic>>();
			for (int i = 0; i < waveCount; i++)
			{
				waves.push(new JsArray<dynamic>());
				for (int x = 0; x < canvas.Item1; x++)
				{
					dynamic _obj = JS.Object();
					_obj.x = x;
					// Seeds bundle i column x at sin(π(i+x)/11) · 29. The result can be negative.
					_obj.y = JS.sin(JS.PI * (i + x) / (waveCount + 1)) * (canvas.Item2 / 2);
					_obj.speed = JS.random() * 0.1 + 0.01;
					waves[i].push(_obj);
				}
			}

			#region _Do() local method declaration

			void animate()
			{
				for (int i = 0; i < waves.Length; i++)
				{
					for (int w = 0; w < waves[i].Length; w++)
					{
						// Each bar grows by its own speed, between 0.01 and 0.11 per frame.
						waves[i][w].y += waves[i][w].speed;

						// Draws from the bottom row up: a white centre column plus dim (30,30,30)
						// neighbours, stopping once the drawn height reaches y. For y = 3.5 this
						// draws rows 57 down to 53; a negative y draws only row 57.
						for (int h = canvas.Item2 - 1; h >= 0; h--)
						{
							ctx.drawPixel(waves[i][w].x, h, ConsoleColor.White);
							if (waves[i][w].x > 0) ctx.drawPixel(waves[i][w].x - 1, h, (30, 30, 30));
							if (waves[i][w].x < canvas.Item1 - 1) ctx.drawPixel(waves[i][w].x + 1, h, (30, 30, 30));
							if (canvas.Item2 - 1 - h >= waves[i][w].y) break;
							waves[i][w].y += 0;
						}

						// Removes a bar once its height passes 87 (58 × 1.5). The canvas is not
						// cleared, so its column stays drawn.
						if (waves[i][w].y > canvas.Item2 * 1.5) waves[i].splice(w, 1);
					}
				}
			}

			#endregion

			int tick = 0;
			bool _do = true;
			long lastGameFrameRef = GameEngine.Frame;
			while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_LineBarGraphBundles")
			{
				if (GameEngine.Frame == lastGameFrameRef)
				{
					Thread.Sleep(15);
					continue;
				}
				lastGameFrameRef = GameEngine.Frame;
				tick++;

				animate();
				ctx.flush(layer);
			}
		};

		public Action<ScenePackage> BG_JsPort_FIELD_LineBlur => pck =>
		{
			var layer = pck.Raster.AddNewLayer<CharLayer>();
			layer.SetTransparent();

			int canvasWidth = 119;
			int canvasHeight = 58;
			var canvas = (canvasWidth, canvasHeight);
			var ctx = new Canvas(canvasWidth, canvasHeight, "black");
			double rotationX = 0;
			double rotationY = 0;

			#region _Do() local method declaration

			void animate()
			{
				var step = 2;
				var scl = 5;
				// Samples every second cell, 60 columns by 29 rows.
				for (int y = 0; y < canvas.Item2; y += step)
				{
					for (int x = 0; x < canvas.Item1; x += step)
					{
						// Both operands are int, so this is integer division by 39 and yields −1
						// to 2. For example, x = 0 gives −1, x = 40 gives 0, x = 78 gives 1 and x
						// = 118 gives 2. cornerY likewise divides by 19.
						var cornerX = (x - canvas.Item1 / 3) / (canvas.Item1 / 3);
						var cornerY = (y - canvas.Item2 / 3) / (canvas.Item2 / 3);
						var delta = (JS.pow(cornerX, 2) - JS.pow(cornerY, 2)) * 3;
						// theta follows tan(rotationX), which climbs steeply near its poles, while
						// phi follows sin(rotationY) and stays within ±1 of delta.
						var theta = delta + JS.tan(rotationX);
						var phi = delta + JS.sin(rotationY);
						var noise = JS.sqrt(JS.pow(cornerX - theta, 2) + JS.pow(cornerY - phi, 2)) * scl;
						ctx.drawPixel(x, y, (int)Math.Round(255 * noise));
					}
				}
				rotationX += 0.015;
				rotationY += 0.015;
			}

			#endregion

			int i = 0;
			bool _do = true;
			long lastGameFrameRef = GameEngine.Frame;
			while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_LineBlur")
			{
				if (GameEngine.Frame == lastGameFrameRef)
				{
					Thread.Sleep(15);
					continue;
				}
				lastGameFrameRef = GameEngine.Frame;
				i++;

				animate();
				ctx.flush(layer);
			}
		};

		public Action<ScenePackage> BG_JsPort_FIELD_LineSnowfall => pck =>
		{
			var layer = pck.Raster.AddNewLayer<CharLayer>();
			layer.SetTransparent();

			int canvasWidth = 119;
			int canvasHeight = 58;
			var canvas = (canvasWidth, canvasHeight);
			var ctx = new Canvas(canvasWidth, canvasHeight, "black");
			// One entry per cell, 6902 in total, stored row-major; entry 120 is x = 1, y = 1.
			var frameCount = canvasWidth * canvasHeight;
			var pixels = new JsArray<dynamic>();
			var frames = new JsArray<JsArray<dynamic>>();
			for (int i = 0; i < frameCount; i++)
			{
				dynamic _obj = JS.Object();
				_obj.x = i % canvasWidth;
				_obj.y = i / canvasWidth;
				pixels.push(_obj);
			}
			// Builds ten lists that each hold the same 6902 objects in the same order.
			for (int i = 0; i < 10; i++)
			{
				var Flower = new JsArray<dynamic>();
				for (int j = 0; j < frameCount; j++)
				{
					Flower.push(pixels[j]);
				}
				frames.push(Flower);
			}
			double counter = 0;
			int animationIndex = 0;

			#region _Do() local method declaration

			void animate()
			{
				var x = canvas.Item1 / 2; var y = canvas.Item2 / 2; 

				animationIndex = (int)Math.Floor(JS.random() * frames.Length);

				var fr = frames[animationIndex];

				// counter grows by 0.25 per call and three calls run per engine frame, so count
				// advances by 0.75 per frame until it stops at the last index, 6901.
				var count = Math.Min((int)Math.Floor(counter), fr.Length - 1);
				for (int i = 0; i < count; i++)
				{
					// Fills every cell before the head in row-major order, so the white area grows
					// row by row from the top-left.
					ctx.drawPixel(fr[i].x, fr[i].y, ConsoleColor.White);
				}
				// Marks the cells 350 and 700 steps behind the head with the values 75 and 170,
				// then marks the head itself with (255,255,255).
				if (count >= 350) ctx.drawPixel(fr[count - 350].x, fr[count - 350].y, 75);
				if (count >= 700) ctx.drawPixel(fr[count - 700].x, fr[count - 700].y, 170);
				ctx.drawPixel(fr[count].x, fr[count].y, (255, 255, 255));
				counter += 0.25;
			}

			#endregion

			int tick = 0;
			bool _do = true;
			long lastGameFrameRef = GameEngine.Frame;
			while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_LineSnowfall")
			{
				if (GameEngine.Frame == lastGameFrameRef)
				{
					Thread.Sleep(15);
					continue;
				}
				lastGameFrameRef = GameEngine.Frame;
				tick++;

				animate();
				animate();
				animate();
				ctx.flush(layer);
			}
		};

		public Action<ScenePackage> BG_JsPort_FIELD_LineSquaresProjection => pck =>
		{
			var layer = pck.Raster.AddNewLayer<CharLayer>();
			layer.SetTransparent();

			int canvasWidth = 119;
			int canvasHeight = 58;
			var canvas = (canvasWidth, canvasHeight);
			var ctx = new Canvas(canvasWidth, canvasHeight, "black");
			var linesX = new JsArray<double>();
			var linesY = new JsArray<double>();
			var lineSpeedsX = new JsArray<double>();
			var lineSpeedsY = new JsArray<double>();
			// Creates 50 points with random positions and per-axis velocities in [−0.05, 0.05).
			for (int i = 0; i < 50; i++)
			{
				linesX.push(JS.random() * canvas.Item1);
				linesY.push(JS.random() * canvas.Item2);
				lineSpeedsX.push(JS.random() * 0.1 - 0.05);
				lineSpeedsY.push(JS.random() * 0.1 - 0.05);
			}

			#region _Do() local method declaration

			void animate()
			{
				for (int i = 0; i < linesX.Length; i++)
				{
					linesX[i] += lineSpeedsX[i];
					linesY[i] += lineSpeedsY[i];

					// A velocity flips only after the point has passed an edge, so a point can sit
					// slightly outside the canvas for a step.
					if (linesX[i] > canvas.Item1 || linesX[i] < 0) lineSpeedsX[i] *= -1;
					if (linesY[i] > canvas.Item2 || linesY[i] < 0) lineSpeedsY[i] *= -1;

					for (int j = 0; j < linesX.Length; j++)
					{
						// Visits each pair only once because j starts at i. j == i gives distance
						// 0 and opacity 1.
						if (i > j) continue;
						var x1 = linesX[i];
						var x2 = linesX[j];
						var y1 = linesY[i];
						var y2 = linesY[j];
						var distance = JS.sqrt(JS.pow(x1 - x2, 2) + JS.pow(y1 - y2, 2));
						// Opacity falls linearly with distance: 25 gives 0.5, and 50 or more draws
						// nothing.
						var opacity = 1 - distance / 50;
						if (opacity <= 0) continue;
						ctx.drawLine(x1, y1, x2, y2, opacity);
					}
				}
			}

			#endregion

			int tick = 0;
			bool _do = true;
			long lastGameFrameRef = GameEngine.Frame;
			while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_LineSquaresProjection")
			{
				if (GameEngine.Frame == lastGameFrameRef)
				{
					Thread.Sleep(15);
					continue;
				}
				lastGameFrameRef = GameEngine.Frame;
				tick++;

				animate();
				ctx.flush(layer);
			}
		};

		public Action<ScenePackage> BG_JsPort_FIELD_LivingCell => pck =>
		{
			var layer = pck.Raster.AddNewLayer<CharLayer>();
			layer.SetTransparent();

			int canvasWidth = 119;
			int canvasHeight = 58;
			var canvas = (canvasWidth, canvasHeight);
			var ctx = new Canvas(canvasWidth, canvasHeight, "black");
			int frame = 0;

			var state = new JsArray<dynamic>();
			// state[0] is white; new int[3] holds zeros, so state[1] is black.
			state.push(new int[] { 255, 255, 255 });
			state.push(new int[3]);

			int i = 0;
			bool _do = true;
			// One frame: the canvas takes the second state colour, and a cell in the first colour sits in
			// the middle, its radius swelling and shrinking with the frame counter i.
			void animate()
			{
				int[] back = state[1], cell = state[0];
				for (int y = 0; y < canvas.Item2; y++)
					for (int x = 0; x < canvas.Item1; x++)
						ctx.drawPixel(x, y, (back[0], back[1], back[2]));
				// i counts engine frames, so the radius swings between 5 and 15 over about 63
				// frames. At i = 16, sin(1.6) ≈ 1 and the radius is about 15.
				double radius = 10 + 5 * JS.sin(i * 0.1);
				for (int y = 0; y < canvas.Item2; y++)
					for (int x = 0; x < canvas.Item1; x++)
						if (JS.hypot(x - canvas.Item1 / 2, y - canvas.Item2 / 2) <= radius)
							ctx.drawPixel(x, y, (cell[0], cell[1], cell[2]));
			}

			long lastGameFrameRef = GameEngine.Frame;
			while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_LivingCell")
			{
				if (GameEngine.Frame == lastGameFrameRef)
				{
					Thread.Sleep(15);
					continue;
				}
				lastGameFrameRef = GameEngine.Frame;
				// i is incremented before animate, so the first drawn frame uses i = 1.
				i++;

				animate();
				ctx.flush(layer);
			}
		};
	}
}
