/*
 * Shows a menu of every bonus microprogram found in the assembly by reflection, framed by brick
 * walls, and launches the chosen one. While the menu is up, the static inSelector flag tells bonus
 * programs not to reset the world context. On Enter, the selector queues its own reboot so the
 * player comes back to it after the bonus ends, and it stores the cursor in the static lastpos. On
 * Backspace, ProcessResult clears both statics and returns to the main menu once pending
 * transitions have run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_BonusSelector : FullscreenMicroprogram
    {
        /// <summary>
        /// Static, so the cursor position survives from one selector instance to the next; it is
        /// reset to 0 only on leaving through ProcessResult.
        /// </summary>
        static int lastpos;
        /// <summary>
        /// Static flag read by the bonus programs; it stays true while a bonus launched from here
        /// runs, because the Enter path never calls ProcessResult.
        /// </summary>
        internal static bool inSelector;
        bool _isExecuting = false;
        public override bool isExecuting { get => _isExecuting; }

        StepBack.WorldEmulator.OperationContext ocx = null;
        ScenePackage scene = null;

        StepBack.Rendering.Raster localRaster;
        StepBack.Rendering.CharLayer WorkLayer;

        StepBack.Rendering.ConsoleControls.ConsoleSelectList csl;

        string[] bonusMicroprograms;

        public override void Init(StepBack.WorldEmulator.OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;
            inSelector = true;

            localRaster = new Rendering.Raster(this.boxSizeX, this.boxSizeY);
            WorkLayer = localRaster.AddNewLayer<Rendering.CharLayer>();
            WorkLayer.ResetLayer();

            // Dynamically discover bonus microprograms
            bonusMicroprograms = DiscoverBonusMicroprograms();

            // Transform to tuples where first value is shortened name and second is the label (full name)
            var labeledItems = bonusMicroprograms.Select(name => (name.Replace("MP_Bonus", "").Replace("Advanced", "Adv."), (object)name)).ToList();
            csl = new Rendering.ConsoleControls.ConsoleSelectList(Width: 47, labeledItems);
            // The cursor is restored to the entry last launched.
            csl.selectPos = lastpos;

            Rendering.Sound.MusicLogic.PlayMusic("BoardSong" + Globals.IntemporalRandom.Next(1, 6));

            Rendering.ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
            ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = Game.GameEngine.Background_SubRaster, Name = "BG_Empty", ctx_rationale = ocx.ctx_Rationale });   
        }

        private string[] DiscoverBonusMicroprograms()
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // Keeps concrete Microprogram types whose names start with MP_Bonus, excludes this
            // selector and the names containing VRUN or Valor, and sorts them by name so list
            // indices stay stable between visits.
            var bonusMicroprograms = assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract)
                .Where(t => typeof(Microprogram).IsAssignableFrom(t))
                .Where(t => t.Name.StartsWith("MP_Bonus"))
                .Where(t => t.Name != "MP_BonusSelector")
                .Where(t => !t.Name.Contains("VRUN"))
                .Where(t => !t.Name.Contains("Valor"))
                .Select(t => t.Name)
                .OrderBy(name => name)
                .ToArray();

            return bonusMicroprograms;
        }

        public override char[][] ProcessFrame(StepBack.WorldEmulator.OperationContext ocx, ScenePackage pck)
        {
            // A result can be present here only from the Backspace path, after which _isExecuting
            // is already false, so this branch is a fallback.
            if (isExecuting && ocx.ctx_ExecutionContext.result.HasValue)
            {
                ProcessResult();
                return WorkLayer.GetRaster();
            }
            else if (isExecuting)
            {
                WorkLayer.FillLayer(' ');

                // Calculate centered select box position
                // Box is 50 wide with content Width 47
                int centerBoxWidth = 50;
                // The 50-column box is centred, and the walls fill whatever width is left on each
                // side.
                int centerBoxX = (boxSizeX - centerBoxWidth) / 2;
                int centerBoxEnd = centerBoxX + centerBoxWidth;

                // Calculate side dimensions
                int leftSideWidth = centerBoxX;
                int rightSideWidth = boxSizeX - centerBoxEnd;

                // Create brick pattern for left and right sides
                DrawBrickWall(0, 0, leftSideWidth, boxSizeY);
                DrawBrickWall(centerBoxEnd, 0, rightSideWidth, boxSizeY);

                // Apply colors to sides
                Rendering.ColorGrid.ColorizeRegion(0, 0, leftSideWidth, boxSizeY,
                    ConsoleColor.Black, ConsoleColor.DarkRed);
                Rendering.ColorGrid.ColorizeRegion(centerBoxEnd, 0, rightSideWidth, boxSizeY,
                    ConsoleColor.Black, ConsoleColor.DarkRed);

                // Colorize the center select box
                Rendering.ColorGrid.ColorizeRegion(centerBoxX, 0, centerBoxWidth, boxSizeY,
                    ConsoleColor.Black, ConsoleColor.White);

                // Write header at top (y=1) centered within the select box
                string headerText = $"BONUS {bonusMicroprograms.Length}-IN-1 SELECTOR";

                // The corners take two of the four extra columns, so the '═' runs are the text
                // length plus 2, which matches the middle line "║ " + text + " ║".
                int headerStrLen = headerText.Length + 4; // Add space for ASCII box borders
                int headerPosX = (boxSizeX - headerStrLen) / 2;
                // Use ASCII boxing to make header stand out from brick wall
                WorkLayer.WriteText("╔" + new string('═', headerStrLen - 2) + "╗", headerPosX, 1);
                WorkLayer.WriteText("║ " + headerText + " ║", headerPosX, 2);
                WorkLayer.WriteText("╚" + new string('═', headerStrLen - 2) + "╝", headerPosX, 3);
                // Highlight header area with yellow for visibility
                Rendering.ColorGrid.ColorizeRegion(headerPosX, 1, headerStrLen, 3,
                    ConsoleColor.Black, Globals.IntemporalRandom.Next(100) > 69 ? ConsoleColor.Yellow : ConsoleColor.DarkYellow);

                // Write instructions
                string instructionText = $"ARROWS: SELECT   ACTION: PLAY   BACK: EXIT";
                int instPosX = (boxSizeX - instructionText.Length) / 2;
                WorkLayer.WriteText(instructionText, instPosX, boxSizeY - 3);

                // Write select list
                WorkLayer.WriteText(csl.GetRaster(), centerBoxX, 5);

                SendKey(scene);
            }
            return WorkLayer.GetRaster();
        }

        private void DrawBrickWall(int x, int y, int w, int h)
        {
            for (int row = 0; row < h; row++)
            {
                for (int col = 0; col < w; col++)
                {
                    // We use '_' for horizontal mortar.
                    // For vertical mortar '|', we alternate every row by 2 horizontal units.
                    bool isVerticalMortar = false;
                    int globalX = x + col;
                    int globalY = y + row;

                    // Mortar lands on columns where x mod 4 is 0 in even rows and 2 in odd rows.
                    // Because global coordinates are used, both walls share one continuous
                    // staggered pattern.
                    if (globalY % 2 == 0)
                    {
                        // Row 0, 2, 4...
                        // Vertical mortar appears every 4 chars to form the classic brick shape
                        if (globalX % 4 == 0) isVerticalMortar = true;
                    }
                    else
                    {
                        // Row 1, 3, 5...
                        // Offset by 2 chars
                        if ((globalX + 2) % 4 == 0) isVerticalMortar = true;
                    }

                    char mortarChar = isVerticalMortar ? '|' : '_';
                    WorkLayer.WriteChar(mortarChar, globalX, globalY);
                }
            }
        }

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:
                    // Store current position, then run the selected microprogram
                    lastpos = csl.selectPos;
                    string selectedProgram = bonusMicroprograms[csl.selectPos];
                    
                    Rendering.Sound.SfxLogic.FireSfx("Menu_Move");
                    Rendering.ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                    SB.RunMicroprogram(
                        name: selectedProgram,
                        ctx_rationale: ocx.ctx_Rationale,
                        input: null, jumpTarget: null, startParameters: null,
                        exitOnResult: true, restoreOldContext: true, respectWaitFlags: false, resetSwallowedContext: false,
                        useLowLevel: false, checkpointAct: null, skipStateReserve: false, overrideEatPayloads: null, overrideEatContext: null
                    );
                    // Queued so that the selector boots again after the launched bonus finishes,
                    // rather than returning to the main menu.
                    ActionFactory.AddCodeInTransitionQueue(() =>
                    {
                        // return to the BONUS SELECTOR scene
                        Program.BootToBonusSelector();
                    });
                    // Clearing _isExecuting first stops ProcessFrame from treating the result as
                    // an exit.
                    _isExecuting = false;
                    ocx.ctx_ExecutionContext.result = 1; // success
                    break;

                case ConsoleKey.Backspace:
                    // Go back to menu
                    _isExecuting = false;
                    ocx.ctx_ExecutionContext.result = 2; // back/cancel
                    // Leaving through Backspace resets lastpos and inSelector and then boots the
                    // menu screen.
                    ProcessResult();
                    break;

                case ConsoleKey.UpArrow:
                case ConsoleKey.DownArrow:
                    csl.EvalConsoleKey(scene.fn_input.Value);
                    Rendering.Sound.SfxLogic.FireSfx("Menu_Move");
                    break;
            }
            // The key is consumed so the next frame does not act on it again.
            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
            _isExecuting = false;
            inSelector = false;
            lastpos = 0;
            // Runs off the frame loop: it waits until queued transition code has finished, then
            // resets the colours and boots the menu.
            Task.Run(() =>
            {
                ActionFactory.WaitForTransitionQueue();
                Rendering.ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                Program.BootToMenuScreen(replaceFaces: false, forMicroProgram: true);
            });
        }
    }
}
