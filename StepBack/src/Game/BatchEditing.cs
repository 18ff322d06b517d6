/*
 * Builds and rewires parts of the game world by writing entities into a WorldState. Fixed layouts
 * such as the designer room, crypt facades and portals are stamped at offsets from an anchor
 * location. Named locations resolved through Locator receive terrain, doors, signposts, chests and
 * triggers. Most methods come in pairs: an OperationContext or Rationale overload takes the state
 * out and forwards it to the WorldState version. The Prepare methods set Facts and FactsManager
 * quest text and then place or retag content for one mode of play. Other helpers edit entities in
 * place or maintain the KnownPOI map-marker list: they swap a door's name between Door and
 * LockedDoor, add or drop the BLOCKING flag, and replace triggers.
 */
using StepBack.ActionFactories;
using StepBack.Assets;
using StepBack.Game.Characters;
using StepBack.Game.Items;
using StepBack.Game.Terrain;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
namespace StepBack.Game;

/// <summary>
/// Has no fields. Each method works only on the state or context it is handed, and on static
/// services such as Locator, FactsManager, ActionFactory and Floaters.
/// </summary>
public static class BatchEditing
{
    /// <summary>
    /// Writes the first area of the first sector directly through its entity grid instead of
    /// PushEntity, and then moves the party in.
    /// </summary>
    public static void SpawnDesignerRoom(Rationale rat)
    {
        // Area [0][0] of sector [0][0]; every edit below changes TerrainIdentity on the grid cells
        // themselves.
        var sect = rat.State.WorldMatrix.sectors[0][0].areas[0][0];
        
        // Clears cells 0 to 11 on both axes (144 cells) to AirTerrain1. The grid must be at least
        // 12 by 12, or indexing throws IndexOutOfRangeException.
        for (var dx = 0; dx < 12; dx++)
        {
            for (var dy = 0; dy < 12; dy++)
            {
                sect.entities[dx][dy].TerrainIdentity = TerrainTemplates.AirTerrain1;
            }
        }

        var ent = sect.entities;

        // Column 1 gets three path tiles at rows 3, 5 and 7, each carrying its own trigger.
        // ActionFactory resolves each trigger by exact name.
        ent[1][3].TerrainIdentity = TerrainTemplates.Path;
        ActionFactory.AddTrigger(ent[1][3], "TRIGGER_MANY_DisplaySmall");
        
        ent[1][5].TerrainIdentity = TerrainTemplates.Path;
        ActionFactory.AddTrigger(ent[1][5], "TRIGGER_MANY_DisplayMedium");

        ent[1][7].TerrainIdentity = TerrainTemplates.Path;
        ActionFactory.AddTrigger(ent[1][7], "TRIGGER_MANY_DisplayBig");

        // The template is assigned first and the element second, because Element is set on
        // whatever object TerrainIdentity holds after the assignment. Reversing the two lines
        // would lose the element.
        ent[3][1].TerrainIdentity = TerrainTemplates.Test;
        ent[3][1].TerrainIdentity.Element = Models.Element.Neutral;

        // Row 1 at columns 3, 5, 7 and 9, and row 9 at the same columns, give eight Test tiles,
        // each with a different element.
        ent[5][1].TerrainIdentity = TerrainTemplates.Test;
        ent[5][1].TerrainIdentity.Element = Models.Element.Talkative;
        ent[7][1].TerrainIdentity = TerrainTemplates.Test;
        ent[7][1].TerrainIdentity.Element = Models.Element.Wishful;
        ent[9][1].TerrainIdentity = TerrainTemplates.Test;
        ent[9][1].TerrainIdentity.Element = Models.Element.Reasonable;

        ent[3][9].TerrainIdentity = TerrainTemplates.Test;
        ent[3][9].TerrainIdentity.Element = Models.Element.Silly;
        ent[5][9].TerrainIdentity = TerrainTemplates.Test;
        ent[5][9].TerrainIdentity.Element = Models.Element.Unlucky;
        ent[7][9].TerrainIdentity = TerrainTemplates.Test;
        ent[7][9].TerrainIdentity.Element = Models.Element.Careless;
        ent[9][9].TerrainIdentity = TerrainTemplates.Test;
        ent[9][9].TerrainIdentity.Element = Models.Element.Prism;

        var controlEnt = rat.GameCtx.GetControlEntity();

        // Runs after the whole grid is written, so the party arrives in a finished room.
        LocalWorldWorkFlow.TeleportParty(new WLoc(0, 0, 0, 0, 5, 3), true, null, false);
    }

