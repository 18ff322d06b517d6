using StepBack.ActionFactories;
using StepBack.Game;
using StepBack.Game.Terrain;
using StepBack.Models;
using StepBack.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace StepBack.WorldEmulator
{
    /// <summary>
    /// Turn order and actions of a battle. Each living member of both parties gathers wait; a
    /// friendly may act at FriendlyTurnWait, an enemy at EnemyTurnWait (friendlies first on a tie),
    /// and acting sets the wait back to 0. The counters (kills, damage, valor level-ups) add up
    /// over one battle for the valor bonus game.
    /// </summary>
    public static class BattleWorkFlow
    {
        public const int FriendlyTurnWait = 10;
        public const int EnemyTurnWait = 17;

        /// <summary>
        /// A locked battle cannot be escaped, and valor cards are not offered.
        /// </summary>
        public static bool Locked = false;
        public static long Kills = 0;
        public static long ReceivedDamage = 0;
        public static long GivenDamage = 0;
        public static long ValorLevelUps = 0;
        /// <summary>
        /// Set by a BEFOREATTACK or BEFOREDEFENSE passive to cancel the action being begun.
        /// </summary>
        public static bool PassiveCausedSkipEvaluation = false;

        /// <summary>
        /// The enemies that joined a battle in this run, with the firmware they came from.
        /// </summary>
        static readonly List<(WorldBaseEntity entity, ProviderFirmwareContext pfc)> History = new List<(WorldBaseEntity, ProviderFirmwareContext)>();

        public static void LockBattle(bool locked = true) => Locked = locked;

        static bool Alive(WorldEntity e) => e != null && e.GetValue() > 0;

        /// <summary>
        /// Clears the waits and a pending skip, so the next battle starts from the beginning.
        /// </summary>
        public static void ResetBattleVariables(Rationale rat)
        {
            PassiveCausedSkipEvaluation = false;
            var gs = rat?.GameCtx;
            if (gs == null) return;
            Array.Clear(gs.FriendlyWaiting, 0, gs.FriendlyWaiting.Length);
            for (int i = 0; i < gs.EnemyWaiting.Length; i++)
                if (gs.EnemyParty[i] == null) gs.EnemyWaiting[i] = 0;
        }

        /// <summary>
        /// The first living friendly whose wait has reached FriendlyTurnWait, or null.
        /// </summary>
        public static WorldEntity GetFriendlysTurn(WorldState state)
        {
            var gs = state?.GameState;
            if (gs == null) return null;
            for (int i = 0; i < gs.FriendlyParty.Length; i++)
                if (Alive(gs.FriendlyParty[i]) && gs.FriendlyWaiting[i] >= FriendlyTurnWait)
                    return gs.FriendlyParty[i];
            return null;
        }

        static int GetEnemysTurn(GameState gs)
        {
            int best = -1;
            for (int i = 0; i < gs.EnemyParty.Length; i++)
                if (Alive(gs.EnemyParty[i]) && gs.EnemyWaiting[i] >= EnemyTurnWait && (best < 0 || gs.EnemyWaiting[i] > gs.EnemyWaiting[best]))
                    best = i;
            return best;
        }

        /// <summary>
        /// Lets the waits run until some living member may act, then rebuilds the battle menu.
        /// </summary>
        public static void MaxWaiters(Rationale rat)
        {
            var gs = rat?.GameCtx;
            if (gs == null) return;
            bool anyone = gs.FriendlyParty.Any(Alive) || gs.EnemyParty.Any(Alive);
            while (anyone && GetFriendlysTurn(rat.State) == null && GetEnemysTurn(gs) < 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (Alive(gs.FriendlyParty[i])) gs.FriendlyWaiting[i]++;
                    if (Alive(gs.EnemyParty[i])) gs.EnemyWaiting[i]++;
                }
            }
            if (rat.State.Context == GameContext.BATTLE)
            {
                rat.BattleCtx ??= new BattleContext();
                rat.BattleCtx.GenerateBattleMenu(rat.State, GetFriendlysTurn(rat.State));
            }
        }

        /// <summary>
        /// Carries out a confirmed menu path for the friendly whose turn it is, or, with no
        /// friendly, the turn of the enemy that may act. Returns the rationale after time has
        /// stepped, or null when nothing was done or another friendly still has to choose.
        /// </summary>
        public static Rationale ConfirmUserActions(WorldEntity friendly, List<MenuItem> action)
        {
            var rat = SB.Rationale;
            if (rat?.GameCtx == null || rat.State.Context != GameContext.BATTLE) return null;
            var gs = rat.GameCtx;
            if (friendly != null)
            {
                // An empty path is a closed menu.
                if (action == null || action.Count == 0) return null;
                int slot = Array.FindIndex(gs.FriendlyParty, it => it != null && it.Serial == friendly.Serial);
                PerformFriendlyAction(rat, friendly, action);
                if (slot >= 0) gs.FriendlyWaiting[slot] = 0;
                if (rat.State.Context == GameContext.BATTLE && GetFriendlysTurn(rat.State) != null)
                {
                    rat.BattleCtx?.GenerateBattleMenu(rat.State, GetFriendlysTurn(rat.State));
                    return null;
                }
            }
            else
            {
                int slot = GetEnemysTurn(gs);
                if (slot < 0)
                {
                    if (GetFriendlysTurn(rat.State) != null) return null;
                    MaxWaiters(rat);
                    return rat;
                }
                PerformEnemyAction(rat, gs.EnemyParty[slot]);
                gs.EnemyWaiting[slot] = 0;
            }
            TimeFlow.PerformStep();
            return SB.Rationale;
        }

        static void PerformFriendlyAction(Rationale rat, WorldEntity friendly, List<MenuItem> path)
        {
            var target = path.Last().Payload as WorldEntity;
            switch (path[0].Name)
            {
                case "Attack":
                    RunCarryMission(rat, friendly, target);
                    break;
                case "Items":
                    var item = path[0].SelectedItem?.FirstOrDefault();
                    if (item != null)
                    {
                        var effect = GlobalWorldWorkFlow.EntityUse(new OperationContext(rat, friendly, target ?? friendly, item));
                        if (!string.IsNullOrWhiteSpace(effect)) Floaters.DisplayNotify(effect);
                    }
                    break;
                case "Escape":
                    ActionFactory.FetchItemEntityAction("MISSION_Escape")?.Invoke(new OperationContext(rat, friendly, null));
                    break;
            }
        }

        /// <summary>
        /// An enemy attacks a living friendly picked with the state's random source.
        /// </summary>
        static void PerformEnemyAction(Rationale rat, WorldEntity enemy)
        {
            var targets = rat.GameCtx.FriendlyParty.Where(Alive).ToList();
            if (targets.Count == 0) return;
            var rnd = rat.State.rnd ?? new Random(rat.State.SEED);
            RunCarryMission(rat, enemy, targets[rnd.Next(targets.Count)]);
        }

        /// <summary>
        /// The attack is the first mission of the carried item (a punch when it has none).
        /// </summary>
        static void RunCarryMission(Rationale rat, WorldEntity attacker, WorldEntity target)
        {
            var mission = attacker.GetCarryMissions().FirstOrDefault() ?? "MISSION_Punch";
            var act = ActionFactory.FetchItemEntityAction(mission) ?? ActionFactory.FetchItemEntityAction("MISSION_Punch");
            act?.Invoke(new OperationContext(rat, attacker, target, attacker.GetCarry()));
        }

        /// <summary>
        /// Runs the attacker's BEFOREATTACK and the defender's BEFOREDEFENSE passives; false when
        /// one of them cancelled the action (or there is no attacker).
        /// </summary>
        public static bool BeginBattleAction(OperationContext ocx)
        {
            if (ocx?.Input == null) return false;
            PassiveCausedSkipEvaluation = false;
            ActionFactory.RunPassives(ocx.ctx_Rationale, ocx.Input, PassiveType.BEFOREATTACK);
            if (ocx.Output != null)
                ActionFactory.RunPassives(ocx.ctx_Rationale, ocx.Output, PassiveType.BEFOREDEFENSE);
            if (PassiveCausedSkipEvaluation)
            {
                PassiveCausedSkipEvaluation = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// In battle, first marks the attacker's portrait and then the defender's (announce),
        /// then plays the action's microprogram (which may change the damage), then takes the
        /// damage off the defender and the durability loss off the damaged item. A combat action
        /// also counts toward the battle's damage and kills; a defender brought to 0 that is an
        /// enemy counts as a kill, terrain brought to 0 turns to air.
        /// </summary>
        public static void ExecuteBattleAction(OperationContext ocx, bool good, bool isCombat = true, bool announce = true)
        {
            var ec = ocx?.ctx_ExecutionContext;
            if (ec == null) return;
            var rat = ocx.ctx_Rationale;
            if (announce && rat.State.Context == GameContext.BATTLE && ocx.Input != null && ocx.Output != null)
            {
                int from = GetSlotIndex(rat.GameCtx, ocx.Input), to = GetSlotIndex(rat.GameCtx, ocx.Output);
                if (from >= 0 && to >= 0)
                {
                    ActionFactory.RequestTransition(new ScenePackage { Name = "TR_AnnounceAction", Raster = GameEngine.Transition_SubRaster, ctx_payload = (from, to), ctx_rationale = rat });
                    ActionFactory.WaitForTransitionQueue();
                }
            }
            if (ec.microprogram != null)
            {
                SB.RunMicroprogram(ec.microprogram, extOcx: ocx);
                ActionFactory.WaitForTransitionQueue();
            }

            var defender = ocx.Output;
            if (defender != null && ec.damage > 0)
            {
                var left = Math.Max(0, defender.GetValue() - ec.damage);
                defender.SetValue(left);
                if (isCombat)
                {
                    bool friendlyAttacking = ocx.Input != null && rat.GameCtx.FriendlyParty.Any(it => it != null && it.Serial == ocx.Input.Serial);
                    if (friendlyAttacking) GivenDamage += ec.damage;
                    else
                    {
                        ReceivedDamage += ec.damage;
                        rat.GameCtx.EnemyHits++;
                    }
                }
                Floaters.DisplayNotify($"{ocx.Input?.GetName()} hits {defender.GetName()} for {ec.damage}" + (good ? ", a good hit" : ""));

                if (left == 0)
                {
                    if (rat.GameCtx.EnemyParty.Any(it => it != null && it.Serial == defender.Serial))
                    {
                        Kills++;
                        rat.State.Facts.Kills++;
                        rat.GameCtx.EnemiesDefeated++;
                        if (ocx.Input != null) ActionFactory.RunPassives(rat, ocx.Input, PassiveType.ONKILL);
                        ActionFactory.RunPassives(rat, defender, PassiveType.ONDEATH);
                    }
                    else if (rat.GameCtx.FriendlyParty.Any(it => it != null && it.Serial == defender.Serial))
                        DisplayFriendlyDefeated(defender);
                    else if (defender.TerrainIdentity != null)
                        rat.State.PushEntity(defender.WorldHold ?? new WorldEntity(TerrainTemplates.Air), defender.Location);
                }
            }
            if (ec.damagedItem != null && ec.durLoss != 0)
                ec.damagedItem.Value = Math.Max(0, ec.damagedItem.Value - ec.durLoss);

            if (ocx.Input != null) ActionFactory.RunPassives(rat, ocx.Input, PassiveType.AFTERATTACK);
            if (defender != null) ActionFactory.RunPassives(rat, defender, PassiveType.AFTERDEFENSE);
        }

        /// <summary>
        /// Ends the battle once every enemy or every friendly is down: the enemy party leaves,
        /// the context goes back to the world, and (unless told not to) the context transition
        /// is scheduled.
        /// </summary>
        public static void BattleCheck(Rationale rat, bool scheduleTransition = true)
        {
            var gs = rat?.GameCtx;
            if (gs == null || rat.State.Context != GameContext.BATTLE) return;
            bool enemiesDown = !gs.EnemyParty.Any(Alive);
            bool friendliesDown = !gs.FriendlyParty.Any(Alive);
            if (!enemiesDown && !friendliesDown) return;
            if (friendliesDown) Floaters.DisplayNotify("The party has been defeated");
            foreach (var friendly in gs.FriendlyParty.Where(it => it != null))
                ActionFactory.RunPassives(rat, friendly, PassiveType.ONBATTLEEND);
            EvacuateEnemyParty(rat);
            rat.State.Context = GameContext.WORLD;
            Locked = false;
            if (scheduleTransition) ActionFactory.ScheduleContextTransition(rat);
        }

        /// <summary>
        /// Empties the enemy party: defeated enemies leave the world (their tile gets back what
        /// they stood on), the others stop fighting.
        /// </summary>
        public static void EvacuateEnemyParty(Rationale rat)
        {
            var gs = rat?.GameCtx;
            if (gs == null) return;
            for (int i = 0; i < gs.EnemyParty.Length; i++)
            {
                var enemy = gs.EnemyParty[i];
                gs.EnemyParty[i] = null;
                gs.EnemyWaiting[i] = 0;
                if (enemy == null) continue;
                var inWorld = rat.State.GetNewEntityReference(enemy);
                if (inWorld == null) continue;
                if (enemy.GetValue() <= 0)
                    rat.State.PushEntity(inWorld.WorldHold ?? new WorldEntity(TerrainTemplates.Air), inWorld.Location);
                else
                    inWorld.CharacterIdentity?.Missions.Remove("MISSION_Fight");
            }
        }

        /// <summary>
        /// Points the enemy slots at the same entities in the current state (states are cloned
        /// on every step, so the references go stale).
        /// </summary>
        public static void RefreshEnemyPartyReferences(Rationale rat)
        {
            var gs = rat?.GameCtx;
            if (gs == null) return;
            for (int i = 0; i < gs.EnemyParty.Length; i++)
                if (gs.EnemyParty[i] != null)
                    gs.EnemyParty[i] = rat.State.GetNewEntityReference(gs.EnemyParty[i]) ?? gs.EnemyParty[i];
        }

        /// <summary>
        /// Puts the entity in a free enemy slot with the given head start and turns the state to
        /// battle, scheduling the context transition to the battle scene; false when the party is
        /// full. A locked request locks the battle; a quiet one shows no notice.
        /// </summary>
        public static bool RequestBattleSlot(WorldEntity entity, int wait, bool lockBattle, bool quiet, Rationale rat)
        {
            var gs = rat?.GameCtx;
            if (gs == null || entity == null) return false;
            if (gs.EnemyParty.Any(it => it != null && it.Serial == entity.Serial)) return true;
            int slot = Array.IndexOf(gs.EnemyParty, null);
            if (slot < 0) return false;
            if (rat.State.Context != GameContext.BATTLE)
            {
                Kills = ReceivedDamage = GivenDamage = ValorLevelUps = 0;
                gs.EnemyHits = 0;
                rat.State.Context = GameContext.BATTLE;
                ActionFactory.ScheduleContextTransition(rat);
            }
            gs.EnemyParty[slot] = entity;
            gs.EnemyWaiting[slot] = wait;
            if (lockBattle) Locked = true;
            History.Add((entity.GetEntity(), rat.State.FirmwareContext));
            if (!quiet) Floaters.DisplayNotify($"{entity.GetName()} wants to fight");
            return true;
        }

        /// <summary>
        /// Adds a copy of the template (a new serial) to a free enemy slot of a running battle;
        /// false when the party is full or there is no template.
        /// </summary>
        public static bool TrySpawningEnemyToBattle(WorldBaseEntity template, Rationale rat)
        {
            var gs = rat?.GameCtx;
            if (gs == null || template == null) return false;
            int slot = Array.IndexOf(gs.EnemyParty, null);
            if (slot < 0) return false;
            var copy = (WorldBaseEntity)template.Clone();
            copy.Serial = Globals.Ctx.UniqueSerial;
            var entity = new WorldEntity(copy);
            entity.Location = gs.GetControlEntity()?.Location ?? default;
            gs.EnemyParty[slot] = entity;
            gs.EnemyWaiting[slot] = 0;
            History.Add((copy, rat.State.FirmwareContext));
            return true;
        }

        /// <summary>
        /// A copy of an enemy met before in the firmware (the current one when none is given),
        /// or, when none was met, one drawn for the party's area.
        /// </summary>
        public static WorldBaseEntity GetHistoricalFirmwareEnemy(Rationale rat, ProviderFirmwareContext? pfc = null)
        {
            var firmware = pfc ?? rat.State.FirmwareContext;
            var met = History.Where(it => it.pfc == firmware).ToList();
            if (met.Count > 0)
            {
                var rnd = rat.State.rnd ?? new Random(rat.State.SEED);
                var copy = (WorldBaseEntity)met[rnd.Next(met.Count)].entity.Clone();
                copy.Serial = Globals.Ctx.UniqueSerial;
                return copy;
            }
            var area = rat.LocalCtx?.CurrentArea ?? rat.State.GetArea(rat.GameCtx.CurrentPartyLocation);
            return EnemyDistributor.GetEnemy(area, area.BaseElement, firmware)?.GetEntity();
        }

        /// <summary>
        /// A copy of the strongest character met before in the firmware, or null.
        /// </summary>
        public static CharacterEntity GetHistoricalStrongestEnemy(Rationale rat, ProviderFirmwareContext? pfc = null)
        {
            var firmware = pfc ?? rat.State.FirmwareContext;
            var strongest = History.Where(it => it.pfc == firmware).Select(it => it.entity).OfType<CharacterEntity>()
                .OrderByDescending(it => it.Value).FirstOrDefault();
            if (strongest == null) return null;
            var copy = (CharacterEntity)strongest.Clone();
            copy.Serial = Globals.Ctx.UniqueSerial;
            return copy;
        }

        public static void DisplayFriendlyDefeated(WorldEntity party)
        {
            Floaters.DisplayNotify($"{party.GetName()} is offline");
        }

        /// <summary>
        /// The portrait slot of an entity: 0..2 friendly, 3..5 enemy, -1 when in neither party.
        /// </summary>
        static int GetSlotIndex(GameState gs, WorldEntity entity)
        {
            for (int i = 0; i < 3; i++)
            {
                if (gs.FriendlyParty[i] != null && gs.FriendlyParty[i].Serial == entity.Serial) return i;
                if (gs.EnemyParty[i] != null && gs.EnemyParty[i].Serial == entity.Serial) return i + 3;
            }
            return -1;
        }

        /// <summary>
        /// Where an actor stands on the battle screen: its portrait slot when it is in a party,
        /// otherwise its tile in its area.
        /// </summary>
        public static Point GetActorPosition(Rationale rat, WorldEntity actor)
        {
            int slot = rat?.GameCtx == null ? -1 : GetSlotIndex(rat.GameCtx, actor);
            if (slot >= 0) return BattleLocations.GetSlot(slot).Item1;
            return new Point(actor.Location.lX, actor.Location.lY);
        }
    }
}
