/*
 * Runs a roulette minigame inside a fixed 72x18 character box, driven one frame at a time by
 * ProcessFrame through three states: Betting, then Spinning, then Result. During Betting, SendKey
 * edits the selected row, the stake and the picked number. Enter calls StartSpin, which takes the
 * stake from the player's Spoils and starts an animation. UpdateSpin slows the wheel until
 * FinishSpin reads the slot under the pointer and CalculateWinnings sets the payout. After a
 * countdown, UpdateResult credits the payout and ProcessResult restores the world scene.
 */
using StepBack.Rendering;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using System;
using System.Collections.Generic;

namespace StepBack.ActionFactories.Microprograms
{
    public class MP_BonusRoulette : Microprogram
    {
        // Game States
        private enum GameState { Betting, Spinning, Result }
        /// <summary>
        /// The state machine only moves forward: Betting to Spinning in StartSpin, then Spinning to
        /// Result in FinishSpin. Leaving happens only by clearing _isExecuting.
        /// </summary>
        private GameState currentState = GameState.Betting;
        
        // Bet Selection
        private int selectedRow = 0;       // 0: Amount, 1-5: Bets
        private int stake = 10;
        private enum BetType { Red, Black, Even, Odd, Number }
        private BetType betType = BetType.Red;
        /// <summary>
        /// Null until the player first presses LEFT or RIGHT on the number row; StartSpin refuses a
        /// number bet while it is still null.
        /// </summary>
        private int? specificNumber = null;
        
        // Internal Logic
        private StepBack.WorldEmulator.OperationContext ocx;
        private ScenePackage scene;
        private StepBack.Rendering.Raster localRaster;
        private StepBack.Rendering.CharLayer WorkLayer;
        private bool _isExecuting;
        
        public override int boxSizeX => 72;
        public override int boxSizeY => 18;
        public override bool isExecuting => _isExecuting;

        // Roulette Data
        private enum RouletteColor { Green, Red, Black }
        private struct RouletteSlot
        {
            public int Number;
            public RouletteColor Color;
        }
        
        private List<RouletteSlot> wheel;
        private System.Random rng;
        /// <summary>
        /// Measured in slots, not characters: the integer part is the wheel index shown under the
        /// pointer, and it stays in the range 0 up to the wheel size.
        /// </summary>
        private double spinPosition; // Float for smooth animation
        private double spinSpeed;
        private int spinDuration;
        /// <summary>
        /// Frames left before the result screen closes and the payout is credited.
        /// </summary>
        private int resultTimer;
        private int lastNumber;
        private RouletteColor lastColor;
        /// <summary>
        /// Gross payout including the returned stake, because the stake is already deducted when
        /// the spin starts; zero means a loss.
        /// </summary>
        private int winAmount;
        
        // UI Constants
        private const int MAX_ROWS = 6; // Stake + 5 Bet types
        /// <summary>
        /// For example, a stake of 10 on red with 100 chips drops the chips to 90 at spin time; a
        /// red result pays 30, ending at 120.
        /// </summary>
        private const int EVEN_ODDS_PAYOUT = 3; // 2x + stake = 3x (Red/Black/Even/Odd)
        /// <summary>
        /// This value is reused beyond payouts: it is the frame count of the spin's slowdown phase,
        /// the chip floor given in Init, and the middle step size for stake changes.
        /// </summary>
        private const int NUMBER_PAYOUT = 50;   // Single Number

        public override void Init(StepBack.WorldEmulator.OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;
            localRaster = new StepBack.Rendering.Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<StepBack.Rendering.CharLayer>();
            WorkLayer.ResetLayer();
            
            // Seeded from the shared random source, so each session gets its own sequence of
            // spins.
            rng = new System.Random(Globals.IntemporalRandom.Next());
            wheel = BuildWheel();
            
            // Default stake
            int money = ocx?.ctx_Rationale?.State?.Facts?.Spoils ?? 0;
            if (money < 10) 
            {
                money = NUMBER_PAYOUT; 
                if (ocx?.ctx_Rationale?.State?.Facts != null) ocx.ctx_Rationale.State.Facts.Spoils = NUMBER_PAYOUT;
            }
            // Starts at the minimum bet of 10, unless the player has less than that.
            stake = System.Math.Min(10, money);
            
            currentState = GameState.Betting;

            // Switch AI context if not in selector
            if (!MP_BonusSelector.inSelector)
            {
                // Outside the selector, the game runs against the global Rationale in WORLD
                // context, and ProcessResult later redraws the world scene from that same
                // rationale.
                ocx.ctx_Rationale = SB.Rationale;
                ocx.ctx_Rationale.State.Context = StepBack.WorldEmulator.GameContext.WORLD;
            }
            
            // Set Up Background
            ActionFactory.SetAnimatedBackground(new ScenePackage
            {
                Raster = StepBack.Game.GameEngine.Background_SubRaster,
                Name = "BG_JsPort_CIRCLE_SquareCircleRotate",
                ctx_rationale = ocx.ctx_Rationale,
            });

            // Set Music
            MidiLogic.PlayMidi("A_Necros.mid");

        }

