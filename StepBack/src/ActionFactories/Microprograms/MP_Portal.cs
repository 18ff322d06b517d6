/*
 * Shows the StepGate destination menu, turning a fixed table of 13 cavern destinations into a
 * select list whose labels and row colors come from the player's known points of interest. Enter
 * on a charted entry queues that cavern's trigger for the next transition. Init must run first: it
 * builds the table, the labels and the ConsoleSelectList, and stores the OperationContext that
 * SendKey later reads. Each ProcessFrame redraws header, list and footer, colors every list row
 * directly in ColorGrid at the scene's virtual position, then calls SendKey so a pending key is
 * handled once per frame. Closing by Backspace or by a launch only clears _isExecuting and sets no
 * result.
 */
using Sound = StepBack.Rendering.Sound;
using StepBack.ActionFactories;
using StepBack.WorldEmulator;
using StepBack.Assets;
using StepBack.Rendering.ConsoleControls;
using StepBack.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using StepBack.Game;
using StepBack.Rendering.Sound;

namespace StepBack.ActionFactories.Microprograms
{
    // StepGate
    class MP_Portal : RootMicroprogram
    {
        private int maxSize = 35;

        private bool _isExecuting = false;
        private WorldEmulator.OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        private CharLayer WorkLayer = null;
        private string currentInput = "_";

        private (Action act, List<string> lines)? ActLines = null;

        private ConsoleSelectList csl = null;
        /// <summary>
        /// One entry per destination: the locator key passed to Game.Locator.Get, the trigger run
        /// on launch, the key of the display name read through RNDSTR.GET, and a trigger whose lock
        /// state turns the row green. Entry order sets both the list order and which row each color
        /// pass paints.
        /// </summary>
        private List<(string id_locator, string id_trigger, string id_navstring, string id_unload_trigger)> caverns = null ;

        /// <summary>
        /// A 52×23 box, which gives the list a width of boxSizeX - 7 = 45.
        /// </summary>
        public override int boxSizeX => 52;
        public override int boxSizeY => 23;
        public override bool isExecuting => _isExecuting;
        public override System.Drawing.Point? location => null;

