/*
 * Models the player's party as a world entity. It is friendly, blocking, a point of interest and
 * interactable. Unlike the other characters, its collisions go to the "INTERACT_ControlCollision"
 * handler. Ceras serializes all public members. Clone makes a default CharacterParty and then
 * calls TransferTraits with the source and the new object.
 */
using System.Collections.Concurrent;
using Ceras;
using StepBack.WorldEmulator;

namespace StepBack.Models;

[MemberConfig(TargetMember.AllPublic)]
[Serializable]
public class CharacterParty : CharacterEntity, ICloneable
{
    public override string Name { get; set; } = "Party";
    public override string Description { get; set; } = "Entity representing the current Party";
    public override long Value { get; set; } = 32;
    public override Element? Element { get; set; } = Models.Element.Neutral;

    public override WorldEntityFlags[] Flags { get; set; } =
        { WorldEntityFlags.BLOCKING, WorldEntityFlags.POI, WorldEntityFlags.INTERACTABLE };

    public override List<ItemEntity> Items { get; set; } = new();
    public override CharacterSide Side { get; set; } = CharacterSide.FRIENDLY;
    public override List<string> Wishes { get; set; } = new();
    public override List<string> Missions { get; set; } = new();
    public override ConcurrentDictionary<string, object> Brain { get; set; } = new();
    /// <summary>
    /// This handler name is the one default here that differs in kind from the citizen and enemy,
    /// which both use "INTERACT_EntityCollision".
    /// </summary>
    public override string Interact { get; set; } = "INTERACT_ControlCollision";
    public override WorldEntity EntityUnder { get; set; } = null;

    public override ItemEntity Carry { get; set; } = null;

    public override List<ConsoleKey> Steps { get; set; } = null;

    public CharacterParty()
    {
    }

    public override object Clone()
    {
        // Because the new party starts with default values, anything TransferTraits does not carry
        // over stays at the defaults above.
        CharacterParty clone = new CharacterParty();
        TransferTraits(this, clone);
        return clone;
    }
}
