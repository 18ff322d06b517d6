// A stand-in for SharpDX: Direct3D 11, Direct2D and DXGI can't be had on this machine. It holds
// only the members that StepBackRender (DXRenderer, RenderForm, ShaderManager) calls. The device,
// swap chain, textures and bitmaps are created and hold their pixels in memory, frames are copied
// into them, and Present shows them nowhere. Shaders are kept as source text and never run.
using System;
using System.Runtime.InteropServices;
using System.Text;
using SharpDX.Direct3D;
using SharpDX.DXGI;
using SharpDX.Mathematics.Interop;

namespace SharpDX
{
    public class ComObject : IDisposable
    {
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gives a new, unrelated T rather than this object seen through another interface as
        /// SharpDX's QueryInterface does, so nothing set on one shows on the other.
        /// </summary>
        public T QueryInterface<T>() where T : ComObject, new() => new T();

        public virtual void Dispose() => IsDisposed = true;
    }

    public struct Size2
    {
        public int Width, Height;

        public Size2(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public struct Color
    {
        public byte R, G, B, A;

        public static readonly Color Black = new Color { A = 255 };
    }

    public struct DataBox
    {
        public IntPtr DataPointer;
        public int RowPitch;
        public int SlicePitch;
    }

    public static class Utilities
    {
        public static int SizeOf<T>() where T : struct => Marshal.SizeOf(typeof(T));

        public static unsafe void CopyMemory(IntPtr destination, IntPtr source, int sizeInBytes) => System.Buffer.MemoryCopy((void*)source, (void*)destination, sizeInBytes, sizeInBytes);
    }
}

namespace SharpDX.Mathematics.Interop
{
    public struct RawRectangleF
    {
        public float Left, Top, Right, Bottom;
    }

    public struct RawColor4
    {
        public float R, G, B, A;

        public RawColor4(float r, float g, float b, float a)
        {
            R = r; G = g; B = b; A = a;
        }

        public RawColor4(Color color) : this(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f)
        {
        }
    }
}

namespace SharpDX.Direct3D
{
    public enum DriverType { Hardware }

    public enum FeatureLevel { Level_10_0 = 0xa000 }

    public enum PrimitiveTopology { TriangleList = 4 }
}

namespace SharpDX.DXGI
{
    public enum Format { Unknown = 0, R8G8B8A8_UNorm = 28, B8G8R8A8_UNorm = 87 }

    public enum SwapEffect { Discard }

    [Flags]
    public enum Usage { RenderTargetOutput = 0x20 }

    [Flags]
    public enum PresentFlags { None = 0 }

    [Flags]
    public enum WindowAssociationFlags { IgnoreAll = 7 }

    public struct Rational
    {
        public int Numerator, Denominator;

        public Rational(int numerator, int denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }
    }

    public struct ModeDescription
    {
        public int Width, Height;
        public Rational RefreshRate;
        public Format Format;

        public ModeDescription(int width, int height, Rational refreshRate, Format format)
        {
            Width = width;
            Height = height;
            RefreshRate = refreshRate;
            Format = format;
        }
    }

    public struct SampleDescription
    {
        public int Count, Quality;

        public SampleDescription(int count, int quality)
        {
            Count = count;
            Quality = quality;
        }
    }

    public struct SwapChainDescription
    {
        public int BufferCount;
        public ModeDescription ModeDescription;
        public bool IsWindowed;
        public IntPtr OutputHandle;
        public SampleDescription SampleDescription;
        public SwapEffect SwapEffect;
        public Usage Usage;
    }

    public class Surface : ComObject
    {
    }

    public class Factory : ComObject
    {
        public void MakeWindowAssociation(IntPtr windowHandle, WindowAssociationFlags flags)
        {
        }
    }

    public class SwapChain : ComObject
    {
        public SwapChainDescription Description { get; }

        public SwapChain(SwapChainDescription description)
        {
            Description = description;
        }

        /// <summary>
        /// Gives a new T, not the factory that made the swap chain as in SharpDX.
        /// </summary>
        public T GetParent<T>() where T : ComObject, new() => new T();

