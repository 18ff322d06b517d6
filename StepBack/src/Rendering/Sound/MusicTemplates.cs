/*
 * Defines a catalog of named music tracks and the data type that describes one track. Every
 * property on MusicTemplates builds a new MusicEntity and sets its Name, whether it loops, and
 * sometimes a LoopPoint or RememberSeek. MusicEntity holds those settings plus LastSeek, a mutable
 * field that nothing in this file reads or writes. Because each read of a property makes a new
 * object, any state a caller stores on the returned entity, such as LastSeek, lives only as long
 * as the caller keeps that same reference. Reading the property again gives a fresh entity with
 * LastSeek at 0.
 */
namespace StepBack.Rendering.Sound {
    /// <summary>
    /// Has no fields or constructor logic, so every instance returns the same data. Each member is
    /// an expression-bodied getter (=&gt;), not a cached field. For example, reading Battle1_Stage0
    /// twice gives two distinct objects that compare unequal by reference. Code that stores one and
    /// later compares it by reference against a fresh read will not match. In every entry the Name
    /// string is spelled exactly like the property name, so keep the two in step when adding or
    /// renaming a track.
    /// </summary>
    public class MusicTemplates {
        #region Battle 1
        /// <summary>
        /// The Battle 1 group has five variants with suffixes Stage0, Stage1, Stage2, Stage3 and
        /// Stage6, and all use LoopPoint 9786. Each literal is separate, so changing the loop point
        /// for the group means editing all five lines. Editing one changes only that variant.
        /// </summary>
        public MusicEntity Battle1_Stage0 => new MusicEntity() { Name = "Battle1_Stage0", Loop = true, LoopPoint = 9786 };
        public MusicEntity Battle1_Stage1 => new MusicEntity() { Name = "Battle1_Stage1", Loop = true, LoopPoint = 9786 };
        public MusicEntity Battle1_Stage2 => new MusicEntity() { Name = "Battle1_Stage2", Loop = true, LoopPoint = 9786 };
        public MusicEntity Battle1_Stage3 => new MusicEntity() { Name = "Battle1_Stage3", Loop = true, LoopPoint = 9786 };
        public MusicEntity Battle1_Stage6 => new MusicEntity() { Name = "Battle1_Stage6", Loop = true, LoopPoint = 9786 };
        #endregion

        #region Battle 2
        /// <summary>
        /// Battle 2 uses LoopPoint 2470 on all five variants. Battle 4 uses the same number as
        /// separate literals, so changing one group leaves the other untouched.
        /// </summary>
        public MusicEntity Battle2_Stage0 => new MusicEntity() { Name = "Battle2_Stage0", Loop = true, LoopPoint = 2470 };
        public MusicEntity Battle2_Stage1 => new MusicEntity() { Name = "Battle2_Stage1", Loop = true, LoopPoint = 2470 };
        public MusicEntity Battle2_Stage2 => new MusicEntity() { Name = "Battle2_Stage2", Loop = true, LoopPoint = 2470 };
        public MusicEntity Battle2_Stage3 => new MusicEntity() { Name = "Battle2_Stage3", Loop = true, LoopPoint = 2470 };
        public MusicEntity Battle2_Stage6 => new MusicEntity() { Name = "Battle2_Stage6", Loop = true, LoopPoint = 2470 };
        #endregion

        #region Battle 3
        /// <summary>
        /// All five Battle 3 variants share LoopPoint 2360.
        /// </summary>
        public MusicEntity Battle3_Stage0 => new MusicEntity() { Name = "Battle3_Stage0", Loop = true, LoopPoint = 2360 };
        public MusicEntity Battle3_Stage1 => new MusicEntity() { Name = "Battle3_Stage1", Loop = true, LoopPoint = 2360 };
        public MusicEntity Battle3_Stage2 => new MusicEntity() { Name = "Battle3_Stage2", Loop = true, LoopPoint = 2360 };
        public MusicEntity Battle3_Stage3 => new MusicEntity() { Name = "Battle3_Stage3", Loop = true, LoopPoint = 2360 };
        public MusicEntity Battle3_Stage6 => new MusicEntity() { Name = "Battle3_Stage6", Loop = true, LoopPoint = 2360 };
        #endregion

        #region Battle 4
        /// <summary>
        /// Battle 4 repeats Battle 2's LoopPoint of 2470, but the two groups name different tracks.
        /// </summary>
        public MusicEntity Battle4_Stage0 => new MusicEntity() { Name = "Battle4_Stage0", Loop = true, LoopPoint = 2470 };
        public MusicEntity Battle4_Stage1 => new MusicEntity() { Name = "Battle4_Stage1", Loop = true, LoopPoint = 2470 };
        public MusicEntity Battle4_Stage2 => new MusicEntity() { Name = "Battle4_Stage2", Loop = true, LoopPoint = 2470 };
        public MusicEntity Battle4_Stage3 => new MusicEntity() { Name = "Battle4_Stage3", Loop = true, LoopPoint = 2470 };
        public MusicEntity Battle4_Stage6 => new MusicEntity() { Name = "Battle4_Stage6", Loop = true, LoopPoint = 2470 };
        #endregion

