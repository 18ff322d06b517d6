/*
 * Plays a full-screen "character rescued" sequence. Init stores the execution context and scene,
 * works out the character name from the payload, builds a transparent character layer and switches
 * the music to the rescue track. Each ProcessFrame call then reveals white rows from the top and
 * bottom edges inward. Once the revealed rows pass 69% of the raster height, it draws the centred
 * portrait box and caption in a single pass. On the 235th executing frame it clears the animated
 * layers, resets the screen colours and sets the shared execution result to 1; a result set
 * elsewhere ends it earlier, and keys are consumed each frame without effect.
 */
using StepBack.EntityTemplateFactory;
using System;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using Ceras;
using StepBack.Rendering.Sound;
using StepBack.Models;
using System.Linq;
using RenderingFlags = StepBack.Rendering.RenderingFlags;
using static StepBack.Rendering.BoxFactory;
using System.Drawing;
using MoonSharp.Interpreter;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_CharacterRescue : FullscreenMicroprogram
    {
        bool _isExecuting = false;
        public override bool isExecuting => _isExecuting;

        OperationExecutionContext? executionContext = null;
        ScenePackage? scene = null;

        Raster? localRaster = null;
        CharLayer? WorkLayer = null;
        /// <summary>
        /// Counts every executing frame through both the reveal and the hold, and alone decides
        /// when the sequence exits; Init does not reset it.
        /// </summary>
        int onewayframecounter = 0;

        int currentLine = 0;
        /// <summary>
        /// Frames between revealed row pairs; at 1 a new pair appears every frame.
        /// </summary>
        int framesPerLine = 1;
        int frameCounter = 0;

        bool filled = false;
        int holdFrames = 30;
        /// <summary>
        /// Counts frames since the box was drawn; the exit timing does not depend on it.
        /// </summary>
        int holdCounter = 0;

        string? characterName = null;

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;

            // Create raster for box line reveal
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();
            WorkLayer.ResetLayer(-1, -1);

            // A string payload wins, then the execution context's input payload, then "DEFAULT"; a
            // non-string payload falls through because `as` yields null.
            characterName = (ocx.ctx_Payload as string) ?? executionContext?.inputPayload as string ?? "DEFAULT";

            currentLine = 0;
            frameCounter = 0;
            filled = false;
            holdCounter = 0;

            // Lifts any music hold and stops the current track before starting the rescue theme.
            MusicLogic.HoldOnMusic(false);
            MusicLogic.StopMusic();
            MusicLogic.PlayMusic("CharacterRescued");
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result set from outside ends the sequence at once, before any animation step runs
            // this frame.
            if (isExecuting && executionContext?.result != null)
            {
                _isExecuting = false;
                ProcessResult();
                return WorkLayer!.GetRaster();
            }

            if (isExecuting)
            {
                onewayframecounter++;
                if (!filled)
                {
                    // Box-forming animation: reveal the box from top and bottom, inward
                    frameCounter++;
                    if (frameCounter >= framesPerLine)
                    {
                        frameCounter = 0;
                        // The reveal continues while currentLine is below 69% of the raster
                        // height. Each pass paints row currentLine and its mirror 29 -
                        // currentLine, e.g. rows 0 and 29, then 1 and 28. The first qualifying
                        // frame past the threshold draws the box instead.
                        if (currentLine < localRaster!.Height * 0.69)
                        {
                            // Draw a new line at the top and bottom
                            char[] blankLine = new char[localRaster.Width];
                            for (int i = 0; i < blankLine.Length; i++)
                                blankLine[i] = ' ';
                            WorkLayer!.WriteLine(blankLine, 0, currentLine);
                            // White on white turns the blank row into a solid bar.
                            scene?.ColorizeRegion(0, currentLine, localRaster.Width, 1, ConsoleColor.White, ConsoleColor.White);
                            WorkLayer!.WriteLine(blankLine, 0, 29 - currentLine);
                            scene?.ColorizeRegion(0, 29 - currentLine, localRaster.Width, 1, ConsoleColor.White, ConsoleColor.White);
                            currentLine++;
                        }
                        else
                        {
                            // filled flips here, so the box, portrait and caption are drawn
                            // exactly once.
                            filled = true;
                            holdCounter = 0;
                            // Draw the box, portrait, and text
                            DrawRescueBoxAndPortrait();
                        }
                    }
                }
                else
                {
                    // Hold after filled
                    holdCounter++;
                }

                // Exit after a while
                if (onewayframecounter == 235)
                {
                    // Exit step: clears the animated background and foreground, restores
                    // black-on-white screen colours, publishes result 1 and stops executing.
                    ActionFactory.SetAnimatedBackground(null);
                    ActionFactory.SetAnimatedForeground(null);
                    ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                    executionContext!.result = 1;
                    _isExecuting = false;
                    ProcessResult();
                }
                // Runs every executing frame, so any key pressed during the scene is consumed.
                SendKey(scene);
            }
            return WorkLayer!.GetRaster();
        }

        void DrawRescueBoxAndPortrait()
        {
            string key = $"PORTRAIT_{characterName?.ToUpper()}_PROFILE";
            TemplateFactory.Templates.TryGetValue(characterName, out WorldBaseEntity entity);
            WorldEntity characterEntity = new WorldEntity(entity);
            Glyph glyph = EntityAvatar.GetGlyph(characterEntity, DisplayLevel.PROFILE);
            
            int glyphW = glyph.size.Width;
            int glyphH = glyph.size.Height;

            // Example: a 20x10 glyph gives a 26x14 box, centred by integer division of the
            // leftover raster space.
            int boxW = glyphW + 6; // allow padding for text inside
            int boxH = glyphH + 4;
            int boxX = (localRaster.Width - boxW) / 2;
            int boxY = (localRaster.Height - boxH) / 2;

            // Draw the glyph at the box origin
            WorkLayer.DrawGlyph(glyph, new Point(boxX, boxY));
#region custom box creation api
            // Fill the box interior line b y line
            for (int y = 0; y < boxH; y++)
            {
                char[] blankLine = new char[boxW];
                for (int x = 0; x < boxW; x++)
                    blankLine[x] = ' ';
                WorkLayer.WriteLine(blankLine, boxX, boxY + y);
            }
            // Height boxH + 2 also covers the caption row written at boxY + boxH.
            scene?.ColorizeRegion(boxX, boxY, boxW, boxH + 2, ConsoleColor.Black, ConsoleColor.White);

            // Draw the box border line by line
            for (int x = 0; x < boxW; x++)
            {
                WorkLayer.WriteTextTransparent(" ", boxX + x, boxY);
                WorkLayer.WriteTextTransparent(" ", boxX + x, boxY + boxH - 1);
            }
            for (int y = 0; y < boxH; y++)
            {
                WorkLayer.WriteTextTransparent(" ", boxX, boxY + y);
                WorkLayer.WriteTextTransparent(" ", boxX + boxW - 1, boxY + y);
            }
            WorkLayer.WriteTextTransparent(" ", boxX, boxY);
            WorkLayer.WriteTextTransparent(" ", boxX + boxW - 1, boxY);
            WorkLayer.WriteTextTransparent(" ", boxX, boxY + boxH - 1);
            WorkLayer.WriteTextTransparent(" ", boxX + boxW - 1, boxY + boxH - 1);
#endregion
            // Center the glyph horizontally, slightly above the text
            int glyphDrawX = boxX + (boxW - glyphW) / 2;
            // Because boxW is glyphW + 6, the horizontal offset is always 3; the glyph starts two
            // rows below the box top.
            int glyphDrawY = boxY + 2;

            WorkLayer.DrawGlyph(glyph, new Point(glyphDrawX, glyphDrawY));
            var element = characterEntity.GetElement();
            var (foreground, background) = ColorLogic.GetBattleSceneCharacterColors(element);

            // Frames the glyph one cell on each side in the element's battle colours, overriding
            // the black/white set for the box.
            scene?.ColorizeRegion(glyphDrawX - 1, glyphDrawY - 1, glyphW + 2, glyphH + 2, foreground, background);

            // Draw bottom text just below the box
            string message = $" {characterName} rescued ";
            // The caption starts two columns in, on the row directly under the box.
            int textX = boxX + 2;
            int textY = boxY + boxH;
            WorkLayer.WriteTextTransparent(message, textX, textY);
        }
 

        public override void SendKey(ScenePackage scene)
        {
            if (scene == null)
                return;

            switch (scene.fn_input)
            {
                case ConsoleKey.Backspace:

                    break;
                case ConsoleKey.Enter:
                    break;
                case ConsoleKey.Escape:
                    break;
            }
            // The switch cases do nothing; clearing fn_input is what consumes the key.
            scene.fn_input = null;
        }
        public override void ProcessResult()
        {
        }
    }
}
