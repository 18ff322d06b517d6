/*
 * Caches one default entity per type name, built by reflection on first request, and one canonical
 * item per item name. The GetDefault helpers each read one property from these objects. A common
 * name that the template factory recognizes takes precedence over the type cache.
 */
using StepBack.Models;

namespace StepBack.WorldEmulator
{
    public static class WorldEntityDefaultCache
    {
        /// <summary>
        /// The first call for a name wraps the item in a WorldEntity, which gives it a new serial
        /// and may null its description and flags. It then fetches the default object by type and
        /// name with disableShake set. Later calls with the same Name return that first result.
        /// </summary>
        public static ItemEntity Unique(ItemEntity ie)
        {
            ItemEntity ie2;
            if (uniqueItems.TryGetValue(ie.Name, out ie2))
            {
                return ie2;
            }
            WorldEntity we = new WorldEntity(ie);

            StepBack.Helpers.StaticExtensions.disableShake = true;

            ie2 = (ItemEntity)GetObject(we.Identity, we.GetName(false));
            
            StepBack.Helpers.StaticExtensions.disableShake = false;

            uniqueItems[ie.Name] = ie2;

            return ie2;
        }

        public static WorldBaseEntity GetObject(string objectType, string commonName = null)
        {
            WorldBaseEntity result;

            if(commonName != null)
            {
                var factory = StepBack.EntityTemplateFactory.TemplateFactory.FetchTemplate(commonName);
                if (factory != null)
                    return factory;
            }

            // Template hits are not cached here; only type-name lookups go into defaultObjects.
            if (objectType == null) { return null; }

            if (defaultObjects.TryGetValue(objectType, out result))
            {
                return result;
            }

            // When BLINDMAKE returns a caught exception instead of an entity, this cast throws
            // InvalidCastException and nothing is cached.
            result = (WorldBaseEntity)BLINDMAKE(objectType);
            defaultObjects[objectType] = result;
            return result;
        }


        public static string GetDefaultName(string objectType, string commonName = null) => GetObject(objectType, commonName).Name;
        public static string GetDefaultDescription(string objectType, string commonName = null) => GetObject(objectType, commonName).Description;
        public static long GetDefaultValue(string objectType, string commonName = null) => GetObject(objectType, commonName).Value;
        public static long GetDefaultPower(string objectType, string commonName = null) => (GetObject(objectType, commonName) as ItemEntity)?.Power ?? 0;
        /// <summary>
        /// A null Element on the default object throws InvalidOperationException on this cast.
        /// </summary>
        public static Element GetDefaultElement(string objectType, string commonName = null) => (Element)GetObject(objectType, commonName).Element;
        public static WorldEntityFlags[] GetDefaultFlags(string objectType, string commonName = null) => GetObject(objectType, commonName).Flags;

        public static Dictionary<string, WorldBaseEntity> defaultObjects = new Dictionary<string, WorldBaseEntity>();
        public static Dictionary<string, ItemEntity> uniqueItems = new Dictionary<string, ItemEntity>();

        /// <summary>
        /// Creates an instance through the parameterless constructor. Any failure, including a name
        /// that matches no type, is returned as the Exception object rather than thrown.
        /// </summary>
        public static object BLINDMAKE(string name)
        {
            try
            {
                Type type = FINDTYPE(name, true);
                Object instance = Activator.CreateInstance(type);
                return instance;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Scans every type of every non-dynamic loaded assembly. With any, the first type whose
        /// full name contains name wins, so "Foo" can match "A.Foo" or "A.FooBar" depending on
        /// enumeration order. Without it, the full name must match exactly.
        /// </summary>
        private static Type FINDTYPE(string name, bool any = false)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.IsDynamic)
            .SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => any ? t.FullName.Contains(name) : t.FullName.Equals(name));
        }
    }
}
