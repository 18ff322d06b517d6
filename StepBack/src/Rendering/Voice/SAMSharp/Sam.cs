using System.Collections.Generic;
using System.Text;

namespace StepBack.Rendering.Voice.SAMSharp;

/// <summary>
/// The speech synthesizer: SetInput takes phonemes (as Reciter.TextToPhonemes writes them),
/// SAMMain parses them, sets their lengths and stresses and renders them in runs of at most 255
/// frames. The voice settings are static, so each render uses the last ones set.
/// </summary>
internal static class Sam
{
    public static byte speed = 72;
    public static byte pitch = 64;
    public static byte mouth = 128;
    public static byte throat = 128;
    public static int singmode = 0;

    const int FLAG_PUNCT = 0x0100, FLAG_VOWEL = 0x0080, FLAG_CONSONANT = 0x0040, FLAG_DIP_YX = 0x0020, FLAG_DIPHTHONG = 0x0010;
    const int FLAG_0008 = 0x0008, FLAG_VOICED = 0x0004, FLAG_STOPCONS = 0x0002, FLAG_UNVOICED_STOPCONS = 0x0001;
    const int FLAG_FRICATIVE = 0x2000, FLAG_LIQUIC = 0x1000, FLAG_NASAL = 0x0800, FLAG_ALVEOLAR = 0x0400;
    const int pR = 23, pD = 57, pT = 69;

    static string input = "";
    static readonly List<int> phonemeindex = new List<int>();
    static readonly List<int> phonemeLength = new List<int>();
    static readonly List<int> stress = new List<int>();

    /// <summary>
    /// Takes the phoneme text up to the first zero byte.
    /// </summary>
    public static void SetInput(byte[] _input)
    {
        var sb = new StringBuilder();
        foreach (var b in _input)
        {
            if (b == 0) break;
            sb.Append((char)b);
        }
        input = sb.ToString().ToUpperInvariant();
    }

    public static byte[] GetBuffer() => Renderer.buffer;

    /// <summary>
    /// Length of the output in fiftieths of a sample.
    /// </summary>
    public static int GetBufferLength() => Renderer.bufferpos;

    /// <summary>
    /// Renders the input; false when it holds something that is not a phoneme or stress mark.
    /// </summary>
    public static bool SAMMain()
    {
        phonemeindex.Clear();
        phonemeLength.Clear();
        stress.Clear();
        Renderer.Reset(0, speed);
        if (!Parser1()) return false;
        Parser2();
        CopyStress();
        SetPhonemeLength();
        AdjustLengths();
        ProlongPlosiveStopConsonants();

        var all = new List<(int, int, int)>();
        int total = 0;
        for (int i = 0; i < phonemeindex.Count; i++)
        {
            // Pauses take no frames of their own.
            if (phonemeindex[i] == 0) continue;
            all.Add((phonemeindex[i], phonemeLength[i], stress[i]));
            total += System.Math.Max(0, phonemeLength[i]);
        }
        Renderer.Reset(total, speed);

        // Runs of at most 255 frames, cut after the last pause or punctuation that fits (the
        // breath the speaker takes), or where the run is full when there is none.
        int start = 0;
        while (start < all.Count)
        {
            int frames = 0, end = start, lastPause = -1;
            while (end < all.Count && frames + System.Math.Max(0, all[end].Item2) <= 255)
            {
                frames += System.Math.Max(0, all[end].Item2);
                if (all[end].Item1 <= 4) lastPause = end;
                end++;
            }
            if (end < all.Count && lastPause > start) end = lastPause + 1;
            if (end == start) end = start + 1;
            Renderer.Render(all.GetRange(start, end - start), pitch, mouth, throat, singmode != 0);
            start = end;
        }
        return true;
    }

    static int Phoneme(int pos) => pos >= 0 && pos < phonemeindex.Count ? phonemeindex[pos] : -1;
    static int Stress(int pos) => pos >= 0 && pos < stress.Count ? stress[pos] : 0;
    static int Length(int pos) => pos >= 0 && pos < phonemeLength.Count ? phonemeLength[pos] : 0;
    static bool HasFlag(int phoneme, int flag) => phoneme >= 0 && phoneme < Tables.phonemeFlags.Length && (Tables.phonemeFlags[phoneme] & flag) != 0;

    static void Insert(int pos, int value, int stressValue, int length = 0)
    {
        phonemeindex.Insert(pos, value);
        phonemeLength.Insert(pos, length);
        stress.Insert(pos, stressValue);
    }

