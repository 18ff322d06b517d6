/*
 * Defines wall terrain whose only flag is BLOCKING, so it stops movement but is neither
 * interactable nor a point of interest. Value is Int32.MaxValue, Element is Silly, and its lists
 * and Interact are null. Ceras serializes all public members. Clone makes a new TerrainWall and
 * calls TransferTraits on it with the source.
 */
using Ceras;
using StepBack.WorldEmulator;

namespace StepBack.Models;

[MemberConfig(TargetMember.AllPublic)]
[Serializable]
public class TerrainWall : TerrainEntity, ICloneable
{
    public override string Name { get; set; } = "Wall";

    public override string Description { get; set; } =
        "It's a wall, it stands tall and proud forever wall.";

    public override long Value { get; set; } = Int32.MaxValue;
    public override Element? Element { get; set; } = Models.Element.Silly;

    /// <summary>
    /// A single BLOCKING flag, with no INTERACTABLE flag, is the difference between a wall and a
    /// sign.
    /// </summary>
    public override WorldEntityFlags[] Flags { get; set; } =
    {
        WorldEntityFlags.BLOCKING
    };

    public override CharacterSide Side { get; set; } = CharacterSide.FRIENDLY;
    public override List<string> Missions { get; set; } = null;
    public override List<string> Wishes { get; set; } = null;
    public override string Interact { get; set; } = null;
    public override List<ItemEntity> Items { get; set; } = null;

    public TerrainWall()
    {
    }

    public override object Clone()
    {
        // The new wall starts from these defaults before TransferTraits is applied.
        TerrainWall clone = new TerrainWall();
        TransferTraits(this, clone);
        return clone;
    }
}
