namespace StepBackRender
{
    /// <summary>
    /// Where the rest of the program reaches the renderer whose shader it may change
    /// (SwitchShader, UseShader, ShaderStrength).
    /// </summary>
    public static class ShaderControl
    {
        public static DXRenderer Renderer { get; private set; }

        public static void Initialize(DXRenderer renderer) => Renderer = renderer;
    }
}
