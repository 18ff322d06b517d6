/*
 * Shows a small skill menu at (4,3), listing three labels in a ConsoleSelectList, each mapped to a
 * microprogram name. Arrow keys move through the list. Enter launches the chosen name through
 * SB.RunMicroprogram and ends this menu with result 1, while Backspace ends it with result 2.
 * ProcessResult is empty, so those result codes are the menu's only output.
 */
using System.Drawing;
using StepBack.WorldEmulator;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_NotepadSkill : RootMicroprogram
    {
        public override int boxSizeX => 40;
        public override int boxSizeY => 11;

        public override bool isExecuting => _isExecuting;
        bool _isExecuting = false;

        OperationExecutionContext executionContext = null;
        ScenePackage scene = null;

        Raster localRaster = null;
        CharLayer WorkLayer = null;



        ConsoleSelectList csl;

        /// <summary>
        /// Each value is the name passed to SB.RunMicroprogram, so it must be a string.
        /// </summary>
        List<(string item, object value)> lst = new List<(string, object)>() {
            ("Mobilize","MP_SkillMobilizing"),
            ("Multi-heal","MP_SkillMultiheal"),
            ("Mend","MP_SkillMend")
        };
        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);

            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            csl = new ConsoleSelectList(10,lst, null, false);
        }


        public override void ProcessResult()
        {
        }
        public override Point? location => new Point(4, 3);

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // SendKey ends the menu by clearing _isExecuting itself, so this branch only reacts to
            // a result set from outside.
            if(isExecuting && executionContext.result != null)
            {
                _isExecuting = false;
                ProcessResult();
                return WorkLayer.GetRaster();
            }
            if (isExecuting)
            {
                WorkLayer.FillLayer(' ');

                WorkLayer.WriteText("Select a skill to execute", 0, 0);
                WorkLayer.WriteText("-----------------------------", 0, 1);
                WorkLayer.WriteText(csl.GetRaster(), 0, 3);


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
                    case ConsoleKey.Enter:
                        // The Enter key is passed to the list first, and then the first selected
                        // value is read. If nothing is selected, First() throws.
                        csl.EvalConsoleKey((ConsoleKey)scene.fn_input);

                        string selected = (string)csl.GetSelectedItems().First();
                        // The chosen microprogram is started before this menu marks itself
                        // finished.
                        SB.RunMicroprogram(selected);



                        _isExecuting = false;
                        executionContext.result = 1;
                        ProcessResult();
                        break;

                    case ConsoleKey.Backspace:
                        _isExecuting = false;
                        executionContext.result = 2;
                        ProcessResult();
                        break;

                    case ConsoleKey.DownArrow:
                    case ConsoleKey.UpArrow:
                    case ConsoleKey.LeftArrow:
                    case ConsoleKey.RightArrow:
                        csl.EvalConsoleKey((ConsoleKey)scene.fn_input);
                        break;
                }
            }
            // Cleared whether or not the key was used, so each press is handled once.
            scene.fn_input = null;
        }

    }
}
