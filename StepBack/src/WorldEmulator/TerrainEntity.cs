using Ceras;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// Terrain adds no data of its own, so its transfer is just the base one.
    /// </summary>
    [Serializable]
    [MemberConfig(TargetMember.AllPublic)]
    public abstract class TerrainEntity : WorldBaseEntity
    {
        public TerrainEntity() { }

        /// <summary>
        /// Transfer side data for a brand new instance of the specified world entity type. 
        /// </summary>
        protected static void TransferTraits(TerrainEntity input, TerrainEntity output)
        {
            TransferTraits((WorldBaseEntity)input, (WorldBaseEntity)output);
        }
    }
}
