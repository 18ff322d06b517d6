/*
 * Draws one frame of a 3D point network on a canvas by clearing it to black, projecting each point
 * through ProjectPoint, and linking every pair less than 50 apart with a white line. Links are
 * chosen from the unprojected coordinates, while the lines are drawn at the projected positions.
 */
using System;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {
        static void DrawPointNetwork(ref CanvasScope state)
        {
            state.ctx.fillStyle = "black";
            state.ctx.fillRect(0, 0, state.canvas.Item1, state.canvas.Item2);
            state.ctx.strokeStyle = "white";
            state.ctx.lineWidth = 1;
            var projectedPoints = JS.Array();
            for (var i = 0; i < state.points.length; i++)
            {
                // Projected points keep the same index as state.points, so the connection pairs
                // can index into this array.
                projectedPoints.push(ProjectPoint(state.points[i], ref state));
            }
            var connections = JS.Array();
            for (var i = 0; i < state.points.length; i++)
            {
                // Starting j at i + 1 tests each pair once and never links a point to itself.
                for (var j = i + 1; j < state.points.length; j++)
                {
                    var dist = JS.sqrt(JS.pow(state.points[i].x - state.points[j].x, 2) + JS.pow(state.points[i].y - state.points[j].y, 2) + JS.pow(state.points[i].z - state.points[j].z, 2));
                    if (dist < 50)
                    {
                        var connection = JS.Array();
                        connection.push(i);
                        connection.push(j);
                        connections.push(connection);
                    }
                }
            }
            // Iterate through connections
            for (var i = 0; i < connections.length; i++)
            {
                dynamic connection = connections[i];
                
                state.ctx.beginPath();
                // Half the canvas size is added so that projected (0, 0) lands at the canvas
                // centre.
                state.ctx.moveTo(projectedPoints[connection[0]].x + state.canvas.Item1 / 2, projectedPoints[connection[0]].y + state.canvas.Item2 / 2);
                state.ctx.lineTo(projectedPoints[connection[1]].x + state.canvas.Item1 / 2, projectedPoints[connection[1]].y + state.canvas.Item2 / 2);
                state.ctx.stroke();
            }

            // The angle grows by 0.01 on every call.
            state.rotation += 0.01;
        }
    }
}
