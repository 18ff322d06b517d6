/*
 * Lets the player spend 4 valor per use to apply a healing consumable from the controlled entity's
 * inventory to a chosen party member, as often as valor allows. It ends when Backspace cancels or
 * a result appears on the execution context. Init builds a party list on the left and a filtered
 * item list on the right and focuses the items. Each ProcessFrame redraws the valor bar, both
 * lists, focus colouring and footer, then calls SendKey. SendKey forwards the key to the focused
 * list before handling Enter, Backspace and focus switching.
 */
using StepBack.ActionFactories.Microprograms;
using StepBack.Game;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System.Drawing;
using System.Linq;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_SkillMultiheal : RootMicroprogram
    {
        public override bool isExecuting => _isExecuting;

        public override int boxSizeX { get; } = 71;
        public override int boxSizeY { get; } = 20;
        public override Point? location => null;

        //selects target player, selects a healing item - uses it on the target player
        //we will have a list of targets and a list of healing items
        
        private bool _isExecuting = false;
        private OperationContext ocx = null!;
        private ScenePackage scene = null!;

        private Raster localRaster = null!;
        private CharLayer WorkLayer = null!;

        /// <summary>
        /// Falls back to SB.Rationale when there is no context or it carries no rationale, so the
        /// list builders still reach a game context.
        /// </summary>
        private Rationale rat => ocx?.ctx_Rationale ?? SB.Rationale;

        //control index = 0, 1 ptr
        private ConsoleSelectList cslPlayers = null!;
        private ConsoleSelectList cslItems = null!;

        /// <summary>
        /// 0 means the players list has focus and 1 the items list; the arrow handling only ever
        /// produces these two values.
        /// </summary>
        private int currentControl = 0;        

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            this.ocx = _ocx;
            this.scene = pck;

            this._isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);

            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();
            WorkLayer.ResetLayer(-1, -1);

            //build select lists
            BuildPlayersList(false);
            BuildItemsList(false);

            // Focus starts on the items list.
            currentControl = 1;

            // Here the rationale is read straight from the context and asserted non-null, unlike
            // rat, which falls back.
            StepBack.Rendering.AlwaysOnTop.UpdateHeader(ocx.ctx_Rationale!);
        }

        private void BuildPlayersList(bool keepPos = false)
        {
            var fParty = rat.GameCtx.FriendlyParty;

            var options = new List<(string, object)>();

            // Slots without an entity or without a character identity are skipped, so list
            // positions need not match party slot indexes.
            for (int i = 0; i < fParty.Length; i++)
            {
                WorldEntity? worldEntity = fParty[i];
                if (worldEntity == null)
                    continue;

                CharacterEntity? chr = worldEntity.CharacterIdentity;
                if (chr == null)
                    continue;

                // A character whose Side is the default value shows current and maximum health,
                // such as "35/50"; any other side shows only the current value.
                var health = (chr.Side == default) ? $"{worldEntity.GetValue()}/{LimiterLogic.GetCharacterMaxHealth(chr)}" :
                    $"{worldEntity.GetValue()}";

                string name = worldEntity.GetName().PadRight(8, ' ') + " " + health;
                options.Add((name, worldEntity));
            }

            // The placeholder carries a null object, which Enter treats as no target.
            if (options.Count == 0)
                options.Add(("(No party members)", null));

            // The old position is read before the list is replaced, so a rebuild with keepPos
            // leaves the cursor where it was.
            var oldPos = cslPlayers?.selectPos ?? 0;

            cslPlayers = new ConsoleSelectList(36, options, isHighlightable: false, selectEvery: 8);

            if (keepPos)
                cslPlayers.selectPos = oldPos;
        }
                
        private void BuildItemsList(bool keepPos = false)
        {
            //build control item entities
            //this gets the INVENTORY of the player
            var body = rat.GameCtx.GetControlEntity();
            // With no control entity the bag is empty, which leads to the "(No healing items)"
            // placeholder.
            var itemBag = body?.GetItems() ?? new List<ItemEntity>();
                     
            //filter + select valid items
            //we want consumables that have power (heal/valor)
            //and DON'T have names w "Shard" in them.
            //valid items will be returned from this.
            List<ItemEntity> validItems = (from it in itemBag
                                           where it != null
                                            && it is ItemConsumable
                                            && !it.IsSpecialItem()
                                            && (it as ItemConsumable)!.Power > 0
                                           where !it.Name.Contains("Shard") //skip shards
                                           select it).ToList();

            var options = new List<(string, object)>();

            foreach (var it in validItems)
            {
                string name = StepBack.Menus.MenuTemplates.DescribeItem_Menu50(it);
                options.Add((name, it));
            }

            // As with the party list, the placeholder's null object makes Enter refuse the use.
            if (options.Count == 0)
                options.Add(("(No healing items)", null));

            var oldPos = cslItems?.selectPos ?? 0;

            cslItems = new ConsoleSelectList(30, options, isHighlightable: false, selectEvery: 11);

            if (keepPos)
                cslItems.selectPos = oldPos;
        }

        public override char[][] ProcessFrame(OperationContext _ocx, ScenePackage pck)
        {
            // This checks the context passed to this call, not the stored one. The finish branch
            // only runs while still executing, so a Backspace exit, which clears the flag first,
            // never reaches ProcessResult.
            if (isExecuting && _ocx?.ctx_ExecutionContext?.result.HasValue == true)
            {
                _isExecuting = false;
                ProcessResult();

                return WorkLayer!.GetRaster();
            }
            else
            {
                if (isExecuting)
                {
                    WorkLayer.FillLayer(' ');

                    DrawValorBar();

                    WorkLayer.WriteText("Select target player:", 2, 3);
                    WorkLayer.WriteText("Select healing item:", 40, 3);

                    if (cslPlayers != null)
                        WorkLayer.WriteText(cslPlayers.GetRaster(), 2, 5);

                    if (cslItems != null)
                        WorkLayer.WriteText(cslItems.GetRaster(), 40, 5);

                    //color
                    if (currentControl == 0)
                    {
                        // The focused list gets a dark blue and yellow region plus a dashed line
                        // written over row 5, the first row of its list. The other side is set
                        // back to black and white, and that row is blanked.
                        pck.ColorizeRegion(1, 3 + 1, 30, 12, ConsoleColor.DarkBlue, ConsoleColor.Yellow);
                        WorkLayer.WriteText("-----------------------", 1, 5);
                        pck.ColorizeRegion(39, 3 + 1, 31, 12, ConsoleColor.Black, ConsoleColor.White);
                        WorkLayer.WriteText("                       ", 39, 5);
                    }
                    else
                    {
                        pck.ColorizeRegion(1, 3 + 1, 30, 12, ConsoleColor.Black, ConsoleColor.White);
                        WorkLayer.WriteText("                       ", 1, 5);
                        pck.ColorizeRegion(39, 3 + 1, 31, 12, ConsoleColor.DarkBlue, ConsoleColor.Yellow);
                        WorkLayer.WriteText("-----------------------", 39, 5);
                    }

                    //footer

                    WorkLayer.WriteText("Action: Use item on selected player (cost 4 Valor).", 2, boxSizeY - 3);
                    WorkLayer.WriteText("Back: Exit.", 2, boxSizeY - 2);

                    // Input is handled after drawing, so the effect of a key appears on the next
                    // frame.
                    SendKey(pck);
                }

                return WorkLayer!.GetRaster();
            }
        }

        private void DrawValorBar()
        {
            int width = 40; // Work area width
            int startX = 2; // Starting X position
            int y = 1; // Starting Y position

            int valor = ValorSystem.CurrentValor;
            int valorMax = ValorSystem.ValorCeiling;
            if (valorMax <= 0) valorMax = 1; // Prevent division by zero
            double ratio = Math.Min(1.0, (double)valor / valorMax);
            // Convert.ToInt32 of Math.Round rounds halves to even: 5 valor of 16 gives 0.3125 * 40
            // = 12.5, which becomes 12 filled cells. Valor above the ceiling is capped at a full
            // bar of 40.
            int filled = Convert.ToInt32(Math.Round(ratio * width));

            // Build bar string
            char[] barChars = new char[width];
            for (int i = 0; i < width; i++)
                barChars[i] = i < filled ? '■' : ' ';

            // The bar cells begin 8 columns after startX because "Valor: [" is 8 characters long,
            // and the colouring below depends on that offset.
            WorkLayer.WriteText($"Valor: [{new string(barChars)}] {valor}/{valorMax}", startX, y);

            // Colorize the filled portion
            if (filled > 0)
                scene.ColorizeRegion(startX + 8, y, filled, 1, ConsoleColor.Black, ConsoleColor.Yellow);
            // Colorize the empty portion (optional, for contrast)
            scene.ColorizeRegion(startX + 8 + filled, y, width - filled, 1, ConsoleColor.Black, ConsoleColor.White);
        }

        public override void SendKey(ScenePackage scene)
        {
            if (scene.fn_input == null)
                return;

            // The key goes to the focused list first, so that list handles Up and Down, and the
            // switch below leaves them alone.
            if (currentControl == 0 && cslPlayers != null)
            {
                cslPlayers.EvalConsoleKey(scene.fn_input.Value);
            }
            else if (currentControl == 1 && cslItems != null)
            {
                cslItems.EvalConsoleKey(scene.fn_input.Value);
            }

            switch (scene.fn_input)
            {
                // A successful use does not set a result, so the screen stays open for further
                // uses until Backspace is pressed.
                case ConsoleKey.Enter:
                    var playerSelection = cslPlayers?.GetCurrentOption();
                    var itemSelection = cslItems?.GetCurrentOption();

                    WorldEntity? targetPlayer = (playerSelection?.Item2 as WorldEntity);
                    ItemEntity? use = (itemSelection?.Item2 as ItemEntity);

                    // A placeholder selection or valor below 4 ends here with a back sound, and no
                    // valor is spent.
                    if (ValorSystem.CurrentValor < 4 || use == null || targetPlayer == null)
                    {
                        SfxLogic.FireSfx("Menu_Back");
                        break;
                    }

                    // Math.Max with 0 keeps valor from going negative, although the check above
                    // already requires at least 4.
                    ValorSystem.CurrentValor = Math.Max(0, ValorSystem.CurrentValor - 4);

                    var executor = rat.GameCtx.GetControlEntity();

                    // The controlled entity is the user, the chosen party member is the target,
                    // and the selected item is the object used.
                    var myOCX = new OperationContext(this.rat, executor, targetPlayer, use);

                    GlobalWorldWorkFlow.EntityUse(myOCX);

                    Floaters.HeaderNotify($"Used {use.Name} on {targetPlayer.GetName()}");

                    //rebuild select lists
                    BuildItemsList(true);
                    // Both lists are rebuilt after the use so spent items and changed health
                    // values show, with both cursors kept in place.
                    BuildPlayersList(true);

                    SfxLogic.FireSfx("Text_Notify");

                    break;

                case ConsoleKey.Backspace:
                    // Clearing the flag makes every later ProcessFrame skip both branches and only
                    // return the last raster; -1 on the context marks the cancel for whatever
                    // reads the result.
                    this._isExecuting = false;
                    if (ocx?.ctx_ExecutionContext != null)
                        ocx.ctx_ExecutionContext.result = -1;
                    SfxLogic.FireSfx("Menu_Back");
                    break;

                case ConsoleKey.LeftArrow:
                    // Left and Right both move focus between the two lists and wrap at either end.
                    currentControl--;
                    if (currentControl < 0)
                        currentControl = 1;
                    SfxLogic.FireSfx("Menu_Move");
                    break;

                case ConsoleKey.RightArrow:
                    currentControl++;
                    if (currentControl > 1)
                        currentControl = 0;
                    SfxLogic.FireSfx("Menu_Move");
                    break;

                case ConsoleKey.UpArrow:
                    break;

                case ConsoleKey.DownArrow:
                    break;
            }

            // Every key that gets past the null check is cleared here, so each key is handled only
            // once.
            scene.fn_input = null;
        }

        public override void ProcessResult()
        {


        }
    }
}
