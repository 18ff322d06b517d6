/*
 * Runs a timed block prompt in a 36 by 10 box: a timer grows by speed each frame, a hollow circle
 * appears in a narrow window, and pressing Enter while the timer is in the block window sets
 * result 2. ProcessResult turns result 2 into zero damage and a valor gain. Init must be called
 * first to store the context and create the layer. The result field doubles as state: null before
 * the first frame, 0 while waiting, 1 for a missed press and 2 for a block.
 */
using StepBack.Rendering;
using System;
using System.Diagnostics;
using System.Drawing;

using StepBack.Models;
using StepBack.WorldEmulator;


using StepBack.Rendering.Sound;
using static StepBack.Rendering.TextRender;


namespace StepBack.ActionFactories.Microprograms
{
	internal class MP_Crash_Defense : Microprogram
	{
		public override int boxSizeX { get { return 36; } }

		public override int boxSizeY { get { return 10; } }

		// ------ NON CONFIGURABLE ATTRIBUTES ------
		private bool _isExecuting = false;
		public override bool isExecuting { get => _isExecuting; }
		private OperationContext ocx = null;
		private ScenePackage scene = null;

		private Raster localRaster = null;
		private CharLayer WorkLayer = null;
		public MP_Crash_Defense() { }

		public override void Init(OperationContext _ocx, ScenePackage pck)
		{
			// SETUP
			ocx = _ocx;

			scene = pck;
			_isExecuting = true;

			localRaster = new Raster(boxSizeX, boxSizeY);
			
			WorkLayer = localRaster.AddNewLayer<CharLayer>();
			WorkLayer.ResetLayer(-1, -1);

		}

		private double timer=0;
		private double speed=0.39;
		private bool firstFrame = true;
		private bool prepared = false;

		/// <summary>
		/// The ocx parameter hides the field; SendKey and ProcessResult use the context stored by
		/// Init.
		/// </summary>
		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
		{
			if (isExecuting && firstFrame)
			{
				// A result already set when the first frame arrives ends the program at once,
				// without drawing.
				if (ocx.ctx_ExecutionContext.result != null)
				{
					_isExecuting = false;
					ProcessResult();
					return WorkLayer.GetRaster();
				}
				else
				{
					ocx.ctx_ExecutionContext.result=0;
					firstFrame = false;
				}

			}
			// Render 
			if (isExecuting)
			{
				// With speed 0.39 and no key pressed, the timer needs about 93 frames to pass 36.
				if (timer > boxSizeX)
				{
					_isExecuting = false;
					ProcessResult();
					return WorkLayer.GetRaster();
				}
				timer += speed;

				WorkLayer.FillLayer(' ');

				Glyph gy = new Glyph("CIRCLEOUTLINE");
				Glyph gg = new Glyph("CIRCLEFILLED");

				Point anchor = new Point(14, 5);
				
				
				// The outline shows while the timer is between 24.84 and 26.64; prepared makes the
				// prepare sound fire only once.
				if (timer > boxSizeX* 0.69 && timer < boxSizeX * 0.74)
				{
					if (!prepared)
					{
						prepared = true;
						SfxLogic.FireSfx("CrashPrepare");

					}
					WorkLayer.DrawGlyph(gy, anchor);
				}
				else if (ocx.ctx_ExecutionContext.result is 2)
				{
					WorkLayer.DrawGlyph(gg, anchor);

				}

				

				if (timer == boxSizeX * 0.69)
				{
					SfxLogic.FireSfx("CrashPrepare");
				}

				WorkLayer.WriteText("Prepare to block the attack", 2, 2, false);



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
					case ConsoleKey.UpArrow:
						break;
					case ConsoleKey.DownArrow:
						break;
					case ConsoleKey.LeftArrow:
						break;
					case ConsoleKey.RightArrow:
						break;
					case ConsoleKey.Enter:
						// Only the first Enter counts, because result leaves 0 after it; the
						// accepted window runs up to 28.44, past the point where the outline stops
						// showing.
						if (ocx.ctx_ExecutionContext.result is 0)
						{
							if (timer > boxSizeX * 0.69 && timer < boxSizeX * 0.79)
							{
								ocx.ctx_ExecutionContext.result = 2;
								SfxLogic.FireSfx("CrashBlock");
							}
							else
							{
								ocx.ctx_ExecutionContext.result = 1;
							}

							// Whatever the outcome, the timer jumps to 34.83, about three frames
							// short of ending.
							timer = boxSizeX - (speed * 3);
						}
						break;
					case ConsoleKey.Spacebar:
					case ConsoleKey.Backspace:
					case ConsoleKey.Escape:
						break;
				}
			}
			scene.fn_input = null;
		}

		public override void ProcessResult()
		{
			// A miss or no press leaves damage untouched.
			if (ocx.ctx_ExecutionContext.result is 1 or 0)
			{
				return;
			}
			if (ocx.ctx_ExecutionContext.result is 2)
			{
				ocx.ctx_ExecutionContext.damage = 0;

				ValorSystem.AppendValor(4, false, false);

				_isExecuting = false;
			}
		}
	}
}
