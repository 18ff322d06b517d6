namespace StepBack.Glyphs
{
    /// <summary>
    /// The surface, one area per glyph SURFACE_x_y (x and y are world * 3 + sub-cell, 0 to 8), as
    /// MapProvider builds it for SURFACE and PROD. Each is 48 by 14 of blank ground; the '¶'
    /// corners keep CompactArt from trimming it. The marks stand where WorldLocations names the
    /// places the triggers use: a door 'D' at each outpost, den and the Forgemaster, a locked door
    /// 'L' at each city house that the den trigger locks, and three enemies 'E' near the party's
    /// start.
    /// </summary>
    public partial class GlyphTemplates
    {
        /// <summary>
        /// This area is blank ground with no mark, so none of the places named in WorldLocations
        /// falls inside it. Worked from the name: x 0 is world 0, sub-cell 0 (0 / 3 = 0, 0 % 3 =
        /// 0), and y 0 gives the same, so this is sub-cell (0, 0) of world cell (0, 0). Keep the
        /// four '¶' corners and all 14 rows even when the area is empty. That keeps it the same 48
        /// by 14 as the marked areas.
        /// </summary>
        public string SURFACE_0_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 0) at sub-cell (1, 0).
        /// </summary>
        public string SURFACE_1_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 0) at sub-cell (2, 0), the last sub-cell of world
        /// column 0.
        /// </summary>
        public string SURFACE_2_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 0) at sub-cell (0, 0). x 3 is 1 * 3 + 0, so it
        /// starts world column 1.
        /// </summary>
        public string SURFACE_3_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 0) at sub-cell (1, 0). SURFACE_5_0, with a door,
        /// follows it in x.
        /// </summary>
        public string SURFACE_4_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Doors: Location_OutpostTopTalkative (24, 10).
        /// </summary>
        public string SURFACE_5_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                        D                       
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 0) at sub-cell (0, 0). x 6 is 2 * 3 + 0, so it
        /// starts the third world column.
        /// </summary>
        public string SURFACE_6_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 0) at sub-cell (1, 0).
        /// </summary>
        public string SURFACE_7_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 0) at sub-cell (2, 0). x and y stay within 0 to
        /// 8, so this is the highest x in its row.
        /// </summary>
        public string SURFACE_8_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 0) at sub-cell (0, 1).
        /// </summary>
        public string SURFACE_0_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 0) at sub-cell (1, 1), the middle sub-cell of
        /// that world cell.
        /// </summary>
        public string SURFACE_1_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 0) at sub-cell (2, 1).
        /// </summary>
        public string SURFACE_2_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 0) at sub-cell (0, 1).
        /// </summary>
        public string SURFACE_3_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 0) at sub-cell (1, 1), the middle of that world
        /// cell. No place is marked here.
        /// </summary>
        public string SURFACE_4_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 0) at sub-cell (2, 1). It lies one step in y past
        /// SURFACE_5_0, which holds a door.
        /// </summary>
        public string SURFACE_5_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 0) at sub-cell (0, 1).
        /// </summary>
        public string SURFACE_6_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 0) at sub-cell (1, 1).
        /// </summary>
        public string SURFACE_7_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 0) at sub-cell (2, 1).
        /// </summary>
        public string SURFACE_8_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 0) at sub-cell (0, 2).
        /// </summary>
        public string SURFACE_0_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 0) at sub-cell (1, 2). It sits one step in x
        /// before SURFACE_2_2, which has a door.
        /// </summary>
        public string SURFACE_1_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Doors: Location_OutpostTopLeftTalkative (24, 7).
        /// </summary>
        public string SURFACE_2_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                        D                       
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 0) at sub-cell (0, 2), one step in x after
        /// SURFACE_2_2 with its door.
        /// </summary>
        public string SURFACE_3_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 0) at sub-cell (1, 2) (x 4 is 1 * 3 + 1, y 2 is 0
        /// * 3 + 2). It sits one step in y before SURFACE_4_3, which holds the backhouse door.
        /// </summary>
        public string SURFACE_4_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 0) at sub-cell (2, 2).
        /// </summary>
        public string SURFACE_5_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 0) at sub-cell (0, 2).
        /// </summary>
        public string SURFACE_6_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 0) at sub-cell (1, 2).
        /// </summary>
        public string SURFACE_7_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 0) at sub-cell (2, 2). y 2 is 0 * 3 + 2, so this
        /// is the last sub-row of world row 0.
        /// </summary>
        public string SURFACE_8_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Doors: Location_OutpostLeftTalkative (6, 5).
        /// </summary>
        public string SURFACE_0_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
      D                                         
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 1) at sub-cell (1, 0). y 3 is 1 * 3 + 0, so it
        /// starts world row 1.
        /// </summary>
        public string SURFACE_1_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 1) at sub-cell (2, 0).
        /// </summary>
        public string SURFACE_2_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 1) at sub-cell (0, 0), one step in x before
        /// SURFACE_4_3 with the backhouse door.
        /// </summary>
        public string SURFACE_3_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Doors: Location_OutpostBackhouse (26, 9).
        /// </summary>
        public string SURFACE_4_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                          D                     
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 1) at sub-cell (2, 0), one step in x after
        /// SURFACE_4_3 with the backhouse door.
        /// </summary>
        public string SURFACE_5_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 1) at sub-cell (0, 0).
        /// </summary>
        public string SURFACE_6_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 1) at sub-cell (1, 0). It sits one step in x
        /// before SURFACE_8_3, which has a door.
        /// </summary>
        public string SURFACE_7_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Doors: Location_OutpostRightWishful (34, 8).
        /// </summary>
        public string SURFACE_8_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                  D             
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 1) at sub-cell (0, 1).
        /// </summary>
        public string SURFACE_0_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 1) at sub-cell (1, 1).
        /// </summary>
        public string SURFACE_1_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 1) at sub-cell (2, 1).
        /// </summary>
        public string SURFACE_2_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 1) at sub-cell (0, 1), one step below SURFACE_4_4
        /// in x within the same world cell. A mark added here would be a new place, not one of the
        /// city houses listed on SURFACE_4_4.
        /// </summary>
        public string SURFACE_3_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Doors: Location_Forgemaster (14, 10), Location_NewDen (22, 10). Locked doors:
        /// Location_FriendTree (11, 5), Location_Simon (26, 5), Location_Commander (36, 5),
        /// Location_Grand (43, 5), Location_Jeweller (4, 10), Location_Beastman (30, 10),
        /// Location_TownHall (36, 11). Enemies: (21, 4), (31, 6), (34, 8).
        /// </summary>
        public string SURFACE_4_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                     E                          
           L              L         L      L    
                               E                
                                                
                                  E             
                                                
    L         D       D       L                 
                                    L           
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 1) at sub-cell (2, 1), one step above SURFACE_4_4
        /// in x within the same world cell. None of the city's doors, locked doors or enemies falls
        /// here.
        /// </summary>
        public string SURFACE_5_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Doors: Location_OutpostMidRight (29, 8).
        /// </summary>
        public string SURFACE_6_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                             D                  
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 1) at sub-cell (1, 1). It lies one step in x
        /// after SURFACE_6_4 with its door.
        /// </summary>
        public string SURFACE_7_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 1) at sub-cell (2, 1).
        /// </summary>
        public string SURFACE_8_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 1) at sub-cell (0, 2).
        /// </summary>
        public string SURFACE_0_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 1) at sub-cell (1, 2). It sits one step in x
        /// before SURFACE_2_5, which has a door.
        /// </summary>
        public string SURFACE_1_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Doors: Location_OutpostLibrary (28, 9).
        /// </summary>
        public string SURFACE_2_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                            D                   
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 1) at sub-cell (0, 2).
        /// </summary>
        public string SURFACE_3_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 1) at sub-cell (1, 2), one step above SURFACE_4_4
        /// in y. The town hall's locked door at row 11 of SURFACE_4_4 stays in that area and does
        /// not spill into this one.
        /// </summary>
        public string SURFACE_4_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 1) at sub-cell (2, 2).
        /// </summary>
        public string SURFACE_5_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 1) at sub-cell (0, 2). It lies one step in y past
        /// SURFACE_6_4 with its door.
        /// </summary>
        public string SURFACE_6_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 1) at sub-cell (1, 2).
        /// </summary>
        public string SURFACE_7_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 1) at sub-cell (2, 2).
        /// </summary>
        public string SURFACE_8_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 2) at sub-cell (0, 0). y 6 is 2 * 3 + 0, so it
        /// starts the last world row.
        /// </summary>
        public string SURFACE_0_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 2) at sub-cell (1, 0).
        /// </summary>
        public string SURFACE_1_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 2) at sub-cell (2, 0).
        /// </summary>
        public string SURFACE_2_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 2) at sub-cell (0, 0).
        /// </summary>
        public string SURFACE_3_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 2) at sub-cell (1, 0). It sits one step in y
        /// before SURFACE_4_7, which holds the Outsiders' den door.
        /// </summary>
        public string SURFACE_4_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 2) at sub-cell (2, 0).
        /// </summary>
        public string SURFACE_5_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 2) at sub-cell (0, 0). It sits one step in y
        /// before SURFACE_6_7, which has a door.
        /// </summary>
        public string SURFACE_6_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 2) at sub-cell (1, 0).
        /// </summary>
        public string SURFACE_7_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 2) at sub-cell (2, 0).
        /// </summary>
        public string SURFACE_8_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 2) at sub-cell (0, 1).
        /// </summary>
        public string SURFACE_0_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 2) at sub-cell (1, 1).
        /// </summary>
        public string SURFACE_1_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 2) at sub-cell (2, 1).
        /// </summary>
        public string SURFACE_2_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 2) at sub-cell (0, 1). It sits one step in x
        /// before the den area SURFACE_4_7.
        /// </summary>
        public string SURFACE_3_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Doors: Location_OutsidersDen (24, 7).
        /// </summary>
        public string SURFACE_4_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                        D                       
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 2) at sub-cell (2, 1). It lies between the den
        /// area SURFACE_4_7 and SURFACE_6_7 in x.
        /// </summary>
        public string SURFACE_5_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Doors: Location_OutpostRightNeutral (22, 3).
        /// </summary>
        public string SURFACE_6_7 =>
