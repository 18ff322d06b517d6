/*
 * Supplies fixed text grids for cavern layouts, each as an expression-bodied property that returns
 * one multi-line raw string literal, so there is no state, no logic and no call order to respect.
 * The grids fall into named families, CAVERNTRAINING1, 2 and 3, CAVERNLONG1 and CAVERNMAIN1, and
 * every member carries two numeric suffixes. Several pairs of templates whose suffixes differ by
 * one are drawn so that the openings on their shared border line up. For example, the bottom row
 * of CAVERNTRAINING1_9_9 matches the top row of CAVERNTRAINING1_9_10, and its right edge matches
 * the left edge of CAVERNTRAINING1_10_9.
 */
namespace StepBack.Glyphs;

public partial class GlyphTemplates
{
    /// <summary>
    /// The closing quotes are indented eight spaces, so C# strips exactly eight leading spaces from
    /// every row; a non-blank row written with fewer is a compile error, and a glyph meant for
    /// column 0 must follow exactly eight spaces. The empty line after the opening quotes makes the
    /// value start with a newline, and the blank line before the closing quotes makes it end with
    /// one. Trailing spaces belong to each row, so an editor that trims them narrows the grid. Here
    /// the bottom row's │▒│ sits at the same columns as the top row of CAVERNTRAINING1_9_10.
    /// </summary>
    public string CAVERNTRAINING1_9_9 => """
        
        ¶                                              ¶
                                       ┌────────────────
                      ╔═╗ ╔════────────┘ S ▒▒   $   ▒▒▒▒
             ╔════════╝ ╚═╝▓▓▓▓▓▓  ▒  ...  ▒ ┌──────────
            ╔╝  ▒▒▒▒ ▒  ▓▓▓▓   ▓▓ ▒ ▒↕  ▒   ┌┘          
           ╔╝  ▒▒ S ▒  ▒▒▒ ▓ ▓▓▓    ▒ ▒    ┌┘           
           ║ ▒ ☼       ▒ ▓▓▓▓▓▓▓   ▒     ▒┌┘            
           ║▒▒  ▒ ▒   ▒▒ ▓▓▓ ▓▓   ▒    S ┌┘             
           ║ ▒      ▒ .. ▓▓ ╔══──────────┘              
           ╚╗   ╔═══════════╝                           
            ╚╗ ╔╝                                       
             ║ ║                                        
             │ │                                        
        ¶    │▒│                                       ¶

        """;

    /// <summary>
    /// Its first three rows below the top ¶ row end at the left edge as a ─ run, a ▒▒▒▒ row open at
    /// column 0 and another ─ run, matching the right ends of the same rows in CAVERNTRAINING1_9_9
    /// one for one. The top ¶ row is not blank: a ╔═══╗ cap and a │▒│ column sit between the two
    /// markers.
    /// </summary>
    public string CAVERNTRAINING1_10_9 => """
        
        ¶                       ╔═══╗         │▒│      ¶
        ───────┐                ║   ║         │▒│       
        ▒▒▒▒   │    ╔═══════════╝ ↕ ╚═══════──┘ └──═══╗ 
        ─────┐ │    ║                  ▒   ▒        ▒▒║ 
             │ │    ║    ▒      ▒                    ▒║ 
             │ └──══╝▒        ▒▒    S ┌─────────┐S    ║ 
             │     ▒▒▒▒       ┌───────┘         │     ║ 
             └────══╗▒        │             ┌───┘    ▒║ 
                    ║         └─────────────┘.▒▒      ║ 
                    ║    ▒                 ▒...▒     .║ 
                    ║     S       ▒ ▒ ..          ☺ ..║ 
                    ╚══════════════════╗...▒ .....  ▒.║ 
                                       ╚══════════════╝ 
        ¶                                              ¶

        """;

    /// <summary>
    /// The eighth to tenth rows below the top ¶ row open on the left edge as ──══╝, a lone ▒ and
    /// ──══╗, lining up with the └──, open and ┌─ ends of the same rows in CAVERNTRAINING1_9_10.
    /// The bottom ¶ row carries │*│ between its markers instead of spaces.
    /// </summary>
    public string CAVERNTRAINING1_10_10 => """
        
        ¶                                              ¶
            ╔════════════╗                              
            ║... .       ║          ┌─────┐             
            ║.  S  ▒     ║         ┌┘     └┐            
            ║. ▒     ▒   ╚═══──────┘       │            
            ║  ▒▒   ▒▒ ▒▒▒▒▒▒▒ ...     $   │            
            ║   ▒▒▒▒▒▒ ▒ ╔═══──────┐       │            
            ║  ▒S    ↔   ║         └┐     ┌┘            
        ──══╝      ▒▒ ▒  ║          └─┐ ┌─┘             
               ▒         ║            │ │               
        ──══╗        S   ║            │▒│               
            ║....        ║            │▒│               
            ╚════════════╝            │▒│               
        ¶                             │*│              ¶

        """;

