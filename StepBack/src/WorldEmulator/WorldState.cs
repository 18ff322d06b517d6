/*
 * Holds one snapshot of the game world: facts, context, game state, the world matrix, ids linking
 * it to its predecessor, a serial counter and a seed. Entities are addressed by a six-part WLoc
 * made of world cell, sector cell and local tile, and the world and sector levels are scanned as 3
 * by 3 grids. Lookups walk WorldMatrix to a LocalArea and index its entities grid, while
 * whole-world scans nest six loops. MoveEntity and PushEntity keep an entity's Location in step
 * with the grid. They use WorldHold to remember what the mover stands on, so it can be put back
 * when the mover leaves.
 */
using Ceras;
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Game.Terrain;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

namespace StepBack.WorldEmulator
{
    [Serializable]
    [MemberConfig(TargetMember.AllPublic)]
    public class WorldState : ICloneable
    {
        public object Clone()
        {
            var clone = new WorldState();
            // Facts, GameState and WorldMatrix are cloned, while Context, FirmwareContext, the ids
            // and the counters are copied as they are. rnd is not copied, so the clone has no
            // generator until a transaction creates one from its SEED.
            clone.Facts = (WorldFacts)Facts.Clone();
            clone.Context = Context;
            clone.FirmwareContext = FirmwareContext;
            clone.GameState = (GameState)GameState.Clone();
            clone.WorldMatrix = (WorldMatrix)WorldMatrix.Clone();
            clone.WorldStateId = WorldStateId;
            clone.PrevWorldStateId = PrevWorldStateId;
            clone.SerialCounter = SerialCounter;
            clone.SEED = SEED;
            clone.Steps = Steps;
            clone.WorldKey = WorldKey;
            clone.OriginEpoch = OriginEpoch;
            return clone;

        }

        public WorldFacts Facts { get; set; } = new WorldFacts();

