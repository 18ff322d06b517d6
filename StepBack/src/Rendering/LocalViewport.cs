/*
 * Cuts rectangular windows of world entities out of local areas, centred on a location.
 * GetViewport stays inside the single area that holds the centre: it either slides the window back
 * inside the 48-by-14 area bounds or leaves cells outside them null. GetPatchedViewport never
 * moves the window and instead fills cells outside the area from the neighbouring area.
 * TransmuteLocationByCoords finds that neighbour by stepping the centre location one whole area
 * width or height at a time.
 */
using System;
using System.Timers;
using System.Drawing;
using StepBack.WorldEmulator;
using StepBack.Helpers;

namespace StepBack.Rendering
{
    public static class LocalViewport
    {

        /// <summary>
        /// Returns viewSize.Height rows of viewSize.Width entities, indexed [row][column]. The
        /// centre location sits at column Width/2 and row Height/2 unless the window had to be
        /// moved.
        /// </summary>
        public static WorldEntity[][] GetViewport(Rationale rat, Size viewSize, WLoc? altLocation = null, bool fixOOB = true)
        {
            var player = rat.GameCtx.GetControlEntity();
            WLoc midWl = altLocation is not null ? (WLoc)altLocation : rat.GameCtx.CurrentPartyLocation;
            LocalArea currentArea = rat.State.GetArea(midWl);
            int yWidth = viewSize.Width; int xHeight = viewSize.Height;

            int pLX = yWidth / 2; int pLY = xHeight / 2;
            int startX = midWl.lX - pLX;
            int startY = midWl.lY - pLY;

            // Slides the window back inside the area. Example: a view 20 wide centred at lX 45
            // starts at 35, and 35 + 20 = 55 is at least 48, so startX drops by 7 to 28 and the
            // window covers columns 28 to 47. A window starting at -5 moves to 0.
            if (fixOOB)
            {
                if (startX < 0)
                {
                    startX += Math.Abs(startX);
                }
                if (startX + yWidth >= 48)
                {
                    startX -= Math.Abs(48 - (startX + yWidth));
                }
                if (startY < 0)
                {
                    startY += Math.Abs(startY);
                }
                if (startY + xHeight >= 14)
                {
                    startY -= Math.Abs(14 - (startY + xHeight));
                }
            }

            var sX = startX; var sY = startY;

            WorldEntity[][] view = new WorldEntity[viewSize.Height][];

            for (int y = 0; y < viewSize.Height; y++)
            {
                view[y] = new WorldEntity[viewSize.Width];

                for (int x = 0; x < viewSize.Width; x++)
                {

                    // With fixOOB the window was already shifted to fit, so indexing assumes it is
                    // in range. That holds only while the view is at most 48 wide and 14 tall.
                    if (fixOOB) view[y][x] = currentArea.entities[sY + y][sX + x];
                    else
                    {

                        // Without fixOOB the window keeps its centring, and cells outside the area
                        // stay null.
                        if (AsciiHelpers.IsInbound(48, 14, sX + x, sY + y))
                        {
                            view[y][x] = currentArea.entities[sY + y][sX + x];
                        }
                        else
                        {
                            view[y][x] = null;
                        }
                    }
                }
            }

            return view;

        }



        /// <summary>
        /// Unlike GetViewport, this never moves the window, so the centre location always sits at
        /// column Width/2 and row Height/2.
        /// </summary>
        public static WorldEntity[][] GetPatchedViewport(Rationale rat, Size viewSize, WLoc? altLocation = null)
        {
            WLoc midWl = altLocation is not null ? (WLoc)altLocation : rat.GameCtx.CurrentPartyLocation;
            LocalArea currentArea = rat.State.GetArea(midWl);
            int yWidth = viewSize.Width; int xHeight = viewSize.Height;

            int pLX = yWidth / 2; int pLY = xHeight / 2;
            int startX = midWl.lX - pLX;
            int startY = midWl.lY - pLY;

            var sX = startX; var sY = startY;

            WorldEntity[][] view = new WorldEntity[viewSize.Height][];

            for (int y = 0; y < viewSize.Height; y++)
            {
                view[y] = new WorldEntity[viewSize.Width];

                for (int x = 0; x < viewSize.Width; x++)
                {

                    // The patches shift an outside coordinate into the neighbouring area's own
                    // range. Cells inside the area keep both patches at 0.
                    int xPatch = 0;
                    int yPatch = 0;


                    LocalArea area = currentArea;

                    if (AsciiHelpers.IsInbound(48, 14, sX + x, sY + y))
                    {
                    }
                    else
                    {

                        int xt = (sX + x);
                        int yt = (sY + y);

                        int xo = 0;
                        int yo = 0;

                        // Example: xt = -3 gives xPatch 48 and xo -1, so the cell comes from
                        // column 45 of the area to the left. Both axes can overflow at once, which
                        // picks a diagonal neighbour. Only one area of overflow is handled per
                        // axis.
                        if (xt < 0)
                        {
                            xPatch += 48;
                            xo--;
                        }
                        else if (xt >= 48)
                        {
                            xPatch -= 48;
                            xo++;
                        }

                        if (yt < 0)
                        {
                            yPatch += 14;
                            yo--;
                        }
                        else if (yt >= 14)
                        {
                            yPatch -= 14;
                            yo++;
                        }

                        area = rat.State.GetArea(TransmuteLocationByCoords(midWl, xo, yo));
                    }
                    view[y][x] = area.entities[sY + y + yPatch][sX + x + xPatch];
                }
            }

            return view;

        }

        /// <summary>
        /// Steps 48 cells for each area of x drift and 14 for each area of y drift, doing x first,
        /// then y. A step that returns null leaves the location where it is, so at the edge of the
        /// world the result stops at the last reachable cell.
        /// </summary>
        internal static WLoc TransmuteLocationByCoords(WLoc input, int areaDriftX, int areaDriftY)
        {
            WLoc newLoc = input.Copy();
            int xDrift = Math.Abs(areaDriftX);

            int yDrift = Math.Abs(areaDriftY);

            // xDrift represents the amount of areas we have oob'd along the x axis
            for (int i = 0; i < xDrift; i++)
            {
                if (areaDriftX > 0) // xOob is greater than 0, we'll be moving right
                {
                    for (int j = 0; j < 48; j++)
                    {
                        newLoc = newLoc.TryMoveRight() ?? newLoc;
                    }
                }
                else // xOob is not greater than 0, we'll be moving left
                {
                    for (int j = 0; j < 48; j++)
                    {
                        newLoc = newLoc.TryMoveLeft() ?? newLoc;
                    }
                }
            }

            // yDrift represents the amount of areas we have oob'd along the y axis
            for (int i = 0; i < yDrift; i++)
            {
                if (areaDriftY > 0) // yOob is greater than 0, we'll be moving down
                {
                    for (int j = 0; j < 14; j++)
                    {
                        newLoc = newLoc.TryMoveDown() ?? newLoc;
                    }
                }
                else // yOob is not greater than 0, we'll be moving up
                {
                    for (int j = 0; j < 14; j++)
                    {
                        newLoc = newLoc.TryMoveUp() ?? newLoc;
                    }
                }
            }

            return newLoc;
        }

    }
}