    /// <summary>
    /// The │▒│ in its top ¶ row continues straight down as │ │ and then ║ ║, changing glyph but not
    /// column, which keeps the join with the bottom row of CAVERNTRAINING1_9_9 intact. Its right
    /// edge ends in └──, a row open at the edge and ┌─, the counterpart of the left edge of
    /// CAVERNTRAINING1_10_10.
    /// </summary>
    public string CAVERNTRAINING1_9_10 => """
        
        ¶    │▒│                                       ¶
             │▒│             ╔═══════╗                  
             │▒│             ║S   ▒  ║                  
             │ │             ║ ▒▒☼   ╚═───┐             
             ║ ║             ║   ▒ ▒   ▒▒▒└──────────┐  
             ║ ║             ╚════════─┐▒▒▒▒▒▒   ▒   │  
             ║ ║                       │▒▒▒▒▒↕▒  ▒ $ │  
            ╔╝ ╚╗                      │▒▒▒ ▒ ▒▒▒    │  
           ╔╝▒▒ ╚══════════════────────┘▒ ▒   ▒▒▒ ▒  └──
           ║  ▒ ▒▒  ▓  ▒ ... ▒▒▒ ▒  ▒ ▓  ▒ ▒▒ ▒ ▒▒ ▒▒▒▒ 
           ║ ▒▒ ▒   ▓      ▒       S  ▓   ▒▒   ▒  ▒   ┌─
           ╚╗S  ╔═════════════─────────┐ ▒▒ S▒   S ...│ 
            ╚═══╝                      └──────────────┘ 
        ¶                                              ¶

        """;

    /// <summary>
    /// The left edge is broken at column 0 by ──┘, a lone * and ──┐. The right edge is broken by
    /// └─, a row open at the edge and ┌────, which line up with the ──────────┐, open and ───┐ rows
    /// on the left of CAVERNTRAINING2_1_0. The runs of - and the groups of . inside the walls are
    /// plain characters like the box glyphs.
    /// </summary>
    public string CAVERNTRAINING2_0_0 => """
        
        ¶                                              ¶
          ┌───════════════════════════════════════════╗ 
        ──┘                                           ║ 
        *                                             ║ 
        ──┐----                                       ║ 
          │                                           │ 
          ║                                 . . .     └─
          ║               ....               . . .      
          ║----          ╔════╗                    ┌────
          ║              ║    ║                    │    
          ║              ║    ║                    │    
          ╚╗   . . .     ║    ║                    │    
           ╚═════════════╝    ╚══════════════════──┘    
        ¶                                              ¶

        """;

    /// <summary>
    /// A column of ◄ runs down just inside the right wall, and a ▲ run lies between two ║ walls
    /// near the bottom. The left edge lines up with CAVERNTRAINING2_0_0. The right edge, ───, a row
    /// open at the edge and ───, lines up with the ───┘, open and ───┐ rows that start
    /// CAVERNTRAINING2_2_0.
    /// </summary>
    public string CAVERNTRAINING2_1_0 => """
        
        ¶                                              ¶
                        ╔═══════════════════╗           
                       ╔╝                   ╚╗          
                       ║                .   ◄║          
                       ║                .   ◄║          
                       ║              ..... ◄║          
        ──────────┐    ║               ...  ◄║          
                  │    ║                .   ◄║          
        ───┐      ║    ║                    ◄╚═══════───
           │      ╚════╝                                
           │                /-╔═══╗    -----╔════════───
           ║       $       /--║   ║▲▲▲▲▲▲▲▲▲║           
           ╚══════════════════╝   ╚═════════╝           
        ¶                                              ¶

        """;

    /// <summary>
    /// Its bottom ¶ row carries a ▓│ pair and a │▓ pair rather than spaces. The same pairs at the
    /// same columns fill the top ¶ row of CAVERNTRAINING2_2_1, which is how the two grids meet. The
    /// . groups inside form diamond shapes made only of dots and spaces.
    /// </summary>
    public string CAVERNTRAINING2_2_0 => """
        
        ¶                                              ¶
              ╔═════════════════════════════════════╗   
             ╔╝                           ...       ║   
             ║         .                  ...       ║   
             │         .                .......     ║   
           ┌─┘       .....               .....      ║   
           │          ...                 ...       ║   
           │           .                   .        ║   
        ───┘                                        ║   
                                                    │   
        ───┐         ┌────┐---                    ..│   
           │         │    │▲▲▲▲▲▲▲▲▲▲▲     .    ..┌─┘   
           └─═══════─┘    └───────────┐   . .  ┌──┘     
        ¶                            ▓│    .   │▓      ¶

        """;

    /// <summary>
    /// The ▓│ and │▓ pairs in its top row keep the columns of CAVERNTRAINING2_2_0. Its last two
    /// rows carry a second pair near the left edge, matching the first two rows of
    /// CAVERNTRAINING2_2_2. A row of ▲▲▲ cells sits between ║ walls in the lower middle.
    /// </summary>
    public string CAVERNTRAINING2_2_1 => """
        
        ¶                            ▓│        │▓      ¶
             ┌─────═════════════════──┤        │▓       
            ┌┘                        ├┐       ║        
           ┌┘                         └┘       ║        
           │                                   ╚══╗     
           │                                      ║     
          ┌┘                                      ║     
          │                                    $  ║     
          └┐      ┌─═╗  -╔══════╗-  ╔═════════════╝     
           │      │  ║▲▲▲║      ║▲▲▲║                   
           │      │  ╚═══╝      ╚═══╝                   
           │      │                                     
          ▓│      │▓                                    
        ¶ ▓│      │▓                                   ¶

        """;

