/*
 * Supplies fixed text-art templates as read-only string properties, grouped into families that
 * come in size steps named SML, MID and BIG, with a PROFILE step for many families. Each getter
 * returns a $$ raw string literal with no {{ }} hole, so the interpolation prefix has no effect
 * and the text comes back exactly as written. The getters share no state, call nothing and take no
 * arguments, so they can be read in any order and as often as needed. Height grows with the size
 * step: three rows for SML, four for MID, five for BIG and eleven for PROFILE, and PROFILE rows
 * are about twenty columns wide.
 */
namespace StepBack.Glyphs;

public partial class GlyphTemplates 
{
    /// <summary>
    /// Raw literal rules decide the exact text. The indentation in front of the closing quotes is
    /// stripped from every row, and trailing spaces are kept. Here the trailing spaces pad each row
    /// to twenty columns, so trimming them would break the alignment of the right edge.
    /// </summary>
    public string SHARD_PROFILE { get { 
        // The empty line after the opening quotes is part of the content, but the last line break
        // before the closing quotes is not. The returned text therefore starts with a line break
        // and ends with one after the bottom row. Splitting "\nA\nB\n" on line breaks gives "",
        // "A", "B", "", so callers get an empty first entry and an empty last entry.
        return $$"""

            ¶  ■■■■■■■■■■■■■   ¶
              █■■▓▓▓▓▓▓▓▓▓■■█   
              █▒▒■■▓▓▓▓▓■■▒▒█   
              █▓▒▒▒■▓▓▓■▒▒▒▓█   
               █▒▒▒▒■▓■▒▒▒▒█    
                █▒▒▒▒■▒▒▒▒█     
                 █▒▒▒■▒▒▒█      
                  █▓▓■▓▓█       
                   █▓■▓█        
                    █■█         
            ¶        █         ¶

            """; } }

    /// <summary>
    /// Smallest solid-shard step: three rows of five columns, with the ¶ glyph in the outer corners
    /// of the top and bottom rows. The middle row is padded with a space on each side to keep the
    /// width.
    /// </summary>
    public string SOLIDSHARD_SML { get { 
        return $$"""

            ¶¥ ₧¶
             █■█ 
            ¶░█░¶

            """; } }

    /// <summary>
    /// MID step: four rows of seven columns. It keeps the corner glyphs of the SML step and pads
    /// the inner rows with a space at each end.
    /// </summary>
    public string SOLIDSHARD_MID { get { 
        return $$"""

            ¶¥ö  ₧¶
             ▓▒_■▓ 
             █▒▓▒█ 
            ¶ █░█ ¶

            """; } }

    /// <summary>
    /// BIG step: five rows of nine columns, with the same framing as MID widened by two columns and
    /// one row.
    /// </summary>
    public string SOLIDSHARD_BIG { get { 
        return $$"""

            ¶¥    ■₧¶
             █¥ö_■₧█ 
             ▓▒▓■▓▒▓ 
             █▒▒░▒▒█ 
            ¶ █░░░█ ¶

            """; } }

    /// <summary>
    /// The outline fills eleven rows. The columns it leaves empty are padded with spaces so that
    /// every row still reaches twenty characters.
    /// </summary>
    public string SOLIDSHARD_PROFILE { get { 
        return $$"""

            ¶ ¥             ₧  ¶
              █■■      ■  ■■█   
              █▓▓▌      ■■▓░█   
              █▓▒▓▌  ■ ■■▓▒░█   
              █▒▒▒▓▌  ■■▓▒▒░█   
              █▒▒▓▒▓▌■■▓▒▓▒░█   
              █▓▒▒▒▒▓▓▓▒▒▒░░█   
              ¢¢▌▒▓▒▒▒▒▒▒░░░█   
               ¢▐▒▒▒▒▓▒░░░░█ù   
                ¢█░░░░░░░░█ù    
            ¶    █▄▄▄▄▄▄▄▄█    ¶

            """; } }

    /// <summary>
    /// The hard-piece steps use no corner glyphs. The SML step fills all five columns of each of
    /// its three rows directly with art.
    /// </summary>
    public string HARDPIECE_SML { get { 
        return $$"""

            ▐▓±▓▌
            ░▒▀▒░
            ▒æ Æ▒

            """; } } 

    /// <summary>
    /// Four rows of seven columns. The bottom row leaves its three middle cells as spaces, which
    /// still count toward the width.
    /// </summary>
    public string HARDPIECE_MID { get { 
        return $$"""

            ▐▓░▒░▓▌
            ▌░▒±▒░▐
            ░▒▌~▐▒░
            ▒▌   ▐▒

            """; } } 

    public string HARDPIECE_BIG { get { 
        return $$"""

            ▐▓▒░▒░▒▓▌
            ▌░░▒±▒░░▐
            ▌░░▒▀▒░░▐
            ▌▒▌   ▐▒▐
            ▒▌     ▐▒

            """; } } 

