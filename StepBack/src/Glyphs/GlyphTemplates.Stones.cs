/*
 * Holds three stone families, STONE, SADSTONE and VOIDSTONE, and each has SML, MID, BIG and
 * PROFILE forms. The families share one outline at each size, so comparing them row by row shows
 * what each variant changes. Every value is a fixed verbatim string literal that starts and ends
 * with a line break.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
        /// <summary>
        /// STONE shades its rock with ░ at the edge, ▓ on the upper left and ▒ in the body.
        /// </summary>
        public string STONE_SML { get => @"
¶░░░¶
░▓▓▒░
░▒▒▒░
"; }
        public string STONE_MID { get => @"
¶░░░░ ¶
░▓▓▒▒░ 
░▓▒▒▒▒░
¶░▒▒▒░¶
"; }
        public string STONE_BIG { get => @"
¶░░░░░░ ¶
░░▓▓▓▒▒░ 
░▓▒▒▒▒▒▒░
 ░▒▒▒▒▒▒░
¶ ░▒▒▒▒░¶
"; }
        public string STONE_PROFILE { get => @"
¶                  ¶
       ░░░░         
    ░░░▓▓▒▒░░░      
   ░▓▓▓▓▒▒▒▒▒▒░░    
  ░▓▓▒▒▒▒▒▒▒▒▒▒▒░   
 ░▓▓▒▒▒▒▒▒▒▒▒▒▒▒▒░  
 ░▓▒▒▒▒▒▒▒▒▒▒▒▒▒▒░  
 ░▒░░▒▒▒▒▒▒▒▒▒▒▒▒▒░ 
  ░▓▒░▒▒▒▒▒▒▒▒▒▒▒▒░ 
 ░▓▒▒▒░▒▒▒▒▒▒▒▒▒░░  
¶░▒▒▒▒░▒▒▒▒▒▒▒░░   ¶
"; }
        /// <summary>
        /// SADSTONE keeps the STONE outline and adds ▀ and ▄ marks inside the body.
        /// </summary>
        public string SADSTONE_SML { get => @"
¶░░░¶
░▀▓▀░
░▒▒▒░
"; }
        public string SADSTONE_MID { get => @"
¶░░░░ ¶
░▓▀▒▀░ 
░▓▄▀▄▒░
¶░▒▒▒░¶
"; }
        public string SADSTONE_BIG { get => @"
¶░░░░░░ ¶
░░▓▄▓▄▒░ 
░▓▒▒▄▒▒▒░
 ░▒▀▒▀▒▒░
¶ ░▒▒▒▒░¶
"; }
        /// <summary>
        /// In this PROFILE, rows one to three and the last three rows are the same as in
        /// STONE_PROFILE, and only the middle rows add the █▀▄ marks.
        /// </summary>
        public string SADSTONE_PROFILE { get => @"
¶                  ¶
       ░░░░         
    ░░░▓▓▒▒░░░      
   ░▓▀█▀▒▀█▀▒▒░░    
  ░▓▓▒█▒▒▒█▒▒▒▒▒░   
 ░▓▓▒▒▒▒▄▒▒▒▒▒▒▒▒░  
 ░▓▒▒▒▄▀▒▀▄▒▒▒▒▒▒░  
 ░▒░░▒▀▒▒▒▀▒▒▒▒▒▒▒░ 
  ░▓▒░▒▒▒▒▒▒▒▒▒▒▒▒░ 
 ░▓▒▒▒░▒▒▒▒▒▒▒▒▒░░  
¶░▒▒▒▒░▒▒▒▒▒▒▒░░   ¶
"; }
        /// <summary>
        /// VOIDSTONE traces the same outline with ■ and leaves the inside mostly blank or ░.
        /// </summary>
        public string VOIDSTONE_SML { get => @"
¶■■■¶
■░░░■
¶■■■¶
"; }
        public string VOIDSTONE_MID { get => @"
¶■■■■ ¶
■  ░░■ 
■ ░░░░■
¶■■■■■¶
"; }
        public string VOIDSTONE_BIG { get => @"
¶■■■■■■ ¶
■■   ░░■ 
■ ░░░░░░■
 ■░░░░░░■
¶ ■■■■■■¶
"; }
        public string VOIDSTONE_PROFILE { get => @"
¶                  ¶
       ■■■■         
    ■■■  ░░■■■      
   ■    ░░░░░░■■    
  ■  ░░░░░░░░░░░■   
 ■  ░░░░░░░░░░░░▒■  
 ■ ░░░░░░░░░░░░░░■  
 ■░■■░░░░░░░░░░░▒▒■ 
  ■ ░■░░░░░░▒▒▒▒▒▒■ 
 ■ ░░░■░░░▒▒▒▒▒▒■■  
¶■░░▒▒■░░▒▒▒▒▒■■   ¶
"; }
    }
}
