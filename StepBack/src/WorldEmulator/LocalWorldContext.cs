/*
 * Builds the local world's interaction menu tree from the controlled character, its friendly party
 * and its current target, and gathers points of interest from a local area grid.
 * GenerateInteractMenu stores its finished tree in InteractMenu, and a subclass has to call it,
 * since the base constructor builds nothing. Static helpers scan an area for surroundings and
 * shuffle them with a supplied or shared random source. TryEntityPath turns a target entity or an
 * arrow key into a step path that starts or resets a movement mission on the character.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using StepBack.Game;
using StepBack.Game.Items;
using StepBack.Models;

namespace StepBack.WorldEmulator
{
    public abstract class LocalWorldContext
    {
        /* 
            This is where we generate a variety of content for the Local World dynamically
            We produce an Interaction menu, which is based on the controlled character, its party and its target
        */

        public SectorMatrix CurrentSector { get; set; } = null;
        public LocalArea CurrentArea { get; set; } = null;
        public List<WorldEntity> Surroundings { get; set; } = null;

        /// <summary>
        /// The argument is ignored here; a subclass passes it on and then builds the menu itself.
        /// </summary>
        public LocalWorldContext(Rationale rat)
        {
        }

        /// <summary>
        /// Visits every cell with rows outside and columns inside, so the result comes back in
        /// row-major order.
        /// </summary>
        public static List<WorldEntity> GetSurroundings(LocalArea area)
        {
            var ret = new List<WorldEntity>();
            for (var y = 0; y < LocalArea.localHeight; y++)
            {
                for (var x = 0; x < LocalArea.localWidth; x++)
                {
                    var entity = area.entities[y][x];
                    var baseEntity = entity.GetEntity();
                    // When the base entity has a flag list, only the POI flag decides. Only when
                    // Flags is null does being a CharacterEntity count, so a character whose flags
                    // lack POI is left out.
                    if (baseEntity.Flags?.Contains(WorldEntityFlags.POI) ?? baseEntity is CharacterEntity)
                        ret.Add(entity);
                }
            }

            return ret;
        }

        public MenuItem InteractMenu = null;
        /// <summary>
        /// Returns early and leaves InteractMenu as it was when the rationale, game context,
        /// control entity or its character is missing.
        /// </summary>
        public void GenerateInteractMenu(Rationale rat)
        {
            if (rat == null) return;
            var worldState = rat.State;
            if (rat.GameCtx == null) return;
            var ctrlCtx = rat.GameCtx.GetControlEntity();
            if (ctrlCtx == null) return;
            var chara = ctrlCtx.CharacterIdentity;
            if (chara == null) return;
            var it = chara.Carry;
            if (it == null) it = ItemTemplates.Nothing;
            #region SetupLists
            // Only non-null party members whose value is above zero become menu entries.
            var enemyEntities = worldState.GameState.EnemyParty
                .Where(it => it != null && it.GetValue() > 0)
                .Select(entity => new MenuItem(entity.GetName(), entity.GetDescription(), entity: entity))
                .ToList();

            var friendlyEntities = worldState.GameState.FriendlyParty
                .Where(it => it != null && it.GetValue() > 0)
                .Select(entity => new MenuItem(entity.GetName(), entity.GetDescription(), entity: entity))
                .ToList();
            
            // Holds the friendly entries plus, if one exists, the target entry; it feeds the Items
            // > Use submenu.
            var combinedEntities = new List<MenuItem>();
            combinedEntities.AddRange(friendlyEntities);

            #endregion

            var targetEntity = LocalWorldWorkFlow.GetTargetEntity(rat);
            if (targetEntity != null)
            {
                // The target entry is labelled "Target", and its text joins name and description
                // with " : ".
                var targetMI = new MenuItem("Target", targetEntity.GetName() + " : " + targetEntity.GetDescription(), entity: targetEntity);
                combinedEntities.Add(targetMI);
            }

            #region SetupMenuItems

            var interact = new MenuItem("Interact", "Interact with target");
            var inspect = new MenuItem("Inspect", "Inspect the target");
            var fight = new MenuItem("Fight", "Start a fight with target");
            var combat = new MenuItem("Combat", "Use strategic combat action");
            var map = new MenuItem("World Map", "Look at the world map");
            var tool = new MenuItem("Use Tool", "Use your currently Equipped Tool");

            var actionItems = new List<MenuItem>();

            // Interact takes the place of Inspect only when a target exists and CanInteract
            // accepts it, so exactly one of the two is offered.
            if (targetEntity != null && LocalWorldWorkFlow.CanInteract(rat, targetEntity))
            {
                actionItems.Add(interact);
            }
            else actionItems.Add(inspect);

            if (rat.State.Facts.CanUseCombat)
                actionItems.Add(combat);

            // The resulting action order is Interact or Inspect, then Combat if allowed, then
            // Fight, World Map, and Use Tool when a tool is carried.
            actionItems.Add(fight);
            actionItems.Add(map);

            if (ctrlCtx.GetCarry() is ItemTool)
            {
                actionItems.Add(tool);
            }

            var ContextActionsMenu = new MenuItem("Action", "Select an Action to perform", actionItems);

            // Look, Salvage and Equip all take the same friendlyEntities list instance as their
            // children.
            var partyAction = new MenuItem("Look", "Display the full state of this character", friendlyEntities);
            var salvageAction = new MenuItem("Salvage", "Deconstruct an item to repair carry weapon", friendlyEntities);
            var partyItems = new List<MenuItem>() { partyAction , salvageAction };
            var partyMenu = new MenuItem("Party", "Perform an action on a party member", partyItems);
            var use = new MenuItem("Use", "Use Item on Entity", combinedEntities);
            var EquipAction = new MenuItem("Equip", "Equip the item", friendlyEntities);
            var InspectAction = new MenuItem("Inspect", "Inspect the item");
            var DropAction = new MenuItem("Drop", "Drop the item");

            var itemActions = new List<MenuItem>() { use, EquipAction, InspectAction };
            var ItemActionMenu = new MenuItem("Items", "Select an item to perform an action with", itemActions, wide: true);
            var setOptions = new MenuItem("Settings", "Open the settings menu");
            var endGame = new MenuItem("Quit", "Return to the title screen");
            var optionsItems = new List<MenuItem>() { setOptions, endGame };
            // The debug entry goes to the front, ahead of Settings and Quit.
            if (GameEngine.Debug)
                optionsItems.Insert(0, new MenuItem("DebugMode", "Hack the mainframe"));
            var optionsMenu = new MenuItem("Options", "Select a game option", optionsItems);

            var menuActions = new List<MenuItem>() { ContextActionsMenu, partyMenu, ItemActionMenu, optionsMenu };
            // Invoke is appended after Options only when that fact is set, so the top level holds
            // four or five entries.
            if (FactsManager.IsSet(FactsManager.SV_INVOKE, rat))
            {
                var invokeP = new MenuItem("Invoke", "[[ invoke a pointer ]]");
                menuActions.Add(invokeP);
            }
            // The root menu is titled with the controlled entity's name and description.
            var menu = new MenuItem(ctrlCtx.GetName(), ctrlCtx.GetDescription(), menuActions);

            InteractMenu = menu;
            #endregion
        }

        internal static List<WorldEntity> GetShuffledSurroundings(LocalArea area, Random rnd = null)
        {
            List<WorldEntity> res = GetSurroundings(area);
            // With no generator passed, the shared temporal random source is used.
            if (rnd == null) rnd = Globals.Ctx.TemporalRandom;
            List<WorldEntity> randomizedSurroundings = Shuffle(res, rnd);
            return randomizedSurroundings;
        }

        /// <summary>
        /// Does a Fisher-Yates shuffle on a copy, so the caller's list keeps its order. With three
        /// items, n becomes 2 and then 1, and k is drawn from 0..2 and then 0..1.
        /// </summary>
        internal static List<WorldEntity> Shuffle(List<WorldEntity> inputList, Random rng)
        {
            var list = new List<WorldEntity>(inputList);
            var n = list.Count;
            while (n > 1)
            {
                n--;
                var k = rng.Next(n + 1);
                var value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
            return list;
        }

        /// <summary>
        /// When no explicit destination is given, an arrow key picks the cell next to the
        /// character.
        /// </summary>
        internal static void TryEntityPath(Rationale rat, WorldEntity input, WorldEntity output, ConsoleKey? key = null)
        {
            if (input == null || input.CharacterIdentity == null) return;
            var chara = input.CharacterIdentity;
            // The arrow cases below index relative to the vision centre, which is where the input
            // entity sits.
            var vision = LocalWorldWorkFlow.GetVision(rat, input, 4);
            if (output == null && key != null)
            {
                switch (key)
                {
                    case ConsoleKey.LeftArrow:
                        output = vision.surroundings[vision.visionCenterY][vision.visionCenterX - 1];
                        break;
                    case ConsoleKey.RightArrow:
                        output = vision.surroundings[vision.visionCenterY][vision.visionCenterX + 1];
                        break;
                    case ConsoleKey.UpArrow:
                        output = vision.surroundings[vision.visionCenterY - 1][vision.visionCenterX];
                        break;
                    case ConsoleKey.DownArrow:
                        output = vision.surroundings[vision.visionCenterY + 1][vision.visionCenterX];
                        break;
                }
            }

            var refOut = vision.FindEntity(output);
            // Stops when the destination cannot be located within the vision grid.
            if (refOut == null) return;
            var rnd = rat.State.rnd;
            var entity = (Point)refOut;

            // With no move mission active, this plans a path of at most 40 steps and puts the
            // mission first only if the path is non-empty. Otherwise it recomputes the steps with
            // a limit of 0.
            if (!chara.Missions.Contains("MISSION_MoveSteps"))
            {
                chara.Steps = vision.GetSteps(entity.X, entity.Y, 40);
                if (chara.Steps != null && chara.Steps.Count > 0)
                    chara.Missions.Insert(0, "MISSION_MoveSteps");
            }
            else
            {

                // cancel
                chara.Steps = vision.GetSteps(entity.X, entity.Y, 0);
            }

        }

    }
}
