/*
 * Prices items and runs the buy, upgrade, salvage and repair exchanges that move materials between
 * the game facts and items. Prices depend on item Power, on Value and on whether Element is set to
 * something other than Neutral. The line builders pick Forgemaster flavour text or a plain priced
 * line. Each Process method calls Refresh on the rationale first, then changes Materials and item
 * lists, and returns display text, mostly drawn through RNDSTR keys.
 */
using NAudio.Midi;
using StepBack.Models;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Linq;
using StepBack.Assets;
using StepBack.ActionFactories;
using StepBack.Helpers;
using Newtonsoft.Json;
using static System.Net.Mime.MediaTypeNames;

namespace StepBack.Game
{
    public static class MaterialLogic
    {
        public static int GetWeaponBuyValue(ItemEntity ie)
        {
            double value = (ie.Power);

            // Price grows with the square of Power, plus a linear bonus for a non-neutral element.
            // Example: Power 4 with an element gives (80 + 69) / 3 = 49.67 plus 27.6 = 77.27,
            // which rounds to 77. Without an element, 49.67 rounds to 50.
            double bviaElement = ie.Element != null && ie.Element != Element.Neutral ? 69 * value / 10 : 0;
            double finalv = (value * value * 5 + 69) / 3 + bviaElement;
            return Convert.ToInt32(finalv);
        }

        public static int GetHealthBuyValue(ItemEntity ie)
        {
            double aside = ie.Power;
            double bside = ie.Value;

            double plus = ie.Element != null && ie.Element != Element.Neutral ? 2 : 1;


            // Value multiplies the first term, and a non-neutral element doubles the second.
            // Example: Power 2, Value 3 gives 4.84 × 3 = 14.52, plus 6.38 when neutral (20.9,
            // rounds to 21) or plus 12.76 with an element (27.28, rounds to 27).
            double rep = (aside * 1.42 + 2) * bside + plus * (aside * 1.69 + 3);

            return Convert.ToInt32(rep);
        }

        public static int GetToolBuyValue(ItemEntity ie)
        {
            double aside = ie.Power;
            double bside = ie.Value;

            double plus = ie.Element != null && ie.Element != Element.Neutral ? 1.50 : 1;

            // Example: Power 2 and Value 3 cost 2 × 125 × 3 = 750, or 1125 with a non-neutral
            // element.
            double finalv = aside * 125 * bside * plus;


            return Convert.ToInt32(finalv);
        }

