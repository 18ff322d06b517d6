/*
 * Runs a mouse-controlled brick-breaking bonus game, frame by frame, inside an 80x24 box centred
 * on a 120x30 screen. Init saves the mouse state, starts the background and sound, and builds the
 * first level. Each ProcessFrame call either shows the BONUS countdown or reads input through
 * SendKey, then steps UpdatePhysics or the level-complete timer, then redraws with Render. The
 * ball, brick and particle lists, the paddle position and velocity, and the score are shared by
 * all of these. Setting the execution result ends the game, and the next ProcessFrame hands
 * control to ProcessResult, which restores the mouse and the world scene.
 */
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using StepBack.Game;

namespace StepBack.ActionFactories.Microprograms;

public class MP_BonusAdvancedBreakout_Mouse : Microprogram
{
    /// <summary>
    /// Set true in Init and false in ProcessResult; once false, ProcessFrame returns null without
    /// drawing.
    /// </summary>
    private bool _isExecuting = false;
    public override bool isExecuting { get => _isExecuting; }

    /// <summary>
    /// Brick layout, paddle and wall clamps, the ball's resting row and the Render cell grid are
    /// all derived from these two sizes.
    /// </summary>
    public override int boxSizeX { get => 80; }
    public override int boxSizeY { get => 24; }

    //Commonly used variables
    private OperationContext ocx;
    /// <summary>
    /// Package stored at Init; SendKey, Render and the countdown read input and apply colours
    /// through it rather than through the package passed to ProcessFrame.
    /// </summary>
    private ScenePackage scene;

    private Raster localRaster;
    private CharLayer WorkLayer;

    // Game State
    private GameState currentState = GameState.Playing;

    /// <summary>
    /// Balls are marked inactive rather than removed; ResetPaddleAndBall and LoadLevel clear the
    /// list.
    /// </summary>
    private List<Ball> balls = new List<Ball>();
    private List<Brick> bricks = new List<Brick>();
    private List<Particle> particles = new List<Particle>();

    // Physics Constants
    private const double PaddleAccel = 1.5;
    private const double PaddleFriction = 0.8;
    private const double BallBaseSpeed = 0.8;
    private const double MaxPaddleSpeed = 3.0;

    /// <summary>
    /// paddleX is the paddle's left column as a double; Render truncates it to an int, so a paddle
    /// at 33.7 is drawn from column 33.
    /// </summary>
    private int paddleWidth = 14;
    private double paddleX;
    private double paddleVel;

    // Meta
    private int score;
    /// <summary>
    /// Starting with one life means the first lost ball ends the game.
    /// </summary>
    private int lives = 1;
    private int level = 1;
    private int bricksDestroyed = 0;
    private Random rng = new Random();
    /// <summary>
    /// Counts frames spent in LevelComplete; the next level loads on the 61st.
    /// </summary>
    private int introTimer = 0;
    /// <summary>
    /// The BONUS glyph is redrawn only while the decremented counter is at least 3, so 17 of the 20
    /// countdown frames draw it.
    /// </summary>
    private int preStart = 20;
    private bool musicPlayed;
    private Glyph bonusGlyph;

    /// <summary>
    /// Converts full-screen mouse columns to box columns: (120 - 80) / 2 = 20, so mouse X 60 is box
    /// column 40.
    /// </summary>
    private int ViewportOffsetX => (120 - boxSizeX) / 2;
    private int ViewportOffsetY => (30 - boxSizeY) / 2;

    public override void Init(OperationContext _ocx, ScenePackage pck)
    {
        ocx = _ocx;
        scene = pck;
        _isExecuting = true;

        localRaster = new Raster(boxSizeX, boxSizeY);
        WorkLayer = localRaster.AddNewLayer<CharLayer>();
        WorkLayer.ResetLayer(-1, -1);
        bonusGlyph = new Glyph("BONUS", null, null);

        // Start Transition
        ocx.ctx_Rationale = SB.Rationale;
        ocx.ctx_Rationale.State.Context = WorldEmulator.GameContext.WORLD;
        ActionFactory.SetAnimatedBackground(new ScenePackage
        {
            Raster = GameEngine.Background_SubRaster,
            Name = "BG_JsPort_FIELD_WheelOfStars",
            ctx_rationale = ocx.ctx_Rationale
        });

        // Music
        Rendering.Sound.MusicLogic.StopMusic();
        Rendering.Sound.SfxLogic.FireSfx("BonusSfx", null);

        // The mouse state is saved before enabling, so ProcessResult disables it only if it was
        // off beforehand.
        mouseWasEnabled = Helpers.MouseHelper.MouseEnabled;
        Helpers.MouseHelper.Enable();

        ResetGame();
    }

