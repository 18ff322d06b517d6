/*
 * Path-line indicator glyphs are built from two shades, with ▒ marking the path and ░ marking the
 * background around it. Straight pieces, corner pieces and T pieces are given at several sizes,
 * together with two solid fills. The corner names say which sides the ▒ band meets: for example,
 * TOPLEFT runs the band from the center out to the right edge and down to the bottom edge.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
        /// <summary>
        /// TLEFTPATHLINE exists only in MID and BIG forms. Its ▒ band reaches the left edge and the
        /// top and bottom, and the right column stays ░.
        /// </summary>
        public string TLEFTPATHLINE_MID { get => @"
░▒▒▒▒▒░
▒▒▒▒▒▒░
▒▒▒▒▒▒░
░▒▒▒▒▒░
"; }
        public string TLEFTPATHLINE_BIG { get => @"
░▒▒▒▒▒▒▒░
▒▒▒▒▒▒▒▒░
▒▒▒▒▒▒▒▒░
▒▒▒▒▒▒▒▒░
░▒▒▒▒▒▒▒░
"; }

        /// <summary>
        /// In the SML size the vertical path is one ▒ column, while MID and BIG widen it to five
        /// and seven columns.
        /// </summary>
        public string VERTICALPATHLINE_SML { get => @"
░░▒░░
░░▒░░
░░▒░░
"; }
        public string VERTICALPATHLINE_MID { get => @"
░▒▒▒▒▒░
░▒▒▒▒▒░
░▒▒▒▒▒░
░▒▒▒▒▒░
"; }
        public string VERTICALPATHLINE_BIG { get => @"
░▒▒▒▒▒▒▒░
░▒▒▒▒▒▒▒░
░▒▒▒▒▒▒▒░
░▒▒▒▒▒▒▒░
░▒▒▒▒▒▒▒░
"; }

        /// <summary>
        /// TOPLEFT SML: the ▒ in the middle row runs from the center to the right edge and then
        /// turns down the center column.
        /// </summary>
        public string TOPLEFTPATHLINE_SML { get => @"
░░░░░
░░▒▒▒
░░▒░░
"; }
        public string TOPLEFTPATHLINE_MID { get => @"
░░░░░░░
░▒▒▒▒▒▒
░▒▒▒▒▒▒
░▒▒▒▒▒░
"; }
        public string TOPLEFTPATHLINE_BIG { get => @"
░░░░░░░░░
░▒▒▒▒▒▒▒▒
░▒▒▒▒▒▒▒▒
░▒▒▒▒▒▒▒▒
░▒▒▒▒▒▒▒░
";}

        /// <summary>
        /// TOPRIGHT mirrors TOPLEFT, so the ▒ band runs from the left edge to the center and then
        /// down.
        /// </summary>
        public string TOPRIGHTPATHLINE_SML { get => @"
░░░░░
▒▒▒░░
░░▒░░
"; }
        public string TOPRIGHTPATHLINE_MID { get => @"
░░░░░░░
▒▒▒▒▒▒░
▒▒▒▒▒▒░
░▒▒▒▒▒░
"; }
        public string TOPRIGHTPATHLINE_BIG { get => @"
░░░░░░░░░
▒▒▒▒▒▒▒▒░
▒▒▒▒▒▒▒▒░
▒▒▒▒▒▒▒▒░
░▒▒▒▒▒▒▒░
"; }

        /// <summary>
        /// BOTTOMLEFT runs the ▒ band up the center and out to the right edge, with a full ░ bottom
        /// row.
        /// </summary>
        public string BOTTOMLEFTPATHLINE_SML { get => @"
░░▒░░
░░▒▒▒
░░░░░
";  }
        public string BOTTOMLEFTPATHLINE_MID { get => @"
░▒▒▒▒▒░
░▒▒▒▒▒▒
░▒▒▒▒▒▒
░░░░░░░
";  }
        public string BOTTOMLEFTPATHLINE_BIG { get => @"
░▒▒▒▒▒▒▒░
░▒▒▒▒▒▒▒▒
░▒▒▒▒▒▒▒▒
░▒▒▒▒▒▒▒▒
░░░░░░░░░
";  }


        /// <summary>
        /// BOTTOMRIGHT mirrors BOTTOMLEFT and runs the band to the left edge instead.
        /// </summary>
        public string BOTTOMRIGHTPATHLINE_SML { get => @"
░░▒░░
▒▒▒░░
░░░░░
"; }
        public string BOTTOMRIGHTPATHLINE_MID { get => @"
░▒▒▒▒▒░
▒▒▒▒▒▒░
▒▒▒▒▒▒░
░░░░░░░
"; }
        public string BOTTOMRIGHTPATHLINE_BIG { get => @"
░▒▒▒▒▒▒▒░
▒▒▒▒▒▒▒▒░
▒▒▒▒▒▒▒▒░
▒▒▒▒▒▒▒▒░
░░░░░░░░░
"; }

        /// <summary>
        /// FIRMWAREPATH is solid ▒ at every size, with no ░ border.
        /// </summary>
        public string FIRMWAREPATH_SML { get => @"
▒▒▒▒▒
▒▒▒▒▒
▒▒▒▒▒
";  }
        public string FIRMWAREPATH_MID { get => @"
▒▒▒▒▒▒▒
▒▒▒▒▒▒▒
▒▒▒▒▒▒▒
▒▒▒▒▒▒▒
";  }
        public string FIRMWAREPATH_BIG { get => @"
▒▒▒▒▒▒▒▒▒
▒▒▒▒▒▒▒▒▒
▒▒▒▒▒▒▒▒▒
▒▒▒▒▒▒▒▒▒
▒▒▒▒▒▒▒▒▒
";  }

        /// <summary>
        /// FIRMWAREDIRT is solid ░ at every size, the background shade of the path pieces.
        /// </summary>
        public string FIRMWAREDIRT_SML { get => @"
░░░░░
░░░░░
░░░░░
"; }
        public string FIRMWAREDIRT_MID { get => @"
░░░░░░░
░░░░░░░
░░░░░░░
░░░░░░░
"; }
        public string FIRMWAREDIRT_BIG { get => @"
░░░░░░░░░
░░░░░░░░░
░░░░░░░░░
░░░░░░░░░
░░░░░░░░░
"; }

       

            
            

    }
}
