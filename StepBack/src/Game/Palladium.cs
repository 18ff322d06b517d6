/*
 * Runs one tick of an actor's behaviour around a "Central" entity in its local area. The actor's
 * Brain dictionary holds the shared state: key "C" stores the Central's local location and "♦"
 * stores a fragment count. TickHivemind finds or reuses the Central, then spends fragments to heal
 * the actor or repair its carried item, walking toward the Central when it is not adjacent.
 * Otherwise Shenanigans_Bleeding decays the actor, delivers hoarded branches and rocks for
 * fragments and a possibly stronger carry, gathers items from neighbouring walls, or rarely starts
 * a random walk. Walks are queued as a "MISSION_MoveSteps" mission with a key list in actor.Steps.
 */
namespace StepBack.Game;

using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using StepBack.Helpers;
using StepBack.WorldEmulator;

public static class Palladium
{
    /// <summary>
    /// Order matters: healing comes before carry repair, and both come before delivering and
    /// wandering. Each stage may end the tick by acting or by starting a walk towards the Central.
    /// </summary>
    internal static bool TickHivemind(OperationContext ocx, CharacterEntity actor)
    {
        // Writes to this dictionary persist on the actor, so the cached "C" location carries over
        // to later ticks.
        var MyBrain = actor.Brain;

        var defVal = actor.Value;
        // Yields the cached location, or null when "C" is missing or was cleared to null.
        var center = CentralLoc(ref ocx, ref actor, ref MyBrain);
        if(!center.HasValue)
        {
            // look for a central in the local area
            var setCenter = CentralLocSelf(ref ocx, ref actor, ref MyBrain);
            if(setCenter.HasValue)
            {
                // Caching the found location lets later ticks skip the full area scan.
                MyBrain["C"] = setCenter.Value;
                center = setCenter;
            }
        }
        // Without a Central anywhere in the local area the tick takes no action and reports false.
        if(!center.HasValue) return false;

        var centralEntity = ShenanigansFront_CentralEntity(ref ocx, ref actor, ref MyBrain);
        // If the cached cell now holds something other than a Central, the cache is cleared so the
        // next tick scans again.
        if(centralEntity.GetName() != "Central") 
        {
            MyBrain["C"] = null;
            return false;
        }
        var isNeighborEntity = WorldManipulation.isNeighborEntity(ocx.Input, centralEntity);
        var centralFrag = ActorFragments(centralEntity.CharacterIdentity);
        var myFrag = ShenanigansFront_MyFragments(ref ocx, ref actor, ref MyBrain);

        // Heals only below half the default value; with a default of 40, this stage runs while
        // Value is under 20.
        if(defVal < WorldEntityDefaultCache.GetDefaultValue(ocx.Input.Identity, actor.Name) / 2)
        {
            // Skipped only when neither the actor nor the Central holds 25 fragments.
            if(!((centralFrag < 25) && (myFrag < 25)))
            {
                if(isNeighborEntity)
                {
                    // The actor's own fragments are spent first; the Central's pool is used only
                    // when the actor has fewer than 25.
                    if(myFrag >= 25)
                    {
                        if (ActorFragmentsSubtract(actor, 25))
                        {
                            actor.Value += 5;
                            return true;
                        }
                    }
                    else if(centralFrag >= 25)
                    {
                        if(ActorFragmentsSubtract(centralEntity.CharacterIdentity, 25))
                        {
                            actor.Value += 5;
                            return true;
                        }
                    }
                }
                else
                {
                   
                    // Starts a new walk unless one is already under way, which needs a non-empty
                    // Steps list and the queued mission; during a walk control falls through to
                    // the carry stage.
                    if(!(actor.Steps != null && actor.Steps.Count!= 0 && actor.Missions.Contains("MISSION_MoveSteps")))
                    {
                        ShenanigansFront_MoveSteps(centralEntity, ref ocx, ref actor, ref MyBrain);
                        return true;
                    }
                }
            }
        }

        var carry = ocx.Input.GetCarry();
        var cp = carry.Value;
        // A carry counts as worn when its value is above 1 but under half its default; with a
        // default of 30 that is values 2 to 14, so 0 and 1 never trigger repair.
        var carryKill = cp > 1 && cp < WorldEntityDefaultCache.GetDefaultValue(null, carry.Name) / 2;
        // "Nothing" marks an empty carry slot, which is never repaired.
        var nonCarry = carry.Name != "Nothing";

        if(carryKill && nonCarry )
        {
            if(!((centralFrag < 10) && (myFrag < 10)))
            {
                if(isNeighborEntity)
                {
                    if(myFrag >= 10)
                    {
                        if (ActorFragmentsSubtract(actor, 10))
                        {
                            actor.Carry.Value += 10;
                            return true;
                        }
                    }
                    else if(centralFrag >= 10)
                    {
                        if(ActorFragmentsSubtract(centralEntity.CharacterIdentity, 10))
                        {
                            actor.Carry.Value += 10;
                            return true;
                        }
                    }
                }
                else
                {
                   
                    if(!(actor.Steps != null && actor.Steps.Count!= 0 && actor.Missions.Contains("MISSION_MoveSteps")))
                    {
                        ShenanigansFront_MoveSteps(centralEntity, ref ocx, ref actor, ref MyBrain);
                        return true;
                    }
                }
            }
        }

        // Reached only when neither the healing stage nor the repair stage acted or started a
        // walk.
        return Shenanigans_Bleeding(ocx, actor, ref MyBrain);
    }

