/*
 * Describes a hostile character. It has the same blocking, point-of-interest and interactable
 * flags and the same "INTERACT_EntityCollision" handler as the citizen, but its Side is ENEMY. The
 * Ceras attribute marks every public member for serialization. Clone creates a new CharacterEnemy
 * with these defaults and passes it, together with the source, to TransferTraits.
 */
using System.Collections.Concurrent;
using Ceras;
using StepBack.WorldEmulator;

namespace StepBack.Models;

[MemberConfig(TargetMember.AllPublic)]
[Serializable]
public class CharacterEnemy : CharacterEntity, ICloneable
{
    public override string Name { get; set; } = "Enemy";
    public override string Description { get; set; } = "Base enemy character";
    public override long Value { get; set; } = 32;
    public override Element? Element { get; set; } = Models.Element.Neutral;

    public override WorldEntityFlags[] Flags { get; set; } =
        { WorldEntityFlags.BLOCKING, WorldEntityFlags.POI, WorldEntityFlags.INTERACTABLE };

    public override List<ItemEntity> Items { get; set; } = new();
    /// <summary>
    /// Side is the only default that sets this type apart from a friendly character, apart from its
    /// name and description.
    /// </summary>
    public override CharacterSide Side { get; set; } = CharacterSide.ENEMY;
    public override List<string> Wishes { get; set; } = new();
    public override List<string> Missions { get; set; } = new();
    public override ConcurrentDictionary<string, object> Brain { get; set; } = new();
    public override string Interact { get; set; } = "INTERACT_EntityCollision";
    public override WorldEntity EntityUnder { get; set; } = null;

    public override ItemEntity Carry { get; set; } = null;

    public override List<ConsoleKey> Steps { get; set; } = null;

    public CharacterEnemy()
    {
    }

    public override object Clone()
    {
        // The copy begins with new, empty collections and null Carry and EntityUnder until
        // TransferTraits is applied.
        CharacterEnemy clone = new CharacterEnemy();
        TransferTraits(this, clone);
        return clone;
    }
}
