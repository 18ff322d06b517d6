using StepBack;

namespace SERVER_Node;

internal static class Program
{
    /// <summary>
    /// isWindows picks the Windows build of the programs (the .exe files), which is what this
    /// build is; Mono runs them on any system.
    /// </summary>
    static void Main(string[] args) => Node.Run(args, true);
}
