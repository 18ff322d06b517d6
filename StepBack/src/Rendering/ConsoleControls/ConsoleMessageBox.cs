using System;
using StepBack.Helpers;

namespace StepBack.Rendering.ConsoleControls
{
    /// <summary>
    /// A select box that shows a text and lays its entries out as a row of buttons along the
    /// bottom, moved through with the left and right arrows.
    /// </summary>
    public class ConsoleMessageBox : ConsoleSelectBox
    {
        public string Text = "";

        protected override ConsoleKey NextKey => ConsoleKey.RightArrow;
        protected override ConsoleKey PreviousKey => ConsoleKey.LeftArrow;

        public override void Paint(CharLayer WorkLayer)
        {
            PaintFrame(WorkLayer);
            string[] lines = (Text ?? "").Replace("\r", "").Split('\n');
            // The text sits inside the frame; lines past its bottom are dropped.
            for (int i = 0; i < lines.Length && i < Height - 4; i++)
                WorkLayer.WriteLine(lines[i].Length > Width - 4 ? lines[i].Substring(0, Width - 4) : lines[i], Location.X + 2, Location.Y + 1 + i);
            int x = Location.X + 2;
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Item1 == null) continue;
                string button = i == SelectedIndex ? $"[{Items[i].Item1}]" : $" {Items[i].Item1} ";
                WorkLayer.WriteLine(button, x, Location.Y + Height - 2);
                x += button.Length + 2;
            }
        }
    }
}
