/*
 * Builds the game's world simulations, starts the console renderer and runs the animation loop
 * that draws every frame. InitializeNewSimulation and InitializeFirmwareWorld each seed a
 * WorldState, build the world, attach a GameState and start TimeFlow. PrepareMultimedia must run
 * before the loop: it creates Globals.raster and its four layers, then starts AnimationClock on
 * its own thread. That loop reads the raster under DrawCollisionLock, may distort the copy, draws
 * it, and handles queued transitions and held keys. WaitFrames and other callers time themselves
 * by the shared Frame counter.
 */
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Rendering;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using NAudio.Utils;
using System.Text.Json;
using System.Linq;

namespace StepBack.Game
{
	public static class GameEngine
	{
		public const string Version = "128";

		/// <summary>
		/// Both flags are read once, when the type is first used, so changing the params later has
		/// no effect.
		/// </summary>
		public static readonly bool _Debug = System.Diagnostics.Debugger.IsAttached || Helpers.Params.IsParamSet("DEBUG");
		public static readonly bool DebugNoMusic = Helpers.Params.IsParamSet("MUSICOFF");

		public static bool Debug
		{
			get
			{
				// Debug is on when a debugger is attached, when the DEBUG param is set, or when
				// SetDebug has forced it on.
				return _Debug || Program.forceDebug;
			}
		}

		/// <summary>
		/// Counts passes of the animation loop. It goes up once per pass, even when that pass
		/// caught an exception.
		/// </summary>
		public static long Frame = 0;

		public static ConsoleKey? ActionIngest = null;

		/// <summary>
		/// Guards the raster against being read while it is drawn to. The animation loop holds it
		/// only while it copies the raster.
		/// </summary>
		public static object DrawCollisionLock = new object();

		public const int resolutionX = 119;
		public const int resolutionY = 29;

		static Task animationTask = null;
		static bool animationClockRunning = false;

		public static Raster Background_SubRaster = null;
		public static Raster Foreground_SubRaster = null;
		public static Raster Transition_SubRaster = null;
		public static Raster AlwaysOnTop_SubRaster = null;


		public static bool InPOST = false;
		public static string TitleSuffix = string.Empty;

		public static void InitializeNewSimulation(int seed = 0)
		{
			Globals.Log("[StepBack Engine] Generating new simulation");
			WorldState ws = new WorldState();

			// A seed of 0 is replaced by the clock ticks cast to int. The cast keeps only the low
			// 32 bits, so a caller cannot ask for seed zero itself.
			if (seed == 0) seed = (int)DateTime.UtcNow.Ticks ;

			ws.WorldKey = Guid.NewGuid();
			ws.OriginEpoch = Clock.GetMegaTicks();
			ws.SEED = seed;
			ws.rnd = new Random(ws.SEED);

			TimeFlow.PreSitWorldState(ws);
			// The facts were rolled when ws was made, before its seeded Random was current; they
			// are made again so that the seed decides them too.
			ws.Facts = new WorldFacts();

			Globals.Log("[StepBack Engine] Constructing world");
			var new_state = WorldStateFactory.GetInitialWorld(ws);

			Globals.Log("[StepBack Engine] Initializing game state");
			// The game state is attached to the world returned by the factory, not to ws, before
			// time is started on that same world.
			new_state.GameState = GameState.Initialize(new_state);

			TimeFlow.BeginTime(new_state);
			Globals.Log("[StepBack Engine] Time flow started");
		}

		internal static void InitializeFirmwareWorld(Rationale rat, ProviderFirmwareContext pfc)
		{
			Globals.Log("[StepBack Engine] Generating Firmware World");
			WorldState ws = new WorldState();

			TimeFlow.PreSitWorldState(ws);
			ws.SEED = rat.State.SEED;
			ws.rnd = new Random(ws.SEED);

			Globals.Log("[StepBack Engine] Constructing world");
			// The firmware world reuses the seed of the old rationale's state, so it is built from
			// the same random sequence.
			var new_state = WorldStateFactory.GetInitialWorld(ws, ws.SEED, pfc);

			Globals.Log("[StepBack Engine] Initializing game state");
			ws.GameState = GameState.Rearm(rat, new_state, pfc);

			Globals.Log("[StepBack Engine] Reset Universe container");
			TimeFlow.ResetUniverse();

			TimeFlow.BeginTime(ws);
			Globals.Log("[StepBack Engine] Time flow started");
		}

