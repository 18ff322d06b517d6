/*
 * Runs a nine-by-nine match-three bonus game in a character raster, one step per ProcessFrame
 * call. Each frame runs the state machine chosen by the integer mode, moves particles, redraws the
 * whole raster and then reads at most one pending key, so input changes mode only between frames.
 * A player swap is animated and kept only if it forms a run of three or more. The run is then
 * cleared, dropped by gravity and partly refilled from the top, and the board is scanned again
 * until it is still. Reaching the level target starts a celebration and a fresh board; running out
 * of moves or cashing out ends in ProcessResult, which credits the payoff once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;

namespace StepBack.ActionFactories.Microprograms
{
    /// <summary>
    /// Every cell is a MatchBox with a gem Type (0 empty, 1 to 7 a gem), a fixed raster position
    /// X/Y and a float VisualX/VisualY that animations move toward X/Y; matching and scoring read
    /// only Type and IsMarked. Modes flow 20 (title) to 14 (drop) to 2 (resolve) to 3 and 4 (player
    /// input) to 10 (swap) and back to 2, with 11 then 12 for clear and gravity, 13 for a level-up
    /// and 9 for game over.
    /// </summary>
    public class MP_BonusMatch3 : Microprogram
    {
        #region Game Constants
        private const int BoardWidth = 9;
        private const int BoardHeight = 9;
        private const int GemWidth = 5;
        private const int GemHeight = 3;
        /// <summary>
        /// Gem column x starts at raster column 37 + 5x, so the ninth column spans 77 to 81, inside
        /// the 85-wide box; row y starts at raster row 3 + 3y, so the last row spans 27 to 29.
        /// </summary>
        private const int BoardOffsetX = 37;
        private const int BoardOffsetY = 3;
        private const int ScoreBoxX = 6;
        private const int ScoreBoxY = 6;
        /// <summary>
        /// payoff is kept in internal units, and both the shown payout and the credited amount are
        /// payoff times this factor, e.g. payoff 2 gives (int)12.858 = 12.
        /// </summary>
        private const double payoffScale = 6.429;

        #endregion

        #region Game State

        /// <summary>
        /// Cleared only by ProcessResult and exposed to the host through isExecuting.
        /// </summary>
        private bool _isExecuting = false;
        /// <summary>
        /// Holds the rationale that AnimateBonusIntro sets up and that ProcessResult credits the
        /// payout to.
        /// </summary>
        private OperationContext ocx;
        /// <summary>
        /// Captured in Init; every colouring call and every key read in this class goes through
        /// this package, not the one passed to ProcessFrame.
        /// </summary>
        private ScenePackage scene;
        private Raster localRaster;
        /// <summary>
        /// The single layer of localRaster; Draw resets and repaints it each frame and ProcessFrame
        /// returns its characters.
        /// </summary>
        private CharLayer WorkLayer;

        // Gameplay State
        private int currentLevel = 0; // Starts 0, increments to 1
        /// <summary>
        /// Reset per level and clamped to nextLevelAt after every increase, so the level test and
        /// the progress bar never overshoot.
        /// </summary>
        private int currentScore = 0;
        private int nextLevelAt = 0;
        /// <summary>
        /// Accumulates across levels, because PrepareBoard does not reset it; ProcessResult
        /// converts it into the payout.
        /// </summary>
        private double payoff = 0;

        /// <summary>
        /// The title mode 20 is the same number as IntroDuration, and RunWorkflow and Draw test
        /// mode against that constant.
        /// </summary>
        private int mode = 0; // 2=Loop, 3=Select, 4=Move, 9=GameOver, 10=Swap, 11=Clear, 12=Gravity, 13=Celebration, 14=Drop, 20=Intro
        private bool slowRefresh = false;

        /// <summary>
        /// Indexed as board[y, x], row first, throughout.
        /// </summary>
        private MatchBox[,] board;
        /// <summary>
        /// Counts runs found by FindAndMark, not cells: a row of three crossing a column of three
        /// gives 2 although only five cells are marked.
        /// </summary>
        private int markedForDeletion = 0;

        /// <summary>
        /// Number of top-row refill passes earned by the last scan; ApplyFreeRow spends them all.
        /// </summary>
        private int freeRow = 0;
        /// <summary>
        /// Clear cycles since the player last got control; counted only after the first move and
        /// paid by CheckCombo.
        /// </summary>
        private int combo = 0;
        /// <summary>
        /// True from PrepareBoard until the first return to Select, so runs already present in the
        /// random starting board cascade at reduced score and add no combo.
        /// </summary>
        private bool beforePlayerInteraction = true;
        private bool cashedOut = false;
        /// <summary>
        /// Lets ProcessResult run once, although game over calls it on every frame after its wait.
        /// </summary>
        private bool resultProcessed = false;

        // Animation
        private const int IntroDuration = 20;
        private const int GameOverDuration = 10;

        /// <summary>
        /// Board column and row, 0 to 8, not raster coordinates; starts on the centre cell.
        /// </summary>
        private Point cursor = new Point(4, 4);
        /// <summary>
        /// Set when the player commits a swap and consumed by AnimateSwap's match test.
        /// </summary>
        private bool justSwapped = false;

        private int frameCounter = 0;
        /// <summary>
        /// While positive, ProcessFrame skips RunWorkflow but keeps particles, drawing and input
        /// running.
        /// </summary>
        private int delayFrames = 0;
        /// <summary>
        /// Per-mode tick counter; each mode that reads it expects it to be zero on entry.
        /// </summary>
        private int animTimer = 0;
        private List<Point> detonationQueue = new List<Point>(); // Queue of Points to blow up in order

        // Store last swap for revert logic
        private int lastSwapX1, lastSwapY1, lastSwapX2, lastSwapY2;

        // Particles
        private class Particle
        {
            /// <summary>
            /// Floats so that fractional velocities accumulate; cast to int only when drawn.
            /// </summary>
            public float x, y;
            public float vx, vy;
            public char symbol;
            public ConsoleColor color;
            /// <summary>
            /// Frames left; UpdateParticles removes the particle at 0 or once it leaves the box.
            /// </summary>
            public int life;
        }
        /// <summary>
        /// The celebration waits for this list to empty before starting the next level.
        /// </summary>
        private List<Particle> particles = new List<Particle>();

        private Random rng = new Random();
        #endregion

        public override int boxSizeX { get => 85; }
        public override int boxSizeY { get => 35; } // 9*3 = 27 + borders
        public override bool isExecuting { get => _isExecuting; }

        /// <summary>
        /// Builds a fresh 85 by 35 raster with one character layer and generates level 1 through
        /// PrepareBoard. It then replaces the mode PrepareBoard chose with the title mode, so the
        /// bonus title shows before any gems drop.
        /// </summary>
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            // Re-construct Raster to fit game size
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            board = new MatchBox[BoardWidth, BoardHeight];

            // PrepareBoard increments currentLevel from 0, so the first board is level 1.
            PrepareBoard();

            // Later steps read ocx.ctx_Rationale, so it is set here when the game is not launched
            // from the bonus selector.
            if (!MP_BonusSelector.inSelector)
            {
                ocx.ctx_Rationale = SB.Rationale;
                ocx.ctx_Rationale.State.Context = GameContext.WORLD;
            }
            // Audio Setup
            StepBack.Rendering.Sound.MusicLogic.StopMusic();

            // Must come after PrepareBoard, which sets mode 14; set earlier, it would be
            // overwritten and the title would be skipped.
            mode = IntroDuration; // Start intro
            animTimer = 0;
        }

        private void PlayAmbience()
        {
            // Five tracks cycle by level: level 1 plays the second entry, level 5 the first, and
            // the pattern repeats every five levels.
            int track = currentLevel % 5;
            string file = track switch
            {
                0 => "DN_Rosbif.mid",
                1 => "CDL_Garden.mid",
                2 => "CDL_Cellular.mid",
                3 => "CDL_WeatherForcast.mid",
                4 => "DN_Foggy.mid",
                _ => "DN_Foggy.mid"
            };

            MidiLogic.PlayMidi(file);
        }

        /// <summary>
        /// Starts a level: increments the level, resets score and combo, computes the target, fills
        /// all 81 cells with random gems placed above the box, and enters the drop mode. payoff is
        /// left untouched so it carries over.
        /// </summary>
        private void PrepareBoard()
        {
            currentLevel++;
            currentScore = 0;
            combo = 0;
            // Target is ceil(140 + 176.4·level + 2·(CalcFib(level − 1) − 2)); level 1 gives 140 +
            // 176.4 − 2 = 314.4 → 315, level 2 gives 492.8 → 493, level 3 gives 140 + 529.2 + 2 =
            // 671.2 → 672.
            nextLevelAt = (int)Math.Ceiling(140 + 420 * (currentLevel * 0.42)
                + 2 * (CalcFib(currentLevel - 1) - 2));
            beforePlayerInteraction = true;

            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    int tX = BoardOffsetX + (x * GemWidth);
                    int tY = BoardOffsetY + (y * GemHeight);

                    // rng.Next(1, 8) yields 1 to 7. Each gem starts 50 + 5y + 2x rows above its
                    // cell: (0,0) sits at −47 and lands after 17 frames of 3, while (8,8) needs
                    // 106 / 3 → 36 frames, so rows land top first with a left-to-right ripple.
                    board[y, x] = new MatchBox
                    {
                        Type = rng.Next(1, 8),
                        X = tX,
                        Y = tY,
                        VisualX = tX, // Logic X is where it eventually lands
                        VisualY = tY - (50 + (y * 5) + (x * 2)) // Drop from high height with variance
                    };
                }
            }
            // Music Update: Pick track based on level
            PlayAmbience();


            // In Init this is overwritten by the title mode; after a celebration it applies at
            // once, so the new board drops straight in.
            mode = 14; // Intro Drop State
            slowRefresh = true;
            delayFrames = 0;
            // Called only after a celebration's particles are gone, or at Init, so this mostly
            // guards against leftovers.
            particles.Clear();
        }

        /// <summary>
        /// Lowers every gem still above its cell by 3 rows per frame, clamping at the cell. It
        /// switches to mode 2 on the first frame in which nothing moved, so resolution starts with
        /// every gem drawn in place, and the starting board's runs are cleared there.
        /// </summary>
        private void AnimateIntro()
        {
            bool allSettled = true;
            float dropSpeed = 3f; // Fast drop

            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    MatchBox b = board[y, x];
                    if (b.VisualY < b.Y)
                    {
                        b.VisualY += dropSpeed;
                        if (b.VisualY > b.Y) b.VisualY = b.Y;
                        allSettled = false;
                    }
                }
            }

            if (allSettled)
            {
                // Clear black bar if set by celebration
                scene.ColorizeRegion(0, 0, this.boxSizeX, 1, ConsoleColor.Black, ConsoleColor.Black);
                mode = 2; // Loop
            }
        }

        /// <summary>
        /// Iterative Fibonacci-style sequence returning 1, 2, 3, 5, 8 for gen 0 to 4; a gen of 0 or
        /// less skips the loop and returns 1.
        /// </summary>
        private int CalcFib(int gen)
        {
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

        /// <summary>
        /// Within a frame, logic runs first, then particles, Draw and finally SendKey. A key read
        /// here changes mode only for the next frame's logic. Colours go to scene, and only the
        /// characters are returned.
        /// </summary>
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (delayFrames > 0)
            {
                delayFrames--;
                // Just update animations/particles without game logic
                UpdateParticles();
                Draw();
                SendKey(scene);
                return WorkLayer.GetRaster();
            }

            RunWorkflow();
            UpdateParticles();
            Draw();
            SendKey(scene);
            return WorkLayer.GetRaster();
        }

        private void UpdateParticles()
        {
            // Walks backward so that RemoveAt does not shift entries that are still to be visited.
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                var p = particles[i];
                p.x += p.vx;
                p.y += p.vy;
                p.life--;
                if (p.life <= 0 || p.x < 0 || p.x >= boxSizeX || p.y < 0 || p.y >= boxSizeY) particles.RemoveAt(i);
            }
        }

        /// <summary>
        /// Runs one tick of the current mode. Only mode 2 makes game decisions; every other mode
        /// animates and then hands control back to 2, to the drop mode 14, or to the end of the
        /// game.
        /// </summary>
        private void RunWorkflow()
        {
            if (mode == IntroDuration)
            {
                // Bonus Intro Animation
                AnimateBonusIntro();
            }
            else if (mode == 9) // Game Over
            {
                AnimateGameOver();
            }
            else if (mode == 10) // Swap Animation
            {
                AnimateSwap();
            }
            else if (mode == 11) // Clear Animation
            {
                AnimateClear();
            }
            else if (mode == 12) // Gravity Animation
            {
                AnimateGravity();
                ColorGrid.ColorizeRegion(0, 0, 119, 1, ConsoleColor.Black, ConsoleColor.White);
            }
            else if (mode == 13)
            {
                AnimateCelebration();
            }
            else if (mode == 14)
            {
                AnimateIntro(); // Initial Drop
                ColorGrid.ColorizeRegion(0, 0, 119, 1, ConsoleColor.Black, ConsoleColor.White);
            }
            else if (mode == 2) // Normal Loop
            {
                ColorGrid.ColorizeRegion(0, 0, 119, 1, ConsoleColor.Black, ConsoleColor.White);
                // Every settled board passes through here. FindAndMark rescans the whole board, so
                // runs created by gravity or refills are caught on this tick.
                FindAndMark();
                if (markedForDeletion > 0)
                {
                    justSwapped = false; // consumed
                    mode = 11; // Clear
                    animTimer = 0;
                }
                else
                {
                    if (justSwapped)
                    {
                        // Revert swap
                        Swap(lastSwapX1, lastSwapY1, lastSwapX2, lastSwapY2);
                        board[lastSwapY1, lastSwapX1].VisualX = board[lastSwapY2, lastSwapX2].X;
                        board[lastSwapY1, lastSwapX1].VisualY = board[lastSwapY2, lastSwapX2].Y;
                        board[lastSwapY2, lastSwapX2].VisualX = board[lastSwapY1, lastSwapX1].X;
                        board[lastSwapY2, lastSwapX2].VisualY = board[lastSwapY1, lastSwapX1].Y;

                        justSwapped = false;
                        mode = 10; // Swap back
                        SfxLogic.FireSfx("Menu_Back");
                        return;
                    }

                    if (freeRow > 0)
                    {
                        ApplyFreeRow();
                        delayFrames = 3;
                    }
                    else
                    {
                        // The board is still and has no runs, so the combo for the finished
                        // cascade is paid and control returns to the player.
                        CheckCombo();
                        // Back to Select
                        mode = 3; // Select
                        // From here on, clears score at the full rate and count toward combos.
                        if (beforePlayerInteraction) beforePlayerInteraction = false;

                        // Next Level / Celebration
                        if (CheckNextLevel())
                        {
                            // Interrupted by Celebration
                        }
                        else
                        {
                            // Check No Moves
                            if (!CheckHasMoves())
                            {
                                // No neighbour swap can make a run, so the game ends.
                                // CheckNextLevel runs first, so a board that reaches its target
                                // with no moves left still levels up.
                                mode = 9; // Game Over animation
                                animTimer = 0;
                                SfxLogic.FireSfx("LoudBang");
                                FinishGame();
                            }
                        }
                    }
                }
            }
        }

        private void FinishGame()
        {
            mode = 9;
            animTimer = 0;
        }

        /// <summary>
        /// The &gt;= test works because every score increase is clamped at nextLevelAt, so reaching
        /// the target means the two are equal.
        /// </summary>
        private bool CheckNextLevel()
        {
            if (currentScore >= nextLevelAt)
            {
                SfxLogic.FireSfx("VRUN_HealthGet");
                mode = 13; // Celebration
                animTimer = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Run-length scan of every row and then every column; each run of three or more equal
        /// non-zero types is marked through MarkCombo. Old marks are cleared first. A cell lying in
        /// both a horizontal and a vertical run is marked once, but both runs are counted.
        /// </summary>
        private void FindAndMark()
        {
            freeRow = 0;
            markedForDeletion = 0;

            // Reset marks
            foreach (var mb in board) mb.IsMarked = false;

            // Check Horizontal
            for (int y = 0; y < BoardHeight; y++)
            {
                int count = 0;
                // −1 matches no type, so the first cell always opens a new run.
                int lastType = -1;
                List<MatchBox> currentLine = new List<MatchBox>();

                for (int x = 0; x < BoardWidth; x++)
                {
                    MatchBox current = board[y, x];
                    if (current.Type != lastType)
                    {
                        // The run that just ended is at least three long; runs of empty cells
                        // never count.
                        if (count > 2 && lastType != 0)
                        {
                            MarkCombo(currentLine, count);
                        }
                        count = 1;
                        lastType = current.Type;
                        currentLine.Clear();
                        currentLine.Add(current);
                    }
                    else
                    {
                        count++;
                        currentLine.Add(current);
                    }
                }
                // Closes a run that reaches the last column, because no later type change ends it
                // inside the loop.
                if (count > 2 && lastType != 0) MarkCombo(currentLine, count);
            }

            // Check Vertical
            for (int x = 0; x < BoardWidth; x++)
            {
                int count = 0;
                int lastType = -1;
                List<MatchBox> currentLine = new List<MatchBox>();

                for (int y = 0; y < BoardHeight; y++)
                {
                    MatchBox current = board[y, x];
                    if (current.Type != lastType)
                    {
                        if (count > 2 && lastType != 0)
                        {
                            MarkCombo(currentLine, count);
                        }
                        count = 1;
                        lastType = current.Type;
                        currentLine.Clear();
                        currentLine.Add(current);
                    }
                    else
                    {
                        count++;
                        currentLine.Add(current);
                    }
                }
                // Same closing step for a run that reaches the bottom row.
                if (count > 2 && lastType != 0) MarkCombo(currentLine, count);
            }

            // Several runs in one scan earn extra refill passes. A lone run of 3 gives freeRow 0.
            // A run of 4 crossing a run of 3 gives 1 from MarkCombo plus 2 − 1 = 1, so 2.
            if (markedForDeletion > 1) freeRow += markedForDeletion - 1;
        }

        /// <summary>
        /// A run of 3 earns no refill pass, 4 earns one, and 5 or longer earns two; every cell of
        /// the run is flagged.
        /// </summary>
        private void MarkCombo(List<MatchBox> boxes, int count)
        {
            markedForDeletion++;
            if (count == 4) freeRow++;
            else if (count > 4) freeRow += 2;

            foreach (var b in boxes)
                b.IsMarked = true;
        }

        /// <summary>
        /// Empties every marked cell and turns the clear into score and payoff. Cell n in row-major
        /// order scores ceil(4.761·n), multiplied by freeRow when positive, so a plain run of three
        /// scores 5 + 10 + 15 = 30. Before the first move the value is divided by 2.42 twice,
        /// giving 1 + 2 + 3.
        /// </summary>
        private void DestroyMarked()
        {
            int destroyedCount = 0;
            double oldPayoff = payoff;

            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    MatchBox b = board[y, x];
                    // Cells already emptied by AnimateClear's pops are still found here through
                    // IsMarked.
                    if (b.IsMarked)
                    {
                        b.Type = 0; // Empty
                        b.IsMarked = false;

                        // Each cell adds 0.3 plus 0.03 per run in this clear; a single run of
                        // three adds 3 × 0.33 = 0.99.
                        payoff += 0.3 + (markedForDeletion * 0.03);
                        destroyedCount++;

                        // S = .69 * count * 6.9
                        double scoreMul = 0.69;
                        if (beforePlayerInteraction) scoreMul /= 2.42;

                        double blockScore = destroyedCount * scoreMul * 6.9;

                        // Sequence Mul (freeRow)
                        if (freeRow > 0)
                            blockScore *= freeRow;

                        if (beforePlayerInteraction) blockScore /= 2.42;

                        currentScore += (int)Math.Ceiling(blockScore);
                        // Clamped after every cell, so a big clear cannot push the score past the
                        // target.
                        if (currentScore > nextLevelAt) currentScore = nextLevelAt;
                    }
                }
            }

            // Bonus for several runs at once after the first move: two runs add 1 × 3 = 3 payoff
            // and 25 × level score.
            if (markedForDeletion > 1 && !beforePlayerInteraction)
            {
                payoff += (markedForDeletion - 1) * (markedForDeletion + 1);
                currentScore += (markedForDeletion - 1) * (25 * currentLevel);
            }

            // Calculate delta of payoff from blocks
            double blockPayoff = payoff - oldPayoff;
            // Level bonus on all payoff added by this clear. At level 1, 0.99 grows by 0.99 / 4.2
            // ≈ 0.236 to about 1.226, and the ceiling then rounds the whole total up, e.g. from 0
            // to 2. The division is floating-point because 4.2 is a double.
            payoff += blockPayoff * (currentLevel / 4.2);
            payoff = Math.Ceiling(payoff);

            // Cleared so that no run count lingers until the next FindAndMark.
            markedForDeletion = 0;
            if (currentScore > nextLevelAt) currentScore = nextLevelAt;
        }

        /// <summary>
        /// Sweeps from the bottom up and repeats until a full pass moves nothing, each time moving
        /// a gem into an empty cell directly below it. A gem above a gap of k cells falls one cell
        /// per pass. Only the logical state settles here; AnimateGravity animates the fall.
        /// </summary>
        private void ApplyGravity()
        {
            // Free Fall (Down)
            bool moved = true;
            while (moved)
            {
                moved = false;
                for (int y = BoardHeight - 2; y >= 0; y--) // Start from bottom-most relevant row
                {
                    for (int x = 0; x < BoardWidth; x++)
                    {
                        MatchBox current = board[y, x];
                        MatchBox below = board[y + 1, x];

                        if (current.Type != 0 && below.Type == 0)
                        {
                            below.Type = current.Type;
                            // The gem keeps its drawn height while its cell changes. A gem that
                            // fell two cells is drawn 6 rows above its new cell, and
                            // AnimateGravity slides it down at 1.5 per frame in 4 frames.
                            below.VisualY = current.VisualY; // Start from high up so animation smoothly continues
                            current.Type = 0;
                            // The vacated cell is now empty; its visual snaps to its own position
                            // so that it draws in place.
                            current.VisualY = current.Y; // Reset current to top instantly (it just fell)
                            moved = true;
                        }
                    }
                }
            }

            // Callers rely on this switch to mode 12 to animate the fall before the next scan.
            mode = 12;
        }

        /// <summary>
        /// Spends every refill pass at once. Each pass fills only the top-row cells that are empty
        /// right now, placing new gems 3 rows above, then lets them fall. A column gains at most
        /// one gem per pass, so a column emptied by a vertical run of four keeps three holes after
        /// its single pass.
        /// </summary>
        private void ApplyFreeRow()
        {
            while (freeRow > 0)
            {
                freeRow--;

                // Fill empty cells of the top row with random blocks from 1..7
                for (int x = 0; x < BoardWidth; x++)
                {
                    MatchBox b = board[0, x];
                    if (b.Type == 0)
                    {
                        b.Type = rng.Next(1, 8);
                        b.VisualY = b.Y - 3; // Start above
                    }
                }

                // We trigger Gravity Animation
                ApplyGravity();
            }
        }

        /// <summary>
        /// Example: combo 3 at level 2 adds 2 × 50 = 100 score and 2 × 4 = 8 payoff. The count
        /// resets each time a cascade ends, whether or not anything was paid.
        /// </summary>
        private void CheckCombo()
        {
            if (combo > 1)
            {
                currentScore += (combo - 1) * (25 * currentLevel); // Base combo bonus, attributed to level
                payoff += (combo - 1) * (combo + 1);
                if (currentScore > nextLevelAt) currentScore = nextLevelAt;
            }
            combo = 0;
        }

        /// <summary>
        /// Tries every horizontal and then every vertical neighbour swap, tests the whole board
        /// with HasMatch, and swaps back before moving on, so the types end as they started. It is
        /// only reached when FindAndMark found nothing, so any run it sees comes from the trial
        /// swap; swaps with empty cells count too.
        /// </summary>
        private bool CheckHasMoves()
        {
            // Simulate Swaps
            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth - 1; x++)
                {
                    Swap(x, y, x + 1, y);
                    if (HasMatch())
                    {
                        Swap(x, y, x + 1, y); // Undo
                        return true;
                    }
                    Swap(x, y, x + 1, y); // Undo
                }
            }
            for (int y = 0; y < BoardHeight - 1; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    Swap(x, y, x, y + 1);
                    if (HasMatch())
                    {
                        Swap(x, y, x, y + 1); // Undo
                        return true;
                    }
                    Swap(x, y, x, y + 1); // Undo
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same rule as FindAndMark (three equal non-zero types in a line) and stops at
        /// the first hit.
        /// </summary>
        private bool HasMatch()
        {
            for (int y = 0; y < BoardHeight; y++)
                for (int x = 0; x < BoardWidth - 2; x++)
                    if (board[y, x].Type != 0 && board[y, x].Type == board[y, x + 1].Type && board[y, x].Type == board[y, x + 2].Type)
                        return true;

            for (int x = 0; x < BoardWidth; x++)
                for (int y = 0; y < BoardHeight - 2; y++)
                    if (board[y, x].Type != 0 && board[y, x].Type == board[y + 1, x].Type && board[y, x].Type == board[y + 2, x].Type)
                        return true;

            return false;
        }

        /// <summary>
        /// Takes the pending key in every mode, so keys pressed during animations are discarded. In
        /// Select, arrows move the cursor within 0 to 8, Enter arms Move mode, and Backspace cashes
        /// out. In Move, an arrow picks the neighbour to swap with, Backspace cancels, and other
        /// keys keep waiting.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            if (scene.fn_input == null) return;
            ConsoleKey key = scene.fn_input.Value;
            scene.fn_input = null;

            if (mode == 3) // Select
            {
                if (key == ConsoleKey.UpArrow) { cursor.Y = Math.Max(0, cursor.Y - 1); SfxLogic.FireSfx("Menu_Move"); }
                else if (key == ConsoleKey.DownArrow) { cursor.Y = Math.Min(8, cursor.Y + 1); SfxLogic.FireSfx("Menu_Move"); }
                else if (key == ConsoleKey.LeftArrow) { cursor.X = Math.Max(0, cursor.X - 1); SfxLogic.FireSfx("Menu_Move"); }
                else if (key == ConsoleKey.RightArrow) { cursor.X = Math.Min(8, cursor.X + 1); SfxLogic.FireSfx("Menu_Move"); }
                else if (key == ConsoleKey.Enter) { mode = 4; SfxLogic.FireSfx("Menu_Select"); }// Enter Move Mode
                else if (key == ConsoleKey.Backspace) { CashOut(); } // Quit
            }
            else if (mode == 4) // Move Mode (Direction Selection)
            {
                int targetX = cursor.X;
                int targetY = cursor.Y;
                bool tryMove = false;

                if (key == ConsoleKey.UpArrow) { targetY--; tryMove = true; }
                else if (key == ConsoleKey.DownArrow) { targetY++; tryMove = true; }
                else if (key == ConsoleKey.LeftArrow) { targetX--; tryMove = true; }
                else if (key == ConsoleKey.RightArrow) { targetX++; tryMove = true; }
                else if (key == ConsoleKey.Backspace) { mode = 3; SfxLogic.FireSfx("Menu_Back"); return; } // Cancel

                if (tryMove)
                {
                    // An off-board direction returns to Select rather than waiting for another
                    // arrow.
                    if (targetX >= 0 && targetX < BoardWidth && targetY >= 0 && targetY < BoardHeight)
                    {
                        // Only records the pair; AnimateSwap exchanges the types once the gems
                        // have visibly traded places.
                        lastSwapX1 = cursor.X; lastSwapY1 = cursor.Y;
                        lastSwapX2 = targetX; lastSwapY2 = targetY;
                        justSwapped = true;
                        mode = 10; // Animate Swap
                        animTimer = 0; // Start swap animation
                        SfxLogic.FireSfx("Menu_Select");
                    }
                    else
                    {
                        mode = 3; // Off-board, back to selection
                        SfxLogic.FireSfx("Menu_Back");
                    }
                }
            }
        }

        /// <summary>
        /// Exchanges only Type. Positions belong to the cells, so the caller must realign visuals.
        /// </summary>
        private void Swap(int x1, int y1, int x2, int y2)
        {
            int temp = board[y1, x1].Type;
            board[y1, x1].Type = board[y2, x2].Type;
            board[y2, x2].Type = temp;

            // Visual Swap is handled in AnimateSwap
        }

        /// <summary>
        /// Rebuilds the frame after resetting the layer. During the title it draws only the centred
        /// glyph. Otherwise it draws the score panel, all 81 gems at their visual positions, the
        /// particles and, in game over, a centred banner.
        /// </summary>
        private void Draw()
        {
            WorkLayer.ResetLayer();

            if (mode == IntroDuration)
            {
                // Draw "BONUS" glyph
                Glyph bonusGlyph = new Glyph("BONUS");
                int glyphX = (this.boxSizeX - bonusGlyph.size.Width) / 2;
                int glyphY = (this.boxSizeY - bonusGlyph.size.Height) / 2;

                for (int y = 0; y < bonusGlyph.size.Height; y++)
                {
                    for (int x = 0; x < bonusGlyph.size.Width; x++)
                    {
                        char c = bonusGlyph.charArrays[y][x];
                        // Glyph cells holding ' ', '\0' or 182 are left unwritten and uncoloured.
                        if (c != ' ' && c != '\0' && c != 182)
                        {
                            WorkLayer.WriteChar(c, glyphX + x, glyphY + y);
                            scene.ColorizeRegion(glyphX + x, glyphY + y, 1, 1, ConsoleColor.Black, ConsoleColor.White);
                        }
                    }
                }
                return;
            }

            // Draw Score Box (Left)
            DrawBox(ScoreBoxX, ScoreBoxY, 22, GameOverDuration, 0, 15);
            PrintText(ScoreBoxX + 2, ScoreBoxY + 2, $"Level: {currentLevel}", 15, 0);

            // Custom Tiny Font Progress Bar
            int barLength = 17;
            // A zero target is treated as 1. Example: 157 of 315 gives 0.498 × 17 = 8.47, so 8
            // filled cells and 9 shaded ones.
            double fillRatio = (double)currentScore / (nextLevelAt == 0 ? 1 : nextLevelAt);
            int filled = (int)(barLength * fillRatio);
            if (filled > barLength) filled = barLength;

            string progressBar = new string('▓', filled).PadRight(barLength, '░');
            PrintText(ScoreBoxX + 2, ScoreBoxY + 4, progressBar, 15, 0);

            PrintText(ScoreBoxX + 2, ScoreBoxY + 5, $"Score: {currentScore}/{nextLevelAt}", 15, 0);
            // Truncating here matches the floor in ProcessResult for a non-negative payoff, so the
            // shown and credited amounts agree.
            PrintText(ScoreBoxX + 2, ScoreBoxY + 7, $"Payout: +{(int)(payoff * payoffScale)}♦", 15, 0); // Diamonds
            PrintText(ScoreBoxX + 2, ScoreBoxY + 8, $"BACK: Cash Out", 15, 0);

            // Draw Grid
            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    MatchBox b = board[y, x];
                    int color = GetColorForType(b.Type);

                    bool isSelected = false;
                    if (mode == 3 && cursor.X == x && cursor.Y == y) isSelected = true;
                    if (mode == 4 && cursor.X == x && cursor.Y == y) isSelected = true;

                    // Highlight for Celebration
                    if (mode == 13 && b.Type != 0) isSelected = true;

                    // Highlight for Clear Animation (Blink)
                    if (b.IsMarked && mode == 11 && animTimer < 4)
                    {
                        // Marked cells flash white only during the clear animation's first ticks,
                        // before detonations begin after tick 5.
                        color = 15; // White Flash
                    }

                    // Float positions are truncated to whole cells when drawn.
                    DrawGem((int)b.VisualX, (int)b.VisualY, color, b.Type, isSelected);
                }
            }

            // Draw Particles
            foreach (var p in particles)
            {
                // Row 0 is excluded, so particles never draw over the top row.
                if (p.x >= 0 && p.x < boxSizeX && p.y >= 1 && p.y < boxSizeY) // Clip top
                {
                    WorkLayer.WriteChar(p.symbol, (int)p.x, (int)p.y);
                    scene.ColorizeRegion((int)p.x, (int)p.y, 1, 1, ConsoleColor.Black, p.color);
                }
            }

            if (mode == 9)
            {
                // Draw Game Over Box
                string msg = "GAME OVER";
                // Centred: (85 − 9) / 2 = 38 across, row 17 down.
                int x = (this.boxSizeX - msg.Length) / 2;
                int y = this.boxSizeY / 2;
                DrawBox(x - 2, y - 2, msg.Length + 4, 5, 0, 15); // Black bg, White border
                PrintText(x, y, msg, 15, 0);
            }
        }

        // Helper for Colorizing
        private void PrintText(int x, int y, string text, int fg, int bg)
        {
            WorkLayer.WriteText(text, x, y);
            scene.ColorizeRegion(x, y, text.Length, 1, (ConsoleColor)bg, (ConsoleColor)fg);
        }

        // Helper for Box
        private void DrawBox(int x, int y, int w, int h, int bg, int fg)
        {
            // Fill
            for (int i = 0; i < w; i++)
            {
                // The width and height include the border. Every cell is filled with a space and
                // the colour pair first, then the double-line frame is written over the edges.
                for (int j = 0; j < h; j++)
                {
                    WorkLayer.WriteChar(' ', x + i, y + j); // Background fill
                    scene.ColorizeRegion(x + i, y + j, 1, 1, (ConsoleColor)bg, (ConsoleColor)fg);
                }
            }

            // Border (Bold)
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
        /// Draws one 5 by 3 cell. Rows at raster y of 0 or less are skipped, so row 0 and gems
        /// still above the box during a drop are never written. A highlight switches the frame to
        /// double lines.
        /// </summary>
        private void DrawGem(int x, int y, int gemColor, int type, bool highlighted)
        {
            // 9x9 Grid, Gem 5x3
            // ┌───┐
            // │ X │
            // └───┘

            char cTL = highlighted ? '╔' : '┌';
            char cH = highlighted ? '═' : '─';
            char cTR = highlighted ? '╗' : '┐';
            char cV = highlighted ? '║' : '│';
            char cBL = highlighted ? '╚' : '└';
            char cBR = highlighted ? '╝' : '┘';

            // Empty cells write nothing unless highlighted, when a white frame with a black
            // interior keeps the cursor visible.
            if (type == 0)
            {
                // Empty variant
                if (highlighted)
                {
                    if (y > 0)
                    {
                        WorkLayer.WriteChar(cTL, x, y); WorkLayer.WriteChar(cH, x + 1, y); WorkLayer.WriteChar(cH, x + 2, y); WorkLayer.WriteChar(cH, x + 3, y); WorkLayer.WriteChar(cTR, x + 4, y);
                    }
                    if (y + 1 > 0)
                    {
                        WorkLayer.WriteChar(cV, x, y + 1); WorkLayer.WriteChar(' ', x + 1, y + 1); WorkLayer.WriteChar(' ', x + 2, y + 1); WorkLayer.WriteChar(' ', x + 3, y + 1); WorkLayer.WriteChar(cV, x + 4, y + 1);
                    }
                    if (y + 2 > 0)
                    {
                        WorkLayer.WriteChar(cBL, x, y + 2); WorkLayer.WriteChar(cH, x + 1, y + 2); WorkLayer.WriteChar(cH, x + 2, y + 2); WorkLayer.WriteChar(cH, x + 3, y + 2); WorkLayer.WriteChar(cBR, x + 4, y + 2);
                    }

                    for (int i = 0; i < 5; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            if (y + j <= 0) continue;
                            if (i == 0 || i == 4 || j == 0 || j == 2)
                            {
                                scene.ColorizeRegion(x + i, y + j, 1, 1, ConsoleColor.Black, ConsoleColor.White);
                            }
                            else
                            {
                                scene.ColorizeRegion(x + i, y + j, 1, 1, ConsoleColor.Black, ConsoleColor.Black);
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            if (y + j <= 0) continue;
                            scene.ColorizeRegion(x + i, y + j, 1, 1, ConsoleColor.Black, ConsoleColor.Black);
                        }
                    }
                }
                return;
            }

            // Gem Variant
            char visual = ' ';
            switch (type)
            {
                case 1: visual = '☺'; break;
                case 2: visual = '☻'; break;
                case 3: visual = '♥'; break;
                case 4: visual = '♦'; break;
                case 5: visual = '♣'; break;
                case 6: visual = '♠'; break;
                case 7: visual = '○'; break;
            }

            // Border Draw
            if (y > 0)
            {
                // Each row of the frame is written only when it lies below raster row 0.
                WorkLayer.WriteChar(cTL, x, y); WorkLayer.WriteChar(cH, x + 1, y); WorkLayer.WriteChar(cH, x + 2, y); WorkLayer.WriteChar(cH, x + 3, y); WorkLayer.WriteChar(cTR, x + 4, y);
            }
            if (y + 1 > 0)
            {
                WorkLayer.WriteChar(cV, x, y + 1); WorkLayer.WriteChar(' ', x + 1, y + 1); WorkLayer.WriteChar(visual, x + 2, y + 1); WorkLayer.WriteChar(' ', x + 3, y + 1); WorkLayer.WriteChar(cV, x + 4, y + 1);
            }
            if (y + 2 > 0)
            {
                WorkLayer.WriteChar(cBL, x, y + 2); WorkLayer.WriteChar(cH, x + 1, y + 2); WorkLayer.WriteChar(cH, x + 2, y + 2); WorkLayer.WriteChar(cH, x + 3, y + 2); WorkLayer.WriteChar(cBR, x + 4, y + 2);
            }

            // Colours go background then foreground, as in DrawBox. The middle three cells of the
            // centre row take the gem colour as background and the symbol is white. Every other
            // foreground is white only when highlighted, so an unselected gem shows its frame
            // black on black with only the coloured centre visible.
            int bg = highlighted ? 15 : 0;
            int fg = 15; // White border
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (y + j <= 0) continue;
                    int b = bg;
                    int sub = 0;

                    if (j == 1 && i >= 1 && i <= 3)
                    {
                        sub = gemColor; // Gem Color
                    }

                    if (i == 2 && j == 1) b = fg; // Symbol White

                    scene.ColorizeRegion(x + i, y + j, 1, 1, (ConsoleColor)sub, (ConsoleColor)b);
                }
            }
        }

        /// <summary>
        /// Returns the type number itself for 1 to 7, which callers cast straight to ConsoleColor;
        /// any other value, including empty, gives 0.
        /// </summary>
        private int GetColorForType(int type)
        {
            switch (type)
            {
                case 1: return 1; // DarkBlue
                case 2: return 2; // DarkGreen
                case 3: return 3; // DarkCyan
                case 4: return 4; // DarkRed
                case 5: return 5; // DarkMagenta
                case 6: return 6; // DarkYellow
                case 7: return 7; // Gray
                case 0: default: return 0;
            }
        }

        /// <summary>
        /// Moves each gem's visual toward the other's cell at 3 per frame; a horizontal swap of 5
        /// columns takes 2 frames (3, then 2) and a vertical swap of 3 rows takes 1. On arrival the
        /// types are exchanged and the visuals snap back to their own cells. A match then goes to
        /// mode 2. With no match, justSwapped is cleared and mode 10 runs again, sliding the gems
        /// back and swapping the types again before mode 2.
        /// </summary>
        private void AnimateSwap()
        {
            MatchBox b1 = board[lastSwapY1, lastSwapX1];
            MatchBox b2 = board[lastSwapY2, lastSwapX2];

            // Target positions (Grid logic)
            float t1x = b2.X, t1y = b2.Y; // b1 should go to b2's spot
            float t2x = b1.X, t2y = b1.Y; // b2 should go to b1's spot

            float speed = 3.0f;

            bool settled1 = MoveTowards(b1, t1x, t1y, speed);
            bool settled2 = MoveTowards(b2, t2x, t2y, speed);

            if (settled1 && settled2)
            {
                // Settling Logic: Snap to integer grid
                b1.VisualX = t1x; b1.VisualY = t1y;
                b2.VisualX = t2x; b2.VisualY = t2y;

                // Perform Swap
                Swap(lastSwapX1, lastSwapY1, lastSwapX2, lastSwapY2);

                // Reset VisualX/Y to Logic X/Y + Sync
                board[lastSwapY1, lastSwapX1].VisualX = board[lastSwapY1, lastSwapX1].X;
                board[lastSwapY1, lastSwapX1].VisualY = board[lastSwapY1, lastSwapX1].Y;
                board[lastSwapY2, lastSwapX2].VisualX = board[lastSwapY2, lastSwapX2].X;
                board[lastSwapY2, lastSwapX2].VisualY = board[lastSwapY2, lastSwapX2].Y;

                // Check Logic
                if (justSwapped)
                {
                    FindAndMark();
                    if (markedForDeletion > 0)
                    {
                        justSwapped = false;
                        mode = 2; // Match found, process it
                    }
                    else
                    {
                        // No Match: Swap Back
                        justSwapped = false;
                        mode = 10;
                        SfxLogic.FireSfx("Menu_Back");
                    }
                }
                else
                {
                    mode = 2;
                }
            }
        }

        /// <summary>
        /// Steps each axis by at most speed without overshooting; reports arrival within 0.1 on
        /// both axes.
        /// </summary>
        private bool MoveTowards(MatchBox b, float tx, float ty, float speed)
        {
            if (b.VisualX < tx) { b.VisualX = Math.Min(tx, b.VisualX + speed); }
            else if (b.VisualX > tx) { b.VisualX = Math.Max(tx, b.VisualX - speed); }

            if (b.VisualY < ty) { b.VisualY = Math.Min(ty, b.VisualY + speed); }
            else if (b.VisualY > ty) { b.VisualY = Math.Max(ty, b.VisualY - speed); }

            return HasReached(b, tx, ty);
        }

        private bool HasReached(MatchBox b, float tx, float ty)
        {
            return Math.Abs(b.VisualX - tx) < 0.1f && Math.Abs(b.VisualY - ty) < 0.1f;
        }

        /// <summary>
        /// Tick 0 collects the marked cells in row order and shuffles them with random sort keys.
        /// Ticks 1 to 5 wait, and from tick 6 one gem pops on each even tick, so three gems pop on
        /// ticks 6, 8 and 10 and the clear ends on tick 10. Popping empties Type but keeps IsMarked
        /// for DestroyMarked.
        /// </summary>
        private void AnimateClear()
        {
            // Start of Animation: Shuffle the detonation queue
            if (animTimer == 0)
            {
                detonationQueue.Clear();
                for (int y = 0; y < BoardHeight; y++)
                {
                    for (int x = 0; x < BoardWidth; x++)
                    {
                        if (board[y, x].IsMarked) detonationQueue.Add(new Point(x, y));
                    }
                }
                // Shuffle the queue for a random look
                detonationQueue = detonationQueue.OrderBy(a => rng.Next()).ToList();
            }

            animTimer++;

            // Initial wind-up before first pop
            if (animTimer <= 5) return;

            // Blow up gems sequentially
            if ((animTimer % 2) == 0 && detonationQueue.Count > 0)
            {
                Point p = detonationQueue[0];
                detonationQueue.RemoveAt(0);

                MatchBox b = board[p.Y, p.X];
                // The burst is centred on the gem's middle cell, 2 columns right and 1 row down
                // from its logical corner.
                SpawnExplosion(b.X + 2, b.Y + 1, b.Type, 1.0f);
                b.Type = 0; // Pop
                SfxLogic.FireSfx("VRUN_BreakBlock");
            }

            // End of Animation
            if (detonationQueue.Count == 0)
            {
                mode = 2; // Back to loop
                // Mode 2 is set first, but FinishClear ends in ApplyGravity, which switches to 12,
                // so the fall animates before the next scan.
                FinishClear();
            }
        }

        /// <summary>
        /// DestroyMarked must run before ApplyGravity. Gravity would move surviving gems into cells
        /// still flagged IsMarked, and DestroyMarked would then empty them.
        /// </summary>
        private void FinishClear()
        {
            if (!beforePlayerInteraction) combo++;
            DestroyMarked(); // Updates logic types and scores (blocks are already visually empty)
            ApplyGravity();
        }

        /// <summary>
        /// Adds eight '*' particles in the gem's colour, each with a velocity in [−1.5, 1.5) on
        /// each axis and a life of (10 to 16) × lifeMultiplier frames.
        /// </summary>
        private void SpawnExplosion(int x, int y, int type, float lifeMultiplier = 1.0f)
        {
            ConsoleColor c = (ConsoleColor)GetColorForType(type);
            for (int i = 0; i < 8; i++)
            {
                particles.Add(new Particle
                {
                    x = x,
                    y = y,
                    vx = (float)(rng.NextDouble() - 0.5) * 3,
                    vy = (float)(rng.NextDouble() - 0.5) * 3,
                    symbol = '*',
                    color = c,
                    life = (int)((10 + rng.Next(7)) * lifeMultiplier)
                });
            }
        }

        /// <summary>
        /// Until tick 6, Draw highlights every gem. On tick 6, every remaining gem bursts with
        /// particles lasting 20 to 32 frames and the board empties. Once every particle has expired
        /// or left the box, 5 payoff is added and PrepareBoard starts the next level in drop mode.
        /// </summary>
        private void AnimateCelebration()
        {
            animTimer++;
            if (animTimer == 6)
            {
                // "Lift" effect: Clear all blocks with particles
                for (int y = 0; y < BoardHeight; y++)
                {
                    for (int x = 0; x < BoardWidth; x++)
                    {
                        MatchBox b = board[y, x];
                        if (b.Type != 0)
                        {
                            SpawnExplosion(b.X + 2, b.Y + 1, b.Type, 2.0f); // Long life for celebration
                            b.Type = 0;
                        }
                    }
                }
                SfxLogic.FireSfx("LoudBang");
            }

            if (animTimer > 6 && particles.Count == 0)
            {
                // Return to Game
                payoff += 5;
                PrepareBoard();
            }
        }


        /// <summary>
        /// Lowers any gem drawn above its cell by 1.5 per frame. Once every gem is in place it
        /// returns to 2, unless refill passes remain; then ApplyFreeRow adds gems and ApplyGravity
        /// sets mode 12 again, so the refill animates before the next scan.
        /// </summary>
        private void AnimateGravity()
        {
            bool stillMoving = false;
            float speed = 1.5f;
            for (int y = 0; y < BoardHeight; y++)
            {
                for (int x = 0; x < BoardWidth; x++)
                {
                    MatchBox b = board[y, x];
                    if (b.VisualY < b.Y)
                    {
                        b.VisualY += speed;
                        if (b.VisualY > b.Y) b.VisualY = b.Y;
                        stillMoving = true;
                    }
                }
            }

            if (!stillMoving)
            {
                mode = 2; // Only return to mode 2 when ALL settled
                if (freeRow > 0)
                {
                    ApplyFreeRow(); // Re-run free row which calls ApplyGravity again
                }
            }
        }

        /// <summary>
        /// Sets up the world context, the background and the sound on the first tick only. After 21
        /// ticks it resets animTimer and moves on to the gem drop.
        /// </summary>
        private void AnimateBonusIntro()
        {
            // Start Music and Background on first tick
            if (animTimer == 0)
            {
                ocx.ctx_Rationale.State.Context = GameContext.WORLD;
                ActionFactory.SetAnimatedBackground(new ScenePackage
                {
                    Raster = StepBack.Game.GameEngine.Background_SubRaster,
                    Name = "BG_JsPort_FIELD_FallingBlocks",
                    ctx_rationale = ocx.ctx_Rationale
                });
                SfxLogic.FireSfx("BonusSfx");
            }

            animTimer++;

            if (animTimer > IntroDuration)
            {
                mode = 14; // Move to Initial Drop instead of Loop
                animTimer = 0;
            }
        }

        /// <summary>
        /// Mode stays 9 after ProcessResult, so this keeps calling it every frame; resultProcessed
        /// makes the later calls return at once. Draw shows the banner throughout.
        /// </summary>
        private void AnimateGameOver()
        {
            // Wait animation duration
            animTimer++;
            if (animTimer > GameOverDuration)
            {
                ProcessResult();
            }
        }

        /// <summary>
        /// Raises payoff to at least currentScore divided by the scale, so the credited payout is
        /// never far below the score. For example, a score of 30 with payoff 2 raises payoff to
        /// about 4.67, paying roughly 30 instead of 12.
        /// </summary>
        private void CashOut()
        {
            cashedOut = true;
            payoff = Math.Max(payoff, currentScore / payoffScale);
            SfxLogic.FireSfx("VRUN_HealthGet");
            ProcessResult();
        }

        /// <summary>
        /// Runs once. It ends execution, credits floor(payoff × 6.429) to the spoils when that is
        /// positive and the context chain exists, and, outside the selector, restores the world
        /// foreground, colours and music.
        /// </summary>
        public override void ProcessResult()
        {
            if (resultProcessed) return;
            resultProcessed = true;
            _isExecuting = false;

            // Apply payoff to spoils
            if (ocx?.ctx_Rationale?.State?.Facts != null)
            {
                int payoutInt = (int)Math.Floor(payoff * payoffScale);
                if (payoutInt > 0)
                {
                    ocx.ctx_Rationale.State.Facts.Spoils += payoutInt;
                }
            }

            if (!MP_BonusSelector.inSelector)
            {
                ActionFactory.SetAnimatedForeground(new ScenePackage
                {
                    Raster = StepBack.Game.GameEngine.Foreground_SubRaster,
                    Name = "SCENE_World",
                    ctx_rationale = ocx?.ctx_Rationale
                });
                ColorLogic.UpdateColor(ocx?.ctx_Rationale);
                MusicLogic.UpdateMusic(ocx?.ctx_Rationale);
            }
        }
    }
}
