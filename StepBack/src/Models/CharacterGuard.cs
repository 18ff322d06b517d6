/*
 * Defines a friendly guard character as a CharacterEntity whose overridden properties supply its
 * defaults. These include blocking, point-of-interest and interactable flags, a neutral element,
 * and empty wish, mission, item and brain collections. Clone builds a fresh guard and then copies
 * traits onto it with CharacterEntity.TransferTraits.
 */
using System;
using StepBack.Helpers;
using StepBack.WorldEmulator;
using System.Collections.Generic;
using System.Collections.Concurrent;
using StepBack.Game;
using Ceras;

namespace StepBack.Models
{
    /// <summary>
    /// Ceras serializes all public members, so each overridden property below is part of the saved
    /// form.
    /// </summary>
    [Serializable]
    [MemberConfig(TargetMember.AllPublic)]
    public class CharacterGuard : CharacterEntity, ICloneable
    {
        public override string Name { get; set; } = "Guard";
        public override string Description { get; set; } = "I bring peace and order to the City";
        public override long Value { get; set; } = 31337;

        public override Element? Element { get; set; } = StepBack.Models.Element.Neutral;

        public override WorldEntityFlags[] Flags { get; set; } = new WorldEntityFlags[] {
        WorldEntityFlags.BLOCKING, WorldEntityFlags.POI, WorldEntityFlags.INTERACTABLE

    };

        public override List<ItemEntity> Items { get; set; } = new();
        
        public override CharacterSide Side { get; set; } = CharacterSide.FRIENDLY;

        public override List<string> Wishes { get; set; } = new();
        public override List<string> Missions { get; set; } = new();
        public override ConcurrentDictionary<string, object> Brain { get; set; } = new();
        public override string Interact { get; set; } = "INTERACT_EntityCollision";
        public override WorldEntity EntityUnder { get; set; } = null;
        public override ItemEntity Carry { get; set; } = null;
        public override List<ConsoleKey> Steps { get; set; } = null;







        /// <summary>
        /// The new instance starts with the defaults above, and then TransferTraits copies this
        /// guard's traits onto it.
        /// </summary>
        public override object Clone()
        {
            var newChild = new CharacterGuard();
            CharacterEntity.TransferTraits(this, newChild);

            return newChild;
        }
    }
}
