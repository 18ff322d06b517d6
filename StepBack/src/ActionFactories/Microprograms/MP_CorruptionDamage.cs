/*
 * Plays a one-shot corruption effect in a 40 by 2 box: a strip of random characters grows one
 * column per frame until the box is full, then result is set to 0 and ProcessResult sets damage to
 * -1. Init must run first, since it stores the execution context and builds the single character
 * layer that ProcessFrame redraws. On the first frame it fires a sound, starts tileset corruption
 * in the background and may zero the enemy intensity; on frame 30 it corrupts the glyph cache and
 * turns on all jank.
 */
using StepBack.Rendering;
using System;
using System.Diagnostics;
using System.IO;

using StepBack.Models;
using StepBack.WorldEmulator;


using StepBack.Rendering.Sound;
using System.Threading.Tasks;
using System.Threading;


namespace StepBack.ActionFactories.Microprograms
{
	internal class MP_CorruptionDamage : Microprogram
	{
		private int framecount = 0;

		public override int boxSizeX { get { return 40; } }

		public override int boxSizeY { get { return 2; } }

		// ------ NON CONFIGURABLE ATTRIBUTES ------
		private bool _isExecuting = false;
		public override bool isExecuting { get => _isExecuting; }
		private OperationExecutionContext executionContext = null;
		private ScenePackage scene = null;
		private Raster localRaster = null;
		private CharLayer WorkLayer = null;
		public MP_CorruptionDamage() { }

		public override void Init(OperationContext ocx, ScenePackage pck)
		{
			// SETUP
			executionContext = ocx.ctx_ExecutionContext;
			scene = pck;
			_isExecuting = true;

			localRaster = new Raster(boxSizeX, boxSizeY);
			
			WorkLayer = localRaster.AddNewLayer<CharLayer>();
			WorkLayer.ResetLayer(-1, -1);

		}

		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
		{
			// Render 
			if (isExecuting)
			{
				// framecount counts rendered frames from 0, so frames 0 to 40 draw and the call
				// with framecount 41 ends the program; later calls skip this block and return the
				// last raster.
				if (framecount > boxSizeX)
				{
					executionContext.result = 0;
					_isExecuting = false;
					ProcessResult();
					return WorkLayer.GetRaster();
				}


				WorkLayer.FillLayer(' ');

				// Frame n fills columns 0 to n-1 of both rows, so at framecount 40 all 40 columns
				// are noise; each character code is drawn from 0 to 253.
				for (int i = 0; i < framecount; i++)
				{
					WorkLayer.WriteChar((char)Globals.IntemporalRandom.Next(254), i, 0);
					WorkLayer.WriteChar((char)Globals.IntemporalRandom.Next(254), i, 1);
				}

				if (framecount == 0)
				{
					SfxLogic.FireSfx("CorruptionDamage");

					string darkTileset = Path.Combine(Globals.tilesetsDir, "TilesetConsole_Degrade.png");

					// The tileset corruption runs on a thread of its own so the frame returns without
					// waiting; the work may still be running on later frames.
					Task.Factory.StartNew(() =>
					{
						Thread.CurrentThread.Name = "CORRUPTTILESET";
						TextRender.me.CorruptTileset(darkTileset, 0.2);
					}, TaskCreationOptions.LongRunning);

					int p = ocx.ctx_Rationale.GameCtx.EnemyIntensity;

					// An intensity of 3 or less is cleared to 0 and the music refreshed; higher
					// values are left as they are.
					if (p <= 3)
					{
						ocx.ctx_Rationale.GameCtx.EnemyIntensity = 0;
						MusicLogic.UpdateMusic(ocx.ctx_Rationale);
					}
				}

				if (framecount == 30)
				{
					GlyphMachine.CorruptGlyphCache(666);
					Globals.Jank.TurnOnAllJank();
					MusicLogic.UpdateMusic(ocx.ctx_Rationale);
				}


				framecount++;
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
					case ConsoleKey.Spacebar:
					case ConsoleKey.Backspace:
					case ConsoleKey.Escape:
						break;
				}
			}
			// Every key falls into an empty case, so input has no effect here; clearing fn_input
			// keeps it from carrying over to the next frame.
			scene.fn_input = null;
		}

		public override void ProcessResult()
		{
			executionContext.damage = -1;
		}
	}
}
