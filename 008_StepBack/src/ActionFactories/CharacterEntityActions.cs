using System;
using System.Collections.Generic;
using System.Linq;

using StepBack.Rendering;
using StepBack.WorldEmulator;
using StepBack.Game;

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
    }
}
