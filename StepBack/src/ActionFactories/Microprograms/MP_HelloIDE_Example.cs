/*
 * A 48x14 help panel that redraws its fixed text on every frame and then handles one key. Enter
 * sets a random dark foreground colour for the whole screen and one of nine battle or bonus
 * backgrounds. Backspace switches to "BG_Empty". No key here sets executionContext.result, so the
 * panel keeps running until the result is set elsewhere. ProcessResult then doubles the damage for
 * 1 or clears the durability loss for 2, posting a floater note before each change.
 */
using StepBack.Game;
using StepBack.Rendering;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_HelloIDE_Example : Microprogram
    {
        bool _isExecuting = false;
        public override int boxSizeX => 48;

        public override int boxSizeY => 14;

        public override bool isExecuting => _isExecuting;


        OperationExecutionContext executionContext = null;
        ScenePackage scene = null;
        Raster localRaster = null;
        CharLayer WorkLayer = null;

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            executionContext = ocx.ctx_ExecutionContext;
            scene = pck;
            _isExecuting = true;
            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();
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
                // Every line starts at column 4.
                int _nameIndentation = 4;
                if (isExecuting)
                {
                    // Clearing the layer first means the full text is written again on every
                    // frame.
                    WorkLayer.FillLayer(' ');
                    WorkLayer.WriteText("StepBack Engine Yue IDE Mode", _nameIndentation, 0);
                    WorkLayer.WriteText("----------------------------------------", _nameIndentation, 1);
                    WorkLayer.WriteText("To open the Online Layer, press ESC and", _nameIndentation, 3);
                    WorkLayer.WriteText("select the option from the menu.", _nameIndentation, 4);
                    WorkLayer.WriteText("Keep in mind that your session will be", _nameIndentation, 6);
                    WorkLayer.WriteText("recreated at every launch in this mode.", _nameIndentation, 7);
                    WorkLayer.WriteText("Escape: Open Settings Menu", _nameIndentation, 11);
                    WorkLayer.WriteText("Enter: Randomize Background", _nameIndentation, 12);
                    WorkLayer.WriteText("Backspace: Remove Background", _nameIndentation, 13);
                    // Keys are handled after drawing. Their effects go to the shared background
                    // and the screen colours, not to this layer.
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

                    // A local static helper that picks one of nine fixed background names through
                    // PickOne.
                    static string PickBackgroundName() => Helpers.StaticExtensions.PickOne(new [] 
                    { 
                        "BG_Battle_Neutral",
                        "BG_Battle_Reasonable",
                        "BG_Battle_Silly",
                        "BG_Battle_Talkative",
                        "BG_Battle_Careless",
                        "BG_Battle_FirmwareCareless",
                        "BG_Battle_Unlucky",
                        "BG_Bonus_Pachinko",
                        "BG_Bonus_Slots"
                    });

                    var FC = Helpers.StaticExtensions.PickOne(new[]
                    {
                        ConsoleColor.DarkYellow,
                        ConsoleColor.DarkRed,
                        ConsoleColor.DarkGreen,
                        ConsoleColor.DarkBlue,
                        ConsoleColor.DarkGray
                    });

                    // The screen colours are set before the background is swapped, using a black
                    // background and the picked foreground.
                    Rendering.ColorLogic.SetWholeScreenColors(ConsoleColor.Black, FC);

                    // Targets GameEngine.Background_SubRaster, the same shared background area the
                    // other viewers swap.
                    ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = GameEngine.Background_SubRaster, Name = PickBackgroundName() });
                    break;
                case ConsoleKey.Backspace:
                    // "BG_Empty" is the blank background, the same key the portrait viewer sets in
                    // its Init.
                    ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = GameEngine.Background_SubRaster, Name = "BG_Empty" });
                    break;
                default:
                    break;
            }

            scene.fn_input = null;
        }


        public override void ProcessResult()
        {
            switch (executionContext.result)
            {
                case 1:
                    // The note is posted before the change, so it shows the old value: with damage
                    // 7 it reads "(7 * 2)", and damage then becomes 14.
                    Floaters.DisplayNotify($"DOUBLE DAMAGE ({executionContext.damage} * 2)");
                    executionContext.damage *= 2;
                    break;
                case 2:
                    // The message shows the loss that was prevented, read before it is set to 0.
                    Floaters.DisplayNotify($"Prevented durability loss ({executionContext.durLoss})");
                    executionContext.durLoss = 0;
                    break;
                default:
                    break;
            }
        }
    }
}
