/*
 * Runs a laser-dodge prompt in which two lasers target two of three lanes, usually including the
 * defender's current one. ProcessFrame counts frames from idle through a blinking warning to a
 * single firing frame, which scores the outcome. SendKey moves the defender only before firing.
 * The defender's lane is kept in the static MP_OneLaser_Defense.xDefenderPos, so its value stays
 * set after this round ends. ProcessResult checks that lane against the targets and adjusts the
 * damage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StepBack.WorldEmulator;
using StepBack.Rendering;
using System.Drawing;
using StepBack.Models;
using StepBack.Rendering.Sound;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_TwoLaser_Defense : RootMicroprogram
    {
        private bool _isExecuting = false;
        private OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;

        /// <summary>
        /// Sets the attacker's name for the big glyph key ("_BIG" is appended after upper-casing);
        /// a string inputPayload overrides the default.
        /// </summary>
        private string characterAttack = "VoidPointer";
        private bool firstFrame = true;

        /// <summary>
        /// The frame counter drives phase: 0 idle, 1 warning, 2 fire, 3 already fired and scored.
        /// </summary>
        private int executioncount = 0;
        private int phase = 0;
        /// <summary>
        /// Holds the two distinct target lanes, each 0–2.
        /// </summary>
        private List<int> xAttackerPos = new List<int>();

        
        public override int boxSizeX => 36;
        public override int boxSizeY => 13;
        public override bool isExecuting => _isExecuting;

        public override Point? location => null; //use default

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            if (ocx.ctx_ExecutionContext.inputPayload is string str){
                characterAttack = str;
            }

            //perform 3 extra shuffles
            var randomized = new List<int>() { 1, 2, 0 };
            // Sorting by random keys each pass leaves a random order of 0, 1 and 2.
            randomized = randomized.OrderBy(it => SB.Random.Next()).ToList();
            randomized = randomized.OrderBy(it => SB.Random.Next()).ToList();
            randomized = randomized.OrderBy(it => SB.Random.Next()).ToList();
            randomized = randomized.OrderBy(it => SB.Random.Next()).ToList();



            // The first two entries of that order are two different lanes, so exactly one lane is
            // safe.
            xAttackerPos.AddRange(new List<int>() { randomized[0], randomized[1]} );
            var accertChance = SB.T_Random.Next(100);
            // With a 95% chance (0–94), a volley that misses the defender swaps its first lane for
            // the defender's: targets [1,2] with the defender in lane 0 become [2,0], still two
            // distinct lanes.
            if (accertChance < 95)
            {
                if (!(xAttackerPos.Contains(MP_OneLaser_Defense.xDefenderPos)))
                {
                    xAttackerPos.RemoveAt(0);
                    xAttackerPos.Add(MP_OneLaser_Defense.xDefenderPos);
                }
            }

        }


        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // Once ProcessResult has set result, the following frame stops the program; phase 3
            // skips re-scoring because the firing frame already scored.
            if (ocx.ctx_ExecutionContext.result != null)
            {
                _isExecuting = false;
                if (phase != 3) ProcessResult();
                return WorkLayer.GetRaster();
            }
            if (isExecuting && firstFrame)
            {
                firstFrame = false;
            }
            if (isExecuting)
            {
                WorkLayer.ResetLayer();


                Glyph gly = new Glyph(characterAttack.ToUpper() + "_BIG", null, null);
                Glyph sqo = new Glyph("SQUAREOUTLINE", null, null);
                Glyph sqf = new Glyph("SQUAREFILLED", null, null);

                // Counts 0–9 are idle, count 10 starts the warning and count 30 fires, giving 20
                // warning frames.
                if (executioncount == 10)
                {
                    phase = 1;
                    SfxLogic.FireSfx("TextQuad");
                }
                else if(executioncount == 30)
                {
                    phase = 2;
                }

                if(phase ==1)
                {
                    // The warning starts on an even count, so the dotted lasers appear on counts
                    // 10, 12, … 28 and blink in between.
                    var blink = executioncount % 2 == 0;
                    if (blink)
                    {
                        foreach (int port in xAttackerPos)
                            DrawLaser(port, c:'.');
                    }

                    
                }

                executioncount += 1;

                WorkLayer.WriteText("Evade the attack", 2, 0);
                WorkLayer.DrawGlyph(gly, 27, 0);
                WorkLayer.DrawGlyph(sqo, 2, 9);
                WorkLayer.DrawGlyph(sqo, 14, 9);
                WorkLayer.DrawGlyph(sqo, 26, 9);

                // Each lane puts the '@' marker under its square at columns 5, 17 and 29 on row
                // 11; other values draw nothing.
                switch(MP_OneLaser_Defense.xDefenderPos)
                {
                    case 0:
                        WorkLayer.WriteChar('@', 5, 11);
                        break;
                    case 1:
                        WorkLayer.WriteChar('@', 17, 11);
                        break;
                    case 2:
                        WorkLayer.WriteChar('@', 29, 11);
                        break;
                    default:
                        break;

                }

                

                // The firing frame fills the targeted squares, draws solid lasers, scores and
                // returns before SendKey, so input on that frame is never read.
                if (phase == 2)
                {
                    phase = 3;
                    SfxLogic.FireSfx("VHS_Blast2");
                    foreach (int port in xAttackerPos)
                        switch (port)
                        {
                            case 0:
                                WorkLayer.DrawGlyph(sqf, 2, 9);
                                break;
                            case 1:
                                WorkLayer.DrawGlyph(sqf, 14, 9);
                                break;
                            case 2:
                                WorkLayer.DrawGlyph(sqf, 26, 9);
                                break;
                            default:
                                break;
                        }
                    foreach (int port in xAttackerPos)
                        DrawLaser(port);

                    ProcessResult();
                    return WorkLayer.GetRaster();
                }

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
                        // A lane change is allowed only before firing; the sound plays only when
                        // the clamp to 0–2 did not cancel the move.
                        if(phase <2)
                        {
                            MP_OneLaser_Defense.xDefenderPos++;
                            if (MP_OneLaser_Defense.xDefenderPos > 2) MP_OneLaser_Defense.xDefenderPos = 2;
                            else SfxLogic.FireSfx("MicroWorld_Move");
                        }
                        break;

                    case ConsoleKey.LeftArrow:
                        if (phase < 2)
                        {
                            MP_OneLaser_Defense.xDefenderPos--;
                            if (MP_OneLaser_Defense.xDefenderPos < 0) MP_OneLaser_Defense.xDefenderPos = 0;
                            else SfxLogic.FireSfx("MicroWorld_Move");
                        }
                        break;
                    default: break;
                }
            }
            scene.fn_input = null;

        }

        public override void ProcessResult()
        {
            // A targeted lane means a hit: result 5 and full damage. Otherwise result becomes 0
            // and damage is divided by 3 using integer division, so 9 becomes 3 and 1 becomes 0.
            if (xAttackerPos.Contains( MP_OneLaser_Defense.xDefenderPos))
                ocx.ctx_ExecutionContext.result = 5;
            else
            {
                ocx.ctx_ExecutionContext.result = 0;
                ocx.ctx_ExecutionContext.damage = 
                    ocx.ctx_ExecutionContext.damage /3;
            }
            
        }
        /// <summary>
        /// Draws the beam from (30, 2) down to the given lane's marker on row 11, passing c to
        /// DrawLine as given ('.' while warning, null on firing). Lanes outside 0–2 draw nothing.
        /// </summary>
        void DrawLaser(int pos, char? c = null)
        {
            switch (pos)
            {
                case 0:
                    WorkLayer.DrawLine(30, 2, 5, 11, c);
                    break;
                case 1:
                    WorkLayer.DrawLine(30, 2, 17, 11, c);
                    break;
                case 2:
                    WorkLayer.DrawLine(30, 2, 29, 11, c);
                    break;
                default:
                    break;

            }
        }
    }
}
