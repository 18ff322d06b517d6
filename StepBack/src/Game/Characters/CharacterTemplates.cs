/*
 * Builds fresh character objects for each kind of entity the world places: party members, enemies,
 * guards, citizens, solid logic components, doors and path pieces. Every public property is a
 * getter that constructs a new instance on each read, so callers never share an object, and any
 * value drawn from T_Random (imported through the static SB using) is drawn again each time. Most
 * enemy inventories come from DistributionItems.CompileToItems, which is fed ActionFactory
 * passives and separate DistributionItems.MaybeOne or MaybeMany calls. Carried items start from
 * ItemTemplates, either used as they are or passed through ElementLogic.SetEntityElement or
 * ElementLogic.CustomizeItem. Wishes and Missions are string keys that this code only stores for
 * other code to act on.
 */
using StepBack.Models;
using StepBack.WorldEmulator;
using StepBack.Game.Items;
using StepBack.ActionFactories;
using StepBack.Assets;
using SH = StepBack.Helpers.StaticExtensions;
using static StepBack.SB;

namespace StepBack.Game.Characters;
/// <summary>
/// The class has no fields and no instance members; every entry is a static property, so it works
/// as a catalogue read by name, and no state carries from one read to the next.
/// </summary>
public class CharacterTemplates
{
    /// <summary>
    /// Party entry built with an object initializer. Value is int.MaxValue, the largest int, so any
    /// code that adds to it must allow for overflow. Carry is the Gem template passed through
    /// SetEntityElement with Element.Prism, the same carry Guardrails gets further down.
    /// </summary>
    public static CharacterParty Bip { get => new()
    {
        Name = "Bip",
        Description = "AV Central Operator",
        Value = int.MaxValue,
        Carry = ElementLogic.SetEntityElement(ItemTemplates.Gem, Element.Prism),
    }; }
    /// <summary>
    /// Enemy built step by step in a getter body rather than an initializer. The shape is the same,
    /// but it leaves room for several random draws that all happen on each read.
    /// </summary>
    public static CharacterEnemy Treeser {
        get {
            // A new local object is created on every read and returned at the end, so two reads of
            // this property give two unrelated enemies that can be changed independently.
            CharacterEnemy _character = new();
            _character.Name                         = "Treeser";
            _character.Description                  = "# #### ### ######### ###";
            // Value comes from SH.Shake with base 700 and T_Random. It is evaluated per read, so
            // two Treesers need not share a Value.
            _character.Value                        = SH.Shake(700, T_Random);
            // This is the three-argument form of SetEntityElement: the third argument is its own
            // Shake of 420, drawn separately from the Shake used for Value above.
            _character.Carry                        = ElementLogic.SetEntityElement(ItemTemplates.SwordBroad, Element.Careless, SH.Shake(420, T_Random));
            // CompileToItems gets one list per argument: three passives, then six BarrelPotion
            // rolls. Each MaybeOne line is a separate call, so the six potion outcomes are drawn
            // one by one. Repeating a line adds another draw; it does not repeat the outcome of an
            // earlier draw.
            _character.Items                        = DistributionItems.CompileToItems(
                ActionFactory.MakePassive("PASSIVE_ONDEATH_CharacterRescue").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERATTACK_AggressiveAttackAgain").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERDEFENSE_AggressiveEnemyWaiting").ToList(),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion)
            );
            // This is the only enemy here that is given a Missions entry. Its Wishes are never
            // assigned in this getter, so they keep whatever value CharacterEnemy starts with.
            _character.Missions                     = new() {
                "MISSION_Fight"                 };
            return _character;
        }
    }
    /// <summary>
    /// Follows the same recipe as Treeser, with a higher Value base, a different carried weapon and
    /// element, and extra copies of two passives.
    /// </summary>
    public static CharacterEnemy Ander {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Ander";
            _character.Description                  = "##### #### ##### #### ##";
            // Base 2400 is the largest Shake base in this group, compared with 700 for Treeser and
            // 1200 for Nazul and Tulis.
            _character.Value                        = SH.Shake(2400, T_Random);
            _character.Carry                        = ElementLogic.SetEntityElement(ItemTemplates.SwordClaymore, Element.Unlucky, SH.Shake(420, T_Random));
            
            // The AggressiveAttackAgain and AggressiveEnemyWaiting names are each requested twice
            // through separate MakePassive calls, giving five passive lists ahead of six separate
            // potion rolls. Removing a duplicate line removes one of those passive entries, not
            // the whole effect.
            _character.Items                        = DistributionItems.CompileToItems(
                ActionFactory.MakePassive("PASSIVE_ONDEATH_CharacterRescue").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERATTACK_AggressiveAttackAgain").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERDEFENSE_AggressiveEnemyWaiting").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERATTACK_AggressiveAttackAgain").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERDEFENSE_AggressiveEnemyWaiting").ToList(),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion)
            );
            // Ander, Nazul and Tulis all share this single demon-hunting wish instead of Treeser's
            // mission.
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerDemon" };
            return _character;
        }
    }
    /// <summary>
    /// Nazul keeps the Ander pattern with base 1200 and Element.Talkative on its Claymore.
    /// </summary>
    public static CharacterEnemy Nazul {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Nazul";
            _character.Description                  = "#### #### ###### ##### #";
            _character.Value                        = SH.Shake(1200, T_Random);
            _character.Carry                        = ElementLogic.SetEntityElement(ItemTemplates.SwordClaymore, Element.Talkative, SH.Shake(420, T_Random));
            // Four passive lists, with AggressiveEnemyWaiting named twice, are followed by five
            // separate BarrelPotion rolls, one fewer than Treeser and Ander.
            _character.Items                        = DistributionItems.CompileToItems(
                ActionFactory.MakePassive("PASSIVE_ONDEATH_CharacterRescue").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERATTACK_AggressiveAttackAgain").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERDEFENSE_AggressiveEnemyWaiting").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERDEFENSE_AggressiveEnemyWaiting").ToList(),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion)
            );
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerDemon" };
            return _character;
        }
    }
    /// <summary>
    /// Tulis matches Nazul's Value base but shifts its passives toward attacking and adds a
    /// battle-start passive.
    /// </summary>
    public static CharacterEnemy Tulis {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Tulis";
            _character.Description                  = "## #### ### ### ##### ###";
            _character.Value                        = SH.Shake(1200, T_Random);
            _character.Carry                        = ElementLogic.SetEntityElement(ItemTemplates.SwordClaymore, Element.Wishful, SH.Shake(420, T_Random));
            // AggressiveAttackAgain appears twice, and ONBATTLESTART_Rally appears here for the
            // first time in this group. There are four potion rolls, the fewest of the four
            // bosses.
            _character.Items                        = DistributionItems.CompileToItems(
                ActionFactory.MakePassive("PASSIVE_ONDEATH_CharacterRescue").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERATTACK_AggressiveAttackAgain").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERATTACK_AggressiveAttackAgain").ToList(),
                ActionFactory.MakePassive("PASSIVE_AFTERDEFENSE_AggressiveEnemyWaiting").ToList(),
                ActionFactory.MakePassive("PASSIVE_ONBATTLESTART_Rally").ToList(),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(50, ItemTemplates.BarrelPotion)
            );
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerDemon" };
            return _character;
        }
    }
    /// <summary>
    /// Value is fixed at 255 instead of being drawn, and Carry is the Radiant template used as is,
    /// with no element applied. Items are not set, so they keep the type's initial value, while
    /// Wishes is set explicitly to an empty list.
    /// </summary>
    public static CharacterEnemy BadData { get => new()
    {
        Name = "BadData",
        Description = "SCRAMBLED ENTITY DATA",
        Value = 255,
        Carry = ItemTemplates.Radiant,
        Wishes = new(),
    }; }
    /// <summary>
    /// A small roaming enemy with a low drawn Value and a loot table of single rolls.
    /// </summary>
    public static CharacterEnemy Waster {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Waster";
            _character.Description                  = "A moving cube that likes you";
            // Base 20 is passed to SH.Shake, so Value is drawn on each read like the bosses above,
            // only on a much smaller scale.
            _character.Value                        = SH.Shake(20, T_Random);
            // Two-argument SetEntityElement: no third value is passed, unlike the boss carries
            // above that add a Shake of 420.
            _character.Carry                        = ElementLogic.SetEntityElement(ItemTemplates.Branch, Element.Wishful);
            // Five separate rolls, one per item, with first arguments falling 40, 30, 20, 10, 4
            // from the Candy roll to the SwordBroad roll. There are no passives, so the inventory
            // holds only what these rolls yield.
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(40, ItemTemplates.Candy),
                DistributionItems.MaybeOne(30, ItemTemplates.Apple),
                DistributionItems.MaybeOne(20, ItemTemplates.Vial),
                DistributionItems.MaybeOne(10, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(4, ItemTemplates.SwordBroad)
            );
            // There are two wishes, one to attack and one to roam. The list keeps the order
            // written here.
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerBad",
                "WISH_MoveRoamAround"
            };
            return _character;
        }
    }
    /// <summary>
    /// A weak enemy whose carry is the Branch template with no element applied.
    /// </summary>
    public static CharacterEnemy Blerb {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Blerb";
            _character.Description                  = "Too timid to be a danger";
            _character.Value                        = SH.Shake(6, T_Random);
            _character.Carry                        = ItemTemplates.Branch;
            // The passive is wrapped in an explicit one-element List<ItemEntity> rather than
            // through ToList(), which shows that MakePassive returns an ItemEntity. Five separate
            // rolls for five different items follow.
            _character.Items                        = DistributionItems.CompileToItems(
                new List<ItemEntity> { ActionFactory.MakePassive("PASSIVE_ONBATTLESTART_Rally")},
                DistributionItems.MaybeOne(50, ItemTemplates.BranchStick),
                DistributionItems.MaybeOne(15, ItemTemplates.Apple),
                DistributionItems.MaybeOne(60, ItemTemplates.Flower),
                DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                DistributionItems.MaybeOne(10, ItemTemplates.Vial)
            );
            _character.Wishes                       = new() {
                "WISH_PassiveAttackPlayer",
                "WISH_MoveRoamAround"
            };
            return _character;
        }
    }
    /// <summary>
    /// The local is named _Data rather than _character, but the build steps are the same. Value is
    /// fixed at 1 and no Carry is assigned.
    /// </summary>
    public static CharacterEnemy Null {
        get {
            CharacterEnemy _Data                    = new();
            _Data.Name                              = "Null";
            _Data.Description                       = "It lives it lives it lives";
            _Data.Value                             = 1;
            // After the ONDEATH_Inspire passive come four separate Vial rolls with different first
            // arguments and one PotionJug roll. MaybeMany takes items with no leading number, here
            // Vial and JuicePotion.
            _Data.Items                             = DistributionItems.CompileToItems(
                new List<ItemEntity> { ActionFactory.MakePassive("PASSIVE_ONDEATH_Inspire")},
                DistributionItems.MaybeOne(50, ItemTemplates.Vial),
                DistributionItems.MaybeOne(15, ItemTemplates.Vial),
                DistributionItems.MaybeOne(60, ItemTemplates.Vial),
                DistributionItems.MaybeOne(5, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.Vial),
                DistributionItems.MaybeMany(ItemTemplates.Vial, ItemTemplates.JuicePotion)
            );
            _Data.Wishes                            = new() {
                "WISH_PassiveAttackPlayer",
                "WISH_MoveRoamAround"
            };
            return _Data;
        }
    }
    /// <summary>
    /// Pathivore assigns no Carry, so that property keeps the type's initial value.
    /// </summary>
    public static CharacterEnemy Pathivore {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Pathivore";
            _character.Description                  = "Shh the path might hear you";
            _character.Value                        = SH.Shake(10, T_Random);
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(50, ItemTemplates.Vial),
                DistributionItems.MaybeOne(15, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(60, ItemTemplates.Apple),
                DistributionItems.MaybeOne(5, ItemTemplates.JuicePotion),
                DistributionItems.MaybeOne(30, ItemTemplates.Sword, ItemTemplates.BranchStick)
            );
            _character.Wishes                       = new() {
                "WISH_PassiveAttackPlayer",
                "WISH_MoveRoamAround"
            };
            return _character;
        }
    }
    /// <summary>
    /// A loot-heavy enemy with no Carry. Its wish list pairs a passive attack with a roam that
    /// drops items.
    /// </summary>
    public static CharacterEnemy Dropper {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Dropper";
            _character.Description                  = "You look like a chest mate";
            _character.Value                        = SH.Shake(10, T_Random);
            // There are twenty calls in total: three Branch, five Vial, three Sword (60, 60, 5),
            // three Apple, three BranchStick and three MaybeMany calls for PotionJug and Branch.
            // Each is drawn on its own, so how much drops varies from read to read.
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                DistributionItems.MaybeOne(15, ItemTemplates.Vial),
                DistributionItems.MaybeOne(15, ItemTemplates.Vial),
                DistributionItems.MaybeOne(15, ItemTemplates.Vial),
                DistributionItems.MaybeOne(15, ItemTemplates.Vial),
                DistributionItems.MaybeOne(15, ItemTemplates.Vial),
                DistributionItems.MaybeOne(60, ItemTemplates.Sword),
                DistributionItems.MaybeOne(60, ItemTemplates.Sword),
                DistributionItems.MaybeOne(5, ItemTemplates.Sword),
                DistributionItems.MaybeOne(5, ItemTemplates.Apple),
                DistributionItems.MaybeOne(5, ItemTemplates.Apple),
                DistributionItems.MaybeOne(5, ItemTemplates.Apple),
                DistributionItems.MaybeOne(10, ItemTemplates.BranchStick),
                DistributionItems.MaybeOne(10, ItemTemplates.BranchStick),
                DistributionItems.MaybeOne(10, ItemTemplates.BranchStick),
                DistributionItems.MaybeMany(ItemTemplates.PotionJug, ItemTemplates.Branch),
                DistributionItems.MaybeMany(ItemTemplates.PotionJug, ItemTemplates.Branch),
                DistributionItems.MaybeMany(ItemTemplates.PotionJug, ItemTemplates.Branch)
            );
            _character.Wishes                       = new() {
                "WISH_PassiveAttackPlayer",
                "WISH_MoveRoamAndDropItems"
            };
            return _character;
        }
    }
    /// <summary>
    /// The only entry whose single wish is WISH_GiveItemsToPlayer, and the only one here that sets
    /// Carry after Items.
    /// </summary>
    public static CharacterEnemy Chester {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Chester";
            _character.Description                  = "It is secret to everyone";
            _character.Value                        = SH.Shake(10, T_Random);
            // The first call passes 100 for JuicePotion. The rest are grouped by item, with blank
            // lines between groups: four Branch, three Vial, two Sword, four Apple and three
            // BranchStick, which with the JuicePotion call makes seventeen separate calls.
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(100, ItemTemplates.JuicePotion),
                
                DistributionItems.MaybeOne(14,  ItemTemplates.Branch),
                DistributionItems.MaybeOne(18,  ItemTemplates.Branch),
                DistributionItems.MaybeOne(14,  ItemTemplates.Branch),
                DistributionItems.MaybeOne(8,   ItemTemplates.Branch),
                
                DistributionItems.MaybeOne(12,  ItemTemplates.Vial),
                DistributionItems.MaybeOne(10,  ItemTemplates.Vial),
                DistributionItems.MaybeOne(8,   ItemTemplates.Vial),
                
                DistributionItems.MaybeOne(7,   ItemTemplates.Sword),
                DistributionItems.MaybeOne(4,   ItemTemplates.Sword),

                DistributionItems.MaybeOne(16,  ItemTemplates.Apple),
                DistributionItems.MaybeOne(17,  ItemTemplates.Apple),
                DistributionItems.MaybeOne(15,  ItemTemplates.Apple),
                DistributionItems.MaybeOne(8,  ItemTemplates.Apple),
                
                DistributionItems.MaybeOne(16,  ItemTemplates.BranchStick),
                DistributionItems.MaybeOne(14,  ItemTemplates.BranchStick),
                DistributionItems.MaybeOne(8,  ItemTemplates.BranchStick)
            );
            // The carry is BranchStick with Element.Reasonable, assigned after Items. Each is a
            // separate property set on the same object.
            _character.Carry                        = ElementLogic.SetEntityElement(ItemTemplates.BranchStick, Element.Reasonable);
            _character.Wishes                       = new() {
                "WISH_GiveItemsToPlayer"
            };
            return _character;
        }
    }
    /// <summary>
    /// From here the drawn Values use SH.ShakePos instead of SH.Shake. The two helpers are called
    /// with the same kind of arguments, so check the SH helpers before swapping one for the other.
    /// </summary>
    public static CharacterEnemy Central {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Central";
            _character.Description                  = "A living building";
            _character.Value                        = SH.ShakePos(40, T_Random);
            _character.Carry                        = ItemTemplates.BranchStick;
            // Four separate rolls. Vial is requested twice at 30, so two Vial outcomes are drawn
            // independently.
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(50, ItemTemplates.Apple),
                DistributionItems.MaybeOne(30, ItemTemplates.Vial),
                DistributionItems.MaybeOne(30, ItemTemplates.Vial),
                DistributionItems.MaybeOne(30, ItemTemplates.Branch)
            );
            _character.Wishes                       = new() {
                "WISH_HonorCorallium"
            };
            return _character;
        }
    }
    /// <summary>
    /// The carry is the plain Branch template. The drawn Value base of 20 matches Waster's.
    /// </summary>
    public static CharacterEnemy Blob {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Blob";
            _character.Description                  = "An angry blob of rage";
            _character.Value                        = SH.ShakePos(20, T_Random);
            _character.Carry                        = ItemTemplates.Branch;
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(50, ItemTemplates.Apple),
                DistributionItems.MaybeOne(30, ItemTemplates.Branch),
                DistributionItems.MaybeOne(30, ItemTemplates.Vial),
                DistributionItems.MaybeOne(30, ItemTemplates.Candy),
                DistributionItems.MaybeOne(20, DistributionItems.MaybeOne(80, ItemTemplates.BranchStick).FirstOrDefault(), DistributionItems.MaybeOne(15, ItemTemplates.Sword).FirstOrDefault())
            );
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerBad",
                "WISH_HonorCorallium"
            };
            return _character;
        }
    }
    /// <summary>
    /// The first of several enemies whose carry is built with ElementLogic.CustomizeItem rather
    /// than SetEntityElement.
    /// </summary>
    public static CharacterEnemy Saucy {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Saucy";
            _character.Description                  = "Has confidence it swears";
            _character.Value                        = SH.ShakePos(40, T_Random);
            // Positional default arguments pass default(T) for those parameters, not any default
            // value the method itself declares, so changing them to omitted named arguments could
            // change the result. The two numbers used are 2 and 6.
            _character.Carry                        = ElementLogic.CustomizeItem(ItemTemplates.BranchStick, default, 2, default, 6);
            _character.Items                        = DistributionItems.CompileToItems(
                new List<ItemEntity> { ActionFactory.MakePassive("PASSIVE_ONDEATH_Inspire")},
                DistributionItems.MaybeOne(50, ItemTemplates.Vial),
                DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.PotionJug)
            );
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerMedium",
                "WISH_HonorCorallium"
            };
            return _character; }
    }
    /// <summary>
    /// Puddle has a Value base of 100 and carries a customised Sword.
    /// </summary>
    public static CharacterEnemy Puddle {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Puddle";
            _character.Description                  = "Uhhhhhhhh, No Comment.";
            _character.Value                        = SH.ShakePos(100, T_Random);
            // Same CustomizeItem call shape as Saucy, with 1 and 10 in the numeric positions and
            // default elsewhere.
            _character.Carry                        = ElementLogic.CustomizeItem(ItemTemplates.Sword, default, 1, default, 10);
            // The battle-start Rally passive plus four separate PotionJug rolls, three at 40 and
            // one at 10.
            _character.Items                        = DistributionItems.CompileToItems(
                new List<ItemEntity> { ActionFactory.MakePassive("PASSIVE_ONBATTLESTART_Rally")},
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.PotionJug)
            );
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerMedium",
                "WISH_HonorCorallium"
            };
            return _character; }
    }
    /// <summary>
    /// Bubbles has the smallest loot table among the Rally enemies: one passive and two PotionJug
    /// rolls.
    /// </summary>
    public static CharacterEnemy Bubbles {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Bubbles";
            _character.Description                  = "The perfectly round walker";
            _character.Value                        = SH.ShakePos(150, T_Random);
            // Customised Sword with 3 and 5 in the numeric positions. The default positions behave
            // as described at Saucy.
            _character.Carry                        = ElementLogic.CustomizeItem(ItemTemplates.Sword, default, 3, default, 5);
            _character.Items                        = DistributionItems.CompileToItems(
                new List<ItemEntity> { ActionFactory.MakePassive("PASSIVE_ONBATTLESTART_Rally")},
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.PotionJug)
            );
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerMedium",
                "WISH_HonorCorallium"
            };
            return _character; }
    }
    /// <summary>
    /// Gaze carries the plain Hammer template, and its extra drops are all Hammer or PotionJug.
    /// </summary>
    public static CharacterEnemy Gaze {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Gaze";
            _character.Description                  = "Look at it just look at it";
            _character.Value                        = SH.ShakePos(220, T_Random);
            _character.Carry                        = ItemTemplates.Hammer;
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(50, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(50, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.Hammer),
                DistributionItems.MaybeOne(20, DistributionItems.MaybeOne(70, ItemTemplates.Hammer).FirstOrDefault(), DistributionItems.MaybeOne(10, ItemTemplates.Hammer).FirstOrDefault())
            );
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerBad",
                "WISH_HonorCorallium"
            };
            return _character; }
    }
    /// <summary>
    /// Spheel copies Gaze's loot layout with SwordBroad in place of Hammer, and has a higher Value
    /// base of 320.
    /// </summary>
    public static CharacterEnemy Spheel {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Spheel";
            _character.Description                  = "It regrets absolutely nothing";
            _character.Value                        = SH.ShakePos(320, T_Random);
            _character.Carry                        = ItemTemplates.SwordBroad;
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(50, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(50, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.SwordBroad),
                DistributionItems.MaybeOne(20, DistributionItems.MaybeOne(70, ItemTemplates.SwordBroad).FirstOrDefault(), DistributionItems.MaybeOne(10, ItemTemplates.SwordBroad).FirstOrDefault())
            );
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerMedium",
                "WISH_HonorCorallium"
            };
            return _character; }
    }
    /// <summary>
    /// Skullrunner carries the plain Sword template and starts with the Rally passive.
    /// </summary>
    public static CharacterEnemy Skullrunner {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Skullrunner";
            _character.Description                  = "Fast skellington with strong bones";
            _character.Value                        = SH.ShakePos(110, T_Random);
            _character.Carry                        = ItemTemplates.Sword;
            _character.Items                        = DistributionItems.CompileToItems(
                new List<ItemEntity> { ActionFactory.MakePassive("PASSIVE_ONBATTLESTART_Rally")},
                DistributionItems.MaybeOne(30, ItemTemplates.Sword),
                DistributionItems.MaybeOne(50, ItemTemplates.Apple),
                DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                DistributionItems.MaybeOne(40, ItemTemplates.Vial),
                DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                DistributionItems.MaybeOne(20, DistributionItems.MaybeOne(80, ItemTemplates.Sword).FirstOrDefault(), DistributionItems.MaybeOne(10, ItemTemplates.SwordBroad).FirstOrDefault())
            );
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerBad",
                "WISH_HonorCorallium"
            };
            return _character; }
    }
    /// <summary>
    /// The carry's CustomizeItem numbers, 5 and 35, are the largest used so far in this call shape.
    /// </summary>
    public static CharacterEnemy Swingman {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Swingman";
            _character.Description                  = "Flying Acrobatic Spike";
            _character.Value                        = SH.ShakePos(160, T_Random);
            _character.Carry                        = ElementLogic.CustomizeItem(ItemTemplates.Sword, default, 5, default, 35);
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(50, ItemTemplates.Vial),
                DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.Hammer),
                DistributionItems.MaybeOne(20, DistributionItems.MaybeOne(10, ItemTemplates.SwordBroad).FirstOrDefault())
            );
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerMedium",
                "WISH_HonorCorallium"
            };
            return _character; }
    }
    /// <summary>
    /// Polygon customises a Hammer rather than a Sword, with 3 and 25 in the numeric positions.
    /// </summary>
    public static CharacterEnemy Polygon {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Polygon";
            _character.Description                  = "The shape has many sides to it";
            _character.Value                        = SH.ShakePos(200, T_Random);
            _character.Carry                        = ElementLogic.CustomizeItem(ItemTemplates.Hammer, default, 3, default, 25);
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(50, ItemTemplates.Vial),
                DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.Hammer),
                DistributionItems.MaybeOne(20, DistributionItems.MaybeOne(70, ItemTemplates.Hammer).FirstOrDefault(), DistributionItems.MaybeOne(10, ItemTemplates.SwordBroad).FirstOrDefault())
            );
            _character.Wishes                       = new() {
                "WISH_FindAndAttackPlayerMedium",
                "WISH_HonorCorallium"
            };
            return _character; }
    }
    /// <summary>
    /// Core has the largest drawn Value base in the class, 6000, and no randomised inventory.
    /// </summary>
    public static CharacterEnemy Core {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Core";
            _character.Description                  = "Ethereal Binary";
            _character.Value                        = SH.ShakePos(6000, T_Random);
            // Positional and named arguments are mixed. The fifth argument is drawn from ShakePos
            // with 199 and cast to int to fit the parameter. The named arguments set the element
            // to Reasonable, leave the element unlocked and give a preferred mission string.
            _character.Carry                        = ElementLogic.CustomizeItem(ItemTemplates.Delegate, default, 2, default, (int)SH.ShakePos(199, T_Random), Element: Element.Reasonable, LockElement: false, PreferredMission: "MISSION_CoreElevate");
            // Items is a literal list holding one trigger from MakeTrigger. It bypasses
            // CompileToItems, so every Core starts with exactly that one entry.
            _character.Items                        = new(){ActionFactory.MakeTrigger("TRIGGER_MANY_CoreInteract")};
            _character.Wishes                       = new ()
            {
                "WISH_WantsChargeElement"
            };
            return _character;
        }
    }
    /// <summary>
    /// Only Name, Description and a fixed Value of 1600 are set. Carry, Items and Wishes all keep
    /// the type's initial values.
    /// </summary>
    public static CharacterEnemy VoidPointer {
        get { return new()
            {
                Name                                = "VoidPointer",
                Description                         = "Funnnction Deleggggate",
                Value                               = 1600
            };
        }
    }
    /// <summary>
    /// Pointer has the same fixed Value as VoidPointer, but also sets a carry, loot and three
    /// wishes.
    /// </summary>
    public static CharacterEnemy Pointer {
        get
        {
            CharacterEnemy _character = new();
            _character.Name                         = "Pointer";
            _character.Description                  = "Function Delegate";
            _character.Value                        = 1600;
            // Named arguments set only SpeedUp, drawn from ShakePos with 420 and cast to int, and
            // the element, on the CLS2 template. The two leading positional defaults pass
            // default(T).
            _character.Carry                        = ElementLogic.CustomizeItem(ItemTemplates.CLS2, default, default, SpeedUp: (int)SH.ShakePos(420, T_Random), Element: Element.Wishful);
            // Three PotionJug-and-BarrelPotion pairs, alternating, each roll drawn separately.
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.BarrelPotion)
            );
            // Three wishes, all sharing the WISH_FirmwareCareless_Pointer prefix, kept in the
            // order written.
            _character.Wishes                       = new() {
                "WISH_FirmwareCareless_PointerAlone",
                "WISH_FirmwareCareless_PointerBreak",
                "WISH_FirmwareCareless_PointerFloor"
            };
            return _character;
        }
    }
    /// <summary>
    /// Satellite's Value is fixed at 160 rather than drawn, while its carry's SpeedUp is drawn from
    /// ShakePos with 69.
    /// </summary>
    public static CharacterEnemy Satellite {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Satellite";
            _character.Description                  = "Elevation Guard Crystaline";
            _character.Value                        = 160;
            _character.Carry                        = ElementLogic.CustomizeItem(ItemTemplates.CLS1, default, default, SpeedUp: (int)SH.ShakePos(69, T_Random), Element: Element.Careless);
            _character.Items                        = DistributionItems.CompileToItems(
                new List<ItemEntity> { ActionFactory.MakePassive("PASSIVE_ONDEATH_Inspire")},
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.BarrelPotion)
            );
            // Wishes is set explicitly to an empty list, so this entity has no wishes.
            _character.Wishes                       = new() {};
            return _character;
        }
    }
    /// <summary>
    /// Tar starts with ONBATTLESTART_Decompress, the only use of that passive in this class.
    /// </summary>
    public static CharacterEnemy Tar {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Tar";
            _character.Description                  = "Somewhat compact entity";
            _character.Value                        = SH.ShakePos(50, T_Random);
            // Only named arguments are used: SpeedUp drawn from ShakePos with 69, HealthUp 2 and a
            // preferred mission string. Every other parameter keeps its declared default, which
            // differs from the positional-default calls above.
            _character.Carry                        = ElementLogic.CustomizeItem(ItemTemplates.Sword, SpeedUp:(int)SH.ShakePos(69, T_Random), HealthUp:2, PreferredMission: "MISSION_Slice");
            _character.Items                        = DistributionItems.CompileToItems(
                new List<ItemEntity> { ActionFactory.MakePassive("PASSIVE_ONBATTLESTART_Decompress")},
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.BarrelPotion)
            );
            _character.Wishes                       = new(){
                "WISH_FindAndAttackPlayerBad"
            };
            return _character;
        }
    }
    /// <summary>
    /// Bloated copies Tar's recipe with a base of 80, HealthUp 1, no preferred mission and no
    /// passive.
    /// </summary>
    public static CharacterEnemy Bloated {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Bloated";
            _character.Description                  = "Expanded like a balloon";
            _character.Value                        = SH.ShakePos(80, T_Random);
            _character.Carry                        = ElementLogic.CustomizeItem(ItemTemplates.Sword, SpeedUp:(int)SH.ShakePos(69, T_Random), HealthUp:1);
            _character.Items                        = DistributionItems.CompileToItems(
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.BarrelPotion)
            );
            _character.Wishes                       = new(){
                "WISH_FindAndAttackPlayerBad"
            };
            return _character;
        }
    }
    /// <summary>
    /// Skullgunner starts with the Rally passive and is the only entry here given the Best attack
    /// wish.
    /// </summary>
    public static CharacterEnemy Skullgunner {
        get {
            CharacterEnemy _character = new();
            _character.Name                         = "Skullgunner";
            _character.Description                  = "Your standard security patrol";
            _character.Value                        = SH.ShakePos(40, T_Random);
            // Named-only CustomizeItem on SwordBroad with a drawn SpeedUp and HealthUp 1.
            _character.Carry                        = ElementLogic.CustomizeItem(ItemTemplates.SwordBroad, SpeedUp:(int)SH.ShakePos(69, T_Random), HealthUp:1);
            _character.Items                        = DistributionItems.CompileToItems(
                new List<ItemEntity> { ActionFactory.MakePassive("PASSIVE_ONBATTLESTART_Rally")}, 
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.BarrelPotion),
                DistributionItems.MaybeOne(40, ItemTemplates.PotionJug),
                DistributionItems.MaybeOne(10, ItemTemplates.BarrelPotion)
            );
            _character.Wishes                       = new(){
                "WISH_FindAndAttackPlayerBest"
            };
            return _character;
        }
    }
    /// <summary>
    /// A guard built with an object initializer. Description and Value are not set, and Items is a
    /// literal one-Apple list, so nothing about this guard is random.
    /// </summary>
    public static CharacterGuard CityGuard       { get => new ()
    {
        Name                    = "CityGuard",
        Items                   = new()
        {
            ItemTemplates.Apple
        },
        Carry                   = ElementLogic.SetEntityElement(ItemTemplates.SwordBroad, Element.Talkative),
            Wishes                         = new() {"WISH_MoveStayInArea"}
    }; }
    /// <summary>
    /// The Commander's Wishes are never set, so they keep the type's initial value.
    /// </summary>
    public static CharacterGuard Commander       { get => new ()
    {
        Name                    = "Commander",
        Items                   = new()
        {
            ItemTemplates.BarrelPotion
        },
        Carry                   = ElementLogic.SetEntityElement(ItemTemplates.SwordClaymore, Element.Talkative)
    }; }
    /// <summary>
    /// Citizens follow the guard shape: a one-item literal inventory and an element-tagged carry,
    /// with no drawn values.
    /// </summary>
    public static CharacterCitizen Beastman     { get => new ()
    {
        Name                        = "Beastman",
        Items                       = new()
        {
            ItemTemplates.BarrelPotion
        },
        Carry                       = ElementLogic.SetEntityElement(ItemTemplates.Gem, Element.Unlucky)
    }; }
    /// <summary>
    /// A Sword carry with Element.Wishful, the same pairing Larry and Glenn use.
    /// </summary>
    public static CharacterCitizen Forgemaster      { get => new ()
    {
        Name                        = "Forgemaster",
        Items                       = new()
        {
            ItemTemplates.Apple
        },
        Carry                       = ElementLogic.SetEntityElement(ItemTemplates.Sword, Element.Wishful)
    }; }
    /// <summary>
    /// A Gem carry with Element.Careless. Gem carries in this class differ only by element.
    /// </summary>
    public static CharacterCitizen FriendTree       { get => new ()
    {
        Name                        = "FriendTree",
        Items                       = new()
        {
            ItemTemplates.Apple
        },
        Carry                       = ElementLogic.SetEntityElement(ItemTemplates.Gem, Element.Careless)
    }; }
    /// <summary>
    /// A Gem carry with Element.Wishful and a one-Apple inventory.
    /// </summary>
    public static CharacterCitizen Jeweller      { get => new ()
    {
        Name                    = "Jeweller",
        Items                   = new()
        {
            ItemTemplates.Apple
        },
        Carry                   = ElementLogic.SetEntityElement(ItemTemplates.Gem, Element.Wishful)
    }; }
    /// <summary>
    /// Typed as CharacterGuard, while Larry below has the same shape but is a CharacterCitizen. The
    /// declared type is the only thing that separates them here.
    /// </summary>
    public static CharacterGuard Harry          { get => new ()
    {
        Name                    = "Harry",
        Items                   = new()
        {
            ItemTemplates.Apple
        },
        Carry                   = ElementLogic.SetEntityElement(ItemTemplates.Sword, Element.Talkative)
    }; }
    /// <summary>
    /// This entry matches Forgemaster field for field apart from Name.
    /// </summary>
    public static CharacterCitizen Larry          { get => new ()
    {
        Name                    = "Larry",
        Items                   = new()
        {
            ItemTemplates.Apple
        },
        Carry                   = ElementLogic.SetEntityElement(ItemTemplates.Sword, Element.Wishful)
    }; }
    /// <summary>
    /// Description comes from RNDSTR.GET with the "C_Unknown" key on each read, rather than from a
    /// fixed string. No Carry or Items are set.
    /// </summary>
    public static CharacterParty Ghost          { get => new ()
    {
        Name                    = "Ghost",
        Description             = RNDSTR.GET("C_Unknown"),
        Value                   = int.MaxValue,
        Wishes                  = new(),
        Missions                = new()
    }; }
    /// <summary>
    /// A party member with a literal two-item inventory and no carry.
    /// </summary>
    public static CharacterParty Simon     { get => new ()
    {
        Name                    = "Simon",
        Description             = "Has picked up a strange thing",
        Value                   = 26,
        Wishes                  = new(),
        Missions                = new(),
        Items                   = new()
        {
            ItemTemplates.Apple,
            ItemTemplates.Flower
        }
    }; }
    /// <summary>
    /// Items is set explicitly to an empty list, so this party member starts with nothing besides
    /// its Prism Gem carry.
    /// </summary>
    public static CharacterParty Guardrails { get => new ()
    {
        Name                    = "Guardrails",
        Description             = "To protect and guide",
        Value                   = 69,
        Wishes                  = new(),
        Missions                = new(),
        Carry                   = ElementLogic.SetEntityElement(ItemTemplates.Gem, Element.Prism),
        Items                   = new(),
    }; }
    /// <summary>
    /// A party member with the smallest fixed Value among the party, 3, and a Wishful Sword.
    /// </summary>
    public static CharacterParty Glenn      { get => new ()
    {
        Name                    = "Glenn",
        Description             = "System crash survivor",
        Value                   = 3,
        Wishes                  = new(),
        Missions                = new(),
        Carry                   = ElementLogic.SetEntityElement(ItemTemplates.Sword, Element.Wishful)
    }; }
    /// <summary>
    /// Unlike the other citizens, this one sets Description, Value, Wishes and Missions, and
    /// carries a Notepad instead of a weapon or Gem.
    /// </summary>
    public static CharacterCitizen Stan      { get => new ()
    {
        Name                    = "Stan",
        Description             = "Outsider Operator",
        Value                   = 69,
        Wishes                  = new(),
        Missions                = new(),
        Carry                   = ElementLogic.SetEntityElement(ItemTemplates.Notepad, Element.Careless)
    }; }
    
    /// <summary>
    /// A solid entity that, unlike the other entries here, gets a Brain from
    /// ActionFactory.InitNewBrain.
    /// </summary>
    public static CharacterSolid Signpost {
        get {
            CharacterSolid _character = new CharacterSolid();
            _character.Name                 = "Signpost";
            _character.Description          = "A sign displaying text";
            // The brain starts with one ("TEXT", value) pair. The cast to object makes the tuple's
            // second element object-typed, which suggests InitNewBrain takes that element as
            // object; the stored text starts as a default string.
            _character.Brain                = ActionFactory.InitNewBrain(("TEXT", (object)"Default Text Value"));
            // One trigger from MakeTrigger, with no random rolls.
            _character.Items                = new()
            {
                ActionFactory.MakeTrigger("TRIGGER_MANY_InteractPortraitText")
            };
            // The ChargeHandle carry gets Element.Reasonable here, unlike the logic components
            // below, which use the template as is.
            _character.Carry                = ElementLogic.SetEntityElement(ItemTemplates.ChargeHandle, Element.Reasonable);
            return _character;
        }
    }
    /// <summary>
    /// The logic components set no Flags, so they keep the type's initial value, unlike Toggle and
    /// the locked door, which list three flags.
    /// </summary>
    public static CharacterSolid Memphis                 { get => new()
    {
        Name                    = "Memphis",
        Description             = "Memphis Logic Component",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_MemphisPowerWish" },
        Missions                = new(),
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The same shape as Memphis; only the Name, Description and wish key differ.
    /// </summary>
    public static CharacterSolid Stellar                   { get => new()
    {
        Name                    = "Stellar",
        Description             = "Stellar Logic Component",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_StellarPowerWish" },
        Missions                = new(),
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// Description repeats Stellar's. Only Name and the wish key distinguish it.
    /// </summary>
    public static CharacterSolid Pulse                   { get => new()
    {
        Name                    = "Pulse",
        Description             = "Stellar Logic Component",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_PulsePowerWish" },
        Missions                = new(),
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// Name is "Pulse", the same as Pulse above, so Name alone cannot tell the two apart. The empty
    /// Wishes list is what differs.
    /// </summary>
    public static CharacterSolid LockedPulse                   { get => new()
    {
        Name                    = "Pulse",
        Description             = "Stellar Logic Component",
        Value                   = int.MaxValue,
        Wishes                  = new() { },
        Missions                = new(),
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The four Angle entries share WISH_AnglePowerWish and differ only in Name.
    /// </summary>
    public static CharacterSolid AngleLeft                   { get => new()
    {
        Name                    = "AngleLeft",
        Description             = "Stellar Logic Component",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_AnglePowerWish" },
        Missions                = new(),
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// Identical to AngleLeft apart from Name.
    /// </summary>
    public static CharacterSolid AngleRight                   { get => new()
    {
        Name                    = "AngleRight",
        Description             = "Stellar Logic Component",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_AnglePowerWish" },
        Missions                = new(),
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// Identical to AngleLeft apart from Name.
    /// </summary>
    public static CharacterSolid AngleUp                   { get => new()
    {
        Name                    = "AngleUp",
        Description             = "Stellar Logic Component",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_AnglePowerWish" },
        Missions                = new(),
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// Identical to AngleLeft apart from Name.
    /// </summary>
    public static CharacterSolid AngleDown                   { get => new()
    {
        Name                    = "AngleDown",
        Description             = "Stellar Logic Component",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_AnglePowerWish" },
        Missions                = new(),
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// Flags are set explicitly to three values, BLOCKING, INTERACTABLE and POI. There are no
    /// wishes.
    /// </summary>
    public static CharacterSolid Toggle                  { get => new()
    {
        Name                    = "Toggle",
        Description             = "Stellar Logic Component",
        Value                   = int.MaxValue,
        Wishes                  = new() { },
        Missions                = new(),
        Flags = new[] { WorldEntityFlags.BLOCKING, WorldEntityFlags.INTERACTABLE, WorldEntityFlags.POI },
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The same three flags as Toggle, plus the rail power wish that the path pieces share.
    /// </summary>
    public static CharacterSolid TogglePath                  { get => new()
    {
        Name                    = "TogglePath",
        Description             = "Stellar Logic Component",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new[] { WorldEntityFlags.BLOCKING, WorldEntityFlags.INTERACTABLE, WorldEntityFlags.POI },
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// Flags is a one-element array whose entry is the enum's default value, not the three-flag set
    /// used by LockedDoor. Element is set on the door itself rather than on its carried DoorHandle.
    /// </summary>
    public static CharacterSolid Door                    { get => new()
    {
        Name                    = "Door",
        Description             = "You can open the door and do other door things.",
        Value                   = int.MaxValue,
        Wishes                  = new() {"WISH_DoorPowerLock"},
        Missions                = new(),
        Element = Element.Reasonable,
        Carry                   = ItemTemplates.DoorHandle,
        Flags = new WorldEntityFlags[1],
    }; }
    /// <summary>
    /// Matches Door except for the three explicit flags and the unlock wish in place of the lock
    /// wish.
    /// </summary>
    public static CharacterSolid LockedDoor                    { get => new()
    {
        Name                    = "LockedDoor",
        Description             = "You can unlock the door with power.",
        Value                   = int.MaxValue,
        Wishes                  = new() {"WISH_DoorPowerUnlock"},
        Missions                = new(),
        Element = Element.Reasonable,
        Carry                   = ItemTemplates.DoorHandle,
        Flags = new[] { WorldEntityFlags.BLOCKING, WorldEntityFlags.INTERACTABLE, WorldEntityFlags.POI },
    }; }
    /// <summary>
    /// The only path piece with the three explicit flags. The others below use a one-element
    /// default array.
    /// </summary>
    public static CharacterSolid HardDirtPath                 { get => new()
    {
        Name                    = "HardDirtPath",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new[] { WorldEntityFlags.BLOCKING, WorldEntityFlags.INTERACTABLE, WorldEntityFlags.POI },
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// Flags is a one-element array holding the enum's default value.
    /// </summary>
    public static CharacterSolid FirmwarePath                 { get => new()
    {
        Name                    = "FirmwarePath",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// Typed as TerrainPath rather than CharacterSolid. Flags is a zero-length array and no Carry
    /// is set.
    /// </summary>
    public static TerrainPath FirmwareDirt                 { get => new()
    {
        Name                    = "FirmwareDirt",
        Description             = "Stellar Insulator",
        Value                   = int.MaxValue,
        Wishes                  = new() { },
        Missions                = new(),
        Flags = new WorldEntityFlags[0],
    }; }
    
    /// <summary>
    /// From here on, the eleven path-line pieces share Description, Value, wish, a one-element
    /// default Flags array and the ChargeHandle carry, and differ only in Name.
    /// </summary>
    public static CharacterSolid TLeftPathLine                 { get => new()
    {
        Name                    = "TLeftPathLine",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The same definition as TLeftPathLine with a different Name.
    /// </summary>
    public static CharacterSolid TRightPathLine                 { get => new()
    {
        Name                    = "TRightPathLine",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The same definition as TLeftPathLine with a different Name.
    /// </summary>
    public static CharacterSolid TUpPathLine                 { get => new()
    {
        Name                    = "TUpPathLine",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The same definition as TLeftPathLine with a different Name.
    /// </summary>
    public static CharacterSolid TDownPathLine                 { get => new()
    {
        Name                    = "TDownPathLine",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The same definition as TLeftPathLine with a different Name.
    /// </summary>
    public static CharacterSolid HorizontalPathLine                 { get => new()
    {
        Name                    = "HorizontalPathLine",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The same definition as TLeftPathLine with a different Name.
    /// </summary>
    public static CharacterSolid VerticalPathLine                 { get => new()
    {
        Name                    = "VerticalPathLine",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The same definition as TLeftPathLine with a different Name.
    /// </summary>
    public static CharacterSolid TopLeftPathLine                 { get => new()
    {
        Name                    = "TopLeftPathLine",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The same definition as TLeftPathLine with a different Name.
    /// </summary>
    public static CharacterSolid TopRightPathLine                 { get => new()
    {
        Name                    = "TopRightPathLine",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The same definition as TLeftPathLine with a different Name.
    /// </summary>
    public static CharacterSolid BottomRightPathLine                 { get => new()
    {
        Name                    = "BottomRightPathLine",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The same definition as TLeftPathLine with a different Name.
    /// </summary>
    public static CharacterSolid BottomLeftPathLine                 { get => new()
    {
        Name                    = "BottomLeftPathLine",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
    /// <summary>
    /// The last path piece. Like every other property here, it returns a new object on each read,
    /// so changing one placed path does not affect another.
    /// </summary>
    public static CharacterSolid CrossPathLine                 { get => new()
    {
        Name                    = "CrossPathLine",
        Description             = "Stellar Logic Path",
        Value                   = int.MaxValue,
        Wishes                  = new() { "WISH_RailPowerWish" },
        Missions                = new(),
        Flags = new WorldEntityFlags[1],
        Carry                   = ItemTemplates.ChargeHandle
    }; }
}
