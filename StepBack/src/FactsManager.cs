using StepBack.WorldEmulator;
using System.Linq;

namespace StepBack
{
    /// <summary>
    /// Named facts of the world, kept as text in the state's WorldFacts.Dynamic so they travel
    /// with time flow and saves. A fact is set while it holds a value; setting null clears it.
    /// Names are "NAMESPACE_NAME"; without a rationale the current one is used.
    /// </summary>
    public static class FactsManager
    {
        public const string VALOR = "VALOR";
        public const string DIALOGUE = "DIALOGUE";
        public const string DUNGEON = "DUNGEON";
        public const string SV_VALOR = "SV_VALOR";
        public const string SV_INVOKE = "SV_INVOKE";
        public const string GENERAL_SCHEDULEDTRIGGER = "GENERAL_SCHEDULEDTRIGGER";
        public const string GENERAL_ONLINELAYER = "GENERAL_ONLINELAYER";
        public const string MAINLINE3_FIRSTCLOVER = "MAINLINE3_FIRSTCLOVER";
        public const string MAINLINE3_LASTCLOVER = "MAINLINE3_LASTCLOVER";
        public const string MAINLINE3_RETURNEDTODEN = "MAINLINE3_RETURNEDTODEN";
        public const string FIRMWARECARELESS_SIMON_WEAPONBOSS = "FIRMWARECARELESS_SIMON_WEAPONBOSS";

        /// <summary>
        /// Texts of the quest panel and the hint box.
        /// </summary>
        public static string CurrentMainQuest { get; set; }
        public static string CurrentSubQuest { get; set; }
        public static string CurrentQuestDescription { get; set; }
        public static string CurrentQuestHint { get; set; }

        static Dictionary<string, string> Facts(Rationale rat) => (rat?.State ?? TimeFlow.getCurrentState()).Facts.Dynamic;

        /// <summary>
        /// A fact set without a value holds "TRUE".
        /// </summary>
        public static void Set(string fact, string value = "TRUE", Rationale rationale = null)
        {
            var facts = Facts(rationale);
            if (value == null) facts.Remove(fact);
            else facts[fact] = value;
        }
        public static void Set(string fact, Rationale ctx_rat) => Set(fact, "TRUE", ctx_rat);

        public static string Get(string fact, Rationale rat = null) => Facts(rat).TryGetValue(fact, out var value) ? value : null;

        /// <summary>
        /// -1 when the fact is not set.
        /// </summary>
        public static long GetLong(string fact, Rationale rat = null) => Get(fact, rat) is string value ? long.Parse(value) : -1;

        /// <summary>
        /// ctx is a Rationale or a WorldState.
        /// </summary>
        public static bool IsSet(string fact, object ctx = null) => (ctx as WorldState ?? (ctx as Rationale)?.State ?? TimeFlow.getCurrentState()).Facts.Dynamic.ContainsKey(fact);

        public static void Remove(string fact, Rationale rat = null) => Facts(rat).Remove(fact);

        /// <summary>
        /// Clears every fact named "space_...".
        /// </summary>
        public static void DeleteNamespace(string space, Rationale rat = null)
        {
            var facts = Facts(rat);
            foreach (var key in facts.Keys.Where(it => it.StartsWith(space + "_")).ToList())
                facts.Remove(key);
        }
    }
}
