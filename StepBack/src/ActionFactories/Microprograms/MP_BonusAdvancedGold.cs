/*
 * Runs a three-round betting minigame on a 70×20 box, where the player stakes part of a vault that
 * starts at the higher of 20 and the current Spoils. In Adjusting, the arrow keys set the risk
 * dial (0–100) and the stake tier; CalculatePreview and PreviewStake turn these into a win chance,
 * multipliers and a stake. Enter calls ResolveRound, which rolls the outcome, changes the bank,
 * and holds the Resolving state for 60 frames before AdvanceNextState returns to Adjusting or
 * finishes. Completing writes the bank to the execution context's result, and on the next frame
 * ProcessFrame sees that result and calls ProcessResult. ProcessResult replaces Facts.Spoils with
 * the bank.
 */
using StepBack.Game;
using StepBack.ActionFactories;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;

namespace StepBack.ActionFactories.Microprograms
{
    public class MP_BonusAdvancedGold : Microprogram
    {
        private enum AdvancedGoldState
        {
            Adjusting,
            Resolving,
            Complete
        }

        public override int boxSizeX { get => 70; }
        public override int boxSizeY { get => 20; }
        public override bool isExecuting { get => _isExecuting; }

        private bool _isExecuting;
        private OperationContext ocx;
        private ScenePackage scene;
        private Raster localRaster;
        private CharLayer WorkLayer;

        private Glyph bonusGlyph;
        /// <summary>
        /// Intro frames during which the BONUS glyph is shown and keys are swallowed.
        /// </summary>
        private int preStart = 20;

        /// <summary>
        /// Risk dial position from 0 to 100, moved in steps of 3 and clamped at both ends.
        /// </summary>
        private int sliderValue = 40;
        /// <summary>
        /// Index into stakePercents, from 0 to 2. The HUD shows it plus one, so it starts as tier
        /// 2.
        /// </summary>
        private int stakeTier = 1;
        private int roundsPlayed;
        private const int maxRounds = 3;
        /// <summary>
        /// Frames left in Resolving; Enter sets it to 0 to skip the wait.
        /// </summary>
        private int resolveTimer;
        private bool lastWin;
        private int lastStake;
        private double lastChance;
        private double lastMultiplier;
        private string statusText = "Adjust the odds";

        private readonly double[] stakePercents = new double[] { 0.08, 0.16, 0.32 };
        private AdvancedGoldState state = AdvancedGoldState.Adjusting;
        /// <summary>
        /// The vault. Wins add to it and losses take from it, capped so it never drops below 0.
        /// </summary>
        private int bank;
        private System.Random rng;
        private bool musicPlayed;

        /// <summary>
        /// Sets up the raster, the glyph, the background and the RNG. It reads the rationale's
        /// Facts, so that object must be present.
        /// </summary>
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            bonusGlyph = new Glyph("BONUS");

            if (!MP_BonusSelector.inSelector)
            {
                ocx.ctx_Rationale = SB.Rationale;
                ocx.ctx_Rationale.State.Context = GameContext.WORLD;
            }
            StepBack.ActionFactories.ActionFactory.SetAnimatedBackground(new ScenePackage { Raster = GameEngine.Background_SubRaster, Name = "BG_JsPort_FIELD_LongSpotlights", ctx_rationale = ocx.ctx_Rationale });

            MusicLogic.StopMusic();
            SfxLogic.FireSfx("BonusSfx");

            bank = Math.Max(20, ocx.ctx_Rationale.State.Facts.Spoils);
            // Seeded from the shared game random.
            rng = new System.Random(Globals.IntemporalRandom.Next());
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // Check if forced completion from emulator
            if (isExecuting && ocx.ctx_ExecutionContext.result != null)
            {
                ProcessResult();
                return WorkLayer.GetRaster();
            }

            WorkLayer.FillLayer();
            scene.ColorizeRegion(0, 0, boxSizeX, boxSizeY, ConsoleColor.Black, ConsoleColor.White);