    private void ResetGame()
    {
        score = 0;
        lives = 1;
        level = 1;
        bricksDestroyed = 0;
        currentState = GameState.Playing;
        LoadLevel();
        ResetPaddleAndBall();
    }

    /// <summary>
    /// Rebuilds the bricks for the current level and empties every object list. With 8 columns and
    /// 1-cell gaps, the usable width is 80 - 9 = 71, so each brick is 71 / 8 = 8 cells wide, at X =
    /// 1, 10, ..., 64.
    /// </summary>
    private void LoadLevel()
    {
        bricks.Clear();
        balls.Clear();
        particles.Clear();

        int rows = 3 + level;
        int cols = 8;

        int startY = 4;
        int hGap = 1;
        int vGap = 1;

        int totalGapSpace = (cols + 1) * hGap;
        int usableWidth = boxSizeX - totalGapSpace;
        int brickWidth = usableWidth / cols;
        int brickHeight = 1;

        // Rows stop above the ball's resting row so every brick stays reachable.
        int maxRows = (boxSizeY - 3 - startY - brickHeight) / (brickHeight + vGap) + 1;
        if (rows > maxRows) rows = maxRows;

        for (int r = 0; r < rows; r++)
        {
            for (int c = 0; c < cols; c++)
            {
                // From level 2, each checkerboard cell is left empty with a 20% chance.
                if (level > 1 && (r + c) % 2 == 0 && rng.NextDouble() > 0.8) continue;

                var b = new Brick
                {
                    X = hGap + c * (brickWidth + hGap),
                    Y = startY + r * (brickHeight + vGap),
                    W = brickWidth,
                    H = brickHeight,
                    HP = 1,
                    MaxHP = 1,
                    Color = ConsoleColor.Cyan
                };

                // The first roll makes a red 2-HP brick with chance 0.1 × level, so every brick is
                // red from level 10. Otherwise a second roll gives a gray 3-HP brick: at level 1
                // that is 0.9 × 0.2 = 18%.
                if (rng.NextDouble() < 0.1 * level)
                {
                    b.HP = 2; b.MaxHP = 2; b.Color = ConsoleColor.Red;
                }
                else if (rng.NextDouble() < 0.2)
                {
                    b.HP = 3; b.MaxHP = 3; b.Color = ConsoleColor.Gray;
                }

                bricks.Add(b);
            }
        }
    }

    /// <summary>
    /// Centres the paddle at 40 - 7 = 33 and puts one ball on it at column 40, row 21, held there
    /// until launched.
    /// </summary>
    private void ResetPaddleAndBall()
    {
        paddleX = (boxSizeX / 2) - (paddleWidth / 2);
        paddleVel = 0;
        balls.Clear();
        balls.Add(new Ball
        {
            Pos = new Vector2 { X = paddleX + paddleWidth / 2, Y = boxSizeY - 3 },
            Vel = new Vector2 { X = 0, Y = 0 },
            StuckToPaddle = true
        });
    }

    /// <summary>
    /// Once a result is set, by a key, a click or the last lost ball, this call runs ProcessResult
    /// and returns the last raster without updating. During the countdown SendKey still runs, so
    /// Escape can exit, and a click already frees the ball, which starts moving on the first
    /// physics frame.
    /// </summary>
    public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
    {
        if (!_isExecuting) return null;

        if (ocx.ctx_ExecutionContext.result.HasValue)
        {
            ProcessResult();
            return WorkLayer.GetRaster();
        }

        if (preStart > 0)
        {
            preStart--;
            if (preStart >= 3)
            {
                var cX = WorkLayer.Width / 2 - bonusGlyph.size.Width / 2;
                var cY = WorkLayer.Height / 2 - bonusGlyph.size.Height / 2;
                WorkLayer.DrawGlyph(bonusGlyph, cX, cY, false);
                scene.ColorizeRegion(cX, cY, bonusGlyph.size.Width, bonusGlyph.size.Height, ConsoleColor.Black, ConsoleColor.Yellow);
            }
            SendKey(scene);
            return WorkLayer.GetRaster();
        }

        // Music starts once, on the first frame after the countdown.
        if (!musicPlayed)
        {
            musicPlayed = true;
            Rendering.Sound.MusicLogic.PlayMusic("BonusAdvancedBreakout");
        }

        SendKey(scene);

        if (currentState == GameState.Playing)
        {
            UpdatePhysics();
        }
        else if (currentState == GameState.LevelComplete)
        {
            // Physics is skipped in this state, so the ball and particles freeze while Render
            // still draws them.
            introTimer++;
            if (introTimer > 60)
            {
                level++;
                LoadLevel();
                ResetPaddleAndBall();
                currentState = GameState.Playing;
                introTimer = 0;
            }
        }

        Render();
        return WorkLayer.GetRaster();
    }

