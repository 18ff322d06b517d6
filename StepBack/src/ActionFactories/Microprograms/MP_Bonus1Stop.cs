/*
 * Runs a chain of bonus minigames as one scored run. Each visit shows the spoils total, lives and
 * target, then launches a random bonus not yet played and queues itself to run again afterwards.
 * Run data lives in static fields so it survives between those separate visits, while per-visit
 * display state is held in instance fields. Init works out what the last bonus earned and adds it
 * to the run total. ProcessFrame animates the counter, waits, and then calls QueueNextBonus, which
 * hands control away. When lives reach zero, a game-over screen counts down, the statics are
 * cleared and the bonus selector is queued instead.
 */
using StepBack.Game;
using StepBack.Rendering;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StepBack.ActionFactories.Microprograms
{
    public class MP_Bonus1Stop : Microprogram
    {
        /// <summary>
        /// Cleared by ProcessResult, QueueNextBonus and ReturnToBonusSelector, and exposed through
        /// isExecuting, which gates the result check at the top of ProcessFrame.
        /// </summary>
        bool _isExecuting = false;
        OperationContext ocx = null;
        ScenePackage scene = null;
        Raster localRaster = null;
        public override int boxSizeX => 48;
        public override int boxSizeY => 18;
        public override bool isExecuting => _isExecuting;

        /// <summary>
        /// Single character layer that every Draw method writes to; ProcessFrame blanks it with
        /// spaces at the start of each normal frame, so each frame is redrawn from scratch.
        /// </summary>
        CharLayer WorkLayer = null;
        // Coin animation state
        private bool animatingCoins = false;
        /// <summary>
        /// Counts frames since Init while the coin counter runs; it also limits the success or
        /// failure banner to the first 120 frames of a visit.
        /// </summary>
        private int animationFrame = 0;
        /// <summary>
        /// Frames left before the next bonus launches; set to 69 when the counter catches up with
        /// the real total.
        /// </summary>
        private int waitTimer = 0;
        private bool waitingForNextBonus = false;
        // Game over state
        private bool showingGameOver = false;
        /// <summary>
        /// Frames left on the game-over screen, counted down once per frame.
        /// </summary>
        private int gameOverTimer = 0;
        // Failure feedback
        private bool failedLastBonus = false;
        /// <summary>
        /// Set only when Init returns from a bonus, so the banner never shows on the first visit of
        /// a run.
        /// </summary>
        private bool justCompletedBonus = false;

        // Static state to persist between microprogram resumes
        private static int currentSpoils = 0;
        /// <summary>
        /// Value shown on screen; it trails currentSpoils and is stepped up toward it to produce
        /// the counting animation.
        /// </summary>
        private static int displaySpoils = 0;
        /// <summary>
        /// Chooses between the fresh-run branch and the returning-from-bonus branch of Init;
        /// ResetState sets it back to true.
        /// </summary>
        private static bool isFirstRun = true;
        private static string[] bonusMicroprograms = null;
        /// <summary>
        /// Pool of bonuses not yet played in the current cycle; QueueNextBonus removes each pick
        /// and refills it from bonusMicroprograms once it is empty.
        /// </summary>
        private static List<string> remainingBonuses = null;
        // Spoils log for loot manager
        private static Queue<string> spoilsLog = new Queue<string>();
        /// <summary>
        /// spoilsLog is trimmed to this many entries, oldest first.
        /// </summary>
        private const int MaxLogEntries = 5;
        private static string lastPlayedBonus = null;
        /// <summary>
        /// Run total at the moment a bonus was launched, used as the baseline to work out what that
        /// bonus earned.
        /// </summary>
        private static int spoilsBeforeBonus = 0;
        // Timing
        private static DateTime bonusStartTime;
        private static DateTime bonusEndTime;
        
        // Lives and difficulty
        private static int lives = 5;
        /// <summary>
        /// Spoils the run total must reach after each bonus; it grows by 42 percent on each success
        /// and stays unchanged on a failure.
        /// </summary>
        private static int requiredSpoils = 100;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;
            // The box is 48 by 18 characters, and all Draw methods center their text against these
            // sizes.
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            // Get all bonus microprograms
            if (bonusMicroprograms == null)
            {
                bonusMicroprograms = DiscoverBonusMicroprograms();
                remainingBonuses = new List<string>(bonusMicroprograms);
            }

            if (isFirstRun)
            {
                // Initialize run
                currentSpoils = 50; // Starting spoils
                // The counter starts at 0, so the first visit counts up to the starting 50 one
                // step per frame, since a gap of 50 is not above the smallest threshold.
                displaySpoils = 0;
                animatingCoins = true;
                isFirstRun = false;
                lives = 5; // Starting lives
                requiredSpoils = 100; // Initial target
                failedLastBonus = false;
                justCompletedBonus = false;
            }
            else
            {
                // Record end time
                bonusEndTime = DateTime.Now;
                
                // Returning from a bonus
                int newSpoils = ocx.ctx_Rationale.State.Facts.Spoils;
                // The bonus worked on Facts.Spoils, which QueueNextBonus set to the run total, so
                // subtracting the baseline gives its earnings; e.g. a baseline of 200 and 450 in
                // the facts gives 250 earned, a new total of 450 and a counter restarting at 200.
                int spoilsEarned = newSpoils - spoilsBeforeBonus;
                currentSpoils += spoilsEarned;
                displaySpoils = currentSpoils - spoilsEarned; // Start animation from before
                animatingCoins = true;
                justCompletedBonus = true;
                
                // Check if failed to meet requirement
                if (currentSpoils < requiredSpoils && !System.Diagnostics.Debugger.IsAttached)
                {
                    // Reached when the total is below the target and no debugger is attached; a
                    // miss costs a life but keeps the same target.
                    lives--;
                    failedLastBonus = true;
                    SfxLogic.FireSfx("Damage");
                }
                else
                {
                    // Increase requirement by 42% for next round
                    requiredSpoils = (int)(requiredSpoils * 1.42);
                    // The new target is truncated to an integer, e.g. 100 becomes 142, and 142
                    // becomes 201 because 201.64 is cut down.
                    failedLastBonus = false;
                }
                
                // Add to log
                if (lastPlayedBonus != null)
                {
                    // An entry is logged only when a bonus name was recorded, and the name is then
                    // cleared so the same bonus is not logged twice.
                    AddToSpoilsLog(lastPlayedBonus, spoilsEarned, bonusStartTime, bonusEndTime);
                    lastPlayedBonus = null;
                }
            }

            // Draw initial scene
            ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = GameEngine.Background_SubRaster, Name = "BG_Empty", ctx_rationale = ocx.ctx_Rationale });
            // Background and intro music are set on every visit, including each return from a
            // bonus.
            MidiLogic.PlayMidi("DOM_Intro.mid");
        }

        // Helper method to add entries to spoils log
        private void AddToSpoilsLog(string bonusName, int spoilsEarned, DateTime startTime, DateTime endTime)
        {
            // Drops the shared prefix so only the bonus's own part of the name shows, e.g.
            // MP_BonusSlots becomes Slots.
            string cleanName = bonusName.Replace("MP_Bonus", "");
            double minutes = (endTime - startTime).TotalMinutes;
            // A zero or negative duration gives a rate of 0 instead of a division by it; e.g. 300
            // spoils over 1.5 minutes gives 200.00/min.
            double spoilsPerMin = minutes > 0 ? spoilsEarned / minutes : 0;
            
            // Format: "Breakout: 250 (2.50/min)"
            string logEntry = $"{cleanName}: {spoilsEarned} ({spoilsPerMin:F2}/min)";
            
            spoilsLog.Enqueue(logEntry);
            
            // Keep only the most recent MaxLogEntries
            while (spoilsLog.Count > MaxLogEntries)
            {
                // Dequeue drops from the front, so the oldest entries go and the five newest stay
                // in display order.
                spoilsLog.Dequeue();
            }
        }

        private string[] DiscoverBonusMicroprograms()
        {
            // Fixed list of 25 bonus microprogram names, each passed as is to SB.RunMicroprogram
            // when picked.
            return new string[] { "MP_Bonus2048","MP_BonusAdvancedBreakout","MP_BonusAdvancedFroggie","MP_BonusAdvancedGold","MP_BonusAdvancedPachinko","MP_BonusAdvancedSlots","MP_BonusAtakian","MP_BonusBingo","MP_BonusBreakout","MP_BonusElectron","MP_BonusFroggie","MP_BonusJokerPoker","MP_BonusLabyrinth","MP_BonusMatch3","MP_BonusMinesweeper","MP_BonusPachinko","MP_BonusPaint","MP_BonusPills","MP_BonusPoggle","MP_BonusRun","MP_BonusPoker","MP_BonusQuads","MP_BonusRaceCar","MP_BonusRoulette","MP_BonusSlots" };
        }

        /// <summary>
        /// Drives one frame in priority order: game over first, then the coin counter, then the
        /// wait countdown, and finally input is discarded; the returned layer is what gets shown.
        /// </summary>
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // If returning from bonus, process the result
            if (isExecuting && ocx.ctx_ExecutionContext.result.HasValue)
            {
                // This path returns without clearing the layer, so the previous frame's characters
                // are shown again.
                ProcessResult();
                return WorkLayer.GetRaster();
            }

            // Otherwise show Bonus 1-Stop based on current state

            WorkLayer.FillLayer(' ');
            
            // Check for game over
            if (lives <= 0 && !showingGameOver)
            {
                // showingGameOver guards this block, so the colors, music stop and sound are
                // triggered on one frame only.
                ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                showingGameOver = true;
                gameOverTimer = 120; // Show game over for 2 seconds
                MidiLogic.StopMidi();
                SfxLogic.FireSfx("Damage");
            }
            
            if (showingGameOver)
            {
                DrawGameOver();
                gameOverTimer--;
                if (gameOverTimer <= 0)
                {
                    // Reset game and return to bonus selector
                    ResetState();
                    // ResetState runs first, so the next MP_Bonus1Stop visit starts a new run with
                    // 50 spoils, five lives and a target of 100.
                    ReturnToBonusSelector();
                }
            }
            else if (animatingCoins)
            {
                // The frame is drawn before the counter steps, so it shows the value from the
                // previous step.
                DrawCoinAnimation();
                animationFrame++;

                if (animationFrame % 1 == 0 && displaySpoils < currentSpoils)
                {
                    // Calculate increment based on total spoils
                    int totalDiff = currentSpoils - displaySpoils;
                    // The step grows with the remaining gap so large earnings finish quickly; e.g.
                    // a gap of 3000 steps by 50, a gap of 1200 by 25, and a gap of 50 or less by
                    // 1.
                    int increment = 1;
                    
                    if (totalDiff > 50000) increment = 1000;
                    else if (totalDiff > 20000) increment = 500;
                    else if (totalDiff > 10000) increment = 250;
                    else if (totalDiff > 5000) increment = 100;
                    else if (totalDiff > 2000) increment = 50;
                    else if (totalDiff > 1000) increment = 25;
                    else if (totalDiff > 500) increment = 10;
                    else if (totalDiff > 200) increment = 5;
                    else if (totalDiff > 50) increment = 2;
                    
                    displaySpoils += increment;
                    
                    // Keeps the shown value from passing the real total.
                    if (displaySpoils > currentSpoils)
                    {
                        displaySpoils = currentSpoils;
                    }
                    
                    // Play sound every third frame at high speeds, every frame at low speeds
                    if (increment < 50 || animationFrame % 3 == 0)
                    {
                        // The sound threshold is the step size, so the every-third-frame rhythm
                        // starts once the gap exceeds 2000.
                        SfxLogic.FireSfx("GhostCoinGet");
                    }
                }

                // Once the counter has caught up, the wait countdown takes over from the next
                // frame on.
                if (displaySpoils >= currentSpoils)
                {
                    animatingCoins = false;
                    waitTimer = 69; // Wait before next bonus
                    waitingForNextBonus = true;
                }
            }
            else if (waitingForNextBonus)
            {
                DrawCoinAnimation();
                // Counts down from 69; the wait message appears from the second waiting frame,
                // because DrawCoinAnimation shows it only below 69.
                waitTimer--;

                if (waitTimer <= 0)
                {
                    // Hands control to the chosen bonus; this instance stops executing afterwards.
                    QueueNextBonus();
                }
            }

            // Called on every frame, game over included, so any key pressed on this screen is
            // discarded.
            SendKey(scene);
            return WorkLayer.GetRaster();
        }

        private void DrawGameOver()
        {
            string[] gameOverText = new string[]
            {
                "╔════════════════════════════════════════╗",
                "║          GAME OVER                     ║",
                "╠════════════════════════════════════════╣",
                $"║  Final Spoils: {currentSpoils}♦".PadRight(41) + "║",
                $"║  Bonuses Completed: {bonusMicroprograms.Length - remainingBonuses.Count}".PadRight(41) + "║",
                "║                                        ║",
                "║  Returning to Bonus Selector...        ║",
                "╚════════════════════════════════════════╝"
            };

            // Centers the eight-line box: startY is (18 - 8) / 2 = 5 and startX is (48 - 42) / 2 =
            // 3, 42 being each line's width after padding to 41 and adding the closing border.
            int startY = (boxSizeY - gameOverText.Length) / 2;
            int startX = (boxSizeX - 42) / 2;
            for (int i = 0; i < gameOverText.Length; i++)
            {
                WorkLayer.WriteText(gameOverText[i], startX, startY + i);
                ColorGrid.ColorizeRegion(startX, startY + i, gameOverText[i].Length, 1, ConsoleColor.Black, ConsoleColor.Red);
            }
        }

        private void DrawCoinAnimation()
        {
            // Draw title
            string title = "[ BONUS 1-STOP ]";
            // Text is centered by integer division, so an odd leftover column ends up on the right
            // side.
            int titleX = (boxSizeX - title.Length) / 2;
            WorkLayer.WriteText(title, titleX, 0);

            // Draw lives
            string livesText = "LIVES: " + new string('♥', lives) + new string('♡', System.Math.Max(0, 5 - lives));
            // Filled hearts stand for lives left and hollow ones for lives lost out of five; with
            // more than five lives no hollow heart is added.
            int livesX = (boxSizeX - livesText.Length) / 2;
            WorkLayer.WriteText(livesText, livesX, 1);
            // Green above two lives, yellow at two, red at one.
            ColorGrid.ColorizeRegion(livesX, 1, livesText.Length, 1, ConsoleColor.Black, lives > 2 ? ConsoleColor.Green : (lives > 1 ? ConsoleColor.Yellow : ConsoleColor.Red));

            // Draw spoils display
            string spoilsText = $"SPOILS: {displaySpoils}♦";
            int spoilsX = (boxSizeX - spoilsText.Length) / 2;
            WorkLayer.WriteText(spoilsText, spoilsX, 3);

            // Draw requirement
            string requirementText = $"TARGET: {requiredSpoils}♦";
            int reqX = (boxSizeX - requirementText.Length) / 2;
            WorkLayer.WriteText(requirementText, reqX, 4);

            // Draw failure or success notification
            if (animationFrame < 120 && justCompletedBonus)
            {
                // The banner shows only on the first 120 frames after returning from a bonus,
                // which covers the counting and part of the wait.
                if (failedLastBonus)
                {
                    string failText = "FAILED! -1 LIFE";
                    int failX = (boxSizeX - failText.Length) / 2;
                    WorkLayer.WriteText(failText, failX, 5);
                    ColorGrid.ColorizeRegion(failX, 5, failText.Length, 1, ConsoleColor.Black, ConsoleColor.Red);
                }
                else
                {
                    string successText = "SUCCESS! TARGET INCREASED";
                    int successX = (boxSizeX - successText.Length) / 2;
                    WorkLayer.WriteText(successText, successX, 5);
                    ColorGrid.ColorizeRegion(successX, 5, successText.Length, 1, ConsoleColor.Black, ConsoleColor.Green);
                }
            }

            // Draw spoils log
            if (spoilsLog.Count > 0)
            {
                // The header sits at row 7 and up to five entries follow at rows 8 to 12, oldest
                // first as the queue enumerates.
                int logY = 7;
                int logStartX = 2;
                WorkLayer.WriteText("RECENT EARNINGS:", logStartX, logY);
                // 16 is the length of the header text.
                ColorGrid.ColorizeRegion(logStartX, logY, 16, 1, ConsoleColor.Black, ConsoleColor.Cyan);
                
                int currentLogY = logY + 1;
                foreach (string entry in spoilsLog)
                {
                    WorkLayer.WriteText(entry, logStartX, currentLogY);
                    ColorGrid.ColorizeRegion(logStartX, currentLogY, entry.Length, 1, ConsoleColor.Black, ConsoleColor.Gray);
                    currentLogY++;
                }
            }

            // Draw bonus count
            if (remainingBonuses != null && bonusMicroprograms != null)
            {
                // Counts bonuses picked in the current cycle of the pool, so it drops back when
                // the pool refills.
                int completed = bonusMicroprograms.Length - remainingBonuses.Count;
                string countText = $"Bonuses Completed: {completed}/{bonusMicroprograms.Length}";
                int countX = (boxSizeX - countText.Length) / 2;
                // These rows are measured from the bottom of the 18-row box: row 14 for the count
                // and row 16 for the wait text.
                WorkLayer.WriteText(countText, countX, boxSizeY - 4);
            }

            // Draw waiting message
            if (waitingForNextBonus && waitTimer < 69)
            {
                string waitText = "Next bonus starting...";
                int waitX = (boxSizeX - waitText.Length) / 2;
                WorkLayer.WriteText(waitText, waitX, boxSizeY - 2);
            }
        }

        /// <summary>
        /// Launches the next bonus and arranges the return. The bonus is run, a transition action
        /// that reruns MP_Bonus1Stop is queued behind it, and this instance then exits with result
        /// 1.
        /// </summary>
        private void QueueNextBonus()
        {
            // Clear any existing transactions
            ActionFactory.ClearTransactionQueue(false);

            // Pick a random bonus that hasn't been played yet
            if (remainingBonuses == null || remainingBonuses.Count == 0)
            {
                // Reset the list if all bonuses have been played
                remainingBonuses = new List<string>(bonusMicroprograms);
            }

            // Picks uniformly from the pool and removes the pick, so no bonus repeats until all 25
            // have been played.
            int randomIndex = Globals.IntemporalRandom.Next(remainingBonuses.Count);
            string nextBonus = remainingBonuses[randomIndex];
            remainingBonuses.RemoveAt(randomIndex);
            
            // Track the last played bonus and spoils at start
            lastPlayedBonus = nextBonus;
            // Seeding the facts with the run total and keeping the same value as the baseline is
            // what lets Init compute the earnings on return.
            ocx.ctx_Rationale.State.Facts.Spoils = currentSpoils; // Set spoils before bonus
            spoilsBeforeBonus = currentSpoils;
            bonusStartTime = DateTime.Now;

            // Queue the bonus microprogram
            MidiLogic.StopMidi();
            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
            SB.RunMicroprogram(nextBonus, ocx.ctx_Rationale);

            // Queue Bonus 1-Stop to return to
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                // Queued as a transition action so it runs after the bonus. Init then takes the
                // returning branch because isFirstRun is already false.
                SB.RunMicroprogram("MP_Bonus1Stop", ocx.ctx_Rationale);
            });

            // Exit current microprogram to let the queued ones execute
            _isExecuting = false;
            // This class itself never reads the result value back.
            ocx.ctx_ExecutionContext.result = 1;
        }

        /// <summary>
        /// Reached only after game over; unlike QueueNextBonus it queues MP_BonusSelector and exits
        /// with result 0.
        /// </summary>
        private void ReturnToBonusSelector()
        {
            // Clear any existing transactions
            ActionFactory.ClearTransactionQueue(false);

            // Stop music and restore colors
            MidiLogic.StopMidi();
            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);

            // Queue the bonus selector
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                SB.RunMicroprogram("MP_BonusSelector", ocx.ctx_Rationale);
            });

            // Exit current microprogram
            _isExecuting = false;
            ocx.ctx_ExecutionContext.result = 0; // Exit the bonus 1-stop menu
        }

        /// <summary>
        /// Clears any pending key on every frame, so this screen accepts no input.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            // Input is ignored during this microprogram
            scene.fn_input = null;
        }

        /// <summary>
        /// Only marks the instance finished; ProcessFrame calls it when the context already holds a
        /// result.
        /// </summary>
        public override void ProcessResult()
        {
            // Nothing to process
            _isExecuting = false;
        }

        // Static method to reset state for new game
        public static void ResetState()
        {
            // The 0 here is replaced by 50 on the next Init, because isFirstRun becomes true.
            currentSpoils = 0;
            displaySpoils = 0;
            isFirstRun = true;
            // Nulling the list makes the next Init rebuild it along with a fresh pool.
            bonusMicroprograms = null;
            remainingBonuses = null;
            spoilsLog.Clear();
            lastPlayedBonus = null;
            spoilsBeforeBonus = 0;
            bonusStartTime = DateTime.MinValue;
            bonusEndTime = DateTime.MinValue;
            lives = 5;
            requiredSpoils = 100;
        }
    }
}
