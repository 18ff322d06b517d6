/*
 * Declares a friendly character named "SolidLogic" that blocks movement, is a point of interest
 * and is interactable through "INTERACT_EntityCollision". Its Value is set to the largest Int32
 * rather than 32. Ceras serializes every public member. Clone builds a fresh instance and hands it
 * with the source to TransferTraits.
 */
using System.Collections.Concurrent;
using Ceras;
using StepBack.WorldEmulator;

namespace StepBack.Models;

[MemberConfig(TargetMember.AllPublic)]
[Serializable]
public class CharacterSolid : CharacterEntity, ICloneable
{
    public override string Name { get; set; } = "SolidLogic";
    public override string Description { get; set; } = "Logic Component";
    /// <summary>
    /// Int32.MaxValue (2147483647) is widened into the long property, so this value sits far below
    /// long's own maximum.
    /// </summary>
    public override long Value { get; set; } = Int32.MaxValue;
    public override Element? Element { get; set; } = Models.Element.Neutral;

    public override WorldEntityFlags[] Flags { get; set; } =
        { WorldEntityFlags.BLOCKING, WorldEntityFlags.POI, WorldEntityFlags.INTERACTABLE };

    public override List<ItemEntity> Items { get; set; } = new();
    public override CharacterSide Side { get; set; } = CharacterSide.FRIENDLY;
    public override List<string> Wishes { get; set; } = new();
    public override List<string> Missions { get; set; } = new();
    public override ConcurrentDictionary<string, object> Brain { get; set; } = new();
    public override string Interact { get; set; } = "INTERACT_EntityCollision";
    public override WorldEntity EntityUnder { get; set; } = null;

    public override ItemEntity Carry { get; set; } = null;

    public override List<ConsoleKey> Steps { get; set; } = null;

    public CharacterSolid()
    {
    }

    public override object Clone()
    {
        // The clone is typed as CharacterSolid, so it keeps this class's defaults wherever
        // TransferTraits leaves a property unchanged.
        CharacterSolid clone = new CharacterSolid();
        TransferTraits(this, clone);
        return clone;
    }
}
