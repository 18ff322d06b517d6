/*
 * Runs a full-screen victory tally after a battle and then offers a choice between a follow-up
 * menu and leaving. Init credits spoils from the battle counters, starts music and sets the valor
 * token count. ProcessFrame then plays a timed script keyed on executionCount, one step per call:
 * a wipe from the bottom, the victory glyph, four score rows, a counting total and, at frame 135,
 * a framed panel with a select list. SendKey runs on every executing frame and is handled by that
 * list once it exists. Enter runs the highlighted entry, and either choice, Backspace or a result
 * in the execution context stops execution.
 */
using System;
using System.Collections.Generic;
using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
	internal class MP_BonusValor : FullscreenMicroprogram
	{
        private bool _isExecuting = false;
        public override bool isExecuting { get { return _isExecuting; } }

		private OperationContext ocx = null;
        private ScenePackage scene = null;

        private Raster localRaster = null;

        private CharLayer WorkLayer = null;

		/// <summary>
		/// Frame counter that drives the whole script; it advances only while executing, once per
		/// ProcessFrame call.
		/// </summary>
		private int executionCount = 0;

        const int killpoints = 400;
        const int receivepoints = 40;
        const int givepoints = 50;
        const int valorpoints = 100;

        /// <summary>
        /// Computed from the live BattleWorkFlow counters on every read. For example, 3 kills, 10
        /// received, 20 given and 2 level-ups give 1200 + 400 + 1000 + 200 = 2800.
        /// </summary>
        long totalpoints => BattleWorkFlow.Kills * killpoints + BattleWorkFlow.ReceivedDamage * receivepoints + BattleWorkFlow.GivenDamage * givepoints + BattleWorkFlow.ValorLevelUps * valorpoints;

        public override void Init(OperationContext _ocx, ScenePackage pck)
		{
			ocx = _ocx;
            ocx.ctx_Rationale.Refresh();
            scene = pck;

            _isExecuting = true;

            localRaster = new Raster(boxSizeX,boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();

            // The spoils bonus is a thousandth of the total, rounded: 2800 points add
            // Convert.ToInt32(2.8) = 3.
            ocx.ctx_Rationale.State.Facts.Spoils += Convert.ToInt32(totalpoints * 0.001);

            MusicLogic.PlayMusic("VictoryValor");

            // The token count is replaced, not increased: it is how many whole multiples of
            // RequiredValorLevel fit into the larger of the two valor values. With max 7 and
            // RequiredValorLevel 3, (7 - 1) / 3 gives 2.
            long max = Math.Max(BattleWorkFlow.ValorLevelUps, ValorSystem.CurrentValorLevel);
            ValorSystem.Tokens = (max - (max % ValorSystem.RequiredValorLevel)) / ValorSystem.RequiredValorLevel;
        }
		
        /// <summary>
        /// Blanks and recolours two rows per frame, moving upward from the bottom edge. Frame 0
        /// clears rows boxSizeY-1 and boxSizeY-2, and frame 15 reaches boxSizeY-32, so the 16 calls
        /// made before frame 16 wipe 32 rows.
        /// </summary>
        private void BottomBar()
        {
            int count = executionCount * 2;

            ColorGrid.ColorizeRegion(0, boxSizeY - 1 - count, boxSizeX, 1, ConsoleColor.Black, ConsoleColor.White);
            ColorGrid.ColorizeRegion(0, boxSizeY - 1 - (count+1), boxSizeX, 1, ConsoleColor.Black, ConsoleColor.White);

            for(int i = 0; i < boxSizeX; i++)
            {
                WorkLayer.WriteChar(' ', i, boxSizeY - 1 - count);
                WorkLayer.WriteChar(' ', i, boxSizeY - 1 - (count + 1));
            }
        }

		public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
		{
            // Once a result appears, execution stops and ProcessResult runs a single time. Later
            // calls skip the script and only return the layer as last drawn.
            if (isExecuting && ocx.ctx_ExecutionContext.result.HasValue)
            {
                _isExecuting = false;
                ProcessResult();
            }
            else
            {
                if (isExecuting)
                {
                    if (executionCount < 16)
                    {
                        BottomBar();
                    }

                    if (executionCount == 16)
                    {
                        // The layer becomes opaque here so that the reset and the whole-screen
                        // colours replace the wiped scene.
                        WorkLayer.SetOpaque();

                        WorkLayer.ResetLayer(-1, -1);
                        ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                    }

                    if (executionCount == 18)
                    {
                        char[][] vicv = victoryGlyph;
                        // Centres the glyph horizontally: with boxSizeX 120 and a glyph 40 wide,
                        // it starts at column 40.
                        int xvic = (boxSizeX / 2) - (vicv[0].Length / 2);

                        WorkLayer.WriteTextTransparent(vicv, xvic, 3);
                    }

                    if (executionCount == 40)
                    {
                        // Each score row is revealed over 12 frames in the same columns: the label
                        // and count at 10 and 30, then "x", the multiplier, "=" and the product
                        // three frames apart. The product appears with a select sound. Each new
                        // row starts 10 frames after the previous one, so rows overlap briefly.
                        WorkLayer.WriteText($"Enemies destroyed:", 10, 14);
                        WorkLayer.WriteText($"{BattleWorkFlow.Kills}", 30, 14);
                    }

                    if (executionCount == 43) WorkLayer.WriteText($"x", 37, 14);
                    if (executionCount == 46) WorkLayer.WriteText($"{killpoints}", 40, 14);
                    if (executionCount == 49) WorkLayer.WriteText($"=", 45, 14);
                    if (executionCount == 52) WorkLayer.WriteText($"{BattleWorkFlow.Kills * killpoints}", 50, 14);
                    if (executionCount == 52) SfxLogic.FireSfx("Menu_Select");
                    
                    if (executionCount == 50) {
                    WorkLayer.WriteText($"Received damage:", 10, 15);
                    WorkLayer.WriteText($"{BattleWorkFlow.ReceivedDamage}", 30, 15);
                    }

                    if (executionCount == 53) WorkLayer.WriteText($"x", 37, 15);
                    if (executionCount == 56) WorkLayer.WriteText($"{receivepoints}", 40, 15);
                    if (executionCount == 59) WorkLayer.WriteText($"=", 45, 15);
                    if (executionCount == 62) WorkLayer.WriteText($"{BattleWorkFlow.ReceivedDamage * receivepoints}", 50, 15);
                    if (executionCount == 62) SfxLogic.FireSfx("Menu_Select");

                    if (executionCount == 60)
                    {
                    WorkLayer.WriteText($"Given damage:", 10, 16);
                    WorkLayer.WriteText($"{BattleWorkFlow.GivenDamage}", 30, 16);
                    }

                    if (executionCount == 63) WorkLayer.WriteText($"x", 37, 16);
                    if (executionCount == 66) WorkLayer.WriteText($"{givepoints}", 40, 16);
                    if (executionCount == 69) WorkLayer.WriteText($"=", 45, 16);
                    if (executionCount == 72) WorkLayer.WriteText($"{BattleWorkFlow.GivenDamage * givepoints}", 50, 16);
                    if (executionCount == 72) SfxLogic.FireSfx("Menu_Select");

                    if (executionCount == 70)
                    {
                    WorkLayer.WriteText($"Valor Level Ups:", 10, 17);
                    WorkLayer.WriteText($"{BattleWorkFlow.ValorLevelUps}", 30, 17);
                    }

                    if (executionCount == 73) WorkLayer.WriteText($"x", 37, 17);
                    if (executionCount == 76) WorkLayer.WriteText($"{valorpoints}", 40, 17);
                    if (executionCount == 79) WorkLayer.WriteText($"=", 45, 17);
                    if (executionCount == 82) WorkLayer.WriteText($"{BattleWorkFlow.ValorLevelUps * valorpoints}", 50, 17);
                    if (executionCount == 82) SfxLogic.FireSfx("Menu_Select");

                    if (executionCount == 90) WorkLayer.WriteText($"------------------", 10, 19);
                    if (executionCount == 92) WorkLayer.WriteText($"---------------------------------------", 10, 19);
                    if (executionCount == 94) WorkLayer.WriteText($"-----------------------------------------------------------", 10, 19);
                    if (executionCount == 95) WorkLayer.WriteText($"Total:", 10, 21);

                    // The total counts up on even frames within a 35-frame window that starts at
                    // the value of valorpoints (100). Changing that constant therefore also moves
                    // this animation. At frame 134 it shows 34/35 of 2800, about 2720, before
                    // frame 135 writes the exact value.
                    if (executionCount >= valorpoints && executionCount < 135)
                    {
                        int frame = executionCount - valorpoints;
                        int maxFrame = 35;

                        if (frame % 2 == 0)
                        {
                            double percent = (double)frame / (double)maxFrame;
                            int score = Convert.ToInt32(percent * totalpoints);
                            WorkLayer.WriteText($"{score}", 50, 21);
                            SfxLogic.FireSfx("Text_Item");
                        }
                    }

                    if (executionCount == 135)
                    {
                        SfxLogic.FireSfx("Text_Stop");
                        WorkLayer.WriteText($"{totalpoints}", 50, 21);

                        WorkLayer.WriteText(AsciiHelpers.GetFilled2dCharArrayWithBorder(5 * 5, 3, ' ', '┼'), 10, 23);
                        WorkLayer.WriteText($"Valor tokens: {ValorSystem.Tokens}", 13, 24);
                        WorkLayer.WriteText($"Battle Spoils: {ocx.ctx_Rationale.State.Facts.Spoils}", 83 + 1, 17);
                        WorkLayer.WriteText(AsciiHelpers.GetFilled2dCharArrayWithBorder(26, 7, ' ', '╬'), 83, 19);
                    }

                    // This second frame-135 block clears the foreground sub-raster and draws a
                    // border of '¶' with paint: rows 1 and 28 span 119 columns, and two-column
                    // strips at x=1 and x=117 span 29 rows.
                    if (executionCount == 135)
                    {
                        SB.SetBackground("BG_JsPort_FIELD_UniformStatic");
                        GameEngine.Foreground_SubRaster.ClearLayers();

                        ColorGrid.ColorizeRegion(26, 24, 4, 1, ConsoleColor.Black, ConsoleColor.Yellow);
                        ColorGrid.ColorizeRegion(1 * 3, 1 * 2, 20 * 5, 2 * 5, ConsoleColor.Black, ConsoleColor.DarkYellow);
                        WorkLayer.WriteText(AsciiHelpers.GetFilled2dCharArray(111 + 8, 1,'¶'), 0, 1);
                        ColorGrid.ColorizeRegion(0, 1 * 1, 111 + 8, 1 * 1, ConsoleColor.Black, ConsoleColor.Gray);
                        WorkLayer.WriteText(AsciiHelpers.GetFilled2dCharArray(111 + 8, 1, '¶'), 0, 28);
                        ColorGrid.ColorizeRegion(0, 28, 111 + 8, 1 * 1, ConsoleColor.Black, ConsoleColor.Gray);
                        WorkLayer.WriteText(AsciiHelpers.GetFilled2dCharArray(2, 28+1, '¶'), 1, 0);
                        ColorGrid.ColorizeRegion(1, 0, 2, 28+1, ConsoleColor.Black, ConsoleColor.Gray);
                        WorkLayer.WriteText(AsciiHelpers.GetFilled2dCharArray(2, 28 + 1, '¶'), 111 + 6, 0);
                        ColorGrid.ColorizeRegion(111 + 6, 0, 2, 28 + 1, ConsoleColor.Black, ConsoleColor.Gray);
                        ColorGrid.ColorizeRegion(83, 17, 1 * 26, 1, ConsoleColor.DarkBlue, ConsoleColor.White);
                        // The empty entry has a null action, so selecting it does nothing because
                        // of the "as Action" and "?." in SendKey. "Enter POST" hands the rationale
                        // context to MP_BonusValorMenu and stops this program.
                        List<(string, object)> just = new List<(string, object)>()
                        {
                            ("Enter POST", new Action(()=>
                            {
                                SfxLogic.FireSfx("Menu_Select");

                                _isExecuting = false;

                                ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);
                                SB.RunMicroprogram("MP_BonusValorMenu", ocx.ctx_Rationale);
                            })),

                            ("", null),

                            ("End Battle", new Action(() =>
                            {
                                Leave();
                            }))
                        };
                        csl = new ConsoleSelectList(13, just);
                    }

                    // From frame 135 on, the list is redrawn each frame so that its highlighted
                    // entry follows key input.
                    if (csl != null)
                    {
                        WorkLayer.WriteText(csl.GetRaster(), 88, 20);
                    }

                    SendKey(scene);

                    executionCount++;
                }
            }

			return WorkLayer.GetRaster();
		}

        /// <summary>
        /// Stops and releases the victory music and lets UpdateMusic choose music from the
        /// rationale state. The background is set to empty about 69 ms later on a worker task,
        /// while execution stops at once.
        /// </summary>
        private void Leave()
        {
            SfxLogic.FireSfx("Noise");

            MusicLogic.StopMusic();

            MusicLogic.HoldOnMusic(false);
            MusicLogic.UpdateMusic(ocx.ctx_Rationale, true);

            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);

            Task.Run(() =>
            {
                Thread.Sleep(69);
                SB.SetBackground("BG_Empty");
            });
         
            _isExecuting = false;
        }

        /// <summary>
        /// Loaded once when the object is constructed, so the glyph is ready by frame 18.
        /// </summary>
        private char[][] victoryGlyph = new Glyph("BATTLE_VICTORY").charArrays;

        private ConsoleSelectList csl = null;

        /// <summary>
        /// The list receives the key first so that it can move its highlight, and Enter then runs
        /// whatever entry is current. Backspace leaves at any frame, even before the list exists,
        /// while Enter does nothing until frame 135. Up and Down need no handling here.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            if(csl != null && scene.fn_input != null)
            {
                csl.EvalConsoleKey((ConsoleKey)scene.fn_input!);
            }

            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:

                    if(csl != null)
                    {
                        (csl.GetCurrentOption().Item2 as Action)?.Invoke();
                    }

                    break;

                case ConsoleKey.Backspace:

                    Leave();

                    break;

                case ConsoleKey.UpArrow:

                    break;

                case ConsoleKey.DownArrow:

                    break;
            }

            // Clearing the input makes sure each key is handled on one frame only.
            scene.fn_input = null;
        }

		/// <summary>
		/// Reached only from ProcessFrame, after _isExecuting has been cleared, when the execution
		/// context holds a result.
		/// </summary>
		public override void ProcessResult()
		{
            switch (ocx.ctx_ExecutionContext.result)
            {
                case 1:
                    break;
                case 2:
                    break;
            }
		}
	}
}