    /// <summary>
    /// Maps mouse X inside the box to a paddle velocity of half the distance to the target. For
    /// example, mouse column 40 gives target 33; from paddleX 23 that is velocity 5, which
    /// UpdatePhysics then applies and damps. A mouse outside the box leaves the velocity unchanged.
    /// </summary>
    public override void SendKey(ScenePackage scene)
    {
        // Mouse paddle — track mouse X directly
        if (Helpers.MouseHelper.MouseEnabled && Helpers.MouseHelper.MouseX >= 0)
        {
            var mX = Helpers.MouseHelper.MouseX - ViewportOffsetX;
            if (mX >= 0 && mX < boxSizeX)
            {
                double targetX = mX - paddleWidth / 2;
                if (targetX < 1) targetX = 1;
                if (targetX > boxSizeX - paddleWidth - 1) targetX = boxSizeX - paddleWidth - 1;
                var diff = targetX - paddleX;
                paddleVel = diff * 0.5;
            }
        }

        var mouseLaunch = false;
        if (Helpers.MouseHelper.MouseLeft == true)
        {
            mouseLaunch = true;
            // Clearing the flag consumes the click so one press launches at most once.
            Helpers.MouseHelper.MouseLeft = null;
        }

        if (scene.fn_input.HasValue)
        {
            switch (scene.fn_input.Value)
            {
                case ConsoleKey.Enter:
                case ConsoleKey.Spacebar:
                    mouseLaunch = true;
                    break;
                case ConsoleKey.Backspace:
                case ConsoleKey.Escape:
                    // Escape or Backspace ends the bonus immediately and keeps the score earned so
                    // far.
                    ocx.ctx_ExecutionContext.result = score;
                    break;
            }
            // The key is cleared so the same press is not handled again next frame.
            scene.fn_input = null;
        }

        if (mouseLaunch)
        {
            if (currentState == GameState.Playing)
            {
                foreach (var b in balls)
                {
                    if (b.StuckToPaddle)
                    {
                        b.StuckToPaddle = false;
                        b.Vel.Y = -BallBaseSpeed;
                        // Sideways launch speed is a quarter of the paddle velocity plus a random
                        // value in [-0.5, 0.5).
                        b.Vel.X = (paddleVel * 0.25) + ((rng.NextDouble() * 1.0) - 0.5);
                    }
                }
            }
            else if (currentState == GameState.GameOver)
            {
                ocx.ctx_ExecutionContext.result = score;
            }
        }
    }

