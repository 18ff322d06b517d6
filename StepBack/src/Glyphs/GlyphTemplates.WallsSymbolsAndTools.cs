/*
 * Holds a fixed set of text-art glyphs as read-only string properties on the partial
 * GlyphTemplates class: wall pieces, symbols, shapes and tool or material icons. Each getter
 * returns a verbatim literal whose text opens and closes with a line break, so the rows sit
 * between those breaks. Most families come in size tiers: SML is 5 columns by 3 rows, MID is 7 by
 * 4, BIG is 9 by 5, and PROFILE is usually 20 by 11. No getter holds state or calls any other
 * member, so the properties can be read in any order.
 */
namespace StepBack.Glyphs
{
    /// <summary>
    /// Contains ascii art templates.
    /// </summary>
    public partial class GlyphTemplates
    {
        /// <summary>
        /// The verbatim literal starts with a line break right after the opening quote, and the art
        /// rows follow it, here four rows of 7 characters. The line breaks inside the string are
        /// the source file's own line endings, so changing the file between CRLF and LF changes the
        /// returned text.
        /// </summary>
        public string BORDERTUPWALL_MID
        { get => @"
╝░░░▒░╚
░▒▒▒▒▒░
▒░░▒▒▒░
═══════
"; }
        /// <summary>
        /// The BIG tier of the same piece is one column wider and one row taller per step: 9
        /// columns by 5 rows against 7 by 4 for MID. The bottom row of ═ stays the full width.
        /// </summary>
        public string BORDERTUPWALL_BIG
        { get => @"
╝░░░░░░░╚
░▒▒▒▒▒░░░
░░░▒▒▒▒░░
░░░░░▒▒▒░
═════════
"; }

        /// <summary>
        /// The cross piece puts a double-line corner glyph in each of its four corners, ╝ ╚ on top
        /// and ╗ ╔ below. The T-up pieces above close their bottom with a full ═ row instead.
        /// </summary>
        public string BORDERCROSSWALL_SML
        { get => @"
╝░▒░╚
░▒▒▒░
╗░░░╔
"; }

        public string BORDERCROSSWALL_MID
        { get => @"
╝░░░▒░╚
░▒▒▒▒▒░
▒░░▒▒▒░
╗░░░░░╔
"; }

        public string BORDERCROSSWALL_BIG
        { get => @"
╝░░░░░░░╚
░▒▒▒▒▒░░░
░░░▒▒▒▒░░
░░░░░▒▒▒░
╗░░░░░░░╔
"; }

        /// <summary>
        /// The top-left corner draws its edge along the top row (╔ then ═) and down the left column
        /// (║). A single ╔ sits at the bottom right.
        /// </summary>
        public string BORDERTOPLEFTWALL_SML
        { get => @"
╔════
║▒▒░░
║░░░╔
"; }

        public string BORDERTOPLEFTWALL_MID
        { get => @"
╔══════
║▒▒▒▒▒░
║░░▒▒▒░
║░░░░░╔
"; }

        public string BORDERTOPLEFTWALL_BIG
        { get => @"
╔════════
║▒▒▒▒▒░░░
║░░▒▒▒▒░░
║░░░░▒▒▒░
║░░░░░░░╔
"; }

        /// <summary>
        /// Trailing spaces after the closing brace are outside the literal and do not change the
        /// glyph. The top row is ═, with ╗ and ╔ in the bottom corners, which flips the T-up pieces
        /// vertically.
        /// </summary>
        public string BORDERTDOWNWALL_SML
        { get => @"
═════
░▒▒▒░
╗░▒░╔
"; } 

         public string BORDERTDOWNWALL_MID
        { get => @"
═══════
░▒▒▒░░░
░░░▒▒▒░
╗░▒▒░░╔
"; } 

         public string BORDERTDOWNWALL_BIG
        { get => @"
═════════
░▒▒▒▒▒░░░
░░░▒▒▒▒░░
░▒▒░░▒▒▒░
╗░░░▒▒░░╔
"; }

         /// <summary>
         /// The top-right corner mirrors the top-left corner: ═ runs along the top, ╗ sits at the
         /// top right and ║ runs down the right column.
         /// </summary>
         public string BORDERTOPRIGHTWALL_SML
        { get => @"
════╗
░░▒▒║
╗░░░║
";}

         public string BORDERTOPRIGHTWALL_MID
        { get => @"
══════╗
░▒▒▒░░║
░░░▒▒▒║
╗░░░░░║
";} 

         public string BORDERTOPRIGHTWALL_BIG
        { get => @"
════════╗
░▒▒▒▒▒░░║
░░░▒▒▒▒░║
░░░░░▒▒▒║
╗░░░░░░░║
";} 

         /// <summary>
         /// The T-left pieces run ║ down the whole left column. The T-right pieces further down put
         /// it on the right column.
         /// </summary>
         public string BORDERTLEFTWALL_SML
        { get => @"
║░▒░╚
║▒▒▒░
║░░░╔
";}

         public string BORDERTLEFTWALL_MID
        { get => @"
║░░░▒░╚
║▒▒▒▒▒░
║▒▒░░░░
║░░░▒░╔
";}

          public string BORDERTLEFTWALL_BIG
        { get => @"
║░░▒▒░░░╚
║▒░░░░▒▒░
║▒▒▒▒▒▒░░
║░░░░▒▒░▒
║░░▒░░░░╔
";}

        /// <summary>
        /// In the bottom-left corner the ║ column ends in a ╚ that starts the bottom ═ row.
        /// </summary>
        public string BORDERBOTTOMLEFTWALL_SML
        { get => @"
║░░░╚
║▒▒▒░
╚════
";}

        public string BORDERBOTTOMLEFTWALL_MID
        { get => @"
║░░░░░╚
║▒▒▒▒▒░
║▒▒░░░░
╚══════
";}

        public string BORDERBOTTOMLEFTWALL_BIG
        { get => @"
║░░░░░░░╚
║░░░░░▒▒░
║▒▒▒▒▒▒░░
║░░░░▒▒░░
╚════════
";}


        /// <summary>
        /// The T-right pieces keep the corner glyphs ╝ and ╗ on the left side opposite the ║
        /// column.
        /// </summary>
        public string BORDERTRIGHTWALL_SML
        { get => @"
╝░▒░║
░▒▒▒║
╗░░░║
"; }

        public string BORDERTRIGHTWALL_MID
        { get => @"
╝▒▒░░░║
░░░▒▒▒║
░▒▒▒░░║
╗░▒░▒▒║
"; }

        public string BORDERTRIGHTWALL_BIG
        { get => @"
╝░░▒░░░░║
░▒▒▒▒░▒▒║
░░▒░▒▒▒░║
░░▒▒░░░▒║
╗░░░░▒░░║
"; }


        /// <summary>
        /// In the bottom-right corner the right ║ column ends in ╝ after the bottom ═ row.
        /// </summary>
        public string BORDERBOTTOMRIGHTWALL_SML
        { get => @"
╝░░░║
░▒▒▒║
════╝
"; }

        public string BORDERBOTTOMRIGHTWALL_MID
        { get => @"
╝░░░░░║
░░░▒▒▒║
░▒▒▒░░║
══════╝
"; }

          public string BORDERBOTTOMRIGHTWALL_BIG
        { get => @"
╝░░░░░░░║
░▒▒▒▒░░░║
░░▒░▒▒▒░║
░░▒▒░░░▒║
════════╝
"; }

             /// <summary>
             /// The diagonal wall is the first piece with a ¶ character, in its top-left cell. Row
             /// widths still follow the tier sizes, 5 for SML.
             /// </summary>
             public string BORDERSLASHWALL_SML
        { get => @"
¶ /--
 ///▒
///▒▒
";}
             public string BORDERSLASHWALL_MID
        { get => @"
¶  /---
  ////▒
 ////▒▒
////▒▒▒
";}
             public string BORDERSLASHWALL_BIG
        { get => @"
¶   /----
   //░//░
  //░//--
 //░//▒▒▒
//░//▒▒▒▒
";}
             /// <summary>
             /// In a verbatim string a backslash is plain text, so \\\ is three backslash
             /// characters and not an escape. For example "▒\\\ " is 5 characters including its
             /// trailing space. The trailing spaces are part of the width, so trimming them would
             /// break the 5-column tier.
             /// </summary>
             public string BORDERBACKSLASHWALL_SML
        { get => @"
--\ ¶
▒\\\ 
▒▒\\\
";}
             public string BORDERBACKSLASHWALL_MID
        { get => @"
---\  ¶
▒\\\\  
▒▒\\\\ 
▒▒▒\\\\
";}
             public string BORDERBACKSLASHWALL_BIG
        { get => @"
----\   ¶
░\\░\\   
--\\░\\  
▒▒▒\\░\\ 
▒▒▒▒\\░\\
";}

        /// <summary>
        /// The horizontal dash wall fills each row with one repeated character: a dash row on top,
        /// then shade rows.
        /// </summary>
        public string BORDERDASHWALL_SML
        { get => @"
-----
░░░░░
▒▒▒▒▒
";} 

        public string BORDERDASHWALL_MID
        { get => @"
-------
░░░░░░░
░░░░░░░
▒▒▒▒▒▒▒
";} 

        public string BORDERDASHWALL_BIG
        { get => @"
---------
░░░░░░░░░
---------
░░░░░░░░░
▒▒▒▒▒▒▒▒▒
";}

        /// <summary>
        /// The plain WALL tiers use block halves ▀ ▄ and shades in place of the border line-drawing
        /// characters.
        /// </summary>
        public string WALL_SML
        { get => @"
▀▀▀▓▀
▄▄▄▓▄
░▓░░░
"; }

 
        public string WALL_MID
        { get => @"
▄▄▄▄▄▓▄
░░▓░░░░
▄▄▓▄▄▄▄
░░░░░▓░
"; }
 
        public string WALL_BIG
        { get => @"
░░▓▒░░░░░
▀▀▀▀▀▀▓▀▀
░░░░░░▓▒░
▄▄▄▄▄▄▓▄▄
░░▓▒░░░░░
"; }

        /// <summary>
        /// WALL_PROFILE is 20 columns by 11 rows, the same size as the other PROFILE templates. Its
        /// solid ▓ rows repeat every third row.
        /// </summary>
        public string WALL_PROFILE
        { get => @"
░░░░▒▓░░░░▒▓░░░░▒▓░░
░░░░▒▓░░░░▒▓░░░░▒▓░░
▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓
░▒▓▀░░░▒▓▀░░░▒▓▀░░░░
░▒▓░░░░▒▓░░░░▒▓░░░░░
▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓
░░░░▒▓░░░░▒▓░░░░▒▓░░
░░░░▒▓░░░░▒▓░░░░▒▓░░
▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓
░▒▓▀░░░▒▓▀░░░▒▓▀░░░░
░▒▓░░░░▒▓░░░░▒▓░░░░░
"; } 


        /// <summary>
        /// The smoke symbol alternates ░ with spaces. Its leading and trailing spaces are part of
        /// the 5-column rows.
        /// </summary>
        public string SYMBOLSMOKESML
        { get => @"
░ ░ ░
 ░ ░ 
░ ░ ░
";}

   /// <summary>
   /// The shield uses ¶ in its corner cells, as many 7-wide symbols below do.
   /// </summary>
   public string SYMBOLSHIELD
        { get => @"
¶▄▄▄▄▄¶
█▒▓▓▓▒█
▀▄▓▓▓▄▀
¶ ▀▄▀ ¶
";}

        /// <summary>
        /// The X is kept at two sizes: 5 by 3 here and 7 by 4 in SYMBOLX.
        /// </summary>
        public string SYMBOLXSML
        { get => @"
█▄ ▄█
 ███ 
█▀ ▀█
";}

        public string SYMBOLX
        { get => @"
▄█▄ ▄█▄
 ▀███▀ 
 ▄███▄ 
▀█▀ ▀█▀
";}

       /// <summary>
       /// The four arrows share the 7 by 4 frame with ¶ in the corners. Each one only changes where
       /// the head and shaft sit.
       /// </summary>
       public string SYMBOLUPARROW
        { get => @"
¶ ▄█▄ ¶
▄█████▄
   █   
¶  █  ¶
";}

        /// <summary>
        /// The select glyph keeps the up arrow's two head rows and replaces its shaft rows with
        /// spaces and corner ¶.
        /// </summary>
        public string SYMBOLUPSELECT
        { get => @"
¶ ▄█▄ ¶
▄█████▄
       
¶     ¶
";}


       public string SYMBOLDOWNARROW
        { get => @"
¶  █  ¶
   █   
▀█████▀
¶ ▀█▀ ¶
";}

       public string SYMBOLLEFTARROW
        { get => @"
¶ ▄█  ¶
▄███▄▄▄
▀███▀▀▀
¶ ▀█  ¶
";}

       public string SYMBOLRIGHTARROW
        { get => @"
¶  █▄ ¶
▄▄▄███▄
▀▀▀███▀
¶  █▀ ¶
";}

       /// <summary>
       /// The artifact is drawn with accented and currency characters. The file must keep an
       /// encoding that preserves them, or the returned text changes.
       /// </summary>
       public string ARTIFACT_MID
        { get => @"
¶ ₧¥  ¶
 ₧ÅÅ¥  
 ¢ÅÅù  
¶ ¢ù  ¶
";}

               /// <summary>
               /// This alternative artifact uses the same 7 by 4 outline shape drawn with slashes
               /// and full blocks.
               /// </summary>
               public string ARTIFACT_MID_CLASSIC
        { get => @"
¶ /\  ¶
 /██\  
 \██/  
¶ \/  ¶
";}


        /// <summary>
        /// NULLED alternates ▒ and ¶ across every cell of a 7 by 4 block.
        /// </summary>
        public string NULLED
        { get => @"
▒¶▒¶▒¶▒
▒¶▒¶▒¶▒
▒¶▒¶▒¶▒
▒¶▒¶▒¶▒
";}

          /// <summary>
          /// The shadow and highlight templates below copy this diagonal exactly, cell for cell,
          /// using ░ and ▒ in place of the ▄▀ pairs.
          /// </summary>
          public string SLASHBAR
        { get => @"
¶   ▄▀¶
   ▄▀  
  ▄▀   
¶▄▀   ¶
";}

        public string SLASHBARSML
        { get => @"
¶  █¶
  █  
¶█  ¶
";}

        public string SLASHSHADOW
        { get => @"
¶   ░░¶
   ░░  
  ░░   
¶░░   ¶
";}

        public string SLASHHIGHLIGHT
        { get => @"
¶   ▒▒¶
   ▒▒  
  ▒▒   
¶▒▒   ¶
";}

        /// <summary>
        /// The outline squares fill their inside with ¶. The matching filled squares use █ in every
        /// cell.
        /// </summary>
        public string SMALLSQUAREOUTLINE
        { get => @"
█▀▀▀█
█¶¶¶█
█▄▄▄█
";} 

        public string SMALLSQUAREFILLED
        { get => @"
█████
█████
█████
";} 

        public string SQUAREOUTLINE
        { get => @"
█▀▀▀▀▀█
█¶¶¶¶¶█
█¶¶¶¶¶█
█▄▄▄▄▄█
";} 

        /// <summary>
        /// The two half outlines split the 7-column square: the left half keeps the left █ column
        /// and a 3-cell stub of top and bottom edge, and the right half mirrors it.
        /// </summary>
        public string SQUAREOUTLINEHALFLEFT
        { get => @"
█▀▀▀¶¶¶
█¶¶¶¶¶¶
█¶¶¶¶¶¶
█▄▄▄¶¶¶
";} 

        public string SQUAREOUTLINEHALFRIGHT
        { get => @"
¶¶¶▀▀▀█
¶¶¶¶¶¶█
¶¶¶¶¶¶█
¶¶¶▄▄▄█
";} 

          
        public string SQUAREFILLED
        { get => @"
███████
███████
███████
███████
";} 


        
        public string SQUARESHADOW
        { get => @"
░░░░░░░
░░░░░░░
░░░░░░░
░░░░░░░
";} 


        public string SQUAREOUTLINEBIG
        { get => @"
█▀▀▀▀▀▀▀█
█¶¶¶¶¶¶¶█
█¶¶¶¶¶¶¶█
█¶¶¶¶¶¶¶█
█▄▄▄▄▄▄▄█
";}
        
        public string SQUAREFILLEDBIG
        { get => @"
█████████
█████████
█████████
█████████
█████████
";}

    /// <summary>
    /// The circles round their corners with ▄▀ pairs and put ¶ in the cells outside the curve.
    /// </summary>
    public string CIRCLEOUTLINE
        { get => @"
¶▄▀▀▀▄¶
█¶¶¶¶¶█
█¶¶¶¶¶█
¶▀▄▄▄▀¶
"; }

    public string CIRCLEFILLED
        { get => @"
¶▄███▄¶
███████
███████
¶▀███▀¶
"; }


    public string BIGCIRCLEOUTLINE
        { get => @"
¶¶▄▀▀▀▄¶¶
▄▀¶¶¶¶¶▀▄
█¶¶¶¶¶¶¶█
▀▄¶¶¶¶¶▄▀
¶¶▀▄▄▄▀¶¶
"; }

    public string BIGCIRCLEFILLED
        { get => @"
¶ ▄███▄ ¶
▄███████▄
█████████
▀███████▀
¶ ▀███▀ ¶
"; }

   /// <summary>
   /// The TOOL and WEAPON tiers share one box frame drawn with light line characters. Only the
   /// label text inside differs, and it lengthens as the tier widens.
   /// </summary>
   public string TOOL_SML
        { get => @"
┌───┐
│ T │
└───┘
"; }

        public string TOOL_MID
        { get => @"
┌─────┐
│TOOL░│
│░░░░░│
└─────┘
"; }

        public string TOOL_BIG
        { get => @"
┌───────┐
│TOOL░░░│
│░░░░░░░│
│░░░░░░░│
└───────┘
"; }

        /// <summary>
        /// The profile box is centred in the 20 by 11 area, with ¶ in the four outer corners and
        /// spaces around the box.
        /// </summary>
        public string TOOL_PROFILE
        { get => @"
¶                  ¶
                    
    ┌─────────┐     
    │TOOL░░░░░│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    └─────────┘     
                    
¶                  ¶
"; }

        /// <summary>
        /// The pickaxe rows keep the tier widths, for example "↔&gt;┬&lt;↔" at 5 for SML.
        /// </summary>
        public string PICKAXE_SML
        { get => @"
¶   ¶
↔>┬<↔
¶ │ ¶
"; }

public string PICKAXE_MID
        { get => @"
¶     ¶
↔{>┬<}↔
   │   
¶  │  ¶
"; }

public string PICKAXE_BIG
        { get => @"
¶       ¶
 ↔{>┬<}↔ 
    │    
    │    
¶   │   ¶
"; }

        public string PICKAXE_PROFILE
        { get => @"
¶      ___«░░░░░▒▒▓¶
    ÿ░º○  ½░░░░░▒▒▓ 
  ÿ░░░¡  ○«º        
  ░░░░º▐≡≡≡▌        
  ░░░æ  ▐▒░▒▌       
  ▒▓æ    ▐▒▓▒▌      
  ▓▒      ▐▒░▒▌     
  ▒▒       ▐▒▓▒▌    
   ▓        ▐▒░▒▌   
             ▐▒▓▒▌  
¶             ▐▒▒▌ ¶
"; }

    /// <summary>
    /// The key's top row differs by tier: &lt;»&gt; in SML and MID, a ╔═╗ loop in BIG.
    /// </summary>
    public string KEY_SML
        { get => @"
¶<»>¶
 Ü║  
¶Æ╝ ¶
"; }

    public string KEY_MID
        { get => @"
¶ <»> ¶
  Ü║   
  Ü║   
¶ Æ╝  ¶
"; }

    public string KEY_BIG
        { get => @"
¶  ╔═╗  ¶
   ╚╦╝   
   Ü║    
   Ü║    
¶  Æ╝   ¶
"; }

        public string KEY_PROFILE
        { get => @"
¶                  ¶
       ₧▒▒▒¥        
     ₧▒▒___▒▒¥      
    ▐▒▒░░░░░▒▒▌     
     ¢▒▒░░░▒▒ù      
       ¢▒▒░▌ù       
        ▀▒░▌▌       
        ▀▒░▌▌       
        ▀▒░▌▌       
        ▀▒░▌▌       
¶        ▀▀        ¶
"; }

   public string WEAPON_SML
        { get => @"
┌───┐
│ W │
└───┘
"; }

        public string WEAPON_MID
        { get => @"
┌─────┐
│WPN░░│
│░░░░░│
└─────┘
"; }

        public string WEAPON_BIG
        { get => @"
┌───────┐
│WEAPON░│
│░░░░░░░│
│░░░░░░░│
└───────┘
"; }

        public string WEAPON_PROFILE
        { get => @"
¶                  ¶
                    
    ┌─────────┐     
    │WEAPON░░░│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    └─────────┘     
                    
¶                  ¶
"; }

 /// <summary>
 /// The first row of each SAND tier is all spaces and still counts as a row, giving 3 rows for SML.
 /// </summary>
 public string SAND_SML
        { get => @"
     
 ÿ*ö 
ÿ░▓▒ö
"; }

        public string SAND_MID
        { get => @"
       
  ÿ*ö  
 ÿ░▓▒ö 
ÿ░░▒▓▒ö
"; }

        public string SAND_BIG
        { get => @"
         
   ÿ*ö   
  ÿ░▓▓ö  
 ÿ░▓▓▒▓ö 
ÿ░░░▒▓▒▓ö
"; }

        public string SAND_PROFILE
        { get => @"
 ░*           ░     
     ░            ░ 
     ░  ▒▓░▒    ░*  
       ▒▒░▓▓▒       
   ░  ▒▓▒▒▓░▓▒  ░   
░*   ░▒░▓░▒▒░▓░    ░
 ░  ░░▒▒▒▒▓░▒▒▒░  ░*
   ░░▒▓▒▓░▓▓▓▒▓▒░   
  ░░▓▓▒▒▒▒▒▒░░░░░░  
 ░░▒▓▒▒▓▒▓▒▒▒▒▓▓▓░░ 
░░░░▒▓▒▓▒▓▒▓▒▓▒▓░░░░
"; }

 /// <summary>
 /// The rock tiers close their top and bottom with ▄ and ▀ rows between ¶ corners.
 /// </summary>
 public string ROCK_SML
        { get => @"
¶▄▄▄¶
▐░▒▓▌
¶▀▀▀¶
"; }

        public string ROCK_MID
        { get => @"
¶▄▄▄▄▄¶
▐▒Ω░▓▒▌
▐▒▓▒φ▒▌
¶▀▀▀▀▀¶
"; }

        public string ROCK_BIG
        { get => @"
¶▄▄▄▄▄▄▄¶
▐░Ω▓░▒▓░▌
 ▌▓░▒▓░▐ 
▐▓░▒▓░φ▓▌
¶▀▀▀▀▀▀▀¶
"; }

        public string ROCK_PROFILE
        { get => @"
¶  ██████████████  ¶
  █░░░░░░░░░░░░░░█  
 █░▒░░░░░░░░█░▒▒▒░█ 
 █░█▒▒▒░▒██▒░░▒░▒▒░█
  █░█▒▒▒▒░░▒▒▒░▒░░█ 
  █░░█▒█▒▒▒▒░▒▒░▒█░█
 █▒░░░░░░░▒▒░▒▒▒▒░░█
 █▒░▒▒▒█░▒░▒▒▒▒▒░▒▒█
  █▒░▒▒█▒░▒▒░░░▒▒▒▒█
   █▒▒█▒▒▒░▒░█░▒▒▒█ 
¶   ██████████████ ¶
" ; }

  /// <summary>
  /// The SML and MID bricks are drawn with accented letters at their corners. BIG switches to block
  /// characters.
  /// </summary>
  public string BRICK_SML
        { get => @"
¶ê▄ä¶
 ▐░▌ 
¶é▀ü¶
"; }

        public string BRICK_MID
        { get => @"
¶ ê═ä ¶
  ▐░▌  
  ▐▒▌  
¶ é═ü ¶
"; }

        public string BRICK_BIG
        { get => @"
¶ ▄▄▄▄▄ ¶
 █░▓░▓░█ 
 █▓░▓░▓█ 
 █░▓░▓░█ 
¶ ▀▀▀▀▀ ¶
"; }

        public string BRICK_PROFILE
        { get => @"
¶       ▄▀▀▀▀▀▀▀▀▄ ¶
      ▄▀░▓▒░▓▒░▄▀█  
    ▄▀▒░▓▒░▓▒▄▀▓░█  
  ▄▀▓▒░▓▒░▓▄▀▓░▒▓█  
▄▀▀▀▀▀▀▀▀▀▀▄░▒▓░▒█  
█░▒▓░▒▓░▒▓██▓░▒▓░█  
█▓░▒▓░▒▓░▒██▒▓░▒▄▀  
█▒▓░▒▓░▒▓░██░▒▄▀    
█░▒▓░▒▓░▒▓██▄▀      
█▄▄▄▄▄▄▄▄▄█▀        
¶▀▀▀▀▀▀▀▀▀         ¶
"; } 

 /// <summary>
 /// The branch stems end in │ on the bottom row, except BIG, which keeps │ and uses double-line ╕ ╡
 /// ╞ pieces above it.
 /// </summary>
 public string BRANCH_SML
        { get => @"
¶ ┐ ¶
  ├* 
¶ │ ¶
"; }

        public string BRANCH_MID
        { get => @"
¶  ┐  ¶
   ├*  
   ├   
¶  │  ¶
"; }

        public string BRANCH_BIG
        { get => @"
¶   ╕   ¶
    ╡*   
    ╞    
    ╞    
¶   │   ¶
"; }

        public string BRANCH_PROFILE
        { get => @"
¶            ΘΘΘΘ█ ¶
         ▄█     Θ█  
        ▄██Θ██Θ███  
      ▄██Θ█▀▀▀▀▀    
     ██Θ█▀  ▒▒▒     
    ██Θ█▀▀▀▒▒░▒▒    
   █ΘΘ█     ▒▒░▒▒   
  ██Θ█      ▒▒░▒▒   
 █Θ█▀        ▒░▒    
█Θ█           ▒     
¶▀                 ¶
"; } 

         /// <summary>
         /// The branch-stick tiers stack Θ and ▓ cells above a │ or █ foot.
         /// </summary>
         public string BRANCHSTICK_SML
        { get => @"
¶ ≡ ¶
 ▓Θ  
¶ │ ¶
"; }

        public string BRANCHSTICK_MID
        { get => @"
¶  ≡  ¶
  ▓Θ   
   Θ▓  
¶  │  ¶
"; }

        public string BRANCHSTICK_BIG
        { get => @"
¶   ≡   ¶
    Θ▓   
   ▓Θ    
    Θ▓   
¶   █   ¶
"; }

        public string BRANCHSTICK_PROFILE
        { get => @"
▓ █▓               ¶
 ▓███               
   ▓▓▓▓             
  ▓ ▓██▒ ▓          
     ▓▒▓▓           
       ▒▒█▓  ▓      
        ▓▒▓▓▒       
       ▓  ▒▒░░█     
            █░█▄    
               ▀█▄  
¶                ▀ ¶
"; }

         /// <summary>
         /// The log tiers repeat the ΘΘΘ row once per extra tier row.
         /// </summary>
         public string LOG_SML
        { get => @"
¶Θ≡Θ¶
 ΘΘΘ 
¶ │ ¶
"; }

        public string LOG_MID
        { get => @"
¶ Θ≡Θ ¶
  ΘΘΘ  
  ΘΘΘ  
¶  │  ¶
"; }

        public string LOG_BIG
        { get => @"
¶  Θ≡Θ  ¶
   ΘΘΘ   
   ΘΘΘ   
   ΘΘΘ   
¶   █   ¶
"; }

        public string LOG_PROFILE
        { get => @"
▄█████████▄        ¶
█    █▓████▄        
█ ▓▓▓▓▓█▒▓▒█▄       
▀██▓▓██▒▒▒▓██       
  ▀██▓▒▓▓▒█▒█▄      
   ▀██▒▒▒█▓▒██▄     
    ▀▀▀▀▄▒▓▓▒██     
        ▀█▒▒░░█▄    
          ▀██░ ░█   
             ▀▀▀▀▄  
¶                 ▀▄
"; }

   public string SMOOTHCLUB_SML
        { get => @"
¶ ≡ ¶
  Θ  
¶ │ ¶
"; }

        public string SMOOTHCLUB_MID
        { get => @"
¶  ≡  ¶
   Θ   
   Θ   
¶  │  ¶
"; }

        public string SMOOTHCLUB_BIG
        { get => @"
¶   ≡   ¶
   ▐Θ▌   
   ▐Θ▌   
   ▐Θ▌   
¶   █   ¶
"; }

        /// <summary>
        /// This profile repeats the log profile's first eight rows. Only its last three rows
        /// differ.
        /// </summary>
        public string SMOOTHCLUB_PROFILE
        { get => @"
▄█████████▄        ¶
█    █▓████▄        
█ ▓▓▓▓▓█▒▓▒█▄       
▀██▓▓██▒▒▒▓██       
  ▀██▓▒▓▓▒█▒█▄      
   ▀██▒▒▒█▓▒██▄     
    ▀▀▀▀▄▒▓▓▒██     
        ▀█▒▒░░█▄    
          ▀██░ ░█▄  
             ▀█ ░░▀▄
¶             ▀▄▄▄▄▀
"; }

 /// <summary>
 /// The large stick repeats a ◄Θ► row once per extra tier row, under a ▲ tip.
 /// </summary>
 public string LARGESTICK_SML
        { get => @"
¶ ▲ ¶
 ◄Θ► 
¶ │ ¶
"; }

        public string LARGESTICK_MID
        { get => @"
¶  ▲  ¶
  ◄Θ►  
  ◄Θ►  
¶  │  ¶
"; }

        public string LARGESTICK_BIG
        { get => @"
¶   ▲   ¶
   ◄Θ►   
   ◄Θ►   
   ◄Θ►   
¶   █   ¶
"; }

        public string LARGESTICK_PROFILE
        { get => @"
▲ ▲  ▲             ¶
░▒░▄▄░░►            
◄░▒▐▓░▓░►           
 ◄░▒▒▒▓▓▓►          
  ◄░▀▒▒▓▐▓▓►        
     ◄░▒▒▓░▒▄░►     
         ◄░▓▒██     
           ◄░░█▄    
               ◄░▄  
                 ▀█▄
¶                  ▀
"; }

   /// <summary>
   /// Unlike most SML glyphs, the top row here has no ¶ corners and fills all 5 columns.
   /// </summary>
   public string BONKSCENT_SML
        { get => @"
◄█▒█►
 ⌠⌡  
¶├  ¶
"; }

        public string BONKSCENT_MID
        { get => @"
¶ ◄█▒█►
    ╡  
   ⌠┘  
¶  █  ¶
"; }

        public string BONKSCENT_BIG
        { get => @"
¶   ◄█▒█►
     Æ╒æ 
    ⌠\⌡  
    ╡    
¶   █   ¶
"; }

        public string BONKSCENT_PROFILE
        { get => @"
¶    ₧▐║▐║▐║▐█ä    ¶
    ║▌       é█║ö   
   ║▌          ▐║   
   ▐║          ║▌   
   ║▌          ▐║   
   ▐║          ║▌   
  ▐█▌         ₧ù    
 ▐░ü        _₧≡¥_   
▐░         ₧█▒░▒█¥  
█         ◄▌█░■░█▐► 
¶          ¢█▒░▒█ù ¶
"; }

   public string FIRESCENT_SML
        { get => @"
¶ ◄░►
  ⌠⌡ 
¶ ├ ¶
"; }

        /// <summary>
        /// A doubled quote "" inside a verbatim string yields one " character. So "¶ ""◄░►""" is 7
        /// characters: ¶, a space, a quote, ◄, ░, ►, and a quote.
        /// </summary>
        public string FIRESCENT_MID
        { get => @"
¶ ""◄░►""
   ""│"" 
   ⌠┘  
¶  ├  ¶
"; }

        public string FIRESCENT_BIG
        { get => @"
¶   Ü◄░►ò
     ô│ô 
    ⌠É⌡  
    ╡    
¶   █   ¶
"; }

        public string FIRESCENT_PROFILE
        { get => @"
¶    ₧▐░▒░▒░░█ä    ¶
    ▐░▒      é█░ö   
   ▐▒          ▐▒   
   ▐░          ▐░   
   ▐▒          ▐▒   
   ▐░         ₧ù    
  ▐█▌         █     
 ▐░ü       ▓ ≡█≡ ▓  
▐░        ▒ ≡▄░▄≡ ▒ 
░        ▓ ≡◄▌*▐►≡ ▓
¶         ▒ ≡███≡ ▒¶
"; }

         /// <summary>
         /// The sword tiers put the blade ▲ ║ above a hilt row. The MID and BIG tiers start with an
         /// all-space row.
         /// </summary>
         public string SWORD_SML
        { get => @"
  ▲  
  ║  
 ó╪í 
"; }

        public string SWORD_MID
        { get => @"
       
   ▲   
   ║   
  Æ╪æ  
"; }

        public string SWORD_BIG
        { get => @"
         
    ▲    
    ║    
   _║_   
   Æ╪æ   
"; }

        /// <summary>
        /// Here the closing quote and semicolon sit on their own line, but the literal still ends
        /// with the line break after the last art row.
        /// </summary>
        public string SWORD_PROFILE
        { get => @"
                    
               ▄▀▀▀█
             ▄▀░▓▒░█
           ▄▀░▓▒░▄▀ 
         ▄▀░▓▒░▄▀   
   O░▒ ▄▀░▓▒░▄▀     
    ▒█▒▀▒▒▒▄▀       
     ▒▒░▄▄▀         
    ░█▒█▒▒▒         
  ░█     █░O        
░█                  
";
}
    }
}
