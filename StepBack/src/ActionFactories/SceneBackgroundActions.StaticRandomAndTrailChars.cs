/*
 * Advances two background effects drawn onto a CharLayer. updateStaticRandom decays every cell's
 * block character by one step, then rotates each of a.points by a.angle about X and then Y, plots
 * the results as half blocks and advances the angle for the next call. trailChars grows a trail
 * from one watched cell into its four neighbours that are in bounds and not yet watched, recording
 * them in the shared pointWatch list. createPoint builds a dynamic point with random size and
 * velocity.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    internal partial class SceneBackgroundActions
    {
        private static void updateStaticRandom(ref BattleFirmwareUnluckyState a)
        {
            char[][] raster = a.WorkLayer.GetRaster();

            for (int r = 0; r < a.WorkLayer.Height; r++)
            {
                for (int c = 0; c < a.WorkLayer.Width; c++)
                {
                    char cellChar = raster[r][c];
                    char set = ' ';
                    // Drawn for every cell, even when the character doesn't use it; Next(100)
                    // gives 0 to 99.
                    int rand = Globals.IntemporalRandom.Next(100);

                    // The decay chain runs from half blocks to ▓, then ▒, then ░, then space; any
                    // other character, space included, becomes space.
                    switch (cellChar)
                    {
                        case '▀':
                        case '▄': set = '▓'; break;
                        case '▓': set = '▒'; break;
                        // rand > 50 holds for 49 of the 100 values, so ▒ lightens slightly less
                        // than half the time.
                        case '▒': set = rand > 50 ? '░' : '▒'; break;
                        // rand < 69 holds for 69 of the 100 values, so ░ clears about 69% of the
                        // time.
                        case '░': set = rand < 69 ? ' ' : '░'; break;
                    }

                    a.WorkLayer.WriteChar(set, c, r);
                }
            }

            List<dynamic> cameraPositions = new List<dynamic>();

            for (int i = 0; i < a.points.Count; i++)
            {
                dynamic cameraPos = RotateX(a.points[i], a.angle);

                cameraPos = RotatePointAroundYAxis(cameraPos, a.angle);

                cameraPositions.Add(cameraPos);
            }


            for (int s = 0; s < cameraPositions.Count; s++)
            {
                // Scales by 30 and offsets to (60, 30); for example, x = 0.5 gives 30 * 0.5 + 60 =
                // 75.
                DrawHalfBlock((int)Convert.ToInt32(30 * cameraPositions[s].x + 60), (int)Convert.ToInt32(30 * cameraPositions[s].y + 30), ref a);
            }

            // Persists on the state, so each call turns the points a further 0.02.
            a.angle += 0.02;
        }
        private static void trailChars(MutableCharWatch watch, char charCheck, int lifetime, ref TrailCharsState a)
        {
            List<MutableCharWatch> newWatches = new List<MutableCharWatch>();
            Point doubleLeft = new Point(watch.p.X - 1, watch.p.Y);
            if (trailChars_CheckIfValidWriteToTrailChar(doubleLeft, ref a)) newWatches.Add(new MutableCharWatch(doubleLeft, charCheck, lifetime));

            Point doubleRight = new Point(watch.p.X + 1, watch.p.Y);
            if (trailChars_CheckIfValidWriteToTrailChar(doubleRight, ref a)) newWatches.Add(new MutableCharWatch(doubleRight, charCheck, lifetime));

            Point blockUp = new Point(watch.p.X, watch.p.Y - 1);
            if (trailChars_CheckIfValidWriteToTrailChar(blockUp, ref a)) newWatches.Add(new MutableCharWatch(blockUp, charCheck, lifetime));

            Point blockDown = new Point(watch.p.X, watch.p.Y + 1);
            if (trailChars_CheckIfValidWriteToTrailChar(blockDown, ref a)) newWatches.Add(new MutableCharWatch(blockDown, charCheck, lifetime));

            if (newWatches.Count > 0)
            {
                foreach (MutableCharWatch w in newWatches)
                {
                    // Adding each neighbour to pointWatch makes later checks reject it, so the
                    // trail never revisits a cell.
                    a.pointWatch.Add(w);
                    a.WorkLayer.WriteChar(w.c, w.p);
                }
            }
        }
        private static bool trailChars_CheckIfValidWriteToTrailChar(Point p, ref TrailCharsState a)
        {
            if (!a.pck.Raster.IsInbound(p)) return false;
            // Cells that are already watched are refused, which stops the spread from looping back
            // on itself.
            if (PathFinding.ContainsPoint(a.pointWatch, p)) return false;

            return true;
        }
        internal static object createPoint(double x, double y)
        {
            dynamic point = JS.Object();
            point.x = x;
            point.y = y;
            point.size = JS.random() * 5 + 1;
            // If random returns values in [0, 1), this gives a speed in [-0.09375, 0.09375).
            point.speedX = (JS.random() * 3 - 1.5) / 16;
            point.speedY = (JS.random() * 3 - 1.5) / 16;
            return point;
        }

        /// <summary>
        /// State that the helpers of this piece share by ref.
        /// </summary>
        internal class TrailCharsState
        {
            public List<MutableCharWatch> pointWatch;
            public StepBack.Rendering.CharLayer WorkLayer;
            public dynamic pck;
        }
    }
}
