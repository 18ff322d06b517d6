namespace StepBack.ActionFactories.Microprograms {
	/// <summary>
	/// The system error window (see SystemWindowMicroprogram).
	/// </summary>
	internal class MP_SystemErrorWindow : SystemWarningMicroprogram {

		public override int boxSizeX => 52;
		public override int boxSizeY => 12;
	}
}
