/*
 * Holds one voice's speed, pitch, mouth, throat and sing-mode settings, which TextToStream copies
 * into Sam.
 */
namespace StepBack.Rendering.Voice;

public class SpeechVoice
{
    public string Name { get; set; } = nameof(SpeechVoice);
    public byte Speed = 72;
    public byte Pitch = 64;
    public byte Mouth = 128;
    public byte Throat = 128;
    public int Singmode = 0;
}
