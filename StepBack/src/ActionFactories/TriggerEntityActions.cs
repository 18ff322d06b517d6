/*
 * Handles one dungeon scenario, in which each trigger is an Action<OperationContext> property that
 * builds a new lambda each time it is read. Handlers mix work that runs at once (microprograms,
 * facts, entity edits) with work pushed onto the ActionFactory transition queue, so the order of
 * queued blocks against immediate calls shapes what the player sees. Control moves from the boss
 * stairs into battle, then to a defeat ending that returns to the main menu or to a victory
 * cutscene that starts an escape. The escape runs through five chained CavernWorkFlow stages, each
 * begun by the exit trigger of the previous map, and the last exit resets the cavern state and
 * hands off to the clearing trigger. The two call handlers branch on a captured local flag that a
 * microprogram callback sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories
{
    public partial class TriggerEntityActions
    {
        /// <summary>
        /// Clears pending transactions and sets the state context to COREBATTLE before invoking the
        /// mission action fetched by key, so that action starts with the battle context already in
        /// place.
        /// </summary>
        public Action<OperationContext> TRIGGER_MANY_CarelessFirmware_BossStairs
        => (OperationContext ocx) =>
        {
            ActionFactory.ClearTransactionQueue();
            ocx.ctx_Rationale.State.Context = GameContext.COREBATTLE;
            Action<OperationContext> bossFight = ActionFactory.FetchItemEntityAction("MISSION_Elevate");
            bossFight.Invoke(ocx);
        };

        /// <summary>
        /// Only the foreground-layer call runs immediately. The rest of the defeat cutscene is
        /// queued and runs when the transition queue reaches it. It ends by switching the state to
        /// MAINMENU and scheduling that context change.
        /// </summary>
        public Action<OperationContext> TRIGGER_MANY_CarelessFirmware_EndDefeat
        => (OperationContext ocx) =>
        {
            ActionFactory.KeepTheseForegroundLayers();

            /* cutscene */
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                SfxLogic.FireSfx("Destroy");
                MusicLogic.StopMusic();
                ActionFactory.SetAnimatedBackground(new() { Raster = GameEngine.Background_SubRaster, Name = "BG_FrameGlyph", ctx_payload = "FRAME_CARELESS_CORE_DEATH" });
                // Blocks the thread running the queued block for 1420 ms, so the death frame stays
                // on screen before the transition is requested.
                Thread.Sleep(1420);
                ActionFactory.RequestTransition(new() { Raster = GameEngine.Transition_SubRaster, Name = "TR_CatastrophicFailure" });
                // The map cache is reloaded before the context is set and the transition is
                // scheduled, in that order within the same queued block.
                GlyphMachine.ReloadInitMapCache(true);
                ocx.ctx_Rationale.State.Context = GameContext.MAINMENU;
                ActionFactory.ScheduleContextTransition(ocx.ctx_Rationale);
            });
        };

        /// <summary>
        /// Runs a confirmation microprogram whose payload is a tuple of a callback and the prompt
        /// lines. The microprogram decides whether and when the callback runs, so the restore below
        /// happens only through that callback.
        /// </summary>
        public Action<OperationContext> TRIGGER_MANY_CarelessFirmware_ExitDungeon
        => (OperationContext ocx) =>
        {
            SB.RunMicroprogram("MP_YesExecute", null, null, null, ocx, false, true, false, false, true, null, false,
            (new Action(() =>
            {
                Rationale defaultR = SB.Rationale;
                // If no state is held, the callback does nothing and the current world stays as it
                // is.
                if (Globals.Ctx.StateHold != null)
                {
                    // The restore works on a clone of the held snapshot: it clears the clone's
                    // last triggers, then pulls game state from the current state into it.
                    // StateHold is nulled afterwards, so a second exit finds nothing to restore.
                    var newState = (WorldState)Globals.Ctx.StateHold.Clone();
                    newState.GameState.LastTriggers.Clear();
                    newState.PullGameState(ocx.ctx_Rationale.State);
                    // Time flow restarts from the restored state, and only then is the time chain
                    // cleared.
                    TimeFlow.BeginTime(newState);
                    TimeFlow.ClearTimeChain();
                    Globals.Ctx.StateHold = null;
                    // Facts in the dungeon namespace are deleted for the current rationale, so
                    // dungeon flags do not carry over to the surface.
                    FactsManager.DeleteNamespace(FactsManager.DUNGEON, ocx.ctx_Rationale);
                    // The transition's payload is a delegate that sleeps 666 ms. It is passed
                    // along, not run here.
                    ActionFactory.RequestTransition(new() { Raster = GameEngine.Transition_SubRaster, Name = "TR_LoadSurface", ctx_payload = () => { Thread.Sleep(666); } });
                }
            })
            , new List<string>() {
                    "Firmware query: Aborting Operation",
                    "-------------------------------",
                    "",
                    "Improperly leaving firmware will",
                    "discard all changes done to worldscape.",
                    "",
                    "Do you wish to continue?"
                }
            ), null);
        };

        /// <summary>
        /// Starts the shop music, then runs the interaction microprogram. The player's control
        /// entity is the target and a new entity built from a character template is the issuer,
        /// with the shop menu as the word list. The queued block then restores colors and music
        /// from the rationale, so the shop track gives way after the interaction.
        /// </summary>
        public Action<OperationContext> TRIGGER_MANY_CarelessFirmware_Shop
        => (OperationContext ocx) =>
        {
            MusicLogic.PlayMusic("FirmwareCarelessShop");
            WorldEntity targetedEntity = ocx.ctx_Rationale.GameCtx.GetControlEntity();
            SB.RunMicroprogram("MP_InteractCharacter", context: new OperationContext(ocx.ctx_Rationale, targetedEntity: targetedEntity, issuerEntity: new WorldEntity(Game.Characters.CharacterTemplates.Larry)),
            wordList: Menus.MenuTemplates.CarelessFirmware_Shop);
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                ColorLogic.UpdateColor(ocx.ctx_Rationale);
                MusicLogic.HoldOnMusic();
                MusicLogic.UpdateMusic(ocx.ctx_Rationale);
            });
        };

        /// <summary>
        /// Follows the same pattern as the shop handler, with a different issuer template and the
        /// rescue menu. Colors and music are restored through the transition queue afterwards.
        /// </summary>
        public Action<OperationContext> TRIGGER_MANY_CarelessFirmware_Rescue
        => (OperationContext ocx) =>
        {
            MusicLogic.PlayMusic("FirmwareCarelessShop");
            WorldEntity targetedEntity = ocx.ctx_Rationale.GameCtx.GetControlEntity();
            SB.RunMicroprogram("MP_InteractCharacter", context: new OperationContext(ocx.ctx_Rationale, targetedEntity: targetedEntity, issuerEntity: new WorldEntity(Game.Characters.CharacterTemplates.Harry)),
            wordList: Menus.MenuTemplates.CarelessFirmware_Rescue);
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                ColorLogic.UpdateColor(ocx.ctx_Rationale);
                MusicLogic.HoldOnMusic();
                MusicLogic.UpdateMusic(ocx.ctx_Rationale);
            });
        };

        /// <summary>
        /// Sets the core-armed fact in the dungeon namespace. It then takes the entity at the named
        /// boss location, drops its fight mission and gives it a passive attack wish. The Contains
        /// check keeps the wish from being added twice if this runs again.
        /// </summary>
        public Action<OperationContext> TRIGGER_ONCE_CarelessFirmware_CoreSecurityLock
        => (OperationContext ocx) =>
        {
            FactsManager.Set($"{FactsManager.DUNGEON}_COREISARMED");
            var guard = ocx.ctx_Rationale.State.GetEntity(Game.Locator.Get("Firmware_CarelessBossLocation"));
            guard.CharacterIdentity.Missions.Remove("MISSION_Fight");
            if (!guard.GetWishes().Contains("WISH_PassiveAttackPlayer")) guard.GetWishes().Add("WISH_PassiveAttackPlayer");
        };

        /// <summary>
        /// Plays the call sound and schedules the first-call trigger by name after a delay given by
        /// 6.Shake(). The string must match the property name below for the schedule to find it.
        /// </summary>
        public Action<OperationContext> TRIGGER_ONCE_CarelessFirmware_ScheduleFirstCall
        => (OperationContext ocx) =>
        {
            SfxLogic.FireSfx("UpcomingCall");
            ActionFactory.ScheduleSafeDelayedTrigger("TRIGGER_ONCE_CarelessFirmware_OngoingFirstCall", 6.Shake(), ocx);
        };

        /// <summary>
        /// Queues a ring-up, then shows the incoming-call microprogram. The payload's callback is
        /// the only thing that sets ignoredCall. If the call was not ignored, the dialogue runs; in
        /// both cases music is stopped and then updated from the rationale at the end.
        /// </summary>
        public Action<OperationContext> TRIGGER_ONCE_CarelessFirmware_OngoingSecondCall
        => (OperationContext ocx) =>
        {
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                MusicLogic.StopMusic();
                Thread.Sleep(69);
                MusicLogic.PlayMusic("SystemCall");
                Thread.Sleep(666);
            });
            // A local captured by the callback lambda, read after RunMicroprogram returns. This
            // only works because the microprogram has finished (and any callback has run) by the
            // time the if below executes.
            bool ignoredCall = false;
            SB.RunMicroprogram("MP_ReceiveCall", rationale: ocx.ctx_Rationale, ctx_payload: 
                (new Action(() => { ignoredCall = true; }), new List<string>()
                {
                    "Receiving a call from: Stan",
                    "Call originating from: Outsiders Den",
                    "",
                    "Select an action:"
                }
            ));
            MusicLogic.StopMusic();
            if(ignoredCall) { } else
            {
                SB.RunMicroprogram("MP_Dialogue", rationale: ocx.ctx_Rationale,
                ctx_payload: Assets.DialogueTree.Stan_Mainline2_Remote_FirmwareCarelessSecondCall);
            };

            MusicLogic.UpdateMusic(ocx.ctx_Rationale);
        };

        /// <summary>
        /// Works like the second call, but an ignored call retries once. First ignore: the ignored
        /// fact is unset, so it is set and this trigger is rescheduled after 10.Shake(). Second
        /// ignore: the fact is found, removed and not rescheduled, so the call stops recurring.
        /// Music is updated only on the ignored path. The answered path goes straight into
        /// dialogue.
        /// </summary>
        public Action<OperationContext> TRIGGER_ONCE_CarelessFirmware_OngoingFirstCall
        => (OperationContext ocx) =>
        {
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                MusicLogic.StopMusic();
                Thread.Sleep(69);
                MusicLogic.PlayMusic("SystemCall");
                Thread.Sleep(666);
            });
            bool ignoredCall = false;
            SB.RunMicroprogram("MP_ReceiveCall", rationale: ocx.ctx_Rationale, ctx_payload: 
                (new Action(() => { ignoredCall = true; }), new List<string>()
                {
                    "Receiving a call from: Stan",
                    "Call originating from: Outsiders Den",
                    "",
                    "Select an action:"
                }
            ));
            MusicLogic.StopMusic();
            if(ignoredCall)
            {
                // The fact toggles: set on the first ignore and cleared on the second. A later run
                // of this trigger therefore starts again with one retry available.
                if(!FactsManager.IsSet($"{FactsManager.DIALOGUE}_STANWASIGNORED", ocx.ctx_Rationale))
                {
                    FactsManager.Set($"{FactsManager.DIALOGUE}_STANWASIGNORED", ctx_rat: ocx.ctx_Rationale);
                    ActionFactory.ScheduleSafeDelayedTrigger("TRIGGER_ONCE_CarelessFirmware_OngoingFirstCall", 10.Shake(), ocx);
                }
                else
                {
                    FactsManager.Remove($"{FactsManager.DIALOGUE}_STANWASIGNORED", ocx.ctx_Rationale);
                }
                MusicLogic.UpdateMusic(ocx.ctx_Rationale);
            }
            else
            {
                SB.RunMicroprogram("MP_Dialogue", rationale: ocx.ctx_Rationale,
                ctx_payload: Assets.DialogueTree.Stan_Mainline2_Remote_FirmwareCarelessFirstCall);
            };
        };

        /// <summary>
        /// Stops music, shows an error window microprogram with the message text, then queues the
        /// usual color and music restore. The restore runs from the queue rather than straight
        /// after the window.
        /// </summary>
        public Action<OperationContext> TRIGGER_ONCE_CarelessFirmware_WarnUnstable1
        => (OperationContext ocx) =>
        {
            MusicLogic.StopMusic();
            SB.RunMicroprogram("MP_SystemErrorWindow", ctx_payload: "Incomplete workflow nodes detected ahead\r\n--------------------------------------------\r\n"
            + "\r\nWarning: The simulation preview is losing\r\nstability due to improper function stubbing.\r\n"
            + "\r\nInconcistencies may occur.\r\n"
            + "\r\nPress Action/Back to continue.");
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                ColorLogic.UpdateColor(ocx.ctx_Rationale);
                MusicLogic.HoldOnMusic();
                MusicLogic.UpdateMusic(ocx.ctx_Rationale);
            });
        };

        /// <summary>
        /// Music is stopped at once, then a pool task waits 666 ms and starts the preview track
        /// while the critical window microprogram runs on the calling thread. The two are not
        /// synchronized, so the track may start while the window is still shown. Colors and music
        /// are restored through the queue afterwards.
        /// </summary>
        public Action<OperationContext> TRIGGER_ONCE_CarelessFirmware_WarnUnstable2
        => (OperationContext ocx) =>
        {
            MusicLogic.StopMusic();
            Task.Run(() =>
            {
                Thread.Sleep(666);
                MusicLogic.PlayMusic("SystemPreview");
            });
            SB.RunMicroprogram("MP_SystemCriticalWindow", ctx_payload:
                "WARNING : Scenario integrity is at risk\r\n"
                + "-----------------------------------------------------\r\n"
                + "\r\n                Thank you for using \r\n   "
                + "StepBack for Stellar V+ - Simulation Preview #1 "
                + "\r\n\r\nWe hope you've had a great time with this version. "
                + "\r\nThanks to the open nature of the product, you may "
                + "\r\ncontinue exploring this simulation scenario further. " 
                + "\r\n\r\nHowever, be warned that unfinished components may"
                + "\r\nnot function as intended. Quest help can be used "
                + "\r\nfor progressing further. Keep pushing forward."
                + "\r\n\r\n\r\nPress Action/Back to continue."
            );
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                ColorLogic.UpdateColor(ocx.ctx_Rationale);
                MusicLogic.HoldOnMusic();
                MusicLogic.UpdateMusic(ocx.ctx_Rationale);
            });
        };

        /// <summary>
        /// Victory sequence: a queued flash cutscene, several big-text screens and a dialogue, a
        /// queued fade-out, more screens, and finally a queued block that returns to the world and
        /// starts the escape. The Floaters and dialogue calls run on the calling thread, while the
        /// queued blocks run when the queue processes them.
        /// </summary>
        public Action<OperationContext> TRIGGER_MANY_CarelessFirmware_EndVictory
        => (OperationContext ocx) =>
        {
            ActionFactory.KeepTheseForegroundLayers();

            /* cutscene */
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                MusicLogic.StopMusic();
                ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.DarkGray);
                ActionFactory.SetAnimatedBackground(new() { Raster = GameEngine.Background_SubRaster, Name = "BG_FrameGlyph", ctx_payload = "FRAME_CARELESS_CORE_KILL" });
                // The kill frame is shown for 69 ms, then replaced by an empty background and a
                // white-on-black screen held for 420 ms.
                Thread.Sleep(69);
                ActionFactory.SetAnimatedBackground(new() { Raster = GameEngine.Background_SubRaster, Name = "BG_Empty" });
                ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                Thread.Sleep(420);
            });
            Floaters.DisplayBigText("[UNREADABLE EVENT OBJECT] \n\nEVENT DESCRIPTOR : \n\n'ROOT ENTITY SIMON HAS MODIFIED ROOT ENTITY FIRMWARE OBJECT'\n\n>");
            Floaters.DisplayBigText("[UNREADABLE EVENT OBJECT] \n\nEVENT DESCRIPTOR : \n\n'FIRMWARE DATA OBJECT [careless.bin] HAS RELEASED LOCK ON OBJECT [null]'\n\n>");
            Floaters.DisplayBigText("[UNREADABLE EVENT OBJECT] \n\nEVENT DESCRIPTOR : \n\n'FIRMWARE DATA OBJECT [careless.bin] WAS DEADLOCKED ON LOCK RESOURCES WITH ANOTHER PROCESS AND HAS BEEN CHOSEN AS THE DEADLOCK VICTIM'\n\n>");
            Floaters.DisplayBigText("[UNREADABLE EVENT OBJECT] \n\nEVENT DESCRIPTOR : \n\n'[^X]\n\n[^X]\n\n[^X]\n\n[^X]\n\n$ [^X]\n\n$ [^X]\n$ eval('8dHb0f1102èû801 H8d05è’01 H‰03H‹ÃHƒÄ [ÃÌÌÌÌD‰02H‹ÂH‰Jb ÃÌÌÌÌÌ@SHƒì0H‹01I‹Ø D‹ÂH8dT$ H‹@18ÿ15ÚŽ01 H‹KbL‹HbH‹QbI9Qbu 0e‹rn9bub°01HƒÄ0[Ã2ÀHƒÄ 0[ÃÌÌÌÌÌÌÌÌÌÌH‹BbL‹HbL9I bubD902u0 3°01Ã2ÀÃÌÌÌÌÌÌÌH8d 05ù*02 Ç0101   H‰AbH‹ÁÃÌÌÌÌÌÌ ÌÌÌÌÌ@USVWATAVA WH8dl$ÙH81ì°   H‹05R*02 H3ÄH‰E17 I‹ðL‹úL‹ñH‰MÇE 3äL‰e§L‰e·L‰e¿I‹ x10Iƒx1810r03I‹0Hƒÿ10s0e0f10060f11E§»0f   ëvH‹ßHƒË0fH¸ÿÿÿ ÿÿÿÿ7fH;ØH0fGØH8 dK01H81ù 10  r/H8d A'H;Á0f†0 102  H‹ÈèË 01 H‹ÈH…À0f„\u00AD01  HƒÀ'HƒààH ‰Høë0fH… Ét è§ 01 ë03I‹ÄH‰E§L 8dG01H‹ÖH‹Èè'901 H‰·H‰]¿H8dE §H‰EÇA0f( f0f7fE×H…ÿtO H‹ÃH+ÇHƒø02r%H8d G02H‰E·H8dE§Hƒû1 0H0fCE§¹:   f‰f8ÆD 802 ë1eHÇD$ 02   L8drn8¶01 º02   H8dM§èšB  H‹MßH‹01D‹E×H8 dU×H‹@10ÿ15 t8d01 90H8dU×Hƒ H0fCU×L‹EçH8dM§èõ=  90H‹UïHƒú 10r4HÿÂ H‹M×H‹ÁH81ú 10  r1cHƒÂ'H‹IøH+ÁHƒÀøHƒø1fv ÿ15d‹01 Ìè¦1f01 0f10E§0f11E÷0f10M·0f11M L‰e·HÇE¿0f   ÆE§ L8dE÷fH0f~Áf0f sÙbfH0f~ÈHƒø10L0fC ÁH8d05œ8f01 I‰06I8dVb 0fWÀ0f1102L‰E ×ÆEß01H8d M×è*601 H8d05179001 I‰06H‹U0fHƒ ú10r4HÿÂH‹M÷H ‹ÁH81ú 10  r1cHƒÂ'H‹IøH+ÁHƒÀøHƒø1fv ÿ15¼Š01 Ìèþ1e01 H8d05Ç±01 I‰06A0f( A0f11F18I‹ÆH‹M17 H3Ìè¼1e01 H81Ä°   A_A^A_^[]ÃèÅûÿÿÌÌÌÌÌ H‰$bWHƒì H8d05çŽ01 H‹ùH‰01‹ÚHƒÁbè12601 öÃ01 trnº(   H‹ÏèŒ1e01 H‹$0H‹ÇHƒÄ _ÃÌÌÌÌÌÌÌÌÌÌ ÌÌÌÌH‰$bWHƒì H‹ÚH8 d05”Ž01 H‰01H8dQbH‹ù0fWÀ0f1 102H8dKbè'501 H8d05f±01 H‰ H8d0 502±01 0f10C18H‹$0H‰ H‹Ç0f11G18HƒÄ _ÃÌÌÌÌÌÌÌÌÌH‰$bWHƒì H‹ÚH8d054Ž01 H‰01H8dQbH‹ù0fWÀ0f1102H8dKbèÇ401 H8d05¬°01 H‰ H‹Ç0f10C18H‹$00f11G18HƒÄ _ÃÌÌÌH8d05Ñ³01 ÃÌÌÌÌÌÌÌÌ@SHƒì H‹ÚAƒø01uY3ÉHÇB180f   H‰rnH‰J10ˆrnA8dH1fè8d1d01 HÇC1015   HÇC181f   0f1005¦º01 0f11 ‹rn\u00ADº01 ‰H100f ¶rn§º01 ˆH14Æ@15 H‰03H‹ÃHƒÄ [ÃA‹ÈèÔ1801 3ÉHÇC180f   H‰rnIÇÀÿÿÿÿH‰K10ˆrnf0f1fD  IÿÀB8f u÷H‹ÐH‹Ëè¼9  H‹ÃHƒÄ [ÃÌÌÌ@SHƒì H‹ÙöÂ01trnº10   èè1c01 H‹ÃHƒÄ [ÃÌÌÌÌÌÌÌÌÌÌÌÌÌÌÌH8d05ñ²01 HÇA10    H‰AbH8d056œ01 H‰01H‹ÁÃÌÌÌÌÌÌÌ ÌÌÌÌÌÌÌÌH ƒìHH8dL$ èÂÿÿÿH8d15Kb02 H8dL$ èM401 Ì@SHƒì H‹ÙH‹ÂH8drn¥Œ01 0fWÀH8dS bH‰rnH8dHb0f1 102è;301 H8d05Ð›01 H‰03H‹ÃHƒÄ [ÃÌÌÌÌ@SHƒì H8d05#8d01 H‹ÙH‰01öÂ01trnºb   è1e1c01 H‹ÃHƒÄ [ÃÌÌÌÌÌH‰$bWHƒì H‹Ùèš1501 H‹KXH…Ét06ÿ15÷†01 3ÿ H‹KHH…Ét06ÿ15â†01 H‰ K8H…Ét06ÿ15Ï†01 H (H…Ét06ÿ15¼†01 H‰ 18H…Ét06ÿ15©†01 H‰ H‹KbH…Ét06ÿ15–†01 H‰ H‹ËH‹$0HƒÄ _é€0e01 ÌÌÌÌÌÌÌÌðÿAbÃÌÌÌÌÌÌÌÌÌÌÌðƒAbÿ¸    H0fDÁÃÌH8d059Œ01 H‰01ÃÌÌÌÌÌHƒì(H‹IbH…Ét.H‹01H‹@10ÿ15.ˆ01 L‹ÀH…Àt19H‹bº01   H‹01I‹ÈHƒÄ(Hÿ%rnˆ01 HƒÄ(ÃH‰$10H‰t$18UWAVH8dl$¹H81ìà   H‹ÚH‹ñH…É0f„g01  Hƒ9 0f…]01  ¹`   èË1a01 H‹øH‰EgH‹KbH…Ét0fH‹Y(H…ÛurnH8dY0ë H8d1d°°01 3ÒH8dM‡èrn01 90E3öL‰u8fDˆu—L‰uŸDˆu§L‰u¯fD‰u·L‰u¿fD‰uÇL‰uÏDˆu×L‰ußDˆuçH…Û0f„ 01  H‹ÓH8dM‡èw1301 90D‰wbH8d05Óš01 H‰ H8dMïè¿1601 0f10 0f11G100f10H100f11O H8dM0fèg1701 0f10 0f11G00f10H10 0f18dM‡èyf')'\n\n\n\n\n\n\n\n\nPress ACTION to continue.\n\n>");
            // Positional arguments: the rationale comes second, the dialogue tree goes in the
            // payload slot, and the boolean flags are all false here.
            SB.RunMicroprogram("MP_Dialogue", ocx.ctx_Rationale, null, null, null, false, false, false, false, false, null, false,
                 Assets.DialogueTree.Guardrails_DuringCarelessCryptCrash, null);
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                MusicLogic.FadeOut();
                // Queued after the dialogue, so the fade-out and the GlitchTilt value apply once
                // the queue reaches this block, not while the dialogue is shown.
                Globals.Flags.GlitchTilt = 69;
            });

            Floaters.DisplayBigText("[UNREADABLE EVENT OBJECT] \n\nEVENT DESCRIPTOR : \n\n'ACTIVE FIRMWARE CONTAINER HAS BEEN REMAPPED TO SWAP MEMORY'\n\n>");
            Floaters.DisplayBigText("[UNREADABLE EVENT OBJECT] \n\nEVENT DESCRIPTOR : \n\n'ACTIVE SURFACE CONTAINER HAS BEEN REMAPPED TO SWAP MEMORY'\n\n>");
            // The seed is read from SB.Rationale, not from ocx, when this text is built.
            Floaters.DisplayBigText($"[UNREADABLE EVENT OBJECT] \n\nEVENT DESCRIPTOR : \n\n'LAUNCHING C_SAFEMODE TO LOCATION SWAP/{SB.Rationale.State.SEED}.dmp'\n\n>");

            /* walking to cavern */
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                // The context changes back to WORLD and the left and top overlay lines are blanked
                // before the escape starts.
                ocx.ctx_Rationale.State.Context = GameContext.WORLD;
                AlwaysOnTop.BlankLeftLine();
                AlwaysOnTop.BlankTopLine();
                Task.Run(() =>
                {
                    // StartEscape runs on a pool thread, so this queued block returns without
                    // waiting for the whole escape flow to finish.
                    TRIGGER_MANY_CarelessFirmware_StartEscape.Invoke(ocx);
                });
            });
        };

        /// <summary>
        /// Marks the sector under the control entity as a paradox, switches to the unstable
        /// background and dark red colors, and turns on output glitching. It then runs the first
        /// cavern stage. The stage itself is called with IsParadox false, separate from the sector
        /// flag set here.
        /// </summary>
        public Action<OperationContext> TRIGGER_MANY_CarelessFirmware_StartEscape
        => (OperationContext ocx) => 
        {
            var pos = ocx.ctx_Rationale.GameCtx.GetControlEntity().Location;
            var sector = ocx.ctx_Rationale.State.GetSector(pos);
            sector.IsParadox = true;
            ActionFactory.SetAnimatedBackground(new() { Raster = GameEngine.Background_SubRaster, Name = "BG_Event_Unstable" });
            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.DarkRed);
            Globals.Flags.OutputGlitch = true;

            // Runs the first escape stage on map key CARELESSESCAPE with the given coordinate
            // pairs, run microprogram and music key. Time flow is allowed.
            CavernWorkFlow.RunFlow(ocx, "CARELESSESCAPE", new(24, 3), "MP_CavernRun", new(3, 2), "SystemUnstable", IsParadox: false, AllowTimeFlow: true);
        };

        /// <summary>
        /// Continues the chain with map CARELESSESCAPE2. The call shape is the same as the first
        /// stage; only the map key, coordinates and microprogram change from stage to stage.
        /// </summary>
        public Action<OperationContext> TRIGGER_INTERCONNECT_CARELESSESCAPE_4_4_Exit
        => (OperationContext ocx) => 
        {
            CavernWorkFlow.RunFlow(ocx, "CARELESSESCAPE2", new(24, 8), "MP_CavernRun", new(4, 2), "SystemUnstable", IsParadox: false, AllowTimeFlow: true);
        };

        /// <summary>
        /// Third stage: uses the tunnel microprogram with a (0, 0) pair.
        /// </summary>
        public Action<OperationContext> TRIGGER_INTERCONNECT_CARELESSESCAPE2_4_4_Exit
        => (OperationContext ocx) =>
        {
            CavernWorkFlow.RunFlow(ocx, "CARELESSESCAPE3", new(16, 3), "MP_TunnelRun", new(0, 0), "SystemUnstable", IsParadox: false, AllowTimeFlow: true);
        };

        /// <summary>
        /// Fourth stage: uses the climb microprogram.
        /// </summary>
        public Action<OperationContext> TRIGGER_INTERCONNECT_CARELESSESCAPE3_1_1_Exit
        => (OperationContext ocx) =>
        {
            CavernWorkFlow.RunFlow(ocx, "CARELESSESCAPE4", new(2, 7), "MP_ClimbRun", new(0, 10), "SystemUnstable", IsParadox: false, AllowTimeFlow: true);
        };

        /// <summary>
        /// Before the last stage, stops music, greys the screen, sets the slowdown flag and blocks
        /// the calling thread for 6666 ms. The final stage then runs with the frozen music key and
        /// time flow turned off.
        /// </summary>
        public Action<OperationContext> TRIGGER_INTERCONNECT_CARELESSESCAPE4_0_0_Exit
        => (OperationContext ocx) =>
        {
            MusicLogic.StopMusic();
            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.DarkGray);
            Globals.Jank.Bug_Slowdown = true;
            Thread.Sleep(6666);

            CavernWorkFlow.RunFlow(ocx, "CARELESSESCAPE5", new(4, 8), "MP_CavernRun", new(3, 8), "SystemFrozen", IsParadox: false, AllowTimeFlow: false);
        };

        /// <summary>
        /// Resets the cavern workflow and clears IsInCavern before the header update, so the header
        /// is redrawn outside the cavern. It then invokes the clearing trigger directly on the same
        /// context.
        /// </summary>
        public Action<OperationContext> TRIGGER_INTERCONNECT_CARELESSESCAPE5_4_7_Exit
        => (OperationContext ocx) =>
        {
            CavernWorkFlow.ResetWorkFlow();
            CavernWorkFlow.IsInCavern = false;
            AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);
            TRIGGER_ONCE_Mainline2_CarelessFirmwareCleared(ocx);
        };
    }
}
