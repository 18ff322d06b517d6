/*
 * Runs a five-card draw poker minigame that stakes the player's Spoils: after a banner countdown
 * it shows a pay table, deals from a freshly shuffled deck, lets the player toggle holds, draws
 * replacements and turns the scored hand into a gain or a loss. Init prepares the private raster,
 * background and music, and outside the bonus selector it also sets up the world rationale. Each
 * ProcessFrame call draws into WorkLayer and passes input to SendKey, which moves the state from
 * Intro to Holding (DealHand) and then to Complete (DrawCards). In Complete, a countdown writes
 * the payout into the execution context's result; the next ProcessFrame sees that result and calls
 * ProcessResult, which applies the payout to Spoils and, outside the selector, restores the world
 * scene.
 */
using System;
using System.Collections.Generic; 
using System.Linq; 
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering; 
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator; 

namespace StepBack.ActionFactories.Microprograms; 

public class MP_BonusPoker : Microprogram {
    private bool _isExecuting;
    public override bool isExecuting => _isExecuting;
    private OperationContext ocx;
    private ScenePackage scene;
    private Raster localRaster;
    private CharLayer WorkLayer;
    private Glyph bonusGlyph;
    /// <summary>
    /// Frames left in the opening sequence. The BONUS glyph shows while the decremented value is 3
    /// or more, so 17 frames with the banner are followed by 3 blank frames before the table
    /// appears.
    /// </summary>
    private int preStart = 20;
    private System.Random rng;

    // game state
    private List<Card> deck = new();
    private readonly Card[] hand = new Card[5];
    private readonly bool[] holds = new bool[5];
    private PokerState state = PokerState.Intro;
    private PokerHand resolvedHand = PokerHand.None;
    private int payout;
    /// <summary>
    /// Spoils captured when the hand is dealt, clamped to at least 0. CalculatePayout scales from
    /// this value rather than from the live Spoils.
    /// </summary>
    private int spoilsAtDeal;

    // cursor: 0‑4 = cards, ‑1 = the pay table on the left
    private int cursorIndex;
    /// <summary>
    /// Frames to wait in Complete before the payout is published as the result. DrawCards sets it
    /// to 60.
    /// </summary>
    private int resolveTimer;

    /// <summary>
    /// Fraction of the dealt stake lost on a non-winning hand. The loss is rounded and never less
    /// than 1.
    /// </summary>
    private const double LossPercent = 0.05;

    private struct Card {
        public string Rank;
        /// <summary>
        /// DrawCard renders a '\0' suit as '?', and a null Rank likewise.
        /// </summary>
        public char Suit; // '\0' = blank
        public int Value; // 2‑14
        public override string ToString() => $"{Rank}{Suit}";
    }

    private enum PokerHand {
        None = 0,
        Pair,
        TwoPair,
        ThreeKind,
        Straight,
        Flush,
        FullHouse,
        FourKind,
        StraightFlush,
        RoyalFlush
    }

    private enum PokerState {
        Intro, 
        Holding, 
        Complete
    }
    //setting this off because we're not using the typical rendering method
    public override int boxSizeX=> 68;
    public override int boxSizeY=> 20;