    /// <summary>
    /// The first and last rows carry ¶ corner glyphs like the shard profile, while the inner rows
    /// start with a space so the art lines up under them.
    /// </summary>
    public string HARDPIECE_PROFILE { get { 
        return $$"""

            ¶  ■■■■■■■■■■■■■   ¶
             ÿ▌▓▓▓▓░░█░░▓▓▓▓▐ö  
             ▐▓█░▒░▒░■░▒░▒░█▓▌  
             ▐▓░▒░▒░■±■░▒░▒░▓▌  
             ▐░▒▒█░▒▒■▒▒░█▒▒░▌  
             ▐░▒▒░▒▒░█░▒▒░▒▒░▌  
             ▐░█░▒▒▓▓▀▓▓▒▒░█░▌  
             ▐░░░▒▓█æ Æ█▓▒░░░▌  
             ▐░▒▒█▓æ   Æ▓█▒▒░▌  
             ▐░▒▓æ       Æ▓▒░▌  
            ¶▐░æ           Æ░▌ ¶

            """; } } 

    /// <summary>
    /// Gem steps frame a shaded centre with full blocks. The frame grows from 5×3 (SML) to 7×4
    /// (MID) to 9×5 (BIG), with the ¶ glyph at the outer corners of the top and bottom rows.
    /// </summary>
    public string GEM_SML { get { 
        return $$"""

            ¶███¶
            █░▓░█
            ¶███¶

            """; } } 

    public string GEM_MID { get { 
        return $$"""

            ¶█████¶
            █░▒▓▒░█
            █░▒▓▒░█
            ¶█████¶

            """; } } 

    public string GEM_BIG { get { 
        return $$"""

            ¶███████¶
            █▓░▒▒▒░▓█
            █░▓▓█▓▓░█
            █▓░▒▒▒░▓█
            ¶███████¶

            """; } } 

    /// <summary>
    /// The full-block border runs round all four sides. Each row is 1 border cell plus 18 inner
    /// cells plus 1 border cell, which makes 20 columns.
    /// </summary>
    public string GEM_PROFILE { get { 
        return $$"""

            ¶██████████████████¶
            █▓▒░▒░▒░▒░▒░▒░▒░▒░▓█
            █▒█░░░▓░▓░▓░▓░▓░░█▒█
            █░▓█▓░████████░▓█▓░█
            █▒░░██▒▒█▓▓█▒▒██▓░▒█
            █░░▓█▒▒█▓▐▌▓█▒▒█░░░█
            █▒░░██▒▒█▓▓█▒▒██▓░▒█
            █░▓█▓░████████▓░█░░█
            █▒█░░▓░▓░▓░▓░▓░░░█▒█
            █▓░▒░▒░▒░▒░▒░▒░▒░▒▓█
            ¶██████████████████¶

            """; } }

    /// <summary>
    /// Hard-gem steps use half-block edges instead of ¶ corners. SML fills three rows of five
    /// columns.
    /// </summary>
    public string HARDGEM_SML { get { 
        return $$"""

            ▐■■■▌
            ▌░▒░▐
            ▐■■■▌

            """; } } 

    public string HARDGEM_MID { get { 
        return $$"""

            ▐■■■■■▌
            ▌▒░▒░▒▐
            ▌░▒░▒░▐
            ▐■■■■■▌

            """; } } 

    /// <summary>
    /// Only four rows carry art, and the fifth holds spaces between two corner glyphs. This keeps
    /// the same five-row height as the other BIG steps.
    /// </summary>
    public string HARDGEM_BIG { get { 
        return $$"""

            ÿ▌■■■■■▐ö
            ▐▒░▒▓▒░▒▌
            ▐░▒▓░▓▒░▌
            Æ▌■■■■■▐æ
            ¶       ¶

            """; } } 

    /// <summary>
    /// The last row is blank apart from its corner glyphs, so the art keeps the eleven-row height
    /// shared by the other profiles.
    /// </summary>
    public string HARDGEM_PROFILE { get { 
        return $$"""

            ¶ ÿ■▄■■▄■■▄■■▄■■▄ö ¶
            ÿ■▌█░░░░░░░░░░░░█▐■ö
            ▐▐█▒■▒▓█▄▄▄▄█▒▓■▒█▌▌
            ▌▌░▒▓▓░▐░▓▓░▌░▒▓▒░▐▐
            █▌░░▓▒█▐▓▒▒▓▌█▒░▒░▐█
            ▌▌░▒▒▓▓▐░▓▓░▌▒░░▒░▐▐
            ▐▌░▒▒▒▓█▀▀▀▀█░▓▒▒░▐▌
            ▐▐█▒■░▒░▒▒▒▒░▒▒■▒█▌▌
            Æε▌█░░░░░░░░░░░░█▐■æ
              ■▀■■▀▀■■■■▀▀■■▀■  
            ¶                  ¶

            """; } }

    /// <summary>
    /// Backslashes are plain characters inside a raw string literal. The bevelled corners written
    /// with / and \ therefore need no escaping.
    /// </summary>
    public string SOLIDGEM_SML { get { 
        return $$"""

            ¶/▀\¶
             ▌▓▐ 
            ¶\▄/¶

            """; } } 

