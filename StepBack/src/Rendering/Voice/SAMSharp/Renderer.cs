using System;
using System.Collections.Generic;

namespace StepBack.Rendering.Voice.SAMSharp;

/// <summary>
/// Turns a run of parsed phonemes (at most 255 frames) into frames of formant frequencies,
/// amplitudes and pitches, blends neighbouring phonemes, and lets Process.ProcessFrames write the
/// samples through Output and RenderSample: 8-bit, 22050 Hz, positions counted in fiftieths of a
/// sample.
/// </summary>
internal static class Renderer
{
    /// <summary>
    /// multtable[s &lt;&lt; 4 | a]: the signed high nibble s times the amplitude a, halved.
    /// </summary>
    public static readonly byte[] multtable = new byte[256];
    /// <summary>A sine over 256 steps, in the high nibble.</summary>
    public static readonly byte[] sinus = new byte[256];
    /// <summary>A square wave, in the high nibble.</summary>
    public static readonly byte[] rectangle = new byte[256];

    public static readonly byte[] pitches = new byte[256];
    public static readonly byte[] frequency1 = new byte[256];
    public static readonly byte[] frequency2 = new byte[256];
    public static readonly byte[] frequency3 = new byte[256];
    public static readonly byte[] amplitude1 = new byte[256];
    public static readonly byte[] amplitude2 = new byte[256];
    public static readonly byte[] amplitude3 = new byte[256];
    public static readonly byte[] sampledConsonantFlag = new byte[256];

    internal static byte[] buffer = new byte[0];
    internal static int bufferpos = 0;
    static int oldTimeTableIndex = 0;

    /// <summary>
    /// Steps (in fiftieths of a sample) from one kind of output to the next, as the original
    /// machine's timing gave them: formants, unvoiced sample 0/1, voiced sample 0/1.
    /// </summary>
    static readonly int[,] timetable =
    {
        { 162, 167, 167, 127, 128 },
        { 226, 60, 60, 0, 0 },
        { 225, 60, 59, 0, 0 },
        { 200, 0, 0, 54, 55 },
        { 199, 0, 0, 54, 54 },
    };

    static readonly byte[] amplitudeRescale = { 0x00, 0x01, 0x02, 0x02, 0x02, 0x03, 0x03, 0x04, 0x04, 0x05, 0x06, 0x08, 0x09, 0x0B, 0x0D, 0x0F };

    static Renderer()
    {
        for (int i = 0; i < 256; i++)
        {
            int s = i >> 4;
            if (s > 7) s -= 16;
            multtable[i] = (byte)(s * (i & 15) / 2);
            sinus[i] = (byte)(((int)Math.Round(Math.Sin(2 * Math.PI * i / 256) * 7) & 15) << 4);
            rectangle[i] = (byte)(i < 128 ? 0x90 : 0x70);
        }
    }

    /// <summary>
    /// Starts a new output holding room for the given number of frames at the given speed.
    /// </summary>
    internal static void Reset(int frames, int speed)
    {
        buffer = new byte[(int)(176.4 * frames * speed) + 64];
        bufferpos = 0;
        oldTimeTableIndex = 0;
    }

    /// <summary>
    /// Moves on by the time that kind of output takes and writes the level (its low nibble, scaled
    /// to 8 bits) a little ahead.
    /// </summary>
    public static void Output(int index, byte A)
    {
        bufferpos += timetable[oldTimeTableIndex, index];
        oldTimeTableIndex = index;
        int at = bufferpos / 50;
        if (at + 5 > buffer.Length) Array.Resize(ref buffer, Math.Max(buffer.Length * 2, at + 5));
        for (int k = 0; k < 5; k++)
            buffer[at + k] = (byte)((A & 15) * 16);
    }

    /// <summary>
    /// Plays the sampled consonant named by the flag: the page of sampleTable is the low three
    /// bits less one; a flag without an offset is a voiced sample, read from mem66 for a length set
    /// by the pitch of frame mem49.
    /// </summary>
    public static void RenderSample(byte mem66, byte consonantFlag, byte mem49)
    {
        int kind = (consonantFlag & 7) - 1;
        int page = kind * 256 & 0xFFFF;
        int off = consonantFlag & 248;

        void Bits(int index1, byte value1, int index0, byte value0)
        {
            int sample = Tables.sampleTable[page + off];
            for (int bit = 0; bit < 8; bit++)
            {
                if ((sample & 128) != 0) Output(index1, value1);
                else Output(index0, value0);
                sample <<= 1;
            }
        }

        if (off == 0)
        {
            // voiced phoneme: Z*, ZH, V*, DH
            int phase1 = (pitches[mem49] >> 4) ^ 255;
            off = mem66;
            do
            {
                Bits(3, 26, 4, 6);
                off = (off + 1) & 0xFF;
                phase1 = (phase1 + 1) & 0xFF;
            } while (phase1 != 0);
            return;
        }
        // unvoiced
        off ^= 255;
        byte value0 = Tables.sampledConsonantValues0[kind];
        do
        {
            Bits(2, 5, 1, value0);
            off = (off + 1) & 0xFF;
        } while (off != 0);
    }

    /// <summary>
    /// Renders the phonemes (index, length, stress): frames, blends, pitch contour, then the
    /// samples.
    /// </summary>
    internal static void Render(List<(int phoneme, int length, int stress)> phonemes, byte pitch, byte mouth, byte throat, bool singmode)
    {
        if (phonemes.Count == 0) return;
        var freq = SetMouthThroat(mouth, throat);
        int frames = CreateFrames(pitch, phonemes, freq);
        int t = CreateTransitions(phonemes);
        if (!singmode)
        {
            // Half the F1 frequency is taken off the pitch, so the voice is not monotone.
            for (int i = 0; i < frames; i++)
                pitches[i] = (byte)(pitches[i] - (frequency1[i] >> 1));
        }
        for (int i = 0; i < frames; i++)
        {
            amplitude1[i] = amplitudeRescale[amplitude1[i] & 15];
            amplitude2[i] = amplitudeRescale[amplitude2[i] & 15];
            amplitude3[i] = amplitudeRescale[amplitude3[i] & 15];
        }
        Process.ProcessFrames((byte)t);
    }