    /// <summary>
    /// Each destroyed brick raises the paddle speed cap by 5%: after 10 bricks the multiplier is
    /// 1.5 and the cap is 4.5.
    /// </summary>
    private void UpdatePhysics()
    {
        double speedMultiplier = 1.0 + (bricksDestroyed * 0.05);
        double maxSpeed = MaxPaddleSpeed * speedMultiplier;

        paddleX += paddleVel;
        paddleVel *= PaddleFriction;

        if (Math.Abs(paddleVel) > maxSpeed)
        {
            paddleVel = Math.Sign(paddleVel) * maxSpeed;
        }

        if (paddleX < 1)
        {
            paddleX = 1;
            // Hitting either wall clamps the paddle and sends it back at half speed.
            paddleVel = -paddleVel * 0.5;
        }
        if (paddleX > boxSizeX - paddleWidth - 1)
        {
            paddleX = boxSizeX - paddleWidth - 1;
            paddleVel = -paddleVel * 0.5;
        }

        // Stays true only if every ball is inactive; a ball held on the paddle counts as alive.
        bool allBallsDead = true;

        for (int i = balls.Count - 1; i >= 0; i--)
        {
            var b = balls[i];
            if (!b.Active) continue;

            allBallsDead = false;

            if (b.StuckToPaddle)
            {
                b.Pos.X = paddleX + paddleWidth / 2;
                b.Pos.Y = boxSizeY - 3;
                continue;
            }

            // Sub-stepped movement
            double moveMag = Math.Sqrt(b.Vel.X * b.Vel.X + b.Vel.Y * b.Vel.Y);
            int steps = (int)Math.Ceiling(moveMag / 0.4);
            if (steps < 1) steps = 1;

            bool hitBrickThisFrame = false;
            double startX = b.Pos.X;
            double startY = b.Pos.Y;

            for (int step = 1; step <= steps; step++)
            {
                double fraction = (double)step / steps;
                double nextPosX = startX + (b.Vel.X * fraction);
                double nextPosY = startY + (b.Vel.Y * fraction);

                foreach (var br in bricks)
                {
                    if (!br.Active) continue;

                    if (nextPosX >= br.X && nextPosX < br.X + br.W &&
                        nextPosY >= br.Y && nextPosY < br.Y + br.H)
                    {
                        // The bounce axis comes from the sample before entry. If that sample was
                        // already within the brick's columns, the ball came vertically and Y
                        // flips; if it was within the brick's row, X flips; for a diagonal corner
                        // entry Y flips.
                        double prevFraction = (double)(step - 1) / steps;
                        double prevPosX = startX + (b.Vel.X * prevFraction);
                        double prevPosY = startY + (b.Vel.Y * prevFraction);

                        bool inX = prevPosX >= br.X && prevPosX < br.X + br.W;
                        bool inY = prevPosY >= br.Y && prevPosY < br.Y + br.H;

                        if (inX && !inY) b.Vel.Y *= -1;
                        else if (!inX && inY) b.Vel.X *= -1;
                        else b.Vel.Y *= -1;

                        // The ball is parked at the last free sample, and the loops break, so at
                        // most one brick is hit per ball per frame.
                        b.Pos.X = prevPosX;
                        b.Pos.Y = prevPosY;

                        HitBrick(br);
                        hitBrickThisFrame = true;
                        break;
                    }
                }
                if (hitBrickThisFrame) break;
            }

            if (!hitBrickThisFrame)
            {
                // With no hit, the full move equals the final sample.
                b.Pos.X += b.Vel.X;
                b.Pos.Y += b.Vel.Y;
            }

            // Walls
            if (b.Pos.X <= 0) { b.Pos.X = 0; b.Vel.X *= -1; }
            if (b.Pos.X >= boxSizeX - 1) { b.Pos.X = boxSizeX - 1; b.Vel.X *= -1; }
            if (b.Pos.Y <= 0) { b.Pos.Y = 0; b.Vel.Y *= -1; }
            // Leaving through the bottom removes the ball; there is no floor bounce.
            if (b.Pos.Y >= boxSizeY) { b.Active = false; }

            // Paddle
            if (b.Pos.Y >= boxSizeY - 3 && b.Pos.Y < boxSizeY && b.Vel.Y > 0)
            {
                if (b.Pos.X >= paddleX && b.Pos.X <= paddleX + paddleWidth)
                {
                    b.Vel.Y *= -1;

                    // paddleWidth / 2 is integer 7, so a ball 7 columns right of centre gives
                    // hitPoint 1.0 and adds 0.5 to the sideways speed; the left edge subtracts
                    // 0.5.
                    double hitPoint = (b.Pos.X - (paddleX + paddleWidth / 2)) / (paddleWidth / 2);
                    b.Vel.X += hitPoint * 0.5;
                    b.Vel.X += paddleVel * 0.3;

                    double currSpeed = Math.Sqrt(b.Vel.X * b.Vel.X + b.Vel.Y * b.Vel.Y);
                    // The ball speed cap is 1.5 plus 0.05 per destroyed brick. It rescales both
                    // components and keeps the direction.
                    double maxBallSpeed = PaddleAccel + (bricksDestroyed * 0.05);
                    if (currSpeed > maxBallSpeed)
                    {
                        b.Vel.X = (b.Vel.X / currSpeed) * maxBallSpeed;
                        b.Vel.Y = (b.Vel.Y / currSpeed) * maxBallSpeed;
                    }
                    // Keeps a minimum upward speed so the ball cannot skim almost horizontally.
                    if (Math.Abs(b.Vel.Y) < 0.2) b.Vel.Y = -0.2;

                    SpawnParticles(b.Pos.X, b.Pos.Y, ConsoleColor.White, 5);
                    Rendering.Sound.SfxLogic.FireSfx("World_Move", null);
                }
            }
        }

        if (allBallsDead)
        {
            // After the loss, either the result is set and the next frame runs ProcessResult, or
            // the paddle and ball reset with the level unchanged.
            lives--;
            if (lives <= 0)
            {
                currentState = GameState.GameOver;
                ocx.ctx_ExecutionContext.result = score;
            }
            else
            {
                ResetPaddleAndBall();
            }
        }

        // Every inactive brick, or brick with HP of 999 or more, counts as cleared; an empty brick
        // list also completes the level at once.
        if (bricks.All(b => !b.Active || b.HP >= 999))
        {
            currentState = GameState.LevelComplete;
        }

        UpdateParticles();
    }

