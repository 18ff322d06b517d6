using SharpDX;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using StepBack.Helpers;

namespace StepBackRender
{
    public partial class DXRenderer
    {
        /// <summary>
        /// Copies the frame into the shader texture, then draws it through the current shader
        /// onto the back buffer and presents it.
        /// </summary>
        private void DrawWithShader(DirectBitmap bmp)
        {
            var context = device.ImmediateContext;
            var box = context.MapSubresource(shaderTexture, 0, MapMode.WriteDiscard, MapFlags.None);
            // The mapped rows may be longer than the frame's, so each row is copied on its own.
            int stride = RenderForm.ConsoleWidth * 4;
            for (int y = 0; y < RenderForm.ConsoleHeight; y++)
                Utilities.CopyMemory(box.DataPointer + y * box.RowPitch, bmp.Bits + y * stride, stride);
            context.UnmapSubresource(shaderTexture, 0);

            shaderManager.Render(context, shaderTextureView, renderTargetView, RenderForm.ConsoleWidth, RenderForm.ConsoleHeight,
                ClientSize.Width, ClientSize.Height, (float)shaderTimer.Elapsed.TotalSeconds, ShaderStrength);
            swapChain.Present(0, PresentFlags.None);
        }
    }
}
