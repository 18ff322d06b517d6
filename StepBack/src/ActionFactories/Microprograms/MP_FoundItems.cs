/*
 * Shows a "found items" pane. It first shows a short glyph intro, then reveals the items one per
 * ten frames with sound effects. It adds a one-time materials bonus to the rationale state's facts
 * and finally waits for Enter. Init must run first: it builds the layer, reads the items and
 * starts the music. Each ProcessFrame call then advances the animation and polls input through
 * SendKey, and ProcessResult clears the executing flag.
 */
using System;
using StepBack.Game.Items;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_FoundItems : Microprogram
    {
        private bool _isExecuting = false;
        private OperationContext ocx = null;
        private ScenePackage scene = null;

        private Raster localRaster = null;
        private CharLayer WorkLayer = null;

        /// <summary>
        /// Intro countdown in frames; the glyph is drawn while the decremented value is 3 or more,
        /// so 17 of the 20 intro frames draw it.
        /// </summary>
        private int preStart = 20;
        private Models.Glyph bonusGlyph = null;

        private int frame = 0;
        private StepBack.WorldEmulator.ItemEntity[] items = null;

        /// <summary>
        /// Fixed per instance: Next(69) yields 0 to 68, so the bonus is 105 to 173.
        /// </summary>
        private int bonus = 105 + Globals.IntemporalRandom.Next(69);

        private bool readyToLeave = false;

        public override int boxSizeX => 60;
        public override int boxSizeY => 20;
        public override bool isExecuting => _isExecuting;

        /// <summary>
        /// ctx.inputPayload must be ItemEntity[]!
        /// </summary>
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            this.ocx = _ocx;
            this.scene = pck;

            _isExecuting = true;

            // create pane
            localRaster = new Raster(boxSizeX, boxSizeY);


            // BG layer
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            items = ocx.ctx_ExecutionContext.inputPayload as StepBack.WorldEmulator.ItemEntity[];
            // Falls back to a single placeholder item so the list still has one line to show.
            if (items == null) items = new ItemEntity[] { StepBack.Game.Items.ItemTemplates.Nothing };

            bonusGlyph = new Models.Glyph("FOUND");

            MusicLogic.PlayMusic("BonusFound");
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result already set on the execution context ends the pane at once, skipping the
            // animation.
            if (isExecuting && ocx.ctx_ExecutionContext.result != null)
            {
                ProcessResult();
                return WorkLayer.GetRaster();
            }
            else if (isExecuting)
            {
                // sends to SendKey output
                if (preStart > 0)
                {
                    preStart--;
                    if (preStart >= 3)
                    {
                        // draw "found" glyph
                        int gx = (WorkLayer.Width / 2) - (bonusGlyph.size.Width / 2);
                        int gy = (WorkLayer.Height / 2) - (bonusGlyph.size.Height / 2);
                        WorkLayer.DrawGlyph(bonusGlyph, gx, gy, flattenTransparency: false);
                    }
                }
                else
                {
                    WorkLayer.FillLayer();

                    WorkLayer.WriteText($"Found the following items:", 2, 2);

                    // materials bonus
                    if (frame == 0) ocx.ctx_Rationale.State.Facts.Materials += bonus;

                    for (int i = 0; i < items.Length; i++)
                    {
                        // Item i sounds at frame 10+10i and is written from the next frame on.
                        // With two items, the sounds play at frames 10 and 20 on rows 4 and 5, the
                        // coins at 30, 35 and 40, and the bonus text appears from frame 41.
                        int k = 10 + (i * 10);

                        if (frame == k) SfxLogic.FireSfx("Text_Item");
                        if (frame > k) WorkLayer.WriteText($"- {items[i].GetNaturalName()}", 2, 4 + i);
                    }

                    if (frame == 10 + (items.Length * 10)) SfxLogic.FireSfx("CoinGet");
                    if (frame == 15 + (items.Length * 10)) SfxLogic.FireSfx("CoinGet");
                    if (frame == 20 + (items.Length * 10))
                    {
                        SfxLogic.FireSfx("CoinGet");
                    }

                    if (frame > 30 + (items.Length * 10))
                    {
                        WorkLayer.WriteText($"------------------------------------", 2, 14);
                        WorkLayer.WriteText($"Bonus materials: +{bonus} ♦", 2, 16);

                        // Enter in SendKey is ignored until this flag is set.
                        readyToLeave = true;
                    }

                    frame++;

                    // Input is polled only during the list phase, so keys pressed during the intro
                    // are neither acted on nor cleared here.
                    SendKey(scene);
                }

                return WorkLayer.GetRaster();
            }
            else
            {
                // Once finished, the last drawn raster is returned unchanged.
                return WorkLayer.GetRaster();
            }
        }
        public override void SendKey(ScenePackage scene)
        {
            if (scene.fn_input is not null)
            {
                switch (scene.fn_input.Value)
                {
                    case ConsoleKey.Enter:
                        // process result
                        if (readyToLeave) ProcessResult();
                        break;

                    case ConsoleKey.RightArrow:
                    case ConsoleKey.LeftArrow:
                    case ConsoleKey.UpArrow:
                    case ConsoleKey.DownArrow:
                        break;
                }
            }

            // The key is cleared whatever it was, so one press is handled only once.
            scene.fn_input = null;
        }
        public override void ProcessResult()
        {
            _isExecuting = false;
        }
    }
}