    /// <summary>
    /// Reads two-character phonemes first, then one-character ones, then stress digits, which
    /// set the stress of the phoneme before them.
    /// </summary>
    static bool Parser1()
    {
        var names = Tables.PhonemeNameTable;
        for (int pos = 0; pos < input.Length; pos++)
        {
            char sign1 = input[pos];
            char sign2 = pos + 1 < input.Length ? input[pos + 1] : '\0';
            int match = -1;
            for (int i = 0; i < names.Length; i++)
                if (names[i][0] == sign1 && names[i][1] == sign2 && names[i][1] != '*') { match = i; break; }
            if (match != -1)
            {
                pos++;
                Insert(phonemeindex.Count, match, 0);
                continue;
            }
            for (int i = 0; i < names.Length; i++)
                if (names[i][0] == sign1 && names[i][1] == '*') { match = i; break; }
            if (match != -1)
            {
                Insert(phonemeindex.Count, match, 0);
                continue;
            }
            int s = Tables.StressTable.IndexOf(sign1);
            if (s <= 0) return false;
            if (stress.Count > 0) stress[stress.Count - 1] = s;
        }
        return true;
    }

    /// <summary>
    /// Rewrites phonemes by their neighbours: diphthong endings, R and L after vowels, stops
    /// after S, soft T and D between vowels, and so on.
    /// </summary>
    static void Parser2()
    {
        void HandleUW_CH_J(int ph, int p)
        {
            switch (ph)
            {
                case 53:
                    if (HasFlag(Phoneme(p - 1), FLAG_ALVEOLAR)) phonemeindex[p] = 16; // UX
                    break;
                case 42:
                    Insert(p + 1, 43, Stress(p));
                    break;
                case 44:
                    Insert(p + 1, 45, Stress(p));
                    break;
            }
        }
        void ChangeAX(int p, int suffix)
        {
            phonemeindex[p] = 13; // AX
            Insert(p + 1, suffix, Stress(p));
        }

        int pos = -1;
        int phoneme;
        while ((phoneme = Phoneme(++pos)) != -1)
        {
            if (phoneme == 0) continue;
            if (HasFlag(phoneme, FLAG_DIPHTHONG))
            {
                Insert(pos + 1, HasFlag(phoneme, FLAG_DIP_YX) ? 21 : 20, Stress(pos));
                HandleUW_CH_J(phoneme, pos);
                continue;
            }
            if (phoneme == 78) { ChangeAX(pos, 24); continue; }
            if (phoneme == 79) { ChangeAX(pos, 27); continue; }
            if (phoneme == 80) { ChangeAX(pos, 28); continue; }
            if (HasFlag(phoneme, FLAG_VOWEL) && Stress(pos) != 0)
            {
                // A glottal stop goes between two stressed vowels with a pause between them.
                if (Phoneme(pos + 1) == 0)
                {
                    phoneme = Phoneme(pos + 2);
                    if (phoneme != -1 && HasFlag(phoneme, FLAG_VOWEL) && Stress(pos + 2) != 0)
                        Insert(pos + 2, 31, 0);
                }
                continue;
            }
            int prior = pos == 0 ? -1 : Phoneme(pos - 1);
            if (phoneme == pR)
            {
                if (prior == pT) phonemeindex[pos - 1] = 42; // CH
                else if (prior == pD) phonemeindex[pos - 1] = 44; // J
                else if (HasFlag(prior, FLAG_VOWEL)) phonemeindex[pos] = 18; // RX
                continue;
            }
            if (phoneme == 24 && HasFlag(prior, FLAG_VOWEL))
            {
                phonemeindex[pos] = 19; // LX
                continue;
            }
            if (prior == 60 && phoneme == 32)
            {
                phonemeindex[pos] = 38; // G S -> G Z
                continue;
            }
            if (phoneme == 60)
            {
                int next = Phoneme(pos + 1);
                if (!HasFlag(next, FLAG_DIP_YX) && next != -1) phonemeindex[pos] = 63; // GX
                continue;
            }
            if (phoneme == 72)
            {
                int next = Phoneme(pos + 1);
                if (!HasFlag(next, FLAG_DIP_YX) || next == -1)
                {
                    phonemeindex[pos] = 75; // KX
                    phoneme = 75;
                }
            }
            if (HasFlag(phoneme, FLAG_UNVOICED_STOPCONS) && prior == 32)
                phonemeindex[pos] = phoneme - 12;
            else if (!HasFlag(phoneme, FLAG_UNVOICED_STOPCONS))
                HandleUW_CH_J(phoneme, pos);

            if (phoneme == 69 || phoneme == 57)
            {
                if (pos > 0 && HasFlag(Phoneme(pos - 1), FLAG_VOWEL))
                {
                    phoneme = Phoneme(pos + 1);
                    if (phoneme == 0) phoneme = Phoneme(pos + 2);
                    if (HasFlag(phoneme, FLAG_VOWEL) && Stress(pos + 1) == 0)
                        phonemeindex[pos] = 30; // DX
                }
                continue;
            }
        }
    }

