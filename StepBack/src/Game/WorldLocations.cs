/*
 * Supplies named, fixed WLoc values, each built from six integer arguments by an expression-bodied
 * getter. Nothing is stored. Every read of a property calls the WLoc constructor again, so each
 * caller gets a new instance and no state is shared between reads or between WorldLocations
 * objects. Places are grouped by name prefix, and many entries differ from a neighbour in only one
 * or two arguments.
 */
using StepBack.WorldEmulator;

namespace StepBack.Game
{
    /// <summary>
    /// Has no fields, so any number of instances give the same values, and reads may happen in any
    /// order.
    /// </summary>
    public class WorldLocations
    {
        /// <summary>
        /// Takes the same six arguments as the Talkative, Unlucky and Wishful spawns below. These
        /// are separate literals, so editing one does not change the others.
        /// </summary>
        public WLoc Firmware_CarelessSpawn { get => new WLoc(1, 1, 1, 1, 24, 12); }
        public WLoc Firmware_CarelessIntroSideRoom { get => new WLoc(1, 1, 0, 1, 36, 3); }
        public WLoc Firmware_CarelessSmallChestLocation { get => new WLoc(1, 1, 0, 2, 3, 12); }
        public WLoc Firmware_CarelessBigChestLocation { get => new WLoc(0, 1, 2, 1, 10, 9); }
        /// <summary>
        /// Matches Firmware_CarelessSpawn in all but the last argument, 13 here against 12 there.
        /// </summary>
        public WLoc Firmware_CarelessExitDoor { get => new WLoc(1, 1, 1, 1, 24, 13); }
        public WLoc Firmware_CarelessIntroRoom { get => new WLoc(1, 1, 1, 1, 24, 6); }
        public WLoc Firmware_CarelessSwitchTutorial { get => new WLoc(1, 1, 1, 0, 19, 10); }
        /// <summary>
        /// Shares its first four arguments, 1, 0, 0, 2, with the boss location and the second
        /// scheduled call, and differs from them only in the last two.
        /// </summary>
        public WLoc Firmware_CarelessBossWarning { get => new WLoc(1, 0, 0, 2, 25, 1); }
        public WLoc Firmware_CarelessBossLocation { get => new WLoc(1, 0, 0, 2, 24, 3); }
        /// <summary>
        /// Each signpost is offset by one from its target in both of the last two arguments: the
        /// shop is (18, 5) and its signpost (17, 6); the rescue is (30, 5) and its signpost (31,
        /// 6).
        /// </summary>
        public WLoc Firmware_CarelessShopSignpost { get => new WLoc(1, 1, 1, 1, 17, 6); }
        public WLoc Firmware_CarelessShop { get => new WLoc(1, 1, 1, 1, 18, 5); }
        public WLoc Firmware_CarelessRescueSignpost { get => new WLoc(1, 1, 1, 1, 31, 6); }
        public WLoc Firmware_CarelessRescue { get => new WLoc(1, 1, 1, 1, 30, 5); }
        /// <summary>
        /// The two scheduled calls share no leading arguments: 1, 1, 1, 0 here against 1, 0, 0, 2
        /// for the second call.
        /// </summary>
        public WLoc Firmware_Careless_ScheduleFirstCall { get => new WLoc(1, 1, 1, 0, 23, 7); }
        public WLoc Firmware_Careless_ScheduleSecondCall { get => new WLoc(1, 0, 0, 2, 24, 8); }

        public WLoc Firmware_TalkativeSpawn { get => new WLoc(1, 1, 1, 1, 24, 12); }

        public WLoc Firmware_UnluckySpawn { get => new WLoc(1, 1, 1, 1, 24, 12); }

        public WLoc Firmware_WishfulSpawn { get => new WLoc(1, 1, 1, 1, 24, 12); }

        // world map

        public WLoc Location_OutpostAny { get => new WLoc(0, 0, 0, 0, 0, 0); }

        /// <summary>
        /// Shares its first five arguments with Mainline1_FrontOfOutsidersDen, and its last
        /// argument, 7, is one below that entry's 8.
        /// </summary>
        public WLoc Location_OutsidersDen { get => new WLoc(1, 2, 1, 1, 24, 7); }

