/*
 * Shows a NO/YES confirmation under caller-supplied text lines, and runs the supplied Action only
 * when YES is confirmed with Enter. Init unpacks the payload, and each frame draws the lines and
 * the choice row and then handles the key. Left or Right toggles the choice, and Backspace closes
 * without running anything.
 */
using System;
using System.Collections.Generic;

namespace StepBack.ActionFactories.Microprograms {
	internal class MP_YesExecute : Microprogram {

		public override int boxSizeX => 48;
		public override int boxSizeY => 10;

		bool _isExecuting = false;
		public override bool isExecuting => _isExecuting;


		WorldEmulator.OperationContext ocx = null;
		ScenePackage scene = null;

		Rendering.Raster localRaster = null;
		Rendering.CharLayer WorkLayer;

		public override void Init(WorldEmulator.OperationContext _ocx, ScenePackage pck) {
			this.ocx = _ocx;
			scene = pck;

			_isExecuting = true;

			localRaster = new Rendering.Raster(this.boxSizeX, this.boxSizeY);
			WorkLayer = localRaster.AddNewLayer<Rendering.CharLayer>();
			WorkLayer.ResetLayer();

			// When set, the payload must be a boxed (Action, List<string>) tuple, or the cast
			// fails. ProcessFrame reads the lines through .Value.
			if (ocx.ctx_Payload != null) {
				this.ActLines = ((Action, List<string>))ocx.ctx_Payload;
			}
		}



		/// <summary>
		/// Starts on NO, so pressing Enter straight away runs nothing.
		/// </summary>
		bool selectedYes = false;
		(Action act, List<string> lines)? ActLines = null;



		public override char[][] ProcessFrame(WorldEmulator.OperationContext ocx, ScenePackage pck) {
			if (this.isExecuting && ocx.ctx_ExecutionContext.result != null) {
				_isExecuting = false;
				return WorkLayer.GetRaster();
			}
			else {
				if (this.isExecuting) {
					WorkLayer.FillLayer(' ');

					for (int x = 0; x < this.ActLines.Value.lines.Count; x++) {
						WorkLayer.WriteText(this.ActLines.Value.lines[x], 2, x);
					}


					// The choice row is row 9, the box's last row, below the text lines drawn from
					// row 0.
					if (this.selectedYes == false) WorkLayer.WriteText($"[ NO ]             YES  ", 2, 9);
					else WorkLayer.WriteText($"  NO             [ YES ]", 2, 9);

					SendKey(scene);
				}
				return WorkLayer.GetRaster();
			}
		}

		public override void SendKey(ScenePackage scene) {
			if (scene.fn_input is ConsoleKey ckey) {
				switch (ckey) {
					case ConsoleKey.UpArrow:
						break;
					case ConsoleKey.DownArrow:
						break;
					case ConsoleKey.Enter:
						// The dialog stops before acting; ProcessResult runs the action only when
						// YES is selected.
						_isExecuting = false;
						ProcessResult();
						Rendering.Sound.SfxLogic.FireSfx("Menu_Select");
						break;
					case ConsoleKey.Backspace:
						_isExecuting = false;
						Rendering.Sound.SfxLogic.FireSfx("Menu_Back");
						break;
					case ConsoleKey.LeftArrow:
					case ConsoleKey.RightArrow:
						this.selectedYes = !this.selectedYes;
						Rendering.Sound.SfxLogic.FireSfx("Menu_Move");
						break;
				}
			}
			scene.fn_input = null;
		}

		public override void ProcessResult() {
			if (selectedYes) {
				ActLines?.act();
			}
		}
	}
}
