/*
 * Runs a fullscreen side-scrolling platformer room that starts from a SubWorldContext payload,
 * draws the map glyph into a work layer and then, each frame, runs physics or dash handling, reads
 * input and builds a sprite overlay. The player is an '@' character in the work layer's raster, or
 * '‼' while dashing, and the RunnerCommon helpers find it there. Crossing a screen edge loads the
 * neighbouring map piece, named prefix_x_y. Init must run before ProcessFrame, and the loop stops
 * on the first frame after the execution context's result is set, for example by a Backspace
 * abort.
 */
using StepBack.ActionFactories;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Drawing;
using static StepBack.Rendering.AlwaysOnTop;
using static StepBack.Rendering.ColorGrid;

namespace StepBack.Assets.Microprograms.Interaction
{
    /// <summary>
    /// Keeps physics state (velocity, push, jump and dash flags) in public overrides so the shared
    /// RunnerCommon routines can read and change it through the instance.
    /// </summary>
    public class MP_BigRun : FullscreenCavernMicroprogram
    {
        public override int mapPartSizeX { get; set; } = 48;
        public override int mapPartSizeY { get; set; } = 14;
        /// <summary>
        /// The 70x28 box sets both the raster size and the bounds at which the player wraps to the
        /// next map piece.
        /// </summary>
        public override int boxSizeX => 70;
        public override int boxSizeY => 28;

        /// <summary>
        /// Set true by Init and cleared once a result appears, after which ProcessFrame only
        /// returns the work raster.
        /// </summary>
        private bool _isExecuting = false;
        public override bool isExecuting => _isExecuting;
        public override Point CharacterPos { get; set; }
        public override char[][] raster { get; set; } = null;
        public override OperationContext ocx { get; set; } = null;
        private ScenePackage scene = null;

        private Raster localRaster = null;
        public override CharLayer WorkLayer { get; set; } = null;
        public CharLayer SpriteLayer { get; set; } = null;
        public override CharLayer virtualWorkLayer { get; set; } = null;
        private bool roomGenerated = false;
        


        public override Point? location { get => new Point(24, 1); }
        /// <summary>
        /// Map-piece coordinates, and also the suffix of the glyph name; the defaults stay in use
        /// when the payload's crawler type is "GLYPH".
        /// </summary>
        private int mapX = 4;
        private int mapY = 4;
        /// <summary>
        /// Counts every frame, executing or not, and sets the pace of trail particles.
        /// </summary>
        private int framecount = 0;
        private string worldPrefix = "SURFACE";


        /// <summary>
        /// Registers this instance as RunnerCommon.mpRef and builds the raster with the work layer
        /// first and the sprite layer second.
        /// </summary>
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            RunnerCommon.mpRef = this;
            ocx = _ocx;
            scene = pck;

            _isExecuting = true;


            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            SpriteLayer = localRaster.AddNewLayer<CharLayer>();
            SpriteLayer.ResetLayer();



            // Saves the repeat-key flag unless Program.neverRepeatKeys is set, so ProcessFrame can
            // restore it when the run ends; repeating keys are off while the room runs.
            if (!Program.neverRepeatKeys) prevRepeatKeyFlag = Globals.Flags.EvaluateRepeatingKeys;
            Globals.Flags.EvaluateRepeatingKeys = false;

            CavernWorkFlow.IsInCavern = true;
            UpdateHeader(ocx.ctx_Rationale);
            // Paints the whole box at the scene's virtual origin white on black.
            ColorizeRegion(scene.VirtualX, scene.VirtualY, boxSizeX, boxSizeY, ConsoleColor.Black, ConsoleColor.White);
        }







        /// <summary>
        /// Counts frames between animation ticks: it climbs 1 to 7 and resets on 7, so the
        /// animation ticks once every seven frames after the room is built.
        /// </summary>
        int framecheck = 0;
        private bool prevRepeatKeyFlag = false;
        private Direction _lastDirection = Direction.CENTER;
        public override Direction lastDirection { get => _lastDirection; set => _lastDirection = value; }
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
        /// Copied from the payload; only when true does Backspace try to abort.
        /// </summary>
        private bool canExit = false;
        private bool corruptionSpreads = false;
        public override string? overrideMusic { get; set; } = null;




