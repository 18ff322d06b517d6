/*
 * Builds the reward cards a fortune draw can offer and filters them by level. Each card carries an
 * optional item, a display label in stake, an optional action run when it applies, an inclusive
 * level range and a flag for spoils penalties. GetCards finds every public property of
 * FortuneTemplates by reflection, reads each one to get a freshly built card, and keeps those
 * whose range holds the given level. Adding a card only takes a new property in FortuneTemplates.
 * Its getter must return a FortuneCard, or the cast in GetCards throws.
 */
using StepBack.WorldEmulator;
using StepBack.Game.Items;

namespace StepBack.ActionFactories.Microprograms
{
	public class FortuneCard
    {
        /// <summary>
        /// Item tied to the card; it stays null for cards that only run an action, such as the
        /// spoils and token cards.
        /// </summary>
        public ItemEntity item = null;
        public string stake = null;
        /// <summary>
        /// Effect run when the card applies; null for the plain item cards, so callers must check
        /// it before invoking.
        /// </summary>
        public Action act = null;
        
        /// <summary>
        /// Inclusive level range tested by GetCards; the defaults 0 to 3 make a card available at
        /// every level unless a template narrows it.
        /// </summary>
        public int minLevel = 0;
        public int maxLevel = 3;

        /// <summary>
        /// Set only on the spoils-reduction templates.
        /// </summary>
        public bool bad = false;

        /// <summary>
        /// A null level skips the range test and returns every template, while a value keeps only
        /// cards with minLevel &lt;= level &lt;= maxLevel. At level 1 that keeps Branch (0–1),
        /// Token3 (1–1) and BarrelPotion (1–3), but not Gem_Rescue (2–3).
        /// </summary>
        public static List<FortuneCard> GetCards(int? level)
        {
			List<FortuneCard> array = new List<FortuneCard>();
			FortuneTemplates fortuneTemplates = new FortuneTemplates();
			// GetProperties with no arguments returns public instance and static properties. These
			// templates are static, so the instance passed to GetValue below is ignored.
			var TemplatesArray = typeof(FortuneTemplates).GetProperties();

			foreach (var item in TemplatesArray) 
			{
				FortuneCard _c = (FortuneCard)item.GetValue(fortuneTemplates);

				if (level.HasValue?(level >= _c.minLevel && level <= _c.maxLevel):true)
				{
					array.Add(_c);
				}
			}

			return array;
		}
    }

    public class FortuneTemplates 
    {
        /// <summary>
        /// Each getter builds a new card on every read, so no card returned by GetCards is shared
        /// with another call.
        /// </summary>
        public static FortuneCard Branch { get => new FortuneCard() { item = ItemTemplates.Branch, stake = "Branch", maxLevel = 1 }; }
        public static FortuneCard Sand { get => new FortuneCard() { item = ItemTemplates.Sand, stake = "Sand", maxLevel = 1 }; }
        public static FortuneCard Rock { get => new FortuneCard() { item = ItemTemplates.Rock, stake = "Rock", maxLevel = 1 }; }
        public static FortuneCard Vial { get => new FortuneCard() { item = ItemTemplates.Vial, stake = "Vial", maxLevel = 1, act = () => { SB.Rationale.GameCtx.GetControlEntity().GetItems().Add((ItemEntity)ItemTemplates.Vial); }}; }

        public static FortuneCard BarrelPotion { get => new FortuneCard() { item = ItemTemplates.BarrelPotion, stake = "BarrelPotion", minLevel = 1 }; }
        public static FortuneCard Shard { get => new FortuneCard() { item = ItemTemplates.Shard, stake = "Shard", minLevel = 1 }; }
        public static FortuneCard Gem_Rescue { get => new FortuneCard() { item = ItemTemplates.Gem_Rescue, stake = "Gem_Rescue", minLevel = 2 }; }

        /// <summary>
        /// Spoils are scaled and rounded back to an int with Convert.ToInt32. For example, 200
        /// spoils become 180 under the -10% card and 50 under the -75% card, which keeps a quarter.
        /// </summary>
        public static FortuneCard Minus5Percent { get => new FortuneCard() { stake = "-5% Spoils", act = () => { SB.Rationale.State.Facts.Spoils = Convert.ToInt32(SB.Rationale.State.Facts.Spoils * 0.95); }, bad = true }; }
        public static FortuneCard Minus10Percent { get => new FortuneCard() { stake = "-10% Spoils", act = () => { SB.Rationale.State.Facts.Spoils = Convert.ToInt32(SB.Rationale.State.Facts.Spoils * 0.90); }, bad = true }; }
        public static FortuneCard Minus20Percent { get => new FortuneCard() { stake = "-20% Spoils", act = () => { SB.Rationale.State.Facts.Spoils = Convert.ToInt32(SB.Rationale.State.Facts.Spoils * 0.80); }, bad = true }; }
        public static FortuneCard Minus25Percent { get => new FortuneCard() { stake = "-25% Spoils", act = () => { SB.Rationale.State.Facts.Spoils = Convert.ToInt32(SB.Rationale.State.Facts.Spoils * 0.75); }, minLevel = 1, bad = true }; }
        public static FortuneCard Minus30Percent { get => new FortuneCard() { stake = "-30% Spoils", act = () => { SB.Rationale.State.Facts.Spoils = Convert.ToInt32(SB.Rationale.State.Facts.Spoils * 0.70); }, minLevel = 1, bad = true }; }
        public static FortuneCard Minus50Percent { get => new FortuneCard() { stake = "-50% Spoils", act = () => { SB.Rationale.State.Facts.Spoils = Convert.ToInt32(SB.Rationale.State.Facts.Spoils * 0.50); }, minLevel = 1, bad = true }; }
        public static FortuneCard Minus75Percent { get => new FortuneCard() { stake = "-75% Spoils", act = () => { SB.Rationale.State.Facts.Spoils = Convert.ToInt32(SB.Rationale.State.Facts.Spoils * 0.25); }, minLevel = 2, bad = true }; }
        public static FortuneCard Minus100Percent { get => new FortuneCard() { stake = "-100% Spoils", act = () => { SB.Rationale.State.Facts.Spoils = 0; }, minLevel = 2, bad = true }; }

        /// <summary>
        /// Token cards add to the shared ValorSystem.Tokens counter instead of granting an item.
        /// </summary>
        public static FortuneCard Token1 { get => new FortuneCard() { stake = "+1 Valor Token", act = () => { ValorSystem.Tokens += 1; }, maxLevel = 1 }; } 
        public static FortuneCard Token2 { get => new FortuneCard() { stake = "+2 Valor Tokens", act = () => { ValorSystem.Tokens += 2; }, minLevel = 2}; }
        public static FortuneCard Token3 { get => new FortuneCard() { stake = "+3 Valor Tokens", act = () => { ValorSystem.Tokens += 3; }, minLevel = 1, maxLevel = 1 }; }
        public static FortuneCard Token4 { get => new FortuneCard() { stake = "+4 Valor Tokens", act = () => { ValorSystem.Tokens += 4; }, minLevel = 2 }; }
    }
}
