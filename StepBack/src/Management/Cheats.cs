/*
 * Provides debug shortcuts that fast-forward the game's story to a chosen point.
 * FF_Root_to_Embodiment starts a world session from a debug trigger. FF_to_Chapters then replays
 * the mainline's story beats in order until it reaches the requested chapter: it teleports the
 * party, fires once-only triggers, advances time and switches into the firmware world. Most steps
 * are queued on the ActionFactory transition queue from a background task, and the task waits for
 * the queue to drain before queuing the next step, so the steps run one after another. The two
 * GIVE_ methods overwrite the party's weapons and append fixed item lists to SB.Control, and the
 * replay calls them at the crypt stages.
 */
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace StepBack.Management;
internal static class Cheats
{
    /// <summary>
    /// Stop points for FF_to_Chapters, listed in the order the replay reaches them; picking a later
    /// value replays every earlier stage first.
    /// </summary>
    public enum Chapters
    {
        Mainline1_OutsidersDen,
        Mainline2_CarelessCrypt,
        Mainline2_CarelessCrypt_Core,
        Mainline3_OutsidersDen,
        Mainline3_Backhouse
    }

    /// <summary>
    /// Starts a world session: it forces the WORLD context, clears the triggers on the controlled
    /// entity, fires the debug start trigger and schedules the context change. The returned context
    /// wraps SB.Rationale and SB.Control as they stand after these calls, and FF_to_Chapters takes
    /// such a context as its first argument.
    /// </summary>
    public static OperationContext FF_Root_to_Embodiment()
    {
        SB.Rationale.State.Context = WorldEmulator.GameContext.WORLD;
        // Clearing happens before the debug start trigger runs, so that trigger acts on a
        // controlled entity with no triggers left.
        ActionFactory.RemoveTriggers(SB.Control);
        ActionFactory.ExecuteTrigger(new OperationContext(SB.Rationale, SB.Control), "TRIGGER_ROOT_Mainline1_StartDebug");
        ActionFactory.ScheduleContextTransition(SB.Rationale);
        return new OperationContext(SB.Rationale, SB.Control);
    }