    #region Central

    static WLoc? CentralLoc(ref OperationContext ocx, ref CharacterEntity actor, ref ConcurrentDictionary<string, object> MyBrain)
    {
        // "C" can be present but null after TickHivemind clears it, and that case maps to no
        // location.
        if(MyBrain.TryGetValue("C", out var xs)) return xs is null ? null : (WLoc)xs;
        return null;
    }

    static WorldEntity ShenanigansFront_CentralEntity(ref OperationContext ocx, ref CharacterEntity actor, ref ConcurrentDictionary<string, object> MyBrain)
    {
        var area = ShenanigansFront_LocalArea(ref ocx, ref actor, ref MyBrain);
        var loc = CentralLoc(ref ocx, ref actor, ref MyBrain);

        // Rows are indexed by lY and then by lX; callers reach this only after "C" holds a value.
        var entity = area.entities[loc!.Value.lY][loc!.Value.lX];

        return entity;
    }

    static long ShenanigansFront_MyFragments(ref OperationContext ocx, ref CharacterEntity actor, ref ConcurrentDictionary<string, object> MyBrain)
            => 
            ActorFragments(actor);

    static void ShenanigansFront_MyFragmentsAdd(long count, ref OperationContext ocx, ref CharacterEntity actor, ref ConcurrentDictionary<string, object> MyBrain)
            => 
            ActorFragmentsAdd(actor, count);

    /// <summary>
    /// This adds count to the stored fragments rather than replacing them.
    /// </summary>
    internal static void ActorFragmentsAdd(CharacterEntity ce, long count)
    {
        var current = ActorFragments(ce);
        var newCount = current + count;

        // The sum is stored as a long under the same "♦" key that ActorFragments reads.
        ce.Brain["♦"] = newCount;
    }

    internal static int ActorFragments(CharacterEntity ce)
    {
        // An actor with no brain counts as holding zero fragments.
        if(ce.Brain == null) return 0;
        var a = ce.Brain;
        if(a.TryGetValue("♦", out var valloc))
        {
            // Convert.ToInt32 throws if the stored count exceeds int range, even though
            // ActorFragmentsAdd writes a long.
            return Convert.ToInt32(valloc);
        }
        return 0;
    }

    static int ShenanigansFront_MyBranches(ref OperationContext ocx, ref CharacterEntity actor, ref ConcurrentDictionary<string, object> MyBrain)
    {
        var br = 0;
        // Counts every item named "Branch", special or not, while delivery removes only
        // non-special ones.
        if(actor.Items != null)for (int i = 0; i < actor.Items.Count; i++) if(actor.Items[i].Name == "Branch") br++;
        return br;
    }

    static int ShenanigansFront_MyRocks(ref OperationContext ocx, ref CharacterEntity actor, ref ConcurrentDictionary<string, object> MyBrain)
    {
        var br = 0;
        if(actor.Items != null)for (int i = 0; i < actor.Items.Count; i++) if(actor.Items[i].Name == "Rock") br++;
        return br;
    }

