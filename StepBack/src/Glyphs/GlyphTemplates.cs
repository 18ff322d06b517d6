/*
 * Provides fixed text pictures for a set of named entities, mostly in four sizes laid out as
 * grids. SML is 3 rows of 5 characters, MID 4 rows of 7, BIG 5 rows of 9, and PROFILE 11 rows of
 * 20. Every property is a getter that returns a verbatim string literal and reads no state, so it
 * can be called in any order and always yields the same text. Each string begins and ends with a
 * line break because the literal opens and closes on its own line. The rows in between carry
 * whatever line endings this source file is saved with.
 */
namespace StepBack.Glyphs;

public partial class GlyphTemplates
{
    #region BADDATA

    /// <summary>
    /// Worked length: the value is a line break followed by three 5-character rows, each ending in
    /// a line break. With LF endings that is 1 + 3 × (5 + 1) = 19 characters. With CRLF endings it
    /// is 2 + 3 × (5 + 2) = 23.
    /// </summary>
    public string BADDATA_SML {
        get { return @"
ôΓ·,Ö
ñ∙⌂÷·
·↓ ▀∙
"
;}}
    /// <summary>
    /// The second row ends in a space that pads it to 7 characters. Trimming trailing whitespace in
    /// this file would leave that row 6 wide while the other rows stay 7.
    /// </summary>
    public string BADDATA_MID {
        get { return @"
ô²∙· ,ò
∙► · ÷ 
ñ ∙⌂ ▀·
··↓  ∙¶
"
;}}
    /// <summary>
    /// The last row's trailing spaces are part of the value, for the same reason as in the MID
    /// text.
    /// </summary>
    public string BADDATA_BIG {
        get { return @"
ô ·  ·  û
· ► ∙ , ²
∙   ⌂ ÷ ∙
ñ · i ▀  
¶ ∙↓ ∙  ·
"
;}}
    /// <summary>
    /// Width traced on the first row: ¶, one space, ►, three spaces, /, two spaces, /, five spaces,
    /// ÷, three spaces and ¶ make 20 characters. The bracketed words in the fourth row are plain
    /// characters of the picture.
    /// </summary>
    public string BADDATA_PROFILE {
        get { return @"
¶ ►   /  /     ÷   ¶
           ∙ ·      
  ∙²     ÷          
     [BAD DATA]    ▀
       ∙ ►      ∙ ■ 
         ⌂⌂    ÷·   
 /-/ ÷     ∙      / 
 ·           ▀      
         ²       ·  
 ÷ ∙/   ²   ² ∙-    
¶   ↓↓↓    ·       ¶
"
;}}
    #endregion

    #region ANDER

    /// <summary>
    /// The shade and half-block characters used here are each one UTF-16 code unit. A row's string
    /// length therefore equals its count of 5.
    /// </summary>
    public string ANDER_SML {
        get { return @"
▄▓▒▄▀
▀▓░▒▓
▓ ▄▓¶
"
;}}
    public string ANDER_MID {
        get { return @"
▓▄▓▒█ █
▀▒░░ ▀░
█░█░▒▀ 
▒▓▄ ▀▀▒
"
;}}
    public string ANDER_BIG {
        get { return @"
░ ░█▄ █ ░
 █▀█ ▒ █ 
▒░▄▓█▓ ░▀
▄▀▒ ▄▄▀▒░
▄▀ █ ▄ ▀¶
"
;}}
    /// <summary>
    /// ¶ sits in all four corner cells of this picture. The TULIS, NAZUL and TREESER profiles below
    /// are built from the same rows, so a change here does not reach them.
    /// </summary>
    public string ANDER_PROFILE {
        get { return @"
¶                  ¶
    ▀▒▒ ▀  ░   ▀    
  ▄  ░▓▀ █░ ▀░▀▄    
   ▒ ░▄▒▒ ░▓▓▒░     
   ░  ░░░██ ██ ▀    
     ▄▓░░ ░░░░▒░▀   
   ▀▒░ ░░█▒█ █ ░    
    ░ ▓▀░▓█░█ ░▀    
    ▄▒░▓ ▒ ▒░▀▄ ▄   
   ▀░   ▀▄ ▄  ▒     
¶           ▀      ¶
"
;}}
    #endregion

    #region TULIS

