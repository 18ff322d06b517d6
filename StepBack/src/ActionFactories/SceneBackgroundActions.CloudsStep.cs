using System;

namespace StepBack.ActionFactories;

internal partial class SceneBackgroundActions {
    /// <summary>
    /// Canvas, size and particles that step() draws; set by whoever runs it.
    /// </summary>
    StepBack.Helpers.Canvas ctx;
    (int, int) canvas;
    StepBack.Helpers.JsArray<dynamic> particles;

    private void step() {
        // Clearing first wipes last frame's dots.
        this.ctx.fillStyle = "Black";
        this.ctx.fillRect(0, 0, this.canvas.Item1, this.canvas.Item2);

        // Move particles
        for (int j = 0; j < this.particles.length; j++) {
            dynamic p = this.particles[j];
            p.x += p.speedX;
            p.y += p.speedY;

            // Check bounds for x
            if (p.x < 0 || p.x > this.canvas.Item1) {
                p.speedX *= -1;
            }
            // Check bounds for y
            if (p.y < 0 || p.y > this.canvas.Item2) {
                // Only the speed flips and the position is not clamped, so a particle outside the
                // canvas takes one more step before it starts to come back.
                p.speedY *= -1;
            }

            this.ctx.fillStyle = "DarkGray";
            // The radius is twice the size, so a size of 1 paints a dot 4 units across.
            this.ctx.RAW_arc_fill(p.x, p.y, p.size * 2, 0, 2 * Math.PI);
        }
    }
}
