/*
 * A fullscreen viewer that steps through the animated backgrounds registered in
 * ActionFactory.AnimatedActionDistributor, limited by a tag from the input payload, while music
 * plays and a three-line info box is shown. Init reads the payload, builds the background list,
 * starts the music and shows the first background. Each later frame passes the pending key to
 * SendKey until executionContext.result is set. Up and Down step through the backgrounds with
 * wraparound, Left and Right cycle the element that colours the screen, Enter swaps the song, and
 * Backspace sets result 69, which stops execution on the next frame. SetBack and DrawBox must run
 * again after any of these changes so the box matches the state.
 */
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System.Drawing;
using System.Reflection;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_BackgroundShow : FullscreenMicroprogram
    {
        bool _isExecuting = false;
        public override bool isExecuting => _isExecuting;


        OperationExecutionContext executionContext = null;
        ScenePackage scene = null;
        Raster localRaster = null;
        CharLayer WorkLayer = null;

        /// <summary>
        /// Passed by name to MusicLogic.PlayMusic; after Enter it holds the name of a
        /// MusicTemplates property.
        /// </summary>
        string song = "ExternalBattleDesign";
        /// <summary>
        /// Shown on the first box line; it keeps the whole payload, colon part included, and stays
        /// "UNSET" when the payload is not a string.
        /// </summary>
        string longName = "UNSET";

        /// <summary>
        /// Cast to Models.Element for the colours; Left and Right keep it in 0..6 with wraparound.
        /// </summary>
        int elem = 0;
        List<string> backgrounds = null;
        /// <summary>
        /// Index into backgrounds; Up and Down wrap it at both ends.
        /// </summary>
        int background = 0;

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();

            // A non-string payload becomes null here. For text such as "Show: OG" the part after
            // the first colon, trimmed, becomes the tag "OG"; text without a colon is used whole
            // as the tag.
            string Payload = ocx.ctx_ExecutionContext.inputPayload as string;
            if (Payload != null)
            {
                longName = Payload;
                var split = Payload.Split(":");
                if (split.Length > 1)
                    Payload = split[1].Trim();
            }

            // "OG" keeps battle, bonus and event keys that are not JsPort. "JSPort1" keeps JsPort
            // keys outside the six listed prefixes. "JSPort2" is the negated AND, which equals
            // starting with any of those six prefixes. Null or any other tag falls through to
            // every "BG_" key.
            IEnumerable<string> innerQuery =  Payload switch
            {
                // Battles are non-jsport
                "OG" => ActionFactory.AnimatedActionDistributor.Keys.Where(it => (it.StartsWith("BG_Battle_") || it.StartsWith("BG_Bonus_") || it.StartsWith("BG_Event_")) && !it.StartsWith("BG_JsPort_")),
                "JSPort1" => ActionFactory.AnimatedActionDistributor.Keys.Where(it => !it.StartsWith("BG_Battle_") && !it.StartsWith("BG_Bonus_") && !it.StartsWith("BG_Event_") && it.StartsWith("BG_JsPort") && (!it.StartsWith("BG_JsPort_ABSTRACT") && !it.StartsWith("BG_JsPort_CIRCLE") && !it.StartsWith("BG_JsPort_FIELD") && !it.StartsWith("BG_JsPort_FLASHING") && !it.StartsWith("BG_JsPort_ONCE") && !it.StartsWith("BG_JsPort_SCROLL"))),
                "JSPort2" => ActionFactory.AnimatedActionDistributor.Keys.Where(it => !(!it.StartsWith("BG_JsPort_ABSTRACT") && !it.StartsWith("BG_JsPort_CIRCLE") && !it.StartsWith("BG_JsPort_FIELD") && !it.StartsWith("BG_JsPort_FLASHING") && !it.StartsWith("BG_JsPort_ONCE")) || it.StartsWith("BG_JsPort_SCROLL")),
                _ => ActionFactory.AnimatedActionDistributor.Keys.Where(it => it.StartsWith("BG_")),
            };

            // Built once per Init; SetBack indexes it right away, so the chosen tag must match at
            // least one key.
            backgrounds = innerQuery.ToList();


            MusicLogic.PlayMusic(song);

            // Runs after the song is started so the first box already names it.
            SetBack();
        }

        /// <summary>
        /// Points the shared background sub-raster at the selected key, then redraws the box
        /// because the box shows that key.
        /// </summary>
        public void SetBack()
        {
            ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = GameEngine.Background_SubRaster, Name = backgrounds[background] });

            DrawBox();
        }

        public void DrawBox()
        {
            WorkLayer.ResetLayer();



            // The element index chooses the whole-screen base colours, so Left and Right recolour
            // everything outside the box.
            var fg = Rendering.ColorLogic.GetBattleSceneBaseColors((Models.Element)elem);

            ColorGrid.ColorizeScreen(fg.Background, fg.Foreground);
            Point txtBox = new Point(1, 1);
            Size txtBoxSz = new Size(69, 3);

            // Writing a 69x3 block of spaces first gives the three text lines a filled backdrop,
            // not only the cells the text covers.
            char[][] filled = Helpers.AsciiHelpers.GetFilled2dCharArray(txtBoxSz.Width, txtBoxSz.Height, ' ');

            ColorGrid.ColorizeRegion(txtBox.X, txtBox.Y, txtBoxSz.Width, txtBoxSz.Height, ConsoleColor.Black, ConsoleColor.White);
            WorkLayer.WriteText(filled, txtBox.X, txtBox.Y);
            WorkLayer.WriteText(longName, txtBox.X, txtBox.Y);
            WorkLayer.WriteText($"Environment: {backgrounds[background]} ({(Models.Element)elem})", txtBox.X, txtBox.Y+1);
            WorkLayer.WriteText("Music: " + song, txtBox.X, txtBox.Y+2);
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // Backspace sets the result in SendKey, and the check happens on the next frame.
            // ProcessResult takes no action for any value here, so the effect is only that
            // execution ends.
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
                    SendKey(scene);
                }
                return WorkLayer.GetRaster();
            }

        }

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:

                    // The current song is left out of the pool, so Enter always changes the music
                    // when another template exists.
                    var songList = typeof(MusicTemplates).GetProperties().Where(it => it.Name != song);

                    song = songList.PickOne().Name;

                    MusicLogic.PlayMusic(song);
                    DrawBox();
                    break;
                case ConsoleKey.Backspace:
                    executionContext.result = 69;
                    break;
                case ConsoleKey.UpArrow:
                    background++;
                    if (background >= backgrounds.Count) background = 0;
                    SetBack();

                    break;
                case ConsoleKey.DownArrow:
                    background--;
                    if (background < 0) background = backgrounds.Count - 1;
                    SetBack();
                    break;
                case ConsoleKey.LeftArrow:
                    elem--;
                    // Seven element values, 0 to 6; stepping left from 0 gives 6.
                    if (elem < 0) elem = 6;
                    DrawBox();
                    break;
                case ConsoleKey.RightArrow:
                    elem++;
                    if (elem > 6) elem = 0;
                    DrawBox();
                    break;
            }

            // Clearing the input means each key press is handled once and not repeated on later
            // frames.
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
