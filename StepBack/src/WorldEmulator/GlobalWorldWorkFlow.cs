using StepBack.ActionFactories;
using StepBack.Models;
using StepBack.Rendering;
using System.Collections.Generic;
using System.Linq;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// What happens outside the party's area on a step, and the item actions that work anywhere:
    /// use, equip and the stat displays.
    /// </summary>
    public static class GlobalWorldWorkFlow
    {
        /// <summary>
        /// The characters of the other areas of the party's sector take their turn; the foreign
        /// sectors rest until the party comes near.
        /// </summary>
        public static void OrchestrateGlobalEntityActions(Rationale rat)
        {
            var areas = rat.GlobalCtx?.LocalSectorGlobalAreas;
            if (areas == null) return;
            foreach (var area in areas)
            {
                if (area?.entities == null) continue;
                var characters = area.entities.SelectMany(row => row).Where(it => it?.CharacterIdentity != null).ToList();
                foreach (var entity in characters)
                    LocalWorldWorkFlow.RunEntityTurn(rat, entity);
            }
        }

        /// <summary>
        /// Uses the payload item (or the first of a payload array) on the output entity (or on
        /// the input when there is none) by running the item's missions, and tells what changed.
        /// </summary>
        public static string EntityUse(OperationContext ocx)
        {
            var item = ocx.ctx_Payload as ItemEntity ?? (ocx.ctx_Payload as ItemEntity[])?.FirstOrDefault();
            var target = ocx.Output ?? ocx.Input;
            if (item == null || target == null) return null;
            var before = target.GetValue();
            foreach (var mission in (item.Missions ?? new List<string>()).Where(it => it != "MISSION_Use").ToArray())
                ActionFactory.FetchItemEntityAction(mission)?.Invoke(new OperationContext(ocx.ctx_Rationale, ocx.Input, target, item));
            var after = target.GetValue();
            if (after != before)
                return $"{target.GetName()} {(after > before ? "+" : "")}{after - before} ({item.GetNaturalName()})";
            return $"Used {item.GetNaturalName()} on {target.GetName()}";
        }

        /// <summary>
        /// The entity carries the item: it leaves the controlled entity's items (where the menu
        /// found it) and the entity's old carry goes back into them.
        /// </summary>
        public static void EntityEquip(Rationale rat, WorldEntity entity, ItemEntity item)
        {
            var control = rat?.GameCtx?.GetControlEntity() ?? entity;
            var bag = control.GetItems();
            bag.Remove(item);
            var old = entity.GetCarry();
            if (old != null && old.Name != "Nothing") bag.Add(old);
            entity.SetCarry(item);
        }

        public static void DisplayEntityEquip(WorldEntity entity, ItemEntity item)
        {
            Floaters.DisplayNotify($"{entity.GetName()} equips {item.GetNaturalName()}");
        }

        public static void DisplayItemStats(ItemEntity item)
        {
            Floaters.DisplayNotify($"{item.GetNaturalName()}: power {item.Power}, durability {item.Value}. {item.Description}");
        }

        public static void DisplayCharacterStats(CharacterEntity chara)
        {
            Floaters.DisplayNotify($"{chara.GetNaturalName()}: health {chara.Value}, carries {chara.Carry?.GetNaturalName() ?? "Nothing"}. {chara.Description}");
        }

        public static void DisplayTerrainStats(TerrainEntity terrain)
        {
            Floaters.DisplayNotify($"{terrain.GetNaturalName()}: {terrain.Value}. {terrain.Description}");
        }
    }
}
