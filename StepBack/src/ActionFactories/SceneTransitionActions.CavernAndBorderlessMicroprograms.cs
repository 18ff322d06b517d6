using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using StepBack.ActionFactories.Microprograms;
using StepBack.Assets.Microprograms.Interaction;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories; 

/// <summary>
/// A class which contains the logic for scene transition actions.
/// </summary>
internal partial class SceneTransitionActions {
	/// <summary>
	/// Runs one framed microprogram as a blocking loop paced by GameEngine.Frame. The phases are
	/// the opening animation for the first `multiplier` pages, one frame that blacks out the box,
	/// then per-frame ProcessFrame until isExecuting drops, then either a chunked dissolve or an
	/// instant colour restore.
	/// </summary>
	public Action<ScenePackage> TR_ExecuteCavernMicroprogram => (pck) => {
		try {
			// Backup the color grid just in case.
			(ConsoleColor[][] foregroundBackup, ConsoleColor[][] backgroundBackup) colorBackup = ColorGrid.GetColorBackup();

			// Retrieve the operation context off the UI package.
			OperationContext ctx = pck.ctx_payload as OperationContext;

			// Get the Microprogram being ran by this context.
			Microprogram micro = null;
			// A pending resume takes priority over building a fresh instance, and it decides
			// further down whether Resume or Init is called.
			if (ctx.ctx_ExecutionContext.resume != null) {
				micro = ctx.ctx_ExecutionContext.resume;
			}
			else if (ctx.ctx_ExecutionContext.microprogram != null)
				micro = WorldEntityDefaultCache.BLINDMAKE(ctx.ctx_ExecutionContext.microprogram) as Microprogram;

			// Ignore this request if the microprogram is blank for whatever reason.
			if (micro is null) return;
			bool boldlyIgnoreBorder = false;

			// This flag only depends on the type check and is not read again in this method.
			if (micro is not CavernMicroprogram)
				boldlyIgnoreBorder = true;// Force lying through the teeth, claiming we ignored the border, so it doesn't flicker as it appears.
			
			bool isMega = micro is MP_MegaRun || micro is MP_ClimbRun;

			CharLayer finalLayer = pck.Raster.AddNewLayer<CharLayer>();
			finalLayer.SetTransparent();
			Raster workRaster = new Raster(Globals.raster.Width, Globals.raster.Height);
			CharLayer fullChar = workRaster.AddNewLayer<CharLayer>();
			fullChar.SetTransparent();

			int Width = pck.Raster.Width;
			int Height = pck.Raster.Height;

			// The box is the microprogram area plus two cells on each side. For example, boxSizeX
			// 20 gives wallWidth 24.
			int wallWidth = (micro.boxSizeX + 4);
			int wallHeight = (micro.boxSizeY + 4);

			int startX = (Width / 2) - (wallWidth / 2);
			// The +1 pushes the box one row below true centre. With Height 25 and wallHeight 14,
			// startY is 12 - 7 + 1 = 6.
			int startY = (Height / 2) - (wallHeight / 2) + 1;

			// These must match the +2 offsets used when the microprogram render is written, so the
			// microprogram's virtual origin lines up with its drawn cells.
			pck.VirtualX = startX + 2;
			pck.VirtualY = startY + 2;
				
			int endFlipBlackFrame = -1;
			int flipBlackTillFrame = -1;

			ConsoleTextPanel emptyPanel = new ConsoleTextPanel(wallWidth, wallHeight, "", '┼');
			char[][] render_emptyPanel = emptyPanel.GetRaster();
			
			ConsoleTextPanel fullPanel = new ConsoleTextPanel(wallWidth, wallHeight, "", '┼');
			char[][] render_fullPanel = fullPanel.GetRaster();

			// Now that our panels are captured, we can store a copy of the panel for later use.
			var savedPanelState =
				new List<List<(Point point, char displayChar, ConsoleColor foreground, ConsoleColor background)>>();
			#region First resolve our initial condition:

			int multiplier = 4;
			// Skipping the intro sets multiplier to 0, so the animation branch never runs and the
			// colours are set up front instead.
			if (pck.SkipIntro) {
				ColorGrid.ColorizeRegion(startX, startY, wallWidth, wallHeight, ConsoleColor.Black, ConsoleColor.White);
				ColorGrid.ColorizeRegion(pck.VirtualX, pck.VirtualY, Width, Height, ConsoleColor.Black, ConsoleColor.White);
				multiplier = 0;
			}

			#endregion

			// totalLength is computed here but nothing later in the loop reads it.
			int totalLength = multiplier + (pck.SkipOutro ? 0 : 20);

			totalLength += 5;

			int page = 0;
			// Init is only called for a fresh instance; a resumed one keeps its state through
			// Resume.
			if (ctx.ctx_ExecutionContext.resume == null)
				micro.Init(ctx, pck);
			else
				micro.Resume(ctx, pck);

			long lastFrame = GameEngine.Frame;

			// The loop ends when something else replaces CurrentTransition, or when one of the
			// outro branches breaks out.
			while (ActionFactory.CurrentTransition == "TR_ExecuteCavernMicroprogram") {
				// Each engine frame is processed only once. The 4 ms sleep keeps the wait from
				// spinning a core.
				if (GameEngine.Frame == lastFrame) {
					System.Threading.Thread.Sleep(4);
					continue;
				}

				lastFrame = GameEngine.Frame;

				// Opening animation. The first page also fires the open sound unless
				// SkipIntroNoise is set.
				if (micro.isExecuting && page < multiplier) {
					if (page == 0 && !pck.SkipIntroNoise) {
						if (isMega)
							SfxLogic.FireSfx("Cavern_Mega");
						else
							SfxLogic.FireSfx("Cavern_Open");
						}

					Point fSize = new Point(micro.boxSizeX / 2, micro.boxSizeY / 2);
					Point fLocation = new Point(fSize.X + startX, fSize.Y + startY);
					double divider = Convert.ToDouble(page) / Convert.ToDouble(multiplier);
					Point tl = new Point(startX, startY);
					Point tr = new Point(startX + wallWidth, startY);
					Point bl = new Point(startX, startY + wallHeight);
					Point br = new Point(startX + wallWidth, startY + wallHeight);
					#region Animate this transition

					// This is the current percentage of progression to calculate the points of the lines with.
					double calced = (divider * 0.5d) + 0.5d;
					if (calced > 1) calced = 1;
					// We want a linear movement starting from percentage [calced] going out towards the 4 corners.
					// We can get our endpoints by Linear Interpolation.
					// The left side interpolation:
					int p0x = tl.X;
					int p0y = fLocation.X;
					int p0 = p0x - p0y;
					// Each edge is placed at the centre plus calced times the distance to the
					// corner. Math.Floor of a negative distance rounds away from the centre, so
					// the left and top edges grow a cell sooner. Example: startX 28 and centre X
					// 38 give p0 = -10 and lx = 38 - 5 = 33 at calced 0.5. tr.X 52 gives rx = 38 +
					// 7 = 45, so the box is 12 wide.
					int p0c = Convert.ToInt32(Math.Floor(p0 * calced));
					int lx = p0y + p0c;

					int p1x = tl.Y;
					int p1y = fLocation.Y;
					int p1 = p1x - p1y;
					int p1c = Convert.ToInt32(Math.Floor(p1 * calced));
					int ly = p1y + p1c;

					// The right side interpolation:

					int p2x = tr.X;
					int p2y = fLocation.X;
					int p2 = p2x - p2y;
					int p2c = Convert.ToInt32(Math.Floor(p2 * calced));
					int rx = p2y + p2c;

					int p3x = tr.Y;
					int p3y = fLocation.Y;
					int p3 = p3x - p3y;
					int p3c = Convert.ToInt32(Math.Floor(p3 * calced));
					int ry = p3y + p3c;


					// The bottom side interpolation:

					int p4x = bl.X;
					int p4y = fLocation.X;
					int p4 = p4x - p4y;
					int p4c = Convert.ToInt32(Math.Floor(p4 * calced));
					int bx = p4y + p4c;

					int p5x = bl.Y;
					int p5y = fLocation.Y;
					int p5 = p5x - p5y;
					int p5c = Convert.ToInt32(Math.Floor(p5 * calced));
					int by = p5y + p5c;


					// The bottom side interpolation:

					int p6x = br.X;
					int p6y = fLocation.X;
					int p6 = p6x - p6y;
					int p6c = Convert.ToInt32(Math.Floor(p6 * calced));
					// The ix, iy, bx and ry values are computed but not used; only lx, ly, rx and
					// by size and place the outline.
					int ix = p6y + p6c;

					int p7x = br.Y;
					int p7y = fLocation.Y;
					int p7 = p7x - p7y;
					int p7c = Convert.ToInt32(Math.Floor(p7 * calced));
					int iy = p7y + p7c;

					// Construct the outline with our calculated endpoints:
					char[][] lines = AsciiHelpers.GetFilled2dCharArrayWithBorder(rx - lx, by - ly, '░', '┼');
					// After building it and adding the border around a char[,], we can render it on our target map.
					// We want to render it so it's relative to the top left of the box we're going to display in.
					// We've already precalculated the top left corner and there was no mathematical monkey business done with
					// width or height, so we can just pass the left and top values to DrawCharArray().
					fullChar.DrawCharArray(lines, lx, ly, false);

					#endregion
				}

				// Black out our microprogram, we're just about to write it again, see:
				if (micro.isExecuting && page == multiplier) {
					// This runs once, on the page that equals multiplier, because page stops
					// advancing after the next frame while the microprogram is executing.
					ColorGrid.ColorizeRegion(startX, startY, wallWidth, wallHeight, ConsoleColor.Black, ConsoleColor.White);
					ColorGrid.ColorizeRegion(pck.VirtualX, pck.VirtualY, micro.boxSizeX, micro.boxSizeY, ConsoleColor.Black, ConsoleColor.White);
				}
	
				// While running, page stays at multiplier + 1, because the else branch is the only
				// thing that advances it.
				if (micro.isExecuting && page > multiplier) {
					// Render out the border walls.
					fullChar.WriteText(render_fullPanel, startX, startY, false);

					// Render the microprogram.
					char[][] render = micro.ProcessFrame(ctx, pck);
					fullChar.WriteText(render, startX + 2, startY + 2, false);
				}

				else {
					// After the microprogram stops, this branch advances page every frame, and the
					// dissolve timing below counts on that.
					page++;
				}

				// Dissolve outro. Every cell of the final layer not yet marked '¶' is collected,
				// shuffled, grouped into chunks, and each chunk remembers the colours from the
				// snapshot taken at the start.
				if (!micro.isExecuting && !pck.SkipOutro) {
					// Let's conclude this transition. The microprogram is done.
					// Time to destruct the wall.

					// Grab a local copy of the raster, we might need to try to collapse it.
					char[][] localRaster = finalLayer.GetRaster();

					// We need to log all the valid points on our raster and put it in list.
					List<Point> validPoints = new List<Point>();

					// For purposes of not needing to worry about perf here, which I know is a dumb thing to say in C#, I'm going to use LINQ here.

					// Get all valid point on the raster to destroy.

					for (int y = 0; y < localRaster.Length; y++) {
						for (int x = 0; x < localRaster[0].Length; x++) {
							char cur = localRaster[y][x];
							// '¶' marks a cell that has already been dissolved, so those cells are
							// left out of later passes.
							if (cur != '¶') {
								validPoints.Add(new Point(x, y));
							}
						}
					}

					// We're going to randomize the removal off this list.
					IOrderedEnumerable<Point> randomizedPoints = validPoints.OrderBy(it => SB.Random.Next());

					// Now we're going to split the raster into chunks.
					List<IEnumerable<Point>> chunks = randomizedPoints.Split(10).ToList();

					foreach (var chunk in chunks) {
						var toRemove = new List<(Point point, char displayChar, ConsoleColor foreground, ConsoleColor background)>();
						foreach (var point in chunk) {
							// No need to storing colors if this point is already transparent,
							// because it's already colorless.
							Point p = point;
							char li = localRaster[point.Y][point.X];
							ConsoleColor liv = colorBackup.foregroundBackup[point.Y][point.X];
							ConsoleColor liv2 = colorBackup.backgroundBackup[point.Y][point.X];
							toRemove.Add((p, li, liv, liv2));
						}
						savedPanelState.Add(toRemove);
					}


					// Now let us finalize anything to do with this transition on the first frame of this operation.
					// Specifically, we want to designate a frame to start collapsing the side wall, and a frame to flip black.

					if (flipBlackTillFrame == -1)
						// This means this is the first time this logic has been run with valid objects:
						flipBlackTillFrame = page + savedPanelState.Count;

					if (endFlipBlackFrame == -1) {
						// This is simply 1 frame ahead, plenty of time to consider yeah?
						endFlipBlackFrame = page + 1;
					}

					// On the first outro frame this is 0 and it rises by one each frame. Example:
					// with 10 chunks and page 6, flipBlackTillFrame is 16; at page 9 the value is
					// 3, so chunk 3 is removed.
					int amountToRemove = savedPanelState.Count - (flipBlackTillFrame - page);

					// The bound keeps the index inside the list and leaves the last chunk to the
					// full snapshot restore.
					if (amountToRemove < savedPanelState.Count - 1) {
						var toDelete = savedPanelState[amountToRemove];
						foreach (var patch in toDelete) {
							// The cell is overwritten with the removal mark and its pre-transition
							// colours are put back one cell at a time.
							fullChar.WriteText("¶", patch.point.X, patch.point.Y, false);
							ColorGrid.ColorizeRegion(patch.point.X, patch.point.Y, 1, 1, patch.foreground, patch.background);
						}
					}

					// Once page passes the end frame, the whole colour snapshot is restored in one
					// step before leaving the loop.
					if (page > flipBlackTillFrame) { // Covers the toughest part of the transition.
						ColorGrid.RestoreColorSnapshot(colorBackup);
						break;
					}
				}

				// Without an outro, every screen cell gets its saved colours back at once and the
				// loop ends.
				if (!micro.isExecuting && pck.SkipOutro) {
					// Simply cause the screen to flip back after the second last frame in the animation.
					for (int y = 0; y < Height; y++) {
						for (int x = 0; x < Width; x++) {
							var chk = colorBackup.foregroundBackup[y][x];
							var chk2 = colorBackup.backgroundBackup[y][x];
							ColorGrid.ColorizeRegion(x, y, 1, 1, chk, chk2);
						}
					}

					break;
				}

				// The work layer is copied onto the scene layer every frame, so the visible result
				// only changes here.
				finalLayer.WriteText(fullChar.GetRaster(), false);
				}
			} catch (Exception ex) {
			// Exceptions are passed to ErrorLogic, and the finally block still clears the layers.
			ErrorLogic.Throw(ex);
		} finally {
				pck.Raster.ClearLayers();
				// CurrentTransition is only reset if it still names this transition, so a
				// transition that has already replaced it is not cancelled.
				if (ActionFactory.CurrentTransition == "TR_ExecuteCavernMicroprogram")
					ActionFactory.CurrentTransition = null;
			}
		};

