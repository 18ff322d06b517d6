/*
 * Defines walkable path terrain: its flag array is empty, Value is Int32.MaxValue, and Missions,
 * Wishes, Interact and Items are null. Ceras serializes all public members. Clone makes a new
 * TerrainPath with these defaults, then calls TransferTraits with the source and the copy.
 */
using Ceras;
using StepBack.WorldEmulator;

namespace StepBack.Models;

[MemberConfig(TargetMember.AllPublic)]
[Serializable]
public class TerrainPath : TerrainEntity, ICloneable
{
    public override string Name { get; set; } = "Path";

    public override string Description { get; set; } =
        "It's a path, you can follow it. It might lead somewhere.";

    public override long Value { get; set; } = Int32.MaxValue;
    public override Element? Element { get; set; } = Models.Element.Neutral;
    /// <summary>
    /// The empty flags mean a path behaves like air for blocking and interaction, and differs only
    /// in its name and description.
    /// </summary>
    public override WorldEntityFlags[] Flags { get; set; } = Array.Empty<WorldEntityFlags>();
    public override CharacterSide Side { get; set; } = CharacterSide.FRIENDLY;
    public override List<string> Missions { get; set; } = null;
    public override List<string> Wishes { get; set; } = null;
    public override string Interact { get; set; } = null;
    public override List<ItemEntity> Items { get; set; } = null;

    public TerrainPath()
    {
    }

    public override object Clone()
    {
        // A cloned path keeps null lists unless TransferTraits sets them.
        TerrainPath clone = new TerrainPath();
        TransferTraits(this, clone);
        return clone;
    }
}
