/*
 * Runs a three-press mini-game in a 36×10 box. Each Enter fills one of three circles, and the
 * number of presses made before the timer passes the box width becomes the result. ProcessFrame
 * advances the timer and draws the circles from ocx.ctx_ExecutionContext.result. SendKey counts
 * presses and plays a sound per punch, and ProcessResult scales damage by how many punches landed.
 * A third press cuts the remaining time so the game ends shortly after.
 */
using StepBack;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Drawing;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_Punch3_Attack : Microprogram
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

        double speed = 1.1;

        bool firstFrame = true;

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

            // A result already present on the first frame ends the game immediately. Otherwise the
            // result is reset to 0 so presses count from zero.
            if (isExecuting && firstFrame)
            {
                //@BOP "WorldEmulator/ActionMicroprograms/BasicMicrorprograms/PowerPunchTripple.lua"

                if (ocx.ctx_ExecutionContext.result != null)
                {
                _isExecuting = false;
            ProcessResult();
            return WorkLayer.GetRaster();
                }

                ocx.ctx_ExecutionContext.result = (long?)0;
                firstFrame = false;
                //@EOP
            }

            #endregion


            #region Execution

            if (isExecuting) {

                // At speed 1.1 the checks see 0 up to 35.2, so 33 frames are drawn when fewer than
                // three punches land.
                if (timer > boxSizeX) {
                    //@BOP "WorldEmulator/ActionMicroprograms/BasicMicrorprograms/PowerPunchTripple.lua"
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                    //@EOP
                }

                timer += speed;

                WorkLayer.FillLayer(' ');

                #region Render

                //@BOP "WorldEmulator/ActionMicroprograms/BasicMicrorprograms/PowerPunchTripple.lua" animationFrame

                if(ocx.ctx_ExecutionContext.result < 3){

                    // The timer bar is hidden once all three punches have landed.
                    var line = Helpers.AsciiHelpers.GetFilledLine('░', boxSizeX);
                var timerLine = Helpers.AsciiHelpers.GetFilledLine('▒', Convert.ToInt32(timer));
                WorkLayer.WriteText(line, 0, 0);
                WorkLayer.WriteText(timerLine, 0, 0);
                }

                var CircleOutlineIndicator = new Models.Glyph("CIRCLEOUTLINE");
                var CircleFilledIndicator = new Models.Glyph("CIRCLEFILLED");

                // The middle circle sits one row lower than the outer two.
                var GlyphLocation_part1 = new Point(5, 4);
                var GlyphLocation_part2 = new Point(14, 5);
                var GlyphLocation_part3 = new Point(23, 4);

                // Circles fill left to right: result 0 fills none, 1 fills the first, 2 fills the
                // first two, and any other value fills all three.
                if (ocx.ctx_ExecutionContext.result == 0) 
                {
                    WorkLayer.DrawGlyph( CircleOutlineIndicator, GlyphLocation_part1);
                    WorkLayer.DrawGlyph( CircleOutlineIndicator, GlyphLocation_part2);
                    WorkLayer.DrawGlyph( CircleOutlineIndicator, GlyphLocation_part3);
                }
                else if (ocx.ctx_ExecutionContext.result == 1)
                {
                    WorkLayer.DrawGlyph( CircleFilledIndicator, GlyphLocation_part1);
                    WorkLayer.DrawGlyph( CircleOutlineIndicator, GlyphLocation_part2);
                    WorkLayer.DrawGlyph( CircleOutlineIndicator, GlyphLocation_part3);
                }
                else if (ocx.ctx_ExecutionContext.result == 2)
                {
                
                    WorkLayer.DrawGlyph( CircleFilledIndicator, GlyphLocation_part1);
                    WorkLayer.DrawGlyph( CircleFilledIndicator, GlyphLocation_part2);
                    WorkLayer.DrawGlyph( CircleOutlineIndicator, GlyphLocation_part3);
                
                }
                else
                {
                
                    WorkLayer.DrawGlyph( CircleFilledIndicator, GlyphLocation_part1);
                    WorkLayer.DrawGlyph( CircleFilledIndicator, GlyphLocation_part2);
                    WorkLayer.DrawGlyph( CircleFilledIndicator, GlyphLocation_part3);    
                }


                WorkLayer.WriteText("Punch 3 times", 2, 2);
                //@EOP

                #endregion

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

                    case ConsoleKey.RightArrow:  
                        break;

                    case ConsoleKey.UpArrow:
                        break;

                    case ConsoleKey.DownArrow:
                        break;

                    case ConsoleKey.Enter:
                        // The count stops at 3, so later presses change nothing. Keys other than
                        // Enter are dropped, and the key is cleared either way.
                        if(ocx.ctx_ExecutionContext.result < 3)
                        {
                        ocx.ctx_ExecutionContext.result += 1;

                            if (ocx.ctx_ExecutionContext.result == 1)
                            {
                                SfxLogic.FireSfx("Punch1");
                            }
                            if (ocx.ctx_ExecutionContext.result == 2)
                            {
                                SfxLogic.FireSfx("Punch2");
                            }


                        if (ocx.ctx_ExecutionContext.result == 3)
                        {
                            SfxLogic.FireSfx("Punch3");
                            // Setting the timer to 32.7 leaves about four frames showing all three
                            // circles before the end.
                            timer = boxSizeX - speed*3;
                        }


                        }

                        break;

                    #endregion
                }
            }

            // reset key cache if neccesary
            scene.fn_input = null;
        }


        /// <summary>
        /// The multipliers are 1.25, 1.5 and 1.75 for one to three punches. With damage 10 that
        /// gives 12.5 rounded to 12, then 15, then 17.5 rounded to 18, since Convert.ToInt32 rounds
        /// halves to even. Three punches also add 1 valor.
        /// </summary>
        public override void ProcessResult() { 
        //@BOP "WorldEmulator/ActionMicroprograms/BasicMicrorprograms/PowerPunchTripple.lua"

        if( ocx.ctx_ExecutionContext.result != null )
        {
        
        switch( ocx.ctx_ExecutionContext.result )
        {
        
            case 0: //miss
            break;

            case 1: //hit, miss, miss
            ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage*1.25);
            break;
            
            case 2: //hit, hit, miss
            ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage*1.5);
            break;
            
            case 3: //hit, hit, hit + end exec
            ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage*1.75);
            ValorSystem.AppendValor(1);

                _isExecuting = false;
            break;

        
        }
        
        
        }


        //@EOP
        }
    }
}
