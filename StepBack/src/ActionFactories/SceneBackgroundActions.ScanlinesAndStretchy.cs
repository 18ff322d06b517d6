/*
 * Defines a set of animated backgrounds, each exposed as a property that returns a new action
 * taking a ScenePackage. When run, an action adds a transparent CharLayer to the package's raster,
 * builds a 119 by 58 Canvas filled black, and gathers its starting values into a scene object. It
 * then loops while CurrentBackground equals the property's own name. On each pass it wakes every
 * 15 ms to check GameEngine.Frame and, once the frame has changed, calls one step function on the
 * scene and flushes the canvas to the layer. Setting CurrentBackground to any other value ends the
 * loop and lets the action return.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using System;
using System.Threading;


using static StepBack.ActionFactories.ActionFactory;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
		/// <summary>
		/// Each get builds a fresh action, so every run gets its own layer, canvas and scene state.
		/// The action does not return until CurrentBackground stops reading BG_JsPort_SpinningZ.
		/// </summary>
		public Action<ScenePackage> BG_JsPort_SpinningZ 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_15__ = pck;
				// The locals are dynamic, so the type of the value last assigned decides how later
				// arithmetic on them behaves. The placeholder values here are replaced below
				// before any use.
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_x = 0;
				dynamic N_y = 0;
				dynamic N_speedX = 0;
				dynamic N_speedY = 0;
				dynamic N_points = null;
				dynamic N_numPoints = 0;
				CharLayer N_visualLayer_1_1;
				// A new layer is added on every run, and the canvas is later flushed into this
				// layer only.
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_15__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				// Positions and speeds are set as doubles (0d, 1d), so dynamic arithmetic on them
				// is floating-point rather than integer.
				N_x = 0d;
				N_y = 0d;
				N_speedX = 1d;
				N_speedY = 1d;
				N_points = new JsArray<object>();
				N_numPoints = 20;
				// Records the engine frame at start, so the first step waits for the next engine
				// frame instead of running at once.
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				// The step function receives only scene. Apart from N_ctx, which the loop flushes,
				// none of these locals is read again after this point.
				var scene = new lissajousCurvesValues { canvas = N_canvas, ctx = N_ctx, x = N_x, y = N_y, speedX = N_speedX, speedY = N_speedY, points = N_points, numPoints = N_numPoints };
				// The literal must match the value CurrentBackground holds for this background;
				// any other value ends the loop and the action returns.
				while (CurrentBackground == "BG_JsPort_SpinningZ")
				{
					// Polls rather than blocks: if the engine frame has not moved, the loop sleeps
					// 15 ms and checks again, so at most one step runs per engine frame.
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					// Stores the current frame, not the previous one plus one, so skipped frames
					// are not replayed. If the stored frame is 10 and the engine is already at 13,
					// one step runs and 13 is stored.
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					// Passed by ref, so any change the step makes to scene reaches this variable
					// and is seen on the next frame.
					lissajousCurves(ref scene);
					// The flush follows the step so that the layer shows the frame just drawn on
					// the canvas.
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		/// <summary>
		/// Uses the same frame-paced loop, but its state keeps the size twice: as cw and ch, and as
		/// the canvas tuple.
		/// </summary>
		public Action<ScenePackage> BG_JsPort_FIELD_SpiralGradient 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_28__ = pck;
				dynamic N_cw = 0;
				dynamic N_ch = 0;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_angle = 0;
				dynamic N_offset = 0;
				dynamic N_speed = 0;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_28__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_cw = 119;
				N_ch = 58;
				// The tuple is built from N_cw and N_ch, so the tuple, the scene's cw and ch, and
				// the Canvas all share the 119 by 58 size.
				N_canvas = new ValueTuple<int, int>(N_cw, N_ch);
				N_ctx = new Canvas(N_cw, N_ch, "black");
				// angle starts at 0, offset at 5 and speed at 0.05, all doubles. These are the
				// only tunable values handed to floydSteinbergWithPatternAnimation through scene.
				N_angle = 0d;
				N_offset = 5d;
				N_speed = 0.05;
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				var scene = new myFloydSteinbergWithPatternValues { cw = N_cw, ch = N_ch, canvas = N_canvas, ctx = N_ctx, angle = N_angle, offset = N_offset, speed = N_speed };
				while (CurrentBackground == "BG_JsPort_FIELD_SpiralGradient")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					floydSteinbergWithPatternAnimation(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		/// <summary>
		/// Keeps only the canvas, the context and an angle. Its scene is a mapAreaValues value, and
		/// its per-frame step is matrixValues.
		/// </summary>
		public Action<ScenePackage> BG_JsPort_FIELD_StarJunction 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_22__ = pck;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_angle = 0;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_22__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				// angle is set as a double so dynamic arithmetic on it stays floating-point.
				N_angle = 0d;
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				var scene = new mapAreaValues { canvas = N_canvas, ctx = N_ctx, angle = N_angle };
				while (CurrentBackground == "BG_JsPort_FIELD_StarJunction")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					matrixValues(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		/// <summary>
		/// Holds a single wave offset, starting at 0d, which is the only changing value passed to
		/// windyDiagonals.
		/// </summary>
		public Action<ScenePackage> BG_JsPort_FIELD_StaticDiagonalBars 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_25__ = pck;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_waveOffsetX = 0;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_25__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				N_waveOffsetX = 0d;
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				var scene = new windyDiagonalsValues { canvas = N_canvas, ctx = N_ctx, waveOffsetX = N_waveOffsetX };
				while (CurrentBackground == "BG_JsPort_FIELD_StaticDiagonalBars")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					windyDiagonals(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		public Action<ScenePackage> BG_JsPort_FIELD_StaticScanlines 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_25__ = pck;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_waveSpeedX = 0;
				dynamic N_waveSpeedY = 0;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_25__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				// The two wave speeds, 0.05 in x and 0.01 in y, are fixed here and handed to
				// flashyBars each frame through scene.
				N_waveSpeedX = 0.05;
				N_waveSpeedY = 0.01;
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				var scene = new flashyBarsValues { canvas = N_canvas, ctx = N_ctx, waveSpeedX = N_waveSpeedX, waveSpeedY = N_waveSpeedY };
				while (CurrentBackground == "BG_JsPort_FIELD_StaticScanlines")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					flashyBars(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		public Action<ScenePackage> BG_JsPort_StaticScanlinesDarker 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_27__ = pck;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_pixels = null;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_27__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				// Builds one entry per canvas cell in row-major order: 119 × 58 = 6902 entries,
				// where index i gives x = i % 119 and y = i / 119.
				N_pixels = JS.Array();
				for (int i_2_1 = 0; i_2_1 < (N_canvas.Item1 * N_canvas.Item2); i_2_1++)
				{
					dynamic N_pixel = JS.Object();
					// N_canvas.Item1 is an int, so i / 119 is already integer division. For i =
					// 6901 this gives x = 6901 − 119 × 57 = 118 and y = 57, the last cell.
					N_pixel.x = (JS.floor(i_2_1 % N_canvas.Item1));
					N_pixel.y = (JS.floor(i_2_1 / N_canvas.Item1));
					N_pixels.push(N_pixel);
				}
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				// The cell list is built once before the loop, so noiseSquares gets the same list
				// object on every frame.
				var scene = new StaticScanlinesDarkerState { canvas = N_canvas, ctx = N_ctx, pixels = N_pixels };
				while (CurrentBackground == "BG_JsPort_StaticScanlinesDarker")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					noiseSquares(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		public Action<ScenePackage> BG_JsPort_StaticWallJello 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_24__ = pck;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_frame = 0;
				dynamic N_wave = null;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_24__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				N_frame = 0;
				// wave is a column-major grid: wave[i] is column i, and wave[i][j] is the cell at
				// x = i, y = j.
				N_wave = new JsArray<object>();
				// The bounds 119 and 58 are written out rather than read from N_canvas, so they
				// must be changed together with the canvas size above.
				for (int i_2_1 = 0; i_2_1 < 119; i_2_1++)
				{
					N_wave.push(new JsArray<object>());
					for (int j_3_2 = 0; j_3_2 < 58; j_3_2++)
					{
						dynamic N_pixel = JS.Object();
						N_pixel.x = i_2_1;
						N_pixel.y = j_3_2;
						// Each cell gets its own small speed of (random − 0.5) × 0.1. A random
						// value of 0.8 gives 0.3 × 0.1 = 0.03, and 0.2 gives −0.03.
						N_pixel.speedX = ((JS.random() - 0.5) * 0.1);
						N_pixel.speedY = ((JS.random() - 0.5) * 0.1);
						N_wave[i_2_1].push(N_pixel);
					}
				}
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				// frame starts at 0 and is a separate counter from N_frame_2_1, which holds the
				// engine frame used for pacing.
				var scene = new StaticWallJelloState { canvas = N_canvas, ctx = N_ctx, frame = N_frame, wave = N_wave };
				while (CurrentBackground == "BG_JsPort_StaticWallJello")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					DrawWaveBackground(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		public Action<ScenePackage> BG_JsPort_FIELD_StaticWaterfall 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_26__ = pck;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_lines = null;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_26__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				// Picks a subset of cells once at startup: a cell is kept only when JS.random
				// returns more than 0.5, and the same set is used on every frame.
				N_lines = JS.Array();
				for (int i_2_1 = 0; i_2_1 < N_canvas.Item1; i_2_1++)
				{
					for (int j_3_2 = 0; j_3_2 < N_canvas.Item2; j_3_2++)
					{
						if (JS.random() > 0.5)
						{
							dynamic N_pixel = JS.Object();
							N_pixel.x = i_2_1;
							N_pixel.y = j_3_2;
							N_lines.push(N_pixel);
						}
					}
				}
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				// scene here is a dynamic object with properties added by name rather than a typed
				// state value; the three names set below are the only fields it carries.
				dynamic scene = JS.Object();
				scene.canvas = N_canvas;
				scene.ctx = N_ctx;
				scene.lines = N_lines;
				while (CurrentBackground == "BG_JsPort_FIELD_StaticWaterfall")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					DrawScanLines(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		public Action<ScenePackage> BG_JsPort_StretchContract 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_26__ = pck;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_angle = 0;
				dynamic N_scale = 0;
				dynamic N_xoffset = 0;
				dynamic N_yoffset = 0;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_26__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				// The starting state is angle 0, scale 1 and both offsets 0, all set as doubles so
				// later dynamic arithmetic on them stays floating-point.
				N_angle = 0d;
				N_scale = 1d;
				N_xoffset = 0d;
				N_yoffset = 0d;
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				// scene is a dynamic object passed by ref to AnimatePattern. Because it is
				// dynamic, a misspelled property name here would only show up at run time.
				dynamic scene = JS.Object();
				scene.canvas = N_canvas;
				scene.ctx = N_ctx;
				scene.angle = N_angle;
				scene.scale = N_scale;
				scene.xoffset = N_xoffset;
				scene.yoffset = N_yoffset;
				while (CurrentBackground == "BG_JsPort_StretchContract")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					AnimatePattern(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		public Action<ScenePackage> BG_JsPort_FIELD_StretchyHole 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_24__ = pck;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_angle = 0;
				dynamic N_xSpeed = 0;
				dynamic N_ySpeed = 0;
				dynamic N_frameCount = 0;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_24__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				N_angle = 0d;
				// xSpeed 0.1 and ySpeed 0.05 are doubles, while frameCount starts as the int 0.
				// Under dynamic, arithmetic on frameCount stays integer until a double is mixed
				// in.
				N_xSpeed = 0.1;
				N_ySpeed = 0.05;
				N_frameCount = 0;
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				dynamic scene = JS.Object();
				scene.canvas = N_canvas;
				scene.ctx = N_ctx;
				scene.angle = N_angle;
				scene.xSpeed = N_xSpeed;
				scene.ySpeed = N_ySpeed;
				scene.frameCount = N_frameCount;
				while (CurrentBackground == "BG_JsPort_FIELD_StretchyHole")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					DrawOrbitingDots(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		public Action<ScenePackage> BG_JsPort_FIELD_StretchyStatic 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_25__ = pck;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_waveOffsetX = 0;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_25__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				// Holds the same single wave-offset state as BG_JsPort_FIELD_StaticDiagonalBars,
				// but stores it in a dynamic object and steps it with DrawNoiseWaves.
				N_waveOffsetX = 0d;
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				dynamic scene = JS.Object();
				scene.canvas = N_canvas;
				scene.ctx = N_ctx;
				scene.waveOffsetX = N_waveOffsetX;
				while (CurrentBackground == "BG_JsPort_FIELD_StretchyStatic")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					DrawNoiseWaves(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		public Action<ScenePackage> BG_JsPort_FIELD_StrongFire 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_23__ = pck;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_white = null;
				dynamic N_black = null;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_23__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				// The color names for DrawWaves are carried in scene as plain strings, separate
				// from the fill name given to the Canvas above.
				N_white = "White";
				N_black = "Black";
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				dynamic scene = JS.Object();
				scene.canvas = N_canvas;
				scene.ctx = N_ctx;
				scene.white = N_white;
				scene.black = N_black;
				while (CurrentBackground == "BG_JsPort_FIELD_StrongFire")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					DrawWaves(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
		
		public Action<ScenePackage> BG_JsPort_FIELD_StrongSines 
		{
			get => new Action<ScenePackage>((ScenePackage pck) => 
			{
				ScenePackage __PARAM_PACKAGE_1_25__ = pck;
				dynamic N_canvas = new ValueTuple<int, int>(0, 0);
				dynamic N_ctx = null;
				dynamic N_angle = 0;
				dynamic N_phase = 0;
				CharLayer N_visualLayer_1_1;
				N_visualLayer_1_1 = __PARAM_PACKAGE_1_25__.Raster.AddNewLayer<CharLayer>();
				N_visualLayer_1_1.SetTransparent();
				N_canvas = new ValueTuple<int, int>(119, 58);
				N_ctx = new Canvas(N_canvas.Item1, N_canvas.Item2, "black");
				// angle and phase both start at 0d and are the only state beyond the canvas and
				// context passed to DrawSineLines.
				N_angle = 0d;
				N_phase = 0d;
				long N_frame_2_1 = StepBack.Game.GameEngine.Frame;
				dynamic scene = JS.Object();
				scene.canvas = N_canvas;
				scene.ctx = N_ctx;
				scene.angle = N_angle;
				scene.phase = N_phase;
				while (CurrentBackground == "BG_JsPort_FIELD_StrongSines")
				{
					if (StepBack.Game.GameEngine.Frame == N_frame_2_1)
					{
						Thread.Sleep(15);
						continue;
					}
					N_frame_2_1 = StepBack.Game.GameEngine.Frame;
					DrawSineLines(ref scene);
					N_ctx.flush(N_visualLayer_1_1, false);
				}
			} );
		}
    }
}
