/*
 * Converts folders of PNG frames into text animation files and plays the parsed frames onto a
 * character layer. GenerateAnimations walks the animation directory and calls
 * RenderAnimationFrames for each animation. RenderAnimationFrames turns each folder's images into
 * text lines through GenerateAnimationsLines and, when several folders are given, joins their
 * lines side by side. GetFrames reads such a text file back, splitting it on dashed separator
 * lines into AnimationFrame objects with their metadata. RunFrame plays one frame: it fires sound
 * and music, builds particles, may request a transition or tick the core battle, and writes the
 * cropped art to the layer.
 */
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using YamlDotNet.Core;

namespace StepBack.Rendering;

public static class CutsceneManager
{
    /// <summary>
    /// Single-folder overload; it wraps the folder in a one-element array, so the else branch below
    /// renders it alone.
    /// </summary>
    static void RenderAnimationFrames(string savePath, DirectoryInfo folder, bool overwrite = false) => RenderAnimationFrames(savePath, new[] { folder }, overwrite);
    static void RenderAnimationFrames(string savePath, DirectoryInfo[] folder, bool overwrite = false)
    {
        // Without overwrite, an existing output file is kept as is, so earlier renders are reused.
        if (!overwrite && File.Exists(savePath)) return;

        string[] result = Array.Empty<string>();
        if (folder.Length > 1)
        {
            List<string> lines = new List<string>();
            // Each folder yields its own line array, and line i of the result joins line i of
            // every folder in array order. For example, first lines "AB" and "CD" from two folders
            // give "ABCD". The first folder's line count sets how many lines are joined.
            var frames = folder.Select(x => GenerateAnimationsLines(x)).ToArray();
            int length = frames.First().Length;
            for (int i = 0; i < length; i++)
            {
                lines.Add(string.Join("", frames.Select(it => it[i])));
            }
            result = lines.ToArray();
        }
        else
        {
            result = GenerateAnimationsLines(folder[0]);
        }


        // AppendLine adds a newline after every entry, including the empty last entry that the
        // split in GenerateAnimationsLines leaves behind.
        StringBuilder content = new StringBuilder();
        foreach (string line in result)
        {
            content.AppendLine(line);
        }

        File.WriteAllText(savePath, content.ToString());
    }
    /// <summary>
    /// Each text character encodes two vertically stacked pixels, so a W×H image becomes H/2 rows
    /// of W characters. Each pixel is bucketed by all three channels: dark (&lt;64), medium
    /// (64–127), light (128–220) or white (&gt;220). A pixel whose channels fall in different
    /// buckets belongs to none, and a pair that matches no case below appends nothing to the row.
    /// </summary>
    static string[] GenerateAnimationsLines(DirectoryInfo folder)
    {
        StringBuilder content = new StringBuilder();
        // The extension match is case-insensitive because of ToUpper; frames follow the order
        // GetFiles returns.
        foreach (var file in folder.GetFiles().Where(it => it.Extension.ToUpper() == ".PNG"))
        {
            Bitmap img = new Bitmap(file.FullName);
            int height = img.Height;
            int width = img.Width;
            for (int y = 0; y < height; y += 2)
            {
                for (int x = 0; x < width; x++)
                {
                    var pixel1 = img.GetPixel(x, y);
                    var pixel2 = img.GetPixel(x, y + 1);

                    bool isPixel1DarkBlack = pixel1.R < 64 && pixel1.G < 64 && pixel1.B < 64;
                    bool isPixel2DarkBlack = pixel2.R < 64 && pixel2.G < 64 && pixel2.B < 64;

                    bool isPixel1MediumBlack = pixel1.R >= 64 && pixel1.R <= 127 && pixel1.G >= 64 && pixel1.G <= 127 && pixel1.B >= 64 && pixel1.B <= 127;
                    bool isPixel2MediumBlack = pixel2.R >= 64 && pixel2.R <= 127 && pixel2.G >= 64 && pixel2.G <= 127 && pixel2.B >= 64 && pixel2.B <= 127;

                    bool isPixel1LightBlack = pixel1.R > 127 && pixel1.R <= 220 && pixel1.G > 127 && pixel1.G <= 220 && pixel1.B > 127 && pixel1.B <= 220;
                    bool isPixel2LightBlack = pixel2.R > 127 && pixel2.R <= 220 && pixel2.G > 127 && pixel2.G <= 220 && pixel2.B > 127 && pixel2.B <= 220;

                    bool isPixel1White = pixel1.R > 220 && pixel1.G > 220 && pixel1.B > 220;
                    bool isPixel2White = pixel2.R > 220 && pixel2.G > 220 && pixel2.B > 220;

                    // Same-bucket pairs map to a shade by brightness. White next to light or
                    // medium gives ▓, and mixed non-white pairs give ▒. Dark/white pairs use half
                    // blocks, so the white half sits on top (▀) or bottom (▄).
                    if (isPixel1DarkBlack && isPixel2DarkBlack) content.Append(" ");
                    else if (isPixel1White && isPixel2White) content.Append("█");
                    else if (isPixel1LightBlack && isPixel2LightBlack) content.Append("▒");
                    else if (isPixel1MediumBlack && isPixel2MediumBlack) content.Append("░");
                    else if (isPixel1White && isPixel2LightBlack) content.Append("▓");
                    else if (isPixel1LightBlack && isPixel2White) content.Append("▓");
                    else if (isPixel1White && isPixel2MediumBlack) content.Append("▓");
                    else if (isPixel1MediumBlack && isPixel2White) content.Append("▓");
                    else if (isPixel1LightBlack && isPixel2MediumBlack) content.Append("▒");
                    else if (isPixel1MediumBlack && isPixel2LightBlack) content.Append("▒");
                    else if (isPixel1DarkBlack && isPixel2LightBlack) content.Append("▒");
                    else if (isPixel1LightBlack && isPixel2DarkBlack) content.Append("▒");
                    else if (isPixel1DarkBlack && isPixel2MediumBlack) content.Append("▒");
                    else if (isPixel1MediumBlack && isPixel2DarkBlack) content.Append("▒");
                    else if (isPixel1DarkBlack && isPixel2White) content.Append("▄");
                    else if (isPixel1White && isPixel2DarkBlack) content.Append("▀");
                }

                content.Append(Environment.NewLine);

            }
            // The dashed line closes each image; GetFrames treats any line starting with --- as
            // the end of a frame.
            content.AppendLine("----------------------------");
        }

        // Splitting on NewLine leaves a trailing empty entry after the last separator.
        var result = content.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);

