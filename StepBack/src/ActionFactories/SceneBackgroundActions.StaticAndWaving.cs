/*
 * Provides animated scene backgrounds: each property returns an Action<ScenePackage> that adds a
 * transparent CharLayer to the package's raster and draws into its own 119x58 Canvas. An action
 * first sets up its particles, grid or constants as locals captured by the lambda. It then loops
 * while ActionFactory.CurrentBackground equals its own name, sleeping 15 ms whenever
 * GameEngine.Frame has not changed and otherwise drawing one frame and flushing the canvas to the
 * layer. The nested Owner.Engine.Renderer table supplies colours, and the static helpers at the
 * end compute the waterfall, tree, diamond and algae patterns for the actions that call them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.CSharp.RuntimeBinder;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;

#pragma warning disable CS8618 // Non-nullable field is uninitialized. Consider declaring as nullable.
#pragma warning disable CS0162 // Unreachable code detected

namespace StepBack.ActionFactories {
	
	partial class SceneBackgroundActions {
		
		/// <summary>
		/// Five hundred particles drift in straight lines and wrap at the edges, each drawn as a
		/// square once per shade.
		/// </summary>
		public Action<ScenePackage> BG_JsPort_FIELD_UnevenStatic { get => (pck) => {
				var layer = pck.Raster.AddNewLayer<CharLayer>();
layer.SetTransparent();
	var canvasWidth = 119;
var canvasHeight = 58;
var canvas = (canvasWidth, canvasHeight);
var ctx = new Canvas(canvasWidth, canvasHeight, "black");
var white = "White";
var black = "Black";
var shapes = JS.Array();
// Positions start in [0,119) by [0,58), and each speed component is in [-1,1).
for (var i = 0; i < 500; i++) {
	dynamic newShape = JS.Object();
	newShape.x = JS.random() * canvas.Item1;
	newShape.y = JS.random() * canvas.Item2;
	newShape.speedX = JS.random() * 2 - 1;
	newShape.speedY = JS.random() * 2 - 1;
	newShape.parentShade = null;
	shapes.push(newShape);
	
}
long lastFrame = GameEngine.Frame;
	int frameCount = 0;
	var redrawAble = true;
	// Switching ActionFactory.CurrentBackground to any other name ends this loop and the action.
	// If several engine frames pass during one draw, only one redraw follows.
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_UnevenStatic") {
		if (GameEngine.Frame == lastFrame) {
			Thread.Sleep(15);
			continue;
		}
		lastFrame = GameEngine.Frame;
		frameCount++;
		for (var i = 0; i < shapes.length; i++) {
			dynamic shape = shapes[i];
			shape.x += shape.speedX;
			shape.y += shape.speedY;
			// Wrapping sends a particle to the opposite edge: x = 119.4 becomes 0, and x = -0.3
			// becomes 119.
			if (shape.x > canvas.Item1) { shape.x = 0; }
			if (shape.x < 0) { shape.x = canvas.Item1; }
			if (shape.y > canvas.Item2) { shape.y = 0; }
			if (shape.y < 0) { shape.y = canvas.Item2; }
			
		}
		// shade * 0x111111 as six hex digits gives "000000", "111111" up to "ffffff" for shade 15,
		// so the last pass paints every square in the lightest shade.
		for (var shade = 0; shade < 16; shade++) {
			var color = (shade * 0x111111).ToString("x6");
			ctx.fillStyle = "#" + color;
			for (var i = 0; i < shapes.length; i++) {
				dynamic shape = shapes[i];
				// parentShade is never given a value, so both comparisons with null are false and
				// every shape is drawn. The test uses non-short-circuit | on dynamic values.
				if (shape.parentShade == 16 | shape.parentShade < shade) {
					continue;
				}
				// shade / 16 is integer division, so for shade 0 to 15 intensity is 0 and size is
				// 4, an 8x8 square centred on the particle.
				var intensity = shade / 16;
				var size = 4 + intensity * 8;
				ctx.fillRect(shape.x - size, shape.y - size, size * 2, size * 2);
				
			}
			
		}
		ctx.flush(layer);
		
	}
			}; }
public Action<ScenePackage> BG_JsPort_FIELD_UniformStatic { get => (pck) => {
				var layer = pck.Raster.AddNewLayer<CharLayer>();
layer.SetTransparent();
	var canvasWidth = 119;
var canvasHeight = 58;
var canvas = (canvasWidth, canvasHeight);
var ctx = new Canvas(canvasWidth, canvasHeight, "black");
var pixels = JS.Array();
// One entry per canvas cell, 119 * 58 = 6902 in all; i = 120 gives x = 1, y = 1, since i /
// canvasWidth already divides as integers.
for (var i = 0; i < canvasWidth * canvasHeight; i++) {
	dynamic newPixel = JS.Object();
	newPixel.x = JS.floor(i % canvasWidth);
	newPixel.y = JS.floor(i / canvasWidth);
	// Each speed component is in [-0.5,0.5), so a pixel moves at most half a cell per axis each
	// frame.
	newPixel.speedX = JS.random() - 0.5;
	newPixel.speedY = JS.random() - 0.5;
	pixels.push(newPixel);
	
}
long lastFrame = GameEngine.Frame;
	int frameCount = 0;
	var redrawAble = true;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_UniformStatic") {
		if (GameEngine.Frame == lastFrame) {
			Thread.Sleep(15);
			continue;
		}
		lastFrame = GameEngine.Frame;
		frameCount++;
		for (var i = 0; i < pixels.length; i++) {
			dynamic pixel = pixels[i];
			pixel.x += pixel.speedX;
			pixel.y += pixel.speedY;
			if (pixel.x > canvas.Item1) { pixel.x = 0; }
			if (pixel.x < 0) { pixel.x = canvas.Item1; }
			if (pixel.y > canvas.Item2) { pixel.y = 0; }
			if (pixel.y < 0) { pixel.y = canvas.Item2; }
			
		}
		// Three passes in "#000000", "#444444" and "#888888"; every pass draws every pixel, so
		// "#888888" ends on top.
		for (var shade = 0; shade < 3; shade++) {
			var color = (shade * 0x444444).ToString("x6");
			ctx.fillStyle = "#" + color;
			foreach (dynamic pixel in pixels) {
				ctx.fillRect(pixel.x, pixel.y, 1, 1);
				
			}
			
		}
		ctx.flush(layer);
		
	}
			}; }
public Action<ScenePackage> BG_JsPort_FIELD_VibratingStars { get => (pck) => {
				var layer = pck.Raster.AddNewLayer<CharLayer>();
layer.SetTransparent();
	var canvasWidth = 119;
var canvasHeight = 58;
var canvas = (canvasWidth, canvasHeight);
var ctx = new Canvas(canvasWidth, canvasHeight, "black");
var points = JS.Array();
// Fifty points at whole-number cells; only their x and y fields are read later.
for (var i = 0; i < 50; i++) {
	points.push(SceneBackgroundActions.CreatePoint(JS.floor(JS.random() * canvas.Item1), JS.floor(JS.random() * canvas.Item2)));
	
}
long lastFrame = GameEngine.Frame;
	int frameCount = 0;
	var redrawAble = true;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_VibratingStars") {
		if (GameEngine.Frame == lastFrame) {
			Thread.Sleep(15);
			continue;
		}
		lastFrame = GameEngine.Frame;
		frameCount++;
		// All sixteen passes use worldColors[9].DarkColor; for palette entry 0x0000ff that is
		// "#00007f".
		for (var i = 0; i < 16; i++) {
			var color = Owner.Engine.Renderer.worldColors[9].DarkColor;
			ctx.fillStyle = color;
			foreach (dynamic point in points) {
				ctx.fillRect(point.x, point.y, 1, 1);
				
			}
			
		}
		// Points move after drawing, so a new frame shows the positions from the end of the
		// previous one. x shifts by -1, 0 or +1, and y rises one row, wrapping from below 0 to 58.
		foreach (dynamic point in points) {
			point.x += JS.floor(JS.random() * 3) - 1;
			point.y -= 1;
			if (point.y < 0) { point.y = canvas.Item2; }
			
		}
		ctx.flush(layer);
		
	}
			}; }
public Action<ScenePackage> BG_JsPort_FIELD_VignetteStatic { get => (pck) => {
				var layer = pck.Raster.AddNewLayer<CharLayer>();
layer.SetTransparent();
	var canvasWidth = 119;
var canvasHeight = 58;
var canvas = (canvasWidth, canvasHeight);
var ctx = new Canvas(canvasWidth, canvasHeight, "black");
var pixels = JS.Array();
// 6902 random cells, as many as the canvas holds; the same cell may be picked more than once.
for (var i = 0; i < 6902; i++) {
	var pixel = JS.Array();
	pixel.push(JS.floor(JS.random() * 119));
	pixel.push(JS.floor(JS.random() * 58));
	pixels.push(pixel);
	
}
long lastFrame = GameEngine.Frame;
	int frameCount = 0;
	var redrawAble = true;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_VignetteStatic") {
		if (GameEngine.Frame == lastFrame) {
			Thread.Sleep(15);
			continue;
		}
		lastFrame = GameEngine.Frame;
		frameCount++;
		// Each pass fills the whole canvas before drawing points, so only the result of the last
		// pass reaches the flush.
		for (var i = 0; i < 16; i++) {
			var color = Owner.Engine.Renderer.worldColors[0].DarkColor;
			ctx.fillStyle = color;
			ctx.fillRect(0, 0, 119, 58);
			var color2 = Owner.Engine.Renderer.worldColors[15].Reversed;
			ctx.fillStyle = color2;
			// Passes 0 to 14 step by 2 and draw the 3451 even-indexed points; pass 15 steps by 1
			// and draws all 6902.
			for (var j = 0; j < pixels.length; j += i == 15 ? 1 : 2) {
				dynamic pixel = pixels[j];
				ctx.fillRect(pixel[0], pixel[1], 1, 1);
				
			}
			
		}
		ctx.flush(layer);
		
	}
			}; }
public Action<ScenePackage> BG_JsPort_FIELD_WaterfallClose { get => (pck) => {
				var layer = pck.Raster.AddNewLayer<CharLayer>();
layer.SetTransparent();
	var canvasWidth = 119;
var canvasHeight = 58;
var canvas = (canvasWidth, canvasHeight);
var ctx = new Canvas(canvasWidth, canvasHeight, "black");
var color = new int[] { 0, 0, 0 };
var color2 = new int[] { 255, 255, 255 };
var waveSpeed = 1.0;
var pixelSize = 2;
var pixels = JS.Array();
// The first call passes false for redraw; each frame after that passes redrawAble,
// which is always true.
SceneBackgroundActions.computeWaterfallPixels(pixels, pixelSize, color, color2, waveSpeed, false, ctx);
long lastFrame = GameEngine.Frame;
	int frameCount = 0;
	var redrawAble = true;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_WaterfallClose") {
		if (GameEngine.Frame == lastFrame) {
			Thread.Sleep(15);
			continue;
		}
		lastFrame = GameEngine.Frame;
		frameCount++;
		// Each frame rebuilds the pixel list from the clock and paints it, because redrawAble is
		// true here.
		SceneBackgroundActions.computeWaterfallPixels(pixels, pixelSize, color, color2, waveSpeed, redrawAble, ctx);
		ctx.flush(layer);
		
	}
			}; }
public Action<ScenePackage> BG_JsPort_FIELD_WavingDiamondsWhite { get => (pck) => {
				var layer = pck.Raster.AddNewLayer<CharLayer>();
layer.SetTransparent();
	var canvasWidth = 119;
var canvasHeight = 58;
var canvas = (canvasWidth, canvasHeight);
var ctx = new Canvas(canvasWidth, canvasHeight, "black");
var angle = 0.0;
long lastFrame = GameEngine.Frame;
	int frameCount = 0;
	var redrawAble = true;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_WavingDiamondsWhite") {
		if (GameEngine.Frame == lastFrame) {
			Thread.Sleep(15);
			continue;
		}
		lastFrame = GameEngine.Frame;
		frameCount++;
		for (var x = 0; x < canvasWidth; x++) {
			for (var y = 0; y < canvasHeight; y++) {
				// The Y lambda's body reads the column x and the X lambda's body reads the row y;
				// each result is a sine times 0.2, so it lies in [-0.2,0.2].
				var yOffset = JS.Function("Y", (dynamic y) => {
					return Math.Sin(Helper_Rotation.WrapPI(angle + JS.floor(x / 2.0) * 0.1)) * 0.2;
					
				}, y);
				var xOffset = JS.Function("X", (dynamic x) => {
					return Math.Cos(Helper_Rotation.WrapPI(angle + JS.floor(y / 2.0) * 0.1)) * 0.2;
					
				}, x);
				// The centre is (59, 58), the integer half of the width at the bottom edge, and
				// rows are shifted up by 30 before the distance is taken.
				var cell = SceneBackgroundActions.squarePixel(JS.Object(new {
x = canvasWidth / 2,
y = canvasHeight,
				}), JS.Object(new {
x = x,
y = y - 30,
				}), JS.Object(yOffset), JS.Object(xOffset));
				// PatternIndex is only 0 or 1, so cells in odd-numbered diamond rings are filled.
				if (cell.PatternIndex > 0) {
					ctx.fillRect(x, y, 1, 1);
				
				}
				
			}
			
		}
		ctx.flush(layer);
		
	}
			}; }
public Action<ScenePackage> BG_JsPort_FIELD_WavingStaircase { get => (pck) => {
				var layer = pck.Raster.AddNewLayer<CharLayer>();
layer.SetTransparent();
	var canvasWidth = 119;
var canvasHeight = 58;
var canvas = (canvasWidth, canvasHeight);
var ctx = new Canvas(canvasWidth, canvasHeight, "black");
var angle = 0.0;
var waveSpeed = 0.05;
var offset = 0.0;
// Each pattern is a 2x2 mask: key 1 sets one cell of four, key 2 a checkerboard, key 3 three of
// four, giving sparse, half and dense fills.
var ditherPatterns = new Dictionary<int, bool[,]>();
var key = 1;
var value = new bool[2, 2];
value[0, 0] = true;
ditherPatterns.Add(key, value);
ditherPatterns.Add(2, new bool[,] { { true, false }, { false, true } });
ditherPatterns.Add(3, new bool[,] { { true, true }, { false, true } });
long lastFrame = GameEngine.Frame;
	int frameCount = 0;
	var redrawAble = true;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_WavingStaircase") {
		if (GameEngine.Frame == lastFrame) {
			Thread.Sleep(15);
			continue;
		}
		lastFrame = GameEngine.Frame;
		frameCount++;
		angle += waveSpeed;
		// offset grows by 0.005 per frame, so offset % 2 > 1 switches the column layout every 200
		// frames.
		offset += waveSpeed / 10f;
		Func<int, JsArray<object>> getColumn = (x) => {
			var column = JS.Array();
			if (offset % 2 > 1) {
				// gap is 14, so the four bands cover rows 0 to 55 and rows 56 and 57 get no cell
				// in this layout.
				var gap = 58 / 4;
				for (var i = 0; i < 4; i++) {
					for (var j = 0; j < gap; j++) {
						// Math.Ceiling((i + 1.0) / 4) is 1 for i from 0 to 3, so every cell here
						// has pattern x 120 + x and dither key 3.
						column.push(JS.Array(1 + (int)Math.Ceiling((i + 1.0) / 4) * 119 + x, j + i * gap, 3));
						
					}
					
				}
			} else {
				for (var i = 0; i < 58; i++) {
					// The pattern x coordinate is 1 + k * 119 + x with k = ceil((i + 1) / 4); for
					// row 4, k = 2 gives 239 + x. Since 119 is odd, the checker parity flips every
					// four rows. The key is 0, 1 or 2 at random.
					column.push(JS.Array(1 + (int)Math.Ceiling((float)(i + 1) / 4) * 119 + x, i, JS.floor(JS.random() * 3)));
					
				}
			}
			return column;
			
		};
		// The result is always in [0, m), also for negative n: mod(-3, 2) is (-1 + 2) % 2 = 1.
		Func<int, int, int> mod = (n, m) => (n % m + m) % m;
		for (var x = 0; x < canvasWidth; x++) {
			var column = getColumn(x);
			for (var i = 0; i < column.length; i++) {
				dynamic cell = column[i];
				// Key 0 has no pattern, so those cells are skipped and left as they are.
				if (!ditherPatterns.TryGetValue((int)cell[2], out var randPattern)) {
					continue;
				}
				// Example: a key 3 cell at row 5 with pattern x 120 gives patternY 1, patternX 0,
				// and mask[1,0] is false, so nothing is drawn; at pattern x 121 mask[1,1] is true.
				var patternY = mod(cell[1], randPattern.GetLength(0));
				var patternX = mod(cell[0], randPattern.GetLength(1));
				if (randPattern[patternY, patternX]) {
					switch ((int)cell[2]) {
						case 1: ctx.fillStyle = "#0a0a0a"; break;
						case 2: ctx.fillStyle = "#4c4c4c"; break;
						default: ctx.fillStyle = "#a6a6a6"; break;
					}
					ctx.fillRect(x, cell[1], 1, 1);
				}
			}
		}
		ctx.flush(layer);
		
	}
			}; }
public Action<ScenePackage> BG_JsPort_FIELD_WavyAlgae { get => (pck) => {
				var layer = pck.Raster.AddNewLayer<CharLayer>();
layer.SetTransparent();
	var canvasWidth = 119;
var canvasHeight = 58;
var canvas = (canvasWidth, canvasHeight);
var ctx = new Canvas(canvasWidth, canvasHeight, "black");
// Ten blobs with x in [0,119), y in [-10,40) and size in [0,3).
var waves = JS.Array();
for (var i = 0; i < 10; i++) {
	var waveX = JS.random() * canvas.Item1;
	var waveY = -10 + JS.random() * 50;
	var speed = JS.random() * 2;
	var size = JS.random() * 3;
	waves.push(SceneBackgroundActions.createWave(waveX, waveY, speed, size));
	
}
long lastFrame = GameEngine.Frame;
	int frameCount = 0;
	var redrawAble = true;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_WavyAlgae") {
		if (GameEngine.Frame == lastFrame) {
			Thread.Sleep(15);
			continue;
		}
		lastFrame = GameEngine.Frame;
		frameCount++;
		for (var shade = 0; shade < 16; shade++) {
			var color = (shade * 0x111111).ToString("x6");
			ctx.fillStyle = "#" + color;
			foreach (dynamic wave in waves) {
				// The square is 2 * size wide and centred on the blob, so a size of 0 gives an
				// empty rectangle.
				ctx.fillRect(wave.x - wave.size, wave.y - wave.size, wave.size * 2, wave.size * 2);
				
			}
			
		}
		ctx.flush(layer);
		
	}
			}; }
public Action<ScenePackage> BG_JsPort_FIELD_WheelOfStars { get => (pck) => {
				var layer = pck.Raster.AddNewLayer<CharLayer>();
layer.SetTransparent();
	var canvasWidth = 119;
var canvasHeight = 58;
var canvas = (canvasWidth, canvasHeight);
var ctx = new Canvas(canvasWidth, canvasHeight, "black");
var frameCount = 0;
var angle = 0.0;
long lastFrame = GameEngine.Frame;
	int loopCount = 0;
	var redrawAble = true;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_WheelOfStars") {
		if (GameEngine.Frame == lastFrame) {
			Thread.Sleep(15);
			continue;
		}
		lastFrame = GameEngine.Frame;
		loopCount++;
		// One star for each of the 16 shades, spaced evenly on a wheel that turns by angle.
		ctx.fillAll();
		for (var shade = 0; shade < 16; shade++) {
			var color = (shade * 0x111111).ToString("x6");
			ctx.fillStyle = "#" + color;
			// The centre is (59, 29) and the radius 20; shades are PI/8 apart, so the sixteen
			// cover a full circle. At angle 0, shade 4 sits at (59, 49).
			ctx.fillRect(canvas.Item1 / 2 + Math.Cos(angle + shade * Math.PI / 8) * 20, canvas.Item2 / 2 + Math.Sin(angle + shade * Math.PI / 8) * 20, 1, 1);
		}
		// 0.05 radians per frame turns the wheel once in about 126 frames.
		angle += 0.05;
		ctx.flush(layer);
		
	}
			}; }
public Action<ScenePackage> BG_JsPort_FIELD_WiggleTrees { get => (pck) => {
				var layer = pck.Raster.AddNewLayer<CharLayer>();
layer.SetTransparent();
	var canvasWidth = 119;
var canvasHeight = 58;
var canvas = (canvasWidth, canvasHeight);
var ctx = new Canvas(canvasWidth, canvasHeight, "black");
var waveSpeed = 1.0;
var pixelSize = 2.0;
var frameCount = 0;
var color = new int[] { 0, 0, 0 };
var color2 = new int[] { 255, 255, 255 };
long lastFrame = GameEngine.Frame;
	int loopCount = 0;
	var redrawAble = true;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_WiggleTrees") {
		if (GameEngine.Frame == lastFrame) {
			Thread.Sleep(15);
			continue;
		}
		lastFrame = GameEngine.Frame;
		loopCount++;
		// Each call repaints the full background before the trunks, so only the fourth call's
		// image is flushed, at a slightly later clock value.
		SceneBackgroundActions.wiggleTreesPixels(waveSpeed, color, color2, pixelSize, ctx);
		SceneBackgroundActions.wiggleTreesPixels(waveSpeed, color, color2, pixelSize, ctx);
		SceneBackgroundActions.wiggleTreesPixels(waveSpeed, color, color2, pixelSize, ctx);
		SceneBackgroundActions.wiggleTreesPixels(waveSpeed, color, color2, pixelSize, ctx);
		ctx.flush(layer);
		
	}
			}; }
public Action<ScenePackage> BG_JsPort_FIELD_WobblingFilledShapes { get => (pck) => {
				var layer = pck.Raster.AddNewLayer<CharLayer>();
layer.SetTransparent();
	var canvasWidth = 119;
var canvasHeight = 58;
var canvas = (canvasWidth, canvasHeight);
var ctx = new Canvas(canvasWidth, canvasHeight, "black");
var frameCount = 0;
var angle = 0.0;
var speed = 0.1;
var chunkSize = 5;
var numBubbles = 10;
var bubbleX = new JsArray<object>();
var bubbleY = new JsArray<object>();
var bubbleAngle = new JsArray<object>();
var bubbleRadius = new JsArray<object>();
for (var i = 0; i < numBubbles; i++) {
	bubbleX.push(JS.random() * canvasWidth);
	bubbleY.push(JS.random() * canvasHeight);
	bubbleAngle.push(JS.random() * Math.PI * 2);
	bubbleRadius.push(JS.random() * 2 + 1);
	
}
long lastFrame = GameEngine.Frame;
	int loopCount = 0;
	var redrawAble = true;
	while (ActionFactory.CurrentBackground == "BG_JsPort_FIELD_WobblingFilledShapes") {
		if (GameEngine.Frame == lastFrame) {
			Thread.Sleep(15);
			continue;
		}
		lastFrame = GameEngine.Frame;
		loopCount++;
		for (var shade = 0; shade < 16; shade++) {
			var color = (shade * 0x111111).ToString("x6");
			ctx.fillStyle = "#" + color;
			// Bubbles move on every shade pass, sixteen steps per frame, and each pass draws the
			// bubble at its new place, leaving a trail of squares from "#000000" to "#ffffff".
			for (var i = 0; i < numBubbles; i++) {
				dynamic x = bubbleX[i];
				dynamic y = bubbleY[i];
				var positionAngle = bubbleAngle[i] as dynamic + angle;
				dynamic radius = bubbleRadius[i];
				// Step length is radius * speed, from 0.1 to 0.3 per step, along a direction that
				// stays fixed.
				x += Math.Cos(positionAngle) * radius * speed;
				y += Math.Sin(positionAngle) * radius * speed;
				// Out-of-range positions are mirrored across the canvas: x = 119.2 becomes -0.2
				// and x = -0.1 becomes 119.1.
				if (x < 0 | x > canvasWidth) { x = canvasWidth - x; }
				if (y < 0 | y > canvasHeight) { y = canvasHeight - y; }
				bubbleX[i] = x;
				bubbleY[i] = y;
				ctx.fillRect(x, y, chunkSize, chunkSize);
			}
			
		}
		ctx.flush(layer);
		
	}
			}; }

		/// <summary>
		/// The sixteen world colours of the renderer: DarkColor is the colour at half strength,
		/// Reversed its opposite, both as "#rrggbb" for fillStyle.
		/// </summary>
		static class Owner { internal static class Engine { internal static class Renderer {
			/// <summary>
			/// Sixteen colours as 0xRRGGBB, indexed by worldColors.
			/// </summary>
			static readonly int[] palette = { 0x000000, 0x000080, 0x008000, 0x008080, 0x800000, 0x800080, 0x808000, 0xc0c0c0, 0x808080, 0x0000ff, 0x00ff00, 0x00ffff, 0xff0000, 0xff00ff, 0xffff00, 0xffffff };
			/// <summary>
			/// c &gt;&gt; 1 halves each channel and the 0x7f7f7f mask drops the bit shifted in from
			/// the next channel, so 0xc0c0c0 gives "#606060". Reversed subtracts from 0xffffff, so
			/// 0x000080 gives "#ffff7f".
			/// </summary>
			internal static readonly (string DarkColor, string Reversed)[] worldColors = Array.ConvertAll(palette, c => ("#" + ((c >> 1) & 0x7f7f7f).ToString("x6"), "#" + (0xffffff - c).ToString("x6")));
		} } }

		/// <summary>
		/// A falling stream: each call scrolls the column pattern down by waveSpeed, blends color
		/// and color2 by a sine of the row, and paints pixelSize blocks. With redraw false only the
		/// pixel list is built.
		/// </summary>
		static void computeWaterfallPixels(JsArray<dynamic> pixels, int pixelSize, int[] color, int[] color2, double waveSpeed, bool redraw, Canvas ctx)
		{
			// The list is rebuilt on every call, so callers hold one list and read it fresh.
			pixels.Clear();
			// t grows with the clock value scaled by waveSpeed * 10, which moves the wave along y
			// over time.
			var t = JS.Date().now() / 1000.0 * waveSpeed * 10;
			// With pixelSize 2 on 119x58 this visits x 0 to 118 and y 0 to 56, 60 by 29 blocks.
			for (var x = 0; x < ctx.width; x += pixelSize)
				for (var y = 0; y < ctx.height; y += pixelSize)
				{
					// k lies in [0,1]; only the first channel is blended, so with 0 and 255 a sine
					// of 0 gives k = 0.5 and a value of 127.5.
					var k = (Math.Sin((y - t) / 3.0 + x * 0.7) + 1) / 2;
					pixels.push(JS.Array(x, y, color[0] + (color2[0] - color[0]) * k));
				}
			if (!redraw) return;
			foreach (dynamic p in pixels) ctx.fillRect(p[0], p[1], pixelSize, pixelSize, "black");
			// Each block is painted black first, then in its blended value; the cast to byte
			// truncates, so 127.5 becomes 127.
			foreach (dynamic p in pixels) { ctx.currentDrawingColor = (byte)p[2]; ctx.fillRect(p[0], p[1], pixelSize, pixelSize); }
		}

		/// <summary>
		/// Trees as vertical trunks in color2 on color, each swaying by a sine that runs at
		/// waveSpeed; the wider pixelSize, the thicker the trunk.
		/// </summary>
		static void wiggleTreesPixels(double waveSpeed, int[] color, int[] color2, double pixelSize, Canvas ctx)
		{
			var t = JS.Date().now() / 1000.0 * waveSpeed;
			// Each colour is reduced to the mean of its three channels: 0 for the background, 255
			// for the trunks.
			ctx.currentDrawingColor = (byte)((color[0] + color[1] + color[2]) / 3);
			ctx.fillRect(0, 0, ctx.width, ctx.height);
			ctx.currentDrawingColor = (byte)((color2[0] + color2[1] + color2[2]) / 3);
			for (var tree = 0; tree < 8; tree++)
				for (var y = 0; y < ctx.height; y++)
				{
					// The sway amplitude is (height - y) / 10, 5.8 cells at the top and 0.1 at row
					// 57, so tops swing most and bases stay nearly fixed.
					var sway = Math.Sin(t * 2 + tree + y / 10.0) * (ctx.height - y) / 10;
					// Trunks sit at x = 7, 22 and so on up to 112, fifteen apart, each pixelSize
					// wide.
					ctx.fillRect(tree * 15 + 7 + sway, y, pixelSize, 1);
				}
		}

		/// <summary>
		/// One cell of a diamond pattern around center: the pattern index counts diamond rings of
		/// four cells, shifted by the two offsets.
		/// </summary>
		static dynamic squarePixel(dynamic center, dynamic pos, dynamic yOffset, dynamic xOffset)
		{
			// d is a Manhattan distance, with the offsets scaled by 10 so that a shift of at most
			// 0.2 moves the rings by up to 2 cells.
			double d = Math.Abs(pos.x - center.x + xOffset * 10) + Math.Abs(pos.y - center.y + yOffset * 10);
			dynamic cell = JS.Object();
			// d is never negative, so (int)(d / 4) % 2 is 0 or 1, in bands 4 wide: d = 58 gives 14
			// % 2 = 0.
			cell.PatternIndex = (int)(d / 4) % 2;
			return cell;
		}

		/// <summary>
		/// A wave (algae blob) at x, y with its speed and size.
		/// </summary>
		static dynamic createWave(double x, double y, double speed, double size)
		{
			dynamic wave = JS.Object();
			// WavyAlgae reads x, y and size from the object; the speed field is stored as well.
			wave.x = x; wave.y = y; wave.speed = speed; wave.size = size;
			return wave;
		}
	}
}
