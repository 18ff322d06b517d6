/*
 * Runs a full-screen live view of the world through SynapseClient. Each frame it requests a Vision
 * for the token, sending along the key buffered on the previous frame, and draws the returned grid
 * of entities as glyphs. When world colouring is on, it also tints each cell through ColorGrid.
 * Keys are not acted on here; SendKey only stores them in buffer_input for the next request. Init
 * forces repeating keys on and saves the earlier setting, which ProcessFrame restores once
 * something sets the execution context's result. The selected entity blinks and is framed by
 * corner marks.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using StepBack.WorldEmulator;
using StepBack.Rendering;
using StepBack.Models;
using StepBack.Nerve;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;

namespace StepBack.ActionFactories.Microprograms
{


    public class MP_NetworkDroneVision : FullscreenMicroprogram
    {
        /// <summary>
        /// These offsets are added only to the ColorGrid coordinates, not to the glyph positions on
        /// the layer.
        /// </summary>
        public int Window_xDrift = 0;
        public int Window_yDrift = 0;
        public override bool isExecuting => _isExecuting;

        bool _isExecuting = false;

        OperationExecutionContext executionContext = null;
        ScenePackage scene = null;

        Raster localRaster = null;

        CharLayer WorkLayer = null;

        /// <summary>
        /// Blink phase for the selected entity; ProcessFrame flips it every 8 frames.
        /// </summary>
        bool DrawSelected = true;

        int MapPointsTimer = 0;

        /// <summary>
        /// Init copies selected and canUnselect from this config once.
        /// </summary>
        RtvConfig config = new RtvConfig();


        WorldEntity selected = null;
        bool canUnselect = true;

        bool limitSpeed = true;
        DisplayLevel dl = DisplayLevel.MID;

        /// <summary>
        /// Cell size of one map entry at the current display level. It is used both to space glyph
        /// positions and to bound the colouring loops.
        /// </summary>
        Size glyphSize { get => EntityAvatar.GetGlyphSize(dl); }

        /// <summary>
        /// Shifts the whole map on the layer. At MID, the height of -3 pushes the top of the first
        /// map row above the layer. Levels other than SML and MID throw.
        /// </summary>
        Size screenTilt
        {
            get
            {
                return dl switch
                {
                    DisplayLevel.SML => new Size(3, 1),
                    DisplayLevel.MID => new Size(4, -3),
                    _ => throw new SwitchExpressionException(dl)
                };
            }
        }


        /// <summary>
        /// Per-level size; levels other than SML and MID throw.
        /// </summary>
        Size viewportSize
        {
            get
            {
                return dl switch
                {
                    DisplayLevel.SML => new Size(23, 10),
                    DisplayLevel.MID => new Size(16, 8),
                    _ => throw new SwitchExpressionException(dl)
                };
            }
        }

        int executionCount = 0;

        Guid token = SynapseClient.TestGuid;
        WLoc currentLocation = new WLoc();

        /// <summary>
        /// Key waiting to be sent with the next GetVision call. It is cleared right after each
        /// call, so a key is sent only once.
        /// </summary>
        public ConsoleKey? buffer_input { get; private set; } = null;
        bool prevRepeatKeyFlag = false;

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            // The earlier setting is saved, and later restored, only when neverRepeatKeys is off,
            // so the save and the restore stay paired. Repeating keys are forced on either way.
            if (!Program.neverRepeatKeys)
                prevRepeatKeyFlag = Globals.Flags.EvaluateRepeatingKeys;
            Globals.Flags.EvaluateRepeatingKeys = true;

            // A payload, when present, must be a boxed Guid, or the unboxing cast throws. Without
            // one, the token stays SynapseClient.TestGuid.
            if (ocx.ctx_ExecutionContext.inputPayload != null)
            {
                token = (Guid)ocx.ctx_ExecutionContext.inputPayload;
            }

            selected = config.selected;
            canUnselect = config.canUnselect;


            MusicLogic.PlayMusic("StepgateWasteland");

        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result set from outside ends the view: ProcessResult runs, the repeat-key setting
            // is put back, and the last raster is returned without redrawing.
            if (isExecuting && executionContext.result != null)
            {
                _isExecuting = false;
                ProcessResult();
                if(! Program.neverRepeatKeys)
                    Globals.Flags.EvaluateRepeatingKeys = prevRepeatKeyFlag;

                return WorkLayer.GetRaster();
            }
            if (isExecuting)
            {
                MapPointsTimer++;
                // The timer counts 1 to 8 and then resets, so DrawSelected flips once every 8
                // frames.
                if (MapPointsTimer > 7)
                {
                    MapPointsTimer = 0;
                    DrawSelected = !DrawSelected;
                }
                executionCount++;

                var rationale = pck.ctx_rationale;
                DisplayLevel? ctx_payload = pck.ctx_payload as DisplayLevel?;

                WorkLayer.ResetLayer();
                CharLayer renderLayer = WorkLayer;

                // The key buffered by the previous frame's SendKey goes out with this request, so
                // input takes effect one frame late. A null Vision skips all drawing for this
                // frame.
                Vision sv = SynapseClient.GetVision(token, buffer_input);
                buffer_input = null;
                if (sv != null)
                {
                    var map = sv.surroundings;
                    // The first row of surroundings is dropped and the drawn height is reduced by
                    // one to match. The remaining rows must number at least sv.height - 1, each
                    // with at least sv.width entries.
                    map = map.Skip(1).ToArray();


                    var mapDrawSize = new Size(sv.width, sv.height - 1);

                    for (int i = 0; i < mapDrawSize.Height; i++)
                    {
                        for (int j = 0; j < mapDrawSize.Width; j++)
                        {
                            WorldEntity scanSubject = map[i][j];

                            Glyph final = EntityAvatar.GetGlyph(scanSubject, dl);

                            // Top-left corner of this entry's glyph: column j times glyph width
                            // plus the tilt, and row i times glyph height plus the tilt. At MID,
                            // row 0 starts at y = -3.
                            Point displayOffset = new Point(j * glyphSize.Width + screenTilt.Width, i * glyphSize.Height + screenTilt.Height);


                            var el = scanSubject.GetElement();
                            bool isMain = false;
                            // For the selected entity, colour comes from the element of what it
                            // carries, or from Element.NULL when it carries nothing, rather than
                            // from its own element.
                            if(selected != null && scanSubject.Serial == selected.Serial)
                            {
                                isMain = true;
                                el = selected.GetCarry()?.Element ?? Element.NULL;
                            }
                            var colors = ColorLogic.GetWorldSceneColors(el);
                            var isRenderedLike = scanSubject.GetEntity() is TerrainAir;
                            if (ColorGrid.ColorWorld)
                            {
                                for (int iC = 0; iC < glyphSize.Height; iC++)
                                {
                                    for (int jC = 0; jC < glyphSize.Width; jC++)
                                    {
                                        // Glyph arrays can be smaller than glyphSize. With
                                        // CorruptionProtection on, those cells are skipped; with
                                        // it off, such a glyph would index past its arrays.
                                        if (Globals.Flags.CorruptionProtection && ( iC >= final.charArrays.Length
                                                || jC >= final.charArrays[iC].Length) )
                                        {
                                            continue;
                                        }
                                        char c = final.charArrays[iC][jC];


                                        // Air cells and '¶' characters are coloured black. All
                                        // other cells take the element's foreground colour, and
                                        // only the selected entity also gets a background colour.
                                        if (!isRenderedLike && c != '¶')
                                        {

                                            int absX = Window_xDrift + displayOffset.X + jC;
                                            int absY = Window_yDrift + displayOffset.Y + iC;

                                            // Cells at y 0 or less are not coloured. With the MID
                                            // tilt and no drift, that covers up to the first four
                                            // character rows of map row 0.
                                            if(absY > 0)
                                            {
                                                int xCord = absX;
                                                int yCord = absY;
                                                ConsoleColor fgc = colors.Item1;
                                                ConsoleColor? bgc = !isMain ? null : colors.Item2;
                                                ColorGrid.ColorizeRegion(xCord, yCord, fgc, bgc);
                                            }
                                        }
                                        else
                                        {

                                            int xCord = Window_xDrift + displayOffset.X + jC;
                                            int yCord = Window_yDrift + displayOffset.Y + iC;
                                            if(yCord > 0)
                                                ColorGrid.ColorizeRegion(xCord, yCord, ConsoleColor.Black);
                                        }
                                    }
                                }
                            }


                            // Whatever the entity holds is drawn first, at the same offset, before
                            // the entity's own glyph.
                            if (scanSubject.WorldHold != null)
                            {
                                Glyph preRendered = EntityAvatar.GetGlyph(scanSubject.WorldHold, dl);
                                renderLayer.DrawGlyph(preRendered, displayOffset);
                            }
                            // When canUnselect is true, the selected glyph blinks with
                            // DrawSelected and gets two-character block corners, placed 2 columns
                            // in from the right edge. When it is false, the glyph is always drawn
                            // and gets single ♦ corners.
                            if (selected != null && scanSubject.Serial == selected.Serial)
                            {
                                if (DrawSelected || !canUnselect)
                                    renderLayer.DrawGlyph(final, displayOffset);
                                if (canUnselect)
                                {
                                    renderLayer.WriteText("█▀", displayOffset.X, displayOffset.Y);
                                    renderLayer.WriteText("▀█", displayOffset.X + final.size.Width - 2, displayOffset.Y);
                                    renderLayer.WriteText("█▄", displayOffset.X, displayOffset.Y + final.size.Height - 1);
                                    renderLayer.WriteText("▄█", displayOffset.X + final.size.Width - 2, displayOffset.Y + final.size.Height - 1);
                                }
                                else
                                {
                                    renderLayer.WriteText("♦", displayOffset.X, displayOffset.Y);
                                    renderLayer.WriteText("♦", displayOffset.X + final.size.Width - 1, displayOffset.Y);
                                    renderLayer.WriteText("♦", displayOffset.X, displayOffset.Y + final.size.Height - 1);
                                    renderLayer.WriteText("♦", displayOffset.X + final.size.Width - 1, displayOffset.Y + final.size.Height - 1);
                                }
                            }
                            else
                            {
                                renderLayer.DrawGlyph(final, displayOffset);
                            }
                        }
                    }
                }

                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }


        /// <summary>
        /// Only these six keys are buffered. Any other key is dropped, since fn_input is cleared
        /// either way.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            if (scene.fn_input != null)
            {
                switch (scene.fn_input)
                {
                    case ConsoleKey.Backspace:
                    case ConsoleKey.Enter:
                    case ConsoleKey.DownArrow:
                    case ConsoleKey.UpArrow:
                    case ConsoleKey.LeftArrow:
                    case ConsoleKey.RightArrow:
                        buffer_input = scene.fn_input;
                        break;
                }
            }
            scene.fn_input = null;
        }

        public override void ProcessResult()
        {

            switch (executionContext.result)
            {
                case 1:
                    break;
                case 2:
                    break;
            }
        }
    }
}
