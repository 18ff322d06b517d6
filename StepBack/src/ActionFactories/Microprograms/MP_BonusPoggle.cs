/*
 * Runs a Peggle-style bonus minigame inside a 72 by 26 character box. Init prepares the layer, the
 * background, the music, a random board of pegs and wiggly slopes, and a moving bucket. Each
 * ProcessFrame call then shows a banner countdown, draws the bucket, obstacles, cannon and balls,
 * steps ball physics while a shot is in flight, and finishes by calling SendKey for input.
 * Characters go to WorkLayer, which is refilled with spaces every frame, while colours are painted
 * through the scene, so moving pieces blank the cells they leave. Once a result is stored in the
 * execution context, the next frame calls ProcessResult, which adds a positive score to the Spoils
 * fact and, outside the bonus selector, restores the world scene.
 */
using System;
using System.Collections.Generic;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms;

public class MP_BonusPoggle : Microprogram
{
    /// <summary>
    /// These sizes set the raster, the side walls at x 1 and 70, and the drain line at y 23
    /// (boxSizeY - 3).
    /// </summary>
    public override int boxSizeX => 72;
    public override int boxSizeY => 26;

    /// <summary>
    /// Banner countdown in frames. It is decremented before the check, so the glyph is drawn while
    /// the value is 19 down to 3, which is 17 frames, followed by 3 blank frames. SendKey discards
    /// input until it reaches 0.
    /// </summary>
    private int preStart = 20;
    /// <summary>
    /// Set in Init; cleared by ProcessResult or by ENTER in the Complete state.
    /// </summary>
    private bool _isExecuting;
    public override bool isExecuting => _isExecuting;

    private OperationContext? ocx;
    private ScenePackage? scene;
    private Raster localRaster;
    private CharLayer WorkLayer;
    private Glyph bonusGlyph;
    /// <summary>
    /// Set to 60 when the last ball drains with none left, then counted down once per Settling
    /// frame before the result is published.
    /// </summary>
    private int settleTimer;
    private Random rng;
    /// <summary>
    /// Holds pegs and slope segments. Hit entries stay and keep bouncing balls until the shot ends,
    /// or until a stuck ball clears the ones near it.
    /// </summary>
    private List<Obstacle> obstacles = [];
    /// <summary>
    /// FireBall only runs in Aiming and switches to Firing, so this list holds at most one ball at
    /// a time.
    /// </summary>
    private readonly List<Ball> balls = [];

    /// <summary>
    /// Units are cells and frames. Each frame adds 0.05 to VY, and a peg bounce scales the velocity
    /// by 0.85; slopes use their own 0.95.
    /// </summary>
    private const double gravity = 0.05;
    private const double restitution = 0.85;
    private const double ballRadius = 0.5;
    private const int maxActiveBalls = 1;

    /// <summary>
    /// Angles are in radians with y growing downward, so PI/2 aims straight down. SendKey keeps the
    /// angle in [-0.4, PI + 0.4]. prevCannonAngle records the last drawn angle so DrawCannon can
    /// blank that barrel.
    /// </summary>
    private double cannonAngle = Math.PI / 2.0;
    private double prevCannonAngle = Math.PI / 2.0;

    /// <summary>
    /// Decremented on each shot and incremented on each bucket catch; the game settles when a shot
    /// ends with this at 0.
    /// </summary>
    private int ballsLeft = 10;
    /// <summary>
    /// Pegs add 20 and slopes add 10, each only on its first hit. The total becomes the execution
    /// result and is added to Spoils.
    /// </summary>
    private int score = 0;

    private PoggleState state = PoggleState.Aiming;