    /// <summary>
    /// Its left edge opens between ────┘ and ─────────════╝, with one open row between them, lining
    /// up with the └──, open and ┌── rows on the right of CAVERNTRAINING2_0_1. The \ after /╔═══╗
    /// is stored as one backslash, because raw literals process no escape sequences. The ▓│ and │▓
    /// in the bottom ¶ row sit at the columns where CAVERNTRAINING2_1_2 starts.
    /// </summary>
    public string CAVERNTRAINING2_1_1 => """
        
        ¶                              ┌────────────┐  ¶
            ╔═════════════════════════─┘            └┐  
            ║                              . .       │  
            ║                               .        │  
            │                              . .       │  
        ────┘          $                             │  
                    /╔═══╗\                ▲▲▲     ..│  
        ─────────════╝   ╚══════════════════╗►     ..│  
                                            ║►     ..│  
            ╔═══════════════════════════════╝        │  
            ║                                        │  
            │              .  .  .  .                │  
            │-------┌────────────────────────────────┘  
        ¶  ▓│       │▓                                 ¶

        """;

    /// <summary>
    /// The top ¶ row holds a wall instead of spaces. The last two rows carry ▓│►, spaces and ◄│▓,
    /// the same sequence that opens CAVERNTRAINING2_0_2, so the ► and ◄ columns continue across
    /// that border. The right edge lines up with the left edge of CAVERNTRAINING2_1_1.
    /// </summary>
    public string CAVERNTRAINING2_0_1 => """
        
        ¶   ┌────────────────────────────────────┐     ¶
           ┌┘                                    └───┐  
           │          .                              │  
           │          .                   ...        │  
           │        .....                 ...        │  
           │         ...                .......      └──
           │ ▲▲┌─═╗   .                  .....          
            ───┘  ║                       ...        ┌──
                  ║►  .                    .        ┌┘  
                  ║►   ---╔════════╗-              ┌┘   
                  ║►  .  ◄║        ║▲▲             │    
                  ║►     ◄║        ╚════════───────┘    
                 ▓│►  .  ◄│▓                            
        ¶        ▓│►     ◄│▓                           ¶

        """;

    /// <summary>
    /// Both ▓│ pairs in its first two rows continue the columns that leave CAVERNTRAINING2_2_1.
    /// Elsewhere a ▼ run hangs under a wall and a ┌┬┬┬┬┬┬┐ strip sits over └┴┴┴┴┴┴┘. The ╚══╝
    /// pieces of the bottom row reach into the ¶ row. Its left edge is open for the two rows
    /// between ══╝ and ═══════╝.
    /// </summary>
    public string CAVERNTRAINING2_2_2 => """
        
        ¶ ▓│      │▓        ┌──────────────┐           ¶
          ▓│      │▓    ┌───┘              └┐           
           │      │    ┌┘                   └┐          
           │      └┐  ┌┘                     └─══════╗  
           ║       └──┘                              ║  
          ╔╩╗                     ▲▲▲                ║  
          ║ ╚╗                  ▲▲╔═╗►               ║  
          ║  ╠══────────────────══╝ ║▲▲ ┌┬┬┬┬┬┬┐     ║  
          ╠══╝ ▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼ ╚══─┴┴┴┴┴┴┴┘     ║  
        ══╝                                          ║  
                . . . . . . . . . . .                ║  
               ╔═╗  ╔═╗  ╔═╗  ╔═╗  ╔══╗\         $   ║  
        ═══════╝ ║▲▲║ ║▲▲║ ║▲▲║ ║▲▲║  ╚══════════════╝  
        ¶        ╚══╝ ╚══╝ ╚══╝ ╚══╝                   ¶

        """;

    /// <summary>
    /// The first three rows repeat the ▓│ and │▓ pair that ends CAVERNTRAINING2_1_1, at the same
    /// columns. On the right, ╚═══───── and the ───── of the bottom wall enclose two rows that are
    /// open at the edge, the same span that CAVERNTRAINING2_2_2 leaves open on its left. The \ in
    /// front of ║ is a single literal backslash.
    /// </summary>
    public string CAVERNTRAINING2_1_2 => """
        
        ¶  ▓│       │▓       ╔════════════╗            ¶
           ▓│       │▓   ╔═══╝            ╚════╗        
           ▓│---    │▓  ╔╝          . .        ║        
            │       └──═╝         . . . .      ║        
            ║.                  . .     . .    ║        
            ║---              . .         . .  ║        
            ║                 .     ▲▲▲     .. ║        
            ║         -----╔═══╗-- ◄╔═╗►     ..║        
            ║..           \║   ║   ◄║ ║►    .. ║        
            ║-------       ║   ║   ◄║ ║►       ╚═══─────
            ║/             ║   ║   ◄║ ║   ..            
            ║▲▲▲▲▲▲▲▲▲▲▲▲▲▲║   ║▲▲▲▲║ ║        . . .    
            ╚══════════════╝   ╚════╝ ╚════════════─────
        ¶                                              ¶

        """;

    /// <summary>
    /// Its first four rows, counting the ¶ row, carry the ▓│►/◄│▓ columns coming from
    /// CAVERNTRAINING2_0_1, which then spread into ┌┘ and └┐ before meeting a horizontal wall. A ♣
    /// sits above a --┌───┐-- structure, and the bottom ¶ row is blank.
    /// </summary>
    public string CAVERNTRAINING2_0_2 => """
        
        ¶        ▓│►     ◄│▓                           ¶
                 ▓│►  .  ◄│▓   ╔═════════════════════╗  
                 ▓│►     ◄│▓   ║                     ╚╗ 
                 ▓│►  .  ◄│▓  ╔╝                      ║ 
                 ┌┘►     ◄└┐  ║                       ║ 
            ╔═══─┘    .    └─═╝                       ║ 
            ║                                         ║ 
            ║                                 ♣       ║ 
            ║                             --┌───┐--   ║ 
            ║                               │   │    ╔╝ 
            ║                               │   │    ║  
            ║                           ╔══─┘   └─═══╝  
            ╚═══════════════════════════╝               
        ¶                                              ¶

        """;

