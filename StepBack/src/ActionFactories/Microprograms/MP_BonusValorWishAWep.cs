/*
 * Runs a one-roll weapon wish. Init builds three candidate weapons from the items carried by past
 * surface enemies. Each ProcessFrame call redraws three stacked slots and reads one key through
 * SendKey. Up and Down move the highlight, and Enter rolls once against the highlighted slot's
 * threshold, storing a win in spoils. In the result phase, a winning weapon is added to the
 * control entity on the first frame, a win or loss sound plays on the second, and after 33 result
 * frames isExecuting turns false and ProcessResult runs.
 */
using System;
using StepBack.Game;
using StepBack.Game.Items;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    class MP_BonusValorWishAWep : Microprogram
    {
        private bool _isExecuting = false;

        private OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;
        private readonly int cooldownDefault = 3;
        private int cooldown = 0;

        /// <summary>
        /// False while choosing; Enter sets it and rolls, and postframes then counts result frames.
        /// </summary>
        private bool post = false;
        private int postframes = 0;

        /// <summary>
        /// Candidate weapons for the top, middle and bottom slots, set at the end of Init.
        /// </summary>
        private ItemEntity wep0 = null;
        private ItemEntity wep1 = null;
        private ItemEntity wep2 = null;

        /// <summary>
        /// Zero means the roll lost or hasn't happened yet; a win sets 69, and any value above zero
        /// counts as a win.
        /// </summary>
        private int spoils = 0;

        /// <summary>
        /// Highlighted slot, 0 to 2, starting in the middle. It also decides which weapon is
        /// awarded and shown in the result phase.
        /// </summary>
        private int select = 1;

        char[][] squareLine = null;
        char[][] squarePipe = null;

        public override int boxSizeX => 71;
        public override int boxSizeY => 21;

        public override bool isExecuting => _isExecuting;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;

            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            // Border art sized 71 by 5; the slots start at rows 4, 10 and 16, and the last one
            // ends on row 20, the final row of the box.
            squareLine = AsciiHelpers.GetFilled2dCharArrayWithBorder(71, 5, ' ', '┼');
            squarePipe = AsciiHelpers.GetFilled2dCharArrayWithBorder(71, 5, ' ', '╬');

            BloopLogic.FireBloop("209:-674:1:65:1:-299:2:1:5:0:0");

            // All three lookups use the SURFACE context. The last two make the same call, so they
            // may return the same enemy.
            var putinEnemy = BattleWorkFlow.GetHistoricalFirmwareEnemy(ocx.ctx_Rationale, ProviderFirmwareContext.SURFACE);
            var putinHalfGain = BattleWorkFlow.GetHistoricalStrongestEnemy(ocx.ctx_Rationale, ProviderFirmwareContext.SURFACE);
            var putinSaveHanko = BattleWorkFlow.GetHistoricalStrongestEnemy(ocx.ctx_Rationale, ProviderFirmwareContext.SURFACE);

            Corallium.EvolveCorallium(putinSaveHanko);
            
            // Assemble safe but dumb weapon
            var safeButDumbWepItem = (putinEnemy as CharacterEntity).Carry ?? ItemTemplates.Brick;
            // The weapon falls back to ItemTemplates.Brick when nothing is carried. Its Value gets
            // the +25 that the top slot shows as Dur.
            safeButDumbWepItem.Value += 25;
            // Next(7) yields 0 to 6, so the element is one of Neutral through Reasonable, never
            // Prism, Void or NULL.
            safeButDumbWepItem.Element = (Element)Globals.IntemporalRandom.Next(7);

            // Assemble NonElemental Manic bobble
            var nonElementalManicBobbleItem = putinHalfGain.Carry ?? ItemTemplates.Brick;
            // The +2 Power matches the +2 Atk line drawn for the middle slot.
            nonElementalManicBobbleItem.Power += 2;
            nonElementalManicBobbleItem.Element = (Element)Globals.IntemporalRandom.Next(7);

            // Assemble Primordial Saving Hanko
            var primordialSavingHankoItem = putinSaveHanko.Carry ?? ItemTemplates.Brick;
            // The bottom weapon gets no stat change, only a random element.
            primordialSavingHankoItem.Element = (Element)Globals.IntemporalRandom.Next(7);

            // Values 70 to 99 pass, so the top weapon turns Neutral on 30 of 100 rolls, on top of
            // the 1 in 7 chance that Next(7) already gave Neutral.
            var jumpChance0 = Globals.IntemporalRandom.Next(100);
            if (jumpChance0 > 69)
            {
                safeButDumbWepItem.Element = Element.Neutral;
            }

            // 50% to make another wep even less and more risk
            var jumpChance1 = Globals.IntemporalRandom.Next(100);
            if (jumpChance1 < 50)
            {
                nonElementalManicBobbleItem.Element = Element.Neutral;
            }

            // Values 0 to 68 pass, so the bottom weapon turns Neutral on 69 of 100 rolls.
            var jumpChance2 = Globals.IntemporalRandom.Next(100);
            if (jumpChance2 < 69)
            {
                primordialSavingHankoItem.Element = Element.Neutral;
            }

            wep0 = safeButDumbWepItem;
            wep1 = nonElementalManicBobbleItem;
            wep2 = primordialSavingHankoItem;
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting)
            {
                WorkLayer.FillLayer(' ');

                if (post == false)
                {
                    WorkLayer.WriteText(("Wish for a weapon").PadCenter(boxSizeX), 0, 0);
                    WorkLayer.WriteText(("Press ACTION to roll").PadCenter(boxSizeX), 0, 2);

                    var putinBuddyBorderBox0 = (select == 0) ? squarePipe : squareLine;
                    WorkLayer.WriteText(putinBuddyBorderBox0, 0, 4);
                    // Text is padded to boxSizeX - 2 and written from column 1, so it stays inside
                    // the border's edge columns.
                    WorkLayer.WriteText($"- {wep0.GetNaturalName()} -".PadCenter(boxSizeX-2), 1, 5);
                    WorkLayer.WriteText($"+25 Dur".PadCenter(boxSizeX - 2), 1, 6);
                    WorkLayer.WriteText($"33% chance of success".PadCenter(boxSizeX - 2), 1, 7);

                    var putinBuddyBorderBox1 = (select == 1) ? squarePipe : squareLine;
                    WorkLayer.WriteText(putinBuddyBorderBox1, 0, 10);
                    WorkLayer.WriteText($"- {wep1.GetNaturalName()} -".PadCenter(boxSizeX - 2), 1, 11);
                    WorkLayer.WriteText($"+2 Atk".PadCenter(boxSizeX - 2), 1, 12);
                    WorkLayer.WriteText($"25% chance of success".PadCenter(boxSizeX - 2), 1, 13);

                    var putinBuddyBorderBox2 = (select == 2) ? squarePipe : squareLine;
                    WorkLayer.WriteText(putinBuddyBorderBox2, 0, 16);
                    WorkLayer.WriteText($"- {wep2.GetNaturalName()} -".PadCenter(boxSizeX - 2), 1, 17);
                    // This blank line keeps the bottom slot's rows lined up with the other two
                    // slots.
                    WorkLayer.WriteText($"".PadCenter(boxSizeX - 2), 1, 18);
                    WorkLayer.WriteText($"10% chance of success".PadCenter(boxSizeX - 2), 1, 19);
                }

                if(post == true)
                {
                    // The weapon is added only once, on the first result frame, and only after a
                    // winning roll.
                    if(postframes == 0 && spoils > 0)
                    {
                        var control = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                        ItemEntity ie = null;
                        // select decides the awarded weapon here; the same switch is repeated
                        // below for the text.
                        switch (select)
                        {
                            case 0:
                                ie = wep0; 
                                break;
                            case 1: 
                                ie = wep1; 
                                break;
                            case 2: 
                                ie = wep2; 
                                break;
                        }
                        control.GetItems().Add(ie);
                    }
                    if(spoils > 0)
                    {
                        WorkLayer.WriteText($"- You Win -".PadCenter(boxSizeX), 0, 4);

                        ItemEntity ie = null;
                        switch (select)
                        {
                            case 0:
                                ie = wep0;
                                break;
                            case 1:
                                ie = wep1;
                                break;
                            case 2:
                                ie = wep2;
                                break;
                        }
                        WorkLayer.WriteText($"{ie.GetNaturalName()}".PadCenter(boxSizeX), 0, 6);
                    }
                    else WorkLayer.WriteText($"- Didn't happen -".PadCenter(boxSizeX), 0, 4);

                    if (postframes == 1)
                    {
                        // Win and loss each get their own bloop on the second result frame.
                        if (spoils > 0) BloopLogic.FireBloop("797:378:3:109:4:633:4:2:3:3:2");
                        else BloopLogic.FireBloop("137:-304:0:235:0:-95:2:1:2:0:0");
                    }

                    postframes++;
                    // postframes reaches 33 on the 33rd result frame, which ends the program.
                    if (postframes > 32)
                    {
                        WorkLayer.FillLayer(' ');
                        _isExecuting = false;
                        ProcessResult();
                    }
                }

                // Input is read after drawing, so the result of Enter's roll appears on the next
                // frame.
                SendKey(scene);
            }
            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            var keyAttempt = scene.fn_input;
            switch (keyAttempt)
            {
                case null:
                    goto DONE;
                // Backspace is consumed with no effect; Left and Right fall through the switch and
                // are cleared the same way.
                case ConsoleKey.Backspace:
                    break;
                case ConsoleKey.Enter:
                    // Enter rolls only once; once post is set, further presses do nothing.
                    if(post == false)
                    {
                        post = true;
                        // One roll from 0 to 99 decides the wish: slot 0 wins below 35, slot 1
                        // below 25, and slot 2 below 10.
                        var winroll = Globals.IntemporalRandom.Next(100);
                        switch (select)
                        {
                            case 0:
                                if(winroll < 35) spoils = 69;
                                break;
                            case 1:
                                if (winroll < 25) spoils = 69;
                                break;
                            case 2:
                                if (winroll < 10) spoils = 69;
                                break;
                        }
                    }
                    break;

                case ConsoleKey.DownArrow:
                    // The highlight wraps: Down from slot 2 goes to 0, and Up from slot 0 goes to
                    // 2.
                    select++;
                    if (select > 2) select = 0;
                    SfxLogic.FireSfx("Menu_Move");
                    break;
                case ConsoleKey.UpArrow:
                    select--;
                    if (select < 0) select = 2;
                    SfxLogic.FireSfx("Menu_Move");
                    break;
            }

            // Each key read is cleared, so it acts only once.
            scene.fn_input = null;
        DONE:
            return;
        }

        public override void ProcessResult()
        {
            switch (ocx.ctx_ExecutionContext.result)
            {
                case 0:
                    break;
                default:
                    break;
            }
        }
    }
}