    /// <summary>
    /// Removes one HP per hit. On destruction the score is 10 plus twice the new destroyed count,
    /// so the first brick gives 12 and the second 14, and every free ball speeds up by 2%.
    /// </summary>
    private void HitBrick(Brick b)
    {
        b.HP--;
        if (b.HP <= 0)
        {
            b.Active = false;
            bricksDestroyed++;
            score += 10 + (bricksDestroyed * 2);

            foreach (var ball in balls)
            {
                if (!ball.StuckToPaddle)
                {
                    ball.Vel.X *= 1.02;
                    ball.Vel.Y *= 1.02;
                }
            }

            SpawnParticles(b.X + b.W / 2, b.Y, b.Color, 10);
            Rendering.Sound.SfxLogic.FireSfx("Pickup_Artifact", null);
        }
        else
        {
            Rendering.Sound.SfxLogic.FireSfx("Menu_Move", null);
        }
    }

    /// <summary>
    /// Iterates backwards so RemoveAt does not skip the next particle. Gravity adds 0.05 to the
    /// downward speed each frame.
    /// </summary>
    private void UpdateParticles()
    {
        for (int i = particles.Count - 1; i >= 0; i--)
        {
            var p = particles[i];
            p.Pos.X += p.Vel.X;
            p.Pos.Y += p.Vel.Y;
            p.Vel.Y += 0.05;
            p.Life--;
            if (p.Life <= 0) particles.RemoveAt(i);
        }
    }

    /// <summary>
    /// Each velocity component is in [-0.5, 0.5), and the lifetime is 5 to 14 frames because Next
    /// excludes its upper bound.
    /// </summary>
    private void SpawnParticles(double x, double y, ConsoleColor color, int count)
    {
        for (int i = 0; i < count; i++)
        {
            particles.Add(new Particle
            {
                Pos = new Vector2 { X = x, Y = y },
                Vel = new Vector2 { X = (rng.NextDouble() - 0.5), Y = (rng.NextDouble() - 0.5) },
                Color = color,
                Life = rng.Next(5, 15),
                Symbol = '*'
            });
        }
    }

