/*
 * Holds the story triggers for the second and third main chapters as OperationContext delegates,
 * which the game finds by name, either through nameof or as string literals. Most handlers follow
 * one pattern: hold the music, run a dialogue and/or an interaction microprogram, then queue a
 * closure that updates colors, releases the hold and refreshes music. First-visit handlers point
 * their door at a repeat-visit handler, so later entries skip the intro. Work passed to
 * AddCodeInTransitionQueue runs in the order it is queued, so the order of those calls is part of
 * the behaviour.
 */
using StepBack.Assets;
using StepBack.Game;
using StepBack.Game.Characters;
using StepBack.Game.Items;
using StepBack.Helpers;
using StepBack.Menus;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories;

public partial class TriggerEntityActions {

    /// <summary>
    /// Repeat-visit handler for the Forgemaster in chapter two: no intro or dialogue, only the
    /// interaction menu with the Mainline2 hint, using the controlling entity as actor and a fresh
    /// Forgemaster entity as target.
    /// </summary>
    public Action<OperationContext> TRIGGER_MANY_Mainline2_Forgemaster => ocx => {
        MusicLogic.PlayMusic("CharacterForgemaster");
        // The hold is released only in the closure queued after the menu, so it spans the whole
        // interaction.
        MusicLogic.HoldOnMusic(true);

        // Drains pending queued work first, so the control entity is read from the state that work
        // leaves behind.
        ActionFactory.WaitForTransitionQueue();
        var c = ocx.ctx_Rationale.GameCtx.GetControlEntity();
        SB.RunMicroprogram("MP_InteractCharacter", null, null, null,
            new OperationContext(ocx.ctx_Rationale, c, new WorldEntity(CharacterTemplates.Forgemaster)),
            menu_hint: MenuTemplates.Forgemaster_Mainline2
        );

        // Queued after the microprogram, so colors and music are restored once the menu's own
        // queued work has run.
        ActionFactory.AddCodeInTransitionQueue(() => {
            ColorLogic.UpdateColor(ocx.ctx_Rationale);
            MusicLogic.HoldOnMusic(false);
            MusicLogic.UpdateMusic(ocx.ctx_Rationale);
        });
    };

    public Action<OperationContext> TRIGGER_ONCE_Mainline2_Forgemaster => ocx => {
        // The first visit repoints the door at the MANY handler, so later entries skip the intro
        // line and the encounter dialogue; nameof keeps the link valid through renames.
        BatchEditing.SetDoorTrigger(ocx, "Location_Forgemaster", nameof(TRIGGER_MANY_Mainline2_Forgemaster));
        MusicLogic.PlayMusic("CharacterForgemaster");
        MusicLogic.HoldOnMusic(true);
      
        Floaters.DisplayLines("Mainline2_Forgemaster_Intro_Line1");

        // The encounter dialogue runs before the interaction menu that is opened below.
        SB.RunMicroprogram("MP_Dialogue", ocx.ctx_Rationale, dialogues: DialogueTree.Forgemaster_Mainline2_Encounter);

        ActionFactory.WaitForTransitionQueue();
        var c = ocx.ctx_Rationale.GameCtx.GetControlEntity();
        SB.RunMicroprogram("MP_InteractCharacter", null, null, null,
            new OperationContext(ocx.ctx_Rationale, c, new WorldEntity(CharacterTemplates.Forgemaster)), 
            menu_hint: MenuTemplates.Forgemaster_Mainline2
        );

        ActionFactory.AddCodeInTransitionQueue(() => {
            ColorLogic.UpdateColor(ocx.ctx_Rationale);
            MusicLogic.HoldOnMusic(false);
            MusicLogic.UpdateMusic(ocx.ctx_Rationale);
        });
    };