    /// <summary>
    /// The bottom ¶ row still contains two │ walls, at the same columns that CAVERNTRAINING3_0_1
    /// repeats on every row. Like CAVERNTRAINING2_0_2, it has a ♣ above a ┌───┐ block, here flanked
    /// by ▲▲▲ runs. The left side packs ├┼┤ and ┴┴ junction glyphs.
    /// </summary>
    public string CAVERNTRAINING3_0_0 => """
        
        ¶                                              ¶
         ╔════════════════════════════════════════════╗ 
         ║                                            ║ 
         ║                                            ║ 
         ║                                            ║ 
         ║                                            ║ 
         │                    /╔╗---                  ║ 
         ├┬┐-----------------┌┐╠╣/         ♣          ║ 
         ├┼┤                 ├┤╚╣    ----┌───┐----    ║ 
         ├┼┤                 ├┼┐║▲▲▲    \│   │/    ▲▲▲║ 
         └┼┤                ┌┴┴┘╚══╗     │   │     ╔══╝ 
          └┤               ┌┘      ║     │   │     ║    
           │               │       ║▲▲▲▲▲║   ║▲▲▲▲▲║    
        ¶  │               │       ╚═════╝   ╚═════╝   ¶

        """;

    /// <summary>
    /// Every row, both ¶ rows included, keeps │ at the same two columns, so this grid is a straight
    /// vertical strip between the matching rows of CAVERNTRAINING3_0_0 and CAVERNTRAINING3_0_2.
    /// Only the - runs and the / and \ beside the walls vary. The final \ is a literal character,
    /// not an escape.
    /// </summary>
    public string CAVERNTRAINING3_0_1 => """
        
        ¶  │               │                           ¶
           │----           │                            
           │/              │                            
           │               │                            
           │               │                            
           │               │                            
           │               │                            
           │               │                            
           │               │                            
           │               │                            
           │               │                            
           │               │                            
           │        -------│                            
        ¶  │              \│                           ¶

        """;

    /// <summary>
    /// It keeps the same two │ columns as CAVERNTRAINING3_0_1 on every row, with one full - run
    /// spanning between them. The . marks near the bottom continue on a diagonal into the top rows
    /// of CAVERNTRAINING3_0_3.
    /// </summary>
    public string CAVERNTRAINING3_0_2 => """
        
        ¶  │               │                           ¶
           │               │                            
           │               │                            
           │               │                            
           │               │                            
           │               │                            
           │               │                            
           │               │                            
           │---------------│                            
           │/             \│                            
           │               │                            
           │               │                            
           │           . . │                            
        ¶  │          -----│                           ¶

        """;

    /// <summary>
    /// The left │ column from CAVERNTRAINING3_0_2 turns into ║ and ╔╣/╠╝ glyphs, while the right │
    /// turns into a horizontal wall a few rows down. The bottom ¶ row breaks the left wall with a
    /// lone ─ and ends in ║¶ at the same column as the ║ that opens the right side of
    /// CAVERNTRAINING3_0_4.
    /// </summary>
    public string CAVERNTRAINING3_0_3 => """
        
        ¶  │     . .      \│                           ¶
           │   . .         │                            
           │ . .           └────────═══════════════╗    
           ║..                                     ╚╗   
          ╔╣.....                                   ╚╗  
          ╠╝    .                                    ╚╗ 
          ║┌┐   .                         . .         ║ 
          ║└┤   .                            . .      ║ 
          ╚╗├┬┬┐.                               .     ║ 
           ║└┴┴┘.                                 .   ║ 
           ╠═════-------------------------┌───┬┬┐  .. ║ 
           ║                             \│╔╦╗└┼┤►   .║ 
           ║                              │╚╩╩╗├┤  .. ║ 
        ¶  ─                              └───║└┘ .   ║¶

        """;

    /// <summary>
    /// A column of ► runs down beside the left wall, and # cells appear at scattered positions near
    /// both edges. In the bottom row the left ¶ is replaced by #, so not every template keeps ¶ at
    /// both corners. The literal stores each of these characters exactly as written.
    /// </summary>
    public string CAVERNTRAINING3_0_4 => """
        
        ¶  │►                                 ║┌┐.   ◄║¶
           │►                                 ║├┤ .   ║ 
           │►                                 ║├┤  .  ║ 
           │►                                 ║├┤►  ..║ 
           │►                         ╔════╗  ║├┤ ..  ║ 
           │►                         ║    ║  ║├┤.   ◄║ 
           │►                         ║    ╠╦╦╣├┤.....║#
           │►                         ║    ╠╩╩╝├┤    .║ 
           │►                         ╚════╝   └┘►   .║ 
          #│►                           ▼▼▼     ▼    .║ 
           │►                      .........          ║ 
           │►                      .    ▲▲▲           ║#
         ┌─┘►                      .╔════════-------══╣ 
        #│           .......       .║                 ║¶
        
        """;

