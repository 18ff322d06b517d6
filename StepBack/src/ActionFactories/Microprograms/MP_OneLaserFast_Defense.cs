/*
 * Runs a short lane-dodging round in a 36 by 13 box: three lanes, a telegraphed laser aimed at one
 * of them, and a defender the player moves left or right before it fires. It moves
 * MP_OneLaser_Defense's static xDefenderPos, so the defender's lane carries over between both
 * programs and between runs. Init picks the target lane, and ProcessFrame advances a frame counter
 * through the warning and strike phases. ProcessResult then sets result 5 on a hit, or result 0
 * with damage halved on a dodge.
 */
using StepBack.Rendering;
using System;
using System.Diagnostics;
using System.Drawing;

using StepBack.Models;
using StepBack.WorldEmulator;


using StepBack.Rendering.Sound;


namespace StepBack.ActionFactories.Microprograms
{
	/// <summary>
	/// Not upgradable stahp asking
	/// </summary>
	internal class MP_OneLaserFast_Defense : RootMicroprogram
	{ 
		public override int boxSizeX { get { return 36; } }

		public override int boxSizeY { get { return 13; } }

		// ------ NON CONFIGURABLE ATTRIBUTES ------
		private bool _isExecuting = false;
		public override bool isExecuting { get => _isExecuting; }
		public override Point? location { get => null; }

		private OperationContext ocx = null;
		private ScenePackage scene = null;

		private Raster localRaster = null;
		private CharLayer WorkLayer = null;
		private string characterAttack = "VoidPointer";

		public MP_OneLaserFast_Defense() { }

		private bool firstFrame = true;
		private int executioncount = 0;
		private int phase = 0;
		private int xAttackerPos = 0;

		public override void Init(OperationContext _ocx, ScenePackage pck)
		{
			// SETUP
			ocx = _ocx;

			scene = pck;
			_isExecuting = true;

			localRaster = new Raster(boxSizeX, boxSizeY);
			
			WorkLayer = localRaster.AddNewLayer<CharLayer>();
			WorkLayer.ResetLayer(-1, -1);

			// A string payload names the attacker, whose glyph is looked up as the upper-cased
			// name plus _BIG; otherwise the default name is kept.
			if (ocx.ctx_ExecutionContext.inputPayload is string attack)
			{
				if (attack is not null)
				{
					this.characterAttack = attack;

				}
			}


			this.xAttackerPos = SB.T_Random.Next(3);
			int y = SB.T_Random.Next(100);
			

			// The random lane is replaced by the defender's current lane when y is below 90, so 90
			// rolls in 100 start aimed at the player before any movement.
			if (y < 90)
				xAttackerPos = MP_OneLaser_Defense.xDefenderPos;


		}

		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
		{
			// After the strike ProcessResult has already set result, so phase is 3 and the next
			// call only stops; a result set from elsewhere before the strike is resolved against
			// the current lanes.
			if (ocx.ctx_ExecutionContext.result != null)
			{
				_isExecuting = false;
				if (phase != 3)
					ProcessResult();
				return WorkLayer.GetRaster();
			}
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

				// Counts 3 to 16 are the warning, with the dotted laser on even counts 4 to 16; at
				// count 17 the strike runs in the same frame.
				if (executioncount == 3)
				{
					phase = 1;
					SfxLogic.FireSfx("TextQuad");
				}
				if (executioncount == 17)
				{
					phase = 2;
				}
				if (phase == 1)
				{
					bool blink = executioncount % 2 == 0;
					if (blink)
						DrawLaser(this.xAttackerPos, '.');
				}
				executioncount++;


				WorkLayer.WriteText("Evade the attack", 2, 0);
				WorkLayer.DrawGlyph(atk, 27, 0);

				WorkLayer.DrawGlyph(go, 2, 9);
				WorkLayer.DrawGlyph(go, 14, 9);
				WorkLayer.DrawGlyph(go, 26, 9);



				switch (MP_OneLaser_Defense.xDefenderPos)
				{
					case 0:
						WorkLayer.WriteChar('@', 5, 11);
						break;
					case 1:
						WorkLayer.WriteChar('@', 17, 11);
						break;
					case 2:
						WorkLayer.WriteChar('@', 29, 11);
						break;
					default:
						break;
				}
				// The strike draws the filled square and the solid laser, resolves and returns
				// before SendKey, so no input is read on that frame.
				if (phase == 2)
				{
					phase = 3;
					SfxLogic.FireSfx("VHS_Blast2");
					switch (xAttackerPos)
					{
						case 0:
							WorkLayer.DrawGlyph(gg, 2, 9);
							break;
						case 1:
							WorkLayer.DrawGlyph(gg, 14, 9);
							break;
						case 2:
							WorkLayer.DrawGlyph(gg, 26, 9);
							break;
					}
					this.DrawLaser(this.xAttackerPos);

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
						// Moves are allowed only before the strike; the lane is clamped to 0..2
						// and the move sound plays only when the lane actually changes.
						if (phase < 2)
						{
							MP_OneLaser_Defense.xDefenderPos++;
							if (MP_OneLaser_Defense.xDefenderPos > 2)
								MP_OneLaser_Defense.xDefenderPos = 2;
							else
								SfxLogic.FireSfx("MicroWorld_Move");
						}

						break;
					case ConsoleKey.LeftArrow:
						if (phase < 2)
						{

							MP_OneLaser_Defense.xDefenderPos--;
							if (MP_OneLaser_Defense.xDefenderPos < 0)
								MP_OneLaser_Defense.xDefenderPos = 0;
							else
								SfxLogic.FireSfx("MicroWorld_Move");
						}
						break;
				}
			}
			scene.fn_input = null;
		}

		public override void ProcessResult()
		{
			if (xAttackerPos == MP_OneLaser_Defense.xDefenderPos)
				ocx.ctx_ExecutionContext.result = 5;

			else
			{
				ocx.ctx_ExecutionContext.result = 0;
				// A dodge halves damage, for example 10 becomes 5.
				ocx.ctx_ExecutionContext.damage = ocx.ctx_ExecutionContext.damage / 2;
			}
		}

		private void DrawLaser(int pos, char? c = null)
		{
			// Each lane's line runs from the attacker at (30, 2) to the defender's spot on row 11;
			// a null c leaves the character choice to DrawLine, and any other lane draws nothing.
			switch (pos)
			{
				case 0:
					WorkLayer.DrawLine(30, 2, 5, 11, c);
					break;
				case 1:
					WorkLayer.DrawLine(30, 2, 17, 11, c);
					break;
				case 2:
					WorkLayer.DrawLine(30, 2, 29, 11, c);
					break;
			}
		}
	}
}
