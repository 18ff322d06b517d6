using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace StepBack.Helpers
{
    /// <summary>
    /// Static helpers that copy script-style globals: math, time, arrays and random numbers.
    /// </summary>
    public static class JS
    {
        /// <summary>
        /// Returns DateTime ticks, in 100 ns units, not milliseconds.
        /// </summary>
        public static double now() => DateTime.Now.Ticks;
        public static double exp(double value) => System.Math.Exp(value);
        public static double log(double value) => System.Math.Log(value);
        public static double round(double value) => System.Math.Round(value);
        public static double abs(double value) => System.Math.Abs(value);
        public static double min(int val1, int val2) => System.Math.Min(val1, val2);
        public static double min(double val1, double val2) => System.Math.Min(val1, val2);

        public static double max(int val1, int val2) => System.Math.Max(val1, val2);
        public static double max(double val1, double val2) => System.Math.Max(val1, val2);
        public static double floor(double val1) => System.Math.Floor(val1);
        /// <summary>
        /// Integer overload; the value comes back unchanged.
        /// </summary>
        public static int floor(int val1) => Convert.ToInt32(System.Math.Floor(Convert.ToDouble(val1)));

        public static double pow(double val1, double val2) => System.Math.Pow(val1, val2);
        public static double tan(double a) => System.Math.Tan(a);
        public static double atan(double a) => System.Math.Atan(a);
        public static double sqrt(double d) => System.Math.Sqrt(d);

        /// <summary>
        /// The one-argument overload returns an arctangent, not a two-argument angle.
        /// </summary>
        public static double atan2(double a) => System.Math.Atan(a);
        public static double atan2(double x, double y) => System.Math.Atan2(x, y);
        public static double cos(double a) => System.Math.Cos(a);
        public static double sin(double a) => System.Math.Sin(a);
        public static double ceil(double a) => System.Math.Ceiling(a);

        /// <summary>
        /// Cuts a number to a whole int toward zero, as script code does with parseInt on a number.
        /// </summary>
        public static int @int(double value) => (int)value;

        /// <summary>
        /// A clock whose now() gives milliseconds since 1970, like the script Date.now().
        /// </summary>
        public static JsDate Date() => new JsDate();

        public static double Now() => DateTime.Now.Ticks;

        public static double Log(double value) => System.Math.Log(value);
        public static double Exp(double value) => System.Math.Exp(value);
        public static double Round(double value) => System.Math.Round(value);
        public static double Abs(double value) => System.Math.Abs(value);
        public static double Min(double val1, double val2) => System.Math.Min(val1, val2);
        public static double Max(double val1, double val2) => System.Math.Max(val1, val2);
        public static double Floor(double val1) => System.Math.Floor(val1);
        public static double Pow(double val1, double val2) => System.Math.Pow(val1, val2);
        public static double Tan(double a) => System.Math.Tan(a);
        public static double Sqrt(double d) => System.Math.Sqrt(d);
        public static double Atan(double a) => System.Math.Atan(a);
        public static double Atan2(double a) => System.Math.Atan(a);
        public static double Atan2(double x, double y) => System.Math.Atan2(x, y);
        public static double Cos(double a) => System.Math.Cos(a);
        public static double Sin(double a) => System.Math.Sin(a);
        public static double Ceil(double a) => System.Math.Ceiling(a);

        public static double PI
        {
            get
            {
                return System.Math.PI;
            }
        }
        /// <summary>
        /// Square root of the sum of squares. For example, hypot(3, 4) is 5, and hypot() with no
        /// arguments is 0.
        /// </summary>
        public static double hypot(params double[] args)
        {
            double square = 0;
            foreach (double value in args)
            {
                square += System.Math.Pow(value, 2);
            }
            return System.Math.Sqrt(square);
        }

        /// <summary>
        /// Clamps value to the range min..max.
        /// </summary>
        public static double Range(double value, double min, double max) => value < min ? min : value > max ? max : value;

        /// <summary>
        /// Calls body with arg and returns what it returns; the name is kept for reading only.
        /// </summary>
        public static dynamic Function(string name, Func<dynamic, dynamic> body, dynamic arg) => body(arg);

        public static dynamic Object() => new ExpandoObject();

        /// <summary>
        /// string.Format under the script name.
        /// </summary>
        public static string format(string format, params object[] args) => string.Format(format, args);

        /// <summary>
        /// Named colours as "#rrggbb" strings for fillStyle.
        /// </summary>
        public static class Color
        {
            public const string Sand = "#c2b280";
            public const string White = "#ffffff";
            public const string Grey20 = "#333333";
            public const string LightBlue = "#add8e6";
            public const string BGColor = "#2b3e50";
        }

        /// <summary>
        /// Six blobs, three along the top corners and three along the bottom, each a filled circle
        /// that grows with intensity (a radius of intensity / 2, at most a sixth of the height).
        /// </summary>
        public static void draw6Blobs(int intensity, Canvas ctx)
        {
            var r = System.Math.Min(intensity / 2.0, ctx.height / 6);
            for (var i = 0; i < 6; i++)
                ctx.RAW_arc_fill(i % 3 * ctx.width / 2, i / 3 * ctx.height, r, 0, 2 * System.Math.PI);
        }
        /// <summary>
        /// Returns its argument as it is, with no copy.
        /// </summary>
        public static object Object(object input) => input; 

        public static JsArray<dynamic> Array() => new JsArray<dynamic>();
        public static JsArray<dynamic> Array(params object[] obj)
        {
            JsArray<dynamic> retObj = new JsArray<dynamic>();
            foreach (object input in obj)
            {
                retObj.push(input);
            }
            return retObj;
        }

        /// <summary>
        /// Shares one Random instance, seeded from the clock.
        /// </summary>
        public static double random() => rnd.NextDouble();
        public static _Math Math { get; set; } = new _Math();
        public static Random rnd = new Random((int)(DateTime.Now.Ticks)); 
        /// <summary>
        /// Removes deleteCount items at start, inserts the new items there, and returns the removed
        /// ones. GetRange throws if the range goes past the end.
        /// </summary>
        public static List<T> splice<T>(List<T> input, int start, int deleteCount, params T[] items)
        {
            // An empty list takes the new items at its start and returns no removed items.
            if(input.Count == 0) { input.InsertRange(0, items); return new List<T>(); }
            List<T> outputItems = input.GetRange(start, deleteCount);
            input.RemoveRange(start, deleteCount);
            input.InsertRange(start, items);
            return outputItems; 
        } 
    }

    /// <summary>
    /// Script-style object: members set by name through the indexer or as dynamic members, and an
    /// unset member reads as null.
    /// </summary>
    public class JsObject : DynamicObject
    {
        Dictionary<string, object> members = new Dictionary<string, object>();

        public object this[string name]
        {
            get => members.TryGetValue(name, out var value) ? value : null;
            set => members[name] = value;
        }

        public bool ContainsKey(string name) => members.ContainsKey(name);

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = this[binder.Name];
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            members[binder.Name] = value;
            return true;
        }
    }

    /// <summary>
    /// Script-style members on plain lists.
    /// </summary>
    public static class JsListExtensions
    {
        /// <summary>
        /// Runs the action over a snapshot, so it may change the list without breaking the loop.
        /// </summary>
        public static void forEach<T>(this List<T> list, Action<T> action)
        {
            foreach (var item in list.ToArray())
                action(item);
        }

        /// <summary>
        /// A script-style array of the results of func on each item, in order.
        /// </summary>
        public static JsArray<TResult> map<T, TResult>(this List<T> list, Func<T, TResult> func) => new JsArray<TResult>(list.Select(func));
    }

    /// <summary>
    /// Angle helpers.
    /// </summary>
    public static class Helper_Rotation
    {
        /// <summary>
        /// The same angle brought into [-pi, pi).
        /// </summary>
        public static double WrapPI(double angle) => angle - 2 * System.Math.PI * System.Math.Floor((angle + System.Math.PI) / (2 * System.Math.PI));
    }

    /// <summary>
    /// Script-style date: now() gives the current time in milliseconds since 1970 (UTC).
    /// </summary>
    public class JsDate
    {
        public double now() => (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
    }
}
