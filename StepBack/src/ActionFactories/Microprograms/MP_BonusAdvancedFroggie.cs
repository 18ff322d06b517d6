/*
 * Runs a timed lane-crossing minigame on a 40×20 character box and produces one frame per
 * ProcessFrame call. Init sets up the raster, the first lanes, the sound and the background. Each
 * later frame does the following in order: it counts down the intro, takes one key through SendKey
 * and HandleInput, advances the visible lanes, tests the player's lane for a hit, and redraws
 * everything. Lanes are created lazily in a dictionary keyed by world lane index, and all of them
 * draw from one shared Random. The run ends through Die or Backspace, and both call ProcessResult
 * to report the spoils collected.
 */
using MoonSharp.Interpreter;
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;

namespace StepBack.ActionFactories.Microprograms
{
    public class MP_BonusAdvancedFroggie : Microprogram
    {
        private StepBack.WorldEmulator.OperationContext ocx;
        private ScenePackage scene;
        /// <summary>
        /// Private raster that owns WorkLayer; each frame's output is read back from WorkLayer.
        /// </summary>
        private Raster localRaster;
        private CharLayer WorkLayer;

        public override int boxSizeX { get => 40; }
        public override int boxSizeY { get => 20; }
        public override bool isExecuting { get => _isExecuting; }

        // Core Attributes
        private bool _isExecuting = false;
        /// <summary>
        /// Frames left in the intro. While it is above 2 the BONUS_SML glyph is drawn; the last
        /// frames before play are blank.
        /// </summary>
        private int preStart = 20;
        private Glyph bonusGlyph = null;

        // Game State
        private bool isAlive = true;
        private int score = 0;
        private int difficultyLevel = 1;
        private int spoils = 0;
        /// <summary>
        /// Seconds left, counted down with wall-clock deltas rather than per frame; each collected
        /// coin adds 5.
        /// </summary>
        private double timeRemaining = 60.0;

        // Camera & Player
        private int playerX = 20; // Center X (lane 20 of 40)
        /// <summary>
        /// Screen row of the player. Row 0 holds the HUD and row 19 is world lane
        /// cameraBottomLaneIndex, so world lane = cameraBottomLaneIndex + (19 - playerY).
        /// </summary>
        private int playerY = 18; // Fixed screen Y (18 out of 20)
        /// <summary>
        /// Net rows moved upward (up adds 1, down subtracts 1); drives the spoils formula and
        /// difficultyLevel.
        /// </summary>
        private int absolutePlayerY = 0; // Derived from crossing lanes
        /// <summary>
        /// World lane shown on the bottom screen row; it only grows, as the camera scrolls forward.
        /// </summary>
        private int cameraBottomLaneIndex = 0;
        /// <summary>
        /// High-water mark of absolutePlayerY; spoils are paid only when the player goes past it,
        /// so stepping back and forth pays nothing.
        /// </summary>
        private int maxRowsCrossed = 0; // Furthest row reached so far

        // Hazards
        private Dictionary<int, LaneData> lanes = new Dictionary<int, LaneData>();
        /// <summary>
        /// Updated on every frame, including the intro, so the first playable frame subtracts only
        /// one frame's gap from timeRemaining.
        /// </summary>
        private DateTime lastFrameTime;
        private bool musicStarted = false;

        // RNG shared by all lanes
        private Random rng = new Random();

        private enum LaneType { Safe, Road, Water }

        /// <summary>
        /// One horizontal lane. It holds its type and motion and the objects currently on it, which
        /// it moves, spawns and despawns itself.
        /// </summary>
        private class LaneData
        {
            public int Index;
            public bool IsSafe;
            public LaneType Type;
            public float Speed; // Unit per frame (Now handles float physics for smooth collision)
            /// <summary>
            /// Frames between spawns; SpawnTimer counts down from this value.
            /// </summary>
            public float SpawnRate; // Countdown frames until next spawn
            public float SpawnTimer;
            public List<LaneObject> Objects = new List<LaneObject>();
            private int width;
            /// <summary>
            /// The minigame's shared Random, so the content of a lane depends on the order in which
            /// lanes are generated.
            /// </summary>
            private Random rng;

