// A stand-in for NAudio.WinMM's WaveOutEvent: the Windows audio output (winmm.dll) that these
// machines lack. It has only the members the engine calls. It plays to nowhere: a worker pulls
// samples from the provider at the real pace of its wave format, so playback positions and loop
// points move as they would on a sound card, and PlaybackStopped fires when the provider runs dry.
using System;
using System.Diagnostics;
using System.Threading;

namespace NAudio.Wave
{
    public class WaveOutEvent : IWavePlayer
    {
        IWaveProvider provider;
        Thread worker;
        volatile PlaybackState state = PlaybackState.Stopped;
        readonly object gate = new object();

        /// <summary>Milliseconds of audio pulled ahead of real time, as a device buffer would.</summary>
        public int DesiredLatency { get; set; } = 300;
        public float Volume { get; set; } = 1f;
        public PlaybackState PlaybackState => state;
        public WaveFormat OutputWaveFormat => provider?.WaveFormat;
        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        public void Init(IWaveProvider waveProvider)
        {
            provider = waveProvider;
        }

        public void Play()
        {
            if (provider == null) throw new InvalidOperationException("Must call Init first");
            lock (gate)
            {
                if (state == PlaybackState.Playing) return;
                state = PlaybackState.Playing;
                if (worker == null)
                {
                    worker = new Thread(PlaybackThread) { IsBackground = true, Name = "WaveOutEvent" };
                    worker.Start();
                }
            }
        }

        public void Pause()
        {
            if (state == PlaybackState.Playing) state = PlaybackState.Paused;
        }

        public void Stop()
        {
            state = PlaybackState.Stopped;
            Thread w = worker;
            if (w != null && w != Thread.CurrentThread) w.Join();
        }

        void PlaybackThread()
        {
            Exception error = null;
            try
            {
                var format = provider.WaveFormat;
                int block = Math.Max(1, format.BlockAlign);
                var buffer = new byte[Math.Max(block, format.AverageBytesPerSecond / 10 / block * block)];
                var clock = Stopwatch.StartNew();
                long sent = 0;
                while (state != PlaybackState.Stopped)
                {
                    if (state == PlaybackState.Paused)
                    {
                        // The clock does not run while paused.
                        clock.Stop();
                        Thread.Sleep(10);
                        continue;
                    }
                    clock.Start();
                    long due = (long)((clock.Elapsed.TotalMilliseconds + DesiredLatency) * format.AverageBytesPerSecond / 1000);
                    if (sent >= due)
                    {
                        Thread.Sleep(10);
                        continue;
                    }
                    int want = (int)Math.Min(buffer.Length, due - sent) / block * block;
                    if (want == 0) want = block;
                    int read = provider.Read(buffer, 0, want);
                    if (read <= 0)
                    {
                        // Let the device "play out" what it already holds before reporting the end.
                        while (state == PlaybackState.Playing && clock.Elapsed.TotalMilliseconds * format.AverageBytesPerSecond / 1000 < sent)
                            Thread.Sleep(5);
                        break;
                    }
                    sent += read;
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            lock (gate)
            {
                state = PlaybackState.Stopped;
                worker = null;
            }
            PlaybackStopped?.Invoke(this, new StoppedEventArgs(error));
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
