/*
 * Draws random character-based background effects for a scene: scattered glyph blocks, light lines
 * that span the whole area, a wandering worm, scrolling matrix lanes, bullet trails that spread or
 * wrap, and randomized sine points. Each helper takes a small state object by ref, holding its
 * target CharLayer and a dynamic pck whose Raster supplies the bounds. The bullet helpers treat
 * '¶' in a char map as an open cell. The worm and bullet steps append each cell they place to the
 * shared pointWatch list and write it to the layer. IntemporalRandom supplies the randomness,
 * except for the sine points, which use random().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using StepBack.Models;
using StepBack.Rendering;
using System.Runtime.InteropServices;
using StepBack.Helpers;
using static StepBack.Helpers.JS;
using static StepBack.Globals;
using System.Dynamic;
using Microsoft.CSharp.RuntimeBinder;
using Math = System.Math;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;

namespace StepBack.ActionFactories
{
    partial class SceneBackgroundActions
    {

        static void Blocks(ref BlocksState state)
        {
            int blockNum;
            string str;
            Glyph curGlyph;
            Point s;
            int pos = state.shift;
            state.shift += 1;
            // The draw sets the block count: below 10 means one block, otherwise the draw minus
            // 10. So 12 gives 2 blocks, and 10 gives 0, in which case nothing is written.
            blockNum = IntemporalRandom.Next(1, 15);
            if (blockNum < 10) blockNum = 1;
            else blockNum -= 10;
            str = GlyphMachine.RandomGlyph();
            curGlyph = new Glyph(str);
            // The random draw is shifted 50 left and 20 up, so the start point may lie before the
            // layer's origin.
            s = new Point(IntemporalRandom.Next(180) - 50, IntemporalRandom.Next(60) - 20); 
            for (int i = 0; i < blockNum; i++)
            {
                // Before each glyph copy, 50 '¶' marks go onto random raster cells, so the junk
                // grows with the block count.
                for (int l = 0; l < 50; l++)
                {
                    int rndXl = IntemporalRandom.Next(state.pck.Raster.Width);
                    int rndYl = IntemporalRandom.Next(state.pck.Raster.Height);
                    state.junkLayer.WriteChar('¶', rndXl, rndYl);
                }
                // Each copy moves one cell down and right per block, stacking the same glyph
                // diagonally.
                var pointOff = new Point(s.X + i, s.Y + i);
                state.junkLayer.DrawGlyph(curGlyph, pointOff);
            }
        }

        static void LightLines(char c, ref LightLinesState o, ref LightLinesBlockState blok)
        {
            int r1 = IntemporalRandom.Next(100);
            bool vert = false;
            // A draw above 50 gives a vertical line; any other draw gives a horizontal one.
            if (r1 > 50) vert = true;
            if (vert)
            {
                int xx = IntemporalRandom.Next(blok.width);
                // A vertical line is built as blok.height rows of one char each and written from
                // the top of a random column.
                char[][] glyphs = new char[blok.height][];
                for (int i = 0; i < blok.height; i++) glyphs[i] = new char[] { c };
                o.BackFillLayer.WriteText(glyphs, new Point(xx, 0));
            }
            else
            {
                int yy = IntemporalRandom.Next(blok.height);
                // A horizontal line fills the whole block width on one random row, starting at x
                // 0.
                char[] chars = new char[blok.width];
                for (int i = 0; i < blok.width; i++) chars[i] = c;
                o.BackFillLayer.WriteLine(chars, new Point(0, yy));
            }
        }

        static void WormsStep(MutableCharWatch watch, ref WormsState state)
        {
            // Candidates are the four orthogonal neighbors that are inside the raster and not yet
            // in pointWatch, so the worm never re-enters a cell it has occupied.
            List<MutableCharWatch> world = new List<MutableCharWatch>();
            Point p1 = new Point(watch.p.X - 1, watch.p.Y);
            if (IsFreeWormCell(p1, ref state))
                world.Add(new MutableCharWatch(p1, '▓', 0));
            Point p2 = new Point(watch.p.X + 1, watch.p.Y);
            if (IsFreeWormCell(p2, ref state))
                world.Add(new MutableCharWatch(p2, '▓', 0));
            Point p3 = new Point(watch.p.X, watch.p.Y - 1);
            if (IsFreeWormCell(p3, ref state))
                world.Add(new MutableCharWatch(p3, '▓', 0));
            Point p4 = new Point(watch.p.X, watch.p.Y + 1);
            if (IsFreeWormCell(p4, ref state))
                world.Add(new MutableCharWatch(p4, '▓', 0));
            // If all four neighbors are taken the worm is stuck and the call changes nothing;
            // otherwise one candidate is picked at random, recorded, and drawn as '▓' with
            // lifetime 0.
            if (world.Count > 0)
            {
                MutableCharWatch newPoint = world[IntemporalRandom.Next(world.Count)];
                state.pointWatch.Add(newPoint);
                state.WormsLayer.WriteChar(newPoint.c, newPoint.p);
            }
        }

        static bool IsFreeWormCell(Point p, ref WormsState state)
        {
            return state.pck.Raster.IsInbound(p) && !PathFinding.ContainsPoint(state.pointWatch, p);
        }

        static void MatrixShift(ref MatrixLanesState state)
        {
            int sss = state.shifts;
            // The counter advances once per call. The primary lanes always scroll, and the second
            // set scrolls only when flipflip is true, drawing from a fixed pool of '.' and spaces.
            state.shifts += 1;
            CreateMatrixIntChars(state.lanes, state.initLine, ref state);
            if (state.flipflip) CreateMatrixIntChars(state.lanes2, ".   ", ref state);
        }

        static void CreateMatrixIntChars(Queue<char>[] providedLanes, string line, ref MatrixLanesState state)
        {
            // One lane index is drawn against the raster height. If there are fewer lanes than
            // rows, a draw past the last lane leaves every lane with only '¶' this tick.
            int modulus = IntemporalRandom.Next(state.pck.Raster.Height);
            for (int i = 0; i < providedLanes.Length; i++)
            {
                Queue<char> currentLane = providedLanes[i];
                // Only the drawn lane gets a random char from line; every other lane gets the '¶'
                // filler.
                if (i == modulus)
                {
                    int charIndex = IntemporalRandom.Next(line.Length);
                    char pickedChar = line[charIndex];
                    currentLane.Enqueue(pickedChar);
                }
                else currentLane.Enqueue('¶');

                // Enqueue followed by Dequeue keeps each lane's length fixed and scrolls it by
                // one, e.g. 'a','b','c' becomes 'b','c','x'.
                currentLane.Dequeue();
            }

        }

        static void BulletPath(MutableCharWatch watch, char charCheck, int lifetime, char[][] mapRef, ref BulletSpreadState state)
        {
            // Candidates are the orthogonal neighbors that are in bounds and whose mapRef cell is
            // '¶'; each one inherits charCheck and lifetime.
            List<MutableCharWatch> world = new List<MutableCharWatch>();
            Point p1 = new Point(watch.p.X - 1, watch.p.Y);
            if (CanSpreadTo(p1, mapRef, ref state))
                world.Add(new MutableCharWatch(p1, charCheck, lifetime));
            Point p2 = new Point(watch.p.X + 1, watch.p.Y);
            if (CanSpreadTo(p2, mapRef, ref state))
                world.Add(new MutableCharWatch(p2, charCheck, lifetime));
            Point p3 = new Point(watch.p.X, watch.p.Y - 1);
            if (CanSpreadTo(p3, mapRef, ref state))
                world.Add(new MutableCharWatch(p3, charCheck, lifetime));
            Point p4 = new Point(watch.p.X, watch.p.Y + 1);
            if (CanSpreadTo(p4, mapRef, ref state))
                world.Add(new MutableCharWatch(p4, charCheck, lifetime));
            if (world.Count > 0)
            {
                foreach (var item in world)
                {
                    int wt = IntemporalRandom.Next(100);
                    // Each candidate is kept on its own only on a draw above 40, so one call can
                    // add anywhere from zero to four cells.
                    if (wt > 40)
                    {
                        state.pointWatch.Add(item);
                        state.WorkLayer.WriteChar(item.c, item.p);
                    }
                }
            }
        }

        static bool CanSpreadTo(Point p, char[][] mapRef, ref BulletSpreadState state)
        {
            // The bounds test must come first, so that mapRef, indexed row first as [Y][X], is
            // never read outside the raster.
            return state.pck.Raster.IsInbound(p) && mapRef[p.Y][p.X] == '¶';
        }

        static void BulletStep(MutableCharWatch watch, char charCheck, int lifetime, char[][] mapRef, ref EventUnstableState state)
        {
            List<MutableCharWatch> world = new List<MutableCharWatch>();
            Point p1 = new Point(watch.p.X - 1, watch.p.Y);
            // Horizontal moves wrap: stepping left of x 0 lands on the last column, e.g. x 79 for
            // a width of 80.
            if (p1.X < 0) p1 = new Point(state.pck.Raster.Width - 1, p1.Y);
            if (CanStepTo(p1, mapRef, ref state))
                world.Add(new MutableCharWatch(p1, charCheck, lifetime));
            Point p2 = new Point(watch.p.X + 1, watch.p.Y);
            // Stepping past the last column wraps to x 0.
            if (!(p2.X < state.pck.Raster.Width)) p2 = new Point(0, p2.Y);
            if (CanStepTo(p2, mapRef, ref state))
                world.Add(new MutableCharWatch(p2, charCheck, lifetime));
            // There is no upward neighbor; a step below the bottom row wraps to y 0.
            Point p4 = new Point(watch.p.X, watch.p.Y + 1);
            if (!(p4.Y < state.pck.Raster.Height)) p4 = new Point(p4.X, 0);
            if (CanStepTo(p4, mapRef, ref state))
                world.Add(new MutableCharWatch(p4, charCheck, lifetime));
            if (world.Count > 0)
            {
                foreach (var item in world)
                {
                    // Unlike BulletPath, every open neighbor is taken, so a step can branch into
                    // up to three cells.
                    state.pointWatch.Add(item);
                    state.WorkLayer.WriteChar(item.c, item.p);
                }
            }
        }

        static bool CanStepTo(Point p, char[][] mapRef, ref EventUnstableState state)
        {
            return state.pck.Raster.IsInbound(p) && mapRef[p.Y][p.X] == '¶';
        }

        static dynamic MakeRandomSineAudioPoint([Optional][DefaultParameterValue(false)] bool randX, ref BattleFirmwareNeutralState state)
        {
            // The three draws are independent: if each random() returned 0.5, ampRand would be 2,
            // freqRand 20 and speedRand 0.1.
            double ampRand = (random() * 2) + 1;
            double freqRand = (random() * 20) + 10;
            double speedRand = (random() * 0.10) + 0.05;
            dynamic P = new ExpandoObject();
            // With randX the point starts anywhere across the width; without it, at the right edge
            // cw.
            if (randX) P.x = state.cw * random();
            else P.x = state.cw;
            // ch / 2 is integer division, so a height of 25 puts the point on row 12.
            P.y = state.ch / 2;
            P.c = state.combo.PickOne();
            // The draws are assigned crosswise: speed from ampRand, amplitude from freqRand,
            // frequency from speedRand. With the 0.5 example, speed is about 0.743, amplitude 13.8
            // and frequency 0.042.
            P.speed = ampRand / 2.69;
            P.amplitude = freqRand * 0.69;
            P.frequency = speedRand * 0.42;
            return P;
        }








        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BlocksState
        {
            /// <summary>
            /// Goes up by one on every Blocks call.
            /// </summary>
            public dynamic shift;
            /// <summary>
            /// Read dynamically; its Raster must expose Width and Height.
            /// </summary>
            public dynamic pck;
            public CharLayer junkLayer;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class LightLinesState
        {
            public CharLayer BackFillLayer;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class LightLinesBlockState
        {
            /// <summary>
            /// Used both as a random bound and as array lengths, so it must resolve to an integer
            /// at run time.
            /// </summary>
            public dynamic width;
            public dynamic height;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class WormsState
        {
            /// <summary>
            /// Every cell the worm has occupied; it also serves as the occupancy test for the next
            /// step.
            /// </summary>
            public List<MutableCharWatch> pointWatch;
            public CharLayer WormsLayer;
            public dynamic pck;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class MatrixLanesState
        {
            public dynamic shifts;
            /// <summary>
            /// Must hold a Queue&lt;char&gt;[] at run time, because it is passed to
            /// CreateMatrixIntChars.
            /// </summary>
            public dynamic lanes;
            public dynamic initLine;
            /// <summary>
            /// Used as a condition, so it must be a bool at run time.
            /// </summary>
            public dynamic flipflip;
            public dynamic lanes2;
            public dynamic pck;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BulletSpreadState
        {
            /// <summary>
            /// Receives each kept spread cell; it is not consulted when choosing cells, so mapRef
            /// alone decides which cells are open.
            /// </summary>
            public List<MutableCharWatch> pointWatch;
            public CharLayer WorkLayer;
            public dynamic pck;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class EventUnstableState
        {
            public dynamic pck;
            public List<MutableCharWatch> pointWatch;
            public CharLayer WorkLayer;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class BattleFirmwareNeutralState
        {
            /// <summary>
            /// Width and height used to place the sine points.
            /// </summary>
            public int cw;
            public int ch;
            /// <summary>
            /// PickOne chooses each point's char from this string.
            /// </summary>
            public string combo;
            public CharLayer WorkLayer;
            public char trail;
            public List<dynamic> pixels;
        }
    }

}
