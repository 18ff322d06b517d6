/*
 * Wires the in-world triggers of the training caverns and the main cavern complex. Each trigger is
 * a property that returns an Action<OperationContext> built on CavernWorkFlow. TRIGGER_MANY_
 * entries enter a cavern from the overworld. _Exit and _Stairs entries either move the player
 * between cavern maps with RunFlow or send them back to an overworld location. Reward exits grant
 * clovers through GetCloverAndLeave and advance Mainline3 facts and delayed triggers, and the VRUN
 * trigger gates the main complex's reward. Trigger names read MAP_x_y_Kind, and the x_y pair
 * matches the last Point given to RunFlow, as with CAVERNMAIN1 (0,2) and CAVERNMAIN1_0_2_Exit.
 */
using System;
using System.Drawing;
using StepBack.Assets;
using StepBack.Game;
using StepBack.Game.Items;
using StepBack.Rendering;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories;

public partial class TriggerEntityActions
{

/// <summary>
/// Overworld entry to CAVERNTRAINING1. The third argument is the lock state of this cavern's 9_8
/// reward exit, and 0 is passed through unchanged. The first delegate places the player at (31,12)
/// on that map. The second turns the overworld marker at Location_CavernBottomRightCorner into '≡'.
/// </summary>
public Action<OperationContext> TRIGGER_MANY_Cavern2 => (OperationContext ocx) => CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern2_Name"), UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNTRAINING1_9_8_Exit"), 0, delegate
{
	CavernWorkFlow.RunFlow(ocx, "CAVERNTRAINING1", new Point(31, 12), "MP_CavernRun", new Point(10, 10), "CavernLearning");
}, delegate
{
	BatchEditing.ReplaceMapMarker(ocx, "Location_CavernBottomRightCorner", "C_Cavern", '≡');
});

/// <summary>
/// Plain way out of CAVERNTRAINING1, back to the same location whose marker the entry trigger
/// edits.
/// </summary>
public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTRAINING1_10_10_Exit => (OperationContext ocx) => CavernWorkFlow.ExitCleanToLocation(ocx,"Location_CavernBottomRightCorner");

/// <summary>
/// The name passed here is the same string that TRIGGER_MANY_Cavern2 tests with IsLocked, so a
/// rename has to change both places. The trailing delegate holds the Mainline3 clover progression.
/// </summary>
public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTRAINING1_9_8_Exit => (OperationContext ocx) => CavernWorkFlow.GetCloverAndLeave(ocx, "TRIGGER_INTERCONNECT_CAVERNTRAINING1_9_8_Exit", 1, "Location_CavernBottomRightCorner", delegate
{
	// The FIRSTCLOVER fact works as a once-only guard. The first reward exit taken among the three
	// training caverns sets it and schedules the return-call trigger with 8. Later exits skip this
	// block.
	if (!FactsManager.IsSet(FactsManager.MAINLINE3_FIRSTCLOVER, ocx.ctx_Rationale))
	{
		FactsManager.Set(FactsManager.MAINLINE3_FIRSTCLOVER, "GOT", ocx.ctx_Rationale);
		ActionFactory.ScheduleSafeDelayedTrigger("TRIGGER_ONCE_Mainline3_ReturnFromCavernCall", 8, ocx.ctx_Rationale);
		
	}
	// Clovers is read when the callback runs. This check does not depend on the one above, so if
	// Clovers is already 3 or more while FIRSTCLOVER is still unset, one call sets both facts and
	// schedules both triggers (8 and 4). The same block is repeated in the other two training
	// reward exits, so a change to the rule must be made in all three.
	long clovers = ocx.ctx_Rationale.State.Facts.Clovers;
	if (clovers >= 3 && !FactsManager.IsSet(FactsManager.MAINLINE3_LASTCLOVER, ocx.ctx_Rationale))
	{
		FactsManager.Set(FactsManager.MAINLINE3_LASTCLOVER, "GOT", ocx.ctx_Rationale);
		ActionFactory.ScheduleSafeDelayedTrigger("TRIGGER_ONCE_Mainline3_GlennDiscussionAfterClovers", 4, ocx.ctx_Rationale);
	}
});

/// <summary>
/// CAVERNISOLATED is shared by Cavern3, Cavern15 and Cavern7. All three enter at (23,11) and differ
/// only in the last Point: (1,0), (2,0) and (0,0). Each of those matches the CAVERNISOLATED_x_y
/// triggers that belong to that cavern.
/// </summary>
public Action<OperationContext> TRIGGER_MANY_Cavern3 => (OperationContext ocx) => CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern3_Name"), UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNTRAINING2_0_2_Exit"), 0, delegate
{
	CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new Point(23, 11), "MP_CavernRun", new Point(1, 0));
}, delegate
{
	BatchEditing.ReplaceMapMarker(ocx, "Location_CavernBottomRightAtopCorner", "C_Cavern", '≡');
});

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_1_0_Exit => (OperationContext ocx) => CavernWorkFlow.ExitCleanToLocation(ocx,"Location_CavernBottomRightAtopCorner");

