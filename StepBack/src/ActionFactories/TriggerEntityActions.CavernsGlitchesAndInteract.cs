/*
 * Supplies named trigger actions for cavern runs, camera size, glitch levels, location thoughts,
 * entity interactions and the first mainline scene, each as a get-only property returning an
 * Action<OperationContext>. Cavern triggers form chains: a TRIGGER_MANY entry calls
 * CavernWorkFlow.EnterCavern with a lock check and two callbacks, and INTERCONNECT Stairs and Exit
 * triggers start further runs through RunFlow or end with GetCloverAndLeave or
 * ExitCleanToLocation. Bumps are routed by INTERACT_EntityCollision, which fetches each held
 * trigger by name through ActionFactory. Work that should happen after the current scene is passed
 * to ActionFactory.AddCodeInTransitionQueue instead of running at once.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using StepBack.Assets;
using StepBack.Assets.Microprograms.Interaction;
using StepBack.Game;
using StepBack.Game.Characters;
using StepBack.Game.Terrain;
using StepBack.Menus;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.Rendering.Voice;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories;

public partial class TriggerEntityActions {
	#region INTERCONNECT Triggers

	/// <summary>
	/// The teleport sound fires before RunFlow starts the next CAVERNHYPERDASH2 run, which takes
	/// the two points and the MP_TunnelRun microprogram name.
	/// </summary>
	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH2_4_0_Exit =>
		(ocx => {
			SfxLogic.FireSfx("VRUN_Teleport");
			
			CavernWorkFlow.RunFlow(ocx, "CAVERNHYPERDASH2",
				new Point(44, 3), "MP_TunnelRun", new Point(5, 0));
		});

	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH2_5_0_Exit =>
		(ocx => {
			SfxLogic.FireSfx("VRUN_Teleport");
			
			CavernWorkFlow.RunFlow(ocx, "CAVERNHYPERDASH2",
				new Point(4, 9), "MP_TunnelRun", new Point(6, 0));
		});

	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH2_6_0_Exit =>
		(ocx => {
			// Unlike the two earlier exits, this one resets the background to no image in dark
			// gray on black before switching to the CAVERNHYPERDASH3 map and MP_MegaRun.
			SB.SetBackground(null, ConsoleColor.DarkGray, ConsoleColor.Black);
			SfxLogic.FireSfx("VRUN_Teleport");
			
			CavernWorkFlow.RunFlow(ocx, "CAVERNHYPERDASH3",
				new Point(0, 11), "MP_MegaRun", new Point(1, 1));
		}); 

	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH3_1_0_Exit =>
		(ocx => {
			// GetCloverAndLeave takes this trigger's name, 2 and the location key. Its callback
			// replaces the Location_CavernLeftmost map marker with C_Cavern and the '≡' glyph.
			CavernWorkFlow.GetCloverAndLeave(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNHYPERDASH3_1_0_Exit),
				2,
				"Location_CavernLeftmost", () => {
					BatchEditing.ReplaceMapMarker(ocx, "Location_CavernLeftmost", "C_Cavern", '≡');
				});
		});

	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNHYPERDASH3_0_0_Exit =>
		(ocx => {
			// This exit repeats the 1_0 exit, arguments included, so both exits of
			// CAVERNHYPERDASH3 lead to the same leaving step.
			CavernWorkFlow.GetCloverAndLeave(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNHYPERDASH3_1_0_Exit),
				2,
				"Location_CavernLeftmost", () => {
					BatchEditing.ReplaceMapMarker(ocx, "Location_CavernLeftmost", "C_Cavern", '≡');
				});
		});

	public Action<OperationContext> TRIGGER_MANY_Cavern10 =>
		(ocx => {
			// The lock tested here is on the name that TRIGGER_INTERCONNECT_CAVERNCLIMB2_0_0_Exit
			// passes to GetCloverAndLeave, which ties this entrance to that final exit. The first
			// callback starts the CAVERNISOLATED run, and the second marks
			// Location_CavernUnluckyCorner.
			CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern10_Name"),
				UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNCLIMB2_0_0_Exit"), 11,
				() => {
					CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED",
						new Point(23, 11), "MP_CavernRun", new Point(0, 3));
				},
				() => {
					BatchEditing.ReplaceMapMarker(ocx, "Location_CavernUnluckyCorner", "C_Cavern", '≡');
				});
		});

	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_0_3_Exit =>
		(ocx => {
			// Leaves CAVERNISOLATED by its 0_3 exit to Location_CavernUnluckyCorner, the same
			// location that Cavern10 marks and that the CAVERNCLIMB2 exit returns to.
			CavernWorkFlow.ExitCleanToLocation(ocx, "Location_CavernUnluckyCorner");
		});

	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_0_3_Stairs =>
		(ocx => {
			// Going down the stairs sets the climbing background with light effects and shows the
			// quest banner, then runs CAVERNCLIMB2. This is the only RunFlow call in this file
			// that sets retroReary.
			SB.SetBackground("BG_JsPort_FIELD_ClimbingFlares",
				paper: ConsoleColor.DarkGreen, ink: ConsoleColor.Black, playLightFx: true);

			Floaters.DisplayQuestBanner(RNDSTR.GET("Caverns_ONCE_Cavern10_Name"), "Hard Limits");
			
			CavernWorkFlow.RunFlow(ocx, "CAVERNCLIMB2",
				new Point(30, 11), "MP_ClimbRun", new Point(0, 30),
				retroReary: true);
		});

	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNCLIMB2_0_16_Action =>
		(ocx => {
			MusicLogic.TransitionMusic("CavernClimb3");

			// The music changes at once. When a checkpoint exists, a pool task waits 6666 ms and
			// then writes the CavernClimb3 override onto both the running microprogram and that
			// checkpoint.
			if (CavernWorkFlow.lastCheckpoint != null) {
				Task.Run(() => {
					Thread.Sleep(6666);
					RunnerCommon.mpRef.overrideMusic = "CavernClimb3";
					CavernWorkFlow.lastCheckpoint.overrideMusic = "CavernClimb3";
				});
			}
		});

	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNCLIMB2_0_0_Exit =>
		(ocx => {
			// Final exit of CAVERNCLIMB2. It passes its own name, which is the name
			// TRIGGER_MANY_Cavern10 checks with IsLocked.
			CavernWorkFlow.GetCloverAndLeave(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNCLIMB2_0_0_Exit),
				2,
				"Location_CavernUnluckyCorner");
		});

	public Action<OperationContext> TRIGGER_MANY_Cavern6 =>
		(ocx => {
			// Follows the same pattern as Cavern10, but is keyed to the CAVERNLONG2 final exit and
			// Location_CavernTopLeftCorner. The run starts in the CAVERNISOLATED room whose 3_2
			// Exit and Stairs triggers follow.
			CavernWorkFlow.EnterCavern(ocx, RNDSTR.GET("Caverns_ONCE_Cavern6_Name"),
				UniqueTriggers.IsLocked(ocx.ctx_Rationale, "TRIGGER_INTERCONNECT_CAVERNLONG2_14_0_Exit"), 11,
				() => {
					CavernWorkFlow.RunFlow(ocx, "CAVERNISOLATED",
						new Point(23, 11), "MP_CavernRun", new Point(3, 2));
				},
				() => {
					BatchEditing.ReplaceMapMarker(ocx, "Location_CavernTopLeftCorner", "C_Cavern", '≡');
				});
		});

	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_3_2_Exit =>
		(ocx => {
			CavernWorkFlow.ExitCleanToLocation(ocx, "Location_CavernTopLeftCorner");
		});

	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNISOLATED_3_2_Stairs =>
		(ocx => {
			// Sets the line-graph background with light effects, then starts CAVERNLONG2 at (2,8)
			// with MP_LongRun.
			SB.SetBackground("BG_JsPort_FIELD_LineBarGraphBundles",
				paper: ConsoleColor.DarkCyan, ink: ConsoleColor.Black, playLightFx: true);
			
			Floaters.DisplayQuestBanner(RNDSTR.GET("Caverns_ONCE_Cavern10_Name"), "Sealed rooms");
			
			CavernWorkFlow.RunFlow(ocx, "CAVERNLONG2",
				new Point(2, 8), "MP_LongRun", new Point(0, 0));
		});

	public Action<OperationContext> TRIGGER_INTERCONNECT_CAVERNLONG2_14_0_Exit =>
		(ocx => {
			// Final exit of CAVERNLONG2. It passes its own name, which is the name
			// TRIGGER_MANY_Cavern6 checks.
			CavernWorkFlow.GetCloverAndLeave(ocx, nameof(TRIGGER_INTERCONNECT_CAVERNLONG2_14_0_Exit),
				2,
				"Location_CavernTopLeftCorner");
		});

	public Action<OperationContext> TRIGGER_MANY_Cavern13 =>
		(_ => {
			// Only a notice is shown. No state or map changes.
			Floaters.DisplayNotify("Cavern unimplemented");
		});

	public Action<OperationContext> TRIGGER_MANY_Cavern14 =>
		(_ => {
			Floaters.DisplayNotify("Cavern unimplemented");
		});

	public Action<OperationContext> TRIGGER_MANY_CavernXlTest =>
		(ocx => {
			// Goes straight to RunFlow without EnterCavern, so there is no lock check and no
			// marker callback.
			SB.SetBackground("BG_JsPort_FIELD_BlindingSuns",
				paper: ConsoleColor.Black, ink: ConsoleColor.DarkBlue, playLightFx: true);
			
			CavernWorkFlow.RunFlow(ocx, "CAVERNXLTEST",
				new Point(15, 10), "MP_BigRun", new Point(0, 0));
		});
	#endregion
	
	#region MANY Triggers

	public Action<OperationContext> TRIGGER_MANY_DisplaySmall =>
		(ocx => {
			var rat = ocx.ctx_Rationale;
			// The camera level is stored in the facts first, so it holds outside the world scene
			// as well. Only while SCENE_World is in front is it also copied into that scene's
			// package payload.
			rat.State.Facts.WorldCameraLevel = Rendering.DisplayLevel.SML;

			if (ActionFactory.CurrentForeground != "SCENE_World")
				return;
			ActionFactory.CurrentForegroundPackage.ctx_payload = rat.State.Facts.WorldCameraLevel;
		});

	public Action<OperationContext> TRIGGER_MANY_DisplayMedium =>
		(ocx => {
			var rat = ocx.ctx_Rationale;
			// Same steps as DisplaySmall, with the MID level.
			rat.State.Facts.WorldCameraLevel = Rendering.DisplayLevel.MID;

			if (ActionFactory.CurrentForeground != "SCENE_World")
				return;
			ActionFactory.CurrentForegroundPackage.ctx_payload = rat.State.Facts.WorldCameraLevel;
		});

	public Action<OperationContext> TRIGGER_MANY_DisplayBig =>
		(ocx => {
			var rat = ocx.ctx_Rationale;
			// Same steps as DisplaySmall, with the BIG level.
			rat.State.Facts.WorldCameraLevel = Rendering.DisplayLevel.BIG;

			if (ActionFactory.CurrentForeground != "SCENE_World")
				return;
			ActionFactory.CurrentForegroundPackage.ctx_payload = rat.State.Facts.WorldCameraLevel;
		});

	#endregion

	#region Debugging Symbols

	public Action<OperationContext> TRIGGER_DIALOGUE_Glitch0 =>
		(_ => {
			// Glitch triggers set two global flags. GlitchTilt takes the given level. OutputGlitch
			// is cleared here, left as it was by levels 1, 2, 4 and 8, and set by 16 and above.
			Globals.Flags.OutputGlitch = false;
			Globals.Flags.GlitchTilt = 0;
		});

	public Action<OperationContext> TRIGGER_DIALOGUE_Glitch1 =>
		(_ => {
			Globals.Flags.GlitchTilt = 1;
		});

	public Action<OperationContext> TRIGGER_DIALOGUE_Glitch2 =>
		(_ => {
			Globals.Flags.GlitchTilt = 2;
		});

	public Action<OperationContext> TRIGGER_DIALOGUE_Glitch4 =>
	(_ => {
		Globals.Flags.GlitchTilt = 4;
	});

	public Action<OperationContext> TRIGGER_DIALOGUE_Glitch8 =>
	(_ => {
		Globals.Flags.GlitchTilt = 8;
	});

	public Action<OperationContext> TRIGGER_DIALOGUE_Glitch16 =>
	(_ => {
		Globals.Flags.GlitchTilt = 16;
		Globals.Flags.OutputGlitch = true;
	});

	public Action<OperationContext> TRIGGER_DIALOGUE_Glitch32 =>
	(_ => {
		Globals.Flags.GlitchTilt = 32;
		Globals.Flags.OutputGlitch = true;
	});

	public Action<OperationContext> TRIGGER_DIALOGUE_Glitch69 =>
	(_ => {
		Globals.Flags.GlitchTilt = 69;
		Globals.Flags.OutputGlitch = true;
	});

	public Action<OperationContext> TRIGGER_DIALOGUE_GlitchMax =>
	(_ => {
		// The highest level: GlitchTilt becomes int.MaxValue, with OutputGlitch on.
		Globals.Flags.GlitchTilt = int.MaxValue;
		Globals.Flags.OutputGlitch = true;
	});
	#endregion
	
	#region LOCATION Triggers

	public Action<OperationContext> TRIGGER_LOCATION_EMPTYWORLD_0_0_36_12 =>
		(ocx => {
			// Location triggers only voice one line of thought for the control entity through
			// MetaLogger.Think.
			MetaLogger.Think(SB.Control, "The direction of this city has been left unattended lately.");
		});

	public Action<OperationContext> TRIGGER_LOCATION_EMPTYWORLD_0_0_18_5 =>
		(ocx => {
			MetaLogger.Think(SB.Control, "I am right on time. Let's bring everyone back home.");
		});
		
	public Action<OperationContext> TRIGGER_LOCATION_EMPTYWORLD_0_0_14_11 =>
		(ocx => {
			MetaLogger.Think(SB.Control, "All the stores are closed during portal hours.");
		});

	public Action<OperationContext> TRIGGER_LOCATION_EMPTYWORLD_0_0_18_12 =>
		(ocx => {
			MetaLogger.Think(SB.Control, "The city entrance is locked during portal hours.");
		});

	public Action<OperationContext> TRIGGER_LOCATION_BROKENHOUSE_0_0_28_11 =>
		(ocx => {
			MetaLogger.Think(SB.Control, "Exiting from the entrance doesn't seem to be an option.");
		});

	public Action<OperationContext> TRIGGER_LOCATION_BROKENHOUSE_0_0_39_6 =>
		(ocx => {
			MetaLogger.Think(SB.Control, "I found a new exit in the storage room.");
		});

	public Action<OperationContext> TRIGGER_LOCATION_BROKENHOUSE_1_0_26_5 =>
		(ocx => {
			MetaLogger.Think(SB.Control, "It seems like the faucet isn't working anymore.");
		});

	public Action<OperationContext> TRIGGER_LOCATION_BROKENHOUSE_1_1_26_6 =>
		(ocx => {
			MetaLogger.Think(SB.Control, "I understand that you are protecting me.");
		});

	public Action<OperationContext> TRIGGER_LOCATION_BROKENHOUSE_1_1_35_3 =>
		(ocx => {
			MetaLogger.Think(SB.Control, "I'm walking in circles.");
		});

	public Action<OperationContext> TRIGGER_LOCATION_BROKENHOUSE_2_2_23_4 =>
		(ocx => {
			MetaLogger.Think(SB.Control, "The diner table is very long.");
		});
	#endregion

	#region INTERACT Triggers

	/// <summary>
	/// A bumped entity's Interact: its held triggers run, each with the party's control and the
	/// bumped entity. A trigger name with no code shows the game's own message.
	/// </summary>
	public Action<OperationContext> INTERACT_EntityCollision =>
		(ocx => {
			// Triggers are read from ocx.Output, the bumped entity, in the order GetTriggers
			// returns them. Each found action gets a new OperationContext carrying the same
			// rationale, input and output. A name that is not found shows the message and the loop
			// moves on to the next trigger.
			foreach (var trigger in ActionFactory.GetTriggers(ocx.Output))
			{
				var action = ActionFactory.FetchTriggerEntityAction(trigger.Name);
				if (action == null)
					Floaters.DisplayLines("LITERALLY", RNDSTR.GET("System_TriggerNotFound").Replace("{trigger}", trigger.Name));
				else
					action(new OperationContext(ocx.ctx_Rationale, ocx.Input, ocx.Output));
			}
		});

	/// <summary>
	/// A bump by the control entity runs exactly the same code as any other entity bump.
	/// </summary>
	public Action<OperationContext> INTERACT_ControlCollision => INTERACT_EntityCollision;

	public Action<OperationContext> TRIGGER_MANY_InteractPortraitText =>
		(ocx => {
			var ch = ocx.Output.CharacterIdentity;
			// A missing identity, brain or TEXT string each ends the trigger quietly, before any
			// music or display change.
			if (ch == null)
				return;
			
			if (ch.Brain == null)
				return;
			
			// Get Text from the interacting entity
			var textObj = ActionFactory.GetBrainValue(ocx.Output, "TEXT");
			var text = textObj as string;
			if (text == null)
				return;

			// A carried element other than Neutral marks the text as unread. The flag is taken now
			// because the queued step below resets the carry.
			var unread = ch.Carry.Element != Element.Neutral;
			
			// Get and play the lore music for this entity
			var musicObj = ActionFactory.GetBrainValue(ocx.Output, "MUSIC");
			// When MUSIC holds a string, that music plays and is held until the queued step
			// releases it and recomputes the music.
			if (musicObj != null && musicObj is string music) {
				MusicLogic.PlayMusic(music);
				MusicLogic.HoldOnMusic(true);
			}
			
			// Print the text within a portrait of the character art
			Floaters.DisplayBigTextPortrait(text, ocx.Output);

			// Runs at the next transition. For unread text it refreshes the rationale, finds the
			// entity with the same Serial, sets the character's carry to Neutral and copies that
			// carry onto the found entity, if there is one. Colour and music are then recomputed
			// in every case.
			ActionFactory.AddCodeInTransitionQueue(new Action(() => {
				if (unread) {
					ocx.ctx_Rationale.Refresh();
					var ent = ocx.ctx_Rationale.State.GetAllEntities().FirstOrDefault(
						it => it.Serial == ch.Serial);
					
					var colorCore = ch.Carry.SetCarryElement(Element.Neutral);
					
					if (ent != null)
						ent.SetCarry(colorCore);
				}
				ColorLogic.UpdateColor(ocx.ctx_Rationale);
				MusicLogic.HoldOnMusic(false);
				MusicLogic.UpdateMusic(ocx.ctx_Rationale, false);
			}));
		});

	public Action<OperationContext> TRIGGER_MANY_PortalEntry =>
		(ocx => {
			// Hands the whole context to the MP_Portal microprogram.
			SB.RunMicroprogram("MP_Portal", extOcx: ocx);
		});
	
	public Action<OperationContext> TRIGGER_MANY_CoreInteract =>
		(ocx => {
			var thisCore = ocx.Output;
			var element = thisCore.GetElement();
			// Wishful cores get their own interact menu, and cores of every other element get the
			// InProd menu.
			var menu = element switch {
				Element.Wishful => MenuTemplates.Core_Wishful_INTERACT,
				_ => MenuTemplates.Core_InProd_INTERACT
			};
			
			var actor = ocx.ctx_Rationale.GameCtx.GetControlEntity();
			// The control entity becomes Input and the core becomes Output of the microprogram's
			// new context. The chosen menu is the last argument.
			SB.RunMicroprogram("MP_InteractCharacter", null, null, null, new OperationContext(
				ocx.ctx_Rationale, actor, thisCore), false, false, false, false, true, null, false, menu);

			// Local entity actions are orchestrated after the RunMicroprogram call returns.
			LocalWorldWorkFlow.OrchestrateLocalEntityActions(ocx.ctx_Rationale);
		});

	#endregion
	
	#region ROOT Triggers
	
	public Action<OperationContext> TRIGGER_ROOT_Mainline1_StartDebug =>
		(ocx => {
			// A shortened start: the voice stops, and the queued step links the outposts, enables
			// movement, menu and back, clears the paradox flag of sector (1,1) and places a
			// neutral signpost with text.
			VoiceLogic.StopVoice();

			ActionFactory.AddCodeInTransitionQueue(new Action(() => {
				BatchEditing.LinkAllSurfaceOutposts(ocx, "TRIGGER_ONCE_Mainline1_Backhouse");

				ocx.ctx_Rationale.State.Facts.CanMoveParty = true;
				ocx.ctx_Rationale.State.Facts.CanUseMenu = true;
				ocx.ctx_Rationale.State.Facts.CanUseBack = true;
				var initSect = ocx.ctx_Rationale.State.GetSector(1, 1);
				initSect.IsParadox = false;

				var backhouseSignpost = new WorldEntity(CharacterTemplates.Signpost);
				ocx.ctx_Rationale.State.PushEntity(backhouseSignpost, Locator.Get("Mainline1_BackhouseSignpost"));

				ActionFactory.SetBrainValue(backhouseSignpost, "TEXT",
					"Outsiders Backhouse \n\n" +
					"This outpost is reserved for outsiders protecting the city's backside plains.\n\n" +
					"- Stan, your outside operator. \n\n" +
					">");
				backhouseSignpost.SetElement(Element.Neutral);
			}));
		});

	public Action<OperationContext> TRIGGER_ROOT_Mainline1_Start =>
		(ocx => {
			// Global entity processing is switched off, and the paradox music is played and held
			// before the opening lines.
			Globals.Flags.ProcessGlobalEntities = false;
			MusicLogic.PlayMusic("SystemParadox");
			MusicLogic.HoldOnMusic(true);
			
			var spawnArtA = ocx.ctx_Rationale.State
				.GetEntity(Locator.Get("Mainline1_Artifact"));
			
			// A second artifact is pushed at the same locator as the existing one, with spawnArtA
			// as the third argument, and gets the one-time pickup trigger.
			var spawnArtB = new WorldEntity(TerrainTemplates.Artifact);
			ocx.ctx_Rationale.State
				.PushEntity(spawnArtB, Locator.Get("Mainline1_Artifact"), spawnArtA);
			
			ActionFactory.AddTrigger(spawnArtB, "TRIGGER_ONCE_Mainline1_PickupArtifact");

			VoiceLogic.StopVoice();
			Floaters.DisplayLines(
				"Mainline1_SimulationRoot_Line1",
				"WAIT",
				"Mainline1_SimulationRoot_Line2");
			
			var item3 = RNDSTR.GET("Mainline1_SimulationRoot_Line3");
			ActionFactory.AddCodeInTransitionQueue(new Action(() => {
				VoiceLogic.FireVoice("       " + item3, VoiceTemplates.Overhear);
			}));
			Floaters.DisplayLines("LITERALLY", item3);
			ActionFactory.AddCodeInTransitionQueue(new Action(() => {
				VoiceLogic.StopVoice();
			}));
			
			Floaters.DisplayLines("Mainline1_SimulationRoot_Line4");
			

			// The quest fields are filled from string keys for the first subquest.
			FactsManager.CurrentMainQuest = RNDSTR.GET("Mainline0_QUEST_Mainline");
			FactsManager.CurrentSubQuest = RNDSTR.GET("Mainline0_QUEST_Subquest1");
			FactsManager.CurrentQuestDescription = RNDSTR.GET("Mainline0_QUEST_Subquest1_Desc");
			FactsManager.CurrentQuestHint = RNDSTR.GET("Mainline0_QUEST_Subquest1_Hint");
			
			// Matches the debug start's queued setup, except that only movement is enabled. Menu
			// and back stay as they are, and sector (1,1) keeps its paradox flag.
			ActionFactory.AddCodeInTransitionQueue(new Action(() => {
				BatchEditing.LinkAllSurfaceOutposts(ocx, "TRIGGER_ONCE_Mainline1_Backhouse");
				
				ocx.ctx_Rationale.State.Facts.CanMoveParty = true;

				var backhouseSignpost = new WorldEntity(CharacterTemplates.Signpost);
				ocx.ctx_Rationale.State.PushEntity(backhouseSignpost, Locator.Get("Mainline1_BackhouseSignpost"));

				ActionFactory.SetBrainValue(backhouseSignpost, "TEXT",
					"Outsiders Backhouse \n\n" +
					"This outpost is reserved for outsiders protecting the city's backside.\n\n" +
					"- Stan, your outside operator. \n" +
					">");
				backhouseSignpost.SetElement(Element.Neutral);
			}));
		});

	#endregion
}