    /// <summary>
    /// Builds a fresh raster with a single CharLayer on every Init, so no drawing survives from an
    /// earlier run.
    /// </summary>
    public override void Init(OperationContext _ocx, ScenePackage pck) {
        ocx = _ocx;
        scene = pck;
        _isExecuting = true;
        localRaster = new Raster(boxSizeX, boxSizeY);
        WorkLayer = localRaster.AddNewLayer<CharLayer>();
        WorkLayer.ResetLayer();
        bonusGlyph = new Glyph("BONUS");

        // Outside the bonus selector, the game binds itself to the global rationale and world
        // context. ProcessResult checks the same flag before restoring the world scene.
        if (!MP_BonusSelector.inSelector) {
            ocx.ctx_Rationale = SB.Rationale;
            ocx.ctx_Rationale.State.Context = WorldEmulator.GameContext.WORLD;
        }

        rng = new System.Random (Globals.IntemporalRandom.Next());

        ActionFactory.SetAnimatedBackground(
            new ScenePackage() {
                Raster = GameEngine.Background_SubRaster,
                Name = "BG_JsPort_FIELD_BlackSpot",
                ctx_rationale = ocx.ctx_Rationale
            }
        );

        Rendering.Midi.MidiLogic.PlayMidi("RS_Catastrophe.mid");

        // Gives a broke player a starting stake of 50, so CalculatePayout has a nonzero base to
        // work from.
        if (ocx.ctx_Rationale.State.Facts.Spoils <= 0) ocx.ctx_Rationale.State.Facts.Spoils = 50;
    }

