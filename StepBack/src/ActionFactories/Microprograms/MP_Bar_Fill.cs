/*
 * Runs a timed key-mashing mini-game in its own 36×6 character layer. Init picks a goal from the
 * shared random source. Each ProcessFrame call checks the timer, advances it, redraws the timer
 * bar, fill bar and goal markers, and then calls SendKey to apply the pending key. When the timer
 * passes the box width, the fill is compared with the goal and ProcessResult turns
 * ocx.ctx_ExecutionContext.result into a damage change.
 */
using StepBack;
using StepBack.WorldEmulator;
using System;

namespace StepBack.ActionFactories.Microprograms
{
    /// <summary>
    /// Timed bar mini-game: each accepted key adds 6 to the fill while the fill drains by 3 on some
    /// frames; the result is set to 1 when the fill has reached the goal as the timer runs out.
    /// </summary>
    internal class MP_Bar_Fill : Microprogram
    {
        public override int boxSizeX
        { get { return 36; } }

        public override int boxSizeY
        { get { return 6; } }


        public override bool isExecuting
        { get { return _isExecuting; } }

        bool _isExecuting = false;

        OperationContext ocx = null;

        ScenePackage scene = null;

        Rendering.Raster localRaster = null;

        Rendering.CharLayer WorkLayer = null;

        double timer = 0;

        double speed = 0.5;

        bool firstFrame = true;

        int userFill = 0;

        int goal = 0;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            // generate empty layer
            localRaster = new Rendering.Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<Rendering.CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            //@BOP "WorldEmulator/ActionMicroprograms/BasicMicrorprograms/RandomBarFill.lua"


            Random rnd = _ocx.ctx_Rationale.State.rnd;
            // Next(102) yields 0..101. The goal is clamped to 42..96 and then rounded up to a
            // multiple of 6, so 50 becomes 54. goal/6 therefore lies in 7..16, and the markers at
            // goal/6 ± 2 stay within columns 5..18.
            goal = rnd.Next(102);
        if( goal < 42 )
        goal = 42;

        if( goal > 96 )
        goal = 96;

        while( goal%6 != 0 )
        {
        goal += 1;
        }
            //@EOP

        }

        /// <summary>
        /// The ocx parameter hides the field inside this method. SendKey and ProcessResult use the
        /// context stored by Init, and SendKey reads keys from the scene stored by Init, not from
        /// pck.
        /// </summary>
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {

            #region Startup

            // If a result already exists on the first frame, the game ends at once and
            // ProcessResult applies that result. Otherwise the result is reset to 0, so only a win
            // at the end sets it to 1.
            if (isExecuting && firstFrame)
            {
                //@BOP "WorldEmulator/ActionMicroprograms/BasicMicrorprograms/RandomBarFill.lua"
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

                // The timer is tested before it advances. At speed 0.5 the checks see 0, 0.5, ...,
                // 36, so 73 frames are drawn and the game ends on the next call.
                if (timer > boxSizeX) {
                    //@BOP "WorldEmulator/ActionMicroprograms/BasicMicrorprograms/RandomBarFill.lua"
                    if (userFill >= goal)
                        ocx.ctx_ExecutionContext.result = (long?)1;
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                    //@EOP
                }

                timer += speed;
                
                WorkLayer.FillLayer(' ');


                //@BOP "WorldEmulator/ActionMicroprograms/BasicMicrorprograms/RandomBarFill.lua"
                var line = Helpers.AsciiHelpers.GetFilledLine('░', boxSizeX);
                // Convert.ToInt32 rounds halves to even, so a timer of 2.5 draws 2 cells and 1.5
                // draws 2.
                var timerLine = Helpers.AsciiHelpers.GetFilledLine('▒', Convert.ToInt32(timer));

                WorkLayer.WriteText(line, 0, 0);
                WorkLayer.WriteText(timerLine, 0, 0);

                // Steps of 0.5 are exact in binary, so timer % 3 is exactly 0 on every sixth
                // frame. Over a full run that subtracts 3 twelve times, 36 in all, and nothing
                // here keeps userFill from going below zero.
                if (timer%3 == 0)
                {
                userFill -= 3;
                }

                // Each cell on row 4 stands for 6 fill points, and cell i/6 is solid when i <
                // userFill. For example, userFill 13 fills cells 0, 1 and 2 (i = 0, 6, 12). The
                // loop covers i = 0..96, which is 17 cells.
                for (int i = 0; i < 102; i += 6)
                {
                    if (i<userFill)
                    {
                    WorkLayer.WriteChar('▓', i / 6, 4);
                    }
                    else
                    WorkLayer.WriteChar('░', i / 6, 4);

                }

                // With goal 54 the ‼ sits at column 9 on row 3, with arrows at 7, 8, 10 and 11,
                // directly above the fill cell that stands for the goal.
                WorkLayer.WriteChar('→', goal/6 - 2, 3);
                WorkLayer.WriteChar('→', goal/6 - 1, 3);

                WorkLayer.WriteChar('‼', goal/6, 3);

                WorkLayer.WriteChar('←', goal/6 + 1, 3);
                WorkLayer.WriteChar('←', goal/6 + 2, 3);

                WorkLayer.WriteText("Mash X to fill", 2, 2);

                // The key is applied after drawing, so a press shows in the next frame's bar. The
                // ending frame returns before this call, which leaves its key uncleared.
                SendKey(scene);
            }
            #endregion



            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Only the four arrow keys and Enter add 6; any other key is dropped. Setting fn_input to
        /// null stores ScenePackage's Packet sentinel, so each press is counted once.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            // select processing mode
            if (scene.fn_input != null)
            {
        //@BOP "WorldEmulator/ActionMicroprograms/BasicMicrorprograms/RandomBarFill.lua"

        if( scene.fn_input == ConsoleKey.RightArrow || scene.fn_input == ConsoleKey.LeftArrow || scene.fn_input == ConsoleKey.Enter || scene.fn_input == ConsoleKey.UpArrow || scene.fn_input == ConsoleKey.DownArrow )
        {

            userFill += 6;

        }
        //@EOP
            }


            // reset key cache if neccesary
            scene.fn_input = null;


        }


        /// <summary>
        /// Only result 1 scales damage. Convert.ToInt32 rounds halves to even, so a win with damage
        /// 7 gives 10.5, which becomes 10.
        /// </summary>
        public override void ProcessResult() { 
        //@BOP "WorldEmulator/ActionMicroprograms/BasicMicrorprograms/RandomBarFill.lua"


        if( ocx.ctx_ExecutionContext.result != null )
        {
        
        switch( ocx.ctx_ExecutionContext.result )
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
