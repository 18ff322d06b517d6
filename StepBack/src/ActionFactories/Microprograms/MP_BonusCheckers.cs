/*
 * Runs a checkers minigame inside a character raster, one call of ProcessFrame per frame. Init
 * builds the raster and resets the game. ProcessFrame first shows a "BONUS" banner countdown, then
 * redraws the board and sidebar every frame, plays the CPU's reply when one is pending, and ends
 * by passing the frame's key to SendKey. Keys drive the cursor, piece selection and player moves;
 * a finished player move sets aiPendingMove, so the CPU answers during the next frame's
 * ProcessFrame, after that frame's board has been drawn. The board is indexed [row, col], while
 * every Point holds X = column and Y = row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.Rendering.Midi;
using StepBack.Game;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
	public class MP_BonusCheckers : Microprogram
	{
		/// <summary>
		/// Backs isExecuting; setting it to false from input handling is how the minigame ends.
		/// </summary>
		private bool _isExecuting = false;
		private OperationContext ocx = null;
		private ScenePackage scene = null;
		private Raster localRaster = null;
		private CharLayer WorkLayer = null;

		private Glyph bonusGlyph = null;
		/// <summary>
		/// Frames left in the opening countdown; ResetGame restores it to 20.
		/// </summary>
		private int preStart = 20;

		private const int BoardSize = 8;
		private const int BoardOriginX = 2;
		private const int BoardOriginY = 2;
		private const int CellWidth = 4;
		private const int CellHeight = 2;

		private Piece[,] board = new Piece[BoardSize, BoardSize];
		/// <summary>
		/// Column 0, row 7: a dark square holding one of the player's starting men.
		/// </summary>
		private Point cursor = new Point(0, 7);
		private Point? selectedSquare = null;
		/// <summary>
		/// Legal moves for the selected piece. DrawBoard tints their destinations, and
		/// TryApplyPlayerMove accepts only a cursor square that matches one of their To points.
		/// </summary>
		private List<Move> highlightedMoves = new List<Move>();
		/// <summary>
		/// While true, HandleBack refuses to drop the selection, so the selected piece must make
		/// one of its highlighted captures.
		/// </summary>
		private bool chainCaptureLocked = false;
		private bool isPlayerTurn = true;
		/// <summary>
		/// Set when the player's move ends and cleared at the start of RunAiTurn; while it is set,
		/// SendKey ignores all keys.
		/// </summary>
		private bool aiPendingMove = false;
		private bool gameOver = false;
		private string gameMessage = string.Empty;
		private string statusMessage = "Use arrows to move the cursor.";
		private int playerPieceCount = 0;
		private int aiPieceCount = 0;
		private Random rng = new Random();

		/// <summary>
		/// Makes the MIDI track start once, on the first frame after the countdown.
		/// </summary>
		private bool musicStarted = false;

		/// <summary>
		/// Sizes are in characters: 8 × 4 = 32 columns wide and 8 × 2 = 16 rows tall.
		/// </summary>
		private int BoardPixelWidth => BoardSize * CellWidth;
		private int BoardPixelHeight => BoardSize * CellHeight;

		public override int boxSizeX => 64;
		public override int boxSizeY => 23;
		public override bool isExecuting => _isExecuting;

		public override void Init(OperationContext _ocx, ScenePackage pck)
		{
			ocx = _ocx;
			scene = pck;
			_isExecuting = true;

			localRaster = new Raster(boxSizeX, boxSizeY);
			WorkLayer = localRaster.AddNewLayer<CharLayer>();
			WorkLayer.ResetLayer();
			bonusGlyph = new Glyph("BONUS");

			ResetGame();

			// Init silences the current music, and the MIDI track starts only after the countdown
			// ends; the game context and animated background are set just once, here.
			MusicLogic.StopMusic();
			SfxLogic.FireSfx("BonusSfx");
			ocx.ctx_Rationale.State.Context = GameContext.WORLD;
			ActionFactory.SetAnimatedBackground(new ScenePackage
			{
				Raster = GameEngine.Background_SubRaster,
				Name = "BG_JsPort_FIELD_DecayingLayers",
				ctx_rationale = ocx.ctx_Rationale
			});
		}

		/// <summary>
		/// Returns all turn and selection state to a fresh game with the player to move;
		/// musicStarted is left as it is.
		/// </summary>
		private void ResetGame()
		{
			preStart = 20;
			isPlayerTurn = true;
			aiPendingMove = false;
			gameOver = false;
			gameMessage = string.Empty;
			statusMessage = "Select a piece with Action.";
			selectedSquare = null;
			highlightedMoves.Clear();
			chainCaptureLocked = false;
			cursor = new Point(0, 7);
			InitializeBoard();
			UpdatePieceCounts();
		}

		/// <summary>
		/// Clears all 64 squares, then places 12 CPU men on the dark squares of rows 0 to 2 and 12
		/// player men on those of rows 5 to 7, since each row has 4 dark squares.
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

			for (int row = 0; row < 3; row++)
			{
				for (int col = 0; col < BoardSize; col++)
				{
					if (IsDarkSquare(row, col))
					{
						board[row, col] = Piece.AIMan;
					}
				}
			}

			for (int row = BoardSize - 3; row < BoardSize; row++)
			{
				for (int col = 0; col < BoardSize; col++)
				{
					if (IsDarkSquare(row, col))
					{
						board[row, col] = Piece.PlayerMan;
					}
				}
			}
		}

		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
		{
			WorkLayer.FillLayer(' ');

			// preStart is decremented before the test, so starting from 20 the banner shows for 17
			// frames (values 19 down to 3), and 3 blank frames follow before the board appears.
			if (preStart > 0)
			{
				preStart--;
				if (preStart >= 3)
				{
					int posX = WorkLayer.Width / 2 - bonusGlyph.size.Width / 2;
					int posY = WorkLayer.Height / 2 - bonusGlyph.size.Height / 2;
					WorkLayer.DrawGlyph(bonusGlyph, posX, posY, false);
				}
				// Keys are still consumed during the countdown, so arrows and Action already act
				// on the hidden board.
				SendKey(scene);
				return WorkLayer.GetRaster();
			}

			if (!musicStarted)
			{
				musicStarted = true;
				MidiLogic.PlayMidi("RS_Heartless.mid");
			}

			DrawBoard();
			DrawSidebar();

			// The board was drawn before this call, so the CPU's move first appears on the next
			// frame.
			if (!gameOver && !isPlayerTurn && aiPendingMove)
			{
				RunAiTurn();
			}

			if (gameOver)
			{
				// The result text sits one row below the board (2 + 16 + 1 = 19). The exit prompt
				// two rows lower lands on the status bar row, 21, and is written after it.
				int overlayY = BoardOriginY + BoardPixelHeight + 1;
				WorkLayer.WriteText(gameMessage, BoardOriginX, overlayY, false);
				WorkLayer.WriteText("Press Action to exit.          ", BoardOriginX, overlayY + 2, false);
			}

			SendKey(scene);
			return WorkLayer.GetRaster();
		}

		/// <summary>
		/// Draws each square as a 4 by 2 block. Background priority, lowest to highest, is square
		/// shade, piece side colour, highlighted destination, selected square, then cursor. Kings
		/// repeat their letter on the cell's second line.
		/// </summary>
		private void DrawBoard()
		{
			for (int row = 0; row < BoardSize; row++)
			{
				for (int col = 0; col < BoardSize; col++)
				{
					var cell = new Point(col, row);
					var piece = board[row, col];
					var isDark = IsDarkSquare(row, col);

					ConsoleColor fg = ConsoleColor.Gray;
					ConsoleColor bg = isDark ? ConsoleColor.DarkGray : ConsoleColor.Black;
					string glyph = string.Empty;
					string glyph2 = string.Empty;

					switch (piece)
					{
						case Piece.PlayerMan:
							glyph = "O"; fg = ConsoleColor.White; bg = ConsoleColor.DarkBlue;
							break;

						case Piece.PlayerKing:
							glyph = "K"; glyph2 = "K"; fg = ConsoleColor.Yellow; bg = ConsoleColor.DarkBlue;
							break;

						case Piece.AIMan:
							glyph = "+"; fg = ConsoleColor.Cyan; bg = ConsoleColor.DarkRed;
							break;

						case Piece.AIKing:
							glyph = "X"; glyph2 = "X"; fg = ConsoleColor.Magenta; bg = ConsoleColor.DarkRed;
							break;
					}

					if (highlightedMoves.Any(m => m.To == cell)) bg = ConsoleColor.DarkCyan;
					if (selectedSquare == cell) bg = ConsoleColor.DarkGreen;
					if (cursor == cell) bg = ConsoleColor.DarkYellow;

					int startX = BoardOriginX + col * CellWidth;
					int startY = BoardOriginY + row * CellHeight;

					FillCell(startX, startY, bg, isDark);

					if (!string.IsNullOrEmpty(glyph))
					{
						// With CellWidth 4 this is startX + 1, the second column of the cell.
						int offX = startX + CellWidth / 2 - 1;
						int offY = startY;
						WorkLayer.WriteText(glyph, offX, offY, false);
						scene.ColorizeRegion(offX, offY, glyph.Length, 1, bg, fg);
						
						if (!string.IsNullOrEmpty(glyph2))
						{
							int offX2 = startX + CellWidth / 2 - 1;
							int offY2 = startY + 1;
							WorkLayer.WriteText(glyph2, offX2, offY2, false);
							scene.ColorizeRegion(offX2, offY2, glyph2.Length, 1, bg, ConsoleColor.White);
						}
					}
				}
			}
		}

		private void DrawSidebar()
		{
			// The sidebar starts 4 columns to the right of the board: 2 + 32 + 4 = 38.
			int x = BoardOriginX + BoardPixelWidth + 4;
			int y = BoardOriginY;

			WorkLayer.WriteText("═══ CHECKERS ═══", x, y, false);
			scene.ColorizeRegion(x, y, 16, 1, ConsoleColor.Black, ConsoleColor.White);

			WorkLayer.WriteText(isPlayerTurn ? "YOUR TURN" : "CPU TURN", x, y + 2, false);
			scene.ColorizeRegion(x, y + 2, 9, 1, isPlayerTurn ? ConsoleColor.DarkBlue : ConsoleColor.DarkRed, ConsoleColor.White);

			// Piece counts
			WorkLayer.WriteText($"Player: {playerPieceCount}", x, y + 4, false);
			WorkLayer.WriteText($"CPU: {aiPieceCount}", x, y + 5, false);

			// What each piece is
			WorkLayer.WriteText("─────────────────", x, y + 7, false);
			WorkLayer.WriteText("PIECES:", x, y + 8, false);
			
			WorkLayer.WriteText("⬤  = Player Man", x, y + 9, false);
			scene.ColorizeRegion(x, y + 9, 1, 1, ConsoleColor.Black, ConsoleColor.White);
			
			WorkLayer.WriteText("⬤  = Player King", x, y + 10, false);
			scene.ColorizeRegion(x, y + 10, 1, 1, ConsoleColor.Black, ConsoleColor.Yellow);
			WorkLayer.WriteText("♕", x, y + 11, false);
			scene.ColorizeRegion(x, y + 11, 1, 1, ConsoleColor.Black, ConsoleColor.White);
			
			WorkLayer.WriteText("◆  = CPU Man", x, y + 12, false);
			scene.ColorizeRegion(x, y + 12, 1, 1, ConsoleColor.Black, ConsoleColor.Cyan);
			
			WorkLayer.WriteText("◆  = CPU King", x, y + 13, false);
			scene.ColorizeRegion(x, y + 13, 1, 1, ConsoleColor.Black, ConsoleColor.Magenta);
			WorkLayer.WriteText("♛", x, y + 14, false);
			scene.ColorizeRegion(x, y + 14, 1, 1, ConsoleColor.Black, ConsoleColor.White);

			WorkLayer.WriteText("─────────────────", x, y + 15, false);
			WorkLayer.WriteText("CONTROLS:", x, y + 17, false);
			WorkLayer.WriteText("Arrows -> Cursor", x, y + 18, false);
			WorkLayer.WriteText("Enter -> Select", x, y + 19, false);
			WorkLayer.WriteText("Back -> Deselect", x, y + 20, false);

			// Recomputed every frame from a full board scan, so the hint follows the board after
			// each move.
			string hint = HasCaptureMoves(true) ? "! CAPTURE REQUIRED !" : "";
			if (!string.IsNullOrWhiteSpace(hint))
			{
				WorkLayer.WriteText(hint, x - 2, y + 16, false);
				scene.ColorizeRegion(x - 2, y + 16, hint.Length, 1, ConsoleColor.DarkYellow, ConsoleColor.Black);
			}

			// Status bar at bottom
			var statusY = BoardOriginY + BoardPixelHeight + 3;
			// Row 2 + 16 + 3 = 21, spanning the board's 32 columns.
			scene.ColorizeRegion(BoardOriginX, statusY, BoardSize * CellWidth, 1, ConsoleColor.DarkGray, ConsoleColor.White);
			WorkLayer.WriteText(statusMessage, BoardOriginX + 2, statusY, false);
		}

		/// <summary>
		/// Blanks one cell and colours each character with the given background; the foreground is
		/// the opposite board shade of the square.
		/// </summary>
		private void FillCell(int startX, int startY, ConsoleColor bg, bool isDark)
		{
			for (int yy = 0; yy < CellHeight; yy++)
			{
				for (int xx = 0; xx < CellWidth; xx++)
				{
					int x = startX + xx;
					int y = startY + yy;
					WorkLayer.WriteChar(' ', x, y);
					var boardBg = isDark ? ConsoleColor.Black : ConsoleColor.DarkGray;
					scene.ColorizeRegion(x, y, 1, 1, bg, boardBg);
				}
			}
		}

		/// <summary>
		/// Reads and clears scene.fn_input, so each key is acted on at most once. After the game
		/// ends, only Enter or Backspace do anything, and both end the minigame. On the CPU's turn,
		/// keys are consumed but ignored.
		/// </summary>
		public override void SendKey(ScenePackage scene)
		{
			if (!scene.fn_input.HasValue) return;

			var key = scene.fn_input.Value;
			scene.fn_input = null;

			if (gameOver)
			{
				if (key == ConsoleKey.Enter || key == ConsoleKey.Backspace)
				{
					_isExecuting = false;
				}
				return;
			}

			if (!isPlayerTurn || aiPendingMove) return;

			switch (key)
			{
				case ConsoleKey.LeftArrow: MoveCursor(-1, 0); break;
				case ConsoleKey.RightArrow: MoveCursor(1, 0); break;
				case ConsoleKey.UpArrow: MoveCursor(0, -1); break;
				case ConsoleKey.DownArrow: MoveCursor(0, 1); break;
				case ConsoleKey.Enter: HandleAction(); break;
				case ConsoleKey.Backspace: HandleBack(); break;
			}
		}

		/// <summary>
		/// Clamps both axes to 0..7, so pressing against an edge leaves the cursor in place but
		/// still plays the move sound.
		/// </summary>
		private void MoveCursor(int dx, int dy)
		{
			int x = Math.Clamp(cursor.X + dx, 0, BoardSize - 1);
			int y = Math.Clamp(cursor.Y + dy, 0, BoardSize - 1);
			cursor = new Point(x, y);
			SfxLogic.FireSfx("Menu_Move");
		}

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
			SfxLogic.FireSfx("Menu_Action");
		}

		/// <summary>
		/// Backspace first drops an unlocked selection. With a locked selection it only updates the
		/// message, and with nothing selected it ends the minigame.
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
			SfxLogic.FireSfx("Menu_Back");
		}

		/// <summary>
		/// A selection needs a dark square holding a player piece with at least one legal move.
		/// When any player capture exists, only capture moves are kept and the selection is locked
		/// at once, so a forced capture cannot be switched to another piece.
		/// </summary>
		private void TrySelectCursorPiece()
		{
			if (!IsDarkSquare(cursor.Y, cursor.X))
			{
				statusMessage = "Select a valid dark square.";
				return;
			}

			var piece = board[cursor.Y, cursor.X];
			if (!IsPlayerPiece(piece))
			{
				statusMessage = "Place cursor on your piece.";
				return;
			}

			bool captureRequired = HasCaptureMoves(true);
			highlightedMoves = GetMovesFrom(cursor.Y, cursor.X, true, captureRequired).Where(m => !captureRequired || m.IsCapture).ToList();

			if (!highlightedMoves.Any())
			{
				statusMessage = "No legal moves for that piece.";
				return;
			}

			selectedSquare = cursor;
			chainCaptureLocked = captureRequired && highlightedMoves.Any(m => m.IsCapture);
			statusMessage = chainCaptureLocked ? "Capture required." : "Choose a destination.";
			SfxLogic.FireSfx("Menu_Select");
		}

		/// <summary>
		/// Applies the highlighted move whose destination is under the cursor. Any other square,
		/// including another of the player's own pieces, only produces a message.
		/// </summary>
		private void TryApplyPlayerMove()
		{
			var move = highlightedMoves.FirstOrDefault(m => m.To == cursor);
			if (move == null)
			{
				statusMessage = "Illegal destination.";
				return;
			}

			ApplyMove(move);
			cursor = move.To;
			SfxLogic.FireSfx(move.IsCapture ? "Bonk" : "World_Move");

			// Promotion happens before the search for further captures, so a man crowned by a
			// capture continues its chain with all four king directions.
			var movedPiece = board[cursor.Y, cursor.X];
			bool promoted = PromoteIfNeeded(cursor.Y, cursor.X, movedPiece);
			UpdatePieceCounts();

			// A capture that leaves more captures from the landing square keeps the same piece
			// selected and locked, and the turn does not pass.
			if (move.IsCapture)
			{
				var nextCaptures = GetMovesFrom(cursor.Y, cursor.X, true, true).Where(m => m.IsCapture).ToList();
				if (nextCaptures.Any())
				{
					highlightedMoves = nextCaptures;
					selectedSquare = cursor;
					chainCaptureLocked = true;
					statusMessage = "Chain capture!";
					return;
				}
			}

			selectedSquare = null;
			highlightedMoves.Clear();
			chainCaptureLocked = false;

			// This runs before isPlayerTurn is cleared; a game-ending result here keeps the turn
			// from passing to the CPU.
			if (CheckForGameOver()) return;

			isPlayerTurn = false;
			aiPendingMove = true;
			statusMessage = "Computer thinking...";
		}

		/// <summary>
		/// Captures are mandatory for the CPU, which picks only from capture moves when any exist.
		/// After a capture it keeps jumping with the same piece while captures remain from its
		/// landing square, choosing each jump through ChooseAiMove. Only these follow-up jumps play
		/// the capture sound.
		/// </summary>
		private void RunAiTurn()
		{
			aiPendingMove = false;
			if (gameOver) return;

			var captures = GetAllMoves(false, true);
			var moves = captures.Any() ? captures : GetAllMoves(false, false);

			// A CPU with no move at all hands the player the win without any further checks.
			if (!moves.Any())
			{
				SetGameOver(playerWon: true, "Opponent is stuck.");
				return;
			}

			var move = ChooseAiMove(moves);
			ApplyMove(move);
			var promoted = PromoteIfNeeded(move.To.Y, move.To.X, board[move.To.Y, move.To.X]);
			UpdatePieceCounts();

			while (move.IsCapture)
			{
				var nextCaptures = GetMovesFrom(move.To.Y, move.To.X, false, true).Where(m => m.IsCapture).ToList();
				if (!nextCaptures.Any()) break;

				move = ChooseAiMove(nextCaptures);
				ApplyMove(move);
				promoted = PromoteIfNeeded(move.To.Y, move.To.X, board[move.To.Y, move.To.X]);
				UpdatePieceCounts();
				SfxLogic.FireSfx("Bonk");
			}

			if (CheckForGameOver()) return;

			isPlayerTurn = true;
			statusMessage = "Your turn.";
		}

		/// <summary>
		/// Narrows the list to moves that capture a king, or else to those that capture a man, then
		/// picks uniformly at random. Simple moves carry CapturedPiece Empty, so a list with no
		/// captures is drawn from as a whole.
		/// </summary>
		private Move ChooseAiMove(List<Move> moves)
		{
			var capturingKing = moves.Where(m => m.CapturedPiece == Piece.PlayerKing).ToList();
			if (capturingKing.Any()) moves = capturingKing;
			else
			{
				var capturingMan = moves.Where(m => m.CapturedPiece == Piece.PlayerMan).ToList();
				if (capturingMan.Any()) moves = capturingMan;
			}
			return moves[rng.Next(moves.Count)];
		}

		/// <summary>
		/// Performs no legality check; callers pass only moves built by GetMovesFrom against the
		/// current board.
		/// </summary>
		private void ApplyMove(Move move)
		{
			var piece = board[move.From.Y, move.From.X];
			board[move.From.Y, move.From.X] = Piece.Empty;
			board[move.To.Y, move.To.X] = piece;

			if (move.IsCapture && move.Captured.HasValue)
			{
				var c = move.Captured.Value;
				board[c.Y, c.X] = Piece.Empty;
			}
		}

		/// <summary>
		/// Player men are crowned on row 0 and CPU men on row 7, the far side from where each
		/// starts. Returns whether a crowning happened; kings and pieces on other rows are left
		/// alone.
		/// </summary>
		private bool PromoteIfNeeded(int row, int col, Piece piece)
		{
			if (piece == Piece.PlayerMan && row == 0)
			{
				board[row, col] = Piece.PlayerKing;
				SfxLogic.FireSfx("Pickup_Artifact");
				statusMessage = "Promoted to KING! Can move backwards now!";
				return true;
			}
			if (piece == Piece.AIMan && row == BoardSize - 1)
			{
				board[row, col] = Piece.AIKing;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks the player's side first. Player mobility counts only after the CPU's move, when
		/// the player is next to move; if both sides are stuck then, the player loses.
		/// </summary>
		private bool CheckForGameOver()
		{
			// Example: if after the CPU's move the player can still move but the CPU has no move
			// left, the second test ends the game as a player win. Captures count as moves here,
			// because GetMovesFrom adds jumps even when captureOnly is false.
			UpdatePieceCounts();
			bool playerCanMove = GetAllMoves(true, false).Any();
			bool aiCanMove = GetAllMoves(false, false).Any();

			if (playerPieceCount == 0 || (!playerCanMove && !isPlayerTurn))
			{
				SetGameOver(playerWon: false, reason: playerPieceCount == 0 ? "No pieces left." : "No legal moves left.");
				return true;
			}

			if (aiPieceCount == 0 || !aiCanMove)
			{
				SetGameOver(playerWon: true, reason: aiPieceCount == 0 ? "All opponents captured." : "Opponent stuck.");
				return true;
			}

			return false;
		}

		private void SetGameOver(bool playerWon, string reason)
		{
			gameOver = true;
			statusMessage = reason;
			gameMessage = playerWon ? "★★★ YOU WIN! ★★★" : "╳╳╳ YOU LOSE ╳╳╳";

			if (playerWon)
			{
				scene.ColorizeRegion(BoardOriginX, BoardOriginY + BoardPixelHeight + 1, gameMessage.Length, 1, ConsoleColor.DarkGreen, ConsoleColor.White);
			}
			else
			{
				scene.ColorizeRegion(BoardOriginX, BoardOriginY + BoardPixelHeight + 1, gameMessage.Length, 1, ConsoleColor.DarkRed, ConsoleColor.White);
			}

			SfxLogic.FireSfx(playerWon ? "Pickup_Artifact" : "Punch1");
		}

		/// <summary>
		/// Collects moves for every piece of one side by scanning all 64 squares; with captureOnly
		/// true it returns only jumps.
		/// </summary>
		private List<Move> GetAllMoves(bool player, bool captureOnly)
		{
			var moves = new List<Move>();
			for (int row = 0; row < BoardSize; row++)
			{
				for (int col = 0; col < BoardSize; col++)
				{
					var piece = board[row, col];
					if (piece == Piece.Empty) continue;
					if (player && !IsPlayerPiece(piece)) continue;
					if (!player && !IsAiPiece(piece)) continue;
					moves.AddRange(GetMovesFrom(row, col, player, captureOnly));
				}
			}
			return captureOnly ? moves.Where(m => m.IsCapture).ToList() : moves;
		}

		/// <summary>
		/// The player argument, not the piece itself, picks the forward direction for men and which
		/// side counts as the enemy. Without captureOnly, one-step moves to empty diagonal squares
		/// come first, followed by jumps.
		/// </summary>
		private List<Move> GetMovesFrom(int row, int col, bool player, bool captureOnly)
		{
			var moves = new List<Move>();
			var piece = board[row, col];
			if (piece == Piece.Empty) return moves;

			var directions = GetDirections(piece, player);
			if (!captureOnly)
			{
				foreach (var (dr, dc) in directions)
				{
					int nr = row + dr, nc = col + dc;
					if (!IsInside(nr, nc)) continue;
					if (board[nr, nc] != Piece.Empty) continue;
					moves.Add(new Move { From = new Point(col, row), To = new Point(nc, nr), IsCapture = false });
				}
			}

			// A jump needs an enemy piece on the adjacent diagonal and an empty square directly
			// beyond it, both inside the board. Example: a player man at row 5, col 2, with a CPU
			// man at row 4, col 3 and row 3, col 4 empty, yields a capture landing at row 3, col
			// 4.
			foreach (var (dr, dc) in directions)
			{
				int br = row + dr, bc = col + dc;
				int jr = row + dr * 2, jc = col + dc * 2;
				if (!IsInside(br, bc) || !IsInside(jr, jc)) continue;

				var blocker = board[br, bc];
				if (blocker == Piece.Empty) continue;
				if (player && !IsAiPiece(blocker)) continue;
				if (!player && !IsPlayerPiece(blocker)) continue;
				if (board[jr, jc] != Piece.Empty) continue;

				moves.Add(new Move
				{
					From = new Point(col, row),
					To = new Point(jc, jr),
					IsCapture = true,
					Captured = new Point(bc, br),
					CapturedPiece = blocker
				});
			}
			return moves;
		}

		/// <summary>
		/// Kings step along all four diagonals; men step only along the two that lead forward.
		/// </summary>
		private IEnumerable<(int dr, int dc)> GetDirections(Piece piece, bool player)
		{
			bool isKing = piece == Piece.PlayerKing || piece == Piece.AIKing;
			if (isKing)
			{
				yield return (-1, -1); yield return (-1, 1);
				yield return (1, -1); yield return (1, 1);
				yield break;
			}

			// Player men advance toward row 0 and CPU men toward row 7, matching where each side
			// starts.
			int forward = player ? -1 : 1;
			yield return (forward, -1);
			yield return (forward, 1);
		}

		private bool HasCaptureMoves(bool player) => GetAllMoves(player, true).Any();

		/// <summary>
		/// Recounts both sides from scratch on every call rather than tracking captures.
		/// </summary>
		private void UpdatePieceCounts()
		{
			playerPieceCount = 0;
			aiPieceCount = 0;
			for (int row = 0; row < BoardSize; row++)
			{
				for (int col = 0; col < BoardSize; col++)
				{
					switch (board[row, col])
					{
						case Piece.PlayerMan: case Piece.PlayerKing: playerPieceCount++; break;
						case Piece.AIMan: case Piece.AIKing: aiPieceCount++; break;
					}
				}
			}
		}

		/// <summary>
		/// A square is dark when row plus column is odd; for example, row 7, col 0 is dark, but row
		/// 0, col 0 is not.
		/// </summary>
		private bool IsDarkSquare(int row, int col) => (row + col) % 2 == 1;
		private bool IsInside(int row, int col) => row >= 0 && row < BoardSize && col >= 0 && col < BoardSize;
		private bool IsPlayerPiece(Piece piece) => piece == Piece.PlayerMan || piece == Piece.PlayerKing;
		private bool IsAiPiece(Piece piece) => piece == Piece.AIMan || piece == Piece.AIKing;

		public override void ProcessResult() { }

		private enum Piece { Empty, PlayerMan, PlayerKing, AIMan, AIKing }

		/// <summary>
		/// Captured and CapturedPiece are set only for jumps. A simple move keeps null and
		/// Piece.Empty, which ChooseAiMove relies on when ranking moves.
		/// </summary>
		private class Move
		{
			public Point From { get; set; }
			public Point To { get; set; }
			public bool IsCapture { get; set; }
			public Point? Captured { get; set; }
			public Piece CapturedPiece { get; set; } = Piece.Empty;
		}
	}
}
