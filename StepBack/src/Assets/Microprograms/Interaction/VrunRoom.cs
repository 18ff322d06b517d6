/*
 * Plain room record with no logic: an int grid, a location string, a level number, names for the
 * levels up, left, right and down, and a comment, all null or zero until assigned.
 */
using StepBack.Rendering;
using System.Diagnostics.CodeAnalysis;
using Color = System.Drawing.Color;

namespace StepBack.Assets.Microprograms.Interaction
{
    public class VrunRoom
    {
        public int[][] vrunRoomSquare
            = null;

        public string roomLocation = null;
        public int level = 0;

        public string LevelUp = null;
        public string LevelLeft = null;
        public string LevelRight = null;
        public string LevelDown = null;

        public string Comment = null;
    }
}
