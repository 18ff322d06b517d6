/*
 * Runs an 8x8 minesweeper bonus round as a Microprogram. Init stores the context, builds a 64x23
 * raster, starts level 1 and turns the mouse on, after saving whether it was already on. Each
 * ProcessFrame first counts down a short intro that shows the BONUS glyph, then redraws the board,
 * the sidebar and any end-of-level message, and always ends by calling SendKey to read input.
 * SendKey moves the cursor to the hovered cell, consumes clicks, and routes them by state (game
 * over, level complete, playing) to dig, flag, next level or exit. Mines are placed on the first
 * dig of each level, and spoils grow with each revealed cell and each cleared level.
 */
using System;
using System.Drawing;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    /// <summary>
    /// All game state lives in instance fields shared by the drawing and input methods, so one
    /// instance holds one bonus session; currentLevel and currentSpoils carry across levels, while
    /// StartLevel resets the rest.
    /// </summary>
    public class MP_BonusMinesweeper_Mouse : Microprogram
    {
        // ==========================
        // 1) Microprogram boilerplate
        // ==========================
        private bool _isExecuting = false;
        /// <summary>
        /// Set in Init and used later for the rationale state; ProcessFrame's own ocx parameter
        /// shadows this field inside that method.
        /// </summary>
        private OperationContext ocx = null;
        private ScenePackage scene = null;
        /// <summary>
        /// Sized boxSizeX by boxSizeY; every draw call writes into WorkLayer using coordinates
        /// relative to this raster, not to the terminal.
        /// </summary>
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;

        private Glyph bonusGlyph = null;
        /// <summary>
        /// Intro frame counter, reset to 20 by StartLevel so each new level replays the intro
        /// before the board appears.
        /// </summary>
        private int preStart = 20;

        // ==========================
        // 2) Game State
        // ==========================
        private const int BoardSize = 8;
        /// <summary>
        /// One board square. NeighborMines is only filled in for non-mine cells, once PlaceMines
        /// has run.
        /// </summary>
        private class Cell
        {
            public bool IsMine { get; set; }
            public bool IsRevealed { get; set; }
            public bool IsFlagged { get; set; }
            public int NeighborMines { get; set; }
        }

        // Use [row, col] indexing for the array
        private Cell[,] board = new Cell[BoardSize, BoardSize];
        /// <summary>
        /// Point.X holds the column and Point.Y the row, so board lookups read board[cursor.Y,
        /// cursor.X].
        /// </summary>
        private Point cursor = new Point(0, 0); // (col, row)

        private int currentLevel = 1;
        private int currentSpoils = 0;
        private int baseMines = 8; // Our minimum mines at level 1

        private bool gameOver = false;
        private bool levelComplete = false;
        private string statusMessage = "Use mouse: Left-click = DIG, Right-click = FLAG";
        private string gameMessage = string.Empty;
        private Random rng = new Random();
        /// <summary>
        /// True until the first dig of a level; while it stays true the board holds no mines, which
        /// lets PlaceMines keep the first dug cell and its neighbors clear.
        /// </summary>
        private bool firstClick = true;

        // We'll store whether mouse was originally enabled,
        // to restore it as we close out.
        private bool mouseWasEnabled = false;

        private const int BoardOriginX = 2;
        private const int BoardOriginY = 2;

        // Keep original cell size - 4x2 works great for mouse input
        private const int CellWidth = 4;
        private const int CellHeight = 2;

        // Board: 8 x 4 = 32, 8 x 2 = 16
        private int BoardPixelWidth => BoardSize * CellWidth;   // 32
        private int BoardPixelHeight => BoardSize * CellHeight; // 16

        // Viewport dimensions
        public override int boxSizeX { get => 64; }   // 2 + 32 + 30 = 64
        public override int boxSizeY { get => 23; }  // 2 + 16 + 4 + 1 = 23
        public override bool isExecuting { get => _isExecuting; }

        /// <summary>
        /// Calculate viewport offset to center viewport in terminal
        /// </summary>
        private int ViewportOffsetX => (120 - boxSizeX) / 2;
        /// <summary>
        /// With the 120x30 terminal size used here, the offsets come to (120-64)/2 = 28 and
        /// (30-23)/2 = 3; SendKey subtracts these to turn terminal mouse coordinates into raster
        /// coordinates.
        /// </summary>
        private int ViewportOffsetY => (30 - boxSizeY) / 2;

        /// <summary>
        /// Nothing resets this flag, so the music starts only once per instance, even when later
        /// levels replay the intro.
        /// </summary>
        private bool musicStarted = false;

        // ==========================
        // 3) Init
        // ==========================
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            // Create Local Raster
            localRaster = new Raster(boxSizeX, boxSizeY);
            // WorkLayer is the only layer drawn into; ProcessFrame fills it with spaces at the
            // start of every frame, so each frame is redrawn from scratch.
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            bonusGlyph = new Glyph("BONUS");
            currentLevel = 1;
            currentSpoils = 0;
            // StartLevel runs before the mouse is enabled, so the board and cursor are ready by
            // the time the first ProcessFrame reads input.
            StartLevel();

            MusicLogic.StopMusic();
            SfxLogic.FireSfx("BonusSfx");

            // Saved so that ProcessResult can turn the mouse back off only when it was off before
            // this round began.
            mouseWasEnabled = MouseHelper.MouseEnabled;
            MouseHelper.Enable();

            ocx.ctx_Rationale.State.Context = GameContext.WORLD;
            ActionFactory.SetAnimatedBackground(new ScenePackage
            {
                Raster = GameEngine.Background_SubRaster,
                Name = "BG_JsPort_FIELD_FireParticles",
                ctx_rationale = ocx.ctx_Rationale
            });
        }

        /// <summary>
        /// Resets per-level state and the intro countdown but keeps currentLevel and currentSpoils.
        /// The board is cleared of mines here; they are placed later, on the first dig.
        /// </summary>
        private void StartLevel()
        {
            preStart = 20;
            gameOver = false;
            levelComplete = false;
            gameMessage = string.Empty;
            statusMessage = $"Level {currentLevel} - Left-click to DIG, Right-click to FLAG";
            // With BoardSize 8 this puts the cursor on column 4, row 4, just below and right of
            // the board's center.
            cursor = new Point(BoardSize/2, BoardSize/2);
            firstClick = true;

            InitializeBoard();
        }

        /// <summary>
        /// Replaces every cell with a fresh Cell, which clears mines, reveals, flags and neighbor
        /// counts left over from the previous level.
        /// </summary>
        private void InitializeBoard()
        {
            for (int r = 0; r < BoardSize; r++)
            {
                for (int c = 0; c < BoardSize; c++)
                {
                    board[r, c] = new Cell();
                }
            }
        }

        /// <summary>
        /// Randomly place mines AVOIDING the cell at (safeRow, safeCol) and its direct neighbors.
        /// This ensures the chosen click is never a bomb on the first reveal.
        /// Once done placing them "cleanly," we then go back and compute NeighborMines.
        /// </summary>
        private void PlaceMines(int safeRow, int safeCol)
        {
            // Mine count grows by one per level: level 1 has 8, level 5 has 12. The cap keeps the
            // count within the cells outside the safe area around the first click.
            int totalMines = baseMines + (currentLevel - 1);
            int placed = 0;
            // The safe area is the 3x3 block around the first dig, clipped at the board edges. For
            // a corner click at (0,0), rows 0..1 times columns 0..1 give 4 cells, so 64 - 4 = 60;
            // for (4,4) the full 3x3 gives 64 - 9 = 55. The cap first applies at level 49, where 8
            // + 48 = 56 mines exceed 55.
            int maxSquares = (BoardSize * BoardSize)
                - ((Math.Min(safeRow + 1, BoardSize - 1) - Math.Max(safeRow - 1, 0) + 1)
                   * (Math.Min(safeCol + 1, BoardSize - 1) - Math.Max(safeCol - 1, 0) + 1)); // cells outside the safe area
            if (totalMines > maxSquares)
                totalMines = maxSquares;

            // 1) Place mines without touching the first-click area.
            while (placed < totalMines)
            {
                // Random draws repeat until enough mines are placed. Cells that are already mines
                // or that lie in the safe block are skipped, and the cap above keeps the loop able
                // to finish.
                int rr = rng.Next(BoardSize);
                int cc = rng.Next(BoardSize);
                // Check if cell is not a mine and lies outside the 3x3 area around the first click:
                if (!board[rr, cc].IsMine
                    && (Math.Abs(rr - safeRow) > 1 || Math.Abs(cc - safeCol) > 1))
                {
                    board[rr, cc].IsMine = true;
                    placed++;
                }
            }

            // 2) Now that the mines are placed, assign neighbor counts to non-mine cells
            for (int i = 0; i < BoardSize; i++)
            {
                for (int j = 0; j < BoardSize; j++)
                {
                    // The dug cell's neighbors all lie in the safe block, so its count is always
                    // 0. That makes the first dig flood-fill outward through RevealCell.
                    if (!board[i, j].IsMine)
                    {
                        board[i, j].NeighborMines = CountNeighborMines(i, j);
                    }
                }
            }
        }

        private int CountNeighborMines(int row, int col)
        {
            // Counts mines among the up to eight surrounding cells; IsInside drops positions off
            // the board, so a corner cell checks only three neighbors.
            int count = 0;
            for (int rr = -1; rr <= 1; rr++)
            {
                for (int cc = -1; cc <= 1; cc++)
                {
                    // Skips the cell itself, so the count covers neighbors only.
                    if (rr == 0 && cc == 0) continue;
                    int nr = row + rr;
                    int nc = col + cc;
                    if (IsInside(nr, nc) && board[nr, nc].IsMine)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        // ==========================
        // 4) Main Loop: ProcessFrame
        // ==========================
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // Clear local raster
            WorkLayer.FillLayer(' ');

            // The countdown runs from 20. Once it is decremented, values 19 down to 3 draw the
            // glyph, which gives 17 glyph frames followed by 3 blank frames. The board is first
            // drawn on the frame after preStart reaches 0.
            if (preStart > 0)
            {
                preStart--;
                if (preStart >= 3)
                {
                    // Centers the glyph: half the layer size minus half the glyph size on each
                    // axis.
                    int bonusX = (WorkLayer.Width / 2) - (bonusGlyph.size.Width / 2);
                    int bonusY = (WorkLayer.Height / 2) - (bonusGlyph.size.Height / 2);
                    WorkLayer.DrawGlyph(bonusGlyph, bonusX, bonusY, false);
                }

                // Input is still read during the intro, so hovering and clicks are handled even
                // though the board is not yet drawn.
                SendKey(scene);
                return WorkLayer.GetRaster();
            }
            else
            {
                // Start music on the first real-time frame
                if (!musicStarted)
                {
                    // Music starts here rather than in Init, so the BonusSfx played in Init is
                    // heard without music behind it during the intro.
                    musicStarted = true;
                    MusicLogic.PlayMusic("StepgateWebspace");
                }

                // 1) Draw board
                DrawBoard();

                // 2) Draw sidebar (level, spoils, mines)
                DrawSidebar();

                // 3) If game is over, overlay message
                if (gameOver || levelComplete)
                {
                    // Draw message below the board
                    int infoY = BoardOriginY + BoardPixelHeight + 1;
                    // The message goes on row 2 + 16 + 1 = 19, just below the board. Its
                    // instruction goes on row 21, the same row DrawSidebar uses for the status
                    // message. Because this overlay is drawn after DrawSidebar, it replaces the
                    // status text on that row, and the padding to 50 clears what it covered.
                    int fieldWidth = 50; // Width for message display

                    // Clear line 1 with padding
                    string paddedMsg1 = gameMessage.PadRight(fieldWidth);
                    WorkLayer.WriteText(paddedMsg1, BoardOriginX, infoY);

                    // Clear line 2 with padding
                    string nextInstruction = levelComplete ? "Click for Next Level." : "Click to exit.";
                    // The wording matches SendKey's routing: in the level-complete state a left
                    // click advances, and in the game-over state a left click ends the round.
                    string paddedMsg2 = nextInstruction.PadRight(fieldWidth);
                    WorkLayer.WriteText(paddedMsg2, BoardOriginX, infoY + 2);
                }

                SendKey(scene);
                return WorkLayer.GetRaster();
            }
        }

        /// <summary>
        /// Draw the board state into the local raster using 4x2 cells at origin.
        /// </summary>
        private void DrawBoard()
        {
            // Each cell picks its colors and label from its state in priority order: revealed
            // (mine or number), then flagged, then hidden.
            for (int r = 0; r < BoardSize; r++)
            {
                for (int c = 0; c < BoardSize; c++)
                {
                    Cell cell = board[r, c];
                    ConsoleColor fg = ConsoleColor.Gray;
                    ConsoleColor bg = ConsoleColor.Black;

                    string label = " ";

                    // Revealed cells with zero neighbor mines keep the blank label and only get
                    // the dark gray background.
                    if (cell.IsRevealed)
                    {
                        bg = ConsoleColor.DarkGray;
                        if (cell.IsMine)
                        {
                            label = "*";
                            fg = ConsoleColor.Black;
                            bg = ConsoleColor.Red;
                        }
                        else if (cell.NeighborMines > 0)
                        {
                            label = cell.NeighborMines.ToString();
                            fg = GetNumberColor(cell.NeighborMines);
                        }
                    }
                    else if (cell.IsFlagged)
                    {
                        label = "F";
                        fg = ConsoleColor.Red;
                    }
                    else
                    {
                        label = "o";
                        fg = ConsoleColor.DarkGray;
                    }

                    // Highlight cursor with dark yellow background
                    if (cursor.X == c && cursor.Y == r)
                    {
                        // Applied after the state colors, so the cursor highlight replaces any
                        // background, including a revealed mine's red.
                        bg = ConsoleColor.DarkYellow;
                    }

                    // Draw cell using 4x2 at origin's absolute position
                    int absStartX = BoardOriginX + c * CellWidth;
                    // Column c covers raster columns 2 + 4c to 5 + 4c, and row r covers raster
                    // rows 2 + 2r and 3 + 2r; SendKey inverts this same mapping.
                    int absStartY = BoardOriginY + r * CellHeight;

                    FillCell(absStartX, absStartY, bg);

                    // Center text horizontally in the top row of the cell
                    if (!string.IsNullOrWhiteSpace(label))
                    {
                        // With CellWidth 4 the label lands at offset 2, the third of the four
                        // columns, in the cell's top row. The second row stays blank.
                        int textX = absStartX + (CellWidth / 2);
                        int textY = absStartY;
                        WorkLayer.WriteText(label, textX, textY);
                        scene.ColorizeRegion(textX, textY, label.Length, 1, bg, fg);
                    }
                }
            }
        }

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
            // 2 + 32 + 4 = 38, leaving four blank columns between the board's right edge and the
            // sidebar.
            int sidebarX = BoardOriginX + BoardPixelWidth + 4;
            int startY = BoardOriginY;

            WorkLayer.WriteText("═══ MINESWEEPER ═══", sidebarX, startY);
            // The width of 19 matches the title's character count, so only the title is recolored.
            scene.ColorizeRegion(sidebarX, startY, 19, 1, ConsoleColor.Black, ConsoleColor.White);

            WorkLayer.WriteText($"Level: {currentLevel}", sidebarX, startY + 2);
            WorkLayer.WriteText($"Spoils: {currentSpoils}", sidebarX, startY + 3);

            // This recomputes the same formula as PlaceMines but without its cap. Shown mines
            // equal the total minus flags, which goes negative if more flags are placed than there
            // are mines.
            int totalMines = baseMines + (currentLevel - 1);
            int flagsPlaced = 0;
            // Iterates every cell of the 2D array regardless of rank; flags on any cell count,
            // including those placed before the first dig has placed mines.
            foreach (Cell c in board)
            {
                if (c.IsFlagged) flagsPlaced++;
            }
            WorkLayer.WriteText($"Mines: {totalMines - flagsPlaced}", sidebarX, startY + 5);

            WorkLayer.WriteText("─────────────────", sidebarX, startY + 7);
            WorkLayer.WriteText("CONTROLS:", sidebarX, startY + 8);
            WorkLayer.WriteText("Mouse -> Hover", sidebarX, startY + 9);
            WorkLayer.WriteText("Left Click -> DIG", sidebarX, startY + 10);
            WorkLayer.WriteText("Right Click -> FLAG", sidebarX, startY + 11);
            WorkLayer.WriteText("Back -> Cash Out", sidebarX, startY + 12);

            WorkLayer.WriteText("─────────────────", sidebarX, startY + 14);
            WorkLayer.WriteText("LEGEND:", sidebarX, startY + 15);
            WorkLayer.WriteText("* = Mine", sidebarX, startY + 16);
            scene.ColorizeRegion(sidebarX, startY + 16, 1, 1, ConsoleColor.Red, ConsoleColor.Black);
            WorkLayer.WriteText("F = Flag", sidebarX, startY + 17);
            scene.ColorizeRegion(sidebarX, startY + 17, 1, 1, ConsoleColor.Black, ConsoleColor.Red);
            WorkLayer.WriteText("o = Hidden", sidebarX, startY + 18);
            scene.ColorizeRegion(sidebarX, startY + 18, 1, 1, ConsoleColor.Black, ConsoleColor.DarkGray);

            // Draw status message at bottom
            int msgY = BoardOriginY + BoardPixelHeight + 3;
            int fieldWidth = 50; // Width for message display
            string paddedStatus = statusMessage.PadRight(fieldWidth);
            // The colored band starts at BoardOriginX and is 50 wide, while the text is written
            // two columns further right. The status row is 2 + 16 + 3 = 21.
            scene.ColorizeRegion(BoardOriginX, msgY, fieldWidth, 1, ConsoleColor.DarkGray, ConsoleColor.White);
            WorkLayer.WriteText(paddedStatus, BoardOriginX + 2, msgY);
        }

        /// <summary>
        /// Fill a 4x2 cell with the specified background color.
        /// </summary>
        private void FillCell(int startX, int startY, ConsoleColor bg)
        {
            // Paints all eight characters of a 4x2 cell with spaces and the background color,
            // which wipes any earlier text in the cell before the label is written.
            for (int row = 0; row < CellHeight; row++)
            {
                for (int col = 0; col < CellWidth; col++)
                {
                    int absX = startX + col;
                    int absY = startY + row;
                    WorkLayer.WriteChar(' ', absX, absY);
                    scene.ColorizeRegion(absX, absY, 1, 1, bg, ConsoleColor.White);
                }
            }
        }

        // ==========================
        // 5) Input Handling
        // ==========================
        public override void SendKey(ScenePackage scene)
        {
            // Update cursor position from mouse if within board bounds
            if (MouseHelper.MouseEnabled && MouseHelper.MouseX >= 0 && MouseHelper.MouseY >= 0)
            {
                // Mouse is in terminal coordinates, convert to viewport-relative
                int viewportX = MouseHelper.MouseX - ViewportOffsetX;
                // Example: mouse at (40, 8) gives viewport (12, 5). Row 5 is past the origin, so
                // it becomes 4, and X becomes 13. That maps to column (13-2)/4 = 2 and row (4-2)/2
                // = 1.
                int viewportY = MouseHelper.MouseY - ViewportOffsetY;

                // Vertical correction for rows below the board origin
                if (viewportY > BoardOriginY)
                {
                    viewportY--;
                }

                // Horizontal correction
                viewportX += 1;

                // Map mouse position to board coordinates
                if (viewportX >= BoardOriginX && viewportX < BoardOriginX + BoardPixelWidth &&
                    viewportY >= BoardOriginY && viewportY < BoardOriginY + BoardPixelHeight)
                {
                    // Integer division maps the four columns and two rows of a cell to the same
                    // board index, so hovering anywhere inside a cell selects it.
                    int col = (viewportX - BoardOriginX) / CellWidth;
                    int row = (viewportY - BoardOriginY) / CellHeight;

                    col = Math.Clamp(col, 0, BoardSize - 1);
                    row = Math.Clamp(row, 0, BoardSize - 1);

                    if (cursor.X != col || cursor.Y != row)
                        cursor = new Point(col, row);
                }
            }

            // Left click = reveal (DIG)
            // Right click = flag toggle
            bool doReveal = MouseHelper.MouseLeft ?? false;
            // Null counts as no click, so a missing reading is treated the same as an unpressed
            // button.
            bool doFlag = MouseHelper.MouseRight ?? false;

            // Clearing the button state consumes the click, so a single press acts once rather
            // than on every frame it stays set.
            if (doReveal) MouseHelper.MouseLeft = null;
            if (doFlag) MouseHelper.MouseRight = null;

            // Game over and level complete take priority over digging and flagging. In those
            // states clicks and keys only end the round or advance, and a right click is consumed
            // but ignored.
            if (gameOver)
            {
                // Left click bails out of game
                if (doReveal)
                {
                    _isExecuting = false;
                }
                else if (scene.fn_input == ConsoleKey.Enter || scene.fn_input == ConsoleKey.Backspace)
                {
                    _isExecuting = false;
                    scene.fn_input = null;
                }
            }
            else if (levelComplete)
            {
                // Left click or Enter proceeds to next level
                if (doReveal)
                {
                    // Advancing keeps spoils and raises the mine count by one. StartLevel also
                    // resets preStart, so the intro plays again before the new board.
                    currentLevel++;
                    StartLevel();
                }
                else
                {
                    if (scene.fn_input == ConsoleKey.Enter)
                    {
                        currentLevel++;
                        StartLevel();
                        scene.fn_input = null;
                    }
                    else if (scene.fn_input == ConsoleKey.Backspace)
                    {
                        _isExecuting = false;
                        scene.fn_input = null;
                    }
                }
            }
            // Mouse reveal/flag
            else if (doReveal)
            {
                // A left click wins over a right click in the same frame; the right click was
                // already consumed above, so it is dropped.
                HandleReveal();
            }
            else if (doFlag)
            {
                HandleFlag();
            }
            else
            {
                // Keyboard input
                var key = scene.fn_input;
                // The key is consumed before it is handled, so every key is acted on once and keys
                // with no case are discarded.
                scene.fn_input = null;

                if (key == null)
                    return;

                switch (key)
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
                        HandleReveal();
                        break;
                    case ConsoleKey.Spacebar:
                        HandleFlag();
                        break;
                    case ConsoleKey.Backspace:
                        HandleCashOut();
                        break;
                }
            }
        }

        private void MoveCursor(int dx, int dy)
        {
            // Clamping keeps the cursor on the board. At an edge the position stays the same, but
            // the move sound still plays.
            int newCol = Math.Clamp(cursor.X + dx, 0, BoardSize - 1);
            int newRow = Math.Clamp(cursor.Y + dy, 0, BoardSize - 1);
            cursor = new Point(newCol, newRow);
            SfxLogic.FireSfx("Menu_Move");
        }

        private void HandleReveal()
        {
            // Acts on the cursor cell, which for mouse input was set from the hover position
            // earlier in the same SendKey call.
            Cell cell = board[cursor.Y, cursor.X];
            if (cell.IsFlagged || cell.IsRevealed)
            {
                statusMessage = "Cannot dig here.";
                return;
            }

            // If this is the very first click, place mines now (safeRow=cursor.Y, safeCol=cursor.X)
            if (firstClick)
            {
                // The cell reference above stays valid because PlaceMines only changes properties
                // of existing Cell objects and does not replace them.
                PlaceMines(cursor.Y, cursor.X);
                firstClick = false;
            }

            // Because the first dig's safe block holds no mines, this branch is only reached on a
            // later dig.
            if (cell.IsMine)
            {
                // Reveal this mine as red and lose
                cell.IsRevealed = true;
                GameOver(false);
            }
            else
            {
                // The dug cell is revealed through RevealCell, so it earns spoils and, with a
                // count of 0, starts the flood-fill.
                RevealCell(cursor.Y, cursor.X);
                SfxLogic.FireSfx("Menu_Select");

                CheckLevelComplete();
            }
        }

        private void RevealCell(int r, int c)
        {
            // Returns quietly for out-of-board positions, already revealed cells and flagged
            // cells. These stop the recursion: each cell is revealed at most once, and flags block
            // the flood.
            if (!IsInside(r, c)) return;

            Cell cell = board[r, c];
            if (cell.IsRevealed || cell.IsFlagged)
                return;

            cell.IsRevealed = true;
            // Every newly revealed cell pays 5 times the level. On level 3 a dig that floods 10
            // cells adds 150 spoils.
            currentSpoils += (5 * currentLevel);

            // If zero neighbors, flood-fill
            if (cell.NeighborMines == 0)
            {
                // Recurses into all nine positions, including the cell itself, which returns at
                // once since it is already revealed. Flooding only continues from cells whose
                // count is 0.
                for (int rr = -1; rr <= 1; rr++)
                {
                    for (int cc = -1; cc <= 1; cc++)
                    {
                        RevealCell(r + rr, c + cc);
                    }
                }
            }
        }

        private void HandleFlag()
        {
            // Only unrevealed cells can be flagged. Flagged cells then block both digging and the
            // flood-fill until the flag is removed.
            Cell cell = board[cursor.Y, cursor.X];
            if (cell.IsRevealed)
            {
                statusMessage = "Cannot flag revealed cell.";
                return;
            }

            // Right-clicking the same cell again toggles the flag off; the state is flipped in
            // place rather than set.
            cell.IsFlagged = !cell.IsFlagged;
            SfxLogic.FireSfx("Menu_Action");
            statusMessage = cell.IsFlagged ? "Cell flagged." : "Flag removed.";
        }

        private void HandleCashOut()
        {
            // This sets _isExecuting to false directly and leaves currentSpoils as it is; the
            // status text is only seen if another frame is drawn.
            statusMessage = $"Cashing out with {currentSpoils} spoils.";
            _isExecuting = false;
        }

        private void CheckLevelComplete()
        {
            // A level is complete when every non-mine cell is revealed. Flags play no part, and
            // mines do not need to be flagged.
            bool allSafe = true;
            for (int r = 0; r < BoardSize; r++)
            {
                for (int c = 0; c < BoardSize; c++)
                {
                    if (!board[r, c].IsMine && !board[r, c].IsRevealed)
                    {
                        allSafe = false;
                        // This break leaves only the inner loop; the outer loop keeps scanning,
                        // but allSafe stays false, so the result is the same.
                        break;
                    }
                }
            }

            if (allSafe)
            {
                levelComplete = true;
                // The completion bonus is 100 times the level, added on top of the per-cell
                // spoils; clearing level 2 adds 200.
                currentSpoils += (100 * currentLevel);
                gameMessage = "★★★ LEVEL COMPLETE! ★★★";
                SfxLogic.FireSfx("Pickup_Artifact");
            }
        }

        private void GameOver(bool win)
        {
            // Setting gameOver makes SendKey route the next left click, Enter or Backspace to
            // ending the round.
            gameOver = true;
            if (!win)
            {
                // Reveal all mines
                gameMessage = $"╳╳╳ BOOM! YOU LOSE ╳╳╳ - Spoils Earned: {currentSpoils}";
                SfxLogic.FireSfx("Punch1");
                // Every mine is revealed, so DrawBoard shows them all with the red mine style.
                // Flags stay set, but the revealed state takes priority when drawing.
                foreach (var cell in board)
                {
                    if (cell.IsMine)
                        cell.IsRevealed = true;
                }
            }
        }

        /// <summary>
        /// Bounds check used by the neighbor counting and the flood-fill, so both can step past the
        /// board's edges without indexing outside the array.
        /// </summary>
        private bool IsInside(int r, int c) =>
            r >= 0 && r < BoardSize && c >= 0 && c < BoardSize;

        public override void ProcessResult()
        {
            // Once done, re-enable game logic
            _isExecuting = false;
            // The mouse is only disabled if Init found it off, which returns MouseHelper to the
            // state it had before this round.
            if (!mouseWasEnabled)
                MouseHelper.Disable();
        }
    }
}
