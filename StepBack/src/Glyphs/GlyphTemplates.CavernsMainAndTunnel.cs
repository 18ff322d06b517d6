/*
 * Holds fixed text pictures of cave areas as string properties on GlyphTemplates. Each getter
 * returns one verbatim multi-line literal drawn with box-drawing characters and single-character
 * markers. The properties fall into four name families, CAVERNMAIN1, CAVERNMEGA1, CAVERNTUNNEL1
 * and CAVERNCLIMB2, and each name ends in two numbers. Nothing here reads or combines them, so
 * they share no state and need no call order. Many neighbouring templates line up at their
 * borders: a gap in one picture's edge sits on the same rows as a gap in the next picture's facing
 * edge. Changing one edge can therefore break the neighbour that meets it.
 */
namespace StepBack.Glyphs;

public partial class GlyphTemplates
{
	/// <summary>
	/// The literal starts with the line break right after @" and ends with one before the closing
	/// quote. That gives 14 picture rows with an extra break at each end, and rows below are
	/// counted from 1 at the first line after the opening break. Rows keep their trailing spaces,
	/// which an editor that trims whitespace would strip. ¶ sits at both ends of the first and last
	/// rows. The left edge has a gap on row 9, the top is open through │ │, and ☺ sits in a pocket
	/// closed by └───┘.
	/// </summary>
	public string CAVERNMAIN1_2_1 => @"
¶                      │ │                     ¶
     ╔═══════════╗     │ │                      
     ║           ║     │ │                      
     ║           │     ║ │                      
     ║   ┌──┬─┐  └┬─═══╝ ║                      
     ║   │  │▒│   │   S  ║                      
     │   │  ║▒└─ ─┘      ╚═══╗                  
─────┘   │  ║▒▒▒▒▒▒S    $    ║                  
▒▒▒      │  ║▒▒▒▒▒▒▒         ║                  
──┐      │  ║▒▒▒▒▒▒▒      S  ║                  
  │S     │  ║▒▒▒▒▒▒▒▒        ║                  
  └──┐   │  ╚════════════════╝                  
     │ ☺ │                                      
¶    └───┘                                     ¶
";

	/// <summary>
	/// The right edge is open on rows 5 and 6, between the └─── and ┌─── walls. CAVERNMAIN1_1_2
	/// leaves the same two rows open on its left edge, so resizing that passage here means matching
	/// it there. A second shaft drops from the room to the bottom row, where * sits between its │
	/// walls.
	/// </summary>
	public string CAVERNMAIN1_0_2 => @"
¶                    │▒│                       ¶
                 ╔══─┘▒└─═╗          ┌─────┐    
            ╔════╝     SSS║         ┌┘....▒└┐   
    │≡│     ║S          S ╚═────────┘▒▒▒▒▒▒▒└───
   ┌┘ └──═══╝         ...........▒▒▒▒▒▒▒▒$▒▒▒...
   │   ▓              .   ╔═────────┐▒▒▒▒▒▒▒▒▒▒▒
   │.. ▓              .   ║         └┐▒▒▒▒▒▒┌───
   │.. ▓    .         .   ║          └──────┘   
   └───┐  S. ..S      .╔══╝                     
       └─════════════╗▒║                        
                     ║▒║                        
                     │▒│                        
                     │▒│                        
¶                    │*│                       ¶
";

	/// <summary>
	/// The left-edge gap on rows 5 and 6 meets CAVERNMAIN1_0_2. The right edge is open only on row
	/// 8, just past the ▓, which matches the row 8 gap on CAVERNMAIN1_2_2's left edge. The ║▒║
	/// shaft in the bottom row is repeated unchanged as the top row of CAVERNMAIN1_1_3. ♫ appears
	/// here and in no other template listed.
	/// </summary>
	public string CAVERNMAIN1_1_2 => @"
¶                                              ¶
       ┌─────────────┐               ┌──────┐   
       │     S   ....│             ┌─┘▒▒▒▒▒▒└┐  
───────┘           ..└─────────────┘▒▒▒   ▒▒▒└┐ 
▒▒▒▒▒▒▒▒ .....       ▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒  ♫  ▒▒▒│ 
▒▒▒▒▒▒▒▒▒          SSSS▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒   ▒▒▒▒│ 
──────═╗ S    ▒       S   ┌──────┐▒▒▒▒▒▒▒▒▒▒▒▒└─
       ║             ...  │      │▒▒▒▒┌─────┐▓  
       ║S      S     ...☺ ║      │▒▒▒▒│     └───
       ║S. . ╔══════════╗▒║      │▒┌──┘         
       ║. . .║          ║▒╚═══───┘▒│            
       ║▒▒▒▒▒║          ║..........│            
       ╚═╗▒╔═╝          ╚═════─────┘            
¶        ║▒║                                   ¶
";

