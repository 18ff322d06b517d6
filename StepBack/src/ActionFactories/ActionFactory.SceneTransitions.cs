/*
 * Runs the scene-change transitions, each exposed as a property that builds a fresh
 * Action<ScenePackage> on every read. The two scheduling actions map the current GameContext to a
 * foreground scene name. The instant one sets that scene at once. The other queues a transition
 * package whose ActionData swaps the foreground partway through the effect. The wormhole effects
 * draw a two-phase character flood on the package raster, paced by GameEngine.Frame, and keep
 * looping only while ActionFactory.CurrentTransition still holds their own name. Each action
 * clears CurrentTransition only when it still names that action. They share the one-shot flags
 * ClearColorsNextFullContextTransition and UseScreenshotNextFullContextTransaction, plus
 * TransitionScreenshot.
 */
#pragma warning disable SA1512
#pragma warning disable SA1513

using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using StepBack.Game;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using static StepBack.Game.GameEngine;
using ExecutableScenes = StepBack.ActionFactories.SceneForegroundActions;
using ExecutableTransitions = StepBack.ActionFactories.SceneTransitionActions;

namespace StepBack.ActionFactories;

#pragma warning disable SA1600

internal partial class SceneTransitionActions
{
#pragma warning restore SA1600

  /// <summary>
  /// Gets executes the schedule transition instant.
  /// </summary>
  /// <value>display the transition instantly and remove it.</value>
  public Action<ScenePackage> TR_ScheduleTransitionInstant
  {
    get
    {
      // The delegate does all its work inside try/catch, and any exception, including the NOT
      // IMPLEMENTED one below, is passed to ErrorLogic.Throw.
      return new Action<ScenePackage>((ScenePackage pck) =>
      {
        try
        {
          // When the package carries no rationale, the global SB.Rationale is used, so this action
          // can run with an empty package.
          var rat = pck.ctx_rationale ?? SB.Rationale;

          var gameCtx = rat.State.Context;
          var ctxString = default(string);

          // Scene names come from nameof on SceneForegroundActions members, so renaming a scene
          // keeps these strings in step. COREBATTLE is not listed here, so it falls to the default
          // branch and throws.
          switch (gameCtx)
          {
            case GameContext.BATTLE:
              ctxString = nameof(ExecutableScenes.SCENE_Battle);
              break;
            case GameContext.WORLD:
              ctxString = nameof(ExecutableScenes.SCENE_World);
              break;
            case GameContext.MAINMENU:
              ctxString = nameof(ExecutableScenes.SCENE_MainMenu);
              // Dropping the rationale for the main menu skips the spoils and music block below.
              // The menu scene is then set without ctx_rationale.
              rat = null;
              break;
            case GameContext.INTRO:
              ctxString = nameof(ExecutableScenes.SCENE_Intro);
              break;
            case GameContext.BIOS:
              ctxString = nameof(ExecutableScenes.SCENE_Bios);
              break;
            default:
              throw new Exception("NOT IMPLEMENTED");
          }

          if (rat != null)
          {
            var spoils = rat.State.Facts.Spoils > 0;
            // The bonus game is chosen only in WORLD, with positive spoils and zero enemy hits.
            // For example, Spoils 3 with EnemyHits 0 shows the bonus and then the spoils, and sets
            // no foreground. Spoils 3 with EnemyHits 2 shows the spoils and sets the World
            // foreground. Spoils 0 updates the music and sets the foreground.
            var instantBonus = gameCtx == GameContext.WORLD && spoils && rat.GameCtx.EnemyHits == 0;

            if (gameCtx == GameContext.WORLD && spoils)
            {
              if (instantBonus)
                LocalWorldWorkFlow.DisplayBonusGame(rat);

              LocalWorldWorkFlow.DisplaySpoils(rat);
            }
            else
            {
              // Music is updated only when spoils are not being displayed.
              MusicLogic.UpdateMusic(rat);
            }

            // After a bonus game the foreground is left as it is, so the World scene is not set
            // here.
            if(!instantBonus)
            ActionFactory.SetAnimatedForeground(new ScenePackage()
            {
              Raster = Foreground_SubRaster,
              Name = ctxString,
              ctx_rationale = rat
            });
          }
          else
          {
            ActionFactory.SetAnimatedForeground(new ScenePackage()
            {
              Raster = Foreground_SubRaster,
              Name = ctxString
            });
          }


          // This is a one-shot flag: after one reset to black and white it is cleared, so later
          // transitions keep their colors until someone sets it again.
          if (ActionFactory.ClearColorsNextFullContextTransition)
          {
            ColorLogic.SetWholeScreenColors(
              ConsoleColor.Black,
              ConsoleColor.White
              );

            ActionFactory.ClearColorsNextFullContextTransition = false;
          }

          // CurrentTransition is released only if it still names this action, so a transition
          // requested in the meantime is not cancelled.
          if (ActionFactory.CurrentTransition == "TR_ScheduleTransitionInstant")
            ActionFactory.CurrentTransition = null;
        }
        catch (Exception ex)
        {
          ErrorLogic.Throw(ex);
        }
      });
    }
  }