    /// <summary>
    /// The top row begins ¶│►, putting the wall at the column used by the #│ in the last row of
    /// CAVERNTRAINING3_0_4. ◄ and ► cells flank ║ walls in several places, a $ sits beside ║ near
    /// the left, and # cells are scattered outside the walls on the right.
    /// </summary>
    public string CAVERNTRAINING3_0_5 => """
        
        ¶│►        ...     ...     .║                 ║¶
         │►      ..      ╔══╗   ....║-----------------║#
         │▲▲  ..        ◄║  ║------╔╣                 ║#
        #└──┐..         ◄║# ║►     ╚╝              ╔══╝ 
            │....       ◄║ #║►          ╔╦╗        ║ # #
        ──┬─┘   . ▲▲▲▲▲▲▲║  ║►          ╚╩╣        ║    
          │►    .╔═══════╝  ║           ▼▼╠════════╝  # 
         ┌┼┬┐   .║         ╔╝            ◄║  #          
         ├┴┴┘   .║        ╔╝            ▲▲║    # #      
         │.     $║        ║             ╔═╝  #      #  #
         │-------╚═════╗  ║             ║ ##  #    #  # 
         │.            ║ #║             ╚═════════════╗ 
         │   ╔═══╗     ║# ║                           ║#
        ¶│.  ║   ║     ╚══╝                           ║#

        """;

    /// <summary>
    /// The left │ column keeps its place from CAVERNTRAINING3_0_5. On the right, the ║ wall turns
    /// into ╝ just below a ▲ run, and only # cells break the open space until a └───┐ corner starts
    /// a new │ wall that reaches the bottom ¶ row. A ╔═╗ and ╠══╣ block joins two walls near the
    /// top left.
    /// </summary>
    public string CAVERNTRAINING3_0_6 => """
        
        ¶│   ║   ║┌────┐                              ║¶
         │.  ║   ║│    │╔═╗        ▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲║#
         │   ║   ╠══════╣ ║       ╔═══════════════════╝ 
        #│.  ╚═══╝│    │║ ║│      ║        #      #     
         │        └─┐  ├───┤      │                     
         │. . . .   │ ┌┘║ ║│      │                     
         ├┬┐--------└─┘ ║ ╚╗      │ #                   
         └┼┤/   .       ║  ║      │                     
          └┤            ║  ║      │                     
           │    .       ╚══╝      │                     
           │                      │                     
           │    .                 └───────────────────┐ 
           │                                          │ 
        ¶  │    .                                     │¶

        """;

    /// <summary>
    /// The upper left packs ╔╦╦╗, ╠╬╬╣ and ╩╩╩╩ junctions. The right wall has a ╔╬╗/╠╬╣/╚╬╝ block
    /// where a - run meets it. The left │ and right ║ columns reach both ¶ rows at the columns used
    /// by CAVERNTRAINING3_0_6 above and CAVERNTRAINING3_0_8 below.
    /// </summary>
    public string CAVERNTRAINING3_0_7 => """
        
        ¶  │╔╦╦╗          . . .                       ║¶
         ┌─┘╠╬╬╣.        . . . .                      ║ 
         │╔╦╬╬╬╣        . . . . .                     ║ 
        ══╬╩╩╩╩╝.        . . . .                      ║ 
         │║┌────------    . . .                       ║ 
         └─┤                                          ║ 
           │                                         ╔╬╗
           │                            -------------╠╬╣
           │                                         ╚╬╝
           │                                       .  ║ 
           │                                          ║ 
           │                                       .  ║ 
           │                                          ║ 
        ¶  │                                       .  ║¶

        """;

    /// <summary>
    /// The right ║ wall steps inward through ╔═╝ and ╚═╗ shapes around a $, then runs down as a
    /// column lined with ◄ cells. In the bottom ¶ row it sits at the column where
    /// CAVERNTRAINING3_0_9 has its right │. Near the middle, ▲▲ and a ┌┐ sit above ╔╦╗, ╬ and ╚╩╝
    /// junctions.
    /// </summary>
    public string CAVERNTRAINING3_0_8 => """
        
        ¶  │                                          ║¶
           │                     ..                 ╔═╝ 
           │                     ....               ║   
           │              . ...........            $╚═╗ 
           │                     .... ----------╔╗┌┬┐ ║ 
           │              .      ..            \╠╣└┼┘╔╝ 
           │                  ▲▲                ╠╬═│═╝  
           │              .  ▲┌┐▲      --------═╩╣┌┼┐   
           │         .     ╔╦╗└┘╔╗               ║└┴┘   
           │--------------═╬╬╬══╬╣              ◄║      
           │         .     ╚╩╝┌┐╚╝              ◄║      
           │        ...       ├┤                ◄║      
           │       .....      └┘                ◄║      
        ¶  │                                     ║     ¶

        """;

    /// <summary>
    /// A ├┤ column fills the left side next to the main │ wall through the middle rows. The right
    /// wall shifts with ┌──┘ and └──┐ steps and becomes ║ at the bottom, at the column where
    /// CAVERNTRAINING3_0_10 starts its right wall.
    /// </summary>
    public string CAVERNTRAINING3_0_9 => """
        
        ¶  │         .                           │     ¶
           │                                  ┌──┘      
           │         .                        │         
           │                                  │         
          ┌┤          ┌──┐                    │         
          ├┤          │  │                    │         
          ├┤---------─┴──┘                    │         
          ├┤   .                              │         
          ├┤  ...                             │         
          ├┤ .....                            │         
          ├┤                                  └──┐      
          ├┤   .                                 │      
          └┤                                     ║      
        ¶  │   .                                 ║     ¶

        """;

