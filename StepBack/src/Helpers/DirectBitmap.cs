using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace StepBack.Helpers
{
    /// <summary>
    /// A 32-bit ARGB bitmap whose pixels are kept in a pinned int array, for fast pixel reads and
    /// writes; Bitmap draws from the same memory.
    /// </summary>
    public class DirectBitmap : IDisposable
    {
        public Bitmap Bitmap { get; private set; }
        public int[] Pixels { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>
        /// Address of the first pixel (rows of Width * 4 bytes).
        /// </summary>
        public IntPtr Bits => handle.AddrOfPinnedObject();

        GCHandle handle;

        public DirectBitmap(int width, int height)
        {
            Width = width;
            Height = height;
            Pixels = new int[width * height];
            handle = GCHandle.Alloc(Pixels, GCHandleType.Pinned);
            Bitmap = new Bitmap(width, height, width * 4, PixelFormat.Format32bppPArgb, handle.AddrOfPinnedObject());
        }

        public int GetPixelInt(int x, int y) => Pixels[x + y * Width];

        public void SetPixelInt(int x, int y, int argb) => Pixels[x + y * Width] = argb;

        public Color GetPixel(int x, int y) => Color.FromArgb(GetPixelInt(x, y));

        public void SetPixel(int x, int y, Color color) => SetPixelInt(x, y, color.ToArgb());

        public void Dispose()
        {
            Bitmap?.Dispose();
            Bitmap = null;
            if (handle.IsAllocated) handle.Free();
        }
    }
}
