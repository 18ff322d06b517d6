/*
 * Plays a fullscreen bonus animation and, on Enter, applies one random bonus or penalty to the
 * game state. Init must run first: it stores the contexts, snapshots the console colours, creates
 * a transparent drawing layer and builds a token vocabulary, all of which ProcessFrame reads. Each
 * executing frame, ProcessFrame closes blank bands in from the top and bottom edges and, from the
 * seventh frame on, flashes random text in a centred box. It then calls SendKey. Enter picks an
 * effect from a list that gains a valor option when that fact is set, applies it, announces it,
 * restores the saved colours and ends execution with result 2.
 */
using Sound = StepBack.Rendering.Sound;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using static StepBack.Rendering.ColorGrid;
using static System.Net.Mime.MediaTypeNames;

namespace StepBack.ActionFactories.Microprograms;

internal class MP_AnnounceEnemy : FullscreenMicroprogram
{
    /// <summary>
    /// Cleared either when ProcessFrame finds a result already set or when Enter resolves a bonus;
    /// once false, ProcessFrame draws nothing more and only returns the layer's last contents.
    /// </summary>
    private bool _isExecuting = false;

    public override bool isExecuting => _isExecuting;
    private OperationContext ocx = null!;
    private ScenePackage scene = null!;

    /// <summary>
    /// Captured in Init before any colourizing; reloaded only on the Enter path, which undoes the
    /// bands and box colours painted each frame.
    /// </summary>
    private (ConsoleColor[][] bcolor, ConsoleColor[][] tcolor) colorSnapshot;

    private Raster localRaster = null!;
    private CharLayer WorkLayer = null!;

    #region Execution data

    /// <summary>
    /// Frames drawn since Init: 0 to 9 draw the closing bands, 6 onward draw the message box, and
    /// multiples of 16 fire a sound; it advances only while executing.
    /// </summary>
    private int executionCount = 0;

    #endregion Execution data

    #region Data

    /// <summary>
    /// Phrases used only for the flashing animation; the effects actually applied, and the labels
    /// announced, come from the list built in SendKey.
    /// </summary>
    private string[] text = new[]
    {
        "+10 % HP",
        "+ 15 % DUR",
        "All Enemy -15 % HP",
        "All Enemies -20 % DUR",
        "+ 15 % ♦",
        "+50 % spoils ♦",
        "Full Party Action Bars",
        "Empty Enemy Action Bars",
    };

    /// <summary>
    /// Distinct space-separated tokens of text, filled in Init and sampled to build the multi-word
    /// jumbles.
    /// </summary>
    private List<string> words = new List<string>();

    #endregion Data

    public override void Init(OperationContext _ocx, ScenePackage pck)
    {
        ocx = _ocx;
        scene = pck;

        _isExecuting = true;

        // The raster matches the fullscreen box so frame coordinates map straight onto it; the
        // layer starts transparent so cells not yet written stay transparent.
        localRaster = new Raster(boxSizeX, boxSizeY);
        WorkLayer = localRaster.AddNewLayer<CharLayer>();
        WorkLayer.SetTransparent();

        colorSnapshot = ColorGrid.GetColorBackup();

        Sound.SfxLogic.FireSfx("MiniBonus");
        // The Contains check keeps each token once, so common tokens such as "%" or "HP" are not
        // over-weighted when sampled, and a repeated Init adds no duplicates even though words is
        // never cleared.
        foreach (var x in text)
        {
            foreach (var it in x.Split(' '))
                if (!words.Contains(it))
                    words.Add(it);
        }
    }