    /// <summary>
    /// TULIS_SML, TULIS_MID and TULIS_BIG each match the ANDER property of the same size character
    /// for character. They are separate literals, so editing one set leaves the other unchanged.
    /// The get lines here are indented differently, which does not affect the returned text because
    /// indentation outside the literal is not part of it.
    /// </summary>
    public string TULIS_SML {
    get { return @"
▄▓▒▄▀
▀▓░▒▓
▓ ▄▓¶
"
;}}
    public string TULIS_MID {
    get { return @"
▓▄▓▒█ █
▀▒░░ ▀░
█░█░▒▀ 
▒▓▄ ▀▀▒
"
;}}
    public string TULIS_BIG {
        get { return @"
░ ░█▄ █ ░
 █▀█ ▒ █ 
▒░▄▓█▓ ░▀
▄▀▒ ▄▄▀▒░
▄▀ █ ▄ ▀¶
"
;}}
    /// <summary>
    /// Differs from ANDER_PROFILE only in its fifth and seventh rows, where runs of full blocks
    /// replace the mixed shading.
    /// </summary>
    public string TULIS_PROFILE {
        get { return @"
¶                  ¶
    ▀▒▒ ▀  ░   ▀    
  ▄  ░▓▀ █░ ▀░▀▄    
   ▒ ░▄▒▒ ░▓▓▒░     
   ░  ░░░█████ ▀    
     ▄▓░░ ░░░░▒░▀   
   ▀▒░ ██████ ░     
    ░ ▓▀░▓█░█ ░▀    
    ▄▒░▓ ▒ ▒░▀▄ ▄   
   ▀░   ▀▄ ▄  ▒     
¶           ▀      ¶
"
;}}
    #endregion

    #region NAZUL

    /// <summary>
    /// The three small NAZUL sizes again repeat the ANDER text exactly.
    /// </summary>
    public string NAZUL_SML {
        get { return @"
▄▓▒▄▀
▀▓░▒▓
▓ ▄▓¶
"
;}}
    public string NAZUL_MID {
        get { return @"
▓▄▓▒█ █
▀▒░░ ▀░
█░█░▒▀ 
▒▓▄ ▀▀▒
"
;}}
    public string NAZUL_BIG {
        get { return @"
░ ░█▄ █ ░
 █▀█ ▒ █ 
▒░▄▓█▓ ░▀
▄▀▒ ▄▄▀▒░
▄▀ █ ▄ ▀¶
"
;}}
    /// <summary>
    /// Differs from ANDER_PROFILE only in its seventh and eighth rows, which carry longer runs of
    /// full blocks.
    /// </summary>
    public string NAZUL_PROFILE {
        get { return @"
¶                  ¶
    ▀▒▒ ▀  ░   ▀    
  ▄  ░▓▀ █░ ▀░▀▄    
   ▒ ░▄▒▒ ░▓▓▒░     
   ░  ░░░██ ██ ▀    
     ▄▓░░ ░░░░▒░▀   
   ▀▒░ ░██████░     
    ░ ▓▀████████░▀  
    ▄▒░▓ ▒ ▒░▀▄ ▄   
   ▀░   ▀▄ ▄  ▒     
¶           ▀      ¶
"
;}}
    #endregion

    #region TREESER

    /// <summary>
    /// Holds ANDER_SML's rows in the order 2, 3, 1.
    /// </summary>
    public string TREESER_SML {
        get { return @"
▀▓░▒▓
▓ ▄▓¶
▄▓▒▄▀
"
;}}
    /// <summary>
    /// Holds ANDER_MID's rows in the order 3, 4, 1, 2.
    /// </summary>
    public string TREESER_MID {
        get { return @"
█░█░▒▀ 
▒▓▄ ▀▀▒
▓▄▓▒█ █
▀▒░░ ▀░
"
;}}
    /// <summary>
    /// Holds ANDER_BIG's rows in the order 2, 4, 1, 3, 5. The ¶ at the end of ANDER_BIG's last row
    /// therefore stays in the last row.
    /// </summary>
    public string TREESER_BIG {
        get { return @"
 █▀█ ▒ █ 
▄▀▒ ▄▄▀▒░
░ ░█▄ █ ░
▒░▄▓█▓ ░▀
▄▀ █ ▄ ▀¶
"
;}}
    /// <summary>
    /// Rows 2 to 11 are TULIS_PROFILE's rows 2 to 11 in reverse order. The ¶ marks are moved so
    /// that they still occupy only the four corner cells. For example, TULIS row 11's ¶ ends become
    /// spaces in row 2 here, and TULIS row 2 gains ¶ at both ends as row 11.
    /// </summary>
    public string TREESER_PROFILE {
        get { return @"
¶                  ¶
            ▀       
   ▀░   ▀▄ ▄  ▒     
    ▄▒░▓ ▒ ▒░▀▄ ▄   
    ░ ▓▀░▓█░█ ░▀    
   ▀▒░ ██████ ░     
     ▄▓░░ ░░░░▒░▀   
   ░  ░░░█████ ▀    
   ▒ ░▄▒▒ ░▓▓▒░     
  ▄  ░▓▀ █░ ▀░▀▄    
¶   ▀▒▒ ▀  ░   ▀   ¶
"
;}}
    #endregion

