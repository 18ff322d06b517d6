/*
 * Holds fixed text-art grids as read-only string properties of the partial GlyphTemplates class.
 * The grids are framed banners with short status words, three boxes of question marks, a
 * question-mark profile, and 20-column face and portrait grids. Each getter returns a C# raw
 * string literal, so nothing is computed, no state is shared, and the properties can be read in
 * any order. Each literal opens and closes with an empty line, so the returned text starts and
 * ends with a line break. The ¶ character fills frame rings and face areas.
 */
namespace StepBack.Glyphs;

public partial class GlyphTemplates {
    /// <summary>
    /// Each STEPBACK banner in this file uses one 27-column layout of seven drawn rows. An outer
    /// ring of ¶ runs between ╔ and ╗, and inside it sits a double-line box whose ═ run is 23
    /// cells. The text row must hold exactly 23 cells between its ║ bars. Here that is 3 ¶, then 17
    /// cells of spaced letters, then 3 ¶. A new word needs its padding recounted so the right bar
    /// stays under ╗.
    /// </summary>
    public string UI_STEPBACK10 {
        // The closing quotes sit in the first column, so the compiler strips no indentation from
        // the rows. Indenting the quotes would force every row to begin with that same whitespace,
        // and the leading spaces that place the art would be cut.
        get =>
"""

╔¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╗
¶╔═══════════════════════╗¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶║¶¶¶ N E X T   T R Y ¶¶¶║¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶╚═══════════════════════╝¶
╚¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╝

"""; }

    public string UI_STEPBACK11 {
        get =>
"""

╔¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╗
¶╔═══════════════════════╗¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶║¶ G O I N G   B A C K ¶║¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶╚═══════════════════════╝¶
╚¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╝

"""; }

    public string UI_STEPBACK12 {
        get =>
"""

╔¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╗
¶╔═══════════════════════╗¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶║¶¶¶¶ U N D O I N G ¶¶¶¶║¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶╚═══════════════════════╝¶
╚¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╝

"""; }

    public string UI_STEPBACK13 {
        get =>
"""

╔¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╗
¶╔═══════════════════════╗¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶║¶¶ R E L O A D I N G ¶¶║¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶╚═══════════════════════╝¶
╚¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╝

"""; }

    public string UI_STEPBACK14 {
        get =>
"""

╔¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╗
¶╔═══════════════════════╗¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶║¶¶¶ R E T R Y I N G ¶¶¶║¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶╚═══════════════════════╝¶
╚¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╝

"""; }

    /// <summary>
    /// The words fill all 23 inner cells: 3 for N O, 2 spaces, 9 for W R O N G, 2 spaces, and 7 for
    /// H E R E. No ¶ padding is left, so a longer phrase would mean widening the ═ runs and the ¶
    /// ring too.
    /// </summary>
    public string UI_STEPBACK15 {
        get =>
"""

╔¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╗
¶╔═══════════════════════╗¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶║N O  W R O N G  H E R E║¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶╚═══════════════════════╝¶
╚¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╝

"""; }

    public string UI_STEPBACK16 {
        get =>
"""

╔¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╗
¶╔═══════════════════════╗¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶║D I D N T   H A P P E N║¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶╚═══════════════════════╝¶
╚¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╝

"""; }

    public string UI_STEPBACK17 {
        get =>
"""

╔¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╗
¶╔═══════════════════════╗¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶║¶¶¶¶¶ W H O O P S ¶¶¶¶¶║¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶╚═══════════════════════╝¶
╚¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╝

"""; }

    /// <summary>
    /// The padding here is plain spaces rather than ¶: 1 space, 5 cells for N E W, 3 spaces, 13 for
    /// A T T E M P T, and 1 space, giving 23. UI_STEPBACK19 follows the same scheme with 1 + 13 + 3
    /// + 5 + 1.
    /// </summary>
    public string UI_STEPBACK18 {
        get =>
"""

╔¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╗
¶╔═══════════════════════╗¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶║ N E W   A T T E M P T ║¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶╚═══════════════════════╝¶
╚¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╝

"""; }

    public string UI_STEPBACK19 {
        get =>
"""

╔¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╗
¶╔═══════════════════════╗¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶║ A N O T H E R   O N E ║¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶╚═══════════════════════╝¶
╚¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╝

"""; }

