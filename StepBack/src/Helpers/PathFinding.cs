/*
 * Finds a four-directional path across a character grid, indexed [y][x], using a breadth-first
 * flood that runs in rounds, and can turn the result into arrow-key steps. Each explored cell is a
 * MutableCharWatch that links back to the cell it came from and counts its steps in life. Cells
 * carrying the start character form the frontier: each round expands every frontier cell into its
 * in-bounds, unblocked neighbours and then retires it, until a neighbour equals the target or the
 * frontier empties. The winning node's parent chain is then unwound into a start-to-target Point
 * array. GetPath also marks visited cells in the caller's array, while GetPathLegacy tracks them
 * only in its watch list.
 */
using StepBack.Assets;
using System.Drawing;

namespace StepBack.Helpers
{
    public static class PathFinding
    {
        /// <summary>
        /// _map and _wall hold the same character, so any cell written with _map is later refused
        /// as a wall by the PathState validity check.
        /// </summary>
        private const char _map = '▒';
        /// <summary>
        /// _start marks frontier cells still waiting to be expanded, and _constant marks cells
        /// already expanded.
        /// </summary>
        private const char _start = '♥';
        private const char _constant = ' ';
        private const char _wall = '▒';

        public static bool ContainsPoint(List<MutableCharWatch> mcw, Point p) => PathFinding.ContainsPoint(mcw, p.X, p.Y);

        public static bool ContainsPoint(List<MutableCharWatch> mcw, int x, int y)
        {
            for (int i = 0; i < mcw.Count; i++)
            {
                MutableCharWatch charWatch = mcw[i];
                if (charWatch.x == x && charWatch.y == y) return true;
            }
            return false;
        }

        internal static bool ContainsChar(List<MutableCharWatch> mcw, char c)
        {
            for (int i = 0; i < mcw.Count; i++)
            {
                if (mcw[i].c == c) return true;
            }
            return false;
        }

        public static Point[] GetPathLegacy(char[][] char2dArray, Point start, Point target, Random rnd, int deviance = 0)
        {
            var pathState = new PathStateLegacy();
            pathState.target = target;
            pathState.path = null;
            pathState.pointWatch = new List<MutableCharWatch>();
            pathState.width = char2dArray[0].Length;
            pathState.height = char2dArray.Length;

            // Non-space cells are seeded into the watch list. Because the legacy validity check
            // refuses any point already in that list, those cells act as walls and visited cells
            // are never queued twice. Every check scans the whole list.
            for (int y = 0; y < pathState.height; y++)
            {
                for (int x = 0; x < pathState.width; x++)
                {
                    if (char2dArray[y][x] == ' ') continue;
                    pathState.pointWatch.Add(new(new Point(x, y), _map));
                }
            }
            pathState.pointWatch.Add(new(start, _start));
            
            while(true)
            {
                // keep looping until we find the target
                if (pathState.path != null)
                {
                    break;
                }
                    
                // One pass is one breadth-first layer. The snapshot fixes the frontier, and
                // neighbours appended during the pass are only expanded in the next one, so with
                // deviance 0 the first hit is a shortest path in steps.
                var snapshot = pathState.pointWatch.ToArray();
                for (int i = 0; i < snapshot.Length; i++)
                {
                    var watch = snapshot[i];
                    if (watch.c != _start) continue;

                    // rnd.Next(101) yields 0 to 100, so a frontier cell is expanded with chance
                    // (100 − deviance)/101; deviance 30 gives 70 in 101. A skipped cell keeps
                    // _start and is retried in the next pass, which lets the path drift from the
                    // shortest route.
                    if (deviance == 0 || rnd.Next(101) > deviance)
                    {
                        GetPathLegacy_Inner(watch, _start, ref pathState);
                        // The snapshot holds references to the same objects as the list, so this
                        // retires the cell inside pointWatch itself.
                        watch.c = _constant;
                    }
                }
                // If no frontier is left, the target was never reached and the method returns
                // null.
                if (!ContainsWatchChar(pathState.pointWatch, _start))
                {
                    break;
                }   
            }
            if (pathState.path == null) return null;

            // life is the number of steps from the start, whose own life is 0. For example, a
            // target three steps away gives a four-element array filled backwards along parent
            // links, from index 3 (the target) down to index 0 (the start).
            var length = pathState.path.life;
            var set = new Point[length + 1];

            int idx = 0;
            while (pathState.path != null)
            {
                set[length - idx] = pathState.path.p;
                pathState.path = pathState.path.parent;
                idx++;
            }

            return set;
        }

