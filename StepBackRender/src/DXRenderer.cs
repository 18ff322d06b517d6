/*
 * Presents a CPU-side pixel buffer in a WinForms control through Direct3D 11 and Direct2D. Init
 * creates the device and a single-buffer swap chain on the control's handle, puts a Direct2D
 * render target on the back buffer, makes a console-sized bitmap, tries to set up shader
 * resources, and sets targetForm.ready last. Draw then either takes the shader path or copies the
 * buffer into the bitmap and stretches it over the client area. A resize disposes everything and
 * runs Init again. renderLock serialises Init, disposal, drawing and shader switching, and the
 * ready flag keeps Draw away from resources that have been torn down.
 */
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using StepBack.Helpers;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Bitmap = SharpDX.Direct2D1.Bitmap;
using Device = SharpDX.Direct3D11.Device;
using Factory = SharpDX.DXGI.Factory;
using Rectangle = System.Drawing.Rectangle;
using Resource = SharpDX.Direct3D11.Resource;

namespace StepBackRender
{

    /// <summary>
    /// Direct X rendering for Step Back.
    /// Reposnsible for properly utilising all hardware to provide the fastest, vsync, intergrated ability to produce Step Back output. 
    /// </summary>
    public partial class DXRenderer : Control
    {
        private Device device;

        private SwapChain swapChain;

        private SharpDX.Direct2D1.RenderTarget d2dRenderTarget;

        private Bitmap gameBitmap;
        private ShaderManager shaderManager;
        private Texture2D shaderTexture;
        private ShaderResourceView shaderTextureView;
        private RenderTargetView renderTargetView;
        private Stopwatch shaderTimer;
        /// <summary>
        /// Guards all DirectX state, because Draw, OnResize and SwitchShader can be called from
        /// different places.
        /// </summary>
        private readonly object renderLock = new object();
        /// <summary>
        /// The destination rectangle for the stretched frame, equal to the client size at the last
        /// Init.
        /// </summary>
        private SharpDX.Mathematics.Interop.RawRectangleF clientArea;

        private RenderForm targetForm;

        /// <summary>
        /// useShader is the caller's preference, and shaderAvailable records whether shader setup
        /// succeeded.
        /// </summary>
        private bool useShader = true;
        private bool shaderAvailable = false;
        
        // Shader settings
        public float ShaderStrength { get; set; } = 2.0f;
        
        private ShaderManager.ShaderType currentShaderType = ShaderManager.ShaderType.BLD;
        public bool UseShader 
        { 
            // Shaders are reported as in use only when they are wanted and were also created
            // without error.
            get => useShader && shaderAvailable; 
            set => useShader = value; 
        }

        /// <summary>
        /// Current shader type being used
        /// </summary>
        public ShaderManager.ShaderType CurrentShaderType => currentShaderType;

        /// <summary>
        /// Switch to a different shader type
        /// </summary>
        /// <param name="shaderType">The shader type to switch to</param>
        public void SwitchShader(ShaderManager.ShaderType shaderType)
        {
            lock (renderLock)
            {
                // Switching is ignored when shader setup failed or has not run.
                if (shaderManager != null && shaderAvailable)
                {
                    try
                    {
                        shaderManager.SwitchShader(shaderType);
                        // Set only after the manager's switch returns, so a throwing switch keeps
                        // the previous type.
                        currentShaderType = shaderType;
                    }
                    catch
                    {
                        // Keep current shader if switch fails
                    }
                }
            }
        }

