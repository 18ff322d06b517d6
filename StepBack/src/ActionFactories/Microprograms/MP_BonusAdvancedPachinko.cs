/*
 * Runs a pachinko bonus round that is driven one frame at a time. Init builds the raster,
 * background, music, seeded generator and board. After the intro banner, ProcessFrame draws the
 * UI, board and balls, sweeps the launcher, steps ball physics and passes input to SendKey. A ball
 * that falls low enough goes to ResolveLanding, which changes totalWin by the rule of the bin it
 * lands in. State moves from Playing to Settling to Complete and then stores totalWin as the
 * execution result, so the next frame calls ProcessResult, which ends the round and pays the win.
 */
using System;
using System.Collections.Generic;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms;

/// <summary>
/// Pachinko bonus with simple physics.
///
/// A launcher sweeps across the top of the board and drops balls.
/// Balls fall through a peg field and land in scoring bins that add
/// to the win, divide it, or double it.
/// </summary>
public class MP_BonusAdvancedPachinko : Microprogram
{
    /// <summary>
    /// Fixed obstacle in board cells; Radius plus 0.4 gives the distance at which a ball counts as
    /// touching it.
    /// </summary>
    private sealed class Peg
    {
        public double X;
        public double Y;
        public double Radius;
    }

    /// <summary>
    /// Horizontal span [Start, End) along the bottom with one effect: divider (integer division by
    /// DivideBy), multiplier (doubles the win and ignores Reward), or otherwise adds Reward.
    /// </summary>
    private sealed class Bin
    {
        public double Start;
        public double End;
        public int Reward;
        public string Label;
        public bool IsDivider;
        public int DivideBy;
        public bool IsMultiplier;
    }

    /// <summary>
    /// Position and per-frame velocity in cells, advanced once per frame by UpdateBalls.
    /// </summary>
    private sealed class Ball
    {
        public double X;
        public double Y;
        public double VX;
        public double VY;
    }

    /// <summary>
    /// Moves only forward: Playing, then Settling once every ball is used, then Complete once the
    /// result is set.
    /// </summary>
    private enum AdvancedPachinkoState
    {
        Playing,
        Settling,
        Complete
    }

    private bool _isExecuting;
    private OperationContext ocx;
    private ScenePackage scene;
    private Raster localRaster;
    private CharLayer WorkLayer;
    private Glyph bonusGlyph;
    /// <summary>
    /// Intro frames. The counter decrements before the check, so the banner shows for values 19
    /// down to 3 (17 frames), then 3 blank frames follow.
    /// </summary>
    private int preStart = 20;

    private List<Peg> pegs = new();
    private List<Bin> bins = new();
    private readonly List<Ball> balls = new();

    private double launcherX;
    private double launcherDirection = 1.0;
    private const double launcherSpeed = 0.3;
    /// <summary>
    /// Frames before another launch is allowed; set to 10 per launch and decremented once per
    /// post-intro frame.
    /// </summary>
    private int releaseCooldown;
    private int ballsLeft = 12;
    private int settleTimer;
    /// <summary>
    /// Bin hit by the most recent landing, or -1 if that ball missed every bin; DrawBoard uses it
    /// to flash the bin.
    /// </summary>
    private int lastBinIndex = -1;

    private int totalWin;
    private Random rng;

    private AdvancedPachinkoState state = AdvancedPachinkoState.Playing;

    // Physics tuning.
    private const double gravity = 0.05;
    /// <summary>
    /// Fraction of speed kept after each peg bounce.
    /// </summary>
    private const double pegRestitution = 0.85;
    private const double pegRadius = 0.8;
    private const int maxActiveBalls = 5;

    public override int boxSizeX => 72;
    public override int boxSizeY => 26;

    public override bool isExecuting => _isExecuting;

    public override void Init(OperationContext _ocx, ScenePackage pck)
    {
        ocx = _ocx;
        scene = pck;
        _isExecuting = true;

        localRaster = new Raster(boxSizeX, boxSizeY);
        WorkLayer = localRaster.AddNewLayer<CharLayer>();
        WorkLayer.ResetLayer();

        bonusGlyph = new Glyph("BONUS");

        // Only outside the selector does the round take the global rationale and switch its
        // context to WORLD.
        if (!MP_BonusSelector.inSelector)
        {
            ocx.ctx_Rationale = SB.Rationale;
            ocx.ctx_Rationale!.State!.Context = GameContext.WORLD;
        }

        ActionFactory.SetAnimatedBackground(new ScenePackage
        {
            Raster = Game.GameEngine.Background_SubRaster,
            Name = "BG_JsPort_FIELD_ElectricWaveShimmer",
            ctx_rationale = ocx.ctx_Rationale
        });

        MidiLogic.PlayMidi("DN_Therocks.mid");

        rng = new Random(Globals.IntemporalRandom.Next());

        GenerateBoard();
        // Integer division puts the launcher at column 36.
        launcherX = boxSizeX / 2;
    }