        /// <summary>There is no screen behind this swap chain: the frame goes nowhere.</summary>
        public void Present(int syncInterval, PresentFlags flags)
        {
        }
    }
}

namespace SharpDX.Direct3D11
{
    [Flags]
    public enum DeviceCreationFlags { None = 0, BgraSupport = 0x20 }

    public enum ResourceUsage { Default = 0, Dynamic = 2 }

    [Flags]
    public enum BindFlags { None = 0, ConstantBuffer = 4, ShaderResource = 8, RenderTarget = 0x20 }

    [Flags]
    public enum CpuAccessFlags { None = 0, Write = 0x10000 }

    [Flags]
    public enum ResourceOptionFlags { None = 0 }

    public enum MapMode { WriteDiscard = 4 }

    [Flags]
    public enum MapFlags { None = 0 }

    public struct Texture2DDescription
    {
        public int Width, Height, MipLevels, ArraySize;
        public Format Format;
        public SampleDescription SampleDescription;
        public ResourceUsage Usage;
        public BindFlags BindFlags;
        public CpuAccessFlags CpuAccessFlags;
        public ResourceOptionFlags OptionFlags;
    }

    public class Device : ComObject
    {
        public DeviceContext ImmediateContext { get; } = new DeviceContext();

        public static void CreateWithSwapChain(DriverType driverType, DeviceCreationFlags flags, FeatureLevel[] featureLevels, SwapChainDescription swapChainDescription, out Device device, out SwapChain swapChain)
        {
            device = new Device();
            swapChain = new SwapChain(swapChainDescription);
        }
    }

    /// <summary>A resource whose contents live in memory (row pitch = width * 4 bytes).</summary>
    public class Resource : ComObject
    {
        internal IntPtr memory;
        internal int rowPitch;

        protected Resource(int rowPitch, int rows)
        {
            this.rowPitch = rowPitch;
            memory = Marshal.AllocHGlobal(Math.Max(1, rowPitch * rows));
        }

        /// <summary>The swap chain's back buffer, sized from its mode description.</summary>
        public static T FromSwapChain<T>(SwapChain swapChain, int index) where T : Resource
        {
            var mode = swapChain.Description.ModeDescription;
            return (T)(Resource)new Texture2D(new Texture2DDescription { Width = mode.Width, Height = mode.Height, Format = mode.Format, BindFlags = BindFlags.RenderTarget });
        }

        public override void Dispose()
        {
            if (!IsDisposed) Marshal.FreeHGlobal(memory);
            base.Dispose();
        }
    }

    public class Texture2D : Resource
    {
        public Texture2DDescription Description { get; }

        public Texture2D(Device device, Texture2DDescription description) : this(description)
        {
        }

        internal Texture2D(Texture2DDescription description) : base(description.Width * 4, description.Height)
        {
            Description = description;
        }
    }

    public class Buffer : Resource
    {
        /// <summary>
        /// No size check here: Direct3D 11 rejects a constant buffer whose size is not a multiple
        /// of 16, while this stub takes any.
        /// </summary>
        public Buffer(Device device, int sizeInBytes, ResourceUsage usage, BindFlags bindFlags, CpuAccessFlags accessFlags, ResourceOptionFlags optionFlags, int structureByteStride) : base(sizeInBytes, 1)
        {
        }
    }

    public class ShaderResourceView : ComObject
    {
        public ShaderResourceView(Device device, Resource resource)
        {
        }
    }

    public class RenderTargetView : ComObject
    {
        public RenderTargetView(Device device, Resource resource)
        {
        }
    }

    public class VertexShader : ComObject
    {
        public VertexShader(Device device, byte[] bytecode)
        {
        }
    }

    public class PixelShader : ComObject
    {
        public PixelShader(Device device, byte[] bytecode)
        {
        }
    }

    /// <summary>Takes the pipeline state and draws nothing; mapped resources give their memory.</summary>
    public class DeviceContext : ComObject
    {
        public InputAssemblerStage InputAssembler { get; } = new InputAssemblerStage();
        public VertexShaderStage VertexShader { get; } = new VertexShaderStage();
        public PixelShaderStage PixelShader { get; } = new PixelShaderStage();
        public RasterizerStage Rasterizer { get; } = new RasterizerStage();
        public OutputMergerStage OutputMerger { get; } = new OutputMergerStage();