  /// <summary>
  /// Gets executes the scene schedule interval.
  /// </summary>
  /// <value>display the transition and schedule a scene.</value>
  public Action<ScenePackage> TR_ScheduleTransition
  {
    get
    {
      return new Action<ScenePackage>((ScenePackage pck) =>
      {
        try
        {
          // The string must match a property name exactly, including the TR_ScreehsnotWormHole
          // spelling, because it is used as the transition Name.
          var sWarp = ActionFactory.UseScreenshotNextFullContextTransaction ? "TR_ScreehsnotWormHole" : "TR_WormHole";
          // There is no SB.Rationale fallback here: a package without ctx_rationale fails on the
          // next line and ends up in ErrorLogic.Throw.
          var rat = pck.ctx_rationale;

          var gameCtx = rat.State.Context;

          var transitionString = default(string);
          var foregroundScene = default(string);

          var controlEntity = rat.GameCtx.GetControlEntity();
          var controlItems = controlEntity.GetItems();
          var currentLoc = controlEntity.Location;
          // The sector lookup runs before the switch for every context, so a control entity with a
          // location is needed even for menu, intro and BIOS transitions.
          var isParadox = rat.State.GetSector(currentLoc.wX, currentLoc.wY).IsParadox;

          switch (gameCtx)
          {
            case GameContext.BATTLE:
              transitionString = sWarp;
              foregroundScene = nameof(ExecutableScenes.SCENE_Battle);
              break;
            case GameContext.WORLD:
              transitionString = sWarp;

              // Returning to the world unlocks the battle flow, releases the music hold and resets
              // battle variables before any scene is queued.
              BattleWorkFlow.Locked = false;
              MusicLogic.HoldOnMusic(false);
              BattleWorkFlow.ResetBattleVariables(rat);

              // By the way, duty on paradox
              if (isParadox)
              {
                // A paradox sector replaces whichever wormhole variant was picked above with the
                // colored paradox one.
                transitionString = nameof(ExecutableTransitions.TR_ScreenshotWormHoleParadox);
              }

              foregroundScene = nameof(ExecutableScenes.SCENE_World);
              break;
            case GameContext.MAINMENU:
              transitionString = sWarp;
              foregroundScene = nameof(ExecutableScenes.SCENE_MainMenu);
              rat = null;
              break;
            case GameContext.INTRO:
              transitionString = nameof(ExecutableTransitions.TR_LineWipeScreen);
              foregroundScene = nameof(ExecutableScenes.SCENE_Intro);
              break;
            case GameContext.BIOS:
              transitionString = nameof(ExecutableTransitions.TR_LineWipeScreen);
              foregroundScene = nameof(ExecutableScenes.SCENE_Bios);
              break;
            // COREBATTLE leaves before any transition is requested or CurrentTransition is
            // touched.
            case GameContext.COREBATTLE:
              //By now, corebattle must never switch transitions
              return;
            default:
              throw new Exception("NOT IMPLEMENTED");
          }

          // The transition runs on Transition_SubRaster. ActionData is the midway callback that
          // the wormhole effects invoke between their covering and revealing phases, so the
          // foreground changes while the screen is covered.
          ScenePackage bgData = new()
          {
            Raster = Transition_SubRaster,
            Name = transitionString,
            ctx_rationale = rat,
            ActionData = new Action(() =>
            {
              // rat, foregroundScene and isParadox are captured by the closure as they were when
              // scheduling happened. ctx_payload is null when rat was cleared for the main menu.
              ActionFactory.SetAnimatedForeground(new ScenePackage()
              {
                Raster = Foreground_SubRaster,
                Name = foregroundScene,
                ctx_rationale = rat,
                ctx_payload = rat?.State.Facts.WorldCameraLevel
              });

              // Music is skipped for the main menu because rat is null there.
              if(rat != null) MusicLogic.UpdateMusic(rat);

              // For paradox sectors the flag is still consumed but the black and white reset is
              // skipped. This leaves the DarkRed scheme that TR_ScreenshotWormHoleParadox sets in
              // its finally block.
              if (ActionFactory.ClearColorsNextFullContextTransition)
              {
                // We will not wipe the color out for pramadoxes
                if (!isParadox)
                ColorLogic.SetWholeScreenColors(
                  ConsoleColor.Black,
                  ConsoleColor.White
                  );

                ActionFactory.ClearColorsNextFullContextTransition = false;
              }
            })
          };

          // When spoils are pending, queued code blackens the screen and freezes ColorGrid
          // coloring, then the transition is appended with insertFirst false, and then the spoils
          // are displayed.
          if (rat != null && rat.State.Facts.Spoils > 0)
          {

            ActionFactory.AddCodeInTransitionQueue(() =>
            {
              ColorLogic.SetWholeScreenColors(
                ConsoleColor.Black,
                ConsoleColor.White
                );

              ColorGrid.FreezeColoring = true;
            });

            // The code block is queued before the transition is requested.
            ActionFactory.RequestTransition(
              bgData,
              insertFirst: false
              );

            LocalWorldWorkFlow.DisplaySpoils(rat);
          }
          else
          {
            ActionFactory.RequestTransition(
            bgData,
            insertFirst: false
            );
          }

          // Only this action's own claim on CurrentTransition is released.
          if(ActionFactory.CurrentTransition == "TR_ScheduleTransition")
            ActionFactory.CurrentTransition = null;
        }
        catch (Exception ex)
        {
          ErrorLogic.Throw(ex);
        }
      });
    }
  }

