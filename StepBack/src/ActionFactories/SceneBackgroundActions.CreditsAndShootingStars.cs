/*
 * Builds shooting-star backgrounds for a console scene, drawn through the shared G.WorkLayer and
 * its ctx. Credits, StarsMove2Left and StarsMove2Right each define a local loop that tops a list
 * of star records (x, y, length) up to 50. On each pass that loop moves every star down by speed,
 * grows its tail, paints the tail row by row in graded background colours, and drops a star once
 * its y passes the canvas height. Stars picks the variant: under a BashcodeContext it hands
 * StarsMove2Left to Story.interval_method. Otherwise it keeps its own star list outside its local
 * function, and Story.interval_method calls that function, which draws one frame per call.
 */
using Math = System.Math;
using StepBack.Helpers;
using StepBack.Models;
using static StepBack.Helpers.JS;
using StepBack.Rendering;
using NAudio.Wave;
using System.Collections.Concurrent;
using System.Dynamic;
using XInput.Wrapper;
using YamlDotNet.Core.Tokens;
using System.Runtime.ExceptionServices;

namespace StepBack.ActionFactories;

partial class SceneBackgroundActions
{
    /// <summary>
    /// A UI element that can be handed to Credits; Credits reads none of its members.
    /// </summary>
    internal class GameUI
    {
    }