        #region Battle 5
        /// <summary>
        /// All five Battle 5 variants share LoopPoint 2460.
        /// </summary>
        public MusicEntity Battle5_Stage0 => new MusicEntity() { Name = "Battle5_Stage0", Loop = true, LoopPoint = 2460 };
        public MusicEntity Battle5_Stage1 => new MusicEntity() { Name = "Battle5_Stage1", Loop = true, LoopPoint = 2460 };
        public MusicEntity Battle5_Stage2 => new MusicEntity() { Name = "Battle5_Stage2", Loop = true, LoopPoint = 2460 };
        public MusicEntity Battle5_Stage3 => new MusicEntity() { Name = "Battle5_Stage3", Loop = true, LoopPoint = 2460 };
        public MusicEntity Battle5_Stage6 => new MusicEntity() { Name = "Battle5_Stage6", Loop = true, LoopPoint = 2460 };
        #endregion

        #region Battle 6
        /// <summary>
        /// All five Battle 6 variants share LoopPoint 1710.
        /// </summary>
        public MusicEntity Battle6_Stage0 => new MusicEntity() { Name = "Battle6_Stage0", Loop = true, LoopPoint = 1710 };
        public MusicEntity Battle6_Stage1 => new MusicEntity() { Name = "Battle6_Stage1", Loop = true, LoopPoint = 1710 };
        public MusicEntity Battle6_Stage2 => new MusicEntity() { Name = "Battle6_Stage2", Loop = true, LoopPoint = 1710 };
        public MusicEntity Battle6_Stage3 => new MusicEntity() { Name = "Battle6_Stage3", Loop = true, LoopPoint = 1710 };
        public MusicEntity Battle6_Stage6 => new MusicEntity() { Name = "Battle6_Stage6", Loop = true, LoopPoint = 1710 };
        #endregion

        #region Battle 7
        /// <summary>
        /// All five Battle 7 variants share LoopPoint 2490.
        /// </summary>
        public MusicEntity Battle7_Stage0 => new MusicEntity() { Name = "Battle7_Stage0", Loop = true, LoopPoint = 2490 };
        public MusicEntity Battle7_Stage1 => new MusicEntity() { Name = "Battle7_Stage1", Loop = true, LoopPoint = 2490 };
        public MusicEntity Battle7_Stage2 => new MusicEntity() { Name = "Battle7_Stage2", Loop = true, LoopPoint = 2490 };
        public MusicEntity Battle7_Stage3 => new MusicEntity() { Name = "Battle7_Stage3", Loop = true, LoopPoint = 2490 };
        public MusicEntity Battle7_Stage6 => new MusicEntity() { Name = "Battle7_Stage6", Loop = true, LoopPoint = 2490 };
        #endregion

        #region Battle 8
        /// <summary>
        /// From Battle 8 onward the groups have no Stage0 entry, only Stage1, Stage2, Stage3 and
        /// Stage6. Code that builds a name such as "Battle8_Stage0" and looks it up here will find
        /// no matching property.
        /// </summary>
        public MusicEntity Battle8_Stage1 => new MusicEntity() { Name = "Battle8_Stage1", Loop = true, LoopPoint = 3750 };
        public MusicEntity Battle8_Stage2 => new MusicEntity() { Name = "Battle8_Stage2", Loop = true, LoopPoint = 3750 };
        public MusicEntity Battle8_Stage3 => new MusicEntity() { Name = "Battle8_Stage3", Loop = true, LoopPoint = 3750 };
        public MusicEntity Battle8_Stage6 => new MusicEntity() { Name = "Battle8_Stage6", Loop = true, LoopPoint = 3750 };
        #endregion

        #region Battle 9
        /// <summary>
        /// All four Battle 9 variants share LoopPoint 21200, the largest among the numbered battle
        /// groups.
        /// </summary>
        public MusicEntity Battle9_Stage1 => new MusicEntity() { Name = "Battle9_Stage1", Loop = true, LoopPoint = 21200 };
        public MusicEntity Battle9_Stage2 => new MusicEntity() { Name = "Battle9_Stage2", Loop = true, LoopPoint = 21200 };
        public MusicEntity Battle9_Stage3 => new MusicEntity() { Name = "Battle9_Stage3", Loop = true, LoopPoint = 21200 };
        public MusicEntity Battle9_Stage6 => new MusicEntity() { Name = "Battle9_Stage6", Loop = true, LoopPoint = 21200 };
        #endregion

