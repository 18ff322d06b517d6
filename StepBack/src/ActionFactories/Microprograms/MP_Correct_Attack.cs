/*
 * Runs a reaction mini-game in a 36×10 box. Init uses the shared random source to choose whether a
 * box (slash wanted) or an X is shown. ProcessFrame redraws the timer bar and symbol each frame,
 * and SendKey records a slash. A slash on the box adds 1 to ocx.ctx_ExecutionContext.result and
 * shows the box split in two. A slash on the X shows the X and cuts the timer short. When the
 * timer passes the box width, ProcessResult scales damage by 1.5 only if the result is exactly 1.
 */
using StepBack;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Drawing;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_Correct_Attack : Microprogram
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

        double speed = 2;

        bool firstFrame = true;

        /// <summary>
        /// slashCount counts every graded press, and slashState selects what the render switch
        /// draws.
        /// </summary>
        int slashCount = 0; //2x s/k
        int slashState = 0; // 0 -> not slashed, 1 -> wrong , 2 -> slashed
        bool slashOrNot = false; 

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            // generate empty layer
            localRaster = new Rendering.Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<Rendering.CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            //@BOP "WorldEmulator/ActionMicroprograms/DateSimulator/AttackSlashKnock.lua"


    Random rnd = _ocx.ctx_Rationale.State.rnd;
    // Next(100) returns 0..99 and advances the shared random sequence. For example, r = 37 passes
    // the test below and sets slashOrNot true, so the box is shown.
    int r = rnd.Next(100);

    if (r>=0)
    {

    slashOrNot = true;

     }
    else
    {
    slashOrNot = false;
    }


            
            //@EOP

        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {

            #region Startup

            // A result already present on the first frame ends the game immediately. Otherwise the
            // result is reset to 0 so correct slashes count up from there.
            if (isExecuting && firstFrame)
            {
                //@BOP "WorldEmulator/ActionMicroprograms/DateSimulator/AttackSlashKnock.lua"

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

                // At speed 2 the check sees 0, 2, ..., 36, so 19 frames are drawn before the call
                // that ends the game.
                if (timer > boxSizeX) {
                    //@BOP "WorldEmulator/ActionMicroprograms/DateSimulator/AttackSlashKnock.lua"
            _isExecuting = false;
            ProcessResult();
            return WorkLayer.GetRaster();
                    //@EOP
                }

                timer += speed;

                WorkLayer.FillLayer(' ');

                #region Render

                //@BOP "WorldEmulator/ActionMicroprograms/DateSimulator/AttackSlashKnock.lua"
                
                if(slashCount<2)
                {
                // The timer bar is drawn only until the second graded press.
                var line = Helpers.AsciiHelpers.GetFilledLine('░', boxSizeX);
                var timerLine = Helpers.AsciiHelpers.GetFilledLine('▒', Convert.ToInt32(timer));
                WorkLayer.WriteText(line, 0, 0);
                WorkLayer.WriteText(timerLine, 0, 0);
                }

                var symbolX = new Models.Glyph("SYMBOLX");
                var slashbar = new Models.Glyph("SLASHBAR");

                var hlf_aux1_outline = new Models.Glyph("SQUAREOUTLINE");
                var hlf_aux2_left = new Models.Glyph("SQUAREOUTLINEHALFLEFT");
                var hlf_aux2_right = new Models.Glyph("SQUAREOUTLINEHALFRIGHT");


                // The two halves sit 4 columns either side of the whole box at x 14, so a correct
                // slash looks like the box pulled apart.
                var GlyphLocation = new Point(14, 4);
                var GlyphLocation_Left = new Point(10, 4);
                var GlyphLocation_Right= new Point(10+8, 4);


                // State 0 shows the prompt symbol, 1 shows the X after a wrong slash, and 2 shows
                // the slash bar between the two halves.
                switch (slashState)
                {
                    case 0:
                        if (slashOrNot)
                        {
                            WorkLayer.DrawGlyph(hlf_aux1_outline, GlyphLocation);
                        }
                        else
                        {
                            WorkLayer.DrawGlyph(symbolX, GlyphLocation);
                        }

                        break;

                    case 1:
                        WorkLayer.DrawGlyph(symbolX, GlyphLocation);
                        break;

                    case 2:
                        WorkLayer.DrawGlyph(slashbar, GlyphLocation);

                        WorkLayer.DrawGlyph(hlf_aux2_left, GlyphLocation_Left);
                        WorkLayer.DrawGlyph(hlf_aux2_right, GlyphLocation_Right);

                        break;
                }

                WorkLayer.WriteText("Slash if box", 2, 2);
                //@EOP

                #endregion

                SendKey(scene);
            }
            #endregion




            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Up, Down, Left, Right and Enter all run the same grading. Backspace and any other key
        /// are dropped, and the key is cleared either way.
        /// </summary>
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

                    case ConsoleKey.UpArrow:
                    case ConsoleKey.DownArrow:
                    case ConsoleKey.LeftArrow:
                        if (slashOrNot)
                        {
                            slashState = 2;

                            // Every correct press adds 1, so a second correct press makes the
                            // result 2, which ProcessResult leaves without a bonus.
                            ocx.ctx_ExecutionContext.result += 1;
                            SfxLogic.FireSfx("Slash"); 
                        }
                        else
                        {
                            slashState = 1; 
                            SfxLogic.FireSfx("SlashWrong"); 
                        }
                        slashCount += 1;

                        if (slashState == 1)
                        {
                            // A wrong slash sets the timer to 30. The following checks see 30, 32,
                            // 34 and 36, so four more frames are drawn and the next call ends the
                            // game.
                            timer = boxSizeX - speed*3;
                        } 
                        break;

                    case ConsoleKey.RightArrow:
                        if (slashOrNot)
                        {
                            slashState = 2;

                            ocx.ctx_ExecutionContext.result += 1;
                            SfxLogic.FireSfx("Slash"); 
                        }
                        else
                        {
                            slashState = 1; 
                            SfxLogic.FireSfx("SlashWrong"); 
                        }
                        slashCount += 1;

                        if (slashState == 1)
                        {
                            timer = boxSizeX - speed*3;
                        }  
                        break;

                    case ConsoleKey.Enter:

                        if (slashOrNot)
                        {
                            slashState = 2;

                            ocx.ctx_ExecutionContext.result += 1;
                            SfxLogic.FireSfx("Slash"); 
                        }
                        else
                        {
                            slashState = 1; 
                            SfxLogic.FireSfx("SlashWrong"); 
                        }
                        slashCount += 1;

                        if (slashState == 1)
                        {
                            timer = boxSizeX - speed*3;
                        } 
                        break;

                    #endregion
                }
            }

            // reset key cache if neccesary
            scene.fn_input = null;
        }






        /// <summary>
        /// Only result 1 scales damage: 10 becomes 15, and 7 becomes 10.5, which rounds to 10
        /// because Convert.ToInt32 rounds halves to even.
        /// </summary>
        public override void ProcessResult() { 
        //@BOP "WorldEmulator/ActionMicroprograms/DateSimulator/AttackSlashKnock.lua"

        var rawResult = ocx.ctx_ExecutionContext.result;

        if( rawResult != null )
        {
        
        switch( rawResult )
        {
        
            case 0: //miss
            break;

            case 1: //hit
            ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage*1.5);
            break;
            
            default:
            break;

        
        }
        
        
        }
        
    


    //@EOP
        }

        
    }
}
