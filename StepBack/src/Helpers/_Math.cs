/*
 * Gives script code Math-style methods as instance members, reached through JS.Math; each one
 * forwards to System.Math, except random, which draws from JS's shared Random.
 */
using System;
using System.Linq;

namespace StepBack.Helpers
{
    public class _Math
    {
        public double exp(double value) => Math.Exp(value);
        /// <summary>
        /// Math.Round by default rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        public double round(double value) => Math.Round(value);
        public double abs(double value) => Math.Abs(value);
        public double min(double val1, double val2) => Math.Min(val1, val2);
        public double max(double val1, double val2) => Math.Max(val1, val2);
        public double floor(double val1) => Math.Floor(val1);
        public double pow(double val1, double val2) => Math.Pow(val1, val2);
        public double tan(double a) => Math.Tan(a);
        public double sqrt(double d) => Math.Sqrt(d); 
        public double atan(double a) => Math.Atan(a);
        /// <summary>
        /// With one argument this gives the arctangent of that value, the same as atan.
        /// </summary>
        public double atan2(double a) => Math.Atan(a);
        public double atan2(double x, double y) => Math.Atan2(x, y);
        public double cos(double a) => Math.Cos(a);
        public double sin(double a) => Math.Sin(a);
        public double ceil(double a) => Math.Ceiling(a);
        public double log(double value) => Math.Log(value);
        /// <summary>
        /// Shares JS.rnd with every other random draw, so all values come from one sequence seeded
        /// from the clock.
        /// </summary>
        public double random() => JS.random();
        public double Floor(double val1) => Math.Floor(val1);
        public double Sqrt(double d) => Math.Sqrt(d);
        public double Min(double val1, double val2) => Math.Min(val1, val2);
        public double Max(double val1, double val2) => Math.Max(val1, val2);
    }
}
