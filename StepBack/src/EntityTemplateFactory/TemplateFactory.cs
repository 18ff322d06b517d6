using StepBack.Game.Characters;
using StepBack.Game.Items;
using StepBack.Game.Terrain;
using StepBack.WorldEmulator;
using System.Linq;
using System.Reflection;

namespace StepBack.EntityTemplateFactory
{
    /// <summary>
    /// Every character, item and terrain template by entity name. Templates holds one instance of
    /// each, made on first use; FetchTemplate builds a fresh one (with fresh rolls) each call.
    /// Where two templates share a name the first found (characters, then items, then terrain)
    /// wins.
    /// </summary>
    public static class TemplateFactory
    {
        static Dictionary<string, PropertyInfo> factories = null;
        static Dictionary<string, WorldBaseEntity> templates = null;

        static Dictionary<string, PropertyInfo> Factories
        {
            get
            {
                if (factories != null) return factories;
                var found = new Dictionary<string, PropertyInfo>();
                var all = new Dictionary<string, WorldBaseEntity>();
                // Templates roll their stats on the temporal random; the scan rolls on one of its
                // own so that the first lookup does not shift the current world's seeded sequence.
                var state = TimeFlow.getCurrentState();
                var worldRandom = state?.rnd;
                if (state != null) state.rnd = new Random(0);
                try
                {
                    foreach (var type in new[] { typeof(CharacterTemplates), typeof(ItemTemplates), typeof(TerrainTemplates) })
                        foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Static).Where(it => typeof(WorldBaseEntity).IsAssignableFrom(it.PropertyType)))
                        {
                            if (p.GetValue(null) is not WorldBaseEntity entity || entity.Name == null || found.ContainsKey(entity.Name)) continue;
                            found[entity.Name] = p;
                            all[entity.Name] = entity;
                        }
                }
                finally
                {
                    if (state != null) state.rnd = worldRandom;
                }
                templates = all;
                return factories = found;
            }
        }

        public static Dictionary<string, WorldBaseEntity> Templates
        {
            get
            {
                _ = Factories;
                return templates;
            }
        }

        /// <summary>
        /// A new instance of the template of that entity name, or null when there is none.
        /// </summary>
        public static WorldBaseEntity FetchTemplate(string name)
            => name != null && Factories.TryGetValue(name, out var p) ? p.GetValue(null) as WorldBaseEntity : null;
    }
}
