/*
 * Runs an 8x8 minesweeper bonus game inside a 64x23 character box and pays the spoils it earns
 * into the game state when the player leaves. Init resets to level 1, plays the bonus sound and
 * sets the background. Each ProcessFrame call first plays a 20-frame intro. After that it ticks a
 * per-move timer, redraws the board, sidebar, action menu and end prompt from the shared fields,
 * and drains one key through SendKey. Keys move the cursor or open a DIG/FLAG menu, and the first
 * dig of a level places the mines. Leaving through cash out, or after a loss or a cleared level,
 * calls ProcessResult.
 */
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Drawing;

namespace StepBack.ActionFactories.Microprograms
{
    public class MP_BonusMinesweeper : Microprogram
    {
        private bool _isExecuting = false;
        /// <summary>
        /// Set true in Init and set false only in the three exit paths of SendKey: after a loss,
        /// Backspace after a cleared level, and cash out.
        /// </summary>
        public override bool isExecuting => _isExecuting;
        /// <summary>
        /// SendKey, the draw methods and ProcessResult use these copies stored by Init, while
        /// ProcessFrame's own ocx parameter shadows the field.
        /// </summary>
        OperationContext ocx = null;
        ScenePackage scene = null;

        Raster localRaster = null;
        CharLayer WorkLayer = null;
        Glyph bonusGlyph = null;
        /// <summary>
        /// Counts the remaining intro frames; StartLevel sets it back to 20, so every new level
        /// replays the intro.
        /// </summary>
        int preStart = 20;

        private const int BoardSize = 8;
        private const int BoardOriginX = 2;
        private const int BoardOriginY = 2;
        private const int CellWidth = 4;
        private const int CellHeight = 2;

        /// <summary>
        /// With the origin at 2,2 the board covers columns 2-33 and rows 2-17, and the sidebar,
        /// message rows and status row are placed relative to these.
        /// </summary>
        private int BoardPixelWidth => BoardSize * CellWidth;  // 32
        private int BoardPixelHeight => BoardSize * CellHeight; // 16

        public override int boxSizeX => 64;
        public override int boxSizeY => 23;

        private class Cell
        {
            public bool IsMine { get; set; }
            public bool IsRevealed { get; set; }
            public bool IsFlagged { get; set; }
            public int NeighborMines { get; set; }
        }

        /// <summary>
        /// Indexed [row, column], while cursor keeps the column in X and the row in Y, so lookups
        /// read board[cursor.Y, cursor.X].
        /// </summary>
        private Cell[,] board = new Cell[BoardSize, BoardSize];
        private Point cursor = new Point(0, 0);

        private int currentLevel = 1;
        private int currentSpoils = 0;
        /// <summary>
        /// Level n aims for baseMines + n - 1 mines before PlaceMines applies its cap, and
        /// DrawSidebar repeats this formula.
        /// </summary>
        private int baseMines = 8;

        private bool gameOver = false;
        private bool levelComplete = false;
        private string statusMessage = "Use arrows to move. Enter for Actions.";
        private string gameMessage = string.Empty;
        private Random rng = new Random();
        /// <summary>
        /// Mines are not placed until the first dig of a level, and this flag routes that dig to
        /// PlaceMines.
        /// </summary>
        private bool firstClick = true;

        // Menu state
        private bool isMenuOpen = false;
        private int menuSelection = 0; // 0 = Reveal, 1 = Flag

        // Timer state
        private const int MoveTimeLimit = 15;
        /// <summary>
        /// Seconds left for the current move; only StartLevel and a dig that finds no mine refill
        /// it, so flagging does not.
        /// </summary>
        private int currentTimer = MoveTimeLimit;
        private bool musicStarted;
        /// <summary>
        /// Wall-clock time of the last timer step, kept current during the intro so those frames do
        /// not count against the player.
        /// </summary>
        private DateTime lastTick;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            bonusGlyph = new Glyph("BONUS", null, null);

            currentLevel = 1;
            currentSpoils = 0;
            StartLevel();
            // The bonus track only starts in ProcessFrame once the intro frames have run out.
            MusicLogic.StopMusic();

            SfxLogic.FireSfx("BonusSfx");

