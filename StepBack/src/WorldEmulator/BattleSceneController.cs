/*
 * Drives the battle screen frame by frame: it turns key input into confirmed battle actions, moves
 * the battle workflow forward and redraws the panels and party portraits onto one character layer.
 * SetupScene runs first; it creates that layer and builds the panels. ExecuteFrame then runs every
 * frame. Most state sits in static fields shared with the main render loop. That includes the
 * current Rationale and a redraw delegate, which InitScene sets and BattleForceUpdate invokes.
 * UpdateScene decides whether an action panel exists, and that choice picks which branch
 * ExecuteFrame takes: player input, or advancing without input.
 */
using System.Linq;
using System.Text;
using System.Drawing;
using System.Collections.Generic;

using StepBack.Models;
using StepBack.Rendering;
using StepBack.ActionFactories;
using StepBack.Rendering.ConsoleControls;

namespace StepBack.WorldEmulator
{
    public static class BattleSceneController
    {
        /// <summary>
        /// Both panels are rebuilt rather than edited in place: the context panel by InitScene and
        /// the info panel by every UpdateInfoBox call.
        /// </summary>
        public static ConsoleTextPanel battleContextPanel;
        public static ConsoleTextPanel infoPanel;

        /// <summary>
        /// Null whenever the battle context has no battle menu; ExecuteFrame reads null as "no
        /// player choice pending" and _DrawScene then draws an empty bordered box in its place.
        /// </summary>
        public static BattleActionPanel ActionPanel;
        public static BattlePortraitFriendly FriendlyParty0;
        public static BattlePortraitFriendly FriendlyParty1;
        public static BattlePortraitFriendly FriendlyParty2;

        public static BattlePortraitEnemy EnemyParty0;
        public static BattlePortraitEnemy EnemyParty1;
        public static BattlePortraitEnemy EnemyParty2;

        public static CharLayer WorkLayer;

        /// <summary>
        /// Volatile because these are read from the main rendering loop as well as from battle
        /// code; rat and pointer are assigned by InitScene.
        /// </summary>
        public static volatile Rationale rat;
        public static volatile ScenePackage pck;
        public static volatile System.Action pointer;

        /// <summary>
        /// The order matters: UpdateScene builds the action and info panels, and InitScene builds
        /// the context panel and portraits that _DrawScene reads. The first draw skips the layer
        /// reset because the layer was just created.
        /// </summary>
        public static void SetupScene(ScenePackage pck, Rationale rat)
        {
            WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();
            // Registers the new layer as a foreground layer to keep, through ActionFactory.
            ActionFactory.KeepTheseForegroundLayers(new IRasterizable[] { WorkLayer });

            BackgroundsLogic.UpdateBackground(rat);

            BattleWorkFlow.ResetBattleVariables(rat);
            UpdateScene(rat);
            InitScene(rat);
            DrawScene(false);
        }

