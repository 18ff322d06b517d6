/*
 * Runs a fullscreen bonus menu that draws a framed layout into its own character layer, offers
 * three randomly chosen bonus sub-programs plus a leave option, and hosts the chosen sub-program
 * inside its frame. Init prepares the layer, screen colours and sound, and ProcessFrame is then
 * called once per frame. On the frame where the counter reaches 3 it draws the static layout and
 * builds the select list. After that, each frame draws either the running sub-program or the list,
 * then routes input through SendKey. Launching a sub-program costs one ValorSystem token, and once
 * the tokens run out the menu closes after its sub-program ends.
 */
using StepBack.ActionFactories;
using StepBack.ActionFactories.Microprograms;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_BonusValorMenu : FullscreenMicroprogram
    {
        private bool _isExecuting = false;
        OperationContext ocx = null!;
        ScenePackage scene = null!;

        Raster localRaster = null!;
        CharLayer WorkLayer = null!;

        /// <summary>
        /// Frame counter that drives layout timing: the full layout and a freshly shuffled list are
        /// built only on the frame where it equals 3, and it is reset to 2 when a sub-program ends
        /// so that layout is rebuilt.
        /// </summary>
        int executionCount = 0;

        (ConsoleColor[][] fgColors, ConsoleColor[][] bgColors) colorSnapshot = default!;
        char[][] frameSnapshot = null!;
        char[][] postGlyph = new Glyph("POST").charArrays;
        ConsoleSelectList? csl = null!;

        /// <summary>
        /// These three sub_ fields are set together in LaunchSub and cleared together in
        /// ProcessFrame once the sub-program stops executing, so a null sub_mp means the menu
        /// itself owns input and drawing.
        /// </summary>
        Microprogram? sub_mp = null!;
        OperationContext? sub_ocx = null!;
        ScenePackage? sub_pck = null!;

        public override bool isExecuting => _isExecuting;


        /// <summary>
        /// The layer is sized from boxSizeX and boxSizeY and made transparent before anything is
        /// written to it, and the scene stored here is the one SendKey later reads input from.
        /// </summary>
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            ocx.ctx_Rationale.Refresh();
            scene = pck;
            this._isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();

            ColorLogic.SetWholeScreenColors(ConsoleColor.Black, ConsoleColor.White);

            SfxLogic.FireSfx("Noise");
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {

            // A result in the execution context ends the menu immediately: execution stops,
            // ProcessResult runs, and the current layer is returned without drawing or input
            // handling.
            if (this.isExecuting && ocx.ctx_ExecutionContext.result != null)
            {
                this._isExecuting = false;
                ProcessResult();

                return WorkLayer.GetRaster();
            }

            if (this.isExecuting)
            {

                if (executionCount == 3)
                {
                    // Clears the shared foreground sub-raster before the layout is drawn over it.
                    GameEngine.Foreground_SubRaster.ClearLayers();
                    WorkLayer.FillLayer();


                    // Small frame.
                    WorkLayer.WriteText(AsciiHelpers.GetFilled2dCharArray(119, 1, '¶'), 0, 1, false);
                    // The frame consists of rows 1 and 28, each 119 wide, and two-column bars at
                    // columns 1–2 and 117–118, each 29 tall.
                    ColorGrid.ColorizeRegion(0, 1, 119, 1, ConsoleColor.Black, ConsoleColor.DarkCyan);

                    WorkLayer.WriteText(AsciiHelpers.GetFilled2dCharArray(119, 1, '¶'), 0, 28, false);
                    ColorGrid.ColorizeRegion(0, 28, 119, 1, ConsoleColor.Black, ConsoleColor.DarkCyan);

                    WorkLayer.WriteText(AsciiHelpers.GetFilled2dCharArray(2, 29, '¶'), 1, 0, false);
                    ColorGrid.ColorizeRegion(1, 0, 2, 29, ConsoleColor.Black, ConsoleColor.DarkCyan);

                    WorkLayer.WriteText(AsciiHelpers.GetFilled2dCharArray(2, 29, '¶'), 117, 0, false);
                    ColorGrid.ColorizeRegion(117, 0, 2, 29, ConsoleColor.Black, ConsoleColor.DarkCyan);


                    // Title bar
                    WorkLayer.WriteTextTransparent(postGlyph, 5, 3);
                    WorkLayer.WriteText("- Alter your goods -", 7, 9, false);
                    ColorGrid.ColorizeRegion(7, 9, 20, 1, ConsoleColor.Black, ConsoleColor.Cyan);

                    RefreshMenu();

                    // "Valor Tokens: " is 14 characters written from column 5, so this three-cell
                    // region at column 19 colours the token count that RefreshMenu writes.
                    ColorGrid.ColorizeRegion(19, 14, 3, 1, ConsoleColor.Black, ConsoleColor.DarkYellow);

                    WorkLayer.WriteText("Select a program:", 5, 19, false);

                    // Vertical divider at column 31, rows 3 to 26, separating the menu column from
                    // the area where sub-programs are drawn.
                    for (int i = 3; i < 27; i++)
                        WorkLayer.WriteText("|", 31, i, false);


                    for(int i = 0; i < 26; i++)
                        WorkLayer.WriteText("-", 4 + i, 17, false);

                    var options = new List<(string, object)>() { 
                        ("Extreme GOLD", new Action(() => {
                            SfxLogic.FireSfx("Menu_Select");
                            string mpCommand = "MP_BonusValorExtremeGold";
                            LaunchSub(mpCommand);
                        })),
                        ("Wish-A-Wep", new Action(() => {
                            SfxLogic.FireSfx("Menu_Select");
                            string mpCommand = "MP_BonusValorWishAWep";
                            LaunchSub(mpCommand);
                        })),
                        ("Power Fortune", new Action(() => {
                            SfxLogic.FireSfx("Menu_Select");
                            string mpCommand = "MP_BonusValorPowerFortune";
                            LaunchSub(mpCommand);
                        })),
                        ("Open Box", new Action(() => {
                                SfxLogic.FireSfx("Menu_Select");
                                string mpCommand = "MP_BonusValorOpenBox";
                                LaunchSub(mpCommand);
                            })),
                    };
                    // Sorting on a fresh random key per element shuffles the four programs, and
                    // Take(3) keeps three of them, so one program is left out each time the list
                    // is rebuilt.
                    options = options.OrderBy(it => Globals.IntemporalRandom.Next()).Take(3).ToList();
                    // Spacer entry with a null payload; Enter on it does nothing because the cast
                    // to Action yields null.
                    options.Add(("", null!));
                    options.Add(("Leave POST", new Action(() => { Leave(); })));
                    csl = new ConsoleSelectList(15, options);
                }

                if (sub_mp != null && sub_mp.isExecuting) {

                    // Usable area:  117x28
                    // Window size:  43 - (sub_mp.boxSizeX/2) + 32   =   position X
                    // Window size:  (28/2) - (sub_mp.boxSizeY/2)    =   position Y

                    int width = sub_mp.boxSizeX, height = sub_mp.boxSizeY;

                    // Centres the sub-program to the right of the divider; for example, a 40 by 20
                    // box gives X = 43 − 20 + 32 = 55 and Y = 14 − 10 = 4.
                    int positionX = (43 - (width / 2)) + 32;
                    int postionY = (28 / 2) - (height / 2);

                    var subRaster = sub_mp.ProcessFrame(sub_ocx!, sub_pck!);
                    WorkLayer.WriteText(subRaster, positionX, postionY, false);

                    // Redraws the spoils and token lines on every fourth frame while a sub-program
                    // runs, so changes it makes become visible.
                    if (executionCount % 4 == 0)
                        RefreshMenu();
                }
                else if (csl != null)
                    WorkLayer.WriteText(csl.GetRaster(), 5, 20, false);

                // Runs in the same frame in which the finished sub-program was last drawn. With no
                // tokens left, the frame thread sleeps for two seconds and then leaves the menu.
                if (sub_mp != null && !sub_mp.isExecuting) {
                    this.sub_mp = null;
                    this.sub_ocx = null;
                    this.sub_pck = null;
                    RefreshMenu();

                    if (ValorSystem.Tokens <= 0) {
                        Thread.Sleep(2000);
                        Leave();
                    }
                    else
                        SfxLogic.FireSfx("VRUN_Teleport");
                    // The increment below raises this to 3, so the next frame redraws the whole
                    // layout and builds a new random list.
                    executionCount = 2;
                }


                SendKey(scene);

                executionCount++;
            }



            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// Fills the list raster with spaces and writes it back at the list position (5, 20) to
        /// erase the list. If no sub-program starts, the list is redrawn on the next frame because
        /// sub_mp is still null.
        /// </summary>
        private void LaunchSub(string microprogram) { 
            var spaceHolder = csl.GetRaster();

            for (int rx = 0; rx < spaceHolder.Length; rx++)
            {
                for (int ry = 0; ry < spaceHolder[0].Length; ry++)
                    spaceHolder[rx][ry] = ' ';
            }

            WorkLayer.WriteText(spaceHolder, 5, 20, false);

            // With zero tokens, only the back sound plays and nothing is launched.
            if (ValorSystem.Tokens == 0)
            {
                SfxLogic.FireSfx("Menu_Back");
                return;
            }

            SfxLogic.FireSfx("TinyClock");

            var (subProg, subOcx, subPck) = Microprogram.MakeSub(ocx.ctx_Rationale, microprogram);
            sub_mp = subProg;
            sub_ocx = subOcx;
            sub_pck = subPck;

            // The token is spent only after MakeSub has returned the new sub-program.
            ValorSystem.Tokens--;
            RefreshMenu();
        }

        private void RefreshMenu() { 
            // The trailing spaces overwrite leftover digits when a number gets shorter.
            WorkLayer.WriteText($"Current Spoils: {ocx.ctx_Rationale.State.Facts.Spoils}    ", 5, 12, false);
            WorkLayer.WriteText($"Valor Tokens: {ValorSystem.Tokens}    ", 5, 14, false);
        }

        /// <summary>
        /// Restores music and screen colours and marks the menu as finished. The background is
        /// changed on a thread-pool task after a short sleep, so that change happens after this
        /// method returns.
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
            this._isExecuting = false;
        }


        public override void SendKey(ScenePackage scene)
        {
            // While a sub-program runs, the key is moved into its package and cleared from the
            // scene, so the menu's list and shortcuts never see it.
            if (sub_mp != null && sub_mp.isExecuting && scene.fn_input != null)
            {
                sub_pck!.fn_input = scene.fn_input;
                scene.fn_input = null;
            }
            else
            {
                // The list receives every key before the Enter and Backspace handling below.
                if (csl != null && scene.fn_input != null)
                    csl.EvalConsoleKey(scene.fn_input.Value);

                if (scene.fn_input != null)
                    switch (scene.fn_input)
                    {
                        case ConsoleKey.Enter:
                            // Enter runs the highlighted option's action only when no sub-program
                            // is running.
                            if (csl != null && (sub_mp == null || !sub_mp.isExecuting))
                            {
                                var current = csl.GetCurrentOption();
                                (current.Item2 as Action)?.Invoke();
                            }
                            break;

                        // Backspace repeats the steps of Leave inline.
                        case ConsoleKey.Backspace:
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
                            this._isExecuting = false;
                            break;
                    }

                // Consumes the key, so each key press is handled only once.
                scene.fn_input = null;
            }

        }


        public override void ProcessResult()
        {
            // Each result value, including 1 and 2, reaches only a break, so the effect of a
            // result comes from ProcessFrame ending execution before calling this.
            switch (ocx.ctx_ExecutionContext.result)
            {
                case 1:
                case 2:
                    break;

                default:
                    break;
            }
        }
    }
}
