/*
 * Paints console color regions for the current game screen and supplies the palette lookups behind
 * them. UpdateColor picks the work from the game context. A battle gets a full layout of
 * background, clock line, text box, enemy and player windows. The world view turns the whole
 * raster dark red on black when the controlled entity's sector is a paradox. Every call then
 * stores a snapshot of the color grid in lastColorUpdate. The lookup methods turn an element, or a
 * one-character code, into a background and foreground pair, and standardColors switches most of
 * them between two palettes.
 */
using System;
using StepBack.Models;
using StepBack.Game;
using StepBack.WorldEmulator;

namespace StepBack.Rendering
{
    public static class ColorLogic
    {
        /// <summary>
        /// Replaced by SetWholeScreenColors before each whole-screen paint, so a stored copy that
        /// no longer matches shows a full repaint has happened since it was read.
        /// </summary>
        public static Guid FullColorGuid = Guid.NewGuid();
        /// <summary>
        /// Null until UpdateColor first completes, then the pair of color arrays returned by
        /// ColorGrid.GetColorBackup after the latest update.
        /// </summary>
        public static (ConsoleColor[][], ConsoleColor[][])? lastColorUpdate = null;
        /// <summary>
        /// True selects the first palette in each lookup. False mostly moves the element color to
        /// the foreground over a black background.
        /// </summary>
        public static bool standardColors = true;

        public static void UpdateColor(Rationale rat)
        {
            // COREBATTLE, and any context not listed, changes no colors, yet the snapshot below is
            // still taken.
            switch (rat.State.Context)
            {
                case GameContext.BATTLE:
                    ColorizeBattleScene(rat);
                    break;
                case GameContext.COREBATTLE:
                    break;
                case GameContext.WORLD:
                    WorldEntity c = rat.GameCtx.GetControlEntity();
                    WLoc l = c.Location;
                    // The sector is found from the world coordinates of the entity under control.
                    SectorMatrix sec = rat.State.GetSector(l.wX, l.wY);

                    // Only a paradox sector repaints here. Any other sector keeps whatever colors
                    // the grid already holds.
                    if (sec.IsParadox)
                    {
                        ColorGrid.ColorizeRegion(0, 0, Globals.raster.Width, Globals.raster.Height, ConsoleColor.Black, ConsoleColor.DarkRed);
                    }
                    break;
            }

            // Taken after every call, so it reflects the grid even when nothing was painted this
            // time.
            lastColorUpdate = ColorGrid.GetColorBackup();
        }

