/*
 * Simulates one character flying outward from an explosion centre, keeping a floating-point
 * position and rounding it to a screen point on each step. Each GetNext call runs IterateMath for
 * one frame, so the first call only computes the outward vector and returns the start position.
 * CharAnimatedParticle separately holds a character, colour and list of points, and counts as
 * playing while any points remain.
 */
using System.Drawing;

namespace StepBack.ActionFactories
{
    public class CharAnimatedParticle
    {
        public bool animationPlaying { get { return animationPoints.Count > 0; } }
        public char c;
        public List <Point> animationPoints = new List<Point> { };
        public ConsoleColor color = ConsoleColor.White;
    }
    
    /// <summary>
    /// A character on the screen that can be operated on externally by an object. Creates explosion effects,
    /// etc. Helper class.
    /// </summary>
    public class CharParticle
    {
        public char c;
        Point initPos;
        Point center;
        public double gravityStrength = 0.04;
        public double blastStrength = 0.11;
        public int verticalPropel = 4;

        double posX;
        double posY;

        bool init = false;
        int frame = 0;

        double velocityY = 0;
        int driftX = 0;
        int driftY = 0;

        double vectorX = 0;
        double vectorY = 0;
        public bool useSmallParticles = true;

        public CharParticle(char _c, Point _pos, Point _center)
        {
            c = _c; initPos = _pos;
            posX = _pos.X;
            posY = _pos.Y;
            // Shifting the centre down by verticalPropel makes driftY more negative, so particles
            // lean upward: start (10,5), centre (12,5), propel 4 gives centre (12,9), drift
            // (-2,-4), vector (-0.22,-0.44) at blastStrength 0.11.
            center = new Point(_center.X, _center.Y + verticalPropel);
        }
        public CharParticle(char _c, Point _pos, Point _center, double _gravityStrength = -1, double _blastStrength = -1, int _verticalPropel = -1, bool _useSmallParticles = true)
        {
            c = _c; initPos = _pos;
            posX = _pos.X;
            posY = _pos.Y;
            // A value of -1 means keep the default, so -1 itself can never be set; the centre
            // reads the argument because the field is only overwritten further down.
            center = new Point(_center.X, _center.Y + (_verticalPropel != -1 ? _verticalPropel : verticalPropel));

            if (_gravityStrength != -1) gravityStrength = _gravityStrength;
            if (_blastStrength != -1) blastStrength = _blastStrength;
            if (_verticalPropel != -1) verticalPropel = _verticalPropel;
            useSmallParticles = _useSmallParticles;
        }

        void IterateMath()
        {
            if (!init)
            {
                // Runs only on the first call, leaving the position unmoved for that frame.
                driftX = initPos.X - center.X;
                driftY = initPos.Y - center.Y;

                // Most of the "3d perspective" effect is layered in here: two linear functions give the drift on each axis.
                vectorX = Convert.ToDouble(driftX) * blastStrength;
                vectorY = Convert.ToDouble(driftY) * blastStrength;
                init = true;
            }
            else
            {
                posX += vectorX;
                posY += vectorY;
                // velocityY grows by gravityStrength every frame, bending the path downward after
                // the initial upward push.
                posY += velocityY;
                
                if (useSmallParticles)
                {
                    // Turns the exploding characters at some point into smaller symbols as they spread out.
                    if (frame > 4 && frame < 13)
                    {
                        int iter = Globals.IntemporalRandom.Next(1000);
                        if (iter < 15)
                        {
                            // During frames 5 to 12, there is a 1.5% chance per frame to step any
                            // other character to '×' and '×' to '·'; '·' stays as it is.
                            if (c != '×' && c != '·') c = '×'; else if (c == '×') c = '·';
                        }
                    }
                    else if (frame >= 13)
                    {
                        int iter = Globals.IntemporalRandom.Next(1000);
                        // From frame 13 on, there is a 2.5% chance per frame of becoming '·'.
                        if (iter < 25)
                        {
                            c = '·';
                        }
                    }
                }
                velocityY += gravityStrength;
                frame++;
            }
        }
        public Point GetNext()
        {
            IterateMath();
            // Convert.ToInt32 rounds to the nearest integer, and exact halves go to the even
            // neighbour.
            return new Point(Convert.ToInt32(posX), Convert.ToInt32(posY));
        }
    }
}