    #region WASTER

    public string WASTER_SML {
        get { return @"
▄▀▀▀▄
█▒▄▒█
▀▄▄▄▀
"
;}}
    public string WASTER_MID {
        get { return @"
▄██▀██▄
█▒▒ ▒▒█
█ ▀█▀ █
▀▄▄▄▄▄▀
"
;}}
    public string WASTER_BIG {
        get { return @"
▄███▀███▄
█▀▀▄ ▄▀▀█
█ ▒▀ ▀▒ █
█  ▀█▀  █
▀▄▄▄▄▄▄▄▀
"
;}}
    /// <summary>
    /// Unlike most profiles, only the first and last rows carry ¶. The middle rows use their end
    /// columns for the drawing itself.
    /// </summary>
    public string WASTER_PROFILE {
        get { return @"
¶                  ¶
        ▄▀▀▀▀▄▄     
    ▄▄▀▀▓▓▓▓░░░▀▀▄▄ 
▄▄▀▀▓▓▓▓░░░░░░░░░▄▄█
█▒▀▀▄▄░░░░░░░▄▄▀▀ ▒█
█▒    ▀▀▄▄▄▀▀   ▒█▒█
█▒▒█▒    █░ ▒█▒    █
█▒ ▄▄▒█▒▒█░▒  ▄██▀▒█
█▄ ▀██  ▒█░   ▀▀ ▄▄▀
  ▀▀▄▄  ▒█░▒ ▄▄▀▀   
¶     ▀▀▄█▄▀▀      ¶
"
;}}
    #endregion

    #region BLERB

    /// <summary>
    /// ¶ also appears in the small size, at columns 1 and 5 of the first and third rows.
    /// </summary>
    public string BLERB_SML {
        get { return @"
¶▄▀▄¶
▀█▒█▀
¶█▀█¶
"
;}}
    public string BLERB_MID {
        get { return @"
¶ ▄▀▄ ¶
▄█▒░▒█▄
 █░░░█ 
¶ █▀█ ¶
"
;}}
    public string BLERB_BIG {
        get { return @"
¶   ▄   ¶
  ▄▀░▀▄  
█▀█▓░▓█▀█
  █▄░▄█  
¶ █ ▀ █ ¶
"
;}}
    public string BLERB_PROFILE {
        get { return @"
¶                  ¶
       ▄▀▀█▄░       
     ▄▀░  ░▀█▄░     
    █▒▒▒  ▒▒▒██     
 ▄▄▄█▒▒▄  ▄▒▒██▄▄▄▄ 
 █  █▒▒▒  ▒▒▒██   █ 
 █  █        ██  ▄█▄
▀█▀ █░      ░██   ▀ 
     ▀▄░▀▀░▄█▀░     
      █▀▄▄█▀█       
¶                  ¶
"
;}}
    #endregion

    #region NULL

    /// <summary>
    /// Alternating full and light blocks. Because the width is odd, each row starts and ends with a
    /// full block.
    /// </summary>
    public string NULL_SML {
        get { return @"
█░█░█
█░█░█
█░█░█
"
;}}
    public string NULL_MID {
        get { return @"
█░█░█░█
█░█░█░█
█░█░█░█
█░█░█░█
"
;}}
    public string NULL_BIG {
        get { return @"
█░█░█░█░█
█░█░█░█░█
█░█░█░█░█
█░█░█░█░█
█░█░█░█░█
"
;}}
    /// <summary>
    /// Embeds NULL_BIG's 9-wide pattern inside a frame that spans columns 3 to 17. The pattern sits
    /// at columns 6 to 14, so each framed row is 2 + 1 + 2 + 9 + 2 + 1 + 3 = 20 characters.
    /// </summary>
    public string NULL_PROFILE {
        get { return @"
¶                  ¶
  ┌─────────────┐   
  │             │   
  │  █░█░█░█░█  │   
  │  █░█░█░█░█  │   
  │  █░█░█░█░█  │   
  │  █░█░█░█░█  │   
  │  █░█░█░█░█  │   
  │             │   
  └─────────────┘   
¶                  ¶
"
;}}
    #endregion