        /// <summary>
        /// Forgemaster through Grand use the same first four arguments, 1, 1, 1, 1, as the Careless
        /// spawn and shop, and vary only in the last two.
        /// </summary>
        public WLoc Location_Forgemaster { get => new WLoc(1, 1, 1, 1, 14, 10); }
        public WLoc Location_Jeweller { get => new WLoc(1, 1, 1, 1, 4, 10); }
        /// <summary>
        /// Differs from Mainline1_SimonSpawn only in the last argument, 5 here against 6.
        /// </summary>
        public WLoc Location_Simon { get => new WLoc(1, 1, 1, 1, 26, 5); }
        public WLoc Location_Commander { get => new WLoc(1, 1, 1, 1, 36, 5); }
        public WLoc Location_TownHall { get => new WLoc(1, 1, 1, 1, 36, 11); }
        public WLoc Location_Beastman { get => new WLoc(1, 1, 1, 1, 30, 10); }
        public WLoc Location_NewDen { get => new WLoc(1, 1, 1, 1, 22, 10); }
        public WLoc Location_FriendTree { get => new WLoc(1, 1, 1, 1, 11, 5); }
        public WLoc Location_Grand { get => new WLoc(1, 1, 1, 1, 43, 5); }

        /// <summary>
        /// No two of the five crypt entries share the same first four arguments, for example 2, 2,
        /// 1, 0 here against 2, 0, 1, 2 for the Unlucky crypt.
        /// </summary>
        public WLoc Location_CryptNeutral { get => new WLoc(2, 2, 1, 0, 39, 9); }

        public WLoc Location_CryptUnlucky { get => new WLoc(2, 0, 1, 2, 37, 5); }

        public WLoc Location_CryptTalkative { get => new WLoc(1, 0, 0, 1, 16, 3); }

        public WLoc Location_CryptWishful { get => new WLoc(0, 1, 0, 1, 14, 5); }

        public WLoc Location_CryptCareless { get => new WLoc(1, 2, 0, 2, 4, 6); }

        public WLoc Location_OutpostBackhouse { get => new WLoc(1, 1, 1, 0, 26, 9); }

        public WLoc Location_OutpostLibrary { get => new WLoc(0, 1, 2, 2, 28, 9); }

        public WLoc Location_OutpostRightNeutral { get => new WLoc(2, 2, 0, 1, 22, 3); }

        public WLoc Location_OutpostRightWishful { get => new WLoc(2, 1, 2, 0, 34, 8); }

        public WLoc Location_OutpostTopTalkative { get => new WLoc(1, 0, 2, 0, 24, 10); }

        public WLoc Location_OutpostTopLeftTalkative { get => new WLoc(0, 0, 2, 2, 24, 7); }

        public WLoc Location_OutpostLeftTalkative { get => new WLoc(0, 1, 0, 0, 6, 5); }

        public WLoc Location_OutpostMidRight { get => new WLoc(2, 1, 0, 1, 29, 8); }

        public WLoc Location_CavernBehindCity { get => new WLoc(1, 0, 1, 2, 21, 10); }

        public WLoc Location_CavernBottomRightCorner { get => new WLoc(1, 2, 2, 2, 45, 6); }

        public WLoc Location_CavernBottomLeftCorner { get => new WLoc(0, 2, 2, 1, 1, 2); }

        public WLoc Location_CavernBottomRightAtopCorner { get => new WLoc(1, 2, 2, 0, 42, 3); }

        public WLoc Location_CavernTopMountainLeft { get => new WLoc(1, 0, 1, 0, 10, 1); }

        public WLoc Location_CavernTopMountainRight { get => new WLoc(1, 0, 1, 0, 41, 1); }

        public WLoc Location_CavernLeftmost { get => new WLoc(0, 1, 0, 2, 1, 9); }

        public WLoc Location_CavernLeftMid { get => new WLoc(0, 1, 1, 2, 30, 10); }

        public WLoc Location_CavernTopLeftCorner { get => new WLoc(0, 0, 1, 2, 1, 6); }

        public WLoc Location_CavernTopLeft { get => new WLoc(1, 0, 0, 0, 33, 9); }

        public WLoc Location_CavernTopRightCorner { get => new WLoc(1, 0, 2, 1, 46, 9); }

        public WLoc Location_CavernUnluckyCorner { get => new WLoc(2, 0, 0, 1, 7, 1); }

        public WLoc Location_CavernRightMid { get => new WLoc(2, 1, 0, 2, 23, 1); }

        public WLoc Location_CavernRightDeep { get => new WLoc(2, 1, 1, 1, 18, 9); }

        public WLoc Location_CaverRightDeeper { get => new WLoc(2, 1, 2, 2, 16, 9); }

        // mainline locations

        public WLoc Mainline1_CityExitLocation { get => new WLoc(1, 1, 1, 0, 18, 12); }

        public WLoc Mainline1_SimonSpawn { get => new WLoc(1, 1, 1, 1, 26, 6); }

        public WLoc Mainline1_Artifact { get => new WLoc(1, 1, 1, 1, 18, 3); }

