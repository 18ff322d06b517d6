namespace StepBack.ActionFactories.Microprograms {
	/// <summary>
	/// The system critical window (see SystemWindowMicroprogram).
	/// </summary>
	internal class MP_SystemCriticalWindow : SystemCriticalMicroprogram {

		public override int boxSizeX => 56;
		public override int boxSizeY => 18;
	}
}