    #region PATHIVORE

    /// <summary>
    /// All three small sizes are solid light-shade fills, with no ¶ marks.
    /// </summary>
    public string PATHIVORE_SML {
        get { return @"
░░░░░
░░░░░
░░░░░
"
;}}
    public string PATHIVORE_MID {
        get { return @"
░░░░░░░
░░░░░░░
░░░░░░░
░░░░░░░
"
;}}
    public string PATHIVORE_BIG {
        get { return @"
░░░░░░░░░
░░░░░░░░░
░░░░░░░░░
░░░░░░░░░
░░░░░░░░░
"
;}}
    /// <summary>
    /// The bottom-left corner holds ▒ instead of ¶, so only three corners carry the mark.
    /// </summary>
    public string PATHIVORE_PROFILE {
        get { return @"
¶                  ¶
                    
                  ▒░
               ▒░░░░
            ▒░░░░░▓░
         ▒░░░░░░░░░░
      ▒░░░░▀░░▀░░░░░
    ▒░░░░░░▄░░▄░░░░░
  ▒░░░░░░░░░▀▀░░░░░ 
 ▒░░░░░░░▓░░░░░░    
▒░░░░░░░░░         ¶
"
;}}
    #endregion

    #region DROPPER

    public string DROPPER_SML {
        get { return @"
▄▀▀▀▄
█▄█▄█
█▄▄▄█
"
;}}
    public string DROPPER_MID {
        get { return @"
▄▀█▀█▀▄
█ ▄▄▄ █
█▀█▄█▀█
█▄▄▄▄▄█
"
;}}
    public string DROPPER_BIG {
        get { return @"
¶ ▄▄▄▄▄ ¶
 █ ▀ ▀ █ 
 █▄█▀█▄█ 
 █ ▀▀▀ █ 
¶█▄█▄█▄█¶
"
;}}
    public string DROPPER_PROFILE {
        get { return @"
¶                  ¶
           ▄▄▄▄     
      ▄▄▄▀▀░▀▄░▀▄▄  
   ▄▀▀▀▄░ ▀▄  ▀  ▀▄ 
 ▄▀ ░▒▒ █        ░█▄
█▀▀▄▄    █    ▄▄█▀▒█
█▒▒  ▀▀▄▄█▄▄▀█  █ ▒█
█▒     ▓▓█▓▓ ▀▀▀ ▒▄█
▀▀▄▄    ▓█▓   ▄▄▀▀  
    ▀▀▄▄▓█▄▄▀▀      
¶       ▀▀         ¶
"
;}}
    #endregion

    #region CHESTER

    /// <summary>
    /// Text matches DROPPER_SML exactly. The MID and BIG sizes, however, differ from DROPPER in
    /// their inner rows.
    /// </summary>
    public string CHESTER_SML {
        get { return @"
▄▀▀▀▄
█▄█▄█
█▄▄▄█
"
;}}
    public string CHESTER_MID {
        get { return @"
▄▀▀▀▀▀▄
█ ▄▄▄ █
█▀█▄█▀█
█▄▄▄▄▄█
"
;}}
    public string CHESTER_BIG {
        get { return @"
¶ ▄▄▄▄▄ ¶
 █     █ 
 █▄█▀█▄█ 
 █ ▀▀▀ █ 
¶█▄▄▄▄▄█¶
"
;}}
    /// <summary>
    /// Differs from DROPPER_PROFILE only in its third to fifth rows. Rows 6 to 11 are identical.
    /// </summary>
    public string CHESTER_PROFILE {
        get { return @"
¶                  ¶
           ▄▄▄▄     
      ▄▄▄▀▀░  ░▀▄▄  
   ▄▀▀▀▄░      ▄ ▀▄ 
 ▄▀ ░▒▒ █   █  ▀ ░█▄
█▀▀▄▄    █    ▄▄█▀▒█
█▒▒  ▀▀▄▄█▄▄▀█  █ ▒█
█▒     ▓▓█▓▓ ▀▀▀ ▒▄█
▀▀▄▄    ▓█▓   ▄▄▀▀  
    ▀▀▄▄▓█▄▄▀▀      
¶       ▀▀         ¶
"
;}}
    #endregion

    #region CENTRAL

