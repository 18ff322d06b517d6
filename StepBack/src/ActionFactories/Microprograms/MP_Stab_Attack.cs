/*
 * Runs a timing prompt in which a bar slides across the box and Enter must be pressed as it meets
 * a fixed target. Init only builds the 36×10 layer. ProcessFrame advances the timer by 2 per
 * frame, draws the moving or frozen bar and the target, and passes the frame's key to SendKey,
 * which grades the press by the timer value. ProcessResult then scales damage by that grade and,
 * on the best grade, may also clear durability loss using the context's random generator. Init
 * must run first.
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
    internal class MP_Stab_Attack : Microprogram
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
        private double speed = 2;
        private bool firstFrame = true;
        /// <summary>
        /// Timer value captured at the press; once the result is nonzero, the bar is drawn here
        /// instead of following the running timer.
        /// </summary>
        private double freezeTime = 0;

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
            if (isExecuting && firstFrame)
            {
                // A result already present on the first frame skips the prompt and is applied at
                // once.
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
                // The limit is the width plus 7 because the bar starts at column −7; without a
                // press the prompt draws about 22 frames.
                if (timer > boxSizeX + 7)
                {
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

                timer += speed;

                WorkLayer.FillLayer();

                int timedTimer;
                // Before a press the bar follows the timer; after it, the bar stays where it was.
                if (ocx.ctx_ExecutionContext.result == 0)
                {
                    timedTimer = Convert.ToInt32(timer);
                }
                else
                {
                    timedTimer = Convert.ToInt32(freezeTime);
                }

                Glyph BaseSlice = new Glyph("SLASHBAR");
                Glyph BaseBlob = new Glyph("SLASHSHADOW");
                Glyph OkBlob = new Glyph("SLASHHIGHLIGHT");

                
                // The target switches to its highlight only on the top grade, 3.
                Glyph desiredBlob = ocx.ctx_ExecutionContext.result == 3 ? OkBlob : BaseBlob;

                // The bar's column is timer − 7 on row 5, so at timer 26 it sits at column 19,
                // beside the target at column 18.
                Point slicePoint = new Point((-7 + timedTimer), 5);
                Point blobPoint = new Point((boxSizeX / 2), 5);

                WorkLayer.DrawGlyph(desiredBlob, blobPoint);
                WorkLayer.DrawGlyph(BaseSlice, slicePoint);

                WorkLayer.WriteText("Stab the target", 2, 2);

                //ProcessInput
                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Backspace:
                    break;
                case ConsoleKey.Enter:
                    {
                        // Only the first Enter is graded, because the result is nonzero
                        // afterwards.
                        if (ocx.ctx_ExecutionContext.result == 0)
                        {
                            int deterTimer;

                            // The double timer is compared with whole-number cases. It grows
                            // before SendKey runs, so with speed 2 it reads 2, 4, 6 and so on
                            // here. Of those values, 26 gives grade 3; 22, 24 and 28 give 2; all
                            // others give 1.
                            switch (timer)
                            {
                                case 22:
                                case 23:
                                case 24:
                                    deterTimer = 2;
                                    break;
                                case 25:
                                    deterTimer = 3;
                                    break;
                                case 26:
                                    deterTimer = 3;
                                    break;
                                case 27:
                                    deterTimer = 2;
                                    break;
                                case 28:
                                    deterTimer = 2;
                                    break;
                                case 29:
                                    deterTimer = 2;
                                    break;
                                default:
                                    deterTimer = 1;
                                    break;
                            }

                            ocx.ctx_ExecutionContext.result = deterTimer;
                            freezeTime = timer;

                            // Grade 1 is treated as a miss, so it plays no sound.
                            if(deterTimer > 1)
                                FireSfx("Stab");

                            // Moves the timer three steps short of the extended limit, so the
                            // frozen bar stays visible for a few frames before the run ends.
                            timer = boxSizeX + 7 - (speed * 3);
                        }
                    }
                    break;
            }

            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
            var ar = ocx.ctx_Rationale.State.rnd;

            // A grade of 0 or 1 leaves damage unchanged; 2 multiplies it by 1.25 (20 becomes 25);
            // 3 multiplies it by 1.5 (20 becomes 30) and adds one valor point.
            switch (ocx.ctx_ExecutionContext.result)
            {
                case 0:
                case 1:
                    break;
                case 2:
                    ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 1.25);
                    break;
                case 3: // critical hit
                    ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 1.5);
                    ValorSystem.AppendValor(1);

                    // Next(100) above 69 means 70–99, a 30% chance to zero the durability loss and
                    // add a second valor point.
                    int preserveOrBroke = ar.Next(100);

                    if(preserveOrBroke > 69)
                    {
                        ocx.ctx_ExecutionContext.durLoss = 0;
                        ValorSystem.AppendValor(1);
                    }

                    break;
            }
        }
    }
}
