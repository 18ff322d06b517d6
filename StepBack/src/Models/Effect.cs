/*
 * Five effect kinds, numbered 0 to 4 in declared order.
 */
namespace StepBack.Models
{
    public enum Effect
    {
        ElementalBlock,
        ElementalDamage,
        CritIncrease,
        ReverseDamage,
        NoBlock,
    }
}
