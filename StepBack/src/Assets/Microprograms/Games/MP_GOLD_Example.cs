/*
 * A coin-counting gamble game drawn into a 68x18 character layer, with two screens: a betting grid
 * and an upgrade shop. Init builds the raster and layer and starts the background and music. After
 * that, each ProcessFrame call does several things in order: it seeds the balance once, ends the
 * game with a transition when the balance drops below zero, and redraws the screen glyph when
 * roomGenerated is false. It then pays any automation, writes the balance and labels, and hands
 * the pending key to SendKey. Every handler reads and writes the same fields (counter, the
 * modifiers, the prices, the cursor positions and context), so one key press changes what the
 * following frames draw.
 */
using StepBack.ActionFactories;
using StepBack.ActionFactories.Microprograms;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;

using static StepBack.Game.GameEngine;

namespace StepBack.Assets.Microprograms.Games
{
    internal class MP_GOLD_Example : Microprogram
    {

        /// <summary>
        /// Static, so every instance draws from one generator; it decides the starting balance and
        /// every bet outcome.
        /// </summary>
        public static Random RandomGen = new Random();

        private bool _isExecuting = false;

        /// <summary>
        /// Assigned in Init; the null! only silences nullability, so Init must run before
        /// ProcessFrame or SendKey.
        /// </summary>
        private OperationExecutionContext executionContext = null!;
        private ScenePackage scene = null!;


        /// <summary>
        /// Holds the layer whose text is returned from ProcessFrame each frame.
        /// </summary>
        private Raster localRaster = null!;
        private CharLayer WorkLayer = null!;
        /// <summary>
        /// False means the next frame clears the layer and redraws the GOLD or GOLD2 glyph;
        /// Backspace sets it back to false after switching screens.
        /// </summary>
        private bool roomGenerated = false;
        private bool started = false;
        /// <summary>
        /// The character that sits under the '@' marker in MoveCharacter, put back when the marker
        /// leaves that cell.
        /// </summary>
        private char holdChar = ' ';
        /// <summary>
        /// Panel coordinates used only by PlotMoveCharacterold to build the SURFACE glyph name.
        /// </summary>
        private int mapX = 4;
        private int mapY = 4;
        /// <summary>
        /// Betting tile 1..4 in a 2x2 grid: 1 top-left, 2 top-right, 3 bottom-left, 4 bottom-right,
        /// matching the marker corners in MoveSelector.
        /// </summary>
        private int location = 1;
        /// <summary>
        /// Shop row 1..3; Up and Down clamp it to that range.
        /// </summary>
        private int locationshop = 1;
        /// <summary>
        /// Coin balance; a value below zero ends the game on the next frame.
        /// </summary>
        private int counter = 0;
        /// <summary>
        /// Added to each tile's win percentage; each luck purchase raises it by 3, and each risk
        /// purchase after the free ones lowers it by 3.
        /// </summary>
        private int luckModifier = 0;
        /// <summary>
        /// Multiplier on every payout and loss, including automation; each risk purchase adds 2, so
        /// it goes 1, 3, 5.
        /// </summary>
        private int riskModifier = 1;
        private int automationModifier = 0;
        private int luckPrice = 50;
        private int riskPrice = 600;
        /// <summary>
        /// Risk purchases left that don't cost luck. Starting at 2, the first two purchases drop it
        /// to 1 and 0, and the third one finds 0 and takes 3 luck.
        /// </summary>
        private int riskFree = 2;
        private int automationPrice = 1600;
        /// <summary>
        /// Frames left until the next automation payout; it restarts at 30 after each payout.
        /// </summary>
        private int autoCount = 30;
        /// <summary>
        /// False shows the betting grid and true shows the shop; input handling, labels, prices and
        /// markers all branch on it.
        /// </summary>
        private bool context = false;

        public override int boxSizeX => 68;
        public override int boxSizeY => 18;

        public override bool isExecuting => _isExecuting;