        public GameContext Context { get; set; }
        public ProviderFirmwareContext FirmwareContext { get; set; }
        public GameState GameState { get; set; }
        public WorldMatrix WorldMatrix { get; set; }
        public long WorldStateId { get; set; } 
        public long PrevWorldStateId { get; set; }
        /// <summary>
        /// Starts at the current UTC tick count. GetSerial increments before returning, so the
        /// first serial handed out is that count plus one.
        /// </summary>
        public long SerialCounter { get; set; } =  DateTime.UtcNow.Ticks;
        public int SEED { get; set; }
        public int Steps { get; set; } = 0;
        /// <summary>
        /// Only code in the same assembly can set these; GetWorldIdShortString reads the key.
        /// </summary>
        public Guid? WorldKey { get => _WorldKey; internal set => _WorldKey = value; }
        public long? OriginEpoch { get => _OriginEpoch; internal set => _OriginEpoch = value; }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] Guid? _WorldKey = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] long? _OriginEpoch = null;

        /// <summary>
        /// Ceras skips this field, so a reloaded state has no generator until PrepareNextState
        /// makes one from SEED.
        /// </summary>
        [Ceras.Exclude]
        public Random rnd = null;

        public WorldState() { }

        /// <summary>
        /// Sectors are indexed row first as sectors[y][x], and a null WorldMatrix yields null.
        /// </summary>
        public SectorMatrix GetSector(int x, int y) => WorldMatrix?.sectors[y][x];
        public SectorMatrix GetSector(Point worldLocation) => WorldMatrix?.sectors[worldLocation.Y][worldLocation.X];
        public SectorMatrix? GetSector(WLoc? location) => location is null ? null : GetSector(location.Value.wX, location.Value.wY);
        public LocalArea? GetArea(WLoc? location) => location is null ? null : GetArea(location.Value.wX, location.Value.wY, location.Value.sX, location.Value.sY);

        /// <summary>
        /// Collects every non-null entity, scanning world rows, then sector rows, then local rows,
        /// so the list follows that scan order.
        /// </summary>
        public List<WorldEntity> GetAllEntities()
        {
            var list = new List<WorldEntity>();
            for (int worldY = 0; worldY < 3; worldY++)
            {
                for (int worldX = 0; worldX < 3; worldX++)
                {
                    for (int sectorY = 0; sectorY < 3; sectorY++)
                    {
                        for (int sectorX = 0; sectorX < 3; sectorX++)
                        {
                            for (int localY = 0; localY < LocalArea.localHeight; localY++)
                            {
                                for (int localX = 0; localX < LocalArea.localWidth; localX++)
                                {
                                    var ent = GetEntity(worldX, worldY, sectorX, sectorY, localX, localY);
                                    if (ent is not null) list.Add(ent);
                                }
                            }
                        }
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Rewrites each entity's Location to the cell where it actually sits. WorldStateFactory
        /// runs this after assigning a new matrix.
        /// </summary>
        internal void ResetEntitiesLocations()
        {
            for (int worldY = 0; worldY < 3; worldY++)
            {
                for (int worldX = 0; worldX < 3; worldX++)
                {
                    for (int sectorY = 0; sectorY < 3; sectorY++)
                    {
                        for (int sectorX = 0; sectorX < 3; sectorX++)
                        {
                            for (int localY = 0; localY < LocalArea.localHeight; localY++)
                            {
                                for (int localX = 0; localX < LocalArea.localWidth; localX++)
                                {
                                    var entity = GetEntity(worldX, worldY, sectorX, sectorY, localX, localY);
                                    if (entity is not null)
                                    {
                                        var loc = new WLoc(worldX, worldY, sectorX, sectorY, localX, localY);
                                        entity.Location = loc;
                                    };
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the object with the same Serial inside this state, for example after cloning has
        /// replaced every entity object. It checks the old location first, then the rest of that
        /// local area, then the whole world, and returns null if nothing matches.
        /// </summary>
        public WorldEntity GetNewEntityReference(WorldEntity target)
        {         
            if (target == null) return null;
            var loc = target.Location;
            var sameEntityQuickCheck = GetEntity(loc);
            if (sameEntityQuickCheck?.Serial == target.Serial) return sameEntityQuickCheck;            
            var area = target.Location;
            var areaA = GetArea(area);
            for (int y = 0; y < LocalArea.localHeight; y++)
            {
                for (int x = 0; x < LocalArea.localWidth; x++)
                {
                    var entityB = areaA?.entities[y][x];
                    if(entityB != null)
                    if(target.Serial == entityB.Serial)
                    {
                        return entityB;
                    }
                }
            }
            for (int worldY = 0; worldY < 3; worldY++)
            {
                for (int worldX = 0; worldX < 3; worldX++)
                {
                    for (int sectorY = 0; sectorY < 3; sectorY++)
                    {
                        for (int sectorX = 0; sectorX < 3; sectorX++)
                        {
                            for (int localY = 0; localY < LocalArea.localHeight; localY++)
                            {
                                for (int localX = 0; localX < LocalArea.localWidth; localX++)
                                {
                                    var entity = GetEntity(worldX, worldY, sectorX, sectorY, localX, localY);
                                    if (entity is not null)
                                        if (entity.Serial == target.Serial)
                                        {
                                            return entity;
                                        }
                                }
                            }

                        }
                    }
                }
            }
            return null;
        }

        public LocalArea? GetArea(int worldX, int worldY, int sectorX, int sectorY) =>
            GetSector(worldX, worldY)?.GetArea(sectorX, sectorY);

        public WorldStateTransaction GetTransaction() => new WorldStateTransaction(this);
        public long GetSerial()
        {
            this.SerialCounter++;
            return this.SerialCounter;
        }

        /// <summary>
        /// Returns the first 8 hex characters of the key's byte array, or null when there is no
        /// key. ToByteArray writes the first Guid fields little-endian, so the result need not
        /// match the start of the Guid's usual string form.
        /// </summary>
        public string GetWorldIdShortString()
        {
            if (!WorldKey.HasValue) return null;
            var bytes = WorldKey.Value.ToByteArray();
            var str = BitConverter.ToString(bytes).Replace("-", string.Empty);
            return str.Substring(0, 8);
        }

        public WorldEntity GetEntity(WLoc loc) => GetEntity(loc.wX, loc.wY, loc.sX, loc.sY, loc.lX, loc.lY);
        /// <summary>
        /// Returns null when the sector or area is missing; lX and lY index the area's grid
        /// directly.
        /// </summary>
        public WorldEntity? GetEntity(int wX, int wY, int sX, int sY, int lX, int lY)
        {
            var area = GetArea(wX, wY, sX, sY);
            return area?.entities[lY][lX];
        }

        /// <summary>
        /// Matches by Serial and stops at the first hit in scan order through the chain of breaks.
        /// When nothing matches, reading res.Value throws InvalidOperationException, so callers
        /// must pass an entity that is present.
        /// </summary>
        public WLoc FindEntityLocation(WorldEntity entity)
        {
            WLoc? res = null;
            for (int wY = 0; wY < 3; wY++)
            {
                for (int wX = 0; wX < 3; wX++)
                {
                    for (int sY = 0; sY < 3; sY++)
                    {
                        for (int sX = 0; sX < 3; sX++)
                        {
                            var area = GetArea(wX, wY, sX, sY);
                            if (area == null) continue;
                            for (int lY = 0; lY < LocalArea.localHeight; lY++)
                            {
                                for (int lX = 0; lX < LocalArea.localWidth; lX++)
                                {
                                    var ent = area.entities[lY][lX];
                                    if (ent is not null && ent.Serial == entity.Serial)
                                        res = new WLoc(wX, wY, sX, sY, lX, lY);
                                    if (res.HasValue) break;
                                }
                                if (res.HasValue) break;
                            }
                            if (res.HasValue) break;
                        }
                        if (res.HasValue) break;
                    }
                    if (res.HasValue) break;
                }
                if (res.HasValue) break;
            }
            return res.Value;
        }

        #region World Linked Updates / Reads

        /// <summary>
        /// Writes the entity into the target area when that area exists, and sets its Location in
        /// every case. WorldHold changes only when replaceHold is passed.
        /// </summary>
        public WorldEntity PushEntity(WorldEntity entity, WLoc targetLocation, WorldEntity? replaceHold = null)
        {
            var area = this.GetArea(targetLocation);
            if (area != null) area.PutEntity(entity, targetLocation);
            entity.Location = targetLocation;
            if (replaceHold != null)
                entity.WorldHold = replaceHold;
            return entity;
        }

        /// <summary>
        /// Moves the entity from originalLocation to targetLocation and returns the names of
        /// trigger items collected on arrival.
        /// </summary>
        public string[] MoveEntity(WorldEntity entity, WLoc originalLocation, WLoc targetLocation)
        {
            // The destination is read before the origin is rewritten, because it becomes the
            // mover's new WorldHold.
            var entityDestination = GetEntity(targetLocation);
            // Puts back what the mover stood on at the origin, or air if it held nothing.
            if (entity.WorldHold is not null)
            {
                PushEntity(entity.WorldHold, originalLocation, replaceHold: null);
                entity.WorldHold.Location = originalLocation;
                entity.WorldHold = null;
            }
            else
            {
                var replacement = new WorldEntity(TerrainTemplates.Air);
                PushEntity(replacement, originalLocation, replaceHold: null);
            }
            entity.WorldHold = entityDestination;

            var worldEntity = entity.GetEntity();
            // A move by a party fires the ONMOVE passives of each non-null member of the friendly
            // party.
            var isPartyMover = worldEntity is CharacterParty;
            if (isPartyMover)
            {
                var rationale = SB.Rationale;
                var party = rationale.GameCtx.FriendlyParty;
                foreach (var characterEntity in party)
                {
                    if (characterEntity != null)
                        ActionFactory.RunPassives(rationale, characterEntity, PassiveType.ONMOVE);
                }
            }

            var collisions = new List<ItemEntity>();
            if (isPartyMover)
            {
                if (entity.WorldHold is not null)
                {
                    var items = entity.WorldHold.GetItems();

                    // Only items whose Description is TRIGGER_HOLD count. Example: a hold carrying
                    // TRIGGER_ONCE_a and TRIGGER_MANY_b returns both names, but only a is removed,
                    // so b fires again on the next visit.
                    var pendingTrigger = items.Where(it => it.Description == "TRIGGER_HOLD");
                    var TriggerOnce = pendingTrigger.Where(it => it.Name.StartsWith("TRIGGER_ONCE_")).ToList();
                    var TriggerMany = pendingTrigger.Where(it => it.Name.StartsWith("TRIGGER_MANY_")).ToList();
                    
                    collisions.AddRange(TriggerOnce);
                    collisions.AddRange(TriggerMany);

                    entity.WorldHold.SetItems(items.Where(it => !TriggerOnce.Contains(it)).ToList());
                }
            }
            // When the destination is itself an item, the mover may take it and then stand on
            // whatever that item covered, or on air.
            if (entity.WorldHold.ItemIdentity is not null)
            {
                var carry = entity.WorldHold.ItemIdentity;
                var newHold = entity.WorldHold.WorldHold ?? new WorldEntity(TerrainTemplates.Air);
                bool isGhost = entity.CharacterIdentity?.Name == "Ghost";
                // A party mover other than Ghost always takes the item, with a header notice and a
                // sound. A non-party mover takes it silently only while it holds two or fewer
                // items. A party named Ghost leaves the item in place.
                if (isPartyMover && !isGhost)
                {
                    entity.GetItems().Add(carry); //If entity is party, add item onload
                    entity.WorldHold = newHold;
                    Floaters.HeaderNotify($"Picked up item [ {carry.GetNaturalName()} ]");
                    SfxLogic.FireSfx("Text_Notify");
                }
                else
                {
                    if (!isPartyMover && entity.GetItems().Count <= 2)
                    {
                        entity.GetItems().Add(carry); //if entity is another entity, add item onload
                        entity.WorldHold = newHold;
                    }
                }

            }
            // The mover is written into the destination cell, whose former content is now kept in
            // WorldHold.
            PushEntity(entity, targetLocation);
            return collisions.Select(it => it.Name).ToArray();

        }

        /// <summary>
        /// Copies progress from another state (steps, clovers, kills, materials, triggered names,
        /// the dynamic dictionary and the friendly party) while keeping this state's controlled
        /// entity in place. UniqueTriggered, Dynamic and the party are assigned by reference, so
        /// both states share them. The controlled entity is read before and after the party swap,
        /// and the old one's location, hold and items are applied to the new one.
        /// </summary>
        internal void PullGameState(WorldState state)
        {
            var preciousCargo = GameState.GetControlEntity();
            this.Steps = state.Steps;
            this.Facts.Clovers = state.Facts.Clovers;
            this.Facts.Kills = state.Facts.Kills;
            this.Facts.Materials = state.Facts.Materials;
            this.Facts.UniqueTriggered = state.Facts.UniqueTriggered;
            this.Facts.Dynamic = state.Facts.Dynamic;
            this.GameState.FriendlyParty = state.GameState.FriendlyParty;
            var controlledEntity = GameState.GetControlEntity();
            controlledEntity.Location = preciousCargo.Location;
            controlledEntity.WorldHold = preciousCargo.WorldHold;
            controlledEntity.SetItems(preciousCargo.GetItems());
        }
        #endregion
    }
}