    /// <summary>
    /// Replays the story up to targetChapter. The whole sequence is one queued transition action,
    /// so the caller returns at once and the replay continues later. Each chapter check resets
    /// SyncCommit and Skip to false before returning. The checks cover every enum value, so a valid
    /// targetChapter always ends with both flags cleared.
    /// </summary>
    public static void FF_to_Chapters(OperationContext ocx, Chapters targetChapter)
    {
        ActionFactory.AddCodeInTransitionQueue(() =>
        {
            // The queued action only starts this task and returns, so the queue can keep running
            // the steps the task adds while the task blocks in WaitForTransitionQueue.
            Task.Run(() =>
            {
                // This first wait lets anything queued before this action finish before the replay
                // changes any flags.
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    // SyncCommit and Skip stay true for the whole replay and are reset only at the
                    // stop points below. The screen stays white on black until the later
                    // UpdateColor calls.
                    TimeFlow.SyncCommit = true;
                    Globals.Flags.Skip = true;
                    ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                });
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() => TimeFlow.PerformStep());
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    WorldEntity ctrl = SB.Control;
                    // The party lands at lY one less than the named city gap location; for
                    // example, a location with lY 10 gives lY 9.
                    WLoc loc = Locator.Get("Mainline1_TopCityGap");
                    loc.lY--;
                    LocalWorldWorkFlow.TeleportParty(loc);
                });
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    WorldEntity ctrl = SB.Control;
                    // The controlled entity fills both the actor and the third context slot, as in
                    // the other once-only triggers fired here.
                    OperationContext ocx_exitCity = new OperationContext(rat, ctrl, ctrl);
                    ActionFactory.ExecuteTrigger(ocx_exitCity, "TRIGGER_ONCE_Mainline1_ExitCity");
                });
                ActionFactory.WaitForTransitionQueue();
                // A time step separates each once-only trigger from the teleport that follows it.
                ActionFactory.AddCodeInTransitionQueue(() => TimeFlow.PerformStep());
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    WorldEntity ctrl = SB.Control;
                    LocalWorldWorkFlow.TeleportParty(Locator.Get("Location_OutpostBackhouse"));
                });
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    WorldEntity ctrl = SB.Control;
                    OperationContext ocx_backhouse = new OperationContext(rat, ctrl, ctrl);
                    ActionFactory.ExecuteTrigger(ocx_backhouse, "TRIGGER_ONCE_Mainline1_Backhouse");
                });
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() => TimeFlow.PerformStep());
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    WorldEntity ctrl = SB.Control;
                    WLoc dun_loc = Locator.Get("Location_OutsidersDen");
                    LocalWorldWorkFlow.TeleportParty(dun_loc);
                });
                ActionFactory.WaitForTransitionQueue();
                // Music is held before the den's color and music are refreshed. Both calls use the
                // Rationale from the ocx argument, not a fresh SB.Rationale.
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    MusicLogic.HoldOnMusic();
                    ColorLogic.UpdateColor(ocx.ctx_Rationale);
                    MusicLogic.UpdateMusic(ocx.ctx_Rationale);
                });
                ActionFactory.WaitForTransitionQueue();
                // These lines run directly on the task's thread, not through the queue. They
                // unlock the onlinelayer addon, set SV_VALOR to ENABLED and fire the den entry
                // trigger, and the wait that follows lets any transitions the trigger queued run.
                Rationale rat = SB.Rationale;
                WorldEntity ctrl = SB.Control;
                OperationContext ocx_dungeonTrigger = new OperationContext(rat, ctrl, ctrl);
                GameEngine.UnlockAddon("onlinelayer");
                FactsManager.Set(FactsManager.SV_VALOR, "ENABLED", rat);

                ActionFactory.ExecuteTrigger(ocx_dungeonTrigger, "TRIGGER_ONCE_Mainline1_EnterDen");
                ActionFactory.WaitForTransitionQueue();
                // First stop point: the party is in the Outsiders Den with the first chapter's
                // triggers fired.
                if (targetChapter == Chapters.Mainline1_OutsidersDen)
                {
                    ActionFactory.AddCodeInTransitionQueue(() =>
                    {
                        TimeFlow.SyncCommit = false;
                        Globals.Flags.Skip = false;
                    });
                    ActionFactory.WaitForTransitionQueue();
                    return;
                }

                
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    WorldEntity ctrl = SB.Control;
                    WLoc glennSpawn = Locator.Get("Mainline1_GlennRescueLocation");
                    // The party is placed at lY one more than the rescue location. The next step
                    // reads the entity at the unchanged rescue location as the trigger's target.
                    glennSpawn.lY++;
                    LocalWorldWorkFlow.TeleportParty(glennSpawn);
                });
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    WorldEntity ctrl = SB.Control;
                    WLoc glennSpawn = Locator.Get("Mainline1_GlennRescueLocation");
                    // The entity found on the rescue location becomes the third context argument
                    // of the rescue trigger.
                    WorldEntity glenn = rat.State.GetEntity(glennSpawn);
                    OperationContext ocx_glennRescued = new OperationContext(rat, ctrl, glenn);
                    ActionFactory.ExecuteTrigger(ocx_glennRescued, "TRIGGER_ONCE_Mainline1_GlennRescued");
                });
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    WorldEntity ctrl = SB.Control;
                    WLoc dun_loc = Locator.Get("Location_OutsidersDen");
                    LocalWorldWorkFlow.TeleportParty(dun_loc);
                });
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    WorldEntity ctrl = SB.Control;
                    OperationContext ocx_dungeonTrigger = new OperationContext(rat, ctrl, ctrl);
                    // On returning to the den, the MANY variant of the den entry trigger fires,
                    // not the ONCE variant used earlier.
                    ActionFactory.ExecuteTrigger(ocx_dungeonTrigger, "TRIGGER_MANY_Mainline1_EnterDen");
                });

                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    // An AirTerrain2 entity is pushed at the location of the entity found at
                    // Mainline2_GlennRockComment, and the party is then teleported onto that same
                    // location.
                    WorldEntity glenn = rat.State.GetEntity(Locator.Get("Mainline2_GlennRockComment"));
                    rat.State.PushEntity(new(Game.Terrain.TerrainTemplates.AirTerrain2), glenn.Location);
                    WorldEntity ctrl = SB.Control;
                    LocalWorldWorkFlow.TeleportParty(glenn.Location);
                });

                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    // Called without addGlenn, so party slots are not touched here. Only Simon's
                    // and Glenn's weapons, where those members exist, and the item list are set.
                    GIVE_Careless_Dungeon_Gear_Start(rat);
                });

                ActionFactory.WaitForTransitionQueue();
                // Second stop point: the party holds the starting crypt gear.
                if (targetChapter == Chapters.Mainline2_CarelessCrypt)
                {
                    ActionFactory.AddCodeInTransitionQueue(() =>
                    {
                        TimeFlow.SyncCommit = false;
                        Globals.Flags.Skip = false;
                    });
                    ActionFactory.WaitForTransitionQueue();
                    return;
                }

                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    // Reads the current context from OperationContext.Get rather than from the ocx
                    // argument.
                    OperationContext ocx = OperationContext.Get();
                    ocx.ctx_Rationale.State.Context = WorldEmulator.GameContext.WORLD;
                    // The world state is cloned into Globals.Ctx.StateHold before the firmware
                    // world is built. Its WorldKey is then copied onto the new state, so the
                    // firmware state carries the previous world's key. The DUNGEON facts are
                    // deleted before the time step and the context transition.
                    Globals.Ctx.StateHold = (WorldState)ocx.ctx_Rationale.State.Clone();
                    GameEngine.InitializeFirmwareWorld(ocx.ctx_Rationale, ProviderFirmwareContext.CARELESS);
                    SB.Rationale.State.WorldKey = Globals.Ctx.StateHold.WorldKey;
                    FactsManager.DeleteNamespace(FactsManager.DUNGEON, ocx.ctx_Rationale);
                    TimeFlow.PerformStep();
                    ActionFactory.ScheduleContextTransition(SB.Rationale);
                });

                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    ColorLogic.UpdateColor(ocx.ctx_Rationale);
                    MusicLogic.HoldOnMusic();
                    MusicLogic.UpdateMusic(ocx.ctx_Rationale);
                });
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    WorldEntity ctrl = SB.Control;
                    WLoc firmCS = Locator.Get("Firmware_Careless_ScheduleSecondCall");
                    // Places the party at lY two less than the schedule location, so lY 12 becomes
                    // 10. It then gives the end-of-crypt gear, which adds Glenn to the party if he
                    // is absent.
                    firmCS.lY -= 2;
                    LocalWorldWorkFlow.TeleportParty(firmCS);
                    GIVE_Careless_Dungeon_Gear_End(rat);
                    MusicLogic.UpdateMusic(rat);
                });

                ActionFactory.WaitForTransitionQueue();
                // Third stop point: the party is in the crypt core with the full crypt gear.
                if (targetChapter == Chapters.Mainline2_CarelessCrypt_Core)
                {
                    ActionFactory.AddCodeInTransitionQueue(() =>
                    {
                        TimeFlow.SyncCommit = false;
                        Globals.Flags.Skip = false;
                    });
                    ActionFactory.WaitForTransitionQueue();
                    return;
                }

                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    WorldEntity ctrl = SB.Control;
                    // Resets the cavern workflow and leaves the cavern before the clearing trigger
                    // fires. The header is redrawn from the ocx argument's Rationale.
                    CavernWorkFlow.ResetWorkFlow();
                    CavernWorkFlow.IsInCavern = false;
                    AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);
                    OperationContext ocx_alteredTeleport = new OperationContext(rat, ctrl);
                    ActionFactory.ExecuteTrigger(ocx_alteredTeleport, "TRIGGER_ONCE_Mainline2_CarelessFirmwareCleared");
                });
                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    // Follows the time step and context transition with a color refresh, a cleared
                    // header, and stopped and restarted music, all read from a fresh SB.Rationale.
                    TimeFlow.PerformStep();
                    ActionFactory.ScheduleContextTransition(SB.Rationale);
                    Rationale rat = SB.Rationale;
                    ColorLogic.UpdateColor(rat);
                    AlwaysOnTop.UpdateHeader(null);
                    MusicLogic.HoldOnMusic();
                    MusicLogic.StopMusic();
                    MusicLogic.UpdateMusic(rat);
                    WorldEntity ctrl = SB.Control;
                    // The hold item is the first item whose Description is TRIGGER_HOLD; First
                    // throws InvalidOperationException if there is none. The item is removed from
                    // the items before the trigger named by its Name runs.
                    ItemEntity holdItem = ctrl.GetItems().First(it => it.Description == "TRIGGER_HOLD");
                    OperationContext ocx_TriggerExec = new(rat, ctrl);
                    ctrl.GetItems().Remove(holdItem);
                    ActionFactory.ExecuteTrigger(ocx_TriggerExec, holdItem.Name);
                });
                ActionFactory.WaitForTransitionQueue();
                // Fourth stop point: the party is back in the Outsiders Den after the crypt is
                // cleared.
                if (targetChapter == Chapters.Mainline3_OutsidersDen)
                {
                    ActionFactory.AddCodeInTransitionQueue(() =>
                    {
                        TimeFlow.SyncCommit = false;
                        Globals.Flags.Skip = false;
                    });
                    ActionFactory.WaitForTransitionQueue();
                    return;
                }

                ActionFactory.WaitForTransitionQueue();
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rationale rat = SB.Rationale;
                    
                    // Unlocks the backhouse door, sets Clovers to 6 and teleports the party to the
                    // location TryMoveDown gives for the backhouse.
                    BatchEditing.UnlockDoor(new(rat), "Location_OutpostBackhouse", true);
                    rat.State.Facts.Clovers = 6;
                    WLoc dun_loc = WorldLocationHelper.TryMoveDown(Locator.Get("Location_OutpostBackhouse")).Value;
                    LocalWorldWorkFlow.TeleportParty(dun_loc);
                    
                    // Same refresh sequence as the previous step: time step, context transition,
                    // then color, header and music from a freshly read SB.Rationale.
                    TimeFlow.PerformStep();
                    ActionFactory.ScheduleContextTransition(SB.Rationale);
                    Rationale rat2 = SB.Rationale;
                    ColorLogic.UpdateColor(rat2);
                    AlwaysOnTop.UpdateHeader(null);
                    MusicLogic.HoldOnMusic();
                    MusicLogic.StopMusic();
                    MusicLogic.UpdateMusic(rat2);
                });
                ActionFactory.WaitForTransitionQueue();
                // Last stop point; every enum value has a matching check above.
                if (targetChapter == Chapters.Mainline3_Backhouse)
                {
                    ActionFactory.AddCodeInTransitionQueue(() =>
                    {
                        TimeFlow.SyncCommit = false;
                        Globals.Flags.Skip = false;
                    });
                    ActionFactory.WaitForTransitionQueue();
                    return;
                }
            });
        });
    }

    /// <summary>
    /// Equips Simon and Glenn with a Sword and appends twelve items to SB.Control: six Branch,
    /// three Vial, two PotionJug and one BranchStick. Nothing is cleared first, so calling it twice
    /// leaves twenty-four of these items.
    /// </summary>
    internal static void GIVE_Careless_Dungeon_Gear_Start(Rationale rat, bool addGlenn = false) 
    {
        // When addGlenn is true and no Glenn is present, Glenn is written into party slot 1,
        // replacing whatever was there.
        if (addGlenn && !rat.GameCtx.FriendlyParty.Any(it => it != null && it.GetName() == "Glenn"))
        {
            rat.GameCtx.FriendlyParty[1] = new(Game.Characters.CharacterTemplates.Glenn);
        }

        // Null slots are skipped, and members with other names keep their current gear.
        var party = rat.GameCtx.FriendlyParty.Where(it => it != null);

        foreach (var item in party)
        {
            if (item.GetName() == "Simon")
            {
                // Power is raised by one from the value on the assigned Sword, not set to a fixed
                // number as in the end variant.
                item.CharacterIdentity.Value = 40;
                item.CharacterIdentity.Carry = Game.Items.ItemTemplates.Sword;
                item.CharacterIdentity.Carry.Element = Models.Element.Neutral;
                item.CharacterIdentity.Carry.Power += 1;

                var itemH = item.GetCarry();
                // GetCarry can return null; Value is set only when an item comes back.
                if (itemH != null) { itemH.Value = 69; }                
            }
            
            if (item.GetName() == "Glenn")
            {
                item.CharacterIdentity.Value = 40;
                item.CharacterIdentity.Carry = Game.Items.ItemTemplates.Sword;
                // Glenn differs from Simon only in the Wishful element on his Sword.
                item.CharacterIdentity.Carry.Element = Models.Element.Wishful;
                item.CharacterIdentity.Carry.Power += 1;

                var itemH = item.GetCarry();
                if (itemH != null) { itemH.Value = 69; }                 
            }
        }        

        WorldEntity step = SB.Control;
        step.GetItems().Add(Game.Items.ItemTemplates.Branch);
        step.GetItems().Add(Game.Items.ItemTemplates.Branch);
        step.GetItems().Add(Game.Items.ItemTemplates.PotionJug);
        step.GetItems().Add(Game.Items.ItemTemplates.Vial);
        step.GetItems().Add(Game.Items.ItemTemplates.Branch);
        step.GetItems().Add(Game.Items.ItemTemplates.BranchStick);
        step.GetItems().Add(Game.Items.ItemTemplates.Branch);
        step.GetItems().Add(Game.Items.ItemTemplates.Vial);
        step.GetItems().Add(Game.Items.ItemTemplates.Vial);
        step.GetItems().Add(Game.Items.ItemTemplates.PotionJug);
        step.GetItems().Add(Game.Items.ItemTemplates.Branch);
        step.GetItems().Add(Game.Items.ItemTemplates.Branch);

    }

    /// <summary>
    /// Gives the gear for the crypt's end. addGlenn defaults to true, so Glenn joins in slot 1 if
    /// absent. Carry powers are set to fixed values: 6 for Simon's Sword and 9 for Glenn's
    /// SwordBroad. Twenty-one items are appended: eight Vial, six Branch, two PotionJug, and one
    /// each of Pickaxe, BranchStick, Sword, Gem_Rescue and Shard.
    /// </summary>
    internal static void GIVE_Careless_Dungeon_Gear_End(Rationale rat, bool addGlenn = true)
    {
        if (addGlenn && !rat.GameCtx.FriendlyParty.Any(it => it != null && it.GetName() == "Glenn"))
        {
            rat.GameCtx.FriendlyParty[1] = new(Game.Characters.CharacterTemplates.Glenn);
        }

        var party = rat.GameCtx.FriendlyParty.Where(it => it != null);

        foreach (var item in party)
        {
            if (item.GetName() == "Simon")
            {
                item.CharacterIdentity.Value = 40;
                item.CharacterIdentity.Carry = Game.Items.ItemTemplates.Sword;
                item.CharacterIdentity.Carry.Element = Models.Element.Neutral;
                // Assigned outright, so repeated calls leave Power at 6 instead of adding to it.
                item.CharacterIdentity.Carry.Power = 6;

                var itemH = item.GetCarry();
                if (itemH != null) { itemH.Value = 69; }
            }

            if (item.GetName() == "Glenn")
            {
                item.CharacterIdentity.Value = 40;
                item.CharacterIdentity.Carry = Game.Items.ItemTemplates.SwordBroad;
                item.CharacterIdentity.Carry.Element = Models.Element.Wishful;
                item.CharacterIdentity.Carry.Power = 9;

                var itemH = item.GetCarry();
                if (itemH != null) { itemH.Value = 69; }
            }
        }

        // Items go to the controlled entity from SB, not to a party member of rat.
        WorldEntity step = SB.Control;



        step.GetItems().Add(Game.Items.ItemTemplates.Pickaxe);
        step.GetItems().Add(Game.Items.ItemTemplates.Vial);
        step.GetItems().Add(Game.Items.ItemTemplates.Branch);
        step.GetItems().Add(Game.Items.ItemTemplates.Branch);
        step.GetItems().Add(Game.Items.ItemTemplates.Vial);
        step.GetItems().Add(Game.Items.ItemTemplates.Vial);
        step.GetItems().Add(Game.Items.ItemTemplates.PotionJug);
        step.GetItems().Add(Game.Items.ItemTemplates.Vial);


        step.GetItems().Add(Game.Items.ItemTemplates.Branch);
        step.GetItems().Add(Game.Items.ItemTemplates.BranchStick);
        step.GetItems().Add(Game.Items.ItemTemplates.Branch);
        step.GetItems().Add(Game.Items.ItemTemplates.Vial);
        step.GetItems().Add(Game.Items.ItemTemplates.Vial);
        step.GetItems().Add(Game.Items.ItemTemplates.PotionJug);
        step.GetItems().Add(Game.Items.ItemTemplates.Vial);

        step.GetItems().Add(Game.Items.ItemTemplates.Sword);
        step.GetItems().Add(Game.Items.ItemTemplates.Vial);

        step.GetItems().Add(Game.Items.ItemTemplates.Branch);
        step.GetItems().Add(Game.Items.ItemTemplates.Branch);
        step.GetItems().Add(Game.Items.ItemTemplates.Gem_Rescue);
        // The Shard passes through SetEntityElement with Element.Talkative before it is added.
        step.GetItems().Add(Game.ElementLogic.SetEntityElement(Game.Items.ItemTemplates.Shard, Element.Talkative));
    }
}
