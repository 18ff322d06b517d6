/*
 * Runs a timed bonus betting screen on a 68x20 character layer. After a short intro that shows a
 * BONUS glyph, the player's Spoils plus a small random amount become the stake. The arrow keys
 * then move a selector around four bets laid out in a 2x2 grid. Each Enter settles the chosen bet
 * against its win chance, after which Bump shifts the prizes and odds and the timer gains time.
 * ProcessFrame drives each frame and ends the round by setting executionContext.result when money
 * drops below 1, passes maxmoney, the timer runs out or Backspace is pressed. On the next frame,
 * ProcessResult writes the money back to Spoils, so Init must run first to store the contexts and
 * build the layer everything else uses.
 */
using StepBack.Rendering.Sound;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using StepBack.Models;
using StepBack.ActionFactories;
using StepBack.ActionFactories.Microprograms;

namespace StepBack.Assets.Microprograms
{
    public class MP_BonusGOLD : Microprogram
    {
        /// <summary>
        /// Set true by Init and false by ProcessResult; once it is false, ProcessFrame only returns
        /// the layer.
        /// </summary>
        private bool _isExecuting = false;
        public override int boxSizeX => 68;
        public override int boxSizeY => 20;
        public override bool isExecuting => _isExecuting;
        OperationExecutionContext executionContext = null;

        ScenePackage scene = null;
        OperationContext ocx = null;

        Raster localRaster = null;
        CharLayer WorkLayer = null;

        /// <summary>
        /// Intro length in frames: the glyph shows while the decremented count is still at least 3,
        /// so 17 glyph frames are followed by 3 blank ones before play starts.
        /// </summary>
        int preStart = 20;
        Glyph bonusGlyph = null;

        bool roomGenerated = false;
        bool started = false;
        bool began = false;
        string counterDisplay = " ";
        /// <summary>
        /// Static, so it is shared by every instance; it draws the starting bonus and settles each
        /// bet.
        /// </summary>
        public static Random RandomGen = new Random();
        /// <summary>
        /// Selected bet: 1 and 2 on the top row, 3 and 4 on the bottom; SendKey only ever moves it
        /// between these four values.
        /// </summary>
        private int location = 1;
        private int money = 0;
        /// <summary>
        /// Cap set once when the stake is fixed; money above it ends the round.
        /// </summary>
        private int maxmoney = 0;
        /// <summary>
        /// Time bar value, capped at 100; it only drains after the first bet, and each bet adds 7
        /// back.
        /// </summary>
        private int counter = 100;
        /// <summary>
        /// Counts frames after the first bet and is never reset, so once it passes 5, counter drops
        /// by one on every frame.
        /// </summary>
        private int delay = 0;

        /// <summary>
        /// Prize size and win chance for each of the four bets; Bump scales these doubles, and the
        /// int properties below round them for play and display.
        /// </summary>
        private double lowPrizeDouble = 1.0;
        private double lowPercentDouble = 0.95;
        private double smallPrizeDouble = 5.0;
        private double smallPercentDouble = 0.55;
        private double mediumPrizeDouble = 10.0;
        private double mediumPercentDouble = 0.25;
        private double bigPrizeDouble = 50.0;
        private double bigPercentDouble = 0.15;

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer, with ties to even; e.g. after one bet
        /// lowPercentDouble is 0.95 * 0.985 = 0.93575, so 93.575 is used and shown as 94.
        /// </summary>
        private int lowPrize { get => Convert.ToInt32(lowPrizeDouble); }
        private int lowPercent { get => Convert.ToInt32(lowPercentDouble * 100); }
        
        private int smallPrize { get => Convert.ToInt32(smallPrizeDouble); }
        private int smallPercent { get => Convert.ToInt32(smallPercentDouble * 100); }
        
        private int mediumPrize { get => Convert.ToInt32(mediumPrizeDouble); }
        private int mediumPercent { get => Convert.ToInt32(mediumPercentDouble * 100); }
        