    /// <summary>
    /// The phrase here is not letter-spaced. Its 18 characters sit after 3 spaces and before 2,
    /// which again makes 23 cells, while the rows above and below keep the ¶ fill.
    /// </summary>
    public string UI_STEPBACK_EMPTY {
        get =>
"""

╔¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╗
¶╔═══════════════════════╗¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶║   TIME FLOW IS EMPTY  ║¶
¶║¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶║¶
¶╚═══════════════════════╝¶
╚¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶╝

"""; }

    /// <summary>
    /// UI_SAVING, UI_LOADING and UI_LOADED use a plainer box, 25 columns by 5 rows, with no ¶ ring.
    /// Each word is spaced out to 11 or 13 cells and centred with spaces in the 23-cell interior.
    /// For example, L O A D I N G takes 13 cells with 5 spaces on each side.
    /// </summary>
    public string UI_SAVING {
        get =>
"""

╔═══════════════════════╗
║                       ║
║      S A V I N G      ║
║                       ║
╚═══════════════════════╝

"""; }

    public string UI_LOADING {
        get =>
"""

╔═══════════════════════╗
║                       ║
║     L O A D I N G     ║
║                       ║
╚═══════════════════════╝

"""; }

    public string UI_LOADED {
        get =>
"""

╔═══════════════════════╗
║                       ║
║      L O A D E D      ║
║                       ║
╚═══════════════════════╝

"""; }

    /// <summary>
    /// The main menu's logo. The art is missing, so this is a blank placeholder: one transparent
    /// cell, which the menu skips.
    /// </summary>
    public string ETERNALDEGRADE_LOGO {
        get =>
"""

¶

"""; }

    /// <summary>
    /// The victory banner of the valor screen and of TR_BattleVictory. The art is missing, so this
    /// is a blank placeholder: one transparent cell, the least both take (TR_BattleVictory reads
    /// its width from the first row).
    /// </summary>
    public string BATTLE_VICTORY {
        get =>
"""

¶

"""; }

    /// <summary>
    /// The three UNKNOWN boxes grow by two columns and one row per step: 5 by 3, 7 by 4, and 9 by
    /// 5. Each is a ═ frame around a solid block of ? cells.
    /// </summary>
    public string UNKNOWN_SML {
        get =>
"""

╔═══╗
║???║
╚═══╝

"""; }

    public string UNKNOWN_MID {
        get =>
"""

╔═════╗
║?????║
║?????║
╚═════╝

"""; }

    public string UNKNOWN_BIG {
        get =>
"""

╔═══════╗
║???????║
║???????║
║???????║
╚═══════╝

"""; }

    /// <summary>
    /// Unlike the other 20 by 11 grids, this one has no ¶ cells. Its ██ pairs draw a frame and a
    /// question mark, and its empty parts are real spaces.
    /// </summary>
    public string UNKNOWN_PROFILE {
        get =>
"""

████████████████████
██                ██
██      ████      ██
██    ██    ██    ██
██          ██    ██
██        ██      ██
██      ██        ██
██                ██
██      ██        ██
██                ██
████████████████████

"""; }

    /// <summary>
    /// Every row is 20 cells wide: ¶ sits at both ends of the first and last rows, and spaces fill
    /// everything else. The nine middle rows are pure trailing whitespace, which a raw string
    /// literal keeps. An editor or formatter that trims trailing spaces would turn them into empty
    /// rows.
    /// </summary>
    public string EXPRESSION_BLANK_PROFILE {
        get =>
"""

¶                  ¶
                    
                    
                    
                    
                    
                    
                    
                    
                    
¶                  ¶

"""; }

