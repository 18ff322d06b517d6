/*
 * Runs a side-scrolling bonus stage. The stage is built on a virtual layer three screens wide, and
 * only a screen-sized window of it is copied to the visible layer each frame. Init sets up both
 * layers, music and key repeat. ProcessFrame then shows a 20-frame title card, fills the whole
 * virtual width once, and from then on runs one physics tick per frame. Whenever the runner passes
 * a threshold, the world shifts left and new columns are generated on the right. A death or
 * Backspace sets the execution result, and the next frame hands the collected spoils back through
 * ProcessResult.
 */
using System;
using System.Drawing;
using StepBack.Assets.Microprograms.Interaction;

namespace StepBack.ActionFactories.Microprograms
{
    public class MP_BonusRun : CavernMicroprogram
    {
        public override int mapPartSizeX { get; set; } = 48;
        public override int mapPartSizeY { get; set; } = 14;
        public override char[][] raster { get; set; } = null;
        public override StepBack.WorldEmulator.OperationContext ocx { get; set; } = null;
        public override int boxSizeX { get => 48; }
        public override int boxSizeY { get => 14; }

        /// <summary>
        /// Set false either on the frame after a result appears or by ProcessResult, after which
        /// ProcessFrame only redraws the camera.
        /// </summary>
        bool _isExecuting = false;
        public override bool isExecuting { get => _isExecuting; }

        ScenePackage scene = null;
        Rendering.Raster localRaster = null;
        public override Rendering.CharLayer WorkLayer { get; set; } = null;
        /// <summary>
        /// Holds the full generated stretch of level, three screens wide (144 columns for a
        /// 48-column box), on which the physics runs; the visible WorkLayer only ever gets a window
        /// copied from it.
        /// </summary>
        Rendering.Raster virtualLocalRaster = null;
        public override Rendering.CharLayer virtualWorkLayer { get; set; } = null;
        int virtualBoxSizeX = 0;
        int virtualBoxSizeY = 0;
        /// <summary>
        /// Columns with a virtual X below this are flat ground with no hazards, platforms or coins.
        /// </summary>
        const int SafeStartLength = 80;
        /// <summary>
        /// Number of columns past the safe start over which difficulty climbs from 0 to 1, measured
        /// in absolute distance including shifted-out columns.
        /// </summary>
        const int DifficultyRampLength = 220;
        bool roomGenerated = false;
        /// <summary>
        /// Last virtual column already generated; -1 means none, so the first GenerateUntil starts
        /// at column 0.
        /// </summary>
        int generatedUntilX = -1;
        /// <summary>
        /// Total columns shifted out so far; added to a virtual X to get the absolute distance used
        /// for difficulty.
        /// </summary>
        int worldShiftTotal = 0;
        int groundY = 0;
        /// <summary>
        /// The slope, flat, platform, coin and spike counters persist between GenerateColumn calls
        /// so that one feature spans several consecutive columns.
        /// </summary>
        int slopeRemaining = 0;
        int slopeDirection = 0;
        int platformRemaining = 0;
        int platformY = 0;
        int coinRemaining = 0;
        int coinTopY = 0;
        int coinBlockSize = 0;
        int shiftThreshold = 0;
        int shiftAmount = 0;
        int flatRemaining = 0;
        int spikeRemaining = 0;
        /// <summary>
        /// Frames left in the title card before play starts.
        /// </summary>
        int preStart = 20;
        Models.Glyph bonusGlyph;

        public override char holdChar { get; set; } = ' ';
        public override StepBack.WorldEmulator.Direction lastDirection { get; set; } = StepBack.WorldEmulator.Direction.CENTER;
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
        public override string overrideMusic { get; set; } = null;
        public override Point CharacterPos { get; set; }

        /// <summary>
        /// Working copy of the run's spoils, taken from Facts at Init and written back only in
        /// ProcessResult.
        /// </summary>
        int spoils = 0;
        int earnedSpoils = 0;
        bool prevRepeatKeyFlag;

