/*
 * Runs a three-box fortune draw one frame at a time. Init fills three card lists once. Each
 * ProcessFrame call then redraws the boxes and reads one key through SendKey. Arrow keys move the
 * highlight between boxes, and Enter takes one card from the highlighted box and switches to the
 * result phase. In that phase the card is applied on the first frame and a sound plays on the
 * second; after 33 result frames the layer is cleared, isExecuting turns false and ProcessResult
 * runs. Init must run before ProcessFrame, because it creates the layer that ProcessFrame writes
 * to and returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    class MP_BonusValorPowerFortune : Microprogram
    {
        /// <summary>
        /// Set by Init and cleared when the result phase ends; ProcessFrame draws and reads input
        /// only while it is true.
        /// </summary>
        private bool _isExecuting = false;

        private OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;
        private readonly int cooldownDefault = 3;
        private int cooldown = 0;

        /// <summary>
        /// False while a box is being chosen. Enter sets it, after which the boxes are no longer
        /// drawn and the picked card is shown.
        /// </summary>
        private bool post = false;
        /// <summary>
        /// Counts result frames: at 0 the card is applied, at 1 the sound plays, and the program
        /// stops once the count passes 32.
        /// </summary>
        private int postframes = 0;

        /// <summary>
        /// Index of the highlighted box, 0 to 2; it starts on the middle box and wraps at both
        /// ends.
        /// </summary>
        private int select = 1;

        /// <summary>
        /// Border art for an unselected box (┼) and a selected one (╬), both built once in Init.
        /// </summary>
        char[][] squareLine = null;
        char[][] squarePipe = null;

        /// <summary>
        /// Cards shown in the left, middle and right boxes; Init fills each list, then reshuffles
        /// it.
        /// </summary>
        List<FortuneCard> box0 = new List<FortuneCard>();
        List<FortuneCard> box1 = new List<FortuneCard>();
        List<FortuneCard> box2 = new List<FortuneCard>();

        /// <summary>
        /// Card chosen by Enter; it stays null until then and is read only in the result phase.
        /// </summary>
        FortuneCard GottenCard = null;

        public override int boxSizeX => 71;
        public override int boxSizeY => 19;

        public override bool isExecuting => _isExecuting;

        static public int spoils = 0;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;

            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            squareLine = AsciiHelpers.GetFilled2dCharArrayWithBorder(23, 15, ' ', '┼');
            squarePipe = AsciiHelpers.GetFilled2dCharArrayWithBorder(23, 15, ' ', '╬');

            BloopLogic.FireBloop("209:-674:1:65:1:-299:2:1:5:0:0");

            // BOX 0 GENERATION
            var homieCards = FortuneCard.GetCards(0).OrderBy(it => Globals.IntemporalRandom.Next());

            // Take(4) keeps up to four cards of the shuffled pool, or fewer if GetCards returns
            // fewer. Two item cards follow, for six cards in all when the pool is large enough.
            box0.AddRange(homieCards.Take(4));

            for (int i = 0; i < 2; i++)
            {
                var firmwareEnemy = BattleWorkFlow.GetHistoricalFirmwareEnemy(ocx.ctx_Rationale);
                // Each item card comes from its own enemy lookup. When the result is null, isn't a
                // CharacterEntity or carries nothing, the card offers ItemTemplates.Branch
                // instead.
                var item = (firmwareEnemy as CharacterEntity)?.Carry ?? ItemTemplates.Branch;
                box0.Add(MakeItemCard(item));
            }

            // Shuffling again mixes the item cards in among the drawn cards instead of leaving
            // them at the end.
            box0 = box0.OrderBy(it => Globals.IntemporalRandom.Next()).ToList();

            // BOX 1 GENERATION
            var kernelCards = FortuneCard.GetCards(1).OrderBy(it => Globals.IntemporalRandom.Next());

            // The middle box repeats the pattern with five drawn cards and three item cards, up to
            // eight in all.
            box1.AddRange(kernelCards.Take(5));

            for (int i = 0; i < 3; i++)
            {
                var kernelEnemy = BattleWorkFlow.GetHistoricalFirmwareEnemy(ocx.ctx_Rationale);
                var item = (kernelEnemy as CharacterEntity)?.Carry ?? ItemTemplates.Branch;
                box1.Add(MakeItemCard(item));
            }

            box1 = box1.OrderBy(it => Globals.IntemporalRandom.Next()).ToList();

            // BOX 2 GENERATION
            var paradoxCards = FortuneCard.GetCards(2).OrderBy(it => Globals.IntemporalRandom.Next());

            // The right box takes six drawn cards and three item cards, then one more item card
            // below.
            box2.AddRange(paradoxCards.Take(6));

            for (int i = 0; i < 3; i++)
            {
                var paradoxEnemy = BattleWorkFlow.GetHistoricalFirmwareEnemy(ocx.ctx_Rationale);
                var item = (paradoxEnemy as CharacterEntity)?.Carry ?? ItemTemplates.Branch;
                box2.Add(MakeItemCard(item));
            }

            // The extra card holds the strongest enemy's carried item, or Branch when there is no
            // enemy or no item, so this box can reach ten cards.
            var strongestEnemy = BattleWorkFlow.GetHistoricalStrongestEnemy(ocx.ctx_Rationale);
            var strongestItem = strongestEnemy?.Carry ?? ItemTemplates.Branch;
            box2.Add(MakeItemCard(strongestItem));

            box2 = box2.OrderBy(it => Globals.IntemporalRandom.Next()).ToList();
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting)
            {
                WorkLayer.FillLayer(' ');

                if (post == false)
                {
                    WorkLayer.WriteText(("Select a Power Fortune").PadCenter(boxSizeX), 0, 0);
                    WorkLayer.WriteText(("Press ACTION to roll").PadCenter(boxSizeX), 0, 2);

                    var box0Border = (select == 0) ? squarePipe : squareLine;
                    WorkLayer.WriteText(box0Border, 0, 4);
                    // Cards are listed one per row from row 6, five columns in from the box's left
                    // edge; the boxes start at columns 0, 24 and 48.
                    for (int i = 0; i < box0.Count; i++) WorkLayer.WriteText(box0[i].stake, 5, 6 + i);
                    if (select == 0)
                    {
                        // The pointer row is picked at random on every frame, so the pointer jumps
                        // around the highlighted box. It does not decide the card; PickOne does
                        // that on Enter.
                        var pointerIndex = Globals.IntemporalRandom.Next(box0.Count);
                        WorkLayer.WriteText(">", 3, 6 + pointerIndex);
                    }

                    var box1Border = (select == 1) ? squarePipe : squareLine;
                    WorkLayer.WriteText(box1Border, 24, 4);
                    for (int i = 0; i < box1.Count; i++) WorkLayer.WriteText(box1[i].stake, 29, 6 + i);
                    if (select == 1)
                    {
                        var pointerIndex = Globals.IntemporalRandom.Next(box1.Count);
                        WorkLayer.WriteText(">", 27, 6 + pointerIndex);
                    }

                    var box2Border = (select == 2) ? squarePipe : squareLine;
                    WorkLayer.WriteText(box2Border, 48, 4);
                    for (int i = 0; i < box2.Count; i++) WorkLayer.WriteText(box2[i].stake, 53, 6 + i);
                    if (select == 2)
                    {
                        var pointerIndex = Globals.IntemporalRandom.Next(box2.Count);
                        WorkLayer.WriteText(">", 51, 6 + pointerIndex);
                    }
                }

                if (post == true)
                {
                    // The card is applied only on the first result frame; later frames just redraw
                    // the text.
                    if (postframes == 0)
                    {
                        var control = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                        // A card can carry an item, an action, or both. The item is added here
                        // only when the card has no action of its own.
                        if (GottenCard.item != null && GottenCard.act == null) control.GetItems().Add(GottenCard.item);
                        // Cards made by MakeItemCard add their item through this action.
                        GottenCard.act?.Invoke();
                    }
                    WorkLayer.WriteText("Fortune applied:".PadCenter(boxSizeX), 0, 4);
                    // An item card shows the item's name; any other card shows its stake text.
                    if (GottenCard.item != null)
                    {
                        WorkLayer.WriteText($"Obtained a '{GottenCard.item.GetNaturalName()}'".PadCenter(boxSizeX), 0, 7);
                    }
                    else
                    {
                        WorkLayer.WriteText(GottenCard.stake.PadCenter(boxSizeX), 0, 7);
                    }

                    // The sound waits for the second result frame, and a card marked bad gets a
                    // different bloop.
                    if (postframes == 1)
                    {
                        if (GottenCard.bad == true) BloopLogic.FireBloop("137:-304:0:235:0:-95:2:1:2:0:0");
                        else BloopLogic.FireBloop("797:378:3:109:4:633:4:2:3:3:2");
                    }

                    postframes++;
                    // postframes reaches 33 on the 33rd result frame, so the result stays on
                    // screen for 33 calls of ProcessFrame.
                    if (postframes > 32)
                    {
                        WorkLayer.FillLayer(' ');
                        _isExecuting = false;
                        ProcessResult();
                    }
                }

                // Input is read after drawing, so a key press changes what the next frame shows.
                SendKey(scene);
            }
            // The layer is returned even after the program has stopped; after the last frame it is
            // blank.
            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            var keyAttempt = scene.fn_input;
            switch (keyAttempt)
            {
                case null:
                    // No key is pending, so the reset below is skipped.
                    goto DONE;
                // Backspace and the vertical arrows are consumed with no effect.
                case ConsoleKey.Backspace:
                    break;
                case ConsoleKey.UpArrow:
                    break;
                case ConsoleKey.DownArrow:
                    break;
                case ConsoleKey.Enter:
                    // Enter only acts in the choosing phase; later presses are consumed and
                    // ignored.
                    if (post == false)
                    {
                        post = true;
                        switch (select)
                        {
                            case 0:
                                GottenCard = box0.PickOne();
                                break;
                            case 1:
                                GottenCard = box1.PickOne();
                                break;
                            case 2:
                                GottenCard = box2.PickOne();
                                break;
                        }
                    }
                    break;
                case ConsoleKey.RightArrow:
                    // The highlight wraps: Right from box 2 goes to 0, and Left from box 0 goes to
                    // 2.
                    select++;
                    if (select > 2) select = 0;
                    SfxLogic.FireSfx("Menu_Move");
                    break;
                case ConsoleKey.LeftArrow:
                    select--;
                    if (select < 0) select = 2;
                    SfxLogic.FireSfx("Menu_Move");
                    break;
            }
            // Every key that reaches this point is cleared, so it is read only once.
            scene.fn_input = null;
        DONE:
            return;
        }

        // special card for an item
        static internal FortuneCard MakeItemCard(ItemEntity ie)
        {
            // Builds a card whose stake is the item's name and whose action adds the item to the
            // control entity's items.
            FortuneCard fortuneCard = new FortuneCard()
            {
                item = ie,
                stake = ie.GetNaturalName(),
            };

            // The lambda reads fortuneCard.item and the control entity when it is invoked, not
            // when the card is built.
            fortuneCard.act = () =>
            {
                var control = SB.Rationale.GameCtx.GetControlEntity();
                control.GetItems().Add(fortuneCard.item);
            };

            return fortuneCard;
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