    /// <summary>
    /// Ends the dungeon: it rebuilds the world from the held state, plays a fake crash and reboot
    /// sequence, and returns to the main menu.
    /// </summary>
    public Action<OperationContext> TRIGGER_ONCE_Mainline2_CarelessFirmwareCleared => ocx => {
        // stop playing bg music...
        MusicLogic.HoldOnMusic(false);
        MusicLogic.StopMusic();

        // since we're in a intermediate dungeon... 
        ActionFactory.AddCodeInTransitionQueue(() => {
            // SyncCommit is set back to false in the closure queued after the reboot scenes, and
            // that closure is queued only when Skip is off.
            TimeFlow.SyncCommit = true;
            GlyphMachine.CorruptGlyphCache(69);

            // Wipe down earlier state
            var r = SB.Rationale;
            // With no held state the whole rebuild is skipped, but the transitions queued below
            // still run.
            if (Globals.Ctx.StateHold != null) {
                // remove the cave, sub the dungeon
                var ws = (WorldState)r.State.Clone();
                var wsh = (WorldState)Globals.Ctx.StateHold.Clone();
                // The rebuilt state keeps the current Facts (progress gathered in the dungeon) but
                // takes KnownPOI from the held state itself, then marks the party as outside the
                // dungeon at quest 3.
                wsh.Facts = ws.Facts;
                wsh.Facts.KnownPOI = Globals.Ctx.StateHold.Facts.KnownPOI;
                wsh.Facts.InDungeon = false;
                wsh.Facts.Quest = 3;
                wsh.GameState = ws.GameState;
                // Triggers recorded during the dungeon are dropped from the game state being
                // carried over.
                wsh.GameState.LastTriggers.Clear();

                // The Backhouse entry is found in the current state's list but removed from wsh's
                // list. Entries are value tuples, so Remove matches by value; when nothing
                // matches, FirstOrDefault yields the default tuple and Remove returns false.
                wsh.Facts.KnownPOI.Remove(ocx.ctx_Rationale.State.Facts.KnownPOI.FirstOrDefault(it => it.Item1 == RNDSTR.GET("C_Backhouse")));
                wsh.Facts.KnownPOI.Add((RNDSTR.GET("C_Forgemaster"), '≈', Locator.Get("Location_Forgemaster")));

                BatchEditing.DestroyCarelessDungeonEntrance(wsh);
                BatchEditing.SpawnCavernEntrances(wsh);

                // mark outsider's den as earlier state (cannot backtrack)
                var denSector = wsh.GetSector(Locator.Get("Location_OutsidersDen"))!;
                // The den is flagged as a paradox sector here; the enter-den handler clears the
                // flag again.
                denSector.IsParadox = true;

                // A second Rationale wraps wsh, so the teleport, the trigger and the party change
                // below act on the rebuilt state rather than on ocx's.
                var r2 = new Rationale(wsh);
                var c2 = r2.GameCtx.GetControlEntity();
                LocalWorldWorkFlow.TeleportPartyNow(Locator.Get("Location_OutsidersDen"), true, r2);
                var xf = r2.State.GetEntity(Locator.Get("Location_OutsidersDen"));

                // when entering the den... Mainline3 starts
                ActionFactory.AddTrigger(xf, "TRIGGER_ROOT_Mainline3_Start");
                // The den entity that carries the root trigger is also written into the first
                // party slot of the new state.
                r2.GameCtx.FriendlyParty[0] = xf;

                // delay a few steps
                const string x = "TRIGGER_ONCE_Mainline3_IncompleteWorkflowWarning";
                var delaySteps = 42.Shake(null, 4.0);
                // The warning trigger is scheduled by name against the new state, delaySteps steps
                // later.
                ActionFactory.ScheduleSafeDelayedTrigger(x, delaySteps, r2);

                // The chapter-three door handlers go into the new state; the Library door already
                // points at a chapter-four trigger.
                BatchEditing.SetDoorTrigger(r2, "Location_Forgemaster", nameof(TRIGGER_ONCE_Mainline3_Forgemaster));
                BatchEditing.SetDoorTrigger(r2, "Location_OutpostBackhouse", "TRIGGER_ONCE_Mainline3_EnterBackhouse");
                BatchEditing.SetDoorTrigger(r2, "Location_OutpostLibrary", "TRIGGER_ONCE_Mainline4_EnterLibrary");

                // -------------------------------------
                // mark it as done and carry out transit
                Corallium.EvolveEveryone(wsh);

                // Time is restarted on the new state and the time chain is cleared before the
                // save, which is taken under TimeFlow.TimeLock.
                TimeFlow.BeginTime(wsh, true);
                TimeFlow.ClearTimeChain();
                lock (TimeFlow.TimeLock) {
                    TransactionManager.SaveState("ram");
                }

                // Clearing StateHold means a later run finds null and skips the rebuild.
                Globals.Ctx.StateHold = null;
                // The dungeon fact namespace is deleted through ocx's Rationale, the one in use
                // before the rebuild.
                FactsManager.DeleteNamespace(FactsManager.DUNGEON, ocx.ctx_Rationale);
                ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);

                // reset the coloring and subsequent pixel updates
                var colorBack = ColorGrid.GetColorBackup(false);
                // Reads the current color backup and stores it as the saved backup.
                ColorGrid.SaveColorBackup(colorBack);
            }
        });


