/*
 * Runs the world scene: each frame's key becomes a party move or an action-panel choice, and then
 * the map of entities around the party is redrawn with colours and a facing marker. ExecuteFrame
 * handles input and decides whether to draw. SetupScene and InitScene prepare the layers, and
 * WorldForceUpdate reaches the drawer through the pointer delegate that InitScene installs. All
 * state lives in static fields shared by these methods. DrawScene builds each frame in TempLayer
 * and then copies it to WorkLayer. When the party has changed area, it instead packs the old and
 * new screens into a scroll transition, and code queued behind that transition finishes the draw.
 */
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Drawing;
#pragma warning disable CA1416
#pragma warning disable CS8602 // Dereference of a possibly null reference.
#pragma warning disable CS8604 // Possible null reference argument.

namespace StepBack.WorldEmulator
{
    public static class WorldSceneController
    {
        /// <summary>
        /// The layer the scene is shown on; InitScene replaces it with a new layer each time it
        /// runs.
        /// </summary>
        public static CharLayer WorkLayer = null;
        /// <summary>
        /// Off-screen raster and layer, created once and reused; every draw is built here before
        /// reaching WorkLayer.
        /// </summary>
        public static Raster TempRaster = null;
        public static CharLayer TempLayer = null;

        /// <summary>
        /// Screen and colours captured just before a redraw after the party changes area; they
        /// become the outgoing picture of the scroll transition.
        /// </summary>
        public static char[][] prevScreen = null;
        public static (ConsoleColor[][] back, ConsoleColor[][] front) prevScreenColors = (null, null);

        /// <summary>
        /// Set by ExecuteFrame when the party changed area, and cleared by the code _DrawScene
        /// queues after the transition. While it is set, the controlled entity's glyph isn't drawn
        /// and colours go to the work grids.
        /// </summary>
        public static bool doScrollTransition = false;

        /// <summary>
        /// Direction of the scroll transition: taken from the pressed arrow, or on Backspace from
        /// the flip of the last direction key.
        /// </summary>
        public static ConsoleKey scrollDirection = ConsoleKey.Enter;

        /// <summary>
        /// Colour grids taken from ColorGrid.GetColorBackup at the start of each draw; the scroll
        /// branch colours into them and hands them to the transition as the incoming colours.
        /// </summary>
        public static ConsoleColor[][] workGridBack = null;
        public static ConsoleColor[][] workGridFront = null;

        /// <summary>
        /// Non-null while the action menu is open; it then receives every key and is overlaid on
        /// the map.
        /// </summary>
        public static WorldActionPanel ActionPanel = null;

        /// <summary>
        /// True when the controlled entity's character identity is named Ghost; the facing marker
        /// then stays on its own cell.
        /// </summary>
        public static bool ghost = false;

        /// <summary>
        /// Marked volatile, so each read fetches the current value; ExecuteFrame, InitScene,
        /// SetupScene, WorldForceUpdate and _DrawScene all overwrite rat and pck with their
        /// arguments.
        /// </summary>
        public static volatile Rationale rat = null;
        public static volatile ScenePackage pck = null;

        /// <summary>
        /// Set by InitScene; until then WorldForceUpdate does nothing past its checks.
        /// </summary>
        public static volatile Action pointer = null;