    public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
    {
        // Once a result exists (set by Settling or Backspace), this frame finishes the round and
        // returns the layer without redrawing it.
        if (isExecuting && ocx.ctx_ExecutionContext!.result != null)
        {
            ProcessResult();
            return WorkLayer.GetRaster();
        }

        // Clears the layer so last frame's balls and launcher leave no trail.
        WorkLayer.FillLayer();

        if (preStart > 0)
        {
            preStart--;
            if (preStart >= 3)
            {
                var dx = WorkLayer.Width / 2 - bonusGlyph.size.Width / 2;
                var dy = WorkLayer.Height / 2 - bonusGlyph.size.Height / 2;
                WorkLayer.DrawGlyph(bonusGlyph, dx, dy);
            }
            return WorkLayer.GetRaster();
        }

        DrawUi();
        DrawBoard();
        DrawBalls();

        if (state == AdvancedPachinkoState.Playing)
        {
            // At 0.3 cells per frame, the launcher bounces between columns 2 and 69, taking about
            // 224 frames per sweep.
            launcherX += launcherDirection * launcherSpeed;
            if (launcherX <= 2)
            {
                launcherX = 2;
                launcherDirection = 1;
            }
            else if (launcherX >= boxSizeX - 3)
            {
                launcherX = boxSizeX - 3;
                launcherDirection = -1;
            }

            UpdateBalls();

            // Settling starts only when no balls are left to drop and none are still falling; then
            // 90 frames pass before the result is set.
            if (ballsLeft == 0 && balls.Count == 0)
            {
                state = AdvancedPachinkoState.Settling;
                settleTimer = 90;
            }
        }
        else if (state == AdvancedPachinkoState.Settling)
        {
            settleTimer--;
            if (settleTimer <= 0)
            {
                ocx.ctx_ExecutionContext!.result = totalWin;
                state = AdvancedPachinkoState.Complete;
            }
        }

        if (releaseCooldown > 0) releaseCooldown--;

        // Input is read from the scene stored in Init, not from the frame's pck.
        SendKey(scene);

        return WorkLayer.GetRaster();
    }

    private void DrawUi()
    {
        WorkLayer.WriteText("ADVANCED PACHINKO", 2, 0);
        WorkLayer.WriteText($"Balls:{ballsLeft}", 2, 1);
        WorkLayer.WriteText($"Active:{balls.Count}/{maxActiveBalls}", 16, 1);
        WorkLayer.WriteText($"Win:{totalWin} ♦", 40, 1);

        if (state == AdvancedPachinkoState.Playing)
            WorkLayer.WriteText("ENTER drop | BACK exit", 2, boxSizeY - 2);
        else if (state == AdvancedPachinkoState.Complete)
            WorkLayer.WriteText("ENTER to exit", 2, boxSizeY - 2);
    }

    private void DrawBoard()
    {
        // Pegs.
        foreach (var peg in pegs)
        {
            // Rows 0 and 1 hold the UI text, so pegs are drawn only from row 2 down.
            var px = (int)Math.Round(peg.X);
            var py = (int)Math.Round(peg.Y);
            if (px >= 0 && px < boxSizeX && py >= 2 && py < boxSizeY)
            {
                WorkLayer.WriteChar('●', px, py);
                scene.ColorizeRegion(px, py, 1, 1,
                    back: ConsoleColor.DarkBlue,
                    front: ConsoleColor.White);
            }
        }

        // Bins.
        foreach (var bin in bins)
        {
            var bx = (int)Math.Round(bin.Start);
            // With binWidth about 6.889, bin 1 starts at 11.889, giving column 12 and a width of
            // 7.
            var bw = Math.Max(1, (int)Math.Round(bin.End - bin.Start));
            // Bin tops sit on row 22 and labels on row 23, just below the landing line at Y 21.
            var by = boxSizeY - 4;

            WorkLayer.WriteText(new string('─', bw), bx, by);
            // Net effect is the label cut to the bin width.
            WorkLayer.WriteText(bin.Label.PadRight(bw).Substring(0, Math.Min(bw, bin.Label.Length)), bx, by + 1);

            // Recently-hit bin flashes.
            var binIndex = bins.IndexOf(bin);
            // The last-hit bin gets a bright colour by type. Otherwise only dividers and
            // multipliers are tinted, and add bins keep the default colours.
            if (binIndex == lastBinIndex)
            {
                if (bin.IsDivider)
                    scene.ColorizeRegion(bx, by, bw, 2,
                        back: ConsoleColor.Red,
                        front: ConsoleColor.Black);
                else if (bin.IsMultiplier)
                    scene.ColorizeRegion(bx, by, bw, 2,
                        back: ConsoleColor.Cyan,
                        front: ConsoleColor.Black);
                else
                    scene.ColorizeRegion(bx, by, bw, 2,
                        back: ConsoleColor.DarkYellow,
                        front: ConsoleColor.Black);
            }
            else if (bin.IsDivider)
            {
                scene.ColorizeRegion(bx, by, bw, 2,
                    back: ConsoleColor.DarkRed,
                    front: ConsoleColor.Black);
            }
            else if (bin.IsMultiplier)
            {
                scene.ColorizeRegion(bx, by, bw, 2,
                    back: ConsoleColor.DarkCyan,
                    front: ConsoleColor.Black);
            }
        }

        // Launcher row.
        var row = 2;
        // The launcher column is truncated, not rounded, and the launcher takes rows 2 and 3.
        WorkLayer.WriteChar('╧', (int)launcherX, row);
        WorkLayer.WriteChar('|', (int)launcherX, row + 1);
    }

