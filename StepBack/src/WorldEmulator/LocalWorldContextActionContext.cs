/*
 * Concrete local world context that builds its interaction menu as soon as it is constructed.
 */
using StepBack.Game;
using StepBack.Models;

namespace StepBack.WorldEmulator
{
    public class LocalWorldContextActionContext : LocalWorldContext
    {
        public LocalWorldContextActionContext(Rationale rat) : base(rat)
        {
            GenerateInteractMenu(rat);
        }

    }
}