        private static void ColorizeBattleScene(Rationale rat)
        {
            // The terrain element decides the base palette for the whole battle screen.
            Models.Element terrElm = ElementLogic.GetTerrainElement(rat);
            (ConsoleColor backCol, ConsoleColor frontCol) = GetBattleSceneBaseColors(terrElm);

            // The full-raster base is painted first, and each later region overwrites part of it,
            // so this call must stay first. Arguments follow x, y, width, height, matching the
            // full-raster use of Width and Height.
            ColorGrid.ColorizeRegion(0, 0, Globals.raster.Width, Globals.raster.Height, backCol, frontCol);
            ColorGrid.ColorizeRegion(31, 0, 65, 1, null, ConsoleColor.White); // White line under clock
            ColorGrid.ColorizeRegion(4, 3, 44, 5, ConsoleColor.Gray, ConsoleColor.Black); // Text gray section on top left

            // Enemy windows
            WorldEntity e = rat.GameCtx.EnemyParty[0];
            // Enemy slots 0, 1 and 2 are read by index, so EnemyParty needs at least three
            // entries. A null slot keeps the base colors. The windows are 22 wide and sit side by
            // side at x 51, 73 (51+22) and 95 (73+22).
            if (e != null)
            {
                (ConsoleColor c1, ConsoleColor c2) = GetBattleSceneCharacterColors(e.GetElement());
                ColorGrid.ColorizeRegion(51, 3, 22, 14, c1, c2);
            }

            e = rat.GameCtx.EnemyParty[1];
            if (e != null)
            {
                (ConsoleColor c1, ConsoleColor c2) = GetBattleSceneCharacterColors(e.GetElement());
                ColorGrid.ColorizeRegion(73, 3, 22, 14, c1, c2);
            }

            e = rat.GameCtx.EnemyParty[2];
            if (e != null)
            {
                (ConsoleColor c1, ConsoleColor c2) = GetBattleSceneCharacterColors(e.GetElement());
                ColorGrid.ColorizeRegion(95, 3, 22, 14, c1, c2);
            }
            // Player windows
            int glX = 4;
            int glY = 20;
            // A fixed 44 by 8 box at (4, 20), painted whether or not any party member exists.
            ColorGrid.ColorizeRegion(glX, glY, 44, 8, ConsoleColor.Black, ConsoleColor.White);

            int pX = 54;
            int pY = 20;

            // Player slots start 22 columns apart: 54, 76 and 98. Each is only 16 wide, leaving a
            // 6-column gap. All three Y values equal 20, so using p1Y or p2Y for any slot gives
            // the same row.
            int p1X = pX + 0, p1Y = pY;
            int p2X = pX + 22, p2Y = pY;
            int p3X = pX + 44, p3Y = pY;

            WorldEntity p = rat.GameCtx.FriendlyParty[0];
            if (p != null)
            {
                // A value of zero or less paints the slot dark red on black. Otherwise the slot is
                // white on black, with a 12 by 1 strip at offset (+2, +6) in the carried item's
                // element colors. For slot 1 that strip lands at (56, 26).
                if (p.GetValue() <= 0)
                {
                    ColorGrid.ColorizeRegion(p1X, p1Y, 16, 8, ConsoleColor.Black, ConsoleColor.DarkRed);
                }
                else
                {
                    ColorGrid.ColorizeRegion(p1X, p2Y, 16, 8, ConsoleColor.Black, ConsoleColor.White);
                    (ConsoleColor c1, ConsoleColor c2) = GetBattleSceneCharacterColors(p.GetCarry()?.GetElement());
                    ColorGrid.ColorizeRegion(p1X + 2, p1Y + 6, 12, 1, c1, c2);
                }

            }

            // Slot 2 follows the same rules at x 76, with its strip at (78, 26).
            p = rat.GameCtx.FriendlyParty[1];
            if (p != null)
            {
                if (p.GetValue() <= 0)
                {
                    ColorGrid.ColorizeRegion(p2X, p1Y, 16, 8, ConsoleColor.Black, ConsoleColor.DarkRed);
                }
                else
                {
                    ColorGrid.ColorizeRegion(p2X, p2Y, 16, 8, ConsoleColor.Black, ConsoleColor.White);
                    (ConsoleColor c1, ConsoleColor c2) = GetBattleSceneCharacterColors(p.GetCarry()?.GetElement());
                    ColorGrid.ColorizeRegion(p2X + 2, p1Y + 6, 12, 1, c1, c2);
                }

            }

            // Slot 3 follows the same rules at x 98, with its strip at (100, 26).
            p = rat.GameCtx.FriendlyParty[2];
            if (p != null)
            {
                if (p.GetValue() <= 0)
                {
                    ColorGrid.ColorizeRegion(p3X, p1Y, 16, 8, ConsoleColor.Black, ConsoleColor.DarkRed);
                }
                else
                {
                    ColorGrid.ColorizeRegion(p3X, p1Y, 16, 8, ConsoleColor.Black, ConsoleColor.White);
                    (ConsoleColor c1, ConsoleColor c2) = GetBattleSceneCharacterColors(p.GetCarry()?.GetElement());
                    ColorGrid.ColorizeRegion(p3X + 2, p1Y + 6, 12, 1, c1, c2);
                }
            }
        }

