/*
 * Turns text into playable speech audio and routes it through the sound system under the key
 * "Voice". Text is normalized, converted to bytes, passed through Reciter and Sam, and wrapped in
 * an 8-bit mono 22050 Hz WAV stream. An enabled flag is read once from the VOICEOFF parameter and
 * kept in sync with it by EnableVoice and DisableVoice. Sam's settings are static, so every render
 * overwrites the previous voice's settings.
 */
using System.IO;
using StepBack.Helpers;
using StepBack.Rendering.Sound;
using StepBack.Rendering.Voice.SAMSharp;
using System.Text;
using StepBack.Rendering.Voice;
using System.Reflection;
using System;
using System.Linq;

namespace StepBack.Rendering.Voice;
public class VoiceLogic
{
    public static bool VoiceEnabled = true;
    private static Boolean init = false;

    private static MemoryStream GetSpeechStream(byte[] buffer, int bufferlength)
    {
        MemoryStream target = new MemoryStream();
        BinaryWriter outfile = new BinaryWriter(target);
        // This writes a standard 44-byte RIFF header. The 36 in the RIFF size covers the header
        // bytes after that field, up to the data.
        outfile.Write("RIFF".ToCharArray());
        outfile.Write(36 + bufferlength);
        outfile.Write("WAVEfmt ".ToCharArray());
        outfile.Write(16);
        outfile.Write((short)1);
        outfile.Write((short)1);
        // The sample rate and byte rate are equal because each sample is one mono 8-bit byte, and
        // block align is 1.
        outfile.Write(22050);
        outfile.Write(22050);
        outfile.Write((short)1);
        outfile.Write((short)8);
        outfile.Write("data".ToCharArray());
        outfile.Write(bufferlength);
        outfile.Write(buffer, 0, bufferlength);
        // The stream is returned positioned at its end, just after the written data.
        return target;
    }
    /// <summary>
    /// Samples are scaled around the 128 midpoint. A value scaled outside 0 to 255 makes
    /// Convert.ToByte throw OverflowException. Results are rounded up.
    /// </summary>
    public static byte[] ChangeVolume8BitPCM(byte[] input, double multiplier)
    {
        byte[] result = new byte[input.Length];
        for (int i = 0; i < input.Length; i++)
        {
            byte source = input[i];
            // Example: 200 at multiplier 0.5 gives (72 × 0.5) + 128 = 164.
            double val = Convert.ToDouble(source) - 128;
            double fin = val * multiplier + 128;
            result[i] = Convert.ToByte(Math.Ceiling(fin));
        }
        return result;
    }
    public static MemoryStream TextToStream(String txt, SpeechVoice voice = null)
    {
        if (voice == null)
            voice = new SpeechVoice();
        Sam.mouth = voice.Mouth;
        Sam.throat = voice.Throat;
        Sam.speed = voice.Speed;
        Sam.pitch = voice.Pitch;
        Sam.singmode = voice.Singmode;

        byte[] input = Encoding.ASCII.GetBytes(txt);
        // Text longer than 256 bytes is cut off, and shorter text is padded with zero bytes.
        Array.Resize(ref input, 256);
        Reciter.TextToPhonemes(input);
        Sam.SetInput(input);
        Sam.SAMMain();
        // The length passed on is Sam's reported buffer length divided by 50. This value also
        // becomes the WAV data size.
        MemoryStream stream = GetSpeechStream(Sam.GetBuffer(), Sam.GetBufferLength() / 50);
        return stream;
    }

    private static MemoryStream RenderText(String txt, SpeechVoice voice = null)
    {
        // Each collapse runs twice, so a run of four dots becomes one and a run of six becomes
        // two. Line breaks become spaces before the double spaces are merged.
        txt = txt.Trim().ToLower().Replace("..", ".").Replace("..", ".").Replace("\r", " ").Replace("\n", " ").Replace("  ", " ").Replace("  ", " ");
        MemoryStream stream = TextToStream(txt, voice);
        byte[] bytes = stream.ToArray();
        // The bytes are copied into a new stream, which starts at position 0, unlike the stream
        // from TextToStream.
        var o = new MemoryStream(bytes);

        return o;
    }
    public static void Init()
    {
        // After the first call, the VOICEOFF parameter is no longer consulted. Later changes must
        // go through EnableVoice or DisableVoice.
        if (init) return;
        VoiceEnabled = !Params.IsParamSet("VOICEOFF");
        init = true;
    }
    public static void EnableVoice()
    {
        VoiceEnabled = true;
        Params.RemoveParam("VOICEOFF");
    }
    public static void DisableVoice()
    {
        VoiceEnabled = false;
        Params.SetParam("VOICEOFF");
    }
    public static void FireVoice(String text, String voiceName)
    {
        var t = new VoiceTemplates();
        // The lookup matches VoiceTemplates property names exactly, including Custom. The instance
        // passed to GetValue is not needed by these static getters.
        var all = typeof(VoiceTemplates).GetProperties();
        var vA = all.FirstOrDefault(it => it.Name == voiceName);
        var val = vA?.GetValue(t);

        SpeechVoice voice = val as SpeechVoice;
        if (voice == null)
            voice = VoiceTemplates.Overhear;

        FireVoice(text, voice);
    }
    public static void FireVoice(String text, SpeechVoice voice = null)
    {
        Init();
        if (!VoiceEnabled) return;
        // Any voice still playing is stopped first, so a new line replaces it rather than
        // overlapping.
        SfxLogic.StopSfx("Voice");
        var stream = RenderText(text, voice);
        SfxLogic.FireSfx("Voice", stream);
    }
    internal static void StopVoice()
    {
        Init();
        if (!VoiceEnabled) return;
        SfxLogic.StopSfx("Voice");
    }
}
