using System;

namespace StepBack.ActionFactories.Microprograms {
	/// <summary>
	/// The system critical window: shows the payload text, one line per row, until Action or Back
	/// is pressed (result 1 or 2).
	/// </summary>
	internal class MP_SystemCriticalWindow : SystemCriticalMicroprogram {

		public override int boxSizeX => 56;
		public override int boxSizeY => 18;

		bool _isExecuting = false;
		public override bool isExecuting => _isExecuting;

		WorldEmulator.OperationContext ocx = null;
		ScenePackage scene = null;

		Rendering.Raster localRaster = null;
		Rendering.CharLayer WorkLayer;
		string[] lines = new string[0];

		public override void Init(WorldEmulator.OperationContext _ocx, ScenePackage pck) {
			this.ocx = _ocx;
			scene = pck;
			_isExecuting = true;

			localRaster = new Rendering.Raster(this.boxSizeX, this.boxSizeY);
			WorkLayer = localRaster.AddNewLayer<Rendering.CharLayer>();
			WorkLayer.ResetLayer();

			if (ocx.ctx_Payload != null) lines = ocx.ctx_Payload.ToString().Replace("\r\n", "\n").Split('\n');
		}

		public override char[][] ProcessFrame(WorldEmulator.OperationContext ocx, ScenePackage pck) {
			if (this.isExecuting) {
				WorkLayer.FillLayer(' ');
				// Lines past the box are not shown.
				for (int y = 0; y < lines.Length && y < boxSizeY; y++) {
					WorkLayer.WriteText(lines[y], 0, y);
				}
				SendKey(scene);
			}
			return WorkLayer.GetRaster();
		}

		public override void SendKey(ScenePackage scene) {
			if (scene.fn_input is ConsoleKey ckey) {
				if (ckey == ConsoleKey.Enter || ckey == ConsoleKey.Backspace) {
					_isExecuting = false;
					ocx.ctx_ExecutionContext.result = ckey == ConsoleKey.Enter ? 1 : 2;
					Rendering.Sound.SfxLogic.FireSfx(ckey == ConsoleKey.Enter ? "Menu_Select" : "Menu_Back");
				}
			}
			scene.fn_input = null;
		}
	}
}