        /// <summary>
        /// Order per frame: stop if a result exists, build the room once, step physics or dash,
        /// consume input, then build the overlay from the work raster.
        /// </summary>
        public override char[][] ProcessFrame(OperationContext _ocx, ScenePackage pck)
        {



            // The result is checked before any movement, so the frame after an abort returns the
            // plain work raster with no overlay.
            if (isExecuting && ocx.ctx_ExecutionContext.result != null)
            {
                _isExecuting = false;
                ProcessResult();
                if (!Program.neverRepeatKeys) Globals.Flags.EvaluateRepeatingKeys = prevRepeatKeyFlag;
                return WorkLayer.GetRaster();
            }






            if (isExecuting)
            {

                // Runs on the first executing frame only; the payload is read here, not in Init.
                if (!roomGenerated)
                {
                    WorkLayer.FillLayer(' ');
                    if (ocx.ctx_Payload is SubWorldContext ctx)
                    {
                        canExit = ctx.CanExit;
                        corruptionSpreads = ctx.CorruptionSpreads;
                        overrideMusic = ctx.OverrideMusic;
                        // A "GLYPH" crawler draws the named map directly, while other types build
                        // the name from the prefix and coordinates, e.g. MapName "CAVE" with
                        // WorldCoords (2,3) loads "CAVE_2_3".
                        if (ctx.CrawlerType == "GLYPH")
                        {
                            var mapName = ctx.MapName;
                            // StartPos is nullable, and .Value throws InvalidOperationException if
                            // the payload leaves it empty; WorldCoords below has the same rule.
                            var startPos = ctx.StartPos.Value;
                            var glyphCore = new Glyph(mapName);
                            WorkLayer.DrawGlyph(glyphCore, 0, 0);
                            // Passing the same point twice writes holdChar and then '@' to one
                            // cell, so '@' wins and holdChar takes the character that was under
                            // it.
                            MoveCharacter(startPos, startPos);
                        }
                        else
                        {
                            worldPrefix = ctx.MapName;
                            var worldPos = ctx.WorldCoords.Value;
                            mapX = worldPos.X;
                            mapY = worldPos.Y;
                            var startPos = ctx.StartPos.Value;
                            var glyphCore = new Glyph($"{worldPrefix}_{mapX}_{mapY}");
                            WorkLayer.DrawGlyph(glyphCore, 0, 0);
                            MoveCharacter(startPos, startPos);
                        }

                    }
                    else
                    {
                        // A missing or wrong payload type ends the boot with an exception.
                        throw new Exception("CANNOT BOOT MP_BigRunner with no PAYLOAD");
                    }






                    // Animates once right after the map is drawn so the first frame is not static.
                    TickCharAnimation();


                    roomGenerated = true;
                } else
                {
                    framecheck++;
                    if (framecheck > 6)
                    {
                        framecheck = 0;
                        if (!inDash) TickCharAnimation();
                    }
                }


                // Dashing skips physics entirely, so the player does not move until a key ends the
                // dash.
                if (!inDash) PlatformerTick(ocx.ctx_Rationale);
                else DashTick();

                // Input is read after the physics step, so a jump requested now takes effect on
                // the next PlatformerTick.
                SendKey(scene);
            }



            framecount++;
            // The sprite layer is rebuilt from the work raster every frame, which keeps noise,
            // corners and particles out of the work layer that collisions use.
            SpriteLayer.ResetLayer();
            SpriteLayer.DrawCharArray(WorkLayer.GetRaster());
            // A 5x3 box of noise around the player, re-rolled each frame; while dashing every cell
            // is a solid block.
            var partSize = new Size(5, 3);
            char[][] tester = AsciiHelpers.GetEmpty2dCharArray(partSize.Width, partSize.Height);
            for (int v = 0; v < partSize.Height; v++)
            {
                for (int x = 0; x < partSize.Width; x++)
                {
                    int d = Globals.IntemporalRandom.Next(3);
                    tester[v][x] = inDash ? '█' : d switch { 0 => '░', 1 => '▒', 2 => ' ', _ => '¶' };
                }
            }
            // Finds the player in the sprite copy, looking for '‼' while dashing and '@'
            // otherwise.
            var x1 = RunnerCommon.getCurrentPos(this, inDash ? '‼' : '@');
            // The -2,-2 offset centres the box across the columns but puts the player on its
            // bottom row: a player at (10,8) gets columns 8 to 12 and rows 6 to 8.
            SpriteLayer.DrawCharArray(tester, x1.X - 2, x1.Y - 2);


            // Marks the four corners of the same box with fixed characters; for the player at
            // (10,8) they land at (8,6), (12,6), (8,8) and (12,8).
            var backgroundPoint = new Point(x1.X - 2, x1.Y - 2);
            SpriteLayer.WriteChar('ù', backgroundPoint.X, backgroundPoint.Y);
            SpriteLayer.WriteChar('¢', backgroundPoint.X + partSize.Width - 1, backgroundPoint.Y);
            SpriteLayer.WriteChar('¥', backgroundPoint.X, backgroundPoint.Y + partSize.Height - 1);
            SpriteLayer.WriteChar('₧', backgroundPoint.X + partSize.Width - 1, backgroundPoint.Y + partSize.Height - 1);




            // A particle every fifth frame with lifespan 15 loses one point per render and is
            // removed at zero after about 15 frames, so at most three trail marks are on screen at
            // once.
            if (framecount % 5 == 0) TrailParticles.AddParticle(new Point(x1.X, x1.Y), '≈', 15);
            TrailParticles.RenderParticles(SpriteLayer);




            // The player character goes last so it sits above the noise box and particles.
            SpriteLayer.WriteChar(inDash ? '‼' : '@', x1.X, x1.Y);

            return SpriteLayer.GetRaster();
        }

