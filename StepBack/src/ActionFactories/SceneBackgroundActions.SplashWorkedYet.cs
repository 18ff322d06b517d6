/*
 * Builds two per-frame canvas animations, each returning an Action that draws one frame from state
 * captured by its closure, so callers must invoke it repeatedly. The first rotates a triangle with
 * circled corners about the canvas centre; the second fills black, adds a star near the centre
 * every 20th frame, and grows, turns and draws each star as spokes.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories {
    partial class SceneBackgroundActions {
        public static Action getSplashWorkedYetBG(Canvas ctx, (int width, int height) canvas) {
            // Coordinates are fractions of the canvas size; subtracting 0.5 later centres them,
            // e.g. (0.5, 1/3) on a 600x300 canvas becomes (0, -50) after the translate.
            var points = new JsArray<JsArray<double>> {
                new JsArray<double>(new List<double> { 0.5, 1.0/3.0 }),
                new JsArray<double>(new List<double> { 2.0/3.0, 2.0/3.0 }),
                new JsArray<double>(new List<double> { 1.0/3.0, 2.0/3.0 })
            };
            double angle = 0;
            // Each pair holds indices into points, so the three pairs are the triangle's edges.
            var connections = new JsArray<JsArray<int>> {
                new JsArray<int>(new List<int> { 0, 1 }),
                new JsArray<int>(new List<int> { 0, 2 }),
                new JsArray<int>(new List<int> { 1, 2 })
            };
            return new Action(() => {
                ctx.clearRect(0, 0, canvas.width, canvas.height);
                // Saving and restoring keeps this frame's translate and rotate from stacking onto
                // the next frame.
                ctx.save();
                ctx.translate(canvas.width / 2, canvas.height / 2);
                ctx.rotate(angle);
                foreach (var connection in connections) {
                    ctx.beginPath();
                    // On a fresh path the first lineTo acts as a moveTo, so each connection
                    // strokes one segment.
                    foreach(var endpoint in connection) {
                        var point = points[endpoint];
                        var pointX = (point[0] - 0.5) * canvas.width;
                        var pointY = (point[1] - 0.5) * canvas.height;
                        ctx.lineTo(pointX, pointY);
                    }
                    ctx.stroke();
                }
                foreach(var point in points) {
                    ctx.beginPath();
                    var pointX = (point[0] - 0.5) * canvas.width;
                    var pointY = (point[1] - 0.5) * canvas.height;
                    var radius = 10;
                    ctx.arc(pointX, pointY, radius, 0, Math.PI*2);
                    ctx.stroke();
                }
                ctx.restore();
                // The angle is in radians, so a full turn takes about 628 frames.
                angle += 0.01;
            });
        }
        public static Action getSplashWorkedYet(Canvas ctx, (int width, int height) canvas) {
            int frameCount = 0;
            var stars = new JsArray<object>();
            void createStar() {
                dynamic star = new System.Dynamic.ExpandoObject();
                star.x = canvas.width/2 + (JS.random()-0.5)*canvas.width/6;
                star.y = canvas.height/2 + (JS.random()-0.5)*canvas.height/6;
                // Casting a value in [1, 3) to int gives a starting radius of 1 or 2.
                star.radius = (int)(JS.random() * 2 + 1);
                star.rotation = JS.random()*360;
                star.life = 30;
                stars.push(star);
            }
            void animateStar(dynamic star) {
                star.radius += 0.1;
                star.rotation += 0.01;
                // Growing 0.1 per frame from about 1, a star on a 600-wide canvas is dropped after
                // roughly 6000 frames.
                if(star.radius > canvas.width) {
                    stars.splice(stars.indexOf(star), 1);
                }
            }
            void drawStar(dynamic star) {
                ctx.save();
                ctx.translate(star.x, star.y);
                ctx.rotate(star.rotation);
                ctx.strokeStyle = "white";
                for(var i = 0; i < 5; i++) {
                    ctx.beginPath();
                    ctx.moveTo(0,0);
                    ctx.lineTo(0,-star.radius);
                    ctx.stroke();
                    // Turning 2π/5 after each spoke spreads the five spokes evenly; the restore
                    // afterwards undoes the turns.
                    ctx.rotate(Math.PI*2/5);
                }
                ctx.restore();
            }
            // main loop
            return new Action(() => {
                ctx.fillStyle = "black";
                ctx.fillRect(0, 0, canvas.width, canvas.height);
                // Because frameCount starts at 0, the first frame already spawns a star.
                if(frameCount % 20 == 0) createStar();
                stars.forEach((star) => {
                    animateStar(star);
                    drawStar(star);
                });
                frameCount++;
            });
        }
    }
}
