/*
 * Shows a multiple-choice prompt. Init shuffles the 40 sentences and puts 20 of them, each paired
 * with itself, into a ConsoleSelectList. Each frame redraws the instructions and the list before
 * handling input. Arrow keys go to the list, Enter ends the program only when exactly three items
 * are selected, and Backspace is ignored. The program also ends as soon as something else sets the
 * execution context's result. ProcessResult is empty, so the chosen sentences are not written to
 * the execution context.
 */
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_MultiTest : Microprogram
    {
        public override int boxSizeX => 70;
        public override int boxSizeY => 22;

        public override bool isExecuting => _isExecuting;
        bool _isExecuting = false;

        OperationContext ocx = null;
        ScenePackage scene = null;

        Raster localRaster = null;
        CharLayer WorkLayer = null;


        bool selectedYes = false;


        /// <summary>
        /// Pool of 40 sentences; Init draws a new random subset each time it runs.
        /// </summary>
        string[] items = new string[]
{
        "The Birch loves binary bark.",
        "Redwood remembers random roots.",
        "Hibiscus stores floral files.",
        "Cedar processes piney programs.",
        "Maple connects syrupy circuits.",
        "Pine displays digital needles.",
        "Gardenia blooms with data petals.",
        "Tulip holds trillions of tulips.",
        "Cactus spikes with stored secrets.",
        "Elm networks leafy links.",
        "Fir blocks fiery threats.",
        "Sycamore plugs into tree trunks.",
        "Spruce speeds up evergreen storage.",
        "Magnolia screens magnolia blossoms.",
        "Kelp types underwater messages.",
        "Moss clicks on green pads.",
        "Rose routes rosy signals.",
        "Cherry crunches code kernels.",
        "Alder sorts leafy data.",
        "Boulder crushes digital rocks.",
        "Quartz searches crystal clear.",
        "Granite rocks solid performances.",
        "Willow weaves webbed wonders.",
        "Palm prints tropical texts.",
        "Bamboo bends binary branches.",
        "Olive oils organic operations.",
        "Cypress cycles through code.",
        "Juniper jumps with joyful data.",
        "Aspen arrays autumn algorithms.",
        "Sequoia stores sky-high scripts.",
        "Poplar processes parallel paths.",
        "Linden links leafy logs.",
        "Hemlock handles hidden heuristics.",
        "Dogwood debugs digital dilemmas.",
        "Holly hosts holiday hashes.",
        "Ivy integrates intricate inputs.",
        "Laurel logs lush lines.",
        "Yew yields yearly yottabytes.",
        "Beech branches binary bridges.",
        "Alder arrays ancient archives."
};

        ConsoleSelectList csl = null;


        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            // OrderBy with a fresh random key for each item shuffles the pool. Take(20) keeps the
            // first 20, and each sentence serves as its own value in the list.
            csl = new ConsoleSelectList(55, items.OrderBy(it => 
            Globals.IntemporalRandom.Next()).Take(20).Select(item => (item, (object)item)).ToList(), null, true, 14);
        }



        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result set from outside ends the program on this frame and returns the last drawn
            // raster without redrawing. SendKey's Enter path clears _isExecuting itself, so this
            // check only catches results set elsewhere.
            if(isExecuting && ocx.ctx_ExecutionContext.result != null)
            {
                _isExecuting = false;
                return WorkLayer.GetRaster();
            }
            if (isExecuting)
            {
                WorkLayer.FillLayer(' ');
                WorkLayer.WriteText("This scenario makes use of Standard Attention (SA) for radiance", 2, 0, false);
                WorkLayer.WriteText("-----------------------------------------------------------------", 2, 1, false);
                WorkLayer.WriteText("Select 3 sentences from the list below that make you feel", 2, 3, false);
                WorkLayer.WriteText("Use LEFT/RIGHT for Selecting multiple choices", 2, 4, false);
                WorkLayer.WriteText("Press ACTION when you are done selecting your answers", 2, 7, false);
                // The list is drawn at column 3, row 9, below the instruction lines that occupy
                // rows 0 to 7.
                WorkLayer.WriteText(csl.GetRaster(),3,9,false);
                // Input is handled after drawing, so its effect appears on the next frame.
                SendKey(scene);
            }
            return WorkLayer.GetRaster();
        }



        public override void SendKey(ScenePackage scene)
        {
            if (scene.fn_input != null)
            {
                switch (scene.fn_input)
                {
                    // Backspace is caught and ignored, so it cannot cancel this prompt.
                    case ConsoleKey.Backspace:
                        break;
                    case ConsoleKey.Enter:
                        // This local holds the current selection and hides the sentence-pool field
                        // of the same name.
                        var items = csl.GetSelectedItems();
                        // With fewer or more than three items selected, Enter does nothing and the
                        // prompt stays open.
                        if(items != null && items.Length == 3)
                        {
                            _isExecuting = false;
                            ProcessResult();
                            Rendering.Sound.SfxLogic.FireSfx("Menu_Select");

                        }
                            break;
                    case ConsoleKey.DownArrow:
                    case ConsoleKey.UpArrow:
                    case ConsoleKey.LeftArrow:
                    case ConsoleKey.RightArrow:
                        csl.EvalConsoleKey((ConsoleKey)scene.fn_input);
                        break;
                }
            }
            // fn_input is cleared whether or not the key was used, so each press is seen once.
            scene.fn_input = null;
        }


        public override void ProcessResult()
        {
        }
    }
}
