/*
 * Tracks a battle meter of valor points and the cards earned through it. AppendValor adds points
 * up to a ceiling that grows with CurrentValorLevel. AttemptValor turns a full meter into a
 * level-up by way of a microprogram. GetCards offers three distinct templates, at least one of
 * them high-stakes, and AppendCard applies the chosen one. Chosen cards stay in CurrentValorCards
 * until a full reset, and RunCardsEachRound and RunCardsOnVictory run their callbacks.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using StepBack.ActionFactories;
using StepBack.WorldEmulator;
using StepBack.Rendering;
using StepBack.Helpers;

namespace StepBack.WorldEmulator
{
    public static class ValorSystem
    {
        public static List<ValorCard> CurrentValorCards = new List<ValorCard>();
        public static volatile int CurrentValorLevel = 0;
        public static volatile int CurrentValor = 0;

        /// <summary>
        /// Starts at 18 and grows by 2 per level until capped at 33. Level 0 gives 18 and level 7
        /// gives 32; level 8 would give 34 and is cut to 33.
        /// </summary>
        public static int ValorCeiling => Math.Min(ValorCap, (ValorFloor+(ValorScaling*CurrentValorLevel)));

        public const int ValorFloor = 18;
        public const int ValorScaling = 2;
        public const int ValorCap = 33;

        public static List<ValorCard> ValorCardTemplates = null;
        /// <summary>
        /// AttemptValor clears this at a level-up, and while it is false AppendValor adds nothing.
        /// </summary>
        public static bool ValorReady = true;
        public static long Tokens = 0;
        public static int RequiredValorLevel = 3;

        public static void ResetValor(bool silent = false, bool fullyReset = false)
        {
            if (CurrentValor > 0 && !silent)
                Floaters.HeaderNotify(text: "System Valor was lost");

            CurrentValor = 0;
            
            // A full reset also drops the chosen cards and the level, so the ceiling returns to
            // 18. The list is replaced rather than cleared.
            if(fullyReset)
            {
                CurrentValorCards = new List<ValorCard>();
                CurrentValorLevel = 0;
            }
        }
        public static void AttemptValor(Rationale rat)
        {
            if (BattleWorkFlow.Locked) return;
            //
            //  Lockout value in "Terminate" card effect
            //
            if (FactsManager.IsSet($"{FactsManager.VALOR}_{ValorTemplates.TerminateValor}", rat))
                return;

            // The reset and level-up happen only after the microprogram is started. The higher
            // level raises ValorCeiling for the next fill.
            if (CurrentValor >= ValorCeiling)
            {
                ValorReady = false;
                SB.RunMicroprogram(
                    name: "MP_ValorUp", rat
                );

                CurrentValor = 0;
                CurrentValorLevel += 1;
                BattleWorkFlow.ValorLevelUps += 1;
            }
        }
        public static void AppendValor(int units, bool silent = false, bool playSfx = false)
        {
            if (!ValorReady )
                return;

            var rat = SB.Rationale;

            if (rat.State.Context != GameContext.BATTLE)
                return;

            if (!FactsManager.IsSet(FactsManager.SV_VALOR, rat.State))
                return;

            // Captured before adding, so a sound plays only on a fill that started below the
            // ceiling.
            bool wasNotFull = CurrentValor < ValorCeiling;
            CurrentValor += units;

            // Clamped only from above, so a negative units value can lower the meter.
            if (CurrentValor > ValorCeiling)
                CurrentValor = ValorCeiling;

            List<Char> slices = new List<Char>();

            // Draws ceiling+1 cells and fills them up to index CurrentValor. With a ceiling of 18
            // and valor 5, indices 0 through 5 are filled and the other 13 are blank.
            for (int i = 0; i <= ValorCeiling; i += 1)
                if (i > CurrentValor)
                    slices.Add(' ');
                else
                    slices.Add('■');

            // Plays a tick for any nonzero change to a meter that was not full, upgraded to the
            // full sound when this call reaches the ceiling. An already-full meter plays nothing.
            string sfx = wasNotFull && units != 0 ? "ValorTick" : null;
            if (sfx != null && CurrentValor == ValorCeiling && wasNotFull)
                sfx = "ValorFull";

            if (!silent)
            {
                Floaters.HeaderNotify(text: $"System Valor: [{new string(slices.ToArray())}] {(CurrentValor == ValorCeiling ? "FULL" : "")}", sfx: sfx, title: "System Valor:");
            }
            else if (playSfx && sfx != null)
            {
                Rendering.Sound.SfxLogic.FireSfx(sfx);
            }
        }

        internal static ValorCard GetCard(bool hyperStakes = false)
        {
            if (ValorCardTemplates == null)
                LoadCards();

            // High-stakes draws ignore the level range. Normal draws need MinimumLevel <= level <=
            // MaximumLevel, with both bounds inclusive.
            if (hyperStakes)
                return ValorCardTemplates.Where(it => it.HighStakes).PickOne();
            else
                return ValorCardTemplates.Where(it => CurrentValorLevel >= it.MinimumLevel && CurrentValorLevel <= it.MaximumLevel).PickOne();
        }

        private static void LoadCards()
        {
            ValorCardTemplates = new List<ValorCard>();
            var source = new ValorTemplates();
            // Every public property of ValorTemplates is read, so each should return a ValorCard;
            // the as cast would add null for any other value.
            var properties = typeof(ValorTemplates).GetProperties();

            foreach (var property in properties)
            {
                var value = property.GetValue(source);
                ValorCardTemplates.Add(value as ValorCard);
            }

        }

        internal static void AppendCard(ValorCard card, OperationContext ocx)
        {
            // Materials go to Spoils and items go to the control entity before the card is listed.
            // Once runs only after the card is in CurrentValorCards and the enemy party references
            // have been refreshed.
            ocx.ctx_Rationale.State.Facts.Spoils += card.Materials;
            var guardian = ocx.ctx_Rationale.GameCtx.GetControlEntity();
            guardian.GetItems().AddRange(card.Items);
            CurrentValorCards.Add(card);
            BattleWorkFlow.RefreshEnemyPartyReferences(ocx.ctx_Rationale);
            card.Once?.Invoke(ocx);

            if (ocx.ctx_Rationale.State.Context == GameContext.BATTLE)
            {
                BattleSceneController.ResetActionPanel(ocx.ctx_Rationale);
                BattleSceneController.BattleForceUpdate(ocx.ctx_Rationale, force: true);
            }
        }

        internal static void RunCardsOnVictory(Rationale rat)
        {
            var guardian = rat.GameCtx.GetControlEntity();
            // One context, with the control entity on both sides, is shared by every card's
            // callback, in the order the cards were added.
            var ocx = new OperationContext(rat, guardian, guardian);

            foreach (var card in CurrentValorCards)
            {
                card.OnVictory?.Invoke(ocx);
            }
        }

        internal static void RunCardsEachRound(Rationale rat)
        {
            var guardian = rat.GameCtx.GetControlEntity();
            var ocx = new OperationContext(rat, guardian, guardian);

            foreach (var card in CurrentValorCards)
            {
                card.EachRound?.Invoke(ocx);
            }
        }

        internal static ValorCard[] GetCards()
        {
            var who = new List<ValorCard>();

            // Contains compares references and the templates are loaded once, so this keeps
            // drawing until it holds three different template cards.
            while (who.Count < 3)
            {
                var card = GetCard();
                if (!who.Contains(card))
                    who.Add(card);
            }

            // Ensures a high-stakes offer in the middle slot. The replacement cannot duplicate
            // another slot, since none of them is HighStakes.
            if (!who.Any(it => it.HighStakes))
            {
                who[1] = GetCard(true);
            }

            return who.ToArray();
        }
    }
}
