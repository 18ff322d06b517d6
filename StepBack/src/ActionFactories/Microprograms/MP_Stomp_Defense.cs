/*
 * Runs a stomp-evade prompt in which result doubles as the phase counter. It waits, then lets the
 * player pick a lane, drops a square from above onto the centre lane and judges whether the
 * defender moved out of it. ProcessFrame advances a slow clock for the waiting phases and a fast
 * per-frame counter for the drop. SendKey changes the defender's lane only before the drop.
 * ProcessResult reduces damage only on a successful evade.
 */
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Drawing;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_Stomp_Defense : Microprogram
    {
        private bool _isExecuting = false;
        private OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;

        /// <summary>
        /// The clock adds 0.1 per frame and the round ends once it passes boxSizeY (13);
        /// projectileTimer instead adds 1 per frame during the drop.
        /// </summary>
        private double timer = 0;
        private double speed = 0.1;
        private bool firstFrame = true;

        private double freezeTime = 0;
        private double projectileTimer = 0;
        private double projectileSpeed = 1;

        /// <summary>
        /// The defender moves within lanes 0–2; the attacker stays in lane 1, as Init sets it.
        /// </summary>
        private double xAttackerPos = 0;
        private double xDefenderPos = 0;

        public override int boxSizeX => 36;
        public override int boxSizeY => 13;
        public override bool isExecuting => _isExecuting;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            xAttackerPos = 1;
            xDefenderPos = 1;


           
        }


        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting && firstFrame)
            {
                // A result set before the first frame is scored immediately; otherwise result
                // starts at 0, the first phase.
                if (ocx.ctx_ExecutionContext.result != null)
                {
                    //forced exit
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }
                //either first frame, or previous message
                ocx.ctx_ExecutionContext.result = 0;
                firstFrame = false;
            }
            if (isExecuting)
            {
                if (timer > boxSizeY)
                {
                    //time exit
                    _isExecuting = false;
                    ProcessResult();
                    return WorkLayer.GetRaster();
                }
                timer += speed;

                WorkLayer.FillLayer();

                int tt;

                // Phase by result: 0 waits until timer > 0.52, 1 allows aiming until timer > 3.25,
                // 2 drops, 3 judges, and 4 or 5 holds the outcome.
                if (ocx.ctx_ExecutionContext.result == 0)
                {
                    tt = 0;
                    if (timer > boxSizeY * 0.04)
                    {
                        ocx.ctx_ExecutionContext.result = 1;
                    }
                }
                else if(ocx.ctx_ExecutionContext.result == 1)
                {
                    tt = 0;
                    if (timer > boxSizeY * 0.25)
                    {
                        ocx.ctx_ExecutionContext.result = 2;
                    }
                }
                else if (ocx.ctx_ExecutionContext.result == 2)
                {
                    projectileTimer += projectileSpeed;
                    tt = Convert.ToInt32(projectileTimer);
                    // boxSizeY / 2 is integer division giving 6, so the drop freezes
                    // projectileTimer at 6 and puts the square on row 4 + 6 = 10, the defender's
                    // row.
                    if(projectileTimer > boxSizeY /2)
                    {
                        ocx.ctx_ExecutionContext.result = 3;
                        projectileTimer = boxSizeY / 2;
                        freezeTime = projectileTimer;
                    }

                }
                else if (ocx.ctx_ExecutionContext.result == 3)
                {
                    tt = Convert.ToInt32(freezeTime);
                    // The same lane as the attacker is a hit (4); any other lane is an evade (5).
                    if (xDefenderPos == xAttackerPos) ocx.ctx_ExecutionContext.result = 4;
                    else ocx.ctx_ExecutionContext.result = 5;
                    SfxLogic.FireSfx("Hammer");
                    // Sets the clock to 13 - 0.4 = 12.6, so the round ends about five frames after
                    // impact.
                    timer = boxSizeY - speed * 4;
                }
                else
                {
                    tt = Convert.ToInt32(freezeTime);
                }

                Glyph sqf = new Glyph("SMALLSQUAREFILLED", null, null);
                Glyph sqo = new Glyph("SMALLSQUAREOUTLINE", null, null);

                // Lane to column is 18 + (lane - 1) × 8, so lanes 0, 1 and 2 map to columns 10, 18
                // and 26.
                double attackPos = (boxSizeX / 2) + ((xAttackerPos - 1) *8);
                double defendPos = (boxSizeX / 2) + ((xDefenderPos - 1) * 8);

                Point pointAttack = new Point(Convert.ToInt32(attackPos), (boxSizeY / 2) - 2 + Convert.ToInt32(projectileTimer));
                Point pointDefend = new Point(Convert.ToInt32(defendPos), (boxSizeY - 3));



                // The defender is drawn only once result leaves 0, after roughly the first six
                // frames.
                if (ocx.ctx_ExecutionContext.result > 0)WorkLayer.DrawGlyph(sqo, pointDefend);
                WorkLayer.DrawGlyph(sqf, pointAttack);
                WorkLayer.WriteText("Evade the attack", 2, 2);

                SendKey(scene);
            }
            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            if (scene.fn_input.HasValue)
            {
                switch (scene.fn_input.Value)
                {
                    case ConsoleKey.RightArrow:
                        // A move is accepted only before the drop (result 0 or 1); a clamped move
                        // skips the sound, so it plays only when the lane changes.
                        if (ocx.ctx_ExecutionContext.result < 2)
                        {

                            xDefenderPos++;
                            if (xDefenderPos > 2) xDefenderPos = 2;
                            else SfxLogic.FireSfx("Punch1");
                        }
                        break;

                    case ConsoleKey.LeftArrow:
                        if (ocx.ctx_ExecutionContext.result < 2)
                        {
                            xDefenderPos--;               
                            if (xDefenderPos < 0) xDefenderPos = 0;
                            else SfxLogic.FireSfx("Punch1");
                        }
                        break;
                    default: break;
                }
            }
            scene.fn_input = null;

        }

        public override void ProcessResult()
        {

            Random rnd = ocx.ctx_Rationale.State.rnd;
            // A hit (4) and no outcome (0) leave damage unchanged.
            switch(ocx.ctx_ExecutionContext.result)
            {
                case 0:
                    break;
                case 5:
                    // An evade keeps two-thirds, so damage 10 becomes Convert.ToInt32(6.66) = 7;
                    // then Next(100) < 33, a 33% chance, zeroes it and adds 3 valor.
                    ocx.ctx_ExecutionContext.damage =     Convert.ToInt32(ocx.ctx_ExecutionContext.damage * 0.666);
                    var valor = rnd.Next(100);

                    if (valor < 33)
                    {
                        WorldEmulator.ValorSystem.AppendValor(3);
                        ocx.ctx_ExecutionContext.damage = 0;
                    }
                    break;
                default: break;
            }
        }
    }
    
}
