/*
 * Supplies ready-made terrain tiles as static properties, each building a new TerrainWall,
 * TerrainAir or TerrainPath with its name, description, value, element, flags and item list filled
 * in. Every property is either expression-bodied or has a getter that calls new, so each read
 * returns a separate object. Callers can change one tile without touching any other tile or the
 * template. Item lists come from DistributionItems.CompileToItems, fed with
 * DistributionItems.MaybeOne entries that pair a number with an ItemTemplates item. Several values
 * come from StaticExtensions.Shake. Both calls run again on every read, so their results are
 * worked out per tile rather than shared.
 */
using System.Collections.Generic;
using StepBack.Models;
using StepBack.WorldEmulator;
using StepBack.Game.Items;
using StepBack.Helpers;

namespace StepBack.Game.Terrain
{
    /// <summary>
    /// Holds no instance fields or cached state. It is only a container for the static template
    /// properties below, and none of them stores what it builds.
    /// </summary>
    public class TerrainTemplates
    {
        #region Walls

        /// <summary>
        /// Void is a wall whose Value is int.MaxValue, and it assigns no Items, so its item list is
        /// whatever TerrainWall starts with. Being expression-bodied, it still returns a fresh
        /// TerrainWall on every read.
        /// </summary>
        public static TerrainWall Void => new TerrainWall() { Name = "Void", Description = "Solid emptiness", Value = int.MaxValue };

        #endregion

        #region Air

        /// <summary>
        /// The air templates set only Name; Description, Value, Items and the rest stay at the
        /// defaults TerrainAir gives them. Air and AirTerrain1 to AirTerrain6 differ only in that
        /// Name string, so any code that treats them differently has to compare names.
        /// </summary>
        public static TerrainAir Air => new TerrainAir() { Name = "Air" };
        public static TerrainAir AirTerrain1 => new TerrainAir() { Name = "AirTerrain1" };
        public static TerrainAir AirTerrain2 => new TerrainAir() { Name = "AirTerrain2" };
        public static TerrainAir AirTerrain3 => new TerrainAir() { Name = "AirTerrain3" };
        public static TerrainAir AirTerrain4 => new TerrainAir() { Name = "AirTerrain4" };
        public static TerrainAir AirTerrain5 => new TerrainAir() { Name = "AirTerrain5" };
        public static TerrainAir AirTerrain6 => new TerrainAir() { Name = "AirTerrain6" };
        /// <summary>
        /// Test sits among the air templates but constructs a TerrainPath, so a type check against
        /// TerrainAir will not match it, while one against TerrainPath will.
        /// </summary>
        public static TerrainPath Test => new TerrainPath() { Name = "Test" };

        #endregion

        #region Paths

        /// <summary>
        /// Path, Entrance and Portal set Name, and the latter two also set Description. They
        /// compile no item list, so Items stays at the TerrainPath default rather than holding the
        /// sand and rock entries the dirt templates get.
        /// </summary>
        public static TerrainPath Path => new TerrainPath() { Name = "Path" };
        public static TerrainPath Entrance => new TerrainPath() { Name = "Entrance", Description = "The entrance to something" };
        public static TerrainPath Portal => new TerrainPath() { Name = "Portal", Description = "A wormhole to somewhere else" };
        /// <summary>
        /// Artifact is the only path template here that sets Value. It uses the plain literal
        /// 0xff38, which is not passed through Shake, so every Artifact read gets the same number.
        /// </summary>
        public static TerrainPath Artifact => new TerrainPath() { Name = "Artifact", Description = "Crystal-shaped object", Value = 0xff38 };
        /// <summary>
        /// Dirt builds its item list from eight MaybeOne entries, all with the number 10: six Sand
        /// and two Rock, with the Rock entries fifth and eighth. CompileToItems runs on each read
        /// of Dirt, so every dirt tile gets its own list object. Changing these numbers or counts
        /// affects only tiles created afterwards, not ones already handed out.
        /// </summary>
        public static TerrainPath Dirt
        {
            get
            {
                // Items is set inside the same object initializer that creates res, so res is
                // never seen with Items unassigned by the code that receives it.
                TerrainPath res = new()
                {
                    Name = "Dirt",
                    Description = "It's dirt",
                    Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock)
                )
                };