  /// <summary>
  /// Executes the screen swipe.
  /// </summary>
  /// <value>clear the screen layers and colors</value>
  public Action<ScenePackage> TR_ScreenWipe
  {
    get
    {
      return new Action<ScenePackage>((ScenePackage pck) =>
      {
        try
        {
          // Drops the current background and empties both the background and foreground rasters,
          // then resets the whole screen to black and white. Nothing new is drawn.
          ActionFactory.CurrentBackground = null;
          Background_SubRaster.ClearLayers();
          Foreground_SubRaster.ClearLayers();

          ColorLogic.SetWholeScreenColors(
            ConsoleColor.Black,
            ConsoleColor.White
            );

          // As in the other actions, CurrentTransition is cleared only if it still names this
          // wipe.
          if (ActionFactory.CurrentTransition == "TR_ScreenWipe")
            ActionFactory.CurrentTransition = null;
        }
        catch (Exception ex)
        {
          ErrorLogic.Throw(ex);
        }
      });
    }
  }

  /// <summary>
  /// Executes the worm hole.
  /// </summary>
  /// <value>transition with a worm hole effect</value>
  public Action<ScenePackage> TR_WormHole
  {
    get
    {
      return new Action<ScenePackage>((ScenePackage pck) =>
      {
        try
        {
          // Outputable raster
          pck.Raster.ClearLayers();

          // Raster data to transitionate
          var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
          WorkLayer.SetTransparent();

          // Music is updated from the package rationale, or from SB.Rationale if the package has
          // none, before the effect starts.
          var outter_ctx_rationale = pck.ctx_rationale ?? SB.Rationale;
          MusicLogic.UpdateMusic(outter_ctx_rationale);

          // Fifteen seed points are placed at random. Next(Width) returns 0 to Width-1, so every
          // seed lands inside the raster, and two seeds may share a cell.
          var size = 15;
          var pointWatch =
            new List<MutableCharWatch>();
          var flood = new FloodScope { pck = pck };
          // Both helper structs are passed by ref to the spread routine. floodLayer holds the same
          // pointWatch list and WorkLayer that the loop below reads.
          var floodLayer = new FloodLayer { pointWatch = pointWatch, WorkLayer = WorkLayer };

          for (var i = 0; i < size; i++)
          {
            var x = Globals.IntemporalRandom.Next(pck.Raster.Width);
            var y = Globals.IntemporalRandom.Next(pck.Raster.Height);

            var p = new Point(x, y);

            pointWatch.Add(new MutableCharWatch(p, '▓', 0));
          }

          foreach (var item in pointWatch)
          {
            WorkLayer.WriteChar(item.c, item.p);
          }

          // Pacing: prevGap counts loop turns since the last frame change. While GameEngine.Frame
          // stays the same, turns 1 to 4 each run a pass. From turn 5 the loop sleeps 5 ms and
          // retries until the frame advances, which resets prevGap to 1. So at most four passes
          // run per frame.
          var fixedGap = 4;
          var prevGap = 0;

          var prevFrame = GameEngine.Frame;

          // The loop ends early if another transition takes CurrentTransition; otherwise it ends
          // when the whole layer shows the same character.
          while (ActionFactory.CurrentTransition == "TR_WormHole")
          {
            prevGap++;

            if(GameEngine.Frame==prevFrame)
            {
              if (prevGap > fixedGap)
              {
                Thread.Sleep(5);
                continue;
              }
            }

            prevFrame = GameEngine.Frame;

            if (prevGap > fixedGap)
              prevGap = 1;

            // The pass iterates a ToArray snapshot, so pointWatch may change during the pass
            // without breaking enumeration. Entries added to it are handled from the next pass on.
            var watchArr = pointWatch.ToArray();
            for (int i = 0; i < watchArr.Length; i++)
            {
              var item = watchArr[i];

              var currentChar = item.c;

              switch (currentChar)
              {
                case '▓':
                  // Next(100) yields 0 to 99, so values above 80 give each seed a 19 percent
                  // chance per pass to spread and turn into '▒'. PROD firmware makes every seed
                  // spread on every pass.
                  var chance = Globals.IntemporalRandom.Next(100);

                  if (chance > 80 || SB.Rationale.State.FirmwareContext == ProviderFirmwareContext.PROD)
                  {
                    SpreadToNeighbours(item, '▓', ref flood, ref floodLayer);
                    item.c = '▒';
                  }

                  WorkLayer.WriteChar(item.c, item.p);
                  break;
              }
            }

            // The first phase is done once every cell of the work layer is '▒', meaning the screen
            // is fully covered.
            if (WorkLayer.IsAllSameChar('▒'))
            {
              break;
            }
          }

          // The midway callback runs while the screen is covered. For scheduled transitions this
          // is where the new foreground scene and music are set.
          pck.ActionData?.Invoke();

          // The second phase reseeds fifteen '░' points on the same covered layer and floods them
          // into '¶'.
          pointWatch.Clear();

          for (var i = 0; i < size; i++)
          {
            var x = Globals.IntemporalRandom.Next(pck.Raster.Width);
            var y = Globals.IntemporalRandom.Next(pck.Raster.Height);

            var p = new Point(x, y);

            pointWatch.Add(new MutableCharWatch(p, '░', 0));
          }

          foreach (var item in pointWatch)
          {
            WorkLayer.WriteChar(item.c, item.p);
          }


          prevGap = 0;
          prevFrame = GameEngine.Frame;

          while (ActionFactory.CurrentTransition == "TR_WormHole")
          {
            prevGap++;

            if (GameEngine.Frame == prevFrame)
            {
              if (prevGap > fixedGap)
              {
                Thread.Sleep(5);
                continue;
              }
            }

            prevFrame = GameEngine.Frame;

            if (prevGap > fixedGap)
              prevGap = 1;

            var watchArr = pointWatch.ToArray();
            for (int i = 0; i < watchArr.Length; i++)
            {
              var item = watchArr[i];

              var currentChar = item.c;

              switch (currentChar)
              {
                case '░':
                  var chance = Globals.IntemporalRandom.Next(100);

                  // Values above 69 give a 30 percent chance per pass, which is faster than the
                  // first phase's 19 percent.
                  if (chance > 69 || SB.Rationale.State.FirmwareContext == ProviderFirmwareContext.PROD)
                  {
                    SpreadToNeighbours(item, '░', ref flood, ref floodLayer);
                    item.c = '¶';
                  }

                  WorkLayer.WriteChar(item.c, item.p);
                  break;
              }
            }

            // The reveal phase ends when every cell is '¶'.
            if (WorkLayer.IsAllSameChar('¶'))
            {
              break;
            }
          }

          // The root trigger gets the package rationale as it is, which may be null. It is reached
          // only when neither phase threw.
          ActionFactory.ExecuteRootTrigger(pck.ctx_rationale);
        }
        catch (Exception ex)
        {
          ErrorLogic.Throw(ex);
        }
        finally
        {
          // The finally block empties the transition raster whether the effect finished, was
          // interrupted or failed, and releases CurrentTransition if this action still holds it.
          pck.Raster.ClearLayers();

          if (ActionFactory.CurrentTransition == "TR_WormHole")
            ActionFactory.CurrentTransition = null;
        }
      });
    }
  }