    /// <summary>
    /// The expression grids share the portrait size of 20 columns by 11 rows. Most of their rows
    /// repeat the same ¶ layout, so each expression differs from the others in only a few cells.
    /// The backslash on the fourth drawn row is a literal character, because raw string literals
    /// process no escape sequences.
    /// </summary>
    public string EXPRESSION_CONFUSED_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶___¶¶\      
     ¶¶¶▌ü▐¶▐ê▌     
     ¶¶¶¿¶¶ê¶ñ¶     
      ¶¶¶▬▬▬▬¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_DISGUSTED_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌≥▐¶▐≤▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶òσσÜ¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_FEELINGCUTE_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌Ω▐¶▐Ω▌     
     ¶¶¶#¿¶êñ¶#     
      ¶¶¶¶██¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_GOOF_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌\▐¶▐■▌     
     ¶¶▬¶¶¶ê¶¶¶     
      ¶Æ■■■■■¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }
    /// <summary>
    /// This grid differs from EXPRESSION_NERD_PROFILE and EXPRESSION_NEUTRAL_PROFILE only on the
    /// seventh drawn row. Here that row holds ████, where they hold a spaced ▀▀ and ----.
    /// </summary>
    public string EXPRESSION_HAPPY_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌■▐¶▐■▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶████¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_NERD_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌■▐¶▐■▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶ ▀▀ ¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_NEUTRAL_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌■▐¶▐■▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶----¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_OFFENDED_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌\▐¶▐/▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶¶¶▬¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_ORLY_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶/¶¶¶▬      
     ¶¶¶▌∙▐¶▐∙▌     
     ¶¶■¶¶¶ê¶¶¶     
      ¶¶■■■■■¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    /// <summary>
    /// Unlike most expressions, this one also rewrites the two rows that the others leave as ¶
    /// fill. It puts ▌, º, ì, ▄ and í cells there, and adds (( cells left of the ▌ on the fifth
    /// drawn row.
    /// </summary>
    public string EXPRESSION_PANIC_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶\¶¶\¶      
     ¶((▌·▐¶▐·▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶₧▀▀▀▀¥¶     
       ¶▌    º      
        ì▄▄▄▄í      
         ¶¶¶        
¶                  ¶

"""; }
    public string EXPRESSION_TALKING_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌∙▐¶▐∙▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶σσσσ¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_GREEDY_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶^¶¶¶^      
     ¶¶¶▌$▐¶▐$▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶▀▀▀▀¶¶     
       ¶¶┴¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }
    public string EXPRESSION_HYPE_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶^¶¶¶^      
     ¶((▌0▐¶▐0▌     
     ¶¶¶¿¶¶ê¶ñ¶     
      ¶¶¶¢██ù¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_ASTOUNDED_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶░·¶¶░·¶     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶¶¶.¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }
    public string EXPRESSION_ATTENTIVE_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌■▐¶▐■▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶¶¶-¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_DELIGHTED_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌■▐¶▐■▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶Æ▀▀æ¶¶     
       ¶¶ÿ▄▄ö¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_SHY_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌Ä▐¶▐Ä▌     
     ¶¶¶#▓▓ê▓▓#     
      ¶¶¶¶¶-¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }
    /// <summary>
    /// This grid matches EXPRESSION_SHY_PROFILE cell for cell. The two are separate literals, so an
    /// edit to one leaves the other as it is.
    /// </summary>
    public string EXPRESSION_EXCITED_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌Ä▐¶▐Ä▌     
     ¶¶¶#▓▓ê▓▓#     
      ¶¶¶¶¶-¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_W_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌■▐¶▐■▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶¶¶W¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    public string EXPRESSION_SIZINGUP_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌é▐¶▐é▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶¶¶o¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    /// <summary>
    /// Portrait grids are the same 20 by 11 size as the expression grids and shade their areas with
    /// ░, ▒ and ▓. The first row carries ¶ at each end; here the last row does as well.
    /// </summary>
    public string PORTRAIT_DEFAULT_PROFILE {
        get =>
"""

¶                  ¶
                    
      ▐██████▌      
     ▐▌░░░░░░▐      
     ç░░▒▒▒░▒░▌     
     ì░░▒▒░░▒▒▐     
      ▐░░▒▒▒▒░▌     
       σ▌░▒░▐σ      
         ▒░▒        
                    
¶                  ¶

"""; }
    public string PORTRAIT_GUARDRAILS_PROFILE {
        get =>
"""

¶        ·         ¶
  ·    _______    · 
      ₧     · ¥     
    ·ÿ ù₧æ~~Æ¥¢ö   ·
    ÿ ù₧   ·  ¥¢ö   
·  ÿ ù₧   ·    ¥¢ö· 
  ÿ·ù₧æ     ·  Æ¥¢ö 
 ÿ ▐▐æ  ·      ·▌▌  
 Ä\▐▐  ▄▄▄▄▄▄▄  ▌▌/ì
▌ · σσ¢▬▬ê÷ä▬▬ùσσ  ▐
▌   ·   ≥ ║ ≤   ·  ▐

"""; }
    public string PORTRAIT_SIMON_PROFILE {
        get =>
"""

¶                  ¶
       _______      
      ₧░░░░░░░¥     
     ÿ░ù₧æ~~Æ¥¢ö    
    ÿ░ù₧▒▓▓▓▒░¥¢ö   
   ÿ░ù₧░▒▓▓▓▒▒░¥¢ö  
  ÿ░ù₧æ░▒▒▓▒░░·Æ¥¢ö 
 ÿ░▐▐æ··▌░▒░▐···▌▌░ 
 Ä\▐▐··▄▄▄▄▄▄▄··▌▌/ì
▌░▒░σσ¢▬▬ê÷ä▬▬ùσσ░▒▐
▌░░▒░░▒▒≥▒║▒≤▒▒░░▒░▐

"""; }
    public string PORTRAIT_STAN_PROFILE {
        get =>
"""

¶                  ¶
      ££££££££      
     ₧▌███████¥     
   ₧▓▐▓ùúùúú¢▓▓¥    
  ₧▓▓çù▒▒▓▓▓▒ù▓▓ò   
 ₧▓₧▓ì░░▒▓▓▓▒▒ù▓ò   
  ₧▓₧▓▐░▒▒▓▒░░▌▓ò   
   ôôôôσ▌░▒░▐σôô    
  ____ ▐▐███▐▌____  
 ▌°▌▒▒▒¬½¥≈₧ºÑ▒▒▐°▐ 
▌▒σ▒▒▒▒¬₧▐≈▌¥Ñ▒▒▒σ▒▐

"""; }
    public string PORTRAIT_RAMON_PROFILE {
        get =>
"""

¶     ▄▄▄▄▄▄▄▄     ¶
      ▌()()()▐      
      ▌)()()(▐      
     ▐ç░░░░▒░░▌     
     ç░▒▒▓▓▓▒░▌     
     ì░░▒▓▓▓▒▒▐     
      ▐░▒▒▓▒░░▌     
       σ▌░▒░▐σ      
       ▐▐███▐▌      
 ▌°≈ÉÉÉo≈ÉÉÉ≈oÉÉÉ°▐ 
▌≡░≡░▓▓½▒▒▒▒▒º▓░≡░≡▐

"""; }
    /// <summary>
    /// The { and } cells in this grid and in PORTRAIT_BANDITO_PROFILE are plain characters. Adding
    /// a $ prefix to either literal would make the braces interpolation holes and break the build
    /// or the art.
    /// </summary>
    public string PORTRAIT_JEWELLER_PROFILE {
        get =>
"""

¶                  ¶
                    
   _▄▄▄▄ö   ÿ▄▄ö    
  (▒▓▓)░░░░▒░▐▓▒]   
{▒▓▓▓}░▒▒▓▓▓▒░▌▓▓▒) 
  (▒▓)░░▒▓▓▓▒▒▐▓▒)  
    Æ▒▐░▒▒▓▒░░▌▒æ   
       σ▌░▒░▐σ      
  ____ ▐▐███▐▌____  
 ▌░·░·░·ù≡▲≡¢·░·░·▐ 
