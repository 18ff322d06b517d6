/*
 * Plays a timed fullscreen banner animation on a transparent character layer. Six rows of blank
 * slots sweep across the middle of the box one slot per step, and each row starts two steps after
 * the one above it. After that, the quest title is typed one character per step and the subquest
 * text is drawn one big-letter glyph per step. Near the end the same staggered sweep runs again,
 * filling slots with '¶' and restoring the colors saved in Init. Init must run before
 * ProcessFrame; once the step counter passes the total a result is set, and the next call ends
 * execution and calls ProcessResult.
 */
using StepBack;
using StepBack.ActionFactories;
using StepBack.ActionFactories.Microprograms;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System;
using System.Linq;

namespace StepBack.ActionFactories.Microprograms
{
    class MP_Banner : FullscreenMicroprogram
    {
        /// <summary>
        /// Set in Init and cleared when ProcessFrame finds a result; while it is false,
        /// ProcessFrame only returns the layer.
        /// </summary>
        bool _isExecuting = false;
        public override bool isExecuting => _isExecuting;

        /// <summary>
        /// ocx and scene are captured in Init; SendKey uses this stored scene, while ProcessFrame
        /// works with the context passed to it.
        /// </summary>
        OperationContext ocx = null;
        ScenePackage scene = null;
        Raster localRaster = null;

        /// <summary>
        /// Character layer that both sweeps and the text draw into; its raster is what ProcessFrame
        /// returns.
        /// </summary>
        CharLayer WorkLayer = null;
        /// <summary>
        /// Step counter that drives every phase; it advances once per step near the end of
        /// ProcessFrame.
        /// </summary>
        int executionCount = 0;

        (ConsoleColor[][], ConsoleColor[][]) colorSnapshot;

        /// <summary>
        /// Defaults, kept when the payload does not carry a (string, string, bool) tuple.
        /// </summary>
        string quest = "Quest line title";
        string text = "SUBQUEST LINE TITLE TEXT";
        bool fast = false;
        /// <summary>
        /// Sizes a private raster to the box and snapshots the color grid before any step recolors
        /// it, so the collapse phase can put the original colors back.
        /// </summary>
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;

            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();
            // The backup is indexed [row][column]; the collapse reads Item1 as background and
            // Item2 as foreground.
            colorSnapshot = ColorGrid.GetColorBackup(false);

            if(ocx.ctx_Payload != null) {
                
                // Only a ValueTuple<string, string, bool> payload overrides the defaults; any
                // other payload type is ignored.
                if(ocx.ctx_Payload is ValueTuple<string, string, bool> prms) {
                    quest = prms.Item1;
                    text = prms.Item2;
                    fast = prms.Item3;
                }
            }
        }

