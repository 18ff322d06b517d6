using System;
using System.Collections.Generic;
using System.Linq;

using StepBack.Rendering;
using StepBack.WorldEmulator;
using StepBack.Game;
using StepBack.Game.Characters;
using StepBack.Game.Terrain;

namespace StepBack.ActionFactories
{
    /// <summary>
    /// Character-level actions, registered by ActionFactory.PreloadActions under their property
    /// names and fetched with ActionFactory.FetchCharacterEntityAction.
    /// </summary>
    public class CharacterEntityActions
    {
        /// <summary>
        /// MISSION_Salvage: the payload item (or the first of an item array) is deconstructed and
        /// its self-salvage value is added to the durability of the character's carry weapon.
        /// </summary>
        public Action<OperationContext> MISSION_Salvage => (ocx) =>
        {
            // The target is preferred, and the acting entity is used when there is none.
            var entity = ocx.Output ?? ocx.Input;
            if (entity == null)
                return;
            ItemEntity[] items = ocx.ctx_Payload as ItemEntity[];
            if (items == null && ocx.ctx_Payload is ItemEntity item)
                items = new[] { item };
            if (items == null || items.Length == 0)
                return;

            var carry = entity.GetCarry();
            if (carry == null || carry.Name == "Nothing")
            {
                Floaters.DisplayNotify(entity.GetName() + " has no carry weapon to repair");
                return;
            }

            var lines = new List<string>();
            foreach (var salvaged in items)
            {
                int gain = MaterialLogic.GetSelfSalvageValue(salvaged);
                carry.Value += gain;
                entity.GetItems().Remove(salvaged);
                lines.Add($"{entity.GetName()} salvaged [{salvaged.GetNaturalName()}]: +{gain} DUR to [{carry.GetNaturalName()}]");
            }
            Floaters.DisplayNotify(string.Join("\n", lines));
        };

        /// <summary>
        /// MISSION_MoveSteps: the character takes the next key of its Steps and moves by it; the
        /// mission is dropped once no step is left.
        /// </summary>
        public Action<OperationContext> MISSION_MoveSteps => (ocx) =>
        {
            var chara = ocx.Input?.CharacterIdentity;
            if (chara == null)
                return;
            if (chara.Steps != null && chara.Steps.Count > 0)
            {
                var key = chara.Steps[0];
                chara.Steps.RemoveAt(0);
                WorldManipulation.Move(ocx.ctx_Rationale, ocx.Input, key, ocx.Input.Location);
            }
            if (chara.Steps == null || chara.Steps.Count == 0)
                chara.Missions.Remove("MISSION_MoveSteps");
        };

        /// <summary>
        /// MISSION_Fight: while no battle runs, a character next to the player asks for its battle
        /// slot again, as FindAndAttackPlayer does.
        /// </summary>
        public Action<OperationContext> MISSION_Fight => (ocx) =>
        {
            var rat = ocx.ctx_Rationale;
            var player = rat.GameCtx.GetControlEntity();
            if (ocx.Input?.CharacterIdentity == null || player == null || rat.State.Context == GameContext.BATTLE)
                return;
            if (WorldManipulation.isNeighborEntity(ocx.Input, player))
                BattleWorkFlow.RequestBattleSlot(ocx.Input, 6, false, false, rat);
        };

        /// <summary>
        /// WISH_FindAndAttackPlayerBad: the shortest sight (4) and the widest path deviance (40).
        /// </summary>
        public Action<OperationContext> WISH_FindAndAttackPlayerBad => (ocx) => CommonCharacterWishes.FindAndAttackPlayer(ocx, 40, 4);

        /// <summary>
        /// WISH_FindAndAttackPlayerMedium: sight 4, path deviance 30.
        /// </summary>
        public Action<OperationContext> WISH_FindAndAttackPlayerMedium => (ocx) => CommonCharacterWishes.FindAndAttackPlayer(ocx, 30, 4);

        /// <summary>
        /// WISH_FindAndAttackPlayerBest: sight 5, path deviance 20.
        /// </summary>
        public Action<OperationContext> WISH_FindAndAttackPlayerBest => (ocx) => CommonCharacterWishes.FindAndAttackPlayer(ocx, 20, 5);

        /// <summary>
        /// WISH_FindAndAttackPlayerDemon: sight 5 and the straightest paths (deviance 15).
        /// </summary>
        public Action<OperationContext> WISH_FindAndAttackPlayerDemon => (ocx) => CommonCharacterWishes.FindAndAttackPlayer(ocx, 15, 5);

        /// <summary>
        /// WISH_PassiveAttackPlayer: no chase; a character next to the player asks for a battle on
        /// the terms of FindAndAttackPlayer (not while fighting, not against a player worth over
        /// ten times an enemy, nor a Ghost).
        /// </summary>
        public Action<OperationContext> WISH_PassiveAttackPlayer => (ocx) =>
        {
            var chara = ocx.Input?.CharacterIdentity;
            var rat = ocx.ctx_Rationale;
            var player = rat.GameCtx.GetControlEntity();
            if (chara == null || player == null || chara.Missions.Contains("MISSION_Fight"))
                return;
            if (!WorldManipulation.isNeighborEntity(ocx.Input, player))
                return;
            bool isEnemy = chara.Side != player.CharacterIdentity.Side && (chara.Value * 10L) < player.GetValue();
            if (isEnemy || player.CharacterIdentity?.Name == "Ghost")
                return;
            if (BattleWorkFlow.RequestBattleSlot(ocx.Input, 6, false, false, rat))
            {
                chara.Missions.Remove("MISSION_MoveSteps");
                chara.Missions.Insert(0, "MISSION_Fight");
            }
        };

