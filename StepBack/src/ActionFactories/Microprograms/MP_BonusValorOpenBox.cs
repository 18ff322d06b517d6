/*
 * Runs a timed "open the box" minigame inside a 40x16 character box and grants random loot once
 * the box is open. Init builds the raster, the bordered frame and the press target; the host then
 * calls ProcessFrame once per frame. On the first frame, ProcessFrame grows one branching particle
 * path from the centre; each accepted Enter press reveals 69 more of its points, drawn as shading.
 * When the path is fully revealed or the press target is reached, the box switches to a results
 * phase. That phase rolls spoils and items once, shows them for 33 frames, then ends and writes
 * the outcome into the shared execution context's damage.
 */
using System;
using System.Collections.Generic;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System.Drawing;
using System.Runtime.CompilerServices;
using StepBack.Game;
using StepBack.Game.Items;
using StepBack.Rendering.Midi;

namespace StepBack.ActionFactories.Microprograms
{
    class MP_BonusValorOpenBox : Microprogram
    {

        /// <summary>
        /// Number of accepted presses that opens the box; Init replaces it with the context's
        /// damage, and -1 turns this limit off.
        /// </summary>
        private long target = 13;
        /// <summary>
        /// Points revealed per accepted press, and the multiplier for target, so the default 13
        /// presses open the box at result 897.
        /// </summary>
        private int stepValue = 69;

        private bool _isExecuting = false;

        /// <summary>
        /// Shared context whose result holds the revealed point count and whose damage receives the
        /// outcome in ProcessResult.
        /// </summary>
        private OperationExecutionContext executionContext = null;
        private ScenePackage scene = null;

        private Raster localRaster = null;
        private CharLayer WorkLayer = null;

        /// <summary>
        /// Built once on the first frame; its animationPoints list is depth-first, so each branch's
        /// points follow the point it sprouts from.
        /// </summary>
        private CharAnimatedParticle particle = null;

        public override int boxSizeX => 40;
        public override int boxSizeY => 16;

        /// <summary>
        /// A press sets cooldown to 3 and ProcessFrame lowers it before calling SendKey, so presses
        /// on the next two frames are ignored and the third frame accepts one again.
        /// </summary>
        private int cooldownDefault = 3;
        private int cooldown = 0;

        /// <summary>
        /// True once the box has opened; postframes counts frames spent in that results phase.
        /// </summary>
        private bool post = false;
        private int postframes = 0;

        private int spoils = 0;
        /// <summary>
        /// Rolled on the first results frame only and redrawn from these fields on every later
        /// frame.
        /// </summary>
        private List<ItemEntity> items = null;

        /// <summary>
        /// Bordered box frame that is redrawn each frame until the box opens; Enter presses punch
        /// random holes in it.
        /// </summary>
        private char[][] square = null;

        public override bool isExecuting => _isExecuting;

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            // Init must run before ProcessFrame or SendKey, since both use executionContext,
            // WorkLayer, square and scene without null checks.
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            square =
                AsciiHelpers
                    .GetFilled2dCharArrayWithBorder(boxSizeX, boxSizeY, ' ');

            // A missing or zero damage falls back to 13 presses; any other value, negative ones
            // included, is used as given.
            target = ocx.ctx_ExecutionContext?.damage ?? 0;
            if (target == 0) target = 13;
        