    /// <summary>
    /// Four rows of seven columns. The middle rows are indented by two spaces so the narrow body
    /// sits under the centre of the corner row.
    /// </summary>
    public string SOLIDGEM_MID { get { 
        return $$"""

            ¶ /▀\ ¶
              ▌▓▐  
              ▌▒▐  
            ¶ \▄/ ¶

            """; } } 

    public string SOLIDGEM_BIG { get { 
        return $$"""

            ¶  /▀\  ¶
              ▐▒░▒▌  
              ▌░▓░▐  
              ▐▒▒▒▌  
            ¶  \▄/  ¶

            """; } } 

    /// <summary>
    /// The slash corners and │ walls are literal text. The top and bottom rows are padded out to
    /// twenty columns by the spaces between their ¶ corners.
    /// </summary>
    public string SOLIDGEM_PROFILE { get { 
        return $$"""

            ¶      _▄▄▄▄_      ¶
                 _₧░▒■■▒░¥_     
                ₧■/──────\■¥    
               ▐░▒│░▓░▓░■│░░▌   
               ▐■░│▓▓■▓▓▓│▒■▌   
               ■▒▒│░▓▓■▓░│▒░■   
               ▐░▒│■░▓▓▓▓│▒░▌   
                ¢■\──────/■ù    
                 ~¢░▒■■▒░ù~     
                   ¢░▒▒░ù       
            ¶       ▀▀▀▀       ¶

            """; } }

    /// <summary>
    /// Star-piece steps have no ¶ corners. The arrow-like glyphs sit directly in the first and last
    /// columns of the top and bottom rows.
    /// </summary>
    public string STARPIECE_SML { get { 
        return $$"""

            ►_▲_◄
            ▐▒█▒▌
            ►~▼~◄

            """; } } 

    public string STARPIECE_MID { get { 
        return $$"""

            ►__▲__◄
            ¢▓▒█▒▓ù
            ₧▓▒█▒▓¥
            ►~~▼~~◄

            """; } } 

    /// <summary>
    /// Five rows of nine columns. The third row starts with a space in place of the edge glyph the
    /// other inner rows use.
    /// </summary>
    public string STARPIECE_BIG { get { 
        return $$"""

            ►___▲___◄
            ¢▓▒▒█▒▒▓ù
             ░▒▒█▒▒░▐
            ₧▓▒▒█▒▒▓¥
            ►~~~▼~~~◄

            """; } } 

    /// <summary>
    /// No ¶ corners are used in this profile. The first row, for example, is two glyphs, six
    /// spaces, four glyphs, six spaces and two glyphs, which makes twenty columns.
    /// </summary>
    public string STARPIECE_PROFILE { get { 
        return $$"""

            ₧¥      ₧██¥      ₧¥
            ¢█¥    ₧▒░░▒¥    ₧█ù
             ▌▓¥¥¥₧▓░▒▒░▓¥₧₧₧▓▐ 
             ▐░█░▒░▓█░░█▒░▒░█░▌ 
              ▌░▓░░▒▒█▓▒▒░░▓░▐  
              ▌▒░▓▒▒░▓█░▒▒▓░▒▐  
              ▌█▓▒█▓█▓░█▓█▒▓█▐  
             ▐░▓ùùù¢░░▓░ù¢¢¢▓░▌ 
             ▌▓ù    ¢▓░ù    ¢▓▐ 
            ₧█ù      ¢ù      ¢█¥
            ¢ù                ¢ù

            """; } }

    /// <summary>
    /// Packet steps draw a diamond column with glyphs around it, using leading spaces to centre the
    /// narrower top and bottom rows.
    /// </summary>
    public string PACKET_SML { get { 
        return $$"""

             ₧♦¥ 
            ₧Å♦Å¥
             ¢♦ù

            """; } } 

    public string PACKET_MID { get { 
        return $$"""

            ¶ ₧♦¥ ¶
             ₧Å♦Å¥ 
             ¢Å♦Åù 
            ¶ ¢♦ù ¶

            """; } } 

    public string PACKET_BIG { get { 
        return $$"""

            ¶ ₧₧♦¥¥ ¶
             ₧ÅÅ♦ÅÅ¥ 
             ¢ÅÅ♦ÅÅù 
              ¢¢♦ùù  
            ¶       ¶

            """; } } 

    /// <summary>
    /// The ♦ glyphs trace a line inside the outline. Leading spaces position each row, so changing
    /// one row's indentation shifts only that row.
    /// </summary>
    public string PACKET_PROFILE { get { 
        return $$"""

            ¶       ▄▄█▀██     ¶
                   ▄█▀▄█  █▄    
                  ▄█ ▄▀  ♦ ▀█   
                 ▄▀ ▄▀  ♦   ▀█  
                █▀ █▀  ♦♦    ▀█ 
               ██ █▀    ♦    ▄█ 
                █▄ █   ♦    █▀  
                 █▄█▄   ♦ ▄█▀   
                  █▄█    █▀     
                   █▄█ █▀       
            ¶       ███▀       ¶

            """; } }