        public override void Init(WorldEmulator.OperationContext _ocx, ScenePackage pck)
        {

            this.ocx = _ocx;
            this.scene = pck;
            this._isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.ResetLayer();

            caverns = new List<(string id_locator_key, string id_trigger, string id_navstring, string id_unload_trigger)>()
            {
                ("Location_CavernBottomRightCorner", "TRIGGER_MANY_Cavern2", "Caverns_ONCE_Cavern2_Name", "TRIGGER_INTERCONNECT_CAVERNTRAINING1_9_8_Exit"),
                ("Location_CavernBottomRightAtopCorner", "TRIGGER_MANY_Cavern3", "Caverns_ONCE_Cavern3_Name", "TRIGGER_INTERCONNECT_CAVERNTRAINING2_0_2_Exit"),
                ("Location_CavernBottomLeftCorner", "TRIGGER_MANY_Cavern15", "Caverns_ONCE_Cavern15_Name", "TRIGGER_INTERCONNECT_CAVERNTRAINING3_0_0_Exit"),
                ("Location_CavernBehindCity", "TRIGGER_MANY_Caverns1", "Caverns_ONCE_Cavern1_Name", "TRIGGER_INTERCONNECT_CAVERNTUNNEL1_0_0_VRUN_Success"),
                ("Location_CavernLeftmost", "TRIGGER_MANY_Cavern4", "Caverns_ONCE_Cavern4_Name", "TRIGGER_INTERCONNECT_CAVERNHYPERDASH3_1_0_Exit"),
                ("Location_CavernLeftMid", "TRIGGER_MANY_Cavern5", "Caverns_ONCE_Cavern5_Name", "TRIGGER_INTERCONNECT_CAVERNRACE2_14_0_Exit"),
                ("Location_CavernTopLeftCorner", "TRIGGER_MANY_Cavern6", "Caverns_ONCE_Cavern6_Name", "TRIGGER_INTERCONNECT_CAVERNLONG2_14_0_Exit"),
                ("Location_CavernTopMountainLeft", "TRIGGER_MANY_Cavern7", "Caverns_ONCE_Cavern7_Name", "TRIGGER_INTERCONNECT_CAVERNRACE1_24_1_Exit"),
                ("Location_CavernTopMountainRight", "TRIGGER_MANY_Caverns8", "Caverns_ONCE_Cavern8_Name", "TRIGGER_INTERCONNECT_CAVERNCLIMB1_0_0_Exit"),
                ("Location_CavernTopRightCorner", "TRIGGER_MANY_Cavern9", "Caverns_ONCE_Cavern9_Name", "TRIGGER_INTERCONNECT_CAVERNSTEALTH_7_8_Exit"),
                ("Location_CavernUnluckyCorner", "TRIGGER_MANY_Cavern10", "Caverns_ONCE_Cavern10_Name", "TRIGGER_INTERCONNECT_CAVERNCLIMB2_0_0_Exit"),
                ("Location_CavernRightMid", "TRIGGER_MANY_Cavern11", "Caverns_ONCE_Cavern11_Name", "TRIGGER_INTERCONNECT_CAVERNDOWNWARDS_0_28_Exit"),
                ("Location_CavernRightDeep", "TRIGGER_MANY_Cavern12", "Caverns_ONCE_Cavern12_Name", "TRIGGER_INTERCONNECT_CAVERNGAUNTLET_11_5_Exit"),
            };
            
            // Each option carries the whole cavern tuple as its data; SendKey unpacks it by
            // matching ValueTuple<string, string, string, string>.
            List<(string label, object data)> names_names =
                new List<(string label, object data)>();

            foreach (var it in caverns)
            {
                // The label falls back to the locator key when the name key is null or its text is
                // blank. The two POI checks below can then overwrite it with "ERROR" (location not
                // among KnownPOI) or "UNDISCOVERED" (marker '?').
                string naviString = it.id_navstring != null ? RNDSTR.GET(it.id_navstring) : it.id_locator;

                if (string.IsNullOrWhiteSpace(naviString))
                    naviString = it.id_locator;

                var loc = Game.Locator.Get(it.id_locator);

                // KnownPOI entries are matched on Item3 against the location, and Item2 holds a
                // marker character. FirstOrDefault yields the default tuple on no match, which the
                // Equals(default) check detects.
                var v = ocx.ctx_Rationale.State.Facts.KnownPOI.FirstOrDefault(it => it.Item3.Equals(loc));

                if (v.Equals(default))
                    naviString = "ERROR";

                if (ocx.ctx_Rationale.State.Facts.KnownPOI.FirstOrDefault(it => it.Item3.Equals(loc)).Item2 == '?')
                    naviString = "UNDISCOVERED";

                names_names.Add(("local ... '" + naviString + "'", it));
            }

            // With 13 entries and up to 20 visible, row i of the list raster is cavern i, and the
            // coloring loop in ProcessFrame relies on that mapping.
            csl = new ConsoleSelectList(boxSizeX - 7, names_names, addSep: false, maxVisibleItems: 20);
        }