        #region Battle 10
        /// <summary>
        /// All four Battle 10 variants share LoopPoint 2610.
        /// </summary>
        public MusicEntity Battle10_Stage1 => new MusicEntity() { Name = "Battle10_Stage1", Loop = true, LoopPoint = 2610 };
        public MusicEntity Battle10_Stage2 => new MusicEntity() { Name = "Battle10_Stage2", Loop = true, LoopPoint = 2610 };
        public MusicEntity Battle10_Stage3 => new MusicEntity() { Name = "Battle10_Stage3", Loop = true, LoopPoint = 2610 };
        public MusicEntity Battle10_Stage6 => new MusicEntity() { Name = "Battle10_Stage6", Loop = true, LoopPoint = 2610 };
        #endregion

        #region Battle 11
        /// <summary>
        /// All four Battle 11 variants share LoopPoint 2230.
        /// </summary>
        public MusicEntity Battle11_Stage1 => new MusicEntity() { Name = "Battle11_Stage1", Loop = true, LoopPoint = 2230 };
        public MusicEntity Battle11_Stage2 => new MusicEntity() { Name = "Battle11_Stage2", Loop = true, LoopPoint = 2230 };
        public MusicEntity Battle11_Stage3 => new MusicEntity() { Name = "Battle11_Stage3", Loop = true, LoopPoint = 2230 };
        public MusicEntity Battle11_Stage6 => new MusicEntity() { Name = "Battle11_Stage6", Loop = true, LoopPoint = 2230 };
        #endregion

        #region Battle 12
        /// <summary>
        /// Battle 12 is the only numbered group with three loop points. Both PreBoss entries use
        /// 3450, the two Boss entries use 1940, and the four Stage entries use 1930. Only the first
        /// pair of entries carries 3450, so a new PreBoss variant must copy that value rather than
        /// the stage one.
        /// </summary>
        public MusicEntity Battle12_PreBoss => new MusicEntity() { Name = "Battle12_PreBoss", Loop = true, LoopPoint = 3450 };
        public MusicEntity Battle12_PreBossNoSatellites => new MusicEntity() { Name = "Battle12_PreBossNoSatellites", Loop = true, LoopPoint = 3450 };
        /// <summary>
        /// Boss and BossPlayerCritical share 1940, which is ten more than the Battle12 stage
        /// entries below. Keep the two values apart when editing.
        /// </summary>
        public MusicEntity Battle12_Boss => new MusicEntity() { Name = "Battle12_Boss", Loop = true, LoopPoint = 1940 };
        public MusicEntity Battle12_BossPlayerCritical => new MusicEntity() { Name = "Battle12_BossPlayerCritical", Loop = true, LoopPoint = 1940 };
        /// <summary>
        /// The four Battle12 stage variants use 1930, not the 1940 of the boss pair above.
        /// </summary>
        public MusicEntity Battle12_Stage1 => new MusicEntity() { Name = "Battle12_Stage1", Loop = true, LoopPoint = 1930 };
        public MusicEntity Battle12_Stage2 => new MusicEntity() { Name = "Battle12_Stage2", Loop = true, LoopPoint = 1930 };
        public MusicEntity Battle12_Stage3 => new MusicEntity() { Name = "Battle12_Stage3", Loop = true, LoopPoint = 1930 };
        public MusicEntity Battle12_Stage6 => new MusicEntity() { Name = "Battle12_Stage6", Loop = true, LoopPoint = 1930 };
        #endregion

        #region Battle 13
        /// <summary>
        /// All four Battle 13 variants share LoopPoint 1970.
        /// </summary>
        public MusicEntity Battle13_Stage1 => new MusicEntity() { Name = "Battle13_Stage1", Loop = true, LoopPoint = 1970 };
        public MusicEntity Battle13_Stage2 => new MusicEntity() { Name = "Battle13_Stage2", Loop = true, LoopPoint = 1970 };
        public MusicEntity Battle13_Stage3 => new MusicEntity() { Name = "Battle13_Stage3", Loop = true, LoopPoint = 1970 };
        public MusicEntity Battle13_Stage6 => new MusicEntity() { Name = "Battle13_Stage6", Loop = true, LoopPoint = 1970 };
        #endregion

        #region Battle 14
        /// <summary>
        /// All four Battle 14 variants share LoopPoint 2220.
        /// </summary>
        public MusicEntity Battle14_Stage1 => new MusicEntity() { Name = "Battle14_Stage1", Loop = true, LoopPoint = 2220 };
        public MusicEntity Battle14_Stage2 => new MusicEntity() { Name = "Battle14_Stage2", Loop = true, LoopPoint = 2220 };
        public MusicEntity Battle14_Stage3 => new MusicEntity() { Name = "Battle14_Stage3", Loop = true, LoopPoint = 2220 };
        public MusicEntity Battle14_Stage6 => new MusicEntity() { Name = "Battle14_Stage6", Loop = true, LoopPoint = 2220 };
        #endregion