    /// <summary>
    /// A consonant before a stressed vowel takes the vowel's stress plus one.
    /// </summary>
    static void CopyStress()
    {
        for (int pos = 0; pos < phonemeindex.Count; pos++)
        {
            if (!HasFlag(phonemeindex[pos], FLAG_CONSONANT)) continue;
            int next = Phoneme(pos + 1);
            if (next != -1 && HasFlag(next, FLAG_VOWEL))
            {
                int s = Stress(pos + 1);
                if (s != 0 && s < 0x80) stress[pos] = s + 1;
            }
        }
    }

    static void SetPhonemeLength()
    {
        for (int pos = 0; pos < phonemeindex.Count; pos++)
        {
            int s = stress[pos];
            int l = Tables.combinedPhonemeLengthTable[phonemeindex[pos]];
            phonemeLength[pos] = s == 0 || s > 0x7F ? l & 0xFF : l >> 8;
        }
    }

    static void AdjustLengths()
    {
        // Lengthen the phonemes between the last vowel and a punctuation by half.
        for (int position = 0; Phoneme(position) != -1; position++)
        {
            if (!HasFlag(Phoneme(position), FLAG_PUNCT)) continue;
            int loopIndex = position;
            while (--position > 1 && !HasFlag(Phoneme(position), FLAG_VOWEL)) { }
            if (position == 0) break;
            for (; position < loopIndex; position++)
            {
                if (!HasFlag(Phoneme(position), FLAG_FRICATIVE) || HasFlag(Phoneme(position), FLAG_VOICED))
                {
                    int A = Length(position);
                    phonemeLength[position] = (A >> 1) + A + 1;
                }
            }
        }

        int idx = -1;
        int phoneme;
        while ((phoneme = Phoneme(++idx)) != -1)
        {
            int position = idx;
            if (HasFlag(phoneme, FLAG_VOWEL))
            {
                phoneme = Phoneme(++position);
                if (!HasFlag(phoneme, FLAG_CONSONANT))
                {
                    // A vowel before RX or LX and a consonant is shortened by one.
                    if ((phoneme == 18 || phoneme == 19) && HasFlag(Phoneme(++position), FLAG_CONSONANT))
                        phonemeLength[idx] = Length(idx) - 1;
                    continue;
                }
                int flags = phoneme == -1 ? FLAG_CONSONANT | FLAG_UNVOICED_STOPCONS : Tables.phonemeFlags[phoneme];
                if ((flags & FLAG_VOICED) == 0)
                {
                    // Before an unvoiced stop the vowel loses an eighth.
                    if ((flags & FLAG_UNVOICED_STOPCONS) != 0)
                    {
                        int A = Length(idx);
                        phonemeLength[idx] = A - (A >> 3);
                    }
                    continue;
                }
                int B = Length(idx);
                phonemeLength[idx] = (B >> 2) + B + 1;
                continue;
            }
            if (HasFlag(phoneme, FLAG_NASAL))
            {
                phoneme = Phoneme(++position);
                if (phoneme != -1 && HasFlag(phoneme, FLAG_STOPCONS))
                {
                    phonemeLength[position] = 6;
                    phonemeLength[position - 1] = 5;
                }
                continue;
            }
            if (HasFlag(phoneme, FLAG_STOPCONS))
            {
                while ((phoneme = Phoneme(++position)) == 0) { }
                if (phoneme != -1 && HasFlag(phoneme, FLAG_STOPCONS))
                {
                    phonemeLength[position] = (Length(position) >> 1) + 1;
                    phonemeLength[idx] = (Length(idx) >> 1) + 1;
                }
                continue;
            }
            if (position > 0 && HasFlag(phoneme, FLAG_LIQUIC) && HasFlag(Phoneme(position - 1), FLAG_STOPCONS))
                phonemeLength[position] = Length(position) - 2;
        }
    }

    /// <summary>
    /// Stop consonants get their two following release phonemes, except unvoiced ones before a
    /// phoneme that carries no release.
    /// </summary>
    static void ProlongPlosiveStopConsonants()
    {
        int pos = -1;
        int index;
        while ((index = Phoneme(++pos)) != -1)
        {
            if (!HasFlag(index, FLAG_STOPCONS)) continue;
            if (HasFlag(index, FLAG_UNVOICED_STOPCONS))
            {
                int next;
                int X = pos;
                do { next = Phoneme(++X); } while (next == 0);
                if (next != -1 && (HasFlag(next, FLAG_0008) || next == 36 || next == 37)) continue;
            }
            Insert(pos + 1, index + 1, Stress(pos), Tables.combinedPhonemeLengthTable[index + 1] & 0xFF);
            Insert(pos + 2, index + 2, Stress(pos), Tables.combinedPhonemeLengthTable[index + 2] & 0xFF);
            pos += 2;
        }
    }
}
