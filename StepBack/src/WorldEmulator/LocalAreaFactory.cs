/*
 * Turns a character map into a populated local area. FillArea walks the glyph row by row and maps
 * each character to a terrain, character or item template, chosen partly by the firmware context.
 * It writes one entity into area.entities for each cell it does not skip. A per-cell element grid,
 * computed from the same area and glyph before the loop, decides which element each entity, its
 * held terrain and its carried items take on. SetAreaElement reads a separate element glyph to set
 * the area's BaseElement, and FillArea branches on that value, so calling it before FillArea is
 * what lets the base element shape the fill.
 */
using Ceras;
using StepBack.Game;
using StepBack.Game.Characters;
using StepBack.Game.Items;
using StepBack.Game.Terrain;
using StepBack.Models;
using System.Runtime.CompilerServices;
namespace StepBack.WorldEmulator
{
    public static class LocalAreaFactory
    {
        /// <summary>
        /// Fills area.entities over a Width by Height grid taken from the glyph. areaLocation
        /// supplies the world part of each cell's location, pfc selects template variants, and
        /// mapGlyph supplies both the characters and the dimensions. Each cell draws from
        /// Globals.Ctx.TemporalRandom in a fixed order where the branches apply: default terrain,
        /// carry chance, shard count, then one draw per item. Reordering these steps changes what a
        /// given random sequence produces.
        /// </summary>
        public static  void           FillArea(WLoc areaLocation, LocalArea area, ProviderFirmwareContext pfc, Glyph mapGlyph)
        {
            // Radiance is first computed as a list of elements per cell, then flattened to one
            // element per cell. eleTable[h][w] is the element that the cell's entity, hold and
            // items inherit below.
            List<Element>[][]? entityElements = ElementLogic.CalculateRadiance(area, mapGlyph, area.AreaLevel, pfc);
            Element[][]?       eleTable       = ElementLogic.FlattenRadiance(entityElements);
            int                width          = mapGlyph.size.Width;
            int                height         = mapGlyph.size.Height;
            for (int h = 0; h < height; h++)
            {
                for (int w = 0; w < width; w++)
                {
                    // Indexed before the bounds checks, so eleTable has to cover every row and
                    // column of the glyph size.
                    Element thisElement = eleTable[h][w];

                    // With corruption protection on, cells beyond the area's entity grid are
                    // skipped rather than indexed, so a glyph larger than the area does not throw.
                    if (Globals.Flags.CorruptionProtection)
                    {
                        if (h >= area.entities.Length)
                            continue;

                        WorldEntity[]? area_slice = area.entities[h];
                        if (w >= area_slice.Length)
                            continue;
                    }
                    // The same guard for the glyph's own rows: a ragged row shorter than Width is
                    // skipped at its end instead of being read past.
                    if (Globals.Flags.CorruptionProtection)
                    {
                        if (h >= mapGlyph.charArrays.Length)
                            continue;

                        char[]? map_slice = mapGlyph.charArrays[h];
                        if (w >= map_slice.Length)
                            continue;
                    }

                    // Each cell's location keeps the world part of areaLocation with the local
                    // coordinates replaced; for example, row 4, column 9 gives lX = 9 and lY = 4.
                    WLoc thisLoc = areaLocation;
                    thisLoc.lX = w;
                    thisLoc.lY = h;

                    // Stays null for any character the switch does not match, and that null is
                    // what later selects the default terrain.
                    WorldEntity?
                    thisEnt          = null!;
                    char    char_sprite = mapGlyph.charArrays[h][w];
                    // True when the map character itself is one GetRadianceElement recognises.
                    // Such cells still get an entity but skip location and element assignment
                    // further down.
                    bool transparents = ElementLogic.GetRadianceElement(char_sprite) != null;
                    // Double box-drawing lines and '/', '\\' and '-' become terrain walls, single
                    // lines become path-line characters, and letters and arrows select fixed
                    // templates. Several cases depend on pfc.
                    switch (char_sprite)
                    {
                        case '█':
                            thisEnt = new WorldEntity(TerrainTemplates.Wall);
                            break;
                        case '═':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderHorizontalWall);
                            break;
                        case '║':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderVerticalWall);
                            break;
                        case '╔':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderTopLeftWall);
                            break;
                        case '╗':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderTopRightWall);
                            break;
                        case '╝':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderBottomRightWall);
                            break;
                        case '╚':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderBottomLeftWall);
                            break;
                        case '╠':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderTLeftWall);
                            break;
                        case '╣':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderTRightWall);
                            break;
                        case '╦':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderTDownWall);
                            break;
                        case '╩':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderTUpWall);
                            break;
                        case '╬':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderCrossWall);
                            break;
                        case '/':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderSlashWall);
                            break;
                        case '\\':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderBackSlashWall);
                            break;
                        case '-':
                            thisEnt = new WorldEntity(TerrainTemplates.BorderDashWall);
                            break;
                        case '─':
                            thisEnt = new WorldEntity(CharacterTemplates.HorizontalPathLine);
                            break;
                        case '│':
                            thisEnt = new WorldEntity(CharacterTemplates.VerticalPathLine);
                            break;
                        case '┌':
                            thisEnt = new WorldEntity(CharacterTemplates.TopLeftPathLine);
                            break;
                        case '┐':
                            thisEnt = new WorldEntity(CharacterTemplates.TopRightPathLine);
                            break;
                        case '┘':
                            thisEnt = new WorldEntity(CharacterTemplates.BottomRightPathLine);
                            break;
                        case '└':
                            thisEnt = new WorldEntity(CharacterTemplates.BottomLeftPathLine);
                            break;
                        case '┤':
                            thisEnt = new WorldEntity(CharacterTemplates.TLeftPathLine);
                            break;
                        case '├':
                            thisEnt = new WorldEntity(CharacterTemplates.TRightPathLine);
                            break;
                        case '┬':
                            thisEnt = new WorldEntity(CharacterTemplates.TDownPathLine);
                            break;
                        case '┴':
                            thisEnt = new WorldEntity(CharacterTemplates.TUpPathLine);
                            break;
                        case '┼':
                            thisEnt = new WorldEntity(CharacterTemplates.CrossPathLine);
                            break;
                        case 'H':
                            thisEnt = new WorldEntity(TerrainTemplates.Stairs);
                            break;
                        // KERNEL, PARADOX, PULSE and UNLUCKY use the firmware variants for the
                        // three ground shades; every other context uses plain terrain.
                        case '░':
                            thisEnt = new WorldEntity(pfc == ProviderFirmwareContext.KERNEL || pfc == ProviderFirmwareContext.PARADOX || pfc == ProviderFirmwareContext.PULSE || pfc == ProviderFirmwareContext.UNLUCKY ? CharacterTemplates.FirmwareDirt : TerrainTemplates.Dirt);
                            break;
                        case '▒':
                            thisEnt = pfc == ProviderFirmwareContext.KERNEL || pfc == ProviderFirmwareContext.PARADOX || pfc == ProviderFirmwareContext.PULSE || pfc == ProviderFirmwareContext.UNLUCKY ? new WorldEntity(CharacterTemplates.FirmwarePath) : new WorldEntity(TerrainTemplates.Path);
                            break;
                        case '▓':
                            thisEnt = pfc == ProviderFirmwareContext.KERNEL || pfc == ProviderFirmwareContext.PARADOX || pfc == ProviderFirmwareContext.PULSE || pfc == ProviderFirmwareContext.UNLUCKY ? new WorldEntity(CharacterTemplates.HardDirtPath) : new WorldEntity(TerrainTemplates.HardDirt);
                            break;
                        // Doors in those same four contexts carry the Wishful element. Every door
                        // starts out holding Air terrain, which the element handling below may
                        // retag or replace.
                        case 'D':
                            thisEnt = new WorldEntity(pfc == ProviderFirmwareContext.KERNEL || pfc == ProviderFirmwareContext.PARADOX || pfc == ProviderFirmwareContext.PULSE || pfc == ProviderFirmwareContext.UNLUCKY ? CharacterTemplates.Door.SetCarryElement<CharacterSolid>(Element.Wishful) : CharacterTemplates.Door);
                            thisEnt.WorldHold = new WorldEntity(TerrainTemplates.Air);
                            break;
                        // Three characters share the locked-door template, with the same context
                        // rule and Air hold as 'D'.
                        case 'L':
                        case '♀':
                        case '♪':
                            thisEnt = new WorldEntity(pfc == ProviderFirmwareContext.KERNEL || pfc == ProviderFirmwareContext.PARADOX || pfc == ProviderFirmwareContext.PULSE || pfc == ProviderFirmwareContext.UNLUCKY ? CharacterTemplates.LockedDoor.SetCarryElement<CharacterSolid>(Element.Wishful) : CharacterTemplates.LockedDoor);
                            thisEnt.WorldHold = new WorldEntity(TerrainTemplates.Air);
                            break;
                        // All tree letters follow one pattern. Five contexts get a Packet wall
                        // tagged with the letter's element (here Careless), PROD gets VoidTree,
                        // and every other context gets the letter's own tree. The W, Q, I, R and U
                        // cases differ only in the element and the tree.
                        case 'T':
                            thisEnt = new WorldEntity(pfc switch
                            {
                                ProviderFirmwareContext.KERNEL    => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Careless),
                                ProviderFirmwareContext.CARELESS  => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Careless),
                                ProviderFirmwareContext.TALKATIVE => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Careless),
                                ProviderFirmwareContext.WISHFUL   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Careless),
                                ProviderFirmwareContext.UNLUCKY   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Careless),
                                ProviderFirmwareContext.PROD      => TerrainTemplates.VoidTree,
                                _                                 => TerrainTemplates.CareTree,
                            });
                            break;
                        case 'W':
                            thisEnt = new WorldEntity(pfc switch
                            {
                                ProviderFirmwareContext.KERNEL    => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Wishful),
                                ProviderFirmwareContext.CARELESS  => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Wishful),
                                ProviderFirmwareContext.TALKATIVE => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Wishful),
                                ProviderFirmwareContext.WISHFUL   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Wishful),
                                ProviderFirmwareContext.UNLUCKY   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Wishful),
                                ProviderFirmwareContext.PROD      => TerrainTemplates.VoidTree,
                                _                                 => TerrainTemplates.WishTree,
                            });
                            break;
                        case 'Q':
                            thisEnt = new WorldEntity(pfc switch
                            {
                                ProviderFirmwareContext.KERNEL    => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Talkative),
                                ProviderFirmwareContext.CARELESS  => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Talkative),
                                ProviderFirmwareContext.TALKATIVE => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Talkative),
                                ProviderFirmwareContext.WISHFUL   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Talkative),
                                ProviderFirmwareContext.UNLUCKY   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Talkative),
                                ProviderFirmwareContext.PROD      => TerrainTemplates.VoidTree,
                                _                                 => TerrainTemplates.CubeTree,
                            });
                            break;
                        case 'I':
                            thisEnt = new WorldEntity(pfc switch
                            {
                                ProviderFirmwareContext.KERNEL    => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Silly),
                                ProviderFirmwareContext.CARELESS  => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Silly),
                                ProviderFirmwareContext.TALKATIVE => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Silly),
                                ProviderFirmwareContext.WISHFUL   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Silly),
                                ProviderFirmwareContext.UNLUCKY   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Silly),
                                ProviderFirmwareContext.PROD      => TerrainTemplates.VoidTree,
                                _                                 => TerrainTemplates.SilTree,
                            });
                            break;
                        case 'R':
                            thisEnt = new WorldEntity(pfc switch
                            {
                                ProviderFirmwareContext.KERNEL    => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Reasonable),
                                ProviderFirmwareContext.CARELESS  => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Reasonable),
                                ProviderFirmwareContext.TALKATIVE => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Reasonable),
                                ProviderFirmwareContext.WISHFUL   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Reasonable),
                                ProviderFirmwareContext.UNLUCKY   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Reasonable),
                                ProviderFirmwareContext.PROD      => TerrainTemplates.VoidTree,
                                _                                 => TerrainTemplates.ResTree,
                            });
                            break;
                        case 'U':
                            thisEnt = new WorldEntity(pfc switch
                            {
                                ProviderFirmwareContext.KERNEL    => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Unlucky),
                                ProviderFirmwareContext.CARELESS  => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Unlucky),
                                ProviderFirmwareContext.TALKATIVE => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Unlucky),
                                ProviderFirmwareContext.WISHFUL   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Unlucky),
                                ProviderFirmwareContext.UNLUCKY   => TerrainTemplates.Packet.SetEntityElement<TerrainWall>(Element.Unlucky),
                                ProviderFirmwareContext.PROD      => TerrainTemplates.VoidTree,
                                _                                 => TerrainTemplates.UnTree,
                            });
                            break;
                        // Stone everywhere except PROD, which gets VoidStone.
                        case 'S':
                            thisEnt = new WorldEntity(pfc != ProviderFirmwareContext.PROD ? TerrainTemplates.Stone : TerrainTemplates.VoidStone);
                            break;
                        case 'G':
                            thisEnt = new WorldEntity(CharacterTemplates.CityGuard);
                            break;
                        case 'E':
                            // In PROD an enemy marker becomes a blocking flower with the
                            // Reasonable element instead of an enemy. Elsewhere the enemy is
                            // picked from the area and this cell's element.
                            if (pfc == ProviderFirmwareContext.PROD)
                            {
                                thisEnt = new WorldEntity(ItemTemplates.Flower);

                                // The flags array is replaced by a new array with BLOCKING added
                                // to the end.
                                thisEnt.ItemIdentity.Flags = thisEnt.ItemIdentity.Flags.Append(WorldEntityFlags.BLOCKING).ToArray();
                                thisEnt.ItemIdentity.Element = Element.Reasonable;
                            }
                            else thisEnt = EnemyDistributor.GetEnemy(area, thisElement, pfc);
                            break;
                        case 'C':
                            thisEnt = new WorldEntity(CharacterTemplates.Chester);
                            break;
                        case 'V':
                            thisEnt = new WorldEntity(TerrainTemplates.Void);
                            break;
                        case 'M':
                            thisEnt = new WorldEntity(CharacterTemplates.Memphis);
                            break;
                        case 'X':
                            thisEnt = new WorldEntity(CharacterTemplates.Stellar);
                            break;
                        case 'P':
                            // Pulse always carries the Wishful element, whatever the context.
                            thisEnt = new WorldEntity(CharacterTemplates.Pulse.SetCarryElement<CharacterSolid>(Element.Wishful));
                            break;
                        case 'O':
                            thisEnt = new WorldEntity(CharacterTemplates.Toggle);
                            break;
                        case '↑':
                            thisEnt = new WorldEntity(CharacterTemplates.AngleUp);
                            break;
                        case '↓':
                            thisEnt = new WorldEntity(CharacterTemplates.AngleDown);
                            break;
                        case '→':
                            thisEnt = new WorldEntity(CharacterTemplates.AngleRight);
                            break;
                        case '←':
                            thisEnt = new WorldEntity(CharacterTemplates.AngleLeft);
                            break;
                    }

                    // Picks an open-ground tile from one draw in 0..99: 5% Air, 15% each for
                    // AirTerrain5, 6, 3 and 2, 5% AirTerrain4, 25% AirTerrain1 and 5% Dirt. For
                    // example, a draw of 62 falls in 55..79 and gives AirTerrain1.
                    TerrainEntity Left()
                    {
                        int num = Globals.Ctx.TemporalRandom.Next(100);
                        return num < 5 ? TerrainTemplates.Air
                             : num >= 5 && num < 20 ? TerrainTemplates.AirTerrain5
                             : num >= 20 && num < 35 ? TerrainTemplates.AirTerrain6
                             : num >= 35 && num < 50 ? TerrainTemplates.AirTerrain3
                             : num >= 50 && num < 55 ? TerrainTemplates.AirTerrain4
                             : num >= 55 && num < 80 ? TerrainTemplates.AirTerrain1
                             : num >= 80 && num < 95 ? TerrainTemplates.AirTerrain2
                             : TerrainTemplates.Dirt;
                    }
                    // Evaluated for every cell, even when the switch already produced an entity,
                    // so SURFACE, KERNEL, PARADOX and PROD use up one random draw per cell. All
                    // other contexts fall back to Void without drawing. The result also serves as
                    // the hold terrain for characters below.
                    TerrainEntity
                    defaultTerrain = pfc switch
                    {
                        ProviderFirmwareContext.SURFACE =>  Left()
                      , ProviderFirmwareContext.KERNEL  =>  Left()
                      , ProviderFirmwareContext.PARADOX =>  Left()
                      , ProviderFirmwareContext.PROD    =>  Left()
                     , _                                => TerrainTemplates.Void,
                    };
                    // Unmatched characters become the default terrain.
                    if (thisEnt == null) thisEnt
                        =
                        new
                        WorldEntity(defaultTerrain);
                    // Character values scale with the area: the value read by GetValue(false) is
                    // raised by twice AreaLevel, so level 3 adds 6.
                    if (thisEnt.CharacterIdentity != null)
                    {
                        long hp = thisEnt.GetValue(false);
                        thisEnt.SetValue(hp + (2 * area.AreaLevel));
                    }

                    // Computed before the PROD reset below, so a Silly or Reasonable wall still
                    // counts here even though its element is then set to Neutral.
                    bool transElement = thisEnt.GetElement() == Element.Silly || thisEnt.GetElement() == Element.Reasonable;
                    // In PROD, a TerrainWall entity is set to Neutral at this point.
                    if (pfc == ProviderFirmwareContext.PROD)
                        if (thisEnt.GetEntity() is TerrainWall wall) wall.Element = Element.Neutral;

                    // Only cells whose entity is neither Silly nor Reasonable, and whose map
                    // character is not itself a radiance marker, get a location, cleaned items and
                    // the cell element. Other cells are stored as built.
                    if (transElement == false && transparents == false)
                    {
                        thisEnt.CleanItems();
                        thisEnt.Location = thisLoc;
                        // A non-neutral BaseElement (see SetAreaElement) spreads the cell element
                        // onto characters' holds and carries, or onto the entity itself.
                        if (area.BaseElement != Element.Neutral)
                        {
                            if (thisEnt.CharacterIdentity != null)
                            {
                                // A character with no hold gets the default terrain tagged with
                                // the cell element. An existing hold, such as one set in the
                                // switch, is moved to the character's location and retagged
                                // instead.
                                if (thisEnt.WorldHold == null) thisEnt.WorldHold = new WorldEntity(defaultTerrain.SetEntityElement<TerrainEntity>(thisElement));
                                else
                                {
                                    thisEnt.WorldHold.Location       = thisEnt.Location;
                                    thisEnt.WorldHold.GetEntity().Element = thisElement;
                                }

                                // A draw below 69 out of 0..99, a 69% chance, lets the character
                                // give its carry the cell element and possibly gain shards.
                                // CharacterSolid characters are excluded even when the draw
                                // succeeds.
                                int hasCarrySpawn = Globals.Ctx.TemporalRandom.Next(100);
                                if (hasCarrySpawn < 69)
                                {
                                    if (thisEnt.CharacterIdentity is not CharacterSolid)
                                    {
                                        thisEnt.GetCarry().Element = thisElement;

                                        // The shard count comes from one draw: below 5 gives 3,
                                        // 5..14 gives 2, 15..34 gives 1, and anything else gives
                                        // 0, which is 5%, 10%, 20% and 65%. For example, a draw of
                                        // 12 adds two shards of the cell element.
                                        int           chanceCarry = Globals.Ctx.TemporalRandom.Next(100);
                                        int           carryCount;
                                        if (chanceCarry < 5) carryCount     = 3;
                                        else if (chanceCarry is >= 5 and < 15) carryCount = 2;
                                        else if (chanceCarry is >= 15 and < 35) carryCount = 1;
                                        else carryCount                                    = 0;
                                        List<ItemEntity>? items = thisEnt.GetItems();
                                        for (int carryGrant = 0; carryGrant < carryCount; carryGrant++)
                                        {
                                            items.Add(ItemTemplates.Shard.SetEntityElement<ItemConsumable>(thisElement));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Non-character entities take the cell element directly.
                                thisEnt.SetElement(thisElement);
                            }
                        }
                        else
                        {
                            // With a Neutral base, characters always get a fresh default-terrain
                            // hold tagged with the cell element, replacing any hold set earlier.
                            if (thisEnt.CharacterIdentity != null) thisEnt.WorldHold = new WorldEntity(defaultTerrain.SetEntityElement<TerrainEntity>(thisElement));
                        }

                        // Each item, including any shards just added, takes the cell element on
                        // its own 69% draw. Items that fail the draw keep their current element.
                        List<ItemEntity>? itemsIter = thisEnt.GetItems();
                        foreach (ItemEntity? item in itemsIter)
                        {
                            int hasCarrySpawn = Globals.Ctx.TemporalRandom.Next(100);
                            if (hasCarrySpawn < 69)
                            {
                                item.Element = thisElement;
                            }
                        }
                    }

                    // Every cell that is not skipped gets written, whether or not the element
                    // handling above ran.
                    area.entities[h][w] = thisEnt;
                }
            }

        }


        /// <summary>
        /// Sets area.BaseElement from one character of the element glyph named after the context;
        /// for example, PROD reads "PROD_ELEMENTS".
        /// </summary>
        internal static void SetAreaElement(LocalArea area, WLoc location, ProviderFirmwareContext pfc)
        {
            Glyph
            glyph = new Glyph($"{pfc}_ELEMENTS");
            char[][]? arrays = glyph.charArrays;
            // Each world cell spans three glyph columns and three rows, offset by the
            // sub-position: wX = 2 with sX = 1 gives column 7.
            int           wide   = location.wX    * 3 + location.sX;
            int           high   = location.wY    * 3 + location.sY;
            // With corruption protection on, a missing glyph or an out-of-range position leaves
            // BaseElement unchanged.
            if (Globals.Flags.CorruptionProtection)
            {
                if (arrays == null || high >= arrays.Length) return;
                char[]? slice = arrays[high];
                if (wide >= slice.Length) return;
            }
            
            char char_sprite = arrays[high][wide];
            // Characters that are not radiance markers also leave BaseElement as it was.
            Element? radianceElement = ElementLogic.GetRadianceElement(char_sprite);
            if (radianceElement != null) area.BaseElement = (Element)radianceElement;
        }
    }
}
