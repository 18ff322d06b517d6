/*
 * Keeps a registry of named actions and schedules scene animations. PreloadActions reflects over
 * the public properties of the scene and entity action classes and fills string-keyed dictionaries
 * with them, and the Fetch methods look actions up by name, loading the registry on first use.
 * Background, foreground and transition animations each run as a long-running task on their own
 * sub-raster, and the Current* fields record the name each layer is playing. Requested transitions
 * go into RequestedTransitionQueue as ScenePackages; this class fills, clears and reorders that
 * queue but never dequeues it. Triggers, passives and trinkets are ordinary items on an entity,
 * told apart by their Description text and looked up by Name.
 */
using StepBack.Assets;
using StepBack.Game;
using StepBack.Game.Items;
using StepBack.Game.Terrain;
using StepBack.Helpers;
using StepBack.Models;
using StepBack.Rendering;
using StepBack.WorldEmulator;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace StepBack.ActionFactories
{
    public static class ActionFactory
    {
        /// <summary>
        /// Set to true only at the end of PreloadActions; every Fetch and SetAnimated method checks
        /// it so the registries fill lazily on first use.
        /// </summary>
        private static bool Init = false;
        #region DICTIONARIES
        /// <summary>
        /// Name of the animation running on the background raster. It is set to null before waiting
        /// on the old task, so a running animation that compares against it can tell it has been
        /// replaced.
        /// </summary>
        public static string CurrentBackground = null;
        public static string CurrentForeground = null;
        public static ScenePackage CurrentForegroundPackage = null;
        public static string CurrentTransition = null;
        public static ScenePackage CurrentTransitionPackage = null;
        /// <summary>
        /// Volatile because insert-first requests replace the whole queue object instead of
        /// mutating it, and other threads must see the new reference.
        /// </summary>
        public static volatile ConcurrentQueue<ScenePackage> RequestedTransitionQueue = new ConcurrentQueue<ScenePackage>();

        /// <summary>
        /// Holds background, foreground and transition scene actions together in one dictionary
        /// keyed by property name, so a name picks its action regardless of which layer requests
        /// it.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, Action<ScenePackage>> AnimatedActionDistributor
            = new System.Collections.Generic.Dictionary<string, Action<ScenePackage>>();

        public static System.Collections.Generic.Dictionary<string, Action<OperationContext>> CharacterEntityActions
            = new System.Collections.Generic.Dictionary<string, Action<OperationContext>>();
        public static System.Collections.Generic.Dictionary<string, Action<OperationContext>> ItemEntityActions
            = new System.Collections.Generic.Dictionary<string, Action<OperationContext>>();
        public static System.Collections.Generic.Dictionary<string, Action<OperationContext>> TriggerEntityActions
            = new System.Collections.Generic.Dictionary<string, Action<OperationContext>>();
        public static System.Collections.Generic.Dictionary<string, Action<OperationContext>> PassiveEntityActions
            = new System.Collections.Generic.Dictionary<string, Action<OperationContext>>();



        public static bool UseScreenshotNextFullContextTransaction = false;
        public static bool DiscardColorsNextFullContextTransaction = false;
        public static bool ClearColorsNextFullContextTransition = false;
        public static char[][] TransitionScreenshot = null;
        #endregion DICTIONARIES

        public static Task BackgroundTask = null;
        public static Task ForegroundTask = null;
        public static Task TransitionTask = null;

        /// <summary>
        /// Handed out once through GetAsyncItemSelect, which reads the array and clears the field.
        /// </summary>
        internal static ItemEntity[] AsyncItemSelect = null;

        public static string BattleEndTakeoverTrigger = null;

        /// <summary>
        /// Read-and-clear: a second call returns null until something stores a new selection.
        /// </summary>
        internal static ItemEntity[] GetAsyncItemSelect()
        {
            var it = AsyncItemSelect;
            AsyncItemSelect = null;
            return it;
        }

        /// <summary>
        /// Removes from the foreground raster every layer not listed. A null or empty argument
        /// removes all layers. The loop walks a ToArray copy so the removals don't disturb the
        /// enumeration.
        /// </summary>
        internal static void KeepTheseForegroundLayers(params IRasterizable[] layers)
        {
            var raster = GameEngine.Foreground_SubRaster;

            var rasterLayers = raster.GetLayers();

            var toRemoveList = new List<IRasterizable>();

            foreach (var lyr in rasterLayers.ToArray())
            {
                if (layers == null || !layers.Contains(lyr))
                    toRemoveList.Add(lyr);
            }

            foreach (var lyr in toRemoveList)
            {
                rasterLayers.Remove(lyr);
            }
        }

        /// <summary>
        /// Same pruning as the foreground version, applied to the transition raster. Here the
        /// argument is dereferenced without a null check.
        /// </summary>
        internal static void KeepTheseTransitionLayers(params IRasterizable[] layers)
        {
            var raster = GameEngine.Transition_SubRaster;

            var rasterLayers = raster.GetLayers();

            var toRemoveList = new List<IRasterizable>();

            foreach (var lyr in rasterLayers)
            {
                if (!layers.Contains(lyr))
                    toRemoveList.Add(lyr);
            }

            foreach (var lyr in toRemoveList)
            {
                rasterLayers.Remove(lyr);
            }
        }

        #region STATES FOR RENDER THREADS

        /// <summary>
        /// Drops all pending transition requests. With forceTerminate it also clears
        /// CurrentTransition, which makes NotInTransition true once the queue is empty. The short
        /// sleep gives the consumer time before the caller continues.
        /// </summary>
        public static void ClearTransactionQueue(bool forceTerminate=false)
        {
            RequestedTransitionQueue.Clear();
            if (forceTerminate) CurrentTransition = null;
            Thread.Sleep(69);
        }
        //Primary Operation
        #region MOVEMENT BLOCKING OPERATION STATES

        public static void ExecuteRootTrigger(Rationale rat)
        {
 // Resolves the control entity from the rationale. Entering a root trigger always resets the
 // cavern flag first, even when no root trigger is found.
 if(rat == null) return;

            var WE = rat.GameCtx.GetControlEntity();

            var items = WE.GetItems();
            var loc =WE.Location;
            CavernWorkFlow.IsInCavern = false;
            if (items != null)
            {
                // Matches the first item whose name contains TRIGGER_ROOT. It is removed from the
                // items before it runs, so the same root trigger fires only once.
                var trigger_root = items.FirstOrDefault(it => it.Name.Contains("TRIGGER_ROOT"));


                if (trigger_root != null)
                {
                    items.Remove(trigger_root);

                    Action<OperationContext> actionTrigger_ROOT = ActionFactory.FetchTriggerEntityAction(trigger_root.Name);

                    if (actionTrigger_ROOT != null)
                    {
                        // The control entity is passed as the target and no output entity is
                        // given.
                        OperationContext ocx = new OperationContext(
                            rationale: rat, target: WE, null, null);

                        actionTrigger_ROOT(ocx);
                        Program.actionsEvaluated += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the input and output entities into a context and runs the trigger by name.
        /// </summary>
        public static void ExecuteTrigger(Rationale rat, WorldEntity input, WorldEntity output, string triggerName)
        {
            OperationContext ocx = new OperationContext(
                            rationale: rat, target: input, output, null);
            ExecuteTrigger(ocx, triggerName);
        }

        internal static void ExecuteTrigger(OperationContext ocx, string triggerName)
        {
            Action<OperationContext> actionTrigger;
            // Uses the dictionary indexer instead of FetchTriggerEntityAction, so it neither
            // preloads the registry nor returns null: an unknown name throws KeyNotFoundException.
            actionTrigger = ActionFactory.TriggerEntityActions[triggerName];
            actionTrigger(ocx);
        }
        #endregion MOVEMENT BLOCKING OPERATION STATES

        /// <summary>
        /// Background counterpart of the layer pruning; a null argument is not handled here.
        /// </summary>
        internal static void KeepTheseBackgroundLayers(params IRasterizable[] layers)
        {
            var raster = GameEngine.Background_SubRaster;

            var rasterLayers = raster.GetLayers();

            var toRemoveList = new List<IRasterizable>();

            foreach (var lyr in rasterLayers)
            {
                if (!layers.Contains(lyr))
                    toRemoveList.Add(lyr);
            }

            foreach (var lyr in toRemoveList)
            {
                rasterLayers.Remove(lyr);
            }
        }

        /// <summary>
        /// True only when no transition is queued or playing and the cavern flow is off.
        /// </summary>
        public static bool NotInTransitionOrFlow => NotInTransition && !CavernWorkFlow.IsInCavern;
        /// <summary>
        /// Both conditions are needed: the queue can be empty while a dequeued transition is still
        /// playing as CurrentTransition.
        /// </summary>
        public static bool NotInTransition => TransitionQueueIsEmpty && CurrentTransition == null;

        public static volatile bool InCavernFlow = false;
        public static volatile bool UseAnimatedBackgrounds = true;


        public static bool TransitionQueueIsEmpty => RequestedTransitionQueue.Count == 0;

        /// <summary>
        /// Reports whether the current transition is one of the listed names. Any other name, or
        /// null, gives false.
        /// </summary>
        public static bool InContextTransition()
        {
            switch (CurrentTransition)
            {
                case "TR_WormHole":
                case "TR_ScreehsnotWormHole":
                case "TR_ScheduleTransition":
                case "TR_LoadSurface":
                case "TR_LoadFirmware":
                case "TR_LoadState":
                    return true;

                default: return false;
            }
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing, so callers must check the result.
        /// </summary>
        public static Action<OperationContext> FetchCharacterEntityAction(string name)
        {
            if (!Init) PreloadActions();
            if (CharacterEntityActions.TryGetValue(name, out var action))
            {
                return action;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Concatenates the keys of four registries; passive action names are not included. A name
        /// present in several registries appears once per registry.
        /// </summary>
        public static IEnumerable<string> GetAllActions()
        {
            List<string> ret = new List<string>();

            ret.AddRange(ItemEntityActions.Keys);
            ret.AddRange(TriggerEntityActions.Keys);
            ret.AddRange(CharacterEntityActions.Keys);
            ret.AddRange(AnimatedActionDistributor.Keys);

            return ret;
        }

        public static Action<OperationContext> FetchItemEntityAction(string name)
        {
            if (!Init) PreloadActions();
            if (ItemEntityActions.TryGetValue(name, out var action))
            {
                return action;
            }
            else
            {
                return null;
            }
        }

        public static Action<OperationContext> FetchTriggerEntityAction(string name)
        {
            if (!Init) PreloadActions();
            if (TriggerEntityActions.TryGetValue(name, out var action))
            {
                return action;
            }
            else
            {
                return null;
            }
        }

        public static Action<OperationContext> FetchPassiveEntityAction(string name)
        {
            if (!Init) PreloadActions();
            if (PassiveEntityActions.TryGetValue(name, out var action))
            {
                return action;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// With force, dropping the BackgroundTask reference makes SetAnimatedBackground skip
        /// clearing CurrentBackground and waiting on the old task.
        /// </summary>
        internal static void SetAnimationBackground(string animationName, bool force)
        {
            if (force)
                BackgroundTask = null;
            SetAnimatedBackground(new ScenePackage()
            {
                Raster = GameEngine.Background_SubRaster,
                Name = "BG_PlayAnimation",
                ctx_payload = animationName
            });
        }

        /// <summary>
        /// Same as SetAnimationBackground but asks for the BG_DynamicAnimation scene; the animation
        /// name rides in ctx_payload.
        /// </summary>
        internal static void SetDynamicAnimationBackground(string animationName, bool force)
        {
            if (force) BackgroundTask = null;
            SetAnimatedBackground(new ScenePackage()
            {
                Raster = GameEngine.Background_SubRaster,
                Name = "BG_DynamicAnimation",
                ctx_payload = animationName
            });
        }
        #region NEW ACTION MECHANICS 2

        /// <summary>
        /// Enemy characters don't carry triggers themselves. The trigger goes onto their WorldHold
        /// entity, which is created as an air tile on first use.
        /// </summary>
        public static void AddTrigger(WorldEntity entity, string name)
        {
            if (entity.CharacterIdentity != null && entity.CharacterIdentity.Side == CharacterSide.ENEMY)
            {
                if (entity.WorldHold == null)
                    entity.WorldHold = new WorldEntity(TerrainTemplates.Air);

                entity = entity.WorldHold;
            }

            var items = entity.GetItems();

            // The template's Name is overwritten with the trigger name, and the trigger is added
            // only if no item already has that name, so repeated calls don't duplicate it.
            var holder = ItemTemplates.TRIGGER_HOLD;
            holder.Name = name;

            if(!items.Any(it=>it.Name == name))
            items.Add(holder);
        }

        /// <summary>
        /// Removes in place every item whose Description marks it as a trigger. The ToArray
        /// snapshot keeps the removal loop independent of the list being changed.
        /// </summary>
        public static void RemoveTriggers(WorldEntity entity)
        {
            var items = entity.GetItems();

            var holders = GetTriggers(entity);

            foreach (var holder in holders.ToArray())
            {
                items.Remove(holder);
            }
        }

        /// <summary>
        /// Same in-place removal, for passive holders.
        /// </summary>
        public static void RemovePassives(WorldEntity entity)
        {
            var items = entity.GetItems();

            var holders = GetPassives(entity);

            foreach (var holder in holders.ToArray())
            {
                items.Remove(holder);
            }
        }
        /// <summary>
        /// Same in-place removal, for trinket holders.
        /// </summary>
        public static void RemoveTrinkets(WorldEntity entity)
        {
            var items = entity.GetItems();

            var holders = GetTrinkets(entity);

            foreach (var holder in holders.ToArray())
            {
                items.Remove(holder);
            }
        }

        /// <summary>
        /// Entities without a character identity are silently ignored. The brain dictionary is
        /// created lazily on the first write.
        /// </summary>
        public static void SetBrainValue(WorldEntity entity, string key, object value)
        {
            var ch = entity.CharacterIdentity;

            if (ch == null) return;

            if (ch.Brain == null)
                ch.Brain = new ConcurrentDictionary<string, object>();

            ch.Brain[key] = value;
        }

        /// <summary>
        /// Returns null for no character, no brain or a missing key, so a stored null looks the
        /// same as an absent key.
        /// </summary>
        public static object GetBrainValue(WorldEntity entity, string key)
        {
            var ch = entity.CharacterIdentity;

            if (ch == null) return null;

            if (ch.Brain == null) return null;

            if (ch.Brain.TryGetValue(key, out var v))
                return v;

            return null;
            
        }

        /// <summary>
        /// Builds a trigger holder named after the trigger without attaching it to any entity.
        /// </summary>
        public static ItemEntity MakeTrigger(string name)
        {
            var holder = ItemTemplates.TRIGGER_HOLD;
            holder.Name = name;

            return holder;
        }


        /// <summary>
        /// Adds a trinket holder unless an item with the same name is already present.
        /// </summary>
        public static void AddTrinket(WorldEntity entity, string name)
        {

            var items = entity.GetItems();

            var holder = ItemTemplates.TRINKET_HOLD;
            holder.Name = name; 
            if (!items.Any(it => it.Name == name))
                items.Add(holder);
        }
        public static ItemEntity MakeTrinket( string name)
        {

            var holder = ItemTemplates.TRINKET_HOLD;
            holder.Name = name;

            return holder;
        }

  

        /// <summary>
        /// Value defaults to -1 when the caller gives none. A duplicate name is ignored, and the
        /// existing item's Value is left unchanged.
        /// </summary>
        public static void AddPassive(WorldEntity entity, string name, long value = -1)
        {

            var items = entity.GetItems();

            var holder = ItemTemplates.PASSIVE_HOLD;
            holder.Name = name;
            holder.Value = value;
            if (!items.Any(it => it.Name == name))
                items.Add(holder);
        }

        /// <summary>
        /// Passives are identified purely by Description equal to PASSIVE_HOLD; Name holds the
        /// action key.
        /// </summary>
        public static List<ItemEntity> GetPassives(WorldEntity entity)
        {
            List<ItemEntity> ret = new List<ItemEntity>();
            var items = entity.GetItems();
            for (int i = 0; i < items.Count; i++)
                if (items[i].Description == "PASSIVE_HOLD")
                    ret.Add(items[i]);

            return ret;
        }

        public static List<ItemEntity> GetTriggers(WorldEntity entity)
        {
            List<ItemEntity> ret = new List<ItemEntity>();
            var items = entity.GetItems();
            for (int i = 0; i < items.Count; i++)
                if (items[i].Description == "TRIGGER_HOLD")
                    ret.Add(items[i]);

            return ret;
        }

        public static List<ItemEntity> GetTrinkets(WorldEntity entity)
        {
            List<ItemEntity> ret = new List<ItemEntity>();
            var items = entity.GetItems();
            for (int i = 0; i < items.Count; i++)
                if (items[i].Description == "TRINKET_HOLD")
                    ret.Add(items[i]);

            return ret;
        }
        /// <summary>
        /// Builds an unattached passive holder; ScheduleSafeDelayedTrigger uses it to carry a step
        /// count in Value.
        /// </summary>
        public static ItemEntity MakePassive( string name, long value = -1)
        {

            var holder = ItemTemplates.PASSIVE_HOLD;
            holder.Name = name;
            holder.Value = value;
            return holder;
        }

        /// <summary>
        /// The overloads all converge on the WorldBaseEntity version. A null rationale is replaced
        /// by SB.Rationale when the context is built.
        /// </summary>
        public static void RunPassives(Rationale rat, WorldBaseEntity entity, PassiveType type) => RunPassives(rat, new WorldEntity(entity), type);

        public static void RunPassives(Rationale rat, WorldEntity entity, PassiveType type) => RunPassives(new OperationContext(rat ?? SB.Rationale, entity, null, null), entity.GetEntity(), type);
        public static void RunPassives(OperationContext ocx, WorldEntity entity, PassiveType type) => RunPassives(ocx, entity.GetEntity(), type);
        public static void RunPassives(OperationContext ocx, WorldBaseEntity entity, PassiveType type)
        {
            // Builds the name prefix from the type. For a type that formats as ONMOVE, the prefix
            // is PASSIVE_ONMOVE and it matches an item named PASSIVE_ONMOVE_WaitSafeLocation. The
            // lookup then uses the full item name.
            var passiveHandle = $"PASSIVE_{type}";
 
            var items = entity.Items;

            if (items != null)
            {
                // Uses an index loop over the live list, reading Count on each pass, so items
                // added during a passive are also visited in this run.
                for (int i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    if (item.Description == "PASSIVE_HOLD")
                    {
                        if (item.Name.StartsWith(passiveHandle))
                        {

                            var actionPassive = FetchPassiveEntityAction(item.Name);

                            if (actionPassive == null)
                            {
                                // An unregistered passive shows a floating message built from a
                                // localized template with the item name in place of {passive}.
                                Rendering.Floaters.DisplayLines("LITERALLY", RNDSTR.GET("System_PassiveNotFound").Replace("{passive}", item.Name));
                            }
                            else
                            {
                                actionPassive?.Invoke(ocx);
                                // Each action that actually runs is counted in the global
                                // evaluation counter.
                                Program.actionsEvaluated += 1;
                            }

                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Stops the previous background animation by clearing its name and waiting at most 300 ms,
        /// then clears the package raster before starting anything new.
        /// </summary>
        public static void SetAnimatedBackground(ScenePackage pck)
        {
            if (!Init) PreloadActions();
            if (BackgroundTask != null)
            {
                CurrentBackground = null;
                BackgroundTask.Wait(300);
            }

            pck?.Raster?.ClearLayers();

            // A null package or a package without a name only clears the background raster, which
            // acts as a request to show no background.
            if (pck == null || (pck != null && pck.Name == null))
            {
                GameEngine.Background_SubRaster.ClearLayers();
                return;
            }

            // With animated backgrounds disabled, or with an unregistered name, the raster stays
            // cleared and no task starts.
            if (UseAnimatedBackgrounds)
            {
                if (AnimatedActionDistributor.TryGetValue(pck.Name, out var action))
                {
                    CurrentBackground = pck.Name;
                    // LongRunning gives the animation a dedicated thread, which is then named
                    // after the scene.
                    BackgroundTask = new Task(() =>
                    {
                        Thread.CurrentThread.Name = pck.Name;
                        action.Invoke(pck);
                    }, TaskCreationOptions.LongRunning);
                    try
                    {

                        BackgroundTask.Start();
                    }
                    catch
                    {
                        // If Start throws, the code pauses briefly and starts the task again only
                        // if it is not already running.
                        Thread.Sleep(69);
                        if (BackgroundTask.Status != TaskStatus.Running)
                        {
                            BackgroundTask.Start();
                        }
                    }
                }
            }
        }

        #region Core Mechanisms

        /// <summary>
        /// Forgets all current scene names and pending transitions. Running tasks are not waited on
        /// here.
        /// </summary>
        internal static void Reset()
        {

            CurrentBackground = null;
            CurrentForeground = null;
            CurrentForegroundPackage = null;
            CurrentTransition = null;
            CurrentTransitionPackage = null;
            RequestedTransitionQueue.Clear();

        }

        public static void SetAnimatedForeground(ScenePackage pck)
        {
            // The wait on the previous foreground task is in an else branch, so it happens only
            // when the registry was already loaded.
            if (!Init) PreloadActions();
            else if (ForegroundTask != null)
            {
                CurrentForeground = null;
                ForegroundTask.Wait(300);
            }

            pck?.Raster?.ClearLayers();

            if (pck == null || (pck != null && pck.Name == null))
            {
                GameEngine.Foreground_SubRaster.ClearLayers();
                return;
            }

            // An unregistered name leaves the foreground raster cleared and keeps the old
            // ForegroundTask reference.
            if (AnimatedActionDistributor.TryGetValue(pck.Name, out var action))
            {
                CurrentForeground = pck.Name;
                CurrentForegroundPackage = pck;
                ForegroundTask = new Task(() =>
                {
                    Thread.CurrentThread.Name = pck.Name;
                    action.Invoke(pck);
                }, TaskCreationOptions.LongRunning);
                ForegroundTask.Start();
            }
        }

        /// <summary>
        /// Unlike the background and foreground, this waits without a timeout, so the caller blocks
        /// until the previous transition finishes.
        /// </summary>
        public static void SetAnimatedTransition(ScenePackage pck)
        {
            if (!Init) PreloadActions();

            if (TransitionTask != null)
            {
                CurrentTransition = null;

                TransitionTask.Wait();
            }
            
            // Cleared before the lookup, so an unknown name leaves no stale package.
            CurrentTransitionPackage = null;

            if (AnimatedActionDistributor.TryGetValue(pck.Name, out var action))
            {
                CurrentTransition = pck.Name;
                CurrentTransitionPackage = pck;
                TransitionTask = new Task(() =>
                {
                    Thread.CurrentThread.Name = pck.Name;
                    action.Invoke(pck);
                }, TaskCreationOptions.LongRunning);
                TransitionTask.Start();
            }
        }
        #endregion

        #region Sugar Tools

        /// <summary>
        /// Wraps arbitrary code as a TR_ExecuteAction transition, so it runs in order with the
        /// other queued transitions.
        /// </summary>
        public static void AddCodeInTransitionQueue(Action act, bool insertFirst = false)
        {
            RequestTransition(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_ExecuteAction", ctx_payload = act }, insertFirst);
        }

        /// <summary>
        /// Each block creates an instance of an action-holder class and stores each of its public
        /// properties under the property's name. The values are cast with as, so a property of
        /// another delegate type is stored as null.
        /// </summary>
        public static void PreloadActions()
        {
            SceneBackgroundActions BG = new SceneBackgroundActions();
            var listBG = typeof(SceneBackgroundActions).GetProperties();

            foreach (var prop in listBG)
            {
                var val = prop.GetValue(BG);
                AnimatedActionDistributor[prop.Name] = val as Action<ScenePackage>;
            }

            // Foreground and transition names are written after the background ones, so a name
            // shared between classes keeps the last class's action.
            SceneForegroundActions FG = new SceneForegroundActions();
            var listFG = typeof(SceneForegroundActions).GetProperties();
            foreach (var prop in listFG)
            {
                var val = prop.GetValue(FG);
                AnimatedActionDistributor[prop.Name] = val as Action<ScenePackage>;
            }

            SceneTransitionActions TR = new SceneTransitionActions();
            var listTR = typeof(SceneTransitionActions).GetProperties();
            foreach (var prop in listTR)
            {
                var val = prop.GetValue(TR);
                AnimatedActionDistributor[prop.Name] = val as Action<ScenePackage>;
            }

            CharacterEntityActions charActions = new CharacterEntityActions();
            var list = typeof(CharacterEntityActions).GetProperties();
            foreach (var prop in list)
            {
                var val = prop.GetValue(charActions);
                CharacterEntityActions[prop.Name] = val as Action<OperationContext>;
            }

            ItemEntityActions itemAct = new ItemEntityActions();
            var items = typeof(ItemEntityActions).GetProperties();
            foreach (var prop in items)
            {
                var val = prop.GetValue(itemAct);
                ItemEntityActions[prop.Name] = val as Action<OperationContext>;
            }

            TriggerEntityActions trigAct = new TriggerEntityActions();
            var trigs = typeof(TriggerEntityActions).GetProperties();
            foreach (var prop in trigs)
            {
                var val = prop.GetValue(trigAct);
                TriggerEntityActions[prop.Name] = val as Action<OperationContext>;
            }

            PassiveEntityActions passAct = new PassiveEntityActions();
            var passes = typeof(PassiveEntityActions).GetProperties();
            foreach (var prop in passes)
            {
                var val = prop.GetValue(passAct);
                PassiveEntityActions[prop.Name] = val as Action<OperationContext>;
            }

            // Init is set only after every registry is filled. The NO_ANIMATED_BACKGROUNDS
            // parameter is re-read on every preload.
            Init = true;
            UseAnimatedBackgrounds = !Params.IsParamSet("NO_ANIMATED_BACKGROUNDS");


        }

        /// <summary>
        /// Builds a brain from key-value pairs. A repeated key makes TryAdd fail and throws, for
        /// example ("hp", 1) followed by ("hp", 2).
        /// </summary>
        internal static ConcurrentDictionary<string, object> InitNewBrain(params (string, object)[] values)
        {
            ConcurrentDictionary<string, object> ret = new ConcurrentDictionary<string, object>();
            foreach (var kvp in values)
            {
                if (!ret.TryAdd(kvp.Item1, kvp.Item2))
                {
                    throw new Exception("THREAD COLLISION IN CONCURRENT DICO");
                }
            }

            return ret;

        }
        #endregion

        #region Advanced Internal Apis

        /// <summary>
        /// Picks the instant or animated scheduling transition by name. insertFirst puts it ahead
        /// of all pending requests.
        /// </summary>
        public static void ScheduleContextTransition(Rationale rat, bool instant = false, bool insertFirst = false)
        {
            string transition = instant ? "TR_ScheduleTransitionInstant" : "TR_ScheduleTransition";
            var pckk = new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = transition, ctx_rationale = rat };
            if (!insertFirst)
                RequestedTransitionQueue.Enqueue(pckk);
            else
            {
                
                // Insert-first is done by copying the queue into a list, inserting at index 0 and
                // swapping in a new queue. For example, [A, B] with C inserted first becomes [C,
                // A, B].
                var oldQueue = RequestedTransitionQueue.ToList();
                oldQueue.Insert(0,pckk);
                RequestedTransitionQueue = new ConcurrentQueue<ScenePackage>(oldQueue);
            }
        }

        /// <summary>
        /// Unlike RemoveTriggers, this builds a new filtered list and replaces the entity's item
        /// list through SetItems.
        /// </summary>
        internal static void ClearTriggers(WorldEntity worldEntity)
        {
            var items = worldEntity.GetItems();

            var newItems = items.Where(it => it.Description != "TRIGGER_HOLD").ToList();

            worldEntity.SetItems(newItems);
        }

        /// <summary>
        /// Queues the line-wipe transition at the back of the queue; there is no insert-first
        /// option.
        /// </summary>
        internal static void ScheduleScreenWipeTransition(Rationale rat)
        {
            string transition="TR_LineWipeScreen";
            var pckk = new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = transition, ctx_rationale = rat };
            RequestedTransitionQueue.Enqueue(pckk);
        }
        internal static void ScheduleEscapeTransition(Rationale rat)
        {
            string transition="TR_LineWipeScreenEscape";
            var pckk = new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = transition, ctx_rationale = rat };
            RequestedTransitionQueue.Enqueue(pckk);
        }

        /// <summary>
        /// Polls every 26 ms until both the queue and the current transition are empty. It has no
        /// timeout.
        /// </summary>
        internal static void WaitForTransitionQueue()
        {
            while (true)
            {
                if (NotInTransition)
                {
                    return;
                }
                Thread.Sleep(26);
            }
        }

        /// <summary>
        /// The shared enqueue path. insertFirst uses the same copy-and-replace approach as
        /// ScheduleContextTransition.
        /// </summary>
        internal static void RequestTransition(ScenePackage pck, bool insertFirst = false)
        {
            if (insertFirst)
            {

                var oldQueue = RequestedTransitionQueue.ToList();
                oldQueue.Insert(0, pck);
                RequestedTransitionQueue = new ConcurrentQueue<ScenePackage>(oldQueue);
            }
            else
                RequestedTransitionQueue.Enqueue(pck);
        }
        #endregion

        /// <summary>
        /// The context travels both as the payload and as the rationale source. immediately places
        /// the request at the front of the queue.
        /// </summary>
        public static void ExecuteMicroprogram(OperationContext ocx, bool skipIntro=false, bool skipOutro=false, bool skipIntroNoise = false, bool skipOutroNoise = false,  bool waitQueue = true, bool immediately = false)
        {
            string transitionName = "TR_ExecuteMicroprogram";
            var pck = new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = transitionName, ctx_payload = ocx, ctx_rationale= ocx.ctx_Rationale,
                SkipIntro=skipIntro, SkipOutro = skipOutro, SkipIntroNoise = skipIntroNoise, SkipOutroNoise = skipOutroNoise };
            RequestTransition(pck, immediately);

            // With waitQueue the call blocks until the whole queue has drained, not just this
            // microprogram.
            if (waitQueue)

                WaitForTransitionQueue();
        }

        /// <summary>
        /// Waits on a thread-pool task. With async the action runs directly on that worker;
        /// otherwise it is queued as a transition, so it runs inside the transition pipeline after
        /// the current work.
        /// </summary>
        internal static void RunCodeAfterTransitionQueue(Action act, bool @async=false)
        {
            Task.Run(() =>
            {
                WaitForTransitionQueue();
                if (@async)
                    act();
                else
                AddCodeInTransitionQueue(() =>
                {
                    act();
                });
            });
        }

        internal static void ScheduleSafeDelayedTrigger(string callTrigger, int steps, OperationContext ocx) => ScheduleSafeDelayedTrigger(callTrigger, steps, ocx.ctx_Rationale);
        /// <summary>
        /// Records the trigger name as a fact, then gives the control entity an ONMOVE passive
        /// whose Value holds the step count. Only the passive item is deduplicated by name
        /// elsewhere; this path adds it unconditionally.
        /// </summary>
        internal static void ScheduleSafeDelayedTrigger(string callTrigger, int steps, Rationale rat)
        {

            var we = rat.GameCtx.GetControlEntity();
            var items = we.GetItems();

            FactsManager.Set(FactsManager.GENERAL_SCHEDULEDTRIGGER, callTrigger, rat);
            var passive = MakePassive("PASSIVE_ONMOVE_WaitSafeLocation", steps);
            items.Add(passive);
        }
    }
}
#endregion
