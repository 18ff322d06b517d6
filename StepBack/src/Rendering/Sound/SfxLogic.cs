/*
 * Keeps a lazily built registry of sound effects, keyed by the property names of SfxTemplates, and
 * plays or stops them by name. The first GetSfx call runs Init, which reads each template
 * property, stores it and attaches an NAudio wrapper: an mp3 under the sfx directory, or no file
 * or stream for "Voice". The shared SfxEnabled flag gates each public method and is kept in step
 * with the "SFXOFF" parameter. TextSound picks an effect from a text fragment, deferring to
 * BloopLogic when a text bloop is set.
 */
using StepBack.Helpers;
using StepBack.Rendering.Midi;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace StepBack.Rendering.Sound
{
    public static class SfxLogic
    {
        static bool init = false;
        /// <summary>
        /// Keyed by the template property name, not by the entity's Name.
        /// </summary>
        static Dictionary<string, SfxEntity> SfxEntities = new Dictionary<string, SfxEntity>();
        
        public static bool SfxEnabled = true;

        public static List<string> GetExistingSFX()
        {
            // Built by reflection over the same properties Init walks, so it matches the registry
            // keys without needing Init to have run.
            return typeof(SfxTemplates).GetProperties().Select(p => p.Name).ToList();
        }

        /// <summary>
        /// An unknown name does nothing, because GetSfx returns null for it.
        /// </summary>
        public static void FireSfx(string name, MemoryStream stream = null) {
            if (!SfxEnabled) return;
            var t = GetSfx(name);
            if (SfxEnabled && t != null) {
                t.Fire(stream);
            }
        }
        public static void StopSfx(string name) {
            if (!SfxEnabled) return;
            var t = GetSfx(name);
            if (t != null) {
                t.Stop();
            }
        }
        
        public static SfxEntity GetSfx(string name) {
            if (!SfxEnabled) return null;
            // Init returns early without setting init while effects are disabled, so loading is
            // retried on a later call.
            if (!init) Init();
            if (SfxEntities.TryGetValue(name, out SfxEntity entity)) return entity;
            return null;
        }

        /// <summary>
        /// Loads and initializes all SFX from the templates.
        /// </summary>
        public static void Init()
        {
            if (!SfxEnabled) return;
            // Init can turn effects off itself when "SFXOFF" is set, yet it still builds every
            // entity and sets init.
            SfxEnabled = !Params.IsParamSet("SFXOFF");
            Globals.Log("[StepBack Engine] SFX " + (SfxEnabled ? "Enabled" : "Disabled"));
            var templates = new SfxTemplates();
            foreach (var p in typeof(SfxTemplates).GetProperties()) {
                object val = p.GetValue(templates);
                SfxEntity output = val as SfxEntity;
                SfxEntities[p.Name] = output;
                if (p.Name == "Voice") {
                    output.sfxWrapper = new AudioWrapper_NAudio(output.Name,false, null, false); // No File or Stream
                }
                else
                {
                    output.Path = Path.Combine(Globals.sfxDir, $"{output.Name}.mp3");
                    output.sfxWrapper = new AudioWrapper_NAudio(output.Name, false, output.Path, true);
                }
            }
            init = true;
        }

        /// <summary>
        /// Set SFX on
        /// </summary>
        public static void EnableSFX() {
            SfxEnabled = true;
            // Keeps the parameter in step with the flag, so a later Init reads the same choice.
            Params.RemoveParam("SFXOFF");
        }
        /// <summary>
        /// Set SFX off
        /// </summary>
        public static void DisableSFX() {
            SfxEnabled = false;
            Params.SetParam("SFXOFF", null);
        }


        /// <summary>
        /// Makes the Bloop sound based on the text character.
        /// </summary>
        /// <param name="text">Character</param>
        public static void TextSound(string text)
        {
            if (!SfxEnabled) return;
            // Set the sfx name.
            string sfxName = null;

            if (text != null) {
                // The checks run in order, so text holding both '♦' and '>' plays Text_Item.
                if (text.Contains('♦'))
                    sfxName = "Text_Item";
                else if (text.Contains('>'))
                    sfxName = "Text_Stop";
                else {
                    // No Sound because midi Plays
                    if (BloopLogic.TextBloop != null)
                    {
                        // A loaded MIDI text bloop replaces the plain "Text" effect; null text
                        // plays nothing.
                        BloopLogic.FireText(); sfxName = null;
                    }
                    else sfxName = "Text";
                }
            }
            // Play SFX if exists.
            if(sfxName != null) { 
                SfxLogic.FireSfx(sfxName);
            }
        }

        public static void StopAllSfx(params string[] sfxNames)
        {
            // Each name goes through StopSfx, so names that are not registered are skipped.
            foreach (var sfx in sfxNames)
                SfxLogic.StopSfx(sfx);
        }
    }
}
