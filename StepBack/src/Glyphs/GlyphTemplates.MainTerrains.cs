/*
 * Holds the main terrain glyphs: a labelled TERRAIN frame, blank AIR and VOID cells, six
 * AIRTERRAIN variants with scattered · dots, and HARDDIRT. Each one is a get-only property that
 * returns its art as a verbatim string literal, with a line break before the first row and after
 * the last. The SML, MID and BIG forms are 5, 7 and 9 characters across, and PROFILE is 20 across
 * and 11 rows high. The spaces inside each literal belong to the art, so trimming trailing
 * whitespace or changing the file's line endings changes the returned strings.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
        /// <summary>
        /// TERRAIN draws a box with ┌─┐│└┘ and puts a label inside it. The label grows with the
        /// size: T in SML, TRN in MID, and TERRAIN in BIG and PROFILE.
        /// </summary>
        public string TERRAIN_SML { get => @"
┌───┐
│ T │
└───┘
"; }
        public string TERRAIN_MID { get => @"
┌─────┐
│TRN░░│
│░░░░░│
└─────┘
"; }
        public string TERRAIN_BIG { get => @"
┌───────┐
│TERRAIN│
│░░░░░░░│
│░░░░░░░│
└───────┘
"; }
        /// <summary>
        /// The PROFILE box is 11 characters wide, centered in the 20-character picture, with blank
        /// rows above and below it.
        /// </summary>
        public string TERRAIN_PROFILE {  get => @"
¶                  ¶
                    
    ┌─────────┐     
    │TERRAIN░░│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    └─────────┘     
                    
¶                  ¶
"; }
        /// <summary>
        /// AIR is empty space with ¶ in the corner cells.
        /// </summary>
        public string AIR_SML { get => @"
¶   ¶
     
¶   ¶
"; }
        public string AIR_MID { get => @"
¶     ¶
     
     
¶     ¶
"; }
        public string AIR_BIG { get => @"
¶       ¶
         
         
         
¶       ¶
"; }
        public string AIR_PROFILE { get => @"
¶                  ¶
                    
                    
                    
                    
                    
                    
                    
                    
                    
¶                  ¶
"; }
        /// <summary>
        /// VOID returns the same text as AIR at every size, so the two names give equal strings.
        /// </summary>
        public string VOID_SML { get => @"
¶   ¶
     
¶   ¶
"; }
        public string VOID_MID { get => @"
¶     ¶
     
     
¶     ¶
"; }
        public string VOID_BIG { get => @"
¶       ¶
         
         
         
¶       ¶
"; }
        public string VOID_PROFILE { get => @"
¶                  ¶
                    
                    
                    
                    
                    
                    
                    
                    
                    
¶                  ¶
"; }
        /// <summary>
        /// The AIRTERRAIN SML, MID and BIG forms differ from one another only in where the · dots
        /// fall.
        /// </summary>
        public string AIRTERRAIN1_SML { get => @"
¶ · ¶
·  · 
¶·  ·
"; }
        public string AIRTERRAIN1_MID { get => @"
¶  ·  ¶
 ·   · 
   ·   
¶·   ·¶
"; }
        public string AIRTERRAIN1_BIG { get => @"
¶   ·   ¶
 ·    ·  
  ·  ·   
 ·  ·    
·     · ¶
"; }
        /// <summary>
        /// AIRTERRAIN1 through AIRTERRAIN5 share this same PROFILE text: an empty upper half, a
        /// small block figure on the right and a ▄█ ground row along the bottom.
        /// </summary>
        public string AIRTERRAIN1_PROFILE { get => @"
¶                  ¶
                    
                    
                    
                    
                    
            ▄▀▄▀▄   
            ▀█▄█▀   
              █▄    
             ▀█     
▄▄█▄▄▄██▄▄▄▄█▄██▄█▄▄
"; }
        public string AIRTERRAIN2_SML { get => @"
¶·  ·
·   ·
¶·  ¶
"; }
        public string AIRTERRAIN2_MID { get => @"
¶ ·   ¶
 ·    ·
  ·  · 
·     ¶
"; }
        public string AIRTERRAIN2_BIG { get => @"
¶ ·     ¶
·    ·   
 ·  ·    
·        
¶   ·  ·¶
"; }
        public string AIRTERRAIN2_PROFILE { get => @"
¶                  ¶
                    
                    
                    
                    
                    
            ▄▀▄▀▄   
            ▀█▄█▀   
              █▄    
             ▀█     
▄▄█▄▄▄██▄▄▄▄█▄██▄█▄▄
"; }
        public string AIRTERRAIN3_SML { get => @"
·  ·¶
  · ·
·   ·
"; }
        public string AIRTERRAIN3_MID { get => @"
·   · ¶
   ·  ·
 ·  ·  
·    ·¶
"; }
        public string AIRTERRAIN3_BIG { get => @"
¶  ·   ·¶
  ·   ·  
 ·  ·    
        ·
¶·  ·   ¶
"; }
        public string AIRTERRAIN3_PROFILE { get => @"
¶                  ¶
                    
                    
                    
                    
                    
            ▄▀▄▀▄   
            ▀█▄█▀   
              █▄    
             ▀█     
▄▄█▄▄▄██▄▄▄▄█▄██▄█▄▄
"; }
        /// <summary>
        /// AIRTERRAIN4 is the only variant that adds an @ among its dots.
        /// </summary>
        public string AIRTERRAIN4_SML { get => @"
¶ · ¶
·   @
¶ · ¶
"; }
        public string AIRTERRAIN4_MID { get => @"
¶ · · ¶
 ·   @ 
   ·   
¶·    ·
"; }
        public string AIRTERRAIN4_BIG { get => @"
¶ · ·   ¶
·      · 
  ·   @  
   ·  ·  
¶·      ·
"; }
        public string AIRTERRAIN4_PROFILE { get => @"
¶                  ¶
                    
                    
                    
                    
                    
            ▄▀▄▀▄   
            ▀█▄█▀   
              █▄    
             ▀█     
▄▄█▄▄▄██▄▄▄▄█▄██▄█▄▄
"; }
        public string AIRTERRAIN5_SML { get => @"
¶  ·¶
· ·  
¶  ·¶
"; }
        public string AIRTERRAIN5_MID { get => @"
¶    ·¶
   · · 
 ·     
¶   · ·
"; }
        public string AIRTERRAIN5_BIG { get => @"
¶    ·  ·
·   ·    
       · 
 ·  ·    
¶  ·    ·
"; }
        public string AIRTERRAIN5_PROFILE { get => @"
¶                  ¶
                    
                    
                    
                    
                    
            ▄▀▄▀▄   
            ▀█▄█▀   
              █▄    
             ▀█     
▄▄█▄▄▄██▄▄▄▄█▄██▄█▄▄
"; }
        public string AIRTERRAIN6_SML { get => @"
¶   ¶
  ·  
¶   ¶
"; }
        public string AIRTERRAIN6_MID { get => @"
¶     ¶
   ·   
       
¶     ¶
"; }
        /// <summary>
        /// AIRTERRAIN6_BIG has a ¶ at the start of its first row but not at the end.
        /// </summary>
        public string AIRTERRAIN6_BIG { get => @"
¶        
·        
       · 
         
¶       ¶
"; }
        /// <summary>
        /// AIRTERRAIN6_PROFILE keeps the ground row but leaves out the figure, so all the rows
        /// above it are blank.
        /// </summary>
        public string AIRTERRAIN6_PROFILE { get => @"
¶                  ¶
                    
                    
                    
                    
                    
                    
                    
                    
                    
▄▄█▄▄▄██▄▄▄▄█▄██▄█▄▄
"; }
        /// <summary>
        /// HARDDIRT uses the ░, ▒ and ▓ shades and has no ¶ corner markers at any size.
        /// </summary>
        public string HARDDIRT_SML { get => @"
▓▒▓▒▓
▒░▒░▒
░▒░▒░
"; }
        public string HARDDIRT_MID { get => @"
▒▓▓▒▓▓▒
▓▒▒▓▒▒▓
▒░░▒░░▒
░▒▒░▒▒░
"; }
        public string HARDDIRT_BIG { get => @"
▒░░░▒░░░▒
░▓▓▓░▓▓▓░
▓▒▒▒▓▒▒▒▓
▒░░░▒░░░▒
░▒▒▒░▒▒▒░
"; }
        /// <summary>
        /// The PROFILE repeats one three-row pattern, and each row is mirrored around the middle of
        /// its 20 characters.
        /// </summary>
        public string HARDDIRT_PROFILE { get => @"
░▒▓▓▓▓▒▒▓▓▓▓▒▒▓▓▓▓▒░
▒▓░░░░▓▓░░░░▓▓░░░░▓▒
▓░▒▒▒▒░░▒▒▒▒░░▒▒▒▒░▓
░▒▓▓▓▓▒▒▓▓▓▓▒▒▓▓▓▓▒░
▒▓░░░░▓▓░░░░▓▓░░░░▓▒
▓░▒▒▒▒░░▒▒▒▒░░▒▒▒▒░▓
░▒▓▓▓▓▒▒▓▓▓▓▒▒▓▓▓▓▒░
▒▓░░░░▓▓░░░░▓▓░░░░▓▒
▓░▒▒▒▒░░▒▒▒▒░░▒▒▒▒░▓
░▒▓▓▓▓▒▒▓▓▓▓▒▒▓▓▓▓▒░
▒▓░░░░▓▓░░░░▓▓░░░░▓▒
"; }
    }
}