    /// <summary>
    /// Highest-numbered CAVERNTRAINING3 member. Its left edge opens with ─────┘, a lone * at column
    /// 0 and ───═╗, the same kind of break as in CAVERNTRAINING2_0_0. The right wall closes with
    /// ╚╦╗, ╠╣ and ╩╝ junctions, and a $ sits just above the bottom wall.
    /// </summary>
    public string CAVERNTRAINING3_0_10 => """
        
        ¶  │                                     ║     ¶
           ├┬┬┐.                .               ╔╝      
           └┼┼┤--------------------------------╔╝       
            ├┼┤/                .            ◄╔╝        
            └┴┴┐►        .             .     ◄║         
               │►       ...     .     ...    ◄╚╗        
               │►      .....         .....     ║        
              ┌┘►        .      .      .       ║        
             ┌┘          .             .       ╚╗       
        ─────┘           .      .      .        ╚╗      
        *                                        ╚╦╗    
        ───═╗     $              ╔═╗              ╠╣    
            ╚════════════════════╝ ╚══════════════╩╝    
        ¶                                              ¶
        
        """;

    /// <summary>
    /// The CAVERNLONG1 suffixes run from 0 to 9 in the first number, with the second always 0. The
    /// left edge opens with ───┘, a * at column 0 and ──────┐. The right edge is open from the
    /// second row below the ¶ row down to the ───┘ row, and CAVERNLONG1_1_0 is open on its left
    /// across the same rows, between ══════╝ and ═══╗. # cells sit outside the walls, including in
    /// the bottom ¶ row.
    /// </summary>
    public string CAVERNLONG1_0_0 => """
        
        ¶  ╔══════════════════════════════════════════╗¶
           ║                                          ╚═
         # ║                                            
           ║                                            
           ║                                            
           ║                                            
           ║                                            
           │                                            
        ───┘                                      . .   
        *                                       /╔══════
        ──────┐                        . . .   //║#   # 
              │                      /╔══════════╝#     
        #  #  ║       ...  $  ...   //║#    #           
        ¶  #  ╚═══════════════════════╝#         #     ¶
        
        """;

    /// <summary>
    /// A ▲ run bounded by ▓ on each side fills part of the bottom ¶ row, and # cells are scattered
    /// through that row and the top one. A ┌───┐ structure with # cells inside stands on the floor,
    /// and short ═ walls close the left edge above and below its open rows.
    /// </summary>
    public string CAVERNLONG1_1_0 => """
        
        ¶     #       ╔══════════════════════════╗  #  ¶
        ══════════════╝                          ╚═╗  # 
                                                   ╚╗   
                                                    ╚═══
                                                        
                                                        
                                                        
                                        ..              
                                     ┌───┐-             
        ═══╗                         │#  │              
           ║                         │# ┌┘              
         # ║           . . .         ║# │      ┌──════╗ 
           ╚═════════════════════════╝  │      │#     ╚═
        ¶     #           #            #▓▲▲▲▲▲▲▓  #    ¶
        
        """;

    /// <summary>
    /// Here the ¶ marker appears only at the right end of the top row, and the bottom row has none.
    /// A rising stack of / characters leads to a │ │ gap in the floor, and a column of .. pairs
    /// runs down the right edge.
    /// </summary>
    public string CAVERNLONG1_2_0 => """
        
        ¶         #    ╔══════════════════════════════╗¶
           #          ╔╝                              ║#
               #     ╔╝                               ║#
        ═════════════╝                                ║ 
                                                      ║ 
                                                      ║ 
                                     ....             ╚═
                                  ┌─────────┐           
                                  │#      # │         ..
                                  │#        │         ..
                     /┌─┐      --┌┘     #   └┐        ..
                    //│ │        │#          │        ..
        ═══╗    .. ///│ │        ║#     #    ║        ..
        #  ╚═════─────┘ └──══════╝   #       ╚══════════
        
        """;

    /// <summary>
    /// The top row begins ¶  ║*║, with the * between two ║ walls, and has no right-hand ¶. On the
    /// floor, / runs rise toward one ┌──┐ block and \ runs fall from another, with ▓▲▲▲▲▲▲▲▲▓
    /// between them. Each \ is one backslash in the string.
    /// </summary>
    public string CAVERNLONG1_3_0 => """
        
        ¶  ║*║  ╔═══════════════════════════════════════
           ║ ║ ╔╝                                       
          #║ ╚═╝                       .                
           ║                             .              
        #  ║                           .                
           ║--                           .              
        ═══╝                           .                
                                         .              
              ..                                        
        ..    ....        . . . .                       
        ....  ......    /┌──────────┐        ┌───┐\     
        ..    ....     //│# #       │        │#  │\\    
              ..      ///│#       # │        │# #│\\\   
        ══════════════───┘     #    ▓▲▲▲▲▲▲▲▲▓   └───═══
        
        """;

    /// <summary>
    /// The first map row is itself the top ¶ row: it begins with ══╗ and # cells and has ¶ only at
    /// the right, while the bottom row has none. Two ▲ runs, each starting at a ▓, cut into the
    /// floor.
    /// </summary>
    public string CAVERNLONG1_4_0 => """
        
        ══╗ #         ╔══════════════════════════════╗ ¶
          ╚╗ #   #   ╔╝                              ╚╗ 
           ╚═════════╝                                ╚═
                                                        
                                                        
                                                        
                                                        
                                             . .        
                                  --┌───────────┐----   
                                    │#   #      │       
                        ..          │#          │       
                      /┌────┐       │#      #   │       
            . . .    //│#  #│       │    #      │       
        ═════════════──┘#   ▓▲▲▲▲▲▲▲▓         # ▓▲▲▲▲▲▲▲
        
        """;