    /// <summary>
    /// Stamps a 7-by-3 crypt facade around the anchor. Columns run from drift -3 to 3 and rows from
    /// drift -2 to 0. The door sits at drift (0,0), so the anchor itself is the door cell. For
    /// example, with lX=10 and lY=5, the corners land at (7,3) and (13,3) and the door at (10,5).
    /// </summary>
    public static void SpawnDungeon(Rationale rat, WLoc location, bool locked = true)
    {
        // Top row: a corner piece at each end with five DashWall pieces between them.
        Place(SlashWall(), -3, -2);
        Place(DashWall(), -2, -2);
        Place(DashWall(), -1, -2);
        Place(DashWall(), 0, -2);
        Place(DashWall(), 1, -2);
        Place(DashWall(), 2, -2);
        Place(BackSlashWall(), 3, -2);

        // Middle row: vertical walls at both ends with HardDirt filling the five cells inside.
        Place(VerticalWall(), -3, -1);
        Place(HardDirt(), -2, -1);
        Place(HardDirt(), -1, -1);
        Place(HardDirt(), 0, -1);
        Place(HardDirt(), 1, -1);
        Place(HardDirt(), 2, -1);
        Place(VerticalWall(), 3, -1);

        // Bottom row: corner walls at the ends, HardDirt on either side, and the door in the
        // centre column.
        Place(BottomLeftWall(), -3, 0);
        Place(HardDirt(), -2, 0);
        Place(HardDirt(), -1, 0);
        Place(DungeonDoor(), 0, 0);
        Place(HardDirt(), 1, 0);
        Place(HardDirt(), 2, 0);
        Place(BottomRightWall(), 3, 0);

        // Offsets the anchor by the drift on lX and lY and pushes a new WorldEntity that wraps the
        // piece. A piece that is neither a TerrainEntity nor a CharacterEntity is skipped without
        // error.
        void Place(WorldBaseEntity ent, int driftX, int driftY)
        {
            var loc = location;
            loc.lX += driftX;
            loc.lY += driftY;

            if (ent is TerrainEntity terrain)
                rat.State.PushEntity(new WorldEntity(terrain), loc, null);
            else if (ent is CharacterEntity character)
                rat.State.PushEntity(new WorldEntity(character), loc, null);
        }

        // Not static, unlike the other accessors, because it reads the captured locked parameter.
        // It picks LockedDoor when locked is true and Door otherwise.
        CharacterEntity DungeonDoor() => locked ? CharacterTemplates.LockedDoor : CharacterTemplates.Door;

        // Each accessor returns a template; Place wraps the result in a new WorldEntity before
        // pushing it.
        static TerrainEntity HardDirt() => TerrainTemplates.HardDirt;
        static TerrainEntity BottomLeftWall() => TerrainTemplates.BorderBottomLeftWall;
        static TerrainEntity BottomRightWall() => TerrainTemplates.BorderBottomRightWall;
        static TerrainEntity SlashWall() => TerrainTemplates.BorderSlashWall;
        static TerrainEntity BackSlashWall() => TerrainTemplates.BorderBackSlashWall;
        static TerrainEntity VerticalWall() => TerrainTemplates.BorderVerticalWall;
        static TerrainEntity DashWall() => TerrainTemplates.BorderDashWall;
    }

    public static void SpawnPortal(Rationale rat, WLoc location, Models.Element ArtifactElement, int level = 1) => SpawnPortal(rat.State, location, ArtifactElement, level);
    /// <summary>
    /// Lays out a portal shrine of width 3, 5 or 7 for level 1, 2 or 3. Packets sit in row -2, the
    /// wall row in -1, portals in row 0 and paths in rows 1 and 2. Any other level matches no case,
    /// and nothing is placed.
    /// </summary>
    public static void SpawnPortal(WorldState state, WLoc location, Models.Element ArtifactElement, int level = 1)
    {
        switch (level)
        {
            case 1: 
                // Level 1 has one packet above one portal. Only packet placements pass the
                // element, so packets alone are tinted to ArtifactElement.
                Place(Packet(), 0, -2, ArtifactElement);
                Place(TopLeftWall(), -1, -1);
                Place(HorizontalWall(), 0, -1);
                Place(TopRightWall(), 1, -1);
                Place(VerticalWall(), -1, 0);
                Place(Portal(), 0, 0);
                Place(VerticalWall(), 1, 0);
                Place(Path(), -1, 1);
                Place(Path(), 0, 1);
                Place(Path(), 1, 1);
                Place(Path(), 0, 2);
                break;
            // Level 2 has two packets at -1 and 1 above three portals at -1 to 1, framed by walls
            // at -2 and 2.
            case 2: 
                Place(Packet(), -1, -2, ArtifactElement);
                Place(Packet(), 1, -2, ArtifactElement);
                Place(TopLeftWall(), -2, -1);
                Place(HorizontalWall(), -1, -1);
                Place(HorizontalWall(), 0, -1);
                Place(HorizontalWall(), 1, -1);
                Place(TopRightWall(), 2, -1);
                Place(VerticalWall(), -2, 0);
                Place(Portal(), -1, 0);
                Place(Portal(), 0, 0);
                Place(Portal(), 1, 0);
                Place(VerticalWall(), 2, 0);
                Place(Path(), -1, 1);
                Place(Path(), -1, 1);
                Place(Path(), 0, 1);
                Place(Path(), 1, 1);
                Place(Path(), 2, 1);
                Place(Path(), -1, 2);
                Place(Path(), 0, 2);
                Place(Path(), 1, 2);
                break;
            // Level 3 has three packets above five portals at -2 to 2, framed by walls at -3 and
            // 3.
            case 3: 
                Place(Packet(), -1, -2, ArtifactElement);
                Place(Packet(), 0, -2, ArtifactElement);
                Place(Packet(), 1, -2, ArtifactElement);
                Place(TopLeftWall(), -3, -1);
                Place(HorizontalWall(), -2, -1);
                Place(HorizontalWall(), -1, -1);
                Place(HorizontalWall(), 0, -1);
                Place(HorizontalWall(), 1, -1);
                Place(HorizontalWall(), 2, -1);
                Place(TopRightWall(), 3, -1);
                Place(VerticalWall(), -3, 0);
                Place(Portal(), -2, 0);
                Place(Portal(), -1, 0);
                Place(Portal(), 0, 0);
                Place(Portal(), 1, 0);
                Place(Portal(), 2, 0);
                Place(VerticalWall(), 3, 0);
                Place(Path(), -3, 1);
                Place(Path(), -2, 1);
                Place(Path(), -1, 1);
                Place(Path(), -1, 1);
                Place(Path(), 0, 1);
                Place(Path(), 1, 1);
                Place(Path(), 2, 1);
                Place(Path(), 3, 1);
                Place(Path(), -2, 2);
                Place(Path(), -1, 2);
                Place(Path(), 0, 2);
                Place(Path(), 1, 2);
                Place(Path(), 2, 2);
                break;
        }

        // When elem is given, Element is set on the object the accessor returned, before it is
        // wrapped and pushed. The offset logic is the same as in SpawnDungeon's Place.
        void Place(WorldBaseEntity ent, int driftX, int driftY, Models.Element? elem = null)
        {
            if (elem.HasValue) ent.Element = elem.Value;

            var loc = location;
            loc.lX += driftX;
            loc.lY += driftY;

            if (ent is TerrainEntity terrain)
                state.PushEntity(new WorldEntity(terrain), loc, null);
            else if (ent is CharacterEntity character)
                state.PushEntity(new WorldEntity(character), loc, null);
        }

        static TerrainEntity Portal() => TerrainTemplates.Portal;
        static TerrainEntity VerticalWall() => TerrainTemplates.BorderVerticalWall;
        static TerrainEntity TopLeftWall() => TerrainTemplates.BorderTopLeftWall;
        static TerrainEntity TopRightWall() => TerrainTemplates.BorderTopRightWall;
        static TerrainEntity HorizontalWall() => TerrainTemplates.BorderHorizontalWall;
        static TerrainEntity Packet() => TerrainTemplates.Packet;
        static TerrainEntity Path() => TerrainTemplates.Path;
    }