            if (preStart > 0)
            {
                preStart--;
                if (preStart >= 3)
                {
                    int centerX = (WorkLayer.Width / 2) - (bonusGlyph.size.Width / 2);
                    int centerY = (WorkLayer.Height / 2) - (bonusGlyph.size.Height / 2);
                    WorkLayer.DrawGlyph(bonusGlyph, centerX, centerY);
                    scene.ColorizeRegion(centerX, centerY, bonusGlyph.size.Width, bonusGlyph.size.Height, ConsoleColor.Black, ConsoleColor.Yellow);
                }
                return WorkLayer.GetRaster();
            }

            if (!musicPlayed)
            {
                musicPlayed = true;
                MusicLogic.PlayMusic("BonusAdvancedGold");
            }

            DrawHud();
            DrawSlider();

            // The countdown runs once per frame, and AdvanceNextState fires on the frame it
            // reaches 0.
            if (state == AdvancedGoldState.Resolving)
            {
                resolveTimer--;
                if (resolveTimer <= 0)
                {
                    AdvanceNextState();
                }
            }

            // Reads input from the field scene, after drawing, so a key shows its effect on the
            // next frame.
            SendKey(scene);
            return WorkLayer.GetRaster();
        }

        private void DrawHud()
        {
            WorkLayer.WriteText("GOLD FORGE", 2, 0);
            scene.ColorizeRegion(2, 0, 20, 1, ConsoleColor.Black, ConsoleColor.Yellow);
            WorkLayer.WriteText($"Vault: {bank} ♦", 2, 1);
            scene.ColorizeRegion(2, 1, 20, 1, ConsoleColor.Black, ConsoleColor.DarkYellow);
            WorkLayer.WriteText($"Round {roundsPlayed + 1}/{maxRounds}", 32, 1);
            WorkLayer.WriteText($"Stake Tier: {stakeTier + 1}", 2, 2);

            WorkLayer.WriteText(statusText.PadRight(60, ' '), 2, boxSizeY - 3);
            // The status line's color comes from its text: WIN green, MISS red, anything else
            // gray.
            if (statusText.Contains("WIN")) scene.ColorizeRegion(2, boxSizeY - 3, 60, 1, ConsoleColor.Black, ConsoleColor.Green);
            else if (statusText.Contains("MISS")) scene.ColorizeRegion(2, boxSizeY - 3, 60, 1, ConsoleColor.Black, ConsoleColor.Red);
            else scene.ColorizeRegion(2, boxSizeY - 3, 60, 1, ConsoleColor.Black, ConsoleColor.Gray);

            if (state == AdvancedGoldState.Adjusting)
                WorkLayer.WriteText("←/→ risk | ↑/↓ stake | ENTER forge | BACKSPACE cash", 2, boxSizeY - 2);
            else if (state == AdvancedGoldState.Resolving)
                WorkLayer.WriteText("Resolving... ENTER to skip", 2, boxSizeY - 2);
            else
                WorkLayer.WriteText("ENTER to finalize", 2, boxSizeY - 2);
            scene.ColorizeRegion(2, boxSizeY - 2, 60, 1, ConsoleColor.Black, ConsoleColor.DarkGray);
        }

