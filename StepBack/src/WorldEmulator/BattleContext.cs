using StepBack.Models;
using StepBack.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// Builds the context of a battle state, as LocalWorld and GlobalWorld do for the world.
    /// </summary>
    public static class Battle
    {
        public static BattleContext FetchContext(Rationale rat)
        {
            var ctx = new BattleContext();
            if (rat.State.GameState != null)
                ctx.GenerateBattleMenu(rat.State, BattleWorkFlow.GetFriendlysTurn(rat.State));
            return ctx;
        }
    }

    /// <summary>
    /// The battle menu of the friendly whose turn it is (null while nobody may choose), and the
    /// corner markers drawn around a battle portrait.
    /// </summary>
    public class BattleContext
    {
        public MenuItem BattleMenu = null;

        /// <summary>
        /// The screen and colours as they were before the first marker was drawn, put back by
        /// UnhighlightAll.
        /// </summary>
        public static char[][] HighlightBackupScreenshot = null;
        public static (ConsoleColor[][], ConsoleColor[][]) HighlightBackupColors = (null, null);

        /// <summary>
        /// The menu offers Attack (one entry per living enemy), Items (used on a friendly or an
        /// enemy), Wait and Escape. A null friendly leaves no menu.
        /// </summary>
        public void GenerateBattleMenu(WorldState state, WorldEntity friendly)
        {
            BattleMenu = null;
            if (friendly == null || state.GameState == null) return;
            var gs = state.GameState;

            var enemies = gs.EnemyParty.Where(it => it != null && it.GetValue() > 0)
                .Select(it => (MenuItem)new MenuItemHighlight(it.GetName(), it.GetDescription(), _payload: it)).ToList();
            var targets = gs.FriendlyParty.Where(it => it != null)
                .Select(it => new MenuItem(it.GetName(), it.GetDescription(), _payload: it)).ToList();
            targets.AddRange(gs.EnemyParty.Where(it => it != null && it.GetValue() > 0)
                .Select(it => (MenuItem)new MenuItemHighlight(it.GetName(), it.GetDescription(), _payload: it)));

            var actions = new List<MenuItem>();
            if (enemies.Count > 0)
                actions.Add(new MenuItem("Attack", "Attack an enemy with the carried weapon", enemies));
            actions.Add(new MenuItem("Items", "Use an item on an entity", targets, _isItemSelect: true));
            actions.Add(new MenuItem("Wait", "Let the turn pass"));
            actions.Add(new MenuItem("Escape", "Try to leave the battle"));
            BattleMenu = new MenuItem(friendly.GetName(), friendly.GetDescription(), actions, _payload: friendly);
        }

        /// <summary>
        /// Marks the portrait of slot index: 0..2 are the friendly slots, 3..5 the enemy slots.
        /// </summary>
        public static void Highlight(CharLayer layer, int index)
        {
            var (pos, size) = BattleLocations.GetSlot(index);
            var corners = new[] { new Point(pos.X, pos.Y), new Point(pos.X + size.Width - 1, pos.Y),
                new Point(pos.X, pos.Y + size.Height - 1), new Point(pos.X + size.Width - 1, pos.Y + size.Height - 1) };
            foreach (var c in corners)
                layer.WriteText("♦", c);
        }

        /// <summary>
        /// Marks the portrait of the given entity, looked up by serial in the enemy party (or the
        /// friendly party when isEnemy is false); an entity in neither is not marked.
        /// </summary>
        public static void Highlight(CharLayer layer, Rationale rat, WorldEntity entity, bool isEnemy)
        {
            if (entity == null || rat?.GameCtx == null) return;
            var party = isEnemy ? rat.GameCtx.EnemyParty : rat.GameCtx.FriendlyParty;
            for (int i = 0; i < party.Length; i++)
                if (party[i] != null && party[i].Serial == entity.Serial)
                    Highlight(layer, isEnemy ? i + 3 : i);
        }

        /// <summary>
        /// Puts back the screen and colours saved before the markers were drawn.
        /// </summary>
        public static void UnhighlightAll(CharLayer layer)
        {
            if (HighlightBackupScreenshot != null)
                layer.WriteText(HighlightBackupScreenshot);
            if (HighlightBackupColors.Item1 != null)
                ColorGrid.RestoreColorSnapshot(HighlightBackupColors);
        }
    }

    /// <summary>
    /// Where the battle scene draws its panels and portraits on the 119x29 screen: the panels
    /// stack down the left side, the enemies (22x15) along the top right and the friendlies
    /// (16x9) below them.
    /// </summary>
    public static class BattleLocations
    {
        public static Point battleContextPanelLocation = new Point(1, 1);
        public static Point infoPanelLocation = new Point(1, 7);
        public static Point ActionPanelLocation = new Point(1, 16);

        public static Point EnemyParty0Position = new Point(48, 1);
        public static Point EnemyParty1Position = new Point(71, 1);
        public static Point EnemyParty2Position = new Point(94, 1);

        public static Point FriendlyParty0Position = new Point(51, 18);
        public static Point FriendlyParty1Position = new Point(74, 18);
        public static Point FriendlyParty2Position = new Point(97, 18);

        public static readonly Size FriendlySize = new Size(16, 9);
        public static readonly Size EnemySize = new Size(22, 15);

        /// <summary>
        /// The position and size of slot index (0..2 friendly, 3..5 enemy).
        /// </summary>
        public static (Point, Size) GetSlot(int index)
        {
            switch (index)
            {
                case 0: return (FriendlyParty0Position, FriendlySize);
                case 1: return (FriendlyParty1Position, FriendlySize);
                case 2: return (FriendlyParty2Position, FriendlySize);
                case 3: return (EnemyParty0Position, EnemySize);
                case 4: return (EnemyParty1Position, EnemySize);
                default: return (EnemyParty2Position, EnemySize);
            }
        }
    }
}
