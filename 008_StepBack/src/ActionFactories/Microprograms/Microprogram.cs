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

    /// <summary>
    /// Base class for small modal screens. Init sets one up, then ProcessFrame is called every
    /// frame until isExecuting turns false.
    /// </summary>
    public abstract class Microprogram
    {
        /// <summary>
        /// -1 means no id has been assigned yet.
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
            // Random.Next() never returns a negative number, so an assigned id can never match the
            // unset marker.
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
            // The as cast gives null if the name does not build a Microprogram, and the Init call
            // below then throws.
            var mpInstance = WorldEntityDefaultCache.BLINDMAKE(microprogram) as Microprogram;
            var oc = new OperationContext(rat)
            {
                ctx_ExecutionContext = new OperationExecutionContext(),
                ctx_Payload = payload,
            };
            var pcx = new ScenePackage() { ctx_rationale = rat, Name = "SUB_MICROPROGRAM" };
            mpInstance.Init(oc, pcx);
            return (mpInstance, oc, pcx);
        }
    }


    /// <summary>
    /// Full-screen screens use a fixed 119 by 29 box.
    /// </summary>
    public abstract class FullscreenMicroprogram : Microprogram
    {
        public override int boxSizeX => 119;
        public override int boxSizeY => 29;
    }

    public abstract class ViralMicroprogram : Microprogram
    {
        public abstract System.Drawing.Point? location { get; }
    }

    public abstract class BorderlessMicroprogram : Microprogram
    {
        public abstract System.Drawing.Point? location { get; }
    }

    public abstract class SystemWarningMicroprogram : Microprogram
    {

    }

    public abstract class SystemCriticalMicroprogram : Microprogram
    {

    }

    public abstract class RootMicroprogram : Microprogram
    {
        public abstract System.Drawing.Point? location { get; }
    }
}
