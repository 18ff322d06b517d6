/*
 * Lays out a text string as word-wrapped rows inside a bordered box and renders it to a raster,
 * caching the result until the text changes. GetRasters builds a typewriter animation by feeding
 * growing prefixes of the text through GetRaster one at a time. It reuses the text field and the
 * cache for each frame, and returns the frames paired with the part of the text each step added.
 * When the text outgrows the box, older rows scroll off the top so the latest text stays visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StepBack.Helpers;
using StepBack.WorldEmulator;

namespace StepBack.Rendering.ConsoleControls
{
    public class ConsoleTextPanel
    {
        int width;
        int height;
        int extraPadding;
        char borderChar;
        string text;
        Raster localRaster;
        ConsolePanel consolePanel;
        CharLayer writePanel;

        bool startFromBottom;

        char[][] rasterBuffer = null;

        bool leaveSpace;
        char padChar;
        int fps;
        bool typeWriter;

        /// <summary>
        /// leaveSpace keeps runs of spaces in the text instead of collapsing them; padChar fills
        /// the empty cells ('¶' leaves them transparent); typeWriter false makes GetRasters give
        /// the whole text at once, and fps above 1 shows each typed step for that many frames.
        /// </summary>
        public ConsoleTextPanel(int _width, int _height, string _text = "", char _borderChar = '╬', int _extraPadding = 0, bool _startFromBottom = false,
            bool leaveSpace = false, char padChar = ' ', int fps = 0, bool typeWriter = true)
        {
            width = _width;
            height = _height;
            extraPadding = _extraPadding;
            startFromBottom = _startFromBottom;
            this.leaveSpace = leaveSpace;
            this.padChar = padChar;
            this.fps = fps;
            this.typeWriter = typeWriter;

            borderChar = _borderChar;

            text = _text;

            localRaster = new Raster(width, height);
            consolePanel = new ConsolePanel(width, height, borderChar);
            writePanel = localRaster.AddNewLayer<CharLayer>();
            writePanel.SetTransparent();
        }

        /// <summary>
        /// Replaces the text and clears the cache, so the next GetRaster lays the text out again.
        /// </summary>
        public void UpdatePortrait(string _text)
        {
            text = _text;
            InvalidateBuffer();
        }

        public void InvalidateBuffer()
        {
            rasterBuffer = null;
        }

        /// <summary>
        /// Builds one frame per step, each frame holding the cumulative text. With doubleSpeed,
        /// each step adds two letters or words; singleFrame adds one per step whatever doubleSpeed
        /// says. leaveScreenOnFinalText adds a last frame holding the whole text.
        /// </summary>
        public List<(char[][], string)> GetRasters(bool doubleSpeed = true, bool useLetters = true, bool leaveScreenOnFinalText = false, bool singleFrame = false)
        {
            if (singleFrame)
                doubleSpeed = false;
            string fullText = text;
            if (!typeWriter)
            {
                rasterBuffer = null;
                return new List<(char[][], string)>() { (GetRaster(), text) };
            }
            string[] words;
            if (useLetters)
            {
                words = text.ToCharArray().Select(it => it.ToString()).ToArray();
            }
            else
                words = text.Split(' ');

            string currentOutput = "";

            var scriptSign = new List<(string, string)>(); //result, signal name

            // letterBot moves by two per step, or by one without doubleSpeed because it is
            // decremented below. For example, "hey" by letters with doubleSpeed gives the steps
            // "he" (signal "he") and "hey" (signal "y"); with singleFrame it gives "h", "he" and
            // "hey".
            for (int letterBot = 0; letterBot < words.Length; letterBot += 2)
            {
                int letterIndex = letterBot;
                int letterIndex2 = letterBot + 1;
                if (letterIndex2 >= words.Length || !doubleSpeed)
                    letterIndex2 = -1;


                string signal = "";

                string word = words[letterIndex];
                if (letterBot != 0 && !useLetters)
                    currentOutput += " ";
                currentOutput += word;
                signal += word;

                if (letterIndex2 != -1)
                {
                    string word2 = words[letterIndex2];
                    if (letterBot != 0 && !useLetters)
                        currentOutput += " ";
                    currentOutput += word2;
                    signal += word2;
                }

                if (!doubleSpeed)
                    letterBot--;

                scriptSign.Add((currentOutput, signal));
            }

            var result = new List<(char[][], string)>();
            // Each step's frame is repeated max(1, fps) times, with its signal only on the first
            // copy. A step whose new text contains '>' is followed by an entry whose frame and
            // signal are both null. The text field is set to each prefix so that GetRaster draws
            // it, and the cache is cleared each time.
            foreach (var resul in scriptSign)
            {
                text = resul.Item1;
                rasterBuffer = null;
                var frame = GetRaster();
                for (int f = 0; f < Math.Max(1, fps); f++)
                    result.Add((frame, f == 0 ? resul.Item2 : ""));
                if (resul.Item2.Contains('>'))
                    result.Add((null, null));
            }

            // Without this step, text stays at the last prefix built by the loop.
            if (leaveScreenOnFinalText)
            {
                text = fullText;
                rasterBuffer = null;
                result.Add((GetRaster(), ""));
            }

            return result;
        }

        public char[][] GetRaster()
        {
            if (rasterBuffer != null)
                return rasterBuffer;

            // Two columns on each side and one row at top and bottom are kept for the border, plus
            // extraPadding on every side. For example, width 30, height 6 and no padding give a
            // 26x4 text area.
            int innerWidth = width - 4 - 2 * extraPadding;
            int innerHeight = height - 2 - 2 * extraPadding;

            string[] words = text.Split(' ');
            char[][] textBox = AsciiHelpers.GetFilled2dCharArray(innerWidth, innerHeight, padChar);

            int xb = 0;
            int yb = 0;

            int maxlength = innerHeight - 1;
            if (startFromBottom)
                yb = maxlength;

            for (int i = 0; i < words.Length; i++)
            {
                string word = words[i];

                // Splitting on single spaces leaves empty strings for repeated spaces. Those, and
                // any all-whitespace piece such as a lone "\n" between spaces, are skipped here.
                if (string.IsNullOrWhiteSpace(word))
                {
                    // Kept spaces take their cell like a letter would.
                    if (leaveSpace && xb < innerWidth)
                        xb++;
                    continue;
                }

                // The +1 keeps room for the following space. In a 26-wide area, a 6-letter word at
                // column 20 (20 + 6 + 1 = 27) starts a new row.
                if (xb + word.Length + 1 > innerWidth)
                {
                    xb = 0;
                    yb++;
                }

                // Past the last row, every row moves up one and the last row is refilled with
                // padChar. The oldest line is dropped and the word goes on the bottom row.
                if (yb > maxlength)
                {
                    for (int gyb = 1; gyb < innerHeight; gyb++)
                        textBox[gyb - 1] = textBox[gyb];
                    textBox[maxlength] = AsciiHelpers.GetFilledLineChar(padChar, innerWidth);

                    yb--;
                }

                // '\r' is ignored and '\n' starts a new row. Letters beyond the area's width or
                // height are not written, though xb still advances.
                for (int ix = 0; ix < word.Length; ix++)
                {
                    if (word[ix] == '\r')
                        continue;

                    if (word[ix] == '\n')
                    {
                        xb = 0;
                        yb++;

                        if (yb >= maxlength)
                        {
                            for (int gyb = 1; gyb < innerHeight; gyb++)
                                textBox[gyb - 1] = textBox[gyb];
                            textBox[maxlength] = AsciiHelpers.GetFilledLineChar(padChar, innerWidth);

                            yb--;
                        }
                        continue;
                    }

                    try
                    {
                        if (yb < textBox.Length && xb < textBox[yb].Length)
                            textBox[yb][xb] = word[ix];
                    }
                    catch (Exception)
                    {
                        new object();
                    }

                    xb++;
                }
                xb++;
            }

            // The border grid is drawn first, and the text area is drawn on top of it, offset past
            // the border and the padding.
            char[][] result = AsciiHelpers.GetFilled2dCharArrayWithBorder(width, height, padChar, borderChar);

            if (borderChar == '╬')
            {
                AsciiHelpers.LinkPipes(result);
            }
            else if (borderChar == '┼')
            {
                AsciiHelpers.LinkLines(result);
            }

            writePanel.WriteText(result, false);
            writePanel.WriteText(textBox, 2 + extraPadding, 1 + extraPadding, false);

            rasterBuffer = localRaster.GetRaster();
            return rasterBuffer;
        }
    }
}
