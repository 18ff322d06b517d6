/*
 * Runs per-tick behaviour for enemy characters that organise around one character named "Central".
 * Members pull branches and rocks out of nearby walls and drop them beside the Central. Each drop
 * adds the items' Value as pieces, a count kept in each character's Brain dictionary. Pieces are
 * then spent to evolve a member into its next form, while the Central spends its own pieces to
 * grow the item at its feet. TickHivemind is the entry point; its local functions share actor, ocx
 * and MyBrain, with the Central's coordinates under Brain key "C" and a one-time roll under "E".
 * EvolveEveryone separately queues a forced-evolve wish on every enemy.
 */
using StepBack.Game.Characters;
using StepBack.Game.Items;
using StepBack.Game.Terrain;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.WorldEmulator;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace StepBack.Game
{
    public static class Corallium
    {
        /// <summary>
        /// Puts "WISH_ForceEvolve" at the front of the wish list of every enemy character not named
        /// "BadData". Entities whose wish list is null are skipped, and an entity that already
        /// holds the wish is left alone, so repeated calls add it once.
        /// </summary>
        public static void EvolveEveryone(WorldState state)
        {
            List<WorldEntity> all = state.GetAllEntities();
            foreach (WorldEntity entity in all)
            {
                if (entity != null && entity.CharacterIdentity != null && entity.CharacterIdentity.Name != "BadData" && entity.CharacterIdentity.Side == CharacterSide.ENEMY)
                {
                    List<string> wishes = entity.GetWishes();
                    if (wishes != null && !wishes.Contains("WISH_ForceEvolve"))
                        entity.GetWishes().Insert(0, "WISH_ForceEvolve");
                }
            }
        }
        public static bool EvolveCorallium(CharacterEntity actor)
        {
            // Serial, element and item list are captured first because TransferTraits overwrites
            // the actor with the template's traits, and these must survive the change of form.
            long serial = actor.Serial;
            Element element = actor.GetElement();
            List<ItemEntity> items = actor.Items;
            CharacterEntity next = GetNextCharacterEvolve(actor);
            // With no next form nothing is touched and false tells the caller no evolution
            // happened.
            if (next == null) return false;
            CharacterEntity.TransferTraits(next, actor);
            ElementLogic.SetCarryElement(actor, element);
            // Re-adds the item list captured before the transfer onto whatever list the actor
            // holds after it.
            actor.Items.AddRange(items);
            actor.Serial = serial;
            return true;
        }

        /// <summary>
        /// Maps a character's Name to the template of its next form, or null when the name has no
        /// successor. Blob leads to Saucy, which branches by element into Puddle, Bubbles or
        /// Skullrunner (the default for any other element). Skullgunner, Tar and Bloated form a
        /// closed loop, as do Null, Blerb, Dropper and Pathivore.
        /// </summary>
        public static CharacterEntity GetNextCharacterEvolve(CharacterEntity entity)
        {
            string loveableName = entity.Name;
            Element element = entity.GetElement();
            switch (loveableName)
            {
                case "Blob":
                    return CharacterTemplates.Saucy;
                case "Saucy":
                    switch (element)
                    {
                        case Element.Silly:
                        case Element.Wishful:
                        case Element.Unlucky:
                            return CharacterTemplates.Puddle;
                        case Element.Talkative:
                        case Element.Careless:
                        case Element.Reasonable:
                            return CharacterTemplates.Bubbles;
                        default:
                            return CharacterTemplates.Skullrunner;
                    }
                case "Puddle":
                    return CharacterTemplates.Gaze;
                case "Bubbles":
                    return CharacterTemplates.Spheel;
                case "Skullrunner":
                    return CharacterTemplates.Swingman;
                case "Swingman":
                    return CharacterTemplates.Polygon;
                case "Skullgunner":
                    return CharacterTemplates.Tar;
                case "Tar":
                    return CharacterTemplates.Bloated;
                case "Bloated":
                    return CharacterTemplates.Skullgunner;
                case "Null":
                    return CharacterTemplates.Blerb;
                case "Blerb":
                    return CharacterTemplates.Dropper;
                case "Dropper":
                    return CharacterTemplates.Pathivore;
                case "Pathivore":
                    return CharacterTemplates.Null;
            }
            return null;
        }

        /// <summary>
        /// Returns true when the tick produced an action. The Central's location is resolved first:
        /// from Brain "C", else by scanning the local area, else by a 3% roll that turns this actor
        /// into the Central at its own spot.
        /// </summary>
        internal static bool TickHivemind(OperationContext ocx, CharacterEntity actor)
        {
            var MyBrain = actor.Brain;
            long Value = actor.Value;
            var c = GetCentralLocation();
            if (!c.HasValue)
            {
                var loc = FindCentralLocation();
                if (loc.HasValue)
                {
                    MyBrain["C"] = loc.Value;
                    c = loc;
                }
                else
                {
                    // Spawn Central
                    int r = Globals.Ctx.TemporalRandom.Next(100);
                    // On the roll the actor takes the Central template's traits but keeps its
                    // serial, carried item and item list, then records its own location as "C".
                    if (r < 3)
                    {
                        CharacterEnemy spawn = CharacterTemplates.Central;
                        long serial = actor.Serial;
                        ItemEntity carry = actor.Carry;
                        List<ItemEntity> items = actor.Items;
                        CharacterEntity.TransferTraits(spawn, actor);
                        actor.Serial = serial;
                        actor.Carry = carry;
                        actor.Items = items;
                        loc = GetMyLocation();
                        MyBrain["C"] = loc.Value;
                        c = loc;
                    }
                }
            }
            // Still no Central after the scan and the missed roll: nothing is done this tick.
            if (!c.HasValue)
            {
                return false;
            }
            WorldEntity central = GetCentral();
            // The Central itself only tends the item it carries; ocx.Input is its own world
            // entity, so GetCarry reads its own carried item.
            if (actor.Name == "Central")
            {
                central = ocx.Input;
                var pieces = GetMyPieces();
                var itemAtFeet = central.GetCarry();
                if (itemAtFeet != null && itemAtFeet.Name != "Nothing")
                {
                    long iValue = itemAtFeet.Value;
                    // An item below its template's default Value is first topped up: 5 pieces buy
                    // +5 Value per tick.
                    bool grow = iValue < WorldEntityDefaultCache.GetDefaultValue(null, itemAtFeet.Name);
                    if (grow)
                    {
                        if (pieces >= 5)
                            if (SpendPieces(actor, 5))
                                itemAtFeet.Value += 5;
                    }
                    else
                    {
                        ItemEntity next = GetNextItemEvolve(itemAtFeet);
                        long nextPower = long.MaxValue;
                        if (next != null)
                        {
                            nextPower = WorldEntityDefaultCache.GetDefaultPower(null, next.Name);
                            long iPower = itemAtFeet.Power;
                            // Piece cost of the next upgrade step is half of 69 times the next
                            // form's default power, in integer division; a next power of 10 gives
                            // 690 / 2 = 345.
                            int power = (69 * (int)nextPower) / 2;
                            // Once the item's Power reaches the next form's default power, paying
                            // the cost turns it into the next form; below that, the same cost buys
                            // one point of Power.
                            if (iPower >= nextPower)
                            {
                                if (pieces >= power)
                                    if (SpendPieces(actor, power))
                                    {
                                        var serial = itemAtFeet.Serial;
                                        var element = itemAtFeet.Element;
                                        long yes = itemAtFeet.Value;
                                        // The transform keeps the item's serial and element, and
                                        // its Value never drops below what it was before.
                                        ItemEntity.TransferTraits(next, itemAtFeet);
                                        itemAtFeet.Serial = serial;
                                        itemAtFeet.Element = element;
                                        if (itemAtFeet.Value < yes)
                                            itemAtFeet.Value = yes;
                                    }
                            }
                            else
                            {
                                if (pieces >= power)
                                    if (SpendPieces(actor, power))
                                        itemAtFeet.Power++;
                            }
                        }
                    }
                }
                return true;
            }
            // The stored location no longer holds the Central, so "C" is cleared and the next tick
            // searches again.
            if (central.GetName() != "Central")
            {
                MyBrain["C"] = null;
                return false;
            }
            bool nearbyCentral = WorldManipulation.isNeighborEntity(ocx.Input, central);
            int myVital = GetPieces(central.CharacterIdentity);
            // The actor counts as worn down when its Value is under half the default Value for its
            // name.
            bool hitBottom = Value < WorldEntityDefaultCache.GetDefaultValue(ocx.Input.Identity, actor.Name) / 2;
            if (hitBottom)
            {
                // A worn-down member is healed only while the Central holds at least 50 pieces:
                // next to it, the Central pays 25 pieces for +5 Value; otherwise the member starts
                // walking to it unless a MoveSteps mission with steps is already under way.
                if (myVital >= 50)
                {
                    if (nearbyCentral)
                    {
                        if (SpendPieces(central.CharacterIdentity, 25))
                        {
                            actor.Value += 5;
                        }
                    }
                    else
                    {
                        if (actor.Steps== null || actor.Steps.Count == 0 || !actor.Missions.Contains("MISSION_MoveSteps"))
                        {
                            MoveTowards(central);
                            return true;
                        }
                    }
                }
            }
            // Only members whose one-time roll came up true, and who are not worn down, try to
            // evolve; all others take the else branch and gather.
            if (IsEnjoying() && !hitBottom)
            {
                // The member first pays the evolve cost from its own pieces.
                bool success = GetNextCharacterEvolve(actor) != null && CanEvolve(actor) && SpendPieces(actor, GetEvolveCost(actor));
                if (!success)
                {
                    if (nearbyCentral)
                    {
                        // When the member can't pay, an adjacent Central may pay four times the
                        // cost instead; a Blob needs the Central to hold 128 * 4 = 512 pieces.
                        long macro = (long)GetEvolveCost(actor) * 4;
                        if (myVital >= macro)
                        {
                            if (nearbyCentral)
                            {
                                if (GetNextCharacterEvolve(actor) != null && SpendPieces(central.CharacterIdentity, (int)macro))
                                {
                                    success = true;
                                }
                            }
                            else
                            {
                                if (actor.Steps == null || actor.Steps.Count == 0 || !actor.Missions.Contains("MISSION_MoveSteps"))
                                {
                                    MoveTowards(central);
                                }
                            }
                        }
                    }
                }
                if (success)
                {
                    // Evolution is applied only after the pieces are already gone, and the tick
                    // then ends by returning false.
                    EvolveCorallium(actor);
                }
                else
                {
                    return Gather(ocx, actor);
                }
            }
            else
            {
                // Members that gather instead of evolving have "WISH_HonorCorallium" swapped for
                // "WISH_HonorPalladium" on every such tick.
                actor.Wishes.Remove("WISH_HonorCorallium");
                actor.Wishes.Add("WISH_HonorPalladium");
                return Gather(ocx, actor);
            }
            return false;

            #region Internal Enjoyment
            // The roll is made once per character: 13% come out true, and the stored result under
            // Brain "E" is reused on every later tick.
            bool IsEnjoying()
            {
                object v;
                if (MyBrain.TryGetValue("E", out v)) return Convert.ToBoolean(v);

                int r = Globals.Ctx.TemporalRandom.Next(100);
                bool dickhead = r < 13;
                MyBrain["E"] = dickhead;
                return dickhead;
            }
            #endregion
            #region Brain API
            // Returns null both when "C" was never stored and when it was cleared to null.
            WLoc? GetCentralLocation()
            {
                object v;
                if (MyBrain.TryGetValue("C", out v))
                {
                    if (v == null) return null;
                    return (WLoc)v;
                }
                return null;
            }
            // Reads the entity at the stored coordinates in the local area, so it may only be
            // called once "C" holds a value; Value on an empty location throws.
            WorldEntity GetCentral()
            {
                LocalArea localArea = GetLocalArea();
                var centralLoc = GetCentralLocation();
                WorldEntity central = localArea.entities[centralLoc.Value.lY][centralLoc.Value.lX];
                return central;
            }
            long GetMyPieces()
            {
                return Corallium.GetPieces(actor);
            }
            void AddMyPieces(long count)
            {
                AddPieces(actor, count);
            }
            int CountBranches()
            {
                int ct = 0;
                if (actor.Items != null)
                {
                    for (int i = 0; i < actor.Items.Count; i++) if (actor.Items[i].Name == "Branch") ct++;
                }
                return ct;
            }
            int CountRocks()
            {
                int ct = 0;
                if (actor.Items != null)
                {
                    for (int i = 0; i < actor.Items.Count; i++) if ( actor.Items[i].Name == "Rock") ct++;
                }
                return ct;
            }
            // Location of the acting entity, also used as the template that FindCentralLocation
            // fills in.
            WLoc GetMyLocation()
            {
                return ocx.Input.Location;
            }
            LocalArea GetLocalArea()
            {
                return ocx.ctx_Rationale.State.GetArea(GetMyLocation());
            }
            // Scans the local area row by row and returns the first entity named "Central". The
            // row width is taken from row 0, and only lX and lY are overwritten on the copy of the
            // actor's own location.
            WLoc? FindCentralLocation()
            {
                var startLoc = GetMyLocation();
                LocalArea localArea = GetLocalArea();
                for (int y = 0; y < localArea.entities.Length; y++)
                {
                    for (int x = 0; x < localArea.entities[0].Length; x++)
                    {
                        if (localArea.entities[y][x].GetName() == "Central")
                        {
                            startLoc.lX = x;
                            startLoc.lY = y;
                            return startLoc;
                        }
                    }
                }
                return null;
            }
            // Plans a path to the given entity if it is visible within the vision range. A new
            // path is planned and a MoveSteps mission pushed to the front only when none is
            // running; while one runs, a 25% roll replans the path.
            void MoveTowards(WorldEntity we)
            {
                Random r = Globals.Ctx.TemporalRandom;
                int deviance = 5;
                int visionR = 15;
                Vision vision = LocalWorldWorkFlow.GetVision(ocx.ctx_Rationale, ocx.Input, deviance, dungeonCheat: false);
                Point? found = vision.FindEntity(we);
                if (!found.HasValue) return;
                Point target = found.Value;
                if (!actor.Missions.Contains("MISSION_MoveSteps"))
                {
                    actor.Steps = vision.GetSteps(target.X, target.Y, visionR);
                    if (actor.Steps != null && actor.Steps.Count > 0)
                        actor.Missions.Insert(0, "MISSION_MoveSteps");
                }
                else
                {
                    int missionReconsider = r.Next(100);
                    if (missionReconsider < 25)
                    {
                        // Sometimes run into other things while chasing one => new Vision required at times
                        actor.Steps = vision.GetSteps(target.X, target.Y, visionR);
                    }
                }
            }
            // Returns true when it moves or acts, false when the tick passes without a result.
            bool Gather(OperationContext ocx, CharacterEntity actor)
            {
                Random r = Globals.Ctx.TemporalRandom;
                int botBehavior = r.Next(300);
                int deviance = 5;
                // A 5-in-300 roll, outside dungeons only, idles the actor and costs it 1 Value.
                if (botBehavior < 5 && !ocx.ctx_Rationale.State.Facts.InDungeon)
                {
                    // Just chill
                    actor.Value -= 1;
                    return true;
                }
                else
                {
                    int vision = 1;
                    int branchCount = CountBranches();
                    int rockCount = CountRocks();
                    // Holding more than 9 branches or more than 9 rocks turns gathering into a
                    // delivery trip to the Central.
                    if (branchCount > 9 || rockCount > 9)
                    {
                        // Need to save stuff
                        WorldEntity central = GetCentral();
                        bool nearCentral = WorldManipulation.isNeighborEntity(ocx.Input, central);
                        if (nearCentral)
                        {
                            long dropped = 0;
                            // Iterates over an array copy because items are removed from
                            // actor.Items inside the loop.
                            ItemEntity[] itemss = actor.Items.ToArray();
                            foreach (var item in itemss)
                            {
                                if (!item.IsSpecialItem() && (item.Name == "Branch" || item.Name == "Rock"))
                                {
                                    long v = item.Value;
                                    dropped += v;
                                    actor.Items.Remove(item);
                                    // The first delivered item becomes the Central's carried item
                                    // if it holds "Nothing"; after that the carry is filled, so
                                    // later items are only removed.
                                    if (central.GetCarry().Name == "Nothing")
                                        central.CharacterIdentity.Carry = item;
                                }
                            }
                            // The Value of every item dropped is credited as pieces to both the
                            // member and the Central; three items of Value 4 give each of them 12.
                            AddMyPieces(dropped);
                            AddPieces(central.CharacterIdentity, dropped);
                        }
                        else
                        {
                            // Not adjacent: start walking toward the Central, unless a MoveSteps
                            // mission with steps is already under way.
                            if (actor.Steps == null || actor.Steps.Count == 0 || !actor.Missions.Contains("MISSION_MoveSteps"))
                            {
                                MoveTowards(central);
                                return true;
                            }
                        }
                        return false;
                    }
                    else
                    {
                        List<WorldEntity> neighbours = WorldManipulation.GetNeighborEntities(ocx.ctx_Rationale, ocx.Input);
                        // Takes from the first adjacent wall that yields something: a random item
                        // from its own list if that item isn't special, otherwise an item from a
                        // fresh clone of the wall's default template.
                        for (int i = 0; i < neighbours.Count; i++)
                        {
                            WorldEntity entity = neighbours[i];
                            if (entity.TerrainIdentity != null && entity.TerrainIdentity is TerrainWall terrainWall)
                            {
                                if (terrainWall.Items != null && terrainWall.Items.Count > 0)
                                {
                                    ItemEntity item = terrainWall.Items[r.Next(terrainWall.Items.Count)];
                                    if (!item.IsSpecialItem())
                                    {
                                        terrainWall.Items.Remove(item);
                                        actor.Items.Add(item);
                                        return true;
                                    }
                                }
                                else
                                {
                                    // Rocks in wall
                                    TerrainWall full = (TerrainWall)WorldEntityDefaultCache.GetObject(entity.Identity, entity.GetName()).Clone();
                                    if (full.Items != null && full.Items.Count > 0)
                                    {
                                        ItemEntity item = full.Items[r.Next(full.Items.Count - 1)];
                                        full.Items.Remove(item);
                                        actor.Items.Add(item);
                                        // Taking from an empty wall wears it down, and a wall
                                        // whose Value falls below zero becomes dirt.
                                        terrainWall.Value -= 69.Shake(r, 4d) / 3;
                                        if (terrainWall.Value < 0) entity.TerrainIdentity = TerrainTemplates.Dirt;
                                        return true;
                                    }
                                }
                            }
                        }
                        // Nothing adjacent to take: only 2 out of 1000 ticks go on to look farther
                        // for items.
                        int invest = r.Next(1000);
                        if (invest > 1)
                        {
                            return false;
                        }
                        Vision V = LocalWorldWorkFlow.GetVision(ocx.ctx_Rationale, ocx.Input, vision, dungeonCheat: false);
                        if (!actor.Missions.Contains("MISSION_MoveSteps"))
                        {
                            // Steps toward the first reachable terrain in random order start a
                            // MoveSteps mission; null or empty steps leave the tick with false.
                            actor.Steps = FindItemsVisionBrain(V);
                            if (actor.Steps != null && actor.Steps.Count > 0)
                            {
                                actor.Missions.Insert(0, "MISSION_MoveSteps");
                                return true;
                            }
                        }
                    }
                    return false;
                }

                // Tries the visible terrains in randomized order and returns the first path
                // GetSteps produces, or null when none is reachable.
                List<ConsoleKey> FindItemsVisionBrain(Vision vision)
                {
                    var terrains = vision.GetRandomizedTerrains();
                    for (int i = 0; i < terrains.Count; i++)
                    {
                        var tru = terrains[i];
                        List<ConsoleKey> steps = vision.GetSteps(tru.Item2, tru.Item3, deviance);
                        if (steps != null) return steps;
                    }
                    return null;
                }
            }
            #endregion
        }

        #region Brain API
        /// <summary>
        /// Piece totals live in the character's Brain under the key "♦"; the sum is stored as a
        /// long.
        /// </summary>
        internal static void AddPieces(CharacterEntity ce, long count)
        {
            long n = Corallium.GetPieces(ce);
            long p = n + count;
            ce.Brain["♦"] = p;
        }
        /// <summary>
        /// A missing Brain or key reads as 0. Convert.ToInt32 throws OverflowException when the
        /// stored total lies outside int range.
        /// </summary>
        internal static int GetPieces(CharacterEntity ce)
        {
            if (ce.Brain == null) return 0;
            ConcurrentDictionary<string, object> v = ce.Brain;
            object a;
            if (v.TryGetValue("♦", out a))
            {
                return Convert.ToInt32(a);
            }
            return 0;
        }
        /// <summary>
        /// Piece cost of evolving from each form. Forms not listed return int.MaxValue, so they can
        /// never afford it, not even at four times the cost from the Central.
        /// </summary>
        internal static int GetEvolveCost(CharacterEntity actor)
        {
            switch (actor.Name)
            {
                case "Blob":
                    return 128;
                case "Saucy":
                    return 192;
                case "Puddle":
                    return 224;
                case "Bubbles":
                    return 255;
                case "Skullrunner":
                    return 233;
                case "Swingman":
                    return 320;
                case "Polygon":
                    return 420;
                default:
                    return int.MaxValue;
            }
        }
        /// <summary>
        /// True when the actor already holds its evolve cost in pieces.
        /// </summary>
        internal static bool CanEvolve(CharacterEntity actor)
        {
            return HasPieces(actor, Corallium.GetEvolveCost(actor));
        }
        /// <summary>
        /// Two upgrade chains for carried items: Branch up to SwordClaymore and Rock up to
        /// HammerBludge. The last form of each chain and any other name return null.
        /// </summary>
        internal static ItemEntity GetNextItemEvolve(ItemEntity entity)
        {
            switch (entity.Name)
            {
                case "Branch":
                    return ItemTemplates.BranchStick;
                case "BranchStick":
                    return ItemTemplates.Sword;
                case "Sword":
                    return ItemTemplates.SwordBroad;
                case "SwordBroad":
                    return ItemTemplates.SwordClaymore;
                case "Rock":
                    return ItemTemplates.Brick;
                case "Brick":
                    return ItemTemplates.Hammer;
                case "Hammer":
                    return ItemTemplates.HammerSledge;
                case "HammerSledge":
                    return ItemTemplates.HammerBludge;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Unlike GetPieces, a missing "♦" key returns false even when v is zero or below.
        /// </summary>
        internal static bool HasPieces(CharacterEntity ce, int v)
        {
            if (ce.Brain == null) return false;
            var x = ce.Brain;
            object a;
            if (x.TryGetValue("♦", out a))
            {
                int count = Convert.ToInt32(a);
                if (count >= v)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Deducts v only when the stored count covers it; otherwise the count is untouched and
        /// false is returned, so callers act only on true.
        /// </summary>
        internal static bool SpendPieces(CharacterEntity ce, int v)
        {
            if (ce.Brain == null) return false;
            var x = ce.Brain;
            object a;
            if (x.TryGetValue("♦", out a))
            {
                int count = Convert.ToInt32(a);
                if (count >= v)
                {
                    ce.Brain["♦"] = count - v;
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
    /// <summary>
    /// Its hook returns false on every call, so a tick routed here takes no action.
    /// </summary>
    public static class Gallarium
    {
        internal static bool TickHivemind(OperationContext ocx, CharacterEntity actor)
        {
            return false;
        }
    }
    /// <summary>
    /// Its hook returns false on every call, so a tick routed here takes no action.
    /// </summary>
    public static class Guardrails
    {
        internal static bool TickHivemind(OperationContext ocx, CharacterEntity actor)
        {
            return false;
        }
    }
}
