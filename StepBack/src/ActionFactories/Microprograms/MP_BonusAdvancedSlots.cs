/*
 * Runs a five-reel, three-row slot machine bonus as a frame-driven microprogram: Init builds the
 * layer, stake and reels, and each ProcessFrame call draws the HUD and reels, advances the current
 * state, then passes queued input to SendKey. States move Intro → Spinning → WaitingResult and
 * back to Intro until spins run out, then Finished. UpdateSpin notices when every reel has locked
 * and calls ResolveSpin, which scores the five paylines through EvaluatePayline and fills
 * highlightCells and lastWins for drawing. Once a result is set on the execution context, the next
 * frame calls ProcessResult, which adds totalWin to spoils and, outside the selector, restores the
 * world scene.
 */
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System.Numerics;

namespace StepBack.ActionFactories.Microprograms
{
	public class MP_BonusAdvancedSlots : Microprogram
	{
		/// <summary>
		/// Reel and visible-row counts size highlightCells and the reel list; each payline must
		/// hold ReelCount row indices in 0..RowsVisible-1.
		/// </summary>
		private const int ReelCount = 5;
		private const int RowsVisible = 3;

		/// <summary>
		/// The HUD and reel positions below are hard-coded against this 80×22 character box.
		/// </summary>
		public override int boxSizeX { get => 80; }
		public override int boxSizeY { get => 22; }
		public override bool isExecuting { get => _isExecuting; }
		/// <summary>
		/// Must run before ProcessFrame, since it creates the work layer, rng and reels that the
		/// other methods use. Outside the bonus selector it adopts SB.Rationale and switches its
		/// context to WORLD.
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

			if (!MP_BonusSelector.inSelector)
			{
				ocx.ctx_Rationale = SB.Rationale;
				ocx.ctx_Rationale.State.Context = GameContext.WORLD;
			}

			ActionFactory.SetAnimatedBackground(new ScenePackage
			{
				Raster = GameEngine.Background_SubRaster,
				Name = "BG_JsPort_CIRCLE_SplittingLineFlower",
				ctx_rationale = ocx.ctx_Rationale
			});

			MidiLogic.PlayMidi("DOM_Sarkel.mid");

			rng = new Random(Globals.IntemporalRandom.Next());

			// Stake per payout unit is a twentieth of current spoils, clamped to 5..100, with 150
			// used when any link in the chain is null; e.g. 150 spoils gives 7 by integer
			// division, 60 gives 3 which clamps to 5, and 5000 gives 250 which clamps to 100.
			stakeUnit = Math.Clamp((ocx?.ctx_Rationale?.State?.Facts?.Spoils ?? 150) / 20, 5, 100);
			spinsLeft = 5;

			// Each reel gets its own shuffled strip; every read of Index is reduced modulo the
			// strip length, so any start value from 0..31 maps onto the 31-entry strip.
			reels = Enumerable.Range(0, ReelCount)
				.Select(_ => new ReelState
				{
					Strip = BuildStrip(),
					Index = rng.Next(32)
				})
				.ToList();
		}

		/// <summary>
		/// When a result is already set, it calls ProcessResult and returns the layer without
		/// redrawing; otherwise the layer is cleared before anything is drawn.
		/// </summary>
		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
		{
			if (isExecuting && ocx.ctx_ExecutionContext.result.HasValue)
			{
				ProcessResult();
				return WorkLayer.GetRaster();
			}

			WorkLayer.FillLayer(' ');

			if (preStart > 0)
			{
				preStart--;

				// preStart starts at 20 and is decremented first, so the glyph shows while it
				// reads 19..3 (17 frames) and the last three countdown frames stay blank.
				if (preStart >= 3)
				{
					var x = WorkLayer.Width / 2 - bonusGlyph.size.Width / 2;
					var y = WorkLayer.Height / 2 - bonusGlyph.size.Height / 2;
					WorkLayer.DrawGlyph(bonusGlyph, x, y);
				}



				return WorkLayer.GetRaster();
			}

			DrawHud();
			DrawReels();

			// Only Spinning and WaitingResult advance by themselves; Intro and Finished change
			// only through SendKey.
			switch (state)
			{
				case AdvancedSlotsState.Spinning:
					UpdateSpin();
					break;

				case AdvancedSlotsState.WaitingResult:
					// The 60-frame settle delay is skipped when SendKey zeroes settleTimer, since
					// the next decrement then reaches -1.
					settleTimer--;
					if (settleTimer <= 0)
						FinalizeResult();
					break;
			}

			// Input is handled after drawing and updating, so its effect first shows on the next
			// frame.
			SendKey(scene);

			return WorkLayer.GetRaster();
		}

