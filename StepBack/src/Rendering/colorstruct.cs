/*
 * Holds one character byte together with its background and foreground console colours, all set by
 * the constructor.
 */
using System;

namespace StepBack.Rendering
{
    public struct colorstruct
    {
        public byte c;
        public ConsoleColor back;
        public ConsoleColor front;

        public colorstruct(ConsoleColor _back, ConsoleColor _front, byte _c)
        {
            back = _back;
            front = _front;
            c = _c;
        }
    }
}