        public static string GetFullRepairLine(OperationContext ocx, ItemEntity item)
        {
            var aie = item;
            // The quoted price comes from GetFullUpgradeValue, so repair lines show the same
            // figure as upgrade lines. The Forgemaster variants leave the price out.
            var upgval = GetFullUpgradeValue(item);

            // GetName is compared with "Forgemaster" exactly; any other output gets the plain
            // priced line.
            var resplin = ((ocx.Output.GetName()) == "Forgemaster")
                    ? new[] { $"Oh, fixing that /{aie.GetNaturalName()}/ should be a breeze!", $"No problem, I can definitely fix that /{aie.GetNaturalName()}/.", $"I've got this, I'm confident I can repair that /{aie.GetNaturalName()}/.", $"No worries, repairing the /{aie.GetNaturalName()}/ should be a simple task for me.", $"I've got experience in fixing things like this, so I should be able to repair the /{aie.GetNaturalName()}/ easily.", $"Leave it to me, I'll have that /{aie.GetNaturalName()}/ repaired in no time.", $"I've got the skills and tools to fix the /{aie.GetNaturalName()}/ with ease.", $"Don't worry about it, I can handle repairing the /{aie.GetNaturalName()}/.", $"I'll get right on fixing that /{aie.GetNaturalName()}/.", $"I've done this type of repair before, so the /{aie.GetNaturalName()}/ should be no problem.", $"I'm confident in my abilities to fix the /{aie.GetNaturalName()}/.", $"I'll take care of repairing the /{aie.GetNaturalName()}/.", $"No need to worry, I'll have the /{aie.GetNaturalName()}/ repaired quickly.", $"I have the knowledge and tools to easily fix the /{aie.GetNaturalName()}/.", $"I'm comfortable with repairing the /{aie.GetNaturalName()}/, so leave it to me.", $"I've got this, I'll fix the /{aie.GetNaturalName()}/ with ease.", $"I'm confident I can handle repairing the /{aie.GetNaturalName()}/.", $"I've repaired things like this before, so the /{aie.GetNaturalName()}/ should be no problem for me.", $"I've got the skills and tools necessary to repair the /{aie.GetNaturalName()}/.", $"Leave the /{aie.GetNaturalName()}/ repair to me, I'll take care of it.", $"I can easily rectify that /{aie.GetNaturalName()}/ with ease!", $"Repairing that /{aie.GetNaturalName()}/ should be a cinch for me.", $"I have the acumen to fix that /{aie.GetNaturalName()}/ with ease.", $"Effortlessly, I shall repair the /{aie.GetNaturalName()}/.", $"I possess the necessary dexterity to fix the /{aie.GetNaturalName()}/.", $"With aplomb, I will repair the /{aie.GetNaturalName()}/.", $"Fixing that /{aie.GetNaturalName()}/ should be a simple task for my expertise.", $"I have the wherewithal to repair the /{aie.GetNaturalName()}/ without issue.", $"Effortlessly repairing the /{aie.GetNaturalName()}/ is within my capabilities.", $"I have the facility to repair the /{aie.GetNaturalName()}/ with ease.", $"Repairing the /{aie.GetNaturalName()}/ should be a simple feat for me.", $"I have the skill set to repair the /{aie.GetNaturalName()}/ without difficulty.", $"Effortlessly fixing the /{aie.GetNaturalName()}/ is within my grasp.", $"Repairing the /{aie.GetNaturalName()}/ should be a simple task for my expertise.", $"I have the aptitude to fix the /{aie.GetNaturalName()}/ without issue.", $"Effortlessly repairing the /{aie.GetNaturalName()}/ is within my capabilities.", $"I have the facility to fix the /{aie.GetNaturalName()}/ with ease.", $"Repairing the /{aie.GetNaturalName()}/ should be a simple feat for me.", $"I have the skill set to fix the /{aie.GetNaturalName()}/ without difficulty.", $"Effortlessly repairing the /{aie.GetNaturalName()}/ is within my grasp." }.PickOne()
                    : new[] { $"Can repair this {item.GetNaturalName()} for ♦{upgval}", $"Can repair this {item.GetNaturalName()} for ♦{upgval}", $"Can repair this {item.GetNaturalName()} for ♦{upgval}" }.PickOne();
            return resplin;
        }
        public static string GetFullSalvageLine(OperationContext ocx, ItemEntity item)
        {
            var aie = item;
            // Uses GetFullSalvageValue, so the amount shown matches what ProcessSalvageTransaction
            // credits for the same item.
            var upgval = GetFullSalvageValue(item);

            var resplin = ((ocx.Output.GetName()) == "Forgemaster")
                    ? new[] { $"Are you tired of low materials? Say goodbye to scrappy scraps with this /{aie.GetNaturalName()}/ salvage! For the low price of nothing, you can boost your materials by a whopping {upgval}. Don't wait, let me salvage that for you today!", $"Do you want to up your crafting game? This /{aie.GetNaturalName()}/ salvage is for you! For the low, low price of zero dollars, you can boost your materials by a generous {upgval}. Let me salvage that for you now and take your crafting to the next level!", $"Are you ready to dominate the salvage yard? This /{aie.GetNaturalName()}/ is the answer! For the cheap price of free, you can boost your materials by a hefty {upgval}. Don't miss out, let me salvage that for you now!", $"Don't let low materials hold you back any longer! This /{aie.GetNaturalName()}/ salvage is here to help. For the low price of nothing, you can boost your materials by a generous {upgval}. Let me salvage that for you now and start crafting like a pro!", $"Are you ready to take control of your salvage? This /{aie.GetNaturalName()}/ is the answer! For the small price of zero dollars, you can boost your materials by a whopping {upgval}. Don't wait, let me salvage that for you now!", $"Do you want to level up your crafting skills? This /{aie.GetNaturalName()}/ salvage is for you! For the affordable price of free, you can boost your materials by a generous {upgval}. Let me salvage that for you now and start crafting like a boss!", $"Don't let low materials hold you back any longer! With this /{aie.GetNaturalName()}/ salvage, you can boost your materials by a hefty {upgval} for the low price of nothing. Let me salvage that for you now and start taking on bigger and better projects!", $"Are you ready to take your crafting to the next level? This /{aie.GetNaturalName()}/ salvage is the answer! For a small cost of zero dollars, you can boost your materials by a whopping {upgval}. Don't wait, let me salvage that for you now!", $"Do you want to dominate the salvage yard? This /{aie.GetNaturalName()}/ is the key! For the affordable price of free, you can boost your materials by a generous {upgval}. Let me salvage that for you now and start crafting like a pro!", $"OwO, hey there, buddy! If you've got a /{aie.GetNaturalName()}/ that you don't need anymore, I can salvage it for you and provide {upgval} materials in return. Does that sound good to you, buddy?", $"UwU, hey, pal! I can turn that old /{aie.GetNaturalName()}/ into {upgval} materials if you're not using it anymore. What do you think, buddy?", $"If you have a /{aie.GetNaturalName()}/ that you no longer need, I can salvage it for you and provide {upgval} crystals in return.", $"I can turn that old /{aie.GetNaturalName()}/ into {upgval} coins if you no longer have use for it.", $"If you have a /{aie.GetNaturalName()}/ that you're looking to get rid of, I can salvage it for {upgval} shards.", $"If you have an unused /{aie.GetNaturalName()}/, I can salvage it and provide you with {upgval} materials in return.", $"If you have a /{aie.GetNaturalName()}/ that you no longer need, I can take it off your hands and provide {upgval} crystals in return.", $"If you have a /{aie.GetNaturalName()}/ that you're looking to dispose of, I can salvage it and provide you with {upgval} coins.", $"If you have an old /{aie.GetNaturalName()}/ that you no longer need, I can salvage it for you and provide {upgval} shards in return.", $"I can turn that unused /{aie.GetNaturalName()}/ into {upgval} materials if you're looking to get rid of it.", $"If you have a /{aie.GetNaturalName()}/ that you're no longer using, I can salvage it for {upgval} crystals.", $"If you have a /{aie.GetNaturalName()}/ that you don't need anymore, I can salvage it and provide you with {upgval} coins in return.", $"Hey there, buddy! If you've got a /{aie.GetNaturalName()}/ that you don't need anymore, I can salvage it for you and provide {upgval} materials in return. What do ya say?", $"Hey, pal! I can turn that old /{aie.GetNaturalName()}/ into {upgval} materials if you're not using it anymore. What do you think?", $"Hey, buddy! If you've got a /{aie.GetNaturalName()}/ that you're looking to get rid of, I can salvage it for {upgval} materials. Sound good?", $"Hey there, pal! If you've got an unused /{aie.GetNaturalName()}/, I can salvage it and provide you with {upgval} materials in return. Interested?" }.PickOne()
                    : new[] { $"Can salvage this {item.GetNaturalName()} for ♦{upgval}", $"Can salvage this {item.GetNaturalName()} for ♦{upgval}", $"Can salvage this {item.GetNaturalName()} for ♦{upgval}" }.PickOne();
            return resplin;
        }

