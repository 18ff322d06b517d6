/*
 * Shows a 32 by 5 spinner box with a message until the execution context holds a result. If
 * nothing else sets a result, the program sets one itself after 70 frames. The message defaults to
 * a waiting text and is replaced by the operation payload when that payload is a string. Every key
 * press is discarded.
 */
using System;
using StepBack.Rendering;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_Waiting : Microprogram
    {
        public override int boxSizeX => 32;
        public override int boxSizeY => 5;


        private int currentFrame = 0;
        private string rotatingChars = "-\\|/";

        private bool _isExecuting = false;
        public override bool isExecuting => _isExecuting;
        private OperationExecutionContext executionContext = null;
        private ScenePackage scene = null;

        private Raster localRaster = null;
        private CharLayer WorkLayer = null;

        private string text = "Waiting for return...";

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;

            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);

            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            // Any non-string payload, including null, leaves the default text.
            if((ocx.ctx_Payload as object) is string str_payload)
                text = str_payload;
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {

            // A result set elsewhere, or by the timeout below, ends execution on the next call.
            if (isExecuting && executionContext.result != null)
            {
                _isExecuting = false;
                ProcessResult();
                return WorkLayer.GetRaster();
            }
            else
            {

                if (isExecuting)
                {
                    currentFrame++;

                    // Clears the whole layer each frame so the spinner and text are redrawn
                    // without leftovers.
                    WorkLayer.FillLayer(' ');
                    // The spinner advances every second frame: currentFrame 1 maps to index 0, the
                    // dash; 2 and 3 map to the backslash; 4 and 5 map to the bar; the sequence
                    // wraps after four characters.
                    WorkLayer.WriteText($"{rotatingChars[(currentFrame / 2) % rotatingChars.Length]} {text}", 4, 2);
                    
                    // On the 70th frame the program writes its own result, so the next frame takes
                    // the result branch and stops.
                    if(currentFrame > 69)
                        executionContext.result = 420L;

                    SendKey(scene);
                }


                return WorkLayer.GetRaster();
            }

        }

        public override void SendKey(ScenePackage scene)
        {
            // Every case falls through to break, so keys are only consumed.
            switch (scene.fn_input)
            {
                case ConsoleKey.Escape:
                case ConsoleKey.Backspace:
                case ConsoleKey.Enter:
                case ConsoleKey.Spacebar:
                case ConsoleKey.UpArrow:
                case ConsoleKey.DownArrow:
                case ConsoleKey.LeftArrow:
                case ConsoleKey.RightArrow:
                default:
                    break;

            }

            scene.fn_input = null;
        }

        public override void ProcessResult()
        {

        }
    }
}