		/// <summary>
		/// Colors the same one-row span through scene.ColorizeRegion, which takes the background
		/// before the foreground.
		/// </summary>
		private void WriteTextWithColor(string text, int x, int y, ConsoleColor fg, ConsoleColor bg = ConsoleColor.Black)
		{
			WorkLayer.WriteText(text, x, y);
			scene.ColorizeRegion(x, y, text.Length, 1, bg, fg);
		}

		private void DrawHud()
		{
			WriteTextWithColor("SLOT MACHINE", 33, 1, ConsoleColor.Cyan, ConsoleColor.Black);

			WriteTextWithColor($"Spins Left: {spinsLeft}", 10, 3, ConsoleColor.Cyan, ConsoleColor.Black);
			WriteTextWithColor($"Total Win: {totalWin} ♦", 55, 3, ConsoleColor.Yellow, ConsoleColor.Black);

			if (
				state == AdvancedSlotsState.WaitingResult ||
				state == AdvancedSlotsState.Finished
			)
			{

				if (lastSpinWin > 0)
				{
					// Parity of the wall-clock time in 200 ms units flips the color between yellow
					// and white every 200 ms.
					var blink =
						(DateTime.Now.Ticks / (TimeSpan.TicksPerMillisecond * 200L) % 2 == 0)
						? ConsoleColor.Yellow
						: ConsoleColor.White;

					var win = $"*** WIN: {lastSpinWin} ♦ ***";

					WriteTextWithColor(
						win,
						(boxSizeX - win.Length) / 2,
						4,
						blink,
						ConsoleColor.Black);
					// Up to two line summaries are written upward from four rows above the bottom,
					// so with boxSizeY 22 they land on rows 18 and 17.
					var y = boxSizeY - 4;


					foreach (var line in lastWins.Take(2))
					{
						var line_str = $"{line.Symbol} x{line.Count} = {line.Reward} ♦";

						WriteTextWithColor(
							line_str,
							(boxSizeX - line_str.Length) / 2,
							y--,
							ConsoleColor.Green,
							ConsoleColor.Black
						);
					}
				}
				else if (state == AdvancedSlotsState.Finished && lastSpinWin == 0)
				{
					var noWin = "NO WIN";

					WriteTextWithColor(
						noWin,
						(boxSizeX - noWin.Length) / 2,
						4,
						ConsoleColor.DarkGray,
						ConsoleColor.Black);
				}
			}

			// Control hints are centred on the second-to-last row, with text chosen by state.
			var y2 = boxSizeY - 2;

			string controls = "";

			if (state == AdvancedSlotsState.Intro)
				controls = "[Action] SPIN   [Back] LEAVE";
			else if (state == AdvancedSlotsState.Spinning)
				controls = "[Action] STOP REELS";
			else if (state == AdvancedSlotsState.WaitingResult)
				controls = "[Action] CONTINUE";
			else if (state == AdvancedSlotsState.Finished)
				controls = "[Action] COLLECT WINNINGS";

			WriteTextWithColor(
				controls,
				(boxSizeX - controls.Length) / 2,
				y2,
				ConsoleColor.Gray,
				ConsoleColor.Black);
		}

