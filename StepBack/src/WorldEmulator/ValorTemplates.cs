/*
 * Defines the catalogue of Valor cards. Each static property returns a newly built ValorCard whose
 * initializer sets its display data (name, description, element, background, level bounds, a
 * HighStakes flag), the rewards it grants (Materials, Items) and up to three callbacks: Once,
 * EachRound and OnVictory. Each callback takes an operation context and works through
 * ocx.ctx_Rationale, reading and changing the battle context (both parties, their waiting bars,
 * the control entity), the Facts counters such as Spoils and Materials, the terrain element,
 * FactsManager flags and the static ValorSystem level. Because every get builds a new card,
 * expressions such as Shake calls and item distributions run again on each access, and changing
 * one card never changes another. The internal shuffle helper at the end reorders item lists for
 * the Shuffle card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using StepBack.Game;
using StepBack.Game.Characters;
using StepBack.Game.Items;
using StepBack.Game.Terrain;
using StepBack.Helpers;
using StepBack.Models;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// Static holder of card factories. There is no instance state; every member is a static
    /// property or helper, so cards can be requested in any order and any number of times.
    /// </summary>
    internal class ValorTemplates
    {
        /// <summary>
        /// Placeholder card with no rewards and no callbacks. MaximumLevel 1 keeps it from being
        /// offered at higher Valor levels, assuming the level bounds are checked by whoever draws
        /// cards.
        /// </summary>
        public static ValorCard Nothing
        {
            get => new() { Name = "Nothing", Description = "It does nothing", MaximumLevel = 1 };
        }

        /// <summary>
        /// Grants a fixed 10 Materials through the card's Materials field. The Once callback only
        /// shows a banner, so the materials themselves must be credited by whatever consumes the
        /// Materials field, not by this callback.
        /// </summary>
        public static ValorCard PocketChange
        {
            get => new()
            {
                Name = "PocketChange",
                Description = "Ten mats",
                Materials = 10,
                Once = ocx =>
                {
                    // Display only; removing this line would not change the reward.
                    Rendering.Floaters.DisplayBanner("Party received materials");
                }
            };
        }

        /// <summary>
        /// Pairs a shaken Materials amount with one healing item drawn by
        /// DistributionItems.MaybeOne from three potion templates. Both expressions are evaluated
        /// each time the property is read, so two reads can yield different amounts and items.
        /// </summary>
        public static ValorCard Potion
        {
            get => new()
            {
                Name = "Potion",
                Description = "One Potion",
                Materials = 20.Shake(SB.T_Random),
                Items = DistributionItems.MaybeOne(100, ItemTemplates.PotionJug, ItemTemplates.Vial, ItemTemplates.JuicePotion),
                Once = ocx =>
                {
                    // Banner text is fixed, so it shows even if the item distribution produced
                    // nothing.
                    Rendering.Floaters.DisplayBanner("Party received a healing item");
                }
            };
        }

        /// <summary>
        /// Gives exactly one Shard template through the Items collection expression; unlike Potion
        /// there is no random choice here.
        /// </summary>
        public static ValorCard Shard
        {
            get => new()
            {
                Name = "Shard",
                Description = "A free shard",
                Items = [ItemTemplates.Shard],
                Once = ocx =>
                {
                    // Purely informational; the Shard arrives through Items, not through this
                    // callback.
                    Rendering.Floaters.DisplayBanner("Party received a Shard");
                }
            };
        }

        /// <summary>
        /// Same pattern as Shard, but the single item is the Sand template.
        /// </summary>
        public static ValorCard Sand
        {
            get => new()
            {
                Name = "Sand",
                Description = "Wow, sand",
                Items = [ItemTemplates.Sand],
                Once = ocx =>
                {
                    // Banner only; the Sand is delivered through Items.
                    Rendering.Floaters.DisplayBanner("Party received Sand");
                }
            };
        }

        /// <summary>
        /// Pins the terrain to Neutral. MinimumLevel 1 keeps it out of level-0 draws.
        /// </summary>
        public static ValorCard MyNeutral
        {
            get => new()
            {
                Name = "MyNeutral",
                Description = "Terrain will always stay neutral",
                HighStakes = true,
                MinimumLevel = 1,
                Background = "BG_JsPort_SCROLL_ThinLineGraph",
                Once = ocx =>
                {
                    // Applied once when the card takes effect, so the terrain is Neutral from the
                    // start and does not have to wait for the first round tick.
                    Game.ElementLogic.SetControlTerrainElement(ocx.ctx_Rationale, Element.Neutral);
                },
                EachRound = ocx =>
                {
                    // Re-applied every round, so any terrain change made by another card or action
                    // during a round is undone at the next round tick.
                    Game.ElementLogic.SetControlTerrainElement(ocx.ctx_Rationale, Element.Neutral);
                }
            };
        }

        /// <summary>
        /// Enemy carries gain 2 Power each, in exchange for a large shaken Materials reward. There
        /// is no EachRound, so only enemies present when the card is applied are affected.
        /// </summary>
        public static ValorCard Dangerous
        {
            get => new()
            {
                Name = "Dangerous",
                Description = "Weapons carried by enemies gain strength",
                Materials = 100.Shake(),
                HighStakes = true,
                Background = "BG_JsPort_FIELD_MovingWallsStripes",
                Once = ocx =>
                {
                    // Walks every enemy slot; empty slots are null and must be skipped, because
                    // GetCarry on null would throw.
                    foreach (WorldEntity item in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if(item!=null)
                        {
                            // Adds to Power on whatever the enemy carries, weapon or not, so a
                            // Power of 3 becomes 5.
                            item.GetCarry().Power += 2;
                        }
                    }
                    // Shown after the loop even when the enemy party is empty.
                    Rendering.Floaters.DisplayBanner("Enemy weapons have become stronger");
                }
            };
        }

        /// <summary>
        /// Random item bundle of up to two picks from the same six common templates. MaximumLevel 3
        /// keeps it out of draws above level 3.
        /// </summary>
        public static ValorCard BunchOfScraps
        {
            get => new()
            {
                Name = "BunchOfScraps",
                Description = "Gain some random items",
                Materials = 20.Shake(SB.T_Random),
                MaximumLevel = 3,
                Items = DistributionItems.CompileToItems(
                [
                    DistributionItems.MaybeOne(80,ItemTemplates.Branch,ItemTemplates.Rock,ItemTemplates.BranchStick,ItemTemplates.Sand,ItemTemplates.Flower,ItemTemplates.Apple),
                    DistributionItems.MaybeOne(70,ItemTemplates.Branch,ItemTemplates.Rock,ItemTemplates.BranchStick,ItemTemplates.Sand,ItemTemplates.Flower,ItemTemplates.Apple),
                ]),
                Once = ocx =>
                {
                    // Banner only; the items come from the compiled Items list.
                    Rendering.Floaters.DisplayBanner("Party received random items");
                }
            };
        }

        /// <summary>
        /// Each round, every carried weapon on both sides regains 1 Value (durability). Non-weapon
        /// carries are left alone by the type pattern.
        /// </summary>
        public static ValorCard Unbreakable
        {
            get => new()
            {
                Name = "Unbreakable",
                Description = "Carried weapons slowly repair themselves",
                Element = Element.Wishful,
                Background = "BG_JsPort_ABSTRACT_LinesBuildingColumn",
                Once = ocx =>
                {
                    // The Once callback only announces the effect; the repair itself happens in
                    // EachRound.
                    Rendering.Floaters.DisplayBanner("Everything feels newer");
                },
                EachRound = ocx =>
                {
                    // Enemies are repaired first, then friendlies; the order does not matter
                    // because each weapon is changed independently.
                    foreach(WorldEntity item in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if(item != null)
                        {
                            // The is-pattern both filters and casts, so an entity holding a
                            // consumable or the Nothing template (if it is not an ItemWeapon) is
                            // skipped. A weapon at 12 becomes 13.
                            if(item.GetCarry() is ItemWeapon weapon) weapon.Value++;
                        }
                    }
                    // Same per-round repair for the friendly side, with the same null-slot guard.
                    foreach (WorldEntity item in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if (item != null)
                        {
                            if (item.GetCarry() is ItemWeapon weapon) weapon.Value++;
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Adds 5 to the persistent Materials fact on every round tick. There is no Once or banner,
        /// so the gain is silent; ten rounds give 50.
        /// </summary>
        public static ValorCard Generator
        {
            get => new()
            {
                Name = "Generator",
                Description = "Gain 5♦ for every entity action",
                HighStakes = true,
                Element = Element.Reasonable,
                Background = "BG_JsPort_DriftingDots",
                EachRound = ocx =>
                {
                    // Writes straight to State.Facts rather than to the card's Materials field, so
                    // this income is separate from the reward the card itself grants.
                    ocx.ctx_Rationale.State.Facts.Materials += 5;
                }
            };
        }

        /// <summary>
        /// Wipes every enemy at once and, on victory, forces the Spoils fact to 3.
        /// </summary>
        public static ValorCard CrashOut
        {
            get => new()
            {
                Name = "CrashOut",
                Description = "Destroy all enemies, gain no item drops",
                HighStakes = true,
                Element = Element.Careless,
                Background = "BG_JsPort_ONCE_StaticGeometricExplosion",
                Once = ocx =>
                {
                    // Only enemies present at application time are wiped; null slots are skipped.
                    foreach(WorldEntity item in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if(item != null)
                        {
                            // Value 0 is treated elsewhere as defeated; the carry and inventory
                            // are emptied afterwards so the entity leaves nothing behind.
                            item.SetValue(0);
                            // Replacing the carry with the Nothing template removes the equipped
                            // item as a possible drop.
                            item.SetCarry(ItemTemplates.Nothing);
                            // Clears the enemy's own item list, which removes the rest of its
                            // possible drops.
                            item.GetItems().Clear();
                        }
                    }
                },
                OnVictory = ocx =>
                {
                    // Assignment, not addition: whatever Spoils had grown to (for example 40) is
                    // replaced by 3, which is the cost of the instant win.
                    ocx.ctx_Rationale.State.Facts.Spoils = 3;
                }
            };
        }

        /// <summary>
        /// Fills the action bars of every occupied friendly slot so each member can act right away.
        /// </summary>
        public static ValorCard ReadyUp
        {
            get => new()
            {
                Name = "ReadyUp",
                Description = "Fill the friendly party action bars",
                Materials = 20.Shake(),
                Once = ocx =>
                {
                    // The loop covers slots 0 to 2, which assumes the party arrays hold three
                    // slots.
                    for(int i = 0; i < 3; i++)
                    {
                        // Setting the waiting value to BattleWorkFlow.FriendlyTurnWait marks the
                        // bar as full; empty slots are left untouched so no wait is recorded for a
                        // missing member.
                        if (ocx.ctx_Rationale.GameCtx.FriendlyParty[i] != null) ocx.ctx_Rationale.GameCtx.FriendlyWaiting[i] = BattleWorkFlow.FriendlyTurnWait;
                    }
                }
            };
        }

        /// <summary>
        /// Restores each friendly character to full health and turns its carry's element to
        /// Neutral.
        /// </summary>
        public static ValorCard ElementSacrifice
        {
            get => new()
            {
                Name = "ElementSacrifice",
                Description = "Everyone's hp max, lose all carried elements",
                Element = Element.Unlucky,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_ZoomStarsAndBar",
                Once = ocx =>
                {
                    foreach (WorldEntity item in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        // Entities without a CharacterIdentity are skipped, because the max-health
                        // lookup needs the character data.
                        if (item != null && item.CharacterIdentity != null)
                        {
                            // Max health comes from LimiterLogic rather than a stored field, so
                            // equipment or level modifiers applied there are included.
                            long maxhp = Game.LimiterLogic.GetCharacterMaxHealth(item.CharacterIdentity);
                            item.SetValue(maxhp);
                            // Assumes every character carries an item object; an unarmed member
                            // still holds the Nothing template, whose element is set too.
                            item.GetCarry().Element = Element.Neutral;
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Sets the terrain to a random element. MinimumLevel 2 and a large shaken Materials reward
        /// balance the risk.
        /// </summary>
        public static ValorCard PrismField
        {
            get => new()
            {
                Name = "PrismField",
                Description = "Terrain Element is randomized",
                HighStakes = true,
                Background = "BG_JsPort_SCROLL_SharpSpikes",
                MinimumLevel = 2,
                Element = Element.Prism,
                Materials = 120.Shake(),
                Once = ocx =>
                {
                    // Next(7) yields an underlying value from 0 to 6, cast directly to Element, so
                    // only the first seven enum members can be chosen.
                    Element whichElement = (Element) Globals.IntemporalRandom.Next(7);
                    // Silly is replaced by Reasonable, so Silly can never come from this card and
                    // Reasonable is twice as likely as any other result.
                    if (whichElement == Element.Silly) whichElement = Element.Reasonable;
                    // The change goes through ElementLogic with the rationale, so whatever
                    // bookkeeping that method does for terrain changes is applied.
                    Game.ElementLogic.SetControlTerrainElement(ocx.ctx_Rationale, whichElement);
                }
            };
        }

        /// <summary>
        /// Doubles the current HP of the lowest-HP member on each side.
        /// </summary>
        public static ValorCard LowestRaising
        {
            get => new()
            {
                Name = "LowestRaising",
                Description = "Weakest member of parties gets HP doubled",
                Element = Element.Wishful,
                Once = ocx =>
                {
                    // Nulls are filtered before ordering, and FirstOrDefault gives null when the
                    // enemy party is empty. For enemy HPs 30, 12 and 45, the one with 12 is picked
                    // and becomes 24.
                    var enemy = ocx.ctx_Rationale.GameCtx.EnemyParty.Where(it => it != null).OrderBy(it2 => it2.GetValue()).FirstOrDefault();
                    // Guarded so that an empty enemy side does nothing instead of throwing.
                    if(enemy != null) enemy.SetValue(enemy.GetValue() * 2);
                    // Same selection for the friendly side, chosen independently of the enemy
                    // result.
                    var friendly = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null).OrderBy(it2 => it2.GetValue()).FirstOrDefault();
                    if(friendly != null) friendly.SetValue(friendly.GetValue() * 2);
                    // The null-conditional calls leave an empty name in the banner for a side with
                    // no members, so the text can read " and X had their HP doubled".
                    Rendering.Floaters.DisplayBanner($"{enemy?.GetName()} and {friendly?.GetName()} had their HP doubled");
                }
            };
        }

        /// <summary>
        /// On victory, guarantees the bonus by zeroing EnemyHits and recording a VALOR fact for
        /// this card.
        /// </summary>
        public static ValorCard BonusGuarantee
        {
            get => new()
            {
                Name = "BonusGuarantee",
                Element = Element.Reasonable,
                Description = "Victory has a guaranteed Bonus",
                OnVictory = ocx =>
                {
                    // The bonus check elsewhere appears to depend on how often enemies landed
                    // hits; resetting the counter to 0 is the mechanism here.
                    ocx.ctx_Rationale.GameCtx.EnemyHits = 0;
                    // The key is the VALOR namespace, an underscore, and the string form of a
                    // freshly built BonusGuarantee card, because the interpolation reads this same
                    // property. The rationale is passed so the fact is attached to the current
                    // context.
                    FactsManager.Set($"{FactsManager.VALOR}_{BonusGuarantee}", rationale: ocx.ctx_Rationale);
                }
            };
        }

        /// <summary>
        /// Refills every carried weapon on both sides to its maximum durability.
        /// </summary>
        public static ValorCard BundleUp
        {
            get => new()
            {
                Name = "BundleUp",
                Description = "All equipped weapons get max DUR",
                Element = Element.Careless,
                Once = ocx =>
                {
                    // Enemy side first; null slots and non-weapon carries are skipped.
                    foreach (WorldEntity item in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if (item != null)
                        {
                            // The maximum comes from LimiterLogic for that specific weapon, so
                            // each weapon is refilled to its own cap rather than to a shared
                            // number.
                            if (item.GetCarry() is ItemWeapon weapon)
                                weapon.Value = Game.LimiterLogic.GetWeaponMaxdur(weapon);
                        }
                    }
                    // Same refill for the friendly side.
                    foreach (WorldEntity item in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if (item != null)
                        {
                            if (item.GetCarry() is ItemWeapon weapon)
                                weapon.Value = Game.LimiterLogic.GetWeaponMaxdur(weapon);
                        }
                    }
                    // Announced once after both loops, whether or not any weapon was refilled.
                    Rendering.Floaters.DisplayBanner("Weapons have had their durability refreshed");
                }
            };
        }

        /// <summary>
        /// A coin flip: half the time the terrain becomes Unlucky, otherwise nothing happens and no
        /// banner is shown.
        /// </summary>
        public static ValorCard Unlucky
        {
            get => new()
            {
                Name = "Unlucky",
                Description = "50% chance Terrain becomes Unlucky",
                HighStakes = true,
                Element = Element.Unlucky,
                Background = "BG_JsPort_SCROLL_ScrollingRibs",
                Materials = 150.Shake(),
                Once = ocx =>
                {
                    // Next(100) yields 0 to 99; values 0 to 49 pass the check below, which is 50
                    // of the 100 outcomes.
                    int which = Globals.IntemporalRandom.Next(100);
                    if (which < 50)
                    {
                        // Only reached on the winning half; a roll of 50 or more leaves the
                        // terrain as it was.
                        Game.ElementLogic.SetControlTerrainElement(ocx.ctx_Rationale, Element.Unlucky);
                        Rendering.Floaters.DisplayBanner("Unlucky...");
                    }
                }
            };
        }

        /// <summary>
        /// Equips one random weapon from the control entity's inventory on one random friendly
        /// member.
        /// </summary>
        public static ValorCard MisEquip
        {
            get => new()
            {
                Name = "MisEquip",
                Description = "One member of the party equips a random weapon",
                Materials = 50.Shake(),
                Element = Element.Silly,
                Once = ocx =>
                {
                    // The control entity holds the shared inventory used as the weapon source and
                    // as the place where the old carry is returned.
                    WorldEntity controlWorld = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                    List<ItemEntity> worldInventory = controlWorld.GetItems();
                    // Only ItemWeapon entries qualify. The null check below handles the case where
                    // PickOne yields null.
                    ItemEntity selectedWeapon = worldInventory.Where(it=>it is ItemWeapon).PickOne();
                    if(selectedWeapon != null)
                    {
                        // Not null-guarded: the code expects at least one friendly member to exist
                        // when a weapon was found.
                        WorldEntity selectedEntity = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it=>it != null).PickOne();
                        // The old carry is captured before SetCarry replaces it, so it can be
                        // returned to the inventory.
                        ItemEntity formerlyEquipped = selectedEntity.GetCarry();
                        selectedEntity.SetCarry(selectedWeapon);
                        // The old carry goes back into the inventory unless it is the Nothing
                        // placeholder, which would otherwise clutter the item list with empty
                        // entries.
                        if (formerlyEquipped.Name != nameof(ItemTemplates.Nothing)) controlWorld.GetItems().Add(formerlyEquipped);
                        // GetNaturalName is used for the weapon so the banner shows its display
                        // form rather than its raw Name.
                        Rendering.Floaters.DisplayBanner(selectedEntity.GetName()+" has equipped "+selectedWeapon.GetNaturalName());
                    }
                }
            };
        }

        /// <summary>
        /// Converts half of each friendly carry's Value into three times that amount of Spoils.
        /// </summary>
        public static ValorCard DurToGold
        {
            get => new()
            {
                Name = "DurToGold",
                Description = "Turns half of weapon DUR to 300% ♦ in spoils",
                Materials = 20.Shake(),
                Element = Element.Reasonable,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_WavyAlgae",
                Once = ocx =>
                {
                    // A long accumulator, converted to int once at the end.
                    long totalDur = 0;
                    // Only the friendly side pays; enemy weapons are untouched.
                    foreach (WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if (party != null)
                        {
                            // Uses the carry whatever its type, so a non-weapon carry's Value is
                            // halved as well.
                            ItemEntity item = party.GetCarry();
                            // Integer division rounds down. For Value 45, half is 22, the weapon
                            // keeps 23 and the Spoils gain is 66; for Value 1, half is 0 and
                            // nothing changes.
                            long half = item.Value / 2;
                            item.Value -= half;
                            totalDur += (half * 3);
                        }
                    }
                    // Convert.ToInt32 on a long throws OverflowException if the total exceeds int
                    // range; normal durability values stay far below that.
                    ocx.ctx_Rationale.State.Facts.Spoils += Convert.ToInt32(totalDur);
                }
            };
        }

        /// <summary>
        /// Raises one random friendly carry's Power by 1, at the cost of 80% of its Value and 80%
        /// of the holder's HP.
        /// </summary>
        public static ValorCard Strengthen
        {
            get => new()
            {
                Name = "Strengthen",
                Description = "Upgrade a random weapon, drain HP and DUR",
                MinimumLevel = 2,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_ChillLines",
                Element = Element.Wishful,
                Once = ocx =>
                {
                    // Assumes at least one friendly member exists; PickOne picks among the
                    // non-null slots.
                    WorldEntity selected = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null).PickOne();
                    ItemEntity carry = selected.GetCarry();
                    // Power rises by exactly 1 regardless of its current value.
                    carry.Power++;
                    // Convert.ToInt32 on a double rounds to the nearest integer, with ties going
                    // to the even value. Value 50 becomes 10 and Value 7 becomes 1 (1.4 rounds
                    // down).
                    carry.Value = Convert.ToInt32(0.2 * carry.Value);
                    // Same 20% rule for health: 43 HP becomes 9 (8.6 rounds up), and 2 HP becomes
                    // 0 (0.4 rounds down).
                    long selectedHp = Convert.ToInt32(0.2 * selected.GetValue());
                    selected.SetValue(selectedHp);
                    // The banner uses the item's raw Name, not GetNaturalName.
                    Rendering.Floaters.DisplayBanner($"{selected.GetName()}'s {carry.Name} has become stronger");
                }
            };
        }

        /// <summary>
        /// Up to three Branch items, each from its own MaybeOne entry with a smaller first
        /// argument, compiled into one Items list.
        /// </summary>
        public static ValorCard Branches
        {
            get => new()
            {
                Name = "Branches",
                Description = "You get a bunch of sticks",
                Items = DistributionItems.CompileToItems(
                [
                    DistributionItems.MaybeOne(80, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(60, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(30, ItemTemplates.Branch),
                ]),
                Once = ocx =>
                {
                    // Banner only; how many branches arrive depends on the compiled distribution.
                    Rendering.Floaters.DisplayBanner("Party received some branches");
                }
            };
        }

        /// <summary>
        /// Adds the Kills fact to Spoils, so Spoils of 10 with 4 kills becomes 14 and the banner
        /// reads "10 -&gt; 14".
        /// </summary>
        public static ValorCard Royalties
        {
            get => new()
            {
                Name = "Royalties",
                Description = "Get spoils for all the defeated enemies",
                MinimumLevel = 1,
                Element = Element.Reasonable,
                Once = ocx =>
                {
                    // The value before the change is captured for the banner.
                    int prev = ocx.ctx_Rationale.State.Facts.Spoils;
                    // Kills is read as it stands when the card is applied; kills made later are
                    // not counted.
                    ocx.ctx_Rationale.State.Facts.Spoils += ocx.ctx_Rationale.State.Facts.Kills;
                    int after = ocx.ctx_Rationale.State.Facts.Spoils;
                    Rendering.Floaters.DisplayBanner($"Spoils acquired : {prev} -> {after}");
                }
            };
        }

        /// <summary>
        /// Adds one Shard with a random element directly to the control entity's inventory, rather
        /// than through the Items field.
        /// </summary>
        public static ValorCard PrismShard
        {
            get => new()
            {
                Name = "PrismShard",
                Description = "Get a shard with a random Element",
                MinimumLevel = 1,
                Materials = 20.Shake(),
                Element = Element.Prism,
                Once = ocx =>
                {
                    WorldEntity controlWorld = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                    // Next(0, 7) gives 0 to 6, the same range as Next(7). Unlike PrismField, Silly
                    // is not remapped here, so all seven results are possible.
                    Element which = (Element)Globals.IntemporalRandom.Next(0,7);
                    // SetEntityElement is applied to the result of the ItemTemplates.Shard getter,
                    // and the element-set shard is what gets added below.
                    ItemConsumable newShard = ItemTemplates.Shard.SetEntityElement(which);
                    controlWorld.GetItems().Add(newShard);
                    // GetNaturalName is used so the banner can reflect the shard's element.
                    Rendering.Floaters.DisplayBanner($"Party received a {newShard.GetNaturalName()}");
                }
            };
        }

        /// <summary>
        /// On victory, multiplies Spoils by 1.1. With MinimumLevel 0 it can appear at any level.
        /// </summary>
        public static ValorCard Gain10
        {
            get => new()
            {
                Name = "Gain10",
                Description = "Gain 10% more spoils at the end of the battle",
                MinimumLevel = 0,
                OnVictory = ocx =>
                {
                    // The name addedSpoils holds the full Spoils total before the multiplier, not
                    // a difference.
                    int addedSpoils = ocx.ctx_Rationale.State.Facts.Spoils;
                    // Rounds to the nearest integer: 100 becomes 110 and 37 becomes 41 (40.7).
                    // Small totals may not change at all: 4 gives 4.4, which rounds back to 4.
                    int after = Convert.ToInt32(addedSpoils * 1.1);
                    ocx.ctx_Rationale.State.Facts.Spoils = after;
                    // playSFX names the sound effect that plays with this banner.
                    Rendering.Floaters.DisplayBanner($"Applied spoils multiplier : {addedSpoils} -> {after}", playSFX: "VRUN_HealthGet");
                }
            };
        }

        /// <summary>
        /// Same as Gain10 with factor 1.2, available from level 1.
        /// </summary>
        public static ValorCard Gain20
        {
            get => new()
            {
                Name = "Gain20",
                Description = "Gain 20% more spoils at the end of the battle",
                MinimumLevel = 1,
                OnVictory = ocx =>
                {
                    int addedSpoils = ocx.ctx_Rationale.State.Facts.Spoils;
                    // 100 becomes 120, and 7 becomes 8 (8.4 rounds down).
                    int after = Convert.ToInt32(addedSpoils * 1.2);
                    ocx.ctx_Rationale.State.Facts.Spoils = after;
                    Rendering.Floaters.DisplayBanner($"Applied spoils multiplier : {addedSpoils} -> {after}", playSFX: "VRUN_HealthGet");
                }
            };
        }
        
        /// <summary>
        /// Same pattern with factor 1.3, from level 2.
        /// </summary>
        public static ValorCard Gain30
        {
            get => new()
            {
                Name = "Gain30",
                Description = "Gain 30% more spoils at the end of the battle",
                MinimumLevel = 2,
                OnVictory = ocx =>
                {
                    int addedSpoils = ocx.ctx_Rationale.State.Facts.Spoils;
                    // 100 becomes 130, and 9 becomes 12 (11.7 rounds up).
                    int after = Convert.ToInt32(addedSpoils * 1.3);
                    ocx.ctx_Rationale.State.Facts.Spoils = after;
                    Rendering.Floaters.DisplayBanner($"Applied spoils multiplier : {addedSpoils} -> {after}", playSFX: "VRUN_HealthGet");
                }
            };
        }

        /// <summary>
        /// Same pattern with factor 1.4, from level 3.
        /// </summary>
        public static ValorCard Gain40
        {
            get => new()
            {
                Name = "Gain40",
                Description = "Gain 40% more spoils at the end of the battle",
                MinimumLevel = 3,
                OnVictory = ocx =>
                {
                    int addedSpoils = ocx.ctx_Rationale.State.Facts.Spoils;
                    // 100 becomes 140, and 6 becomes 8 (8.4 rounds down).
                    int after = Convert.ToInt32(addedSpoils * 1.4);
                    ocx.ctx_Rationale.State.Facts.Spoils = after;
                    Rendering.Floaters.DisplayBanner($"Applied spoils multiplier : {addedSpoils} -> {after}", playSFX: "VRUN_HealthGet");
                }
            };
        }

        /// <summary>
        /// Same pattern with factor 1.5, from level 4.
        /// </summary>
        public static ValorCard Gain50
        {
            get => new()
            {
                Name = "Gain50",
                Description = "Gain 50% more spoils at the end of the battle",
                MinimumLevel = 4,
                OnVictory = ocx =>
                {
                    int addedSpoils = ocx.ctx_Rationale.State.Facts.Spoils;
                    // 100 becomes 150, and 11 becomes 16 (16.5 is a tie, so it goes to the even
                    // value 16).
                    int after = Convert.ToInt32(addedSpoils * 1.5);
                    ocx.ctx_Rationale.State.Facts.Spoils = after;
                    Rendering.Floaters.DisplayBanner($"Applied spoils multiplier : {addedSpoils} -> {after}", playSFX: "VRUN_HealthGet");
                }
            };
        }

        /// <summary>
        /// Same pattern with factor 1.8; it shares MinimumLevel 4 with Gain50.
        /// </summary>
        public static ValorCard Gain80
        {
            get => new()
            {
                Name = "Gain80",
                Description = "Gain 80% more spoils at the end of the battle",
                MinimumLevel = 4,
                OnVictory = ocx =>
                {
                    int addedSpoils = ocx.ctx_Rationale.State.Facts.Spoils;
                    // 100 becomes 180, and 7 becomes 13 (12.6 rounds up).
                    int after = Convert.ToInt32(addedSpoils * 1.8);
                    ocx.ctx_Rationale.State.Facts.Spoils = after;
                    Rendering.Floaters.DisplayBanner($"Applied spoils multiplier : {addedSpoils} -> {after}", playSFX: "VRUN_HealthGet");
                }
            };
        }

        /// <summary>
        /// Fixed, unshaken income of 55 Materials, from level 1.
        /// </summary>
        public static ValorCard SmallGrant
        {
            get => new()
            {
                Name = "SmallGrant",
                Description = "Free income",
                MinimumLevel = 1,
                Materials = 55,
                Once = ocx =>
                {
                    // The banner says spoils, but the amount is delivered through the card's
                    // Materials field.
                    Rendering.Floaters.DisplayBanner("Party received 55 materials in spoils");
                }
            };
        }

        /// <summary>
        /// Doubles SmallGrant to 110 Materials, from level 2.
        /// </summary>
        public static ValorCard ModerateGrant
        {
            get => new()
            {
                Name = "ModerateGrant",
                Description = "Free income",
                MinimumLevel = 2,
                Materials = 110,
                Once = ocx =>
                {
                    // The banner number is hard-coded and must be edited together with Materials
                    // above.
                    Rendering.Floaters.DisplayBanner("Party received 110 materials in spoils");
                }
            };
        }

        /// <summary>
        /// Doubles again to 220 Materials, from level 3.
        /// </summary>
        public static ValorCard LargeGrant
        {
            get => new()
            {
                Name = "LargeGrant",
                Description = "Free income",
                MinimumLevel = 3,
                Materials = 220,
                Once = ocx =>
                {
                    // The banner number is hard-coded and must match Materials above.
                    Rendering.Floaters.DisplayBanner("Party received 220 materials in spoils");
                }
            };
        }

        /// <summary>
        /// Gives one random friendly member's carry a random element, from level 4 and with a large
        /// shaken reward.
        /// </summary>
        public static ValorCard PrismShuffle
        {
            get => new()
            {
                Name = "PrismShuffle",
                Description = "Randomize a party member's weapon element",
                MinimumLevel = 4,
                Materials = 120.Shake(),
                HighStakes = true,
                Background = "BG_JsPort_FIELD_WavingStaircase",
                Element = Element.Prism,
                Once = ocx =>
                {
                    // Assumes at least one friendly member exists.
                    WorldEntity selected = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null).PickOne();
                    ItemEntity carry = selected.GetCarry();
                    // The same draw as PrismField: a value from 0 to 6 cast to Element.
                    Element rand = (Element)Globals.IntemporalRandom.Next(7);
                    // Silly is folded into Reasonable, so the carry never becomes Silly and
                    // Reasonable comes up with two chances in seven.
                    if (rand == Element.Silly) rand = Element.Reasonable;
                    // Set on the carry whatever its type, including the Nothing placeholder.
                    carry.Element = rand;
                    // The interpolated rand uses the enum's name, so the banner names the new
                    // element.
                    Rendering.Floaters.DisplayBanner($"{selected.GetName()}'s {carry.Name} has become {rand}");
                }
            };
        }

        /// <summary>
        /// A 25% chance to add 1 to a random friendly member's carry Value; otherwise the "Didn't
        /// happen" banner is shown.
        /// </summary>
        public static ValorCard FeelingLucky
        {
            get => new()
            {
                Name = "FeelingLucky",
                Description = "25% a party member's weapon gets ATK increased",
                Element = Element.Careless,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_UndecisivePoints",
                Once = ocx =>
                {
                    // Picked before the roll, so the member is chosen even when the roll fails.
                    WorldEntity selected = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null).PickOne();
                    ItemEntity carry = selected.GetCarry();
                    // 0 to 99; the values 0 to 24 succeed, which is 25 of the 100 outcomes.
                    int which = Globals.IntemporalRandom.Next(100);
                    if (which < 25)
                    {
                        // Value is increased, so a carry at 30 goes to 31.
                        carry.Value++;
                        Rendering.Floaters.DisplayBanner($"{selected.GetName()}'s {carry.Name} has become stronger");
                    }
                    else
                    {
                        Rendering.Floaters.DisplayBanner("Didn't happen");
                    }
                }
            };
        }

        /// <summary>
        /// A 20% chance that one random friendly member's carry goes back into the inventory and is
        /// replaced by Nothing.
        /// </summary>
        public static ValorCard Clumsy
        {
            get => new()
            {
                Name = "Clumsy",
                Description = "20% chance a party member unequips their weapon",
                Materials = 10.Shake(),
                Element = Element.Silly,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_StarJunction",
                Once = ocx =>
                {
                    // The control entity receives the unequipped item.
                    WorldEntity control = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                    // The member is chosen before the roll, so the choice is made even when
                    // nothing happens.
                    WorldEntity selected = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null).PickOne();
                    ItemEntity carry = selected.GetCarry();
                    // Succeeds on 0 to 19, which is 20 of the 100 outcomes; on failure there is no
                    // banner.
                    int which = Globals.IntemporalRandom.Next(100);
                    if (which < 20)
                    {
                        // Putting the carry into the inventory before clearing the slot keeps the
                        // item from being lost. The Nothing placeholder is not stored because it
                        // holds no item.
                        if (carry.Name != nameof(ItemTemplates.Nothing)) control.GetItems().Add(carry);
                        // The slot is set to the Nothing template, not to null, so later GetCarry
                        // calls still return an object.
                        selected.SetCarry(ItemTemplates.Nothing);
                        Rendering.Floaters.DisplayBanner($"{selected.GetName()} has unequipped their {carry.Name}");
                    }
                }
            };
        }

        /// <summary>
        /// Same as Clumsy with a 50% threshold and a larger shaken reward.
        /// </summary>
        public static ValorCard Slippery
        {
            get => new()
            {
                Name = "Slippery",
                Description = "50% chance a party member unequips their weapon",
                Materials = 50.Shake(),
                Element = Element.Silly,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_StarJunction",
                Once = ocx =>
                {
                    WorldEntity control = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                    WorldEntity selected = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null).PickOne();
                    ItemEntity carry = selected.GetCarry();
                    int which = Globals.IntemporalRandom.Next(100);
                    // Values 0 to 49 succeed, which is half of the outcomes.
                    if (which < 50)
                    {
                        // Same return-to-inventory step as Clumsy, skipping the Nothing
                        // placeholder.
                        if (carry.Name != nameof(ItemTemplates.Nothing)) control.GetItems().Add(carry);
                        selected.SetCarry(ItemTemplates.Nothing);
                        Rendering.Floaters.DisplayBanner($"{selected.GetName()} has unequipped their {carry.Name}");
                    }
                }
            };
        }

        /// <summary>
        /// Same pattern with a 70% threshold, from level 1.
        /// </summary>
        public static ValorCard VerySlippery
        {
            get => new()
            {
                Name = "VerySlippery",
                Description = "70% chance a party member unequips their weapon",
                Materials = 70.Shake(),
                MinimumLevel = 1,
                Element = Element.Silly,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_StarJunction",
                Once = ocx =>
                {
                    WorldEntity control = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                    WorldEntity selected = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null).PickOne();
                    ItemEntity carry = selected.GetCarry();
                    int which = Globals.IntemporalRandom.Next(100);
                    // Values 0 to 69 succeed, which is 70 of the 100 outcomes.
                    if (which < 70)
                    {
                        // The unequipped weapon goes to the control entity's inventory.
                        if (carry.Name != nameof(ItemTemplates.Nothing)) control.GetItems().Add(carry);
                        selected.SetCarry(ItemTemplates.Nothing);
                        Rendering.Floaters.DisplayBanner($"{selected.GetName()} has unequipped their {carry.Name}");
                    }
                }
            };
        }

        /// <summary>
        /// Same pattern with a 90% threshold, from level 2.
        /// </summary>
        public static ValorCard TooSlippery
        {
            get => new()
            {
                Name = "TooSlippery",
                Description = "90% chance a party member unequips their weapon",
                Materials = 100.Shake(),
                MinimumLevel = 2,
                Element = Element.Silly,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_StarJunction",
                Once = ocx =>
                {
                    WorldEntity control = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                    WorldEntity selected = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null).PickOne();
                    ItemEntity carry = selected.GetCarry();
                    int which = Globals.IntemporalRandom.Next(100);
                    // Values 0 to 89 succeed; only 10 of the 100 outcomes keep the weapon
                    // equipped.
                    if (which < 90)
                    {
                        // Same inventory return as the other unequip cards.
                        if (carry.Name != nameof(ItemTemplates.Nothing)) control.GetItems().Add(carry);
                        selected.SetCarry(ItemTemplates.Nothing);
                        Rendering.Floaters.DisplayBanner($"{selected.GetName()} has unequipped their {carry.Name}");
                    }
                }
            };
        }

        /// <summary>
        /// Every friendly member unequips, with no roll; from level 3.
        /// </summary>
        public static ValorCard DropIt
        {
            get => new()
            {
                Name = "DropIt",
                Description = "Every party member unequips their weapon",
                Materials = 120.Shake(),
                Element = Element.Silly,
                MinimumLevel = 3,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_StarJunction",
                Once = ocx =>
                {
                    // Filtering nulls in the foreach replaces the per-slot null checks used by the
                    // other cards.
                    foreach(WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null))
                    {
                        WorldEntity control = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                        WorldEntity selected = party;
                        ItemEntity carry = selected.GetCarry();
                        int which = Globals.IntemporalRandom.Next(100);
                        // Each real carry goes to the control inventory in party order, so with
                        // two armed members the inventory gains two items.
                        if (carry.Name != nameof(ItemTemplates.Nothing)) control.GetItems().Add(carry);
                        // The slot is left holding the Nothing template.
                        selected.SetCarry(ItemTemplates.Nothing);
                    }
                    Rendering.Floaters.DisplayBanner($"Everyone has unequipped their weapon");
                }
            };
        }

        /// <summary>
        /// Moves the terrain to Careless only when the current terrain is one of the three elements
        /// listed below; otherwise nothing happens.
        /// </summary>
        public static ValorCard Careless
        {
            get => new()
            {
                Name = "Careless",
                Description = "Changes the Terrain to Careless if it is weak to it",
                HighStakes = true,
                Element = Element.Careless,
                Background = Rendering.BackgroundsLogic.GetElementBackground(Element.Careless),
                Materials = 50.Shake(),
                Once = ocx =>
                {
                    // Reads the element of whatever the control entity stands on (WorldHold)
                    // instead of a separate terrain record.
                    Element terrainElement = ocx.ctx_Rationale.GameCtx.GetControlEntity().WorldHold.GetElement();
                    // These three elements are the ones this card treats as weak to Careless; any
                    // other terrain, including Careless itself, is left as it is.
                    if(terrainElement == Element.Silly 
                        || terrainElement == Element.Wishful 
                        || terrainElement == Element.Unlucky)
                    {
                        Game.ElementLogic.SetControlTerrainElement(ocx.ctx_Rationale, Element.Careless);
                    }
                }
            };
        }

        /// <summary>
        /// Same pattern as Careless, moving the terrain to Wishful.
        /// </summary>
        public static ValorCard Wishful
        {
            get => new()
            {
                Name = "Wishful",
                Description = "Changes the Terrain to Wishful if it is weak to it",
                HighStakes = true,
                Element = Element.Wishful,
                Background = Rendering.BackgroundsLogic.GetElementBackground(Element.Wishful),
                Materials = 70.Shake(),
                Once = ocx =>
                {
                    // The terrain element is read from the control entity's WorldHold.
                    Element terrainElement = ocx.ctx_Rationale.GameCtx.GetControlEntity().WorldHold.GetElement();
                    // For this card the qualifying set is Silly, Careless and Unlucky.
                    if (terrainElement == Element.Silly
                        || terrainElement == Element.Careless
                        || terrainElement ==  Element.Unlucky)
                    {
                        Game.ElementLogic.SetControlTerrainElement(ocx.ctx_Rationale, Element.Wishful);
                    }
                }
            };
        }

        /// <summary>
        /// Same pattern, moving the terrain to Talkative, with a two-element qualifying set.
        /// </summary>
        public static ValorCard Talkative
        {
            get => new()
            {
                Name = "Talkative",
                Description = "Changes the Terrain to Talkative if it is weak to it",
                HighStakes = true,
                Element = Element.Talkative,
                Background = Rendering.BackgroundsLogic.GetElementBackground(Element.Talkative),
                Materials = 60.Shake(),
                Once = ocx =>
                {
                    Element terrainElement = ocx.ctx_Rationale.GameCtx.GetControlEntity().WorldHold.GetElement();
                    // Only Silly or Wishful terrain is changed.
                    if (terrainElement == Element.Silly
                        || terrainElement == Element.Wishful)
                    {
                        Game.ElementLogic.SetControlTerrainElement(ocx.ctx_Rationale, Element.Talkative);
                    }
                }
            };
        }

        /// <summary>
        /// Sets the terrain to Reasonable with no condition; MinimumLevel 3 and a large shaken
        /// reward offset that.
        /// </summary>
        public static ValorCard Reasonable
        {
            get => new()
            {
                Name = "Reasonable",
                Description = "Changes the Terrain to Reasonable",
                HighStakes = true,
                Element = Element.Reasonable,
                Background = Rendering.BackgroundsLogic.GetElementBackground(Element.Reasonable),
                Materials = 100.Shake(),
                MinimumLevel = 3,
                Once = ocx =>
                {
                    Game.ElementLogic.SetControlTerrainElement(ocx.ctx_Rationale, Element.Reasonable);
                }
            };
        }

        /// <summary>
        /// Briefly quiets the battle: it clears the background, lowers enemy intensity, pauses the
        /// music and empties enemy action bars.
        /// </summary>
        public static ValorCard Pause
        {
            get => new()
            {
                Name = "Pause",
                Description = "Calm the noise for an instant",
                Element = Element.Silly,
                Once = ocx =>
                {
                    // BG_Empty replaces whatever background the battle had been showing.
                    SB.SetBackground("BG_Empty");
                    // EnemyIntensity is set to 1, not 0.
                    ocx.ctx_Rationale.GameCtx.EnemyIntensity = 1;
                    Rendering.Sound.MusicLogic.StopMusic();
                    // Only music that was enabled is turned off and back on; if it was already
                    // disabled it stays disabled.
                    if(Rendering.Sound.MusicLogic.MusicEnabled)
                    {
                        Rendering.Sound.MusicLogic.MusicEnabled = false;
                        // Task.Run puts the wait on a thread-pool thread so the game loop is not
                        // blocked for the two seconds.
                        Task.Run(() =>
                        {
                            // After 2000 ms, MusicEnabled is turned back on from that thread. Any
                            // other code that changes MusicEnabled in the meantime is overwritten.
                            Thread.Sleep(2000);
                            Rendering.Sound.MusicLogic.MusicEnabled = true;
                        });
                    }
                    // Covers slots 0 to 2, matching the three-slot layout used by ReadyUp.
                    for (int i = 0 ; i < 3 ; i++)
                    {
                        // A waiting value of 0 empties the bar, so each enemy has to charge again
                        // before acting.
                        if (ocx.ctx_Rationale.GameCtx.EnemyParty[i] != null) ocx.ctx_Rationale.GameCtx.EnemyWaiting[i] = 0;
                    }
                }
            };
        }

        /// <summary>
        /// Raises the static ValorSystem.CurrentValorLevel by one. The change is global, not tied
        /// to this battle.
        /// </summary>
        public static ValorCard LevelUp
        {
            get => new()
            {
                Name = "LevelUp",
                Description = "Increase your Valor by an additional Level",
                Element = Element.Prism,
                Materials = 70.Shake(),
                Once = ocx =>
                {
                    ValorSystem.CurrentValorLevel++;
                    Rendering.Floaters.DisplayBanner("Valor++");
                }
            };
        }

        /// <summary>
        /// Lowers the level by one with no lower bound in this code, so applying it at level 0
        /// yields -1.
        /// </summary>
        public static ValorCard LevelDown
        {
            get => new()
            {
                Name = "LevelDown",
                Description = "Go back to the previous Valor Level",
                Element = Element.Prism,
                Once = ocx =>
                {
                    ValorSystem.CurrentValorLevel--;
                    Rendering.Floaters.DisplayBanner("Valor--");
                }
            };
        }

        /// <summary>
        /// Doubles the level: 3 becomes 6, while level 0 stays 0. MinimumLevel 2 keeps it out of
        /// the lowest draws.
        /// </summary>
        public static ValorCard LevelDoubled
        {
            get => new()
            {
                Name = "LevelDoubled",
                Description = "Double your Valor Level",
                Element = Element.Prism,
                Materials = 150.Shake(),
                MinimumLevel = 2,
                Once = ocx =>
                {
                    // The old value is kept only for the banner text.
                    int prevValue = ValorSystem.CurrentValorLevel;
                    ValorSystem.CurrentValorLevel *= 2;
                    Rendering.Floaters.DisplayBanner($"Valor level has been doubled ( {prevValue} -> {ValorSystem.CurrentValorLevel})");
                }
            };
        }

        /// <summary>
        /// Sets the level back to 0 without touching other Valor state.
        /// </summary>
        public static ValorCard ResetValor
        {
            get => new()
            {
                Name = "ResetValor",
                Description = "Reset your Valor Level",
                Element = Element.Prism,
                Materials = 50.Shake(),
                MinimumLevel = 2,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_SpazzingLazerLine",
                Once = ocx =>
                {
                    ValorSystem.CurrentValorLevel = 0;
                    Rendering.Floaters.DisplayBanner("Valor level has been reset");
                }
            };
        }

        /// <summary>
        /// A full Valor reset: the ValorSystem reset followed by deleting every fact in the VALOR
        /// namespace.
        /// </summary>
        public static ValorCard NukeValor
        {
            get => new()
            {
                Name = "NukeValor",
                Description = "Reset your Valor Level, Cards and Stipulations",
                Element = Element.Prism,
                Materials = 100.Shake(),
                MinimumLevel = 3,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_SpazzingLazerLine",
                Once = ocx =>
                {
                    // The two true arguments are passed as-is to ValorSystem.ResetValor.
                    ValorSystem.ResetValor(true,true);
                    // Deleting the namespace also clears flags set by other cards under the VALOR
                    // prefix, such as the steal, escape and skip flags.
                    FactsManager.DeleteNamespace(FactsManager.VALOR, ocx.ctx_Rationale);
                    Rendering.Floaters.DisplayBanner("Valor system has been completely reset");
                }
            };
        }

        /// <summary>
        /// Combines ReadyUp with the enemy half of Pause: friendly bars filled, enemy bars emptied.
        /// </summary>
        public static ValorCard OurTurn
        {
            get => new()
            {
                Name = "OurTurn",
                Description = "Empty enemy action bars, fill party action bars",
                MinimumLevel = 1,
                HighStakes = true,
                Element = Element.Careless,
                Background = "BG_JsPort_FIELD_PhasingDotLines",
                Once = ocx =>
                {
                    // Friendly bars are filled first; the two loops touch separate arrays, so
                    // their order does not matter.
                    for (int i = 0; i < 3; i++)
                    {
                        if (ocx.ctx_Rationale.GameCtx.FriendlyParty[i] != null) ocx.ctx_Rationale.GameCtx.FriendlyWaiting[i] = BattleWorkFlow.FriendlyTurnWait;
                    }
                    // Emptying enemy bars makes them wait a full charge.
                    for (int i = 0; i < 3; i++)
                    {
                        if (ocx.ctx_Rationale.GameCtx.EnemyParty[i] != null) ocx.ctx_Rationale.GameCtx.EnemyWaiting[i] = 0;
                    }
                    Rendering.Floaters.DisplayBanner("Action bars have been altered");
                }
            };
        }

        /// <summary>
        /// Doubles Spoils only when no enemy slot is occupied at the moment of application.
        /// </summary>
        public static ValorCard BigFinale
        {
            get => new()
            {
                Name = "BigFinale",
                Description = "Double your spoils if there are no enemies left",
                Element = Element.Wishful,
                Once = ocx =>
                {
                    // Any with a null test checks for a live slot; an all-null party passes, so 25
                    // Spoils become 50.
                    if(!ocx.ctx_Rationale.GameCtx.EnemyParty.Any(it=>it != null))
                    {
                        ocx.ctx_Rationale.State.Facts.Spoils *= 2;
                        Rendering.Floaters.DisplayBanner("Spoils doubled");
                    }
                }
            };
        }

        /// <summary>
        /// Sets the steal-guarantee flag and removes the opposite Honesty flag, so the two are
        /// never both set by these cards.
        /// </summary>
        public static ValorCard StealGuarantee
        {
            get => new()
            {
                Name = "StealGuarantee",
                Element = Element.Wishful,
                Description = "Next Steal action is guaranteed to succeed",
                Once = ocx =>
                {
                    // The removal comes first, so that Honesty does not override the guarantee
                    // when both would otherwise be set.
                    FactsManager.Remove($"{FactsManager.VALOR}_Honesty");
                    FactsManager.Set($"{FactsManager.VALOR}_StealGuarantee");
                }
            };
        }

        /// <summary>
        /// Mirror of StealGuarantee: sets Honesty and removes the guarantee.
        /// </summary>
        public static ValorCard Honesty
        {
            get => new()
            {
                Name = "Honesty",
                Element = Element.Unlucky,
                Description = "No more stealing",
                Materials = 100.Shake(),
                Once = ocx =>
                {
                    // Removing the guarantee keeps the pair mutually exclusive.
                    FactsManager.Remove($"{FactsManager.VALOR}_StealGuarantee");
                    FactsManager.Set($"{FactsManager.VALOR}_Honesty");
                }
            };
        }

        /// <summary>
        /// Sets the escape-guarantee flag after clearing NoEscape, the same pairing as the steal
        /// cards.
        /// </summary>
        public static ValorCard EscapeGuarantee
        {
            get => new()
            {
                Name = "EscapeGuarantee",
                Element = Element.Wishful,
                Description = "Next Escape action is guaranteed to succeed",
                Once = ocx =>
                {
                    // Clearing the opposite flag first keeps only this one active.
                    FactsManager.Remove($"{FactsManager.VALOR}_NoEscape");
                    FactsManager.Set($"{FactsManager.VALOR}_EscapeGuarantee");
                }
            };
        }

        /// <summary>
        /// Mirror of EscapeGuarantee: forbids escape and drops any guarantee.
        /// </summary>
        public static ValorCard NoEscape
        {
            get => new()
            {
                Name = "NoEscape",
                Element = Element.Unlucky,
                Description = "Fight until the end",
                Materials = 100.Shake(),
                Once = ocx =>
                {
                    // The guarantee is removed so that NoEscape is the only escape flag left.
                    FactsManager.Remove($"{FactsManager.VALOR}_EscapeGuarantee");
                    FactsManager.Set($"{FactsManager.VALOR}_NoEscape");
                }
            };
        }

        /// <summary>
        /// Redistributes carries within each side separately, so weapons never move between
        /// friendlies and enemies.
        /// </summary>
        public static ValorCard Shuffle
        {
            get => new()
            {
                Name = "Shuffle",
                Description = "Shuffles all weapons in play randomly",
                Element = Element.Silly,
                Once = ocx =>
                {
                    // Collects the carries of occupied friendly slots in slot order.
                    List<ItemEntity> carries = new();
                    foreach (WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if (party != null) carries.Add(party.GetCarry());
                    }
                    // A ToList copy is passed because shuffle can rearrange its input in place.
                    carries = shuffle(carries.ToList());
                    // The occupied slots are walked in the same order, and each takes the front of
                    // the shuffled list. The number of occupied slots equals the list length, so
                    // the list runs out exactly.
                    foreach(WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if(party != null)
                        {
                            // Taking from index 0 and removing it consumes the list front to back.
                            var item = carries[0];
                            carries.RemoveAt(0);
                            party.SetCarry(item);
                        }
                    }
                    // A fresh list for the enemy side, so no friendly item can reach an enemy.
                    carries = new();
                    foreach (WorldEntity enemy in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if (enemy != null) carries.Add(enemy.GetCarry());
                    }
                    // Same shuffle rule: with two enemies their carries are always swapped.
                    carries = shuffle(carries.ToList());
                    // Reassigns the shuffled carries in enemy slot order.
                    foreach (WorldEntity enemy in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if (enemy != null)
                        {
                            var item = carries[0];
                            carries.RemoveAt(0);
                            enemy.SetCarry(item);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Replaces each friendly carry with a BranchStick that keeps the old Power, element and
        /// maximum durability, and returns the old carry to the inventory.
        /// </summary>
        public static ValorCard Nuclear
        {
            get => new()
            {
                Name = "Nuclear",
                Description = "The whole party equips strong BranchSticks",
                Element = Element.Reasonable,
                Once = ocx =>
                {
                    WorldEntity control = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                    foreach(WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if (party != null)
                        {
                            // 45 is the durability used when the old carry is not a weapon, for
                            // example when the member held Nothing.
                            long durValue = 45L;
                            ItemEntity carry = party.GetCarry();
                            // For a weapon, the new stick gets the old weapon's maximum durability
                            // rather than its current value.
                            if (carry is ItemWeapon weapon) durValue = Game.LimiterLogic.GetWeaponMaxdur(weapon);
                            // Each loop iteration reads the BranchStick template again, so every
                            // member gets its own object, assuming the template getter builds a
                            // new item.
                            ItemWeapon newCarry = ItemTemplates.BranchStick;
                            // The stick loses its MISSION_Smash mission.
                            newCarry.Missions.Remove("MISSION_Smash");
                            // Power and element are copied from the old carry, so a carry at Power
                            // 4 with some element gives a stick with the same Power and element.
                            newCarry.Power = carry.Power;
                            newCarry.Element = carry.Element;
                            newCarry.Value = durValue;
                            // The old carry is stored before it is replaced; the Nothing
                            // placeholder is not stored.
                            if(carry.Name != nameof(ItemTemplates.Nothing)) control.GetItems().Add(carry);
                            party.SetCarry(newCarry);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Sets every friendly member to the average of the party's current HP.
        /// </summary>
        public static ValorCard Equalize
        {
            get => new()
            {
                Name = "Equalize",
                Description = "Party health is normalized",
                Once = ocx =>
                {
                    // Counts occupied slots; the sums are longs.
                    long totalMembers = 0;
                    long totalHealth = 0;
                    foreach(WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if(party != null)
                        {
                            totalMembers++;
                            totalHealth += party.GetValue();
                        }
                    }
                    // Integer division drops the remainder: HPs of 30, 25 and 20 give 25 each,
                    // while 10 and 11 give 10 each, losing one point in total.
                    long evenHealth = (totalHealth / totalMembers);
                    foreach(WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        // Each occupied slot gets the same value, including members who were at 0.
                        if (party != null) party.SetValue(evenHealth);
                    }
                }
            };
        }

        /// <summary>
        /// Sets every entity on both sides to 1 HP.
        /// </summary>
        public static ValorCard OnEdge
        {
            get => new()
            {
                Name = "OnEdge",
                Description = "Everyone's health is set to 1",
                Materials = 100.Shake(),
                Element = Element.Unlucky,
                Once = ocx =>
                {
                    foreach (WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        // SetValue(1) is an exact assignment, so members below 1 are raised to 1
                        // as well.
                        if (party != null) party.SetValue(1);
                    }
                    foreach (WorldEntity enemy in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        // Enemies are set too, so the next hit on either side is likely to defeat
                        // its target.
                        if (enemy != null) enemy.SetValue(1);
                    }
                }
            };
        }

        /// <summary>
        /// Brings friendly members at 0 HP or below back to half of their maximum health.
        /// </summary>
        public static ValorCard Revive
        {
            get => new()
            {
                Name = "Revive",
                Description = "Brick back down party members to life",
                Element = Element.Wishful,
                Once = ocx =>
                {
                    foreach(WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty) 
                    {
                        if (party != null)
                        {
                            long hp = party.GetValue();
                            // Only members at or below 0 are revived; living members are left
                            // alone.
                            if(hp <= 0)
                            {
                                long maxhp = Game.LimiterLogic.GetCharacterMaxHealth(party.CharacterIdentity);
                                // Integer halving: a maximum of 50 gives 25, and 51 also gives 25.
                                party.SetValue(maxhp / 2);
                                // Removing WISH_Reboot cancels the pending defeat handling that
                                // Awful and Smite place on fallen members.
                                party.GetWishes().Remove("WISH_Reboot");
                            }
                        }
                    }
                }
            };
        }


        /// <summary>
        /// Adds 1 Valor on every round tick through ValorSystem.AppendValor.
        /// </summary>
        public static ValorCard AccelValor
        {
            get => new()
            {
                Name = "AccelValor",
                Description = "Valor is acquired faster",
                Element = Element.Prism,
                EachRound = ocx =>
                {
                    ValorSystem.AppendValor(1);
                }
            };
        }

        /// <summary>
        /// Sets a VALOR fact keyed by this card, which the Valor system reads to stop further Valor
        /// Ups.
        /// </summary>
        public static ValorCard TerminateValor
        {
            get => new()
            {
                Name = "TerminateValor",
                Description = "No more Valor Ups",
                Element = Element.Unlucky,
                Materials = 100.Shake(),
                Once = ocx =>
                {
                    // The key embeds the string form of a new TerminateValor card built by this
                    // same property.
                    FactsManager.Set($"{FactsManager.VALOR}_{TerminateValor}");
                }
            };
        }

        /// <summary>
        /// Sets a VALOR fact keyed by this card, letting Valor Up prompts be skipped.
        /// </summary>
        public static ValorCard Skippable
        {
            get => new()
            {
                Name = "Skippable",
                Description = "Valor Up can be skipped",
                Element = Element.Prism,
                Once = ocx =>
                {
                    // Same keying scheme as TerminateValor and BonusGuarantee.
                    FactsManager.Set($"{FactsManager.VALOR}_{Skippable}");
                }
            };
        }

        /// <summary>
        /// Each round, both sides lose a share of their maximum health, with a floor of 2 per
        /// entity.
        /// </summary>
        public static ValorCard Drain
        {
            get => new()
            {
                Name = "Drain",
                Description = "Everyone's health is continously drained",
                Materials = 200.Shake(),
                Element = Element.Silly,
                EachRound = ocx =>
                {
                    foreach (WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if (party != null)
                        {
                            // On the friendly side there is no CharacterIdentity check, unlike the
                            // enemy loop below.
                            long maxhp = Game.LimiterLogic.GetCharacterMaxHealth(party.CharacterIdentity);
                            // One twenty-fifth of max HP, rounded down: a maximum of 100 drains 4
                            // per round.
                            int drain = Convert.ToInt32(maxhp / 25);
                            // The floor of 2 applies when max HP is below 50; a maximum of 30
                            // gives 1, which is raised to 2.
                            if (drain < 2) drain = 2;
                            long initial = party.GetValue();
                            // No clamp at 0 is applied here, so HP can go negative.
                            party.SetValue(initial - drain);
                        }
                    }

                    foreach (WorldEntity enemy in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        // Enemies without a CharacterIdentity, such as one turned into a Wall, are
                        // skipped because the max-health lookup needs one.
                        if (enemy != null && enemy.CharacterIdentity != null)
                        {
                            long maxhp = Game.LimiterLogic.GetCharacterMaxHealth(enemy.CharacterIdentity);
                            int drain = Convert.ToInt32(maxhp / 25);
                            // Same floor of 2 as the friendly side.
                            if (drain < 2) drain = 2;
                            long initial = enemy.GetValue();
                            enemy.SetValue(initial - drain);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Each round, every carried weapon on both sides loses a share of its maximum durability.
        /// </summary>
        public static ValorCard Decay
        {
            get => new()
            {
                Name = "Decay",
                Description = "Everyone's weapons continuously lose DUR",
                Materials = 150.Shake(),
                Element = Element.Silly,
                EachRound = ocx =>
                {
                    foreach (WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if (party != null)
                        {
                            ItemEntity eoc = party.GetCarry();
                            // Skips empty carries, the Nothing placeholder (compared by Name) and
                            // non-weapons; the pattern variable provides the typed weapon.
                            if (eoc != null && eoc.Name != ItemTemplates.Nothing.Name 
                                && eoc is ItemWeapon weapon)
                            {
                                long maxdur = Game.LimiterLogic.GetWeaponMaxdur(weapon);
                                // One twentieth of max durability, rounded down: a maximum of 100
                                // loses 5 per round.
                                int drain = Convert.ToInt32(maxdur / 20);
                                // Any result below 2 becomes 1: a maximum of 30 (giving 1) and a
                                // maximum of 10 (giving 0) both lose 1 per round.
                                if (drain < 2) drain = 1;
                                // Nothing stops the durability from going below 0 here.
                                eoc.Value -= drain;
                            }
                        }
                    }

                    // Same decay for enemy carries.
                    foreach (WorldEntity enemy in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if (enemy != null)
                        {
                            ItemEntity eoc = enemy.GetCarry();
                            if (eoc != null && eoc.Name != ItemTemplates.Nothing.Name 
                                && eoc is ItemWeapon weapon)
                            {
                                long maxdur = Game.LimiterLogic.GetWeaponMaxdur(weapon);
                                int drain = Convert.ToInt32(maxdur / 20);
                                // Same minimum of 1 as the friendly side.
                                if (drain < 2) drain = 1;
                                eoc.Value -= drain;
                            }
                        }
                    }
                }
            };
        }
        
        /// <summary>
        /// Unconditionally sets the terrain to Silly, from level 3 with the largest shaken reward
        /// here.
        /// </summary>
        public static ValorCard LockMeIn
        {
            get => new()
            {
                Name = "LockMeIn",
                Description = "Make the terrain Silly",
                HighStakes = true,
                Element = Element.Silly,
                Background = Rendering.BackgroundsLogic.GetElementBackground(Element.Silly),
                Materials = 420.Shake(),
                MinimumLevel = 3,
                Once = ocx =>
                {
                    Game.ElementLogic.SetControlTerrainElement(ocx.ctx_Rationale, Element.Silly);
                }
            };
        }

        /// <summary>
        /// Adds 20 HP to every friendly member with no cap, so the gain can exceed max health.
        /// </summary>
        public static ValorCard Clutch
        {
            get => new()
            {
                Name = "Clutch",
                Description = "Everyone in the party gains 20 health",
                Element = Element.Careless,
                MinimumLevel = 1,
                Once = ocx =>
                {
                    foreach (WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if (party != null)
                        {
                            // Fallen members at 0 also gain 20, but their WISH_Reboot entries are
                            // left in place.
                            long hp = party.GetValue();
                            hp += 20;
                            party.SetValue(hp);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Takes 20 HP from every friendly member, clamps at 0 and handles members defeated by the
        /// loss.
        /// </summary>
        public static ValorCard Awful
        {
            get => new()
            {
                Name = "Awful",
                Description = "Everyone in the party loses 20 health",
                Element = Element.Unlucky,
                MinimumLevel = 2,
                Once = ocx =>
                {
                    foreach (WorldEntity party in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if (party != null)
                        {
                            long hp = party.GetValue();
                            hp -= 20;
                            // The clamp keeps HP from going negative: 12 HP becomes 0, not -8.
                            if (hp < 0) hp = 0;
                            party.SetValue(hp);
                            // Defeat handling runs only when this loss brought the member to
                            // exactly 0.
                            if (hp == 0)
                            {
                                List<string> wishes = party.GetWishes();
                                // A member already waiting to reboot is not flagged or announced a
                                // second time.
                                bool hasReboot = wishes != null && wishes.Contains("WISH_Reboot");
                                // Re-reading GetValue confirms the stored value matches the
                                // clamped hp.
                                if (party.GetValue() <= 0 && !hasReboot)
                                {
                                    MetaLogger.Log(MetaLogger.MetaLogLevel.DEBUG, "Entity " + party.GetName() + " is offline", "Text");
                                    // WISH_Reboot is inserted at the front so it comes before the
                                    // member's other wishes.
                                    wishes!.Insert(0, "WISH_Reboot");
                                    MetaLogger.Log(MetaLogger.MetaLogLevel.DEBUG, " ... Wishes to reboot", "Text");
                                    // Shows the same defeat presentation that normal battle
                                    // defeats use.
                                    BattleWorkFlow.DisplayFriendlyDefeated(party);
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Clears the TimeFlow chain, from level 2.
        /// </summary>
        public static ValorCard Optimism
        {
            get => new()
            {
                Name = "Optimism",
                Description = "Discard the Time Flow",
                Element = Element.Unlucky,
                MinimumLevel = 2,
                Once = ocx =>
                {
                    TimeFlow.ClearTimeChain();
                }
            };
        }

        /// <summary>
        /// Adds a permanent Blinded passive to every enemy character.
        /// </summary>
        public static ValorCard Sandstorm
        {
            get => new()
            {
                Name = "Sandstorm",
                Description = "Blind all the enemies",
                Element = Element.Careless,
                HighStakes = true,
                Background = "BG_JsPort_SCROLL_WhiteWindowSmoke",
                MinimumLevel = 1,
                Once = ocx =>
                {
                    foreach (WorldEntity enemy in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        // Only entities with a CharacterIdentity are affected; terrain-like
                        // enemies are skipped.
                        if(enemy != null && enemy.CharacterIdentity != null)
                        {
                            List<ItemEntity> items = enemy.GetItems()!;
                            // The passive is added as an item; -1 is passed as MakePassive's
                            // second argument.
                            items.Add(ActionFactories.ActionFactory.MakePassive("PASSIVE_BEFOREATTACK_Blinded",-1));
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Runs the MISSION_Rescue trigger action as an emergency teleport.
        /// </summary>
        public static ValorCard EscapePod
        {
            get => new()
            {
                Name = "EscapePod",
                Description = "Emergency teleport",
                Element = Element.Reasonable,
                MinimumLevel = 1,
                Once = ocx =>
                {
                    // The new context reuses the card context's rationale, Input and Output, with
                    // null as the fourth argument.
                    OperationContext rescueContext = new(ocx.ctx_Rationale, ocx.Input, ocx.Output, null);
                    Action<OperationContext> rescue = ActionFactories.ActionFactory.FetchTriggerEntityAction("MISSION_Rescue")!;
                    // If no action is registered under that name, the card does nothing.
                    if (rescue == null) return;
                    rescue.Invoke(rescueContext);
                }
            };
        }

        /// <summary>
        /// Puts Rock items at random positions in each enemy character's inventory and in the
        /// control entity's inventory.
        /// </summary>
        public static ValorCard Gravel
        {
            get => new()
            {
                Name = "Gravel",
                Description = "Put rocks in everyone's pockets",
                Element = Element.Silly,
                Once = ocx =>
                {
                    foreach (WorldEntity enemy in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if (enemy != null && enemy.CharacterIdentity != null)
                        {
                            // Next(1, 3) gives 1 or 2 rocks per enemy, since the upper bound is
                            // excluded.
                            int amountOfRocks = Globals.IntemporalRandom.Next(1, 3);
                            List<ItemEntity> items = enemy.GetItems()!;
                            for (int n = 0; n < amountOfRocks; n++)
                            {
                                // Next(Count - 1) gives an index from 0 to Count - 2, so for a
                                // list of five items the rock goes at index 0 to 3 and never after
                                // the last item. For a one-item list Next(0) gives 0.
                                int inPlace = Globals.IntemporalRandom.Next(items.Count - 1);
                                if (inPlace < 0) inPlace = 0;
                                // Each inserted rock lengthens the list, so the second rock's
                                // range is one larger.
                                items.Insert(inPlace, ItemTemplates.Rock);
                            }
                        }
                    }
                    // The player gets 2 to 5 rocks.
                    int amountOfPlayerRocks = Globals.IntemporalRandom.Next(2, 6);
                    WorldEntity Control = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                    List<ItemEntity> playerItems = Control.GetItems()!;
                    for (int n = 0; n < amountOfPlayerRocks; n++)
                    {
                        // Same index rule as for enemies, applied to the shared inventory.
                        int inPlace = Globals.IntemporalRandom.Next(playerItems.Count - 1);
                        if (inPlace < 0) inPlace = 0;
                        playerItems.Insert(inPlace, ItemTemplates.Rock);
                    }
                }
            };
        }
        
        /// <summary>
        /// Like PrismShard, but the random-element item is a Rock weapon and the card starts at
        /// level 2.
        /// </summary>
        public static ValorCard PrismRock
        {
            get => new()
            {
                Name = "PrismRock",
                Description = "Get a rock with a random Element",
                MinimumLevel = 2,
                Materials = 20.Shake(),
                Element = Element.Prism,
                Once = ocx =>
                {
                    WorldEntity controlWorld = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                    // A value from 0 to 6, with no Silly remap.
                    Element which = (Element)Globals.IntemporalRandom.Next(0, 7);
                    // The Rock template typed as ItemWeapon carries the chosen element.
                    ItemWeapon newRock = ItemTemplates.Rock.SetEntityElement(which);
                    controlWorld.GetItems().Add(newRock);
                    Rendering.Floaters.DisplayBanner($"Party received a {newRock.GetNaturalName()}");
                }
            };
        }

        /// <summary>
        /// Adds a permanent passive to each enemy character that speeds up enemy waiting after they
        /// defend.
        /// </summary>
        public static ValorCard Faster
        {
            get => new()
            {
                Name = "Faster",
                Description = "Enemies act facter",
                Element = Element.Unlucky,
                HighStakes = true,
                Background = "BG_JsPort_FLASHING_LargeBlockyWallLeft",
                MinimumLevel = 1,
                Materials = 100.Shake(),
                Once = ocx =>
                {
                    foreach (WorldEntity enemy in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if (enemy != null && enemy.CharacterIdentity != null)
                        {
                            List<ItemEntity> items = enemy.GetItems()!;
                            // Same -1 argument as in Sandstorm.
                            items.Add(ActionFactories.ActionFactory.MakePassive("PASSIVE_AFTERDEFENSE_FasterEnemyWaiting", -1));
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Leaves one random survivor on each side and sets every other entity's HP to 0.
        /// </summary>
        public static ValorCard Duel
        {
            get => new()
            {
                Name = "Duel",
                Description = "Kill everyone but one of each team",
                Element = Element.Unlucky,
                MinimumLevel = 3,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_WobblingFilledShapes",
                Materials = 300.Shake(),
                Once = ocx =>
                {
                    // Non-null enemies are collected first so PickOne chooses only among real
                    // entities.
                    List<WorldEntity> enemy = new();
                    foreach (WorldEntity enemyEntity in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if (enemyEntity != null)
                            enemy.Add(enemyEntity);
                    }
                    WorldEntity enemySaved = enemy.PickOne();
                    // Reference comparison: only the picked entity is spared. With three enemies,
                    // two go to 0.
                    foreach (WorldEntity enemyEntity in enemy.Where(it => it != enemySaved))
                    {
                        // Unlike Awful and Smite, this adds no WISH_Reboot.
                        enemyEntity.SetValue(0);
                    }

                    // The same steps for the friendly side, chosen independently.
                    List<WorldEntity> friendly = new();
                    foreach (WorldEntity friendlyEntity in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if (friendlyEntity != null)
                            friendly.Add(friendlyEntity);
                    }
                    WorldEntity friendlySaved = friendly.PickOne();
                    foreach (WorldEntity friendlyEntity in friendly.Where(it => it != friendlySaved))
                    {
                        friendlyEntity.SetValue(0);
                    }
                }
            };
        }

        /// <summary>
        /// Sets one random entity from either side to 0 HP.
        /// </summary>
        public static ValorCard Smite
        {
            get => new()
            {
                Name = "Smite",
                Description = "Kill a random entity in the battle",
                Element = Element.Unlucky,
                MinimumLevel = 3,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_VibratingStars",
                Materials = 100.Shake(),
                Once = ocx =>
                {
                    // Enemies and friendlies share one list, so each occupied slot has an equal
                    // chance; with two enemies and three friendlies, each has a one-in-five
                    // chance.
                    List<WorldEntity> allWorldEntity = new();
                    foreach (WorldEntity enemyEntity in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if (enemyEntity != null)
                            allWorldEntity.Add(enemyEntity);
                    }
                    
                    List<WorldEntity> friendly = new();
                    foreach (WorldEntity friendlyEntity in ocx.ctx_Rationale.GameCtx.FriendlyParty)
                    {
                        if (friendlyEntity != null)
                            allWorldEntity.Add(friendlyEntity);
                    }
                    // Assumes at least one entity exists on either side.
                    WorldEntity selected = allWorldEntity.PickOne();
                    selected.SetValue(0);
                    // Only friendly characters get the reboot wish; an enemy is just left at 0.
                    if(selected.CharacterIdentity != null && selected.CharacterIdentity.Side == CharacterSide.FRIENDLY)
                    {
                        // Removing before adding means a member that already had one WISH_Reboot
                        // ends with exactly one, placed at the end of the list.
                        selected.GetWishes().Remove("WISH_Reboot");
                        selected.GetWishes().Add("WISH_Reboot");
                    }
                }
            };
        }

        /// <summary>
        /// Sets the VALOR_WeakReferences flag, which per the description detaches Valor from
        /// TimeFlow.
        /// </summary>
        public static ValorCard WeakReferences
        {
            get => new()
            {
                Name = "WeakReferences",
                Element = Element.Careless,
                Description = "Valor is unaffected by Time Flow",
                HighStakes = true,
                Background = "BG_JsPort_FIELD_TriWingLasers",
                Once = ocx =>
                {
                    FactsManager.Set(FactsManager.VALOR + "_WeakReferences");
                }
            };
        }

        /// <summary>
        /// Sets the VALOR_Blind flag from level 2.
        /// </summary>
        public static ValorCard Blind
        {
            get => new()
            {
                Name = "Blind",
                Element = Element.Unlucky,
                Description = "Can't see the details anymore",
                MinimumLevel = 2,
                Once = ocx =>
                {
                    FactsManager.Set(FactsManager.VALOR + "_Blind");
                }
            };
        }

        /// <summary>
        /// Runs the rally passive as if the first enemy had started the battle again.
        /// </summary>
        public static ValorCard MonsterHouse
        {
            get => new()
            {
                Name = "MonsterHouse",
                Element = Element.Talkative,
                Description = "Rally the peeps in the hood",
                HighStakes = true,
                Background = "BG_JsPort_SlowParticleBlur",
                Once = ocx =>
                {
                    // Takes the lowest-index occupied enemy slot, not a random one.
                    var enemy = ocx.ctx_Rationale.GameCtx.EnemyParty.FirstOrDefault(it => it != null);
                    if(enemy != null)
                    {
                        // The enemy is passed as both source and target of the passive.
                        OperationContext context = new(ocx.ctx_Rationale, enemy, enemy);
                        Action<OperationContext>? passive = ActionFactories.ActionFactory.FetchPassiveEntityAction("PASSIVE_ONBATTLESTART_Rally");
                        // If no passive of that name is registered, the card does nothing.
                        if (passive is null) return;
                        passive(context);
                    }
                }
            };
        }

        /// <summary>
        /// Spawns a Flower consumable set to Reasonable as an enemy combatant.
        /// </summary>
        public static ValorCard Flower
        {
            get => new()
            {
                Name = "Flower",
                Element = Element.Talkative,
                Description = "A flower joins the fight",
                Once = ocx =>
                {
                    // The banner appears only when the spawn succeeds, for example when there was
                    // room for a new enemy.
                    if (BattleWorkFlow.TrySpawningEnemyToBattle(Game.ElementLogic.SetEntityElement<ItemConsumable>(ItemTemplates.Flower, Element.Reasonable), ocx.ctx_Rationale)) Rendering.Floaters.DisplayBanner("A Flower has joined the fight");
                }
            };
        }

        /// <summary>
        /// Tries to spawn a single Blerb enemy; nothing happens if the spawn fails.
        /// </summary>
        public static ValorCard Timid
        {
            get => new()
            {
                Name = "Timid",
                Element = Element.Talkative,
                Description = "A blerb joins the fight",
                HighStakes = true,
                Background = "BG_JsPort_SlowParticleBlur",
                Materials = 10.Shake(),
                Once = ocx =>
                {
                    if (BattleWorkFlow.TrySpawningEnemyToBattle(CharacterTemplates.Blerb, ocx.ctx_Rationale)) Rendering.Floaters.DisplayBanner("A Blerb has joined the fight");
                }
            };
        }

        /// <summary>
        /// Tries to spawn a Blerb three times and shows one banner if at least one attempt
        /// succeeded.
        /// </summary>
        public static ValorCard Admirers
        {
            get => new()
            {
                Name = "Admirers",
                Element = Element.Talkative,
                Description = "Blerbs fill the party",
                HighStakes = true,
                Background = "BG_JsPort_SlowParticleBlur",
                Materials = 60.Shake(),
                Once = ocx =>
                {
                    bool firstSpawned = false;
                    // Each attempt reads the CharacterTemplates.Blerb property again.
                    for (int i = 0; i < 3; i++)
                    if (BattleWorkFlow.TrySpawningEnemyToBattle(CharacterTemplates.Blerb, ocx.ctx_Rationale))firstSpawned=true;
                    // If one attempt succeeds and the rest fail because the party is full, the
                    // banner still appears, once.
                    if (firstSpawned) Rendering.Floaters.DisplayBanner("The Blerbs have arrived");
                }
            };
        }

        /// <summary>
        /// Same three-attempt pattern as Admirers, with Blob.
        /// </summary>
        public static ValorCard BlobCompany
        {
            get => new()
            {
                Name = "BlobCompany",
                Element = Element.Talkative,
                Description = "Blobs fill the party",
                HighStakes = true,
                Background = "BG_JsPort_SlowParticleBlur",
                Materials = 40.Shake(),
                Once = ocx =>
                {
                    bool firstSpawned = false;
                    for (int i = 0; i < 3; i++)
                        if (BattleWorkFlow.TrySpawningEnemyToBattle(CharacterTemplates.Blob, ocx.ctx_Rationale)) firstSpawned = true;
                    // One banner for any number of successful spawns.
                    if (firstSpawned) Rendering.Floaters.DisplayBanner("All Blobs");
                }
            };
        }

        /// <summary>
        /// Tries to spawn the Null character template once.
        /// </summary>
        public static ValorCard Error
        {
            get => new()
            {
                Name = "Error",
                Element = Element.Talkative,
                Description = "A null joins the fight",
                HighStakes = true,
                Background = "BG_JsPort_SlowParticleBlur",
                Materials = 10.Shake(),
                Once = ocx =>
                {
                    if (BattleWorkFlow.TrySpawningEnemyToBattle(CharacterTemplates.Null, ocx.ctx_Rationale)) Rendering.Floaters.DisplayBanner("A Null has joined the fight");
                }
            };
        }

        /// <summary>
        /// Tries to spawn a Pathivore once.
        /// </summary>
        public static ValorCard Floor
        {
            get => new()
            {
                Name = "Floor",
                Element = Element.Talkative,
                Description = "A path joins the fight",
                HighStakes = true,
                Background = "BG_JsPort_SlowParticleBlur",
                Materials = 10.Shake(),
                Once = ocx =>
                {
                    if (BattleWorkFlow.TrySpawningEnemyToBattle(CharacterTemplates.Pathivore, ocx.ctx_Rationale)) Rendering.Floaters.DisplayBanner("A Pathivore has joined the fight");
                }
            };
        }

        /// <summary>
        /// Tries to spawn a Dropper once, with no Materials reward.
        /// </summary>
        public static ValorCard Lucky
        {
            get => new()
            {
                Name = "Lucky",
                Element = Element.Talkative,
                Description = "A Dropper joins the fight",
                HighStakes = true,
                Background = "BG_JsPort_SlowParticleBlur",
                Once = ocx =>
                {
                    if (BattleWorkFlow.TrySpawningEnemyToBattle(CharacterTemplates.Dropper, ocx.ctx_Rationale)) Rendering.Floaters.DisplayBanner("A Dropper has joined the fight");
                }
            };
        }

        /// <summary>
        /// Spawns a random enemy from a fixed list, but only when the control entity has a free
        /// neighbouring tile and the enemy party has an empty slot.
        /// </summary>
        public static ValorCard NaturalOrganic
        {
            get => new()
            {
                Name = "NaturalOrganic",
                Element = Element.Talkative,
                Description = "A natural organic joins the fight",
                HighStakes = true,
                Background = "BG_JsPort_SlowParticleBlur",
                Materials = 100,
                Once = ocx =>
                {
                    WorldEntity controlWorld = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                    // The free tiles are computed around the control entity.
                    List<WLoc> whereToBeSpawned = LocalWorldWorkFlow.GetSurroundingFreeSpots(ocx.ctx_Rationale.State, controlWorld);
                    if(whereToBeSpawned.Count > 0 && ocx.ctx_Rationale.GameCtx.EnemyParty.Any(it=>it==null)) // Space in enemy party and space in the world
                    {
                        // Next(8) gives 0 to 7.
                        int rand = Globals.IntemporalRandom.Next(8);
                        // Values 0 to 6 pick plain templates; 7 picks a Blob whose carry gets a
                        // random element from 0 to 6.
                        CharacterEnemy spawned = rand switch
                        {
                            0 => CharacterTemplates.Null,
                            1 => CharacterTemplates.Blob,
                            2 => CharacterTemplates.Skullrunner,
                            3 => CharacterTemplates.Polygon,
                            4 => CharacterTemplates.Dropper,
                            5 => CharacterTemplates.Blerb,
                            6 => CharacterTemplates.Pathivore,
                            7 => CharacterTemplates.Blob.SetCarryElement((Element) Globals.IntemporalRandom.Next(7)),
                            8 => CharacterTemplates.Skullrunner.SetCarryElement((Element)Globals.IntemporalRandom.Next(7)),
                            9 => CharacterTemplates.Polygon.SetCarryElement((Element)Globals.IntemporalRandom.Next(7)),
                            _ => CharacterTemplates.Null,
                        };
                        // TrySpawningEnemyToBattle still decides the final placement; the banner
                        // uses the template's Name.
                        if (BattleWorkFlow.TrySpawningEnemyToBattle(spawned, ocx.ctx_Rationale)) Rendering.Floaters.DisplayBanner($"A {spawned.Name} has joined the fight");
                    }
                }
            };
        }

        /// <summary>
        /// Turns one random enemy into a Wall terrain that keeps the enemy's former Value.
        /// </summary>
        public static ValorCard Wall
        {
            get => new()
            {
                Name = "Wall",
                Element = Element.Talkative,
                Description = "An enemy gets turned into a Wall",
                Materials = 55,
                HighStakes = true,
                Background = "BG_JsPort_FIELD_ScanBeam",
                Once = ocx =>
                {
                    // Null slots are filtered out before PickOne.
                    WorldEntity sacrifice = ocx.ctx_Rationale.GameCtx.EnemyParty.Where(it=>it != null).PickOne();
                    if (sacrifice != null && sacrifice.CharacterIdentity != null)
                    {
                        // The old identity is kept so its Value can be copied after the swap.
                        CharacterEntity previouslyCharacter = sacrifice.CharacterIdentity;
                        // Clearing CharacterIdentity makes the entity terrain-only; later cards
                        // such as Drain and Sandstorm skip it because they check that field.
                        sacrifice.CharacterIdentity = null;
                        sacrifice.TerrainIdentity = TerrainTemplates.Wall;
                        // A character at 40 becomes a Wall with Value 40, so it takes the same
                        // damage to remove. The entity stays in its party slot.
                        sacrifice.TerrainIdentity.Value = previouslyCharacter.Value;
                    }
                }
            };
        }

        /// <summary>
        /// Copies the name, carry and items of the enemy whose carry has the highest Power onto
        /// every enemy.
        /// </summary>
        public static ValorCard Sidegrade
        {
            get => new()
            {
                Name = "Sidegrade",
                Element = Element.Unlucky,
                Description = "All enemies are the most powerful one",
                HighStakes = true,
                Background = "BG_JsPort_FIELD_RotatingDonutParticles",
                Materials = 300.Shake(),
                MinimumLevel = 2,
                Once = ocx =>
                {
                    // Entities without a CharacterIdentity are excluded; ordering by the nullable
                    // Power puts null carries last in descending order.
                    WorldEntity enemy = ocx.ctx_Rationale.GameCtx.EnemyParty.Where(it => it != null && it.CharacterIdentity != null)
                        .OrderByDescending(it => it?.GetCarry()?.Power)
                        .FirstOrDefault();
                    if (enemy != null)
                    {
                        // Includes the strongest enemy itself, which receives copies of its own
                        // gear.
                        foreach(WorldEntity changeToThisEnemy in ocx.ctx_Rationale.GameCtx.EnemyParty)
                        {
                            if(changeToThisEnemy != null)
                            {
                                // A separate Clone per target, so enemies do not share carry or
                                // item-list objects from the same clone.
                                WorldEntity clone = (WorldEntity)enemy.Clone();
                                // Only the name is copied; health and other identity fields remain
                                // the target's own.
                                changeToThisEnemy.GetEntity().Name = clone.GetName();
                                changeToThisEnemy.SetCarry(clone.GetCarry());
                                changeToThisEnemy.SetItems(clone.GetItems());
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Replaces each enemy with a fresh instance of the template it was built from, keeping its
        /// missions and position.
        /// </summary>
        public static ValorCard Renewal
        {
            get => new()
            {
                Name = "Renewal",
                Element = Element.Talkative,
                Description = "New enemies replace the current",
                HighStakes = true,
                Background = "BG_JsPort_FIELD_RotatingDonutParticles",
                Materials = 100.Shake(),
                MinimumLevel = 1,
                Once = ocx =>
                {
                    // Covers slots 0 to 2.
                    for(int i = 0; i < 3; i++)
                    {
                        WorldEntity replace = ocx.ctx_Rationale.GameCtx.EnemyParty[i];
                        if (replace != null)
                        {
                            WLoc where = replace.Location;
                            // The current missions are saved, or an empty list for a
                            // non-character, so they survive the rebuild.
                            List<string> missions = replace.CharacterIdentity?.Missions ?? new();
                            // The template is looked up by the entity's current name; after
                            // Sidegrade that is the copied name.
                            WorldEntity newInstance = new(EntityTemplateFactory.TemplateFactory.FetchTemplate(replace.GetName()));
                            // Copying the three identities onto the old object keeps references to
                            // the old entity consistent with the new one.
                            replace.CharacterIdentity = newInstance.CharacterIdentity;
                            replace.TerrainIdentity = newInstance.TerrainIdentity;
                            replace.ItemIdentity = newInstance.ItemIdentity;
                            // The saved missions are restored on the refreshed identity.
                            if (replace.CharacterIdentity != null) replace.CharacterIdentity.Missions = missions;
                            WorldEntity whereReplace = ocx.ctx_Rationale.State.GetEntity(where);
                            // The new instance is pushed at the old location, taking over the
                            // entity currently there.
                            ocx.ctx_Rationale.State.PushEntity(newInstance, where, whereReplace);
                            // The party slot then points to the new instance, so later turns use
                            // it.
                            ocx.ctx_Rationale.GameCtx.EnemyParty[i] = newInstance;
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Spawns one enemy chosen by BattleWorkFlow.GetHistoricalFirmwareEnemy.
        /// </summary>
        public static ValorCard ThereHeIs
        {
            get => new()
            {
                Name = "ThereHeIs",
                Element = Element.Talkative,
                Description = "One enemy joins the battle",
                HighStakes = true,
                Background = "BG_JsPort_SCROLL_DiagonalScrollingGrid",
                Materials = 50.Shake(),
                Once = ocx =>
                {
                    WorldBaseEntity spawn = BattleWorkFlow.GetHistoricalFirmwareEnemy(ocx.ctx_Rationale);
                    if (BattleWorkFlow.TrySpawningEnemyToBattle(spawn, ocx.ctx_Rationale)) Rendering.Floaters.DisplayBanner($"A {spawn.Name} has joined the fight");
                }
            };
        }

        /// <summary>
        /// Spawns up to three historical enemies, drawing a new one for each attempt.
        /// </summary>
        public static ValorCard HereTheyCome
        {
            get => new()
            {
                Name = "HereTheyCome",
                Element = Element.Talkative,
                Description = "The battle is filled with enemies",
                HighStakes = true,
                Background = "BG_JsPort_SCROLL_DiagonalScrollingGrid",
                Materials = 100.Shake(),
                Once = ocx =>
                {
                    bool firstSpawned = false;
                    for (int i = 0; i < 3; i++)
                    {
                        // The draw happens inside the loop, so the three spawns can be different
                        // enemies.
                        WorldBaseEntity spawn = BattleWorkFlow.GetHistoricalFirmwareEnemy(ocx.ctx_Rationale);
                        if (BattleWorkFlow.TrySpawningEnemyToBattle(spawn, ocx.ctx_Rationale)) firstSpawned = true;
                    }
                    // One banner if any spawn succeeded.
                    if (firstSpawned) Rendering.Floaters.DisplayBanner($"They have arrived");
                }
            };
        }

        /// <summary>
        /// Spawns one historical enemy whose carry gets a random element.
        /// </summary>
        public static ValorCard PrismOpponent
        {
            get => new()
            {
                Name = "PrismOpponent",
                Element = Element.Talkative,
                Description = "One enemy joins the battle with a random element.",
                HighStakes = true,
                Background = "BG_JsPort_SCROLL_DiagonalScrollingGrid",
                Materials = 100.Shake(),
                Once = ocx =>
                {
                    WorldBaseEntity spawn = BattleWorkFlow.GetHistoricalFirmwareEnemy(ocx.ctx_Rationale);
                    // A value from 0 to 6, with no Silly remap.
                    Element he = (Element)Globals.IntemporalRandom.Next(7);
                    // The element is applied only when the spawn is a CharacterEntity; other
                    // entity kinds keep their element.
                    if(spawn is CharacterEntity character) character.SetCarryElement(he);
                    // GetNaturalName is used so the banner can reflect the new element.
                    if (BattleWorkFlow.TrySpawningEnemyToBattle(spawn, ocx.ctx_Rationale)) Rendering.Floaters.DisplayBanner($"A {spawn.GetNaturalName()} has joined the fight");
                }
            };
        }

        /// <summary>
        /// Evolves every enemy character that can be evolved, keeping each enemy's missions.
        /// </summary>
        public static ValorCard Upgrade
        {
            get => new()
            {
                Name = "Upgrade",
                Element = Element.Unlucky,
                Description = "Evolve all enemies in Battle that can be evolved",
                HighStakes = true,
                Background = "BG_JsPort_SCROLL_DiagonalScrollingGridTighter",
                Materials = 150.Shake(),
                Once= ocx =>
                {
                    bool firstSuccessful = false;
                    foreach(WorldEntity enemy in ocx.ctx_Rationale.GameCtx.EnemyParty)
                    {
                        if(enemy != null) if(enemy.CharacterIdentity != null)
                        {
                            // The missions list is saved before evolving.
                            List<string> mission = enemy.CharacterIdentity.Missions;
                            if (Game.Corallium.EvolveCorallium(enemy.CharacterIdentity)) firstSuccessful = true;
                            // Restored afterwards, so evolution changes the enemy's other data but
                            // not its missions.
                            enemy.CharacterIdentity.Missions = mission;
                        }
                    }
                    // The banner appears only if at least one evolution returned true.
                    if (firstSuccessful) Rendering.Floaters.DisplayBanner("Strength is in the air");
                }
            };
        }

        /// <summary>
        /// Summons a strong historical enemy, evolved and with its Value raised by 69%, or falls
        /// back to an ordinary historical enemy.
        /// </summary>
        public static ValorCard Champion
        {
            get => new()
            {
                Name = "Champion",
                Element = Element.Unlucky,
                Description = "Summon a very powerful enemy",
                HighStakes = true,
                Background = "BG_JsPort_SCROLL_DiagonalScrollingGridTighter",
                Materials = 100.Shake(),
                Once = ocx =>
                {
                    // The loop runs until a spawn candidate is set.
                    WorldBaseEntity spawn = null;
                    int safety = 10;
                    int currentTry = 0;
                    while (spawn == null) 
                    { 
                        // A candidate may be null; a null candidate is not evolved.
                        CharacterEntity? tryCandidate = BattleWorkFlow.GetHistoricalStrongestEnemy(ocx.ctx_Rationale);
                        CharacterEntity candidate = null!;
                        bool useCandidate = tryCandidate is not null;
                        if (useCandidate) candidate = tryCandidate!;
                        // Only a successful evolution makes the candidate usable.
                        if (useCandidate)if(Game.Corallium.EvolveCorallium(candidate))
                        {
                            // Value is multiplied by 1.69 and rounded: 100 becomes 169 and 50
                            // becomes 85 (84.5 is a tie, rounded to even).
                            candidate.Value = Convert.ToInt64(candidate.Value * 1.69);
                            spawn = candidate;
                        }
                        currentTry++;
                        // currentTry passes 10 on the eleventh loop, so after ten unsuccessful
                        // attempts an ordinary historical enemy is used.
                        if (currentTry > safety) spawn = BattleWorkFlow.GetHistoricalFirmwareEnemy(ocx.ctx_Rationale);
                    }
                    // The spawn can still fail, for example when the party is full, in which case
                    // no banner is shown.
                    if (BattleWorkFlow.TrySpawningEnemyToBattle(spawn, ocx.ctx_Rationale)) Rendering.Floaters.DisplayBanner($"A {spawn.Name} has joined the fight");
                }
            };
        }

        /// <summary>
        /// Reorders a carry list for the Shuffle card. Lists of two items are always swapped, and
        /// lists of three or more are sorted by random keys.
        /// </summary>
        internal static List<ItemEntity> shuffle(List<ItemEntity> input)
        {
            // A single item has nothing to swap with and is returned as it is.
            if (input.Count == 1) return input;
            // Two items are rotated in place, which is a swap, so two members always trade
            // carries.
            if (input.Count == 2)
            {
                ItemEntity first = input.First();
                input.RemoveAt(0);
                input.Add(first);
                return input;
            }
            // Random sort keys give a random order; an empty list also takes this path and yields
            // an empty list.
            return input.OrderBy(it => Globals.IntemporalRandom.Next()).ToList();
        }
    }
}