        /// <summary>
        /// Elements with no case of their own here, Void included, fall to the default pair. In the
        /// standard palette that is DarkGray on Black, and in the other it is White on Black.
        /// </summary>
        public static (ConsoleColor Background, ConsoleColor Foreground) GetBattleSceneBaseColors(Models.Element elm)
        {
            if (standardColors)
            {
                switch (elm)
                {
                    case Models.Element.Neutral: return (ConsoleColor.DarkBlue, ConsoleColor.White);
                    case Models.Element.Silly: return (ConsoleColor.Black, ConsoleColor.Gray);
                    case Models.Element.Talkative: return (ConsoleColor.Black, ConsoleColor.Cyan);
                    case Models.Element.Careless: return (ConsoleColor.Black, ConsoleColor.Green);
                    case Models.Element.Wishful: return (ConsoleColor.Black, ConsoleColor.Magenta);
                    case Models.Element.Unlucky: return (ConsoleColor.Black, ConsoleColor.Red);
                    case Models.Element.Reasonable: return (ConsoleColor.DarkBlue, ConsoleColor.Yellow);
                    default: return (ConsoleColor.Black, ConsoleColor.DarkGray);
                }
            }
            else
            {
                switch (elm)
                {
                    case Models.Element.Neutral: return (ConsoleColor.Black, ConsoleColor.Blue);
                    case Models.Element.Silly: return (ConsoleColor.Black, ConsoleColor.Gray);
                    case Models.Element.Talkative: return (ConsoleColor.Black, ConsoleColor.Cyan);
                    case Models.Element.Careless: return (ConsoleColor.Black, ConsoleColor.Green);
                    case Models.Element.Wishful: return (ConsoleColor.Black, ConsoleColor.Magenta);
                    case Models.Element.Unlucky: return (ConsoleColor.Black, ConsoleColor.Red);
                    case Models.Element.Reasonable: return (ConsoleColor.Black, ConsoleColor.Yellow);
                    default: return (ConsoleColor.Black, ConsoleColor.White);
                }
            }
            
        }

        /// <summary>
        /// Uses the same scheme of dark backgrounds with white text, keyed by a single character.
        /// 'I' and 'S' share DarkGray. Any other character gives White on Black.
        /// </summary>
        public static (ConsoleColor, ConsoleColor) GetWorldAreaColor(char elm)
        {
            switch (elm)
            {
                case 'N': return (ConsoleColor.DarkBlue, ConsoleColor.White);
                case 'I': case 'S': return (ConsoleColor.DarkGray, ConsoleColor.White);
                case 'Q': return (ConsoleColor.DarkCyan, ConsoleColor.White);
                case 'T': return (ConsoleColor.DarkGreen, ConsoleColor.White);
                case 'W': return (ConsoleColor.DarkMagenta, ConsoleColor.White);
                case 'U': return (ConsoleColor.DarkRed, ConsoleColor.White);
                case 'R': return (ConsoleColor.DarkYellow, ConsoleColor.White);
                default: return (ConsoleColor.Black, ConsoleColor.White);
            }
        }

        /// <summary>
        /// Null is checked before the switch. In the standard palette it gives White on Black, and
        /// in the other Gray on Black. Void has its own inverted entry only in the standard
        /// palette. Otherwise it falls to the default.
        /// </summary>
        public static (ConsoleColor Background, ConsoleColor Foreground) GetBattleSceneCharacterColors(Models.Element? elm)
        {
            if (standardColors)
            {
                if (elm == null)
                    return (ConsoleColor.Black, ConsoleColor.White);
                else
                    switch (elm)
                    {
                        case Models.Element.Neutral: return (ConsoleColor.DarkBlue, ConsoleColor.White);
                        case Models.Element.Silly: return (ConsoleColor.Gray, ConsoleColor.White);
                        case Models.Element.Talkative: return (ConsoleColor.DarkCyan, ConsoleColor.White);
                        case Models.Element.Careless: return (ConsoleColor.DarkGreen, ConsoleColor.White);
                        case Models.Element.Wishful: return (ConsoleColor.DarkMagenta, ConsoleColor.White);
                        case Models.Element.Unlucky: return (ConsoleColor.DarkRed, ConsoleColor.White);
                        case Models.Element.Reasonable: return (ConsoleColor.DarkYellow, ConsoleColor.White);
                        case Models.Element.Void: return (ConsoleColor.White, ConsoleColor.Black);
                        default: return (ConsoleColor.Black, ConsoleColor.White);
                    }
            }
            else
            {
                if (elm == null) return (ConsoleColor.Black, ConsoleColor.Gray);

                switch (elm)
                {
                    case Models.Element.Neutral: return (ConsoleColor.Black, ConsoleColor.Blue);
                    case Models.Element.Silly: return (ConsoleColor.Black, ConsoleColor.DarkGray);
                    case Models.Element.Talkative: return (ConsoleColor.Black, ConsoleColor.Cyan);
                    case Models.Element.Careless: return (ConsoleColor.Black, ConsoleColor.Green);
                    case Models.Element.Wishful: return (ConsoleColor.Black, ConsoleColor.Magenta);
                    case Models.Element.Unlucky: return (ConsoleColor.Black, ConsoleColor.Red);
                    case Models.Element.Reasonable: return (ConsoleColor.Black, ConsoleColor.Yellow);
                    default: return (ConsoleColor.Black, ConsoleColor.Gray);
                }
            }
        }

