/*
 * Describes a tool item that shares the consumable's empty flags, null lists, null Interact and
 * Value of 1, but has a Power of 2. Ceras serializes every public member. Clone returns a new
 * ItemTool with these defaults after TransferTraits has been given the source and the copy.
 */
using Ceras;
using StepBack.WorldEmulator;

namespace StepBack.Models;

[MemberConfig(TargetMember.AllPublic)]
[Serializable]
public class ItemTool : ItemEntity, ICloneable
{
    public override string Name { get; set; } = "Tool";
    public override string Description { get; set; } = "It gets used";
    public override long Value { get; set; } = 1;
    public override Element? Element { get; set; } = Models.Element.Neutral;
    public override WorldEntityFlags[] Flags { get; set; } = Array.Empty<WorldEntityFlags>();
    public override CharacterSide Side { get; set; } = CharacterSide.FRIENDLY;
    public override List<string> Missions { get; set; } = null;
    public override List<string> Wishes { get; set; } = null;
    public override string Interact { get; set; } = null;
    public override List<ItemEntity> Items { get; set; } = null;
    public override WorldEntity EntityUnder { get; set; } = null;
    /// <summary>
    /// Power is 2 here, between the consumable's 0 and the weapon's 3.
    /// </summary>
    public override long Power { get; set; } = 2;

    public ItemTool()
    {
    }

    public override object Clone()
    {
        // The new tool carries its defaults until TransferTraits changes them.
        ItemTool clone = new ItemTool();
        TransferTraits(this, clone);
        return clone;
    }
}
