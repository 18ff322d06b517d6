/*
 * Hivemind tick with no behaviour: it never acts and always returns false.
 */
namespace StepBack.Game;

using System.Collections.Concurrent;
using StepBack.WorldEmulator;

public static class Treelium
{
    internal static bool TickHivemind(OperationContext ocx, CharacterEntity actor)
    {
        return false;
    }
}