        public override void Init(StepBack.WorldEmulator.OperationContext _ocx, ScenePackage pck)
        {
            // Points the shared runner helpers at this instance before any of them is called.
            RunnerCommon.mpRef = this;
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Rendering.Raster(this.boxSizeX, this.boxSizeY);
            WorkLayer = localRaster.AddNewLayer<Rendering.CharLayer>();
            WorkLayer.ResetLayer();

            virtualBoxSizeX = this.boxSizeX * 3;
            virtualBoxSizeY = this.boxSizeY;
            virtualLocalRaster = new Rendering.Raster(virtualBoxSizeX, virtualBoxSizeY);
            virtualWorkLayer = virtualLocalRaster.AddNewLayer<Rendering.CharLayer>();
            virtualWorkLayer.ResetLayer();

            bonusGlyph = new Models.Glyph("BONUS");

            // When launched from the bonus selector, the selector's context and scene are kept as
            // they are.
            if (!MP_BonusSelector.inSelector)
            {
                ocx.ctx_Rationale = SB.Rationale;
                ocx.ctx_Rationale.State.Context = StepBack.WorldEmulator.GameContext.WORLD;
            }
            ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = Game.GameEngine.Background_SubRaster, Name = "BG_JsPort_FIELD_QuadHelix", ctx_rationale = ocx?.ctx_Rationale });

            Rendering.Sound.MusicLogic.StopMusic();
            Rendering.Sound.MusicLogic.PlayMusic("BonusRun");

            // The previous key-repeat flag is saved, and later restored, only when neverRepeatKeys
            // is off; repeat is disabled during the run.
            if (!Program.neverRepeatKeys) prevRepeatKeyFlag = Globals.Flags.EvaluateRepeatingKeys;
            Globals.Flags.EvaluateRepeatingKeys = false;

            // With a 48-column box, the world shifts by 24 columns once the runner's X exceeds 56.
            shiftThreshold = boxSizeX + 8;
            shiftAmount = boxSizeX / 2;

