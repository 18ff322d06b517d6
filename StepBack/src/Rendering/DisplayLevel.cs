/*
 * Four display levels, numbered 0 to 3 in listed order.
 */
namespace StepBack.Rendering
{
    public enum DisplayLevel
    {
        SML,
        MID,
        BIG,
        PROFILE,
    }
}
