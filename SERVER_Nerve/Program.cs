using StepBackNerveLib;

namespace SERVER_Nerve;

internal static class Program
{
    /// <summary>
    /// isWindows picks the Windows build of the programs: Nerve starts SERVER_Node.exe beside it
    /// (Mono runs it on any system) rather than the dotnet LINUX_Node.dll, which this build has not.
    /// </summary>
    static void Main(string[] args) => Nerve.Run(args, true);
}
