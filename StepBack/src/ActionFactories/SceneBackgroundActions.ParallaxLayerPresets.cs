/*
 * Builds four parallax background layer presets, each as a new dynamic object from JS.Object()
 * with an empty particles array, numeric tuning values and an enabled flag. No state is shared
 * between the methods, and each call returns a separate object, so callers can change one without
 * touching another. Across the presets in file order, parallaxFactor rises from 0.5 to 1.3,
 * baseDensity falls from 0.008 to 0.003, size rises from 2 to 5, and brightness rises from 0.3 to
 * 1.0.
 */
namespace StepBack.ActionFactories
{
    #region Usings

    using StepBack.Helpers;

    #endregion

    /// <summary>
    ///     Manages scene background actions.
    /// </summary>
    internal partial class SceneBackgroundActions
    {
        // ---------------
        // Action Factories
        // ---------------
        #region Set

        /// <summary>
        ///     Set the magic circle.
        /// </summary>
        /// <returns>Background arguments.</returns>
        internal static dynamic setMagicCircle()
        {
            dynamic magicCircleArgs = JS.Object();

            // The particles array starts empty; nothing in these factories adds to it.
            magicCircleArgs.particles = JS.Array();

            // This layer has the lowest parallaxFactor and brightness and the highest baseDensity
            // of the four presets.
            magicCircleArgs.parallaxFactor = 0.5;
            magicCircleArgs.baseDensity = 0.008;
            magicCircleArgs.size = 2;
            magicCircleArgs.brightness = 0.3;

            // Each preset returns with enabled set to true.
            magicCircleArgs.enabled = true;

            return magicCircleArgs;
        }

        /// <summary>
        ///     Set the circle particles.
        /// </summary>
        /// <returns>Background arguments.</returns>
        internal static dynamic setCircleParticles()
        {
            dynamic circleParticlesArgs = JS.Object();

            circleParticlesArgs.particles = JS.Array();

            circleParticlesArgs.parallaxFactor = 0.7;
            circleParticlesArgs.baseDensity = 0.006;
            circleParticlesArgs.size = 3;
            circleParticlesArgs.brightness = 0.5;

            circleParticlesArgs.enabled = true;

            return circleParticlesArgs;
        }

        /// <summary>
        ///     Set the green line particles.
        /// </summary>
        /// <returns>Background arguments.</returns>
        internal static dynamic setGreenLineParticles()
        {
            dynamic greenLineParticlesArgs = JS.Object();

            greenLineParticlesArgs.particles = JS.Array();

            // The factor of 0.9 is still below 1, unlike the small star layer.
            greenLineParticlesArgs.parallaxFactor = 0.9;
            greenLineParticlesArgs.baseDensity = 0.004;
            greenLineParticlesArgs.size = 4;
            greenLineParticlesArgs.brightness = 0.7;

            greenLineParticlesArgs.enabled = true;

            return greenLineParticlesArgs;
        }

        /// <summary>
        ///     Set the small star particles.
        /// </summary>
        /// <returns>Background arguments.</returns>
        internal static dynamic setSmallStarParticles()
        {
            dynamic smallStarParticlesArgs = JS.Object();

            smallStarParticlesArgs.particles = JS.Array();

            // This is the only preset with parallaxFactor above 1, and the only one at full
            // brightness of 1.0.
            smallStarParticlesArgs.parallaxFactor = 1.3;
            smallStarParticlesArgs.baseDensity = 0.003;
            smallStarParticlesArgs.size = 5;
            smallStarParticlesArgs.brightness = 1.0;

            smallStarParticlesArgs.enabled = true;

            return smallStarParticlesArgs;
        }

        #endregion
    }
}