        #region Battle Bosses
        /// <summary>
        /// The boss entries have no stage variants. Each has its own loop point: 48030 for
        /// Battle_Demon1 and 3410 for Battle_Demon2.
        /// </summary>
        public MusicEntity Battle_Demon1 => new MusicEntity() { Name = "Battle_Demon1", Loop = true, LoopPoint = 48030 };
        public MusicEntity Battle_Demon2 => new MusicEntity() { Name = "Battle_Demon2", Loop = true, LoopPoint = 3410 };
        #endregion

        #region Shared Battle
        /// <summary>
        /// Battle_Prism sets Loop but no LoopPoint, so it keeps the field default of 0. It loops
        /// the same way as entries that write LoopPoint = 0 explicitly.
        /// </summary>
        public MusicEntity Battle_Prism => new MusicEntity() { Name = "Battle_Prism", Loop = true };
        /// <summary>
        /// The initializer lists LoopPoint before Loop. Object initializers assign in the order
        /// written, but the fields do not depend on each other, so the order has no effect on the
        /// result.
        /// </summary>
        public MusicEntity VictoryValor => new MusicEntity() { Name = "VictoryValor", LoopPoint = 28090, Loop = true };
        #endregion

        #region Overworlds
        /// <summary>
        /// The three overworld entries are among the few with RememberSeek true. Their explicit
        /// LoopPoint = 0 is the same as the field default.
        /// </summary>
        public MusicEntity Overworld => new MusicEntity() { Name = "Overworld", Loop = true, LoopPoint = 0, RememberSeek = true };
        public MusicEntity Overworld0 => new MusicEntity() { Name = "Overworld0", Loop = true, LoopPoint = 0, RememberSeek = true };
        public MusicEntity Overworld_Kernel => new MusicEntity() { Name = "Overworld_Kernel", Loop = true, LoopPoint = 0, RememberSeek = true };
        #endregion
    
        #region Stepgate
        /// <summary>
        /// The Stepgate entries mostly set only Loop. This leaves LoopPoint at 0 and RememberSeek
        /// false by default.
        /// </summary>
        public MusicEntity StepgateWasteland => new MusicEntity() { Name = "StepgateWasteland", Loop = true };
        public MusicEntity StepgateSandbox => new MusicEntity() { Name = "StepgateSandbox", Loop = true };
        public MusicEntity StepgateWebspace => new MusicEntity() { Name = "StepgateWebspace", Loop = true };
        public MusicEntity StepgateConfig => new MusicEntity() { Name = "StepgateConfig", Loop = true };
        public MusicEntity TEST => new MusicEntity() { Name = "TEST", Loop = true };
        public MusicEntity ExternalBIOS => new MusicEntity() { Name = "ExternalBIOS", Loop = true };
        public MusicEntity ExternalDebugMode => new MusicEntity() { Name = "ExternalDebugMode", Loop = true };
        public MusicEntity ExternalBattleDesign => new MusicEntity() { Name = "ExternalBattleDesign", Loop = true };
        /// <summary>
        /// The explicit LoopPoint = 0 on this and the next three entries gives the same object as
        /// leaving it out, as the entries above do.
        /// </summary>
        public MusicEntity ExternalHouse => new MusicEntity() { Name = "ExternalHouse", Loop = true, LoopPoint = 0 };
        public MusicEntity ExternalCity => new MusicEntity() { Name = "ExternalCity", Loop = true, LoopPoint = 0 };
        public MusicEntity ExternalBrokenHouse => new MusicEntity() { Name = "ExternalBrokenHouse", Loop = true, LoopPoint = 0 };
        public MusicEntity ExternalEmbodiment => new MusicEntity() { Name = "ExternalEmbodiment", Loop = true, LoopPoint = 0 };
        #endregion

        #region CitySector
        /// <summary>
        /// The city entries set only Loop, with all other fields at their defaults.
        /// </summary>
        public MusicEntity CityHouse => new MusicEntity() { Name = "CityHouse", Loop = true };
        public MusicEntity CityLimits => new MusicEntity() { Name = "CityLimits", Loop = true };
        public MusicEntity CitySector => new MusicEntity() { Name = "CitySector", Loop = true };
        public MusicEntity CityUnsafe => new MusicEntity() { Name = "CityUnsafe", Loop = true };
        public MusicEntity CityTownHall => new MusicEntity() { Name = "CityTownHall", Loop = true };
        #endregion

        #region Characters
        /// <summary>
        /// CharacterRescued does not set Loop, so it keeps the default false. It is one of three
        /// entries in the catalog that do not loop, along with SystemCredits and BonusCloverGet.
        /// </summary>
        public MusicEntity CharacterRescued => new MusicEntity() { Name = "CharacterRescued" };
        public MusicEntity CharacterForgemaster => new MusicEntity() { Name = "CharacterForgemaster", Loop = true };
        public MusicEntity CharacterJeweller => new MusicEntity() { Name = "CharacterJeweller", Loop = true };
        public MusicEntity CharacterCityGuard => new MusicEntity() { Name = "CharacterCityGuard", Loop = true };
        public MusicEntity CharacterStan => new MusicEntity() { Name = "CharacterStan", Loop = true };
        #endregion
    
