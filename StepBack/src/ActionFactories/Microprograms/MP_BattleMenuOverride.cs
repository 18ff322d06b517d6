/*
 * A 42x4 menu box placed at (3,20) that rewrites its four entries on every frame. The cursor
 * marker is fixed on the first entry, and no key moves it. Enter sets result 1 and Backspace sets
 * result 2. Both keys stop execution and call ProcessResult at once, and ProcessResult takes no
 * action for any result.
 */
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System.Drawing;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_BattleMenuOverride : RootMicroprogram
    {
        bool _isExecuting = false;
        public override int boxSizeX => 42;

        public override int boxSizeY => 4;

        /// <summary>
        /// Screen position of the box's top-left corner, which is fixed.
        /// </summary>
        public override Point? location => new Point(3, 20);

        public override bool isExecuting => _isExecuting;


        OperationExecutionContext executionContext = null; 
        ScenePackage scene = null;
        Raster localRaster = null;
        CharLayer WorkLayer = null;

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // The keys clear _isExecuting in the same call that sets the result, so this branch
            // only fires when something else sets the result.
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
                    // The layer is cleared and all four lines are written again on every frame
                    // before the keys are handled.
                    WorkLayer.FillLayer(' ');
                    WorkLayer.WriteText(" > Schedule Action Chain" , 0, 0);
                    WorkLayer.WriteText("   Context suspend", 0, 1);
                    WorkLayer.WriteText("   Inventory", 0, 2);
                    WorkLayer.WriteText("   Decompilation", 0, 3);
                    SendKey(scene);
                }
                return WorkLayer.GetRaster();
            }

        }

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:
                    // _isExecuting is cleared together with the result so the next frame returns
                    // the raster without handling input again.
                    _isExecuting = false;
                    executionContext.result = 1;
                    ProcessResult();
                    break;
                case ConsoleKey.Backspace:
                    _isExecuting = false;
                    executionContext.result = 2;
                    ProcessResult();
                    break;
                default:
                    break;

            }

            // Consumes the key so it is not handled on later frames.
            scene.fn_input = null;
        }


        public override void ProcessResult()
        {
            switch (executionContext.result)
            {
                default:
                    break;
            }
        }
    }
}
