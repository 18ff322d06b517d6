/*
 * Runs a self-contained poker card game with purchasable score modifiers inside an 80×26 character
 * box. Init builds the raster, the joker pool and the first blind, and the host then calls
 * ProcessFrame once per frame. Each frame clears the layer, advances timers and effects, branches
 * on the state field to update and draw the current screen, overlays any message and effects, and
 * finally applies the pending key through SendKey. Playing a hand runs timed scoring steps that
 * add card values and call each owned joker's OnScore on a shared ScoreContext; the result then
 * wins the round (payout, then shop), continues play, or ends the game through ProcessResult.
 * Deck, hand, owned jokers, money, ante and the upgraded hand-score table persist across states,
 * and many joker lambdas read them directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using static StepBack.Helpers.AsciiHelpers;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
	/// <summary>
	/// All mutable game state lives in instance fields, and the joker lambdas built in
	/// InitializeJokers read several of them (money, ante, hand, deck, effects, handsRemaining) at
	/// the moment they trigger, so changing those fields between scoring steps changes what jokers
	/// add.
	/// </summary>
	public class MP_BonusJokerPoker : Microprogram
	{
		/// <summary>
		/// Backs isExecuting; Init sets it to true and ProcessResult sets it to false, after which
		/// ProcessFrame returns null.
		/// </summary>
		private bool _isExecuting;
		/// <summary>
		/// Stored by Init so that joker lambdas, SetBackground and the header drawing can reach
		/// ctx_Rationale and its Spoils counter between frames.
		/// </summary>
		private OperationContext ocx;
		/// <summary>
		/// Package given to Init; every ColorizeRegion call goes through it, and ProcessFrame also
		/// passes this same package to SendKey, so input is read from its fn_input.
		/// </summary>
		private ScenePackage scene;
		/// <summary>
		/// Private 80×26 raster with a single character layer; WorkLayer is blanked at the start of
		/// every frame and its raster is what ProcessFrame returns.
		/// </summary>
		private Raster localRaster;
		private CharLayer WorkLayer;

		// --- Enums & Models ---
		enum GameState { Intro, Shop, BlindSelect, Playing, Scoring, GameOver, Discarding, RoundWin, JokerEditor }
		/// <summary>
		/// Starts at Intro, but Init calls StartRun, which ends in StartBlind setting BlindSelect,
		/// so the first drawn screen is the blind screen.
		/// </summary>
		private GameState state = GameState.Intro;
		
		// --- Run State ---
		private List<Joker> ownedJokers = new List<Joker>();
		/// <summary>
		/// Draw pile, rebuilt and shuffled at every blind; cards are taken from the end of the
		/// list.
		/// </summary>
		private List<Card> deck = new List<Card>();
		/// <summary>
		/// Normally eight cards kept sorted by Value; list order is also the on-screen slot order
		/// and forms the first part of cursorIndex's range during play.
		/// </summary>
		private List<Card> hand = new List<Card>();
		
		// --- Blind State ---
		private int ante = 1;
		/// <summary>
		/// Reset to 4 per blind and decremented in PlayHand before scoring; it also feeds the win
		/// payout and the Blue Screen Joker.
		/// </summary>
		private int handsRemaining;
		/// <summary>
		/// Reset to 3 per blind; DiscardHand refuses to run once it reaches zero.
		/// </summary>
		private int discardsRemaining;
		/// <summary>
		/// Sum of every Chips × Mult result this blind; compared with currentBlindTarget after each
		/// scored hand.
		/// </summary>
		private int currentRoundScore;
		private int currentBlindTarget;
		/// <summary>
		/// Base money for beating the current blind; WinRound adds the hands left on top.
		/// </summary>
		private int roundReward;

		// --- Economy & Shop State ---
		private int money = 0;
		/// <summary>
		/// Three picks from allJokers drawn with replacement, so the same instance can be offered
		/// twice; bought entries are removed from this list.
		/// </summary>
		private List<Joker> shopJokers = new List<Joker>();
		/// <summary>
		/// Price of a reroll; RerollShop raises it by one after each paid reroll, and StartRun
		/// leaves it unchanged.
		/// </summary>
		private int rerollCost = 5;
		/// <summary>
		/// When true, focus is in the upgrade pane and shopRightCursor chooses the panel;
		/// shopCursor then keeps its value but is not moved or used.
		/// </summary>
		private bool shopCursorOnRight = false;
		private int shopRightCursor = 0; // 0=Mult, 1=Chips
		
		/// <summary>
		/// Chosen at random in GenerateShop from every hand type; both upgrade panels can name the
		/// same type.
		/// </summary>
		private PokerHandType shopUpgradeHandMult; // The Hand Type being upgraded for Mult
		private PokerHandType shopUpgradeHandChips; // The Hand Type being upgraded for Chips
		/// <summary>
		/// Set after buying; hides that panel and blocks a second purchase until GenerateShop
		/// clears it.
		/// </summary>
		private bool upgradePurchasedMult = false;
		private bool upgradePurchasedChips = false;
		
		/// <summary>
		/// Seeded in Init and shared by shuffling, shop picks, chance jokers and particle angles,
		/// so the number of particles spawned shifts the values later draws receive.
		/// </summary>
		private Random rng;

		// --- Input State ---
		private int cursorIndex = 0; // 0-7 for hand, 8+ for jokers
		/// <summary>
		/// Positions are relative to shopJokers.Count; the trailing numbers hold only while three
		/// jokers are listed, because buying one shifts Reroll, Editor and Next Round up by one.
		/// </summary>
		private int shopCursor = 0;  // 0-2 for shop jokers, 3 for Reroll, 4 for Editor, 5 for Next Round
		private string message = "";
		/// <summary>
		/// Frames left to show message; ShowMessage sets 60, and a newer message replaces the
		/// current one.
		/// </summary>
		private int messageTimer = 0;
		
		// --- Context Menu State ---
		private bool showContextMenu = false;
		private int contextMenuIndex = 0;
		/// <summary>
		/// Order must match the case numbers in ExecuteContextMenuAction.
		/// </summary>
		private string[] contextMenuOptions = { "PLAY HAND", "DISCARD", "CANCEL" };

		// --- Joker Menu State ---
		private bool showJokerMenu = false;
		/// <summary>
		/// Shared by the in-play joker menu (three options below) and the editor's confirmation
		/// menu, where 0 means SELL and 1 means CANCEL.
		/// </summary>
		private int jokerMenuIndex = 0;
		/// <summary>
		/// Order must match the case numbers in ExecuteJokerMenuAction.
		/// </summary>
		private string[] jokerMenuOptions = { "MOVE LEFT", "MOVE RIGHT", "SELL" };

		// --- Audio & Background State ---
		private string[] playlist = {
			"CDL_Summerlove.mid",
			"DOM_Yajir.mid",
			"DOM_Monopol.mid",
			"CDL_WeatherForcast.mid",
			"DN_Deem.mid"
		};
		/// <summary>
		/// Advanced cyclically on Next Round; wraps back to the first track after the last.
		/// </summary>
		private int playlistIndex = 0;

		/// <summary>
		/// Names handed to SetBackground; indexed by backgroundIndex, which advances together with
		/// the playlist.
		/// </summary>
		private string[] backgroundList = {
			"BG_JsPort_FIELD_MovingTargetFull",
			"BG_JsPort_FIELD_GlitchTriangles",
			"BG_JsPort_FIELD_FlowerUniverse",
			"BG_JsPort_ABSTRACT_CornerGlitchSquares",
			"BG_JsPort_CIRCLE_DancingCrosses"
		};
		private int backgroundIndex = 0;

		// --- Scoring State ---
		private ScoreContext scoringContext;
		/// <summary>
		/// Cards EvaluateHand counted as scoring; only these add their Value to Chips in scoring
		/// step 2, while jokers see the whole played set.
		/// </summary>
		private List<Card> scoringHand;
		/// <summary>
		/// Scoring phase 0 to 4 in UpdateScoring; reset to 0 when a hand finishes.
		/// </summary>
		private int scoringStep = 0;
		/// <summary>
		/// Frames to wait before the next scoring action; WinRound also reuses it for the pause
		/// before the shop.
		/// </summary>
		private int scoringTimer = 0;
		/// <summary>
		/// Frames before the next empty slot is revealed during the discard animation.
		/// </summary>
		private int discardTimer = 0;
		/// <summary>
		/// Position within scoringHand in step 2 and within ownedJokers in step 3.
		/// </summary>
		private int scoringIndex = 0;

		// --- Visual Effects ---
		private List<VisualEffect> effects = new List<VisualEffect>();

		// --- Balatro-ish Mechanics ---
		private static readonly Dictionary<PokerHandType, (int Chips, int Mult)> DefaultHandScores = new()
		{
			{ PokerHandType.HighCard, (5, 1) },
			{ PokerHandType.Pair, (10, 2) },
			{ PokerHandType.TwoPair, (20, 2) },
			{ PokerHandType.ThreeKind, (30, 3) },
			{ PokerHandType.Straight, (30, 4) },
			{ PokerHandType.Flush, (35, 4) },
			{ PokerHandType.FullHouse, (40, 4) },
			{ PokerHandType.FourKind, (60, 7) },
			{ PokerHandType.StraightFlush, (100, 8) },
			{ PokerHandType.RoyalFlush, (100, 8) },
		};

		/// <summary>
		/// Per-run copy of DefaultHandScores; shop upgrades replace entries here, and since the
		/// tuple values are value types the static defaults stay as they are for the next run.
		/// </summary>
		private Dictionary<PokerHandType, (int Chips, int Mult)> currentHandScores;

		/// <summary>
		/// Pool the shop draws from; shop and owned lists hold references to these same objects, so
		/// a scaling joker's Bonus carries over between hands and is shared by any duplicate copies
		/// owned.
		/// </summary>
		List<Joker> allJokers;

		/// <summary>
		/// Fixed box size; all centring maths below (for example (80 − 40) / 2 = 20 for a 40-wide
		/// box) is derived from these two values.
		/// </summary>
		public override int boxSizeX => 80;
		public override int boxSizeY => 26;
		public override bool isExecuting => _isExecuting;

		/// <summary>
		/// Order matters: ocx must be stored before SetBackground reads ctx_Rationale, rng must
		/// exist before StartRun shuffles the deck, and allJokers must be built before any shop is
		/// generated.
		/// </summary>
		public override void Init(OperationContext _ocx, ScenePackage pck)
		{
			ocx = _ocx;
			scene = pck;
			this._isExecuting = true;
			
			localRaster = new Raster(boxSizeX, boxSizeY);
			WorkLayer = localRaster.AddNewLayer<CharLayer>();
			WorkLayer.ResetLayer();

			// Seeds this game's generator from the global random source, so each Init gets a
			// different sequence.
			rng = new Random(Globals.IntemporalRandom.Next());
			
			// Initialize Context for Music/Color/Sound
			if (!MP_BonusSelector.inSelector)
			{
				// Only outside the bonus selector does the game take the shared rationale and
				// switch its context to WORLD.
				ocx.ctx_Rationale = SB.Rationale;
				ocx.ctx_Rationale.State.Context = GameContext.WORLD;
			}

			// --- Background & Audio Setup ---
			backgroundIndex = 0;
			// Starts on the first background, as the playlist does below.
			SetBackground();

			playlistIndex = 0;
			MidiLogic.PlayMidi(playlist[playlistIndex]);

			// --- Joker Definitions ---
			InitializeJokers();

			StartRun();
		}

		/// <summary>
		/// Wraps the current background name in a package aimed at the engine's background
		/// sub-raster and hands it to the action factory.
		/// </summary>
		private void SetBackground()
		{
			var scenePck = new ScenePackage
			{
				Raster = GameEngine.Background_SubRaster,
				Name = backgroundList[backgroundIndex],
				ctx_rationale = ocx.ctx_Rationale
			};
			ActionFactory.SetAnimatedBackground(scenePck);
		}

		/// <summary>
		/// Builds the shop pool as lambdas over ScoreContext; each returns true when it changed
		/// something, which scoring step 3 uses to choose a long pause with flash effects or a
		/// 2-frame skip.
		/// </summary>
		private void InitializeJokers()
		{
			allJokers = new List<Joker>
			{
				// --- SUIT JOKERS ---
				new Joker { Name = "Pine Joker", Desc = "+4 Mult for Spades", Cost = 4, OnScore = (ctx) => { 
					// Triggers if any played card has the suit, not only scoring cards, and adds a
					// flat +4 however many such cards there are.
					if (ctx.PlayedHand.Any(c => c.Suit == '♠')) { ctx.Mult += 4; return true; }
					return false;
				}},
				new Joker { Name = "Maple Joker", Desc = "+4 Mult for Hearts", Cost = 4, OnScore = (ctx) => { 
					if (ctx.PlayedHand.Any(c => c.Suit == '♥')) { ctx.Mult += 4; return true; }
					return false;
				}},
				new Joker { Name = "Birch Joker", Desc = "+4 Mult for Diamonds", Cost = 4, OnScore = (ctx) => { 
					if (ctx.PlayedHand.Any(c => c.Suit == '♦')) { ctx.Mult += 4; return true; }
					return false;
				}},
				new Joker { Name = "Cedar Joker", Desc = "+4 Mult for Clubs", Cost = 4, OnScore = (ctx) => { 
					if (ctx.PlayedHand.Any(c => c.Suit == '♣')) { ctx.Mult += 4; return true; }
					return false;
				}},
				
				// --- HAND TYPE JOKERS ---
				new Joker { Name = "Palm Joker", Desc = "+8 Mult if Pair", Cost = 5, OnScore = (ctx) => { 
					// Fires for every hand type that contains at least a pair, so a Four of a Kind
					// also earns this bonus.
					if (ctx.HandType == PokerHandType.Pair || ctx.HandType == PokerHandType.TwoPair || ctx.HandType == PokerHandType.ThreeKind || ctx.HandType == PokerHandType.FullHouse || ctx.HandType == PokerHandType.FourKind) { ctx.Mult += 8; return true; }
					return false;
				}},
				new Joker { Name = "Elm Joker", Desc = "+12 Mult if 3 Kind", Cost = 5, OnScore = (ctx) => { 
					if (ctx.HandType == PokerHandType.ThreeKind || ctx.HandType == PokerHandType.FullHouse || ctx.HandType == PokerHandType.FourKind) { ctx.Mult += 12; return true; }
					return false;
				}},
				new Joker { Name = "Ash Joker", Desc = "+20 Mult if 4 Kind", Cost = 6, OnScore = (ctx) => { 
					if (ctx.HandType == PokerHandType.FourKind) { ctx.Mult += 20; return true; }
					return false;
				}},
				new Joker { Name = "Yew Joker", Desc = "+12 Mult if Straight", Cost = 6, OnScore = (ctx) => { 
					if (ctx.HandType == PokerHandType.Straight || ctx.HandType == PokerHandType.StraightFlush || ctx.HandType == PokerHandType.RoyalFlush) { ctx.Mult += 12; return true; }
					return false;
				}},
				new Joker { Name = "Fir Joker", Desc = "+10 Mult if Flush", Cost = 6, OnScore = (ctx) => { 
					if (ctx.HandType == PokerHandType.Flush || ctx.HandType == PokerHandType.StraightFlush || ctx.HandType == PokerHandType.RoyalFlush) { ctx.Mult += 10; return true; }
					return false;
				}},
				new Joker { Name = "Spruce Joker", Desc = "+15 Mult if Full House", Cost = 6, OnScore = (ctx) => { 
					if (ctx.HandType == PokerHandType.FullHouse) { ctx.Mult += 15; return true; }
					return false;
				}},
				new Joker { Name = "Aspen Joker", Desc = "+10 Mult if Two Pair", Cost = 5, OnScore = (ctx) => { 
					if (ctx.HandType == PokerHandType.TwoPair || ctx.HandType == PokerHandType.FullHouse || ctx.HandType == PokerHandType.FourKind) { ctx.Mult += 10; return true; }
					return false;
				}},
				// --- CHIP JOKERS ---
				new Joker { Name = "Oak Joker", Desc = "+50 Chips if High Card", Cost = 4, OnScore = (ctx) => { 
					if (ctx.HandType == PokerHandType.HighCard) { ctx.Chips += 50; return true; }
					return false;
				}},
				new Joker { Name = "Willow Joker", Desc = "+30 Chips per Low card (2-5)", Cost = 5, OnScore = (ctx) => {
					// Card values start at 2, so this counts 2 to 5; playing 2, 3 and 9 gives two
					// low cards and +60 Chips.
					int c = ctx.PlayedHand.Count(cd => cd.Value <= 5);
					if (c > 0) { ctx.Chips += 30 * c; return true; }
					return false;
				}},
				new Joker { Name = "Baobab Joker", Desc = "+100 Chips if 3 Kind", Cost = 5, OnScore = (ctx) => { 
					if (ctx.HandType == PokerHandType.ThreeKind || ctx.HandType == PokerHandType.FullHouse || ctx.HandType == PokerHandType.FourKind) { ctx.Chips += 100; return true; }
					return false;
				}},
				new Joker { Name = "Bonsai Joker", Desc = "+20 Mult if <= 3 cards", Cost = 5, OnScore = (ctx) => { 
					if (ctx.PlayedHand.Count <= 3) { ctx.Mult += 20; return true; }
					return false;
				}},

				// --- ANTE JOKERS ---
				new Joker { Name = "Sequoia Joker", Desc = "+15 Mult", Cost = 8, OnScore = (ctx) => { 
					ctx.Mult += 15; return true; 
				}},
				new Joker { Name = "Chestnut Joker", Desc = "+4 Mult per Even card", Cost = 5, OnScore = (ctx) => { 
					// The < 11 check leaves only 2, 4, 6, 8 and 10, so Queens (12) do not count as
					// even.
					int c = ctx.PlayedHand.Count(cd => cd.Value % 2 == 0 && cd.Value < 11);
					if (c > 0) { ctx.Mult += 4 * c; return true; }
					return false;
				}},
				new Joker { Name = "Walnut Joker", Desc = "+30 Chips per Odd card", Cost = 5, OnScore = (ctx) => { 
					// Counts 3, 5, 7 and 9, plus the Ace (value 14) through the explicit check;
					// Jack and King are excluded.
					int c = ctx.PlayedHand.Count(cd => (cd.Value % 2 != 0 && cd.Value < 11) || cd.Value == 14);
					if (c > 0) { ctx.Chips += 30 * c; return true; }
					return false;
				}},
				new Joker { Name = "Root Joker", Desc = "+2 Chips per $1", Cost = 6, OnScore = (ctx) => { 
					// Reads the live money field when it triggers; with $7 it adds 14 Chips.
					if (money > 0) { ctx.Chips += 2 * money; return true; }
					return false;
				}},
				new Joker { Name = "Bark Joker", Desc = "+10 Mult if no Face cards", Cost = 5, OnScore = (ctx) => {
					// Face cards are values 11 to 13; an Ace does not count as a face here.
					if (!ctx.PlayedHand.Any(c => c.Value >= 11 && c.Value <= 13)) { ctx.Mult += 10; return true; }
					return false;
				}},
				new Joker { Name = "Trunk Joker", Desc = "+10 Mult if all Face cards", Cost = 5, OnScore = (ctx) => {
					if (ctx.PlayedHand.All(c => c.Value >= 11 && c.Value <= 13)) { ctx.Mult += 10; return true; }
					return false;
				}},
				new Joker { Name = "Sapling Joker", Desc = "+20 Mult if Ante <= 2", Cost = 4, OnScore = (ctx) => { 
					// Reads the run's ante, which rises by one on each Next Round.
					if (ante <= 2) { ctx.Mult += 20; return true; }
					return false;
				}},
				new Joker { Name = "Forest Joker", Desc = "+5 Mult per Joker", Cost = 6, OnScore = (ctx) => { 
					// Counts every owned joker including itself; with three owned it adds +15.
					ctx.Mult += (5 * ownedJokers.Count); return true;
				}},
				new Joker { Name = "Lumberjack Joker", Desc = "+10 Mult, -2 Chips", Cost = 4, OnScore = (ctx) => { 
					// Always returns true, so it flashes and lowers Chips by 2 on every hand.
					ctx.Mult += 10; ctx.Chips -= 2; return true;
				}},

				// --- SPOIL JOKERS ---
				new GoldJoker { Name = "Golden Joker", Desc = "+200♦ if Flush", Cost = 6, OnScore = (ctx) => {
					if (ctx.HandType == PokerHandType.Flush || ctx.HandType == PokerHandType.StraightFlush || ctx.HandType == PokerHandType.RoyalFlush) {
						ocx.ctx_Rationale.State.Facts.Spoils += 200; return true; 
					}
					return false;
				}},
				new GoldJoker { Name = "Silver Joker", Desc = "+200♦ if Straight", Cost = 6, OnScore = (ctx) => {
					if (ctx.HandType == PokerHandType.Straight || ctx.HandType == PokerHandType.StraightFlush || ctx.HandType == PokerHandType.RoyalFlush) {
						ocx.ctx_Rationale.State.Facts.Spoils += 200; return true; 
					}
					return false;
				}},
				new GoldJoker { Name = "Bronze Joker", Desc = "+200♦ if Full House", Cost = 6, OnScore = (ctx) => {
					if (ctx.HandType == PokerHandType.FullHouse) {
						ocx.ctx_Rationale.State.Facts.Spoils += 200; return true; 
					}
					return false;
				}},
				new GoldJoker { Name = "Diamond Joker", Desc = "+50♦ per Diamond card", Cost = 5, OnScore = (ctx) => {
					int c = ctx.PlayedHand.Count(cd => cd.Suit == '♦');
					if (c > 0) { ocx.ctx_Rationale.State.Facts.Spoils += c * 50; return true; }
					return false;
				}},
				new GoldJoker { Name = "Ruby Joker", Desc = "+50♦ per Heart card", Cost = 5, OnScore = (ctx) => {
					int c = ctx.PlayedHand.Count(cd => cd.Suit == '♥');
					if (c > 0) { ocx.ctx_Rationale.State.Facts.Spoils += c * 50; return true; }
					return false;
				}},
				new GoldJoker { Name = "Emerald Joker", Desc = "+50♦ per Club card", Cost = 5, OnScore = (ctx) => {
					int c = ctx.PlayedHand.Count(cd => cd.Suit == '♣');
					if (c > 0) { ocx.ctx_Rationale.State.Facts.Spoils += c * 50; return true; }
					return false;
				}},
				new GoldJoker { Name = "Sapphire Joker", Desc = "+50♦ per Spade card", Cost = 5, OnScore = (ctx) => {
					int c = ctx.PlayedHand.Count(cd => cd.Suit == '♠');
					if (c > 0) { ocx.ctx_Rationale.State.Facts.Spoils += c * 50; return true; }
					return false;
				}},
				new GoldJoker { Name = "Platinum Joker", Desc = "+400♦ if 4 of a Kind", Cost = 8, OnScore = (ctx) => {
					if (ctx.HandType == PokerHandType.FourKind) {
						ocx.ctx_Rationale.State.Facts.Spoils += 400; return true; 
					}
					return false;
				}},
				new GoldJoker { Name = "Midas Joker", Desc = "+40♦ per Face Card", Cost = 7, OnScore = (ctx) => {
					int c = ctx.PlayedHand.Count(cd => cd.Value >= 11 && cd.Value <= 13);
					if (c > 0) { ocx.ctx_Rationale.State.Facts.Spoils += c * 40; return true; }
					return false;
				}},
				new GoldJoker { Name = "Alchemy Joker", Desc = "-50 Chips, +300♦", Cost = 6, OnScore = (ctx) => {
					// Needs at least 50 Chips when it runs, so placing it after chip jokers in the
					// owned order decides whether it fires.
					if (ctx.Chips >= 50) {
						ctx.Chips -= 50;
						ocx.ctx_Rationale.State.Facts.Spoils += 300; 
						return true; 
					}
					return false;
				}},
				new GoldJoker { Name = "Transmutation Joker", Desc = "-10 Mult, +300♦", Cost = 6, OnScore = (ctx) => {
					// Same idea as Alchemy for Mult: it fires only when Mult is at least 10 at its
					// turn.
					if (ctx.Mult >= 10) {
						ctx.Mult -= 10;
						ocx.ctx_Rationale.State.Facts.Spoils += 300; 
						return true; 
					}
					return false;
				}},
				new GoldJoker { Name = "Treasure Joker", Desc = "+1♦ per 15♦ owned", Cost = 9, OnScore = (ctx) => {
					// Integer division: 300 spoils gives +20, and anything under 15 gives nothing.
					int add = ocx.ctx_Rationale.State.Facts.Spoils / 15;
					if (add > 0) { ocx.ctx_Rationale.State.Facts.Spoils += add; return true; }
					return false;
				}},
				new GoldJoker { Name = "Gemstone Joker", Desc = "+25♦ per Face in Hand", Cost = 6, OnScore = (ctx) => {
					// Counts cards left in the hand that were not played this turn, using the hand
					// field rather than the context.
					int c = hand.Count(cd => !cd.Played && cd.Value >= 11 && cd.Value <= 13);
					if (c > 0) { ocx.ctx_Rationale.State.Facts.Spoils += c * 25; return true; }
					return false;
				}},
				new GoldJoker { Name = "Coin Joker", Desc = "+150♦ if 1 card played", Cost = 4, OnScore = (ctx) => {
					if (ctx.PlayedHand.Count == 1) { ocx.ctx_Rationale.State.Facts.Spoils += 150; return true; }
					return false;
				}},
				new GoldJoker { Name = "Ingot Joker", Desc = "+250♦ if 5 cards played", Cost = 5, OnScore = (ctx) => {
					if (ctx.PlayedHand.Count == 5) { ocx.ctx_Rationale.State.Facts.Spoils += 250; return true; }
					return false;
				}},

				// --- MINERAL JOKERS ---
				new Joker { Name = "Granite Joker", Desc = "+50 Chips", Cost = 5, OnScore = (ctx) => {
					ctx.Chips += 50; return true;
				}},
				new Joker { Name = "Marble Joker", Desc = "+10 Mult", Cost = 5, OnScore = (ctx) => {
					ctx.Mult += 10; return true;
				}},
				new Joker { Name = "Slate Joker", Desc = "+4 Mult per card played", Cost = 6, OnScore = (ctx) => {
					ctx.Mult += (ctx.PlayedHand.Count * 4); return true;
				}},
				new Joker { Name = "Basalt Joker", Desc = "+15 Mult if Black suit", Cost = 6, OnScore = (ctx) => {
					if (ctx.PlayedHand.Any(c => c.Suit == '♠' || c.Suit == '♣')) { ctx.Mult += 15; return true; }
					return false;
				}},
				new Joker { Name = "Sandstone Joker", Desc = "+15 Mult if Red suit", Cost = 6, OnScore = (ctx) => {
					if (ctx.PlayedHand.Any(c => c.Suit == '♥' || c.Suit == '♦')) { ctx.Mult += 15; return true; }
					return false;
				}},
				new Joker { Name = "Obsidian Joker", Desc = "+10 Mult, +20 Chips", Cost = 7, OnScore = (ctx) => {
					ctx.Mult += 10; ctx.Chips += 20; return true;
				}},
				new Joker { Name = "Limestone Joker", Desc = "+100 Chips if Pair/2Pair", Cost = 5, OnScore = (ctx) => {
					if (ctx.HandType == PokerHandType.Pair || ctx.HandType == PokerHandType.TwoPair) { ctx.Chips += 100; return true; }
					return false;
				}},
				new Joker { Name = "Geode Joker", Desc = "1 in 4 chance +30 Mult", Cost = 6, OnScore = (ctx) => {
					// Next(4) returns 0 to 3, so this fires with probability 1 in 4.
					if (rng.Next(4) == 0) { ctx.Mult += 30; return true; }
					return false;
				}},
				new Joker { Name = "Pumice Joker", Desc = "1 in 5 chance Chips=400", Cost = 6, OnScore = (ctx) => {
					// Replaces Chips with 400 instead of adding, so it discards whatever earlier
					// jokers and cards contributed.
					if (rng.Next(5) == 0) { ctx.Chips = 400; return true; }
					return false;
				}},
				new Joker { Name = "Magma Joker", Desc = "+30 Mult if Flush else -5", Cost = 7, OnScore = (ctx) => {
					// Returns true in both branches, so the −5 also counts as a trigger and plays
					// the flash.
					if (ctx.HandType == PokerHandType.Flush || ctx.HandType == PokerHandType.StraightFlush || ctx.HandType == PokerHandType.RoyalFlush) { ctx.Mult += 30; }
					else { ctx.Mult -= 5; }
					return true;
				}},
				new Joker { Name = "Meteorite Joker", Desc = "1 in 20 chance +500 Chips", Cost = 6, OnScore = (ctx) => {
					if (rng.Next(20) == 0) { ctx.Chips += 500; return true; }
					return false;
				}},
				new Joker { Name = "Kryptonite Joker", Desc = "+25 Mult, -5 per Face", Cost = 8, OnScore = (ctx) => {
					ctx.Mult += 25;
					int fc = ctx.PlayedHand.Count(c => c.Value >= 11 && c.Value <= 13);
					// Net effect is 25 − 5 × faces; three faces leave +10.
					if (fc > 0) ctx.Mult -= (5 * fc);
					return true;
				}},
				new Joker { Name = "Rune Stone Joker", Desc = "Random Reward", Cost = 6, OnScore = (ctx) => {
					// Three equally likely outcomes from Next(3).
					int r = rng.Next(3);
					if (r == 0) ctx.Mult += 10;
					else if (r == 1) ctx.Chips += 50;
					else ocx.ctx_Rationale.State.Facts.Spoils += 100;
					return true;
				}},
				new Joker { Name = "Gravel Joker", Desc = "+1 Mult per card in deck", Cost = 6, OnScore = (ctx) => {
					// Uses the cards left in the draw pile at scoring time; right after a fresh
					// blind that is 52 − 8 = 44.
					ctx.Mult += deck.Count; return true;
				}},
				new Joker { Name = "Monolith Joker", Desc = "x3 Mult if 1 card played", Cost = 8, OnScore = (ctx) => {
					// Multiplies rather than adds, so its value depends on how much Mult earlier
					// jokers in the owned order added.
					if (ctx.PlayedHand.Count == 1) { ctx.Mult *= 3; return true; }
					return false;
				}},
				
				// --- GLITCH JOKERS ---
				new Joker { Name = "Missi Joker", Desc = "Random Mult (0-30)", Cost = 5, OnScore = (ctx) => {
					// Next(31) gives 0 to 30 inclusive.
					int r = rng.Next(31);
					ctx.Mult += r;
					return true;
				}},
				new Joker { Name = "Overflow Joker", Desc = "If Chips > 100, +100 Chips", Cost = 6, OnScore = (ctx) => {
					if (ctx.Chips > 100) { ctx.Chips += 100; return true; }
					return false;
				}},
				new Joker { Name = "Bitflip Joker", Desc = "1 in 4 chance x2 Mult", Cost = 8, OnScore = (ctx) => {
					if (rng.Next(4) == 0) { ctx.Mult *= 2; return true; }
					return false;
				}},
				new Joker { Name = "NullRef Joker", Desc = "+20 Mult if High Card", Cost = 5, OnScore = (ctx) => {
					if (ctx.HandType == PokerHandType.HighCard) { ctx.Mult += 20; return true; }
					return false;
				}},
				new Joker { Name = "Blue Screen Joker", Desc = "+40 Mult if 1 Hand left", Cost = 7, OnScore = (ctx) => {
					// PlayHand decrements before scoring, so this fires on the hand that leaves
					// exactly one more to play (the third of four), not on the last one.
					if (handsRemaining == 1) { ctx.Mult += 40; return true; }
					return false;
				}},
				new Joker { Name = "404 Joker", Desc = "+4 Mult, +40 Chips", Cost = 4, OnScore = (ctx) => {
					ctx.Mult += 4; ctx.Chips += 40; return true;
				}},
				new Joker { Name = "Spaghetti Joker", Desc = "+10 Mult, +10 Chips, +1$", Cost = 6, OnScore = (ctx) => {
					// Raises game money during scoring, so a Root or Rich joker later in the order
					// sees the extra dollar.
					ctx.Mult += 10; ctx.Chips += 10; money += 1; // Not scoring context money, but game money
					return true;
				}},
				new Joker { Name = "Artifact Joker", Desc = "+5 Mult per Visual Effect", Cost = 6, OnScore = (ctx) => {
					// Counts live effects, which include particles and text spawned by earlier
					// jokers this hand (each triggered joker adds 11 flash entries plus floating
					// text).
					ctx.Mult += (5 * effects.Count); return true;
				}},
			};

			// --- Scaling Jokers ---
			var infiniteLoop = new Joker { Name = "Loop Joker", Desc = "+2 Mult (Scales)", Cost = 8 };
			// Bonus grows before it is added: the first trigger gives +2, the second +4, the third
			// +6, and it keeps growing for as long as this instance exists.
			infiniteLoop.OnScore = (ctx) => {
				infiniteLoop.Bonus += 2;
				ctx.Mult += infiniteLoop.Bonus;
				return true;
			};
			allJokers.Add(infiniteLoop);

			var memoryLeak = new Joker { Name = "Memory Leak", Desc = "+10 Chips (Scales)", Cost = 6 };
			// Adds 10 plus the grown Bonus: +20 on the first trigger, +30 on the second, and so
			// on.
			memoryLeak.OnScore = (ctx) => {
				memoryLeak.Bonus += 10;
				ctx.Chips += 10 + memoryLeak.Bonus;
				return true;
			};
			allJokers.Add(memoryLeak);

			allJokers.AddRange(new List<Joker>
			{
				// --- JONKLER SERIES (Complete) ---
				new Joker { Name = "Red Jonkler", Desc = "+4 Mult for Hearts", Cost = 4, OnScore = ctx => { 
					if (ctx.PlayedHand.Any(c => c.Suit == '♥')) { ctx.Mult += 4; return true; }
					return false;
				}},
				new Joker { Name = "Blue Jonkler", Desc = "+4 Mult for Spades", Cost = 4, OnScore = ctx => { 
					if (ctx.PlayedHand.Any(c => c.Suit == '♠')) { ctx.Mult += 4; return true; }
					return false;
				}},
				new Joker { Name = "Green Jonkler", Desc = "+4 Mult for Clubs", Cost = 4, OnScore = ctx => { 
					if (ctx.PlayedHand.Any(c => c.Suit == '♣')) { ctx.Mult += 4; return true; }
					return false;
				}},
				new Joker { Name = "Yellow Jonkler", Desc = "+4 Mult for Diamonds", Cost = 4, OnScore = ctx => { 
					if (ctx.PlayedHand.Any(c => c.Suit == '♦')) { ctx.Mult += 4; return true; }
					return false;
				}},
				new Joker { Name = "Happy Jonkler", Desc = "+10 Mult", Cost = 5, OnScore = ctx => { 
					ctx.Mult += 10; return true; 
				}},
				new Joker { Name = "Sad Jonkler", Desc = "+50 Chips", Cost = 5, OnScore = ctx => { 
					ctx.Chips += 50; return true; 
				}},
				new Joker { Name = "Big Jonkler", Desc = "+100 Chips", Cost = 6, OnScore = ctx => { 
					ctx.Chips += 100; return true; 
				}},
				new Joker { Name = "Small Jonkler", Desc = "+5 Mult", Cost = 3, OnScore = ctx => { 
					ctx.Mult += 5; return true; 
				}},
				new Joker { Name = "Fast Jonkler", Desc = "+2 Mult per card played", Cost = 5, OnScore = ctx => { 
					ctx.Mult += ctx.PlayedHand.Count * 2; return true;
				}},
				new Joker { Name = "Slow Jonkler", Desc = "+20 Chips per card played", Cost = 5, OnScore = ctx => { 
					ctx.Chips += ctx.PlayedHand.Count * 20; return true;
				}},
				new Joker { Name = "Smart Jonkler", Desc = "+15 Mult if Face Card", Cost = 5, OnScore = ctx => { 
					if (ctx.PlayedHand.Any(c => c.Value >= 11 && c.Value <= 13)) { ctx.Mult += 15; return true; }
					return false;
				}},
				new Joker { Name = "Dumb Jonkler", Desc = "+15 Mult if No Face Card", Cost = 5, OnScore = ctx => { 
					if (!ctx.PlayedHand.Any(c => c.Value >= 11 && c.Value <= 13)) { ctx.Mult += 15; return true; }
					return false;
				}},
				new Joker { Name = "Rich Jonkler", Desc = "+1 Mult per $1", Cost = 6, OnScore = ctx => { 
					if (money > 0) { ctx.Mult += money; return true; }
					return false;
				}},
				new Joker { Name = "Poor Jonkler", Desc = "+20 Mult if $0", Cost = 5, OnScore = ctx => { 
					if (money == 0) { ctx.Mult += 20; return true; }
					return false;
				}},
				new Joker { Name = "Lucky Jonkler", Desc = "1 in 5 chance +20 Mult", Cost = 5, OnScore = ctx => { 
					if (rng.Next(5) == 0) { ctx.Mult += 20; return true; }
					return false;
				}},
				new Joker { Name = "Unlucky Jonkler", Desc = "+10 Mult (10% fail)", Cost = 4, OnScore = ctx => { 
					// Fails only when Next(10) returns 0, so it adds +10 nine times in ten.
					if (rng.Next(10) != 0) { ctx.Mult += 10; return true; }
					return false;
				}},
				new Joker { Name = "Even Jonkler", Desc = "+4 Mult per Even Card", Cost = 5, OnScore = ctx => 
				{
					int c = ctx.PlayedHand.Count(cd => cd.Value % 2 == 0 && cd.Value < 11);
					if (c > 0) { ctx.Mult += 4 * c; return true; }
					return false;
				}},
				new Joker { Name = "Odd Jonkler", Desc = "+4 Mult per Odd Card", Cost = 5, OnScore = ctx => 
				{
					int c = ctx.PlayedHand.Count(cd => (cd.Value % 2 != 0 && cd.Value < 11) || cd.Value == 14);
					if (c > 0) { ctx.Mult += 4 * c; return true; }
					return false;
				}},
				new Joker { Name = "Pair Jonkler", Desc = "+10 Mult if Pair", Cost = 5, OnScore = ctx => 
				{
					// Unlike the Palm Joker, this leaves out Three and Four of a Kind.
					if (ctx.HandType == PokerHandType.Pair || ctx.HandType == PokerHandType.TwoPair || ctx.HandType == PokerHandType.FullHouse) { ctx.Mult += 10; return true; }
					return false;
				}},
				new Joker { Name = "Triplet Jonkler", Desc = "+15 Mult if 3 Kind", Cost = 5, OnScore = ctx => 
				{
					if (ctx.HandType == PokerHandType.ThreeKind || ctx.HandType == PokerHandType.FullHouse || ctx.HandType == PokerHandType.FourKind) { ctx.Mult += 15; return true; }
					return false;
				}},
			});
		}

		/// <summary>
		/// Starts a new run: ante 1, no jokers, $4 and a fresh copy of the base hand table; spoils
		/// are not touched because they live in the external state.
		/// </summary>
		private void StartRun()
		{
			ante = 1;
			ownedJokers.Clear();
			money = 4; // Start with 4$
			currentHandScores = new Dictionary<PokerHandType, (int Chips, int Mult)>(DefaultHandScores); // Deep copy
			StartBlind();
		}

		private void StartBlind()
		{
			// Blind Scaling: Base 300 * Ante
			currentBlindTarget = (int)(300 * ante * Math.Pow(1.25, ante - 1));
			// Ante 1 pays $4, ante 2 pays $5.
			roundReward = 3 + ante; // Standard Balatro payout: 3$ + ante
			currentRoundScore = 0;
			
			handsRemaining = 4;
			discardsRemaining = 3;

			// Every blind starts from a full, freshly shuffled 52-card deck; nothing carries over
			// from the previous hand.
			deck = BuildDeck();
			Shuffle(deck);
			hand.Clear();
			
			// Draws eight cards and sorts the hand by value before the blind screen shows.
			DrawCardsToHand(8);
			state = GameState.BlindSelect;
		}

		/// <summary>
		/// Frame entry point; it returns null once the game has ended, otherwise the composed
		/// character grid.
		/// </summary>
		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
		{
			if (!isExecuting) return null;

			// Blank the layer so each frame is drawn from scratch.
			WorkLayer.FillLayer(' ');

			// Logic Updates
			if (messageTimer > 0) messageTimer--;
			// Effects move before drawing, so an effect added during this frame's update is drawn
			// at its spawn point and first moves on the next frame.
			UpdateEffects();

			// Animated states update first and then draw; states without a case here draw nothing
			// but the message and effects.
			switch (state)
			{
				case GameState.Intro:
					DrawIntro();
					break;
				case GameState.BlindSelect:
					DrawBlindSelect();
					break;
				case GameState.Playing:
					DrawGame();
					break;
				case GameState.Discarding:
					UpdateDiscarding();
					DrawGame();
					break;
				case GameState.Scoring:
					UpdateScoring();
					DrawScoring();
					break;
				case GameState.Shop:
					DrawShop();
					break;
				case GameState.JokerEditor:
					DrawJokerEditor();
					break;
				case GameState.RoundWin:
					UpdateRoundWin();
					DrawGame();
					break;
			}

			// Draw Message (on top of everything else)
			if (messageTimer > 0)
			{
				// Message band covers rows 13 to 15, with the text centred on row 14.
				scene.ColorizeRegion(0, boxSizeY / 2, boxSizeX, 3, ConsoleColor.Black, ConsoleColor.Yellow);
				WorkLayer.WriteText(message, (boxSizeX - message.Length) / 2, boxSizeY / 2 + 1);
			}

			// Drawn last so particles and floating numbers sit on top of menus and messages.
			DrawEffects();

			// Input is applied after drawing, so a key press shows its result on the next frame.
			SendKey(scene);
			return WorkLayer.GetRaster();
		}

		// --- VIEWS ---

		private void DrawIntro()
		{
			scene.ColorizeRegion(0, 0, boxSizeX, boxSizeY, ConsoleColor.Black, ConsoleColor.White);
			DrawBoxCentered("JOKER POKER", "PRESS ACTION TO START", ConsoleColor.DarkCyan);
		}

		private void DrawBlindSelect()
		{
			scene.ColorizeRegion(0, 0, boxSizeX, boxSizeY, ConsoleColor.Black, ConsoleColor.White);
			// The newlines become separate centred lines in DrawBoxCentered.
			DrawBoxCentered($"ANTE {ante}", $"GOAL: {currentBlindTarget}\nREWARD: {roundReward}$\n\nPRESS ACTION", ConsoleColor.White);
		}

		/// <summary>
		/// Centres a 40×10 bordered box at column 20, row 8; the title goes on the box's third row
		/// and each content line from its fifth row down, each centred on its own length.
		/// </summary>
		private void DrawBoxCentered(string title, string content, ConsoleColor color)
		{
			int boxW = 40, boxH = 10;
			int startX = (boxSizeX - boxW) / 2;
			int startY = (boxSizeY - boxH) / 2;
			
			scene.ColorizeRegion(startX, startY, boxW, boxH, ConsoleColor.Black, color);
			
			var box = GetFilled2dCharArrayWithBorder(boxW, boxH, ' ', '┼');
			WorkLayer.WriteText(box, startX, startY);

			WorkLayer.WriteText(title, startX + (boxW - title.Length) / 2, startY + 2);
			
			string[] lines = content.Split('\n');
			for(int i = 0; i < lines.Length; i++)
			{
				WorkLayer.WriteText(lines[i], startX + (boxW - lines[i].Length) / 2, startY + 4 + i);
			}
		}

		/// <summary>
		/// Draws the header, the owned joker grid, the hand and any open menu; shared by Playing,
		/// Discarding and RoundWin.
		/// </summary>
		private void DrawGame()
		{
			// Header
			scene.ColorizeRegion(0, 3, boxSizeX, boxSizeY - 3, ConsoleColor.Black, ConsoleColor.White);
			scene.ColorizeRegion(0, 0, boxSizeX, 3, ConsoleColor.DarkBlue, ConsoleColor.White);
			WorkLayer.WriteText($"SCORE: {currentRoundScore} / {currentBlindTarget}", 2, 1);
			WorkLayer.WriteText($"HANDS: {handsRemaining}  DISCARDS: {discardsRemaining}", 30, 1);
			WorkLayer.WriteText($"$: {money}  ♦: {ocx.ctx_Rationale.State.Facts.Spoils}", boxSizeX - 20, 1);

			// Owned Jokers (Top Row, below header)
			WorkLayer.WriteText("JOKERS:", 2, 3);
			for (int i = 0; i < ownedJokers.Count; i++)
			{
				// Names are bracketed and cut to 18 characters so they fit the 19-column grid
				// below.
				string jName = "[" + ownedJokers[i].Name + "]";
				if (jName.Length > 18) jName = jName.Substring(0, 18); // Truncate for display

				// Four jokers per row at columns 2, 21, 40 and 59, on rows 4 and 5 for the eight
				// allowed; scoring step 3 and DrawScoring use the same layout.
				int row = i / 4;
				int col = i % 4;
				int x = 2 + col * 19; // 80 width / 4 = 20 spacing
				int y = 4 + row;

				WorkLayer.WriteText(jName, x, y);

				// Joker i sits after the hand in the cursor range, at cursorIndex = hand.Count +
				// i.
				bool cursor = cursorIndex == (hand.Count + i);
				ConsoleColor fg = cursor ? ConsoleColor.Black : ConsoleColor.Yellow;
				ConsoleColor bg = cursor ? ConsoleColor.White : ConsoleColor.DarkMagenta;

				scene.ColorizeRegion(x, y, jName.Length, 1, bg, fg);

				if (cursor)
				{
					string desc = ownedJokers[i].Desc;
					// The highlighted joker's description goes on row 7, above the cards.
					WorkLayer.WriteText(desc, 2, 7);
					scene.ColorizeRegion(2, 7, desc.Length, 1, ConsoleColor.Black, ConsoleColor.Cyan);
				}
			}

			// Hand
			int cardW = 5;
			// Each card takes 5 columns plus a 1-column gap; eight cards are 48 wide, so they
			// start at column 16.
			int startX = (boxSizeX - (hand.Count * (cardW + 1))) / 2;
			int startY = 10;

			for (int i = 0; i < hand.Count; i++)
			{
				// Freshly drawn cards flagged IsEmpty stay hidden until UpdateDiscarding reveals
				// them.
				if (hand[i].IsEmpty) continue;
				// Use Visual Position if in Discarding state, otherwise use target Slot Position
				int x = state == GameState.Discarding ? (int)hand[i].VisualX : startX + (i * (cardW + 1));
				DrawCard(hand[i], x, startY, i == cursorIndex && state == GameState.Playing);
			}

			string controls = "MOVE: Select/Hold  ACTION: Menu  BACK: Cash Out";
			WorkLayer.WriteText(controls, (boxSizeX - controls.Length) / 2, boxSizeY - 2);

			// Context Menu Overlay
			if (showContextMenu || showJokerMenu)
			{
				var options = showContextMenu ? contextMenuOptions : jokerMenuOptions;
				var index = showContextMenu ? contextMenuIndex : jokerMenuIndex;
				int menuW = 20;
				int menuH = options.Length + 4;
				int menuX = (boxSizeX - menuW) / 2;
				int menuY = (boxSizeY - menuH) / 2;
				
				scene.ColorizeRegion(menuX, menuY, menuW, menuH, ConsoleColor.DarkBlue, ConsoleColor.White);
				var box = GetFilled2dCharArrayWithBorder(menuW, menuH, ' ', '┼');
				WorkLayer.WriteText(box, menuX, menuY);
				
				for(int i=0; i<options.Length; i++)
				{
					string optText = options[i];
					if (i == index)
					{
						optText = "► " + optText;
						scene.ColorizeRegion(menuX + 2, menuY + 2 + i, menuW - 4, 1, ConsoleColor.Gray, ConsoleColor.Black);
					}
					WorkLayer.WriteText(optText, menuX + 3, menuY + 2 + i);
				}
			}
		}

		/// <summary>
		/// Lays out the shop: offered jokers, Reroll, Joker Editor and Next Round down the left,
		/// with the two upgrade panels on the right.
		/// </summary>
		private void DrawShop()
		{
			scene.ColorizeRegion(0, 3, boxSizeX, boxSizeY - 3, ConsoleColor.Black, ConsoleColor.White);
			scene.ColorizeRegion(0, 0, boxSizeX, 3, ConsoleColor.DarkGreen, ConsoleColor.White);
			WorkLayer.WriteText($"SHOP - ANTE {ante} COMPLETE", 2, 1);
			WorkLayer.WriteText($"$: {money}  ♦: {ocx.ctx_Rationale.State.Facts.Spoils}", boxSizeX - 20, 1);

			int startY = 6;
			
			// 1. Joker List (FIRST)
			for (int i = 0; i < shopJokers.Count; i++)
			{
				string text = $"{shopJokers[i].Name} ({shopJokers[i].Cost}$)";
				string desc = shopJokers[i].Desc;
				
				// Each offered joker takes four rows starting at row 6: name and price, then
				// description.
				int y = startY + (i * 4);
				WorkLayer.WriteText(text, 4, y);
				WorkLayer.WriteText(desc, 6, y + 1);
				
				if (i == shopCursor && !shopCursorOnRight)
				{
					WorkLayer.WriteText("►", 2, y);
					scene.ColorizeRegion(2, y, 40, 3, ConsoleColor.DarkGray, ConsoleColor.White);
				}
			}

			// 2. Reroll Button (SECOND)
			int rerollY = startY + (shopJokers.Count * 4);
			string rerollText = $"REROLL ({rerollCost}$)";
			WorkLayer.WriteText(rerollText, 4, rerollY);
			if (shopCursor == shopJokers.Count && !shopCursorOnRight) 
			{
				WorkLayer.WriteText("►", 2, rerollY);
				scene.ColorizeRegion(2, rerollY, 20, 1, ConsoleColor.DarkGray, ConsoleColor.White);
			}
			
			// 3. Joker Editor (THIRD)
			rerollY += 2;
			WorkLayer.WriteText("JOKER EDITOR", 4, rerollY);
			if (shopCursor == shopJokers.Count + 1 && !shopCursorOnRight)
			{
				WorkLayer.WriteText("►", 2, rerollY);
				scene.ColorizeRegion(2, rerollY, 20, 1, ConsoleColor.DarkGray, ConsoleColor.White);
			}

			// 4. Next Round (FOURTH)
			rerollY += 2;
			WorkLayer.WriteText("NEXT ROUND", 4, rerollY);
			if (shopCursor == shopJokers.Count + 2 && !shopCursorOnRight)
			{
				WorkLayer.WriteText("►", 2, rerollY);
				scene.ColorizeRegion(2, rerollY, 20, 1, ConsoleColor.DarkGray, ConsoleColor.White);
			}

			// Right Pane: Upgrades
			int rightX = boxSizeX - 25;
			
			// Upgrade Hand (Mult)
			if (!upgradePurchasedMult)
			{
				int tRow = 4;
				string title = "UPGRADE MULT";
				string desc = shopUpgradeHandMult.ToString();
				string cost = "2$";
				// The label uses the same rule as BuyMultUpgrade, so the shown amount matches what
				// the purchase adds.
				string effect = IsHighCardCount(shopUpgradeHandMult) ? "+2 Mult" : "+1 Mult";
				
				bool cursor = shopCursorOnRight && shopRightCursor == 0;
				ConsoleColor bg = cursor ? ConsoleColor.White : ConsoleColor.DarkBlue;
				ConsoleColor fg = cursor ? ConsoleColor.Black : ConsoleColor.White;
				
				scene.ColorizeRegion(rightX, tRow, 20, 8, bg, fg);
				var box = GetFilled2dCharArrayWithBorder(20, 8, ' ', '┼');
				WorkLayer.WriteText(box, rightX, tRow);
				
				WorkLayer.WriteText(title, rightX + (20 - title.Length) / 2, tRow + 1);
				WorkLayer.WriteText(desc, rightX + (20 - desc.Length) / 2, tRow + 3);
				WorkLayer.WriteText(effect, rightX + (20 - effect.Length) / 2, tRow + 4);
				WorkLayer.WriteText(cost, rightX + (20 - cost.Length) / 2, tRow + 6);
			}

			// Upgrade Chips
			if (!upgradePurchasedChips)
			{
				int tRow = 14;
				string title = "UPGRADE CHIPS";
				string desc = shopUpgradeHandChips.ToString();
				string cost = "2$";
				string effect = IsHighCardCount(shopUpgradeHandChips) ? "+10 Chips" : "+5 Chips";

				bool cursor = shopCursorOnRight && shopRightCursor == 1;
				ConsoleColor bg = cursor ? ConsoleColor.White : ConsoleColor.DarkBlue;
				ConsoleColor fg = cursor ? ConsoleColor.Black : ConsoleColor.White;

				scene.ColorizeRegion(rightX, tRow, 20, 8, bg, fg);
				var box = GetFilled2dCharArrayWithBorder(20, 8, ' ', '┼');
				WorkLayer.WriteText(box, rightX, tRow);

				WorkLayer.WriteText(title, rightX + (20 - title.Length) / 2, tRow + 1);
				WorkLayer.WriteText(desc, rightX + (20 - desc.Length) / 2, tRow + 3);
				WorkLayer.WriteText(effect, rightX + (20 - effect.Length) / 2, tRow + 4);
				WorkLayer.WriteText(cost, rightX + (20 - cost.Length) / 2, tRow + 6);
			}

			WorkLayer.WriteText("MOVE: Select  ACTION: Sell  BACK: Return", 2, boxSizeY - 2);
		}

		/// <summary>
		/// Returns true for Two Pair and every stronger type except Three of a Kind; those types
		/// get doubled upgrade amounts (+2 Mult or +10 Chips instead of +1 or +5).
		/// </summary>
		private bool IsHighCardCount(PokerHandType type)
		{
			return type == PokerHandType.TwoPair || 
			       type == PokerHandType.Straight ||
			       type == PokerHandType.Flush ||
			       type == PokerHandType.FullHouse ||
			       type == PokerHandType.FourKind ||
			       type == PokerHandType.StraightFlush ||
			       type == PokerHandType.RoyalFlush;
		}

		/// <summary>
		/// Draws a 5×4 card box; selection turns it yellow, the cursor adds a ▼ above and turns
		/// unselected cards cyan, and dimmed overrides both colours.
		/// </summary>
		private void DrawCard(Card c, int x, int y, bool cursor, bool dimmed = false)
		{
			ConsoleColor color = c.Selected ? ConsoleColor.Yellow : ConsoleColor.White;
			ConsoleColor bg = (c.Suit == '♥' || c.Suit == '♦') ? ConsoleColor.Red : ConsoleColor.Black;

			if (cursor) 
			{
				WorkLayer.WriteText("▼", x+2, y-1);
				if (!c.Selected) color = ConsoleColor.Cyan;
			}
			
			if (dimmed)
			{
				color = ConsoleColor.DarkGray;
				bg = ConsoleColor.Gray;
			}

			scene.ColorizeRegion(x, y, 5, 4, color, bg);

			WorkLayer.WriteText("┌───┐", x, y);
			// Pads the rank to two characters so "10" and single-character ranks both fill the
			// box.
			WorkLayer.WriteText($"│{c.Rank,-2} │", x, y + 1);
			WorkLayer.WriteText($"│ {c.Suit} │", x, y + 2);
			WorkLayer.WriteText("└───┘", x, y + 3);
		}

		// --- INPUT ---

		public override void SendKey(ScenePackage scene)
		{
			var input = scene.fn_input;
			if (input == null) return;

			if (state == GameState.Intro)
			{
				if (input == ConsoleKey.Enter) 
				{
					SfxLogic.FireSfx("Menu_Select", null);
					// Restarts the run from scratch, which leads to the blind screen.
					StartRun();
				}
			}
			else if (state == GameState.BlindSelect)
			{
				if (input == ConsoleKey.Enter) 
				{
					SfxLogic.FireSfx("Menu_Select", null);
					state = GameState.Playing;
				}
			}
			else if (state == GameState.Playing)
			{
				HandlePlayingInput(input.Value);
			}
			else if (state == GameState.Shop)
			{
				HandleShopInput(input.Value);
			}
			else if (state == GameState.JokerEditor)
			{
				HandleJokerEditorInput(input.Value);
			}

			// Cleared after handling so each key press acts once; keys arriving during animations
			// are dropped.
			scene.fn_input = null;
		}

		/// <summary>
		/// Three modes: card menu open, joker menu open, or free cursor over cards then jokers.
		/// </summary>
		private void HandlePlayingInput(ConsoleKey key)
		{
			if (showContextMenu)
			{
				if (key == ConsoleKey.UpArrow)
				{
					// Adding Length − 1 before the modulo steps back without going negative: from
					// 0 it goes to 2.
					contextMenuIndex = (contextMenuIndex + contextMenuOptions.Length - 1) % contextMenuOptions.Length;
					SfxLogic.FireSfx("Menu_Move", null);
				}
				else if (key == ConsoleKey.DownArrow)
				{
					contextMenuIndex = (contextMenuIndex + 1) % contextMenuOptions.Length;
					SfxLogic.FireSfx("Menu_Move", null);
				}
				else if (key == ConsoleKey.Enter)
				{
					SfxLogic.FireSfx("Menu_Select", null);
					ExecuteContextMenuAction();
					showContextMenu = false;
				}
				else if (key == ConsoleKey.Backspace)
				{
					showContextMenu = false;
					SfxLogic.FireSfx("Menu_Back", null);
				}
			}
			else if (showJokerMenu)
			{
				if (key == ConsoleKey.UpArrow)
				{
					jokerMenuIndex = (jokerMenuIndex + jokerMenuOptions.Length - 1) % jokerMenuOptions.Length;
					SfxLogic.FireSfx("Menu_Move", null);
				}
				else if (key == ConsoleKey.DownArrow)
				{
					jokerMenuIndex = (jokerMenuIndex + 1) % jokerMenuOptions.Length;
					SfxLogic.FireSfx("Menu_Move", null);
				}
				else if (key == ConsoleKey.Enter)
				{
					SfxLogic.FireSfx("Menu_Select", null);
					ExecuteJokerMenuAction();
					showJokerMenu = false;
				}
				else if (key == ConsoleKey.Backspace)
				{
					showJokerMenu = false;
					SfxLogic.FireSfx("Menu_Back", null);
				}
			}
			else
			{
				// Cursor range covers the hand, then owned jokers, and wraps at both ends.
				int totalItems = hand.Count + ownedJokers.Count;

				if (key == ConsoleKey.LeftArrow)
				{
					cursorIndex = (cursorIndex + totalItems - 1) % totalItems;
					SfxLogic.FireSfx("Menu_Move", null);
				}
				else if (key == ConsoleKey.RightArrow)
				{
					cursorIndex = (cursorIndex + 1) % totalItems;
					SfxLogic.FireSfx("Menu_Move", null);
				}
				else if (key == ConsoleKey.UpArrow || key == ConsoleKey.DownArrow)
				{
					// Only cards toggle; Up/Down does nothing while the cursor is on a joker.
					if (cursorIndex < hand.Count)
					{
						// Toggle Selection for Cards
						var c = hand[cursorIndex];
						if (c.Selected)
						{
							c.Selected = false;
							// Writes the changed card back into its slot in the hand list.
							hand[cursorIndex] = c;
							SfxLogic.FireSfx("Menu_Select", null);
						}
						else
						{
							// Limit to 5 cards
							int currentSelected = hand.Count(card => card.Selected);
							if (currentSelected < 5)
							{
								c.Selected = true;
								hand[cursorIndex] = c;
								SfxLogic.FireSfx("Menu_Select", null);
							}
						}
					}
				}
				else if (key == ConsoleKey.Enter)
				{
					// Enter opens the card menu or the joker menu, depending on which part of the
					// cursor range is active.
					if (cursorIndex < hand.Count)
					{
						// Card Selected -> Open Context Menu
						showContextMenu = true;
						contextMenuIndex = 0;
					}
					else
					{
						// Joker Selected -> Open Context Menu
						showJokerMenu = true;
						jokerMenuIndex = 0;
					}
					SfxLogic.FireSfx("Menu_Select", null);
				}
				else if (key == ConsoleKey.Backspace)
				{
					SfxLogic.FireSfx("Menu_Back", null);
					// Backspace ends the game immediately and returns to the world.
					ProcessResult();  // Return to main game
				}
			}
		}

		/// <summary>
		/// Stops ProcessFrame from drawing and, outside the bonus selector, restores the world
		/// foreground, colours and music from the shared rationale.
		/// </summary>
		public override void ProcessResult()
		{
			_isExecuting = false;
			if (!MP_BonusSelector.inSelector)
			{
				var scenePck = new ScenePackage
				{
					Raster = GameEngine.Foreground_SubRaster,
					Name = "SCENE_World",
					ctx_rationale = ocx?.ctx_Rationale
				};
				ActionFactory.SetAnimatedForeground(scenePck);
				ColorLogic.UpdateColor(ocx?.ctx_Rationale);
				MusicLogic.UpdateMusic(ocx?.ctx_Rationale);
			}
		}

		/// <summary>
		/// Option 2 (CANCEL) does nothing here; the caller closes the menu in all cases.
		/// </summary>
		private void ExecuteContextMenuAction()
		{
			switch(contextMenuIndex)
			{
				case 0: PlayHand(); break;
				case 1: DiscardHand(); break;
				case 2: break;
			}
		}

		private void HandleShopInput(ConsoleKey key)
		{
			// Counts three fixed entries after the offered jokers; it shrinks as jokers are
			// bought.
			int totalItems = shopJokers.Count + 3; // Jokers + Reroll + Editor + Next

			if (key == ConsoleKey.LeftArrow)
			{
				if (shopCursorOnRight) 
				{
					shopCursorOnRight = false;
					SfxLogic.FireSfx("Menu_Move", null);
				}
			}
			else if (key == ConsoleKey.RightArrow)
			{
				if (!shopCursorOnRight) 
				{
					// Determine best default for Right Pane
					if (!upgradePurchasedMult) shopRightCursor = 0;
					else if (!upgradePurchasedChips) shopRightCursor = 1;
					else return; // Both bought

					shopCursorOnRight = true;
					SfxLogic.FireSfx("Menu_Move", null);
				}
			}
			else if (key == ConsoleKey.UpArrow)
			{
				if (!shopCursorOnRight)
				{
					shopCursor = (shopCursor + totalItems - 1) % totalItems;
					SfxLogic.FireSfx("Menu_Move", null);
				}
				else
				{
					// Switch Vertical Nav in Right Pane
					if (shopRightCursor == 1 && !upgradePurchasedMult) 
					{
						shopRightCursor = 0;
						SfxLogic.FireSfx("Menu_Move", null);
					}
				}
			}
			else if (key == ConsoleKey.DownArrow)
			{
				if (!shopCursorOnRight)
				{
					shopCursor = (shopCursor + 1) % totalItems;
					SfxLogic.FireSfx("Menu_Move", null);
				}
				else
				{
					// Moves down only from the mult panel to a chips panel that is still shown.
					if (shopRightCursor == 0 && !upgradePurchasedChips) 
					{
						shopRightCursor = 1;
						SfxLogic.FireSfx("Menu_Move", null);
					}
				}
			}
			else if (key == ConsoleKey.Enter)
			{
				if (shopCursorOnRight)
				{
					// Buy Upgrade
					if (shopRightCursor == 0) BuyMultUpgrade();
					else BuyChipsUpgrade();
				}
				else
				{
					// Positions below shopJokers.Count are jokers; the next three are Reroll,
					// Editor and Next Round.
					if (shopCursor < shopJokers.Count)
					{
						BuyJoker(shopJokers[shopCursor]);
					}
					else if (shopCursor == shopJokers.Count) // Reroll
					{
						RerollShop();
					}
					else if (shopCursor == shopJokers.Count + 1) // Editor
					{
						// The editor uses cursorIndex as an index into ownedJokers, so it is reset
						// to the first joker.
						state = GameState.JokerEditor;
						cursorIndex = 0;
						showJokerMenu = false;
						SfxLogic.FireSfx("Menu_Select", null);
					}
					else // Next Round
					{
						SfxLogic.FireSfx("Menu_Select", null);
						
						// Advance Music
						playlistIndex = (playlistIndex + 1) % playlist.Length;
						MidiLogic.PlayMidi(playlist[playlistIndex]);

						// Advance Background
						backgroundIndex = (backgroundIndex + 1) % backgroundList.Length;
						SetBackground();

						// Raising ante before StartBlind makes the new target and reward use the
						// next ante.
						ante++;
						StartBlind();
					}
				}
			}
			else if (key == ConsoleKey.Backspace)
			{
				SfxLogic.FireSfx("Menu_Back", null);
				ProcessResult();
			}
		}

		/// <summary>
		/// Costs $2; on success it moves focus to the chips panel if that is still for sale,
		/// otherwise back to the left column.
		/// </summary>
		private void BuyMultUpgrade()
		{
			if (upgradePurchasedMult) return;
			
			if (money >= 2)
			{
				money -= 2;
				// Apply Upgrade
				var stats = currentHandScores[shopUpgradeHandMult];
				if (IsHighCardCount(shopUpgradeHandMult)) stats.Mult += 2;
				else stats.Mult += 1;
				currentHandScores[shopUpgradeHandMult] = stats;
				
				upgradePurchasedMult = true;
				if (!upgradePurchasedChips) shopRightCursor = 1;
				else shopCursorOnRight = false;
				SfxLogic.FireSfx("VRUN_HealthGet", null);
			}
			else
			{
				ShowMessage("NOT ENOUGH CASH");
				SfxLogic.FireSfx("Text_Notify", null);
			}
		}

		/// <summary>
		/// Same flow as BuyMultUpgrade for chips: a Pair goes from 10 to 15 Chips, a Flush from 35
		/// to 45.
		/// </summary>
		private void BuyChipsUpgrade()
		{
			if (upgradePurchasedChips) return;
			
			if (money >= 2)
			{
				money -= 2;
				var stats = currentHandScores[shopUpgradeHandChips];
				if (IsHighCardCount(shopUpgradeHandChips)) stats.Chips += 10;
				else stats.Chips += 5;
				currentHandScores[shopUpgradeHandChips] = stats;
				
				upgradePurchasedChips = true;
				if (!upgradePurchasedMult) shopRightCursor = 0;
				else shopCursorOnRight = false;
				SfxLogic.FireSfx("VRUN_HealthGet", null);
			}
			else
			{
				ShowMessage("NOT ENOUGH CASH");
				SfxLogic.FireSfx("Text_Notify", null);
			}
		}

		/// <summary>
		/// Starts scoring: validates the selection, uses up a hand, evaluates it, marks the played
		/// cards and switches to the Scoring state with the base Chips and Mult.
		/// </summary>
		private void PlayHand()
		{
			var selected = hand.Where(c => c.Selected).ToList();
			// Input already caps selection at five, so in practice this catches an empty
			// selection.
			if (selected.Count == 0 || selected.Count > 5)
			{
				ShowMessage("SELECT 1-5 CARDS");
				SfxLogic.FireSfx("Text_Notify", null);
				return;
			}

			// Decremented before scoring, so jokers reading handsRemaining see the count after
			// this hand.
			handsRemaining--;

			// Evaluate Hand
			var result = EvaluateHand(selected);
			PokerHandType type = result.type;
			var scoringCards = result.scoringCards;

			// Base Score
			var stats = currentHandScores[type];
			
			// Remove played cards from hand for visual purposes
			foreach (var c in selected)
			{
				// Cards are matched by rank and suit, which identify one card within the 52-card
				// deck.
				int idx = hand.FindIndex(original => original.Rank == c.Rank && original.Suit == c.Suit);
				if (idx != -1) 
				{
					var temp = hand[idx];
					temp.Played = true;
					// Unselect if not part of score
					bool wasInScoring = scoringCards.Any(sc => sc.Rank == hand[idx].Rank && sc.Suit == hand[idx].Suit);
					// Played cards that do not score are unselected, so DrawScoring raises only
					// the scoring cards and dims the rest; step 4 later removes every Played card.
					if (!wasInScoring) 
					{
						temp.Selected = false;
					}
					hand[idx] = temp;
				}
			}

			// Phase 1: Base Score
			scoringContext = new ScoreContext { Chips = stats.Chips, Mult = stats.Mult, PlayedHand = selected, HandType = type };
			scoringHand = scoringCards;
			
			state = GameState.Scoring;
			scoringStep = 0;
			scoringTimer = 0;
		}

		/// <summary>
		/// Replaces the selected cards and starts an animation: kept cards slide to their new slots
		/// and the replacements are revealed one by one.
		/// </summary>
		private void DiscardHand()
		{
			if (discardsRemaining <= 0)
			{
				ShowMessage("NO DISCARDS LEFT");
				SfxLogic.FireSfx("Text_Notify", null);
				return;
			}
			
			var selected = hand.Where(c => c.Selected).ToList();
			if (selected.Count == 0 || selected.Count > 5)
			{
				ShowMessage("SELECT 1-5 CARDS");
				SfxLogic.FireSfx("Text_Notify", null);
				return;
			}

			// Visual Animation Start: Teleport to slots
			int cardW = 5;
			int startX = (boxSizeX - (hand.Count * (cardW + 1))) / 2;
			int startY = 10;

			// Pins every card's VisualX to its current slot so the slide starts from where it is
			// drawn, and bursts particles at the centre of each discarded card, red for hearts and
			// diamonds.
			for (int i = 0; i < hand.Count; i++)
			{
				var c = hand[i];
				c.VisualX = startX + (i * (cardW + 1));
				hand[i] = c;

				if (hand[i].Selected)
				{
					AddCardExplosion((int)c.VisualX + 2, startY + 2, hand[i].Suit == '♥' || hand[i].Suit == '♦' ? ConsoleColor.Red : ConsoleColor.Gray);
				}
			}

			var kept = hand.Where(c => !c.Selected).ToList();
			// Refills to eight; if the deck runs short, fewer cards are drawn and the hand
			// shrinks.
			int needed = 8 - kept.Count;
			
			// Draw from Deck (Empty Slots)
			List<Card> emptySlots = new List<Card>();
			for (int i = 0; i < needed; i++)
			{
				if (deck.Count > 0)
				{
					var card = deck[deck.Count - 1];
					deck.RemoveAt(deck.Count - 1);
					// IsEmpty hides the new card until UpdateDiscarding reveals it.
					card.IsEmpty = true; // Mark as empty initially
					emptySlots.Add(card);
				}
			}
			
			// Merge kept cards and new slots, sorted by value
			hand = kept.Concat(emptySlots).OrderBy(c => c.Value).ToList();
			
			// Re-enforce Target Positions after resort
			startX = (boxSizeX - (hand.Count * (cardW + 1))) / 2;
			for(int i=0; i<hand.Count; i++)
			{
				var c = hand[i];
				if (c.IsEmpty) {
					// New cards are placed directly at their target slot so they do not slide.
					c.VisualX = startX + (i * (cardW + 1));
					hand[i] = c;
				}
			}

			discardsRemaining--;
			state = GameState.Discarding;
			// 30 frames pass before the first hidden card is revealed.
			discardTimer = 30; // 0.5s pause
			SfxLogic.FireSfx("Item_Break", null);
		}

		/// <summary>
		/// Eases each card 20% of the remaining distance per frame and snaps it once within 0.1; a
		/// card going from column 10 to 20 moves to 12, then 13.6, then 14.88, and so on.
		/// </summary>
		private void UpdateDiscarding()
		{
			int cardW = 5;
			int startX = (boxSizeX - (hand.Count * (cardW + 1))) / 2;
			bool allSettled = true;
			
			// Animate Existing Cards to their Slots
			for (int i = 0; i < hand.Count; i++)
			{
				var c = hand[i];
				float target = startX + (i * (cardW + 1));
				if (Math.Abs(c.VisualX - target) > 0.1f)
				{
					c.VisualX += (target - c.VisualX) * 0.2f;
					if (Math.Abs(c.VisualX - target) < 0.1f) c.VisualX = target;
					hand[i] = c;
					allSettled = false;
				}
			}

			// Timer
			if (discardTimer > 0)
			{
				discardTimer--;
			}
			else
			{
				// Find EMPTY SLOTS ready for flipping
				int idx = hand.FindIndex(c => c.IsEmpty);
				
				if (idx != -1)
				{
					var c = hand[idx];
					c.IsEmpty = false;
					hand[idx] = c;
					
					SfxLogic.FireSfx("Menu_Move", null);
					discardTimer = 2; // Quick flip
				}
				else if (allSettled)
				{
					// No empty slots left, and cards are settled
					state = GameState.Playing;
					cursorIndex = 0;
				}
			}
		}

		/// <summary>
		/// Payout is the blind reward plus hands left: ante 1 with two hands unused gives 4 + 2 =
		/// $6, plus 5 × ante spoils.
		/// </summary>
		private void WinRound()
		{
			int reward = roundReward + handsRemaining; // Money + Hand Bonus
			money += reward;

			// Spoil Reward: 5 * Ante
			int spoilReward = 5 * ante;
			ocx.ctx_Rationale.State.Facts.Spoils += spoilReward;
            
			ShowMessage($"WIN! +${reward} (${handsRemaining} HAND BONUS) +{spoilReward}♦");
			state = GameState.RoundWin;
			// Reuses scoringTimer for a 100-frame pause before the shop opens.
			scoringTimer = 100; // 3 seconds pause
			SfxLogic.FireSfx("CoinGet", null);
		}

		private void UpdateRoundWin()
		{
			if (scoringTimer > 0)
			{
				scoringTimer--;
			}
			else
			{
				GenerateShop();
				state = GameState.Shop;
			}
		}

		/// <summary>
		/// Draws three jokers with replacement, resets the shop cursors, picks random hand types
		/// for both upgrade panels and makes both purchasable again.
		/// </summary>
		private void GenerateShop()
		{
			shopJokers.Clear();
			// Pick 3 random jokers
			for(int i=0; i<3; i++)
			{
				shopJokers.Add(allJokers[rng.Next(allJokers.Count)]);
			}
			shopCursor = 0;
			shopCursorOnRight = false;
			shopRightCursor = 0;
			
			// New Upgrade Options
			var types = Enum.GetValues(typeof(PokerHandType));
			shopUpgradeHandMult = (PokerHandType)types.GetValue(rng.Next(types.Length));
			shopUpgradeHandChips = (PokerHandType)types.GetValue(rng.Next(types.Length));
			
			upgradePurchasedMult = false;
			upgradePurchasedChips = false;
		}

		/// <summary>
		/// Pays rerollCost and then raises it, so rerolls cost 5, 6, 7 and so on.
		/// </summary>
		private void RerollShop()
		{
			if (money >= rerollCost)
			{
				money -= rerollCost;
				GenerateShop();
				rerollCost++;
				SfxLogic.FireSfx("Menu_Action", null);
			}
			else
			{
				ShowMessage("NOT ENOUGH CASH");
				SfxLogic.FireSfx("Text_Notify", null);
			}
		}

		/// <summary>
		/// The eight-joker cap is checked before price; on purchase the offered instance itself
		/// joins ownedJokers.
		/// </summary>
		private void BuyJoker(Joker j)
		{
			if (ownedJokers.Count >= 8)
			{
				ShowMessage("MAX 8 JOKERS");
				SfxLogic.FireSfx("Text_Notify", null);
				return;
			}

			if (money >= j.Cost)
			{
				money -= j.Cost;
				ownedJokers.Add(j);
				// Remove takes out the first matching reference, so if the same joker was offered
				// twice one copy stays on offer.
				shopJokers.Remove(j);
				SfxLogic.FireSfx("Text_Item", null);
			}
			else
			{
				ShowMessage("TOO EXPENSIVE");
				SfxLogic.FireSfx("Text_Notify", null);
			}
		}

		private void ShowMessage(string msg)
		{
			message = msg;
			messageTimer = 60; // 1-2 seconds
		}


		// --- LOGIC & MATH ---

		private void DrawCardsToHand(int count)
		{
			for (int i = 0; i < count; i++)
			{
				if (deck.Count > 0)
				{
					hand.Add(deck[deck.Count - 1]);
					deck.RemoveAt(deck.Count - 1);
				}
			}
			// Sort hand by Value for easier reading/selection
			hand = hand.OrderBy(c => c.Value).ToList();
		}

		/// <summary>
		/// Builds 13 ranks × 4 suits = 52 cards, with Value set from the rank string.
		/// </summary>
		private List<Card> BuildDeck()
		{
			string[] ranks = { "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A" };
			char[] suits = { '♠', '♥', '♦', '♣' };
			List<Card> deck = new List<Card>();
			foreach(var r in ranks)
			foreach(var s in suits)
				deck.Add(new Card { Rank = r, Suit = s, Value = RankValue(r), Selected = false });
			return deck;
		}

		private int RankValue(string r)
		{
			// Face cards map to 11 to 13 and the Ace to 14; number ranks are parsed from their
			// text.
			return r switch { "A" => 14, "K" => 13, "Q" => 12, "J" => 11, _ => int.Parse(r) };
		}

		/// <summary>
		/// Fisher–Yates shuffle: each position from the end swaps with a random position at or
		/// before it.
		/// </summary>
		private void Shuffle<T>(IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = rng.Next(i + 1);
				var temp = list[i];
				list[i] = list[j];
				list[j] = temp;
			}
		}

		/// <summary>
		/// Returns the hand type and the cards that score; flushes and straights need exactly five
		/// cards, and all other types come from grouping equal values.
		/// </summary>
		private (PokerHandType type, List<Card> scoringCards) EvaluateHand(List<Card> cards)
		{
			var sorted = cards.OrderBy(c => c.Value).ToList();
			
			// 1. Check Flush/Straight first (5 cards only)
			if (cards.Count == 5)
			{
				bool flush = cards.All(c => c.Suit == cards[0].Suit);
				bool straight = IsStraight(sorted.Select(c => c.Value).ToArray());
				
				if (flush && straight) {
					// A straight flush running from 10 to Ace is the royal flush; an Ace-low wheel
					// sorts as 2 to 14 and so stays a straight flush.
					if (sorted.Last().Value == 14 && sorted.First().Value == 10) return (PokerHandType.RoyalFlush, cards);
					return (PokerHandType.StraightFlush, cards);
				}
				if (flush) return (PokerHandType.Flush, cards);
				if (straight) return (PokerHandType.Straight, cards);
			}

			// 2. Check Duplicates (can be 3, 4, or 5 cards)
			var groups = cards.GroupBy(c => c.Value).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
			
			// Four of a Kind?
			if (groups[0].Count() == 4)
			{
				return (PokerHandType.FourKind, groups[0].ToList());
			}
			
			// Three of a Kind? or Full House?
			if (groups.Count > 1)
			{
				var g1 = groups[0]; // Highest frequency
				var g2 = groups[1]; // Second highest frequency
				
				// A full house scores all five cards; two pair scores only its four paired cards.
				if (g1.Count() == 3 && g2.Count() == 2) 
				{
					return (PokerHandType.FullHouse, cards);
				}
				if (g1.Count() == 2 && g2.Count() == 2) 
				{
					var scorePairs = g1.ToList();
					scorePairs.AddRange(g2.ToList());
					return (PokerHandType.TwoPair, scorePairs);
				}
			}

			// With one group of three or two, only those cards score; a single kicker adds
			// nothing.
			if (groups[0].Count() == 3) return (PokerHandType.ThreeKind, groups[0].ToList());
			if (groups[0].Count() == 2) return (PokerHandType.Pair, groups[0].ToList());
			
			// High Card (1 card)
			return (PokerHandType.HighCard, new List<Card> { sorted.Last() });
		}

		/// <summary>
		/// Expects values sorted ascending; if not consecutive and an Ace is present, it retries
		/// with the Ace as 1, so 2,3,4,5,14 becomes 1 to 5 and counts as a straight.
		/// </summary>
		private bool IsStraight(int[] values)
		{
			bool consecutive = true;
			for (int i = 1; i < values.Length; i++) if (values[i] != values[i - 1] + 1) consecutive = false;
			if (consecutive) return true;
			if (values.Contains(14)) // Ace Low
			{
				var temp = values.Select(v => v == 14 ? 1 : v).OrderBy(v => v).ToArray();
				for (int i = 1; i < temp.Length; i++) if (temp[i] != temp[i - 1] + 1) return false;
				return true;
			}
			return false;
		}

		// --- JOKER MENU LOGIC ---

		private void ExecuteJokerMenuAction()
		{
			int jokerIdx = cursorIndex - hand.Count;
			if (jokerIdx < 0 || jokerIdx >= ownedJokers.Count) return;

			switch(jokerMenuIndex)
			{
				case 0: // MOVE LEFT
					MoveJokerLeft(jokerIdx);
					break;
				case 1: // MOVE RIGHT
					MoveJokerRight(jokerIdx);
					break;
				case 2: // SELL
					SellJoker(jokerIdx);
					break;
			}
		}

		/// <summary>
		/// Owned order is the order scoring step 3 calls the jokers, so moving one changes results
		/// for order-dependent jokers; the cursor follows the moved joker.
		/// </summary>
		private void MoveJokerLeft(int idx)
		{
			if (idx > 0)
			{
				var temp = ownedJokers[idx];
				ownedJokers[idx] = ownedJokers[idx-1];
				ownedJokers[idx-1] = temp;
				cursorIndex--; // Move cursor with the joker
				SfxLogic.FireSfx("Menu_Action", null);
			}
		}

		private void MoveJokerRight(int idx)
		{
			if (idx < ownedJokers.Count - 1)
			{
				var temp = ownedJokers[idx];
				ownedJokers[idx] = ownedJokers[idx+1];
				ownedJokers[idx+1] = temp;
				cursorIndex++; // Move cursor with the joker
				SfxLogic.FireSfx("Menu_Action", null);
			}
		}

		/// <summary>
		/// Selling during play adds half the cost, rounded down, to Spoils rather than money: a
		/// 5-cost joker returns 2.
		/// </summary>
		private void SellJoker(int idx)
		{
			var joker = ownedJokers[idx];
			
			// Refund 50% (No Interest)
			int refund = joker.Cost / 2;
			ocx.ctx_Rationale.State.Facts.Spoils += refund;
			
			ownedJokers.RemoveAt(idx);
			SfxLogic.FireSfx("CoinGet", null);

			// Adjust cursor if out of bounds
			if (cursorIndex >= hand.Count + ownedJokers.Count) cursorIndex--;
		}

		// --- JOKER EDITOR ---

		private void DrawJokerEditor()
		{
			scene.ColorizeRegion(0, 0, boxSizeX, boxSizeY, ConsoleColor.Black, ConsoleColor.White);
			scene.ColorizeRegion(0, 0, boxSizeX, 3, ConsoleColor.DarkBlue, ConsoleColor.White);
			WorkLayer.WriteText($"JOKER EDITOR - {ownedJokers.Count}/8 JOKERS", 2, 1);
			WorkLayer.WriteText($"$: {money}", boxSizeX - 20, 1);

			for (int i = 0; i < ownedJokers.Count; i++)
			{
				string jName = "[" + ownedJokers[i].Name + "]";
				if (jName.Length > 18) jName = jName.Substring(0, 18);

				int row = i / 4;
				int col = i % 4;
				int x = 2 + col * 19;
				int y = 6 + row * 2;

				WorkLayer.WriteText(jName, x, y);

				bool cursor = cursorIndex == i;
				ConsoleColor fg = cursor ? ConsoleColor.Black : ConsoleColor.Yellow;
				ConsoleColor bg = cursor ? ConsoleColor.White : ConsoleColor.DarkMagenta;

				scene.ColorizeRegion(x, y, jName.Length, 1, bg, fg);

				if (cursor)
				{
					string desc = ownedJokers[i].Desc;
					// Same half-cost rounding as SellJokerFromEditor.
					string sellPrice = $"SELL VALUE: {ownedJokers[i].Cost / 2}$";
					WorkLayer.WriteText(desc, 2, 12);
					WorkLayer.WriteText(sellPrice, 2, 13);
					scene.ColorizeRegion(2, 12, desc.Length, 1, ConsoleColor.Black, ConsoleColor.Cyan);
					scene.ColorizeRegion(2, 13, sellPrice.Length, 1, ConsoleColor.Black, ConsoleColor.Green);
				}
			}

			// Instructions
			WorkLayer.WriteText("ARROWS: Select  ENTER: Sell  BACK: Return", 2, boxSizeY - 2);

			// Confirmation Menu
			if (showJokerMenu)
			{
				int menuY = (boxSizeY - 6) / 2;
				int menuW = 20;
				int menuH = 6;
				int menuX = (boxSizeX - menuW) / 2;

				scene.ColorizeRegion(menuX, menuY, menuW, menuH, ConsoleColor.DarkRed, ConsoleColor.White);
				var box = GetFilled2dCharArrayWithBorder(menuW, menuH, ' ', '┼');
				WorkLayer.WriteText(box, menuX, menuY);

				string[] options = { "SELL", "CANCEL" };
				for(int i=0; i<options.Length; i++)
				{
					string optText = options[i];
					if (i == jokerMenuIndex)
					{
						optText = "► " + optText;
						scene.ColorizeRegion(menuX + 2, menuY + 2 + i, menuW - 4, 1, ConsoleColor.Gray, ConsoleColor.Black);
					}
					WorkLayer.WriteText(optText, menuX + 3, menuY + 2 + i);
				}
			}
		}

		/// <summary>
		/// Handles the two-option confirmation menu first, then grid navigation over ownedJokers.
		/// </summary>
		private void HandleJokerEditorInput(ConsoleKey key)
		{
			if (showJokerMenu)
			{
				if (key == ConsoleKey.UpArrow || key == ConsoleKey.DownArrow)
				{
					// With two options, 1 − index toggles between 0 and 1.
					jokerMenuIndex = 1 - jokerMenuIndex; // Toggle between 0 and 1
					SfxLogic.FireSfx("Menu_Move", null);
				}
				else if (key == ConsoleKey.Enter)
				{
					if (jokerMenuIndex == 0) // SELL
					{
						SellJokerFromEditor(cursorIndex);
						showJokerMenu = false;
						// Keeps cursorIndex on the last remaining joker after a sale.
						if (cursorIndex >= ownedJokers.Count && cursorIndex > 0) cursorIndex--;
					}
					else // CANCEL
					{
						showJokerMenu = false;
					}
					SfxLogic.FireSfx("Menu_Select", null);
				}
				else if (key == ConsoleKey.Backspace)
				{
					showJokerMenu = false;
					SfxLogic.FireSfx("Menu_Back", null);
				}
			}
			else
			{
				// With no jokers only Backspace acts, which also keeps the modulo below from
				// dividing by zero.
				if (ownedJokers.Count == 0)
				{
					if (key == ConsoleKey.Backspace)
					{
						state = GameState.Shop;
						SfxLogic.FireSfx("Menu_Back", null);
					}
					return;
				}

				if (key == ConsoleKey.LeftArrow)
				{
					cursorIndex = (cursorIndex + ownedJokers.Count - 1) % ownedJokers.Count;
					SfxLogic.FireSfx("Menu_Move", null);
				}
				else if (key == ConsoleKey.RightArrow)
				{
					cursorIndex = (cursorIndex + 1) % ownedJokers.Count;
					SfxLogic.FireSfx("Menu_Move", null);
				}
				else if (key == ConsoleKey.UpArrow || key == ConsoleKey.DownArrow)
				{
					// Jump between the rows of the 4-wide grid
					if (ownedJokers.Count > 4) {
						// With five to eight jokers, Up/Down jumps between the two rows of four;
						// from the top row it moves down only if a joker sits directly below.
						if (cursorIndex < 4 && cursorIndex + 4 < ownedJokers.Count) cursorIndex += 4;
						else if (cursorIndex >= 4) cursorIndex -= 4;
						SfxLogic.FireSfx("Menu_Move", null);
					}
				}
				else if (key == ConsoleKey.Enter)
				{
					showJokerMenu = true;
					jokerMenuIndex = 0;
					SfxLogic.FireSfx("Menu_Select", null);
				}
				else if (key == ConsoleKey.Backspace)
				{
					state = GameState.Shop;
					SfxLogic.FireSfx("Menu_Back", null);
				}
			}
		}

		/// <summary>
		/// Selling from the editor adds half the cost, rounded down, to money.
		/// </summary>
		private void SellJokerFromEditor(int idx)
		{
			var joker = ownedJokers[idx];
			
			// Refund 50%
			int refund = joker.Cost / 2;
			money += refund;
			
			ownedJokers.RemoveAt(idx);
			SfxLogic.FireSfx("CoinGet", null);
		}

		/// <summary>
		/// Runs one scoring action whenever scoringTimer reaches zero: pause, show hand type and
		/// base, add each scoring card's Value, call each joker in owned order, then total and
		/// settle. A Pair of 7s starts at 10 × 2, becomes 24 × 2 after the cards, and with a Palm
		/// Joker ends at 24 × 10 = 240.
		/// </summary>
		private void UpdateScoring()
		{
			if (scoringTimer > 0)
			{
				scoringTimer--;
			}
			else
			{
			switch(scoringStep)
			{
				case 0: // Start Animation / Pause
					scoringTimer = 15;
					scoringStep++;
					return;

				case 1: // Reveal Hand Type & Base
					AddFloatingText(boxSizeX/2, 5, $"{scoringContext.HandType}", ConsoleColor.White);
					AddFloatingText(boxSizeX/2 - 10, 7, $"+{scoringContext.Chips}", ConsoleColor.Cyan);
					AddFloatingText(boxSizeX/2 + 10, 7, $"+{scoringContext.Mult}", ConsoleColor.Magenta);
					
					SfxLogic.FireSfx("Menu_Select", null);
					scoringTimer = 20;
					scoringStep++;
					scoringIndex = 0; // Reset index for next step
					return;

				case 2: // Card Counting
					if (scoringIndex < scoringHand.Count)
					{
						var card = scoringHand[scoringIndex];
						// Card value is added as chips, so an Ace adds 14.
						int val = card.Value; // J=11, etc.
						
						// Add to context
						scoringContext.Chips += val;

						// Find the card's position on screen
						int cardW = 5;
						// Played cards stay in hand until step 4, so the scoring card's slot can
						// still be found to place its floating number.
						int startX = (boxSizeX - (hand.Count * (cardW + 1))) / 2;
						int idx = hand.FindIndex(c => c.Rank == card.Rank && c.Suit == card.Suit);
						int cx = startX + idx * (cardW + 1);
						int cy = 8; // attach above played slightly

						// Effect: Floating text from card
						AddFloatingText(cx + 2, cy, $"+{val}", ConsoleColor.Cyan);
						SfxLogic.FireSfx("Menu_Move", null);
						
						scoringIndex++;
						scoringTimer = 8;
					}
					else
					{
						scoringStep++;
						scoringIndex = 0;
						scoringTimer = 10;
					}
					return;

				case 3: // Joker Triggers
					if (scoringIndex < ownedJokers.Count)
					{
						var joker = ownedJokers[scoringIndex];
						
						// Snapshot for delta calculation (visuals)
						int cBefore = scoringContext.Chips;
						int mBefore = scoringContext.Mult;
						int spBefore = ocx.ctx_Rationale.State.Facts.Spoils;

						// OnScore changes the shared context in place, so each joker sees what
						// earlier ones did.
						bool triggered = joker.OnScore(scoringContext);
						
						if (triggered)
						{
							// Calculate deltas
							int cDelta = scoringContext.Chips - cBefore;
							int mDelta = scoringContext.Mult - mBefore;
							
							// Visual Position
							int rowIdx = scoringIndex / 4;
							int colIdx = scoringIndex % 4;
							int jX = 2 + colIdx * 19;
							int jY = 4 + rowIdx;

							AddJokerFlash(jX, jY); // Visual Flash Effect

							if (cDelta != 0) AddFloatingText(jX + 10, jY, $"{(cDelta > 0 ? "+" : "")}{cDelta}", ConsoleColor.Cyan);
							if (mDelta != 0) AddFloatingText(jX + 10, jY + 1, $"{(mDelta > 0 ? "+" : "")}{mDelta}", ConsoleColor.Magenta);
							
							// Check for Spoil Change
							if (joker is GoldJoker)
							{
								int spDelta = ocx.ctx_Rationale.State.Facts.Spoils - spBefore;
								if (spDelta != 0) 
								{
									AddFloatingText(jX + 10, jY + 2, $"{(spDelta > 0 ? "+" : "")}{spDelta}♦", ConsoleColor.Yellow);
								}
							}

							SfxLogic.FireSfx("Menu_Action", null); // Joker trigger sound
							
							// The coin sound plays for any joker that raised spoils, not only
							// GoldJoker types.
							int spentDiff = ocx.ctx_Rationale.State.Facts.Spoils - spBefore;
							if (spentDiff > 0) SfxLogic.FireSfx("CoinGet", null);

							scoringTimer = 20; // Long pause only for Jokers
						}
						else
						{
							// Jokers that do not trigger take only two frames, so long joker lists
							// run quickly.
							scoringTimer = 2; // Fast skip for non-triggering
						}

						scoringIndex++;
					}
					else
					{
						scoringStep++;
						scoringTimer = 15;
					}
					return;

				case 4: // Finalize & Cleanup
					// Final score is Chips × Mult for this hand, added to the blind total.
					int final = scoringContext.Chips * scoringContext.Mult;
					currentRoundScore += final;
					
					ShowMessage($"{scoringContext.HandType}: {final}");
					SfxLogic.FireSfx("CoinGet", null);

					// Cleanup used cards
					hand.RemoveAll(c => c.Played);
					DrawCardsToHand(8 - hand.Count);
					cursorIndex = 0;

					// The win check comes before the loss check, so reaching the target on the
					// last hand still wins.
					if (currentRoundScore >= currentBlindTarget)
					{
						WinRound();
					}
					else if (handsRemaining <= 0)
					{
						// Ends the whole game; no separate game-over screen is shown.
						ProcessResult(); // Lose state
					}
					else
					{
						state = GameState.Playing;
					}
					scoringStep = 0;
					return;
				}
				}
			}

		/// <summary>
		/// Scoring view: header with a running Chips X Mult readout, joker row without cursor, and
		/// the hand with scoring cards raised two rows and other played cards dimmed.
		/// </summary>
		private void DrawScoring()
		{
			// Background
			scene.ColorizeRegion(0, 3, boxSizeX, boxSizeY - 3, ConsoleColor.Black, ConsoleColor.White);
			scene.ColorizeRegion(0, 0, boxSizeX, 3, ConsoleColor.DarkBlue, ConsoleColor.White);
			WorkLayer.WriteText($"SCORE: {currentRoundScore} / {currentBlindTarget}", 2, 1);

			// Active Score Accumulator
			string scoreStr = $"{scoringContext.Chips} X {scoringContext.Mult}";
			WorkLayer.WriteText(scoreStr, boxSizeX/2 - scoreStr.Length/2, 2);
			scene.ColorizeRegion(boxSizeX/2 - scoreStr.Length/2 - 1, 2, scoreStr.Length + 2, 1, ConsoleColor.Black, ConsoleColor.White);
			// Highlight "Chips" part
			int chipSOffset = boxSizeX/2 - scoreStr.Length/2;
			string chipsRef = scoringContext.Chips.ToString();
			scene.ColorizeRegion(chipSOffset, 2, chipsRef.Length, 1, ConsoleColor.Black, ConsoleColor.Cyan);
			// Highlight "Mult" part
			scene.ColorizeRegion(chipSOffset + chipsRef.Length + 3, 2, scoringContext.Mult.ToString().Length, 1, ConsoleColor.Black, ConsoleColor.Magenta);

			WorkLayer.WriteText($"HANDS: {handsRemaining}  DISCARDS: {discardsRemaining}", 30, 1);
			WorkLayer.WriteText($"$: {money}  ♦: {ocx.ctx_Rationale.State.Facts.Spoils}", boxSizeX - 20, 1);

			// Jokers
			WorkLayer.WriteText("JOKERS:", 2, 3);
			for (int i = 0; i < ownedJokers.Count; i++)
			{
				string j = "[" + ownedJokers[i].Name + "]";
				if (j.Length > 18) j = j.Substring(0, 18); // Truncate for display

				int row = i / 4;
				int col = i % 4;
				int x = 2 + col * 19; // 80 width / 4 = 20 spacing
				int y = 4 + row;

				WorkLayer.WriteText(j, x, y);
				scene.ColorizeRegion(x, y, j.Length, 1, ConsoleColor.DarkMagenta, ConsoleColor.Yellow); 
			}

			// Hand
			int cardW = 5;
			int startX = (boxSizeX - (hand.Count * (cardW + 1))) / 2;
			int startY = 10; 

			for (int i = 0; i < hand.Count; i++)
			{
				int x = startX + (i * (cardW + 1));
				int y = startY;
				if (hand[i].Selected) y -= 2;
				
				// Dim cards that are no longer scoring (fully played)
				bool dim = hand[i].Played && !hand[i].Selected;
				
				DrawCard(hand[i], x, y, false, dim);
			}
		}
		/// <summary>
		/// Walks backward so RemoveAt does not skip the next effect; each effect moves by its
		/// velocity and loses one frame of life.
		/// </summary>
		private void UpdateEffects()
		{
			for (int i = effects.Count - 1; i >= 0; i--)
			{
				var p = effects[i];
				p.x += p.vx;
				p.y += p.vy;
				p.life--;
				if (p.life <= 0) effects.RemoveAt(i);
			}
		}

		/// <summary>
		/// Draws flashes as white blocks, particles only when inside the box, and floating text at
		/// its current position.
		/// </summary>
		private void DrawEffects()
		{
			// Manual layering: Write text first, then color it
			
			foreach (var p in effects)
			{
				if (p.isFlash)
				{
					scene.ColorizeRegion((int)p.x, (int)p.y, p.w, p.h, ConsoleColor.White, ConsoleColor.White);
				}
				else if (p.isParticle)
				{
					if (p.x >= 0 && p.x < boxSizeX && p.y >= 0 && p.y < boxSizeY)
					{
						WorkLayer.WriteText(p.particleChar.ToString(), (int)p.x, (int)p.y);
						scene.ColorizeRegion((int)p.x, (int)p.y, 1, 1, ConsoleColor.Black, p.color);
					}
				}
				else
				{
					// Floating Text
					WorkLayer.WriteText(p.text, (int)p.x, (int)p.y); 
					scene.ColorizeRegion((int)p.x, (int)p.y, p.text.Length, 1, ConsoleColor.Black, p.color);
				}
			}
		}

		/// <summary>
		/// Floating text rises 0.1 rows per frame for 40 frames, about four rows in total.
		/// </summary>
		private void AddFloatingText(float x, float y, string text, ConsoleColor color)
		{
			effects.Add(new VisualEffect
			{
				x = x,
				y = y,
				vx = 0,
				vy = -0.1f, // Travel up.
				text = text,
				color = color,
				life = 40,
				isParticle = false
			});
		}

		/// <summary>
		/// A 3-frame white flash over the 18-wide joker slot plus ten particles from its centre at
		/// random angles, with speeds from 0.2 to 0.7.
		/// </summary>
		private void AddJokerFlash(int x, int y)
		{
			// Flash the Joker slot itself
			effects.Add(new VisualEffect { x = x, y = y, w = 18, h = 1, life = 3, isFlash = true });
			
			// Explosion of particles
			for (int i = 0; i < 10; i++)
			{
				float angle = (float)(rng.NextDouble() * Math.PI * 2);
				float speed = (float)(rng.NextDouble() * 0.5 + 0.2);
				effects.Add(new VisualEffect
				{
					x = x + 9, y = y, // Center of joker box (18 wide)
					vx = (float)Math.Cos(angle) * speed,
					vy = (float)Math.Sin(angle) * speed,
					particleChar = '*',
					color = ConsoleColor.White,
					life = 20,
					isParticle = true
				});
			}
		}

		/// <summary>
		/// Fifteen particles at random angles, speeds from 0.3 to 1.1, each randomly '.' or '*',
		/// lasting 25 frames.
		/// </summary>
		private void AddCardExplosion(int x, int y, ConsoleColor color)
		{
			for (int i = 0; i < 15; i++) // More particles
			{
				float angle = (float)(rng.NextDouble() * Math.PI * 2);
				float speed = (float)(rng.NextDouble() * 0.8 + 0.3);
				effects.Add(new VisualEffect
				{
					x = x,
					y = y,
					vx = (float)Math.Cos(angle) * speed,
					vy = (float)Math.Sin(angle) * speed,
					particleChar = (rng.Next(2) == 0) ? '.' : '*',
					color = color,
					life = 25,
					isParticle = true
				});
			}
		}
	}
}