/// <summary>
/// Leads from the isolated map into the second training map at (2,3), using the "CavernLearning"
/// argument that only the training flows pass.
/// </summary>
public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_1_0_Stairs => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNTRAINING2",new Point(2,3),"MP_TunnelRun",new Point(0,0),"CavernLearning");
};

/// <summary>
/// Returns to CAVERNISOLATED at (27,4). The three training returns share this point and keep each
/// cavern's own last Point.
/// </summary>
public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTRAINING2_0_0_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNISOLATED",new Point(27,4),"MP_CavernRun",new Point(1,0));
};

/// <summary>
/// Reward exit of the second training map. Its callback repeats the first-clover and third-clover
/// rule of the 9_8 exit word for word.
/// </summary>
public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTRAINING2_0_2_Exit => (OperationContext ocx) => CavernWorkFlow.GetCloverAndLeave(ocx, "TRIGGER_INTERCONNECT_CAVERNTRAINING2_0_2_Exit", 1, "Location_CavernBottomRightAtopCorner", delegate
{
	if (!FactsManager.IsSet(FactsManager.MAINLINE3_FIRSTCLOVER, ocx.ctx_Rationale))
	{
		FactsManager.Set(FactsManager.MAINLINE3_FIRSTCLOVER, "GOT", ocx.ctx_Rationale);
		ActionFactory.ScheduleSafeDelayedTrigger("TRIGGER_ONCE_Mainline3_ReturnFromCavernCall", 8, ocx.ctx_Rationale);
		
	}
	long clovers = ocx.ctx_Rationale.State.Facts.Clovers;
	if (clovers >= 3 && !FactsManager.IsSet(FactsManager.MAINLINE3_LASTCLOVER, ocx.ctx_Rationale))
	{
		FactsManager.Set(FactsManager.MAINLINE3_LASTCLOVER, "GOT", ocx.ctx_Rationale);
		ActionFactory.ScheduleSafeDelayedTrigger("TRIGGER_ONCE_Mainline3_GlennDiscussionAfterClovers", 4, ocx.ctx_Rationale);
	}
});

/// <summary>
/// Enters the same isolated map as Cavern3, but with (2,0), so the 2_0 Exit and Stairs triggers
/// apply.
/// </summary>
public Action<OperationContext> TRIGGER_MANY_Cavern15 => (OperationContext ocx) => CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern15_Name"), UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNTRAINING3_0_0_Exit"), 0, delegate
{
	CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new Point(23, 11), "MP_CavernRun", new Point(2, 0));
}, delegate
{
	BatchEditing.ReplaceMapMarker(ocx, "Location_CavernBottomLeftCorner", "C_Cavern", '≡');
});

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_2_0_Exit => (OperationContext ocx) => CavernWorkFlow.ExitCleanToLocation(ocx,"Location_CavernBottomLeftCorner");

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_2_0_Stairs => delegate(OperationContext ocx)
{
    // The third training map is entered with "MP_ClimbRun" at (2,10), with (0,10) as the last
    // Point.
    CavernWorkFlow.RunFlow(ocx,"CAVERNTRAINING3",new Point(2,10),"MP_ClimbRun",new Point(0,10),"CavernLearning");
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTRAINING3_0_10_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNISOLATED",new Point(27,4),"MP_CavernRun",new Point(2,0));
};

/// <summary>
/// Third copy of the training reward exit, tied to the lock that TRIGGER_MANY_Cavern15 checks.
/// </summary>
public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTRAINING3_0_0_Exit => (OperationContext ocx) => CavernWorkFlow.GetCloverAndLeave(ocx, "TRIGGER_INTERCONNECT_CAVERNTRAINING3_0_0_Exit", 1, "Location_CavernBottomLeftCorner", delegate
{
	if (!FactsManager.IsSet(FactsManager.MAINLINE3_FIRSTCLOVER, ocx.ctx_Rationale))
	{
		FactsManager.Set(FactsManager.MAINLINE3_FIRSTCLOVER, "GOT", ocx.ctx_Rationale);
		ActionFactory.ScheduleSafeDelayedTrigger("TRIGGER_ONCE_Mainline3_ReturnFromCavernCall", 8, ocx.ctx_Rationale);
		
	}
	long clovers = ocx.ctx_Rationale.State.Facts.Clovers;
	if (clovers >= 3 && !FactsManager.IsSet(FactsManager.MAINLINE3_LASTCLOVER, ocx.ctx_Rationale))
	{
		FactsManager.Set(FactsManager.MAINLINE3_LASTCLOVER, "GOT", ocx.ctx_Rationale);
		ActionFactory.ScheduleSafeDelayedTrigger("TRIGGER_ONCE_Mainline3_GlennDiscussionAfterClovers", 4, ocx.ctx_Rationale);
	}
});

