/*
 * Implements a bomb entity that, when spawned, draws '☻' on the shared character layer and keeps
 * the char it covered in Memory, then explodes on its fourth Tick. Exploding marks it dead and
 * checks 65 cells up to five columns and three rows from its centre. A '@' cell fires Collision,
 * entity chars are found and damaged, and empty cells and some block chars become '░'. For '▓'
 * cells, the latest MP_CavernRun's stored map is also blanked through GlyphMachine. Damage kills
 * the bomb without a blast and leaves '░' on its cell.
 */
using StepBack.Models;
using StepBack.Rendering.Sound;
using StepBack.Rendering;
using System.Drawing;
using StepBack.Assets.Microprograms.Interaction;

namespace StepBack.Assets.NanoEntities
{


    public class NanoEnemyBomb : NanoEntity
    {
        /// <summary>
        /// Counts Tick calls; the fourth one triggers the explosion.
        /// </summary>
        private int tick = 0;
        public override char Hold { get; set; } = ' ';
        public override char Character { get; set; } = '☻';
        /// <summary>
        /// Killed without exploding; its cell is overwritten with '░' rather than restored from
        /// Memory.
        /// </summary>
        public override void Damage() { IsDead = true; char[][] render = World.GetRaster(); render[CurrentLocation.Y][CurrentLocation.X] = '░'; }
        /// <summary>
        /// IsDead is set before the blast, and the bomb's own '☻' centre cell is among the points
        /// checked.
        /// </summary>
        public void Explode() { IsDead = true; char[][] render = World.GetRaster(); BombExplode(render, CurrentLocation); }

        /// <summary>
        /// Only the fourth call explodes; tick keeps counting after that, so Tick cannot trigger a
        /// second explosion.
        /// </summary>
        public override void Tick() { tick++; if (tick == 4) Explode(); }
        /// <summary>
        /// Saves the char it covers in Memory, draws '☻' in its place and plays a sound, then
        /// returns itself to the caller.
        /// </summary>
        public override NanoEntity Spawn(CharLayer _World, Point _spawnLocation)
        {
            World = _World;
            SpawnLocation = _spawnLocation;
            CurrentLocation = SpawnLocation;

            char[][] raster = World.GetRaster();
            Memory = raster[CurrentLocation.Y][CurrentLocation.X];
            raster[CurrentLocation.Y][CurrentLocation.X] = Character;
            SfxLogic.FireSfx("VRUN_DamageRespawn");
            return this;
        }