        public static string GetFullUpgradeLine(OperationContext ocx, ItemEntity item)
        {
            var aie = item;
            var upgval = GetFullUpgradeValue(item);

            // Both branches give the same plain priced wording and differ only in naming the
            // Forgemaster.
            var resplin = ((ocx.Output.GetName()) == "Forgemaster")
                    ? new[] { $"Forgemaster can upgrade this {item.GetNaturalName()} for ♦{upgval}", $"Forgemaster can upgrade this {item.GetNaturalName()} for ♦{upgval}", $"Forgemaster can upgrade this {item.GetNaturalName()} for ♦{upgval}" }.PickOne()
                    : new[] { $"Can upgrade this {item.GetNaturalName()} for ♦{upgval}", $"Can upgrade this {item.GetNaturalName()} for ♦{upgval}", $"Can upgrade this {item.GetNaturalName()} for ♦{upgval}" }.PickOne();
            return resplin;
        }

        public static int GetFullUpgradeValue(ItemEntity item)
        {
            var pow = item.Power;
            // Example: Power 3 costs 9 × 10 + 69 = 159. After an upgrade to Power 4, the next one
            // costs 229.
            double result = pow * pow * 10 + 69;
            return Convert.ToInt32(result);
        }

        public static int GetFullSalvageValue(ItemEntity item)
        {
            var pow = item.Power;
            var v = item.Value;
            int bvalue = item.Element != null && item.Element != Element.Neutral ? 1 : 0;
            

            // Example: Value 10 and Power 3 with an element give 6.9 + 3 = 9.9, ceiling 10. Value
            // 1 when neutral gives 0.69, raised by 1 to 1.69, ceiling 2. Value 0 gives 1.
            double result = v * 0.69;
            if (result < 1) result++;
            result += pow * bvalue;

            double finalv = Math.Ceiling(result);
            // The clamp comes before Convert.ToInt32, which would throw OverflowException for
            // values above int.MaxValue.
            finalv = (finalv > int.MaxValue) ? int.MaxValue : finalv;
            return Convert.ToInt32(finalv);
        }