        public static Point[] GetPath(char[][] char2dArray, Point start, Point target, Random rnd, int deviance = 0)
        {
            var pathState = new PathState();
            pathState.target = target;
            // The caller's array is shared, not copied: the start cell and accepted neighbours are
            // overwritten during the search, so afterwards the grid no longer matches its input.
            pathState.char2dArray = char2dArray;
            pathState.path = null;
            pathState.pointWatch = new List<MutableCharWatch>();
            pathState.width = pathState.char2dArray[0].Length;
            pathState.height = pathState.char2dArray.Length;

            // The seeded entries hold _map and are therefore never expanded. Here blocking is
            // decided by the array contents, where only cells holding _wall are refused.
            for (int y = 0; y < pathState.height; y++)
            {
                for (int x = 0; x < pathState.width; x++)
                {
                    if (pathState.char2dArray[y][x] == ' ') continue;
                    pathState.pointWatch.Add(new(new Point(x, y), _map));
                }
            }
            pathState.pointWatch.Add(new(start, _start));

            //blank start point on char2dArray for pathfinding later
            pathState.char2dArray[start.Y][start.X] = _map;

            while (true)
            {
                // keep looping until we find the target
                if (pathState.path != null)
                {
                    break;
                }

                var snapshot = pathState.pointWatch.ToArray();
                for (int i = 0; i < snapshot.Length; i++)
                {
                    var watch = snapshot[i];
                    if (watch.c != _start) continue;

                    if (deviance == 0 || rnd.Next(101) > deviance)
                    {
                        GetPathLegacy_Inner(watch, _start, ref pathState);
                        watch.c = _constant;
                    }
                }
                if (!PathFinding.ContainsChar(pathState.pointWatch, _start))
                {
                    break;
                }
            }
            if (pathState.path == null) return null;

            var length = pathState.path.life;
            var set = new Point[length + 1];

            int idx = 0;
            while (pathState.path != null)
            {
                set[length - idx] = pathState.path.p;
                pathState.path = pathState.path.parent;
                idx++;
            }

            return set;
        }

        /// <summary>
        /// The state is passed by ref to the helpers so that their assignment to path is seen by
        /// the caller. The list and array fields are references shared with the caller.
        /// </summary>
        private struct PathStateLegacy
        {
            public Point target;
            public MutableCharWatch path;
            public int width;
            public int height;
            public List<MutableCharWatch> pointWatch;
        }
        private struct PathState
        {
            public Point target;
            public MutableCharWatch path;
            public int width;
            public int height;
            public char[][] char2dArray;
            public List<MutableCharWatch> pointWatch;
        }

        internal static List<ConsoleKey> GetPathSteps(this char[][] collisionMap, Point startPoint, Point targetPoint, Random random, int deviance = 0)
        {
            List<ConsoleKey> pathSteps = new List<ConsoleKey>();
            Point? prevPoint = null;
            
            Point[] path = GetPath(collisionMap, startPoint, targetPoint, random, deviance);

            if (path == null) return null;
            
            // Each point is compared with the one before it. Moving to a larger Y gives DownArrow,
            // so Y grows downward. Pairs that are not exactly one cell apart add no key.
            foreach (Point point in path)
            {
                if (prevPoint == null)
                {
                    prevPoint = point;
                    continue;
                }

                int xDiff = prevPoint.Value.X - point.X;
                int yDiff = prevPoint.Value.Y - point.Y;

                if (xDiff == 1 && yDiff == 0)
                {
                    pathSteps.Add(ConsoleKey.LeftArrow);
                }
                else if (xDiff == -1 && yDiff == 0)
                {
                    pathSteps.Add(ConsoleKey.RightArrow);
                }
                else if (xDiff == 0 && yDiff == 1)
                {
                    pathSteps.Add(ConsoleKey.UpArrow);
                }
                else if (xDiff == 0 && yDiff == -1)
                {
                    pathSteps.Add(ConsoleKey.DownArrow);
                }
                prevPoint = point;
            }

            // Null is returned both when no path exists and when the path yields no steps, such as
            // a single-point path.
            if (pathSteps.Count == 0) return null;

            return pathSteps;
        }