    /// <summary>
    /// speed is the number of rows added to each star's y per pass. The local intervalFun reads the
    /// canvas size from Utils.CONSOL_GET_SIZE for game_view and takes the layer and ctx from
    /// G.WorkLayer, then loops with no exit. A new star gets x below the canvas width (the
    /// window_size_global_eval term is multiplied by 0), y below BufferHeight - 30 (floored at 0),
    /// and a length from 0 to 8 + 4 * screeen_diag_ratio inclusive, so 0 to 12 for a ratio of 1.
    /// </summary>
    public static async Task Credits(double speed = 0.35, ((GameUI selfUI, string, int x, int y, GameUI[] dependent_uis),
        (GameUI selfUI, string, int x, int y, GameUI[] dependent_uis))? npcL_npcR_tupple_paremeters = null, bool? hideDeadDopamin = null)
    {
        // The method that continuously changes the background (Mostly stars).
        async Task intervalFun()
        {
            // The stars.
            var stars = new JsArray<dynamic>();
            // Settings.
            var canvas = Utils.CONSOL_GET_SIZE[game_view];
            var WorkLayer = G.WorkLayer;
            var ctx = WorkLayer.ctx;

            int frameCount = 0;
            // Main loop of the function.
            while (true)
            {
                // One star variable.
                dynamic star;
                // If we don't have stars, we bring them.
                for (; stars.Length < 50; stars.push(star))
                {
                    // Create one star.
                    star = new
                    {
                        // X,Y points.
                        x = Random.Shared.Next(canvas.Item1 + (int)(0 * window_size_global_eval)),
                        y = Random.Shared.Next(0, Math.Max(0, Console.BufferHeight - 30)),
                        // Longitude.
                        length = Random.Shared.Next(0, (int)((8 + (4 * screeen_diag_ratio))) + 1),
                    };
                }

                // startLength and startY are subtracted from the canvas width and height in the
                // tail-growth ratio below.
                int startY = 1, startLength = 0;
                var lines_i = 0;
                // For the star (Draw shooting stars).
                // Also remove the stars when they are not visible.
                lines_i = 0;
                // Each pass adds (width - startLength) / (height - startY) * speed to length, so
                // wider canvases grow tails faster. With width 96 and height 25 the ratio is 96 /
                // 24 = 4, and the tail grows 4 * 0.35 = 1.4 per pass.
                foreach (dynamic line in stars as IEnumerable<dynamic>)
                {
                    // Move the star forward.
                    line.y += speed;
                    // Move the tail of the star.
                    line.length += (canvas.Item1 - startLength) / (canvas.Item2 - startY) * speed;
                    // Adjust based on longitude
                    ((Action)(() =>
                    {
                        // LEN caps how many cells a tail row may reach. Once length exceeds 4 +
                        // screeen_diag_ratio, LEN is 4 plus that ratio cast to sbyte, so 5 for a
                        // ratio of 1. Shorter stars use their own length.
                        var LEN = line.length > 4 + screeen_diag_ratio ? 4 + (sbyte)screeen_diag_ratio : line.length;
                        // One row per unit of length. Row filling sits at y - filling + 1, so
                        // filling 0 is the leading row and higher values climb back up the tail.
                        foreach (var filling in Enumerable.Range(0, line.length))
                        {
                            // The shade runs from 180 on the leading row to 360 on the last. For
                            // length 5 the rows get 180, 225, 270, 315 and 360, and the same value
                            // goes to all three channels of RGBBackground.
                            double hue = ((filling / (line.length - 1.0)) * 180) + 180;
                            // Only the last row (filling greater than length - 2, so filling =
                            // length - 1) also gets ctx.White ahead of the background code.
                            string white = filling > line.length - 2.0 ? ctx.White + ctx.RGBBackground(hue, hue, hue) : ctx.RGBBackground(hue, hue, hue);
                            // Each cell of the row is this colour prefix followed by the same
                            // glyph byte.
                            var c = white + (SingleByte)'\xb0';
                            var str = "";
                            // Row width is the smaller of filling*2/3 + 3 (integer division) and
                            // LEN + 1. Filling 0 gives 3 cells; filling 6 gives 7, which is cut to
                            // 6 when LEN is 5.
                            for (var i = 0; i < Math.Min(((filling * 2) / 3) + 1 + 2, LEN + 1); i++)
                            {
                                str += c;

                                // str grows by one cell per step, and each step writes the grown
                                // str. It starts at the layer entry line.x + i minus 5, with the
                                // column held between 0 and width - 5 by Utils.clamp.
                                ctx.setCursorPosition(Utils.clamp(0, (canvas.Item1 - 0) - 5, (int)(WorkLayer.ActiveLayer[line.x + i].x - 5)), WorkLayer.ActiveLayer[(int)line.y - filling + 1].y);
                                ctx.write(str);
                                var temp_font_color = ctx.White;
                                try
                                {
                                    // Looks up the layer cell under the middle of the drawn cells
                                    // (column line.x - 0.6 - str.Length / 2, row and column both
                                    // passed through Utils.clamp). If that cell's
                                    // data[0].backgroundColor.rgb parses as an int, getHslByChar
                                    // turns it into the foreground. Any failure in this lookup is
                                    // swallowed and ctx.White stays.
                                    if (int.TryParse(((dynamic)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))])["data"][0]["backgroundColor"]["rgb"].ToString(), out int i_value))
                                        temp_font_color = ctx.getHslByChar(i_value);
                                }
                                catch { }
                                // When the tail background rates 60 or more by getHslByChar and
                                // that layer cell holds a non-blank char, the cell's character is
                                // written back over the tail. The sequence is the cursor state,
                                // the position, the tail background, 'H' then a backspace, the
                                // chosen foreground, the char, and a final backspace.
                                if ((ctx.getHslByChar(ctx.RGBBackground(hue, hue, hue)) >= 60) && !string.IsNullOrWhiteSpace(((string)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))]["char"])))
                                    console.log($"{ctx.CursorVisible}{ctx.setCursorPosition(Utils.clamp(0, (canvas.Item1 - 0) - 5, (int)(WorkLayer.ActiveLayer[line.x - 0].x - 5)), WorkLayer.ActiveLayer[(int)line.y - filling + 1].y)}{ctx.RGBBackground(hue, hue, hue)}H\b{(ctx.setHslGraphicsForeground(temp_font_color))}{(string)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))]["char"]}{'\b'}");
                            }
                        }
                    }))();
                    // A star whose y has passed the canvas height is spliced out at index lines_i.
                    if (line.y > canvas.Item2)
                        ((dynamic)stars).splice(lines_i, 1);
                    ++lines_i;
                }
            }
        };
    }
    /// <summary>
    /// StarsMove2Left repeats the Credits loop with the same spawning, row shading and overdraw;
    /// only the tail-growth step differs.
    /// </summary>
    public static async Task StarsMove2Left(double speed = 0.35)
    {
        // The method that continuously changes the background (Mostly stars).
        async Task intervalFun()
        {
            // The stars.
            var stars = new JsArray<dynamic>();
            // Settings.
            var canvas = Utils.CONSOL_GET_SIZE[game_view];
            var WorkLayer = G.WorkLayer;
            var ctx = WorkLayer.ctx;

            int frameCount = 0;
            // Main loop of the function.
            while (true)
            {
                // One star variable.
                dynamic star;
                // If we don't have stars, we bring them.
                for (; stars.Length < 50; stars.push(star))
                {
                    // Create one star.
                    star = new
                    {
                        // X,Y points.
                        x = Random.Shared.Next(canvas.Item1 + (int)(0 * window_size_global_eval)),
                        y = Random.Shared.Next(0, Math.Max(0, Console.BufferHeight - 30)),
                        // Longitude.
                        length = Random.Shared.Next(0, (int)((8 + (4 * screeen_diag_ratio))) + 1),
                    };
                }

                int startY = 1, startLength = 0;
                var lines_i = 0;
                // For the star (Draw shooting stars).
                // Also remove the stars when they are not visible.
                lines_i = 0;
                // Tail growth here is the Credits ratio times speed times 0.3. With width 96 and
                // height 25 that is 4 * 0.35 * 0.3 = 0.42 per pass.
                foreach (dynamic line in stars as IEnumerable<dynamic>)
                {
                    // Move the star forward.
                    line.y += speed;
                    // Move the tail of the star.
                    line.length += (((canvas.Item1 - startLength) / (canvas.Item2 - startY)) * speed) * 0.3;
                    // Adjust based on longitude
                    ((Action)(() =>
                    {
                        // Same row cap, shading, cell lookup and overdraw as in Credits.
                        var LEN = line.length > 4 + screeen_diag_ratio ? 4 + (sbyte)screeen_diag_ratio : line.length;
                        foreach (var filling in Enumerable.Range(0, line.length))
                        {
                            double hue = ((filling / (line.length - 1.0)) * 180) + 180;
                            string white = filling > line.length - 2.0 ? ctx.White + ctx.RGBBackground(hue, hue, hue) : ctx.RGBBackground(hue, hue, hue);
                            var c = white + (SingleByte)'\xb0';
                            var str = "";
                            for (var i = 0; i < Math.Min(((filling * 2) / 3) + 1 + 2, LEN + 1); i++)
                            {
                                str += c;

                                ctx.setCursorPosition(Utils.clamp(0, (canvas.Item1 - 0) - 5, (int)(WorkLayer.ActiveLayer[line.x + i].x - 5)), WorkLayer.ActiveLayer[(int)line.y - filling + 1].y);
                                ctx.write(str);
                                var temp_font_color = ctx.White;
                                try
                                {
                                    if (int.TryParse(((dynamic)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))])["data"][0]["backgroundColor"]["rgb"].ToString(), out int i_value))
                                        temp_font_color = ctx.getHslByChar(i_value);
                                }
                                catch { }
                                if ((ctx.getHslByChar(ctx.RGBBackground(hue, hue, hue)) >= 60) && !string.IsNullOrWhiteSpace(((string)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))]["char"])))
                                    console.log($"{ctx.CursorVisible}{ctx.setCursorPosition(Utils.clamp(0, (canvas.Item1 - 0) - 5, (int)(WorkLayer.ActiveLayer[line.x - 0].x - 5)), WorkLayer.ActiveLayer[(int)line.y - filling + 1].y)}{ctx.RGBBackground(hue, hue, hue)}H\b{(ctx.setHslGraphicsForeground(temp_font_color))}{(string)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))]["char"]}{'\b'}");
                            }
                        }
                    }))();
                    if (line.y > canvas.Item2)
                        ((dynamic)stars).splice(lines_i, 1);
                    ++lines_i;
                }
            }
        };
    }
    /// <summary>
    /// StarsMove2Right spawns stars at x between the canvas width and width + 199, and scales tail
    /// growth by the game's tick rate.
    /// </summary>
    public static async Task StarsMove2Right(double speed = 0.35)
    {
        // The method that continuously changes the background (Mostly stars).
        async Task intervalFun()
        {
            // The stars.
            var stars = new JsArray<dynamic>();
            // Settings.
            var canvas = Utils.CONSOL_GET_SIZE[game_view];
            var WorkLayer = G.WorkLayer;
            var ctx = WorkLayer.ctx;

            int frameCount = 0;
            // Main loop of the function.
            while (true)
            {
                // One star variable.
                dynamic star;
                // If we don't have stars, we bring them.
                for (; stars.Length < 50; stars.push(star))
                {
                    // Create one star.
                    star = new
                    {
                        // X,Y points.
                        x = canvas.Item1 + (int)(0 * window_size_global_eval) + Random.Shared.Next(0, 200),
                        y = Random.Shared.Next(0, Math.Max(0, Console.BufferHeight - 30)),
                        // Longitude.
                        length = Random.Shared.Next(0, (int)((8 + (4 * screeen_diag_ratio))) + 1),
                    };
                }

                int startY = 1, startLength = 0;
                var lines_i = 0;
                // For the star (Draw shooting stars).
                // Also remove the stars when they are not visible.
                lines_i = 0;
                // Tail growth is (width - startLength) / (height - startY) in doubles, times
                // speed, times 0.1, times max(0, f) / 180. Here f is ticksPerSecond when that is
                // 60 or more, and 2^(ticksPerSecond + 5/9) below that. At 60 ticks with width 96
                // and height 25 this gives 4 * 0.35 * 0.1 * 60 / 180 ≈ 0.047 per pass; at 3 ticks
                // f ≈ 11.76, giving about 0.009.
                foreach (dynamic line in stars as IEnumerable<dynamic>)
                {
                    // Move the star forward.
                    line.y += speed;
                    // Move the tail of the star.
                    line.length += ((double)(canvas.Item1 - startLength) / (double)(canvas.Item2 - startY)) * speed * 0.1 * Math.Max(0,
                        (game_view.head.ticksPerSecond.Value >= 60 ?
                        game_view.head.ticksPerSecond.Value :
                        1.0 * Math.Pow(2.0, (double)(game_view.head.ticksPerSecond.Value + (5.0 / 9.0))))
                        / (60.0 * 3.0)
                        );
                    // Adjust based on longitude
                    ((Action)(() =>
                    {
                        var LEN = line.length > 4 + screeen_diag_ratio ? 4 + (sbyte)screeen_diag_ratio : line.length;
                        foreach (var filling in Enumerable.Range(0, line.length))
                        {
                            double hue = ((filling / (line.length - 1.0)) * 180) + 180;
                            string white = filling > line.length - 2.0 ? ctx.White + ctx.RGBBackground(hue, hue, hue) : ctx.RGBBackground(hue, hue, hue);
                            var c = white + (SingleByte)'\xb0';
                            var str = "";

                            for (var i = 0; i < Math.Min(((filling * 2) / 3) + 1 + 2, LEN + 1); i++)
                            {
                                str += c;

                                // Here the write column walks left from line.x - 1, one layer
                                // entry per step (line.x - i - 1).
                                ctx.setCursorPosition(Utils.clamp(0, (canvas.Item1 - 0) - 5, (int)(WorkLayer.ActiveLayer[(line.x - i) - 1].x - 5)), WorkLayer.ActiveLayer[(int)line.y - filling + 1].y);
                                ctx.write(str);
                                var temp_font_color = ctx.White;
                                try
                                {
                                    if (int.TryParse(((dynamic)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))])["data"][0]["backgroundColor"]["rgb"].ToString(), out int i_value))
                                        temp_font_color = ctx.getHslByChar(i_value);
                                }
                                catch { }
                                if ((ctx.getHslByChar(ctx.RGBBackground(hue, hue, hue)) >= 60) && !string.IsNullOrWhiteSpace(((string)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))]["char"])))
                                    console.log($"{ctx.CursorVisible}{ctx.setCursorPosition(Utils.clamp(0, (canvas.Item1 - 0) - 5, (int)(WorkLayer.ActiveLayer[line.x - 0].x - 5)), WorkLayer.ActiveLayer[(int)line.y - filling + 1].y)}{ctx.RGBBackground(hue, hue, hue)}H\b{(ctx.setHslGraphicsForeground(temp_font_color))}{(string)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))]["char"]}{'\b'}");
                            }
                        }
                    }))();
                    // Stars in this variant survive three rows past the canvas height before
                    // removal.
                    if (line.y > canvas.Item2 + 3)
                        ((dynamic)stars).splice(lines_i, 1);
                    ++lines_i;
                }
            }
        };
    }
    /// <summary>
    /// speed is the number of rows added to each star's y per frame. The method first ensures a
    /// game view, then either delegates to StarsMove2Left or runs its own star pass through
    /// Story.interval_method.
    /// </summary>
    public static async Task Stars(double speed = 0.35, double SpchAnimationSpeed = 3.25)
    {
        // Any game_view that is not a GameViewContext, null included, is replaced by a new one
        // whose game_states holds a single init_game_context() result.
        game_view = game_view as GameViewContext ?? new GameViewContext() { game_states = new() { init_game_context() } };

        // In a BashcodeContext the view is cleared first and drawing goes to StarsMove2Left. The
        // callback ignores time_left and exitFlag and passes the same speed, with 1.0/25 as the
        // interval argument.
        if (game_state is BashcodeContext)
        {
            game_view.clear();
            await Story.interval_method((time_left, exitFlag) => StarsMove2Left(speed), 1.0 / 25);

            // Returning here keeps the local star loop below from running for that context.
            return;
        }
        // The method that continuously changes the background (Mostly stars).
        var stars = new JsArray<dynamic>();
        // stars lives outside intervalFun, so star positions carry over from one call to the next.
        // Each call tops the list up, advances and draws every star once, then leaves through the
        // break after the pass.
        async Task intervalFun()
        {
            // Settings.
            var canvas = Utils.CONSOL_GET_SIZE[game_view];
            var WorkLayer = G.WorkLayer;
            var ctx = WorkLayer.ctx;

            int frameCount = 0;
            // Main loop of the function.
            while (true)
            {
                // One star variable.
                dynamic star;
                // If we don't have stars, we bring them.
                for (; stars.Length < 50; stars.push(star))
                {
                    // Create one star.
                    star = new ExpandoObject();
                    // X,Y points.
                    star.x = Random.Shared.Next(35 + (int)(0 * window_size_global_eval));
                    // Stars here spawn in the left 35 columns, with y below BufferHeight - 10.
                    // That bound is floored at 0 so Random.Next always gets a valid range,
                    // returning 0 when it is 0.
                    star.y = Random.Shared.Next(0, Console.BufferHeight - 10 < 0 ? 0 : Console.BufferHeight - 10);
                    // Longitude.
                    star.length = Random.Shared.Next(0, (int)((8 + (4 * screeen_diag_ratio))) + 1);
                }

                int startY = 1, startLength = 0;
                var lines_i = 0;
                // For the star (Draw shooting stars).
                // Also remove the stars when they are not visible.
                lines_i = 0;
                // Iterates a ToArray snapshot so that splicing the live list does not disturb the
                // enumeration.
                foreach (dynamic line in (stars as IEnumerable<dynamic>).ToArray())
                {
                    // Move the star forward.
                    line.y += speed;
                    // Move the tail of the star.
                    line.length += (canvas.Item1 - startLength) / (canvas.Item2 - startY) * speed;
                    // Adjust based on longitude
                    ((Action)(() =>
                    {
                        var LEN = line.length > 4 + screeen_diag_ratio ? 4 + (sbyte)screeen_diag_ratio : line.length;
                        // length is cast to int for Enumerable.Range, so a grown length of 6.4
                        // yields 6 rows.
                        foreach (var filling in Enumerable.Range(0, (int)line.length))
                        {
                            double hue = ((filling / (line.length - 1.0)) * 180) + 180;
                            string white = filling > line.length - 2.0 ? ctx.White + ctx.RGBBackground(hue, hue, hue) : ctx.RGBBackground(hue, hue, hue);
                            var c = white + (SingleByte)'\xb0';
                            var str = "";
                            for (var i = 0; i < Math.Min(((filling * 2) / 3) + 1 + 2, LEN + 1); i++)
                            {
                                str += c;

                                // Both layer lookups here, for the column and the row, go through
                                // Utils.clamp with bounds 0 and ActiveLayer.Length - 1 before
                                // indexing.
                                ctx.setCursorPosition(Utils.clamp(0, (canvas.Item1 - 0) - 5, (int)(WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)(line.x + i))].x - 5)), WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)].y);
                                ctx.write(str);
                                var temp_font_color = ctx.White;
                                try
                                {
                                    if (int.TryParse(((dynamic)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))])["data"][0]["backgroundColor"]["rgb"].ToString(), out int i_value))
                                        temp_font_color = ctx.getHslByChar(i_value);
                                }
                                catch { }
                                if ((ctx.getHslByChar(ctx.RGBBackground(hue, hue, hue)) >= 60) && !string.IsNullOrWhiteSpace(((string)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))]["char"])))
                                    console.log($"{ctx.CursorVisible}{ctx.setCursorPosition(Utils.clamp(0, (canvas.Item1 - 0) - 5, (int)(WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)(line.x - 0))].x - 5)), WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)].y)}{ctx.RGBBackground(hue, hue, hue)}H\b{(ctx.setHslGraphicsForeground(temp_font_color))}{(string)WorkLayer.ActiveLayer[Utils.clamp(0, WorkLayer.ActiveLayer.Length - 1, (int)line.y - filling + 1)][Utils.clamp(0, ((canvas.Item1 - 0) - 5), (int)(line.x - 0.6 - (str.Length / 2.0)))]["char"]}{'\b'}");
                            }
                        }
                    }))();
                    // lines_i tracks the star's place in the live list. It advances only when
                    // nothing was removed, so after a splice the next star takes the freed index:
                    // removing the star at 2 leaves the following one at 2.
                    if (line.y > canvas.Item2)
                        ((dynamic)stars).splice(lines_i, 1);
                    else
                        ++lines_i;
                }
                // Ends the call after a single pass; the next frame comes from the next call of
                // intervalFun.
                break;
            }
        };
        // Story.interval_method receives intervalFun as the repeated callback (ignoring time_left
        // and exitFlag) with 1.0/25 as the interval argument, and Stars awaits it.
        await Story.interval_method((time_left, exitFlag) => intervalFun(), 1.0 / 25);
    }
}