    /// <summary>
    /// The three formant frequency tables, with the mouth (F1) and throat (F2) formants of the
    /// vowels and sonorants (5-29, 48-53) scaled.
    /// </summary>
    static byte[][] SetMouthThroat(byte mouth, byte throat)
    {
        var f = new byte[3][] { new byte[80], new byte[80], new byte[80] };
        for (int i = 0; i < 80; i++)
        {
            f[0][i] = (byte)Tables.frequencyData[i];
            f[1][i] = (byte)(Tables.frequencyData[i] >> 8);
            f[2][i] = (byte)(Tables.frequencyData[i] >> 16);
        }
        byte Trans(byte factor, byte initial) => (byte)((((factor * initial) >> 8) & 0xFF) << 1);
        for (int pos = 5; pos < 54; pos++)
        {
            if (pos == 30) pos = 48;
            f[0][pos] = Trans(mouth, f[0][pos]);
            f[1][pos] = Trans(throat, f[1][pos]);
        }
        return f;
    }

    /// <summary>
    /// Copies each phoneme's values into as many frames as its length; a period or question mark
    /// bends the pitch of the 30 frames before it down or up.
    /// </summary>
    static int CreateFrames(byte pitch, List<(int phoneme, int length, int stress)> phonemes, byte[][] freq)
    {
        int X = 0;
        foreach (var (phoneme, length, stress) in phonemes)
        {
            if (phoneme == 1) AddInflection(1, X);
            else if (phoneme == 2) AddInflection(255, X);
            byte phase1 = Tables.stressPitch[stress];
            for (int frames = length; frames > 0 && X < 256; frames--)
            {
                frequency1[X] = freq[0][phoneme];
                frequency2[X] = freq[1][phoneme];
                frequency3[X] = freq[2][phoneme];
                amplitude1[X] = (byte)Tables.ampldata[phoneme];
                amplitude2[X] = (byte)(Tables.ampldata[phoneme] >> 8);
                amplitude3[X] = (byte)(Tables.ampldata[phoneme] >> 16);
                sampledConsonantFlag[X] = Tables.sampledConsonantFlags[phoneme];
                pitches[X] = (byte)(pitch + phase1);
                X++;
            }
        }
        return X;
    }

    static void AddInflection(int inflection, int pos)
    {
        int end = pos;
        pos = pos < 30 ? 0 : pos - 30;
        int A;
        while ((A = pitches[pos]) == 127 && pos < end) ++pos;
        while (pos != end)
        {
            A += inflection;
            pitches[pos] = (byte)A;
            while (++pos != end && pitches[pos] == 255) { }
        }
    }

    /// <summary>
    /// Blends each phoneme into the next over frames chosen by their blend ranks; the pitch
    /// blends from the middle of one phoneme to the middle of the next. Returns the frame count.
    /// </summary>
    static int CreateTransitions(List<(int phoneme, int length, int stress)> phonemes)
    {
        byte[][] tables = { pitches, frequency1, frequency2, frequency3, amplitude1, amplitude2, amplitude3 };

        void Interpolate(int width, int table, int frame, int change)
        {
            bool sign = change < 0;
            int remainder = Math.Abs(change) % width;
            int div = change / width;
            int error = 0;
            int pos = width;
            while (--pos > 0)
            {
                int val = tables[table][frame & 0xFF] + div;
                error += remainder;
                if (error >= width)
                {
                    error -= width;
                    if (sign) val--;
                    else if (val != 0) val++;
                }
                tables[table][++frame & 0xFF] = (byte)val;
            }
        }

        int boundary = 0;
        for (int pos = 0; pos < phonemes.Count - 1; pos++)
        {
            int phoneme = phonemes[pos].phoneme;
            int next = phonemes[pos + 1].phoneme;
            int rank = Tables.blendRank[phoneme], nextRank = Tables.blendRank[next];
            int outBlend, inBlend;
            if (rank == nextRank)
            {
                outBlend = Tables.outBlendLength[phoneme];
                inBlend = Tables.outBlendLength[next];
            }
            else if (rank < nextRank)
            {
                outBlend = Tables.inBlendLength[next];
                inBlend = Tables.outBlendLength[next];
            }
            else
            {
                outBlend = Tables.outBlendLength[phoneme];
                inBlend = Tables.inBlendLength[phoneme];
            }
            boundary += phonemes[pos].length;
            int transEnd = boundary + inBlend;
            int transStart = boundary - outBlend;
            int transLength = outBlend + inBlend;
            if (((transLength - 2) & 128) == 0)
            {
                int curWidth = phonemes[pos].length >> 1;
                int nextWidth = phonemes[pos + 1].length >> 1;
                int change = pitches[(boundary + nextWidth) & 0xFF] - pitches[(boundary - curWidth) & 0xFF];
                if (curWidth + nextWidth > 0) Interpolate(curWidth + nextWidth, 0, transStart & 0xFF, change);
                for (int table = 1; table < 7; table++)
                    Interpolate(transLength, table, transStart & 0xFF, tables[table][transEnd & 0xFF] - tables[table][transStart & 0xFF]);
            }
        }
        return boundary + phonemes[phonemes.Count - 1].length;
    }
}