        /// <summary>
        /// Scans the work raster row by row for the first '@' and writes '‼' there; (-1,-1) means
        /// no '@' was found and nothing is written.
        /// </summary>
        private void DashTick()
        {

            char[][] render = WorkLayer.GetRaster();


            var p = getLocation();
            if (p != new Point(-1, -1))
            {
                render[p.Y][p.X] = '‼';
            }

            Point getLocation()
            {
                for (int y = 0; y < WorkLayer.Height; y++)
                {
                    for (int x = 0; x < WorkLayer.Width; x++)
                    {
                        if (render[y][x] == '@') return new Point(x, y);
                    }
                }
                return new Point(-1, -1);
            }
        }
        /// <summary>
        /// The reverse of DashTick: the first '‼' found becomes '@' again, so later lookups for '@'
        /// find the player.
        /// </summary>
        private void Undash()
        {

            char[][] render = WorkLayer.GetRaster();


            var p = getLocation();
            if (p != new Point(-1, -1))
            {
                render[p.Y][p.X] = '@';
            }

            Point getLocation()
            {
                for (int y = 0; y < WorkLayer.Height; y++)
                {
                    for (int x = 0; x < WorkLayer.Width; x++)
                    {
                        if (render[y][x] == '‼') return new Point(x, y);
                    }
                }
                return new Point(-1, -1);
            }
        }

        /// <summary>
        /// Passes corruptionSpreads so the shared animation can also spread corruption when the
        /// payload asks for it.
        /// </summary>
        private void TickCharAnimation()
        {
            RunnerCommon.CharAnimationPlatformer(WorkLayer, boxSizeX, boxSizeY, corruptionSpreads);
        }

