/*
 * Runs a menu-driven window of 100 by 20 characters. A paged text panel sits at the top and a
 * selectable option list sits below it. A stack of MenuItems drives the menus; its root comes from
 * the operation context payload. Each call to ProcessFrame clears the layer, shows and colours the
 * head text page, draws the list and then hands any pending key to SendKey. Enter either pushes a
 * submenu or dispatches on option names such as TALK, SCAN, ACTION or SAVE, and Backspace pops
 * back a level. Some options stop the program and queue code that later runs
 * "MP_InteractCharacter" with this instance, and Resume then restores the menu state. Init must
 * run first, because it creates the layer and the root of the stack.
 */
#define VirtualCorruption
using System;
using System.Collections.Generic;
using System.Linq;

using StepBack.Game;
using StepBack.Menus;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using StepBack.Models;

namespace StepBack.ActionFactories.Microprograms;

internal class MP_FirmwareBootloader : Microprogram
{
  /// <summary>
  /// Pages produced by ConsoleTextPanel. DrawTextFrames removes the head page on each call until
  /// only one is left, so the last page stays on screen.
  /// </summary>
  private List<(char[][], string)> textFrames;
  private ConsoleSelectList csl;
  private bool _isExecuting = false;
  /// <summary>
  /// Screen offset of the window. It maps layer cells to ColorGrid cells and is set from
  /// scene.VirtualX/VirtualY in Init.
  /// </summary>
  public int Window_xDrift = 0;
  public int Window_yDrift = 0;
  public WorldEntity seat1 = null;
  public WorldEntity seat2 = null;
  private bool ProfileColorsDrawn = false;
  OperationContext ocx = null;
  ScenePackage scene = null;
  Raster localRaster = null;
  CharLayer WorkLayer = null;
  int TextSpacing = 1;
  string Text = "";
  int cslSize = 6;
  /// <summary>
  /// These marker sets drive colouring in DrawTextFrames: digits are cyan, the currency sign is
  /// yellow, brackets toggle a magenta span and a slash toggles a gray-background span.
  /// </summary>
  char[] numbers = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
  char[] itemMissionHighlight = { '[', ']' };
  char currency = '♦';
  char slash = '/';
  MenuItem ROOT = null;
  /// <summary>
  /// Navigation stack. The first entry is ROOT and the last is the menu on screen, so Count == 1
  /// means the root menu.
  /// </summary>
  List<MenuItem> ActionBuild = new List<MenuItem>();
  /// <summary>
  /// SetTextFrames sets clearTextColor to request one whitening pass. redrawTextColor is armed when
  /// two pages remain, so the final page gets its markup colours once.
  /// </summary>
  bool clearTextColor = false;
  bool redrawTextColor = false;
  /// <summary>
  /// Glyph text stored by ProcessScan. It is consumed once, right after the final page has been
  /// coloured.
  /// </summary>
  string ScanMapElements = null;

  public override int boxSizeX => 100;
  public override int boxSizeY => 20;

  public override bool isExecuting => _isExecuting;

  public int Profile1_xDrift => Window_xDrift + 1;
  public int Profile1_yDrift => Window_yDrift;
  /// <summary>
  /// The second profile sits 21 columns in from the right edge; for example, with Window_xDrift 0
  /// it starts at column 79.
  /// </summary>
  public int Profile2_xDrift => boxSizeX + Window_xDrift - 21;
  public int Profile2_yDrift => Window_yDrift;