        #region Firmware Things
        /// <summary>
        /// Prodworld is the only entry that writes RememberSeek = false explicitly. This is the
        /// same value as the default and matches every entry that omits it.
        /// </summary>
        public MusicEntity Prodworld => new MusicEntity() { Name = "Prodworld", Loop = true, RememberSeek = false };
        public MusicEntity FirmwareCarelessBootloader => new MusicEntity() { Name = "FirmwareCarelessBootloader", Loop = true };
        /// <summary>
        /// FirmwareCarelessCrypt is the only entry that sets RememberSeek true together with a
        /// nonzero LoopPoint (57960). All other RememberSeek entries leave LoopPoint at 0.
        /// </summary>
        public MusicEntity FirmwareCarelessCrypt => new MusicEntity() { Name = "FirmwareCarelessCrypt", Loop = true, RememberSeek = true, LoopPoint = 57960 };
        public MusicEntity FirmwareCarelessShop => new MusicEntity() { Name = "FirmwareCarelessShop", Loop = true };
        /// <summary>
        /// The Talkative and Wishful firmware entries set RememberSeek true with the default
        /// LoopPoint of 0.
        /// </summary>
        public MusicEntity FirmwareTalkativeCrypt => new MusicEntity() { Name = "FirmwareTalkativeCrypt", Loop = true, RememberSeek = true };
        public MusicEntity FirmwareTalkativeBootloader => new MusicEntity() { Name = "FirmwareTalkativeBootloader", Loop = true, RememberSeek = true };
        public MusicEntity FirmwareWishfulCrypt_World => new MusicEntity() { Name = "FirmwareWishfulCrypt_World", Loop = true, RememberSeek = true };
        public MusicEntity FirmwareWishfulCrypt_Battle => new MusicEntity() { Name = "FirmwareWishfulCrypt_Battle", Loop = true, RememberSeek = true };
        public MusicEntity FirmwareWishfulBootloader => new MusicEntity() { Name = "FirmwareWishfulBootloader", Loop = true, RememberSeek = true };
        #endregion

        #region Bonus Levels
        /// <summary>
        /// The cavern entries write LoopPoint = 0, which equals the default, through CavernLong2.
        /// </summary>
        public MusicEntity CavernLearning => new MusicEntity() { Name = "CavernLearning", Loop = true, LoopPoint =0 };
        public MusicEntity CavernIsolated => new MusicEntity() { Name = "CavernIsolated", Loop = true, LoopPoint =0 };
        public MusicEntity CavernDownwards => new MusicEntity() { Name = "CavernDownwards", Loop = true, LoopPoint =0 };
        public MusicEntity CavernStealth => new MusicEntity() { Name = "CavernStealth", Loop = true, LoopPoint =0 };
        public MusicEntity CavernHyperdash => new MusicEntity() { Name = "CavernHyperdash", Loop = true, LoopPoint =0 };
        public MusicEntity CavernHyperdash2 => new MusicEntity() { Name = "CavernHyperdash2", Loop = true, LoopPoint =0 };
        public MusicEntity CavernHyperdash3 => new MusicEntity() { Name = "CavernHyperdash3", Loop = true, LoopPoint =0 };
        public MusicEntity CavernGauntlet => new MusicEntity() { Name = "CavernGauntlet", Loop = true, LoopPoint =0 };
        public MusicEntity CavernRace1 => new MusicEntity() { Name = "CavernRace1", Loop = true, LoopPoint =0 };
        public MusicEntity CavernRace2 => new MusicEntity() { Name = "CavernRace2", Loop = true, LoopPoint =0 };
        public MusicEntity CavernRace3 => new MusicEntity() { Name = "CavernRace3", Loop = true, LoopPoint =0 };
        public MusicEntity CavernMain1 => new MusicEntity() { Name = "CavernMain1", Loop = true, LoopPoint =0 };
        public MusicEntity CavernTunnel1 => new MusicEntity() { Name = "CavernTunnel1", Loop = true, LoopPoint =0 };
        public MusicEntity CavernClimb1 => new MusicEntity() { Name = "CavernClimb1", Loop = true, LoopPoint =0 };
        public MusicEntity CavernClimb2 => new MusicEntity() { Name = "CavernClimb2", Loop = true, LoopPoint =0 };
        public MusicEntity CavernClimb3 => new MusicEntity() { Name = "CavernClimb3", Loop = true, LoopPoint =0 };
        public MusicEntity CavernLong1 => new MusicEntity() { Name = "CavernLong1", Loop = true, LoopPoint =0 };
        public MusicEntity CavernLong2 => new MusicEntity() { Name = "CavernLong2", Loop = true, LoopPoint =0 };
        /// <summary>
        /// CavernMega1 is the only cavern entry with a nonzero LoopPoint (3230).
        /// </summary>
        public MusicEntity CavernMega1 => new MusicEntity() { Name = "CavernMega1", Loop = true, LoopPoint = 3230 };
        #endregion