    /// <summary>
    /// Clears the layer and draws bricks, paddle, balls, particles, the HUD and any game-over text.
    /// It marks each drawn cell in activeCells and finally colours every unmarked cell black on
    /// black.
    /// </summary>
    private void Render()
    {
        WorkLayer.FillLayer(' ');

        bool[,] activeCells = new bool[boxSizeX, boxSizeY];

        foreach (var b in bricks)
        {
            if (!b.Active) continue;
            for (int w = 0; w < b.W; w++)
            {
                // The brick layout keeps X within 1 to 71, so only the colour grid write is
                // bounds-checked.
                WorkLayer.WriteChar('█', b.X + w, b.Y);
                if (b.X + w < boxSizeX && b.Y < boxSizeY)
                    activeCells[b.X + w, b.Y] = true;
            }
            scene.ColorizeRegion(b.X, b.Y, b.W, 1, b.Color, ConsoleColor.Black);
        }

        int rowPadY = boxSizeY - 2;
        int visPaddleX = (int)paddleX;

        for (int i = 0; i < paddleWidth; i++)
        {
            if (visPaddleX + i >= 0 && visPaddleX + i < boxSizeX)
            {
                WorkLayer.WriteChar('▀', visPaddleX + i, rowPadY);
                activeCells[visPaddleX + i, rowPadY] = true;
            }
        }

        scene.ColorizeRegion(visPaddleX, rowPadY, paddleWidth, 1, ConsoleColor.Green, ConsoleColor.Black);

        foreach (var b in balls)
        {
            if (!b.Active) continue;
            int bx = (int)b.Pos.X;
            int by = (int)b.Pos.Y;
            if (bx >= 0 && bx < boxSizeX && by >= 0 && by < boxSizeY)
            {
                WorkLayer.WriteChar('●', bx, by);
                scene.ColorizeRegion(bx, by, 1, 1, ConsoleColor.Yellow, ConsoleColor.Black);
                activeCells[bx, by] = true;
            }
        }

        foreach (var p in particles)
        {
            int px = (int)p.Pos.X;
            int py = (int)p.Pos.Y;
            if (px >= 0 && px < boxSizeX && py >= 0 && py < boxSizeY)
            {
                WorkLayer.WriteChar(p.Symbol, px, py);
                scene.ColorizeRegion(px, py, 1, 1, p.Color, ConsoleColor.Black);
                activeCells[px, py] = true;
            }
        }

        string hud = $"SPOILS: {score}  LIVES: {lives}  LEVEL: {level}";
        WorkLayer.WriteText(hud, 2, 0, false);
        scene.ColorizeRegion(2, 0, hud.Length, 1, ConsoleColor.White, ConsoleColor.Black);
        for (int i = 0; i < hud.Length; i++) if (2 + i < boxSizeX) activeCells[2 + i, 0] = true;

        if (currentState == GameState.GameOver)
        {
            string go = "GAME OVER";
            int gx = (boxSizeX / 2) - (go.Length / 2);
            int gy = boxSizeY / 2;
            WorkLayer.WriteText(go, gx, gy, false);
            scene.ColorizeRegion(gx, gy, go.Length, 1, ConsoleColor.White, ConsoleColor.Black);
            for (int i = 0; i < go.Length; i++) if (gx + i < boxSizeX) activeCells[gx + i, gy] = true;
        }

        // Colours empty cells in horizontal runs: if cells 5 to 9 are empty, one call covers width
        // 5 and x jumps to 9, then the loop moves it to 10.
        for (int y = 0; y < boxSizeY; y++)
        {
            for (int x = 0; x < boxSizeX; x++)
            {
                if (!activeCells[x, y])
                {
                    int blackRun = 1;
                    while (x + blackRun < boxSizeX && !activeCells[x + blackRun, y])
                    {
                        blackRun++;
                    }
                    scene.ColorizeRegion(x, y, blackRun, 1, ConsoleColor.Black, ConsoleColor.Black);
                    x += (blackRun - 1);
                }
            }
        }
    }

    /// <summary>
    /// A reference type, so assignments such as b.Pos.X change the ball's own position in place.
    /// </summary>
    private class Vector2
    {
        public double X;
        public double Y;
    }

    private class Ball
    {
        public Vector2 Pos = new();
        public Vector2 Vel = new();
        public bool Active = true;
        /// <summary>
        /// New balls start held on the paddle until a launch clears this.
        /// </summary>
        public bool StuckToPaddle = true;
    }

    private class Brick
    {
        public int X;
        public int Y;
        public int W;
        public int H;
        public int HP;
        public int MaxHP;
        public ConsoleColor Color;
        public bool Active = true;
    }

    private class Particle
    {
        public Vector2 Pos = new();
        public Vector2 Vel = new();
        public char Symbol;
        public int Life;
        public ConsoleColor Color;
    }

    private enum GameState { Playing, LevelComplete, GameOver }

    /// <summary>
    /// Mouse state captured in Init before enabling, read back in ProcessResult.
    /// </summary>
    private bool mouseWasEnabled = false;

    /// <summary>
    /// Runs once the result is set. It stops execution, turns the mouse off only if it was off
    /// before Init, and adds a positive score to Spoils when the fact chain is present. Outside the
    /// bonus selector it also restores the world scene, colours and music.
    /// </summary>
    public override void ProcessResult()
    {
        _isExecuting = false;
        if (!mouseWasEnabled) Helpers.MouseHelper.Disable();

        if (ocx?.ctx_Rationale?.State?.Facts != null && score > 0) ocx.ctx_Rationale.State.Facts.Spoils += score;

        if (!MP_BonusSelector.inSelector)
        {
            ActionFactory.SetAnimatedForeground(new ScenePackage
            {
                Raster = GameEngine.Foreground_SubRaster,
                Name = "SCENE_World",
                ctx_rationale = ocx?.ctx_Rationale
            });

            Rendering.ColorLogic.UpdateColor(ocx?.ctx_Rationale);
            Rendering.Sound.MusicLogic.UpdateMusic(ocx?.ctx_Rationale, false);
        }
    }
}