    public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
    {
        // A result already present ends execution without drawing, and the layer is returned as it
        // was last drawn.
        if (isExecuting && ocx.ctx_ExecutionContext.result != null)
        {
            _isExecuting = false;
            ProcessResult();
            return WorkLayer.GetRaster();
        }
        if (isExecuting)
        {
            #region Visualization

            // animate
            if (executionCount < 10)
            {
                // pos runs 0 to 9; with a boxSizeY of 30, frame 0 blanks rows 0 and 29 and frame 9
                // blanks rows 9 and 20, so the two bands move toward the middle one row per frame.
                var pos = executionCount;

                ColorGrid.ColorizeRegion(0, pos, boxSizeX, 1, ConsoleColor.Black, ConsoleColor.White);
                ColorGrid.ColorizeRegion(0, boxSizeY - 1 - pos, boxSizeX, 1, ConsoleColor.Black, ConsoleColor.White);

                for (int x = 0; x < boxSizeX; x++)
                {
                    WorkLayer.WriteChar(' ', x, pos);
                    WorkLayer.WriteChar(' ', x, boxSizeY - 1 - pos);
                }
            }

            // The box is redrawn over the bands on every frame from 6 onward, so its text changes
            // every frame.
            if (executionCount > 5)
            {
                var mBox = AsciiHelpers.GetFilled2dCharArrayWithBorder(35, 5);

                var mBoxWidth = mBox[0].Length;
                var mBoxHeight = mBox.Length;

                // Integer halves centre the box; for example, widths of 80 and 35 give 40 - 17 =
                // 23.
                var posX = (boxSizeX / 2) - (mBoxWidth / 2);
                var posY = (boxSizeY / 2) - (mBoxHeight / 2);

                WorkLayer.WriteText(mBox, posX, posY);
                ColorGrid.ColorizeRegion(posX, posY, mBoxWidth, mBoxHeight, ConsoleColor.Black, ConsoleColor.White);

                // randomly generate what out
                string outText = string.Empty;

                // Values 51 to 99, 49 of the 100 possible, show a whole phrase; 0 to 50 build a
                // jumble.
                int bTypeTime = Globals.IntemporalRandom.Next(100);

                if (bTypeTime > 50)
                {
                    outText = text.PickOne().PadCenter(30);
                }
                else
                {
                    // multiple parts
                    int pCount = Globals.IntemporalRandom.Next(2, 5);
                    // Next(2, 5) yields 2, 3 or 4; the empty array only supplies that count, and
                    // each element becomes a random token, padded to 30 columns.
                    outText = string.Join(' ', new string[pCount].Select(it => words.PickOne()))
                        .PadCenter(30);
                }

                // Only reached when executionCount is above 5, so the sound first fires at frame
                // 16, then at 32, 48 and so on.
                if (executionCount % 16 == 0)
                    Sound.SfxLogic.FireSfx("TextQuad");

                // Offset by 2 on both axes so the text sits inside the border.
                WorkLayer.WriteText(outText, posX + 2, posY + 2);
            }

            #endregion Visualization

            // Keys are handled after drawing, so the frame that consumes Enter still returns the
            // drawn box; this uses the scene field stored in Init, not pck.
            SendKey(scene);
            executionCount++;
        }

        return WorkLayer.GetRaster();
    }