  /// <summary>
  /// Gets the TR_ScreehsnotWormHole.
  /// </summary>
  /// <value>
  /// Caputures game's screenshot and apply to the wormhole
  /// </value>
  public Action<ScenePackage> TR_ScreehsnotWormHole
  {
    get
    {
      return new Action<ScenePackage>((ScenePackage pck) =>
      {
        try
        {
          // Outputable raster
          pck.Raster.ClearLayers();

          // The stored screenshot is used only when the flag is set and a screenshot exists, and
          // the flag is consumed only in that case. Otherwise the current game raster is captured
          // now.
          var useScreenshot = ActionFactory.UseScreenshotNextFullContextTransaction && ActionFactory.TransitionScreenshot != null;
          var game_raster = useScreenshot ? ActionFactory.TransitionScreenshot : Globals.raster.GetRaster();
          if (useScreenshot)
            ActionFactory.UseScreenshotNextFullContextTransaction = false;

          var Screenshot = pck.Raster.AddNewLayer<CharLayer>();
          Screenshot.SetTransparent();
          // A null capture leaves the screenshot layer empty and transparent instead of writing
          // text.
          if(game_raster != null)
          Screenshot.WriteText(game_raster, new Point(0, 0));

          // Raster data to transitionate
          var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
          WorkLayer.SetTransparent();

          var size = 15;
          var pointWatch =
            new List<MutableCharWatch>();
          var flood = new FloodScope { pck = pck };
          var floodLayer = new FloodLayer { pointWatch = pointWatch, WorkLayer = WorkLayer };

          for (var i = 0; i < size; i++)
          {
            var x = Globals.IntemporalRandom.Next(pck.Raster.Width);
            var y = Globals.IntemporalRandom.Next(pck.Raster.Height);

            var p = new Point(x, y);

            pointWatch.Add(new MutableCharWatch(p, '▓', 0));
          }

          foreach (var item in pointWatch)
          {
            WorkLayer.WriteChar(item.c, item.p);
          }

          var fixedGap = 4;
          var prevGap = 0;

          var prevFrame = GameEngine.Frame;

          while (ActionFactory.CurrentTransition == "TR_ScreehsnotWormHole")
          {
            prevGap++;

            if (GameEngine.Frame == prevFrame)
            {
              if (prevGap > fixedGap)
              {
                Thread.Sleep(5);
                continue;
              }
            }

            prevFrame = GameEngine.Frame;

            if (prevGap > fixedGap)
              prevGap = 1;

            var watchArr = pointWatch.ToArray();
            for (int i = 0; i < watchArr.Length; i++)
            {
              var item = watchArr[i];

              var currentChar = item.c;

              switch (currentChar)
              {
                case '▓':
                  var chance = Globals.IntemporalRandom.Next(100);
                  // Unlike TR_WormHole, there is no PROD shortcut here, and spreading goes through
                  // MutableBiPoint instead of SpreadToNeighbours.
                  if (chance > 80)
                  {
                    MutableBiPoint(item, '▓', ref flood, ref floodLayer);
                    item.c = '▒';
                  }

                  WorkLayer.WriteChar(item.c, item.p);
                  break;
              }
            }

            if (WorkLayer.IsAllSameChar('▒'))
            {
              break;
            }
          }

          // The screenshot layer is set transparent again just before the midway callback swaps in
          // the new scene.
          Screenshot.SetTransparent();
          pck.ActionData?.Invoke();

          pointWatch.Clear();

          for (var i = 0; i < size; i++)
          {
            var x = Globals.IntemporalRandom.Next(pck.Raster.Width);
            var y = Globals.IntemporalRandom.Next(pck.Raster.Height);

            var p = new Point(x, y);

            pointWatch.Add(new MutableCharWatch(p, '░', 0));
          }

          foreach (var item in pointWatch)
          {
            WorkLayer.WriteChar(item.c, item.p);
          }


          prevGap = 0;
          prevFrame = GameEngine.Frame;

          while (ActionFactory.CurrentTransition == "TR_ScreehsnotWormHole")
          {
            prevGap++;

            if (GameEngine.Frame == prevFrame)
            {
              if (prevGap > fixedGap)
              {
                Thread.Sleep(5);
                continue;
              }
            }

            prevFrame = GameEngine.Frame;

            if (prevGap > fixedGap)
              prevGap = 1;

            var watchArr = pointWatch.ToArray();
            for (int i = 0; i < watchArr.Length; i++)
            {
              var item = watchArr[i];

              var currentChar = item.c;

              switch (currentChar)
              {
                case '░':
                  // Values above 69 give each '░' seed a 30 percent chance per pass.
                  var chance = Globals.IntemporalRandom.Next(100);
                  if (chance > 69)
                  {
                    MutableBiPoint(item, '░', ref flood, ref floodLayer);
                    item.c = '¶';
                  }

                  WorkLayer.WriteChar(item.c, item.p);
                  break;
              }
            }

            if (WorkLayer.IsAllSameChar('¶'))
            {
              break;
            }
          }

          ActionFactory.ExecuteRootTrigger(pck.ctx_rationale);
        }
        catch (Exception ex)
        {
          ErrorLogic.Throw(ex);
        }
        finally
        {
          pck.Raster.ClearLayers();

          // In the world context the finally block also forces a world scene update, so the map is
          // redrawn once the transition raster is cleared. The nested check keeps a null rationale
          // out of it.
          if (pck.ctx_rationale != null)
            if (pck.ctx_rationale.State.Context == GameContext.WORLD)
              WorldSceneController.WorldForceUpdate(pck.ctx_rationale);

          // CurrentTransition is released only if it still names this action.
          if (ActionFactory.CurrentTransition == "TR_ScreehsnotWormHole")
            ActionFactory.CurrentTransition = null;
        }
      });
    }
  }