        #region System
        /// <summary>
        /// SystemMenu has the largest LoopPoint in the catalog, 136006. This is still well inside
        /// the int range of the field.
        /// </summary>
        public MusicEntity SystemMenu => new MusicEntity() { Name = "SystemMenu", Loop = true, LoopPoint = 136006 };
        /// <summary>
        /// SystemCredits sets no Loop, so it stays false by default and is one of the three
        /// non-looping entries.
        /// </summary>
        public MusicEntity SystemCredits => new MusicEntity() { Name = "SystemCredits" };
        public MusicEntity SystemLoad => new MusicEntity() { Name = "SystemLoad", Loop = true };
        public MusicEntity SystemCall => new MusicEntity() { Name = "SystemCall", Loop = true };
        public MusicEntity SystemUnstable => new MusicEntity() { Name = "SystemUnstable", Loop = true };
        public MusicEntity SystemDisaster => new MusicEntity() { Name = "SystemDisaster", Loop = true };
        public MusicEntity SystemPreview => new MusicEntity() { Name = "SystemPreview", Loop = true };
        /// <summary>
        /// SystemFrozen has the smallest nonzero LoopPoint in the catalog, 420. The other System
        /// entries use the default of 0.
        /// </summary>
        public MusicEntity SystemFrozen => new MusicEntity() { Name = "SystemFrozen", Loop = true, LoopPoint = 420 };
        public MusicEntity SystemGuardrails => new MusicEntity() { Name = "SystemGuardrails", Loop = true };
        public MusicEntity SystemParadox => new MusicEntity() { Name = "SystemParadox", Loop = true };
        public MusicEntity ViralMarket => new MusicEntity() { Name = "ViralMarket", Loop = true };

        #endregion

        #region Events
        /// <summary>
        /// Among the events, only EventEscape, EventSecondCrash and EventFirstCrash have nonzero
        /// loop points. The rest use 0, written explicitly or left as the default.
        /// </summary>
        public MusicEntity EventEscape => new MusicEntity() { Name = "EventEscape", Loop = true, LoopPoint = 59580 };
        public MusicEntity EventBadNews => new MusicEntity() { Name = "EventBadNews", Loop = true, LoopPoint = 0 };
        public MusicEntity EventHopes => new MusicEntity() { Name = "EventHopes", Loop = true, LoopPoint = 0 };
        public MusicEntity EventRelief => new MusicEntity() { Name = "EventRelief", Loop = true, LoopPoint = 0 };
        public MusicEntity EventRescue => new MusicEntity() { Name = "EventRescue", Loop = true, LoopPoint = 0 };
        /// <summary>
        /// EventMystery omits LoopPoint, which gives the same 0 as its neighbours that write it
        /// out.
        /// </summary>
        public MusicEntity EventMystery => new MusicEntity() { Name = "EventMystery", Loop = true };
        public MusicEntity EventSecondCrash => new MusicEntity() { Name = "EventSecondCrash", Loop = true, LoopPoint = 37230 };
        public MusicEntity EventFirstCrash => new MusicEntity() { Name = "EventFirstCrash", Loop = true, LoopPoint = 66000 };
        #endregion
    
        #region Sektor Puzzle
        /// <summary>
        /// The tree and stone entries set only Loop and keep the defaults for everything else.
        /// </summary>
        public MusicEntity CharacterCareTree => new MusicEntity() { Name = "CharacterCareTree", Loop = true };
        public MusicEntity CharacterWishTree => new MusicEntity() { Name = "CharacterWishTree", Loop = true };
        public MusicEntity CharacterCubeTree => new MusicEntity() { Name = "CharacterCubeTree", Loop = true };
        public MusicEntity CharacterUnTree => new MusicEntity() { Name = "CharacterUnTree", Loop = true };
        public MusicEntity CharacterResTree => new MusicEntity() { Name = "CharacterResTree", Loop = true };
        public MusicEntity CharacterSilTree => new MusicEntity() { Name = "CharacterSilTree", Loop = true };
        public MusicEntity CharacterStone => new MusicEntity() { Name = "CharacterStone", Loop = true };
        public MusicEntity CharacterSadstone => new MusicEntity() { Name = "CharacterSadstone", Loop = true };
        #endregion
    