    public override void SendKey(ScenePackage scene)
    {
        var input = scene.fn_input;
        if (input.HasValue)
        {
            switch (input)
            {
                case ConsoleKey.Enter:
                    // Each entry pairs the announced label with its effect on the player's value,
                    // the carried item's Value, the enemies, Materials, Spoils or the action-bar
                    // waits.
                    List<(string outl, Action cb)> sData = new()
                {
                    ("+10% HP", () =>
                    {
                        // Scales the value by 1.1, so 200 becomes 220.
                        var val = ocx.Input.GetValue(getDefault: false)!;
                        ocx.Input.SetValue((double)val * 1.1d);
                    }),
                    ("+10% DUR", () =>
                    {
                        var val = ocx.Input.GetCarry();
                        // Skipped when nothing is carried or the carry is the Nothing template;
                        // Convert.ToInt64 rounds to nearest with ties to even, so a Value of 50
                        // becomes 55.
                        if (val!=null&&val.Name != nameof(Game.Items.ItemTemplates.Nothing))
                        {
                            var val1 = val.Value;
                            val.Value = Convert.ToInt64((double)val1 * 1.1d);
                        }
                    }),
                    ("All Enemy -15% HP", () =>
                    {
                        // Null slots are skipped, and each enemy's value drops to 85%, so 100
                        // becomes 85.
                        for (int a = 0; a < ocx.ctx_Rationale.GameCtx.EnemyParty.Length; a++)
                        {
                            var appraise = ocx.ctx_Rationale.GameCtx.EnemyParty[a];
                            if (appraise != null)
                            {
                                var val = appraise.GetValue(getDefault: false)!;
                                appraise.SetValue((double)val * 0.85d);
                            }
                        }
                    }),
                    ("All Enemies -20% DUR", () =>
                    {
                        for (int a = 0; a < ocx.ctx_Rationale.GameCtx.EnemyParty.Length; a++)
                        {
                            var appraise = ocx.ctx_Rationale.GameCtx.EnemyParty[a];
                            if (appraise != null)
                            {
                                // Each carried item's Value drops to 80% with ties-to-even
                                // rounding: 10 becomes 8, and 3 gives 2.4, which becomes 2.
                                var val = appraise.GetCarry();
                                if (val != null&&val.Name!=nameof(Game.Items.ItemTemplates.Nothing))
                                {
                                    var val1 = val.Value;
                                    val.Value = Convert.ToInt64((double)val1 * 0.8d);
                                }
                            }
                        }
                    }),
                    ("+10% ♦", () =>
                    {
                        // The bonus is a tenth of Materials rounded with ties to even, so 25 gives
                        // 2.5, rounded to 2, and Materials becomes 27; 0 adds nothing.
                        var val = ocx.ctx_Rationale.State.Facts.Materials;
                        var vBonus = Convert.ToInt64(val * 0.1d);
                        ocx.ctx_Rationale.State.Facts.Materials += vBonus;
                    }),
                    ("+50% spoils ♦", () =>
                    {
                        // Half of Spoils rounded with ties to even: 5 gives 2.5, rounded to 2, for
                        // 7; 7 gives 3.5, rounded to 4, for 11.
                        int val = ocx.ctx_Rationale.State.Facts.Spoils;
                        int vBonus = Convert.ToInt32(val * 0.5d); // gigabuff
                        ocx.ctx_Rationale.State.Facts.Spoils += vBonus;
                    }),
                    ("Full Party Action Bars", () =>
                    {
                        for (int a = 0; a < ocx.ctx_Rationale.GameCtx.FriendlyParty.Length; a++)
                        {
                            var appraise = ocx.ctx_Rationale.GameCtx.FriendlyParty[a];
                            if (appraise != null)
                            {
                                // Only members whose value is above zero get a wait of 10; the
                                // others keep their current bar.
                                if (appraise.GetValue(getDefault: false) > 0)
                                {
                                    ocx.ctx_Rationale.GameCtx.FriendlyWaiting[a] = 10; // forgive me, for I sin.
                                }
                            }
                        }
                    }),
                    ("Empty Enemy Action Bars", () =>
                    {
                        for (int a = 0; a < ocx.ctx_Rationale.GameCtx.EnemyParty.Length; a++)
                        {
                            var appraise = ocx.ctx_Rationale.GameCtx.EnemyParty[a];
                            if (appraise != null)
                            {
                                // EnemyWaiting is indexed by EnemyParty position, so it needs at
                                // least as many entries as EnemyParty.
                                ocx.ctx_Rationale.GameCtx.EnemyWaiting[a] = 0; // forgive me, for I sin.
                            }
                        }
                    }),
                };

                    // if valor system is up - allow maxing it
                    if (FactsManager.IsSet(FactsManager.SV_VALOR))
                    {
                        // This grows the pool from eight entries to nine.
                        sData.Add(("Max Valor", () => { ValorSystem.CurrentValor = ValorSystem.ValorCeiling; }));
                    }
                    // Uses the temporal random source, while the animation text uses the
                    // intemporal one.
                    var snippDat = sData.PickOne(Globals.Ctx.TemporalRandom);
                    snippDat.cb();
                    Floaters.DisplayNotify($"Overkill bonus executed: [ {snippDat.outl} ]", "VRUN_HealthGet");
                    // forcibly end execution
                    ColorGrid.FreezeColoring = false;
                    ColorGrid.ReloadFromBackup(colorSnapshot);
                    _isExecuting = false;
                    // With result 2 set and _isExecuting false, later ProcessFrame calls skip both
                    // branches and return the layer's last contents.
                    ocx.ctx_ExecutionContext.result = 2;
                    ProcessResult();
                    break;
            }
            // This runs for every key, Enter or not, so each key press is handled once and
            // non-Enter keys are simply discarded.
            scene.fn_input = null; // and don't forget to clear the key!
        }
    }

    public override void ProcessResult()
    {
        // Results 1 and 2 both return at once, as do any other value and a missing result, so this
        // call has no effect whatever the result.
        if (ocx.ctx_ExecutionContext.result.HasValue)
        {
            var result = ocx.ctx_ExecutionContext.result.Value;

            switch (result)
            {
                case 1:
                    return; // go on as normal

                case 2:
                    return; // go on as normal
            }
        }
    }
}
