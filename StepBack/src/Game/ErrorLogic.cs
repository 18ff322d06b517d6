/*
 * Reports an exception by saving a screenshot of the current raster for the transition. When
 * headless it also flags the run and prints the exception. It then requests the TR_ErrorMessage
 * scene with the exception as its payload.
 */
using StepBack.ActionFactories;
using StepBack.Helpers;
using StepBack.WorldEmulator;
using System;

namespace StepBack.Game
{
    public static class ErrorLogic
    {
        public static void Throw(Exception ex)
        {
            ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();

            if (Program.headless)
            {
                Program.error = true;
                Console.WriteLine(ex.ToString());
            }

            ActionFactory.RequestTransition(new ScenePackage()
            {
                Name = "TR_ErrorMessage",
                Raster = GameEngine.Transition_SubRaster,
                ctx_payload = ex
            }, false);
        }
    }
}
