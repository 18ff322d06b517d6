/*
 * Runs a set of animated backgrounds that draw on a character grid, each exposed as a property
 * that returns a new Action<ScenePackage>. Each action adds a transparent CharLayer to the
 * package's raster and creates a 119×58 Canvas with "black". It then loops for as long as
 * ActionFactory.CurrentBackground equals its own name. Inside the loop it polls GameEngine.Frame,
 * runs its local draw routine once or more for each new engine frame, and flushes the canvas to
 * the layer. All animation state is held in locals captured by the local functions, so each run of
 * an action owns its own canvas and particles. Setting a different background name is what ends a
 * running loop.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using Math = System.Math;
using static StepBack.Helpers.JS.Color;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        #region Backgrounds
        /// <summary>
        /// Each read of the property builds a fresh delegate. Running it blocks the calling thread
        /// until the background name changes, so it has to run on a thread other than the one that
        /// changes that name.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_FIELD_BlindingGlitter => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	// Item1 is the width and Item2 the height. Every size and bound below is derived from this
	// tuple.
	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	// Holds 100 points. Each has x in [0,118) and y in [0,58) and starts unlit; y is floored only
	// when a point is plotted.
	dynamic wave     = new JsArray<object>();
	for (var i = 0; i < 100; i++)
	{
		var o  = JS.Object();
		o.x = JS.random() * (canvas.Item1 - 1);
		o.y = JS.random() * canvas.Item2;
		// Unlit until the first flash; an unset member cannot be read from a script-style object.
		o.c = "black";
		wave.push(o);
	}
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BlindingGlitter")
	{
	    // Gates work to one pass per engine frame. The 15 ms sleep keeps the wait from spinning
	    // while the engine has not advanced.
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    // The count of processed frames. Draw uses it to ramp up how often points flash.
	    f++;

		// Two passes per frame double both the flash rate and the decay.
		Draw();
		Draw();
		ctx.flush(layer);
	}

	void Draw()
	{
		foreach (var o in wave)
		{
			// The chance of a flash is f/600 for each point on each pass. At f=60 it is 10%, and
			// from f=600 on every point is relit on every pass.
			if (JS.random() * 600 < f)
			{
				// Only the row is re-rolled and floored. x never changes, so each point stays in
				// its starting column.
				o.y = JS.floor(JS.random() * canvas.Item2);
                o.c = "#9999FF";

            }
			// A lit point is plotted once and then marked unlit, so it shows again only after a
			// new flash.
			if (o.c != "black")
			{
				ctx.setPixel((int)JS.floor(o.x), (int)JS.floor(o.y), o.c);
				o.c = "black";
			}
			// A rare relight at a 0.001 chance per pass. It leaves the position alone, so the
			// point reappears in the same spot on the next pass.
			if (JS.random() < 0.001) o.c = "#9999FF";
		}
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_BlindingSuns => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	// Sun 1 starts at the top-left corner and sun 2 at the top-right. Each sun keeps its own
	// direction per axis.
	double x1 = 0, y1 = 0;
	double x2 = canvas.Item1 - 1, y2 = 0;
	double dx = 1, dy = 1, dx2 = 1, dy2 = 1;
	// frame advances by speed on every Draw and is used only as the phase of the colour field.
	double speed = 0.1;
	double frame = 0;
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BlindingSuns")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		Draw();
		ctx.flush(layer);
	}

	void Draw()
	{
		frame += speed;

		// Animate suns (yeah there are two)
		x1 += dx; if(x1 >= canvas.Item1 - 1 || x1 <= 0) dx = -dx;
		y1 += dy; if(y1 >= canvas.Item2 - 1 || y1 <= 0) dy = -dy;
		// Sun 2 moves by -dx2, so from 118 it heads left. When it reaches 0, dx2 becomes -1 and
		// the subtraction moves it right again.
		x2 -= dx2; if(x2 >= canvas.Item1 - 1 || x2 <= 0) dx2 = -dx2;
		y2 += dy2; if(y2 >= canvas.Item2 - 1 || y2 <= 0) dy2 = -dy2;

		// Create clip area
		ctx.beginPath();
		// Two radius-8 circles go into one path. moveTo places the pen at the second circle's
		// angle-0 point, (x2+8, y2), so no segment joins the two arcs.
		ctx.arc(x1, y1, 8, 0, JS.PI * 2, false);
		ctx.moveTo(x2 + 8, y2);
		ctx.arc(x2, y2, 8, 0, JS.PI * 2, false);
		// The two-disc path is handed to clip before the full-grid colour pass. In that pass each
		// channel is sin(...)*255 cast to int, so values run from -255 to 255 and are truncated
		// toward zero.
		ctx.clip();

		// Coloring on every cell
		for (var x = 0; x < canvas.Item1; ++x)
		for (var y = 0; y < canvas.Item2; ++y)
			ctx.setPixel(x, y, JS.Array(JS.sin(x * JS.cos(frame) / 19 - 0.8) * 255, JS.sin((x / 2 + y) * JS.cos(frame) / 79 - 0.8) * 255, JS.sin(y * JS.cos(frame) / 39 - 0.8) * 255).map(_ => (int)_));

		// Border
		ctx.strokeStyle = "#2B3E50";
		// A 16-wide stroke around the whole canvas rectangle.
		ctx.lineWidth = 16;
		ctx.strokeRect(0, 0, canvas.Item1, canvas.Item2);


		// Circles around sun
		ctx.font = "10pt georgia";
		// Steps of 0.2 below 2π give 32 ring positions at distance 10 around each sun. Every
		// position gets a radius-2 disc in a colour picked for that step.
		for (double a = 0; a < JS.PI * 2; a += 0.2)
		{
			// Sand is listed twice, so it fills two of the seven entries in the list.
			ctx.fillStyle = JS.Array("red", "orange", "yellow", JS.Color.Sand, JS.Color.Sand, "lightblue", "blue").getRandom();
			ctx.beginPath();
			ctx.arc(x1 + JS.sin(a) * 10, y1 + JS.cos(a) * 10, 2, 0, JS.PI * 2, false);
			ctx.arc(x2 + JS.sin(a) * 10, y2 + JS.cos(a) * 10, 2, 0, JS.PI * 2, false);
			ctx.fill();
			// Each ring position on each sun has its own 10% chance of a '%' glyph, drawn at the
			// floored ring coordinates.
			if (JS.random() < 0.1)
				ctx.textOverlayChar(JS.floor(x1 + JS.sin(a) * 10), JS.floor(y1 + JS.cos(a) * 10), "%", JS.Array("white", "gold", "red", "orange", "yellow", "blue", JS.Color.Sand).getRandom(), null);
			if (JS.random() < 0.1)
				ctx.textOverlayChar(JS.floor(x2 + JS.sin(a) * 10), JS.floor(y2 + JS.cos(a) * 10), "%", JS.Array("white", "gold", "red", "orange", "yellow", "blue", JS.Color.Sand).getRandom(), null);

		}
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_BlockDivider => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	int row          = 0, col = 0;
	int frame        = 0;
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BlockDivider")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		Draw();
		ctx.flush(layer);
	}

	void Draw()
	{
	    // frame counts 1..90 within a cycle and is reset at 90 below.
	    frame++;
		// frame is an int, so this test holds only when frame is exactly 15. The 30 and 45 tests
		// work the same way.
		if(Math.Abs(frame - 15) < 0.03)
		{
			ctx.fillStyle = "red";
			ctx.beginPath();
			ctx.strokeStyle = "red";
			// The red outline width is random in [0,800).
			ctx.lineWidth = JS.random() * 800;
			ctx.rect(JS.random() * canvas.Item1, JS.random() * canvas.Item2, JS.random() * canvas.Item1 / 3, JS.random() * canvas.Item2 / 2);
			ctx.fill();
			ctx.stroke();
		}
		if(Math.Abs(frame - 30) < 0.03)
		{
			ctx.fillStyle = "blue";
			ctx.beginPath();
			ctx.strokeStyle = "black";
			ctx.lineWidth = 1;
			// Integer division puts the blue block's corner at (59,29), and only its size is
			// random.
			ctx.rect(canvas.Item1 / 2, canvas.Item2 / 2, JS.random() * canvas.Item1 / 3, JS.random() * canvas.Item2 / 2);
			ctx.fill();
			ctx.stroke();
		}
		// The else binds only to the frame-45 test. The rare dark outline can therefore also
		// appear on frames 15 and 30.
		if(Math.Abs(frame - 45) < 0.03)
		{
			ctx.fillStyle = "white";
			ctx.beginPath();
			ctx.strokeStyle = "white";
			ctx.lineWidth = 1;
			ctx.rect(canvas.Item1 / 2 + JS.random() * 85, canvas.Item2 / 2 - JS.random() * 50, JS.random() * canvas.Item1 / 3, JS.random() * canvas.Item2 / 8);
			ctx.fill();
			ctx.stroke();
		}
		else if(JS.random() < 0.005)
		{
			ctx.beginPath();
			ctx.strokeStyle = JS.Array("black", "darkgray", "#1F0F00").getRandom();
			ctx.lineWidth = 1;
			ctx.rect(JS.random() * canvas.Item1, JS.random() * canvas.Item2, JS.random() * canvas.Item1 / 3, JS.random() * canvas.Item2 / 2);
			ctx.fillStyle = "brown";  
			ctx.save();
			ctx.stroke();
			ctx.restore();
		}
		// At 90 the cycle restarts and the whole canvas is painted green, which covers every
		// rectangle drawn during the cycle.
		if(frame >= 90)
		{
			frame = 0;
			ctx.fillStyle = "green";
			ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);
		};
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_BlockSpirals => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	var c            = new int[3];
	var a            = new int[] { 255, 255, 255 };
	double waveSpeed = 1, bubbleSpeed = 2, laserSpeed = 3;
	double angle     = 0;
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BlockSpirals")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		Draw();
		Draw();
		ctx.flush(layer);
	}

	void Draw()
	{

		// A single fill style is set here and never changed inside Draw. The full-canvas wash and
		// every honeycomb cell below are all drawn with it.
		ctx.fillStyle = "#00001375";
		ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

		// Draw honeycombs
		for (var x = 0; x < canvas.Item1 / 4; x++)
		{
			// Integer division gives a 29×14 grid of cells, with x in 0..28 and y in 0..13.
			for (var y = 0; y < canvas.Item2 / 4; y++)
			{
				// The per-cell phase 2π(x+3y)/10/119 stays small. At x=28, y=13 it is 2π·67/1190 ≈
				// 0.354 rad.
				var wave = JS.sin(angle * waveSpeed - JS.PI * 2 * (x + 3 * y) / 10 / canvas.Item1);
				// Only even columns get the wave square. Its side 1+4·wave and its offset both
				// follow the sine.
				if (x % 2 == 0)
					ctx.fillRect(
						x * 4 - wave * 2, 
						y * 4 - wave * 2, 1 + wave * 4, 1 + wave * 4
					);
				var bubble = JS.sin(angle * bubbleSpeed + JS.PI * 2 * (x + 3 * y) / 10 / canvas.Item1);
				// The bubble layer uses doubled coordinates, with a random 0 or 1 added before
				// doubling. This makes each bubble jitter between two grid positions.
				ctx.fillRect((x * 4 + JS.floor(JS.random() * 2)) * 2 - bubble * 2, (y * 4 + JS.floor(JS.random() * 2)) * 2 - bubble * 2, 1 + bubble * 4, 1 + bubble * 4);
				var laser = JS.sin(angle * laserSpeed + JS.PI * 2 * (x + 3 * y) / 10 / canvas.Item1);
				// The laser squares appear only where both the column and the row are multiples of
				// 3.
				if (x % 3 == 0 && y % 3 == 0)
					ctx.fillRect(x * 4 - laser * 3, y * 4 - laser * 3, 1 + laser * 6, 1 + laser * 6);
			}
		}
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_BouncingDiamondAim => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	double x = 0, y = 0;
	double dx = 1, dy = 1;
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BouncingDiamondAim")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		Draw();
		ctx.flush(layer);
	}

	void Draw()
	{

		// Absolutely destroy the last image
		ctx.fillStyle = "black";
		// The whole canvas is wiped at the start of each frame, so nothing carries over between
		// frames.
		ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);
		ctx.strokeStyle = "white";
		ctx.lineWidth = 5;

		// Draw some random red diamonds randomly
		ctx.beginPath();
		// The integer division 119/16 is 7 and 58/16 is 3. The red box's width is therefore a
		// random 0..6 and its height 0..2.
		ctx.save();
		ctx.fillStyle = "red";
		ctx.strokeStyle = "white";
		ctx.rect(
			JS.floor(JS.random() * canvas.Item1), JS.floor(JS.random() * canvas.Item2), 
			JS.floor(JS.random() * canvas.Item1 / 16), JS.floor(JS.random() * canvas.Item2 / 16)
		);
		ctx.fill();
		ctx.stroke();
		ctx.restore();

		// Draw a one big blue horizontal line and a long blue vertical line at random places
		ctx.beginPath();
		ctx.strokeStyle = "white";
		// Both random lines share one width, picked from [0,4).
		ctx.lineWidth = JS.random() * 4;
		// One line runs from a random point on the top edge to a random point on the bottom. The
		// other runs from the left edge to the right, and a single stroke draws both.
		ctx.moveTo(JS.random() * canvas.Item1, 0);
		ctx.lineTo(JS.random() * canvas.Item1, canvas.Item2);
		ctx.moveTo(0, JS.random() * canvas.Item2);
		ctx.lineTo(canvas.Item1, JS.random() * canvas.Item2);
		ctx.stroke();

		// Draw a white translucent rotated box doing a ricochet around.
		ctx.beginPath();
		ctx.fillStyle = "RGBA(255, 255, 255, 0.6)";
		ctx.save();
		// The 25×25 square is drawn after a translate to (x, y) and a rotation of π/4, so it
		// appears as a diamond hanging from its corner. save and restore bracket the transform.
		ctx.translate(x, y);
		ctx.rotate(JS.PI / 4);
		ctx.fillRect(0, 0, 25, 25);
		ctx.restore();

		// Bounce around
		x += dx; if(x >= canvas.Item1 - 1 || x <= 0) dx = -dx;
		y += dy; if(y >= canvas.Item2 - 1 || y <= 0) dy = -dy;
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_BouncingFlickeryLights => new Action<ScenePackage>((pck) =>{
		var layer = pck.Raster.AddNewLayer<CharLayer>();
		layer.SetTransparent();


		var canvas       = (119,58);
		var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
		// Ten blobs start at random positions. Each velocity component is in [-0.5,0.5).
		var objects      = JS.Array();
		for (var i = 0; i < 10; i++)
		{
			var o = JS.Object();
			o.x  = JS.random() * canvas.Item1;
			o.y  = JS.random() * canvas.Item2;
			o.vx = JS.random() - .5;
			o.vy = JS.random() - .5;
			objects.push(o);
		}
		void frameDrawE()
	{
		ctx.flake();
		// Wipe everything except border pixels
		ctx.fillStyle = "black";
		// The inner fill leaves the one-cell outer frame unwiped.
		ctx.fillRect(1, 1, canvas.Item1 - 2, canvas.Item2 - 2);

		// Draw and update clip path
		ctx.beginPath();
		foreach (dynamic o in objects)
		{
			// (119+58)/2 is 88 and 88/10 is 8, so every blob has radius 8.
			int r = ((((canvas.Item1) + canvas.Item2)/2) / 10)|0;
			// Moving to the arc's angle-0 point keeps each circle its own closed shape, with no
			// line to the previous blob.
			ctx.moveTo(o.x + r, o.y);
			ctx.arc(o.x, o.y, r, 0, JS.PI*2, false);
			// Each step adds the velocity plus fresh jitter in [-0.5,0.5), so paths wander even
			// while the velocity stays fixed.
			o.x += o.vx + JS.random() - .5;
			o.y += o.vy + JS.random() - .5;
			// Only the velocity is flipped when the centre leaves [0,width] or [0,height]. The
			// position is not clamped.
			if(o.x > canvas.Item1 || o.x < 0) o.vx = -o.vx;
			if(o.y > canvas.Item2 || o.y < 0) o.vy = -o.vy;
		}

		// The clip path is the union of the ten discs built above.
		ctx.clip();

		// Clear & flicker random explosions
		ctx.strokeStyle = "#2B3E50";
		ctx.lineWidth = 8;
		ctx.strokeRect(0, 0, canvas.Item1, canvas.Item2);
		// A 10% chance per frame of a white flash disc. Its radius is (int)(177/4.5), which is 39.
		if (JS.random() < 0.1) {
			ctx.fillStyle = "white";
			var r = (int)((canvas.Item1 + canvas.Item2) / 4.5);
			ctx.beginPath();
			ctx.arc(JS.random() * canvas.Item1, JS.random() * canvas.Item2, r, 0, JS.PI * 2, false);
			ctx.fill();
		}
	};
        // The loop state is declared after frameDrawE, which does not use it.
        var f           = 0;
			bool firstRun   = true;
			var lastFrame   = GameEngine.Frame;
			while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BouncingFlickeryLights")
			{
			    if (GameEngine.Frame == lastFrame)
			    {
			        Thread.Sleep(15);
			        continue;
			    }
			    lastFrame = GameEngine.Frame;
			    f++;

				frameDrawE();
				ctx.flush(layer);
			}
	});
        public Action<ScenePackage> BG_JsPort_FIELD_BouncingGhostLine => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	// A second canvas of the same size. Both canvases flush to the one layer, ghost first.
	var ctxGhost     = new Canvas(canvas.Item1, canvas.Item2, "black");
	double x = 0, y = 0;
	double angle     = JS.PI / 4;
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BouncingGhostLine")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		Draw();
		DrawGhost();
		ctxGhost.flush(layer);
		ctx.flush(layer,true);
	}

	void Draw()
	{

		// Wipe image
		ctx.fillStyle = ctxGhost.fillStyle = "white";
		// The box turns by π/300 per frame, which makes a full turn every 600 frames.
		angle -= JS.PI / 300;

		// Bounce
		x += 1; if(x >= canvas.Item1 - 1 || x <= 0) x = 0;
		y += 1; if(y >= canvas.Item2 - 1 || y <= 0) y = 0;
		// Draw box (a large filled rectangle that gets moved)
		{ctx.translate(x, y);ctx.rotate(angle);ctx.fillRect(0, 0, 15, 15);}
	}

	void DrawGhost()
	{
		// Covers the whole ghost canvas in the white set by Draw on every frame.
		ctxGhost.fillRect(0, 0, canvas.Item1, canvas.Item2);
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_BreathingEye => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	double angle     = 0;
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BreathingEye")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		Draw();
		ctx.flush(layer);
	}

	void Draw()
	{
		// The breathing phase advances by 0.09 per frame.
		angle += 0.09;

		ctx.fillStyle = BGColor;
		ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);
		// The outline starts at the right-middle point (119,29) and curves to (0, 27+sin(angle)).
		// Its end therefore moves between rows 26 and 28 while the second control point rises and
		// falls with -sin(angle).
		ctx.moveTo(canvas.Item1, canvas.Item2 / 2);
		ctx.bezierCurveTo(0, canvas.Item2 / 2, canvas.Item1, 0 - JS.sin(angle), 0, canvas.Item2 / 2 - 2 + JS.sin(angle)); // Outline
		// The curve drawn above becomes the clip region for the border and the colour pass.
		ctx.clip();
		ctx.strokeStyle = "#2B3E50";
		ctx.lineWidth = 16;
		ctx.strokeRect(0, 0, canvas.Item1, canvas.Item2);
		// In the green channel x/2 is integer division and is added outside the /59. As a result
		// green swings fast across columns, where red and blue change slowly.
		for(var x = 0; x < canvas.Item1; x++)
		for(var y = 0; y < canvas.Item2; y++)
			ctx.setPixel(x, y, JS.Array(JS.sin(x*JS.cos(angle)/39-0.8)*255, JS.sin(x/2+y*JS.cos(angle)/59-0.8)*255, JS.sin(y*JS.cos(angle)/79-0.8)*255).map(_=>(int)_));
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_BreathingParticles => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	double angle     = 0;
	int waveCountX = 10, waveCountY = 5;
	double waveSpeedX = 1, waveSpeedY = 1;
	int pixelSize = 2;
	// The canvas is blacked once before the loop. After that, Draw only moves existing colours
	// around.
	ctx.fillStyle = "black";
	ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BreathingParticles")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		Draw();
		ctx.flush(layer);
	}

	void Draw()
	{
		ctx.save();
		angle += 0.05;

		// A step of 2 visits 60 columns (0..118) and 29 rows (0..56).
		for (var x = 0; x < canvas.Item1; x += pixelSize)
		{
			for (var y = 0; y < canvas.Item2; y += pixelSize)
			{
				// Both phase terms use integer division, such as x*10/119, which is 5 at x=60. The
				// phase therefore moves in whole steps across bands of columns and rows. The shift
				// is at most 1.5 cells.
				var shiftX = JS.sin((x * waveCountX / canvas.Item1) + angle * waveSpeedX) * 1.5 * JS.cos(angle + y * waveCountX / canvas.Item2);
				var shiftY = JS.cos((y * waveCountY / canvas.Item2) + angle * waveSpeedY) * 1.5;
				var xD = x + shiftX;
				var yD = y + shiftY;
				// Each 2×2 block is repainted with the colour already at (x,y) and placed at the
				// shifted position. Each frame is thus built from the previous frame's contents.
				ctx.fillStyle = ctx.getPixelStr(x, y);

				ctx.fillRect(xD, yD, pixelSize, pixelSize);
			}
		}

		// Restores the state saved at the top of Draw, so fill changes made during the pass are
		// bracketed.
		ctx.restore();
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_BrightField => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	double angle     = 0;
	double offset    = 0;
	double density   = 0.2;
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_BrightField")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		Draw();
		ctx.flush(layer);
	}

	void Draw()
	{
		// offset grows by 0.2 per frame and wraps at 119, which is a period of 595 frames.
		offset = (offset + density) % canvas.Item1;

		for (var x = 0; x < canvas.Item1; x++)
		{
			for (var y = 0; y < canvas.Item2; y++)
			{
				var tileSize = 6;

				// The distance is measured from the integer centre (59,29).
				var dist = JS.sqrt(
					JS.pow(x - canvas.Item1 / 2, 2) + 
					JS.pow(y - canvas.Item2 / 2, 2)
				);
				
				// scaleMod is in [-1,1], so a cell is displaced by up to tileSize (6) cells along
				// the direction (cos angle, sin angle).
				var scaleMod = JS.sin(angle - dist / 20 + offset / 150);
				var x2 = x + JS.cos(angle) * scaleMod * tileSize;
				var y2 = y + JS.sin(angle) * scaleMod * tileSize;

				// Each channel is sin or cos over 2 plus 0.2, so it lies in [-0.3,0.7]. After the
				// ×255 and the int cast, 0.7 becomes 178.
				var cols = JS.Array();
				cols.push(
					JS.sin(angle - dist / 20 + offset / 150) / 2 + 0.2,
					JS.cos(angle - dist / 20 + offset / 150) / 2 + 0.2,
					JS.sin(angle - dist / 20 + offset / 99 ) / 2 + 0.2
				);

				// Only displaced positions within [0,width] and [0,height], edges included, are
				// plotted.
				if (y2 >= 0 && y2 <= canvas.Item2 && x2 >= 0 && x2 <= canvas.Item1)
					ctx.setPixel((int)JS.floor(x2), (int)JS.floor(y2), cols.map(_ => 255 * _).map(_ => (int)_));
			}
		}
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_CandyShape => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_CandyShape")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		// t comes from the engine frame rather than from f, so it goes up by 1/19 for each engine
		// frame.
		var t = GameEngine.Frame / 19d;
		Draw(t);
		ctx.flush(layer);
	}

	void Draw(double t)
	{
		// Hi, i'm trying to avoid rendering off-screen locations, since that would
		// greatly affect performance. However, if i clear this palette once per frame
		// the colors will remain indefinitefly; so we have to clear it only once every
		// x frames so that the amoeba colors have a chance to fade.
		if(t % (174) < 1)
		{
			// t mod 174 is below 1 for 19 engine frames in every 3306, and the canvas is blacked
			// only during that window.
			ctx.fillStyle = "black";
			ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);
		}

	    // draw, reading the palette back from the canvas's own top row
	    var imgdata = ctx.pixelBuffer[0];
	    // The colours are taken from ctx.pixelBuffer[0] and indexed up to 23·3+2=71.
	    for (var y=0;y<canvas.Item2;y++) {
	        // x runs from -3 to 121, so x+3 covers 0..124, a few cells past the 119-wide canvas.
	        for (var x=-3;x<canvas.Item1+3;x++) {
	            // pixelIndex cycles through 0..23 and advances 8 per row. For example, y=1 and
	            // x=-3 give 8.
	            var pixelIndex = (y * 8 + (x+3)) % 24;
	            // The three bands of eight indices read component 0, 1 or 2 of an entry. That
	            // value becomes the middle byte of "#FF..00", with red at full and blue at zero.
	            if (pixelIndex < 8) {
	                ctx.fillStyle = "#"+0xFF.ToString("X2") + imgdata[pixelIndex * 3 + 0].ToString("X2") + 0.ToString("X2");
	            } else if (pixelIndex < 16) {
	                ctx.fillStyle = "#"+0xFF.ToString("X2") + imgdata[pixelIndex * 3 + 1].ToString("X2") + 0.ToString("X2");
	            } else {
	                ctx.fillStyle = "#"+0xFF.ToString("X2") + imgdata[pixelIndex * 3 + 2].ToString("X2") + 0.ToString("X2");
	            }
	            // Each cell is shifted right by t%3, a fractional offset in [0,3).
	            ctx.rect(x+3+(t%3), y, 1, 1);
				ctx.fill();
	        }
	    }
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_ChillLines => new Action<ScenePackage>((pck) =>{
		var layer = pck.Raster.AddNewLayer<CharLayer>();
		layer.SetTransparent();


		var canvas       = (119,58);
		var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
		// waves holds one script-style object per wave. speed sets how fast each wave's phase
		// advances.
		dynamic waves    = JS.Array();
		dynamic speed    = 0.01;
		InitWaves();

		void InitWaves()
	{
		// A wave starts on every second row, giving 29 waves at y=0,2,…,56.
		for(int i = 0; i < canvas.Item2; i += 2)
		{
			dynamic w = JS.Object();
			w.x = 0;
			w.y = i;
			w.r = 0;
			// random scales each wave's phase speed. freq, in [0,0.5), sets its cosine and
			// arctangent frequency.
			w.random = JS.random();
			w.freq = JS.random() / 2;
			waves.push(w);
		}
	}

		void frameDrawF()
	{
		// White, Grey20 and LightBlue come from the static import of JS.Color.
		ctx.fillStyle = White;
		ctx.fillRect(0,0,ctx.canvas.width, ctx.canvas.height);

		// Basic shape 
		ctx.fillStyle = JS.Array(Grey20, LightBlue).getRandom();
		ctx.beginPath();
		// The path gets one point per wave per frame. All waves share the same x and step right
		// together by one column a frame.
		for(int i = 0; i < waves.length; i++) 
		{
			int x = (int)waves[i].x;
			int y = (int)waves[i].y;
			double random = waves[i].random;
			double freq = waves[i].freq;
			double r = waves[i].r;
			// The y offset sums terms bounded by ±7.5, ±7.5 and ±10·π/2 ≈ ±15.7.
			ctx.lineTo(x, 
				y + JS.sin(x * 0.015 + r) * 7.5 + JS.cos(r + JS.PI * x * freq) * 7.5 + JS.atan((r - JS.PI * x * freq)) * 10
			);
			waves[i].x++;
			if(waves[i].x > ctx.canvas.width) 
			{
				// A wave's phase r stays 0 until its x passes the canvas width. From then on it
				// grows by speed·random·2 each frame, which is at most 0.02.
				waves[i].r += speed * random*2;
			}
		}
		// The shape is closed to the top-right corner before the fill, which makes the fill area
		// hang from the top edge.
		ctx.lineTo(canvas.Item1, 0);
		ctx.fill();
		ctx.closePath();

		// Texture
		var n = 5500;
		// With a 119×58 canvas, size is √6902 ≈ 83.1. The texture then steps about 0.42 in x and
		// 0.049 in y, which comes to roughly 287×1187 cells per frame.
		var size = JS.sqrt(ctx.canvas.width * ctx.canvas.height);
		for(var x = 0d; x < ctx.canvas.width; x += size / 200)
		{
			for(var y = 0d; y < ctx.canvas.height; y += size / 1700)
			{
				// White is listed twice, so it takes half of the picks.
				ctx.fillStyle = JS.Array("white", "black", "white", "#D1E8F7").getRandom();
				ctx.rect(x, y, JS.random() * size / 400, JS.random() * size / 100);
				ctx.fill();
				// A 10% chance per cell of an extra thin horizontal dash, with height size/2000.
				if(JS.random() < 0.1)
				{
					ctx.fillRect(x, y, JS.random() * size / 100, size / 2000);
				}
			}
		}
	};

		

		var f           = 0;
		var lastFrame   = GameEngine.Frame;
		while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ChillLines")
		{
		    if (GameEngine.Frame == lastFrame)
		    {
		        Thread.Sleep(15);
		        continue;
		    }
		    lastFrame = GameEngine.Frame;
		    f++;

			frameDrawF();
			ctx.flush(layer);
		}
	});
        public Action<ScenePackage> BG_JsPort_FIELD_ClimbingFlares => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	double x = 0, y = 0;
	double waveSpeedX = 1;
	double waveSpeedY = 1;
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ClimbingFlares")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		// The image is redrawn only on every fourth processed frame, but it is flushed on every
		// frame.
		if ((f % 4) == 0) Draw();
		ctx.flush(layer);
	}

	void Draw()
	{

		// Absolutely destroy the last image
		ctx.fillStyle = "black";
		// Wipes the whole canvas black before the white fill below.
		ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

		// Set colours
		ctx.fillStyle = JS.format("rgb({0}, {1}, {2})", 255, 255, 255);

		// Draw flaring lines
		for (var x = 0; x < 2 * canvas.Item1; x++)
		{
			// The loops cover 238×116 cells, twice the canvas in each direction, and fill each
			// with the white set above.
			for (var y = 0; y < 2 * canvas.Item2; y++)
			{
				var wave = JS.sin(x * waveSpeedX - y * waveSpeedY) * 255;
				ctx.fillRect(x, y, 1, 1);
			}
		}

		// Move along the x-axis while you wait for the image to change - think and try and find patterns through the complexity 
		x++;
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_ContinuousExplosion => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_ContinuousExplosion")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		Draw(true);
		ctx.flush(layer);
	}

	void Draw(bool haveStaticWalls)
	{
		// t is the engine frame divided by 19, so it keeps growing for as long as this background
		// runs.
		var t = GameEngine.Frame / 19d;

		// Wipe the screen
		ctx.fillStyle = "black";
		ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

		// Draw a cluttering of blobs in the corners in increasing intensity
		ctx.fillStyle = "#FF0000";
		// The blob call receives t/4 truncated to an int, so its argument grows by 1 every 76
		// engine frames.
		JS.draw6Blobs((int)(t / 4), ctx);

		// Then shoot some red stuff
		for (double i = 0; i < t; i++)
		{
			// One 30×25 rectangle is drawn for each whole unit of t, spread along a spiral. i/t
			// runs over [0,1), giving an angle up to 4π (two turns) and a radius up to 100π ≈ 314.
			// For example, t=10 and i=5 put a rectangle at angle 2π and radius 50π ≈ 157.
			var angle  = i / t * JS.PI * 4;
			var radius = i / t * JS.PI * 100;
			// The spiral centre is offset 10 cells up and left of the canvas centre, at (49,19).
			var x      = JS.cos(angle) * radius + canvas.Item1 / 2 - 10;
			var y      = JS.sin(angle) * radius + canvas.Item2 / 2 - 10;

			ctx.fillRect(x, y, 30, 25);
		}

		// If slow explosion is on, mask the image behind a frame that expands in time with the same rate the intensity increases (at different rates?)
		if(haveStaticWalls)
		{
			// An even-odd fill of the outer rectangle together with the inner one paints only the
			// ring between them. With a 119-wide canvas, w/3 is 39, so the window's width runs
			// 0..78 as sin(1.1t) swings.
			ctx.fillStyle = "RGBA(0, 255, 255, 127)";
			var w = ctx.canvas.width;
			var h = ctx.canvas.height;
			ctx.beginPath();
			ctx.rect(0, 0, w, h);
			ctx.rect(JS.sin(t * 1.7) * w / 6 + w / 3, JS.sin(t * 1.3) * h / 6 + h / 3, JS.sin(t * 1.1) * w / 3 + w / 3, JS.sin(t) * h / 3 + h / 3);
			ctx.fill("evenodd");
		}
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_CrunchStaticWalls => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	// lines[x][y] is a column-major grid of flags, and wave[x] is a per-column disturbance level
	// that starts at 0.
	var lines        = new JsArray<JsArray<bool>>();
	var wave         = new JsArray<double>();
	for(var x = 0; x < canvas.Item1; x++) 
	{
		lines.Add(new JsArray<bool>());
		for(var y = 0; y < canvas.Item2; y++) 
		{
			// Each cell starts set with about a 50% chance.
			lines[x].Add(JS.random() > 0.5);
		}
		wave.Add(0);
	}
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_CrunchStaticWalls")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		// Five passes run per frame, which speeds up both the breaking and the decay of wave.
		Draw();
		Draw();
		Draw();
		Draw();
		Draw();
		ctx.flush(layer);
	}

	void Draw()
	{
		for(var x = 0; x < canvas.Item1; x++) 
		{
			for(var y = 0; y < canvas.Item2; y++) 
			{
				// A set cell breaks with probability (1-wave)²·0.05. That is 5% at wave 0, none at
				// wave 1, and 5% again at wave 2.
				if(lines[x][y] && JS.random() > 1 - Math.Pow(1 - wave[x], 2) * 0.05) 
				{
					// i and j are clamped to the grid. At column 0, i is 0 itself, and at the last
					// column j is x, so the insert then lands in the current column.
					lines[x][y] = false;
					var i = x - 1 >= 0 ? x - 1 : 0;
					var j = x + 1 <= canvas.Item1 - 1 ? x + 1 : x;
					// splice inserts the negated flag at row y. That pushes the rest of the column
					// down one cell and lengthens the list, and only the first 58 entries are ever
					// read.
					lines[i].splice(y, 0, !lines[i][y]);
					lines[j].splice(y, 0, !lines[j][y]);
					// A bump of 1.5 changes the neighbours' break chance. At wave 1.5 it is
					// (−0.5)²·0.05 = 1.25%.
					wave[i] += 1.5;
					wave[j] += 1.5;
				}
				else
				{
					// Cleared cells get the background colour, then an overlay of black whose
					// alpha is min(0.1·wave,1). Every cell that did not break on this pass then
					// gets setPixel white.
					if (!lines[x][y])
					{
						ctx.fillStyle = ctx.backgroundColor;
						ctx.fillRect(x, y, 1, 1);
						ctx.fillStyle = JS.format("rgba(0,0,0,{0})", Math.Min(0.1 * wave[x], 1));
						ctx.fillRect(x, y, 1, 1);
					}
					ctx.setPixel(x, y, "white");
				}
			}
		}

		// Decay of 0.95 per pass takes a single 1.5 bump below 1 after 8 passes, which is under
		// two frames at five passes per frame.
		for(var x = 0; x < canvas.Item1; x++) wave[x] *= 0.95;
	}
});
        public Action<ScenePackage> BG_JsPort_FIELD_CrushingLines => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	double xOff      = 0;
	double speed     = 1;
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_CrushingLines")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		Draw();
		Draw();
		ctx.flush(layer);
	}

	void Draw()
	{

		// Background is white.
		ctx.fillStyle = "white";
		// The white background is filled from (1,1).
		ctx.fillRect(1, 1, canvas.Item1, canvas.Item2);

		// Draw curvy vertical stripes of varying darkness; could use perlin noise but meh
		for (var x = 0-xOff; x < canvas.Item1-xOff; x++)
		for (var y = 0; y < canvas.Item2; y++)
		{
			// y is an int, so y/10 is integer division and the divisor sin(y/10)+2 is constant
			// within each band of ten rows. For rows 0–9 it is exactly 2, and with whole x the
			// remainder is 0 or 1, so those rows draw nothing. For rows 10–19 the divisor is about
			// 2.84.
			if (x % (JS.sin(y / 10) + 2) > 1) {
				// The value sin(...)·2+3 lies in [1,5] and is written as the fourth component of
				// the rgba string.
				var opacity = JS.sin(JS.pow(x % 10, JS.random()) + y / 10) * 2 + 3;
				ctx.setPixel((int)(x + xOff), y, "rgba(0,0,0," + opacity + ")");
			}
		}

		// Cover that crunching up with solid white slabs
		ctx.fillStyle = "white";
		// The white slab grows from the left edge. Its width is random·10.8·√(f%100), which is at
		// most about 107 as f%100 nears 99.
		ctx.fillRect(0, 0, JS.random() * 10.8 * JS.sqrt(f % 100), canvas.Item2);

		// Black border
		ctx.strokeStyle = "black";
		ctx.lineWidth = 1;
		// A one-wide black outline inset by one cell.
		ctx.strokeRect(1, 1, canvas.Item1 - 2, canvas.Item2 - 2);
	}

});
        public Action<ScenePackage> BG_JsPort_FIELD_CrushingShapes => new Action<ScenePackage>((pck) =>{
	var layer = pck.Raster.AddNewLayer<CharLayer>();
	layer.SetTransparent();


	var canvas       = (119,58);
	var ctx          = new Canvas(canvas.Item1, canvas.Item2, "black");
	// Creates one point per column at x=column and a random whole row.
	var points       = JS.Array();
	for (var e=0; e<canvas.Item1; e++) {
		var x = e;
		var y = JS.floor(JS.random() * canvas.Item2);
		points.push(JS.Array(x,y));
	}
	var f           = 0;
	bool firstRun   = true;
	var lastFrame   = GameEngine.Frame;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_CrushingShapes")
	{
	    if (GameEngine.Frame == lastFrame)
	    {
	        Thread.Sleep(15);
	        continue;
	    }
	    lastFrame = GameEngine.Frame;
	    f++;

		Draw();
		ctx.flush(layer);
	}

	void Draw()
	{

		// Draw black points inside a grid
		{
			foreach (var _point in points)
			{
				var point = _point as JsArray<dynamic>;
				// Plot some (randomly vanishing) black pixels
				{
					// If a point goes off, reset it
					if (point[0] < 0 || point[1] < 0)
					{
						// A point with either coordinate negative restarts at (119,58), just past
						// the bottom-right cell.
						point[0] = canvas.Item1;
						point[1] = canvas.Item2;
					}
					var xv = (int)point[0];
					var yv = (int)point[1];
					ctx.setPixel(xv, yv, "black");
					// The second pixel shifts one cell right when sin(xv+yv+f) is at most 0.75 and
					// xv is in 12..24 or 65..79.
					ctx.setPixel(JS.sin(xv + yv + f) > 0.75 ? xv : xv + (((xv >= 12 && xv <= 24) || (xv >= 65 && xv <= 79)) ? 1 : 0), yv, "black");
					// The bounds compare x against values derived from the height (Item2/2 = 29).
					// x moves half a cell per frame when it is within [17,29] or [53,55], and one
					// cell otherwise.
					point[0] -= (point[0] >= canvas.Item2 / 2 - 12 && point[0] <= canvas.Item2 / 2) || (point[0] >= canvas.Item2 / 2 + 24 && point[0] <= canvas.Item2 / 2 + 26) ? 0.5d : 1d; // Speed up on some scenes
					// y drops by one per frame, so points drift up and to the left until the
					// reset.
					point[1]--;
				}

				// Draw a predator preditor 
				{
					var l = (canvas.Item1 + canvas.Item2) / 4;
					for (int g = 0; g < 3; g++)
					{
						int d = (int)(l - point[0] - point[1] - 250);
						if (d < 0) continue;
						// Set the camera right so we'll see her actions
						var camera = (40, 30);
						// let her have some w i d t h
						if (d < 150 && d > 250 - 150)
						{
							// Move with her so that she'll (always) be visibly hunting (ideally viewers would enjoy watching what typically are actually a mere just a few milliseconds worth of animation in this coarse looking grid system)
							camera.Item1 += d;
							// Have only randomly appearing edges (so that she may appear less periodically or unintuitivelly, preferrably even without looking like she's L E A K I N G

							// Also let her have many more than just black pixels for a plot
							var e = 2;
							switch (e)
							{
								case 0: ctx.rect(camera.Item1, camera.Item2 + d, d - 50, Math.Pow(d, 2)); break; // Pizza slice
								case 1: ctx.rect(camera.Item1 + d * 2, 0, d / 12, Math.Pow(d, 2)); break; // Thick vertical line - looks like four of these (at least) when she's appearing from the yeah... eh
								case 2: ctx.rect(camera.Item1 + d * 2, 01, d / 36, (int)Math.Pow(d, 3)); break; // Thin vertical line with similar rendering issues
							}

							// Note that she's thicker near the middle of her appearance
							ctx.fill();
						};
					}
				}
			}
		}

		// There are 119 points to start with, so this pops the last one on the first Draw.
		// Afterwards the length is 118 and the test is false.
		if (points.length > canvas.Item1 - 1)
			points.pop();

		// Border
		ctx.strokeStyle = "#2B3E50";
		// A 7-wide border stroke drawn over the whole canvas edge.
		ctx.lineWidth = 7;
		ctx.strokeRect(0, 0, canvas.Item1, canvas.Item2);
	}

});
        #endregion

    }
}
