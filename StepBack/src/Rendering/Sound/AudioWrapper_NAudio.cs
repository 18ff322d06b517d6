using NAudio.Wave;
using NLayer;
using System;
using System.Collections.Generic;
using System.IO;

namespace StepBack.Rendering.Sound
{
    /// <summary>
    /// One audio channel over NAudio: an effect, the voice stream or the music. Each play replaces
    /// what the channel was playing. A missing file plays a blank placeholder of silence instead.
    /// </summary>
    public class AudioWrapper_NAudio
    {
        public string Name;
        public string Path;
        public bool Loop;
        /// <summary>
        /// The track the channel plays when it is used for music; null otherwise.
        /// </summary>
        public MusicEntity CurrentMusic = null;

        IWavePlayer output = null;
        WaveStream reader = null;
        byte[] preloaded = null;
        float volume = 1f;

        /// <summary>
        /// Every channel made by this process, so the process volume reaches all of them.
        /// </summary>
        static readonly List<AudioWrapper_NAudio> channels = new List<AudioWrapper_NAudio>();
        static float processVolume = 1f;

        /// <summary>
        /// Blank placeholders: 100 ms of silence for an effect, 10 s for a track.
        /// </summary>
        const int PlaceholderEffectMs = 100;
        const int PlaceholderMusicMs = 10000;

        public AudioWrapper_NAudio(string name, bool loop, string path, bool preload)
        {
            Name = name;
            Loop = loop;
            Path = path;
            if (preload && path != null && File.Exists(path))
                preloaded = File.ReadAllBytes(path);
            lock (channels) channels.Add(this);
        }

        public bool IsPlaying => output != null && output.PlaybackState == PlaybackState.Playing;

        /// <summary>
        /// Byte position in the decoded stream; 0 when nothing plays.
        /// </summary>
        public long Position => reader?.Position ?? 0;

        /// <summary>
        /// Plays the file at path, or the given stream when there is one. Volume is a percentage;
        /// null keeps the channel's volume.
        /// </summary>
        public void PlayFile(string path, bool loop, int? volume, MemoryStream stream = null)
        {
            if (volume != null) this.volume = volume.Value / 100f;
            WaveStream source;
            if (stream != null)
            {
                stream.Position = 0;
                source = new WaveFileReader(stream);
            }
            else if (preloaded != null && path == Path)
                source = OpenStream(new MemoryStream(preloaded), path);
            else if (path != null && File.Exists(path))
                source = OpenStream(File.OpenRead(path), path);
            else
                source = Silence(PlaceholderEffectMs);
            Start(source, loop ? 0 : -1, 0);
        }

        /// <summary>
        /// Plays a track from the music folder. A looping track goes back to its LoopPoint (ms) at
        /// the end; a track that remembers its seek starts from LastSeek.
        /// </summary>
        public void PlayMusic(MusicEntity music)
        {
            CurrentMusic = music;
            string file = FindMusicFile(music.Name);
            WaveStream source = file != null ? OpenStream(File.OpenRead(file), file) : Silence(PlaceholderMusicMs);
            Start(source, music.Loop ? music.LoopPoint : -1, music.RememberSeek ? music.LastSeek : 0);
        }

        /// <summary>
        /// Plays an already decoded stream, such as a rendered midi, on this channel.
        /// </summary>
        public void PlayStream(WaveStream source, bool loop)
        {
            CurrentMusic = null;
            Start(source, loop ? 0 : -1, 0);
        }

        static string FindMusicFile(string name)
        {
            foreach (var ext in new[] { ".mp3", ".wav" })
            {
                string p = System.IO.Path.Combine(Globals.musicDir, name + ext);
                if (File.Exists(p)) return p;
            }
            return null;
        }

