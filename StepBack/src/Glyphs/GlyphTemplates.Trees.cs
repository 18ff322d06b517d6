/*
 * Holds four more tree families, CUBETREE, UNTREE and SILTREE with ¶ corner markers and block
 * shading, on the same size ladder as the other glyph files: 5, 7 and 9 columns for SML, MID and
 * BIG, and 20 for PROFILE. Each getter returns a constant verbatim string literal, with a line
 * break before the first row and after the last.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
        /// <summary>
        /// CUBETREE_SML has no ¶ markers, although its MID, BIG and PROFILE forms do.
        /// </summary>
        public string CUBETREE_SML { get => @"
░░░░░
░▓▒▒░
  ▒  
"; }
        public string CUBETREE_MID { get => @"
¶░░░░░¶
░▓▓▓▒▒░
░▓▒▒▒▒░
¶  ▒  ¶
"; }
        public string CUBETREE_BIG { get => @"
¶░░░░░░░¶
░░▓▓▓▓▒▒░
░▓▒▒▒▒▒▒░
░▓▒▒▒▒▒▒░
¶  ▒▒▒  ¶
"; }
        public string CUBETREE_PROFILE { get => @"
¶       ░░░░       ¶
      ░░▓▓▓▓░░      
    ░░▓▓▒▒▒▒▒▒░░    
  ░░▓▓▒▒▒▒▒▒▒▒▒▒░░  
  ░░░░▒▒▒▒▒▒▒▒░░░░  
  ░░▒▒░░▒▒▒▒░░▒▒░░  
  ░░▒▒▒▒░░░░▒▒▒▒░░  
  ░░▒▒▒▒▒░░▒▒▒▒▒░░  
    ░░░░▒░░▒░░░░    
        ░░░░        
¶       ░░░░       ¶
"; }
        /// <summary>
        /// UNTREE mixes ░, ▒ and ▓ in its crown, and its trunk is ▓ in the smaller sizes.
        /// </summary>
        public string UNTREE_SML { get => @"
¶░▒░¶
▒░▓░▒
¶ ▓ ¶
"; }
        public string UNTREE_MID { get => @"
¶ ░▒░ ¶
 ▒░▒░▒ 
  ▒▓▒  
¶  ▓  ¶
"; }
        public string UNTREE_BIG { get => @"
¶  ░▒░  ¶
  ░▒░▒░  
 ░▒░▓░▒░ 
   ▒▓▒   
¶  ▒▓▒  ¶
"; }
        public string UNTREE_PROFILE { get => @"
¶       ▓  ▓       ¶
      ▓▒░▒▒░▒▓      
    ▓░▓░▒░░▒░▓░▓    
    ░▓▒▓░▓▓░▓▒▓░    
  ▓░▒░▓░▓▒▒▓░▓░▒░▓  
   ▒▓▒░▒░▓▓░▒░▒▓▒   
       ░▒▓▓▒░       
       ░▒▓▓▒░       
       ░▒▓▓▒░       
       ░▒▓▓▒░       
¶      ░▒▓▓▒░ ░    ¶
"; }
        /// <summary>
        /// SILTREE_SML and SILTREE_MID are drawn only in ▓, while BIG and PROFILE add ▒ around the
        /// ▓.
        /// </summary>
        public string SILTREE_SML { get => @"
¶   ¶
 ▓▓  
¶ ▓ ¶
"; }
        public string SILTREE_MID { get => @"
¶     ¶
  ▓▓   
   ▓   
¶  ▓  ¶
"; }
        public string SILTREE_BIG { get => @"
¶ ▒▒▒   ¶
 ▒▓▓▓▒   
  ▒▒▓▒   
    ▓▒   
¶   ▓▒  ¶
"; }
        /// <summary>
        /// The SILTREE PROFILE leaves its second row blank and puts a trunk two columns wide off
        /// center to the right.
        /// </summary>
        public string SILTREE_PROFILE { get => @"
¶                  ¶
                    
     ▒▒▒▒▒▒▒░       
    ▒▓▓▓▓▓▓▓▒░      
    ▒▓▓▓▓▓▓▓▒░      
     ▒▒▒▒▒▓▓▒▓▒░    
          ▓▓▓▒░     
          ▓▓▒░      
          ▓▓▒░      
          ▓▓▒░      
¶         ▓▓▒░     ¶
"; }
    }
}