/// <summary>
/// The main complex passes 3 where the training caverns pass 0. Its lock check is on the VRUN
/// trigger, not on a clover exit.
/// </summary>
public Action<OperationContext> TRIGGER_MANY_Caverns1 => (OperationContext ocx) => CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern1_Name"), UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNTUNNEL1_0_0_VRUN"), 3, delegate
{
	CavernWorkFlow.RunFlow(ocx, "CAVERNMAIN1", new Point(22, 12), "MP_CavernRun", new Point(0, 2));
}, delegate
{
	BatchEditing.ReplaceMapMarker(ocx, "Location_CavernBehindCity", "C_Cavern", '≡');
});

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNMAIN1_0_2_Exit => (OperationContext ocx) => CavernWorkFlow.ExitCleanToLocation(ocx,"Location_CavernBehindCity");

/// <summary>
/// Loot pickups name their own trigger and give an item template (or null) and a number, which
/// GetLoot receives as given.
/// </summary>
public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTUNNEL1_4_1_Action => (OperationContext ocx) => CavernWorkFlow.GetLoot(ocx, "TRIGGER_INTERCONNECT_CAVERNTUNNEL1_4_1_Action", ItemTemplates.JuicePotion, 50);
public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNMAIN1_2_2_Action => (OperationContext ocx) => CavernWorkFlow.GetLoot(ocx, "TRIGGER_INTERCONNECT_CAVERNMAIN1_2_2_Action", null, 250);

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNMEGA1_2_0_Action => (OperationContext ocx) => CavernWorkFlow.GetLoot(ocx, "TRIGGER_INTERCONNECT_CAVERNMEGA1_2_0_Action", null, 100);

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTUNNEL1_0_0_VRUN => delegate(OperationContext ocx)
{
	// While the VRUN trigger is unlocked, the run is started with 3, and the success trigger is
	// named so that it can be fired once the run is completed.
	if (UniqueTriggers.IsUnlocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNTUNNEL1_0_0_VRUN"))
	{
		CavernWorkFlow.RunVRUN(ocx, 3, "TRIGGER_INTERCONNECT_CAVERNTUNNEL1_0_0_VRUN_Success");
		return;
	}
	// After the lock, stepping here only shows the rejection notice and drops the player into
	// CAVERNTUNNEL1 at (2,8).
	Floaters.DisplayNotify(RNDSTR.GET("Caverns_ONCE_InterconnectRejected"), null);
	CavernWorkFlow.RunFlow(ocx, "CAVERNTUNNEL1", new Point(2, 8), "MP_TunnelRun", new Point(0, 0));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTUNNEL1_0_0_VRUN_Success => delegate(OperationContext ocx)
{
	// The lock is set first. From then on, the branch above takes the rejected path and
	// TRIGGER_MANY_Caverns1 reports the vault as locked.
	UniqueTriggers.Lock(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNTUNNEL1_0_0_VRUN");
	CavernWorkFlow.GetCloverAndLeave(ocx, "TRIGGER_INTERCONNECT_CAVERNTUNNEL1_0_0_VRUN_Success", 3, "Location_CavernBehindCity");
	// Queued to run at the next transition rather than right away, together with the addon unlock.
	ActionFactory.AddCodeInTransitionQueue((Action)delegate
	{
		Floaters.HeaderNotify("The StepBack Engine installation has been modified", "Text_Notify");
		GameEngine.UnlockAddon("vrun18");
	}); 
	// Moves the Mainline3 quest to subquest 4, and the header notice repeats that subquest's
	// title.
	FactsManager.CurrentSubQuest = RNDSTR.GET("Mainline3_QUEST_Subquest4");
	FactsManager.CurrentQuestDescription = RNDSTR.GET("Mainline3_QUEST_Subquest4_Desc");
	FactsManager.CurrentQuestHint = RNDSTR.GET("Mainline3_QUEST_Subquest4_Hint");
	Floaters.HeaderNotify("Mainline updated : " + RNDSTR.GET("Mainline3_QUEST_Subquest4"), null);
	ActionFactory.AddCodeInTransitionQueue((Action)delegate
	{
		// Deferred to the transition. It drops every known POI whose marker char (Item2) is '?',
		// and leaves the other markers.
		ocx.ctx_Rationale.State.Facts.KnownPOI.RemoveAll(((string, char, WLoc) it) => it.Item2 == '?');
	});
	// Return-from-VRUN call scheduled with 8, the same delay the first-clover call uses.
	ActionFactory.ScheduleSafeDelayedTrigger("TRIGGER_ONCE_Mainline3_ReturnFromVrunCall", 8, ocx.ctx_Rationale);
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNMAIN1_2_0_Exit => delegate(OperationContext ocx)
{
    // Same destination as TRIGGER_INTERCONNECT_CAVERNTUNNEL1_3_2_Exit: CAVERNLONG1 at (46,8) with
    // (9,0).
    CavernWorkFlow.RunFlow(ocx,"CAVERNLONG1",new Point(46,8),"MP_LongRun",new Point(9,0));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNLONG1_9_0_Exit => delegate(OperationContext ocx)
{
	// Background and quest banner are set before RunFlow, so they are in place as the player lands
	// in CAVERNMAIN1 at (18,5).
	SB.SetBackground("BG_JsPort_CIRCLE_BlackHoleFlare", ConsoleColor.Black, ConsoleColor.DarkGreen, true);
	Floaters.DisplayQuestBanner(RNDSTR.GET("Caverns_ONCE_Cavern1_Name"), "Discovering the vault", false, true);
	CavernWorkFlow.RunFlow(ocx, "CAVERNMAIN1", new Point(18, 5), "MP_CavernRun", new Point(2, 0));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNMAIN1_1_0_Stairs => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNTUNNEL1",new Point(38,9),"MP_TunnelRun",new Point(3,1));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTUNNEL1_3_1_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNMAIN1",new Point(8,1),"MP_CavernRun",new Point(1,0));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTUNNEL1_0_2_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNMAIN1",new Point(5,5),"MP_CavernRun",new Point(0,2));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNMAIN1_0_2_Stairs => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNTUNNEL1",new Point(1,9),"MP_TunnelRun",new Point(0,2));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNMAIN1_2_2_Stairs => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNLONG1",new Point(4,1),"MP_LongRun",new Point(3,0));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNMAIN1_1_1_Stairs => delegate(OperationContext ocx)
{
    // This trigger and CAVERNMAIN1_2_1_Stairs both lead to CAVERNTUNNEL1 at (40,2) with (4,2).
    CavernWorkFlow.RunFlow(ocx,"CAVERNTUNNEL1",new Point(40,2),"MP_TunnelRun",new Point(4,2));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNMAIN1_2_1_Stairs => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNTUNNEL1",new Point(40,2),"MP_TunnelRun",new Point(4,2));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNLONG1_0_0_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNTUNNEL1",new Point(46,9),"MP_TunnelRun",new Point(2,2));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNLONG1_3_0_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNMAIN1",new Point(9,2),"MP_CavernRun",new Point(2,2));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTUNNEL1_2_2_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNLONG1",new Point(1,9),"MP_LongRun",new Point(0,0));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTUNNEL1_3_2_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNLONG1",new Point(46,8),"MP_LongRun",new Point(9,0));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTUNNEL1_1_0_Exit => delegate(OperationContext ocx)
{
    // The two tunnel exits reach CAVERNMEGA1 at opposite ends, (1,3) and (46,7), with (0,0) and
    // (2,2) as last Points.
    CavernWorkFlow.RunFlow(ocx,"CAVERNMEGA1",new Point(1,3),"MP_MegaRun",new Point(0,0));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNTUNNEL1_2_0_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNMEGA1",new Point(46,7),"MP_MegaRun",new Point(2,2));
};

/// <summary>
/// The MEGA1 exits return to CAVERNTUNNEL1 at (46,4) and (1,4) respectively.
/// </summary>
public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNMEGA1_0_0_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNTUNNEL1",new Point(46,4),"MP_TunnelRun",new Point(1,0));
};

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNMEGA1_2_2_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNTUNNEL1",new Point(1,4),"MP_TunnelRun",new Point(2,0));
};

/// <summary>
/// Third user of CAVERNISOLATED, with (0,0), and passes 6. Its lock check is on the CAVERNRACE1
/// exit.
/// </summary>
public Action<OperationContext> TRIGGER_MANY_Cavern7 => (OperationContext ocx) => CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern7_Name"), UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNRACE1_24_1_Exit"), 6, delegate
{
	CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED", new Point(23, 11), "MP_CavernRun", new Point(0, 0));
}, delegate
{
	BatchEditing.ReplaceMapMarker(ocx, "Location_CavernTopMountainLeft", "C_Cavern", '≡');
});

public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_0_0_Exit => (OperationContext ocx) => CavernWorkFlow.ExitCleanToLocation(ocx,"Location_CavernTopMountainLeft");

/// <summary>
/// Returns from the race map to CAVERNISOLATED at (27,4), keeping Cavern7's (0,0).
/// </summary>
public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNRACE1_0_0_Exit => delegate(OperationContext ocx)
{
    CavernWorkFlow.RunFlow(ocx,"CAVERNISOLATED",new Point(27,4),"MP_CavernRun",new Point(0,0));
};




}
