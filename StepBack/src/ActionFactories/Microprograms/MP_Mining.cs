/*
 * A mining minigame: Init builds a 40x16 character layer and takes the press target from the
 * execution context's damage. On its first frame ProcessFrame builds a random, branching crack
 * path of points from the layer's centre. Each frame it clears the layer and shades the first
 * `result` points of that path, then handles input. Each accepted Enter adds stepValue to result
 * and starts a cooldown. When the whole path is revealed or the target is reached, result becomes
 * 999999 and ProcessResult copies it into damage; Backspace ends the game with damage 0.
 */
using System.Drawing;
using StepBack.WorldEmulator;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using System.Numerics;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Ceras;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_Mining : Microprogram
    {
        public override int boxSizeX => 40;
        public override int boxSizeY => 16;

        /// <summary>
        /// Number of Enter presses needed to finish. Init overwrites this default with the
        /// execution context's damage, and -1 turns the limit off so that only the path length ends
        /// the game.
        /// </summary>
        long target = 13;

        /// <summary>
        /// Amount each accepted Enter press adds to result; result also counts how many path points
        /// are shaded, so each press reveals up to 69 more points.
        /// </summary>
        int stepValue = 69;

        /// <summary>
        /// Branching parameters for building the path. It is passed by ref so that every recursive
        /// call of AnimateFromMid draws on one shared doableBranches budget.
        /// </summary>
        struct SimulationConfig
        {
            public int midPointX;
            public int midPointY;
            public int doableBranchesDefault;
            public int doableBranches;
        }

        public override bool isExecuting => _isExecuting;
        bool _isExecuting = false;

        OperationExecutionContext executionContext = null;
        ScenePackage scene = null;

        Raster localRaster = null;
        CharLayer WorkLayer = null;


        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();
            // The starting damage becomes the press target, and ProcessResult later writes damage
            // back, so the same field is both input and output.
            target = ocx.ctx_ExecutionContext.damage;
        }

        /// <summary>
        /// Frames that must pass between accepted Enter presses; ProcessFrame lowers cooldown by
        /// one per frame and Enter is ignored until it reaches zero.
        /// </summary>
        int cooldownDefault = 9;
        int cooldown = 0;




        /// <summary>
        /// Built once, on the first frame, and kept for the whole run so the path does not change
        /// while it is being revealed.
        /// </summary>
        CharAnimatedParticle particle = null;
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting)
            {
                // The layer is cleared every frame and the shading is rebuilt from scratch, so a
                // cell's shade depends on how often it appears among the first result points.
                WorkLayer.FillLayer(' ');
                SimulationConfig cfg = new SimulationConfig();
                cfg.midPointX = WorkLayer.Width / 2;
                cfg.midPointY = WorkLayer.Height / 2;
                cfg.doableBranchesDefault = 666;
                // 597 out of 666 gives each point about a 90% chance of branching at first. Every
                // branch lowers the budget, so the odds fall and recursion stops once the budget
                // reaches zero.
                cfg.doableBranches = cfg.doableBranchesDefault - 69;



                if (particle == null)
                {
                    particle = AnimateFromMid(ref cfg);
                }



                // result is nullable; while it is null the lifted comparison is false and nothing
                // is drawn. Path points repeat, so a repeated point deepens the same cell.
                for (int i = 0; i < executionContext.result && i < particle.animationPoints.Count; i++)
                {
                    var point = particle.animationPoints[i];

                    // End points can fall off the layer; for example, midpoint row 8 with a
                    // vertical offset of -11 gives row -3. Such points are skipped.
                    if (point.X >= 0 && point.X < WorkLayer.Width && point.Y >= 0 && point.Y < WorkLayer.Height)
                    {
                        var matrix = WorkLayer.GetRaster();
                        var c = matrix[point.Y][point.X];

                        // Three-step shading: blank becomes light, light becomes medium, and
                        // medium or dark becomes dark. Any other character is written back
                        // unchanged.
                        switch (c)
                        {
                            case ' ':
                                c = '░';
                                break;
                            case '░':
                                c = '▒';
                                break;
                            case '▒':
                            case '▓':
                                c = '▓';
                                break;
                        }
                        WorkLayer.WriteChar(c, point);
                    }
                }
                if (cooldown > 0)
                    cooldown--;

                // Input is handled after drawing, so a press made on this frame shows on the next
                // one.
                SendKey(scene);
            }
            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Builds the point list recursively. Each point of the main line is followed by the whole
        /// point list of any branch spawned at it, so branch points are mixed into the order in
        /// which points are revealed.
        /// </summary>
        static CharAnimatedParticle AnimateFromMid(ref SimulationConfig cfg, int beginX = -1, int beginY = -1)
        {
            if (beginX == -1) beginX = cfg.midPointX;
            if (beginY == -1) beginY = cfg.midPointY;

            var particle = new CharAnimatedParticle();
            particle.c = '░';

            // Next(10, 20) gives 10 to 19 frames, so each line holds 11 to 20 points.
            var frms = Globals.IntemporalRandom.Next(10, 20);


            // Offsets start in -16..15 and -8..7 and are then pushed at least 3 cells away from
            // zero: dX becomes -19..-3 or 4..18, and dY becomes -11..-3 or 4..10. Zero maps to -3.
            var dX = Globals.IntemporalRandom.Next(32) - 16;
            var dY = Globals.IntemporalRandom.Next(16) - 8;

            if (dX > 0) dX += 3;
            else dX -= 3;

            if (dY > 0) dY += 3;
            else dY -= 3;

            // beginX and beginY only shift the end point. The interpolated line itself starts at
            // cfg's midpoint on every call, branches included.
            var endX = beginX + dX;
            var endY = beginY + dY;


            var points = GetInterpolation(frms, new Point(cfg.midPointX, cfg.midPointY), new Point(endX, endY));

            var finalList = new List<Point>();

            foreach (var p in points)
            {
                finalList.Add(p);
                // odds is drawn from 0..665 and compared with the shared, shrinking budget. The
                // decrement happens before recursing, so nested calls see the lower count.
                var odds = Globals.IntemporalRandom.Next(0, cfg.doableBranchesDefault);
                if (odds < cfg.doableBranches)
                {
                    int act_x = p.X;
                    int act_y = p.Y;
                    cfg.doableBranches--;
                    var rcx = AnimateFromMid(ref cfg,act_x, act_y);
                    finalList.AddRange(rcx.animationPoints);
                }
            }

            particle.animationPoints = finalList;

            return particle;
        }

        /// <summary>
        /// Returns frames + 1 points: the start, frames - 1 evenly spaced points with coordinates
        /// truncated toward zero, then the end. Example: 4 frames from (0,0) to (8,-6) gives steps
        /// of 2 and -1.5 and the points (0,0), (2,-1), (4,-3), (6,-4), (8,-6). With 0 or 1 frames
        /// the loop does not run and only the two endpoints are returned.
        /// </summary>
        internal static List<Point> GetInterpolation(int frames, Point startPoint, Point endPoint)
        {
            List<Point> l = new List<Point>();

            int dX = endPoint.X - startPoint.X;
            int dY = endPoint.Y - startPoint.Y;

            var stepX = dX / (double)frames;
            var stepY = dY / (double)frames;

            l.Add(startPoint);
            for (int i = 1; i < frames; i++)
            {
                var x = startPoint.X + (stepX * i);
                var y = startPoint.Y + (stepY * i);

                Point p = new Point((int)x, (int)y);

                l.Add(p);
            }
            l.Add(endPoint);
            return l;
        }




        /// <summary>
        /// Handles one key per call and always clears fn_input afterwards, so each press is acted
        /// on once. It relies on ProcessFrame having built particle first.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            if (scene.fn_input != null)
            {
                switch (scene.fn_input)
                {
                    case ConsoleKey.Enter:

                        // A press made during the cooldown is dropped, not queued, because
                        // fn_input is still cleared below.
                        if (cooldown < 1)
                        {
                            if (executionContext.result == null)
                                executionContext.result = 0;
                            executionContext.result += stepValue;
                            SfxLogic.FireSfx("Mine");
                            cooldown = cooldownDefault;

                            // There are two ways to finish: every path point revealed, or target
                            // presses made. With target 13 the second needs a result of 897,
                            // reached on the 13th press. A 500-point path would finish on the 8th
                            // press, at 552. Either way result is set to 999999, which
                            // ProcessResult copies into damage.
                            if (executionContext.result >= particle.animationPoints.Count)
                            {
                                executionContext.result = 999999;
                                _isExecuting = false;
                                ProcessResult();
                                particle.animationPoints.Clear();
                                // hit the iteration limit
                            }
                            else if (target != -1 && executionContext.result >= (target * stepValue))
                            {
                                executionContext.result = 999999;
                                _isExecuting = false;
                                ProcessResult();
                                particle.animationPoints.Clear();
                            }
                        }
                        break;

                    // Backspace abandons the game: a result of 0 makes ProcessResult set damage to
                    // 0.
                    case ConsoleKey.Backspace:
                        _isExecuting = false;
                        executionContext.result = 0;
                        ProcessResult();
                        particle.animationPoints.Clear();
                        break;

                    case ConsoleKey.DownArrow:
                    case ConsoleKey.UpArrow:
                    case ConsoleKey.LeftArrow:
                    case ConsoleKey.RightArrow:
                        break;
                }
            }
            scene.fn_input = null;
        }



        /// <summary>
        /// Maps the outcome to damage: a null or 0 result gives 0, and any other value is copied as
        /// it is.
        /// </summary>
        public override void ProcessResult()
        {
            switch (executionContext.result)
            {
                case null:
                case 0:
                    executionContext.damage = 0;
                    break;
                default:
                    executionContext.damage = (long)executionContext.result;
                    break;
            }
        }
    }
}
