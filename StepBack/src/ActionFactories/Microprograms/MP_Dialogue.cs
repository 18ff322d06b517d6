/*
 * Plays a scripted conversation as a fullscreen console overlay. Init parses a script, either the
 * context payload or a built-in one, into a Dialogue. Each ProcessFrame call first wipes in black
 * bars, then drives a small state machine over the dialogue's nodes. SetupNode pulls the next
 * node, applies its music, sound, facts, triggers, IF branches, seats and expressions, and
 * prepares typewriter frames for its text; the Playing, Waiting and WaitingChoice states render
 * those frames and decide when to move on, while SendKey turns Enter and arrow keys into state
 * changes and choice jumps. DrawCharacters redraws the two seat portraits every thirteenth frame,
 * and when no node remains the program sets result 0, clears the dialogue facts and stops.
 */
using StepBack.EntityTemplateFactory;
namespace StepBack.ActionFactories.Microprograms
{
    using StepBack.Assets;
    using StepBack.Game.Characters;
    using StepBack.Models;
    using StepBack.Rendering;
    using StepBack.Rendering.ConsoleControls;
    using StepBack.Rendering.Midi;
    using StepBack.Rendering.Sound;
    using StepBack.Rendering.Voice;
    using StepBack.WorldEmulator;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class MP_Dialogue : FullscreenMicroprogram
    {
        /// <summary>
        /// Cleared on End, or when the execution context already holds a result; while false,
        /// ProcessFrame only returns the layer.
        /// </summary>
        private bool _isExecuting = false;
        public override bool isExecuting { get { return _isExecuting; } }

        /// <summary>
        /// Context saved in Init; SetupNode and the End state use it for facts, triggers, the
        /// control entity's area and the result value.
        /// </summary>
        private OperationContext ocx = null;
        private ScenePackage scene = null;
        private Raster localRaster = null;
        /// <summary>
        /// Every draw call writes into this layer, and ProcessFrame returns its raster.
        /// </summary>
        private CharLayer WorkLayer = null;
        /// <summary>
        /// Counts ProcessFrame calls while executing and times everything: frames 0 to 8 draw the
        /// bars, the state machine runs from 9, and portraits redraw on multiples of 13 above 9.
        /// </summary>
        private int executionCount = 0;
        private Dialogue dialogue = null;
        /// <summary>
        /// Pending jump label handed to GetNextNode; it is set by a node with a single GOTO, an IF
        /// match or a chosen option, and cleared after each use.
        /// </summary>
        private string? GOTO = null;

        private string text = null;
        private ConsoleTextPanel ctpEmpty = null;
        private ConsoleTextPanel ctpAnimation = null;
        private char[][] ctp_emptyRaster = null;
        /// <summary>
        /// One entry per typewriter step: the panel raster, and a string passed to
        /// SfxLogic.TextSound while that step plays.
        /// </summary>
        private List<(char[][], string)> ctp_animatedRasters = null;
        private int textAnimationLength = 0;
        /// <summary>
        /// Frames since the current node was set up; it is compared with the frame count to finish
        /// typing and to time WAIT.
        /// </summary>
        private int textAnimationFrame = 0;
        /// <summary>
        /// Starting at Start makes the first state-machine frame call SetupNode.
        /// </summary>
        private DialogueState state = DialogueState.Start;

        /// <summary>
        /// Portrait inset from the sides and the top; the text panel also starts at spaceFromEdge
        /// and is 2 * spaceFromEdge narrower than the box.
        /// </summary>
        private int spaceFromEdge = 12, spaceFromTop = 4;
        private System.Drawing.Size profileSize = Globals.Uniques.ProfileGlyphSize;
        private WorldEntity seat1 = null, seat2 = null;
        /// <summary>
        /// Expression names passed to EntityAvatar.GetGlyph; the NULL keyword sets them back to
        /// null.
        /// </summary>
        private string seat1_expression = null, seat2_expression = null;
        private bool ShowSeat1 = false, ShowSeat2 = false;

        /// <summary>
        /// Set by SPEAKER and EXPRESSION directives; the next portrait redraw restores the
        /// background first and then clears the flag.
        /// </summary>
        private bool RequestFullDraw = false;
        /// <summary>
        /// Index of the highlighted choice; reset to 0 for each node and wrapped by the arrow keys.
        /// </summary>
        private int selectPos = 0;

        (ConsoleColor[][], ConsoleColor[][]) colorSnapshot;
        char[][] frameSnapshot;

        /// <summary>
        /// Must run before ProcessFrame, because it builds the layer, the snapshots and the
        /// Dialogue that every other method reads.
        /// </summary>
        public override void Init(OperationContext _ocx, ScenePackage pck)
        {
            ocx = _ocx;
            scene = pck;
            _isExecuting = true;

            localRaster = new Raster(boxSizeX, boxSizeY);
            WorkLayer = localRaster.AddNewLayer<CharLayer>();
            WorkLayer.SetTransparent();

            // Captured before this overlay has drawn anything, so the snapshots hold the screen it
            // covers.
            colorSnapshot = ColorGrid.GetColorBackup(false);
            frameSnapshot = Globals.raster.GetRaster();

            // The built-in script plays only when the context has no payload. Its keys match the
            // node fields SetupNode reads, and its choice node lists CHOICE and GOTO lines in
            // pairs, which SendKey relies on when it indexes GOTO by the choice position.
            text = ocx.ctx_Payload == null ? @"
-- Start node, we setup music and speakers
-- This is a comment
MUSIC:STOP
SEAT1:Simon
SEAT2:Stan
========================
SPEAKER:SEAT1 -- Simon
TEXT: 
WAIT:5
========================
SPEAKER:SEAT1 -- Simon
TEXT:- Attempting to reach the Outsiders Den -
SFX:TextQuad
WAIT:50
========================
SPEAKER:SEAT1 -- Simon
TEXT: 
WAIT:5
========================
SPEAKER:BOTH
TEXT:- Stan has connected -
SFX:Text_Notify
WAIT:30
========================
SPEAKER:BOTH
TEXT: 
WAIT:20
========================
SPEAKER:BOTH
MUSIC:CityLimits
BLOOP:Stan
TEXT:Whoa, did you hear that? Who is this?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:This is Simon, I've had to escape from the city.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:You call is coming from the Backhouse, how did you... Are you okay Simon? What happenned over there?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:Stan, the StepGate blew up to pieces! I left the city through a crack in the wall, I'm stuck out here.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TEXT:This is terrible, Simon. My scanners are showing a lot of bad data all over the world. Can you get back to the city?
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TEXT:I don't think so, the wall has fixed itself.
WAIT
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TRIGGER:TRIGGER_DIALOGUE_Glitch2
TEXT:Auto-repair kicked in huh.. And these are Portal hours so the city door is most likely still closed.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TRIGGER:TRIGGER_DIALOGUE_Glitch4
TEXT:You're probably right.
WAIT:50
========================
SPEAKER:SEAT2 -- Stan
BLOOP:Stan
TRIGGER:TRIGGER_DIALOGUE_Glitch16
TEXT:Simon, yoÜ must fin╣ yourr £Γ   way to theOutsssssÿà den. We ar¥ e locted south fr   om theci⌐  ty enrance.
WAIT
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TRIGGER:TRIGGER_DIALOGUE_Glitch32
TEXT:Uhhh, you're breaking up.
WAIT:50
========================
SPEAKER:SEAT1 -- Simon
BLOOP:Simon
TRIGGER:TRIGGER_DIALOGUE_Glitch0
TEXT:- MP_Dialogue failure
WAIT:5
GOTO:SEQ_END
========================
MUSIC:WA1
SPEAKER:BOTH
EXPRESSION_SEAT1:NULL
EXPRESSION_SEAT2:NULL
TEXT:Here, this is a choice node
LABEL:CHOICE_LABEL
CHOICE:YES -- Prompts the user to select something
GOTO:SAID_YES
CHOICE:NO -- Prompts the user to select something
GOTO:SAID_NO
CHOICE:HELP -- Prompts the user to select something
GOTO:WANTS_HELP
CHOICE:OK BYE -- Prompts the user to select something
GOTO:SEQ_END
========================
-- Simon - congratulates the amazing outcome
LABEL:SAID_YES
SPEAKER:SEAT1
EXPRESSION_SEAT1:HAPPY
TEXT:Amazing! this is great!
WAIT -- Wait for user input
GOTO:CHOICE_LABEL
========================
-- Simon - Something else that could happen
LABEL:SAID_NO
SPEAKER:SEAT1
EXPRESSION_SEAT1:CONFUSED
TEXT:Awwww, that sucks
WAIT
GOTO:CHOICE_LABEL
========================
--  Stan - We give extra help or something
LABEL:WANTS_HELP
SPEAKER:SEAT2
EXPRESSION_SEAT2:DELIGHTED
-- This will go back to the choice label so you can try another option
TEXT:Sorry nothing
-- RNDSTR:Mainline_Stan_HelpSomething
WAIT
GOTO:CHOICE_LABEL
========================
-- End node, Will exit dialogue
LABEL:SEQ_END
":
ocx.ctx_Payload.ToString();

            // Dialogue holds the parsed nodes and the current node; SetupNode advances it through
            // GetNextNode.
            dialogue = new Dialogue(text);

            // Plays the opening sound once, when the dialogue is set up.
            SfxLogic.FireSfx("CoreOpenMenu", null);
        }

        public MP_Dialogue() { }

        /// <summary>
        /// Blanks one full-width row black on white at row executionCount; it is called on frames 0
        /// and 1, so rows 0 and 1 form the top bar.
        /// </summary>
        private void TopBar()
        {
            int y = executionCount;
            ColorGrid.ColorizeRegion(0, y, boxSizeX, 1, ConsoleColor.Black, ConsoleColor.White);
            for (int x = 0; x < boxSizeX; x++)
            {
                WorkLayer.WriteChar(' ', x, y);
            }
        }

        /// <summary>
        /// Blanks two rows per call, growing upward from the bottom. Frame 0 clears rows boxSizeY-1
        /// and boxSizeY-2, frame 3 clears boxSizeY-7 and boxSizeY-8, and after frames 0 to 8 the
        /// bottom 18 rows are clear.
        /// </summary>
        private void BottomBar()
        {
            int runningLines = executionCount * 2;
            ColorGrid.ColorizeRegion(0, boxSizeY - 1 - (runningLines + 0), boxSizeX, 1, ConsoleColor.Black, ConsoleColor.White);
            ColorGrid.ColorizeRegion(0, boxSizeY - 1 - (runningLines + 1), boxSizeX, 1, ConsoleColor.Black, ConsoleColor.White);
            for (int x = 0; x < boxSizeX; x++)
            {
                WorkLayer.WriteChar(' ', x, boxSizeY - 1 - (runningLines + 0));
                WorkLayer.WriteChar(' ', x, boxSizeY - 1 - (runningLines + 1));
            }
        }

        /// <summary>
        /// Recolors row 1, works out each visible seat's colors from its element, and hands both
        /// pairs to DrawProfiles; a seat that gets no colors is not drawn there.
        /// </summary>
        private void DrawCharacters()
        {
            ColorGrid.ColorizeRegion(0, 1, boxSizeX, 1, ConsoleColor.Black, ConsoleColor.White);
            (ConsoleColor, ConsoleColor)? colorSeat1 = null;
            (ConsoleColor, ConsoleColor)? colorSeat2 = null;
            if (seat1 != null && ShowSeat1)
            {
                // The seat is rebuilt from its template on every redraw, so the portrait and
                // element come from the template; a name that no template has keeps its entity.
                seat1 = TemplateFactory.Templates.TryGetValue(seat1.GetName(), out var template1) ? new WorldEntity(template1) : seat1;
                // The element selects the pair of console colors that DrawProfiles paints over
                // every filled cell of this portrait.
                colorSeat1 = ColorLogic.GetBattleSceneCharacterColors(seat1.GetElement());
            }
            if (seat2 != null && ShowSeat2)
            {
                seat2 = TemplateFactory.Templates.TryGetValue(seat2.GetName(), out var template2) ? new WorldEntity(template2) : seat2;
                colorSeat2 = ColorLogic.GetBattleSceneCharacterColors(seat2.GetElement());
            }
            DrawProfiles(seat1, seat2, ref colorSeat1, ref colorSeat2);
        }

        /// <summary>
        /// Draws each visible seat in three passes: a shadow shifted one column away from the
        /// centre, the glyph, then the seat colors over every filled cell, followed by the name
        /// under the portrait. A '¶' cell counts as empty and is skipped by the shadow and color
        /// passes. Colors are reapplied after the shadow, so black on white remains only on shifted
        /// cells the figure does not cover.
        /// </summary>
        private void DrawProfiles(WorldEntity entity1, WorldEntity entity2, ref (ConsoleColor, ConsoleColor)? colorSeat1, ref (ConsoleColor, ConsoleColor)? colorSeat2)
        {
            // Seat 1 sits at the left inset (spaceFromEdge, spaceFromTop), with its shadow one
            // column to the left.
            if (colorSeat1.HasValue && ShowSeat1)
            {
                Glyph g1 = EntityAvatar.GetGlyph(seat1, DisplayLevel.PROFILE, seat1_expression);
                for (int y = 0; y < profileSize.Height; y++)
                {
                    for (int x = 0; x < profileSize.Width; x++)
                    {
                        if (g1.charArrays[y][x] != '¶')
                        {

                            int locX = x + spaceFromEdge;
                            int locY = y + spaceFromTop;
                            shadowDropper(locX, locY, -1, ref colorSeat1, ref colorSeat2);
                        }

                    }
                }
                WorkLayer.DrawGlyph(g1, spaceFromEdge, spaceFromTop);
                for (int y = 0; y < profileSize.Height; y++)
                {
                    for (int x = 0; x < profileSize.Width; x++)
                    {
                        if (g1.charArrays[y][x] != '¶')
                        {
                            ColorGrid.ColorizeRegion(x + spaceFromEdge, y + spaceFromTop, colorSeat1?.Item1, colorSeat1?.Item2);
                        }
                    }
                }
                WorkLayer.WriteLine(seat1.GetName(), spaceFromEdge, spaceFromTop + profileSize.Height);
            }
            // Tests the seat itself instead of colorSeat2, but DrawCharacters sets colorSeat2
            // under this same condition, so both seats follow matching rules.
            if (seat2 != null && ShowSeat2)
            {
                Glyph g1 = EntityAvatar.GetGlyph(seat2, DisplayLevel.PROFILE, seat2_expression);
                // Friendly characters in seat 2 are mirrored; other sides keep the glyph as drawn.
                if (seat2.CharacterIdentity != null && seat2.CharacterIdentity.Side ==CharacterSide.FRIENDLY)
                    g1.FlipHorizontally();
                for (int y = 0; y < profileSize.Height; y++)
                {
                    for (int x = 0; x < profileSize.Width; x++)
                    {
                        if (g1.charArrays[y][x] != '¶')
                        {

                            // Seat 2 is right-aligned: it starts profileSize.Width + spaceFromEdge
                            // columns from the right edge, and its shadow drifts one column to the
                            // right.
                            int locX = x + (boxSizeX - (profileSize.Width + spaceFromEdge));
                            int locY = y + spaceFromTop;
                            shadowDropper(locX, locY, 1, ref colorSeat1, ref colorSeat2);
                        }
                    }
                }
                WorkLayer.DrawGlyph(g1, boxSizeX - (profileSize.Width + spaceFromEdge), spaceFromTop);

                for (int y = 0; y < profileSize.Height; y++)
                {
                    for (int x = 0; x < profileSize.Width; x++)
                    {
                        if (g1.charArrays[y][x] != '¶')
                        {

                            ColorGrid.ColorizeRegion(x + (boxSizeX - (profileSize.Width + spaceFromEdge)), y + spaceFromTop, colorSeat2?.Item1, colorSeat2?.Item2);
                        }
                    }
                }
                // Left-padding to 20 makes the name end 20 columns after the portrait's left edge,
                // on the side nearer the screen edge.
                WorkLayer.WriteLine(seat2.GetName().PadLeft(20, ' '), boxSizeX - (profileSize.Width + spaceFromEdge), spaceFromTop + profileSize.Height);
            }
        }

        /// <summary>
        /// Blanks the cell shadowDrift columns away from (x, y) and paints it black on white.
        /// </summary>
        private void shadowDropper(int x, int y, int shadowDrift, ref (ConsoleColor, ConsoleColor)? colorSeat1, ref (ConsoleColor, ConsoleColor)? colorSeat2)
        {
            WorkLayer.WriteChar(' ', x + shadowDrift, y);

            ColorGrid.ColorizeRegion(x + shadowDrift, y, ConsoleColor.Black, ConsoleColor.White);
        }

        /// <summary>
        /// Moves to the next node and applies it, called from the Start state. It resolves the jump
        /// target, lets GetNextNode pick the node, switches to End on null, and otherwise runs the
        /// node's directives in a fixed order before preparing its text. A GOTO set here by IF only
        /// takes effect when the following SetupNode reads that single target.
        /// </summary>
        public void SetupNode()
        {
            selectPos = 0;
            // if theres a fast fwd, we need to de that once it reaches, as it reaches a dialogue node
            if (dialogue.currentNode != null)
                if (dialogue.currentNode.GOTO != null && dialogue.currentNode.GOTO.Count == 1)
                    GOTO = dialogue.currentNode.GOTO.First();

            // A node with several GOTO entries, such as a choice node, is not read above, so the
            // label SendKey stored for the chosen option survives to this call.
            DialogueNode node = dialogue.GetNextNode(GOTO);
            GOTO = null;// reset goto'
            if (node == null)
            {
                state = DialogueState.End;
                return;
            }
            else
            {
                state = DialogueState.Playing;

                // STOP, in any letter case, stops the music; any other value is played as a track
                // name.
                if (node.MUSIC != null)
                {
                    if (node.MUSIC.ToUpper() == "STOP")
                        MusicLogic.StopMusic();
                    else
                        MusicLogic.PlayMusic(node.MUSIC);
                }
                if (node.SFX != null)
                {
                    SfxLogic.FireSfx(node.SFX, null);
                }
                // The first TEXT entry goes to FireVoice and is removed only if another entry
                // remains, so a single-entry TEXT is both voiced and shown.
                if (node.VOICE != null)
                {
                    VoiceLogic.FireVoice(node.TEXT.First(), node.VOICE);
                    if (node.TEXT.Count > 1)
                        node.TEXT.RemoveAt(0);
                }
                // Every node resets the bloop, so a bloop lasts only as long as the node that
                // names it.
                if (node.BLOOP != null)
                {
                    BloopLogic.SetCurrentBloop(node.BLOOP);
                }
                else
                {
                    BloopLogic.SetCurrentBloop(null);
                }
                // Each SET entry is name=value, stored with the trimmed, uppercased name under the
                // dialogue namespace; for example "met = yes" stores "yes" under
                // FactsManager.DIALOGUE + "_MET".
                if (node.SET != null)
                {
                    foreach (var sf in node.SET)
                    {
                        var ss = sf.Split('=');
                        FactsManager.Set(FactsManager.DIALOGUE + "_" + ss[0].Trim().ToUpper(), ss[1].Trim(), ocx.ctx_Rationale);
                    }
                }
                // A trigger name with no action yields null and is skipped.
                if (node.TRIGGER != null)
                {
                    Action<OperationContext> action = ActionFactory.FetchTriggerEntityAction(node.TRIGGER);
                    action?.Invoke(ocx);
                }
                // Conditions are tried in order, and the first true one turns this node's GOTO
                // into its matching THEN label. Operators are tested as !=, ==, =, <=, >=, <, >,
                // so two-character operators win over their one-character parts; "GOLD>=3"
                // contains '=' but skips the '=' branch and reaches >=. Numeric comparisons are
                // false unless both sides parse as integers.
                if (node.IF != null)
                {
                    foreach (string @if in node.IF)
                    {
                        bool result = false;
                        if (@if == null)
                        {
                            // A null entry matches unconditionally.
                            result = true;
                        }
                        else if (@if.Contains("!="))
                        {
                            string[] split = @if.Split("!=");
                            string varnam = split[0].Trim().ToUpper();
                            string a = GetFact(varnam);
                            string b = split[1].Trim();

                            if (a != b)
                                result = true;
                        }
                        else if (@if.Contains("=="))
                        {
                            string[] split = @if.Split("==");
                            string varnam = split[0].Trim().ToUpper();
                            string a = GetFact(varnam);
                            string b = split[1].Trim();

                            if (a == b)
                                result = true;
                        }
                        else if (@if.Contains("=") && !@if.Contains("<=") && !@if.Contains(">="))
                        {
                            // A single '=' compares as text, the same as '=='.
                            string[] split = @if.Split("=");
                            string varnam = split[0].Trim().ToUpper();
                            string a = GetFact(varnam);
                            string b = split[1].Trim();

                            if (a == b)
                                result = true;
                        }
                        else if (@if.Contains("<="))
                        {
                            string[] split = @if.Split("<=");
                            string varnam = split[0].Trim().ToUpper();
                            string a = GetFact(varnam);
                            string b = split[1].Trim();

                            if (int.TryParse(a, out int _a))
                                if (int.TryParse(b, out int _b))
                                    if (_a <= _b)
                                        result = true;

                        }
                        else if (@if.Contains(">="))
                        {
                            string[] split = @if.Split(">=");
                            string varnam = split[0].Trim().ToUpper();
                            string a = GetFact(varnam);
                            string b = split[1].Trim();

                            if (int.TryParse(a, out int _a))
                                if (int.TryParse(b, out int _b))
                                    if (_a >= _b)
                                        result = true;
                        }
                        else if (@if.Contains("<"))
                        {
                            string[] split = @if.Split("<");
                            string varnam = split[0].Trim().ToUpper();
                            string a = GetFact(varnam);
                            string b = split[1].Trim();

                            if (int.TryParse(a, out int _a))
                                if (int.TryParse(b, out int _b))
                                    if (_a < _b)
                                        result = true;
                        }
                        else if (@if.Contains(">"))
                        {
                            string[] split = @if.Split(">");
                            string varnam = split[0].Trim().ToUpper();
                            string a = GetFact(varnam);
                            string b = split[1].Trim();

                            if (int.TryParse(a, out int _a))
                                if (int.TryParse(b, out int _b))
                                    if (_a > _b)
                                        result = true;
                        }
                        else
                        {
                            // With no operator, the condition is true when the fact exists, that
                            // is, when Get returns non-null.
                            string varnam = @if.Trim().ToUpper();
                            string a = GetFact(varnam);

                            if (a != null)
                                result = true;
                        }

                        // Names containing '_' are read as namespace then name, using the first
                        // two segments; other names use the dialogue namespace. "QUEST_DONE" reads
                        // QUEST + "_DONE", while "MET" reads FactsManager.DIALOGUE + "_MET".
                        string GetFact(string varnam)
                        {
                            string space = FactsManager.DIALOGUE;
                            if (varnam.Contains("_"))
                            {
                                var splvn = varnam.Split("_");
                                space = splvn[0];
                                varnam = splvn[1];
                            }

                            return FactsManager.Get(space + "_" + varnam, ocx.ctx_Rationale);
                        }

                        if (result)
                        {
                            // IndexOf returns the first entry equal to this condition, so THEN is
                            // read in parallel with IF, and identical conditions all map to the
                            // first one's THEN.
                            var dix = node.IF.IndexOf(@if);
                            node.GOTO = new List<string> { node.THEN[dix] };
                            break;
                        }

                    }

                }

                // The seat is found in this order: a friendly party member with the name in any
                // letter case, then an entity in the control entity's current area, then a
                // template keyed by the exact name, and last a Chester-based character renamed to
                // the seat name, made neutral and friendly.
                if (node.SEAT1 != null)
                {
                    Models.CharacterEnemy seat1_char = CharacterTemplates.Chester as Models.CharacterEnemy;
                    seat1_char.Carry.Element = Element.Neutral;
                    seat1_char.Side = CharacterSide.FRIENDLY;
                    seat1_char.Name = node.SEAT1;

                    var __ent = ocx.ctx_Rationale.GameCtx.FriendlyParty.FirstOrDefault(it => it != null && it.GetName().ToUpper() == node.SEAT1.ToUpper());
                    if (__ent == null)
                    {
                        WorldEntity cid = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                        LocalArea area = ocx.ctx_Rationale.State.GetArea(cid.Location);
                        __ent = area.entities.SelectMany(row => row).FirstOrDefault(it => it != null && it.GetName().ToUpper() == node.SEAT1.ToUpper());
                        if (__ent == null)
                        {
                            if (TemplateFactory.Templates.TryGetValue(node.SEAT1, out WorldBaseEntity bent))
                                __ent = new WorldEntity(bent);
                        }
                    }

                    seat1 = __ent ?? new WorldEntity(seat1_char);
                }
                // Same lookup order as seat 1.
                if (node.SEAT2 != null)
                {
                    Models.CharacterEnemy seat2_char = CharacterTemplates.Chester as Models.CharacterEnemy;
                    seat2_char.Carry.Element = Element.Neutral;
                    seat2_char.Side = CharacterSide.FRIENDLY;
                    seat2_char.Name = node.SEAT2;

                    var __ent = ocx.ctx_Rationale.GameCtx.FriendlyParty.FirstOrDefault(it => it != null && it.GetName().ToUpper() == node.SEAT2.ToUpper());
                    if (__ent == null)
                    {
                        WorldEntity cid = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                        LocalArea area = ocx.ctx_Rationale.State.GetArea(cid.Location);
                        __ent = area.entities.SelectMany(row => row).FirstOrDefault(it => it != null && it.GetName().ToUpper() == node.SEAT2.ToUpper());
                        if (__ent == null)
                        {
                            if (TemplateFactory.Templates.TryGetValue(node.SEAT2, out WorldBaseEntity bent))
                                __ent = new WorldEntity(bent);
                        }
                    }

                    seat2 = __ent ?? new WorldEntity(seat2_char);
                }
                // Only the exact values SEAT1, SEAT2, BOTH and NONE change visibility, but any
                // SPEAKER value requests a full redraw.
                if (node.SPEAKER != null)
                {
                    RequestFullDraw = true;
                    if (node.SPEAKER == "SEAT1")
                    {
                        ShowSeat1 = true;
                        ShowSeat2 = false;
                    }
                    if (node.SPEAKER == "SEAT2")
                    {
                        ShowSeat1 = false;
                        ShowSeat2 = true;
                    }
                    if (node.SPEAKER == "BOTH")
                    {
                        ShowSeat1 = true;
                        ShowSeat2 = true;
                    }
                    if (node.SPEAKER == "NONE")
                    {
                        ShowSeat1 = false;
                        ShowSeat2 = false;
                    }
                }
                // NULL, in any letter case, clears the expression.
                if (node.EXPRESSION_SEAT1 != null)
                {
                    RequestFullDraw = true;
                    if (node.EXPRESSION_SEAT1.ToUpper() == "NULL")
                        seat1_expression = null;
                    else
                        seat1_expression = node.EXPRESSION_SEAT1;
                }
                if (node.EXPRESSION_SEAT2 != null)
                {
                    RequestFullDraw = true;
                    if (node.EXPRESSION_SEAT2.ToUpper() == "NULL")
                        seat2_expression = null;
                    else
                        seat2_expression = node.EXPRESSION_SEAT2;
                }
                // A node with neither text nor choices goes straight back to Start, so the next
                // frame sets up the following node.
                if (node.TEXT == null && node.CHOICE == null)
                {
                    state = DialogueState.Start;
                }
                else
                {
                    // The panel is the box width minus both insets and 5 rows high, with unused
                    // cells padded with '¶'.
                    int w = boxSizeX - (spaceFromEdge * 2), h = 5;
                    string rawText = dialogue.currentNode.GetText();
                    rawText = RNDSTR.ApplySTY(rawText);
                    ctpEmpty = new ConsoleTextPanel(w, h, "", padChar: '¶', fps: 0, typeWriter: false);
                    // The typewriter panel yields one raster per typing step; the count becomes
                    // textAnimationLength, and the frame index restarts at 0.
                    ctpAnimation = new ConsoleTextPanel(w, h, rawText, padChar: '¶', fps: 0, typeWriter: true);
                    ctp_emptyRaster = ctpEmpty.GetRaster();
                    ctp_animatedRasters = ctpAnimation.GetRasters(false);
                    textAnimationLength = ctp_animatedRasters.Count;
                    textAnimationFrame = 0;
                }
            }
        }
        /// <summary>
        /// Advances the overlay by one frame and returns the work layer's raster. Frames 0 and 1
        /// draw the top bar and frames 0 to 8 the bottom bar. From frame 9 one state-machine step
        /// runs per frame, and frames 13, 26, 39 and so on redraw the portraits.
        /// </summary>
        public override char[][] ProcessFrame(OperationContext ocx, ScenePackage pck)
        {
            // A result already present in the execution context stops the program before anything
            // is drawn.
            if (isExecuting && ocx.ctx_ExecutionContext.result.HasValue)
            {
                _isExecuting = false;
                ProcessResult();
                return WorkLayer.GetRaster();
            }

            if (isExecuting)
            {
                if (executionCount < 2)
                {
                    TopBar();
                }
                if (executionCount < 9)
                {
                    BottomBar();
                }
                // The first frame passing both tests is 13 (13 > 9 and 13 % 13 == 0), then every
                // 13th frame after it.
                if (executionCount > 9 & executionCount % 13 == 0)
                {
                    if (RequestFullDraw)
                    {
                        RequestFullDraw = false;
                        for (int y = 0; y < boxSizeY; y++)
                        {
                            for (int x = 0; x < boxSizeX; x++)
                            {
                                // Rows 2 to 10 get back the Init snapshot; every other row is
                                // blanked black on white, wiping old portraits and text.
                                if (y >= 2 && y < 11)
                                {
                                    WorkLayer.WriteChar(frameSnapshot[y][x], x, y);
                                    ColorGrid.ColorizeRegion(x, y, colorSnapshot.Item1[y][x], colorSnapshot.Item2[y][x]);
                                }
                                else
                                {
                                    WorkLayer.WriteChar(' ', x, y);
                                    ColorGrid.ColorizeRegion(x, y, ConsoleColor.Black, ConsoleColor.White);
                                }
                            }

                        }
                    }
                    DrawCharacters();

                }

                int speedEval = executionCount;
                int lineEval = spaceFromEdge;
                // Text starts three rows below the portrait bottom at column spaceFromEdge, and
                // prompts and choices go 8 rows lower.
                int lineEval_Y = spaceFromTop + 3 + profileSize.Height;
                if (speedEval >= 9)
                {
                    switch (state)
                    {
                        // Sets result 0 before ProcessResult so that call sees the final value,
                        // then clears the dialogue fact namespace so SET values end with the
                        // conversation.
                        case DialogueState.End:
                            BloopLogic.SetCurrentBloop(null);
                            ocx.ctx_ExecutionContext.result = 0;
                            _isExecuting = false;
                            ProcessResult();
                            FactsManager.DeleteNamespace(FactsManager.DIALOGUE, ocx.ctx_Rationale);
                            SfxLogic.FireSfx("Text_Item", null);
                            MusicLogic.UpdateMusic(ocx.ctx_Rationale, false);
                            break;
                        case DialogueState.Start:
                            SetupNode();
                            break;
                        // Keeps redrawing the last typed frame and a '>' prompt until Enter
                        // switches to Start.
                        case DialogueState.Waiting:
                            int wloc1 = textAnimationFrame;
                            if (wloc1 >= ctp_animatedRasters.Count)
                                wloc1 = ctp_animatedRasters.Count - 1;
                            var waitFrame = ctp_animatedRasters[wloc1].Item1;
                            if (waitFrame != null)
                                WorkLayer.WriteText(waitFrame, lineEval, lineEval_Y);
                            WorkLayer.WriteText(">", lineEval + 2, lineEval_Y + 8);
                            break;
                        case DialogueState.WaitingChoice:
                            int wloc2 = textAnimationFrame;
                            if (wloc2 >= ctp_animatedRasters.Count)
                                wloc2 = ctp_animatedRasters.Count - 1;
                            var waitFrame2 = ctp_animatedRasters[wloc2].Item1;
                            if (waitFrame2 != null)
                                WorkLayer.WriteText(waitFrame2, lineEval, lineEval_Y);
                            // Each choice takes a 32-column slot: choice 0 at lineEval+2, choice 1
                            // at lineEval+34, and so on, padded to 30 characters with '>' before
                            // the selected one.
                            var choices = dialogue.currentNode.CHOICE;
                            for (int i = 0; i < choices.Count; i++)
                            {
                                string choice = choices[i];
                                string chotxt = ((selectPos == i ? ">" : " ") + " " + choice).PadRight(30, ' ');
                                WorkLayer.WriteText(chotxt, lineEval + 2 + 32 * i, lineEval_Y + 8);
                            }
                            break;
                        case DialogueState.Playing:
                            int wloc3 = textAnimationFrame;
                            if (wloc3 >= ctp_animatedRasters.Count)
                                wloc3 = ctp_animatedRasters.Count - 1;
                            // With no typing frames wloc3 becomes -1, and the blank panel is drawn
                            // instead.
                            var animFrame = wloc3 < 0 ? ctp_emptyRaster : ctp_animatedRasters[wloc3].Item1;
                            if (animFrame != null)
                                WorkLayer.WriteText(animFrame, lineEval, lineEval_Y);


                            if (textAnimationFrame < ctp_animatedRasters.Count)
                            {
                                // Each typing frame passes its own string to TextSound.
                                SfxLogic.TextSound(ctp_animatedRasters[wloc3].Item2);
                            }
                            else
                            {
                                // After the last frame, choices wait for a pick, no WAIT moves on,
                                // WAIT -1 waits for Enter, and a number waits that many extra
                                // frames. With 10 frames and WAIT:5, wloc3 stays at 9, so the node
                                // moves on when textAnimationFrame reaches 15.
                                var node = dialogue.currentNode;
                                if (node.CHOICE != null)
                                {
                                    state = DialogueState.WaitingChoice;
                                }
                                else if (node.WAIT == null)
                                {
                                    state = DialogueState.Start;
                                }
                                else if (node.WAIT == -1)
                                {
                                    state = DialogueState.Waiting;
                                }
                                else
                                {
                                    int w = node.WAIT.Value;
                                    if (wloc3 + w < textAnimationFrame)
                                    {
                                        state = DialogueState.Start;
                                    }
                                }
                            }
                            break;
                    }
                    // Runs after every state, including Start; because SetupNode has just reset it
                    // to 0, the first Playing frame of a node reads index 1.
                    textAnimationFrame++;

                }

                // Input is read and cleared every frame, even during the opening bars, where the
                // state is Start and no key has an effect.
                SendKey(scene);
                executionCount++;
            }

            return WorkLayer.GetRaster();
        }
        /// <summary>
        /// Only Enter and the left and right arrows act, and only in the Waiting and WaitingChoice
        /// states; every call ends by clearing fn_input so each key press is handled once.
        /// </summary>
        public override void SendKey(ScenePackage scene)
        {
            switch (scene.fn_input)
            {
                case ConsoleKey.Enter:
                    {
                        if (state == DialogueState.Waiting)
                        {
                            SfxLogic.FireSfx("Menu_Select", null);
                            state = DialogueState.Start;
                        }
                        else if (state == DialogueState.WaitingChoice)
                        {
                            SfxLogic.FireSfx("Menu_Select", null);
                            // GOTO is indexed by the choice position, so a choice node needs a
                            // GOTO entry for each CHOICE entry, paired by order.
                            var select = dialogue.currentNode.GOTO;
                            GOTO = select[selectPos];
                            state = DialogueState.Start;
                        }
                        break;
                    }
                case ConsoleKey.LeftArrow:
                    {
                        if (state == DialogueState.WaitingChoice)
                        {
                            // Left wraps from the first choice to the last, and Right wraps from
                            // the last to the first.
                            selectPos--;
                            var select = dialogue.currentNode.CHOICE;
                            if (selectPos < 0) selectPos = select.Count - 1;
                            SfxLogic.FireSfx("Menu_Move", null);
                        }
                        break;
                    }
                case ConsoleKey.RightArrow:
                    {
                        if (state == DialogueState.WaitingChoice)
                        {
                            selectPos++;
                            var select = dialogue.currentNode.CHOICE;
                            if (selectPos >= select.Count) selectPos = 0;
                            SfxLogic.FireSfx("Menu_Move", null);
                        }
                        break;
                    }
                case ConsoleKey.Backspace:
                    {
                        break;
                    }
                case ConsoleKey.UpArrow:
                    {
                        break;
                    }
                case ConsoleKey.DownArrow:
                    {
                        break;
                    }
            }
            scene.fn_input = null;
        }

        /// <summary>
        /// Cases 1 and 2 take no action, and the End state sets 0, so this returns without changes
        /// for the value set in this class.
        /// </summary>
        public override void ProcessResult()
        {
            switch (ocx.ctx_ExecutionContext.result)
            {
                case 1:
                    {
                        break;
                    }
                case 2:
                    {
                        break;
                    }
            }
        }
    }
}
