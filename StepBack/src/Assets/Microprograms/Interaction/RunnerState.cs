/*
 * Runner outcomes: abort and crash are at or below 0, running is 1, successes are in the 10s and
 * failure is 20.
 */
namespace StepBack.Assets.Microprograms.Interaction
{
    public enum RunnerState
    {
        Aborted = -1,
        Crashed = 0,
        Running = 1,
        SuccessExit = 10,
        SuccessAction = 11,
        SuccessVRUN = 12,
        VRUNBeaten = 13,
        MoveNext = 15,
        FailureExit = 20,
    }
}
