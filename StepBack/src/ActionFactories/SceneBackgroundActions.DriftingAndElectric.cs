/*
 * Each property returns an animated background routine for a ScenePackage. The routine adds a
 * transparent CharLayer to the package's raster, builds a 119 by 58 canvas cleared to black, and
 * seeds the scene's starting state. It then loops for as long as ActionFactory.CurrentBackground
 * holds that property's own name. Each pass waits for GameEngine.Frame to change, advances the
 * scene one step and flushes the canvas onto the layer, so the routine holds its calling thread
 * until another background is chosen.
 */
using System;

using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;

using static StepBack.ActionFactories.ActionFactory;

namespace StepBack.ActionFactories
{
	partial class SceneBackgroundActions
	{

		public Action<ScenePackage> BG_JsPort_DriftingDots
		{
			// Nothing is built until the returned lambda runs, and each run creates its own layer,
			// canvas and state.
			get => (ScenePackage pck) =>
			{
				var r = pck.Raster.AddNewLayer<CharLayer>(); r.SetTransparent();

				// The canvas tuple has unnamed items here, so Item1 is the width 119 and Item2 the
				// height 58.
				var canvas = (119, 58);
				var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

				var waves = JS.Array();
				for (int i = 0; i < 10; i++)
				{
					dynamic wave = JS.Object();
					wave.x = JS.random() * canvas.Item1;
					wave.y = JS.random() * canvas.Item2;
					// A draw of 0.25 gives 0.25 * 2 - 1 = -0.5, so a draw below 0.5 sends the dot
					// left or up and one above 0.5 sends it right or down.
					wave.speedX = JS.random() * 2 - 1;
					wave.speedY = JS.random() * 2 - 1;

					waves.push(wave);
				}

				int frameCount = 0;
				var running = true;
				var scene = new WaveState { ctx = ctx, canvas = canvas, waves = waves };
				var lastframe = GameEngine.Frame;

				// The literal must equal the value CurrentBackground holds while this background
				// is active; once that value changes, the loop ends and the routine returns.
				while (ActionFactory.CurrentBackground == "BG_JsPort_DriftingDots")
				{
					// Sleeping 15 ms while the engine frame is unchanged means at most one step is
					// drawn per engine frame, and the thread does not spin.
					if (GameEngine.Frame == lastframe) { System.Threading.Thread.Sleep(15); continue; }
					lastframe = GameEngine.Frame;

					frameCount++;
					// The state goes in by ref, so what DrawWaves changes in it carries into the
					// next pass.
					DrawWaves(ref scene);

					// Flush runs once per drawn step, after the whole step is on the canvas.
					ctx.flush(r);
				}
			};
		}

		public Action<ScenePackage> BG_JsPort_FIELD_DrillBit
		{
			get => (ScenePackage pck) =>
			{
				var r = pck.Raster.AddNewLayer<CharLayer>(); r.SetTransparent();

				// This canvas tuple names its items, so the code reads width and height instead of
				// Item1 and Item2.
				var canvas = (width: 119, height: 58);
				var ctx = new Canvas(canvas.width, canvas.height, "black");

				double frameCounter = 0.0;
				int frame = 0;
				bool running = true;

				var freq = 2;

				var scene = new StaticDotsState { ctx = ctx, canvas = canvas, frameCounter = frameCounter };
				var lastframe = GameEngine.Frame;

				while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_DrillBit")
				{
					// This loop polls every 16 ms rather than 15, with the same one-step-per-frame
					// rule.
					if (GameEngine.Frame == lastframe) { System.Threading.Thread.Sleep(16); continue; }
					lastframe = GameEngine.Frame;

					frame++;
					DrawStaticDots(ref scene);

					ctx.flush(r);
				}
			};
		}


		public Action<ScenePackage> BG_JsPort_FIELD_DroppingSignalLines
		{
			get => (ScenePackage pck) =>
			{
				var r = pck.Raster.AddNewLayer<CharLayer>(); r.SetTransparent();

				var canvas = (119, 58);
				var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

				var points = JS.Array();
				var lines = JS.Array();

				// One point per column: x takes each whole number from 0 to 118, and y a random
				// height scaled by 58.
				for (int i = 0; i < canvas.Item1; i++)
				{
					dynamic point = JS.Object();
					point.x = i;
					point.y = JS.random() * canvas.Item2;
					points.push(point);
				}

				int frameCount = 0;
				var running = true;

				// The lines array starts empty and is handed to the state beside the seeded
				// points.
				var scene = new FallingLinesState { ctx = ctx, canvas = canvas, points = points, lines = lines };
				var lastframe = GameEngine.Frame;

				while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_DroppingSignalLines")
				{
					if (GameEngine.Frame == lastframe) { System.Threading.Thread.Sleep(15); continue; }
					lastframe = GameEngine.Frame;

					frameCount++;
					DrawFallingLines(ref scene);

					ctx.flush(r);
				}
			};
		}



