/*
 * A fullscreen viewer that draws a portrait glyph with an expression glyph over it twice, the
 * second copy mirrored, in colours chosen by an element. The portrait and expression name lists
 * come from GlyphMachine's unique entity glyphs when the object is constructed. Init blanks the
 * shared background and draws once. ProcessFrame redraws on every sixth frame and passes keys to
 * SendKey. Left and Right cycle portraits, Up and Down cycle expressions, Enter cycles the
 * element, and Backspace sets result 69, which ends execution on the next frame.
 */
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_PortraitShow : FullscreenMicroprogram
    {
        bool _isExecuting = false;
        public override bool isExecuting => _isExecuting;


        OperationExecutionContext executionContext = null;
        ScenePackage scene = null;
        Raster localRaster = null;
        CharLayer WorkLayer = null;

        /// <summary>
        /// These start names do not come from the lists, and the ids start at 0. A first Right
        /// press therefore moves straight to portraits[1], and portraits[0] only appears after
        /// wrapping around.
        /// </summary>
        string portrait = "PORTRAIT_DEFAULT";
        string expression = "EXPRESSION_NEUTRAL";

        Element elm = Element.Neutral;
        /// <summary>
        /// Counts frames while executing; it is used only for the periodic redraw.
        /// </summary>
        int executionCount = 0;


        /// <summary>
        /// Field initialisers run once per instance, so glyphs added later are not picked up. The
        /// list must not be empty, because the arrow handlers index it.
        /// </summary>
        List<string> expressions = GlyphMachine.GetUniqueEntityGlyphs().Where(it => it.StartsWith("EXPRESSION")).ToList();
        List<string> portraits = GlyphMachine.GetUniqueEntityGlyphs().Where(it => it.StartsWith("PORTRAIT")).ToList();

        int expression_id = 0;
        int portrait_id = 0;

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();

            ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = GameEngine.Background_SubRaster, Name = "BG_Empty" });

            RedrawPortrait();
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting && executionContext.result != null)
            {
                _isExecuting = false;
                ProcessResult();
                return WorkLayer.GetRaster();
            }
            else
            {
                if (isExecuting)
                {
                    executionCount++;
                    // Redraws on frames 6, 12, 18 and so on, in addition to the redraws triggered
                    // by keys.
                    if (executionCount % 6 == 0)
                        RedrawPortrait();

                    SendKey(scene);
                }

                return WorkLayer.GetRaster();
            }

        }

        /// <summary>
        /// Clears the layer and resets the screen to white on black. It then colours two
        /// glyph-sized regions at (16,8) and (46,8) with the element's character colours and draws
        /// the portrait, then the expression, at both spots.
        /// </summary>
        public void RedrawPortrait()
        {
            int left = 16;
            int top = 8;


            WorkLayer.ResetLayer();
            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);

            var pz = Globals.Uniques.ProfileGlyphSize;

            var c = ColorLogic.GetBattleSceneCharacterColors(elm);

            ColorGrid.ColorizeRegion(left, top, pz.Width, pz.Height, c.Foreground, c.Background);
            ColorGrid.ColorizeRegion(left + 30, top, pz.Width, pz.Height, c.Foreground, c.Background);

            WorkLayer.WriteLine($"ELEMENT: {elm}", 3, 3);

            if (portrait != string.Empty)
            {
                // The glyph id is the name plus "_PROFILE", for example
                // "PORTRAIT_DEFAULT_PROFILE".
                var g = new Glyph(portrait + "_PROFILE");
                WorkLayer.DrawGlyph(g, left, top);
                // The glyph is flipped after the first draw, so the left copy is unflipped and the
                // right copy, 30 columns over, is mirrored.
                g.FlipHorizontally();
                WorkLayer.DrawGlyph(g, left + 30, top);
                WorkLayer.WriteLine($"PORTRAIT: {portrait}", 3, 4);
            }



            if (expression != string.Empty)
            {
                // The expression is drawn after the portrait at the same origin, so it lies on
                // top. It is a new glyph, so the earlier flip does not carry over.
                var g = new Glyph(expression + "_PROFILE");
                WorkLayer.DrawGlyph(g, left, top);
                g.FlipHorizontally();
                WorkLayer.DrawGlyph(g, left + 30, top); 
                WorkLayer.WriteLine($"EXPRESSION: {expression}", 3, 5);
            }

            WorkLayer.WriteLine("Controls", 3, 22);
            WorkLayer.WriteLine("-------------------------------------", 3, 23);
            WorkLayer.WriteLine("LEFT/RIGHT: Change portrait", 3, 24);
            WorkLayer.WriteLine("UP/DOWN: Change expression", 3, 25);
            WorkLayer.WriteLine("ACTION: Change element", 3, 26);
        }

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:
                    // The element cycles through nine values, 0 to 8; stepping past 8 goes back to
                    // 0.
                    int _new = (int)elm;
                    _new++;
                    if (_new > 8) _new = 0;
                    elm = (Element)_new;
                    RedrawPortrait();
                    break;
                case ConsoleKey.Backspace:
                    // Stops execution on the next frame; ProcessResult takes no action for 69.
                    executionContext.result = 69;
                    break;
                case ConsoleKey.UpArrow:
                    expression_id--;
                    // Stepping up from 0 wraps to the last expression, so with five expressions
                    // the id becomes 4.
                    if (expression_id < 0)
                        expression_id = expressions.Count - 1;

                    expression = expressions[expression_id];
                    RedrawPortrait();

                    break;
                case ConsoleKey.DownArrow:
                    expression_id++;
                    if (expression_id >= expressions.Count)
                        expression_id = 0;

                    expression = expressions[expression_id];
                    RedrawPortrait();
                    break;
                case ConsoleKey.LeftArrow:
                    portrait_id--;
                    if (portrait_id < 0)
                        portrait_id = portraits.Count - 1;

                    portrait = portraits[portrait_id];
                    RedrawPortrait();
                    break;
                case ConsoleKey.RightArrow:
                    portrait_id++;
                    if (portrait_id >= portraits.Count)
                        portrait_id = 0;

                    portrait = portraits[portrait_id];
                    RedrawPortrait();
                    break;
                default:
                    break;
            }

            // Consumes the key so it is handled once.
            scene.fn_input = null;
        }


        public override void ProcessResult()
        {
            switch (executionContext.result)
            {
                default:
                    break;
            }
        }
    }
}