        public override char[][] ProcessFrame(WorldEmulator.OperationContext ocx, ScenePackage pck)
        {


            // A result set elsewhere closes the menu without handling input.
            if (isExecuting && ocx.ctx_ExecutionContext.result != null)
            {
                _isExecuting = false;
                return WorkLayer.GetRaster();
            }


            if (isExecuting)
            {
                // The whole box is redrawn every frame, so the list raster reflects the latest
                // arrow moves.
                WorkLayer.FillLayer();
                WorkLayer.WriteText("StepGate Access System - Select a destination:", 3, 0);
                var raster = csl.GetRaster();
                WorkLayer.WriteText(raster, 3, 1);

                Rationale rat = ocx.ctx_Rationale;

                const char Uncharted = '?';
                const char Current = '≡';

                // Bounded by both the cavern count and the rendered lines, so only rows that were
                // drawn get colored.
                for (int i = 0; i < caverns.Count && i < raster.Length; i++)
                {
                    var var = caverns[i];

                    var loc = Game.Locator.Get(var.id_locator);

                    var v = rat.State.Facts.KnownPOI.FirstOrDefault(it => it.Item3.Equals(loc));

                    ConsoleColor colorBg = ConsoleColor.Black;
                    ConsoleColor colorFg = ConsoleColor.White;

                    // Unknown and '?' entries are both dark gray, while '≡' and every other marker
                    // are white. A locked unload trigger then overrides the foreground with green.
                    if (v.Equals(default))
                    {
                        colorBg = ConsoleColor.Black;
                        colorFg = ConsoleColor.DarkGray;
                    }
                    else if (v.Item2 == Uncharted)
                    {
                        colorBg = ConsoleColor.Black;
                        colorFg = ConsoleColor.DarkGray;
                    }
                    else if (v.Item2 == Current)
                    {
                        colorBg = ConsoleColor.Black;
                        colorFg = ConsoleColor.White;
                    }
                    else
                    {
                        colorBg = ConsoleColor.Black;
                        colorFg = ConsoleColor.White;
                    }

                    if (UniqueTriggers.IsLocked(ocx.ctx_Rationale, var.id_unload_trigger))
                    {
                        colorFg = ConsoleColor.Green;
                    }

                    // These are screen coordinates: the scene's virtual origin plus a text offset
                    // of 3, and row 2 + i. Each colored strip is boxSizeX - 3 = 49 cells wide.
                    int localX0 = this.scene.VirtualX + 3;
                    int localY = this.scene.VirtualY + 2 + i;

                    ColorGrid.ColorizeRegion(localX0, localY, boxSizeX - 3, 1, colorBg, colorFg);
                }

                WorkLayer.WriteText("BACK: Cancel                    ACTION: Launch ", 3, boxSizeY - 1);

                // Handles input using the scene stored in Init rather than the pck argument.
                this.SendKey(scene);
            }
            return WorkLayer.GetRaster();
        }

        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:
                    // The current option's data is the tuple built in Init; any other data falls
                    // through to the break with no effect.
                    var (name, data) = csl.GetCurrentOption();
                    if (data is ValueTuple<string, string, string, string> names)
                    {
                        var (id_locator, id_trigger, id_navstring, id_unload_trigger) = names;

                        WLoc loc = Game.Locator.Get(id_locator);

                        var v = ocx.ctx_Rationale.State.Facts.KnownPOI.FirstOrDefault(it => it.Item3.Equals(loc));

                        bool UseCollapsed = false;
                        // Launch is allowed only for a location present in KnownPOI with a marker
                        // other than '?', the same rule that grays those rows and labels them
                        // "ERROR" or "UNDISCOVERED".
                        if (!v.Equals(default) && v.Item2 != '?')
                            UseCollapsed = true;

                        if (UseCollapsed)
                        {
                            Sound.SfxLogic.FireSfx("Menu_Select");
                            // These copies are captured by the queued closure, so it does not read
                            // the instance fields when it runs later during the transition.
                            string local_trigger = id_trigger;
                            WorldEmulator.OperationContext localOcx = ocx;
                            ActionFactory.AddCodeInTransitionQueue(() =>
                            {
                                // The trigger runs on the thread pool through Task.Run, so the
                                // queued action returns without waiting. The menu itself closes
                                // right away on the next line.
                                Task.Run(() => ActionFactory.ExecuteTrigger(localOcx, local_trigger));
                            });
                            this._isExecuting = false;
                            break;
                        }
                        else
                        {
                            // For an uncharted entry the menu stays open and only the back sound
                            // plays.
                            Sound.SfxLogic.FireSfx("Menu_Back");
                        }
                    }
                    break;
                case ConsoleKey.Backspace:
                    this._isExecuting = false;
                    Sound.SfxLogic.FireSfx("Menu_Back");
                    break;
                case ConsoleKey.LeftArrow:
                case ConsoleKey.RightArrow:
                case ConsoleKey.UpArrow:
                case ConsoleKey.DownArrow:
                    // Arrows move the list selection; fn_input is non-null here because a case
                    // matched.
                    csl.EvalConsoleKey((ConsoleKey)scene.fn_input);
                    break;
            }
            // Clearing fn_input consumes the key, so the next frame's SendKey call does not act on
            // it again.
            scene.fn_input = null;
        }

        public override void ProcessResult() { }
    }
}