	/// <summary>
	/// # is scattered outside the walls, and ↔ and ↕ appear in no other template here. The left
	/// edge is open on row 8 between the ──┘ and ───┐ walls, meeting CAVERNMAIN1_1_2. A vertical ▓
	/// run fills rows 8 to 10 at the end of the ╚═══──┘ wall, and $ is ringed by ▒.
	/// </summary>
	public string CAVERNMAIN1_2_2 => @"
¶   #       #       #        #                 ¶
        │≡│   ╔═══╗              #  #    #      
   ╔══──┘▒└──═╝   ╚╗      #                 #   
 #╔╝   ▒▒▒▒▒       ║   #     #                  
  ║     ▒▒▒        ╚╗          ┌───────┐      # 
# │         S       ╚═══╗     ┌┘       └┐  #    
──┘    ↔     S     ↔    ╚═══──┘         └┐      
                         ▓         ▒     │     #
───┐                     ▓        ▒$▒    │  #   
 # │                S    ▓         ▒     │      
   ║  S↕        S↕       ╔══─┐          ┌┘  #   
   ╚═╗                  ╔╝   └┐        ┌┘       
 #   ╚══════════════════╝  #  └────────┘      # 
¶      #       #     #           #       #     ¶
";

	/// <summary>
	/// The top row repeats the ║▒║ shaft from CAVERNMAIN1_1_2's bottom row, and the shaft narrows
	/// to │▒│ before opening into the room. As in CAVERNMAIN1_2_1, ☺ sits in a pocket closed by
	/// └───┘ on the last row, while the small room on the right is filled with dots.
	/// </summary>
	public string CAVERNMAIN1_1_3 => @"
¶        ║▒║                                   ¶
         ║▒║                                    
         ║▒║                                    
         │▒│                                    
         │▒│                                    
   ┌─────┘ └───────┐                            
   │          S    │                            
   │               │        #                   
   │S    ▒ ▒▒  ▒   │ #                 #        
   │S    ▒▒▒ ▒     │     ╔═════╗                
#  │    ▒ ▒        └────═╝.....║                
   │          S     ▒▒▒▒▒▒.....║   #            
   └─┐ ☺ ┌──────────────═╗.....║                
¶#   └───┘        #      ╚═════╝          # #  ¶
";

	/// <summary>
	/// Arrows sit against walls and point away from them: ▼ under ceilings, ▲ on floors, ► right of
	/// a left wall and ◄ left of a right wall. * fills the gap in the left edge on row 4, between ═
	/// walls. The right edge is open on row 10, between ╚═══════ and ┌───, matching
	/// CAVERNMEGA1_1_0's left edge. The ASCII hyphen runs are a different character from the
	/// box-drawing ─ used for walls, and the two are easy to confuse when editing.
	/// </summary>
	public string CAVERNMEGA1_0_0 => @"
¶   #      ##    ╔══╗            #          #  ¶
       #      ╔══╝  ╚══════════╗                
══════════════╝                ╚══════════╗     
*                                   ▼▼▼▼▼▼║     
═════╗                                  ▲▲║     
     ║                                 ◄╔═╝     
     ╚╗     ....                       ◄║       
      ╚╗------------                   ◄║    #  
    #  ║                                ╚═══════
      ╔╝                   ▲▲▲▲▲▲▲▲             
     #║                  ┌──────────────────────
     #║►                 │######## # #  #    #  
   #  ║►          -------└─────────────┐        
¶     ║►                     ▼▼▼▼▼▼▼▼▼▼│   #   ¶
";

	/// <summary>
	/// The left edge is open on row 10 between ═══╝ and ───┐, meeting CAVERNMEGA1_0_0. The / before
	/// ┌─┐ on row 9 is an ordinary character. The │ near the left and the ║ near the right of the
	/// bottom row are carried on in the first row of CAVERNMEGA1_1_1.
	/// </summary>
	public string CAVERNMEGA1_1_0 => @"
¶        #      #                   #          ¶
   #                  #                   #     
   ╔═════════╗#     ╔════════════════════╦╗  #  
#  ║▼▼▼▼▼▼▼▼▼║#  #  ║▼▼▼▼▼▼▼▼▼▼▼▼        ╚╩═════
   ║►       ◄║#     ║►                          
   ║        ◄║ #    ║►                          
   ║         ║      ║                           
   ║         ╚══════╝                           
═══╝            ▼▼                         /┌─┐ 
                                ---------╔═─┘ └─
───┐------                               ║      
   │                                     ║     #
   │                              -------║  #   
¶  │                                     ║   # ¶
";

	/// <summary>
	/// Five ║▼║ cups hang from the top wall, and the ▲ run on row 12 lines the floor of the basin
	/// closed by ╚═══╝ below it. The \ after ┌─┐ on row 9 is one plain backslash, because @"…" text
	/// takes backslashes literally. Moving this picture into an ordinary "…" literal would need
	/// every backslash doubled.
	/// </summary>
	public string CAVERNMEGA1_2_0 => @"
¶                             #                ¶
 ╔═╗ ╔═╗#╔═╗#╔═╗ ╔═╗  ╔═════════════════╗ #     
 ║▼║ ║▼║ ║▼║ ║▼║ ║▼║  ║                 ╚════╗# 
═╝ ╚═╝ ╚═╝ ╚═╝ ╚═╝ ╚══╝                      ║  
                                             ╚╗ 
                                              ║ 
                                              ╚╗
                                       $       ║
   ┌─┐\                           -----------╔═╝
══─┘ └─══════╗-------------                 ╔╝  
             ║                              ║   
             ║▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲║   
  #   #      ╚══════════════════════════════╝ # 
¶       ##          #                     #    ¶
";

