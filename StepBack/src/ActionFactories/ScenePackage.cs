using StepBack;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using MoonSharp.Interpreter;
using System;
using System.Drawing;
using static StepBack.Rendering.ColorGrid;

namespace StepBack.ActionFactories
{
    public class ScenePackage
    {
        #region InputHandler
        // Value = null -> No Key Pressed, Value = ConsoleKey.Packet -> Temp Stored (runtime only), Value =! -> key to be processed;

        private volatile ConsoleKey _fn_input = ConsoleKey.Packet;
        /// <summary>
        /// ConsoleKey.Packet is stored to mean no key, so Packet itself can never be delivered as
        /// input.
        /// </summary>
        public ConsoleKey? fn_input
        {
            // The backing value is volatile because a separate thread can write keys while frames
            // read and clear them; reading and clearing are two steps, so a key stored in between
            // is lost.
            get { return _fn_input==ConsoleKey.Packet ? null : _fn_input; }
            set { _fn_input= value == null ? ConsoleKey.Packet : value.Value; }

        }

        #endregion
        /// <summary>
        /// Determines screen offset
        /// </summary>
        public int VirtualX
        {
            get;
            set;
        } = 0;

        public int VirtualY
        {
            get;
            set;
        } = 0;

        #region ColorGridOperations

        /// <summary>
        /// Region coordinates are local to the scene and shifted by the virtual offset before
        /// reaching the shared color grid.
        /// </summary>
        public void ColorizeRegion(int x, int y, int width, int height, ConsoleColor back, ConsoleColor front)
        => Rendering.ColorGrid.ColorizeRegion(x+VirtualX,y+VirtualY, width, height, back, front);

        #endregion

        /// <summary>
        /// Scene name (used for ScreenChanger)
        /// </summary>
        public string Name = null;
        /// <summary>
        /// Frame to be printed
        /// </summary>
        public Raster Raster = null;
        /// <summary>
        /// Skip intro noise
        /// </summary>
        public bool SkipIntroNoise = false;
        /// <summary>
        /// Skip outro noise
        /// </summary>
        public bool SkipOutroNoise = false;
        /// <summary>
        /// Skip intro
        /// </summary>
        public bool SkipIntro = false;
        /// <summary>
        /// Skip outro
        /// </summary>
        public bool SkipOutro = false;
        /// <summary>
        /// Action to be used by engine internally.
        /// </summary>
        public System.Action ActionData = null;
        /// <summary>
        /// Target position.
        /// </summary>
        public Point? ctx_target = null;
        /// <summary>
        /// Payload property values.
        /// </summary>
        public object ctx_payload = null;
        /// <summary>
        /// Rationale attached to the scene
        /// </summary>
        public Rationale ctx_rationale = null;
        
        /// <summary>
        /// Output object 
        /// </summary>
        public object fn_output = null;

        /// <summary>
        /// Running flag for logic thread
        /// </summary>
        public volatile bool fn_running = false;
    }

    /// <summary>
    /// Both frames are kept in full so that a transition can scroll from the previous screen to the
    /// next one in the given direction.
    /// </summary>
    public class ScrollTransitionPayload
    {
        /// <summary>
        /// Determine scroll direction
        /// </summary>
        public ConsoleKey ScrollDirection = ConsoleKey.Enter;

        public char[][] PrevScreenChar = null;
        public ConsoleColor[][] PrevScreenBackColor = null;
        public ConsoleColor[][] PrevScreenFrontColor = null;
        public char[][] NextScreenChar = null;
        public ConsoleColor[][] NextScreenBackColor = null;
        public ConsoleColor[][] NextScreenFrontColor = null;
        public bool colorize = true;

    }

}