        /// <summary>
        /// While set, the scroll transition is not requested, though its follow-up code is still
        /// queued.
        /// </summary>
        public static volatile bool Teleporting = false;
        /// <summary>
        /// True only while ExecuteFrame's first key switch runs.
        /// </summary>
        public static volatile bool currentlyExecutingKeys = false;
        internal static void ExecuteFrame(Rationale _rat, ScenePackage _pck)
        {
            rat = _rat;
            pck = _pck;

            bool justDrawin = false;

            // A frame requested elsewhere is consumed once and forces a draw even without input.
            if (Program.nodeRequestFrame) 
            {
                Program.nodeRequestFrame = false;
                justDrawin = true;
            }

            // Captured before the key is applied so the location can be compared after the move.
            var partyLoc = rat.GameCtx.CurrentPartyLocation;

            // Keys are only handled outside transitions; otherwise fn_input isn't cleared and
            // stays pending for a later frame.
            if (pck.fn_input is not null and var input && ActionFactory.NotInTransition)
            {
                if (!Globals.Jank.Bug_WorldStepRatRefresh) rat.Refresh();

                // With the menu open the key goes only to the panel. Once the panel yields an
                // action, the action is confirmed for the controlled entity. If that returns a
                // Rationale, the party is moved into it with Enter, and then the panel closes.
                if (ActionPanel != null)
                {
                    ActionPanel.EvalConsoleKey(pck.fn_input.Value);
                    if (ActionPanel.ActionOut != null)
                    {
                        SfxLogic.FireSfx("Menu_Action");
                        var tarEntity = rat.GameCtx.GetControlEntity();
                        Rationale newTarget = LocalWorldWorkFlow.ConfirmUserActions(tarEntity, ActionPanel.ActionOut);
                        if (newTarget != null) rat = WorldManipulation.EvalMoveParty(newTarget, ConsoleKey.Enter);
                        else rat.Refresh();

                        // Turns key repeat back on after Enter turned it off to open the menu,
                        // unless repeating is disabled program-wide.
                        if (!Program.neverRepeatKeys) Globals.Flags.EvaluateRepeatingKeys = true;
                        ActionPanel = null;

                        justDrawin = true;
                    }

                    pck.fn_input = null;
                }
                else
                {
                    currentlyExecutingKeys = true;
                    if (pck.fn_input != null)
                        switch (pck.fn_input)
                        {
                            case ConsoleKey.LeftArrow:
                            case ConsoleKey.RightArrow:
                            case ConsoleKey.UpArrow:
                            case ConsoleKey.DownArrow:
                            case ConsoleKey.Backspace:
                                // Arrows and Backspace all go through EvalMoveParty, whose
                                // returned Rationale is used from here on; nothing moves when the
                                // state forbids it.
                                if (rat.State.Facts.CanMoveParty)
                                {
                                    rat = WorldManipulation.EvalMoveParty(rat, pck.fn_input.Value);
                                    SfxLogic.FireSfx("World_Move");
                                }
                                break;
                            case ConsoleKey.Enter:
                                // Key repeat stays off until the panel yields an action, and the
                                // colours are backed up before the menu can open.
                                if (!Program.neverRepeatKeys) Globals.Flags.EvaluateRepeatingKeys = false;
                                ColorGrid.SetNextColorBackup();
                                if (rat.State.Facts.CanUseMenu)
                                {
                                    ActionPanel = new WorldActionPanel(44, 8, rat, '╬');
                                }
                                break;
                        }
                    currentlyExecutingKeys = false;

                    // The second switch reads the refreshed state because the move may have
                    // changed context. Backspace out of a non-world context schedules a context
                    // transition, while in the world it sets the scroll opposite to the last
                    // direction key.
                    rat.Refresh();
                    if (pck.fn_input != null)
                        switch (pck.fn_input)
                        {
                            case ConsoleKey.Backspace:
                                if (rat.State.Context != GameContext.WORLD)
                                {
                                    ActionFactory.ScheduleContextTransition(rat, false, false);
                                }
                                else scrollDirection = GameEngine.FlipConsoleKey(rat.GameCtx.LastDirectionKey);
                                break;
                            case ConsoleKey.LeftArrow:
                            case ConsoleKey.RightArrow:
                            case ConsoleKey.UpArrow:
                            case ConsoleKey.DownArrow:
                                scrollDirection = pck.fn_input.Value;
                                break;
                        }
                }

                pck.fn_input = null;
                justDrawin = true;

                // Returns without drawing if the move left no Rationale or game context.
                if (rat == null) return;
                if (rat.GameCtx == null) return;

                var newPartyLoc = rat.GameCtx.CurrentPartyLocation;
               
                // Only sX, sY, wX and wY are compared, so a step that changes lX or lY alone never
                // starts a scroll.
                bool partyLocDiff = partyLoc.sX != newPartyLoc.sX || partyLoc.sY != newPartyLoc.sY || partyLoc.wX != newPartyLoc.wX || partyLoc.wY != newPartyLoc.wY;
                if (partyLocDiff && rat.State.Context == GameContext.WORLD && !ActionFactory.InContextTransition())
                {
                    // WorkLayer still holds the old picture here, so it is saved as the outgoing
                    // screen before the redraw replaces it.
                    prevScreen = WorkLayer.GetRaster();
                    prevScreenColors = ColorGrid.GetColorBackup();
                    doScrollTransition = true;
                }
            }


            // Nothing is drawn while in a cavern or in the DRONE context.
            if (justDrawin && !CavernWorkFlow.IsInCavern)
            {
                rat.Refresh();
                if (rat.State.Context != GameContext.DRONE) DrawScene(rat, pck);
            }


            rat?.Refresh();
        }