		/// <summary>
		/// The reel window starts at column 10, row 5, with 12-column reels and 4-row symbols, so
		/// the 3 visible rows span rows 5..16 and the frame sits at columns 9 and 70 and rows 4 and
		/// 17.
		/// </summary>
		private void DrawReels()
		{
			const int leftOffset = 10;
			const int topOffset = 5;
			const int columnWidth = 12;
			const int symbolHeight = 4;

			var totalHeight = RowsVisible * symbolHeight;

			// Вертикальные разделители
			for (int y = -1; y <= totalHeight; y++)
			{
				WriteTextWithColor(
					"|",
					leftOffset - 1,
					topOffset + y,
					ConsoleColor.DarkGray,
					ConsoleColor.Black);

				WriteTextWithColor(
					"|",
					leftOffset + ReelCount * columnWidth,
					topOffset + y,
					ConsoleColor.DarkGray,
					ConsoleColor.Black);
			}

			// Горизонтальные рамки
			WriteTextWithColor(
				new string('-', ReelCount * columnWidth + 2),
				leftOffset - 1,
				topOffset - 1,
				ConsoleColor.DarkGray,
				ConsoleColor.Black);

			WriteTextWithColor(
				new string('-', ReelCount * columnWidth + 2),
				leftOffset - 1,
				topOffset + totalHeight,
				ConsoleColor.DarkGray,
				ConsoleColor.Black);

			for (int reel = 0; reel < ReelCount; reel++)
			{
				var r = reels[reel];
				var x = leftOffset + reel * columnWidth;

				// Разделитель между катушками
				if (reel > 0)
				{
					for (int i = 0; i < totalHeight; i++)
					{
						WriteTextWithColor(
							"|",
							x - 1,
							topOffset + i,
							ConsoleColor.DarkGray,
							ConsoleColor.Black);
					}
				}

				// Рисуем символы катушки
				for (int row = -1; row < RowsVisible; row++)
				{
					var stripIndex =
						(r.Index + row + r.Strip.Length) % r.Strip.Length;

					var symbolType = r.Strip[stripIndex];

					var symbol = Symbols.First(s => s.Type == symbolType);

					double localOffset =
						row * symbolHeight + r.Offset * symbolHeight;

					int baseLine =
						topOffset + (int)Math.Floor(localOffset);

					for (int artLine = 0; artLine < symbolHeight; artLine++)
					{
						int screenY = baseLine + artLine;

						// clipping
						if (screenY < topOffset ||
							screenY >= topOffset + totalHeight)
							continue;

						// Each art line is 10 characters and starts one column into the 12-column
						// reel, so it fits between dividers.
						string text = symbol.Art[artLine];

						WriteTextWithColor(
							text,
							x + 1,
							screenY,
							symbol.Color,
							ConsoleColor.Black);
					}
				}

				// Выигрышные клетки
				if (state != AdvancedSlotsState.Spinning)
				{
					for (int row = 0; row < RowsVisible; row++)
					{
						if (!highlightCells[reel, row])
							continue;

						bool blink =
							DateTime.Now.Ticks /
							(TimeSpan.TicksPerMillisecond * 200L) % 2 == 0;

						if (!blink)
							continue;

						int baseY = topOffset + row * symbolHeight;

						for (int i = 0; i < symbolHeight; i++)
						{
							scene.ColorizeRegion(
								x + 1,
								baseY + i,
								columnWidth - 1,
								1,
								ConsoleColor.DarkGray,
								ConsoleColor.Yellow);
						}
					}
				}
			}
		}

