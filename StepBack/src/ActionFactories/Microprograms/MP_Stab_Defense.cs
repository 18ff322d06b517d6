/*
 * Runs a timed direction-block prompt: Init picks one of four arrow directions at random, and each
 * ProcessFrame call advances a timer, redraws the box and passes input to SendKey. A matching
 * arrow pressed inside a timing window is scored as a full block (3) or a late block (2); anything
 * else is a failure (1). The score is kept in ocx.ctx_ExecutionContext.result. ProcessResult turns
 * it into a damage reduction once the timer runs out. The order is fixed: Init must run before the
 * first frame, because every later call uses the context, scene and layer it stores.
 */
using System;
using StepBack.WorldEmulator;
using StepBack.Rendering;
using System.Drawing;
using StepBack.Models;
using StepBack.Rendering.Sound;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_Stab_Defense : Microprogram
    {        
        private bool _isExecuting = false;
        private OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;

        private ConsoleKey selectedDir;
        /// <summary>
        /// The timer advances by speed each frame and the round ends once it passes boxSizeX (36),
        /// so an unanswered round lasts about 93 frames (36 / 0.390).
        /// </summary>
        private double timer = 0;
        private double speed = 0.390;
        private bool firstFrame = true;

        public override int boxSizeX => 36;
        public override int boxSizeY => 10;
        public override bool isExecuting => _isExecuting;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            // Next(100) yields 0–99, so each direction gets 25 of the values, a 25% chance each.
            int valor = ocx.ctx_Rationale.State.rnd.Next(100);
            switch (valor)
            {
                case int n when (n < 25):
                    selectedDir = ConsoleKey.UpArrow;
                    break;
                case int n when (n < 50):
                    selectedDir = ConsoleKey.DownArrow;
                    break;
                case int n when (n < 75):
                    selectedDir = ConsoleKey.LeftArrow;
                    break;
                default:
                    selectedDir = ConsoleKey.RightArrow;
                    break;
            }
        }

        /// <summary>
        /// The result checks here read the ocx parameter, while SendKey and ProcessResult use the
        /// context stored by Init; input is read from the scene stored by Init, not pck.
        /// </summary>
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting && firstFrame)
            {
                // A result already set before the first frame ends the round at once and is scored
                // as it stands; otherwise it is reset to 0, meaning no answer yet.
                if (ocx.ctx_ExecutionContext.result != null)
                {
                    //forced exit
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }
                //either first frame, or previous message
                ocx.ctx_ExecutionContext.result = 0;
                firstFrame = false;
            }
            if (isExecuting)
            {
                // The check runs before the timer advances, so the frame on which the timer first
                // exceeds 36 is still drawn and the next call exits.
                if (timer > boxSizeX)
                {
                    //time exit
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }
                timer += speed;

                WorkLayer.FillLayer();
                Glyph glyphArrow = new Glyph("SYMBOL" + selectedDir.ToString().ToUpper(), null, null);
                Glyph glyphShield = new Glyph("SYMBOLSHIELD", null, null);
                Glyph glyphX = new Glyph("SYMBOLX", null, null);
                Point pointSymbol = new Point(14, 5);

                // The arrow shows while the timer is between 15.12 and 29.52 (42% to 82% of 36);
                // outside that window a shield marks a block (2 or 3) and an X marks a failure
                // (1).
                if (timer > boxSizeX*0.42 && timer < boxSizeX * 0.82)
                {
                    WorkLayer.DrawGlyph(glyphArrow, pointSymbol);
                }
                else if(ocx.ctx_ExecutionContext.result > 1)
                {
                    WorkLayer.DrawGlyph(glyphShield, pointSymbol);
                }
                else if (ocx.ctx_ExecutionContext.result == 1)
                {
                    WorkLayer.DrawGlyph(glyphX, pointSymbol);
                }
                WorkLayer.WriteText("Block with same direction", 2, 2);

                SendKey(scene);
            }
            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            if(scene.fn_input.HasValue)
            {
                switch(scene.fn_input.Value)
                {
                    // Only the first arrow press is judged, because result leaves 0 after it;
                    // other keys are ignored.
                    case ConsoleKey.UpArrow or ConsoleKey.DownArrow or ConsoleKey.LeftArrow or ConsoleKey.RightArrow:
                        if (ocx.ctx_ExecutionContext.result == 0)
                        {
                            if (scene.fn_input.Value == selectedDir)
                            {
                                // Timing bands: up to 24.84 (69% of 36) is a full block, then up
                                // to 29.52 is a late block; a matching key outside both is still a
                                // failure.
                                if (timer > boxSizeX * 0.42 && timer <= boxSizeX * 0.69)
                                {
                                    ocx.ctx_ExecutionContext.result = 3;
                                    SfxLogic.FireSfx("StabBlock");
                                }
                                
                                else if(timer > boxSizeX * 0.69 && timer < boxSizeX * 0.82)
                                {
                                    ocx.ctx_ExecutionContext.result = 2;
                                    SfxLogic.FireSfx("StabBlock");
                                }
                                else
                                {
                                    ocx.ctx_ExecutionContext.result = 1;
                                }
                                
                            }
                            else ocx.ctx_ExecutionContext.result = 1;


                            // Jumps the timer to 36 - 4 × 0.390 = 34.44, so the round ends a few
                            // frames later with the outcome glyph left on screen.
                            timer = boxSizeX - speed * 4;
                        }
                        break;

                    default: break;
                }
            }
            // Input is cleared every frame, used or not, so one key press is judged only once.
            scene.fn_input = null;
        }

        public override void ProcessResult()
        {

            Random rnd = ocx.ctx_Rationale.State.rnd;
            // Results 0 (no press) and 1 (failure) leave damage unchanged.
            switch (ocx.ctx_ExecutionContext.result)
            {
                case 0:
                    break;
                case 1: //fail

                    break;
                case 2: //pass
                    // A late block keeps about 31%: damage 10 becomes 10 - Convert.ToInt32(6.9) =
                    // 3; a result of 0 or below is raised to 1.
                    ocx.ctx_ExecutionContext.damage -= Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 0.69);
                    if(!(ocx.ctx_ExecutionContext.damage > 0)) ocx.ctx_ExecutionContext.damage = 1;
                    _isExecuting = false;
                    break;
                case 3: //cancel
                    // A full block halves damage using Convert.ToInt32's round-half-to-even, so 5
                    // becomes 5 - 2 = 3 and 10 becomes 5; it also adds 2 valor.
                    ocx.ctx_ExecutionContext.damage -= Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 0.50);
                    if (!(ocx.ctx_ExecutionContext.damage > 0)) ocx.ctx_ExecutionContext.damage = 1;
                    WorldEmulator.ValorSystem.AppendValor(2);
                    var cancelpossibility = rnd.Next(100);
                    //chance to cancel
                    if (cancelpossibility > 69)
                    {
                        ocx.ctx_ExecutionContext.damage = 0;
                    }
                    _isExecuting = false;
                    break;
                default:
                    break;
            }


        }
    }
}
