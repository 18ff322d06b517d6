/*
 * Defines a sign that blocks movement and can be interacted with. Its Value is 1337 and its
 * Element is Silly. Interact is null, unlike characters, which name a handler string. Ceras
 * serializes every public member. Clone builds a default sign and gives it, with the source, to
 * TransferTraits.
 */
using Ceras;
using StepBack.WorldEmulator;

namespace StepBack.Models;

[MemberConfig(TargetMember.AllPublic)]
[Serializable]
public class TerrainSign : TerrainEntity, ICloneable
{
    public override string Name { get; set; } = "Sign";

    public override string Description { get; set; } =
        "Words and stuff.";

    public override long Value { get; set; } = 1337;
    public override Element? Element { get; set; } = Models.Element.Silly;

    /// <summary>
    /// A sign has BLOCKING and INTERACTABLE but not the POI flag that the characters carry.
    /// </summary>
    public override WorldEntityFlags[] Flags { get; set; } =
    {
            WorldEntityFlags.BLOCKING,
            WorldEntityFlags.INTERACTABLE
        };

    public override CharacterSide Side { get; set; } = CharacterSide.FRIENDLY;
    public override List<string> Missions { get; set; } = null;
    public override List<string> Wishes { get; set; } = null;
    /// <summary>
    /// The sign is flagged INTERACTABLE, but no handler name is set by default.
    /// </summary>
    public override string Interact { get; set; } = null;
    public override List<ItemEntity> Items { get; set; } = null;

    public TerrainSign()
    {
    }

    public override object Clone()
    {
        TerrainSign clone = new TerrainSign();
        TransferTraits(this, clone);
        return clone;
    }
}
