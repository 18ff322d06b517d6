/*
 * Holds fixed text-art templates as read-only string properties of the partial GlyphTemplates
 * class, each an expression-bodied getter that returns one verbatim literal. Most figures come in
 * a family of sizes told apart by suffix: SML is laid out as three rows of five characters, MID as
 * four rows of seven, BIG as five rows of nine, and PROFILE as eleven rows of twenty. Each literal
 * has a line break right after @" and another before the closing quote, so the returned text
 * starts and ends with a newline and has one art row per line between them. The properties keep no
 * state and need no call order, so callers can read any size at any time.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
        /// <summary>
        /// No smaller size of this figure is declared alongside it. Its top row shows the
        /// twenty-column width: ¶, /, seven ~, ½, º, seven ~, \, ¶ gives 1+1+7+1+1+7+1+1 = 20.
        /// </summary>
        public string CORE_PROFILE
        {
            // A verbatim literal keeps every character between the quotes as written, including
            // trailing spaces and the source file's own line breaks. If an editor trims the
            // trailing space on the row ending in "/ ", that row drops to nineteen columns. A
            // checkout that turns \n into \r\n changes the returned text the same way.
            get => @"
¶/~~~~~~~½º~~~~~~~\¶
å┌──▄┬──┬■■┬──┬▄──┐ë
▌│  å├───┘└───┤ë  │▐
▌│▒┌É{\▄▓░░▓▄/}É┐▒│▐
¡■─┘▌{/░▌░░▐░\}▐└─■«
º■─┐▌{\░│░░│░/}▐┌─■½
▌│▒└É{/▀▓░░▓▀\}É┘▒│▐
▌│  ë├───┐┌───┤å  │▐
ë└──▀┴──┴■■┴──┴▀──┘å
 \_______«¡_______/ 
¶                  ¶
";
        }

        /// <summary>
        /// In this smallest size the three rows sit directly between the opening and closing
        /// newlines, with no blank padding rows; for example /~T~\ fills all five columns.
        /// </summary>
        public string SATELLITE_SML
        {
            get => @"
/~T~\
ë░╢░å
Æ\│/æ
";
        }

        /// <summary>
        /// The MID size keeps a leading and a trailing space on its inner rows, so " ▌░│░▐ " still
        /// counts seven columns; those spaces are part of the width.
        /// </summary>
        public string SATELLITE_MID
        {
            get => @"
¶/~T~\¶
 ▌░│░▐ 
 ë░║░å 
¶ \│/ ¶
";
        }

        /// <summary>
        /// In the BIG size the inner rows carry one or two blank columns on each side, for example
        /// "  ë░╢░å  ", to reach nine; removing them would misalign the rows.
        /// </summary>
        public string SATELLITE_BIG
        {
            get => @"
¶ /~T~\ ¶
 ▐¿░║░ñ▌ 
 Æ▌░│░▐æ 
  ë░╢░å  
¶ Æ\│/æ ¶
";
        }

        /// <summary>
        /// The spaces inside the top row are part of the grid: ¶, five spaces, ê, /, six ─, \, ä,
        /// three spaces and ¶ add up to 1+5+1+1+6+1+1+3+1 = 20.
        /// </summary>
        public string SATELLITE_PROFILE
        {
            get => @"
¶     ê/──────\ä   ¶
     /░░│░░░░│░░\   
    ▐~\/└─┬┬─┘\/~▌  
    ▐░▐░░░││░░░▌░▌  
    ▐░▌░░░▐▌░░░▐░▌  
    Æ▌▌░░░││░░░▐▐æ  
     ▐▌░░░▐▌░░░▐▌   
     Æ▐░░░││░░░▌æ   
      Æ▐░░▐▌░░▌æ    
       é\ê││ä/ü     
¶         \/       ¶
";
        }

        /// <summary>
        /// The bottom row [▓░▓] has no ¶, so all five of its columns carry art.
        /// </summary>
        public string POINTER_SML
        {
            get => @"
█▐░▌█
ë│█│å
[▓░▓]
";
        }

        public string POINTER_MID
        {
            get => @"
¶ç█░█ï¶
å▐│█│▌ë
ëì▌░▐Äå
[▓░▓░▓]
";
        }

        public string POINTER_BIG
        {
            get => @"
¶█│▐░▐ █¶
å│█▐▓▌█│ë
ëÅ│▐░▐│Åå
╔░▓░▓░▓░╗
╚▓░▓░▓░▓╝
";
        }

        public string POINTER_PROFILE
        {
            get => @"
¶ █▀▀▀▀▀\▄▄/▀▀▀▀▀█ ¶
 å▌│██▐▐▐▓░▐│█▐█│▐ë 
å▌▌│▐▐│▐▌░▓▌│█│▌│▐▐ë
ë▐▌│█│█│▐▓░▐▐││█│▐▌å
 ë█│_____▄▄_____│█å 
╔═ε▀▀▀▀¡▄«¡▄«▀▀▀▀ε═╗
╟─╫█▐║│█│░▓│█║▌│█╫─╢
╟─╫▌█▌█║█▓░█║▐│█▐╫─╢
╚┬╫█║█▐││░▓│▐│▌║█╫┬╝
 └ε▀▀▀▀▀▀▀▀▀▀▀▀▀▀ε┘ 
¶                  ¶
";
        }

        /// <summary>
        /// This grid keeps the shape of POINTER_SML but turns a cell into a space: the middle row
        /// ë│█│å becomes ë│ │å, and the width stays five.
        /// </summary>
        public string VOIDPOINTER_SML
        {
            get => @"
█▐░▌█
ë│ │å
[▓░▓]
";
        }

        /// <summary>
        /// This grid matches POINTER_MID except in the second row, where å▐│█│▌ë becomes å │  ▌ë.
        /// The blanked cells are spaces, so the row is still seven columns.
        /// </summary>
        public string VOIDPOINTER_MID
        {
            get => @"
¶ç█░█ï¶
å │  ▌ë
ëì▌░▐Äå
[▓░▓░▓]
";
        }

        public string VOIDPOINTER_BIG
        {
            get => @"
¶█│▐░▐ █¶
å│█   █│ë
ëÅ│▐░▐│Åå
╔░▓░▓░▓░╗
╚▓░▓░▓░▓╝
";
        }

        /// <summary>
        /// This grid follows POINTER_PROFILE row by row, with many cells turned into spaces and !!
        /// in place of ▄▄ in the underscore bar. The interior spaces are content and must not be
        /// collapsed.
        /// </summary>
        public string VOIDPOINTER_PROFILE
        {
            get => @"
¶ █▀▀▀▀▀\▄▄/▀▀▀▀▀█ ¶
 å▌│██ ▐▐▓ ▐│█ █│▐ë 
å▌▌│▐▐ ▐▌░ ▌│  ▌│▐▐ë
ë▐▌│ │ │▐▓ ▐▐│  │▐▌å
 ë█│_____!!_____│█å 
╔═ε▀▀▀▀¡▄«¡▄«▀▀▀▀ε═╗
╟─╫█▐  █│ ▓  ║▌│ ╫─╢
╟─╫▌   ║█ ░  ▐│█ ╫─╢
╚┬╫█║  ││ ▓  │ ║ ╫┬╝
 └ε▀▀▀▀▀▀▀▀▀▀▀▀▀▀ε┘ 
¶                  ¶
";
        }

        /// <summary>
        /// In the top row ¶▄▀▄¶ the two ¶ characters take the end cells, so that row spends three
        /// of its five columns on block glyphs.
        /// </summary>
        public string BLOB_SML
        {
            get => @"
¶▄▀▄¶
█▄░▄█
▀▄▄▄█
";
        }

        public string BLOB_MID
        {
            get => @"
¶▄▀▀▀▄¶
█░▄░▄░█
█ ▒▓▒░█
¶█▄▄▄█¶
";
        }

        public string BLOB_BIG
        {
            get => @"
¶ █████ ¶
 █░▄░▄░█ 
█░░▄▄▄░░█
 █░▄█▄░░█
¶ ██████¶
";
        }

        public string BLOB_PROFILE
        {
            get => @"
¶    █████         ¶
   ██▄░█░▄███       
  █░▄░▄░▄░▄░▄██     
 █░▄▄▄░░▄▄▄░░░░█    
 █░▄█▄░░▄█▄░░░░░█   
█░░░┌──────┐░░▀░█   
 █░░│ █ █ █└┐░▀░░█  
  █░│ ▀ ▀ ▀ │░░░░█  
  █░└┐ █ █ █│░░░█   
   ██└──────┘░██    
¶    █████████     ¶
";
        }

        /// <summary>
        /// Here the padding comes at the start of a row rather than the end: "  «²ñ" is two spaces
        /// followed by three glyphs, which still makes five.
        /// </summary>
        public string SAUCY_SML
        {
            get => @"
¶ ½▒º
  «²ñ
{∙▒∙}
";
        }

        public string SAUCY_MID
        {
            get => @"
¶Æ░▒░▒º
    ½░ 
    «²ö
¶ {∙▒∙}
";
        }

        public string SAUCY_BIG
        {
            get => @"
¶½░▒░▒▒░º
  ░ ½░░  
     ░   
   £«░¥£ 
¶ {∙▒▒∙}¶
";
        }

        /// <summary>
        /// Unlike most PROFILE grids, this one has no ¶ on its top row, which starts with ▐. A ¶
        /// appears only at the ends of the last row.
        /// </summary>
        public string SAUCY_PROFILE
        {
            get => @"
▐░▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░▒▌
 ▐░▒░▐░▒▒░▐▒░▒▒▒░▐░ 
  ▐░   ▐░ ░░░░▒░▌   
        ░ ▐░ ░░▌    
     ░    ▐░ ░     ░
        ░ÿ▐▒ö   ░   
       ░ÿ▐░▒░▌ö     
   ░  ÿ▐░░▓▒▒░░▌ö   
     ÿ▐░▄▓▓▓▓▒▄░▌ö  
     ▐░▐∙▌▓▓▓▐∙▌░▌  
¶    Æ▐░▀▒▒▒▒▒▀░▌æ ¶
";
        }

        /// <summary>
        /// The first row ¶{∙∙} has a ¶ at its start but not its end; it reaches five columns with
        /// the four characters that follow.
        /// </summary>
        public string PUDDLE_SML
        {
            get => @"
¶{∙∙}
 «ú░}
(/ú/ú
";
        }

        public string PUDDLE_MID
        {
            get => @"
¶  {∙∙}
   {░º}
 {░ú░º 
{░ú░░ú}
";
        }

        public string PUDDLE_BIG
        {
            get => @"
¶    {∙∙}
     «░▐ 
    {ú▒º 
  ÿ{░▒ú░}
{ú░▒ú░▒░}
";
        }

        /// <summary>
        /// Here ¶ appears only at the start of the top row. The top row ends in ░, and the bottom
        /// row has no ¶ at all.
        /// </summary>
        public string PUDDLE_PROFILE
        {
            get => @"
¶    ░░░░░░░░░░░░░░░
    ░░∩ ▒▒▒▒▒▒∩▒▒▒░ 
   ░  ░░▒▒ú▒▒▒▒ ▒▒░░
     ░░ ░░▒▒ ▒░░▒░░ 
   ░    ░ ░▒░▒░ ░  ░
            ▒░    ▒ 
    ░   ░ ░▒░▒░     
  ░   ░  ░░ú░░░▒ ▒  
       ░▒ú▒▒▒░░░▒  ▒
   ░░░▒▒░▒▒▒▒ú▒░▒▒  
░▒ú░▒ú░░▒▒▒▒░▒░░ ▒░▒
";
        }

        /// <summary>
        /// None of these rows uses ¶, so every one of the five columns in each row is drawn art.
        /// </summary>
        public string BUBBLES_SML
        {
            get => @"
{∙▒∙}
OÑ≈¬O
{}σ{}
";
        }

        public string BUBBLES_MID
        {
            get => @"
¶{·▒·}¶
O◄Ñ≈¬►O
 ê▼─▼ä 
(▒) (▒)
";
        }

        public string BUBBLES_BIG
        {
            get => @"
¶ {·▒·} ¶
o▄◄Ñ≈¬►▄o
  ÿ▼─▼ö  
 ê▼æ Æ▼ä 
(▒▒) (▒▒)
";
        }

        public string BUBBLES_PROFILE
        {
            get => @"
¶     ÿ█░██░█ö     ¶
    ÿ(░▓▒▒▓▓▓░)ö    
    ▐░▒∙▒▒▒∙▓▒░▌    
    ▐░▒▒▓▒▒▒▒▓░▌    
     (█░▒▒▓▒░█)     
▒▓░O►◄(█░░░░█)►◄O░▓▒
█▓░  ÿ▼(▓≈≈▓)▼ö  ░▓█
    o▲æ  σσ  Æ▲o    
  (░▒░ö      ÿ░▒░)ö 
 (░▓▒▓░      ░▓▒▓░) 
¶ (░█░æ      Æ░█░) ¶
";
        }

        /// <summary>
        /// The interior space in "█░ ░█" is a real cell of the grid, so this row keeps its
        /// five-column width only while that space is kept.
        /// </summary>
        public string SKULLRUNNER_SML
        {
            get => @"
█▀█▀█
█▄▄▄█
█░ ░█
";
        }

        public string SKULLRUNNER_MID
        {
            get => @"
¶█▀█▀█¶
 █▄▄▄█ 
 █░ ░█ 
¶█░ ░█¶
";
        }

        public string SKULLRUNNER_BIG
        {
            get => @"
¶ █▀█▀█ ¶
  █ ▀ █  
  █▄▄▄█  
  █░ ░█  
¶ █░ ░█ ¶
";
        }

        public string SKULLRUNNER_PROFILE
        {
            get => @"
¶  ▄█████████▄     ¶
    █   ██   █▀ ▄   
 ▄▀▄█ ▀▄  ▄▀ █▄▀ ▀▄ 
 █  █   ▒▒   █    ▀ 
 ▀  █████████▄      
     █░    ░█       
      █░    ░█      
      ▄█░    ░█     
      █░    ░█      
     █░    ░█       
¶   ██    ░██      ¶
";
        }

        /// <summary>
        /// The top row "¶ ╤ ¶" pads its single glyph with one space on each side to reach five.
        /// </summary>
        public string SWINGMAN_SML
        {
            get => @"
¶ ╤ ¶
/~║~\
▐▐~▌▌
";
        }

        public string SWINGMAN_MID
        {
            get => @"
¶  ╤  ¶
▄~~║~~▄
^ ▐~▌ ^
¶▌▌ ▐▐¶
";
        }

        public string SWINGMAN_BIG
        {
            get => @"
¶   ╤   ¶
 ▄~~║~~▄ 
 ^  │  ^ 
  /▐~▌\  
¶▐ ▌ ▐ ▌¶
";
        }

        public string SWINGMAN_PROFILE
        {
            get => @"
¶        /∩\       ¶
         \║/        
  ▄/~~~~─◄║►─~~~~\▄ 
 ₧█¥     ▐│▌     ₧█¥
 ▌╟▐     ▐│▌     ▌╟▐
 ùv¢     ▐│▌     ùv¢
       __▌╫▐__      
      ▐É≡▐É▌≡É▌     
      █▀▀█▀█▀▀█     
     █  █   █  █    
¶   █  █     █  █  ¶
";
        }

        /// <summary>
        /// None of the SML, MID or BIG rows in this family uses ¶; every cell is drawn.
        /// </summary>
        public string GAZE_SML
        {
            get => @"
█■█■█
▐∙▒∙▌
█■█■█
";
        }

        public string GAZE_MID
        {
            get => @"
█■░█░■█
▐▒∙▒∙▒▌
▐▒░▒░▒▌
█■≡█≡■█
";
        }

        public string GAZE_BIG
        {
            get => @"
█■▄▄█▄▄■█
▐░▒≡▒≡▒░▌
▐▒▒∙▒∙▒▒▌
▐░▒≡▒≡▒░▌
█■▀▀█▀▀■█
";
        }

        /// <summary>
        /// The last row "¶                  ¶" is ¶, eighteen spaces and ¶, which adds a blank
        /// twentieth-column row below the art.
        /// </summary>
        public string GAZE_PROFILE
        {
            get => @"
█▄▄▄█▄▄▄▄██▄▄▄▄█▄▄▄█
ï■░░░░░░░░░░░░░░░░■ç
 ▌≡▒≡▒≡▒≡░░≡▒≡▒≡▒≡▐ 
 ▐▒▒▒▒▒▄▒░░▒▄▒▒▒▒▒▌ 
 ▐▒▒▒▐▌∙▒▒▒▒∙▐▌▒▒▒▌ 
 ▐▒▒▒▒▒▒▒░░▒▒▒▒▒▒▒▌ 
 ▐≡▒≡▒≡▒≡░░≡▒≡▒≡▒≡▌ 
 ▌≡≡≡≡≡≡≡░░≡≡≡≡≡≡≡▐ 
Ä■░░░░░░░░░░░░░░░░■ì
█▀▀▀█▀▀▀▀██▀▀▀▀█▀▀▀█
¶                  ¶
";
        }

        /// <summary>
        /// A doubled quote in a verbatim literal yields one " character. The last row ("") ¶
        /// therefore comes out as (") ¶, which is five characters.
        /// </summary>
        public string SPHEEL_SML
        {
            get => @"
¶ ◄╤►
 _▬┘ 
("") ¶
";
        }

        /// <summary>
        /// Here the source text ("""")  ¶ yields ("")  ¶: two quotes, the parentheses, two spaces
        /// and ¶ make seven.
        /// </summary>
        public string SPHEEL_MID
        {
            get => @"
¶  ◄╤►¶
    │  
 __▬┘  
("""")  ¶
";
        }

        /// <summary>
        /// The row "/&gt;&lt;\     " uses five trailing spaces to reach nine columns, and those
        /// spaces live only in the literal.
        /// </summary>
        public string SPHEEL_BIG
        {
            get => @"
¶   ◄∙∙►¶
     ▐▌  
 ÿ▄▀▀▀æ  
/><\     
\ôô/    ¶
";
        }

        public string SPHEEL_PROFILE
        {
            get => @"
¶            ◄█░░█►¶
            ◄▌░∙∙░▐►
             ◄█░░█► 
       _______ ▐█   
     ₧■░▒▓▒▒▓▒¥█▒▌  
 █████■░░▌σσσ█■▓▒▌  
█▒▒▒▒▒▒■■■   Æ▒▓ù   
█▒>▒▓▒<▒░░█         
█▒▒▼▼▼▓▒░░█         
█▒▒▒▒▒▒░░░█         
¶█░░░░░░░█         ¶
";
        }

        public string POLYGON_SML
        {
            get => @"
¶ ▄▄¶
▄▀░▀▄
▀▄▄▀▀
";
        }

        /// <summary>
        /// The top row "¶     ¶" is blank between its two ¶, so this grid's art starts on the
        /// second row.
        /// </summary>
        public string POLYGON_MID
        {
            get => @"
¶     ¶
  ▄▀▀█ 
▄▀░░░▀▄
¶▀▄▄▄▀¶
";
        }

        public string POLYGON_BIG
        {
            get => @"
¶       ¶
   ▄▀▀█  
 ▄▀▄ ▄▀▄ 
▀▄░▒░▒░▄▀
¶ ▀▄▄▄▀ ¶
";
        }

        public string POLYGON_PROFILE
        {
            get => @"
¶             ▄    ¶
                  ▄ 
       ▄▀▀▀▀▀▀█▓ ▄  
     ▄▀░     ▓█▓    
   ▄▀░        ▓█  ▀ 
 ▄▀░  █▄█  █▄█▓▀▀▄  
▀▄░              ▓▀▄
  ▀▄  ░▒░▒░▒░▒░  ▄▀ 
    ▀▄▄▄▄▄▄▄▄▄▄▄▀   
      █▒█▒█▒█▒█▒    
¶     ▀ ▀ ▀ ▀ ▀    ¶
";
        }

        /// <summary>
        /// The bottom row ▓ ▓ ▓ alternates glyphs and spaces across five columns and has no ¶.
        /// </summary>
        public string BLANKHOST_SML
        {
            get => @"
¶*░*¶
/▓▒▓\
▓ ▓ ▓
";
        }

        public string BLANKHOST_MID
        {
            get => @"
¶ *░* ¶
▐▀█▒█▀▌
δ ▓▒▓ δ
¶▓ ▓ ▓¶
";
        }

        public string BLANKHOST_BIG
        {
            get => @"
¶  *░*  ¶
█▀█\░/█▀█
≡~▐▓▒▓▌~≡
  ▌▒▓▒▐  
¶▓ ▓ ▓ ▓¶
";
        }

        public string BLANKHOST_PROFILE
        {
            get => @"
¶      ≡■≡■≡       ¶
      ■▌*░*▐■       
 ████▒▓Æ\░/æ▓▒███   
█    ▐▒▌▓ ▓▐▒▌   █  
 Å    ▐ ▒║▒ ▌   █   
//\   ▐▓▌ ▐▓▌  /\\  
       ▐▒▐▒▌        
▐▓  ▐▓▐▓▐ ▓         
 ▐▓▒ ▐▒ ▐▓▐▒        
   ▐▓▒▓▒▓▐▓         
¶▐▓▒   ▐▓          ¶
";
        }

        /// <summary>
        /// The ¶ characters are not at matching corners here: one ends the top row "°∩* ¶", and one
        /// starts the bottom row "¶▐__/".
        /// </summary>
        public string FOAMISH_SML
        {
            get => @"
°∩* ¶
 *▌ +
¶▐__/
";
        }

        public string FOAMISH_MID
        {
            get => @"
°∩*▄  ¶
°■▒■▌ +
 *░▌ < 
¶ \■■■°
";
        }

        public string FOAMISH_BIG
        {
            get => @"
°∩*∙▄   ¶
°░■▒■▌  +
 °░▒░  *°
  *▒▌  `∩
¶  \░■■/¶
";
        }

        public string FOAMISH_PROFILE
        {
            get => @"
¶°∩*∩∙°∩░░∩°∙∩*    ¶
   ∩░▓■▐▒▒▌■▓░░∩    
    *▐░▌▒▒▐▒▒▌▒░°   
    ∩░░*░░▒▒▐▒░░∩   
     °∩∙°∩∙▒░▒░°  + 
         °▐*▒░▌   ∩ 
         ∩▐▒∙│░ *°  
        °▐░*/°▒ `∩  
        *▐▒°▒∩  *∩° 
         °▐│░°  `∩  
