/*
 * Drives a core battle as a state machine whose nodes come from CoreBattleYaml, advancing one step
 * per call to TickCoreBattle. A round starts by choosing a random enemy stance and a still scene.
 * Each node's Type then picks a camera and animation, may set up a quick-time word, and names the
 * next node through CoreBattleYaml.Instance.CurrentNode. Result nodes set damage and pass through
 * FlowPreReturn, which picks a success or fail branch. FlowReturn checks for ROOT and the two
 * ending nodes, and recursive calls let several states run in one tick.
 */
using Newtonsoft.Json.Linq;
using StepBack.ActionFactories;
using StepBack.Game;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Runtime.InteropServices.ComTypes;
using static StepBack.Helpers.StaticExtensions;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// Stateless dispatcher: all battle progress lives in the CoreBattleContext passed in, in
    /// CoreBattleContext.Instance, in CoreBattleYaml.Instance.CurrentNode and in the static fields
    /// of SceneBackgroundActions.
    /// </summary>
    [SuppressMessage("Roslynator", "RCS1163:Unused parameter.", Justification = "<Pending>")]
    public static class CoreBattleWorkFlow
    {
        /// <summary>
        /// Advances the battle by one step based on context.State. FirstStart/NewRound and Flow
        /// return after their work, so the caller's next tick continues. FlowPreReturn and
        /// FlowReturn call this method again at once, so in one tick a result can resolve into its
        /// branch node, or ROOT can roll over into a new round. Exit and any other state match no
        /// case, so a call in those states does nothing.
        /// </summary>
        public static void TickCoreBattle( CoreBattleContext context)
        {
            // The routine processes just the first node
            switch (context.State)
            {
                case CoreBattleState.FirstStart:
                case CoreBattleState.NewRound:
                    if (context.State == CoreBattleState.NewRound)
                    {
                        // Only a new round waits on pending transitions and plays the reverse line
                        // wipe; the first start goes straight to the stance-select scene.
                        ActionFactory.WaitForTransitionQueue();
                        ActionFactory.RequestTransition(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_LineWipeScreenReverseShow" });
                    }
                    // Next(2) yields 0 or 1, so the enemy stance is whichever CoreBattleStance
                    // member has that value, each at even odds.
                    CoreBattleContext.Instance.EnemyStance = (CoreBattleStance)SB.Random.Next(2);
                    // The STILL camera also clears AllowedToCounter and IsCountering, so no
                    // counter state carries over into a new round.
                    SetupAnimationScene("STILL", "STILL",context);
                    ActionFactory.SetAnimatedForeground(new ScenePackage() { Raster = GameEngine.Foreground_SubRaster, Name = "SCENE_CoreBattleStanceSelect", ctx_rationale = null });
                    // No recursive call here, so the first node is only read on the following
                    // tick.
                    context.State = CoreBattleState.Flow;
                    break;
                case CoreBattleState.Flow:
                    {
                        // Looks up the node that CoreBattleYaml keeps for the current battle.
                        // Every branch reads Type and Animation, while Camera, Follow and the
                        // other keys are read only by the cases that need them.
                        var workingNode = CoreBattleYaml.Instance.GetNode(context);
                        var Type = (string)workingNode["Type"];
                        var Anim = (string)workingNode["Animation"];
                        // A Type not listed below matches no case, so State stays Flow and the
                        // same node is read again on every tick.
                        switch (Type)
                        {
                            case "Start":
                                {
                                    var Camera_Str = (string)workingNode["Camera"];
                                    var Follow_Str = (string)workingNode["Follow"];
                                    var Alt_Str = (string)workingNode["Alt"];
                                    SetupAnimationScene(Camera_Str, Anim,context);
                                    Rendering.Floaters.DisplayBanner("BATTLE START : " + context.PlayerStance.ToString().ToUpper() + " STANCE", priority: false);
                                    CoreBattleYaml.Instance.CurrentNode = Follow_Str;
                                    // When both sides chose the same stance, the Alt node may
                                    // replace Follow. The chance is higher near the end of the
                                    // fight bar.
                                    if (CoreBattleContext.Instance.EnemyStance == CoreBattleContext.Instance.PlayerStance)
                                    {
                                        int rnd = SB.Random.Next(100);
                                        // TicksLeft counts characters from the first '▓' to the
                                        // end of CurrentFight. For example, length 20 with '▓' at
                                        // index 15 gives 5. That is under 7, so the chance becomes
                                        // 80 in 100. With 10 left, the chance stays at 69 in 100
                                        // (rnd 0..68). If '▓' is absent, IndexOf returns -1 and
                                        // TicksLeft is Length + 1.
                                        int progressBar = CoreBattleContext.Instance.CurrentFight.IndexOf('▓');
                                        int TicksLeft = CoreBattleContext.Instance.CurrentFight.Length - progressBar;
                                        int addFree = 69;
                                        if (TicksLeft < 7) addFree = 80;
                                        if (rnd < addFree) CoreBattleYaml.Instance.CurrentNode = Alt_Str;
                                    }
                                }
                                // Flow nodes hand over to FlowReturn but do not recurse, so each
                                // tick processes one node.
                                context.State = CoreBattleState.FlowReturn;
                                break;
                            case "View":
                                {
                                    var Camera_Str = (string)workingNode["Camera"];
                                    var Follow_Str = (string)workingNode["Follow"];
                                    SetupAnimationScene(Camera_Str, Anim, context);
                                    CoreBattleYaml.Instance.CurrentNode = Follow_Str;
                                }
                                context.State = CoreBattleState.FlowReturn;
                                break;
                            case "QTE":
                                {
                                    var Camera_Str = (string)workingNode["Camera"];
                                    var Follow_Str = (string)workingNode["Follow"];

                                    string QTEs = (string)workingNode["QTE"];
                                    // The QTE entry is a space-separated list, and PickOne selects
                                    // the word the player must answer for this node.
                                    var QTE_Strs = QTEs.Split(' ');
                                    var QTE = QTE_Strs.PickOne();

                                    // insertFirst: false appends the wipe behind any queued
                                    // transitions instead of putting it at the front.
                                    ActionFactory.RequestTransition(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_LineWipeScreenReverseShow" }, insertFirst: false);
                                    SetupAnimationScene(Camera_Str, Anim, context);
                                    // Stores the chosen word and resets QTE_Success to false, so a
                                    // new success is needed before the next result node reads it.
                                    SetupQTE(QTE,context);
                                    CoreBattleYaml.Instance.CurrentNode = Follow_Str;
                                }
                                context.State = CoreBattleState.FlowReturn;
                                break;
                            case "Microprogram":
                                {
                                    var Camera_Str = (string)workingNode["Camera"];
                                    var Micro_Str = (string)workingNode["MP"];
                                    var Follow_Str = (string)workingNode["Follow"];
                                    SetupAnimationScene(Camera_Str, Anim, context);
                                    // Moves to the node named under MP instead of Follow.
                                    CoreBattleYaml.Instance.CurrentNode = Micro_Str;
                                }
                                context.State = CoreBattleState.FlowReturn;
                                break;
                            case "AttackResult":
                                {
                                    var Camera_Str = (string)workingNode["Camera"];
                                    context.ResultSide = CoreBattleSide.Player;
                                    // A player hit deals 4 on success and 0 on a miss. During a
                                    // counter, a nonzero hit gets 2 more, so 4 becomes 6 and a
                                    // miss stays 0.
                                    context.ResultDmg = context.QTE_Success ? 4 : 0;
                                    if (CoreBattleContext.Instance.IsCountering && context.ResultDmg != 0) context.ResultDmg += 2;
                                    // The pending queue is cleared before the result scene and the
                                    // stat transition are queued, so the stat display comes right
                                    // after this node.
                                    ActionFactory.ClearTransactionQueue();
                                    SetupAnimationScene(Camera_Str, Anim, context);
                                    ActionFactory.RequestTransition(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_ShowCoreBattleStat" }, false);
                                    CoreBattleContext.UpdateAudiovisualState();
                                    // CurrentNode is not changed here. FlowPreReturn reads this
                                    // same node again to pick its success or fail branch.
                                    context.State = CoreBattleState.FlowPreReturn;
                                }
                                break;
                            case "DefenseResult":
                                {
                                    var Camera_Str = (string)workingNode["Camera"];
                                    context.ResultSide = CoreBattleSide.Core;
                                    // Defense is the reverse of attack: a successful QTE takes 0
                                    // damage and a failed one takes 7, or 9 during a counter.
                                    context.ResultDmg = context.QTE_Success ? 0 : 7;
                                    if (CoreBattleContext.Instance.IsCountering && context.ResultDmg != 0) context.ResultDmg += 2;
                                    ActionFactory.ClearTransactionQueue();
                                    SetupAnimationScene(Camera_Str, Anim, context);
                                    ActionFactory.RequestTransition(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_ShowCoreBattleStat" }, false);
                                    CoreBattleContext.UpdateAudiovisualState();
                                    context.State = CoreBattleState.FlowPreReturn;
                                }
                                break;
                            case "Counter":
                                {
                                    var Camera_Str = (string)workingNode["Camera"];
                                    var Follow_Str = (string)workingNode["Follow"];
                                    var Counter_Str = (string)workingNode["Counter"];
                                    SetupAnimationScene(Camera_Str, Anim, context);
                                    // A counter is possible only when an earlier result granted
                                    // AllowedToCounter and the two stances differ. Otherwise play
                                    // continues at Follow.
                                    if (CoreBattleContext.Instance.AllowedToCounter && CoreBattleContext.Instance.PlayerStance != CoreBattleContext.Instance.EnemyStance)
                                    {
                                        CoreBattleContext.Instance.AllowedToCounter = false;
                                        CoreBattleContext.Instance.IsCountering = true;
                                        Rendering.Floaters.DisplayFastBanner("     COUNTER ATTACK      ");
                                        ActionFactory.WaitForTransitionQueue();
                                        CoreBattleYaml.Instance.CurrentNode = Counter_Str;
                                        context.State = CoreBattleState.FlowReturn;
                                    }
                                    else
                                    {
                                        CoreBattleYaml.Instance.CurrentNode = Follow_Str;
                                        context.State = CoreBattleState.FlowReturn;
                                    }
                                    // Clearing the flag in both branches makes the counter window
                                    // last for just one Counter node, whether it was used or not.
                                    CoreBattleContext.Instance.AllowedToCounter = false;
                                }
                                break;
                        }
                    }
                    break;
                // Reached on the tick after an AttackResult or DefenseResult node, which is still
                // the current node.
                case CoreBattleState.FlowPreReturn:
                    {
                        var workingNode = CoreBattleYaml.Instance.GetNode(context);
                        var Type = (string)workingNode["Type"];
                        if (Type == "AttackResult")
                        {
                            var ResultFail = (string)workingNode["ResultFail"];
                            var ResultBlock = (string)workingNode["ResultBlock"];
                            var ResultSuccess = (string)workingNode["ResultSuccess"];
                            // Each branch entry is a space-separated list of node names. One fail
                            // and one success name are picked, and QTE_Success decides which one
                            // becomes the next node.
                            var ResultFail_Strs = ResultFail.Split(' ');
                            var ResultBlock_Strs = ResultBlock.Split(' ');
                            var ResultSuccess_Strs = ResultSuccess.Split(' ');

                            var F1 = ResultFail_Strs.PickOne();
                            var S2 = ResultSuccess_Strs.PickOne();
                            if (context.QTE_Success)
                            {
                                CoreBattleYaml.Instance.CurrentNode = S2;
                                Rendering.Floaters.HeaderNotify($"Agent dealt {context.ResultDmg} Units to Target");
                            }
                            else
                            {
                                // EDIT 0.1.7 : PLAYER COUNTER ON MISS
                                if(!CoreBattleContext.Instance.IsCountering) CoreBattleContext.Instance.AllowedToCounter = true;

                                CoreBattleYaml.Instance.CurrentNode = F1;
                                Rendering.Floaters.HeaderNotify("Agent failed to hit Target");
                            }
                        }
                        if (Type == "DefenseResult")
                        {
                            var ResultFail = (string)workingNode["ResultFail"];
                            var ResultBlock = (string)workingNode["ResultBlock"];
                            var ResultSuccess = (string)workingNode["ResultSuccess"];
                            var ResultFail_Strs = ResultFail.Split(' ');
                            var ResultBlock_Strs = ResultBlock.Split(' ');
                            var ResultSuccess_Strs = ResultSuccess.Split(' ');

                            var F1 = ResultFail_Strs.PickOne();
                            var S2 = ResultSuccess_Strs.PickOne();
                            if (context.QTE_Success)
                            {
                                // For defense, the counter chance comes from a successful dodge
                                // rather than a miss, again only outside a counter.
                                if (!CoreBattleContext.Instance.IsCountering) CoreBattleContext.Instance.AllowedToCounter = true;

                                CoreBattleYaml.Instance.CurrentNode = S2;
                                Rendering.Floaters.HeaderNotify("Agent has avoided the Target's attack");
                            }
                            else
                            {
                                CoreBattleYaml.Instance.CurrentNode = F1;
                                Rendering.Floaters.HeaderNotify($"Target dealt {context.ResultDmg} Units to Agent");
                            }
                        }
                    }
                    // The branch node is set, so the recursive call lets FlowReturn check it for
                    // ROOT or an ending in this same tick.
                    context.State = CoreBattleState.FlowReturn;
                    TickCoreBattle(context);
                    break;
                case CoreBattleState.FlowReturn:
                    {
                        // EDIT 0.1.7 : Ending Nodes
                        if(CoreBattleYaml.Instance.CurrentNode == "ROOT")
                        {
                            // Resets QTE_Success so the previous round's result does not leak into
                            // the next one.
                            CoreBattleContext.Instance.QTE_Success = false;
                            Fight e = new Fight(CoreBattleContext.Instance.CurrentFight );
                            // playerCritical is tested first, so if both sides are critical the
                            // battle ends in defeat.
                            if (e.playerCritical)
                            {
                                CoreBattleYaml.Instance.CurrentNode = "END_DEFEAT";
                                // State stays FlowReturn, so the recursive call below runs the
                                // END_DEFEAT branch in this same tick.
                                context.State = CoreBattleState.FlowReturn;
                            }
                            else if (e.coreCritical)
                            {
                                CoreBattleYaml.Instance.CurrentNode = "END_VICTORY";
                                context.State = CoreBattleState.FlowReturn;
                            }
                            else
                            {
                                // The recursive call then runs the NewRound setup at once, which
                                // leaves State at Flow for the next tick.
                                context.State = CoreBattleState.NewRound;
                            }
                        }
                        else if (CoreBattleYaml.Instance.CurrentNode == "END_VICTORY")
                        {
                            // The teardown is queued rather than run now, so the scenes already
                            // queued can finish first. Appended with insertFirst: false, it clears
                            // both layers and fires the EndVictoryTrigger stored under the
                            // battle's ROOT node.
                            ActionFactory.AddCodeInTransitionQueue(() => {
                                ActionFactory.CurrentForeground = null;
                                ActionFactory.SetAnimatedForeground(null); ;
                                ActionFactory.CurrentBackground = null;
                                ActionFactory.SetAnimatedBackground(null);
                                ActionFactory.ExecuteTrigger(SB.Rationale, SB.Control, SB.Control, CoreBattleYaml.Instance.Battle["ROOT"]["EndVictoryTrigger"]);

                            },insertFirst: false);
                            // With Exit set, the recursive call below matches no case, and later
                            // ticks do nothing.
                            context.State = CoreBattleState.Exit;
                        }
                        else if (CoreBattleYaml.Instance.CurrentNode == "END_DEFEAT")
                        {
                            // Same queued teardown as victory, but firing EndDefeatTrigger from
                            // the ROOT node.
                            ActionFactory.AddCodeInTransitionQueue(() => {
                                ActionFactory.CurrentForeground = null;
                                ActionFactory.SetAnimatedForeground(null); ;
                                ActionFactory.CurrentBackground = null;
                                ActionFactory.SetAnimatedBackground(null);
                                ActionFactory.ExecuteTrigger(SB.Rationale, SB.Control, SB.Control, CoreBattleYaml.Instance.Battle["ROOT"]["EndDefeatTrigger"]);

                            }, insertFirst: false);
                            context.State = CoreBattleState.Exit;
                        }
                        else
                        {
                            // Any other node is processed right away by the recursive Flow call.
                            // That call sets FlowReturn and returns, ending the tick.
                            context.State = CoreBattleState.Flow;
                        }
                    }
                    TickCoreBattle(context);
                    break;
            }
        }

        /// <summary>
        /// Arms a quick-time event for the current node. The check that later sets QTE_Success to
        /// true is not in this class.
        /// </summary>
        private static void SetupQTE(string QTE, CoreBattleContext context)
        {
            context.QTE_Word = QTE;
            context.QTE_Success = false;
        }
        /// <summary>
        /// Turns a node's Camera keyword into SceneBackgroundActions settings: whether the
        /// animation loops and which camera index plays next. An unknown keyword leaves both
        /// settings as they were. In every case the animation name is stored at the end.
        /// </summary>
        private static void SetupAnimationScene( string Camera, string Animation, CoreBattleContext context)
        {
            switch (Camera)
            {
                case "MICROPROGRAM":
                    SceneBackgroundActions.DynamicAnimationLoop = true;
                    SceneBackgroundActions.NextCamera = 0;
                    break;
                case "STILL":
                    // STILL is the idle scene at the start of each round, so the counter flags are
                    // reset here.
                    CoreBattleContext.Instance.AllowedToCounter = false;
                    CoreBattleContext.Instance.IsCountering = false;

                    SceneBackgroundActions.DynamicAnimationLoop = true;
                    // While idle, the enemy stance selects the camera: 0 for Defend, 2 for the
                    // other stance.
                    SceneBackgroundActions.NextCamera = context.EnemyStance == CoreBattleStance.Defend ? 0 : 2;
                    break;
                case "ATTDEF":
                    SceneBackgroundActions.DynamicAnimationLoop = false;
                    SceneBackgroundActions.NextCamera = context.PlayerStance == CoreBattleStance.Attack ? 0 : 1;
                    break;
                case "RAND4":
                    SceneBackgroundActions.DynamicAnimationLoop = false;
                    // Next(0, 4) gives an index from 0 to 3.
                    SceneBackgroundActions.NextCamera = Globals.IntemporalRandom.Next(0, 4);
                    break;
                case "ONE":
                    SceneBackgroundActions.DynamicAnimationLoop = false;
                    SceneBackgroundActions.NextCamera = 0;
                    break;
                case "ATTRES2":
                    SceneBackgroundActions.DynamicAnimationLoop = false;
                    // The QTE result picks a pair of cameras and a random offset picks one of the
                    // pair. Success gives 0 or 1 and plays the slice sound; failure gives 2 or 3
                    // and plays the miss sound.
                    SceneBackgroundActions.NextCamera = (context.QTE_Success ? 0 : 2) + Globals.IntemporalRandom.Next(0, 2);
                    switch (SceneBackgroundActions.NextCamera)
                    {
                        case 0:
                        case 1:
                            Rendering.Sound.SfxLogic.FireSfx("CoreSlice");
                            break;
                        case 2:
                        case 3:
                            Rendering.Sound.SfxLogic.FireSfx("CoreMiss");
                            break;
                    }
                    break;
                case "DEFRES2":
                    SceneBackgroundActions.DynamicAnimationLoop = false;
                    // Same camera choice as ATTRES2, but with the sounds swapped: a successful
                    // defense plays the miss sound and a failed one plays the slice.
                    SceneBackgroundActions.NextCamera = (context.QTE_Success ? 0 : 2) + Globals.IntemporalRandom.Next(0, 2);
                    switch (SceneBackgroundActions.NextCamera)
                    {
                        case 0:
                        case 1:
                            Rendering.Sound.SfxLogic.FireSfx("CoreMiss");
                            break;
                        case 2:
                        case 3:
                            Rendering.Sound.SfxLogic.FireSfx("CoreSlice");
                            break;
                    }
                    break;
            }
            // Set after the switch so every camera keyword, known or not, updates the animation
            // name.
            SceneBackgroundActions.CurrentDynamicAnimation = Animation;
        }

        public static void ProcessFight(CoreBattleSide side, int dmg)
        {
        }
    }
}
