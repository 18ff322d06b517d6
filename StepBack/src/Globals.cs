/*
 * Holds the process-wide static state the rest of the engine reads: a set of visual-fault toggles
 * switched on or off together, fixed glyph characters and sizes, the data directory tree, personal
 * flags, and random sources. Directory properties are recomputed on every read and create any
 * missing folder, so callers can write into them straight away. Jank.TurnOnAllJank and
 * TurnOffAllJank both update Flags.EngineCorrupted, and the on switch consults
 * Flags.NoGlitchVisuals, so the two nested classes depend on each other. Ctx.TemporalRandom
 * prefers the random source of TimeFlow's current state and falls back to IntemporalRandom, a
 * ThreadSafeRandom that serialises its calls with a lock.
 */
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;

namespace StepBack
{
    public static class Globals
    {
        #region Why am I porting this?
        /// <summary>
        /// Each field is a toggle read elsewhere, and all start off. The three Ssh toggles are set
        /// by neither switch method below, so they change only through direct assignment.
        /// </summary>
        public static class Jank
        {
            public static bool Bug_ControlIgnoreWorldHoldColor = false;
            public static bool Bug_ControlIgnoreAirShowingAsBlack = false;
            public static bool Bug_ColorBlind = false;
            public static bool Bug_ColorExplosion = false;
            public static bool Bug_WorldClearsBehindFloaters = false;
            public static bool Bug_DrawFlicker = false;
            public static bool Bug_NoScroll = false;
            public static bool Bug_DrawColorsDesync = false;
            public static bool Bug_WorldStepRatRefresh = false;
            public static bool Bug_BadScrollStepBack = false;
            public static bool Bug_SongResetAtTransition = false;
            public static bool Bug_BadDelayTransition = false;
            public static bool Bug_NoFadeIn = false;
            public static bool Bug_BadLoadingColors = false;
            public static bool Bug_Slowdown = false;
            public static bool Bug_OptionsMenuAnywhere = false;
            public static bool Bug_TemporalRandomCorruption = false;
            public static bool Bug_BadBattleStepbackEnemyAction = false;
            public static bool Bug_ColorBleedThrough = false;
            public static bool Bug_ShardsWorkOnEverything = false;
            public static bool Bug_BadPortalLocationOverride = false;
            public static bool Bug_TunnelDelayAccel = false;
            public static bool Bug_OmegaRunOverclock = false;
            public static bool Bug_SshBadXCommand = false;
            public static bool Bug_SshNoCommandInterpreter = false;
            public static bool Bug_SshFlicker = false;
            /// <summary>
            /// Sets the visual toggles only when NO_GLITCH_VISUALS is not in effect, but marks the
            /// engine corrupted in either case, so EngineCorrupted can be true while every toggle
            /// stays false.
            /// </summary>
            public static void TurnOnAllJank()
            {
                if (!Flags.NoGlitchVisuals)
                {
                    Bug_ControlIgnoreWorldHoldColor = true;
                    Bug_ControlIgnoreAirShowingAsBlack = true;
                    Bug_ColorBlind = true;
                    Bug_ColorExplosion = true;
                    Bug_WorldClearsBehindFloaters = true;
                    Bug_DrawFlicker = true;
                    Bug_NoScroll = true;
                    Bug_DrawColorsDesync = true;
                    Bug_WorldStepRatRefresh = true;
                    Bug_SongResetAtTransition = true;
                    Bug_BadDelayTransition = true;
                    Bug_NoFadeIn = true;
                    Bug_BadLoadingColors = true;
                    Bug_Slowdown = true;
                    Bug_OptionsMenuAnywhere = true;
                    Bug_TunnelDelayAccel = true;
                    Bug_OmegaRunOverclock = true;
                    Bug_TemporalRandomCorruption = true;
                    Bug_BadScrollStepBack = true;
                    Bug_BadBattleStepbackEnemyAction = true;
                    Bug_ShardsWorkOnEverything = true;
                    Bug_BadPortalLocationOverride = true;
                    Bug_ColorBleedThrough = true;
                }
                Globals.Flags.EngineCorrupted = true;
            }
            /// <summary>
            /// Clears the same twenty-three toggles that TurnOnAllJank sets, then OutputGlitch, and
            /// restores the glyph cache whether or not the tileset is reloaded.
            /// </summary>
            public static void TurnOffAllJank(bool RestoreTileset = false)
            {
                Bug_ControlIgnoreWorldHoldColor = false;
                Bug_ControlIgnoreAirShowingAsBlack = false;
                Bug_ColorBlind = false;
                Bug_ColorExplosion = false;
                Bug_WorldClearsBehindFloaters = false;
                Bug_DrawFlicker = false;
                Bug_NoScroll = false;
                Bug_DrawColorsDesync = false;
                Bug_WorldStepRatRefresh = false;
                Bug_SongResetAtTransition = false;
                Bug_BadDelayTransition = false;
                Bug_NoFadeIn = false;
                Bug_BadLoadingColors = false;
                Bug_Slowdown = false;
                Bug_OptionsMenuAnywhere = false;
                Bug_TunnelDelayAccel = false;
                Bug_OmegaRunOverclock = false;
                Bug_TemporalRandomCorruption = false;
                Bug_BadScrollStepBack = false;
                Bug_BadBattleStepbackEnemyAction = false;
                Bug_ShardsWorkOnEverything = false;
                Bug_BadPortalLocationOverride = false;
                Bug_ColorBleedThrough = false;
                Globals.Flags.OutputGlitch = false;
                StepBack.Rendering.GlyphMachine.UncorruptGlyphCache();
                // The tileset reload runs on a pool thread and is not awaited, so EngineCorrupted
                // becomes false before the reload has finished.
                if (RestoreTileset)
                    Task.Run(() => TextRender.me.LoadTileset(TextRender.tilesetFile, true));
                Globals.Flags.EngineCorrupted = false;
            }
        }
        #endregion

