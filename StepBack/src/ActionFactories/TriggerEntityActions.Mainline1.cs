/*
 * Scripted story triggers for the first mainline chapter, each exposed as an
 * Action<OperationContext>. A fresh delegate is built on every property read. Each trigger edits
 * world state through ocx.ctx_Rationale.State: it adds points of interest, pushes entities at
 * named Game.Locator spots, attaches trigger names and sets quest text in FactsManager.
 * Presentation work (floater lines, music, glyph corruption, transitions) mostly goes into
 * ActionFactory's transition queue as closures, so it runs after the immediate state edits. In
 * ExitCity, EnterDen and Backhouse (the ONCE version), Globals.Flags.Skip drops most of that
 * presentation while the state changes still happen.
 */
using System;
using System.IO;
using System.Linq;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories
{
    public partial class TriggerEntityActions
    {
        /// <summary>
        /// Runs as the player leaves the city. It seals the wall behind them, plants the signpost
        /// that tells the story, posts guards inside, and sets the first subquest so the quest
        /// header has content.
        /// </summary>
        public Action<OperationContext> TRIGGER_ONCE_Mainline1_ExitCity => new Action<OperationContext>(ocx => 
        {
            // Raised before the entities below are pushed.
            Globals.Flags.ProcessGlobalEntities = true;
            // Registers the backhouse as a known point of interest with a '○' marker. EnterDen and
            // Backhouse later find this entry by the same localized name and remove it.
            ocx.ctx_Rationale.State.Facts.KnownPOI.Add(new(Assets.RNDSTR.GET("C_Backhouse"), '○', Game.Locator.Get("Location_OutpostBackhouse")));
            // The signpost's text and music are stored as brain values on the entity rather than
            // shown now. The text joins three localized parts, each followed by a "\n>" prompt
            // line.
            var story = new WorldEntity(Game.Characters.CharacterTemplates.Signpost);
            ocx.ctx_Rationale.State.PushEntity(story, Game.Locator.Get("Mainline1_Artifact"));
            ActionFactory.SetBrainValue(story, "TEXT", 
            $"{Assets.RNDSTR.GET("Mainline1_ONCE_CitySignpostText_Part1")} \n> \n\n{Assets.RNDSTR.GET("Mainline1_ONCE_CitySignpostText_Part2")} \n> \n\n{Assets.RNDSTR.GET("Mainline1_ONCE_CitySignpostText_Part3")} \n>");
            ActionFactory.SetBrainValue(story, "MUSIC", "EventMystery");
            // The visible wall segment at Mainline1_TopCityGap is only pushed later, inside the
            // queued closure, so the player sees the gap close during the sequence.
            Game.BatchEditing.CloseCityWallGap(ocx);
            ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.CityGuard), Game.Locator.Get("Mainline1_InnerCityGuard1"));
            ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.CityGuard), Game.Locator.Get("Mainline1_InnerCityGuard2"));
            ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.CityGuard), Game.Locator.Get("Mainline1_InnerCityGuard3"));
            // Queued so the broadcast, pause and wall placement play as a timed sequence. The
            // world is force-redrawn both before and after the wall is pushed.
            if (!Globals.Flags.Skip) ActionFactory.AddCodeInTransitionQueue(() =>
            {
                WorldSceneController.WorldForceUpdate(ocx.ctx_Rationale, null, true);
                Rendering.ColorLogic.UpdateColor(ocx.ctx_Rationale);
                MetaLogger.Log(MetaLogger.MetaLogLevel.INFO, ("[BROADCAST] Emergency repair in progress, stay away from structures."));
                // Thread.Sleep blocks the calling thread for 666 ms, and later for 420 ms, to pace
                // the sequence. Skip mode leaves out the whole block, sleeps included.
                System.Threading.Thread.Sleep(666);
                ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Terrain.TerrainTemplates.BorderHorizontalWall), Game.Locator.Get("Mainline1_TopCityGap"));
                Rendering.Sound.SfxLogic.FireSfx("LoudBang");
                Rendering.Sound.MusicLogic.StopMusic();
                Rendering.ColorLogic.UpdateColor(ocx.ctx_Rationale);
                WorldSceneController.WorldForceUpdate(ocx.ctx_Rationale, null, true);
                System.Threading.Thread.Sleep(420);
            });
            // The sector under the controlled entity is looked up by its current location, so this
            // clears the paradox flag only on the sector the player stands in when the trigger
            // fires.
            var controlled = ocx.ctx_Rationale.GameCtx.GetControlEntity();
            var sector = ocx.ctx_Rationale.State.GetSector(controlled.Location);
            sector.IsParadox = false;
            ocx.ctx_Rationale.State.Facts.CanUseMenu = true;
            if (!Globals.Flags.Skip) Rendering.Floaters.DisplayLines("Mainline1_ONCE_ExitCity");
            // Queued after the exit lines. Music hold is released and music and colour are
            // recomputed from the rationale before the quest banner shows.
            if (!Globals.Flags.Skip) ActionFactory.AddCodeInTransitionQueue(() =>
            {
                Rendering.Sound.MusicLogic.HoldOnMusic(false);
                Rendering.ColorLogic.UpdateColor(ocx.ctx_Rationale);
                Rendering.Sound.MusicLogic.UpdateMusic(ocx.ctx_Rationale);
                Rendering.Floaters.DisplayQuestBanner(Assets.RNDSTR.GET("Mainline1_QUEST_Mainline"));
            });
            Rendering.AlwaysOnTop.FlipFlopAllowed = true;
            // The same localized key feeds both the banner text above and the main quest name, so
            // the two stay in step.
            FactsManager.CurrentMainQuest = Assets.RNDSTR.GET("Mainline1_QUEST_Mainline");
            FactsManager.CurrentSubQuest = Assets.RNDSTR.GET("Mainline1_QUEST_Subquest1");
            FactsManager.CurrentQuestDescription = Assets.RNDSTR.GET("Mainline1_QUEST_Subquest1_Desc");
            FactsManager.CurrentQuestHint = Assets.RNDSTR.GET("Mainline1_QUEST_Subquest1_Hint");
        });

        /// <summary>
        /// Entered once when the player reaches the Outsiders' Den. It rewires the city for the
        /// next phase and then plays a glitch and fake-crash cutscene that ends in the main menu.
        /// In skip mode it instead queues a trigger cleanup and returns straight to play.
        /// </summary>
        public Action<OperationContext> TRIGGER_ONCE_Mainline1_EnterDen => new Action<OperationContext>(ocx =>
        {
            // Finds the backhouse entry by its localized name, so the match depends on RNDSTR.GET
            // returning the same text used when the entry was added.
            ocx.ctx_Rationale.State.Facts.KnownPOI.Remove(ocx.ctx_Rationale.State.Facts.KnownPOI.FirstOrDefault(it => it.Name == Assets.RNDSTR.GET("C_Backhouse")));
            ocx.ctx_Rationale.State.Facts.KnownPOI.Add(new(Assets.RNDSTR.GET("C_Forgemaster"), '≈', Game.Locator.Get("Location_Forgemaster")));
            
            // Any later entry into the den uses the MANY trigger rather than replaying this ONCE
            // one.
            Game.BatchEditing.SetDoorTrigger(ocx, "Location_OutsidersDen", "TRIGGER_MANY_Mainline1_EnterDen");
            Game.BatchEditing.OpenCityDoor(ocx);
            Game.BatchEditing.SpawnGlennInDistress(ocx);
            Game.BatchEditing.SpawnDungeons(ocx);
            Game.BatchEditing.LockAllSurfaceOutposts(ocx);

            // Outsiders Den: Door, Triggers
            var outsDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.Door), Game.Locator.Get("Location_Forgemaster"));
            // Each door's WorldHold is set to Air, giving it an empty tile as the entity it stands
            // on. The Forgemaster door is a plain Door with a ONCE trigger. The other seven are
            // LockedDoor entities, each with a MANY house trigger named after its location.
            outsDoor.WorldHold = new WorldEntity(Game.Terrain.TerrainTemplates.Air);
            ActionFactory.AddTrigger(outsDoor, "TRIGGER_ONCE_Mainline1_Forgemaster");
            var savageDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.LockedDoor), Game.Locator.Get("Location_Simon"));
            savageDoor.WorldHold = new WorldEntity(Game.Terrain.TerrainTemplates.Air);
            ActionFactory.AddTrigger(savageDoor, "TRIGGER_MANY_House_Simon");
            var jewellerDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.LockedDoor), Game.Locator.Get("Location_Jeweller"));
            jewellerDoor.WorldHold = new WorldEntity(Game.Terrain.TerrainTemplates.Air);
            ActionFactory.AddTrigger(jewellerDoor, "TRIGGER_MANY_House_Jeweller");
            var chiefDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.LockedDoor), Game.Locator.Get("Location_Commander"));
            chiefDoor.WorldHold = new WorldEntity(Game.Terrain.TerrainTemplates.Air);
            ActionFactory.AddTrigger(chiefDoor, "TRIGGER_MANY_House_Commander");
            var beastDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.LockedDoor), Game.Locator.Get("Location_Beastman"));
            beastDoor.WorldHold = new WorldEntity(Game.Terrain.TerrainTemplates.Air);
            ActionFactory.AddTrigger(beastDoor, "TRIGGER_MANY_House_Beastman");
            var friendDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.LockedDoor), Game.Locator.Get("Location_FriendTree"));
            friendDoor.WorldHold = new WorldEntity(Game.Terrain.TerrainTemplates.Air);
            ActionFactory.AddTrigger(friendDoor, "TRIGGER_MANY_House_FriendTree");
            var grandDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.LockedDoor), Game.Locator.Get("Location_Grand"));
            grandDoor.WorldHold = new WorldEntity(Game.Terrain.TerrainTemplates.Air);
            ActionFactory.AddTrigger(grandDoor, "TRIGGER_MANY_House_Grand");
            var dragonDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.LockedDoor), Game.Locator.Get("Location_NewDen"));
            dragonDoor.WorldHold = new WorldEntity(Game.Terrain.TerrainTemplates.Air);
            ActionFactory.AddTrigger(dragonDoor, "TRIGGER_MANY_House_NewDen");
            var townDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(Game.Characters.CharacterTemplates.LockedDoor), Game.Locator.Get("Location_TownHall"));
            townDoor.WorldHold = new WorldEntity(Game.Terrain.TerrainTemplates.Air);
            ActionFactory.AddTrigger(townDoor, "TRIGGER_MANY_House_TownHall");
            // Gets the existing entity at the front of the den rather than pushing a new one. The
            // GotoForgemaster trigger goes onto it.
            var control = ocx.ctx_Rationale.State.GetEntity(Game.Locator.Get("Mainline1_FrontOfOutsidersDen"));
            ActionFactory.AddTrigger(control, "TRIGGER_ONCE_Mainline1_GotoForgemaster");
            // The online layer fact is set to null, and the time chain is cleared, before the
            // cutscene starts.
            FactsManager.Set(FactsManager.GENERAL_ONLINELAYER, null, ocx.ctx_Rationale);
            TimeFlow.ClearTimeChain();
            // Order matters: release any hold, stop, start CityLimits, then hold. Hold is set last
            // so the new track keeps playing until a later step releases it.
            Rendering.Sound.MusicLogic.HoldOnMusic(false);
            Rendering.Sound.MusicLogic.StopMusic();
            Rendering.Sound.MusicLogic.PlayMusic("CityLimits");
            Rendering.Sound.MusicLogic.HoldOnMusic(true);
            // The CorruptGlyphCache calls are queued between dialogue blocks with rising arguments
            // (69, 169, 269, 666, 420). Each is followed by a forced redraw so the corruption
            // shows before the next lines.
            if (!Globals.Flags.Skip) ActionFactory.AddCodeInTransitionQueue(() => 
            { 
                Rendering.GlyphMachine.CorruptGlyphCache(69);
                WorldSceneController.WorldForceUpdate();
            });
            if (!Globals.Flags.Skip) Rendering.Floaters.DisplayLines(
                "Mainline1_EnterDen_Line1", "WAIT",
                "Mainline1_EnterDen_Line2",
                "Mainline1_EnterDen_Line3");
            if (!Globals.Flags.Skip) ActionFactory.AddCodeInTransitionQueue(() =>
            {
                Rendering.GlyphMachine.CorruptGlyphCache(169);
                WorldSceneController.WorldForceUpdate();
            });
            if (!Globals.Flags.Skip) Rendering.Floaters.DisplayLines(
                "Mainline1_EnterDen_Line4", "WAIT",
                "Mainline1_EnterDen_Line5", "Mainline1_EnterDen_Line6");
            // Clears LastTriggers before adding the Mainline2 root trigger to SB.Control.
            // PerformStep then runs one time step with that trigger in place.
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                var ctx = SB.Rationale;
                ctx.GameCtx.LastTriggers.Clear();
                var control = SB.Control;
                ActionFactory.AddTrigger(control, "TRIGGER_ROOT_Mainline2_Start");
                TimeFlow.PerformStep();

            });
            if (!Globals.Flags.Skip) ActionFactory.AddCodeInTransitionQueue(() =>
            {
                Rendering.GlyphMachine.CorruptGlyphCache(269);
                WorldSceneController.WorldForceUpdate();
            });
            // Adds the Mainline2 root trigger a second time, now to the entity returned by
            // GetControlEntity at the moment this closure runs.
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                var ctx = SB.Rationale;
                var control = ctx.GameCtx.GetControlEntity();
                ActionFactory.AddTrigger(control, "TRIGGER_ROOT_Mainline2_Start");
            });
            // The save-state transition is requested after the Mainline2 trigger steps are queued.
            // In skip mode it is still requested.
            ActionFactory.RequestTransition(new() { Raster = Game.GameEngine.Transition_SubRaster, Name = "TR_SaveState" });
            if (!Globals.Flags.Skip) ActionFactory.AddCodeInTransitionQueue(() =>
            {
                Rendering.GlyphMachine.CorruptGlyphCache(666);
                WorldSceneController.WorldForceUpdate();
            });
            if (!Globals.Flags.Skip) Rendering.Floaters.DisplayLines(
                "Mainline1_EnterDen_Line7",
                "Mainline1_EnterDen_Line8");
            if (!Globals.Flags.Skip) ActionFactory.AddCodeInTransitionQueue(() =>
            {
                Rendering.GlyphMachine.CorruptGlyphCache(420);
                WorldSceneController.WorldForceUpdate();
            });
            // Runs in both modes. It drops the transition screenshot, refreshes the header and
            // stops music before the crash sequence or the skip cleanup.
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                ActionFactory.TransitionScreenshot = null;
                Rendering.AlwaysOnTop.UpdateHeader();
                Rendering.Sound.MusicLogic.StopMusic();
            });
            // Skip mode does the same screenshot reset at once. It also sets black and white
            // whole-screen colours and lets music go free, since no later presentation step will
            // do so.
            if (Globals.Flags.Skip) 
            {
                ActionFactory.TransitionScreenshot = null;
                Rendering.ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                Rendering.Sound.MusicLogic.HoldOnMusic(false);
            }
            // The fake error is an Exception whose message joins three localized lines with blank
            // lines between them. It is passed as the transition payload, not thrown.
            if (!Globals.Flags.Skip) ActionFactory.RequestTransition(
                new() 
                { 
                    Raster = Game.GameEngine.Transition_SubRaster, 
                    Name = "TR_FakeErrorMessageReboot", 
                    ctx_payload = new Exception($"{Assets.RNDSTR.GET("Mainline1_EnterDen_Line9")}\n\n{Assets.RNDSTR.GET("Mainline1_EnterDen_Line10")}\n\n{Assets.RNDSTR.GET("Mainline1_EnterDen_Line11")}")
                });
            if (!Globals.Flags.Skip) ActionFactory.AddCodeInTransitionQueue(() =>
            {
                ActionFactory.CurrentForeground = null;
                Rendering.AlwaysOnTop.UpdateHeader();
            });
            // The payload is a tuple of the cboot.png path under Globals.linearDir and the name
            // "CrashBoot".
            if (!Globals.Flags.Skip) ActionFactory.RequestTransition(
                new() 
                { 
                    Raster = Game.GameEngine.Transition_SubRaster, 
                    Name = "TR_WaveEffect", 
                    ctx_payload = (Path.Combine(Globals.linearDir, "cboot.png"), "CrashBoot") 
                });
            if (!Globals.Flags.Skip) ActionFactory.RequestTransition(new() { Raster = Game.GameEngine.Transition_SubRaster, Name = "TR_RebootCutscene" });
            if (!Globals.Flags.Skip) ActionFactory.RequestTransition(new() { Raster = Game.GameEngine.Transition_SubRaster, Name = "TR_PlayAnimation", ctx_payload = Path.Combine(Globals.animDir, "INTRO.txt") });
            // The non-skip path ends by switching the state context to MAINMENU and scheduling
            // that context transition. In skip mode the else branch queues the cleanup below
            // instead.
            if (!Globals.Flags.Skip) ActionFactory.AddCodeInTransitionQueue(() =>
            {
                var ctx = SB.Rationale;
                ctx.State.Context = WorldEmulator.GameContext.MAINMENU;
                ActionFactory.ScheduleContextTransition(ctx, true);
            });
            else ActionFactory.AddCodeInTransitionQueue(() =>
            {
                // Clears every trigger on the controlled entity and on the tile it stands on. It
                // then gives that tile the MANY den trigger, so stepping there again does not
                // repeat this ONCE trigger.
                var ctx = SB.Rationale;
                var control = ctx.GameCtx.GetControlEntity();
                ActionFactory.RemoveTriggers(control);
                var floor = control.WorldHold;
                ActionFactory.RemoveTriggers(floor);
                ActionFactory.AddTrigger(floor, "TRIGGER_MANY_Mainline1_EnterDen");
                // The entity in front of the den loses all its triggers, including the
                // GotoForgemaster trigger added earlier in this method.
                var backhouse = ctx.State.GetEntity(Game.Locator.Get("Mainline1_FrontOfOutsidersDen"));
                ActionFactory.RemoveTriggers(backhouse);
                Rendering.Sound.MusicLogic.UpdateMusic(ctx);
                // Colouring is unfrozen before the forced redraw so the redraw recolours the
                // screen.
                Rendering.ColorGrid.FreezeColoring = false;
                WorldSceneController.WorldForceUpdate(ctx);
            });
        });

        /// <summary>
        /// Runs when the artifact is picked up. It replaces the tile under ocx.Input with Path
        /// terrain, plays the pickup dialogue with a voice line, then unlocks the back ability.
        /// </summary>
        public Action<OperationContext> TRIGGER_ONCE_Mainline1_PickupArtifact => new(ocx => 
        {
            ocx.Input.WorldHold = new WorldEntity(Game.Terrain.TerrainTemplates.Path);
            Rendering.Sound.SfxLogic.FireSfx("Pickup_Artifact");
            Rendering.Floaters.DisplayNotify(Assets.RNDSTR.GET("Mainline1_ONCE_PickupArtifact"));
            Rendering.Floaters.DisplayLines("Mainline1_PickupArtifact_Line1");
            {
                // line2 is resolved once and shared by the voice and the floater. The voice text
                // is prefixed with seven spaces.
                var line2 = Assets.RNDSTR.GET("Mainline1_PickupArtifact_Line2");
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    Rendering.Voice.VoiceLogic.FireVoice($"       {line2}", Rendering.Voice.VoiceTemplates.Overhear);
                });
                // line2 here is already resolved text, not a key, and is passed after the
                // "LITERALLY" token. The voice started just before is stopped by the next queued
                // closure.
                Rendering.Floaters.DisplayLines("LITERALLY", line2);
                ActionFactory.AddCodeInTransitionQueue(() => Rendering.Voice.VoiceLogic.StopVoice());
            }
            Rendering.Floaters.DisplayLines("Mainline1_PickupArtifact_Line3");
            // The time chain is cleared before and after the single PerformStep that follows
            // CanUseBack being set to true.
            ActionFactory.AddCodeInTransitionQueue(() => 
            {
                TimeFlow.ClearTimeChain();
                var ctx = SB.Rationale;
                ctx.State.Facts.CanUseBack = true;
                WorldEmulator.TimeFlow.PerformStep();
                WorldEmulator.TimeFlow.ClearTimeChain();
            });
        });

        /// <summary>
        /// First visit to the backhouse. It swaps the backhouse point of interest for the
        /// Outsiders' Den, gives the branch stick, and runs dialogue, weapon-get and world-map
        /// microprograms in sequence. It then moves the quest to subquest 2.
        /// </summary>
        public Action<OperationContext> TRIGGER_ONCE_Mainline1_Backhouse => new(ocx =>
        {
            // The same template reference is both added to the inventory and passed to
            // MP_WeaponGet, so both refer to one item.
            var branchStick = Game.Items.ItemTemplates.BranchStick;
            ocx.ctx_Rationale.State.Facts.KnownPOI.Remove(ocx.ctx_Rationale.State.Facts.KnownPOI.FirstOrDefault(it => it.Name == Assets.RNDSTR.GET("C_Backhouse")));
            ocx.ctx_Rationale.State.Facts.KnownPOI.Add(new(Assets.RNDSTR.GET("C_OutsidersDen"), '☼', Game.Locator.Get("Location_OutsidersDen")));
            // The item goes into the list returned by ocx.Input.GetItems(). It is added in skip
            // mode as well.
            var inventory = ocx.Input.GetItems();
            inventory.Add(branchStick);
            // Later visits use the MANY trigger defined below.
            Game.BatchEditing.SetDoorTrigger(ocx, "Location_OutpostBackhouse", "TRIGGER_MANY_Mainline1_Backhouse");
            if (!Globals.Flags.Skip) Rendering.Sound.MusicLogic.HoldOnMusic(true);
            if (!Globals.Flags.Skip) Rendering.Floaters.DisplayLines("Mainline1_Backhouse_Line1", "Mainline1_Backhouse_Line2", "Mainline1_Backhouse_Line3");
            if (!Globals.Flags.Skip) SB.RunMicroprogram("MP_Dialogue", null, null, null, ocx, dialogue: Assets.DialogueTree.Stan_BackhouseEncounter);
            // GlitchTilt is set inside a queued closure, so it takes effect in order after the
            // dialogue microprogram's queued work.
            if (!Globals.Flags.Skip) ActionFactory.AddCodeInTransitionQueue(() => { Globals.Flags.GlitchTilt = 8; });
            if (!Globals.Flags.Skip) Rendering.Floaters.DisplayLines(
                "Mainline1_Backhouse_Line7", "Mainline1_Backhouse_Line8",
                "WAIT",
                "Mainline1_Backhouse_Line9",
                "WAIT",
                "Mainline1_Backhouse_Line10");
            // Unlike the other lines, this banner text is a hard-coded string, not a localization
            // key.
            if (!Globals.Flags.Skip) Rendering.Floaters.DisplayBanner($"The communicator broke", "Item_Break");
            // Each microprogram is run only after the transition queue drains. The execution
            // result is nulled first, so MP_WeaponGet and MP_WorldMap do not start with the
            // previous microprogram's result still set.
            if (!Globals.Flags.Skip) ActionFactory.WaitForTransitionQueue(); 
            if (!Globals.Flags.Skip) ocx.ctx_ExecutionContext.result = null;
            if (!Globals.Flags.Skip) SB.RunMicroprogram("MP_WeaponGet", null, null, null, ocx, specialargument: branchStick);
            if (!Globals.Flags.Skip) ActionFactory.WaitForTransitionQueue();
            if (!Globals.Flags.Skip) ocx.ctx_ExecutionContext.result = null;
            if (!Globals.Flags.Skip) SB.RunMicroprogram("MP_WorldMap", null, null, null, ocx, isMainline: true);
            // Releases the music hold taken at the start and recomputes colour and music after the
            // world map.
            if (!Globals.Flags.Skip) ActionFactory.AddCodeInTransitionQueue(() =>
            {
                Rendering.ColorLogic.UpdateColor(ocx.ctx_Rationale);
                Rendering.Sound.MusicLogic.HoldOnMusic(false);
                Rendering.Sound.MusicLogic.UpdateMusic(ocx.ctx_Rationale);
            });
            // The quest fields are set in both modes. HeaderNotify then shows the new subquest
            // text with a literal prefix.
            FactsManager.CurrentMainQuest = Assets.RNDSTR.GET("Mainline1_QUEST_Mainline");
            FactsManager.CurrentSubQuest = Assets.RNDSTR.GET("Mainline1_QUEST_Subquest2");
            FactsManager.CurrentQuestDescription = Assets.RNDSTR.GET("Mainline1_QUEST_Subquest2_Desc");
            FactsManager.CurrentQuestHint = Assets.RNDSTR.GET("Mainline1_QUEST_Subquest2_Hint");
            // The header prefix is a hard-coded string, while the subquest name comes from RNDSTR.
            Rendering.Floaters.HeaderNotify("Mainline updated : " + Assets.RNDSTR.GET("Mainline1_QUEST_Subquest2"));
        });

        /// <summary>
        /// Repeat visit to the backhouse. It plays CityLimits under a hold, shows the revisit lines
        /// and opens the world map. It has no Skip checks and changes no world state.
        /// </summary>
        public Action<OperationContext> TRIGGER_MANY_Mainline1_Backhouse => new(ocx =>
        {
            Rendering.Sound.MusicLogic.PlayMusic("CityLimits");
            Rendering.Sound.MusicLogic.HoldOnMusic(true);
            Rendering.Floaters.DisplayLines("Mainline1_ONCE_BackhouseAttempt2_Part1", "WAIT",
            "Mainline1_ONCE_BackhouseAttempt2_Part2", "NEWLINE",
            "Mainline1_ONCE_BackhouseAttempt2_Part3");
            // The queue is drained first so the lines finish before the map opens. The queued
            // closure afterwards releases the hold and refreshes colour and music.
            ActionFactory.WaitForTransitionQueue();
            SB.RunMicroprogram("MP_WorldMap", null, null, null, ocx, isMainline: true);
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                Rendering.ColorLogic.UpdateColor(ocx.ctx_Rationale);
                Rendering.Sound.MusicLogic.HoldOnMusic(false);
                Rendering.Sound.MusicLogic.UpdateMusic(ocx.ctx_Rationale);
            });
        });
    }
}