        public override void Init(OperationContext ocx, ScenePackage pck)
        {
            this.executionContext = ocx.ctx_ExecutionContext;
            this.scene = pck;
            _isExecuting = true;
            this.localRaster = new Raster(this.boxSizeX, this.boxSizeY);
            this.WorkLayer = this.localRaster.AddNewLayer<CharLayer>();
            this.WorkLayer.ResetLayer();
            ocx.ctx_Rationale = SB.Rationale;
            // Puts the shared rationale state into the WORLD game context while the game runs.
            ocx.ctx_Rationale!.State.Context = WorldEmulator.GameContext.WORLD;
            ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = Background_SubRaster, Name = "BG_Bonus_GOLD", ctx_rationale = ocx.ctx_Rationale });

            MusicLogic.StopMusic();
            MusicLogic.PlayMusic("BonusGOLD");

        }

        /// <summary>
        /// Called once per frame; always returns the layer's current characters, even when the game
        /// has stopped executing.
        /// </summary>
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result is only set by PlotMoveCharacterold. Once one exists, execution stops and
            // ProcessResult runs, with no further input or drawing.
            if (isExecuting && executionContext.result.HasValue)
            {
                this._isExecuting = false;
                this.ProcessResult();

                return this.WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                if (this.started == false)
                {
                    // Runs once. Next(20) yields 0..19, so the starting balance is 40..59.
                    counter = counter + 40 + RandomGen.Next(20);
                    started = true;
                }

                // After this branch clears _isExecuting, the rest of this frame still runs,
                // because the enclosing check was made before it.
                if (counter < 0)
                {
                    MusicLogic.StopMusic();
                    SfxLogic.FireSfx("Defeat");
                    ActionFactory.Reset();
                    this._isExecuting = false;
                    ActionFactory.RequestTransition(new ScenePackage()
                    {
                        Raster = Transition_SubRaster,
                        Name = "TR_FakeErrorMessageReboot",
                        ctx_payload = new Exception("YOU WENT UNDERFLOW")
                    });

                }

                // FillLayer wipes the selector marks, so MoveSelector is called after each glyph
                // draw to put the marker back on the current tile or row.
                if (this.roomGenerated == false)
                {
                    if (context == false)
                    {
                        this.WorkLayer.FillLayer(' ');

                        Glyph g = new Glyph($"GOLD", null, null);

                        this.WorkLayer.DrawGlyph(g, 0, 0);
                        MoveSelector();
                    }
                    else
                    {
                        this.WorkLayer.FillLayer(' ');

                        Glyph g = new Glyph($"GOLD2", null, null);
                        this.WorkLayer.DrawGlyph(g, 0, 0);
                        MoveSelector();
                    }
                    this.roomGenerated = true;
                }
                // With 2 automation levels and riskModifier 3, the counter gains 6 every 30
                // frames.
                if (automationModifier > 0)
                {
                    autoCount--;
                    if (autoCount< 1)
                    {
                        counter += (automationModifier * riskModifier);
                        SfxLogic.FireSfx("CoinGet");
                        autoCount = 30;
                    }
                }
                // Blanks the balance field first so a shorter number leaves no stale digits; for
                // example, 1000 falling to 999 would otherwise show as 9990.
                WorkLayer.WriteText("              ", 4, 0);
                WorkLayer.WriteText($"{counter}", 4, 0);
                writeWords(context);
                // Input is read after drawing, so a key's effect is first visible on the next
                // frame.
                this.SendKey(scene);
            }

            return this.WorkLayer.GetRaster();

        }


        /// <summary>
        /// Up and Down move between rows on the grid, or step the shop row within 1..3. Left and
        /// Right don't check context, so in the shop they change location out of sight, and
        /// MoveSelector redraws only the shop marker.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.UpArrow:
                    if (context == false)
                    {
                        // The checks run one after another, but the first move (3 to 1) can't
                        // satisfy the second test, so one key press moves at most one step.
                        if (location == 3)
                        {
                            location = 1;
                            MoveSelector();
                        }
                        if (location == 4)
                        {
                            location = 2;
                            MoveSelector();
                        }
                    }
                    else
                    {
                        if (locationshop > 1)
                        {
                            locationshop--;
                            MoveSelector();
                        }
                    }
                    break;
                case ConsoleKey.DownArrow:
                    if (context == false)
                    {
                        if (location == 1)
                        {
                            location = 3;
                            MoveSelector();
                        }
                        if (location == 2)
                        {
                            location = 4;
                            MoveSelector();
                        }
                    }
                    else
                    {
                        if (locationshop <3)
                        {
                            locationshop ++;
                            MoveSelector();
                        }
                    }
                    break;
                case ConsoleKey.LeftArrow:
                    if (location == 2)
                    {
                        location = 1;
                        MoveSelector();
                    }
                    if (location == 4)
                    {
                        location = 3;
                        MoveSelector();
                    }
                    break;
                case ConsoleKey.RightArrow:
                    if (location == 1)
                    {
                        location = 2;
                        MoveSelector();
                    }
                    if (location == 3)
                    {
                        location = 4;
                        MoveSelector();
                    }

                    break;
                case ConsoleKey.Enter:
                    // Enter either places a bet or buys an upgrade, depending on context.
                    executeMoney();
                    
                    break;
                case ConsoleKey.Backspace:
                    // Switching screens keeps both cursor positions; clearing roomGenerated makes
                    // the next frame draw the other glyph.
                    roomGenerated = false;
                    context = !context;
                    SfxLogic.FireSfx("Menu_Action");
                    break;
            }

            // Clearing the input makes each key press act on only one frame.
            scene.fn_input = null;
        }

        /// <summary>
        /// Labels show live odds. With riskModifier 3 and luckModifier 6, tile 2 reads "+/-9 66%".
        /// Luck can push the shown percentage above 100 or below 0.
        /// </summary>
        private void writeWords(bool context)
        {
            if (context == false)
            {
                WorkLayer.WriteText($"+{riskModifier}", 10, 4);
                WorkLayer.WriteText($"+/-{3 * riskModifier} {60+luckModifier}%", 50, 4);
                WorkLayer.WriteText($"+/-{10 * riskModifier} {55+luckModifier}%", 10, 13);
                WorkLayer.WriteText($"+/-{50 * riskModifier} {50+luckModifier}%", 50, 13);
            }
            else
            {
                WorkLayer.WriteText($"+3% LK -{luckPrice}C", 23, 3);
                WorkLayer.WriteText($"+3% RSK -{riskPrice}C", 23, 9);
                WorkLayer.WriteText($"+1 AUTO -{automationPrice}C", 23, 15);

            }
        }
        /// <summary>
        /// Next(100) returns 0..99, so a threshold of 60 + luckModifier wins that many percent of
        /// the time. Tile 1 always pays riskModifier, and tiles 2 to 4 win or lose 3, 10 or 50
        /// times riskModifier.
        /// </summary>
        private void executeMoney()
        {
            if (context == false)
            {
                if (location == 1)
                {
                    counter += riskModifier;
                    SfxLogic.FireSfx("CoinGet");
                }
                if (location == 2)
                {
                    if (RandomGen.Next(100) < 60 + luckModifier)
                    {
                        SfxLogic.FireSfx("CoinGet");
                        counter += 3 * riskModifier;
                    }
                    else
                    {
                        SfxLogic.FireSfx("Damage");
                        counter -= 3 * riskModifier;
                    }
                }
                if (location == 3)
                {
                    if (RandomGen.Next(100) < 55 + luckModifier)
                    {
                        SfxLogic.FireSfx("CoinGet");
                        counter += 10 * riskModifier;
                    }
                    else
                    {
                        SfxLogic.FireSfx("Damage");
                        counter -= 10 * riskModifier;
                    }
                }
                if (location == 4)
                {
                    if (RandomGen.Next(100) < 50 + luckModifier)
                    {
                        SfxLogic.FireSfx("CoinGet");
                        counter += 50 * riskModifier;
                    }
                    else
                    {
                        SfxLogic.FireSfx("Damage");
                        counter -= 50 * riskModifier;
                    }
                }
            }
            else
            {

                // Purchases don't compare the price with the balance. A price above counter drives
                // it below zero, and the next frame's counter < 0 check ends the game.
                if (locationshop == 1)
                {
                    counter -= luckPrice;
                    // Luck cost rises 50, 100, 150… and each purchase adds 3 percentage points to
                    // every tile.
                    luckPrice += 50;
                    luckModifier += 3;
                    SfxLogic.FireSfx("LoudBang");
                }
                if (locationshop == 2)
                {
                    // Risk cost rises 600, 1000, 1400…
                    counter -= riskPrice;
                    riskPrice =riskPrice+400;
                    riskModifier++;
                    riskModifier++;
                    if (riskFree > 0)
                    {

                    }
                    else
                    {
                        luckModifier -= 3;
                    }
                    riskFree--;
                    SfxLogic.FireSfx("LoudBang");
                }
                if (locationshop == 3)
                {
                    // Automation cost rises 1600, 1900, 2200…, and each level adds
                    // automationModifier to the payout made every 30 frames.
                    counter -= automationPrice;
                    automationPrice= automationPrice + 300;
                    automationModifier++;
                    SfxLogic.FireSfx("LoudBang");
                }
            }
        }

        /// <summary>
        /// Scans the whole layer and erases every '@', then draws four '@' corners around the
        /// chosen tile or shop row. Erasing first matters because neighbouring shop rows share
        /// border rows 6 and 12.
        /// </summary>
        public void MoveSelector()
        {
            char[][] currPanel = this.WorkLayer.GetRaster();
            for (int y = 0; y < WorkLayer.Height; y++)
                for (int x = 0; x < WorkLayer.Width; x++)
                    if (currPanel[y][x] == '@')
                        WorkLayer.WriteText(" ", x, y);

            if (context == false)
            {
                if (location == 1)
                {
                    SfxLogic.FireSfx("World_Move");
                    WorkLayer.WriteText("@", 2, 0);
                    WorkLayer.WriteText("@", 28, 0);
                    WorkLayer.WriteText("@", 2, 8);
                    WorkLayer.WriteText("@", 28, 8);
                }
                if (location == 2)
                {
                    SfxLogic.FireSfx("World_Move");
                    WorkLayer.WriteText("@", 38, 0);
                    WorkLayer.WriteText("@", 64, 0);
                    WorkLayer.WriteText("@", 38, 8);
                    WorkLayer.WriteText("@", 64, 8);
                }
                if (location == 3)
                {
                    SfxLogic.FireSfx("World_Move");
                    WorkLayer.WriteText("@", 2, 9);
                    WorkLayer.WriteText("@", 28, 9);
                    WorkLayer.WriteText("@", 2, 17);
                    WorkLayer.WriteText("@", 28, 17);
                }

                if (location == 4)
                {
                    SfxLogic.FireSfx("World_Move");
                    WorkLayer.WriteText("@", 38, 9);
                    WorkLayer.WriteText("@", 64, 9);
                    WorkLayer.WriteText("@", 38, 17);
                    WorkLayer.WriteText("@", 64, 17);
                }
            }
            else
            {
                // Moving in the shop plays no sound, unlike the grid branch.
                if (locationshop == 1)
                {
                    WorkLayer.WriteText("@", 20, 0);
                    WorkLayer.WriteText("@", 46, 0);
                    WorkLayer.WriteText("@", 20, 6);
                    WorkLayer.WriteText("@", 46, 6);
                }
                if (locationshop == 2)
                {
                    WorkLayer.WriteText("@", 20, 6);
                    WorkLayer.WriteText("@", 46, 6);
                    WorkLayer.WriteText("@", 20, 12);
                    WorkLayer.WriteText("@", 46, 12);
                }

                if (locationshop == 3)
                {
                    WorkLayer.WriteText("@", 20, 12);
                    WorkLayer.WriteText("@", 46, 12);
                    WorkLayer.WriteText("@", 20, 17);
                    WorkLayer.WriteText("@", 46, 17);
                }
            }
        }
        /// <summary>
        /// Moves the '@' marker one cell. A step off the box wraps it to the opposite edge, shifts
        /// mapX or mapY, and draws the SURFACE_{mapX}_{mapY} glyph instead of checking the target
        /// cell. The edge checks are chained, so only one axis can wrap per call.
        /// </summary>
        public void PlotMoveCharacterold(ConsoleKey key)
        {
            char[][] currPanel = this.WorkLayer.GetRaster();

            Point currentPos = FindMainChar(currPanel);
            // ComputeNewPosition throws for any key other than an arrow key.
            Point newPos = ComputeNewPosition(currentPos, key);

            bool moveOnPanels = true;
            if (moveOnPanels)
            {
                bool panelMoved = false;

                if (newPos.X < 0)
                {
                    newPos.X = this.boxSizeX - 1;
                    mapX--;
                    panelMoved = true;
                }
                else
                {
                    if (newPos.X >= this.boxSizeX)
                    {
                        newPos.X = 0;
                        mapX++;
                        panelMoved = true;
                    }
                    else
                    {
                        if (newPos.Y < 0)
                        {
                            newPos.Y = this.boxSizeY - 1;
                            mapY--;
                            panelMoved = true;
                        }
                        else
                        {
                            if (newPos.Y >= this.boxSizeY)
                            {
                                newPos.Y = 0;
                                mapY++;
                                panelMoved = true;
                            }
                        }
                    }
                }

                if (panelMoved)
                {

                    this.WorkLayer.FillLayer(' ');

                    Glyph g = new Glyph($"SURFACE_{mapX}_{mapY}", null, null);
                    this.WorkLayer.DrawGlyph(g, 0, 0);
                    this.WorkLayer.WriteText("@", newPos.X, newPos.Y);


                    return;

                }
            }

            // Rows come first: the panel is indexed [Y][X].
            char targetCell = currPanel[newPos.Y][newPos.X];
            // Cells in this set can be walked on; '.' and '*' are also walkable but are consumed,
            // and any other character blocks the move.
            if (" ¶░▒DH".Contains(targetCell))
            {
                MoveCharacter(currentPos, newPos);
                SfxLogic.FireSfx("World_Move");
            }
            else
            {
                if (targetCell == '.')
                {
                    MoveCharacter(currentPos, newPos);
                    SfxLogic.FireSfx("CoinGet");
                }
                else
                {
                    if (targetCell == '*')
                    {
                        MoveCharacter(currentPos, newPos);
                        SfxLogic.FireSfx("Menu_Action");
                        // A non-null result makes the next ProcessFrame stop execution and call
                        // ProcessResult.
                        executionContext.result = 1;
                    }
                    else
                    {
                        //no movement
                    }
                }
            }
        }

        /// <summary>
        /// Puts back the character that was under the marker, then remembers the new target cell's
        /// character. '*' and '.' are consumed, so a space is left behind when the marker moves off
        /// them.
        /// </summary>
        private void MoveCharacter(Point characterPos, Point newPos)
        {
            char[][] currPanel = this.WorkLayer.GetRaster();

            char targetChar = currPanel[newPos.Y][newPos.X];

            this.WorkLayer.WriteChar(this.holdChar, characterPos);
            this.WorkLayer.WriteChar('@', newPos);

            if ("*.".Contains(targetChar))
                this.holdChar = ' ';
            else
                this.holdChar = targetChar;
        }

        /// <summary>
        /// Row-major scan that returns the first '@' found, or (-1, -1) when there is none.
        /// </summary>
        private Point FindMainChar(char[][] currPanel)
        {
            for (int y = 0; y < WorkLayer.Height; y++)
                for (int x = 0; x < WorkLayer.Width; x++)
                    if (currPanel[y][x] == '@')
                        return new Point(x, y);

            return new Point(-1, -1);
        }

        private static Point ComputeNewPosition(Point oldPos, ConsoleKey _key)
        {
            Point newPos = _key switch
            {
                ConsoleKey.UpArrow => new Point(oldPos.X, oldPos.Y - 1),
                ConsoleKey.DownArrow => new Point(oldPos.X, oldPos.Y + 1),
                ConsoleKey.LeftArrow => new Point(oldPos.X - 1, oldPos.Y),
                ConsoleKey.RightArrow => new Point(oldPos.X + 1, oldPos.Y),
                _ => throw new ArgumentOutOfRangeException("ConsoleKey", $"Not expected key value: {_key}"),
            };
            return newPos;
        }

        /// <summary>
        /// The switch has only a default case, so no result value triggers any action here.
        /// </summary>
        public override void ProcessResult()
        {
            switch (executionContext!.result)
            {
                default:
                    break;
            }
        }
    };
}
