using System.Collections.Generic;

namespace StepBack.Helpers
{
    /// <summary>
    /// Between the characters the engine draws and the 256 glyph places of the tilesets (code
    /// page 437). A character with no place maps to '?'.
    /// </summary>
    public static class AsciiMapper
    {
        /// <summary>
        /// The character of each glyph place, in order.
        /// </summary>
        public const string CodePage =
            "\0☺☻♥♦♣♠•◘○◙♂♀♪♫☼►◄↕‼¶§▬↨↑↓→←∟↔▲▼" +
            " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~⌂" +
            "ÇüéâäàåçêëèïîìÄÅÉæÆôöòûùÿÖÜ¢£¥₧ƒáíóúñÑªº¿⌐¬½¼¡«»░▒▓│┤╡╢╖╕╣║╗╝╜╛┐└┴┬├─┼╞╟╚╔╩╦╠═╬╧╨╤╥╙╘╒╓╫╪┘┌█▄▌▐▀αßΓπΣσµτΦΘΩδ∞φε∩≡±≥≤⌠⌡÷≈°∙·√ⁿ²■\u00A0";

        static readonly Dictionary<char, byte> places = BuildPlaces();

        static Dictionary<char, byte> BuildPlaces()
        {
            var map = new Dictionary<char, byte>();
            for (int i = CodePage.Length - 1; i >= 0; i--) map[CodePage[i]] = (byte)i;
            return map;
        }

        public static byte AsciiCharToByte(char c) => places.TryGetValue(c, out var b) ? b : (byte)'?';

        public static char ByteAsciiChar(int b) => CodePage[b & 0xFF];

        /// <summary>
        /// One glyph place per character of the line.
        /// </summary>
        public static byte[] Fast_UTF8_To_ASCII_Byte(char[] line)
        {
            var bytes = new byte[line.Length];
            for (int i = 0; i < line.Length; i++) bytes[i] = AsciiCharToByte(line[i]);
            return bytes;
        }
    }
}
