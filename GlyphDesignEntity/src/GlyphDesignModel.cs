namespace GlyphDesign
{
	/// <summary>
	/// The four sizes an entity glyph is drawn in (SMALL 5x3, MEDIUM 7x4, BIG 9x5, PROFILE 20x11).
	/// </summary>
	public enum GlyphSize
	{
		NONE,
		SMALL,
		MEDIUM,
		BIG,
		PROFILE
	}

	/// <summary>
	/// An entity glyph as the designer saves it (.gdm): its name, its author and, for each size,
	/// the grid of tileset character ids (null for a size not drawn yet).
	/// </summary>
	public class GlyphDesignModel
	{
		public string name;

		public string author;

		public int[][] Small_CharPartMatrix;

		public int[][] Medium_CharPartMatrix;

		public int[][] Big_CharPartMatrix;

		public int[][] Profile_CharPartMatrix;
	}
}