            /// <summary>
            /// Settles the lane's type and motion once, at creation. Safe lanes keep Speed,
            /// SpawnRate and SpawnTimer at 0.
            /// </summary>
            public LaneData(int index, int width, Random rng)
            {
                this.Index = index;
                this.width = width;
                this.rng = rng;

                // Start lanes (0, 1, 2, 3) are always safe
                if (Index <= 3)
                {
                    IsSafe = true;
                    Type = LaneType.Safe;
                }
                else
                {
                    // Mix safe lanes, roads, and water lanes (every fifth lane is safe)
                    if (Index % 5 == 0)
                    {
                        IsSafe = true;
                        Type = LaneType.Safe;
                    }
                    else
                    {
                        IsSafe = false;
                        Type = rng.Next(2) == 0 ? LaneType.Road : LaneType.Water;

                        // Difficulty scales with lane index
                        float baseSpeed = 1.0f + (index * 0.15f);
                        // For example, index 7 gives baseSpeed 2.05, so |Speed| lies between 0.164
                        // and 0.574 columns per frame, with a random direction. The value is never
                        // zero, which the spawn code relies on for its direction.
                        Speed = (float)(0.08 + rng.NextDouble() * 0.20) * (rng.Next(2) == 0 ? 1 : -1) * baseSpeed;

                        // Higher difficulty lanes spawn faster
                        SpawnRate = Math.Max(30, 180 - (index * 2));
                        // A random starting phase, so lanes created together do not all spawn on
                        // the same frame.
                        SpawnTimer = rng.Next((int)SpawnRate);
                    }
                }
            }

            /// <summary>
            /// Advances one frame: it moves every object and drops those more than 5 columns
            /// outside the box. When the timer runs out it spawns one coin or one hazard at the
            /// edge the lane flows from.
            /// </summary>
            public void Update(int difficulty)
            {
                if (IsSafe) return;

                // Move existing
                for (int i = Objects.Count - 1; i >= 0; i--)
                {
                    Objects[i].X += Objects[i].Speed;

                    // Despawn OOB
                    if (Objects[i].X < -5 || Objects[i].X > width + 5)
                    {
                        Objects.RemoveAt(i);
                    }
                }

                // Spawning
                SpawnTimer--;
                if (SpawnTimer <= 0)
                {
                    SpawnTimer = SpawnRate;

                    // The coin chance falls by 1% per difficulty level, from 24% at level 1 to the
                    // 5% floor from level 20 on.
                    double coinSpawnChance = Math.Max(0.05, 0.25 - ((double)difficulty * 0.01));
                    if (rng.NextDouble() < coinSpawnChance)
                    {
                        // Spawn Coin
                        float directionSign = Math.Sign(Speed);
                        float coinSpeed = directionSign * 0.15f;

                        // Coins move at a fixed 0.15 in the lane's direction, whatever the lane's
                        // speed.
                        var coin = new LaneObject
                        {
                            X = Speed > 0 ? -1 : width,
                            Speed = coinSpeed,
                            Symbol = '♣',
                            Length = 1,
                            IsCollectible = true
                        };
                        Objects.Add(coin);
                    }
                    else
                    {
                        // Spawn Hazard (Car or Log)
                        int len = rng.Next(2, 5);
                        var obj = new LaneObject
                        {
                            X = Speed > 0 ? -len : width,
                            Speed = Speed,
                            Symbol = Type == LaneType.Road ? '▓' : 'O', // Car or Log
                            Length = len,
                            IsCollectible = false
                        };
                        Objects.Add(obj);
                    }
                }
            }

            /// <summary>
            /// Returns the first object whose columns overlap [playerX, playerX + playerWidth), or
            /// null. Example: X 5.7 with Length 3 covers 5..7, so a player at 7 is hit and a player
            /// at 8 is not.
            /// </summary>
            public LaneObject CheckCollision(int playerX, int playerWidth)
            {
                foreach (var obj in Objects)
                {
                    // Use float bounding box, truncated the same way as drawing
                    float startX = (int)obj.X;
                    float endX = startX + obj.Length;

                    if (playerX < endX && (playerX + playerWidth) > startX)
                    {
                        return obj;
                    }
                }
                return null;
            }
        }

