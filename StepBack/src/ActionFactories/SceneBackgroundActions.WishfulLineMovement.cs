/*
 * Moves each line along its own direction by its speed, and removes lines whose lifetime has run
 * out.
 */
using System;
namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{

    static void UpdateLines (ref CharLinesState scene)
    {
        for (var i = 0; i < scene.lines.Count; i++)
        {
            var line = scene.lines[i];
            dynamic num = line.endX - line.startX;
            dynamic num2 = line.endY - line.startY;
            dynamic num3 = Math.Sqrt(num * num + num2 * num2);
            // Dividing by the length gives a unit direction; delta (3,4) has length 5, giving
            // (0.6,0.8).
            dynamic num4 = num / num3;
            dynamic num5 = num2 / num3;
            
            line.startX += line.speed * num4;
            line.startY += line.speed * num5;
            line.endX += line.speed * num4;
            line.endY += line.speed * num5;
            
            line.lifetime--;
            if (line.lifetime <= 0)
            {
                scene.lines.Remove(line);
                // Stepping back keeps the element shifted into the removed slot from being
                // skipped.
                i--;
            }
        }
    }

}
