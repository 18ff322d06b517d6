namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions
{
    /// <summary>
    /// Each frame repaints the whole canvas, then moves every particle and links each pair exactly
    /// once, so n particles give n*(n-1)/2 calls to AddDust.
    /// </summary>
    private static void Update(ref SceneBackgroundActions.BackgroundState args)
    {
        args.ctx.fillStyle = "Black";
        args.ctx.fillRect(0d, 0d, args.canvas.Item1, args.canvas.Item2);

        for (int i = 0; i < args.particles.length; i++)
        {
            dynamic pi = args.particles[i];
            pi.x += pi.speedX;

            // Flipping the sign, not clamping, lets a particle overshoot an edge by one step
            // before it turns back.
            if (pi.x < 0 || pi.x > args.canvas.Item1) pi.speedX *= -1;

            pi.y += pi.speedY;

            if (pi.y < 0 || pi.y > args.canvas.Item2) pi.speedY *= -1;

            // Starting at i + 1 skips self-pairs and duplicate pairs.
            for (int j = i + 1; j < args.particles.length; j++)
            {
                AddDust(pi, args.particles[j], ref args);
            }
        }
    }
}