        public void Init(RenderForm rf)
        {
            lock (renderLock)
            {
                // With a null form nothing is created and ready stays unset, so Draw keeps
                // returning early.
                if (rf == null) return;
                targetForm = rf;

                ResizeRedraw = true;

                // The back buffer is sized to the control's current client area, which is why a
                // resize has to rebuild the swap chain.
                var desc = new SwapChainDescription()
                {
                    BufferCount = 1,
                    ModeDescription = new ModeDescription(ClientSize.Width,
                        ClientSize.Height, new Rational(60, 1), Format.R8G8B8A8_UNorm),
                    IsWindowed = true,
                    OutputHandle = Handle,
                    SampleDescription = new SampleDescription(1, 0),
                    SwapEffect = SwapEffect.Discard,
                    Usage = Usage.RenderTargetOutput
                };


                // BgraSupport is needed for Direct2D to draw on a Direct3D 11 device, and only
                // feature level 10_0 is requested.
                Device.CreateWithSwapChain(DriverType.Hardware, DeviceCreationFlags.BgraSupport, new[] { FeatureLevel.Level_10_0 }, desc, out this.device, out this.swapChain);

                var d2dFactory = new SharpDX.Direct2D1.Factory();

                var dxgiFactory2 = this.swapChain.GetParent<Factory>();
                // IgnoreAll stops DXGI from reacting to window messages such as Alt+Enter on this
                // handle.
                dxgiFactory2.MakeWindowAssociation(Handle, WindowAssociationFlags.IgnoreAll);

                var backBuffer = Resource.FromSwapChain<Texture2D>(this.swapChain, 0);

                var dxgiBackBuffer = backBuffer.QueryInterface<Surface>();

                // Direct2D draws straight onto the swap chain's back buffer surface, and
                // Format.Unknown takes that surface's format.
                d2dRenderTarget = new SharpDX.Direct2D1.RenderTarget(d2dFactory, dxgiBackBuffer,
                    new SharpDX.Direct2D1.RenderTargetProperties(new SharpDX.Direct2D1.PixelFormat(Format.Unknown, SharpDX.Direct2D1.AlphaMode.Premultiplied)));

                // Alpha is ignored, so the alpha byte of the source pixels has no effect on the
                // result.
                var bitmapProp = new BitmapProperties(new SharpDX.Direct2D1.PixelFormat(Format.B8G8R8A8_UNorm, SharpDX.Direct2D1.AlphaMode.Ignore));

                // The bitmap has the console resolution rather than the window size, and
                // DrawDirect2D scales it to clientArea.
                gameBitmap = new Bitmap(d2dRenderTarget, new Size2(RenderForm.ConsoleWidth, RenderForm.ConsoleHeight), bitmapProp);

                clientArea = new SharpDX.Mathematics.Interop.RawRectangleF()
                {
                    Left = 0,
                    Top = 0,
                    Bottom = ClientSize.Height,
                    Right = ClientSize.Width
                };

                // Initialize shader resources
                InitializeShaderResources(backBuffer);

                // Initialize the shader control system
                ShaderControl.Initialize(this);

                // These local references are released only after the render target and the render
                // target view have been created from them.
                dxgiFactory2.Dispose();
                dxgiBackBuffer.Dispose();
                backBuffer.Dispose();

                // Set last, so Draw runs only once every resource above exists.
                targetForm.ready = true;
            }
        }

        /// <summary>
        /// Initialize shader-related resources
        /// </summary>
        private void InitializeShaderResources(Texture2D backBuffer)
        {
            // Any failure here leaves shaderAvailable false, and Draw then uses the Direct2D path.
            try
            {
                // Create shader manager
                shaderManager = new ShaderManager(device, currentShaderType);

                // Create timer for animations
                shaderTimer = Stopwatch.StartNew();

                // Create shader texture (where we'll render the game content)
                var textureDesc = new Texture2DDescription()
                {
                    Width = RenderForm.ConsoleWidth,
                    Height = RenderForm.ConsoleHeight,
                    MipLevels = 1,
                    ArraySize = 1,
                    Format = Format.B8G8R8A8_UNorm,
                    SampleDescription = new SampleDescription(1, 0),
                    Usage = ResourceUsage.Dynamic,
                    BindFlags = BindFlags.ShaderResource,
                    CpuAccessFlags = CpuAccessFlags.Write,
                    OptionFlags = ResourceOptionFlags.None
                };

                // Dynamic usage with CPU write access lets the CPU upload frame pixels into this
                // texture by mapping it.
                shaderTexture = new Texture2D(device, textureDesc);
                shaderTextureView = new ShaderResourceView(device, shaderTexture);

                // Create render target view for the back buffer
                renderTargetView = new RenderTargetView(device, backBuffer);


                // Reached only when every shader resource was created.
                shaderAvailable = true;
            }
            catch
            {
                // If shader initialization fails, fall back to Direct2D
                shaderAvailable = false;
                // Releases whatever was created before the failure.
                shaderManager?.Dispose();
                shaderTexture?.Dispose();
                shaderTextureView?.Dispose();
                renderTargetView?.Dispose();
            }
        }