        public static int GetSelfSalvageValue(ItemEntity item)
        {
            var pow = item.Power;
            var v = item.Value;
            int bvalue = item.Element != null && item.Element != Element.Neutral ? 1 : 0;
            

            // Takes a third of Value and a flat +1 for an element instead of adding Power. Value
            // 10 with an element gives 3.3 + 1 = 4.3, ceiling 5.
            double result = v * 0.33;
            if (result < 1) result++;
            result += bvalue;

            double finalv = Math.Ceiling(result);
            finalv = (finalv > int.MaxValue) ? int.MaxValue : finalv;
            return Convert.ToInt32(finalv);
        }
        internal static (bool, string) ProcessBuyTransaction(OperationContext ocx, ItemEntity ie)
        {
            ocx.ctx_Rationale.Refresh();
            WorldEntity seller = ocx.ctx_Rationale.GameCtx.GetControlEntity();
            var oId = ocx.Output.GetName();
            // Message keys are the output's name with _CANBUY or _TOOPOOR appended, so the text
            // returned depends on which seller is active.
            var acb = oId + "_CANBUY";
            var atp = oId + "_TOOPOOR";
            long Mats = ocx.ctx_Rationale.State.Facts.Materials;

            // Price is chosen by runtime type in this order; an item of none of these types keeps
            // a price of 0.
            int newVal = 0;
            //Is weapon
            if (ie is ItemWeapon) { newVal = MaterialLogic.GetWeaponBuyValue(ie); }
            //Is Health
            else if (ie is ItemConsumable) { newVal = MaterialLogic.GetHealthBuyValue(ie); }
            //Is Tool
            else if (ie is ItemTool) { newVal = MaterialLogic.GetToolBuyValue(ie); }

            bool auth = false;
            // Materials are deducted and the item is added to the control entity's item list only
            // when affordable. Otherwise state is left as it was and only the too-poor message
            // changes.
            if (Mats >= newVal)
            {
                //Transaction should be made here
                ocx.ctx_Rationale.State.Facts.Materials -= newVal;
                seller.GetItems().Add(ie);
                auth = true;
            }

            string msgToDisplay = auth ? RNDSTR.GET(acb) : RNDSTR.GET(atp);

            // The flag tells the caller whether the purchase happened, and the string is the
            // seller's reply.
            return (auth, msgToDisplay);
        }

        internal static (bool, string) ProcessUpgradeTransaction(OperationContext ocx, ItemEntity ie)
        {
            ocx.ctx_Rationale.Refresh();
            WorldEntity seller = ocx.ctx_Rationale.GameCtx.GetControlEntity();
            // Only the Forgemaster upgrades. Any other output returns false with a fixed message
            // and leaves materials and the item as they were.
            if ((ocx.Output.GetName()) == "Forgemaster")
            {
                long Mats = ocx.ctx_Rationale.State.Facts.Materials;
                int newVal = 0;

                //Is weapon
                if (ie is ItemWeapon) { newVal = MaterialLogic.GetFullUpgradeValue(ie); }

                bool auth = false;
                if (Mats >= newVal)
                {
                    //Transaction should be made here
                    ocx.ctx_Rationale.State.Facts.Materials -= newVal;
                    // Raising Power also raises the next upgrade price and the item's other
                    // Power-based values, such as its salvage value with an element.
                    ie.Power += 1;
                    
                    auth = true;
                }


                // Unlike buying, these keys are fixed to the Forgemaster, since only that branch
                // reaches here.
                string msgToDisplay = auth ? RNDSTR.GET("Forgemaster_CANBUY") : RNDSTR.GET("Forgemaster_TOOPOOR");

                return (auth, msgToDisplay);
            }
            else return (false, "Generic Seller not implemented");
        }

