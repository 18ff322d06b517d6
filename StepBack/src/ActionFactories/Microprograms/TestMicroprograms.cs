/*
 * Window-style microprograms each own a fixed-size character raster, redraw it every frame, and
 * turn Enter and Backspace into a result on the execution context they share with their caller.
 * Init must run first: it stores the context and scene and builds the raster and its CharLayer,
 * which ProcessFrame and SendKey then use. On each frame ProcessFrame either sees a result already
 * set and stops, returning the last raster, or redraws and calls SendKey to consume the pending
 * key. MP_Bios and MP_ViralInvoke add a select list and, on Enter, start a background task that
 * waits for the transition queue and then boots by the chosen label. MP_AreaMap draws a viewport
 * of world entities as glyphs, paints their colors once and blinks the controlled entity.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    /// <summary>
    /// Test window with no content beyond its size text; only Enter or Backspace ends it, setting
    /// Success or Failed on the shared execution context.
    /// </summary>
    internal class MP_TestRootWindow : RootMicroprogram
    {
        /// <summary>
        /// Set true by Init and cleared by either exit path; once false, ProcessFrame stops drawing
        /// and returns the layer unchanged.
        /// </summary>
        private bool _isExecuting = false;

        /// <summary>
        /// Shared with the caller through OperationContext, so a result written by either side ends
        /// this window on its next frame.
        /// </summary>
        OperationExecutionContext? executionContext = null;
        ScenePackage scene = null;

        Raster? localRaster = null;
        CharLayer? WorkLayer = null;

        /// <summary>
        /// The raster built in Init uses these two values, so the drawable area is 68 columns by 18
        /// rows.
        /// </summary>
        public override int boxSizeX { get { return 68; } }
        public override int boxSizeY { get { return 18; } }

        /// <summary>
        /// A null location is returned; placing the box is left to whatever reads this property.
        /// </summary>
        public override Point? location => null;

        public override bool isExecuting { get { return _isExecuting; } }

        public override void Init (OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;
            // The raster is created fresh on each Init, so calling Init again discards everything
            // drawn before.
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();
        }

        public override char[][] ProcessFrame (OperationContext ocx, ScenePackage pck)
        {
            // A result set from outside, with no key pressed here, still ends the window; it
            // returns the last drawn raster without redrawing.
            if (isExecuting && executionContext.result.HasValue)
            {
                _isExecuting = false;
                ProcessResult();

                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                //Draw

                WorkLayer.FillLayer();
                // The layer is filled first so text from the previous frame does not remain under
                // the new lines.
                WorkLayer.WriteText("TEST WINDOW : Root Window", 0, 0);
                WorkLayer.WriteText("-----------------------------", 0, 1);
                WorkLayer.WriteText($"Size: {boxSizeX},{boxSizeY}", 0, 2);
                WorkLayer.WriteText($"Press Action/Back to leave", 0, 6);

                // SendKey reads the scene stored in Init, not the pck argument of this frame.
                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        public override void SendKey (ScenePackage scene)
        {
            // For a nullable key the two checks agree, so this passes only when a key is pending.
            if (scene.fn_input != null && scene.fn_input.HasValue)
            {
                switch (scene.fn_input.Value)
                {
                    case ConsoleKey.Enter:
                        _isExecuting = false;
                        // The result is stored as a long cast from the enum, which is how
                        // ProcessFrame and the caller read it back.
                        executionContext.result = (long)OperationExecutionContext.Result.Success;

                        ProcessResult();
                        break;

                    case ConsoleKey.Backspace:
                        _isExecuting = false;
                        executionContext.result = (long)OperationExecutionContext.Result.Failed;

                        ProcessResult();
                        break;
                }
            }

            // Cleared for every key, including ones the switch ignores, so each keypress is seen
            // by a single frame only.
            scene.fn_input = null;
        }

        /// <summary>
        /// No action; the result has already been written to the execution context before this is
        /// called.
        /// </summary>
        public override void ProcessResult()
        {
        }
    }

    /// <summary>
    /// Same lifecycle and keys as the root test window, but derived from Microprogram and with no
    /// location override.
    /// </summary>
    internal class MP_TestStandardWindow : Microprogram
    {
        private bool _isExecuting = false;

        OperationExecutionContext? executionContext = null;
        ScenePackage scene = null;

        Raster? localRaster = null;
        CharLayer? WorkLayer = null;

        public override int boxSizeX { get { return 68; } }
        public override int boxSizeY { get { return 18; } }

        public override bool isExecuting { get { return _isExecuting; } }

        public override void Init (OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();
        }

        public override char[][] ProcessFrame (OperationContext ocx, ScenePackage pck)
        {
            // As in the root window, an outside result ends the window and returns the last drawn
            // raster.
            if (isExecuting && executionContext.result.HasValue)
            {
                _isExecuting = false;
                ProcessResult();

                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                //Draw

                WorkLayer.FillLayer();
                WorkLayer.WriteText("TEST WINDOW : Standard Window", 0, 0);
                WorkLayer.WriteText("-----------------------------", 0, 1);
                WorkLayer.WriteText($"Size: {boxSizeX},{boxSizeY}", 0, 2);
                WorkLayer.WriteText($"Press Action/Back to leave", 0, 6);

                // Input is handled after drawing, so a closing key still leaves this frame's text
                // in the returned raster.
                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        public override void SendKey (ScenePackage scene)
        {
            if (scene.fn_input != null && scene.fn_input.HasValue)
            {
                switch (scene.fn_input.Value)
                {
                    case ConsoleKey.Enter:
                        _isExecuting = false;
                        executionContext.result = (long)OperationExecutionContext.Result.Success;

                        ProcessResult();
                        break;

                    case ConsoleKey.Backspace:
                        _isExecuting = false;
                        executionContext.result = (long)OperationExecutionContext.Result.Failed;

                        ProcessResult();
                        break;
                }
            }

            // The pending key is dropped whatever it was, so unhandled keys do not carry over to
            // later frames.
            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
        }
    }

    /// <summary>
    /// Test window derived from ViralMicroprogram; drawing, keys and result handling match the
    /// other two test windows.
    /// </summary>
    internal class MP_TestViralWindow : ViralMicroprogram
    {
        private bool _isExecuting = false;

        OperationExecutionContext? executionContext = null;
        ScenePackage scene = null;

        Raster? localRaster = null;
        CharLayer? WorkLayer = null;

        public override int boxSizeX { get { return 68; } }
        public override int boxSizeY { get { return 18; } }

        public override Point? location => null;

        public override bool isExecuting { get { return _isExecuting; } }

        public override void Init (OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();
        }

        public override char[][] ProcessFrame (OperationContext ocx, ScenePackage pck)
        {
            // An outside result ends the window here exactly as in the other test windows.
            if (isExecuting && executionContext.result.HasValue)
            {
                _isExecuting = false;
                ProcessResult();

                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                //Draw

                WorkLayer.FillLayer();
                WorkLayer.WriteText("TEST WINDOW : Viral Window", 0, 0);
                WorkLayer.WriteText("-----------------------------", 0, 1);
                WorkLayer.WriteText($"Size: {boxSizeX},{boxSizeY}", 0, 2);
                WorkLayer.WriteText($"Press Action/Back to leave", 0, 6);

                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        public override void SendKey (ScenePackage scene)
        {
            if (scene.fn_input != null && scene.fn_input.HasValue)
            {
                switch (scene.fn_input.Value)
                {
                    case ConsoleKey.Enter:
                        _isExecuting = false;
                        executionContext.result = (long)OperationExecutionContext.Result.Success;

                        ProcessResult();
                        break;

                    case ConsoleKey.Backspace:
                        _isExecuting = false;
                        executionContext.result = (long)OperationExecutionContext.Result.Failed;

                        ProcessResult();
                        break;
                }
            }

            // Clearing the input means the same key is never handled twice across frames.
            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
        }
    }

    /// <summary>
    /// Boot menu listing a fixed entry plus one entry per addon file; Enter starts a background
    /// boot chosen by the selected label.
    /// </summary>
    internal class MP_Bios : ViralMicroprogram
    {
        private bool _isExecuting = false;

        OperationExecutionContext? executionContext = null;
        ScenePackage scene = null;

        Raster? localRaster = null;
        CharLayer? WorkLayer = null;

        /// <summary>
        /// Seed entries: the empty string becomes a blank row in the list, and addon labels are
        /// appended after it by Init.
        /// </summary>
        string[] items = new string[] { "Eternal Degrade", "" };
        ConsoleSelectList csl = null;

        public override int boxSizeX { get { return 40; } }
        public override int boxSizeY { get { return 17; } }

        public override Point? location => null;

        public override bool isExecuting { get { return _isExecuting; } }

        public override void Init (OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            // Every file in the addons directory is listed; a missing directory makes GetFiles
            // throw and Init fails.
            var di = new System.IO.DirectoryInfo(Globals.addonsDir);
            var fileInfos = di.GetFiles();
            // Only files whose names start with addon_ and whose extension is exactly .json are
            // read; the extension test is case-sensitive.
            var targetInfos = from it in fileInfos
                              where it.Name.StartsWith("addon_") && it.Extension == ".json"
                              select it;

            List<string> tmp_items = new List<string>(items);
            foreach (var item in targetInfos)
            {
                var content = System.IO.File.ReadAllLines(item.FullName);
                // First throws InvalidOperationException when no line of the file contains
                // ItemSubtitle, so one such addon file stops Init.
                var target = content.Where(it => it.Contains("ItemSubtitle")).First();
                // For a line such as "ItemSubtitle": "Bonus All-in-1", the second piece after
                // splitting on colons is "Bonus All-in-1", which becomes Bonus All-in-1 once
                // quotes and commas are removed and it is trimmed; any text after a second colon
                // is lost.
                string value = target.Split(":")[1]
                    .Replace("\"", "")
                    .Replace(",", "")
                    .Trim();
                tmp_items.Add(value);
            }
            items = tmp_items.ToArray();
            // Built only after the addon labels are added, so the list rows and the items array
            // share the same order, which the selectPos lookup on Enter relies on.
            csl = new ConsoleSelectList(35, items.Select(item => (item, (object)item)).ToList());
        }

        public override char[][] ProcessFrame (OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting && executionContext.result.HasValue)
            {
                _isExecuting = false;
                ProcessResult();

                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                // Draw
                WorkLayer.FillLayer();
                // Recolors a region anchored at the scene's virtual coordinates on every frame,
                // before any text is written.
                ColorGrid.ColorizeRegion(scene.VirtualX, scene.VirtualY, 10, 2, ConsoleColor.Black, ConsoleColor.Green);

                WorkLayer.WriteText("sv_boot", 0, 0);
                WorkLayer.WriteText("Select a system entry point:", 4, 3);
                // The list raster is placed at column 2, row 5, below the prompt on row 3.
                WorkLayer.WriteText(csl.GetRaster(), 2, 5);

                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        public override void SendKey (ScenePackage scene)
        {
            if (scene.fn_input != null && scene.fn_input.HasValue)
            {
                switch (scene.fn_input.Value)
                {
                    case ConsoleKey.Enter:
                        // The label is read before the state changes and is captured by the task
                        // below, so later list movement cannot change it.
                        var item = items[csl.selectPos];

                        _isExecuting = false;
                        executionContext.result = (long)OperationExecutionContext.Result.Success;

                        ProcessResult();

                        // Task.Run returns at once, so this frame finishes and the window closes;
                        // the boot runs only after WaitForTransitionQueue returns.
                        Task.Run(() =>
                        {
                            ActionFactory.WaitForTransitionQueue();
                            // Labels are matched exactly; the blank row and any addon label not
                            // named here reach the default branch and boot the menu screen.
                            switch (item)
                            {
                                case "Online Layer Terminal": Program.BootToOnlineLayer(); break;
                                case "VRUN - Vaults of obsolete code": Program.BootToVRUN(); break;
                                case "VRUN - Escape SWAP": Program.BootToEscapeSwap(); break;
                                case "Bonus All-in-1": Program.BootToBonusSelector(); break;

                                case "Eternal Degrade":
                                default: Program.BootToMenuScreen(false, true); break;
                            }
                        });

                        break;

                    case ConsoleKey.Backspace:
                        _isExecuting = false;
                        executionContext.result = (long)OperationExecutionContext.Result.Failed;

                        ProcessResult();
                        break;

                    case ConsoleKey.LeftArrow:
                    case ConsoleKey.RightArrow:
                    case ConsoleKey.UpArrow:
                    case ConsoleKey.DownArrow:
                        // Arrow keys go to the list, which moves its selection; ProcessFrame shows
                        // the new position on the next frame.
                        csl.EvalConsoleKey(scene.fn_input.Value);
                        break;
                }
            }

            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
        }
    }

    /// <summary>
    /// Function-and-modifier picker drawn at a fixed location; it shares the boot menu's key
    /// handling and background boot step.
    /// </summary>
    internal class MP_ViralInvoke : ViralMicroprogram
    {
        private bool _isExecuting = false;

        OperationExecutionContext? executionContext = null;
        ScenePackage scene = null;

        Raster? localRaster = null;
        CharLayer? WorkLayer = null;

        /// <summary>
        /// The empty string shows as a blank row; the bracketed suffix is part of each label text.
        /// </summary>
        string[] items = new string[] { "steal() [-2v]", "items() [-2v]", "eject() [-3v]", "", "m.SPRD [-4v]", "m.LOOP [-5v]", "m.HCHK [-1v]", "m.ROLL [-1v]" };
        ConsoleSelectList csl = null;

        public override int boxSizeX { get { return 40; } }
        public override int boxSizeY { get { return 21; } }

        /// <summary>
        /// Unlike the other viral windows, a fixed location of column 4, row 3 is returned.
        /// </summary>
        public override Point? location => new Point(4, 3);

        public override bool isExecuting { get { return _isExecuting; } }

        public override void Init (OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();
            // Built in Init from the fixed items, so list index and items index match for the
            // lookup on Enter.
            csl = new ConsoleSelectList(35, items.Select(item => (item, (object)item)).ToList());
        }

        public override char[][] ProcessFrame (OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting && executionContext.result.HasValue)
            {
                _isExecuting = false;
                ProcessResult();

                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                // Draw
                WorkLayer.FillLayer();
                ColorGrid.ColorizeRegion(scene.VirtualX, scene.VirtualY, 10, 2, ConsoleColor.Black, ConsoleColor.Green);

                WorkLayer.WriteText("sv_invoke", 0, 0);
                WorkLayer.WriteText("Select a function or modifier:", 4, 3);
                WorkLayer.WriteText(csl.GetRaster(), 2, 5);

                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        public override void SendKey (ScenePackage scene)
        {
            if (scene.fn_input != null && scene.fn_input.HasValue)
            {
                switch (scene.fn_input.Value)
                {
                    case ConsoleKey.Enter:
                        // Captured before the window closes so the task below uses the label
                        // selected at the moment Enter was read.
                        var item = items[csl.selectPos];

                        _isExecuting = false;
                        executionContext.result = (long)OperationExecutionContext.Result.Success;

                        ProcessResult();

                        Task.Run(() =>
                        {
                            ActionFactory.WaitForTransitionQueue();
                            // Only the three labels named below start a boot; for any other
                            // selected label the task ends after the wait with no further action.
                            switch (item)
                            {
                                case "Online Layer Terminal": Program.BootToOnlineLayer(); break;
                                case "VRUN - Vaults of obsolete code": Program.BootToVRUN(); break;
                                case "Eternal Degrade": Program.BootToMenuScreen(false, true); break;
                            }
                        });

                        break;

                    case ConsoleKey.Backspace:
                        _isExecuting = false;
                        executionContext.result = (long)OperationExecutionContext.Result.Failed;

                        ProcessResult();
                        break;

                    case ConsoleKey.LeftArrow:
                    case ConsoleKey.RightArrow:
                    case ConsoleKey.UpArrow:
                    case ConsoleKey.DownArrow:
                        // Only arrow keys move the list; other keys are dropped when the input is
                        // cleared below.
                        csl.EvalConsoleKey(scene.fn_input.Value);
                        break;
                }
            }

            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
        }
    }

    /// <summary>
    /// Area map showing a 20 by 7 block of entities around the controlled entity, with colors
    /// painted once and the control glyph blinking.
    /// </summary>
    internal class MP_AreaMap : Microprogram
    {
        /// <summary>
        /// Set from the scene's virtual position in Init and added to glyph coordinates when
        /// painting the color grid, which uses absolute positions.
        /// </summary>
        public int Window_xDrift = 0;
        public int Window_yDrift = 0;

        private bool _isExecuting = false;

        OperationExecutionContext? executionContext = null;
        ScenePackage scene = null;

        Raster? localRaster = null;
        CharLayer? WorkLayer = null;

        /// <summary>
        /// Once true, ColorScene returns at once, so colors are painted a single time per instance.
        /// </summary>
        bool MapColorsDrawn = false;
        /// <summary>
        /// Toggled by the frame timer; while false the controlled entity's glyph is left out, which
        /// makes it blink.
        /// </summary>
        bool DrawControl = true;
        int MapPointsTimer = 0;

        DisplayLevel dl = DisplayLevel.SML;
        /// <summary>
        /// Must match dl, since glyph positions and color cells are both stepped by this size.
        /// </summary>
        System.Drawing.Size glyphSize = EntityAvatar.GetGlyphSize(DisplayLevel.SML);
        /// <summary>
        /// Offset of 3 columns and 1 row added to every glyph position, both on the layer and in
        /// the color grid.
        /// </summary>
        System.Drawing.Size screenTilt = new System.Drawing.Size(3, 1);
        /// <summary>
        /// Counted in entities, not characters: 20 columns by 7 rows are drawn, each taking
        /// glyphSize characters.
        /// </summary>
        System.Drawing.Size viewportSize = new System.Drawing.Size(20, 7);

        public override int boxSizeX { get { return 108; } }
        public override int boxSizeY { get { return 23; } }

        public override bool isExecuting { get { return _isExecuting; } }

        public override void Init (OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;

            Window_xDrift = scene.VirtualX;
            Window_yDrift = scene.VirtualY;

            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();
        }

        public override char[][] ProcessFrame (OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting && executionContext.result.HasValue)
            {
                _isExecuting = false;
                ProcessResult();

                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                // Accordingly draw grid colors onto the screen (fast operation)
                ColorScene(pck);

                // Flash Map Points
                MapPointsTimer++;
                // The timer reaches 11 before resetting, so the control glyph is shown for 11
                // frames, then hidden for 11.
                if (MapPointsTimer > 10)
                {
                    MapPointsTimer = 0;
                    DrawControl = !DrawControl;
                }

                // Glyphs vary every frame, draw
                var rationale = pck.ctx_rationale;
                var dataAsDisplayLevel = pck.ctx_payload as DisplayLevel?;

                // The layer is reset on every frame because glyphs change between frames.
                WorkLayer.ResetLayer();
                
                var layer = WorkLayer;
                var control = rationale.GameCtx.GetControlEntity();

                Point? marker = null;
                // Fetched again every frame and read as vp[row][column], matching the loop order
                // below.
                var vp = LocalViewport.GetViewport(rationale, viewportSize, fixOOB: true);

                for (int i = 0; i < viewportSize.Height; i++)
                {
                    for (int j = 0; j < viewportSize.Width; j++)
                    {
                        var entity = vp[i][j];
                        if (entity.Serial == control.Serial)
                            marker = new Point(j, i);

                        var glyph = EntityAvatar.GetGlyph(entity, dl);
                        // For example, with a glyph 4 wide and 2 high, the entity at column 2, row
                        // 1 lands at x = 2*4+3 = 11, y = 1*2+1 = 3.
                        Point tarDest = new Point(j * glyphSize.Width + screenTilt.Width, i * glyphSize.Height + screenTilt.Height);

                        // Hold?
                        if (entity.WorldHold != null)
                        {
                            var glyph_hold = EntityAvatar.GetGlyph(entity.WorldHold, dl);
                            layer.DrawGlyph(glyph_hold, tarDest);
                        }

                        // Control check
                        if (entity.Serial == control.Serial)
                        {
                            // Only the controlled entity depends on DrawControl; every other
                            // entity is drawn on every frame.
                            if (DrawControl)
                                layer.DrawGlyph(glyph, tarDest);
                        }
                        else
                        {
                            layer.DrawGlyph(glyph, tarDest);
                        }
                    }
                }

                // Send input and return
                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        public void ColorScene (ScenePackage pck)
        {
            // Because of this guard, later changes in the world are not recolored while this
            // window stays open.
            if (MapColorsDrawn)
                return;

            var rationale = pck.ctx_rationale;
            var control = rationale.GameCtx.GetControlEntity();

            Point? marker = null;
            var vp = LocalViewport.GetViewport(rationale, viewportSize, fixOOB: true);

            for (int i = 0; i < viewportSize.Height; i++)
            {
                for (int j = 0; j < viewportSize.Width; j++)
                {
                    var entity = vp[i][j];
                    if (entity.Serial == control.Serial)
                        marker = new Point(j, i);

                    var glyph = EntityAvatar.GetGlyph(entity, dl);
                    Point tarDest = new Point(j * glyphSize.Width + screenTilt.Width, i * glyphSize.Height + screenTilt.Height);

                    // Colorize
                    Element InFocus_element = entity.GetElement();

                    bool isControl = entity.Serial == control.Serial;
                    if (isControl)
                        InFocus_element = control.GetCarry().Element.Value;

                    var map_colors = ColorLogic.GetWorldSceneColors(InFocus_element, colorNeutral: false);

                    // Do the air blocks have any foreground?
                    bool isAirbrush = entity.GetEntity() is TerrainAir;
                    if (ColorGrid.ColorWorld)
                    {
                        for (int j_y = 0; j_y < glyphSize.Height; j_y++)
                        {
                            for (int i_x = 0; i_x < glyphSize.Width; i_x++)
                            {
                                // Bounds are checked only when this flag is set; otherwise a glyph
                                // smaller than glyphSize makes the index below throw.
                                if (Globals.Flags.CorruptionProtection)
                                {
                                    if (j_y >= glyph.charArrays.Length)
                                        continue;

                                    var arr = glyph.charArrays[j_y];
                                    if (i_x >= arr.Length)
                                        continue;
                                }

                                var cc = glyph.charArrays[j_y][i_x];
                                // Cells holding the ¶ character, and all air cells, get a black
                                // foreground and no background color; other cells get the map
                                // colors.
                                if (!(isAirbrush || cc == '¶'))
                                {
                                    // Absolute grid position: the window offset, plus the glyph
                                    // origin, plus the cell inside the glyph.
                                    int xx = Window_xDrift + tarDest.X + i_x;
                                    int yy = Window_yDrift + tarDest.Y + j_y;

                                    // Only the controlled entity also gets a background color;
                                    // other entities keep the existing background.
                                    ColorGrid.ColorizeRegion(xx, yy, map_colors.front, isControl ? map_colors.back : null);
                                }
                                else
                                {
                                    ColorGrid.ColorizeRegion(Window_xDrift + tarDest.X + i_x, Window_yDrift + tarDest.Y + j_y, ConsoleColor.Black, null);
                                }
                            }
                        }
                    }
                }
            }

            // Don't call this function w/ such frequency
            MapColorsDrawn = true;
        }

        /// <summary>
        /// Here Enter sets Failed and Backspace sets Success, the reverse of the other
        /// microprograms in this file.
        /// </summary>
        public override void SendKey (ScenePackage scene)
        {
            if (scene.fn_input != null && scene.fn_input.HasValue)
            {
                switch (scene.fn_input.Value)
                {
                    case ConsoleKey.Enter:
                        _isExecuting = false;
                        executionContext.result = (long)OperationExecutionContext.Result.Failed;

                        ProcessResult();
                        break;

                    case ConsoleKey.Backspace:
                        _isExecuting = false;
                        executionContext.result = (long)OperationExecutionContext.Result.Success;

                        ProcessResult();
                        break;
                }
            }

            scene.fn_input = null;
        }

        /// <summary>
        /// The switch reads the stored result, but neither case takes any action.
        /// </summary>
        public override void ProcessResult()
        {
            switch (executionContext.result)
            {
                case (long)OperationExecutionContext.Result.Success: break;
                case (long)OperationExecutionContext.Result.Failed: break;
            }
        }
    }
}
