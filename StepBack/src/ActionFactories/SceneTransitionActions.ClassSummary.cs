namespace StepBack.ActionFactories
{
    /// <summary>
    /// Static class to quickly generate some basic animations. Should be used to generate ScenePackages before
    /// passing them to an AnimationPlayer to actually play them in a scene.
    /// </summary>
    internal partial class SceneTransitionActions
    {
    }
}
