using StepBack.Game;
using StepBack.WorldEmulator;
using StepBack.Rendering;
using StepBack.Helpers;
using StepBack.ActionFactories.Microprograms;
using StepBack.Rendering.Midi;
using StepBack.Rendering.Sound;

namespace StepBack.ActionFactories.Microprograms
{
	/// <summary>
	/// Stake gamble: a fortune drawn at Init sets the win chance, and Enter resolves the chosen
	/// stake against it once.
	/// </summary>
	internal class MP_BonusValorExtremeGold : Microprogram
	{
        public override int boxSizeX => 71;
        public override int boxSizeY => 12;

        private bool _isExecuting = false;
        public override bool isExecuting => _isExecuting;

        private OperationContext ocx = null;
        private ScenePackage scene = null;

        private Raster localRaster = null;

        private CharLayer WorkLayer = null;

        private int cooldownDefault = 3;
        private int cooldown = 0;

        private bool post = false;
        private int postframes = 0;
        private int spoils = 0;
        private int select = 1;

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;

            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1,-1);

            squareLine = AsciiHelpers.GetFilled2dCharArrayWithBorder(5 * 4 + 3, 5, ' ', '┼');
            squarePipe = AsciiHelpers.GetFilled2dCharArrayWithBorder(5 * 4 + 3, 5, ' ', '╬');

            BloopLogic.FireBloop("169:-674:1:65:1:-299:2:1:5:0:0");

            // Values 0 to 30 read favourably and give a 69 percent win chance, 70 to 99 give 31,
            // and 31 to 69 give 50.
            int randomizer = Globals.IntemporalRandom.Next(100);
            if (randomizer < 31)
            {
                fortune = 69;
                string[] positive = {
                    "New doors open where you least expect.",
                    "Your patience will soon be rewarded.",
                    "The winds of fortune shift in your favor.",
                    "An unexpected ally appears.",
                    "What you've been seeking finds you.",
                    "A burden lifts, revealing clear skies.",
                    "Trust your instincts—they lead to treasure.",
                    "The obstacle becomes the way forward.",
                    "Seeds planted long ago finally bloom.",
                    "A chance encounter changes everything.",
                    "Your efforts multiply beyond expectation.",
                    "The missing piece arrives at last.",
                    "Hidden talents emerge when needed most.",
                    "Joy awaits around the next corner.",
                    "Your kindness returns tenfold.",
                    "The path clears before your next step.",
                    "What seemed lost was merely transforming.",
                    "Unexpected abundance flows your way.",
                    "The universe conspires in your favor.",
                    "Your heart's desire draws near."
                };
                yourFortune += positive.PickOne();
            }
            else if (randomizer > 69)
            {
                fortune = 31;
                string[] negative = {
                    "Shadows gather where you aren't looking.",
                    "Prepare for unexpected expenses ahead.",
                    "A trusted alliance shows cracks.",
                    "The path forward requires difficult sacrifice.",
                    "What glitters is not what it seems.",
                    "Beware the advice of a smiling stranger.",
                    "Old debts demand sudden payment.",
                    "Your secrets find daylight soon.",
                    "What you've avoided now seeks you out.",
                    "Bridges burn behind your hasty decisions.",
                    "The shortcut leads to a longer journey.",
                    "Your foundation requires urgent repair.",
                    "The wheel turns—prepare for descent.",
                    "False friends reveal their true colors.",
                    "Your plans encounter unexpected resistance.",
                    "What you've neglected demands attention.",
                    "The price of success rises beyond expectation.",
                    "Doors close before new ones open.",
                    "A storm approaches your calm harbor.",
                    "The easy choice becomes the costly one."
                };
                yourFortune += negative.PickOne();
            }
            else
            {
                fortune = 50;
                string[] neutral = {
                    "Balance tips on the edge of decision.",
                    "What you seek depends on your perspective.",
                    "The outcome remains written in shifting sand.",
                    "Your next step determines the pattern.",
                    "The wheel pauses before its next turn.",
                    "Clarity comes only through action.",
                    "The answer lies at the crossroads ahead.",
                    "What waits depends on how you proceed.",
                    "The mirror shows both shadow and light.",
                    "Your hand holds both risk and opportunity.",
                    "The fog contains both treasure and trap.",
                    "Seeds planted now may yield surprise harvest.",
                    "The coin spins before showing its face.",
                    "Prepare for either sunshine or storm.",
                    "Your path branches and intuition guides.",
                    "Fate awaits your decisive move.",
                    "Neither victory nor defeat is certain.",
                    "The scales balance until you tip them."
                };
                yourFortune += neutral.PickOne();
            }
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            if (isExecuting)
            {
                WorkLayer.FillLayer(' ');

                // Until Enter is pressed the stake picker is drawn; after it, the result screen is
                // shown for 33 frames.
                if(post == false)
                {
                    WorkLayer.WriteText($"{"Select a stake".PadCenter(boxSizeX)}", 0, 0);
                    WorkLayer.WriteText($"{"Press ACTION to roll".PadCenter(boxSizeX)}", 0, 1*2);


                    var _sl = select == 0 ? squarePipe : squareLine;
                    WorkLayer.WriteText(_sl, 0, 5);
                    WorkLayer.WriteText("+50 or -50", 6, 7);

                    var _sl2 = select == 1 ? squarePipe : squareLine;
                    WorkLayer.WriteText(_sl2, 24, 5);
                    WorkLayer.WriteText("+200 or -200", 29, 7);

                    var _sl3 = select == 2 ? squarePipe : squareLine;
                    WorkLayer.WriteText(_sl3, 48, 5);
                    WorkLayer.WriteText("Double or Nothing", 51, 7);

                    WorkLayer.WriteText($"{yourFortune.PadCenter(boxSizeX)}", 0, boxSizeY -1);
                }

                if (post == true)
                {
                    // Spoils are applied only on the first result frame, so the change is never
                    // counted twice.
                    if(postframes == 0)
                    {
                        ocx.ctx_Rationale.State.Facts.Spoils += spoils;
                        WorldEntity hero = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                    }

                    if(spoils>0)
                    WorkLayer.WriteText($"{$"- You Win -".PadCenter(boxSizeX)}", 0, 4);
                    else
                    WorkLayer.WriteText($"{$"- You Lose -".PadCenter(boxSizeX)}", 0, 4);

                    // Clamped to zero, so a loss larger than the held spoils leaves 0 rather than
                    // a negative balance.
                    if (ocx.ctx_Rationale.State.Facts.Spoils <= 0)
                    {
                        ocx.ctx_Rationale.State.Facts.Spoils = 0;
                        WorkLayer.WriteText($"{$"Result: OOPS! ALL GONE.".PadCenter(boxSizeX)}", 0, 7);
                    }
                    else if (spoils < 0)
                        WorkLayer.WriteText($"{$"Result: -{spoils*-1}".PadCenter(boxSizeX)}", 0, 7);
                    else if (spoils > 0)
                        WorkLayer.WriteText($"{$"Result: +{spoils}".PadCenter(boxSizeX)}", 0, 7);
                    else
                    {
                        WorkLayer.WriteText($"{$"Result: Nothing happenned".PadCenter(boxSizeX)}", 0, 7);
                    }

                    // The sound fires on the second result frame, one frame after the spoils
                    // change.
                    if (postframes == 1)
                    {
                        if (select == 2)
                        {
                            if (spoils > 0)
                                BloopLogic.FireBloop("797:378:3:109:4:633:4:2:3:3:2");
                            else
                                BloopLogic.FireBloop("137:-304:0:235:0:-95:2:1:2:0:0");
                        }
                        else
                        {
                            if (spoils > 0)
                                BloopLogic.FireBloop("226:494:-7:115:3:-380:4:2:3:0:3");
                            else
                                BloopLogic.FireBloop("137:-304:0:235:0:-95:2:1:2:0:0");
                        }
                    }

                    postframes++;

                    // After frame 32 the screen clears and the microprogram stops.
                    if (postframes > 32)
                    {
                        WorkLayer.FillLayer(' ');
                        _isExecuting = false;
                        ProcessResult();
                    }
                }

                SendKey(scene);
            }