    public override void Init(OperationContext _ocx, ScenePackage pck)
    {
        ocx = _ocx;
        scene = pck;
        _isExecuting = true;

        localRaster = new Raster(boxSizeX, boxSizeY);
        WorkLayer = localRaster.AddNewLayer<CharLayer>();
        WorkLayer.ResetLayer();

        bonusGlyph = new Glyph("BONUS", null, null);

        // Outside the bonus selector, the context's rationale is replaced by SB.Rationale and
        // switched to the WORLD context. Inside the selector, the rationale already in the context
        // is kept.
        if (!MP_BonusSelector.inSelector)
        {
            ocx.ctx_Rationale = SB.Rationale;
            ocx.ctx_Rationale.State.Context = GameContext.WORLD;
        }

        ActionFactory.SetAnimatedBackground(new ScenePackage
        {
            Raster = StepBack.Game.GameEngine.Background_SubRaster,
            Name = "BG_JsPort_FIELD_BarWaves",
            ctx_rationale = ocx.ctx_Rationale
        });

        Rendering.Midi.MidiLogic.PlayMidi("DN_NONE.mid");

        // rng must exist before GenerateBoard runs. Seeding it from Globals.IntemporalRandom ties
        // the board layout to that generator's sequence.
        rng = new Random(Globals.IntemporalRandom.Next());

        GenerateBoard();

        // X is the bucket's left edge, so it starts at column 36. BoxWidth gives Update its right
        // bound.
        bucket = new Bucket
        {
            X = boxSizeX / 2,
            BoxWidth = boxSizeX
        };
    }

    /// <summary>
    /// A catcher that slides 0.5 cells per frame and reverses at the edges. Its left edge stays
    /// within [1, BoxWidth - Width - 1], which is [1, 63] for a width of 72.
    /// </summary>
    private class Bucket
    {
        public double X;
        public double PrevX;
        public double Width = 8;
        public double Speed = 0.5;
        public double Direction = 1;
        public int BoxWidth;

        /// <summary>
        /// Worked example: X = 62.8 moving right becomes 63.3, which is clamped to 63 and flips
        /// Direction to -1. PrevX keeps the old edge for Draw to erase.
        /// </summary>
        public void Update()
        {
            PrevX = X;
            X += Speed * Direction;

            if (X <= 1)
            {
                X = 1;
                Direction = 1;
            }
            else if (X >= BoxWidth - Width - 1)
            {
                X = BoxWidth - Width - 1;
                Direction = -1;
            }
        }

        /// <summary>
        /// The rim occupies row Height - 2 (24) and the FREE label the row below (25). Both rows
        /// are blanked at the rounded old position first, with widths 8 and 6 matching the two
        /// strings, and then drawn at the new one.
        /// </summary>
        public void Draw(CharLayer layer, ScenePackage scene)
        {
            var vacated = (int)Math.Round(PrevX);
            var bY = layer.Height - 2;
            scene.ColorizeRegion(vacated, bY, (int)Width, 1, ConsoleColor.Black, ConsoleColor.Black);
            scene.ColorizeRegion(vacated + 1, bY + 1, 6, 1, ConsoleColor.Black, ConsoleColor.Black);

            var bx = (int)Math.Round(X);
            layer.WriteText("\\______/", bx, bY);
            scene.ColorizeRegion(bx, bY, (int)Width, 1, ConsoleColor.DarkMagenta, ConsoleColor.White);

            layer.WriteText(" FREE ", bx + 1, bY + 1);
        }
    }

    /// <summary>
    /// PrevX and PrevY hold the position before the latest physics step so the drawers can blank
    /// that cell. StuckTimer counts consecutive slow frames.
    /// </summary>
    private class Ball
    {
        public double X, Y, PrevX, PrevY;
        public double VX, VY;
        public int StuckTimer;
    }