	/// <summary>
	/// The left edge is open on rows 7 to 12, between ───┘ and ══════════╝, which matches the gap
	/// on CAVERNMEGA1_0_1's right edge. Arrows appear only as two ▲▲ runs resting on wall tops on
	/// rows 6 and 12. # appears both outside the walls and inside the diagonal block bounded by the
	/// ╚╗ steps.
	/// </summary>
	public string CAVERNMEGA1_1_1 => @"
¶# │                                     ║     ¶
   │               ╔═════════╗     -----╔╝      
## │        ------╔╝ #       ╚╗         ║   #  #
#  │              ║#        # ╚╗        ║       
   │              ║ #          ╚╗       ║   #   
───┘           ▲▲▲║#            ╚╗      ║       
            ╔═════╝           #  ╚╗     ╚═════╗ 
            ║##                   ╚╗          ║ 
       ---╔═╝#                     ╚╗----     ║#
          ║                     #   ║         ║ 
          ║#              #         ║         ║ 
        ▲▲║#                        ║         ║ 
══════════╝          ╔══════════════╝         ║ 
¶   #            #   ║                        ║¶
";

	/// <summary>
	/// The top row's ║ continues the one in CAVERNMEGA1_0_0's bottom row. The ┴ and ├ junctions
	/// join the box outline to the │ wall coming down from row 1. ◄ lines the box's left face,
	/// ▼▼▼▼▼ hangs under its right arm, and ► lines the left ║ wall. /┌─┐ and ┌─┐\ on row 12 frame
	/// the ▓▲▲▲▲▲▓ notch that opens into the bottom row.
	/// </summary>
	public string CAVERNMEGA1_0_1 => @"
¶    #║                                │#      ¶
     #╚╗---------                      │#  #    
      #║                               │      # 
  #   #║►                       ┌──────┴──┐   # 
       ║►                      ◄│         │     
  #   ╔╝►                      ◄│         ├─────
      ║▼       -----┌───┐----- ◄└─────────┘▼▼▼▼▼
     #║►            │#  │                       
     #║►            │#  │                       
    # ║►          --│#  │--                     
      ║►            └───┘                       
 #   #║►              $        /┌─┐     ┌─┐\    
      ║▲▲╔═════─────────────────┘ │     │ └─════
¶     ╚══╝#      #               #▓▲▲▲▲▲▓      ¶
";

	/// <summary>
	/// Holds only scattered # and the four ¶ corners, with no walls or other markers.
	/// </summary>
	public string CAVERNMEGA1_2_1 => @"
¶                                              ¶
                                #               
       #     #        #                         
                                                
                                          #     
                              #                 
     #            #                             
                                                
 #                                              
                                       #        
                                                
               #            #                   
                                                
¶                                              ¶
";

	/// <summary>
	/// Two rectangles overlap and cross at the ┼ on rows 8 and 11, and the ┴ on row 5 joins the │
	/// wall coming down from the top row. Each ▲▲▲ run rests on the wall below it, and each ► sits
	/// just right of a wall. The right edge is open on rows 11 to 13, between ╚═ and the ═══ of the
	/// last row.
	/// </summary>
	public string CAVERNMEGA1_1_2 => @"
¶       #            ║                 -------║¶
                     ║                        ║ 
                     │►                       ║ 
                     │▲▲▲                     ║ 
                ┌────┴─────┐                  ║ 
                │          │►              ---║ 
                │          │▲▲▲               ║ 
  #         #   │    ┌─────┼────┐----         ║ 
                │    │     │    │             ║ 
                │    │     │    │             ╚═
                └────┼─────┘    │►              
                     │          │►              
                     │          │▲▲▲            
¶         #          └──────────┴────═══════════
";

	/// <summary>
	/// * sits at the right edge on row 8, between the ╚═ above and the ╔══ below. The bottom row is
	/// one wall broken only by the ┘#####└ notch, which holds # rather than spaces. The ▲▲▲ on row
	/// 12 rests on the ┌─────┐ just above that notch.
	/// </summary>
	public string CAVERNMEGA1_2_2 => @"
¶  #                                        #  ¶
                        #           #   ╔═════╗ 
            #               #           ║▼▼▼▼▼║ 
                    #               #   ║►    ║#
                                        ║►    ║ 
             ╔══════════════════════════╝     ║ 
     #       ║▼▼▼▼▼▼▼             ▼▼▼         ╚═
             ║►                                *
             ║►                          ----╔══
═════════════╝                              ◄║  
                                            ◄║  
                           ▲▲▲              ◄║  
        ......           ┌─────┐          ▲▲▲║  
═══════════════════════──┘#####└──═══════════╝ ¶
";

	/// <summary>
	/// Like CAVERNMEGA1_2_1, holds only # scattered in open space and the four ¶ corners.
	/// </summary>
	public string CAVERNMEGA1_0_2 => @"
¶                                              ¶
                                                
         #                                #     
                                                
                                                
                                                
                          #                     
                                                
                                             #  
                                                
    #                                           
                                                
                   #                            
¶                                   #          ¶
";

