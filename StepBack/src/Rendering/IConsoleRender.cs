/*
 * Console output target: writes a char span or a whole screen with per-cell background and
 * foreground colours, and exposes Draw and the current colours.
 */
using System;

namespace StepBack.Rendering
{
    public interface IConsoleRender
    {
        void Write(char[] buffer, int index, int count);
        void WriteScreen(char[][] charArrayRaster, int width, int height, ConsoleColor[][] gridBackgroundColor, ConsoleColor[][] gridForegroundColor);
        void Draw();
        ConsoleColor BackgroundColor { get; set; }
        ConsoleColor ForegroundColor { get; set; }
    }
}
