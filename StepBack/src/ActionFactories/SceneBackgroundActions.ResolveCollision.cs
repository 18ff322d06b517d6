/*
 * Bounces two overlapping round stones apart by swapping the velocity parts along the line between
 * their centres, as in an elastic hit between equal masses. The sideways parts stay, and positions
 * are not moved.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        internal static void ResolveCollision(dynamic stone, dynamic other)
        {
            dynamic distanceX = stone.x - other.x;
            dynamic distanceY = stone.y - other.y;
            dynamic length = JS.sqrt(distanceX * distanceX + distanceY * distanceY);
            // Stones count as overlapping when the centre distance is below the sum of their
            // sizes. Stones that are touching or apart keep their speeds.
            if (length < stone.size + other.size)
            {
                dynamic angle = JS.atan2(distanceY, distanceX);
                dynamic sin = JS.sin(angle);
                dynamic cos = JS.cos(angle);
                // The speed is split into a part along the centre line (along) and a part across
                // it (the second point value).
                double stoneAlong = stone.speedX * cos + stone.speedY * sin;
                dynamic stoneLocal = CreatePoint(stoneAlong, (double)(stone.speedY * cos - stone.speedX * sin));
                double otherAlong = other.speedX * cos + other.speedY * sin;
                dynamic otherLocal = CreatePoint(otherAlong, (double)(other.speedY * cos - other.speedX * sin));
                // Example: head-on along x, stone (2,0) and other (0,0), gives angle 0. After the
                // swap the stone moves at (0,0) and the other at (2,0).
                dynamic swap = stoneLocal.x;
                stoneLocal.x = otherLocal.x;
                otherLocal.x = swap;
                // Rotates back to screen axes by the same angle.
                stone.speedX = stoneLocal.x * cos - stoneLocal.y * sin;
                stone.speedY = stoneLocal.y * cos + stoneLocal.x * sin;
                other.speedX = otherLocal.x * cos - otherLocal.y * sin;
                other.speedY = otherLocal.y * cos + otherLocal.x * sin;
            }
        }
    }
}