	/// <summary>
	/// Only the first row starts with ¶; no other corner has one. The left edge is open on rows 8
	/// and 9 between ═╝ and ════╗, matching CAVERNTUNNEL1_0_0's right edge. * ends the row 5
	/// corridor at the right edge. The ▓║ and │▓ walls in the last row carry on into the first row
	/// of CAVERNTUNNEL1_1_1.
	/// </summary>
	public string CAVERNTUNNEL1_1_0 => @"
¶ #  #         #         #  #  #  # # #  ### # #
     #     #       #        ## #  ## ### # # ###
   #╔════════════════════════════════════╗  ##  
  #╔╝                      ▼▼▼▼▼▼▼▼▼▼▼▼▼▼╚══════
 #╔╝            ..  $  ..                      *
 ╔╝     ---┌──══════════════────┐--------╔══════
═╝         │         #  # # ### │        ║ #  # 
          .│  #    #     #  # ##│        ║######
           │           #   ## ##▓▲▲▲▲▲▲▲▲▓###   
════╗---   │ #        # #    ###▒▒▒▒▒▒▒▒▒▒ # #  
  # ║     .│            #     ##### #### # #####
   ▓║     .│▓    #           ## ## # # # #### ##
 # ▓║.     │▓ #                  ##  ## #  # # #
# #▓║.    .│▓## #    #     #   # #  # # ## # # #
";

	/// <summary>
	/// Only the first row ends with ¶, and the border cells are filled with ▓, ▒ and # instead of
	/// spaces. ☻ sits in a closed box with ♣♣♣ beneath it. * fills the left edge on row 9. The \ on
	/// rows 10 to 12 are single literal backslashes forming a diagonal, kept as typed because the
	/// string is verbatim.
	/// </summary>
	public string CAVERNTUNNEL1_0_0 => @"
▓ ▒▓ ▓▒▒▓▒#▓#▒ ▓▒ ▓    #         #    #     #  ¶
#╔═══════════════════════════════════════════╗# 
▓║▼▼▼▼▼▼▼▼▼▼▼▼▼▼             ▼▼▼        ▼▼▼▼▼║##
#║►                        .......          ◄║  
▓║▲▲▲                        ▲▲▲            ◄║##
▓╚══╗►                       ┌─┐             ║ #
#▒▓▓║►                       │#│             ╚══
════╝                        │#│                
*         . . .          ----│#│----            
═════════════════\           │#│        ----┌─══
#▓#┌───┐▓▒▓##▓#▒▓║\          │#│            │# #
#▒#│ ☻ │##▒═▓▓▒═▒╚╗\         │#│            │   
▓▓▒│♣♣♣│ ▓ ▓ ▓▓ #▓╚════════──┘ │-------     │   
▒##└───┘ ▓▓ ▓▒ #▓▒ ▓▒#▓ #    # ▓▲▲▲▲▲▲▲▲▲▲▲▲▓  #
";

	/// <summary>
	/// No corner holds ¶. * fills the left edge on row 5 between ═══╝ and ═══╗, facing the * at the
	/// right end of CAVERNTUNNEL1_1_0's row 5 across matching walls. The ╚╗\ steps on rows 6 to 11
	/// form a staircase of literal backslashes. Two ▲ runs bounded by ▓ floor the pits on rows 9
	/// and 14, and the first has an ▒ row beneath it.
	/// </summary>
	public string CAVERNTUNNEL1_2_0 => @"
######################╔══════════════════╗######
###################╔══╝                  ║######
###╔═══════════════╝                     ║######
═══╝▼▼▼▼▼▼▼▼▼▼▼▼                         ╚══════
*           $           . .                     
═══╗-----------------┌─══════╗       ╔══╗\      
###║                 │### ###║       ║##╚╗\     
###║                 │## #  #║       ║###╚╗\    
###▓▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▓## ####║       ║####╚╗\   
###▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒▒## # ##║       ║#####╚╗\  
###################### ### ##║       ║######╚╗\ 
###################### #  # #║---    ║#######╚══
###################### # ####║       ║##########
###################### ## ###▓▲▲▲▲▲▲▲▓##########
";

	/// <summary>
	/// The left edge is open on rows 5 to 11, between the ════╗ of row 4 and the ═══ of row 12,
	/// which matches CAVERNTUNNEL1_2_0's right edge. ▼ and ◄ line the inside of the ╗ corner. The
	/// │##│ pillar stands between two ▓▲▲▲▲▲▓ pits in the bottom row.
	/// </summary>
	public string CAVERNTUNNEL1_3_0 => @"
#### ## ## #### # # ## #  ╔═════════════════════
#### ####### # #  #  ## ##║                     
######  ##  # # # #  ##   ║                     
════════════════════╗  ## ║                     
                   ▼║ # # ║                     
                   ◄║ # # ║.                    
                   ◄║# #  ║.           . .      
                    ╚═════╝          ┌──┐---\   
                                     │##│    ┌─═
                                     │##│    │##
             ..... . .               │##│    └┐#
═══════════════════════════────┐--   │##│     │#
#### # #  ## ## #    #  #  # # │     │##│     │#
#######  ### # ######## # #  # ▓▲▲▲▲▲▓##▓▲▲▲▲▲▓#
";

