/*
 * Runs a scrolling platformer stage whose map is stitched from several glyph parts into one large
 * virtual layer, with a fixed viewport that follows the character. Init builds the viewport layer
 * and suspends key repeat. The first executing ProcessFrame reads the SubWorldContext payload,
 * builds the virtual layer and places the character. Each later frame advances animation, moves
 * the character by dash or platformer physics through RunnerCommon, then applies the pending key
 * through SendKey. Every frame ends by copying the window around the character into the viewport
 * and writing the character's current map part back to the payload.
 */
using StepBack.Helpers;
using StepBack.Models;
using StepBack.ActionFactories;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using StepBack.Rendering.Sound;
using System.Drawing;
using System.Linq;
using System;

namespace StepBack.Assets.Microprograms.Interaction
{
    public class MP_MegaRun : CavernMicroprogram
    {

        /// <summary>
        /// Viewport size in characters; ProcessFrame centres this window on the character and
        /// clamps it to the virtual map.
        /// </summary>
        public override int boxSizeX { get => 48; }
        public override int boxSizeY { get => 22; }
        public override bool isExecuting { get => _isExecuting; }

        /// <summary>
        /// Size of one map part glyph: a part named prefix_X_Y is drawn at (48*X, 14*Y) in the
        /// virtual layer.
        /// </summary>
        public override int mapPartSizeX { get; set; } = 48;
        public override int mapPartSizeY { get; set; } = 14;

        bool _isExecuting = false;
        public override char[][] raster { get; set; } = null;
        public override OperationContext ocx { get; set; } = null;
        ScenePackage scene = null;
        Raster localRaster = null;
        public override CharLayer WorkLayer { get; set; } = null;

        /// <summary>
        /// The full stitched map, sized on the first executing frame; movement, collisions and
        /// animation all happen here, and the viewport only copies from it.
        /// </summary>
        Raster virtualLocalRaster = null;
        public override CharLayer virtualWorkLayer { get; set; } = null;
        int virtualBoxSizeX = 0;
        int virtualBoxSizeY = 0;

        /// <summary>
        /// Set once the virtual map has been built, so the build runs on a single frame.
        /// </summary>
        bool roomGenerated = false;

        public override char holdChar { get; set; } = ' ';
        /// <summary>
        /// Map part coordinates, taken from the payload and shifted by one whenever the character
        /// leaves the virtual layer through an edge.
        /// </summary>
        int mapX = 4;
        int mapY = 4;
        string worldPrefix = "SURFACE";

        public override Point CharacterPos { get; set; }

        /// <summary>
        /// Animation counter: it resets on reaching 7, so outside a dash the animation ticks once
        /// every seven frames.
        /// </summary>
        int framecheck = 0;

        /// <summary>
        /// Copied from the payload; SendKey allows the Backspace abort only when this is true.
        /// </summary>
        bool canExit = false;
        /// <summary>
        /// Key repeat setting saved in Init and restored when the run ends, unless
        /// Program.neverRepeatKeys is set.
        /// </summary>
        bool prevRepeatKeyFlag = false;


        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            RunnerCommon.mpRef = this;
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();

            WorkLayer.ResetLayer();

            // Key repeat is off for the whole run; the old value is kept only when repeats are
            // allowed at all.
            if (!Program.neverRepeatKeys)
                prevRepeatKeyFlag = Globals.Flags.EvaluateRepeatingKeys;
            Globals.Flags.EvaluateRepeatingKeys = false;

            CavernWorkFlow.IsInCavern = true;

            AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);

        }

        public override char[][] ProcessFrame(OperationContext _ocx, ScenePackage pck)
        {
            // A result, such as -1 from a Backspace abort, ends the run: input and physics stop,
            // key repeat is restored, and the viewport drawn on the last frame is returned. Later
            // frames skip the executing block but still redraw the viewport.
            if (isExecuting && ocx.ctx_ExecutionContext.result != null)
            {
                _isExecuting = false;
                ProcessResult();

                if (!Program.neverRepeatKeys)
                    Globals.Flags.EvaluateRepeatingKeys = prevRepeatKeyFlag;
                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                if (!roomGenerated)
                {
                    object _temp = ocx.ctx_Payload;
                    SubWorldContext payload = _temp as SubWorldContext;
                    // Without a SubWorldContext payload there is no map to build, so the run
                    // throws.
                    if (payload != null)
                    {
                        canExit = payload.CanExit;
                        corruptionSpreads = payload.CorruptionSpreads;
                        overrideMusic = payload.OverrideMusic;
                        worldPrefix = payload.MapName;
                        var pl = payload.WorldCoords.Value;
                        mapX = pl.X;
                        mapY = pl.Y;
                        string mapPrefix = worldPrefix ?? "";
                        // Map parts are the loaded glyphs whose names begin with the prefix; a
                        // null MapName makes the prefix empty, which matches every loaded glyph.
                        string[] knownMaps = GlyphMachine.PeekAtLoadedGlyphs().Where(iterator => iterator.StartsWith(mapPrefix)).ToArray();


                        // Determine the box size from the highest map part indices.

                        int countX = 0;
                        int countY = 0;
                        // Each name must have the form prefix_X_Y, with no underscore in the
                        // prefix, because X and Y are read from the second and third split pieces,
                        // and Convert.ToInt32 throws on anything that isn't a number. Example:
                        // parts SURFACE_0_0 and SURFACE_2_1 give countX=2 and countY=1.
                        foreach (string test in knownMaps)
                        {
                            var splitter = test.Split('_');
                            int indX = Convert.ToInt32(splitter[1]);
                            int indY = Convert.ToInt32(splitter[2]);
                            if (indX > countX) countX = indX;
                            if (indY > countY) countY = indY;
                        }

                        // now to make the room bigger... 
                        virtualBoxSizeX = mapPartSizeX * (countX + 1);
                        virtualBoxSizeY = mapPartSizeY * (countY + 1);
                        virtualLocalRaster = new Raster(virtualBoxSizeX, virtualBoxSizeY);
                        virtualWorkLayer = virtualLocalRaster.AddNewLayer<CharLayer>();
                        virtualWorkLayer.ResetLayer();


                        // Each part is drawn at its own slot, so in the example above SURFACE_2_1
                        // lands at (96, 14); slots without a part stay blank.
                        for (int i = 0; i < knownMaps.Length; i++)
                        {
                            string part = knownMaps[i];
                            var splitter = part.Split('_');
                            int indX = Convert.ToInt32(splitter[1]);
                            int indY = Convert.ToInt32(splitter[2]);
                            Glyph rand_map = new Glyph($"{worldPrefix}_{indX}_{indY}");
                            virtualWorkLayer.DrawGlyph(rand_map, mapPartSizeX * indX, mapPartSizeY * indY);
                        }
                        var po = payload.StartPos.Value;
                        // The start position is local to the payload's map part. Example: part (1,
                        // 0) and StartPos (5, 3) give the virtual position (53, 3).
                        var spos = new Point(mapPartSizeX * pl.X + po.X, mapPartSizeY * pl.Y + po.Y);

                        RunnerCommon.MoveCharacter(spos, this, spos);
                    }
                    else
                    {
                        throw new Exception("CANNOT BOOT MP_MegaRun with no PAYLOAD");
                    }


                    // Animation ticks once on the build frame as well, outside the seven-frame
                    // schedule.
                    TickCharAnimation();
                    roomGenerated = true;
                }
                else
                {
                    framecheck += 1;
                    if (framecheck > 6)
                    {
                        framecheck = 0;
                        if (!inDash)
                            TickCharAnimation();
                    }
                }

                // While dashing, the character does not move and only its marker is refreshed;
                // otherwise platformer physics move it.
                if (inDash)
                    DashTick();
                else
                    PlatformerTick(ocx.ctx_Rationale);


                // The key is applied after movement, so a press changes velocities in time for the
                // next frame's tick.
                SendKey(scene);
            }

            // The viewport is cleared first, so cells that fall outside the virtual map stay
            // blank.
            WorkLayer.FillLayer(' ');
            char[][] _render = virtualWorkLayer.GetRaster();

            Point pos = getPos(_render);

            // The window is centred on the character and clamped at the map edges. Example with a
            // 144-wide map: pos.X=60 gives horiPos 36, pos.X=10 gives 0, and pos.X=130 gives
            // 144-48=96.
            int up = boxSizeY / 2;
            int down = boxSizeY - up;
            int left = boxSizeX / 2;
            int right = boxSizeX - left;
            int horiPos = 0;
            int vertPos = 0;

            if (pos.X - left < 0)
                horiPos = 0;
            else if (pos.X + right > virtualBoxSizeX - 1)
                horiPos = virtualBoxSizeX - boxSizeX;
            else
                horiPos = pos.X - left;



            // When the virtual map is shorter than the viewport (one row of parts is 14 high),
            // this branch makes vertPos negative, e.g. 14-22=-8. The bounds checks below then skip
            // those rows.
            if ((pos.Y) - up < 0)
                vertPos = 0;
            else if ((pos.Y) + down > virtualBoxSizeY - 1)
                vertPos = virtualBoxSizeY - boxSizeY;
            else
                vertPos = pos.Y - up;



            char[][] render = AsciiHelpers.GetEmpty2dCharArray(boxSizeX, boxSizeY);
            for (int y = 0; y < boxSizeY; y++)
            {
                for (int x = 0; x < boxSizeX; x++)
                {
                    int rX = horiPos + x;
                    int rY = vertPos + y;

                    if (rY < 0 || rY >= _render.Length) continue;
                    if (rX < 0 || rX >= _render[0].Length) continue;

                    char rawCharAtPos = _render[rY][rX];

                    WorkLayer.WriteChar(rawCharAtPos, x, y);

                }
            }

            // This rounds down to the containing map part. Example: pos (100, 20) gives 100-4=96,
            // so part X=2; and 20-6=14, so part Y=1.
            int worldMapX = (pos.X - pos.X % mapPartSizeX) / mapPartSizeX;
            int worldMapY = (pos.Y - pos.Y % mapPartSizeY) / mapPartSizeY;
            var castPayload = ocx.ctx_Payload as SubWorldContext;
            castPayload.CurrentWorldCoords = new Point(worldMapX, worldMapY);


            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Returns the first '@' or dash marker '‼' found in row-major order, or (-1, -1) if
        /// neither is present.
        /// </summary>
        private Point getPos(char[][] render)
        {
            for (int y = 0; y < virtualWorkLayer.Height; y++)
            {
                for (int x = 0; x < virtualWorkLayer.Width; x++)
                    if (render[y][x] == '@' || render[y][x] == '‼')
                        return new Point(x, y);
            }
            return new Point(-1, -1);
        }

        /// <summary>
        /// Swaps the character's '@' for the dash marker '‼', writing into the array that GetRaster
        /// returns.
        /// </summary>
        private void DashTick()
        {
            char[][] render = virtualWorkLayer.GetRaster();
            var pos = getPos(render);
            if (pos != new Point(-1, -1))
            {
                render[pos.Y][pos.X] = '‼';

            }
        }

        /// <summary>
        /// Turns the '‼' dash marker back into '@' so that normal physics find the character again.
        /// </summary>
        private void Undash()
        {
            char[][] render = virtualWorkLayer.GetRaster();

            Point findDashPos()
            {
                for (int y = 0; y < virtualWorkLayer.Height; y++)
                {
                    for (int x = 0; x < virtualWorkLayer.Width; x++)
                        if (render[y][x] == '‼')
                            return new Point(x, y);
                }
                return new Point(-1, -1);
            }

            var pos = findDashPos();
            if (pos != new Point(-1, -1))
            {
                render[pos.Y][pos.X] = '@';

            }
        }


        private void TickCharAnimation()
        {
            // corruptionSpreads comes from the payload and is passed on with the virtual layer's
            // size.
            RunnerCommon.CharAnimationPlatformer(virtualWorkLayer, virtualBoxSizeX, virtualBoxSizeY, corruptionSpreads);
        }

        public override void SendKey(ScenePackage scene)
        {
            // During a dash an arrow key launches the character and ends the dash. Up launches
            // faster (velocityY -1.8) than Down (1.2), and a sideways launch of ±5 also sets
            // tempNoGravity to 9.
            if (inDash)
            {
                switch (scene.fn_input)
                {
                    case ConsoleKey.UpArrow:
                        velocityY = -1.2 * 1.5;
                        pushY = -1.5;
                        velocityX = 0;
                        pushX = 0;

                        // Clean out last direction.
                        lastDirection = Direction.CENTER;

                        SfxLogic.FireSfx("CrashPrepare");
                        break;
                    case ConsoleKey.DownArrow:
                        velocityY = 1.2;
                        pushY = -1;
                        velocityX = 0;
                        pushX = 0;

                        // Clean out last direction.
                        lastDirection = Direction.CENTER;

                        SfxLogic.FireSfx("CrashPrepare");
                        break;
                    case ConsoleKey.LeftArrow:
                        velocityY = 0;
                        pushY = 0;
                        velocityX = -5;
                        pushX = -5;
                        tempNoGravity = 9;

                        lastDirection = Direction.LEFT;

                        SfxLogic.FireSfx("CrashPrepare");
                        break;
                    case ConsoleKey.RightArrow:
                        velocityY = 0;
                        pushY = 0;
                        velocityX = 5;
                        pushX = 5;

                        tempNoGravity = 9;
                        lastDirection = Direction.RIGHT;

                        SfxLogic.FireSfx("CrashPrepare");
                        break;

                    // Backspace and Enter end the dash without changing any velocity.
                    case ConsoleKey.Backspace:
                    case ConsoleKey.Enter:
                        break;

                    // Any other key keeps the dash active and leaves the method straight away.
                    default: return;
                }

                Undash();
                inDash = false;
            }
            else
            {
                switch (scene.fn_input)
                {
                    // Outside a dash, the arrow keys set only lastDirection; no velocity is
                    // changed here.
                    case ConsoleKey.UpArrow:
                        break;
                    case ConsoleKey.DownArrow:

                        lastDirection = Direction.CENTER;

                        break;
                    case ConsoleKey.LeftArrow:

                        lastDirection = Direction.LEFT;

                        break;
                    case ConsoleKey.RightArrow:

                        lastDirection = Direction.RIGHT;

                        break;

                    case ConsoleKey.Backspace:
                        // Abort is offered only when the payload allowed exit; a true answer sets
                        // the result, which ends the run on the next frame.
                        if (canExit)
                            if (RunnerCommon.Abort())
                                ocx.ctx_ExecutionContext.result = -1;
                        break;

                    case ConsoleKey.Enter:
                        // Only the flag is raised; no jump happens in this method.
                        requestJump = true;
                        break;

                    default: break;
                }
            }

            // The key is cleared so that it is acted on only once.
            scene.fn_input = null;
        }



        /// <summary>
        /// Movement state that RunnerCommon reads and changes through this instance during physics
        /// and collision steps.
        /// </summary>
        public override double velocityX { get; set; } = 0;
        public override double velocityY { get; set; } = 0;
        public override double pushX { get; set; } = 0;
        public override int tempNoGravity { get; set; } = 0;
        public override double pushY { get; set; } = 0;
        public override bool requestJump { get; set; } = false;
        public override bool forceRequestJump { get; set; } = false;
        public override Direction lastDirection { get; set; } = Direction.CENTER;
        bool corruptionSpreads = false;
        public override string overrideMusic { get; set; } = null;
        public override bool canUseAltAction { get; set; } = false;
        public override bool inDash { get; set; } = false;
        public override bool pushed { get; set; } = false;

        /// <summary>
        /// The order is fixed: read position, tick physics, move and collide horizontally, then
        /// move and collide vertically from the horizontal result. raster is refreshed from the
        /// virtual layer before the collision steps.
        /// </summary>
        public void PlatformerTick(Rationale rat)
        {
            raster = virtualWorkLayer.GetRaster();
            // This local is always true, so edge wrapping runs on every tick whatever the payload
            // said.
            bool canExit = true;

            CharacterPos = RunnerCommon.getCurrentPos(this);


            RunnerCommon.TickPhysics(this);

            Point horiPos = RunnerCommon.getNewHorizontalPos(CharacterPos, this);

            // Horizontal edges of the map
            if (canExit)
            {
                bool wantChange = false;
                // Leaving the left edge puts the character on the last column and steps mapX down
                // by one; leaving the right edge puts it on column 0 and steps mapX up by one.
                if (horiPos.X < 0)
                {
                    horiPos.X = virtualBoxSizeX - 1;
                    mapX--;
                    wantChange = true;
                }
                else if (horiPos.X >= virtualBoxSizeX)
                {
                    horiPos.X = 0;
                    mapX++;
                    wantChange = true;
                }
                if (wantChange)
                {
                    // After a wrap the virtual layer is cleared and holds only the single part
                    // prefix_mapX_mapY at (0, 0), with the character written at its wrapped
                    // position.
                    virtualWorkLayer.FillLayer(' ');

                    Glyph mg = new Glyph($"{worldPrefix}_{mapX}_{mapY}");
                    virtualWorkLayer.DrawGlyph(mg, 0, 0);
                    virtualWorkLayer.WriteText("@", horiPos.X, horiPos.Y);

                    // Free extra juju.
                    TickCharAnimation();
                    // The wrap frame ends here, so horizontal and vertical collisions are skipped
                    // for it.
                    return;
                }
            }

            pushed = false;
            raster = virtualWorkLayer.GetRaster();

            RunnerCommon.TickCollisionsHorizontal(horiPos, this);

            raster = virtualWorkLayer.GetRaster();


            // Vertical movement starts from the post-collision horizontal position.
            Point vertPos = RunnerCommon.getNewVerticalPos(horiPos, this);


            // Vertical edges of the map
            if (canExit)
            {
                bool wantChange = false;
                if (vertPos.Y < 0)
                {
                    vertPos.Y = virtualBoxSizeY - 1;
                    mapY--;
                    wantChange = true;
                }
                else if (vertPos.Y >= virtualBoxSizeY)
                {
                    vertPos.Y = 0;
                    mapY++;
                    wantChange = true;
                }
                if (wantChange)
                {
                    virtualWorkLayer.FillLayer(' ');
                    Glyph mg = new Glyph($"{worldPrefix}_{mapX}_{mapY}");
                    virtualWorkLayer.DrawGlyph(mg, 0, 0);
                    virtualWorkLayer.WriteText("@", vertPos.X, vertPos.Y);

                    // Arriving on the bottom row means the character left through the top, so it
                    // is given upward velocity to carry it into the new part.
                    if (vertPos.Y == (virtualBoxSizeY - 1))
                    {
                        velocityY = -1.2;
                        pushY = -1;
                    }

                    // Free extra juju.
                    TickCharAnimation();
                    return;
                }
            }

            RunnerCommon.TickCollisionsVertical(vertPos, this);

        }

        /// <summary>
        /// Called once by ProcessFrame on the frame a result appears, before key repeat is
        /// restored.
        /// </summary>
        public override void ProcessResult()
        {
            var result = ocx.ctx_ExecutionContext.result;
        }

        public override CavernCheckpoint Checkpoint(Action<OperationContext> act)
        {

            // Example: CharacterPos.X=100 gives a local x of 4 and worldMapX=(100-4)/48=2.
            int x = CharacterPos.X % mapPartSizeX;
            int y = CharacterPos.Y;

            int worldMapX = (CharacterPos.X - x) / mapPartSizeX;
            int worldMapY = (CharacterPos.Y - y) / mapPartSizeY;

            CavernCheckpoint cp = new CavernCheckpoint();
            cp.actionPayload = act;
            cp.entryPoint = worldPrefix;
            cp.worldPos = new Point(worldMapX, worldMapY);
            cp.startPos = new Point(x, y);
            cp.microprogram = GetType().Name;
            return cp;
        }
    }
}