  /// <summary>
  /// Gets a halk version of the worm hole.
  /// </summary>
  /// <value>transition with the second half of the worm hole effect</value>
  public Action<ScenePackage> TR_HalfWormHole
  {
    get
    {
      return new Action<ScenePackage>((ScenePackage pck) =>
      {
        try
        {
          // Outputable raster
          pck.Raster.ClearLayers();
          // A raster is captured at the start, but the effect draws only on the work layer.
          var screenshot_raster = Globals.raster.GetRaster();

          // Raster data to transitionate
          var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
          WorkLayer.SetTransparent();
          // The work layer starts fully covered with '▓', so this effect runs only the revealing
          // half of the wormhole.
          WorkLayer.FillLayer('▓');

          // A ctx_payload that is an Action runs once while the screen is covered, which is the
          // same role ActionData plays in the full wormholes. A null or non-Action payload is
          // ignored.
          if (pck.ctx_payload is Action)
          {
            var screen_action = pck.ctx_payload as Action;
            screen_action();
          }

          var size = 15;
          var pointWatch =
            new List<MutableCharWatch>();
          var flood = new FloodScope { pck = pck };
          var floodLayer = new FloodLayer { pointWatch = pointWatch, WorkLayer = WorkLayer };

          var fixedGap = 4;
          var prevGap = 0;

          var prevFrame = GameEngine.Frame;

          pointWatch.Clear();

          // Fifteen '░' seeds are written onto the filled layer and spread until every cell is
          // '¶'.
          for (var i = 0; i < size; i++)
          {
            var x = Globals.IntemporalRandom.Next(pck.Raster.Width);
            var y = Globals.IntemporalRandom.Next(pck.Raster.Height);

            var p = new Point(x, y);

            pointWatch.Add(new MutableCharWatch(p, '░', 0));
          }

          foreach (var item in pointWatch)
          {
            WorkLayer.WriteChar(item.c, item.p);
          }


          prevGap = 0;
          prevFrame = GameEngine.Frame;

          while (ActionFactory.CurrentTransition == "TR_HalfWormHole")
          {
            prevGap++;

            if (GameEngine.Frame == prevFrame)
            {
              if (prevGap > fixedGap)
              {
                Thread.Sleep(5);
                continue;
              }
            }

            prevFrame = GameEngine.Frame;

            if (prevGap > fixedGap)
              prevGap = 1;

            var watchArr = pointWatch.ToArray();
            for (int i = 0; i < watchArr.Length; i++)
            {
              var item = watchArr[i];

              var currentChar = item.c;

              switch (currentChar)
              {
                case '░':
                  var chance = Globals.IntemporalRandom.Next(100);
                  // Values above 69 give a 30 percent spread chance per pass, and PROD firmware
                  // spreads every pass.
                  if (chance > 69 || SB.Rationale.State.FirmwareContext == ProviderFirmwareContext.PROD)
                  {
                    MutableBiPoint(item, '░', ref flood, ref floodLayer);
                    item.c = '¶';
                  }

                  WorkLayer.WriteChar(item.c, item.p);
                  break;
              }
            }

            // Unlike the full wormholes, this effect calls no root trigger and no midway callback
            // once the reveal ends.
            if (WorkLayer.IsAllSameChar('¶'))
            {
              break;
            }
          }

        }
        catch (Exception ex)
        {
          ErrorLogic.Throw(ex);
        }
        finally
        {
          pck.Raster.ClearLayers();

          if (ActionFactory.CurrentTransition == "TR_HalfWormHole")
            ActionFactory.CurrentTransition = null;
        }
      });
    }
  }

