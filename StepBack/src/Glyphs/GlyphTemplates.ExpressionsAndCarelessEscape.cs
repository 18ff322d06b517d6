/*
 * Holds fixed text-art templates as read-only string properties, with nothing computed and no
 * shared state. Each getter returns a verbatim string literal: a first set of eleven-row face
 * profiles and a larger set of fourteen-row scene tiles. Every literal opens with a line break
 * right after the @" and closes with one before the quote, so each returned string starts with an
 * empty line and its last row ends in a newline. Those breaks, like the row breaks, take the
 * source file's line-ending style. Spaces inside the rows, including trailing ones, are part of
 * the data.
 */
namespace StepBack.Glyphs {
	public partial class GlyphTemplates {
		/// <summary>
		/// Face profile of eleven rows. The top and bottom rows carry a ¶ at both ends and are
		/// otherwise blank. The face is built from ¶ fill, with ▌ ▐ brackets around each eye, ê in
		/// the middle row and a mouth row under it. In a verbatim literal the backslash in the brow
		/// row is an ordinary character, not an escape, so it appears in the output as written.
		/// Editors that trim trailing whitespace would shorten the space-padded rows and change the
		/// data.
		/// </summary>
		public string EXPRESSION_UNIQUE_GLENN_PROFILE { get => @"
¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶\¶¶¶¶      
     ¶¶¶▌ä▐¶▐ä▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶¶¶ö¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶
"; }
		/// <summary>
		/// Only the ¶ corner rows are drawn. All nine rows between them are spaces, so this profile
		/// renders as an empty frame of the same height as the other profiles.
		/// </summary>
		public string EXPRESSION_UNIQUE_GUARDRAILS_PROFILE { get => @"
¶                  ¶
                    
                    
                    
                    
                    
                    
                    
                    
                    
¶                  ¶
"; }
		/// <summary>
		/// Same face outline as the other profiles, with ■ eyes, a /…\ brow row and a single v as
		/// the mouth. Each access yields the same literal, so callers get identical text every
		/// time.
		/// </summary>
		public string EXPRESSION_UNIQUE_CITYGUARD_PROFILE { get => @"
¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶/¶¶¶\      
     ¶¶¶▌■▐¶▐■▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶¶¶v¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶
"; }
		/// <summary>
		/// Uses * for both eyes and a \_ mouth. As in every verbatim literal here, the backslash
		/// stays a literal character. Only a doubled quote would need special handling inside these
		/// strings.
		/// </summary>
		public string EXPRESSION_UNIQUE_JEWELLER_PROFILE { get => @"
¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌*▐¶▐*▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶¶\_¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶
"; }
		/// <summary>
		/// The mouth row /----\ runs wider than on the other faces and reaches the right ¶ fill
		/// edge. The eye and ê rows match the other profiles.
		/// </summary>
		public string EXPRESSION_UNIQUE_SIMON_PROFILE { get => @"
¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌■▐¶▐■▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶/----\¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶
"; }
		/// <summary>
		/// Flat - eyes under a /…\ brow, with a mouth of four σ characters. The σ characters are
		/// non-ASCII, like the ▌ ▐ ê characters, so whatever displays this text must handle
		/// Unicode.
		/// </summary>
		public string EXPRESSION_UNIQUE_STAN_PROFILE { get => @"
¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶/¶¶¶\      
     ¶¶¶▌-▐¶▐-▌     
     ¶¶¶¶¶¶ê¶¶¶     
      ¶¶¶σσσσ¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶
"; }
		/// <summary>
		/// Uses ∙ eyes and a -… , brow row. Unlike the other faces, the two rows below the eyes
		/// have no ê and no mouth and are solid ¶ fill.
		/// </summary>
		public string EXPRESSION_UNIQUE_BANDITO_PROFILE { get => @"
¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶-¶¶,¶      
     ¶¶¶▌∙▐¶▐∙▌     
     ¶¶¶¶¶¶¶¶¶¶     
      ¶¶¶¶¶¶¶¶¶     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶
"; }
		/// <summary>
		/// Departs from the common outline. The row under the eyes starts one column further left
		/// and carries ==┌/▼\┐ and a trailing =, and the next row holds ▼▀▼. The ellipse-shaped
		/// rows below are shifted to match.
		/// </summary>
		public string EXPRESSION_UNIQUE_BEASTMAN_PROFILE { get => @"
¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶▌I▐¶▐I▌     
    ¶¶¶==┌/▼\┐¶=    
     ¶¶¶¶¶▼▀▼¶¶¶    
      ¶¶¶¶¶¶¶¶¶     
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶
"; }
		/// <summary>
		/// Shows only one eye bracket, ▐■▌, on the right. The left eye position is plain ¶ fill,
		/// and the mouth is four x characters at the right edge.
		/// </summary>
		public string EXPRESSION_UNIQUE_BIP_PROFILE { get => @"
¶                  ¶
                    
       ¶¶¶¶¶¶       
      ¶¶¶¶¶¶¶¶      
     ¶¶¶¶¶¶¶▐■▌     
     ¶¶¶¶¶¶¶¶¶¶     
      ¶¶¶¶¶xxxx     
       ¶¶¶¶¶¶¶      
        ¶¶¶¶¶       
         ¶¶¶        
¶                  ¶
"; }
		/// <summary>
		/// Scene tile of fourteen rows mixing # marks, box-drawing borders and ░ ▒ ▓ shading. A ¶
		/// sits at both ends of the first and last rows. A single $ appears inside the ║▓▓$▓▓║
		/// frame near the bottom.
		/// </summary>
		public string CARELESSESCAPE_3_2 { get => @"
¶   #  #  #  #   #   #    #  #  ##    #   # #  ¶
 #              ┌──────────────┐       #     #  
 #      #  #   ┌┘░░░░░░░░░░░░░░└┐   #        ## 
#    #         │░░░░░░▒░░░░▒▒░░░│   #  #        
#     #        └┐░░▒░░▒▒░░▒▒░░░┌┘      ##   #   
         #      └─────┐▒▒▒┌────┘      ###    #  
#         ##          │ ▒ │                  #  
#             #       │ ▒ │       #             
       #       #      │ ▒ │       #   ## #    # 
#   #      #          │ ▒ │              #      
#     #         ##    │ ▒ │            #        
            #        ║▓▓$▓▓║      #    #    #   
   # ###             ║ ░▒░ ║     #   #    #     
¶        ####        ║ ░▒░ ║              #    ¶
"; }
		/// <summary>
		/// The ║ ░▒░ ║ column in its top rows sits at the same character positions as the bottom
		/// rows of CARELESSESCAPE_3_2. Changing the column in one of these two tiles without the
		/// other breaks the vertical continuity of that shape. The lower rows hold a large shaded
		/// area under a ╔═…╗ border.
		/// </summary>
		public string CARELESSESCAPE_3_3 { get => @"
¶       ##      ##   ║ ░▒░ ║        #          ¶
             #   #   ║░░▒▒░║    ###   ###    #  
   #                 ▓▓▓▒▒░║            ## # ## 
  #   #   ╔═▓══════════▓▒══╩═══════╗    ## #    
   #      ║░░▒▒░▒▒▒▒▒▒░░▒▒▒▒▒▒▒▒░░░║      ##    
  ##      ║░▒▒▒▒░▒▒▒▒▒▒▒▒▒▒░░░               ## 
#     ### ░░▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░      ##  
      #   ░▒▒▒▒░░▒▒▒▒▒▒▒▒▒▒░░░░░░░ ░░ ▒         
     #    ░░     ▒▒▒▒ ░░░▒▒▒▒▒▒▒          #### #
 ###           ░░▒▒▒░  ░░▒▒░  ░▒▒░░ ░    ##   ##
     ##   ░▒▒▒░▒▒▒▒▒░   ░░▒░ ░▒    ▒▒           
      #   ░░░░░▒▒▒▒▒░    ░░░  ▒▒░  ░▒▒          
  ##           ░▒▒▒▒░░                    ##    
¶      #    ─  ░▒▒▒▒▒░     ####      ####      ¶
"; }
		/// <summary>
		/// Fourteen rows with ¶ corners at both ends of the first and last rows. The upper part is
		/// mostly # marks, the lower part mixes ░ ▒ ▓ shading. Its last row has short ═░░═ and ═▒▒═
		/// caps among the # marks.
		/// </summary>
		public string CARELESSESCAPE_4_3 { get => @"
¶     #     ##     #       ##        #      ## ¶
    ##    ###    ###     ###      ### #  ####   
 ###   ####   ####  #####    ######  ## ###    #
 #                                      ###  ###
   ##                  ▒                #   ##  
####             ▒           ▒    ▒            #
#          ░░ ▒░ ░░░ ░░▓░   ░░  ░░▒▒░░        ##
   ##           ░░░░░░    ░▒░░░░▒   ▒        ## 
 ###       ▒   ▒   ░░░░ ░░▒▒░▒ ░▒▒░░            
 #          ▓▓    ▒  ▓▓▒░░ ▒░░▒▒░░▒▒░░        # 
 ###      ▒░░░▒░░░░░─   ▒▒▒▒░░░▒░░░         ##  
##          ▒░░░░ ▒     ░░░▒░ ░░░▒░░░      #    
    ##            ░░░░## ░▒░░ ░░▒▒▒▒░   ##  ##  
¶  #    #    ═░░═  ####   ###   ═▒▒═   ##  ##  ¶
"; }
		/// <summary>
		/// Like the blank profile above, only the four ¶ corners are drawn. Every other position in
		/// the fourteen rows is a space, which gives an empty tile of full size.
		/// </summary>
		public string CARELESSESCAPE_5_3 { get => @"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
"; }
		/// <summary>
		/// The first row starts with ╔ instead of ¶ and keeps ¶ only at its right end, while the
		/// last row has ¶ at both ends. The ║▒▒░▓▓▓▓║ opening in that last row lines up with the
		/// first row of CARELESSESCAPE_3_5, so both tiles have to change together.
		/// </summary>
		public string CARELESSESCAPE_3_4 { get => @"
╔═══ #  # # │ #▒▒▒▒▒▒░      # # #  ###  ##  ## ¶
║──▓──▒▓▓▓▓▒││║░▒▒▒▒▒░░    ##       #   ##   #  
║ ░═▒▒▒▒▒▒▒▒▒▒║▒▒▒▒▒▒░         #  ════  ═════╗ #
║▓▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░░        #    ░    ░░░░║  
 #▒▒▒▒▒│▒▒▒▒▒▒║▒▒▒░░░░  ░░     #  ║   ░▒▒▒▒▒░║ #
#──▒▒▒▒  #    ║░▒░░ ░░   ░░       ║░░▒▒▒▒▒▒▒▒╚══
══▓═▒═════════╝░░░░     ░░░░════╗ ║░▒▒▒▒▒▒▒▒▒▒▒▒
▓▓▓▓▒▒▒▒▒▒▒▒▒▒▓▒▒░░░  ░░▓▓─ ─░─▒╚═╝▒▒▒▒▒▒▒▒▒▒╔══
▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒────║ ═╗░░░▒▒▒▒▒▒▒▒▒▒▒▒▒░ ░║  
▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▓  ╔╝  ║░░▒▒▒▒═▓║░░▒▒▒▒ ░ ░║# 
════ ▒══ ▒▒ ▒═╗▒▒▒▓ ╔╣   ╠════╗▒▓│╚══╦═▒ ═  ═╝# 
 ######  #  # ║░▒▒▓╔╬╬╦══╝    ║▒░└── ║      ### 
#  #  #   #   ║▒▒▒▓╚╩╩╣  ## # ║▒▒╔═▒════### ##  
¶    ###  # # ║▒▒░▓▓▓▓║  #  # ║▒░  ║║║║║║  ### ¶
"; }
		/// <summary>
		/// Dense tile framed by ═ and ║ segments, with ¶ corners on the first and last rows. It
		/// holds one $ in the shaded band on the right-hand side.
		/// </summary>
		public string CARELESSESCAPE_2_4 { get => @"
¶    #  ## #   # ##  # ## ###  #####   ##      ¶
     #      #      #        ##                  
  #      ╔══════      ══           ══╗      ##  
#        ║      ── ─        ░  ▒  ░ ░║    ## ## 
#   ##      ░░░░   ▒     ▒  ▒░▒  ░ ▒░║  ###     
 #        ░░ ░▒▒ ▒ ░▒     ▒  ░▒░  ▒▒░║          
     #     ▒▒ ▒░                 ░░░ ╚══════════
 ##               ░             ░▒░  ██▓▓▓▓▓▓ ▓ 
  ##      ▒  ▒       ─    ░▒▒ ▒  ░▒ ▒▒▒▒▒$▒▒▒▒▒▒
#         ▒░   ▒ ▒      ▒ ░▒▒       ░══════╗░▒░▒
 #    #  ║  ░░░░▓     ─░  ░ ░              ╚════
  #      ╚════  ═══  ═══════ ═════════  #  #    
  #                     ##  #   ##     #  # #   
¶  #  # ##  ###  #### # ##    ##    ##  ##     ¶
"; }
		/// <summary>
		/// The ║░░║ gap in the top row opens into a bordered shaded area. A ╚═*═╝ cap in the bottom
		/// row carries the tile's single * character. ¶ marks sit at both ends of the first and
		/// last rows.
		/// </summary>
		public string CARELESSESCAPE_4_4 { get => @"
¶   #  #  #  # #    #    #  # # ║░░║ ####  ### ¶
   #   ╔═════   ═ ═  ═ ═════════╝░░╚═════╗ ##  #
  #    ║░░░░▒░░▒  ░░▒ ▒░ ▒░░░░░░░░░░▒▒▒▒▒║   ## 
 #     ║░░░░░▒░▒▒ ▒▒═▒ ▒▒░═░═▒ ▒═░░░▒▒░░░║  #   
   #   ║░░░░░░▒░▒      ══░▒▒ ══     ░░░▒░║   #  
═══════╝▒▒░░░▒░░▒   ▒  ░░░▒          ░░░░║    ##
▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░▒░▒░░▒░░  ▒  ░░░░░║▒▒▒▒▒║   #  
═══════╗▒▒▒▒▒▒░░▒░═▒ ▒ ▒  ║▒▒   ▒▒░╚════       #
 #     ║░░░░▒░░  ░ ▒ ═ ░░░╚════▒         ║  ##  
    #  ║▒  ▒  ░ ▒  ▒   ▒ ▒               ║    ##
# # #    ▒▒▒▒ ▒ ▒░░░ ░░  ▒░░░░    ▒     ░░  ░ ░░
 #  #  ═  #  ═════════╗▒ ▒╔══  ═ ═══  ══      # 
  #  #    #  #  # #   ║ ▒▒║  #    #   #   #  #  
¶  # # #  ###  #  ### ╚═*═╝ #  # #  #  #   #   ¶
"; }
		/// <summary>
		/// The first row continues the ║▒▒░▓▓▓▓║ shape from the bottom of CARELESSESCAPE_3_4 at the
		/// same column. Its last row is a ╚═…╝ border with no ¶ at either end, unlike most tiles
		/// here. A $ appears in the third row.
		/// </summary>
		public string CARELESSESCAPE_3_5 { get => @"
¶             ║▒▒░▓▓▓▓║ # # #╔═ ░░░║           ¶
╔═════════════╝▒▒▒░░░░╚══  # ║▓░░  ▓═══════════╗
║▒▒▒▒░░░░░░░░░░▒▒▒▒▒▒░░░    ▒▒░ ░$░ ░░░▒▒░▒▒▒░▒║
║░░░▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░░░░  ▒▒░▒░  ░ ── ── ░▒░░░║
║░░░░▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░▒░░  ▒▒ ▒▒▒░░▒░░▒░░░░▒▒▒░░║
║░░░░░░░░▒▒▒▒▒▒▒▒▒▒▒▒▒░      ░─░▒▒░▒░░▒▒▒▒▒▒░░░ 
    ░  ░░▒▒▒▒▒▒▒▒▒▒░░▒▒▒   ░     ░▒░▒▒▒░░░░▒▒░  
  ░░░▒▒░▒▒▒▒░▒▒▒▒░░░ ▒    ░  ▒  ░░▒▒▒▒▒░░ ░░▒░░ 
║░░░▒▒▒▒▒▒░░░░▒▒▒░░░ ▒ ▒    ▒▒▒░░▒▒▒▒░░░        
║░  ░▒▒▒░▒   ░▒░░░░     ░ ▒▒▒▒▒▒▒▒░░▒▒▒▒▒░ ░░   
║░░▒▒▒▒▒░▒  ░▒▒░░░░       ░ ░░▒▒▒░▒▒▒▒▒░▒▒░▒▒░  
║░░▒░▒ ▒▒░░░▒▒▒░░  ░        ░▒░▒░▒░▒▒▒░▒░░▒▒▒░░║
║▒▒▒░░  ▒▒▒▒░ ░▒         ▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒░▒║
╚═══ # ## ▒░▒ ▒ ░   ═══════════════════════════╝
"; }
		/// <summary>
		/// Has no ¶ in its first row and only a trailing ¶ in its last row. Apart from a few ▒
		/// marks on the left, it is drawn entirely from # and spaces.
		/// </summary>
		public string CARELESSESCAPE_4_5 { get => @"
####### # #  #        ##    ####      #     #  #
    # ###   ##  #   ###  ####      ####  ###   #
          ##     ###   ###      ####          # 
         #     ###                    ###    ## 
                  #          #     ####  ##  ## 
               ###        ####   ##    ##       
               #    ##  #####  ##    ##    ##   
                  ###   #     ##           ##   
 ▒ ▒             ##       #####        # ##    #
  ▒                #   #  ###      ###   #    ##
                   ##            ###          ##
              #  ###   ## ##  #######    #      
            ### # #    ###  #       #   ## # ## 
#############  #          ##  ##   ##   #  #   ¶
"; }
		/// <summary>
		/// Drawn only from # marks and spaces. The ¶ markers sit at both ends of the first and last
		/// rows, directly beside # characters in the outermost columns.
		/// </summary>
		public string CARELESSESCAPE_2_5 { get => @"
¶            ##       ###             #      ##¶
    ###    ##        ##     ##    #####  #####  
####   ####   ## ###  #  #### ####    ####      
   # ###      ###     ####    #                 
         ##       ##                            
  ##   ###  ### ###                             
##    ##  ###   #                               
  ####  ###       #                             
##    ###  ###  ##                              
   ##    ###  ##   ###                          
 ###    ##      ####                            
##  ##  ##   ##   ##   ##   #     #   #         
   ##  ##  ###   ##   ##  ##  # ###  ##   ##   #
¶##  ###   #    ##  ###  ##  # ##   ## # ## ###¶
"; }
		/// <summary>
		/// The first row has a leading ¶ but none at its end, and the last row ends with ¶ but does
		/// not start with one. Scattered ░ ▒ marks sit on the left, # marks fill the right and
		/// bottom.
		/// </summary>
		public string CARELESSESCAPE_3_6 { get => @"
¶ ##      ▒ ▒░                         #    # ##
###        ▒▒░▒                    ▒     #####  
#            ▒▒      ░                  ##    # 
 ###         ▒   ░▒ ░               ▒    ##### #
##            ░▒ ▒ ░▒                   #   ##  
 #      ▒   ▒░ ▒ ░▒  ░             ▒     #######
###               ▒  ▒▒          ▒     ####    #
#         ▒    ▒                    ###    ### #
 #           ▒    ▒     ###      # ##    ###   #
#  ##                ####    #####     ###     #
 ###              ####    ####               ## 
## # #         ###       #   ##   ##   ##  ###  
   ###  #    ###   ##  ### ###   ##   ## ###  # 
#### #### #### # ##  ###  ##    ##  ##  ##  ###¶
"; }
		/// <summary>
		/// First tile of the CARELESSESCAPE2 set, with ¶ corners on the first and last rows. A ░
		/// shaded mass in the middle narrows into ║ walls that end in a ╚═══╗═╗░╔═…╝ border.
		/// </summary>
		public string CARELESSESCAPE2_4_1 { get => @"
¶    #    #       #    #    #      #      #    ¶
  #                                             
                 ░░░  ░░░░  # ░  ░░         #   
 #          #    ░░░░░   ░░  ░░░░░░░░ ░ #      #
       #        ░░░░░░░░░░░░░░░░░░░░ ░░         
 #          ░░░░░░░░░░  ░░ ░░░░░░░░░░░░░░░░   # 
          #   ░░░░░░░░░░░░░░░░░░░░░░░░░░░       
              ░░░░ ░   ░░   ░ ░░░ ░  ░░░░░░░░  #
#      #      ░░░║░║ ░░░░░░░  ░ ░ ░    ░░░░     
               ░░░░║    ░░░░░░░░░░ ░░░ ░░░░   # 
  #     #        ░ ║░░░░░░░ ░░  ░░░    ░ ░░    #
                   ║ ░░░░░ ░ ░ ░ ░ ░  ║░░░░ #   
#              #   ╚═══╗═╗░╔═════════╝        # 
¶    #      #      #   ║ ║ ║    #     # #  #   ¶
"; }
		/// <summary>
		/// The first row starts with # and ends with ¶. Double-line walls form a small chamber
		/// holding a single $, above a larger ╔═…╝ enclosure with ▒ marks along its right side.
		/// </summary>
		public string CARELESSESCAPE2_4_2 { get => @"
#   #             #      ║ ║#                  ¶
                     ╔═══╝ ║──       #       #  
         #           ║║    ║                    
              #      ╠╠ ═══╣──     #            
   #                 ║    $║           #    #   
                     ╠═ ═══╣──           #      
          ╔══════════╝     ╚═════════╗╗       # 
   #      ║ ▒───                   ──║║         
          ║                          ║║      #  
          ╔════                   ════╣▒▒       
 #    #   ╔═══─                   ── ║▒▒       #
          ║                            ▒▒       
    #     ║         ══     ══   ══   ║▒    #    
¶         ╚═══════════     ═══════════╝  #     ¶
"; }
		/// <summary>
		/// Stacked ═ and ╗ segments and ╣ junctions are crossed by diagonal runs of ▒. ¶ markers
		/// sit at both ends of the first and last rows.
		/// </summary>
		public string CARELESSESCAPE2_4_3 { get => @"
¶   #       #   #═════     ════╗    #     #    ¶
         #    # ▒▒▒        ════╗             #  
#              ▒▒▒         ════╗      #         
  #          #▒▒ ═════         ║               #
#     #   #   ▒  ═════     ════╗  #             
               ▒ ║         ════╗  ▒▒        #   
#▒    ▒▒▒   ▒▒▒▒▒▒▒        ▒▒▒▒▒▒▒▒  #          
        ▒▒▒▒▒▒   ║ ▒▒▒▒▒▒▒▒   ║ ║  ▒           #
#           #    ═════▒▒▒  ═══╣═╣        #   #  
   #             ║     ▒   ▒  ║ ║  #            
#        #       ║     ▒▒    ▒▒▒▒▒    #        #
             #         ▒▒ ▒  ▒▒║▒               
#   #      #    #   ══▒▒▒  ════╝  #         #   
¶    #   #  #  # ═════▒▒   ════╝     #    #    ¶
"; }
		/// <summary>
		/// A wide double-line enclosure with ═════╗ shelves along both sides. Its bottom border is
		/// broken by a ╗*╔ notch, the only * in this tile. The last row has ¶ only at its right
		/// end.
		/// </summary>
		public string CARELESSESCAPE2_4_4 { get => @"
¶#        #          ║     ║         # #       ¶
      ╔══════════════╝      ╚══════════════╗ #  
    # ╔══════════════╝     ╚══════════════╗     
      ║                                   ║   # 
#     ╔═════                         ═════╗     
      ║                        ▒          ║ #   
    # ╔═════                         ═════╗     
      ║                              ═════╗     
      ╔═════     ▒                   ═════╗   # 
#     ║      ▒▒▒▒                ▒▒▒▒▒▒   ║     
      ╚══════▒▒══▒═════╗*╔════════════════╝   # 
     #     # ▒ ▒ ▒   # ╚═╝       #    #     #   
        #    ▒  #  # #                          
#     #   #  #     #        #     #      #     ¶
"; }
		/// <summary>
		/// Starts directly with ╚══ and has no ¶ in its first row, while its last row has ¶ at both
		/// ends. Single-line ─ rails cross ║ and ╠╣ posts, with small ╔╗ and ╚╝ blocks near the
		/// bottom.
		/// </summary>
		public string CARELESSESCAPE3_0_0 { get => @"
╚══      ╚══════▒▒══▒═════╗ ╔════════╚════ ════╝
       ▒ ▒ ▒     ╚═╝      #    #    ╚══──────   
─────────────║║──╚═╝────────────╠╣────── ───────
          ║  ║║         ║       ╠╣  ║           
  #       ║  ║║         ║        ╠╣  ║          
      #   ║  ║║         ║        ╠╣  ║      #   
          ║  ║║                 ╠╣  ║           
         ║║  ║║                 ╠╣  ║   #       
  #       ║   ║                 ╠╣  ║           
       #  ║   ║     /╠╣╠╣       ╠╣  ║║          
          ║   ║    //╚╝╚╝       ╚╝  ║║          
──────────║──────────────       ────────────────
          ║ # ║      ╔╗╔╗       ╔╗  ║║     #    
¶         ║ # ║      ╚╝╚╝       ╚╝# ║║ #     # ¶
"; }
		/// <summary>
		/// Continues the ║ posts and ─ rails in the style of CARELESSESCAPE3_0_0, with ¶ at both
		/// ends of the first and last rows. Clusters of ╔ ╠ characters with a / or // on their left
		/// appear in the lower half.
		/// </summary>
		public string CARELESSESCAPE3_0_1 { get => @"
¶#  ║         #        ╔╗       ╔╗   #       ║ ¶
    ║   #           # ╠╣╣       ╠╝           ║  
── ───────────────────╠╣╣       ║───────────────
    ║                 ╚╝╝       ╠╗           ═ #
    ║                           ╚╝     #        
    ║║║         ──────╔╗╗───────────────────────
  # ║║║               ╠            ────         
    ║║║║                                        
    ║║║║                  /╔╔╔╔╗                
    ║║║║                 //╠╠╠╠╣          /╔╗-╗ 
──────────────────────────────╠╣───────────╠╣─╣─
    ║║║║                      ╠╣           ╠╣   
    ║    #              #      ╠╣           ╠╣ #
¶   ║                          ╚╝           ╚╝#¶
"; }
		/// <summary>
		/// Mixes ╦ ╩ ╬ double-line blocks with ┬ ┴ ┼ single-line junctions and / slashes. The first
		/// row has ¶ at both ends and the last row only at its right end. One * appears beside a
		/// ╔╦╗ block.
		/// </summary>
		public string CARELESSESCAPE3_1_1 { get => @"
¶   #    #          #                          ¶
           #            #        #     #    #   
  #                                           # 
          ╔╦╦══════  #         ╔╦╦╦╦╦╦═════   # 
  ════════╩╩╝            ══════╩╩╩╩╩╩╝        # 
───  ───────────────────────  ═╩╩╩╩╩╩───┬┬┬┬┐   
                                        └┼┼┼┤═══
                                         └┴┴┴─  
          / /         / /  -                *╔╦╗
          / /  ---    / /     /┌───┬─┬┬┬┬┬───╠╬╣
──── ── ─ ─ ─ ─  ──── ─ ─ ─────┘   │ └┴┴┴┘  ═╩╩╝
 ════╦╦╦╗     ╔╦╦╦╦╦╦═════     ╩╩╩╩╝═══         
#    ╚╩╩╩═════╩╩╩╩╩╩╝  #   ════╩╩╩╩╝     #      
# #  #      #       #      #   ╩╩╩╩╝ #        #¶
"; }
		/// <summary>
		/// A ┌─┐ stepped outline closes over a ║-walled box, with a single * at its right. Two │
		/// lines lead down from its ┬┬┐ and ┌┬┬ base. The last row, with those two │ lines, is
		/// repeated exactly as the first row of CARELESSESCAPE4_0_1.
		/// </summary>
		public string CARELESSESCAPE4_0_0 { get => @"
¶             ┌──────────────────┐             ¶
             ┌┘                  └┐             
            ┌┘                    └┐            
           ┌┘                      └┐           
           │════════════════════════│           
           ║       ╔═               ║           
           ║┌─┐    ║                ║           
           ║│ ├┬┐  ╔═               ╚═──        
           ║└─┴┴┘  ║                   *        
-----------╚══════─┬┬┐------┌┬┬─══════──--------
                   └┼┤      ├┼┘                 
                    └┤      ├┘                  
                     │      │                   
¶                    │      │                  ¶
"; }
		/// <summary>
		/// A stretch of the two parallel │ lines from CARELESSESCAPE4_0_0, keeping the same columns
		/// in every row. ┌┤ and ├┐ stubs are attached at a few rows. The first and last rows are
		/// identical, so this tile can sit between others of the same column layout.
		/// </summary>
		public string CARELESSESCAPE4_0_1 { get => @"
¶                    │      │                  ¶
                     │      ├┐                  
                    ┌┤      ├┘                  
                    └┤      │                   
                     │      │                   
                     │      │                   
                     │      │                   
                     │      │                   
                     │      │                   
                     │      │                   
                     │      │                   
                     │      ├┐                  
                     │      ├┘                  
¶                    │      │                  ¶
"; }
		/// <summary>
		/// Another stretch of the same two │ lines, with stubs at different rows. Its last row
		/// matches the first row of CARELESSESCAPE4_0_3, so the lines stay continuous from one tile
		/// to the next.
		/// </summary>
		public string CARELESSESCAPE4_0_2 { get => @"
¶                   ┌┤      │                  ¶
                    └┤      │                   
                     │      │                   
                     │      │                   
                     │      ├┐                  
                     │      ├┘                  
                     │      ├┐                  
                     │      ├┘                  
                     │      │                   
                     │      │                   
                     │      │                   
                     │      │                   
                     │      │                   
¶                    │      │                  ¶
"; }
		/// <summary>
		/// Continues the two │ lines with further ┌┤ └┤ and ├┐ ├┘ stubs. The columns match the
		/// neighbouring CARELESSESCAPE4_0 tiles; moving a │ in one row here would break the
		/// vertical line.
		/// </summary>
		public string CARELESSESCAPE4_0_3 { get => @"
¶                    │      │                  ¶
                     │      ├┐                  
                     │      ├┘                  
                    ┌┤      │                   
                    └┤      │                   
                    ┌┤      │                   
                    └┤      │                   
                     │      │                   
                     │      │                   
                     │      ├┐                  
                     │      ├┘                  
                     │      │                   
                     │      │                   
¶                    │      │                  ¶
"; }
		/// <summary>
		/// The two │ lines reach a ┌┌──┘------└──┐┐┐ row where the outline widens into a wider
		/// shaft filled with - rows. The last row keeps ¶ markers at both ends.
		/// </summary>
		public string CARELESSESCAPE4_0_4 { get => @"
¶                   ┌┤      │                  ¶
                    └┤      │                   
                     │      │                   
                     │      │                   
                 ┌┌──┘------└──┐┐┐              
                 ││            │││              
                 ││------------│││              
                 ││------------│││              
                  ││-----------│││              
                  ││-----------│                
                  ││-----------│                
                  ││-----------│                
                  │└│----------│               
¶                 ││           │               ¶
"; }
		/// <summary>
		/// Continues the wider shaft, whose │ edges sit at the columns where CARELESSESCAPE4_0_4
		/// ended. Dashed rows of different lengths run between the edges, and stubs appear on both
		/// sides.
		/// </summary>
		public string CARELESSESCAPE4_0_5 { get => @"
¶                 │            │               ¶
                  │            │                
                  │----    ----└│               
                  │            │                
                 ┌┤            │                
                 └┤            │                
                  │------------│                
                  │            ├┐               
                  │            ├┘               
                  │-------      │               
                  │            │                
                  │           ├┐                
                  │----   -----├┘               
¶                 │            │               ¶
"; }
		/// <summary>
		/// A further section of the wide shaft with dashed rows and a ┌┤ ├┤ ├┤ └┤ group of stubs on
		/// the left. ¶ markers sit at both ends of the first and last rows.
		/// </summary>
		public string CARELESSESCAPE4_0_6 { get => @"
¶                 │------------│               ¶
                  │            │                
                  │            │                
                  │            │                
                  │     -------│                
                  │            │                
                  │            │                
                  │            │                
                  │--------    │                
                 ┌┤            │                
                 ├┤            │                
                 ├┤            │                
                 └┤------------│                
¶                 │            │               ¶
"; }
		/// <summary>
		/// The wide shaft ends in a ┌─┘------------└─┐ row. There the outline steps outward by one
		/// column on each side for the rows that follow.
		/// </summary>
		public string CARELESSESCAPE4_0_7 { get => @"
¶                 │            │               ¶
                  │  ----------│                
                  │            │                
                  │            │                
                  │            │                
                  │---------    ├┐              
                  │            ├┤               
                  │            ├┘               
                  │            │                
                  │            │                
                ┌─┘------------└─┐              
               ┌┤                │              
               └┤                │              
¶               │                │             ¶
"; }
		/// <summary>
		/// A ╔═…╗ double-line box sits to the left of the shaft. Below it, ┌┬┬ and ├┬┬┬┬┬┬┐ rows
		/// turn the outline so the shaft continues further left in the lower rows.
		/// </summary>
		public string CARELESSESCAPE4_0_8 { get => @"
¶               ─                │             ¶
          ╔═════════════╗        │              
          ║         ════╝        │              
          ╚═════════════╝--------│              
               ┌┤              //│              
               ┌┤             /--│              
               └┤-----------┌┬┬──┘              
               ┌┤           └┴┤                 
                │             │                 
                │             │                 
                ├┬┬┬┬┬┬┐------│                 
          ┌┬────┴┴┴┴┴┴┴┘      │                 
          └┤                  │                 
¶          │                  │                ¶
"; }
		/// <summary>
		/// The last CARELESSESCAPE4_0 tile, with │ lines on the left and a ╔═══╗ box at the top.
		/// The shaft ends in a ─══════╗ run that meets a ║-walled column on the right, with stacked
		/// ┌───────┐ rows between them.
		/// </summary>
		public string CARELESSESCAPE4_0_9 { get => @"
¶          │                  │                ¶
           │-------------╔═══╗├┐                
           │             ║   ║├┤                
           │             ╚═══╝├┤                
           ├──┐               └┴─══════╗        
           │  │                        ║        
           └┬┬┤-----------             ║        
            ├┤┤                        ║        
            └┤┤----------┌───────┐╔╔╔══╣        
             ││          ┌───────┐║║║  ║        
             ││     -----┌───────┐╔╔╩══╝        
             ││          └────┬──┘║║            
              │               │  ║║║            
¶             │-----------    │  ║║║           ¶
"; }
	}
}