    /// <summary>
    /// The box-drawing characters and ☻ are single UTF-16 code units, so the 5-character row width
    /// holds.
    /// </summary>
    public string CENTRAL_SML {
        get { return @"
┌───┐
└─☻─┘
╚═══╝
"
;}}
    public string CENTRAL_MID {
        get { return @"
┌─────┐
│  ☻  │
└─────┘
╚═════╝
"
;}}
    public string CENTRAL_BIG {
        get { return @"
┌───────┐
│   ☻   │
└───────┘
║       ║
╚═══════╝
"
;}}
    /// <summary>
    /// The letters and hyphens in the upper rows are literal characters of the picture, padded to
    /// 20 columns like the others.
    /// </summary>
    public string CENTRAL_PROFILE {
        get { return @"
¶                  ¶
                    
     S              
    ╒S-------------┐
   / ≡         ·· /│
  /           ·· / │
 ╔══════════════╗  │
 ║ ☻  ┌────┐  ☻ ║  ╛
 ║    │ΘΘΘΘ│    ║ / 
 ║    │ΘΘΘΘ│    ║/  
¶╚════╧════╧════╝  ¶
"
;}}
    #endregion

    #region SCARABI

    /// <summary>
    /// Inside a verbatim string, "" produces one quote character. The second row is 6 characters in
    /// the source but 5 in the returned value, so it cannot be measured by eye.
    /// </summary>
    public string SCARABI_SML {
        get { return @"
¶φφφ¶
εφ""φε
▒   ▒
"
;}}
    public string SCARABI_MID {
        get { return @"
¶₧âââ¥¶
è ♪ ♪ à
 ▒âôâ▒ 
▒▓   ▓▒
"
;}}
    public string SCARABI_BIG {
        get { return @"
¶₧âââââ¥¶
è▓♪▒▓▒♪▓à
 àººô½½è 
 ▓ æ Æ ▓ 
▓▒     ▒▓
"
;}}
    public string SCARABI_PROFILE {
        get { return @"
¶   ════════════   ¶
 ▀▀▀            ▀▀▀ 
▀▀   ▒♪      ♪▒   ▀▀
▌    ▓▓▒    ▒▓▓    ▐
▌  ▒▒▒º▒    ▒º▒▒▒  ▐
▌    ├─░░░░░░─┤    ▐
 ┬┬┬Φ¢╓======╖ùΦ┬┬┬ 
 ▌▒▒▒º┬      ┬½▒▒▒▐ 
 ù▒▒  ╘▓    ▓┘  ▒▒¢ 
   ▒            ▒   
▒▓▒▓            ▓▒▓▒
"
;}}
    #endregion

    #region SNEK

    public string SNEK_SML {
        get { return @"
¶ ï ¶
  å⌠ 
¶ σσ¶
"
;}}
    public string SNEK_MID {
        get { return @"
¶ ïñ  ¶
  óÅ   
  Å_«º 
¶ ~~~ ¶
"
;}}
    public string SNEK_BIG {
        get { return @"
¶ ÿ☼~☼ö ¶
   ½úº   
    ▓ ▓▒░
    ▒ ▒ ░
¶   ▓▒▓ ¶
"
;}}
    public string SNEK_PROFILE {
        get { return @"
¶    ΩΩΩΩΩΩΩΩΩΩ    ¶
    ▐▌░ ▓  ▓ ░▐▌    
     ▌▒▒▒  ▒▒▒▐     
     ∞∞∞₧  ¥∞∞∞     
        ▌▓▓▐        
         ░▓   ₧░░░  
         ▓▒   ░▒ ░  
         ▒▓   ▓▒ ░  
         ▒░   ▒░ ¢  
         ▓▒   ▒▒    
¶        ¢▒░▒▓▒ù   ¶
"
;}}
    #endregion

    #region CANCERCROW

    public string CANCERCROW_SML {
        get { return @"
◄)░▌¶
 {▒▐◄
¶ ▌▌¶
"
;}}
    public string CANCERCROW_MID {
        get { return @"
◄)░°▌ ¶
  {▒}▐◄
   ▐▐  
¶  ^^ ¶
"
;}}
    public string CANCERCROW_BIG {
        get { return @"
¶ _─_   ¶
◄)░°░▌   
  {▒▒]}▐◄
   ▐▀▌   
