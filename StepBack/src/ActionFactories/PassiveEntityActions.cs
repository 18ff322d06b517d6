/*
 * Passive effect handlers, each an Action<OperationContext> whose name gives its trigger. Each
 * reads the passive's holder from ocx.Input, or the defender from ocx.Output in the AFTERDEFENSE
 * handlers. They act on the enemy party slots, the parallel EnemyWaiting array, or the world
 * state. Several consume themselves by removing the item carrying their own name from the holder,
 * which makes them one-shot or ends them on a roll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using StepBack.Game.Terrain;

namespace StepBack.ActionFactories
{
	public class PassiveEntityActions
	{
		/// <summary>
		/// Needs both a free cell around the control entity and an empty enemy slot, otherwise
		/// nothing happens. The holder's character is cloned as "Bloated" with 69% of its value, so
		/// 100 becomes 69.
		/// </summary>
		public Action<OperationContext> PASSIVE_ONBATTLESTART_Decompress => (ocx) =>
		{
			var ownerEn = ocx.ctx_Rationale.GameCtx.GetControlEntity();
			var passiveObject = ocx.Input;
			var adjacentFreeSpots = LocalWorldWorkFlow.GetSurroundingFreeSpots(ocx.ctx_Rationale.State, ownerEn);
			if (adjacentFreeSpots.Count > 0 && ocx.ctx_Rationale.GameCtx.EnemyParty.Any(it => it == null))
			{
				passiveObject.GetItems().RemoveAll(it => it.Name == "PASSIVE_ONBATTLESTART_Decompress");
				var bloated = new WorldEntity((CharacterEntity)passiveObject.CharacterIdentity.Clone());
				// A fresh serial keeps the clone apart from its source, since other handlers find
				// party slots by comparing Serial.
				bloated.CharacterIdentity.Serial = Globals.Ctx.UniqueSerial;
				bloated.CharacterIdentity.Name = "Bloated";
				var og_val = passiveObject.GetValue();
				bloated.SetValue(og_val * 0.69);
				var spot = adjacentFreeSpots.First();
				var spotEn = ocx.ctx_Rationale.State.GetEntity(spot);
				ocx.ctx_Rationale.State.PushEntity(bloated, spot, spotEn);
				if (BattleWorkFlow.RequestBattleSlot(bloated, 6, false, true, ocx.ctx_Rationale))
				{
					Floaters.DisplayNotify($"{ocx.Input.GetName()} has decompressed itself.");
				}
				bloated.CharacterIdentity?.Missions.Insert(0, "MISSION_Fight");

				// Next(100) gives 0 to 99, so below 15 is a 15% chance. The queued re-run checks
				// free cells and empty slots again, so the chain stops when either runs out.
				var rng = SB.T_Random.Next(100);
				if (rng < 15)
				{
					ActionFactory.AddCodeInTransitionQueue(() =>
					{
						PASSIVE_ONBATTLESTART_Decompress(ocx);
					});
				}
			}
		};

		/// <summary>
		/// Moves up to one active follower from the area into each empty enemy slot, taking the
		/// cells around the control entity in order. It stops when followers or free cells run out,
		/// and it notifies and consumes the passive only once.
		/// </summary>
		public Action<OperationContext> PASSIVE_ONBATTLESTART_Rally => (ocx) =>
		{
			var ownerEn = ocx.ctx_Rationale.GameCtx.GetControlEntity();
			var passiveObject = ocx.Input;
			var area = ocx.ctx_Rationale.State.GetArea(passiveObject.Location);
			var enemyParty = ocx.ctx_Rationale.GameCtx.EnemyParty;

			var haveSendFriendlies = false;

			var friendlies = LocalWorldWorkFlow.FindEntitiesActivelyFollowing(area);
			var spots = LocalWorldWorkFlow.GetSurroundingFreeSpots(ocx.ctx_Rationale.State, ownerEn);
			if (friendlies.Count > 0 && spots.Count > 0 && enemyParty.Any(it => it == null))
			{
				for (var slot = 0; slot < enemyParty.Length; slot++)
				{
					var current = enemyParty[slot];
					if (current == null)
					{
						// friendlies and spots are used as queues: read the head, then
						// RemoveAt(0).
						var friendly = friendlies.FirstOrDefault();

						if (friendly == null) break; // exit when we didnt get one
						if (spots.Count == 0) break; // exit when there are no more free spots
						if (!haveSendFriendlies)
						{
							Floaters.DisplayNotify($"{passiveObject.GetName()} is rallying its friends.");
							passiveObject.GetItems().RemoveAll(it => it.Name == "PASSIVE_ONBATTLESTART_Rally");
							haveSendFriendlies = true;
						}

						friendlies.RemoveAt(0);
						var spot = spots.First();
						spots.RemoveAt(0);
						// Puts back whatever the follower was standing on, or Air if it held
						// nothing. Then it stores the target cell's current entity as the new hold
						// before the follower overwrites that cell.
						var friendly_hold = friendly.WorldHold ?? new WorldEntity(TerrainTemplates.Air);
						ocx.ctx_Rationale.State.PushEntity(friendly_hold, friendly.Location);
						var spotEn = ocx.ctx_Rationale.State.GetEntity(spot) ?? new WorldEntity(TerrainTemplates.Air);
						friendly.WorldHold = spotEn;
						ocx.ctx_Rationale.State.PushEntity(friendly, spot);
					}
				}
			}
		};

		/// <summary>
		/// Sets every occupied enemy slot's wait to 17, the same value the attack-again handler
		/// uses.
		/// </summary>
		public Action<OperationContext> PASSIVE_ONDEATH_Inspire => (ocx) =>
		{
			var enemyParty = ocx.ctx_Rationale.GameCtx.EnemyParty;
			for (var slot = 0; slot < enemyParty.Length; slot++)
			{
				var current = enemyParty[slot];
				if (current != null)
					ocx.ctx_Rationale.GameCtx.EnemyWaiting[slot] = 17;

			}
		};

		public Action<OperationContext> PASSIVE_BEFOREATTACK_Blinded => (ocx) =>
		{
			var passiveObject = ocx.Input;
			var rng = SB.T_Random.Next(100);
			// 69 of the 100 rolls skip the holder's evaluation. On any other roll the passive is
			// removed, so the blindness lasts until the first failed roll.
			if (rng < 69)
			{
				BattleWorkFlow.PassiveCausedSkipEvaluation = true;
				Floaters.DisplayNotify($"{passiveObject.GetName()} can't see its target");
			}
			else
			{
				passiveObject.GetItems().RemoveAll(it => it.Name == "PASSIVE_BEFOREATTACK_Blinded");
			}

		};

		public Action<OperationContext> PASSIVE_AFTERATTACK_AggressiveAttackAgain => (ocx) =>
		{
			var enemyParty = ocx.ctx_Rationale.GameCtx.EnemyParty;
			for (var slot = 0; slot < enemyParty.Length; slot++)
			{
				var current = enemyParty[slot];
				if (current != null && current.Serial == ocx.Input.Serial)
				{
					var rng = SB.T_Random.Next(100);
					// Only the slot whose serial matches the attacker gets the 69% chance of the
					// wait set to 17.
					if (rng < 69) ocx.ctx_Rationale.GameCtx.EnemyWaiting[slot] = 17;
				}
			}
		};

		public Action<OperationContext> PASSIVE_AFTERDEFENSE_AggressiveEnemyWaiting => (ocx) =>
		{
			var enemyParty = ocx.ctx_Rationale.GameCtx.EnemyParty;
			for (var slot = 0; slot < enemyParty.Length; slot++)
			{
				var current = enemyParty[slot];
				if (current != null && current.Serial == ocx.Output.Serial)
				{
					// Matches the defender through ocx.Output and adds 4 to its wait. The next
					// handler adds only 1.
					ocx.ctx_Rationale.GameCtx.EnemyWaiting[slot] += 4;
				}
			}
		};

		public Action<OperationContext> PASSIVE_AFTERDEFENSE_FasterEnemyWaiting => (ocx) =>
		{
			var enemyParty = ocx.ctx_Rationale.GameCtx.EnemyParty;
			for (var slot = 0; slot < enemyParty.Length; slot++)
			{
				var current = enemyParty[slot];
				if (current != null && current.Serial == ocx.Output.Serial)
				{
					ocx.ctx_Rationale.GameCtx.EnemyWaiting[slot]++;
				}
			}
		};

		public Action<OperationContext> PASSIVE_ONDEATH_CharacterRescue => (ocx) =>
		{
			var r = ocx.ctx_Rationale;
			var ownerEn = r.GameCtx.GetControlEntity();
			var passiveObject = ocx.Input;
			var toSet = string.Empty;

			// Only these four holder names map to a rescue target. Any other name leaves toSet
			// unchanged, so the trigger string gets no target suffix.
			switch (passiveObject.GetName())
			{
				case "Treeser":
					toSet = "FriendTree";
					break;
				case "Tulis":
					toSet = "Jeweller";
					break;
				case "Nazul":
					toSet = "Commander";
					break;
				case "Ander":
					toSet = "Beastman";
					break;
				default: break;
			}


			var eventTomake = $"TRIGGER_ONCE_Rescue_{toSet}";
			// Stored rather than run, so the trigger takes effect when the battle ends.
			ActionFactory.BattleEndTakeoverTrigger = eventTomake;
		};

		public Action<OperationContext> PASSIVE_ONMOVE_WaitSafeLocation => (ocx) =>
		{

			var r = ocx.ctx_Rationale;
			var ownerEn = r.GameCtx.GetControlEntity();

			var items = ownerEn.GetItems();
			ItemEntity waitItem = null;
			foreach (var item in items)
				if (item.Name == "PASSIVE_ONMOVE_WaitSafeLocation")
				{
					waitItem = item;
					break;
				}
			if (waitItem == null)
				return;

			// A countdown on the item's Value. With Value 2, two moves only decrement it, and the
			// third move checks the surroundings.
			if (waitItem.Value > 0)
			{
				waitItem.Value--;
				return;
			}

			var loc = ownerEn.Location;

			// If a move gives no location, the owner's own cell is checked in its place.
			var left  = r.State.GetEntity(loc.TryMoveLeft().GetValueOrDefault(loc));
			var right = r.State.GetEntity(loc.TryMoveRight().GetValueOrDefault(loc));
			var up    = r.State.GetEntity(loc.TryMoveUp().GetValueOrDefault(loc));
			var down  = r.State.GetEntity(loc.TryMoveDown().GetValueOrDefault(loc));

			var SafeLocation = true;

			if (left is not null && left.CharacterIdentity?.Side == CharacterSide.ENEMY) SafeLocation = false;
			if (right is not null && right.CharacterIdentity?.Side == CharacterSide.ENEMY) SafeLocation = false;
			if (up is not null && up.CharacterIdentity?.Side == CharacterSide.ENEMY) SafeLocation = false;
			if (down is not null && down.CharacterIdentity?.Side == CharacterSide.ENEMY) SafeLocation = false;

			// Any enemy among the four orthogonal neighbours restarts the countdown at 4 moves.
			if (!SafeLocation)
			{
				waitItem.Value = 4;
				return;
			}

			ownerEn.GetItems().Remove(waitItem);
			var scheduledTrigger = FactsManager.Get(FactsManager.GENERAL_SCHEDULEDTRIGGER, r);
			// The scheduled trigger is read and cleared before its action runs. If no action is
			// found for it, the item and the trigger are both already gone.
			FactsManager.Set(FactsManager.GENERAL_SCHEDULEDTRIGGER, null, r);


			var action = ActionFactory.FetchTriggerEntityAction(scheduledTrigger);
			if (action is null)
				return;
			action(ocx);
		};

	}
}