    internal static void SpawnCavernEntrances(OperationContext ocx) => SpawnCavernEntrances(ocx.ctx_Rationale.State);

    /// <summary>
    /// Places an Entrance at 15 named cavern locations. The entity PushEntity returns is the one
    /// that receives each trigger. Location and trigger names are looked up by exact string, so
    /// they must match their definitions character for character.
    /// </summary>
    internal static void SpawnCavernEntrances(WorldState state)
    {
        var ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernBottomRightCorner"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern2");

        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernBottomRightAtopCorner"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern3");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernBottomLeftCorner"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern15");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernBehindCity"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Caverns1");

        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernLeftmost"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern4");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernLeftMid"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern5");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernTopLeftCorner"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern6");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernTopMountainLeft"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern7");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernTopMountainRight"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Caverns8");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernTopRightCorner"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern9");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernUnluckyCorner"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern10");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernRightMid"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern11");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernRightDeep"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern12");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CaverRightDeeper"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern13");
        
        ent = state.PushEntity(new WorldEntity(TerrainTemplates.Entrance), Locator.Get("Location_CavernTopLeft"));
        ActionFactory.AddTrigger(ent, "TRIGGER_MANY_Cavern14");
    }

    internal static void SpawnDemons(OperationContext ocx) => SpawnDemons(ocx.ctx_Rationale.State);

    /// <summary>
    /// Pushes three character templates at three named spawn points. No triggers are attached here.
    /// </summary>
    internal static void SpawnDemons(WorldState state)
    {
        state.PushEntity(new WorldEntity(CharacterTemplates.Ander), Locator.Get("Mainline1_SpawnDemon"));
        state.PushEntity(new WorldEntity(CharacterTemplates.Tulis), Locator.Get("Mainline1_SpawnTulis"));
        state.PushEntity(new WorldEntity(CharacterTemplates.Nazul), Locator.Get("Mainline1_SpawnNazul"));
    }

    /// <summary>
    /// Sets up four crypts. Each gets a facade from SpawnDungeon, then a second door is pushed at
    /// the same anchor, which is the facade's door cell. That later entity carries the crypt's
    /// trigger. The careless crypt uses an unlocked Door; the other three use LockedDoor.
    /// </summary>
    internal static void SpawnDungeons(OperationContext ocx)
    {
        // Careless  
        SpawnDungeon(ocx.ctx_Rationale, Locator.Get("Location_CryptCareless"), false);
        var carelessCryptDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(CharacterTemplates.Door), Locator.Get("Location_CryptCareless"));
        ActionFactory.AddTrigger(carelessCryptDoor, "TRIGGER_MANY_Crypt_CarelessCrypt");

        // Talkative  
        SpawnDungeon(ocx.ctx_Rationale, Locator.Get("Location_CryptTalkative"), true);
        var talkativeCryptDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Location_CryptTalkative"));
        ActionFactory.AddTrigger(talkativeCryptDoor, "TRIGGER_MANY_Crypt_TalkativeCrypt");
        
        // Wishful
        SpawnDungeon(ocx.ctx_Rationale, Locator.Get("Location_CryptWishful"), true);
        var wishfulCryptDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Location_CryptWishful"));
        ActionFactory.AddTrigger(wishfulCryptDoor, "TRIGGER_MANY_Crypt_WishfulCrypt");

        // Unlucky  
        SpawnDungeon(ocx.ctx_Rationale, Locator.Get("Location_CryptUnlucky"), true);
        var unluckyCryptDoor = ocx.ctx_Rationale.State.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Location_CryptUnlucky"));
        ActionFactory.AddTrigger(unluckyCryptDoor, "TRIGGER_MANY_Crypt_UnluckyCrypt");
    }

    /// <summary>
    /// Places a new character at the rescue location with a trigger attached, and decides which
    /// entity is handed to PushEntity as the third argument.
    /// </summary>
    internal static void SpawnGlennInDistress(OperationContext ocx)
    {
        var loc = Locator.Get("Mainline1_GlennRescueLocation");

        // The new character's CharacterIdentity.Value is set and its trigger added before the
        // push, so it is fully configured when placed.
        var newGlenn = new WorldEntity(CharacterTemplates.Glenn);
        newGlenn.CharacterIdentity.Value = 3;
        ActionFactory.AddTrigger(newGlenn, "TRIGGER_MANY_Mainline1_GlennNeedsHelp");

        // The current occupant is passed on only if it is neither a character nor an item.
        // Otherwise a fresh AirTerrain1 entity takes its place in the PushEntity call.
        var oldGlenn = ocx.ctx_Rationale.State.GetEntity(loc);
        if(oldGlenn.CharacterIdentity != null || oldGlenn.ItemIdentity != null)
            oldGlenn = new WorldEntity(TerrainTemplates.AirTerrain1);

        ocx.ctx_Rationale.State.PushEntity(newGlenn, loc, oldGlenn);
    }

    internal static void OpenCityDoor(OperationContext ocx) => OpenCityDoor(ocx.ctx_Rationale.State);
    /// <summary>
    /// Pushes Path onto outer wall gaps 1 to 9 and inner gaps 4 to 6. CloseCityDoor writes
    /// LockedDoor to the same twelve locations, so the two undo each other. Inner gaps 1 to 3 are
    /// handled by CloseCityWallGap.
    /// </summary>
    internal static void OpenCityDoor(WorldState state)
    {

        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_OuterCityWallGap1"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_OuterCityWallGap2"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_OuterCityWallGap3"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_OuterCityWallGap4"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_OuterCityWallGap5"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_OuterCityWallGap6"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_OuterCityWallGap7"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_OuterCityWallGap8"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_OuterCityWallGap9"));

        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_InnerCityWallGap4"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_InnerCityWallGap5"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Path), Locator.Get("Mainline1_InnerCityWallGap6"));
    }

    internal static void CloseCityDoor(OperationContext ocx) => CloseCityDoor(ocx.ctx_Rationale.State);
    /// <summary>
    /// Writes LockedDoor to exactly the twelve gap locations OpenCityDoor turns into Path.
    /// </summary>
    internal static void CloseCityDoor(WorldState state)
    {
        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_OuterCityWallGap1"));
        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_OuterCityWallGap2"));
        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_OuterCityWallGap3"));
        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_OuterCityWallGap4"));
        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_OuterCityWallGap5"));
        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_OuterCityWallGap6"));
        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_OuterCityWallGap7"));
        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_OuterCityWallGap8"));
        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_OuterCityWallGap9"));

        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_InnerCityWallGap4"));
        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_InnerCityWallGap5"));
        state.PushEntity(new WorldEntity(CharacterTemplates.LockedDoor), Locator.Get("Mainline1_InnerCityWallGap6"));
    }

    internal static void DestroyCarelessDungeonEntrance(OperationContext ocx) => DestroyCarelessDungeonEntrance(ocx.ctx_Rationale.State);
    /// <summary>
    /// Rewrites nine cells around the careless crypt's anchor by chaining single-step TryMove
    /// calls. Each intermediate result is unwrapped with Value before the next step.
    /// </summary>
    internal static void DestroyCarelessDungeonEntrance(WorldState state)
    {
        // The anchor cell, which held the facade's door, becomes Dirt.
        state.PushEntity(   new WorldEntity(TerrainTemplates.Dirt),           Locator.Get("Location_CryptCareless"));
        
        // One step right becomes Path, two steps right becomes Void, and two right then one up
        // becomes Dirt.
        state.PushEntity(   new WorldEntity(TerrainTemplates.Path),           WorldLocationHelper.TryMove(Locator.Get("Location_CryptCareless"), Direction.RIGHT).Value);
        
        state.PushEntity(   new WorldEntity(TerrainTemplates.Void),           WorldLocationHelper.TryMove(WorldLocationHelper.TryMove(Locator.Get("Location_CryptCareless"), Direction.RIGHT).Value, Direction.RIGHT).Value);
        
        state.PushEntity(   new WorldEntity(TerrainTemplates.Dirt),           WorldLocationHelper.TryMove(WorldLocationHelper.TryMove(WorldLocationHelper.TryMove(Locator.Get("Location_CryptCareless"), Direction.RIGHT).Value, Direction.RIGHT).Value, Direction.UP).Value);
        
        // One step up becomes AirTerrain3 and two steps up become Dirt.
        state.PushEntity(   new WorldEntity(TerrainTemplates.AirTerrain3),    WorldLocationHelper.TryMove(Locator.Get("Location_CryptCareless"), Direction.UP).Value);
        
        state.PushEntity(   new WorldEntity(TerrainTemplates.Dirt),           WorldLocationHelper.TryMove(WorldLocationHelper.TryMove(Locator.Get("Location_CryptCareless"), Direction.UP).Value, Direction.UP).Value);
        
        // Two left then one up becomes Path, two left becomes Dirt, and one left becomes
        // AirTerrain2.
        state.PushEntity(   new WorldEntity(TerrainTemplates.Path),           WorldLocationHelper.TryMove(WorldLocationHelper.TryMove(WorldLocationHelper.TryMove(Locator.Get("Location_CryptCareless"), Direction.LEFT).Value, Direction.LEFT).Value, Direction.UP).Value);
        
        state.PushEntity(   new WorldEntity(TerrainTemplates.Dirt),           WorldLocationHelper.TryMove(WorldLocationHelper.TryMove(Locator.Get("Location_CryptCareless"), Direction.LEFT).Value, Direction.LEFT).Value);
        
        state.PushEntity(   new WorldEntity(TerrainTemplates.AirTerrain2),    WorldLocationHelper.TryMove(Locator.Get("Location_CryptCareless"), Direction.LEFT).Value);
    }

    /// <summary>
    /// Adds the start trigger to the control entity and one-shot triggers to the city exit and den
    /// gate, then sets the den's element.
    /// </summary>
    internal static void PrepareSurface(WorldState state, GameState gs)
    {
        var ctrlEnt = gs.GetControlEntity();
        

        // GameEngine.Debug chooses between the debug and normal start trigger; exactly one of the
        // two is added.
        if(GameEngine.Debug)
            ActionFactory.AddTrigger(ctrlEnt, "TRIGGER_ROOT_Mainline1_StartDebug");
        else
            ActionFactory.AddTrigger(ctrlEnt, "TRIGGER_ROOT_Mainline1_Start");

        // Both targets are looked up with GetEntity, not pushed, so the surface map must already
        // hold entities at these locations.
        var cityExitEnt = state.GetEntity(Locator.Get("Mainline1_CityExitLocation"));
        ActionFactory.AddTrigger(cityExitEnt, "TRIGGER_ONCE_Mainline1_ExitCity");

        var denGate = state.GetEntity(Locator.Get("Location_OutsidersDen"));
        ActionFactory.AddTrigger(denGate, "TRIGGER_ONCE_Mainline1_EnterDen");

        SetOutsidersDenElement(state, Models.Element.Talkative);
    }

    /// <summary>
    /// Retags five entities at fixed six-part coordinates that share the prefix (1,2,1,1). Two are
    /// at (23,7) and (25,7), and three form the row (23..25,6). The change goes through
    /// ElementLogic.SetEntityElement rather than setting Element directly.
    /// </summary>
    static void SetOutsidersDenElement(WorldState state, Models.Element elm)
    {
        var flagship = state.GetEntity(1, 2, 1, 1, 23, 7);
        ElementLogic.SetEntityElement(flagship, elm);

        var llaird = state.GetEntity(1, 2, 1, 1, 25, 7);
        ElementLogic.SetEntityElement(llaird, elm);

        var pallet1 = state.GetEntity(1, 2, 1, 1, 23, 6);
        ElementLogic.SetEntityElement(pallet1, elm);
        
        var pallet2 = state.GetEntity(1, 2, 1, 1, 24, 6);
        ElementLogic.SetEntityElement(pallet2, elm);
        
        var pallet3 = state.GetEntity(1, 2, 1, 1, 25, 6);
        ElementLogic.SetEntityElement(pallet3, elm);
    }

    /// <summary>
    /// Resets the world for production mode. It clears the dungeon flag and quest text, retags the
    /// den, reshapes the city gaps, builds a level-1 portal with Reasonable packets at the artifact
    /// location, and then recolours the world.
    /// </summary>
    internal static void PrepareProdWorld(WorldState state)
    {
        state.Facts.InDungeon = false;

        // The four quest fields are static on FactsManager, not per-world, so this clears them for
        // the whole game.
        FactsManager.CurrentMainQuest = null;
        FactsManager.CurrentSubQuest = null;
        FactsManager.CurrentQuestDescription = null;
        FactsManager.CurrentQuestHint = null;

        SetOutsidersDenElement(state, Models.Element.Reasonable);
        var exitDoor = state.GetEntity(Locator.Get("Location_OutsidersDen"));
        exitDoor.SetElement(Models.Element.Neutral);

        // The order matters. OpenCityDoor opens outer gaps 1 to 9 and inner gaps 4 to 6, then
        // CloseCityWallGap walls off inner gaps 1 to 3.
        OpenCityDoor(state);
        CloseCityWallGap(state);

        var artifactLoc = Locator.Get("Mainline1_Artifact");

        SpawnPortal(state, Locator.Get("Mainline1_Artifact"), Models.Element.Reasonable);

        // Dirt is pushed on the portal's centre cell after the portal is built, so it is the
        // latest entity written there.
        state.PushEntity(new WorldEntity(TerrainTemplates.Dirt), artifactLoc);

        // The location is read again after the push, so the element and trigger apply to whatever
        // stands there now.
        var artifact = state.GetEntity(artifactLoc);
        artifact.SetElement(Models.Element.Talkative);

        ActionFactory.AddTrigger(artifact, "TRIGGER_MANY_World_ExitAnyFirmware");

        // Runs last. Only entities whose element is Reasonable at this point keep it; everything
        // else it visits is set to Prism.
        MakeWorldPrism(state);
    }

    /// <summary>
    /// Walks every entity GetAllEntities returns and sets each one that isn't Reasonable to Prism.
    /// An entity already Prism is simply set again.
    /// </summary>
    static void MakeWorldPrism(WorldState state)
    {
        var entities = state.GetAllEntities();
        
        foreach(var ent in entities)
        {
            if(ent.GetElement() != Models.Element.Reasonable)
                ent.SetElement(Models.Element.Prism);
        }
    }

    /// <summary>
    /// Prepares the careless dungeon. It marks the world as a dungeon, loads quest text by RNDSTR
    /// key, then fills named locations with signposts, triggers, two chests and the core.
    /// </summary>
    internal static void PrepareCarelessDungeonWorld(WorldState state)
    {
        state.Facts.InDungeon = true;

        FactsManager.CurrentMainQuest = RNDSTR.GET("Mainline2_QUEST_Mainline");
        FactsManager.CurrentSubQuest = RNDSTR.GET("Mainline2_QUEST_Subquest2");
        FactsManager.CurrentQuestDescription = RNDSTR.GET("Mainline2_QUEST_Subquest2_Desc");
        FactsManager.CurrentQuestHint = RNDSTR.GET("Mainline2_QUEST_Subquest2_Hint");

        // Every signpost follows the same steps: new entity, carry element Wishful, push, then set
        // its TEXT brain value. The text goes onto the same object after the push.
        var signpostExample = new WorldEntity(CharacterTemplates.Signpost);
        signpostExample.GetCarry().Element = Models.Element.Wishful;
        state.PushEntity(signpostExample, Locator.Get("Firmware_CarelessIntroRoom"));

        ActionFactory.SetBrainValue(signpostExample, "TEXT", "This Update firmware package is for the following StepBack Core libraries:\n\n- SBC Networking Stack for V+\n- Online Layer co-operator backend\n> \n\nStandard charge of this firmware package : Careless \n> \n\nDefault ambiant charge at rest: Off (System default)\n> \n\nManual package deployment chamber located at 1-0:0-2:24-0\n>");

        // The exit door, shop, rescue tiles and schedule tiles are fetched with GetEntity, so the
        // dungeon map must already hold entities at those locations.
        var firstDoor = state.GetEntity(Locator.Get("Firmware_CarelessExitDoor"));
        ActionFactory.AddTrigger(firstDoor, "TRIGGER_MANY_CarelessFirmware_ExitDungeon");

        var signpostShop = new WorldEntity(CharacterTemplates.Signpost);
        signpostShop.GetCarry().Element = Models.Element.Wishful;
        state.PushEntity(signpostShop, Locator.Get("Firmware_CarelessShopSignpost") );

        ActionFactory.SetBrainValue(signpostShop, "TEXT", "Larry's shared library shop\n\nAlways open, come visit.\n>");

        var smallstore = state.GetEntity(Locator.Get("Firmware_CarelessShop"));
        ActionFactory.AddTrigger(smallstore, "TRIGGER_MANY_CarelessFirmware_Shop");

        var rescueStore = state.GetEntity(Locator.Get("Firmware_CarelessRescue"));
        ActionFactory.AddTrigger(rescueStore, "TRIGGER_MANY_CarelessFirmware_Rescue");

        var signpostResue = new WorldEntity(CharacterTemplates.Signpost);
        signpostResue.GetCarry().Element = Models.Element.Wishful;
        state.PushEntity(signpostResue, Locator.Get("Firmware_CarelessRescueSignpost"));

        ActionFactory.SetBrainValue(signpostResue, "TEXT", "Harry's rescue from anywhere\n\nIt just works.\n>");

        var signpostRandom = new WorldEntity(CharacterTemplates.Signpost);
        signpostRandom.GetCarry().Element = Models.Element.Wishful;
        state.PushEntity(signpostRandom, Locator.Get("Firmware_CarelessIntroSideRoom"));

        ActionFactory.SetBrainValue(signpostRandom, "TEXT", "STELLAR MEMPHIS ARCHITECTURE DOCUMENT \n\nCharge signals can be carried accross SolidLogic-compatible components. \n> \n\nCertain SolidLogic components such as Stellar and Memphis gates are not interactable. \n>");

        // These two use ONCE triggers, unlike the MANY triggers on the door and stores.
        var scheduleFirst = state.GetEntity(Locator.Get("Firmware_Careless_ScheduleFirstCall"));
        ActionFactory.AddTrigger(scheduleFirst, "TRIGGER_ONCE_CarelessFirmware_ScheduleFirstCall");

        var scheduleSecond = state.GetEntity(Locator.Get("Firmware_Careless_ScheduleSecondCall"));
        ActionFactory.AddTrigger(scheduleSecond, "TRIGGER_ONCE_CarelessFirmware_OngoingSecondCall");

        // The small chest holds two items taken straight from ItemTemplates.
        var chester = new WorldEntity(CharacterTemplates.Chester);
        chester.GetCarry().Element = Models.Element.Wishful;

        chester.SetItems(new(){ItemTemplates.BarrelPotion, ItemTemplates.Brick_Chunk});
        state.PushEntity(chester, Locator.Get("Firmware_CarelessSmallChestLocation"));

        // The large chest holds one sword built by CustomizeItem with explicit flags, 15 charges
        // and the Wishful element.
        var chsetter = new WorldEntity(CharacterTemplates.Chester);
        chsetter.GetCarry().Element = Models.Element.Wishful;
        chsetter.SetItems(new List<ItemEntity>
        {
            ElementLogic.CustomizeItem(ItemTemplates.SwordBroad, 
                ItemFlags: 9, 
                Charges: 15,
                element: Models.Element.Wishful
                )
        });
        state.PushEntity(chsetter, Locator.Get("Firmware_CarelessBigChestLocation"));

        var signpostSwitch = new WorldEntity(CharacterTemplates.Signpost);
        signpostSwitch.GetCarry().Element = Models.Element.Wishful;
        state.PushEntity(signpostSwitch, Locator.Get("Firmware_CarelessSwitchTutorial"));

        ActionFactory.SetBrainValue(signpostSwitch, "TEXT", "STELLAR MEMPHIS ARCHITECTURE DOCUMENT \n\nThe Toggle is a charge flow entity. \nIt bridges and blocks the current. \n> \n\nYou may Interact with this SolidLogic Component. \n>");

        var signpostWarn = new WorldEntity(CharacterTemplates.Signpost);
        signpostWarn.GetCarry().Element = Models.Element.Wishful;
        state.PushEntity(signpostWarn, Locator.Get("Firmware_CarelessBossWarning"));

        ActionFactory.SetBrainValue(signpostWarn, "TEXT", "The core is currently in production mode. \n\n\n> \n\nYou can pause production by activating the ejection circuit.\n\n\n> \n\nThe Core requires command-based interaction as it does not support natural language processing.\n\n\n> \n\nImproper deployment of the core could have disastrous consequences on the surface.\n\nDO NOT interact with the core without appropriate authorization.\n\n\n> \n\n");

        // The core is pushed with no element change and no trigger.
        var bossChar = new WorldEntity(CharacterTemplates.Core);
        state.PushEntity(bossChar, Locator.Get("Firmware_CarelessBossLocation"));
    }

    /// <summary>
    /// The talkative, wishful and unlucky dungeons hold nothing of their own yet: entering one
    /// only marks the world as a dungeon.
    /// </summary>
    internal static void PrepareTalkativeDungeonWorld(WorldState state) => state.Facts.InDungeon = true;
    internal static void PrepareWishfulDungeonWorld(WorldState state) => state.Facts.InDungeon = true;
    internal static void PrepareUnluckyDungeonWorld(WorldState state) => state.Facts.InDungeon = true;

    /// <summary>
    /// Locks the same eight outposts that LinkAllSurfaceOutposts links. The city locations handled
    /// by LinkAllSurfaceOutposts' includeCity option are not touched here.
    /// </summary>
    internal static void LockAllSurfaceOutposts(OperationContext ocx)
    {
        LockOutpost(ocx, "Location_OutpostBackhouse");
        LockOutpost(ocx, "Location_OutpostRightNeutral");
        LockOutpost(ocx, "Location_OutpostRightWishful");
        LockOutpost(ocx, "Location_OutpostTopTalkative");
        LockOutpost(ocx, "Location_OutpostLibrary");
        LockOutpost(ocx, "Location_OutpostTopLeftTalkative");
        LockOutpost(ocx, "Location_OutpostLeftTalkative");
        LockOutpost(ocx, "Location_OutpostMidRight");
    }

    internal static void LockOutpost(OperationContext ocx, string locationName) => LockOutpost(ocx, Locator.Get(locationName));
    /// <summary>
    /// The location must hold a character entity. Otherwise the as-cast yields null and setting
    /// Name throws NullReferenceException. The outpost is renamed LockedDoor and all of its
    /// triggers are removed.
    /// </summary>
    internal static void LockOutpost(OperationContext ocx, WLoc location)
    {
        var entity = ocx.ctx_Rationale.State.GetEntity(location);
        (entity.GetEntity() as CharacterEntity).Name = "LockedDoor";
        ActionFactory.ClearTriggers(entity);

        // Copies the flags, adds BLOCKING only if it is absent, and writes an array back. For
        // example, [A] becomes [A, BLOCKING], while [A, BLOCKING] stays as it is.
        var Flags = entity.GetEntity().Flags.ToList();
        if(!Flags.Contains(WorldEntityFlags.BLOCKING))
            Flags.Add(WorldEntityFlags.BLOCKING);
        entity.GetEntity().Flags = Flags.ToArray();
    }

    internal static void LinkOutpost(OperationContext ocx, string locationName, string triggerName) => LinkOutpost(ocx, Locator.Get(locationName), triggerName);
    /// <summary>
    /// Does the reverse of LockOutpost: it renames the outpost Door, replaces all its triggers with
    /// triggerName, and removes BLOCKING. The same character-entity precondition applies.
    /// </summary>
    internal static void LinkOutpost(OperationContext ocx, WLoc location, string triggerName)
    {
        var entity = ocx.ctx_Rationale.State.GetEntity(location);
        (entity.GetEntity() as CharacterEntity).Name = "Door";
        ActionFactory.ClearTriggers(entity);
        ActionFactory.AddTrigger(entity, triggerName);

        // List.Remove drops only the first BLOCKING, so [BLOCKING, A, BLOCKING] would become [A,
        // BLOCKING].
        var Flags = entity.GetEntity().Flags.ToList();
        if(Flags.Contains(WorldEntityFlags.BLOCKING))
            Flags.Remove(WorldEntityFlags.BLOCKING);
        entity.GetEntity().Flags = Flags.ToArray();
    }

    /// <summary>
    /// Gives all eight outposts the same trigger. includeCity adds the two den locations.
    /// </summary>
    internal static void LinkAllSurfaceOutposts(OperationContext ocx, string triggerName, bool includeCity = false)
    {
        LinkOutpost(ocx, "Location_OutpostBackhouse", triggerName);
        LinkOutpost(ocx, "Location_OutpostRightNeutral", triggerName);
        LinkOutpost(ocx, "Location_OutpostRightWishful", triggerName);
        LinkOutpost(ocx, "Location_OutpostTopTalkative", triggerName);
        LinkOutpost(ocx, "Location_OutpostLibrary", triggerName);
        LinkOutpost(ocx, "Location_OutpostTopLeftTalkative", triggerName);
        LinkOutpost(ocx, "Location_OutpostLeftTalkative", triggerName);
        LinkOutpost(ocx, "Location_OutpostMidRight", triggerName);

        if(includeCity)
        {
            LinkOutpost(ocx, "Location_OutsidersDen", triggerName);
            LinkOutpost(ocx, "Location_NewDen", triggerName);
        }
    }

    internal static void FromMenuToWorld(OperationContext ocx) => FromMenuToWorld(ocx.ctx_Rationale);
    /// <summary>
    /// Clears every trigger on the control entity, then turns on party movement, the menu and the
    /// back action.
    /// </summary>
    internal static void FromMenuToWorld(Rationale rat)
    {
        var ctrlEnt = rat.GameCtx.GetControlEntity();
        ActionFactory.ClearTriggers(ctrlEnt);
        rat.State.Facts.CanMoveParty = true;
        rat.State.Facts.CanUseMenu = true;
        rat.State.Facts.CanUseBack = true;
    }

    internal static void CloseCityWallGap(OperationContext ocx) => CloseCityWallGap(ocx.ctx_Rationale.State);
    /// <summary>
    /// Inner gaps 1 to 3 get one border wall and two plain walls, complementing the gaps
    /// OpenCityDoor opens.
    /// </summary>
    internal static void CloseCityWallGap(WorldState state)
    {
        state.PushEntity(new WorldEntity(TerrainTemplates.BorderHorizontalWall),Locator.Get("Mainline1_InnerCityWallGap1"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Wall),                Locator.Get("Mainline1_InnerCityWallGap2"));
        state.PushEntity(new WorldEntity(TerrainTemplates.Wall),                Locator.Get("Mainline1_InnerCityWallGap3"));
    }

    public static void SetDoorTrigger(OperationContext ocx, string locationName, string triggerName) => SetDoorTrigger(ocx.ctx_Rationale, locationName, triggerName);
    /// <summary>
    /// Replaces the triggers at a named location, aiming at the door if one is there.
    /// </summary>
    public static void SetDoorTrigger(Rationale rat, string locationName, string triggerName)
    {
        var ent = rat.State.GetEntity(Locator.Get(locationName));
        var ctrlEnt = rat.GameCtx.GetControlEntity();

        // When the entity found shares the control entity's serial, the control entity object
        // itself is used, so the triggers land on that instance.
        if(ent.Serial == ctrlEnt.Serial) ent = ctrlEnt;

        // GetName(false) is checked for "Door". If the name lacks it, the triggers go to WorldHold
        // instead of the entity found.
        var memory = ent.GetName(false);
        if(!memory.Contains("Door"))
        {
            ent = ent.WorldHold;
        }

        ActionFactory.ClearTriggers(ent);
        ActionFactory.AddTrigger(ent, triggerName);
    }

    /// <summary>
    /// If a character stands on the location and holds an entity through WorldHold, the held entity
    /// is used, so the triggers reach the terrain rather than the character.
    /// </summary>
    public static void SetTerrainTrigger(OperationContext ocx, string locationName, string triggerName)
    {
        var ent = ocx.ctx_Rationale.State.GetEntity(Locator.Get(locationName));

        if(ent.CharacterIdentity != null && ent.WorldHold != null)
        {
            ent = ent.WorldHold;
        }

        ActionFactory.ClearTriggers(ent);
        ActionFactory.AddTrigger(ent, triggerName);
    }

    /// <summary>
    /// Uses the same lookup as SetTerrainTrigger but only clears triggers, adding none.
    /// </summary>
    public static void RemoveTerrainTriggers(OperationContext ocx, string locationName)
    {
        var ent = ocx.ctx_Rationale.State.GetEntity(Locator.Get(locationName));

        if(ent.CharacterIdentity != null && ent.WorldHold != null)
        {
            ent = ent.WorldHold;
        }

        ActionFactory.ClearTriggers(ent);
    }

    /// <summary>
    /// Rebuilds map markers for this stage. All '?' markers are dropped first, then markers are
    /// added for the demon, caverns, outposts and city spots.
    /// </summary>
    internal static void UnlockOpenWorldRevealMainline4(Rationale rat)
    {
        rat.State.Facts.KnownPOI
            .RemoveAll(it => it.Item2 == '?');

        // The demon marker uses a literal WLoc; all other markers come from named locations.
        Universe(RNDSTR.GET("C_Demon"),       '☻', new WLoc(0, 0, 0, 0, 0, 2));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernBehindCity"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernBottomRightCorner"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernBottomLeftCorner"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernBottomRightAtopCorner"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernTopMountainLeft"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernTopMountainRight"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernLeftmost"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernLeftMid"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernTopLeftCorner"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernTopLeft"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernTopRightCorner"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernUnluckyCorner"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernRightMid"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_CavernRightDeep"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_OutpostLeftTalkative"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_OutpostRightNeutral"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_OutpostRightWishful"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_OutpostTopLeftTalkative"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_OutpostTopTalkative"));
        Universe(RNDSTR.GET("C_Investigate"), '?', Locator.Get("Location_OutpostMidRight"));
        Universe(RNDSTR.GET("C_Backhouse"),   '○', Locator.Get("Location_OutpostBackhouse"));
        Universe(RNDSTR.GET("C_Library"),     '▲', Locator.Get("Location_OutpostLibrary"));
        Universe(RNDSTR.GET("C_Outpost"),     '*', Locator.Get("Location_NewDen"));
        
        // Adds a (name, symbol, location) marker only if no marker already shares the location.
        // For a location listed twice, the first entry added wins. A cavern already shown as '≡'
        // keeps that symbol, while one that was '?' is cleared above and re-added with the symbol
        // given here.
        void Universe(string name, char symbol, WLoc loc)
        {
            var POI = (name, symbol, loc);

            // Matches on Item3 through WLoc's == operator, so equality of locations decides
            // duplicates.
            if(!rat.State.Facts.KnownPOI.Any(it => loc == it.Item3))
                rat.State.Facts.KnownPOI.Add(POI);
        }
    }

    /// <summary>
    /// Drops every '?' marker, then marks the chester and demon spots and all fourteen listed
    /// caverns as '≡', using the same add-if-absent rule.
    /// </summary>
    internal static void UnlockOpenWorldReveal(Rationale rat)
    {
        rat.State.Facts.KnownPOI
            .RemoveAll(it => it.Item2 == '?');

        Universe(RNDSTR.GET("C_Chester"),     '$', new WLoc(0, 0, 0, 0, 0, 1));
        Universe(RNDSTR.GET("C_Demon"),       '☻', new WLoc(0, 0, 0, 0, 0, 2));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernBehindCity"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernBottomRightCorner"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernBottomLeftCorner"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernBottomRightAtopCorner"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernTopMountainLeft"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernTopMountainRight"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernLeftmost"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernLeftMid"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernTopLeftCorner"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernTopLeft"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernTopRightCorner"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernUnluckyCorner"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernRightMid"));
        Universe(RNDSTR.GET("C_Cavern"),      '≡', Locator.Get("Location_CavernRightDeep"));
        
        void Universe(string name, char symbol, WLoc loc)
        {
            var POI = (name, symbol, loc);

            if(!rat.State.Facts.KnownPOI.Any(it => loc == it.Item3))
                rat.State.Facts.KnownPOI.Add(POI);
        }
    }

    /// <summary>
    /// Any name containing "Door", including LockedDoor, is set to plain Door. A notice is shown
    /// unless silent is set, and every BLOCKING flag is filtered out. A name without "Door" leaves
    /// the entity unchanged.
    /// </summary>
    internal static void UnlockDoor(OperationContext ocx, string locationName, bool silent = false)
    {
        var door = ocx.ctx_Rationale.State.GetEntity(Locator.Get(locationName));

        if(door.GetEntity().Name.Contains("Door"))
        {
            door.GetEntity().Name = "Door";
            if(!silent) Floaters.DisplayNotify("The door has been unlocked");
            door.GetEntity().Flags = door.GetEntity().Flags
                .Where(it => it != WorldEntityFlags.BLOCKING)
                .ToArray();
        }
    }

    /// <summary>
    /// Acts on ocx.Output rather than a lookup by name. Only names containing "Door" are changed.
    /// </summary>
    internal static void LockDoor(OperationContext ocx, string locationName, bool silent = false)
    {
        var door = ocx.Output;

        if(door.GetEntity().Name.Contains("Door"))
        {
            door.GetEntity().Name = "LockedDoor";
            if(!silent) Floaters.DisplayNotify("The door has been locked");
            // Strips every BLOCKING and then adds one back, so exactly one remains. For example,
            // [BLOCKING, X, BLOCKING] becomes [X, BLOCKING].
            var flags = door.GetEntity().Flags
                .Where(it => it != WorldEntityFlags.BLOCKING)
                .ToList();
            flags.Add(WorldEntityFlags.BLOCKING);

            door.GetEntity().Flags = flags
                .ToArray();
        }
    }

    /// <summary>
    /// Removes the first marker at the location, then adds the new one. If no marker matches,
    /// FirstOrDefault gives a default tuple and Remove finds nothing to delete, so the new marker
    /// is simply added.
    /// </summary>
    internal static void ReplaceMapMarker(OperationContext ocx, string locationName, string markerName, char marker)
    {
        ocx.ctx_Rationale.State.Facts.KnownPOI.Remove(ocx.ctx_Rationale.State.Facts.KnownPOI
            .FirstOrDefault(it => it.Item3 == Locator.Get(locationName)));
        
        ocx.ctx_Rationale.State.Facts.KnownPOI.Add((RNDSTR.GET(markerName), marker, Locator.Get(locationName)));
    }
}
