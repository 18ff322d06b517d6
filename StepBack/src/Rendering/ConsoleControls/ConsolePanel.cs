/*
 * Produces a bordered grid of spaces for a fixed width and height. A '╬' border is joined by
 * LinkPipes and a '┼' border by LinkLines; any other character is left as a plain repeated border.
 */
using StepBack.Helpers;

namespace StepBack.Rendering.ConsoleControls
{
    public class ConsolePanel : IRasterizable
    {
        public bool IsHidden { get; set; } = false;

        private int width;
        private int height;

        int IRasterizable.Width
        {
            get { return width; }
        }
        int IRasterizable.Height
        {
            get { return height; }
        }

        char[][] rasterBuffer = null;

        char baseChar;

        public bool keepTransparentChars { get; set; } = false;

        public ConsolePanel() : base() { }

        public ConsolePanel(int _width, int _height, char c = '╬')
            : this()
        {
            ConsolePanelInit(_width, _height, c);
        }

        /// <summary>
        /// Setting the size or border here does not clear rasterBuffer, so after a GetRaster call
        /// the new values show only once InvalidateBuffer is called.
        /// </summary>
        public void ConsolePanelInit(int _width, int _height, char c = '╬')
        {
            width = _width;
            height = _height;
            baseChar = c;
        }

        public char[][] GetRaster()
        {
            if (rasterBuffer != null)
                return rasterBuffer;

            // The grid is built once, and the same array is returned to every caller until
            // InvalidateBuffer is called.
            char[][] result = AsciiHelpers.GetFilled2dCharArrayWithBorder(width, height, ' ', baseChar);

            if (baseChar == '╬')
            {
                AsciiHelpers.LinkPipes(result);
            }
            else if (baseChar == '┼')
            {
                AsciiHelpers.LinkLines(result);
            }

            rasterBuffer = result;

            return result;
        }

        public void InvalidateBuffer()
        {
            rasterBuffer = null;
        }

        public void Init(Raster raster)
        {

        }



    }
}