            BloopLogic.FireBloop("239:-674:1:65:1:-299:2:1:5:0:0");
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting)
            {
                // The layer is refilled and redrawn every frame, so the shading below is rebuilt
                // from scratch out of the current result each time.
                WorkLayer.FillLayer();

                if (!post)
                {
                    WorkLayer.WriteText(square, 0, 0);
                    // The prompt is centred in boxSizeX - 2 columns and starts at column 1, which
                    // keeps it inside the border.
                    WorkLayer.WriteText ( StaticExtensions.PadCenter("Press ACTION to Open Box", (boxSizeX - 2)), 1, 2);
                }

                int midPointX = WorkLayer.Width / 2;
                int midPointY = WorkLayer.Height / 2;

                int doableBranchesDefault = 666;
                // The branch budget is 666 - 69 = 597; MakeStep captures this local and spends one
                // unit per branch, which bounds the recursion.
                int doableBranches = doableBranchesDefault - 69;

                // Generate a single 7chunk
                if (particle == null)
                {
                    // Only the first frame builds the path, so the branch budget reset by each
                    // later frame goes unused.
                    particle = MakeStep();
                }

                // Draws the first min(point count, result) points, with a null result counting as
                // 0. After the box opens, result is 999999 but the list has been cleared, so
                // nothing is drawn.
                for (int i = 0; i < particle.animationPoints.Count && i < (executionContext.result ?? 0); i++)
                {
                    Point cell = particle.animationPoints[i];
                    if (
                            cell.X >= 0 && cell.X < WorkLayer.Width
                            &&
                            cell.Y >= 0 && cell.Y < WorkLayer.Height
                        )
                    {
                        var existing = WorkLayer.GetRaster();
                        char current = existing[cell.Y][cell.X];

                        // Each visit darkens a cell one step along space, ░, ▒, ▓, and ▓ stays ▓.
                        // A point listed three times therefore shows ▒ over a blank cell. Border
                        // and text characters fall through unchanged.
                        switch(current)
                        {
                            case ' ':
                                current = '░';
                            break;
                            case '░':
                                current = '▒';
                                break;
                            case '▓':
                            case '▒':
                                current = '▓';
                                break;
                        }
                        WorkLayer.WriteChar(current, cell);
                    }
                }

                // The cooldown drops before SendKey runs this frame, so its count is measured in
                // frames.
                if (cooldown > 0) cooldown--;

                if (post)
                {
                    // The results phase runs once for postframes 0. Spoils are added and items are
                    // handed over a single time, however many frames the phase lasts.
                    if (postframes == 0)
                    {
                        // One of the 16 listed amounts is picked, then passed through Shake; 25,
                        // 50, 69 and 80 appear more than once, so they come up more often.
                        spoils = StaticExtensions
                            .Shake(
                                    StaticExtensions.PickOne(
                                            new[] {
                                                100, 25, 80, 250, 150, 42, 50, 69, 10,
                                                25,80,25,15,33,50,69
                                            })
                                   );
                        // Every entry goes to MaybeOne with the same value 4. The elements of the
                        // first sixteen Shard entries are rolled from Next(7) here, while this
                        // argument list is built, whatever MaybeOne later returns.
                        items = DistributionItems
                                         .CompileToItems(
                                                DistributionItems.MaybeOne(4, ItemTemplates.Branch),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Branch),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Branch),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Vial),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Vial),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Vial),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Vial),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Vial),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Sword),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Sword),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Sword),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Apple),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Apple),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Apple),
                                                DistributionItems.MaybeOne(4, ItemTemplates.BranchStick),
                                                DistributionItems.MaybeOne(4, ItemTemplates.BranchStick),
                                                DistributionItems.MaybeOne(4, ItemTemplates.BranchStick),
                                                DistributionItems.MaybeOne(4, ItemTemplates.PotionJug),
                                                DistributionItems.MaybeOne(4, ItemTemplates.PotionJug),
                                                DistributionItems.MaybeOne(4, ItemTemplates.PotionJug),
                                                DistributionItems.MaybeOne(4, ItemTemplates.BarrelPotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.BarrelPotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.BarrelPotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.ChugPotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.ChugPotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.ChugPotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Candy),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Candy),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Candy),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Flower),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Flower),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Flower),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Flower),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Flower),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Flower),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Brick),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Brick),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Brick),
                                                DistributionItems.MaybeOne(4, ItemTemplates.JuicePotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.JuicePotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.JuicePotion),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ElementLogic.SetEntityElement(ItemTemplates.Shard, (Element)Globals.IntemporalRandom.Next(7))),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Shard),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Shard),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Shard),
                                                DistributionItems.MaybeOne(4, ItemTemplates.JuicePotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.JuicePotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.JuicePotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Brick_Chunk),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Brick_Chunk),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Brick_Chunk),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Sand),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Sand),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Sand),
                                                DistributionItems.MaybeOne(4, ItemTemplates.JuicePotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.JuicePotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.JuicePotion),
                                                DistributionItems.MaybeOne(4, ItemTemplates.SwordBroad),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Shard),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Shard),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Shard),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Shard),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Shard),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Hammer),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Shard),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Shard),
                                                DistributionItems.MaybeOne(4, ItemTemplates.Shard)
                                            );

                        // Spoils go to the game facts and the items to the controlled entity's own
                        // item list, both on this first results frame only.
                        ocx.ctx_Rationale.State.Facts.Spoils += spoils;
                        WorldEntity act = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                        act.GetItems().AddRange(items);
                    }

                    WorkLayer.WriteText (StaticExtensions.PadCenter($"Spoils gained: {spoils}", boxSizeX), 0, 3);
                    WorkLayer.WriteText(StaticExtensions.PadCenter($"Items obtained: ", boxSizeX), 0, 5);
                    for (int i = 0; i < items.Count; i++)
                    {
                        // Item names are listed one per row, starting at row 7 under the "Items
                        // obtained" heading.
                        WorkLayer.WriteText(StaticExtensions.PadCenter($"{items[i].GetNaturalName()}", boxSizeX), 0, (7 + i));
                    }

                    if (postframes == 1)
                    {
                        BloopLogic.FireBloop("208:0:1:107:1:-112:2:1:10:0:0");    
                    }

                    postframes++;

                    // postframes reaches 33 after the 33rd results frame; the layer is then
                    // cleared, the run stops and the result of 999999 becomes damage.
                    if (postframes > 32)
                    {
                        WorkLayer.FillLayer();
                        _isExecuting = false;
                        ProcessResult();
                    }
                }

                // Input is read after drawing, so a press made in this frame shows up as new
                // points on the next frame.
                SendKey(scene);

                // Returns a particle whose points run in a straight line from the layer centre to
                // an offset from (beginX, beginY). While the captured budget lasts, it recursively
                // splices a sub-branch's points after each line point.
                CharAnimatedParticle MakeStep(int beginX = -1, int beginY = -1)
                {
                    if (beginX == -1) beginX = midPointX;
                    if (beginY == -1) beginY = midPointY;

                    CharAnimatedParticle particle = new CharAnimatedParticle
                    {
                        c = '░',
                    };

                    // Each line gets 10 to 19 frames, which gives 11 to 20 points from
                    // MakeStepFrames.
                    int frames = Globals.IntemporalRandom.Next(10, 20);
                    int addDelta_Xcenter = (Globals.IntemporalRandom.Next(32) - 16);
                    int addDelta_Ycenter = (Globals.IntemporalRandom.Next(16) - 8);

                    // Offsets are pushed at least 3 cells away from zero; a raw 0 goes negative.
                    // That leaves X offsets of -19..-3 or 4..18 and Y offsets of -11..-3 or 4..10.
                    // Some endpoints fall outside the 40x16 layer, which the draw loop skips.
                    if (addDelta_Xcenter > 0) addDelta_Xcenter += 3;
                    else addDelta_Xcenter -= 3;
                    if (addDelta_Ycenter > 0) addDelta_Ycenter += 3;
                    else addDelta_Ycenter -= 3;

                    int resultPointX = beginX + addDelta_Xcenter;
                    int resultPointY = beginY + addDelta_Ycenter;

                    // The line starts at the midpoint, not at beginX/beginY, so every branch's
                    // points start at the centre; only the endpoint follows the branch point.
                    List<Point> linePoints = MakeStepFrames(frames, startPoint: new Point(midPointX, midPointY), endPoint: new Point(resultPointX, resultPointY));

                    List<Point> particlePoints = new List<Point>();
                    foreach (var point in linePoints)
                    {
                        particlePoints.Add(point);
                        // A branch occurs when a roll in 0..665 is below the remaining budget,
                        // about 597/666 (roughly 90%) at first. Each branch lowers both the odds
                        // and the budget, and at 0 no roll can pass, so recursion stops after at
                        // most 597 branches.
                        int brx = Globals.IntemporalRandom.Next(0, doableBranchesDefault);
                        if (brx < doableBranches) {
                            int pX = point.X;
                            int pY = point.Y;
                            doableBranches--;
                            particlePoints.AddRange(MakeStep(pX, pY).animationPoints);
                        }
                    }

                    particle.animationPoints = particlePoints;
                    return particle;
                }
            }

            // This returns the layer's raster even when the microprogram is no longer executing,
            // so the host gets the last drawn state.
            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            // Non-key input is ignored, but fn_input is cleared at the end either way, so each
            // input is handled only once.
            if (scene.fn_input is ConsoleKey input)
            {
                switch (input)
                {
                    case ConsoleKey.Enter:

                        // A press counts only when the cooldown has run out and the box is still
                        // closed.
                        if (cooldown < 1 && !post)
                        {
                            executionContext.result = (executionContext.result ?? 0) + stepValue;
                            for (int y = 0; y < boxSizeY; y++)
                            {
                                for (int x = 0; x < boxSizeX; x++)
                                {
                                    // Next(100) > 89 holds for 90..99, so each frame cell, border
                                    // included, has a 10% chance of being blanked per press.
                                    if (Globals.IntemporalRandom.Next(100) > 89) square[y][x] = ' ';
                                }
                            }
                            cooldown = cooldownDefault;
                            // Reaching the end of the path, or target presses (for example 13 * 69
                            // = 897), opens the box. Result is set to 999999 so that ProcessResult
                            // passes a non-zero value on, and the points are cleared so nothing
                            // more is drawn.
                            if (executionContext.result >= particle.animationPoints.Count) {
                                executionContext.result = 999999;
                                particle.animationPoints.Clear();
                                post = true;
                            } else if (target != -1 && executionContext.result >= (target*stepValue))
                            {
                                executionContext.result = 999999;
                                post = true;
                                particle.animationPoints.Clear();
                            }
                            else
                            {
                                // Each press that does not open the box plays a cue whose first
                                // field rises with result, 400 plus the revealed count.
                                BloopLogic.FireBloop($"{400+executionContext.result }:-674:1:31:1:-659:2:1:3:0:0");
                            }
                        }
                        break;
                    // Backspace abandons the box at any time: result is set to 0 before
                    // ProcessResult, so damage becomes 0 and no loot is granted unless the results
                    // phase had already begun.
                    case ConsoleKey.Backspace:
                        _isExecuting = false;
                        executionContext.result = 0;
                        ProcessResult();
                        particle.animationPoints.Clear();
                        break;
                    // Keys to move and take actions
                    case ConsoleKey.LeftArrow:
                    case ConsoleKey.DownArrow:
                    case ConsoleKey.RightArrow:
                    case ConsoleKey.UpArrow:
                    case ConsoleKey.X:
                        break;
                }
            }
            // Clearing the input ensures a held or repeated key is handled once per delivery and
            // not on every frame.
            scene.fn_input = null;

        }

        public override void ProcessResult()
        {
            // A null or zero result gives damage 0, any other result is copied into damage as is,
            // so an opened box yields 999999 and a cancelled one yields 0.
            if (executionContext.result is long val and not 0)
            {
                executionContext.damage = executionContext.result ?? 666;
                return;
            }
            executionContext.damage = 0;
        }

        /// <summary>
        /// Builds frames + 1 points: the start point, frames - 1 evenly spaced points in between,
        /// and the end point, each truncated toward zero. For frames 10 from (20,8) to (30,12), the
        /// steps are 1.0 and 0.4, so frame 1 gives (21,8) and frame 5 gives (25,10). Frames must be
        /// positive; MakeStep passes 10 to 19.
        /// </summary>
        internal static List<Point> MakeStepFrames(int frames, Point startPoint, Point endPoint)
        {
            List<Point> points = new List<Point>();

            int deltaX = endPoint.X - startPoint.X;
            int deltaY = endPoint.Y - startPoint.Y;

            double stepX = (double)deltaX / frames;
            double stepY = (double)deltaY / frames;

            points.Add(startPoint);

            // Starting at 1 and stopping below frames leaves the two ends to the explicit adds, so
            // they are exact and never repeated.
            for (int frame = 1; frame < frames; frame++)
            {
                double pointX = startPoint.X + stepX * frame;
                double pointY = startPoint.Y + stepY * frame;

                // Casting truncates toward zero, so on a line that goes left or up, the in-between
                // points sit one cell nearer the start than rounding would place them.
                Point point = new Point((int)pointX, (int)pointY);
                points.Add(point);
            }

            points.Add(endPoint);
            return points;
        }
    }
}
