namespace StepBack.Rendering
{
    /// <summary>
    /// Switches of the renderer, named where a microprogram imports them.
    /// </summary>
    public static class RenderingFlags
    {
    }
}
