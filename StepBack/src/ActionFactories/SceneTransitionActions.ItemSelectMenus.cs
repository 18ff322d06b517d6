/*
 * Shows three console overlay menus that let the player pick from a list. Each runs as a
 * transition action for as long as ActionFactory.CurrentTransition holds its own name. Each saves
 * the screen colours and opens a framed panel on a new layer, two rows per engine frame. It then
 * blocks in an input loop that feeds keys from the package's fn_input to a ConsoleSelectList and
 * writes the choice to fn_output, then overwrites the panel, restores the saved colours, clears
 * the layers and resets the transition name. The first two list the control entity's non-special
 * items, the async one also publishing its result to ActionFactory.AsyncItemSelect; the third
 * lists strings from the payload.
 */
using StepBack.Game;
using StepBack.Game.Items;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Threading;

namespace StepBack.ActionFactories
{
    internal partial class SceneTransitionActions
    {
        /// <summary>
        /// The property is expression-bodied, so each read builds a new delegate. The payload is an
        /// optional header string, and a trailing '|' turns on multi-select. Enter or Space stores
        /// the selected items in fn_output, and Backspace or Escape stores ItemTemplates.Nothing.
        /// </summary>
        public Action<ScenePackage> TR_ItemSelectMenu =>
            new Action<ScenePackage>((ScenePackage pck) =>
            {
                // Any exception goes to ErrorLogic.Throw, and the finally block still clears the
                // layers and the transition name.
                try
                {
                    (ConsoleColor[][] FG, ConsoleColor[][] BG) colorstate_orig = ColorGrid.GetColorBackup();
                    // A payload that is not a string gives a null header, which means no header
                    // box and no reserved header rows.
                    string header = pck.ctx_payload as string;
                    bool multiselect = false;
                    if (!string.IsNullOrEmpty(header) && header.Last() == '|')
                    {
                        multiselect = true;
                        // Example: "Pick two|" becomes "Pick two" with multi-select on. A bare "|"
                        // becomes an empty header that is not null, so header space is still
                        // reserved.
                        header = header.Substring(0, header.Length - 1);
                    }
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();
                    int screenWidth = pck.Raster.Width;
                    int screenHeight = pck.Raster.Height;
                    // Four rows are reserved for the header when there is one, and the select list
                    // is drawn that many rows below the panel top.
                    int heightOffset = ((header != null) ? 4 : 0);
                    int panelWidth = 60;
                    int panelHeight = 18 + heightOffset;
                    char[][] headerText = null;
                    // The panel is centred on screen. On a 120 by 40 screen with a header,
                    // panelHeight is 22, so the panel starts at column 60 - 30 = 30 and row 20 -
                    // 11 = 9.
                    int panelPosX = screenWidth / 2 - panelWidth / 2;
                    int panelPosY = screenHeight / 2 - panelHeight / 2;
                    if (header != null)
                    {
                        // The header box is three columns narrower than the panel and is later
                        // drawn at panelPosX + 1, panelPosY + 1.
                        var headerBox = new ConsoleTextPanel(panelWidth - 3, 4, header, ' ');
                        headerText = headerBox.GetRaster();
                    }
                    var entity_control = pck.ctx_rationale.GameCtx.GetControlEntity();
                    // Special items are filtered out. The following loop then drops every null
                    // entry, because Remove deletes one occurrence per call and returns false once
                    // none are left.
                    var items = entity_control.GetItems().Where(it => !it.IsSpecialItem()).ToList();
                    while (items.Remove(null)) ;
                    // When nothing remains, the single ItemTemplates.Nothing entry is listed so
                    // the select list is never empty.
                    if (items.Count == 0)
                    {
                        items = new List<ItemEntity>() { ItemTemplates.Nothing };
                    }
                    var panel = new ConsoleTextPanel(panelWidth, panelHeight, "", '┼', 2);
                    var raster = panel.GetRaster();
                    // Each entry pairs the item's display name with the item object, which is what
                    // GetSelectedItems hands back. The list is 50 columns wide and five rows
                    // shorter than the panel.
                    var selectList = new ConsoleSelectList(50, items.Select(item => (item?.GetNaturalValueName(), (object)item)).ToList(), multiselect: multiselect, maxHeight: panelHeight - 5);
                    bool loop_running = false;
                    // The timeline is counted in steps. The opening runs for texT0 steps, the
                    // input loop runs at step texT0 + 1, and the panel is erased at step texT0 +
                    // 4. The action ends once step texT1 is done. For a 22-row raster, texT0 is 12
                    // and texT1 is 17.
                    int texT0 = raster.Length / 2 + 1;
                    int texT1 = texT0 + 5;
                    int frame = 0;
                    // Only one step runs per engine frame: the loop polls every 2 ms until
                    // GameEngine.Frame changes, so the animation speed follows the engine.
                    long curframe = GameEngine.Frame;
                    // If other code changes CurrentTransition, the loop ends without a choice, and
                    // fn_output keeps whatever it held before.
                    while (ActionFactory.CurrentTransition == nameof(TR_ItemSelectMenu))
                    {
                        if (GameEngine.Frame == curframe)
                        {
                            Thread.Sleep(2);
                            continue;
                        }
                        curframe = GameEngine.Frame;

                        // In the opening, step f reveals rows 2f and 2f + 1 in black on white.
                        // With 22 rows, step 10 draws rows 20 and 21, and step 11 draws nothing.
                        if (frame < texT0)
                        {
                            int pn = frame * 2;
                            int pn1 = frame * 2 + 1;
                            int mn = frame * 2 + 2;

                            if (pn1 < raster.Length)
                            {
                                char[] al = raster[pn];
                                char[] al1 = raster[pn1];
                                layer.WriteLine(al, panelPosX, panelPosY + pn);
                                layer.WriteLine(al1, panelPosX, panelPosY + pn1);
                                ColorGrid.ColorizeRegion(panelPosX, panelPosY + pn, al.Length, 2, ConsoleColor.Black, ConsoleColor.White);
                            }
                            else if (pn < raster.Length)
                            {
                                // An odd row count leaves the last row to be drawn alone.
                                char[] al = raster[pn];
                                layer.WriteLine(al, panelPosX, panelPosY + pn);
                                ColorGrid.ColorizeRegion(panelPosX, panelPosY + pn, al.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                            }

                            // The panel's last row is drawn just below the revealed part as a
                            // moving bottom edge, and the next step's rows overwrite it. Its
                            // colour width comes from row pn.
                            if (mn < raster.Length)
                            {
                                char[] al = raster[pn];
                                char[] rel1 = raster[raster.Length - 1];
                                layer.WriteLine(rel1, panelPosX, panelPosY + mn);
                                ColorGrid.ColorizeRegion(panelPosX, panelPosY + mn, al.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                            }
                        }

                        // This inner loop holds up the outer loop, so the step counter does not
                        // advance until a choice is made or CurrentTransition changes.
                        if (frame == texT0 + 1)
                        {
                            while (loop_running == false && ActionFactory.CurrentTransition == nameof(TR_ItemSelectMenu))
                            {
                                // The header and list are redrawn on every pass, about every 20
                                // ms, so changes made by EvalConsoleKey show on the next pass.
                                if (header != null)
                                    layer.WriteText(headerText, panelPosX + 1, panelPosY + 1);

                                layer.WriteText(selectList.GetRaster(), panelPosX + 3, panelPosY + heightOffset);


                                // fn_input holds at most one pending key. Every key is passed to
                                // the list first, so Enter or Space reach EvalConsoleKey before
                                // the selection is read.
                                if (pck.fn_input is var key && key.HasValue)
                                {
                                    selectList.EvalConsoleKey(key.Value);

                                    switch (key.Value)
                                    {
                                        case ConsoleKey.Enter:
                                        case ConsoleKey.Spacebar:
                                            // The collection from GetSelectedItems is stored as it
                                            // is, holding item objects rather than their names.
                                            pck.fn_output = selectList.GetSelectedItems();
                                            loop_running = true;
                                            break;
                                        case ConsoleKey.Backspace:
                                        case ConsoleKey.Escape:
                                            // Cancelling stores a single item, not a collection.
                                            pck.fn_output = ItemTemplates.Nothing;
                                            loop_running = true;
                                            break;
                                    }

                                    // Clearing the input ensures the same key is never handled
                                    // twice.
                                    pck.fn_input = null;
                                }

                                if (loop_running)
                                    break;

                                Thread.Sleep(20);
                            }
                        }

                        // In the closing, each panel row is overwritten in a single step with a
                        // line of '¶' as wide as raster row 0. The saved colours are then restored
                        // across the full screen width of that row. The copy of row 0 written at k
                        // + 1 is replaced on the next pass, so afterwards every row holds the '¶'
                        // line.
                        if (frame == texT0 + 4)
                        {
                            for (int k = 0; k < raster.Length; k++)
                            {

                                if (k + 1 < raster.Length && k < raster.Length - 1)
                                {
                                    char[] pn1 = raster[0];
                                    layer.WriteLine(pn1, panelPosX, panelPosY + k + 1);
                                }

                                int maxPanelWidth = raster[0].Length;
                                string eraseLine = AsciiHelpers.GetFilledLine('¶', maxPanelWidth);
                                layer.WriteLine(eraseLine, panelPosX, panelPosY + k);
                                // Despite its name, col is a screen row; the backup arrays are
                                // indexed by row, then column.
                                int col = panelPosY + k;
                                for (int i = 0; i < screenWidth; i++)
                                {
                                    ConsoleColor t0 = colorstate_orig.FG[col][i];
                                    ConsoleColor t1 = colorstate_orig.BG[col][i];
                                    ColorGrid.ColorizeRegion(i, col, 1, 1, t0, t1);
                                }
                            }
                        }
                        // Breaking after step texT1 leaves the cleanup to the finally block.
                        frame++;
                        if (frame > texT1)
                            break;
                    }
                }
                catch (Exception e) { ErrorLogic.Throw(e); }
                finally
                {
                    // All layers on this raster are cleared, including the panel layer. The
                    // transition name is reset only if it still names this menu, so a newer
                    // transition set meanwhile is kept.
                    pck.Raster.ClearLayers();
                    if (ActionFactory.CurrentTransition == nameof(TR_ItemSelectMenu))
                        ActionFactory.CurrentTransition = null;
                }
            });

        /// <summary>
        /// The flow matches TR_ItemSelectMenu, except that the header box is two columns narrower
        /// than the panel rather than three. The result is also copied into the shared
        /// ActionFactory.AsyncItemSelect array.
        /// </summary>
        public Action<ScenePackage> TR_AsyncItemSelectMenu =>
            new Action<ScenePackage>((ScenePackage pck) =>
            {
                try
                {
                    (ConsoleColor[][] FG, ConsoleColor[][] BG) colorstate_orig = ColorGrid.GetColorBackup();
                    string header = pck.ctx_payload as string;
                    bool multiselect = false;
                    // A trailing '|' on the header again turns on multi-select and is removed.
                    if (!string.IsNullOrEmpty(header) && header.Last() == '|')
                    {
                        multiselect = true;
                        header = header.Substring(0, header.Length - 1);
                    }
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();
                    int screenWidth = pck.Raster.Width;
                    int screenHeight = pck.Raster.Height;
                    int heightOffset = ((header != null) ? 4 : 0);
                    int panelWidth = 60;
                    int panelHeight = 18 + heightOffset;
                    char[][] headerText = null;
                    int panelPosX = screenWidth / 2 - panelWidth / 2;
                    int panelPosY = screenHeight / 2 - panelHeight / 2;
                    if (header != null)
                    {
                        var headerBox = new ConsoleTextPanel(panelWidth - 2, 4, header, ' ');
                        headerText = headerBox.GetRaster();
                    }
                    var entity_control = pck.ctx_rationale.GameCtx.GetControlEntity();
                    // The items are the control entity's non-special, non-null items, with
                    // ItemTemplates.Nothing standing in when the list is empty.
                    var items = entity_control.GetItems().Where(it => !it.IsSpecialItem()).ToList();
                    while (items.Remove(null)) ;
                    if (items.Count == 0)
                    {
                        items = new List<ItemEntity>() { ItemTemplates.Nothing };
                    }
                    var panel = new ConsoleTextPanel(panelWidth, panelHeight, "", '┼', 2);
                    var raster = panel.GetRaster();
                    var selectList = new ConsoleSelectList(50, items.Select(item => (item?.GetNaturalValueName(), (object)item)).ToList(), multiselect: multiselect, maxHeight: panelHeight - 5);
                    bool loop_running = false;
                    // With a 22-row raster, the opening covers steps 0 to 11, input is taken at
                    // step 13, the panel is erased at step 16 and the loop ends after step 17.
                    int texT0 = raster.Length / 2 + 1;
                    int texT1 = texT0 + 5;
                    int frame = 0;
                    long curframe = GameEngine.Frame;
                    // The loop checks this menu's own name, so it stops as soon as
                    // CurrentTransition names anything else.
                    while (ActionFactory.CurrentTransition == nameof(TR_AsyncItemSelectMenu))
                    {
                        if (GameEngine.Frame == curframe)
                        {
                            Thread.Sleep(2);
                            continue;
                        }
                        curframe = GameEngine.Frame;

                        // The same two-rows-per-frame opening is used, with the last panel row
                        // drawn just below the revealed part.
                        if (frame < texT0)
                        {
                            int pn = frame * 2;
                            int pn1 = frame * 2 + 1;
                            int mn = frame * 2 + 2;

                            if (pn1 < raster.Length)
                            {
                                char[] al = raster[pn];
                                char[] al1 = raster[pn1];
                                layer.WriteLine(al, panelPosX, panelPosY + pn);
                                layer.WriteLine(al1, panelPosX, panelPosY + pn1);
                                ColorGrid.ColorizeRegion(panelPosX, panelPosY + pn, al.Length, 2, ConsoleColor.Black, ConsoleColor.White);
                            }
                            else if (pn < raster.Length)
                            {
                                char[] al = raster[pn];
                                layer.WriteLine(al, panelPosX, panelPosY + pn);
                                ColorGrid.ColorizeRegion(panelPosX, panelPosY + pn, al.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                            }

                            if (mn < raster.Length)
                            {
                                char[] al = raster[pn];
                                char[] rel1 = raster[raster.Length - 1];
                                layer.WriteLine(rel1, panelPosX, panelPosY + mn);
                                ColorGrid.ColorizeRegion(panelPosX, panelPosY + mn, al.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                            }
                        }

                        if (frame == texT0 + 1)
                        {
                            // While waiting, the loop redraws and polls fn_input about every 20 ms
                            // without advancing the step counter.
                            while (loop_running == false && ActionFactory.CurrentTransition == nameof(TR_AsyncItemSelectMenu))
                            {
                                if (header != null)
                                    layer.WriteText(headerText, panelPosX + 1, panelPosY + 1);

                                layer.WriteText(selectList.GetRaster(), panelPosX + 3, panelPosY + heightOffset);


                                if (pck.fn_input is var key && key.HasValue)
                                {
                                    selectList.EvalConsoleKey(key.Value);

                                    switch (key.Value)
                                    {
                                        case ConsoleKey.Enter:
                                        case ConsoleKey.Spacebar:
                                            // Each selected object is cast back to ItemEntity.
                                            // This holds because every list value was built from
                                            // an ItemEntity.
                                            var key_pos = selectList.GetSelectedItems();
                                            pck.fn_output = key_pos;
                                            ActionFactory.AsyncItemSelect = key_pos.Select(it => (ItemEntity)it).ToArray();
                                            loop_running = true;
                                            break;
                                        case ConsoleKey.Backspace:
                                        case ConsoleKey.Escape:
                                            pck.fn_output = ItemTemplates.Nothing;
                                            // Cancelling publishes a one-element array holding
                                            // Nothing, so AsyncItemSelect is an array after either
                                            // outcome.
                                            ActionFactory.AsyncItemSelect = new ItemEntity[] { ItemTemplates.Nothing };
                                            loop_running = true;
                                            break;
                                    }

                                    pck.fn_input = null;
                                }

                                if (loop_running)
                                    break;

                                Thread.Sleep(20);
                            }
                        }

                        // The panel rows are erased and the saved colours restored, all in one
                        // step.
                        if (frame == texT0 + 4)
                        {
                            for (int k = 0; k < raster.Length; k++)
                            {

                                if (k + 1 < raster.Length && k < raster.Length - 1)
                                {
                                    char[] pn1 = raster[0];
                                    layer.WriteLine(pn1, panelPosX, panelPosY + k + 1);
                                }

                                int maxPanelWidth = raster[0].Length;
                                string eraseLine = AsciiHelpers.GetFilledLine('¶', maxPanelWidth);
                                layer.WriteLine(eraseLine, panelPosX, panelPosY + k);
                                int col = panelPosY + k;
                                for (int i = 0; i < screenWidth; i++)
                                {
                                    ConsoleColor t0 = colorstate_orig.FG[col][i];
                                    ConsoleColor t1 = colorstate_orig.BG[col][i];
                                    ColorGrid.ColorizeRegion(i, col, 1, 1, t0, t1);
                                }
                            }
                        }
                        frame++;
                        if (frame > texT1)
                            break;
                    }
                }
                catch (Exception e) { ErrorLogic.Throw(e); }
                finally
                {
                    // Cleanup matches the first menu: the layers are cleared, and the name is
                    // reset only if it still names this menu.
                    pck.Raster.ClearLayers();
                    if (ActionFactory.CurrentTransition == nameof(TR_AsyncItemSelectMenu))
                        ActionFactory.CurrentTransition = null;
                }
            });

        /// <summary>
        /// Picks one string from a caller-supplied list. The payload must be a (string[] list,
        /// string header, int def_selected_i) tuple, and any other value makes the cast throw into
        /// ErrorLogic.Throw.
        /// </summary>
        public Action<ScenePackage> TR_GenericSelectMenu =>
            new Action<ScenePackage>((ScenePackage pck) =>
            {
                try
                {
                    (ConsoleColor[][] FG, ConsoleColor[][] BG) colorstate_orig = ColorGrid.GetColorBackup();
                    var payload = ((string[] list, string header, int def_selected_i))pck.ctx_payload;
                    string header = payload.header;
                    string[] list = payload.list;
                    // The last character of a non-empty header is always removed here, whether or
                    // not it is '|'. The list is single-select regardless.
                    if (!string.IsNullOrEmpty(header))
                        header = header.Substring(0, header.Length - 1);
                    var layer = pck.Raster.AddNewLayer<CharLayer>();
                    layer.SetTransparent();
                    int screenWidth = pck.Raster.Width;
                    int screenHeight = pck.Raster.Height;
                    // The panel is 58 columns wide and the header box 56, both two columns
                    // narrower than in the item menus.
                    int heightOffset = ((header != null) ? 4 : 0);
                    int panelWidth = 58;
                    int panelHeight = 18 + heightOffset;
                    char[][] headerText = null;
                    int panelPosX = screenWidth / 2 - panelWidth / 2;
                    int panelPosY = screenHeight / 2 - panelHeight / 2;
                    if (header != null)
                    {
                        var headerBox = new ConsoleTextPanel(panelWidth - 2, 4, header, ' ');
                        headerText = headerBox.GetRaster();
                    }
                    var panel = new ConsoleTextPanel(panelWidth, panelHeight, "", '┼', 2);
                    var raster = panel.GetRaster();
                    // Each string serves as both the label and the returned value, and
                    // multi-select is always off.
                    var selectList = new ConsoleSelectList(50, list.Select(item => (item, (object)item)).ToList(), multiselect: false, maxHeight: panelHeight - 5);
                    // The list starts at the caller's default position.
                    selectList.selectPos = payload.def_selected_i;
                    bool loop_running = false;
                    // The step timeline is the same as in the item menus, derived from the panel
                    // raster's row count.
                    int texT0 = raster.Length / 2 + 1;
                    int texT1 = texT0 + 5;
                    int frame = 0;
                    long curframe = GameEngine.Frame;
                    // The menu stays active only while CurrentTransition is TR_GenericSelectMenu.
                    while (ActionFactory.CurrentTransition == nameof(TR_GenericSelectMenu))
                    {
                        if (GameEngine.Frame == curframe)
                        {
                            Thread.Sleep(2);
                            continue;
                        }
                        curframe = GameEngine.Frame;

                        if (frame < texT0)
                        {
                            int pn = frame * 2;
                            int pn1 = frame * 2 + 1;
                            int mn = frame * 2 + 2;

                            if (pn1 < raster.Length)
                            {
                                char[] al = raster[pn];
                                char[] al1 = raster[pn1];
                                layer.WriteLine(al, panelPosX, panelPosY + pn);
                                layer.WriteLine(al1, panelPosX, panelPosY + pn1);
                                ColorGrid.ColorizeRegion(panelPosX, panelPosY + pn, al.Length, 2, ConsoleColor.Black, ConsoleColor.White);
                            }
                            else if (pn < raster.Length)
                            {
                                char[] al = raster[pn];
                                layer.WriteLine(al, panelPosX, panelPosY + pn);
                                ColorGrid.ColorizeRegion(panelPosX, panelPosY + pn, al.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                            }

                            if (mn < raster.Length)
                            {
                                char[] al = raster[pn];
                                char[] rel1 = raster[raster.Length - 1];
                                layer.WriteLine(rel1, panelPosX, panelPosY + mn);
                                ColorGrid.ColorizeRegion(panelPosX, panelPosY + mn, al.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                            }
                        }

                        if (frame == texT0 + 1)
                        {
                            // Header and list are redrawn until a key ends the choice or the
                            // transition changes.
                            while (loop_running == false && ActionFactory.CurrentTransition == nameof(TR_GenericSelectMenu))
                            {
                                if (header != null)
                                    layer.WriteText(headerText, panelPosX + 1, panelPosY + 1);

                                layer.WriteText(selectList.GetRaster(), panelPosX + 3, panelPosY + heightOffset);


                                if (pck.fn_input is var key && key.HasValue)
                                {
                                    // Each key moves the list before Enter or Space reads the
                                    // selection.
                                    selectList.EvalConsoleKey(key.Value);

                                    switch (key.Value)
                                    {
                                        case ConsoleKey.Enter:
                                        case ConsoleKey.Spacebar:
                                            // Only the first selected string is returned, or null
                                            // if the list reports none selected.
                                            pck.fn_output = selectList.GetSelectedItems().FirstOrDefault();
                                            loop_running = true;
                                            break;
                                        case ConsoleKey.Backspace:
                                        case ConsoleKey.Escape:
                                            // Cancelling stores ItemTemplates.Nothing in
                                            // fn_output, so the output is then an item rather than
                                            // a string.
                                            pck.fn_output = ItemTemplates.Nothing;
                                            loop_running = true;
                                            break;
                                    }

                                    pck.fn_input = null;
                                }

                                if (loop_running)
                                    break;

                                Thread.Sleep(20);
                            }
                        }

                        // The panel rows are overwritten with the '¶' line, and the saved colours
                        // are restored row by row.
                        if (frame == texT0 + 4)
                        {
                            for (int k = 0; k < raster.Length; k++)
                            {

                                if (k + 1 < raster.Length && k < raster.Length - 1)
                                {
                                    char[] pn1 = raster[0];
                                    layer.WriteLine(pn1, panelPosX, panelPosY + k + 1);
                                }

                                int maxPanelWidth = raster[0].Length;
                                string eraseLine = AsciiHelpers.GetFilledLine('¶', maxPanelWidth);
                                layer.WriteLine(eraseLine, panelPosX, panelPosY + k);
                                int col = panelPosY + k;
                                for (int i = 0; i < screenWidth; i++)
                                {
                                    ConsoleColor t0 = colorstate_orig.FG[col][i];
                                    ConsoleColor t1 = colorstate_orig.BG[col][i];
                                    ColorGrid.ColorizeRegion(i, col, 1, 1, t0, t1);
                                }
                            }
                        }
                        // After step texT1 the loop ends, and the finally block runs.
                        frame++;
                        if (frame > texT1)
                            break;
                    }
                }
                catch (Exception e) { ErrorLogic.Throw(e); }
                finally
                {
                    // The layers are cleared, and CurrentTransition is reset only if it still
                    // names this menu.
                    pck.Raster.ClearLayers();
                    if (ActionFactory.CurrentTransition == nameof(TR_GenericSelectMenu))
                        ActionFactory.CurrentTransition = null;
                }
            });
    }
}
