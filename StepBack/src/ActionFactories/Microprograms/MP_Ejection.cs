/*
 * Plays a fullscreen ejection transition and then ends itself. Init shuffles every cell of the box
 * twice: a 130-cell sample to paint with solid blocks and a full ordering to blank out. Each
 * ProcessFrame handles up to 69 cells, painting the whole sample first and then clearing every
 * cell. Once both lists are spent, it fires a teleport sound, captures the screen, resets the
 * action factory's background, foreground and queue, and sets the execution result. The next frame
 * sees that result, clears the executing flag and returns the blank layer.
 */
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_Ejection : FullscreenMicroprogram
    {

        public override bool isExecuting => _isExecuting;
        private bool _isExecuting = false;

        private OperationContext ocx = null;
        private ScenePackage scene = null;

        Raster localRaster = null;
        CharLayer WorkLayer = null;
        int executionCount = 0;
        /// <summary>
        /// Cells still to be painted with blocks, taken from the front.
        /// </summary>
        List<System.Drawing.Point> rndpoints = new List<System.Drawing.Point>();
        /// <summary>
        /// Cells still to be blanked. It is set to null once finished, which marks that the
        /// one-time teardown has run.
        /// </summary>
        List<System.Drawing.Point> rndpoints2 = new List<System.Drawing.Point>();
        int step2count = -1;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {

            ocx = _ocx;
            scene = pck;

            this._isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();

            // ==!! COLLECT STUFF..
            var lst1 = new List<System.Drawing.Point>();
            for (int y = 0; y < boxSizeY; y++) for (int x = 0; x < boxSizeX; x++) lst1.Add(new System.Drawing.Point(x, y));
            // Ordering by a random key shuffles the cells. With fewer than 130 cells, Take returns
            // them all.
            rndpoints = lst1.OrderBy(it => SB.Random.Next()).Take(130).ToList();

            var lst2 = new List<System.Drawing.Point>();
            for (int y = 0; y < boxSizeY; y++) for (int x = 0; x < boxSizeX; x++) lst2.Add(new System.Drawing.Point(x, y));
            rndpoints2 = lst2.OrderBy(it => SB.Random.Next()).ToList();
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {


            // Any result on the execution context, including the one set at the end of the
            // animation, stops execution here on the following frame.
            if (isExecuting && ocx.ctx_ExecutionContext.result.HasValue)
            {
                _isExecuting = false;
                ProcessResult();

                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                // The frame does 69 cell steps. The 130 blocks take two frames: 69 on the first,
                // then 61 on the second, which also starts clearing 8 cells. After that, clearing
                // continues at 69 cells a frame.
                for (var i = 0; i < 69; i++)
                {
                    if (rndpoints.Count > 0)
                    {
                        var pt = rndpoints[0]; rndpoints.RemoveAt(0);

                        WorkLayer.WriteChar('█', pt);
                        ColorGrid.ColorizeRegion(pt.X, pt.Y, ConsoleColor.Black, ConsoleColor.White);
                    }
                    else
                    {
                        if (rndpoints2.Count > 0)
                        {
                            var pt = rndpoints2[0]; rndpoints2.RemoveAt(0);

                            WorkLayer.WriteChar(' ', pt);
                            ColorGrid.ColorizeRegion(pt.X, pt.Y, ConsoleColor.Black, ConsoleColor.White);
                            // Clearing the last cell also wipes the whole layer in one pass.
                            if (rndpoints2.Count == 0) WorkLayer.FillLayer(' ');
                        }
                        else
                        {

                            // Runs once: nulling the list marks the teardown as done.
                            if (rndpoints2 != null)
                            {
                                rndpoints2 = null;

                                SfxLogic.FireSfx("VRUN_Teleport");

                                WorkLayer.FillLayer(' ');
                                // The screenshot comes from the global raster before the
                                // background and foreground are cleared.
                                ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();

                                pck.fn_input = ConsoleKey.Enter;
                                ActionFactory.CurrentBackground = null;
                                ActionFactory.CurrentForeground = null;
                                ActionFactory.ClearTransactionQueue(true);

                                ocx.ctx_ExecutionContext.result = 666;
                                // Leaves the loop right after the result is set, so the rest of
                                // this frame's steps, which would read the nulled list, are
                                // skipped.
                                break;
                            }
                        }
                    }
                }

            }


            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Every key, including the listed ones, is consumed with no effect; clearing fn_input
        /// drops it.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.LeftArrow:
                case ConsoleKey.RightArrow:
                case ConsoleKey.Enter:
                case ConsoleKey.Backspace:

                    break;
                default:

                    break;
            }
            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
            
        }

    }
}