        private class LaneObject
        {
            public float X;
            public float Speed;
            public char Symbol;
            public int Length = 1;
            public bool IsCollectible;
        }

        /// <summary>
        /// Must run before ProcessFrame, which uses WorkLayer, bonusGlyph and the lanes created
        /// here. Lanes -2 to 4 are generated up front, and 0 to 3 are forced safe.
        /// </summary>
        public override void Init(StepBack.WorldEmulator.OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            bonusGlyph = new Glyph("BONUS_SML");

            // Pre-generate the starting lanes
            for (int i = -2; i < 5; i++)
            {
                GetOrGenerateLane(i);
            }

            MusicLogic.StopMusic();
            SfxLogic.FireSfx("BonusSfx");
            lastFrameTime = DateTime.Now;

            // Outside the bonus selector, the world rationale is bound to ocx and switched to
            // WORLD, and ProcessResult later reads its Facts.
            if (!MP_BonusSelector.inSelector)
            {
                ocx.ctx_Rationale = SB.Rationale;
                ocx.ctx_Rationale.State.Context = GameContext.WORLD;
            }

            // -> BG
            StepBack.ActionFactories.ActionFactory.SetAnimatedBackground(new ScenePackage
            {
                Raster = GameEngine.Background_SubRaster,
                Name = "BG_JsPort_FIELD_RadarDetection",
                ctx_rationale = ocx.ctx_Rationale
            });
        }

        /// <summary>
        /// Clears the layer first, so after death or during blank intro frames an empty box is
        /// returned.
        /// </summary>
        public override char[][] ProcessFrame(StepBack.WorldEmulator.OperationContext ocx, ScenePackage pck)
        {
            WorkLayer.FillLayer();

            // Unconditional Delta Time Propagation and Preamble
            DateTime now = DateTime.Now;
            double deltaTime = (now - lastFrameTime).TotalSeconds;
            lastFrameTime = now;

            if (preStart > 0)
            {
                preStart--;
                // The clock is pinned at 60 during the intro, so the countdown begins with the
                // first playable frame.
                timeRemaining = 60.0;

                if (preStart >= 3)
                {
                    int centerX = (WorkLayer.Width / 2) - (bonusGlyph.size.Width / 2);
                    int centerY = (WorkLayer.Height / 2) - (bonusGlyph.size.Height / 2);
                    WorkLayer.DrawGlyph(bonusGlyph, centerX, centerY);
                }

                return WorkLayer.GetRaster();
            }

            if (!musicStarted)
            {
                MusicLogic.PlayMusic("BonusAdvancedFroggie");
                musicStarted = true;
            }

            // Die runs at most once, because isAlive is false afterwards and the frame returns
            // early.
            if (isAlive)
            {
                timeRemaining -= deltaTime;
                if (timeRemaining <= 0)
                {
                    timeRemaining = 0;
                    Die();
                }
            }

            if (!isAlive)
            {
                return WorkLayer.GetRaster();
            }

            // Process Inputs (e.g. from keyboard)
            SendKey(pck);

            // Always tick game logic (Hazards, camera)
            UpdateLanes();

            // Collision Detection
            CheckCollisions();

            // Draw stuff
            DrawGame();

            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Consumes at most one key per frame and clears fn_input, so a key is never handled twice.
        /// Backspace works even after death and reports the result through ProcessResult.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            if (scene.fn_input != null)
            {
                var key = scene.fn_input.Value;
                if (key == ConsoleKey.Backspace)
                {
                    // Back out of minigame
                    _isExecuting = false;
                    ProcessResult();
                    scene.fn_input = null;
                    return;
                }

                if (isAlive) HandleInput(key);
                scene.fn_input = null;
            }
        }