        #region Why am I porting this? Part 2
        /// <summary>
        /// Constant marker characters and Size values shared by rendering code; the Size fields are
        /// static readonly because a struct such as Size cannot be const.
        /// </summary>
        public static class Uniques
        {
            public const char PipeChar = '╬';
            public const char LineChar = '┼';
            public const char TransparentChar = '¶';
            public static readonly Size CharTileSize = new Size(9, 17);
            public static readonly Size MapGlyphSize = new Size(48, 14);
            public static readonly Size ProfileGlyphSize = new Size(20, 11);
            public static readonly Size SmallGlyphSize = new Size(5, 3);
            public static readonly Size MidGlyphSize = new Size(7, 4);
            public static readonly Size BigGlyphSize = new Size(9, 5);
        }
        #endregion

        #region Directories
        /// <summary>
        /// Captured once when Globals is first initialised, so a later change of the process
        /// working directory does not move the data tree.
        /// </summary>
        public static string currentDir = Directory.GetCurrentDirectory();
        /// <summary>
        /// Each directory property rebuilds its path and touches the filesystem on every read: the
        /// parent property runs first and creates its folder if missing, then this level is
        /// created. For example, reading nodeStatusDir with currentDir X ensures X/DATA, then
        /// X/DATA/NODE, and returns X/DATA/NODE/STATUS.
        /// </summary>
        public static string dataDir => EnsureDirectoryExists(currentDir, "DATA");
        public static string flagsDir => EnsureDirectoryExists(dataDir, "FLAGS");
        public static string sessionDir => EnsureDirectoryExists(dataDir, "SESSION");
        public static string shadersDir => EnsureDirectoryExists(dataDir, "SHADERS");
        public static string nodeDir => EnsureDirectoryExists(dataDir, "NODE");
        public static string nodeStatusDir => EnsureDirectoryExists(nodeDir, "STATUS");
        public static string nodeWorldsDir => EnsureDirectoryExists(nodeDir, "WORLDS");
        public static string nodeInputDir => EnsureDirectoryExists(nodeDir, "INPUT");
        public static string nodeOutputDir => EnsureDirectoryExists(nodeDir, "OUTPUT");
        public static string linearDir => EnsureDirectoryExists(dataDir, "LINEAR");
        public static string renderDir => EnsureDirectoryExists(dataDir, "RENDER");
        public static string vrunRoomsDir => EnsureDirectoryExists(dataDir, "DEPTHS");
        public static string animDir => EnsureDirectoryExists(dataDir, "ANIM");
        public static string addonsDir => EnsureDirectoryExists(dataDir, "ADDONS");
        public static string battleDir => EnsureDirectoryExists(dataDir, "BATTLES");
        public static string rndstrDir => EnsureDirectoryExists(dataDir, "RNDSTR");
        public static string glyphCacheDir => EnsureDirectoryExists(dataDir, "GLYPH_CACHE");
        public static string glyphDesignDir => EnsureDirectoryExists(dataDir, "GLYPH_DESIGN");
        public static string musicDir => EnsureDirectoryExists(dataDir, "MUSIC");
        public static string midiDir => EnsureDirectoryExists(dataDir, "MIDI");
        public static string sf2Dir => EnsureDirectoryExists(dataDir, "SOUNDFONTS");
        public static string videoDir => EnsureDirectoryExists(dataDir, "VIDEO");
        public static string tilesetsDir => EnsureDirectoryExists(dataDir, "TILESETS");
        public static string tokensDir => EnsureDirectoryExists(dataDir, "TOKENS");
        public static string sfxDir => EnsureDirectoryExists(dataDir, "SFX");
        public static string luaDir => EnsureDirectoryExists(dataDir, "LUA");
        public static string luaGlyphsDir => EnsureDirectoryExists(dataDir, "LUAGLYPHS");
        public static string luaDbDir => EnsureDirectoryExists(dataDir, "LUADB");
        public static string luaFlagsDir => EnsureDirectoryExists(dataDir, "LUAFLAGS");
        public static string swapDir => EnsureDirectoryExists(dataDir, "SWAP");
        #endregion

