using StepBack.ActionFactories;
using StepBack.ActionFactories.Microprograms;
using StepBack.Assets.Microprograms.Interaction;
using StepBack.Game;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace StepBack
{
    /// <summary>
    /// Shortcuts to the current world: its rationale, the controlled entity, its facts and random
    /// sources, and the two blocking scene helpers (backgrounds and microprograms).
    /// </summary>
    public static class SB
    {
        /// <summary>
        /// A fresh snapshot of the current time-flow state; null before any world exists.
        /// </summary>
        public static Rationale Rationale => TimeFlow.GetRationale();

        /// <summary>
        /// The party member the player controls, or null when no world exists.
        /// </summary>
        public static WorldEntity Control => TimeFlow.getCurrentState()?.GameState?.GetControlEntity();

        public static WorldFacts Facts => TimeFlow.getCurrentState()?.Facts;

        /// <summary>
        /// Temporal random: the current state's seeded source, so a replayed step draws the same
        /// numbers; IntemporalRandom before any world exists.
        /// </summary>
        public static Random T_Random => Globals.Ctx.TemporalRandom;

        /// <summary>
        /// Intemporal random: not tied to the world, for effects that must not change it.
        /// </summary>
        public static Random Random => Globals.IntemporalRandom;

        /// <summary>
        /// Paints the whole screen with paper (background) and ink (foreground) colours and starts
        /// the named background; a null name blanks it. Without colours the screen keeps its own.
        /// With playLightFx the screen flashes white for a moment before the new colours.
        /// </summary>
        public static void SetBackground(string name, ConsoleColor? paper = null, ConsoleColor? ink = null, bool playLightFx = false)
        {
            if (paper.HasValue || ink.HasValue)
            {
                if (playLightFx)
                {
                    ColorLogic.SetWholeScreenColors(ConsoleColor.White, ink ?? ConsoleColor.Black);
                    Thread.Sleep(69);
                }
                ColorLogic.SetWholeScreenColors(paper ?? ConsoleColor.Black, ink ?? ConsoleColor.White);
            }

            ActionFactory.SetAnimatedBackground(new ScenePackage() { Raster = GameEngine.Background_SubRaster, Name = name, ctx_rationale = Rationale });
        }

        /// <summary>
        /// Runs the named microprogram frame by frame until it ends and returns its result, which
        /// also stays in the context's ctx_ExecutionContext. The context is startParameters (or
        /// context/extOcx), else a new one on ctx_rationale (or rationale, else the current one)
        /// from input to jumpTarget, both defaulting to the controlled entity.
        /// The flags, in the order callers pass them: exitOnResult skips the opening animation,
        /// restoreOldContext skips the closing one, respectWaitFlags and resetSwallowedContext
        /// silence the opening and closing noise, useLowLevel puts the program ahead of queued
        /// transitions. checkpointAct runs once the program has ended; skipStateReserve leaves the
        /// time-flow state as the program left it instead of refreshing the rationale.
        /// The payload (overrideEatPayloads, ctx_payload, a dialogue, a menu) becomes ctx_Payload;
        /// specialargument, weaponToAdd, tag or isMainline become the execution input payload;
        /// resumeEntry (or overrideEatContext) resumes that program instead of making a new one.
        /// Called from a running transition the program runs in place; otherwise it is queued
        /// behind the pending transitions and this call waits for it.
        /// </summary>
        public static long? RunMicroprogram(string name, Rationale ctx_rationale = null, WorldEntity input = null, WorldEntity jumpTarget = null, OperationContext startParameters = null,
            bool exitOnResult = false, bool restoreOldContext = false, bool respectWaitFlags = false, bool resetSwallowedContext = false, bool useLowLevel = false,
            Action checkpointAct = null, bool skipStateReserve = false, object overrideEatPayloads = null, Microprogram overrideEatContext = null,
            Rationale rationale = null, OperationContext context = null, OperationContext extOcx = null, object ctx_payload = null,
            string dialogue = null, string dialogues = null, string dialogueFilePath = null, MenuItem menu_hint = null, MenuItem wordList = null,
            object specialargument = null, ItemEntity weaponToAdd = null, object tag = null, bool isMainline = false, Microprogram resumeEntry = null)
        {
            var ocx = startParameters ?? context ?? extOcx;
            if (ocx == null)
            {
                var rat = ctx_rationale ?? rationale ?? Rationale;
                var control = rat?.GameCtx?.GetControlEntity();
                ocx = new OperationContext(rat, input ?? control, jumpTarget ?? control);
            }
            if (ocx.ctx_ExecutionContext == null) ocx.ctx_ExecutionContext = new OperationExecutionContext();
            var exec = ocx.ctx_ExecutionContext;
            exec.microprogram = name;
            exec.resume = resumeEntry ?? overrideEatContext;

            var payload = overrideEatPayloads ?? ctx_payload ?? dialogue ?? dialogues ?? dialogueFilePath ?? menu_hint ?? (object)wordList;
            if (payload != null) ocx.ctx_Payload = payload;
            var inputPayload = specialargument ?? weaponToAdd ?? tag ?? (isMainline ? (object)true : null);
            if (inputPayload != null) exec.inputPayload = inputPayload;

            var mp = exec.resume ?? WorldEntityDefaultCache.BLINDMAKE(name) as Microprogram;
            if (mp == null) return null;
            string transition = mp switch
            {
                CavernMicroprogram => "TR_ExecuteCavernMicroprogram",
                FullscreenMicroprogram => "TR_ExecuteMicroprogramFullscreen",
                BorderlessMicroprogram => "TR_ExecuteBorderlessMicroprogram",
                SystemWarningMicroprogram => "TR_ExecuteSystemWarningMicroprogram",
                SystemCriticalMicroprogram => "TR_ExecuteSystemCriticalMicroprogram",
                _ => "TR_ExecuteRootMicroprogram",
            };

            var pck = new ScenePackage()
            {
                Name = transition,
                ctx_payload = ocx,
                ctx_rationale = ocx.ctx_Rationale,
                SkipIntro = exitOnResult,
                SkipOutro = restoreOldContext,
                SkipIntroNoise = respectWaitFlags,
                SkipOutroNoise = resetSwallowedContext,
            };

            if (ActionFactory.TransitionTask != null && Task.CurrentId == ActionFactory.TransitionTask.Id)
                RunInPlace(pck);
            else
            {
                using var done = new ManualResetEventSlim(false);
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    try { RunInPlace(pck); }
                    finally { done.Set(); }
                }, useLowLevel);
                done.Wait();
            }

            checkpointAct?.Invoke();
            if (!skipStateReserve) ocx.ctx_Rationale?.Refresh();

            return exec.result;
        }

        /// <summary>
        /// Runs a microprogram transition on this thread in a layer of its own over the transition
        /// raster, then gives the transition slot back to whatever held it.
        /// </summary>
        static void RunInPlace(ScenePackage pck)
        {
            if (!ActionFactory.AnimatedActionDistributor.ContainsKey(pck.Name)) ActionFactory.PreloadActions();

            var layer = GameEngine.Transition_SubRaster.AddNewLayer<Raster>();
            layer.SetTransparent();
            pck.Raster = layer;

            var prevName = ActionFactory.CurrentTransition;
            var prevPackage = ActionFactory.CurrentTransitionPackage;
            ActionFactory.CurrentTransition = pck.Name;
            ActionFactory.CurrentTransitionPackage = pck;
            try
            {
                ActionFactory.AnimatedActionDistributor[pck.Name](pck);
            }
            finally
            {
                ActionFactory.CurrentTransition = prevName;
                ActionFactory.CurrentTransitionPackage = prevPackage;
                GameEngine.Transition_SubRaster.GetLayers().Remove(layer);
            }
        }
    }
}
