/*
 * Runs a lane-dodging round in a 36 by 13 box: three lanes, a laser telegraphed at one of them,
 * and a defender the player shifts left or right before it fires. Init picks the target lane, and
 * ProcessFrame drives a frame counter through a warning phase and a strike. ProcessResult scores
 * the outcome into the shared execution context. xDefenderPos is static and public, so the
 * defender's lane persists across runs and is also moved by MP_OneLaserFast_Defense.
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
	internal class MP_OneLaser_Defense : RootMicroprogram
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
		public MP_OneLaser_Defense() { }

		private bool firstFrame = true;
		private int executioncount = 0;
		private int phase = 0;
		private int xAttackerPos = 0;
		/// <summary>
		/// Holds lane 0, 1 or 2 and starts in the middle; Init never resets it.
		/// </summary>
		public static int xDefenderPos = 1;

		public override void Init(OperationContext _ocx, ScenePackage pck)
		{
			// SETUP
			ocx = _ocx;

			scene = pck;
			_isExecuting = true;

			localRaster = new Raster(boxSizeX, boxSizeY);
			
			WorkLayer = localRaster.AddNewLayer<CharLayer>();
			WorkLayer.ResetLayer(-1, -1);

			// A string payload replaces the default attacker name used to pick the _BIG glyph.
			if (ocx.ctx_ExecutionContext.inputPayload is string attack)
			{
				if (attack is not null)
				{
					this.characterAttack = attack;

				}
			}


			this.xAttackerPos = SB.T_Random.Next(3);
			int y = SB.T_Random.Next(100);


			// 85 rolls in 100 retarget the laser onto the lane the defender holds at Init; the
			// rest keep the uniform random lane, which can still match.
			if(y < 85)
				xAttackerPos = MP_OneLaser_Defense.xDefenderPos;


		}

		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
		{
			// Once result is set, every later call returns the last frame, resolving only if the strike has not.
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

				// phase steps from 0 to 1 at count 10, to 2 at count 27, and to 3 once the strike
				// runs; the dotted warning laser shows on even counts 10 to 26, which makes it
				// blink.
				if (executioncount == 10)
				{
					phase = 1;
					SfxLogic.FireSfx("TextQuad");
				}
				if(executioncount == 27)
				{
					phase=2;
				}
				if(phase == 1)
				{
					bool blink = executioncount % 2 == 0;
					if(blink)
						DrawLaser(this.xAttackerPos, '.');
				}
				executioncount++;


				WorkLayer.WriteText("Evade the attack", 2, 0);
				WorkLayer.DrawGlyph(atk, 27, 0);

				WorkLayer.DrawGlyph(go, 2, 9);
				WorkLayer.DrawGlyph(go, 14, 9);
				WorkLayer.DrawGlyph(go, 26, 9);



				// Lanes 0, 1 and 2 map to columns 5, 17 and 29 on row 11, three columns right of
				// the square outlines at 2, 14 and 26.
				switch (xDefenderPos)
				{
					case 0:
						WorkLayer.WriteChar('@',5 , 11);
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
				// The strike frame resolves immediately and returns without SendKey, so the last
				// move is accepted at count 26.
				if (phase == 2)
				{
					phase = 3;
					SfxLogic.FireSfx("VHS_Blast2");
					switch(xAttackerPos)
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
						if (phase < 2)
						{
							xDefenderPos++;
							if (xDefenderPos > 2)
								xDefenderPos = 2;
							else
								SfxLogic.FireSfx("MicroWorld_Move");
						}

						break;
					case ConsoleKey.LeftArrow:
						if (phase < 2)
						{

							xDefenderPos--;
							if (xDefenderPos < 0)
								xDefenderPos = 0;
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
			// Result 5 marks a hit and leaves damage as it is; otherwise result is 0 and damage is
			// halved, so 10 becomes 5.
			if (xAttackerPos == xDefenderPos) 
				ocx.ctx_ExecutionContext.result = 5;

			else
			{
				ocx.ctx_ExecutionContext.result = 0;
				ocx.ctx_ExecutionContext.damage = ocx.ctx_ExecutionContext.damage/2;
			}
		}

		private void DrawLaser(int pos, char? c = null)
		{
			// Lines start at the attacker (30, 2); an out-of-range lane draws nothing.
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
