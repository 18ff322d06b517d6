/*
 * Gathers general helpers: integer jitter, random picking and shuffling, splitting and queue
 * draining, Ceras-based cloning and binary serialization, string centring, a GUID-derived number,
 * an IL-generated shallow copier, and JSON wrappers that record a value's runtime type. The random
 * helpers share one rule for choosing a generator: a Random passed in wins; otherwise
 * Globals.Jank.Bug_TemporalRandomCorruption chooses between Globals.Ctx.TemporalRandom and
 * Globals.IntemporalRandom. Each Ceras helper builds a fresh serializer with the same
 * configuration, which is what lets bytes from BinSerialize be read back by BinDeserialize.
 */
using StepBack.Assets;
using StepBack.Models;
using Ceras;
using System.Reflection;
using System.Reflection.Emit;

namespace StepBack.Helpers
{
    public static class StaticExtensions
    {
        /// <summary>
        /// When set, Shake and ShakePos return their input unchanged.
        /// </summary>
        public static bool disableShake = false;

        public static IEnumerable<T> TakeAndRemove<T>(this Queue<T> queue, int count)
        {
            // The loop stops early when the queue empties. Because this is an iterator, nothing is
            // dequeued until the result is enumerated, and only as far as it is enumerated.
            for (int i = 0; i < count && queue.Count > 0; i++)
                yield return queue.Dequeue();
        }

        #region Randomness
        public static int Shake(this int value, Random rnd = null, double divider = 4.0)
        {
            if (disableShake) return value;
            if (Globals.Jank.Bug_TemporalRandomCorruption)
            {
                rnd ??= Globals.Ctx.TemporalRandom;
            }
            else
            {
                rnd ??= Globals.IntemporalRandom;
            }

            double dblValue = (double)value;
            double dblShake = dblValue / divider;

            // Works in hundredths to allow jitter finer than one unit. For value 10 and divider 4
            // the draw is 750 to 1249, which integer division by 100 turns into 7 to 12.
            double valueWhole = dblValue * 100;
            double shakeWhole = dblShake * 100;
            // Convert.ToInt32 throws OverflowException once these hundredths leave the int range,
            // around value 17 million with the default divider.
            int rndmin = Convert.ToInt32(valueWhole - shakeWhole);
            int rndmax = Convert.ToInt32(valueWhole + shakeWhole);

            // These clamps keep the range valid for small or non-positive input. Value 0, or any
            // negative value, becomes Next(1, 2), which draws 1 and returns 0.
            if (rndmin < 1) rndmin = 1;
            if (rndmax < 2) rndmax = 2;
            if (rndmax <= rndmin) rndmax = rndmin + 2;

            int i = rnd.Next(rndmin, rndmax);
            int o = i / 100;

            return o;
        }

        public static int ShakePos(this int value, Random rnd = null, double divider = 4.0)
        {
            if (disableShake) return value;
            if (Globals.Jank.Bug_TemporalRandomCorruption)
            {
                rnd ??= Globals.Ctx.TemporalRandom;
            }
            else
            {
                rnd ??= Globals.IntemporalRandom;
            }

            double dblValue = (double)value;
            double dblShake = dblValue / divider;

            double valueWhole = dblValue * 100;
            double shakeWhole = dblShake * 100;
            // The lower bound is the value itself, so jitter only goes upward: value 10 gives
            // Next(1000, 1250), which returns 10 to 12.
            int rndmin = value * 100;
            int rndmax = Convert.ToInt32(valueWhole + shakeWhole);
            // Forces a two-wide range when the upper bound is not above the lower one, as happens
            // for 0 or negative values; value 0 always yields 0.
            if (rndmax <= rndmin) rndmax = rndmin + 2;

            int i = rnd.Next(rndmin, rndmax);
            int o = i / 100;

            return o;
        }

        public static T PickOne<T>(this IEnumerable<T> items, Random rnd = null)
        {
            if (items == null || items.Count() == 0) return default(T);
            if (Globals.Jank.Bug_TemporalRandomCorruption)
            {
                rnd ??= Globals.Ctx.TemporalRandom;
            }
            else
            {
                rnd ??= Globals.IntemporalRandom;
            }
            // OrderBy draws one random key per element, and the first element of the sorted
            // sequence is returned. Together with Count() above, items is enumerated twice.
            var shuffled = items.OrderBy(it => rnd.Next());
            return shuffled.FirstOrDefault();
        }

        public static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> source, int parts)
        {
            int totalCount = source.Count();
            // Groups consecutive items into chunks of ceil(count / parts): 10 items in 3 parts
            // give sizes 4, 4 and 2, while 4 items in 3 parts give only two chunks of 2. Empty
            // input yields no groups, because the division by size never runs.
            int size = (int)Math.Ceiling((double)totalCount / parts);
            return source.Select((item, index) => new { item, index })
            .GroupBy(x => x.index / size)
            .Select(g => g.Select(x => x.item));
        }

