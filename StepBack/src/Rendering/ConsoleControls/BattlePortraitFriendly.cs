/*
 * Draws a 16x9 battle card for one friendly entity: a turn counter on row 0, a bordered frame on
 * rows 1 to 8, and the name, HP, durability and element inside the frame. The result is cached in
 * rasterBuffer until UpdatePortrait or InvalidateBuffer clears it.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.WorldEmulator;
using System.Drawing;
using Point = System.Drawing.Point;

namespace StepBack.Rendering.ConsoleControls
{
    public class BattlePortraitFriendly
    {
        StepBack.WorldEmulator.WorldEntity entity;
        Raster localRaster;
        ConsolePanel consolePanel;
        CharLayer writePanel;

        int width = 16;
        int height = 9;

        char borderChar = '╬';

        char[][] rasterBuffer = null;

        bool highlighted = false;

        public BattlePortraitFriendly(StepBack.WorldEmulator.WorldEntity we)
        {
            localRaster = new Raster(width, height);
            // The frame is one row shorter than the card because it is written from row 1, which
            // leaves row 0 for the turn counter.
            consolePanel = new ConsolePanel(width, height-1, borderChar);
            writePanel = localRaster.AddNewLayer<CharLayer>();
            writePanel.SetTransparent();

            highlighted = isHighlighted();

            UpdatePortrait(we);
        }

        /// <summary>
        /// Returns true only when the entity whose turn it is, per SB.Rationale's state, has the
        /// same Serial as this portrait's entity; it returns false if either is null.
        /// </summary>
        private bool isHighlighted()
        {
            var rat = SB.Rationale;
            var friend = BattleWorkFlow.GetFriendlysTurn(rat.State);
            if (friend != null && entity != null)
                if (friend.Serial == entity.Serial)
                    return true;

            return false;
        }

        public void UpdatePortrait(WorldEntity we)
        {
            entity = we;
            InvalidateBuffer();
        }

        public void InvalidateBuffer()
        {
            rasterBuffer = null;
        }

        public char[][] GetRaster()
        {
            return GetRaster(null);
        }

        /// <summary>
        /// The cache is not keyed on rat, so the first call after invalidation decides whether the
        /// turn highlight is drawn and which Rationale the blind check uses. The parameterless
        /// overload passes null, so it never draws the highlight.
        /// </summary>
        public char[][] GetRaster(Rationale rat)
        {
            if (rasterBuffer != null)
                return rasterBuffer;

            if (entity == null)
            {
                rasterBuffer = AsciiHelpers.GetFilled2dCharArray(width, height, '¶');
                return rasterBuffer;
            }

            bool blind = FactsManager.IsSet(FactsManager.VALOR + "_Blind", rat);

            int z = 0;
            int nameHeight = 1;

            int _x = z;
            int _y = nameHeight;

            var borderRaster = consolePanel.GetRaster();
            writePanel.WriteText(borderRaster, 0, 1, false);

            // The highlight puts a solid block with a half block beside it at each of the frame's
            // four corners; the frame's top edge is row 1 and its bottom edge is the layer's last
            // row.
            if (rat != null)
            {
                if (isHighlighted())
                {
                    writePanel.WriteChar('█', 0, 1);
                    writePanel.WriteChar('▀', 1, 1);
                    writePanel.WriteChar('█', writePanel.Width - 1, 1);
                    writePanel.WriteChar('▀', writePanel.Width - 2, 1);

                    writePanel.WriteChar('█', 0, writePanel.Height - 1);
                    writePanel.WriteChar('▄', 1, writePanel.Height - 1);
                    writePanel.WriteChar('█', writePanel.Width - 1, writePanel.Height - 1);
                    writePanel.WriteChar('▄', writePanel.Width - 2, writePanel.Height - 1);
                }
            }

            Point p = new Point(_x + 2, 0);
            var state = TimeFlow.getCurrentState();
            var turnCount = state.GameState.GetEntityWait(entity);
            char[] wait = OneLiners.GetTurnCounter(10, turnCount, true);
            // When blind, the counter is replaced by '¶' cells of the same length.
            if (!blind)
                writePanel.WriteLine(wait, p);
            else
                writePanel.WriteLine(new string('¶', wait.Length).ToCharArray(), p);


            writePanel.WriteText(entity.GetName(false) ?? "", new Point(_x + 3, _y + 1), false);

            long value = entity.GetValue(false);
            // Negative values show as 0, left-padded with dots to five places, so 42 gives "HP:
            // ...42". A "±" is appended when LimiterLogic reports an overheal.
            string hp = "HP:  " + (value < 0 ? 0 : value).ToString().PadLeft(5, '.');
            if (entity.CharacterIdentity != null)
                if (LimiterLogic.IsCharacterOverheal(entity.CharacterIdentity))
                    hp += "±";
            if (!blind)
                writePanel.WriteText(hp, new Point(_x + 3, _y + 3), false);

            var carry = entity.CharacterIdentity?.Carry;
            // A missing carried item shows as 0. The "±" is added only when the item is an
            // ItemWeapon and LimiterLogic.IsWeaponOverdur returns true.
            string durability = "DUR: " + (carry != null ? carry.Value : 0).ToString().PadLeft(5, '.');
            if (carry is ItemWeapon weapon && LimiterLogic.IsWeaponOverdur(weapon))
                durability += "±";
            if (!blind)
                writePanel.WriteText(durability, new Point(_x + 3, _y + 4), false);

            // The element is shown even when blind; with no character or carried item, the enum's
            // default value is printed.
            writePanel.WriteText((entity.CharacterIdentity?.Carry?.Element ?? default).ToString(), new Point(_x + 3, _y + 6), false);

            rasterBuffer = localRaster.GetRaster();
            return rasterBuffer;
        }
    }
}