        private int bigPrize { get => Convert.ToInt32(bigPrizeDouble); }
        private int bigPercent { get => Convert.ToInt32(bigPercentDouble * 100); }
        /// <summary>
        /// Applied after each bet: the two safer bets pay more but win less often, and the two
        /// riskier ones pay a little more and win more often. After one call, big 50 * 1.006 = 50.3
        /// still rounds to 50, and 0.15 * 1.01 = 0.1515 still shows 15%, so several bets pass
        /// before the rounded values change.
        /// </summary>
        public void Bump()
        {
            lowPrizeDouble *= 1.024;
            smallPrizeDouble *= 1.018;
            mediumPrizeDouble *= 1.012;
            bigPrizeDouble *= 1.006;

            lowPercentDouble *= 0.985;
            smallPercentDouble *= 0.99;
            mediumPercentDouble *= 1.005;
            bigPercentDouble *= 1.01;
        }

        /// <summary>
        /// Stores the contexts and package that ProcessFrame, SendKey and ProcessResult read later,
        /// and builds the layer they draw on.
        /// </summary>
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;
            
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);
            bonusGlyph = new Glyph("BONUS");

            // The rationale is switched to the WORLD context before the background package is
            // built, so that package carries it.
            ocx.ctx_Rationale = SB.Rationale;
            ocx.ctx_Rationale.State.Context = GameContext.WORLD;
            ActionFactories.ActionFactory.SetAnimatedBackground(new ScenePackage
                {
                    Raster = Game.GameEngine.Background_SubRaster,
                    Name = "BG_Bonus_GOLD",
                    ctx_rationale = ocx.ctx_Rationale
                }
            );
            
