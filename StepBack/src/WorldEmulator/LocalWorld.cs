/*
 * Builds the per-action view of the local world and defines the record passed around when one
 * entity collides with another.
 */
using StepBack.Game;
using StepBack.Models;
namespace StepBack.WorldEmulator
{

    public static class LocalWorld
    {
        /// <summary>
        /// Sector, area and shuffled surroundings are filled from the party location only when both
        /// a control entity and a game state exist; otherwise they stay unset on the returned
        /// context.
        /// </summary>
        public static LocalWorldContext FetchContext(Rationale rat)
        {
            LocalWorldContext
            lwc = new LocalWorldContextActionContext(rat);

            WorldEntity? control = rat.GameCtx?.GetControlEntity();

            if (control != null && rat.State.GameState != null)
            {
                lwc.CurrentSector = rat.State.GetSector(rat.State.GameState.CurrentPartyLocation);
                lwc.CurrentArea   = rat.State.GetArea(rat.State.GameState.CurrentPartyLocation);
                lwc.Surroundings  = LocalWorldContext.GetShuffledSurroundings(lwc.CurrentArea, rat.State.rnd);
            }

            return lwc;
        }
    }
    /// <summary>
    /// Pairs a collision's initiator and target with their locations and the rationale under which
    /// the collision happened.
    /// </summary>
    public class LocalCollisionContext
    {
        public Rationale       Rationale;
        public WorldEntity    Initiator;
        public WLoc           InitiatorLocation;
        public WorldEntity    Target;
        public WLoc           TargetLocation;

        public LocalCollisionContext(Rationale _rat, WorldEntity _initiator, WLoc _initiatorLocation, WorldEntity _target, WLoc _targetLocation)
        {
            Rationale = _rat;
            Initiator       = _initiator;
            InitiatorLocation = _initiatorLocation;
            Target          = _target;
            TargetLocation = _targetLocation;
        }
    }
}
