using System.Linq;
using StepBack.Helpers;
using Newtonsoft.Json;
using YamlDotNet.Serialization;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions
{
    /// <summary>
    /// Draws one frame and advances state.offset by 0.01, so repeated calls animate the ring, the
    /// veins and the dither pattern.
    /// </summary>
    static void DrawFrame(ref FireSnakeState state)
    {
        // Clear the main canvas
        state.ctx.fillStyle = "Black";
        state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
        // Clear the fire layer
        state.fireLayer.fillStyle = "Black";
        state.fireLayer.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
    
        // Draw molten rock
        for (var i = 0; i < 50; i++) {
            int x = (int)(JS.sin(state.offset + i * 0.2) * state.scale + state.canvas.Item1 / 2);
            int y = (int)(JS.cos(state.offset + i * 0.1) * state.scale + state.canvas.Item2 / 2);
    
            // The spawn chance falls with the ember index, from 0.7 at i = 0 to 0.21 at i = 49.
            if (JS.random() < 0.7 - i * 0.01) { // Chance of spawning a new fire particle
                state.fireParticles.push(CreateFireParticle(x, y));
            }
            
            if (i < 5) { // Add a flame effect at the top of the best ember
                state.ctx.fillStyle = "White"; // The center flame is white
                state.ctx.beginPath();
                state.ctx.moveTo(x - 5, y);
                state.ctx.lineTo(x, y - 10);
                state.ctx.lineTo(x + 5, y);
                state.ctx.fill();
            }
    
    
            // Draw fire veins emanating from each ember's core
            for (var j = 0; j < 5; j++) { // Draw 5 veins for each ember
                // i / 70 is integer division and is 0 for every i below 50, so veinLength is
                // always 10.
                var veinLength = 10 * (1 - i / 70);
                var endX = x + JS.cos(state.offset + i * 0.1 + j * 0.2) * veinLength;
                state.ctx.beginPath();
                state.ctx.moveTo(x, y);
                // The end point keeps the same y, so each vein is a horizontal stroke reaching at
                // most 10 pixels either side of the ember.
                state.ctx.lineTo(endX, y);
                state.ctx.strokeStyle = "White";
                state.ctx.stroke();
            }
        }
    
        for (int i = 0; i < state.fireParticles.length; i++) {
            // Update and draw the fire particles
            dynamic particle = state.fireParticles[i];
    
            // Canvas y grows downward, so subtracting 0.5 to 1.5 makes the particle rise each
            // frame.
            particle.y -= 0.5 + JS.random() * 1;
            particle.x += (JS.random() - 0.5) * 2;
            particle.life -= 1;
            particle.intensity -= JS.random() * 10; // Decrease intensity over time
    
            if (particle.life <= 0 || particle.intensity <= 0) {
                state.fireParticles.splice(i, 1, new object[] { }); // Remove particle
                // Step back so the loop visits index i again after the splice.
                i--;
            }
            else {
                int r = (int)particle.intensity; // Red component is the intensity of the fire
                if (r > 200) {
                    state.fireLayer.fillStyle = "White"; // White for the most intense parts of the fire
                } else if (r > 150) {
                    // Above 150 only cells whose truncated x + y is even are lit, thinning the
                    // glow as intensity drops.
                    if ((int)(particle.x + particle.y) % 2 == 0) {
                        state.fireLayer.fillStyle = "White"; // White for less intense parts of the fire
                    } else {
                        // Skips the fillRect, so this particle is not drawn this frame.
                        continue;
                    }
                } else if (r > 100) {
                    if ((int)(particle.x + particle.y) % 3 == 0) {
                        state.fireLayer.fillStyle = "White"; // White for less intense parts of the fire
                    } else {
                        continue;
                    }
                } else {
                    // Adding offset * 10 shifts the sparse pattern from frame to frame.
                    if ((int)(particle.x + particle.y + state.offset * 10) % 5 == 0) {
                        state.fireLayer.fillStyle = "White"; // White for less intense parts of the fire
                    } else {
                        continue;
                    }
                }
                state.fireLayer.fillRect((int)particle.x, (int)particle.y, 1, 1);
            }
        }
    
        // Increase the offset over time
        state.offset += 0.01;
    }

    /// <summary>
    /// State that the helpers of this piece share by ref.
    /// </summary>
    internal class FireSnakeState
    {
        public Canvas ctx;
        public (int, int) canvas;
        public Canvas fireLayer;
        public dynamic offset;
        public dynamic scale;
        public JsArray<dynamic> fireParticles;
    }
}
