using Ceras;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// Items carry a power value and the entity beneath them.
    /// </summary>
    [Serializable]
    [MemberConfig(TargetMember.AllPublic)]
    public abstract class ItemEntity : WorldBaseEntity
    {
        public ItemEntity() { }

        public abstract long Power { get; set; }
        public abstract WorldEntity EntityUnder { get; set; }

        /// <summary>
        /// Transfer side data for a brand new instance of the specified world entity type. 
        /// </summary>
        public static void TransferTraits(ItemEntity input, ItemEntity output)
        {
            TransferTraits((WorldBaseEntity)input, (WorldBaseEntity)output);

            output.Power = input.Power;
            // EntityUnder is cloned rather than shared, so Air or Void entities stay shared
            // through WorldEntity.Clone.
            output.EntityUnder = (WorldEntity)input.EntityUnder?.Clone();
        }
        public List<ItemEntity> ToList() => new List<ItemEntity>() { this };
    }
}