        /// <summary>
        /// The points form a rounded blast of 65 cells. The rows 3 above and below span 3 columns
        /// either side, the rows 2 away span 4, and the centre row and its two neighbours span 5.
        /// </summary>
        private void BombExplode(char[][] render, Point currentLocation)
        {
            List<Point> explosion = new List<Point>
            {
                new Point(currentLocation.X - 3, currentLocation.Y-3),
                new Point(currentLocation.X - 2, currentLocation.Y-3),
                new Point(currentLocation.X - 1, currentLocation.Y-3),
                new Point(currentLocation.X, currentLocation.Y-3),
                new Point(currentLocation.X + 1, currentLocation.Y -3),
                new Point(currentLocation.X + 2, currentLocation.Y-3),
                new Point(currentLocation.X + 3, currentLocation.Y-3),

                new Point(currentLocation.X - 4, currentLocation.Y-2),
                new Point(currentLocation.X - 3, currentLocation.Y-2),
                new Point(currentLocation.X - 2, currentLocation.Y-2),
                new Point(currentLocation.X - 1, currentLocation.Y-2),
                new Point(currentLocation.X, currentLocation.Y-2),
                new Point(currentLocation.X + 1, currentLocation.Y-2),
                new Point(currentLocation.X + 2, currentLocation.Y-2),
                new Point(currentLocation.X + 3, currentLocation.Y-2),
                new Point(currentLocation.X + 4, currentLocation.Y-2),

                new Point(currentLocation.X - 5, currentLocation.Y-1),
                new Point(currentLocation.X - 4, currentLocation.Y-1),
                new Point(currentLocation.X - 3, currentLocation.Y-1),
                new Point(currentLocation.X - 2, currentLocation.Y-1),
                new Point(currentLocation.X - 1, currentLocation.Y-1),
                new Point(currentLocation.X, currentLocation.Y-1),
                new Point(currentLocation.X + 1, currentLocation.Y-1),
                new Point(currentLocation.X + 2, currentLocation.Y-1),
                new Point(currentLocation.X + 3, currentLocation.Y-1),
                new Point(currentLocation.X + 4, currentLocation.Y-1),
                new Point(currentLocation.X + 5, currentLocation.Y-1),

                new Point(currentLocation.X - 5, currentLocation.Y),
                new Point(currentLocation.X - 4, currentLocation.Y),
                new Point(currentLocation.X - 3, currentLocation.Y),
                new Point(currentLocation.X - 2, currentLocation.Y),
                new Point(currentLocation.X - 1, currentLocation.Y),
                new Point(currentLocation.X, currentLocation.Y),
                new Point(currentLocation.X + 1, currentLocation.Y),
                new Point(currentLocation.X + 2, currentLocation.Y),
                new Point(currentLocation.X + 3, currentLocation.Y),
                new Point(currentLocation.X + 4, currentLocation.Y),
                new Point(currentLocation.X + 5, currentLocation.Y),

                new Point(currentLocation.X - 5, currentLocation.Y+1),
                new Point(currentLocation.X - 4, currentLocation.Y+1),
                new Point(currentLocation.X - 3, currentLocation.Y+1),
                new Point(currentLocation.X - 2, currentLocation.Y+1),
                new Point(currentLocation.X - 1, currentLocation.Y+1),
                new Point(currentLocation.X, currentLocation.Y+1),
                new Point(currentLocation.X + 1, currentLocation.Y+1),
                new Point(currentLocation.X + 2, currentLocation.Y+1),
                new Point(currentLocation.X + 3, currentLocation.Y+1),
                new Point(currentLocation.X + 4, currentLocation.Y+1),
                new Point(currentLocation.X + 5, currentLocation.Y+1),

                new Point(currentLocation.X - 4, currentLocation.Y+2),
                new Point(currentLocation.X - 3, currentLocation.Y+2),
                new Point(currentLocation.X - 2, currentLocation.Y+2),
                new Point(currentLocation.X - 1, currentLocation.Y+2),
                new Point(currentLocation.X, currentLocation.Y+2),
                new Point(currentLocation.X + 1, currentLocation.Y+2),
                new Point(currentLocation.X + 2, currentLocation.Y+2),
                new Point(currentLocation.X + 3, currentLocation.Y+2),
                new Point(currentLocation.X + 4, currentLocation.Y+2),

                new Point(currentLocation.X - 3, currentLocation.Y+3),
                new Point(currentLocation.X - 2, currentLocation.Y+3),
                new Point(currentLocation.X - 1, currentLocation.Y+3),
                new Point(currentLocation.X, currentLocation.Y+3),
                new Point(currentLocation.X + 1, currentLocation.Y +3),
                new Point(currentLocation.X + 2, currentLocation.Y+3),
                new Point(currentLocation.X + 3, currentLocation.Y+3)
            };

            foreach (Point point in explosion)
            {
                // Points outside the raster are skipped, e.g. X - 5 when the bomb sits at column
                // 2.
                if (!(point.X >= 0 && point.X <= render[0].Length - 1 && point.Y >= 0 && point.Y <= render.Length - 1))
                    continue;

                char c = render[point.Y][point.X];

                // Collision fires once for each '@' cell in the blast.
                if (c == '@')
                {
                    Collision?.Invoke();
                }
                else if ("*+$%.░♦♥♣♠§♫ⁿ°".Contains(c))
                {
                    // These chars are left as they are.
                    continue;
                }
                else if ("↕↔☺☻ΣαßΓπ".Contains(c))
                {
                    NanoEntity ne = FindEntity(point);
                    if (ne != null) ne.Damage();
                }
                else if ("▓".Contains(c))
                {
                    render[point.Y][point.X] = '░';
                    MP_CavernRun fugue = MP_CavernRun.latestInstance;
                    if (fugue != null)
                    {
                        string key = (fugue.ocx.ctx_Payload as SubWorldContext)?.GetCurrentFullName();
                        GlyphMachine.WriteCharToRAM(key, ' ', point);
                    }
                }
                else if ("▒▓[]○".Contains(c))
                {
                    render[point.Y][point.X] = '░';
                }
                else if ("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(c) || "*+$%.░♦♥♣♠§♫ⁿ°".Contains(c) || "▲▼►◄¢ù¥₧".Contains(c) || "⌂☼".Contains(c) || "/\\-".Contains(c))
                {
                    continue;
                }
                else if (c == ' ')
                {
                    render[point.Y][point.X] = '░';
                }
            }
            // One Crash sound plays per explosion, whatever was hit.
            SfxLogic.FireSfx("Crash");
        }
    }
}