            // Outside the bonus selector, the context's rationale is replaced with SB.Rationale
            // and its game context is set to WORLD; inside the selector, the passed rationale is
            // kept.
            if (!MP_BonusSelector.inSelector)
            {
                ocx.ctx_Rationale = SB.Rationale;
                ocx.ctx_Rationale.State.Context = GameContext.WORLD;
            }

            ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = GameEngine.Background_SubRaster, Name = "BG_JsPort_FIELD_FireParticles", ctx_rationale = ocx.ctx_Rationale });
        }

        private void StartLevel()
        {
            // Resets the per-level flags, the message, the cursor (to the board centre 4,4) and
            // the timer, and fresh unmined cells replace the board, while currentLevel and
            // currentSpoils carry over.
            preStart = 20;
            gameOver = false;
            levelComplete = false;
            gameMessage = string.Empty;
            statusMessage = $"Level {currentLevel} - Avoid the mines!";
            cursor = new Point(4, 4);
            firstClick = true;
            currentTimer = MoveTimeLimit;
            lastTick = DateTime.Now;
            InitializeBoard();
        }

        private void InitializeBoard()
        {
            for (int r = 0; r < BoardSize; r++)
                for (int c = 0; c < BoardSize; c++)
                    board[r, c] = new Cell();
        }

        /// <summary>
        /// Mine count grows by one per level: level 1 has 8 and level 5 has 12. It is capped at the
        /// number of cells outside the safe block around the first dig.
        /// </summary>
        private void PlaceMines(int safeRow, int safeCol)
        {
            int mines = baseMines + (currentLevel - 1);
            // Size of the 3x3 block around the dig, clipped at the edges: a corner dig at 0,0
            // gives (1-0+1)*(1-0+1)=4 safe cells and a cap of 60, while a dig at 4,4 gives 3*3=9
            // safe cells and a cap of 55.
            int safeCells = (Math.Min(safeRow + 1, BoardSize - 1) - Math.Max(safeRow - 1, 0) + 1)
                * (Math.Min(safeCol + 1, BoardSize - 1) - Math.Max(safeCol - 1, 0) + 1);
            int maxMines = (BoardSize * BoardSize) - safeCells;
            if (mines > maxMines) mines = maxMines;

            int placed = 0;
            // Random cells are drawn until enough land on cells that are neither mined nor within
            // one row and column of the dig, and the cap above keeps the target reachable so the
            // loop ends.
            while (placed < mines)
            {
                int r = rng.Next(BoardSize);
                int c = rng.Next(BoardSize);

                if (!board[r, c].IsMine && (Math.Abs(r - safeRow) > 1 || Math.Abs(c - safeCol) > 1))
                {
                    board[r, c].IsMine = true;
                    placed++;
                }
            }

            for (int r = 0; r < BoardSize; r++)
                for (int c = 0; c < BoardSize; c++)
                {
                    // Mine cells keep NeighborMines at 0, and DrawBoard checks IsMine before the
                    // count, so it is never shown for them.
                    if (!board[r, c].IsMine)
                    {
                        board[r, c].NeighborMines = CountNeighborMines(r, c);
                    }
                }
        }

        /// <summary>
        /// Counts mines among the up to eight neighbours, skipping the cell itself and any position
        /// off the board.
        /// </summary>
        private int CountNeighborMines(int row, int col)
        {
            int count = 0;
            for (int dr = -1; dr <= 1; dr++)
                for (int dc = -1; dc <= 1; dc++)
                {
                    if (dr == 0 && dc == 0) continue;
                    int nr = row + dr;
                    int nc = col + dc;
                    if (IsInside(nr, nc) && board[nr, nc].IsMine)
                        count++;
                }
            return count;
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // The layer is blanked every frame and rebuilt from the fields, so drawing order
            // decides what covers what: board, then sidebar, then menu, then end messages.
            WorkLayer.FillLayer(' ');

            if (preStart > 0)
            {
                preStart--;
                // After the decrement the glyph shows while preStart is 19 down to 3, which is 17
                // frames, and the last three intro frames stay blank; keys are still handled
                // during the intro through SendKey.
                if (!(preStart < 3))
                {
                    // Draw preStart animation
                    int x = WorkLayer.Width / 2 - bonusGlyph.size.Width / 2;
                    int y = WorkLayer.Height / 2 - bonusGlyph.size.Height / 2;
                    WorkLayer.DrawGlyph(bonusGlyph, x, y);
                }
                lastTick = DateTime.Now;
                SendKey(scene);
                return WorkLayer.GetRaster();
            }

            // musicStarted is never reset, so the intros of later levels leave the track playing
            // rather than restarting it.
            if (!musicStarted)
            {
                musicStarted = true;
                MusicLogic.PlayMusic("StepgateWebspace");
            }

            if (!gameOver && !levelComplete)
            {
                var now = DateTime.Now;
                // Checked once per frame, and at most one second is taken off per frame, because
                // lastTick jumps to now however long the gap was.
                if ((now - lastTick).TotalSeconds >= 1.0)
                {
                    currentTimer--;
                    lastTick = now;
                    if (currentTimer <= 0)
                    {
                        currentTimer = 0;
                        // GameOver sets its own message, which is overwritten here so a timeout
                        // reads "TOO SLOW!" while the mines are still revealed.
                        GameOver(false);
                        gameMessage = "TOO SLOW!";
                    }
                }
            }

            DrawBoard();
            DrawSidebar();
            if (isMenuOpen)
            {
                DrawMenu();
            }

            if (gameOver || levelComplete)
            {
                // below board, above status bar
                int rowY = BoardOriginY + BoardPixelHeight + 1;
                int width = 50;
                string msg = gameMessage.PadRight(width);
                WorkLayer.WriteText(msg, BoardOriginX, rowY);

                string prompt = levelComplete
                    ? "Press Action for Next Level."
                    : "Press Action to exit.";

                string padded = prompt.PadRight(width);
                WorkLayer.WriteText(padded, BoardOriginX, rowY + 2);
            }

            SendKey(scene);
            return WorkLayer.GetRaster();
        }

        private void DrawBoard()
        {
            for (int r = 0; r < BoardSize; r++)
            {
                for (int c = 0; c < BoardSize; c++)
                {
                    Cell cell = board[r, c];
                    ConsoleColor fg = ConsoleColor.Gray;
                    ConsoleColor bg = ConsoleColor.Black;
                    string sym = " ";

                    // Revealed cells with no neighbouring mines keep the blank symbol, so only
                    // their dark grey background is drawn.
                    if (cell.IsRevealed)
                    {
                        bg = ConsoleColor.DarkGray;
                        if (cell.IsMine)
                        {
                            sym = "*";
                            fg = ConsoleColor.Black;
                            bg = ConsoleColor.Red;
                        }
                        else if (cell.NeighborMines > 0)
                        {
                            sym = cell.NeighborMines.ToString();
                            fg = GetNumberColor(cell.NeighborMines);
                        }
                    }
                    else
                    {
                        if (cell.IsFlagged)
                        {
                            sym = "F";
                            fg = ConsoleColor.Red;
                        }
                        else
                        {
                            // Unrevealed covered cell
                            sym = "o";
                            fg = ConsoleColor.DarkGray;
                        }
                    }

                    // The cursor background replaces whatever the cell state chose, including the
                    // red of a revealed mine.
                    if (cursor.X == c && cursor.Y == r)
                    {
                        bg = ConsoleColor.DarkYellow; // Cursor highlight
                    }

                    int pixX = BoardOriginX + c * CellWidth;
                    int pixY = BoardOriginY + r * CellHeight;
                    FillCell(pixX, pixY, bg);

                    if (!string.IsNullOrWhiteSpace(sym))
                    {
                        // The symbol sits on the top row of the 4x2 cell, two columns in: the cell
                        // at row 5, column 3 starts at x 2+12=14, y 2+10=12, so its text goes at
                        // 16,12.
                        int textX = pixX + 2;
                        int textY = pixY;
                        WorkLayer.WriteText(sym, textX, textY);
                        scene.ColorizeRegion(textX, textY, sym.Length, 1, bg, fg);
                    }
                }
            }
        }

        /// <summary>
        /// DrawBoard skips zero, so this is called only with counts 1 to 8, and the default covers
        /// any other value.
        /// </summary>
        private ConsoleColor GetNumberColor(int n)
        {
            switch (n)
            {
                case 1: return ConsoleColor.Blue;
                case 2: return ConsoleColor.DarkGreen;
                case 3: return ConsoleColor.Red;
                case 4: return ConsoleColor.DarkBlue;
                case 5: return ConsoleColor.DarkRed;
                case 6: return ConsoleColor.Cyan;
                case 7: return ConsoleColor.Black;
                case 8: return ConsoleColor.DarkGray;
                default: return ConsoleColor.White;
            }
        }

        private void DrawSidebar()
        {
            // The sidebar starts at column 2+32+4 = 38, leaving a four-column gap to the right of
            // the board.
            int sidebarX = BoardOriginX + BoardPixelWidth + 4;
            int y = BoardOriginY;
            
            WorkLayer.WriteText("═══ MINESWEEPER ═══", sidebarX, y);
            scene.ColorizeRegion(sidebarX, y, 19, 1, ConsoleColor.Black, ConsoleColor.White);

            WorkLayer.WriteText($"Level: {currentLevel}", sidebarX, y + 2);
            WorkLayer.WriteText($"Spoils: {currentSpoils}", sidebarX, y + 3);

            // The remaining-mines figure uses the level formula without the cap from PlaceMines
            // and subtracts every flag, so it shows the full count before the first dig and drops
            // below zero when flags outnumber it.
            int mines = baseMines + (currentLevel - 1);
            int flaggedCount = 0;
            foreach (var cell in board)
                if (cell.IsFlagged) flaggedCount++;
            
            WorkLayer.WriteText($"Mines: {mines - flaggedCount}", sidebarX, y + 5);
            WorkLayer.WriteText($"Time: {currentTimer}", sidebarX, y + 6);

            WorkLayer.WriteText("─────────────────", sidebarX, y + 7);
            WorkLayer.WriteText("CONTROLS:", sidebarX, y + 8);
            WorkLayer.WriteText("Arrows -> Move", sidebarX, y + 9);
            WorkLayer.WriteText("Enter -> Action", sidebarX, y + 10);
            WorkLayer.WriteText("Back -> Cash Out", sidebarX, y + 11);

            // The status row is 2+16+3 = 21, and padding to 50 characters keeps its dark grey bar
            // a fixed width whatever the message length.
            int statusY = BoardOriginY + BoardPixelHeight + 3;
            int width = 50;
            string padded = statusMessage.PadRight(width);

            scene.ColorizeRegion(BoardOriginX, statusY, width, 1, ConsoleColor.DarkGray, ConsoleColor.White);
            WorkLayer.WriteText(padded, BoardOriginX, statusY);
        }

        /// <summary>
        /// Blanks and colours each character of one 4x2 cell separately, which makes 8
        /// single-character ColorizeRegion calls per cell.
        /// </summary>
        private void FillCell(int startX, int startY, ConsoleColor bg)
        {
            for (int dy = 0; dy < CellHeight; dy++)
            {
                for (int dx = 0; dx < CellWidth; dx++)
                {
                    int absX = startX + dx;
                    int absY = startY + dy;

                    WorkLayer.WriteChar(' ', absX, absY);
                    scene.ColorizeRegion(absX, absY, 1, 1, bg, ConsoleColor.White);
                }
            }
        }

        public override void SendKey(ScenePackage scene)
        {
            // Only a ConsoleKey value in fn_input is handled, and clearing it right away means
            // each key is acted on once even though SendKey runs every frame.
            if (scene.fn_input is ConsoleKey keyPress)
            {
                scene.fn_input = null;

                // The states are checked in this order: game over, level complete, menu open, then
                // board movement, so once a round ends the arrows and the menu are ignored.
                if (gameOver)
                {
                    if (keyPress == ConsoleKey.Enter || keyPress == ConsoleKey.Backspace)
                    {
                        _isExecuting = false;
                        ProcessResult();
                    }
                    return;
                }

                if (levelComplete)
                {
                    if (keyPress == ConsoleKey.Enter)
                    {
                        // Enter goes on to the next level, with one more mine, and keeps the
                        // spoils earned so far.
                        currentLevel++;
                        StartLevel();
                    }
                    else if (keyPress == ConsoleKey.Backspace)
                    {
                        _isExecuting = false;
                        ProcessResult();
                    }
                    return;
                }

                if (isMenuOpen)
                {
                    HandleMenuInput(keyPress);
                    return;
                }

                switch (keyPress)
                {
                    case ConsoleKey.LeftArrow:
                        MoveCursor(-1, 0);
                        break;
                    case ConsoleKey.RightArrow:
                        MoveCursor(1, 0);
                        break;
                    case ConsoleKey.UpArrow:
                        MoveCursor(0, -1);
                        break;
                    case ConsoleKey.DownArrow:
                        MoveCursor(0, 1);
                        break;
                    case ConsoleKey.Enter:
                        OpenMenu();
                        break;
                    case ConsoleKey.Backspace:
                        HandleCashOut();
                        break;
                }
            }
        }

        private void OpenMenu()
        {
            Cell cell = board[cursor.Y, cursor.X];
            // Revealed cells get no menu, while unrevealed ones, flagged or not, open it with DIG
            // preselected.
            if (cell.IsRevealed) return;

            isMenuOpen = true;
            menuSelection = 0;
            SfxLogic.FireSfx("Menu_Select");
        }

        private void HandleMenuInput(ConsoleKey key)
        {
            switch (key)
            {
                case ConsoleKey.UpArrow:
                case ConsoleKey.DownArrow:
                    // With two entries, 1 - selection flips between 0 and 1, so Up and Down do the
                    // same thing.
                    menuSelection = 1 - menuSelection; // toggle between 0 and 1
                    SfxLogic.FireSfx("Menu_Move");
                    break;
                case ConsoleKey.Enter:
                    ExecuteMenuAction();
                    break;
                case ConsoleKey.Backspace:
                    ClearMenuArea();
                    isMenuOpen = false;
                    SfxLogic.FireSfx("Menu_Back");
                    break;
            }
        }

        private void ExecuteMenuAction()
        {
            // The menu is closed before the action runs, so a game-over or level-complete frame
            // that follows does not draw it.
            ClearMenuArea();
            isMenuOpen = false;
            if (menuSelection == 0)
            {
                HandleReveal();
            }
            else
            {
                HandleFlag();
            }
        }

        private void MoveCursor(int dx, int dy)
        {
            // Clamped to 0-7, so a move against an edge keeps the cursor in place but still plays
            // the move sound.
            int newX = Math.Clamp(cursor.X + dx, 0, BoardSize - 1);
            int newY = Math.Clamp(cursor.Y + dy, 0, BoardSize - 1);
            cursor = new Point(newX, newY);
            SfxLogic.FireSfx("Menu_Move");
        }

        private void HandleReveal()
        {
            Cell cell = board[cursor.Y, cursor.X];
            if (cell.IsFlagged || cell.IsRevealed) return;

            // Mines are placed only now, with a clear 3x3 block around this cell. The first dig
            // therefore never finds a mine and its count is 0, which flood-fills at least its
            // neighbours.
            if (firstClick)
            {
                PlaceMines(cursor.Y, cursor.X);
                firstClick = false;
            }

            if (cell.IsMine)
            {
                cell.IsRevealed = true;
                GameOver(false);
            }
            else
            {
                // A safe dig refills the move timer, while a mine ends the round with
                // currentSpoils left as it was.
                currentTimer = MoveTimeLimit;
                lastTick = DateTime.Now;
                RevealCell(cursor.Y, cursor.X);
                SfxLogic.FireSfx("Menu_Select");
                CheckLevelComplete();
            }
        }

        /// <summary>
        /// Reveals the cell and, when it touches no mine, recurses into all nine cells of its
        /// block; the cell itself returns at once, and flagged or off-board cells stop the fill.
        /// Each newly revealed cell adds 5 times the level, so a dig that opens 12 cells on level 2
        /// earns 120.
        /// </summary>
        private void RevealCell(int r, int c)
        {
            if (!IsInside(r, c)) return;
            Cell cell = board[r, c];
            if (cell.IsRevealed || cell.IsFlagged) return;

            cell.IsRevealed = true;
            currentSpoils += 5 * currentLevel;

            if (cell.NeighborMines == 0)
            {
                for (int dr = -1; dr <= 1; dr++)
                    for (int dc = -1; dc <= 1; dc++)
                        RevealCell(r + dr, c + dc);
            }
        }

        private void HandleFlag()
        {
            Cell cell = board[cursor.Y, cursor.X];
            if (cell.IsRevealed) return;
            // Flags only mark cells: HandleReveal refuses flagged cells, and flagging does not
            // refill the timer.
            cell.IsFlagged = !cell.IsFlagged;
            SfxLogic.FireSfx("Menu_Action");
        }

        private void HandleCashOut()
        {
            // Cashing out is allowed at any point during play, and ProcessResult pays out
            // everything earned so far.
            _isExecuting = false;
            ProcessResult();
        }

        private void CheckLevelComplete()
        {
            // A level is won when every non-mine cell is revealed, whatever the flags show; on
            // level 3 the win adds a bonus of 300.
            bool won = true;
            for (int r = 0; r < BoardSize; r++)
                for (int c = 0; c < BoardSize; c++)
                    if (!board[r, c].IsMine && !board[r, c].IsRevealed)
                    {
                        won = false;
                        break;
                    }
            if (won)
            {
                levelComplete = true;
                currentSpoils += 100 * currentLevel;
                gameMessage = "★★★ LEVEL COMPLETE! ★★★";
                SfxLogic.FireSfx("Pickup_Artifact");
            }
        }

        /// <summary>
        /// Both callers pass false. The loss branch reveals every mine so DrawBoard shows them, and
        /// the spoils are still paid when the player exits.
        /// </summary>
        private void GameOver(bool win)
        {
            gameOver = true;
            if (!win)
            {
                gameMessage = $"╳╳╳ BOOM! YOU LOSE ╳╳╳ - Spoils Earned: {currentSpoils}";
                SfxLogic.FireSfx("Punch1");
                for (int r = 0; r < BoardSize; r++)
                    for (int c = 0; c < BoardSize; c++)
                    {
                        var cell = board[r, c];
                        if (cell.IsMine) cell.IsRevealed = true;
                    }
            }
        }

        private bool IsInside(int r, int c) => r >= 0 && r < BoardSize && c >= 0 && c < BoardSize;

        public override void ProcessResult()
        {
            // Spoils are added only when the context chain down to Facts exists and the total is
            // positive, so a lost round still pays what it earned.
            if (ocx?.ctx_Rationale?.State?.Facts != null && currentSpoils > 0)
            {
                ocx.ctx_Rationale.State.Facts.Spoils += currentSpoils;
            }

            // Outside the bonus selector, the world scene, colours and music are restored from the
            // rationale.
            if (!MP_BonusSelector.inSelector)
            {
                ActionFactory.SetAnimatedForeground(new ScenePackage() { Raster = GameEngine.Foreground_SubRaster, Name = "SCENE_World", ctx_rationale = ocx?.ctx_Rationale });
                ColorLogic.UpdateColor(ocx?.ctx_Rationale);
                MusicLogic.UpdateMusic(ocx?.ctx_Rationale);
            }
        }

        private void DrawMenu()
        {
            int menuWidth = 16;
            int menuHeight = 6;
            // On the 64x23 box the menu sits at 24,8 and covers columns 24-39 and rows 8-13,
            // overlapping the right edge of the board and the start of the sidebar.
            int menuX = WorkLayer.Width / 2 - menuWidth / 2;
            int menuY = WorkLayer.Height / 2 - menuHeight / 2;

            // Fill the menu entirely to cover board and sidebar
            for (int r = 0; r < menuHeight; r++)
            {
                for (int c = 0; c < menuWidth; c++)
                {
                    WorkLayer.WriteChar(' ', menuX + c, menuY + r);
                    scene.ColorizeRegion(menuX + c, menuY + r, 1, 1, ConsoleColor.DarkBlue, ConsoleColor.White);
                }
            }

            scene.ColorizeRegion(menuX, menuY, menuWidth, menuHeight, ConsoleColor.DarkBlue, ConsoleColor.White);

            WorkLayer.WriteText("╔══════════════╗", menuX, menuY);
            for (int r = 1; r < menuHeight - 1; r++)
                WorkLayer.WriteText("║              ║", menuX, menuY + r);
            WorkLayer.WriteText("╚══════════════╝", menuX, menuY + menuHeight - 1);

            string opt1 = "DIG";
            // The second entry reads UNFLAG when the cell under the cursor already has a flag,
            // matching the toggle in HandleFlag.
            string opt2 = board[cursor.Y, cursor.X].IsFlagged ? "UNFLAG" : "FLAG";

            WorkLayer.WriteText(opt1, menuX + 2, menuY + 2);
            WorkLayer.WriteText(opt2, menuX + 2, menuY + 3);

            // The ">" marker lands on row menuY+2 for DIG and on menuY+3 for the flag entry.
            int cursorY = menuY + 2 + menuSelection;
            WorkLayer.WriteText(">", menuX + 1, cursorY);
            scene.ColorizeRegion(menuX + 1, cursorY, 1, 1, ConsoleColor.DarkBlue, ConsoleColor.Yellow);
        }

        /// <summary>
        /// Uses the same size and position arithmetic as DrawMenu, so the two must stay in step for
        /// the blank, black-background rectangle to cover exactly the menu's area.
        /// </summary>
        private void ClearMenuArea()
        {
            int menuWidth = 16;
            int menuHeight = 6;
            int menuX = WorkLayer.Width / 2 - menuWidth / 2;
            int menuY = WorkLayer.Height / 2 - menuHeight / 2;

            for (int r = 0; r < menuHeight; r++)
            {
                for (int c = 0; c < menuWidth; c++)
                {
                    WorkLayer.WriteChar(' ', menuX + c, menuY + r);
                    scene.ColorizeRegion(menuX + c, menuY + r, 1, 1, ConsoleColor.Black, ConsoleColor.White);
                }
            }
        }
    }
}
