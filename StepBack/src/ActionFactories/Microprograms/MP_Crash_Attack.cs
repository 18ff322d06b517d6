/*
 * Runs a one-press timing mini-game. A circle outline appears while the timer is between 69% and
 * 79% of the box width, and pressing Enter inside that window earns a critical strike.
 * ProcessFrame advances the timer and draws the cue, SendKey grades the first Enter and shortens
 * the remaining time, and ProcessResult applies the multiplier when the game ends. The grade lives
 * in ocx.ctx_ExecutionContext.result: 0 no press, 1 a press outside the window, 2 a press inside
 * it.
 */
using StepBack;
using StepBack.Models;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Drawing;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_Crash_Attack : Microprogram
    {
        public override int boxSizeX
        { get { return 36; } }

        public override int boxSizeY
        { get { return 10; } }


        public override bool isExecuting
        { get { return _isExecuting; } }

        bool _isExecuting = false;

        OperationContext ocx = null;

        ScenePackage scene = null;

        Rendering.Raster localRaster = null;

        Rendering.CharLayer WorkLayer = null;

        double timer = 0;

        double speed = 0.42;

        bool firstFrame = true;

        /// <summary>
        /// prepared makes the CrashPrepare sound play once, on the first frame inside the window.
        /// </summary>
        bool prepared = false;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            // generate empty layer
            localRaster = new Rendering.Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<Rendering.CharLayer>();
            WorkLayer.ResetLayer(-1, -1);
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            #region Startup

            if (isExecuting && firstFrame)
            {
                if (ocx.ctx_ExecutionContext.result != null)
                {
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

                ocx.ctx_ExecutionContext.result = (long?)0;
                firstFrame = false;
            }

            #endregion


            #region Execution

            if (isExecuting) {

                // At speed 0.42 the game runs about 86 frames when nothing is pressed.
                if (timer > boxSizeX) {
                    //@BOP "WorldEmulator/ActionMicroprograms/DateSimulator/AttackCrashObject.lua"
     _isExecuting = false;
     ProcessResult();
     return WorkLayer.GetRaster();
                    //@EOP
                }

                timer += speed;

                
                WorkLayer.FillLayer(' ');


                //@BOP "WorldEmulator/ActionMicroprograms/DateSimulator/AttackCrashObject.lua"

                var CircleOutlineIndicator = new Glyph("CIRCLEOUTLINE");
                var CircleFilledIndicator = new Glyph("CIRCLEFILLED");

                var CircleIndicatorDispLocation = new Point(14, 5);

                // The window is 24.84 < timer < 28.44, and timer steps of 0.42 land in it on 8
                // frames, 25.2 through 28.14. SendKey tests the same post-increment timer, so a
                // press counts exactly on the frames the outline is drawn.
                if (timer > boxSizeX * 0.69 && timer < boxSizeX * 0.79)
                {
                    if (!prepared)
                    {
                        prepared = true;
                        SfxLogic.FireSfx("CrashPrepare");
                    }
                    WorkLayer.DrawGlyph(CircleOutlineIndicator, CircleIndicatorDispLocation);
                }
                else if (ocx.ctx_ExecutionContext.result == 2)
                {

                    // After a critical press the timer has jumped past the window, so this branch
                    // shows the filled circle for the remaining frames.
                    WorkLayer.DrawGlyph(CircleFilledIndicator, CircleIndicatorDispLocation);

                }



                WorkLayer.WriteText("Strike at the right moment..", 2, 2);


//@EOP

                SendKey(scene);
            }
            #endregion



            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            // select processing mode
            if (scene.fn_input != null)
            {
                switch (scene.fn_input)
                {
                    #region wr_mg

                    case ConsoleKey.Backspace:
                        break;

                    case ConsoleKey.LeftArrow:
                        break;

                    case ConsoleKey.UpArrow:
                        break;

                    case ConsoleKey.DownArrow:
                        break;

                    case ConsoleKey.Enter:
                         // Only the first Enter is graded. Either grade sets the timer to 34.74,
                         // leaving about three frames before the end.
                         if (ocx.ctx_ExecutionContext.result == 0)
                         {
                         if (timer > boxSizeX * 0.69 && timer < boxSizeX * 0.79)
                         {ocx.ctx_ExecutionContext.result = 2;
                         SfxLogic.FireSfx("Crash");
                         }
                         else 
                         ocx.ctx_ExecutionContext.result = 1;

                         timer = boxSizeX - speed * 3;
                         
                         }

                        break;

                    case ConsoleKey.RightArrow:
                        break;

                    #endregion
                }
            }

            // reset key cache if neccesary
            scene.fn_input = null;
        }


        /// <summary>
        /// Only 2 changes anything: damage is multiplied by 1.75 (8 becomes 14), 3 valor is added
        /// and execution stops.
        /// </summary>
        public override void ProcessResult() { 
        //@BOP "WorldEmulator/ActionMicroprograms/BasicMicrorprograms/SimpleCrashTypes.lua"

        var rawResult = ocx.ctx_ExecutionContext.result;

        if( rawResult != null )
        {
        
        switch( rawResult )
        {
        
            // -1 -> none, 0 -> miss, 1 -> hit, 2 -> crit;
            
            case -1: //unset
            break;

            case 0: //miss

            break;

            case 1: //hit

            break;

            case 2: //crit

            ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage*1.75);
            _isExecuting = false;
            ValorSystem.AppendValor(3);

            break;
            
            default:
            break;

        
        }
        
        
        }
        }
    }
}
