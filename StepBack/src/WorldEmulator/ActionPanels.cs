using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// A bordered panel that walks a menu tree one list at a time. Enter opens a sub-menu, or on a
    /// leaf sets ActionOut to the chosen path (every opened entry under the root, then the leaf);
    /// a menu marked IsItemSelect first asks for one of the control entity's items and keeps it in
    /// its SelectedItem. Backspace goes back one list; backing out of the root sets an empty
    /// ActionOut, which means the menu was closed without an action.
    /// </summary>
    public abstract class MenuActionPanel
    {
        class Level
        {
            public MenuItem Node;
            public ConsoleSelectList List;
            public bool ItemStage;
        }

        protected readonly int width;
        protected readonly int height;
        protected readonly char borderChar;
        protected readonly Rationale rat;
        readonly List<Level> levels = new List<Level>();

        public List<MenuItem> ActionOut = null;

        public ConsoleSelectList FocusedControl => levels.Count > 0 ? levels[levels.Count - 1].List : null;

        protected MenuActionPanel(int _width, int _height, Rationale _rat, char _borderChar, MenuItem root)
        {
            width = _width;
            height = _height;
            rat = _rat;
            borderChar = _borderChar;
            if (root != null) Open(root);
        }

        void Open(MenuItem node)
        {
            bool itemStage = node.IsItemSelect && node.SelectedItem == null;
            List<(string, object)> options;
            if (itemStage)
                options = (rat?.GameCtx?.GetControlEntity()?.GetItems() ?? new List<ItemEntity>())
                    .Select(it => (it.GetNaturalName(), (object)it)).ToList();
            else
                options = (node.SubItems ?? new List<MenuItem>()).Select(it => (it.Name, (object)it)).ToList();
            if (options.Count == 0) return;
            levels.Add(new Level { Node = node, ItemStage = itemStage, List = new ConsoleSelectList(width - 4, options, null, false, height - 2) });
        }

        public void EvalConsoleKey(ConsoleKey key)
        {
            if (levels.Count == 0)
            {
                ActionOut = new List<MenuItem>();
                return;
            }
            var top = levels[levels.Count - 1];
            top.List.EvalConsoleKey(key);
            switch (key)
            {
                case ConsoleKey.Backspace:
                case ConsoleKey.Escape:
                    levels.RemoveAt(levels.Count - 1);
                    if (!top.ItemStage && top.Node.IsItemSelect) top.Node.SelectedItem = null;
                    if (levels.Count == 0) ActionOut = new List<MenuItem>();
                    break;
                case ConsoleKey.Enter:
                case ConsoleKey.Spacebar:
                    var payload = top.List.GetCurrentOption().Item2;
                    if (top.ItemStage)
                    {
                        top.Node.SelectedItem = new[] { (ItemEntity)payload };
                        levels.RemoveAt(levels.Count - 1);
                        Open(top.Node);
                        if (levels.Count == 0 || levels[levels.Count - 1].Node != top.Node)
                            ActionOut = Path(top.Node);
                        break;
                    }
                    var chosen = (MenuItem)payload;
                    if ((chosen.SubItems != null && chosen.SubItems.Count > 0) || chosen.IsItemSelect)
                    {
                        int before = levels.Count;
                        Open(chosen);
                        if (levels.Count == before) ActionOut = Path(chosen);
                    }
                    else ActionOut = Path(chosen);
                    break;
            }
        }

        List<MenuItem> Path(MenuItem leaf)
        {
            var path = levels.Skip(1).Select(it => it.Node).Distinct().ToList();
            if (!path.Contains(leaf)) path.Add(leaf);
            return path;
        }

        public char[][] GetRaster()
        {
            var raster = new Raster(width, height);
            var layer = raster.AddNewLayer<CharLayer>();
            layer.WriteText(new ConsolePanel(width, height, borderChar).GetRaster(), 0, 0);
            if (FocusedControl != null)
                layer.WriteText(FocusedControl.GetRaster(), 1, 1);
            return raster.GetRaster();
        }
    }

    /// <summary>
    /// The battle menu of the friendly whose turn it is (BattleContext.BattleMenu).
    /// </summary>
    public class BattleActionPanel : MenuActionPanel
    {
        public BattleActionPanel(int _width, int _height, Rationale _rat, char _borderChar = '╬')
            : base(_width, _height, _rat, _borderChar, _rat?.BattleCtx?.BattleMenu) { }
    }

    /// <summary>
    /// The world menu of the control entity (LocalWorldContext.InteractMenu).
    /// </summary>
    public class WorldActionPanel : MenuActionPanel
    {
        public WorldActionPanel(int _width, int _height, Rationale _rat, char _borderChar = '╬')
            : base(_width, _height, _rat, _borderChar, _rat?.LocalCtx?.InteractMenu) { }
    }
}
