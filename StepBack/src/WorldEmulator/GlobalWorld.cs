/*
 * Gathers the world's areas into two lists around the controlled entity: the other areas of its
 * own sector, and every area of the other sectors in the 3x3 world matrix. The context comes back
 * empty when there is no game state. It also comes back empty when a controlled entity exists but
 * its area or sector cannot be found.
 */
using System.Collections.Generic;

namespace StepBack.WorldEmulator
{
    public static class GlobalWorld
    {
        public static GlobalWorldContext FetchContext(Rationale rat)
        {
            GlobalWorldContext ret = new GlobalWorldContext();

            if (rat.State.GameState == null)
                return ret;

            WorldEntity player = rat.State.GameState.GetControlEntity();

            LocalArea playerarea = null;
            SectorMatrix playerSector = null;

            if (player != null)
            {
                playerarea = rat.State.GetArea(player.Location);
                playerSector = rat.State.GetSector(player.Location);

            }

            if (player != null &&
                (playerarea == null || playerSector == null))
                return ret;

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    var localArea = playerSector?.areas[i][j];

                    // The player's own area is left out, so a found player yields 8 local areas;
                    // with no player, none are added.
                    if (player == null || localArea == playerarea)
                        continue;

                    ret.LocalSectorGlobalAreas.Add(localArea);
                }
            }

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    var foreignSector = rat.State.WorldMatrix.sectors[i][j];

                    // With a player, this skips its sector, giving 8 sectors times 9 areas, or 72
                    // foreign areas. With no player, playerSector is null, so every non-null
                    // sector's 9 areas are added.
                    if (foreignSector == playerSector)
                        continue;

                    for (int k = 0; k < 3; k++)
                    {
                        for (int z = 0; z < 3; z++)
                        {
                            var foreignArea = foreignSector.areas[k][z];
                            ret.ForeignSectorsGlobalAreas.Add(foreignArea);
                        }
                    }
                }
            }

            return ret;
        }
    }

    public class GlobalWorldContext
    {
        public List<LocalArea> LocalSectorGlobalAreas = new List<LocalArea>();
        public List<LocalArea> ForeignSectorsGlobalAreas = new List<LocalArea>();
    }

}