    public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
    {
        // A result is stored at the end of Settling or by Backspace. The following frame hands off
        // to ProcessResult; because that clears isExecuting, this branch runs only once.
        if (isExecuting && ocx.ctx_ExecutionContext.result != null)
        {
            ProcessResult();
            return WorkLayer.GetRaster();
        }

        WorkLayer.FillLayer(' ');

        if (preStart > 0)
        {
            preStart--;
            if (preStart >= 3)
            {
                var gx = (WorkLayer.Width / 2) - (bonusGlyph.size.Width / 2);
                var gy = (WorkLayer.Height / 2) - (bonusGlyph.size.Height / 2);
                WorkLayer.DrawGlyph(bonusGlyph, gx, gy);
            }
            return WorkLayer.GetRaster();
        }

        if (state == PoggleState.Intro)
        {
            DrawIntro();
        }
        else
        {
            // Drawing happens before UpdateBalls, so a ball appears at the position computed on
            // the previous frame.
            bucket.Update();
            bucket.Draw(WorkLayer, scene);
            DrawBoard();
            DrawCannon();
            DrawBalls();

            if (state == PoggleState.Firing)
            {
                UpdateBalls();
                // The shot is over. Hit obstacles are dropped in reverse index order so RemoveAt
                // does not skip entries, and their coloured cells are blanked using the same
                // stepping as Slope.Draw.
                if (balls.Count == 0)
                {
                    for (var i = obstacles.Count - 1; i >= 0; i--)
                    {
                        if (obstacles[i].IsHit)
                        {
                            if (obstacles[i] is Peg pL) scene.ColorizeRegion((int)pL.X, (int)pL.Y, 1, 1, ConsoleColor.Black, ConsoleColor.Black);
                            else if (obstacles[i] is Slope sL)
                            {
                                var len = Math.Sqrt((sL.X2 - sL.X1) * (sL.X2 - sL.X1) + (sL.Y2 - sL.Y1) * (sL.Y2 - sL.Y1));
                                var steps = (int)(len * 1.5);
                                for (var l = 0; l <= steps; l++)
                                {
                                    var t = (double)l / steps;
                                    var sx = (int)Math.Round(sL.X1 + (sL.X2 - sL.X1) * t);
                                    var sy = (int)Math.Round(sL.Y1 + (sL.Y2 - sL.Y1) * t);
                                    scene.ColorizeRegion(sx, sy, 1, 1, ConsoleColor.Black, ConsoleColor.Black);
                                }
                            }
                            obstacles.RemoveAt(i);
                        }
                    }

                    // With balls remaining, control returns to aiming. Otherwise the game waits 60
                    // frames before publishing the score.
                    if (ballsLeft > 0)
                        state = PoggleState.Aiming;
                    else
                    {
                        state = PoggleState.Settling;
                        settleTimer = 60;
                    }
                }
            }
            else if (state == PoggleState.Settling)
            {
                settleTimer--;
                if (settleTimer <= 0)
                {
                    // Storing the result here makes the next ProcessFrame call take the
                    // ProcessResult branch.
                    ocx.ctx_ExecutionContext.result = score;
                    state = PoggleState.Complete;
                }
            }
        }

        // Input is read once per frame, after drawing, so a key acts on the state that was just
        // drawn.
        DrawUi();
        SendKey(scene);

        return WorkLayer.GetRaster();
    }

    private void DrawIntro()
    {
        // The panel is centred: tx = (72 - 46) / 2 = 13 and ty = (26 - 14) / 2 = 6. DrawIntro and
        // the Intro branch of SendKey share this geometry.
        var wInfo = 46;
        var hInfo = 14;
        var tx = (boxSizeX - wInfo) / 2;
        var ty = (boxSizeY - hInfo) / 2;

        for (int y = 0; y < hInfo; y++)
            WorkLayer.WriteText(new string(' ', wInfo), tx, ty + y);

        scene.ColorizeRegion(tx, ty, wInfo, hInfo, ConsoleColor.White, ConsoleColor.DarkBlue);

        WorkLayer.WriteText("POGGLE BONUS", tx + 16, ty + 1);
        WorkLayer.WriteText("------------", tx + 16, ty + 2);
        WorkLayer.WriteText("• Aim with LEFT/RIGHT arrows", tx + 4, ty + 4);
        WorkLayer.WriteText("• Fire with ENTER", tx + 4, ty + 5);
        WorkLayer.WriteText("• Hit orange pegs for points", tx + 4, ty + 6);
        WorkLayer.WriteText("• Land in the bucket for a FREE BALL", tx + 4, ty + 7);
        WorkLayer.WriteText("• Slopes are slippery!", tx + 4, ty + 8);

        WorkLayer.WriteText("[ PRESS ACTION TO START ]", tx + 10, ty + 11);
    }

