/*
 * Runs a fullscreen real-time view of the local world around one selected entity: a tile viewport,
 * a camera that follows the entity, and a side panel with its name, wishes, missions and items.
 * Init must run first, because it builds the raster and layer, reads the RtvConfig payload, forces
 * key repeat on and starts music. While executing, each ProcessFrame call re-links the selected
 * entity to the current world state, works out its facing, steps the camera, draws every tile with
 * colors and pointer handling, passes the pending key to SendKey, animates camera drift and, on a
 * throttled count, advances world time. SendKey and ProcessFrame share the selection, camera and
 * frame counter fields. Backspace or an externally set result ends the view and restores the saved
 * key repeat flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using static System.Math;

using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.Models;
using StepBack.WorldEmulator;
using StepBack.Helpers;

namespace StepBack.ActionFactories.Microprograms
{
    /// <summary>
    /// Keeps the selection, facing, camera and throttle state in fields across frames, while the
    /// work layer is cleared and redrawn on each executing frame.
    /// </summary>
    public class MP_RealTimeEmbodyView : FullscreenMicroprogram
    {
        /// <summary>
        /// Stationary means the camera sits on cameraCenterLocation and may start a step. Chasing
        /// means a one-tile step is being animated by pixel drift, and no new step starts until it
        /// lands.
        /// </summary>
        private enum CameraMode
        {
            Stationary,
            Chasing
        }
        // Window offset variables for smooth drift during panning
        public int Window_xDrift = 0;
        /// <summary>
        /// Vertical counterpart of the horizontal drift. During a step only one of the two drifts
        /// is nonzero, because a step moves the camera along one axis.
        /// </summary>
        public int Window_yDrift = 0;
        /// <summary>
        /// When this is false, ProcessFrame returns the last raster without drawing or advancing
        /// time.
        /// </summary>
        private bool _isExecuting = false;
        /// <summary>
        /// Held from Init so SendKey and ProcessFrame can read and write the shared result that
        /// ends the view.
        /// </summary>
        private OperationExecutionContext executionContext = null;
        private ScenePackage scene = null;

        /// <summary>
        /// One layer on a raster sized to the screen box. ProcessFrame clears and redraws it on
        /// each executing frame and returns its contents.
        /// </summary>
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;

        private bool DrawSelected = true;
        private int MapPointsTimer = 0;

        //Inputs as optional to make things simple.
        private RtvConfig config = new RtvConfig();

        /// <summary>
        /// The entity the view follows. Each frame and after each time step the reference is
        /// swapped for a fresh one from world state, and it is set to null when the entity can no
        /// longer be found.
        /// </summary>
        private WorldEntity selected = null;
        private bool canUnselect = false;

        /// <summary>
        /// With limitSpeed on, world time advances only on frames where executionCount is a
        /// multiple of limitDivider. Example: with divider 8, frames 8, 16 and 24 step the world,
        /// and the seven frames between only redraw.
        /// </summary>
        private bool limitSpeed = true;
        private int limitDivider = 8;
        /// <summary>
        /// Counts executing frames since Init. Arrow keys set it to -1, so the next frame lands on
        /// 0 and steps the world at once.
        /// </summary>
        private int executionCount = 0;

        /// <summary>
        /// Chooses glyph size, screen tilt and viewport size. Only SML and MID are handled, and any
        /// other level makes those properties throw.
        /// </summary>
        private DisplayLevel dl = DisplayLevel.SML;

        /// <summary>
        /// World location the camera first centers on: the config's selected entity if there is
        /// one, else the party location.
        /// </summary>
        private WLoc currentLocation = new WLoc();

        /// <summary>
        /// Key repeat flag as it was before Init, restored when the view ends.
        /// </summary>
        private bool prevRepeatKeyFlag = false;

        // Track last selected coordinates and facing direction
        private WLoc prevSelectedLocation = new WLoc();
        /// <summary>
        /// False until the first frame with a selected entity. While it is false no facing is
        /// derived, so a new selection starts facing CENTER.
        /// </summary>
        private bool hasPrevSelectedLocation = false;
        /// <summary>
        /// Last direction the selected entity moved in. It stays set while the entity stands still,
        /// and it drives the four-dot facing marker.
        /// </summary>
        private Direction selectedFacing = Direction.CENTER;

        // Smooth crossfade camera drift system (independent of selected entity)
        private CameraMode cameraMode = CameraMode.Stationary;
        /// <summary>
        /// Tile at the viewport center. It changes only when a drift step completes, and then by
        /// one tile.
        /// </summary>
        private WLoc cameraCenterLocation = new WLoc();
        /// <summary>
        /// Tile the camera is stepping to. It is set only when a step starts and cleared when the
        /// drift lands.
        /// </summary>
        private WLoc? pendingCameraStepTarget = null;
        /// <summary>
        /// Pixel drift the current step animates toward: minus one glyph width or height in the
        /// step's direction. Moving the center one tile shifts every tile the opposite way by one
        /// glyph.
        /// </summary>
        private int targetDriftX = 0;
        private int targetDriftY = 0;
        /// <summary>
        /// Pixels per frame that the window drift moves. It is recomputed from glyph width at the
        /// start of each step.
        /// </summary>
        private int driftSpeed = 2;

        // Camera deadzone: keep selected in this tile radius (half-width, half-height) before camera starts panning.
        // The deadzone is centered on the camera, so the selected can drift up to this many tiles off-center
        // before the camera starts the smooth crossfade step toward them.
        private int deadzoneHalfWidthTiles = 2;
        private int deadzoneHalfHeightTiles = 1;
        public override bool isExecuting { get => _isExecuting; }
        public bool mouseAreaTrigger {get; private set;} = false;

        /// <summary>
        /// Size of one tile glyph at the current display level. Tile positions, drift targets and
        /// drift speed all scale with it.
        /// </summary>
        private Size glyphSize => StepBack.Rendering.EntityAvatar.GetGlyphSize(dl);
        /// <summary>
        /// Pixel offset added to every tile. At MID the negative Y places the top tile rows above
        /// row 0, and the patY &gt; 0 checks keep their color off those rows.
        /// </summary>
        private Size screenTilt => dl switch
        {
            DisplayLevel.SML => new Size(3, 1),
            DisplayLevel.MID => new Size(4, -3),
            _ => throw new ArgumentOutOfRangeException(nameof(dl))
        };
        /// <summary>
        /// Viewport size in tiles. Example at SML: 23 by 10, so integer halving puts the center
        /// tile at (11, 5).
        /// </summary>
        private Size viewportSize => dl switch
        {
            DisplayLevel.SML => new Size(23, 10),
            DisplayLevel.MID => new Size(16, 8),
            _ => throw new ArgumentOutOfRangeException(nameof(dl))
        };

        // Information window bounds (ordered top-to-bottom, right-to-left)
        private int INFO_WINDOW_WIDTH => 42;            // Window width
        private int INFO_WINDOW_X => 1;                 // Left inset to include screen tilt space
        private int INFO_WINDOW_Y => 1;                  // Start right below the screen tilt space

        /// <summary>
        /// Height follows boxSizeY with a floor of 5. Example: with boxSizeY 30 it is max(5, 29)
        /// = 29, so the bottom border sits on row 29.
        /// </summary>
        private int INFO_WINDOW_HEIGHT                   // All the vertical remaining space
            => Math.Max(5, (boxSizeY - INFO_WINDOW_Y));


        /// <summary>
        /// Must be called before ProcessFrame. It builds the raster at the base box size, saves and
        /// forces key repeat, reads the optional RtvConfig payload, and places the camera on the
        /// start location with no drift. Without a payload the default config is kept, so nothing
        /// is selected and the display level is SML.
        /// </summary>
        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            this.executionContext = ocx.ctx_ExecutionContext;
            this.scene = pck;
            this._isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            // Make sure we're reset colorwise
            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);

            // Handle key holding
            if (!Program.neverRepeatKeys)
                prevRepeatKeyFlag = Globals.Flags.EvaluateRepeatingKeys;

            // Forced on so held arrow keys repeat while the view runs. The old value was saved
            // just above, unless repeats are globally disabled.
            Globals.Flags.EvaluateRepeatingKeys = true;


            //If not specified, just recenter on the selected character.
            if (ocx.ctx_ExecutionContext.inputPayload != null)
            {
                // The camera starts on the selected entity's location when one is given, else on
                // the party location.
                config = ocx.ctx_ExecutionContext.inputPayload as RtvConfig;
                currentLocation = (config.selected?.Location) ?? ocx.ctx_Rationale.GameCtx.CurrentPartyLocation;
            }
            else
            {
                currentLocation = ocx.ctx_Rationale.GameCtx.CurrentPartyLocation;
            }
            
            selected = config.selected;
            dl = config.dl;
            canUnselect = false;
            
            // Reset camera to entity location
            cameraCenterLocation = currentLocation;
            Window_xDrift = 0;
            Window_yDrift = 0;
            
            // When config music is null, the default track name is played instead.
            MusicLogic.PlayMusic(config?.music ?? "StepgateWasteland");
        }


        /// <summary>
        /// Called once per frame. The first call that sees an external result ends the view.
        /// Otherwise, while executing, the frame runs in this order: re-link the selection, derive
        /// facing, pick a camera step, draw tiles and handle the pointer, draw the info panel, turn
        /// edge pointer positions into arrow keys, dispatch the key through SendKey, advance drift,
        /// then maybe step world time.
        /// </summary>
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result set outside this class while the view runs ends it here. The key repeat
            // flag is restored and the last drawn frame is returned without redrawing.
            if (isExecuting && executionContext.result != null)
            {
                _isExecuting = false;

                ProcessResult();

                // Revert to previous key repeat state after execution completes
                if (!Program.neverRepeatKeys)
                    Globals.Flags.EvaluateRepeatingKeys = prevRepeatKeyFlag;

                return WorkLayer.GetRaster();
            }

            // Set work vars
            if (isExecuting)
            {
                Rationale ctx_rationale = pck?.ctx_rationale;
                // -----------------

                #region Pre-state (Re-entry and tracking)

                // Revalidate selected reference via ID lookup
                if (selected != null && ctx_rationale?.State != null)
                {
                    // World state may hand out new entity objects each step, so the held reference
                    // is swapped for the current one. If that lookup gives null, the entity at the
                    // old location is taken instead. If none is there, or the lookup throws, the
                    // selection is dropped.
                    WorldEntity newReference = ctx_rationale.State.GetNewEntityReference(selected);
                    if (newReference != null)
                    {
                        selected = newReference;
                    }
                    else
                    {
                        // If no reference returned, try to fetch live entity by location as a failsafe
                        try
                        {
                            WorldEntity fallback = ctx_rationale.State.GetEntity(selected.Location);
                            if (fallback != null)
                                selected = fallback;
                            else
                            {
                                selected = null;
                                canUnselect = true;
                            }
                        }
                        catch
                        {
                            selected = null;
                            canUnselect = true;
                        }
                    }
                }

                // Detect facing by tracking position changes
                if (selected != null)
                {
                    try
                    {
                        // The first frame with a selection only records the location, so facing
                        // starts at CENTER.
                        if (!hasPrevSelectedLocation)
                        {
                            prevSelectedLocation = selected.Location;
                            hasPrevSelectedLocation = true;
                            selectedFacing = Direction.CENTER;
                        }
                        else if (prevSelectedLocation != selected.Location)
                        {
                            // Determine direction via checking adjacent tiles
                            WLoc? left  = WorldLocationHelper.TryMoveLeft(prevSelectedLocation);
                            // Each neighbor is nullable because the move helpers can return no
                            // location. A neighbor that exists and equals the new location gives
                            // the facing. Example: a move to the left neighbor sets LEFT, while a
                            // jump of two tiles or a diagonal move matches none and gives CENTER.
                            WLoc? right = WorldLocationHelper.TryMoveRight(prevSelectedLocation);
                            WLoc? up    = WorldLocationHelper.TryMoveUp(prevSelectedLocation);
                            WLoc? down  = WorldLocationHelper.TryMoveDown(prevSelectedLocation);

                            if (left.HasValue && left.Value == selected.Location) selectedFacing = Direction.LEFT;
                            else if (right.HasValue && right.Value == selected.Location) selectedFacing = Direction.RIGHT;
                            else if (up.HasValue && up.Value == selected.Location) selectedFacing = Direction.UP;
                            else if (down.HasValue && down.Value == selected.Location) selectedFacing = Direction.DOWN;
                            else selectedFacing = Direction.CENTER;

                            // Updated only when the location changed, so the facing persists while
                            // the entity stands still.
                            prevSelectedLocation = selected.Location;
                        }
                    }
                    catch
                    {
                        // Any failure during the comparison clears tracking, so the next frame
                        // starts again from a fresh reference location.
                        selectedFacing = Direction.CENTER;
                        hasPrevSelectedLocation = false;
                    }
                }
                else
                {
                    hasPrevSelectedLocation = false;
                    selectedFacing = Direction.CENTER;
                }

                #endregion

                #region Flow

                MapPointsTimer++;

                this.executionCount++;
                var ctx = pck.ctx_rationale;
                var payload = pck.ctx_payload as DisplayLevel?;

                // Cleared every frame because every tile, marker and panel line is redrawn from
                // scratch.
                WorkLayer.ResetLayer();

                CharLayer dest = WorkLayer;

                // Tile grid of viewportSize rows by columns around the camera center, indexed
                // [row][column].
                WorldEntity[][] bufferL2 = LocalViewport
                    .GetPatchedViewport(
                        ctx,
                        viewportSize,
                        cameraCenterLocation
                    );

                // 1. Find the selected entity in the new bufferL2 using its serial (long)
                int selectedPatchX = -1, selectedPatchY = -1;
                // Row-major scan for the first tile whose Serial matches. Both indices stay -1
                // when the entity is not inside the viewport, and then no camera step starts.
                if (selected != null)
                {
                    for (int py = 0; py < viewportSize.Height; py++)
                    {
                        for (int px = 0; px < viewportSize.Width; px++)
                        {
                            WorldEntity ent = bufferL2[py][px];
                            if (ent != null && selected != null && ent.Serial == selected.Serial)
                            {
                                selectedPatchX = px;
                                selectedPatchY = py;
                                break;
                            }
                        }
                        if (selectedPatchX != -1) break;
                    }
                }

                // Camera deadzone & step-driven pan logic (independent of selected entity)
                int centerX = viewportSize.Width / 2;
                // Integer halves. Example at SML: 23 / 2 = 11 and 10 / 2 = 5.
                int centerY = viewportSize.Height / 2;

                // A new step starts only while the camera is stationary, so at most one step is in
                // flight and the camera moves at most one tile per completed drift.
                if (cameraMode == CameraMode.Stationary && selected != null && selectedPatchX != -1)
                {
                    int dxPatch = selectedPatchX - centerX;
                    int dyPatch = selectedPatchY - centerY;

                    // An offset outside the deadzone on either axis starts a step. Example at SML
                    // with center (11, 5): an entity at (14, 5) has dx 3 > 2 and starts a step,
                    // while one at (13, 6) has dx 2 and dy 1, stays inside, and the camera holds.
                    if (Abs(dxPatch) > deadzoneHalfWidthTiles || Abs(dyPatch) > deadzoneHalfHeightTiles)
                    {
                        int stepDirX = Sign(dxPatch);
                        int stepDirY = Sign(dyPatch);

                        WLoc? nextCameraLoc = null;
                        // Each step moves along one axis, and the horizontal one wins when its
                        // offset is at least as large. Example: dx 3, dy 3 steps right, while dx
                        // 0, dy 2 fails the first test and steps down.
                        if (Abs(dxPatch) >= Abs(dyPatch) && stepDirX != 0)
                        {
                            nextCameraLoc = stepDirX < 0
                                ? WorldLocationHelper.TryMoveLeft(cameraCenterLocation)
                                : WorldLocationHelper.TryMoveRight(cameraCenterLocation);
                            // The drift target is one glyph opposite to the step, because the
                            // picture must slide that way before the center snaps. Example: a step
                            // right with glyphs 8 wide targets -8.
                            targetDriftX = -stepDirX * glyphSize.Width;
                            targetDriftY = 0;
                        }
                        else if (stepDirY != 0)
                        {
                            nextCameraLoc = stepDirY < 0
                                ? WorldLocationHelper.TryMoveUp(cameraCenterLocation)
                                : WorldLocationHelper.TryMoveDown(cameraCenterLocation);
                            targetDriftY = -stepDirY * glyphSize.Height;
                            targetDriftX = 0;
                        }

                        // When the move helper gives no location, the camera stays stationary and
                        // the check repeats next frame.
                        if (nextCameraLoc != null)
                        {
                            pendingCameraStepTarget = nextCameraLoc.Value;
                            // Drift restarts from zero for the new step.
                            Window_xDrift = 0;
                            Window_yDrift = 0;
                            cameraMode = CameraMode.Chasing;

                            // Scale drift speed to the glyph width
                            driftSpeed = Max(1, Min(4, glyphSize.Width / 4));
                        }
                    }
                }

                // One pass, row by row, draws each tile, colors it and tests it against the
                // pointer.
                for (int py = 0; py < viewportSize.Height; py++)
                {
                    for (int px = 0; px < viewportSize.Width; px++)
                    {
                        var ent = bufferL2[py][px];
                        var glyph = StepBack.Rendering.EntityAvatar.GetGlyph(ent, dl);

                        // World tile top-left pixel inside the full pixel buffer
                        var tilePixel = new Point(
                            px * glyphSize.Width + screenTilt.Width,
                            py * glyphSize.Height + screenTilt.Height
                        );

                        // Add smooth window drift for panning
                        var tempFontLoc = new Point(tilePixel.X + Window_xDrift, tilePixel.Y + Window_yDrift);

                        // get color information
                        var world = ent.GetElement();

                        // Is selected?
                        bool selectedFlag = false;
                        // Matches by Serial rather than by reference, because the selected object
                        // may have been swapped for a fresh one.
                        if (selected != null && ent.Serial == selected.Serial)
                            selectedFlag = true;

                        // Is item hold?
                        if (selectedFlag)
                            world = (Element)(selected.GetCarry()?.Element.Value ?? 0);

                        // For the selected tile the colors come from the carried item's element,
                        // or from element 0 when nothing is carried.
                        var (fColor, bColor) = ColorLogic.GetWorldSceneColors(world);

                        // Color this tile's block foreground/background.
                        // Air tiles intentionally keep transparent/black ExtraFG.
                        bool isAir = ent.GetEntity() is TerrainAir;
                        // When world coloring is off, coloring is skipped entirely, but glyph
                        // characters are still drawn below.
                        if (ColorGrid.ColorWorld)
                        {
                            for (int dy = 0; dy < glyphSize.Height; dy++)
                            {
                                for (int dx = 0; dx < glyphSize.Width; dx++)
                                {
                                    // Corruption protection
                                    if (Globals.Flags.CorruptionProtection
                                        && (dy >= glyph.charArrays.Length || dx >= glyph.charArrays[dy].Length))
                                        continue;

                                    // With CorruptionProtection on, cells beyond a short or
                                    // missing glyph row are skipped just above. Without it, the
                                    // glyph must be at least glyphSize in both directions.
                                    char ch = glyph.charArrays[dy][dx];

                                    // Cells holding '¶' are treated the same as air and go to the
                                    // black branch below.
                                    if ((isAir || ch == '¶') == false)
                                    {
                                        // Avoid drawing over information window border (includes 1px
                                        // separation between border and screen tilt space)
                                        int patX = tempFontLoc.X + dx;
                                        int patY = tempFontLoc.Y + dy;

                                        // Glyph pixels take the palette's foreground.
                                        // Only the selected tile also gets the palette's background.
                                        if (patY > 0)
                                        {
                                            ColorGrid.ColorizeRegion(
                                                patX, patY,
                                                fColor, selectedFlag ? bColor : (ConsoleColor?)null
                                            );
                                        }
                                    }

                                    else
                                    {
                                        // Avoid drawing over information window border (includes 1px
                                        // separation between border and screen tilt space)
                                        int patX = tempFontLoc.X + dx;
                                        int patY = tempFontLoc.Y + dy;

                                        if (patY > 0)
                                        {
                                            ColorGrid.ColorizeRegion(patX, patY, ConsoleColor.Black, null);
                                        }
                                    }
                                }
                            }
                        }

                        // Draw held item on world
                        if (ent.WorldHold != null)
                        {
                            // An item lying on the tile is drawn first, so the entity glyph drawn
                            // next at the same point lands on top.
                            var worldHoldGlyph = StepBack.Rendering.EntityAvatar.GetGlyph(ent.WorldHold, dl);
                            dest.DrawGlyph(worldHoldGlyph, tempFontLoc);
                        }

                        // Draw the entity glyph at the position
                        if (selected != null && ent.Serial == selected.Serial)
                        {
                            // Looks at the target

                            dest.DrawGlyph(glyph, tempFontLoc);

                            // Draw facing indicators
                            if (selectedFacing != Direction.CENTER)
                            {
                                // Starts at the entity's own cell and is moved one glyph in the
                                // facing direction, so the marker frames the adjacent cell the
                                // entity faces.
                                Point indicatorPos = tempFontLoc;

                                switch (selectedFacing)
                                {
                                    case Direction.LEFT:
                                        indicatorPos = new Point(tempFontLoc.X - glyph.size.Width, tempFontLoc.Y);
                                        break;

                                    case Direction.RIGHT:
                                        indicatorPos = new Point(tempFontLoc.X + glyph.size.Width, tempFontLoc.Y);
                                        break;

                                    case Direction.UP:
                                        indicatorPos = new Point(tempFontLoc.X, tempFontLoc.Y - glyph.size.Height);
                                        break;

                                    case Direction.DOWN:
                                        indicatorPos = new Point(tempFontLoc.X, tempFontLoc.Y + glyph.size.Height);
                                        break;
                                }

                                // The four marker dots go on the corners of that cell. Example: a
                                // glyph 5 by 3 at (20, 4) facing RIGHT gives a cell at (25, 4) and
                                // dots at (25, 4), (29, 4), (25, 6) and (29, 6).
                                int eyeLeft    = indicatorPos.X;
                                int eyeRight   = indicatorPos.X + glyph.size.Width - 1;
                                int eyeTop     = indicatorPos.Y;
                                int eyeBottom  = indicatorPos.Y + glyph.size.Height - 1;

                                // Each dot is written only if it falls inside the box, so an
                                // entity near the edge shows only the dots that fit.
                                if (eyeLeft >= 0 && eyeTop >= 0 && eyeLeft < boxSizeX && eyeTop < boxSizeY)
                                    dest.WriteText("♦", eyeLeft, eyeTop);
                                if (eyeRight >= 0 && eyeTop >= 0 && eyeRight < boxSizeX && eyeTop < boxSizeY)
                                    dest.WriteText("♦", eyeRight, eyeTop);
                                if (eyeLeft >= 0 && eyeBottom >= 0 && eyeLeft < boxSizeX && eyeBottom < boxSizeY)
                                    dest.WriteText("♦", eyeLeft, eyeBottom);
                                if (eyeRight >= 0 && eyeBottom >= 0 && eyeRight < boxSizeX && eyeBottom < boxSizeY)
                                    dest.WriteText("♦", eyeRight, eyeBottom);
                            }
                        }
                        else
                        {

                            // Here we just paste the glyph on the canvas, since we don't
                            // need to draw a background marker.
                            dest.DrawGlyph(glyph, tempFontLoc);
                        }


                        // ---- Select mechanism
                        // Calc enter & click & touch (stepgaz) & mouse click (reclick)
                        // Without a mouse, the pointer is placed at the screen center
                        if ((MouseHelper.MouseEnabled && (MouseHelper.MouseX != -1 && MouseHelper.MouseY != -1))
                            || !MouseHelper.MouseEnabled)
                        {
                            // With no mouse, the pointer is pinned near the box center on every
                            // tile pass, with a Y offset that depends on display level. Example:
                            // an 80 by 30 box at SML puts it at (41, 18).
                            if (!MouseHelper.MouseEnabled)
                            {
                                MouseHelper.MouseX = (boxSizeX / 2) + 1;
                                MouseHelper.MouseY = (boxSizeY / 2) + (dl == DisplayLevel.SML ? 3 : 1);
                            }

                            // The hit area is this tile's drifted glyph rectangle, so the pointer
                            // is tested against where the tile is actually drawn this frame.
                            var targetCaptureArea = new Rectangle(
                                tempFontLoc.X,
                                tempFontLoc.Y,
                                glyph.size.Width,
                                glyph.size.Height
                            );


                            if (targetCaptureArea.Contains(MouseHelper.MouseX, MouseHelper.MouseY))
                            {
                                // Confirm on the selected entity
                                if(MouseHelper.MouseLeft == false
                                    || scene.fn_input == ConsoleKey.Enter)
                                {
                                    // The select sound plays only when the tile under the pointer
                                    // is the selected entity. MouseLeft is then cleared so the
                                    // same press does not match again.
                                    if (ent.Serial == selected?.Serial)
                                    {
                                        SfxLogic.FireSfx("Menu_Select");
                                    }

                                    MouseHelper.MouseLeft = null;                                   
                                }

                                

                                // Path toward the target
                                if (MouseHelper.MouseRight == false)
                                {
                                    // A right press over any tile asks the world to path the
                                    // selected entity toward that tile's entity, and marks the
                                    // tile with a symbol glyph for this frame.
                                    SfxLogic.FireSfx("Menu_Action");

                                    // HANDLING ANCHOR (?) MOVEMENT POINT SETTING (TARGET UNIT)
                                    LocalWorldContext.TryEntityPath(ocx.ctx_Rationale, selected, ent, null);

                                    // SymbolXSmall
                                    var symbol = new Glyph($"SYMBOLXSML");
                                    dest.DrawGlyph(symbol, tempFontLoc);
                                }

                                // Cleared whenever the pointer is over a tile, so one right press
                                // triggers at most one path request.
                                MouseHelper.MouseRight = null;
                            }

                        }
                    }
                }


                // Drawn after all tiles so the panel text and border sit over the map. Nothing is
                // drawn when nothing is selected.
                DrawEntityInfoWindow(dest, selected);

                // --------------------------------------------------------------------
                // Mouse Window Margins

                if (MouseHelper.MouseEnabled && (MouseHelper.MouseX != -1 && MouseHelper.MouseY != -1)
                    && selected == null)
                {
                    // Edge bands turn the pointer into arrow keys only while nothing is selected,
                    // checked in the order left, up, right, down. Example: with box width 80, a
                    // pointer at (5, 3) is in both the left and top bands and yields LeftArrow,
                    // while (70, 15) yields RightArrow because 70 > 64.
                    if (MouseHelper.MouseX < 16) // LEFT
                    {
                        // This flag makes SendKey skip the move sound for keys made by the
                        // pointer.
                        mouseAreaTrigger = true;
                        scene.fn_input = ConsoleKey.LeftArrow;
                    }
                    else if (MouseHelper.MouseY < 7) // UP
                    {
                        mouseAreaTrigger = true;
                        scene.fn_input = ConsoleKey.UpArrow;
                    }
                    else if (MouseHelper.MouseX > boxSizeX - 16) // RIGHT
                    {
                        mouseAreaTrigger = true;
                        scene.fn_input = ConsoleKey.RightArrow;
                    }
                    else if (MouseHelper.MouseY > boxSizeY - 7) // DOWN
                    {
                        mouseAreaTrigger = true;
                        scene.fn_input = ConsoleKey.DownArrow;
                    }
                    else mouseAreaTrigger = false;
                }
                else mouseAreaTrigger = false;
                #endregion

                #region Post-processing (Input)
                // Dispatches both real keys and edge-generated keys, then clears fn_input. It runs
                // before the time step, so an arrow key's reset of executionCount applies to this
                // frame.
                SendKey(scene);
                #endregion

                #region Post-processing (Drift and Time)

                // Handle camera panning with smooth pixel drift
                if (cameraMode == CameraMode.Chasing && pendingCameraStepTarget != null)
                {
                    // Animate Window_xDrift toward targetDriftX
                    if (Window_xDrift != targetDriftX)
                    {
                        // Moves driftSpeed pixels toward the target each frame. Example: target
                        // -10 at speed 2 goes 0, -2, -4, -6, -8, -10 over five frames. At speed 4
                        // it goes 0, -4, -8, and then the clamp makes the last step -2.
                        int step = Sign(targetDriftX - Window_xDrift) * driftSpeed;

                        // Clamp so the drift lands exactly on target
                        if (Abs(step) > Abs(targetDriftX - Window_xDrift))
                            step = targetDriftX - Window_xDrift;

                        Window_xDrift += step;
                    }

                    // Animate Window_yDrift toward targetDriftY
                    if (Window_yDrift != targetDriftY)
                    {
                        int step = Sign(targetDriftY - Window_yDrift) * driftSpeed;

                        // Clamp so the drift lands exactly on target
                        if (Abs(step) > Abs(targetDriftY - Window_yDrift))
                            step = targetDriftY - Window_yDrift;

                        Window_yDrift += step;
                    }

                    // Check if drift animation is complete
                    if (Window_xDrift == targetDriftX && Window_yDrift == targetDriftY)
                    {
                        // Snap camera center and reset drift
                        cameraCenterLocation = pendingCameraStepTarget.Value;
                        // Once both axes land, the one-tile snap and the reset of drift to zero
                        // cancel each other on screen, because the drift had already slid the
                        // picture by exactly one glyph.
                        pendingCameraStepTarget = null;
                        Window_xDrift = 0;
                        Window_yDrift = 0;
                        targetDriftX = 0;
                        targetDriftY = 0;
                        // Back to stationary, so the deadzone check can start the next step on the
                        // following frame.
                        cameraMode = CameraMode.Stationary;
                    }
                }

                // Example with divider 8: after an arrow key sets the count to -1, this frame sees
                // -1 % 8 = -1 and skips. The next frame increments to 0 and steps the world, and
                // further steps follow at 8, 16 and so on.
                if (!limitSpeed || (limitSpeed && executionCount % limitDivider == 0))
                {
                    var cloneDir = Program.noClone;
                    // noClone is forced on for the world step, and the caller's value is put back
                    // afterwards.
                    Program.noClone = true;

                    // Order: local entity actions, then global ones, then the time step, then the
                    // refresh of the rationale's state.
                    LocalWorldWorkFlow.OrchestrateLocalEntityActions(scene.ctx_rationale);
                    GlobalWorldWorkFlow.OrchestrateGlobalEntityActions(scene.ctx_rationale);
                    TimeFlow.PerformStep();
                    scene.ctx_rationale.Refresh();

                    Program.noClone = cloneDir;

                    // Try to sync selected reference to new time step
                    if (selected != null)
                    {
                        // Re-linked after the step so the next frame's drawing starts with a
                        // current reference. A null result keeps the old reference, and the
                        // pre-state check on the next frame handles it.
                        WorldEntity newReference = scene.ctx_rationale.State.GetNewEntityReference(selected);
                        if (newReference != null)
                        {
                            selected = newReference;
                        }
                    }
                }

                #endregion
            }

            // When the view is not executing, this returns the last drawn frame unchanged.
            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Draws the panel in the top-left corner: the border, the name on the first inner row,
        /// then wishes and missions starting two rows below, then items. Example with boxSizeY 30:
        /// inner rows run from 2 to 28, the name is on row 2 and the list starts on row 4.
        /// </summary>
        private void DrawEntityInfoWindow(CharLayer targetLayer, WorldEntity entity)
        {
            if (entity == null) return;

            DrawWindowBorder(targetLayer);

            int innerLeft = INFO_WINDOW_X + 1;
            // Two columns go to the side borders. Example: width 42 leaves 40 columns starting at
            // column 2.
            int innerWidth = INFO_WINDOW_WIDTH - 2;
            int innerTop = (INFO_WINDOW_Y + 1);
            int innerBottom = (INFO_WINDOW_Y + INFO_WINDOW_HEIGHT - 2);

            // 1. Draw Unit Name
            string name = entity.GetNaturalName();

            // Truncated so the name fits the inner width.
            string displayName = TruncateString(name, innerWidth);
            targetLayer.WriteText(displayName, innerLeft, innerTop);

            var (fColor, bColor) = ColorLogic.GetWorldSceneColors(entity.GetElement());

            // 2. Collect Content (Wishes & Missions)
            List<string> contentLines = new List<string>();
            List<string> wishes = entity.GetWishes();
            if (wishes != null && wishes.Count > 0)
            {
                contentLines.Add("Wishes:");
                // Each line is '* ' plus text truncated to two fewer columns, so a line never
                // exceeds the inner width.
                foreach (var w in wishes)
                    contentLines.Add("* " + TruncateString(w, (innerWidth - 2)));
            }

            // Push down by 1-line
            contentLines.Add("");

            var missions = entity.CharacterIdentity?.Missions;
            if (missions != null && missions.Count > 0)
            {
                contentLines.Add("Missions:");
                foreach (var m in missions)
                    contentLines.Add("* " + TruncateString(m, (innerWidth - 2)));
            }

            // Scroll mech with borders
            int maxLines = Max(0, innerBottom - innerTop);
            int linesDrawn = 0;
            // Content starts two rows under the name, leaving one blank row between them. The line
            // cap is the inner height.
            int currentY = innerTop + 2;


            // Stops at whichever comes first, the end of the content or maxLines. currentY ends
            // one row past the last line written.
            for (int i = 0; i < contentLines.Count && linesDrawn < maxLines; i++)
            {
                targetLayer.WriteText(contentLines[i], innerLeft, currentY);
                currentY++;
                linesDrawn++;
            }

            // 3. Draw Items
            var items = entity.GetItems();

            // Items follow one blank row under the list. The heading goes on currentY + 1 and
            // names start on currentY + 2.
            int itemsY = (currentY + 2);
            if (items != null && items.Count > 0)
            {
                targetLayer.WriteText($"Items:", innerLeft, currentY + 1);
                int itemsStartY = itemsY;
                for (int i = 0; i < items.Count; i++)
                {
                    // Entries use '- ' and the same two-column shortening.
                    string itemName = TruncateString(items[i].GetNaturalName(), innerWidth - 2);
                    targetLayer.WriteText("- " + itemName, innerLeft, itemsStartY);

                    var (ifColor, ibColor) = ColorLogic.GetWorldSceneColors(items[i].GetElement());

                    itemsStartY++;
                }
            }
        }

        /// <summary>
        /// Draws the box from INFO_WINDOW_X, INFO_WINDOW_Y over INFO_WINDOW_WIDTH by
        /// INFO_WINDOW_HEIGHT cells. Example with boxSizeY 30: columns 1 to 42 and rows 1 to 29.
        /// </summary>
        private void DrawWindowBorder(CharLayer targetLayer)
        {
            int rightBound = INFO_WINDOW_X + INFO_WINDOW_WIDTH - 1;
            int bottomBound = INFO_WINDOW_Y + INFO_WINDOW_HEIGHT - 1;

            // Horizontal outlines
            for (int x = INFO_WINDOW_X; x <= rightBound; x++)
            {
                targetLayer.WriteText("─", x, INFO_WINDOW_Y);
                targetLayer.WriteText("─", x, bottomBound);
            }

            // Vertical outlines
            for (int y = INFO_WINDOW_Y; y <= bottomBound; y++)
            {
                targetLayer.WriteText("│", INFO_WINDOW_X, y);
                targetLayer.WriteText("│", rightBound, y);
            }

            // Corner connectors
            targetLayer.WriteText("┌", INFO_WINDOW_X, INFO_WINDOW_Y);
            // Corners are written after both loops, so they replace the line characters the loops
            // left at the four crossings.
            targetLayer.WriteText("┐", rightBound, INFO_WINDOW_Y);
            targetLayer.WriteText("└", INFO_WINDOW_X, bottomBound);
            targetLayer.WriteText("┘", rightBound, bottomBound);
        }

        /// <summary>
        /// Returns an empty string for null or empty input. Longer text is cut to maxLength - 1
        /// characters plus an ellipsis, so the result is exactly maxLength long. Example:
        /// 'Wanderer' with maxLength 5 gives 'Wand…'.
        /// </summary>
        private string TruncateString(string input, int maxLength)
        {
            if (string.IsNullOrEmpty(input))
                return "";
            if (input.Length > maxLength)
                return input.Substring(0, maxLength - 1) + "…";
            return input;
        }

        /// <summary>
        /// Handles the single pending key in scene.fn_input and clears it at the end, so each key
        /// is acted on once. Keys other than Enter, Backspace and the four arrows pass through the
        /// switch without effect.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:
                    SfxLogic.FireSfx($"Menu_Select");
                    break;

                case ConsoleKey.Backspace:
                    // Reset pointer information
                    if (!MouseHelper.MouseEnabled)
                    {
                        // Without a mouse, the pointer is reset to -1, the unset value that the
                        // pointer checks in ProcessFrame test for.
                        MouseHelper.MouseX = -1;
                        MouseHelper.MouseY = -1;
                    }

                    // Backspace ends the view with result 1 and restores the previous key repeat
                    // state here.
                    _isExecuting = false;
                    // Because _isExecuting is already false, ProcessFrame's result branch will not
                    // run for this result, which is why the cleanup happens in this case.
                    executionContext.result = 1;
                    ProcessResult();
                    if (!Program.neverRepeatKeys)
                        Globals.Flags.EvaluateRepeatingKeys = prevRepeatKeyFlag;
                    // After the view ends, the time chain is cleared, the rationale is refreshed
                    // and music is updated from the refreshed state.
                    TimeFlow.ClearTimeChain();
                    
                    scene.ctx_rationale.Refresh();
                    MusicLogic.UpdateMusic(scene.ctx_rationale, false);
                    break;

                case ConsoleKey.UpArrow:
                    if (!mouseAreaTrigger)
                        SfxLogic.FireSfx($"World_Move");

                    // The selection is re-read from the world at its location before the move, so
                    // the path request acts on the live entity.
                    if (selected != null)
                        selected = scene.ctx_rationale.State.GetEntity(selected.Location);
                    // Here the key is passed in place of a target entity, the reverse of the
                    // right-click path request in ProcessFrame.
                    LocalWorldContext.TryEntityPath(scene.ctx_rationale, selected, null, scene.fn_input);

                    // Revalidate selected reference after world state change
                    if (selected != null)
                    {
                        WorldEntity newReference = scene.ctx_rationale.State.GetNewEntityReference(selected);
                        if (newReference != null)
                        {
                            selected = newReference;
                        }
                    }

                    // Setting -1 makes the next frame's increment reach 0, so the world step runs
                    // on that frame instead of waiting out the divider.
                    executionCount = -1;
                    break;

                // Down, left and right repeat the UpArrow steps, each passing its own key.
                case ConsoleKey.DownArrow:
                    if (!mouseAreaTrigger)
                        SfxLogic.FireSfx($"World_Move");

                    if (selected != null)
                        selected = scene.ctx_rationale.State.GetEntity(selected.Location);
                    LocalWorldContext.TryEntityPath(scene.ctx_rationale, selected, null, scene.fn_input);

                    // Revalidate selected reference after world state change
                    if (selected != null)
                    {
                        WorldEntity newReference = scene.ctx_rationale.State.GetNewEntityReference(selected);
                        if (newReference != null)
                        {
                            selected = newReference;
                        }
                    }

                    executionCount = -1;
                    break;

                case ConsoleKey.LeftArrow:
                    if (!mouseAreaTrigger)
                        SfxLogic.FireSfx($"World_Move");

                    if (selected != null)
                        selected = scene.ctx_rationale.State.GetEntity(selected.Location);
                    LocalWorldContext.TryEntityPath(scene.ctx_rationale, selected, null, scene.fn_input);

                    // Revalidate selected reference after world state change
                    if (selected != null)
                    {
                        WorldEntity newReference = scene.ctx_rationale.State.GetNewEntityReference(selected);
                        if (newReference != null)
                        {
                            selected = newReference;
                        }
                    }

                    executionCount = -1;
                    break;

                case ConsoleKey.RightArrow:
                    if (!mouseAreaTrigger)
                        SfxLogic.FireSfx($"World_Move");

                    if (selected != null)
                        selected = scene.ctx_rationale.State.GetEntity(selected.Location);
                    LocalWorldContext.TryEntityPath(scene.ctx_rationale, selected, null, scene.fn_input);

                    // Revalidate selected reference after world state change
                    if (selected != null)
                    {
                        WorldEntity newReference = scene.ctx_rationale.State.GetNewEntityReference(selected);
                        if (newReference != null)
                        {
                            selected = newReference;
                        }
                    }

                    executionCount = -1;
                    break;
            }

            // Cleared for every key, whether it was handled or not.
            scene.fn_input = null;
        }

        /// <summary>
        /// Called when the view ends, from both the Backspace path and ProcessFrame's result
        /// branch, with the code held in the shared execution context.
        /// </summary>
        public override void ProcessResult()
        {
            switch (executionContext.result)
            {
                // Backspace
                case 1:
                    break;

                // Enter
                case 2:
                    break;
            }
        }
    }

    /// <summary>
    /// Input payload for Init: the entity to follow, the display level and the music track name.
    /// The default instance selects nothing, uses SML and leaves music null, so Init plays its
    /// default track.
    /// </summary>
    public class RtvConfig
    {
        public WorldEntity selected = null;
        /// <summary>
        /// Must be SML or MID, the only levels the size properties accept.
        /// </summary>
        public DisplayLevel dl = DisplayLevel.SML;
        public bool canUnselect = true;

        public string music = null;
    }

}