  /// <summary>
  /// Stores the context and window offset, builds the private raster and layer, and reads the root
  /// menu from ctx_Payload.
  /// </summary>
  public override void Init(OperationContext _ocx, ScenePackage pck)
  {
    ocx = _ocx;
    scene = pck;

    Window_xDrift = scene.VirtualX;
    Window_yDrift = scene.VirtualY;

    _isExecuting = true;

    localRaster = new(boxSizeX, boxSizeY);
    WorkLayer = localRaster.AddNewLayer<CharLayer>();
    WorkLayer.ResetLayer(-1, -1);

    seat1 = _ocx.Input;
    seat2 = _ocx.Output;

    ROOT = (MenuItem)_ocx.ctx_Payload;

    // ROOT must be pushed before SetSelectBox, which reads ActionBuild.Last().
    ActionBuild.Add(ROOT);
    SetSelectBox();
    AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);
  }

  /// <summary>
  /// The header is updated from the context stored earlier, before the new _ocx replaces it.
  /// </summary>
  public override void Resume(OperationContext _ocx, ScenePackage pck)
  {
    AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);

    ocx = _ocx;
    scene = pck;

    // A null list means the program was already closing, so execution is not switched back on
    // here.
    if (csl != null)
    {
      csl.selectedItems.Clear();

      _isExecuting = true;

      // A last entry of "LEAVE" ends the program. "ROOT" rebuilds the list after
      // ProcessSuspendAction has collapsed the stack; any other menu keeps its existing list.
      switch (ActionBuild.Last().Name)
      {
      case "LEAVE":
        _isExecuting = false;
        break;
      case "ROOT":
        SetSelectBox();
        break;
      }
    }
    ProfileColorsDrawn = false;
    // Clearing the pending input stops the key that led to the resume from being handled again.
    scene.fn_input = null;
    scene.fn_output = null;
  }

  /// <summary>
  /// When newText is given without dontupdatetext, Text is replaced; otherwise the stored Text is
  /// paged. The panel is boxSizeX - 40 = 60 columns wide and 8 rows high.
  /// </summary>
  public void SetTextFrames(string newText = null, bool dontupdatetext = false)
  {
    if (newText != null && !dontupdatetext)
      Text = newText;
    ConsoleTextPanel ctp = new(boxSizeX - 40, 8, newText ?? Text, ' ', 0, true);

    textFrames = ctp.GetRasters(false, false);
    clearTextColor = true;
  }

  public void DrawTextFrames()
  {
    if (textFrames == null || textFrames.Count == 0)
      return;

    int x = 0;
    int y = 0;
    (char[][] char_frame, string str) = textFrames[0];
    WorkLayer.WriteText(char_frame, x, y);

    // While more pages remain, a newly set text first whitens every cell of the current page,
    // wiping colours left from the previous text.
    if (textFrames.Count != 1 && clearTextColor)
    {
      clearTextColor = false;
      foreach (var (phrase, j) in char_frame.Select((phrase, j) => (phrase, j)))
      {
        foreach (var (c, i) in phrase.Select((c, i) => (c, i)))
        {
          int _x = Window_xDrift + x + i;
          int _y = Window_yDrift + y + j;

          ColorGrid.ColorizeRegion(_x, _y, ConsoleColor.Black, ConsoleColor.White);
        }
      }
    }

    // The markup pass below runs only if the page count passed through two on an earlier call,
    // which armed redrawTextColor.
    if (textFrames.Count == 2)
      redrawTextColor = true;
    if (textFrames.Count == 1 && redrawTextColor)
    {
      redrawTextColor = false;
      bool itemMission = false;
      bool toggle = false;

      // Each cell gets the span colour both before and after its marker is evaluated, so spans win
      // over digit colours and include their brackets. For example, in "[7]" the '[' turns magenta
      // after toggling, '7' goes cyan then magenta, and ']' is magenta before it toggles the span
      // off.
      foreach (var (phrase, j) in char_frame.Select((phrase, j) => (phrase, j)))
      {
        foreach (var (c, i) in phrase.Select((c, i) => (c, i)))
        {
          int _x = Window_xDrift + x + i;
          int _y = Window_yDrift + y + j;
          char ch = char_frame[j][i];

          // Highlighting
          if (itemMission)
            ColorGrid.ColorizeRegion(_x, _y, ConsoleColor.Black, ConsoleColor.Magenta);
          else if (toggle)
            ColorGrid.ColorizeRegion(_x, _y, ConsoleColor.Gray, ConsoleColor.Black);

          if (ch == currency)
            ColorGrid.ColorizeRegion(_x, _y, ConsoleColor.Black, ConsoleColor.Yellow);
          else if (itemMissionHighlight.Contains(ch))
            itemMission = !itemMission;
          else if (ch == slash)
            toggle = !toggle;
          else if (numbers.Contains(ch))
            ColorGrid.ColorizeRegion(_x, _y, ConsoleColor.Black, ConsoleColor.Cyan);
          else
            ColorGrid.ColorizeRegion(_x, _y, ConsoleColor.Black, ConsoleColor.White);

          // Highlighting
          if (itemMission)
            ColorGrid.ColorizeRegion(_x, _y, ConsoleColor.Black, ConsoleColor.Magenta);
          else if (toggle)
            ColorGrid.ColorizeRegion(_x, _y, ConsoleColor.Gray, ConsoleColor.Black);
        }
      }
      if (ScanMapElements != null)
      {
        Glyph glyph = new(ScanMapElements);
        
        // The scanned glyph's element colours are drawn at the fixed position (76, 10).
        ElementLogic.DrawElementColors(glyph.charArrays, 76, 10);
        ScanMapElements = null;
      }
    }
    // The last page is never removed, and each page turn plays the "Text" sound.
    if (textFrames.Count > 1)
    {
      SfxLogic.FireSfx("Text");
      textFrames.RemoveAt(0);
    }
  }

  public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
  {
    // Once the execution context has a result, the program stops and returns the current raster
    // without redrawing.
    if (isExecuting && ocx.ctx_ExecutionContext.result != null)
    {
      _isExecuting = false;
      ProcessResult();
      return WorkLayer.GetRaster();
    }

    if (isExecuting)
    {
      WorkLayer.FillLayer(' ');
      DrawTextFrames();
      DrawSelectBox();

      // Keys are handled after drawing, so their effects show on the next frame.
      SendKey(scene);
    }

    return WorkLayer.GetRaster();
  }

  void SetSelectBox()
  {
    MenuItem currentMenu = ActionBuild.Last();

    // Submenus offer (Description, Name) pairs with string values. A menu without SubItems lists
    // the non-special items from SB.Control instead, with ItemEntity objects as values, so those
    // selections are not strings.
    var actions = currentMenu.SubItems?
                             .Select(it => (it.Description, (object)it.Name))
                             .ToList()
                  ?? SB.Control.GetItems()
                               .Where(it => !it.IsSpecialItem())
                               .Select(it => (MenuTemplates.DescribeItem_Menu50(it), (object)it))
                               .ToList();

    // The root's Description becomes the panel text, and its Payload, if set, is cast to int and
    // used as the row spacing of the list.
    if (currentMenu.Name == "ROOT")
    {
      Text = currentMenu.Description;
      if (currentMenu.Payload != null)
        TextSpacing = (int)currentMenu.Payload;
    }

    SetTextFrames();
    csl = new(50, actions, (char?)null, false, cslSize);
  }

  void DrawSelectBox()
  {
    if (csl != null)
    {
      char[][] selLines = csl.GetRaster();
      for (int i = 1; i < selLines.Length; i++)
      {
        if ((i - 1) * TextSpacing > 11)
          continue;

        WorkLayer.WriteLine(selLines[i], 2, (i + 11) * TextSpacing);
      }
    }
  }

  public override void SendKey(ScenePackage scene)
  {
    ConsoleKey? key = scene.fn_input;

    if (key == null)
      return;

    if (csl != null)
    {
      MenuItem currentMenu = ActionBuild.Last();
      // The list evaluates the key first, so the selection read next already reflects this
      // keypress.
      csl.EvalConsoleKey(scene.fn_input.Value);
      object selected = csl.GetSelectedItems()?.FirstOrDefault();
      string selectedOption = selected as string;
      switch (scene.fn_input)
      {
      case ConsoleKey.Enter:
        if (selectedOption == null)
        {
          switch (currentMenu.Name)
          {
          case "ENTER":
            break;
          }
        }
        else if (selectedOption == "BACK")
        {
          ActionBuild.Remove(ActionBuild.Last());
          SetSelectBox();
        }
        else if (ActionBuild.Count == 1)
        {
          MenuItem selItem = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption);
          string phrase = selItem.Payload as string ?? "_";

          SetTextFrames(phrase);

          switch (selectedOption)
          {
          // With the list gone, the next Enter or Backspace reaches the branch at the bottom and
          // ends execution.
          case "LEAVE":
            csl = null;
            break;
          case "BACK":
            ActionBuild.Remove(ActionBuild.Last());
            SetSelectBox();
            break;

          default:
            switch (selectedOption)
            {
            case "TALK":
              {
                string text = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption).Payload as string;
                ProcessTalk(text);
                break;
              }

            case "SCAN":
              {
                string text = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption).Payload as string;
                ProcessScan( text );
                break;
              }

            case "ACTION":
              {
                MenuItem mi = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption);
                var act = mi.Payload as Action<List<object>>;

                ProcessAction(act);
                break;
              }

            case "LEAVE_ACTION":
              {
                SuspendProgram(() =>
                {
                  MenuItem mi = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption);
                  var act = mi.Payload as Action<List<object>>;
                  act(new List<object>());
                });

                break;
              }

            case "SUSPEND_ACTION":
              {
                SuspendProgram(() =>
                {
                  MenuItem mi = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption);
                  var act = mi.Payload as Action<List<object>>;
                  ProcessSuspendAction(act);
                });
                break;
              }

            case "SAVE":
              {
                string text = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption).Payload as string;
                ProcessSaveParty(text);
                break;
              }

            default:
              // Any other root option is treated as a submenu and pushed.
              ActionBuild.Add(currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption));
              SetSelectBox();
              break;
            }

            break;
          }
        }
        else
        {
          ActionBuild.Add(currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption));
          SetSelectBox();
        }

        // "LEAVE" closes the list at any depth.
        if (selectedOption == "LEAVE")
        {
          csl = null;
        }
        break;

      case ConsoleKey.Backspace:
        // At the root, Backspace shows the Payload of ROOT's "LEAVE" entry and closes the list.
        // First throws if ROOT has no such entry.
        if (ActionBuild.Count == 1)
        {
          SetTextFrames(ROOT.SubItems.First(it => it.Name == "LEAVE").Payload as string);
          csl = null;
        }
        else
        {
          ActionBuild.Remove(ActionBuild.Last());
          SetSelectBox();
        }
        break;
      // Arrow keys only preview text at depth two, describing whatever entry is now highlighted.
      case ConsoleKey.UpArrow:
      case ConsoleKey.DownArrow:
        if (csl != null)
        {
          if (ActionBuild.Count == 2 && selected is string[])
          {
            MenuItem cur = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption);
            SetTextFrames(selectedOption ?? "");
          }
          else if (ActionBuild.Count == 2 && selectedOption != null)
          {
            MenuItem cur = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption);
            SetTextFrames(selectedOption);
          }
          else
            if (ActionBuild.Count == 2 && csl.selectedItems.Count > 0)
          {
            // In this branch, selectPos minus one indexes the rebuilt item list; for example,
            // selectPos 3 shows subitems[2]. Position 0 shows the menu's own Payload text.
            int lastSelectIdx = csl.selectedItems.Last();

            int i = csl.selectPos;
            if (currentMenu.SubItems == null)
            {
              List<(string, object)> subitems = SB.Control.GetItems()
                                                      .Where(it => !it.IsSpecialItem())
                                                      .Select(it=> ( MenuTemplates.DescribeItem_Menu50(it), (object)it ) )
                                                      .ToList();

              i--;

              if (i == -1)
              {
                SetTextFrames(currentMenu.Payload as string ?? "");
                break;
              }

              var rec = subitems[i];
              if (rec.Item2 is ItemEntity it)
                SetTextFrames((rec.Item2 as ItemEntity)?.Description ?? "");
            }
            else
            {
              ItemEntity it = currentMenu.SubItems[lastSelectIdx].Payload as ItemEntity;
              SetTextFrames(it.Description ?? "");
            }
          }
          else if (ActionBuild.Count == 2)
          {
            int i = csl.selectPos;
            // Position 0 is the header line and shows the menu's Payload text; other positions
            // shift down by one, so selectPos 1 maps to entry 0.
            if (i == 0)
            {
              SetTextFrames(currentMenu.Payload as string ?? "");
              break;
            }

            i--;
            if (currentMenu.SubItems == null)
            {
              // REPAIR ignores the position and shows a repair line built from what the input
              // entity carries.
              if(currentMenu.Name == "REPAIR")
              {
                string text = MaterialLogic.GetFullRepairLine(ocx, ocx.Input.GetCarry());
                SetTextFrames(text);
              }
              else
              {
                List<(string, object)> subitems = SB.Control.GetItems()
                                                        .Where(it => !it.IsSpecialItem())
                                                        .Select(it=> ( MenuTemplates.DescribeItem_Menu50(it), (object)it ) )
                                                        .ToList();

                var rec = subitems[i];
                if (rec.Item2 is ItemEntity it)
                  if( currentMenu.Name == "SALVAGE")
                  {
                    string text = MaterialLogic.GetFullSalvageLine(ocx, it);
                    SetTextFrames(text);
                  }
                  else if (currentMenu.Name == "UPGRADE")
                  {
                    string text = MaterialLogic.GetFullUpgradeLine(ocx, it);
                    SetTextFrames(text);
                  }
                  else
                    SetTextFrames((rec.Item2 as ItemEntity)?.Description ?? "");
              }
            }
            else
            {
              MenuItem mi = currentMenu.SubItems[i];
              // A MenuItem's own Description is preferred, with the Description of its ItemEntity
              // payload as the fallback.
              if (!string.IsNullOrEmpty(mi.Description))
                SetTextFrames(mi.Description ?? "");
              else
              {
                ItemEntity it = currentMenu.SubItems[i].Payload as ItemEntity;
                SetTextFrames(it.Description ?? "");
              }
            }
          }
        }
        break;
      }
    }
    else
      switch (scene.fn_input)
      {
      // After the list has closed, either key ends execution.
      case ConsoleKey.Backspace:
      case ConsoleKey.Enter:
        _isExecuting = false;
        break;
      }

    // At the root the selection is cleared after every key, so root choices never accumulate.
    if (csl != null && ActionBuild.Count == 1)
      csl.selectedItems.Clear();

    scene.fn_input = null;
  }

  #region Menu Processing
  void ProcessTalk(string text)
  {
    // A null text keeps the payload text already shown by the root dispatch.
    if (text != null)
      SetTextFrames(text);
  }

  /// <summary>
  /// The text is parsed as a Glyph, its scan summary is paged, and the raw text is kept so the
  /// final page can draw the element colours.
  /// </summary>
  void ProcessScan(string text)
  {
    Text = text;

    Glyph glyph = new Glyph(text);
    char[][] fg = glyph.charArrays;
    string str = ElementLogic.GetScanText(fg);
    SetTextFrames(str);
    ScanMapElements = text;
  }

  /// <summary>
  /// The action fills a list: entry 0 may be a string to show, and entry 1 may be an Action that
  /// runs through SuspendAndResume.
  /// </summary>
  void ProcessAction(Action<List<object>> act)
  {
    var output = new List<object>();
    act(output);

    if (output.Count > 0)
    {
      if (output[0] is string txt)
        SetTextFrames(txt);
    }

    if( output.Count > 1)
    {
      if (output[1] is Action newAct)
        SuspendAndResume(() => { newAct(); });

    }
  }

  /// <summary>
  /// This runs inside SuspendProgram, so the program has already stopped. The action runs now,
  /// while its results are applied later from the transition queue.
  /// </summary>
  void ProcessSuspendAction(Action<List<object>> act)
  {
    var output = new List<object>();
    act(output); // Order here is relevant.

    ActionFactory.AddCodeInTransitionQueue(() =>
    {
      if (output.Count > 0)
      {
        if (output[0] is string txt)
          SetTextFrames(txt);
      }

      if (output.Count > 1)
      {
        if (output[1] is Action newAct)
        {
          newAct();
        }
      }

      // Entry 2 picks the follow-up: "RESUME" reopens the program, "LEAVE" ends it, and "ROOT"
      // trims the stack to its first entry before reopening. Without entry 2 the program reopens;
      // any other string schedules nothing.
      if (output.Count > 2)
      {
        switch (output[2] as string)
        {
        case "RESUME":
          ScheduleResume();
          break;

        case "LEAVE":
          _isExecuting = false;
          break;

        case "ROOT":
          {
            MenuItem root = ActionBuild.First();
            ActionBuild.Clear();
            ActionBuild.Add(root);
            ScheduleResume();
          }
          break;
        }
      }
      else
      {
        ScheduleResume();
      }
    }, false);
  }

  /// <summary>
  /// Clears the last triggers, then stops the program and queues two things: clearing the time
  /// chain and one time step, and a "TR_SaveState" transition. A resume is scheduled afterwards.
  /// </summary>
  void ProcessSaveParty(string text)
  {
    if (text != null)
      SetTextFrames(text);

    SB.Rationale.GameCtx.LastTriggers.Clear();
    SuspendAndResume(() =>
    {
      ActionFactory.AddCodeInTransitionQueue(() =>
      {
        TimeFlow.ClearTimeChain();
        TimeFlow.PerformStep(false);
      });

      ActionFactory.RequestTransition(new ScenePackage
      {
        Raster = GameEngine.Transition_SubRaster,
        Name = "TR_SaveState"
      });
    });
  }
  #endregion


  /// <summary>
  /// The outro is skipped and execution stops before the callback runs, so the callback sees the
  /// program already halted.
  /// </summary>
  public void SuspendProgram(Action act)
  {
    scene.SkipOutro = true;
    _isExecuting = false;
    act();
  }

  /// <summary>
  /// Queues a run of "MP_InteractCharacter" that receives the original payload and this instance.
  /// </summary>
  public void ScheduleResume()
  {
    ActionFactory.AddCodeInTransitionQueue(() =>
    {
      SB.RunMicroprogram("MP_InteractCharacter", null,
                     null, null, null,
                     true, false, false, false, false, null, false, ocx.ctx_Payload, this);
    });
  }

  public void SuspendAndResume(Action act)
  {
    SuspendProgram(act);
    ScheduleResume();
  }

  public override void ProcessResult()
  {
    // The result is read here and nothing else is done with it.
    long? res = ocx.ctx_ExecutionContext.result;
  }

}
