/*
 * Runs a checkers game against a computer opponent inside a 64×23 character box that is redrawn
 * every frame. Init builds the raster, resets the board, turns on mouse input and sets the
 * background. Each ProcessFrame call shows a short BONUS intro, then draws the board and sidebar,
 * plays any pending computer turn and finally calls SendKey. SendKey turns mouse hover, clicks and
 * arrow, Enter and Backspace keys into cursor moves, piece selection and moves. These share the
 * board array and the selection, turn and game-over fields with the move generator and the AI
 * routine. Clearing _isExecuting ends the minigame, and ProcessResult restores the earlier mouse
 * state.
 */
using StepBack.Models;
using StepBack.WorldEmulator;
using System.Drawing;
using System.Linq;
using System;
using System.Collections.Generic;
using StepBack.Helpers;
using StepBack.Rendering.Sound;
using StepBack.Rendering;
using StepBack.Rendering.Midi;
using StepBack.Game;

namespace StepBack.ActionFactories.Microprograms
{
    /// <summary>
    /// ASCII-art styled Checkers minigame - MOUSE SUPPORT VERSION
    /// Uses mouse clicking to select pieces and destinations
    /// Also supports keyboard arrows with Enter to confirm
    /// </summary>
    public class MP_BonusCheckers_Mouse : Microprogram
    {
        /// <summary>
        /// Reported through isExecuting. Init sets it, and it is cleared by exiting after game
        /// over, by backing out with nothing selected, or by ProcessResult.
        /// </summary>
        private bool _isExecuting = false;
        private OperationContext ocx = null;
        /// <summary>
        /// Scene package given to Init; the drawing code colours cells through it, and ProcessFrame
        /// passes this same package to SendKey.
        /// </summary>
        private ScenePackage scene = null;

        private Raster localRaster = null;
        private CharLayer WorkLayer = null;
        private Glyph bonusGlyph = null;
        /// <summary>
        /// Intro countdown in frames. ProcessFrame decrements it first and shows the glyph while
        /// the result is 3 or more, so 20 gives 17 glyph frames and then 3 blank frames before the
        /// game starts.
        /// </summary>
        private int preStart = 20;
        /// <summary>
        /// Stops the MIDI track from restarting every frame; it is set when the intro ends and
        /// ResetGame does not clear it.
        /// </summary>
        private bool musicStarted = false;

        /// <summary>
        /// Player men move toward row 0 and computer men toward row 7; kings of either side move
        /// both ways.
        /// </summary>
        private enum Piece
        {
            Empty = 0,
            PlayerMan = 1,
            PlayerKing = 2,
            AIMan = 3,
            AIKing = 4
        }

        /// <summary>
        /// Indexed [row, col], while every Point in this class holds X = column and Y = row, so
        /// lookups read board[p.Y, p.X].
        /// </summary>
        private Piece[,] board = new Piece[BoardSize, BoardSize];
        /// <summary>
        /// Cursor cell as (column, row). It starts at (0, 7), a dark square that holds a player man
        /// at the start.
        /// </summary>
        private Point cursor = new Point(0, 7);
        /// <summary>
        /// Cell of the piece whose moves are highlighted; null while nothing is selected.
        /// </summary>
        private Point? selectedSquare = null;
        /// <summary>
        /// Legal moves of the selected piece. DrawBoard tints their landing cells, and
        /// TryApplyPlayerMove accepts only a cursor that matches one of their To points.
        /// </summary>
        private List<Move> highlightedMoves = new List<Move>();
        /// <summary>
        /// True while the selected piece must capture, either because a capture was forced when it
        /// was picked or because it is in the middle of a chain; HandleBack will not drop the
        /// selection in this state.
        /// </summary>
        private bool chainCaptureLocked = false;
        /// <summary>
        /// False from the end of the player's move until RunAiTurn finishes; SendKey ignores
        /// gameplay input while it is false.
        /// </summary>
        private bool isPlayerTurn = true;
        /// <summary>
        /// Set when the turn passes to the computer and cleared at the start of RunAiTurn, so the
        /// computer moves once, on the frame after the player's move is drawn.
        /// </summary>
        private bool aiPendingMove = false;
        private bool gameOver = false;
        private string gameMessage = string.Empty;
        private string statusMessage = "Use mouse: click piece, then destination.";
        /// <summary>
        /// Refreshed by UpdatePieceCounts after each move, shown in the sidebar and read by
        /// CheckForGameOver.
        /// </summary>
        private int playerPieceCount = 0;
        private int aiPieceCount = 0;
        /// <summary>
        /// Breaks ties between equally ranked computer moves in ChooseAiMove.
        /// </summary>
        private Random rng = new Random();
        /// <summary>
        /// Mouse state from before Init turned the mouse on, so ProcessResult turns it off only if
        /// it was off beforehand.
        /// </summary>
        private bool mouseWasEnabled = false;

