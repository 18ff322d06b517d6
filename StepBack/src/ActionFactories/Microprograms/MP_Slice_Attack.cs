/*
 * Runs a three-step arrow-key prompt that can raise an attack's damage. Init builds a 36×10
 * character layer and draws three required directions from the random generator held in the
 * context's state. ProcessFrame then advances a timer each frame, draws a bar and three symbols,
 * and hands the frame's key to SendKey, which scores the next pending direction. The shared result
 * counts correct keys only, and ProcessResult turns that count into a damage multiplier once the
 * timer passes the box width. Init must run before the other methods, which use the layer, context
 * and directions it sets.
 */
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System;
using System.Drawing;
using static StepBack.Rendering.CharLayer;
using static StepBack.Rendering.Sound.SfxLogic;
using static System.Collections.Specialized.BitVector32;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_Slice_Attack : Microprogram
    {
        public override int boxSizeX { get { return 36; } }
        public override int boxSizeY { get { return 10; } }
        public override bool isExecuting { get { return _isExecuting; } }

        private bool _isExecuting = false;
        private OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;
        private double timer = 0;
        /// <summary>
        /// Advances one unit per frame, so without input the prompt lasts about 37 frames before
        /// the timer exceeds 36.
        /// </summary>
        private double speed = 1;
        private bool firstFrame = true;

        /// <summary>
        /// Index of the next direction to score, from 0 to 3; at 3 every slot is used and further
        /// arrow keys are ignored.
        /// </summary>
        private int slashCount = 0;
        /// <summary>
        /// Display state for each slot: 0 shows the required arrow, 1 a wrong mark and 2 a slash
        /// mark.
        /// </summary>
        private int[] slashState = new int[3] { 0, 0, 0 };
        /// <summary>
        /// Filled with Enter here, then replaced by arrows in Init before any frame is drawn.
        /// </summary>
        private ConsoleKey[] directions = new ConsoleKey[] { ConsoleKey.Enter, ConsoleKey.Enter, ConsoleKey.Enter };


        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;

            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            // The three draws come from this shared generator, so they advance its sequence for
            // anything else that uses it.
            var rnd = _ocx.ctx_Rationale.State.rnd;

            directions[0] = GetRandomDirection(rnd);
            directions[1] = GetRandomDirection(rnd);
            directions[2] = GetRandomDirection(rnd);
        }

        static ConsoleKey GetRandomDirection(Random rnd)
        {
            // Next(100) gives 0 to 99, split into four bands of 25 (0–24 up, 25–49 down, 50–74
            // left, 75–99 right), so a draw of 60 yields LeftArrow.
            int direction = rnd.Next(100);

            switch (direction)
            {
                case < 25: return ConsoleKey.UpArrow;
                case < 50: return ConsoleKey.DownArrow;
                case < 75: return ConsoleKey.LeftArrow;
                default: return ConsoleKey.RightArrow;
            }
        }

        internal static Glyph GetGlyphFromConsoleKey(ConsoleKey key)
        {
            // Builds the glyph name from the key's enum name in upper case; for example, UpArrow
            // gives "SYMBOLUPARROW".
            return new Glyph("SYMBOL" + key.ToString().ToUpper());
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result already set before the first frame skips the prompt and applies that result
            // directly; otherwise the result is reset to 0 below.
            if (isExecuting && firstFrame)
            {
                if (ocx.ctx_ExecutionContext.result.HasValue)
                {
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

                ocx.ctx_ExecutionContext.result = 0;
                firstFrame = false;
            }

            if (isExecuting)
            {
                // Checked before the timer grows, so the frame after the limit only applies the
                // result and returns the last layer.
                if (timer > boxSizeX)
                {
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

                timer += speed;

                WorkLayer.FillLayer();

                // The timer bar is shown only while some slashes remain to be entered.
                if (slashCount < 3)
                {
                    string fullLine = AsciiHelpers.GetFilledLine('░', boxSizeX);
                    string timerLine = AsciiHelpers.GetFilledLine('▒', Convert.ToInt32(timer));

                    WorkLayer.WriteText(fullLine, 0, 0);
                    WorkLayer.WriteText(timerLine, 0, 0);
                }

                Glyph GlyphWrong = new Glyph("SYMBOLX");
                Glyph GlyphRight = new Glyph("SLASHBAR");

                // The slots sit 9 columns apart on row 4, in the same order as the directions.
                Point[] positions = new Point[3] { new Point(5, 4), new Point(14, 4), new Point(23, 4) };

                for (int i = 0; i < 3; i++)
                {
                    int state = slashState[i];
                    ConsoleKey ck = directions[i];
                    Point pos = positions[i];

                    // A state outside 0–2 would draw nothing for that slot.
                    switch (state)
                    {
                        case 0:
                            WorkLayer.DrawGlyph(GetGlyphFromConsoleKey(ck), pos);
                            break;
                        case 1:
                            WorkLayer.DrawGlyph(GlyphWrong, pos);
                            break;
                        case 2:
                            WorkLayer.DrawGlyph(GlyphRight, pos);
                            break;
                    }
                }

                WorkLayer.WriteText("Slice 3 times", 2, 2);

                //ProcessInput
                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                // Only the four arrow keys are matched; any other key falls through and is only
                // cleared.
                case var ci when ci == ConsoleKey.UpArrow || ci == ConsoleKey.DownArrow || ci == ConsoleKey.LeftArrow || ci == ConsoleKey.RightArrow:
                    {
                        if (slashCount < 3)
                        {

                            // Directions are scored strictly in order, so a key always goes to the
                            // leftmost unscored slot.
                            ConsoleKey requiredKey = directions[slashCount];

                            if (requiredKey == scene.fn_input.Value)
                            {
                                // A match marks the slot and adds one to the result; a miss marks
                                // the slot wrong but does not lower the count.
                                slashState[slashCount] = 2;
                                ocx.ctx_ExecutionContext.result++;

                                // After the increment, results 1 and 2 play the combo sound, and
                                // the third correct key plays the hit sound.
                                if (ocx.ctx_ExecutionContext.result < 3)
                                    FireSfx("SwordCombo");
                                else
                                    FireSfx("SwordHit");
                            }
                            else
                            {
                                slashState[slashCount] = 1;
                                FireSfx("SwordBlock");
                            }

                            slashCount++;

                            // After the third key, scored or not, the timer jumps three steps
                            // short of the limit so the run ends a few frames later.
                            if (slashCount == 3)
                            {
                                timer = boxSizeX - (speed * 3);
                            }
                        }
                    }
                    break;
            }

            scene.fn_input = null;
        }
        public override void ProcessResult()
        {
            // A count of 0 or 1 leaves damage unchanged; 2 multiplies it by 1.5 (20 becomes 30); 3
            // doubles it (20 becomes 40) and adds one valor point.
            switch (ocx.ctx_ExecutionContext.result)
            {
                case 0:
                case 1:
                    break;
                case 2:
                    ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 1.5);
                    break;
                case 3:
                    ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 2);
                    ValorSystem.AppendValor(1);
                    _isExecuting = false;
                    break;
            }
        }
    }
}
