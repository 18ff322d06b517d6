/*
 * Shows a browser over entity templates: a selectable list of names on the left and the
 * highlighted entity's small, medium, big and profile glyphs on the right, tinted by element. Init
 * takes the category from the text after the colon in the input payload, filters TemplateFactory's
 * templates by it and builds the list. Each ProcessFrame redraws the layer and then handles the
 * pending key through SendKey. Up and down move the selection, left and right cycle an element
 * override, Enter queues an inspection action for the entity, and Backspace ends the program.
 * SetGlyph runs on every selection or element change to rebuild the cached glyphs.
 */
using StepBack.EntityTemplateFactory;
using StepBack.Game.Characters;
using StepBack.Game.Items;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StepBack.ActionFactories.Microprograms
{
    internal class MP_EntityInspect : Microprogram
    {

        public override bool isExecuting => _isExecuting;
        private bool _isExecuting = false;

        /// <summary>
        /// Fixed 69 by 20 box; the draw positions in ProcessFrame (glyphs from column 40, the name
        /// on row 18) depend on it.
        /// </summary>
        public override int boxSizeX => 69;
        public override int boxSizeY => 20;

        private OperationContext ocx = null;
        private ScenePackage scene = null;

        Raster localRaster = null;
        CharLayer WorkLayer = null;
        int step = 0;
        bool EquipWeapon = true;
        int selectedCharacter = 0;
        /// <summary>
        /// The full input payload, shown as-is in the top-left corner; stays "UNSET" when the
        /// payload is not a string.
        /// </summary>
        String longName = "UNSET";
        /// <summary>
        /// Element override: -1 means each entity's own element, and 0 to 6 are cast to
        /// Models.Element. The arrow keys cycle through these eight values.
        /// </summary>
        int elem = -1;

        ConsoleSelectList csl;


        /// <summary>
        /// Rebuilds all four glyphs for wbe. When elem is not -1 the element override is written
        /// onto the template object and its carried item only while the glyphs are built.
        /// </summary>
        WorldBaseEntity entity = null; public void SetGlyph(WorldBaseEntity wbe)
        {
            // Stored so that ProcessFrame draws it and Enter inspects it.
            entity = wbe;
            var savedElement = entity.Element;
            // The default restore does nothing; it is replaced only for characters.
            Action restore = () => { };
            if (elem != -1)
            {
                entity.Element = (Models.Element)elem;

                if (entity is CharacterEntity ce)
                {
                    var savedCarry = ce.Carry;
                    // An empty hand gets the Nothing item for the duration so it too carries the
                    // override. The restore puts back the item's old element and then the original
                    // carry, which may be null.
                    if (ce.Carry == null) ce.Carry = ItemTemplates.Nothing;
                    var carried = ce.Carry;
                    var savedCarryElement = carried.Element;
                    restore = () => { carried.Element = savedCarryElement; ce.Carry = savedCarry; };
                    ce.Carry.Element = (Models.Element)elem;
                }
            }

            // Each size gets its own WorldEntity wrapper around the same template, built while the
            // override is in place.
            sml = EntityAvatar.GetGlyph(new StepBack.WorldEmulator.WorldEntity(wbe), DisplayLevel.SML, null);
            mid = EntityAvatar.GetGlyph(new StepBack.WorldEmulator.WorldEntity(wbe), DisplayLevel.MID, null);
            big = EntityAvatar.GetGlyph(new StepBack.WorldEmulator.WorldEntity(wbe), DisplayLevel.BIG, null);
            profile = EntityAvatar.GetGlyph(new StepBack.WorldEmulator.WorldEntity(wbe), DisplayLevel.PROFILE, null);
            entity.Element = savedElement;
            restore();
        }
        Glyph sml = null;
        Glyph mid = null;
        Glyph big = null;
        Glyph profile = null;



        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            this._isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();


            // A payload that is not a string leaves bag null. Null, like any unknown category,
            // falls to the switch's default and lists every non-null template.
            var bag = ocx.ctx_ExecutionContext.inputPayload as String;
            if (bag != null)
            {
                longName = bag;
                // A payload of "Browse: Enemies" keeps the whole text in longName and "Enemies" in
                // bag.
                var q3 = bag.Split(":"); bag = q3[1].Trim();
            }

            // Sets an entity and its glyphs before the list exists; the list's current option
            // replaces them below.
            SetGlyph(CharacterTemplates.Skullrunner);

            List<(String Key, Object Payload)> questparams = null;

            // "Trees" matches names ending in "tree" in any letter case. "Friendlies" are
            // characters that are not enemies.
            IEnumerable<WorldBaseEntity> root = bag switch
            {
                "Enemies" => TemplateFactory.Templates.Values.Where(it => it is CharacterEnemy),
                "Friendlies" => TemplateFactory.Templates.Values.Where(it => it is CharacterEntity && !(it is CharacterEnemy)),
                "Weapons" => TemplateFactory.Templates.Values.Where(it => it is ItemWeapon),
                "Consumables" => TemplateFactory.Templates.Values.Where(it => it is ItemConsumable),
                "Tools" => TemplateFactory.Templates.Values.Where(it => it is ItemTool),
                "Terrains" => TemplateFactory.Templates.Values.Where(it => it is TerrainEntity),
                "Trees" => TemplateFactory.Templates.Values.Where(it => it.Name.EndsWith("Tree", true, null)),

                _ => TemplateFactory.Templates.Values.Where(it => it != null)
            };

            // Each option pairs a name with its template; SetGlyph later casts the second item
            // back to WorldBaseEntity.
            questparams = root.Select(it => new ValueTuple<String, object>(it.Name, it)).ToList();

            csl = new ConsoleSelectList(30, questparams, null, false, 13);
            var item = csl.GetCurrentOption();
            SetGlyph((WorldBaseEntity)item.Item2);
        }

        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {


            // A result already present on the execution context ends the program without drawing.
            if (isExecuting && ocx.ctx_ExecutionContext.result.HasValue)
            {
                ProcessResult();

                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                // The layer is cleared and rebuilt every frame, so the glyphs and text follow the
                // latest selection and element.
                WorkLayer.ResetLayer();

                DrawColoredGlyph(entity, profile, 40, 6);
                DrawColoredGlyph(entity, big, 40, 0);
                DrawColoredGlyph(entity, mid, 51, 0);
                DrawColoredGlyph(entity, sml, 59, 0);

                WorkLayer.WriteText(entity.GetNaturalName(), 40, 18);
                WorkLayer.WriteText(longName, 0, 0);

                WorkLayer.WriteText(csl.GetRaster(), 2, 2);

                // Keys are handled after drawing, using the scene stored by Init rather than pck,
                // so a key's effect shows on the next frame.
                SendKey(scene);
            }


            return WorkLayer.GetRaster();
        }

        /// <summary>
        /// The colour pair comes from the override element when one is set, otherwise from the
        /// entity's own element. The tint region sits at the box's virtual position plus the local
        /// offset and spans the glyph's size.
        /// </summary>
        void DrawColoredGlyph(WorldBaseEntity wbe, Glyph g, int x, int y)
        {
            WorkLayer.DrawGlyph(g, x, y);
            (ConsoleColor fc, ConsoleColor bc) = ColorLogic.GetBattleSceneCharacterColors(elem != -1 ? (Models.Element)elem : wbe.GetElement());
            ColorGrid.ColorizeRegion(scene.VirtualX + x, scene.VirtualY + y, g.size.Width, g.size.Height, fc, bc);
        }

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:
                    if (entity != null)
                    {
                        // Deferred to the transition queue: the inspection runs with a fresh
                        // context holding the current rationale and the selected entity wrapped in
                        // a WorldEntity.
                        ActionFactory.AddCodeInTransitionQueue(() =>
                        {
                            string op = "MISSION_Inspect";
                            var act = ActionFactory.FetchItemEntityAction(op);
                            var factory = new OperationContext(ocx.ctx_Rationale, null, new WorldEntity(entity), null);
                            act(factory);

                        }, true);
                    }
                    _isExecuting = false;
                    ProcessResult();
                    SfxLogic.FireSfx("Menu_Back");
                    break;
                case ConsoleKey.Backspace:

                    ProcessResult();
                    SfxLogic.FireSfx("Menu_Back");
                    break;
                case ConsoleKey.UpArrow:
                case ConsoleKey.DownArrow:
                     // The list moves first, then the glyphs are rebuilt for the newly highlighted
                     // template.
                     csl.EvalConsoleKey(scene.fn_input.Value);
                    var item = csl.GetCurrentOption();
                    SetGlyph((WorldBaseEntity)item.Item2);
                    break;
                case ConsoleKey.LeftArrow:
                    elem--;
                    // Wraps below -1 around to 6, just as the right arrow wraps 6 back to -1.
                    if (elem < -1) elem = 6;
                    {
                        // Rebuilds the glyphs for the same template so the new override shows.
                        var it = csl.GetCurrentOption(); SetGlyph((WorldBaseEntity)it.Item2);
                        SfxLogic.FireSfx("Menu_Move");
                    }
                    break;
                case ConsoleKey.RightArrow:
                    elem++;
                    if (elem > 6) elem = -1;
                    {
                        var it = csl.GetCurrentOption(); SetGlyph((WorldBaseEntity)it.Item2);
                        SfxLogic.FireSfx("Menu_Move");
                    }
                    break;
                default:

                    break;
            }
            // Clearing the key stops the same press from being handled again on the next frame.
            scene.fn_input = null;
        }

        public override void ProcessResult()
        {
            // Only clears the flag, so Backspace ends the program without queuing anything.
            _isExecuting = false;
        }
    }
}