        /// <summary>
        /// Adds spoils to the Facts only when execution has stopped. The result is written to the
        /// execution context only if it is not already set, so the later of Die and Backspace does
        /// not overwrite the first.
        /// </summary>
        public override void ProcessResult()
        {
            if (!_isExecuting)
            {
                // Save spoils to facts
                if (ocx?.ctx_Rationale?.State?.Facts != null)
                {
                    ocx.ctx_Rationale.State.Facts.Spoils += spoils;
                }
            }

            // Signal the emulator that execution is done
            if (ocx?.ctx_ExecutionContext != null && !ocx.ctx_ExecutionContext.result.HasValue)
            {
                ocx.ctx_ExecutionContext.result = (long)spoils;
            }

            if (!MP_BonusSelector.inSelector)
            {
                // -> FG
                StepBack.ActionFactories.ActionFactory.SetAnimatedForeground(new ScenePackage
                {
                    Raster = GameEngine.Foreground_SubRaster,
                    Name = "SCENE_World",
                    ctx_rationale = ocx?.ctx_Rationale
                });

                ColorLogic.UpdateColor(ocx?.ctx_Rationale);
                MusicLogic.UpdateMusic(ocx?.ctx_Rationale, false);
            }
        }

        /// <summary>
        /// Moves the player one cell and then settles payout, camera and difficulty in that order.
        /// This means the payout uses the difficultyLevel from before the move.
        /// </summary>
        private void HandleInput(ConsoleKey key)
        {
            int lastAbsoluteY = absolutePlayerY;

            switch (key)
            {
                case ConsoleKey.UpArrow:
                    // Move up
                    playerY--;
                    absolutePlayerY++;
                    SfxLogic.FireSfx("Menu_Move");
                    break;
                case ConsoleKey.DownArrow:
                    // Move down
                    if (playerY < boxSizeY - 1)
                    {
                        playerY++;
                        absolutePlayerY--;
                        SfxLogic.FireSfx("Menu_Move");
                    }
                    break;
                case ConsoleKey.LeftArrow:
                    if (playerX > 0)
                    {
                        playerX--;
                        SfxLogic.FireSfx("Menu_Move");
                    }
                    break;
                case ConsoleKey.RightArrow:
                    // The limit is 38 so that the two-wide sprite stays inside 40 columns.
                    if (playerX < boxSizeX - 2)
                    {
                        playerX++;
                        SfxLogic.FireSfx("Menu_Move");
                    }
                    break;
            }

            // Check Camera Scroll
            int midY = boxSizeY / 2; // Let's say camera pivots at middle of screen

            if (absolutePlayerY > maxRowsCrossed)
            {
                // Crossed a new lane!
                int frontierLaneY = cameraBottomLaneIndex + (boxSizeY - 1 - playerY);
                var newLane = GetOrGenerateLane(frontierLaneY);

                if (!newLane.IsSafe)
                {
                    int carsCrossed = newLane.Objects.Count;
                    // Example: absolutePlayerY 35 with difficultyLevel 4 gives a base of 8; 3
                    // objects on the lane add 2, so spoils rise by 10 and score by 100.
                    int baseSpoils = (1 + absolutePlayerY / 30) * difficultyLevel;
                    int bonusPerCar = carsCrossed > 0 ? carsCrossed - 1 : 0;
                    int spoilsEarned = baseSpoils + bonusPerCar;
                    spoils += spoilsEarned;
                    score += spoilsEarned * 10;
                }
                maxRowsCrossed = absolutePlayerY;
            }

            // Proportional Forward Scrolling (Infinite)
            if (playerY < midY)
            {
                // This keeps the mapping to world lanes fixed. For example, with camera 0 and
                // playerY 9 (lane 10), the camera becomes 1 and playerY 10, which is still lane
                // 10.
                int scrollAmount = midY - playerY;
                cameraBottomLaneIndex += scrollAmount;
                playerY += scrollAmount;
            }

            // Difficulty ramp up
            difficultyLevel = 1 + (absolutePlayerY / 10);
        }

        /// <summary>
        /// Ticks only the 20 lanes in view, so lanes below the camera freeze and keep their
        /// objects.
        /// </summary>
        private void UpdateLanes()
        {
            for (int i = cameraBottomLaneIndex; i < cameraBottomLaneIndex + boxSizeY; i++)
            {
                var lane = GetOrGenerateLane(i);
                lane.Update(difficultyLevel);
            }
        }

