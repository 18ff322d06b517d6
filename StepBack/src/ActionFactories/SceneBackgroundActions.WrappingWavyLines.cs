/*
 * Each frame paints the canvas black, then for every wavy line moves x by speedX, wraps it at
 * either edge, and plots white pixels along a sine curve before storing the line back.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void DrawScrollingWavyLines(ref ScrollingWavyLinesState scene)
        {
			scene.ctx.fillStyle = "black";
			scene.ctx.fillRect(0,0,scene.canvas.w,scene.canvas.h);

			for(int i = 0; i < scene.wavyLines.length; i++)
			{
				var l = scene.wavyLines[i];
                l.x += l.speedX;
                // A line at x=0 also counts as past the left edge and jumps to w, so with w=100
                // and speedX=3, x=99 becomes 0, not 102.
                if(l.x >= scene.canvas.w)
				{
                    l.x = 0;
                }
                else if (l.x <= 0)
                {
                    l.x = scene.canvas.w;
                }
                scene.ctx.fillStyle = "white";
				for(int j = 0; j < scene.canvas.h/1; j++)
				{
					// The row swings up to 25 pixels about wavyLines[j].y, and the phase moves
					// with the line's x.
					var v = JS.floor(JS.sin((l.x + i)*0.01 + scene.wavyLines[j].y*10)*25 + scene.wavyLines[j].y);
					if(v >= 0 && v <= scene.canvas.h/1)
					{
						// Plots at column j, row v, one pixel per column.
						scene.ctx.fillRect(j,v,1,1);
					}
				}
                scene.wavyLines[i] = l;
            }
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class ScrollingWavyLinesState
        {
            /// <summary>
            /// ctx receives every fill, while canvas supplies the w and h bounds.
            /// </summary>
            public Canvas ctx;
            public dynamic canvas;
            public JsArray<dynamic> wavyLines;
        }
    }
}
