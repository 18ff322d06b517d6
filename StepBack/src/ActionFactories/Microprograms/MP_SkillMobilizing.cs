/*
 * Shows a one-line spinner with a rallying phrase for a fixed number of frames, then grants valor
 * once and stops. Init must run first, since it stores the execution context and scene, builds the
 * 45x5 raster and may replace the phrase. ProcessFrame then advances the animation on each call,
 * while SendKey discards input. The finish is triggered by a result on the shared execution
 * context, whether it is set here or elsewhere.
 */
using StepBack.ActionFactories.Microprograms;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System.Drawing;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_SkillMobilizing : RootMicroprogram
    {
        public override int boxSizeX { get; } = 45;
        public override int boxSizeY { get; } = 5;
        public override bool isExecuting => _isExecuting;
        public override Point? location => null;

        private int currentFrame = 0;
        private string rotatingChars = "-\\|/";

        private bool _isExecuting = false;
        private OperationExecutionContext executionContext = null!;
        private ScenePackage scene = null!;

        private Raster localRaster = null!;
        private CharLayer WorkLayer = null!;
        
        /// <summary>
        /// PickOne takes one phrase from this array when the object is built; a string payload
        /// passed to Init replaces it.
        /// </summary>
        private string text = new string[]
        {
            "Calling everyone to action",
            "Pumping up the crew",
            "Rallying the team",
            "Inspiring allies",
            "Boosting morale",
            "Energizing the group",
            "Mobilizing forces",
            "Preparing for battle",
            "Getting everyone ready",
            "Uniting for the cause",
        }.PickOne();

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext!;
            scene = pck;

            this._isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            // Only a string payload is used; any other payload type, or none, keeps the picked
            // phrase.
            var strPayload = ocx.ctx_Payload switch { string s => s, _ => null };
            if (strPayload != null)
                text = strPayload;
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // This branch runs only once, because the flag is cleared before the next frame, so
            // the valor grant cannot repeat.
            if (isExecuting && executionContext.result.HasValue)
            {
                ValorSystem.AppendValor(StaticExtensions.Shake(12, null, 4d));

                _isExecuting = false;
                ProcessResult();

                return WorkLayer!.GetRaster();
            }
            else
            {
                if (isExecuting)
                {
                    currentFrame++;
                    WorkLayer.FillLayer(' ');

                    // The spinner index advances every second frame: frame 1 gives index 0 ('-'),
                    // frames 2 and 3 give 1, and a full turn of the four characters takes eight
                    // frames.
                    WorkLayer.WriteText($"{rotatingChars[(currentFrame / 2) % rotatingChars.Length]} {text}", 4, 2);

                    // currentFrame starts at 0 and is incremented first, so this fires on the 70th
                    // animated frame; the result is acted on by the next ProcessFrame call.
                    if (currentFrame > 69) //70 is max
                        executionContext.result = 420;

                    SendKey(scene);
                }

                return WorkLayer!.GetRaster();
            }
        }

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Backspace:
                case ConsoleKey.Enter:
                case ConsoleKey.LeftArrow:
                case ConsoleKey.RightArrow:
                case ConsoleKey.UpArrow:
                case ConsoleKey.DownArrow:
                    break;
            }
                        
            // The switch takes no action for any key, so every pending key is simply cleared while
            // the animation runs.
            scene.fn_input = null;
        }
        
        public override void ProcessResult()
        {
            
        }
    }
}
