/*
 * Dirt and stairs glyphs are written as verbatim string literals, so each row break is whatever
 * line ending the source file is saved with. Backslashes are not escapes in this form, and a
 * double quote would have to be written twice.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
       
        /// <summary>
        /// DIRT has SML, MID and BIG sizes but no PROFILE entry in this file.
        /// </summary>
        public string DIRT_SML { get => @"
▒░.▒░
.▒░.▒
░.▒░▒
"; }
        public string DIRT_MID { get => @"
▒▒░▒.▒░
▒▒.▒░▒.
▒░▒▒.▒▒
▒.▒▒░▒▒
"; }
        public string DIRT_BIG { get => @"
▒▒░▒.▒░▒▒
▒▒.▒▒▒.▒▒
▒░▒▒░.▒░▒
▒▒.▒▒▒.▒▒
▒.▒▒░▒▒▒░
"; }
        public string STAIRS_SML { get => @"
█▓▓▓█
█▒▒▒█
█░░░█
"; }
        public string STAIRS_MID { get => @"
█▒▒▒▒▒█
█▓▓▓▓▓█
█▀▀▀▀▀█
█░░░░░█
"; }
        public string STAIRS_BIG { get => @"
█▀▀▀▀▀▀▀█
█▄▄▄▄▄▄▄█
█░░░░░░░█
█▄▄▄▄▄▄▄█
█░░░░░░░█
"; }
        /// <summary>
        /// The stair picture climbs from the lower left to the upper right over 11 rows of 20
        /// characters, and only the top row has ¶ markers.
        /// </summary>
        public string STAIRS_PROFILE { get => @"
¶                 ▄▄
                ▄▄█░
              ▄▄█░░▀
            ▄▄█░░▀▄░
          ▄▄█░░▀▄░░▀
        ▄▄█░░▀▄░░▀▄░
      ▄▄█░░▀▄░░▀▄░░▀
    ▄▄█░░▀▄░░▀▄░░▀▄▄
  ▄▄█░░▀▄░░▀▄░░▀▄▄█░
▄▄█░░▀▄░░▀▄░░▀▄▄█░▓▓
█░░▀▄░░▀▄░░▀▄▄█░▓▓▓▓
"; }

    }
}
