/*
 * Presents a newly obtained item in a 50 by 20 dialog. An ACQUIRED banner shows for 20 frames,
 * then the item's name, attack, durability and profile picture appear with a Yes/No equip prompt.
 * Yes equips the item on the only party member, or moves to a second step where a member is picked
 * with the arrows. Equipping finds the item in that member's inventory by serial, returns the
 * current carried item to the inventory and sets the new one as carried. Backspace and every
 * finished choice call ProcessResult, which ends execution.
 */
using System;
using System.Linq;
using StepBack.Game.Items;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_WeaponGet : Microprogram
    {
        public override int boxSizeX => 50;
        public override int boxSizeY => 20;

        private bool _isExecuting = false;
        public override bool isExecuting => _isExecuting;
        private OperationContext ocx = null;
        private ScenePackage scene = null;

        private Raster localRaster = null;
        private CharLayer WorkLayer = null;

        /// <summary>
        /// 0 while the details are hidden, 1 for the Yes/No prompt, and 2 for choosing a party
        /// member.
        /// </summary>
        private int step = 0;

        /// <summary>
        /// True selects Yes; left and right toggle it during step 1.
        /// </summary>
        private bool EquipWeapon = true;

        /// <summary>
        /// Index into FriendlyParty for step 2, wrapped in both directions by the arrow keys.
        /// </summary>
        private int selectedCharacter = 0;

        /// <summary>
        /// Frames left in the banner intro before the details appear.
        /// </summary>
        private int preStart = 20;
        private Glyph bonusGlyph = null;

        private int frame = 0;

        private ItemEntity item = null;

        private Glyph profile = null;

        private int bonus = 105 + Globals.IntemporalRandom.Next(69);

        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;

            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);

            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer(-1, -1);

            // A missing or non-item payload falls back to the Nothing template, so later calls on
            // item have an object.
            item = (ocx.ctx_ExecutionContext.inputPayload as ItemEntity);

            if (item == null)
                item = ItemTemplates.Nothing;

            profile = new WorldEntity(item).GetGlyph(DisplayLevel.PROFILE);

            bonusGlyph = new Glyph("ACQUIRED");

            SfxLogic.FireSfx("Item_Get");
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result set in the context also ends execution, through ProcessResult.
            if (isExecuting && ocx.ctx_ExecutionContext.result != null)
            {
                ProcessResult();
                return WorkLayer.GetRaster();
            }
            else
            {

                if (isExecuting)
                {
                    // The layer is not cleared during the intro, so the banner stays visible. It
                    // is redrawn while preStart is 3 or more after the decrement, which covers 17
                    // frames; the last three intro frames only return the existing raster.
                    if(preStart > 0)
                    {
                        preStart--;

                        if(preStart >= 3)
                        {
                            var logo_centerX = WorkLayer.Width / 2 - bonusGlyph.size.Width / 2;
                            var logo_centerY = WorkLayer.Height / 2 - bonusGlyph.size.Height / 2;

                            WorkLayer.DrawGlyph(bonusGlyph, logo_centerX, logo_centerY);
                        }

                        return WorkLayer.GetRaster();
                    }


                    // From here on the whole layer is rebuilt every frame.
                    WorkLayer.FillLayer(' ');

                    WorkLayer.WriteText("Acquired the following weapon:", 2, 1);

                    
                    int step_1_wait = 5;

                    // Step 1 starts on the sixth frame after the intro, and the details show from
                    // the next frame; before that, Enter does nothing beyond the refresh.
                    if (frame == step_1_wait)
                        step = 1;
                        

                    if (frame > step_1_wait)
                    {
                        WorkLayer.WriteText("- " + item.GetNaturalName(), 2, 3);
                        // Power is right-aligned in 5 columns and the durability text in 10, which
                        // keeps the two values in fixed columns.
                        WorkLayer.WriteText(" "+item.Power.ToString().PadLeft(5) + " ATK " + $"{item.Value} DUR ".PadLeft(10), 2, 5);

                        WorkLayer.DrawGlyph(profile, 2, 8);

                        var BaseColor = ColorLogic.GetBattleSceneCharacterColors(item.GetElement());
                        // Colour grid positions include the scene's virtual origin, so the
                        // profile's layer position (2, 8) is offset by VirtualX and VirtualY; the
                        // colours come from the item's element.
                        ColorGrid.ColorizeRegion(scene.VirtualX + 2, scene.VirtualY + 8, profile.size.Width, profile.size.Height, BaseColor.Item1, BaseColor.Item2);

                        WorkLayer.WriteText("Equip " + item.Name +" ?", 25, 8);

                        if (EquipWeapon)
                            WorkLayer.WriteText("   > Yes      No", 25, 10);
                        else
                            WorkLayer.WriteText("     Yes    > No", 25, 10);
                    }

                    if(step == 2)
                    {
                        WorkLayer.WriteText("Equip to who ?", 25, 14);

                        // Counts only the non-null members but indexes FriendlyParty from 0, so it
                        // relies on the members filling the leading slots.
                        int PARTY_COUNT = scene.ctx_rationale.GameCtx.FriendlyParty.Where(it => it != null).Count();
                        
                        for (int i = 0; i < PARTY_COUNT; i++)
                        {
                            WorkLayer.WriteText(((i == selectedCharacter)?"> ":"  ") + " "+ scene.ctx_rationale.GameCtx.FriendlyParty[i].GetName(false), 28, 16+i);
                        }
                    }
                    frame++;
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
                    scene.ctx_rationale.Refresh();
                    if (step == 1)
                    {
                        if (EquipWeapon)
                        {
                            int PARTY_COUNT = scene.ctx_rationale.GameCtx.FriendlyParty.Where(it => it != null).Count();
                            // A party of one skips member selection and equips directly.
                            if(PARTY_COUNT == 1)
                            {
                                var charSheet = scene.ctx_rationale.GameCtx.FriendlyParty[0];
                                var carry = charSheet.GetCarry();
                                var items = charSheet.GetItems();
                                // The item is looked up in the member's inventory by Serial; if it
                                // is not there, nothing is swapped, but the notice still appears.
                                var equip = items.FirstOrDefault(it => (it as ItemEntity).Serial == item.Serial);

                                if (equip != null) {
                                    // The previous carried item goes back to the inventory unless
                                    // it is the Nothing placeholder, so the placeholder is never
                                    // stored.
                                    if (carry != null && carry.Name != "Nothing")
                                        items.Add(carry);

                                    // Removed from the inventory before it becomes the carried
                                    // item, so it is not held in both places.
                                    items.Remove(equip);
                                    charSheet.SetCarry(equip);
                                }
                                Floaters.DisplayNotify(charSheet.GetName(false) + " has equipped "+ item.GetNaturalName());
                                ProcessResult();
                            }
                            else
                            {
                                step = 2;
                            }
                        }
                        else
                        {
                            // Choosing No closes the dialog without changing the party.
                            ProcessResult();
                        }

                        // Plays for every Enter at step 1, whichever branch ran.
                        SfxLogic.FireSfx("Menu_Select");
                    }
                    else if (step == 2)
                    {
                        var charSheet = scene.ctx_rationale.GameCtx.FriendlyParty[selectedCharacter];
                        var carry = charSheet.GetCarry();
                        var items = charSheet.GetItems();
                        var equip = items.FirstOrDefault(it => (it as ItemEntity).Serial == item.Serial);

                        if (equip != null) {
                            if(carry != null && carry.Name != "Nothing")
                                charSheet.GetItems().Add(carry);

                            items.Remove(equip);
                            charSheet.SetCarry(equip);
                        }

                        Floaters.DisplayNotify(charSheet.GetName(false) + " has equipped " + item.GetNaturalName());
                        ProcessResult();
                    }
                    break;
                    
                case ConsoleKey.Backspace:
                    ProcessResult();
                    SfxLogic.FireSfx("Menu_Back");
                    break;
                case ConsoleKey.UpArrow:
                    if (step == 2)
                    {
                        var PARTY_COUNT = scene.ctx_rationale.GameCtx.FriendlyParty.Where(it => it != null).Count();

                        selectedCharacter--;

                        // Wraps to the last member; with three members, Up from 0 selects 2.
                        if (selectedCharacter < 0)
                            selectedCharacter = PARTY_COUNT - 1;

                        SfxLogic.FireSfx("Menu_Move");
                    }
                    break;

                case ConsoleKey.DownArrow:
                    var PARTY_COUNT2 = scene.ctx_rationale.GameCtx.FriendlyParty.Where(it => it != null).Count();
                    if (step == 2)
                    {
                        
                        selectedCharacter++;

                        // Down from the last member wraps to 0.
                        if (selectedCharacter >= PARTY_COUNT2 )
                            selectedCharacter = 0;
                        SfxLogic.FireSfx("Menu_Move");

                    }
                    break;

                case ConsoleKey.LeftArrow:
                case ConsoleKey.RightArrow:
                    // The Yes/No toggle is only active at step 1, so these keys do nothing while a
                    // member is being picked.
                    if (step == 1)
                    {
                        EquipWeapon = !EquipWeapon;
                        SfxLogic.FireSfx("Menu_Move");
                    }
                    break;

                default:
                    break;

            }

            // Clears the key so it is handled only once.
            scene.fn_input = null;
        }

        /// <summary>
        /// Only clears the flag. Every closing path comes through here, and later frames then
        /// return the layer unchanged.
        /// </summary>
        public override void ProcessResult()
        {
            _isExecuting = false;
        }
    }
}
