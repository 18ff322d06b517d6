/*
 * Runs a timed 2048-style bonus minigame inside a character raster, with lives, a per-move timer
 * and spoils paid out when the player cashes out. Init builds the raster, resets the board, swaps
 * the music and sets the world background. After that, each ProcessFrame call first plays a
 * 20-frame intro, then ticks the timer, advances any slide animation, redraws the board and
 * sidebar, and polls input through SendKey. An arrow key makes StartMove compute the next board
 * into _nextBoard plus a list of tile slides. board is only replaced when the animation completes
 * and FinalizeMove commits it, adjusts lives, spawns a tile and checks win and loss. Backspace
 * calls ProcessResult at any time, which credits spoils and clears isExecuting.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using StepBack.WorldEmulator;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.Models;
using StepBack.ActionFactories;
using StepBack.Game;

namespace StepBack.ActionFactories.Microprograms
{
    public class MP_Bonus2048 : Microprogram
    {
        /// <summary>
        /// Exposed through isExecuting. Init sets it true and only ProcessResult clears it, so
        /// clearing it is how the minigame signals its end.
        /// </summary>
        private bool _isExecuting = false;
        private OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;
        private Glyph bonusGlyph = null;
        /// <summary>
        /// Intro frames left. ProcessFrame decrements it and skips all game logic until it reaches
        /// zero.
        /// </summary>
        private int preStart = 20;

        /// <summary>
        /// Indexed [y, x] (row, then column) throughout. 0 means an empty cell, otherwise the tile
        /// value.
        /// </summary>
        private int[,] board = new int[BoardSize, BoardSize];
        /// <summary>
        /// Grows by the value of each tile a merge creates, when StartMove computes the move rather
        /// than when it is committed. Merging two 8s adds 16. The total is credited only by
        /// ProcessResult.
        /// </summary>
        private int spoils = 0;
        private bool gameOver = false;
        private bool gameWon = false;
        private string statusMessage = "Join the numbers to get 2048!";
        private Random rng = new Random();

        /// <summary>
        /// Seconds left to make the next move. It is reset to MoveTimeLimit by ResetGame and after
        /// each committed move that does not end the game.
        /// </summary>
        private int currentTimer = 10;
        private bool musicStarted = false;
        private const int MoveTimeLimit = 10;
        private DateTime lastTick;

        private int currentLives = 3;
        private const int MaxLives = 3;
        /// <summary>
        /// Every tile value seen so far. A value missing from this set that appears after a move
        /// restores full lives in FinalizeMove.
        /// </summary>
        private HashSet<int> discoveredNumbers = new HashSet<int>();

        /// <summary>
        /// One tile's slide in board cell coordinates, used only for drawing. Value is the tile's
        /// value before merging, so two merging 2s both animate as 2s.
        /// </summary>
        private class TileMove
        {
            public int Value;
            public int FromX, FromY;
            public int ToX, ToY;
        }

        /// <summary>
        /// Slides computed by the last StartMove. DrawBoard uses their From cells to decide which
        /// tiles of the old board to hide while animating.
        /// </summary>
        private List<TileMove> _animations = new List<TileMove>();
        private bool _isAnimating = false;
        private float _animationProgress = 0f;
        /// <summary>
        /// Board produced by StartMove. It becomes board only in FinalizeMove, so board keeps the
        /// pre-move state for the whole animation.
        /// </summary>
        private int[,] _nextBoard;
        /// <summary>
        /// Added to _animationProgress once per frame, so a move finishes after four frames (0.25,
        /// 0.5, 0.75, 1.0).
        /// </summary>
        private const float AnimationSpeed = 0.25f;
        /// <summary>
        /// Remembered from StartMove so that FinalizeMove, running frames later, can decide whether
        /// the move earns or costs a life.
        /// </summary>
        private bool _lastMoveHadMerge = false;

        // Geometry
        private const int BoardSize = 4;
        private const int CellWidth = 10;  // Horizontal width in characters
        private const int CellHeight = 4;  // Vertical height in lines
        private const int BoardOriginX = 2;
        private const int BoardOriginY = 2;

        /// <summary>
        /// With the constants below these are 40 columns and 16 rows. The sidebar, status line and
        /// footer are placed relative to them.
        /// </summary>
        private int BoardPixelWidth => BoardSize * CellWidth;
        private int BoardPixelHeight => BoardSize * CellHeight;

        public override int boxSizeX => 64;
        public override int boxSizeY => 23; // Board (16) + Status (1) + Padding (6)

        public override bool isExecuting => _isExecuting;

        /// <summary>
        /// Must run before ProcessFrame, since it creates WorkLayer and stores the scene package
        /// whose input and colouring all later calls use.
        /// </summary>
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            // The raster matches the declared box size (64×23), which holds the board, the sidebar
            // from column 44 and the status/footer rows 19–21.
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            bonusGlyph = new Glyph("BONUS");

            // ResetGame spawns the two starting tiles, so the board is never empty when play
            // begins.
            ResetGame();

            // Current music is stopped here. The minigame's own MIDI starts only after the intro,
            // on the first frame of ProcessFrame past preStart.
            MusicLogic.StopMusic();
            SfxLogic.FireSfx("BonusSfx");

            // Outside the bonus selector, the context is bound to the global SB.Rationale and
            // switched to WORLD. ProcessResult makes the same check to restore the world scene.
            if (!MP_BonusSelector.inSelector)
            {
                ocx.ctx_Rationale = SB.Rationale;
                ocx.ctx_Rationale.State.Context = WorldEmulator.GameContext.WORLD;
            }

            // Set the world background to SharpSpikes
            ActionFactory.SetAnimatedBackground(new ScenePackage()
            {
                Raster = GameEngine.Background_SubRaster,
                Name = "BG_JsPort_SCROLL_SharpSpikes",
                ctx_rationale = ocx.ctx_Rationale
            });
        }

        /// <summary>
        /// Clears all per-game state and lays out a fresh board with two spawned tiles.
        /// musicStarted is left as it is, so music is not restarted.
        /// </summary>
        private void ResetGame()
        {
            preStart = 20;
            spoils = 0;
            gameOver = false;
            gameWon = false;
            statusMessage = "Join the numbers";
            _isAnimating = false;
            _animations.Clear();
            currentTimer = MoveTimeLimit;
            lastTick = DateTime.Now;
            currentLives = MaxLives;
            discoveredNumbers.Clear();
            for (int y = 0; y < BoardSize; y++)
                for (int x = 0; x < BoardSize; x++)
                    board[y, x] = 0;

            SpawnTile();
            SpawnTile();

            // Seeds the discovered set from the starting tiles. A later merge into a value not yet
            // seen, such as the first 4 when only 2s spawned, therefore counts as a discovery.
            for (int y = 0; y < BoardSize; y++)
                for (int x = 0; x < BoardSize; x++)
                    if (board[y, x] > 0) discoveredNumbers.Add(board[y, x]);
        }

        /// <summary>
        /// Reads input from the package stored in Init, not from the one ProcessFrame receives. It
        /// is called once per frame, including during the intro, so a key pressed then is still
        /// handled.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            // Returns before fn_input is cleared, so a key pressed during an animation stays on
            // the package and is handled on the first frame after FinalizeMove.
            if (_isAnimating) return;

            if (scene.fn_input.HasValue == false)
                return;

            var key = scene.fn_input.Value;
            // Consuming the key here makes each press act only once.
            scene.fn_input = null;

            // Backspace works in every state, including after game over. The sound only reflects
            // whether the game ended in a loss.
            if (key == ConsoleKey.Backspace)
            {
                if (gameOver && !gameWon)
                {
                    SfxLogic.FireSfx("Punch1");
                }
                else
                {
                    SfxLogic.FireSfx("Pickup_Artifact");
                }
                ProcessResult();
                return; // _isExecuting = false will be dispatched in ProcessResult
            }

            // After game over, only Backspace is accepted.
            if (gameOver) return;

            bool moved = false;
            // Enter only plays a sound and does not change the board.
            switch (key)
            {
                case ConsoleKey.UpArrow: moved = StartMove(0, -1); break;
                case ConsoleKey.DownArrow: moved = StartMove(0, 1); break;
                case ConsoleKey.LeftArrow: moved = StartMove(-1, 0); break;
                case ConsoleKey.RightArrow: moved = StartMove(1, 0); break;
                case ConsoleKey.Enter:
                    SfxLogic.FireSfx("Menu_Select");
                    break;
            }

            if (moved)
            {
                SfxLogic.FireSfx("Menu_Move");
            }
        }

        /// <summary>
        /// Computes the result of sliding every tile in direction (dx, dy) into _nextBoard. It
        /// records each slide or merge in _animations and starts the animation if anything changed.
        /// It returns false for a move that changes nothing, and then no animation, life loss or
        /// spawn follows. Exactly one of dx or dy is expected to be ±1.
        /// </summary>
        private bool StartMove(int dx, int dy)
        {
            _animations.Clear();
            _nextBoard = new int[BoardSize, BoardSize];
            // Marks cells that already received a merge this move, so a tile formed by a merge
            // cannot merge again in the same move.
            bool[,] mergedThisTurn = new bool[BoardSize, BoardSize];
            bool hasMoved = false;
            bool hasMerged = false;

            // Array.Copy on a rectangular array copies all 16 elements in row-major order, so
            // _nextBoard starts as an exact copy of board.
            Array.Copy(board, _nextBoard, board.Length);

            if (dx == 1) // Right
            {
                for (int y = 0; y < BoardSize; y++)
                {
                    // Cells nearest the right wall are handled first, so tiles ahead have already
                    // settled before the ones behind them scan. Column 3 is skipped because it
                    // cannot move right.
                    for (var x = BoardSize - 2; x >= 0; x--)
                    {
                        if (_nextBoard[y, x] == 0) continue;
                        int val = _nextBoard[y, x];
                        int targetX = x;
                        bool merged = false;
                        // Walks toward the wall: empty cells push the landing spot further, an
                        // equal and unmerged tile absorbs this one, and any other tile stops the
                        // scan.
                        for (int nx = x + 1; nx < BoardSize; nx++)
                        {
                            if (_nextBoard[y, nx] == 0) targetX = nx;
                            else if (_nextBoard[y, nx] == val && !mergedThisTurn[y, nx])
                            {
                                // Trace of row [4,2,2,0] moving right: the 2 at x=2 slides to x=3.
                                // The 2 at x=1 crosses the empty x=2 and merges into x=3, making a
                                // 4 that is flagged. The 4 at x=0 reaches the flagged 4, stops and
                                // lands at x=2. The result is [0,0,4,4] with spoils +4.
                                _nextBoard[y, nx] *= 2;
                                _nextBoard[y, x] = 0;
                                spoils += _nextBoard[y, nx];
                                mergedThisTurn[y, nx] = true;
                                hasMoved = true; hasMerged = true;
                                merged = true;
                                _animations.Add(new TileMove { Value = val, FromX = x, FromY = y, ToX = nx, ToY = y });
                                break;
                            }
                            else break;
                        }
                        // A tile that neither merged nor found an empty cell ahead stays put and
                        // gets no animation entry.
                        if (!merged && targetX != x)
                        {
                            _nextBoard[y, targetX] = val;
                            _nextBoard[y, x] = 0;
                            hasMoved = true;
                            _animations.Add(new TileMove { Value = val, FromX = x, FromY = y, ToX = targetX, ToY = y });
                        }
                    }
                }
            }
            else if (dx == -1) // Left
            {
                // Mirror of the right-hand case. Columns are scanned from x=1 upward so tiles
                // nearest the left wall settle first.
                for (int y = 0; y < BoardSize; y++)
                {
                    for (int x = 1; x < BoardSize; x++)
                    {
                        if (_nextBoard[y, x] == 0) continue;
                        int val = _nextBoard[y, x];
                        int targetX = x;
                        bool merged = false;
                        for (int nx = x - 1; nx >= 0; nx--)
                        {
                            if (_nextBoard[y, nx] == 0) targetX = nx;
                            else if (_nextBoard[y, nx] == val && !mergedThisTurn[y, nx])
                            {
                                _nextBoard[y, nx] *= 2;
                                _nextBoard[y, x] = 0;
                                spoils += _nextBoard[y, nx];
                                mergedThisTurn[y, nx] = true;
                                hasMoved = true; hasMerged = true;
                                merged = true;
                                _animations.Add(new TileMove { Value = val, FromX = x, FromY = y, ToX = nx, ToY = y });
                                break;
                            }
                            else break;
                        }
                        if (!merged && targetX != x)
                        {
                            _nextBoard[y, targetX] = val;
                            _nextBoard[y, x] = 0;
                            hasMoved = true;
                            _animations.Add(new TileMove { Value = val, FromX = x, FromY = y, ToX = targetX, ToY = y });
                        }
                    }
                }
            }
            else if (dy == 1) // Down
            {
                // Same rules applied to each column moving down. Rows are taken from y=2 upward
                // toward the top, with the bottom row fixed.
                for (int x = 0; x < BoardSize; x++)
                {
                    for (int y = BoardSize - 2; y >= 0; y--)
                    {
                        if (_nextBoard[y, x] == 0) continue;
                        int val = _nextBoard[y, x];
                        int targetY = y;
                        bool merged = false;
                        for (int ny = y + 1; ny < BoardSize; ny++)
                        {
                            if (_nextBoard[ny, x] == 0) targetY = ny;
                            else if (_nextBoard[ny, x] == val && !mergedThisTurn[ny, x])
                            {
                                _nextBoard[ny, x] *= 2;
                                _nextBoard[y, x] = 0;
                                spoils += _nextBoard[ny, x];
                                mergedThisTurn[ny, x] = true;
                                hasMoved = true; hasMerged = true;
                                merged = true;
                                _animations.Add(new TileMove { Value = val, FromX = x, FromY = y, ToX = x, ToY = ny });
                                break;
                            }
                            else break;
                        }
                        if (!merged && targetY != y)
                        {
                            _nextBoard[targetY, x] = val;
                            _nextBoard[y, x] = 0;
                            hasMoved = true;
                            _animations.Add(new TileMove { Value = val, FromX = x, FromY = y, ToX = x, ToY = targetY });
                        }
                    }
                }
            }
            else if (dy == -1) // Up
            {
                // Same rules applied to each column moving up. Rows are taken from y=1 downward,
                // with the top row fixed.
                for (int x = 0; x < BoardSize; x++)
                {
                    for (int y = 1; y < BoardSize; y++)
                    {
                        if (_nextBoard[y, x] == 0) continue;
                        int val = _nextBoard[y, x];
                        int targetY = y;
                        bool merged = false;
                        for (int ny = y - 1; ny >= 0; ny--)
                        {
                            if (_nextBoard[ny, x] == 0) targetY = ny;
                            else if (_nextBoard[ny, x] == val && !mergedThisTurn[ny, x])
                            {
                                _nextBoard[ny, x] *= 2;
                                _nextBoard[y, x] = 0;
                                spoils += _nextBoard[ny, x];
                                mergedThisTurn[ny, x] = true;
                                hasMoved = true; hasMerged = true;
                                merged = true;
                                _animations.Add(new TileMove { Value = val, FromX = x, FromY = y, ToX = x, ToY = ny });
                                break;
                            }
                            else break;
                        }
                        if (!merged && targetY != y)
                        {
                            _nextBoard[targetY, x] = val;
                            _nextBoard[y, x] = 0;
                            hasMoved = true;
                            _animations.Add(new TileMove { Value = val, FromX = x, FromY = y, ToX = x, ToY = targetY });
                        }
                    }
                }
            }

            // Only a move that changes the board starts an animation. SendKey then ignores input
            // until FinalizeMove clears _isAnimating.
            if (hasMoved)
            {
                _isAnimating = true;
                _animationProgress = 0;
                _lastMoveHadMerge = hasMerged;
            }

            return hasMoved;
        }

        /// <summary>
        /// Places a 2 (90% of the time) or a 4 in a uniformly chosen empty cell. It does nothing on
        /// a full board.
        /// </summary>
        private void SpawnTile()
        {
            List<Point> empty = new List<Point>();
            for (int y = 0; y < BoardSize; y++)
                for (int x = 0; x < BoardSize; x++)
                    if (board[y, x] == 0) empty.Add(new Point(x, y));

            if (empty.Count > 0)
            {
                var p = empty[rng.Next(empty.Count)];
                board[p.Y, p.X] = (rng.NextDouble() < 0.9) ? 2 : 4;
                // Spawned values are marked as discovered at once, so a spawned 4 never counts as
                // a discovery later.
                discoveredNumbers.Add(board[p.Y, p.X]);
            }
        }

        /// <summary>
        /// Any tile equal to 2048 counts. FinalizeMove uses this only to announce the win once, and
        /// play continues.
        /// </summary>
        private bool CheckWin()
        {
            for (int y = 0; y < BoardSize; y++)
                for (int x = 0; x < BoardSize; x++)
                    if (board[y, x] == 2048) return true;
            return false;
        }

        /// <summary>
        /// Reports a loss only when no cell is empty and no two horizontally or vertically adjacent
        /// tiles are equal.
        /// </summary>
        private bool CheckLoss()
        {
            for (int y = 0; y < BoardSize; y++)
                for (int x = 0; x < BoardSize; x++)
                    if (board[y, x] == 0) return false;

            for (int y = 0; y < BoardSize; y++)
            {
                for (int x = 0; x < BoardSize; x++)
                {
                    int val = board[y, x];
                    // Comparing each cell with its right and lower neighbour covers every adjacent
                    // pair once.
                    if (x + 1 < BoardSize && board[y, x + 1] == val) return false;
                    if (y + 1 < BoardSize && board[y + 1, x] == val) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Ends the minigame. It is reached from Backspace in SendKey, which handles the game-over
        /// case as well.
        /// </summary>
        public override void ProcessResult()
        {
            _isExecuting = false;

            // Spoils are added to the context facts only when there is a non-null facts chain and
            // a positive amount. Otherwise nothing is credited.
            if (ocx?.ctx_Rationale?.State?.Facts != null && spoils > 0)
            {
                ocx.ctx_Rationale.State.Facts.Spoils += spoils;
            }

            // Outside the bonus selector, the world foreground, colours and music are restored
            // from the same context Init bound.
            if (!MP_BonusSelector.inSelector)
            {
                // Restore SCENE_World
                ActionFactory.SetAnimatedForeground(new ScenePackage()
                {
                    Raster = GameEngine.Foreground_SubRaster,
                    Name = "SCENE_World",
                    ctx_rationale = ocx?.ctx_Rationale
                });
                StepBack.Rendering.ColorLogic.UpdateColor(ocx?.ctx_Rationale);
                StepBack.Rendering.Sound.MusicLogic.UpdateMusic(ocx?.ctx_Rationale, false);
            }
        }

        /// <summary>
        /// Runs on the frame the animation reaches full progress. It commits _nextBoard and then
        /// scores the move through lives: a new value gives full lives, a merge gives +1 up to 3,
        /// and anything else costs one life.
        /// </summary>
        private void FinalizeMove()
        {
            // board now refers to the _nextBoard array. The next StartMove allocates a fresh
            // array, so later moves do not write into this one.
            board = _nextBoard;
            _isAnimating = false;

            bool newNumberDiscovered = false;
            for (int y = 0; y < BoardSize; y++)
            {
                for (int x = 0; x < BoardSize; x++)
                {
                    if (board[y, x] > 0 && !discoveredNumbers.Contains(board[y, x]))
                    {
                        discoveredNumbers.Add(board[y, x]);
                        newNumberDiscovered = true;
                    }
                }
            }

            // Example: the first merge of two 4s creates an 8 not yet discovered, so lives go back
            // to 3 even if they were at 1.
            if (newNumberDiscovered)
            {
                currentLives = MaxLives;
                SfxLogic.FireSfx("VRUN_HealthGet");
                statusMessage = "New number discovered! Full health!";
            }
            else if (_lastMoveHadMerge)
            {
                // A merge that creates no new value restores one life up to MaxLives. The sound
                // and message still play at full lives.
                if (currentLives < MaxLives) currentLives++;
                SfxLogic.FireSfx("GhostCoinGet");
                statusMessage = "Blocks merged! +1♥";
            }
            else
            {
                // A move that only slides tiles costs one life.
                currentLives--;
                SfxLogic.FireSfx("Punch1");
                statusMessage = currentLives > 0 ? "No merge! -1♥" : "Out of lives!";
                if (currentLives <= 0)
                {
                    currentLives = 0;
                    gameOver = true;
                    // Losing the last life ends the game before the timer reset and spawn below,
                    // so the board stays as committed.
                    return;
                }
            }

            // The timer restarts for the next move only after a move that does not cost the last
            // life.
            currentTimer = MoveTimeLimit;
            lastTick = DateTime.Now;
            SpawnTile();

            // gameWon guards the announcement so it happens once. gameOver is not set, so the
            // player can keep playing past 2048.
            if (CheckWin())
            {
                if (!gameWon)
                {
                    gameWon = true;
                    statusMessage = "You reached 2048! Keep going?";
                    SfxLogic.FireSfx("Pickup_Artifact");
                }
            }

            // Checked after the spawn, because the new tile may fill the last empty cell.
            if (CheckLoss())
            {
                gameOver = true;
                statusMessage = "No more moves!";
                SfxLogic.FireSfx("Punch1");
            }
        }

        /// <summary>
        /// Called once per frame. It clears the layer, runs the intro or the game logic, redraws
        /// everything and polls input last, so a key affects the next frame's drawing.
        /// </summary>
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            WorkLayer.FillLayer(' ');

            // With preStart at 20, the glyph shows while the decremented value is 19 down to 3 (17
            // frames). The next 3 frames are blank, and logic starts on frame 21.
            if (preStart > 0)
            {
                preStart--;
                if (preStart >= 3)
                {
                    int x = WorkLayer.Width / 2 - bonusGlyph.size.Width / 2;
                    int y = WorkLayer.Height / 2 - bonusGlyph.size.Height / 2;
                    WorkLayer.DrawGlyph(bonusGlyph, x, y);
                }
                // Input is polled during the intro as well.
                SendKey(scene);
                return WorkLayer.GetRaster();
            }

            // ---------------- LOGIC ----------------

            // Music
            if (!musicStarted)
            {
                // The minigame's MIDI track starts once, on the first frame after the intro.
                musicStarted = true;
                StepBack.Rendering.Midi.MidiLogic.PlayMidi("DN_Fabric.mid");
            }

            // Timer
            if (!gameOver && !_isAnimating)
            {
                // Wall-clock seconds are counted, not frames. The timer pauses during animations,
                // and FinalizeMove resets lastTick afterward.
                if ((DateTime.Now - lastTick).TotalSeconds >= 1.0)
                {
                    currentTimer--;
                    lastTick = DateTime.Now;
                    if (currentTimer <= 0)
                    {
                        currentTimer = 0;
                        gameOver = true;
                        statusMessage = "TIME'S UP!";
                        SfxLogic.FireSfx("Punch1");
                    }
                }
            }
            
            // Animation Logic
            if (_isAnimating)
            {
                // Four frames at 0.25 reach 1.0, and FinalizeMove runs on that frame before
                // drawing, so the committed board is drawn at once.
                _animationProgress += AnimationSpeed;
                if (_animationProgress >= 1.0f)
                {
                    _animationProgress = 1.0f;
                    FinalizeMove();
                }
            }

            // Update Rendering
            DrawBoard();
            // The sidebar also writes the status line, so statusMessage set by FinalizeMove or the
            // timer appears this frame.
            DrawSidebar();

            // The footer sits in rows 20 and 21, under the status line at row 19. gameWon selects
            // the title even if a later loss ended the game.
            if (gameOver)
            {
                int footerRow = BoardOriginY + BoardPixelHeight + 1;
                string title = gameWon ? "YOU WON!" : "GAME OVER";
                WorkLayer.WriteText(title, BoardOriginX, footerRow + 1);
                // Both branches give the same prompt.
                string msg2 = gameWon ? "Press Back to collect spoils." : "Press Back to collect spoils.";
                WorkLayer.WriteText(msg2, BoardOriginX, footerRow + 2);
            }

            SendKey(scene);
            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Draws in layers: empty cells, grid colours, tiles, then the grid again so separator
        /// colours stay on top of any tile fill.
        /// </summary>
        private void DrawBoard()
        {
            // Draw cells
            for (int y = 0; y < BoardSize; y++)
            {
                for (int x = 0; x < BoardSize; x++)
                {
                    int drawX = BoardOriginX + (x * CellWidth);
                    int drawY = BoardOriginY + (y * CellHeight);
                    DrawCell(drawX, drawY, 0);
                }
            }

            // Draw Grid
            DrawGrid();

            // During an animation board still holds the pre-move state. A merge target therefore
            // shows its old value in place until FinalizeMove commits the doubled value.
            if (_isAnimating)
            {
                // Pass 1: Draw stationary tiles
                HashSet<Point> movingSource = new HashSet<Point>();
                foreach (var action in _animations)
                {
                    movingSource.Add(new Point(action.FromX, action.FromY));
                }

                for (int y = 0; y < BoardSize; y++)
                {
                    for (int x = 0; x < BoardSize; x++)
                    {
                        if (board[y, x] != 0)
                        {
                            // Only draw as stationary if it's not a source of any current animation
                            if (!movingSource.Contains(new Point(x, y)))
                            {
                                int drawX = BoardOriginX + (x * CellWidth);
                                int drawY = BoardOriginY + (y * CellHeight);
                                DrawCell(drawX, drawY, board[y, x]);
                            }
                        }
                    }
                }

                // Pass 2: Draw animated tiles
                foreach (var action in _animations)
                {
                    // Interpolates in cell units. A tile from x=0 to x=3 at progress 0.5 gets
                    // lerpX 1.5, so drawX = 2 + (int)(1.5 × 10) = 17.
                    float lerpX = (float)action.FromX + (action.ToX - action.FromX) * _animationProgress;
                    float lerpY = (float)action.FromY + (action.ToY - action.FromY) * _animationProgress;

                    int drawX = BoardOriginX + (int)(lerpX * CellWidth);
                    int drawY = BoardOriginY + (int)(lerpY * CellHeight);

                    DrawCell(drawX, drawY, action.Value);
                }
            }
            else
            {
                // Not animating, draw stationary
                for (int y = 0; y < BoardSize; y++)
                {
                    for (int x = 0; x < BoardSize; x++)
                    {
                        int val = board[y, x];
                        int drawX = BoardOriginX + (x * CellWidth);
                        int drawY = BoardOriginY + (y * CellHeight);
                        if (val != 0) DrawCell(drawX, drawY, val);
                    }
                }
            }

            // Redrawn after the tiles because DrawCell recolours its area, including the number,
            // and the separators should stay on top.
            DrawGrid();
        }

        /// <summary>
        /// Fills a 9×3 block at character position (x, y) with the colour for value and writes the
        /// number. The 10th column and 4th row of each 10×4 cell are left for the grid. Values with
        /// no case, such as 4096, use black on white.
        /// </summary>
        private void DrawCell(int x, int y, int value)
        {
            // Get colors
            ConsoleColor bg = ConsoleColor.Black;
            ConsoleColor fg = ConsoleColor.White;

            switch (value)
            {
                case 0: bg = ConsoleColor.DarkGray; break; // Empty
                case 2: bg = ConsoleColor.Gray; fg = ConsoleColor.Black; break;
                case 4: bg = ConsoleColor.White; fg = ConsoleColor.Black; break;
                case 8: bg = ConsoleColor.DarkYellow; fg = ConsoleColor.White; break;
                case 16: bg = ConsoleColor.DarkRed; fg = ConsoleColor.White; break;
                case 32: bg = ConsoleColor.Red; fg = ConsoleColor.White; break;
                case 64: bg = ConsoleColor.DarkMagenta; fg = ConsoleColor.White; break;
                case 128: bg = ConsoleColor.Magenta; fg = ConsoleColor.White; break;
                case 256: bg = ConsoleColor.Blue; fg = ConsoleColor.White; break;
                case 512: bg = ConsoleColor.DarkBlue; fg = ConsoleColor.White; break;
                case 1024: bg = ConsoleColor.DarkCyan; fg = ConsoleColor.White; break;
                case 2048: bg = ConsoleColor.Yellow; fg = ConsoleColor.Black; break;
                default: bg = ConsoleColor.Black; fg = ConsoleColor.White; break; // Super
            }

            // Clear/Fill background
            // Fill 9x3 area (width slightly smaller than cell to show grid)
            for (int r = 0; r < 3; r++)
            {
                // Each cell is blanked and coloured one character at a time, which also covers any
                // moving tile drawn there earlier this frame.
                for (int c = 0; c < 9; c++)
                {
                    WorkLayer.WriteChar(' ', x + c, y + r);
                    scene.ColorizeRegion(x + c, y + r, 1, 1, bg, fg);
                }
            }

            // Draw Number
            if (value > 0)
            {
                string numStr = value.ToString();
                // Center in the 9 char width
                int txtX = x + (5 - (numStr.Length / 2) - 1);
                // The number goes on the middle row. Its column is x + 4 − length/2: "2" starts at
                // x+4 and "2048" at x+2, roughly centring it in 9 columns.
                int txtY = y + 2 - 1;
                WorkLayer.WriteText(numStr, txtX, txtY);
                // The digits are recoloured black on white whatever the tile colour, so only the
                // area around the number shows the tile colour.
                scene.ColorizeRegion(txtX, txtY, numStr.Length, 1, ConsoleColor.Black, ConsoleColor.White);
            }
        }

        /// <summary>
        /// Only recolours the last column and last row of each cell. No characters are written, so
        /// the separators show as black-background blanks.
        /// </summary>
        private void DrawGrid()
        {
            // Vertical separators
            for (int x = 0; x < BoardSize; x++)
            {
                // For column 0 this is 2 + 9 = 11, the column DrawCell leaves unfilled. Each
                // stripe spans the full 16 board rows.
                int gridX = BoardOriginX + (x * CellWidth) + CellWidth - 1;
                scene.ColorizeRegion(gridX, BoardOriginY, 1, BoardPixelHeight, ConsoleColor.Black, ConsoleColor.White);
            }
            // Horizontal separators
            for (int y = 0; y < BoardSize; y++)
            {
                // For row 0 this is 2 + 3 = 5, the row below the cell's 3 filled rows. Each stripe
                // spans the full 40 board columns.
                int gridY = BoardOriginY + (y * CellHeight) + CellHeight - 1;
                scene.ColorizeRegion(BoardOriginX, gridY, BoardPixelWidth, 1, ConsoleColor.Black, ConsoleColor.White);
            }
        }

        /// <summary>
        /// Writes the score, lives, timer and controls to the right of the board, then the status
        /// message on the row under the board.
        /// </summary>
        private void DrawSidebar()
        {
            // Two columns past the 40-column board, column 44, keeping the sidebar's text clear of
            // the grid.
            int sideX = BoardOriginX + BoardPixelWidth + 2;
            int y = BoardOriginY;

            WorkLayer.WriteText("═══ 2048 ═══", sideX, y);
            scene.ColorizeRegion(sideX, y, 12, 1, ConsoleColor.Black, ConsoleColor.White);

            WorkLayer.WriteText($"SPOILS: {spoils}", sideX, y + 2);

            // Lives
            string lives = "LIVES: ";
            for (int i = 0; i < currentLives; i++) lives += "♥";
            WorkLayer.WriteText(lives, sideX, y + 3);
            // The colouring starts after the 7-character "LIVES: " prefix and covers one column
            // per heart.
            scene.ColorizeRegion(sideX + 7, y + 3, currentLives, 1, ConsoleColor.Black, ConsoleColor.Red);

            // Timer
            WorkLayer.WriteText($"TIME: {currentTimer}s", sideX, y + 4);
            ConsoleColor tColor = currentTimer <= 5 ? ConsoleColor.Red : ConsoleColor.White;
            // Starts after "TIME: " (6 characters) and covers the digits plus the trailing "s". It
            // turns red at 5 seconds or less.
            scene.ColorizeRegion(sideX + 6, y + 4, currentTimer.ToString().Length + 1, 1, ConsoleColor.Black, tColor);

            WorkLayer.WriteText("─────────────────", sideX, y + 6);

            // Controls
            WorkLayer.WriteText("CONTROLS:", sideX, y + 8);
            WorkLayer.WriteText("Arrows -> Move", sideX, y + 9);
            WorkLayer.WriteText("Back   -> Cash Out", sideX, y + 10);

            if (gameWon)
            {
                WorkLayer.WriteText($"2048 REACHED!", sideX, y + 13);
                scene.ColorizeRegion(sideX, y + 13, 13, 1, ConsoleColor.Black, ConsoleColor.Yellow);
            }

            // Status message
            scene.ColorizeRegion(BoardOriginX, BoardOriginY + BoardPixelHeight + 1, 40, 1, ConsoleColor.Black, ConsoleColor.Gray);
            // The 40-column row under the board is recoloured before the message is written.
            // FillLayer already blanked any text from the previous frame.
            WorkLayer.WriteText(statusMessage, BoardOriginX, BoardOriginY + BoardPixelHeight + 1);
        }
    }
}
