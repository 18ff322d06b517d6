/*
 * Runs a timing mini-game in a 46×10 box. A block falls down the box repeatedly while the player
 * launches a target from the left to meet it at mid-width. ProcessFrame moves the block and the
 * target, decides on contact between a near hit, an exact hit and a miss, and then plays a short
 * knockback before ending. SendKey only launches the target, and ProcessResult turns the final
 * code into damage and valor. The code lives in ocx.ctx_ExecutionContext.result: 0 waiting, 1 in
 * flight, 2 near hit, 3 exact hit, 4 miss.
 */
using StepBack;
using StepBack.Models;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Drawing;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_Bonk_Attack : Microprogram
    {
        public override int boxSizeX
        { get { return 46; } }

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
        /// freezeTime holds the target's x once a hit is decided, and projectileTimer is the
        /// distance the target has travelled since launch.
        /// </summary>
        double freezeTime = 0;
        double projectileTimer = 0;

        double projectileSpeed = 1.9;

        /// <summary>
        /// Starting at -1 draws the block at column 22 before contact. The first knockback frame
        /// raises it to 0, and each later frame pushes one more column.
        /// </summary>
        double velocityTransfer = -1;

        /// <summary>
        /// framecount counts drawn frames until contact. effectiveframecount is half of it and
        /// drives the fall, so the block moves one row every two frames and stops on contact.
        /// </summary>
        int framecount = 0;
        int effectiveframecount = 0;

        bool collided = false;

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

                // Head Lock
                var HLBlockGlyph = new Glyph("SQUAREOUTLINE", null, null);
                var HLBlockFilter = new Glyph("SQUAREFILLED", null, null);

                {
                // The target is drawn filled after a hit (2 or 3) and as an outline otherwise.
                var backrep = (ocx.ctx_ExecutionContext.result == 2 || ocx.ctx_ExecutionContext.result == 3) ? HLBlockFilter : HLBlockGlyph;
                int TotalFrameDistance = boxSizeY + HLBlockGlyph.size.Height;

                if(!collided)
                effectiveframecount = framecount/2;

                // With glyph height h, the block's top row runs from -h up to boxSizeY - 1 and
                // then wraps, so each cycle it enters from above the box.
                int HLBlockObject_ypos = (effectiveframecount % TotalFrameDistance) - HLBlockGlyph.size.Height;

                int HLBlockExecute_ypos = 5;

                // The 46 + 69 limit applies only after contact. Before contact the next test ends
                // the game once the timer reaches 46, which takes about 110 frames at speed 0.42.
                if (timer > boxSizeX + 69) {
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

                if(!collided && timer >= boxSizeX)
                {
                  _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }


                timer += speed;
                
                WorkLayer.FillLayer(' ');


                int x_pos;

                if(ocx.ctx_ExecutionContext.result == 0)
                {
                
                x_pos = 0;
                
                }
                else if(ocx.ctx_ExecutionContext.result == 1)
                {
                
                // The target moves 1.9 columns per frame. After 12 frames it is at 22.8, and the
                // 13th frame takes it to 24.7, past half width (23), which decides contact.
                projectileTimer += projectileSpeed;
                    x_pos = Convert.ToInt32(projectileTimer);

                    if (projectileTimer >= boxSizeX/2) {
                    
                        collided = true;

                        // Contact is a hit when the block's top is strictly within h rows of row
                        // 5. Exactly row 5 gives 3, and any other overlap gives 2.
                        if (HLBlockObject_ypos > HLBlockExecute_ypos-(HLBlockGlyph.size.Height)   &&   HLBlockObject_ypos < HLBlockExecute_ypos+(HLBlockGlyph.size.Height)  )
                        {

                         if (HLBlockObject_ypos == HLBlockExecute_ypos  )
                        {
                        SfxLogic.FireSfx("Bonk");
                        ocx.ctx_ExecutionContext.result = 3;    
                        }
                        else 
                        {
                        SfxLogic.FireSfx("Bonk");
                        ocx.ctx_ExecutionContext.result = 2;
                        }

                        // On a hit the target snaps to 23 and the timer jumps 8 steps short of the
                        // end limit, leaving roughly eight knockback frames. A miss keeps the
                        // overshot position and gets about sixteen frames.
                        projectileTimer = boxSizeX/2;

                        freezeTime = projectileTimer;

                        timer = boxSizeX+69 - speed*8;
                        
                        }
                        else {

                        ocx.ctx_ExecutionContext.result = 4;

                        freezeTime = projectileTimer;

                        timer = boxSizeX+69 - speed*16;

                        }

                    }


                }
                else if(ocx.ctx_ExecutionContext.result == 2 || ocx.ctx_ExecutionContext.result == 3)
                {
                
                
                x_pos = Convert.ToInt32(freezeTime);

                 // Each frame after a hit pushes the block one more column right of 23 while the
                 // target stays frozen.
                 velocityTransfer += 1;


                }
                else
                {

                //Knockback Effect

                 velocityTransfer += 1;

                 // After a miss the block stays at 23 while the target keeps sliding right from
                 // where it passed.
                 x_pos = Convert.ToInt32(projectileTimer+velocityTransfer);

                }

                // effectiveframecount % 6 is 4 or 5 on two of every six steps, so the arrows blink
                // while the game waits for a launch.
                if(effectiveframecount%6 > 3 && ocx.ctx_ExecutionContext.result == 0)
                WorkLayer.WriteText(" → → →", 1, 7);
                
                var TargetGlyphLocation = new Point();
                // Target x is offset 8 columns left, so while waiting (x_pos 0) it is drawn
                // starting at -8.
                TargetGlyphLocation.X = -8 + x_pos;
                TargetGlyphLocation.Y = HLBlockExecute_ypos;

                var FighterPoint = new Point();

                if( ocx.ctx_ExecutionContext.result != 4 )
                FighterPoint = new Point(boxSizeX / 2 + Convert.ToInt32(velocityTransfer), HLBlockObject_ypos);
                else
                FighterPoint = new Point(boxSizeX / 2, HLBlockObject_ypos);

                WorkLayer.DrawGlyph(backrep, TargetGlyphLocation);
                WorkLayer.DrawGlyph(HLBlockFilter, FighterPoint);


                WorkLayer.WriteText("Hit the target !", 2, 2);

                // Stopping framecount at contact keeps the block fixed where it was struck.
                if(!collided)
                framecount++;
                }

                DrawTimerBar();

                SendKey(scene);
            }
            #endregion



            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// RightArrow or Enter launches only from the waiting state. Later presses and all other
        /// keys are dropped, and the key is cleared either way.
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

                    case ConsoleKey.LeftArrow:
                        break;

                    case ConsoleKey.RightArrow:
                        if (ocx.ctx_ExecutionContext.result == 0) 
                        {
                            ocx.ctx_ExecutionContext.result = 1;
                            SfxLogic.FireSfx("PunchBlock");
                        }
                        break;

                    case ConsoleKey.UpArrow:
                        break;

                    case ConsoleKey.DownArrow:
                        break;

                    case ConsoleKey.Enter:
                        if (ocx.ctx_ExecutionContext.result == 0)
                        {
                           ocx.ctx_ExecutionContext.result = 1;
                           SfxLogic.FireSfx("PunchBlock"); 
                        }
                        break;

                    #endregion
                }
            }


            // reset key cache if neccesary
            scene.fn_input = null;
        }




        /// <summary>
        /// Only 2 and 3 change damage. Damage 10 becomes 12 on a near hit, or 16.9 rounded to 17 on
        /// an exact hit, which also adds 1 valor. A miss (4) falls to default.
        /// </summary>
        public override void ProcessResult() { 
        if( ocx.ctx_ExecutionContext.result != null )
        {
        
        switch( ocx.ctx_ExecutionContext.result )
        {
        
            // 0 -> threat, 1 -> blocked, 2 -> head, 3 -> head locked, 4 -> miss;
            case 0: //threat
            break;
            
            case 1: //blocked
            break;
            
            case 2: //hit
            ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage*1.2);
            break;    
            
            case 3: //headlock
            ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage*1.69);
            ValorSystem.AppendValor(1);
            break;

            default:
            break;

        
        }
        
        
        }
        }

        /// <summary>
        /// Row 0 is a full-width track overlaid with round(timer) filled cells, and row 1 is
        /// blanked.
        /// </summary>
        void DrawTimerBar()
        {
           var line = Helpers.AsciiHelpers.GetFilledLine(' ', boxSizeX);
            var timerLine = Helpers.AsciiHelpers.GetFilledLine('░', boxSizeX);
            var timerLineFill = Helpers.AsciiHelpers.GetFilledLine('▒', Convert.ToInt32(timer));

            WorkLayer.WriteText(timerLine, 0, 0);
            WorkLayer.WriteText(timerLineFill, 0, 0);
            WorkLayer.WriteText(line, 0, 1); 
        }
    }
}