        #region Bonus
        /// <summary>
        /// BonusFound loops from LoopPoint 5040.
        /// </summary>
        public MusicEntity BonusFound => new MusicEntity() { Name = "BonusFound", Loop = true, LoopPoint = 5040 };
        /// <summary>
        /// BonusCloverGet writes Loop = false explicitly, the same as the default. Of the three
        /// non-looping entries, it is the only one that states this.
        /// </summary>
        public MusicEntity BonusCloverGet => new MusicEntity() { Name = "BonusCloverGet", Loop = false };
        public MusicEntity BonusAcquired => new MusicEntity() { Name = "BonusAcquired", Loop = true, LoopPoint = 0 };
        /// <summary>
        /// BonusVRUN and BonusPachinko both use 19375, while BonusSlots and BonusGOLD use the close
        /// but different values 19369 and 19364. Each value is its own literal, so do not merge
        /// them when editing.
        /// </summary>
        public MusicEntity BonusVRUN => new MusicEntity() { Name = "BonusVRUN", Loop = true, LoopPoint = 19375 };
        /// <summary>
        /// The "Advanced" bonus variants set no LoopPoint, so they use 0. Their basic counterparts,
        /// such as BonusSlots, carry nonzero values.
        /// </summary>
        public MusicEntity BonusAdvancedSlots => new MusicEntity() { Name = "BonusAdvancedSlots", Loop = true };
        public MusicEntity BonusSlots => new MusicEntity() { Name = "BonusSlots", Loop = true, LoopPoint = 19369 };
        public MusicEntity BonusRun => new MusicEntity() { Name = "BonusRun", Loop = true };
        public MusicEntity BonusAdvancedGold => new MusicEntity() { Name = "BonusAdvancedGold", Loop = true };
        public MusicEntity BonusGOLD => new MusicEntity() { Name = "BonusGOLD", Loop = true, LoopPoint = 19364 };
        public MusicEntity BonusAdvancedPachinko => new MusicEntity() { Name = "BonusAdvancedPachinko", Loop = true };
        public MusicEntity BonusPachinko => new MusicEntity() { Name = "BonusPachinko", Loop = true, LoopPoint = 19375 };
        public MusicEntity BonusAdvancedBreakout => new MusicEntity() { Name = "BonusAdvancedBreakout", Loop = true };
        public MusicEntity BonusAdvancedFroggie => new MusicEntity() { Name = "BonusAdvancedFroggie", Loop = true };
        /// <summary>
        /// BonusBreakout uses LoopPoint 25120. BonusAdvancedBreakout above keeps 0.
        /// </summary>
        public MusicEntity BonusBreakout => new MusicEntity() { Name = "BonusBreakout", Loop = true, LoopPoint = 25120 };
        public MusicEntity BonusQuads => new MusicEntity() { Name = "BonusQuads", Loop = true };
        public MusicEntity BonusPills => new MusicEntity() { Name = "BonusPills", Loop = true };
        public MusicEntity BonusFroggie => new MusicEntity() { Name = "BonusFroggie", Loop = true };
        public MusicEntity BonusLabyrinth => new MusicEntity() { Name = "BonusLabyrinth", Loop = true };
        public MusicEntity BonusPoker => new MusicEntity() { Name = "BonusPoker", Loop = true };
        public MusicEntity BonusRoulette => new MusicEntity() { Name = "BonusRoulette", Loop = true };
        public MusicEntity BonusRaceCar => new MusicEntity() { Name = "BonusRaceCar", Loop = true };
        public MusicEntity BonusBingo => new MusicEntity() { Name = "BonusBingo", Loop = true };
        #endregion

        #region Board
        /// <summary>
        /// The board songs set only Loop.
        /// </summary>
        public MusicEntity BoardSong1 => new MusicEntity() { Name = "BoardSong1", Loop = true };
        public MusicEntity BoardSong2 => new MusicEntity() { Name = "BoardSong2", Loop = true };
        public MusicEntity BoardSong3 => new MusicEntity() { Name = "BoardSong3", Loop = true };
        public MusicEntity BoardSong4 => new MusicEntity() { Name = "BoardSong4", Loop = true };
        public MusicEntity BoardSong5 => new MusicEntity() { Name = "BoardSong5", Loop = true };
        #endregion
    

        #region VRUN
        /// <summary>
        /// The VRUN entries are numbered from 0 to 20, giving 21 entries. All set only Loop.
        /// </summary>
        public MusicEntity VRUN_0 => new MusicEntity() { Name = "VRUN_0", Loop = true };
        public MusicEntity VRUN_1 => new MusicEntity() { Name = "VRUN_1", Loop = true };
        public MusicEntity VRUN_2 => new MusicEntity() { Name = "VRUN_2", Loop = true };
        public MusicEntity VRUN_3 => new MusicEntity() { Name = "VRUN_3", Loop = true };
        public MusicEntity VRUN_4 => new MusicEntity() { Name = "VRUN_4", Loop = true };
        public MusicEntity VRUN_5 => new MusicEntity() { Name = "VRUN_5", Loop = true };
        public MusicEntity VRUN_6 => new MusicEntity() { Name = "VRUN_6", Loop = true };
        public MusicEntity VRUN_7 => new MusicEntity() { Name = "VRUN_7", Loop = true };
        public MusicEntity VRUN_8 => new MusicEntity() { Name = "VRUN_8", Loop = true };
        public MusicEntity VRUN_9 => new MusicEntity() { Name = "VRUN_9", Loop = true };
        public MusicEntity VRUN_10 => new MusicEntity() { Name = "VRUN_10", Loop = true };
        public MusicEntity VRUN_11 => new MusicEntity() { Name = "VRUN_11", Loop = true };
        public MusicEntity VRUN_12 => new MusicEntity() { Name = "VRUN_12", Loop = true };
        public MusicEntity VRUN_13 => new MusicEntity() { Name = "VRUN_13", Loop = true };
        public MusicEntity VRUN_14 => new MusicEntity() { Name = "VRUN_14", Loop = true };
        public MusicEntity VRUN_15 => new MusicEntity() { Name = "VRUN_15", Loop = true };
        public MusicEntity VRUN_16 => new MusicEntity() { Name = "VRUN_16", Loop = true };
        public MusicEntity VRUN_17 => new MusicEntity() { Name = "VRUN_17", Loop = true };
        public MusicEntity VRUN_18 => new MusicEntity() { Name = "VRUN_18", Loop = true };
        public MusicEntity VRUN_19 => new MusicEntity() { Name = "VRUN_19", Loop = true };
        public MusicEntity VRUN_20 => new MusicEntity() { Name = "VRUN_20", Loop = true };
        #endregion