	/// <summary>
	/// § appears in no other template, just inside the right ║ wall on row 8. The top row is a
	/// solid wall. The left edge is open on rows 2 to 8, matching CAVERNTUNNEL1_3_0's right edge.
	/// The dotted column and the two ║ walls in the last row carry on in the first row of
	/// CAVERNTUNNEL1_4_1.
	/// </summary>
	public string CAVERNTUNNEL1_4_0 => @"
══════════════════════════════════════════════╗#
                                              ║#
                                              ║#
                                              ║#
                    . .                       ║ 
                --┌────┐--                    ║#
                  │####│                      ║ 
      /┌─┐----    └──┐#│                   §  ║#
══════─┘ │           │#│            -----┌──══╝#
####  ## ▓▲▲▲▲▲▲▲▲▲▲▲▓#│         .       │### ##
### #  # ▒▒▒▒▒▒▒▒▒▒▒▒▒#│-------  .        ─┐### 
###  ##  #  # ### #####│         .         │## #
###  ## #  ## #  # ####│         .         ║####
### ##  # # ## # # ####│         .         ║####
";

	/// <summary>
	/// ░ appears in no other template, as the run on row 8. The left edge is open on row 10,
	/// meeting CAVERNTUNNEL1_1_1, and the right edge is open on rows 9 and 10, meeting
	/// CAVERNTUNNEL1_3_1. The bottom row is a pit floored with ▲, with ► against its left │ and ◄
	/// against its right │.
	/// </summary>
	public string CAVERNTUNNEL1_2_1 => @"
#                    #      #    #     # # ##  ¶
     ╔════════════════════════════════════════╗ 
     ║▼                               ▼▼▼▼▼▼▼▼║ 
  #  ║►           . .                        ◄║#
 ╔═══╝           . . .                       ◄║ 
 ║                . .                        ◄║ 
 ║                                           ◄║ 
 ║          ░░░░░░░░░░░░░░░                  ◄╚═
═╝                                              
     /┌─┐----             ----┌───┐\            
═════─┘ │                     │   └────═════════
   # # #│                     └─┐ #       #    #
     #  │                       │     #        #
# #     │►▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲◄│ #            #
";

	/// <summary>
	/// The first row continues the ▓║ and │▓ walls from CAVERNTUNNEL1_1_0's last row. The
	/// right-edge gap on row 10 meets CAVERNTUNNEL1_2_1's left edge. The │##│ pillar has ◄ down its
	/// left face and ► down its right. The bottom row closes the area with ▲ runs between ▓ posts.
	/// </summary>
	public string CAVERNTUNNEL1_1_1 => @"
## ▓║.     │▓ #  #     #       #    #      # # #
## ▓║.     │▓┌───════════════════════════════╗  
   ▓║     .│▓│▼▼                           ▼▼║  
   ▓║     .│#│                               ║  
   ▓║     .│#│                               ║  
 # ▓║.     │#│              ..               ║  
   ▓║.     └─┘          ---┌──┐---           ║  
   #║.                    ◄│##│►             ║##
 #  ║                     ◄│##│►             ╚══
    ║     ..              ◄│##│►   ╔═╗\         
  # ╚══───────┐------     ◄│##│►   ║ ╚══════════
              │           ◄│##│►   ║         # #
 #   #    #   │           ◄│##│►   ║      #     
#             ▓▲▲▲▲▲▲▲▲▲▲▲▲▓##▓▲▲▲◄║   #       #
";

	/// <summary>
	/// The first row carries on the ║ walls and dotted column of CAVERNTUNNEL1_4_0's last row. The
	/// shaft is walled by solid # on both sides, ► and ◄ line its lower │ walls, and $ sits on row
	/// 12. The bottom row closes it with ▲ between ▓ posts.
	/// </summary>
	public string CAVERNTUNNEL1_4_1 => @"
####  #       #   #  # ║         .         ║####
###### ##   #        # ║         .      .. ║####
#######  # #  # #  #   ║.        .    -----║####
####  # #   #    ##  # ║.        .         ║####
####### ###### ##  ##  ║.                 .║####
############### #   # #║   ..    .        .║####
#######################║-------           .║####
#######################║         .     .   ║####
#######################│►            ------│####
#######################│►        .        ◄│####
#######################│►                 ◄│####
#######################│►        $        ◄│####
#######################│►  -------------  ◄│####
#######################▓▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▓####
";

	/// <summary>
	/// The corridor enters from the left on rows 9 and 10, matching CAVERNTUNNEL1_2_1's right edge.
	/// It ends at * against the ║ on row 10 rather than at an edge. Outside it there are only # and
	/// the ¶ corners.
	/// </summary>
	public string CAVERNTUNNEL1_3_1 => @"
¶                                              ¶
     #                       #                  
          #             #   #                   
                                          #     
         #               #                      
#                                  #            
  #  #                                          
══════════════════════════════════════╗         
                                      ╚═╗   #   
            . . .      $               *║       
════════════════════════════════════════╝       
   #         #   #    #                   #     
         ##               # #       #           
¶#               #           #               # ¶
";

	/// <summary>
	/// * fills the left edge on row 10. The right edge is open only on that row, between ╚═══ and
	/// ╔═════, meeting CAVERNTUNNEL1_1_2. A ▓▲▲▲▲▲▲▲▲▓ pit opens into the bottom row under the gap
	/// between ┐ and ┌ on row 12.
	/// </summary>
	public string CAVERNTUNNEL1_0_2 => @"
¶         #       ## #         #  #         #  ¶
   ╔════════════════════════════════════════╗  #
   ║                                        ║   
#  ║                                        ║   
   ║                                        ║   
  #║                                        ║  #
   ║                                        ║   
   ║                                        ║  #
═══╝                                        ╚═══
*                                               
═══════╗    . . . .     $      . .       /╔═════
       ╚══──────────┐--------┌─────═══════╝#   #
   #          #     │        │    #             
¶                 ##▓▲▲▲▲▲▲▲▲▓##       #       #
";