        internal static (string, string) ProcessSalvageTransaction(OperationContext ocx, ItemEntity[] iso)
        {
            ocx.ctx_Rationale.Refresh();
            // Is with the forgemaster
            if ((ocx.Output.GetName()) == "Forgemaster")
            {

                // Items are removed from the Input entity, the one offering them, and their value
                // is added to the shared Materials fact.
                WorldEntity seller = ocx.Input;
                int totalValue = 0;

                var strcol = new List<string>();
                // Each item is credited and removed in turn, so the running total equals the sum
                // of the per-item lines.
                foreach (var aie in iso)
                {
                    int newVal = MaterialLogic.GetFullSalvageValue(aie);

                    //Transaction should be made here
                    ocx.ctx_Rationale.State.Facts.Materials += newVal;

                    //Item should leave, so
                    seller.GetItems().Remove(aie);
                    //and the material count +. 

                    //to_view
                    strcol.Add($"Item {aie.GetNaturalName()} was salvaged for ♦{newVal}");
                    totalValue += newVal;
                }


                // The total line appears only for two or more items. A trailing ">" is always
                // appended, so an empty array yields just ">".
                if (iso.Length > 1)
                    strcol.Add($"\n{iso.Length} items salvaged for a total of ♦{totalValue}\n");
                strcol.Add(">");
                var baseDisplay = string.Join("\n", strcol);

                string msgSalvage = RNDSTR.GET("Forgemaster_SALVAGEGOOD");

                return (baseDisplay, msgSalvage);
            }
            else return ("SALVAGE FAILED", "Generic Seller not implemented");
        }

        internal static (string, string) ProcessRepairTransaction(OperationContext ocx, int amnt)
        {
            ocx.ctx_Rationale.Refresh();

            // Candidates are non-null party members carrying an ItemWeapon whose name is not
            // "Nothing".
            var chtarg = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null
            && it.GetCarry() is ItemWeapon && it.GetCarry().Name != "Nothing").ToList();

            if (chtarg.Count == 0)
            {
                string failedToRepair = RNDSTR.GET("Forgemaster_REPAIRNOTHING");
                string failReason = "No party members are currently carrying repairable weapons";
                return (failedToRepair, failReason);
            }
            else if (chtarg.Count == 1)
            {
                //Target to be repaired is unique
                //Gets target and its weapon
                WorldEntity target = chtarg.First();
                // With a single candidate, ctx_Payload is ignored and that member's carried weapon
                // is repaired.
                ItemEntity weapon = target.GetCarry();

                //Increase Dur by amount
                weapon.Value += amnt;

                // Durability rises by amnt, and SB.Facts.Materials falls by the same amount, one
                // material per point.
                SB.Facts.Materials -= amnt;

                //to_view
                string msgSalvage = RNDSTR.GET("Forgemaster_REPAIRGOOD");
                string msgSalvageR = $"{target.GetName()}'s {weapon.GetNaturalName()} had its Durability increased by {amnt}";
                return (msgSalvage, msgSalvageR);
            }
            else
            {
                //More than 1, take into account ocx.Payload as the one to repair 
                if (ocx.ctx_Payload is not WorldEntity target)
                {
                    // With several candidates, the target must arrive in ctx_Payload as a
                    // WorldEntity. Otherwise the repair-nothing message is returned with an empty
                    // reason.
                    string failedToRepair = RNDSTR.GET("Forgemaster_REPAIRNOTHING");
                    string failReason = "";
                    return (failedToRepair, failReason);
                }
                else
                {
                    //Gets target and its weapon
                    ItemEntity weapon = target.GetCarry();

                    //Increase Dur by amount
                    weapon.Value += amnt;

                    // This is the same exchange as the single-target case, applied to the payload
                    // entity's carried item.
                    SB.Facts.Materials -= amnt;

                    //to_view
                    string msgSalvage = RNDSTR.GET("Forgemaster_REPAIRGOOD");
                    string msgSalvageR = $"{target.GetName()}'s {weapon.GetNaturalName()} had its Durability increased by {amnt}";
                    return (msgSalvage, msgSalvageR);
                }


            }
        }
    }

}
