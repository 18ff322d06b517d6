/*
 * Holds the party and battle state that travels with a WorldState. It keeps three enemy slots and
 * three friendly slots, each with a waiting value at the same index, plus the last direction key
 * and the recent triggers. The control entity is the first friendly member whose missions include
 * "MISSION_EvalUserActions". Initialize gives that mission to Simon, and Rearm and
 * CurrentPartyLocation find the player through it. Ceras serializes the public fields and
 * properties, and Clone copies the state deeply.
 */
using Ceras;
using StepBack.Game.Characters;
using StepBack.WorldEmulator;
using System;

namespace StepBack.Game
{
	[Serializable]
	[MemberConfig(TargetMember.PublicFields | TargetMember.PublicProperties, ReadonlyFieldHandling.ExcludeFromSerialization)]
	public class GameState : ICloneable
	{
		/// <summary>
		/// Each Waiting array matches its Party array by index, so slot i in one refers to slot i
		/// in the other.
		/// </summary>
		public int EnemyIntensity = 1;
		public int EnemyHits = 0;
		public int EnemiesDefeated = 0;

		public int[] EnemyWaiting = new int[3];
		public int[] FriendlyWaiting = new int[3];

		public WorldEntity[] EnemyParty = new WorldEntity[3];
		public WorldEntity[] FriendlyParty = new WorldEntity[3];

		public ConsoleKey LastDirectionKey = ConsoleKey.Enter;

		public List<(string,WorldEntity)> LastTriggers = new List<(string, WorldEntity)>();

		public object Clone()
		{
			var clone = new GameState();

			clone.EnemyIntensity = this.EnemyIntensity;
			clone.EnemyHits = this.EnemyHits;
			clone.LastDirectionKey = this.LastDirectionKey;


			// Each slot is cloned on its own, and the ?. keeps empty slots null. The array lengths
			// come from the source rather than a fixed 3.
			clone.EnemyWaiting = (int[])this.EnemyWaiting.Clone();
			clone.FriendlyWaiting = (int[])this.FriendlyWaiting.Clone();

			int e_len = this.EnemyParty.Length;
			clone.EnemyParty = new WorldEntity[e_len];

			for (int i = 0; i < e_len; i++) clone.EnemyParty[i] = (WorldEntity)this.EnemyParty[i]?.Clone();

			int f_len = this.FriendlyParty.Length;
			clone.FriendlyParty = new WorldEntity[f_len];

			for (int i = 0; i < f_len; i++) clone.FriendlyParty[i] = (WorldEntity)this.FriendlyParty[i]?.Clone();

			// The trigger entities are cloned, while the name strings are shared. A null list
			// stays null in the clone.
			if (this.LastTriggers != null)
			{
				int lt_len = this.LastTriggers.Count;
				(string, WorldEntity)[] lt = new (string, WorldEntity)[lt_len];

				for (int i = 0; i < lt_len; i++)
				{
					var name = this.LastTriggers[i].Item1;
					var entity = (WorldEntity)this.LastTriggers[i].Item2?.Clone();
					lt[i] = (name, entity);
				}

				clone.LastTriggers = new List<(string, WorldEntity)>(lt);
			}
			else clone.LastTriggers = null;

			return clone;
		}

		public WLoc CurrentPartyLocation
		{
			get
			{
				// If no member has the control mission, GetControlEntity returns null and this
				// property throws a NullReferenceException.
				return GetControlEntity().Location;
			}
		}

		public static GameState Initialize(WorldState state)
		{
			state.Context = GameContext.MAINMENU;
			state.FirmwareContext = ProviderFirmwareContext.SURFACE;

			var gs = new GameState();

			gs.EnemyParty[0] = null;
			gs.EnemyParty[1] = null;
			gs.EnemyParty[2] = null;

			gs.FriendlyParty[0] = new WorldEntity(CharacterTemplates.Simon);

			// This mission is what GetControlEntity looks for, so it must be set before the call
			// below. Otherwise the control entity would be null.
			gs.FriendlyParty[0].CharacterIdentity.Missions = new List<string>() { "MISSION_EvalUserActions" };

			var simon_spawn_location = Locator.Get("Mainline1_SimonSpawn");

			var simon_e = state.GetEntity(simon_spawn_location);
			var control_e = gs.GetControlEntity();
			state.PushEntity(control_e, simon_spawn_location, simon_e);


			// The surface is prepared only after the control entity has been placed at Simon's
			// spawn point.
			BatchEditing.PrepareSurface(state, gs);

			return gs;
		}