@"
¶                                              ¶
                                                
                                                
                      D                         
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 2) at sub-cell (1, 1). It comes one step in x
        /// after SURFACE_6_7 with its door.
        /// </summary>
        public string SURFACE_7_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 2) at sub-cell (2, 1).
        /// </summary>
        public string SURFACE_8_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 2) at sub-cell (0, 2). y 8 is 2 * 3 + 2, the
        /// highest y the naming allows.
        /// </summary>
        public string SURFACE_0_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 2) at sub-cell (1, 2).
        /// </summary>
        public string SURFACE_1_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (0, 2) at sub-cell (2, 2).
        /// </summary>
        public string SURFACE_2_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 2) at sub-cell (0, 2).
        /// </summary>
        public string SURFACE_3_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 2) at sub-cell (1, 2). It lies one step in y past
        /// the den area SURFACE_4_7.
        /// </summary>
        public string SURFACE_4_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (1, 2) at sub-cell (2, 2).
        /// </summary>
        public string SURFACE_5_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 2) at sub-cell (0, 2).
        /// </summary>
        public string SURFACE_6_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 2) at sub-cell (1, 2).
        /// </summary>
        public string SURFACE_7_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// This is blank ground in world cell (2, 2) at sub-cell (2, 2), the last of the 81 areas
        /// (9 by 9). Its element is the last 'N' in the last row of SURFACE_ELEMENTS.
        /// </summary>
        public string SURFACE_8_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// The base element of each surface area, one character per area at (x, y) as in
        /// SURFACE_x_y: 'N', Neutral, everywhere. LocalAreaFactory.SetAreaElement reads it, and
        /// the world map colours its cells from it.
        /// </summary>
        public string SURFACE_ELEMENTS =>
@"
NNNNNNNNN
NNNNNNNNN
NNNNNNNNN
NNNNNNNNN
NNNNNNNNN
NNNNNNNNN
NNNNNNNNN
NNNNNNNNN
NNNNNNNNN
";
    }
}