¶  ^ ^  ¶
"
;}}
    /// <summary>
    /// Backslashes are not escapes in a verbatim string. In the last row, ¶, 13 spaces, two
    /// backslashes, a space, two backslashes and ¶ make 20 characters.
    /// </summary>
    public string CANCERCROW_PROFILE {
        get { return @"
¶▓░   _───_     ▓░▓¶
▓▒▓░ ▐░░░░░▌   ░▒▒▒▓
░▒▒▒▄▌°░░°▐▐▄░▓▒▒▒▒░
▓▒▒\¢█◄))░░█ù / ▒ ▒▓
░▒\   ~───~ì▄▄  / ▒░
▓\      [▒█▓▓█▄   /▓
█        [▐█▓▓█▓▒< █
           ▐░ ▐░    
            ▐░ ▐░   
             ▐░\▐░\ 
¶             \\ \\¶
"
;}}
    #endregion

    #region BAERA

    public string BAERA_SML {
        get { return @"
¶{░}¶
▀░▓░▀
¶▓ ▓^
"
;}}
    public string BAERA_MID {
        get { return @"
¶ ▲_▲ ¶
m{∙▓∙}m
 ▀░▓░▀ 
¶ ▓ ▓ ¶
"
;}}
    public string BAERA_BIG {
        get { return @"
¶  ▲_▲  ¶
  {·▓·}  
≡▓░░░░░▓≡
   ░▓░   
¶  ▓ ▓^ ¶
"
;}}
    /// <summary>
    /// The first row's \\ and \_ are literal too: ¶, \, \, /, two spaces, ▐, \, _, /, ▌, eight
    /// spaces and ¶ make 20 characters.
    /// </summary>
    public string BAERA_PROFILE {
        get { return @"
¶\\/  ▐\_/▌        ¶
  ▐▓  å░▓░ë         
   ▐▒ ▌·▓·▐       / 
    ▐░ë░▓░å░░░░░▒▓/ 
     ░░░░░░░▐     \ 
      ░▓▓▓▓░▌       
       ░▓▓▓░▌░▓^    
       ░░░░░░       
      ▐░░ ▐░░       
       ▐▒   ▐▒      
¶    ▐▓▓▓  ▐▓▓     ¶
"
;}}
    #endregion

    #region BRAINIAC

    public string BRAINIAC_SML {
        get { return @"
▐▒Y▒▌
 ë║å 
¶[≡]¶
"
;}}
    public string BRAINIAC_MID {
        get { return @"
¶▌▒Y▒▐¶
 ▐»x»▌ 
  ë║å  
¶ [≡] ¶
"
;}}
    public string BRAINIAC_BIG {
        get { return @"
¶▐░░▒░░▌¶
 Æ▌▒░▒▐æ 
  ë»x»å  
  Æ▌║▐æ  
¶  [≡]  ¶
"
;}}
    public string BRAINIAC_PROFILE {
        get { return @"
¶    ▄┬M┬M┬M┬M┬▄   ¶
   ÿ▌<mM<MmM>Mm>▐ö  
   ▐≡≡■▄■≡≡≡■▄■≡≡▌  
   ▐░▒░ë░░▒▒▒å░▒░▌  
   ▐░░▒░ë▒▒▒å▒▒▒░▌  
   Æ▌▒▒▐É>▄<É▌▒░▐æ  
    ë░░░▌≡│≡▐░░░å   
     ~~½▐▄║▄▌º~~    
       {ΘΦΦτµ}      
       {ΘΦΦΦτ}      
¶       ▀■■■▀      ¶
"
;}}
    #endregion

    #region KRUSTAS

    public string KRUSTAS_SML {
        get { return @"
¶/ƒ\¶
┐∩Ç∩┌
╘═^═┘
"
;}}
    public string KRUSTAS_MID {
        get { return @"
¶/╪ƒ╪\¶
 ▐∩Ç∩▌ 
┌┐ë≡å┌┐
¶└═^═┘¶
"
;}}
    public string KRUSTAS_BIG {
        get { return @"
¶ /╪ƒ╪\ ¶
  ▌∩Ç∩▐  
  ë░Ç░å  
┌┐ ▌≡▐ ┌┐
^└═■^■═┘^
"
;}}
    public string KRUSTAS_PROFILE {
        get { return @"
¶     /╪═╗╔═╪\     ¶
      ▌■╧ƒƒ╧■▐      
      ▐Ç▌ÇÇ▐Ç▌      
       ▌∩││∩▐       
       ▐░ÇÇ░▌       
/═\     ▌ÇÇ▐     /═\
░ ▓     ëÇÇå     ▓ ░
^  ▒    ¬≡≡Ñ    ▒  ^
   │    ┌┘└┐    │   
   ■    ■  ■    ■   
¶   \_■/    \■_/   ¶
"
;}}
    #endregion

    #region LOMBRICCI

    public string LOMBRICCI_SML {
        get { return @"
¶å\/ë
å▒°°å
▀▄▀▄▀
"
;}}
    public string LOMBRICCI_MID {
        get { return @"
¶ å\▒/ë
 å▒°░°▐
▄▌▒▒▒▒å
▀▄▀▄▀▄▀
"
;}}
    public string LOMBRICCI_BIG {
        get { return @"
¶  å\_/ë¶
  å░°░°▒▌
 å░░░▒░å 
▄▌░▒▒▒▒ë▄
▀▄▀▄▀▄▀▄▀
"
;}}
    /// <summary>
    /// The last row has no ¶ marks. Its 20 slash and backslash characters fill the whole width.
    /// </summary>
    public string LOMBRICCI_PROFILE {
        get { return @"
¶       ▄▄▄▄▄▄▄▄▄▄ ¶
       å░░░▄\░░/▄▐  
      å░▒▒<\° ▒°/>▌ 
     å░▒▒▒▒╔════╗░▐ 
    å▓▓▓▓▓▓╠████╣░▌ 
   å▒▒▒░░░░║││││║▐  
 _▐░░▒▒▒▒▒▓■┴┘└┴■▌_ 
/░▌▓▓▓▓░▒░▒▒░▒▒▒▐░░▬
<░▐▒_▒▒_▒_▒__▒_▒▌░░\
<£░░£░£££░░░££░£░££/
/\\/\/\/\/\/\/\/\//\
"
;}}
    #endregion

    #region PINSS

    public string PINSS_SML {
        get { return @"
¶ÿcC¶
 ▌╤╤,
=ë,,å
"
;}}
    public string PINSS_MID {
        get { return @"
¶,cCC ¶
 ▐_╤_╤<
  ï░~░▌
.┌┌ë,å┐
"
;}}
    public string PINSS_BIG {
        get { return @"
¶ ▄┐┐┐┐ ¶
 å~////  
 ▀▄▄╤ ╤▄<
  Æ█┴▀┴█æ
┌┌┌▀▄▄▀┐┐
"
;}}
    /// <summary>
    /// Commas, backticks and degree signs in the lower rows are ordinary characters inside the
    /// literal.
    /// </summary>
    public string PINSS_PROFILE {
        get { return @"
¶    ▄┐┐┐┐┐        ¶
    å║\\\\\\        
    ë║░░░░          
    █ë//////        
   █▄▀┘┘┘┘┘         
    ▀▄  ╤  ╤ ▄▀<    
     █▀▄┴▄▄┴▄▀▄     
  ÿ──█▄,░°∙░`▄█──ö  
  │ ÿ─█▄∙,`°▄█─ö │  
 ÿ│ │ ÿ─█▄▄█─ö │ │ö 
<■\ ■ ■      ■ ■ Æ■>
"
;}}
    #endregion

    #region BLOATED

    public string BLOATED_SML {
        get { return @"
¶▄▄▄¶
▌■░■▐
▌▄▄▄▐
"
;}}
    public string BLOATED_MID {
        get { return @"
¶▄▄▄▄▄¶
▌ ■░■ ▐
▌░▀▀▀░▐
▌▄▄▄▄▄▐
"
;}}
    public string BLOATED_BIG {
        get { return @"
¶▄▄▄▄▄▄▄¶
▐ ■ ░░■ ▌
▐ ░░ ░  ▌
▐▄▌▀▀▀▐░▌
¶▐▄▄▄▄▄▌¶
"
;}}
    public string BLOATED_PROFILE {
        get { return @"
¶ ▄▄▄▄▄▄▄▄▄▄▄▄▄    ¶
 ▐  ░ ░ ░ ░░░  ▌    
▐  ■ ░ ░ ░ ░ ■  ▌   
▐  ░░ ░░  ▐░░░▄ ▌   
▐ ░░  ░░   ░░▄░▄▌   
▐░▄░█■■■\/■■■░░░▌   
▌░░▐█████████▌░▄░▌  
▐▄░▌          ▌░▄▌  
▐░▐███████████▐░▌   
 ▐█▌░░░░░░░░░░▌█▌   
¶ ▀▀▀▀▀▀▀▀▀▀▀▀▀    ¶
"
;}}
    #endregion

    #region TAR

    public string TAR_SML {
        get { return @"
¶▄▄▄¶
▐∙░∙▌
▌▄▄▄▐
"
;}}
    public string TAR_MID {
        get { return @"
¶ ▄▄▄ ¶
 ▌∙░∙▐ 
▐░▀▀▀░▌
▌▄▄▄▄▄▐
"
;}}
    public string TAR_BIG {
        get { return @"
¶ ▄▄▄▄▄ ¶
 ▐∙▄░░∙▌ 
 ▌░░▄░▄▐ 
▐▄▌▀▀▀▐░▌
¶▐▄▄▄▄▄▌¶
"
;}}
    /// <summary>
    /// The last six rows repeat BLOATED_PROFILE's rows exactly. Only the upper five rows differ.
    /// </summary>
    public string TAR_PROFILE {
        get { return @"
¶   ▄▄▄▄▄▄▄▄▄      ¶
   ▐░▄░█░▄░░░▌      
  ▐∙▄░▄░▄░▄░▄∙▌     
 ▐▄░░▄░░▄▄▐░░░▄▌    
 ▐░░▄▄░░▄▄▄░░▄░▄▌   
▐░▄░█■■■\/■■■░░░▌   
▌░░▐█████████▌░▄░▌  
▐▄░▌          ▌░▄▌  
▐░▐███████████▐░▌   
 ▐█▌░░░░░░░░░░▌█▌   
¶ ▀▀▀▀▀▀▀▀▀▀▀▀▀    ¶
"
;}}
    #endregion

    #region SKULLGUNNER

    public string SKULLGUNNER_SML {
        get { return @"
▐▐█▌▌
/∙▓∙\
¶▌σ▐¶
"
;}}
    public string SKULLGUNNER_MID {
        get { return @"
¶▌▌█▐▐¶
/▐∙▓∙▌\
  ▌σ▐  
¶▐  ▌ ¶
"
;}}
    public string SKULLGUNNER_BIG {
        get { return @"
¶▐▐▌█▐▌▌¶
/\▌∙▓∙▐/\
  ▐▄▄▄▌  
   ▌σ▐   
¶ ▐  ▌  ¶
"
;}}
    public string SKULLGUNNER_PROFILE {
        get { return @"
¶  ▐▌▌█▌██▐█▐▐▌    ¶
 _  ▐░▐░▌▐░▌░▌  _   
█σ▀σ█▐▀∙▐▌∙▀▌█σ▀σ▀▄ 
■   ▐░▓▓▌▐▓▓░▌    ■ 
     ■█▌██▐█■       
      ▐▄▄▄▄▌        
      ▐░σσ▐░        
       ▐░  ▐░       
      ▐░    ▐░      
     ▐░     ▐░      
¶    █≡█    █≡█    ¶
"
;}}
    #endregion

    #region POLYGORM

    public string POLYGORM_SML {
        get { return @"
¶▄▄▄¶
▀▄░▀▄
█▄▄█▀
"
;}}
    public string POLYGORM_MID {
        get { return @"
¶ ▄ ▄ ¶
▄▄▀▀▀█ 
▄█▒░░▀█
█▄▄▄▄▀▀
"
;}}
    public string POLYGORM_BIG {
        get { return @"
¶ ▄ ▄ ▄ ¶
▄▄▀▀▀▀█  
█▄   ▄▀█▄
▄▄█▀░▒░█▄
█▄▄▄▄▄▄▀¶
"
;}}
    public string POLYGORM_PROFILE {
        get { return @"
¶    ▄ ▄ ▄ ▄ ▄ ▄   ¶
     █▀▀▀▀▀▀▀▀▀█    
 ▄ ▄ █     ▓   █▄   
██████  ▓      █    
▓ ▓      ▓   ▓ █▄   
█     █▀█  █▀█ █▄▄  
▀▀▀▀▄▓          ▓█▄ 
▄ ▄ █ ▒░▒░▒░▒░▒  █  
█▀▀▀▀ ▓      ▓   █▄ 
█▄▄▄▄▄▄▄▄▄▄▄▄▄▄▀▀▀  
¶ ▀ ▀ ▀ ▀ ▀ ▀ ▀    ¶
"
;}}
    #endregion

    #region CORE

    /// <summary>
    /// CORE defines only the SML, MID and BIG sizes, with no PROFILE text.
    /// </summary>
    public string CORE_SML {
        get { return @"
/┬─┬\
▌≡░≡▐
\┴─┴/
"
;}}
    /// <summary>
    /// The two middle rows are identical, which makes a 7 by 4 shape symmetric top to bottom apart
    /// from its corner characters.
    /// </summary>
    public string CORE_MID {
        get { return @"
/┬─■─┬\
▌{>░<}▐
▌{>░<}▐
\┴─■─┴/
"
;}}
    public string CORE_BIG {
        get { return @"
/┬──┬───\
├{\▄■▄/}┤
■{\░░░/}■
├{/▀■▀\}┤
\┴──┴──┴/
"
;}}
#endregion

}