		public static GameState Rearm(Rationale oldRat, WorldState newState, ProviderFirmwareContext pfc)
		{
			GameContext context = GameContext.WORLD;

			// Battle variables are reset on the old rationale before its GameState object is
			// reused below.
			BattleWorkFlow.ResetBattleVariables(oldRat);

			newState.Context = context;
			oldRat.State.FirmwareContext = pfc;
			newState.FirmwareContext = pfc;

			GameState gs = oldRat.State.GameState;

			// The Facts object is shared with the old state, not copied, so clearing KnownPOI also
			// clears it for the old state.
			newState.Facts = oldRat.State.Facts;

			newState.Facts.KnownPOI.Clear();

			gs.LastTriggers.Clear();

			WLoc spawn;

			switch (pfc)
			{
				case ProviderFirmwareContext.PROD:
					spawn = Locator.Get("Mainline1_GlennRescueLocation");
					BatchEditing.PrepareProdWorld(newState);
					break;

				case ProviderFirmwareContext.CARELESS:
					spawn = Locator.Get("Firmware_CarelessSpawn");
					BatchEditing.PrepareCarelessDungeonWorld(newState);
					break;

				case ProviderFirmwareContext.TALKATIVE:
					spawn = Locator.Get("Firmware_TalkativeSpawn");
					BatchEditing.PrepareTalkativeDungeonWorld(newState);
					break;

				case ProviderFirmwareContext.WISHFUL:
					spawn = Locator.Get("Firmware_WishfulSpawn");
					BatchEditing.PrepareWishfulDungeonWorld(newState);
					break;

				case ProviderFirmwareContext.UNLUCKY:
					spawn = Locator.Get("Firmware_UnluckySpawn");
					BatchEditing.PrepareUnluckyDungeonWorld(newState);
					break;

				default:
					// Any other context, such as SURFACE, returns the state without preparing the
					// world or placing the control entity. The Context and FirmwareContext set
					// above still stay changed.
					return gs;
			}

			var dungeon_glenn_e = newState.GetEntity(spawn);

			var control_e = gs.GetControlEntity();
			newState.PushEntity(control_e, spawn, dungeon_glenn_e);

			return gs;
		}

		public WorldEntity GetControlEntity()
		{
			// Empty slots and members with no identity are skipped. If several members carry the
			// mission, the lowest index wins.
			for (int i = 0; i < 3; i++)
			{
				if (FriendlyParty[i] == null) continue;
				if (FriendlyParty[i].CharacterIdentity == null) continue;
				if (FriendlyParty[i].CharacterIdentity.Missions.Contains("MISSION_EvalUserActions")) return FriendlyParty[i];
			}

			return null;
		}

		public WorldEntity GetPartyEntity(string name)
		{
			// Only the friendly party is searched, and the first member whose name matches is
			// returned.
			for (int i = 0; i < 3; i++) if (FriendlyParty[i]?.GetName() == name) return FriendlyParty[i];
			return null;
		}

		public int GetEntityWait(WorldEntity entity)
		{
			int i = 0;

			// Friendly members are checked before enemies, so a serial found in both parties
			// returns the friendly waiting value. If the serial is in neither party, the method
			// returns -1.
			while (i < 3)
			{
				var item = FriendlyParty[i];

				if (item == null) { }
				else
				if (item.Serial == entity.Serial)
					return FriendlyWaiting[i];

				i++;
			}

			for (int e = 0; e < 3; e++)
			{
				var item = EnemyParty[e];

				if (item == null) { }
				else
				if (item.Serial == entity.Serial)
					return EnemyWaiting[e];
			}


			return -1;

		}

		internal bool IsInAnyParty(WorldEntity target)
		{
			// Entities are matched by Serial rather than by reference, so a clone of a party
			// member also counts as being in the party.
			for (int i = 0; i < 3; i++)
			{
				var e = EnemyParty[i];
				if (e != null)
					if (e.Serial == target.Serial) return true;
			}

			for (int i = 0; i < 3; i++)
			{
				var e = FriendlyParty[i];
				if (e != null)
					if (e.Serial == target.Serial) return true;
			}

			return false;
		}
	}
}