        return result;
    }
    /// <summary>
    /// A top-level folder of animDir with no subfolders is rendered to &lt;name&gt;.txt inside
    /// animDir. Otherwise each subfolder p gets p.txt beside it. That file is built from p's own
    /// PNGs, or, if p has subfolders, from those subfolders joined side by side.
    /// </summary>
    public static void GenerateAnimations(bool overwrite = false)
    {
        DirectoryInfo animFolder = new DirectoryInfo(Globals.animDir);
        // Only files directly inside animDir are deleted; the source image folders stay.
        if (overwrite)
        {
            // if not then it will just overwrite the files, need param to delete all the animations
            FileInfo[] files = animFolder.GetFiles();
            foreach (var file in files) file.Delete(); // clear existing cache
        }

        var animations = animFolder.GetDirectories();
        foreach (var a in animations)
        {
            var pics = a.GetDirectories();
            bool isSingle = pics.Length == 0;
            if (isSingle)
            {
                string saveFile = Path.Combine(Globals.animDir, a.Name + ".txt");
                RenderAnimationFrames(saveFile, a, overwrite);
            }
            else
            {
                foreach (var p in pics)
                {
                    var allFrames = p.GetDirectories();

                    if (allFrames.Length != 0)
                    {
                        var saveFile = Path.Combine(p.FullName + ".txt");
                        RenderAnimationFrames(saveFile, allFrames, overwrite);
                    }
                    else
                    {
                        var saveFile = Path.Combine(p.FullName + ".txt");
                        RenderAnimationFrames(saveFile, p, overwrite);
                    }
                }
            }


        }
    }
    /// <summary>
    /// Metadata lines such as SFX: or MP: set fields on the frame being built, wherever they appear
    /// before its separator. Any other line is art, and a --- line closes the frame. Lines after
    /// the last separator never become a frame.
    /// </summary>
    public static List<AnimationFrame> GetFrames(string filePath)
    {
        List<AnimationFrame> result = new List<AnimationFrame>();
        if (!File.Exists(filePath))
        {
            // A missing file falls back to CUBE.TXT; if that is missing too, no frames are
            // returned.
            Floaters.DisplaySystemError($"ERROR FETCHING NODE {Path.GetFileNameWithoutExtension(filePath)}");
            var cubeNode = Path.Combine(Globals.animDir, "CUBE.TXT");
            if (!File.Exists(cubeNode)) return result;
            return GetFrames(cubeNode);
        }

        // Metadata

        string[] lines = File.ReadAllLines(filePath);
        AnimationFrame frame = new AnimationFrame();
        List<string> framesText = new List<string>();
        foreach (string line in lines)
        {
            if (line.StartsWith("SFX:"))
            {
                frame.sfx = line.Substring(4).Trim();
            }
            else if (line.StartsWith("VOICE:"))
            {
                frame.voice = line.Substring(6).Trim();
            }
            else if (line.StartsWith("MUSIC:"))
            {
                frame.music = line.Substring(6).Trim();
            }
            else if (line.StartsWith("TEXT:"))
            {
                frame.text = line.Substring(5).Trim();
            }
            else if (line.StartsWith("QTE:"))
            {
                frame.QTE = line.Substring(4).Trim();
            }
            else if (line.StartsWith("MP:"))
            {
                frame.MP = line.Substring(3).Trim();
            }
            else if (line.StartsWith("NEXT:"))
            {
                // NEXT: works as a flag; any text after it is ignored.
                frame.NEXT = true;
            }

            else if (line.StartsWith("PARTICLES:"))
            {
                frame.particles = line.Substring(10).Trim();
            }

            else if (line.StartsWith("---"))
            {
                // Next action frame
                // Process current frame

                frame.frame = string.Join(Environment.NewLine, framesText);
                result.Add(frame);

                // A fresh frame and buffer start here, so the entries already in result are not
                // altered by later lines.
                frame = new AnimationFrame();
                framesText = new List<string>();
            }
            else
            {
                framesText.Add(line);
            }
        }

        // Only the final parsed frame is marked isLast; an empty file yields an empty list.
        AnimationFrame lastFrame = result.LastOrDefault();
        if (lastFrame != null) lastFrame.isLast = true;

        return result;
    }
    /// <summary>
    /// Interpolates linearly from start to end over frames steps and returns frames+1 points, both
    /// ends included. For example, frames=4 from (0,0) to (8,-4) gives a step of (2,-1) and the
    /// points (0,0), (2,-1), (4,-2), (6,-3), (8,-4).
    /// </summary>
    static List<Point> GetAnimationPositions(int frames, Point startPoint, Point endPoint)
    {
        List<Point> points = new List<Point>();
        int deltaX = endPoint.X - startPoint.X;
        int deltaY = endPoint.Y - startPoint.Y;

        // Linear interpolation factors
        double stepX = (double)deltaX / frames;
        double stepY = (double)deltaY / frames;

        // Add the starting point
        points.Add(startPoint);

        for (int i = 1; i < frames; i++)
        {
            double x = startPoint.X + stepX * i;
            double y = startPoint.Y + stepY * i;

            // The int cast truncates intermediate coordinates toward zero.
            Point point = new Point((int)x, (int)y);
            points.Add(point);
        }

        // Add the ending point
        points.Add(endPoint);

        return points;
    }

    /// <summary>
    /// Returns the spawned particles for the caller to animate; the list is empty when the frame
    /// has no PARTICLES line.
    /// </summary>
    internal static List<CharAnimatedParticle> RunFrame(AnimationFrame frame, CharLayer layer, int Camera = 0, bool SetTransparent = false, bool LastFrameToBackground = false)
    {
        List<CharAnimatedParticle> charAnimations = new List<CharAnimatedParticle>();

        // Exec meta
        if (frame.sfx != null) SfxLogic.FireSfx(frame.sfx);
        if (frame.music != null) MusicLogic.PlayMusic(frame.music);

        // Generate Particles

        if (frame.particles != null)
        {
            // Width is taken from the first row. Every '*' in the art spawns 15 particles that
            // start at its column i and row j.
            char[][] framePx = AsciiHelpers.Get2DCharArray(frame.frame);
            int height = framePx.Length;
            int width = framePx[0].Length;
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    char c = framePx[j][i];
                    if (c == '*')
                    {
                        for (int L = 0; L < 15; L++)
                        {
                            var rnd = Globals.IntemporalRandom;
                            var px = new CharAnimatedParticle();
                            px.c = "░▒▓▀▄█*■# ".PickOne(rnd);
                            // The PARTICLES value picks the target offset; any unrecognised value
                            // falls through to RANDOM. LEFT moves left from base 20, RIGHT moves
                            // right from base 24, and CENTER spreads by rnd.Next(24)-10, which is
                            // -10 to 13 columns. Each target and step count comes from Shake on
                            // the listed base values.
                            switch (frame.particles)
                            {
                                case "LEFT":
                                    int posXLeft = i - 20.Shake(rnd, 4);
                                    int posYLeft = j - 4.Shake(rnd, 4);
                                    int velocityLeft = 24.Shake(rnd, 4);
                                    List<Point> left = GetAnimationPositions(velocityLeft, new Point(i, j), new Point(posXLeft, posYLeft));
                                    px.animationPoints = left;
                                    break;
                                case "RIGHT":
                                    int posXRight = i + 24.Shake(rnd, 4);
                                    int posYRight = j - 4.Shake(rnd, 4);
                                    int velocityRight = 24.Shake(rnd, 4);
                                    List<Point> right = GetAnimationPositions(velocityRight, new Point(i, j), new Point(posXRight, posYRight));
                                    px.animationPoints = right;
                                    break;
                                case "CENTER":
                                    int posXCenter = i + (rnd.Next(24) - 10);
                                    int posYCenter = j - 4.Shake(rnd, 4);
                                    int velocityCenter = 24.Shake(rnd, 4);
                                    List<Point> center = GetAnimationPositions(velocityCenter, new Point(i, j), new Point(posXCenter, posYCenter));
                                    px.animationPoints = center;
                                    break;
                                default:
                                case "RANDOM":
                                    // RANDOM spreads -30 to 29 columns and -10 to 9 rows, with a
                                    // step count from base 36.
                                    int posX = i + (rnd.Next(60) - 30);
                                    int posY = j + (rnd.Next(20) - 10);
                                    int velocity = 36.Shake(rnd, 4);
                                    List<Point> randomPositions = GetAnimationPositions(velocity, new Point(i, j), new Point(posX, posY));
                                    px.animationPoints = randomPositions;
                                    break;
                            }

                            charAnimations.Add(px);
                        }
                    }
                }
            }
        }

        // Do Frame
        if (frame.QTE != null)
        {
            // The QTE word length is capped at 4 and compared with the frame's QTE number. For
            // example, a 6-letter word counts as 4, so only QTE:4 requests the transition.
            // Convert.ToInt32 throws on non-numeric QTE text.
            var len = CoreBattleContext.Instance.QTE_Word.Length;
            if (len > 4) {
                len = 4;
            }
            int toCommand = System.Convert.ToInt32(frame.QTE);
            bool correctCommand = len == toCommand;
            if (correctCommand)
            {
                ActionFactory.RequestTransition(new() { Raster = GameEngine.Transition_SubRaster, Name = "TR_CoreBattleQTE" });
            }
        }

        if (frame.MP != null)
        {
            // The microprogram runs on a thread-pool task that is not awaited, so RunFrame returns
            // before it finishes. The battle is ticked from that task afterwards, and a null or
            // zero result counts as QTE success.
            _ = Task.Run(() =>
            {
                OperationContext bottomContext = new OperationContext(SB.Rationale);
                bottomContext.ctx_ExecutionContext = new();
                bottomContext.ctx_ExecutionContext.microprogram = frame.MP;
                SB.RunMicroprogram(frame.MP, null, null, null, bottomContext);
                long? result = bottomContext.ctx_ExecutionContext.result;
                CoreBattleContext.Instance.QTE_Success = result is null || result == 0;
                CoreBattleWorkFlow.TickCoreBattle(CoreBattleContext.Instance);
            });
            
        }

        if (frame.NEXT)
        {
            // This tick runs synchronously on the calling thread, unlike the MP tick above.
            CoreBattleWorkFlow.TickCoreBattle(CoreBattleContext.Instance);
        }

        if (frame.frame != null)
        {
            // Camera selects a horizontal page: the crop starts at Camera*layer.Width. For
            // example, Camera 2 on an 80-wide layer shows columns 160 to 239.
            char[][] chars = AsciiHelpers.Crop(frame.frame, Camera * layer.Width, 0, layer.Width, layer.Height);
            if (SetTransparent)
            {
                for (int i = 0; i < chars.Length; i++)
                {
                    // Spaces become ¶, the cell value that QueryGlyph in GlyphMachine skips when
                    // overlaying, so blanks let lower content show.
                    for (int j = 0; j < chars[i].Length; j++) if (chars[i][j] == ' ') chars[i][j] = '¶';
                }
            }

            layer.WriteText(chars);

            // When the last frame should persist, the same cropped chars are also written at the
            // origin of the first background layer, provided that layer is a CharLayer.
            if (frame.isLast && LastFrameToBackground)
            {
                var bglay = GameEngine.Background_SubRaster.GetLayers().FirstOrDefault() as CharLayer;
                if (bglay != null)
                {
                    bglay.WriteText(chars, 0, 0, false);
                }
            }

        }

        return charAnimations;

    }


}
