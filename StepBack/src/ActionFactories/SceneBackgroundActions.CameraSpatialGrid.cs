/*
 * Buckets particles into square grid cells to limit how many may share a cell, and builds a
 * per-frame animation closure that rotates a set of 3D points and draws them onto a canvas. The
 * closure keeps its rotation angles as captured state, so each call advances the spin before
 * rotating, projecting and plotting every point as a white pixel.
 */
using System;
using System.Collections.Generic;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        /// <summary>
        /// A particle.
        /// </summary>
        private class CameraParticle
        {
            public double offsetX;
            public double offsetY;
            public int layerIndex;
            public int age;
            public double driftX;
            public double driftY;
        }

        /// <summary>
        /// A Spatial Grid.
        /// </summary>
        private class SpatialGrid
        {
            private int gridSize;
            private int maxPerCell;
            /// <summary>
            /// Only occupied cells have an entry, because Remove drops a cell's list once it
            /// becomes empty.
            /// </summary>
            private Dictionary<(int, int), List<CameraParticle>> grid = new Dictionary<(int, int), List<CameraParticle>>();

            public SpatialGrid(int cellSize, int maxParticles)
            {
                gridSize = cellSize;
                maxPerCell = maxParticles;
            }

            private (int, int) GetCell(double x, double y)
            {
                // The cast truncates toward zero, so with gridSize 10 both x = -5 and x = 5 land
                // in column 0, while x = 15 lands in column 1.
                return ((int)(x / gridSize), (int)(y / gridSize));
            }

            public bool CanPlace(double x, double y)
            {
                var cell = GetCell(x, y);
                // A cell with no entry accepts a particle; otherwise it accepts one only while it
                // holds fewer than maxPerCell.
                return !grid.TryGetValue(cell, out var cellParticles) || cellParticles.Count < maxPerCell;
            }

            /// <summary>
            /// Add does not check the cap itself, so callers keep the limit by calling CanPlace
            /// first.
            /// </summary>
            public void Add(CameraParticle p, double x, double y)
            {
                var cell = GetCell(x, y);
                if (!grid.ContainsKey(cell))
                    grid[cell] = new List<CameraParticle>();
                grid[cell].Add(p);
            }

            /// <summary>
            /// The coordinates must map to the cell used when the particle was added, or the lookup
            /// misses and the particle stays listed.
            /// </summary>
            public void Remove(CameraParticle p, double x, double y)
            {
                var cell = GetCell(x, y);
                if (grid.TryGetValue(cell, out var cellParticles)) {
                    cellParticles.Remove(p);
                    if (cellParticles.Count == 0) grid.Remove(cell);
                }
            }

            public void Clear() {
                grid.Clear();
            }
        }

        private static System.Action CreatePointsAnimation(Canvas ctx, (int, int) canvas, JsArray<object> points)
        {
            double angleX = 0, angleY = 0;

            dynamic Point3DTo2D(dynamic point)
            {
                // With a viewer distance of 200, z = 0 gives scale 1, z = 100 gives 2 and z = -200
                // gives 0.5.
                dynamic perspective = 200 / (200 - point.z);
                dynamic projected = JS.Object();
                projected.x = point.x * perspective + canvas.Item1 / 2;
                // Y is negated because canvas rows grow downward, and both axes are shifted to the
                // canvas centre.
                projected.y = -point.y * perspective + canvas.Item2 / 2;
                return projected;
            }

            System.Action animate = delegate ()
            {
                ctx.fillStyle = "black";
                ctx.fillRect(0, 0, canvas.Item1, canvas.Item2);
                // Both angles grow by 0.01 on every call, so the spin speed depends on how often
                // animate runs.
                angleX += 0.01;
                angleY += 0.01;

                var rotatedPoints = new JsArray<object>();
                points.forEach(point =>
                {
                    dynamic rotated = RotateX(point, angleX);
                    rotated = RotatePointAroundYAxis(rotated, angleY);
                    rotatedPoints.push(rotated);
                });

                var projectedPoints = new JsArray<object>();
                rotatedPoints.forEach(point =>
                {
                    projectedPoints.push(Point3DTo2D(point));
                });

                ctx.fillStyle = "white";
                projectedPoints.forEach((dynamic point) =>
                {
                    ctx.fillRect((int)JS.floor(point.x), (int)JS.floor(point.y), 1, 1);
                });
            };

            return animate;
        }
    }
}