    private void DrawUi()
    {
        // Both counters sit on row 0 at columns 2 and 40, with 20-cell colour strips behind them.
        // The hint text uses the bottom row.
        WorkLayer.WriteText($"Balls:{ballsLeft}", 2, 0);
        WorkLayer.WriteText($"Spoils:{score}", 40, 0);

        scene.ColorizeRegion(2, 0, 20, 1, ConsoleColor.Black, ConsoleColor.White);
        scene.ColorizeRegion(40, 0, 20, 1, ConsoleColor.Black, ConsoleColor.White);

        if (state == PoggleState.Aiming)
        {
            var msg = "LEFT/RIGHT aim | ACTION fire";
            WorkLayer.WriteText(msg, 2, boxSizeY - 1);
            scene.ColorizeRegion(2, boxSizeY - 1, msg.Length, 1, ConsoleColor.Black, ConsoleColor.White);
        }
        else if (state == PoggleState.Complete)
        {
            var msg = "ENTER to exit";
            WorkLayer.WriteText(msg, 2, boxSizeY - 1);
            scene.ColorizeRegion(2, boxSizeY - 1, msg.Length, 1, ConsoleColor.Gray, ConsoleColor.Black);
        }
    }

    private Bucket bucket;

    private void DrawBoard()
    {
        foreach (var obs in obstacles)
        {
            obs.Draw(WorkLayer, scene);
        }
    }

    /// <summary>
    /// The barrel pivots at (36, 2) and is sampled at 5 points (t = 0, 0.25, ..., 1) out to length
    /// 4. At PI/2 this gives column 36, rows 2 to 6. The previous barrel is blanked first, then the
    /// current one is drawn, and the 'O' overwrites the pivot character.
    /// </summary>
    private void DrawCannon()
    {
        var cx = boxSizeX / 2;
        var cy = 2.0;
        var len = 4.0;

        var steps = (int)len;
        for (var i = 0; i <= steps; i++)
        {
            var t = (double)i / steps;
            var px = cx + (int)(Math.Cos(prevCannonAngle) * len * t);
            var py = cy + (int)(Math.Sin(prevCannonAngle) * len * t);
            scene.ColorizeRegion(px, (int)py, 1, 1, ConsoleColor.Black, ConsoleColor.Black);
        }

        var len2 = 4.0;
        var ex_ = cx + (int)(Math.Cos(cannonAngle) * len2);
        var ey_ = cy + (int)(Math.Sin(cannonAngle) * len2);
        var steps2 = (int)len2;
        for (var i = 0; i <= steps2; i++)
        {
            var t = (double)i / steps2;
            var px = cx + (int)(Math.Cos(cannonAngle) * len2 * t);
            var py = cy + (int)(Math.Sin(cannonAngle) * len2 * t);
            WorkLayer.WriteChar('#', px, (int)py);
            scene.ColorizeRegion(px, (int)py, 1, 1, ConsoleColor.DarkGray, ConsoleColor.White);
        }

        WorkLayer.WriteChar('O', cx, (int)cy);
        // Recorded here so next frame blanks exactly the cells drawn this frame.
        prevCannonAngle = cannonAngle;
    }

    private void DrawBalls()
    {
        foreach (var b in balls)
        {
            // The old cell is blanked only when it lies inside the box, and the same check guards
            // the new cell, so balls outside the box are never painted.
            var ox = (int)Math.Round(b.PrevX);
            var oy = (int)Math.Round(b.PrevY);
            if (ox >= 0 && ox < boxSizeX && oy >= 0 && oy < boxSizeY)
            {
                scene.ColorizeRegion(ox, oy, 1, 1, ConsoleColor.Black, ConsoleColor.Black);
            }

            var bx = (int)Math.Round(b.X);
            var by = (int)Math.Round(b.Y);
            if (bx >= 0 && bx < boxSizeX && by >= 0 && by < boxSizeY)
            {
                WorkLayer.WriteChar('@', bx, by);
                scene.ColorizeRegion(bx, by, 1, 1, ConsoleColor.Cyan, ConsoleColor.White);
            }
        }
    }