            MusicLogic.StopMusic();
            MusicLogic.PlayMusic("BonusGOLD");
        }

        /// <summary>
        /// Each call advances one frame and returns the layer's chars; a result set during one
        /// frame is only acted on at the start of the next call.
        /// </summary>
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if(isExecuting && executionContext.result != null)
            {
                ProcessResult();
                return WorkLayer.GetRaster();
            }

            if(isExecuting)
            {
                if (preStart > 0)
                {
                    // Every intro frame starts blank, so the glyph is visible only while preStart
                    // is at least 3.
                    WorkLayer.FillLayer(' ');
                    preStart -= 1;
                    if(preStart >= 3)
                    {
                        // Centres the glyph by subtracting half its size from half the layer's
                        // size.
                        int X = WorkLayer.Width / 2 - bonusGlyph.size.Width / 2;
                        int Y = WorkLayer.Height / 2 - bonusGlyph.size.Height / 2;
                        WorkLayer.DrawGlyph(bonusGlyph, X, Y, false);
                    }
                    return WorkLayer.GetRaster();
                }
                if (!started)
                {
                    // Runs once, after the intro: the stake is the current Spoils plus 0 to 24
                    // from Next(25).
                    money = money + ocx.ctx_Rationale.State.Facts.Spoils + RandomGen.Next(25);
                    // A stake under 420 gets a fixed cap of 1000, otherwise the cap is double the
                    // stake; e.g. 300 caps at 1000 and 600 caps at 1200.
                    if (money < 420) maxmoney = 1000; else maxmoney = money * 2;
                    started = true;
                }
                // Ends the round once the stake is gone, including a stake of 0 on the first
                // frame; ProcessResult later raises a negative amount to 0.
                if (money < 1)
                {
                    executionContext.result = money;
                    return WorkLayer.GetRaster();
                }
                // Running out of time or passing the cap ends the round with the current money.
                if (counter < 1 || money > maxmoney)
                {
                    executionContext.result = money;
                    return WorkLayer.GetRaster();
                }
                // Draws the static screen once; later frames only overwrite the text areas, so the
                // selector corners stay in place.
                if (!roomGenerated)
                {
                    WorkLayer.FillLayer(' ');

                    Glyph txtLowPrice = new Glyph("GOLD");
                    WorkLayer.DrawGlyph(txtLowPrice, 0, 1, false);
                    MoveSelector();

                    roomGenerated = true;
                }

                // Blanks the money area first, so a shorter number leaves no leftover digits.
                WorkLayer.WriteText($"              ", 4, 0, false);
                WorkLayer.WriteText($"♦{money}", 4, 0, false);

                writeWords();

                // Maps counter to a nine-cell bar with one filled block per 10 points; below 20 it
                // shows a single light block.
                if (counter >= 100) counterDisplay = "▓▓▓▓▓▓▓▓▓";
                else if (counter >= 90) counterDisplay = "▓▓▓▓▓▓▓▓ ";
                else if (counter >= 80) counterDisplay = "▓▓▓▓▓▓▓  ";
                else if (counter >= 70) counterDisplay = "▓▓▓▓▓▓   ";
                else if (counter >= 60) counterDisplay = "▓▓▓▓▓    ";
                else if (counter >= 50) counterDisplay = "▓▓▓▓     ";
                else if (counter >= 40) counterDisplay = "▓▓▓      ";
                else if (counter >= 30) counterDisplay = "▓▓       ";
                else if (counter >= 20) counterDisplay = "▓        ";
                else if (counter >= 10) counterDisplay = "░        ";
                else if (counter < 10) counterDisplay = "░        ";

                // Time only drains after the first Enter sets began, and then only once delay
                // exceeds 5 frames.
                if (began)
                {
                    delay++;
                    if (delay > 5)
                    {
                        counter--;
                    }
                }
                WorkLayer.WriteText("TIME : " + counterDisplay, 45, 0, false);

                // Input is read from the package stored by Init, not from the pck passed to this
                // call.
                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Up and down swap rows, left and right swap columns, and a key that would leave the grid
        /// does nothing. The two ifs in each case cannot chain, because the new location never
        /// matches the second test.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.UpArrow:
                    if(location == 3)
                    {
                        location = 1;
                        MoveSelector();
                    }
                    if (location == 4)
                    {
                        location = 2;
                        MoveSelector();
                    }
                    break;
                case ConsoleKey.DownArrow:
                    if (location == 1)
                    {
                        location = 3;
                        MoveSelector();
                    }
                    if (location == 2)
                    {
                        location = 4;
                        MoveSelector();
                    }
                    break;
                case ConsoleKey.LeftArrow:
                    if (location == 2)
                    {
                        location = 1;
                        MoveSelector();
                    }
                    if (location == 4)
                    {
                        location = 3;
                        MoveSelector();
                    }
                    break;
                case ConsoleKey.RightArrow:
                    if (location == 1)
                    {
                        location = 2;
                        MoveSelector();
                    }
                    if (location == 3)
                    {
                        location = 4;
                        MoveSelector();
                    }
                    break;
                case ConsoleKey.Enter:
                    executeMoney();
                    Bump();
                    // Each bet adds 7 time points up to 100, unless counter is 3 or below; e.g. 95
                    // becomes 100 and 50 becomes 57.
                    if (counter > 3) counter += 7;
                    if (counter > 100) counter = 100;
                    began = true;
                    break;
                case ConsoleKey.Backspace:
                    // Cashes out: the round ends with the current money on the next frame.
                    executionContext.result = money;
                    break;
                default:
                    break;
            }
            // Clearing the input makes each key press act only once.
            scene.fn_input = null;
        }

        /// <summary>
        /// Each label is padded to 15 chars so a shorter new text fully covers the old one; the
        /// positions sit inside the four quadrants the selector marks.
        /// </summary>
        private void writeWords()
        {
            string lowf = $"+/-{lowPrize} {lowPercent}%";
            WorkLayer.WriteText(lowf.PadRight(15, ' '), 10, 5, false);
            string midf = $"+/-{smallPrize} {smallPercent}%";
            WorkLayer.WriteText(midf.PadRight(15, ' '), 48, 5, false);
            string midL = $"+/-{mediumPrize} {mediumPercent}%";
            WorkLayer.WriteText(midL.PadRight(15, ' '), 10, 14, false);
            string high = $"+/-{bigPrize} {bigPercent}%";
            WorkLayer.WriteText(high.PadRight(15, ' '), 48, 14, false);
        }

        /// <summary>
        /// A draw of 0 to 99 below the percent wins, so a percent of 94 wins on 94 of the 100
        /// values. A loss subtracts the same prize, which can push money below zero.
        /// </summary>
        private void executeMoney()
        {
            if (location == 1)
            {
                if (RandomGen.Next(100) < lowPercent)
                {
                    SfxLogic.FireSfx("CoinGet");
                    money += lowPrize;
                }
                else
                {
                    SfxLogic.FireSfx("Damage");
                    money -= lowPrize;
                }
            }
            if (location == 2)
            {
                if (RandomGen.Next(100) < smallPercent)
                {
                    SfxLogic.FireSfx("CoinGet");
                    money += smallPrize;
                }
                else
                {
                    SfxLogic.FireSfx("Damage");
                    money -= smallPrize;
                }
            }
            if (location == 3)
            {
                if (RandomGen.Next(100) < mediumPercent)
                {
                    SfxLogic.FireSfx("CoinGet");
                    money += mediumPrize;
                }
                else
                {
                    SfxLogic.FireSfx("Damage");
                    money -= mediumPrize;
                }
            }
            if (location == 4)
            {
                if (RandomGen.Next(100) < bigPercent)
                {
                    SfxLogic.FireSfx("CoinGet");
                    money += bigPrize;
                }
                else
                {
                    SfxLogic.FireSfx("Damage");
                    money -= bigPrize;
                }
            }
        }

        /// <summary>
        /// Erases every '@' on the layer, then puts one at each corner of the chosen quadrant and
        /// plays a move sound; this also runs when the screen is first drawn.
        /// </summary>
        public void MoveSelector()
        {
            char[][] render = WorkLayer.GetRaster();
            for (int i = 0; i < WorkLayer.Height; i++)
            {
                for (int j = 0; j < WorkLayer.Width; j++)
                    if (render[i][j] == '@')
                        WorkLayer.WriteText(" ", j, i, false);
            }
            if (location == 1)
            {
                SfxLogic.FireSfx("World_Move");
                WorkLayer.WriteText("@", 2, 1, false);
                WorkLayer.WriteText("@", 28, 1, false);
                WorkLayer.WriteText("@", 2, 9, false);
                WorkLayer.WriteText("@", 28, 9, false);
            }
            if (location == 2)
            {
                SfxLogic.FireSfx("World_Move");
                WorkLayer.WriteText("@", 38, 1, false);
                WorkLayer.WriteText("@", 64, 1, false);
                WorkLayer.WriteText("@", 38, 9, false);
                WorkLayer.WriteText("@", 64, 9, false);
            }
            if (location == 3)
            {
                SfxLogic.FireSfx("World_Move");
                WorkLayer.WriteText("@", 2, 10, false);
                WorkLayer.WriteText("@", 28, 10, false);
                WorkLayer.WriteText("@", 2, 18, false);
                WorkLayer.WriteText("@", 28, 18, false);
            }
            if (location == 4)
            {
                SfxLogic.FireSfx("World_Move");
                WorkLayer.WriteText("@", 38, 10, false);
                WorkLayer.WriteText("@", 64, 10, false);
                WorkLayer.WriteText("@", 38, 18, false);
                WorkLayer.WriteText("@", 64, 18, false);
            }
        }

        /// <summary>
        /// Stops execution and writes the money into Spoils, floored at 0. It restores the world
        /// foreground, colours and music unless MP_BonusSelector.inSelector is set.
        /// </summary>
        public override void ProcessResult()
        {
            _isExecuting = false;
            if (money < 0) money = 0;
            ocx.ctx_Rationale.State.Facts.Spoils = Convert.ToInt32(money);
            if (!ActionFactories.Microprograms.MP_BonusSelector.inSelector)
            {
                ActionFactories.ActionFactory.SetAnimatedForeground(new ScenePackage
                {
                    Raster = Game.GameEngine.Foreground_SubRaster,
                    Name = "SCENE_World",
                    ctx_rationale = ocx?.ctx_Rationale
                }
                );

                ColorLogic.UpdateColor(ocx?.ctx_Rationale);
                MusicLogic.UpdateMusic(ocx?.ctx_Rationale, false);
            }
        }
    }
}
