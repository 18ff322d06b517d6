/*
 * Draws a fullscreen title card on a transparent character layer. The logo, a subtitle band, a
 * randomly chosen verb and a year line are drawn once, and then each frame animates a flickering
 * block character beside the verb. Enter stops the title music, plays a cue and starts a run in
 * which that character sweeps right across the verb row until a width-based limit ends execution.
 * Input is read through SendKey once per frame, and five Down presses turn dashing off in
 * CavernWorkFlow.
 */
using System;
using System.Threading.Tasks;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_VRUN : FullscreenMicroprogram
    {
        public override bool isExecuting => _isExecuting;

        /// <summary>
        /// Static, so every instance shares it: each Init replaces it with the layer of a new
        /// raster, and all later ProcessFrame calls draw onto that latest layer.
        /// </summary>
        private static CharLayer WorkLayer;

        public bool ignored
        {
            get; private set;
        } = false;

        public bool CanPressEnter
        {
            get; private set;
        } = false;
        public bool CanPressBack
        {
            get; private set;
        } = false;

        private int step = 0;

        private bool _isExecuting = false;
        private OperationExecutionContext executionContext = null;
        private ScenePackage scene = null;

        /// <summary>
        /// Set after the first drawing pass, so the logo, the texts and the music start only once
        /// per instance.
        /// </summary>
        private bool isdrawn = false;

        private Raster localRaster = null;

        private Task DrawTask = null;

        /// <summary>
        /// Becomes true on the first Enter, and from then on counter advances each frame.
        /// </summary>
        private bool starting = false;

        /// <summary>
        /// Column offset of the animated character from logo_centerX; it stays 0 until starting is
        /// set.
        /// </summary>
        private int counter = 0;

        private int framecount = 0;
        /// <summary>
        /// dashcount counts Down presses, and dashless latches once the limit is passed so the
        /// effect is applied only once.
        /// </summary>
        private bool dashless = false;
        private int dashcount = 0;

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;

            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);

            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();

            WorkLayer.ResetLayer(-1, -1);

        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {

            // Once a result is in the execution context, the program stops and returns the layer
            // as it stands.
            if (isExecuting && executionContext.result != null)
            {
                _isExecuting = false;
                ProcessResult();
                return WorkLayer.GetRaster();
            }
            else
            {
                var input_logo = new Glyph("VRUN");
                // Centres the logo horizontally and lifts it 5 rows above centre; for example,
                // with an 80-column box and a 30-wide glyph, 40 - 15 - 1 gives column 24. These
                // positions are recomputed every frame and place every text row below.
                int logo_centerX = boxSizeX / 2 - input_logo.size.Width / 2 - 1;
                int logo_centerY = boxSizeY / 2 - input_logo.size.Height / 2 - 5;

                if (isExecuting)
                {
                    if (!isdrawn)
                    {
                        WorkLayer.DrawGlyph(input_logo, logo_centerX, logo_centerY);
                        ColorGrid.ColorizeRegion(logo_centerX, logo_centerY, input_logo.size.Width, input_logo.size.Height, System.ConsoleColor.Black, ConsoleColor.Green);

                        WorkLayer.WriteText("Vaults of Obsolete Code", logo_centerX, logo_centerY + input_logo.size.Height + 1);
                        // The colour bands span the full box width, not just the text.
                        ColorGrid.ColorizeRegion(0, logo_centerY + input_logo.size.Height + 1, boxSizeX, 1, ConsoleColor.DarkRed, ConsoleColor.Black);

                        MusicLogic.PlayMusic("VRUN_0");

                        var MSG = new string[] { "Retrieve", "Recover", "Trace", "Explore", "Probe" }.PickOne<string>();

                        // The verb sits two columns right of the logo on the row 5 below it, which
                        // is the row the animation runs on and the row the Dashless text later
                        // overwrites.
                        WorkLayer.WriteText(MSG, logo_centerX + 2, logo_centerY + input_logo.size.Height + 5);
                        ColorGrid.ColorizeRegion(0, logo_centerY + input_logo.size.Height + 5, boxSizeX, 1, ConsoleColor.Black, ConsoleColor.Gray);
                        WorkLayer.WriteText($"{DateTime.Now.Year}  Tordavik Labs", logo_centerX, boxSizeY-7);

                        isdrawn = true;
                    }

                    if (starting)
                    {
                        counter++;

                        // Ends execution once counter passes boxSizeX - 69; for example, a
                        // 100-column box stops on the frame where counter reaches 32.
                        if (counter > (boxSizeX - 69))
                        {
                            _isExecuting = false;
                        }
                        else
                        {
                            var charactersSPECIAL = "@##▓▒▒";
                            WorkLayer.WriteText($"{charactersSPECIAL.PickOne<char>()}", logo_centerX + counter, logo_centerY + input_logo.size.Height + 5);
                            // Blanks the cell just left of the new character, so the sweep erases
                            // the verb as it passes over it.
                            WorkLayer.WriteText($" ", logo_centerX + counter-1, logo_centerY + input_logo.size.Height + 5);

                        }

                    }
                    else
                    {
                        // Before Enter, counter is 0, so the character flickers in place two
                        // columns left of the verb.
                        var charactersSPECIAL = "@##▓▒▒";
                        WorkLayer.WriteText($"{charactersSPECIAL.PickOne<char>()}", logo_centerX + counter, logo_centerY + input_logo.size.Height + 5);
                    }

                    framecount++;

                    // Input is polled from the scene once per frame, after drawing.
                    SendKey(scene);


                }

                return WorkLayer.GetRaster();
            }

        }

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {

                case ConsoleKey.Backspace:
                    // Backspace ends the whole process with exit code -1 rather than only closing
                    // this program.
                    Environment.Exit(-1);
                    break;

                case ConsoleKey.Enter:
                    // Only the first Enter stops the music, plays the cue and starts the sweep;
                    // later presses skip this block.
                    if (!starting)
                    {
                        MusicLogic.StopMusic();

                        SfxLogic.FireSfx("TunnelRun_EnterVRUN");


                        starting = true;
                    }

                        // Runs on every Enter, not just the first.
                        SB.Rationale.State.Context = WorldEmulator.GameContext.STANDALONE;
                        break;

                
                case ConsoleKey.LeftArrow:
                case ConsoleKey.UpArrow:
                case ConsoleKey.RightArrow:
                    break;
                case ConsoleKey.DownArrow:
                    if (!dashless)
                    {
                        dashcount++;

                        // Triggers on the fifth Down press.
                        if(dashcount > 4)
                        {
                            var input_logo = new Glyph("VRUN");
                            var logo_centerX = boxSizeX / 2 - input_logo.size.Width / 2 - 1;
                            var logo_centerY = boxSizeY / 2 - input_logo.size.Height / 2 - 5;

                            dashless = true;
                            CavernWorkFlow.hasDash = false;
                            // The trailing spaces cover the rest of a longer verb on the same row,
                            // such as Retrieve.
                            WorkLayer.WriteText("Dashless    ", logo_centerX + 2, logo_centerY + input_logo.size.Height + 5);
                            SfxLogic.FireSfx("VRUN_HealthGet");

                        }
                    }
                    break;
               
            }

            // Clears the key so it is handled once and not again on the next frame.
            scene.fn_input = null;
        }

        /// <summary>
        /// Has no work here, because ProcessFrame clears _isExecuting itself before calling it.
        /// </summary>
        public override void ProcessResult()
        {

        }
    }
}
