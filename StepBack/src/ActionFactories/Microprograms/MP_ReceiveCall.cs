using System;
using System.Collections.Generic;

namespace StepBack.ActionFactories.Microprograms {
	/// <summary>
	/// An incoming call: the payload's lines, then ANSWER or IGNORE. IGNORE (or Backspace) runs
	/// the payload's action; ANSWER closes the window and leaves the call to the caller.
	/// </summary>
	internal class MP_ReceiveCall : Microprogram {

		public override int boxSizeX => 48;
		public override int boxSizeY => 10;

		bool _isExecuting = false;
		public override bool isExecuting => _isExecuting;

		WorldEmulator.OperationContext ocx = null;
		ScenePackage scene = null;

		Rendering.Raster localRaster = null;
		Rendering.CharLayer WorkLayer;

		/// <summary>
		/// Starts on ANSWER.
		/// </summary>
		bool selectedIgnore = false;
		(Action ignore, List<string> lines) call;

		public override void Init(WorldEmulator.OperationContext _ocx, ScenePackage pck) {
			this.ocx = _ocx;
			scene = pck;
			_isExecuting = true;

			localRaster = new Rendering.Raster(this.boxSizeX, this.boxSizeY);
			WorkLayer = localRaster.AddNewLayer<Rendering.CharLayer>();
			WorkLayer.ResetLayer();

			// The payload must be an (Action, List<string>) tuple.
			call = ((Action, List<string>))ocx.ctx_Payload;
		}

		public override char[][] ProcessFrame(WorldEmulator.OperationContext ocx, ScenePackage pck) {
			if (this.isExecuting) {
				WorkLayer.FillLayer(' ');
				for (int x = 0; x < call.lines.Count; x++) {
					WorkLayer.WriteText(call.lines[x], 2, x);
				}
				if (this.selectedIgnore == false) WorkLayer.WriteText($"[ ANSWER ]          IGNORE  ", 2, 9);
				else WorkLayer.WriteText($"  ANSWER          [ IGNORE ]", 2, 9);
				// Input is read after drawing, so a key changes what is shown on the next frame.
				SendKey(scene);
			}
			return WorkLayer.GetRaster();
		}

		public override void SendKey(ScenePackage scene) {
			if (scene.fn_input is ConsoleKey ckey) {
				switch (ckey) {
					case ConsoleKey.Enter:
						_isExecuting = false;
						// Enter reports 2 for IGNORE and 1 for ANSWER.
						ocx.ctx_ExecutionContext.result = selectedIgnore ? 2 : 1;
						ProcessResult();
						Rendering.Sound.SfxLogic.FireSfx("Menu_Select");
						break;
					case ConsoleKey.Backspace:
						// Backspace forces IGNORE even when ANSWER is highlighted, so
						// ProcessResult runs the ignore action.
						selectedIgnore = true;
						_isExecuting = false;
						ocx.ctx_ExecutionContext.result = 2;
						ProcessResult();
						Rendering.Sound.SfxLogic.FireSfx("Menu_Back");
						break;
					case ConsoleKey.LeftArrow:
					case ConsoleKey.RightArrow:
						this.selectedIgnore = !this.selectedIgnore;
						Rendering.Sound.SfxLogic.FireSfx("Menu_Move");
						break;
				}
			}
			// Input is cleared on every call, so each key is handled only once.
			scene.fn_input = null;
		}

		public override void ProcessResult() {
			// A null ignore action is skipped, and ANSWER never runs anything here.
			if (selectedIgnore) call.ignore?.Invoke();
		}
	}
}
