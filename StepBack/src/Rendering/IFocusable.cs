/*
 * Anything that evaluates a single console key passed to it.
 */
using System;

namespace StepBack.Rendering
{
    public interface IFocusable
    {
        void EvalConsoleKey(ConsoleKey key);
    }
}
