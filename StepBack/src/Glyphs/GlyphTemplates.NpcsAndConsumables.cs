/*
 * Supplies fixed text-art templates for characters and consumable items as get-only string
 * properties. Each getter simply returns a verbatim literal, so reading one has no side effects
 * and yields the same interned string on every call. Templates that share a name prefix come in
 * size steps: SML is laid out as 3 rows of 5 cells, MID as 4 rows of 7, BIG as 5 rows of 9 and
 * PROFILE as 11 rows of 20. Trailing spaces pad short rows to full width. Each literal opens and
 * closes with a line break, so splitting on line breaks gives an empty first and last entry around
 * the art rows.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {

        /// <summary>
        /// A 20-wide, 11-row profile whose edge cells are not all ¶: the top row starts and ends
        /// with ¶, but the last row starts with #.
        /// </summary>
        public string FRIENDTREE_PROFILE
        {
            get
            {
                // A verbatim literal keeps every backslash as written, so each \\ here is two
                // cells. The top row is ¶, two spaces, eight slash and angle cells, \\, >>, \\,
                // two spaces and ¶, which is 1+2+8+2+2+2+2+1 = 20. Turning this into a regular
                // literal would halve the backslashes and shorten the row.
                return @"
¶  </<</<</\\>>\\  ¶
  <<</<\/\/\/\/\>>  
 <//<\░▓░░▓░▓░▓▌>\▄ 
#▄<</▐░▓░░▓░▓░▓▌>>\>
<<▀▄<▐░▓░░▓░▓░▓▌>\>\
</<<▀ï)░▓░▓░░░▓▌>\>>
<<</</░░▓░▓░▓░▓▌\\>\
</<<<▐░▓░░▓░▓░▓▌>>▄#
<</<</░▓░░▓░░▓(ç▀▀>>
   ▄▀ï)▓░▓░░▓░░▌    
#▀▀  ▐░▓░▓░▓░▓░▌   ¶
";
            }
        }

        /// <summary>
        /// The smallest CITYGUARD grid. ¶(▓)¶ is exactly five cells: ¶, (, ▓, ) and ¶.
        /// </summary>
        public string CITYGUARD_SML
        {
            get { return @"
¶(▓)¶
▀▒Ç▒▀
¶▄-▄¶
"; }
        }
        /// <summary>
        /// The MID step adds one row and two columns over SML. A short row such as ' ▀≡-≡  ' keeps
        /// two trailing spaces to reach width 7, so an editor that trims trailing whitespace would
        /// narrow it.
        /// </summary>
        public string CITYGUARD_MID
        {
            get { return @"
¶ (▓) │
 Ä▒Ç▒ì╪
 ▀≡-≡  
¶ ▄ ▄ ¶
"; }
        }
        /// <summary>
        /// The BIG step is 5 rows of 9. The row ' ΩæÇ▒ÇÆ─ ' is one leading space, seven art cells
        /// and one trailing space.
        /// </summary>
        public string CITYGUARD_BIG
        {
            get { return @"
¶  (▓) │¶
  Ä▒Ç▒¥│ 
 ΩæÇ▒ÇÆ─ 
   ≡σ≡   
¶ ▄▌ ▐▄ ¶
"; }
        }
        /// <summary>
        /// The letter G is an ordinary cell in the middle row ▀█G█▀ and counts toward its five
        /// cells.
        /// </summary>
        public string GUARD_SML
        {
            get { return @"
¶▒█▒¶
▀█G█▀
¶█▀█¶
"; }
        }
        /// <summary>
        /// ▄▄▓█▓▄▄ fills all 7 cells with no padding. In the first row, ¶ ▄ ▄ ¶, the spaces are
        /// part of the art.
        /// </summary>
        public string GUARD_MID
        {
            get { return @"
¶ ▄ ▄ ¶
▄▄▓█▓▄▄
▀▀█G█▀▀
¶▓█▀█▓¶
"; }
        }
        public string GUARD_BIG
        {
            get { return @"
¶  █▄█  ¶
   ▓█▓   
 █▀█G█▀█ 
  ▄▀▀▀▄  
¶▓█▓ ▓█▓¶
"; }
        }
        /// <summary>
        /// The first row is ¶, 5 spaces, 3 blocks, 2 spaces, 3 blocks, 5 spaces and ¶, which is
        /// 1+5+3+2+3+5+1 = 20 cells.
        /// </summary>
        public string GUARD_PROFILE
        {
            get { return @"
¶     ███  ███     ¶
      ▓██████▓      
      ▓▀▀██▀▀▓      
▄▄▄▄  ▓░████░▓  ▄▄▄▄
░███░███▓░░▓███░███░
██░▀▀▀▀█▓GD▓█▀▀▀▀░██
▀▀▀   ░█▓░░▓█░   ▀▀▀
     ░██▀▀▀▀██░     
    ░██░    ░██░    
   ▓███▓    ▓███▓   
¶  ▓░▄█▓    ▓█▄░▓  ¶
"; }
        }
        /// <summary>
        /// The COMMANDER sizes follow the same 5, 7 and 9 widths as CITYGUARD, with art in the
        /// outer columns instead of padding.
        /// </summary>
        public string COMMANDER_SML
        {
            get { return @"
¶[▓]│
▼▒Ç▒╪
¶▄σ▄¶
"; }
        }
        /// <summary>
        /// The first column holds art cells such as ░, ▓ and ▀, so these rows reach 7 cells without
        /// leading spaces.
        /// </summary>
        public string COMMANDER_MID
        {
            get { return @"
¶ [▓] │
░▐▒Ç▒▄╪
▓▐≡σ≡  
▀æ▄ ▄ ¶
"; }
        }
        public string COMMANDER_BIG
        {
            get { return @"
¶  [▓] │¶
▐░▐▒Ç▒▌│ 
▐▓▐Ç▒Çâ╪ 
Æ▀æ≡σ≡   
¶ ▄▌ ▐▄ ¶
"; }
        }
        /// <summary>
        /// In the bottom row ¶▄ ▄¶, the centre space is a real cell and must stay for the row to
        /// remain 5 wide.
        /// </summary>
        public string RAMON_SML
        {
            get { return @"
¶ ░ ¶
▀▌▒▐▀
¶▄ ▄¶
"; }
        }
        public string RAMON_MID
        {
            get { return @"
¶  ░  ¶
■▀▌▒▐▀■
  ░σ░  
¶ ▄ ▄ ¶
"; }
        }
        public string RAMON_BIG
        {
            get { return @"
¶   ░   ¶
 ▄▀▌▒▐▀▄ 
 `▀ì$Ä▀` 
   ░σ░   
¶ ▄│ │▄ ¶
"; }
        }
        /// <summary>
        /// Inner rows are centred with spaces. For example, '      ▌()()()▐      ' is six spaces,
        /// eight art cells and six spaces, totalling 20.
        /// </summary>
        public string RAMON_PROFILE
        {
            get { return @"
¶     ▄▄▄▄▄▄▄▄     ¶
      ▌()()()▐      
      ▌)()()(▐      
     ▐ç░░░░░░░▌     
     ç▀Φ[__/\_]     
     ì░░▒▒░∙)░▐     
      ▐░░■■■■░▌     
       σ▌░▒░▐σ      
       ▐▐███▐▌      
 ▌°≈ÉÉÉo≈ÉÉÉ≈oÉÉÉ°▐ 
▌≡░≡░▓▓½▒▒▒▒▒º▓░≡░≡▐
"; }
        }
        /// <summary>
        /// The braces { and } are plain art cells. In a verbatim literal only a double quote needs
        /// escaping, so braces and backslashes need nothing.
        /// </summary>
        public string BIP_SML
        {
            get { return @"
¶╧▒┴¶
}╡╫╞{
┌┤σ├┐
"; }
        }
        public string BIP_MID
        {
            get { return @"
¶ ╧▒┴ ¶
}═╡╫╞═{
  ╡σ╞  
¶┌┤ ├┐¶
"; }
        }
        public string BIP_BIG
        {
            get { return @"
¶V ╧▒┴  ¶
 é═╡╫╞═ä 
   ╠⌂╣}æ 
   ╡σ╞   
¶ ┌┤ ├┐ ¶
"; }
        }

        /// <summary>
        /// Most rows end in long runs of trailing spaces. The second row is a single ▓ padded with
        /// spaces to 20 cells.
        /// </summary>
        public string HARRY_PROFILE
        {
            get { return @"
¶                  ¶
▓                   
 ▓▓▓▓▐▐▓▌▓▓▌▓▌      
  ▓▓▐░░___)░__)     
  ▓ç░░▓▐■▐▒▓▐■▌     
  ▓ì░░▓▒▓▒▓}▓▒▐     
   ▓▐░░▓▓▓▀▀▓░▌     
     ▐░▓▓▒▓▓░▌      
 ____-▌░░▒▓▒▐-____  
▬▒▒▒▒~▀▀▀▄▓▄▀~▒▒▒▒▒▬
▓▓▓│▒▒▒▒▒▒║▒▒▒▒▒│▓▓▓
"; }
        }

        /// <summary>
        /// Much of this layout matches HARRY_PROFILE, with shades such as ▒ and ░ in place of ▓.
        /// Each is its own literal, so an edit to one does not reach the other.
        /// </summary>
        public string LARRY_PROFILE
        {
            // The second row is nothing but spaces. It must keep its full 20 cells so the grid
            // stays 11 rows of equal width.
            get { return @"
¶                  ¶
                    
    ▒▐▐▒▌▒▒▌▒▌      
   ▒▐░░___)░__)     
  ▒ç░░▓▐■▐▒▓▐■▌     
  ▒ì░░▓▒▓▒▓}▓▒▐     
 ▒▒▒▐░░▓▓▀▀▀▀░▌     
▒    ▐░▓▓▒▓▓░▌      
 ____-▌░░▒▓▒▐-____  
▬░░░░~▀▀▀▄▓▄▀~░░░░░▬
▓▓▓│░░░░░░║░░░░░│▓▓▓
"; }
        }

        /// <summary>
        /// Every glyph in these templates, ƒ included, is a single UTF-16 char. So a row's string
        /// length equals its cell count, apart from the line breaks.
        /// </summary>
        public string ROBYN_SML
        {
            get { return @"
¶▓░▓¶
▀▌ƒ▐▀
¶▄σ▄¶
"; }
        }
        public string ROBYN_MID
        {
            get { return @"
¶ ▓░▓ ¶
φ░▌ƒ▐░φ
  ▒σ▒  
¶ ▄ ▄ ¶
"; }
        }
        public string ROBYN_BIG
        {
            get { return @"
¶  ▓░▓  ¶
 φ░▌ƒ▐░φ 
   ì⌂Ä   
   ▒σ▒   
¶ ▄▌ ▐▄ ¶
"; }
        }
        public string ROBYN_PROFILE
        {
            // The top row is ¶, six spaces, eight letters, four spaces and ¶, which is 1+6+8+4+1 =
            // 20.
            get { return @"
¶      åëåëåëåë    ¶
      åëë▌åëë▐ë     
     ë▌ëå▀ë▀ë▀å     
     ë▐░░░░░░▐      
     =≡≡≡≡≡≡≡≡▌     
     ì░░▒▒▒ê▒▒▐     
      ▐░░──∩─▒▌     
       σ▌░▓░▐σ      
      _▄▌ ░ ▐▄_     
▄▀▀▀▀▐▐▀▀▀▄▄▀▀▌▌▀▀▀▄
▒░░░░║~ƒƒƒ▌▐ƒƒ~║░░░░
"; }
        }

        public string STANLAR_SML
        {
            get { return @"
¶▲▓▲¶
▀▌Σ▐▀
¶▄σ▄¶
"; }
        }
        public string STANLAR_MID
        {
            get { return @"
¶ ▲▓▲ ¶
Ω▀▌Σ▐▀Ω
  █σ█  
¶ ▄ ▄ ¶
"; }
        }
        /// <summary>
        /// Middle dots · fill the first and last columns of the second and third rows instead of
        /// spaces, keeping the 9-cell width.
        /// </summary>
        public string STANLAR_BIG
        {
            get { return @"
¶ ▲▲▓▲▲ ¶
·▄▀▌Σ▐▀▄·
·Ω ì:Ä Ω·
   █σ█   
¶ ▄▓ ▓▄ ¶
"; }
        }

        public string STANLAR_PROFILE
        {
            // The tenth row '/■■É■░░▀\\▓▓/▀░░■É■\' has a doubled backslash in the middle and a
            // single one at the end. All three are literal cells here, giving 8+2+2+1+6+1 = 20.
            get { return @"
¶                  ¶
                    
       ▒░▒░▒░       
      █▓▓▓▓▓▓▒      
     █▓▓▌○▌▒▐○▌     
     █▒▓▓▓▓ê▓▓▒     
      █▓▓σσσσ▓▒     
       █▒▓▓▓▓▒      
 ▲▲ ▲  ◄■░■░■►  ▲ ▲ 
/■■É■░░▀\\▓▓/▀░░■É■\
░▒▒▒▒▌≡≡≡≡▐■:■:▐▒▒▒░
"; }
        }

        public string CITIZEN_SML
        {
            get { return @"
¶ ▄ ¶
▀▀C▀▀
¶█▀█¶
"; }
        }
        /// <summary>
        /// The first row is ¶, five spaces and ¶, which is 7 cells with a blank interior.
        /// </summary>
        public string CITIZEN_MID
        {
            get { return @"
¶     ¶
   █   
▀▀█C█▀▀
¶ █ █ ¶
"; }
        }
        public string CITIZEN_BIG
        {
            get { return @"
¶       ¶
    █    
 ▀▀█C█▀▀ 
  ▄▀▀▀▄  
¶ █   █ ¶
"; }
        }
        public string CITIZEN_PROFILE
        {
            // The letters CZ in the fifth row take two of its 20 cells, with eight blocks on each
            // side and a single space at each end.
            get { return @"
¶                  ¶
        ████        
        ▀██▀        
 ▄▄▄▄▄▄██████▄▄▄▄▄▄ 
 ████████CZ████████ 
       ██░░██       
       ██████       
      ██    ██      
     ██      ██     
    ██        ██    
¶   ██        ██   ¶
"; }
        }
        /// <summary>
        /// Every cell of the GHOST templates is ¶. The sizes differ only in grid dimensions: 3×5
        /// here, then 4×7, 5×9 and 11×20.
        /// </summary>
        public string GHOST_SML
        {
            get { return @"
¶¶¶¶¶
¶¶¶¶¶
¶¶¶¶¶
"; }
        }
        public string GHOST_MID
        {
            get { return @"
¶¶¶¶¶¶¶
¶¶¶¶¶¶¶
¶¶¶¶¶¶¶
¶¶¶¶¶¶¶
"; }
        }
        public string GHOST_BIG
        {
            get { return @"
¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶
"; }
        }
        public string GHOST_PROFILE
        {
            // Eleven rows of twenty ¶ give 220 art cells between the line breaks.
            get { return @"
¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶
¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶¶
"; }
        }

        public string PARTY_SML
        {
            get { return @"
¶▓▓▓¶
▀█P█▀
¶█▀█¶
"; }
        }
        public string PARTY_MID
        {
            get { return @"
¶ ▓▓▓ ¶
  ▀▄▀  
▀▀█P█▀▀
¶ █▀█ ¶
"; }
        }
        public string PARTY_BIG
        {
            get { return @"
¶  ▓▓▓  ¶
  ░▄█▄░  
 ▀▀█P█▀▀ 
  ▄▀▀▀▄  
¶ █   █ ¶
"; }
        }
        /// <summary>
        /// The letters PT sit in the centre of the fifth row and take two of its 20 cells.
        /// </summary>
        public string PARTY_PROFILE
        {
            get { return @"
¶       ▓▓▓▓       ¶
       ░▄██▄░       
       ░████░       
       ▄▄██▄▄       
 ▓██████▓PT▓██████▓ 
  ▀▀▀▀▀█▓░░▓█▀▀▀▀▀  
      ░██████░      
     ░██▓  ▓██░     
    ░██▓    ▓██░    
   ░██▓      ▓██░   
¶  ░██▓      ▓██░  ¶
"; }
        }

        public string ENEMY_SML
        {
            get { return @"
¶░░░¶
▓▓E▓▓
¶█▀█¶
"; }
        }
        public string ENEMY_MID
        {
            get { return @"
¶ ░░░ ¶
▓▓▓▓▓▓▓
 ▀▓E▓▀ 
¶ █▀█ ¶
"; }
        }
        public string ENEMY_BIG
        {
            get { return @"
¶ ░░░░░ ¶
  ░▄░▄░  
 ▓▓█E█▓▓ 
  ▄▀▀▀▄  
¶░█░ ░█░¶
"; }
        }
        /// <summary>
        /// The third row, '     ░█ ▀██▀ █░     ', keeps its inner spaces as art and pads five
        /// spaces on each side.
        /// </summary>
        public string ENEMY_PROFILE
        {
            get { return @"
¶      ░░░░░░      ¶
     ░░░░░░░░░░     
     ░█ ▀██▀ █░     
     ░░░░░░░░░░     
 ▓ █▓░░░░░░░░░░▓█ ▓ 
 ▓▓▓█▓██░██░██▓█▓▓▓ 
  ▓▓▓  █░██░█  ▓▓▓  
       █░██░█       
    ░█░█░  ░█░█░    
   ░███      ███░   
¶  ░███      ███░  ¶
"; }
        }

        public string UNIVERSAL_PROFILE
        {
            // Below the first row, each row holds sixteen characters between two-space margins,
            // 2+16+2 = 20. The first row holds fourteen, from Q to ^, between ¶ plus two spaces on
            // each side. Its single backslash is one cell because the literal is verbatim.
            get { return @"
¶  QRSTUVWXYZ[\]^  ¶
  `abcdefghijklmno  
  pqrstuvwxyz{|}~⌂  
  ÇüéâäàåçêëèïîìÄÅ  
  ÉæÆôöòûùÿÖÜ¢£¥₧ƒ  
  áíóúñÑªº¿⌐¬½¼¡«»  
  ░▒▓│┤╡╢╖╕╣║╗╝╜╛┐  
  └┴┬├──╞╟╚╔╩╦╠══╧  
  ╨╤╥╙╘╒╓╫╪┘┌█▄▌▐▀  
  αßΓπΣσµτΦΘΩδ∞φε∩  
¶  ±≥≤⌠⌡÷≈°∙·√ⁿ²■  ¶
"; }
        }
        /// <summary>
        /// ┌───┐ is two corners plus three dashes, which is 5 cells. The MID and BIG frames widen
        /// the interior to 5 and 7 cells.
        /// </summary>
        public string CONSUMABLE_SML
        {
            get { return @"
┌───┐
│ C │
└───┘
"; }
        }
        public string CONSUMABLE_MID
        {
            get { return @"
┌─────┐
│CNS░░│
│░░░░░│
└─────┘
"; }
        }
        public string CONSUMABLE_BIG
        {
            // The label is split as CONSU and MABLE over two rows, each padded with ░░ to fill the
            // 7-cell interior.
            get { return @"
┌───────┐
│CONSU░░│
│MABLE░░│
│░░░░░░░│
└───────┘
"; }
        }
        public string CONSUMABLE_PROFILE
        {
            // Four spaces, an 11-cell frame and five trailing spaces make 20. The label is cut to
            // CONSUMABL because the frame interior holds only 9 cells.
            get { return @"
¶                  ¶
                    
    ┌─────────┐     
    │CONSUMABL│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    │░░░░░░░░░│     
    └─────────┘     
                    
¶                  ¶
"; }
        }

        public string FLOWER_SML
        {
            get { return @"
¶ á ¶
 á☼á 
¶ ╣ ¶
"; }
        }
        public string FLOWER_MID
        {
            get { return @"
¶░ á ░¶
  á☼á  
 ░ ╟ ░ 
¶  ║  ¶
"; }
        }
        /// <summary>
        /// Symbols such as ¬, Ñ, ½ and º serve here as single picture cells within the 9-wide rows.
        /// </summary>
        public string FLOWER_BIG
        {
            get { return @"
¶░á á á░¶
  á¬☼Ñá  
 ░á½░ºá░ 
    ╣    
¶   ║   ¶
"; }
        }
        public string FLOWER_PROFILE
        {
            // The stem runs down the centre columns in the lower rows, and ◄ and ► each sit beside
            // it in their own cell.
            get { return @"
¶   á     ░     á  ¶
     ░áá ááá áá░    
     ááá▄ÿ▄ö▄ááá    
      ░áá▐☼▌áá░     
     ááá▀Æ▀æ▀ááá    
     ░áá░½╫º░áá░    
    á     ╣     á   
         ◄╫         
          ╟         
          ╟►        
¶         ║        ¶
"; }
        }

        /// <summary>
        /// The letters W and M are plain picture cells centred in the top and bottom rows.
        /// </summary>
        public string CANDY_SML
        {
            get { return @"
¶ W ¶
 ▐▒▌ 
¶ M ¶
"; }
        }
        public string CANDY_MID
        {
            get { return @"
¶  W  ¶
  ▐▒▌  
  ▐▓▌  
¶  M  ¶
"; }
        }
        public string CANDY_BIG
        {
            get { return @"
¶   W   ¶
  ▐▒▓▒▌  
  ▐▓♦▓▌  
  ▐▒▓▒▌  
¶   M   ¶
"; }
        }
        /// <summary>
        /// The first and last rows place six symbols between ¶ and spaces, 1+6+6+6+1 = 20.
        /// </summary>
        public string CANDY_PROFILE
        {
            get { return @"
¶      ½¥«¡₧º      ¶
        █░░█        
     ██████████     
     █▒▓▒▓▒▓▒▓█     
     █▓▒▓▲▲▒▓▒█     
     █▒▓◄♦♦►▒▓█     
     █▓▒▓▼▼▒▓▒█     
     █▒▓▒▓▒▓▒▓█     
     ██████████     
        █░░█        
¶      «ù½º¢¡      ¶
"; }
        }

        public string APPLE_SML
        {
            get { return @"
¶ ╒ ¶
▐▒░░▌
¶σ^σ¶
"; }
        }
        public string APPLE_MID
        {
            get { return @"
¶  ╒  ¶
▐░▒░▒░▌
▐░░▒░░▌
¶σσ^σσ¶
"; }
        }
        /// <summary>
        /// The bottom row, ¶σσσ σσσ¶, keeps a space at its centre cell, which is part of the 9-cell
        /// art.
        /// </summary>
        public string APPLE_BIG
        {
            get { return @"
¶   ╒á  ¶
▐░░░░░░░▌
▐▓▒░▒░▒░▌
▐▒░▒▓░░░▌
¶σσσ σσσ¶
"; }
        }
        public string APPLE_PROFILE
        {
            get { return @"
¶         ╒ááá     ¶
         ¿╠á        
   █████ ╢╢ █████   
  █▓▓▒▓░█Ææ█░░▒░▒█  
 █▒▓▓░▓░░░░░░▒░ÇÇ░█ 
 █▓░▓▒▓▒▓▓▓░░░░ÇÇ░█ 
 █░▒▓▓▓▓▒▓▒░░░░░▒░█ 
 █░▓▓▓▓▓░▓░▓░▒░▒░░█ 
  █░░░▓▒▓▓▓░▓▓░░░░█ 
   █░░░░░░█░░░░░██  
¶   ██████ █████   ¶
"; }
        }

        public string VIAL_SML
        {
            // The last row is ¶, three spaces and ¶. The blank middle must stay to hold width 5.
            get { return @"
¶ ▄ ¶
  ░  
¶   ¶
"; }
        }
        public string VIAL_MID
        {
            get { return @"
¶  ▄  ¶
  ▐░▌  
  ▐░▌  
¶  ~  ¶
"; }
        }
        public string VIAL_BIG
        {
            get { return @"
¶   ▄   ¶
   ▐░▌   
   ▐░▌   
   ▐░▌   
¶   ~   ¶
"; }
        }
        public string VIAL_PROFILE
        {
            get { return @"
¶       ▄▀▀▀▀▀▄    ¶
        ▌ΘµΘµΘ▐     
        ▌µ■φ■µ▐     
       █▌▄▄▄  ▐     
      █░░▒▒░▀█▀     
     █░░▒▒░░█       
    █░░▒▒░░█        
   █░▓▒▒░░█         
  █░░▓▒░░█          
   █░░░░█           
¶   ████           ¶
"; }
        }

        /// <summary>
        /// Here ¶ fills both top corners and the bottom-right cell but not the bottom-left one,
        /// which is █.
        /// </summary>
        public string POTIONJUG_SML
        {
            get { return @"
¶  _¶
█♥█▐ 
███ ¶
"; }
        }
        public string POTIONJUG_MID
        {
            get { return @"
¶     ¶
▄▓▓▓▄▄ 
█░♥░█▐ 
█████ ¶
"; }
        }
        public string POTIONJUG_BIG
        {
            get { return @"
¶       ¶
▄▒▓▒▓▒▄▄ 
█░░♥░░█▐ 
█░░░░░█  
¶█████  ¶
"; }
        }
        public string POTIONJUG_PROFILE
        {
            get { return @"
¶                  ¶
                    
▄▓▒▓▒▓▒▓▒▓▒▓▒▓▄     
█▒░░░░░░░░░░░▒██████
█▒░▓▓▓░░░▓▓▓░▒█▓▓▓▓█
█▒░▓▓▓▓▒▓▓▓▓░▒█   ▓█
█▒▒▒▓▓▓▓▓▓▓▒░▒█   ▓█
█▒▒░░▓▓▓▓▓░░▒▒█   ▓█
█▒▒▒░░▓▓▓░░▒▒▒█   ▓█
█▒▒▒▒▒▒▓▒▒▒▒▒▒█     
¶█████████████     ¶
"; }
        }

        /// <summary>
        /// The first row starts with ▄ rather than ¶, and ▄▓▓▄▄ fills all five cells.
        /// </summary>
        public string JUICEPOTION_SML
        {
            get { return @"
▄▓▓▄▄
█░+█▐
████¶
"; }
        }
        public string JUICEPOTION_MID
        {
            get { return @"
▄▓▓▓▓▄¶
█░▒+▒█▄
█▒░▒░█▐
██████¶
"; }
        }
        public string JUICEPOTION_BIG
        {
            get { return @"
▄▒▓▒▓▒▓▄¶
█░░▓▓░░█▄
█░▓▓▓▓░█▐
█░░▓▓░░█ 
¶██████ ¶
"; }
        }
        public string JUICEPOTION_PROFILE
        {
            get { return @"
¶                  ¶
▄▒▓▒▓▒▓▒▓▒▓▒▓▒▓▒▄   
▐█▒▓▒▓▒▓▒▓▒▓▒▓▒█▌   
█▒▀▀▀▀▀▀▀▀▀▀▀▀▀▒▐███
█▒░░▒░░██▒░▒░▒░░▐▓██
█▒░▒░░▒██▒░░░▒░░█ ▓█
█▒▒░████████░▒░▒█ ▓█
█▒▒░░░▒██▒░░░░▒▒█ ██
█▒▒▒░░░██░░░░▒▒▒█   
█▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒█   
¶███████████████   ¶
"; }
        }

        /// <summary>
        /// The letters ï and ç alternate across the edge cells instead of spaces.
        /// </summary>
        public string CHUGPOTION_SML
        {
            get { return @"
¶ï≡ç¶
ç░+░ï
ï■░■ç
"; }
        }
        public string CHUGPOTION_MID
        {
            get { return @"
¶ ï≡ç ¶
ÿ▄▌░▐▄ö
▌░░+░░▐
ïìφ░φÄç
"; }
        }
        public string CHUGPOTION_BIG
        {
            get { return @"
¶  ï≡ç  ¶
 ÿ▄Ä░ì▄ö 
çæ░░▓░░Æï
▌░░▓▓▓░░▐
ìö■░▓░■ÿÄ
"; }
        }

        public string CHUGPOTION_PROFILE
        {
            get { return @"
¶     ▄ΘΘΘΘΘΘ▄     ¶
      ▀▀ΘΘΘΘ▀▀      
       Ä▒≡≡▒ì       
   ████░░░░░░████   
  █░░░▒░░██░░▒░░░█  
 █░░▒▒░░▒██▒░░░░▓░█ 
█░░▒▓▒███▐▌███░░▒░░█
█░░▒▒▒░░▒██▒░▒▒▒▒░░█
 █░░░░▒░░██░░▒▓▒░░█ 
  █░░░░░░░░░░░░░░█  
¶  ██████████████  ¶
"; }
        }

        public string BARRELPOTION_SML
        {
            // The corner cells hold ₧, ¥, ¢ and ù rather than ¶.
            get { return @"
₧│Θ│¥
░░+░░
¢│Θ│ù
"; }
        }
        public string BARRELPOTION_MID
        {
            get { return @"
₧│Θ│Θ│¥
█│Θ│Θ│█
░░░+░░░
¢│Θ│Θ│ù
"; }
        }
        public string BARRELPOTION_BIG
        {
            get { return @"
₧▀│▀│▀│▀¥
█Θ│Θ│Θ│Θ█
░░░░+░░░░
█Θ│Θ│Θ│Θ█
¢▄│▄│▄│▄ù
"; }
        }
        public string BARRELPOTION_PROFILE
        {
            // The first and last rows put ¶ at both ends around 18 inner cells, 1+18+1 = 20.
            get { return @"
¶₧▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀▀¥¶
█σσ╤σσσσσ╤σσσσσσ╤σσ█
█▓Θ│ΘΘ▓ΘΘ│ΘΘ▓ΘΘ▓│Θ▒█
█▒Θ│ΘΘ▓ΘΘ▓ΘΘ▓ΘΘ▓│Θ▓█
▌░░░░░░░░█░░░░░░░░░▐
▌░░░░░▓█████▓░░░░░░▐
▌░░░░░░░░█░░░░░░░░░▐
▌▒Θ│ΘΘ▓ΘΘ▓ΘΘ▓ΘΘ▓│Θ▓▐
█▓Θ│ΘΘ▓ΘΘ│ΘΘ▓ΘΘ▓│Θ▒█
█▬▬∩▬▬▬▬▬∩▬▬▬▬▬▬∩▬▬█
¶¢▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄▄ù¶
"; }
        }

        public string ILLIUMAPPLE_SML
        {
            get { return @"
¶ /▲¶
 ÄÅì 
¶ï█ç¶
"; }
        }
        public string ILLIUMAPPLE_MID
        {
            get { return @"
¶  /▲ ¶
 ÄÅÅÅì 
 ÅÅÅÅÅ 
¶ïÅÅÅç¶
"; }
        }
        /// <summary>
        /// Each size widens the body by two cells. In the BIG rows 'èÅÅÅÅÅà', a space pads each
        /// side to 9.
        /// </summary>
        public string ILLIUMAPPLE_BIG
        {
            get { return @"
¶   /▲  ¶
  ÄÅÅÅì  
 èÅÅÅÅÅà 
 èÅÅÅÅÅà 
¶ ïÅÅÅç ¶
"; }
        }
        public string ILLIUMAPPLE_PROFILE
        {
            get { return @"
¶          /◄¥     ¶
         /│         
     îÄÅì││ÄÅìî     
   îÄÅÅÅÅÅÅÅÅÅÅìî   
  ÄÅÅÅÅÅÅÅÅÅÅÅÅÅÅì  
  ÅÅÅÅÅÅÅÅÅÅÅÅÅÅÅÅ  
  ÅÅÅÅÅÅÅÅÅÅÅÅÅÅÅÅ  
  ÅÅÅÅÅÅÅÅÅÅÅÅÅÅÅÅ  
  ïÅÅÅÅÅÅÅÅÅÅÅÅÅÅç  
   âïÅÅÅÅÅÅÅÅÅÅçâ   
¶    âïÅÅÅÅÅÅçâ    ¶
"; }
        }

        public string ILLIUMBOTTLE_SML
        {
            get { return @"
¶ î ¶
 «░¡ 
¶¢îù¶
"; }
        }
        public string ILLIUMBOTTLE_MID
        {
            get { return @"
¶  î  ¶
  «Å¡  
  Å░Å  
¶ ¢îù ¶
"; }
        }
        public string ILLIUMBOTTLE_BIG
        {
            get { return @"
¶   î   ¶
   «Å¡   
   Å░Å   
   Å░Å   
¶  ¢îù  ¶
"; }
        }
        /// <summary>
        /// The first two rows are spaces only, so the bottle sits in the lower nine rows of the
        /// 20-wide grid.
        /// </summary>
        public string ILLIUMBOTTLE_PROFILE
        {
            get { return @"
¶                  ¶
                    
         îî         
         ÅÅ         
        «ÅÅ¡        
       «ÅÅÅÅ¡       
       Å░░░░Å       
       Å░░░░Å       
       Å░░░░Å       
       Å░░░░Å       
¶      ¢îîîîù      ¶
"; }
        }

        /// <summary>
        /// Each token size adds one row and two columns. The widest row, ₧ÅΘÅ¥, spans all five
        /// cells.
        /// </summary>
        public string ILLIUMTOKEN_SML
        {
            get { return @"
¶ ▲ ¶
 ₧○¥ 
₧ÅΘÅ¥
"; }
        }
        public string ILLIUMTOKEN_MID
        {
            get { return @"
¶  ▲  ¶
  ₧○¥  
 ₧ÅΘÅ¥ 
₧ÅÅΘÅÅ¥
"; }
        }
        public string ILLIUMTOKEN_BIG
        {
            // The last row, ₧ÅÅÅΘÅÅÅ¥, fills all nine cells with no padding.
            get { return @"
¶   ▲   ¶
   ₧○¥   
  ₧ÅΘÅ¥  
 ₧ÅÅΘÅÅ¥ 
₧ÅÅÅΘÅÅÅ¥
"; }
        }
        public string ILLIUMTOKEN_PROFILE
        {
            // The fourth row is a blank band of spaces inside the art and must keep its full
            // 20-cell width.
            get { return @"
¶        ₧¥        ¶
        ₧ÅÅ¥        
       ₧ÅÅÅÅ¥       
                    
      ₧Äââââì¥      
     ₧ à çï è ¥     
    ₧Å à ìÄ è Å¥    
   ₧ÅÅÅïîîîîçÅÅÅ¥   
  ₧ÅÅÅÅÅΘΘΘΘÅÅÅÅÅ¥  
 ₧ÅÅÅÅÅÅΘΘΘΘÅÅÅÅÅÅ¥ 
₧ÅÅÅÅÅÅÅΘΘΘΘÅÅÅÅÅÅÅ¥
"; }
        }

        public string SHARD_SML
        {
            // The top row, ▄▒▓▒▄, fills all five cells. Each lower row narrows by two cells, down
            // to the single █ in the middle.
            get { return @"
▄▒▓▒▄
 █▓█ 
¶ █ ¶
"; }
        }
        public string SHARD_MID
        {
            get { return @"
▄▒▓▓▓▒▄
 █▒▓▒█ 
  █▓█  
¶  █  ¶
"; }
        }
        public string SHARD_BIG
        {
            // The BIG shard narrows from five art cells to one over five rows, with spaces padding
            // each row to 9.
            get { return @"
¶ ■▓▓▓■ ¶
 ▐▒▒■▒▒▌ 
  ▐▒■▒▌  
   ▐▓▌   
¶   █   ¶
"; }
        }
    }
}