		/// <summary>
		/// Each frame an unlocked reel scrolls down by Speed symbol heights, and each whole symbol
		/// passed steps Index back by one. Once StopDelay runs out it brakes by 0.05–0.06 per frame
		/// and locks with Offset 0 at speed 0.05 or less; from a start speed of 1.5–2.0 that takes
		/// roughly 25–39 frames.
		/// </summary>
		private void UpdateSpin()
		{
			// allStopped stays true only when every reel was already locked on entry, so
			// resolution happens one frame after the last reel locks.
			bool allStopped = true;

			foreach (var reel in reels)
			{
				if (reel.Locked)
					continue;

				allStopped = false;

				reel.StopDelay--;

				reel.Offset += reel.Speed;

				while (reel.Offset >= 1.0)
				{
					reel.Offset -= 1.0;

					reel.Index =
						(reel.Index - 1 + reel.Strip.Length)
						% reel.Strip.Length;
				}

				if (reel.StopDelay <= 0)
				{
					reel.Speed = Math.Max(0.0, reel.Speed - 0.05 - rng.NextDouble() * 0.01);

					if (reel.Speed <= 0.05)
					{
						reel.Locked = true;
						reel.Offset = 0;

						SfxLogic.FireSfx("GhostCoinGet");
					}
				}
			}

			if (allStopped)
			{
				state = AdvancedSlotsState.WaitingResult;
				settleTimer = 60;
				ResolveSpin();
			}
		}

		/// <summary>
		/// totalWin accumulates over all spins, while lastSpinWin, lastWins and highlightCells
		/// reflect only this spin.
		/// </summary>
		private void ResolveSpin()
		{
			Array.Clear(
				highlightCells,
				0,
				highlightCells.Length);

			lastWins.Clear();

			lastSpinWin = 0;

			foreach (var line in paylines)
			{
				var reward = EvaluatePayline(line);

				if (reward > 0)
				{
					lastSpinWin += reward;
				}
			}

			totalWin += lastSpinWin;

			if (lastSpinWin > 0)
				SfxLogic.FireSfx("CoinGet");
			else
				SfxLogic.FireSfx("Text_Notify");
		}

		/// <summary>
		/// Scores one payline from reel 0 rightward: consecutive matches, with Wild matching
		/// anything, pay once the run reaches 3. A leading Wild takes its base from the first later
		/// non-Wild; e.g. Wild, Gem, Gem, Coin gives base Gem, streak 3, paying stakeUnit × 50.
		/// </summary>
		private int EvaluatePayline(
			int[] payline)
		{
			SymbolType? baseSymbol = null;
			int streak = 0;

			var winningCells =
				new List<(int reel, int row)>();

			for (int reel = 0; reel < ReelCount; reel++)
			{
				int row = payline[reel];

				var symbol = PeekSymbol(reel, row);

				if (symbol == SymbolType.Wild)
				{
					if (baseSymbol == null)
						baseSymbol =
							FindNextRealSymbol(
								payline,
								reel + 1);

					streak++;
					winningCells.Add(
						(reel, row));

					continue;
				}

				// After reel 0 baseSymbol is always set, so this branch runs only for a non-Wild
				// first symbol.
				if (baseSymbol == null)
				{
					baseSymbol = symbol;
					streak = 1;
					winningCells.Add(
						(reel, row));

					continue;
				}

				if (symbol == baseSymbol)
				{
					streak++;
					winningCells.Add(
						(reel, row));

					continue;
				}

				break;
			}

			// Since baseSymbol is set after reel 0, this effectively rejects runs shorter than
			// three.
			if (baseSymbol == null || streak < 3)
				return 0;

			var reward = GetPayout(
				baseSymbol.Value,
				streak);

			// winningCells gets one entry per streak step, so every cell of the run is marked.
			foreach (var (reel, row) in
					 winningCells.Take(streak))
			{
				highlightCells[reel, row] = true;
			}

			lastWins.Add(
				new WinSummary
				{
					Payline = payline,
					Symbol = baseSymbol.Value,
					Count = streak,
					Reward = reward
				});

			return reward;
		}

