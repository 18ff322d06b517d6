/*
 * Defines a friendly non-player character that blocks movement, is a point of interest and can be
 * interacted with. Its collisions go to the "INTERACT_EntityCollision" handler. Ceras is set to
 * serialize every public member, so each overridden default below is part of the saved state.
 * Clone builds a new instance with these defaults, then hands the source and the copy to
 * TransferTraits.
 */
using System.Collections.Concurrent;
using Ceras;
using StepBack.WorldEmulator;

namespace StepBack.Models;

[MemberConfig(TargetMember.AllPublic)]
[Serializable]
public class CharacterCitizen : CharacterEntity, ICloneable
{
    public override string Name { get; set; } = "Citizen";
    public override string Description { get; set; } = "I like how quiet it is around here";
    public override long Value { get; set; } = 32;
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

    /// <summary>
    /// Steps starts as null, not as an empty list like Items, Wishes and Missions, so anything
    /// reading it must allow for null.
    /// </summary>
    public override List<ConsoleKey> Steps { get; set; } = null;

    public CharacterCitizen()
    {
    }

    public override object Clone()
    {
        // The fresh citizen gets its own empty Items, Wishes, Missions and Brain collections
        // before TransferTraits runs on it.
        CharacterCitizen clone = new CharacterCitizen();
        TransferTraits(this, clone);
        return clone;
    }
}