	/// <summary>
	/// The left-edge gap on row 10 meets CAVERNTUNNEL1_0_2, and the right edge likewise opens only
	/// on row 10, meeting CAVERNTUNNEL1_2_2. /╔ and ╗\ on row 10 cap the two ║ walls of the pit
	/// whose bottom row reads ║►▲…▲◄║.
	/// </summary>
	public string CAVERNTUNNEL1_1_2 => @"
¶     #      #╔═════════════════╗#     #    #  ¶
        #╔════╝                 ╚═════╗  #      
   ╔═════╝                            ╚═════╗#  
  #║                                        ║#  
   ║                                        ║   
  #║                  ..                    ║#  
   ║             --┌──────┐--               ║   
#  ║               │      │                 ║## 
═══╝               └──────┘                 ╚═══
        /╔════╗                ╔════╗\          
═════════╝#   ║                ║#   ╚═══════════
#             ║                ║        #       
              ║                ║                
¶      #   # #║►▲▲▲▲▲▲▲▲▲▲▲▲▲▲◄║       #      #¶
";

	/// <summary>
	/// No corner holds ¶. The left-edge gap on row 10 meets CAVERNTUNNEL1_1_2, and * sits at the
	/// right edge of the same row. The two ┌─┐ columns joined by └─────────┘ form a U with a dotted
	/// column inside each wall. The bottom row has ▲ pits between ▓ posts at both ends.
	/// </summary>
	public string CAVERNTUNNEL1_2_2 => @"
#  ╔═══════════════════════════════════════╗   #
  ╔╝                                       ╚╗#  
#╔╝                                         ╚╗  
 ║                                           ╚╗ 
#║                                            ║#
#║                                            ║ 
 ║            ┌─┐         ┌─┐                 ║ 
#║            │ │         │ │                 ║#
═╝            │ │.       .│ │                 ╚═
      /┌─┐--  │ │.       .│ │    --┌─┐\        *
═════──┘ │    │ │.       .│ │      │ └─═════════
  #  #   │    │ │.       .│ │      │    #  #    
    #  # │  --│ └─────────┘ │      │      #     
## #   # ▓▲▲▲▲▓             ▓▲▲▲▲▲▲▓ #         #
";

	/// <summary>
	/// Begins the CAVERNCLIMB2_0_n run, numbered 0 to 14. In every one of them the bottom row is
	/// left open between walls, and roughly the same walls reappear in the next template's top row.
	/// ♣ sits on a /╔═══╗\ structure whose skirt is typed with / and \. Inside this verbatim
	/// literal, \\ on the next row is two backslashes and \\\ below it is three, not escapes.
	/// </summary>
	public string CAVERNCLIMB2_0_0 => @"
¶                                              ¶
       ┌──────────────────────┐                 
    ┌──┘                      └───────────┐     
 ┌──┘                                     │     
 │                                        │     
 │                                        │     
 └┐        ♣                              │     
  └┐    /╔═══╗\                           │     
   │   //║   ║\\                          │     
   └┐ ///│   │\\\                         │     
    └────┘   └────┐-----------------┌─────┘     
                  │                 │           
                  │                 │           
¶                 │                 │          ¶
";

	/// <summary>
	/// ! runs along wall faces inside the shaft, here down the right wall from row 11, while █
	/// blocks stand against the left wall on rows 4 to 9. The ╔╗!!╔╗!!╔╗ ledge carries ! between
	/// its posts above ╚╩══╩╩══╩╝.
	/// </summary>
	public string CAVERNCLIMB2_0_1 => @"
¶                 │                │           ¶
                 ┌┘                │            
              ┌──┘                ┌┘            
              │██                 │             
              │█                  │             
              │█     ╔╗!!╔╗!!╔╗   │             
              │█     ╚╩══╩╩══╩╝   │             
              │█                  │             
             ┌┘█                  │             
            ┌┘                    └┐            
           ┌┘                     !│            
           │                      !└┐           
           │                       !│           
¶          │                       !│          ¶
";

	/// <summary>
	/// The left wall switches from │ to ║ here, so the top row does not repeat CAVERNCLIMB2_0_1's
	/// bottom row glyph for glyph. The ╔╗!!!!!╔╗ ledge hangs from ╔╦╩╩ with ╠╣ and ╚╝ below it. A
	/// closed ╔══╗ box sits mid-shaft, and ! runs continue down the right wall.
	/// </summary>
	public string CAVERNCLIMB2_0_2 => @"
¶          ║               ╔══╗    !│          ¶
         ╔═╝               ║  ║    !└┐          
         ║█                ║  ║    !!└┐         
         ║█                ╚══╝      !│         
         ║█                          !│         
         ║█                          !│         
        ╔╝       ╔╗!!!!!╔╗           !└┐        
        ║      ╔╦╩╩═════╩╝            !│        
      ╔═╝      ╠╣                     !│        
      ║!!      ╚╝                     !│        
      ║!!                              │        
      ║!!                              │        
      ╚═╗                              │        
¶       ║                              │       ¶
";