		/// <summary>
		/// Returns the first non-Wild on the payline at or after startCol; an all-Wild remainder
		/// counts as Seven.
		/// </summary>
		private SymbolType? FindNextRealSymbol(
			int[] payline,
			int startCol)
		{
			for (int col = startCol;
				 col < ReelCount;
				 col++)
			{
				var symbol =
					PeekSymbol(
						col,
						payline[col]);

				if (symbol != SymbolType.Wild)
					return symbol;
			}

			return SymbolType.Seven;
		}


		/// <summary>
		/// Each settled spin uses up one spin; the last one writes totalWin as the execution
		/// result, which makes the next ProcessFrame call ProcessResult.
		/// </summary>
		private void FinalizeResult()
		{
			spinsLeft--;
			if (spinsLeft <= 0)
			{
				ocx.ctx_ExecutionContext.result = totalWin;
				state = AdvancedSlotsState.Finished;
			}
			else
				state = AdvancedSlotsState.Intro;
		}

		/// <summary>
		/// Row 0 is the top visible row, matching DrawReels at Offset 0; e.g. Index 30, row 2 on
		/// the 31-entry strip reads entry 32 % 31 = 1.
		/// </summary>
		private SymbolType PeekSymbol(int reelIndex, int row)
		{
			var r = reels[reelIndex];
			var idx = (r.Index + row) % r.Strip.Length;
			return r.Strip[idx];
		}

		/// <summary>
		/// Any streak above 4, which with five reels means 5, uses Payout5; e.g. stakeUnit 7 and
		/// three Cherries pay 7 × 25 = 175.
		/// </summary>
		private int GetPayout(SymbolType symbol, int streak)
		{
			var def = Symbols.First(d => d.Type == symbol);

			return streak switch
			{
				3 => stakeUnit * def.Payout3,
				4 => stakeUnit * def.Payout4,
				_ => stakeUnit * def.Payout5,
			};
		}

		private string GetLabel(SymbolType type)
		{
			return Symbols.First(d => d.Type == type).Label;
		}

		/// <summary>
		/// Repeats each symbol Weight times (31 entries, so Cherry appears 6 times and Jackpot
		/// once), then Fisher–Yates shuffles with rng, so odds follow the weights while order
		/// differs per reel.
		/// </summary>
		private SymbolType[] BuildStrip()
		{
			var list =
				new List<SymbolType>();

			foreach (var def in Symbols)
			{
				for (int i = 0; i < def.Weight; i++)
					list.Add(def.Type);
			}

			var arr =
				list.ToArray();

			for (int i = arr.Length - 1; i > 0; i--)
			{
				int j = rng.Next(i + 1);

				(arr[i], arr[j]) =
					(arr[j], arr[i]);
			}

			return arr;
		}

		/// <summary>
		/// Does nothing once no spins remain. Reels start at 1.5–2.0 rows per frame with stop
		/// delays of 30, 45, 60, 75 and 90 frames, so braking begins left to right.
		/// </summary>
		private void BeginSpin()
		{
			if (spinsLeft <= 0)
				return;

			SfxLogic.FireSfx("TextQuad");

			foreach (var reel in reels)
			{
				reel.Speed =
					1.5 + rng.NextDouble() * 0.5;

				reel.StopDelay =
					30 + reels.IndexOf(reel) * 15;

				reel.Locked = false;
			}

			Array.Clear(
				highlightCells,
				0,
				highlightCells.Length);

			lastWins.Clear();

			state = AdvancedSlotsState.Spinning;
		}

