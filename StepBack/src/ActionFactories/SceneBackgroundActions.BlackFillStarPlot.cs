namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void ClearStarCanvas(ref StarCanvasState state)
        {
            state.ctx.fillStyle = "black"; //Filler black for empty space
            // Fill starts at the origin and spans canvas.Item1 by canvas.Item2, so every pixel is
            // covered and earlier content is erased.
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2); //Calls function on context
        }
        private static void PlotStar(double x, double y, ref StarCanvasState state)
        {
            // Sets fillStyle because it persists on ctx, and ClearStarCanvas leaves it black.
            state.ctx.fillStyle = "white"; // Fill white for stars
            state.ctx.fillRect(x, y, 1, 1); // Fills in stars with a 1 by 1 rectangle, since we want a star there
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class StarCanvasState
        {
            public StepBack.Helpers.Canvas ctx;
            public (int, int) canvas;
        }
    }
}
