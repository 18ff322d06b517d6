using System;
using System.Collections.Generic;
using System.Drawing;
using StepBack.ActionFactories.Microprograms;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.Assets.Microprograms.Interaction
{
    /// <summary>
    /// Movement shared by the cavern runners. The room is the raster of the runner's world layer
    /// (virtualWorkLayer when it has one, WorkLayer otherwise) and the character is the '@' in it.
    /// Each tick: TickPhysics, then the horizontal step and its collisions, then the vertical step
    /// and its collisions.
    /// </summary>
    public static class RunnerCommon
    {
        /// <summary>
        /// The runner that last started, read by backgrounds, triggers and enemies.
        /// </summary>
        public static CavernMicroprogram mpRef = null;

        const double Gravity = 0.25;
        const double MaxFall = 1.0;
        const double JumpVelocity = -1.5;
        const double ConveyorPush = -0.5;

        /// <summary>
        /// Pickups and markers: walked through and erased (the runners' MoveCharacter lists).
        /// </summary>
        const string Pickups = "*+$%.░♦♥♣♠§♫ⁿ°☼☻";
        /// <summary>
        /// Spikes and enemies: touching one ends the run.
        /// </summary>
        const string Deadly = "▲↕↔☺ΣαßΓπ";
        const string Slopes = "/\\";

        static CharLayer WorldLayer(CavernMicroprogram mp) => mp.virtualWorkLayer ?? mp.WorkLayer;

        static char CharAt(CavernMicroprogram mp, Point p)
        {
            var r = mp.raster;
            if (p.Y < 0 || p.Y >= r.Length || p.X < 0 || p.X >= r[p.Y].Length) return ' ';
            return r[p.Y][p.X];
        }

        static bool InRoom(CavernMicroprogram mp, Point p) => p.Y >= 0 && p.Y < mp.raster.Length && p.X >= 0 && p.X < mp.raster[p.Y].Length;

        static bool IsSolid(char c) => c != ' ' && c != '@' && c != '‼' && !Pickups.Contains(c) && !Deadly.Contains(c);

        static bool OnGround(CavernMicroprogram mp, Point pos) => IsSolid(CharAt(mp, new Point(pos.X, pos.Y + 1)));

        /// <summary>
        /// First cell holding the character glyph, row by row; (-1, -1) when there is none.
        /// </summary>
        public static Point getCurrentPos(CavernMicroprogram mp, char character = '@')
        {
            var r = mp.raster ?? WorldLayer(mp).GetRaster();
            for (int y = 0; y < r.Length; y++)
                for (int x = 0; x < r[y].Length; x++)
                    if (r[y][x] == character) return new Point(x, y);
            return new Point(-1, -1);
        }

        /// <summary>
        /// Gravity, jump requests and the decay of dashes and pushes. A jump needs ground under the
        /// character unless it is forced; in the air the request starts a dash once per landing.
        /// </summary>
        public static void TickPhysics(CavernMicroprogram mp)
        {
            var pos = mp.CharacterPos;
            bool grounded = OnGround(mp, pos);
            if (grounded && mp.velocityY >= 0) mp.canUseAltAction = true;

            if (mp.requestJump || mp.forceRequestJump)
            {
                if (grounded || mp.forceRequestJump)
                {
                    mp.velocityY = JumpVelocity;
                    SfxLogic.FireSfx("Jump");
                }
                else if (mp.canUseAltAction)
                {
                    mp.canUseAltAction = false;
                    mp.inDash = true;
                    mp.velocityX = mp.velocityY = mp.pushX = mp.pushY = 0;
                }
                mp.requestJump = false;
                mp.forceRequestJump = false;
            }

            if (mp.tempNoGravity > 0) mp.tempNoGravity--;
            else if (!grounded || mp.velocityY < 0) mp.velocityY = Math.Min(mp.velocityY + Gravity, MaxFall);

            int dir = mp.lastDirection == Direction.LEFT ? -1 : mp.lastDirection == Direction.RIGHT ? 1 : 0;
            if (Math.Abs(mp.velocityX) > 1) mp.velocityX *= 0.6;
            else mp.velocityX = dir;

            mp.pushX = Math.Abs(mp.pushX) < 0.25 ? 0 : mp.pushX * 0.5;
            mp.pushY = Math.Abs(mp.pushY) < 0.25 ? 0 : mp.pushY * 0.5;
        }

        static int Cells(double v) => (int)Math.Round(v, MidpointRounding.AwayFromZero);

        public static Point getNewHorizontalPos(Point pos, CavernMicroprogram mp) => new Point(pos.X + Cells(mp.velocityX + mp.pushX), pos.Y);

        /// <summary>
        /// Starts from where the horizontal step really left the character, not from the point
        /// it aimed at.
        /// </summary>
        public static Point getNewVerticalPos(Point pos, CavernMicroprogram mp)
        {
            var cur = getCurrentPos(mp);
            if (cur.X < 0) cur = pos;
            return new Point(cur.X, cur.Y + Cells(mp.velocityY + mp.pushY));
        }

        public static void TickCollisionsHorizontal(Point newPos, CavernMicroprogram mp)
        {
            var cur = getCurrentPos(mp);
            if (cur.X < 0) return;
            int dir = Math.Sign(newPos.X - cur.X);
            while (cur.X != newPos.X)
            {
                var next = new Point(cur.X + dir, cur.Y);
                if (!InRoom(mp, next)) break;
                char c = CharAt(mp, next);
                if (IsSolid(c))
                {
                    // A slope lifts the character one row when the cell above it is free.
                    var up = new Point(next.X, next.Y - 1);
                    if (Slopes.Contains(c) && InRoom(mp, up) && !IsSolid(CharAt(mp, up))) next = up;
                    else
                    {
                        mp.velocityX = 0;
                        mp.pushX = 0;
                        break;
                    }
                }
                if (!Step(mp, cur, next)) return;
                cur = next;
            }
            // A treadmill under the character pushes it back.
            if (CharAt(mp, new Point(cur.X, cur.Y + 1)) == '▓')
            {
                mp.pushX += ConveyorPush;
                mp.pushed = true;
            }
        }

        public static void TickCollisionsVertical(Point newPos, CavernMicroprogram mp)
        {
            var cur = getCurrentPos(mp);
            if (cur.X < 0) return;
            int dir = Math.Sign(newPos.Y - cur.Y);
            while (cur.Y != newPos.Y)
            {
                var next = new Point(cur.X, cur.Y + dir);
                if (!InRoom(mp, next)) break;
                if (IsSolid(CharAt(mp, next)))
                {
                    // Landing restores the dash; a ceiling only stops the rise.
                    if (dir > 0) mp.canUseAltAction = true;
                    mp.velocityY = 0;
                    mp.pushY = 0;
                    break;
                }
                if (!Step(mp, cur, next)) return;
                cur = next;
            }
        }

        /// <summary>
        /// Moves one cell. Hazards end the run (false), coins go to MP_BonusRun.
        /// </summary>
        static bool Step(CavernMicroprogram mp, Point from, Point to)
        {
            char c = CharAt(mp, to);
            if (Deadly.Contains(c))
            {
                if (mp is MP_BonusRun run) run.TriggerDeath();
                else if (mp.ocx.ctx_ExecutionContext.result == null)
                {
                    SfxLogic.FireSfx("TunnelRun_Die");
                    mp.ocx.ctx_ExecutionContext.result = (int)RunnerState.Crashed;
                }
                return false;
            }
            if (c == '.' && mp is MP_BonusRun bonus) bonus.CollectCoin(to);
            MoveCharacter(from, mp, to);
            return true;
        }

        /// <summary>
        /// Writes '@' at newPos and gives back the cell it covered at characterPos. Pickups and
        /// markers are not kept, so they vanish once walked over.
        /// </summary>
        public static void MoveCharacter(Point characterPos, CavernMicroprogram mp, Point newPos)
        {
            var layer = WorldLayer(mp);
            var ch = layer.GetRaster()[newPos.Y][newPos.X];
            layer.WriteChar(mp.holdChar, characterPos);
            layer.WriteChar('@', newPos);
            mp.holdChar = Pickups.Contains(ch) || ch == '@' ? ' ' : ch;
            mp.raster = layer.GetRaster();
        }

        static readonly Random rnd = new Random();

        /// <summary>
        /// Map animation, run every few frames: stars twinkle ('*' and '+' swap) and, when the
        /// payload lets corruption spread, each '░' may take one free neighbouring cell.
        /// </summary>
        public static void CharAnimationPlatformer(CharLayer layer, int width, int height, bool corruptionSpreads)
        {
            var r = layer.GetRaster();
            var spread = new List<Point>();
            for (int y = 0; y < height && y < r.Length; y++)
                for (int x = 0; x < width && x < r[y].Length; x++)
                {
                    if (r[y][x] == '*') r[y][x] = '+';
                    else if (r[y][x] == '+') r[y][x] = '*';
                    else if (corruptionSpreads && r[y][x] == '░' && rnd.Next(8) == 0)
                    {
                        var p = rnd.Next(4) switch { 0 => new Point(x - 1, y), 1 => new Point(x + 1, y), 2 => new Point(x, y - 1), _ => new Point(x, y + 1) };
                        if (p.X >= 0 && p.Y >= 0 && p.X < width && p.Y < height && p.Y < r.Length && p.X < r[p.Y].Length && r[p.Y][p.X] == ' ') spread.Add(p);
                    }
                }
            foreach (var p in spread) r[p.Y][p.X] = '░';
        }

        /// <summary>
        /// Asks the player to confirm leaving the run; true on YES.
        /// </summary>
        public static bool Abort()
        {
            bool confirmed = false;
            SB.RunMicroprogram("MP_YesExecute", ctx_payload: ((Action)(() => confirmed = true), new List<string> { "Leave this run?", "Progress since the last checkpoint is lost." }));
            return confirmed;
        }
    }
}
