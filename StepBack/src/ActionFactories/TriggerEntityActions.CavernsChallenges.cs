/*
 * Builds the handlers for the cavern challenges as Action<OperationContext> properties, and most
 * calls go through CavernWorkFlow. Each cavern follows one chain. A TRIGGER_MANY entry handler
 * calls EnterCavern, and its CaverExitFlow runs the CAVERNISOLATED map. A Stairs handler there
 * sets a background and a banner, then runs the challenge map. A challenge Exit goes back to
 * CAVERNISOLATED, Action handlers pay out loot, and a final Exit calls GetCloverAndLeave. The
 * trigger name checked by each entry's UniqueTriggers.IsLocked call is the same name that its
 * final Exit passes to GetCloverAndLeave, so the two strings must stay equal.
 */
using StepBack.Assets;
using StepBack.Game;
using StepBack.Game.Items;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories;

public partial class TriggerEntityActions
{
    #region Cavern

    #region Caverns
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_0_0_Stairs => (ocx) =>
    {
        // The background is set before RunFlow, so it is already in place when the new map starts.
        SB.SetBackground("BG_JsPort_SunBurnParticles", ConsoleColor.DarkCyan, ConsoleColor.Black, true);
        Floaters.DisplayQuestBanner(RNDSTR.GET("Caverns_ONCE_Cavern7_Name"), "You only fall once");

        // The last pair picks the handlers that belong to the target map, so it matches the pair
        // in their names. Here (0,0) on CAVERNRACE1, while (2,1) on CAVERNISOLATED matches the
        // CAVERNISOLATED_2_1 handlers.
        CavernWorkFlow.RunFlow(ocx, "CAVERNRACE1", new(5, 4), "MP_LongRun", new(0, 0));
    };