        private void CheckCollisions()
        {
            int playerWorldY = cameraBottomLaneIndex + (boxSizeY - 1 - playerY);
            var lane = GetOrGenerateLane(playerWorldY);

            // Safe lanes have no objects, because their Update returns early.
            if (lane.IsSafe) return; // Safe from cars

            // Any object that is not a coin ends the run, on road and water lanes alike; only
            // empty cells are safe to stand on.
            var hit = lane.CheckCollision(playerX, 2); // Froggie is 'oo' so 2 width. 
            if (hit != null)
            {
                if (hit.IsCollectible)
                {
                    // Collect coin!
                    timeRemaining += 5.0;
                    // The coin is removed so that it is collected only once.
                    lane.Objects.Remove(hit);
                    SfxLogic.FireSfx("BonusSfx");
                }
                else
                {
                    // Hit by a car or a log!
                    Die();
                }
            }
        }

        /// <summary>
        /// Stops the run and reports the result at once. ProcessFrame then returns blank frames.
        /// </summary>
        private void Die()
        {
            isAlive = false;
            SfxLogic.FireSfx("VRUN_DamageRespawn");
            _isExecuting = false;

            ProcessResult();
        }

        private void DrawGame()
        {
            // Row 0 is the HUD bar; lanes fill rows 1 to 19.
            scene.ColorizeRegion(0, 0, boxSizeX, 1, ConsoleColor.Black, ConsoleColor.White);

            // Draw lanes from bottom up
            for (int c = 1; c < boxSizeY; c++)
            {
                int worldY = cameraBottomLaneIndex + (boxSizeY - 1 - c);
                var lane = GetOrGenerateLane(worldY);

                char bgChar = lane.IsSafe ? ' ' : (lane.Type == LaneType.Water ? '~' : '.');
                ConsoleColor bgColor = lane.IsSafe ? ConsoleColor.Black : (lane.Type == LaneType.Water ? ConsoleColor.DarkBlue : ConsoleColor.DarkGray);
                ConsoleColor textColor = lane.IsSafe ? ConsoleColor.White : (lane.Type == LaneType.Water ? ConsoleColor.Blue : ConsoleColor.Gray);

                // Fill background row
                string fillStr = new string(bgChar, boxSizeX);
                WorkLayer.WriteLine(fillStr, 0, c);

                // Colorize background row
                scene.ColorizeRegion(0, c, boxSizeX, 1, bgColor, textColor);

                // Draw Objects
                foreach (var obj in lane.Objects)
                {
                    for (int j = 0; j < obj.Length; j++)
                    {
                        // Truncates X in the same way as CheckCollision, so what is drawn matches
                        // what can hit.
                        int renderX = (int)obj.X + j;
                        if (renderX >= 0 && renderX < boxSizeX)
                        {
                            WorkLayer.WriteChar(obj.Symbol, renderX, c);
                            // Highlight objects
                            var color = obj.IsCollectible ? ConsoleColor.Cyan : (lane.Type == LaneType.Road ? ConsoleColor.Red : ConsoleColor.Yellow);
                            scene.ColorizeRegion(renderX, c, 1, 1, bgColor, color);
                        }
                    }
                }
            }

            // Draw Player 'oo'
            WorkLayer.WriteText("oo", playerX, playerY);
            // Leaves the colors of the HUD row alone if the sprite ever sits on row 0.
            if (playerY != 0)
            {
                scene.ColorizeRegion(playerX, playerY, 2, 1, ConsoleColor.Green, ConsoleColor.Black);
            }

            // Draw HUD
            WorkLayer.WriteText($"LVL {difficultyLevel} | ♦ {spoils}", 1, 0);

            string timeStr = $"TIME {timeRemaining:F1}";
            WorkLayer.WriteText(timeStr, boxSizeX - timeStr.Length - 1, 0);
        }

        /// <summary>
        /// Creates a lane the first time its index is asked for and keeps it for the rest of the
        /// run, so revisiting a lane shows the same layout.
        /// </summary>
        private LaneData GetOrGenerateLane(int index)
        {
            if (lanes.ContainsKey(index)) return lanes[index];

            // Generate a new lane
            var lane = new LaneData(index, boxSizeX, rng);
            lanes[index] = lane;
            return lane;
        }
    }
}