    static WLoc ShenanigansFront_WLoc(ref OperationContext ocx, ref CharacterEntity actor, ref ConcurrentDictionary<string, object> MyBrain) => ocx.Input.Location;
    static LocalArea ShenanigansFront_LocalArea(ref OperationContext ocx, ref CharacterEntity actor, ref ConcurrentDictionary<string, object> MyBrain) => ocx.ctx_Rationale.State.GetArea(ShenanigansFront_WLoc(ref ocx, ref actor, ref MyBrain));
    /// <summary>
    /// Scans the area row by row and returns the actor's location with lX and lY replaced by the
    /// first Central cell found.
    /// </summary>
    static WLoc? CentralLocSelf(ref OperationContext ocx, ref CharacterEntity actor, ref ConcurrentDictionary<string, object> MyBrain)
    {
        var loc = ShenanigansFront_WLoc(ref ocx, ref actor, ref MyBrain);
        var area = ShenanigansFront_LocalArea(ref ocx, ref actor, ref MyBrain);

        for (int y = 0; y < area.entities.Length; y++)
        for (int x = 0; x < area.entities[0].Length; x++)
        {
            var entity = area.entities[y][x];
            if(entity.GetName() == "Central")
            {
                loc.lX = x;
                loc.lY = y;
                return loc;
            }
        }
        return null;
    }
    /// <summary>
    /// Plans a path to the entity within a vision radius of 5 and a deviance of 15, and does
    /// nothing when the entity is not visible.
    /// </summary>
    static void ShenanigansFront_MoveSteps(WorldEntity we, ref OperationContext ocx, ref CharacterEntity actor, ref ConcurrentDictionary<string, object> MyBrain)
    {
        var r = Globals.Ctx.TemporalRandom;
        var vis = 5;var dev = 15;
        var vision = LocalWorldWorkFlow.GetVision(ocx.ctx_Rationale, ocx.Input, vis);

        var eloc = vision.FindEntity(we);
        if (eloc is null) return;
        var eloccc = eloc.Value;
        if (!actor.Missions.Contains("MISSION_MoveSteps"))
        {
            actor.Steps = vision.GetSteps(eloccc.X, eloccc.Y, dev);
            // The mission goes to the front of the list only when a non-empty path exists.
            if(actor.Steps != null && actor.Steps.Count > 0) actor.Missions.Insert(0, "MISSION_MoveSteps");
        }
        else
        {
            // While a walk is in progress, the path is recomputed on about 15 of every 100 calls.
            var c = r.Next(100);
            if(c < 15)
            {
                actor.Steps = vision.GetSteps(eloccc.X, eloccc.Y, dev);
            }
        }
    }
    static bool Shenanigans_Bleeding(OperationContext ocx, CharacterEntity actor, ref ConcurrentDictionary<string, object> MyBrain)
    {
        var r = Globals.Ctx.TemporalRandom;
        // A roll of 0 to 4 out of 300 (about 1.7%) costs the actor 1 value, but only outside
        // dungeons.
        var kek = r.Next(300);

        if(kek < 5 && !ocx.ctx_Rationale.State.Facts.InDungeon)
        {
            actor.Value --;
            return true;
        }

        var maximumRange = 1;
        Deviance a;
        a.deviance = 5;

        var branches = ShenanigansFront_MyBranches(ref ocx, ref actor, ref MyBrain);
        var rocks = ShenanigansFront_MyRocks(ref ocx, ref actor, ref MyBrain);

        // Delivery starts once the actor holds at least 10 branches or at least 10 rocks.
        if(branches > 9 || rocks > 9)
        {
            var centralEntity = ShenanigansFront_CentralEntity(ref ocx, ref actor, ref MyBrain);
            var isNeighborEntity = WorldManipulation.isNeighborEntity(ocx.Input, centralEntity);

            if(isNeighborEntity)
            {
                var branchValueSum = 0L;
                // Iterating over a ToArray snapshot lets items be removed from the live list
                // inside the loop.
                foreach (var item in actor.Items.ToArray()) 
                if(!item.IsSpecialItem()) if(item.Name == "Branch" || item.Name == "Rock")
                {
                    var itemValue = item.Value;
                    branchValueSum += itemValue;
                    actor.Items.Remove(item);

                    // A delivered item fills the Central's carry only while that carry is still
                    // "Nothing", so in practice only the first item does.
                    if(centralEntity.GetCarry().Name == "Nothing") centralEntity.CharacterIdentity.Carry = item;
                }

                // The actor and the Central each gain the summed item value; twelve items worth 3
                // each add 36 fragments to both.
                ShenanigansFront_MyFragmentsAdd(branchValueSum, ref ocx, ref actor, ref MyBrain);
                ActorFragmentsAdd(centralEntity.CharacterIdentity, branchValueSum);

                var theirCarry = centralEntity.GetCarry();
                var myCarry = ocx.Input.GetCarry();

                // The carries are swapped only when the Central's is stronger, and the actor then
                // passes 20 fragments to the Central if it has them.
                if(theirCarry.Power > myCarry.Power)
                {
                    actor.Carry = theirCarry;
                    centralEntity.CharacterIdentity.Carry = myCarry;

                    var myFrag = ShenanigansFront_MyFragments(ref ocx, ref actor, ref MyBrain);
                    if(!(myFrag < 20))
                    {
                        if(ActorFragmentsSubtract(actor, 20)) ActorFragmentsAdd(centralEntity.CharacterIdentity, 20);
                    }

                    // A roll under 15 out of 100 sets "E" and replaces the actor's Palladium wish
                    // with the Corallium one.
                    var gogo = Globals.Ctx.TemporalRandom.Next(100);
                    if(gogo < 15)
                    {
                        MyBrain["E"] = true;
                        actor.Wishes.Remove("WISH_HonorPalladium");
                        actor.Wishes.Add("WISH_HonorCorallium");
                    }
                }
                return true;
            }
            else
            {
               
                if(!(actor.Steps != null && actor.Steps.Count != 0 && actor.Missions.Contains("MISSION_MoveSteps")))
                {
                    ShenanigansFront_MoveSteps(centralEntity, ref ocx, ref actor, ref MyBrain);
                    return true;
                }
            }

            // Reached when the Central is not adjacent and a walk toward it is already under way.
            return false;
        }

        // Gathers at most one item per tick from an adjacent wall; a special item picked at random
        // is left in place and the loop moves on.
        var n = WorldManipulation.GetNeighborEntities(ocx.ctx_Rationale, ocx.Input);
        for (int i = 0; i < n.Count; i++)
        {
            var ne = n[i];
            if(ne.TerrainIdentity is Models.TerrainWall tnwall)
            {
                if(tnwall.Items != null && tnwall.Items.Count > 0)
                {
                    var tnitem = tnwall.Items[r.Next(tnwall.Items.Count)];
                    if(!tnitem.IsSpecialItem())
                    {
                        tnwall.Items.Remove(tnitem);
                        actor.Items.Add(tnitem);
                        return true;
                    }
                }
                else
                {
                    // When the wall itself holds no items, an item is taken from a clone of the
                    // wall's default template, and the real wall's value drops by a randomised
                    // amount, turning it into Dirt once it goes below zero.
                    var tnd = (Models.TerrainWall)WorldEntityDefaultCache.GetObject(ne.Identity, ne.GetName()).Clone();
                    if(tnd.Items != null)
                    {
                        if(tnd.Items.Count > 0)
                        {
                            var tnitem = tnd.Items[r.Next(tnd.Items.Count-1)];
                            tnd.Items.Remove(tnitem);
                            actor.Items.Add(tnitem);
                            tnwall.Value -= 69.Shake(r, 4) / 3;
                            if(tnwall.Value < 0L)ne.TerrainIdentity = Game.Terrain.TerrainTemplates.Dirt;
                            return true;
                        }
                    }
                }
            }

        }

        // Only rolls of 0 or 1 out of 1000 go on to plan a random walk.
        var mz = r.Next(1000);
        if(mz > 1) 
        {
            return false;
        }

        // The random walk looks only one cell out, as set by maximumRange.
        var vision = LocalWorldWorkFlow.GetVision(ocx.ctx_Rationale, ocx.Input, maximumRange);

        if (!actor.Missions.Contains("MISSION_MoveSteps"))
        {
            actor.Steps = Shenanigans_Targeting(vision, ref a);
            if(actor.Steps != null && actor.Steps.Count > 0) 
            {
                actor.Missions.Insert(0, "MISSION_MoveSteps");
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Tries the visible terrains in randomised order and returns the first path GetSteps produces,
    /// possibly an empty list, or null when none is found.
    /// </summary>
    static List<ConsoleKey>? Shenanigans_Targeting(Vision vision, ref Deviance a)
    {
        var targs = vision.GetRandomizedTerrains();
        for (int i = 0; i < targs.Count; i++)
        {
            var targ = targs[i];
            var steps = vision.GetSteps(targ.Item2, targ.Item3, a.deviance);
            if(steps != null) return steps;
        }
        return null;
    }

    /// <summary>
    /// Succeeds only when the brain holds at least v fragments: 30 with v = 25 leaves 5 and returns
    /// true, while 20 is left unchanged and returns false.
    /// </summary>
    internal static bool ActorFragmentsSubtract(CharacterEntity ce, int v)
    {
        if(ce.Brain == null) return false;
        var a = ce.Brain;
        if(a.TryGetValue("♦", out var xls))
        {
            var frg = Convert.ToInt32(xls);
            if(!(frg < v))
            {
                ce.Brain["♦"] = frg - v;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Carries the path deviance handed to GetSteps during random targeting.
    /// </summary>
    private struct Deviance
    {
        public int deviance;
    }

    #endregion
}
