using System.IO;

namespace StepBack.Helpers
{
    /// <summary>
    /// Persisted parameters: one file per parameter in DATA/FLAGS, named after it and holding its
    /// value (empty for a parameter that is only set). They outlive the run.
    /// </summary>
    public static class Params
    {
        static string PathOf(string name) => Path.Combine(Globals.flagsDir, name);

        public static bool IsParamSet(string name) => File.Exists(PathOf(name));

        public static void SetParam(string name, string value = null) => File.WriteAllText(PathOf(name), value ?? string.Empty);

        public static void RemoveParam(string name)
        {
            if (IsParamSet(name)) File.Delete(PathOf(name));
        }

        /// <summary>
        /// The value stored with SetParam, or null when the parameter is not set.
        /// </summary>
        public static string ReadParam(string name) => IsParamSet(name) ? File.ReadAllText(PathOf(name)) : null;
    }
}
