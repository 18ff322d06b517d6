/*
 * Runs a two-party interaction screen inside a 100 by 20 box: the left and right profile glyphs
 * with names, a paged text panel underneath, and a nested key-driven menu. The menu path is kept
 * as a stack of MenuItems rooted at the context payload. Enter pushes or pops entries, and the
 * BUY, SALVAGE, REPAIR and UPGRADE entries swap in select lists built from inventory, party or
 * material data. ProcessFrame draws each frame and then passes the pending key to SendKey. Actions
 * that need other screens suspend the program and queue this same instance for resumption through
 * the transition queue. The program ends on the frame after the execution context receives a
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using StepBack.Rendering;
using StepBack.WorldEmulator;
using StepBack.Rendering.ConsoleControls;
using StepBack.Models;
using StepBack.Game.Items;
using StepBack.Menus;
using StepBack.Rendering.Sound;
using StepBack.Game;

namespace StepBack.ActionFactories.Microprograms
{
    /// <summary>
    /// Fields carry state across frames and across suspensions, because ScheduleResume hands this
    /// same instance back as the resume entry instead of building a new one.
    /// </summary>
    internal class MP_InteractCharacter : Microprogram
    {
        /// <summary>
        /// Set true by Init and Resume, and false by SuspendProgram or when the result arrives;
        /// ProcessFrame draws and reads keys only while it is true.
        /// </summary>
        private bool _isExecuting = false;

        /// <summary>
        /// Absolute screen offset of the box, copied from the scene's VirtualX/VirtualY. ColorGrid
        /// works in screen coordinates, so every colorize call adds these, while WorkLayer writes
        /// use box-local coordinates.
        /// </summary>
        public int Window_xDrift = 0, Window_yDrift = 0;
        /// <summary>
        /// Left seat is the context's Input entity and right seat its Output entity, both assigned
        /// in Init.
        /// </summary>
        public WorldEntity seat1 = null;
        public WorldEntity seat2 = null;

        /// <summary>
        /// Guards DrawProfiles so the profile regions are colorized once; Resume clears it so
        /// colors are applied again after a suspension.
        /// </summary>
        private bool ProfileColorsDrawn = false;

        private OperationContext ocx = null;
        private ScenePackage scene = null;

        private Raster localRaster = null;
        private CharLayer WorkLayer = null;

        /// <summary>
        /// Row step between select-list lines in DrawSelectBox; taken from a ROOT menu's int
        /// payload and reset to 1 by every special list builder.
        /// </summary>
        private int TextSpacing = 1;
        private string Text = "";

        /// <summary>
        /// Pages produced by ConsoleTextPanel; DrawTextFrames shows the front page and drops it
        /// while more than one remains, so the last page stays on screen.
        /// </summary>
        List<(char[][], string)> textFrames;

        /// <summary>
        /// Size argument passed to every ConsoleSelectList this class creates.
        /// </summary>
        int cslSize = 13;

        /// <summary>
        /// Characters scanned in the final text page: digits are painted cyan, and square brackets
        /// toggle the magenta span.
        /// </summary>
        char[] numbers = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        char[] itemMissionHighlight = new char[] { '[', ']' };

        /// <summary>
        /// The currency glyph is painted yellow in the final page, and a slash toggles the
        /// gray-on-black span.
        /// </summary>
        char currency = '♦';
        char slash = '/';

        public override int boxSizeX => 100;
        public override int boxSizeY => 20;
        public override bool isExecuting => _isExecuting;

        /// <summary>
        /// Screen positions of the two profile regions; the right one starts 21 columns before the
        /// box edge, so with Window_xDrift 10 it sits at column 89.
        /// </summary>
        public int Profile1_xDrift => Window_xDrift + 1;
        public int Profile1_yDrift => Window_yDrift;
        public int Profile2_xDrift => boxSizeX + Window_xDrift - 21;
        public int Profile2_yDrift => Window_yDrift;

        /// <summary>
        /// Root menu taken from the context payload; also kept as the first entry of ActionBuild.
        /// </summary>
        MenuItem ROOT = null;

        /// <summary>
        /// Menu path stack: the first entry is ROOT and Last() is the menu on screen. A count of 1
        /// means the root list is showing, and 2 means a submenu or special list is showing.
        /// </summary>
        List<MenuItem> ActionBuild = new();

        /// <summary>
        /// clearTextColor asks for the one-time white fill of a new multi-page text;
        /// redrawTextColor is armed at two pages left and triggers the detailed coloring of the
        /// last page.
        /// </summary>
        bool clearTextColor = false;
        bool redrawTextColor = false;

        /// <summary>
        /// Active select list; when null, SendKey treats Enter or Backspace as the request to
        /// leave.
        /// </summary>
        ConsoleSelectList csl = null;
        /// <summary>
        /// Party member chosen in the repair player list; it is swapped into the payload during a
        /// repair and cleared whenever the ROOT list is rebuilt.
        /// </summary>
        WorldEntity selectedPlayer = null;
        /// <summary>
        /// Repeat-key setting saved in Init and written back when the program ends, both only when
        /// Program.neverRepeatKeys is false.
        /// </summary>
        bool prevRepeatKeyFlag = false;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;

            Window_xDrift = scene.VirtualX;
            Window_yDrift = scene.VirtualY;

            _isExecuting = true;

            // Local box raster with a single char layer; all drawing goes to WorkLayer and
            // ProcessFrame returns its raster.
            localRaster = new Raster(boxSizeX, boxSizeY);

            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            // Key repeat is switched off while the menu is open; the previous value is saved first
            // so ProcessFrame can restore it on exit.
            if (Program.neverRepeatKeys == false) prevRepeatKeyFlag = Globals.Flags.EvaluateRepeatingKeys;
            Globals.Flags.EvaluateRepeatingKeys = false;

            seat1 = ocx.Input;
            seat2 = ocx.Output;

            // ROOT menus for each character Speak | Shop? | Repair? | Upgrade? | etc.
            ROOT = (MenuItem)ocx.ctx_Payload;

            // The root must be on the stack before SetSelectBox, which reads ActionBuild.Last() to
            // build the first list.
            ActionBuild.Add(ROOT);

            SetSelectBox();
            // Refreshes the always-on-top header from the context's rationale when the screen
            // opens.
            AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);
        }

        public override void Resume(OperationContext _ocx, ScenePackage pck)
        {
            // Runs before ocx is replaced, so the header is refreshed from the context held before
            // this resume.
            AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);
            ocx = _ocx;
            scene = pck;

            // The list is rebuilt by the name of the menu on top of the stack so item and amount
            // lists reflect whatever the suspended action changed. LEAVE ends the program on the
            // next frame, and any other name keeps the existing list.
            if (csl != null)
            {
                csl.selectedItems.Clear();
                _isExecuting = true;
                
                // check build type
                string itemName = ActionBuild.Last().Name;
                switch (itemName)
                {
                        case "BUY": csl = GetInteractBuySelect(); break;
                        case "SALVAGE": csl = GetInteractSalvageSelect(); break;
                        case "REPAIR": csl = GetInteractRepairSelect(); break;
                        case "UPGRADE": csl = GetInteractUpgradeSelect(); break;
                        case "LEAVE": ocx.ctx_ExecutionContext.result = -1; break;
                        case "ROOT": SetSelectBox(); break;
                }
            }

            // Forces DrawProfiles to colorize the profile regions again on the next frame.
            ProfileColorsDrawn = false;
            
            // Drops any pending input and output so SendKey does nothing until a new key arrives.
            scene.fn_input = null;
            scene.fn_output = null;
        }

        public void DrawProfileGlyphsAndNames(WorldEntity entity1, WorldEntity entity2)
        {
            // Profile left
            Glyph entity1Profile = EntityAvatar.GetGlyph(seat1, DisplayLevel.PROFILE);
            // Left glyph goes at column 1, row 0 with the name on row 11; the right glyph goes 21
            // columns from the box edge, flipped when the right entity's side is FRIENDLY.
            WorkLayer.DrawGlyph(entity1Profile, 1, 0, false);
            WorkLayer.WriteLine($"{seat1.GetName()}", 1, 11);

            // Profile right
            Glyph entity2Profile = EntityAvatar.GetGlyph(seat2, DisplayLevel.PROFILE);
            if (seat2.CharacterIdentity != null && seat2.CharacterIdentity.Side == CharacterSide.FRIENDLY) entity2Profile.FlipHorizontally();
            WorkLayer.DrawGlyph(entity2Profile, boxSizeX - 21, 0, false);
            // PadLeft(20) right-aligns the name in the 20-column area, so a 3-letter name gets 17
            // leading spaces and ends at column 98.
            WorkLayer.WriteLine($"{seat2.GetName()}".PadLeft(20, ' '), boxSizeX - 21, 11);
        }

        public void DrawProfiles(WorldEntity entity1, WorldEntity entity2)
        {
            // Colorizing runs once per Init/Resume; later frames only rewrite characters over the
            // colors already set.
            if (ProfileColorsDrawn) return;

            // Colorize the profile
            if (entity1 == null)
            {
                // Black screen
                ColorGrid.ColorizeRegion(Profile1_xDrift, Profile1_yDrift, size: 20, height: 11, foreColor: ConsoleColor.Black, backColor: ConsoleColor.Black);
            }
            else
            {
                // The region is sized to the glyph and colored by the entity's element; a null
                // entity gets a 20 by 11 black block instead.
                Glyph g = EntityAvatar.GetGlyph(entity1, DisplayLevel.PROFILE);

                var colorsProf1 = ColorLogic.GetBattleSceneCharacterColors(entity1.GetElement());
                ColorGrid.ColorizeRegion(Profile1_xDrift, Profile1_yDrift, size: g.size.Width, height: g.size.Height, foreColor: colorsProf1.Foreground, backColor: colorsProf1.Background);
            }

            if (entity2 == null)
            {
                ColorGrid.ColorizeRegion(Profile2_xDrift, Profile2_yDrift, size: 20, height: 11, foreColor: ConsoleColor.Black, backColor: ConsoleColor.Black);
            }
            else
            {
                // Assumed to be an NPC
                Glyph g = EntityAvatar.GetGlyph(entity2, DisplayLevel.PROFILE);

                var colorsProf2 = ColorLogic.GetBattleSceneCharacterColors(entity2.GetElement());
                ColorGrid.ColorizeRegion(Profile2_xDrift, Profile2_yDrift, size: g.size.Width, height: g.size.Height, foreColor: colorsProf2.Foreground, backColor: colorsProf2.Background);
            }

            // KEEP RESETTING THE LAYER
            WorkLayer.FillLayer(' ');
            // Set after the layer fill above so the next frames skip both colorizing and the extra
            // clear.
            ProfileColorsDrawn = true;
        }

        public void SetTextFrames(string newText = null)
        {
            // A null argument keeps the previous Text, so calling with no value re-paginates the
            // current text, as SetSelectBox does.
            if (newText != null) Text = newText;
            // Pages are 96 columns (box width minus 4) by 8 rows, matching the area drawn from row
            // 12 in DrawTextFrames.
            ConsoleTextPanel ctp = new ConsoleTextPanel(boxSizeX - 4, 8, Text, ' ');
            textFrames = ctp.GetRasters();
            clearTextColor = true;
        }

        public void DrawTextFrames()
        {
            // Draws the front page at column 2, row 12 on every call, then colors it depending on
            // how many pages remain, then advances.
            if (textFrames == null || textFrames.Count == 0) return;

            int textOffsetX = 2;
            int textOffsetY = 12;

            (char[][] raster, string txt) = textFrames[0];
            WorkLayer.WriteText(raster, textOffsetX, textOffsetY, false);

            // Draw the first frame immediately. Only run color commands once when the first frame is drawn.
            if (textFrames.Count != 1 && clearTextColor)
            {
                // With more than one page pending, the first draw paints the whole page area black
                // on white once; later pages reuse that mask.
                clearTextColor = false;
                // Set the colormask once
                for (int row = 0; row < raster.Length; row++)
                {
                    char[] line = raster[row];
                    for (int i = 0; i < line.Length; i++)
                    {
                        // Colorize the current frame
                        int xDrift = Window_xDrift + textOffsetX + i;
                        int yDrift = Window_yDrift + textOffsetY + row;
                        ColorGrid.ColorizeRegion(xDrift, yDrift, foreColor: ConsoleColor.Black, backColor: ConsoleColor.White);
                    }
                }
            }

            // Arms the detailed pass: it runs on the draw where one page remains, but only after a
            // two-page state has been seen, so text that paginates to one page skips both coloring
            // passes.
            if (textFrames.Count == 2) redrawTextColor = true;

            if (textFrames.Count == 1 && redrawTextColor)
            {
                redrawTextColor = false;
                // The mode flags carry across rows, so a bracket or slash span can continue onto
                // the next line of the page.
                bool modeMission = false;
                bool modeRationale = false;
                for (int row = 0; row < raster.Length; row++)
                {
                    char[] line = raster[row];
                    for (int i = 0; i < line.Length; i++)
                    {
                        // Colorize the current frame
                        int xDrift = Window_xDrift + textOffsetX + i;
                        int yDrift = Window_yDrift + textOffsetY + row;

                        var c = raster[row][i];

                        // Mode color is applied before and after the character test so the
                        // toggling character itself is colored. For "♦5 [Key]", ♦ is yellow, 5 is
                        // cyan, '[' and "Key" are magenta, and ']' keeps the magenta painted
                        // before it toggled the mode off.
                        if (modeMission) ColorGrid.ColorizeRegion(xDrift, yDrift, foreColor: ConsoleColor.Black, backColor: ConsoleColor.Magenta);
                        else if (modeRationale) ColorGrid.ColorizeRegion(xDrift, yDrift, foreColor: ConsoleColor.Gray, backColor: ConsoleColor.Black);

                        if (c == currency) ColorGrid.ColorizeRegion(xDrift, yDrift, foreColor: ConsoleColor.Black, backColor: ConsoleColor.Yellow);
                        else if (itemMissionHighlight.Contains(c)) modeMission = !modeMission;
                        else if (c == slash) modeRationale = !modeRationale;
                        else if (numbers.Contains(c)) ColorGrid.ColorizeRegion(xDrift, yDrift, foreColor: ConsoleColor.Black, backColor: ConsoleColor.Cyan);
                        else ColorGrid.ColorizeRegion(xDrift, yDrift, foreColor: ConsoleColor.Black, backColor: ConsoleColor.White);

                        if (modeMission) ColorGrid.ColorizeRegion(xDrift, yDrift, foreColor: ConsoleColor.Black, backColor: ConsoleColor.Magenta);
                        else if (modeRationale) ColorGrid.ColorizeRegion(xDrift, yDrift, foreColor: ConsoleColor.Gray, backColor: ConsoleColor.Black);

                    }
                }
            }

            // Advancing plays the "Text" sound and removes the front page; the last page is never
            // removed, so it keeps being redrawn.
            if (textFrames.Count > 1)
            {
                SfxLogic.FireSfx("Text");
                textFrames.RemoveAt(0);
            }
        }

        // Before receiving the wwk package, frame generation must happen
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // Move to next op (with special condition)
            if (isExecuting && ocx.ctx_ExecutionContext.result != null)
            {
                // A result (LEAVE, Enter or Backspace with no list, or a queued action) ends the
                // program here: drawing stops, ProcessResult runs, and the saved repeat-key flag
                // is restored.
                _isExecuting = false;

                this.ProcessResult();

                // Clean up
                if (Program.neverRepeatKeys == false) Globals.Flags.EvaluateRepeatingKeys = prevRepeatKeyFlag;
                // The last drawn raster is returned unchanged on this final frame.
                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                // Each frame clears the layer and draws profiles, text and list in that order, so
                // later drawing overwrites earlier.
                WorkLayer.FillLayer(' ');

                // Draw step
                DrawProfiles(seat1, seat2);
                DrawProfileGlyphsAndNames(seat1, seat2);
                DrawTextFrames();

                DrawSelectBox();

                // Keys are handled after drawing, so their effect shows on the following frame.
                SendKey(scene);
            }
            return WorkLayer.GetRaster();
        }

        // Core to the functionality of this MP
        private void SetSelectBox()
        {
            // Generic list: each sub item shows its Description and returns its Name when chosen,
            // which SendKey then matches against the switch cases.
            MenuItem currentMenu = ActionBuild.Last();
            
            // What the system projects
            List<(string, object)> selects = currentMenu.SubItems.Select(it => (it.Description, (object)it.Name)).ToList();

            // Parse text
            if (currentMenu.Name == "ROOT")
            {
                // At the root, the panel text becomes the root description and the payload, when
                // present, must be a boxed int giving the row spacing.
                Text = currentMenu.Description;
                if (currentMenu.Payload != null) TextSpacing = (int)currentMenu.Payload;
                selectedPlayer = null;
            }

            // Display text only when a menu option is at level 1
            SetTextFrames();
            // The list is 50 columns wide and is placed at column 23 by DrawSelectBox, between the
            // two profile areas.
            csl = new ConsoleSelectList(50, selects, size: cslSize);
        }

        private void DrawSelectBox()
        {
            if (csl != null)
            {
                char[][] raster = this.csl.GetRaster();
                // Row 0 of the list raster is skipped, and rows that would land past row 11 are
                // dropped so the list never enters the text area from row 12. With TextSpacing 2,
                // raster rows 1 to 6 go to rows 0 to 10, and row 7 would fall on 12 and is
                // skipped.
                for (int i = 1; i < raster.Length; i++)
                {
                    if ((i - 1) * TextSpacing > 11) continue;
                    WorkLayer.WriteLine(raster[i], 23, (i - 1) * TextSpacing);
                }
            }
        }

        public override void SendKey(ScenePackage scene)
        {
            // Nothing happens without a pending key; the key is consumed at the end of the method.
            if (scene.fn_input == null) return;

            if (csl != null)
            {
                // Captured before any push or pop below, so the branches compare against the menu
                // that was showing when the key arrived.
                MenuItem currentMenu = ActionBuild.Last();
                // Evaluate factors
                csl.EvalConsoleKey((ConsoleKey)scene.fn_input);

                // The first selected value is tested as a string (menu names, BACK, amounts,
                // player indices), a string array, and an ItemEntity (buy payloads, upgrade
                // weapons).
                object _selectedOption = (csl.GetSelectedItems())?.FirstOrDefault();
                string selectedOption = _selectedOption as string;
                string[] selectedMultiOption = _selectedOption as string[];

                // Handle iteminfo buy display
                ItemEntity itemOut = _selectedOption as ItemEntity;
                // Whenever the list reports an item as selected after this key, the purchase or
                // upgrade runs immediately, before the key switch below.
                if (itemOut is not null) 
                {
                    if (currentMenu.Name == "BUY")
                    {
                        ProcessTransactionBuy(scene, itemOut);
                    }

                    if (currentMenu.Name == "UPGRADE")
                    {
                        ProcessTransactionUpgrade(scene, itemOut);
                    }
                }

                ItemEntity[] itemsOut = _selectedOption as ItemEntity[];

                switch (scene.fn_input)
                {
                    case ConsoleKey.Enter:
                        // No string selected: only SALVAGE acts here. Cursor position 0 is the Go
                        // Back row and pops the stack; otherwise every selected ItemEntity is
                        // salvaged in one transaction when there is at least one.
                        if (selectedOption == null)
                        {
                            switch (currentMenu.Name)
                            {
                                case "SALVAGE":
                                    {
                                        if (csl.selectPos == 0)
                                        {
                                            ActionBuild.Remove(ActionBuild.Last());
                                            SetSelectBox();
                                            break;
                                        }

                                        object[] vs = csl.GetSelectedItems();

                                        itemsOut = vs.Where(it => it is ItemEntity).Select(it => (ItemEntity)it).ToArray();

                                        if (itemsOut.Length > 0) ProcessTransactionSalvage(scene, itemsOut);
                                        break;
                                    }
                            }
                            break;
                        }

                        // Go Back rows carry the value BACK at any level and pop one menu.
                        if (selectedOption == "BACK")
                        {
                            ActionBuild.Remove(ActionBuild.Last());
                            SetSelectBox();
                            break;
                        }

                        // Root level: the chosen sub item's string payload becomes the panel text
                        // first, and then the name decides what follows. A non-string payload
                        // yields the fallback text, for example "Unable to load text []" for a
                        // null payload.
                        if (ActionBuild.Count == 1)
                        {
                            MenuItem nextMenu = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption);
                            string text = (nextMenu.Payload as string) ?? $"Unable to load text [{nextMenu.Payload}]";

                            SetTextFrames(text ?? "");
                            // LEAVE removes the list so the next Enter or Backspace ends the
                            // program. BUY, SALVAGE and UPGRADE push the item and build their
                            // special lists, TALK variants only change the text, and unknown names
                            // open the sub item as a generic submenu.
                            switch (selectedOption)
                            {
                                case "LEAVE":
                                    {
                                        csl = null;
                                        break;
                                    }

                                case "BACK":
                                    {
                                        ActionBuild.Remove(ActionBuild.Last());
                                        SetSelectBox();
                                        break;
                                    }

                                case "BUY":
                                    {
                                        ActionBuild.Add(currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption));
                                        csl = GetInteractBuySelect();
                                        break;
                                    }

                                case "SALVAGE":
                                    {
                                        ActionBuild.Add(currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption));
                                        csl = GetInteractSalvageSelect();
                                        break;
                                    }

                                case "UPGRADE":
                                    {
                                        ActionBuild.Add(currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption));
                                        csl = GetInteractUpgradeSelect();
                                        break;
                                    }

                                case "REPAIR":
                                    {
                                        ActionBuild.Add(currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption));

                                        // With two or more party members carrying something and
                                        // none chosen yet, a player list comes first; otherwise
                                        // the amount list opens straight away.
                                        List<WorldEntity> wes = GetEligibleRepairPlayers();
                                        if (wes.Count > 1 && selectedPlayer == null)
                                        {
                                            csl = GetSelectedPlayerSelect();
                                        }
                                        else
                                        {
                                            csl = GetInteractRepairSelect();
                                        }
                                        break;
                                    }

                                case "TALK":
                                case "TALK2":
                                case "TALK3":
                                case "TALK4":
                                case "TALK5":
                                case "TALK6":
                                case "TALK7":
                                case "TALK8":
                                case "TALK9":
                                    {
                                        string text2 = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption).Payload as string;

                                        ProcessTalk(text2);
                                        break;
                                    }

                                case "ACTION":
                                    {
                                        // The payload must be an Action<List<object>>, whose
                                        // output list ProcessAction reads.
                                        Action<List<object>> act = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption).Payload as Action<List<object>>;

                                        ProcessAction(act);
                                        break;
                                    }

                                case "SUSPEND_ACTION":
                                    {
                                        // The lookup and the action run inside SuspendProgram,
                                        // after execution has been switched off.
                                        SuspendProgram(() =>
                                        {
                                            Action<List<object>> act = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption).Payload as Action<List<object>>;
                                            ProcessSuspendAction(act);
                                        });
                                        break;
                                    }

                                case "SAVE":
                                    {
                                        string text2 = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption).Payload as string;
                                        ProcessSaveParty(text2);
                                        break;
                                    }
                                case "DIALOGUE":
                                    string text3 = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption).Payload as string;
                                    ProcessDialogueParty(text3);
                                    break;
                                case "HEAL":
                                    string text4 = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption).Payload as string;
                                    ProcessHealParty(text4);
                                    break;
                                default:
                                    {
                                        ActionBuild.Add(currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption));
                                        SetSelectBox();
                                        break;
                                    }
                            }
                            // Repeats the LEAVE handling from the switch; at this point
                            // selectedOption is a non-null string, so the cast holds.
                            if ((string)_selectedOption == "LEAVE")
                            {
                                // Return
                                csl = null;
                            }
                            break;
                        }

                        // Get selection
                        switch (ActionBuild.Last().Name)
                        {
                            // Repair list values are strings. Values below 5 are player indices
                            // from GetSelectedPlayerSelect and values of 5 or more are material
                            // amounts, since the smallest amount offered is 5. "1" picks the
                            // second eligible member and shows amounts, while "25" repairs for 25.
                            case "REPAIR":
                                {
                                    if (selectedOption is not null)
                                    {
                                        int amnt = Convert.ToInt32(selectedOption);

                                        if (amnt < 5)
                                        {
                                            List<WorldEntity> wes = GetEligibleRepairPlayers();
                                            selectedPlayer = wes[amnt];
                                            csl = GetInteractRepairSelect();
                                        }
                                        else
                                        {
                                            ProcessTransactionRepair(amnt);
                                        }
                                    }

                                    break;
                                }

                            // Deeper levels that are not REPAIR treat the chosen name as another
                            // submenu to push.
                            default:
                                {
                                    ActionBuild.Add(currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption));
                                    SetSelectBox();
                                    break;
                                }
                        }
                        if (selectedOption == "LEAVE")
                        {
                            csl = null;
                        }
                        break;

                    // Delete / Go back
                    case ConsoleKey.Backspace:

                        // At the root the list is only rebuilt; deeper levels pop one menu before
                        // rebuilding.
                        if (ActionBuild.Count == 1)
                        {
                            SetSelectBox();
                        }
                        else
                        {
                            ActionBuild.Remove(ActionBuild.Last());
                            SetSelectBox();
                        }

                        break;

                    // <filter>
                    case ConsoleKey.UpArrow:
                    // Arrow keys only refresh the panel text to preview the entry under the
                    // cursor, and only at the second menu level.
                    case ConsoleKey.DownArrow:
                        if (csl is not null)
                        {
                            // A string selection previews that string directly as text.
                            if (ActionBuild.Count == 2 && selectedMultiOption is not null)
                            {
                                MenuItem nextMenu = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption);
                                SetTextFrames(selectedOption ?? "");
                            }
                            else if (ActionBuild.Count == 2 && selectedOption is not null)
                            {
                                MenuItem nextMenu = currentMenu.SubItems.FirstOrDefault(it => it.Name == selectedOption);

                                SetTextFrames(selectedOption ?? "");
                            }
                            else if (ActionBuild.Count == 2 && csl.selectedItems.Count > 0)
                            {
                                // Use previous select
                                int prevSel = csl.selectedItems.Last();
                                // With items already selected, the preview follows the last
                                // selected index rather than the cursor.
                                int currentSel = csl.selectPos;

                                // When there are no subItems
                                if (currentMenu.SubItems is null)
                                {
                                    // Filter out weird items
                                    var _selects = SB.Control.GetItems().Where(it => !it.IsSpecialItem() && !(currentMenu.Name == "SALVAGE" && it is ItemTool)).Select(it => (MenuTemplates.DescribeItem_Menu50(it), (object)it)).ToList();
                                    // Special lists have no sub items, so the list is rebuilt with
                                    // the same salvage filter and the Go Back row is discounted; a
                                    // result of -1 means the cursor is on Go Back and the menu
                                    // payload text is shown.
                                    currentSel -= 1;
                                    if (currentSel == -1)
                                    {
                                        SetTextFrames(currentMenu.Payload as string ?? "");
                                    }
                                    else
                                    {
                                        var _it = _selects[currentSel];

                                        if (_it.Item2 is ItemEntity i)
                                        {
                                            if (currentMenu.Name == "SALVAGE")
                                            {
                                                string vs = MaterialLogic.GetFullSalvageLine(ocx, i);
                                                SetTextFrames(vs);
                                            }
                                            else if (currentMenu.Name == "UPGRADE")
                                            {
                                                string vs = MaterialLogic.GetFullUpgradeLine(ocx, i);
                                                SetTextFrames(vs);
                                            }
                                            else
                                                SetTextFrames((_it.Item2 as ItemEntity)?.Description ?? "");
                                        }
                                    }
                                }
                                else
                                {
                                    // Menus with sub items preview the payload item of the last
                                    // selected index.
                                    ItemEntity it = currentMenu.SubItems[prevSel].Payload as ItemEntity;
                                    SetTextFrames(it.Description ?? "");
                                }
                            }
                            else if (ActionBuild.Count == 2)
                            {
                                int currentSel = csl.selectPos;

                                // Do not do anything
                                if (currentSel == 0)
                                {
                                    // Position 0 is the Go Back row, which previews the menu's own
                                    // payload text.
                                    SetTextFrames(currentMenu.Payload as string ?? "");
                                }
                                else
                                {
                                    currentSel -= 1;

                                    // When there are no subItems
                                    if (currentMenu.SubItems is null)
                                    {
                                        if (currentMenu.Name == "REPAIR")
                                        {
                                            // The repair preview always describes the context
                                            // Input's carried item, whichever amount row is under
                                            // the cursor.
                                            string vs = MaterialLogic.GetFullRepairLine(ocx, ocx.Input.GetCarry());
                                            SetTextFrames(vs);
                                        }
                                        else
                                        {
                                            List<(string, object)> selects;
                                            if (currentMenu.Name == "SALVAGE")
                                            {
                                                // Rebuilt here to match the indexes of the list on
                                                // screen: SALVAGE excludes tools, and other menus
                                                // keep weapons only.
                                                selects = SB.Control.GetItems().Where(it => !it.IsSpecialItem() && it is not ItemTool).Select(it => ("", (object)it)).ToList();

                                            }
                                            else
                                            {
                                                selects = SB.Control.GetItems().Where(it => !it.IsSpecialItem() && it is ItemWeapon).Select(it => ("", (object)it)).ToList();
                                            }

                                            if (currentMenu.Name == "UPGRADE")
                                            {
                                                // Equipped weapons are inserted at index 0 from slot
                                                // 2 down to 0, so they end up in slot order at the
                                                // top. With weapons in slots 0 and 2, the order
                                                // becomes slot 0's, slot 2's, then inventory, the
                                                // same order GetInteractUpgradeSelect uses.
                                                for (int slot = 2; slot >= 0; slot--)
                                                {
                                                    var _iw = SB.Rationale.GameCtx.FriendlyParty[slot];
                                                    if (_iw?.GetEntity() is CharacterEntity ce)
                                                    {
                                                        if (ce.Carry is not null and ItemWeapon iw) selects.Insert(0, ("[Equipped by " + ce.Name + "] ", iw));
                                                    }
                                                }
                                            }

                                            var _it = selects[currentSel];
                                            if (_it.Item2 is ItemEntity i)
                                            {
                                                if (currentMenu.Name == "SALVAGE")
                                                {
                                                    string vs = MaterialLogic.GetFullSalvageLine(ocx, i);
                                                    SetTextFrames(vs);
                                                }
                                                else if (currentMenu.Name == "UPGRADE")
                                                {
                                                    // For equipped weapons the "[Equipped by ...]"
                                                    // prefix stored in Item1 is put before the upgrade
                                                    // line; inventory entries have an empty prefix.
                                                    string vs1 = _it.Item1 + MaterialLogic.GetFullUpgradeLine(ocx, i);
                                                    SetTextFrames(vs1);
                                                }
                                                else
                                                    SetTextFrames((_it.Item2 as ItemEntity)?.Description ?? "");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Sub item previews prefer the item's Description and fall
                                        // back to its payload ItemEntity's description.
                                        MenuItem it = currentMenu.SubItems[currentSel];

                                        if (!string.IsNullOrEmpty(it.Description)) SetTextFrames(it.Description ?? "");
                                        else
                                        {
                                            ItemEntity i = currentMenu.SubItems[currentSel].Payload as ItemEntity;
                                            SetTextFrames(i.Description ?? "");
                                        }
                                    }

                                }
                            }
                        }

                        break;

                    default:
                        break;
                }
            }
            else
            {
                // When there is no csl box, returns only after an action
                switch (scene.fn_input)
                {
                    case ConsoleKey.Backspace:
                    case ConsoleKey.Enter:
                        // Without a list, only Enter and Backspace respond, and both end the
                        // program on the next frame.
                        ocx.ctx_ExecutionContext.result = -1;
                        break;
                }
            }
            
            // At the root, selections are cleared after each key so they never pile up between
            // choices.
            if (csl != null && ActionBuild.Count == 1) csl.selectedItems.Clear();
            scene.fn_input = null;
        }

        private ConsoleSelectList GetSelectedPlayerSelect()
        {
            TextSpacing = 1;

            // Same filter as GetEligibleRepairPlayers, so the counter value stored with each entry
            // indexes that list: the first eligible member gets "0", the second "1".
            List<WorldEntity> wes = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null && it.GetCarry().Name != "Nothing").ToList();
            List<(string, object)> selects = new();

            int counter = 0;
            foreach (WorldEntity we in wes)
            {
                var item = we.GetCarry();
                selects.Add(($"Repair {we.GetName()}'s {we.GetCarry().Name}", $"{counter}"));
                counter++;
            }
            // The Go Back row is inserted after numbering, so it does not shift the stored
            // indices.
            selects.Insert(0, ("[Go Back]", "BACK"));
            ConsoleSelectList csl = new ConsoleSelectList(50, selects, size: cslSize);
            return csl;
        }

        private List<WorldEntity> GetEligibleRepairPlayers()
        {
            return ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null && it.GetCarry().Name != "Nothing").ToList();
        }

        private void ProcessTalk(string text)
        {
            if (text != null)
                SetTextFrames(text);
        }

        /// <summary>
        /// Output protocol: entry 0, when a string, becomes the panel text; entry 1, when an
        /// Action, runs after the program is suspended, with a resume queued behind it.
        /// </summary>
        private void ProcessAction(Action<List<object>> act)
        {
            // In case an immediate action takes place on selecting this menu item
            // act is usually reserved for items in the menu
            List<object> output = new();
            act(output);

            // Message displayed
            if (output.Count > 0)
            {
                string msg = output[0] as string;
                if (msg != null) SetTextFrames(msg);
            }

            // Programmatic action
            if (output.Count > 1)
            {
                Action newAct = output[1] as Action;
                if (newAct != null) SuspendAndResume(() => { newAct(); });
            }
        }

        private void ProcessSuspendAction(Action<List<object>> act)
        {
            // In case an immediate action takes place on selecting this menu item
            // act is usually reserved for items in the menu
            List<object> output = new();

            // Runs at once, while ProcessFrame is stopped; the output is read later, inside the
            // queued transition code.
            act(output);

            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                // Message displayed
                if (output.Count > 0)
                {
                    string msg = output[0] as string;
                    if (msg != null) SetTextFrames(msg);
                }

                // Programmatic action
                if (output.Count > 1)
                {
                    Action newAct = output[1] as Action;
                    if (newAct != null)
                    {
                        newAct();
                    }
                }

                // Specify how to close the dialogue
                if (output.Count > 2)
                {
                    // Entry 2 picks how the screen comes back. RESUME resumes as it was, LEAVE
                    // sets the result without resuming, and ROOT trims the stack to the root
                    // before resuming. Any other string resumes nothing, and fewer than three
                    // entries always resumes.
                    string nextAction = output[2] as string;
                    switch (nextAction)
                    {
                        case "RESUME":
                            ScheduleResume();
                            break;

                        case "LEAVE":
                            ocx.ctx_ExecutionContext.result = -1;
                            break;

                        case "ROOT":
                            {
                                // Keeps only the first stack entry, the root, so Resume rebuilds
                                // the root list when that item is named ROOT.
                                MenuItem _item = ActionBuild.First();
                                ActionBuild.Clear();
                                ActionBuild.Add(_item);
                                ScheduleResume();
                                break;
                            }
                    }
                }
                else
                {
                    ScheduleResume();
                }
            });
        }

        private void ProcessSaveParty(string text)
        {
            if (text != null)
                SetTextFrames(text);

            // Trigger history is cleared before the save sequence is queued.
            SB.Rationale.GameCtx.LastTriggers.Clear();

            SuspendAndResume(() =>
            {
                // These 2 registers a PERFECT CYCLE condition, stopping recursion
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    TimeFlow.ClearTimeChain();
                    TimeFlow.PerformStep(false);
                });

                // The save transition is appended after the time-step code and before the refresh;
                // ScheduleResume then queues the resume after all of these.
                ActionFactory.RequestTransition(new ScenePackage { Raster = GameEngine.Transition_SubRaster, Name = "TR_SaveState" }, insertFirst: false);

                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    ocx.ctx_Rationale.Refresh();
                });
            });
        }

        private void ProcessDialogueParty(string text)
        {
            SuspendAndResume(() =>
            {
                // Starts the dialogue microprogram with the payload as its file path, then queues
                // a rationale refresh; the resume is queued afterwards by SuspendAndResume.
                SB.RunMicroprogram("MP_Dialogue", ocx.ctx_Rationale, dialogueFilePath: text);
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    ocx.ctx_Rationale.Refresh();
                });
            });
        }

        private void ProcessHealParty(string text)
        {
            if (text != null)
                SetTextFrames(text);

            // Eligible members are below half of their maximum health; with a maximum of 120, a
            // value of 59 qualifies and 60 does not. The list is fixed here, before suspending.
            var eligiblePartyMembers = ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null).Where(it => it.GetValue() < LimiterLogic.GetCharacterMaxHealth(it.CharacterIdentity) * 0.5).ToArray();
            SuspendAndResume(() =>
            {
                foreach (WorldEntity worldEntity in eligiblePartyMembers)
                {
                    var act = ActionFactory.FetchItemEntityAction("MISSION_Use");
                    // A fresh context built from the rationale, this interaction's Output entity,
                    // the member and ItemTemplates.Vial is passed to the fetched "MISSION_Use"
                    // action; the local name shadows the field, hence this.ocx.
                    OperationContext ocx = new OperationContext(this.ocx.ctx_Rationale, this.ocx.Output, worldEntity, ItemTemplates.Vial);
                    act(ocx);
                }

                if (eligiblePartyMembers.Length == 0)
                {
                    Floaters.DisplayNotify("Nobody in the party seems to be in a critical state");
                }
            });
        }

        // Helpers
        public void SuspendProgram(Action act)
        {
            // By SB execution will resume at the last point
            scene.SkipOutro = true;
            // Setting SkipOutro and clearing the flag stops drawing and key handling; act then
            // runs while the program is paused, until Resume sets the flag again.
            _isExecuting = false;

            // Execute heavy methods BEFORE suspending the current menu
            act();
        }

        public void ScheduleResume()
        {
            // Deferred into the transition queue, so the resume happens after code queued earlier.
            // It passes this instance and its current context so SB calls Resume on the same
            // state.
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                SB.RunMicroprogram(nameof(MP_InteractCharacter), null, null, null, ocx, true, resumeEntry: this);
            });
        }

        public void SuspendAndResume(Action act)
        {
            // Suspension must come first so the queued resume follows anything act queues.
            SuspendProgram(act);
            ScheduleResume();
        }

        // Helper methods for performing transactions
        private void ProcessTransactionBuy(ScenePackage scene, ItemEntity itemOut)
        {
            // The purchase works on a clone carrying a new serial from Globals.Ctx.UniqueSerial,
            // so the entry in the buy list is not the object handed to the transaction.
            ItemEntity newItemInstance = (ItemEntity)itemOut.Clone();

            // Assign a new serial number, this is a new instance
            newItemInstance.Serial = Globals.Ctx.UniqueSerial;

            ConsoleKey? fn1 = scene.fn_input;
            object fn2 = scene.fn_output;
            // The transaction returns a success flag and a message; the message goes to the panel
            // immediately, and the outcome notification waits until after suspension.
            var (success, message) = MaterialLogic.ProcessBuyTransaction(ocx, newItemInstance);

            Rendering.AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);
            SetTextFrames(message);

            SuspendAndResume(() =>
            {
                ocx.ctx_Rationale.Refresh();

                if (success)
                {
                    if (newItemInstance is ItemWeapon)
                    {
                        // Bought weapons go through the MP_WeaponGet microprogram; other items
                        // only get a notification.
                        SB.RunMicroprogram("MP_WeaponGet", ocx.ctx_Rationale, weaponToAdd: newItemInstance);
                    }
                    else
                    {
                        Floaters.DisplayNotify("Successfully acquired " + newItemInstance.GetNaturalName());
                    }
                }
                else Floaters.DisplayNotify("Could not acquire the desired item.");
            });
        }

        private void ProcessTransactionUpgrade(ScenePackage scene, ItemEntity itemOut)
        {
            // Power is read before and after the transaction so the notification can show the
            // change, for example "12 ATK -> 15 ATK".
            long initATK = itemOut.Power;

            ConsoleKey? fn1 = scene.fn_input;
            object fn2 = scene.fn_output;

            // Main process
            var (success, message) = MaterialLogic.ProcessUpgradeTransaction(ocx, itemOut);

            Rendering.AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);
            SetTextFrames(message);

            long finalATK = itemOut.Power;
            SuspendAndResume(() =>
            {
                if (success) Floaters.DisplayNotify($"Successfully upgraded {itemOut.GetNaturalName()} : {initATK} ATK -> {finalATK} ATK");
                else Floaters.DisplayNotify("Could not upgrade the item.");
            });
        }

        private void ProcessTransactionRepair(int amnt)
        {
            // This changes the payload
            object savedPayload = ocx.ctx_Payload;
            // The chosen player is swapped into the payload only for the transaction call and the
            // saved payload is put back right after, so the rest of the screen still sees the
            // original payload.
            if (selectedPlayer != null) ocx.ctx_Payload = selectedPlayer;
            var (repairMsg, transactionMsg) = MaterialLogic.ProcessRepairTransaction(ocx, amnt);
            ocx.ctx_Payload = savedPayload;

            Rendering.AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);

            SetTextFrames(repairMsg);

            // A notification is queued only for a non-empty transaction message; the repair
            // message always goes to the panel.
            if (transactionMsg != "")
                SuspendAndResume(() =>
                {
                    Floaters.DisplayNotify(transactionMsg);
                });
        }

        private void ProcessTransactionSalvage(ScenePackage scene, ItemEntity[] itemOut)
        {
            ConsoleKey? fn1 = scene.fn_input;
            object fn2 = scene.fn_output;

            // Salvages every passed item in one call; the description goes to the panel and the
            // success text is shown as big text after suspension.
            var (successMessage, descriptionMessage) = MaterialLogic.ProcessSalvageTransaction(ocx, itemOut);

            Rendering.AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale);
            SetTextFrames(descriptionMessage);

            SuspendAndResume(() =>
            {
                Floaters.DisplayBigText(successMessage);
            });
        }

        private ConsoleSelectList GetInteractUpgradeSelect()
        {
            TextSpacing = 1;

            MenuItem currentMenu = ActionBuild.Last();

            // Collect weapons in RogueInventory
            List<(string, object)> selects = SB.Control.GetItems().Where(it => it is ItemWeapon).Where(it => !it.IsSpecialItem()).Select(it =>
            (MenuTemplates.DescribeItem_Menu50(it), (object)it)).ToList();

            // Weapons carried by party slots 0 to 2 are placed above the inventory weapons, each
            // suffixed with the owner's name; the value is the weapon itself, so selecting one
            // triggers the upgrade in SendKey.
            for (int slot = 2; slot >= 0; slot--)
            {
                var _iw = SB.Rationale.GameCtx.FriendlyParty[slot];
                if (_iw?.GetEntity() is CharacterEntity ce)
                {
                    if (ce.Carry is not null and ItemWeapon iw) selects.Insert(0, (MenuTemplates.DescribeItem_Menu50(iw) + " [" + ce.Name + "'s]", iw));
                }
            }

            selects.Insert(0, ("[Go Back]", "BACK"));
            ConsoleSelectList csl = new ConsoleSelectList(50, selects, size: cslSize);
            return csl;
        }

        private ConsoleSelectList GetInteractRepairSelect()
        {
            TextSpacing = 1;

            List<int> repairAmount = new List<int> { 5, 10, 25, 50, 100, 250, 500, 1000, 2500, 5000 };

            List<(string, object)> selects = new();
            foreach (int i in repairAmount)
            {
                // Only amounts not above the current materials are offered; with 60 materials the
                // list is 5, 10, 25 and 50 after Go Back. Values are strings parsed back in
                // SendKey.
                if (i <= SB.Facts.Materials) selects.Add(($"+ ♦{i}", $"{i}"));
            }
            selects.Insert(0, ("[Go Back]", "BACK"));

            return new ConsoleSelectList(50, selects, size: cslSize);
        }

        private ConsoleSelectList GetInteractSalvageSelect()
        {
            TextSpacing = 1;

            MenuItem currentMenu = ActionBuild.Last();

            // Filter out weird items
            List<(string, object)> selects = SB.Control.GetItems().Where(it => !it.IsSpecialItem() && it is not ItemTool).Select(it =>
            (MenuTemplates.DescribeItem_Menu50(it), (object)it)).ToList();
            selects.Insert(0, ("[Go Back]", "BACK"));

            // Built with disAllowSelection set, so an Enter on this list reaches the branch that
            // gathers every selected item for salvage.
            return new ConsoleSelectList(50, selects, disAllowSelection: true, size: cslSize);
        }

        private ConsoleSelectList GetInteractBuySelect()
        {
            TextSpacing = 1;

            MenuItem currentMenu = ActionBuild.Last();

            // What the system projects
            List<(string, object)> selects = currentMenu.SubItems.Select(it => (it.Name, it.Payload)).ToList();
            selects.Insert(0, ("[Go Back]", "BACK"));

            return new ConsoleSelectList(50, selects, size: cslSize);
        }
        /// <summary>
        /// Called once from ProcessFrame after the result is set; it reads the result into a local.
        /// </summary>
        public override void ProcessResult()
        {
            long? result = ocx.ctx_ExecutionContext.result;
        }
    }
}
