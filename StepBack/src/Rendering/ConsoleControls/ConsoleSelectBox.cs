using System;
using System.Collections.Generic;
using System.Drawing;
using StepBack.Helpers;
using StepBack.Rendering.Sound;

namespace StepBack.Rendering.ConsoleControls
{
    /// <summary>
    /// Bordered box with a title and a vertical list of entries, each running its action when
    /// chosen. Null entries are left out and blank ones are separators the cursor skips. Back or
    /// Escape closes the box through AlwaysOnTop.GoBack.
    /// </summary>
    public class ConsoleSelectBox : IConsoleControl
    {
        public int SelectedIndex = 0;
        public int Width;
        public int Height;
        public string Title;
        public Point Location;
        public List<(string, Action)> Items = new();

        bool focused = false;

        /// <summary>
        /// Takes the keys; a selection on an entry that cannot be chosen moves to the next one.
        /// </summary>
        public void SetFocus()
        {
            focused = true;
            if (Items.Count > 0 && !IsSelectable(SelectedIndex)) Move(1);
        }
        public bool IsFocused() => focused;

        protected bool IsSelectable(int i) => i >= 0 && i < Items.Count && !string.IsNullOrWhiteSpace(Items[i].Item1);

        /// <summary>
        /// The key that moves the cursor to the next entry; a message box lays its entries out in a
        /// row, so it uses the right arrow.
        /// </summary>
        protected virtual ConsoleKey NextKey => ConsoleKey.DownArrow;
        protected virtual ConsoleKey PreviousKey => ConsoleKey.UpArrow;

        public void SendKey(ConsoleKey? key)
        {
            if (key == null) return;
            switch (key.Value)
            {
                case ConsoleKey.Enter:
                case ConsoleKey.Spacebar:
                    if (!IsSelectable(SelectedIndex)) return;
                    SfxLogic.FireSfx("Menu_Select");
                    Items[SelectedIndex].Item2?.Invoke();
                    break;
                case ConsoleKey.Backspace:
                case ConsoleKey.Escape:
                    SfxLogic.FireSfx("Menu_Back");
                    AlwaysOnTop.GoBack();
                    break;
                case var k when k == NextKey:
                    Move(1);
                    SfxLogic.FireSfx("Menu_Move");
                    break;
                case var k when k == PreviousKey:
                    Move(-1);
                    SfxLogic.FireSfx("Menu_Move");
                    break;
            }
        }

        /// <summary>
        /// Moves to the next selectable entry in the direction, wrapping around the ends.
        /// </summary>
        void Move(int step)
        {
            for (int n = 0; n < Items.Count; n++)
            {
                SelectedIndex = (SelectedIndex + step + Items.Count) % Items.Count;
                if (IsSelectable(SelectedIndex)) return;
            }
        }

        /// <summary>
        /// Draws the frame with the title on its top border.
        /// </summary>
        protected void PaintFrame(CharLayer WorkLayer)
        {
            char[][] frame = AsciiHelpers.GetFilled2dCharArrayWithBorder(Width, Height, ' ', '┼');
            AsciiHelpers.LinkLines(frame);
            WorkLayer.WriteText(frame, Location.X, Location.Y);
            if (Title != null) WorkLayer.WriteLine($" {Title} ", Location.X + 2, Location.Y);
        }

        public virtual void Paint(CharLayer WorkLayer)
        {
            PaintFrame(WorkLayer);
            int row = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Item1 == null) continue;
                WorkLayer.WriteLine((i == SelectedIndex ? "> " : "  ") + Items[i].Item1, Location.X + 2, Location.Y + 2 + row);
                row++;
            }
        }
    }
}