    private void UpdateBalls()
    {
        // Runs in reverse because drained balls are removed inside the loop. Gravity is added to
        // VY before the position moves, and horizontal speed decays by 0.1% per frame.
        for (var i = balls.Count - 1; i >= 0; i--)
        {
            var b = balls[i];

            b.PrevX = b.X;
            b.PrevY = b.Y;

            b.VY += gravity;
            b.X += b.VX;
            b.Y += b.VY;

            b.VX *= 0.999;

            // A ball moving slower than 0.1 on both axes for more than 60 consecutive frames
            // counts as stuck. Hit obstacles within 6 cells of it (squared distance under 36,
            // measured to a peg centre or a slope midpoint) are removed, then the ball is kicked
            // upward by 0.5 and given a random VX change in [-0.5, 0.5).
            if (Math.Abs(b.VX) < 0.1 && Math.Abs(b.VY) < 0.1)
            {
                b.StuckTimer++;
                if (b.StuckTimer > 60)
                {
                    for (var j = obstacles.Count - 1; j >= 0; j--)
                    {
                        if (obstacles[j].IsHit)
                        {
                            var dist = 0.0;

                            if (obstacles[j] is Peg p)
                            {
                                var dx = b.X - p.X;
                                var dy = b.Y - p.Y;
                                dist = (dx * dx + dy * dy);
                            }
                            else if (obstacles[j] is Slope s)
                            {
                                var midX = (s.X1 + s.X2) / 2.0;
                                var midY = (s.Y1 + s.Y2) / 2.0;
                                var dx = b.X - midX;
                                var dy = b.Y - midY;
                                dist = (dx * dx + dy * dy);
                            }

                            if (dist < 36)
                            {
                                if (obstacles[j] is Peg p2) scene.ColorizeRegion((int)p2.X, (int)p2.Y, 1, 1, ConsoleColor.Black, ConsoleColor.Black);
                                if (obstacles[j] is Slope s2)
                                {
                                    var len = Math.Sqrt((s2.X2 - s2.X1) * (s2.X2 - s2.X1) + (s2.Y2 - s2.Y1) * (s2.Y2 - s2.Y1));
                                    var steps = (int)(len * 1.5);
                                    for (var l = 0; l <= steps; l++)
                                    {
                                        var t = (double)l / steps;
                                        var sx = (int)Math.Round(s2.X1 + (s2.X2 - s2.X1) * t);
                                        var sy = (int)Math.Round(s2.Y1 + (s2.Y2 - s2.Y1) * t);
                                        scene.ColorizeRegion(sx, sy, 1, 1, ConsoleColor.Black, ConsoleColor.Black);
                                    }
                                }
                                obstacles.RemoveAt(j);
                            }
                        }
                    }
                    b.StuckTimer = 0;
                    b.VY -= 0.5;
                    b.VX += rng.NextDouble() - 0.5;
                }
            }
            else
            {
                b.StuckTimer = 0;
            }

            // The side walls reflect VX with 20% loss, and the clamp puts the ball back at x 1 or
            // x 70 so it does not stay inside the wall.
            if (b.X <= 1 || b.X >= boxSizeX - 2)
            {
                b.X = Math.Clamp(b.X, 1, boxSizeX - 2);
                b.VX *= -0.8;
            }

            // The ceiling halves the vertical speed on reflection.
            if (b.Y <= 0)
            {
                b.Y = 0;
                b.VY *= -0.5;
            }

            foreach (var obs in obstacles)
            {
                // CheckCollision bounces the ball on every contact but returns true only on an
                // obstacle's first hit, so points and sound come once per obstacle.
                if (obs.CheckCollision(b))
                {
                    score += obs is Peg ? 20 : 10;
                    SfxLogic.FireSfx("Menu_Move");
                }
            }

            // Crossing y 23 always removes the ball. If X lies within [bucket.X, bucket.X + 8] a
            // ball is refunded; for example, with the bucket at 30, X = 34.2 counts as a catch.
            if (b.Y >= boxSizeY - 3)
            {
                if (b.X >= bucket.X && b.X <= bucket.X + bucket.Width)
                {
                    ballsLeft++;
                    SfxLogic.FireSfx("CoinGet");
                }

                var oX = (int)Math.Round(b.PrevX);
                var oY = (int)Math.Round(b.PrevY);
                if (oX >= 0 && oX < boxSizeX && oY >= 0 && oY < boxSizeY)
                {
                    scene.ColorizeRegion(oX, oY, 1, 1, ConsoleColor.Black, ConsoleColor.Black);
                }
                balls.RemoveAt(i);
            }
        }
    }

