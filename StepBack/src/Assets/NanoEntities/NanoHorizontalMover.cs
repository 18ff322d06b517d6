/*
 * Moves an entity one cell left or right per Tick on the shared character layer. It draws '↔' and
 * keeps in Hold the char it covers so that char can be put back. Memory holds its heading as a
 * ConsoleKey, and null means it stands still. Edges and blocking chars turn it around, and meeting
 * '@' fires Collision.
 */
using StepBack.Models;
using StepBack.Rendering;
using System.Drawing;

namespace StepBack.Assets.NanoEntities
{
    public class NanoHorizontalMover : NanoEntity
    {
        public override char Hold { get; set; } = ' ';
        public override char Character { get; set; } = '↔';

        /// <summary>
        /// Stops movement; later Ticks may pick a new heading at random.
        /// </summary>
        public override void Damage() { Memory = null; }

        public override void Tick()
        {
            char[][] render = World.GetRaster();

            Point seekToRight = new Point(CurrentLocation.X + 1, CurrentLocation.Y);
            Point seekToLeft = new Point(CurrentLocation.X - 1, CurrentLocation.Y);

            // When idle, Next(100) above 69 restarts it on 30 of 100 values; a second draw above
            // 50 (49 values) then heads left, otherwise right.
            if (Memory == null)
            {
                int ainit = Globals.IntemporalRandom.Next(100);
                if (ainit > 69)
                {
                    int bInit = Globals.IntemporalRandom.Next(100);
                    if (bInit > 50) Memory = ConsoleKey.LeftArrow; else Memory = ConsoleKey.RightArrow;
                }
            }

            else if (Memory is ConsoleKey and ConsoleKey.LeftArrow)
            {
                Point toTheLeft = seekToLeft;
                // Turning around uses up the Tick, and the move the other way happens on the next
                // one.
                if (toTheLeft.X < 0)
                {
                    Memory = ConsoleKey.RightArrow;
                }
                else
                {
                    char visionLeft = render[toTheLeft.Y][toTheLeft.X];
                    // Box-drawing and other listed chars, or another entity's char, send it back
                    // the way it came.
                    if ("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(visionLeft) || "↕↔☺☻ΣαßΓπ".Contains(visionLeft))
                    {
                        Memory = ConsoleKey.RightArrow;
                    }
                    else if (visionLeft == '@')
                    {
                        Collision?.Invoke();
                    }
                    else if (visionLeft == '.')
                    {
                        render[CurrentLocation.Y][CurrentLocation.X] = Hold;
                        Hold = '.';
                        render[toTheLeft.Y][toTheLeft.X] = Character;
                        CurrentLocation = toTheLeft;
                    }
                    else
                    {
                        render[CurrentLocation.Y][CurrentLocation.X] = Hold;
                        Hold = ' ';
                        render[toTheLeft.Y][toTheLeft.X] = Character;
                        CurrentLocation = toTheLeft;
                    }

                }
            }
            else if (Memory is ConsoleKey and ConsoleKey.RightArrow)
            {
                Point toTheRight = seekToRight;
                // The right edge is taken from the first row's length.
                if (toTheRight.X >= render[0].Length)
                {
                    Memory = ConsoleKey.LeftArrow;
                }
                else
                {
                    char visionRight = render[toTheRight.Y][toTheRight.X];
                    if ("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(visionRight) || "↕↔☺☻ΣαßΓπ".Contains(visionRight))
                    {
                        Memory = ConsoleKey.LeftArrow;
                    }
                    else if (visionRight == '@')
                    {
                        Collision?.Invoke();
                    }
                    else if (visionRight == '.')
                    {
                        render[CurrentLocation.Y][CurrentLocation.X] = Hold;
                        Hold = '.';
                        render[toTheRight.Y][toTheRight.X] = Character;
                        CurrentLocation = toTheRight;
                    }
                    else
                    {
                        render[CurrentLocation.Y][CurrentLocation.X] = Hold;
                        Hold = ' ';
                        render[toTheRight.Y][toTheRight.X] = Character;
                        CurrentLocation = toTheRight;
                    }
                }
            }
        }

        /// <summary>
        /// Picks a heading, left when Next(100) exceeds 50. Character is not drawn here, so '↔'
        /// first appears when Tick moves it.
        /// </summary>
        public override NanoEntity Spawn(CharLayer _World, Point _spawnLocation)
        {
            World = _World;
            SpawnLocation = _spawnLocation;
            CurrentLocation = SpawnLocation;
            int ainit = Globals.IntemporalRandom.Next(100);
            if (ainit > 50) Memory = ConsoleKey.LeftArrow; else Memory = ConsoleKey.RightArrow;
            return this;
        }
    }
}
