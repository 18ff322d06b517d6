/*
 * Draws two animated backgrounds onto a Canvas, each advancing a small state record passed by ref
 * so the caller keeps the new value for the next frame. The rotating shape spins a fixed wireframe
 * about the vertical axis and hands drawing to DrawEdges. The warp pattern repaints black, then
 * tests every pixel against a moving camera point.
 */
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
	/// <summary>
	/// Contains actions related to scene backgrounds
	/// </summary>
	partial class SceneBackgroundActions
	{
		record struct RotatingShapeState(
			double rotation
		)
		{
			public Canvas ctx;
			public (int, int) canvas;
		}
		
		record struct WarpPatternState(
			int frame,
			ValueTuple<int, int> canvas,
			Canvas ctx
		);
		
		static void DrawRotatingShape(ref RotatingShapeState state)
		{
			ClearCanvas(ref state);
			// Twelve points: a 40-unit box spanning z -50 to 50, plus a 60-unit square at z -70.
			var vertices = JS.Array(
				JS.Array(-20, -20, -50),
				JS.Array(20, -20, -50),
				JS.Array(20, 20, -50),
				JS.Array(-20, 20, -50),
				JS.Array(-20, -20, 50),
				JS.Array(20, -20, 50),
				JS.Array(20, 20, 50),
				JS.Array(-20, 20, 50),
				JS.Array(-30, -30, -70),
				JS.Array(30, -30, -70),
				JS.Array(30, 30, -70),
				JS.Array(-30, 30, -70)
			);
			// Index pairs into vertices: the box's twelve edges, the outer square's four, and four
			// links from its corners to the box's back face.
			var bindings = JS.Array(
				JS.Array(0, 1),
				JS.Array(1, 2),
				JS.Array(2, 3),
				JS.Array(3, 0),
				JS.Array(4, 5),
				JS.Array(5, 6),
				JS.Array(6, 7),
				JS.Array(7, 4),
				JS.Array(0, 4),
				JS.Array(1, 5),
				JS.Array(2, 6),
				JS.Array(3, 7),
				JS.Array(8, 9),
				JS.Array(9, 10),
				JS.Array(10, 11),
				JS.Array(11, 8),
				JS.Array(8, 0),
				JS.Array(9, 1),
				JS.Array(10, 2),
				JS.Array(11, 3)
			);
			// Vertices are rebuilt each call, so the angle comes only from state.rotation; y stays
			// unchanged.
			for (int i = 0; i < vertices.length; i++)
			{
				var x = vertices[i][0];
				var z = vertices[i][2];
				vertices[i][0] = x * JS.cos(state.rotation) - z * JS.sin(state.rotation);
				vertices[i][2] = x * JS.sin(state.rotation) + z * JS.cos(state.rotation);
			}
			DrawEdges(vertices, bindings, ref state);
			// Each frame turns the shape by 0.01 radians.
			state.rotation += 0.01;
		}
		
		static void DrawWarpPattern(ref WarpPatternState state)
		{
			state.ctx.fillStyle = "black";
			state.ctx.fillRect(0.0, 0.0, state.canvas.Item1, state.canvas.Item2);
			
			var cameraX = JS.sin(state.frame * 0.01) * 50;
			var cameraY = -JS.cos(state.frame * 0.01) * 30;
			
			for (int y = 0; y < state.canvas.Item2; y++)
			{
				for (int x = 0; x < state.canvas.Item1; x++)
				{
					// Integer division centres the pixel, and the row's cosine scales it, bending
					// columns into waves.
					double centeredX = ((cameraX + ((x - state.canvas.Item1 / 2) * (JS.cos(y * 0.1)))));
					double centeredY = ((cameraY + ((y - state.canvas.Item2 / 2) * (JS.sin(x * 0.1)))));
					
					if (centeredX >= -10 && centeredX <= 10 && centeredY >= -20 && centeredY <= 20)
					{
						var distance = JS.sqrt(centeredX * centeredX + centeredY * centeredY);
						state.ctx.fillStyle = "white";
						
						// Only pixels within 5 units of the shifted origin are lit.
						if (distance < 5)
						{
							state.ctx.fillRect(x, y, 1.0, 1.0);
						}
					}
				}
			}
			state.frame++;
		}
	}
}