        internal void PreInit(RenderForm rf)
        {
            // Builds the full pipeline and then tears it down, leaving targetForm recorded and
            // ready false, so a later OnResize can rebuild it at the real size.
            Init(rf);
            DisposeDirect3D();
        }

        private void DisposeDirect3D()
        {
            lock (renderLock)
            {
                // Disposal happens only when ready is set, so a second call, or a call after a
                // failed Init, disposes nothing.
                if (targetForm != null && targetForm.ready == true)
                {
                    // Cleared first, so any Draw that runs after the lock is released returns
                    // early instead of touching disposed objects.
                    targetForm.ready = false;
                    
                    // Dispose shader resources first
                    shaderManager?.Dispose();
                    shaderTexture?.Dispose();
                    shaderTextureView?.Dispose();
                    renderTargetView?.Dispose();
                    
                    // Dispose core resources
                    d2dRenderTarget.Dispose();
                    swapChain.Dispose();
                    device.Dispose();
                    gameBitmap.Dispose();
                }
            }
        }

        /// <summary>
        /// Everything is rebuilt because the swap chain, back buffer and clientArea all carry the
        /// old client size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // Exceptions are swallowed, so a failed rebuild leaves Draw returning early until a
            // later Init succeeds.
            try
            {
                DisposeDirect3D();
                Init(targetForm);
                base.OnResize(e);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Presents the shared framebuffer of RenderForm.rf.
        /// </summary>
        public void Draw() => Draw(RenderForm.rf.framebuffer);
        public void Draw(DirectBitmap bmp)
        {
            lock (renderLock)
            {
                // With no form or no finished Init, the frame is dropped.
                if (targetForm == null || !targetForm.ready) return;

                // Use shader rendering if available and enabled
                if (UseShader && shaderManager != null && renderTargetView != null)
                {
                    DrawWithShader(bmp);
                }
                else
                {
                    // Fall back to original Direct2D rendering
                    DrawDirect2D(bmp);
                }
            }
        }

        private void DrawDirect2D(DirectBitmap bmp)
        {
            if (d2dRenderTarget == null) return;
            
            d2dRenderTarget.BeginDraw();
            d2dRenderTarget.Clear(new SharpDX.Mathematics.Interop.RawColor4(SharpDX.Color.Black));

            // Four bytes per pixel; for example, a 640-pixel-wide console gives a row stride of
            // 2560 bytes.
            int stride = RenderForm.ConsoleWidth * 4;
            gameBitmap.CopyFromMemory(bmp.Bits, stride);

            // The frame is stretched to the whole client area using the form's interpolation mode.
            d2dRenderTarget.DrawBitmap(gameBitmap, clientArea, 1.0f, targetForm.bmpInterpolation);

            d2dRenderTarget.EndDraw();
            // A sync interval of 0 presents at once without waiting for vertical blank.
            swapChain.Present(0, PresentFlags.None);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Repaints come from the framebuffer as it is now, without redrawing any tiles.
            Draw();
            base.OnPaint(e);
        }
    }
}