	/// <summary>
	/// ► lines the left wall on rows 2 to 4. On the right, a ║ column widens into a ╔══╩═╗ box with
	/// █ against its left face. The bottom row ends the right wall with ─ instead of │.
	/// </summary>
	public string CAVERNCLIMB2_0_3 => @"
¶       │                              │       ¶
        │►                             │        
        │►                             │        
        │►                             │        
        │                              │        
       ┌┘                              └┐       
       │!                              !│       
       │!                             !!║       
      ┌┘!                           █╔══╩═╗     
      │!                            █║    ║     
      │!                            █║    ║     
      │!                            █╚══╦═╝     
      │                                 ║       
¶     │                                 ─      ¶
";

	/// <summary>
	/// A ┌──┐ frame joined to ┌┐ by ┬┬┬┬┬ and ┴┴┴┴┴ has ! on its outer faces and ▼ under its lower
	/// edges. The right wall repeats CAVERNCLIMB2_0_3's █ and ╔══╩═╗ box pattern, and the left wall
	/// bulges into a ╔═╩════╗ block filled with █.
	/// </summary>
	public string CAVERNCLIMB2_0_4 => @"
¶     │                                 │      ¶
      │                                 └┐      
     ┌┘                             ████ └┐     
     │            !!┌──┐!!!!!┌┐        █  └┐    
     │            !┌┘  └┬┬┬┬┬┼┤            │    
    ┌┘            !│    ├┴┴┴┴┴┘            │    
    │             !└────┘! ▼▼▼             └─   
    ║               ▼▼▼▼                   ║    
    ║                                  █╔══╩═╗  
    ║!!!!!                             █║    ║  
  ╔═╩════╗!                            █╚╦═══╝  
  ║██████║!                              ║      
 ╔╝██████                                │      
¶║!                                      │     ¶
";

	/// <summary>
	/// The ╠╗, ╔╬╣, ╚╬╣ and ╠╝ column on the left and the ─┬─ over █║│║█ in the middle are built
	/// from wall junctions. From row 2 a staircase of ┌─┘ steps descends to the left, with ! in
	/// front of each step.
	/// </summary>
	public string CAVERNCLIMB2_0_5 => @"
¶║!                  !!!                 │     ¶
 ╠╗█                 ─┬─             !!┌─┘      
╔╬╣█                █║│║█          !!┌─┘        
╚╬╣█                █║│║█       !!!┌─┘          
 ╠╝█                █╚═╝█     !!┌──┘            
 ║!                          !┌─┘               
 │!                       !!!┌┘                 
 │!                    !!!┌──┘                  
 │!                  !!┌──┘                     
 │                  !┌─┘                        
 │                !!─┘                          
 │              !!┌─                            
 │          ┌─────┘                             
¶│          │                                  ¶
";

	/// <summary>
	/// The shaft runs down to the right in └┐ steps with ! just left of each. ├┐ and ├┘ on rows 6
	/// and 7 form a notch in the left wall. ▼▼ hangs under the last step, and ◄ lines the wall
	/// below it.
	/// </summary>
	public string CAVERNCLIMB2_0_6 => @"
¶│          │                                  ¶
 │          └┐                                  
 │          !│                                  
 │          !│                                  
 │          !│                                  
 ├┐         !└┐                                 
 ├┘          !└┐                                
 │!           !└┐                               
 │!            !└┐                              
 │!             !└──┐                           
 │!                !└┐                          
 │!                 !└─┐                        
 └┐                  ▼▼│                        
¶ │                   ◄│                       ¶
";

	/// <summary>
	/// The ◄ column continues from CAVERNCLIMB2_0_6's last row. The right wall then runs down in └┐
	/// steps with ! on each, while the left wall bulges into a ╔═╩═╗ box with █ on its right face.
	/// </summary>
	public string CAVERNCLIMB2_0_7 => @"
¶ │                   ◄│                       ¶
  │                   ◄│                        
  │!                   └┐                       
  │!                   !│                       
  │!                   !└┐                      
  ║                     !└┐                     
╔═╩═╗█                   !└┐                    
║   ║█                    !└┐                   
║   ║█                     !└┐                  
║   ║█                      !└─┐                
╚═╦═╝█                       !!└──┐             
  ║                            !!!└┐            
  │!                              !│            
¶ │!                              !│           ¶
";

	/// <summary>
	/// ! lines both walls through most rows. ▲ rests on the └┐ steps of the left wall on rows 8 and
	/// 9. The right wall repeats the █ and ╔═╩═╗ box shape on rows 7 to 11.
	/// </summary>
	public string CAVERNCLIMB2_0_8 => @"
¶ │!                              !│           ¶
  │!                              !│            
  │!                              !│            
  │!                              !│            
  │!                              !│            
  │!                              !║            
  │!                            █╔═╩═╗          
  └┐▲                           █║   ║          
   └┐▲                          █║   ║          
    └┐                          █║   ║          
     └┐                         █╚═╦═╝          
      │                           !║            
      │                           !│            
¶     │                           !│           ¶
";