		/// <summary>
		/// Consumes scene.fn_input at most once per call; during the countdown keys are dropped
		/// rather than queued. Escape or Backspace acts only in Intro, ending the bonus with the
		/// current totalWin.
		/// </summary>
		public override void SendKey(ScenePackage scene)
		{
			if (preStart > 0)
			{
				scene.fn_input = null;
				return;
			}

			var key = scene.fn_input;

			if (key == null)
				return;

			bool enter =
				key == ConsoleKey.Enter;

			bool back =
				key == ConsoleKey.Escape ||
				key == ConsoleKey.Backspace;

			switch (state)
			{
				case AdvancedSlotsState.Intro:

					if (enter)
					{
						BeginSpin();
					}
					else if (back)
					{
						ocx.ctx_ExecutionContext.result =
							totalWin;
					}

					break;

				case AdvancedSlotsState.Spinning:

					// Zeroing StopDelay makes unlocked reels begin braking on the next UpdateSpin
					// instead of stopping at once.
					if (enter)
					{
						foreach (var reel in reels)
							reel.StopDelay = 0;
					}

					break;

				case AdvancedSlotsState.WaitingResult:

					if (enter)
					{
						settleTimer = 0;
					}

					break;

				case AdvancedSlotsState.Finished:

					if (enter)
					{
						_isExecuting = false;
					}

					break;
			}

			scene.fn_input = null;
		}

		/// <summary>
		/// Spoils grow only when the facts exist and something was won; the World foreground,
		/// colors and music are restored only outside the bonus selector.
		/// </summary>
		public override void ProcessResult()
		{
			_isExecuting = false;
			if (ocx?.ctx_Rationale?.State?.Facts != null && totalWin > 0)
				ocx.ctx_Rationale.State.Facts.Spoils += totalWin;

			if (!MP_BonusSelector.inSelector)
			{
				ActionFactory.SetAnimatedForeground(new ScenePackage
				{
					Raster = GameEngine.Foreground_SubRaster,
					Name = "SCENE_World",
					ctx_rationale = ocx?.ctx_Rationale
				});

				ColorLogic.UpdateColor(ocx?.ctx_Rationale);
				MusicLogic.UpdateMusic(ocx?.ctx_Rationale, false);
			}
		}

		/// <summary>
		/// Countdown frames before play; ProcessFrame decrements it and SendKey ignores input while
		/// it is above zero.
		/// </summary>
		private int preStart = 20;
		private enum AdvancedSlotsState
		{
			Intro,
			Spinning,
			WaitingResult,
			Finished
		}

		private enum SymbolType
		{
			Wild,
			Jackpot,
			Seven,
			Bar,
			Gem,
			Coin,
			Star,
			Cherry,
			Bonus
		}

		/// <summary>
		/// Weight is the number of copies on each strip, Payout3/4/5 are multiplied by stakeUnit,
		/// and Art needs at least symbolHeight (4) lines for DrawReels.
		/// </summary>
		private class SymbolDefinition
		{
			public SymbolType Type;
			public string Label;
			public int Weight;

			public int Payout3;
			public int Payout4;
			public int Payout5;

			public ConsoleColor Color;

			public string[] Art;
		}

		/// <summary>
		/// Index is the strip entry in the top visible row, Offset the fraction of a symbol height
		/// scrolled down, and Locked reels are skipped by UpdateSpin.
		/// </summary>
		private class ReelState
		{
			public SymbolType[] Strip;

			public int Index;
			public double Offset;

			public double Speed;
			public int StopDelay;

			public bool Locked;
		}

		private class WinSummary
		{
			public int[] Payline;
			public SymbolType Symbol;
			public int Count;
			public int Reward;
		}

