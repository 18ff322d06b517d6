using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.WorldEmulator;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace StepBack.Rendering.Sound
{
    /// <summary>
    /// The music channel. Tracks come from MusicTemplates by name; a track whose file is missing
    /// plays a blank placeholder.
    /// </summary>
    public static class MusicLogic
    {
        public static bool MusicEnabled = true;
        public static AudioWrapper_NAudio mainWrapper = new AudioWrapper_NAudio("Music", true, null, false);
        /// <summary>
        /// Name of the track set to play; null when the music is stopped.
        /// </summary>
        public static string CurrentMusic = null;
        /// <summary>
        /// The track that was playing when the options menu opened, played again when a music or
        /// midi test is left.
        /// </summary>
        public static string TempReturn = null;

        static Dictionary<string, MusicEntity> tracks = null;
        static bool hold = false;
        static readonly object musicLock = new object();
        /// <summary>
        /// Bumped by every start or stop, so a fade that is still running gives up once another
        /// call has taken the channel.
        /// </summary>
        static int generation = 0;
        const int FadeMs = 500;

        public static bool IsPlaying => mainWrapper.IsPlaying;

        /// <summary>
        /// Loads the track list and reads the MUSICOFF param that DisableMusic saves.
        /// </summary>
        public static void Init()
        {
            lock (musicLock)
            {
                if (tracks == null)
                {
                    var templates = new MusicTemplates();
                    tracks = typeof(MusicTemplates).GetProperties().ToDictionary(p => p.Name, p => (MusicEntity)p.GetValue(templates));
                }
            }
            MusicEnabled = !Params.IsParamSet("MUSICOFF");
            Globals.Log("[StepBack Engine] Music " + (MusicEnabled ? "Enabled" : "Disabled"));
        }

        public static List<string> GetExistingMusic()
        {
            return typeof(MusicTemplates).GetProperties().Select(p => p.Name).ToList();
        }

        /// <summary>
        /// The one entity kept for this track name, so LastSeek and LoopPoint set on it last.
        /// Null for an unknown name.
        /// </summary>
        public static MusicEntity GetMusic(string name)
        {
            if (tracks == null) Init();
            return name != null && tracks.TryGetValue(name, out var m) ? m : null;
        }

        /// <summary>
        /// Starts the track unless it is already the one playing. An unknown name stops the music.
        /// </summary>
        public static void PlayMusic(string name)
        {
            lock (musicLock)
            {
                var music = GetMusic(name);
                if (music == null)
                {
                    StopMusic();
                    return;
                }
                if (CurrentMusic == name && IsPlaying) return;
                generation++;
                CurrentMusic = name;
                mainWrapper.SetVolume(100);
                if (MusicEnabled) mainWrapper.PlayMusic(music);
            }
        }

        public static void StopMusic()
        {
            lock (musicLock)
            {
                generation++;
                CurrentMusic = null;
                mainWrapper.StopFile();
            }
        }

        /// <summary>
        /// While held, UpdateMusic leaves the playing track alone; a plain call releases the hold.
        /// </summary>
        public static void HoldOnMusic(bool holdOn = false)
        {
            hold = holdOn;
        }

        /// <summary>
        /// Fades the current track out, then plays the named one.
        /// </summary>
        public static void TransitionMusic(string name)
        {
            int gen;
            lock (musicLock) gen = ++generation;
            Task.Run(() =>
            {
                if (Fade(gen)) PlayMusic(name);
            });
            CurrentMusic = name;
        }

        /// <summary>
        /// Fades the current track out and stops it.
        /// </summary>
        public static void FadeOut()
        {
            int gen;
            lock (musicLock) gen = ++generation;
            Task.Run(() =>
            {
                if (Fade(gen)) StopMusic();
            });
        }

        /// <summary>
        /// Lowers the volume to nothing over FadeMs; false when another call took the channel
        /// meanwhile.
        /// </summary>
        static bool Fade(int gen)
        {
            const int steps = 10;
            for (int i = steps - 1; i >= 0; i--)
            {
                if (gen != generation) return false;
                mainWrapper.SetVolume(100 * i / steps);
                Thread.Sleep(FadeMs / steps);
            }
            lock (musicLock)
            {
                if (gen != generation) return false;
                mainWrapper.StopFile();
                mainWrapper.SetVolume(100);
                return true;
            }
        }

        /// <summary>
        /// Picks the track for the context: the main menu, the world (paradox sectors have their
        /// own), or a battle, whose set follows the terrain element and whose stage follows the
        /// enemy intensity. Caverns and dungeons choose their own tracks, so they are left alone,
        /// as is a held track. With performPlay false the track changes only if music is already
        /// playing, so stopped music stays stopped.
        /// </summary>
        public static void UpdateMusic(Rationale rat, bool performPlay = true)
        {
            if (hold || rat?.State == null) return;
            string name = null;
            switch (rat.State.Context)
            {
                case GameContext.MAINMENU:
                    name = "SystemMenu";
                    break;
                case GameContext.WORLD:
                    if (CavernWorkFlow.IsInCavern || rat.State.Facts.InDungeon) return;
                    var c = rat.GameCtx?.GetControlEntity();
                    var sector = c != null ? rat.State.GetSector(c.Location.wX, c.Location.wY) : null;
                    name = sector != null && sector.IsParadox ? "SystemParadox" : "Overworld";
                    break;
                case GameContext.BATTLE:
                    name = GetBattleMusic(ElementLogic.GetTerrainElement(rat), rat.GameCtx.EnemyIntensity);
                    break;
            }
            if (name == null || name == CurrentMusic && IsPlaying) return;
            if (performPlay) PlayMusic(name);
            else if (IsPlaying) TransitionMusic(name);
        }

        static string GetBattleMusic(Element terrain, int intensity)
        {
            if (terrain == Element.Prism) return "Battle_Prism";
            if (terrain == Element.Void) return "Battle_Demon1";
            string set = "Battle" + ((int)terrain + 1);
            string name = $"{set}_Stage{intensity}";
            return GetMusic(name) != null ? name : set + "_Stage1";
        }

        /// <summary>
        /// Keeps the position of the playing track on its entity, for tracks that remember it.
        /// </summary>
        public static void SaveMusicSeeks()
        {
            var m = mainWrapper.CurrentMusic;
            if (m != null && m.RememberSeek && IsPlaying)
                m.LastSeek = mainWrapper.Position;
        }

        /// <summary>
        /// Turns music on and plays the track that was set while it was off.
        /// </summary>
        public static void EnableMusic()
        {
            MusicEnabled = true;
            Params.RemoveParam("MUSICOFF");
            string name = CurrentMusic;
            if (name != null && !IsPlaying)
            {
                CurrentMusic = null;
                PlayMusic(name);
            }
        }

        public static void DisableMusic()
        {
            MusicEnabled = false;
            Params.SetParam("MUSICOFF", null);
            string name = CurrentMusic;
            mainWrapper.StopFile();
            CurrentMusic = name;
        }
    }
}