        public static (ConsoleColor back, ConsoleColor front) GetWorldSceneColors(Models.Element elm, bool colorNeutral = false)
        {
            if (standardColors)
            {
                switch (elm)
                {
                    // Neutral breaks out of the switch, as do unlisted elements, and reaches the
                    // shared return below. For example, Neutral with colorNeutral true gives
                    // DarkBlue and White, and with false gives Black and White.
                    case Models.Element.Neutral: break;
                    case Models.Element.Silly: return (ConsoleColor.Gray, ConsoleColor.White);
                    case Models.Element.Talkative: return (ConsoleColor.DarkCyan, ConsoleColor.White);
                    case Models.Element.Careless: return (ConsoleColor.DarkGreen, ConsoleColor.White);
                    case Models.Element.Wishful: return (ConsoleColor.DarkMagenta, ConsoleColor.White);
                    case Models.Element.Unlucky: return (ConsoleColor.DarkRed, ConsoleColor.White);
                    case Models.Element.Reasonable: return (ConsoleColor.DarkYellow, ConsoleColor.White);
                }
                return (colorNeutral) ? (ConsoleColor.DarkBlue, ConsoleColor.White) : (ConsoleColor.Black, ConsoleColor.White);
            }
            else
            {
                switch (elm)
                {
                    case Models.Element.Neutral: break;
                    case Models.Element.Silly: return (ConsoleColor.Black, ConsoleColor.DarkGray);
                    case Models.Element.Talkative: return (ConsoleColor.Black, ConsoleColor.Cyan);
                    case Models.Element.Careless: return (ConsoleColor.Black, ConsoleColor.Green);
                    case Models.Element.Wishful: return (ConsoleColor.Black, ConsoleColor.Magenta);
                    case Models.Element.Unlucky: return (ConsoleColor.Black, ConsoleColor.Red);
                    case Models.Element.Reasonable: return (ConsoleColor.Black, ConsoleColor.Yellow);
                }
                // Here colorNeutral puts Blue in the foreground and keeps the background black.
                return (colorNeutral) ? (ConsoleColor.Black, ConsoleColor.Blue) : (ConsoleColor.Black, ConsoleColor.White);
            }
        }

        /// <summary>
        /// Ignores standardColors. It matches the standard world-scene palette except that Silly
        /// uses a DarkGray background instead of Gray.
        /// </summary>
        public static (ConsoleColor, ConsoleColor) GetWorldMapColors(Models.Element elm, bool colorNeutral = false)
        {
            switch (elm)
            {
                case Models.Element.Neutral: break;
                case Models.Element.Silly: return (ConsoleColor.DarkGray, ConsoleColor.White);
                case Models.Element.Talkative: return (ConsoleColor.DarkCyan, ConsoleColor.White);
                case Models.Element.Careless: return (ConsoleColor.DarkGreen, ConsoleColor.White);
                case Models.Element.Wishful: return (ConsoleColor.DarkMagenta, ConsoleColor.White);
                case Models.Element.Unlucky: return (ConsoleColor.DarkRed, ConsoleColor.White);
                case Models.Element.Reasonable: return (ConsoleColor.DarkYellow, ConsoleColor.White);
            }
            return (colorNeutral) ? (ConsoleColor.DarkBlue, ConsoleColor.White) : (ConsoleColor.Black, ConsoleColor.White);
        }

        /// <summary>
        /// The Guid is replaced before painting, so any repaint through here shows up in
        /// FullColorGuid. With no arguments the screen becomes White on Black.
        /// </summary>
        internal static void SetWholeScreenColors(ConsoleColor back = ConsoleColor.Black, ConsoleColor front = ConsoleColor.White)
        {
            FullColorGuid = Guid.NewGuid();
            ColorGrid.ColorizeRegion(0, 0, Globals.raster.Width, Globals.raster.Height, back, front);
        }
    }
}
