/*
 * These members are `Action<ScenePackage>` properties, and each returns a new delegate that plays
 * a short overlay animation on a fresh `CharLayer` of the package's raster: centred notification
 * boxes, full-width banners, a flashing damage box and a two-step menu highlight. Every looping
 * variant runs only while `CurrentTransition` still holds its own name, and it advances one frame
 * index per new `GameEngine.Frame` tick. A color snapshot taken before drawing is used to put back
 * the screen colors wherever the overlay is removed. In `finally`, every variant clears the
 * raster's layers and releases `CurrentTransition` only if it still holds its own name. It then
 * refreshes colors or music from `SB.Rationale`.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using static StepBack.ActionFactories.ActionFactory;

namespace StepBack.ActionFactories;
internal partial class SceneTransitionActions
{

    /// <summary>
    /// The payload is a (text, sound) string pair, drawn in a centred 70x7 box. The animation has
    /// three phases. First the panel opens two rows per frame. Then one text raster is drawn per
    /// frame. Last, the box closes one row per frame while the pre-draw colors are restored.
    /// Between the text phase and the closing phase, the finished box is held on screen.
    /// </summary>
    public Action<ScenePackage> TR_MessageNotification => new((pck) => // neutral notification
    {
        // This starts as false, so `finally` writes false back to the flag whenever the world
        // branch below was skipped.
        bool oldSuspend = false;
        try
        {
            // The world is redrawn and its color drawing suspended only in the world context and
            // outside a cavern. A null rationale makes the comparison false and skips this branch.
            // The old flag value is kept so that `finally` can put it back.
            if (pck.ctx_rationale?.State.Context == GameContext.WORLD
                // ^^^ If in the field...
                && !CavernWorkFlow.IsInCavern)
            {
                WorldSceneController.WorldForceUpdate();
                oldSuspend = SceneForegroundActions.SuspendWorldDrawColors;
                SceneForegroundActions.SuspendWorldDrawColors = true;
            }

            (ConsoleColor[][] foregroundOld, ConsoleColor[][] backgroundOld) oldSnapshot = ColorGrid.GetColorBackup(); // grab color snapshot before drawing.

            var layer = pck.Raster.AddNewLayer<CharLayer>(); // use new layer
            layer.SetTransparent(); // clear layer
            int width = pck.Raster.Width; // get raster size info
            int height = pck.Raster.Height;
            int boxwidth = 70;
            int boxheight = 7;
            // Example: with a raster 120 wide and 30 high, boxX = 60 - 35 = 25 and boxY = 15 - 3 =
            // 12, so the box covers columns 25 to 94.
            int boxX = width / 2 - boxwidth / 2;
            int boxY = height / 2 - boxheight / 2;
            // Only an exact `ValueTuple<string, string>` is accepted. Anything else, including
            // null, becomes (null, null), which gives the fallback text and the "Text_Notify"
            // sound.
            var payloadSet = pck.ctx_payload is ValueTuple<string, string> pca ? pca : (null, null);
            string tutorial_text = payloadSet.Item1 ?? $"The Notification textbox had no payload.";
            string soundEffect = payloadSet.Item2 ?? "Text_Notify";
            // The empty panel supplies the bordered rows that are drawn during opening and
            // closing. The text panel supplies the list of rasters that are drawn one per frame.
            Rendering.ConsoleControls.ConsoleTextPanel empty = new(boxwidth, boxheight, "", '┼');
            Rendering.ConsoleControls.ConsoleTextPanel text = new(boxwidth, boxheight, tutorial_text, '┼', 1, leaveSpace: true);
            var panelSurface = empty.GetRaster();
            var panelText = text.GetRasters(leaveScreenOnFinalText: true, singleFrame: true);
            int textSizeTotal = panelText.Count;
            // The loop breaks once the index passes total, so the animation runs for total + 1
            // frames. Example: 4 text rasters give total = 54, which means 55 frames.
            int total = 50 + textSizeTotal;
            int frameIndex_C = 0;
            long lastFrame_C = GameEngine.Frame;
            // If another transition replaces `CurrentTransition`, this loop ends early and
            // `finally` still cleans up.
            while (CurrentTransition == nameof(TR_MessageNotification))
            {
                // Frames are paced by the engine clock: if the frame counter hasn't changed, the
                // loop polls every 2 ms and does no work.
                if (GameEngine.Frame == lastFrame_C) { Thread.Sleep(2); continue; } else { lastFrame_C = GameEngine.Frame; }
                // This is the number of opening frames. Example: for a 7-row surface, 7/2+1 = 4.
                // Frame 0 draws rows 0 and 1, frame 1 rows 2 and 3, frame 2 rows 4 and 5. Frame 3
                // finds row 7 out of range and prints only row 6.
                int lastFrame = panelSurface.Length / 2 + 1;
                if (frameIndex_C < lastFrame)
                {
                    if (frameIndex_C == 0) SfxLogic.FireSfx(soundEffect);
                    int currentLower = frameIndex_C * 2;
                    int currentUpper = frameIndex_C * 2 + 1;
                    int currentLowerBorder = frameIndex_C * 2 + 2;
                    if (currentUpper < panelSurface.Length) // normal double print
                    {
                        var linesL = panelSurface[currentLower];
                        var linesU = panelSurface[currentUpper];
                        layer.WriteLine(linesL, boxX, boxY + currentLower);
                        layer.WriteLine(linesU, boxX, boxY + currentUpper);
                        ColorGrid.ColorizeRegion(boxX, boxY + currentLower, linesL.Length, 2, ConsoleColor.Black, ConsoleColor.White);
                    }
                    else if (currentLower < panelSurface.Length) // remainder single print
                    {
                        var linesL = panelSurface[currentLower];
                        layer.WriteLine(linesL, boxX, boxY + currentLower);
                        ColorGrid.ColorizeRegion(boxX, boxY + currentLower, linesL.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                    }
                    // The last surface row (the bottom border) is written just below the rows
                    // drawn so far, so the partial box looks closed. The next frame's real rows
                    // overwrite it. Example: on frame 0 it lands at row 2.
                    if (currentLowerBorder < panelSurface.Length) // extra print for square negative look
                    {
                        var linesL = panelSurface[currentLower];
                        var linesLB = panelSurface[panelSurface.Length - 1];
                        layer.WriteLine(linesLB, boxX, boxY + currentLowerBorder);
                        ColorGrid.ColorizeRegion(boxX, boxY + currentLowerBorder, linesL.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                    }
                }
                // Text frames follow the opening directly. Example: with 4 opening frames and 4
                // rasters, frames 4 to 7 each play "Text" and draw raster 0 to 3.
                int textStart = lastFrame;
                int textFinish = lastFrame + textSizeTotal;
                if (frameIndex_C >= textStart && frameIndex_C < textFinish)
                {
                    SfxLogic.FireSfx("Text");
                    int index = frameIndex_C - textStart;
                    char[][]? textPart = panelText[index].Item1;
                    if (textPart is not null)
                    {
                        // The raster is written at the box origin without transparency, so it
                        // replaces the panel cells it covers.
                        layer.WriteText(textPart, boxX, boxY, useTransparency: false);
                    }
                }
                // Closing starts on the frame after total minus the surface row count. Example:
                // total 54 and 7 rows give an edge of 47. Frames 48 to 54 then give cFrame 0 to 6,
                // one row each, and the loop breaks on the next increment.
                int convergingEdge = total - panelSurface.Length;
                if (frameIndex_C > convergingEdge)
                {
                    int cFrame = frameIndex_C - 1 - convergingEdge;
                    // The top surface row is moved down one row ahead of the '¶'-filled row, and
                    // it stops once it would fall past the last row.
                    if (cFrame + 1 < panelSurface.Length && cFrame < panelSurface.Length - 1)
                    {
                        var linesnext = panelSurface[0];
                        layer.WriteLine(linesnext, boxX, boxY + cFrame + 1);
                    }
                    int length3 = panelSurface[0].Length;
                    string linesC = AsciiHelpers.GetFilledLine('¶', length3);
                    layer.WriteLine(linesC, boxX, boxY + cFrame);

                    int writeIndex = boxY + cFrame;
                    // Colors for the whole screen row are restored from the snapshot, not just the
                    // box columns. The snapshot must therefore cover every column of the raster
                    // width on that row.
                    for (int x = 0; x < width; x++)
                    {
                        var fetchF = oldSnapshot.foregroundOld[writeIndex][x];
                        var fetchB = oldSnapshot.backgroundOld[writeIndex][x];
                        ColorGrid.ColorizeRegion(x, writeIndex, 1, 1, fetchF, fetchB);
                    }
                }
                frameIndex_C++;
                if (frameIndex_C > total) break;
            }
        }
        catch (Exception ex) { ErrorLogic.Throw(ex); }
        finally
        {
            // `ClearLayers` removes all of the raster's layers. The transition name is cleared
            // only if it is still this one, so a transition that has already replaced it is not
            // cancelled.
            pck.Raster.ClearLayers();
            SceneForegroundActions.SuspendWorldDrawColors = oldSuspend;
            if (CurrentTransition == nameof(TR_MessageNotification)) CurrentTransition = null;
            var rat = SB.Rationale;
            ColorLogic.UpdateColor(rat);
        }
    });
    /// <summary>
    /// This variant has the same three phases as the notification with a shorter hold: total is 25
    /// plus the raster count. Example: 7 rows and 4 rasters give total 29. Text shows on frames 4
    /// to 7, the box is held through frame 22, and it closes on frames 23 to 29.
    /// </summary>
    public Action<ScenePackage> TR_MessageFastNotification => new((pck) => // neutral notification
    {
        bool oldSuspend = false;
        try
        {
            // Unlike the slower notification, this branch also runs inside a cavern.
            if (pck.ctx_rationale?.State.Context == GameContext.WORLD) // If in the field...
            {
                WorldSceneController.WorldForceUpdate();
                oldSuspend = SceneForegroundActions.SuspendWorldDrawColors;
                SceneForegroundActions.SuspendWorldDrawColors = true;
            }

            (ConsoleColor[][] foregroundOld, ConsoleColor[][] backgroundOld) oldSnapshot = ColorGrid.GetColorBackup(); // grab color snapshot before drawing.

            var layer = pck.Raster.AddNewLayer<CharLayer>(); // use new layer
            layer.SetTransparent(); // clear layer
            int width = pck.Raster.Width; // get raster size info
            int height = pck.Raster.Height;
            int boxwidth = 70;
            int boxheight = 7;
            int boxX = width / 2 - boxwidth / 2;
            int boxY = height / 2 - boxheight / 2;
            var payloadSet = pck.ctx_payload is ValueTuple<string, string> pca ? pca : (null, null);
            string tutorial_text = payloadSet.Item1 ?? $"The Notification textbox had no payload.";
            string soundEffect = payloadSet.Item2 ?? "Text_Notify";
            Rendering.ConsoleControls.ConsoleTextPanel empty = new(boxwidth, boxheight, "", '┼');
            Rendering.ConsoleControls.ConsoleTextPanel text = new(boxwidth, boxheight, tutorial_text, '┼', 1, leaveSpace: true);
            var panelSurface = empty.GetRaster();
            // Here `singleFrame` is false, unlike the slower notification, so the raster count,
            // and with it the text phase and total, come from the panel's multi-frame output.
            var panelText = text.GetRasters(leaveScreenOnFinalText: true, singleFrame: false);
            int textSizeTotal = panelText.Count;
            int total = 25 + textSizeTotal;
            int frameIndex_C = 0;
            long lastFrame_C = GameEngine.Frame;
            // The loop ends on the transition-name change or on the frame limit, whichever comes
            // first.
            while (CurrentTransition == nameof(TR_MessageFastNotification))
            {
                if (GameEngine.Frame == lastFrame_C) { Thread.Sleep(2); continue; } else { lastFrame_C = GameEngine.Frame; }
                int lastFrame = panelSurface.Length / 2 + 1;
                if (frameIndex_C < lastFrame)
                {
                    if (frameIndex_C == 0) SfxLogic.FireSfx(soundEffect);
                    int currentLower = frameIndex_C * 2;
                    int currentUpper = frameIndex_C * 2 + 1;
                    int currentLowerBorder = frameIndex_C * 2 + 2;
                    if (currentUpper < panelSurface.Length) // normal double print
                    {
                        var linesL = panelSurface[currentLower];
                        var linesU = panelSurface[currentUpper];
                        layer.WriteLine(linesL, boxX, boxY + currentLower);
                        layer.WriteLine(linesU, boxX, boxY + currentUpper);
                        ColorGrid.ColorizeRegion(boxX, boxY + currentLower, linesL.Length, 2, ConsoleColor.Black, ConsoleColor.White);
                    }
                    else if (currentLower < panelSurface.Length) // remainder single print
                    {
                        var linesL = panelSurface[currentLower];
                        layer.WriteLine(linesL, boxX, boxY + currentLower);
                        ColorGrid.ColorizeRegion(boxX, boxY + currentLower, linesL.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                    }
                    if (currentLowerBorder < panelSurface.Length) // extra print for square negative look
                    {
                        var linesL = panelSurface[currentLower];
                        var linesLB = panelSurface[panelSurface.Length - 1];
                        layer.WriteLine(linesLB, boxX, boxY + currentLowerBorder);
                        ColorGrid.ColorizeRegion(boxX, boxY + currentLowerBorder, linesL.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                    }
                }
                int textStart = lastFrame;
                int textFinish = lastFrame + textSizeTotal;
                if (frameIndex_C >= textStart && frameIndex_C < textFinish)
                {
                    SfxLogic.FireSfx("Text");
                    int index = frameIndex_C - textStart;
                    char[][]? textPart = panelText[index].Item1;
                    if (textPart is not null)
                    {
                        layer.WriteText(textPart, boxX, boxY, useTransparency: false);
                    }
                }
                // The same closing sweep as the notification: it covers one surface row per frame,
                // restores full-width colors, and starts after total minus the row count.
                int convergingEdge = total - panelSurface.Length;
                if (frameIndex_C > convergingEdge)
                {
                    int cFrame = frameIndex_C - 1 - convergingEdge;
                    if (cFrame + 1 < panelSurface.Length && cFrame < panelSurface.Length - 1)
                    {
                        var linesnext = panelSurface[0];
                        layer.WriteLine(linesnext, boxX, boxY + cFrame + 1);
                    }
                    int length3 = panelSurface[0].Length;
                    string linesC = AsciiHelpers.GetFilledLine('¶', length3);
                    layer.WriteLine(linesC, boxX, boxY + cFrame);

                    int writeIndex = boxY + cFrame;
                    for (int x = 0; x < width; x++)
                    {
                        var fetchF = oldSnapshot.foregroundOld[writeIndex][x];
                        var fetchB = oldSnapshot.backgroundOld[writeIndex][x];
                        ColorGrid.ColorizeRegion(x, writeIndex, 1, 1, fetchF, fetchB);
                    }
                }
                frameIndex_C++;
                if (frameIndex_C > total) break;
            }
        }
        catch (Exception ex) { ErrorLogic.Throw(ex); }
        finally
        {
            // This is the same cleanup, releasing only this transition's own name and then
            // refreshing colors.
            pck.Raster.ClearLayers();
            SceneForegroundActions.SuspendWorldDrawColors = oldSuspend;
            if (CurrentTransition == nameof(TR_MessageFastNotification)) CurrentTransition = null;
            var rat = SB.Rationale;
            ColorLogic.UpdateColor(rat);
        }
    });

    /// <summary>
    /// The payload is (text, sound, static flag), shown in a banner 3 rows high across the whole
    /// raster width. The sound is optional. In static mode only every other text raster is kept and
    /// the opening is shortened. `finally` refreshes music instead of colors.
    /// </summary>
    public Action<ScenePackage> TR_MessageBanner => new((pck) => // neutral banner
    {
        bool oldSuspend = false;
        try
        {
            // This branch is also skipped while any valor cards are present. Inside a cavern, the
            // world is not force-updated, but color drawing is still suspended.
            if (pck.ctx_rationale?.State.Context == GameContext.WORLD // If in the field...
                && ValorSystem.CurrentValorCards.Count == 0) // ... and not doing the valor card scramble...
            {
                if (!CavernWorkFlow.IsInCavern) WorldSceneController.WorldForceUpdate();
                oldSuspend = SceneForegroundActions.SuspendWorldDrawColors;
                SceneForegroundActions.SuspendWorldDrawColors = true;
            }

            (ConsoleColor[][] foregroundOld, ConsoleColor[][] backgroundOld) oldSnapshot = ColorGrid.GetColorBackup(); // grab color snapshot before drawing.

            var layer = pck.Raster.AddNewLayer<CharLayer>(); // use new layer
            layer.SetTransparent(); // clear layer
            int width = pck.Raster.Width; // get raster size info
            int height = pck.Raster.Height;
            int boxwidth = width;
            int boxheight = 3;
            int boxX = 0;
            int boxY = height / 2 - boxheight / 2;
            // The payload must be an exact three-element tuple. A two-string tuple, for instance,
            // falls back to the error text, no sound and a non-static banner.
            var payloadSet = pck.ctx_payload is ValueTuple<string, string, bool> pca ? pca : (null, null, false);
            string tutorial_text = payloadSet.Item1 ?? $"Error: The banner had no payload.";
            // A null sound is allowed here; the opening then plays no effect.
            string? soundEffect = payloadSet.Item2 ?? null;
            bool staticBanner = payloadSet.Item3;
            Rendering.ConsoleControls.ConsoleTextPanel empty = new(boxwidth, boxheight, "", ' ', 0);
            Rendering.ConsoleControls.ConsoleTextPanel text = new(boxwidth, boxheight, tutorial_text, ' ', 0, leaveSpace: true);
            var panelSurface = empty.GetRaster();
            var panelText = text.GetRasters(leaveScreenOnFinalText: true, singleFrame: true);
            int textSizeTotal = panelText.Count;
            // In static mode, rasters at even indexes are kept. Example: 5 rasters become 3
            // (indexes 0, 2 and 4), and textSizeTotal is updated to match.
            if (staticBanner)
            {
                List<(char[][]?, string?)> simpleTextGroup = [];
                for (int i = 0; i < panelText.Count; i++)
                {
                    if (i % 2 != 0) continue;
                    simpleTextGroup.Add(panelText[i]);
                }

                panelText = simpleTextGroup;
                textSizeTotal = panelText.Count;
            }
            else { panelText.RemoveAt(panelText.Count - 1); }
            int total = 50 + textSizeTotal;
            int frameIndex_C = 0;
            // This is declared outside the loop so that a frame whose index is past the list end
            // redraws the previous raster.
            char[][]? textPart = null;
            long lastFrame_C = GameEngine.Frame;
            while (CurrentTransition == nameof(TR_MessageBanner))
            {
                if (GameEngine.Frame == lastFrame_C) { Thread.Sleep(2); continue; } else { lastFrame_C = GameEngine.Frame; }
                int lastFrame = panelSurface.Length / 2 + 1;
                // Example for a 3-row surface: 3/2+1 = 2 opening frames normally. Static mode
                // gives 2*0.69 = 1.38, which rounds to 1, so frame 0 draws rows 0 and 1 plus the
                // border at row 2, showing the whole box at once.
                if (staticBanner) lastFrame = Convert.ToInt32(lastFrame * 0.69); // Don't change to Lerp. Lerp's reversal isn't a flat value.
                if (frameIndex_C < lastFrame)
                {
                    // The optional effect plays once, on frame 0, and only when the payload
                    // supplied one.
                    if (frameIndex_C == 0 && soundEffect is not null) SfxLogic.FireSfx(soundEffect);
                    int currentLower = frameIndex_C * 2;
                    int currentUpper = frameIndex_C * 2 + 1;
                    int currentLowerBorder = frameIndex_C * 2 + 2;
                    if (currentUpper < panelSurface.Length) // normal double print
                    {
                        var linesL = panelSurface[currentLower];
                        var linesU = panelSurface[currentUpper];
                        layer.WriteLine(linesL, boxX, boxY + currentLower);
                        layer.WriteLine(linesU, boxX, boxY + currentUpper);
                        ColorGrid.ColorizeRegion(boxX, boxY + currentLower, linesL.Length, 2, ConsoleColor.Black, ConsoleColor.White);
                    }
                    else if (currentLower < panelSurface.Length) // remainder single print
                    {
                        var linesL = panelSurface[currentLower];
                        layer.WriteLine(linesL, boxX, boxY + currentLower);
                        ColorGrid.ColorizeRegion(boxX, boxY + currentLower, linesL.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                    }
                    if (currentLowerBorder < panelSurface.Length) // extra print for square negative look
                    {
                        var linesL = panelSurface[currentLower];
                        var linesLB = panelSurface[panelSurface.Length - 1];
                        layer.WriteLine(linesLB, boxX, boxY + currentLowerBorder);
                        ColorGrid.ColorizeRegion(boxX, boxY + currentLowerBorder, linesL.Length, 1, ConsoleColor.Black, ConsoleColor.White);
                    }
                }
                int textStart = lastFrame;
                int textFinish = lastFrame + textSizeTotal;
                if (frameIndex_C >= textStart && frameIndex_C < textFinish)
                {
                    SfxLogic.FireSfx("Text");
                    int index = frameIndex_C - textStart;
                    // In animated mode the final text frame has an index equal to the list count.
                    // This guard keeps the previous raster, which is drawn again instead of
                    // reading past the end.
                    if (index < panelText.Count) textPart = panelText[index].Item1;
                    if (textPart is not null)
                    {
                        // The text is centred on the message length rather than placed at boxX.
                        // Example: width 120 and a 20-character message start at column 50.
                        layer.WriteText(textPart, width / 2 - tutorial_text.Length / 2, boxY, useTransparency: false);
                    }
                }
                // For a 3-row surface the edge is total - 3, so the banner closes over the last
                // three frames.
                int convergingEdge = total - panelSurface.Length;
                if (frameIndex_C > convergingEdge)
                {
                    int cFrame = frameIndex_C - 1 - convergingEdge;
                    if (cFrame + 1 < panelSurface.Length && cFrame < panelSurface.Length - 1)
                    {
                        var linesnext = panelSurface[0];
                        layer.WriteLine(linesnext, boxX, boxY + cFrame + 1);
                    }
                    int length3 = panelSurface[0].Length;
                    string linesC = AsciiHelpers.GetFilledLine('¶', length3);
                    layer.WriteLine(linesC, boxX, boxY + cFrame);

                    int writeIndex = boxY + cFrame;
                    for (int x = 0; x < width; x++)
                    {
                        var fetchF = oldSnapshot.foregroundOld[writeIndex][x];
                        var fetchB = oldSnapshot.backgroundOld[writeIndex][x];
                        ColorGrid.ColorizeRegion(x, writeIndex, 1, 1, fetchF, fetchB);
                    }
                }
                frameIndex_C++;
                if (frameIndex_C > total) break;
            }
        }
        catch (Exception ex) { ErrorLogic.Throw(ex); }
        finally
        {
            pck.Raster.ClearLayers();
            SceneForegroundActions.SuspendWorldDrawColors = oldSuspend;
            if (CurrentTransition == nameof(TR_MessageBanner)) CurrentTransition = null;
            var rat = SB.Rationale;
            // Only the transition name and music are refreshed here; the color snapshot has
            // already been applied row by row during closing.
            MusicLogic.UpdateMusic(rat, false);
        }
    });

    /// <summary>
    /// There are no opening or closing phases here. The whole screen is recolored black on white
    /// once, then on each of 26 frames the area around the message is blanked and the message is
    /// rewritten centred. The payload is a (text, sound) string pair.
    /// </summary>
    public Action<ScenePackage> TR_MessageFastBanner => new((pck) => // neutral banner
    {
        bool oldSuspend = false;
        try
        {
            if (pck.ctx_rationale?.State.Context == GameContext.WORLD) // If in the field...
            {
                if (!CavernWorkFlow.IsInCavern) WorldSceneController.WorldForceUpdate();
                oldSuspend = SceneForegroundActions.SuspendWorldDrawColors;
                SceneForegroundActions.SuspendWorldDrawColors = true;
            }

            (ConsoleColor[][] foregroundOld, ConsoleColor[][] backgroundOld) oldSnapshot = ColorGrid.GetColorBackup(); // grab color snapshot before drawing.

            var layer = pck.Raster.AddNewLayer<CharLayer>(); // use new layer
            layer.SetTransparent(); // clear layer
            int width = pck.Raster.Width; // get raster size info
            int height = pck.Raster.Height;
            int boxwidth = width;
            int boxheight = 3;
            int boxX = 0;
            int boxY = height / 2 - boxheight / 2;
            var payloadSet = pck.ctx_payload is ValueTuple<string, string> pca ? pca : (null, null);
            string tutorial_text = payloadSet.Item1 ?? $"Error: The banner had no payload.";
            string? soundEffect = payloadSet.Item2 ?? null;
            Rendering.ConsoleControls.ConsoleTextPanel empty = new(boxwidth, boxheight, "", ' ', 0);
            Rendering.ConsoleControls.ConsoleTextPanel text = new(boxwidth, boxheight, tutorial_text, ' ', 0, leaveSpace: true);
            var panelSurface = empty.GetRaster();
            int total = 25;
            int frameIndex_C = 0;
            // This recolors the full screen before the loop, not just the banner rows.
            ColorGrid.ColorizeScreen(ConsoleColor.Black, ConsoleColor.White);
            long lastFrame_C = GameEngine.Frame;
            while (CurrentTransition == nameof(TR_MessageFastBanner))
            {
                if (GameEngine.Frame == lastFrame_C) { Thread.Sleep(2); continue; } else { lastFrame_C = GameEngine.Frame; }
                // The blanking string has one space per message character and is written without
                // transparency on rows boxY-1 to boxY+1, centred like the message.
                string whiteout = new(tutorial_text.Select((it) => ' ').ToArray());
                for (int i = -1; i < 2; i++)
                    layer.WriteText(whiteout, width / 2 - whiteout.Length / 2, boxY + i, useTransparency: false); // clean up
                layer.WriteText(tutorial_text, width / 2 - tutorial_text.Length / 2, boxY, useTransparency: false);
                frameIndex_C++;
                // With total 25, frames 0 to 25 are drawn before the break.
                if (frameIndex_C > total) break;
            }
        }
        catch (Exception ex) { ErrorLogic.Throw(ex); }
        finally
        {
            pck.Raster.ClearLayers();
            SceneForegroundActions.SuspendWorldDrawColors = oldSuspend;
            if (CurrentTransition == nameof(TR_MessageFastBanner)) CurrentTransition = null;
            var rat = SB.Rationale;
            MusicLogic.UpdateMusic(rat, false);
        }
    });

    /// <summary>
    /// A 12x5 box flashes a string payload. It alternates every 4 frames between the framed box in
    /// black on white and a '¶'-filled layer with the snapshot colors under the box and the text in
    /// grey. It ends after 25 frames and restores the box cells' colors.
    /// </summary>
    public Action<ScenePackage> TR_FlashingDamage => new((pck) =>
    {
        try
        {
            (ConsoleColor[][] foregroundOld, ConsoleColor[][] backgroundOld) oldSnapshot = ColorGrid.GetColorBackup(); // grab color snapshot before drawing.

            var layer = pck.Raster.AddNewLayer<CharLayer>(); // use new layer
            layer.SetTransparent(); // clear layer
            int width = pck.Raster.Width; // get raster size info
            int height = pck.Raster.Height;
            int boxwidth = 12;
            int boxheight = 5;
            Point currentLocation;
            // The first assignment is overwritten by the branch below. The result is either the
            // target shifted by (5, 5) or the centred box position.
            if (pck.ctx_target is null)
            {
                currentLocation = new(width / 2 - boxwidth / 2, height / 2 - boxheight / 2);
            }
            else currentLocation = pck.ctx_target.Value;
            if (pck.ctx_target is not null)
            {
                // Example: target (10, 3) places the box at (15, 8), covering columns 15 to 26 and
                // rows 8 to 12. Those cells must be inside the snapshot grid.
                currentLocation.X = pck.ctx_target.Value.X+5;
                currentLocation.Y = pck.ctx_target.Value.Y+5;
            }
            else
            {
                currentLocation.X = width / 2 - boxwidth / 2;
                currentLocation.Y = height / 2 - boxheight / 2;
            }
            int boxX = currentLocation.X;
            int boxY = currentLocation.Y;
            // Any payload that isn't a string, including null, shows "????".
            string dmg = pck.ctx_payload as string; if (dmg is null) dmg = "????";
            Rendering.ConsoleControls.ConsolePanel empty = new(boxwidth, boxheight, '┼');
            var panelSurface = empty.GetRaster();
            // The value passed to `PadCenter` is boxwidth - 4 = 8, and the padded text is written
            // 2 columns and 2 rows inside the box.
            string paddedDmg = dmg.PadCenter(boxwidth - 4);
            int total = 24;
            int frameIndex_C = 0;
            long lastFrame_C = GameEngine.Frame;
            while (CurrentTransition == nameof(TR_FlashingDamage))
            {
                if (GameEngine.Frame == lastFrame_C) { Thread.Sleep(2); continue; } else { lastFrame_C = GameEngine.Frame; }
                int odds = 4;
                if (frameIndex_C == 0)
                {
                    SfxLogic.FireSfx("Damage");
                    // On frame 0 only, `GlitchTilt` is set when the payload parses as an int, so
                    // "????" and other text leave it unchanged.
                    if (int.TryParse(dmg, out _)) Globals.Flags.GlitchTilt = 4; // Do on any numeric insert
                }
                // Drawing happens only on frames 0, 4, 8 up to 24. Even groups (frames 0, 8, 16
                // and 24) show the framed box, and odd groups (4, 12 and 20) show the filled
                // variant; frames in between change nothing.
                if (frameIndex_C % odds == 0)
                {
                    int fFrame = frameIndex_C / odds;
                    if (fFrame % 2 == 0)
                    {
                        layer.WriteText(panelSurface, boxX, boxY, useTransparency: false);
                        layer.WriteText(paddedDmg, boxX + 2, boxY + 2, useTransparency: false);

                        ColorGrid.ColorizeRegion(boxX, boxY, boxwidth, boxheight, ConsoleColor.Black, ConsoleColor.White);
                    }
                    else
                    {
                        // `FillLayer` fills the entire layer, not just the box. Then the snapshot
                        // colors are put back cell by cell over the box area.
                        layer.FillLayer('¶');
                        for (int i = 0; i < boxheight; i++)
                            for (int j = 0; j < boxwidth; j++)
                            {
                                int currX = boxX + j;
                                int currY = boxY + i;
                                var getF = oldSnapshot.foregroundOld[currY][currX];
                                var getB = oldSnapshot.backgroundOld[currY][currX];
                                ColorGrid.ColorizeRegion(currX, currY, getF, getB);
                            }
                        layer.WriteText(paddedDmg, boxX + 2, boxY + 2, useTransparency: false);
                        // The grey band spans the text width across rows boxY+1 to boxY+3, around
                        // the text row.
                        ColorGrid.ColorizeRegion(boxX + 2, boxY + 1, paddedDmg.Length, 3, ConsoleColor.Black, ConsoleColor.Gray);
                    }
                }
                frameIndex_C++;
                // After frame 24 the index becomes 25, which passes total. The box cells' colors
                // are restored from the snapshot before the loop exits.
                if (frameIndex_C > total)
                {
                    for (int i = 0; i < boxheight; i++)
                        for (int j = 0; j < boxwidth; j++)
                        {
                            int currX = boxX + j;
                            int currY = boxY + i;
                            var getF = oldSnapshot.foregroundOld[currY][currX];
                            var getB = oldSnapshot.backgroundOld[currY][currX];
                            ColorGrid.ColorizeRegion(currX, currY, getF, getB);
                        }
                    break;
                }
            }
        }
        catch (Exception ex) { ErrorLogic.Throw(ex); }
        finally
        {
            pck.Raster.ClearLayers();
            if (CurrentTransition == nameof(TR_FlashingDamage)) CurrentTransition = null;
            var rat = SB.Rationale;
            MusicLogic.UpdateMusic(rat, false);
        }
    });
    /// <summary>
    /// The payload is cast directly to an (int, int) tuple of base index and move index. Any other
    /// payload throws in the cast, and that exception reaches `ErrorLogic.Throw`. There is no frame
    /// loop: the two highlights run on fixed sleeps.
    /// </summary>
    public Action<ScenePackage> TR_AnnounceAction => new((pck) =>
    {
        try
        {
            (ConsoleColor[][] foregroundOld, ConsoleColor[][] backgroundOld) oldSnapshot = ColorGrid.GetColorBackup(); // grab color snapshot before drawing.

            var layer = pck.Raster.AddNewLayer<CharLayer>(); // use new layer
            layer.SetTransparent(); // clear layer
            int width = pck.Raster.Width; // get raster size info
            int height = pck.Raster.Height;
            Size size1 = new(22, 14);
            Size size2 = new(16, 9);

            (int baseInd, int moveInd) = ((int, int))pck.ctx_payload!;

            // The sleeps add up to 42+138+42+42+138+42 = 444 ms, all on the calling thread.
            // `CurrentTransition` is not checked during them.
            Thread.Sleep(42);
            SfxLogic.FireSfx("Menu_Move");
            BattleContext.Highlight(layer, baseInd);
            Thread.Sleep(138);
            // The layer is reset and the snapshot colors are restored after each highlight, so the
            // first highlight is gone before the second one is drawn.
            layer.ResetLayer(-1, -1);
            ColorGrid.RestoreColorSnapshot(oldSnapshot);
            Thread.Sleep(42);

            Thread.Sleep(42);
            // The second highlight uses the move index with the "Menu_Select" sound, where the
            // first used the base index with "Menu_Move".
            int width4 = moveInd;
            SfxLogic.FireSfx("Menu_Select");
            BattleContext.Highlight(layer, width4);
            Thread.Sleep(138);
            layer.ResetLayer(-1, -1);
            ColorGrid.RestoreColorSnapshot(oldSnapshot);
            Thread.Sleep(42);
        }
        catch (Exception ex) { ErrorLogic.Throw(ex); }
        finally
        {
            // Cleanup here matches the other variants, ending with a music refresh.
            pck.Raster.ClearLayers();
            if (CurrentTransition == nameof(TR_AnnounceAction)) CurrentTransition = null;
            var rat = SB.Rationale;
            MusicLogic.UpdateMusic(rat, false);
        }
    });

}
