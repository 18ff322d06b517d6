/*
 * Runs a drop prompt in which the player steers a square across three lanes and drops it onto a
 * target square. Init picks different starting lanes for the two squares from the context's random
 * generator. ProcessFrame then steps a phase machine kept in the shared result value (0 waiting, 1
 * steering, 2 falling, 3 landing, 4 miss, 5 hit), draws both squares, and passes the frame's key
 * to SendKey. SendKey moves or releases the square only before it starts falling. When the slow
 * timer passes the box height, ProcessResult raises damage only for a hit.
 */
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System;
using System.Drawing;
using static StepBack.Rendering.CharLayer;
using static StepBack.Rendering.Sound.SfxLogic;
using static System.Collections.Specialized.BitVector32;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_Stomp_Attack : Microprogram
    {
        public override int boxSizeX { get { return 36; } }
        /// <summary>
        /// Thirteen rows leave room for the fall; the height also sets the timer limit and the
        /// phase thresholds.
        /// </summary>
        public override int boxSizeY { get { return 13; } }
        public override bool isExecuting { get { return _isExecuting; } }

        private bool _isExecuting = false;
        private OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;
        private double timer = 0;
        /// <summary>
        /// At 0.1 per frame the limit of 13 is about 130 frames away, but a landing moves the timer
        /// close to the limit.
        /// </summary>
        private double speed = 0.1;
        private bool firstFrame = true;
        private double freezeTime = 0;
        /// <summary>
        /// Counts the rows fallen; it moves 1 per frame, only in phase 2, and sets the falling
        /// square's row.
        /// </summary>
        private double projectileTimer = 0;
        private double projectileSpeed = 1;
        /// <summary>
        /// Lane indexes from 0 to 2, stored as doubles.
        /// </summary>
        private double xAttackerPos = 0;
        private double xDefenderPos = 0;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;

            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            var rnd = _ocx.ctx_Rationale.State.rnd;

            // Next(3) gives 0, 1 or 2 for each lane.
            xAttackerPos = rnd.Next(3);
            xDefenderPos = rnd.Next(3);

            // Equal lanes are split so the player has to move: an attacker in lane 0 puts the
            // target in lane 2, lane 2 puts it in lane 0, and lane 1 picks 0 or 2 with one more
            // draw.
            if(xAttackerPos == xDefenderPos)
            {
                int newLane = xAttackerPos switch
                {
                    0 => 2,
                    1 => rnd.Next(2) == 0 ? 2 : 0,
                    2 => 0,
                    _ => 0,
                };

                xDefenderPos = newLane;
            }
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting && firstFrame)
            {
                // A result already present on the first frame skips the prompt and is applied at
                // once.
                if (ocx.ctx_ExecutionContext.result.HasValue)
                {
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

                ocx.ctx_ExecutionContext.result = 0;
                firstFrame = false;
            }

            if (isExecuting)
            {
                if (timer > boxSizeY)
                {
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

                timer += speed;                

                WorkLayer.FillLayer();

                int timedTimer;
                if (ocx.ctx_ExecutionContext.result == 0)
                {
                    timedTimer = 0;

                    // Phase 0 lasts until the timer exceeds 0.52 (13 × 0.04), about 6 frames; only
                    // then does the target appear.
                    if(timer > boxSizeY * 0.04)
                    {
                        ocx.ctx_ExecutionContext.result = 1;
                    }
                }
                else if (ocx.ctx_ExecutionContext.result == 1)
                {
                    timedTimer = 0;

                    // Phase 1 ends by itself when the timer exceeds 3.25 (13 × 0.25), roughly 33
                    // frames in, unless SendKey has already released the square.
                    if (timer > boxSizeY * 0.25)
                    {
                        ocx.ctx_ExecutionContext.result = 2;
                    }
                }
                else if (ocx.ctx_ExecutionContext.result == 2)
                {
                    projectileTimer += projectileSpeed;
                    timedTimer = Convert.ToInt32(projectileTimer);

                    // 13 / 2 is integer division and gives 6; when the counter reaches 7 it is
                    // clamped back to 6 and the fall stops.
                    if (projectileTimer > boxSizeY / 2)
                    {
                        ocx.ctx_ExecutionContext.result = 3;
                        projectileTimer = boxSizeY / 2;
                        freezeTime = projectileTimer;
                    }
                }
                else if (ocx.ctx_ExecutionContext.result == 3)
                {
                    // The landing phase runs for one frame: it grades the lanes, plays the sound
                    // and moves the timer four steps short of the limit, so the outcome stays on
                    // screen for a few frames.
                    timedTimer = Convert.ToInt32(freezeTime);

                    // The lanes are compared as doubles; they hold whole values because they only
                    // change by 1 and are clamped.
                    if (xDefenderPos == xAttackerPos)
                        ocx.ctx_ExecutionContext.result = 5;
                    else
                        ocx.ctx_ExecutionContext.result = 4;

                    FireSfx("Hammer");
                    timer = boxSizeY - (speed * 4);
                }
                else
                {
                    timedTimer = Convert.ToInt32(freezeTime);
                }

                Glyph BaseSlice = new Glyph("SMALLSQUAREFILLED");
                Glyph BaseBlob = new Glyph("SMALLSQUAREOUTLINE");

                // Lane columns are 10, 18 and 26, from 18 + (lane − 1) × 8.
                var attacker = ((boxSizeX / 2) + ((xAttackerPos-1) * 8));
                var defender = ((boxSizeX / 2) + ((xDefenderPos - 1) * 8));

                // The falling square's row is 4 plus the fall count, so it moves from row 4 down
                // to row 10, the target's row, when the count reaches 6.
                Point attackedPoint = new Point(Convert.ToInt32(attacker), (boxSizeY / 2) - 2 + Convert.ToInt32(projectileTimer));
                Point defendPoint = new Point(Convert.ToInt32(defender), (boxSizeY) - 3);

                // The target is hidden during phase 0.
                if (ocx.ctx_ExecutionContext.result > 0)
                    WorkLayer.DrawGlyph(BaseBlob, defendPoint);

                WorkLayer.DrawGlyph(BaseSlice, attackedPoint);

                WorkLayer.WriteText("Drop on target", 2, 2);

                //ProcessInput
                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:
                case ConsoleKey.DownArrow:
                    {
                        // Enter or Down releases the square only while waiting or steering; later
                        // presses are ignored.
                        if (ocx.ctx_ExecutionContext.result < 2)
                        {
                            ocx.ctx_ExecutionContext.result = 2;
                        }
                    }
                    break;
                // Steering works in phases 0 and 1 and clamps the lane to 0–2; the sound plays
                // only when the lane actually changed.
                case ConsoleKey.LeftArrow:
                    if (ocx.ctx_ExecutionContext.result < 2)
                    {
                        xAttackerPos -= 1;
                        if(xAttackerPos < 0)
                            xAttackerPos = 0;
                        else
                            FireSfx("Punch1");
                    }
                    break;
                case ConsoleKey.RightArrow:
                    if (ocx.ctx_ExecutionContext.result < 2)
                    {
                        xAttackerPos += 1;
                        if (xAttackerPos > 2)
                            xAttackerPos = 2;
                        else
                            FireSfx("Punch1");
                    }
                    break;
            }



            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
            // Only a hit (5) changes damage, by a factor of 1.75, so 20 becomes 35; a miss (4) or
            // any other value leaves it unchanged.
            switch (ocx.ctx_ExecutionContext.result)
            {
                case 0:
                case 1:
                    break;
                case 5:
                    ocx.ctx_ExecutionContext.damage = Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 1.75);
                    break;
            }
        }
    }
}