        /// <summary>
        /// WISH_MoveRoamAround: a random step, into any area.
        /// </summary>
        public Action<OperationContext> WISH_MoveRoamAround => (ocx) => CommonCharacterMissions.RoamAround(ocx);

        /// <summary>
        /// WISH_MoveStayInArea: a random step that stays in the character's sector (patrols).
        /// </summary>
        public Action<OperationContext> WISH_MoveStayInArea => (ocx) => CommonCharacterMissions.RoamAround(ocx, true);

        /// <summary>
        /// WISH_MoveRoamAndDropItems: a random step; one turn in ten, when it stands on no item, the
        /// character first puts one of its plain items under itself, so its next step leaves the
        /// item on the ground (WorldState.MoveEntity puts back what the mover held).
        /// </summary>
        public Action<OperationContext> WISH_MoveRoamAndDropItems => (ocx) =>
        {
            var entity = ocx.Input;
            var rnd = ocx.ctx_Rationale.State.rnd;
            var plain = entity.GetItems().Where(it => !it.IsSpecialItem()).ToList();
            if (plain.Count > 0 && entity.WorldHold?.ItemIdentity == null && rnd.Next(10) == 0)
            {
                var item = plain[rnd.Next(plain.Count)];
                entity.GetItems().Remove(item);
                entity.WorldHold = new WorldEntity(item) { WorldHold = entity.WorldHold, Location = entity.Location };
            }
            CommonCharacterMissions.RoamAround(ocx);
        };

        /// <summary>
        /// WISH_HonorCorallium: a tick of the Corallium hivemind (which may swap this wish for
        /// WISH_HonorPalladium).
        /// </summary>
        public Action<OperationContext> WISH_HonorCorallium => (ocx) =>
        {
            if (ocx.Input?.CharacterIdentity != null)
                Corallium.TickHivemind(ocx, ocx.Input.CharacterIdentity);
        };

        /// <summary>
        /// WISH_HonorPalladium: a tick of the Palladium hivemind (which may swap this wish for
        /// WISH_HonorCorallium).
        /// </summary>
        public Action<OperationContext> WISH_HonorPalladium => (ocx) =>
        {
            if (ocx.Input?.CharacterIdentity != null)
                Palladium.TickHivemind(ocx, ocx.Input.CharacterIdentity);
        };

        /// <summary>
        /// WISH_ForceEvolve: the character takes its next Corallium form; the wish is dropped when
        /// it is still there (a form without a next one keeps its wishes).
        /// </summary>
        public Action<OperationContext> WISH_ForceEvolve => (ocx) =>
        {
            var chara = ocx.Input?.CharacterIdentity;
            if (chara == null)
                return;
            Corallium.EvolveCorallium(chara);
            chara.Wishes.Remove("WISH_ForceEvolve");
        };

        /// <summary>
        /// WISH_BecomeBlob: BadData turns into a Blob.
        /// </summary>
        public Action<OperationContext> WISH_BecomeBlob => (ocx) => Become(ocx, CharacterTemplates.Blob);

        /// <summary>
        /// WISH_BecomeCritter: BadData turns into one of the critters that only fight when met
        /// (Blerb, Null, Pathivore or Dropper), drawn with the state's random.
        /// </summary>
        public Action<OperationContext> WISH_BecomeCritter => (ocx) =>
        {
            switch (ocx.ctx_Rationale.State.rnd.Next(4))
            {
                case 0: Become(ocx, CharacterTemplates.Blerb); break;
                case 1: Become(ocx, CharacterTemplates.Null); break;
                case 2: Become(ocx, CharacterTemplates.Pathivore); break;
                default: Become(ocx, CharacterTemplates.Dropper); break;
            }
        };

        /// <summary>
        /// WISH_BecomeAir: BadData leaves the world; what it stood on takes its place.
        /// </summary>
        public Action<OperationContext> WISH_BecomeAir => (ocx) =>
        {
            var entity = ocx.Input;
            if (entity?.CharacterIdentity == null)
                return;
            ocx.ctx_Rationale.State.PushEntity(entity.WorldHold ?? new WorldEntity(TerrainTemplates.Air), entity.Location);
        };

        /// <summary>
        /// WISH_Reboot: a party member at 0 comes back at half its max health, as Revive does; the
        /// wish is dropped.
        /// </summary>
        public Action<OperationContext> WISH_Reboot => (ocx) =>
        {
            var entity = ocx.Input;
            if (entity?.CharacterIdentity == null)
                return;
            if (entity.GetValue() <= 0)
                entity.SetValue(LimiterLogic.GetCharacterMaxHealth(entity.CharacterIdentity) / 2);
            entity.GetWishes().Remove("WISH_Reboot");
        };

        /// <summary>
        /// The character takes the template's traits, keeping its serial, carry and items (as a
        /// Corallium Central spawn does).
        /// </summary>
        static void Become(OperationContext ocx, CharacterEntity next)
        {
            var actor = ocx.Input?.CharacterIdentity;
            if (actor == null)
                return;
            long serial = actor.Serial;
            ItemEntity carry = actor.Carry;
            List<ItemEntity> items = actor.Items;
            CharacterEntity.TransferTraits(next, actor);
            actor.Serial = serial;
            actor.Carry = carry;
            actor.Items = items;
        }
    }
}
