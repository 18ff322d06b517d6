/*
 * Builds a starting world and trims entity data. GetInitialWorld fills the given state with a new
 * WorldMatrix for the firmware context, sets each entity's Location from its grid cell, assigns a
 * fresh state id, and then cleans every entity. Cleaning clears any description equal to the
 * default for that name, so defaults are not stored, and it recurses into held items, giving
 * serial-less items a serial.
 */
using StepBack.Game;
using StepBack.Helpers;
using System;

namespace StepBack.WorldEmulator
{
    static class WorldStateFactory
    { 
        public static WorldState GetInitialWorld(WorldState blankState, int _seed = 0, ProviderFirmwareContext pfc = ProviderFirmwareContext.SURFACE)
        {
            var state = blankState;
            var world = new WorldMatrix();
            world.Init(pfc);
            state.WorldMatrix = world;
            // Must run after the matrix is assigned, because it reads entities through
            // WorldMatrix.
            state.ResetEntitiesLocations();
            state.WorldStateId = StaticExtensions.GetUniqueLong();
            RecursivelyCleanState(state);


            return state;
        }

        static void RecursivelyCleanState(WorldState state)
        {
            foreach (var sectorArr in state.WorldMatrix.sectors)
            {
                foreach (var sector in sectorArr)
                {
                    foreach (var areaArr in sector.areas)
                    {
                        foreach (var area in areaArr)
                        {
                            // Areas that are null are skipped.
                            if (area is null) continue;
                            foreach (var entityArr in area.entities)
                            {
                                foreach (var entity in entityArr)
                                {
                                    RecursiveCleanEntity(entity);
                                }
                            }
                        }
                    }
                }
            }
        }

        public static void RecursiveCleanWorldBaseEntity(WorldBaseEntity entity) //Clean Structure Size
        {

            // Special items are returned early, so neither they nor their nested items are
            // changed.
            if (entity.IsSpecialItem())
                return;
            var defName = WorldEntityDefaultCache.GetDefaultDescription(null, entity.Name);
            if (entity.Description == defName)
            {
                entity.Description = null;
            }
            // Items with serial 0 receive one from Globals.Ctx.UniqueSerial, whereas a world
            // entity with serial 0 raises an exception in RecursiveCleanEntity.
            if (entity.Serial == 0)
                entity.Serial = Globals.Ctx.UniqueSerial;


            var outItems = entity.Items;
            if (outItems is not null)
                foreach (var item in outItems)
                {
                    RecursiveCleanWorldBaseEntity(item);
                }
        }

        public static void RecursiveCleanEntity(WorldEntity entity) //Clean Structure Size
        {
            var defName = WorldEntityDefaultCache.GetDefaultDescription(entity.Identity, entity.GetName(false));
            if (entity.GetDescription() == defName)
            {
                entity.GetEntity().Description = null;
            }
            if (entity.Serial == 0)
                throw new Exception("ILLEGAL ENTITY FOUND");


            var outItems = entity.GetItems();
            foreach (var item in outItems)
            {
                RecursiveCleanWorldBaseEntity(item);
            }
        }     
        /// <summary>
        /// Delegates to TransactionManager.RequestState for the state with that id.
        /// </summary>
        internal static WorldState GetWorldFromId(long worldId) => TransactionManager.RequestState(worldId);
    }
}
