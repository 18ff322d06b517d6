/*
 * Defines the abstract microprogram contract and several shared enums. A microprogram is prepared
 * by Init, returns a char raster from each ProcessFrame call, reports through isExecuting whether
 * it is still running, and takes input from the ScenePackage in SendKey. The derived abstract
 * classes fix a size, add an optional location, or, in SystemWindowMicroprogram, provide a
 * finished text window that ends on Enter or Backspace. MakeSub builds and initialises a
 * microprogram by name and gives it its own context.
 */
using StepBack.WorldEmulator;
using StepBack.Rendering.ConsoleControls;
using StepBack.Helpers;

namespace StepBack.ActionFactories.Microprograms
{
    public enum TokenType
    {
        MESSAGE,
        FLAG,
        EXOTIC,
        GRANULAR,
    }

    public enum TransactionStatus
    {
        PENDING,
        COMPLETED,
        ABORTED,
        EXPIRED,
    }
    public enum DialogueState
    {
        Start,
        Playing,
        WaitingChoice,
        Waiting,
        End,
    }
    /// <summary>
    /// Listed from the lowest poker hand to the highest, so each member's number grows with the
    /// hand's rank.
    /// </summary>
    internal enum PokerHandType
    {
        HighCard,
        Pair,
        TwoPair,
        ThreeKind,
        Straight,
        Flush,
        FullHouse,
        FourKind,
        StraightFlush,
        RoyalFlush,
    }

    public abstract class Microprogram
    {
        /// <summary>
        /// -1 marks an id not yet assigned; GetProgramId replaces it on its first call.
        /// </summary>
        int id { get; set; } = -1;

        public abstract int boxSizeX { get; }
        public abstract int boxSizeY { get; }

        public abstract bool isExecuting { get; }

        public abstract void Init(OperationContext ocx, ScenePackage pck);
        public abstract char[][] ProcessFrame(OperationContext ocx, ScenePackage pck);
        public abstract void SendKey(ScenePackage scene);
        public virtual void ProcessResult()
        {

        }

        // Helper: give programID
        public int GetProgramId()
        {
            // The id is drawn from the shared random source once and then kept, so later calls
            // return the same number.
            if (id == -1)
            {
                id = Globals.IntemporalRandom.Next();
            }
            return id;
        }

        public virtual void Resume(OperationContext ocx, ScenePackage pck) { }



        // Helpers
        protected static (Microprogram, OperationContext, ScenePackage) MakeSub(StepBack.WorldEmulator.Rationale rat, string microprogram, object payload = null)
        {
            // BLINDMAKE builds the instance from the given name; the as cast yields null if the
            // result is not a Microprogram.
            var mpInstance = WorldEntityDefaultCache.BLINDMAKE(microprogram) as Microprogram;
            // The sub program gets a fresh execution context, so its result is stored apart from
            // the caller's.
            var oc = new OperationContext(rat)
            {
                ctx_ExecutionContext = new OperationExecutionContext(),
                ctx_Payload = payload,
            };
            var pcx = new ScenePackage() { ctx_rationale = rat, Name = "SUB_MICROPROGRAM" };
            // Init runs before the tuple is returned, so the caller can go straight to
            // ProcessFrame with the returned context and scene.
            mpInstance.Init(oc, pcx);
            return (mpInstance, oc, pcx);
        }
    }


    public abstract class FullscreenMicroprogram : Microprogram
    {
        /// <summary>
        /// Every fullscreen program uses a fixed 119 by 29 box.
        /// </summary>
        public override int boxSizeX => 119;
        public override int boxSizeY => 29;
    }

    public abstract class ViralMicroprogram : Microprogram
    {
        /// <summary>
        /// The location is nullable, so a program may have none.
        /// </summary>
        public abstract System.Drawing.Point? location { get; }
    }

    public abstract class BorderlessMicroprogram : Microprogram
    {
        public abstract System.Drawing.Point? location { get; }
    }

    /// <summary>
    /// Adds nothing to SystemWindowMicroprogram; a concrete subclass must still supply boxSizeX and
    /// boxSizeY.
    /// </summary>
    public abstract class SystemWarningMicroprogram : SystemWindowMicroprogram
    {

    }

    public abstract class SystemCriticalMicroprogram : SystemWindowMicroprogram
    {

    }

    /// <summary>
    /// The system windows: show the payload text, one line per row, until Action or Back is
    /// pressed (result 1 or 2).
    /// </summary>
    public abstract class SystemWindowMicroprogram : Microprogram
    {
        bool _isExecuting = false;
        public override bool isExecuting => _isExecuting;

        OperationContext ocx = null;
        ScenePackage scene = null;

        Rendering.Raster localRaster = null;
        Rendering.CharLayer WorkLayer;
        /// <summary>
        /// Stays empty unless Init finds a payload, so a null payload gives a blank window.
        /// </summary>
        string[] lines = new string[0];

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            this.ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Rendering.Raster(this.boxSizeX, this.boxSizeY);
            WorkLayer = localRaster.AddNewLayer<Rendering.CharLayer>();
            WorkLayer.ResetLayer();

            // Windows line endings become \n first, so each text line turns into one entry without
            // a trailing \r.
            if (ocx.ctx_Payload != null) lines = ocx.ctx_Payload.ToString().Replace("\r\n", "\n").Split('\n');
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (this.isExecuting)
            {
                WorkLayer.FillLayer(' ');
                // Lines past the box are not shown.
                for (int y = 0; y < lines.Length && y < boxSizeY; y++)
                {
                    WorkLayer.WriteText(lines[y], 0, y);
                }
                SendKey(scene);
            }
            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            // Only a ConsoleKey value is checked. The input is cleared afterwards whatever it
            // held, so any other key is dropped.
            if (scene.fn_input is System.ConsoleKey ckey)
            {
                if (ckey == System.ConsoleKey.Enter || ckey == System.ConsoleKey.Backspace)
                {
                    _isExecuting = false;
                    // Enter stores result 1 and Backspace stores 2, in the execution context that
                    // was passed to Init.
                    ocx.ctx_ExecutionContext.result = ckey == System.ConsoleKey.Enter ? 1 : 2;
                    Rendering.Sound.SfxLogic.FireSfx(ckey == System.ConsoleKey.Enter ? "Menu_Select" : "Menu_Back");
                }
            }
            scene.fn_input = null;
        }
    }

    public abstract class RootMicroprogram : Microprogram
    {
        public abstract System.Drawing.Point? location { get; }
    }
}
