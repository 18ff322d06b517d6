using System;
using System.IO;
using System.Threading;

using StepBack.Game;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories
{
    /// <summary>
    /// Foreground scenes, registered by ActionFactory.PreloadActions under their property names
    /// and started with ActionFactory.SetAnimatedForeground. A scene runs on its own task until
    /// ActionFactory.CurrentForeground no longer names it.
    /// </summary>
    public class SceneForegroundActions
    {
        /// <summary>
        /// While set, the world scene skips its drawing (and keeps its layers) unless the draw is
        /// requested by hand.
        /// </summary>
        public static volatile bool SuspendWorldDraw = false;
        /// <summary>
        /// While set, the world scene draws without recolouring the screen.
        /// </summary>
        public static volatile bool SuspendWorldDrawColors = false;
        /// <summary>
        /// Set by the world scene while it draws.
        /// </summary>
        public static volatile bool InWorldDraw = false;

        public Action<ScenePackage> SCENE_World => (pck) =>
        {
            RunScene(pck,
                () => WorldSceneController.SetupScene(pck.ctx_rationale ?? SB.Rationale, pck),
                () => WorldSceneController.ExecuteFrame(WorldSceneController.rat ?? SB.Rationale, pck));
        };

        public Action<ScenePackage> SCENE_Battle => (pck) =>
        {
            var rat = pck.ctx_rationale ?? SB.Rationale;
            RunScene(pck,
                () => BattleSceneController.SetupScene(pck, rat),
                () => BattleSceneController.ExecuteFrame(pck, rat));
        };

        /// <summary>
        /// Shows the stance menu of a core battle and keeps the chosen stance for the next round.
        /// </summary>
        public Action<ScenePackage> SCENE_CoreBattleStanceSelect => (pck) =>
        {
            RunScene(pck, () =>
            {
                var menu = new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_CoreBattleMenu" };
                ActionFactory.RequestTransition(menu);
                ActionFactory.WaitForTransitionQueue();
                if (CoreBattleContext.Instance != null && menu.fn_output is string stance)
                    CoreBattleContext.Instance.PlayerStance = (CoreBattleStance)Enum.Parse(typeof(CoreBattleStance), stance);
            }, null);
        };

        /// <summary>
        /// Title menu: Continue loads the saved state, New Game starts a new simulation in the
        /// world, Options opens the options box that Escape opens. Any choice but Continue and New
        /// Game shows the menu again.
        /// </summary>
        public Action<ScenePackage> SCENE_MainMenu => (pck) =>
        {
            RunScene(pck, null, () =>
            {
                var menu = new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_GameSelectMenu" };
                ActionFactory.RequestTransition(menu);
                ActionFactory.WaitForTransitionQueue();
                if (!IsCurrent(pck)) return;

                switch (menu.fn_output as string)
                {
                    case "Continue":
                        ActionFactory.RequestTransition(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_LoadState" });
                        // The load's screen ends before the load hands over to the world, so the
                        // menu waits for the world to take over, or for the error screen of a load
                        // that failed.
                        while (IsCurrent(pck) && ActionFactory.CurrentTransition != "TR_ErrorMessage") Thread.Sleep(26);
                        break;
                    case "New Game":
                        GameEngine.InitializeNewSimulation();
                        var rat = SB.Rationale;
                        rat.State.Context = GameContext.WORLD;
                        ActionFactory.ScheduleContextTransition(rat);
                        break;
                    case "Options":
                        Rendering.AlwaysOnTop.SendKey(ConsoleKey.Escape);
                        break;
                }
                ActionFactory.WaitForTransitionQueue();
            });
        };

        /// <summary>
        /// Plays the intro animation, then hands over to the title menu.
        /// </summary>
        public Action<ScenePackage> SCENE_Intro => (pck) =>
        {
            RunScene(pck, () =>
            {
                ActionFactory.RequestTransition(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_PlayAnimation", ctx_payload = Path.Combine(Globals.animDir, "INTRO.txt") });
                ActionFactory.WaitForTransitionQueue();
                var rat = pck.ctx_rationale ?? SB.Rationale;
                rat.State.Context = GameContext.MAINMENU;
                ActionFactory.ScheduleContextTransition(rat, true);
            }, null);
        };

        /// <summary>
        /// The firmware screen: plays the BIOS music and holds the foreground until another scene
        /// replaces it.
        /// </summary>
        public Action<ScenePackage> SCENE_Bios => (pck) =>
        {
            RunScene(pck, () => MusicLogic.PlayMusic("ExternalBIOS"), null);
        };

        static bool IsCurrent(ScenePackage pck) => ActionFactory.CurrentForeground == pck.Name && ActionFactory.CurrentForegroundPackage == pck;

        /// <summary>
        /// Runs setup once, then one frame every 26 ms while the scene is the current foreground.
        /// </summary>
        static void RunScene(ScenePackage pck, Action setup, Action frame)
        {
            try
            {
                pck.fn_running = true;
                setup?.Invoke();
                while (IsCurrent(pck))
                {
                    frame?.Invoke();
                    Thread.Sleep(26);
                }
            }
            catch (Exception ex)
            {
                ErrorLogic.Throw(ex);
            }
            finally
            {
                pck.fn_running = false;
            }
        }
    }
}