                return res;
            }
        }
        /// <summary>
        /// Stairs is a path, not a wall, yet it uses the same four-entry Brick list as Wall and
        /// every Border wall, with numbers 95, 70, 10 and 10. None of these share a helper, so
        /// editing the brick numbers for one template does not carry over to the others; each copy
        /// must be changed on its own.
        /// </summary>
        public static TerrainPath Stairs
        {
            get
            {
                TerrainPath res = new()
                {
                    Name = "Stairs",
                    Description = "You can climb up and down",
                    Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                )
                };
                return res;
            }
        }

        #endregion

        #region Walls

        /// <summary>
        /// Wall builds a TerrainWall with an empty initializer and sets no Name, Description or
        /// Value, so those stay at the TerrainWall defaults. Only Items is filled.
        /// </summary>
        public static TerrainWall Wall
        {
            get
            {
                TerrainWall res = new TerrainWall() { };
                // Items is assigned after construction rather than in the initializer, which is
                // the pattern every Border wall below follows. The list is the four-entry Brick
                // pattern (95, 70, 10, 10) also used by Stairs.
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        /// <summary>
        /// HardDirt is a wall with six entries: Rock at 40, Sand at 40, then four Sand at 10.
        /// Unlike the tree and stone walls, it sets no Description, Value or Element.
        /// </summary>
        public static TerrainWall HardDirt
        {
            get
            {
                // HardDirt uses the initializer form, like Dirt, instead of assigning Items
                // afterwards as Wall does. Either way the returned object carries the compiled
                // list.
                TerrainWall res = new()
                {
                    Name = "HardDirt",
                    Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(40, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(40, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand)
                    )
                };
                return res;
            }
        }

        /// <summary>
        /// The Border walls from here through BorderDashWall are identical apart from Name: the
        /// same TerrainWall type, the same four Brick entries, and no Description, Value, Element
        /// or Flags. Any code that must tell one border piece from another can only do so through
        /// that Name string, so renaming one changes how it is recognised.
        /// </summary>
        public static TerrainWall BorderHorizontalWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderHorizontalWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        public static TerrainWall BorderVerticalWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderVerticalWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        /// <summary>
        /// The corner variants, like the straight ones above, create the TerrainWall with Name in
        /// the initializer and then assign Items in a second statement.
        /// </summary>
        public static TerrainWall BorderTopLeftWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderTopLeftWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        public static TerrainWall BorderTopRightWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderTopRightWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        public static TerrainWall BorderBottomRightWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderBottomRightWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        public static TerrainWall BorderBottomLeftWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderBottomLeftWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }



        /// <summary>
        /// The T-named variants repeat the Brick list unchanged. A new border variant should copy
        /// the same four entries to stay in step with its neighbours.
        /// </summary>
        public static TerrainWall BorderTLeftWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderTLeftWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        public static TerrainWall BorderTRightWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderTRightWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        public static TerrainWall BorderTUpWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderTUpWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        public static TerrainWall BorderTDownWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderTDownWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        /// <summary>
        /// BorderCrossWall, like every Border wall, recompiles its Brick list on each read rather
        /// than sharing one list across tiles.
        /// </summary>
        public static TerrainWall BorderCrossWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderCrossWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        public static TerrainWall BorderSlashWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderSlashWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        public static TerrainWall BorderBackSlashWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderBackSlashWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }
        /// <summary>
        /// BorderDashWall ends the run of Border walls. After it come the walls that set Value
        /// through Shake.
        /// </summary>
        public static TerrainWall BorderDashWall
        {
            get
            {
                TerrainWall res = new TerrainWall() { Name = "BorderDashWall" };
                res.Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(70, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick),
                    DistributionItems.MaybeOne(10, ItemTemplates.Brick)
                );
                return res;
            }
        }

        /// <summary>
        /// VoidTree has a Shake-derived Value on a base of 4200 and Element.Neutral. It calls
        /// CompileToItems with no entries, so its Items is whatever that method returns for an
        /// empty argument list, rather than the branch list the other trees carry.
        /// </summary>
        public static TerrainWall VoidTree => new TerrainWall() { Name = "VoidTree", Description = "BRANCH TERRAIN", Value = StaticExtensions.Shake(4200, SB.T_Random, 4d), Element = Element.Neutral, Items = DistributionItems.CompileToItems() };
        /// <summary>
        /// The tree templates from CareTree to SilTree share one 11-entry list: nine Branch entries
        /// numbered 95, 70, 50, 50, 40, 10, 10, 10, 10 and two BranchStick entries at 10. They
        /// differ in Name, Description, Element and the base passed to Shake. That base is 4200
        /// here, 6666 for WishTree, CubeTree and UnTree, and 42000 for ResTree and SilTree.
        /// </summary>
        public static TerrainWall CareTree
        {
            get
            {
                // Value is StaticExtensions.Shake(4200, SB.T_Random, 4d), evaluated inside the
                // getter, so each CareTree read recomputes it. Every Shake call in this class
                // passes SB.T_Random and 4d; only the first argument varies.
                TerrainWall res = new TerrainWall()
                {
                    Name = "CareTree",
                    Description = "A real life tree with the leaves and all",
                    Value = StaticExtensions.Shake(4200, SB.T_Random, 4d),
                    Element = Element.Careless,
                    Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(70, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(40, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick)
                )
                };

                return res;
            }
        }
        /// <summary>
        /// WishTree has the same Shake base of 6666 and the same branch list as CubeTree and
        /// UnTree. It differs from them only in Name, Description and Element.Wishful.
        /// </summary>
        public static TerrainWall WishTree
        {
            get
            {
                TerrainWall res = new TerrainWall()
                {
                    Name = "WishTree",
                    Description = "Crystaline tree full of good thoughts",
                    Value = StaticExtensions.Shake(6666, SB.T_Random, 4d),
                    Element = Element.Wishful,
                    Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(70, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(40, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick)
                )
                };
                return res;
            }
        }
        /// <summary>
        /// CubeTree uses Element.Talkative. Apart from that, its Name and its Description, it is
        /// built the same way as WishTree.
        /// </summary>
        public static TerrainWall CubeTree
        {
            get
            {
                TerrainWall res = new TerrainWall()
                {
                    Name = "CubeTree",
                    Description = "Talking ice with a cold heart",
                    Value = StaticExtensions.Shake(6666, SB.T_Random, 4d),
                    Element = Element.Talkative,
                    Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(70, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(40, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick)
                )
                };
                return res;
            }
        }
        /// <summary>
        /// ResTree uses a Shake base of 42000, ten times the CareTree base, which it shares only
        /// with SilTree. Its element is Element.Reasonable.
        /// </summary>
        public static TerrainWall ResTree
        {
            get
            {
                TerrainWall res = new TerrainWall()
                {
                    Name = "ResTree",
                    Description = "A tree you can discuss with",
                    Value = StaticExtensions.Shake(42000, SB.T_Random, 4d),
                    Element = Element.Reasonable,
                    Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(70, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(40, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick)
                )
                };
                return res;
            }
        }
        /// <summary>
        /// UnTree pairs Element.Unlucky with the 6666 base and the shared 11-entry branch list.
        /// </summary>
        public static TerrainWall UnTree
        {
            get
            {
                TerrainWall res = new TerrainWall()
                {
                    Name = "UnTree",
                    Description = "Mean mean mean old branch",
                    Value = StaticExtensions.Shake(6666, SB.T_Random, 4d),
                    Element = Element.Unlucky,
                    Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(70, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(40, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick)
                )
                };
                return res;
            }
        }
        /// <summary>
        /// SilTree shares ResTree's 42000 base and branch list and uses Element.Silly.
        /// </summary>
        public static TerrainWall SilTree
        {
            get
            {
                TerrainWall res = new TerrainWall()
                {
                    Name = "SilTree",
                    Description = "Don't touch it",
                    Value = StaticExtensions.Shake(42000, SB.T_Random, 4d),
                    Element = Element.Silly,
                    Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(70, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(50, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(40, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.Branch),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick),
                    DistributionItems.MaybeOne(10, ItemTemplates.BranchStick)
                )
                };
                return res;
            }
        }
        /// <summary>
        /// Stone and VoidStone are the only templates here that set Flags, marking themselves
        /// BLOCKING and INTERACTABLE; every other template leaves Flags as its type initializes it.
        /// Stone sets no Element. Its item list has 23 Rock entries: the run 95, 70, 50, 50, 40,
        /// 10, 10, then 95, 70, 50, 50, 40 again, followed by eleven entries at 10, so thirteen of
        /// the 23 entries carry 10.
        /// </summary>
        public static TerrainWall Stone
        {
            get
            {
                // A new Flags array is allocated on each read, so changing one stone's flags does
                // not alter another stone's.
                TerrainWall res = new TerrainWall()
                {
                    Name = "Stone",
                    Description = "A big boulder",
                    Value = StaticExtensions.Shake(4200, SB.T_Random, 4d),
                    Flags = new WorldEntityFlags[] { WorldEntityFlags.BLOCKING, WorldEntityFlags.INTERACTABLE },
                    Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(95, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(70, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(50, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(50, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(40, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(95, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(70, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(50, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(50, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(40, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock)
                ) };
                return res;
            }
        }
        /// <summary>
        /// VoidStone copies Stone's Shake base of 4200 and its two flags, but it compiles an empty
        /// entry list and sets Element.Neutral. This is the same way VoidTree relates to the
        /// branch-bearing trees.
        /// </summary>
        public static TerrainWall VoidStone => new TerrainWall()
        {
            Name = "VoidStone",
            Description = "ONE LARGE ROCK",
            Value = StaticExtensions.Shake(4200, SB.T_Random, 4d),
            Element = Element.Neutral,
            Flags = new WorldEntityFlags[] { WorldEntityFlags.BLOCKING, WorldEntityFlags.INTERACTABLE },
            Items = DistributionItems.CompileToItems()
        };
        /// <summary>
        /// Packet calls neither Shake nor CompileToItems. Value is the literal 0x7fffffffffffffff,
        /// which equals long.MaxValue, and Items is a new empty List&lt;ItemEntity&gt;. Value must
        /// therefore be a type that can take that long constant, which is far above Void's
        /// int.MaxValue.
        /// </summary>
        public static TerrainWall Packet => new TerrainWall()
        {
            Name = "Packet",
            Description = "Shining light of carelessness",
            Value = 0x7fffffffffffffff,
            Element = Element.Careless,
            Items = new List<ItemEntity>(),
        };
        /// <summary>
        /// FirmwareDirt is declared in the walls region but builds a TerrainPath. Its five entries
        /// are Sand at 40, three Sand at 10 and one Rock at 10, against Dirt's eight entries that
        /// all carry 10.
        /// </summary>
        public static TerrainPath FirmwareDirt
        {
            get
            {
                TerrainPath res = new()
                {
                    Name = "FirmwareDirt",
                    Description = "It's dirt but read-only",
                    Items = DistributionItems.CompileToItems(
                    DistributionItems.MaybeOne(40, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Sand),
                    DistributionItems.MaybeOne(10, ItemTemplates.Rock)
                )
                };
                return res;
            }
        }
        #endregion
    }
}
