/*
 * Shows a level-up screen where the player adds one of three stipulation cards to the current
 * battle. Init takes the cards from ValorSystem, counts the live enemies and draws the screen.
 * ProcessFrame then passes each frame's key to SendKey, which moves the selection, applies the
 * chosen card, redraws and clears the key. A skip button is offered only when no enemy remains or
 * the battle carries the Skippable valor fact. Every exit sets the result to 0, so ProcessResult
 * records zero damage.
 */
using StepBack.Game;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System.Linq;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_ValorUp : BorderlessMicroprogram
    {
        bool _isExecuting = false;

        /// <summary>
        /// Kept from Init so SendKey and ProcessResult can set the result and damage on the same
        /// context.
        /// </summary>
        OperationExecutionContext executionContext = null;
        OperationContext ocx;
        ScenePackage scene = null;
        Raster localRaster = null;
        CharLayer WorkLayer = null;
        public override int boxSizeX => 119;
        public override int boxSizeY => 17;
        public override bool isExecuting => _isExecuting;

        /// <summary>
        /// Indexed 0 to 2 by DrawUI and SendKey, so ValorSystem.GetCards must return at least three
        /// cards.
        /// </summary>
        ValorCard[] cards = null;

        /// <summary>
        /// Index of the highlighted card; it starts on the middle card and wraps between 0 and 2.
        /// </summary>
        int select = 1;
        /// <summary>
        /// True while the skip button is highlighted; it can only become true when enemiesLeft is
        /// 0.
        /// </summary>
        bool onCancel = false;

        /// <summary>
        /// Counts only the non-null slots of the enemy party; zero enables the skip button and the
        /// up and down keys.
        /// </summary>
        int enemiesLeft = 0;

        /// <summary>
        /// Places the box at column 0, row 1.
        /// </summary>
        public override Point? location => new Point(0, 1);
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            executionContext = _ocx.ctx_ExecutionContext;
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            cards = ValorSystem.GetCards();
            enemiesLeft = _ocx.ctx_Rationale.GameCtx.EnemyParty.Where(it => it != null).Count();
            if (FactsManager.IsSet($"{FactsManager.VALOR}_{ValorTemplates.Skippable}", ocx.ctx_Rationale)) enemiesLeft = 0; //unwinnable battles - like powergames/robot/skill,item,etc.

            // The screen is drawn once here so it is visible before the first key arrives.
            DrawUI(pck);
        }

        public void DrawUI(ScenePackage pck)
        {
            WorkLayer.FillLayer(' ');
            // Each card is 37 by 10 characters; the selected card gets the '╬' frame and the
            // others get '┼'.
            var cardSize = new Size(37, 10);
            var cardBorder = AsciiHelpers.GetFilled2dCharArrayWithBorder(cardSize.Width, cardSize.Height, ' ', '┼');
            var cardHManBorder = AsciiHelpers.GetFilled2dCharArrayWithBorder(cardSize.Width, cardSize.Height, ' ', '╬');

            var skipSize = new Size(50, 3);
            var skipBorder = AsciiHelpers.GetFilled2dCharArrayWithBorder(skipSize.Width, skipSize.Height, ' ', '┼');
            var skipHManBorder = AsciiHelpers.GetFilled2dCharArrayWithBorder(skipSize.Width, skipSize.Height, ' ', '╬');

            WorkLayer.WriteText("VALOR LEVEL UP -­> Add a stipulation card to the current battle instance", 23, 0);

            for (int i = 0; i < 3; i++)
            {
                // Cards sit 39 columns apart, at x 0, 39 and 78, so the third ends at column 114
                // inside the 119-wide box.
                int activeXOffset = i * cardSize.Width + 2 * i;
                var activeCard = cards[i];
                var elementColors = ColorLogic.GetBattleSceneCharacterColors(activeCard.Element);

                var borderLocal = cardBorder;
                // Highlighting paints the four edges gray. The other cards get the same edges in
                // black, which also clears a previous highlight.
                if (select == i && !onCancel)
                {
                    borderLocal = cardHManBorder;
                    pck.ColorizeRegion(activeXOffset, 2, cardSize.Width, 1, ConsoleColor.Gray, ConsoleColor.White);
                    pck.ColorizeRegion(activeXOffset, 2 + cardSize.Height - 1, cardSize.Width, 1, ConsoleColor.Gray, ConsoleColor.White);
                    pck.ColorizeRegion(activeXOffset, 2, 1, cardSize.Height, ConsoleColor.Gray, ConsoleColor.White);
                    pck.ColorizeRegion(activeXOffset + cardSize.Width - 1, 2, 1, cardSize.Height, ConsoleColor.Gray, ConsoleColor.White);
                }
                else
                {
                    pck.ColorizeRegion(activeXOffset, 2, cardSize.Width, 1, ConsoleColor.Black, ConsoleColor.White);
                    pck.ColorizeRegion(activeXOffset, 2 + cardSize.Height - 1, cardSize.Width, 1, ConsoleColor.Black, ConsoleColor.White);
                    pck.ColorizeRegion(activeXOffset, 2, 1, cardSize.Height, ConsoleColor.Black, ConsoleColor.White);
                    pck.ColorizeRegion(activeXOffset + cardSize.Width - 1, 2, 1, cardSize.Height, ConsoleColor.Black, ConsoleColor.White);
                }

                WorkLayer.WriteText(borderLocal, activeXOffset, 2);
                WorkLayer.WriteText(activeCard.Name, activeXOffset + 2, 3);
                // The name is colored through ColorGrid, so the package's VirtualX and VirtualY
                // are added, while the edge colors above use coordinates local to the package.
                ColorGrid.ColorizeRegion(pck.VirtualX + activeXOffset + 2, pck.VirtualY + 3, cardSize.Width - 4, 1, elementColors.Item1, elementColors.Item2);

                // The description panel is 35 by 4 and fills rows 4 to 7, inside the card's
                // border.
                ConsoleTextPanel desc = new ConsoleTextPanel(cardSize.Width - 2, cardSize.Height - 6, activeCard.Description, ' ', 0);
                WorkLayer.WriteText(desc.GetRaster(), activeXOffset + 1, 4);

                List<string> rewards = new List<string>();
                // The materials line is added only when above zero, then one line per item,
                // written from row 8.
                if (activeCard.Materials > 0) rewards.Add($"• {activeCard.Materials}♦");

                foreach (var itm in activeCard.Items)
                    rewards.Add("• " + itm.Name);

                var rewardsText = string.Join(Environment.NewLine, rewards);
                WorkLayer.WriteText(rewardsText, activeXOffset + 2, 8);
            }

            // The skip box covers columns 32 to 81 and rows 13 to 15; with enemies left, only the
            // hint text is written at the same spot.
            if (enemiesLeft == 0)
            {
                var skipBorderLocal = skipBorder;
                if (onCancel)
                {
                    skipBorderLocal = skipHManBorder;
                    pck.ColorizeRegion(32, 13, skipSize.Width, 1, ConsoleColor.DarkGray, ConsoleColor.White);
                    pck.ColorizeRegion(32, 13 + skipSize.Height - 1, skipSize.Width, 1, ConsoleColor.DarkGray, ConsoleColor.White);
                    pck.ColorizeRegion(32, 13, 1, skipSize.Height, ConsoleColor.DarkGray, ConsoleColor.White);
                    pck.ColorizeRegion(32 + skipSize.Width - 1, 13, 1, skipSize.Height, ConsoleColor.DarkGray, ConsoleColor.White);
                }
                else
                {
                    pck.ColorizeRegion(32, 13, skipSize.Width, 1, ConsoleColor.Black, ConsoleColor.White);
                    pck.ColorizeRegion(32, 13 + skipSize.Height - 1, skipSize.Width, 1, ConsoleColor.Black, ConsoleColor.White);
                    pck.ColorizeRegion(32, 13, 1, skipSize.Height, ConsoleColor.Black, ConsoleColor.White);
                    pck.ColorizeRegion(32 + skipSize.Width - 1, 13, 1, skipSize.Height, ConsoleColor.Black, ConsoleColor.White);
                }

                WorkLayer.WriteText(skipBorderLocal, 32, 13);
                WorkLayer.WriteText("Continue without a stipulation", 41, 14);
            }
            else
            {
                WorkLayer.WriteText("Select a stipulation to continue", 41, 14);
            }
        }

        /// <summary>
        /// Input is handled only while executing; after Enter or Backspace the last raster is still
        /// returned.
        /// </summary>
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting)
            {
                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Every branch ends in a redraw and a cleared key, so each key press acts once.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:
                    // Enter always closes with result 0, so the ProcessResult call below sets
                    // damage to 0.
                    _isExecuting = false;
                    executionContext.result = 0;
                    ProcessResult();
                    if (onCancel)
                    {
                        SfxLogic.FireSfx("Menu_Action");
                    }
                    else
                    {
                        // The skip choice applies no card; a card is applied only when the card
                        // row was active.
                        var card = cards[select];
                        if (card.HighStakes)
                        {
                            SfxLogic.FireSfx("ValorChoiceHigh");
                            // For a high-stakes card, the intensity raise, background change and
                            // battle refresh go into the transition's payload instead of running
                            // at once.
                            ActionFactory.RequestTransition(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_HalfWormHole", ctx_payload = new Action(() => {
                                int enemyIntensity = ocx.ctx_Rationale.GameCtx.EnemyIntensity;
                                // Intensity is raised to at least 3 and never lowered, and the
                                // music is updated only when it was raised.
                                if (enemyIntensity < 3)
                                {
                                    ocx.ctx_Rationale.GameCtx.EnemyIntensity = 3;
                                    MusicLogic.UpdateMusic(ocx.ctx_Rationale);
                                }
                                if (card.Background != null)
                                    SB.SetBackground(card.Background);

                                BattleSceneController.BattleForceUpdate(ocx.ctx_Rationale, true);
                            }) }, false);
                            
                        }
                        else
                        {
                            // Low-stakes cards change the background at once, without a
                            // transition.
                            if (card.Background != null)
                                SB.SetBackground(card.Background);

                            SfxLogic.FireSfx("ValorChoiceLow");
                        }
                        
                        // The card is appended straight away in both cases, apart from the
                        // transition.
                        ValorSystem.AppendCard(card, ocx);
                    }
                    break;
                case ConsoleKey.Backspace:
                    // Backspace leaves without a card, whether or not enemies remain.
                    _isExecuting = false;
                    executionContext.result = 0;
                    ProcessResult();
                    SfxLogic.FireSfx("Menu_Back");
                    break;
                case ConsoleKey.UpArrow:
                case ConsoleKey.DownArrow:
                    // There are only two rows, so up and down both just toggle between the cards
                    // and the skip button.
                    if (enemiesLeft == 0)
                    {
                        onCancel = !onCancel;
                        SfxLogic.FireSfx("Menu_Move");
                    }
                    break;
                case ConsoleKey.LeftArrow:
                    if (onCancel) break;
                    // Wraps around, e.g. left from card 0 goes to card 2; the key is ignored while
                    // the skip button is highlighted.
                    select--;
                    if (select < 0)
                        select = 2;
                    SfxLogic.FireSfx("Menu_Move");
                    break;
                case ConsoleKey.RightArrow:
                    if (onCancel) break;
                    select++;
                    if (select > 2)
                        select = 0;
                    SfxLogic.FireSfx("Menu_Move");
                    break;
            }
            DrawUI(scene);
            scene.fn_input = null;
        }

        /// <summary>
        /// Copies a nonzero result into damage and maps null or zero to zero damage; SendKey sets
        /// the result to 0 before each call.
        /// </summary>
        public override void ProcessResult()
        {
            if (executionContext.result == null || executionContext.result == 0)
            {
                executionContext.damage = 0;
                return;
            }

            executionContext.damage = executionContext.result.Value;
        }
    }
}