        /// <summary>
        /// The board is 8×8 cells, each 4 characters wide and 2 tall, starting at character (2, 2).
        /// BoardPixelWidth is 32 and BoardPixelHeight is 16, so the board covers columns 2–33 and
        /// rows 2–17.
        /// </summary>
        private const int BoardSize = 8;
        private const int BoardOriginX = 2;
        private const int BoardOriginY = 2;
        private const int CellWidth = 4;
        private const int CellHeight = 2;
        private int BoardPixelWidth => BoardSize * CellWidth;
        private int BoardPixelHeight => BoardSize * CellHeight;

        public override int boxSizeX => 64;
        public override int boxSizeY => 23;

        public override bool isExecuting => _isExecuting;

        /// <summary>
        /// These halve the spare width and height around the box, giving (120 - 64) / 2 = 28 and
        /// (30 - 23) / 2 = 3; SendKey subtracts them from the mouse position.
        /// </summary>
        private int ViewportOffsetX => (120 - boxSizeX) / 2;
        private int ViewportOffsetY => (30 - boxSizeY) / 2;

        /// <summary>
        /// Must run before the first ProcessFrame, because the layer, glyph, scene and board state
        /// it sets up are used there.
        /// </summary>
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            bonusGlyph = new Glyph("BONUS", null, null);

            ResetGame();

            MusicLogic.StopMusic();
            SfxLogic.FireSfx("BonusSfx", null);

            // Enable mouse for this minigame
            mouseWasEnabled = MouseHelper.MouseEnabled;
            MouseHelper.Enable();

            ocx.ctx_Rationale.State.Context = GameContext.WORLD;
            ActionFactory.SetAnimatedBackground(new ScenePackage
            {
                Raster = GameEngine.Background_SubRaster,
                Name = "BG_JsPort_FIELD_DecayingLayers",
                ctx_rationale = ocx.ctx_Rationale
            });
        }

        private void ResetGame()
        {
            preStart = 20;
            isPlayerTurn = true;
            aiPendingMove = false;
            gameOver = false;
            gameMessage = string.Empty;
            statusMessage = "Click a piece to select.";
            selectedSquare = null;
            highlightedMoves.Clear();
            chainCaptureLocked = false;
            cursor = new Point(0, 7);

            InitializeBoard();
            UpdatePieceCounts();
        }

