using System;
using System.IO;
using System.Threading;
using NAudio.Wave;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using StepBack.Rendering.Voice;
using Xunit;

namespace StepBack.Tests
{
    [Collection("Engine")]
    public class SoundTests
    {
        [Fact]
        public void MusicPlaysAtThePaceOfTheOutputAndLoopsToItsLoopPoint()
        {
            // One second of a 44.1 kHz 16-bit stereo tone as the TEST track, looping at 500 ms.
            var format = new WaveFormat(44100, 16, 2);
            using (var w = new WaveFileWriter(Path.Combine(Globals.musicDir, "TEST.wav"), format))
            {
                var second = new byte[format.AverageBytesPerSecond];
                for (int i = 0; i < second.Length; i++) second[i] = (byte)(i % 64);
                w.Write(second, 0, second.Length);
            }
            MusicLogic.Init();
            MusicLogic.EnableMusic();
            MusicLogic.GetMusic("TEST").LoopPoint = 500;

            MusicLogic.PlayMusic("TEST");
            Assert.Equal("TEST", MusicLogic.CurrentMusic);
            Thread.Sleep(150);
            long first = MusicLogic.mainWrapper.Position;
            Thread.Sleep(300);
            long later = MusicLogic.mainWrapper.Position;
            Assert.True(later > first, $"position did not move: {first} -> {later}");

            // Past the end of the file the track goes on from its loop point.
            Thread.Sleep(1200);
            Assert.True(MusicLogic.IsPlaying);
            Assert.True(MusicLogic.mainWrapper.Position >= format.AverageBytesPerSecond / 2);

            MusicLogic.StopMusic();
            Assert.False(MusicLogic.IsPlaying);
            Assert.Null(MusicLogic.CurrentMusic);
        }

        [Fact]
        public void AMissingTrackPlaysABlankPlaceholder()
        {
            MusicLogic.Init();
            MusicLogic.EnableMusic();
            MusicLogic.PlayMusic("Overworld");
            Thread.Sleep(100);
            Assert.True(MusicLogic.IsPlaying);
            MusicLogic.StopMusic();
        }

        [Fact]
        public void BloopCodesAreCheckedBeforeTheyPlay()
        {
            BloopLogic.FireBloop("209:-674:1:65:1:-299:2:1:5:0:0");
            Assert.Throws<FormatException>(() => BloopLogic.FireBloop("209:-674:1"));
            // Ten loops of a hundred one-second fragments do not fit the five second buffer.
            Assert.Throws<InvalidOperationException>(() => BloopLogic.FireBloop("200:0:0:1000:0:0:0:10:100:0:0"));
        }

        [Fact]
        public void ASpokenLineIsRenderedToSamples()
        {
            var stream = VoiceLogic.TextToStream("hello world");
            byte[] wav = stream.ToArray();
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
            int rate = BitConverter.ToInt32(wav, 24);
            int dataLength = BitConverter.ToInt32(wav, 40);
            Assert.Equal(22050, rate);
            // About a second of speech, and not silence.
            Assert.InRange(dataLength, 22050 / 2, 22050 * 2);
            byte first = wav[44];
            Assert.Contains(wav, b => b != first);
        }

        [Fact]
        public void AnEmptyVoiceLinePlays()
        {
            // TEST_Voice's Speak with an empty box: no samples, still a WAV that the output reads.
            SfxLogic.EnableSFX();
            VoiceLogic.EnableVoice();
            VoiceLogic.FireVoice("");
        }

        [Fact]
        public void AMessageBoxTemplateAnswersKeys()
        {
            AlwaysOnTop.PushControl(ColorControlsTemplates.GeneralVolume);
            Assert.True(AlwaysOnTop.IsMenuOpen);
            // The buttons run in a row: right moves to 69%, Enter chooses it and goes back.
            AlwaysOnTop.SendKey(ConsoleKey.RightArrow);
            AlwaysOnTop.SendKey(ConsoleKey.Enter);
            Assert.False(AlwaysOnTop.IsMenuOpen);

            // Escape opens the options; Backspace closes them.
            Assert.True(AlwaysOnTop.SendKey(ConsoleKey.Escape));
            Assert.True(AlwaysOnTop.IsMenuOpen);
            AlwaysOnTop.SendKey(ConsoleKey.Backspace);
            Assert.False(AlwaysOnTop.IsMenuOpen);
            AudioWrapper_NAudio.ChangeProcessVolume(100);
        }
    }
}