        /// <summary>
        /// The rat parameter hides the static field, so assigning a confirmed Rationale here only
        /// changes this call's copy; the static field is refreshed later by InitScene.
        /// </summary>
        public static void ExecuteFrame(ScenePackage pck, Rationale rat)
        {
            var redrawAfter = false;
            var keepGoing = false;
            // This branch runs only when a key arrived and a player menu is open; the input is
            // consumed below whether or not the key produced an action.
            if (ActionPanel != null && pck.fn_input.HasValue)
            {
                rat.Refresh();

                ActionPanel.EvalConsoleKey(pck.fn_input.Value);
                if (ActionPanel.ActionOut != null)
                {
                    Rendering.Sound.SfxLogic.FireSfx("Menu_Action");
                    var finAction = BattleWorkFlow.GetFriendlysTurn(rat.State);

                    // A non-null result is a new Rationale, and the flow carries on with it. A
                    // null result means the friendly still has choices to make, so keepGoing
                    // regenerates the menu for whichever friendly's turn it now is.
                    var nrat = BattleWorkFlow.ConfirmUserActions(finAction, ActionPanel.ActionOut);
                    if (nrat != null)
                    {
                        rat = nrat;
                        BattleWorkFlow.MaxWaiters(rat);
                    }
                    else keepGoing = true;
                    redrawAfter = true;
                }
                pck.fn_input = null;
                if (keepGoing)
                {
                    var currentFriendly = BattleWorkFlow.GetFriendlysTurn(rat.State);
                    rat.BattleCtx.GenerateBattleMenu(rat.State, currentFriendly);
                }
                // If the confirmed action moved the game out of BATTLE, a context transition is
                // scheduled instead of a redraw. COREBATTLE returns at once, which also skips the
                // battle check and the redraw below.
                if (rat.State.Context == GameContext.BATTLE)
                {
                    UpdateInfoBox(rat);
                    DrawScene();
                } else if (rat != null)
                {
                    //NOTE CHECK IF THERE IS PENDING TRANSITIONS BECAUSE THIS CAN INTERFERE
                    //WITH BATTLE BECAUSE BATTLE IS DEPENDENT ON THE FINISH OF TRANSITIONS
                    string trans = "TR_ScheduleTransition";
                    string trans2 = "TR_ScheduleTransitionInstant";
                    string mp    = "TR_ExecuteMicroprogram";
                    if (rat.State.Context == GameContext.COREBATTLE) return;
                    List<ScenePackage> pckg = ActionFactory.RequestedTransitionQueue.ToList();
                    // A transition is scheduled only if none of the three named transition kinds
                    // is running or already queued, so one battle exit never queues two
                    // transitions.
                    if (
                        ActionFactory.CurrentTransition != trans && ActionFactory.CurrentTransition != trans2 && ActionFactory.CurrentTransition != mp &&
                        !pckg.Any(it => it.Name == mp) && !pckg.Any(it => it.Name == trans) && !pckg.Any(it => it.Name == trans2))
                        ActionFactory.ScheduleContextTransition(rat);
                }
            } else
            {
                // With no action panel there is no player choice to wait for, so every frame calls
                // ConfirmUserActions with no friendly and no action to let the workflow advance on
                // its own.
                if (ActionPanel == null)
                {
                    var nrat = BattleWorkFlow.ConfirmUserActions(null, null);
                    if (nrat != null)
                    {
                        rat = nrat;
                        BattleWorkFlow.MaxWaiters(rat);
                    }
                    else keepGoing = false;
                    redrawAfter = true;
                }
            }

            if (rat.State.Context == GameContext.BATTLE)
            {
                // The battle check waits for queued transitions. It is skipped while a friendly is
                // still choosing or a context transition is in progress, so the outcome is never
                // decided in the middle of a turn. The wait may outlast the battle (the transition
                // that ends it), so the check reads the state as it is after the wait.
                ActionFactory.WaitForTransitionQueue();
                rat.Refresh();
                if (!keepGoing && rat.State.Context == GameContext.BATTLE && !ActionFactory.InContextTransition())
                    BattleWorkFlow.BattleCheck(rat);
            }

            // The full rebuild runs only after an action was confirmed, or after the workflow
            // advanced, and only if the battle continues; UpdateScene may create or drop the
            // action panel for the next turn.
            if (redrawAfter && rat.State.Context == GameContext.BATTLE)
            {
                rat.Refresh();
                UpdateScene(rat);
                InitScene(rat);
                _DrawScene();
            }
        }

        /// <summary>
        /// NOTE NO DrawScene() -> set pointer directly for render update until pressing a key/action in battle
        /// THIS IS A USEFUL FUNCTION BECAUSE EXTERNAL SCRIPTS CAN UPDATE BATTLE STATE
        /// BUT THE UI WONT DIRECTLY UPDATE
        /// THEREFORE SCRIPTS SHOULD CALL THIS TO UPDATE DIRECTLY FROM THE MAIN RENDERING LOOP ONLY
        /// </summary>
        public static void BattleForceUpdate(Rationale _rat = null, bool force = false)
        {
            // Here rat is the static field. When it is null it takes SB.Rationale and ignores
            // _rat; otherwise a given _rat replaces it and no argument means a refresh.
            if (rat == null) rat = SB.Rationale;
            else if (_rat != null) rat = _rat;
            else rat.Refresh();
            // && binds before ||, so the call returns when there is no Rationale, or when the
            // context is not BATTLE and force is false. pointer stays null until InitScene first
            // runs.
            if (rat == null || rat.State.Context != GameContext.BATTLE && !force) return;
            pointer?.Invoke();
        }

        /// <summary>
        /// NOTE THIS IS THE FUNCTION CALLED FROM THE MAIN LOOP
        /// BATTLE FORCE UPDATE IS USED TO ONLY SET THE POINTER
        /// </summary>
        private static void InvokeBattleForceUpdate()
        {
            InitScene(rat);
            _DrawScene();
        }