		public Action<ScenePackage> BG_JsPort_FIELD_ElectricTeeth
		{
			get => (ScenePackage pck) =>
			{
				var r = pck.Raster.AddNewLayer<CharLayer>(); r.SetTransparent();

				var canvas = (119, 58);
				var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

				double x = 0;
				double y = 0;
				double amplitude = 5;
				double speed = 0.05;
				double offset = 0;

				int frameCount = 0;
				var running = true;

				var scene = new ZigzagWaveState { ctx = ctx, canvas = canvas, x = x, offset = offset, amplitude = amplitude, speed = speed };
				var lastframe = GameEngine.Frame;

				while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ElectricTeeth")
				{
					if (GameEngine.Frame == lastframe) { System.Threading.Thread.Sleep(15); continue; }
					lastframe = GameEngine.Frame;

					frameCount++;
					// Three calls per frame advance the zigzag three steps before a single flush,
					// so it moves three times as far per engine frame as one call would.
					DrawZigzagWave(ref scene);
					DrawZigzagWave(ref scene);
					DrawZigzagWave(ref scene);

					ctx.flush(r);
				}
			};
		}

		public Action<ScenePackage> BG_JsPort_FIELD_ElectricWaveShimmer
		{
			get => (ScenePackage pck) =>
			{
				var r = pck.Raster.AddNewLayer<CharLayer>(); r.SetTransparent();

				var canvas = (119, 58);
				var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

				double x = 0;
				double angle = 0;
				// Integer division makes 58 / 2 equal 29 and 58 / 4 equal 14, so y1 starts at 29
				// minus sin(0) times 14, and y2 at 29 plus cos(0) times 14.
				var y1 = canvas.Item2 / 2 - JS.sin(0) * (canvas.Item2 / 4);
				var y2 = canvas.Item2 / 2 + JS.cos(0) * (canvas.Item2 / 4);
				var ditherPatterns = new byte[][] {
					new byte[] {0, 0, 0, 0},
					new byte[] {1, 0, 0, 0},
					new byte[] {1, 0, 0, 1},
					new byte[] {1, 0, 1, 1},
					new byte[] {1, 1, 1, 1},
				};

				int frameCount = 0;
				var running = true;

				var scene = new ElectricWaveShimmerState { ctx = ctx, canvas = canvas, x = x, angle = angle, y1 = y1, y2 = y2 };
				var lastframe = GameEngine.Frame;

				while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ElectricWaveShimmer")
				{
					if (GameEngine.Frame == lastframe) { System.Threading.Thread.Sleep(15); continue; }
					lastframe = GameEngine.Frame;

					frameCount++;
					// One step per frame, with the state carried forward by ref.
					DrawElectricWaveShimmer(ref scene);

					ctx.flush(r);
				}
			};
		}

		public Action<ScenePackage> BG_JsPort_FIELD_ElectronBeam
		{
			get => (ScenePackage pck) =>
			{
				var r = pck.Raster.AddNewLayer<CharLayer>(); r.SetTransparent();

				var canvas = (119, 58);
				var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
				double angle = 0;

				int frameCount = 0;
				bool running = true;

				var scene = new ElectronBeamState { ctx = ctx, canvas = canvas, angle = angle };
				var lastframe = GameEngine.Frame;

				while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ElectronBeam")
				{
					if (GameEngine.Frame == lastframe) { System.Threading.Thread.Sleep(15); continue; }
					lastframe = GameEngine.Frame;

					frameCount++;

					// The beam's angle lives in the state, so each step resumes from where the
					// last one stopped.
					DrawElectronBeam(ref scene);

					ctx.flush(r);
				}
			};
		}

		public Action<ScenePackage> BG_JsPort_EtherealSpirals
		{
			get => (ScenePackage pck) =>
			{
				var r = pck.Raster.AddNewLayer<CharLayer>(); r.SetTransparent();

				var canvas = (119, 58);
				var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
				double t = 0;

				int frameCount = 0;
				bool running = true;

				var scene = new EtherealSpiralsState { ctx = ctx, canvas = canvas, t = t };
				var lastframe = GameEngine.Frame;

				while (ActionFactory.CurrentBackground == "BG_JsPort_EtherealSpirals")
				{
					if (GameEngine.Frame == lastframe) { System.Threading.Thread.Sleep(15); continue; }
					lastframe = GameEngine.Frame;

					frameCount++;
					// Two calls per frame advance the spirals two steps for each flush.
					DrawEtherealSpirals(ref scene);
					DrawEtherealSpirals(ref scene);

					ctx.flush(r);
				}
			};
		}