        /// <summary>
        /// Clears all 64 squares, then places 12 men per side on dark squares: rows 0–2 for the
        /// computer and rows 5–7 for the player. Each row has 4 dark squares; for example, row 0
        /// uses columns 1, 3, 5 and 7.
        /// </summary>
        private void InitializeBoard()
        {
            for (int row = 0; row < BoardSize; row++)
            {
                for (int col = 0; col < BoardSize; col++)
                {
                    board[row, col] = Piece.Empty;
                }
            }

            // AI pieces at top
            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < BoardSize; col++)
                {
                    if (IsDarkSquare(row, col))
                        board[row, col] = Piece.AIMan;
                }
            }

            // Player pieces at bottom
            for (int row = 5; row < BoardSize; row++)
            {
                for (int col = 0; col < BoardSize; col++)
                {
                    if (IsDarkSquare(row, col))
                        board[row, col] = Piece.PlayerMan;
                }
            }
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // Every frame starts from a blank layer and redraws everything, so no text from an
            // earlier frame remains.
            WorkLayer.FillLayer(' ');

            // During the intro the board is not drawn and the computer does not move, but SendKey
            // still handles input.
            if (preStart > 0)
            {
                preStart--;
                if (preStart >= 3)
                {
                    int centerX = WorkLayer.Width / 2 - bonusGlyph.size.Width / 2;
                    int centerY = WorkLayer.Height / 2 - bonusGlyph.size.Height / 2;
                    WorkLayer.DrawGlyph(bonusGlyph, centerX, centerY, false);
                }
                SendKey(scene);
                return WorkLayer.GetRaster();
            }

            if (!musicStarted)
            {
                musicStarted = true;
                MidiLogic.PlayMidi("RS_Heartless.mid");
            }

            // Drawing runs before RunAiTurn, so the frame that plays the computer's move still
            // shows the board as the player left it. The computer's move appears on the next
            // frame.
            DrawBoard();
            DrawSidebar();

            if (!gameOver && !isPlayerTurn && aiPendingMove)
            {
                RunAiTurn();
            }

            // Runs after DrawSidebar so the padded exit prompt on row 21 (2 + 16 + 3) covers the
            // status line written to the same row; the banner goes on row 19.
            if (gameOver)
            {
                int statusY = BoardOriginY + BoardPixelHeight + 1;
                WorkLayer.WriteText(gameMessage, BoardOriginX, statusY, false);
                WorkLayer.WriteText("Click to exit.                  ", BoardOriginX, statusY + 2, false);
            }

            // Input is handled last, so a move made here is drawn on the next frame.
            SendKey(scene);
            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Background colours are applied in a fixed order: square colour, piece colour,
        /// landing-cell tint, selected piece, then cursor. Each later rule overwrites the one
        /// before it.
        /// </summary>
        private void DrawBoard()
        {
            for (int row = 0; row < BoardSize; row++)
            {
                for (int col = 0; col < BoardSize; col++)
                {
                    Point cell = new Point(col, row);
                    Piece piece = board[row, col];
                    bool isDark = IsDarkSquare(row, col);

                    ConsoleColor fg = ConsoleColor.Gray;
                    ConsoleColor bg = isDark ? ConsoleColor.DarkGray : ConsoleColor.Black;

                    string symbol = string.Empty;
                    string crownMark = string.Empty;

                    switch (piece)
                    {
                        case Piece.PlayerMan:
                            symbol = "O";
                            fg = ConsoleColor.White;
                            bg = ConsoleColor.DarkBlue;
                            break;
                        case Piece.PlayerKing:
                            symbol = "K";
                            crownMark = "K";
                            fg = ConsoleColor.Yellow;
                            bg = ConsoleColor.DarkBlue;
                            break;
                        case Piece.AIMan:
                            symbol = "+";
                            fg = ConsoleColor.Cyan;
                            bg = ConsoleColor.DarkRed;
                            break;
                        case Piece.AIKing:
                            symbol = "X";
                            crownMark = "X";
                            fg = ConsoleColor.Magenta;
                            bg = ConsoleColor.DarkRed;
                            break;
                    }

                    if (highlightedMoves.Any(m => m.To == cell))
                    {
                        bg = ConsoleColor.DarkCyan;
                    }

                    if (selectedSquare.HasValue && selectedSquare.Value == cell)
                    {
                        bg = ConsoleColor.DarkGreen;
                    }

                    if (cursor == cell)
                    {
                        bg = ConsoleColor.DarkYellow;
                    }

                    // Example: column 3, row 5 starts at character (2 + 3·4, 2 + 5·2) = (14, 12).
                    int startX = BoardOriginX + col * CellWidth;
                    int startY = BoardOriginY + row * CellHeight;

                    FillCell(startX, startY, bg, isDark);

                    if (!string.IsNullOrEmpty(symbol))
                    {
                        // The piece letter sits in the second character of the cell's top line,
                        // and kings repeat it on the bottom line.
                        int symbolX = startX + 2 - 1;
                        int symbolY = startY;
                        WorkLayer.WriteText(symbol, symbolX, symbolY, false);
                        scene.ColorizeRegion(symbolX, symbolY, symbol.Length, 1, bg, fg);

                        if (!string.IsNullOrEmpty(crownMark))
                        {
                            int crownX = startX + 2 - 1;
                            int crownY = startY + 1;
                            WorkLayer.WriteText(crownMark, crownX, crownY, false);
                            scene.ColorizeRegion(crownX, crownY, crownMark.Length, 1, bg, ConsoleColor.White);
                        }
                    }
                }
            }
        }

        private void DrawSidebar()
        {
            // The sidebar starts 4 characters right of the board, at column 38.
            int sidebarX = BoardOriginX + BoardPixelWidth + 4;
            int sidebarY = BoardOriginY;

            WorkLayer.WriteText("═══ CHECKERS ═══", sidebarX, sidebarY, false);
            scene.ColorizeRegion(sidebarX, sidebarY, 16, 1, ConsoleColor.Black, ConsoleColor.White);

            WorkLayer.WriteText(isPlayerTurn ? "YOUR TURN" : "CPU TURN", sidebarX, sidebarY + 2, false);
            scene.ColorizeRegion(sidebarX, sidebarY + 2, 9, 1,
                isPlayerTurn ? ConsoleColor.DarkBlue : ConsoleColor.DarkRed, ConsoleColor.White);

            WorkLayer.WriteText($"Player: {playerPieceCount}", sidebarX, sidebarY + 4, false);
            WorkLayer.WriteText($"CPU: {aiPieceCount}", sidebarX, sidebarY + 5, false);

            WorkLayer.WriteText("─────────────────", sidebarX, sidebarY + 7, false);

            WorkLayer.WriteText("PIECES:", sidebarX, sidebarY + 8, false);
            WorkLayer.WriteText("⬤  = Player Man", sidebarX, sidebarY + 9, false);
            scene.ColorizeRegion(sidebarX, sidebarY + 9, 1, 1, ConsoleColor.Black, ConsoleColor.White);

            WorkLayer.WriteText("⬤  = Player King", sidebarX, sidebarY + 10, false);
            scene.ColorizeRegion(sidebarX, sidebarY + 10, 1, 1, ConsoleColor.Black, ConsoleColor.Yellow);
            WorkLayer.WriteText("♕", sidebarX, sidebarY + 11, false);
            scene.ColorizeRegion(sidebarX, sidebarY + 11, 1, 1, ConsoleColor.Black, ConsoleColor.White);

            WorkLayer.WriteText("◆  = CPU Man", sidebarX, sidebarY + 12, false);
            scene.ColorizeRegion(sidebarX, sidebarY + 12, 1, 1, ConsoleColor.Black, ConsoleColor.Cyan);

            WorkLayer.WriteText("◆  = CPU King", sidebarX, sidebarY + 13, false);
            scene.ColorizeRegion(sidebarX, sidebarY + 13, 1, 1, ConsoleColor.Black, ConsoleColor.Magenta);
            WorkLayer.WriteText("♛", sidebarX, sidebarY + 14, false);
            scene.ColorizeRegion(sidebarX, sidebarY + 14, 1, 1, ConsoleColor.Black, ConsoleColor.White);

            WorkLayer.WriteText("─────────────────", sidebarX, sidebarY + 15, false);

            WorkLayer.WriteText("CONTROLS:", sidebarX, sidebarY + 17, false);
            WorkLayer.WriteText("Click -> Select/Move", sidebarX, sidebarY + 18, false);
            WorkLayer.WriteText("Right Click -> Deselect", sidebarX, sidebarY + 19, false);

            // Checked every frame for the player's pieces, whichever side is to move, using the
            // same full-board scan as TrySelectCursorPiece.
            string captureWarning = HasCaptureMoves(true) ? "! CAPTURE REQUIRED !" : "";
            if (!string.IsNullOrWhiteSpace(captureWarning))
            {
                WorkLayer.WriteText(captureWarning, sidebarX - 2, sidebarY + 20, false);
                scene.ColorizeRegion(sidebarX - 2, sidebarY + 20, captureWarning.Length, 1,
                    ConsoleColor.DarkYellow, ConsoleColor.Black);
            }

            scene.ColorizeRegion(BoardOriginX, BoardOriginY + BoardPixelHeight + 3, 32, 1,
                ConsoleColor.DarkGray, ConsoleColor.White);
            WorkLayer.WriteText(statusMessage, BoardOriginX + 2, BoardOriginY + BoardPixelHeight + 3, false);
        }

        /// <summary>
        /// Paints one 4×2 cell with spaces, using bg as the background and a foreground that
        /// contrasts with the square colour.
        /// </summary>
        private void FillCell(int startX, int startY, ConsoleColor bg, bool isDark)
        {
            for (int dy = 0; dy < CellHeight; dy++)
            {
                for (int dx = 0; dx < CellWidth; dx++)
                {
                    int px = startX + dx;
                    int py = startY + dy;
                    WorkLayer.WriteChar(' ', px, py);
                    ConsoleColor lineColor = isDark ? ConsoleColor.Black : ConsoleColor.DarkGray;
                    scene.ColorizeRegion(px, py, 1, 1, bg, lineColor);
                }
            }
        }

        /// <summary>
        /// Order of handling: mouse hover moves the cursor, clicks are read and cleared, and then
        /// game over, computer turn, right click, keyboard and left click are checked in turn. Any
        /// branch that returns blocks the ones after it.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            // ==========================================
            // MOUSE HANDLING (Priority)
            // ==========================================
            if (MouseHelper.MouseEnabled && MouseHelper.MouseX >= 0 && MouseHelper.MouseY >= 0)
            {
                // Shifts the mouse into box coordinates, then moves rows past 2 up by one and
                // every column right by one. Example: mouse (40, 10) becomes (12, 7), then (13,
                // 6), which is cell ((13 - 2) / 4, (6 - 2) / 2) = (2, 2).
                int vx = MouseHelper.MouseX - ViewportOffsetX;
                int vy = MouseHelper.MouseY - ViewportOffsetY;

                if (vy > 2) vy--;
                vx++;

                // Only hovering over the board moves the cursor. A click elsewhere acts on
                // whatever cell the cursor last reached.
                if (vx >= BoardOriginX && vx < BoardOriginX + BoardPixelWidth &&
                    vy >= BoardOriginY && vy < BoardOriginY + BoardPixelHeight)
                {
                    int cellX = (vx - BoardOriginX) / CellWidth;
                    int cellY = (vy - BoardOriginY) / CellHeight;

                    cellX = Math.Clamp(cellX, 0, 7);
                    cellY = Math.Clamp(cellY, 0, 7);

                    if (cursor.X != cellX || cursor.Y != cellY)
                        cursor = new Point(cellX, cellY);
                }
            }

            // The mouse buttons are nullable, and null counts as no click.
            bool leftClick = MouseHelper.MouseLeft ?? false;
            bool rightClick = MouseHelper.MouseRight ?? false;

            // Clear mouse input immediately so it doesn't register again next frame
            if (leftClick) MouseHelper.MouseLeft = null;
            if (rightClick) MouseHelper.MouseRight = null;

            // ==========================================
            // GAME OVER INPUT (Mouse or Keyboard)
            // ==========================================
            if (gameOver)
            {
                // After game over, a left click, Enter or Backspace only ends the minigame;
                // nothing else reaches the board.
                if (leftClick)
                {
                    _isExecuting = false;
                }
                else if (scene.fn_input == ConsoleKey.Enter || scene.fn_input == ConsoleKey.Backspace)
                {
                    _isExecuting = false;
                    scene.fn_input = null;
                }
                return;
            }

            // ==========================================
            // DISABLE INPUT DURING AI TURN
            // ==========================================
            if (!isPlayerTurn || aiPendingMove)
            {
                // Keys pressed during the computer's turn are discarded, and clicks were already
                // cleared above, so nothing carries over into the player's next turn.
                scene.fn_input = null;
                return;
            }

            // ==========================================
            // MOUSE ACTIONS DURING GAMEPLAY
            // ==========================================
            if (rightClick)
            {
                HandleBack();
                return;
            }

            // ==========================================
            // KEYBOARD HANDLING
            // ==========================================
            if (scene.fn_input.HasValue)
            {
                // Each key is consumed as soon as it is read, including keys with no case below;
                // those then fall through to the left-click check.
                ConsoleKey key = scene.fn_input.Value;
                scene.fn_input = null;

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
                    // Enter and Backspace return at once, so a left click read in the same call is
                    // dropped.
                    case ConsoleKey.Enter:
                        HandleAction();
                        return;
                    case ConsoleKey.Backspace:
                        HandleBack();
                        return;
                }
            }

            // ==========================================
            // MOUSE CLICK ACTIONS
            // ==========================================
            if (leftClick)
            {
                if (IsInside(cursor.Y, cursor.X))
                {
                    // With nothing selected, a click tries to pick up the piece under the cursor;
                    // with a selection, the cursor is taken as the destination. Choosing a
                    // different piece therefore needs a right click or Backspace first.
                    if (!selectedSquare.HasValue)
                    {
                        TrySelectCursorPiece();
                    }
                    else
                    {
                        TryApplyPlayerMove();
                    }
                }
            }
        }

        /// <summary>
        /// Clamping keeps the cursor on the board: pressing Left at column 0 leaves it in place but
        /// still plays the move sound.
        /// </summary>
        private void MoveCursor(int dx, int dy)
        {
            int newX = Math.Clamp(cursor.X + dx, 0, 7);
            int newY = Math.Clamp(cursor.Y + dy, 0, 7);
            cursor = new Point(newX, newY);

            SfxLogic.FireSfx("Menu_Move", null);
        }

        /// <summary>
        /// Keyboard counterpart of a left click; it also plays the action sound whatever the
        /// outcome.
        /// </summary>
        private void HandleAction()
        {
            if (!selectedSquare.HasValue)
            {
                TrySelectCursorPiece();
            }
            else
            {
                TryApplyPlayerMove();
            }

            SfxLogic.FireSfx("Menu_Action", null);
        }

        /// <summary>
        /// Drops a selection that is not locked, refuses while a capture is locked, and leaves the
        /// minigame when nothing is selected.
        /// </summary>
        private void HandleBack()
        {
            if (selectedSquare.HasValue && !chainCaptureLocked)
            {
                selectedSquare = null;
                highlightedMoves.Clear();
                statusMessage = "Selection cleared.";
            }
            else if (chainCaptureLocked)
            {
                statusMessage = "Finish the capture chain.";
            }
            else
            {
                _isExecuting = false;
            }

            SfxLogic.FireSfx("Menu_Back", null);
        }

        private void TrySelectCursorPiece()
        {
            // Light squares never hold pieces, so they are rejected before the board is read.
            if (!IsDarkSquare(cursor.Y, cursor.X))
            {
                statusMessage = "Select a valid dark square.";
                return;
            }

            Piece cursorPiece = board[cursor.Y, cursor.X];
            if (!IsPlayerPiece(cursorPiece))
            {
                statusMessage = "Click on your piece.";
                return;
            }

            // Forced capture: if any player piece can jump, GetMovesFrom returns only jumps. A
            // piece with no jump then gets no moves and cannot be selected.
            bool captureRequired = HasCaptureMoves(true);
            highlightedMoves = GetMovesFrom(cursor.Y, cursor.X, true, captureRequired)
                .Where(m => !captureRequired || m.IsCapture)
                .ToList();

            if (!highlightedMoves.Any())
            {
                statusMessage = "No legal moves for that piece.";
                return;
            }

            selectedSquare = cursor;
            // A piece picked while a capture is forced is locked, so HandleBack cannot cancel it
            // and no other piece can be chosen.
            chainCaptureLocked = captureRequired && highlightedMoves.Any(m => m.IsCapture);

            statusMessage = chainCaptureLocked ? "Capture required." : "Choose a destination.";
            SfxLogic.FireSfx("Menu_Select", null);
        }

        private void TryApplyPlayerMove()
        {
            // Matching by landing cell alone is enough, because each step and jump direction of
            // one piece reaches a different cell.
            Move chosenMove = highlightedMoves.FirstOrDefault(m => m.To == cursor);
            if (chosenMove == null)
            {
                statusMessage = "Illegal destination.";
                return;
            }

            ApplyMove(chosenMove);
            // The cursor follows the piece so that promotion and chain continuation are checked at
            // the landing cell.
            cursor = chosenMove.To;

            SfxLogic.FireSfx(chosenMove.IsCapture ? "Bonk" : "World_Move", null);
            Piece piece = board[cursor.Y, cursor.X];
            // Promotion happens before the continuation check, so a man crowned by a jump can keep
            // capturing backwards as a king in the same turn.
            bool promoted = PromoteIfNeeded(cursor.Y, cursor.X, piece);
            UpdatePieceCounts();

            if (chosenMove.IsCapture)
            {
                // Only jumps by the piece that just moved count as a continuation. If any exist,
                // the turn stays with the player and the piece stays locked.
                var continuation = GetMovesFrom(cursor.Y, cursor.X, true, captureOnly: true)
                    .Where(m => m.IsCapture)
                    .ToList();

                if (continuation.Any())
                {
                    highlightedMoves = continuation;
                    selectedSquare = cursor;
                    chainCaptureLocked = true;
                    statusMessage = "Chain capture!";
                    return;
                }
            }

            selectedSquare = null;
            highlightedMoves.Clear();
            chainCaptureLocked = false;

            // Called while isPlayerTurn is still true, so the player cannot lose here for lack of
            // moves, but the computer can lose for lack of moves or pieces.
            if (CheckForGameOver()) return;

            isPlayerTurn = false;
            aiPendingMove = true;
            statusMessage = "Computer thinking...";
        }

        /// <summary>
        /// Plays the computer's whole turn in one call, including every jump of a capture chain.
        /// </summary>
        private void RunAiTurn()
        {
            // Cleared first so the turn is not replayed on the next frame, even if it ends early.
            aiPendingMove = false;
            if (gameOver) return;

            // Captures are mandatory for the computer too: plain moves are generated only when no
            // jump exists anywhere on the board.
            List<Move> captures = GetAllMoves(false, captureOnly: true);
            List<Move> legal = captures.Any() ? captures : GetAllMoves(false, false);

            if (!legal.Any())
            {
                SetGameOver(true, "Opponent is stuck.");
                return;
            }

            Move aiMove = ChooseAiMove(legal);
            ApplyMove(aiMove);
            bool promoted = PromoteIfNeeded(aiMove.To.Y, aiMove.To.X, board[aiMove.To.Y, aiMove.To.X]);
            UpdatePieceCounts();

            // Keeps jumping with the same piece while jumps remain from its landing cell. The
            // board is re-read each time, so a piece crowned mid-chain uses king directions.
            while (aiMove.IsCapture)
            {
                var continuation = GetMovesFrom(aiMove.To.Y, aiMove.To.X, false, true)
                    .Where(m => m.IsCapture)
                    .ToList();

                if (!continuation.Any())
                    break;

                aiMove = ChooseAiMove(continuation);
                ApplyMove(aiMove);
                promoted = PromoteIfNeeded(aiMove.To.Y, aiMove.To.X, board[aiMove.To.Y, aiMove.To.X]);
                UpdatePieceCounts();

                SfxLogic.FireSfx("Bonk", null);
            }

            // Called while isPlayerTurn is still false, so here the player loses if left with no
            // legal move.
            if (CheckForGameOver()) return;

            isPlayerTurn = true;
            statusMessage = "Your turn.";
        }

        /// <summary>
        /// Ranks moves by what they take: capturing a player king beats capturing a man, which
        /// beats everything else, and ties are broken at random. For example, among three jumps
        /// where one takes a king, that jump is chosen. Callers pass a non-empty list.
        /// </summary>
        private Move ChooseAiMove(List<Move> moves)
        {
            var captures = moves.Where(m => m.CapturedPiece == Piece.PlayerKing).ToList();
            if (captures.Any()) moves = captures;
            else
            {
                captures = moves.Where(m => m.CapturedPiece == Piece.PlayerMan).ToList();
                if (captures.Any()) moves = captures;
            }

            return moves[rng.Next(moves.Count)];
        }

        /// <summary>
        /// Applies the move without checking it, so the move must come from GetMovesFrom on the
        /// current board. The jumped square, if any, is emptied.
        /// </summary>
        private void ApplyMove(Move move)
        {
            Piece piece = board[move.From.Y, move.From.X];
            board[move.From.Y, move.From.X] = Piece.Empty;
            board[move.To.Y, move.To.X] = piece;

            if (move.IsCapture && move.Captured.HasValue)
            {
                Point captured = move.Captured.Value;
                board[captured.Y, captured.X] = Piece.Empty;
            }
        }

        /// <summary>
        /// Crowns a man on the far row: row 0 for the player, row 7 for the computer. Kings, and
        /// men on any other row, are left alone and the method returns false.
        /// </summary>
        private bool PromoteIfNeeded(int row, int col, Piece piece)
        {
            if (piece == Piece.PlayerMan && row == 0)
            {
                board[row, col] = Piece.PlayerKing;
                SfxLogic.FireSfx("Pickup_Artifact", null);
                statusMessage = "Promoted to KING! Can move backwards now!";
                return true;
            }
            else if (piece == Piece.AIMan && row == 7)
            {
                board[row, col] = Piece.AIKing;
                return true;
            }
            return false;
        }

        private bool CheckForGameOver()
        {
            // Counts are refreshed first so a capture made just before this call is included.
            UpdatePieceCounts();

            // A side qualifies when at least one of its pieces has a step or a jump. A side that
            // still has pieces but all of them blocked does not qualify.
            bool playerQualified = GetAllMoves(true, false).Any();
            bool aiQualified = GetAllMoves(false, false).Any();

            // The player's loss is checked first, so if both sides are out of pieces or moves at
            // once, the player loses. Running out of moves counts for the player only when the
            // player moves next.
            if (playerPieceCount == 0 || (!playerQualified && !isPlayerTurn))
            {
                SetGameOver(false, playerPieceCount == 0 ? "No pieces left." : "No legal moves left.");
                return true;
            }
            else if (aiPieceCount == 0 || !aiQualified)
            {
                // The computer's loss is tested whichever side moves next.
                SetGameOver(true, aiPieceCount == 0 ? "All opponents captured." : "Opponent stuck.");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Colours the row below the board; ProcessFrame writes the banner text there on every
        /// later frame.
        /// </summary>
        private void SetGameOver(bool playerWon, string reason)
        {
            gameOver = true;
            statusMessage = reason;
            gameMessage = playerWon ? "★★★ YOU WIN! ★★★" : "╳╳╳ YOU LOSE ╳╳╳";

            if (playerWon)
            {
                scene.ColorizeRegion(BoardOriginX, BoardOriginY + BoardPixelHeight + 1,
                    gameMessage.Length, 1, ConsoleColor.DarkGreen, ConsoleColor.White);
            }
            else
            {
                scene.ColorizeRegion(BoardOriginX, BoardOriginY + BoardPixelHeight + 1,
                    gameMessage.Length, 1, ConsoleColor.DarkRed, ConsoleColor.White);
            }

            SfxLogic.FireSfx(playerWon ? "Pickup_Artifact" : "Punch1", null);
        }

        /// <summary>
        /// One step or jump. From, To and Captured are (column, row) points; Captured and
        /// CapturedPiece are set only for jumps, and CapturedPiece stays Empty for plain steps.
        /// </summary>
        private class Move
        {
            public Point From { get; set; }
            public Point To { get; set; }
            public bool IsCapture { get; set; }
            public Point? Captured { get; set; }
            public Piece CapturedPiece { get; set; } = Piece.Empty;
        }

        /// <summary>
        /// Scans the whole board for the chosen side's pieces. With captureOnly, the combined
        /// result is filtered to jumps once more.
        /// </summary>
        private List<Move> GetAllMoves(bool player, bool captureOnly)
        {
            var moves = new List<Move>();
            for (int row = 0; row < BoardSize; row++)
            {
                for (int col = 0; col < BoardSize; col++)
                {
                    Piece piece = board[row, col];
                    if (piece == Piece.Empty)
                        continue;

                    if (player && !IsPlayerPiece(piece)) continue;
                    if (!player && !IsAiPiece(piece)) continue;

                    moves.AddRange(GetMovesFrom(row, col, player, captureOnly));
                }
            }

            return captureOnly ? moves.Where(m => m.IsCapture).ToList() : moves;
        }

        /// <summary>
        /// The player flag sets both the forward direction and which pieces count as enemies, so it
        /// must match the side of the piece at (row, col). Plain steps are added only when
        /// captureOnly is false; jumps are added either way.
        /// </summary>
        private List<Move> GetMovesFrom(int row, int col, bool player, bool captureOnly)
        {
            var moves = new List<Move>();
            Piece piece = board[row, col];
            if (piece == Piece.Empty) return moves;

            var directions = GetDirections(piece, player);

            if (!captureOnly)
            {
                foreach (var (dRow, dCol) in directions)
                {
                    int newRow = row + dRow;
                    int newCol = col + dCol;

                    // Steps move exactly one diagonal square; kings also take single steps and
                    // have no long-range moves.
                    if (!IsInside(newRow, newCol)) continue;
                    if (board[newRow, newCol] != Piece.Empty) continue;

                    moves.Add(new Move
                    {
                        From = new Point(col, row),
                        To = new Point(newCol, newRow),
                        IsCapture = false
                    });
                }
            }

            // Example: a player man at row 5, column 2, with a computer piece at row 4, column 3
            // and row 3, column 4 empty, gets a jump with To (4, 3) and Captured (3, 4) as
            // (column, row) points.
            foreach (var (dRow, dCol) in directions)
            {
                int captureRow = row + dRow;
                int captureCol = col + dCol;
                int landingRow = row + dRow * 2;
                int landingCol = col + dCol * 2;

                // Both the jumped cell and the landing cell must be on the board, so pieces near
                // an edge have fewer jumps.
                if (!IsInside(captureRow, captureCol) || !IsInside(landingRow, landingCol))
                    continue;

                Piece target = board[captureRow, captureCol];
                if (target == Piece.Empty) continue;
                if (player && !IsAiPiece(target)) continue;
                if (!player && !IsPlayerPiece(target)) continue;
                if (board[landingRow, landingCol] != Piece.Empty) continue;

                moves.Add(new Move
                {
                    From = new Point(col, row),
                    To = new Point(landingCol, landingRow),
                    IsCapture = true,
                    Captured = new Point(captureCol, captureRow),
                    CapturedPiece = target
                });
            }

            return moves;
        }

        /// <summary>
        /// Kings get all four diagonals; men get the two forward ones, with a row step of -1 for
        /// the player and +1 for the computer. As an iterator, it runs again each time it is
        /// enumerated, which GetMovesFrom does twice.
        /// </summary>
        private IEnumerable<(int dRow, int dCol)> GetDirections(Piece piece, bool player)
        {
            bool isKing = piece == Piece.PlayerKing || piece == Piece.AIKing;

            if (isKing)
            {
                yield return (-1, -1);
                yield return (-1, 1);
                yield return (1, -1);
                yield return (1, 1);
                yield break;
            }

            int forward = player ? -1 : 1;
            yield return (forward, -1);
            yield return (forward, 1);
        }

        private bool HasCaptureMoves(bool player)
        {
            return GetAllMoves(player, captureOnly: true).Any();
        }

        /// <summary>
        /// Recounts from scratch over all 64 squares instead of tracking captures.
        /// </summary>
        private void UpdatePieceCounts()
        {
            playerPieceCount = 0;
            aiPieceCount = 0;

            for (int r = 0; r < BoardSize; r++)
            {
                for (int c = 0; c < BoardSize; c++)
                {
                    switch (board[r, c])
                    {
                        case Piece.PlayerMan:
                        case Piece.PlayerKing:
                            playerPieceCount++;
                            break;
                        case Piece.AIMan:
                        case Piece.AIKing:
                            aiPieceCount++;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Example: (0, 1) and (7, 0) are dark; (0, 0) is light.
        /// </summary>
        private bool IsDarkSquare(int row, int col) => (row + col) % 2 == 1;
        private bool IsInside(int row, int col) => row >= 0 && row < BoardSize && col >= 0 && col < BoardSize;
        private bool IsPlayerPiece(Piece piece) => piece == Piece.PlayerMan || piece == Piece.PlayerKing;
        private bool IsAiPiece(Piece piece) => piece == Piece.AIMan || piece == Piece.AIKing;

        /// <summary>
        /// Ends the minigame and turns the mouse off only if it was off before Init, leaving an
        /// already-enabled mouse as it was.
        /// </summary>
        public override void ProcessResult()
        {
            _isExecuting = false;

            if (!mouseWasEnabled)
                MouseHelper.Disable();
        }
    }
}