        /// <summary>
        /// -1 means the text phase has not started; it becomes 0 once the lowest row has passed the
        /// right edge and then counts characters drawn.
        /// </summary>
        int step2count = -1;
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result that is already present when the call starts ends execution here, and the
            // layer is returned unchanged.
            if (isExecuting && ocx.ctx_ExecutionContext.result != null) {
                //Deinit
                _isExecuting = false;
                ProcessResult();

                return WorkLayer.GetRaster();
            }
            if (isExecuting) {
                int yp, ym, ym2, yp2, yp3, yp4; //Y+ and Y-

                // Step count before the result is set; the collapse takes the last 20 of these
                // steps.
                int total = 123;

                // Width of one slot in characters; fast mode doubles it so each sweep crosses the
                // box in half as many steps.
                int workingSlotLen = 12;
                if (fast)
                    workingSlotLen *= 2;

                // empty holds workingSlotLen spaces and white holds workingSlotLen '¶' characters.
                string empty = new string(new int[workingSlotLen].Select(it => ' ').ToArray());
                string white = new string(new int[workingSlotLen].Select(it => '¶').ToArray());

                // Row offsets: each of the six rows from boxSizeY/2-2 to boxSizeY/2+3 lags the row
                // above by two steps, which gives a diagonal sweep. At executionCount 5 with a
                // slot of 12, the first three rows fill slots 5, 3 and 1 (columns 60, 36 and 12),
                // and the negative offsets of the rest are skipped.
                yp = executionCount - 0;
                ym = (executionCount) - 2;

                ym2 = (executionCount) - 4;
                yp2 = (executionCount) - 6;

                yp3 = (executionCount) - 8;
                yp4 = (executionCount) - 10;

                // Paints one slot of spaces in Black and White at the row's current slot index.
                if (yp >= 0 && yp * workingSlotLen <= boxSizeX) {

                    WorkLayer.WriteText(empty, yp * workingSlotLen, boxSizeY / 2 - 2, false);
                    ColorGrid.ColorizeRegion(yp * workingSlotLen, boxSizeY / 2 - 2, workingSlotLen, 1, ConsoleColor.Black, ConsoleColor.White);
                }
                if (ym>= 0 && ym * workingSlotLen <= boxSizeX) {

                    WorkLayer.WriteText(empty, ym * workingSlotLen, boxSizeY / 2 - 1, false);
                    ColorGrid.ColorizeRegion(ym * workingSlotLen, boxSizeY / 2 - 1, workingSlotLen, 1, ConsoleColor.Black, ConsoleColor.White);
                }
                if (ym2 >= 0 && ym2 * workingSlotLen <= boxSizeX) {

                    WorkLayer.WriteText(empty, ym2 * workingSlotLen, boxSizeY / 2 - 0, false);
                    ColorGrid.ColorizeRegion(ym2 * workingSlotLen, boxSizeY / 2 - 0, workingSlotLen, 1, ConsoleColor.Black, ConsoleColor.White);
                }
                if (yp2 >= 0 && yp2 * workingSlotLen <= boxSizeX) {

                    WorkLayer.WriteText(empty, yp2 * workingSlotLen, boxSizeY / 2 + 1, false);
                    ColorGrid.ColorizeRegion(yp2 * workingSlotLen, boxSizeY / 2 + 1, workingSlotLen, 1, ConsoleColor.Black, ConsoleColor.White);
                }
                if (yp3 >= 0 && yp3 * workingSlotLen <= boxSizeX) {

                    WorkLayer.WriteText(empty, yp3 * workingSlotLen, boxSizeY / 2 + 2, false);
                    ColorGrid.ColorizeRegion(yp3 * workingSlotLen, boxSizeY / 2 + 2, workingSlotLen, 1, ConsoleColor.Black, ConsoleColor.White);
                }
                if (yp4 >= 0 && yp4 * workingSlotLen <= boxSizeX) {

                    WorkLayer.WriteText(empty, yp4 * workingSlotLen, boxSizeY / 2 + 3, false);
                    ColorGrid.ColorizeRegion(yp4 * workingSlotLen, boxSizeY / 2 + 3, workingSlotLen, 1, ConsoleColor.Black, ConsoleColor.White);
                } else if (yp4 * workingSlotLen > boxSizeX && step2count == -1) {
                    // Starts the text phase once the last row is past the right edge. With
                    // boxSizeX 120 and a slot of 12 that happens at yp4 = 11, which is
                    // executionCount 21. The -1 check stops it from restarting.
                    step2count = 0;
                }

                //Draw text
                if (step2count >= 0) {
                    if (step2count < quest.Length) {
                        // The quest title advances one plain character per step, starting at
                        // column 9 on the row above the glyphs.
                        WorkLayer.WriteChar(quest[step2count], 9 + step2count, boxSizeY / 2 - 1);
                    }
                    if (step2count < text.Length) {
                        char c = text[step2count];
                        // A space draws nothing but still moves the next glyph over by one glyph
                        // width.
                        if (c != ' ') {
                            Glyph ch = new Glyph($"UI_BIGLETTERS_{c}");//width always fixed == 4
                            // Glyphs sit 4 columns apart from column 9 and are anchored at row
                            // boxSizeY/2.
                            WorkLayer.DrawGlyph(ch, 9 + step2count * 4, boxSizeY / 2);
                        }
                    }
                    // Keeps counting after both strings are exhausted; the length checks above
                    // simply stop drawing.
                    step2count++;
                }

                //Collapsing
                int collapseThreshold = 20;
                // The collapse covers executionCount 103 through 123. pas = 20 - (123 -
                // executionCount), so pas is 0 at 103 and 20 at 123, and it replays the same
                // staggered offsets.
                if(executionCount >= total - collapseThreshold) {

                    int pas = collapseThreshold - (total - executionCount);
                    yp = pas - 0;
                    ym = pas - 2;

                    ym2 = pas - 4;
                    yp2 = pas - 6;

                    yp3 = pas - 8;
                    yp4 = pas - 10;

                    if (yp >= 0 && yp * workingSlotLen <= boxSizeX) {

                        WorkLayer.WriteText(white, yp * workingSlotLen, boxSizeY / 2 - 2, false);
                        // Restores the colors saved in Init cell by cell, skipping columns at or
                        // beyond boxSizeX so the snapshot is never indexed past the box width.
                        for(int i = 0; i < workingSlotLen; i++) {
                            int y = boxSizeY / 2 - 2;
                            int x = yp * workingSlotLen + i;
                            if (x >= boxSizeX) continue;

                            var bg = colorSnapshot.Item1[y][x];
                            var fg = colorSnapshot.Item2[y][x];
                            ColorGrid.ColorizeRegion(x, y, 1, 1, bg, fg);
                        }
                    }
                    if (ym >= 0 && ym * workingSlotLen <= boxSizeX) {

                        WorkLayer.WriteText(white, ym * workingSlotLen, boxSizeY / 2 - 1, false);
                        for (int i = 0; i < workingSlotLen; i++) {
                            int y = boxSizeY / 2 - 1;
                            int x = ym * workingSlotLen + i;
                            if (x >= boxSizeX) continue;

                            var bg = colorSnapshot.Item1[y][x];
                            var fg = colorSnapshot.Item2[y][x];
                            ColorGrid.ColorizeRegion(x, y, 1, 1, bg, fg);
                        }
                    }
                    if (ym2 >= 0 && ym2 * workingSlotLen <= boxSizeX) {

                        WorkLayer.WriteText(white, ym2 * workingSlotLen, boxSizeY / 2 - 0, false);
                        for (int i = 0; i < workingSlotLen; i++) {
                            int y = boxSizeY / 2;
                            int x = ym2 * workingSlotLen + i;
                            if (x >= boxSizeX) continue;

                            var bg = colorSnapshot.Item1[y][x];
                            var fg = colorSnapshot.Item2[y][x];
                            ColorGrid.ColorizeRegion(x, y, 1, 1, bg, fg);
                        }
                    }
                    if (yp2 >= 0 && yp2 * workingSlotLen <= boxSizeX) {

                        WorkLayer.WriteText(white, yp2 * workingSlotLen, boxSizeY / 2 + 1, false);
                        for (int i = 0; i < workingSlotLen; i++) {
                            int y = boxSizeY / 2 + 1;
                            int x = yp2 * workingSlotLen + i;
                            if (x >= boxSizeX) continue;

                            var bg = colorSnapshot.Item1[y][x];
                            var fg = colorSnapshot.Item2[y][x];
                            ColorGrid.ColorizeRegion(x, y, 1, 1, bg, fg);
                        }
                    }
                    if (yp3 >= 0 && yp3 * workingSlotLen <= boxSizeX) {

                        WorkLayer.WriteText(white, yp3 * workingSlotLen, boxSizeY / 2 + 2, false);
                        for (int i = 0; i < workingSlotLen; i++) {
                            int y = boxSizeY / 2 + 2;
                            int x = yp3 * workingSlotLen + i;
                            if (x >= boxSizeX) continue;

                            var bg = colorSnapshot.Item1[y][x];
                            var fg = colorSnapshot.Item2[y][x];
                            ColorGrid.ColorizeRegion(x, y, 1, 1, bg, fg);
                        }
                    }
                    if (yp4 >= 0 && yp4 * workingSlotLen <= boxSizeX) {

                        WorkLayer.WriteText(white, yp4 * workingSlotLen, boxSizeY / 2 + 3, false);
                        for (int i = 0; i < workingSlotLen; i++) {
                            int y = boxSizeY / 2 + 3;
                            int x = yp4 * workingSlotLen + i;
                            if (x >= boxSizeX) continue;

                            var bg = colorSnapshot.Item1[y][x];
                            var fg = colorSnapshot.Item2[y][x];
                            ColorGrid.ColorizeRegion(x, y, 1, 1, bg, fg);
                        }
                    }
                }

                // Once the counter exceeds total the result is set, and the following call takes
                // the deinit branch.
                if (executionCount > total)
                    ocx.ctx_ExecutionContext.result = 69;

                // Clears scene.fn_input on every step, which drops any pending input while the
                // banner plays.
                SendKey(scene);
                executionCount++;

                if (fast) {
                    // In fast mode, an odd count after the increment triggers one more step at
                    // once, so each outer call advances two steps (count 0 becomes 1, the
                    // recursive step makes it 2, and recursion stops). The returned raster of the
                    // inner call is discarded because both calls write the same layer.
                    if ((executionCount % 2) != 0) {
                        if (isExecuting)
                            ProcessFrame(ocx, pck);
                    }
                }

            }
            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            scene.fn_input = null;
        }

        /// <summary>
        /// Does nothing, so finishing the banner only clears _isExecuting.
        /// </summary>
        public override void ProcessResult()
        {
        }
    }
}
