/*
 * Runs a falling-gem match-three bonus game on an 85 by 35 character raster and turns the payoff
 * it builds up into spoils on the game's rationale when the session ends. Init builds a 9 by 9
 * board of AtakianMatchBox cells: X and Y are fixed screen homes, and VisualX and VisualY are the
 * animated positions. Each ProcessFrame call then advances a state machine keyed on the integer
 * mode. SendKey handles input, FindAndMark finds matches, DestroyMarked scores them, and one
 * Animate method handles each animated state. The same call ticks the add-row timer, moves
 * particles, and redraws everything, writing characters to WorkLayer and colours to the scene. A
 * level ends when the score reaches nextLevelAt and the board is rebuilt; the session ends by
 * Backspace cash-out or when a row push finds row 0 occupied, and both routes run ProcessResult.
 */
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;
using StepBack.Game;

namespace StepBack.ActionFactories.Microprograms
{
    /// <summary>
    /// Cell Type 0 is an empty slot and 1 to 7 are gems, each with a glyph in DrawGem and a fill
    /// colour in GetColorForType.
    /// </summary>
    public class MP_BonusAtakian : Microprogram
    {
        /// <summary>
        /// The board spans raster columns 37 to 81 and rows 3 to 29, leaving rows 30 to 32 for the
        /// incoming row and the left side for the HUD box.
        /// </summary>
        public override int boxSizeX => 85;
        public override int boxSizeY => 35;
        /// <summary>
        /// Turns false only in AnimateGameOver and CashOut, just before ProcessResult runs.
        /// </summary>
        public override bool isExecuting => _isExecuting;
        private bool _isExecuting = false;

        /// <summary>
        /// ProcessFrame passes this stored scene to SendKey, and Draw uses it for colours, rather
        /// than using the pck passed in each frame.
        /// </summary>
        private OperationContext ocx = null!;
        private ScenePackage scene = null!;
        private Raster localRaster = null!;
        private CharLayer WorkLayer = null!;

        // CONSTANTS
        private const int BoardWidth = 9;
        private const int BoardHeight = 9;
        /// <summary>
        /// Each cell takes a 5 by 3 block of characters, so cell (x, y) has its home at column 37 +
        /// 5x and row 3 + 3y; cell (8, 8) sits at column 77, row 27.
        /// </summary>
        private const int GemWidth = 5;
        private const int GemHeight = 3;
        private const int BoardOffsetX = 37;
        private const int BoardOffsetY = 3;

        private const int ScoreBoxX = 6;
        private const int ScoreBoxY = 6;

        // STATE
        private int currentLevel = 0; // Starts at 0, becomes 1 on first load
        /// <summary>
        /// Capped at nextLevelAt by DestroyMarked and CheckCombo, so reaching the level target
        /// shows up as equality in CheckNextLevel.
        /// </summary>
        private int currentScore = 0;
        private int nextLevelAt = 0;
        private double payoff = 0; // Accumulated currency equivalent, converted to Int on cash out or game over.
        private const double payoffScale = 6.942; // Scale factor for converting accumulated payoff to final currency points.
        /// <summary>
        /// IntroDuration (20) and GameOverDuration (10) are also assigned to and compared with
        /// mode, where they select the bonus intro and the swap animation.
        /// </summary>
        private int mode = 0; // 2: Logic Check, 3: Selection, 4: Swap Partner, 9: Game Over, 10: Swap, 11: Clearing, 12: Gravity, 13: Celebration, 14: Intro, 15: Add Row, 20: Bonus Intro
        private bool slowRefresh = false;

        // Game Data
        private AtakianMatchBox[,] board = null!; // 9x9 grid
        // Grid Coordinates for Swap
        private int lastSwapX1, lastSwapY1, lastSwapX2, lastSwapY2;

        // Mechanics State
        private int markedForDeletion = 0;
        /// <summary>
        /// Rebuilt by each FindAndMark: +1 for a run of 4, +2 for a run of 5 or more, plus one less
        /// than the run count when several runs are marked; DestroyMarked multiplies cell points by
        /// it when positive.
        /// </summary>
        private int freeRow = 0;
        /// <summary>
        /// Counts clears finished after player interaction; CheckCombo pays for them and resets it
        /// when the board settles.
        /// </summary>
        private int combo = 0;
        /// <summary>
        /// True from PrepareBoard or AddRow until the board next settles into selection; clears
        /// made while it is true score far less and earn no multi-run bonus or combo.
        /// </summary>
        private bool beforePlayerInteraction = true;

        // Next Line State
        private int nextLineCounter = 0;
        /// <summary>
        /// Frames the timer must fill before a row is pushed: 185 at level 1, 80 at level 8, and 69
        /// from level 9 on, where 200 - 135 = 65 falls below the floor.
        /// </summary>
        private int NextLineAt => Math.Max(69, 200 - (currentLevel * 15));
        /// <summary>
        /// Each mode-2 scan that marks runs adds 35 frames per run here; ProgressTimer spends these
        /// before the counter rises again.
        /// </summary>
        private int nextLineFreeze = 0;

        // Cursor State
        private Point cursor = new Point(4, 4); // Relative to Board: 0-8 for both X and Y
        private bool justSwapped = false; // Indicates if the last swap still has to be validated
        private int frameCounter = 0;
        /// <summary>
        /// While positive, ProcessFrame skips RunWorkflow and ProgressTimer, so game logic and the
        /// row timer pause while drawing and input go on.
        /// </summary>
        private int delayFrames = 0;

        // Animation Constants & State
        private const int IntroDuration = 20;
        private const int GameOverDuration = 10;
        /// <summary>
        /// Shared by the bonus intro, clear, celebration and game-over steps; code entering those
        /// modes sets it to 0 first.
        /// </summary>
        private int animTimer = 0;
        /// <summary>
        /// Board coordinates of the marked cells in shuffled order; AnimateClear empties it one
        /// cell at a time.
        /// </summary>
        private List<Point> detonationQueue = new List<Point>();
        /// <summary>
        /// Filled by AddRow and drawn below the board until AnimateAddRow copies it into row 8;
        /// null outside the add-row animation.
        /// </summary>
        private AtakianMatchBox[]? newRowBuffer;

        // Particle System
        private class Particle
        {
            /// <summary>
            /// Position is in raster cells, velocity in cells per frame, and life drops by one per
            /// frame in UpdateParticles.
            /// </summary>
            public float x, y;
            public float vx, vy;
            public char symbol;
            public ConsoleColor color;
            public int life;
        }
        private List<Particle> particles = new List<Particle>();
        /// <summary>
        /// One Random serves gem types, queue shuffling and particle motion.
        /// </summary>
        private Random rng = new Random();
        #region init
        /// <summary>
        /// Must run before ProcessFrame: it stores the context and scene that later steps use,
        /// builds the raster and board, and starts at the bonus intro.
        /// </summary>
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            // Outside the selector, the rationale is taken from the game (SB) and set to the
            // world context. Inside the selector the caller's context is kept.
            if (!MP_BonusSelector.inSelector)
            {
                ocx.ctx_Rationale = SB.Rationale;
                ocx.ctx_Rationale.State.Context = StepBack.WorldEmulator.GameContext.WORLD;
            }

