/*
 * A one-life breakout mini-game drawn into an 80×24 character box and advanced one frame per
 * ProcessFrame call. Init stores the context, builds a raster with one char layer, sets the
 * background and calls ResetGame, which lays out bricks and parks a ball on the paddle. Each frame
 * first checks for a result, then shows a BONUS banner for a short countdown, then handles input
 * in SendKey, advances physics or the level-change timer, and redraws everything in Render.
 * Writing the score into ocx.ctx_ExecutionContext.result ends the game: the next frame calls
 * ProcessResult, which credits the score to Spoils and stops execution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    public class MP_BonusAdvancedBreakout : Microprogram
    {
        /// <summary>
        /// Playing runs physics; LevelComplete waits for introTimer before loading the next level;
        /// GameOver only reacts to Enter and Backspace.
        /// </summary>
        private enum GameState { Playing, LevelComplete, GameOver }
        
        /// <summary>
        /// A mutable reference type, so each Ball and Particle creates its own instances and moves
        /// them in place.
        /// </summary>
        private class Vector2 { public double X, Y; }
        /// <summary>
        /// While StuckToPaddle is true the ball's position is recomputed from the paddle every
        /// physics frame, until Enter launches it.
        /// </summary>
        private class Ball { public Vector2 Pos = new Vector2(); public Vector2 Vel = new Vector2(); public bool Active = true; public bool StuckToPaddle = true; }
        /// <summary>
        /// HP counts the hits left before the brick goes inactive; Color is picked from the
        /// starting HP in LoadLevel.
        /// </summary>
        private class Brick { public int X, Y, W, H, HP, MaxHP; public bool Active = true; public ConsoleColor Color; }
        /// <summary>
        /// Life is the number of physics frames before the particle is removed.
        /// </summary>
        private class Particle { public Vector2 Pos = new Vector2(), Vel = new Vector2(); public char Symbol; public int Life; public ConsoleColor Color; }
        
        private GameState currentState = GameState.Playing;
        private List<Ball> balls = new List<Ball>();
        private List<Brick> bricks = new List<Brick>();
        private List<Particle> particles = new List<Particle>();
        
        /// <summary>
        /// Added to or subtracted from paddleVel once per arrow key press; it is also the base of
        /// the ball speed cap after a paddle bounce.
        /// </summary>
        private const double PaddleAccel = 1.5;
        /// <summary>
        /// Applied once per physics frame, so a single press fades: 1.5 becomes 1.2, then 0.96, and
        /// so on.
        /// </summary>
        private const double PaddleFriction = 0.8;
        private const double BallBaseSpeed = 0.8;
        private const double MaxPaddleSpeed = 3.0;
        
        private double paddleX = 0;
        private int paddleWidth = 14;
        private double paddleVel = 0;
        
        private int score = 0;
        /// <summary>
        /// Starting at one life means that losing every ball once ends the game.
        /// </summary>
        private int lives = 1;
        private int level = 1;
        /// <summary>
        /// Reset only in ResetGame, so it keeps counting across levels; it raises the paddle speed
        /// cap, the ball speed cap and the points per brick.
        /// </summary>
        private int bricksDestroyed = 0;
        
        private Random rng = new Random();
        /// <summary>
        /// Counts frames spent in LevelComplete before the next level starts.
        /// </summary>
        private int introTimer = 0;
        
        private bool _isExecuting;
        public override bool isExecuting => _isExecuting;
        
        private OperationContext ocx;
        private ScenePackage scene;
        private Raster localRaster;
        private CharLayer WorkLayer;
        
        public override int boxSizeX => 80;
        public override int boxSizeY => 24;

        private bool musicPlayed = false;
        /// <summary>
        /// Frames of the intro banner; the glyph is redrawn while the decremented value is at least
        /// 3, i.e. on 17 of the 20 frames.
        /// </summary>
        private int preStart = 20;
        private Glyph bonusGlyph;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;
            
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);
            
            bonusGlyph = new Glyph("BONUS", null, null);
            
            // Only outside the bonus selector is the rationale replaced with SB.Rationale and its
            // context set to WORLD; ProcessResult checks the same flag before restoring the world
            // scene.
            if (!MP_BonusSelector.inSelector)
            {
                ocx.ctx_Rationale = SB.Rationale;
                ocx.ctx_Rationale.State.Context = GameContext.WORLD;
            }

            ActionFactory.SetAnimatedBackground(new ScenePackage {
                Raster = GameEngine.Background_SubRaster,
                Name = "BG_JsPort_FIELD_WheelOfStars",
                ctx_rationale = ocx.ctx_Rationale
            });
            MusicLogic.StopMusic();
            SfxLogic.FireSfx("BonusSfx");
            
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
        /// Clears balls as well as bricks, so every caller must follow it with ResetPaddleAndBall
        /// or no ball exists.
        /// </summary>
        private void LoadLevel()
        {
            bricks.Clear();
            balls.Clear();
            particles.Clear();

            // The number of rows grows with the level: 4 at level 1, up to the rows that fit above
            // the ball's start row. Rows are spaced two lines apart from y = 4.
            int numRows = 3 + level;
            int numCols = 8; 
            int startY = 4;
            
            int margin = 1;
            // With 8 columns and a margin of 1: totalMargin is 9, areaWidth is 71, and integer
            // division gives brickW 8, so bricks start at x = 1, 10, …, 64 and the last one ends
            // at 72.
            int totalMargin = (numCols + 1) * margin;
            int areaWidth = boxSizeX - totalMargin;
            int brickW = areaWidth / numCols;
            int brickH = 1;
            // The cap is (24 - 4 - 4) / 2 + 1 = 9 rows, at y = 4 through 20; 3 + level reaches it
            // at level 6.
            numRows = Math.Min(numRows, (boxSizeY - 4 - startY) / (brickH + 1) + 1);

            for (int r = 0; r < numRows; r++)
            {
                for (int c = 0; c < numCols; c++)
                {
                    // Make some bricks pattern for higher levels
                    if (level > 1 && (r + c) % 2 == 0 && rng.NextDouble() > 0.8)
                        continue;

                    Brick b = new Brick {
                        X = margin + c * (brickW + margin),
                        Y = startY + r * (brickH + 1),
                        W = brickW,
                        H = brickH,
                        HP = 1,
                        MaxHP = 1,
                        Color = ConsoleColor.Cyan
                    };

                    // The red two-hit chance is 0.1 × level, reaching certainty at level 10;
                    // otherwise a second roll makes a grey three-hit brick 20% of the time. At
                    // level 1 that gives roughly 10% red, 18% grey and 72% cyan.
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

        private void ResetPaddleAndBall()
        {
            // 80 / 2 - 14 / 2 = 33, so the paddle covers x 33–46 and the ball starts at x 40, y
            // 21, one row above the paddle drawn at row 22.
            paddleX = boxSizeX / 2 - paddleWidth / 2;
            paddleVel = 0;
            balls.Clear();
            balls.Add(new Ball {
                Pos = new Vector2 { X = paddleX + paddleWidth / 2, Y = boxSizeY - 3 },
                Vel = new Vector2 { X = 0, Y = 0 },
                StuckToPaddle = true
            });
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (!_isExecuting) return null;

            // Once a result is set, the game is finalized and the last raster is returned; after
            // that _isExecuting is false and later calls return null.
            if (ocx.ctx_ExecutionContext.result != null) 
            {
                ProcessResult();
                return WorkLayer.GetRaster();
            }

            // Input is still read and cleared during the countdown, so arrow presses build paddle
            // velocity and Enter can launch the ball before physics begins.
            if (preStart > 0) {
                preStart--;
                
                if (preStart >= 3) {
                    int yPos = (this.WorkLayer.Height / 2) - (bonusGlyph.size.Height / 2);
                    int xPos = (this.WorkLayer.Width / 2) - (bonusGlyph.size.Width / 2);
                    WorkLayer.DrawGlyph(bonusGlyph, xPos, yPos);
                    scene.ColorizeRegion(xPos, yPos, bonusGlyph.size.Width, bonusGlyph.size.Height, ConsoleColor.Black, ConsoleColor.Yellow);
                }
                
                SendKey(scene);
                return WorkLayer.GetRaster();
            }

            // Music is started once, on the first frame after the countdown.
            if (!musicPlayed) {
                musicPlayed = true;
                MusicLogic.PlayMusic("BonusAdvancedBreakout");
            }

            SendKey(scene);

            if (currentState == GameState.Playing)
            {
                UpdatePhysics();
            }
            else if (currentState == GameState.LevelComplete)
            {
                introTimer++;
                // The pause between levels is 61 frames, since introTimer has to pass 60.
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
        /// Handles at most one key per frame, because fn_input is cleared after it is read.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            if (scene.fn_input != null)
            {
                switch (scene.fn_input)
                {
                    case ConsoleKey.LeftArrow:
                        paddleVel -= PaddleAccel;
                        break;
                    case ConsoleKey.RightArrow:
                        paddleVel += PaddleAccel;
                        break;
                    case ConsoleKey.Enter:
                        if (currentState == GameState.Playing)
                        {
                            foreach (var ball in balls)
                            {
                                if (ball.StuckToPaddle)
                                {
                                    ball.StuckToPaddle = false;
                                    ball.Vel.Y = -BallBaseSpeed;
                                    // The launch angle mixes a quarter of the paddle velocity with
                                    // noise in [-0.5, 0.5); for example, a paddleVel of 2 gives an
                                    // X velocity between 0 and 1.
                                    ball.Vel.X = (paddleVel * 0.25) + (rng.NextDouble() * 1 - 0.5);
                                }
                            }
                        }
                        else if (currentState == GameState.GameOver)
                        {
                            ocx.ctx_ExecutionContext.result = score; 
                        }
                        break;
                    case ConsoleKey.Backspace:
                        ocx.ctx_ExecutionContext.result = score; // Exit game
                        break;
                }
                scene.fn_input = null;
            }
        }

        private void UpdatePhysics()
        {
            // Update paddle
            double currentMaxSpeed = MaxPaddleSpeed * (1.0 + (bricksDestroyed * 0.05)); // Max paddle speed increases slightly with destruction
            // Position moves by the current velocity before friction and clamping, so the speed
            // cap only limits what is carried into the next frame.
            paddleX += paddleVel;
            paddleVel *= PaddleFriction; // Friction
            
            // Limit paddle speed
            if (Math.Abs(paddleVel) > currentMaxSpeed)
            {
                paddleVel = Math.Sign(paddleVel) * currentMaxSpeed;
            }

            if (paddleX < 1) { paddleX = 1; paddleVel = -paddleVel * 0.5; }
            // The paddle stays between x 1 and 65 (80 - 14 - 1); hitting an edge reverses its
            // velocity and halves it.
            if (paddleX > boxSizeX - paddleWidth - 1) { paddleX = boxSizeX - paddleWidth - 1; paddleVel = -paddleVel * 0.5; }

            // Stays true only if no ball in the list is active; a stuck ball counts as active.
            bool allBallsLost = true;

            // Update balls (including sweeping for thin walls)
            for (int i = balls.Count - 1; i >= 0; i--)
            {
                Ball ball = balls[i];
                if (!ball.Active) continue;
                allBallsLost = false;

                if (ball.StuckToPaddle)
                {
                    // Ball follows paddle
                    ball.Pos.X = paddleX + paddleWidth / 2;
                    ball.Pos.Y = boxSizeY - 3;
                    continue;
                }
                
                double moveDist = Math.Sqrt(ball.Vel.X * ball.Vel.X + ball.Vel.Y * ball.Vel.Y);
                // Each sample step covers at most 0.4 cells so a fast ball cannot skip over a
                // one-row brick; a speed of 1.0 gives ceil(2.5) = 3 samples.
                int subSteps = (int)Math.Ceiling(moveDist / 0.4);
                if (subSteps < 1) subSteps = 1;
                
                bool brickHitThisFrame = false;
                
                double startX = ball.Pos.X;
                double startY = ball.Pos.Y;

                for (int step = 1; step <= subSteps; step++)
                {
                    double t = step / (double)subSteps;
                    double currX = startX + ball.Vel.X * t;
                    double currY = startY + ball.Vel.Y * t;
                    
                    // Check brick collision at sub-step position
                    foreach (var brick in bricks)
                    {
                        if (!brick.Active) continue;
                        
                        if (currX >= brick.X && currX < brick.X + brick.W && 
                            currY >= brick.Y && currY < brick.Y + brick.H)
                        {
                            // Determine normal based on sub-step position vs brick edge
                            double prevX = startX + ball.Vel.X * ((step - 1) / (double)subSteps);
                            double prevY = startY + ball.Vel.Y * ((step - 1) / (double)subSteps);
                            
                            // The previous sample decides the bounce axis: if it was already
                            // within the brick's columns, the ball entered through the top or
                            // bottom, so Y flips; if it was within the brick's rows only, X flips;
                            // a diagonal corner entry also flips Y.
                            bool wasInsideX = prevX >= brick.X && prevX < brick.X + brick.W;
                            bool wasInsideY = prevY >= brick.Y && prevY < brick.Y + brick.H;
                            
                            if (wasInsideX && !wasInsideY) ball.Vel.Y *= -1;
                            else if (!wasInsideX && wasInsideY) ball.Vel.X *= -1;
                            else ball.Vel.Y *= -1;
                            
                            // Back position up to prev step to avoid sticking
                            ball.Pos.X = prevX;
                            ball.Pos.Y = prevY;
                            
                            HitBrick(brick);
                            
                            brickHitThisFrame = true;
                            break;
                        }
                    }
                    
                    if (brickHitThisFrame) break;
                }

                if (!brickHitThisFrame)
                {
                    // Without a hit the full velocity is applied, which ends at the same point as
                    // the final sample.
                    ball.Pos.X += ball.Vel.X;
                    ball.Pos.Y += ball.Vel.Y;
                }

                // Walls
                if (ball.Pos.X <= 0) { ball.Pos.X = 0; ball.Vel.X *= -1; }
                if (ball.Pos.X >= boxSizeX - 1) { ball.Pos.X = boxSizeX - 1; ball.Vel.X *= -1; }
                if (ball.Pos.Y <= 0) { ball.Pos.Y = 0; ball.Vel.Y *= -1; }
                if (ball.Pos.Y >= boxSizeY) { ball.Active = false; continue; }

                // Paddle
                if (ball.Pos.Y >= boxSizeY - 3 && ball.Pos.Y < boxSizeY && ball.Vel.Y > 0)
                {
                    if (ball.Pos.X >= paddleX && ball.Pos.X <= paddleX + paddleWidth)
                    {
                        ball.Vel.Y *= -1;
                        
                        // Add angle based on hit position
                        double hitPoint = (ball.Pos.X - (paddleX + paddleWidth / 2)) / (paddleWidth / 2.0);
                        ball.Vel.X += hitPoint * 0.5;
                        
                        // Paddle velocity transfers a bit to ball
                        ball.Vel.X += paddleVel * 0.3;
                        
                        // Cap ball velocity
                        double speed = Math.Sqrt(ball.Vel.X * ball.Vel.X + ball.Vel.Y * ball.Vel.Y);
                        // The cap is 1.5 + 0.05 per destroyed brick, e.g. 2.0 after 10; the vector
                        // is scaled down but keeps its direction.
                        double maxBallSpeed = PaddleAccel + (bricksDestroyed * 0.05);
                        if (speed > maxBallSpeed)
                        {
                            ball.Vel.X = (ball.Vel.X / speed) * maxBallSpeed;
                            ball.Vel.Y = (ball.Vel.Y / speed) * maxBallSpeed;
                        }
                        
                        // Keeps the ball from bouncing almost horizontally by forcing at least 0.2
                        // of upward speed.
                        if (Math.Abs(ball.Vel.Y) < 0.2) ball.Vel.Y = -0.2;
                        
                        SpawnParticles(ball.Pos.X, ball.Pos.Y, ConsoleColor.White, 5);
                        SfxLogic.FireSfx("World_Move");
                    }
                }
            }

            if (allBallsLost)
            {
                // With one life this always leads to GameOver, and the result is set at once, so
                // the next frame finalizes the game.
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

            // Check level complete
            if (bricks.All(b => !b.Active || b.HP >= 999))
            {
                currentState = GameState.LevelComplete;
            }

            // Update particles
            UpdateParticles();
        }

        private void HitBrick(Brick b)
        {
            b.HP--;
            if (b.HP <= 0)
            {
                b.Active = false;
                bricksDestroyed++;
                // bricksDestroyed is incremented first, so the first brick scores 12, the second
                // 14, and so on.
                score += 10 + (bricksDestroyed * 2);
                
                // Speed up balls
                foreach(var ball in balls)
                {
                    // Every moving ball gains 2% speed per destroyed brick; the paddle bounce cap
                    // is the only check that pulls it back.
                    if (!ball.StuckToPaddle)
                    {
                        ball.Vel.X *= 1.02;
                        ball.Vel.Y *= 1.02;
                    }
                }

                SpawnParticles(b.X + b.W/2, b.Y, b.Color, 10);
                SfxLogic.FireSfx("Pickup_Artifact");
            }
            else
            {
                SfxLogic.FireSfx("Menu_Move");
            }
        }

        private void UpdateParticles()
        {
            // Iterates backwards so RemoveAt does not skip the next particle.
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                var p = particles[i];
                p.Pos.X += p.Vel.X;
                p.Pos.Y += p.Vel.Y;
                p.Vel.Y += 0.05; // Gravity
                p.Life--;
                if (p.Life <= 0) particles.RemoveAt(i);
            }
        }

        private void SpawnParticles(double x, double y, ConsoleColor color, int count)
        {
            for (int i = 0; i < count; i++)
            {
                particles.Add(new Particle {
                    Pos = new Vector2 { X = x, Y = y },
                    Vel = new Vector2 { X = (rng.NextDouble() - 0.5), Y = (rng.NextDouble() - 0.5) },
                    Color = color,
                    Life = rng.Next(5, 15),
                    Symbol = '*'
                });
            }
        }
        private void Render()
        {
            WorkLayer.FillLayer(' ');
            // Marks every cell drawn this frame so the final pass can color the rest black on
            // black.
            bool[,] pressed = new bool[boxSizeX, boxSizeY];

            // Draw Bricks
            foreach (var b in bricks)
            {
                if (!b.Active) continue;
                for (int x = 0; x < b.W; x++)
                {
                    WorkLayer.WriteChar('█', b.X + x, b.Y);
                    // The bounds check keeps the array index in range even if a brick reached the
                    // box edge.
                    if (b.X + x < boxSizeX && b.Y < boxSizeY) pressed[b.X + x, b.Y] = true;
                }
                scene.ColorizeRegion(b.X, b.Y, b.W, 1, b.Color, ConsoleColor.Black);
            }

            // Draw Paddle
            int psX = (int)paddleX;
            for (int i = 0; i < paddleWidth; i++)
            {
                if (psX + i >= 0 && psX + i < boxSizeX) {
                    WorkLayer.WriteChar('▀', psX + i, boxSizeY - 2);
                    pressed[psX + i, boxSizeY - 2] = true;
                }
            }
            scene.ColorizeRegion(psX, boxSizeY - 2, paddleWidth, 1, ConsoleColor.Green, ConsoleColor.Black);

            // Draw Balls
            foreach (var ball in balls)
            {
                if (!ball.Active) continue;
                int bx = (int)ball.Pos.X;
                int by = (int)ball.Pos.Y;
                if (bx >= 0 && bx < boxSizeX && by >= 0 && by < boxSizeY)
                {
                    WorkLayer.WriteChar('●', bx, by);
                    scene.ColorizeRegion(bx, by, 1, 1, ConsoleColor.Yellow, ConsoleColor.Black);
                    pressed[bx, by] = true;
                }
            }

            // Draw Particles
            foreach (var p in particles)
            {
                int px = (int)p.Pos.X;
                int py = (int)p.Pos.Y;
                if (px >= 0 && px < boxSizeX && py >= 0 && py < boxSizeY)
                {
                    WorkLayer.WriteChar(p.Symbol, px, py);
                    scene.ColorizeRegion(px, py, 1, 1, p.Color, ConsoleColor.Black);
                    pressed[px, py] = true;
                }
            }

            // Draw UI
            string info = $"SPOILS: {score}  LIVES: {lives}  LEVEL: {level}";
            WorkLayer.WriteText(info, 2, 0);
            scene.ColorizeRegion(2, 0, info.Length, 1, ConsoleColor.White, ConsoleColor.Black);
            // The HUD label reads SPOILS because the score is what ProcessResult adds to
            // Facts.Spoils.
            for (int i = 0; i < info.Length; i++) if (2+i < boxSizeX) pressed[2+i, 0] = true;

            if (currentState == GameState.GameOver)
            {
                string goText = "GAME OVER";
                int txX = boxSizeX / 2 - goText.Length / 2;
                int txY = boxSizeY / 2;
                WorkLayer.WriteText(goText, txX, txY);
                scene.ColorizeRegion(txX, txY, goText.Length, 1, ConsoleColor.White, ConsoleColor.Black);
                for (int i = 0; i < goText.Length; i++) if (txX + i < boxSizeX) pressed[txX+i, txY] = true;
            }

            // Black out everything that wasn't drawn inside the bounding box
            for (int y = 0; y < boxSizeY; y++)
            {
                for (int x = 0; x < boxSizeX; x++)
                {
                    if (pressed[x, y] == false)
                    {
                        int w = 1;
                        while (x + w < boxSizeX && pressed[x + w, y] == false) { w++; }
                        scene.ColorizeRegion(x, y, w, 1, ConsoleColor.Black, ConsoleColor.Black);
                        x += (w - 1);
                    }
                }
            }
        }

        public override void ProcessResult()
        {
            // Clearing this flag makes every later ProcessFrame call return null at once.
            _isExecuting = false;
            
            // Only a positive score is added, and only when every link in the context chain is
            // non-null.
            if (ocx?.ctx_Rationale?.State?.Facts != null && score > 0)
            {
                ocx.ctx_Rationale.State.Facts.Spoils += score;
            }

            // The world foreground, colors and music are restored only when the game was not
            // started from the bonus selector, matching the rationale setup in Init.
            if (!MP_BonusSelector.inSelector)
            {
                ActionFactory.SetAnimatedForeground(new ScenePackage {
                    Raster = GameEngine.Foreground_SubRaster,
                    Name = "SCENE_World",
                    ctx_rationale = ocx?.ctx_Rationale
                });

                ColorLogic.UpdateColor(ocx?.ctx_Rationale);
                MusicLogic.UpdateMusic(ocx?.ctx_Rationale, false);
            }
        }
    }
}