▌░·░·░·░¥◄▼►₧░·░·░·▐

"""; }

    public string PORTRAIT_CITYGUARD_PROFILE {
        get =>
"""

¶                  ¶
                    
      ¼//////¼      
     ▐▌░░░░▒░▐      
     ç░▒▒▓▓▓▒░▌     
     ì░░▒▓▓▓▒▒▐     
      ▐░▒▒▓▒░░▌     
       σ▌░▒░▐σ      
  ____ ▐▐███▐▌ ___  
◄▌ΓΓΓΓ►Σ·▒│▒·Σππππ▐►
▌░▒░▒░▒░▒░│■▒░▒░▒░▒▐

"""; }
    public string PORTRAIT_GLENN_PROFILE {
        get =>
"""

¶                  ¶
       £££ßßß       
      ▐██████▌      
     ◄▌░░░░▒░▐      
    ◄ç░▒▒▓▓▓▒░▌     
    ◄ì░░▒▓▓▓▒▒▐     
     ◄▐░▒▒▓▒░░▌     
       σ▌░▒░▐σ      
       ▐▐███▐▌      
 ▌°░░░░░½½≈ºº░░░░°▐ 
▌▒▒▒▒▒▒▒▐▐≈▌▌▒▒▒▒▒▒▐

"""; }
    public string PORTRAIT_FORGEMASTER_PROFILE {
        get =>
"""