            spoils = ocx.ctx_Rationale.State.Facts.Spoils;
            earnedSpoils = 0;
        }

        public override char[][] ProcessFrame(StepBack.WorldEmulator.OperationContext _ocx, ScenePackage pck)
        {
            // A result set on an earlier frame ends the run here: the result is processed once,
            // key repeat is restored, and the last frame is returned without a new camera pass.
            if (isExecuting && ocx.ctx_ExecutionContext.result.HasValue)
            {
                this._isExecuting = false;
                ProcessResult();
                if(!Program.neverRepeatKeys) Globals.Flags.EvaluateRepeatingKeys = prevRepeatKeyFlag;
                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                // From preStart 20, the glyph is drawn while the decremented value is 19 down to 3
                // (17 frames), followed by 2 blank frames when it reaches 2 and then 1; on the
                // frame it reaches 0 nothing is drawn and play begins on the next call.
                if (preStart > 0)
                {
                    WorkLayer.FillLayer(' ');
                    preStart--;
                    if (preStart >= 3)
                    {
                        int gx = WorkLayer.Width / 2 - (bonusGlyph.size.Width / 2);
                        int gy = WorkLayer.Height / 2 - (bonusGlyph.size.Height / 2);
                        WorkLayer.DrawGlyph(bonusGlyph, gx, gy);
                    }
                    return WorkLayer.GetRaster();
                }
                if (!roomGenerated)
                {
                    // Ground starts at row 12 of 14, so the runner is placed at (2, 11), just
                    // above it.
                    groundY = boxSizeY - 2;
                    GenerateUntil(virtualBoxSizeX - 1);

                    Point startPos = new Point(2, Math.Max(1, groundY - 1));
                    RunnerCommon.MoveCharacter(startPos, this, startPos);
                    CharacterPos = startPos;
                    roomGenerated = true;
                }
                else
                {
                    // The runner always moves right; the only player input is jumping.
                    lastDirection = StepBack.WorldEmulator.Direction.RIGHT;
                    PlatformerTick();
                    // A death during the tick returns at once, skipping shifting, generation,
                    // input and the camera pass.
                    if (ocx.ctx_ExecutionContext.result.HasValue)
                        return WorkLayer.GetRaster();

                    if (CharacterPos.X > shiftThreshold)
                    {
                        ShiftWorldLeft(shiftAmount);
                    }

                    // Keeps up to two screens of level ahead of the runner, capped at the virtual
                    // width. After the first fill this only regenerates columns that a shift has
                    // blanked.
                    int targetX = Math.Min(virtualBoxSizeX - 1, CharacterPos.X + (boxSizeX * 2));
                    GenerateUntil(targetX);
                }

                // Input is read after the tick, so a jump requested now is applied on the next
                // frame.
                SendKey(scene);
            }

            RenderCamera();
            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            // The key is consumed by nulling fn_input below, so it acts only once.
            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:
                    this.requestJump = true;
                    break;

                case ConsoleKey.Backspace:
                    // Backspace ends the run with result -1, and earned spoils are kept.
                    ocx.ctx_ExecutionContext.result = -1;
                    break;

                default:
                    break;
            }
            scene.fn_input = null;
        }

        public void CollectCoin(Point pos)
        {
            earnedSpoils++;
            spoils++;
            Rendering.AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);
        }

        public void TriggerDeath()
        {
            // Only the first death is recorded; later collisions in the same frame cannot
            // overwrite the result or replay the sound.
            if (ocx.ctx_ExecutionContext.result.HasValue) return;
            Rendering.Sound.SfxLogic.FireSfx($"TunnelRun_Die");
            // Result 20 marks a death; ProcessFrame stops the run on the next call.
            ocx.ctx_ExecutionContext.result = 20;
        }

        public void PlatformerTick()
        {
            // The raster is read again before the vertical step, so that step sees the layer as
            // the horizontal collision pass left it.
            raster = virtualWorkLayer.GetRaster();
            CharacterPos = RunnerCommon.getCurrentPos(this);

            // Apply gravity
            RunnerCommon.TickPhysics(this);

            // Horizontal movement + collision
            var horizPos = RunnerCommon.getNewHorizontalPos(CharacterPos, this);
            RunnerCommon.TickCollisionsHorizontal(horizPos, this);
            // A death in the horizontal pass skips vertical movement.
            if (ocx.ctx_ExecutionContext.result.HasValue) return;

            // Vertical movement + collision
            raster = virtualWorkLayer.GetRaster();
            Point currentPos = RunnerCommon.getCurrentPos(this);
            Point vertPos = RunnerCommon.getNewVerticalPos(currentPos, this);
            RunnerCommon.TickCollisionsVertical(vertPos, this);
        }

        private void RenderCamera()
        {
            WorkLayer.FillLayer(' ');
            char[][] vraster = virtualWorkLayer.GetRaster();
            // The runner is located by scanning the virtual raster for '@' rather than by trusting
            // CharacterPos.
            Point pos = getPos(vraster);

            // Keeps the runner a third of the way into the view, clamped to columns 0..96; for
            // example, a runner at X 40 gives an offset of 24, and a missing runner (-1) gives 0.
            int offsetX = Math.Max(0, Math.Min(virtualBoxSizeX - boxSizeX, pos.X - (boxSizeX / 3)));
            int offsetY = 0;

            for (int y = 0; y < boxSizeY; y++)
            {
                for (int x = 0; x < boxSizeX; x++)
                {
                    if (vraster[0].Length == 0) continue;
                    char c = vraster[offsetY + y][offsetX + x];
                    WorkLayer.WriteChar(c, x, y);
                }
            }
        }

        /// <summary>
        /// Scans row by row and returns the first '@', or (-1, -1) when there is none.
        /// </summary>
        private Point getPos(char[][] render)
        {
            for (int y = 0; y < virtualWorkLayer.Height; y++)
            {
                for (int x = 0; x < virtualWorkLayer.Width; x++)
                {
                    if (render[y][x] == '@') return new Point(x, y);
                }
            }
            return new Point(-1, -1);
        }

        private void ShiftWorldLeft(int shift)
        {
            // Shifts the layer in place: every row moves left by shift, and the rightmost shift
            // columns are blanked for GenerateUntil to refill.
            char[][] raster = virtualWorkLayer.GetRaster();
            for (int y = 0; y < virtualBoxSizeY; y++)
            {
                for (int x = 0; x < virtualBoxSizeX - shift; x++)
                {
                    raster[y][x] = raster[y][x + shift];
                }
                for (int x = virtualBoxSizeX - shift; x < virtualBoxSizeX; x++)
                {
                    raster[y][x] = ' ';
                }
            }

            // CharacterPos is moved to match, and generatedUntilX drops by the same amount so
            // regeneration resumes at the first blanked column.
            CharacterPos = new Point(Math.Max(1, CharacterPos.X - shift), CharacterPos.Y);
            generatedUntilX = Math.Max(0, generatedUntilX - shift);
            worldShiftTotal += shift;
        }

        /// <summary>
        /// Generates columns one at a time, in order, because each column continues the slope,
        /// platform, coin and spike runs left by the one before.
        /// </summary>
        private void GenerateUntil(int targetX)
        {
            while (generatedUntilX < targetX)
            {
                generatedUntilX++;
                GenerateColumn(generatedUntilX);
            }
        }

        private void GenerateColumn(int x)
        {
            // The column is cleared first, because a column being regenerated after a shift may
            // still hold old content.
            ClearColumn(x);

            // With a 14-row box, ground wanders between rows 8 and 12.
            int minY = Math.Max(4, boxSizeY - 6);
            int maxY = boxSizeY - 2;
            bool safeStart = x < SafeStartLength;
            // Difficulty uses absolute distance: at an absolute column of 80 or less it is 0, at
            // 190 it is 0.5, and from 300 on it is 1.
            double difficulty = Math.Max(0, Math.Min(1, (x + worldShiftTotal - SafeStartLength) / (double)DifficultyRampLength));

            // Inside the safe start, flat ground is held at the bottom row at least until column
            // 80.
            if (safeStart)
            {
                slopeRemaining = 0;
                flatRemaining = Math.Max(flatRemaining, SafeStartLength - x);
                groundY = maxY;
            }

            // A new terrain segment is chosen only when both the slope and the flat runs have
            // finished.
            if (!safeStart && slopeRemaining <= 0 && flatRemaining <= 0)
            {
                // The chance of starting a slope rises from 6% to 16% with difficulty; otherwise a
                // flat run of 6 to 11 columns is chosen, up to 6 to 17 columns at full difficulty.
                int steepenChance = (int)Math.Round(6 + (10 * difficulty));

                if (Globals.IntemporalRandom.Next(100) < steepenChance)
                {
                    slopeDirection = Globals.IntemporalRandom.Next(0, 2) == 0 ? -1 : 1;
                    slopeRemaining = Globals.IntemporalRandom.Next(3, 6 + (int)(3 * difficulty));
                    // Rising slopes (direction -1, drawn '/') get two extra columns.
                    if (slopeDirection == -1) slopeRemaining += 2;
                }
                else
                {
                    flatRemaining = Globals.IntemporalRandom.Next(6, 12 + (int)(6 * difficulty));
                }
            }

            char floorChar = '-';

            if (slopeRemaining > 0)
            {
                floorChar = slopeDirection == -1 ? '/' : '\\';
                slopeRemaining--;

                int nextGround = groundY + slopeDirection;
                // A slope that would leave the 8..12 band reverses direction instead, and the
                // clamp keeps groundY inside the band.
                if (nextGround < minY || nextGround > maxY)
                {
                    slopeDirection *= -1;
                    nextGround = groundY + slopeDirection;
                }

                groundY = Math.Max(minY, Math.Min(maxY, nextGround));
            }
            else if (flatRemaining > 0)
            {
                flatRemaining--;
            }

            // The surface is written directly, and every row below it is filled with '-'.
            virtualWorkLayer.WriteChar(floorChar, x, groundY);
            // Because TryWriteChar writes only into blank cells, later features here (platforms,
            // coins, spikes) never overwrite something drawn earlier in the column.
            for (int y = groundY + 1; y < virtualBoxSizeY; y++)
                TryWriteChar('-', x, y);

            if (!safeStart && platformRemaining <= 0 && Globals.IntemporalRandom.Next(100) < (int)Math.Round(6 + (12 * difficulty)))
            {
                platformRemaining = Globals.IntemporalRandom.Next(3, 6 + (int)(4 * difficulty));
                // Platforms float 3 or more rows above the current ground but never above row 2.
                platformY = Math.Max(2, groundY - Globals.IntemporalRandom.Next(3, 6 + (int)(2 * difficulty)));
            }

            if (platformRemaining > 0)
            {
                TryWriteChar('-', x, platformY);
                platformRemaining--;
            }

            if (!safeStart && coinRemaining <= 0 && Globals.IntemporalRandom.Next(100) < (int)Math.Round(6 + (24 * difficulty)))
            {
                int minCoinBlock = 2;
                int maxCoinBlock = 2 + (int)(4 * difficulty);
                coinBlockSize = Globals.IntemporalRandom.Next(minCoinBlock, maxCoinBlock + 1);
                coinRemaining = coinBlockSize;
                // Coins hover two rows above an active platform, lifted up to two more rows by
                // difficulty, or else 4 to 6 rows above the ground.
                int coinTopCandidate = platformRemaining > 0
                    ? (platformY - 2) - (int)Math.Round(2 * difficulty)
                    : groundY - Globals.IntemporalRandom.Next(4, 7 + (int)Math.Round(2 * difficulty));
                // The clamp keeps the whole vertical block between row 1 and row 11; for example,
                // a 3-coin block has its top at row 9 at most.
                coinTopY = Math.Max(1, Math.Min(boxSizeY - 3 - (coinBlockSize - 1), coinTopCandidate));
            }

            if (coinRemaining > 0)
            {
                for (int coinOffset = 0; coinOffset < coinBlockSize; coinOffset++)
                    TryWriteChar('.', x, coinTopY + coinOffset);
                coinRemaining--;
            }

            // An active spike run continues on the row above ground until its counter is used up.
            if (spikeRemaining > 0)
            {
                TryWriteChar('▲', x, Math.Max(1, groundY - 1));
                spikeRemaining--;
            }
            else if (!safeStart)
            {
                // A single roll picks between spikes and a filled block: at difficulty 0, rolls
                // below 1 start spikes and rolls below 2 fill; at difficulty 1 the limits are 12
                // and 20.
                int spikeThreshold = (int)Math.Round(1 + (11 * difficulty));
                int fillThreshold = spikeThreshold + (int)Math.Round(1 + (7 * difficulty));
                int r = Globals.IntemporalRandom.Next(100);
                if (r < spikeThreshold)
                {
                    // A spike run lasts 3 columns, up to 7 at full difficulty; this column uses
                    // one of them.
                    spikeRemaining = 3 + (int)Math.Round(4 * difficulty);
                    TryWriteChar('▲', x, Math.Max(1, groundY - 1));
                    spikeRemaining--;
                }
                else if (r < fillThreshold)
                {
                    // The fill stacks 2 to 4 '▓' cells upward from just above the ground, never
                    // above row 1.
                    int fillDepth = 2 + (int)Math.Round(2 * difficulty);
                    for (int treadmillY = groundY - 1; treadmillY >= Math.Max(1, groundY - fillDepth); treadmillY--)
                    {
                        TryWriteChar('▓', x, treadmillY);
                    }
                }
            }
        }

        private void ClearColumn(int x)
        {
            for (int y = 0; y < virtualBoxSizeY; y++)
                virtualWorkLayer.WriteChar(' ', x, y);
        }

        private void TryWriteChar(char value, int x, int y)
        {
            char[][] raster = virtualWorkLayer.GetRaster();
            // Rows outside the layer are ignored, and occupied cells are left untouched.
            if (y >= 0 && y < virtualBoxSizeY && raster[y][x] == ' ')
                virtualWorkLayer.WriteChar(value, x, y);
        }

        public override void ProcessResult()
        {
            _isExecuting = false;
            // Spoils are clamped at zero before being written back to Facts.
            if (spoils < 0) spoils = 0;
            ocx.ctx_Rationale.State.Facts.Spoils = spoils;
            // When the run was launched from the selector, the world scene, colours and music are
            // not restored here.
            if (!MP_BonusSelector.inSelector)
            {
                ActionFactory.SetAnimatedForeground(new ScenePackage { Raster = Game.GameEngine.Foreground_SubRaster, Name = "SCENE_World", ctx_rationale = ocx?.ctx_Rationale });
                Rendering.ColorLogic.UpdateColor(ocx?.ctx_Rationale);
                Rendering.Sound.MusicLogic.UpdateMusic(ocx?.ctx_Rationale, false);
            }
        }

        /// <summary>
        /// Returns a checkpoint that names this microprogram as both the program and the entry
        /// point, carrying the given action as its payload.
        /// </summary>
        public override StepBack.WorldEmulator.CavernCheckpoint Checkpoint(Action<StepBack.WorldEmulator.OperationContext> act)
        {
            return new StepBack.WorldEmulator.CavernCheckpoint()
            {
                actionPayload = act,
                microprogram = "MP_BonusRun",
                entryPoint = "MP_BonusRun"
            };
        }
    }
}