    /// <summary>
    /// The ocx parameter shadows the field set in Init. The result check and the payout write here
    /// use the parameter, while the drawing and scoring helpers read the field.
    /// </summary>
    public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck) {
        // Once a result exists, the game settles exactly once and returns the last drawn raster
        // unchanged.
        if (isExecuting && ocx.ctx_ExecutionContext.result != null) {
            ProcessResult();
            return WorkLayer.GetRaster();
        }
        else {
            // The layer is blanked every frame, so each draw call below repaints the full screen
            // from the current state.
            WorkLayer.FillLayer(' ');

            if (preStart > 0) {
                preStart--;
                if (preStart >= 3) {
                    int x = WorkLayer.Width / 2 - bonusGlyph.size.Width / 2;
                    int y = WorkLayer.Height / 2 - bonusGlyph.size.Height / 2;
                    WorkLayer.DrawGlyph(bonusGlyph, x, y, false);
                }
                return WorkLayer.GetRaster();
            }

            DrawTable();

            // In Complete, input is ignored. With resolveTimer at 60, the result is written on the
            // 60th frame after the draw.
            if (state == PokerState.Complete) {
                resolveTimer--;
                if (resolveTimer <= 0) {
                    ocx.ctx_ExecutionContext.result = payout;
                }
            }
            else SendKey(scene);

            return WorkLayer.GetRaster();
        }
    }

    // ════════════════════════════════════════════════════ DECK / LOGIC ══

    private void DealHand() {
        // Clamped to zero so that a negative Spoils value cannot flip the sign of the payout
        // maths.
        spoilsAtDeal = System.Math.Max(0, ocx.ctx_Rationale.State.Facts.Spoils);
        // A fresh 52-card deck is built and shuffled for each deal, and the hand takes the last
        // five cards. The remaining 47 cards feed DrawCards.
        deck = BuildDeck();
        Shuffle(deck);
        for (int i = 0; i < 5; i++) {
            hand[i] = deck[deck.Count - 1];
            deck.RemoveAt(deck.Count - 1);
        }
        System.Array.Fill(holds, false);
        cursorIndex = 0;
        state = PokerState.Holding;
        SfxLogic.FireSfx("Menu_Move");
    }

    /// <summary>
    /// Replaces every card that is not held with the next card from the end of the deck. Since at
    /// most five cards are drawn from 47, the deck cannot run out.
    /// </summary>
    private void DrawCards() {
        for (int i = 0; i < 5; i++) {
            if (!holds[i]) {
                hand[i] = deck[deck.Count - 1];
                deck.RemoveAt(deck.Count - 1);
            }
        }

        // snark
        if (EvaluateHand() == PokerHand.None && rng.Next(100) < 40) {
            RigHand();
        }
        // The hand is scored again after any rigging, so the payout reflects the final cards.
        resolvedHand = EvaluateHand();
        payout = CalculatePayout(resolvedHand);
        state = PokerState.Complete;
        resolveTimer = 60;
        if (payout > 0) SfxLogic.FireSfx("CoinGet");
        else SfxLogic.FireSfx("Text_Notify");
    }

    /// <summary>
    /// Picks a random non-held card, finds a deck card of the same rank and places it over a
    /// different non-held slot, which creates a pair. It returns early if fewer than two cards are
    /// unheld or if no card of that rank is left.
    /// </summary>
    private void RigHand() {
        // pick a non‑held card as the 'target' to match
        List<int> replaceable = Enumerable.Range(0, 5).Where(i => !holds[i]).ToList();
        if (replaceable.Count < 2) return; // no point
        int targetIdx = replaceable[rng.Next(replaceable.Count)];
        var targetRank = hand[targetIdx].Rank;

        // find a card of the same rank still in the deck
        int foundIdx = deck.FindIndex(c => c.Rank == targetRank);
        if (foundIdx == -1) return;

        // pick another non‑held card to swap out
        var candidates = replaceable.Where(i => i != targetIdx).ToList();
        if (candidates.Count == 0) return;
        int swapIdx = candidates[rng.Next(candidates.Count)];

        // swap them
        hand[swapIdx] = deck[foundIdx];
        deck.RemoveAt(foundIdx);
    }

    // ════════════════════════════════════════════════════ RENDERING ══
    private void DrawTable() {
        // Colours and text are drawn in a fixed order: header, then the pay table, then cards and
        // the focus overlay, then the footer. Later calls overwrite earlier ones where they
        // overlap.
        scene.ColorizeRegion(0, 0, boxSizeX, 3, ConsoleColor.DarkBlue, ConsoleColor.White);

        // cute label
        const string title = "═══ DRAW POKER ═══";
        int tx = (boxSizeX - title.Length) / 2;
        WorkLayer.WriteText(title, tx, 1);

        int spoils = ocx.ctx_Rationale.State.Facts.Spoils;

        // spoils display (top‑left)
        string moneyStr = $"SPOILS: {spoils} ♦";
        WorkLayer.WriteText(moneyStr, 2, 1);
        if (state == PokerState.Intro)
            {
            DrawIntroScreen();
            return;
        }

        DrawPayoutTable();

        // cardssss
        int cardWidth = 50;
        // Five cards of 9 columns at a 10-column pitch. With boxSizeX 68, startX is (68-50)/2 = 9,
        // giving card columns 9, 19, 29, 39 and 49.
        int startX = (boxSizeX - cardWidth) / 2;
        int startY = 7;
        for (int i = 0; i < 5; i++) {
            bool focused = state == PokerState.Holding && i == cursorIndex;
            DrawCard(hand[i], startX + i * 10, startY, holds[i], focused);
        }

        // A cursor of -1 means the pay table is selected. The card loop then focuses no card, and
        // the yellow overlay is drawn instead.
        if (state == PokerState.Holding && cursorIndex == -1) {
            DrawPayoutFocus();
        }

        // controls reminder (always visible)
        scene.ColorizeRegion(0, boxSizeY - 3, boxSizeX, 3, ConsoleColor.DarkGray, ConsoleColor.White);
        if (state == PokerState.Holding) {
            const string hint = "← → SELECT  ↑↓ HOLD  ACTION DRAW  BACK FOLD";
            int hx = (boxSizeX - hint.Length) / 2;
            WorkLayer.WriteText(hint, hx, boxSizeY - 2);
        }
        else if (state == PokerState.Complete) {
            DrawResultScreen();
        }
    }

    private void DrawIntroScreen() {
        DrawPayoutTable();
        
        // instructions below the payout table
        int instY = (boxSizeY / 2) + 1;
        string deal = "PRESS ACTION TO DEAL";
        string fold = "PRESS BACK TO FOLD";

        int dx = (boxSizeX - deal.Length) / 2;
        int fx = (boxSizeX - fold.Length) / 2;

        int boxW = System.Math.Max(deal.Length, fold.Length) + 4;
        int boxX = (boxSizeX - boxW) / 2;
        scene.ColorizeRegion(boxX, instY - 1, boxW, 4, ConsoleColor.Black, ConsoleColor.Yellow);
        WorkLayer.WriteText(deal, dx, instY);
        WorkLayer.WriteText(fold, fx, instY + 2);
    }

    /// <summary>
    /// The multipliers shown here match the values in CalculatePayout. The text must be edited
    /// alongside them, because nothing links the two.
    /// </summary>
    private void DrawPayoutTable() {
        // pay table
        int payX = 2, payY = 5;
        string[] rows = {
            "ROYAL FLUSH     10x",
            "STRAIGHT FLUSH  10x",
            "FOUR OF A KIND  10x",
            "FULL HOUSE       5x",
            "FLUSH            3x",
            "STRAIGHT         2x",
            "THREE OF A KIND 1.50x",
            "TWO PAIR        1.25x",
            "PAIR            1.10x"
        };
        scene.ColorizeRegion(payX - 1, payY - 1, 23, rows.Length + 2, ConsoleColor.DarkGreen, ConsoleColor.White);
        WorkLayer.WriteText("┌─ PAYOUTS ─────────┐", payX - 1, payY - 1);
        for (int i = 0; i < rows.Length; i++) WorkLayer.WriteText(rows[i], payX, payY + i);
        WorkLayer.WriteText("└────────────────────┘", payX - 1, payY + rows.Length);
    }
    /// <summary>
    /// Redraws the pay table as a 25-wide, 11-tall yellow box one column left of and one row above
    /// the normal table, so it covers the green version. Each row is padded to 21 characters
    /// between the borders.
    /// </summary>
    private void DrawPayoutFocus() {
        // flip colors if the pay‑table has cursor focus
        int payX = 1, payY = 4;
        string[] rows = {
            "ROYAL FLUSH     10x",
            "STRAIGHT FLUSH  10x",
            "FOUR OF A KIND  10x",
            "FULL HOUSE       5x",
            "FLUSH            3x",
            "STRAIGHT         2x",
            "THREE OF A KIND 1.50x",
            "TWO PAIR        1.25x",
            "PAIR            1.10x"
        };
        int innerW = 23;
        int totalW = innerW + 2;   // 2 for the box borders
        int boxH = rows.Length + 2;   // top‑border + rows + bottom‑border

        scene.ColorizeRegion(payX, payY, totalW, boxH, ConsoleColor.Black, ConsoleColor.Yellow);
        WorkLayer.WriteText("┌─────────────────────┐", payX, payY);
        for (int i = 0; i < rows.Length; i++) WorkLayer.WriteText($"│{rows[i],-21}│", payX, payY + 1 + i);
        WorkLayer.WriteText("└─────────────────────┘", payX, payY + boxH - 1);
    }

    private void DrawResultScreen() {
        string handStr = resolvedHand switch {
            PokerHand.RoyalFlush => "ROYAL FLUSH",
            PokerHand.StraightFlush => "STRAIGHT FLUSH",
            PokerHand.FourKind => "FOUR OF A KIND",
            PokerHand.FullHouse => "FULL HOUSE",
            PokerHand.Flush => "FLUSH",
            PokerHand.Straight => "STRAIGHT",
            PokerHand.ThreeKind => "THREE OF A KIND",
            PokerHand.TwoPair => "TWO PAIR",
            PokerHand.Pair => "PAIR",
            _ => "NO WINNING HAND"
        };

        string msg;
        ConsoleColor color;
        if (payout > 0) {
            msg = $"★ {handStr} ★  WON {payout} ♦";
            color = ConsoleColor.DarkGreen;
        }
        else {
            // A losing payout is negative, so its absolute value is shown. A payout of 0 (when
            // Spoils was 0 at the deal) also lands here and shows LOST 0.
            int lostAbsolute = System.Math.Abs(payout);
            msg = $"{handStr}  LOST {lostAbsolute} ♦";
            color = ConsoleColor.DarkRed;
        }

        int msgX = (boxSizeX - msg.Length) / 2;
        scene.ColorizeRegion(msgX - 2, boxSizeY - 5, msg.Length + 4, 1, color, ConsoleColor.White);
        WorkLayer.WriteText(msg, msgX, boxSizeY - 5);
    }

    private void DrawCard(Card card, int x, int y, bool held, bool cursor) {
        string rank = card.Rank ?? "?";
        char suit = card.Suit == '\0' ? '?' : card.Suit;
        var fg = ConsoleColor.White;
        // Hearts and diamonds are drawn in dark red, and the other suits in black.
        var suitColor = suit == '♥' || suit == '♦' ? ConsoleColor.DarkRed : ConsoleColor.Black;
        string[] lines = {
            "┌───────┐",
            $"│{rank,-2}     │",
            "│       │",
            $"│   {suit}   │",
            "│       │",
            $"│     {rank,2}│",
            "└───────┘"
        };

        // arrow above the selected card
        if (cursor) {
            // The arrow is drawn on the row above the card, at y-1.
            string arrow = "   ▼▼▼";
            scene.ColorizeRegion(x, y - 1, arrow.Length, 1, ConsoleColor.Black, ConsoleColor.Yellow);
            WorkLayer.WriteText(arrow, x, y - 1);
        }

        for (int i = 0; i < lines.Length; i++) {
            WorkLayer.WriteText(lines[i], x, y + i);
            scene.ColorizeRegion(x, y + i, lines[i].Length, 1, fg, ConsoleColor.Black);
        }
        // These recolour only the suit glyph and the two rank corners. They must run after the
        // loop, which resets the whole card to black on white.
        scene.ColorizeRegion(x + 4, y + 3, 1, 1, fg, suitColor);
        scene.ColorizeRegion(x + 1, y + 1, 2, 1, fg, suitColor);
        scene.ColorizeRegion(x + 6, y + 5, 2, 1, fg, suitColor);

        if (held) {
            string badge = " HOLD ";
            // Centres the 6-wide badge under the 9-wide card, at x+1, on the row just below the
            // card.
            int bx = x + (lines[0].Length - badge.Length) / 2;
            scene.ColorizeRegion(bx, y + lines.Length, badge.Length, 1, ConsoleColor.DarkBlue, ConsoleColor.Cyan);
            WorkLayer.WriteText(badge, bx, y + lines.Length);
        }
        else {
            // Blanks the badge row when the card is not held, so an earlier HOLD label does not
            // linger.
            scene.ColorizeRegion(x, y + lines.Length, lines[0].Length, 1, ConsoleColor.Black, ConsoleColor.White);
            WorkLayer.WriteText(new string(' ', lines[0].Length), x, y + lines.Length);
        }
    }

    // ════════════════════════════════════════════════════ INPUT ══
    public override void SendKey(ScenePackage scene) {
        // Input during the opening banner is thrown away, so a key pressed early does not deal at
        // once.
        if (preStart > 0) {
            scene.fn_input = null;
            return;
        }
        var key = scene.fn_input;
        if (key == null) return;

        if (state == PokerState.Intro) {
            if (key == ConsoleKey.Enter) {
                DealHand();
            }
            else if (key == ConsoleKey.Backspace) {
                _isExecuting = false;
            }
        }
        else if (state == PokerState.Holding) {
            if (key == ConsoleKey.LeftArrow) {
                // The cursor cycles through six stops: the cards 0 to 4 and the pay table (-1)
                // between 4 and 0. For example, moving left from 2 gives (2+4)%5 = 1, and moving
                // left from 0 goes to -1.
                if (cursorIndex == 0) cursorIndex = -1;
                else if (cursorIndex == -1) cursorIndex = 4;
                else cursorIndex = (cursorIndex + 4) % 5;
                SfxLogic.FireSfx("Menu_Move");
            }
            else if (key == ConsoleKey.RightArrow) {
                if (cursorIndex == -1) cursorIndex = 0;
                else if (cursorIndex == 4) cursorIndex = -1;
                else cursorIndex = (cursorIndex + 1) % 5;
                SfxLogic.FireSfx("Menu_Move");
            }
            else if (key == ConsoleKey.UpArrow || key == ConsoleKey.DownArrow) {
                // Toggling is ignored while the pay table is focused, because -1 is not a valid
                // hold index.
                if (cursorIndex >= 0) {
                    holds[cursorIndex] = !holds[cursorIndex];
                    SfxLogic.FireSfx(holds[cursorIndex] ? "Text_Item" : "Text_Notify");
                }
            }
            else if (key == ConsoleKey.Enter) {
                // DrawCards sets the state to Complete, after which all keys are ignored until the
                // result is settled.
                DrawCards();
            }
            else if (key == ConsoleKey.Backspace) {
                // Folding only clears the executing flag. It sets no result, so ProcessResult does
                // not run on this path.
                _isExecuting = false;
            }
        }

        // Clears the consumed key after handling it, including keys that did nothing in the
        // current state.
        scene.fn_input = null;
    }

    public override void ProcessResult() {
        _isExecuting = false;
        // Adds the signed payout to Spoils and floors the total at 0. A zero payout leaves Spoils
        // untouched.
        if (ocx?.ctx_Rationale?.State?.Facts != null && payout != 0) {
            int spoilsChange = ocx.ctx_Rationale.State.Facts.Spoils;
            spoilsChange += payout;
            spoilsChange = System.Math.Max(0, spoilsChange);
            ocx.ctx_Rationale.State.Facts.Spoils = spoilsChange;
        }
        
        if (!MP_BonusSelector.inSelector) {
            ActionFactory.SetAnimatedForeground(
                new ScenePackage() {
                    Raster = GameEngine.Foreground_SubRaster,
                    Name = "SCENE_World",
                    ctx_rationale = ocx?.ctx_Rationale
                }
            );
            ColorLogic.UpdateColor(ocx?.ctx_Rationale);
            MusicLogic.UpdateMusic(ocx?.ctx_Rationale);
        }
    }

    // ════════════════════════════════════════════════════ DECK / EVALUATION ══

    private List<Card> BuildDeck() {
        string[] ranks = { "A", "K", "Q", "J", "10", "9", "8", "7", "6", "5", "4", "3", "2" };
        char[] suits = { '♠', '♥', '♦', '♣' };
        var d = new List<Card>(52);
        foreach (var r in ranks) {
            int val = RankValue(r);
            foreach (var s in suits) d.Add(new Card { Rank = r, Suit = s, Value = val });
        }
        return d;
    }

    /// <summary>
    /// A Fisher-Yates shuffle: each position from the end swaps with a random index at or below it,
    /// using the rng seeded in Init.
    /// </summary>
    private void Shuffle<T>(IList<T> list) {
        for (int i = list.Count - 1; i > 0; i--) {
            int j = rng.Next(i + 1);
            (list[i], list[j]) = (list[j], list[i]);
        }
    }

    /// <summary>
    /// Checks categories from strongest to weakest and returns the first match. For example, a
    /// flush that is also a straight returns StraightFlush before Flush is tested.
    /// </summary>
    private PokerHand EvaluateHand() {
        var sorted = hand.OrderBy(c => c.Value).ToList();
        bool sameSuit = hand.All(c => c.Suit == hand[0].Suit);
        bool straight = IsStraight(sorted.Select(c => c.Value).ToArray());
        // Holds the sizes of the groups of equal value. For example, K K K 4 4 gives [3, 2], so
        // three is true and pairs is 1, which makes a FullHouse.
        var groups = hand.GroupBy(c => c.Value).Select(g => g.Count()).OrderByDescending(c => c).ToList();
        bool four = groups.Contains(4);
        bool three = groups.Contains(3);
        int pairs = groups.Count(c => c == 2);

        // A royal flush needs a straight flush running from 10 to the ace. The ace-low 2-3-4-5-A
        // has a lowest value of 2, so it scores only as a StraightFlush.
        if (sameSuit && straight && sorted.Last().Value == 14 && sorted.First().Value == 10) return PokerHand.RoyalFlush;
        if (sameSuit && straight) return PokerHand.StraightFlush;
        if (four) return PokerHand.FourKind;
        if (three && pairs == 1) return PokerHand.FullHouse;
        if (sameSuit) return PokerHand.Flush;
        if (straight) return PokerHand.Straight;
        if (three) return PokerHand.ThreeKind;
        if (pairs == 2) return PokerHand.TwoPair;
        if (pairs == 1) return PokerHand.Pair;
        return PokerHand.None;
    }

    private bool IsStraight(int[] values) {
        // Any repeated value rules out a straight. This also keeps a hand like 2-3-3-4-5 from
        // passing the consecutive checks.
        if (values.Distinct().Count() != values.Length) return false;

        // consecutive values, example:  9‑10‑J‑Q‑K or 10‑J‑Q‑K‑A
        bool normal = true;
        for (int i = 1; i < values.Length; i++) {
            if (values[i] != values[i - 1] + 1) { normal = false; break; }
        }
        if (normal) return true;

        // Ace‑low straight: treat the Ace (value 14) as 1
        if (values.Contains(14)) {
            // Maps the ace to 1 and sorts again. For example, 2-3-4-5-14 becomes 1-2-3-4-5, which
            // passes.
            var lowValues = values.Select(v => v == 14 ? 1 : v).OrderBy(v => v).ToArray();
            for (int i = 1; i < lowValues.Length; i++)
                if (lowValues[i] != lowValues[i - 1] + 1) return false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stakes are based on spoilsAtDeal. A win returns the profit, stake × (multiplier-1), rounded
    /// half away from zero: with 50 and a Pair, that is round(50×0.1) = +5. A loss returns
    /// -round(stake×0.05), between 1 and the stake: 50 gives -3, from 2.5 rounded up, and 1 gives
    /// -1.
    /// </summary>
    private int CalculatePayout(PokerHand hand) {
        // no payouts while Spoils is 0
        if (spoilsAtDeal <= 0) return 0;

        double multiplier = hand switch
        {
            PokerHand.Pair => 1.1,
            PokerHand.TwoPair => 1.25,
            PokerHand.ThreeKind => 1.5,
            PokerHand.Straight => 2.0,
            PokerHand.Flush => 3.0,
            PokerHand.FullHouse => 5.0,
            PokerHand.FourKind => 10.0,
            PokerHand.StraightFlush => 10.0,
            PokerHand.RoyalFlush => 10.0,
            _ => 0.0
        };
        
        if (multiplier <= 0) {
            int loss = (int)System.Math.Round(spoilsAtDeal * LossPercent,
                System.MidpointRounding.AwayFromZero);
            return -System.Math.Min(spoilsAtDeal, System.Math.Max(1, loss));
        }

        int gain = (int)System.Math.Round(spoilsAtDeal * (multiplier - 1.0),
            System.MidpointRounding.AwayFromZero);
        return System.Math.Max(0, gain);
    }

    /// <summary>
    /// Maps rank text to the values used for sorting and straights, with the ace high at 14.
    /// IsStraight handles the ace-low case separately.
    /// </summary>
    private int RankValue(string rank) => rank switch
    {
        "A" => 14,
        "K" => 13,
        "Q" => 12,
        "J" => 11,
        "10" => 10,
        "9" => 9,
        "8" => 8,
        "7" => 7,
        "6" => 6,
        "5" => 5,
        "4" => 4,
        "3" => 3,
        "2" => 2,
        _ => 0
    };
}