    private void FireBall()
    {
        // Does nothing with no balls left; otherwise it spends one ball.
        if (ballsLeft <= 0) return;
        ballsLeft--;

        var speed = 1.5;
        // The ball launches from the pivot at speed 1.5 along the cannon angle. At PI/2 that gives
        // VX of about 0 and VY = 1.5, straight down.
        var ball = new Ball
        {
            X = boxSizeX / 2,
            Y = 2,
            PrevX = boxSizeX / 2,
            PrevY = 2,
            VX = Math.Cos(cannonAngle) * speed,
            VY = Math.Sin(cannonAngle) * speed
        };

        balls.Add(ball);
        // Entering Firing stops aiming and further shots until the ball drains.
        state = PoggleState.Firing;
        SfxLogic.FireSfx("Menu_Move");
    }

    /// <summary>
    /// IsHit flips to true on the first collision. It changes the obstacle's colour to yellow and
    /// marks it for removal when the shot ends.
    /// </summary>
    private abstract class Obstacle
    {
        public bool IsHit;
        public abstract void Draw(CharLayer layer, ScenePackage scene);
        public abstract bool CheckCollision(Ball ball);
    }

    /// <summary>
    /// A round peg. A ball touches it when its centre is within Radius + 0.5 (1.3 for generated
    /// pegs).
    /// </summary>
    private class Peg : Obstacle
    {
        public double X, Y, Radius;

        public override void Draw(CharLayer layer, ScenePackage scene)
        {
            var x = (int)Math.Round(X);
            var y = (int)Math.Round(Y);
            if (x >= 0 && x < layer.Width && y >= 0 && y < layer.Height)
            {
                // Unhit pegs show a blue '●'; hit pegs show a yellow '+'.
                layer.WriteChar(IsHit ? '+' : '●', x, y);
                scene.ColorizeRegion(x, y, 1, 1, IsHit ? ConsoleColor.Yellow : ConsoleColor.Blue, ConsoleColor.White);
            }
        }