    /// <summary>
    /// Each loot handler passes its own name via nameof, which gives every pickup a separate key.
    /// Here no item is given (null), only the number 100.
    /// </summary>
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNRACE1_24_0_Action => (ocx) => CavernWorkFlow.GetLoot(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNRACE1_24_0_Action), null, 100);
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNRACE1_1_1_Action => (ocx) => CavernWorkFlow.GetLoot(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNRACE1_1_1_Action), null, 50);
    /// <summary>
    /// This handler's name is the string that TRIGGER_MANY_Cavern5 and the other entries check with
    /// IsLocked. Renaming it without updating the literal in the matching entry would break that
    /// link.
    /// </summary>
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNRACE1_24_1_Exit => (ocx) =>
    {
        CavernWorkFlow.GetCloverAndLeave(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNRACE1_24_1_Exit), 1, "Location_CavernTopMountainLeft");
    };
    /// <summary>
    /// EnterCavern receives both exit paths as lambdas. Nothing in them runs until EnterCavern
    /// calls one, and this code doesn't show which one it picks.
    /// </summary>
    public Action<OperationContext> TRIGGER_MANY_Cavern5 => (ocx) =>
    {
        CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern5_Name"), UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNRACE2_14_0_Exit"), 6,
           CaverExitFlow: () => CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new(23, 11), "MP_CavernRun", new(2, 1)),
           StandardExitFlow: () => BatchEditing.ReplaceMapMarker(ocx, "Location_CavernLeftMid", "C_Cavern", '≡'));

    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_2_1_Exit => (ocx) => CavernWorkFlow.ExitCleanToLocation(ocx, "Location_CavernLeftMid");
    /// <summary>
    /// Challenge exits re-enter CAVERNISOLATED at (27,4), while entry through CaverExitFlow uses
    /// (23,11). Both use the same map pair, (2,1) here.
    /// </summary>
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNRACE2_0_0_Exit => (ocx) =>
    {
        CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new(27, 4), "MP_CavernRun", new(2, 1));

    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_2_1_Stairs => (ocx) =>
    {
        SB.SetBackground("BG_JsPort_FIELD_Spinning3dRandomShape", ConsoleColor.DarkYellow, ConsoleColor.Black, true);
        Floaters.DisplayQuestBanner(RNDSTR.GET("Caverns_ONCE_Cavern5_Name"), "Learning to never stop");
        // This is the only call in the file that sets SizeExtensionFlag.
        CavernWorkFlow.RunFlow(ocx, "CAVERNRACE2", new(3, 3), "MP_LongRun", new(0, 0), SizeExtensionFlag: true);
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNRACE2_14_0_Exit => (ocx) =>
    {
        CavernWorkFlow.GetCloverAndLeave(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNRACE2_14_0_Exit), 1, "Location_CavernLeftMid");

    };
    /// <summary>
    /// Same pattern as Cavern5. The lock name here is CAVERNDOWNWARDS_0_28_Exit, and the pair is
    /// (1,1).
    /// </summary>
    public Action<OperationContext> TRIGGER_MANY_Cavern11 => (ocx) =>
    {
        CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern11_Name"), UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNDOWNWARDS_0_28_Exit"), 6,
           CaverExitFlow: () => CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new(23, 11), "MP_CavernRun", new(1, 1)),
           StandardExitFlow: () => BatchEditing.ReplaceMapMarker(ocx, "Location_CavernRightMid", "C_Cavern", '≡'));
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_1_1_Exit => (ocx) => CavernWorkFlow.ExitCleanToLocation(ocx, "Location_CavernRightMid");
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_1_1_Stairs => (ocx) =>
    {
        SB.SetBackground("BG_JsPort_SCROLL_ParticleWavesAndPlatforms", ConsoleColor.DarkGreen, ConsoleColor.Black, true);
        Floaters.DisplayQuestBanner(RNDSTR.GET("Caverns_ONCE_Cavern11_Name"), "Ups and mostly downs");
        CavernWorkFlow.RunFlow(ocx, "CAVERNDOWNWARDS", new(7, 3), "MP_ClimbRun", new(0, 0), "CavernDownwards");
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNDOWNWARDS_0_0_Exit => (ocx) =>
    {
        CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new(27, 4), "MP_CavernRun", new(1, 1));
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNDOWNWARDS_0_28_Exit => (ocx) =>
    {
        CavernWorkFlow.GetCloverAndLeave(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNDOWNWARDS_0_28_Exit), 1, "Location_CavernRightMid");

    };
    /// <summary>
    /// Cavern9 gates on CAVERNSTEALTH_7_8_Exit. Both CAVERNSTEALTH_10_10_Exit and
    /// CAVERNISOLATED_0_2_Exit just leave to the same corner location.
    /// </summary>
    public Action<OperationContext> TRIGGER_MANY_Cavern9 => (ocx) =>
    {
        CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern9_Name"), UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNSTEALTH_7_8_Exit"), 6,
    CaverExitFlow: () => CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new(23, 11), "MP_CavernRun", new(0, 2)),
    StandardExitFlow: () => BatchEditing.ReplaceMapMarker(ocx, "Location_CavernTopRightCorner", "C_Cavern", '≡'));
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNSTEALTH_10_10_Exit => (ocx) => CavernWorkFlow.ExitCleanToLocation(ocx, "Location_CavernTopRightCorner");
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNSTEALTH_7_8_Exit => (ocx) => CavernWorkFlow.GetCloverAndLeave(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNSTEALTH_7_8_Exit), 1, "Location_CavernTopRightCorner");
    /// <summary>
    /// This is the only pickup in the file that passes an item, ItemTemplates.JuicePotion, together
    /// with a number.
    /// </summary>
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNSTEALTH_10_9_Action => (ocx) => CavernWorkFlow.GetLoot(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNSTEALTH_10_9_Action), ItemTemplates.JuicePotion, 50);
    /// <summary>
    /// The neighbouring pickup gives no item and the number 500.
    /// </summary>
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNSTEALTH_11_9_Action => (ocx) => CavernWorkFlow.GetLoot(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNSTEALTH_11_9_Action), null, 500);
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_0_2_Exit => (ocx) => CavernWorkFlow.ExitCleanToLocation(ocx, "Location_CavernTopRightCorner");
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_0_2_Stairs => (ocx) =>
    {
        SB.SetBackground("BG_JsPort_FIELD_RoundMovingBorders", ConsoleColor.DarkMagenta, ConsoleColor.Black, true);
        Floaters.DisplayQuestBanner(RNDSTR.GET("Caverns_ONCE_Cavern9_Name"), "Sometimes avoidance");
        CavernWorkFlow.RunFlow(ocx, "CAVERNSTEALTH", new(18, 12), "MP_CavernRun", new(10, 10));
    };
    /// <summary>
    /// Same pattern as the other entries, at pair (0,1), gated on CAVERNCLIMB1_0_0_Exit.
    /// </summary>
    public Action<OperationContext> TRIGGER_MANY_Caverns8 => (ocx) =>
    {
        CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern8_Name"), UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNCLIMB1_0_0_Exit"), 6,
    CaverExitFlow: () => CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new(23, 11), "MP_CavernRun", new(0, 1)),
    StandardExitFlow: () => BatchEditing.ReplaceMapMarker(ocx, "Location_CavernTopMountainRight", "C_Cavern", '≡'));
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_0_1_Exit => (ocx) => CavernWorkFlow.ExitCleanToLocation(ocx, "Location_CavernTopMountainRight");
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_0_1_Stairs => (ocx) =>
    {
        SB.SetBackground("BG_JsPort_FIELD_LargeSineMeteor", ConsoleColor.DarkBlue, ConsoleColor.Black, true);
        Floaters.DisplayQuestBanner(RNDSTR.GET("Caverns_ONCE_Cavern8_Name"), "Playing Tower");
        CavernWorkFlow.RunFlow(ocx, "CAVERNCLIMB1", new(2, 11), "MP_ClimbRun", new(0, 29), null, NewGame: false);
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNCLIMB1_0_29_Exit => (ocx) => CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new(27, 4), "MP_CavernRun", new(0, 1));
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNCLIMB1_0_0_Exit => (ocx) => CavernWorkFlow.GetCloverAndLeave(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNCLIMB1_0_0_Exit), 1, "Location_CavernTopMountainRight");
    public Action<OperationContext> TRIGGER_MANY_Cavern12 => (ocx) =>
    {
        CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern12_Name"), UniqueTriggers.IsLocked(ocx.ctx_Rationale, nameof(TRIGGER_INTERCONNECT_CAVERNGAUNTLET_11_5_Exit)), 6,
    CaverExitFlow: () => CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new(23, 11), "MP_CavernRun", new(2, 2)),
    StandardExitFlow: () => BatchEditing.ReplaceMapMarker(ocx, "Location_CavernRightDeep", "C_Cavern", '≡'));
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_2_2_Exit => (ocx) => CavernWorkFlow.ExitCleanToLocation(ocx, "Location_CavernRightDeep");
    /// <summary>
    /// Leaving CAVERNGAUNTLET at (10,10) is not a completion. It only returns to the isolated map
    /// at pair (2,2).
    /// </summary>
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNGAUNTLET_10_10_Exit => (ocx) => CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new(27, 4), "MP_CavernRun", new(2, 2));
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_2_2_Stairs => (ocx) =>
    {
        SB.SetBackground("BG_JsPort_FIELD_LivingCell", ConsoleColor.DarkRed, ConsoleColor.Black, true);
        Floaters.DisplayQuestBanner(RNDSTR.GET("Caverns_ONCE_Cavern12_Name"), "There are many");
        CavernWorkFlow.RunFlow(ocx, "CAVERNGAUNTLET", new(24, 12), "MP_CavernRun", new(10, 10));
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNGAUNTLET_9_6_Action => (ocx) => CavernWorkFlow.GetLoot(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNGAUNTLET_9_6_Action), null, 400);
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNGAUNTLET_10_8_Action => (ocx) => CavernWorkFlow.GetLoot(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNGAUNTLET_10_8_Action), null, 100);
    /// <summary>
    /// The only exit that passes 2 instead of 1 and an extra callback.
    /// </summary>
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNGAUNTLET_11_5_Exit => (ocx) => CavernWorkFlow.GetCloverAndLeave(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNGAUNTLET_11_5_Exit), 2, "Location_CavernRightDeep", () =>
    {
        // Repeats the map-marker change that Cavern12's StandardExitFlow makes.
        BatchEditing.ReplaceMapMarker(ocx, "Location_CavernRightDeep", "C_Cavern", '≡');
    });
    public Action<OperationContext> TRIGGER_MANY_Cavern4 => (ocx) =>
    {
        CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern4_Name"), UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNHYPERDASH3_1_0_Exit"), 6,
  CaverExitFlow: () => CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new(23, 11), "MP_CavernRun", new(1, 2)),
  StandardExitFlow: () => BatchEditing.ReplaceMapMarker(ocx, "Location_CavernLeftmost", "C_Cavern", '≡'));
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_1_2_Exit => (ocx) => CavernWorkFlow.ExitCleanToLocation(ocx, "Location_CavernLeftmost");
    /// <summary>
    /// This handler only changes the background. It doesn't call RunFlow.
    /// </summary>
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH_0_10_Exit => (ocx) =>
    {
        SB.SetBackground("BG_JsPort_SunBurnParticles", ConsoleColor.DarkCyan, ConsoleColor.Black, true);
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_1_2_Stairs => (ocx) =>
    {
        CavernWorkFlow.RunFlow(ocx, "CAVERNHYPERDASH", new(2, 12), "MP_TunnelRun", new(0, 10));
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH_2_10_Action => (ocx) => CavernWorkFlow.GetLoot(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNHYPERDASH_2_10_Action), null, 550);
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH_3_10_Action => (ocx) => CavernWorkFlow.GetLoot(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNHYPERDASH_3_10_Action), null, 50);
    /// <summary>
    /// Moves from CAVERNHYPERDASH into CAVERNHYPERDASH2. The steps run in order: blank the animated
    /// background, stop the music, play a sound, wait, then set the new background and banner.
    /// </summary>
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH_6_11_Exit => (ocx) =>
    {
        // Sets the animated background to "BG_Empty" on GameEngine.Background_SubRaster, passing
        // the context's rationale along, so the screen is blank during the pause.
        ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = GameEngine.Background_SubRaster, Name = "BG_Empty", ctx_rationale = ocx.ctx_Rationale });

        MusicLogic.StopMusic();

        SfxLogic.FireSfx("TunnelRun_EnterVRUN");

        // Blocks the calling thread for one second, so the blank screen and the sound come before
        // the new background appears.
        Thread.Sleep(1000);

        // Passes false as the last argument here, where every other SetBackground call in the file
        // passes true.
        SB.SetBackground("BG_JsPort_ChunkNoise", ConsoleColor.DarkMagenta, ConsoleColor.Black, false);
        Floaters.DisplayQuestBanner(RNDSTR.GET("Caverns_ONCE_Cavern4_Name"), "Exploit high energy");
        CavernWorkFlow.RunFlow(ocx, "CAVERNHYPERDASH2", new(4, 11), "MP_TunnelRun", new(0, 0));

    };
    /// <summary>
    /// Each CAVERNHYPERDASH2 exit plays a teleport sound and then reruns the same map at a new
    /// point. The pair goes up by one each time: (0,0) leads to (1,0), then (2,0), and so on.
    /// </summary>
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH2_0_0_Exit => (ocx) =>
    {
        SfxLogic.FireSfx("VRUN_Teleport");

        CavernWorkFlow.RunFlow(ocx, "CAVERNHYPERDASH2", new(43, 3), "MP_TunnelRun", new(1, 0));
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH2_1_0_Exit => (ocx) =>
    {
        SfxLogic.FireSfx("VRUN_Teleport");

        CavernWorkFlow.RunFlow(ocx, "CAVERNHYPERDASH2", new(5, 9), "MP_TunnelRun", new(2, 0));
    };
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH2_2_0_Exit => (ocx) =>
    {
        SfxLogic.FireSfx("VRUN_Teleport");

        CavernWorkFlow.RunFlow(ocx, "CAVERNHYPERDASH2", new(31, 9), "MP_TunnelRun", new(3, 0));
    };
    /// <summary>
    /// Last shown step of the chain. It runs CAVERNHYPERDASH2 at (9,11) with pair (4,0).
    /// </summary>
    public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH2_3_0_Exit => (ocx) =>
    {
        SfxLogic.FireSfx("VRUN_Teleport");

        CavernWorkFlow.RunFlow(ocx, "CAVERNHYPERDASH2", new(9, 11), "MP_TunnelRun", new(4, 0));
    };

    #endregion

    #endregion
}
