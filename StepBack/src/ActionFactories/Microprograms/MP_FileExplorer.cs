/*
 * Shows a fullscreen menu of datasets and launches a viewer microprogram for the chosen one. Init
 * builds one or two select lists from the main menu table and restores the previous cursor
 * position. ProcessFrame draws the static frame once, then redraws the lists and passes input to
 * SendKey on every frame. Enter runs the selected row's action: for a dataset, RunSubmenu freezes
 * the screen and queues the viewer followed by a fresh MP_FileExplorer, so the explorer comes back
 * afterward. Backspace and Quit queue MP_Bios instead.
 */
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using StepBack.Rendering.ConsoleControls;

using static StepBack.Helpers.AsciiHelpers;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_FileExplorer : FullscreenMicroprogram
    {
        /// <summary>
        /// Static, so the cursor position outlives this instance. Enter stores it, Backspace resets
        /// it to 0, and the next Init copies it into the first list.
        /// </summary>
        public static int returnIndex = 0;

        /// <summary>
        /// Static and shared by every instance, but each Init replaces it with a layer on that
        /// instance's new raster.
        /// </summary>
        private static CharLayer WorkLayer;
        /// <summary>
        /// Captures the current screen as the transition screenshot, then swaps the background for
        /// a static image of the game's background sub-raster. The submenu's transition therefore
        /// starts from what was on screen.
        /// </summary>
        static void SnapToBack()
        {
            var screenshot = Globals.raster.GetRaster();
            ActionFactory.KeepTheseForegroundLayers(null);
            ActionFactory.TransitionScreenshot = screenshot;
            ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = GameEngine.Background_SubRaster, Name = "BG_StaticImage" });
        }
        static void RunSubmenu(string menuItem)
        {
            SnapToBack();
            // Uses the text before the first colon as the mode, so "Entities: Weapons" gives
            // "Entities". A label with no colon is used whole, and any unknown mode falls back to
            // MP_EntityInspect.
            var mpMode = menuItem.Split(":")[0].Trim();

            var microprogram = mpMode switch
            {
                "Entities" => "MP_EntityInspect",
                "Environments" => "MP_BackgroundShow",
                "Portraits" => "MP_PortraitShow",
                _ => "MP_EntityInspect"
            };


            // Runs later, from the transition queue. The viewer is started first with the full
            // label as its tag, and MP_FileExplorer is queued after it.
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                SB.RunMicroprogram(microprogram,tag:menuItem);
                //prep duplicate of this item, to load this again afterwards
                SB.RunMicroprogram("MP_FileExplorer");
            }, false);
        }

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();
            WorkLayer.ResetLayer();

            // Checks what is waiting in the transition queue. With exactly one queued entry this
            // instance stops and starts another MP_FileExplorer. With more than one it only stops.
            if (ActionFactory.RequestedTransitionQueue.Count == 1)
            {
                _isExecuting = false;
                SB.RunMicroprogram("MP_FileExplorer");
            }else if(ActionFactory.RequestedTransitionQueue.Count > 1)
            {
                _isExecuting = false;
            }
            MouseHelper.Disable();

            var initState = ocx.ctx_ExecutionContext.inputPayload as string;

            // The "Back" payload is matched, but nothing is done with it.
            switch (initState)
            {
                case "Back":

                    break;
            }
           
            List<(string menuItem, Action subProgram)> keep = null;
            keep = main;
            // Menus longer than splitAt are split into two lists, each built with splitAt + 2 as
            // its last argument. The main table has 14 rows, so the else branch builds a single
            // list.
            var splitAt = 15;
            if (keep.Count > splitAt)
            {
                var keep1 = keep.GetRange(0, splitAt);
                var keep2 = keep.GetRange(splitAt, keep.Count - splitAt);
                csl.Add(new(36, keep1.Select(item => (item.menuItem, (object)item.subProgram)).ToList(),null, false, splitAt + 2));
                csl.Add(new(36, keep2.Select(item => (item.menuItem, (object)item.subProgram)).ToList(), null, false, splitAt + 2));
                // Only the first list starts focused, which matches currentControl starting at 0.
                csl[1].focused = false;
            }
            else
            {
                csl.Add(new(36, keep.Select(item => (item.menuItem, (object)item.subProgram)).ToList(), null, false, splitAt + 2));
            }
            csl[0].selectPos = returnIndex;
            SB.SetBackground("BG_Empty",System.ConsoleColor.Black, System.ConsoleColor.DarkRed);
        }
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result on the execution context ends execution at once. ProcessResult is then
            // called, though it is empty.
            if (isExecuting && executionContext.result != null)
            {
                _isExecuting = false;
                ProcessResult();
                return WorkLayer.GetRaster();
            }
            
            if (isExecuting)
            {
                // The title, borders and key help are drawn onto the layer only once per instance,
                // guarded by isdrawn.
                if (!isdrawn)
                {
                    MusicLogic.PlayMusic("ExternalBattleDesign");
                    ColorLogic.SetWholeScreenColors(System.ConsoleColor.Black, System.ConsoleColor.DarkRed);
                    StepBack.Rendering.ColorGrid.ColorizeRegion(24, 2, 90, 1, System.ConsoleColor.Black, System.ConsoleColor.Red);
                    WorkLayer.WriteLine($"StepBack File Explorer - Copyright (C) {Clock.GetEpochSmall()} Sylanix Software", 24, 2);
                    var line = AsciiHelpers.GetFilled2dCharArrayWithBorder(92, 4, fillChar: '¶', borderChar: '┼');
                    WorkLayer.WriteText(line, 14, 21, true);
                    var fill = AsciiHelpers.GetFilled2dCharArrayWithBorder(92, 24, fillChar: '¶', borderChar: '╬');
                    WorkLayer.WriteText(fill, 14, 3, true);
                    WorkLayer.WriteLine($"ACTION : Select a dataset", 16, 22);
                    WorkLayer.WriteLine($"↑  ↓  : Select Item", 75, 22);
                    WorkLayer.WriteLine($"BACK   : Return to BIOS", 16, 23);

                    StepBack.Rendering.ColorGrid.ColorizeRegion(15, 22, 90, 2, System.ConsoleColor.Black, System.ConsoleColor.Red);
                    StepBack.Rendering.ColorGrid.ColorizeRegion(19, 4, 72, 16, System.ConsoleColor.Black, System.ConsoleColor.White);

                    isdrawn = true;
                }

                // The lists are redrawn every frame so cursor moves show up. The second column
                // starts at x = 65.
                WorkLayer.WriteText(csl[0].GetRaster(), 20, 4, false);
                if(csl.Count > 1)
                    WorkLayer.WriteText(csl[1].GetRaster(), 65, 4, false);

                // Input is handled after drawing, so a key's effect appears on the next frame.
                SendKey(scene);
            }
            return WorkLayer.GetRaster();
        }


        /// <summary>
        /// These hide the base members with new and stay false, because only the private setters
        /// could change them.
        /// </summary>
        public new bool ignored
        { 
            get;
            private set;
        } = false;

        new public bool CanPressEnter
        {
            get;
            private set;
        } = false;
        new public bool CanPressBack
        {
            get;
            private set;
        } = false;

        int step = 0;

        bool _isExecuting = false;
        public override bool isExecuting { get { return _isExecuting; } }
        OperationExecutionContext? executionContext = null;
        ScenePackage? scene = null;
        bool isdrawn = false;

        Raster? localRaster = null;
        System.Threading.Tasks.Task? DrawTask = null;

        List<ConsoleSelectList> csl = new();

        int currentControl = 0;

        /// <summary>
        /// Each row pairs a label with the action that Enter invokes. Empty labels are spacer rows
        /// with no-op actions. Each dataset row passes its own label to RunSubmenu.
        /// </summary>
        List<(string, Action?)> main = new(){
            ("Entities: Friendlies",() => RunSubmenu("Entities: Friendlies")),
            ("Entities: Enemies",() => RunSubmenu("Entities: Enemies")),
            ("Entities: Weapons",() => RunSubmenu("Entities: Weapons")),
            ("Entities: Consumables",() => RunSubmenu("Entities: Consumables")),
            ("Entities: Tools",() => RunSubmenu("Entities: Tools")),
            ("Entities: Terrains",() => RunSubmenu("Entities: Terrains")),
            ("",() => { }),
            ("Portraits: Display",() => RunSubmenu("Portraits: Display")),
            ("",() =>{ }),
            ("Environments: OG",() => RunSubmenu("Environments: OG")),
            ("Environments: JSPort1",() => RunSubmenu("Environments: JSPort1")),
            ("Environments: JSPort2",() => RunSubmenu("Environments: JSPort2")),

            ("",() =>{ }),
            ("Quit",() =>     
                {
                    ActionFactory.AddCodeInTransitionQueue(() => { SB.RunMicroprogram("MP_Bios"); }, false);
                })
        };
        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Backspace:
                    returnIndex = 0;
                    ActionFactory.AddCodeInTransitionQueue(() => { SB.RunMicroprogram("MP_Bios"); }, false);
                    _isExecuting = false;
                    break;
                case ConsoleKey.Enter:
                    // The key goes to the list first, then its first selected item is cast back to
                    // the Action stored in Init and invoked. Picking a spacer row runs an empty
                    // action, but execution still stops below.
                    csl[currentControl].EvalConsoleKey(scene.fn_input.Value);
                    Action select = (Action)csl[currentControl].GetSelectedItems().First();
                    select.Invoke();
                    // The position is saved after the action runs, so the explorer re-created by
                    // the queued code can restore it in Init.
                    returnIndex = csl[currentControl].selectPos;

                    StepBack.Rendering.ColorGrid.DontRestoreColorsBeforeExit = true;
                    _isExecuting = false;
                    break;
                case ConsoleKey.UpArrow:
                case ConsoleKey.DownArrow:
                    csl[currentControl].EvalConsoleKey(scene.fn_input.Value);
                    break;
                case ConsoleKey.LeftArrow:
                    // Left and right only act when there are two lists, and they wrap around. For
                    // example, from control 0, Left gives -1, which wraps to csl.Count - 1 = 1.
                    if(csl.Count> 1)
                    {
                        csl[currentControl].focused = false;
                        currentControl--;
                        if (currentControl < 0)
                            currentControl = csl.Count - 1;
                        csl[currentControl].focused = true;
                        SfxLogic.FireSfx("Menu_Move");
                    }
                    break;
                case ConsoleKey.RightArrow:
                    if (csl.Count > 1)
                    {
                        csl[currentControl].focused = false;
                        currentControl++;
                        if (currentControl >= csl.Count)
                            currentControl = 0;
                        csl[currentControl].focused = true;
                        SfxLogic.FireSfx("Menu_Move");
                    }
                    break;
            }
            scene.fn_input = null;
        }

        /// <summary>
        /// Empty, so a result reaching ProcessFrame only ends execution.
        /// </summary>
        public override void ProcessResult()
        {
           
        }
    }
}