    /// <summary>
    /// Signpost steps are built from box-drawing characters. The ╦ in the bottom frame row is where
    /// the post joins in the larger steps.
    /// </summary>
    public string SIGNPOST_SML { get { 
        return $$"""

            ┌───┐
            │░░░│
            └─╦─┘

            """; } }

    /// <summary>
    /// MID adds a fourth row whose ║ sits under the ╦ of the frame, with ¶ corners on either side.
    /// </summary>
    public string SIGNPOST_MID { get { 
        return $$"""

            ┌─────┐
            │ ░░░ │
            └─═╦═─┘
            ¶  ║  ¶

            """; } }

    public string SIGNPOST_BIG { get { 
        return $$"""

            ┌───────┐
            │ ░░░░░ │
            │  ░░░  │
            └──═╦═──┘
            ¶   ║   ¶

            """; } }

    /// <summary>
    /// The ╦╦ joint in the frame row continues down as ╠╣ and ends in ╚╝. This keeps the post two
    /// columns wide and in the same columns on every row.
    /// </summary>
    public string SIGNPOST_PROFILE { get { 
        return $$"""

            ¶                  ¶
             ┌────────────────┐ 
             │                │ 
             │ ░░░░░░░░░░░░░░ │ 
             │                │ 
             │ ░░░░░░░░░░░░░░ │ 
             │                │ 
             └──═════╦╦═════──┘ 
                     ╠╣         
                     ╠╣         
            ¶        ╚╝        ¶

            """; } }

    /// <summary>
    /// Entrance steps use a double-line top and a single-line base row. The interior widens from
    /// three cells to five to seven with the size step.
    /// </summary>
    public string ENTRANCE_SML { get { 
        return $$"""

            ╔═══╗
            ║░░░║
            │▒▒▒│

            """; } }

    public string ENTRANCE_MID { get { 
        return $$"""

            ╔═════╗
            ║     ║
            ║░░░░░║
            │▒▒▒▒▒│

            """; } }

    /// <summary>
    /// Only four rows carry art, and the fifth holds just the ¶ corners. This keeps the BIG height
    /// at five rows.
    /// </summary>
    public string ENTRANCE_BIG { get { 
        return $$"""

            ╔═══════╗
            ║       ║
            ║░░░░░░░║
            │▒▒▒▒▒▒▒│
            ¶       ¶

            """; } }

    /// <summary>
    /// Only the lower rows carry art. The first row holds just the corner glyphs and the next three
    /// are spaces, so the shape sits in the lower right of the eleven-row frame.
    /// </summary>
    public string ENTRANCE_PROFILE { get { 
        return $$"""

            ¶                  ¶
                                
                                
                                
                              ▒▒
                            ▒▒▒▒
                          ▒▒▒▒▒▒
                        ▒▒▒▒▒▒▒▒
                      ░░░░░░░░░░
                    ░░░░░░░░░░░░
            ¶     ░░░░░░░░░░░░░░

            """; } } 

    /// <summary>
    /// Path steps are solid ░ grids of 5×3, 7×4 and 9×5, which is 15, 28 and 45 cells.
    /// </summary>
    public string PATH_SML { get { 
        return $$"""

            ░░░░░
            ░░░░░
            ░░░░░

            """; } } 

    public string PATH_MID { get { 
        return $$"""

            ░░░░░░░
            ░░░░░░░
            ░░░░░░░
            ░░░░░░░

            """; } } 

    public string PATH_BIG { get { 
        return $$"""

            ░░░░░░░░░
            ░░░░░░░░░
            ░░░░░░░░░
            ░░░░░░░░░
            ░░░░░░░░░

            """; } } 

    /// <summary>
    /// The shaded band is placed by leading spaces in each row. It starts narrow in the upper right
    /// and widens toward the lower left.
    /// </summary>
    public string PATH_PROFILE { get { 
        return $$"""

            ¶                  ¶
                                
                              ▒░
                           ▒░░░░
                        ▒░░░░░▓░
                     ▒░░░░░░░░░░
                  ▒░░░░░░░░░░░░░
                ▒░░░░░░░░░░░░░░░
              ▒░░░░░░░░░░░░░    
             ▒░░░░░░░▓░░        
            ▒░░░░░░░░░         ¶

            """; } } 

    /// <summary>
    /// The * and . characters are literal. In a $$ raw string only a {{ pair starts interpolation,
    /// so none of this art needs escaping.
    /// </summary>
    public string PORTAL_SML { get { 
        return $$"""

            *░.▒*
            . *. 
             .▒░*

            """; } }

    public string PORTAL_MID { get { 
        return $$"""

            *▒*▒.▒*
            ▒ .▒* .
             *▒ .▒ 
            ▒.▒*░*▒

            """; } }

    /// <summary>
    /// Five rows of nine columns with no blank cells. Every position is one of the four characters
    /// used in this family.
    /// </summary>
    public string PORTAL_BIG { get { 
        return $$"""

            ▒*░▒.▒░*▒
            ▒▒.▒▒▒.▒▒
            ▒*▒▒░.▒░*
            *▒.▒*▒.▒▒
            ▒.▒▒░▒*▒░

            """; } }