	/// <summary>
	/// This is the same flow as the cavern variant, but the border is made of blanks, the vertical
	/// padding is one row, a different sound is used, and the position can be fixed by the spec.
	/// </summary>
	public Action<ScenePackage> TR_ExecuteBorderlessMicroprogram => (pck) => {

		try {
			// Backup the color grid just in case.
			(ConsoleColor[][] foregroundBackup, ConsoleColor[][] backgroundBackup) colorBackup = ColorGrid.GetColorBackup();

			// Retrieve the operation context off the UI package.
			OperationContext ctx = pck.ctx_payload as OperationContext;

			// Get the Microprogram being ran by this context.
			Microprogram micro = null;
			if (ctx.ctx_ExecutionContext.resume != null) {
				micro = ctx.ctx_ExecutionContext.resume;
			} else if (ctx.ctx_ExecutionContext.microprogram != null)
				micro = WorldEntityDefaultCache.BLINDMAKE(ctx.ctx_ExecutionContext.microprogram) as Microprogram;

			// Ignore this request if the microprogram is blank for whatever reason.
			if (micro is null) return;

			BorderlessMicroprogram borderlessSpec = micro as BorderlessMicroprogram;
			bool isMega = micro is MP_MegaRun || micro is MP_ClimbRun;

			CharLayer finalLayer = pck.Raster.AddNewLayer<CharLayer>();
			finalLayer.SetTransparent();
			Raster workRaster = new Raster(Globals.raster.Width, Globals.raster.Height);
			CharLayer fullChar = workRaster.AddNewLayer<CharLayer>();
			fullChar.SetTransparent();

			int Width = pck.Raster.Width;
			int Height = pck.Raster.Height;

			int wallWidth = (micro.boxSizeX + 4);
			// Only one extra row is added, and the vertical offsets below (+1) must match it.
			int wallHeight = (micro.boxSizeY + 1);

			int startX = (Width / 2) - (wallWidth / 2);
			int startY = (Height / 2) - (wallHeight / 2) + 1;

			// A location on the spec replaces the centred position; the size is still taken from
			// the box.
			if (borderlessSpec != null) {
				if (borderlessSpec.location.HasValue) {
					startX = borderlessSpec.location.Value.X;
					startY = borderlessSpec.location.Value.Y;
				}
			}

			pck.VirtualX = startX + 2;
			// This +1 must match the Y offset used when the render is written.
			pck.VirtualY = startY + 1;

			int endFlipBlackFrame = -1;
			int flipBlackTillFrame = -1;

			ConsoleTextPanel emptyPanel = new ConsoleTextPanel(wallWidth, wallHeight, "", ' ');
			char[][] render_emptyPanel = emptyPanel.GetRaster();

			ConsoleTextPanel fullPanel = new ConsoleTextPanel(wallWidth, wallHeight, "", ' ');
			char[][] render_fullPanel = fullPanel.GetRaster();

			// Now that our panels are captured, we can store a copy of the panel for later use.
			var savedPanelState =
				new List<List<(Point point, char displayChar, ConsoleColor foreground, ConsoleColor background)>>();
			#region First resolve our initial condition:

			int multiplier = 4;
			if (pck.SkipIntro) {
				ColorGrid.ColorizeRegion(startX, startY, wallWidth, wallHeight, ConsoleColor.Black, ConsoleColor.White);
				ColorGrid.ColorizeRegion(pck.VirtualX, pck.VirtualY, Width, Height, ConsoleColor.Black, ConsoleColor.White);
				multiplier = 0;
			}

			#endregion
		
			int totalLength = multiplier + (pck.SkipOutro ? 0 : 20);

			totalLength += 5;


			int page = 0;
			if (ctx.ctx_ExecutionContext.resume == null)
				micro.Init(ctx, pck);
			else
				micro.Resume(ctx, pck);

			long lastFrame = GameEngine.Frame;

			// The loop condition must name this action's own transition string, or the loop exits
			// on the first check.
			while (ActionFactory.CurrentTransition == "TR_ExecuteBorderlessMicroprogram") {
				if (GameEngine.Frame == lastFrame) {
					System.Threading.Thread.Sleep(4);
					continue;
				}

				lastFrame = GameEngine.Frame;

				if (micro.isExecuting && page < multiplier) {
					if (page == 0 && !pck.SkipIntroNoise)
						SfxLogic.FireSfx("ValorWindow");
					Point fSize = new Point(micro.boxSizeX / 2, micro.boxSizeY / 2);
					Point fLocation = new Point(fSize.X + startX, fSize.Y + startY);
					double divider = Convert.ToDouble(page) / Convert.ToDouble(multiplier);
					Point tl = new Point(startX, startY);
					Point tr = new Point(startX + wallWidth, startY);
					Point bl = new Point(startX, startY + wallHeight);
					Point br = new Point(startX + wallWidth, startY + wallHeight);
					#region Animate this transition

					// This is the current percentage of progression to calculate the points of the lines with.
					double calced = (divider * 0.5d) + 0.5d;
					if (calced > 1) calced = 1;
					// We want a linear movement starting from percentage [calced] going out towards the 4 corners.
					// We can get our endpoints by Linear Interpolation.
					// The left side interpolation:
					int p0x = tl.X;
					int p0y = fLocation.X;
					int p0 = p0x - p0y;
					int p0c = Convert.ToInt32(Math.Floor(p0 * calced));
					int lx = p0y + p0c;

					int p1x = tl.Y;
					int p1y = fLocation.Y;
					int p1 = p1x - p1y;
					int p1c = Convert.ToInt32(Math.Floor(p1 * calced));
					int ly = p1y + p1c;

					// The right side interpolation:

					int p2x = tr.X;
					int p2y = fLocation.X;
					int p2 = p2x - p2y;
					int p2c = Convert.ToInt32(Math.Floor(p2 * calced));
					int rx = p2y + p2c;

					int p3x = tr.Y;
					int p3y = fLocation.Y;
					int p3 = p3x - p3y;
					int p3c = Convert.ToInt32(Math.Floor(p3 * calced));
					int ry = p3y + p3c;


					// The bottom side interpolation:

					int p4x = bl.X;
					int p4y = fLocation.X;
					int p4 = p4x - p4y;
					int p4c = Convert.ToInt32(Math.Floor(p4 * calced));
					int bx = p4y + p4c;

					int p5x = bl.Y;
					int p5y = fLocation.Y;
					int p5 = p5x - p5y;
					int p5c = Convert.ToInt32(Math.Floor(p5 * calced));
					int by = p5y + p5c;


					// The bottom side interpolation:

					int p6x = br.X;
					int p6y = fLocation.X;
					int p6 = p6x - p6y;
					int p6c = Convert.ToInt32(Math.Floor(p6 * calced));
					int ix = p6y + p6c;

					int p7x = br.Y;
					int p7y = fLocation.Y;
					int p7 = p7x - p7y;
					int p7c = Convert.ToInt32(Math.Floor(p7 * calced));
					int iy = p7y + p7c;

					// Construct the outline with our calculated endpoints:
					char[][] lines = AsciiHelpers.GetFilled2dCharArrayWithBorder(rx - lx, by - ly, '░', '┼');
					// After building it and adding the border around a char[,], we can render it on our target map.
					// We want to render it so it's relative to the top left of the box we're going to display in.
					// We've already precalculated the top left corner and there was no mathematical monkey business done with
					// width or height, so we can just pass the left and top values to DrawCharArray().
					fullChar.DrawCharArray(lines, lx, ly, false);

					#endregion
				}

				// Black out our microprogram, we're just about to write it again, see:
				if (micro.isExecuting && page == multiplier) {
					ColorGrid.ColorizeRegion(startX, startY, wallWidth, wallHeight, ConsoleColor.Black, ConsoleColor.White);
					ColorGrid.ColorizeRegion(pck.VirtualX, pck.VirtualY, micro.boxSizeX, micro.boxSizeY, ConsoleColor.Black, ConsoleColor.White);
				}

				// The render is written at +2 and +1 to match VirtualX and VirtualY.
				if (micro.isExecuting && page > multiplier) {
					// Render out the border walls.
					fullChar.WriteText(render_fullPanel, startX, startY, false);

					// Render the microprogram.
					char[][] render = micro.ProcessFrame(ctx, pck);
					fullChar.WriteText(render, startX + 2, startY + 1, false);
				}

				else {
					page++;
				}

				if (!micro.isExecuting && !pck.SkipOutro) {
					// Let's conclude this transition. The microprogram is done.
					// Time to destruct the wall.

					// Grab a local copy of the raster, we might need to try to collapse it.
					char[][] localRaster = finalLayer.GetRaster();

					// We need to log all the valid points on our raster and put it in list.
					List<Point> validPoints = new List<Point>();

					// For purposes of not needing to worry about perf here, which I know is a dumb thing to say in C#, I'm going to use LINQ here.

					// Get all valid point on the raster to destroy.

					for (int y = 0; y < localRaster.Length; y++) {
						for (int x = 0; x < localRaster[0].Length; x++) {
							char cur = localRaster[y][x];
							if (cur != '¶') {
								validPoints.Add(new Point(x, y));
							}
						}
					}

					// We're going to randomize the removal off this list.
					IOrderedEnumerable<Point> randomizedPoints = validPoints.OrderBy(it => SB.Random.Next());

					// Now we're going to split the raster into chunks.
					List<IEnumerable<Point>> chunks = randomizedPoints.Split(10).ToList();

					foreach (var chunk in chunks) {
						var toRemove = new List<(Point point, char displayChar, ConsoleColor foreground, ConsoleColor background)>();
						foreach (var point in chunk) {
							// No need to storing colors if this point is already transparent,
							// because it's already colorless.
							Point p = point;
							char li = localRaster[point.Y][point.X];
							ConsoleColor liv = colorBackup.foregroundBackup[point.Y][point.X];
							ConsoleColor liv2 = colorBackup.backgroundBackup[point.Y][point.X];
							toRemove.Add((p, li, liv, liv2));
						}
						savedPanelState.Add(toRemove);
					}


					// Now let us finalize anything to do with this transition on the first frame of this operation.
					// Specifically, we want to designate a frame to start collapsing the side wall, and a frame to flip black.

					if (flipBlackTillFrame == -1)
						// This means this is the first time this logic has been run with valid objects:
						flipBlackTillFrame = page + savedPanelState.Count;

					if (endFlipBlackFrame == -1) {
						// This is simply 1 frame ahead, plenty of time to consider yeah?
						endFlipBlackFrame = page + 1;
					}

					// The same countdown as the cavern variant: each frame removes the chunk at
					// index Count - remaining frames.
					int amountToRemove = savedPanelState.Count - (flipBlackTillFrame - page);

					if (amountToRemove < savedPanelState.Count - 1) {
						var toDelete = savedPanelState[amountToRemove];
						foreach (var patch in toDelete) {
							fullChar.WriteText("¶", patch.point.X, patch.point.Y, false);
							ColorGrid.ColorizeRegion(patch.point.X, patch.point.Y, 1, 1, patch.foreground, patch.background);
						}
					}

					if (page > flipBlackTillFrame) { // Covers the toughest part of the transition.
						ColorGrid.RestoreColorSnapshot(colorBackup);
						break;
					}
				}

				if (!micro.isExecuting && pck.SkipOutro) {
					// Simply cause the screen to flip back after the second last frame in the animation.
					for (int y = 0; y < Height; y++) {
						for (int x = 0; x < Width; x++) {
							var chk = colorBackup.foregroundBackup[y][x];
							var chk2 = colorBackup.backgroundBackup[y][x];
							ColorGrid.ColorizeRegion(x, y, 1, 1, chk, chk2);
						}
					}

					break;
				}

				finalLayer.WriteText(fullChar.GetRaster(), false);
				}
			} catch (Exception ex) {
			ErrorLogic.Throw(ex);
		} finally {
				pck.Raster.ClearLayers();
				// The transition is cleared only if it still belongs to this action.
				if (ActionFactory.CurrentTransition == "TR_ExecuteBorderlessMicroprogram")
					ActionFactory.CurrentTransition = null;
			}
		};
}
