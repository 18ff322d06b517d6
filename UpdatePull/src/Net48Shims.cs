using System;

namespace UpdatePull
{
    // What net48 lacks of the calls that this tool makes.
    internal static class Net48Shims
    {
        public static string[] Split(this string s, string separator, StringSplitOptions options) => s.Split(new[] { separator }, options);
    }
}