        public static void InitScene(Rationale _rat)
        {
            rat = _rat;

            pointer = () => InvokeBattleForceUpdate();

            var controlEntity = rat.GameCtx.GetControlEntity();

            //set battle context
            Element terr = controlEntity.WorldHold.GetElement();
            var enemies = new StringBuilder();

            // Builds the enemy list text from the non-null slots. Three enemies A, B, C give "[A],
            // [B] and [C]". Two give "[A], [B]", because " and " needs more than two. One gives
            // "[A]", and none gives an empty list.
            var allEnemies = new List<WorldEntity>();
            if (rat.GameCtx.EnemyParty[0] != null) allEnemies.Add(rat.GameCtx.EnemyParty[0]);
            if (rat.GameCtx.EnemyParty[1] != null) allEnemies.Add(rat.GameCtx.EnemyParty[1]);
            if (rat.GameCtx.EnemyParty[2] != null) allEnemies.Add(rat.GameCtx.EnemyParty[2]);
            for (int i = 0; i < allEnemies.Count; i++)
            {
                if (i == 0)
                {
                    enemies.Append($"[{allEnemies[i].GetName(false)}]");
                }
                else
                {
                    if (i == allEnemies.Count - 1 && allEnemies.Count > 2)
                    {
                        enemies.Append($" and [{allEnemies[i].GetName(false)}]");
                    }
                    else
                    {
                        enemies.Append($", [{allEnemies[i].GetName(false)}]");
                    }
                }
            }

            var roadBattleStr = $"{terr} Terrain Battle with {enemies}";

            battleContextPanel = new ConsoleTextPanel(44, 5, roadBattleStr, '╬', 0, false);

            // Portraits are made for all three slots in each party, even when a slot is null, and
            // the constructors receive that null as it is.
            FriendlyParty0 = new BattlePortraitFriendly(rat.GameCtx.FriendlyParty[0]);
            FriendlyParty1 = new BattlePortraitFriendly(rat.GameCtx.FriendlyParty[1]);
            FriendlyParty2 = new BattlePortraitFriendly(rat.GameCtx.FriendlyParty[2]);

            EnemyParty0 = new BattlePortraitEnemy(rat.GameCtx.EnemyParty[0]);
            EnemyParty1 = new BattlePortraitEnemy(rat.GameCtx.EnemyParty[1]);
            EnemyParty2 = new BattlePortraitEnemy(rat.GameCtx.EnemyParty[2]);

            ColorLogic.UpdateColor(rat);
            Rendering.Sound.MusicLogic.UpdateMusic(rat);
        }

        public static void ResetActionPanel(Rationale rat)
        {
            ActionPanel = new BattleActionPanel(44, 8, rat, '╬');
        }

        /// <summary>
        /// force builds an action panel even when there is no battle menu. While a panel exists,
        /// key repeat is turned off so one held key does not fire menu actions over and over; the
        /// neverRepeatKeys option leaves the flag untouched.
        /// </summary>
        public static void UpdateScene(Rationale rat, bool force=false)
        {
            if (rat.BattleCtx == null) rat.Refresh();
            if (force || ((rat.BattleCtx != null) && rat.BattleCtx.BattleMenu != null) )
            {
                if (!Program.neverRepeatKeys)
                    Globals.Flags.EvaluateRepeatingKeys = false;
                ResetActionPanel(rat);
            } else
            {
                if (!Program.neverRepeatKeys)
                    Globals.Flags.EvaluateRepeatingKeys = true;
                ActionPanel = null;
            }
            UpdateInfoBox(rat);
            ColorLogic.UpdateColor(rat);
            Rendering.Sound.MusicLogic.UpdateMusic(rat);
        }

        public static void UpdateInfoBox(Rationale rat)
        {
            // The info text shows the focused control's current option as "<name> description";
            // when that option's item is not a MenuItem, the description part is empty.
            var ActionPanelHover = ActionPanel?.FocusedControl;
            if (ActionPanelHover != null)
            {
                var lookedAt = ActionPanelHover.GetCurrentOption();
                var infoStringBuilder = $"<{lookedAt.Item1}> " + ((lookedAt.Item2 as MenuItem)?.Description);
                infoPanel = new ConsoleTextPanel(44, 8, infoStringBuilder, '╬', 1, false);
            } else
            {
                var infoStringBuilder = "";
                infoPanel = new ConsoleTextPanel(44, 8, infoStringBuilder, '╬', 1, false);
            }
        }

        /// <summary>
        /// Puts diamond markers at both ends of row 1 and of the last row. It writes into the
        /// arrays it is passed and returns the same reference, so it needs at least two rows. The
        /// enemy version below marks row 0 and the second-to-last row instead.
        /// </summary>
        public static char[][] HighlightCharacterFriendly(char[][] charDraw)
        {
            char[] l1 = charDraw[1];
            char[] l2 = charDraw[charDraw.Length - 1];
            l1[0] = '♦';
            l1[l1.Length - 1] = '♦';
            l2[0] = '♦';
            l2[l2.Length - 1] = '♦';
            return charDraw;
        }

