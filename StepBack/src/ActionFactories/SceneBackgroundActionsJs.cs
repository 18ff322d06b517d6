/*
 * Builds the scene-background actions. Each property returns a new delegate that, when run with a
 * ScenePackage, adds a transparent character layer to its raster, sets up a canvas (119 by 58
 * except in Highway) and scene state, then loops for as long as ActionFactory.CurrentBackground
 * still equals that background's name. Inside the loop it waits for GameEngine.Frame to change,
 * then hands the state to a drawing step and, except in SpinningStar, flushes the canvas onto the
 * layer. Selecting a different background is what ends a running delegate's loop.
 */
using System;
using System.Threading;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;

namespace StepBack.ActionFactories
{
	internal partial class SceneBackgroundActions
	{
		public Action<ScenePackage> BG_JsPort_GravityParticles
		{
			get => new Action<ScenePackage>(pck =>
			{
				var layer = pck.Raster.AddNewLayer<CharLayer>();
				layer.SetTransparent();

				var canvasWidth = 119;
				var canvasHeight = 58;
				var canvas = (canvasWidth, canvasHeight);
				var ctx = new Canvas(canvasWidth, canvasHeight, "black");
				var particles = JS.Array();

				// Seeds 100 particles at uniformly random positions across the whole canvas, each
				// created with 1 as CreateParticle's third argument.
				for (var i = 0; i < 100; i++)
				{
					particles.push(CreateParticle(JS.random() * canvas.Item1, JS.random() * canvas.Item2, 1));
				}

				var frameCount = 0;
				var running = true;
				// The state is passed by ref to DrawParticles each frame, so any reassignment it
				// makes is kept for the next frame.
				var scene = new GravityParticlesState { ctx = ctx, canvas = canvas, particles = particles };
				var oldFrame = GameEngine.Frame;
				while (ActionFactory.CurrentBackground == "BG_JsPort_GravityParticles")
				{
					// Frame gate: while the engine frame has not advanced, sleep 15 ms and recheck
					// the loop condition. This gives one update per engine frame, and a background
					// switch is noticed within about 15 ms while idle.
					if (GameEngine.Frame == oldFrame)
					{
						Thread.Sleep(15);
						continue;
					}
					oldFrame = GameEngine.Frame;
					frameCount++;
					DrawParticles(ref scene);
					ctx.flush(layer);
				}
			});
		}
		public Action<ScenePackage> BG_JsPort_BouncyParticles
		{
			get => new Action<ScenePackage>(pck =>
			{
				var layer = pck.Raster.AddNewLayer<CharLayer>();
				layer.SetTransparent();

				var canvasWidth = 119;
				var canvasHeight = 58;
				var canvas = (canvasWidth, canvasHeight);
				var ctx = new Canvas(canvasWidth, canvasHeight, "black");
				var ctx2 = new Canvas(canvasWidth, canvasHeight, "black");
				var particles = JS.Array();
				var particles2 = JS.Array();

				// Two separate sets of 10 particles, each drawn on its own canvas. The first set
				// is created with 0.69 and the second with 0.42 as CreateParticle's third
				// argument.
				for (var i = 0; i < 10; i++)
				{
					particles.push(CreateParticle(JS.random() * canvas.Item1, JS.random() * canvas.Item2, 0.69));
					particles2.push(CreateParticle(JS.random() * canvas.Item1, JS.random() * canvas.Item2, 0.42));
				}

				var frameCount = 0;
				var running = true;
				var scene = new BouncyParticlesState { canvas = canvas, ctx = ctx, ctx2 = ctx2, particles = particles, particles2 = particles2 };
				var oldFrame = GameEngine.Frame;
				while (ActionFactory.CurrentBackground == "BG_JsPort_BouncyParticles")
				{
					if (GameEngine.Frame == oldFrame)
					{
						Thread.Sleep(15);
						continue;
					}
					oldFrame = GameEngine.Frame;
					frameCount++;
					SetupParticleLayers(ref scene);
					// ctx2 is flushed first and ctx second, with true, so ctx's output is applied
					// to the layer last.
					ctx2.flush(layer);
					ctx.flush(layer, true);
				}
			});
		}
		public Action<ScenePackage> BG_JsPort_LinkedParticles
		{
			get => new Action<ScenePackage>(pck =>
			{
				var layer = pck.Raster.AddNewLayer<CharLayer>();
				layer.SetTransparent();

				var canvasWidth = 119;
				var canvasHeight = 58;
				var canvas = (canvasWidth, canvasHeight);
				var ctx = new Canvas(canvasWidth, canvasHeight, "black");
				var points = JS.Array();

				for (var i = 0; i < 100; i++)
				{
					var point = JS.Object();
					point.x = JS.random() * canvas.Item1;
					point.y = JS.random() * canvas.Item2;
					// Velocity components are uniform in [-0.2, 0.2). For example, a random 0.75
					// gives (0.25) * 2 * 0.2 = 0.1, and a random 0 gives -0.2.
					point.dx = (JS.random() - 0.5) * 2 * 0.2;
					point.dy = (JS.random() - 0.5) * 2 * 0.2;

					points.push(point);
				}

				var frameCount = 0;
				var running = true;
				var scene = new LinkedParticlesState { ctx = ctx, canvas = canvas, points = points };
				var oldFrame = GameEngine.Frame;
				while (ActionFactory.CurrentBackground == "BG_JsPort_LinkedParticles")
				{
					if (GameEngine.Frame == oldFrame)
					{
						Thread.Sleep(15);
						continue;
					}
					oldFrame = GameEngine.Frame;
					frameCount++;
					DrawPointNetwork(ref scene);
					ctx.flush(layer);
				}
			});
		}
		public Action<ScenePackage> BG_JsPort_Highway
		{
			get => new Action<ScenePackage>(pck =>
			{
				var layer = pck.Raster.AddNewLayer<CharLayer>();
				layer.SetTransparent();

				// Width is rounded down to even: 119 gives 119 - 1 = 118, and 120 stays 120.
				var _ = layer.Width % 2;
				var div2Width = layer.Width - _;

				var __ = layer.Height % 2;
				// Height is rounded down to even and then doubled, so 29 gives (29 - 1) * 2 = 56.
				// The canvas has twice as many rows as the layer.
				var mul2Height = (layer.Height - __) * 2;

				var canvas = (div2Width, mul2Height);

				var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

				var speed = 0.2;
				var lines = new JsArray<object>();
				var sideLines = new JsArray<object>();
				// The start row is 35% of the canvas height and the start length is 15% of its
				// width, so a 118 by 56 canvas gives 19.6 and 17.7.
				var startY = canvas.Item2 * 0.35;
				var startLength = canvas.Item1 * 0.15;
				var gap = 15;
				var sprite = "█▓▒░";

				var frameCount = 0;
				var highway = new HighwayState { canvas = canvas, ctx = ctx, speed = speed, lines = lines, sideLines = sideLines, startY = startY, startLength = startLength, gap = gap };
				var oldFrame = GameEngine.Frame;
				while (ActionFactory.CurrentBackground == "BG_JsPort_Highway")
				{
					if (GameEngine.Frame == oldFrame)
					{
						Thread.Sleep(15);
						continue;
					}
					oldFrame = GameEngine.Frame;
					frameCount++;

					// Here the per-frame update is a method on the state object rather than a
					// helper taking it by ref.
					highway.DrawFrame();

					ctx.flush(layer);
				}
			});
		}
		public Action<ScenePackage> BG_JsPort_SpinningStar
		{
			get => new Action<ScenePackage>(pck =>
			{
				var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
				WorkLayer.SetTransparent();

				var canvasWidth = 119;
				var canvasHeight = 58;
				var canvas = (canvasWidth, canvasHeight);
				var ctx = new Canvas(canvasWidth, canvasHeight, "black");

				var frameCount = 0;
				var stars = new JsArray<object>();

				var tick = 0;
				var running = true;
				// The scene is given WorkLayer directly, and this loop never calls flush on ctx.
				var scene = new StarBackgroundScene { WorkLayer = WorkLayer, canvas = canvas, ctx = ctx, frameCount = frameCount, stars = stars };
				var oldFrame = GameEngine.Frame;
				while (ActionFactory.CurrentBackground == "BG_JsPort_SpinningStar")
				{
					if (GameEngine.Frame == oldFrame)
					{
						Thread.Sleep(15);
						continue;
					}
					oldFrame = GameEngine.Frame;
					tick++;

					// On the first new frame the star update runs 2469 times at once, so the scene
					// starts as if that many frames had already passed. After that it advances one
					// step per frame.
					if (running)
					{
						running = false;
						for (int i = 0; i < 2469; i++)
							scene.BackgroundStarUpdate();
					}
					else
					{
						scene.BackgroundStarUpdate();
					}
				}
			});
		}
		public Action<ScenePackage> BG_JsPort_MeltingWeb
		{
			get => new Action<ScenePackage>(pck =>
			{
				var layer = pck.Raster.AddNewLayer<CharLayer>();
				layer.SetTransparent();

				var canvasWidth = 119;
				var canvasHeight = 58;
				var canvas = (canvasWidth, canvasHeight);
				var ctx = new Canvas(canvasWidth, canvasHeight, "black");

				var frameCount = 0;

				var running = true;
				var scene = new MeltingWebState { ctx = ctx, canvas = canvas };
				var oldFrame = GameEngine.Frame;
				while (ActionFactory.CurrentBackground == "BG_JsPort_MeltingWeb")
				{
					if (GameEngine.Frame == oldFrame)
					{
						Thread.Sleep(15);
						continue;
					}
					oldFrame = GameEngine.Frame;
					frameCount++;

					// The wave background is redrawn on frame 3 and on every 64th frame (64, 128,
					// …). Between redraws the pass below only decays and shifts what is already in
					// the buffer.
					if (frameCount % 64 == 0 || frameCount == 3)
					{
						DrawWaveBackground(ref scene);
					}

					var rand = Globals.IntemporalRandom;
					for (int y = 0; y < canvas.canvasHeight; y++)
					{
						for (int x = 0; x < canvas.canvasWidth; x++)
						{
							var exist = ctx.pixelBuffer[y][x] > 0;
							if (exist)
							{
								// Next(100) returns 0 to 99, so 70 to 99 melt. That is a 30%
								// chance per lit cell per frame.
								var should_melt = rand.Next(100) > 69;
								if (should_melt)
								{
									// Each melt lowers the value by 8, clamped at 0. For example,
									// 20 becomes 12, then 4, then 0, after which the cell counts
									// as empty and is skipped.
									var new_color = ctx.pixelBuffer[y][x] - 8;
									if (new_color < 0)
										new_color = 0;
									// Draws of 80 to 99 (20%) move the melted value one row down
									// and overwrite that cell. Because rows are scanned top-down,
									// a moved value can be visited again later in the same pass.
									var should_transport = rand.Next(100) > 79;
									if (should_transport)
									{
										ctx.pixelBuffer[y][x] = 0;
										// On the bottom row the cell is cleared and nothing is
										// written, because row y + 1 would be past the buffer.
										if (y < canvasHeight - 1)
											ctx.pixelBuffer[y + 1][x] = (byte)new_color;
									}
									else
									{
										ctx.pixelBuffer[y][x] = (byte)new_color;
									}
								}
							}
						}
					}

					ctx.flush(layer);
				}
			});
		}
		public Action<ScenePackage> BG_JsPort_Spike
		{
			get => new Action<ScenePackage>(pck =>
			{
				var layer = pck.Raster.AddNewLayer<CharLayer>();
				layer.SetTransparent();

				var canvasWidth = 119;
				var canvasHeight = 58;
				var canvas = (canvasWidth, canvasHeight);
				var ctx = new Canvas(canvasWidth, canvasHeight, "black");

				var stars = new JsArray<object>();
				var frameCount = 0;

				var tick = 0;
				var running = true;
				// getSplashWorkedYet returns a callable built once from ctx and canvas. It is
				// invoked once per new frame, just before the flush.
				var spike = getSplashWorkedYet(ctx, canvas);
				var oldFrame = GameEngine.Frame;
				while (ActionFactory.CurrentBackground == "BG_JsPort_Spike")
				{
					if (GameEngine.Frame == oldFrame)
					{
						Thread.Sleep(15);
						continue;
					}
					oldFrame = GameEngine.Frame;
					tick++;

					spike();

					ctx.flush(layer);
				}
			});
		}
		public Action<ScenePackage> BG_JsPort_PulseWave
		{
			get => new Action<ScenePackage>(pck =>
			{
				var layer = pck.Raster.AddNewLayer<CharLayer>();
				layer.SetTransparent();

				var canvasWidth = 119;
				var canvasHeight = 58;
				var canvas = (canvasWidth, canvasHeight);
				var ctx = new Canvas(canvasWidth, canvasHeight, "black");

				var running = true;
				var oldFrame = GameEngine.Frame;
				var frameCount = 0;
				var t = 0.0;
				var t2 = 0.0;
				var scene = new PulseWaveState { ctx = ctx, canvas = canvas, t = t, t2 = t2 };

				while (ActionFactory.CurrentBackground == "BG_JsPort_PulseWave")
				{
					if (GameEngine.Frame == oldFrame)
					{
						Thread.Sleep(15);
						continue;
					}
					oldFrame = GameEngine.Frame;
					frameCount++;

					// The zigzag is redrawn only on even frames, but the canvas is flushed every
					// frame, so each drawing is flushed on two consecutive frames.
					if (frameCount % 2 == 0)
					{
						DrawZigzagBackground(ref scene);
					}

					ctx.flush(layer);
				}
			});
		}
		public Action<ScenePackage> BG_JsPort_SinWiggling
		{
			get => new Action<ScenePackage>(pck =>
			{
				var layer = pck.Raster.AddNewLayer<CharLayer>();
				layer.SetTransparent();

				var canvasWidth = 119;
				var canvasHeight = 58;
				var canvas = (canvasWidth, canvasHeight);
				var ctx = new Canvas(canvasWidth, canvasHeight, "black");
				var points = new JsArray<object>();
				var _ = 0;

				// Points start on row y = 0 with dx = 0. Each gets dy in [0, 0.2), amplitude in
				// [0.5, 1) and frequency in [0.05, 0.25).
				for (var i = 0; i < 100; i++)
				{
					var point = JS.Object();
					point.x = JS.random() * canvas.Item1;
					point.y = 0;
					point.dx = 0;
					point.dy = JS.random() * 0.2;
					point.amplitude = JS.random() * 0.5 + 0.5;
					point.frequency = (JS.random() * 0.2) + 0.05;

					points.push(point);
				}

				var frameCount = 0;
				var scene = new SinWigglingState { ctx = ctx, canvas = canvas, points = points };
				var oldFrame = GameEngine.Frame;
				var running = true;
				while (ActionFactory.CurrentBackground == "BG_JsPort_SinWiggling")
				{
					if (GameEngine.Frame == oldFrame)
					{
						Thread.Sleep(15);
						continue;
					}
					oldFrame = GameEngine.Frame;
					frameCount++;

					// The state goes to arg by ref, so changes it makes to the points carry into
					// the next frame.
					arg(ref scene);

					ctx.flush(layer);
				}
			});
		}
	}
}
