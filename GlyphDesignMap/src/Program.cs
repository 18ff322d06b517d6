namespace GlyphDesign
{
	internal static class Program
	{
		[STAThread]
		static void Main()
		{
			// The form draws from the engine's base tileset; a missing one is made by the engine.
			if (!File.Exists(Path.Combine(StepBack.Globals.tilesetsDir, "BaseTilesetConsole.png"))) new StepBack.Rendering.TextRender(true, null);
			ApplicationConfiguration.Initialize();
			Application.Run(new DesignFormMap());
		}
	}
}
