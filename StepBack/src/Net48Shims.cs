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
            // min is tested first, so with min above max the result is always min or max.
            public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
            public static double Clamp(double value, double min, double max) => value < min ? min : value > max ? max : value;
            public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        }

        extension(Random)
        {
            // Every caller of Random.Shared gets this one instance.
            public static Random Shared => shared;
        }

        extension(Random random)
        {
            // NextDouble is below 1, so max is never returned. For (10, 20) the result is 10 to
            // 19.
            public long NextInt64(long min, long max) => min + (long)(random.NextDouble() * (max - min));
            // From 0 up to, but not including, long.MaxValue.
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

        /// <summary>
        /// Keeps the first item for each key in source order. Items are yielded lazily.
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key)
        {
            var seen = new HashSet<TKey>();
            foreach (T item in source)
                if (seen.Add(key(item))) yield return item;
        }

        extension(string)
        {
            public static string Join(char separator, IEnumerable<string> values) => string.Join(separator.ToString(), values);
        }

        extension(Random random)
        {
            // From 0 up to, but not including, max.
            public long NextInt64(long max) => (long)(random.NextDouble() * max);
        }

        extension(string text)
        {
            public string[] Split(string separator) => text.Split(new[] { separator }, StringSplitOptions.None);
        }

        extension(System.IO.Hashing.Crc32 crc)
        {
            public uint Get(byte[] data)
            {
                // Reset first, so data appended earlier does not change the result and one
                // instance can be reused.
                crc.Reset();
                crc.Append(data);
                return crc.GetCurrentHashAsUInt32();
            }
        }

        extension<T>(System.Collections.Concurrent.ConcurrentQueue<T> queue)
        {
            public void Clear()
            {
                // Drains item by item, so items added while this runs may remain.
                while (queue.TryDequeue(out _)) { }
            }
        }

        extension(string text)
        {
            // An empty string gives false instead of an index error.
            public bool StartsWith(char value) => text.Length > 0 && text[0] == value;
        }

        extension(string text)
        {
            public string[] Split(char separator, StringSplitOptions options) => text.Split(new[] { separator }, options);
        }

        extension(Math)
        {
            public static double Tau => 2 * Math.PI;
        }

        // (new shims above this line)
    }
}
