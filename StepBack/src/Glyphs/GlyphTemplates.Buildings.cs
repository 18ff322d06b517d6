/*
 * Building glyphs share the GlyphTemplates class with the other partial files and follow the same
 * layout: SML, MID and BIG art, plus a larger PROFILE picture. Any space inside a row is part of
 * the art, so an editor that trims trailing whitespace would shorten those rows.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
        public string BUILDING_SML { get => @"
¶ ▄ ¶
▄███▄
¶█░█¶
"; }
        public string BUILDING_MID { get => @"
¶  ▄ ░¶
 ▄███▄ 
▀█████▀
¶▓▓ ▓▓¶
"; }
        public string BUILDING_BIG { get => @"
¶       ¶
   ▄█▄░  
 ▄█████▄ 
  ▓▄▄▄▓  
¶ ▓█ █▓ ¶
"; }
        /// <summary>
        /// PROFILE is 11 rows of 20 characters, with ¶ at the four corners like the smaller sizes.
        /// </summary>
        public string BUILDING_PROFILE { get => @"
¶               ▄  ¶
               ▀▄   
        ▄▄▄▄   ▀    
      ▄▀░░░░▀▄ ░░   
    ▄▀░░░░░░░░▀▄░   
  ▄▀░░░░░░░░░░░░▀▄  
  ▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀  
    ▓▓▓▓▓▓▓▓▓▓▓▓    
    ▓░░░▓▓▓▓░░░▓    
 ▒  ▓▓▓▓▓▀█▓▓▓▓▓    
¶█  ▓▓▓▓▓██▓▓▓▓▓  ▄¶
"; }
    }
}
