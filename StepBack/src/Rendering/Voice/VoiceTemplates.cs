/*
 * Supplies named voice presets that FireVoice can select by property name. Each fixed preset
 * getter builds a new SpeechVoice on every call. Callers can therefore change the result without
 * affecting later lookups. Custom is the exception: one shared instance is created on first read
 * and can be replaced through its setter.
 */
namespace StepBack.Rendering.Voice;

public class VoiceTemplates
{
    public static SpeechVoice Narrator
    {
        get
        {
            // Speed feeds Sam.speed, which ProcessFrames reloads as each frame's sample countdown.
            // A larger value therefore means more samples per frame.
            return new SpeechVoice()
            {
                Speed = 50,
                Pitch = 69,
                Mouth = 128,
                Throat = 128,
                Singmode = 1,
                Name = nameof(Narrator)
            };
        }
    }

    public static SpeechVoice Other
    {
        get
        {
            return new SpeechVoice()
            {
                Speed = 82,
                Pitch = 104,
                Mouth = 128,
                Throat = 128,
                Singmode = 1,
                Name = nameof(Other)
            };
        }
    }

    public static SpeechVoice Control
    {
        get
        {
            return new SpeechVoice()
            {
                Speed = 82,
                Pitch = 34,
                Mouth = 128,
                Throat = 128,
                Singmode = 1,
                Name = nameof(Control)
            };
        }
    }

    public static SpeechVoice Party
    {
        get
        {
            return new SpeechVoice()
            {
                Speed = 82,
                Pitch = 64,
                Mouth = 128,
                Throat = 128,
                Singmode = 1,
                Name = nameof(Party)
            };
        }
    }

    public static SpeechVoice Overhear
    {
        get
        {
            return new SpeechVoice()
            {
                Speed = 92,
                Pitch = 32,
                Mouth = 138,
                Throat = 108,
                Singmode = 0,
                Name = nameof(Overhear)
            };
        }
    }

    public static SpeechVoice Guardrails
    {
        get
        {
            return new SpeechVoice()
            {
                Speed = 69,
                Pitch = 135,
                Mouth = 114,
                Throat = 133,
                Singmode = 1,
                Name = nameof(Guardrails)
            };
        }
    }
    
    public static SpeechVoice GuardrailsDeep
    {
        get
        {
            return new SpeechVoice()
            {
                Speed = 114,
                Pitch = 191,
                Mouth = 114,
                Throat = 133,
                Singmode = 1,
                Name = nameof(GuardrailsDeep)
            };
        }
    }

    public static SpeechVoice Scream
    {
        get
        {
            // Speed 169 is the largest frame countdown of any preset here.
            return new SpeechVoice()
            {
                Speed = 169,
                Pitch = 100,
                Mouth = 42,
                Throat = 0,
                Singmode = 0,
                Name = nameof(Scream)
            };
        }
    }
    
    /// <summary>
    /// This stays null until Custom is first read or assigned.
    /// </summary>
    private static SpeechVoice _custom;
    public static SpeechVoice Custom { 
        get
        {
            // Assigning null to Custom makes the next read rebuild the defaults. These defaults
            // copy Overhear's settings under a different name.
            if(_custom == null)
            {
                _custom = new SpeechVoice()
                {
                    Speed = 92,
                    Pitch = 32,
                    Mouth = 138,
                    Throat = 108,
                    Singmode = 0,
                    Name = nameof(Custom)
                };
            }
            // Every reader gets this same instance, so changing its fields affects all later uses
            // of Custom.
            return _custom;
        } 
        set {
            _custom = value;
        }
    }
}