        /// <summary>
        /// Matches Mainline1_CityExitLocation except in the last argument, 13 against 12.
        /// </summary>
        public WLoc Mainline1_TopCityGap { get => new WLoc(1, 1, 1, 0, 18, 13); }

        public WLoc Mainline1_BackhouseSignpost { get => new WLoc(1, 1, 1, 0, 21, 10); }

        /// <summary>
        /// The six inner gaps form two runs. Gaps 1 to 3 keep 18 and step the last argument through
        /// 0, 1, 2; gaps 4 to 6 keep 13 last and step the fifth argument through 17, 18, 19.
        /// </summary>
        public WLoc Mainline1_InnerCityWallGap1 { get => new WLoc(1, 1, 1, 1, 18, 0); }
        public WLoc Mainline1_InnerCityWallGap2 { get => new WLoc(1, 1, 1, 1, 18, 1); }
        public WLoc Mainline1_InnerCityWallGap3 { get => new WLoc(1, 1, 1, 1, 18, 2); }
        public WLoc Mainline1_InnerCityWallGap4 { get => new WLoc(1, 1, 1, 1, 17, 13); }
        public WLoc Mainline1_InnerCityWallGap5 { get => new WLoc(1, 1, 1, 1, 18, 13); }
        public WLoc Mainline1_InnerCityWallGap6 { get => new WLoc(1, 1, 1, 1, 19, 13); }

        /// <summary>
        /// The three guards share the leading 1, 1, 1, 1. Guards 2 and 3 both use 16 as the fifth
        /// argument and differ only in the last, 10 against 8.
        /// </summary>
        public WLoc Mainline1_InnerCityGuard1 { get => new WLoc(1, 1, 1, 1, 20, 10); }
        public WLoc Mainline1_InnerCityGuard2 { get => new WLoc(1, 1, 1, 1, 16, 10); }
        public WLoc Mainline1_InnerCityGuard3 { get => new WLoc(1, 1, 1, 1, 16, 8); }

        /// <summary>
        /// The nine outer gaps cover every pair of a fifth argument from 17 to 19 with a last
        /// argument from 2 down to 0, while the first four stay 1, 1, 1, 2. For example, gap 5 is
        /// the middle pair (18, 1).
        /// </summary>
        public WLoc Mainline1_OuterCityWallGap1 { get => new WLoc(1, 1, 1, 2, 17, 2); }
        public WLoc Mainline1_OuterCityWallGap2 { get => new WLoc(1, 1, 1, 2, 18, 2); }
        public WLoc Mainline1_OuterCityWallGap3 { get => new WLoc(1, 1, 1, 2, 19, 2); }
        public WLoc Mainline1_OuterCityWallGap4 { get => new WLoc(1, 1, 1, 2, 17, 1); }
        public WLoc Mainline1_OuterCityWallGap5 { get => new WLoc(1, 1, 1, 2, 18, 1); }
        public WLoc Mainline1_OuterCityWallGap6 { get => new WLoc(1, 1, 1, 2, 19, 1); }
        public WLoc Mainline1_OuterCityWallGap7 { get => new WLoc(1, 1, 1, 2, 17, 0); }
        public WLoc Mainline1_OuterCityWallGap8 { get => new WLoc(1, 1, 1, 2, 18, 0); }
        public WLoc Mainline1_OuterCityWallGap9 { get => new WLoc(1, 1, 1, 2, 19, 0); }

        /// <summary>
        /// No two of the three spawns share the same first four arguments: 2, 0, 0, 1 here, 2, 1,
        /// 2, 1 for Tulis and 0, 0, 2, 1 for Nazul.
        /// </summary>
        public WLoc Mainline1_SpawnDemon { get => new WLoc(2, 0, 0, 1, 42, 2); }
        public WLoc Mainline1_SpawnTulis { get => new WLoc(2, 1, 2, 1, 44, 3); }
        public WLoc Mainline1_SpawnNazul { get => new WLoc(0, 0, 2, 1, 4, 3); }

        public WLoc Mainline1_FrontOfOutsidersDen { get => new WLoc(1, 2, 1, 1, 24, 8); }
        /// <summary>
        /// The rescue location, the rescue discussion and Mainline2_GlennRockComment all start with
        /// 1, 2, 0, 2. The rock comment is one above this entry in the fifth argument, 4 against 3,
        /// and both use 7 as the last.
        /// </summary>
        public WLoc Mainline1_GlennRescueLocation { get => new WLoc(1, 2, 0, 2, 3, 7); }
        public WLoc Mainline1_GlennRescueDiscussion { get => new WLoc(1, 2, 0, 2, 20, 8); }

        public WLoc Mainline2_GlennRockComment { get => new WLoc(1, 2, 0, 2, 4, 7); }

    }
}