        public static List<T> RandomizeMenuItems<T>(this IEnumerable<T> items, Random rnd = null)
        {
            if (items == null || items.Count() == 0) return new List<T>();
            if (Globals.Jank.Bug_TemporalRandomCorruption)
            {
                rnd ??= Globals.Ctx.TemporalRandom;
            }
            else
            {
                rnd ??= Globals.IntemporalRandom;
            }

            // Items are shuffled, with nulls dropped, only when RNDSTR.isEnabled. Otherwise the
            // original order and any nulls are kept.
            var toUse = RNDSTR.isEnabled ? items.OrderBy(it => rnd.Next()).Where(it => it != null) : items;
            // True when T is MenuItem or a reference type derived from it. In that case the item
            // named LEAVE is moved to the end.
            if(toUse is IEnumerable<StepBack.Models.MenuItem>)
            {
                var itms = (toUse as IEnumerable<StepBack.Models.MenuItem>);
                // toUse may still be an unevaluated shuffle, so FirstOrDefault and ToList each
                // rerun OrderBy with fresh random keys. The returned order comes from the ToList
                // pass, with LEAVE then moved last.
                var lastItm = itms.FirstOrDefault(it => it.Name == "LEAVE");
                if (lastItm != null)
                {
                    var newList = itms.ToList();
                    newList.Remove(lastItm);
                    newList.Add(lastItm); // Add LEAVE to the end
                    return newList.Select(it => (T)Convert.ChangeType(it, typeof(T))).ToList();
                } 
            }
            return toUse.ToList();
        }

        public static List<T> RandomizeList<T>(this IEnumerable<T> items, Random rnd = null)
        {
            if (items == null || items.Count() == 0) return new List<T>();
            if (Globals.Jank.Bug_TemporalRandomCorruption)
            {
                rnd ??= Globals.Ctx.TemporalRandom;
            }
            else
            {
                rnd ??= Globals.IntemporalRandom;
            }

            // The result is in shuffled order with nulls removed, so it may be shorter than the
            // input.
            var toUse = items.OrderBy(it => rnd.Next()).Where(it => it != null);
            return toUse.ToList();
        }

        public static T[] RandomizeArray<T>(this IEnumerable<T> items, Random rnd = null)
        {
            if (items == null || items.Count() == 0) return new T[0];
            if (Globals.Jank.Bug_TemporalRandomCorruption)
            {
                rnd ??= Globals.Ctx.TemporalRandom;
            }
            else
            {
                rnd ??= Globals.IntemporalRandom;
            }

            var toUse = items.OrderBy(it => rnd.Next()).Where(it => it != null);
            return toUse.ToArray();
        }
        #endregion

        #region Cloning
        public static T Clone<T>(T source)
        {
            // Makes a deep copy by round-tripping through a serializer that targets all members; a
            // null source gives default(T).
            var cfg = new Ceras.SerializerConfig();
            cfg.DefaultTargets = Ceras.TargetMember.All;
            cfg.VersionTolerance.Mode = Ceras.VersionToleranceMode.Standard;
            var ceras = new CerasSerializer(cfg);
            if (Object.ReferenceEquals(source, null))
            {
                return default(T);
            }

            var serializeBin = ceras.Serialize(source);
            var deserializeBin = ceras.Deserialize<T>(serializeBin);
            return (T)deserializeBin;
        }
        public static (T, byte[]) CloneKeep<T>(T source)
        {
            var cfg = new Ceras.SerializerConfig();
            cfg.DefaultTargets = Ceras.TargetMember.All;
            cfg.VersionTolerance.Mode = Ceras.VersionToleranceMode.Standard;
            var ceras = new CerasSerializer(cfg);
            if (Object.ReferenceEquals(source, null))
            {
                return (default(T), null);
            }

            var serializeBin = ceras.Serialize(source);
            var deserializeBin = ceras.Deserialize<T>(serializeBin);
            // Also returns the serialized bytes, which BinDeserialize can turn into further copies
            // because it uses the same configuration.
            return ((T)deserializeBin, serializeBin);
        }

        public static string BinSerializeText<T>(T source)
        {
            // A null source makes BinSerialize return null, and Convert.ToBase64String then throws
            // ArgumentNullException.
            return Convert.ToBase64String(BinSerialize<T>(source));
        }

        public static byte[] BinSerialize<T>(T source)
        {
            var cfg = new Ceras.SerializerConfig();
            cfg.DefaultTargets = Ceras.TargetMember.All;
            cfg.VersionTolerance.Mode = Ceras.VersionToleranceMode.Standard;
            var ceras = new CerasSerializer(cfg);
            if (Object.ReferenceEquals(source, null))
            {
                return null;
            }
            var serializeBin = ceras.Serialize(source);
            return serializeBin;
        }

        public static T BinDeserializeText<T>(string text)
        {
            return BinDeserialize<T>(Convert.FromBase64String(text));
        }

