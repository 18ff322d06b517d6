/*
 * Runs a side-view platformer inside a 48 by 14 character layer, moving an '@' through room glyphs
 * named from a world prefix and map coordinates. Init builds the layer, switches off repeating-key
 * evaluation and marks cavern mode, while ProcessFrame draws the first room lazily from the
 * payload and then, on each later frame, runs either RunnerCommon physics or the dash marker
 * before consuming the pending key. Leaving the box on either axis wraps the character to the
 * opposite edge, shifts mapX or mapY and redraws the neighbouring room. Once the execution context
 * holds a result, the run stops and the saved key-repeat flag is restored.
 */
using System;
using System.Drawing;
using System.Linq;
using StepBack.ActionFactories;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.Assets.Microprograms.Interaction
{
    public class MP_TunnelRun: CavernMicroprogram
    {
        /// <summary>
        /// Room glyphs are always drawn at 0,0, so they fill exactly this 48 by 14 box, and the
        /// edge checks in PlatformerTick use boxSizeX and boxSizeY as the wrap limits.
        /// </summary>
        public override int mapPartSizeX { get; set; } = 48;
        public override int mapPartSizeY { get; set; } = 14;

        public override int boxSizeX => 48;
        public override int boxSizeY => 14;

        /// <summary>
        /// Init sets this to true and ProcessFrame sets it back to false once a result appears;
        /// while it is false, ProcessFrame only returns the current raster.
        /// </summary>
        private bool _isExecuting = false;
        public override bool isExecuting => _isExecuting;

        public override char[][] raster { get; set; } = null;
        public override OperationContext ocx { get; set; } = null;

        // SCENE package for key input
        private ScenePackage scene = null;

        private Raster localRaster = null;
        public override CharLayer WorkLayer { get; set; } = null;
        public override CharLayer virtualWorkLayer { get; set; } = null;

        private bool roomGenerated = false;

        /// <summary>
        /// These defaults survive when the payload uses the GLYPH crawler type, so wrapping from
        /// such a room loads rooms named like SURFACE_3_4.
        /// </summary>
        private int mapX = 4;
        private int mapY = 4;
        private string worldPrefix = "SURFACE";

        public override Direction lastDirection { get; set; } = Direction.CENTER;
        public override double velocityX { get; set; } = 0;
        public override double velocityY { get; set; } = 0;
        public override double pushX { get; set; } = 0;
        public override int tempNoGravity { get; set; } = 0;
        public override double pushY { get; set; } = 0;
        public override bool requestJump { get; set; } = false;
        public override bool forceRequestJump { get; set; } = false;
        public override bool canUseAltAction { get; set; } = false;
        public override bool inDash { get; set; } = false;
        public override bool pushed { get; set; } = false;
        public override char holdChar { get; set; } = ' ';


        /// <summary>
        /// Counts frames between animation ticks: it resets once it passes 6, so the animation runs
        /// on every seventh frame after the first.
        /// </summary>
        private int framecheck = 0;
        /// <summary>
        /// Holds the EvaluateRepeatingKeys value from before Init so it can be restored when the
        /// run ends.
        /// </summary>
        private bool prevRepeatKeyFlag = false;

        public override Point CharacterPos { get; set; }

        public override void Init(WorldEmulator.OperationContext _ocx, ScenePackage pck)
        {
            // this reference can be static
            RunnerCommon.mpRef = this;
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);
            // The old value is saved only when Program.neverRepeatKeys is false, which is the same
            // condition the restore in ProcessFrame checks.
            if (!Program.neverRepeatKeys) prevRepeatKeyFlag = Globals.Flags.EvaluateRepeatingKeys;
            Globals.Flags.EvaluateRepeatingKeys = false;


            CavernWorkFlow.IsInCavern = true;
            AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);
        }

        public override char[][] ProcessFrame(OperationContext _ocx, ScenePackage pck)
        {
            // A result, such as -1 from a Backspace abort, is only seen on the following frame,
            // and it is checked before any movement happens.
            if (isExecuting && ocx.ctx_ExecutionContext.result != null)
            {
                _isExecuting = false;
                ProcessResult();
                if (!Program.neverRepeatKeys) Globals.Flags.EvaluateRepeatingKeys = prevRepeatKeyFlag;
                return WorkLayer.GetRaster();
            }
            else
            {
                if (isExecuting)
                {
                    // The room is built here rather than in Init because it depends on the payload
                    // that this frame reads.
                    if (roomGenerated == false)
                    {
                        WorkLayer.FillLayer(' ');
                        // process payload
                        if (ocx.ctx_Payload is SubWorldContext spctx)
                        {
                            canExit = spctx.CanExit;
                            corruptionSpreads = spctx.CorruptionSpreads;
                            overrideMusic = spctx.OverrideMusic;
                            // For GLYPH crawlers, MapName is the glyph name itself and no world
                            // coordinates are read.
                            if(spctx.CrawlerType == "GLYPH")
                            {
                                string glyphName = spctx.MapName;
                                Point glyphStartPos = spctx.StartPos.Value;
                                var glyph = new Glyph(glyphName);
                                WorkLayer.DrawGlyph(glyph, 0, 0);
                                // Passing the same point twice writes holdChar and then '@' into
                                // one cell, so '@' ends up there and holdChar records the glyph
                                // character it covered.
                                MoveCharacter(glyphStartPos, glyphStartPos);
                            }
                            else
                            {
                                worldPrefix = spctx.MapName;
                                var coords = spctx.WorldCoords.Value;
                                mapX = coords.X;
                                mapY = coords.Y;
                                var startPos = spctx.StartPos.Value;

                                var glyph = new Glyph($"{worldPrefix}_{mapX}_{mapY}");
                                WorkLayer.DrawGlyph(glyph, 0, 0);
                                MoveCharacter(startPos, startPos);
                            }
                        }
                        else throw new Exception("CANNOT BOOT MP_TunnelRunner with no PAYLOAD");
                        TickCharAnimation();
                        roomGenerated = true;
                    }
                    else
                    {
                        framecheck++;
                        // For example, after the first frame the counter runs 1 through 7, and
                        // only on reaching 7 does it reset and tick the animation.
                        if (framecheck > 6)
                        {
                            framecheck = 0;
                            if (!inDash) TickCharAnimation();
                        }
                    }

                    // A dash replaces physics for the whole frame, so the character does not move
                    // until the dash ends.
                    if(inDash) DashTick();
                    else PlatformerTick(ocx.ctx_Rationale);
                    // The key is handled after movement, so it changes velocity or state for the
                    // next frame's tick.
                    SendKey(scene);
                }
                return WorkLayer.GetRaster();
            }
        }

        
        /// <summary>
        /// Scans the raster row by row for the first '@' and overwrites it with '‼' in the array
        /// GetRaster returns; if no '@' is found, for example because an earlier frame already
        /// replaced it, nothing changes.
        /// </summary>
        private void DashTick()
        {
            var render = WorkLayer.GetRaster();
            var charPos = getCurPos();
            if(charPos != new Point(-1, -1))
            {
                render[charPos.Y][charPos.X] = '‼';
            }

            Point getCurPos()
            {
                for (int y = 0; y < WorkLayer.Height; y++)
                {
                    for (int x = 0; x < WorkLayer.Width; x++)
                        if (render[y][x] == '@') return new Point(x, y);
                }
                return new Point(-1, -1);
            }
        }
        /// <summary>
        /// Reverses DashTick by turning the first '‼' found back into '@'.
        /// </summary>
        private void Undash()
        {
            var render = WorkLayer.GetRaster();
            var charPos = getDashPos();
            if (charPos != new Point(-1, -1))
            {
                render[charPos.Y][charPos.X] = '@';
            }

            Point getDashPos()
            {
                for (int y = 0; y < WorkLayer.Height; y++)
                {
                    for (int x = 0; x < WorkLayer.Width; x++)
                        if (render[y][x] == '‼') return new Point(x, y);
                }
                return new Point(-1, -1);
            }
        }
        
        // Custom charAnimation renderer
        private void TickCharAnimation()
        {

            RunnerCommon.CharAnimationPlatformer(WorkLayer, boxSizeX, boxSizeY, corruptionSpreads);
        }

        public override void SendKey(ScenePackage scene)
        {
            // Any arrow key ends a dash with a launch: Up gives velocity -1.8, Down gives 1.2, and
            // Left or Right give a speed of 5 with gravity suspended for 9 through tempNoGravity.
            // Enter and Backspace end the dash without launching, and any other input keeps it
            // going.
            if (inDash)
            {
                bool cancelDash = false;
                switch (scene.fn_input)
                {
                    case ConsoleKey.UpArrow:
                        velocityY = -1.7999999999999998;
                        pushY = -1.5;
                        velocityX = 0;
                        pushX = 0;
                        lastDirection = Direction.CENTER;
                        SfxLogic.FireSfx("CrashPrepare");
                        cancelDash = true;
                        break;
                    case ConsoleKey.DownArrow:
                        velocityY = 1.2;
                        pushY = -1.0;
                        velocityX = 0;
                        pushX = 0;
                        lastDirection = Direction.CENTER;
                        SfxLogic.FireSfx("CrashPrepare");
                        cancelDash = true;
                        break;
                    case ConsoleKey.LeftArrow:
                        velocityY = 0;
                        pushY = 0;
                        velocityX = -5;
                        pushX = -5;
                        tempNoGravity = 9;
                        lastDirection = Direction.LEFT;
                        SfxLogic.FireSfx("CrashPrepare");
                        cancelDash = true;
                        break;
                    case ConsoleKey.RightArrow:
                        velocityY = 0;
                        pushY = 0;
                        velocityX = 5;
                        pushX = 5;
                        tempNoGravity = 9;
                        lastDirection = Direction.RIGHT;
                        SfxLogic.FireSfx("CrashPrepare");
                        cancelDash = true;
                        break;
                    case ConsoleKey.Backspace:
                    case ConsoleKey.Enter:
                        cancelDash = true;
                        break;
                    default:
                        // do nothing
                        break;
                }
                if (!cancelDash) return;
                Undash();
                inDash = false;
                
            }
            else
            {
                switch (scene.fn_input)
                {
                    // Outside a dash, Up does nothing, and jumping is mapped to Enter instead.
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
                        // Exit needs both the payload's CanExit and a true result from
                        // RunnerCommon.Abort; the -1 result ends the run on the next frame.
                        if (canExit) if (RunnerCommon.Abort()) ocx.ctx_ExecutionContext.result = -1;
                        break;
                    case ConsoleKey.Enter:
                        // Only raises the flag; this class never reads it back itself.
                        requestJump = true;
                        break;
                    default:
                        // do nothing
                        break;
                }
            }
            // Clearing the input means each key press is acted on once.
            scene.fn_input = null;
        }

        public void PlatformerTick(Rationale rat)
        {
            // set this to FALSE (instead of TRUE) to debug falling into void:
            // when void is approached by moving vertically, the rationale's layers are NOT changing, thus requires rendering the 
            // entire layer to avoid confusion
            bool resetLayer = true;

            // The raster is refreshed from the layer before each RunnerCommon call, because those
            // helpers receive this instance.
            raster = WorkLayer.GetRaster();
            CharacterPos = RunnerCommon.getCurrentPos(this);

            // apply changes to velocity/push based on gravity/pushes from collisions, etc
            RunnerCommon.TickPhysics(this);

            // attempt to move by horizontal velocity + pushes and see if we collide with anything.
            // apply collisions
            var newPos = RunnerCommon.getNewHorizontalPos(CharacterPos, this);

            if (resetLayer)
            {
                bool revertToHorizontal = false;

                // X- 
                if (newPos.X < 0)
                {
                    newPos.X = boxSizeX - 1;
                    mapX--;
                    revertToHorizontal = true;
                }
                // X+
                else if (newPos.X >= boxSizeX)
                {
                    newPos.X = 0;
                    mapX++;
                    revertToHorizontal = true;
                }
                // The payload's CurrentWorldCoords is updated, the new room is drawn and '@' is
                // written at the wrapped cell. The early return skips collisions and the vertical
                // step, so crossing an edge takes up the whole frame.
                if (revertToHorizontal)
                {
                    (ocx.ctx_Payload as SubWorldContext).CurrentWorldCoords = new Point(mapX, mapY);
                    WorkLayer.FillLayer(' ');
                    var glyph = new Glyph($"{worldPrefix}_{mapX}_{mapY}");
                    WorkLayer.DrawGlyph(glyph, 0, 0);
                    WorkLayer.WriteText("@", newPos.X, newPos.Y);

                    TickCharAnimation();
                    return;
                }

            }

            // The pushed flag is cleared before horizontal collisions, which run through
            // RunnerCommon against the current raster.
            pushed = false;
            raster = WorkLayer.GetRaster();
            RunnerCommon.TickCollisionsHorizontal(newPos, this);
            raster = WorkLayer.GetRaster();
            var newVertPos = RunnerCommon.getNewVerticalPos(newPos, this);

            if (resetLayer)
            {
                bool revertToHorizontal = false;

                // Y- 
                if (newVertPos.Y < 0)
                {
                    newVertPos.Y = boxSizeY - 1;
                    mapY--;
                    revertToHorizontal = true;
                }
                // Y+
                else if (newVertPos.Y >= boxSizeY)
                {
                    newVertPos.Y = 0;
                    mapY++;
                    revertToHorizontal = true;
                }
                if (revertToHorizontal)
                {
                    (ocx.ctx_Payload as SubWorldContext).CurrentWorldCoords = new Point(mapX, mapY);
                    WorkLayer.FillLayer(' ');
                    var glyph = new Glyph($"{worldPrefix}_{mapX}_{mapY}");
                    WorkLayer.DrawGlyph(glyph, 0, 0);
                    WorkLayer.WriteText("@", newVertPos.X, newVertPos.Y);
                    // Only an upward crossing lands on the bottom row, and it gets upward velocity
                    // -1.2 and push -1.0 on arrival.
                    if (newVertPos.Y == boxSizeY - 1)
                    {
                        velocityY = -1.2;
                        pushY = -1.0;
                    }
                    TickCharAnimation();
                    return;
                }
            }
            
            // Vertical collisions run only when no room change happened this frame.
            RunnerCommon.TickCollisionsVertical(newVertPos, this);
        }

        /// <summary>
        /// Reads the destination character before writing, puts holdChar back at the old position
        /// and writes '@' at the new one. Pickup and marker characters in the listed set, as well
        /// as '☻' and '@', are not remembered, so a space is left behind when the character moves
        /// on; any other character is kept and restored later.
        /// </summary>
        private void MoveCharacter(Point characterPos, Point newPos)
        {
            var ch = WorkLayer.GetRaster()[newPos.Y][newPos.X];
            WorkLayer.WriteChar(holdChar, characterPos);
            WorkLayer.WriteChar('@', newPos);
            if ("*+$%.░♦♥♣♠§♫ⁿ°".Contains(ch) || ch == '☻' || ch == '@') holdChar = ' ';
            else holdChar = ch;
        }

        public override void ProcessResult()
        {
            // The result is read here but not used any further.
            var rationale = ocx.ctx_ExecutionContext.result;
        }

        /// <summary>
        /// Packs the current room prefix, map coordinates, character position, class name and
        /// payload overrides into a CavernCheckpoint that carries the given action.
        /// </summary>
        public override CavernCheckpoint Checkpoint(Action<OperationContext> act)
        {
            return new CavernCheckpoint()
            {
                actionPayload = act,
                entryPoint = worldPrefix,
                worldPos = new Point(mapX, mapY),
                startPos = CharacterPos,
                microprogram = GetType().Name,

                overrideCanExit = canExit,
                overrideCorruptionSpreads = corruptionSpreads,
                overrideMusic = overrideMusic
            };
        }

        /// <summary>
        /// Both are set from the payload on the first frame: canExit controls Backspace, and
        /// corruptionSpreads is passed to the animation.
        /// </summary>
        private bool canExit = false;
        private bool corruptionSpreads = false;
        public override string overrideMusic { get; set; } = null;

    }
}
