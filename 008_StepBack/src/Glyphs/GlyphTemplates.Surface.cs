namespace StepBack.Glyphs
{
    /// <summary>
    /// The surface, one area per glyph SURFACE_x_y (x and y are world * 3 + sub-cell, 0 to 8), as
    /// MapProvider builds it for SURFACE and PROD. Each is 48 by 14 of blank ground; the '¶'
    /// corners keep CompactArt from trimming it. The marks stand where WorldLocations names the
    /// places the triggers use: a door 'D' at each outpost, den and the Forgemaster, a locked door
    /// 'L' at each city house, and three enemies 'E' near the party's start.
    /// </summary>
    public partial class GlyphTemplates
    {
        public string SURFACE_0_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_1_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_2_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_3_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_4_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Location_OutpostTopTalkative.
        /// </summary>
        public string SURFACE_5_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                        D                       
                                                
                                                
¶                                              ¶
";

        public string SURFACE_6_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_7_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_8_0 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_0_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_1_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_2_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_3_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_4_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_5_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_6_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_7_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_8_1 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_0_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_1_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Location_OutpostTopLeftTalkative.
        /// </summary>
        public string SURFACE_2_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                        D                       
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_3_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_4_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_5_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_6_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_7_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_8_2 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Location_OutpostLeftTalkative.
        /// </summary>
        public string SURFACE_0_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
      D                                         
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_1_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_2_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_3_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Location_OutpostBackhouse.
        /// </summary>
        public string SURFACE_4_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                          D                     
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_5_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_6_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_7_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Location_OutpostRightWishful.
        /// </summary>
        public string SURFACE_8_3 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                  D             
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_0_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_1_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_2_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_3_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Location_Beastman, Location_Commander, Location_Forgemaster, Location_FriendTree,
        /// Location_Grand, Location_Jeweller, Location_NewDen, Location_Simon, Location_TownHall,
        /// and enemies.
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

        public string SURFACE_5_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Location_OutpostMidRight.
        /// </summary>
        public string SURFACE_6_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                             D                  
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_7_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_8_4 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_0_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_1_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Location_OutpostLibrary.
        /// </summary>
        public string SURFACE_2_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                            D                   
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_3_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_4_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_5_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_6_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_7_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_8_5 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_0_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_1_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_2_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_3_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_4_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_5_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_6_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_7_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_8_6 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_0_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_1_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_2_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_3_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Location_OutsidersDen.
        /// </summary>
        public string SURFACE_4_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                        D                       
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_5_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        /// <summary>
        /// Location_OutpostRightNeutral.
        /// </summary>
        public string SURFACE_6_7 =>
@"
¶                                              ¶
                                                
                                                
                      D                         
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_7_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_8_7 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_0_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_1_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_2_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_3_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_4_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_5_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_6_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

        public string SURFACE_7_8 =>
@"
¶                                              ¶
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
                                                
¶                                              ¶
";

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
