/*
 * A bordered menu that renders a list of (label, payload) options with a '>' cursor and scrolls
 * when it has more options than fit; in multi-select mode it marks chosen rows with '#'. Input
 * arrives through EvalConsoleKey, which moves selectPos and fills selectedItems. GetRaster then
 * redraws from those fields, and GetSelectedItems returns the payloads of the marked rows. In
 * battle, options whose payload is a MenuItemHighlight also highlight their target entity on the
 * foreground layer each time the list is drawn, until the choice is confirmed or cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.Rendering.ConsoleControls
{
    public class ConsoleSelectList : Raster, IFocusable
    {
        private int width;
        private int height;
        private List<(string, object)> options;
        private int optionsCount;

        public override int Width
        {
            get { return width; }
        }
        public override int Height
        {
            get { return height; }
        }

        /// <summary>
        /// Holds indexes into options in the order they were marked; the key handlers never add an
        /// index twice.
        /// </summary>
        public List<int> selectedItems = new List<int>();
        public bool focused = true;

        private char selectChar = '>';
        private char multiSelectChar = '#';

        /// <summary>
        /// Window height in rows, borders included, or -1 to show every option. GetRaster sets it
        /// to -1 for good once all options fit.
        /// </summary>
        public int selectPos = 0;
        public int maxView = -1;

        private int extraWidthPadding;
        private int extraHeightPadding;
        private int extraXposDrift;
        private int extraYposDrift;
        private char? borderChar;

        private bool multiselect = false;
        private bool noMoreHighlight = false;
        private bool supportHorizontal = false;

        CharLayer Layer;

        private bool disAllowSelection = false;
        private bool addSep = true;

        /// <summary>
        /// The window height (border included) comes from _maxView, maxHeight or size, or from
        /// maxVisibleItems or selectEvery rows plus the border. disAllowSelection makes a
        /// multi-select list whose Enter records nothing; addSep false leaves out the scroll marks;
        /// isHighlightable false turns off the battle target highlight.
        /// </summary>
        public ConsoleSelectList(int Width, List<(string, object)> _options, char? _borderChar = null, bool multiselect = false, int _maxView = -1,
            int maxHeight = -1, int size = -1, int maxVisibleItems = -1, int selectEvery = -1, bool disAllowSelection = false, bool addSep = true, bool isHighlightable = true)
        {
            borderChar = _borderChar;
            this.multiselect = multiselect || disAllowSelection;
            this.disAllowSelection = disAllowSelection;
            this.addSep = addSep;
            noMoreHighlight = !isHighlightable;
            // The first value that is not -1 wins, in this order. maxVisibleItems and selectEvery
            // count option rows, so two border rows are added; for example, maxVisibleItems 5
            // gives a window of 7.
            maxView = _maxView != -1 ? _maxView : maxHeight != -1 ? maxHeight : size != -1 ? size
                : maxVisibleItems != -1 ? maxVisibleItems + 2 : selectEvery != -1 ? selectEvery + 2 : -1;

            extraWidthPadding = 0;
            extraHeightPadding = 0;
            extraXposDrift = 0;
            extraYposDrift = 0;

            if (borderChar == 0)
            {
                extraWidthPadding = 0;
                extraHeightPadding = 0;
                extraXposDrift = 0;
                extraYposDrift = 0;
            }

            int horizontalPadding = 2 + extraWidthPadding;
            int verticalPadding = 2 + extraHeightPadding;

            width = Width + horizontalPadding;
            // Width counts only the text, so two columns are added for the border. The height is
            // the window, or every option plus the two border rows.
            height = maxView != -1 ? maxView : _options.Count + verticalPadding;
            options = _options;
            optionsCount = _options.Count;

            Layer = this.AddNewLayer<CharLayer>();

            // The foreground and colours are saved before any target highlight is drawn. Left and
            // right then move the cursor only when some option carries a MenuItemHighlight.
            if (isHighlightable && SB.Rationale != null)
            {
                if (SB.Rationale.State.Context == GameContext.BATTLE)
                {
                    BattleContext.HighlightBackupScreenshot = GameEngine.Foreground_SubRaster.GetRaster();
                    BattleContext.HighlightBackupColors = ColorGrid.GetColorBackup();

                    if (options.Any(it => it.Item2 is MenuItemHighlight))
                        supportHorizontal = true;
                }
            }
        }

        public char[][] GetRaster()
        {
            // If the cursor points past the end of the list, it is moved back to the last option.
            if (selectPos >= options.Count)
                selectPos = options.Count - 1;

            if (borderChar == null)
            {
                Layer.FillLayer(' ');
            }
            else
            {
                char c = (char)borderChar;
                char[][] borderLayer = AsciiHelpers.GetFilled2dCharArrayWithBorder(width, height, ' ', c);

                if (c == '╬')
                    AsciiHelpers.LinkPipes(borderLayer);
                else if (c == '┼')
                    AsciiHelpers.LinkLines(borderLayer);

                Layer.WriteText(borderLayer, false);
            }

            int selectPositionOffset = 0;
            if (maxView != -1)
            {
                if (options.Count <= maxView - 2)
                {
                    maxView = -1;
                }
            }


            int _maxView = maxView != -1 ? maxView - 2 : options.Count;
            char expandUpChar = ' ';
            char expandDownChar = ' ';

            if (maxView != -1)
            {
                // The window keeps about half its rows above the cursor. For example, 10 options
                // and maxView 7 give 5 visible rows, expandView 2 and bottom 3. At selectPos 1 the
                // list shows rows 0-4 with only ▼; at selectPos 5 it shows rows 3-7 with both
                // arrows. At selectPos 8, which exceeds 10 - 3, the window pins to rows 5-9 with
                // only ▲.
                int expandView = (_maxView - 1) / 2;
                int bottom = _maxView - expandView;
                int itemPos = selectPos - expandView;

                if (itemPos < 0)
                {
                    itemPos = 0;
                }
                else
                {
                    expandUpChar = '▲';
                }

                if (selectPos > options.Count - bottom)
                {
                    itemPos = options.Count - _maxView;
                }
                else
                {
                    expandDownChar = '▼';
                }

                selectPositionOffset = itemPos;
            }


            // Row y is 1 + i minus the scroll offset, just under the top border. The '>' cursor is
            // drawn only while focused and takes column 0 over the left border. Labels start at
            // column 2, or at column 3 in multi-select lists, where column 1 holds the '#' mark.
            for (int i = selectPositionOffset; i < _maxView + selectPositionOffset; i++)
            {
                if (multiselect)
                {
                    if (selectPos == i && focused)
                        Layer.WriteChar(selectChar, extraXposDrift, 1 + i + extraYposDrift + (selectPositionOffset * -1));
                    if (selectedItems.Contains(i))
                        Layer.WriteChar(multiSelectChar, 1 + extraXposDrift, 1 + i + extraYposDrift + (selectPositionOffset * -1));

                    Layer.WriteLine(options[i].Item1, 3 + extraXposDrift, 1 + i + extraYposDrift + (selectPositionOffset * -1));
                }
                else
                {
                    if (selectPos == i && focused)
                        Layer.WriteChar(selectChar, extraXposDrift, 1 + i + extraYposDrift + (selectPositionOffset * -1));

                    Layer.WriteLine(options[i].Item1, 2 + extraXposDrift, 1 + i + extraYposDrift + (selectPositionOffset * -1));
                }
            }

            var result = Layer.GetRaster();

            int lastY = result.Length - 1, lastX = result[0].Length - 1;

            // The scroll arrows go in the last column, on rows 1 and lastY - 1, overwriting the
            // border there. Spaces are written when there is nothing more to scroll.
            if (addSep)
            {
                result[1][lastX] = expandUpChar;
                result[lastY - 1][lastX] = expandDownChar;
            }

            if (Globals.Flags.ShowUIBoundingBoxes)
            {
                result[0][0] = '♦';
                result[lastY][0] = '♦';
                result[0][lastX] = '♦';
                result[lastY][lastX] = '♦';
            }

            // While highlighting is on, each redraw clears every highlight on the foreground's
            // first layer. It then highlights the entity carried by the current MenuItemHighlight
            // option, so the highlight follows the cursor.
            if (!noMoreHighlight)
            {
                (string, object) curr = options[selectPos];
                if (curr.Item2 != null && 
                    (curr.Item2 is MenuItemHighlight li))
                {
                    var enemy = li.Payload as WorldEntity;

                    var back = GameEngine.Foreground_SubRaster.GetLayers().First() as CharLayer;
                    BattleContext.UnhighlightAll(back);

                    BattleContext.Highlight(back, SB.Rationale, enemy, true);
                }
            }


            return result;
        }

        public override void Init(Raster raster)
        {
            // Resizes the drawing layer to the list's full size; the rows argument comes first.
            Layer.ResetLayer(height, width);
        }

        public void EvalConsoleKey(ConsoleKey key)
        {
            switch (key)
            {
                case ConsoleKey.Enter:
                case ConsoleKey.Spacebar:
                    // Confirming records the cursor index once, unless selection is disallowed. On
                    // a highlight option, the highlight is cleared and GetRaster stops redrawing
                    // it.
                    if (!disAllowSelection && !selectedItems.Contains(selectPos))
                        selectedItems.Add(selectPos);
                    if (options[selectPos].Item2 is MenuItemHighlight val)
                    {
                        var back = GameEngine.Foreground_SubRaster.GetLayers().First() as CharLayer;
                        BattleContext.UnhighlightAll(back);
                        noMoreHighlight = true;
                    }
                    SfxLogic.FireSfx("Menu_Select");
                    break;
                case ConsoleKey.Backspace:
                case ConsoleKey.Escape:
                    // Cancelling records nothing, but it clears a target highlight the same way.
                    if (options[selectPos].Item2 is MenuItemHighlight val1)
                    {
                        var back = GameEngine.Foreground_SubRaster.GetLayers().First() as CharLayer;
                        BattleContext.UnhighlightAll(back);
                        noMoreHighlight = true;
                    }
                    SfxLogic.FireSfx("Menu_Back");
                    break;
                case ConsoleKey.UpArrow:
                    // Moving up skips rows with blank labels but stops at index 0. From 0 it wraps
                    // to the last option, which is not checked for a blank label.
                    selectPos--;
                    while (selectPos > 0 && string.IsNullOrWhiteSpace(options[selectPos].Item1))
                        selectPos--;
                    if (selectPos == -1)
                        selectPos = options.Count - 1;
                    SfxLogic.FireSfx("Menu_Move");
                    break;
                case ConsoleKey.DownArrow:
                    // Moving down skips blank labels up to the end, then wraps to index 0 without
                    // checking it.
                    selectPos++;
                    while (selectPos < options.Count && string.IsNullOrWhiteSpace(options[selectPos].Item1))
                        selectPos++;
                    if (selectPos > options.Count - 1)
                        selectPos = 0;
                    SfxLogic.FireSfx("Menu_Move");
                    break;
                // Guarded cases are tried before the plain arrow cases, so in multi-select lists
                // left unmarks the cursor row and right marks it. A row whose payload is the
                // string "BACK" is ignored, with no sound.
                case ConsoleKey.LeftArrow when multiselect:
                    if (options[selectPos].Item2 as string == "BACK") return;
                    SfxLogic.FireSfx("Menu_Move");
                    selectedItems.Remove(selectPos);
                    break;
                case ConsoleKey.RightArrow when multiselect:
                    if (options[selectPos].Item2 as string == "BACK") return;
                    SfxLogic.FireSfx("Menu_Move");
                    if (!selectedItems.Contains(selectPos))
                        selectedItems.Add(selectPos);
                    break;
                // In single-select lists, left and right move the cursor only when
                // supportHorizontal is set; they wrap at both ends without skipping blank labels.
                case ConsoleKey.LeftArrow:
                    if (!supportHorizontal) return;
                    selectPos--;
                    if (selectPos == -1)
                        selectPos = options.Count - 1;
                    SfxLogic.FireSfx("Menu_Move");
                    break;
                case ConsoleKey.RightArrow:
                    if (!supportHorizontal) return;
                    selectPos++;
                    if (selectPos > options.Count - 1)
                        selectPos = 0;
                    SfxLogic.FireSfx("Menu_Move");
                    break;
                default:
                    break;
            }
        }

        public (string, object) GetCurrentOption()
        {
            return options[selectPos];
        }

        /// <summary>
        /// Payloads are returned in the order their rows were marked.
        /// </summary>
        public object[] GetSelectedItems()
        {
            List<object> result = new List<object>();
            foreach (var sel in selectedItems)
            {
                result.Add(options[sel].Item2);
            }
            return result.ToArray();
        }
    }
}