        public DataBox MapSubresource(Resource resource, int subresource, MapMode mode, MapFlags flags) => new DataBox { DataPointer = resource.memory, RowPitch = resource.rowPitch };

        public void UnmapSubresource(Resource resource, int subresource)
        {
        }

        public void UpdateSubresource<T>(ref T data, Resource resource) where T : struct => Marshal.StructureToPtr(data, resource.memory, false);

        public void Draw(int vertexCount, int startVertexLocation)
        {
        }

        public class InputAssemblerStage
        {
            public PrimitiveTopology PrimitiveTopology { get; set; }
        }

        public class VertexShaderStage
        {
            public void Set(VertexShader shader)
            {
            }
        }

        public class PixelShaderStage
        {
            public void Set(PixelShader shader)
            {
            }

            public void SetShaderResource(int slot, ShaderResourceView view)
            {
            }

            public void SetConstantBuffer(int slot, Buffer buffer)
            {
            }
        }

        public class RasterizerStage
        {
            public void SetViewport(float x, float y, float width, float height)
            {
            }
        }

        public class OutputMergerStage
        {
            public void SetRenderTargets(RenderTargetView view)
            {
            }
        }
    }
}

namespace SharpDX.D3DCompiler
{
    /// <summary>The stand-in has no HLSL compiler: the bytecode is the source text.</summary>
    public class ShaderBytecode
    {
        public byte[] Data { get; }

        public ShaderBytecode(byte[] data)
        {
            Data = data;
        }

        /// <summary>
        /// Never throws on bad HLSL, unlike SharpDX's compiler.
        /// </summary>
        public static CompilationResult Compile(string shaderSource, string entryPoint, string profile) => new CompilationResult(new ShaderBytecode(Encoding.UTF8.GetBytes(shaderSource)));

        public static implicit operator byte[](ShaderBytecode bytecode) => bytecode.Data;
    }

    public class CompilationResult
    {
        public ShaderBytecode Bytecode { get; }

        public CompilationResult(ShaderBytecode bytecode)
        {
            Bytecode = bytecode;
        }
    }
}

namespace SharpDX.Direct2D1
{
    public enum AlphaMode { Unknown, Premultiplied, Straight, Ignore }

    public enum BitmapInterpolationMode { NearestNeighbor, Linear }

    public struct PixelFormat
    {
        public Format Format;
        public AlphaMode AlphaMode;

        public PixelFormat(Format format, AlphaMode alphaMode)
        {
            Format = format;
            AlphaMode = alphaMode;
        }
    }

    public struct RenderTargetProperties
    {
        public PixelFormat PixelFormat;

        public RenderTargetProperties(PixelFormat pixelFormat)
        {
            PixelFormat = pixelFormat;
        }
    }

    public struct BitmapProperties
    {
        public PixelFormat PixelFormat;

        public BitmapProperties(PixelFormat pixelFormat)
        {
            PixelFormat = pixelFormat;
        }
    }

    public class Factory : ComObject
    {
    }

    /// <summary>Draws onto a surface that nobody sees: the calls are accepted and show nothing.</summary>
    public class RenderTarget : ComObject
    {
        public RenderTarget(Factory factory, Surface surface, RenderTargetProperties properties)
        {
        }

        public void BeginDraw()
        {
        }

        public void Clear(RawColor4? clearColor)
        {
        }

        public void DrawBitmap(Bitmap bitmap, RawRectangleF destinationRectangle, float opacity, BitmapInterpolationMode interpolationMode)
        {
        }

        public void EndDraw()
        {
        }
    }

    public class Bitmap : ComObject
    {
        public Size2 PixelSize { get; }
        public byte[] Pixels { get; }

        public Bitmap(RenderTarget renderTarget, Size2 size, BitmapProperties properties)
        {
            PixelSize = size;
            Pixels = new byte[size.Width * size.Height * 4];
        }

        /// <summary>
        /// Copies pitch * height bytes as one block; SharpDX copies row by row, so a pitch wider
        /// than width * 4 shifts rows here.
        /// </summary>
        public void CopyFromMemory(IntPtr pointer, int pitch) => Marshal.Copy(pointer, Pixels, 0, Math.Min(Pixels.Length, pitch * PixelSize.Height));
    }
}
