/*
 * A focusable control that takes keys and paints itself onto a CharLayer.
 */
using System;

namespace StepBack.Rendering.ConsoleControls
{
    public interface IConsoleControl
    {
        void SendKey(ConsoleKey? key);
        void Paint(CharLayer WorkLayer);
        void SetFocus();
        bool IsFocused();
    }
}