    /// <summary>
    /// No ¶ appears until the end of the last row, whose floor alternates ▲ runs with ▓-edged
    /// blocks. The top row starts with ## before the wall. Tall │# │ pillars rise from the floor
    /// with -- stubs beside them.
    /// </summary>
    public string CAVERNLONG1_5_0 => """
        
        ## ╔════════════════════════════════════════════
          ╔╝                                            
        ══╝                                             
                                                        
                               .       ┌──┐             
                             .         │# │             
                               .     --│# │--           
                             .         │# │             
                               .       │# │             
                            ┌────┐     │  │             
                 .. .       │#   │     │  └─════════════
          --┌────────┐--    │#  #│   --│                
            │#  #    │      │#   │     │  #      #      
        ▲▲▲▲▓#     # ▓▲▲▲▲▲▲▓    ▓▲▲▲▲▲▓               ¶
        
        """;

    /// <summary>
    /// A pair of ║ walls hangs from the top wall. ◄ cells run outside its left wall and ► cells
    /// outside its right, and it closes in ╚═══╝ with a ▼▼▼▼▼ row beneath. A ▼▼▼ run also sits
    /// inside the top wall further right. The bottom row has ¶ at both ends, the top row only at
    /// the right.
    /// </summary>
    public string CAVERNLONG1_6_0 => """
        
        ══════════════════╗   ╔══════════════╗   #     ¶
                          ║   ║           ▼▼▼║          
                         ◄║  #║►             ╚════╗  #  
                         ◄║#  ║►                  ║     
                         ◄║#  ║►                  ╚═════
                         ◄║#  ║►                        
                         ◄║   ║►                        
                         ◄╚═══╝►                        
                          ▼▼▼▼▼                   ┌─════
                                                  │   # 
        ═══╗                                    --│     
         # ║                          /┌───┐      │ #   
           ║          . .    $       //│#  │      │     
        ¶  ╚═════════════════════════──┘#  ▓▲▲▲▲▲▲▓    ¶
        
        """;

    /// <summary>
    /// ¶ markers appear only at the left of the top and bottom rows. A ░░░░░░ run floats in open
    /// space. The floor ends in a long ▲ run opened by ▓, and / characters climb to a ┌─────┐ block
    /// with # cells inside.
    /// </summary>
    public string CAVERNLONG1_7_0 => """
        
        ¶     ┌─────────────────────────────────────────
              │                                         
          #   │                                         
              ║                                         
        ══════╝                                         
                                                        
                                                        
                                                        
        ══════╗                                ░░░░░░   
              ║                                   --┌───
              ║                .                    │###
           #  ║             /┌─────┐                └─══
              ║        . . //│  ## │                    
        ¶     ╚════════════──┘  #  ▓▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲
        
        """;

    /// <summary>
    /// No ¶ marker appears in any row, so the grid is bounded only by a ─ run on top and a ▲ floor
    /// broken by one ▓-edged block. A ░ run floats in open space, and a #####│ row is enclosed
    /// between ─────┐ and ─────┘ at the left edge.
    /// </summary>
    public string CAVERNLONG1_8_0 => """
        
        ────────────────────────────────────────────────
                                                        
                                                        
                                                        
                                                        
                                                        
                                                        
                                              ░░░░░░░░░░
            . .                                         
        ─────┐---                                       
        #####│                   . . .                  
        ─────┘             ┌───────┐-------             
                           │     # │                    
        ▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▓ #     ▓▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲
        
        """;

    /// <summary>
    /// Highest-numbered CAVERNLONG1 member, with ¶ only at the right of the top and bottom rows.
    /// Two ░ runs sit in open space, and the floor is one long ▲ run ended by ▓. A * stands alone
    /// at the right edge below a ╚══ corner, like the * breaks on the left edges of
    /// CAVERNTRAINING2_0_0 and CAVERNLONG1_0_0.
    /// </summary>
    public string CAVERNLONG1_9_0 => """
        
        ════════════════════════════════════════════╗  ¶
                                                    ║#  
                                                    ║#  
                                                    ║# #
                                                    ║   
                                                    ╚╗  
                                                     ║  
        ░░░░░░░░░░                                   ╚══
                                                       *
                 ░░░░░░░░░░░░░░░░░░░░░░░░░░░░       /╔══
                                                   //║# 
                                           ┌─┐    ///║# 
                                           │ └────═══╝ #
        ▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▓  #    #   ¶
        
        """;

