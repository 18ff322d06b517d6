/*
 * Runs a full-screen, real-time view of the world map in which the player pans a camera or drives
 * one selected entity while the world keeps ticking. Init reads an optional RtvConfig payload and
 * sets up the layer, the colours, forced key repeat and the music. Each ProcessFrame redraws the
 * tiles around the selected entity or the camera, paints the ColorGrid, and handles mouse hover,
 * clicks and edge scrolling. It then lets SendKey consume the pending key and every eighth frame
 * advances world logic and time. The fields selected, currentLocation, executionCount and
 * scene.fn_input are shared across all three methods, and Init must run before ProcessFrame.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using MoonSharp.Interpreter;
using static StepBack.Globals;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
namespace StepBack.ActionFactories.Microprograms;

public class MP_RealTimeGeneralView : FullscreenMicroprogram
{
    /// <summary>
    /// Offsets added only to ColorGrid coordinates, not to the positions where glyphs are drawn on
    /// the CharLayer, so a non-zero value shifts the colours relative to the characters.
    /// </summary>
    public int Window_xDrift = 0;
    public int Window_yDrift = 0;

    /// <summary>
    /// Set true by Init and false on either exit path; while false, ProcessFrame only returns the
    /// last raster.
    /// </summary>
    private bool _isExecuting = false;
    private OperationExecutionContext executionContext = null;
    private ScenePackage scene = null;
    private Raster localRaster = null;
    private CharLayer WorkLayer = null;
    /// <summary>
    /// Blink phase for the selected tile: MapPointsTimer counts frames and flips this every 8
    /// frames (0..7, then reset), so the glyph shows for 8 frames and hides for 8.
    /// </summary>
    private bool DrawSelected = true;
    private int MapPointsTimer = 0;

    /// <summary>
    /// Default used when Init gets no payload; a payload replaces it.
    /// </summary>
    private RtvConfig config = new RtvConfig();
    /// <summary>
    /// While non-null, the viewport follows this entity's location and arrow keys move it instead
    /// of the camera.
    /// </summary>
    private WorldEntity selected = null;
    /// <summary>
    /// Only changes how the selection is drawn (steady glyph with diamond corners instead of
    /// blinking with bracket corners); Backspace and clicks still unselect.
    /// </summary>
    private bool canUnselect = true;


    public override bool isExecuting => _isExecuting;
    /// <summary>
    /// True when this frame's arrow key was injected by mouse edge scrolling; SendKey then skips
    /// the World_Move sound.
    /// </summary>
    public bool mouseAreaTrigger { get; private set; }

    /// <summary>
    /// World logic runs only on frames where executionCount % limitDivider == 0, i.e. once every 8
    /// frames while limitSpeed is on.
    /// </summary>
    private bool limitSpeed = true;
    private int limitDivider = 8;
    private int executionCount = 0;
    /// <summary>
    /// Selects glyph size, tile offset and viewport size; only SML and MID are handled, any other
    /// value throws in screenTilt and viewportSize.
    /// </summary>
    private DisplayLevel dl = DisplayLevel.SML;

    /// <summary>
    /// Camera location used when nothing is selected.
    /// </summary>
    private WLoc currentLocation = new WLoc();
    /// <summary>
    /// Key-repeat setting saved by Init and restored on exit, both only when
    /// Program.neverRepeatKeys is false.
    /// </summary>
    private bool prevRepeatKeyFlag = false;

    Size glyphSize => EntityAvatar.GetGlyphSize(dl);
    /// <summary>
    /// Character offset added to every tile's screen position; MID's negative Y pushes the first
    /// glyph rows above row 0.
    /// </summary>
    Size screenTilt
    {
        get
        {
            return dl switch { DisplayLevel.SML => new Size(3, 1), DisplayLevel.MID => new Size(4, -3), _ => throw new SwitchExpressionException(dl), };
        }
    }
    /// <summary>
    /// Viewport size in tiles, used both for the GetPatchedViewport request and as the bounds of
    /// the drawing loops.
    /// </summary>
    Size viewportSize
    {
        get
        {
            return dl switch { DisplayLevel.SML => new Size(23, 10), DisplayLevel.MID => new Size(16, 8), _ => throw new SwitchExpressionException(dl), };
        }
    }
    /// <summary>
    /// Must run before ProcessFrame, which dereferences executionContext and WorkLayer set here.
    /// </summary>
    public override void Init(OperationContext ocx, ScenePackage pck)
    {
        executionContext = ocx.ctx_ExecutionContext;
        scene = pck;
        _isExecuting = true;

        localRaster = new Raster(boxSizeX, boxSizeY);

        WorkLayer = localRaster.AddNewLayer<CharLayer>();
        WorkLayer.ResetLayer();

        ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);

        // Key repeat is forced on for this screen even when neverRepeatKeys is set; the old value
        // is saved only when it is not.
        if (!Program.neverRepeatKeys) prevRepeatKeyFlag = Globals.Flags.EvaluateRepeatingKeys;
        Globals.Flags.EvaluateRepeatingKeys = true;

        // With a payload, the camera starts on the configured selected entity if there is one,
        // otherwise on the party.
        if (ocx.ctx_ExecutionContext.inputPayload != null)
        {
            config = ocx.ctx_ExecutionContext.inputPayload as RtvConfig;
            currentLocation = config.selected?.Location ?? ocx.ctx_Rationale.GameCtx.CurrentPartyLocation;
        }
        else currentLocation = ocx.ctx_Rationale.GameCtx.CurrentPartyLocation;

        selected = config.selected;
        dl = config.dl;
        canUnselect = config.canUnselect;

        // Falls back to the named track when the config gives no music.
        MusicLogic.PlayMusic(config?.music ?? "StepgateWasteland");

    }
    public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
    {
        // A result set elsewhere ends the screen here. The key-repeat flag is restored before
        // returning.
        if (isExecuting && executionContext.result != null)//EXIT
        {
            _isExecuting = false;
            ProcessResult();

            if (!Program.neverRepeatKeys) Globals.Flags.EvaluateRepeatingKeys = prevRepeatKeyFlag;

            // Return to Monolith
            return WorkLayer.GetRaster();
        }
        else
        {
            if (isExecuting)
            {
                // Advances the blink phase for the selected tile.
                MapPointsTimer++;
                if (MapPointsTimer > 7) { MapPointsTimer = 0; DrawSelected = !DrawSelected; }

                // Incremented before SendKey, so a -1 written by an arrow move is what the speed
                // check below sees on this frame.
                executionCount++;

                Rationale ctx = pck.ctx_rationale;
                DisplayLevel? display_level = pck.ctx_payload as DisplayLevel?;


                WorkLayer.ResetLayer();
                CharLayer local_viewport = WorkLayer;


                // The entity grid is fetched for the selected entity's location when one exists,
                // else for the camera location, and is indexed [y][x].
                WorldEntity[][] entArray = LocalViewport.GetPatchedViewport(ctx, viewportSize, 
                                                                            selected != null ? (WLoc?)selected.Location : (WLoc?)currentLocation);

                WorldEntity ent;

                Glyph back;
                Point point;

                Element el;

                // Scene
                for (int y = 0; y < viewportSize.Height; y++)
                {
                    for (int x = 0; x < viewportSize.Width; x++)
                    {
                        ent = entArray[y][x];

                        // Render Tile.
                        back = EntityAvatar.GetGlyph(ent, dl, _useOverride: null);
                        // Tile origin on screen: column times glyph width plus the tilt; with SML,
                        // tile (x=0, y=0) lands at (3, 1).
                        point = new Point((x * glyphSize.Width) + screenTilt.Width,
                                          (y * glyphSize.Height) + screenTilt.Height);

                        // Background Coloring
                        el = ent.GetElement();

                        // Symbol at Cursor is the carried item instead of always the party
                        bool s = false;
                        // The selected tile is coloured by the element of whatever it carries, or
                        // element 0 when it carries nothing.
                        if (selected != null && ent.Serial == selected.Serial) { s = true; el = (Element)(selected.GetCarry()?.Element.Value ?? 0); }

                        var colors = ColorLogic.GetWorldSceneColors(el);

                        // Char Coloring
                        if (ColorGrid.ColorWorld)
                        {
                            // Air terrain cells are painted all black.
                            bool decapitate = ent.GetEntity() is TerrainAir;

                            for (int cy = 0; cy < glyphSize.Height; cy++)
                            {
                                for (int cx = 0; cx < glyphSize.Width; cx++)
                                {
                                    // Hack for exceptions detected from illegal sizes
                                    if (Flags.CorruptionProtection)
                                        if (cy >= back.charArrays.Length || cx >= back.charArrays[cy].Length) continue;

                                    // Retrieve tile char
                                    char checkChar = back.charArrays[cy][cx];

                                    // Fill unused with black
                                    if (decapitate || checkChar == '¶')
                                    {
                                        int x1 = Window_xDrift + point.X + cx;
                                        int y1 = Window_yDrift + point.Y + cy;
                                        if (y1 > 0) ColorGrid.ColorizeRegion(x1, y1, ConsoleColor.Black); continue;
                                    }

                                    // Export to Actual ColorGrid
                                    {
                                        int x1 = Window_xDrift + point.X + cx;
                                        int y1 = Window_yDrift + point.Y + cy;
                                        // The background colour is applied only on the selected
                                        // tile; other tiles get just a foreground colour.
                                        if (y1 > 0) ColorGrid.ColorizeRegion(x1, y1, colors.front, s ? colors.back : null);
                                    }
                                }
                            }
                        }

                        // Anything held in this world cell is drawn before the cell's own glyph at
                        // the same point.
                        if (ent.WorldHold != null)
                        {
                            Glyph childG = EntityAvatar.GetGlyph(ent.WorldHold, dl, _useOverride: null);
                            local_viewport.DrawGlyph(childG, point);
                        }


                        // Line drawing
                        if (selected != null && ent.Serial == selected.Serial)
                        {
                            // When unselecting is allowed, the glyph blinks with DrawSelected;
                            // otherwise it is always drawn. The corner marks are two characters
                            // wide for brackets and one for diamonds.
                            if (DrawSelected || !canUnselect) local_viewport.DrawGlyph(back, point);

                            if (canUnselect)
                            {
                                local_viewport.WriteText("█▀", point.X, point.Y);
                                local_viewport.WriteText("▀█", point.X + back.size.Width - 2, point.Y);
                                local_viewport.WriteText("█▄", point.X, point.Y + back.size.Height - 1);
                                local_viewport.WriteText("▄█", point.X + back.size.Width - 2, point.Y + back.size.Height - 1);
                            }
                            else
                            {
                                local_viewport.WriteText("♦", point.X, point.Y);
                                local_viewport.WriteText("♦", point.X + back.size.Width - 1, point.Y);
                                local_viewport.WriteText("♦", point.X, point.Y + back.size.Height - 1);
                                local_viewport.WriteText("♦", point.X + back.size.Width - 1, point.Y + back.size.Height - 1);
                            }
                        }
                        else
                        {
                            local_viewport.DrawGlyph(back, point);
                        }



                        // Mouse Cursor
                        if (!MouseHelper.MouseEnabled || (MouseHelper.MouseX != -1 && MouseHelper.MouseY != -1) || !MouseHelper.MouseEnabled)
                        {
                            // Without a mouse, the cursor is pinned near the screen centre (one
                            // row lower for SML), so Enter selects the tile under that point.
                            if (!MouseHelper.MouseEnabled)
                            {
                                MouseHelper.MouseX = boxSizeX / 2 + 1;
                                MouseHelper.MouseY = boxSizeY / 2 + ((dl == DisplayLevel.SML ? 3 : 1));
                            }

                            // Each tile's glyph rectangle is tested against the cursor; hover
                            // brackets appear only while nothing is selected.
                            Rectangle m = new Rectangle(point.X, point.Y, back.size.Width, back.size.Height);
                            if (m.Contains(MouseHelper.MouseX, MouseHelper.MouseY))
                            {
                                if (selected == null)
                                {
                                    local_viewport.WriteText("█▀", point.X, point.Y);
                                    local_viewport.WriteText("▀█", point.X + back.size.Width - 2, point.Y);
                                    local_viewport.WriteText("█▄", point.X, point.Y + back.size.Height - 1);
                                    local_viewport.WriteText("▄█", point.X + back.size.Width - 2, point.Y + back.size.Height - 1);
                                }
                                

                                // Select
                                if (MouseHelper.MouseLeft == false || scene.fn_input == ConsoleKey.Enter)
                                {
                                    if (selected == null)
                                    {
                                        SfxLogic.FireSfx("Menu_Select");
                                        selected = ent;
                                    }
                                    else
                                    {
                                        SfxLogic.FireSfx("Menu_Back");
                                        currentLocation = selected.Location;
                                        selected = null;
                                    }

                                    MouseHelper.MouseLeft = null;
                                }

                                // Move
                                if (MouseHelper.MouseRight != null)
                                {
                                    // A MouseRight of false asks for a path from the selected
                                    // entity to the hovered one and draws an overlay glyph on the
                                    // target; MouseRight is then reset to null.
                                    if (MouseHelper.MouseRight == false)
                                    {
                                        SfxLogic.FireSfx("Menu_Action");
                                        LocalWorldContext.TryEntityPath(ocx.ctx_Rationale, selected, ent);

                                        // SHOW OVERLAY
                                        var g = new Glyph("SYMBOLXSML");
                                        local_viewport.DrawGlyph(g, point);
                                    }

                                    MouseHelper.MouseRight = null;
                                }
                            }

                        }

                    }
                }

                // Edge scrolling when nothing is selected: a cursor within 16 columns of the left
                // or right edge or 7 rows of the top or bottom injects an arrow key, checked in
                // the order left, up, right, down. For example, MouseX = 10 gives LeftArrow.
                if (MouseHelper.MouseEnabled && MouseHelper.MouseX != -1 && MouseHelper.MouseY != -1 && selected == null)
                {
                    if (MouseHelper.MouseX < 16)
                    {
                        mouseAreaTrigger = true;
                        scene.fn_input = ConsoleKey.LeftArrow;

                    }
                    else if (MouseHelper.MouseY < 7)
                    {
                        mouseAreaTrigger = true;
                        scene.fn_input = ConsoleKey.UpArrow;

                    }
                    else if (MouseHelper.MouseX > boxSizeX - 16)
                    {
                        mouseAreaTrigger = true;
                        scene.fn_input = ConsoleKey.RightArrow;

                    }
                    else if (MouseHelper.MouseY > boxSizeY - 7)
                    {
                        mouseAreaTrigger = true;
                        scene.fn_input = ConsoleKey.DownArrow;

                    }
                    else mouseAreaTrigger = false;
                }
                else mouseAreaTrigger = false;



                // Move Cursor
                SendKey(scene);

                // Program.noClone is forced true during the world step and restored afterwards.
                // The order is local entity actions, global entity actions, one time step, then a
                // rationale refresh.
                if (!limitSpeed ||
                    (limitSpeed && ((executionCount % limitDivider) == 0)))
                {
                    bool NoClone = Program.noClone;
                    Program.noClone = true;

                    // Perform Logic (Flipped)
                    LocalWorldWorkFlow.OrchestrateLocalEntityActions(scene.ctx_rationale);
                    GlobalWorldWorkFlow.OrchestrateGlobalEntityActions(scene.ctx_rationale);

                    // Perform time progression
                    TimeFlow.PerformStep();
                    scene.ctx_rationale.Refresh();

                    Program.noClone = NoClone;
                }
            }

            return WorkLayer.GetRaster();
        }
    }
    /// <summary>
    /// Acts on scene.fn_input and always clears it at the end, so each key is handled once.
    /// </summary>
    public override void SendKey(ScenePackage scene)
    {
        switch (scene.fn_input)
        {
            case ConsoleKey.Enter:
                SfxLogic.FireSfx("Menu_Select");
                break;

            // Backspace works in two levels: the first press drops the selection and keeps the
            // camera on that entity's location, and a second press cancels and leaves the screen.
            case ConsoleKey.Backspace:
                if (selected != null)
                {
                    currentLocation = selected.Location;
                    selected = null;
                    SfxLogic.FireSfx("Menu_Back");
                }
                else
                {
                    // Without a mouse, the pinned cursor position is cleared to -1 before leaving.
                    if (!MouseHelper.MouseEnabled) MouseHelper.MouseX = MouseHelper.MouseY = -1;

                    _isExecuting = false;
                    // Cancel exit: marks the result, restores key repeat, clears the time chain,
                    // refreshes the rationale and updates the music without playing it.
                    executionContext.result = OperationExecutionContext.OX_CancelResult;
                    ProcessResult();

                    if (!Program.neverRepeatKeys) Globals.Flags.EvaluateRepeatingKeys = prevRepeatKeyFlag;

                    TimeFlow.ClearTimeChain();
                    scene.ctx_rationale.Refresh();

                    MusicLogic.UpdateMusic(scene.ctx_rationale, performPlay: false);
                }

                break;

            case ConsoleKey.UpArrow:
                // With no selection, arrows pan the camera, and a null from the move helper keeps
                // the camera where it is.
                if (selected == null) currentLocation = WorldLocationHelper.TryMoveUp(currentLocation) ?? currentLocation;
                else
                {
                    if (!mouseAreaTrigger) SfxLogic.FireSfx("World_Move");

                    var from = selected.Location;
                    // Re-reads the entity at the selected location from the current state before
                    // stepping it in the key's direction.
                    selected = scene.ctx_rationale.State.GetEntity(from);
                    LocalWorldContext.TryEntityPath(scene.ctx_rationale, selected, null, scene.fn_input);

                    // Don't automatically progress time
                    executionCount = -1;
                }

                break;
            case ConsoleKey.DownArrow:
                if (selected == null) currentLocation = WorldLocationHelper.TryMoveDown(currentLocation) ?? currentLocation;
                else
                {
                    if (!mouseAreaTrigger) SfxLogic.FireSfx("World_Move");

                    var from = selected.Location;
                    selected = scene.ctx_rationale.State.GetEntity(from);
                    LocalWorldContext.TryEntityPath(scene.ctx_rationale, selected, null, scene.fn_input);

                    // Don't automatically progress time
                    executionCount = -1;
                }

                break;
            case ConsoleKey.LeftArrow:
                if (selected == null) currentLocation = WorldLocationHelper.TryMoveLeft(currentLocation) ?? currentLocation;
                else
                {
                    if (!mouseAreaTrigger) SfxLogic.FireSfx("World_Move");

                    var from = selected.Location;
                    selected = scene.ctx_rationale.State.GetEntity(from);
                    LocalWorldContext.TryEntityPath(scene.ctx_rationale, selected, null, scene.fn_input);

                    // Don't automatically progress time
                    executionCount = -1;
                }

                break;
            case ConsoleKey.RightArrow:
                if (selected == null) currentLocation = WorldLocationHelper.TryMoveRight(currentLocation) ?? currentLocation;
                else
                {
                    if (!mouseAreaTrigger) SfxLogic.FireSfx("World_Move");

                    var from = selected.Location;
                    selected = scene.ctx_rationale.State.GetEntity(from);
                    LocalWorldContext.TryEntityPath(scene.ctx_rationale, selected, null, scene.fn_input);

                    // Don't automatically progress time
                    executionCount = -1;
                }

                break;


            default:
                break;
        }

        scene.fn_input = null;
    }
    /// <summary>
    /// Every result value, including cancel and success, currently falls through with no action.
    /// </summary>
    public override void ProcessResult()
    {
        switch (executionContext.result)
        {
            // Press BS
            case OperationExecutionContext.OX_CancelResult:
                break;

            // Press ENT
            case OperationExecutionContext.OX_SuccessResult:
                break;
            default:
                break;
        }
    }

}
