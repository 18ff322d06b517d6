/*
 * Tracks named one-shot triggers in two sets. A permanent set lives in the rationale's
 * Facts.UniqueTriggered, and an in-memory static list is emptied by ResetUniqueInstanceTriggers.
 * Names are upper-cased before every check and insert, so "door" and "Door" are the same trigger.
 */
using StepBack.ActionFactories;
using StepBack.Helpers;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;

namespace StepBack.Game
{
    public static class UniqueTriggers
    {
        private static List<string> UniqueInstanceTriggered = new List<string>();

        public static void ResetUniqueInstanceTriggers()
        {
            UniqueInstanceTriggered.Clear();
        }

        /// <summary>
        /// Returns true only on the first call for a name and records it. Lock and IsUnlocked use
        /// the same set, so a locked name never fires, and firing a name also locks it.
        /// </summary>
        public static bool OncePerm(Rationale rat, string name)
        {
            bool found = rat.State.Facts.UniqueTriggered.Contains(name.ToUpper());
            if (found)
            {
                return false;
            }

            rat.State.Facts.UniqueTriggered.Add(name.ToUpper());
            return true;
        }

        public static bool OnceInstance(string name)
        {
            bool found = UniqueInstanceTriggered.Contains(name.ToUpper());
            if (found)
            {
                return false;
            }

            UniqueInstanceTriggered.Add(name.ToUpper());
            return true;
        }
        internal static void Lock(Rationale rat, string name)
        {
            bool found = rat.State.Facts.UniqueTriggered.Contains(name.ToUpper());
            if (!found)
            {
                rat.State.Facts.UniqueTriggered.Add(name.ToUpper());
            }
        }

        internal static bool IsUnlocked(Rationale rat, string name)
        {
            bool found = rat.State.Facts.UniqueTriggered.Contains(name.ToUpper());
            return !found;
        }

        internal static bool IsLocked(Rationale rat, string name) => !IsUnlocked(rat, name);
    }
}
