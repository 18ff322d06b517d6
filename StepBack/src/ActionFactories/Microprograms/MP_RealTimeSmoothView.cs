/*
 * Runs a fullscreen real-time view of the local world. Each frame it re-resolves the selected
 * entity and works out its facing from its last step. It then draws a grid of entity glyphs around
 * a camera location, with colours and per-entity sliding animations. A stationary/chasing camera
 * state moves the view one tile at a time: it slides the whole picture by pixel drift until the
 * step completes, then moves the camera centre. Input reaches SendKey: arrow keys path the
 * selection, Backspace ends the view, and the mouse can pick path targets. Init must run before
 * ProcessFrame because it creates the raster, layer and execution context.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using Sound = StepBack.Rendering.Sound;

namespace StepBack.ActionFactories.Microprograms {
	/// <summary>
	/// Each ProcessFrame call redraws the whole char layer and returns its raster. Drawing
	/// continues until executionContext.result gets a value or Backspace clears _isExecuting.
	/// </summary>
	public class MP_RealTimeSmoothView: FullscreenMicroprogram {
		/// <summary>
		/// Set true in Init. Set false when a result is seen in ProcessFrame or when Backspace is
		/// handled in SendKey.
		/// </summary>
		private bool _isExecuting= false;
		public override bool isExecuting
		{
			get {
				return _isExecuting;
			}
		}
		/// <summary>
		/// Captured in Init. Its result field is what ends the view, and SendKey writes 0x01 into
		/// it on Backspace.
		/// </summary>
		private OperationExecutionContext executionContext= null;
		private ScenePackage scene= null;
		private Raster localRaster= null;
		private CharLayer WorkLayer= null;
		private bool DrawSelected= true;
		private int MapPointsTimer= 0;
		private RtvConfig config= new RtvConfig();
		private WorldEntity selected= null;
		private bool canUnselect= false;
		/// <summary>
		/// With limitSpeed on, the world steps only on frames where executionCount is a multiple of
		/// limitDivider. With the default 8, that is counts 8, 16, 24 and so on.
		/// </summary>
		private bool limitSpeed= true;
		private int limitDivider= 8;
		private int executionCount= 0;
		/// <summary>
		/// Selects glyph size, screen tilt and viewport size together. Init copies it from the
		/// config.
		/// </summary>
		private DisplayLevel dl= DisplayLevel.SML;
		/// <summary>
		/// Starting location, used only to seed the camera centre in Init.
		/// </summary>
		private WLoc currentLocation= new WLoc();
		/// <summary>
		/// Holds the repeat-key flag from before Init forced it on, so it can be restored when the
		/// view ends.
		/// </summary>
		private bool prevRepeatKeyFlag= false;

		/// <summary>
		/// Last seen location of the selected entity. Facing is derived by comparing this with the
		/// current location.
		/// </summary>
		private WLoc prevSelectedLocation= new WLoc();
		private bool hasPrevSelectedLocation= false;
		private Direction selectedFacing= Direction.CENTER;

		/// <summary>
		/// Stationary waits for the selection to leave the deadzone. Chasing animates a single
		/// one-tile camera step and then returns to Stationary.
		/// </summary>
		private enum CameraMode { Stationary, Chasing }
		private CameraMode cameraMode= CameraMode.Stationary;
		/// <summary>
		/// World location handed to GetPatchedViewport. It only changes when a chase step finishes
		/// its drift.
		/// </summary>
		private WLoc cameraCenterLocation= new ();
		/// <summary>
		/// Neighbour tile the camera is stepping to. It stays non-null for the whole chase.
		/// </summary>
		private WLoc? pendingCameraStepTarget= null;
		/// <summary>
		/// Pixel offset the drift animates toward. Its sign is opposite to the step: a step right
		/// targets -glyphWidth, so the picture slides left before the centre moves.
		/// </summary>
		private int targetDriftX= 0;
		private int targetDriftY= 0;
		/// <summary>
		/// Pixels of drift per frame. It is recomputed each time a chase starts.
		/// </summary>
		private int driftSpeed= 2; 
		/// <summary>
		/// Deadzone around the viewport centre. For the 23x10 grid the centre is (11,5), so the
		/// selection can sit in columns 9..13 and rows 4..6 without moving the camera.
		/// </summary>
		private int deadzoneHalfWidthTiles= 2;
		private int deadzoneHalfHeightTiles= 1;

		// Simple per-entity tween state for sub-tile normalized motion
		private class EntityMotion {
			public int startFrame;
			public int duration;
			public int dxPixels;
			public int dyPixels;
		}
		/// <summary>
		/// Both dictionaries are keyed by entity Serial. They are filled for every drawn tile and
		/// cleared in Init.
		/// </summary>
		private readonly Dictionary<long, EntityMotion> motions= new ();
		private readonly Dictionary<long, WLoc> lastLocBySerial= new ();
		private int frameCounter= 0;
		/// <summary>
		/// Init overwrites this with Math.Max(4, limitDivider), which is 8 by default. A slide
		/// therefore lasts about as long as the gap between throttled world steps.
		/// </summary>
		private int entityAnimFrames= 8; // animation length for entity moves (independent of camera speed)

		public int Window_xDrift= 0;
		public int Window_yDrift= 0;

		/// <summary>
		/// Re-read from EntityAvatar on each access, so it always follows the current dl.
		/// </summary>
		private Size glyphSize=> EntityAvatar.GetGlyphSize(dl);
		/// <summary>
		/// Pixel origin of the tile grid. The MID level's negative height starts the grid three
		/// rows above the layer top.
		/// </summary>
		private Size screenTilt=> dl switch {
			DisplayLevel.SML=> new Size(3, 1),
			DisplayLevel.MID=> new Size(4, -3),
			_=> throw new SwitchExpressionException(dl),
		};
		
		/// <summary>
		/// Grid size in tiles, as columns by rows. It is used both to build the viewport and to
		/// bound the drawing loops.
		/// </summary>
		private Size viewportSize=> dl switch {
			DisplayLevel.SML=> new (23, 10),
			DisplayLevel.MID=> new (16, 8),
			_=> throw new SwitchExpressionException(dl),
		};
		
		private int INFO_WINDOW_WIDTH=> 42;
		private int INFO_WINDOW_X=> 1;
		private int INFO_WINDOW_Y=> 1;
		/// <summary>
		/// The panel spans from its top row to the bottom of the box, with a minimum of 5 rows.
		/// </summary>
		private int INFO_WINDOW_HEIGHT=> Math.Max(5, boxSizeY- INFO_WINDOW_Y);

		/// <summary>
		/// Creates the raster and its single char layer. Saves the repeat-key flag, then forces
		/// repeat keys on. Takes the RtvConfig payload if there is one, and centres the camera on
		/// the selected entity or else the party location. Clearing the motion tables keeps slides
		/// from an earlier run from carrying over.
		/// </summary>
		public override void Init(OperationContext ocx, ScenePackage pck) {
			executionContext= ocx.ctx_ExecutionContext;
			scene= pck;
			_isExecuting= true;
			localRaster= new Raster(boxSizeX, boxSizeY);
			WorkLayer= localRaster.AddNewLayer<CharLayer>();
			WorkLayer.ResetLayer();
			StepBack.Rendering.ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
			
			// The restore paths use the same neverRepeatKeys check, so the saved value is only
			// written back when it was actually saved.
			if (!Program.neverRepeatKeys)
				prevRepeatKeyFlag= StepBack.Globals.Flags.EvaluateRepeatingKeys;
			StepBack.Globals.Flags.EvaluateRepeatingKeys= true;

			if (ocx.ctx_ExecutionContext.inputPayload != null) {
				// The payload's selected entity, when present, overrides the party location as the
				// start.
				config= (RtvConfig)((ocx.ctx_ExecutionContext.inputPayload as RtvConfig)!);
				currentLocation= config.selected?.Location ?? ocx.ctx_Rationale.GameCtx.CurrentPartyLocation;
			} else
				currentLocation= ocx.ctx_Rationale.GameCtx.CurrentPartyLocation;

			selected= config.selected;
			dl= config.dl;
			canUnselect= false;

			// Initialize camera to the current location
			cameraCenterLocation= currentLocation;
			Window_xDrift= 0;
			Window_yDrift= 0;
			motions.Clear();
			lastLocBySerial.Clear();
			frameCounter= 0;
			// Ties the entity slide length to the world step interval, with 4 frames as the floor.
			entityAnimFrames= Math.Max(4, limitDivider);

			// Falls back to a fixed track name when the config or its music is null.
			Sound.MusicLogic.PlayMusic(config?.music?? "StepgateWasteland");
		}
		
		/// <summary>
		/// Per frame: re-anchor the selection, update its facing, find it in the viewport and maybe
		/// start a camera chase. Then draw each tile with colours, slide offset, held item, facing
		/// marks and mouse hits, and draw the info panel. After that it dispatches input, advances
		/// the camera drift, and steps the world on throttled frames. When executing and a result
		/// is set, it finishes instead: it runs ProcessResult, restores the repeat-key flag and
		/// returns the last raster.
		/// </summary>
		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck) {
			// The first branch covers both "still running without a result" and "already stopped".
			// When already stopped, nothing is redrawn and the previous raster is returned.
			if (!isExecuting || !executionContext.result.HasValue) {
				if (isExecuting) {
					// --- Handle Selection Tracking (Move Detection) ---
					// Check if selected entity was replaced with a new instance (e.g., after being hit)
					Rationale? ctx= pck?.ctx_rationale;
					if (selected != null && ctx?.State != null) {
						// World steps can replace an entity with a new instance. If
						// GetNewEntityReference finds no replacement, the entity at the old
						// location is tried, and the selection is dropped if that finds nothing or
						// throws.
						var boxedCtx= ctx.State.GetNewEntityReference(selected);
						if (boxedCtx != null) {
							selected= boxedCtx;
						} else {
							// Reference lost - try to recover by workspace lookup from current location
							try {
								var found= ctx.State.GetEntity(selected.Location);
								if (found != null)
									selected= found;
								else {
									selected= null;
									canUnselect= true;
								}
							} catch {
								selected= null;
								canUnselect= true;
							}
						}
					}

					// Focus mode: try to determine which way selected faces
					if (selected != null) {
						try {
							// The first frame with a selection only records its location and faces
							// CENTER. Later frames compare against it.
							if (!hasPrevSelectedLocation) {
								prevSelectedLocation= selected.Location;
								hasPrevSelectedLocation= true;
								selectedFacing= Direction.CENTER;
							} else {
								var prev= prevSelectedLocation;
								var curr= selected.Location;
								// Facing changes only when the location changes, so it persists
								// while the entity stands still. A move that is not to one of the
								// four neighbours resets it to CENTER.
								if (!prev.Equals(curr)) {
									// Compute direction by asking neighbor helper which side the new location lies
									var leftNeighbor= WorldLocationHelper.TryMoveLeft(prev);
									var rightNeighbor= WorldLocationHelper.TryMoveRight(prev);
									var upNeighbor= WorldLocationHelper.TryMoveUp(prev);
									var downNeighbor= WorldLocationHelper.TryMoveDown(prev);
									if (leftNeighbor.HasValue && leftNeighbor.Value == curr)
										selectedFacing= Direction.LEFT;
									else if (rightNeighbor.HasValue && rightNeighbor.Value == curr)
										selectedFacing= Direction.RIGHT;
									else if (upNeighbor.HasValue && upNeighbor.Value == curr)
										selectedFacing= Direction.UP;
									else if (downNeighbor.HasValue && downNeighbor.Value == curr)
										selectedFacing= Direction.DOWN;
									else
										selectedFacing= Direction.CENTER;
									prevSelectedLocation= curr;
								}
							}
						} catch {
							// Clearing the tracking flag makes the next frame re-seed the previous
							// location.
							selectedFacing= Direction.CENTER;
							hasPrevSelectedLocation= false;
						}
					} else {
						// reset prevSelected tracking when no selection
						hasPrevSelectedLocation= false;
						selectedFacing= Direction.CENTER;
					}
					
					MapPointsTimer++;
					executionCount++;
					// frameCounter is advanced before drawing, so a slide detected this frame
					// starts at full offset.
					frameCounter++;

					var rationale= pck!.ctx_rationale;
					DisplayLevel? scale= pck.ctx_payload as DisplayLevel?;
					// Cleared every frame because the whole scene is redrawn from scratch.
					WorkLayer.ResetLayer();
					var layer= WorkLayer;
					// Rows are indexed first: viewport[row][column].
					var viewport= LocalViewport.GetPatchedViewport(rationale, viewportSize, cameraCenterLocation);

					// locate selected entity in the visible viewport
					int selFoundX= -1, selFoundY= -1;
					if (selected != null) {
						for (int rowIdx= 0; rowIdx < viewportSize.Height; rowIdx++) {
							for (int colIdx= 0; colIdx < viewportSize.Width; colIdx++) {
								var vpE= viewport[rowIdx][colIdx];
								if (vpE != null && selected != null && vpE.Serial == selected.Serial) {
									selFoundX= colIdx;
									selFoundY= rowIdx;
									// The break leaves only the column loop; the check below ends
									// the row loop.
									break;
								}
							}
							if (selFoundX != -1) break;
						}
					}

					// For the 23x10 grid this gives column 11, row 5.
					int centerX= viewportSize.Width / 2;
					int centerY= viewportSize.Height / 2;

					// If in stationary mode and selected moved outside the base deadzone, start a one-tile chase to reduce it
					if (cameraMode == CameraMode.Stationary && selected != null && selFoundX != -1) {
						int dx= selFoundX - centerX;
						int dy= selFoundY - centerY;
						// Example: selection at column 15, row 6 gives dx=4, dy=1. Since 4 > 2,
						// the selection is outside the deadzone.
						bool outsideBase= Math.Abs(dx) > deadzoneHalfWidthTiles || Math.Abs(dy) > deadzoneHalfHeightTiles;
						if (outsideBase) {
							int sx= Math.Sign(dx);
							int sy= Math.Sign(dy);
							WLoc? target= null;
							// Horizontal steps win when |dx| >= |dy|. Continuing the example, dx=4
							// steps right and sets targetDriftX to -glyphWidth. If the neighbour
							// lookup returns null, target stays null and no chase begins.
							if (Math.Abs(dx) >= Math.Abs(dy) && sx != 0) {
								target= sx < 0
									? WorldLocationHelper.TryMoveLeft(cameraCenterLocation)
									: WorldLocationHelper.TryMoveRight(cameraCenterLocation);
								targetDriftX= -sx * glyphSize.Width;
								targetDriftY= 0;
							} else if (sy != 0) {
								target= sy < 0
									? WorldLocationHelper.TryMoveUp(cameraCenterLocation)
									: WorldLocationHelper.TryMoveDown(cameraCenterLocation);
								targetDriftY= -sy * glyphSize.Height;
								targetDriftX= 0;
							}

							// Mode, drift and speed change only when a real neighbour tile exists.
							if (target != null) {
								pendingCameraStepTarget= target;
								Window_xDrift= 0;
								Window_yDrift= 0;
								cameraMode= CameraMode.Chasing;
								// compute slower per-frame drift speed to avoid instant jumps on tilt
								driftSpeed= Math.Max(1, Math.Min(4, glyphSize.Width / 4));
							}
						}
					}

					// First pass: Draw all entities
					for (int dy= 0; dy < viewportSize.Height; dy++) {
						for (int dx= 0; dx < viewportSize.Width; dx++) {
							WorldEntity? e= viewport[dy][dx];
							Glyph glyph = EntityAvatar.GetGlyph(e!, dl);
							// This local Point shadows the currentLocation field. It is the tile's
							// pixel position: column times glyph width plus tilt, and row times
							// glyph height plus tilt.
							Point currentLocation = new Point(
								dx * glyphSize.Width + screenTilt.Width,
								dy * glyphSize.Height + screenTilt.Height
							);
							
							// The camera drift shifts every tile by the same amount, which slides
							// the whole picture during a chase.
							Point targetLocation= new Point(
								currentLocation.X + Window_xDrift,
								currentLocation.Y + Window_yDrift
							);

							// Add per-entity normalized motion (sub-tile)
							var offset = GetEntityAnimationOffsetAndUpdate(e!);
							if (offset.X != 0 || offset.Y != 0) {
								targetLocation = new Point(targetLocation.X + offset.X, targetLocation.Y + offset.Y);
							}

							var entElement= e!.GetElement();
							bool isSelectedTile= false;
							if (selected != null && e!.Serial == selected.Serial) isSelectedTile= true;
							// The selected tile is coloured by its carried item's element, or
							// element 0 when it carries nothing.
							if (isSelectedTile) entElement= (Element)(int)(selected.GetCarry()?.Element.Value??0);

							var regionColors= ColorLogic.GetWorldSceneColors(entElement, false);

							bool isAir= e!.GetEntity() is TerrainAir;
							if (ColorGrid.ColorWorld) {
								for (int j= 0; j < glyphSize.Height; j++) {
									for (int i= 0; i < glyphSize.Width; i++) {
										// With CorruptionProtection on, cells beyond a short glyph
										// row or column are skipped rather than indexed.
										if (Globals.Flags.CorruptionProtection) {
											if (j >= glyph.charArrays.Length) continue;
											var aCA= glyph.charArrays[j];
											if (i >= aCA.Length) continue;
										}
										var a= glyph.charArrays[j][i];
										if (!isAir && a != '\u00B6') {
											var colX= targetLocation.X + i;
											var colY= targetLocation.Y + j;
											if (colY> 0)
												ColorGrid.ColorizeRegion(colX, colY, regionColors.front, isSelectedTile? regionColors.back: null);
										} else {
											var colX= targetLocation.X + i;
											var colY= targetLocation.Y + j;
											if (colY> 0)
												ColorGrid.ColorizeRegion(colX, colY, ConsoleColor.Black);
										}
									}
								}
							}
							
							// Draw item/effect under-layer FIRST
							if (e.WorldHold != null) {
								var GLItem= EntityAvatar.GetGlyph(e.WorldHold, dl);
								layer.DrawGlyph(GLItem, targetLocation, false);
							}
							
							// Draw entity on top
							if (selected != null && e!.Serial == selected.Serial) {
								layer.DrawGlyph(glyph, targetLocation, false);
								// Focus mode: draw four small diamonds around the selected entity tile (corners only)
								if (selectedFacing != Direction.CENTER) {
									Point center= targetLocation;
									switch (selectedFacing) {
										case Direction.LEFT:
											center= new Point(targetLocation.X - glyph.size.Width, targetLocation.Y);
											break;
										case Direction.RIGHT:
											center= new Point(targetLocation.X + glyph.size.Width, targetLocation.Y);
											break;
										case Direction.UP:
											center= new Point(targetLocation.X, targetLocation.Y - glyph.size.Height);
											break;
										case Direction.DOWN:
											center= new Point(targetLocation.X, targetLocation.Y + glyph.size.Height);
											break;
									}
									int left= center.X;
									int right= center.X + glyph.size.Width - 1;
									int top= center.Y;
									int bottom= center.Y + glyph.size.Height - 1;
									if (left >= 0 && top >= 0 && left < boxSizeX && top < boxSizeY)
										layer.WriteText("♦", left, top);
									if (right >= 0 && top >= 0 && right < boxSizeX && top < boxSizeY)
										layer.WriteText("♦", right, top);
									if (left >= 0 && bottom >= 0 && left < boxSizeX && bottom < boxSizeY)
										layer.WriteText("♦", left, bottom);
									if (right >= 0 && bottom >= 0 && right < boxSizeX && bottom < boxSizeY)
										layer.WriteText("♦", right, bottom);
								}
							} else {
								layer.DrawGlyph(glyph, targetLocation, false);
							}
							
							// With the mouse disabled, a fixed virtual cursor near the box centre
							// stands in for it. Its Y offset is 3 when (int)dl is 0, otherwise 1.
							if ((MouseHelper.MouseEnabled && MouseHelper.MouseX!= -1 && MouseHelper.MouseY!= -1) || !MouseHelper.MouseEnabled) {
								if (!MouseHelper.MouseEnabled) {
									MouseHelper.MouseX= boxSizeX / 2 + 1;
									MouseHelper.MouseY= boxSizeY / 2 + ((int)dl== 0 ? 3 : 1);
								}
								
								Rectangle Location= new Rectangle(targetLocation.X, targetLocation.Y, glyph.size.Width, glyph.size.Height);
								// Hit test against the hovered tile's pixel rectangle.
								if (Location.Contains((int)MouseHelper.MouseX!, (int)MouseHelper.MouseY!)) {
									// A left release (false) or Enter over the tile consumes the
									// click by setting MouseLeft to null. The select sound plays
									// only when that tile is the selection.
									if (MouseHelper.MouseLeft== false || scene.fn_input== ConsoleKey.Enter) {
										if (e!.Serial== selected?.Serial)
											Sound.SfxLogic.FireSfx("Menu_Select");
										MouseHelper.MouseLeft= null;
									}
									// A right-button release over a tile paths the selection
									// toward that entity and draws a marker glyph there. Any
									// right-button state over the tile is consumed.
									if (MouseHelper.MouseRight!= null) {
										if (MouseHelper.MouseRight== false) {
											Sound.SfxLogic.FireSfx("Menu_Action");
											LocalWorldContext.TryEntityPath(ocx.ctx_Rationale, selected!, e);
											Glyph refGlyph= new Glyph("SYMBOLXSML");
											layer.DrawGlyph(refGlyph, targetLocation, false);
										}
										MouseHelper.MouseRight= null;
									}
								}
							}
						}
					}

					// Draw LHS info window for selected entity
					DrawEntityInfoWindow(layer, selected);
					
					//check if the mouse x and y position are within 16 characters of the edge of the game window
					if (MouseHelper.MouseEnabled && MouseHelper.MouseX!= -1 && MouseHelper.MouseY!= -1 && selected== null) {
						if (MouseHelper.MouseX < 16) {
							mouseAreaTrigger= true;
							scene.fn_input= ConsoleKey.LeftArrow;
						} else if (MouseHelper.MouseY < 7) {
							mouseAreaTrigger= true;
							scene.fn_input= ConsoleKey.UpArrow;
						} else if (MouseHelper.MouseX > boxSizeX - 16) {
							mouseAreaTrigger= true;
							scene.fn_input= ConsoleKey.RightArrow;
						} else if (MouseHelper.MouseY > boxSizeY - 7) {
							mouseAreaTrigger= true;
							scene.fn_input= ConsoleKey.DownArrow;
						} else
							mouseAreaTrigger= false;
					} else
						mouseAreaTrigger= false;

					// 5 - Update input state on scene update
					SendKey(scene);

					// Finish any pending tilt drift animation
					if (cameraMode == CameraMode.Chasing && pendingCameraStepTarget!= null) {
						// Continue animating drift toward target offset
						if (Window_xDrift!= targetDriftX) {
							// Each frame the drift moves by driftSpeed, clamped to what remains.
							// Example: a target of -8 at speed 2 goes 0, -2, -4, -6, -8. On the
							// frame it reaches -8, the centre moves and the drift resets to 0.
							int stepX= Math.Sign(targetDriftX - Window_xDrift) * driftSpeed;
							if (Math.Abs(stepX) > Math.Abs(targetDriftX - Window_xDrift))
								stepX= targetDriftX - Window_xDrift;
							Window_xDrift+= stepX;
						}
						if (Window_yDrift!= targetDriftY) {
							int stepY= Math.Sign(targetDriftY - Window_yDrift) * driftSpeed;
							if (Math.Abs(stepY) > Math.Abs(targetDriftY - Window_yDrift))
								stepY= targetDriftY - Window_yDrift;
							Window_yDrift+= stepY;
						}
						// Check if drift is complete
						if (Window_xDrift== targetDriftX && Window_yDrift== targetDriftY) {
							// Step complete, move viewport center
							cameraCenterLocation= pendingCameraStepTarget.Value;
							pendingCameraStepTarget= null;
							Window_xDrift= 0;
							Window_yDrift= 0;
							targetDriftX= 0;
							targetDriftY= 0;
							
							// Remain stationary unless selected moves again out of deadzone
							cameraMode= CameraMode.Stationary;
						}
					}

					// The throttled world step runs with Program.noClone forced true and restores
					// the old value afterwards. The selection is re-resolved after the step
					// because the step can replace entity instances.
					if (!limitSpeed || (limitSpeed && executionCount % limitDivider== 0)) {
						var prevNoClone= Program.noClone;
						Program.noClone= true;
						LocalWorldWorkFlow.OrchestrateLocalEntityActions(scene.ctx_rationale);
						GlobalWorldWorkFlow.OrchestrateGlobalEntityActions(scene.ctx_rationale);
						TimeFlow.PerformStep(false);
						scene.ctx_rationale!.Refresh();
						Program.noClone= prevNoClone;
						// Post-step rehydration: re-resolve the selected reference once to avoid stale anchors
						if (selected!= null)
						{
							var boxedCtxPost = scene.ctx_rationale.State.GetNewEntityReference(selected);
							if (boxedCtxPost != null)
								selected = boxedCtxPost;
						}
					}
				}

				// Returns the layer's raster whether or not this frame drew anything.
				return WorkLayer.GetRaster();
			} else {
				// Ending path, taken when a result was set while running.
				_isExecuting= false;
				ProcessResult();
				if (!Program.neverRepeatKeys)
					StepBack.Globals.Flags.EvaluateRepeatingKeys= prevRepeatKeyFlag;
				return WorkLayer.GetRaster();
			}
		}

		// Returns a sub-tile offset and advances sub-tile motion if location changed
		private System.Drawing.Point GetEntityAnimationOffsetAndUpdate(WorldEntity entity)
		{
			if (entity == null) return Point.Empty;
			try {
				long serial= entity.Serial;
				WLoc current= entity.Location;

				if (lastLocBySerial.TryGetValue(serial, out var last))
				{
					if (!last.Equals(current))
					{
						int dirX= 0, dirY= 0;
						// compute direction from last -> current using neighbor helpers
						try {
							var leftN= WorldLocationHelper.TryMoveLeft(last);
							var rightN= WorldLocationHelper.TryMoveRight(last);
							var upN= WorldLocationHelper.TryMoveUp(last);
							var downN= WorldLocationHelper.TryMoveDown(last);
							if (leftN.HasValue && leftN.Value == current) dirX= -1;
							else if (rightN.HasValue && rightN.Value == current) dirX= 1;
							else if (upN.HasValue && upN.Value == current) dirY= -1;
							else if (downN.HasValue && downN.Value == current) dirY= 1;
							else {
								// can't be certain, fallback to no animation
								motions.Remove(serial);
								lastLocBySerial[serial]= current;
								return Point.Empty;
							}
						} catch {
							// fallback will be no animation
							motions.Remove(serial);
							lastLocBySerial[serial]= current;
							return Point.Empty;
						}

						// start a motion that will travel one full glyph over fixed duration
						motions[serial] = new EntityMotion
						{
							startFrame = frameCounter,
							duration = Math.Max(1, entityAnimFrames),
							dxPixels = dirX * glyphSize.Width,
							dyPixels = dirY * glyphSize.Height
						};
					}
				}

				// Recorded on every call, including when there is no change, so the next frame
				// compares against this frame.
				lastLocBySerial[serial] = current;

				if (motions.TryGetValue(serial, out var m))
				{
					float t = (float)(frameCounter - m.startFrame) / (float)m.duration;
					if (t >= 1f)
					{
						motions.Remove(serial);
						return Point.Empty;
					}
					// travel from -dxPixels up to 0 over duration
					int offsetX = (int)Math.Round(-m.dxPixels * (1f - t));
					int offsetY = (int)Math.Round(-m.dyPixels * (1f - t));
					return new Point(offsetX, offsetY);
				}
			} catch {
				// ignore
			}
			return Point.Empty;
		}

		private void DrawEntityInfoWindow(CharLayer targetLayer, WorldEntity entity) {
			// Nothing is drawn without a selection, and the map stays visible in that area.
			if (entity == null) return;

			// Draw border first
			DrawWindowBorder(targetLayer);
			
			// Calculate content area (inside border)
			int contentX= INFO_WINDOW_X + 1;
			int contentWidth= INFO_WINDOW_WIDTH - 2;
			int contentY= INFO_WINDOW_Y + 1;
			// Example: with a panel height of 29, content runs from row 2 to row 28, giving
			// maxY=26 list rows.
			int contentMaxY= INFO_WINDOW_Y + INFO_WINDOW_HEIGHT - 2;
			
			// Draw entity name at top
			string entityName= entity.GetNaturalName();
			string truncatedName= TruncateString(entityName, contentWidth);
			targetLayer.WriteText(truncatedName, contentX, contentY);
			
			// Get element color for name
			var colors= ColorLogic.GetWorldSceneColors(entity.GetElement(), false);
			
			// Draw wishes and missions (combined loop until window end)
			var lines= new List<string>();
			var wishes= entity.GetWishes();
			if (wishes!= null && wishes.Count > 0) {
				lines.Add("Wishes:");
				foreach (var wish in wishes)
					lines.Add("* " + TruncateString(wish, contentWidth - 2));
			}
			// Add empty line between sections
			lines.Add("");
			var missions= entity.CharacterIdentity?.Missions;
			if (missions!= null && missions.Count > 0) {
				lines.Add("Missions:");
				foreach (var mission in missions)
					lines.Add("* " + TruncateString(mission, contentWidth - 2));
			}
			
			// List items after combined lines
			int maxY= Math.Max(0, contentMaxY - contentY);
			int itemsShown= 0;
			// List rows start two rows below the name. Wishes and missions share the maxY row
			// budget.
			int wishEnd= contentY + 2; // reserve after name
			for (int i= 0; i < lines.Count && itemsShown < maxY; i++) {
				targetLayer.WriteText(lines[i], contentX, wishEnd);
				wishEnd++;
				itemsShown++;
			}
			
			// Draw items if entity has any
			var items= entity.GetItems();
			// Items start two rows after the last list row, with their header one row above. The
			// item count is not limited by the panel height.
			int currentY= wishEnd + 2;
			if (items!= null && items.Count > 0) {
				targetLayer.WriteText("Items:", contentX, wishEnd+1);
				int itemY= currentY;
				for (int j= 0; j < items.Count; j++) {
					string itemName= TruncateString(items[j].GetNaturalName(), contentWidth - 2);
					targetLayer.WriteText("- " + itemName, contentX, itemY);
					var itemColors= ColorLogic.GetWorldSceneColors(items[j].GetElement(), false);
					itemY++;
				}
			}
		}

		/// <summary>
		/// Corners are written last so they overwrite the ends of the straight lines.
		/// </summary>
		private void DrawWindowBorder(CharLayer targetLayer) {
			// Draw simple line border around the window
			// Top border
			for (int x= INFO_WINDOW_X; x <= INFO_WINDOW_X + INFO_WINDOW_WIDTH - 1; x++) {
				targetLayer.WriteText("─", x, INFO_WINDOW_Y);
				targetLayer.WriteText("─", x, INFO_WINDOW_Y + INFO_WINDOW_HEIGHT - 1);
			}
			
			// Side borders
			for (int y= INFO_WINDOW_Y; y <= INFO_WINDOW_Y + INFO_WINDOW_HEIGHT - 1; y++) {
				targetLayer.WriteText("│", INFO_WINDOW_X, y);
				targetLayer.WriteText("│", INFO_WINDOW_X + INFO_WINDOW_WIDTH - 1, y);
			}
			
			// Corners
			targetLayer.WriteText("┌", INFO_WINDOW_X, INFO_WINDOW_Y);
			targetLayer.WriteText("┐", INFO_WINDOW_X + INFO_WINDOW_WIDTH - 1, INFO_WINDOW_Y);
			targetLayer.WriteText("└", INFO_WINDOW_X, INFO_WINDOW_Y + INFO_WINDOW_HEIGHT - 1);
			targetLayer.WriteText("┘", INFO_WINDOW_X + INFO_WINDOW_WIDTH - 1, INFO_WINDOW_Y + INFO_WINDOW_HEIGHT - 1);
		}

		private string TruncateString(string input, int maxLength) {
			if (string.IsNullOrEmpty(input)) return "";
			// A long input keeps maxLength-1 characters plus an ellipsis, so the result is exactly
			// maxLength long. Null or empty input returns "".
			if (input.Length > maxLength) return input.Substring(0, maxLength - 1) + "…";
			return input;
		}

		/// <summary>
		/// Set each frame by the edge-hover check. SendKey reads it to suppress the move sound for
		/// hover-generated arrow keys.
		/// </summary>
		public bool mouseAreaTrigger { get; private set; }
		/// <summary>
		/// Handles the pending key and always clears it. Backspace ends the view with result 0x01:
		/// it hides the virtual cursor when the mouse is off, restores the repeat-key flag, clears
		/// the time chain, refreshes state and updates the music.
		/// </summary>
		public override void SendKey(ScenePackage scene) { 
				switch (scene.fn_input) {
				case ConsoleKey.Enter:
					Sound.SfxLogic.FireSfx("Menu_Select");
					break;
				case ConsoleKey.Backspace:
					if (!Helpers.MouseHelper.MouseEnabled)
					{
						Helpers.MouseHelper.MouseX = -1;
						Helpers.MouseHelper.MouseY = -1;
					}
					_isExecuting= false;
					executionContext.result= 0x01;
					ProcessResult();
					if (!Program.neverRepeatKeys)
						StepBack.Globals.Flags.EvaluateRepeatingKeys= prevRepeatKeyFlag;
					TimeFlow.ClearTimeChain();
					scene.ctx_rationale!.Refresh();
					Sound.MusicLogic.UpdateMusic(scene.ctx_rationale!, false);
					break;
				case ConsoleKey.UpArrow:
					if(!mouseAreaTrigger)
						Sound.SfxLogic.FireSfx("World_Move");
					// The selection is re-read from its location before pathing. Arrow keys do
					// nothing to the world without a selection.
					if (selected== null) break;
					// Before pathing, the selection is re-read from the world at its location. It
					// is re-anchored again afterwards because pathing can replace the instance.
					selected= scene.ctx_rationale!.State.GetEntity(selected!.Location);
					LocalWorldContext.TryEntityPath(scene.ctx_rationale!, selected, null, scene.fn_input);
					// Re-anchor selection after structural changes
					if (selected!= null)
					{
						var boxed= scene.ctx_rationale!.State.GetNewEntityReference(selected);
						if (boxed!= null) selected= boxed;
					}
					// At -1, the next frame's increment makes executionCount 0, and 0 %
					// limitDivider is 0, so the world steps right after a keyed move.
					executionCount= -1;
					break;
				case ConsoleKey.DownArrow:
					if(!mouseAreaTrigger)
						Sound.SfxLogic.FireSfx("World_Move");
					if (selected== null) break;
					selected= scene.ctx_rationale!.State.GetEntity(selected!.Location);
					LocalWorldContext.TryEntityPath(scene.ctx_rationale!, selected, null, scene.fn_input);
					// Re-anchor selection after structural changes
					if (selected!= null)
					{
						var boxed= scene.ctx_rationale!.State.GetNewEntityReference(selected);
						if (boxed!= null) selected= boxed;
					}
					executionCount= -1;
					break;
				case ConsoleKey.LeftArrow:
					if(!mouseAreaTrigger)
						Sound.SfxLogic.FireSfx("World_Move");
					if (selected== null) break;
					selected= scene.ctx_rationale!.State.GetEntity(selected!.Location);
					LocalWorldContext.TryEntityPath(scene.ctx_rationale!, selected, null, scene.fn_input);
					// Re-anchor selection after structural changes
					if (selected!= null)
					{
						var boxed= scene.ctx_rationale!.State.GetNewEntityReference(selected);
						if (boxed!= null) selected= boxed;
					}
					executionCount= -1;
					break;
				case ConsoleKey.RightArrow:
					if(!mouseAreaTrigger)
						Sound.SfxLogic.FireSfx("World_Move");
					if (selected== null) break;
					selected= scene.ctx_rationale!.State.GetEntity(selected!.Location);
					LocalWorldContext.TryEntityPath(scene.ctx_rationale!, selected, null, scene.fn_input);
					// Re-anchor selection after structural changes
					if (selected!= null)
					{
						var boxed= scene.ctx_rationale!.State.GetNewEntityReference(selected);
						if (boxed!= null) selected= boxed;
					}
					executionCount= -1;
					break;
				default: 
				break;
			}
			scene.fn_input= null;
		}

		public override void ProcessResult() { 
			switch (executionContext.result) {
				case 0x01:
				break;
				case 0x02:
				break;
				default:
				break;
			}
		}
	}
}