        /// <summary>
        /// Installs the pointer used by WorldForceUpdate and creates a fresh WorkLayer on the
        /// package's raster. The previous layer's text is carried over unless Bug_DrawFlicker is
        /// set. TempRaster and its transparent layer are built only on first use, sized to
        /// Globals.raster.
        /// </summary>
        internal static void InitScene(Rationale _rat, ScenePackage _pck)
        {
            rat = _rat;
            pck = _pck;
            pointer = new Action(() => InvokeWorldForceUpdate());
            var previousLayer = WorkLayer;
            WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
            if (previousLayer != null && !Globals.Jank.Bug_DrawFlicker) WorkLayer.WriteText(previousLayer.GetRaster());
            ActionFactory.KeepTheseForegroundLayers(WorkLayer);
            ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = GameEngine.Background_SubRaster, Name = "BG_Empty" });
            if (TempRaster == null)
            {
                TempRaster = new(Globals.raster.Width, Globals.raster.Height);
                TempLayer = TempRaster.AddNewLayer<CharLayer>();
                TempLayer.SetTransparent();
            }

            ghost = rat.GameCtx.GetControlEntity().CharacterIdentity?.Name == "Ghost";
        }

        /// <summary>
        /// Order matters: InitScene installs the layers and pointer, UpdateScene sets the
        /// background, colours and header, and only then is the scene drawn.
        /// </summary>
        internal static void SetupScene(Rationale _rat, ScenePackage _pck)
        {
            rat = _rat;
            pck = _pck;

            InitScene(rat, pck);
            UpdateScene(rat);
            DrawScene(rat, pck);
        }
        private static void UpdateScene(Rationale _rat)
        {
            rat = _rat;
            BackgroundsLogic.UpdateBackground(rat);
            ColorLogic.UpdateColor(rat);
            AlwaysOnTop.UpdateHeader(rat);
        }
        /// <summary>
        /// Falls back to SB.Rationale when none is passed, and skips unless in the WORLD context or
        /// forced. If no package is passed, the current one is kept and its ctx_rationale updated;
        /// if neither exists, pck ends up null.
        /// </summary>
        public static void WorldForceUpdate(Rationale _rat = null, ScenePackage _pck = null, bool force = false)
        {
            rat = _rat;
            if (rat == null) rat = SB.Rationale;
            else rat.Refresh();
            if (rat.State.Context != GameContext.WORLD && !force) return;
            if (pck is not null and var temp_pck)
            {
                if (_pck is null and var new_pck)
                {
                    _pck = pck;
                    pck.ctx_rationale = rat;
                }
            }
            pck = _pck;

            pointer?.Invoke();
        }

        /// <summary>
        /// Reinitialises the layers unless world drawing is suspended, then draws without taking
        /// DrawCollisionLock.
        /// </summary>
        private static void InvokeWorldForceUpdate()
        {
            if (!SceneForegroundActions.SuspendWorldDraw || Globals.Jank.Bug_WorldClearsBehindFloaters) InitScene(rat, pck);
            _DrawScene(rat, pck);
        }

        /// <summary>
        /// Holds GameEngine.DrawCollisionLock so draws from different callers don't interleave;
        /// with Bug_DrawColorsDesync set, the lock is skipped.
        /// </summary>
        public static void DrawScene(Rationale _rat, ScenePackage _pck, bool manualRequest = false)
        {
            if (Globals.Jank.Bug_DrawColorsDesync)
            {
                _DrawScene(_rat, _pck, manualRequest);

                return;
            }
            lock (GameEngine.DrawCollisionLock)
            {
                _DrawScene(_rat, _pck, manualRequest);
            }
        }

        /// <summary>
        /// Draws only in the WORLD context, and while SuspendWorldDraw is set only on manual
        /// request. InWorldDraw stays true until the finished frame reaches WorkLayer, either at
        /// the end here or in the code queued after a scroll transition.
        /// </summary>
        public static void _DrawScene(Rationale _rat, ScenePackage _pck, bool manualRequest = false)
        {

            if (_rat == null || _rat.State.Context != GameContext.WORLD) return;

            if (SceneForegroundActions.SuspendWorldDraw && !manualRequest) return;

            rat = _rat;
            pck = _pck;
            SceneForegroundActions.InWorldDraw = true;


            var dLvl = pck.ctx_payload as DisplayLevel?;
            TempLayer.ResetLayer();
            var layer = TempLayer;
            var sizeBig = new Size(23, 9);
            var sizeMid = new Size(16, 7);
            var sizeSml = new Size(13, 5);
            Size size;
            Size entitySize;
            DisplayLevel dL;
            Size glyphSize;
            Size offset;

            // The display level picks the viewport inversely: BIG glyphs get the 13×5 grid, SML
            // glyphs the 23×9 one, and any other level, including none, gets MID with 16×7. The
            // offset is the grid's top-left margin in characters.
            if (dLvl != null && dLvl == DisplayLevel.BIG)
            {
                size = sizeSml;
                dL = DisplayLevel.BIG;
                glyphSize = EntityAvatar.GetGlyphSize(dL);
                offset = new Size(2, 3);
                entitySize = sizeSml;
            }
            else if (dLvl != null && dLvl == DisplayLevel.SML)
            {
                size = sizeBig;
                dL = DisplayLevel.SML;
                glyphSize = EntityAvatar.GetGlyphSize(dL);
                offset = new Size(3, 1);
                entitySize = sizeBig;
            }
            else
            {
                size = sizeMid;
                dL = DisplayLevel.MID;
                glyphSize = EntityAvatar.GetGlyphSize(dL);
                offset = new Size(4, 1);
                entitySize = sizeMid;
            }

            var player = rat.GameCtx.GetControlEntity();

            Point? playerCheck = null;

            var colorBackup = ColorGrid.GetColorBackup();
            workGridBack = colorBackup.back;
            workGridFront = colorBackup.front;

            var grid = LocalViewport.GetViewport(rat, entitySize, null, true);
            var loc = rat.GameCtx.CurrentPartyLocation;
            var sect = rat.State.GetSector(loc.wX, loc.wY);

            for (int i = 0; i < entitySize.Height; i++)
            {
                for (int j = 0; j < entitySize.Width; j++)
                {
                    var entity = grid[i][j];
                    // Remembers the controlled entity's grid cell for the facing marker.
                    if (entity.Serial == player.Serial) playerCheck = new (j, i);
                    Glyph glyph = EntityAvatar.GetGlyph(entity, dL);
                    // Cell (j, i) is drawn at its glyph-sized slot plus the margin; for example,
                    // with MID's offset (4, 1) and a glyph W wide and H high, cell (2, 3) starts
                    // at (2W + 4, 3H + 1).
                    Point drawPoint = new Point(j * glyphSize.Width + offset.Width, i * glyphSize.Height + offset.Height);
                    // The WorldHold glyph is drawn first so the entity's own glyph lands on top of
                    // it.
                    if (entity.WorldHold is not null and var hold)
                    {
                        var holdGlyph = EntityAvatar.GetGlyph(hold, dL);
                        layer.DrawGlyph(holdGlyph, drawPoint);
                    }
                    var element = entity.GetElement();
                    var ctrl = entity.Serial == player.Serial;
                    var dontDrawOBJ = doScrollTransition && ctrl;
                    if (!dontDrawOBJ) layer.DrawGlyph(glyph, drawPoint);

                    // The controlled entity is coloured by the element of what it carries rather
                    // than by its own element.
                    if (ctrl) element = player.GetCarry().Element.Value;
                    var isWarp = entity.GetName() == "Entrance";
                    var colorTups = ColorLogic.GetWorldSceneColors(element, isWarp);
                    var colorTupsHold = colorTups;

                    bool useBackBlack = false;

                    // When the player holds something, its element supplies the colours for the
                    // controlled entity's uncoloured chars, and holding TerrainAir makes that
                    // background black.
                    if (player.WorldHold is not null and var playerHold)
                    {
                        if (!Globals.Jank.Bug_ControlIgnoreWorldHoldColor) colorTupsHold = ColorLogic.GetWorldSceneColors(player.WorldHold.GetElement());
                        if (player.WorldHold.GetEntity() is TerrainAir && !Globals.Jank.Bug_ControlIgnoreAirShowingAsBlack) useBackBlack = true;
                    }

                    var BlackWorld = entity.GetEntity() is TerrainAir;

                    // Colours are applied only when world colouring is on, the raster is visible,
                    // the sector isn't a paradox, no menu is open, and colour drawing isn't
                    // suspended or due to be cleared.
                    if (ColorGrid.ColorWorld && !_pck.Raster.IsHidden && !sect.IsParadox && ActionPanel is null && !ActionFactory.ClearColorsNextFullContextTransition && !SceneForegroundActions.SuspendWorldDrawColors)
                    {
                        // While scrolling, colours go into the work grids the transition will show
                        // rather than into the live colour grid, and only the controlled entity
                        // gets a front colour there.
                        if (doScrollTransition)
                        {
                            for (int colY = 0; colY < glyphSize.Height; colY++)
                            {
                                for (int colX = 0; colX < glyphSize.Width; colX++)
                                {
                                    // With corruption protection on, positions beyond a glyph's
                                    // actual rows or columns are skipped instead of indexed.
                                    if (Globals.Flags.CorruptionProtection)
                                    {
                                        if (colY >= glyph.charArrays.Length) continue;
                                        char[] temp = glyph.charArrays[colY];
                                        if (colX >= temp.Length) continue;
                                    }
                                    var chk = glyph.charArrays[colY][colX];
                                    // Because && binds tighter than ||, Bug_ColorExplosion colours
                                    // every char; otherwise air entities, '¶' chars and
                                    // Bug_ColorBlind get a black background.
                                    if (!BlackWorld && chk != '¶' && !Globals.Jank.Bug_ColorBlind || Globals.Jank.Bug_ColorExplosion)
                                    {
                                        int driftX = drawPoint.X + colX;
                                        int driftY = drawPoint.Y + colY;
                                        ConsoleColor? indexBack = colorTups.back;
                                        ConsoleColor? indexFront;
                                        if (!ctrl) indexFront = null;
                                        else indexFront = colorTups.front;
                                       ColorGrid.ColorizeRegion(driftX, driftY, indexBack, indexFront, workGridBack, workGridFront);
                                    }
                                    else
                                    {
                                        ColorGrid.ColorizeRegion(drawPoint.X + colX, drawPoint.Y + colY, ConsoleColor.Black, null, workGridBack, workGridFront);
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int colY = 0; colY < glyphSize.Height; colY++)
                            {
                                for (int colX = 0; colX < glyphSize.Width; colX++)
                                {
                                    if (Globals.Flags.CorruptionProtection)
                                    {
                                        if (colY >= glyph.charArrays.Length) continue;
                                        char[] temp = glyph.charArrays[colY];
                                        if (colX >= temp.Length) continue;
                                    }
                                    var chk = glyph.charArrays[colY][colX];
                                    if (!BlackWorld && chk != '¶' && !Globals.Jank.Bug_ColorBlind || Globals.Jank.Bug_ColorExplosion)
                                    {
                                       ColorGrid.ColorizeRegion(drawPoint.X + colX, drawPoint.Y + colY, colorTups.back, colorTups.front);
                                    }
                                    else
                                    {
                                        // Uncoloured chars of the controlled entity take the
                                        // hold's background, or black, with white text.
                                        if (ctrl)
                                        {
                                            ColorGrid.ColorizeRegion(drawPoint.X + colX, drawPoint.Y + colY, useBackBlack ? ConsoleColor.Black : colorTupsHold.back, ConsoleColor.White);
                                        }
                                        else
                                        {
                                            ColorGrid.ColorizeRegion(drawPoint.X + colX, drawPoint.Y + colY, ConsoleColor.Black, ConsoleColor.White);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Outside transitions the marker goes one step along the last arrow key, onto the cell
            // the controlled entity faces; a ghost's marker stays on its own cell.
            if (playerCheck is not null and var pL)
            {
                var playerDraw = playerCheck;
               if (playerDraw is Point playDraw && ActionFactory.NotInTransition) 
               { 
                  switch (rat.GameCtx.LastDirectionKey)
                  {
                        case ConsoleKey.LeftArrow:
                            playerDraw = new (playDraw.X - 1, playDraw.Y);
                            break;
                        case ConsoleKey.RightArrow:
                            playerDraw = new (playDraw.X + 1, playDraw.Y);
                            break;
                        case ConsoleKey.UpArrow:
                            playerDraw = new (playDraw.X, playDraw.Y - 1);
                            break;
                        case ConsoleKey.DownArrow:
                            playerDraw = new (playDraw.X, playDraw.Y + 1);
                            break;
                  }
               }
               if (ghost) playerDraw = pL;
                
               if (!ghost && playerDraw != null && ActionPanel == null)
                {
                    playerCheck = playerDraw;  
                }


                // The marker is drawn only when no scroll is running and the facing cell lies
                // within the viewport; each of the four corners of that cell's glyph slot gets a
                // '♦'.
                if (!doScrollTransition && playerDraw != null && entitySize.IsInbound(playerDraw.Value))
                {
                    Point playerPoint = new Point(playerDraw.Value.X * glyphSize.Width + offset.Width, playerDraw.Value.Y * glyphSize.Height + offset.Height);
                    layer.WriteChar('♦', playerPoint.X, playerPoint.Y);
                    layer.WriteChar('♦', playerPoint.X + (glyphSize.Width - 1), playerPoint.Y);
                    layer.WriteChar('♦', playerPoint.X, playerPoint.Y + (glyphSize.Height - 1));
                    layer.WriteChar('♦', playerPoint.X + (glyphSize.Width - 1), playerPoint.Y + (glyphSize.Height - 1));
                }
            }

            // A scroll starts only while the world scene is the current foreground; the payload
            // pairs the saved old screen with the newly built one and its work-grid colours.
            if (doScrollTransition && ActionFactory.CurrentForeground == "SCENE_World")
            {
                ScrollTransitionPayload payload = new ScrollTransitionPayload();
                payload.ScrollDirection = scrollDirection;
                payload.PrevScreenChar = prevScreen;
                payload.PrevScreenBackColor = prevScreenColors.back;
                payload.PrevScreenFrontColor = prevScreenColors.front;
                payload.NextScreenChar = TempLayer.GetRaster();
                payload.NextScreenBackColor = workGridBack;
                payload.NextScreenFrontColor = workGridFront;
                payload.colorize = !sect.IsParadox;
                var intermediateRaster = TempLayer.GetRaster();
                if (rat.State.Context != GameContext.WORLD) return;
                // The transition's ActionData writes the new picture into WorkLayer; while
                // teleporting, no transition is requested.
                if (!Teleporting) ActionFactory.RequestTransition(new ScenePackage()
                {
                    Name = "TR_Scroll",
                    ctx_payload = payload,
                    ActionData = new Action(() => { WorkLayer.WriteText(intermediateRaster); }),
                    Raster = GameEngine.Transition_SubRaster
                });

                // Runs after the transition: it clears the scroll flag, resets colours and redraws
                // normally, and that redraw also clears InWorldDraw.
                ActionFactory.AddCodeInTransitionQueue(new Action(()=> 
                { 
                    doScrollTransition = false;
                    ColorGrid.Reset();
                    _DrawScene(rat, pck);
                    AlwaysOnTop.UpdateHeader(rat);
                    SceneForegroundActions.InWorldDraw = false;
                }));
            }
            else
            {
                // Reached without a scroll, or when a scroll is pending but the world isn't the
                // foreground; the finished TempLayer frame is copied to WorkLayer in one go.
                WorkLayer.WriteText(TempLayer.GetRaster());
            }
            
            // The open menu is overlaid at (4, 21) over a 44×8 region, the size ExecuteFrame
            // creates it with, and coloured black and white.
            if (ActionPanel != null)
            {
                var panelOffsetX = 4;
                var panelOffsetY = 21;
                Point offsetPoint = new Point(panelOffsetX, panelOffsetY);
                var panelRaster = ActionPanel.GetRaster();
                WorkLayer.WriteText(panelRaster, offsetPoint);
                ColorGrid.ColorizeRegion(panelOffsetX, panelOffsetY, 44, 8, ConsoleColor.Black, ConsoleColor.White);
            }

            // During a scroll, the header update and the InWorldDraw reset are left to the queued
            // code.
            if (!doScrollTransition)
            {
                AlwaysOnTop.UpdateHeader(rat);
                SceneForegroundActions.InWorldDraw = false;
            }
        }
    }
}
