namespace GlyphDesign
{
	internal static class Program
	{
		/// <summary>
		/// A .gdm file to open at start (the first argument), or null.
		/// </summary>
		public static string loadarg = null;

		[STAThread]
		static void Main(string[] args)
		{
			if (args.Length > 0) loadarg = args[0];
			// The form draws from the engine's base tileset; a missing one is made by the engine.
			if (!File.Exists(Path.Combine(StepBack.Globals.tilesetsDir, "BaseTilesetConsole.png"))) new StepBack.Rendering.TextRender(true, null);
			ApplicationConfiguration.Initialize();
			Application.Run(new DesignFormEntity());
		}
	}
}