        public static T BinDeserialize<T>(byte[] arr)
        {
            var cfg = new Ceras.SerializerConfig();
            cfg.DefaultTargets = Ceras.TargetMember.All;
            cfg.VersionTolerance.Mode = Ceras.VersionToleranceMode.Standard;
            var ceras = new CerasSerializer(cfg);
            var deserializeBin = ceras.Deserialize<T>(arr);
            return deserializeBin;
        }

        public static string PadCenter(this string str, int length)
        {
            int spaces = length - str.Length;
            // The left pad takes half the spare width, rounded down, so an odd leftover space goes
            // to the right: "ab" at length 7 becomes two spaces, ab, then three spaces. Strings
            // longer than length come back unchanged.
            int padLeft = spaces / 2 + str.Length;
            return str.PadLeft(padLeft).PadRight(length);
        }

        public static long GetUniqueLong()
        {
            Guid g = Guid.NewGuid();
            string guidString = Convert.ToString(g);
            // Takes the last hyphen-separated group of the GUID's default text form, which is 12
            // hex digits, so the result is non-negative and below 2^48.
            int lastIndex = guidString.LastIndexOf('-');
            var lastPart = guidString.Substring(lastIndex + 1);
            var d = Convert.ToInt64(lastPart, 16);
            return d;
        }
        #endregion Cloning
    }

    public static class Fast_IL_ShallowClone<T>
    {
        private static Func<T, T> CreateCloner()
        {
            // The final true lets the generated IL access non-public fields. The method calls T's
            // public parameterless constructor, then copies every field returned by GetFields from
            // the source into the new object, so reference fields end up shared by the original
            // and the copy.
            DynamicMethod dynMethod = new DynamicMethod("CloneImplementation", typeof(T), new Type[] { typeof(T) }, true);
            // This is null when T has no public parameterless constructor. Emitting Newobj then
            // fails, and the static cloner field cannot be initialised.
            ConstructorInfo cInfo = typeof(T).GetConstructor(new Type[] { });

            ILGenerator generator = dynMethod.GetILGenerator();

            LocalBuilder lbf = generator.DeclareLocal(typeof(T));

            generator.Emit(OpCodes.Newobj, cInfo);
            generator.Emit(OpCodes.Stloc, lbf);
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                generator.Emit(OpCodes.Ldloc, lbf);
                generator.Emit(OpCodes.Ldarg_0);
                generator.Emit(OpCodes.Ldfld, field);
                generator.Emit(OpCodes.Stfld, field);
            }

            generator.Emit(OpCodes.Ldloc, lbf);
            generator.Emit(OpCodes.Ret);

            return (Func<T, T>)dynMethod.CreateDelegate(typeof(Func<T, T>));
        }

        public static T Clone(T myObject)
        {
            return cloner(myObject);
        }


        /// <summary>
        /// Built once for each closed T, on first use of the type, so the IL generation cost is
        /// paid once per type.
        /// </summary>
        static Func<T, T> cloner = CreateCloner();
    }

    /// <summary>
    /// The non-generic class, to simplify use with JsonSerializer.Serialize. This need only
    /// be used when serializing, not for deserialization.
    /// </summary>
    public abstract class TypeWrapper
    {
        /// <summary>
        /// The value of the object to serialize. This should be ignored during serialization,
        /// except it has to be present for attribute purposes. It will be overridden by the
        /// derived class.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public abstract object ObjectValue { get; }

        protected TypeWrapper() { } // Only to be instantiated internally or by TypeWrapper<T>

        /// <summary>
        /// Creates a wrapper for a given object, including recording the value's type.
        /// </summary>
        /// <typeparam name="T">Type to wrap</typeparam>
        /// <param name="value">Value to wrap</param>
        /// <returns>A type wrapper for the given object, recording both the static type and the value's type.</returns>
        public static TypeWrapper CreateWrapper<T>(T value)
        {
            if (value is null)
            {
                return new TypeWrapper<T>(); // Value is already null.
            }
            var actualType = value.GetType();
            // When the runtime type differs from T, the wrapper is created for the runtime type
            // instead: CreateWrapper<object>("x") returns a TypeWrapper<string>, so serialization
            // sees the real type.
            if (actualType == typeof(T))
            {
                return new TypeWrapper<T>(value);
            }
            // Use reflection to instantiate TypeWrapper<T> for the actual type of the value.
            return (TypeWrapper)Activator.CreateInstance(typeof(TypeWrapper<>).MakeGenericType(actualType), value);
        }
    }

    /// <summary>
    /// The generic type wrapper, to simplify deserialization. This still has to be present
    /// in the JSON (unlike a direct call with an explicit type) but it avoids having to put
    /// the type in both halves.
    /// </summary>
    /// <typeparam name="T">Type of the wrapped value</typeparam>
    public sealed class TypeWrapper<T> : TypeWrapper
    {
        /// <summary>
        /// Parameterless constructor for use in deserialization.
        /// </summary>
        public TypeWrapper()
        {
        }

        public TypeWrapper(T value)
        {
            Value = value;
        }

        public override object ObjectValue => Value;

        public T Value { get; set; }
    }

}