		public Action<ScenePackage> BG_JsPort_FIELD_ExcitedParticles45Degrees
		{
			get => (ScenePackage pck) =>
			{
				var r = pck.Raster.AddNewLayer<CharLayer>(); r.SetTransparent();

				var canvas = (119, 58);
				var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");
				double speedX = 1;
				double speedY = 1;

				var elements = JS.Array();
				// 119 * 58 = 6902, and integer division by 10 gives 690 elements; JS.floor places
				// each on a whole cell.
				for (int i = 0; i < canvas.Item1 * canvas.Item2 / 10; i++)
				{
					dynamic element = JS.Object();
					element.x = JS.floor(JS.random() * canvas.Item1);
					element.y = JS.floor(JS.random() * canvas.Item2);

					elements.push(element);
				}

				int frameCount = 0;
				bool running = true;

				// One step: clear and plot every element, then bounce moves them all by the shared speed,
				// which flips at the edges so the field drifts on 45 degree diagonals.
				var excited = new BounceArgs { elements = elements, speedX = speedX, speedY = speedY, canvas = canvas };
				// The local function captures excited, so the positions and speeds that bounce
				// changes persist across frames without being passed in.
				void ExcitedParticles(ref Canvas c)
				{
					c.fillStyle = "black";
					// Filling the whole canvas black each step leaves only the current positions
					// visible, with no trails.
					c.fillRect(0, 0, canvas.Item1, canvas.Item2);
					c.fillStyle = "white";
					for (int i = 0; i < excited.elements.length; i++)
						c.fillRect(excited.elements[i].x, excited.elements[i].y, 1, 1);
					// Bounce runs after plotting, so each frame shows positions from before that
					// frame's move.
					bounce(ref excited);
				}

				var lastframe = GameEngine.Frame;

				while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ExcitedParticles45Degrees")
				{
					if (GameEngine.Frame == lastframe) { System.Threading.Thread.Sleep(15); continue; }
					lastframe = GameEngine.Frame;

					frameCount++;
					// The local function draws straight into ctx, and flush then copies the result
					// to the layer.
					ExcitedParticles(ref ctx);

					ctx.flush(r);
				}
			};
		}

		public Action<ScenePackage> BG_JsPort_FIELD_EyeOfSpace
		{
			get => (ScenePackage pck) =>
			{
				var r = pck.Raster.AddNewLayer<CharLayer>(); r.SetTransparent();

				var canvas = (119, 58);
				var ctx = new Canvas(canvas.Item1, canvas.Item2, "black");

				var points = JS.Array();
				for (int i = 0; i < 100; i++)
				{
					dynamic point = JS.Object();
					// The literals 119 and 58 match the canvas items, so changing the canvas size
					// means changing them too.
					point.x = JS.random() * 119;
					point.y = JS.random() * 58;
					// A draw of 0.9 gives (0.9 - 0.5) / 10 = 0.04 cells per frame, so points creep
					// slowly in either direction.
					point.vx = (JS.random() - 0.5) / 10;
					point.vy = (JS.random() - 0.5) / 10;

					points.push(point);
				}

				int frameCount = 0;
				bool running = true;

				// One step: clear, then move every point by its velocity, wrapping at the edges, and plot it.
				void EyeOfSpace(ref Canvas c)
				{
					c.fillStyle = "black";
					c.fillRect(0, 0, canvas.Item1, canvas.Item2);
					c.fillStyle = "white";
					for (int i = 0; i < points.length; i++)
					{
						dynamic point = points[i];
						// Adding the width before % keeps a small backward step from going
						// negative: x = 0.02 with vx = -0.04 gives (0.02 - 0.04 + 119) % 119 =
						// 118.98, wrapping to the right edge.
						point.x = (point.x + point.vx + canvas.Item1) % canvas.Item1;
						// The same wrap on the height keeps y between 0 and 58.
						point.y = (point.y + point.vy + canvas.Item2) % canvas.Item2;
						c.fillRect(point.x, point.y, 1, 1);
					}
				}

				var lastframe = GameEngine.Frame;

				while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_EyeOfSpace")
				{
					if (GameEngine.Frame == lastframe) { System.Threading.Thread.Sleep(15); continue; }
					lastframe = GameEngine.Frame;

					frameCount++;
					EyeOfSpace(ref ctx);

					ctx.flush(r);
				}
			};
		}
	}
}
