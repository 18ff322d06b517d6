using System.Collections.Generic;

namespace System
{
    /// <summary>
    /// What net48 lacks of the calls that the engine makes, under the names the callers use.
    /// </summary>
    internal static class Net48Shims
    {
        private static readonly Random shared = new Random();

        extension(Math)
        {
            public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
            public static double Clamp(double value, double min, double max) => value < min ? min : value > max ? max : value;
            public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        }

        extension(Random)
        {
            public static Random Shared => shared;
        }

        extension(Random random)
        {
            public long NextInt64(long min, long max) => min + (long)(random.NextDouble() * (max - min));
            public long NextInt64() => (long)(random.NextDouble() * long.MaxValue);
            public float NextSingle() => (float)random.NextDouble();
        }

        extension(Array)
        {
            public static void Fill<T>(T[] array, T value)
            {
                for (int i = 0; i < array.Length; i++) array[i] = value;
            }
        }

        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key)
        {
            var seen = new HashSet<TKey>();
            foreach (T item in source)
                if (seen.Add(key(item))) yield return item;
        }

        // (new shims above this line)
    }
}
