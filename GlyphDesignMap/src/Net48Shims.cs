namespace GlyphDesign
{
	/// <summary>
	/// net48 has no generated ApplicationConfiguration class: this is its smallest equivalent.
	/// </summary>
	internal static class ApplicationConfiguration
	{
		public static void Initialize()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
		}
	}
}
