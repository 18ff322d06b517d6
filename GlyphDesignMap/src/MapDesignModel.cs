namespace GlyphDesign
{
	/// <summary>
	/// A map network as the designer saves it (.mma): its name, its author and its maps, each a grid
	/// of map characters under its location "X_Y" (the glyph NAME_X_Y).
	/// </summary>
	public class MapDesignModel
	{
		public string name;

		public string author;

		public Dictionary<string, char[][]> Maps = new Dictionary<string, char[][]>();
	}
}