		internal static void PrepareMultimedia()
		{
			Globals.Log("[StepBack Engine] Preparing Multimedia");

			if (!Program.minimalRender)
			{
				MusicLogic.Init();
				MidiLogic.Init();
				SfxLogic.Init();

				if(DebugNoMusic)
				{
					MusicLogic.StopMusic();
					MusicLogic.MusicEnabled = false;
					Globals.Log("[StepBack Engine] Music Disabled (DebugNoMusic)");
				}
			}

			// The raster is sized from resolutionX and resolutionY, which gives 119 columns by 29
			// rows of characters.
			Globals.raster = new Raster(resolutionX, resolutionY);

			GlyphMachine.InitCache(true);

			ColorGrid.Init();

			Globals.Log("[StepBack Engine] Preparing animation layers");
			// Four layers are added in order: background, foreground, transition and
			// always-on-top. All except the background are made transparent.
			Background_SubRaster = Globals.raster.AddNewLayer<Raster>();

			Foreground_SubRaster = Globals.raster.AddNewLayer<Raster>();
			Foreground_SubRaster.SetTransparent();

			Transition_SubRaster = Globals.raster.AddNewLayer<Raster>();
			Transition_SubRaster.SetTransparent();

			AlwaysOnTop_SubRaster = Globals.raster.AddNewLayer<Raster>();
			AlwaysOnTop_SubRaster.SetTransparent();

			StepBack.Rendering.AlwaysOnTop.UpdateHeader();

			// The task is always created, but it starts only when the game is not headless.
			// LongRunning asks for a dedicated thread, which suits a loop that never returns.
			animationTask = new Task(() => {
				Thread.CurrentThread.Name = "ANIMATION";
				Globals.Log("[StepBack Engine] Animation Thread is Running");
				AnimationClock();
			}, TaskCreationOptions.LongRunning);

			if(!Program.headless){
				animationTask.Start();
			}

			Globals.Log("[StepBack Engine] Engine startup complete");
		}

		public static void BaseContextStep()
		{
			ActionIngest = null;
		}

		public static void AnimationClock()
		{
			animationClockRunning = true;

			while (animationClockRunning)
			{
				if (Program.legacyRender && !Program.disableConsoleAlterations && Console.CursorVisible == true) Console.CursorVisible = false;

				try
				{
					char[][] intermediate;

					lock (DrawCollisionLock)
					{
						// The frame is copied under the lock, and all later glitch and draw work
						// uses only this copy, outside the lock.
						intermediate = Globals.raster.GetRaster();
					}

					int h = Globals.raster.Height;
					int w = Globals.raster.Width;

					if (!Globals.Flags.NoGlitchVisuals && Globals.Flags.OutputGlitch)
					{

						// A single roll from 0 to 99 picks at most one effect. A roll of 0–14 (15
						// values) shifts one random row right by one column; a roll of 86–99 (14
						// values) pushes the rows below a random row down by one.
						int chance = 15; // % chance of applying any visual filter at all

						int factor = 100;
						int gate = Globals.IntemporalRandom.Next(factor);


						if(gate < chance)
						{
							Raster f = new Raster(w, h);
							CharLayer cl = f.AddNewLayer<CharLayer>();
							cl.WriteText(intermediate);
							int pos = Globals.IntemporalRandom.Next(h);
							cl.WriteLine(intermediate[pos], 1, pos);
							intermediate = cl.GetRaster();
						}

						if (gate > factor - chance)
						{
							Raster f = new Raster(w, h);
							CharLayer cl = f.AddNewLayer<CharLayer>();
							cl.WriteText(intermediate);
							int pos = Globals.IntemporalRandom.Next(h);
							for(int i = pos; i < h; i++)
							{
								cl.WriteLine(intermediate[i], 0, i + 1);
							}
							intermediate = cl.GetRaster();
						}
					}

					// While GlitchTilt is above zero, each frame does seven rounds of row shifts
					// and row drops. The counter then goes down by one, so the tilt lasts that
					// many frames.
					if (!Globals.Flags.NoGlitchVisuals && Globals.Flags.GlitchTilt > 0)
					{
						Raster f = new Raster(w, h);
						CharLayer cl = f.AddNewLayer<CharLayer>();
						cl.WriteText(intermediate);
						for(int i = 0; i < 7; i++)
						{
							int pos = Globals.IntemporalRandom.Next(h);
							cl.WriteLine(intermediate[pos], 1, pos);
							int pos2 = Globals.IntemporalRandom.Next(h);
							for (int j = pos2; j < h; j++)
							{
								cl.WriteLine(intermediate[j], 0, j+1);
							}
						}

						intermediate = cl.GetRaster();
						Globals.Flags.GlitchTilt--;
					}

					if (Program.legacyRender && !Program.disableConsoleAlterations) Console.SetCursorPosition(0, 0);

					// The condition is the same as "color is enabled or the game is not classic".
					// Plain Console.WriteLine is used only for classic mode with color off.
					if (ColorGrid.ColorEnabled || (!ColorGrid.ColorEnabled && !Program.classic)) ColorGrid.WriteWithColor(intermediate, h, w);
					else Console.WriteLine(Helpers.AsciiHelpers.GetSquare(intermediate));

					// At most one queued transition starts per frame, and only after the current
					// one has finished and been cleared.
					if (ActionFactory.CurrentTransition == null)
					{
						if (ActionFactory.RequestedTransitionQueue.TryDequeue(out ScenePackage scenePackage)) ActionFactory.SetAnimatedTransition(scenePackage);
					}

					if (Program.brk != null)
					{
						var brk = Program.brk;

						if (brk.lastKey.HasValue)
						{
							// A held repeatable key fires again each time keyTimeout reaches 0. A
							// default timeout of 5 or 4 resets to 3, so the key fires every 4
							// frames, about 6 times per second at 24 fps. Any other default waits
							// its full value.
							if (Program.IsRepeatableKey(brk.lastKey.Value))
							{
								if (brk.keyTimeout > 0) brk.keyTimeout--;
								else
								{
									Program.EvalKey(brk.lastKey.Value);

									if (brk.defaultTimeout == 5) brk.keyTimeout = brk.defaultTimeout - 2; // accel.
									else if (brk.defaultTimeout == 4) brk.keyTimeout = brk.defaultTimeout - 1; // accel.

									else brk.keyTimeout = brk.defaultTimeout;
								}
							}
						}
					}

					Rendering.AlwaysOnTop.ProcessMouse();
				} catch (Exception ex)
				{
					// An exception is only logged. The frame still counts and the loop goes on.
					Globals.Logger?.Message(ex.ToString());
				}

				Frame++;

				int fps = 24;

				// The loop runs at 24 fps by default, 1 fps under minimal rendering and 13 fps
				// when the slowdown flag is set.
				if (Program.minimalRender) fps = 1;
				else if (Globals.Jank.Bug_Slowdown) fps = 13;

				Helpers.FramerateLimiter.LimitFrameRate(fps);
			}
		}

