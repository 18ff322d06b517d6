/*
 * Plays a full-screen transition in which a filled circle on a 119×58 off-screen canvas grows and
 * then collapses. Cells the circle covers show random characters in white or gray, and every other
 * cell shows '¶' over the colors saved from the screen in Init. Init must run before ProcessFrame,
 * since it stores that color backup and creates both layers. Each ProcessFrame call draws the
 * circle into canvasLayer, copies the shape cell by cell into WorkLayer and ColorGrid, and steps
 * rad. The value of rad then drives the glitch flags and sound, the switch to shrinking, and the
 * finish, which saves the global raster for the next transition and sets result to 420.
 */
using Sound = StepBack.Rendering.Sound;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using System;
using System.Numerics;

namespace StepBack.ActionFactories.Microprograms
{
    class MP_OpenPointer : FullscreenMicroprogram
    {
        private bool _isExecuting = false;
        private WorldEmulator.OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;
        private int executionCount = 0;

        public override bool isExecuting => _isExecuting;

        /// <summary>
        /// Canvas size in character cells, shared by the canvas tuple and the Canvas drawn into
        /// every frame.
        /// </summary>
        private const int cw = 119;
        private const int ch = 58;

        private (int x, int y) canvas = (cw, ch);
        private Canvas ctx = new Canvas(cw, ch, "black");

        /// <summary>
        /// Radius in cells. It starts at 4 and grows by 0.1725 a frame until it passes 25.5, about
        /// 125 frames (4 + 125 × 0.1725 = 25.5625). After that it drops by 2 a frame and is clamped
        /// to 0 once below 1.
        /// </summary>
        private double rad = 4.0;
        private bool reversed = false;

        /// <summary>
        /// Set at reversal to 42 frames past the current count; the finish branch runs once
        /// executionCount exceeds it.
        /// </summary>
        private int targetEnd = 0;

        /// <summary>
        /// Background and foreground color grids captured in Init; cells outside the circle are
        /// restored from them every frame.
        /// </summary>
        private (ConsoleColor[][] a, ConsoleColor[][] b)? screenshot = null;

        private Raster canvasRaster = null;
        private CharLayer canvasLayer = null;

        private void drawCircle(double x, double y, double radius)
        {
            ctx.RAW_arc_fill(x, y, radius, 0, 2 * Math.PI, false);
        }

        private void drawEllipse(double x, double y, double radiusX, double radiusY, double rotation)
        {
            ctx.RAW_ellipse_stroke(x, y, radiusX, radiusY, rotation, 0, 2 * Math.PI, false);
        }
        /// <summary>
        /// Clears the canvas to black, fills the circle at the center with the current radius, then
        /// steps the radius, so the checks in ProcessFrame already see the value for the next
        /// frame.
        /// </summary>
        private void draw()
        {
            ctx.fillStyle = "black";
            ctx.fillRect(0, 0, canvas.x, canvas.y);
            ctx.strokeStyle = "white";

            drawCircle(canvas.x / 2, canvas.y/2, rad);
            if (reversed) rad -= 2.0; else rad += 0.1725;
            // Once clamped, each later shrink step gives a negative value that is clamped back, so
            // rad stays exactly 0 and the rad == 0.0 branch holds for the rest of the run.
            if (rad < 1.0) rad = 0.0;
        }

        public override void Init(WorldEmulator.OperationContext _ocx, ScenePackage pck)
        {
            screenshot = ColorGrid.GetColorBackup(vtext: false);

            this.ocx = _ocx;
            this.scene = pck;

            this._isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();

            canvasRaster = new Raster(boxSizeX, boxSizeY);
            canvasLayer = canvasRaster.AddNewLayer<CharLayer>();
            canvasLayer.SetTransparent();
        }

        public override char[][] ProcessFrame(WorldEmulator.OperationContext ocx, ScenePackage pck)
        {

            // A result set elsewhere ends the effect at once; ProcessResult here does nothing.
            if (isExecuting && ocx.ctx_ExecutionContext.result != null)
            {
                _isExecuting = false;
                ProcessResult();
                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                // clear
                draw();

                

                // After the flush, the non-space characters in canvasLayer mark the cells the
                // circle covers.
                ctx.flush(canvasLayer, blackPassthrough: false);
                char[][] currentRaster = canvasLayer.GetRaster();
               

                for (int y = 0; y < currentRaster.Length; y++)
                    for (int x = 0; x < currentRaster[0].Length; x++)
                    {
                        char c = currentRaster[y][x];
                        if (c != ' ')
                        {
                            // Next(254) gives 0 to 253. Values above 128 color the cell white and
                            // the rest gray, so brightness flickers per cell and frame.
                            byte rnd = (byte)(SB.Random.Next(254));
                            char rc = (char)(rnd);
                            WorkLayer.WriteChar(rc, x, y);
                            if (rnd > 128)
                                ColorGrid.ColorizeRegion(x, y, ConsoleColor.Black, ConsoleColor.White);
                            else
                                ColorGrid.ColorizeRegion(x, y, ConsoleColor.Black, ConsoleColor.Gray);
                        }
                        else
                        {
                            WorkLayer.WriteChar('¶', x, y);

                            (var a, var b) = ((ConsoleColor[][] a, ConsoleColor[][] b))screenshot;
                            ConsoleColor cBG = a[y][x];
                            ConsoleColor cFG = b[y][x];
                            ColorGrid.ColorizeRegion(x, y, cBG, cFG);
                        }
                    }

                // While growing, rad stays in this window for about 6 frames (1 / 0.1725), and
                // each of those frames re-arms the glitch and fires the sound. Shrinking by 2
                // steps from about 15.56 to 13.56 and passes over it.
                if (14.0 < rad && rad < 15.0)
                {
                    Globals.Flags.OutputGlitch = true;
                    Globals.Flags.GlitchTilt = 4;
                    Sound.SfxLogic.FireSfx("Text");
                }
                    

                if (rad > 25.5 && !reversed)
                {
                    reversed = true;
                    // Leaves 42 frames of shrinking and row flashing before finishing; at 2 per
                    // frame the circle is gone after about 13 of them.
                    targetEnd = executionCount + 42;
                }

                if (rad == 0.0)
                {
                   // Next(29) picks a row from 0 to 28. A full-width white strip lands on a new
                   // random row every frame while rad is 0.
                   int row = SB.Random.Next(29);
                    ColorGrid.ColorizeRegion(0, row, cw, 1, ConsoleColor.Black, ConsoleColor.White);
                    Globals.Flags.GlitchTilt = 4;
                }

                if (reversed && executionCount > targetEnd)
                {
                    // Captures the global raster so that the next full-context transaction starts
                    // from this last frame's image.
                    ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
                    ActionFactory.UseScreenshotNextFullContextTransaction = true;

                    Globals.Flags.OutputGlitch = false;
                    _isExecuting = false;
                    ocx.ctx_ExecutionContext.result = 420;
                    Globals.Flags.GlitchTilt = 8;
                }

            }

            // Counted on every call, including calls after the effect has stopped.
            executionCount++;

            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            // None of the listed keys does anything; every key is consumed by clearing fn_input.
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
            scene.fn_input = null;
        }

        public override void ProcessResult() { }

    }
}
