/*
 * Four scene transitions, each exposed as a property that builds a new Action<ScenePackage>: a
 * title menu, a battle command menu, a symbol-entry quick-time prompt and a wait for a confirm
 * key. Each delegate blocks its caller in a loop that runs while ActionFactory.CurrentTransition
 * equals its own name, reads keys from pck.fn_input and reports through pck.fn_output or
 * CoreBattleContext.Instance. The first three share a frame-stepped sequence: snapshot the color
 * grid, add a layer, reveal a bordered panel two rows per engine frame, block in an input loop,
 * then blank the panel and restore the snapshot colors. In its finally block every delegate clears
 * the raster's layers and resets CurrentTransition if it still holds that delegate's name.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using static StepBack.Globals;
using Console = System.Console;
using Point = System.Drawing.Point;

namespace StepBack.ActionFactories
{
    internal partial class SceneTransitionActions
    {
        /// <summary>
        /// Each read of this property builds a new delegate. The caller passes a ScenePackage and
        /// gets back the confirmed menu label in fn_output, as the option string boxed as object.
        /// The delegate blocks the calling thread until a choice is confirmed and the panel is torn
        /// down, or until CurrentTransition stops naming this menu.
        /// </summary>
        public Action<ScenePackage> TR_GameSelectMenu =>
                  new Action<ScenePackage>((pck) =>
                  {
                      // Ten-slot history of recent menu keys, newest first, with '#' in slots not
                      // yet written. transCheckKeys replaces the whole string on each recorded
                      // key.
                      var keys = "##########";
                      // Shifts the ten-slot key history by one and writes the newest key at index
                      // 0. Each step moves a single slot, so the shift acts as a clean rotation.
                      // The lock is taken on the current string instance, and reassigning keys
                      // inside it means later calls lock a different object.
                      void transCheckKeys(char input) { lock (keys) { var slots = keys.ToCharArray(); for (int s = 0, e = 9; e > 0; e--, s++) { slots[e] = slots[e - 1]; } slots[0] = input; keys = new string(slots); } }
                      // The parameter shadows the outer history. Contains matches four consecutive
                      // 'D' slots anywhere in the history, so four Down presses in a row among the
                      // last ten recorded keys turn repeating-key evaluation on. For example, four
                      // Downs followed by Enter give "ADDDD#####", which matches. This method
                      // never turns the flag off.
                      void evalCommand(string keys)
                      {
                          if (keys.Contains("DDDD")) Flags.EvaluateRepeatingKeys = true;
                      }
                      try
                      {
                          // Unless Program.neverRepeatKeys is set, repeating-key evaluation is
                          // switched off while this menu runs. The Down-key sequence checked in
                          // evalCommand can switch it back on before a choice is confirmed.
                          if (!Program.neverRepeatKeys) Flags.EvaluateRepeatingKeys = false;
                          (ConsoleColor[][] colors, ConsoleColor[][] ogColors) colorSnapshot = ColorGrid.GetColorBackup();
                          // The color snapshot taken just above holds the grid as it was before
                          // any drawing, and the teardown stage copies it back. Everything this
                          // transition writes goes to this one layer, and the finally block clears
                          // the raster's layers.
                          var layer = pck.Raster.AddNewLayer<CharLayer>();
                          layer.SetTransparent();
                          var pckWidth = pck.Raster.Width;
                          var pckHeight = pck.Raster.Height;
                          var opts = new List<string>();
                          // "Continue" is offered, as the first entry, only when ram.bin exists in
                          // sessionDir.
                          var saveFilePath = Path.Combine(sessionDir, "ram.bin");
                          if (File.Exists(saveFilePath))
                          {
                              opts.Add("Continue");
                          }
                          // "New Game" is always present. After the blank spacer entry,
                          // GameEngine.Debug decides the rest: Debug and Gamemodes when it is set,
                          // Options otherwise. These exact strings are what fn_output returns, so
                          // callers must compare against the same labels.
                          opts.Add("New Game");
                          if (GameEngine.Debug)
                          {
                              opts.Add(" ");
                              opts.Add("Debug");
                              opts.Add("Gamemodes");
                          }
                          else
                          {
                              opts.Add(" ");
                              opts.Add("Options");
                          }

                          // Every logo cell that is not '¶' is colored black and white at an
                          // offset of (30, 3). '¶' cells are skipped, so only the logo's visible
                          // shape is recolored. Only colors change here; this loop writes no
                          // characters to the layer.
                          var logoGlyph = new Glyph("ETERNALDEGRADE_LOGO");
                          var logoPos = new Point(30, 3);
                          var logoRaster = logoGlyph.charArrays;
                          for (var row = 0; row < logoRaster.Length; row++)
                          {
                              var charArray = logoRaster[row];
                              for (var col = 0; col < charArray.Length; col++)
                              {
                                  var cChar = logoRaster[row][col];
                                  if (cChar == '¶') continue;
                                  ColorGrid.ColorizeRegion(col + logoPos.X, row + logoPos.Y, ConsoleColor.Black, ConsoleColor.White);
                              }
                          }

                          int width = 25;
                          // With no save file and GameEngine.Debug off, the list is New Game,
                          // spacer and Options, so height is 4 + 3 = 7.
                          int height = 4 + opts.Count; // Height with borders

                          // The panel is centered horizontally and sits 8 rows below the vertical
                          // center. Integer division rounds both halves down; for example, a
                          // 120-column raster gives x = 60 - 12 = 48.
                          int x = (pckWidth / 2) - (width / 2);
                          int y = (pckHeight / 2) - (height / 2) + 8;

                          var panel = new ConsoleTextPanel(width, height);
                          var panelRaster = panel.GetRaster();

                          // Each entry pairs its label with the same string boxed as object.
                          // GetCurrentOption().Item2 hands that object back as the result.
                          var optSelect = new ConsoleSelectList(15,
                              opts.Select(item => (item, (object)item)).ToList()); // adjust width as needed

                          var mustReturn = false;

                          // target is the number of reveal frames, at two panel rows per frame.
                          // With a 7-row raster, target = 3 + 1 = 4 and total = 9. The later
                          // stages key off these values: at target the AlwaysOnTop flip-flop is
                          // enabled, at target + 1 the input loop runs, at target + 4 the panel is
                          // torn down, and the loop ends once extentCount passes total.
                          int target = panelRaster.Length / 2 + 1;
                          int total = target + 5;

                          // extentCount counts the engine frames this transition has handled and
                          // picks which stage runs in each one. It advances once per frame, even
                          // on frames where no stage draws anything.
                          int extentCount = 0;

                          var frame = GameEngine.Frame;
                          // One stage runs per engine frame. The loop spins with 4 ms sleeps until
                          // GameEngine.Frame changes, so the animation follows the engine's frame
                          // rate rather than wall time. Setting CurrentTransition to anything else
                          // from outside ends the loop at its next check.
                          while (ActionFactory.CurrentTransition == "TR_GameSelectMenu")
                          {
                              if (GameEngine.Frame == frame)
                              {
                                  Thread.Sleep(4);
                                  continue;
                              }
                              else frame = GameEngine.Frame;

                              // Reveal stage: frame n writes and colors panel rows 2n and 2n+1,
                              // then draws the panel's last row just below them at 2n+2. The
                              // closing border therefore follows the growing panel down. With 7
                              // rows: frame 0 writes rows 0–1 with the border at 2, frame 1 writes
                              // rows 2–3 with the border at 4, frame 2 writes rows 4–5 with the
                              // border at 6, and frame 3 writes only row 6.
                              if (extentCount < target)
                              {
                                  int top = extentCount * 2;
                                  int bottom = (extentCount * 2) + 1;

                                  int next = (extentCount * 2) + 2;

                                  if (bottom < panelRaster.Length)
                                  {
                                      var topLine = panelRaster[top];
                                      var bottomLine = panelRaster[bottom];
                                      layer.WriteLine(topLine, x, y + top);
                                      layer.WriteLine(bottomLine, x, y + bottom);
                                      ColorGrid.ColorizeRegion(x, y + top, topLine.Length, 2, ConsoleColor.Black, ConsoleColor.White);
                                  }
                                  else if (top < panelRaster.Length)
                                  {
                                      // Reached only when the panel has an odd number of rows,
                                      // leaving the last row alone on the final reveal frame.
                                      var theLine = panelRaster[top];
                                      layer.WriteLine(theLine, x, y + top);
                                      ColorGrid.ColorizeRegion(x, y + top, theLine.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                                  }

                                  if (next < panelRaster.Length)
                                  {
                                      // The trailing border's color region takes its width from
                                      // row top, so it colors the same width as the rows above it.
                                      var otherLine = panelRaster[top];
                                      var theLine = panelRaster[panelRaster.Length - 1];
                                      layer.WriteLine(theLine, x, y + next);
                                      ColorGrid.ColorizeRegion(x, y + next, otherLine.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                                  }
                              }
                              if (extentCount == target)
                              {
                                  // On the first frame after the reveal, AlwaysOnTop flip-flop is
                                  // allowed. Of the four transitions here, only this menu sets
                                  // that flag.
                                  AlwaysOnTop.FlipFlopAllowed = true;
                              }
                              // Input stage: this inner loop blocks the frame loop entirely. It
                              // polls every 26 ms and redraws the list on each pass until a choice
                              // is confirmed or CurrentTransition changes. extentCount does not
                              // advance inside it, so teardown runs on later frames, only after
                              // this loop exits.
                              if (extentCount == target + 1)
                                  while (!mustReturn && ActionFactory.CurrentTransition == "TR_GameSelectMenu")
                                  {
                                      layer.WriteText(optSelect.GetRaster(), x + 6, y + 1);
                                      // A non-null fn_input is a pending key. It is cleared after
                                      // handling, so the next pass waits for a new key.
                                      if (pck.fn_input != null)
                                      {
                                          // This first switch only records the key in the history.
                                          // Enter and Space also check the history for the repeat
                                          // command before the selection is confirmed below.
                                          switch (pck.fn_input)
                                          {
                                              case ConsoleKey.UpArrow: transCheckKeys('U'); break;
                                              case ConsoleKey.DownArrow: transCheckKeys('D'); break;
                                              case ConsoleKey.LeftArrow: transCheckKeys('L'); break;
                                              case ConsoleKey.RightArrow: transCheckKeys('R'); break;
                                              case ConsoleKey.Backspace:
                                              case ConsoleKey.Escape: transCheckKeys('B'); break;
                                              case ConsoleKey.Spacebar:
                                              case ConsoleKey.Enter: transCheckKeys('A'); evalCommand(keys); break;
                                          }

                                          // Every key, confirm keys included, reaches the list
                                          // before the confirm check, so Enter reads whatever
                                          // option the list holds after this call.
                                          optSelect.EvalConsoleKey((ConsoleKey)pck.fn_input);

                                          switch (pck.fn_input)
                                          {
                                              // Enter or Space confirms: the current option's
                                              // boxed label becomes fn_output, and mustReturn ends
                                              // the input loop. Escape and Backspace are recorded
                                              // as 'B' in the history but otherwise leave the menu
                                              // open.
                                              case ConsoleKey.Spacebar:
                                              case ConsoleKey.Enter:
                                                  if (mustReturn) break;
                                                  pck.fn_output = optSelect.GetCurrentOption().Item2;
                                                  mustReturn = true;
                                                  break;
                                              case ConsoleKey.Escape: break;
                                              case ConsoleKey.Backspace: break;
                                          }
                                          pck.fn_input = null;
                                      }
                                      // Checked after the key block so that the confirming pass
                                      // exits without sleeping first.
                                      if (mustReturn) break;
                                      Thread.Sleep(26);
                                  }

                              // Teardown stage, three frames after the input stage. For each panel
                              // row, the top border is copied one row lower, then the row itself
                              // is filled with '¶'. The next pass blanks that lower row too, so
                              // every panel row ends up as '¶' when the loop finishes. Each row is
                              // then recolored from the snapshot, which requires y + e to be a
                              // valid snapshot row.
                              if (extentCount == target + 4)
                              {
                                  for (int e = 0; e < panelRaster.Length; e++)
                                  {
                                      // The condition excludes only the last row, so nothing is
                                      // copied below the panel.
                                      if (e + 1 < panelRaster.Length && e < panelRaster.Length - 1)
                                      {
                                          var theLine = panelRaster[0];
                                          layer.WriteLine(theLine, x, y + e + 1);
                                      }
                                      var lineWidth = panelRaster[0].Length;
                                      var blankLine = AsciiHelpers.GetFilledLine('¶', lineWidth);
                                      layer.WriteLine(blankLine, x, y + e);
                                      var ind = y + e;
                                      // Both snapshot color arrays are copied back one cell at a
                                      // time across the whole raster width, not just the panel's
                                      // columns.
                                      for (int _W = 0; _W < pckWidth; _W++)
                                      {
                                          var color1 = colorSnapshot.colors[ind][_W];
                                          var color2 = colorSnapshot.ogColors[ind][_W];
                                          ColorGrid.ColorizeRegion(_W, ind, 1, 1, color1, color2);
                                      }
                                  }
                              }
                              // After teardown, extentCount equals total; one idle frame later it
                              // passes total and the loop ends. With target 4, teardown runs at 8,
                              // and the loop breaks when the counter reaches 10.
                              extentCount++;

                              if (extentCount > total)
                              {
                                  break;
                              }
                          }
                      }
                      catch (Exception ex)
                      {
                          // Any exception goes to ErrorLogic.Throw. The finally block still runs
                          // afterwards, whether that call returns or throws.
                          ErrorLogic.Throw(ex);
                      }
                      finally
                      {
                          // This runs on every exit path and clears the raster's layers, including
                          // the one added at the start. CurrentTransition is reset only if it
                          // still names this menu, so a transition set elsewhere in the meantime
                          // is left in place.
                          pck.Raster.ClearLayers();
                          if (ActionFactory.CurrentTransition == "TR_GameSelectMenu") ActionFactory.CurrentTransition = null;
                      }

                  });

        /// <summary>
        /// Uses the same frame-stepped stages as the game-select menu, with a fixed Attack/Defend
        /// list, bottom-left placement, a sound during the reveal and a camera that follows the
        /// highlighted option. The confirmed label, "Attack" or "Defend", is returned boxed in
        /// fn_output.
        /// </summary>
        public Action<ScenePackage> TR_CoreBattleMenu =>
                  new Action<ScenePackage>((pck) =>
                  {
                      try
                      {
                          if (!Program.neverRepeatKeys) Flags.EvaluateRepeatingKeys = false;
                          (ConsoleColor[][] colors, ConsoleColor[][] ogColors) colorSnapshot = ColorGrid.GetColorBackup();
                          var layer = pck.Raster.AddNewLayer<CharLayer>();
                          layer.SetTransparent();
                          var pckWidth = pck.Raster.Width;
                          var pckHeight = pck.Raster.Height;
                          var battleInput = new List<string>() { "Attack", "Defend" };

                          int width = 25;
                          int height = 4 + battleInput.Count; // Height with borders

                          var padding = 6;

                          var x = padding;
                          // Two options give height 6. The panel starts padding columns from the
                          // left, and its top row is height + 3 rows above the raster's bottom;
                          // for example, a 40-row raster puts y at 31.
                          var y = pckHeight - (height + 3);

                          var panel = new ConsoleTextPanel(width, height);
                          var panelRaster = panel.GetRaster();

                          var battleInputSelect = new ConsoleSelectList(15,
                              battleInput.Select(item => (item, (object)item)).ToList()); // adjust width as needed

                          var mustReturn = false;

                          // Same stage counters as the game-select menu: reveal below target,
                          // input at target + 1, teardown at target + 4, exit once extentCount
                          // passes total. Unlike that menu, nothing happens on the frame equal to
                          // target.
                          int target = panelRaster.Length / 2 + 1;
                          int total = target + 5;

                          int extentCount = 0;

                          var frame = GameEngine.Frame;
                          while (ActionFactory.CurrentTransition == "TR_CoreBattleMenu")
                          {
                              if (GameEngine.Frame == frame)
                              {
                                  Thread.Sleep(4);
                                  continue;
                              }
                              else frame = GameEngine.Frame;

                              if (extentCount < target)
                              {
                                  int top = extentCount * 2;
                                  int bottom = (extentCount * 2) + 1;

                                  int next = (extentCount * 2) + 2;

                                  if (bottom < panelRaster.Length)
                                  {
                                      var topLine = panelRaster[top];
                                      var bottomLine = panelRaster[bottom];
                                      layer.WriteLine(topLine, x, y + top);
                                      layer.WriteLine(bottomLine, x, y + bottom);
                                      ColorGrid.ColorizeRegion(x, y + top, topLine.Length, 2, ConsoleColor.Black, ConsoleColor.White);
                                  }
                                  else if (top < panelRaster.Length)
                                  {
                                      var theLine = panelRaster[top];
                                      layer.WriteLine(theLine, x, y + top);
                                      ColorGrid.ColorizeRegion(x, y + top, theLine.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                                  }

                                  if (next < panelRaster.Length)
                                  {
                                      var otherLine = panelRaster[top];
                                      var theLine = panelRaster[panelRaster.Length - 1];
                                      layer.WriteLine(theLine, x, y + next);
                                      ColorGrid.ColorizeRegion(x, y + next, otherLine.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                                      // CoreOpenMenu fires on every reveal frame that still has
                                      // room for the trailing border, so the sound repeats while
                                      // the panel grows.
                                      SfxLogic.FireSfx("CoreOpenMenu");
                                  }
                              }

                              // w holds the selection index the camera was last set for. It is
                              // reset to 0 on every frame, but the input loop runs entirely within
                              // one frame, so the value holds for the whole selection. Because it
                              // starts at 0, the camera stays unchanged until the highlight first
                              // moves.
                              int w = 0;
                              if (extentCount == target + 1)
                                  while (!mustReturn && ActionFactory.CurrentTransition == "TR_CoreBattleMenu")
                                  {
                                      layer.WriteText(battleInputSelect.GetRaster(), x + 6, y + 1);

                                      // The camera follows the highlight: index 0 (Attack) gives
                                      // camera 0 and index 1 (Defend) gives camera 1, both shifted
                                      // by 2 when the enemy's stance is Attack. For example,
                                      // Defend against an attacking enemy selects camera 3. The
                                      // check runs before this pass's key is handled, so a move
                                      // shows up on the next 26 ms pass.
                                      if (battleInputSelect.selectPos != w)
                                      {
                                          w = battleInputSelect.selectPos;
                                          switch (battleInputSelect.selectPos)
                                          {
                                              case 0: SceneBackgroundActions.Camera = CoreBattleContext.Instance.EnemyStance == CoreBattleStance.Attack ? 2 : 0; break;
                                              case 1: SceneBackgroundActions.Camera = 1 + (CoreBattleContext.Instance.EnemyStance == CoreBattleStance.Attack ? 2 : 0); break;
                                          }
                                      }
                                      if (pck.fn_input != null)
                                      {
                                          // The key reaches the list before the confirm check, so
                                          // Enter confirms whichever option is highlighted after
                                          // it. Escape and Backspace leave the menu open.
                                          battleInputSelect.EvalConsoleKey((ConsoleKey)pck.fn_input);

                                          switch (pck.fn_input)
                                          {
                                              case ConsoleKey.Spacebar:
                                              case ConsoleKey.Enter:
                                                  pck.fn_output = battleInputSelect.GetCurrentOption().Item2;
                                                  mustReturn = true;
                                                  break;
                                              case ConsoleKey.Escape: break;
                                              case ConsoleKey.Backspace: break;
                                          }
                                          pck.fn_input = null;
                                      }
                                      if (mustReturn) break;
                                      Thread.Sleep(26);
                                  }

                              if (extentCount == target + 4)
                              {
                                  for (int e = 0; e < panelRaster.Length; e++)
                                  {
                                      if (e + 1 < panelRaster.Length && e < panelRaster.Length - 1)
                                      {
                                          var theLine = panelRaster[0];
                                          layer.WriteLine(theLine, x, y + e + 1);
                                      }
                                      var lineWidth = panelRaster[0].Length;
                                      var blankLine = AsciiHelpers.GetFilledLine('¶', lineWidth);
                                      layer.WriteLine(blankLine, x, y + e);
                                      var ind = y + e;
                                      for (int _W = 0; _W < pckWidth; _W++)
                                      {
                                          var color1 = colorSnapshot.colors[ind][_W];
                                          var color2 = colorSnapshot.ogColors[ind][_W];
                                          ColorGrid.ColorizeRegion(_W, ind, 1, 1, color1, color2);
                                      }
                                  }
                              }
                              extentCount++;

                              if (extentCount > total)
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
                          if (ActionFactory.CurrentTransition == "TR_CoreBattleMenu") ActionFactory.CurrentTransition = null;
                      }

                  });

        /// <summary>
        /// Runs a quick-time prompt in which the player must enter the symbols of
        /// CoreBattleContext.Instance.QTE_Word in order. The result is reported only through
        /// QTE_Success; this delegate writes nothing to fn_output.
        /// </summary>
        public Action<ScenePackage> TR_CoreBattleQTE =>
                  new Action<ScenePackage>((pck) =>
                  {
                      try
                      {
                          if (!Program.neverRepeatKeys) Flags.EvaluateRepeatingKeys = false;
                          (ConsoleColor[][] colors, ConsoleColor[][] ogColors) colorSnapshot = ColorGrid.GetColorBackup();
                          var layer = pck.Raster.AddNewLayer<CharLayer>();
                          layer.SetTransparent();
                          var pckWidth = pck.Raster.Width;
                          var pckHeight = pck.Raster.Height;

                          // target holds the required symbols and build holds the keys entered so
                          // far. IsTargetAchieved is true only when build has the same length and
                          // the same symbols in the same order. For the word "↑↓X", pressing Up,
                          // Down and then Enter builds the same three characters and succeeds.
                          var target = new List<char>(CoreBattleContext.Instance.QTE_Word.ToCharArray());
                          var build = new List<char>();
                          bool IsTargetAchieved() => build.SequenceEqual(target);

                          // Each symbol takes a 9-column slot, plus 9 more columns for the frame;
                          // a four-symbol word gives width 45. The panel's right edge is 16
                          // columns in from the raster's right edge, and its top row is 14 rows
                          // above the bottom.
                          int width = 9 + (9 * target.Count);
                          int height = 8; // Height with borders

                          var x = pckWidth - (width + 16);
                          var y = pckHeight - (height + 6);

                          var panel = new ConsoleTextPanel(width, height);
                          var panelRaster = panel.GetRaster();

                          var mustReturn = false;

                          // target2 plays the role that target has in the menus, since target here
                          // names the symbol list.
                          int target2 = panelRaster.Length / 2 + 1;
                          int total = target2 + 5;

                          int extentCount = 0;

                          var frame = GameEngine.Frame;
                          while (ActionFactory.CurrentTransition == "TR_CoreBattleQTE")
                          {
                              if (GameEngine.Frame == frame)
                              {
                                  Thread.Sleep(4);
                                  continue;
                              }
                              else frame = GameEngine.Frame;

                              if (extentCount < target2)
                              {
                                  int top = extentCount * 2;
                                  int bottom = (extentCount * 2) + 1;

                                  int next = (extentCount * 2) + 2;

                                  if (bottom < panelRaster.Length)
                                  {
                                      var topLine = panelRaster[top];
                                      var bottomLine = panelRaster[bottom];
                                      layer.WriteLine(topLine, x, y + top);
                                      layer.WriteLine(bottomLine, x, y + bottom);
                                      ColorGrid.ColorizeRegion(x, y + top, topLine.Length, 2, ConsoleColor.Black, ConsoleColor.White);
                                  }
                                  else if (top < panelRaster.Length)
                                  {
                                      var theLine = panelRaster[top];
                                      layer.WriteLine(theLine, x, y + top);
                                      ColorGrid.ColorizeRegion(x, y + top, theLine.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                                  }

                                  if (next < panelRaster.Length)
                                  {
                                      var otherLine = panelRaster[top];
                                      var theLine = panelRaster[panelRaster.Length - 1];
                                      layer.WriteLine(theLine, x, y + next);
                                      ColorGrid.ColorizeRegion(x, y + next, otherLine.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                                  }
                              }

                              if (extentCount == target2 + 1)
                                  while (!mustReturn && ActionFactory.CurrentTransition == "TR_CoreBattleQTE")
                                  {
                                      // Every pass redraws all slots at x + 4 + 9 * index. A slot
                                      // not yet reached shows the glyph for its required symbol:
                                      // arrows map to arrow glyphs and anything else to a circle
                                      // outline. A reached slot shows SLASHBAR when the entry
                                      // matched and NULLED when it did not. Glyphs are built anew
                                      // for each slot on each pass.
                                      for (int _qc = 0; _qc < CoreBattleContext.Instance.QTE_Word.Length; _qc++)
                                      {
                                          var _QTE_Input = CoreBattleContext.Instance.QTE_Word[_qc];
                                          Glyph qteType;
                                          switch (_QTE_Input)
                                          {
                                              case '←': qteType = new Glyph("SYMBOLLEFTARROW"); break;
                                              case '↑': qteType = new Glyph("SYMBOLUPARROW"); break;
                                              case '↓': qteType = new Glyph("SYMBOLDOWNARROW"); break;
                                              case '→': qteType = new Glyph("SYMBOLRIGHTARROW"); break;
                                              default: qteType = new Glyph("CIRCLEOUTLINE"); break;
                                          }

                                          // Slots at or past build.Count have no entry yet.
                                          // Entries beyond the word's length are never drawn,
                                          // since the loop stops at the word's end.
                                          if (!(_qc < build.Count))
                                          {
                                              layer.DrawGlyph(qteType, x + 4 + (_qc * 9), y + 2);
                                              continue;
                                          }

                                          if (build[_qc] == target[_qc])
                                          {
                                              var _rightGlyph = new Glyph("SLASHBAR");
                                              layer.DrawGlyph(_rightGlyph, x + 4 + (_qc * 9), y + 2);
                                          }
                                          else
                                          {
                                              var _wrongGlyph = new Glyph("NULLED");
                                              layer.DrawGlyph(_wrongGlyph, x + 4 + (_qc * 9), y + 2);
                                          }
                                      }

                                      if (pck.fn_input != null)
                                      {
                                          // Arrows map to their own symbol, and Enter and Space
                                          // map to 'X', which matches slots whose symbol is 'X'.
                                          // Any other key, including the four listed with no
                                          // action, leaves ' '. Every key is appended, so an
                                          // unmapped key still fills a slot.
                                          var pressed = ' ';
                                          switch (pck.fn_input)
                                          {
                                              case ConsoleKey.LeftArrow:
                                                  pressed = '←';
                                                  break;
                                              case ConsoleKey.RightArrow:
                                                  pressed = '→';
                                                  break;
                                              case ConsoleKey.UpArrow:
                                                  pressed = '↑';
                                                  break;
                                              case ConsoleKey.DownArrow:
                                                  pressed = '↓';
                                                  break;
                                              case ConsoleKey.Enter:
                                              case ConsoleKey.Spacebar:
                                                  pressed = 'X';
                                                  break;
                                              case ConsoleKey.PageUp: break;
                                              case ConsoleKey.PageDown: break;
                                              case ConsoleKey.End: break;
                                              case ConsoleKey.Home: break;
                                          }
                                          build.Add(pressed);

                                          // A full match plays Menu_Action, sets QTE_Success and
                                          // ends the input loop. Any other entry, right or wrong,
                                          // plays Menu_Move. Apart from a match, the input loop
                                          // ends only when CurrentTransition changes, and
                                          // QTE_Success is written only here, only as true.
                                          if (IsTargetAchieved())
                                          {
                                              SfxLogic.FireSfx("Menu_Action");
                                              CoreBattleContext.Instance.QTE_Success = true;
                                              mustReturn = true;
                                          }
                                          else
                                          {
                                              SfxLogic.FireSfx("Menu_Move");
                                          }
                                          pck.fn_input = null;
                                      }
                                      if (mustReturn) break;
                                      Thread.Sleep(26);
                                  }

                              // Same teardown as the menus: the panel rows become '¶' and their
                              // colors are restored from the snapshot across the full width.
                              if (extentCount == target2 + 4)
                              {
                                  for (int e = 0; e < panelRaster.Length; e++)
                                  {
                                      if (e + 1 < panelRaster.Length && e < panelRaster.Length - 1)
                                      {
                                          var theLine = panelRaster[0];
                                          layer.WriteLine(theLine, x, y + e + 1);
                                      }
                                      var lineWidth = panelRaster[0].Length;
                                      var blankLine = AsciiHelpers.GetFilledLine('¶', lineWidth);
                                      layer.WriteLine(blankLine, x, y + e);
                                      var ind = y + e;
                                      for (int _W = 0; _W < pckWidth; _W++)
                                      {
                                          var color1 = colorSnapshot.colors[ind][_W];
                                          var color2 = colorSnapshot.ogColors[ind][_W];
                                          ColorGrid.ColorizeRegion(_W, ind, 1, 1, color1, color2);
                                      }
                                  }
                              }
                              extentCount++;

                              if (extentCount > total)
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
                          // Layers are cleared and CurrentTransition is reset as in the other
                          // transitions, whether the prompt succeeded, the transition was switched
                          // away or an exception was reported.
                          pck.Raster.ClearLayers();
                          if (ActionFactory.CurrentTransition == "TR_CoreBattleQTE") ActionFactory.CurrentTransition = null;
                      }
                  });

        /// <summary>
        /// Waits for a confirm key without drawing anything. It polls fn_input every 69 ms,
        /// independent of engine frames, and discards any key other than Enter or Space.
        /// </summary>
        public Action<ScenePackage> TR_WaitEnter =>
                  new Action<ScenePackage>((pck) =>
                  {
                      try
                      {
                          if (!Program.neverRepeatKeys) Flags.EvaluateRepeatingKeys = false;
                          while (ActionFactory.CurrentTransition == "TR_WaitEnter")
                          {
                              if (pck.fn_input != null)
                              {
                                  switch (pck.fn_input)
                                  {
                                      // Enter or Space sets fn_output to "SKIP" and returns from
                                      // the delegate. The return still runs the finally block,
                                      // which clears the layers and resets CurrentTransition.
                                      case ConsoleKey.Spacebar:
                                      case ConsoleKey.Enter:
                                          // WaitEnter
                                          pck.fn_output = "SKIP";
                                          return;
                                  }
                                  pck.fn_input = null;
                              }
                              Thread.Sleep(69);
                          }
                      }
                      catch (Exception ex)
                      {
                          ErrorLogic.Throw(ex);
                      }
                      finally
                      {
                          // This transition adds no layer of its own, yet it still calls
                          // ClearLayers on exit like the others.
                          pck.Raster.ClearLayers();
                          if (ActionFactory.CurrentTransition == "TR_WaitEnter") ActionFactory.CurrentTransition = null;
                      }
                  });
    }
}