        #region SWAP Mode
        /// <summary>
        /// The SWAP entries are numbered from 1 to 12 with no SWAP_0. Code that builds a name from
        /// an index must start at 1.
        /// </summary>
        public MusicEntity SWAP_1 => new MusicEntity() { Name = "SWAP_1", Loop = true };
        public MusicEntity SWAP_2 => new MusicEntity() { Name = "SWAP_2", Loop = true };
        public MusicEntity SWAP_3 => new MusicEntity() { Name = "SWAP_3", Loop = true };
        public MusicEntity SWAP_4 => new MusicEntity() { Name = "SWAP_4", Loop = true };
        public MusicEntity SWAP_5 => new MusicEntity() { Name = "SWAP_5", Loop = true };
        public MusicEntity SWAP_6 => new MusicEntity() { Name = "SWAP_6", Loop = true };
        public MusicEntity SWAP_7 => new MusicEntity() { Name = "SWAP_7", Loop = true };
        public MusicEntity SWAP_8 => new MusicEntity() { Name = "SWAP_8", Loop = true };
        public MusicEntity SWAP_9 => new MusicEntity() { Name = "SWAP_9", Loop = true };
        public MusicEntity SWAP_10 => new MusicEntity() { Name = "SWAP_10", Loop = true };
        public MusicEntity SWAP_11 => new MusicEntity() { Name = "SWAP_11", Loop = true };
        public MusicEntity SWAP_12 => new MusicEntity() { Name = "SWAP_12", Loop = true };
        #endregion

        #region Wasgames
        /// <summary>
        /// The WA entries run from WA0 to WA9, ten in total. All set only Loop.
        /// </summary>
        public MusicEntity WA0 => new MusicEntity() { Name = "WA0", Loop = true };
        public MusicEntity WA1 => new MusicEntity() { Name = "WA1", Loop = true };
        public MusicEntity WA2 => new MusicEntity() { Name = "WA2", Loop = true };
        public MusicEntity WA3 => new MusicEntity() { Name = "WA3", Loop = true };
        public MusicEntity WA4 => new MusicEntity() { Name = "WA4", Loop = true };
        public MusicEntity WA5 => new MusicEntity() { Name = "WA5", Loop = true };
        public MusicEntity WA6 => new MusicEntity() { Name = "WA6", Loop = true };
        public MusicEntity WA7 => new MusicEntity() { Name = "WA7", Loop = true };
        public MusicEntity WA8 => new MusicEntity() { Name = "WA8", Loop = true };
        public MusicEntity WA9 => new MusicEntity() { Name = "WA9", Loop = true };
        #endregion
    }
    /// <summary>
    /// Holds one track's settings as plain public fields with no properties, validation or
    /// constructor. Any value a caller assigns is kept as given, including a negative LoopPoint or
    /// a null Name.
    /// </summary>
    public class MusicEntity {
        /// <summary>
        /// Name has no initializer, so it is null unless set. Every template above sets it to a
        /// string that matches its property name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Loop defaults to false. An entry that omits it, such as SystemCredits, does not loop.
        /// </summary>
        public bool Loop = false;
        /// <summary>
        /// LoopPoint defaults to 0, so "LoopPoint = 0" in an initializer and omitting it give the
        /// same value. It is an int, and the largest value used above is 136006.
        /// </summary>
        public int LoopPoint = 0;
        /// <summary>
        /// RememberSeek defaults to false. The templates set it true only for the three overworld
        /// entries and the Careless, Talkative and Wishful firmware crypt and bootloader entries.
        /// </summary>
        public bool RememberSeek = false;
        /// <summary>
        /// LastSeek is the one field no template sets, so it starts at 0 on every new entity.
        /// Because each template property returns a fresh object, a value written here is kept only
        /// on the instance the caller holds.
        /// </summary>
        public long LastSeek = 0;
    }
}
