/*
 * Holds the data for one valor card: its text, its level range, its rewards, and the callbacks run
 * when it is taken, each round and on victory. ToString returns Name for display.
 */
using System;
using System.Collections.Generic;
using StepBack.ActionFactories;
using StepBack.WorldEmulator;
using StepBack.Rendering;
using System.ComponentModel;
using StepBack.Helpers;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// Ceras serializes all public members and leaves readonly fields out.
    /// </summary>
    [Serializable]
    [Ceras.MemberConfig(Ceras.TargetMember.AllPublic, Ceras.ReadonlyFieldHandling.ExcludeFromSerialization)]
    public class ValorCard
    {

        public string Name { get; set; } = "NULL";
        public string Description { get; set; } = "It was not initialized";
        public int Materials { get; set; } = 0;
        public int MinimumLevel { get; set; } = 0;
        /// <summary>
        /// int.MaxValue leaves the level range open at the top, so a card with the default limits
        /// can be drawn at any level from 0 up.
        /// </summary>
        public int MaximumLevel { get; set; } = int.MaxValue;
        public Models.Element? Element { get; set; } = Models.Element.Neutral;
        public List<ItemEntity> Items { get; set; } = new List<ItemEntity>();
        public bool HighStakes { get; set; } = false;
        public string Background { get; set; } = null;
        public bool RanOnce { get; set; } = false;
        public Action<OperationContext> Once { get; set; } = null;
        public Action<OperationContext> EachRound { get; set; } = null;
        public Action<OperationContext> OnVictory { get; set; } = null;
        public override string ToString()
        {
            return Name;
        }
    }
}
