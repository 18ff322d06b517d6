/*
 * Models a weapon item with Value 15 and Power 3, no flags, and null lists and Interact. Ceras
 * serializes all public members. Clone creates a default weapon and runs TransferTraits on it.
 * GetCleanMissions turns the raw mission strings into upper-case labels by removing everything up
 * to the first underscore.
 */
using Ceras;
using StepBack.WorldEmulator;

namespace StepBack.Models;

[MemberConfig(TargetMember.AllPublic)]
[Serializable]
public class ItemWeapon : ItemEntity, ICloneable
{
    public override string Name { get; set; } = "Weapon";
    public override string Description { get; set; } = "It does damage";
    public override long Value { get; set; } = 15;
    public override Element? Element { get; set; } = Models.Element.Neutral;
    public override WorldEntityFlags[] Flags { get; set; } = Array.Empty<WorldEntityFlags>();
    public override CharacterSide Side { get; set; } = CharacterSide.FRIENDLY;
    public override List<string> Missions { get; set; } = null;
    public override List<string> Wishes { get; set; } = null;
    public override string Interact { get; set; } = null;
    public override List<ItemEntity> Items { get; set; } = null;
    public override WorldEntity EntityUnder { get; set; } = null;
    /// <summary>
    /// Power 3 is the highest default among the item types.
    /// </summary>
    public override long Power { get; set; } = 3;

    public ItemWeapon()
    {
    }

    public override object Clone()
    {
        ItemWeapon clone = new ItemWeapon();
        TransferTraits(this, clone);
        return clone;
    }

    public string[] GetCleanMissions()
    {
        List<string> cameMissions = new();

        // Missions is null by default, in which case the method returns an empty array.
        if (Missions != null)
        {
            // For example, "quest_slay_wolf" becomes "SLAY_WOLF". A string with no underscore gets
            // IndexOf -1, so the substring starts at 0 and the whole string is upper-cased.
            foreach (string m in Missions)
                cameMissions.Add(m.Substring(m.IndexOf('_') + 1).ToUpper());
        }

        return cameMissions.ToArray();
    }
}
