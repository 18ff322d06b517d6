/*
 * Bundles what one game operation works on: an input and an output WorldEntity, the Rationale, an
 * optional payload and a slot for a microprogram's execution state. Constructing an
 * OperationContext at once builds its OperationActors, which records the input as attacker and the
 * output as defender, together with their positions. Get builds a context in which a single entity
 * is on both sides.
 */
using StepBack.ActionFactories.Microprograms;
using StepBack.WorldEmulator;
using System.Drawing;
using static StepBack.WorldEmulator.BattleWorkFlow;

namespace StepBack.WorldEmulator {

    public class OperationExecutionContext 
    {
        /// <summary>
        /// How a microprogram's run ended, as stored in result.
        /// </summary>
        public enum Result : long
        {
            Failed = -1,
            Success = 1,
        }
        /// <summary>
        /// Long copies of Result's values, -1 and 1, for code that compares the stored long
        /// directly.
        /// </summary>
        public const long OX_CancelResult = (long)Result.Failed;
        public const long OX_SuccessResult = (long)Result.Success;

        public string microprogram = null;
        public Microprogram resume = null;
        public object inputPayload = null;
        public object outputPayload = null;
        public long damage = 0;
        public long durLoss = 0;
        public ItemEntity damagedItem = null;
        /// <summary>
        /// Stays null until a run stores an outcome, so null means there is no outcome yet, not a
        /// failure.
        /// </summary>
        public long? result = null;
    }

    public class OperationContext
    {
        public WorldEntity Input;
        public WorldEntity Output;
        public Rationale ctx_Rationale;
        public object ctx_Payload;
        public OperationExecutionContext ctx_ExecutionContext;
        public OperationActors ctx_Actors;
        /// <summary>
        /// The party is checked again on each read, but the attacker was fixed when ctx_Actors was
        /// built.
        /// </summary>
        public bool FriendlyAttacking { get => IsFriendlyAttacking(ctx_Actors.attacker); }

        public OperationContext(Rationale rationale, WorldEntity target = null, WorldEntity output = null, object payload = null)
        {
            Input = target;
            Output = output;
            ctx_Rationale = rationale;
            ctx_Payload = payload;
            ctx_ExecutionContext = null;
            // Must come last because OperationActors reads Input, Output and ctx_Rationale from
            // this object, and building it earlier would see them unset. Later changes to Input or
            // Output do not update it.
            ctx_Actors = new OperationActors(this);
        }
        /// <summary>
        /// The same context, named from the side of an interaction: the targeted entity acts
        /// (Input) toward the issuer (Output).
        /// </summary>
        public OperationContext(Rationale rationale, WorldEntity targetedEntity, WorldEntity issuerEntity)
            : this(rationale, targetedEntity, issuerEntity, null) { }

        /// <summary>
        /// Matches by Serial rather than by reference and skips empty party slots. The attacker
        /// must be non-null, since its Serial is read.
        /// </summary>
        private bool IsFriendlyAttacking(WorldEntity attacker)
        {
            for (int a = 0; a < ctx_Rationale.GameCtx.FriendlyParty.Length; a += 1)
            {
                var member = ctx_Rationale.GameCtx.FriendlyParty[a];
                if (member != null && member.Serial == attacker.Serial)
                    return true;
            }

            return false;
        }

        public static OperationContext Get()
        {
            Rationale rat = SB.Rationale;
            WorldEntity actor = SB.Control;
            // Resolves to the three-argument constructor, so the same entity acts on itself and
            // there is no payload.
            return new OperationContext(rat, actor, actor);
        }
    }

    public class OperationActors 
    {
        public WorldEntity attacker = null;
        public Point attackerPos = new Point(0, 0);
        public WorldEntity defender = null;
        public Point defenderPos = new Point(0, 0);

        /// <summary>
        /// A missing side keeps a null entity and the position (0, 0).
        /// </summary>
        public OperationActors(OperationContext ocx)
        {
            attacker = ocx.Input;
            if (attacker != null)
                attackerPos = GetActorPosition(ocx.ctx_Rationale, ocx.Input);
            defender = ocx.Output;
            if (defender != null)
                defenderPos = GetActorPosition(ocx.ctx_Rationale, ocx.Output);
        }
    }
}
