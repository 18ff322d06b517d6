using NAudio.Midi;
using NAudio.Wave;
using StepBack.Rendering.Sound;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace StepBack.Rendering.Midi
{
    /// <summary>
    /// Plays the midi files of the midi folder on the music channel, so starting a track stops the
    /// midi and the other way round. NAudio.Midi reads the file and a small synthesizer here renders
    /// it (square voices, noise for the drum channel); a missing file plays a blank placeholder.
    /// </summary>
    public static class MidiLogic
    {
        /// <summary>
        /// File name of the midi set to play; null when none.
        /// </summary>
        public static string CurrentMidi = null;

        const int SampleRate = 22050;
        static readonly Dictionary<string, byte[]> rendered = new Dictionary<string, byte[]>();

        public static void Init()
        {
            // Makes sure the midi folder is there, so the cache can be filled and listed.
            _ = Globals.midiDir;
        }

        /// <summary>
        /// File names (with extension) of the midis in the midi folder.
        /// </summary>
        public static List<string> GetExistingMidis()
        {
            return Directory.GetFiles(Globals.midiDir, "*.mid").Select(Path.GetFileName).ToList();
        }

        /// <summary>
        /// Plays the midi file, looping, in place of the music.
        /// </summary>
        public static void PlayMidi(string fileName)
        {
            MusicLogic.StopMusic();
            CurrentMidi = fileName;
            if (!MusicLogic.MusicEnabled) return;
            byte[] pcm;
            lock (rendered)
            {
                if (!rendered.TryGetValue(fileName, out pcm))
                {
                    string path = Path.Combine(Globals.midiDir, fileName);
                    pcm = File.Exists(path) ? Render(new MidiFile(path, false)) : new byte[SampleRate * 2];
                    rendered[fileName] = pcm;
                }
            }
            MusicLogic.mainWrapper.PlayStream(new RawSourceWaveStream(new MemoryStream(pcm), new WaveFormat(SampleRate, 16, 1)), true);
        }

        public static void StopMidi()
        {
            if (CurrentMidi == null) return;
            CurrentMidi = null;
            if (MusicLogic.CurrentMusic == null) MusicLogic.mainWrapper.StopFile();
        }

        /// <summary>
        /// Renders the whole file to 16-bit mono samples, following its tempo changes.
        /// </summary>
        static byte[] Render(MidiFile midi)
        {
            int ppq = midi.DeltaTicksPerQuarterNote;
            var all = midi.Events.SelectMany(t => t).ToList();
            var tempos = all.OfType<TempoEvent>().OrderBy(t => t.AbsoluteTime).ToList();

            // Seconds from the start for a tick, walking the tempo changes before it.
            double Seconds(long tick)
            {
                double sec = 0, usPerQuarter = 500000;
                long last = 0;
                foreach (var t in tempos)
                {
                    if (t.AbsoluteTime >= tick) break;
                    sec += (t.AbsoluteTime - last) * usPerQuarter / 1e6 / ppq;
                    last = t.AbsoluteTime;
                    usPerQuarter = t.MicrosecondsPerQuarterNote;
                }
                return sec + (tick - last) * usPerQuarter / 1e6 / ppq;
            }

            var notes = all.OfType<NoteOnEvent>().Where(n => n.Velocity > 0 && n.OffEvent != null).ToList();
            double end = notes.Count == 0 ? 1 : notes.Max(n => Seconds(n.OffEvent.AbsoluteTime)) + 0.5;
            var mix = new float[(int)(end * SampleRate)];
            var noise = new Random(0);
            foreach (var n in notes)
            {
                int start = (int)(Seconds(n.AbsoluteTime) * SampleRate);
                int stop = Math.Min(mix.Length, (int)(Seconds(n.OffEvent.AbsoluteTime) * SampleRate) + SampleRate / 50);
                float amp = n.Velocity / 127f * 0.15f;
                double freq = 440 * Math.Pow(2, (n.NoteNumber - 69) / 12.0);
                bool drum = n.Channel == 10;
                for (int i = start; i < stop; i++)
                {
                    double t = (double)(i - start) / SampleRate;
                    // A short attack and an exponential decay; drums decay fast.
                    double env = Math.Min(1, t * 200) * Math.Exp(-t * (drum ? 20 : 2));
                    double v = drum ? noise.NextDouble() * 2 - 1 : ((int)(t * freq * 2) % 2 == 0 ? 1 : -1);
                    mix[i] += (float)(v * env * amp);
                }
            }
            var pcm = new byte[mix.Length * 2];
            for (int i = 0; i < mix.Length; i++)
            {
                short s = (short)(Math.Max(-1f, Math.Min(1f, mix[i])) * short.MaxValue);
                pcm[i * 2] = (byte)s;
                pcm[i * 2 + 1] = (byte)(s >> 8);
            }
            return pcm;
        }
    }
}