    /// <summary>
    /// A double-line frame encloses a scattered fill. The top row keeps only the ¶ corners, and the
    /// last row has the ¶ glyph outside the frame's left wall.
    /// </summary>
    public string PORTAL_PROFILE { get { 
        return $$"""

            ¶                  ¶
              ╔══════════════╗  
              ║ ░ ░*▒ ░░▒*▒ ▒║  
              ║░  ░░▒  ▒▒ ░▒▒║  
              ║ ▒ *▒ ▒▒ ░░ * ║  
              ║* ▒ ▒ ▒ *▒▒ ▒ ║  
              ║▒ ░ ▒*░ ░▒ ▒ ░║  
              ║  ▒▒  ░ ▒ ▒*  ║  
              ║░▒ ▒ ▒▒ * ░▒▒░║  
              ║* ▒ *▒  ░ ▒ * ║  
            ¶ ║ ▒░▒ ▒▒ ▒*░  ░║ ¶

            """; } }

    /// <summary>
    /// Door steps draw a double-line frame split down the middle by ║. The split runs through the
    /// centre column of each width.
    /// </summary>
    public string DOOR_SML { get { 
        return $$"""

            ╔═╦═╗
            ║ ║ ║
            ╚═╩═╝

            """; } }

    /// <summary>
    /// The MID door fills its interior with the ¶ glyph instead of the spaces used by the SML and
    /// BIG doors. Its corner glyphs also face outward.
    /// </summary>
    public string DOOR_MID { get { 
        return $$"""

            ╗¶¶¶¶¶╔
            ║¶¶¶¶¶║
            ║¶¶¶¶¶║
            ╝¶¶¶¶¶╚

            """; } }

    public string DOOR_BIG { get { 
        return $$"""

            ╔═══╦═══╗
            ║   ║   ║
            ║  ▀║▀  ║
            ║   ║   ║
            ╚═══╩═══╝

            """; } }

    /// <summary>
    /// This profile has no ¶ corners. The double-line frame takes the full twenty columns and
    /// eleven rows, and the ║ split runs down a fixed column.
    /// </summary>
    public string DOOR_PROFILE { get { 
        return $$"""

            ╔════════╦═════════╗
            ║        ║         ║
            ║ ────── ║ ─────── ║
            ║        ║         ║
            ║      ┌┐║┌┐       ║
            ║      └┘║└┘       ║
            ║        ║         ║
            ║        ║         ║
            ║        ║         ║
            ║        ║         ║
            ╚════════╩═════════╝

            """; } }

    /// <summary>
    /// Locked-door steps reuse the door frame and put a ♪ glyph in the centre cell, which the plain
    /// door steps do not have.
    /// </summary>
    public string LOCKEDDOOR_SML { get { 
        return $$"""

            ┌─┬─┐
            │ ♪ │
            └─┴─┘

            """; } }

    public string LOCKEDDOOR_MID { get { 
        return $$"""

            ╔══╦══╗
            ║ \ / ║
            ║ /♪\ ║
            ╚══╩══╝

            """; } }

    public string LOCKEDDOOR_BIG { get { 
        return $$"""

            ╔═══╦═══╗
            ║  \║/  ║
            ║   ♪   ║
            ║  /║\  ║
            ╚═══╩═══╝

            """; } }

    /// <summary>
    /// The block shape in the middle of this profile stands where the door profile has the two
    /// small ┌┐ and └┘ boxes. The outer frame is the same.
    /// </summary>
    public string LOCKEDDOOR_PROFILE { get { 
        return $$"""

            ╔════════╦═════════╗
            ║─────── ║ ────────║
            ║        ║         ║
            ║       ███        ║
            ║      █████       ║
            ║       ▀█▀        ║
            ║       ███        ║
            ║      █████       ║
            ║        ║         ║
            ║─────── ║ ────────║
            ╚════════╩═════════╝

            """; } }

    /// <summary>
    /// The SML step leaves gaps in the middle of the top and bottom frame rows. The letter M is
    /// centred in the middle row.
    /// </summary>
    public string MEMPHIS_SML { get { 
        return $$"""

            ╔═ ═╗
              M  
            ╚═ ═╝

            """; } }

    /// <summary>
    /// This returns the same text as STELLAR_MID, so the two cannot be told apart at this size.
    /// Their SML and BIG steps differ only by the centre letter.
    /// </summary>
    public string MEMPHIS_MID { get { 
        return $$"""

            ╔═════╗
            ║▒▓▓▓▒║
            ║▒▓▓▓▒║
            ╚═════╝

            """; } }

    public string MEMPHIS_BIG { get { 
        return $$"""

            ╔══   ══╗
            ║░░░▒░░░║
             ▒  M  ▒ 
            ║░░░▒░░░║
            ╚══   ══╝

            """; } }

    /// <summary>
    /// The logic-component profiles share one twenty-column, eleven-row box: a two-line caption,
    /// then seven blank rows. Only the bracketed name changes, and the caption rows are padded with
    /// spaces so the right border stays in the last column.
    /// </summary>
    public string MEMPHIS_PROFILE { get { 
        return $$"""

            ╔══════════════════╗
            ║ Logic Component  ║
            ║    [MEMPHIS]     ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ╚══════════════════╝

            """; } }

