using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// What happens in the party's area on a step: the party's and the local entities' wishes and
    /// missions, collisions, the world menu's actions, vision and teleports.
    /// </summary>
    public static class LocalWorldWorkFlow
    {
        /// <summary>
        /// Runs one entity's turn: every wish, then the head of its mission list (missions are
        /// pushed at the front, so the head is the newest).
        /// </summary>
        internal static void RunEntityTurn(Rationale rat, WorldEntity entity)
        {
            var chara = entity?.CharacterIdentity;
            if (chara == null) return;
            var ocx = new OperationContext(rat, entity, null);
            foreach (var wish in (chara.Wishes ?? new List<string>()).ToArray())
                ActionFactory.FetchCharacterEntityAction(wish)?.Invoke(ocx);
            var mission = chara.Missions?.FirstOrDefault();
            if (mission != null && mission != "MISSION_EvalUserActions")
                ActionFactory.FetchCharacterEntityAction(mission)?.Invoke(ocx);
            Program.actionsEvaluated++;
        }

        /// <summary>
        /// The party members other than the controlled one take their turn.
        /// </summary>
        public static void OrchestrateFriendlyPartyEntityActions(Rationale rat)
        {
            var control = rat.GameCtx?.GetControlEntity();
            foreach (var member in rat.GameCtx?.FriendlyParty ?? new WorldEntity[0])
                if (member != null && member.Serial != control?.Serial)
                    RunEntityTurn(rat, member);
        }

        /// <summary>
        /// Every character in the party's area (in the context's shuffled order) takes its turn;
        /// the party's own members are left to OrchestrateFriendlyPartyEntityActions.
        /// </summary>
        public static void OrchestrateLocalEntityActions(Rationale rat)
        {
            var party = rat.GameCtx?.FriendlyParty ?? new WorldEntity[0];
            var surroundings = rat.LocalCtx?.Surroundings;
            if (surroundings == null) return;
            foreach (var entity in surroundings)
            {
                if (entity.CharacterIdentity == null) continue;
                if (party.Any(it => it != null && it.Serial == entity.Serial)) continue;
                RunEntityTurn(rat, entity);
            }
        }

        /// <summary>
        /// The entity the controlled one faces (in its last direction), when it is something
        /// other than plain floor; otherwise null.
        /// </summary>
        public static WorldEntity GetTargetEntity(Rationale rat)
        {
            var control = rat?.GameCtx?.GetControlEntity();
            if (control == null) return null;
            Direction dir;
            switch (rat.GameCtx.LastDirectionKey)
            {
                case ConsoleKey.LeftArrow: dir = Direction.LEFT; break;
                case ConsoleKey.RightArrow: dir = Direction.RIGHT; break;
                case ConsoleKey.UpArrow: dir = Direction.UP; break;
                case ConsoleKey.DownArrow: dir = Direction.DOWN; break;
                default: return null;
            }
            var loc = WorldLocationHelper.TryMove(control.Location, dir);
            if (!loc.HasValue || rat.State.GetArea(loc.Value) == null) return null;
            var target = rat.State.GetEntity(loc.Value);
            if (target == null) return null;
            if (target.CharacterIdentity != null || target.ItemIdentity != null || target.GetFlags().Length > 0)
                return target;
            return null;
        }

        /// <summary>
        /// True when the target stands next to the controlled entity and can be interacted with:
        /// it is INTERACTABLE or names an interaction.
        /// </summary>
        public static bool CanInteract(Rationale rat, WorldEntity target)
        {
            var control = rat?.GameCtx?.GetControlEntity();
            if (control == null || target == null) return false;
            if (!WorldManipulation.isNeighborEntity(control, target)) return false;
            return target.GetFlags().Contains(WorldEntityFlags.INTERACTABLE) || !string.IsNullOrEmpty(target.GetEntity().Interact);
        }

        /// <summary>
        /// The entity's view: a square of (2 * range + 1) tiles centred on it. dungeonCheat lets
        /// the view reach into the neighbouring areas.
        /// </summary>
        public static Vision GetVision(Rationale rat, WorldEntity input, int range, bool dungeonCheat = true)
        {
            int side = range * 2 + 1;
            return new Vision(rat, input.Location, side, side, dungeonCheat);
        }

        /// <summary>
        /// The orthogonal neighbours of the entity, inside its area, where nothing stands: no
        /// character, no item, nothing blocking.
        /// </summary>
        public static List<WLoc> GetSurroundingFreeSpots(WorldState state, WorldEntity entity)
        {
            var ret = new List<WLoc>();
            if (entity == null) return ret;
            var loc = entity.Location;
            foreach (var (dx, dy) in new[] { (-1, 0), (1, 0), (0, -1), (0, 1) })
            {
                var spot = loc;
                spot.lX += dx;
                spot.lY += dy;
                if (WorldManipulation.IsLocalOOB(spot)) continue;
                var there = state.GetEntity(spot);
                if (there == null || there.CharacterIdentity != null || there.ItemIdentity != null) continue;
                if (there.GetFlags().Contains(WorldEntityFlags.BLOCKING)) continue;
                ret.Add(spot);
            }
            return ret;
        }

        /// <summary>
        /// The characters of the area that are walking somewhere right now (their head mission is
        /// MISSION_MoveSteps with steps left).
        /// </summary>
        public static List<WorldEntity> FindEntitiesActivelyFollowing(LocalArea area)
        {
            var ret = new List<WorldEntity>();
            if (area?.entities == null) return ret;
            foreach (var row in area.entities)
                foreach (var entity in row)
                {
                    var chara = entity?.CharacterIdentity;
                    if (chara != null && chara.Missions?.FirstOrDefault() == "MISSION_MoveSteps" && chara.Steps != null && chara.Steps.Count > 0)
                        ret.Add(entity);
                }
            return ret;
        }

        /// <summary>
        /// The controlled entity bumped into something: a living enemy character starts a fight,
        /// an entity naming an interaction queues it with the move's triggers.
        /// </summary>
        public static void EvaluateCollision(LocalCollisionContext context)
        {
            var rat = context.Rationale;
            var control = rat.GameCtx?.GetControlEntity();
            if (control == null || context.Initiator.Serial != control.Serial) return;
            var target = context.Target;
            var baseEntity = target.GetEntity();
            if (target.CharacterIdentity != null && baseEntity.Side == CharacterSide.ENEMY && target.GetValue() > 0)
            {
                BattleWorkFlow.RequestBattleSlot(target, 0, false, false, rat);
                return;
            }
            if (!string.IsNullOrEmpty(baseEntity.Interact))
                rat.GameCtx.LastTriggers.Add((baseEntity.Interact, target));
        }

        /// <summary>
        /// Carries out a path chosen in the world menu for the controlled entity. Returns the
        /// rationale when the action takes a step of time, null when it only showed something (or
        /// the menu was closed).
        /// </summary>
        public static Rationale ConfirmUserActions(WorldEntity control, List<MenuItem> path)
        {
            var rat = SB.Rationale;
            if (rat == null || control == null || path == null || path.Count == 0) return null;
            var target = GetTargetEntity(rat);
            var leaf = path.Last();
            var chosen = leaf.Payload as WorldEntity;
            switch (path[0].Name)
            {
                case "Action":
                    switch (leaf.Name)
                    {
                        case "Interact":
                            if (target == null) return null;
                            var interact = target.GetEntity().Interact;
                            var act = string.IsNullOrEmpty(interact) ? null : ActionFactory.FetchTriggerEntityAction(interact);
                            if (act != null) act(new OperationContext(rat, control, target));
                            else SB.RunMicroprogram("MP_InteractCharacter", null, null, null, new OperationContext(rat, control, target));
                            return rat;
                        case "Inspect":
                            if (target != null) DisplayStats(target.GetEntity());
                            else Floaters.DisplayNotify("Nothing to inspect");
                            return null;
                        case "Fight":
                            if (target?.CharacterIdentity != null && target.GetValue() > 0 && BattleWorkFlow.RequestBattleSlot(target, 0, false, false, rat))
                                return rat;
                            Floaters.DisplayNotify("There is nothing to fight");
                            return null;
                        case "Combat":
                            RunFirstMission(rat, control, target, control.GetCarry());
                            return rat;
                        case "World Map":
                            SB.RunMicroprogram("MP_WorldMap", null, null, null, new OperationContext(rat, control, control));
                            return null;
                        case "Use Tool":
                            RunFirstMission(rat, control, target, control.GetCarry());
                            return rat;
                    }
                    return null;
                case "Party":
                    if (chosen == null) return null;
                    if (path.Any(it => it.Name == "Salvage"))
                    {
                        ActionFactory.FetchItemEntityAction("MISSION_Salvage")?.Invoke(new OperationContext(rat, control, chosen));
                        return rat;
                    }
                    DisplayStats(chosen.GetEntity());
                    return null;
                case "Items":
                    var item = path[0].SelectedItem?.FirstOrDefault();
                    if (item == null) return null;
                    if (path.Any(it => it.Name == "Use"))
                    {
                        var effect = GlobalWorldWorkFlow.EntityUse(new OperationContext(rat, control, chosen ?? control, item));
                        if (!string.IsNullOrWhiteSpace(effect)) Floaters.DisplayNotify(effect);
                        return rat;
                    }
                    if (path.Any(it => it.Name == "Equip"))
                    {
                        ActionFactory.FetchItemEntityAction("MISSION_Equip")?.Invoke(new OperationContext(rat, control, chosen ?? control, item));
                        return rat;
                    }
                    GlobalWorldWorkFlow.DisplayItemStats(item);
                    return null;
                case "Options":
                    switch (leaf.Name)
                    {
                        case "Quit":
                            ActionFactory.AddCodeInTransitionQueue(() => SB.RunMicroprogram("MP_Bios"));
                            break;
                        case "DebugMode":
                            SB.RunMicroprogram("MP_Console");
                            break;
                        case "Settings":
                            SB.RunMicroprogram("MP_FileExplorer");
                            break;
                    }
                    return null;
                case "Invoke":
                    ActionFactory.FetchItemEntityAction("MISSION_Invoke")?.Invoke(new OperationContext(rat, control, target));
                    return rat;
            }
            return null;
        }

        static void RunFirstMission(Rationale rat, WorldEntity control, WorldEntity target, ItemEntity item)
        {
            var mission = item?.Missions?.FirstOrDefault();
            if (mission == null || target == null)
            {
                Floaters.DisplayNotify("Nothing happens");
                return;
            }
            ActionFactory.FetchItemEntityAction(mission)?.Invoke(new OperationContext(rat, control, target, item));
        }

        static void DisplayStats(WorldBaseEntity entity)
        {
            switch (entity)
            {
                case CharacterEntity c: GlobalWorldWorkFlow.DisplayCharacterStats(c); break;
                case ItemEntity i: GlobalWorldWorkFlow.DisplayItemStats(i); break;
                case TerrainEntity t: GlobalWorldWorkFlow.DisplayTerrainStats(t); break;
            }
        }

        /// <summary>
        /// Moves the controlled entity to the location at once (what stood there is held under
        /// it, what it held goes back to its old tile). Without force a blocking tile stops it.
        /// With step, time then takes a step.
        /// </summary>
        public static void TeleportPartyNow(WLoc location, bool force = true, Rationale rat = null, bool step = true)
        {
            rat ??= SB.Rationale;
            var control = rat?.GameCtx?.GetControlEntity();
            if (control == null || rat.State.GetArea(location) == null) return;
            var there = rat.State.GetEntity(location);
            if (!force && there.GetFlags().Contains(WorldEntityFlags.BLOCKING)) return;
            if (there.Serial != 0 && there.Serial == control.Serial) return;
            rat.State.MoveEntity(control, control.Location, location);
            if (step) TimeFlow.PerformStep();
        }

        /// <summary>
        /// TeleportPartyNow, then the world is redrawn where the party now stands.
        /// </summary>
        public static void TeleportParty(WLoc location, bool force = true, Rationale rat = null, bool step = true)
        {
            TeleportPartyNow(location, force, rat, step);
            var now = SB.Rationale;
            if (now != null && now.State.Context == GameContext.WORLD && !CavernWorkFlow.IsInCavern)
                WorldSceneController.WorldForceUpdate(now);
        }

        /// <summary>
        /// Hands the battle's spoils over as materials and shows them.
        /// </summary>
        public static void DisplaySpoils(Rationale rat)
        {
            var facts = rat.State.Facts;
            if (facts.Spoils <= 0) return;
            var spoils = facts.Spoils;
            facts.Materials += spoils;
            facts.Spoils = 0;
            Floaters.HeaderNotify($"Spoils: +{spoils} materials");
        }

        /// <summary>
        /// A flawless battle (spoils, no hits taken) earns the valor bonus game.
        /// </summary>
        public static void DisplayBonusGame(Rationale rat)
        {
            SB.RunMicroprogram("MP_BonusValor", rat);
        }
    }
}
