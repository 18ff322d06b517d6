namespace StepBack.Rendering
{
    /// <summary>
    /// Box drawing helpers imported statically by the console and rescue microprograms; they call
    /// none of them, so it holds no members.
    /// </summary>
    public static class BoxFactory
    {
    }
}
