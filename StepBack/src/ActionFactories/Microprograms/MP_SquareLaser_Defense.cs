/*
 * Runs a grid-dodging round in a 58 by 24 box: a 4 by 4 grid of cells, a 3 by 3 block of lasers
 * aimed around one cell, and a defender the player steers with the arrow keys before the lasers
 * fire. Init picks the aim, and ProcessFrame drives a frame counter through charge, warning and
 * strike. DrawHitArea both draws the lasers and returns the cells they cover, which ProcessResult
 * tests against the defender. On a dodge near the end of the fight string, a roll may clear the
 * transaction queue and start the microprogram stored in the context, passing the same context.
 * DefenderPos is static, so the defender's cell carries over between runs.
 */
using StepBack.Rendering;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

using StepBack.Models;
using StepBack.WorldEmulator;


using StepBack.Rendering.Sound;


namespace StepBack.ActionFactories.Microprograms
{
	internal class MP_SquareLaser_Defense : RootMicroprogram
	{ 
		public override int boxSizeX { get { return 58; } }

		public override int boxSizeY { get { return 24; } }

		// ------ NON CONFIGURABLE ATTRIBUTES ------
		private bool _isExecuting = false;
		public override bool isExecuting { get => _isExecuting; }
		public override Point? location { get => null;} 

		private OperationContext ocx = null;
		private ScenePackage scene = null;

		private Raster localRaster = null;
		private CharLayer WorkLayer = null;
		private string characterAttack = "Core";

		public MP_SquareLaser_Defense() { }
		
		private bool firstFrame = true;
		private int executioncount = 0;
		private int phase = 0;
		private Point AttackerPos = new Point(0, 0);
		/// <summary>
		/// Null only until the first Init, which places the defender at a random cell; after that,
		/// each new instance starts from wherever the last one left it.
		/// </summary>
		private static Point? DefenderPos = null;
		private List<Point> hits = new List<Point>();

