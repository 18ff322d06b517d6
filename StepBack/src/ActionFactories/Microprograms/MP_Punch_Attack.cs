/*
 * Runs a one-button timing prompt that can raise an attack's damage. Init builds a private 36×10
 * character layer and takes an optional string prompt from the execution context. The host then
 * calls ProcessFrame once per frame; it advances a timer, redraws a bar, a circle and the prompt,
 * and passes the frame's key to SendKey. The shared context's nullable result counts Enter
 * presses, and ProcessResult turns that count into a damage change once the timer passes the box
 * width. Init has to run first, because the other methods use the layer and context it stores.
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
    internal class MP_Punch_Attack : Microprogram
    {
        /// <summary>
        /// Box width in characters, which also serves as the timer limit and the length of the full
        /// bar.
        /// </summary>
        public override int boxSizeX { get { return 36; } }
        public override int boxSizeY { get { return 10; } }
        public override bool isExecuting { get { return _isExecuting; } }

        private bool _isExecuting = false;
        private OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;
        /// <summary>
        /// Grows by speed each frame and is checked before it grows, so at 0.69 per frame an
        /// unanswered prompt draws about 53 frames before it ends.
        /// </summary>
        private double timer = 0;
        private double speed = 0.69;
        private bool firstFrame = true;
        private string text = "Punch NOW!!!";

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;

            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            // A string payload replaces the default prompt; any other payload type leaves the
            // prompt unchanged.
            if (ocx.ctx_ExecutionContext.inputPayload != null)
            {
                if (ocx.ctx_ExecutionContext.inputPayload is string inputString)
                {
                    text = inputString;
                }
            }
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // On the first frame, a result that already has a value means the outcome was settled
            // elsewhere, so the prompt is skipped and that value is applied at once.
            if (isExecuting && firstFrame)
            {
                if (ocx.ctx_ExecutionContext.result.HasValue)
                {
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

                // Otherwise the result starts at zero, so SendKey's increments and ProcessResult's
                // switch count from a known value.
                ocx.ctx_ExecutionContext.result = 0;
                firstFrame = false;
            }

            if (isExecuting)
            {
                // The frame after the limit is crossed only applies the result and returns the
                // layer without redrawing it.
                if (timer > boxSizeX)
                {
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

                timer += speed;

                // The layer is cleared every frame so that earlier bars and glyphs do not linger.
                WorkLayer.FillLayer();

                if (ocx.ctx_ExecutionContext.result == 0)
                {
                    // The full bar is written first and the timer bar over it from column 0;
                    // Convert.ToInt32 rounds, so a timer of 0.69 fills one cell. Both bars
                    // disappear once Enter has been pressed.
                    string fullLine = AsciiHelpers.GetFilledLine('░', boxSizeX);
                    string timerLine = AsciiHelpers.GetFilledLine('▒', Convert.ToInt32(timer));

                    WorkLayer.WriteText(fullLine, 0, 0);
                    WorkLayer.WriteText(timerLine, 0, 0);
                }

                Glyph OutlineCircleGlyph = new Glyph("CIRCLEOUTLINE");
                Glyph FilledCircleGlyph = new Glyph("CIRCLEFILLED");
                // The circle sits at column 14 (36 / 2 − 4), row 5; it is an outline before the
                // press and filled after the first one.
                Point circlePoint = new Point(boxSizeX / 2 - 4, boxSizeY / 2);

                if (ocx.ctx_ExecutionContext.result == 0)
                {
                    WorkLayer.DrawGlyph(OutlineCircleGlyph, circlePoint);
                }
                else if (ocx.ctx_ExecutionContext.result == 1)
                {
                    WorkLayer.DrawGlyph(FilledCircleGlyph, circlePoint);
                }

                WorkLayer.WriteText(text, 2, 2);

                //ProcessInput
                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            // Reads the key stored for this frame; no key, or any key other than Enter, is only
            // cleared below.
            switch (scene.fn_input)
            {
                case ConsoleKey.Backspace:
                    break;
                case ConsoleKey.Enter:
                    {
                        // Each Enter adds one to the result, up to a cap of 3.
                        if (ocx.ctx_ExecutionContext.result < 3)
                        {
                            ocx.ctx_ExecutionContext.result++;

                            if (ocx.ctx_ExecutionContext.result == 1)
                            {
                                FireSfx("Punch1");
                                // Only the first press plays the sound and moves the timer three
                                // steps short of the limit, so the run ends a few frames later
                                // while the filled circle is still shown.
                                timer = boxSizeX - (speed * 3);
                            }
                        }
                    }
                    break;
            }

            // Clearing the key makes a single press count only once across frames.
            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
            // A result of 0 (no press) leaves damage alone; 1, 2 and 3 all apply the same 10%
            // raise, rounded by Convert.ToInt32, so damage 20 becomes 22.
            switch (ocx.ctx_ExecutionContext.result)
            {
                case 0:
                    break;
                case 1:
                case 2:
                case 3:
                    ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 1.1);
                    _isExecuting = false;
                    return;
            }
        }
    }
}