        #region PersonalFlags
        public static class Flags
        {
            private static bool? _NoGlitchVisuals = null;
            /// <summary>
            /// Reads the NO_GLITCH_VISUALS parameter on the first get only and caches the answer;
            /// assigning a value replaces the cache, so later parameter changes are not seen.
            /// </summary>
            public static bool NoGlitchVisuals { get { if (!_NoGlitchVisuals.HasValue) _NoGlitchVisuals = Params.IsParamSet("NO_GLITCH_VISUALS"); return _NoGlitchVisuals.Value; } set { _NoGlitchVisuals = value; } }
            public static bool CorruptionProtection { get; set; } = true;
            public static bool EvaluateRepeatingKeys { get; set; } = false;
            public static bool Skip { get; set; } = false;
            public static bool ShowUIBoundingBoxes { get; set; } = false;
            public static bool ValorMusic { get; set; } = false;
            public static bool ProcessGlobalEntities { get; set; } = true;
            /// <summary>
            /// Set by TurnOnAllJank and cleared by TurnOffAllJank.
            /// </summary>
            public static bool EngineCorrupted { get; set; } = false;
            public static bool OutputGlitch { get; set; } = false;
            public static int GlitchTilt { get; set; } = 0;
            public static bool UseDefaultText { get; set; } = false;
            public static bool SkipIntro { get; set; } = false;
        }
        #endregion

        #region Static Helpers
        public static string Language { get; set; } = "EN";
        /// <summary>
        /// Seeded from the low 32 bits of the current UTC tick count (the cast truncates in the
        /// default unchecked context), so each run is seeded by its start time; this is the
        /// fallback for Ctx.TemporalRandom.
        /// </summary>
        public static ThreadSafeRandom IntemporalRandom = new ThreadSafeRandom((int)DateTime.UtcNow.Ticks);
        public static Raster raster = null;
        public static ILogger Logger = null;

        public static class Ctx
        {
            private static object tempRandLock = new object();
            /// <summary>
            /// Returns the random source of TimeFlow's current state when there is one and its rnd
            /// is not null, else IntemporalRandom. The lock covers only this lookup; calls made on
            /// the returned Random afterwards run outside it.
            /// </summary>
            public static Random TemporalRandom {
                get
                {
                    lock (tempRandLock)
                    {
                        return TimeFlow.getCurrentState()?.rnd ?? StepBack.Globals.IntemporalRandom;
                    }
                }
            }
            /// <summary>
            /// Delegates to TimeFlow.GetSerial on each read; nothing is cached here.
            /// </summary>
            public static long UniqueSerial { get => TimeFlow.GetSerial(); }

            public static WorldState StateHold = null;
        }

        /// <summary>
        /// Combines the two parts, creates the folder when absent and returns the combined path;
        /// Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        static string EnsureDirectoryExists(string path, string destrination)
        {
            var String = Path.Combine(path, destrination);
            if (!Directory.Exists(String))
                Directory.CreateDirectory(String);
            return String;
        }

        /// <summary>
        /// Forwards the message unchanged to the RTCV NetCore logger, not to the Logger field
        /// above.
        /// </summary>
        public static void Log(string msg)
        {
            RTCV.NetCore.Logger.log(msg);
        }

        /// <summary>
        /// Random subclass whose overridden and hidden members each take a per-instance lock around
        /// the base call, so concurrent callers do not interleave inside Random's internal state.
        /// </summary>
        public class ThreadSafeRandom : Random
        {
            private object LockObject = new object();
            public ThreadSafeRandom() : base()
            { }

            public ThreadSafeRandom(int Seed) : base(Seed)
            { }

            public override int Next()
            {
                lock (LockObject)
                {
                    return base.Next();
                }
            }

            public override int Next(int minValue, int maxValue)
            {
                lock (LockObject)
                {
                    return base.Next(minValue, maxValue);
                }
            }

            public override int Next(int maxValue)
            {
                lock (LockObject)
                {
                    return base.Next(maxValue);
                }
            }

            /// <summary>
            /// NextInt64 and NextSingle are hidden with new rather than overridden; the cast to
            /// Random binds each call to Random's own method instead of this one, which would
            /// otherwise call itself. The lock applies only when the caller's static type is
            /// ThreadSafeRandom; through a Random reference, such as Ctx.TemporalRandom, the base
            /// method runs without it.
            /// </summary>
            public new long NextInt64()
            {
                lock (LockObject)
                {
                    return ((Random)this).NextInt64();
                }
            }
            public new long NextInt64(long minValue, long maxValue)
            {
                lock (LockObject)
                {
                    return ((Random)this).NextInt64(minValue, maxValue);
                }
            }
            public new long NextInt64(long maxValue)
            {
                lock (LockObject)
                {
                    return ((Random)this).NextInt64(maxValue);
                }
            }

            public new float NextSingle()
            {
                lock (LockObject)
                {
                    return ((Random)this).NextSingle();
                }
            }

            /// <summary>
            /// Overridden, unlike the NextInt64 and NextSingle members, so the lock also applies
            /// when this is called through a Random reference.
            /// </summary>
            public override double NextDouble()
            {
                lock (LockObject)
                {
                    return base.NextDouble();
                }
            }
        }
        #endregion
    }
}