        // When Skip is off, the cinematic runs in queue order: reset the header and music, fake
        // error screen, turn off jank and reset the cavern, wave effect, reboot cutscene, intro
        // animation, then restore the commit flag and the title.
        if (!Globals.Flags.Skip) {
            ActionFactory.AddCodeInTransitionQueue(() => {
                ActionFactory.TransitionScreenshot = null;
                AlwaysOnTop.UpdateHeader(null);
                MusicLogic.StopMusic();
                MusicLogic.HoldOnMusic(true);
            });

            // The Exception is only the scene's payload, built from a localized message; nothing
            // throws it here.
            ActionFactory.RequestTransition(new ScenePackage() {
                Raster = GameEngine.Transition_SubRaster,
                Name = "TR_FakeErrorMessageReboot",
                ctx_payload = new Exception(RNDSTR.GET("Mainline2_SecondCrash_ErrorMessage"))
            });

            ActionFactory.AddCodeInTransitionQueue(() => {
                // clean up jank and fix colors
                Globals.Jank.TurnOffAllJank(false);
                CavernWorkFlow.ResetWorkFlow();
                CavernWorkFlow.IsInCavern = false;
                ActionFactory.CurrentForeground = null;
                AlwaysOnTop.UpdateHeader(null);
            });

            // This payload is a tuple of an image path and a label string rather than a single
            // value.
            ActionFactory.RequestTransition(new ScenePackage() {
                Raster = GameEngine.Transition_SubRaster,
                Name = "TR_WaveEffect",
                ctx_payload = (Path.Combine(Globals.linearDir, "cboot2.png"), "CrashBoot2")
            });
            ActionFactory.RequestTransition(new ScenePackage() {
                Raster = GameEngine.Transition_SubRaster,
                Name = "TR_RebootCutscene2",
            });
            ActionFactory.RequestTransition(new ScenePackage() {
                Raster = GameEngine.Transition_SubRaster,
                Name = "TR_PlayAnimation",
                ctx_payload = Path.Combine(Globals.animDir, "INTRO2.txt")
            });

            ActionFactory.AddCodeInTransitionQueue(() => {
                // we're back on a 'commit' savefile
                TimeFlow.SyncCommit = false;
                // TitleSuffix and the dark-gray screen colors are set only after all the reboot
                // scenes.
                GameEngine.TitleSuffix = "2";

                ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.DarkGray);
            });
        }

        // Queued after everything above, so the move to the main menu comes last. With Skip set,
        // nothing here is queued and the context stays as it is.
        if (!Globals.Flags.Skip) {
            ActionFactory.AddCodeInTransitionQueue(() => {
                // now leave
                var r = SB.Rationale;
                r.State.Context = GameContext.MAINMENU;
                ActionFactory.ScheduleContextTransition(r, true);
            });
        }
    };

    public Action<OperationContext> TRIGGER_ONCE_Mainline2_GlennRockComment => ocx => {
        // Returns early unless some non-null party slot holds a member with that exact name; null
        // slots are skipped by the null check.
        if (!ocx.ctx_Rationale.GameCtx.FriendlyParty.Any(it => it != null && it.GetName() == "Glenn"))
            return;

        MusicLogic.StopMusic();
        MusicLogic.HoldOnMusic(true);

        SB.RunMicroprogram("MP_Dialogue", ocx.ctx_Rationale, dialogues: DialogueTree.Glenn_WasThatNecessary);

        ActionFactory.AddCodeInTransitionQueue(() => {
            ColorLogic.UpdateColor(ocx.ctx_Rationale);
            MusicLogic.HoldOnMusic(false);
            MusicLogic.UpdateMusic(ocx.ctx_Rationale);
        });
    }; 
    
    /// <summary>
    /// Root trigger added to the den entity in the rebuilt state; it only forwards to the
    /// first-entry handler.
    /// </summary>
    public Action<OperationContext> TRIGGER_ROOT_Mainline3_Start => ocx => {
        TRIGGER_ONCE_Mainline3_EnterDen.Invoke(ocx);
    };


    /// <summary>
    /// Chapter-three counterpart of the first Forgemaster visit: swaps the door to the MANY
    /// handler, runs the chapter-three encounter dialogue, then opens the Mainline3 menu.
    /// </summary>
    public Action<OperationContext> TRIGGER_ONCE_Mainline3_Forgemaster => ocx => {
        // re-set the trigger from TRIGGER_ONCE_Mainline3_Forgemaster to TRIGGER_MANY_Mainline3_Forgemaster
        BatchEditing.SetDoorTrigger(ocx, "Location_Forgemaster", nameof(TRIGGER_MANY_Mainline3_Forgemaster));

        MusicLogic.PlayMusic("CharacterForgemaster");
        MusicLogic.HoldOnMusic(true);

        SB.RunMicroprogram("MP_Dialogue", ocx.ctx_Rationale, dialogues: DialogueTree.Forgemaster_Mainline3_Encounter);

        ActionFactory.WaitForTransitionQueue();
        var c = ocx.ctx_Rationale.GameCtx.GetControlEntity();
        SB.RunMicroprogram("MP_InteractCharacter", null, null, null,
            new OperationContext(ocx.ctx_Rationale, c, new WorldEntity(CharacterTemplates.Forgemaster)),
            menu_hint: MenuTemplates.Forgemaster_Mainline3
        );

        ActionFactory.AddCodeInTransitionQueue(() => {
            ColorLogic.UpdateColor(ocx.ctx_Rationale);
            MusicLogic.HoldOnMusic(false);
            MusicLogic.UpdateMusic(ocx.ctx_Rationale);
        });
    };
    
    public Action<OperationContext> TRIGGER_MANY_Mainline3_Forgemaster => ocx => {
        MusicLogic.PlayMusic("CharacterForgemaster");
        MusicLogic.HoldOnMusic(true);

        ActionFactory.WaitForTransitionQueue();
        var c = ocx.ctx_Rationale.GameCtx.GetControlEntity();
        SB.RunMicroprogram("MP_InteractCharacter", null, null, null,
            new OperationContext(ocx.ctx_Rationale, c, new WorldEntity(CharacterTemplates.Forgemaster)),
            menu_hint: MenuTemplates.Forgemaster_Mainline3
        );

        ActionFactory.AddCodeInTransitionQueue(() => {
            ColorLogic.UpdateColor(ocx.ctx_Rationale);
            MusicLogic.HoldOnMusic(false);
            MusicLogic.UpdateMusic(ocx.ctx_Rationale);
        });
    };
    
    /// <summary>
    /// Runs when the rebuilt world is first entered: updates map markers, clears the paradox flag,
    /// plays the return dialogue and map, sets the new quest, and finally points both the door and
    /// the current land at the repeat handler.
    /// </summary>
    public Action<OperationContext> TRIGGER_ONCE_Mainline3_EnterDen => ocx => {
        ActionFactory.AddCodeInTransitionQueue(() => {
            Thread.Sleep(666);
        });

        // The crypt marker is matched by location (Item3); the three '?' markers added here are
        // the ones the repeat handler later removes in bulk.
        ocx.ctx_Rationale.State.Facts.KnownPOI.Remove(ocx.ctx_Rationale.State.Facts.KnownPOI.FirstOrDefault(it => it.Item3 == Locator.Get("Location_CryptCareless")));
        ocx.ctx_Rationale.State.Facts.KnownPOI.Add((RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernBottomLeftCorner")));
        ocx.ctx_Rationale.State.Facts.KnownPOI.Add((RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernBottomRightAtopCorner")));
        ocx.ctx_Rationale.State.Facts.KnownPOI.Add((RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernBottomRightCorner")));

        ActionFactory.AddCodeInTransitionQueue(() => {
            MusicLogic.FadeOut();
            Thread.Sleep(666);
            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
        });
        
        Floaters.DisplayLines("Mainline2_Start_Line1");

        // clear paradox sectors
        ActionFactory.AddCodeInTransitionQueue(() => {
            // Undoes the IsParadox flag set during the rebuild, then clears the time chain.
            var denSector = ocx.ctx_Rationale.State.GetSector(Locator.Get("Location_OutsidersDen"))!;
            denSector.IsParadox = false;

            TimeFlow.ClearTimeChain();
        });

        ActionFactory.AddCodeInTransitionQueue(() => {
            Thread.Sleep(666);
            WorldSceneController.WorldForceUpdate(null, null);
            Thread.Sleep(420);
        });

        // some notification with stan at the window
        if (!Globals.Flags.Skip) SB.RunMicroprogram("MP_Dialogue", ocx.ctx_Rationale, null, null, null, false, false, false, false, false, null, false, DialogueTree.Stan_Mainline2_AfterReturnFromCarelessCrypt, null);

        // The dialogue above and the map below run only when Skip is off; this music stop is
        // queued in either case.
        ActionFactory.AddCodeInTransitionQueue(() => {
            MusicLogic.StopMusic();
            MusicLogic.HoldOnMusic(true);
        });

        // Return to world map
        if (!Globals.Flags.Skip) SB.RunMicroprogram("MP_WorldMap", null, null, null, ocx, false, false, false, false, false, null, false, null, null);

        // The quest fields are set right away, while the header notice and the banner that show
        // them are queued.
        FactsManager.CurrentMainQuest = RNDSTR.GET("Mainline3_QUEST_Mainline");
        FactsManager.CurrentSubQuest = RNDSTR.GET("Mainline3_QUEST_Subquest1");
        FactsManager.CurrentQuestDescription = RNDSTR.GET("Mainline3_QUEST_Subquest1_Desc");
        FactsManager.CurrentQuestHint = RNDSTR.GET("Mainline3_QUEST_Subquest1_Hint");

        ActionFactory.AddCodeInTransitionQueue(() => {
            // Notify new objective...
            if (!Globals.Flags.Skip) Floaters.HeaderNotify("Mainline updated : " + RNDSTR.GET("Mainline3_QUEST_Subquest1"));
        });

        ActionFactory.AddCodeInTransitionQueue(() => {
            ocx.ctx_Rationale.Refresh();
            
            // From now on the den door runs the repeat handler.
            BatchEditing.SetDoorTrigger(ocx, "Location_OutsidersDen", nameof(TRIGGER_MANY_Mainline3_EnterDen));
            // Any exception from the lookup or the seek assignment is swallowed, so the remaining
            // restore steps still run.
            try {
                var bgm0 = MusicLogic.GetMusic("Overworld");
                bgm0.LastSeek = 0x0C28E4;
            }
            catch {
                // ignored
            }

            ColorLogic.UpdateColor(ocx.ctx_Rationale);
            MusicLogic.HoldOnMusic(false);
            MusicLogic.UpdateMusic(ocx.ctx_Rationale);

            // subquest title banner
            if (!Globals.Flags.Skip) Floaters.DisplayQuestBanner(RNDSTR.GET("Mainline3_QUEST_Mainline"));
        });

        // Replaces every trigger on the land under the controlling entity with the repeat handler,
        // so the root trigger does not fire again there.
        ActionFactory.AddCodeInTransitionQueue(() => {
            ocx.ctx_Rationale.Refresh();
            
            // re set first action to just this trigger
            var c = ocx.ctx_Rationale.GameCtx.GetControlEntity();
            var land = c.WorldHold!;
            ActionFactory.RemoveTriggers(land);
            ActionFactory.AddTrigger(land, nameof(TRIGGER_MANY_Mainline3_EnterDen));
        });
    };

    /// <summary>
    /// Repeat visit to the den: the clover count picks the menu hint, and the first visit with
    /// enough clovers runs a one-time step.
    /// </summary>
    public Action<OperationContext> TRIGGER_MANY_Mainline3_EnterDen => ocx => {
        MusicLogic.PlayMusic("CityLimits");
        MusicLogic.HoldOnMusic(true);

        var rx = ocx.ctx_Rationale;
        var c = rx.GameCtx.GetControlEntity();
        
        var hint0 = MenuTemplates.OutsidersDen_Mainline3A;
        var count = ocx.ctx_Rationale.State.Facts.Clovers;

        // Counts below 3 keep the 3A hint, 3 to 5 use 3B and run the one-time block, 6 or more use
        // 3B directly. Example: 4 clovers gives 3B and, on the first such visit, the dialogue and
        // the key.
        if (count < 3) {
            hint0 = MenuTemplates.OutsidersDen_Mainline3A;
        } else if (count >= 3 && count < 6) {
            hint0 = MenuTemplates.OutsidersDen_Mainline3B;

            // The fact is set before the dialogue and the map, so later visits with 3 to 5 clovers
            // skip this block.
            if (!FactsManager.IsSet(FactsManager.MAINLINE3_RETURNEDTODEN, rx)) {
                // Halting trigger : only runs on the first return to the den
                FactsManager.Set(FactsManager.MAINLINE3_RETURNEDTODEN, "GOT", rx);

                // Dialouge only when thre clovers are met
                SB.RunMicroprogram("MP_Dialogue", ocx.ctx_Rationale, 
                    dialogues: DialogueTree.Stan_Mainline3_ThreeCloversOutsidersDen);
                
                // remove random spots
                ocx.ctx_Rationale.State.Facts.KnownPOI.RemoveAll(it => it.Item2 == '?');
                // add key spot
                ocx.ctx_Rationale.State.Facts.KnownPOI.Add((RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_OutpostBackhouse")));
                
                // Refresh the blue arrow... Browse the entrance
                SB.RunMicroprogram("MP_WorldMap", null, null, null, ocx, false, false, false, false, false, null, false, null, null);

                // key to backhouse drop
                if (!c.GetItems().Any(it => it.Name == "Key_OutpostBackhouse")) {
                    // The key is added only when no carried item has that name, so the party never
                    // gets a second copy this way.
                    c.GetItems().Add(ItemTemplates.Key_OutpostBackhouse);
                    Floaters.DisplayNotify("You have obtained the Backhouse Key");
                }
                
                // this is the subquest tick off
                FactsManager.CurrentSubQuest = RNDSTR.GET("Mainline3_QUEST_Subquest2");
                // Moves the quest from subquest 1 to subquest 2; the main quest title is left
                // unchanged.
                FactsManager.CurrentQuestDescription = RNDSTR.GET("Mainline3_QUEST_Subquest2_Desc");
                FactsManager.CurrentQuestHint = RNDSTR.GET("Mainline3_QUEST_Subquest2_Hint");
                
                Floaters.HeaderNotify("Mainline updated : " + RNDSTR.GET("Mainline3_QUEST_Subquest2"));
            }
        } else {
            hint0 = MenuTemplates.OutsidersDen_Mainline3B;
        }

        ActionFactory.WaitForTransitionQueue();
        // The interaction uses a fresh Stan entity as target and the hint picked above as the
        // menu.
        if (hint0 != null) SB.RunMicroprogram("MP_InteractCharacter", null, null, null,
            new OperationContext(ocx.ctx_Rationale, c, new WorldEntity(CharacterTemplates.Stan)),
            false, false, false, false, false, null, false, hint0, null
        );

        // Same restore as the other handlers, queued after the interaction.
        ActionFactory.AddCodeInTransitionQueue(() => {
            ColorLogic.UpdateColor(ocx.ctx_Rationale);
            MusicLogic.HoldOnMusic(false);
            MusicLogic.UpdateMusic(ocx.ctx_Rationale);
        });
    };
}