    /// <summary>
    /// The CAVERNMAIN1 members are declared grouped by their second suffix; declaration order has
    /// no effect on the properties. The bottom ¶ row carries │▒│ at the columns where the top row
    /// of CAVERNMAIN1_0_1 has the same glyphs. The grid also holds ☺, ☼ and S cells and a ▓▓▓
    /// column.
    /// </summary>
    public string CAVERNMAIN1_0_0 => """
        
        ¶            ┌───══╗                           ¶
                     │     ╚══════════─┐     ┌─────┐    
               ┌─────┘         SSS     │    ┌┘▒▒▒▒▒└┐   
               │         S             └────┘▒▒▒   ▒└┐  
            ┌──┘         │..       ▒▒▒▒▒▒▒▒▒▒▒▒  ☼  ▒│  
            │☺      SS   └────────┬─────────┐▒▒▒   ▒▒│  
            └─═╗                 S│         └┐▒▒▒▒▒▒┌┘  
               ║.       ┌──┐      ║          └─┐▒▒▒┌┘   
               ║....   S│  │      ║            │▓▓▓│    
               ╚═══════─┘  │▒▒▒╔══╝            ║▓▓▓║    
                           │▒▒▒║            ╔══╝▓▓▓╚══╗ 
                           └─┐▒│            ║.........║ 
                             │▒│            ║.........║ 
        ¶                    │▒│            ╚═════════╝¶
        
        """;

    /// <summary>
    /// The top ¶ row holds │≡│ where other grids place │▒│. The bottom ¶ row has two │▒│ columns at
    /// the positions repeated by the top row of CAVERNMAIN1_1_1. A stepped ┌┘ and └┐ funnel of .
    /// cells narrows into the right-hand │▒│ column.
    /// </summary>
    public string CAVERNMAIN1_1_0 => """
        
        ¶      │≡│                                     ¶
            ┌──┘▒└─┐          ┌────┐     ┌────────────┐ 
            │  ▒▒▒ │          │....│     │............│ 
            ║      ║      ┌───┘   ┌┘     │............│ 
          ╔═╝   ↔  ╚══╗   │  S    │      └┐. . . . . ┌┘ 
          ║           ╚══─┘▒▒▒▒▒▒▒└─═╗    └┐. . . . ┌┘  
          ║      S     ▒▒▒▒▒▒▒▒▒▒▒▒▒▒║     └─┐     ┌┘   
          ║           ╔════════════╗▒║       └┐   ┌┘    
          ║   SS      ║            ║▒║        └┐ ┌┘     
          ║    ╔══════╝            ║▒║         │ │      
          ║   ╔╝                   ║▒║         │ │      
          ║  ╔╝                    │▒│         │▒│      
          ║☺╔╝                     │▒│         │▒│      
        ¶ ╚═╝                      │▒│         │▒│     ¶
        
        """;

    /// <summary>
    /// The ────┘, * and ────┐ break sits well inside the grid rather than at column 0 as in
    /// CAVERNTRAINING2_0_0, so open space lies to the left of the *. The │ │ pair at the bottom
    /// reaches the ¶ row. The area inside mixes ▒ cells, S cells and a ↔.
    /// </summary>
    public string CAVERNMAIN1_2_0 => """
        
        ¶                                              ¶
                             ╔═════════════════─┐       
                             ║     . .. .       │       
                             │    ▒▒   ▒ ▒▒ S   │       
                         ────┘       ▒          │       
                         *       S    ▒ ▒▒      │       
                         ────┐       ▒ ▒ ▒      │       
                             │      ▒▒▒↔ ▒   S  ║       
                             ║  ▒ ▒            .║       
                             ║        S S     ..║       
                             │    ┌─════════════╝       
                             └─┐ ┌┘                     
                               │ │                      
        ¶                      │ │                     ¶
        
        """;

    /// <summary>
    /// The │▒│ in its top ¶ row continues the column that leaves CAVERNMAIN1_0_0, and another │▒│
    /// leaves through the bottom ¶ row at the same columns. ↕ and ↔ cells are scattered among S and
    /// ▒ cells, and a $ sits in the upper right.
    /// </summary>
    public string CAVERNMAIN1_0_1 => """
        
        ¶                    │▒│ ┌─┐  ┌─┐              ¶
                    ╔══════──┘▒└─┘ │  │.│               
                    ║    ↔     SSS └──┘.│    ┌──┐       
          ╔══╗      ║..  S              │   ┌┘  │       
          ║..╚══════╝↔            ┌───┐ └───┘  $│       
          ║........S      ↕       │   │↕    ....│       
          ║.......              ↔S│   │ ┌───────┘       
          ╚════╗▒    ↕       ↕    └───┘ │               
               ║▒▒         S            │               
               ║▒▒   S    S SS▒▒▒┌────┐.│               
               ║▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒│    │.│               
               ╚════════════─┐▒┌─┘    └─┘               
                             │▒│                        
        ¶                    │▒│                       ¶
        
        """;

    /// <summary>
    /// Both │▒│ columns in the top ¶ row continue those leaving CAVERNMAIN1_1_0. The right one
    /// opens into ┌────┘ └─┐, while the left becomes ║▒│ and then ║ ║. The right edge is open
    /// between ▒└─── and ╔═───── across a row of ▒ cells, and a ☺ sits in a └────┘ pocket that
    /// closes the bottom.
    /// </summary>
    public string CAVERNMAIN1_1_1 => """
        
        ¶                          │▒│         │▒│     ¶
                                   │▒│         │▒│      
                                   ║▒│    ┌────┘ └─┐    
                                   ║ ║    │        │    
                              ╔════╝ ╚═══─┘        │    
                              ║       ↔  S   ↕     └┐   
                              ║  S                  │   
                              ║                    ▒└───
                              ║                   ▒▒▒▒▒▒
                              ╚═══╗ S     S      ╔═─────
                                  ║              ║      
                                  ╚═─┐    ┌──════╝      
                                     │ ☺  │             
        ¶                            └────┘            ¶
        
        """;
}
