/*
 * Creates a dynamic particle object at the given position with a random horizontal and vertical
 * speed.
 */
namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        internal static object GetParticleData(double x, double y)
        {
            var star = Helpers.JS.Object();
            star.x = x;
            star.y = y;
            // For random values from 0 to 1, speedX spans -0.25 to 0.25 and speedY spans -0.1 to
            // 0.1.
            star.speedX = Helpers.JS.random() * 0.5 - 0.25;
            star.speedY = Helpers.JS.random() * 0.2 - 0.1;
            return star;
        }
    }
}