        /// <summary>
        /// While dashing, an arrow key launches the player and ends the dash, Enter or Backspace
        /// only end it, and any other key or no key returns early, keeping the dash and leaving
        /// fn_input as it is.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            if (inDash)
            {
                switch (scene.fn_input)
                {
                    case ConsoleKey.UpArrow:
                        {
                            // Up gives the strongest launch, -1.8 velocity and -1.5 push, and
                            // clears horizontal motion.
                            velocityY = -1.8;
                            pushY = -1.5;

                            velocityX = 0;
                            pushX = 0;
                            lastDirection = Direction.CENTER;
                            SfxLogic.FireSfx("CrashPrepare", null);
                            break;
                        }
                    case ConsoleKey.DownArrow:
                        {
                            // Down sets a downward velocity of 1.2 but an upward push of -1.
                            velocityY = 1.2;
                            pushY = -1;

                            velocityX = 0;
                            pushX = 0;
                            lastDirection = Direction.CENTER;
                            SfxLogic.FireSfx("CrashPrepare", null);
                            break;
                        }
                    case ConsoleKey.LeftArrow:
                        {
                            velocityY = 0;
                            pushY = 0;

                            // Sideways launches use speed 5 and turn off gravity for 9 ticks, by
                            // way of tempNoGravity.
                            velocityX = -5;
                            pushX = -5;
                            tempNoGravity = 9;
                            lastDirection = Direction.LEFT;
                            SfxLogic.FireSfx("CrashPrepare", null);
                            break;
                        }
                    case ConsoleKey.RightArrow:
                        {
                            velocityY = 0;
                            pushY = 0;

                            velocityX = 5;
                            pushX = 5;
                            tempNoGravity = 9;
                            lastDirection = Direction.RIGHT;
                            SfxLogic.FireSfx("CrashPrepare", null);
                            break;
                        }
                    case ConsoleKey.Backspace:
                    case ConsoleKey.Enter:
                        {
                            break;
                        }
                    default:
                        return;
                }
                // Reached only after a handled key, so the raster marker goes back to '@' as the
                // flag clears.
                Undash();
                inDash = false;
            }
            else
            {
                switch (scene.fn_input)
                {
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
                        // Abort runs only when canExit is true, and result -1 is set only when
                        // Abort returns true; the break applies in every case.
                        if (canExit)
                        if (RunnerCommon.Abort()) ocx.ctx_ExecutionContext.result = -1;
                            break;

                    case ConsoleKey.Enter:
                        // Enter only raises requestJump; the jump itself is left to the physics
                        // routines.
                        requestJump = true;
                        break;

                }
            }
            // Clearing the key makes each press count once; the early return above skips this.
            scene.fn_input = null;
        }






        /// <summary>
        /// Moves horizontally first, checking wrap and collisions, then vertically with the same
        /// checks, so a diagonal step is resolved one axis at a time.
        /// </summary>
        public void PlatformerTick(Rationale rat)
        {

            raster = WorkLayer.GetRaster();
            // Always true here, so edge wrapping is always on.
            bool screenVertRef = true;
            CharacterPos = RunnerCommon.getCurrentPos(this);

            RunnerCommon.TickPhysics(this);
            Point newCharLocX = RunnerCommon.getNewHorizontalPos(CharacterPos, this);

            if (screenVertRef)
            {
                bool tickedScreenVert = false;
                // Stepping past an edge wraps to the opposite side of the next piece: x = -1
                // becomes 69 with mapX one lower, and x = 70 becomes 0 with mapX one higher.
                if (newCharLocX.X < 0)
                {
                    newCharLocX.X = boxSizeX - 1;
                    mapX--;
                    tickedScreenVert = true;
                }
                else if (newCharLocX.X >= boxSizeX)
                {
                    newCharLocX.X = 0;
                    mapX++;
                    tickedScreenVert = true;
                }
                // Stores the new coordinates in the payload, redraws the piece with the player at
                // the wrapped spot and returns, so collisions and vertical movement are skipped
                // for this frame.
                if (tickedScreenVert)
                {
                    (ocx.ctx_Payload as SubWorldContext).CurrentWorldCoords = new Point(mapX, mapY);
                    WorkLayer.FillLayer(' ');
                    var core = new Glyph($"{worldPrefix}_{mapX}_{mapY}");
                    WorkLayer.DrawGlyph(core, 0, 0);
                    WorkLayer.WriteText("@", newCharLocX.X, newCharLocX.Y);
                    TickCharAnimation();
                    return;
                }
            }



            pushed = false;
            raster = WorkLayer.GetRaster();
            // Horizontal collisions run on a fresh raster, and the raster is read again afterwards
            // so the vertical step sees their result.
            RunnerCommon.TickCollisionsHorizontal(newCharLocX, this);
            raster = WorkLayer.GetRaster();


            Point newCharLoc = RunnerCommon.getNewVerticalPos(newCharLocX, this);


            if (screenVertRef)
            {
                bool tickedScreenVert = false;
                // Vertical wrap mirrors the horizontal one: y = -1 becomes 27 with mapY one lower,
                // and y = 28 becomes 0 with mapY one higher.
                if (newCharLoc.Y < 0)
                {
                    newCharLoc.Y = boxSizeY - 1;
                    mapY--;
                    tickedScreenVert = true;
                }
                else if (newCharLoc.Y >= boxSizeY)
                {
                    newCharLoc.Y = 0;
                    mapY++;
                    tickedScreenVert = true;
                }
                if (tickedScreenVert)
                {
                    (ocx.ctx_Payload as SubWorldContext).CurrentWorldCoords = new Point(mapX, mapY);
                    WorkLayer.FillLayer(' ');
                    var core = new Glyph($"{worldPrefix}_{mapX}_{mapY}");
                    WorkLayer.DrawGlyph(core, 0, 0);
                    WorkLayer.WriteText("@", newCharLoc.X, newCharLoc.Y);
                    // Only a player who left through the top lands on the bottom row; the upward
                    // velocity of -1.2 and push of -1 carry them up into the new piece instead of
                    // letting them fall back.
                    if (newCharLoc.Y == boxSizeY - 1)
                    {
                        velocityY = -1.2;
                        pushY = -1;
                    }
                    TickCharAnimation();
                    return;
                }
            }

            RunnerCommon.TickCollisionsVertical(newCharLoc, this);



        }





        /// <summary>
        /// Restores the cell the player leaves from holdChar, then remembers what was under the new
        /// cell; pickups and markers in the list below are not remembered, so they vanish once
        /// walked over.
        /// </summary>
        private void MoveCharacter(Point characterPos, Point newPos)
        {
            var oldChar = WorkLayer.GetRaster()[newPos.Y][newPos.X];
            WorkLayer.WriteChar(holdChar, characterPos);
            WorkLayer.WriteChar('@', newPos);

            if (oldChar == '*' ||
                oldChar == '.' ||
                oldChar == '░' ||
                oldChar == '$' ||
                oldChar == '%' ||
                oldChar == '\u2666' ||
                oldChar == '♥' ||
                oldChar == '♣' ||
                oldChar == '♠' ||
                oldChar == '§' ||
                oldChar == '♫' ||
                oldChar == 'ⁿ' ||
                oldChar == '°' ||
                oldChar == '+' ||
                oldChar == '\u263C' ||
                oldChar == '@'
                ) holdChar = ' '; else holdChar = oldChar;

        }

        public override void ProcessResult()
        {
            var result = ocx.ctx_ExecutionContext.result;
        }


        /// <summary>
        /// Snapshots enough state to restart this room: map prefix, piece coordinates, player
        /// position and the payload overrides.
        /// </summary>
        public override CavernCheckpoint Checkpoint(Action<OperationContext> act)
        {
            var cp = new CavernCheckpoint();
            cp.actionPayload = act;
            cp.entryPoint = worldPrefix;
            cp.worldPos = new Point(mapX, mapY);
            // CharacterPos is refreshed only in PlatformerTick, so during a dash it holds the
            // position from the last physics tick.
            cp.startPos = CharacterPos;
            cp.microprogram = nameof(MP_BigRun);
            cp.overrideCanExit = canExit;
            cp.overrideCorruptionSpreads = corruptionSpreads;
            cp.overrideMusic = overrideMusic;
            return cp;
        }





        /// <summary>
        /// Static, so the particle list is shared by all instances and remains between runs.
        /// </summary>
        private static class TrailParticles
        {
            // Define particle placements along with their respective lifespans
            private static List<(Point location, int lifespan, char character)> particles = new();

            public static void AddParticle(Point location, char character, int lifespan)
            {
                particles.Add((location, lifespan, character));
            }

            // Call this method every tick or frame to update the particle states
            private static void TickParticles()
            {
                // Walks backwards so RemoveAt does not shift items that are still to be visited;
                // the tuple is a copy, so the lowered lifespan must be written back.
                for (int i = particles.Count - 1; i >= 0; i--)
                {
                    var particle = particles[i];
                    particle.lifespan -= 1;

                    if (particle.lifespan <= 0)
                    {
                        particles.RemoveAt(i); // Remove exhausted particles
                    }
                    else
                    {
                        particles[i] = particle; // Update the particle with its new lifespan
                    }
                }
            }

            // Render the particles on the given layer
            public static void RenderParticles(CharLayer layer)
            {
                // Update particle states
                TickParticles();

                // Render remaining particles
                foreach (var particle in particles)
                {
                    // Particles stay at their spawn points, while the player moves on and leaves
                    // them behind as a trail.
                    layer.WriteChar(particle.character, particle.location);
                }
            }
        }


    }
}