    /// <summary>
    /// Same frame as MEMPHIS_SML, with S as the centre letter instead of M.
    /// </summary>
    public string STELLAR_SML { get { 
        return $$"""

            ╔═ ═╗
              S  
            ╚═ ═╝

            """; } }

    public string STELLAR_MID { get { 
        return $$"""

            ╔═════╗
            ║▒▓▓▓▒║
            ║▒▓▓▓▒║
            ╚═════╝

            """; } }

    public string STELLAR_BIG { get { 
        return $$"""

            ╔══   ══╗
            ║░░░▒░░░║
             ▒  S  ▒ 
            ║░░░▒░░░║
            ╚══   ══╝

            """; } }

    public string STELLAR_PROFILE { get { 
        return $$"""

            ╔══════════════════╗
            ║ Logic Component  ║
            ║    [STELLAR]     ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ╚══════════════════╝

            """; } }

    /// <summary>
    /// The four angle families use identical frames and differ only in the arrow glyph: ◄ here, ►
    /// for right, ▲ for up and ▼ for down. The BIG step repeats the arrow three times.
    /// </summary>
    public string ANGLELEFT_SML { get { 
        return $$"""

            ╔═ ═╗
              ◄  
            ╚═ ═╝
            
            """; } }

    public string ANGLELEFT_MID { get { 
        return $$"""

            ╔═════╗
            ║░ ◄ ░║
            ║░ ◄ ░║
            ╚═════╝

            """; } }

    public string ANGLELEFT_BIG { get { 
        return $$"""

            ╔══   ══╗
            ║░░░░░░░║
             ░ ◄◄◄ ░ 
            ║░░░░░░░║
            ╚══   ══╝

            """; } }

    /// <summary>
    /// Caption text with a space, such as ANGLE LEFT, must still leave the row at twenty columns.
    /// The padding after the closing bracket is shortened to match.
    /// </summary>
    public string ANGLELEFT_PROFILE { get { 
        return $$"""

            ╔══════════════════╗
            ║ Logic Component  ║
            ║  [ANGLE LEFT]    ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ╚══════════════════╝

            """; } }

    /// <summary>
    /// Right-facing counterpart of ANGLELEFT_SML, with the same frame and ► in the centre.
    /// </summary>
    public string ANGLERIGHT_SML { get { 
        return $$"""

            ╔═ ═╗
              ►  
            ╚═ ═╝
            
            """; } }

    public string ANGLERIGHT_MID { get { 
        return $$"""

            ╔═════╗
            ║░ ► ░║
            ║░ ► ░║
            ╚═════╝

            """; } }

    public string ANGLERIGHT_BIG { get { 
        return $$"""

            ╔══   ══╗
            ║░░░░░░░║
             ░ ►►► ░ 
            ║░░░░░░░║
            ╚══   ══╝

            """; } }

    public string ANGLERIGHT_PROFILE { get { 
        return $$"""

            ╔══════════════════╗
            ║ Logic Component  ║
            ║  [ANGLE RIGHT]   ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ╚══════════════════╝

            """; } }

    /// <summary>
    /// Up-facing counterpart, using ▲ in the centre cell.
    /// </summary>
    public string ANGLEUP_SML { get { 
        return $$"""

            ╔═ ═╗
              ▲  
            ╚═ ═╝
            
            """; } }

    public string ANGLEUP_MID { get { 
        return $$"""

            ╔═════╗
            ║░ ▲ ░║
            ║░ ▲ ░║
            ╚═════╝

            """; } }

    public string ANGLEUP_BIG { get { 
        return $$"""

            ╔══   ══╗
            ║░░░░░░░║
             ░ ▲▲▲ ░ 
            ║░░░░░░░║
            ╚══   ══╝

            """; } }

    public string ANGLEUP_PROFILE { get { 
        return $$"""

            ╔══════════════════╗
            ║ Logic Component  ║
            ║    [ANGLE UP]    ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ╚══════════════════╝

            """; } }

    /// <summary>
    /// Down-facing counterpart, using ▼ in the centre cell.
    /// </summary>
    public string ANGLEDOWN_SML { get { 
        return $$"""

            ╔═ ═╗
              ▼  
            ╚═ ═╝
            
            """; } }
    public string ANGLEDOWN_MID { get { 
        return $$"""

            ╔═════╗
            ║░ ▼ ░║
            ║░ ▼ ░║
            ╚═════╝

            """; } }

    public string ANGLEDOWN_BIG { get { 
        return $$"""

            ╔══   ══╗
            ║░░░░░░░║
             ░ ▼▼▼ ░ 
            ║░░░░░░░║
            ╚══   ══╝

            """; } }

    public string ANGLEDOWN_PROFILE { get { 
        return $$"""

            ╔══════════════════╗
            ║ Logic Component  ║
            ║  [ANGLE DOWN]    ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ╚══════════════════╝

            """; } }

