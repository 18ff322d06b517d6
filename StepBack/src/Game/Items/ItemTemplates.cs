/*
 * Builds the game's item catalogue as static getters, each returning a new ItemConsumable,
 * ItemTool or ItemWeapon filled in with a name, description, power, a flag array and, for most
 * tools and weapons, a list of mission identifier strings. No state is shared between getters.
 * Every read constructs a fresh object, with its own Flags array and Missions list, so a caller
 * can change what it receives without affecting the next read. Weapons written as a number
 * followed by Shake or ShakePos call those helpers inside the getter, so those numbers are
 * recomputed on every read rather than stored once.
 */
using System.Collections.Generic;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.WorldEmulator;

namespace StepBack.Game.Items
{
    /// <summary>
    /// Holds only static getters and no fields, so reading a template has no side effect on the
    /// class. Adding an item means adding another getter that builds its own object.
    /// </summary>
    public class ItemTemplates
    {
        /// <summary>
        /// Consumables set Name, Description, Power and Flags but never Value, so Value keeps
        /// whatever default ItemConsumable gives it. Apple's Power of 5 sits between Candy at 4 and
        /// Vial at 9.
        /// </summary>
        public static ItemConsumable Apple { get {
            // The array is declared with an explicit length of 3, and C# requires the initializer
            // to hold exactly that many entries. Adding or removing a flag without changing the 3
            // is a compile error, as Chronon's two-entry array shows.
            return new ItemConsumable()
            {
                Name = "Apple",
                Description = "You'll only need one bite of this",
                Power = 5,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// Same shape as Apple, with Power one lower: 4 instead of 5.
        /// </summary>
        public static ItemConsumable Candy { get {
            // A new ItemConsumable is created on each read, so two reads of Candy give two
            // separate objects with equal fields.
            return new ItemConsumable()
            {
                Name = "Candy",
                Description = "Yummy yummy candy in my tummy",
                Power = 4,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// Flower's Power of 1 ties with Shard and Gem as the lowest non-zero Power among the
        /// consumables.
        /// </summary>
        public static ItemConsumable Flower { get {
            return new ItemConsumable()
            {
                Name = "Flower",
                Description = "It's beautiful and tastes weird",
                Power = 1,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// Vial has Power 9, the highest of the small consumables before the potion group starts at
        /// 14.
        /// </summary>
        public static ItemConsumable Vial { get {
            return new ItemConsumable()
            {
                Name = "Vial",
                Description = "Just a drop makes you feel better",
                Power = 9,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// Shard's fields differ from Flower's only in Name and Description; both have Power 1 and
        /// the same three flags.
        /// </summary>
        public static ItemConsumable Shard { get {
            return new ItemConsumable()
            {
                Name = "Shard",
                Description = "Consumable shard of elemental power",
                Power = 1,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// This Gem is a consumable with no missions. Gem_Rescue further down is a separate
        /// ItemTool with its own mission, and the two share no object.
        /// </summary>
        public static ItemConsumable Gem { get {
            return new ItemConsumable()
            {
                Name = "Gem",
                Description = "A crystalized function pointer",
                Power = 1,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// The potion group rises as PotionJug 14, JuicePotion 24, ChugPotion 38 and BarrelPotion
        /// 69. Each is a plain integer with no Shake call, so it is the same on every read.
        /// </summary>
        public static ItemConsumable PotionJug { get {
            return new ItemConsumable()
            {
                Name = "PotionJug",
                Description = "Quite the punch indeed",
                Power = 14,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// JuicePotion's Power of 24 is 10 more than PotionJug's 14.
        /// </summary>
        public static ItemConsumable JuicePotion { get {
            return new ItemConsumable()
            {
                Name = "JuicePotion",
                Description = "Every time I feel anew",
                Power = 24,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// ChugPotion's Power of 38 is 14 more than JuicePotion's 24.
        /// </summary>
        public static ItemConsumable ChugPotion { get {
            return new ItemConsumable()
            {
                Name = "ChugPotion",
                Description = "Thirst is no more",
                Power = 38,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// BarrelPotion has the largest consumable Power in this class, 69.
        /// </summary>
        public static ItemConsumable BarrelPotion { get {
            return new ItemConsumable()
            {
                Name = "BarrelPotion",
                Description = "It's just a barrel",
                Power = 69,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        // ===
        // Tool
        // ===

        public static ItemTool Pickaxe { get {
            // Unlike consumables, tools set Value explicitly and carry a Missions list. For
            // Pickaxe both Value and Power are 1, and the list holds the single entry
            // MISSION_Mine.
            return new ItemTool()
            {
                Name = "Pickaxe",
                Description = "Really a good at mining stone",
                Value = 1,
                Power = 1,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Mine"
                }
            };
        }}

        /// <summary>
        /// Notepad is the only tool with Value and Power of 10; every other tool in this class uses
        /// 1 for both.
        /// </summary>
        public static ItemTool Notepad { get {
            // The Missions list is a new List<string> on every read, so adding an entry to one
            // Notepad's list leaves later reads with only MISSION_Skill.
            return new ItemTool()
            {
                Name = "Notepad",
                Description = "Contains notes on support techniques",
                Value = 10,
                Power = 10,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Skill"
                }
            };
        }}

        /// <summary>
        /// Gem_Rescue is an ItemTool whose list holds MISSION_Rescue. It shares nothing with the
        /// consumable Gem apart from the same three flags.
        /// </summary>
        public static ItemTool Gem_Rescue { get {
            return new ItemTool()
            {
                Name = "Gem_Rescue",
                Description = "Will transport you to a safe area",
                Value = 1,
                Power = 1,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Rescue"
                }
            };
        }}

        /// <summary>
        /// Both outpost keys carry the identical mission string MISSION_Unlock and the same Value,
        /// Power and flags. Within this class they differ only in Name and Description.
        /// </summary>
        public static ItemTool Key_OutpostBackhouse { get {
            return new ItemTool()
            {
                Name = "Key_OutpostBackhouse",
                Description = "Will only unlock the Backhouse's door",
                Value = 1,
                Power = 1,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Unlock"
                }
            };
        }}

        /// <summary>
        /// Same fields as Key_OutpostBackhouse apart from Name and Description, so the Missions
        /// list alone does not tell the two keys apart.
        /// </summary>
        public static ItemTool Key_OutpostAny { get {
            return new ItemTool()
            {
                Name = "Key_OutpostAny",
                Description = "Will only unlock any Outpost",
                Value = 1,
                Power = 1,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Unlock"
                }
            };
        }}

        /// <summary>
        /// The three HOLD entries use their own name as the Description and a Power of 0, the only
        /// zero Power in the class. They still carry the full INTERACTABLE, POCKETABLE and POI flag
        /// set.
        /// </summary>
        public static ItemConsumable TRIGGER_HOLD { get {
            return new ItemConsumable()
            {
                Name = "TRIGGER_HOLD",
                Description = "TRIGGER_HOLD",
                Power = 0,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// Identical in every field to TRIGGER_HOLD except that Name and Description both read
        /// TRINKET_HOLD.
        /// </summary>
        public static ItemConsumable TRINKET_HOLD { get {
            return new ItemConsumable()
            {
                Name = "TRINKET_HOLD",
                Description = "TRINKET_HOLD",
                Power = 0,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// Identical in every field to TRIGGER_HOLD except that Name and Description both read
        /// PASSIVE_HOLD.
        /// </summary>
        public static ItemConsumable PASSIVE_HOLD { get {
            return new ItemConsumable()
            {
                Name = "PASSIVE_HOLD",
                Description = "PASSIVE_HOLD",
                Power = 0,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}
        
        // ==========
        // Weapons
        // ==========

        public static ItemWeapon Nothing { get {
            // Nothing is a full ItemWeapon with Value 1, Power 1, the usual three flags and the
            // mission MISSION_Punch. It sets no Element, so Element keeps the ItemWeapon default.
            return new ItemWeapon()
            {
                Name = "Nothing",
                Description = "Nothing",
                Value = 1,
                Power = 1,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Punch"
                }
            };
        }}

        /// <summary>
        /// Chronon's flag array has two entries and leaves out POCKETABLE, the only item here
        /// without it. It also sets no Value, unlike every other weapon, and is one of four weapons
        /// that set Element.
        /// </summary>
        public static ItemWeapon Chronon { get {
            return new ItemWeapon()
            {
                Name = "Chronon",
                Description = "Crystal-shaped object",
                Power = 1,
                Element = Element.Neutral,
                Flags = new WorldEntityFlags[2]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Elevate"
                }
            };
        }}

        /// <summary>
        /// Value is long.MaxValue, the top of the long range, so any code that adds to it would
        /// overflow. Radiant has no Missions list, so Missions keeps the ItemWeapon default.
        /// </summary>
        public static ItemWeapon Radiant { get {
            return new ItemWeapon()
            {
                Name = "Radiant",
                Description = "A pointer to radiance",
                Value = long.MaxValue,
                Power = 1,
                Element = Element.Neutral,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// Field for field the same as Radiant apart from Name and Description: Value
        /// long.MaxValue, Power 1, Element.Neutral and no Missions list.
        /// </summary>
        public static ItemWeapon ChargeHandle { get {
            return new ItemWeapon()
            {
                Name = "ChargeHandle",
                Description = "An living charge",
                Value = long.MaxValue,
                Power = 1,
                Element = Element.Neutral,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// Same values as Radiant and ChargeHandle, except Element is Element.Reasonable rather
        /// than Element.Neutral.
        /// </summary>
        public static ItemWeapon DoorHandle { get {
            return new ItemWeapon()
            {
                Name = "DoorHandle",
                Description = "The thing that is a knob",
                Value = long.MaxValue,
                Power = 1,
                Element = Element.Reasonable,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                }
            };
        }}

        /// <summary>
        /// Only Value goes through Shake with base 6 and argument 4. Power is a fixed 2, so two
        /// Branch reads can differ only in Value.
        /// </summary>
        public static ItemWeapon Branch { get { 
            return new ItemWeapon()
            {
                Name = "Branch",
                Description = "It tickles",
                Value = 6.Shake(SB.T_Random, 4),
                Power = 2,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Smash"
                }
            };
        } }


        /// <summary>
        /// BranchStick passes both Value and Power through Shake, not ShakePos. Every weapon from
        /// Sword onward uses Shake for Value and ShakePos for Power.
        /// </summary>
        public static ItemWeapon BranchStick { get { 
            return new ItemWeapon()
            {
                Name = "BranchStick",
                Description = "A classic weapon",
                Value = 9.Shake(SB.T_Random, 4),
                Power = 4.Shake(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Smash",
                    "MISSION_Crash"
                }
            };
        }}

        /// <summary>
        /// Value uses Shake on a base of 6 and Power uses ShakePos on a base of 5, both with
        /// SB.T_Random and 4. Both calls run on every read of Sword.
        /// </summary>
        public static ItemWeapon Sword { get {
            return new ItemWeapon()
            {
                Name = "Sword",
                Description = "Great for slicing solid things",
                Value = 6.Shake(SB.T_Random, 4),
                Power = 5.ShakePos(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Stab"
                }
            };
        }}

        /// <summary>
        /// SwordBroad carries MISSION_Stab, which it shares with Sword, and MISSION_Slice, which it
        /// shares with SwordClaymore. Its bases are 10 for both Value and Power.
        /// </summary>
        public static ItemWeapon SwordBroad { get {
            return new ItemWeapon()
            {
                Name = "SwordBroad",
                Description = "Chopping everything with this baby",
                Value = 10.Shake(SB.T_Random, 4),
                Power = 10.ShakePos(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Stab",
                    "MISSION_Slice"
                }
            };
        }}

        /// <summary>
        /// Uses the largest sword bases, 17 for both Value and Power, and keeps only MISSION_Slice.
        /// </summary>
        public static ItemWeapon SwordClaymore { get {
            return new ItemWeapon()
            {
                Name = "SwordClaymore",
                Description = "Masterclass in cutting stuff",
                Value = 17.Shake(SB.T_Random, 4),
                Power = 17.ShakePos(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Slice"
                }
            };
        }}

        /// <summary>
        /// Hammer's bases are 8 and 8, with the single mission MISSION_Stomp.
        /// </summary>
        public static ItemWeapon Hammer { get {
            return new ItemWeapon()
            {
                Name = "Hammer",
                Description = "The bluntest weapon",
                Value = 8.Shake(SB.T_Random, 4),
                Power = 8.ShakePos(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Stomp"
                }
            };
        }}

        /// <summary>
        /// HammerSledge lists both MISSION_Stomp and MISSION_PowerStomp. Of the three hammers, only
        /// it carries both.
        /// </summary>
        public static ItemWeapon HammerSledge { get {
            return new ItemWeapon()
            {
                Name = "HammerSledge",
                Description = "Nothing stops this thing",
                Value = 13.Shake(SB.T_Random, 4),
                Power = 13.ShakePos(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Stomp",
                    "MISSION_PowerStomp"
                }
            };
        }}

        /// <summary>
        /// HammerBludge has the largest hammer bases, 18 and 18, and keeps only MISSION_PowerStomp.
        /// </summary>
        public static ItemWeapon HammerBludge { get {
            return new ItemWeapon()
            {
                Name = "HammerBludge",
                Description = "Crunchtastic",
                Value = 18.Shake(SB.T_Random, 4),
                Power = 18.ShakePos(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_PowerStomp"
                }
            };
        }}

        /// <summary>
        /// Rock uses fixed numbers, Value 4 and Power 3, with no Shake calls. The trailing comma
        /// after MISSION_Throw is allowed in a C# collection initializer and adds no entry.
        /// </summary>
        public static ItemWeapon Rock { get {
            return new ItemWeapon()
            {
                Name = "Rock",
                Description = "The oldest thing in the world",
                Value = 4,
                Power = 3,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Bash",
                    "MISSION_Throw",
                }
            };
        }}

        /// <summary>
        /// Brick matches Rock in Power and missions; only Value differs, 5 instead of 4, along with
        /// Name and Description.
        /// </summary>
        public static ItemWeapon Brick { get {
            return new ItemWeapon()
            {
                Name = "Brick",
                Description = "Holds things together",
                Value = 5,
                Power = 3,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Bash",
                    "MISSION_Throw",
                }
            };
        }}

        /// <summary>
        /// Brick_Chunk has a fixed Value of 64 but a Power of only 1, and keeps only MISSION_Bash.
        /// </summary>
        public static ItemWeapon Brick_Chunk { get {
            return new ItemWeapon()
            {
                Name = "Brick_Chunk",
                Description = "A lot of matter",
                Value = 64,
                Power = 1,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Bash"
                }
            };
        }}

        /// <summary>
        /// Sand is declared as an ItemTool even though it sits among the weapons. Its single
        /// mission, MISSION_Throw, is one it shares with Rock and Brick.
        /// </summary>
        public static ItemTool Sand { get {
            return new ItemTool()
            {
                Name = "Sand",
                Description = "Good ol' sand",
                Value = 1,
                Power = 1,
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Throw"
                }
            };
        }}

        /// <summary>
        /// Star's Value base of 15 is higher than its Power base of 10. It lists two missions,
        /// MISSION_Execute and MISSION_Loop.
        /// </summary>
        public static ItemWeapon Star { get {
            return new ItemWeapon()
            {
                Name = "Star",
                Description = "A shard of the sun",
                Value = 15.Shake(SB.T_Random, 4),
                Power = 10.ShakePos(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Execute",
                    "MISSION_Loop"
                }
            };
        } }

        /// <summary>
        /// Delegate uses the same Shake and ShakePos bases as Sword, 6 and 5, but carries
        /// MISSION_CoreElevate instead of MISSION_Stab.
        /// </summary>
        public static ItemWeapon Delegate { get {
            return new ItemWeapon()
            {
                Name = "Delegate",
                Description = "Elevation function pointer",
                Value = 6.Shake(SB.T_Random, 4),
                Power = 5.ShakePos(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_CoreElevate"
                }
            };
        }}

        /// <summary>
        /// CLS1 lists two missions. The trailing comma and blank line inside the initializer add no
        /// entry, so the list holds exactly MISSION_Singuline and MISSION_Doubline.
        /// </summary>
        public static ItemWeapon CLS1 { get {
            return new ItemWeapon()
            {
                Name = "CLS1",
                Description = "Deletion command",
                Value = 10.Shake(SB.T_Random, 4),
                Power = 10.ShakePos(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Singuline",
                    "MISSION_Doubline",

                }
            };
        }}

        /// <summary>
        /// Description, Value and Power match CLS1 exactly; only Name and the Missions list
        /// differ.
        /// </summary>
        public static ItemWeapon CLS2 { get {
            // MISSION_Doubline appears in both CLS1 and CLS2. Because each getter builds its own
            // list, changing one item's list at runtime does not reach the other.
            return new ItemWeapon()
            {
                Name = "CLS2",
                Description = "Deletion command",
                Value = 10.Shake(SB.T_Random, 4),
                Power = 10.ShakePos(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Doubline",
                    "MISSION_Rapine"
                }
            };
        }}

        /// <summary>
        /// Description, Value and Power match CLS1 exactly; only Name and the single
        /// MISSION_Rapine2 entry differ.
        /// </summary>
        public static ItemWeapon CLS3 { get {
            // The Shake and ShakePos calls here run independently of CLS1's and CLS2's, so
            // matching bases do not mean the three items share the same computed Value or Power.
            return new ItemWeapon()
            {
                Name = "CLS3",
                Description = "Deletion command",
                Value = 10.Shake(SB.T_Random, 4),
                Power = 10.ShakePos(SB.T_Random, 4),
                Flags = new WorldEntityFlags[3]
                {
                    WorldEntityFlags.INTERACTABLE,
                    WorldEntityFlags.POCKETABLE,
                    WorldEntityFlags.POI
                },
                Missions = new List<string>()
                {
                    "MISSION_Rapine2"
                }
            };
        }}
    }
}
