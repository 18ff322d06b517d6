/*
 * Renders an animated star field on a canvas, one frame per call to BackgroundStarUpdate. Each
 * frame paints the canvas black, adds a new star every 666 frames, passes each star through
 * updateStar and then DrawStar, and flushes the result to WorkLayer. The canvas size, star list,
 * drawing context, frame counter and target layer are fields shared by all these methods and must
 * be set before the first frame.
 */
using System;
using StepBack.Helpers;
using StepBack.Rendering;

namespace StepBack.ActionFactories
{
    /// <summary>
    /// Handles:
    /// 
    ///     BackgroundStarUpdate
    ///     CreateStar
    ///     updateStar
    ///     
    /// </summary>
    internal partial class SceneBackgroundActions
    {
        private sealed partial class StarBackgroundScene
        {
            internal void DrawStar(dynamic star)
            {
                // Saving first lets the closing restore undo the translate and all five rotations,
                // so the next star starts from an unrotated origin.
                ctx.save();
                
                ctx.translate(star.x, star.y);
                ctx.rotate(star.rotation);
                ctx.beginPath();
                // Each pass adds an inner point at half the radius and an outer point at the full
                // radius straight above the origin, then turns 72 degrees; five turns make a full
                // circle and a five-pointed outline.
                for (int i = 0; i < 5; i++)
                {
                    ctx.lineTo(0, -star.radius / 2);
                    ctx.lineTo(0, -star.radius);
                    ctx.rotate(Math.PI * 2 / 5);
                }
                ctx.closePath();

                ctx.strokeStyle = "white";
                ctx.stroke();
                ctx.restore();
            }

            internal void BackgroundStarUpdate()
            {
                // clear previous frame
                ctx.fillStyle = "black";
                ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);

                // With frameCount at 0, the first call spawns a star, then one follows every 666
                // frames.
                if (frameCount % 666 == 0)
                {
                    // Spawn a new star on an interval of N frames
                    CreateStar();
                }

                // Update + Draw all stars
                stars.forEach(star =>
                {
                    updateStar(star);
                    DrawStar(star);
                });
                
                frameCount++;
                ctx.flush(WorkLayer,false);
            }
        }

        private sealed partial class StarBackgroundScene
        {
            public (int, int) canvas;
            public JsArray<object> stars;
            public Canvas ctx;
            public int frameCount;
            public CharLayer WorkLayer;

            /// <summary>
            /// A star as spawnStar makes it: position, radius and rotation.
            /// </summary>
            static dynamic NewStar(double x, double y, double radius, double rotation)
            {
                dynamic star = JS.Object();
                star.x = x;
                star.y = y;
                star.radius = radius;
                star.rotation = rotation;
                return star;
            }

            internal void CreateStar()
            {
                // Random spawn
                var centerX = canvas.Item1 / 2;
                // These are integer halves, so a width of 81 gives a centre x of 40.
                var centerY = canvas.Item2 / 2;
                // Stars start tiny at the exact centre; any growth or movement must come from
                // updateStar.
                var radius = 0.1;
                // Gives each star a random starting rotation in radians.
                var angle = JS.random() * JS.PI*2;

                stars.push(NewStar(
                    centerX, centerY,
                    radius, angle
                ));
            }
        }
    }
}
