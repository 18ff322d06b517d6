using StepBack.ActionFactories;
using StepBack.Assets.Microprograms.Interaction;
using StepBack.Game;
using StepBack.Rendering;
using System;
using System.Drawing;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// Caverns are played by a runner microprogram over rooms of glyphs while the party waits at
    /// the entrance in the world. Entering costs nothing but needs enough clovers; a clover exit
    /// pays its clovers once (its trigger name is locked) and brings the party out at a named
    /// location. The last run started is kept as a checkpoint to resume.
    /// </summary>
    public static class CavernWorkFlow
    {
        public static bool IsInCavern = false;
        public static bool hasDash = false;
        public static bool hasSword = false;
        public static bool hasBomb = false;
        public static CavernCheckpoint lastCheckpoint = null;

        /// <summary>
        /// Forgets the checkpoint and the abilities picked up in the cavern.
        /// </summary>
        public static void ResetWorkFlow()
        {
            lastCheckpoint = null;
            hasDash = false;
            hasSword = false;
            hasBomb = false;
        }

        /// <summary>
        /// A cavern whose clover exit is already locked is done: only its world marker is put
        /// back (StandardExitFlow). Otherwise, with at least requiredClovers clovers, its name is
        /// shown and the run begins (CaverExitFlow).
        /// </summary>
        public static void EnterCavern(OperationContext ocx, string name, bool isCompleted, int requiredClovers, Action CaverExitFlow = null, Action StandardExitFlow = null)
        {
            if (isCompleted)
            {
                StandardExitFlow?.Invoke();
                return;
            }
            var clovers = ocx.ctx_Rationale.State.Facts.Clovers;
            if (clovers < requiredClovers)
            {
                Floaters.DisplayNotify($"{name} needs {requiredClovers} clovers ({clovers} held)");
                return;
            }
            Floaters.DisplayQuestBanner(name);
            CaverExitFlow?.Invoke();
        }

        /// <summary>
        /// Plays the map (rooms "&lt;map&gt;_&lt;x&gt;_&lt;y&gt;") with the runner microprogram, starting at
        /// startPos in the room worldCoords. Unless NewGame is set, a checkpoint of the same map
        /// is resumed instead. The run ends when an exit sets the result (a RunnerState); a crash
        /// starts again from the checkpoint, an abort or a failure leaves the party where it
        /// entered.
        /// </summary>
        public static void RunFlow(OperationContext operationContext, string mapName, Point startPos, string microprogram, Point worldCoords,
            string music = null, bool NewGame = true, bool SizeExtensionFlag = false, bool IsParadox = false, bool AllowTimeFlow = false, bool retroReary = false, bool secureSubject = false)
        {
            var ctx = new SubWorldContext
            {
                MapName = mapName,
                Microprogram = microprogram,
                StartPos = startPos,
                WorldCoords = worldCoords,
                CurrentWorldCoords = worldCoords,
                OverrideMusic = music,
                NewGame = NewGame,
                SizeExtension = SizeExtensionFlag,
                IsParadox = IsParadox,
                AllowTimeFlow = AllowTimeFlow,
                RetroReary = retroReary,
                CanExit = secureSubject,
                CorruptionSpreads = IsParadox,
            };

            var cp = lastCheckpoint;
            if (!NewGame && cp != null && cp.entryPoint == mapName)
            {
                ctx.Microprogram = cp.microprogram ?? ctx.Microprogram;
                ctx.StartPos = cp.startPos;
                ctx.WorldCoords = cp.worldPos;
                ctx.CurrentWorldCoords = cp.worldPos;
                ctx.CanExit = cp.overrideCanExit;
                ctx.CorruptionSpreads = cp.overrideCorruptionSpreads;
                ctx.OverrideMusic = cp.overrideMusic ?? ctx.OverrideMusic;
            }
            else
            {
                lastCheckpoint = new CavernCheckpoint
                {
                    actionPayload = o => RunFlow(o, mapName, startPos, microprogram, worldCoords, music, false, SizeExtensionFlag, IsParadox, AllowTimeFlow, retroReary, secureSubject),
                    entryPoint = mapName,
                    worldPos = worldCoords,
                    startPos = startPos,
                    microprogram = microprogram,
                    overrideCanExit = ctx.CanExit,
                    overrideCorruptionSpreads = ctx.CorruptionSpreads,
                    overrideMusic = music,
                };
            }

            var rat = operationContext.ctx_Rationale ?? SB.Rationale;
            var runOcx = new OperationContext(rat, operationContext.Input, operationContext.Output, ctx);
            IsInCavern = true;
            var result = SB.RunMicroprogram(ctx.Microprogram, extOcx: runOcx);
            if (result == (long)RunnerState.Crashed)
            {
                // A crash starts the run again from its checkpoint, once this run has closed.
                var retry = lastCheckpoint?.actionPayload;
                if (retry != null)
                {
                    ActionFactory.AddCodeInTransitionQueue(() => retry(operationContext));
                    return;
                }
            }
            if (!IsSuccess(result))
            {
                // Aborted, failed (or crashed with nothing to resume): the party is still at the
                // entrance.
                IsInCavern = false;
                var now = SB.Rationale;
                if (now != null && now.State.Context == GameContext.WORLD)
                    WorldSceneController.WorldForceUpdate(now);
            }
        }

        /// <summary>
        /// Runner results 10 to 19 are the successes (RunnerState.SuccessExit .. MoveNext).
        /// </summary>
        static bool IsSuccess(long? result) => result >= (long)RunnerState.SuccessExit && result < (long)RunnerState.FailureExit;

        /// <summary>
        /// Plays the VRUN challenge; a won run fires the success trigger.
        /// </summary>
        public static void RunVRUN(OperationContext ocx, int level, string successTrigger)
        {
            var runOcx = new OperationContext(ocx.ctx_Rationale, ocx.Input, ocx.Output, level);
            var result = SB.RunMicroprogram("MP_VRUN", extOcx: runOcx);
            if (IsSuccess(result))
                ActionFactory.FetchTriggerEntityAction(successTrigger)?.Invoke(ocx);
        }

        /// <summary>
        /// Loot of a cavern is taken once per trigger name: materials, and an item for the
        /// controlled entity when there is one.
        /// </summary>
        public static void GetLoot(OperationContext ocx, string triggerName, ItemEntity item, int materials)
        {
            var rat = ocx.ctx_Rationale;
            if (UniqueTriggers.IsLocked(rat, triggerName)) return;
            UniqueTriggers.Lock(rat, triggerName);
            rat.State.Facts.Materials += materials;
            if (item != null) rat.GameCtx.GetControlEntity()?.GetItems().Add(item);
            Floaters.HeaderNotify(item != null ? $"Found {item.GetNaturalName()} and {materials} materials" : $"Found {materials} materials");
        }

        /// <summary>
        /// The first time this exit is reached it pays its clovers (and locks its name, which
        /// marks the cavern done); either way the party leaves to the location, and then the
        /// follow-up runs.
        /// </summary>
        public static void GetCloverAndLeave(OperationContext ocx, string triggerName, int clovers, string locationName, Action then = null)
        {
            var rat = ocx.ctx_Rationale;
            if (UniqueTriggers.IsUnlocked(rat, triggerName))
            {
                UniqueTriggers.Lock(rat, triggerName);
                rat.State.Facts.Clovers += clovers;
                Floaters.HeaderNotify($"Got {clovers} clover{(clovers == 1 ? "" : "s")}");
            }
            ExitCleanToLocation(ocx, locationName);
            then?.Invoke();
        }

        /// <summary>
        /// Ends the run (its result is set) and, once it has closed, puts the party at the named
        /// location of the world.
        /// </summary>
        public static void ExitCleanToLocation(OperationContext ocx, string locationName)
        {
            if (ocx.ctx_ExecutionContext != null && ocx.ctx_ExecutionContext.result == null)
                ocx.ctx_ExecutionContext.result = (long)RunnerState.SuccessExit;
            var location = Locator.Get(locationName);
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                IsInCavern = false;
                ResetWorkFlow();
                LocalWorldWorkFlow.TeleportParty(location);
            });
        }
    }
}