¶                  ¶
       _⌂⌂⌂⌂⌂       
      ▐ïïïïïï▌      
     ▐▌░░░░▒░▐      
     ç░▒▒▓▓▓▒░▌     
     ì░░▒▓▓▓▒▒▐     
     σ▐░▒▒▓▒░░▌     
       σ▌░▒░▐σ      
  _ _ _▐¥_φ_₧▌_ _   
 ▌░·:░░·░▐Θü░·░:░·▐ 
▐·░░░·░░:▐Θ░░░░·░:░▌

"""; }

    public string PORTRAIT_COMMANDER_PROFILE {
        get =>
"""

¶          öö      ¶
   ▒¥▒▒▒¥▒▒¥░¥ö     
  ▒▓▓¥▓██¢█ùï▌▒     
   ▒▓▐▌░░░░▒░▐▒     
    ▒ç░▒▒▓▓▓▒░▌     
     ì░░▒▓▓▓▒▒▐     
     ₧ì░▒▒▓▒░░Ä     
       σ▌░▒░▐σ      
  ▲▲▲▲ ▐·∩ìÄ∩▌ ▲▲▲  
◄ç▀▀▀▀▀üσσ äσé▀▀▀▀ï►
▐░·░·░·░·░·▌■░·░·░·▌

"""; }

    /// <summary>
    /// The \\ on the third drawn row is two backslash cells, since a raw string literal takes every
    /// character as written. Pasting this art into a regular quoted literal would collapse the pair
    /// into one and shift the rest of that row one column left.
    /// </summary>
    public string PORTRAIT_BEASTMAN_PROFILE {
        get =>
"""

¶   *      *       ¶
    ░ë_    ░ë       
    ▐  ë\\///\      
     ▌ÿ░░░▒░░░ö     
     ▐░▓▒▓▒░▓▒▌     
     ▌░▒▒▓▓▒▓▓▐     
      ▌░░░▒▒▓░▌     
       σ▌░▓░▐σ      
 /\/\/\/▌░▓░▐/\/\/\ 
\░▒░░░░░░▓▓▓░░░░▒░░/
░▒░▐▓▓▓▓▓▓▓▓▓▓▓▓▌░▒░

"""; }

    /// <summary>
    /// The ╒┬╕, │ and ║ box-drawing cells on the two bottom rows are art, not frame. The grid keeps
    /// the 20-column width, with ¶ at both ends of the first row only.
    /// </summary>
    public string PORTRAIT_BANDITO_PROFILE {
        get =>
"""

¶                  ¶
       ______       
      ▐░▒░▒▒▒▌      
     ▐░░░░░░░▐      
  ░  ▒░▓▓▓▓▓▓▓▌     
   ░ ▐░▒░▒▒░▒░▐     
    ▓░[░▒░░▒░░]     
 ░░░  {░░░▒\▐}      
      {▒\▒░░▐}      
ê▄█▀▓▀█▓▓╒┬╕▓█▀▓▀█▄ä
▐▓▒▒┬▒▓│▒║░║▒│▓┬▒▒▓▌

"""; }

    public string PORTRAIT_BIP_PROFILE {
        get =>
"""

¶                  ¶
      ┌ ─╦_         
    ┌──╟╕║┌╥╥┬      
    ┘▐▌░░░▒▒░▐      
     ç═▌º+]▒▒▒▌     
     ì═▐¡_]░░▒▐     
      ▐▒▒░▒▒▒▒▌     
       σ▌╢═┐▐σ      
        ▌╫╦╫▐       
 ▄▄▄▄▄▀▀═╟╕╟═▀▄▄▄▄▄ 
░▒░▒ç■■■ï╝╟╝╟╠■■X░▒░

"""; }

    /// <summary>
    /// Like the other expression grids, this one is 20 by 11 and uses the same ¶ outline. The
    /// changes are the \ and / cells on the fourth and fifth drawn rows and the ████ on the
    /// seventh.
    /// </summary>
    public string EXPRESSION_UNIQUE_COMMANDER_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶\¶¶¶/      
     ¶¶¶▌/▐¶▐\▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶████¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }

    /// <summary>
    /// The fifth drawn row replaces two ¶ cells with ┌─ and one with ─, and the seventh holds
    /// π███Γ. The rest follows the shared ¶ outline, 20 columns wide.
    /// </summary>
    public string EXPRESSION_UNIQUE_FORGEMASTER_PROFILE {
        get =>
"""

¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶┌─▌Ä▐─▐Ä▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶π███Γ¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶

"""; }
}
