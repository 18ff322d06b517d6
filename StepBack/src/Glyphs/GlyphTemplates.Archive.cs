/*
 * Holds border wall glyphs in three sizes, SML with 3 rows of 5 characters, MID with 4 rows of 7
 * and BIG with 5 rows of 9. Each one is a get-only property that returns a verbatim string
 * literal. That literal begins and ends with a line break, so a split on line breaks gives an
 * empty first and last entry around the art rows.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
        public string BORDERHORIZONTALWALL_SML { get => @"
═════
░▒░░▒
═════
"; }
        public string BORDERHORIZONTALWALL_MID { get => @"
═══════
░░▒░▒░░
░░▒░▒░░
═══════
"; }
        public string BORDERHORIZONTALWALL_BIG { get => @"
═════════
░░░▒▒░░░▒
▒░░▒▒▒░░▒
▒░░░▒▒░░░
═════════
"; }
        public string BORDERVERTICALWALL_SML { get => @"
║░░░║
║░░░║
║▒▒▒║
"; }
        public string BORDERVERTICALWALL_MID { get => @"
║░░░░░║
║▒▒░░░║
║▒▒▒▒▒║
║░░░▒▒║
"; }
        public string BORDERVERTICALWALL_BIG { get => @"
║░░░░░░░║
║▒▒░░░░░║
║▒▒▒▒░░░║
║░░░▒▒▒▒║
║░░░░░▒▒║
"; }
        /// <summary>
        /// BORDERTUPWALL has only an SML size here, unlike the horizontal and vertical walls above.
        /// </summary>
        public string BORDERTUPWALL_SML { get => @"
╝░▒░╚
░▒▒▒░
═════
"; }
    }
}
