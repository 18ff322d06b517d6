/*
 * Plays the same fullscreen animation as MP_AnnounceEnemy: Init saves the colours and gathers a
 * token vocabulary, ProcessFrame closes bands from both edges and flashes random text in a centred
 * box, and SendKey watches for Enter. On Enter one of eight fixed effects is picked at random from
 * an inline array. It is applied and announced, the colours are restored, and execution ends with
 * result 2. Unlike MP_AnnounceEnemy, no valor option is ever added, so the pool size never
 * changes.
 */
using Sound = StepBack.Rendering.Sound;
using StepBack.Helpers;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using static StepBack.Rendering.ColorGrid;
using static System.Net.Mime.MediaTypeNames;

namespace StepBack.ActionFactories.Microprograms;

internal class MP_MiniBonus : FullscreenMicroprogram
{
    /// <summary>
    /// Set in Init and cleared either by a pre-set result or by Enter; while false, ProcessFrame
    /// only returns the last drawn layer.
    /// </summary>
    private bool _isExecuting = false;

    public override bool isExecuting => _isExecuting;
    private OperationContext ocx = null!;
    private ScenePackage scene = null!;

    /// <summary>
    /// The grid's colours as they were before the animation; only the Enter path reloads them.
    /// </summary>
    private (ConsoleColor[][] bcolor, ConsoleColor[][] tcolor) colorSnapshot;

    private Raster localRaster = null!;
    private CharLayer WorkLayer = null!;

    #region Execution data

    /// <summary>
    /// Frame counter that selects the phases: bands while it is below 10, the box once it is above
    /// 5, and a sound on each multiple of 16.
    /// </summary>
    private int executionCount = 0;

    #endregion Execution data

    #region Data

    /// <summary>
    /// Flashed on screen only; the labels announced after Enter come from the effect array in
    /// SendKey.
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
    /// Unique tokens from text, used for the 2- to 4-word jumbles.
    /// </summary>
    private List<string> words = new List<string>();

    #endregion Data

    public override void Init(OperationContext _ocx, ScenePackage pck)
    {
        ocx = _ocx;
        scene = pck;

        _isExecuting = true;

        // The layer covers the whole box and starts transparent, so only rows and cells written
        // later show anything.
        localRaster = new Raster(boxSizeX, boxSizeY);
        WorkLayer = localRaster.AddNewLayer<CharLayer>();
        WorkLayer.SetTransparent();

        // Taken before the first ColorizeRegion call so Enter can put the grid back exactly.
        colorSnapshot = ColorGrid.GetColorBackup();

        Sound.SfxLogic.FireSfx("MiniBonus");
        // Duplicate tokens are dropped, and because words persists across calls, a second Init
        // adds nothing new.
        foreach (var x in text)
        {
            foreach (var it in x.Split(' '))
                if (!words.Contains(it))
                    words.Add(it);
        }
    }

    public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
    {
        // When a result is already present, drawing stops at once and the unchanged layer is
        // returned.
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
                // Frame n blanks row n and row boxSizeY - 1 - n; over frames 0 to 9 this clears
                // the ten outermost rows at each edge.
                var pos = executionCount;

                ColorGrid.ColorizeRegion(0, pos, boxSizeX, 1, ConsoleColor.Black, ConsoleColor.White);
                ColorGrid.ColorizeRegion(0, boxSizeY - 1 - pos, boxSizeX, 1, ConsoleColor.Black, ConsoleColor.White);

                for (int x = 0; x < boxSizeX; x++)
                {
                    WorkLayer.WriteChar(' ', x, pos);
                    WorkLayer.WriteChar(' ', x, boxSizeY - 1 - pos);
                }
            }

