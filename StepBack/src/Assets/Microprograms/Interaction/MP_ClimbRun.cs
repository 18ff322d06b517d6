namespace StepBack.Assets.Microprograms.Interaction
{
    /// <summary>
    /// The climbing cavern: a MP_MegaRun level (all parts of the map joined, camera on the
    /// character) that CavernWorkFlow starts by name and resumes from its own checkpoints.
    /// </summary>
    public class MP_ClimbRun : MP_MegaRun
    {
    }
}
