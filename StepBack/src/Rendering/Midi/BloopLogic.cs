using NAudio.Wave;
using StepBack.Rendering.Sound;
using System;
using System.Collections.Generic;
using System.IO;

namespace StepBack.Rendering.Midi
{
    /// <summary>
    /// Bloops: short synthesized effects described by a code of eleven colon-separated integers,
    /// "base:jump:jumpCoeff:fragment:durationCoeff:tier:tierCoeff:loops:fragments:attenuation:attenuationDelay".
    /// A dialogue can set a named bloop that then plays for each typed step of text in place of the
    /// Text effect.
    /// </summary>
    public static class BloopLogic
    {
        /// <summary>
        /// Code of the bloop that voices the text being typed; null plays the Text effect instead.
        /// </summary>
        public static string TextBloop = null;

        /// <summary>
        /// The typing voice of each dialogue speaker (the BLOOP lines of the dialogues).
        /// </summary>
        static readonly Dictionary<string, string> speakers = new Dictionary<string, string>
        {
            { "Simon", "330:40:1:30:0:0:0:1:2:0:0" },
            { "Stan", "220:-30:1:35:0:0:0:1:2:0:0" },
            { "Glenn", "410:60:1:25:0:0:0:1:2:0:0" },
            { "Forgemaster", "140:-20:1:45:0:0:0:1:2:0:0" },
            { "FriendTree", "520:120:1:30:1:0:0:1:3:1:1" },
            { "Bip", "880:220:1:18:0:0:0:1:2:0:0" },
        };

        const int SampleRate = 22050;
        /// <summary>
        /// The longest bloop, in samples: five seconds.
        /// </summary>
        const int BufferSize = SampleRate * 5;

        static AudioWrapper_NAudio wrapper = null;

        public static void Init()
        {
            if (wrapper == null) wrapper = new AudioWrapper_NAudio("Bloop", false, null, false);
        }

        /// <summary>
        /// Sets the typing voice by speaker name, or by code; null or an unknown name clears it.
        /// </summary>
        public static void SetCurrentBloop(string name)
        {
            if (name != null && speakers.TryGetValue(name, out var code)) TextBloop = code;
            else TextBloop = name != null && name.Contains(":") ? name : null;
        }

        public static void FireText()
        {
            var code = TextBloop;
            if (code != null) FireBloop(code);
        }

        /// <summary>
        /// Renders the code and plays it, cutting off the previous bloop. A code that is not eleven
        /// integers throws FormatException; one longer than the buffer throws
        /// InvalidOperationException.
        /// </summary>
        public static void FireBloop(string code)
        {
            Init();
            var samples = Render(code);
            wrapper.PlayStream(new RawSourceWaveStream(new MemoryStream(samples), new WaveFormat(SampleRate, 8, 1)), false);
        }

        /// <summary>
        /// Each loop plays the fragments in turn as square waves, in 8-bit samples. Fragment f
        /// sounds at base + jump * jumpCoeff on odd fragments + tier * (f / tierCoeff) Hz (a
        /// negative frequency sounds as its positive), lasts fragment * (1 + durationCoeff * f /
        /// fragments) ms, and from fragment attenuationDelay on its level is divided by
        /// 1 + attenuation * (f - attenuationDelay).
        /// </summary>
        static byte[] Render(string code)
        {
            var p = Array.ConvertAll(code.Split(':'), int.Parse);
            if (p.Length != 11) throw new FormatException("A bloop code has 11 fields: " + code);
            int baseFreq = p[0], jump = p[1], jumpCoeff = p[2], fragDur = p[3], durCoeff = p[4], tier = p[5], tierCoeff = p[6];
            int loops = p[7], fragments = p[8], atn = p[9], atnDelay = p[10];

            var output = new List<byte>();
            for (int l = 0; l < loops; l++)
            {
                for (int f = 0; f < fragments; f++)
                {
                    double freq = Math.Abs(baseFreq + (f % 2 == 1 ? jump * jumpCoeff : 0) + (tierCoeff > 0 ? tier * (f / tierCoeff) : 0));
                    int length = (int)((long)fragDur * (fragments + durCoeff * f) / fragments * SampleRate / 1000);
                    double level = f < atnDelay ? 1 : 1.0 / (1 + atn * (f - atnDelay));
                    if (output.Count + length > BufferSize)
                        throw new InvalidOperationException("The bloop is longer than its buffer: " + code);
                    for (int i = 0; i < length; i++)
                    {
                        bool high = freq >= 1 && (int)(2.0 * i * freq / SampleRate) % 2 == 0;
                        output.Add((byte)(128 + (high ? 1 : -1) * 60 * level));
                    }
                }
            }
            return output.ToArray();
        }
    }
}