            return WorkLayer.GetRaster();
        }

        private string yourFortune = "Your Fortune: ";

        private int fortune = 50;

        private char[][] squareLine = null;
        private char[][] squarePipe = null;

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Backspace:

                    break;

                case ConsoleKey.UpArrow:

                    break;

                case ConsoleKey.DownArrow:

                    break;

                case ConsoleKey.Enter:

                    // Only the first Enter rolls; later presses are ignored while the result
                    // shows.
                    if(!post)
                    {
                        post = true;

                        int randomizer = Globals.IntemporalRandom.Next(100);

                        // A win needs the roll below the fortune, so fortune 31 wins 31 rolls out
                        // of 100.
                        bool aft = randomizer < fortune;

                        switch (select)
                        {
                            case 0:
                                if (aft) spoils = 50; else spoils = -50;
                                break;

                            case 1:
                                if (aft) spoils = 200; else spoils = -200;
                                break;
                            case 2:

                                // Double or Nothing stakes the whole current balance: 120 spoils
                                // either become 240 or 0.
                                if (aft) spoils = ocx.ctx_Rationale.State.Facts.Spoils; else spoils = ocx.ctx_Rationale.State.Facts.Spoils * -1;

                                break;
                        }
                    }

                    break;

                case ConsoleKey.RightArrow:

                    select++;

                    // Left and right wrap around the three stakes, from 2 back to 0 and from 0 to
                    // 2.
                    if (select > 2) select = 0;

                    SfxLogic.FireSfx("Menu_Move");

                    break;

                case ConsoleKey.LeftArrow:

                    select--;

                    if (select < 0) select = 2;

                    SfxLogic.FireSfx("Menu_Move");

                    break;
            }

            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
            switch (ocx.ctx_ExecutionContext.result)
            {
                case 0:
                    break;
            }
        }
    }
}