        private void DrawSlider()
        {
            int trackWidth = boxSizeX - 8;
            // Maps 0–100 onto the 62-column track. For example, 40 gives round(0.4 × 61) = 24, so
            // the marker sits at column 26.
            int markerX = (int)Math.Round((sliderValue / 100.0) * (trackWidth - 1));
            int sliderRow = 6;

            WorkLayer.WriteText("Risk Dial", 2, 4);
            WorkLayer.WriteText("[secure]".PadRight(trackWidth, ' '), 2, 5);
            WorkLayer.WriteText(new string('-', trackWidth), 2, sliderRow);
            WorkLayer.WriteChar('▲', 2 + markerX, sliderRow - 1);
            scene.ColorizeRegion(2, sliderRow, trackWidth, 1, ConsoleColor.Black, ConsoleColor.DarkGray);
            scene.ColorizeRegion(2 + markerX, sliderRow - 1, 1, 1, ConsoleColor.Black, ConsoleColor.Yellow);

            var preview = CalculatePreview();
            double winChance = preview.chance;
            double gain = preview.gain;
            double loss = preview.loss;
            int runStake = PreviewStake();

            WorkLayer.WriteText($"Win Chance: {(winChance * 100):0.0}%", 2, 8);
            ConsoleColor chanceColor = winChance > 0.6 ? ConsoleColor.Green : (winChance > 0.4 ? ConsoleColor.Yellow : ConsoleColor.Red);
            scene.ColorizeRegion(2, 8, 20, 1, ConsoleColor.Black, chanceColor);
            WorkLayer.WriteText($"Payout x{gain:0.00}", 2, 9);
            scene.ColorizeRegion(2, 9, 20, 1, ConsoleColor.Black, ConsoleColor.Yellow);
            WorkLayer.WriteText($"Loss x{loss:0.00}", 2, 10);
            scene.ColorizeRegion(2, 10, 20, 1, ConsoleColor.Black, ConsoleColor.Red);
            WorkLayer.WriteText($"Stake: {runStake} ♦", 2, 11);
            scene.ColorizeRegion(2, 11, 20, 1, ConsoleColor.Black, ConsoleColor.White);

            if (state != AdvancedGoldState.Adjusting)
            {
                string resultText = lastWin ? "SUCCESS" : "MISS";
                WorkLayer.WriteText($"Last Forge: {resultText} st:{lastStake}♦ x{lastMultiplier:0.00}", 2, 13);
                ConsoleColor color = lastWin ? ConsoleColor.Green : ConsoleColor.Red;
                scene.ColorizeRegion(2, 13, 50, 1, ConsoleColor.Black, color);
            }
        }

        /// <summary>
        /// The formulas are linear in the dial. Dial 40 with tier 1 gives a win chance of 0.15 +
        /// 0.6 × 0.75 = 0.6, a payout of 1.1 + 1.04 + 0.15 = 2.29 and a loss of 1.56. Dial 0 gives
        /// a 0.9 chance and dial 100 gives 0.15.
        /// </summary>
        private (double chance, double gain, double loss) CalculatePreview()
        {
            double normalized = sliderValue / 100.0;
            double winChance = Math.Clamp(0.15 + (1 - normalized) * 0.75, 0.15, 0.9);
            double gainMult = 1.1 + (normalized * 2.6) + (stakeTier * 0.15);
            double lostMult = 1.0 + (normalized * 1.4);
            return (winChance, gainMult, lostMult);
        }

        /// <summary>
        /// Rounds the tier's share of the bank, lifts it to at least 10 and caps it at the bank.
        /// Bank 100 at tier 1 gives 16; bank 20 at tier 0 gives 2, lifted to 10; bank 5 gives 5.
        /// </summary>
        private int PreviewStake()
        {
            int stake = (int)Math.Round(bank * stakePercents[stakeTier]);
            stake = Math.Clamp(stake, 10, Math.Max(25, bank));
            return Math.Max(1, Math.Min(bank, stake));
        }

        /// <summary>
        /// Plays one round with the dial and tier as they stand. It returns early and completes if
        /// the bank or the stake is empty.
        /// </summary>
        private void ResolveRound()
        {
            if (bank <= 0)
            {
                state = AdvancedGoldState.Complete;
                ocx.ctx_ExecutionContext.result = 0;
                return;
            }

            var preview = CalculatePreview();
            double winChance = preview.chance;
            double gainMult = preview.gain;
            double lossMult = preview.loss;
            int runStake = PreviewStake();

            if (runStake <= 0)
            {
                state = AdvancedGoldState.Complete;
                ocx.ctx_ExecutionContext.result = bank;
                return;
            }

            lastChance = winChance;
            lastMultiplier = gainMult;
            lastStake = runStake;
            // A draw at or below the chance wins, so chance 0.6 wins for draws in [0, 0.6].
            bool win = rng.NextDouble() <= winChance;
            lastWin = win;

            if (win)
            {
                // A win adds only the profit part. Stake 16 at 2.29 gives round(20.64) = 21.
                int gain = (int)Math.Round(runStake * (gainMult - 1));
                bank += gain;
                statusText = $"WIN! +{gain} ♦";
                SfxLogic.FireSfx("CoinGet");
            }
            else
            {
                // A loss can exceed the stake. Stake 16 at 1.56 gives round(24.96) = 25, capped at
                // the bank.
                int loss = (int)Math.Round(runStake * lossMult);
                loss = Math.Min(loss, bank);
                bank -= loss;
                statusText = $"MISS -{loss} ♦";
                SfxLogic.FireSfx("Damage");
            }

            roundsPlayed++;
            state = AdvancedGoldState.Resolving;
            resolveTimer = 60;
        }

