/*
 * Supplies fixed text grids drawn in box-drawing, arrow and symbol characters, each returned by a
 * read-only instance string property of the partial GlyphTemplates class. No template computes
 * anything or shares state: every getter returns its own verbatim literal, and because C# interns
 * string literals, repeated calls return the same string instance. The templates form three name
 * groups: CAVERNCLIMB2, CAVERNLONG2 and CAVERNDOWNWARDS. In many neighbouring templates the edge
 * rows or columns line up, so walls and openings carry on from one grid into the next. Any edit to
 * an edge therefore has to be matched in the neighbouring template.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
        /// <summary>
        /// The literal opens with a line break right after @", so the string starts with an empty
        /// line, and the last row is followed by a line break before the closing quote. Those
        /// breaks are whatever the source file stores, CRLF or LF. Rows are padded with trailing
        /// spaces on the right. An editor that trims trailing whitespace changes the string
        /// contents. Saving the file in an encoding that cannot hold these characters changes them
        /// too.
        /// </summary>
        public string CAVERNCLIMB2_0_15 =>
@"
¶│                                        │    ¶
 └──┐!!!!!!!┌───┐                         │     
    └───────┘   │                         └┐    
                │                         !│    
             ┌──┘                         !│    
            ┌┘                            !│    
          ┌─┘                             !│    
        ┌─┘                               ┌┘    
      ┌─┘                          ┌──────┘     
      │                            │            
      │                            └────┐       
      │                                 └───┐   
      │                                     └─┐ 
¶     │                                       │¶
";

        /// <summary>
        /// The top row repeats the bottom row of CAVERNCLIMB2_0_15 character for character. The
        /// bottom row is repeated exactly as the top row of CAVERNCLIMB2_0_17. Changing either
        /// shared row on one side alone breaks both matches.
        /// </summary>
        public string CAVERNCLIMB2_0_16 =>
@"
¶     │                                       │¶
      └───────┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┬┐  │ 
              ├┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┴┼┤  │ 
              │                           └┘  │ 
              │                            $  │ 
            ┌─┘                   -----┌┬┬────┘ 
      ┌─────┘                          └┼┤      
      │                                 └┤      
      │                                  │      
    ┌─┘----------------------------------└────┐ 
   ┌┘▼▼                                       │ 
 ┌─┘▼                                         │ 
 │▼                                           │ 
¶│►                                           │¶
";

        /// <summary>
        /// The bottom row keeps │► on the left and ◄│ on the right in the same columns as the top
        /// row of CAVERNCLIMB2_0_18, but the dots between them differ. Not every neighbouring pair
        /// repeats its shared row exactly. Only the wall columns match here.
        /// </summary>
        public string CAVERNCLIMB2_0_17 =>
@"
¶│►                                           │¶
 │►                                           │ 
 │►                                           │ 
 │►                                           │ 
 │►                                           │ 
 │►                                   ┌┬──────┤ 
 │►                                   └┘     ▼│ 
 │►             ███                          ◄│ 
 │►             █ .......                    ◄│ 
 │►              .     ╔═╗!!!╔╗              ◄│ 
 │►     ███████  .     ║ ╠═══╩╝              ◄│ 
 │►     █ . . . ..█    ╚═╝                   ◄│ 
 │►      . . .   ██                          ◄│ 
¶│►      . . .                               ◄│¶
";

        /// <summary>
        /// The first row has ¶ at both ends, but the last row has only the leading ¶. The top row
        /// of CAVERNCLIMB2_0_19 repeats that last row exactly, including the missing trailing ¶.
        /// Adding a ¶ to one of them without the other breaks the match.
        /// </summary>
        public string CAVERNCLIMB2_0_18 =>
@"
¶│►       . .                                ◄│¶
 │►      . . .                               ◄│ 
 │►       . .                                ◄│ 
 │►      . . .                               ◄└┐
 │►      . . .                                 │
 │►                      ╔╗!!!!╔═══╗           │
 │►                      ╚╩════╣   ║           │
 │►                            ╚═══╝           │
 │►                                            │
 │►                                    ◄┌┐     │
 │►                                    ◄├┤     │
 │►                                    ◄└┘     │
 │►                                            │
¶│                                             │
";

        /// <summary>
        /// The top row lacks a trailing ¶ and the bottom row has one at each end. The next
        /// template's top row keeps both │ walls in the same columns as this bottom row. It adds ▲▲
        /// just inside the left wall.
        /// </summary>
        public string CAVERNCLIMB2_0_19 =>
@"
¶│                                             │
 │                                            ┌┘
 │     ┌─┐       ╔═╗!!╔═╗                     │ 
 │     │ │►     ◄║ ╠══╣ ║►             ┌┐!!!!!│ 
 │.    │ │►     ◄╚═╝  ╚═╝►             ├┼┬───┬┤ 
 │.    │ │►      ▼▼▼  ▼▼▼              ├┼┤   ├┤ 
 │     │ │►                 ┌┐         └┼┤   ├┤ 
 │    .│ │►                ◄└┘►   ┌┬┬┐  ├┤   ├┤ 
 │     │ │►                 ▼▼   ◄└┴┴┘► ├┤   ├┤ 
 │.    │ │►                       ▼▼▼▼  ├┘   └┤ 
 │.    └─┘►                             │     │ 
 │      ▼▼                              │     │ 
 │►                                     │     │ 
¶│►                                     │     │¶
";

        /// <summary>
        /// In a verbatim literal a backslash is an ordinary character. The `\\` here stays two
        /// backslashes and the lone `\` stays one. Only a double quote would need doubling, and
        /// none appears. The bottom row is repeated exactly as the top row of CAVERNCLIMB2_0_21.
        /// </summary>
        public string CAVERNCLIMB2_0_20 =>
@"
¶│▲▲                                    │     │¶
 ├───═╗!!!╔═─┐          \\            ██├─────┘ 
 │    ╠═══╣  │          ╔╗\      ..... █│       
 ├───═╝   ╚═─┘          ╠╬╗!!!╔╗---   .█│       
 │                      ╚╩╩═══╩╝      .█│       
 │▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲    .█│       
 └───────────────────────────────┐►   .█│       
                                 │►   .█│       
    ┌────────────────────────────┘    .█│       
    │▼                                .█│       
    │►                                .█│       
    │►                                .█│       
    │►                                .█│       
¶   │►                                 █│      ¶
";

        /// <summary>
        /// The bottom row and the top row of CAVERNCLIMB2_0_22 differ only in the dots before █║.
        /// Here there are four, there one. The │█ and █║ pairs keep their columns in both.
        /// </summary>
        public string CAVERNCLIMB2_0_21 =>
@"
¶   │►                                 █│      ¶
    │►                                 █│       
    │►                                 █│       
    │►          $......┌┐              █│       
    │►      .██████████├┘              █└──┐    
    │►      .█╔═════─┬─┤                ▼▼▼│    
    │►      .█║▼▼▼▼  │ │                  ◄│    
    │►      .█║►     └─┘                  ◄│    
    │►       █║►                          ◄│    
    │►                                    ◄│    
    │▲                       ▲▲▲▲▲▲▲▲▲▲▲▲▲▲│    
    └┐█                      ██╔══════─────┘    
     │█                      ██║                
¶    │█                   ....█║               ¶
";

        /// <summary>
        /// The bottom row and the top row of CAVERNCLIMB2_0_23 share the outer │► and ◄│ columns.
        /// The glyphs between them differ.
        /// </summary>
        public string CAVERNCLIMB2_0_22 =>
@"
¶    │█                      .█║               ¶
     │█       .              .█║                
     │█      .               .█║                
     │█.                     .█║                
     │█.                      █║                
     │█.                      █║                
     │█.                      █║                
     │█.                      ╔╝                
     │█    ▲▲▲▲▲▲         ▲▲▲▲║                 
    ┌┘█   ◄╔════╗►       ◄╔═══╩═───────────┐    
    │▼    ◄║████║►     . ▲║▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼│    
    │►      ████       . ═╣►              ◄│    
    │►         ...     .██║►              ◄│    
¶   │►        .         ██║►              ◄│   ¶
";

        /// <summary>
        /// The bottom four rows are just two │ walls with spaces between. The last of them is
        /// repeated exactly as the top row of CAVERNCLIMB2_0_24.
        /// </summary>
        public string CAVERNCLIMB2_0_23 =>
@"
¶   │►     ▲▲          ◄╔╗►               ◄│   ¶
    │►    ◄╔═          ◄╚╝►               ◄│    
    │►    ◄║██          ▼▼                ◄│    
    │►    ◄║██ ...                        ◄│    
    │►    ◄║██                            ◄│    
    │►    ◄║██                            ◄│    
    │►    ◄╚═                             ◄│    
    │►     ▼▼                             ◄│    
    │▲                            $       ▲│    
    └────────────────┐-------┌─────────────┘    
                     │       │                  
                     │       │                  
                     │       │                  
¶                    │       │                 ¶
";

        /// <summary>
        /// The left block is walled by ║ with a column of ! inside it and a run of ! along its
        /// bottom. The bottom row keeps its two │ walls in the columns where CAVERNCLIMB2_0_25's
        /// top row has them. That top row adds ► after the left wall.
        /// </summary>
        public string CAVERNCLIMB2_0_24 =>
@"
¶                    │       │                 ¶
  ╔═══════╗   ┌──────┘       └──┐               
╔═╝   ....╚═──┘                 │               
║!  ... .                       │               
║! . ..  .     ...       ..     └──┐            
║!. . ..... .. ─┐----    ..      ▼▼│            
║!  .. . . . . !│                 ◄│            
║!.  . . .. .  !│                 ◄│            
║!  ... ...  . !│                  │            
╚╗!   . .  ..  !│...               │            
 ║!!!!!!!!!!!!!!└────┐             └──────┐     
 ╚════════════════╗  │             ▼▼     │     
                  ╚═─┤                    │     
¶                    │                    │    ¶
";

        /// <summary>
        /// The bottom row and the top row of CAVERNCLIMB2_0_26 keep both │ walls in the same
        /// columns. Inside, │► becomes │█. and the ◄ before the right wall is dropped.
        /// </summary>
        public string CAVERNCLIMB2_0_25 =>
@"
¶                    │►                   │    ¶
                     │►                ...│     
                     │►                ...│     
                     │▲                ...│     
                     └┐        ---------┌─┘     
                      │                ◄│       
                      │                ◄│       
                      │..              ◄│       
                      │..              ◄│       
                      │..              ◄│       
                      │..           ▲▲▲▲│       
                      │            ◄┌───┘       
                      │►           ◄│           
¶                     │►           ◄│          ¶
";

        /// <summary>
        /// The bottom row's walls match the top row of CAVERNCLIMB2_0_27. That row drops the ◄
        /// before the right │ and otherwise keeps the same spacing.
        /// </summary>
        public string CAVERNCLIMB2_0_26 =>
@"
¶                     │█.           │          ¶
                      │█.       ██┌─┘           
              ╔════╗  │█ .....   █│             
              ║    ║  │█        .█│             
              ║    │  │█       ..█│             
              ║    │  │█       ..█│             
              ╚═─┐ └──┘       . .█│             
                 ├─═╗██       .  █│             
                 │  ║█     .....██└┐            
                 ├─═╝█.       .    │            
                 │    .       .   ◄│            
                 └┐               ◄│            
                  │               ◄│            
¶                 │               ◄│           ¶
";

        /// <summary>
        /// The bottom row is repeated exactly as the top row of CAVERNCLIMB2_0_28.
        /// </summary>
        public string CAVERNCLIMB2_0_27 =>
@"
¶                 │                │           ¶
            ╔════─┤.....           └─═╗         
            ║     │                   ║         
            ║    ┌┘                   ╚═╗       
            ║   ┌┘                      ║       
            ╚═─┬┘                       ║       
               │                    $   ║       
               ├─--------------─┬─────══╝       
               │▼              ▼│               
               │►              ◄│               
               │               ◄│               
               │                │               
               │                │               
¶              │                │              ¶
";

        /// <summary>
        /// Unlike the earlier climb templates, the last row has no leading ¶. It starts with │ at
        /// the first column and ends with ¶. The top row of CAVERNCLIMB2_0_29 follows the same
        /// pattern, so code or edits that expect ¶ at the start of an edge row do not hold here.
        /// </summary>
        public string CAVERNCLIMB2_0_28 =>
@"
¶              │                │              ¶
               │                │               
               │                │               
               │                │               
               │                │               
               │                │               
               │       ▲▲       │               
     ┌─────────┘      ████      └───┐           
     │ ▼▼▼▼▼▼▼▼      .████.      ▼▼ │           
     │               .████.         │           
     │               .████.         └───────┐   
┌────┘                ████            ▼▼▼▼▼ │   
│ ▼▼▼                                       └─┐ 
│                                          ███│¶
";

        /// <summary>
        /// Both the first and last rows start with │ and end in ██│¶. The left and right walls
        /// carry on unbroken from CAVERNCLIMB2_0_28 and into CAVERNCLIMB2_0_30.
        /// </summary>
        public string CAVERNCLIMB2_0_29 =>
@"
│██. .  .  .  .                         ... ██│¶
│██. .  .  .  .                            .██│ 
│██.                                       .██│ 
│██.                                       .██│ 
│██.                                       .██│ 
│██.               ╔╗      ╔╗              .██│ 
│██.              ◄╠╣  $   ╠╣►             .██│ 
│██.   ██         ◄╠╩══════╩╣►             .██│ 
│██ ... █         ◄║        ║►               ◄│ 
│►     .█         ◄╚╗      ╔╝►               ◄│ 
│►     .█           ╚══════╝                 ◄│ 
│►     .█            ▼▼▼▼▼▼                  ◄│ 
│███   .█                                ---██│ 
│██ ....█                                  .██│¶
";

        /// <summary>
        /// This is the last template of the climb group. The bottom row is ¶ at each end with only
        /// spaces between, so no wall carries on below it. The enclosed box near the bottom holds
        /// the `$` and `*` characters.
        /// </summary>
        public string CAVERNCLIMB2_0_30 =>
@"
│██.                                       .██│¶
│██.                                       .██│ 
│██.                                        ██│ 
│██.                                        ██│ 
│██.                                        ██│ 
│██                                           │ 
│██                                           │ 
│                        ┌────────────────────┘ 
│                        │                      
└────────────┐           └─────┐                
             │                 └┐               
             │  $              *│               
             └──────────────────┘               
¶                                              ¶
";

        /// <summary>
        /// No ¶ appears anywhere in this grid. The top and bottom rows are runs of wall characters
        /// across the full width. A search for ¶ to find edge markers finds nothing here.
        /// </summary>
        public string CAVERNLONG2_10_0 =>
@"
═════╦════════════════════════╦╦════════════════
     ║                        ╠╣                
     ╚╗                       ╠╣                
      ╚╗                      ╚╝                
       ╚═↑↑↑↑↑↑↑↑↑↑↑↑↑↑═╦═╦╗                    
                        ║│╚╣     $    ▲         
           .  .  .  .   ┌┼┐║┌┬┬┬┬┬┬┬┬┬┐►        
           .  .  .  .   └┼┴─┴┴┴┴┴┴┴┴┼┴┘►        
           .  .  .  .    │          │▼▼         
  ░░░░░░░░░░░░░░░░░░░░   │          │           
                        ◄│          │►          
                        ◄│          │►          
▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲│          │▲▲▲▲▲▲▲▲▲▲▲
─────────────────────────┘          └─══════════
";

        /// <summary>
        /// As in CAVERNLONG2_10_0, no ¶ appears. The top and bottom rows are wall runs, with gaps
        /// only where vertical walls meet them.
        /// </summary>
        public string CAVERNLONG2_9_0 =>
@"
──┐         ┌─────══════════════════════─┐   ┌─═
 ▼│         │▼▼▼▼                        │   │  
  │         │                            └─┬─┘  
  └┐   ┌────┘                              │    
   └───┘▼▼▼▼▼                              →    
    ▼▼▼▼                             . . . → . .
                                     . . . → . .
             →     ┌┬┐                     →    
             →   ┌┬┼┼┘                     │    
                 ├┼┼┤                     ◄│    
                ◄├┼┼┤                     ◄│    
                ▲├┼┼┤▲▲▲▲▲▲▲▲▲▲▲▲         ◄│    
    . . . $     ┌┴┴┴┴───────────┐▲▲▲▲▲▲▲▲▲▲│▲▲▲▲
═══════════════─┘               └──────────┴────
";

        /// <summary>
        /// The only ¶ is the first character of the last row. The top row carries no marker.
        /// </summary>
        public string CAVERNLONG2_8_0 =>
@"
╔═════──┬┐     ┌─═══════════════════════════════
║       ├┤     │▼ . . . . → . →                 
        ├┼┬┐  ┌┘               ▲▲▲              
║       ├┼┼┤  │▼              ◄┌─┐►             
║       ├┼┼┴──┘               ▲│ │▲             
║       ├┴┤▼      ↑↑↑↑↑↑     ◄┌┘ └┐►            
║       │ │       . . .      ▲│   │▲            
│         │        . .      ◄┌┘   └┐►           
└─┐               . .       ▲│     │▲           
  │                .       ◄┌┘     └┐►          
  │                        ▲│       │►          
  │                       ◄┌┘       │►          
  │          ┌─┐▲▲▲▲▲▲▲▲▲▲▲│        │▲▲▲▲▲▲▲    
¶ └─══════───┘ └───────────┘        └─────────══
";

        /// <summary>
        /// ¶ appears only in the last row, once at each end. That row is otherwise spaces, so the
        /// grid has no bottom wall along it.
        /// </summary>
        public string CAVERNLONG2_7_0 =>
@"
═╗   ╔══════════╗                          ╔═══╗
 ║   ║          ╚══════════════════════════╝   ║
 ║   ║    . . . →       ....                   →
 ╚══╦╣          ▲▲╔═══════════════════════╗    ║
    ╠╣          ▲╔╝                       ║    ║
    ╚╝         ╔═╣                        ║    ║
 $             ║ ║                        │    │
═════╗         ║ ║                        └────┘
     ║ . . . . ╠═╝                              
     ║. . . . .║                                
     ║ . . . . ║                                
     ║. . . . .║                                
     ╚═════════╝                                
¶                                              ¶
";

        /// <summary>
        /// The top row is a solid ═ run with no ¶, and the last row has ¶ at each end. The three
        /// rows of ░ at the top left are ragged on their right side, not one solid block.
        /// </summary>
        public string CAVERNLONG2_6_0 =>
@"
══════════════════════╦╦════════════════════════
░░░░░░░░░░░       ▼▼▼▼╠╣                 →      
░░░░░░ ░░░           ◄╚╝         . . . . →      
░░░░░ ░░░                         . . .  →      
░░░░░░░░                           . . . →      
                                    . .  →      
                      →.....╔╗           →      
▲▲▲▲▲                →....╔═╬╝           ╔══════
╔╦══╗     . . . . . →...╔═╝ ║           ◄║      
╚╝  ║              →..╔═╝   ║           ◄║      
    ║                 ║     ║           ▲║      
    ║                 ║     ║           ╔╝      
    ║▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲║     ║▲▲▲▲▲▲▲▲▲▲▲║       
¶   ╚═════════════════╝     ╚═══════════╝      ¶
";

        /// <summary>
        /// The top row starts with ¶ and the last row has ¶ at each end. On the left edge, the two
        /// rows between the ══════╝ wall and the ═══ wall below it start with spaces. They line up
        /// with the two open rows on CAVERNLONG2_4_0's right edge.
        /// </summary>
        public string CAVERNLONG2_5_0 =>
@"
¶                             ╔╦════════════════
        ╔═════════════════════╩╝     . . . → . →
       ╔╝                             . . .→.  →
      ╔╝                               . . → . →
      ║                                        ║
      ║                                        ║
      ║             .→ .→ .→   .╔═╗            ║
      ║            .→ .→ .→  .╔═╝ ╚╗           ║
      ║                       ║    ║▲▲▲▲▲▲▲▲▲▲▲║
══════╝                       ╚╗   ╚═══════════╝
                               ║                
         . . . $   ╔═╗         ║                
═══════════════════╝ ║▲▲▲▲▲▲▲▲▲║                
¶                    ╚═════════╝               ¶
";

        /// <summary>
        /// The right edge is open on the two rows between the ╚═════ run and the ╚╩═════ run below
        /// it. It is also open on every row above that upper run. The two lower open rows match the
        /// gap on CAVERNLONG2_5_0's left edge.
        /// </summary>
        public string CAVERNLONG2_4_0 =>
@"
¶                                              ¶
                                                
═══════════════════╦╗                           
                   ╚╩╗                          
      . . . .       ←║                          
════════════╦╗      ←║                          
            ╠╝      ←║                          
            ║→      ╔╣                          
            ║→      ╚╩╗                         
            ║→        ╚═════════════════════════
            ║→                                  
            ╚╦╗         . . . .                 
             ╚╩═════════════════════════════════
¶                                              ¶
";

        /// <summary>
        /// The right edge is open only on the two rows that end in →, between ╚══ above and ╔═
        /// below. The same two rows start with spaces on CAVERNLONG2_4_0's left edge, between its
        /// two ═ runs.
        /// </summary>
        public string CAVERNLONG2_3_0 =>
@"
¶    ╔═══════════════════════════╦╦══════════╗ ¶
     ║         . . . .  ←        ╠╣          ║  
═════╝          . . .  ╔╗        ╚╝          ╚══
                       ╚╣        ← . . .       →
                       ←║.       ╔╗            →
══╗                    ←║... $   ╠╣           ╔═
  ╚═════════╦╗↓↓↓↓↓↓↓↓╔╦╩════════╬╣           ║ 
            ╠╝        ╚╣         ╠╝↑↑↑↑↑↑╔╗   ║ 
╔═══════════╝          ╚═════════╝      .╠╩═══╝ 
║. . . .    →    . . . .  →             .║      
║ . . .    ╔╗             →             .║      
║. . .     ╚╝             →             .║      
║ . .                     ╔╗      .......║      
╚═════════════════════════╩╩═════════════╝     ¶
";

        /// <summary>
        /// The `/` before ╔═════ is a plain character in this verbatim literal. The two rows ending
        /// in → on the right edge line up with the two open rows on CAVERNLONG2_3_0's left edge,
        /// between ═════╝ and ══╗.
        /// </summary>
        public string CAVERNLONG2_2_0 =>
@"
¶ ╔════════════════════╦╦════════════════════╗ ¶
  ║                    ╠╣                    ║  
  ║. .                 ╚╝                    ╚══
  ║ .                  →                       →
  ║. .         . . . . →                       →
  ║            . . . . →  /╔═════╦╗          ╔╦═
══╝                   ╔╦╦╦╦╣     ╠╝ ...  ... ╚╣ 
                      ╚╩╩╩╩╣     ║→    ..    ←║ 
                          ▼║     ║→ ...  ... ←║ 
         . . . . .    ░░░░▲║     ╚╦╦╦╦╦╦╦╦╦╦╦╦╝ 
═══════════════════════════╝      ╚╩╩╩╩╩╩╩╩╩╩╝  
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// The right edge is open on the three rows ending in →, between ╚══ above and ╔═ below.
        /// CAVERNLONG2_2_0's left edge is open on the same three rows, between its ══╝ and the ═
        /// run below.
        /// </summary>
        public string CAVERNLONG2_1_0 =>
@"
¶╔═════════════════════════════╗               ¶
 ║             →            . .║                
═╝           . → . .         . ╚═════╗          
               →            . . . . .╚═══════╗  
              ╔╗             . . . .         ║  
              ╠╣            . . . . .        ║  
═╗    ......  ╠╣             . . . .         ╚══
 ╚════════════╩╣            . . . . .          →
               ║                               →
               ║↓↓↓↓↓↓↓↓↓↓↓╔╗↓↓↓↓↓↓↓══╦╗       →
               ║           ╠╣         ╚╝      ╔═
               ║           ╠╣                 ║ 
               ║▲▲▲▲▲▲▲▲▲▲▲╠╣ $ .........     ║ 
¶              ╚═══════════╩╩═════════════════╝¶
";

        /// <summary>
        /// The three rows ending in → on the right edge sit between ╚══ and ╔══. They line up with
        /// the gap on CAVERNLONG2_1_0's left edge between ═╝ and ═╗. The grid also holds `*`, `§`,
        /// `\` and `/`, all kept literally by the verbatim string.
        /// </summary>
        public string CAVERNLONG2_0_0 =>
@"
╔════════════════════════════════════════════╗ ¶
║. . .                      ←                ║  
║ . .                . . .  ← . . . .        ╚══
║. . .                     ╔╗  . . .           →
║                          ╠╣ . . . .          →
║                          ╠╣                  →
╠╦╗                        ╠╣↑↑↑↑↑↑↑↑↑╔╗     ╔══
╚╩╝                        ╚╝         ╠╣     ║  
*              §                     .╠╣     ║  
╔═╗\         /┌┬┐\                   .╠╩═════╝  
║ ║-------┌┬──┴┴┴─┐                  .║         
║ ╚═──┬──┬┼┤      │                   ║         
║     │  └┴┘      │      ........     ║         
╚═────┴─═════════─┴─══════════════════╝        ¶
";

        /// <summary>
        /// No ¶ appears. The top and bottom rows are wall runs across the full width. The vertical
        /// ├┤ column joins them, reaching from ─┬┬─ at the top to ┴┴ at the bottom.
        /// </summary>
        public string CAVERNLONG2_11_0 =>
@"
═════════─┬┬─═══════════════════════════════════
          ├┤                                    
         ◄├┤► ░░░░░░░░░░░░░░░░░░░░░░░░░░░       
         ◄├┤►                                   
         ◄├┤►                                   
         ◄├┤▲                                   
         ◄└┴──  ↑↑↑↑↑↑↑ ▲▲▲▲                    
          ▼▼▼           ◄┌┐►                    
                        ◄├┤►                    
░░░░░░░░░░░░░░░░░░░░░░░░◄├┤►                    
                        ◄├┤►                    
                        ◄├┤►                    
▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲├┤▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲
─────────────────────────┴┴─────────────────────
";

        /// <summary>
        /// No ¶ appears. The ╠╣ columns hang from ╦╦ junctions in the top row. The ┴ and ┴┴ joints
        /// in the bottom row mark where the vertical │ walls and the ┌┬ structure meet it.
        /// </summary>
        public string CAVERNLONG2_12_0 =>
@"
═══╦╦═══════════════════════════════════╦╦══════
  ▼╠╣▼▼▼▼▼ ▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼ ▼▼▼▼ ▼▼▼▼▼╠╣▼ ▼▼▼ 
  ◄╠╣►                                 ◄╠╣►     
  ◄╠╣►                                  ╚╝►     
   ╚╝►                                          
 →  →                                           
 →  →                                    →      
 →  →                                    →      
 →  →                                           
 →  →                                    ▲      
   ◄│     ░░░░░░░░░░░░ ░   ░            ▲│►     
   ◄│            ░ ░░ ░░░░░░░░░░░░░  $ ┌┬┤►     
▲▲▲▲│▲▲▲▲▲▲▲▲▲▲ ▲▲▲▲▲▲▲▲▲ ▲▲▲▲▲▲▲ ┌┬───┴┴┤▲▲▲▲▲▲
────┴─────────────────────────────┴┘     └──────
";

        /// <summary>
        /// The only ¶ is the last character of the top row. The ├┤ column runs down to ┴┴ in the
        /// bottom row.
        /// </summary>
        public string CAVERNLONG2_13_0 =>
@"
════─────┐      ╔═══════════╦╗                 ¶
      ▼▼▼│      ║           ╠╣                  
        ◄│      ║           ╠╣                  
         └┐     ╚╗          ╚╩═══════════════╗  
          └┐     ║          →                ╚╗ 
           └┐    ║      . . →                 ╚═
            └┐   │          →                   
             │   │          ▲                   
             └───┘         ◄│                   
               ▼▼          ◄├┐                  
                     ↑↑↑↑↑ ◄├┤►                 
 ░░░░░░░░░░░░░░░░░░░░░░░░░░◄├┤►               ░░
▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲├┤▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲
────────────────────────────┴┴──────────────────
";

        /// <summary>
        /// The only ¶ is the first character of the top row. The ♣ sits near the bottom right,
        /// between the two ╠╣ columns. The ╩╩ and ╩╝ joints in the bottom row close those columns.
        /// </summary>
        public string CAVERNLONG2_14_0 =>
@"
¶             ╔═════════╗      ╔╦══════════════╗
              ║         ║      ╠╣▼▼      →    ←║
              ║         ╠╦═════╬╣►       →    ←║
              ║         ╚╝▼▼▼▼▼╠╣►       →    ←║
              ║         ▼▼    ◄╠╣►       →    ←║
═╗            ║                ╠╣►      ▲║    ╔╣
 ╚════════════╝  ░░░░░░░░░     ╚╝      ◄╔╣    ╠╣
    ▼▼▼▼▼▼▼▼     . . .                 ◄╠╣    ╠╣
                 . . .  ▲              ◄╠╣    ╠╣
                       ◄│░░ ░          ◄╠╣    ╠╣
                 ↑↑↑↑↑ ◄│ ░░ ░ ░   ↑↑↑ ◄╠╣    ╠╣
░░░░░░░░░░░░░░░░░░░░░░░◄│  ░░░░░░░░░░░ ◄╠╣    ╠╣
▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲│▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲╠╣  ♣ ╠╣
═══════════─────────────┴──────────────═╩╩════╩╝
";

        /// <summary>
        /// `#` characters are scattered outside the walled shape. The `\\` is two literal
        /// backslashes. The bottom row's two ║ walls line up with the top row of
        /// CAVERNDOWNWARDS_0_1. The `#` marks in that bottom row are not repeated there.
        /// </summary>
        public string CAVERNDOWNWARDS_0_0 =>
@"
¶                                              ¶
         ┌──────────────────┐      #            
    ┌────┘                  └┐                  
    │*                       └┐                 
    └────┐\                   └┐                
         │\\    $              └─────────┐      
         └───────────┐                   │      
                     └┐                  │   #  
     #        #       └┐                 │      
                       └┐                │      
                        └──────────┐     │      
   #                               │     │      
                  #                ║     ║      
¶                           #      ║     ║   # ¶
";

        /// <summary>
        /// The bottom row keeps ║ on the left and .║ on the right in the columns of
        /// CAVERNDOWNWARDS_0_2's top row. The ▼▼▼▼▼▼▼▼ run here becomes a single ► there.
        /// </summary>
        public string CAVERNDOWNWARDS_0_1 =>
@"
¶                                  ║     ║     ¶
                             #    ╔╝     ║      
                                 ╔╝      ║      
         #                      ╔╝       ║    # 
               #       ╔════════╝        ║      
                      ╔╝                 │      
                     ╔╝            ┌─────┘      
               ╔═════╝             │            
    #          ║                   └─────┐      
               ╚╗                        │      
                ║                        ║      
                ╠═───────────            ║      
       ╔════════╝                        ║      
¶      ║▼▼▼▼▼▼▼▼                        .║     ¶
";

        /// <summary>
        /// The bottom row and the top row of CAVERNDOWNWARDS_0_3 keep both ║ walls in the same
        /// columns. The dot after the left ║ is dropped there.
        /// </summary>
        public string CAVERNDOWNWARDS_0_2 =>
@"
¶      ║►                               .║     ¶
       ║►                               .║      
       ║►                               .║      
       ║►                               .│      
       ║►                       . . .   .│      
       ║                       ──────────┤      
       ╚╗                                │      
        ║             ▲▲▲▲▲▲▲▲▲         ┌┘      
        ║            ◄┌┬┬┬┬┬┬┬┐►        │       
        ║.           ◄└┴┴┴┴┴┴┴┘►        │       
        ║             ▼▼▼▼▼▼▼▼▼         ║       
        ║.                             ╔╝       
        ║                              ║        
¶       ║.                             ║       ¶
";

        /// <summary>
        /// The bottom row is repeated exactly as the top row of CAVERNDOWNWARDS_0_4.
        /// </summary>
        public string CAVERNDOWNWARDS_0_3 =>
@"
¶       ║                              ║       ¶
        ║.                             ╚╗       
        ║                               ║       
        ║.                              │       
        ║                        ▲▲    .│       
        ║.    ▲▲▲               ┌─┐►    │       
        ║    ┌───┐              │ │►   .│       
        ╚═══─┘   │        ┌─────┘ │►    │       
                 │▲▲▲▲▲▲▲▲│       │►   .│       
                 └────────┘       │►    │       
                                  │►   .│       
                                  │►    └───┐   
                                  │►        │   
¶                                 │►        │  ¶
";

        /// <summary>
        /// The dots run down beside the right │ on every row from the eighth to the last. The last
        /// of them sits in the column just left of the wall. CAVERNDOWNWARDS_0_5 begins its
        /// diagonal one column further left.
        /// </summary>
        public string CAVERNDOWNWARDS_0_4 =>
@"
¶                                 │►        │  ¶
                                  │►        │   
                                  │►        │   
                                  │         │   
                                  │         │   
                                  │         │   
                                  │         │   
                                  │        .│   
                                  │        .│   
                                  │        .│   
                                  │        .│   
                                  │        .│   
                                  │        .│   
¶                                 │        .│  ¶
";

        /// <summary>
        /// The dot moves one column left on each row. It starts seven spaces after the left │ on
        /// the first row and reaches zero on the eighth, where it touches the wall. It stays there
        /// for the last six rows. The bottom row is repeated exactly as the top row of
        /// CAVERNDOWNWARDS_0_6.
        /// </summary>
        public string CAVERNDOWNWARDS_0_5 =>
@"
¶                                 │       . │  ¶
                                  │      .  │   
                                  │     .   │   
                                  │    .    │   
                                  │   .     │   
                                  │  .      │   
                                  │ .       │   
                                  │.        │   
                                  │.        │   
                                  │.        │   
                                  │.        │   
                                  │.        │   
                                  │.        │   
¶                                 │.        │  ¶
";

        /// <summary>
        /// The bottom row is repeated exactly as the top row of CAVERNDOWNWARDS_0_7. The left ║
        /// wall and the ◄║ on the right keep the same columns in both.
        /// </summary>
        public string CAVERNDOWNWARDS_0_6 =>
@"
¶                                 │.        │  ¶
                                  │.        │   
                                  │.        │   
                                  │.        ║   
                                  │.       ◄║   
                                  │.       ◄║   
                               ┌──┘.       ◄║   
                               │           ◄║   
                               │►     ▲▲▲▲▲▲║   
     ╔══════════════───────────┘►    ◄╔═════╝   
     ║▼▼▼▼                   ▼▼▼     ◄║         
     ║►                              ◄╚═════╗   
     ║►                                ▼▼▼▼▼║   
¶    ║►                                    ◄║  ¶
";

        /// <summary>
        /// This is the last downwards template. The left ║ wall with dots inside carries down to
        /// the bottom ¶ row. In the lower rows the right side has no wall, only spaces up to the
        /// trailing ¶.
        /// </summary>
        public string CAVERNDOWNWARDS_0_7 =>
@"
¶    ║►                                    ◄║  ¶
     ║►                                    ▲║   
     ║                        ────────────══╣   
     ║           ▲▲▲▲                       ║   
     ║          ◄╔══╗                       ║   
    ╔╝          ◄║  ║▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲║   
    ║           ◄║  ╚═══════════════════════╝   
    ║            ║                              
    ║.         ◄╔╝                              
    ║.          ║                               
    ║.        ◄╔╝                               
    ║.         ║                                
    ║.       ◄╔╝                                
¶   ║.       ◄║                                ¶
";
    }
}