        static WaveStream OpenStream(Stream s, string path)
        {
            if (path.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
                return new WaveFileReader(s);
            return new Mp3Stream(s);
        }

        static WaveStream Silence(int ms)
        {
            var format = new WaveFormat(44100, 16, 2);
            return new RawSourceWaveStream(new MemoryStream(new byte[format.ConvertLatencyToByteSize(ms)]), format);
        }

        void Start(WaveStream source, long loopPointMs, long seek)
        {
            AudioLogic.ThreadSafeExecute(() =>
            {
                StopOutput();
                if (seek > 0 && seek < source.Length)
                    source.Position = seek - seek % source.WaveFormat.BlockAlign;
                reader = source;
                output = new WaveOutEvent();
                output.Init(loopPointMs >= 0 ? new LoopStream(source, loopPointMs) : source);
                output.Volume = volume * processVolume;
                output.Play();
            });
        }

        void StopOutput()
        {
            if (output != null)
            {
                output.Stop();
                output.Dispose();
                output = null;
            }
            reader?.Dispose();
            reader = null;
        }

        public void StopFile()
        {
            AudioLogic.ThreadSafeExecute(() =>
            {
                if (CurrentMusic != null && CurrentMusic.RememberSeek && reader != null)
                    CurrentMusic.LastSeek = reader.Position;
                StopOutput();
            });
        }

        /// <summary>
        /// Volume of this channel in percent.
        /// </summary>
        public void SetVolume(int percent)
        {
            volume = percent / 100f;
            if (output != null) output.Volume = volume * processVolume;
        }

        /// <summary>
        /// Moves the playing track to the given time in milliseconds.
        /// </summary>
        public void SkipMusicTo(long ms)
        {
            var r = reader;
            if (r == null) return;
            long pos = ms * r.WaveFormat.AverageBytesPerSecond / 1000;
            pos -= pos % r.WaveFormat.BlockAlign;
            if (pos < r.Length) r.Position = pos;
        }

        /// <summary>
        /// Volume of the whole process in percent: every channel follows it.
        /// </summary>
        public static void ChangeProcessVolume(int percent)
        {
            processVolume = percent / 100f;
            lock (channels)
                foreach (var c in channels)
                    if (c.output != null) c.output.Volume = c.volume * processVolume;
        }

        /// <summary>
        /// Plays the source to its end, then goes back to the loop point and on again.
        /// </summary>
        class LoopStream : IWaveProvider
        {
            readonly WaveStream source;
            readonly long loopPosition;
            public LoopStream(WaveStream s, long loopPointMs)
            {
                source = s;
                long pos = loopPointMs * s.WaveFormat.AverageBytesPerSecond / 1000;
                pos -= pos % s.WaveFormat.BlockAlign;
                loopPosition = pos < s.Length ? pos : 0;
            }
            public WaveFormat WaveFormat => source.WaveFormat;
            public int Read(byte[] buffer, int offset, int count)
            {
                int total = 0;
                while (total < count)
                {
                    int read = source.Read(buffer, offset + total, count - total);
                    if (read == 0)
                    {
                        if (source.Length == 0) break;
                        source.Position = loopPosition;
                    }
                    total += read;
                }
                return total;
            }
        }

        /// <summary>
        /// An mp3 decoded by NLayer, as a seekable stream of float samples.
        /// </summary>
        class Mp3Stream : WaveStream
        {
            readonly MpegFile file;
            readonly WaveFormat format;
            public Mp3Stream(Stream s)
            {
                file = new MpegFile(s);
                format = WaveFormat.CreateIeeeFloatWaveFormat(file.SampleRate, file.Channels);
            }
            public override WaveFormat WaveFormat => format;
            public override long Length => file.Length;
            public override long Position { get => file.Position; set => file.Position = value; }
            public override int Read(byte[] buffer, int offset, int count) => file.ReadSamples(buffer, offset, count);
            protected override void Dispose(bool disposing)
            {
                if (disposing) file.Dispose();
                base.Dispose(disposing);
            }
        }
    }
}
