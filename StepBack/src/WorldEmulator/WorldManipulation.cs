/*
 * Static helpers that query and move entities on a grid addressed by world, sector and local
 * coordinates held in WLoc. Bounds checks and neighbor lists read the 48-by-14 LocalArea grid.
 * Directional lookups and moves go through WorldLocationHelper and rat.State, so they can cross
 * into adjacent sectors. Move resolves the target cell, runs collision handling, refuses blocked
 * cells unless noclip is on, and records the triggers it raises in rat.GameCtx.LastTriggers.
 * EvalMoveParty drives one player turn: it moves the controlled entity, runs entity actions,
 * replays the recorded triggers and advances time.
 */
using System.Drawing;
using StepBack.ActionFactories;
using StepBack.Assets;
using StepBack.Game;
using StepBack.Game.Terrain;

namespace StepBack.WorldEmulator
{
    public static class WorldManipulation
    {
        /// <summary>
        /// True only for the four orthogonal neighbors inside the same world and sector cell. For
        /// example, with input at local (5,3), a target at (6,3) gives true, while (6,4) or a cell
        /// just across a sector edge gives false.
        /// </summary>
        public static bool isNeighborEntity(WorldEntity input, WorldEntity target)
        {
            WLoc playerLocation = input.Location;
            WLoc targetLocation = target.Location;
            bool withinSpace = false;
            if (playerLocation.wX == targetLocation.wX && playerLocation.wY == targetLocation.wY && playerLocation.sX == targetLocation.sX && playerLocation.sY == targetLocation.sY)
                withinSpace = true;
            if (withinSpace)
            {
                if (new Point(targetLocation.lX, targetLocation.lY) == new Point(playerLocation.lX - 1, playerLocation.lY))
                    return true;
                if (new Point(targetLocation.lX, targetLocation.lY) == new Point(playerLocation.lX + 1, playerLocation.lY))
                    return true;
                if (new Point(targetLocation.lX, targetLocation.lY) == new Point(playerLocation.lX, playerLocation.lY - 1))
                    return true;
                if (new Point(targetLocation.lX, targetLocation.lY) == new Point(playerLocation.lX, playerLocation.lY + 1))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Looks only inside the input's own area, probing left, right, up and down in that order
        /// and skipping probes that leave the grid. An entity at local (0,0) therefore yields two
        /// entries, right and down. Unlike GetEntity, it never crosses into a neighboring sector.
        /// </summary>
        public static List<WorldEntity> GetNeighborEntities(Rationale rat, WorldEntity input)
        {
            LocalArea parentArea = rat.State.GetArea(input.Location);
            WLoc ownLocation = input.Location;
            List<WorldEntity> result = new List<WorldEntity>();
            // WLoc is a value type, so tmpLoc is a copy. Each probe resets it from ownLocation
            // before shifting one axis.
            var tmpLoc = ownLocation;
            tmpLoc.lX--;
            if (!IsLocalOOB(tmpLoc))
            {
                result.Add(parentArea.entities[tmpLoc.lY][tmpLoc.lX]);
            }
            tmpLoc = ownLocation;
            tmpLoc.lX++;
            if (!IsLocalOOB(tmpLoc))
            {
                result.Add(parentArea.entities[tmpLoc.lY][tmpLoc.lX]);
            }
            tmpLoc = ownLocation;
            tmpLoc.lY--;
            if (!IsLocalOOB(tmpLoc))
            {
                result.Add(parentArea.entities[tmpLoc.lY][tmpLoc.lX]);
            }
            tmpLoc = ownLocation;
            tmpLoc.lY++;
            if (!IsLocalOOB(tmpLoc))
            {
                result.Add(parentArea.entities[tmpLoc.lY][tmpLoc.lX]);
            }
            return result;
        }

        public static bool IsLocalOOB(WLoc loc) => IsLocalOOB(loc.lX, loc.lY);

        /// <summary>
        /// Valid local coordinates are 0..47 for x and 0..13 for y. The result variable is never
        /// changed, so reaching the end means the point is inside.
        /// </summary>
        public static bool IsLocalOOB(int locationX, int locationY)
        {
            bool result = false;
            if (locationX < 0 || locationX >= LocalArea.localWidth)
                return true;
            if (locationY < 0 || locationY >= LocalArea.localHeight)
                return true;
            return result;
        }

        /// <summary>
        /// Sector coordinates are valid only in 0..2 on each axis, a 3-by-3 grid.
        /// </summary>
        public static bool IsSectorOOB(WLoc loc)
        {
            bool result = false;
            int locationX = loc.sX;
            int locationY = loc.sY;
            if (locationX < 0 || locationX >= 3)
                return true;
            if (locationY < 0 || locationY >= 3)
                return true;
            return result;
        }

        /// <summary>
        /// World coordinates use the same 0..2 range per axis as sectors.
        /// </summary>
        public static bool IsWorldOOB(WLoc loc)
        {
            bool result = false;
            int locationX = loc.wX;
            int locationY = loc.wY;
            if (locationX < 0 || locationX >= 3)
                return true;
            if (locationY < 0 || locationY >= 3)
                return true;
            return result;
        }

        /// <summary>
        /// Any direction other than the four arrows, including the default CENTER, keeps loc
        /// unchanged. A TryMove* result without a value means there is no neighbor cell in that
        /// direction, and null is returned.
        /// </summary>
        public static WorldEntity GetEntity(Rationale rat, WLoc loc, Direction dir = Direction.CENTER)
        {
            WLoc? newLoc = loc;
            switch (dir)
            {
                case Direction.LEFT:
                    newLoc = WorldLocationHelper.TryMoveLeft(loc);
                    break;
                case Direction.RIGHT:
                    newLoc = WorldLocationHelper.TryMoveRight(loc);
                    break;
                case Direction.UP:
                    newLoc = WorldLocationHelper.TryMoveUp(loc);
                    break;
                case Direction.DOWN:
                    newLoc = WorldLocationHelper.TryMoveDown(loc);
                    break;
            }
            var state = rat.State;
            if (!newLoc.HasValue)
                return null;
            return state.GetEntity(newLoc.Value);
        }

        public static WorldEntity GetEntityLeft(Rationale rat, WLoc loc) => GetEntity(rat, loc, Direction.LEFT);

        public static WorldEntity GetEntityRight(Rationale rat, WLoc loc) => GetEntity(rat, loc, Direction.RIGHT);

        public static WorldEntity GetEntityUp(Rationale rat, WLoc loc) => GetEntity(rat, loc, Direction.UP);

        public static WorldEntity GetEntityDown(Rationale rat, WLoc loc) => GetEntity(rat, loc, Direction.DOWN);

        public static WLoc FindEntity(Rationale rat, WorldEntity entity) => rat.State.FindEntityLocation(entity);

        /// <summary>
        /// A neighbor is offered only if it exists, lacks BLOCKING and has no trigger. With
        /// stayInArea, neighbors whose stored Location lies in another sector or world are also
        /// dropped. Entries keep the order left, right, up, down, each paired with its arrow key.
        /// </summary>
        public static List<(WorldEntity, ConsoleKey)> GetPossibleMoves(Rationale rat, WLoc location, bool stayInArea = false)
        {
            WorldEntity entLeft = GetEntityLeft(rat, location);
            WorldEntity entRight = GetEntityRight(rat, location);
            WorldEntity entUp = GetEntityUp(rat, location);
            WorldEntity entDown = GetEntityDown(rat, location);
            List<(WorldEntity, ConsoleKey)> result = new List<(WorldEntity, ConsoleKey)>();
            if (entLeft != null && !entLeft.GetFlags().Contains(WorldEntityFlags.BLOCKING) && !entLeft.HasTrigger())
            {
                var result1 = WorldManipulation.isLocationDifferentBySectors(location, entLeft.Location);
                if(!stayInArea || !result1)
                    result.Add((entLeft, ConsoleKey.LeftArrow));
            }
            if (entRight != null && !entRight.GetFlags().Contains(WorldEntityFlags.BLOCKING) && !entRight.HasTrigger())
            {
                var result2 = WorldManipulation.isLocationDifferentBySectors(location, entRight.Location);
                if(!stayInArea || !result2)
                    result.Add((entRight, ConsoleKey.RightArrow));
            }
            if (entUp != null && !entUp.GetFlags().Contains(WorldEntityFlags.BLOCKING) && !entUp.HasTrigger())
            {
                var result3 = WorldManipulation.isLocationDifferentBySectors(location, entUp.Location);
                if (!stayInArea || !result3)
                    result.Add((entUp, ConsoleKey.UpArrow));
            }
            if (entDown != null && !entDown.GetFlags().Contains(WorldEntityFlags.BLOCKING) && !entDown.HasTrigger())
            {
                var result4 = WorldManipulation.isLocationDifferentBySectors(location, entDown.Location);
                if (!stayInArea || !result4)
                    result.Add((entDown, ConsoleKey.DownArrow));
            }
            return result;
        }

        /// <summary>
        /// Unlike GetPossibleMoves, it ignores triggers and area borders and also admits BLOCKING
        /// neighbors whose TerrainIdentity is null. Only missing neighbors and blocking terrain are
        /// excluded.
        /// </summary>
        public static List<(WorldEntity, ConsoleKey)> GetPossibleMovesStepOver(Rationale rat, WLoc location)
        {
            WorldEntity entLeft = GetEntityLeft(rat, location);
            WorldEntity entRight = GetEntityRight(rat, location);
            WorldEntity entUp = GetEntityUp(rat, location);
            WorldEntity entDown = GetEntityDown(rat, location);
            List<(WorldEntity, ConsoleKey)> result = new List<(WorldEntity, ConsoleKey)>();
            if (entLeft != null && (!entLeft.GetFlags().Contains(WorldEntityFlags.BLOCKING) || entLeft.TerrainIdentity == null))
            {
                result.Add((entLeft, ConsoleKey.LeftArrow));
            }
            if (entRight != null && (!entRight.GetFlags().Contains(WorldEntityFlags.BLOCKING) || entRight.TerrainIdentity == null))
            {
                result.Add((entRight, ConsoleKey.RightArrow));
            }
            if (entUp != null && (!entUp.GetFlags().Contains(WorldEntityFlags.BLOCKING) || entUp.TerrainIdentity == null))
            {
                result.Add((entUp, ConsoleKey.UpArrow));
            }
            if (entDown != null && (!entDown.GetFlags().Contains(WorldEntityFlags.BLOCKING) || entDown.TerrainIdentity == null))
            {
                result.Add((entDown, ConsoleKey.DownArrow));
            }
            return result;
        }

        /// <summary>
        /// Arrow keys map to the four moves. Execute returns loc untouched, which is null when no
        /// location was passed. Every other key falls through to Direction.CENTER, which returns
        /// null.
        /// </summary>
        public static WLoc? Move(Rationale rat, WorldEntity entity, ConsoleKey key, WLoc? loc = null)
        {
            switch (key)
            {
                case ConsoleKey.UpArrow:
                    return MoveUp(rat, entity, loc);
                case ConsoleKey.DownArrow:
                    return MoveDown(rat, entity, loc);
                case ConsoleKey.LeftArrow:
                    return MoveLeft(rat, entity, loc);
                case ConsoleKey.RightArrow:
                    return MoveRight(rat, entity, loc);
                case ConsoleKey.Execute:
                    return loc;
            }
            return Move(rat, entity, Direction.CENTER, loc);
        }

        /// <summary>
        /// Returns the new location, or null when nothing moved. When _loc is null, the entity's
        /// location is looked up through rat.State.FindEntityLocation.
        /// </summary>
        public static WLoc? Move(Rationale rat, WorldEntity entity, Direction dir, WLoc? _loc = null)
        {
            WLoc location = _loc ?? FindEntity(rat, entity);
            if (dir == Direction.CENTER)
            {
                return null;
            }
            // Null when the step leaves the world; a missing area at the target is also refused on
            // the next check.
            WLoc? targetLocation = WorldLocationHelper.TryMove(location, dir);
            if (!targetLocation.HasValue)
                return null;
            if (rat.State.GetArea(targetLocation.Value) == null)
            {
                return null;
            }
            var targetEntity = rat.State.GetEntity(targetLocation.Value);
            var targetEntityFlags = targetEntity.GetFlags();
            // A character named exactly "Ghost" skips collision evaluation but is still stopped by
            // BLOCKING below, unless noclip is on.
            bool isGhost = entity.CharacterIdentity?.Name == "Ghost";
            // Collision runs before the blocking check, so walking into a wall or an interactable
            // still fires its handling even though the move is then refused.
            if (!isGhost && targetEntityFlags.Any((c) => new WorldEntityFlags[] { WorldEntityFlags.BLOCKING, WorldEntityFlags.INTERACTABLE, WorldEntityFlags.POCKETABLE }.Contains(c)))
            {
                var context = new LocalCollisionContext(rat, entity, location, targetEntity, targetLocation.Value);
                //evaluate trigger*
                LocalWorldWorkFlow.EvaluateCollision(context);
            }
            if (targetEntityFlags.Contains(WorldEntityFlags.BLOCKING) && !rat.State.Facts.Noclip)
            {
                return null;
            }
            // MoveEntity performs the move and returns trigger names. Each name is queued with the
            // target entity for EvalMoveParty to run later.
            string[] triggers = rat.State.MoveEntity(entity, location, targetLocation.Value);
            rat.GameCtx.LastTriggers.AddRange(triggers.Select((it) => (it, targetEntity)));
            return targetLocation;
        }

        public static WLoc? MoveLeft(Rationale rat, WorldEntity entity, WLoc? loc = null) => Move(rat, entity, Direction.LEFT, loc);

        public static WLoc? MoveRight(Rationale rat, WorldEntity entity, WLoc? loc = null) => Move(rat, entity, Direction.RIGHT, loc);

        public static WLoc? MoveUp(Rationale rat, WorldEntity entity, WLoc? loc = null) => Move(rat, entity, Direction.UP, loc);

        public static WLoc? MoveDown(Rationale rat, WorldEntity entity, WLoc? loc = null) => Move(rat, entity, Direction.DOWN, loc);

        /// <summary>
        /// Evaluates the current player move, or world pass
        /// </summary>
        internal static Rationale EvalMoveParty(Rationale rat, ConsoleKey value)
        {
            // Backspace means a pass, the step-back action. It is ignored entirely, with no time
            // step, when the CanUseBack fact is off.
            var isPass = value == ConsoleKey.Backspace;
            if (isPass && !rat.State.Facts.CanUseBack)
                return rat;
            if (!isPass)
            {
                var playerPosition = rat.GameCtx.CurrentPartyLocation;
                var playerEntity = rat.GameCtx.GetControlEntity();
                Move(rat, playerEntity, value, playerPosition);
                // Only arrow keys are remembered as the last direction; other keys still reach
                // Move but do not overwrite it.
                if (value == ConsoleKey.UpArrow || value == ConsoleKey.DownArrow || value == ConsoleKey.LeftArrow || value == ConsoleKey.RightArrow)
                    rat.GameCtx.LastDirectionKey = value;
                // The game context is compared before and after the entity actions. Triggers are
                // replayed only if those actions left the context unchanged and at least one
                // trigger was queued.
                var prevGameContext = rat.State.Context;
                LocalWorldWorkFlow.OrchestrateFriendlyPartyEntityActions(rat);
                LocalWorldWorkFlow.OrchestrateLocalEntityActions(rat);
                if (Globals.Flags.ProcessGlobalEntities)
                    GlobalWorldWorkFlow.OrchestrateGlobalEntityActions(rat);
                var newGameContext = rat.State.Context;
                var recomposed = prevGameContext == newGameContext && rat.GameCtx.LastTriggers.Count > 0;
                if (recomposed)
                {
                    if (rat.State.Context == GameContext.WORLD & !CavernWorkFlow.IsInCavern)
                    {
                        // Busy-waits until the current world draw ends, then resumes drawing and
                        // forces a redraw so the scene is current before trigger actions run.
                        while (SceneForegroundActions.InWorldDraw) { }
                        SceneForegroundActions.SuspendWorldDraw = false;
                        WorldSceneController.WorldForceUpdate(rat);
                    }
                    // The loop runs over a snapshot, so entries added to LastTriggers while
                    // actions run do not disturb enumeration. Those entries are not run in this
                    // pass and are removed by the Clear below.
                    var lst = rat.GameCtx.LastTriggers.ToArray();
                    foreach (var (desc, wEnt) in lst)
                    {
                        var descFect = ActionFactory.FetchTriggerEntityAction(desc);
                        var ctx = new OperationContext(rat, playerEntity, wEnt);
                        // An unknown trigger name is reported with the {trigger} placeholder
                        // replaced by the name, and the loop moves on to the next trigger.
                        if (descFect == null)
                            Rendering.Floaters.DisplayLines("LITERALLY", RNDSTR.GET("System_TriggerNotFound").Replace("{trigger}", desc));
                        else
                        {
                            // Waits 420 ms before each found action runs.
                            Thread.Sleep(420);
                            descFect.Invoke(ctx);
                            Program.actionsEvaluated++;
                        }
                    }
                    // A redraw is queued as a transition so the world is refreshed again after
                    // trigger actions, provided they left the game in the world outside a cavern.
                    if (recomposed && rat.State.Context == GameContext.WORLD && !CavernWorkFlow.IsInCavern)
                        ActionFactory.AddCodeInTransitionQueue(() => { SceneForegroundActions.SuspendWorldDraw = false; WorldSceneController.WorldForceUpdate(rat, null, false); }, false);
                    rat.GameCtx.LastTriggers.Clear();
                }
                // A normal move advances time once, except during character creation.
                if (rat.State.Context != GameContext.CHAR_CREATION)
                    TimeFlow.PerformStep();
            }
            else
            {
                // A pass plays the step-back transition and advances time with the pass flag set.
                ActionFactory.RequestTransition(new ScenePackage() { Name = "TR_StepBack", Raster = GameEngine.Transition_SubRaster });
                TimeFlow.PerformStep(isPass);
            }
            // Returns SB.Rationale rather than the rat argument. Only the refused-pass branch
            // returns rat itself.
            return SB.Rationale;
        }

        /// <summary>
        /// Compares only sector and world coordinates; local coordinates are ignored. Moving from
        /// sector (1,1) local x 47 to sector (2,1) local x 0 gives true, while any step inside one
        /// sector gives false.
        /// </summary>
        internal static bool isLocationDifferentBySectors(WLoc prevLocation, WLoc nextLocation)
        {
            var result = (prevLocation.sX != nextLocation.sX || prevLocation.sY != nextLocation.sY || prevLocation.wX != nextLocation.wX || prevLocation.wY != nextLocation.wY);
            return result;
        }
    }
}