  /// <summary>
  /// Gets displays a screenshot wormhole transition with colors.
  /// </summary>
  public Action<ScenePackage> TR_ScreenshotWormHoleParadox
  {
    get
    {
      return new Action<ScenePackage>((ScenePackage pck) =>
      {
        try
        {
          // Outputable raster
          pck.Raster.ClearLayers();

          // The flag is cleared in every case here. Unlike TR_ScreehsnotWormHole, the stored
          // screenshot is taken without checking it for null.
          var game_raster = ActionFactory.UseScreenshotNextFullContextTransaction ? ActionFactory.TransitionScreenshot : Globals.raster.GetRaster();
          ActionFactory.UseScreenshotNextFullContextTransaction = false;

          var Screenshot = pck.Raster.AddNewLayer<CharLayer>();
          Screenshot.SetTransparent();
          Screenshot.WriteText(game_raster, new Point(0, 0));

          // Raster data to transitionate
          var WorkLayer = pck.Raster.AddNewLayer<CharLayer>();
          WorkLayer.SetTransparent();

          var size = 15;
          var pointWatch =
            new List<MutableCharWatch>();
          var flood = new FloodScope { pck = pck };
          var floodLayer = new FloodLayer { pointWatch = pointWatch, WorkLayer = WorkLayer };

          for (var i = 0; i < size; i++)
          {
            var x = Globals.IntemporalRandom.Next(pck.Raster.Width);
            var y = Globals.IntemporalRandom.Next(pck.Raster.Height);

            var p = new Point(x, y);

            pointWatch.Add(new MutableCharWatch(p, '▓', 0));
          }

          foreach (var item in pointWatch)
          {
            WorkLayer.WriteChar(item.c, item.p);
          }

          var fixedGap = 4;
          var prevGap = 0;
          var prevFrame = GameEngine.Frame;

          while (ActionFactory.CurrentTransition == "TR_ScreenshotWormHoleParadox")
          {
            prevGap++;

            if (GameEngine.Frame == prevFrame)
            {
              if (prevGap > fixedGap)
              {
                Thread.Sleep(5);
                continue;
              }
            }

            prevFrame = GameEngine.Frame;

            if (prevGap > fixedGap)
              prevGap = 1;

            // On each pass one randomly chosen row is colorized across the full layer width with
            // Black and DarkRed, so the red spreads as the covering phase runs.
            var y_axis = Globals.IntemporalRandom.Next(WorkLayer.Height);
            for (var x = 0; x < WorkLayer.Width; x++)
              ColorGrid.ColorizeRegion(
                x,
                y_axis,
                ConsoleColor.Black,
                ConsoleColor.DarkRed
              );

            var watchArr = pointWatch.ToArray();
            for (int i = 0; i < watchArr.Length; i++)
            {
              var item = watchArr[i];

              var currentChar = item.c;

              switch (currentChar)
              {
                case '▓':
                  var chance = Globals.IntemporalRandom.Next(100);
                  // Values above 80 give a 19 percent chance per pass, and PROD firmware spreads
                  // every pass.
                  if (chance > 80 || SB.Rationale.State.FirmwareContext == ProviderFirmwareContext.PROD)
                  {
                    SpreadToNeighbours(item, '▓', ref flood, ref floodLayer);
                    item.c = '▒';
                  }

                  WorkLayer.WriteChar(item.c, item.p);
                  break;
              }
            }

            if (WorkLayer.IsAllSameChar('▒'))
            {
              break;
            }
          }

          Screenshot.SetTransparent();
          // The new scene is set while the screen is fully covered in '▒'.
          pck.ActionData?.Invoke();

          pointWatch.Clear();

          for (var i = 0; i < size; i++)
          {
            var x = Globals.IntemporalRandom.Next(pck.Raster.Width);
            var y = Globals.IntemporalRandom.Next(pck.Raster.Height);

            var p = new Point(x, y);

            pointWatch.Add(new MutableCharWatch(p, '░', 0));
          }

          foreach (var item in pointWatch)
          {
            WorkLayer.WriteChar(item.c, item.p);
          }

          prevGap = 0;
          prevFrame = GameEngine.Frame;

          while (ActionFactory.CurrentTransition == "TR_ScreenshotWormHoleParadox")
          {
            prevGap++;

            if (GameEngine.Frame == prevFrame)
            {
              if (prevGap > fixedGap)
              {
                Thread.Sleep(5);
                continue;
              }
            }

            prevFrame = GameEngine.Frame;

            if (prevGap > fixedGap)
              prevGap = 1;

            var watchArr = pointWatch.ToArray();
            for (int i = 0; i < watchArr.Length; i++)
            {
              var item = watchArr[i];

              var currentChar = item.c;

              switch (currentChar)
              {
                case '░':
                  var chance = Globals.IntemporalRandom.Next(100);
                  // Values above 95 give only a 4 percent chance per pass, so this reveal is much
                  // slower than the 30 percent reveals of the other wormholes unless PROD firmware
                  // is active.
                  if (chance > 95 || SB.Rationale.State.FirmwareContext == ProviderFirmwareContext.PROD)
                  {
                    SpreadToNeighbours(item, '░', ref flood, ref floodLayer);
                    item.c = '¶';
                  }

                  WorkLayer.WriteChar(item.c, item.p);
                  break;
              }
            }

            if (WorkLayer.IsAllSameChar('¶'))
            {
              break;
            }
          }

          // Runs only when both phases finished without an exception.
          ActionFactory.ExecuteRootTrigger(pck.ctx_rationale);
        }
        catch (Exception ex)
        {
          ErrorLogic.Throw(ex);
        }
        finally
        {
          pck.Raster.ClearLayers();
          // The whole screen is left in Black and DarkRed instead of white. TR_ScheduleTransition
          // relies on this by skipping its black and white reset for paradox sectors.
          ColorLogic.SetWholeScreenColors(
            ConsoleColor.Black,
            ConsoleColor.DarkRed
            );


          // CurrentTransition is released only if it still names this paradox effect.
          if (ActionFactory.CurrentTransition == "TR_ScreenshotWormHoleParadox")
            ActionFactory.CurrentTransition = null;
        }
      });
    }
  }
}