        #region Pathfinding
        //C-ify pathfinding

        internal static bool ContainsWatchPoint(List<MutableCharWatch> _pointWatch, Point nextP)
        {
            for (int i = 0; i < _pointWatch.Count; i++)
            {
                MutableCharWatch watch = _pointWatch[i];
                if (watch.p.X == nextP.X && watch.p.Y == nextP.Y) return true;
            }
            return false;
        }

        internal static bool ContainsWatchChar(List<MutableCharWatch> _pointWatch, char _charCheck)
        {
            for (int i = 0; i < _pointWatch.Count; i++)
            {
                if (_pointWatch[i].c == _charCheck) return true;
            }
            return false;
        }

        static void GetPath_Inner(MutableCharWatch watch, Point target, ref PathStateLegacy a)
        {
            // Records the node as the result when it lands on the target. This runs before any
            // validity check, so the target is reached even if its own cell is a wall, already
            // visited, or out of bounds.
            if (watch.p == target) a.path = watch;
        }
        static void GetPathLegacy_Inner(MutableCharWatch watch, char charCheck, ref PathStateLegacy a)
        {
            // Once any expansion has found the target, the remaining frontier cells in that pass
            // do nothing.
            if (a.path != null) return;
            // Builds the left, right, up and down neighbours, each with life one higher and a link
            // back to watch. The ones that pass the check are appended as new frontier cells
            // carrying charCheck.
            var nextPoints = new List<MutableCharWatch>();

            var nextP = new Point(watch.p.X - 1, watch.p.Y);
            var nextWatch = new MutableCharWatch(nextP, charCheck)
            {
                parent = watch,
                life = watch.life + 1
            };
            GetPath_Inner(nextWatch, a.target, ref a);
            if (GetPath_Inner_IsValidPoint(nextP, ref a)) nextPoints.Add(nextWatch);

            nextP = new Point(watch.p.X + 1, watch.p.Y);
            nextWatch = new MutableCharWatch(nextP, charCheck)
            {
                parent = watch,
                life = watch.life + 1
            };
            GetPath_Inner(nextWatch, a.target, ref a);
            if (GetPath_Inner_IsValidPoint(nextP, ref a)) nextPoints.Add(nextWatch);

            nextP = new Point(watch.p.X, watch.p.Y - 1);
            nextWatch = new MutableCharWatch(nextP, charCheck)
            {
                parent = watch,
                life = watch.life + 1
            };
            GetPath_Inner(nextWatch, a.target, ref a);
            if (GetPath_Inner_IsValidPoint(nextP, ref a)) nextPoints.Add(nextWatch);

            nextP = new Point(watch.p.X, watch.p.Y + 1);
            nextWatch = new MutableCharWatch(nextP, charCheck)
            {
                parent = watch,
                life = watch.life + 1
            };
            GetPath_Inner(nextWatch, a.target, ref a);
            if (GetPath_Inner_IsValidPoint(nextP, ref a)) nextPoints.Add(nextWatch);

            for (int i = 0; i < nextPoints.Count; i++) a.pointWatch.Add(nextPoints[i]);
        }

