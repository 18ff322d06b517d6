/*
 * Draws a line into the scene by stepping evenly from start toward end and plotting each rounded
 * position.
 */
using System;

namespace StepBack.ActionFactories;
internal partial class SceneBackgroundActions
{
    private static void LineProcedure2(dynamic line, ref CharLinesState scene)
    {
        var dx = line.endX - line.startX;
        var dy = line.endY - line.startY;
        // The longer axis sets the step count, so that axis moves one unit per step.
        var maxDistance = Math.Max(Math.Abs(dx), Math.Abs(dy));
        var stepX = dx / maxDistance;
        var stepY = dy / maxDistance;
        var currentX = line.startX;
        var currentY = line.startY;

        // Starts at the start point and stops before the end point, which is not plotted.
        for (int i = 0; i < maxDistance; i++)
        {
            PlotPoint((int)Convert.ToInt32(Math.Round(currentX)), (int)Convert.ToInt32(Math.Round(currentY)), ref scene);
            currentX += stepX;
            currentY += stepY;
        }
    }

}