            // Initialize Board
            board = new AtakianMatchBox[BoardHeight, BoardWidth];
            // Each cell object is created once here with its home; later code changes its Type and
            // visual position, and AnimateAddRow moves objects between rows and shifts their Y.
            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    int visualX = BoardOffsetX + x * GemWidth;
                    int visualY = BoardOffsetY + y * GemHeight;
                    board[y, x] = new AtakianMatchBox { Type = 0, X = visualX, Y = visualY, VisualX = visualX, VisualY = visualY };
                }
            }

            // PrepareBoard raises currentLevel from 0 to 1 and sets mode 14, which the assignment
            // below replaces so the bonus intro (mode 20) plays first.
            PrepareBoard();

            // Start Intro
            MusicLogic.StopMusic();
            mode = IntroDuration;
            animTimer = 0;
        }

        /// <summary>
        /// Music cycles every five levels: level 1 uses section 1, while levels 5 and 10 both fall
        /// to section 0.
        /// </summary>
        private void PlayAmbience()
        {
            int section = currentLevel % 5;
            string midi = section switch
            {
                1 => "DN_Zing.mid",
                2 => "RS_Fortitude.mid",
                3 => "DN_Commit.mid",
                4 => "RS_Reflection.mid",
                0 => "RS_Theater.mid",
                _ => "RS_Theater.mid"
            };
            MidiLogic.PlayMidi(midi);
        }
        #endregion
        #region game
        // --- Core Logic ---
        private int CalcFib(int gen)
        {
            // Gen 0 gives 1, gen 1 gives 2, gen 2 gives 3 and gen 3 gives 5; a negative gen skips
            // the loop and returns 1.
            int a = 1;
            int b = 1;

            for (int i = 0; i < gen; i++)
            {
                int temp = a;
                a = a + b;
                b = temp;
            }

            return a;
        }
        #endregion
        /// <summary>
        /// Starts a level: raises currentLevel, resets score and combo, sets the target, and
        /// refills the board, which then drops in from above in mode 14.
        /// </summary>
        private void PrepareBoard()
        {
            currentLevel++;
            currentScore = 0;
            combo = 0;
            // Level 1: 140 + 420 * 0.42 + 2 * (CalcFib(0) - 2) = 140 + 176.4 - 2 = 314.4, rounded
            // up to 315; level 2 gives 492.8, rounded up to 493.
            nextLevelAt = (int)Math.Ceiling(140 + (420 * (currentLevel * 0.42)) + (2 * (CalcFib(currentLevel - 1) - 2)));
            // From level 2 on, the row timer loses 15 frames of progress; it can drop below zero,
            // and the timer bar then shows empty.
            if (currentLevel > 1) nextLineCounter -= 15;
            beforePlayerInteraction = true;

            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    AtakianMatchBox b = board[y, x];
                    b.VisualX = b.X;
                    // Each cell starts 50 rows above its home, plus 5 per row and 2 per column, so
                    // cells arrive staggered: cell (0,0) drops 50 rows and cell (8,8) drops 106,
                    // which takes 36 frames at 3 per frame.
                    b.VisualY = b.Y - 50 - (y * 5) - (x * 2);

                    // Rows 0 to 4 start empty and rows 5 to 8 get types 1 to 7, since Next
                    // excludes its upper bound; runs already present are cleared by the first
                    // logic check at the reduced score.
                    if (y < 5)
                    {
                        b.Type = 0; // Empty
                    }
                    else
                    {
                        b.Type = rng.Next(1, 8); // 1-7
                    }
                }
            }
            PlayAmbience();
            mode = 14;
            slowRefresh = true;
            delayFrames = 0; // Reset delay on new level
            particles.Clear(); // Clear any lingering particles
        }

        // --- Refresh Method ---
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // During a delay only particles, drawing and input run; mode-driven logic and the row
            // timer stand still.
            if (delayFrames > 0)
            {
                delayFrames--;
                UpdateParticles();
                Draw();
                SendKey(scene);
                return WorkLayer.GetRaster();
            }

            // Logic may change mode before ProgressTimer checks it, and Draw shows the state after
            // both; SendKey runs last, so a key acts on this frame's mode and its effect is drawn
            // next frame.
            RunWorkflow();
            ProgressTimer();
            UpdateParticles();

            Draw();
            SendKey(scene);

            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Only modes 2, 3 and 4 tick the timer, and AddRow is called only from here, so rows are
        /// pushed only while the board is idle or the player is choosing.
        /// </summary>
        private void ProgressTimer()
        {

            // Timer runs in Logic Check (2), Selection (3) and Swap Partner (4)
            if (mode != 2 && mode != 3 && mode != 4) return;

            // Check for freeze: a frozen timer does not fill
            if (nextLineFreeze > 0)
            {
                // A freeze frame is spent in place of a timer frame; clearing 3 runs at once adds
                // 105 of them.
                nextLineFreeze--;
            }
            else
            {
                nextLineCounter++;
            }

            // On reaching the threshold the counter restarts at 0, and AddRow either starts the
            // push or ends the game.
            if (nextLineCounter >= NextLineAt)
            {
                nextLineCounter = 0; // "resets to 0, is filled with a random line"
                AddRow();
            }
        }

        /// <summary>
        /// Row 0 is the overflow check: if any of its cells holds a gem, the game ends instead of
        /// pushing a row.
        /// </summary>
        private void AddRow()
        {
            // 1. Check if Top Row (Row 0) has any blocks = Game Over
            for (int x = 0; x < BoardWidth; x++)
            {
                if (board[0, x].Type != 0)
                {
                    // Game Over Trigger
                    mode = 9; // Game Over Animation
                    SfxLogic.FireSfx("LoudBang");
                    FinishGame();
                    return;
                }
            }

            // 2. Prepare new row (Row 9 equivalent, just below visible board row 8)
            newRowBuffer = new AtakianMatchBox[BoardWidth];
            for (int x = 0; x < BoardWidth; x++)
            {
                int visX = BoardOffsetX + (x * GemWidth);
                // The new row takes row 8's home (row 27) but starts 3 rows lower, at row 30, and
                // rises into place while the board rises one row.
                int visY = (BoardOffsetY + (8 * GemHeight)) + 3; // Baseline for new row

                newRowBuffer[x] = new AtakianMatchBox
                {
                    Type = rng.Next(1, 8),
                    X = visX,
                    Y = visY - 3, // Target Y is one row higher
                    VisualX = visX,
                    VisualY = visY
                };
            }

            // 3. Start Animation Mode
            SfxLogic.FireSfx("VRUN_Teleport");
            if (cursor.Y > 0) cursor.Y--; // Shift cursor up with board
            mode = 15; // Add Row Mode
            // Clears caused by the pushed row count as pre-interaction until the board settles
            // into selection again.
            beforePlayerInteraction = true;
        }

        /// <summary>
        /// Moves every board cell up one raster row per frame toward three rows above its home, and
        /// the new row toward its home; a push moves for 3 frames and finishes on the fourth, when
        /// nothing moved.
        /// </summary>
        private void AnimateAddRow()
        {
            float speed = 1.0f;
            bool somethingMoved = false;

            // 1. Move Board Visuals UP
            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    var b = board[y, x];
                    float targetY = b.Y - 3;
                    if (b.VisualY > targetY)
                    {
                        b.VisualY -= speed;
                        if (b.VisualY < targetY) b.VisualY = targetY;
                        somethingMoved = true;
                    }
                }
            }

            // 2. Move New Row UP
            if (newRowBuffer != null)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    var b = newRowBuffer[x];
                    float visiblePosition = b.Y;
                    if (b.VisualY > visiblePosition)
                    {
                        b.VisualY -= speed;
                        if (b.VisualY < visiblePosition) b.VisualY = visiblePosition;
                        somethingMoved = true;
                    }
                }
            }

            // 3. Finish Animation
            if (!somethingMoved)
            {
                // Shift Data Up
                for (int y = 0; y < BoardHeight - 1; y++)
                {
                    for (int x = 0; x < BoardWidth; x++)
                    {
                        // Cell objects move up one array row and their home Y drops by 3 to match;
                        // the old row 0 objects, empty by AddRow's check, are dropped.
                        board[y, x] = board[y + 1, x];
                        board[y, x].Y -= 3;
                        board[y, x].VisualY = board[y, x].Y;
                    }
                }
                // Add New Row to Bottom
                for (int x = 0; x < BoardWidth; x++)
                {
                    // Buffer cells already carry row 8's home, so they need no adjustment.
                    board[8, x] = newRowBuffer![x];
                }

                newRowBuffer = null;
                mode = 2; // Return to Check Mode
            }
        }

        private void UpdateParticles()
        {
            // Walking backwards lets RemoveAt drop a particle without skipping the next one.
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                var p = particles[i];
                p.x += p.vx;
                p.y += p.vy;
                p.life--;

                // A particle dies when its life runs out or it leaves the 85 by 35 box.
                if (p.life <= 0 || p.x < 0 || p.x >= boxSizeX || p.y < 0 || p.y >= boxSizeY)
                {
                    particles.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs one step of the state machine chosen by mode, and each animation branch returns
        /// after its step. Modes 3 and 4 have no branch here; they wait for SendKey.
        /// </summary>
        private void RunWorkflow()
        {
            if (mode == IntroDuration)
            {
                AnimateBonusIntro();
                return;
            }

            if (mode == 9) // Game Over Animation
            {
                AnimateGameOver();
                return;
            }

            // GameOverDuration is 10, the swap animation mode.
            if (mode == GameOverDuration) // Animating Swap
            {
                AnimateSwap();
                return;
            }

            if (mode == 11) // Clear Animation (Sequential)
            {
                AnimateClear();
                return;
            }

            if (mode == 12) // Gravity Animation
            {
                AnimateGravity();
                ColorGrid.ColorizeRegion(0, 0, 119, 1, System.ConsoleColor.Black, System.ConsoleColor.White, null, null);
                return;
            }

            if (mode == 13) // Celebration Animation
            {
                AnimateCelebration();
                return;
            }

            if (mode == 14) // Intro Animation
            {
                AnimateIntro();
                ColorGrid.ColorizeRegion(0, 0, 119, 1, System.ConsoleColor.Black, System.ConsoleColor.White, null, null);
                return;
            }

            if (mode == 15) // Add Row Animation
            {
                AnimateAddRow();
                return;
            }

            // The settle check is re-entered after clear, gravity, swap, intro and add-row
            // animations, and hands control to the player only once no runs remain and nothing
            // falls.
            if (mode == 2) // Logic Check
            {
                ColorGrid.ColorizeRegion(0, 0, 119, 1, System.ConsoleColor.Black, System.ConsoleColor.White, null, null);
                // 1. Find Matches
                FindAndMark();

                // Marked runs start the clear animation and add 35 freeze frames per run, for
                // example 70 for two runs.
                if (markedForDeletion > 0)
                {
                    // Found Matches -> Start Clear Animation
                    justSwapped = false;
                    mode = 11; // Clear Animation
                    animTimer = 0;

                    // Freeze logic
                    nextLineFreeze += markedForDeletion * 35;
                }
                else
                {
                    // No Matches
                    if (justSwapped)
                    {
                        // Undo the swap data and set visuals for the swap back animation
                        Swap(lastSwapX1, lastSwapY1, lastSwapX2, lastSwapY2);

                        // Types are swapped back, and each box's visual position is set to the
                        // other box's home, before entering the swap animation mode.
                        var b1 = board[lastSwapY1, lastSwapX1];
                        var b2 = board[lastSwapY2, lastSwapX2];

                        float tempX = b1.X;
                        float tempY = b1.Y;

                        b1.VisualX = b2.X;
                        b1.VisualY = b2.Y;

                        b2.VisualX = tempX;
                        b2.VisualY = tempY;

                        justSwapped = false; // Consumed
                        mode = GameOverDuration;
                        SfxLogic.FireSfx("Menu_Back");
                        return;
                    }

                    // No Matches and Not Just Swapped -> Apply Gravity (Settling)
                    if (freeRow > 0)
                    {
                        // ApplyFreeRow zeroes freeRow, and the three delay frames pause logic
                        // before the next check.
                        ApplyFreeRow();
                        delayFrames = 3;
                    }
                    else
                    {
                        // If anything fell, ApplyGravity has set mode 12, and this check runs
                        // again after the fall.
                        ApplyGravity();
                        // If Gravity started animation, return to let it animate
                        if (mode == 12) return;

                        // Only check after full settle
                        CheckCombo();
                        // Only a settled board gets here: combo is paid, the player gets control,
                        // and the level check may replace mode 3 with celebration mode 13.
                        mode = 3; // Back to Selection
                        if (beforePlayerInteraction) beforePlayerInteraction = false;

                        // Check Next Level
                        if (CheckNextLevel())
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets mode 9 and restarts animTimer so AnimateGameOver counts from 0.
        /// </summary>
        private void FinishGame()
        {
            mode = 9; // Trigger Game Over Animation
            animTimer = 0;
        }

        /// <summary>
        /// Since scores are capped at nextLevelAt, this fires exactly when the target is reached,
        /// adding 5 to payoff before the celebration.
        /// </summary>
        private bool CheckNextLevel()
        {
            if (currentScore >= nextLevelAt)
            {
                // Level Complete!
                StepBack.Rendering.Sound.SfxLogic.FireSfx("VRUN_HealthGet");
                payoff += 5;
                mode = 13; // Start Celebration Mode
                animTimer = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Run-length scan of each row and then each column; each run of 3 or more equal non-empty
        /// types is marked through MarkCombo. markedForDeletion ends as a count of runs, not cells,
        /// so a cell in both a row run and a column run is marked once but counted in two runs.
        /// </summary>
        private void FindAndMark()
        {
            freeRow = 0;
            markedForDeletion = 0;

            // Clear previous marks
            foreach (var slot in board)
                slot.IsMarked = false;

            // Horizontal
            for (int y = 0; y < BoardHeight; y++)
            {
                // lastType starts at -1, a value no cell here holds, so the first cell starts a
                // new run.
                int currentCount = 0;
                int lastType = -1;
                List<AtakianMatchBox> cluster = new List<AtakianMatchBox>();

                for (int x = 0; x < BoardWidth; x++)
                {
                    var box = board[y, x];

                    if (box.Type == lastType)
                    {
                        currentCount++;
                        cluster.Add(box);
                    }
                    else
                    {
                        // A run is judged when a different type breaks it, and runs of empty cells
                        // are excluded. For example, row types 3,3,3,3,0 close a run of 4 at x =
                        // 4, marking four cells and adding 1 to freeRow.
                        if (currentCount > 2 && lastType != 0) MarkCombo(cluster, currentCount);

                        currentCount = 1;
                        lastType = box.Type;
                        cluster.Clear();
                        cluster.Add(box);
                    }
                }
                // Runs that reach the last column are closed after the loop.
                if (currentCount > 2 && lastType != 0) MarkCombo(cluster, currentCount);
            }

            // Vertical
            for (int x = 0; x < BoardWidth; x++)
            {
                int currentCount = 0;
                int lastType = -1;
                List<AtakianMatchBox> cluster = new List<AtakianMatchBox>();

                for (int y = 0; y < BoardHeight; y++)
                {
                    var box = board[y, x];

                    if (box.Type == lastType)
                    {
                        currentCount++;
                        cluster.Add(box);
                    }
                    else
                    {
                        if (currentCount > 2 && lastType != 0) MarkCombo(cluster, currentCount);

                        currentCount = 1;
                        lastType = box.Type;
                        cluster.Clear();
                        cluster.Add(box);
                    }
                }
                // Runs that reach the bottom row are closed after the loop.
                if (currentCount > 2 && lastType != 0) MarkCombo(cluster, currentCount);
            }

            // Freerow bonus (Only if it's a combo, not a single match)
            if (markedForDeletion > 1) freeRow += (markedForDeletion - 1);
        }

        /// <summary>
        /// count is the run length: 3 adds nothing to freeRow, 4 adds 1, and 5 or more adds 2.
        /// </summary>
        private void MarkCombo(List<AtakianMatchBox> boxes, int count)
        {
            markedForDeletion++;
            if (count == 4) freeRow++;
            else if (count > 4) freeRow += 2;

            foreach (var b in boxes) b.IsMarked = true;
        }

        /// <summary>
        /// Scores the cells still flagged IsMarked after AnimateClear emptied them, so it must run
        /// before the next FindAndMark clears the flags; it also resets markedForDeletion.
        /// </summary>
        private void DestroyMarked()
        {
            int cleared = 0;

            double previousPayoff = payoff;

            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    var box = board[y, x];
                    if (box.IsMarked)
                    {
                        box.Type = 0;
                        box.IsMarked = false;
                        // Each cell adds 0.3 plus 0.03 per run, for example 0.33 per cell for a
                        // single run.
                        payoff += 0.3 + markedForDeletion * 0.03;
                        cleared++;

                        // Score logic: Constant Average (x0.69) regardless of level
                        double modifier = 0.69;
                        // Before interaction both the modifier and the points are divided by 2.42,
                        // about 5.86 times less in all.
                        if (beforePlayerInteraction) modifier /= 2.42;
                        // cleared grows with each cell, so later cells in the same clear are worth
                        // more. A single 3-cell run after interaction with freeRow 0 gives 4.761,
                        // 9.522 and 14.283, rounded up to 5 + 10 + 15 = 30.
                        double points = cleared * modifier * 6.9;

                        // Freerow multiplier
                        if (freeRow > 0) points *= (freeRow);

                        // Not-player logic
                        if (beforePlayerInteraction) points /= 2.42;

                        currentScore += (int)Math.Ceiling(points);

                        if (currentScore > nextLevelAt) currentScore = nextLevelAt;
                    }
                }
            }

            // Bonus for matches beyond the initial 3
            if (markedForDeletion > 1 && !beforePlayerInteraction)
            {
                // Several runs cleared after interaction add (runs - 1) * (runs + 1) to payoff and
                // 25 * level per extra run to score; two runs at level 1 add 3 and 25.
                payoff += (markedForDeletion - 1) * (markedForDeletion + 1);
                currentScore += (markedForDeletion - 1) * (25 * currentLevel);
            }

            markedForDeletion = 0;
            double payoffGain = payoff - previousPayoff;
            // This clear's payoff gain is boosted by level / 4.2, and the whole total is then
            // rounded up. Starting from 0, one 3-cell run at level 1 gains 0.99 plus 0.236, giving
            // 1.226, which rounds up to 2.
            payoff += payoffGain * (currentLevel / 4.2);
            payoff = Math.Ceiling(payoff);

            if (currentScore > nextLevelAt) currentScore = nextLevelAt;
        }

        /// <summary>
        /// Moves types down into the empty cell below, one row per pass, and repeats passes until
        /// nothing moves; the cells keep their homes, and only Type and VisualY travel.
        /// </summary>
        private void ApplyGravity()
        {
            // Gravity Down (Targeting Bottom)
            // Y=7 moves to Y=8, Y=6 to Y=7...
            bool changed = true;
            bool animationStarted = false;

            while (changed)
            {
                changed = false;

                // Scan from 7 down to 0
                for (int y = 7; y >= 0; y--)
                {
                    for (int x = 0; x < BoardWidth; x++)
                    {
                        AtakianMatchBox current = board[y, x];
                        AtakianMatchBox target = board[y + 1, x];

                        if (current.Type != 0 && target.Type == 0)
                        {
                            target.Type = current.Type;
                            // The falling gem keeps its old screen position. A gem in row 2
                            // (screen row 9) above two empty cells ends in row 4 (home 15) with
                            // VisualY 9, then falls 10.5, 12, 13.5, 15 over four frames.
                            target.VisualY = current.VisualY; // <<< Snap visual to match falling position
                            current.Type = 0;
                            current.VisualY = current.Y;      // <<< Ensure empty hole doesn't have lingering offsets
                            changed = true;
                            animationStarted = true;
                        }
                    }
                }
            }

            // Mode 12 is set only when something fell; otherwise the caller stays in mode 2.
            if (animationStarted) mode = 12; // Start Animation
        }

        private void ApplyFreeRow()
        {
            // Reset freeRow to 0 to prevent more gravity
            while (freeRow > 0)
            {
                freeRow--;
            }
        }

        /// <summary>
        /// A combo of c &gt;= 2 at level L adds (c - 1) * 25 * L to score and (c - 1) * (c + 1) to
        /// payoff; c = 3 at level 2 adds 100 points and 8 payoff.
        /// </summary>
        private void CheckCombo()
        {
            // Reward chained reactions
            if (combo > 1)
            {
                currentScore += (combo - 1) * (25 * currentLevel);
                payoff += (combo - 1) * (combo + 1);
                if (currentScore > nextLevelAt) currentScore = nextLevelAt;
            }
            combo = 0;
        }

        // --- Input Handling ---
        public override void SendKey(ScenePackage scene)
        {
            // The key is taken and cleared at once, so keys pressed outside modes 3 and 4 are
            // dropped rather than queued.
            if (scene.fn_input == null) return;

            ConsoleKey key = scene.fn_input.Value;
            scene.fn_input = null;

            // The cursor stays inside the 9 by 9 board, Enter picks the current cell, and
            // Backspace ends the session through CashOut.
            if (mode == 3) // Selection
            {
                if (key == ConsoleKey.UpArrow) { cursor.Y = Math.Max(0, cursor.Y - 1); SfxLogic.FireSfx("Menu_Move"); }
                else if (key == ConsoleKey.DownArrow) { cursor.Y = Math.Min(BoardHeight - 1, cursor.Y + 1); SfxLogic.FireSfx("Menu_Move"); }
                else if (key == ConsoleKey.LeftArrow) { cursor.X = Math.Max(0, cursor.X - 1); SfxLogic.FireSfx("Menu_Move"); }
                else if (key == ConsoleKey.RightArrow) { cursor.X = Math.Min(BoardWidth - 1, cursor.X + 1); SfxLogic.FireSfx("Menu_Move"); }
                else if (key == ConsoleKey.Enter)
                {
                    // Enter Swap Mode
                    mode = 4; // Pointing Swap Partner
                    SfxLogic.FireSfx("Menu_Select");
                }
                else if (key == ConsoleKey.Backspace)
                {
                    CashOut();
                }
            }
            else if (mode == 4) // Swapping
            {
                // Partners can only be horizontal neighbours; Up, Down and Backspace cancel, and
                // other keys leave the choice pending.
                int dx = cursor.X;
                int dy = cursor.Y;
                bool isMove = false;

                if (key == ConsoleKey.LeftArrow) { dx--; isMove = true; }
                else if (key == ConsoleKey.RightArrow) { dx++; isMove = true; }
                else if (key == ConsoleKey.UpArrow || key == ConsoleKey.DownArrow || key == ConsoleKey.Backspace)
                {
                    mode = 3; // Cancel
                    SfxLogic.FireSfx("Menu_Back");
                    return;
                }

                if (isMove)
                {
                    // A partner inside the board starts the swap animation, and swaps with empty
                    // cells are allowed; stepping past the left or right edge returns to
                    // selection.
                    if (dx >= 0 && dx < BoardWidth)
                    {
                        // Store Swap Info
                        lastSwapX1 = cursor.X;
                        lastSwapY1 = cursor.Y;
                        lastSwapX2 = dx;
                        lastSwapY2 = dy;

                        justSwapped = true;
                        mode = GameOverDuration; // Start Animation
                        animTimer = 0;
                        SfxLogic.FireSfx("Menu_Select");

                        cursor.X = dx;
                        cursor.Y = dy; // Move cursor to new location
                    }
                    else
                    {
                        mode = 3;
                        SfxLogic.FireSfx("Menu_Back");
                    }
                }
            }
        }

        /// <summary>
        /// Only types are exchanged; the cell objects and their homes stay in place.
        /// </summary>
        private void Swap(int x1, int y1, int x2, int y2)
        {
            int temp = board[y1, x1].Type;
            board[y1, x1].Type = board[y2, x2].Type;
            board[y2, x2].Type = temp;
        }

        // --- UI Rendering ---
        private void Draw()
        {
            // Redraws the whole raster each frame from current state, with characters going to
            // WorkLayer and colours going per cell to the scene.
            WorkLayer.ResetLayer();

            // During the bonus intro only the centred BONUS glyph is drawn; cells holding '¶' get
            // no character but are still coloured.
            if (mode == IntroDuration)
            {
                var headerGlyph = new Glyph("BONUS");

                int startX = (boxSizeX - headerGlyph.size.Width) / 2;
                int startY = (boxSizeY - headerGlyph.size.Height) / 2;

                for (int y = 0; y < headerGlyph.size.Height; y++)
                {
                    for (int x = 0; x < headerGlyph.size.Width; x++)
                    {
                        char c = headerGlyph.charArrays[y][x];
                        if (c != '¶')
                        {
                            WorkLayer.WriteChar(c, startX + x, startY + y);
                        }
                        scene.ColorizeRegion(startX + x, startY + y, 1, 1, ConsoleColor.Black, ConsoleColor.White);
                    }
                }
                return;
            }

            // HUD

            DrawBox(6, 6, 22, 11, (int)ConsoleColor.Black, (int)ConsoleColor.White);

            // HUD - Background
            PrintText(8, 8, "░░░░░░░░░░░░░░░░░░", 15, 0);
            PrintText(8, 9, $"Level: {currentLevel}", 15, 0);
            PrintText(8, 11, "░░░░░░░░░░░░░░░░░░", 15, 0);

            // Timer Fill
            int barWidth = 17;
            // Both bars are 17 cells over an 18-cell background. With 92 of 185 frames filled, 17
            // * 0.497 = 8.45, truncated to 8 cells; negative timer progress is clamped to an empty
            // bar.
            double percent = (double)nextLineCounter / (NextLineAt == 0 ? 1 : NextLineAt);
            int fill = (int)(barWidth * percent);
            if (fill > barWidth) fill = barWidth;
            if (fill < 0) fill = 0;
            string bar = new string('▓', fill);
            PrintText(8, 8, bar, 15, 0);

            // Score Fill
            percent = (double)currentScore / (nextLevelAt == 0 ? 1 : nextLevelAt);
            fill = (int)(barWidth * percent);
            if (fill > barWidth) fill = barWidth;
            string scoreBar = new string('▓', fill);
            PrintText(8, 11, scoreBar, 15, 0);

            PrintText(8, 12, $"Score: {currentScore}/{nextLevelAt}", 15, 0);

            // Shows payoff * 6.942 truncated, the same figure CashOut and AnimateGameOver floor
            // and add to the spoils.
            PrintText(8, 14, $"Payout: +{(int)(payoff * payoffScale)}♦", 15, 0);

            // Draw Board
            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    var box = board[y, x];

                    // Visual Color based on type
                    int gemColor = GetColorForType(box.Type);

                    bool highlighted = false;
                    // The cursor cell gets a double border while the player is selecting or
                    // choosing a partner.
                    if (mode == 3 && cursor.X == x && cursor.Y == y) highlighted = true; // Selection
                    if (mode == 4 && cursor.X == x && cursor.Y == y) highlighted = true; // Swapping

                    // Highlight all blocks during the celebration
                    if (mode == 13 && box.Type != 0) highlighted = true;

                    // FLICKER: Marked blocks turn White during Clear Animation (Mode 11) for first 4 ticks
                    if (box.IsMarked && mode == 11 && animTimer < 4)
                    {
                        // Draw runs after AnimateClear has advanced the timer, so the flicker
                        // covers the entering frame (timer 0) and timers 1 to 3.
                        gemColor = (int)ConsoleColor.White;
                    }

                    // Gems are drawn at their animated position, truncated to whole cells.
                    DrawGem((int)box.VisualX, (int)box.VisualY, gemColor, box.Type, highlighted);
                }
            }

            // Draw New Row Buffer
            if (newRowBuffer != null)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    var b = newRowBuffer[x];
                    int col = GetColorForType(b.Type);
                    DrawGem((int)b.VisualX, (int)b.VisualY, col, b.Type, false);
                }
            }

            // Draw Particles
            foreach (var p in particles)
            {
                // Particles skip raster row 0, as the gem drawing does.
                if (p.x >= 0 && p.x < boxSizeX && p.y >= 1 && p.y < boxSizeY)
                {
                    WorkLayer.WriteChar(p.symbol, (int)p.x, (int)p.y);
                    scene.ColorizeRegion((int)p.x, (int)p.y, 1, 1, ConsoleColor.Black, p.color);
                }
            }

            if (mode == 9) // Game Over Animation
            {
                string text = "GAME OVER";
                int gx = (boxSizeX - text.Length) / 2;
                int gy = boxSizeY / 2;

                DrawBox(gx - 2, gy - 2, text.Length + 4, 5, (int)ConsoleColor.Black, (int)ConsoleColor.White);
                PrintText(gx, gy, text, 15, 0);
                return;
            }
        }

        /// <summary>
        /// fg and bg are ConsoleColor values passed as ints; 15 is White and 0 is Black.
        /// </summary>
        private void PrintText(int x, int y, string text, int fg, int bg)
        {
            WorkLayer.WriteText(text, x, y);
            scene.ColorizeRegion(x, y, text.Length, 1, (ConsoleColor)bg, (ConsoleColor)fg);
        }

        /// <summary>
        /// Fills a w by h area with coloured spaces, then writes a double-line frame over its
        /// edges.
        /// </summary>
        private void DrawBox(int x, int y, int w, int h, int bg, int fg)
        {
            // Fill
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    WorkLayer.WriteChar(' ', x + i, y + j);
                    scene.ColorizeRegion(x + i, y + j, 1, 1, (ConsoleColor)bg, (ConsoleColor)fg);
                }
            }

            // Border
            WorkLayer.WriteChar('╔', x, y);
            WorkLayer.WriteChar('╗', x + w - 1, y);
            WorkLayer.WriteChar('╚', x, y + h - 1);
            WorkLayer.WriteChar('╝', x + w - 1, y + h - 1);

            for (int i = 1; i < w - 1; i++)
            {
                WorkLayer.WriteChar('═', x + i, y);
                WorkLayer.WriteChar('═', x + i, y + h - 1);
            }
            for (int j = 1; j < h - 1; j++)
            {
                WorkLayer.WriteChar('║', x, y + j);
                WorkLayer.WriteChar('║', x + w - 1, y + j);
            }
        }

        /// <summary>
        /// Draws one cell's 5 by 3 block at raster (x, y), writing characters and then colouring
        /// each position. Rows at or above raster row 0 are skipped, so gems falling in from
        /// negative positions show only their visible rows.
        /// </summary>
        private void DrawGem(int x, int y, int gemColor, int type, bool highlighted)
        {
            // Highlight: double border
            // Normal: single border
            char bTL = highlighted ? '╔' : '┌';
            char bH = highlighted ? '═' : '─';
            char bTR = highlighted ? '╗' : '┐';
            char bV = highlighted ? '║' : '│';
            char bBL = highlighted ? '╚' : '└';
            char bBR = highlighted ? '╝' : '┘';

            if (type == 0) // Empty Slot
            {
                if (highlighted)
                {
                    // 5x3 area

                    // Top Row
                    if (y > 0)
                    {
                        WorkLayer.WriteChar(bTL, x, y);
                        WorkLayer.WriteChar(bH, x + 1, y);
                        WorkLayer.WriteChar(bH, x + 2, y);
                        WorkLayer.WriteChar(bH, x + 3, y);
                        WorkLayer.WriteChar(bTR, x + 4, y);
                    }
                    // Mid Row
                    if (y + 1 > 0)
                    {
                        WorkLayer.WriteChar(bV, x, y + 1);
                        WorkLayer.WriteChar(' ', x + 1, y + 1);
                        WorkLayer.WriteChar(' ', x + 2, y + 1);
                        WorkLayer.WriteChar(' ', x + 3, y + 1);
                        WorkLayer.WriteChar(bV, x + 4, y + 1);
                    }
                    // Bot Row
                    if (y + 2 > 0)
                    {
                        WorkLayer.WriteChar(bBL, x, y + 2);
                        WorkLayer.WriteChar(bH, x + 1, y + 2);
                        WorkLayer.WriteChar(bH, x + 2, y + 2);
                        WorkLayer.WriteChar(bH, x + 3, y + 2);
                        WorkLayer.WriteChar(bBR, x + 4, y + 2);
                    }

                    // Colors: White border, invisible inside
                    for (int ix = 0; ix < GemWidth; ix++)
                    {
                        for (int iy = 0; iy < GemHeight; iy++)
                        {
                            if (y + iy <= 0) continue;

                            // Border Logic for Empty Highlight:
                            bool isBorder = (ix == 0 || ix == 4 || iy == 0 || iy == 2);

                            if (isBorder)
                                scene.ColorizeRegion(x + ix, y + iy, 1, 1, ConsoleColor.Black, ConsoleColor.White);
                            else
                                scene.ColorizeRegion(x + ix, y + iy, 1, 1, ConsoleColor.Black, ConsoleColor.Black);
                        }
                    }
                }
                else
                {
                    // Empty Unhighlighted = Invisible (Black on Black)
                    for (int ix = 0; ix < GemWidth; ix++)
                    {
                        for (int iy = 0; iy < GemHeight; iy++)
                        {
                            if (y + iy <= 0) continue;
                            // Invisible
                            scene.ColorizeRegion(x + ix, y + iy, 1, 1, ConsoleColor.Black, ConsoleColor.Black);
                        }
                    }
                }
                return;
            }

            char symbol = ' ';
            switch (type)
            {
                case 1: symbol = '☺'; break;
                case 2: symbol = '☻'; break;
                case 3: symbol = '♥'; break;
                case 4: symbol = '♦'; break;
                case 5: symbol = '♣'; break;
                case 6: symbol = '♠'; break;
                case 7: symbol = '○'; break;
            } // Type 0 handled above

            // Draw 5x3

            // TOP
            if (y > 0)
            {
                WorkLayer.WriteChar(bTL, x + 0, y + 0);
                WorkLayer.WriteChar(bH, x + 1, y + 0);
                WorkLayer.WriteChar(bH, x + 2, y + 0);
                WorkLayer.WriteChar(bH, x + 3, y + 0);
                WorkLayer.WriteChar(bTR, x + 4, y + 0);
            }

            // MIDDLE (with glyph)
            if (y + 1 > 0)
            {
                WorkLayer.WriteChar(bV, x + 0, y + 1);
                WorkLayer.WriteChar(' ', x + 1, y + 1);
                WorkLayer.WriteChar(symbol, x + 2, y + 1);
                WorkLayer.WriteChar(' ', x + 3, y + 1);
                WorkLayer.WriteChar(bV, x + 4, y + 1);
            }

            // BOT
            if (y + 2 > 0)
            {
                WorkLayer.WriteChar(bBL, x + 0, y + 2);
                WorkLayer.WriteChar(bH, x + 1, y + 2);
                WorkLayer.WriteChar(bH, x + 2, y + 2);
                WorkLayer.WriteChar(bH, x + 3, y + 2);
                WorkLayer.WriteChar(bBR, x + 4, y + 2);
            }

            // Set Colors
            int bgCol = highlighted ? (int)ConsoleColor.White : (int)ConsoleColor.Black;
            int borderCol = (int)ConsoleColor.White;

            for (int ix = 0; ix < GemWidth; ix++)
            {
                for (int iy = 0; iy < GemHeight; iy++)
                {
                    if (y + iy <= 0) continue;

                    // Border vs Fill
                    int fg = bgCol;

                    int bg = 0; // Default Black
                    if (iy == 1 && ix >= 1 && ix <= 3) bg = gemColor; // Glyph Fill

                    // Glyph is always drawn in White
                    if (iy == 1 && ix == 2) fg = borderCol;

                    scene.ColorizeRegion(x + ix, y + iy, 1, 1, (ConsoleColor)bg, (ConsoleColor)fg);
                }
            }
        }

        /// <summary>
        /// Types 1 to 7 map to fill colours; type 0 and any other value give Black, and
        /// SpawnExplosion uses the same mapping for particles.
        /// </summary>
        private int GetColorForType(int type)
        {
            switch (type)
            {
                case 1: return (int)ConsoleColor.DarkBlue;
                case 2: return (int)ConsoleColor.DarkGreen;
                case 3: return (int)ConsoleColor.DarkCyan;
                case 4: return (int)ConsoleColor.DarkRed;
                case 5: return (int)ConsoleColor.DarkMagenta;
                case 6: return (int)ConsoleColor.DarkYellow;
                case 7: return (int)ConsoleColor.Gray;
                default: return (int)ConsoleColor.Black;
            }
        }


        // --- Animations ---
        private void AnimateSwap()
        {
            // The two cells are looked up each frame and slide toward each other's homes at 3
            // columns per frame; a 5-column swap moves 3 then 2 and finishes on the second frame.
            var b1 = board[lastSwapY1, lastSwapX1];
            var b2 = board[lastSwapY2, lastSwapX2];

            float targetX1 = b2.X; // b1 moves to b2 home
            float targetY1 = b2.Y;

            float targetX2 = b1.X; // b2 moves to b1 home
            float targetY2 = b1.Y;

            float speed = 3.0f;

            MoveTowards(b1, targetX1, targetY1, speed);
            MoveTowards(b2, targetX2, targetY2, speed);

            if (HasReached(b1, targetX1, targetY1) && HasReached(b2, targetX2, targetY2))
            {
                // Snap to exact
                b1.VisualX = targetX1; b1.VisualY = targetY1;
                b2.VisualX = targetX2; b2.VisualY = targetY2;

                // Perform LOGICAL Swap (Swap Types)
                Swap(lastSwapX1, lastSwapY1, lastSwapX2, lastSwapY2);

                // Reset Visual Offsets (So block renders at its new home)
                board[lastSwapY1, lastSwapX1].VisualX = board[lastSwapY1, lastSwapX1].X;
                board[lastSwapY1, lastSwapX1].VisualY = board[lastSwapY1, lastSwapX1].Y;

                // With types exchanged and both visuals back at their homes, each gem appears
                // where it was carried.
                board[lastSwapY2, lastSwapX2].VisualX = board[lastSwapY2, lastSwapX2].X;
                board[lastSwapY2, lastSwapX2].VisualY = board[lastSwapY2, lastSwapX2].Y;

                // Logic Check
                if (justSwapped)
                {
                    // Both outcomes clear justSwapped and return to mode 2, which scans the board
                    // again.
                    FindAndMark();
                    if (markedForDeletion > 0)
                    {
                        justSwapped = false; // Valid Swap!
                        mode = 2; // Check Logic immediately
                    }
                    else
                    {
                        // Invalid Swap
                        justSwapped = false;
                        mode = 2;
                    }
                }
                else
                {
                    // Swapped back complete
                    mode = 2;
                }
            }
        }

        /// <summary>
        /// Each axis steps by at most speed and is clamped at the target, so it never overshoots.
        /// </summary>
        private void MoveTowards(AtakianMatchBox b, float tx, float ty, float speed)
        {
            if (b.VisualX < tx) b.VisualX = Math.Min(tx, b.VisualX + speed);
            else if (b.VisualX > tx) b.VisualX = Math.Max(tx, b.VisualX - speed);

            if (b.VisualY < ty) b.VisualY = Math.Min(ty, b.VisualY + speed);
            else if (b.VisualY > ty) b.VisualY = Math.Max(ty, b.VisualY - speed);
        }

        /// <summary>
        /// The 0.1 tolerance absorbs float rounding; MoveTowards lands exactly on the target.
        /// </summary>
        private bool HasReached(AtakianMatchBox b, float tx, float ty)
        {
            return Math.Abs(b.VisualX - tx) < 0.1f && Math.Abs(b.VisualY - ty) < 0.1f;
        }

        /// <summary>
        /// The first tick queues every marked cell in random order. From tick 6 on, one cell is
        /// emptied with an explosion on each even tick, and the clear finishes on the tick the
        /// queue empties; three cells go at ticks 6, 8 and 10.
        /// </summary>
        private void AnimateClear()
        {
            // Draw() flickers marked blocks while animTimer < 4.
            // Removal starts after the delay below.

            if (animTimer == 0)
            {
                detonationQueue.Clear();
                for (int y = 0; y < BoardHeight; y++)
                    for (int x = 0; x < BoardWidth; x++)
                        if (board[y, x].IsMarked)
                            detonationQueue.Add(new Point(x, y));

                // Ordering by a fresh random key per element shuffles the queue.
                detonationQueue = detonationQueue.OrderBy(a => rng.Next()).ToList();
            }

            animTimer++;

            // Ticks 1 to 5 leave time for the flicker in Draw before removals begin.
            if (animTimer > 5)
            {
                // Remove one block every 2 ticks
                if (animTimer % 2 == 0 && detonationQueue.Count > 0)
                {
                    var p = detonationQueue[0];
                    detonationQueue.RemoveAt(0);

                    var box = board[p.Y, p.X];
                    SpawnExplosion(box.X + 2, box.Y + 1, box.Type);
                    // IsMarked stays set so DestroyMarked can still score the cell.
                    box.Type = 0; // Remove
                    StepBack.Rendering.Sound.SfxLogic.FireSfx("VRUN_BreakBlock");
                }

                if (detonationQueue.Count == 0)
                {
                    FinishClear();
                }
            }
        }

        /// <summary>
        /// Counts the clear toward combo only after player interaction, scores it, then re-enters
        /// mode 2 and lets gravity switch to mode 12 if anything must fall.
        /// </summary>
        private void FinishClear()
        {
            if (!beforePlayerInteraction) combo++;


            // Calc Points & Clear Logic
            DestroyMarked();

            mode = 2; // Loop Logic
            ApplyGravity(); // This kicks off Gravity Anim (Mode 12)
        }

        /// <summary>
        /// Emits 8 '*' particles in the type's colour, each living 10 to 16 frames, or 20 to 32
        /// with lifeMultiplier 2.
        /// </summary>
        private void SpawnExplosion(int x, int y, int type, float lifeMultiplier = 1f)
        {
            ConsoleColor col = (ConsoleColor)GetColorForType(type);
            for (int i = 0; i < 8; i++)
            {
                particles.Add(new Particle
                {
                    x = x,
                    y = y,
                    vx = (float)(rng.NextDouble() - 0.5) * 3.0f, // -1.5 to 1.5
                    vy = (float)(rng.NextDouble() - 0.5) * 3.0f, // -1.5 to 1.5
                    symbol = '*',
                    color = col,
                    life = (int)((GameOverDuration + rng.Next(7)) * lifeMultiplier)
                });
            }
        }

        /// <summary>
        /// On tick 6 every remaining gem explodes with doubled particle life and is emptied; from
        /// tick 7 it waits until every particle has expired, then PrepareBoard starts the next
        /// level.
        /// </summary>
        private void AnimateCelebration()
        {
            animTimer++;

            if (animTimer == 6)
            {
                for (int y = 0; y < BoardHeight; y++)
                {
                    for (int x = 0; x < BoardWidth; x++)
                    {
                        var box = board[y, x];
                        if (box.Type != 0)
                        {
                            SpawnExplosion(box.X + 2, box.Y + 1, box.Type, 2.0f);
                            box.Type = 0;
                        }
                    }
                }
                StepBack.Rendering.Sound.SfxLogic.FireSfx("LoudBang");
            }

            if (animTimer > 6)
            {
                if (particles.Count == 0)
                {
                    // Wait for particles to die down
                    PrepareBoard();
                }
            }
        }

        /// <summary>
        /// Drops every cell 3 rows per frame toward its home; on the first frame with no movement
        /// it blanks row 0's colours and starts play with a logic check.
        /// </summary>
        private void AnimateIntro()
        {
            bool move = false;
            float speed = 3.0f;

            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    var b = board[y, x];
                    if (b.VisualY < b.Y)
                    {
                        b.VisualY += speed;
                        if (b.VisualY > b.Y) b.VisualY = b.Y;
                        move = true;
                    }
                }
            }

            if (!move)
            {
                scene.ColorizeRegion(0,0,boxSizeX, 1, ConsoleColor.Black, ConsoleColor.Black);
                mode = 2; // Start Game
            }
        }


        /// <summary>
        /// Falls at 1.5 rows per frame, half the intro speed; ApplyGravity leaves visuals only
        /// above their homes, so cells move only downward here.
        /// </summary>
        private void AnimateGravity()
        {
            bool moved = false;
            float speed = 1.5f;

            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    var b = board[y, x];
                    if (b.VisualY < b.Y)
                    {
                        b.VisualY += speed;
                        if (b.VisualY > b.Y) b.VisualY = b.Y;
                        moved = true;
                    }
                }
            }

            if (!moved)
            {
                mode = 2; // Check Logic Again
            }
        }

        /// <summary>
        /// The first call sets the world context, the animated background and the bonus sound; when
        /// animTimer passes 20, on the 21st call, it resets the timer and hands over to the drop-in
        /// (mode 14).
        /// </summary>
        private void AnimateBonusIntro()
        {
            if (animTimer == 0)
            {
                ocx.ctx_Rationale.State.Context = GameContext.WORLD;
                ActionFactory.SetAnimatedBackground(new ScenePackage
                {
                    Raster = Game.GameEngine.Background_SubRaster,
                    Name = "BG_JsPort_FIELD_TrailingBullets",
                    ctx_rationale = ocx.ctx_Rationale
                });
                SfxLogic.FireSfx("BonusSfx");
            }
            animTimer++;

            if (animTimer > 20)
            {
                mode = 14; // Transition to Game
                animTimer = 0;
            }
        }

        /// <summary>
        /// Holds the GAME OVER box for 10 frames, then on the 11th converts payoff to spoils as
        /// CashOut does, without its sound, and ends the session.
        /// </summary>
        private void AnimateGameOver()
        {
            animTimer++;

            if (animTimer > 10)
            {
                // Persist spoils to Facts
                int spoils = (int)Math.Floor(payoff * payoffScale);
                // Only positive spoils are added, but the execution result is set even when it is
                // zero, unless a result is already present.
                if (spoils > 0)
                {
                    ocx.ctx_Rationale.State.Facts.Spoils += spoils;
                }

                // Ensure result is set before processing
                if (ocx?.ctx_ExecutionContext != null && !ocx.ctx_ExecutionContext.result.HasValue)
                {
                    ocx.ctx_ExecutionContext.result = (long)spoils;
                }

                _isExecuting = false;
                ProcessResult();
            }
        }

        /// <summary>
        /// Reached only by Backspace in selection mode; payoff is floored after scaling, so a
        /// payoff of 2 gives 13 spoils.
        /// </summary>
        private void CashOut()
        {
            int spoils = (int)Math.Floor(payoff * payoffScale);
            if (spoils > 0)
            {
                ocx.ctx_Rationale.State.Facts.Spoils += spoils;
                StepBack.Rendering.Sound.SfxLogic.FireSfx("VRUN_HealthGet");
            }

            if (ocx?.ctx_ExecutionContext != null && !ocx.ctx_ExecutionContext.result.HasValue)
            {
                ocx.ctx_ExecutionContext.result = (long)spoils;
            }

            _isExecuting = false;
            ProcessResult();
        }
        /// <summary>
        /// Outside the selector this restores the world foreground scene, colours and music; inside
        /// it, nothing is done.
        /// </summary>
        public override void ProcessResult()
        {
            if (!MP_BonusSelector.inSelector)
            {
                ActionFactory.SetAnimatedForeground(new ScenePackage
                {
                    Raster = Game.GameEngine.Foreground_SubRaster,
                    Name = "SCENE_World",
                    ctx_rationale = ocx?.ctx_Rationale
                });
                ColorLogic.UpdateColor(ocx?.ctx_Rationale);
                MusicLogic.UpdateMusic(ocx?.ctx_Rationale, false);
            }
        }
    }
}
