/*
 * Spawns a random enemy for a local area. GetEnemy chooses a spawn table by firmware context, and
 * that table rolls the global temporal random, partly against the area level. Each returned enemy
 * gets a WorldHold entity before it is returned. The careless table can return null, so callers
 * must allow for no spawn.
 */
using StepBack.Game.Characters;
using StepBack.Game.Terrain;
using StepBack.Models;
using StepBack.WorldEmulator;

namespace StepBack.Game;

public static class EnemyDistributor
{
    /// <summary>
    /// CARELESS uses the careless table, and every other context value falls to the surface table.
    /// </summary>
    public static WorldEntity GetEnemy(LocalArea area, Element element, ProviderFirmwareContext pfc) 
    {
        switch (pfc)
        {
            case ProviderFirmwareContext.CARELESS:
                return GetEnemy_CarelessFirmware(area, element);
            default:
                return GetEnemy_SurfaceFirmware(area, element);
        }
    }
    
    public static WorldEntity GetEnemy_SurfaceFirmware(LocalArea area, Element element)
    {
        var isTheme = area.BaseElement != Element.Void && area.BaseElement == element;
        
        WorldEntity result = null;
        
        //Characters only.
        var random = Globals.Ctx.TemporalRandom;
        var dice = random.Next(100);
        // The upper bound grows with area level and widens the blob band. At level 5 it is 90, so
        // rolls 11–89 give a blob, 1–10 a critter, and 0 or 90–99 fall through to air. From level
        // 10 up, every roll above 10 is a blob.
        if (dice > 10 && dice < 80 + area.AreaLevel * 2)
        {
            result = new WorldEntity((CharacterEntity)CharacterTemplates.BadData);
            result.GetWishes().Add("WISH_BecomeBlob");
            
            var item = result.GetCarry();
            // The upper bound of Next is exclusive, so the carried value is 5 to 249.
            item.Value = random.Next(5, 250);
        }
        else if (dice >= 1 && dice <= 10)
        {
            result = new WorldEntity((CharacterEntity)CharacterTemplates.BadData);
            result.GetWishes().Add("WISH_BecomeCritter");
            
            var item = result.GetCarry();
            item.Value = random.Next(0, 150);
        }
        else
        {
            result = new WorldEntity((CharacterEntity)CharacterTemplates.BadData);
            result.GetWishes().Add("WISH_BecomeAir");
            
            var item = result.GetCarry();
            item.Value = random.Next(30, 75);
        }

        if (result != null)
            result.WorldHold = new WorldEntity((TerrainEntity)TerrainTemplates.AirTerrain1);

        return result;
    }
    
    public static WorldEntity GetEnemy_CarelessFirmware(LocalArea area, Element element)
    {
        var isTheme = area.BaseElement != Element.Void && area.BaseElement == element;
        
        WorldEntity result = null;
        
        //Characters only.
        var random = Globals.Ctx.TemporalRandom;
        var dice = random.Next(100);
        // Rolls 76–99 give no enemy, 24 chances in 100.
        if (dice > 75)
            return null;

        // Level 0 is always Tar. Levels 1–9 roll again for 75% Tar and 25% Skullgunner. Any other
        // level leaves result null, so null is returned.
        switch (area.AreaLevel)
        {
            case 0:
                result = new WorldEntity((CharacterEntity)CharacterTemplates.Tar);
                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                dice = random.Next(100);
                if (dice < 75)
                    result = new WorldEntity((CharacterEntity)CharacterTemplates.Tar);
                else
                    result = new WorldEntity((CharacterEntity)CharacterTemplates.Skullgunner);
                break;
        }

        if (result != null)
            result.WorldHold = new WorldEntity((CharacterEntity)CharacterTemplates.FirmwarePath);

        return result;
    }
}