            // Overlaps the last bands on frames 6 to 9, then keeps redrawing the box with new
            // random text on every later frame.
            if (executionCount > 5)
            {
                var mBox = AsciiHelpers.GetFilled2dCharArrayWithBorder(35, 5);

                var mBoxWidth = mBox[0].Length;
                var mBoxHeight = mBox.Length;

                // Centres by integer halves; an odd remainder leaves the extra column on the
                // right.
                var posX = (boxSizeX / 2) - (mBoxWidth / 2);
                var posY = (boxSizeY / 2) - (mBoxHeight / 2);

                WorkLayer.WriteText(mBox, posX, posY);
                ColorGrid.ColorizeRegion(posX, posY, mBoxWidth, mBoxHeight, ConsoleColor.Black, ConsoleColor.White);

                // randomly generate what out
                string outText = string.Empty;

                // Next(100) returns 0 to 99, so the whole-phrase branch is taken on 49 of the 100
                // values.
                int bTypeTime = Globals.IntemporalRandom.Next(100);

                if (bTypeTime > 50)
                {
                    outText = text.PickOne().PadCenter(30);
                }
                else
                {
                    // multiple parts
                    int pCount = Globals.IntemporalRandom.Next(2, 5);
                    // The array length, 2 to 4, sets the word count; its null elements are only
                    // placeholders for Select.
                    outText = string.Join(' ', new string[pCount].Select(it => words.PickOne()))
                        .PadCenter(30);
                }

                // Because this block starts at frame 6, the first sound comes at frame 16.
                if (executionCount % 16 == 0)
                    Sound.SfxLogic.FireSfx("TextQuad");

                // Placed two cells in from the box's top-left corner, inside the border.
                WorkLayer.WriteText(outText, posX + 2, posY + 2);
            }

            #endregion Visualization

            // SendKey reads the scene stored in Init; after it runs, the counter still advances,
            // even on the frame that ended execution.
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
                    // Eight labelled effects are built and one is picked at once with the temporal
                    // random source; the label is used only for the notice.
                    var snippDat = new (string outl, Action cb)[]
                    {
                    ("+10% HP", () =>
                    {
                        // The player's value is multiplied by 1.1, so 150 becomes 165.
                        var val = ocx.Input.GetValue(getDefault: false)!;
                        ocx.Input.SetValue((double)val * 1.1d);
                    }),
                    ("+10% DUR", () =>
                    {
                        var val = ocx.Input.GetCarry();
                        // Only a real carried item is scaled, which excludes null and the Nothing
                        // template; 20 becomes 22.
                        if (val!=null&&val.Name != nameof(Game.Items.ItemTemplates.Nothing))
                        {
                            var val1 = val.Value;
                            val.Value = Convert.ToInt64((double)val1 * 1.1d);
                        }
                    }),
                    ("All Enemy -15% HP", () =>
                    {
                        // Every non-null enemy loses 15% of its value, so 40 becomes 34.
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
                        // The enemies' carried items lose 20% Value with ties-to-even rounding: 5
                        // becomes 4.
                        for (int a = 0; a < ocx.ctx_Rationale.GameCtx.EnemyParty.Length; a++)
                        {
                            var appraise = ocx.ctx_Rationale.GameCtx.EnemyParty[a];
                            if (appraise != null)
                            {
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
                        // Adds a tenth of Materials rounded with ties to even; 15 gives 1.5,
                        // rounded to 2, for 17.
                        var val = ocx.ctx_Rationale.State.Facts.Materials;
                        var vBonus = Convert.ToInt64(val * 0.1d);
                        ocx.ctx_Rationale.State.Facts.Materials += vBonus;
                    }),
                    ("+50% spoils ♦", () =>
                    {
                        // Adds half of Spoils; 9 gives 4.5, which rounds to the even 4, for 13.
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
                                // Members whose value is zero or below keep their wait; the rest
                                // are set to 10.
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
                                // Assumes EnemyWaiting is at least as long as EnemyParty, since
                                // the same index is used for both.
                                ocx.ctx_Rationale.GameCtx.EnemyWaiting[a] = 0; // forgive me, for I sin.
                            }
                        }
                    }),
                }.PickOne(Globals.Ctx.TemporalRandom);

                    snippDat.cb();
                    Floaters.DisplayNotify($"Overkill bonus executed: [ {snippDat.outl} ]", "VRUN_HealthGet");
                    // forcibly end execution
                    ColorGrid.FreezeColoring = false;
                    ColorGrid.ReloadFromBackup(colorSnapshot);
                    _isExecuting = false;
                    // Result 2 together with _isExecuting false leaves ProcessFrame returning only
                    // the last layer.
                    ocx.ctx_ExecutionContext.result = 2;
                    ProcessResult();
                    break;
            }
            // Clears any key, not only Enter, so no press is seen twice.
            scene.fn_input = null; // and don't forget to clear the key!
        }
    }

    /// <summary>
    /// Every case returns without acting, so calling this after setting the result changes nothing.
    /// </summary>
    public override void ProcessResult()
    {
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
