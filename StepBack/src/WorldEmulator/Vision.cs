/*
 * Captures a rectangular window of world entities centred on a location, optionally filling cells
 * beyond the current local area from neighbouring areas, and then answers questions about that
 * window. The constructor reads areas through the Rationale's state and fills surroundings row by
 * row. The other instance methods only read that grid, using the same [Y][X] indexing and treating
 * the visionCenter cell as the observer's own position. GetSteps turns the grid into a walkable
 * character map for a path search, FindEntity locates an entity by serial, and
 * GetRandomizedTerrains lists selected terrain cells in shuffled order. ShiftByAreas moves a
 * location by whole areas for the neighbour lookup.
 */
using MoonSharp.Interpreter;
using StepBack.Helpers;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace StepBack.WorldEmulator
{
    [Serializable]
    public class Vision
    {
        public int height { get; set; } = 0;
        public int width { get; set; } = 0;
        /// <summary>
        /// Grid coordinates of the observer, equal to width / 2 and height / 2 so they line up with
        /// the constructor's offsets; for example, width 5 gives 2, and the cell at X 2 is the
        /// input location itself.
        /// </summary>
        public int visionCenterX { get; set; } = 0;
        public int visionCenterY { get; set;} = 0;
        /// <summary>
        /// Indexed [Y][X]; stays null after the parameterless constructor, and cells with nothing
        /// resolvable stay null.
        /// </summary>
        public WorldEntity[][] surroundings { get; set; } = null;
        public Vision() { }
        public Vision(Rationale rat, WLoc inputLocation, int _width, int _height, bool patchAreas = false)
        {
            width = _width;
            height = _height;


            LocalArea area = rat.State.GetArea(inputLocation);
            int actualX = inputLocation.lX;
            int actualY = inputLocation.lY;
            // A fixed cell of the current area whose Location is the reference point from which
            // ShiftByAreas reaches the neighbouring areas.
            var areaMiddle = area.entities[7][24];

            visionCenterX = width / 2;
            visionCenterY = height / 2;
            this.surroundings = new WorldEntity[height][];
            for (int Y = 0; Y < height; Y++) this.surroundings[Y] = new WorldEntity[width];

            // Local coordinate of the window's top-left cell; for example, lX 1 with width 5 gives
            // -1, so column 0 already falls outside the area.
            int offsetX = actualX - width / 2;
            int offsetY = actualY - height / 2;

            for (int Y = 0; Y < height; Y++) for (int X = 0; X < width; X++)
            {
                int checkX = offsetX + X;
                int checkY = offsetY + Y;
                    if (!WorldManipulation.IsLocalOOB(checkX, checkY))
                    {
                        surroundings[Y][X] = area.entities[checkY][checkX];
                    }
                    else
                    {
                        // Cells outside the area come out null unless patching is requested.
                        if (patchAreas)
                        {
                            LocalArea loadedArea = null;
                            int XMod = 0;
                            int YMod = 0;
                            int xDrift = 0;
                            int yDrift = 0;
                            // Each axis is wrapped by one area size and turned into a drift of -1,
                            // 0 or +1 areas. For example, checkX -2 gives XMod localWidth and
                            // xDrift -1, so the cell is read from column localWidth - 2 of the
                            // area to the left. Both axes can drift at once, which reaches a
                            // diagonal neighbour.
                            if (checkX < 0)
                            {
                                XMod += LocalArea.localWidth;
                                xDrift -= 1;
                            }
                            else if (checkX >= LocalArea.localWidth)
                            {
                                XMod += -LocalArea.localWidth;
                                xDrift += 1;
                            }

                            if (checkY < 0)
                            {
                                YMod += LocalArea.localHeight;
                                yDrift -= 1;
                            }
                            else if (checkY >= LocalArea.localHeight)
                            {
                                YMod += -LocalArea.localHeight;
                                yDrift += 1;
                            }

                            var targetLoc = Vision.ShiftByAreas(areaMiddle.Location, xDrift, yDrift);
                            loadedArea = rat.State.GetArea(targetLoc);

                            // If GetArea returns no neighbour, the cell keeps the array's default
                            // null.
                            if (loadedArea != null) surroundings[Y][X] = loadedArea.entities[checkY + YMod][checkX + XMod];
                        }
                        else surroundings[Y][X] = null;
                    }
            }
        }

        /// <summary>
        /// Returns the key presses leading from the observer's cell to (targetX, targetY), or null
        /// when no path comes back; deviance and the shared TemporalRandom are passed straight to
        /// GetPathSteps.
        /// </summary>
        public List<ConsoleKey> GetSteps(int targetX, int targetY, int deviance = 0)
        {
            // The map is one cell larger on every side and pre-filled with the blocking glyph, so
            // the border acts as a wall and grid cell (X, Y) sits at (X + 1, Y + 1).
            var charMap = StepBack.Helpers.AsciiHelpers.GetFilled2dCharArray(width + 2, height + 2, '▒');
            var point = new Point(0, 0);
            var targetPoint = new Point(0, 0);
            for (int Y = 0; Y < height; Y++)
            {
                for (int X = 0; X < width; X++)
                {
                    int drawX = X + 1;
                    int drawY = Y + 1;
                    // The observer's cell is checked first. If the target equals the centre, or
                    // lies outside the grid, targetPoint stays at (0, 0), which is a border cell.
                    if (X == visionCenterX && Y == visionCenterY)
                    {
                        point = new Point(drawX, drawY);
                    }
                    else if (X == targetX && Y == targetY)
                    {
                        targetPoint = new Point(drawX, drawY);
                    } 
                    else if (surroundings[Y][X] == null || surroundings[Y][X].GetFlags(false).Contains(WorldEntityFlags.BLOCKING)
                  || surroundings[Y][X].HasTrigger())
                    {
                        charMap[drawY][drawX] = '▒';
                    }
                    else
                    {
                        charMap[drawY][drawX] = ' ';
                    }
                }
            }

            var ret = charMap.GetPathSteps(point, targetPoint, Globals.Ctx.TemporalRandom, deviance);
            // An empty path is normalised to null, so callers need only one check.
            if (ret == null || ret.Count == 0) return null;
            return ret;      
        }

        /// <summary>
        /// Scans rows top to bottom and each row left to right, stopping at the first cell whose
        /// Serial matches. The result is in grid coordinates, not world ones, and null means the
        /// entity is not in the window.
        /// </summary>
        public Point? FindEntity(WorldEntity playerEntity)
        {
            bool found = false;
            int xFound = -1;
            int yFound = -1;
            for (int Y = 0; Y < height; Y++)
            {
                for (int X = 0; X < width; X++)
                {
                    WorldEntity we = surroundings[Y][X];
                    if (we != null && we.Serial == playerEntity.Serial)
                    {
                        xFound = X;
                        yFound = Y;
                        found = true;
                        break;
                    }
                }
                // The flag carries the inner break out to the outer loop.
                if (found) break;
            }

            if (!found) return null;
            return new Point(xFound, yFound);
        }

        /// <summary>
        /// Collects the named trees and stone from the window with their grid coordinates, then
        /// shuffles them by sorting on random keys; each call consumes values from the shared
        /// TemporalRandom.
        /// </summary>
        internal List<(TerrainEntity entity, int x, int y)> GetRandomizedTerrains()
        {
            List<(TerrainEntity entity, int x, int y)> terrains = new();
            for (int Y = 0; Y < surroundings.Length; Y++)
            {
                // Row width is taken from the first row, relying on every row having the equal
                // length the constructor gives them; an empty grid skips the loop, so row 0 is
                // never read.
                for (int X = 0; X < surroundings[0].Length; X++)
                {
                    var entity = surroundings[Y][X];
                    if (entity != null && entity.TerrainIdentity != null)
                        if
                        (
                        entity.TerrainIdentity.Name == "CareTree" ||
                        entity.TerrainIdentity.Name == "SilTree" ||
                        entity.TerrainIdentity.Name == "UnTree" ||
                        entity.TerrainIdentity.Name == "ResTree" ||
                        entity.TerrainIdentity.Name == "CubeTree" ||
                        entity.TerrainIdentity.Name == "WishTree" ||
                        entity.TerrainIdentity.Name == "Stone"
                        )
                        terrains.Add((entity.TerrainIdentity, X, Y));
                }
            }

            return terrains.OrderBy(it => Globals.Ctx.TemporalRandom.Next()).ToList();
        }

        /// <summary>
        /// Moves a copy of the location one tile at a time: localWidth tiles per horizontal area
        /// step and localHeight tiles per vertical one, with horizontal moves first. For example,
        /// drift (-1, 1) means localWidth left moves followed by localHeight down moves.
        /// </summary>
        internal static WLoc ShiftByAreas(WLoc input, int areaDriftX, int areaDriftY)
        {
            var ret = WorldLocationHelper.Copy(input);

            var distX = Math.Abs(areaDriftX);
            var distY = Math.Abs(areaDriftY);

            for (int i = 0; i < distX; i++)
            {
                // When a move returns null the location stays put, so at an edge the shift stops
                // short instead of failing.
                if (areaDriftX > 0) for (int j = 0; j < LocalArea.localWidth; j++) ret = WorldLocationHelper.TryMoveRight(ret) ?? ret;
                else for (int j = 0; j < LocalArea.localWidth; j++) ret = WorldLocationHelper.TryMoveLeft(ret) ?? ret;
            }

            for (int i = 0; i < distY; i++)
            {
                if (areaDriftY > 0) for (int j = 0; j < LocalArea.localHeight; j++) ret = WorldLocationHelper.TryMoveDown(ret) ?? ret;
                else for (int j = 0; j < LocalArea.localHeight; j++) ret = WorldLocationHelper.TryMoveUp(ret) ?? ret;
            }

            return ret;
        }

    }
}
