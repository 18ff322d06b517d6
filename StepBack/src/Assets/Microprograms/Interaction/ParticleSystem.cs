/*
 * Runs a single static particle simulation over a CharLayer whose coordinates are character cells.
 * Spawn helpers (object, bullet and blast explosions, FireBullet, FireBlast) and the particles'
 * own trail spawners all append to one shared list. The static Tick advances every particle once
 * per call and removes those marked dead, and Render draws the survivors offset by a camera into a
 * clipped viewport, colouring each cell through ColorGrid. Collisions test world glyphs against a
 * fixed solid set and test enemies from NanoEntity.Entities, whose grid cells are scaled to 5
 * columns by 3 rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StepBack.Assets.NanoEntities;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using Point = System.Drawing.Point;

namespace StepBack.Assets.Microprograms.Interaction
{
    /// <summary>
    /// Holds its particle list and random source as static fields, so there is one simulation per
    /// process; Clear resets it.
    /// </summary>
    public static class ParticleSystem
    {
        /// <summary>
        /// Base particle: X/Y and VelX/VelY are in layer cells and are truncated to int for
        /// collision and drawing. A subclass's Tick must set IsDead for the particle to be removed
        /// by ParticleSystem.Tick.
        /// </summary>
        abstract public class Particle
        {
            public double X { get; set; }
            public double Y { get; set; }
            public double VelX { get; set; }
            public double VelY { get; set; }
            public char Symbol { get; set; } = '*';
            public ConsoleColor Color { get; set; }
            public int Life { get; set; } // Ticks until disappearance
            public bool IsDead { get; set; }
            /// <summary>
            /// Defaults to false here, but SimpleParticle's constructor defaults it to true.
            /// </summary>
            public bool HasGravity { get; set; } = false;

            // Optional callback when particle collides (bullets use this)
            public Action OnCollision { get; set; } = null;

            /// <summary>
            /// Added to VelY once per tick while HasGravity is set, so a value of 0.2 turns a
            /// resting particle's fall speed into 0.2, 0.4, 0.6 over three ticks.
            /// </summary>
            public double GravityAmount { get; set; } = 0.2;

            /// <summary>
            /// Called once per ParticleSystem.Tick with the layer used for bounds and solid-glyph
            /// checks.
            /// </summary>
            abstract public void Tick(CharLayer world);

            /// <summary>
            /// Treats every cell outside the layer as solid, so callers may pass any coordinate
            /// without the raster being indexed out of range.
            /// </summary>
            protected bool CheckCollision(CharLayer world, int checkX, int checkY)
            {
                // Check holes, borders and starwall
                if (checkX < 0 || checkX >= world.Width || checkY < 0 || checkY >= world.Height)
                    return true;

                char[][] raster = world.GetRaster();
                // The raster is indexed row first, so Y selects the row and X the column.
                char targetChar = raster[checkY][checkX];

                // Any glyph not in this set, including a space, lets the particle pass.
                return "┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(targetChar);
                
            }
        }

        /// <summary>
        /// Moves by its velocity each tick, with optional gravity and optional trail, and bounces
        /// off solid cells when gravity is on.
        /// </summary>
        public class SimpleParticle : Particle
        {
            /// <summary>
            /// Counts ticks between trails; with spawnsTrail set, a trail appears on every second
            /// surviving tick.
            /// </summary>
            int trailSpawnCounter = 0;
            bool spawnsTrail = false;
            
            /// <summary>
            /// Arguments are stored as given; a zero or negative life makes the particle die on its
            /// first Tick without moving.
            /// </summary>
            public SimpleParticle(
                double x, 
                double y, 
                double velX, 
                double velY, 
                char symbol, 
                ConsoleColor color, 
                int life, 
                bool hasGravity = true, 
                double gravityAmount = 0.2,
                bool spawnsTrail = false)
            {
                X = x;
                Y = y;
                VelX = velX;
                VelY = velY;
                Symbol = symbol;
                Color = color;
                Life = life;
                HasGravity = hasGravity;
                GravityAmount = gravityAmount;
                this.spawnsTrail = spawnsTrail;
            }

            /// <summary>
            /// Life is checked before anything else, so a particle created with life 1 is removed
            /// on its first tick and never moves or leaves a trail.
            /// </summary>
            public override void Tick(CharLayer world)
            {
                Life--;
                

                if (Life <= 0)
                {
                    IsDead = true;
                    return;
                }

                // The trail is spawned before the move, so it marks the cell the particle is
                // leaving.
                if (spawnsTrail)
                {
                    trailSpawnCounter++;
                    if (trailSpawnCounter >= 2)
                    {
                        trailSpawnCounter = 0;
                        SpawnTrailParticle();
                    }
                }

                // Apply gravity (Vertical)
                if (HasGravity)
                    VelY += GravityAmount; // Gravity acceleration

                // Update position
                X += VelX;
                // Leaving the layer kills the particle silently instead of counting as a
                // collision.
                Y += VelY;

                // Check world bounds
                if (X < 0 || X >= world.Width || Y < 0 || Y >= world.Height)
                {
                    IsDead = true;
                    return;
                }

                // X and Y are non-negative at this point, so the cast acts as a floor.
                int pX = (int)X;
                int pY = (int)Y;

                // Check collision
                if (CheckCollision(world, pX, pY))
                {
                    // Worked example: VelY 0.6 becomes -0.3 and VelX 1.0 becomes 0.8; a hit at
                    // VelY 0.15 gives -0.075, below 0.1, so the particle dies instead of bouncing
                    // again.
                    if (HasGravity)
                    {
                        VelY *= -0.5; // Bounce vertically
                        VelX *= 0.8; // Slow down horizontally

                        if (Math.Abs(VelY) < 0.1)
                        {
                            IsDead = true;
                        }
                    }
                    else
                    {
                        // A particle without gravity dies on the first solid cell it reaches.
                        IsDead = true;
                    }
                }
            }

            /// <summary>
            /// Leaves a motionless TrailParticle with this particle's glyph and colour at its
            /// current position, living 20 to 29 ticks since rng.Next(10) returns 0 to 9.
            /// </summary>
            private void SpawnTrailParticle()
            {
                TrailParticle trailParticle = new TrailParticle(
                    X,
                    Y,
                    Symbol,
                    Color,
                    20 + rng.Next(10)
                );
                // Appended to the shared list while ParticleSystem.Tick is iterating, so it is
                // first ticked on the next call.
                particles.Add(trailParticle);
            }
        }

        /// <summary>
        /// Stationary afterimage that only counts down; it never checks bounds or collisions, so it
        /// survives even on solid cells.
        /// </summary>
        public class TrailParticle : Particle
        {
            public TrailParticle(
                double x,
                double y,
                char symbol,
                ConsoleColor color,
                int life)
            {
                X = x;
                Y = y;
                VelX = 0; // Idle, no movement
                VelY = 0;
                Symbol = symbol;
                Color = color;
                Life = life;
                HasGravity = false; // No gravity, static
            }

            /// <summary>
            /// The world argument is ignored.
            /// </summary>
            public override void Tick(CharLayer world)
            {
                Life--;

                // No movement, no collision, just countdown to death
                if (Life <= 0)
                {
                    IsDead = true;
                }
            }
        }

        /// <summary>
        /// Fast, gravity-free projectile that dies on a solid cell, on leaving the layer, or on
        /// damaging the first living enemy it overlaps.
        /// </summary>
        public class BulletParticle : Particle
        {
            private MP_OmegaRun mpRef;
            private int ticksSinceLastTrail = 0;
            /// <summary>
            /// With 2, a trail is left on every second tick.
            /// </summary>
            private int trailInterval = 2; // Trail every 2 ticks

            /// <summary>
            /// Life is fixed at 120 ticks and the glyph and colour are fixed; the caller supplies
            /// only position, velocity, owner and collision callback.
            /// </summary>
            public BulletParticle(
                double x,
                double y,
                double velX,
                double velY,
                MP_OmegaRun mpRef,
                Action onCollision = null)
            {
                X = x;
                Y = y;
                VelX = velX;
                VelY = velY;
                Symbol = '*';
                Color = ConsoleColor.Green;
                Life = 120; // Longer life for fast bullet
                HasGravity = false; // Bullet doesn't fall
                this.mpRef = mpRef;
                OnCollision = onCollision;
            }

            /// <summary>
            /// Order per tick: life, move, trail, glyph flicker, bounds, world hit, enemy hit. Only
            /// the landing cell is tested, unlike BlastParticle's sub-steps, so at FireBullet's
            /// speed of 3 the bullet covers 3 cells per tick.
            /// </summary>
            public override void Tick(CharLayer world)
            {
                Life--;


                if (Life <= 0)
                {
                    IsDead = true;
                    return;
                }

                // Update position
                X += VelX;
                Y += VelY;

                // Spawn trail particle every N ticks
                ticksSinceLastTrail++;
                if (ticksSinceLastTrail >= trailInterval)
                {
                    ticksSinceLastTrail = 0;
                    // The trail is spawned after the move and before the bounds check, so even a
                    // bullet that dies this tick leaves one.
                    SpawnTrailParticle();
                }

                // Animate bullet symbol (they flicker)
                char[] symbols = { '-', '+', '=', '#', '.' };
                // The glyph is re-rolled on every tick, so the initial '*' from the constructor is
                // never drawn once the bullet has ticked.
                Symbol = symbols[rng.Next(symbols.Length)];

                // Check world bounds
                if (X < 0 || X >= world.Width || Y < 0 || Y >= world.Height)
                {
                    IsDead = true;
                    return;
                }

                int pX = (int)X;
                int pY = (int)Y;

                // Check world collision
                if (CheckCollision(world, pX, pY))
                {
                    // The explosion comes first, then the caller's callback, then the particle is
                    // marked dead.
                    SpawnBulletExplosion();
                    if (OnCollision != null)
                    {
                        OnCollision();
                    }
                    IsDead = true;
                    return;
                }

                // Check enemy collision at the particle's render position (no velocity divide)
                // Enemies occupy 5 cols × 3 rows at charLayer resolution
                // Particle.X/Y is in charLayer (col*5, row*3)

                // Check if particle (at its actual position) overlaps with any enemy
                foreach (var enemy in NanoEntity.Entities)
                {
                    if (enemy.IsDead)
                        continue;
                    
                    // An enemy at grid location (4, 2) covers columns 20 to 24 and rows 6 to 8,
                    // because the right and bottom bounds are exclusive.
                    int enemyLeft = enemy.CurrentLocation.X * 5;
                    int enemyTop = enemy.CurrentLocation.Y * 3;
                    int enemyRight = enemyLeft + 5;
                    int enemyBottom = enemyTop + 3;

                    // AABB collision: bullet position inside enemy bounds
                    bool collision = pX >= enemyLeft && pX < enemyRight &&
                                   pY >= enemyTop && pY < enemyBottom;

                    if (collision)
                    {
                        // The bullet only damages the enemy; the break stops a single bullet from
                        // hitting more than one enemy.
                        enemy.Damage();
                        SpawnBulletExplosion();
                        if (OnCollision != null)
                        {
                            OnCollision();
                        }
                        IsDead = true;
                        SfxLogic.FireSfx("TunnelRun_Die", null);
                        break;
                    }

                }
            }

            /// <summary>
            /// Spawns a short gravity-free SimpleParticle that moves at 30 percent of the bullet's
            /// velocity with up to 0.1 jitter per axis. For VelX 3.0, the trail's VelX lands
            /// between 0.8 and 1.0.
            /// </summary>
            private void SpawnTrailParticle()
            {
                double trailVelX = VelX * 0.3; // Trail inherits some velocity
                double trailVelY = VelY * 0.3;

                SimpleParticle trailParticle = new SimpleParticle(
                    X,
                    Y,
                    trailVelX + (rng.NextDouble() - 0.5) * 0.2, // Add slight randomization
                    trailVelY + (rng.NextDouble() - 0.5) * 0.2,
                    '·', // Trail symbol (different from bullet)
                    ConsoleColor.DarkGreen,
                    8, // Short-lived
                    false, // Trail has no gravity
                    0.2,
                    false
                );
                particles.Add(trailParticle);
            }

            private void SpawnBulletExplosion()
            {
                // The position is truncated before being passed, so the burst starts at the
                // bullet's cell.
                ParticleSystem.SpawnExplosion_Bullet((int)X, (int)Y);
            }
        }

        /// <summary>
        /// Blast projectile with a 5 by 3 hitbox. It moves in sub-steps, kills the first enemy it
        /// overlaps, explodes on any stop, and draws as a cloud of random block glyphs or, at level
        /// 3, a flash oval.
        /// </summary>
        public class BlastParticle : Particle
        {
            private MP_OmegaRun mpRef;
            private int blastLevel;
            /// <summary>
            /// Offsets from X/Y, with a glyph and an animation phase for each drawn bubble point;
            /// they affect drawing only, not collision.
            /// </summary>
            private List<(double relX, double relY, char sym, int phase)> bubbleParticles;
            private int ticksSinceLastTrail = 0;
            private int trailInterval = 2;
            private bool shouldFlash = false;
            private int flashTimer = 0; // Counts ticks for flash duration
            private const int flashDuration = 2; // Instant flash (2 ticks)
            /// <summary>
            /// Static, so all blast particles share one generator, separate from ParticleSystem's
            /// rng.
            /// </summary>
            private static Random bubbleRng = new Random();

            /// <summary>
            /// Life is fixed at 180 ticks, and the bubble layout is generated once here from
            /// blastLevel.
            /// </summary>
            public BlastParticle(
                double x,
                double y,
                double velX,
                double velY,
                MP_OmegaRun mpRef,
                int blastLevel,
                ConsoleColor color,
                Action onCollision = null)
            {
                X = x;
                Y = y;
                VelX = velX;
                VelY = velY;
                this.blastLevel = blastLevel;
                Symbol = '*';
                Color = color;
                Life = 180; // Longer life for bouncing
                HasGravity = false;
                this.mpRef = mpRef;
                OnCollision = onCollision;

                // Generate bubble particles (irregular liquid shape)
                bubbleParticles = new List<(double, double, char, int)>();
                GenerateBubbleParticles();
            }

            /// <summary>
            /// For level 2, the points fall in relX [-1, 6) and relY [-1, 4), and 10 + 2*5 = 20 of
            /// them are made. Level 1 gives 15 points and level 3 gives 25.
            /// </summary>
            private void GenerateBubbleParticles()
            {
                // Generate random bubble particles for liquid bubble effect
                double bubbleWidth = 5 + (blastLevel - 1) * 2;   // 5, 7, 9
                double bubbleDepth = 3 + (blastLevel - 1) * 2;   // 3, 5, 7
                double baseX = -(blastLevel - 1);
                double baseY = -(blastLevel - 1);

                char[] symbols = { '░', '▒', '▓', '█', '+', '*' };
                int particleCount = 10 + blastLevel * 5;

                for (int i = 0; i < particleCount; i++)
                {
                    // Random position within bubble area
                    double relX = baseX + bubbleRng.NextDouble() * bubbleWidth;
                    double relY = baseY + bubbleRng.NextDouble() * bubbleDepth;

                    // Random symbol
                    char sym = symbols[bubbleRng.Next(symbols.Length)];

                    // Phase for animation (0-9)
                    int phase = bubbleRng.Next(10);

                    bubbleParticles.Add((relX, relY, sym, phase));
                }
            }

            /// <summary>
            /// Life and flash timing run before movement, so a blast reaching zero life vanishes
            /// without exploding.
            /// </summary>
            public override void Tick(CharLayer world)
            {
                Life--;


                if (Life <= 0)
                {
                    IsDead = true;
                    return;
                }

                // Update flash timer
                if (shouldFlash)
                {
                    flashTimer++;
                    if (flashTimer >= flashDuration)
                    {
                        shouldFlash = false;
                        flashTimer = 0;
                    }
                }

                // Use sub-stepping for high velocities to prevent tunneling
                int subSteps = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(VelX), Math.Abs(VelY)) * 2.0));
                double stepVelX = VelX / subSteps;
                double stepVelY = VelY / subSteps;

                // Process sub-steps: move and check collision for each tiny step
                for (int step = 0; step < subSteps; step++)
                {
                    // Update position for this sub-step
                    X += stepVelX;
                    Y += stepVelY;

                    // Check world bounds
                    if (X < 0 || X >= world.Width || Y < 0 || Y >= world.Height)
                    {
                        IsDead = true;
                        TriggerFlashEffect();
                        SpawnBlastExplosion();
                        if (OnCollision != null)
                        {
                            OnCollision();
                        }
                        return;
                    }

                    // Check collision with world at bubble particle positions
                    if (CheckBubbleCollision(world))
                    {
                        TriggerFlashEffect();
                        SpawnBlastExplosion();
                        if (OnCollision != null)
                        {
                            OnCollision();
                        }
                        IsDead = true;
                        return;
                    }

                    // Check collision with enemies
                    if (CheckEnemyCollision())
                    {
                        IsDead = true;
                        TriggerFlashEffect();
                        SpawnBlastExplosion();
                        if (OnCollision != null)
                        {
                            OnCollision();
                        }
                        return;
                    }
                }

                // Spawn trail particle every N ticks
                ticksSinceLastTrail++;
                if (ticksSinceLastTrail >= trailInterval)
                {
                    ticksSinceLastTrail = 0;
                    SpawnTrailParticle();
                }

                // Animate bubble: update particles' appearance
                for (int i = 0; i < bubbleParticles.Count; i++)
                {
                    var bp = bubbleParticles[i];
                    // Update phase for animation
                    if ((Life + bp.phase) % 3 == 0)
                    {
                        char[] symbols = { '░', '▒', '▓', '█', '+', '*' };
                        bp.sym = symbols[bubbleRng.Next(symbols.Length)];
                        bubbleParticles[i] = bp;
                    }
                }
            }

            /// <summary>
            /// Only level 3 sets the flash; lower levels never draw the oval.
            /// </summary>
            private void TriggerFlashEffect()
            {
                if (blastLevel == 3)
                {
                    shouldFlash = true;
                    flashTimer = 0;
                }
            }

            /// <summary>
            /// Samples nine cells at column offsets 0, 2, 4 and row offsets 0, 1, 2 from the
            /// truncated position, spanning the 5 by 3 box. Cells off the layer count as solid, so
            /// the box hitting the right or bottom edge collides while X/Y are still in range.
            /// </summary>
            private bool CheckBubbleCollision(CharLayer world)
            {
                // Check collision at bubble core and corners
                int pX = (int)X;
                int pY = (int)Y;

                // Check center and some edge points
                int[] relXPoints = { 0, 2, 4 }; // left edge, center, right edge
                int[] relYPoints = { 0, 1, 2 }; // top, middle, bottom

                foreach (int rx in relXPoints)
                {
                    foreach (int ry in relYPoints)
                    {
                        int checkX = pX + rx;
                        int checkY = pY + ry;
                        if (CheckCollision(world, checkX, checkY))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Overlap uses strict comparisons with exclusive right and bottom edges, so boxes that
            /// only touch do not count. A blast at (18, 6) spans columns 18 to 22 and overlaps an
            /// enemy at grid (4, 2), which spans columns 20 to 24.
            /// </summary>
            private bool CheckEnemyCollision()
            {
                // Blast hitbox: 5 wide, 3 tall starting at its position
                int pX = (int)X;
                int pY = (int)Y;
                int bulletLeft = pX;
                int bulletRight = pX + 5;
                int bulletTop = pY;
                int bulletBottom = pY + 3;

                foreach (var enemy in NanoEntity.Entities)
                {
                    if (enemy.IsDead)
                        continue;

                    int enemyLeft = enemy.CurrentLocation.X * 5;
                    int enemyTop = enemy.CurrentLocation.Y * 3;
                    int enemyRight = enemyLeft + 5;
                    int enemyBottom = enemyTop + 3;

                    // AABB collision with blast hitbox
                    bool collision = bulletLeft < enemyRight && bulletRight > enemyLeft &&
                                   bulletTop < enemyBottom && bulletBottom > enemyTop;

                    if (collision)
                    {
                        // Kills outright, whereas BulletParticle only calls Damage; returning
                        // after the first match limits each blast to one kill.
                        enemy.Kill();

                        // Remove enemy visual from layer
                        if (mpRef.enemyLayer != null && enemy.World == mpRef.enemyLayer)
                        {
                            mpRef.enemyLayer.WriteChar(' ', enemy.CurrentLocation);
                        }
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Each call drops 2 + blastLevel motionless dots, x within ±1.5 of X and y between 1
            /// and 3 below Y, living 10 to 19 ticks. A Green blast leaves DarkGreen dots and any
            /// other colour leaves DarkRed.
            /// </summary>
            private void SpawnTrailParticle()
            {
                for (int i = 0; i < 2 + blastLevel; i++)
                {
                    // Trail particle spawns at bubble edge
                    double offsetX = (bubbleRng.NextDouble() - 0.5) * 3;
                    double offsetY = (bubbleRng.NextDouble() - 0.5) * 2 + 2;

                    SimpleParticle trailParticle = new SimpleParticle(
                        X + offsetX,
                        Y + offsetY,
                        0, 0,
                        '·',
                        Color == ConsoleColor.Green ? ConsoleColor.DarkGreen : ConsoleColor.DarkRed, // Green→DarkGreen
                        10 + bubbleRng.Next(10),
                        false,
                        0.2,
                        false
                    );
                    particles.Add(trailParticle);
                }
            }

            /// <summary>
            /// Levels outside 1 to 3 fall back to the level 1 sound; the scattered particles come
            /// from SpawnExplosion_Blast, which plays no sound of its own.
            /// </summary>
            private void SpawnBlastExplosion()
            {
                // Play level-appropriate sound
                string soundName = blastLevel switch
                {
                    1 => "VHS_Explosion1",
                    2 => "VHS_Explosion2",
                    3 => "VHS_Explosion3",
                    _ => "VHS_Explosion1"
                };
                SfxLogic.FireSfx(soundName, null);

                // Spawn explosion scattering bubble particles
                ParticleSystem.SpawnExplosion_Blast((int)X, (int)Y, blastLevel);
            }

            /// <summary>
            /// A flashing blast draws only the oval. Otherwise each bubble point is placed at the
            /// truncated sum of position and offset minus the camera, and dropped if it falls
            /// outside the viewport.
            /// </summary>
            public void RenderBubble(CharLayer layer, int camX, int camY, int viewportWidth, int viewportHeight)
            {
                // Check if we should render flash circle
                if (shouldFlash)
                {
                    RenderFlashCircle(layer, camX, camY, viewportWidth, viewportHeight);
                    return;
                }

                // Render normal bubble particles
                foreach (var bp in bubbleParticles)
                {
                    int renderX = (int)(X + bp.relX) - camX;
                    int renderY = (int)(Y + bp.relY) - camY;

                    if (renderX >= 0 && renderX < viewportWidth &&
                        renderY >= 0 && renderY < viewportHeight)
                    {
                        layer.WriteChar(bp.sym, renderX, renderY);
                        ColorGrid.ColorizeRegion(renderX, renderY, null, Color, null, null);
                    }
                }
            }

            /// <summary>
            /// The oval is centred on the middle of the 5 by 3 hitbox. For dx 3 and dy 2, distNorm
            /// is 9/36 + 4/16 = 0.5, which is not below 0.5, so that cell gets '▓'. Points with
            /// distNorm up to exactly 1.0, such as dx 6 and dy 0, get a random glyph.
            /// </summary>
            private void RenderFlashCircle(CharLayer layer, int camX, int camY, int viewportWidth, int viewportHeight)
            {
                // Render a bright oval flash (radius 6 wide, 4 tall)
                const int radiusX = 6;
                const int radiusY = 4;
                
                int centerX = (int)(X + 2.5) - camX;  // Center of oval
                int centerY = (int)(Y + 1.5) - camY;

                // Draw oval by testing each point against the ellipse formula
                for (int dy = -radiusY; dy <= radiusY; dy++)
                {
                    for (int dx = -radiusX; dx <= radiusX; dx++)
                    {
                        // Check if point is inside oval (using ellipse formula)
                        double distNorm = ((dx * dx) / (double)(radiusX * radiusX)) + ((dy * dy) / (double)(radiusY * radiusY));
                        if (distNorm <= 1.0)
                        {
                            int renderX = centerX + dx;
                            int renderY = centerY + dy;

                            if (renderX >= 0 && renderX < viewportWidth &&
                                renderY >= 0 && renderY < viewportHeight)
                            {
                                // Use bright chars for flash effect
                                char[] flashChars = { '█', '▓', '#', '+' };
                                
                                // Use different chars based on distance for gradient effect
                                char flashChar = distNorm < 0.5 ? '█' : distNorm < 0.75 ? '▓' : flashChars[bubbleRng.Next(flashChars.Length)];
                                
                                layer.WriteChar(flashChar, renderX, renderY);
                                ColorGrid.ColorizeRegion(renderX, renderY, null, ConsoleColor.White, null, null);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Shatters a glyph raster into fragments centred on (centerX, centerY). Each non-blank
        /// glyph flies outward at 0.225 times its offset from the raster centre, plus jitter of up
        /// to ±0.1875, with gravity and trails. A null raster returns with no sound; an empty one
        /// still plays the sound.
        /// </summary>
        public static void SpawnExplosion_Object(char[][] glyphRaster, int centerX, int centerY)
        {
            if(glyphRaster == null) return;

            for (int y = 0; y < glyphRaster.Length; y++)
            {
                for (int x = 0; x < glyphRaster[y].Length; x++)
                {
                    char c = glyphRaster[y][x];

                    // Spaces and '¶' produce no fragment.
                    if (c == ' ' || c == '¶')
                        continue;

                    // Each row is centred by its own length, so ragged rows are handled. Position
                    // uses integer halves and velocity uses exact halves: in a 5-wide row, column
                    // 0 starts at centerX - 2 with base velX (0 - 2.5)*0.225 = -0.5625, and the
                    // middle column still drifts at -0.1125.
                    int px = x + centerX - glyphRaster[y].Length / 2;
                    int py = y + centerY - glyphRaster.Length / 2;

                    double velX = (x - glyphRaster[y].Length / 2.0) * .225;
                    double velY = (y - glyphRaster.Length / 2.0) * .225;

                    SimpleParticle fragment = new SimpleParticle(
                        px, py,
                        velX + (rng.NextDouble() - 0.5) * .375,
                        velY + (rng.NextDouble() - 0.5) * .375,
                        c,
                        ConsoleColor.White,
                        20 + rng.Next(10),
                        true,
                        0.2,
                        true
                    );

                    particles.Add(fragment);
                }
            }
            SfxLogic.FireSfx("PunchBlock", null);
        }

        /// <summary>
        /// Sends 100 fragments at evenly spaced angles with speeds from 0.75 to 4.5, plus 20 solid
        /// blocks at random angles with speeds from 2.07 to 3.45. All fall under gravity and leave
        /// trails, so the list keeps growing for a while after the burst.
        /// </summary>
        public static void SpawnExplosion_Bullet(int centerX, int centerY)
        {
            // Bullet hit explosion - fast radial burst
            int particleCount = 100;
            double angleStep = (2 * Math.PI) / particleCount;

            // Symbols for blast effect (fast/energetic)
            char[] blastChars = { '█', '▓', '▒', '░', '*', '.' };
            ConsoleColor[] blastColors = { ConsoleColor.White, ConsoleColor.Gray, ConsoleColor.DarkRed, ConsoleColor.Red };

            // Main burst particles
            for (int i = 0; i < particleCount; i++)
            {
                double angle = angleStep * i;
                double dist = 0.5 + rng.NextDouble() * 2.5; // Varied speed

                double velX = Math.Cos(angle) * (dist * 1.5); // Faster radially
                double velY = Math.Sin(angle) * (dist * 1.5);

                char sym = blastChars[rng.Next(blastChars.Length)];
                ConsoleColor col = blastColors[rng.Next(blastColors.Length)];
                int life = 15 + rng.Next(20); // Short life (15-34 ticks)
                double gravity = rng.NextDouble() * 0.15; // Lighter gravity

                SimpleParticle particle = new SimpleParticle(
                    centerX, centerY,
                    velX, velY,
                    sym, col,
                    life,
                    true, // HasGravity
                    gravity,
                    true // SpawnsTrail
                );

                particles.Add(particle);
            }

            // Add some random particles for chaotic effect
            for (int i = 0; i < 20; i++)
            {
                double randAngle = rng.NextDouble() * 2 * Math.PI;
                double randDist = (3.0 + rng.NextDouble() * 2.0) *.69; // Much faster

                double velX = Math.Cos(randAngle) * (randDist);
                double velY = Math.Sin(randAngle) * (randDist);

                SimpleParticle particle = new SimpleParticle(
                    centerX, centerY,
                    velX, velY,
                    '▓', // Solid block
                    ConsoleColor.White,
                    20 + rng.Next(10),
                    true, // HasGravity
                    0.15, // Lighter gravity
                    true // SpawnsTrail
                );

                particles.Add(particle);
            }

            SfxLogic.FireSfx("Destroy", null);
        }

        /// <summary>
        /// Same shape as the bullet burst with a green palette, scaled by level. Level 3 gives 60 +
        /// 60 = 120 fragments 3 degrees apart and 10 + 15 = 25 chaos blocks. No sound is played
        /// here.
        /// </summary>
        public static void SpawnExplosion_Blast(int centerX, int centerY, int blastLevel)
        {
            // Scale explosion with blast level
            int particleCount = 60 + (blastLevel * 20);
            double angleStep = (2 * Math.PI) / particleCount;

            char[] blastChars = { '█', '▓', '▒', '░', '*', '.' };
            ConsoleColor[] blastColors = { ConsoleColor.White, ConsoleColor.Gray, ConsoleColor.DarkGreen, ConsoleColor.Green };

            // Main burst particles
            for (int i = 0; i < particleCount; i++)
            {
                double angle = angleStep * i;
                double dist = 0.5 + rng.NextDouble() * 2.5;

                double velX = Math.Cos(angle) * (dist * 1.5);
                double velY = Math.Sin(angle) * (dist * 1.5);

                char sym = blastChars[rng.Next(blastChars.Length)];
                ConsoleColor col = blastColors[rng.Next(blastColors.Length)];
                int life = 15 + rng.Next(20);
                double gravity = rng.NextDouble() * 0.15;

                SimpleParticle particle = new SimpleParticle(
                    centerX, centerY,
                    velX, velY,
                    sym, col,
                    life,
                    true, 
                    gravity,
                    true
                );

                particles.Add(particle);
            }

            // Chaotic particles (more with blast level)
            int chaosCount = 10 + (blastLevel * 5);
            for (int i = 0; i < chaosCount; i++)
            {
                double randAngle = rng.NextDouble() * 2 * Math.PI;
                double randDist = (3.0 + rng.NextDouble() * 2.0)*.69;

                double velX = Math.Cos(randAngle) * randDist;
                double velY = Math.Sin(randAngle) * randDist;

                SimpleParticle particle = new SimpleParticle(
                    centerX, centerY,
                    velX, velY,
                    '▓',
                    ConsoleColor.White,
                    20 + rng.Next(10),
                    true,
                    0.15,
                    true
                );

                particles.Add(particle);
            }
        }

        /// <summary>
        /// Starts the bullet at the position RunnerCommon.getCurrentPos finds for '‼' while dashing
        /// and for '@' otherwise. The direction is normalised to length 3, so (3, 4) becomes
        /// velocity (1.8, 2.4).
        /// </summary>
        public static void FireBullet(
            MP_OmegaRun mp,
            double dirX,
            double dirY,
            Action onCollision = null)
        {
            // Get player position
            Point currentPos = RunnerCommon.getCurrentPos(mp, mp.inDash ? '‼' : '@');

            // Normalize direction
            double magnitude = Math.Sqrt(dirX * dirX + dirY * dirY);
            // A zero direction skips normalisation, so the bullet keeps zero velocity and sits at
            // its spawn cell until a hit or its life runs out.
            if (magnitude > 0)
            {
                dirX /= magnitude;
                dirY /= magnitude;
            }

            // Bullet speed - faster than regular particles
            double bulletSpeed = 3.0;
            double velX = dirX * bulletSpeed;
            double velY = dirY * bulletSpeed;

            // Create bullet particle
            BulletParticle bullet = new BulletParticle(
                currentPos.X,
                currentPos.Y,
                velX,
                velY,
                mp,
                onCollision
            );

            particles.Add(bullet);
            SfxLogic.FireSfx("VRUN_Teleport", null);
        }

        /// <summary>
        /// The spawn point and speed come from the caller, and no collision callback or firing
        /// sound is attached.
        /// </summary>
        public static void FireBlast(
            MP_OmegaRun mp,
            Point spawnPos,
            double dirX,
            double dirY,
            double speed,
            int blastLevel,
            ConsoleColor color
        )
        {
            // Normalize direction
            double magnitude = Math.Sqrt(dirX * dirX + dirY * dirY);
            if (magnitude > 0)
            {
                dirX /= magnitude;
                dirY /= magnitude;
            }

            double velX = dirX * speed;
            double velY = dirY * speed;

            // Create blast particle
            BlastParticle blast = new BlastParticle(
                spawnPos.X,
                spawnPos.Y,
                velX,
                velY,
                mp,
                blastLevel,
                color,
                null
            );

            particles.Add(blast);
        }

        /// <summary>
        /// Runs each particle's Tick, then removes it if dead. Counting down from the starting
        /// Count means trails appended during the pass sit past the index and are first ticked on
        /// the next call.
        /// </summary>
        public static void Tick(CharLayer world)
        {
            // Iterate backwards to safely remove dead particles
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                var p = particles[i];

                p.Tick(world);

                if (p.IsDead)
                {
                    particles.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Draws in list order, so a later particle overwrites an earlier one in the same cell.
        /// Blast particles draw their own bubble or flash instead of a single glyph.
        /// </summary>
        public static void Render(CharLayer layer, int camX, int camY, int viewportWidth, int viewportHeight)
        {
            // Render particles to the layer
            foreach (var p in particles)
            {
                // Special handling for blast particles - render as liquid bubbles
                if (p is BlastParticle bubble)
                {
                    bubble.RenderBubble(layer, camX, camY, viewportWidth, viewportHeight);
                    continue;
                }

                // Positions are truncated before the camera offset is subtracted, so a particle at
                // X 10.9 with camX 4 draws at column 6.
                int renderX = (int)p.X - camX;
                int renderY = (int)p.Y - camY;

                // Check bounds before writing
                if (renderX >= 0 && renderX < viewportWidth && renderY >= 0 && renderY < viewportHeight)
                {
                    layer.WriteChar(p.Symbol, renderX, renderY);
                    ColorGrid.ColorizeRegion(renderX, renderY,null,p.Color,null,null);
                }
            }
        }

        public static void Clear()
        {
            particles.Clear();
        }

        /// <summary>
        /// The count includes trails and fragments, not just fired projectiles.
        /// </summary>
        public static int GetCount()
        {
            return particles.Count;
        }

        /// <summary>
        /// One list shared by every spawner and by particles' own trail spawns; it is only trimmed
        /// by Tick and Clear.
        /// </summary>
        static List<Particle> particles = new List<Particle>();
        /// <summary>
        /// Shared by all particle types except BlastParticle, which uses its own bubbleRng.
        /// </summary>
        static Random rng = new Random();
    }
}