        public static char[][] HighlightCharacterEnemy(char[][] charDraw)
        {
            char[] l1 = charDraw[0];
            char[] l2 = charDraw[charDraw.Length - 2];
            l1[0] = '♦';
            l1[l1.Length - 1] = '♦';
            l2[0] = '♦';
            l2[l2.Length - 1] = '♦';
            return charDraw;
        }

        /// <summary>
        /// Normally draws while holding the engine's DrawCollisionLock; when the
        /// Bug_DrawColorsDesync flag is set it draws without the lock.
        /// </summary>
        public static void DrawScene(bool reset = true)
        {
            if (Globals.Jank.Bug_DrawColorsDesync)
            {
                _DrawScene(reset);
            }
            else
            {
                lock (Game.GameEngine.DrawCollisionLock)
                {
                    _DrawScene(reset);
                }
            }
        }

        public static void _DrawScene(bool reset = true)
        {
            if (reset) WorkLayer.ResetLayer();

            // Coloring is unfrozen before anything is written, so the panels drawn in this pass
            // get their colors.
            ColorGrid.FreezeColoring = false;

            char[][] ctxDrawn = battleContextPanel.GetRaster();
            WorkLayer.WriteText(ctxDrawn, BattleLocations.battleContextPanelLocation);

            // Valor is drawn as tally marks: each 25 becomes '◘', each 5 of what remains becomes
            // '♦' and each leftover point becomes '☼'. For 37 that is one ◘ (12 left), two ♦ (2
            // left) and two ☼, so "◘♦♦☼☼". A value of zero or less draws nothing.
            var SB = new StringBuilder();
            int Valor = ValorSystem.CurrentValorLevel;
            while (Valor >= 25)
            {
                Valor -= 25;
                SB.Append('◘');
            }
            while (Valor >= 5)
            {
                Valor -= 5;
                SB.Append('♦');
            }
            for (int i = 0; i < Valor; i++)
                SB.Append('☼');
            var valorPoint = new Point(BattleLocations.battleContextPanelLocation.X + 2, BattleLocations.battleContextPanelLocation.Y + 4);
            WorkLayer.WriteText(SB.ToString(), valorPoint);

            char[][] infoBoxDrawn = infoPanel.GetRaster();
            Point infoLocPoint = BattleLocations.infoPanelLocation;
            WorkLayer.WriteText(infoBoxDrawn, infoLocPoint);

            if (ActionPanel != null)
            {
                char[][] actionDrawn = ActionPanel.GetRaster();
                Point actionLocPoint = BattleLocations.ActionPanelLocation;
                WorkLayer.WriteText(actionDrawn, actionLocPoint);
            } else
            {
                // A blank 44 by 8 bordered box, the same size as the action panel made in
                // ResetActionPanel, so the area left by an old menu is overwritten.
                char[][] actionDrawn = Helpers.AsciiHelpers.GetFilled2dCharArrayWithBorder(44, 8, ' ', '╬');
                Point actionLocPoint = BattleLocations.ActionPanelLocation;
                WorkLayer.WriteText(actionDrawn, actionLocPoint);
            }

            var pos1 = BattleLocations.FriendlyParty0Position;
            var pos2 = BattleLocations.FriendlyParty1Position;
            var pos3 = BattleLocations.FriendlyParty2Position;
            var pos4 = BattleLocations.EnemyParty0Position;
            var pos5 = BattleLocations.EnemyParty1Position;
            var pos6 = BattleLocations.EnemyParty2Position;
            // Friendly portraits are given the current Rationale when they draw; enemy portraits
            // draw from what they received when they were built.
            var drawn1 = FriendlyParty0.GetRaster(rat);
            var drawn2 = FriendlyParty1.GetRaster(rat);
            var drawn3 = FriendlyParty2.GetRaster(rat);
            var drawn4 = EnemyParty0.GetRaster();
            var drawn5 = EnemyParty1.GetRaster();
            var drawn6 = EnemyParty2.GetRaster();
            WorkLayer.WriteText(drawn1, pos1);
            WorkLayer.WriteText(drawn2, pos2);
            WorkLayer.WriteText(drawn3, pos3);
            WorkLayer.WriteText(drawn4, pos4);
            WorkLayer.WriteText(drawn5, pos5);
            WorkLayer.WriteText(drawn6, pos6);
        }
    }
}
