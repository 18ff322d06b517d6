/*
 * Defines open terrain with an empty flag array, so it does not block movement and is not
 * interactable. Value is Int32.MaxValue and the list properties are null. Ceras serializes every
 * public member. Clone builds a default TerrainAir and passes it with the source to
 * TransferTraits.
 */
using Ceras;
using StepBack.WorldEmulator;

namespace StepBack.Models;

[MemberConfig(TargetMember.AllPublic)]
[Serializable]
public class TerrainAir : TerrainEntity, ICloneable
{
    public override string Name { get; set; } = "Air";

    public override string Description { get; set; } =
        "You can breath it, you can go through it. It's free!";

    public override long Value { get; set; } = Int32.MaxValue;
    public override Element? Element { get; set; } = Models.Element.Neutral;
    /// <summary>
    /// Having no BLOCKING flag is what separates air from walls and signs.
    /// </summary>
    public override WorldEntityFlags[] Flags { get; set; } = Array.Empty<WorldEntityFlags>();
    public override CharacterSide Side { get; set; } = CharacterSide.FRIENDLY;
    public override List<string> Missions { get; set; } = null;
    public override List<string> Wishes { get; set; } = null;
    public override string Interact { get; set; } = null;
    /// <summary>
    /// Items is null, so terrain of this type holds no inventory unless one is assigned.
    /// </summary>
    public override List<ItemEntity> Items { get; set; } = null;

    public TerrainAir()
    {
    }

    public override object Clone()
    {
        TerrainAir clone = new TerrainAir();
        TransferTraits(this, clone);
        return clone;
    }
}
