/*
 * Runs a one-press timing prompt shown as "Throw now!" that can raise an attack's damage. Init
 * builds a 36×10 character layer. ProcessFrame advances a timer by 0.69 per frame, redraws a
 * filling bar and a circle, and hands the frame's key to SendKey, where each Enter adds to the
 * shared result. When the timer passes the width, ProcessResult applies a flat 10% raise for any
 * press. Init must run first, because the other methods use the context and layer it stores.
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
    internal class MP_Throw_Attack : Microprogram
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
        private double speed = 0.69;
        private bool firstFrame = true;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;

            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result already set before the first frame means the prompt is skipped and that
            // value is applied immediately.
            if (isExecuting && firstFrame)
            {
                if (ocx.ctx_ExecutionContext.result.HasValue)
                {
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

                // Starting at zero gives SendKey's increments and ProcessResult's switch a known
                // base.
                ocx.ctx_ExecutionContext.result = 0;
                firstFrame = false;
            }

            if (isExecuting)
            {
                // Checked before the timer grows; without a press this ends the prompt after about
                // 53 drawn frames.
                if (timer > boxSizeX)
                {
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

                timer += speed;

                WorkLayer.FillLayer();

                // The bar is drawn only until the first press; Convert.ToInt32 rounds the timer,
                // so 0.69 fills one cell.
                if (ocx.ctx_ExecutionContext.result == 0)
                {
                    string fullLine = AsciiHelpers.GetFilledLine('░', boxSizeX);
                    string timerLine = AsciiHelpers.GetFilledLine('▒', Convert.ToInt32(timer));

                    WorkLayer.WriteText(fullLine, 0, 0);
                    WorkLayer.WriteText(timerLine, 0, 0);
                }

                Glyph OutlineCircleGlyph = new Glyph("CIRCLEOUTLINE");
                Glyph FilledCircleGlyph = new Glyph("CIRCLEFILLED");
                // The circle sits at column 14, row 5.
                Point circlePoint = new Point(boxSizeX / 2 - 4, boxSizeY / 2);

                // Outline before any press, filled after exactly one; with two or three presses no
                // circle is drawn.
                if (ocx.ctx_ExecutionContext.result == 0)
                {
                    WorkLayer.DrawGlyph(OutlineCircleGlyph, circlePoint);
                }
                else if (ocx.ctx_ExecutionContext.result == 1)
                {
                    WorkLayer.DrawGlyph(FilledCircleGlyph, circlePoint);
                }

                WorkLayer.WriteText("Throw now!", 2, 2);

                //ProcessInput
                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            // Keys other than Enter, including none, are only cleared below.
            switch (scene.fn_input)
            {
                case ConsoleKey.Backspace:
                    break;
                case ConsoleKey.Enter:
                    {
                        // Presses count up to 3; only the first plays the sound and moves the
                        // timer three steps short of the limit, ending the prompt a few frames
                        // later.
                        if (ocx.ctx_ExecutionContext.result < 3)
                        {
                            ocx.ctx_ExecutionContext.result++;

                            if (ocx.ctx_ExecutionContext.result == 1)
                            {
                                FireSfx("Punch1");
                                timer = boxSizeX - (speed * 3);
                            }
                        }
                    }
                    break;
            }

            // Clearing the key stops one press from counting on later frames.
            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
            // No press leaves damage alone; one to three presses apply the same 10% raise, so
            // damage 20 becomes 22.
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