        static bool GetPath_Inner_IsValidPoint(Point p, ref PathStateLegacy a)
        {
            // A point is valid when it is in bounds and not yet in the watch list, which holds
            // both the non-space grid cells and every cell reached so far.
            return AsciiHelpers.IsInbound(a.width, a.height, p) && !ContainsWatchPoint(a.pointWatch, p);
        }

        static void GetPath_Inner(MutableCharWatch watch, Point target, ref PathState a)
        {
            if (watch.p == target) a.path = watch;
        }
        static void GetPathLegacy_Inner(MutableCharWatch watch, char charCheck, ref PathState a)
        {
            if (a.path != null) return;
            var nextPoints = new List<MutableCharWatch>();

            var nextP = new Point(watch.p.X - 1, watch.p.Y);
            var nextWatch = new MutableCharWatch(nextP, charCheck)
            {
                parent = watch,
                life = watch.life + 1
            };
            GetPath_Inner(nextWatch, a.target, ref a);
            if (GetPath_Inner_IsValidPoint(nextP, ref a))
            {
                nextPoints.Add(nextWatch);
                // Writing _map here is the same as writing _wall, and that is what keeps this cell
                // from being queued again.
                a.char2dArray[nextWatch.y][nextWatch.x] = _map;
            }
            nextP = new Point(watch.p.X + 1, watch.p.Y);
            nextWatch = new MutableCharWatch(nextP, charCheck)
            {
                parent = watch,
                life = watch.life + 1
            };
            GetPath_Inner(nextWatch, a.target, ref a);
            if (GetPath_Inner_IsValidPoint(nextP, ref a))
            {
                nextPoints.Add(nextWatch);
                a.char2dArray[nextWatch.y][nextWatch.x] = _map;
            }
            nextP = new Point(watch.p.X, watch.p.Y - 1);
            nextWatch = new MutableCharWatch(nextP, charCheck)
            {
                parent = watch,
                life = watch.life + 1
            };
            GetPath_Inner(nextWatch, a.target, ref a);
            if (GetPath_Inner_IsValidPoint(nextP, ref a))
            {
                nextPoints.Add(nextWatch);
                a.char2dArray[nextWatch.y][nextWatch.x] = _map;
            }
            nextP = new Point(watch.p.X, watch.p.Y + 1);
            nextWatch = new MutableCharWatch(nextP, charCheck)
            {
                parent = watch,
                life = watch.life + 1
            };
            GetPath_Inner(nextWatch, a.target, ref a);
            if (GetPath_Inner_IsValidPoint(nextP, ref a))
            {
                nextPoints.Add(nextWatch);
                a.char2dArray[nextWatch.y][nextWatch.x] = _start;
            }
            for (int i = 0; i < nextPoints.Count; i++) a.pointWatch.Add(nextPoints[i]);
        }

        static bool GetPath_Inner_IsValidPoint(Point p, ref PathState a)
        {
            // Only the _wall character blocks; any other character, including space, is passable.
            return AsciiHelpers.IsInbound(a.width, a.height, p) && a.char2dArray[p.Y][p.X] != _wall;
        }

        #endregion
    }
    public class MutableCharWatch
    {
        public MutableCharWatch(Point _p, char _c, int _life = 0)
        {
            p = _p;
            c = _c;
            life = _life;
        }

        public MutableCharWatch(int x, int y, char _c, int _life = 0)
        {
            this.p = new Point(x, y);
            c = _c;
            life = _life;
        }

        /// <summary>
        /// x and y are the stored coordinates, and p is a view over them: the getter returns a new
        /// Point each time, and setting p overwrites both fields.
        /// </summary>
        public int x = 0, y = 0;
        public char c;
        /// <summary>
        /// Number of steps from the search start; the start node keeps the default of 0.
        /// </summary>
        public int life;
        /// <summary>
        /// The node this one was reached from. It is null on the start node, which ends the walk
        /// back in GetPath.
        /// </summary>
        public MutableCharWatch parent;
        public Point p {
            get
            {
                return new Point(x, y);
            }
            set
            {
                x = value.X;
                y = value.Y;
            }
        }
    }
}
