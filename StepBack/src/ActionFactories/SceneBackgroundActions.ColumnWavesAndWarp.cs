/*
 * Draws two animated canvas effects, each one frame per call. drawWaves paints the canvas black,
 * then, for each wave and each pixel column, strokes a white vertical segment from a point's
 * previous y to its moved y, resetting points that leave the top half. drawBackground clears the
 * canvas with clearBackground, then uses setPixel to plot one white pixel per canvas pixel at a
 * position warped by cosine and sine of its coordinates plus rotation offsets. Wave positions and
 * offsets live in the state objects passed in and change on every call, so repeated calls animate.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        static void drawWaves(ref WaveData waveData)
        {

            waveData.ctx.fillStyle = "black";
            waveData.ctx.fillRect(0, 0, waveData.canvas.width, waveData.canvas.height);

            for (int w = 0; w < waveData.waveCount; w++)
            {
                for (int i = 0; i < waveData.canvas.width; i++)
                {
                    var wave = waveData.waves[w][i];
                    waveData.ctx.beginPath();
                    waveData.ctx.strokeStyle = "white";
                    waveData.ctx.lineWidth = 2;
                    // The segment starts at the y left by the previous call and ends at the moved
                    // or reset y, so each stroke shows one step of motion.
                    waveData.ctx.moveTo(i, wave.y);
                    wave.y += wave.speed;

                    // The allowed band is 0 to height/2, so only the upper half holds moving
                    // points.
                    if (wave.y > waveData.canvas.height / 2 || wave.y < 0)
                    {
                        // Resets to a point on a sine curve kept strictly inside the band; with waveCount 3,
                        // w 0, i 2 gives sin(PI*2/4) = 1, so y lands at 3/8 of height.
                        wave.y = waveData.canvas.height / 4d + JS.sin(JS.PI * (w + i) / (waveData.waveCount + 1)) * (waveData.canvas.height / 8d);
                    }

                    waveData.ctx.lineTo(i, wave.y);
                    waveData.ctx.stroke();
                }
            }
        }

        static void clearBackground(ref mBackgroundRenderData bgRenderData)
        {
            bgRenderData.ctx.fillStyle = "black";
            bgRenderData.ctx.fillRect(0, 0, bgRenderData.canvas.width, bgRenderData.canvas.height);
        }

        /// <summary>
        /// Sets fillStyle on every call, because clearBackground leaves it black.
        /// </summary>
        static void setPixel(int x, int y, ref mBackgroundRenderData bgRenderData)
        {
            bgRenderData.ctx.fillStyle = "white";
            bgRenderData.ctx.fillRect(x, y, 1, 1);
        }

        static void drawBackground(ref mBackgroundRenderData bgRenderData)
        {
            clearBackground(ref bgRenderData);

            // Walks every pixel in row order. With width 200, i = 250 gives column 50, so x = 50 -
            // 100 = -50, measured from the centre.
            for (int i = 0; i < bgRenderData.canvas.width * bgRenderData.canvas.height; i++)
            {
                int x = i % bgRenderData.canvas.width - (int)(bgRenderData.canvas.width / 2);
                int y = JS.floor(i / bgRenderData.canvas.width) - (int)(bgRenderData.canvas.height / 2);

                double distX = JS.cos(x / 5d + bgRenderData.rotationX);
                double distY = JS.sin(y / 5d + bgRenderData.rotationY);

                double newX = x * distX;
                double newY = y * distY;

                // The remainder keeps the sign of newX, so drawX ranges from width/2 - width to
                // width/2 + width. Part of that range lies beyond the canvas edges.
                double drawX = bgRenderData.canvas.width / 2 + (newX * bgRenderData.canvas.width / 10) % bgRenderData.canvas.width;
                double drawY = bgRenderData.canvas.height / 2 + (newY * bgRenderData.canvas.height / 10) % bgRenderData.canvas.height;
                
                setPixel((int)JS.floor(drawX), (int)JS.floor(drawY), ref bgRenderData);
            }

            // The offsets change only after the loop, so a whole frame uses one pair of values. Y
            // drifts twice as fast as X.
            bgRenderData.rotationX += 0.001;
            bgRenderData.rotationY += 0.002;
        }


        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class WaveData
        {
            public Canvas ctx;
            public dynamic canvas;
            public dynamic waveCount;
            public dynamic waves;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class mBackgroundRenderData
        {
            public Canvas ctx;
            public dynamic canvas;
            public dynamic rotationX;
            public dynamic rotationY;
        }
    }
}
