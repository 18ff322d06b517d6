/*
 * Maps location names to WLoc values. The map is built on first use by reading every public
 * property of a new WorldLocations instance and casting its value to WLoc.
 */
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace StepBack.Game
{
    public static class Locator
    {
        public static Dictionary<string, WLoc> Locations;
        private static bool Initialized;

        public static WLoc Get(string name)
        {
            if (!Initialized)
            {
                Init();
            }
            // An unknown name throws KeyNotFoundException from the dictionary indexer.
            return Locations[name];
        }

        public static string ReverseGet(WLoc loc)
        {
            if (!Initialized)
            {
                Init();
            }
            // This is a linear scan using Equals. With no match, the default pair gives a null
            // key.
            return Locations.FirstOrDefault(it => it.Value.Equals(loc)).Key;
        }

        public static void Init()
        {
            Locations = new Dictionary<string, WLoc>();
            WorldLocations locations_registry = new WorldLocations();

            var r = typeof(WorldLocations).GetProperties();

            foreach (var prop in r)
            {
                Locations[prop.Name] = (WLoc)prop.GetValue(locations_registry);
            }

            Initialized = true;
        }
    }
}