    /// <summary>
    /// Pulse steps shade toward the centre. SML has open corner brackets and a three-cell core in
    /// the middle row.
    /// </summary>
    public string PULSE_SML { get { 
        return $$"""

            ╔   ╗
             ▒▓▒ 
            ╚   ╝

            """; } }

    public string PULSE_MID { get { 
        return $$"""

            ░▓▓▓▓▓░
            ▓▓███▓▓
            ▓▓███▓▓
            ░▓▓▓▓▓░

            """; } }

    public string PULSE_BIG { get { 
        return $$"""

            ╔══   ══╗
            ║  ░▒░  ║
              ░▒▓▒░  
            ║  ░▒░  ║
            ╚══   ══╝

            """; } }

    public string PULSE_PROFILE { get { 
        return $$"""

            ╔══════════════════╗
            ║ Logic Component  ║
            ║     [PULSE]      ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ╚══════════════════╝

            """; } }

    /// <summary>
    /// Each LOCKEDPULSE step is the matching PULSE step with one centre cell replaced by ♪. For
    /// example, " ▒▓▒ " becomes " ▒♪▒ ", so keeping the two families in step means editing both.
    /// </summary>
    public string LOCKEDPULSE_SML { get { 
        return $$"""

            ╔   ╗
             ▒♪▒ 
            ╚   ╝

            """; } }

    public string LOCKEDPULSE_MID { get { 
        return $$"""

            ░▓▓▓▓▓░
            ▓▓█♪█▓▓
            ▓▓███▓▓
            ░▓▓▓▓▓░

            """; } }

    public string LOCKEDPULSE_BIG { get { 
        return $$"""

            ╔══   ══╗
            ║  ░▒░  ║
              ░▒♪▒░  
            ║  ░▒░  ║
            ╚══   ══╝

            """; } }

    public string LOCKEDPULSE_PROFILE { get { 
        return $$"""

            ╔══════════════════╗
            ║ Logic Component  ║
            ║  [LOCKEDPULSE]   ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ╚══════════════════╝

            """; } }

    /// <summary>
    /// Toggle steps shade with ░ and ▒. The MID step leaves a three-space gap in its second row.
    /// </summary>
    public string TOGGLE_SML { get { 
        return $$"""

            ╔═ ═╗
             ▒▒▒ 
            ╚═ ═╝

            """; } }

    public string TOGGLE_MID { get { 
        return $$"""

            ░▒▒▒▒▒░
            ▒▓   ▓▒
            ▒▓▓▓▓▓▒
            ░▒▒▒▒▒░

            """; } }

    public string TOGGLE_BIG { get { 
        return $$"""

            ╔══   ══╗
            ║ ░░░░░ ║
             ░░░░░░░ 
            ║ ░░░░░ ║
            ╚══   ══╝

            """; } }

    public string TOGGLE_PROFILE { get { 
        return $$"""

            ╔══════════════════╗
            ║ Logic Component  ║
            ║    [TOGGLE]      ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ╚══════════════════╝

            """; } }

    /// <summary>
    /// Toggle-path steps put ▓ cells in the frame gaps on all four sides. This differs from the
    /// open gaps of the plain toggle frames.
    /// </summary>
    public string TOGGLEPATH_SML { get { 
        return $$"""

            ╔═▓═╗
            ▓███▓
            ╚═▓═╝

            """; } }

    public string TOGGLEPATH_MID { get { 
        return $$"""

            ░▒▓▓▓▒░
            ▓▓███▓▓
            ▓▓███▓▓
            ░▒▓▓▓▒░

            """; } }

    public string TOGGLEPATH_BIG { get { 
        return $$"""

            ╔══▓▓▓══╗
            ║ ▒▓▓▓▒ ║
            ▓▓▓███▓▓▓
            ║ ▒▓▓▓▒ ║
            ╚══▓▓▓══╝

            """; } }

    /// <summary>
    /// This uses the same boxed caption layout as the other logic components, with only the
    /// bracketed name changed.
    /// </summary>
    public string TOGGLEPATH_PROFILE { get { 
        return $$"""

            ╔══════════════════╗
            ║ Logic Component  ║
            ║  [TOGGLEPATH]    ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ║                  ║
            ╚══════════════════╝

            """; } }

    /// <summary>
    /// Hard-dirt-path steps wrap a shaded interior in a ▓ border on all four sides, from 5×3 up to
    /// 9×5.
    /// </summary>
    public string HARDDIRTPATH_SML { get { 
        return $$"""

            ▓▓▓▓▓
            ▓░▒░▓
            ▓▓▓▓▓

            """; } }

    public string HARDDIRTPATH_MID { get { 
        return $$"""

            ▓▓▓▓▓▓▓
            ▓▒▒▓▒▒▓
            ▓░░▒░░▓
            ▓▓▓▓▓▓▓

            """; } }

    public string HARDDIRTPATH_BIG { get { 
        return $$"""

            ▓▓▓▓▓▓▓▓▓
            ▓▓▓▓░▓▓▓▓
            ▓▒▒▒▓▒▒▒▓
            ▓░░░▒░░░▓
            ▓▓▓▓▓▓▓▓▓

            """; } }

