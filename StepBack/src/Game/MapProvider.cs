/*
 * Builds the LocalArea for a global cell under a ProviderFirmwareContext. The cell is split into a
 * 3×3 block index plus an offset within the block. Glyph data is loaded by a text key, and the
 * area is filled only when that data is valid and the input coordinates were non-negative.
 */
using StepBack.WorldEmulator;
using System;
using StepBack.Helpers;
using StepBack.Models;

namespace StepBack.Game
{
    public static class MapProvider
    {
        private static string GetMapAddress(ProviderFirmwareContext ptc, int globalX, int globalY)
        {
            return ptc+"_"+ globalX + "_" + globalY;
        }

        public static LocalArea GetDefaultMapPart(ProviderFirmwareContext pfc, int globalX, int globalY, int centerX=4, int centerY=4)
        {
            bool invalidRun = false;
            // Negative coordinates are replaced with 0,0 but flagged, so the run always ends in
            // the Init(false) branch with AreaLevel 0.
            if (globalX < 0 || globalY < 0)
            {
                invalidRun = true;
                globalX = 0;
                globalY = 0;
            }

            var mapValue = AsciiHelpers.GetHeatMap(centerX, centerY);
            // ----------------------------------------------------------------

            // Calculate world map context and local map context
            string key = GetMapAddress(pfc, globalX, globalY);

            // Example: global (7, 5) gives offsets (1, 2) and block (2, 1). The key built above
            // still uses the raw 7 and 5.
            int localX = globalX % 3;
            int localY = globalY % 3;

            globalX = (globalX - localX) / 3;
            globalY = (globalY - localY) / 3;

            WLoc worldmap_addr = new WLoc(globalX, globalY, localX, localY, 0, 0);


            var result = new LocalArea();

            if (key.Contains("PROD"))
                key = key.Replace("PROD", "SURFACE");


            Glyph glyphData = new Glyph(key);
            if (glyphData.Invalid==false && invalidRun==false)
            {
                result.Init(true);
                result.TimeContext = pfc; // ProviderFirmwareContext

                int lvl = Convert.ToInt32(pfc);

                // Context values strictly between 200 and 300 add 2. The heat map is indexed by
                // block row, then block column.
                lvl = lvl > 200 && lvl < 300 ? 2 : 0;
                result.AreaLevel = mapValue[globalY][globalX] + lvl;

                LocalAreaFactory.SetAreaElement(result, worldmap_addr, pfc);
                LocalAreaFactory.FillArea(worldmap_addr, result, pfc, glyphData);
            }
            else
            {
                result.Init(false);
                result.TimeContext = pfc; // ProviderFirmwareContext
                result.AreaLevel = 0;
            }
            

            return result;
        }
    }
}
