/*
 * Draws a looping wireframe animation on a 119 by 58 character canvas, layered transparently over
 * the scene. It builds two 4D wireframe objects as JS-style arrays of vertex coordinates and
 * vertex-index pairs: a hypercube with 16 vertices and 32 edges, and a simplex with 5 vertices and
 * 10 edges. The loop runs until the active background name changes. It draws at most once per new
 * engine frame, switches to the other object every 301 drawn frames, and passes a steadily growing
 * theta to DrawObjectVertices.
 */
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop.LuaStateInterop;
using StepBack.Assets;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using System;
using System.Linq.Expressions;
using System.Reflection.Emit;
using System.Threading;
using XInput.Wrapper;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        /// <summary>
        /// Each read of this property builds a new delegate; once invoked, the delegate blocks its
        /// thread in the loop below until another background becomes current.
        /// </summary>
        public Action<ScenePackage> BG_JsPort_ABSTRACT_HyperCubeJank => (ScenePackage pck) =>
        {
            // The layer is created once per run and receives every flushed frame, so it must exist
            // before the loop starts.
            var CurrentLayer = pck.Raster.AddNewLayer<CharLayer>();
            CurrentLayer.SetTransparent();
            // The same 119 by 58 size sets up both the Canvas and the canvas tuple handed to the
            // render context.
            var (x, y) = (119, 58);
            var canvas = (x, y);
            Canvas ctx = new Canvas(x, y, "black");

            // Holds the drawable objects in cycle order; theta_edge indexes into it.
            var objects = JS.Array();

            // Define 4D hypercube vertices and edges
            dynamic cube = JS.Object();
            // Every vertex has all four coordinates at -1 or 1, and the edges below join each pair
            // that differs in exactly one coordinate.
            cube.vertices = JS.Array();

	        // Define hypercube vertices
	        cube.vertices.push(JS.Array(-1, -1, -1, -1)); // 0: (-1, -1, -1, -1)
	        cube.vertices.push(JS.Array(1, -1, -1, -1));  // 1: (1, -1, -1, -1)
	        cube.vertices.push(JS.Array(1, 1, -1, -1));   // 2: (1, 1, -1, -1)
	        cube.vertices.push(JS.Array(-1, 1, -1, -1));  // 3: (-1, 1, -1, -1)
	        cube.vertices.push(JS.Array(-1, -1, 1, -1));  // 4: (-1, -1, 1, -1)
	        cube.vertices.push(JS.Array(1, -1, 1, -1));    // 5: (1, -1, 1, -1)
	        cube.vertices.push(JS.Array(1, 1, 1, -1));     // 6: (1, 1, 1, -1)
	        cube.vertices.push(JS.Array(-1, 1, 1, -1));    // 7: (-1, 1, 1, -1)
	        cube.vertices.push(JS.Array(-1, -1, -1, 1));   // 8: (-1, -1, -1, 1)
	        cube.vertices.push(JS.Array(1, -1, -1, 1));    // 9: (1, -1, -1, 1)
	        cube.vertices.push(JS.Array(1, 1, -1, 1));     // 10: (1, 1, -1, 1)
	        cube.vertices.push(JS.Array(-1, 1, -1, 1));    // 11: (-1, 1, -1, 1)
	        cube.vertices.push(JS.Array(-1, -1, 1, 1));    // 12: (-1, -1, 1, 1)
	        cube.vertices.push(JS.Array(1, -1, 1, 1));     // 13: (1, -1, 1, 1)
	        cube.vertices.push(JS.Array(1, 1, 1, 1));      // 14: (1, 1, 1, 1)
	        cube.vertices.push(JS.Array(-1, 1, 1, 1));     // 15: (-1, 1, 1, 1)


	        // Define hypercube edges
	        cube.edges = JS.Array();
	        // Edges 0 to 11 form the cube whose fourth coordinate is -1.
	        cube.edges.push(JS.Array(0, 1)); // edge 0: vertex 0 + vertex 1
	        cube.edges.push(JS.Array(1, 2)); // edge 1: vertex 1 + vertex 2
	        cube.edges.push(JS.Array(2, 3)); // edge 2: vertex 2 + vertex 3
	        cube.edges.push(JS.Array(3, 0)); // edge 3: vertex 3 + vertex 0
	        cube.edges.push(JS.Array(4, 5)); // edge 4: vertex 4 + vertex 5
	        cube.edges.push(JS.Array(5, 6)); // edge 5: vertex 5 + vertex 6
	        cube.edges.push(JS.Array(6, 7)); // edge 6: vertex 6 + vertex 7
	        cube.edges.push(JS.Array(7, 4)); // edge 7: vertex 7 + vertex 4
	        cube.edges.push(JS.Array(0, 4)); // edge 8: vertex 0 + vertex 4
	        cube.edges.push(JS.Array(1, 5)); // edge 9: vertex 1 + vertex 5
	        cube.edges.push(JS.Array(2, 6)); // edge 10: vertex 2 + vertex 6
	        cube.edges.push(JS.Array(3, 7)); // edge 11: vertex 3 + vertex 7

	        // Edges 12 to 23 repeat that cube pattern on vertices 8 to 15, whose fourth coordinate
	        // is 1.
	        cube.edges.push(JS.Array(8, 9)); // edge 12: vertex 8 + vertex 9
	        cube.edges.push(JS.Array(9, 10)); // edge 13: vertex 9 + vertex 10
	        cube.edges.push(JS.Array(10, 11)); // edge 14: vertex 10 + vertex 11
	        cube.edges.push(JS.Array(11, 8)); // edge 15: vertex 11 + vertex 8
	        cube.edges.push(JS.Array(12, 13)); // edge 16: vertex 12 + vertex 13
	        cube.edges.push(JS.Array(13, 14)); // edge 17: vertex 13 + vertex 14
	        cube.edges.push(JS.Array(14, 15)); // edge 18: vertex 14 + vertex 15
	        cube.edges.push(JS.Array(15, 12)); // edge 19: vertex 15 + vertex 12
	        cube.edges.push(JS.Array(8, 12)); // edge 20: vertex 8 + vertex 12
	        cube.edges.push(JS.Array(9, 13)); // edge 21: vertex 9 + vertex 13
	        cube.edges.push(JS.Array(10, 14)); // edge 22: vertex 10 + vertex 14
	        cube.edges.push(JS.Array(11, 15)); // edge 23: vertex 11 + vertex 15

	        // Edges 24 to 31 join each vertex i to i + 8, which differ only in the fourth
	        // coordinate.
	        cube.edges.push(JS.Array(0, 8)); // edge 24: vertex 0 + vertex 8
	        cube.edges.push(JS.Array(1, 9)); // edge 25: vertex 1 + vertex 9
	        cube.edges.push(JS.Array(2, 10)); // edge 26: vertex 2 + vertex 10
	        cube.edges.push(JS.Array(3, 11)); // edge 27: vertex 3 + vertex 11
	        cube.edges.push(JS.Array(4, 12)); // edge 28: vertex 4 + vertex 12
	        cube.edges.push(JS.Array(5, 13)); // edge 29: vertex 5 + vertex 13
	        cube.edges.push(JS.Array(6, 14)); // edge 30: vertex 6 + vertex 14
	        cube.edges.push(JS.Array(7, 15)); // edge 31: vertex 7 + vertex 15

            // Define 4D simplex vertices and edges
            dynamic simplex = JS.Object();
            simplex.vertices = JS.Array();
            // The origin plus the four unit axis points.
            simplex.vertices.push(JS.Array(0, 0, 0, 0)); // 0: (0, 0, 0, 0)
            simplex.vertices.push(JS.Array(1, 0, 0, 0)); // 1: (1, 0, 0, 0)
            simplex.vertices.push(JS.Array(0, 1, 0, 0)); // 2: (0, 1, 0, 0)
            simplex.vertices.push(JS.Array(0, 0, 1, 0)); // 3: (0, 0, 1, 0)
            simplex.vertices.push(JS.Array(0, 0, 0, 1)); // 4: (0, 0, 0, 1)

            simplex.edges = JS.Array();
            // These pairs cover every combination of the 5 vertices, which gives 5 × 4 / 2 = 10
            // edges.
            simplex.edges.push(JS.Array(0, 1));
            simplex.edges.push(JS.Array(0, 2));
            simplex.edges.push(JS.Array(0, 3));
            simplex.edges.push(JS.Array(0, 4));
            simplex.edges.push(JS.Array(1, 2));
            simplex.edges.push(JS.Array(1, 3));
            simplex.edges.push(JS.Array(1, 4));
            simplex.edges.push(JS.Array(2, 3));
            simplex.edges.push(JS.Array(2, 4));
            simplex.edges.push(JS.Array(3, 4));

            // Push order fixes the cycle: the hypercube (index 0) draws first, then the simplex.
            objects.push(cube);
            objects.push(simplex);

            double theta = 0;
            int theta_edge = 0;
            int waiter = 0;
            var list_off = GameEngine.Frame;
            // The string must match the property name exactly, or the loop never runs or never
            // stops.
            while (ActionFactory.CurrentBackground == "BG_JsPort_ABSTRACT_HyperCubeJank")
            {
                // The loop draws only when GameEngine.Frame has changed and otherwise polls every
                // 15 ms, so if several frames pass during one draw, only one extra draw follows.
                if (list_off != GameEngine.Frame) list_off = GameEngine.Frame;
                else { Thread.Sleep(15); continue; }
                waiter++;
                // waiter starts at 0 and must reach 301 before this fires, so each object stays
                // for 301 drawn frames.
                if (waiter > 300)
                {
                    // With 2 objects the index alternates 0, 1, 0; length is converted to int for
                    // the modulo.
                    theta_edge = (theta_edge + 1) % Convert.ToInt32(objects.length);
                    waiter = 0;
                }
                var renderContext = new RenderContext { ctx = ctx, canvas = canvas };
                DrawObjectVertices(objects[theta_edge], theta, ref renderContext);
                // theta is never reset, not even on an object switch, so the second object starts
                // at whatever theta the first one reached.
                theta += .01;
                // Writes this frame's canvas to the transparent layer created at the start.
                ctx.flush(CurrentLayer, false);
            }
        };
    }
}
