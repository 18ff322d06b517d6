/*
 * Tree glyphs come in four families, VOIDTREE, CARETREE, WISHTREE and RESTREE, and each family has
 * SML, MID, BIG and PROFILE forms. Each getter returns the same string literal every time it is
 * read. Strings are immutable, so a caller cannot change a template by editing the value it gets
 * back. Most shapes put ¶ in the corner cells and leave the rest of the row blank or filled with
 * shading.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
        /// <summary>
        /// VOIDTREE builds its crown from ■, [, ], - and = rather than the block shades the other
        /// trees use.
        /// </summary>
        public string VOIDTREE_SML { get => @"
¶ ■ ¶
 ■=■ 
¶ ▓ ¶
"; }
        public string VOIDTREE_MID { get => @"
¶ [■] ¶
 [-=-] 
  [■]  
¶  ▓  ¶
"; }
        public string VOIDTREE_BIG { get => @"
¶ [■-■] ¶
 [■-=-■] 
  [■-■]  
    ▓    
¶   ▓   ¶
"; }
        /// <summary>
        /// PROFILE draws a wider crown over a ▓ trunk that is five columns wide, framed by ¶ in the
        /// first and last rows.
        /// </summary>
        public string VOIDTREE_PROFILE { get => @"
¶     [■■■■■]      ¶
  [■■■■■▒■■■■-■■]  
 [■■■---■■▒■■▒■■▒]  
 [■■■■▒■■▒■▒■▒=■■■] 
   [■-■■■■■■▒■■■]   
      ▓▓▓▓▓ ▓       
       ▓▓▓▓▓        
       ▓▓▓▓▓        
       ▓▒▓▓▓        
       ▓▒▓▓▓        
¶      ▓▒▓▓▓       ¶
"; }
        /// <summary>
        /// CARETREE draws its canopy with ░ and ▒ and its trunk with ▓.
        /// </summary>
        public string CARETREE_SML { get => @"
¶░▒░¶
░▒▒▒░
¶ ▓ ¶
"; }
        public string CARETREE_MID { get => @"
¶ ░▒▒ ¶
 ░▒▒▒▒ 
  ▒▓▒  
¶  ▓  ¶
"; }
        public string CARETREE_BIG { get => @"
¶ ▒░░░  ¶
 ▒▒▒░░░▒ 
  ▒▒▒▒▒  
   ▀▓    
¶   ▓   ¶
"; }
        public string CARETREE_PROFILE { get => @"
¶     ░░░▒▒░▒      ¶
  ░░░░▒▒▒▒▒▒▒▒▒▒▒▒  
 ▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒  
 ▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒ 
   ░░░░░░░▒░▒▒▒▒▒   
      ▓▓▓▓░ ▓       
    ▄▄ ▓▒▓▓▓        
      ▀▓▓▓▓▓        
       ▓░▓▒▓        
       ▓▓▓▓▓        
¶     ░▓░▒▒▓░      ¶
"; }
        /// <summary>
        /// WISHTREE_SML has ¶ only in its top row, and its bottom row is filled edge to edge.
        /// </summary>
        public string WISHTREE_SML { get => @"
¶ ░ ¶
 ░▓▒ 
░▓▒▒▒
"; }
        /// <summary>
        /// The MID form ends with a single ░ row and has no ¶ in the bottom corners.
        /// </summary>
        public string WISHTREE_MID { get => @"
¶  ░  ¶
  ░▓░  
 ░▓▒▒░ 
   ░   
"; }
        public string WISHTREE_BIG { get => @"
¶   ░   ¶
   ░▓░   
  ░▓▒▒░  
 ░▓▒▒▒▒░ 
   ░░░   
"; }
        /// <summary>
        /// In this PROFILE the ¶ markers are only in the first row, and the last two rows draw a
        /// narrow ░ base.
        /// </summary>
        public string WISHTREE_PROFILE { get => @"
¶                  ¶
         ░░         
        ░░░░        
       ░▓▒▒░░       
      ░░▒▓░▒░░      
     ░▓▒▒░░░░░░     
    ░░▒▓░▒░░░░░░    
   ░▓▒▒░░░░░░░░░░   
  ░░▒▓░▒░░░░░░░░░░  
        ░░░░        
        ░░░░        
"; }
        /// <summary>
        /// RESTREE_SML puts its ¶ markers in the bottom row, under two full rows of ░ and ▒.
        /// </summary>
        public string RESTREE_SML { get => @"
░░░░░
░░▒░░
¶ ░ ¶
"; }
        public string RESTREE_MID { get => @"
¶░░░░░¶
░░░▒░░░
 ░░░░░ 
¶  ░  ¶
"; }
        public string RESTREE_BIG { get => @"
¶ ░░░░░ ¶
 ░░░▒░░░ 
  ░░░░░  
    ░    
¶   ░   ¶
"; }
        /// <summary>
        /// The RESTREE PROFILE is drawn almost entirely in ░, with a band of ▒ in its second and
        /// third art rows.
        /// </summary>
        public string RESTREE_PROFILE { get => @"
¶                  ¶
   ░░░░░░░░░░░░░    
 ░░░░░░▒▒▒▒▒▒░░░░░░ 
 ░░░░░░░▒▒▒▒░░░░░░░ 
   ░░░░░░░░░░░░░░   
       ░░░░░░       
         ░░         
         ░░░░░      
         ░░         
         ░░         
¶      ░ ░░        ¶
"; }
    }
}
