/*
 * Declares abstract bases for cavern-style microprograms, with no logic of their own.
 * CavernMicroprogram extends Microprogram with abstract state for a moving character: work layers,
 * raster, push and velocity per axis, jump and dash flags, gravity suspension ticks, held glyph,
 * map part sizes, position and music override. It also declares a Checkpoint factory.
 * FullscreenCavernMicroprogram adds an optional location, and concrete subclasses supply all
 * storage.
 */
using System;
using StepBack.ActionFactories.Microprograms;
using StepBack.Assets.NanoEntities;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System.Drawing;

namespace StepBack.Assets.Microprograms.Interaction
{
    #pragma warning disable

    public abstract class FullscreenCavernMicroprogram : CavernMicroprogram
    {
        /// <summary>
        /// Nullable, so an implementation can report that it has no location.
        /// </summary>
        public abstract System.Drawing.Point? location {
            get;
            }
    }
    public abstract class CavernMicroprogram : Microprogram
    {
        public abstract CharLayer virtualWorkLayer { get; set; }
        public abstract CharLayer WorkLayer { get; set; }

        public abstract char[][] raster { get; set; }

        public abstract double pushX { get; set; }
        public abstract double velocityX { get; set; }
        public abstract double pushY { get; set; }
        public abstract double velocityY { get; set; }
        public abstract Direction lastDirection { get; set; }
        public abstract bool canUseAltAction { get; set; }
        public abstract bool requestJump { get; set; }
        public abstract bool forceRequestJump { get; set; }
        public abstract bool inDash { get; set; }
        public abstract int tempNoGravity { get; set; }

        public abstract OperationContext ocx { get; set; }
        public abstract bool pushed { get; set; }
        public abstract char holdChar { get; set; }
        public abstract int mapPartSizeX { get; set; }
        public abstract int mapPartSizeY { get; set; }
        public abstract Point CharacterPos { get; set; }
        /// <summary>
        /// Takes an action over OperationContext and returns a CavernCheckpoint; what is done with
        /// the action is left to each implementation.
        /// </summary>
        public abstract CavernCheckpoint Checkpoint(Action<OperationContext> act);
        public abstract string overrideMusic { get; set; }
    }
}