		/// <summary>
		/// Every SymbolType needs an entry here, since lookups by Type use First; array order only
		/// sets BuildStrip's pre-shuffle order.
		/// </summary>
		private static readonly SymbolDefinition[] Symbols =
		[
			new()
			{
				Type = SymbolType.Wild,
				Label = "WILD",
				Weight = 2,

				Payout3 = 100,
				Payout4 = 300,
				Payout5 = 1000,

				Color = ConsoleColor.Magenta,

				Art =
				[
					" [ WILD ] ",
					"  \\ !! /  ",
					"  / !! \\  ",
					" [ WILD ] "
				]
			},

			new()
			{
				Type = SymbolType.Jackpot,
				Label = "LUX",
				Weight = 1,

				Payout3 = 150,
				Payout4 = 500,
				Payout5 = 2000,

				Color = ConsoleColor.Yellow,

				Art =
				[
					"  $LUX$   ",
					" $$$$$$   ",
					" $$$$$$   ",
					"  $LUX$   "
				]
			},

			new()
			{
				Type = SymbolType.Seven,
				Label = "777",
				Weight = 2,

				Payout3 = 80,
				Payout4 = 250,
				Payout5 = 800,

				Color = ConsoleColor.Red,

				Art =
				[
					"  /---\\   ",
					"   / /    ",
					"  / /     ",
					" /_/      "
				]
			},

			new()
			{
				Type = SymbolType.Bar,
				Label = "BAR",
				Weight = 3,

				Payout3 = 60,
				Payout4 = 180,
				Payout5 = 500,

				Color = ConsoleColor.Green,

				Art =
				[
					" [======] ",
					" | BAR  | ",
					" | BAR  | ",
					" [======] "
				]
			},

			new()
			{
				Type = SymbolType.Gem,
				Label = "GEM",
				Weight = 4,

				Payout3 = 50,
				Payout4 = 120,
				Payout5 = 350,

				Color = ConsoleColor.Cyan,

				Art =
				[
					"   /\\     ",
					"  <  >    ",
					"   \\/     ",
					"          "
				]
			},

			new()
			{
				Type = SymbolType.Coin,
				Label = "COIN",
				Weight = 5,

				Payout3 = 40,
				Payout4 = 100,
				Payout5 = 250,

				Color = ConsoleColor.DarkYellow,

				Art =
				[
					"   .--.   ",
					"  | $$ |  ",
					"   `--'   ",
					"          "
				]
			},

			new()
			{
				Type = SymbolType.Star,
				Label = "STAR",
				Weight = 5,

				Payout3 = 35,
				Payout4 = 80,
				Payout5 = 200,

				Color = ConsoleColor.White,

				Art =
				[
					"    ^     ",
					"  < * >   ",
					"    v     ",
					"          "
				]
			},

			new()
			{
				Type = SymbolType.Cherry,
				Label = "CHRY",
				Weight = 6,

				Payout3 = 25,
				Payout4 = 60,
				Payout5 = 150,

				Color = ConsoleColor.DarkRed,

				Art =
				[
					"   _ _    ",
					"  (o)o)   ",
					"   \\|/    ",
					"          "
				]
			},

			new()
			{
				Type = SymbolType.Bonus,
				Label = "BON+",
				Weight = 3,

				Payout3 = 30,
				Payout4 = 70,
				Payout5 = 180,

				Color = ConsoleColor.Blue,

				Art =
				[
					"  [????]  ",
					"  |BON+|  ",
					"  [????]  ",
					"          "
				]
			}
		];

		/// <summary>
		/// Each entry gives the row read on each reel (0 top, 2 bottom): middle, top and bottom
		/// rows, then a V and an inverted V.
		/// </summary>
		private readonly List<int[]> paylines =
		[
			[1, 1, 1, 1, 1],
			[0, 0, 0, 0, 0],
			[2, 2, 2, 2, 2],
			[0, 1, 2, 1, 0],
			[2, 1, 0, 1, 2]
		];

		/// <summary>
		/// Indexed [reel, row]; cleared when a spin begins and again when it is resolved.
		/// </summary>
		private readonly bool[,] highlightCells =
			new bool[ReelCount, RowsVisible];

		private readonly List<WinSummary>
			lastWins =
			new();

		private bool _isExecuting;

		private OperationContext ocx;
		private ScenePackage scene;

		private Raster localRaster;
		private CharLayer WorkLayer;

		private Glyph bonusGlyph;

		private List<ReelState> reels;

		private int settleTimer;

		private int totalWin;
		private int lastSpinWin;

		private int stakeUnit;
		private int spinsLeft;

		private AdvancedSlotsState state =
			AdvancedSlotsState.Intro;

		private Random rng;
	}
}
