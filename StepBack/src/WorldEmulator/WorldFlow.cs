/*
 * Simulates charge moving across rail tiles. Powerable tiles hold charge items found by a serial
 * name, and each item has a Power and an Element. PowerRail and Propagate drive neighbouring rails
 * to full power, or clear them when the source is Neutral. Diffuse splits a tile's charge among
 * its powerable neighbours through DiffuseRail and shrinks the share it keeps. After each rail
 * write, the tile's carried element is reset from its strongest '$'-named item. GetPowerStatus and
 * isPowered read neighbours' charges held under other serials.
 */
using System;
using System.Collections.Generic;
using StepBack.Game;
using StepBack.Game.Items;
using StepBack.Models;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// Turn and move hooks whose bodies are empty, so calling them changes no state.
    /// </summary>
    public static class PassiveWorkFlow
    {
        public static void BeforeTurn()
        {
        }

        public static void AfterTurn()
        {
        }

        public static void AfterMove()
        {

        }
    }

    public static class SolidLogicWorkFlow
    {
        /// <summary>
        /// Ceiling for a charge's Power: PowerRail sets charges to it and DiffuseRail clamps to it.
        /// </summary>
        public const int MaxPower = 655350;
        /// <summary>
        /// Charges below this after a Diffuse step are set to zero.
        /// </summary>
        public const int MinPower = 3;

        /// <summary>
        /// Sets one rail's charge outright: a Neutral element clears it to 0, and any other element
        /// gives it MaxPower and that element. The carry element is refreshed even when the tile is
        /// not powerable.
        /// </summary>
        public static void PowerRail(WLoc? wLoc, Rationale rat, string chargeSerial, Element element)
        {
            WorldEntity ent = rat.State.GetEntity(wLoc.Value);
            if (isPowerable(ent))
            {
                ItemEntity itemEntCharge = GetCharge(ent, chargeSerial);
                
                if(element == Element.Neutral)
                {
                    itemEntCharge.Power = 0;
                }else
                {
                    itemEntCharge.Power = MaxPower;
                    itemEntCharge.Element = element;
                }
            }
            // The strongest '$' item decides the carried element. A best power of 0 means nothing
            // is charged, so the carry falls back to Neutral.
            var pair = GetHighestCharge(ent);
            if (pair.Item2 == 0)
                ent.GetCarry().Element = Element.Neutral;
            else
                ent.GetCarry().Element = pair.Item1;
        }

        /// <summary>
        /// Scans for the '$' item with the greatest Power and returns its element and power, or
        /// (Neutral, 0) if there are none. The comparison is strict, so on a tie the first item
        /// wins. Starting at -1 lets an item with power 0 be chosen, and its 0 then reads as
        /// uncharged to callers.
        /// </summary>
        public static (Element, long) GetHighestCharge(WorldEntity ent)
        {
            long tempPower = -1;
            ItemEntity selected = null;
            foreach (var item in ent.GetItems())
            {
                if (item.Name.StartsWith('$') && item.Power > tempPower)
                {
                    tempPower = item.Power;
                    selected = item;
                }
            }
            if (selected != null)
                return (selected.GetElement(), tempPower);
            return (Element.Neutral, 0);
        }

        /// <summary>
        /// Adds pushed power to one rail's charge instead of replacing it. For example, 655000 +
        /// 500 is clamped to 655350. The charge takes the incoming element whatever it held before.
        /// </summary>
        public static void DiffuseRail(WLoc? wLoc, Rationale rat, string chargeSerial, Element element, int pushedPower)
        {
            WorldEntity ent = rat.State.GetEntity(wLoc.Value);
            if (isPowerable(ent))
            {
                ItemEntity itemEntCharge = GetCharge(ent, chargeSerial);
                itemEntCharge.Power += pushedPower;
                if (itemEntCharge.Power > MaxPower)
                    itemEntCharge.Power = MaxPower;

                itemEntCharge.Element = element;
            }
            var pair = GetHighestCharge(ent);
            if (pair.Item2 == 0)
                ent.GetCarry().Element = Element.Neutral;
            else
                ent.GetCarry().Element = pair.Item1;
        }

        /// <summary>
        /// Returns the entity's item named chargeSerial. If none exists, the TRINKET_HOLD template
        /// is renamed to the serial and appended, so later lookups for that serial find it.
        /// </summary>
        public static ItemEntity GetCharge(WorldEntity ent, string chargeSerial)
        {
            ItemEntity itemEntCharge = null;
            foreach (var item in ent.GetItems())
            {
                if (item.Name == chargeSerial)
                {
                    itemEntCharge = item;
                    break;
                }
            }

            if (itemEntCharge == null)
            {
                itemEntCharge = ItemTemplates.TRINKET_HOLD;
                itemEntCharge.Name = chargeSerial;
                ent.GetItems().Add(itemEntCharge);
            }
            return itemEntCharge;
        }

        /// <summary>
        /// A tile is a rail only when its identity is a CharacterSolid whose name contains "Path".
        /// A null entity counts as not powerable.
        /// </summary>
        public static bool isPowerable(WorldEntity ent)
        {
            if (
                ent != null &&
                ent.CharacterIdentity != null &&
                ent.CharacterIdentity is CharacterSolid c &&
                (c.Name.Contains("Path"))
               )
                return true;

            return false;
        }

        /// <summary>
        /// Counts the four neighbours (left, right, up, down) that carry power under a serial other
        /// than chargeSerial, from 0 to 4. It also returns the most common element among them.
        /// Positions that come back null and empty cells are skipped.
        /// </summary>
        internal static (Element, int) GetPowerStatus(WLoc location, Rationale ctx_Rationale, string chargeSerial)
        {
            int powered = 0;
            var eles = new List<Element>();
            var checkPos = WorldLocationHelper.TryMoveLeft(location);
            if (checkPos != null)
            {
                var ent = ctx_Rationale.State.GetEntity(checkPos.Value);
                if (ent != null)
                {
                    if(isPowered(ent, chargeSerial))
                    {
                        powered++;
                        eles.Add(ent.GetElement());
                    }
                }
            }
            checkPos = WorldLocationHelper.TryMoveRight(location);
            if (checkPos != null)
            {
                var ent = ctx_Rationale.State.GetEntity(checkPos.Value);
                if (ent != null)
                {
                    if (isPowered(ent, chargeSerial))
                    {
                        powered++;
                        eles.Add(ent.GetElement());
                    }
                }
            }
            checkPos = WorldLocationHelper.TryMoveUp(location);
            if (checkPos != null)
            {
                var ent = ctx_Rationale.State.GetEntity(checkPos.Value);
                if (ent != null)
                {
                    if (isPowered(ent, chargeSerial))
                    {
                        powered++;
                        eles.Add(ent.GetElement());
                    }
                }
            }
            checkPos = WorldLocationHelper.TryMoveDown(location);
            if (checkPos != null)
            {
                var ent = ctx_Rationale.State.GetEntity(checkPos.Value);
                if (ent != null)
                {
                    if (isPowered(ent, chargeSerial))
                    {
                        powered++;
                        eles.Add(ent.GetElement());
                    }
                }
            }
            var mostEle = ElementLogic.MostCommonElement(eles);

            return (mostEle, powered);
        }

        /// <summary>
        /// Only '$' items with positive power count, and the item named chargeSerial is ignored. A
        /// tile's own charge therefore never makes it read as powered.
        /// </summary>
        public static bool isPowered(WorldEntity ent, string chargeSerial)
        {
            foreach (var item in ent.GetItems())
            {
                if (item.Name.StartsWith('$') && item.Name != chargeSerial && item.Power > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For each of the four neighbours that is a rail, PowerRail runs with this entity's
        /// element. Each one is set to MaxPower, or cleared if this entity is Neutral. Non-rail
        /// neighbours are left untouched.
        /// </summary>
        public static void Propagate(WorldEntity ent, Rationale rat, string chargeSerial)
        {
            var checkPos = WorldLocationHelper.TryMoveLeft(ent.Location);
            if (checkPos != null)
            {
                var target_ent = rat.State.GetEntity(checkPos.Value);
                if (isPowerable(target_ent))
                    PowerRail(checkPos, rat, chargeSerial, ent.GetElement());
            }
            checkPos = WorldLocationHelper.TryMoveRight(ent.Location);
            if (checkPos != null)
            {
                var target_ent = rat.State.GetEntity(checkPos.Value);
                if (isPowerable(target_ent))
                    PowerRail(checkPos, rat, chargeSerial, ent.GetElement());
            }
            checkPos = WorldLocationHelper.TryMoveUp(ent.Location);
            if (checkPos != null)
            {
                var target_ent = rat.State.GetEntity(checkPos.Value);
                if (isPowerable(target_ent))
                    PowerRail(checkPos, rat, chargeSerial, ent.GetElement());
            }
            checkPos = WorldLocationHelper.TryMoveDown(ent.Location);
            if (checkPos != null)
            {
                var target_ent = rat.State.GetEntity(checkPos.Value);
                if (isPowerable(target_ent))
                    PowerRail(checkPos, rat, chargeSerial, ent.GetElement());
            }
        }

        /// <summary>
        /// Spreads this tile's charge to its rail neighbours and decays what remains. Charges
        /// already below MinPower skip the spread and go straight to the zero check.
        /// </summary>
        public static void Diffuse(WorldEntity ent, Rationale rat, string chargeSerial)
        {
            ItemEntity itemEntCharge = GetCharge(ent, chargeSerial);
            if(itemEntCharge.Power >= MinPower)
            {
                int _propCount = 0;
                bool _cLeft = false, _cRight = false, _cUp = false, _cDown = false;

                var leftPos = WorldLocationHelper.TryMoveLeft(ent.Location);
                if (leftPos != null)
                {
                    var target_ent = rat.State.GetEntity(leftPos.Value);
                    if (isPowerable(target_ent))
                    {
                        _propCount++;
                        _cLeft = true;
                    }
                }
                var rightPos = WorldLocationHelper.TryMoveRight(ent.Location);
                if (rightPos != null)
                {
                    var target_ent = rat.State.GetEntity(rightPos.Value);
                    if (isPowerable(target_ent))
                    {
                        _propCount++;
                        _cRight = true;
                    }
                }
                var upPos = WorldLocationHelper.TryMoveUp(ent.Location);
                if (upPos != null)
                {
                    var target_ent = rat.State.GetEntity(upPos.Value);
                    if (isPowerable(target_ent))
                    {
                        _propCount++;
                        _cUp = true;
                    }
                }
                var downPos = WorldLocationHelper.TryMoveDown(ent.Location);
                if (downPos != null)
                {
                    var target_ent = rat.State.GetEntity(downPos.Value);
                    if (isPowerable(target_ent))
                    {
                        _propCount++;
                        _cDown = true;
                    }
                }

                // The divisor is the neighbour count plus 2, so part of the charge is dropped on
                // every step. For example, 1000 power with 2 rail neighbours gives 250 to each,
                // keeps 250, and loses 250. With no neighbours, 1000 becomes 500.
                int pushPerCharge = (int)(itemEntCharge.Power / (_propCount + 2));

                // Shares of 5 or less are not pushed, but the keep step below still cuts the
                // charge to that share.
                if(_propCount > 0 && pushPerCharge > 5)
                {
                    if (_cLeft)
                        DiffuseRail(leftPos, rat, chargeSerial, ent.GetElement(), pushPerCharge);
                    if (_cRight)
                        DiffuseRail(rightPos, rat, chargeSerial, ent.GetElement(), pushPerCharge);
                    if (_cUp)
                        DiffuseRail(upPos, rat, chargeSerial, ent.GetElement(), pushPerCharge);
                    if (_cDown)
                        DiffuseRail(downPos, rat, chargeSerial, ent.GetElement(), pushPerCharge);
                }
                // Relocate
                itemEntCharge.Power = pushPerCharge;
            }
            // Leftovers under MinPower are zeroed. For example, 3 with no neighbours becomes 1,
            // which then becomes 0.
            if (itemEntCharge.Power < MinPower)
                itemEntCharge.Power = 0;
        }
    }
}