    /// <summary>
    /// The interior repeats a six-column tile across the width. Its rows cycle through three
    /// patterns, which repeat three times between the solid top and bottom border rows.
    /// </summary>
    public string HARDDIRTPATH_PROFILE { get { 
        return $$"""

            ▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓
            ▓▓░░░░▓▓░░░░▓▓░░░░▓▓
            ▓░▒▒▒▒░░▒▒▒▒░░▒▒▒▒░▓
            ▓▒▓▓▓▓▒▒▓▓▓▓▒▒▓▓▓▓▒▓
            ▓▓░░░░▓▓░░░░▓▓░░░░▓▓
            ▓░▒▒▒▒░░▒▒▒▒░░▒▒▒▒░▓
            ▓▒▓▓▓▓▒▒▓▓▓▓▒▒▓▓▓▓▒▓
            ▓▓░░░░▓▓░░░░▓▓░░░░▓▓
            ▓░▒▒▒▒░░▒▒▒▒░░▒▒▒▒░▓
            ▓▒▓▓▓▓▒▒▓▓▓▓▒▒▓▓▓▓▒▓
            ▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓▓

            """; } }

    /// <summary>
    /// The path-line families have no PROFILE step. The ▒ band reaches the left and right edges
    /// here, and the ░ cells fill the top and bottom rows.
    /// </summary>
    public string HORIZONTALPATHLINE_SML { get { 
        return $$"""

            ░░░░░
            ▒▒▒▒▒
            ░░░░░

            """; } }

    public string HORIZONTALPATHLINE_MID { get { 
        return $$"""

            ░░░░░░░
            ▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒
            ░░░░░░░

            """; } }

    public string HORIZONTALPATHLINE_BIG { get { 
        return $$"""

            ░░░░░░░░░
            ▒▒▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒▒▒
            ░░░░░░░░░

            """; } }

    /// <summary>
    /// Like the horizontal line, with ▒ in the top row's centre as well, so the band also reaches
    /// the top edge.
    /// </summary>
    public string TUPPATHLINE_SML { get { 
        return $$"""

            ░░▒░░
            ▒▒▒▒▒
            ░░░░░

            """; } }

    public string TUPPATHLINE_MID { get { 
        return $$"""

            ░▒▒▒▒▒░
            ▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒
            ░░░░░░░

            """; } }

    public string TUPPATHLINE_BIG { get { 
        return $$"""

            ░▒▒▒▒▒▒▒░
            ▒▒▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒▒▒
            ░░░░░░░░░

            """; } }

    /// <summary>
    /// The ▒ band reaches all four edges: the top and bottom centre cells and the full middle row.
    /// </summary>
    public string CROSSPATHLINE_SML { get { 
        return $$"""

            ░░▒░░
            ▒▒▒▒▒
            ░░▒░░

            """; } }

    public string CROSSPATHLINE_MID { get { 
        return $$"""

            ░▒▒▒▒▒░
            ▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒
            ░▒▒▒▒▒░

            """; } }

    public string CROSSPATHLINE_BIG { get { 
        return $$"""

            ░▒▒▒▒▒▒▒░
            ▒▒▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒▒▒
            ░▒▒▒▒▒▒▒░

            """; } }

    /// <summary>
    /// The ▒ band reaches the left, right and bottom edges. The top row stays all ░.
    /// </summary>
    public string TDOWNPATHLINE_SML { get { 
        return $$"""

            ░░░░░
            ▒▒▒▒▒
            ░░▒░░

            """; } }

    public string TDOWNPATHLINE_MID { get { 
        return $$"""

            ░░░░░░░
            ▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒
            ░▒▒▒▒▒░

            """; } }

    public string TDOWNPATHLINE_BIG { get { 
        return $$"""

            ░░░░░░░░░
            ▒▒▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒▒▒
            ▒▒▒▒▒▒▒▒▒
            ░▒▒▒▒▒▒▒░

            """; } }

    /// <summary>
    /// The ▒ band reaches the top, bottom and right edges. Its left column stays ░ in every row.
    /// </summary>
    public string TRIGHTPATHLINE_SML { get { 
        return $$"""

            ░░▒░░
            ░░▒▒▒
            ░░▒░░

            """; } }

    public string TRIGHTPATHLINE_MID { get { 
        return $$"""

            ░▒▒▒▒▒░
            ░▒▒▒▒▒▒
            ░▒▒▒▒▒▒
            ░▒▒▒▒▒░

            """; } }

    public string TRIGHTPATHLINE_BIG { get { 
        return $$"""

            ░▒▒▒▒▒▒▒░
            ░▒▒▒▒▒▒▒▒
            ░▒▒▒▒▒▒▒▒
            ░▒▒▒▒▒▒▒▒
            ░▒▒▒▒▒▒▒░

            """; } }

    /// <summary>
    /// Mirror of TRIGHTPATHLINE_SML: the ▒ band reaches the top, bottom and left edges, and the
    /// right two columns stay ░.
    /// </summary>
    public string TLEFTPATHLINE_SML { get { 
        return $$"""

            ░░▒░░
            ▒▒▒░░
            ░░▒░░

            """; } }

}
