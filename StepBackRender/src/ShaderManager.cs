using SharpDX;
using SharpDX.D3DCompiler;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using System;
using System.Runtime.InteropServices;
using Buffer = SharpDX.Direct3D11.Buffer;

namespace StepBackRender
{
    /// <summary>
    /// Holds the shaders that DXRenderer draws the game image through: one vertex shader that
    /// covers the target with a single triangle, and the pixel shader of the chosen ShaderType.
    /// </summary>
    public class ShaderManager : IDisposable
    {
        public enum ShaderType
        {
            /// <summary>
            /// Colour bleed: each pixel is blended with its left and right neighbours, more so as
            /// the strength rises (4 and above gives the full three-pixel average).
            /// </summary>
            BLD
        }

        /// <summary>
        /// The constant buffer, laid out as the shader's Parameters block (whole 16-byte rows).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct ShaderParameters
        {
            public float Time;
            public float Strength;
            public float GameWidth;
            public float GameHeight;
            public float ViewWidth;
            public float ViewHeight;
            public float Pad0;
            public float Pad1;
        }

        private const string Source = @"
cbuffer Parameters : register(b0)
{
    float time;
    float strength;
    float2 gameSize;
    float2 viewSize;
    float2 pad;
};
Texture2D game : register(t0);

float4 VS(uint id : SV_VertexID) : SV_Position
{
    float2 uv = float2((id << 1) & 2, id & 2);
    return float4(uv * float2(2, -2) + float2(-1, 1), 0, 1);
}

float4 PS_BLD(float4 pos : SV_Position) : SV_Target
{
    int2 p = int2(pos.xy * gameSize / viewSize);
    float3 c = game.Load(int3(p, 0)).rgb;
    float3 l = game.Load(int3(max(p.x - 1, 0), p.y, 0)).rgb;
    float3 r = game.Load(int3(min(p.x + 1, (int)gameSize.x - 1), p.y, 0)).rgb;
    return float4(lerp(c, (l + c + r) / 3, saturate(strength / 4)), 1);
}
";

        private readonly Device device;
        private readonly VertexShader vertexShader;
        private readonly Buffer parameters;
        private PixelShader pixelShader;

        public ShaderManager(Device device, ShaderType shaderType)
        {
            this.device = device;
            vertexShader = new VertexShader(device, ShaderBytecode.Compile(Source, "VS", "vs_4_0").Bytecode);
            parameters = new Buffer(device, Utilities.SizeOf<ShaderParameters>(), ResourceUsage.Default, BindFlags.ConstantBuffer, CpuAccessFlags.None, ResourceOptionFlags.None, 0);
            SwitchShader(shaderType);
        }

        /// <summary>
        /// Compiles the pixel shader of the given type; if that throws, the current one stays.
        /// </summary>
        public void SwitchShader(ShaderType shaderType)
        {
            var shader = new PixelShader(device, ShaderBytecode.Compile(Source, "PS_" + shaderType, "ps_4_0").Bytecode);
            pixelShader?.Dispose();
            pixelShader = shader;
        }

        /// <summary>
        /// Draws the game texture over the whole target through the current pixel shader.
        /// </summary>
        public void Render(DeviceContext context, ShaderResourceView game, RenderTargetView target, int gameWidth, int gameHeight, int viewWidth, int viewHeight, float time, float strength)
        {
            var values = new ShaderParameters { Time = time, Strength = strength, GameWidth = gameWidth, GameHeight = gameHeight, ViewWidth = viewWidth, ViewHeight = viewHeight };
            context.UpdateSubresource(ref values, parameters);
            context.InputAssembler.PrimitiveTopology = PrimitiveTopology.TriangleList;
            context.VertexShader.Set(vertexShader);
            context.PixelShader.Set(pixelShader);
            context.PixelShader.SetShaderResource(0, game);
            context.PixelShader.SetConstantBuffer(0, parameters);
            context.Rasterizer.SetViewport(0, 0, viewWidth, viewHeight);
            context.OutputMerger.SetRenderTargets(target);
            context.Draw(3, 0);
        }

        public void Dispose()
        {
            pixelShader?.Dispose();
            vertexShader.Dispose();
            parameters.Dispose();
        }
    }
}
