/*
 * Defines a usable item with no world flags, so it neither blocks nor invites interaction. Its
 * Power is 0 and its Value is 1. Its list properties and Interact are null rather than empty.
 * Ceras serializes all public members. Clone creates a default consumable and calls TransferTraits
 * with the source and the copy.
 */
using Ceras;
using StepBack.WorldEmulator;

namespace StepBack.Models;

[MemberConfig(TargetMember.AllPublic)]
[Serializable]
public class ItemConsumable : ItemEntity, ICloneable
{
    public override string Name { get; set; } = "Consumable";
    public override string Description { get; set; } = "You can use it";
    public override long Value { get; set; } = 1;
    public override Element? Element { get; set; } = Models.Element.Neutral;
    /// <summary>
    /// Flags is an empty array rather than null, so code can loop over it without a null check.
    /// </summary>
    public override WorldEntityFlags[] Flags { get; set; } = Array.Empty<WorldEntityFlags>();
    public override CharacterSide Side { get; set; } = CharacterSide.FRIENDLY;
    /// <summary>
    /// Missions, Wishes and Items are null by default, so readers must check them before use.
    /// </summary>
    public override List<string> Missions { get; set; } = null;
    public override List<string> Wishes { get; set; } = null;
    public override string Interact { get; set; } = null;
    public override List<ItemEntity> Items { get; set; } = null;
    public override WorldEntity EntityUnder { get; set; } = null;
    public override long Power { get; set; } = 0;

    public ItemConsumable()
    {
    }

    public override object Clone()
    {
        ItemConsumable clone = new ItemConsumable();
        TransferTraits(this, clone);
        return clone;
    }
}
