/*
 * A 68x18 test window of the cavern kind that shows its title and size and closes on Enter (result
 * 1) or Backspace (result 2). ProcessResult takes no action for either result. The long run of
 * auto-properties fills the abstract members required by CavernMicroprogram. Apart from WorkLayer,
 * nothing in this class reads or writes them. Checkpoint returns null.
 */
using StepBack.Assets.Microprograms.Interaction;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System.Drawing;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_TestCavernWindow : CavernMicroprogram
    {
        bool _isExecuting = false;

        public override int boxSizeX => 68;

        public override int boxSizeY => 18;

        public override bool isExecuting => _isExecuting;

        /// <summary>
        /// Movement and map state demanded by the base type. These are plain stored values, and the
        /// code here never uses them.
        /// </summary>
        public override Rendering.CharLayer virtualWorkLayer { get; set; }
        public override char[][] raster { get; set; }
        public override double pushX { get; set; }
        public override double velocityX { get; set; }
        public override double pushY { get; set; }
        public override double velocityY { get; set; }
        public override Direction lastDirection { get; set; }
        public override bool canUseAltAction { get; set; }
        public override bool requestJump { get; set; }
        public override bool forceRequestJump { get; set; }
        public override bool inDash { get; set; }
        public override int tempNoGravity { get; set; }
        public override OperationContext ocx { get; set; }

        public override bool pushed { get; set; }
        public override char holdChar { get; set; }
        public override int mapPartSizeX { get; set; }
        public override int mapPartSizeY { get; set; }
        public override Point CharacterPos { get; set; }

        /// <summary>
        /// A property because the base type declares it. It stays null until Init runs, so Init has
        /// to come before ProcessFrame.
        /// </summary>
        public override CharLayer WorkLayer { get; set; } = null;

        public override string overrideMusic { get; set; }


        OperationExecutionContext executionContext = null;
        ScenePackage scene = null;
        Raster localRaster = null;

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
                    WorkLayer.FillLayer(' ');
                    WorkLayer.WriteText("TEST WINDOW : Cavern Window", 0, 0);
                    WorkLayer.WriteText("-----------------------------", 0, 1);
                    // Built from the overrides above, so it reads "Size: 68,18".
                    WorkLayer.WriteText($"Size: {boxSizeX},{boxSizeY}", 0, 2);
                    WorkLayer.WriteText("Press Action/Back to leave", 0, 6);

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
                    // Execution is cleared in the same step that sets the result, so the result
                    // check at the top of ProcessFrame is skipped afterwards.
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

            // Consumes the key so it is handled once.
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

        /// <summary>
        /// No checkpoint is produced, and the given action is never called.
        /// </summary>
        public override CavernCheckpoint Checkpoint(Action<OperationContext> act)
        {
            return null;
        }
    }
}
