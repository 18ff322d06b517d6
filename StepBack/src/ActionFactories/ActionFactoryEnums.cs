/*
 * Declares two plain enums: LineActionTaken with two members, and PassiveType naming nine battle
 * and movement moments for passives.
 */
namespace StepBack.ActionFactories
{
    internal enum LineActionTaken
    {
        Monochrome,
        Static,
    }

    public enum PassiveType
    {
        ONBATTLESTART,
        ONBATTLEEND,
        ONKILL,
        ONDEATH,
        BEFOREATTACK,
        AFTERATTACK,
        BEFOREDEFENSE,
        AFTERDEFENSE,
        ONMOVE,
    }
}
