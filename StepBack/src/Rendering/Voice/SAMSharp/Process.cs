/*
 * Turns prepared per-frame tables into output samples by running a phase-driven synthesis loop
 * over mem48 frames. All its state comes from static tables on Renderer and Sam, which must
 * already be filled for every frame index used. Each iteration either hands a sampled consonant to
 * Renderer.RenderSample and skips two frames, or emits one voiced sample built from three phase
 * accumulators. A countdown reloaded from Sam.speed decides when to advance to the next frame. A
 * pitch countdown decides when to reset the phases and start a new glottal period.
 */
using StepBack.Rendering.Voice;

namespace StepBack.Rendering.Voice.SAMSharp;

internal class Process
{
    /// <summary> 
    /// combines glottal and formants 
    /// </summary>
    private static void CombineGlottalAndFormants(byte phase1, byte phase2, byte phase3, byte Y)
    {
        byte tmp;

        // Each table lookup is indexed by OR-ing a waveform value with that frame's amplitude.
        tmp = Renderer.multtable[Renderer.sinus[phase1] | Renderer.amplitude1[Y]];
        tmp += Renderer.multtable[Renderer.sinus[phase2] | Renderer.amplitude2[Y]];
        tmp += (byte)(tmp > 255 ? 1 : 0);
        tmp += Renderer.multtable[Renderer.rectangle[phase3] | Renderer.amplitude3[Y]];
        // The sum is offset and shifted so that only its upper bits become the 4-bit value passed
        // to Output.
        tmp += 136;
        tmp >>= 4;

        Renderer.Output(0, (byte)(tmp & 15));
    }

    public static void ProcessFrames(byte mem48)
    {
        // Counts voiced samples left in the current frame. Only the first frame uses this 72;
        // later frames reload it from Sam.speed.
        byte speed = 72;
        byte phase1 = 0;
        byte phase2 = 0;
        byte phase3 = 0;
        byte Y = 0;
        byte consonantFlag = 0;
        byte index;
        byte pitch;
        byte pitchCounter;

        index = 0;

        pitch = Renderer.pitches[0];
        // The counter starts at three quarters of the pitch period, so pitch 64 gives 64 - 16 =
        // 48.
        pitchCounter = (byte)(pitch - (pitch >> 2));
        while (mem48 != 0)
        {
            /*
                Examine each frame. 
            */

            /*    unvoiced sampled phoneme?      */
            consonantFlag = Renderer.sampledConsonantFlag[index];
            // A sampled consonant is detected when any of the flag's upper five bits is set.
            if ((consonantFlag & 248) != 0)
            {
                Renderer.RenderSample(Y, consonantFlag, index);
                index += 2;
                mem48 -= 2;
                speed = Sam.speed;
            }
            else
            {
                /* render a voiced phoneme */
                CombineGlottalAndFormants(phase1, phase2, phase3, index);

                speed--;
                if (speed == 0)
                {
                    index++;
                    mem48--;
                    // Returning here prevents reading past the last frame once the countdown has
                    // consumed it.
                    if (mem48 == 0)
                        return;
                    speed = Sam.speed;
                }

                pitch--;

                if (pitch != 0)
                {
                    pitchCounter--;

                    // Phases keep advancing until the three-quarter counter hits zero on a frame
                    // with a nonzero flag. In that case a sample is mixed into the period.
                    if (pitchCounter != 0 || consonantFlag == 0)
                    {
                        phase1 += Renderer.frequency1[index];
                        phase2 += Renderer.frequency2[index];
                        phase3 += Renderer.frequency3[index];
                        continue;
                    }

                    Renderer.RenderSample(Y, consonantFlag, index);
                }
            }
            // Reached when a consonant was rendered or the pitch period ran out. It reloads the
            // period from the current frame and restarts all three phases at zero.
            pitch = Renderer.pitches[index];
            pitchCounter = (byte)(pitch - (pitch >> 2));
            phase1 = 0;
            phase2 = 0;
            phase3 = 0;
        }
    }
}