    private void DrawBalls()
    {
        foreach (var ball in balls)
        {
            var bx = (int)Math.Round(ball.X);
            var by = (int)Math.Round(ball.Y);
            if (bx >= 0 && bx < boxSizeX && by >= 2 && by < boxSizeY)
            {
                WorkLayer.WriteChar('@', bx, by);
                scene.ColorizeRegion(bx, by, 1, 1,
                    back: ConsoleColor.Black,
                    front: ConsoleColor.White);
            }
        }
    }

    private void UpdateBalls()
    {
        // Iterates backwards so RemoveAt on a landed ball does not skip the next one.
        for (var i = balls.Count - 1; i >= 0; i--)
        {
            var ball = balls[i];

            // Gravity.
            ball.VY += gravity;

            // Move.
            ball.X += ball.VX;
            // Free fall from Y 3 reaches the landing line (Y ≥ 21) after 27 frames, since Y = 3 +
            // 0.05·n(n+1)/2.
            ball.Y += ball.VY;

            // Horizontal damping.
            ball.VX *= 0.998;

            // Walls.
            if (ball.X <= 1 || ball.X >= boxSizeX - 2)
            {
                ball.X = Math.Clamp(ball.X, 1, boxSizeX - 2);
                ball.VX *= -0.8;
            }

            // Pegs.
            foreach (var peg in pegs)
            {
                var dx = ball.X - peg.X;
                var dy = ball.Y - peg.Y;
                var dist = Math.Sqrt(dx * dx + dy * dy);
                // With pegRadius 0.8, a ball touches a peg within 1.2 cells of its centre. The
                // dist floor avoids dividing by zero when the centres coincide.
                var touchDist = peg.Radius + 0.4;
                if (dist < touchDist && dist > 0.0001)
                {
                    // Reflect velocity about the normal.
                    var nx = dx / dist;
                    var ny = dy / dist;
                    // Mirrors the velocity about the unit normal from peg to ball: v minus 2 times
                    // (v·n) times n.
                    var dot = ball.VX * nx + ball.VY * ny;
                    ball.VX -= 2 * dot * nx;
                    ball.VY -= 2 * dot * ny;

                    ball.VX *= pegRestitution;
                    ball.VY *= pegRestitution;

                    // Push out so we don't stick.
                    ball.X = peg.X + nx * touchDist;
                    ball.Y = peg.Y + ny * touchDist;
                }
            }

            // Landing.
            if (ball.Y >= boxSizeY - 5)
            {
                ResolveLanding(ball);
                balls.RemoveAt(i);
            }
        }
    }

    private void ResolveLanding(Ball ball)
    {
        // The first bin containing X wins. Bins cover 5 to about 67, so X 40 gives (40-5)/6.889 ≈
        // 5.08, which is bin 5 (x2).
        for (var i = 0; i < bins.Count; i++)
        {
            var bin = bins[i];
            if (ball.X >= bin.Start && ball.X < bin.End)
            {
                if (bin.IsDivider)
                {
                    // Integer division truncates, so 25 becomes 12 with ÷2 and 8 with ÷3.
                    totalWin /= bin.DivideBy;
                }
                else if (bin.IsMultiplier)
                {
                    // Doubling a win of 0 leaves it 0.
                    totalWin *= 2;
                }
                else
                {
                    totalWin += bin.Reward;
                }
                lastBinIndex = i;
                SfxLogic.FireSfx("CoinGet");
                return;
            }
        }
        // A landing outside every bin clears the flash and leaves the win unchanged.
        lastBinIndex = -1;
    }

