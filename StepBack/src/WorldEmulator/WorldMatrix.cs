using StepBack.Game;
using System;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// The whole world: a 3x3 grid of sectors, indexed sectors[wY][wX].
    /// </summary>
    [Serializable]
    [Ceras.MemberConfig(Ceras.TargetMember.AllPublic)]
    public class WorldMatrix : ICloneable
    {
        public SectorMatrix[][] sectors { get; set; }

        /// <summary>
        /// Builds every sector from the maps of the given firmware context.
        /// </summary>
        public void Init(ProviderFirmwareContext pfc)
        {
            sectors = new SectorMatrix[3][];
            for (int wY = 0; wY < 3; wY++)
            {
                sectors[wY] = new SectorMatrix[3];
                for (int wX = 0; wX < 3; wX++)
                {
                    sectors[wY][wX] = new SectorMatrix();
                    sectors[wY][wX].Init(pfc, wX, wY);
                }
            }
        }

        public object Clone()
        {
            var clone = new WorldMatrix();
            if (sectors == null) return clone;
            clone.sectors = new SectorMatrix[sectors.Length][];
            for (int y = 0; y < sectors.Length; y++)
            {
                clone.sectors[y] = new SectorMatrix[sectors[y].Length];
                for (int x = 0; x < sectors[y].Length; x++)
                    clone.sectors[y][x] = (SectorMatrix)sectors[y][x]?.Clone();
            }
            return clone;
        }
    }

    /// <summary>
    /// One sector: a 3x3 grid of areas, indexed areas[sY][sX].
    /// </summary>
    [Serializable]
    [Ceras.MemberConfig(Ceras.TargetMember.AllPublic)]
    public class SectorMatrix : ICloneable
    {
        public LocalArea[][] areas { get; set; }

        /// <summary>
        /// A paradox sector is one the party cannot go back to.
        /// </summary>
        public bool IsParadox { get; set; } = false;

        public LocalArea GetArea(int x, int y) => areas?[y][x];

        /// <summary>
        /// Each area takes the map of its global cell (wX * 3 + sX, wY * 3 + sY).
        /// </summary>
        public void Init(ProviderFirmwareContext pfc, int wX, int wY)
        {
            areas = new LocalArea[3][];
            for (int sY = 0; sY < 3; sY++)
            {
                areas[sY] = new LocalArea[3];
                for (int sX = 0; sX < 3; sX++)
                    areas[sY][sX] = MapProvider.GetDefaultMapPart(pfc, wX * 3 + sX, wY * 3 + sY);
            }
        }

        public object Clone()
        {
            var clone = new SectorMatrix { IsParadox = IsParadox };
            if (areas == null) return clone;
            clone.areas = new LocalArea[areas.Length][];
            for (int y = 0; y < areas.Length; y++)
            {
                clone.areas[y] = new LocalArea[areas[y].Length];
                for (int x = 0; x < areas[y].Length; x++)
                    clone.areas[y][x] = (LocalArea)areas[y][x]?.Clone();
            }
            return clone;
        }
    }
}
