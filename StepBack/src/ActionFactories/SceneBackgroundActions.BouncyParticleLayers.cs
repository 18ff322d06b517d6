
/*
 * Draws two particle layers from one shared state, each layer with its own particle list and
 * drawing context.
 */
namespace StepBack.ActionFactories;

#pragma warning disable CS8618
#pragma warning disable CS8625
internal partial class SceneBackgroundActions
{
    private static void SetupParticleLayers(ref SceneBackgroundActions.BouncyParticlesState state)
    {
        DrawParticles(state.particles, state.ctx, "White", 1.0, ref state);
        // Runs after the white layer, so it sees any changes that call made to the shared state.
        DrawParticles(state.particles2, state.ctx2, "Gray", 2.0, ref state);
    }
}