        public override char[][] ProcessFrame(StepBack.WorldEmulator.OperationContext ocx, ScenePackage pck)
        {
            // Once finished, the last drawn raster is returned unchanged, so no further input or
            // state updates happen.
            if (!_isExecuting) return WorkLayer.GetRaster();
            
            WorkLayer.FillLayer(' ');
            
            // Header
            string title = "=== ROULETTE ===";
            // Centred by integer halving: (72 - 16) / 2 puts the title at column 28.
            WorkLayer.WriteText(title, (boxSizeX - title.Length) / 2, 1, false);
            
            switch (currentState)
            {
                case GameState.Betting:
                    DrawBettingInterface();
                    break;
                case GameState.Spinning:
                    // In the Spinning and Result states, the update runs before the draw, so each
                    // frame shows the state after that frame's step.
                    UpdateSpin();
                    DrawSpinning();
                    break;
                case GameState.Result:
                    UpdateResult();
                    DrawResult();
                    break;
            }
            
            // Input is read from the ScenePackage stored at Init, not from the pck argument, and
            // runs after drawing, so a key press appears on the next frame.
            SendKey(scene);
            return WorkLayer.GetRaster();
        }
        
        private void DrawBettingInterface()
        {
            int startY = 4;
            int midX = boxSizeX / 2;
           
            int money = ocx?.ctx_Rationale?.State?.Facts?.Spoils ?? 0;
            string balStr = $"Your Chips: {money} ♦  (Max Bet: {money} ♦)";
            
            // Text is centred on column 36 by subtracting half its length.
            WorkLayer.WriteText(balStr, midX - balStr.Length/2, startY);
            
            // Row 0: Stake
            bool isStakeSel = selectedRow == 0;
            string stakeLbl = "Bet Amount:";
            string stakeVal = $"< {stake} ♦ >"; // Display stake value
            
            WorkLayer.WriteText(stakeLbl, midX - 20, startY + 2);
            WorkLayer.WriteText(stakeVal, midX - 5, startY + 2);
            
            // The stake row is highlighted only while it is selected; otherwise both parts are
            // reset to plain colours, so no earlier highlight remains.
            if (isStakeSel)
            {
                 scene.ColorizeRegion(midX - 20, startY + 2, stakeLbl.Length, 1, ConsoleColor.Yellow, ConsoleColor.Black);
                 scene.ColorizeRegion(midX - 5, startY + 2, stakeVal.Length, 1, ConsoleColor.Black, ConsoleColor.White);
            }
            else
            {
                 scene.ColorizeRegion(midX - 20, startY + 2, stakeLbl.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                 scene.ColorizeRegion(midX - 5, startY + 2, stakeVal.Length, 1, ConsoleColor.Black, ConsoleColor.White);
            }
            
            // Row 1-5: Bets
            string[] betOptions = {
                $"BET ON RED ({EVEN_ODDS_PAYOUT}x)", 
                $"BET ON BLACK ({EVEN_ODDS_PAYOUT}x)", 
                $"BET ON EVEN ({EVEN_ODDS_PAYOUT}x)", 
                $"BET ON ODD ({EVEN_ODDS_PAYOUT}x)", 
                $"BET ON NUMBER ({NUMBER_PAYOUT}x)" 
            };
            
            WorkLayer.WriteText("SELECT YOUR BET:", midX - 8, startY + 4);
            
            for (int i = 0; i < betOptions.Length; i++)
            {
                string label = betOptions[i];
                int y = startY + 6 + i;
                // Option i sits on row i + 1, because row 0 is the stake.
                bool isSel = selectedRow == i + 1;
                
                string prefix = isSel ? "> " : "  ";
                
                WorkLayer.WriteText(prefix + label, midX - 15, y);
                if (isSel) scene.ColorizeRegion(midX - 15, y, prefix.Length + label.Length, 1, ConsoleColor.Black, ConsoleColor.Yellow);
                else scene.ColorizeRegion(midX - 15, y, prefix.Length + label.Length, 1, ConsoleColor.Black, ConsoleColor.White);
            }
            
            // Specific Number display
            if (selectedRow == 5)
            {
                 // Shows "-" until a number is picked.
                 string numStr = "Number: " + (specificNumber.HasValue ? specificNumber.ToString(): "-");
                 WorkLayer.WriteText(numStr, midX - 6, startY + 11);
                 WorkLayer.WriteText("(Use LEFT/RIGHT to pick 0-36)", midX - 15, startY + 13);
            }
            
            // Footer
            WorkLayer.WriteText("UP/DOWN: Navigate | LEFT/RIGHT: Adjust | ENTER: Spin | BACK: Exit", 2, boxSizeY - 2);
        }
        
        private void StartSpin()
        {
            // Enter on the stake row only gives a notify sound; a bet row must be selected to
            // spin.
            if (selectedRow == 0) // Stake selected
            {
                SfxLogic.FireSfx("Text_Notify");
                return;
            }
            
            if (selectedRow == 5 && !specificNumber.HasValue) 
            {
                 SfxLogic.FireSfx("Text_Notify");
                 return;
            }
            
            // The balance check and deduction happen only when Facts exist. Without them, the spin
            // goes ahead and nothing is charged.
            if (ocx?.ctx_Rationale?.State?.Facts != null)
            {
                if (ocx.ctx_Rationale.State.Facts.Spoils < stake)
                {
                    SfxLogic.FireSfx("Text_Notify");
                    return; 
                }
                ocx.ctx_Rationale.State.Facts.Spoils -= stake;
            }
            
            currentState = GameState.Spinning;
            
            spinSpeed = 2.0; // initial speed (slots per frame)
            spinDuration = 150; // total frames for animation logic
            // The start position is random, so the slot where the ball lands depends on this draw
            // and the fixed slowdown that follows.
            spinPosition = rng.NextDouble() * wheel.Count;
            
            SfxLogic.FireSfx("Menu_Move");
        }
        
        private void UpdateSpin()
        {
            // Physics
            spinPosition += spinSpeed;
            // One subtraction is enough, because the speed never goes above 2 slots per frame,
            // which is far below the 37 slots on the wheel.
            if (spinPosition >= wheel.Count) spinPosition -= wheel.Count;
            
            spinDuration--;
            
            // Deceleration phase
            if (spinDuration < NUMBER_PAYOUT)
            {
                spinSpeed *= 0.95;
            }
            
            // Stop condition
            if (spinDuration <= 0 && spinSpeed < 0.1)
            {
                FinishSpin();
            }
        }
        
        private void DrawSpinning()
        {
             int midX = boxSizeX / 2;
             int midY = boxSizeY / 2;
             
             WorkLayer.WriteText("SPINNING...", midX - 5, midY - 4);
             
             // Draw visible portion of wheel
             int visibleSlots = 7;
             // Truncated to the same integer slot that FinishSpin reads, so the centre slot drawn
             // here is the one that wins.
             int currentPos = (int)spinPosition;
             
             string wheelStr = "";
             // With 7 visible slots, i runs from -3 to 3. Adding the wheel size keeps the index
             // non-negative before the modulo, so slot 0 shows its neighbours 34 to 36 on the
             // left.
             for (int i = -visibleSlots/2; i <= visibleSlots/2; i++)
             {
                 int idx = (currentPos + i + wheel.Count) % wheel.Count;
                 var slot = wheel[idx];
                 string num = slot.Number.ToString().PadLeft(2);
                 wheelStr += $"[{num}] ";
             }
             
             // Each slot is five characters wide, so the strip is 35 wide and starts at column 19.
             // The centre slot's "[nn]" then covers columns 34 to 37, under the caret at 36.
             WorkLayer.WriteText(wheelStr, midX - wheelStr.Length / 2, midY);
             WorkLayer.WriteText("  ^  ", midX - 2, midY + 1);
             
             int winSlotX = midX - 2;
             // Highlights exactly the four characters of the centre slot, starting at column 34.
             scene.ColorizeRegion(winSlotX, midY, 4, 1, ConsoleColor.Black, ConsoleColor.Yellow);
        }
        
        private void FinishSpin()
        {
            // Because the wheel list is in numeric order, this index is also the winning number.
            int finalIdx = (int)spinPosition % wheel.Count;
            var result = wheel[finalIdx];
            
            lastNumber = result.Number;
            lastColor = result.Color;
            
            CalculateWinnings();
            
            currentState = GameState.Result;
            // Holds the result on screen for 120 frames before UpdateResult ends the game.
            resultTimer = 120; 
            
            if (winAmount > 0) SfxLogic.FireSfx("CoinGet");
            else SfxLogic.FireSfx("Text_Notify"); 
        }
        
        private void CalculateWinnings()
        {
            winAmount = 0;
            bool win = false;
            
            switch (selectedRow)
            {
                case 1: // Red
                    if (lastColor == RouletteColor.Red) { win = true; winAmount = stake * EVEN_ODDS_PAYOUT; }
                    break;
                case 2: // Black
                    if (lastColor == RouletteColor.Black) { win = true; winAmount = stake * EVEN_ODDS_PAYOUT; }
                    break;
                case 3: // Even
                    // Zero counts as neither even nor odd, so both parity bets lose on it, as does
                    // every colour bet except none.
                    if (lastNumber != 0 && lastNumber % 2 == 0) { win = true; winAmount = stake * EVEN_ODDS_PAYOUT; }
                    break;
                case 4: // Odd
                    if (lastNumber != 0 && lastNumber % 2 != 0) { win = true; winAmount = stake * EVEN_ODDS_PAYOUT; }
                    break;
                case 5: // Number
                    // Pays 50 times the stake, so a 10-chip number bet returns 500.
                    if (specificNumber.HasValue && specificNumber.Value == lastNumber) 
                    { win = true; winAmount = stake * NUMBER_PAYOUT; }
                    break;
            }
        }
        
        private void UpdateResult()
        {
            resultTimer--;
            // The payout is credited only once the countdown ends, so leaving during the result
            // screen is impossible: SendKey ignores keys outside Betting.
            if (resultTimer <= 0)
            {
                if (ocx?.ctx_Rationale?.State?.Facts != null) ocx.ctx_Rationale.State.Facts.Spoils += winAmount;
                // The payout, zero on a loss, is reported as the execution result to whatever
                // launched the game.
                if (ocx?.ctx_ExecutionContext != null) ocx.ctx_ExecutionContext.result = winAmount;
                
                _isExecuting = false;
                ProcessResult();
            }
        }
        
        private void DrawResult()
        {
            int midX = boxSizeX / 2;
            int midY = boxSizeY / 2;
            
            string resStr = $"{lastNumber} {lastColor.ToString().ToUpper()}";
            WorkLayer.WriteText(resStr, midX - resStr.Length/2, midY - 2);
            
            // The result box takes the colour of the winning slot, with green used for 0.
            ConsoleColor c = lastColor == RouletteColor.Red ? ConsoleColor.DarkRed : 
                             lastColor == RouletteColor.Black ? ConsoleColor.Black : ConsoleColor.DarkGreen;
                             
            // Three rows, starting one row above the result text, so the text sits on the middle
            // row of the coloured box.
            scene.ColorizeRegion(midX - resStr.Length/2 - 2, midY - 3, resStr.Length + 4, 3, ConsoleColor.White, c);
            
            if (winAmount > 0)
            {
                 string win = $"YOU WIN! +{winAmount} ♦";
                 WorkLayer.WriteText(win, midX - win.Length/2, midY + 2);
                 scene.ColorizeRegion(midX - win.Length/2, midY + 2, win.Length, 1, ConsoleColor.Black, ConsoleColor.Green);
            }
            else
            {
                 // The loss line shows the stake, which was already deducted when the spin began.
                 string loss = $"YOU LOSE -{stake} ♦";
                 WorkLayer.WriteText(loss, midX - loss.Length/2, midY + 2);
                 scene.ColorizeRegion(midX - loss.Length/2, midY + 2, loss.Length, 1, ConsoleColor.White, ConsoleColor.Red);
            }
        }

        public override void SendKey(ScenePackage scene)
        {
            // Keys pressed while spinning or showing the result are dropped, not queued, so they
            // cannot take effect later in Betting.
            if (currentState != GameState.Betting) { scene.fn_input = null; return; }
            
            int money = ocx?.ctx_Rationale?.State?.Facts?.Spoils ?? 0;

            if (scene.fn_input.HasValue)
            {
                switch (scene.fn_input.Value)
                {
                    case ConsoleKey.UpArrow:
                        selectedRow--;
                        // Moving up or down wraps around the six rows, from the stake row to the
                        // number row and back.
                        if (selectedRow < 0) selectedRow = MAX_ROWS - 1;
                        SfxLogic.FireSfx("Menu_Move");
                        break;
                        
                    case ConsoleKey.DownArrow:
                        selectedRow++;
                        if (selectedRow >= MAX_ROWS) selectedRow = 0;
                        SfxLogic.FireSfx("Menu_Move");
                        break;
                        
                    case ConsoleKey.LeftArrow:
                        if (selectedRow == 0) // Stake
                        {
                            // The left step uses strict thresholds: 10 up to 100, 50 above 100,
                            // and 100 above 500. So 150 steps down to 100, but 100 steps down to
                            // 90.
                            int step = 10;
                            if (stake > 100) step = NUMBER_PAYOUT;
                            if (stake > 500) step = 100;
                            
                            stake -= step;
                            // The stake never falls below the minimum bet of 10.
                            if (stake < 10) stake = 10;
                            SfxLogic.FireSfx("Menu_Move");
                        }
                        else if (selectedRow == 5) // Number
                        {
                            // The first press in either direction picks 0. After that, the number
                            // wraps within 0 to 36.
                            if (!specificNumber.HasValue) specificNumber = 0;
                            else specificNumber--;
                            if (specificNumber < 0) specificNumber = 36;
                            SfxLogic.FireSfx("Menu_Move");
                        }
                        break;

                    case ConsoleKey.RightArrow:
                        if (selectedRow == 0) // Stake
                        {
                            // The right step uses inclusive thresholds, so 100 steps up to 150 and
                            // 500 steps up to 600. This mirrors the left step, so going up then
                            // down returns to the same value.
                            int step = 10;
                            if (stake >= 100) step = NUMBER_PAYOUT;
                            if (stake >= 500) step = 100;
                            
                            stake += step;
                            // The stake is capped at the current balance, so a raise never exceeds
                            // what StartSpin would accept.
                            if (stake > money) stake = money; 
                             SfxLogic.FireSfx("Menu_Move");
                        }
                        else if (selectedRow == 5) // Number
                        {
                            if (!specificNumber.HasValue) specificNumber = 0;
                            else specificNumber++;
                            if (specificNumber > 36) specificNumber = 0;
                            SfxLogic.FireSfx("Menu_Move");
                        }
                        break;
                        
                    case ConsoleKey.Enter:
                        StartSpin();
                        break;

                    // Exits straight from Betting; the stake is only taken in StartSpin, so
                    // nothing is charged and no execution result is set.
                    case ConsoleKey.Backspace:
                        _isExecuting = false;
                        ProcessResult();
                        break;
                }
            }
            // Input is cleared after every frame, so each key press acts exactly once.
            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
            // Inside the selector, the screen, colours and music are left as they are; outside it,
            // the world scene and the rationale's colour and music settings are restored.
            if (!MP_BonusSelector.inSelector)
            {
                ActionFactory.SetAnimatedForeground(new ScenePackage
                {
                    Raster = StepBack.Game.GameEngine.Foreground_SubRaster,
                    Name = "SCENE_World",
                    ctx_rationale = ocx?.ctx_Rationale,
                });

                ColorLogic.UpdateColor(ocx?.ctx_Rationale);
                StepBack.Rendering.Sound.MusicLogic.UpdateMusic(ocx?.ctx_Rationale);
            }
        }
        
        /// <summary>
        /// Builds 37 slots in numeric order, so each slot's index equals its number. Zero is green,
        /// the 18 listed numbers are red, and the other 18 are black.
        /// </summary>
        private List<RouletteSlot> BuildWheel()
        {
            int[] reds = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };
            HashSet<int> redSet = new HashSet<int>(reds);
            List<RouletteSlot> randList = new List<RouletteSlot>(37);
            
            for (int i = 0; i <= 36; i++)
            {
                RouletteColor type;
                if (i == 0) type = RouletteColor.Green;
                else if (redSet.Contains(i)) type = RouletteColor.Red;
                else type = RouletteColor.Black;
                
                randList.Add(new RouletteSlot { Number = i, Color = type });
            }
            return randList;
        }
    }
}
