namespace StepBackWindows;

// What net48 lacks of the calls that StepBack.exe makes.
internal enum HighDpiMode { SystemAware }

internal static class Net48Shims
{
    extension(Application)
    {
        /// <summary>net48 takes the DPI mode from the app's manifest, not from code: nothing is set, so false.</summary>
        public static bool SetHighDpiMode(HighDpiMode mode) => false;
    }
}
