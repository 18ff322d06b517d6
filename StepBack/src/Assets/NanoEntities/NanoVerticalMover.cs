/*
 * Moves an entity one cell up or down per Tick on the shared character layer. It draws '↕' and
 * keeps in Hold the char it covers so that char can be put back. Memory holds its heading as a
 * ConsoleKey, and null means it stands still. The top and bottom rows and blocking chars turn it
 * around, and meeting '@' fires Collision.
 */
using StepBack.Models;
using StepBack.Rendering;
using System.Drawing;

namespace StepBack.Assets.NanoEntities
{
    public class NanoVerticalMover : NanoEntity
    {
        public override char Hold { get; set; } = ' ';
        public override char Character { get; set; } = '↕';

        /// <summary>
        /// Stops movement; later Ticks may pick a new heading at random.
        /// </summary>
        public override void Damage() { Memory = null; }
        
        public override void Tick() 
        {
            char[][] render = World.GetRaster();
            Point seekToUp = new Point(CurrentLocation.X, CurrentLocation.Y - 1);
            Point seekToDown = new Point(CurrentLocation.X, CurrentLocation.Y + 1);

            // When idle, Next(100) above 69 restarts it on 30 of 100 values; a second draw above
            // 50 (49 values) then heads up, otherwise down.
            if(Memory == null)
            {
                int ainit = Globals.IntemporalRandom.Next(100);
                if (ainit > 69)
                {
                    int bInit = Globals.IntemporalRandom.Next(100);
                    if (bInit > 50) Memory = ConsoleKey.UpArrow; else Memory = ConsoleKey.DownArrow;
                }
            }
            else if(Memory is ConsoleKey and ConsoleKey.UpArrow)
            {
                Point toTheUp = seekToUp;
                // Turning around uses up the Tick, and the move the other way happens on the next
                // one.
                if (toTheUp.Y < 0) 
                {
                    Memory = ConsoleKey.DownArrow;
                }
                else
                {
                    char visionUp = render[toTheUp.Y][toTheUp.X];
                    // Box-drawing and other listed chars, or another entity's char, send it back
                    // the way it came.
                    if ("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(visionUp) || "↕↔☺☻ΣαßΓπ".Contains(visionUp))
                    {
                        Memory = ConsoleKey.DownArrow;
                    }
                    else if (visionUp == '@')
                    {
                        // '@' is not overwritten: the mover stays put, and Collision fires on each
                        // Tick while '@' remains next to it.
                        Collision?.Invoke();
                    }
                    else if (visionUp == '.')
                    {
                        // Stepping onto '.' stores it in Hold, so the dot is written back when the
                        // mover leaves that cell.
                        render[CurrentLocation.Y][CurrentLocation.X] = Hold;
                        Hold = '.';
                        render[toTheUp.Y][toTheUp.X] = Character;
                        CurrentLocation = toTheUp;
                    }
                    else
                    {
                        // Any other char is recorded as ' ', so it is not restored after the mover
                        // passes.
                        render[CurrentLocation.Y][CurrentLocation.X] = Hold;
                        Hold = ' ';
                        render[toTheUp.Y][toTheUp.X] = Character;
                        CurrentLocation = toTheUp;
                    }
                    
                }
            }
            else if(Memory is ConsoleKey and ConsoleKey.DownArrow)
            {
                Point toTheDown = seekToDown;
                // The bottom edge is the number of rows.
                if (toTheDown.Y >= render.Length) 
                {
                    Memory = ConsoleKey.UpArrow;
                }
                else
                {
                    char visionDown = render[toTheDown.Y][toTheDown.X];
                    if ("┌┬┐─│├┼┤└┴┘╔╦╗═║╠╬╣╚╩╝#▓▒[]S!".Contains(visionDown) || "↕↔☺☻ΣαßΓπ".Contains(visionDown))
                    {
                        Memory = ConsoleKey.UpArrow;
                    }
                    else if (visionDown == '@')
                    {
                        Collision?.Invoke();
                    }
                    else if (visionDown == '.')
                    {
                        render[CurrentLocation.Y][CurrentLocation.X] = Hold;
                        Hold = '.';
                        render[toTheDown.Y][toTheDown.X] = Character;
                        CurrentLocation = toTheDown;
                    }
                    else
                    {
                        render[CurrentLocation.Y][CurrentLocation.X] = Hold;
                        Hold = ' ';
                        render[toTheDown.Y][toTheDown.X] = Character;
                        CurrentLocation = toTheDown;
                    }
                }
            }
        }

        /// <summary>
        /// Picks a heading, up when Next(100) exceeds 50. Character is not drawn here, so '↕' first
        /// appears when Tick moves it.
        /// </summary>
        public override NanoEntity Spawn(CharLayer _World, Point _spawnLocation) 
        {
            World = _World;
            SpawnLocation = _spawnLocation;
            CurrentLocation = SpawnLocation;
            int ainit = Globals.IntemporalRandom.Next(100);
            if (ainit > 50) Memory = ConsoleKey.UpArrow; else Memory = ConsoleKey.DownArrow;
            return this;
        }
    }
}
