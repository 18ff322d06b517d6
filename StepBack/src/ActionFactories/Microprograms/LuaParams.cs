using System.IO;

namespace StepBack.ActionFactories.Microprograms
{
    /// <summary>
    /// Parameters of the online programs (flags, S16/W16): one file per parameter in
    /// DATA/LUAFLAGS, named after it and holding its value, as Params does for DATA/FLAGS.
    /// </summary>
    public static class LuaParams
    {
        static string PathOf(string name) => Path.Combine(Globals.luaFlagsDir, name);

        public static bool IsParamSet(string name) => File.Exists(PathOf(name));

        public static void SetParam(string name, string value) => File.WriteAllText(PathOf(name), value ?? string.Empty);

        /// <summary>
        /// The stored value, or null when the parameter is not set.
        /// </summary>
        public static string ReadParam(string name) => IsParamSet(name) ? File.ReadAllText(PathOf(name)) : null;
    }
}
