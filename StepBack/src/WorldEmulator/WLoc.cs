using System;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// A tile of the world: the sector (wX, wY) in the 3x3 world, the area (sX, sY) in that
    /// sector's 3x3 grid, and the tile (lX, lY) in the 48x14 area. A value type, so a copy can be
    /// shifted without touching the original.
    /// </summary>
    [Serializable]
    public struct WLoc
    {
        public int wX;
        public int wY;
        public int sX;
        public int sY;
        public int lX;
        public int lY;

        public WLoc(int _wX, int _wY, int _sX, int _sY, int _lX, int _lY)
        {
            wX = _wX;
            wY = _wY;
            sX = _sX;
            sY = _sY;
            lX = _lX;
            lY = _lY;
        }

        public static bool operator ==(WLoc a, WLoc b) => a.wX == b.wX && a.wY == b.wY && a.sX == b.sX && a.sY == b.sY && a.lX == b.lX && a.lY == b.lY;
        public static bool operator !=(WLoc a, WLoc b) => !(a == b);
        public override bool Equals(object obj) => obj is WLoc other && this == other;
        public override int GetHashCode() => ((((wX * 3 + wY) * 3 + sX) * 3 + sY) * 48 + lX) * 14 + lY;

        public override string ToString() => $"{wX},{wY},{sX},{sY},{lX},{lY}";
    }

    /// <summary>
    /// Steps a location one tile in a direction, carrying over into the next area and sector at
    /// the edges; a step off the world gives null.
    /// </summary>
    public static class WorldLocationHelper
    {
        // The size of an area (LocalArea.localWidth by LocalArea.localHeight).
        const int AreaWidth = 48, AreaHeight = 14;

        public static WLoc Copy(this WLoc input) => new WLoc(input.wX, input.wY, input.sX, input.sY, input.lX, input.lY);

        public static WLoc? TryMove(this WLoc loc, Direction dir)
        {
            switch (dir)
            {
                case Direction.LEFT: return TryMoveLeft(loc);
                case Direction.RIGHT: return TryMoveRight(loc);
                case Direction.UP: return TryMoveUp(loc);
                case Direction.DOWN: return TryMoveDown(loc);
                default: return loc;
            }
        }

        public static WLoc? TryMoveLeft(this WLoc loc) => Step(loc, -1, 0);
        public static WLoc? TryMoveRight(this WLoc loc) => Step(loc, 1, 0);
        public static WLoc? TryMoveUp(this WLoc loc) => Step(loc, 0, -1);
        public static WLoc? TryMoveDown(this WLoc loc) => Step(loc, 0, 1);

        static WLoc? Step(WLoc loc, int dx, int dy)
        {
            // Flatten each axis to a tile index over the whole world (3 sectors of 3 areas).
            int x = (loc.wX * 3 + loc.sX) * AreaWidth + loc.lX + dx;
            int y = (loc.wY * 3 + loc.sY) * AreaHeight + loc.lY + dy;
            if (x < 0 || y < 0 || x >= 9 * AreaWidth || y >= 9 * AreaHeight)
                return null;
            int areaX = x / AreaWidth, areaY = y / AreaHeight;
            return new WLoc(areaX / 3, areaY / 3, areaX % 3, areaY % 3, x % AreaWidth, y % AreaHeight);
        }
    }
}