        /// <summary>
        /// Called when Resolving times out. It finishes after three rounds or an empty bank and
        /// otherwise returns to Adjusting.
        /// </summary>
        private void AdvanceNextState()
        {
            if (roundsPlayed >= maxRounds || bank <= 0)
            {
                state = AdvancedGoldState.Complete;
                ocx.ctx_ExecutionContext.result = bank;
                return;
            }

            state = AdvancedGoldState.Adjusting;
        }

        /// <summary>
        /// Handles one key per call and clears fn_input. During the intro every key is dropped.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            if (preStart > 0)
            {
                scene.fn_input = null;
                return;
            }

            if (scene.fn_input != null)
            {
                switch (scene.fn_input.Value)
                {
                    case ConsoleKey.LeftArrow:
                        if (state == AdvancedGoldState.Adjusting)
                        {
                            sliderValue = Math.Max(0, sliderValue - 3);
                            SfxLogic.FireSfx("Menu_Move");
                        }
                        break;
                    case ConsoleKey.RightArrow:
                        if (state == AdvancedGoldState.Adjusting)
                        {
                            sliderValue = Math.Min(100, sliderValue + 3);
                            SfxLogic.FireSfx("Menu_Move");
                        }
                        break;
                    case ConsoleKey.UpArrow:
                        if (state == AdvancedGoldState.Adjusting)
                        {
                            // Clamps to the last index of stakePercents, so the tier stays in
                            // range.
                            stakeTier = Math.Min(stakePercents.Length - 1, stakeTier + 1);
                            SfxLogic.FireSfx("Menu_Move");
                        }
                        break;
                    case ConsoleKey.DownArrow:
                        if (state == AdvancedGoldState.Adjusting)
                        {
                            stakeTier = Math.Max(0, stakeTier - 1);
                            SfxLogic.FireSfx("Menu_Move");
                        }
                        break;
                    case ConsoleKey.Enter:
                        if (state == AdvancedGoldState.Adjusting)
                        {
                            ResolveRound();
                        }
                        else if (state == AdvancedGoldState.Resolving)
                        {
                            resolveTimer = 0;
                        }
                        else if (state == AdvancedGoldState.Complete)
                        {
                            _isExecuting = false;
                        }
                        break;
                    case ConsoleKey.Backspace:
                        // User backed out of the minigame manually.
                        // Finish the round abruptly with the current bank.
                        if (state != AdvancedGoldState.Complete)
                        {
                            state = AdvancedGoldState.Complete;
                            ocx.ctx_ExecutionContext.result = bank;
                        }
                        break;
                }
                scene.fn_input = null;
            }
        }

        /// <summary>
        /// Clamps the bank at 0 and overwrites Facts.Spoils with it. This means the Spoils become
        /// the final vault, including the 20-minimum start.
        /// </summary>
        public override void ProcessResult()
        {
            _isExecuting = false;

            if (bank < 0)
                bank = 0;

            ocx.ctx_Rationale.State.Facts.Spoils = bank;

            if (!MP_BonusSelector.inSelector)
            {
                // -> FG
                StepBack.ActionFactories.ActionFactory.SetAnimatedForeground(new ScenePackage
                {
                    Raster = GameEngine.Foreground_SubRaster,
                    Name = "SCENE_World",
                    ctx_rationale = ocx?.ctx_Rationale
                });
                StepBack.Rendering.ColorLogic.UpdateColor(ocx?.ctx_Rationale);
                StepBack.Rendering.Sound.MusicLogic.UpdateMusic(ocx?.ctx_Rationale, false);
            }
        }
    }
}