    private void LaunchBall()
    {
        // Launching needs a ball in stock, fewer than 5 balls in flight and an expired cooldown;
        // otherwise Enter does nothing.
        if (ballsLeft <= 0 || balls.Count >= maxActiveBalls || releaseCooldown > 0)
            return;

        ballsLeft--;
        releaseCooldown = 10;

        // The ball spawns just below the launcher glyph, with a random sideways speed in [-0.3,
        // 0.3).
        var ball = new Ball
        {
            X = launcherX,
            Y = 3,
            VX = (rng.NextDouble() - 0.5) * 0.6,
            VY = 0
        };
        balls.Add(ball);

        SfxLogic.FireSfx("Menu_Move");
    }

    private void GenerateBoard()
    {
        pegs.Clear();
        bins.Clear();

        // Peg field. Irregular rows so balls don't bounce straight down.
        var spacing = 6.0;
        var rows = 9;

        for (var row = 0; row < rows; row++)
        {
            var y = 4 + row * 2.2;
            // Even rows start at column 7 and odd rows at 10, each with up to ±0.5 jitter. The
            // last odd-row peg lands near 70 and is clamped to 68.
            var rowOffset = (row % 2 == 0) ? 3 : 6;
            for (var x = 0; x <= (boxSizeX - 8) / spacing; x++)
            {
                var px = 4 + rowOffset + x * spacing + (rng.NextDouble() - 0.5);
                px = Math.Clamp(px, 3, boxSizeX - 4);
                pegs.Add(new Peg
                {
                    X = px,
                    Y = y,
                    Radius = pegRadius
                });
            }
        }

        // Scoring bins along the bottom.
        var binCount = 9;
        // Nine equal bins span 62 columns from column 5, each about 6.889 wide.
        var binWidth = (boxSizeX - 10.0) / binCount;
        // Tuple fields in order: reward, label, divider flag, divisor, multiplier flag.
        var payouts = new[]
        {
            (0, "÷2", true, 2, false),
            (5, "+5", false, 0, false),
            (10, "+10", false, 0, false),
            (20, "+20", false, 0, false),
            (0, "÷3", true, 3, false),
            (0, "x2", false, 0, true),
            (20, "+20", false, 0, false),
            (10, "+10", false, 0, false),
            (100, "+100", false, 0, false)
        };

        for (var i = 0; i < binCount; i++)
        {
            var p = payouts[i];
            bins.Add(new Bin
            {
                Start = 5 + i * binWidth,
                End = 5 + (i + 1) * binWidth,
                Reward = p.Item1,
                Label = p.Item2,
                IsDivider = p.Item3,
                DivideBy = p.Item4,
                IsMultiplier = p.Item5
            });
        }
    }

    public override void SendKey(ScenePackage scene)
    {
        // Keys pressed during the intro are discarded.
        if (preStart > 0)
        {
            scene.fn_input = null;
            return;
        }

        switch (scene.fn_input)
        {
            case ConsoleKey.Enter:
                // Enter launches while Playing, stops execution once Complete, and is ignored
                // while Settling.
                switch (state)
                {
                    case AdvancedPachinkoState.Playing:
                        LaunchBall();
                        break;
                    case AdvancedPachinkoState.Complete:
                        _isExecuting = false;
                        break;
                }
                break;
            // From any state, records the current win and jumps to Complete. The stored result
            // makes the next ProcessFrame call ProcessResult.
            case ConsoleKey.Backspace:
                if (ocx?.ctx_ExecutionContext != null)
                    ocx.ctx_ExecutionContext.result = totalWin;
                state = AdvancedPachinkoState.Complete;
                break;
        }

        // Clears the key so the same press is not handled again next frame.
        scene.fn_input = null;
    }

    public override void ProcessResult()
    {
        _isExecuting = false;

        // Only a positive win is added to Spoils, and only when the rationale chain is present.
        if (ocx?.ctx_Rationale?.State?.Facts != null && totalWin > 0)
            ocx.ctx_Rationale.State.Facts.Spoils += totalWin;

        // Outside the selector, restores the world scene, colours and music after the round.
        if (!MP_BonusSelector.inSelector)
        {
            ActionFactory.SetAnimatedForeground(new ScenePackage
            {
                Raster = Game.GameEngine.Foreground_SubRaster,
                Name = "SCENE_World",
                ctx_rationale = ocx?.ctx_Rationale
            });

            ColorLogic.UpdateColor(ocx?.ctx_Rationale);
            MusicLogic.UpdateMusic(ocx?.ctx_Rationale, false);
        }
    }
}
