/*
 * Abstract character entity that adds four things to the shared base entity: a carried item, a
 * list of console keys, the entity underneath, and a concurrent string-keyed store. TransferTraits
 * copies all of them into a fresh instance.
 */
using System.Collections.Concurrent;
using Ceras;

namespace StepBack.WorldEmulator
{
    [Serializable]
    [MemberConfig(TargetMember.AllPublic)]
    public abstract class CharacterEntity : WorldBaseEntity
    {
        public CharacterEntity() { }

        public abstract ItemEntity Carry { get; set; }
        public abstract List<ConsoleKey> Steps { get; set; }
        public abstract WorldEntity EntityUnder { get; set; }
        public abstract ConcurrentDictionary<String, object> Brain { get; set; }
        
        /// <summary>
        /// Clones Carry and EntityUnder. Steps and Brain get new collections holding the same
        /// elements, so the copy shares no list or dictionary with the input. A null stays null.
        /// </summary>
        internal static void TransferTraits(CharacterEntity input, CharacterEntity output)
        {
            TransferTraits((WorldBaseEntity)input, (WorldBaseEntity)output);

            output.Carry = (ItemEntity)input.Carry?.Clone();

            if (input.Steps != null)
                output.Steps = new List<ConsoleKey>(input.Steps);
            else output.Steps = null;

            output.EntityUnder = (WorldEntity)input.EntityUnder?.Clone();

            if (input.Brain != null)
                output.Brain= new ConcurrentDictionary<string, object>(input.Brain);
            else output.Brain = null;
        }
    }
}