		/// <summary>
		/// Returns once Frame has gone up by the given count, checking every 7 ms. It depends on
		/// the animation thread running, because nothing else advances Frame.
		/// </summary>
		internal static void WaitFrames(int frames)
		{
			var start = GameEngine.Frame;
			var end = start + frames;

			while (GameEngine.Frame < end)
			{
				Thread.Sleep(7);
			}
		}

		public static ConsoleKey FlipConsoleKey(ConsoleKey key)
		{
			// When Bug_BadScrollStepBack is set, keys pass through unchanged. Otherwise the four
			// arrow keys are mirrored and all other keys are returned as they are.
			if (StepBack.Globals.Jank.Bug_BadScrollStepBack) return key;

			switch (key)
			{
				case ConsoleKey.DownArrow:
					return ConsoleKey.UpArrow;

				case ConsoleKey.UpArrow:
					return ConsoleKey.DownArrow;

				case ConsoleKey.LeftArrow:
					return ConsoleKey.RightArrow;

				case ConsoleKey.RightArrow:
					return ConsoleKey.LeftArrow;
			}

			return key;
		}

		public static void UnlockAddon(string name)
		{
			// The add-on is unlocked by copying its .app file over the matching .json manifest.
			// Any existing manifest is deleted first, because File.Copy will not overwrite a file.
			string addonFileName = Path.Combine(Globals.addonsDir, $"addon_{name}.app");
			string addonManifestFileName = Path.Combine(Globals.addonsDir, $"addon_{name}.json");

			if (!File.Exists(addonFileName))
			{
				MetaLogger.Log(MetaLogger.MetaLogLevel.INFO, $"[ERROR] App '{name}' not found.", "Text");
				return;
			}

			if (File.Exists(addonManifestFileName)) File.Delete(addonManifestFileName);
			File.Copy(addonFileName, addonManifestFileName);

			MetaLogger.Log(MetaLogger.MetaLogLevel.INFO, $"[INFO] The boot image collection has been altered", "Text");
			MetaLogger.Log(MetaLogger.MetaLogLevel.INFO, $" ... Added '{name}' to library", "Text");
		}

		public static bool NeedsUpdate()
		{
			try
			{
				string endpoint = "http://updates.example";
				string mode = Helpers.Params.IsParamSet("STAGING") ? "STAGING" : "UPDATE";

				// The response is split on '|' and only the last piece is used. For example,
				// "EDv130.zip" becomes 130 after the prefix and suffix are removed, and 130 is
				// greater than 128, so the result is true.
				var result = new System.Net.WebClient()
					.DownloadString($"{endpoint}/{mode}/version.php")
					.Split('|')
					.ToList();

				var last = result.LastOrDefault();

				if (last == null) return false;

				int local_game_version = Convert.ToInt32(Version);
				int remote_game_version = Convert.ToInt32(last.Replace("EDv", "").Replace(".zip", ""));

				if (local_game_version < remote_game_version) return true;

				return false;
			}
			catch
			{
				return false;
			}
		}

		public static void SetDebug(bool v)
		{
			Program.forceDebug = v;
		}
	}

}
