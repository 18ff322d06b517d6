/*
 * Plain data types for a card game and a grid of boxes: cards, jokers with a scoring callback, the
 * score state that callback receives, and on-screen effects.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using MoonSharp.Interpreter;
using StepBack;
using StepBack.ActionFactories;

namespace StepBack.ActionFactories.Microprograms
{
    #region microprogram structures
    /// <summary>
    /// Card is a struct, so reading it from a List gives a copy, and setting Selected or Played on
    /// that copy leaves the stored card unchanged.
    /// </summary>
    internal struct Card
    {
        public string Rank;
        public char Suit;
        public int Value;
        public bool Selected;
        public bool IsEmpty;
        public float VisualX;
        public bool Played;

        /// <summary>
        /// Joins rank and suit with no separator: Rank "10" and Suit 'H' give "10H".
        /// </summary>
        public override string ToString() => $"{Rank}{Suit}";
    }
    internal class Joker
    {
        public string Name;
        public string Desc;
        public int Cost;
        public int Bonus;
        /// <summary>
        /// ScoreContext is a class, so the callback can change Chips and Mult on the caller's own
        /// instance.
        /// </summary>
        public Func<ScoreContext, bool> OnScore;
    }
    internal class ScoreContext
    {
        public int Chips;
        public int Mult;
        public List<Card> PlayedHand;
        public PokerHandType HandType;
    }
    internal class VisualEffect
    {
        public float x, y;
        public float vx, vy;
        public string text;
        public ConsoleColor color;
        public int life;
        public bool isParticle;
        public char particleChar;
        public bool isFlash;
        public int w, h;
    }
    internal class GoldJoker : Joker
    {
        public GoldJoker()
        {

        }
    }
    public class MatchBox
    {
        public int Type;
        public bool IsMarked;
        public bool IsFocused;
        public int X, Y;
        public float VisualX, VisualY;
    }
    #endregion
}
