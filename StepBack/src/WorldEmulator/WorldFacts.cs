/*
 * Holds the per-world counters and switches, serialized with Ceras. These cover materials,
 * clovers, spoils, quest, kills, the Can* permissions, display toggles, dungeon state, a string
 * dictionary, names of triggers already fired, and known points of interest. Clone copies the
 * scalar values directly and builds new collections for KnownPOI, UniqueTriggered and Dynamic, so
 * editing a clone's collections leaves the original untouched.
 */
using StepBack.ActionFactories;
using StepBack.Helpers;
using StepBack.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using StepBack.Rendering;
using Ceras;

namespace StepBack.WorldEmulator
{
    [Serializable]
    [MemberConfig(TargetMember.AllPublic)]
    public class WorldFacts : ICloneable
    {
        public object Clone()
        {
            var clone = new WorldFacts();
            clone.Clovers = this.Clovers;
            clone.Materials = this.Materials;
            clone.Spoils = this.Spoils;
            clone.Quest = this.Quest;
            clone.Kills = this.Kills;
            clone.CanMoveParty = this.CanMoveParty;
            clone.CanUseBack = this.CanUseBack;
            clone.CanUseCombat = this.CanUseCombat;
            clone.CanUseMenu = this.CanUseMenu;
            clone.CanConsumeWeapon = this.CanConsumeWeapon;
            clone.ShowSeed = this.ShowSeed;
            clone.ShowEpoch = this.ShowEpoch;
            clone.Noclip = this.Noclip;
            clone.InDungeon = this.InDungeon;
            clone.WorldCameraLevel = WorldCameraLevel;
            // KnownPOI is rebuilt tuple by tuple into a new list, and a null list stays null.
            if (KnownPOI is not null)
            {
                var knowsPOI = new (string, char, WLoc)[KnownPOI.Count];
                for (int i = 0; i < KnownPOI.Count; i++)
                {
                    string item1 = KnownPOI[i].Item1;
                    char item2 = KnownPOI[i].Item2;
                    WLoc item3 = KnownPOI[i].Item3;
                    knowsPOI[i] = (item1, item2, item3);
                }

                clone.KnownPOI = new List<(string, char, WLoc)>(knowsPOI);
            }
            else
                clone.KnownPOI = null;
            if (this.UniqueTriggered is not null)
                clone.UniqueTriggered = this.UniqueTriggered.ToList();
            else
                clone.UniqueTriggered = null;
            // The copy is a separate dictionary holding the same key and value strings.
            clone.Dynamic = new Dictionary<string, string>(Dynamic);
            return clone;
        }

        /// <summary>
        /// The starting amount is computed per instance by calling Shake on 10 with SB.T_Random and
        /// 4.
        /// </summary>
        public long Materials { get; set; } = (10).Shake(SB.T_Random, 4);
        public long Clovers { get; set; } = 0;
        public int Spoils { get; set; } = 0;
        public int Quest { get; set; } = 1;
        public int Kills { get; set; } = 0;
        public bool CanMoveParty { get; set; } = false;
        public bool CanUseBack { get; set; } = false;
        public bool CanUseCombat { get; set; } = false;
        public bool CanUseMenu { get; set; } = false;
        public bool CanConsumeWeapon { get; set; } = false;
        public bool ShowSeed { get; set; } = false;
        public bool ShowEpoch { get; set; } = false;
        public bool Noclip { get; set; } = false;
        public bool InDungeon { get; set; } = false;
        public Dictionary<string, string> Dynamic = new Dictionary<string, string>();
        /// <summary>
        /// Clone gives each copy its own list of these names.
        /// </summary>
        public List<string> UniqueTriggered = new List<string>();
        public DisplayLevel? WorldCameraLevel = null;
        public List<(string Name, char ichar, WLoc records)> KnownPOI = new List<(string Name, char ichar, WLoc records)>();

    }
}