		public override void Init(OperationContext _ocx, ScenePackage pck)
		{
			// SETUP
			ocx = _ocx;

			scene = pck;
			_isExecuting = true;

			localRaster = new Raster(boxSizeX, boxSizeY);
			
			WorkLayer = localRaster.AddNewLayer<CharLayer>();
			WorkLayer.ResetLayer(-1, -1);

			if (ocx.ctx_ExecutionContext.inputPayload is string attack)
			{
				if (attack is not null)
				{
					this.characterAttack = attack;

				}
			}

			// Both coordinates are 0..3; 69 rolls in 100 then replace this aim with the defender's
			// cell.
			this.AttackerPos = new Point(SB.T_Random.Next(4), SB.T_Random.Next(4));

			if (DefenderPos is null)
				DefenderPos = new Point(SB.T_Random.Next(4), SB.T_Random.Next(4));

			int y = SB.T_Random.Next(100);

			if (y < 69)
				AttackerPos = DefenderPos.Value;
		}

		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
		{
			if (!_isExecuting)
				return WorkLayer.GetRaster();
			if (isExecuting && firstFrame)
			{
				firstFrame = false;
			}
			
			// Render 
			if (isExecuting)
			{
				WorkLayer.ResetLayer(-1, -1);

				Glyph atk = new Glyph( $"{this.characterAttack.ToUpper()}_BIG");

				Glyph go = new Glyph("SQUAREOUTLINE");
				Glyph gg = new Glyph("SQUAREFILLED");
				Glyph ga = new Glyph("SQUARESHADOW");

				int noiselen = CoreBattleContext.Instance.CurrentFight.IndexOf('▓');
				int remainder = CoreBattleContext.Instance.CurrentFight.Length - noiselen;




				// Count 0 starts the charge sound, counts 3 to 41 are the warning, and count 42
				// stops the sound and triggers the strike in the same frame.
				if (executioncount == 0)
				{
					SfxLogic.FireSfx("VHS_Charge1");
				}
				if (executioncount == 3)
				{
					phase = 1;
				}
				if (executioncount == 42)
				{
					SfxLogic.StopSfx("VHS_Charge1");
					phase = 2;
				}
				if (phase == 1)
				{
					bool blink = executioncount % 2 == 0;
					// Even counts redraw the dotted lasers and refresh hits; odd counts draw into
					// the cells found on the last even frame, and at count 3, the first warning
					// frame, hits is still empty.
					if (blink)
						hits = DrawHitArea('.');
					else
					{
						foreach (Point p in hits)
						{
							// Cell (X, Y) has its square's top-left at column 2 + 12X, row 3 + 5Y;
							// the noise block fills 7 columns by 4 rows from there.
							int x = 2 + 12 * p.X;
							int y = 3 + 5 * p.Y;

							if(executioncount >= 35)
							{
								WorkLayer.DrawGlyph(ga, x, y);
							}
							else
							{
								for(int i = 0; i< 4; i++)
								{
									for(int e = 0; e < 7; e++)
									{
										int drop = SB.Random.Next(100);
										// A position is filled when a roll of 0..99 exceeds 69
										// minus the count, so the chance rises from 35 in 100 at
										// count 5 to 63 at count 33; from count 35 on, the solid
										// shadow takes over.
										if (drop> 69 - executioncount)
										{
											WorkLayer.WriteChar('░', x+e, y+i);
										}
									}
								}

							}



						}
					}
					
				}
				executioncount++;


				WorkLayer.DrawGlyph(atk, 47, 0);

				for (int i = 0; i < 4; ++i)
				{
					WorkLayer.DrawGlyph(go, 2, 3 + i*5);
					WorkLayer.DrawGlyph(go, 14, 3 + i * 5);
					WorkLayer.DrawGlyph(go, 26, 3 + i * 5);
					WorkLayer.DrawGlyph(go, 38, 3+ i * 5);
				}


				// The '@' sits three columns right of and two rows below the top-left of its cell,
				// at column 5 + 12X and row 5 + 5Y.
				switch (DefenderPos.Value.X)
				{
					case 0:
						WorkLayer.WriteChar('@',5 , 5 + DefenderPos.Value.Y * 5);
						break;
					case 1:
						WorkLayer.WriteChar('@', 17, 5 + DefenderPos.Value.Y * 5);
						break;
					case 2:
						WorkLayer.WriteChar('@', 29, 5 + DefenderPos.Value.Y * 5);
						break;
					case 3:
						WorkLayer.WriteChar('@', 41, 5 + DefenderPos.Value.Y * 5);
						break;
					default:
						break;
				}
				// The strike recomputes the hit cells with solid lasers, fills them and resolves
				// before SendKey, so input is not read on that frame.
				if (phase == 2)
				{
					phase = 3;
					SfxLogic.FireSfx("VHS_Blast1");
					SfxLogic.FireSfx("VHS_Blast2");

					hits = DrawHitArea();
					foreach (Point p in hits)
					{
						WorkLayer.DrawGlyph(gg, 2 + 12 * p.X, 3 + 5 * p.Y);
					}


					ProcessResult();


					return WorkLayer.GetRaster();

				}
				SendKey(scene);
			}



			return WorkLayer.GetRaster();
		}

		public override void SendKey(ScenePackage scene)
		{
			if (scene.fn_input is ConsoleKey key)
			{
				switch (key)
				{
					case ConsoleKey.RightArrow:
						if (phase < 2)
						{
							// Each arrow moves one cell while phase is below 2, clamped to 0..3,
							// with the move sound only when the cell changes; a new Point is
							// assigned because Value on a nullable returns a copy.
							int newValue = DefenderPos.Value.X + 1;
							if (newValue > 3)
								newValue = 3;
							else
								SfxLogic.FireSfx("MicroWorld_Move");
							DefenderPos = new Point(newValue, DefenderPos.Value.Y);
						}

						break;
					case ConsoleKey.LeftArrow:
						if (phase < 2)
						{

							int newValue = DefenderPos.Value.X - 1;
							if (newValue < 0)
								newValue = 0;
							else
								SfxLogic.FireSfx("MicroWorld_Move");
							DefenderPos = new Point(newValue, DefenderPos.Value.Y);
						}
						break;
					case ConsoleKey.DownArrow:
						if (phase < 2)
						{
							int newValue = DefenderPos.Value.Y + 1;
							if (newValue > 3)
								newValue = 3;
							else
								SfxLogic.FireSfx("MicroWorld_Move");
							DefenderPos = new Point(DefenderPos.Value.X, newValue);
						}

						break;
					case ConsoleKey.UpArrow:
						if (phase < 2)
						{

							int newValue = DefenderPos.Value.Y - 1;
							if (newValue < 0)
								newValue = 0;
							else
								SfxLogic.FireSfx("MicroWorld_Move");
							DefenderPos = new Point(DefenderPos.Value.X, newValue);
						}
						break;
				}
			}
			scene.fn_input = null;
		}