¶          *\▬▬▬/  ¶
";
        }

        public string PYRAMID_SML
        {
            get => @"
¶/▀\¶
▄\▒/▄
M ▀ M
";
        }

        public string PYRAMID_MID
        {
            get => @"
¶  ▄  ¶
 ▄▀▒▀▄ 
▄▀▄▒▄▀▄
M  ▀  M
";
        }

        public string PYRAMID_BIG
        {
            get => @"
¶   ▄   ¶
  ▄▀▒▀▄  
 █▒∩Σ∩▒█ 
 ▄▀▄▒▄▀▄ 
çï  ▀  çï
";
        }

        /// <summary>
        /// This grid has no ¶ on its bottom row "ì   Ä          ì   Ä"; the spaces there are what
        /// hold the two groups apart.
        /// </summary>
        public string PYRAMID_PROFILE
        {
            get => @"
¶        ₧¥        ¶
       ▄▀░░▀▄       
     ▄▀░▓▓▓▓░▀▄     
   ▄▀░▒░▓/\▓░▒░▀▄   
 ▄▀░▒╤╤╤▓πΓ░╤╤╤▓░▀▄ 
 ▀▄░▒∩∩∩▓\/▓∩∩∩░░▄▀ 
   ▀▄░▒░▓▓░▓▒▒░▄▀   
    ▄▀▄ ░▓▓░░▄▀▄    
  ▄▀   ▀▄░░▄▀   ▀▄  
î█O█î    ¢ù    î█O█î
ì   Ä          ì   Ä
";
        }

        /// <summary>
        /// None of the three rows has a ¶, so each five-character row is entirely drawn.
        /// </summary>
        public string PIERRE_SML
        {
            get => @"
▐Φ█Φ▌
▀ìΘÄ▀
φΘσΘφ
";
        }

        public string PIERRE_MID
        {
            get => @"
¶▐Φ█Φ▌¶
▄▀ìΦÄ▀▄
  ▐~▌  
¶îΘ Θî¶
";
        }

        public string PIERRE_BIG
        {
            get => @"
¶ ▐Φ█Φ▌ ¶
 ▄▀çΦï▀▄ 
 ▀ ▐µ▌ ▀ 
   Φ Φ   
¶ îΘ Θî ¶
";
        }

        public string PIERRE_PROFILE
        {
            get => @"
¶     ■■▄■■▄■■     ¶
     ▐░░░░░░░░▌     
     ▐ΘστΘΘτσΘ▌     
     ▐ΘΘµσσµΘΘ▌     
  ▄■▄■■▐ΦΘΘΦ▌■■▄■▄  
  ▐ΘΘ▓█ìτ▄▄τÄ█▓ΘΘ▌  
 ▐ΘΦσ▐µτΦΘΘΦτµ▌σΦΘ▌ 
▐ΘΦ  ▐µτΦΘΘΦτµ▌  ΦΘ▌
░█▌   ▌░▒ΘΘ▒░▐   ▐█░
░█   ▐▒ΘΘº½ΘΘ▒▌   █░
¶    ▐ΘΘΘ▌▐ΘΘΘ▌    ¶
";
        }

        /// <summary>
        /// Both the top and bottom rows are framed by ¶, and only the middle row ▐~┬~▌ uses all
        /// five columns for art.
        /// </summary>
        public string PERFECT_SML
        {
            get => @"
¶▄▬▄¶
▐~┬~▌
¶~┴~¶
";
        }

        public string PERFECT_MID
        {
            get => @"
¶▄■▀■▄¶
▐~-┌-~▌
▐▓∩│∩▓▌
¶~-┴-~¶
";
        }

        public string PERFECT_BIG
        {
            get => @"
¶_-~▀~-_¶
▐σ~░┬░~σ▌
▐░▐∩│∩▌░▌
▐▓░/╪\░▓▌
¶~──■──~¶
";
        }

        public string PERFECT_PROFILE
        {
            get => @"
¶    ▄▀▓▓▀▓▀▓▓▀▄   ¶
    ▄▒▓░░░▓░░░▓▒▄   
   ▄▒▓░░░▄▓▄░░░▓▒▄  
  ▄▒▓░░▄▀ ▓ ▀▄░░▓▒▄ 
 ▐░▓░░▐ \ ▓ / ▌░░▓░▌
 ▐░▓░░▐ ∩▓▓▓∩ ▌░░▓░▌
  ▀▒▓░░\▓ │ ▓/░░▓▒▀ 
   ▀▒▓░▓░\`/░▓░▓▒▀  
     ▀▓▓░░▓░░▓▓▀    
       ▀▄░▓░▄▀      
¶        ▀▀▀       ¶
";
        }

        /// <summary>
        /// The top row ¶▄▄▄¶ spends its end cells on ¶ and draws three blocks between them.
        /// </summary>
        public string ROCKRUNNER_SML
        {
            get => @"
¶▄▄▄¶
▐·▒·▌
▄ç▀ï▄
";
        }

        public string ROCKRUNNER_MID
        {
            get => @"
¶ ▄▄▄ ¶
 ▐·▒·▌ 
  ç▀ï  
¶▄▌ ▐▄¶
";
        }

        public string ROCKRUNNER_BIG
        {
            get => @"
¶  ▄▄▄  ¶
  ▐·▒·▌  
   ï▀ç   
   ▐ ▌   
¶ ▄█ █▄ ¶
";
        }

        public string ROCKRUNNER_PROFILE
        {
            get => @"
¶     _____        ¶
     ▐▓▒▓▒░█        
    ▐░·░▒·▒▓▌       
    ▐░░\/▒▓░▌       
     ▐░░░░░█        
 ▐■▌──■───■         
  │       │         
  ■       ■         
  █      ▐■▌■─■─■██ 
▄▄█               █ 
¶                  ¶
";
        }

        /// <summary>
        /// This grid has no ¶ in any row; the bottom row ΘµσµΘ is five drawn characters.
        /// </summary>
        public string BIGWAGON_SML
        {
            get => @"
=╗▄┌─
å\▄/ë
ΘµσµΘ
";
        }

        public string BIGWAGON_MID
        {
            get => @"
¶=╗φ┌-¶
 ₧\║/¥ 
▄█▄▀▄█▄
ΘΦσσσΦΘ
";
        }

        public string BIGWAGON_BIG
        {
            get => @"
¶=╗   ┌-¶
  ║▄∞▄│  
 ₧\▒║▒/¥ 
▄██▄â▄██▄
]ΘΦσσσΦΘ[
";
        }

        public string BIGWAGON_PROFILE
        {
            get => @"
¶            ╒-    ¶
   /╗¥       │      
    ║║▄■ââ■▄▄│      
   ▄ù▒▒▒▐▌▒▒▒¢▄     
  ▄█ \\▒▐▌▒// █▄    
 ₧Åï¥__▒▐▌▒__₧çÅ¥   
▄███ç▀█▀██▀█▀ï███▄  
]ΘΦΘì█▄████▄█ÄΘΦΘ[  
]ΘΦΘ~~~~~~~~~~ΘΦΘ[  
                    
¶                  ¶
";
        }

        /// <summary>
        /// Here a single ¶ closes the last row ∟▌▓▐¶, and the other two rows have none.
        /// </summary>
        public string BOZORIUM_SML
        {
            get => @"
▒t·t▒
 _▌_ 
∟▌▓▐¶
";
        }

        public string BOZORIUM_MID
        {
            get => @"
¶ ▒t·t▒
    ▌  
  _▐_  
~∟▌▓▐ ¶
";
        }

        public string BOZORIUM_BIG
        {
            get => @"
¶   ▒t·t▒
     /▀  
   _▐_   
 ~∟▌⌂▐   
¶  ▌▓▐  ¶
";
        }

        public string BOZORIUM_PROFILE
        {
            get => @"
¶   ┬═/\/═┬        ¶
  (▒■▓▓▓▓▓■▒)       
(░▒░▌▓t▓X▓▐░▒░)     
  (▒▐▄▓∩▓▄▌▒)       
      ███■ö         
          ║         
       /░░╙░░\      
   ═┐ │\__▬__/│     
    ╘═│*⌂■│*√°│     
      │°√*│■⌂*│     
¶      \__│__/     ¶
";
        }

        /// <summary>
        /// The ¶ starts the first row and ends the last, "¶▓░▓░" and "/░\ ¶", rather than framing
        /// both ends of one row.
        /// </summary>
        public string SMOOTH_SML
        {
            get => @"
¶▓░▓░
███ ▓
/░\ ¶
";
        }

        public string SMOOTH_MID
        {
            get => @"
¶ φ░▓░¶
███  ▓ 
/░\  ░ 
¶  m▓m▓
";
        }

        public string SMOOTH_BIG
        {
            get => @"
¶  ░▓░▓ ¶
  ▓    ░ 
 ███   ▓ 
▐/░\▌ ░ ░
¶▀▀▀ m▓m▓
";
        }

        public string SMOOTH_PROFILE
        {
            get => @"
¶                  ¶
       «█░█▓█░▌     
      ▐▓      ▓▌    
     ▐░        \¡   
    ¿│¡         ▐▓  
   ▌███▐       ▐░   
 îÄ_▓▒▓_ìî     «▓¡  
 ▌}∩{░}∩{▐   ▐░º▐░¡ 
 ▌░/▒▓▒\░▐  ▐▓¡  ▐▓ 
  ~~~~~~~    ▐▓   ▐▓
¶           █▀█ █▀█▄
";
        }

        /// <summary>
        /// Both the top and bottom rows are framed by ¶, with three drawn characters between the
        /// marks.
        /// </summary>
        public string SIMON_SML
        {
            get => @"
¶▐V▌¶
▀░§░▀
¶▄σ▄¶
";
        }

        public string SIMON_MID
        {
            get => @"
¶ ▐V▌ ¶
 Ä░§░ì 
 ▀ì≡Ä▀ 
¶ ▄σ▄ ¶
";
        }

        /// <summary>
        /// This variant keeps the same four-by-seven size as the MID template above it. It uses ╛
        /// and ╘ in place of Ä and ì, and its last row "¶ ▄ ▄ ¶" has a space where the other has σ.
        /// </summary>
        public string SIMON_MID_CLASSIC
        {
            get => @"
¶ ▐V▌ ¶
 ╛░§░╘ 
 ▀╞≡╡▀ 
¶ ▄ ▄ ¶
";
        }

        public string SIMON_BIG
        {
            get => @"
¶  ▐V▌ ▄¶
ê▄▀░§░▀æ 
   ì≡Ä   
   ░σ░   
¶ ▄▐ ▌▄ ¶
";
        }

        /// <summary>
        /// Both the top and bottom rows are framed by ¶, and the middle row ▀▌≈▐▀ draws across all
        /// five columns.
        /// </summary>
        public string GLENN_SML
        {
            get => @"
¶▒▓▒¶
▀▌≈▐▀
¶▄σ▄¶
";
        }

        public string GLENN_MID
        {
            get => @"
¶ ▒▓▒ ¶
▬▀▌≈▐▀▬
  ≡σ≡  
¶ ▄ ▄ ¶
";
        }

        public string GLENN_BIG
        {
            get => @"
¶▄ ▒▓▒ ▄¶
 Æ▀▌≈▐▀æ 
   ì▼Ä   
   ≡σ≡   
¶ ▄▌ ▐▄ ¶
";
        }

        /// <summary>
        /// The doubled quote collapses to one " character, so ¶ ▓""¶ yields ¶ ▓"¶, which is exactly
        /// five characters.
        /// </summary>
        public string STAN_SML
        {
            get => @"
¶ ▓""¶
▀▌α▐▀
¶▄σ▄¶
";
        }

        /// <summary>
        /// Here the top row's source text ¶  ▓"" ¶ yields ¶, two spaces, ▓, ", space and ¶, which
        /// makes seven.
        /// </summary>
        public string STAN_MID
        {
            get => @"
¶  ▓"" ¶
Ω▀▌α▐▀Ω
  █σ█  
¶ ▄ ▄ ¶
";
        }

        public string STAN_BIG
        {
            get => @"
¶   ▓""  ¶
 ▄▀▌α▐▀▀■
 Æ▀ì:Ä   
   █σ█   
¶ ▄▓ ▓▄ ¶
";
        }

        /// <summary>
        /// The bottom row "¶ ▓ ¶" centres one glyph between ¶ characters with a space on each side.
        /// </summary>
        public string FRIENDTREE_SML
        {
            get => @"
¶/▒\¶
/░░▒\
¶ ▓ ¶
";
        }

        public string FRIENDTREE_MID
        {
            get => @"
¶ /▒\ ¶
 /░░▒\ 
/░░▒▒▒\
¶  ▓  ¶
";
        }

        /// <summary>
        /// The widest row "/░▓░░▒░░\" fills all nine columns. The rows above it narrow with leading
        /// and trailing spaces that must stay to keep the width.
        /// </summary>
        public string FRIENDTREE_BIG
        {
            get => @"
¶  /░\  ¶
  /░▓░\  
 /░▓▒▒░\ 
/░▓░░▒░░\
¶   ▓   ¶
";
        }
    }

}