	/// <summary>
	/// A ┌─┐ joined to a ─┴───┐ shelf edged with ! sits at the top with a ██ block under the shelf,
	/// and a second closed ┌─┐ floats mid-shaft. On the right, ▼ hangs under the └─────┐ steps, and
	/// ◄ lines the wall down to the bottom row.
	/// </summary>
	public string CAVERNCLIMB2_0_9 => @"
¶     │      ┌─┐                  !│           ¶
      │      │ │!!!!!             !│            
      │      └─┴───┐!             !│            
      │            │!             !│            
     ┌┘            ██              │            
     │!            ██              └─────┐      
     │!                             ▼▼▼▼▼└─┐    
     │!                                  ▼▼│    
    ┌┘!                    ┌─┐            ◄│    
    │!                     │ │            ◄│    
    │!                     └─┘            ◄│    
   ┌┘!                                    ◄│    
   │                                      ◄│    
¶  │                                      ◄│   ¶
";

	/// <summary>
	/// The ◄ column carries on from CAVERNCLIMB2_0_9. A ╔═╩═╗ box with █ on its right face is
	/// joined into a ┌────┐ frame. Near the bottom, a cluster of ╦, ╬, ╠ and ╣ junctions is edged
	/// with █, and the ------┌┘ run on row 9 meets the right wall.
	/// </summary>
	public string CAVERNCLIMB2_0_10 => @"
¶  │          !!!!!                       ◄│   ¶
   │         ┌────┐!                      ◄│    
   │         │    │!                       └──┐ 
  ┌┘         │    ║!                       !!!│ 
  │!         │  ╔═╩═╗█                       !│ 
  │!         │  ║ │ ║█                       !│ 
  └┐!        └─═╣─┘ ║█                       !│ 
   └┐!          ║   ║█                       !│ 
    │!          ╚═══╝█                 ------┌┘ 
    └┐!         ██████                       │  
     │!                █╔╦╗█                 ║  
     └┐               ██╠╬╣█                 ╚╦╗
      │               ╔╦╬╬╣█                 █╠╝
¶     │               ╚╩╩╩╝█             █████║¶
";

	/// <summary>
	/// Two small closed ┌─┐ boxes float in the shaft, each with arrows pointing out from the faces
	/// they touch: ► and ▼ on the first, ▲ and ◄ on the second. A ! run lines the ┌──────────┘
	/// ledge on the right. The ┌┐ on row 12 and └┼ on row 13 join into the │ that continues into
	/// the bottom row.
	/// </summary>
	public string CAVERNCLIMB2_0_11 => @"
¶     │                                       │¶
     ┌┘         ┌─┐                 !!!!!!!!!!│ 
     │!         │ │►               ┌──────────┘ 
     │!         └─┘►              !│            
     │!          ▼▼         ▲▲    !│            
     │!                    ◄┌─┐   !│            
     └─┬┐--                ◄│ │   !│            
       ├┘                   └─┘   !│            
       │!                         !│            
       │!                         !│            
       │!                         !│            
       │!              --┌┐!!!!!!!!│            
       └┐                └┼────────┘            
¶       │                !│                    ¶
";

	/// <summary>
	/// Dots run down beside the right │ wall, across the ║!..... ledge and through the █.....█
	/// span. The ╚═══╦═╗ and ╚╦╝ junctions tie the left-side box to the ║ that continues downward.
	/// A ╔═══╗ box with █ on its left face sits on rows 11 to 13.
	/// </summary>
	public string CAVERNCLIMB2_0_12 => @"
¶       │              . !│                    ¶
       ┌┘                !│                     
       │!              . !│                     
       │!                !│                     
   ╔══─┘               . !│                     
   ║!.....               ┌┼────┐                
   ╚═══╦═╗----         . └┘██!!│                
       ║ ║█           █.....█ !│                
       ║ ║█           ██   .  !│                
       ╚╦╝█                .  !│                
        ║                  .█╔═══╗              
        │                   █║   ║              
        └─┐                 █╚═╦═╝              
¶         │!                   ║               ¶
";

	/// <summary>
	/// Repeats CAVERNCLIMB2_0_0's /╔═══╗\ shape with $ above it instead of ♣. Here the structure's
	/// sides join the surrounding walls through ═╣ and ╠═, and the hyphen run on row 13 ends at the
	/// │ of the shaft below.
	/// </summary>
	public string CAVERNCLIMB2_0_13 => @"
¶         │!                   │               ¶
          │!                   │                
          └┐                  ┌┘                
           │                  │                 
           │                  └────────┐        
          ┌┘                           │        
          │                            │        
         ┌┘                           ┌┘        
        ┌┘                     $      │         
        │                   /╔═══╗\   └┐        
       ┌┘                  //║   ║\\   │        
       │                 ┌──═╣   ╠═────┘        
       │-----------------│   ╚═══╝              
¶      │                 │                     ¶
";

	/// <summary>
	/// The shaft from CAVERNCLIMB2_0_13 widens to the right in └─┐ steps. A ┌──────┘ ledge has !
	/// along its underside and down both side walls. The picture ends with a bottom row left open
	/// between two │ walls.
	/// </summary>
	public string CAVERNCLIMB2_0_14 => @"
¶      │                 │                     ¶
       │                 └─┐                    
       │                   └─┐                  
       │                     └──┐               
       │                        └─────┐         
       │                              └──┐      
       │                                 └┐     
┌──────┘                                  └┐    
│!!!!!!                                   !│    
│!                                        !│    
│!                                        !│    
└┐                                        !│    
 │                                        ┌┘    
¶│                                        │    ¶
";
}