        public override bool CheckCollision(Ball ball)
        {
            var dx = ball.X - X;
            var dy = ball.Y - Y;
            var distSq = dx * dx + dy * dy;
            var minDist = Radius + 0.5;

            // The lower bound avoids dividing by a near-zero distance when the ball sits on the
            // peg centre.
            if (distSq < minDist * minDist && distSq > 0.0001)
            {
                var dist = Math.Sqrt(distSq);
                var nx = dx / dist;
                var ny = dy / dist;

                var dot = ball.VX * nx + ball.VY * ny;
                // Mirrors the velocity about the contact normal (v - 2(v·n)n), damps it, then
                // places the ball 0.01 beyond the contact distance so it does not collide again
                // next frame.
                ball.VX = ball.VX - 2 * dot * nx;
                ball.VY = ball.VY - 2 * dot * ny;

                ball.VX *= restitution;
                ball.VY *= restitution;

                ball.X = X + nx * (minDist + 0.01);
                ball.Y = Y + ny * (minDist + 0.01);

                if (!IsHit)
                {
                    IsHit = true;
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A straight segment drawn with about 1.5 samples per unit of length. GenerateBoard chains
    /// four of these into each wiggly slope.
    /// </summary>
    private class Slope : Obstacle
    {
        public double X1, Y1, X2, Y2;
        public bool IsWiggly;

        public override void Draw(CharLayer layer, ScenePackage scene)
        {
            var len = Math.Sqrt((X2 - X1) * (X2 - X1) + (Y2 - Y1) * (Y2 - Y1));
            var steps = (int)(len * 1.5);
            for (var i = 0; i <= steps; i++)
            {
                var t = (double)i / steps;
                var x = (int)Math.Round(X1 + (X2 - X1) * t);
                var y = (int)Math.Round(Y1 + (Y2 - Y1) * t);
                if (x >= 0 && x < layer.Width && y >= 0 && y < layer.Height)
                {
                    layer.WriteChar(IsWiggly ? '~' : '=', x, y);
                    scene.ColorizeRegion(x, y, 1, 1, IsHit ? ConsoleColor.Yellow : ConsoleColor.Green, ConsoleColor.Black);
                }
            }
        }

        public override bool CheckCollision(Ball ball)
        {
            var dx = X2 - X1;
            var dy = Y2 - Y1;
            var l2 = dx * dx + dy * dy;
            // Projects the ball onto the segment and clamps t to the endpoints. Generated segments
            // advance at least 2 in x, so l2 is never 0. Example: from (10,10) to (13,10), a ball
            // at (11.5,10.5) gives t = 4.5/9 = 0.5, closest point (11.5,10), distance 0.5 < 0.7,
            // so it collides and is pushed to y 10.71.
            var t = ((ball.X - X1) * dx + (ball.Y - Y1) * dy) / l2;
            t = Math.Clamp(t, 0, 1);

            var closestX = X1 + t * dx;
            var closestY = Y1 + t * dy;

            var distX = ball.X - closestX;
            var distY = ball.Y - closestY;
            var distSq = distX * distX + distY * distY;
            var minDist = 0.7;

            if (distSq < minDist * minDist && distSq > 0.0001)
            {
                var dist = Math.Sqrt(distSq);
                var nx = distX / dist;
                var ny = distY / dist;

                var dot = ball.VX * nx + ball.VY * ny;
                ball.VX = ball.VX - 2 * dot * nx;
                ball.VY = ball.VY - 2 * dot * ny;

                // Slopes damp by only 5% against 15% for pegs.
                ball.VX *= 0.95;
                ball.VY *= 0.95;

                ball.X = closestX + nx * (minDist + 0.01);
                ball.Y = closestY + ny * (minDist + 0.01);

                if (!IsHit)
                {
                    IsHit = true;
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Makes up to 40 peg attempts at x in [4, 68) and y in [6, 20). A spot within 4 cells of an
    /// existing peg (squared distance under 16) is skipped without a retry, so the board can have
    /// fewer than 40 pegs. Slopes are added afterwards without spacing checks.
    /// </summary>
    private void GenerateBoard()
    {
        obstacles.Clear();
        for (var i = 0; i < 40; i++)
        {
            var x = (double)rng.Next(4, boxSizeX - 4);
            var y = (double)rng.Next(6, boxSizeY - 6);

            var tooClose = false;
            foreach (var o in obstacles)
            {
                if (o is Peg p)
                {
                    var dx = x - p.X;
                    var dy = y - p.Y;
                    if (dx * dx + dy * dy < 16)
                    {
                        tooClose = true;
                        break;
                    }
                }
            }

            if (!tooClose)
            {
                obstacles.Add(new Peg { X = x, Y = y, Radius = 0.8 });
            }
        }

        for (var i = 0; i < 5; i++)
        {
            // Each of the 5 slopes starts at x in [5, 57) and y in [8, 16) and spans 8 to 14
            // columns. Its 4 joined segments each advance len / 4 in x and drift up to 2 cells up
            // or down.
            var startX = (double)rng.Next(5, boxSizeX - 15);
            var startY = (double)rng.Next(8, boxSizeY - 10);
            var len = (double)rng.Next(8, 15);
            var wiggly = true;

            var prevX = startX;
            var prevY = startY;
            var segments = 4;
            for (var j = 0; j < segments; j++)
            {
                var nextX = prevX + len / segments;
                var nextY = prevY + (rng.NextDouble() - 0.5) * 4.0;

                obstacles.Add(new Slope { X1 = prevX, Y1 = prevY, X2 = nextX, Y2 = nextY, IsWiggly = wiggly });

                prevX = nextX;
                prevY = nextY;
            }
        }
    }

    public override void SendKey(ScenePackage scene)
    {
        // Keys pressed during the banner are discarded rather than queued.
        if (preStart > 0)
        {
            scene.fn_input = null;
            return;
        }

        if (scene.fn_input == null) return;

        switch ((ConsoleKey)scene.fn_input)
        {
            // LEFT raises the angle toward PI, swinging the barrel left, in 0.1 rad steps. Past PI
            // it aims slightly upward, up to PI + 0.4. RIGHT mirrors this down to -0.4.
            case ConsoleKey.LeftArrow:
                if (state == PoggleState.Aiming)
                {
                    cannonAngle += 0.1;
                    if (cannonAngle > Math.PI + 0.4) cannonAngle = Math.PI + 0.4;
                }
                break;
            case ConsoleKey.RightArrow:
                if (state == PoggleState.Aiming)
                {
                    cannonAngle -= 0.1;
                    if (cannonAngle < -0.4) cannonAngle = -0.4;
                }
                break;
            case ConsoleKey.Enter:
                if (state == PoggleState.Aiming)
                {
                    FireBall();
                }
                else if (state == PoggleState.Complete)
                {
                    _isExecuting = false;
                }
                else if (state == PoggleState.Intro)
                {
                    // Leaves the intro and blanks the panel's colour region with the same geometry
                    // DrawIntro used.
                    state = PoggleState.Aiming;
                    var wInfoTmp = 46;
                    var hInfoTmp = 14;
                    var tx = (boxSizeX - wInfoTmp) / 2;
                    var ty = (boxSizeY - hInfoTmp) / 2;
                    scene.ColorizeRegion(tx, ty, wInfoTmp, hInfoTmp, ConsoleColor.Black, ConsoleColor.Black);
                }
                break;
            case ConsoleKey.Backspace:
                // Backspace works in any state and publishes the current score at once; the next
                // frame runs ProcessResult.
                if (ocx?.ctx_ExecutionContext != null)
                {
                    ocx.ctx_ExecutionContext.result = score;
                }
                state = PoggleState.Complete;
                break;
        }
        // Each key is consumed after one handling so it does not repeat next frame.
        scene.fn_input = null;
    }

    public override void ProcessResult()
    {
        _isExecuting = false;

        // Only a positive score is credited, and only when the rationale's facts exist.
        if (ocx?.ctx_Rationale?.State?.Facts != null && score > 0)
            ocx.ctx_Rationale.State.Facts.Spoils += score;

        // Outside the bonus selector, control returns to the world scene with its colours and
        // music refreshed.
        if (!MP_BonusSelector.inSelector)
        {
            ActionFactory.SetAnimatedForeground(new ScenePackage
            {
                Raster = StepBack.Game.GameEngine.Foreground_SubRaster,
                Name = "SCENE_World",
                ctx_rationale = ocx?.ctx_Rationale
            });

            ColorLogic.UpdateColor(ocx?.ctx_Rationale);
            MusicLogic.UpdateMusic(ocx?.ctx_Rationale, false);
        }
    }

    private enum PoggleState
    {
        Intro = 0,
        Aiming = 1,
        Firing = 2,
        Settling = 3,
        Complete = 4
    }
}