		public override void ProcessResult()
		{
			_isExecuting = false;
			// Only a result that is still unset gets scored; a hit sets 5 and plays the respawn
			// sound.
			if(ocx.ctx_ExecutionContext.result is null)
			{
				if (hits.Any(it => it.X == DefenderPos.Value.X && it.Y == DefenderPos.Value.Y))
				{
					ocx.ctx_ExecutionContext.result = 5;
					SfxLogic.FireSfx("VRUN_DamageRespawn");
				}

				else
				{
					// Finish battle evasion
					int noiselen = CoreBattleContext.Instance.CurrentFight.IndexOf('▓');
					// remainder counts the characters from the first '▓' to the end of
					// CurrentFight; with no '▓', IndexOf returns -1 and remainder is the length
					// plus one. For example, a 20-character fight with '▓' at index 10 gives 10,
					// under 15, so a roll of 0..68 succeeds; with '▓' at index 16, remainder is 4
					// and the odds rise to 75.
					int remainder = CoreBattleContext.Instance.CurrentFight.Length - noiselen;
					int odds = 69;
					if (remainder < 7)
					{
						odds = 75;
					}
					// A dodge that has a remainder of 15 or more, or that loses the roll, leaves
					// result null.
					if (remainder < 15)
					{
						int result = SB.Random.Next(100);
						if (result < odds)
						{
							
							OperationContext octx = new OperationContext(SB.Rationale, null, null, null)
							{
								ctx_ExecutionContext = new OperationExecutionContext
								{
									microprogram = ocx.ctx_ExecutionContext.microprogram,
									result = null
								}
							};

							// The queue is emptied and result nulled before the call, so the
							// restarted microprogram begins from an unset result in this same
							// context.
							ActionFactory.ClearTransactionQueue();
							ocx.ctx_ExecutionContext.result = null; // Avoid lock
							
							SB.RunMicroprogram(ocx.ctx_ExecutionContext.microprogram, null, null, null, ocx);


							_isExecuting = false;


						}
					}
				}

			}

			_isExecuting = false;



		}

		private List<Point> DrawHitArea(char? c = null)
		{
			// Builds the 3 by 3 block around the aim, wrapping each coordinate into 0..3, so aim
			// (0, 3) covers columns 3, 0, 1 and rows 2, 3, 0; all nine cells are distinct, and
			// each one gets a laser.
			Point center = AttackerPos;
			List<Point> area = new List<Point>();
			List<Point> wrapped = new List<Point>();

			for (int dy = -1; dy < 2; dy++)
			{
				for (int dx = -1; dx < 2; dx++)
				{
					area.Add(new Point(center.X + dx, center.Y + dy));
				}
			}

			foreach (Point p in area)
			{
				int x = p.X;
				int y = p.Y;
				if (x < 0)
					x += 4;
				if (x >= 4)
					x -= 4;
				if (y < 0)
					y += 4;
				if (y >= 4)
					y -= 4;
				wrapped.Add(new Point(x, y));
			}

			foreach (Point p in wrapped)
				DrawLaser(p.X, p.Y, c);

			return wrapped;
		}

		private void DrawLaser(int x, int y, char? c = null)
		{
			// Lines run from the attacker at (50, 2) to the top row of the target cell, at column
			// 5 + 12x; an x outside 0..3 draws nothing.
			switch (x)
			{
				case 0:
					WorkLayer.DrawLine(50, 2, 5, 3 + y * 5, c);
					break;
				case 1:
					WorkLayer.DrawLine(50, 2, 17, 3 + y * 5, c);
					break;
				case 2:
					WorkLayer.DrawLine(50, 2, 29, 3 + y * 5, c);
					break;
				case 3:
					WorkLayer.DrawLine(50, 2, 41, 3 + y * 5, c);
					break;
			}
		}
	}
}
