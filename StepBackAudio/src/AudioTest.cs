using System;

using StepBack.Rendering.Sound;

namespace StepBackAudio
{
    /// <summary>
    /// A form used to test the ingame audio system.
    /// </summary>
    public partial class AudioTest : Form
    {
        /// <summary>
        /// Name of the track stopped by the pause toggle, replayed by the next toggle. It stays set
        /// after resuming, so the toggle always replays the last paused track.
        /// </summary>
        string prevTrack = "";

        public AudioTest() => InitializeComponent();



        /// <summary>
        /// Other handlers pass the selected item's text straight back to SfxLogic and MusicLogic as
        /// a name. The lists are therefore filled with the returned names unchanged.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Initialize the logic for sfx and music.
            SfxLogic.Init();
            MusicLogic.Init();
            // Make sure the music player is allowed to play music.
            MusicLogic.EnableMusic();

            // Grab all the existing sfx names from the assembly.
            var sfxNames = SfxLogic.GetExistingSFX();
            // Add every sfx name to the sfx listbox.
            foreach (var name in sfxNames)
                lbSFX.Items.Add(name);

            // Grab all the existing music names from the assembly.
            var musicNames = MusicLogic.GetExistingMusic();
            // Add every music name to the music listbox.
            foreach (var track in musicNames)
                lbMUSIC.Items.Add(track);
        }

        /// <summary>
        /// Play whatever sound effect is highlighted on the listbox.
        /// </summary>
        private void btnFireSFX_Click(object sender, EventArgs e)
        {
            // if nothing is selected, do nothing.
            if (lbSFX.SelectedIndex == -1)
                return;

            // Fire the sfx with the selected name.
            SfxLogic.FireSfx(lbSFX.SelectedItem.ToString());
        }

        /// <summary>
        /// Play whatever music track is highlighted on the listbox.
        /// </summary>
        private void btnPlayClick(object sender, EventArgs e)
        {
            // If nothing is selected, do nothing.
            if (lbMUSIC.SelectedIndex == -1)
                return;

            // Play the selected track.
            MusicLogic.PlayMusic(lbMUSIC.SelectedItem.ToString());
            // This runs after PlayMusic so CurrentMusic refers to the track just started.
            // NumericUpDown throws if the value lies outside Minimum (default zero) and Maximum,
            // so a loop point outside that range fails here. Next and Prev call this handler with
            // null arguments, which it never reads.
            nmLoopPoint.Value = MusicLogic.mainWrapper.CurrentMusic.LoopPoint;
        }

        /// <summary>
        /// Stop any music that might be playing in the background.
        /// </summary>
        private void btnStopClick(object sender, EventArgs e)
        {
            // Stop any music that might be playing.
            MusicLogic.StopMusic();
        }

        /// <summary>
        /// Toggle between playing and halting current music track.
        /// </summary>
        private void btnPauseClick(object sender, EventArgs e)
        {
            // If music is playing.
            if (MusicLogic.IsPlaying)
            {
                // Save the current track name, and stop the music from playing.
                prevTrack = MusicLogic.CurrentMusic;
                // The name is saved before stopping so the else branch has something to replay.
                // This toggle stops the track and later restarts it by name through PlayMusic; it
                // does not hold a paused position.
                MusicLogic.StopMusic();
            }
            // else.
            else
            {
                // Replay the saved track.
                MusicLogic.PlayMusic(prevTrack);
            }
        }

        /// <summary>
        /// Transition to whatever music track is highlighted.
        /// </summary>
        private void btnTransitionClick(object sender, EventArgs e)
        {
            // If no track is selected, do nothing.
            if (lbMUSIC.SelectedIndex == -1)
                return;

            // Transition may only be done if music is playing.
            if (MusicLogic.IsPlaying)
            {
                // Transition to the selected track.
                MusicLogic.TransitionMusic(lbMUSIC.SelectedItem.ToString());
            }
            // Else.
            else
            {
                // Start playing the desired track.
                MusicLogic.PlayMusic(lbMUSIC.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// The effect fires before the music check, so it still plays when no track is selected.
        /// The transition then follows the same rule as btnTransitionClick: cross-fade if music is
        /// playing, otherwise start the track directly.
        /// </summary>
        private void btnSfxTransition_Click(object sender, EventArgs e)
        {
            // If nothing is selected, do nothing.
            if (lbSFX.SelectedIndex == -1)
                return;

            // Fire the sfx with the selected name.
            SfxLogic.FireSfx(lbSFX.SelectedItem.ToString());

            // If no track is selected, there is nothing to transition to.
            if (lbMUSIC.SelectedIndex == -1)
                return;

            // Transition may only be done if music is playing.
            if (MusicLogic.IsPlaying)
            {
                // Transition to the selected track.
                MusicLogic.TransitionMusic(lbMUSIC.SelectedItem.ToString());
            }
            // Else.
            else
            {
                // Start playing the desired track.
                MusicLogic.PlayMusic(lbMUSIC.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Skip wherever the music is currently playing to the stored loop point.
        /// </summary>
        private void btnGoToLoopPoint_Click(object sender, EventArgs e)
        {
            // Skip the music to the stored loop point.
            MusicLogic.mainWrapper.SkipMusicTo(MusicLogic.mainWrapper.CurrentMusic.LoopPoint);
        }

        /// <summary>
        /// Overwrite the stored loop point with the contents of the numericUpDown.
        /// </summary>
        private void btnOverwriteLoopPoint_Click(object sender, EventArgs e)
        {
            // Convert the decimal to an int.
            int loopPoint = Convert.ToInt32(nmLoopPoint.Value);

            // Overwrite the loop point.
            MusicLogic.mainWrapper.CurrentMusic.LoopPoint = loopPoint;
        }

        /// <summary>
        /// Select the next music track and play it.
        /// </summary>
        private void btnNextTrack_Click(object sender, EventArgs e)
        {
            // If the item at the end of the listbox is selected.
            if (lbMUSIC.SelectedIndex == lbMUSIC.Items.Count - 1)
                // Select the first item in the listbox.
                lbMUSIC.SelectedIndex = 0;
            // Else.
            else
                // Select the next item in the listbox.
                lbMUSIC.SelectedIndex++;

            // Trigger playback.
            btnPlayClick(null, null);
        }

        /// <summary>
        /// Select the previous music track and play it.
        /// </summary>
        private void btnPrevTrack_Click(object sender, EventArgs e)
        {
            // Find the previous item in the listbox.
            int index = lbMUSIC.SelectedIndex - 1;

            // if we've reached the first track, go to the end.
            if (index < 0)
                index = lbMUSIC.Items.Count - 1;

            // Select it.
            lbMUSIC.SelectedIndex = index;

            // Trigger playback.
            btnPlayClick(null, null);
        }
    }
}
