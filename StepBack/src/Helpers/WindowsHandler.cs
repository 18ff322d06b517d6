using System;
using System.Runtime.InteropServices;

namespace StepBack.Helpers
{
    /// <summary>
    /// Calls into the Windows console and window API; elsewhere (Mono on Linux) they do nothing.
    /// </summary>
    public static class WindowsHandler
    {
        public static bool UseWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("kernel32.dll", EntryPoint = "AttachConsole")]
        static extern bool NativeAttachConsole(int processId);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        static extern bool NativeShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Attaches to the console of a process (-1: the parent), so console output of a window
        /// program shows in the terminal that started it.
        /// </summary>
        public static bool AttachConsole(int processId) => UseWindows && NativeAttachConsole(processId);

        public static bool ShowWindow(IntPtr hWnd, int nCmdShow) => UseWindows && NativeShowWindow(hWnd, nCmdShow);
    }
}
