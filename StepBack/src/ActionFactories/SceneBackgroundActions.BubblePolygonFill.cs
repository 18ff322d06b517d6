/*
 * Draws one animation frame and then advances the animation. It clears the canvas to black and
 * places one point per bubble on a circle around that bubble's centre, at the bubble's own angle
 * plus a shared rotation. Every pixel that passes the polygon test against these points is filled
 * white, and then the points themselves are marked. After drawing, it moves each bubble, reflects
 * angles for centres outside the canvas, and turns the shared rotation. Calling it once per frame
 * on the same state produces the motion.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions
{
    private static void DrawBubbleOrbits(ref SceneBackgroundActions.BubbleOrbitsState state) {
        state.ctx.fillStyle = "black";
        state.ctx.fillRect(0.0, 0.0, state.canvas.Item1, state.canvas.Item2);
        JsArray<dynamic> points = new JsArray<dynamic>();
        for (int i = 0; i < state.numBubbles; ++i) {
            dynamic pointAngle = state.bubbleAngle[i] + state.angle;
            dynamic pointX = state.bubbleX[i] + JS.sin(pointAngle) * state.bubbleRadius[i];
            dynamic pointY = state.bubbleY[i] + JS.cos(pointAngle) * state.bubbleRadius[i];
            dynamic point = JS.Object();
            point.x = pointX;
            point.y = pointY;
            points.push(point);
        }
        // The box starts inverted, so any point narrows it; with zero bubbles the start stays
        // above the end and nothing is filled.
        double minX = state.canvas.Item1;
        double minY = state.canvas.Item2;
        double maxX = 0.0;
        double maxY = 0.0;
        for (int index = 0; index < points.length; ++index) {
            if (points[index].x < minX) {
                minX = points[index].x;
            }
            if (points[index].y < minY) {
                minY = points[index].y;
            }
            if (points[index].x > maxX) {
                maxX = points[index].x;
            }
            if (points[index].y > maxY) {
                maxY = points[index].y;
            }
        }
        // Clamps the box to the visible pixels, e.g. maxX 950 on an 800-wide canvas gives endX
        // 799.
        double startX = JS.max(0.0, minX);
        double startY = JS.max(0.0, minY);
        double endX = JS.min(state.canvas.Item1 - 1, maxX);
        double endY = JS.min(state.canvas.Item2 - 1, maxY);
        // Each pixel in the box is tested against the whole point list, so cost grows with box
        // area times bubble count.
        for (double py = startY; py <= endY; ++py) {
            for (double px = startX; px <= endX; ++px) {
                if (IsPointInPolygon(px, py, points)) {
                    state.ctx.fillStyle = "white";
                    state.ctx.fillRect(px, py, 1.0, 1.0);
                }
            }
        }
        for (int index = 0; index < points.length; ++index) {
            state.ctx.fillStyle = "white";
            state.ctx.fillRect(points[index].x, points[index].y, 1, 1);
        }
        // Each centre drifts 0.1 units per frame along its freshly advanced angle.
        for (int index = 0; index < state.numBubbles; ++index) {
            state.bubbleAngle[index] += state.speed;
            state.bubbleX[index] += JS.sin(state.bubbleAngle[index]) * 0.1;
            state.bubbleY[index] += JS.cos(state.bubbleAngle[index]) * 0.1;
        }
        for (int index = 0; index < state.numBubbles; ++index) {
            if (state.bubbleX[index] < 0 || state.bubbleX[index] > state.canvas.Item1)
            {
                // Reflection maps angle a to pi minus a, e.g. 0.5 becomes about 2.64.
                state.bubbleAngle[index] = 3.141592653589793 - state.bubbleAngle[index];
            }
            if (state.bubbleY[index] < 0 || state.bubbleY[index] > state.canvas.Item2)
            {
                state.bubbleAngle[index] = 3.141592653589793 - state.bubbleAngle[index];
            }
        }
        // The shared rotation turns 0.01 radians per frame and is wrapped after passing 2 pi.
        state.angle = state.angle + 0.01;
        if (state.angle > 6.283185307179586) {
            state.angle = state.angle - 6.283185307179586;
        }
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class BubbleOrbitsState
    {
        public Canvas ctx;
        /// <summary>
        /// Holds width then height, used for clearing, clamping and bounds checks.
        /// </summary>
        public (int, int) canvas;
        public dynamic numBubbles;
        /// <summary>
        /// Like bubbleX, bubbleY and bubbleRadius, this is indexed per bubble from 0 to numBubbles
        /// minus 1.
        /// </summary>
        public dynamic bubbleAngle;
        public dynamic angle;
        public dynamic bubbleX;
        public dynamic bubbleRadius;
        public dynamic bubbleY;
        public dynamic speed;
    }
}
