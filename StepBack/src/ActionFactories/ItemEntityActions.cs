/*
 * Runs the missions an item can trigger, each as an Action<OperationContext> that reads the actor
 * from Input, the target from Output and an optional item from ctx_Payload. Most combat missions
 * follow one shape. BattleWorkFlow.BeginBattleAction may cancel the turn, attack power comes from
 * the payload weapon or the actor's carried item, and ElementLogic.CalculateAttack turns that
 * power into damage. An OperationExecutionContext then records the microprogram, damage, damaged
 * item and durability loss, and BattleWorkFlow.ExecuteBattleAction applies it. Rescue, Escape,
 * CoreElevate and Elevate instead move the party out of or into battle by clearing or filling
 * party slots, changing State.Context and queuing transition code that they wait on before going
 * further. Shared state lives in ocx.ctx_Rationale.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using StepBack;
using StepBack.Rendering;
using StepBack.Rendering.Sound;
using StepBack.WorldEmulator;
using StepBack.Game;
using StepBack.Models;
using StepBack.Game.Characters;
using StepBack.Helpers;

namespace StepBack.ActionFactories
{
    /// <summary>
    /// Has no fields of its own; every handler works only through the OperationContext it receives
    /// and static workflow classes, so any instance behaves the same.
    /// </summary>
    public class ItemEntityActions
    {
        /// <summary>
        /// MISSION_Punch
        /// </summary>
        public Action<OperationContext> MISSION_Punch => (ocx) =>
        {
            #region mission begin
            // A false result from BeginBattleAction ends the handler before any damage is computed
            // or any execution context is set; the same guard opens every combat mission in this
            // class.
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            // Power comes from the payload only when it is an ItemWeapon; any other payload, or
            // none, falls back to the Power of the item the actor carries.
            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Punch records no damagedItem and a durLoss of 0, so the item used loses no
            // durability, unlike the other strike missions. The attack animation is chosen when
            // the friendly side attacks and the defense animation otherwise.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? "MP_Punch_Attack" : "MP_2Circle_Defense", damage = report.damage, damagedItem = null, durLoss = 0 };

            #region mission end
            // Applies the execution context prepared above, passing on the good flag exactly as
            // CalculateAttack reported it.
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Mine
        /// </summary>
        public Action<OperationContext> MISSION_Mine => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            ItemTool toolRef = ocx.ctx_Payload as ItemTool;
            // Pickaxe detection is a case-insensitive substring test on the tool name, so "Iron
            // Pickaxe" counts; with no ItemTool payload it is false.
            bool hasPickaxe = toolRef != null ? toolRef.Name.ToUpper().Contains("PICKAXE") : false;

            // Reads the payload as ItemTool, not ItemWeapon as the strike missions do. The damage
            // computed from this power is overwritten just below, so here it only feeds
            // report.good.
            long attackPower = (ocx.ctx_Payload as ItemTool)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // durLoss of 1 is charged to the tool, or to the attacker's carried item when the
            // payload is not a tool.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? "MP_Mining" : "MP_2Circle_Defense", damage = report.damage, damagedItem = toolRef ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };
            
            // Mining damage ignores CalculateAttack. A pickaxe against an entity named Stone deals
            // 13 / Power with integer division, so Power 3 gives 4. Against wall terrain it needs
            // Power above 1 and deals 13 / (Power - 1), so Power 3 gives 6. Every other case,
            // including Power 1 on a wall or no pickaxe at all, stores -1.
            if (hasPickaxe && ocx.Output.GetName() == "Stone") ocx.ctx_ExecutionContext.damage = 13 / toolRef.Power;
            else if (hasPickaxe && toolRef.Power > 1 && ocx.Output.TerrainIdentity != null && ocx.Output.TerrainIdentity is TerrainWall) ocx.ctx_ExecutionContext.damage = 13 / (toolRef.Power - 1);
            else ocx.ctx_ExecutionContext.damage = -1;

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good, false);
            #endregion
        };

        /// <summary>
        /// MISSION_Unlock
        /// </summary>
        public Action<OperationContext> MISSION_Unlock => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            // Without an ItemTool payload, or with a tool whose name does not start with KEY_, the
            // handler does nothing after the battle guard and never reaches ExecuteBattleAction.
            ItemTool toolRef = ocx.ctx_Payload as ItemTool;
            if (toolRef != null)
            {
                if (toolRef.Name.ToUpper().StartsWith("KEY_"))
                {
                    // Key names are split on underscores. "KEY_Den" gives locRef "Den" and the
                    // lookup name "Location_Den". "KEY_FW_Core" switches the prefix and takes the
                    // third part, giving "Firmware_Core". The FW test is case-sensitive, although
                    // the KEY_ prefix test is not.
                    string[] parts = toolRef.Name.Split('_');
                    string locRef = parts[1];
                    string locationPrefixSuffix = "Location_";
                    if (locRef == "FW")
                    {
                        locationPrefixSuffix = "Firmware_";
                        locRef = parts[2];
                    }

                    string lockLocation = locationPrefixSuffix + locRef;
                    // Resolves the lock name through Locator so it can be compared with the
                    // location of the targeted entity.
                    WLoc includedInKey = Locator.Get(lockLocation);
                    WorldEntity destinationEntity = ocx.Output;
                    WLoc destination = destinationEntity.Location;

                    // The key works when its resolved location equals the target's location, or
                    // when its name ends with ANY in any letter case, which opens any location.
                    if (includedInKey == destination || toolRef.Name.ToUpper().EndsWith("ANY"))
                    {
                        // Doors are found by substring in the name. Unlocking renames the entity
                        // to plain "Door" and rebuilds its flag array without any BLOCKING entry.
                        if (destinationEntity.GetEntity().Name.Contains("Door"))
                        {
                            destinationEntity.GetEntity().Name = "Door";
                            Floaters.DisplayNotify("The door has been unlocked");
                            destinationEntity.GetEntity().Flags = destinationEntity.GetEntity().Flags.Where(it => it != WorldEntityFlags.BLOCKING).ToArray();
                        }
                        else if (destinationEntity.GetEntity().Name.Contains("Pulse"))
                        {
                            // A pulse target is renamed to "Pulse". When it has a character
                            // identity it gains the pulse power wish once; the Contains check
                            // keeps repeat unlocks from adding duplicate wishes.
                            destinationEntity.GetEntity().Name = "Pulse";
                            if (destinationEntity.CharacterIdentity != null && !destinationEntity.CharacterIdentity.Wishes.Contains("WISH_PulsePowerWish"))
                                destinationEntity.CharacterIdentity.Wishes.Add("WISH_PulsePowerWish");
                            Floaters.DisplayNotify("The pulse has been unlocked");
                        }
                        else
                        {
                            // The location matched but the entity's name holds neither word, so
                            // nothing changes beyond the message and the key's wear.
                            Floaters.DisplayNotify("The key is targetting the right location, but no compatible entity was found");
                        }
                        // A matching key costs 1 durability, while an ANY key costs 0 and so never
                        // wears out through this path.
                        ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = null, durLoss = toolRef.Name.ToUpper().EndsWith("ANY") ? 0 : 1, damagedItem = toolRef ?? ocx.ctx_Actors.attacker.GetCarry() };
                    }
                    else
                    {
                        Floaters.DisplayNotify("The key could not unlock this location");
                        // A failed attempt outside battle raises the key's Value by one; inside
                        // battle the Value is untouched. In both cases durLoss is 0, so a wrong
                        // key is not worn.
                        if(ocx.ctx_Rationale.State.Context != GameContext.BATTLE)
                            toolRef.Value++;

                        ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = null, durLoss = 0 };
                    }

                    #region mission end
                    // Both the match and the mismatch end here, with good false, no microprogram
                    // and no damage set.
                    BattleWorkFlow.ExecuteBattleAction(ocx, false, false);
                    #endregion
                }
            }
        };

        /// <summary>
        /// MISSION_Rescue
        /// </summary>
        public Action<OperationContext> MISSION_Rescue => (ocx) =>
        {
            // Stopping the music and playing the rescue sound are queued as transition code rather
            // than run at once, and the ejection microprogram is started right after.
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                MusicLogic.StopMusic();
                SfxLogic.FireSfx("Rescue");
            });
            SB.RunMicroprogram("MP_Ejection", ocx.ctx_Rationale);

            Rationale ctx = ocx.ctx_Rationale;

            // The landing point depends on the firmware context: CARELESS uses the firmware's own
            // spawn location, and every other value falls back to the outsiders' den location.
            WLoc destination = ctx.State.FirmwareContext switch
            {
                ProviderFirmwareContext.CARELESS => Locator.Get("Firmware_CarelessSpawn"),
                _ => Locator.Get("Location_OutsidersDen"),
            };

            LocalWorldWorkFlow.TeleportPartyNow(destination, true, ctx, false);

            // Resetting the last direction key to Enter and the context to WORLD takes the game
            // out of battle once the party has been teleported.
            ocx.ctx_Rationale.GameCtx.LastDirectionKey = ConsoleKey.Enter;
            ocx.ctx_Rationale.State.Context = GameContext.WORLD;

            WorldEntity orb = ocx.ctx_Rationale.GameCtx.GetControlEntity();
            ItemEntity singleItem = ocx?.ctx_Payload as ItemEntity;
            ItemEntity[] selectedItems = ocx?.ctx_Payload as ItemEntity[];
            ItemEntity damagedItem = ocx?.ctx_ExecutionContext?.damagedItem;

            // The item that triggered the rescue is removed from the control entity's inventory by
            // matching Serial. A single payload item is used first, then the first element of a
            // payload array, then the execution context's damaged item. When no serial matches,
            // Remove gets null and the list is unchanged.
            List<ItemEntity> items = orb.GetItems();
            if(singleItem != null)
            {
                var match = items.FirstOrDefault(it => it.Serial == singleItem.Serial);
                items.Remove(match);
            }
            else if (selectedItems != null && selectedItems.Length > 0)
            {
                var match = items.FirstOrDefault(it => it.Serial == selectedItems[0].Serial);
                items.Remove(match);
            }
            else if (damagedItem != null)
            {
                var match = items.FirstOrDefault(it => it.Serial == damagedItem.Serial);
                items.Remove(match);
            }

            ItemEntity carry = orb.GetCarry();
            // A carried item that itself offers MISSION_Rescue is cleared from the carry slot,
            // covering a rescue item held rather than stored.
            if (carry != null && carry.Missions.Any(it => it == "MISSION_Rescue"))
                orb.SetCarry(null);
            // Any Chronon is cleared from the carry slot and the first one in the inventory is
            // removed, the same clean-up Escape and Elevate do when leaving a battle.
            if (carry != null && carry.Name == "Chronon")
                orb.SetCarry(null);
            ItemEntity succession = orb.GetItems().FirstOrDefault(it => it.Name == "Chronon");
            if (succession != null)
                orb.GetItems().Remove(succession);

            // Pending spoils are zeroed, so the abandoned battle yields nothing.
            ctx.State.Facts.Spoils = 0;

            BattleWorkFlow.EvacuateEnemyParty(ocx.ctx_Rationale);

            // Queued transition code is waited on before the world step, the battle reset and the
            // context transition. The music update is queued only after the transition is
            // scheduled, and the time chain is cleared last.
            ActionFactory.WaitForTransitionQueue();
            TimeFlow.PerformStep();
            ActionFactory.UseScreenshotNextFullContextTransaction = true;
            MusicLogic.HoldOnMusic();
            BattleWorkFlow.ResetBattleVariables(ocx.ctx_Rationale);
            
            ActionFactory.ScheduleContextTransition(ocx.ctx_Rationale, false);
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                MusicLogic.UpdateMusic(ocx.ctx_Rationale);
            });
            TimeFlow.ClearTimeChain();
        };

        /// <summary>
        /// MISSION_Skill
        /// </summary>
        public Action<OperationContext> MISSION_Skill => (ocx) =>
        {
            // Hands the whole mission to the notepad skill microprogram with the operation
            // context; there is no battle guard and no execution context set here.
            SB.RunMicroprogram("MP_NotepadSkill", null, null, null, ocx, false, true, false, false, false, null, false, null, null);
        };

        /// <summary>
        /// MISSION_Smash
        /// </summary>
        public Action<OperationContext> MISSION_Smash => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Same power rule as Punch but with the bonk animation and a durability loss of 1,
            // charged to the payload weapon or else to the attacker's carried item.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? "MP_Bonk_Attack" : "MP_2Circle_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Crash
        /// </summary>
        public Action<OperationContext> MISSION_Crash => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            // Crash scales from the item's Value instead of its Power, again taking the payload
            // weapon first and the carried item otherwise.
            double attackPower = Convert.ToDouble((ocx.ctx_Payload as ItemWeapon)?.Value ?? ocx.Input.GetCarry().Value);
            // The curve x / (0.01x + 1) grows ever more slowly and stays below 100: Value 50 gives
            // 33.3, 100 gives 50, 300 gives 75 and 0 gives 0. Convert.ToInt64 then rounds to the
            // nearest whole number, so 33.3 becomes 33.
            double computedAttackValue = (attackPower / (0.01D * attackPower + 1D));
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, Convert.ToInt64(computedAttackValue));
            // A durLoss of 999999 charges the item far more than the 1 to 5 the other strikes use.
            // Each side gets its own crash animation.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? "MP_Crash_Attack" : "MP_Crash_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 999999 };
            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Stab
        /// </summary>
        public Action<OperationContext> MISSION_Stab => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            // Stab uses the unscaled payload or carried Power, like Punch.
            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Stab has dedicated attack and defense animations and costs 1 durability.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? "MP_Stab_Attack" : "MP_Stab_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Slice
        /// </summary>
        public Action<OperationContext> MISSION_Slice => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            // Slice doubles the power passed to CalculateAttack, so Power 7 is sent as 14.
            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower * 2);
            // The doubled power is paid for with a durability loss of 3 instead of 1.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? "MP_Slice_Attack" : "MP_3Slice_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 3 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Sacrifice
        /// </summary>
        public Action<OperationContext> MISSION_Sacrifice => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            // Sacrifice takes unscaled Power, unlike Crash, which also costs 999999 but scales
            // from Value.
            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // No microprogram is played, so no animation is chosen for either side.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = null, damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 999999 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Stomp
        /// </summary>
        public Action<OperationContext> MISSION_Stomp => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Plain strike with the stomp animations and a durability loss of 1.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? "MP_Stomp_Attack" : "MP_Stomp_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_PowerStomp
        /// </summary>
        public Action<OperationContext> MISSION_PowerStomp => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            // PowerStomp triples the power, so Power 4 is sent as 12.
            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower * 3);
            // Shares Stomp's animations but costs 5 durability for the tripled power.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? "MP_Stomp_Attack" : "MP_Stomp_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 5 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Charge
        /// </summary>
        public Action<OperationContext> MISSION_Charge => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Charge matches Stomp in power, animations and cost; only the mission name differs.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? "MP_Stomp_Attack" : "MP_Stomp_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Bash
        /// </summary>
        public Action<OperationContext> MISSION_Bash => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Bash matches Smash in power, animations and cost.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? "MP_Bonk_Attack" : "MP_2Circle_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Throw
        /// </summary>
        public Action<OperationContext> MISSION_Throw => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            // Damage is computed for every throw, but only the non-sand branch stores it in the
            // execution context.
            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);

            // The thrown item is the payload as any ItemEntity, not only a weapon, and otherwise
            // the attacker's carried item.
            ItemEntity payload = ocx.ctx_Payload as ItemEntity ?? ocx.ctx_Actors.attacker.GetCarry();
            // Sand blinds the target instead of dealing damage.
            if (payload.Name == "Sand")
            {
                // Next(100) yields 0 to 99, so values below 80 give an 80 in 100 chance to blind.
                int throwingRate = SB.T_Random.Next(100);

                if (throwingRate < 80)
                {
                    WorldEntity target = ocx.Output;
                    // An existing blinded passive is removed before a new one is added, so the
                    // target never holds two copies.
                    var blindStatus = target.GetItems().FirstOrDefault(it => it.Name == "PASSIVE_BEFOREATTACK_Blinded");
                    if (blindStatus != null)
                        target.GetItems().Remove(blindStatus);

                    target.GetItems().Add(ActionFactory.MakePassive("PASSIVE_BEFOREATTACK_Blinded"));

                    // Three steps are queued on the transition queue rather than run now: a 250 ms
                    // pause; a whole-screen white flash with a sound, held for 20 ms before the
                    // saved colours are restored; and another 250 ms pause.
                    ActionFactory.AddCodeInTransitionQueue(() =>
                    {
                        System.Threading.Thread.Sleep(250);
                    });
                    ActionFactory.AddCodeInTransitionQueue(() =>
                    {
                        var data = ColorGrid.GetColorBackup();
                        ColorLogic.SetWholeScreenColors(System.ConsoleColor.White, System.ConsoleColor.White);
                        SfxLogic.FireSfx("LORDARIA_BreakBlock");
                        System.Threading.Thread.Sleep(20);
                        ColorGrid.RestoreColorSnapshot(data);
                    });
                    ActionFactory.AddCodeInTransitionQueue(() =>
                    {
                        System.Threading.Thread.Sleep(250);
                    });

                    Floaters.DisplayNotify(target.GetNaturalName() + " has been blinded");
                    // A damage of -1 is stored, and the sand still costs 1 durability.
                    ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = null, damage = -1, damagedItem = payload ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };
                }
            }
            else
            {
                // Any other item hits with the computed damage and the punch animations, costs 1
                // durability and passes a text value in inputPayload.
                ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? "MP_Punch_Attack" : "MP_2Circle_Defense", damage = report.damage, damagedItem = payload ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1, inputPayload = "Act NOW!!!" };
            }

            #region mission end
            // Runs whether or not the sand blinded, with the good flag from the damage calculation
            // made above.
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Execute
        /// </summary>
        public Action<OperationContext> MISSION_Execute => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Execute is a plain strike that plays no microprogram and costs 1 durability.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = null, damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Invoke
        /// </summary>
        public Action<OperationContext> MISSION_Invoke => (ocx) =>
        {
            // Starts the viral invoke microprogram with the operation context, with no battle
            // guard or execution context.
            SB.RunMicroprogram("MP_ViralInvoke", null, null, null, ocx);
        };

        /// <summary>
        /// MISSION_Loop
        /// </summary>
        public Action<OperationContext> MISSION_Loop => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Loop is the same plain strike as Execute: no microprogram and a durability loss of
            // 1.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = null, damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good);
            #endregion
        };

        /// <summary>
        /// MISSION_Steal
        /// </summary>
        public Action<OperationContext> MISSION_Steal => (ocx) =>
        {
            var ctx = ocx.ctx_Rationale;
            var actors = new OperationActors(ocx);
            // The state's rnd drives both the victim choice and the success roll; the excuse text
            // below uses Globals.IntemporalRandom instead.
            var r = ocx.ctx_Rationale.State.rnd;
            var party1 = ocx.Input;
            WorldEntity party2;

            // This flag is true when the actor is in EnemyParty. The victim is
            // then picked from FriendlyParty, and otherwise from EnemyParty, so the thief always
            // robs the opposing side.
            bool isEnemyThief = ocx.ctx_Rationale.GameCtx.EnemyParty.Contains(party1);
            List<WorldEntity> pickerz = new List<WorldEntity>();
            if (isEnemyThief)
            {
                // Null slots are filtered out, so the victim is always taken from a filled slot of
                // the opposing party.
                pickerz.AddRange(ocx.ctx_Rationale.GameCtx.FriendlyParty.Where(it => it != null));
            }
            else
            {
                pickerz.AddRange(ocx.ctx_Rationale.GameCtx.EnemyParty.Where(it => it != null));
            }
            party2 = pickerz.PickOne(r);

            // chance runs 0 to 99, so success below 66 is 66 in 100.
            int chance = r.Next(100);
            bool success = chance < 66;

            // The steal guarantee fact is used up by one steal: it forces success and is then
            // removed.
            if (FactsManager.IsSet(FactsManager.VALOR + "_StealGuarantee", ocx.ctx_Rationale))
            {
                success = true;
                FactsManager.Remove(FactsManager.VALOR + "_StealGuarantee", ocx.ctx_Rationale);
            }

            // Victims without a character identity, or carrying the blinded passive in their
            // character Items, are always robbed. The honesty fact checked next overrides all of
            // these and forces failure.
            if (party2.CharacterIdentity == null)
                success = true;
            else
            {
                var blindStatus = party2.CharacterIdentity.Items.FirstOrDefault(it => it.Name == "PASSIVE_BEFOREATTACK_Blinded");
                if (blindStatus != null)
                    success = true;
            }

            bool honesty = FactsManager.IsSet(FactsManager.VALOR + "_Honesty", ocx.ctx_Rationale);
            if (honesty)
                success = false;

            if (success)
            {
                var items = party2.GetItems();
                // Special items are never taken; the stolen item is picked at random from the rest
                // of the victim's items.
                var workItems = items.Where(it => !it.IsSpecialItem()).ToList();
                if (workItems != null && workItems.Count > 0)
                {
                    var target = workItems.PickOne(r);
                    party2.GetItems().Remove(target);
                    // A friendly thief puts the loot into the control entity's inventory, not its
                    // own, while an enemy thief adds it to its own character Items.
                    bool isFriendlyThief = ocx.ctx_Rationale.GameCtx.FriendlyParty.Contains(party1);
                    if (isFriendlyThief)
                    {
                        WorldEntity orb = ocx.ctx_Rationale.GameCtx.GetControlEntity();
                        List<ItemEntity> orbItems = orb.GetItems();
                        orbItems.Add(target);
                    }
                    else
                    {
                        party1.CharacterIdentity.Items.Add(target);
                    }
                    Floaters.DisplayNotify("Item " + target.GetNaturalName() + " was successfully stolen from " + party2.GetNaturalName());
                }
                else
                {
                    Floaters.DisplayNotify("Enemy " + party2.GetNaturalName() + " doesn't have any items to steal");
                }
            }
            else
            {
                // Failure messages appear only for friendly thieves; an enemy's failed steal shows
                // nothing.
                bool isfriendlyParty = ocx.ctx_Rationale.GameCtx.FriendlyParty.Contains(party1);
                if (isfriendlyParty)
                {
                    if (honesty)
                    {
                        // Repeated entries weight the random pick: the "didn't feel like stealing"
                        // line has 3 of 8 chances, as does "Didn't wanna do it".
                        string[] excuses = new string[]
                        {
                            party1.GetName() + " didn't feel like stealing",
                            party1.GetName() + " didn't feel like stealing",
                            party1.GetName() + " didn't feel like stealing",
                            "Didn't wanna do it",
                            "Didn't wanna do it",
                            "Didn't wanna do it",
                            "Felt too kind to steal",
                            "Being honest here"
                        };
                        Floaters.DisplayNotify(excuses.PickOne(Globals.IntemporalRandom));
                    }
                    else
                    {
                        Floaters.DisplayNotify("Failed to perform thievery");
                    }
                }
            }
            // The battle check runs after every outcome, success or failure.
            BattleWorkFlow.BattleCheck(ocx.ctx_Rationale, false);
        };

        /// <summary>
        /// MISSION_Escape
        /// </summary>
        public Action<OperationContext> MISSION_Escape => (ocx) =>
        {
            // A locked battle refuses escape before any roll, move or state change.
            if (BattleWorkFlow.Locked)
            {
                Floaters.DisplayNotify("Failed to escape. Battle Terrain is Locked.");
                return;
            }

            var ctx = ocx.ctx_Rationale;
            // Enemy references are refreshed before the enemy party is inspected below.
            BattleWorkFlow.RefreshEnemyPartyReferences(ctx);

            var actors = new OperationActors(ocx);
            var r = ocx.ctx_Rationale.State.rnd;
            var party1 = ocx.Input;

            // chance runs 0 to 99, so 95 of 100 rolls succeed.
            int chance = r.Next(100);
            bool success = chance < 95;

            // With no enemy holding a character identity the roll always succeeds, though the
            // no-escape fact or a lack of moves can still stop the escape.
            bool haveEnemies = ctx.GameCtx.EnemyParty.Any(it => it != null && it.CharacterIdentity != null);
            if (!haveEnemies)
                success = true;

            bool isFriendlyParty = false;
            // Party membership is matched by Serial rather than by reference, and null slots are
            // skipped.
            for (int i = 0; i < ocx.ctx_Rationale.GameCtx.FriendlyParty.Length; i++)
            {
                var it = ocx.ctx_Rationale.GameCtx.FriendlyParty[i];
                if (it != null && it.Serial == party1.Serial)
                {
                    isFriendlyParty = true;
                    break;
                }
            }

            var ctrl = ctx.GameCtx.GetControlEntity();
            var tentLoc = party1.Location;
            // A friendly actor escapes as the whole party: the control entity becomes the mover
            // and its location the starting point. An enemy moves from its own location.
            if (isFriendlyParty)
            {
                tentLoc = ctrl.Location;
                party1 = ctrl;
            }

            bool guarantee = false;
            if(isFriendlyParty) // if and only if we're being the ones doing this
            {
                // The escape guarantee fact is used up when it fires; it forces success and allows
                // the step-over fallback below.
                if (FactsManager.IsSet(FactsManager.VALOR + "_EscapeGuarantee", ocx.ctx_Rationale))
                {
                    FactsManager.Remove(FactsManager.VALOR + "_EscapeGuarantee", ocx.ctx_Rationale);
                    success = true;
                    guarantee = true;
                }
            }

            var possibleMoves1 = WorldManipulation.GetPossibleMoves(ctx, tentLoc);
            bool escapeConditions1 = possibleMoves1.Count > 0;
            // Only a guaranteed escape falls back to step-over moves when the ordinary move search
            // finds none.
            if(guarantee && !escapeConditions1)
            {
                possibleMoves1 = WorldManipulation.GetPossibleMovesStepOver(ctx, tentLoc);
                escapeConditions1 = possibleMoves1.Count > 0;
            }
            

            // The no-escape fact overrides both the roll and the guarantee.
            bool denyEscape = FactsManager.IsSet(FactsManager.VALOR + "_NoEscape", ocx.ctx_Rationale);
            if (denyEscape)
                success = false;

            if (success && escapeConditions1)
            {
                // One possible move is picked at random, and its second element is passed to Move
                // as the destination from the starting location.
                var ret = possibleMoves1.PickOne(r);
                WorldManipulation.Move(ctx, party1, ret.Item2, tentLoc);
                if (isFriendlyParty)
                {
                    // Each enemy loses MISSION_Fight. Its identity is copied back onto the world
                    // entity at its location when the serials match, and then its slot is set to
                    // null; empty slots are nulled as well.
                    for(int i = 0; i < ctx.GameCtx.EnemyParty.Length; i++)
                    {
                        var item = ctx.GameCtx.EnemyParty[i];
                        if (item != null)
                        {
                            item.CharacterIdentity?.Missions?.Remove("MISSION_Fight");

                            var itemLoc = item.Location;
                            var instanceItem = ctx.State.GetEntity(itemLoc);
                            if (instanceItem.Serial == item.Serial)
                            {
                                if (item.CharacterIdentity != null) instanceItem.CharacterIdentity = item.CharacterIdentity;
                                else if (item.TerrainIdentity != null) instanceItem.TerrainIdentity = item.TerrainIdentity;
                                else if (item.ItemIdentity != null) instanceItem.ItemIdentity = item.ItemIdentity;
                            }
                        }
                        ctx.GameCtx.EnemyParty[i] = null;
                    }

                    // Friendly members also lose MISSION_Fight so no battle mission stays on the
                    // party after the escape.
                    for (int i = 0; i < ctx.GameCtx.FriendlyParty.Length; i++)
                    {
                        var item = ctx.GameCtx.FriendlyParty[i];
                        if (item != null)
                            item.CharacterIdentity?.Missions?.Remove("MISSION_Fight");
                    }

                    Floaters.DisplayNotify("Party has escaped successfully");
                    // Queued transition code is waited on before the context is switched back to
                    // WORLD and the battle variables are reset.
                    ActionFactory.WaitForTransitionQueue();

                    if (ctx.State.Context == GameContext.BATTLE)
                        ctx.State.Context = GameContext.WORLD;

                    // set the world music back out
                    MusicLogic.HoldOnMusic();

                    // reset the battle var
                    BattleWorkFlow.ResetBattleVariables(ctx);

                    // clear some facts
                    ctx.State.Facts.Spoils = 0;
                    // Chronon is cleared from the control entity's carry slot and from its
                    // inventory (first match only), as in Rescue and Elevate.
                    var carry = ctrl.GetCarry();
                    if (carry != null && carry.Name == "Chronon")
                        ctrl.SetCarry(null);
                    var succession = ctrl.GetItems().FirstOrDefault(it => it.Name == "Chronon");
                    if (succession != null)
                        ctrl.GetItems().Remove(succession);

                    

                    // Do a forced world update.
                    TimeFlow.PerformStep();
                    // The refresh follows the forced world step, so it sees the moved party.
                    ctx.Refresh();

                    ActionFactory.UseScreenshotNextFullContextTransaction = true;
                    // The transition screenshot is a blank character grid the size of the raster,
                    // and the screenshot flag is set both before and after the escape transition
                    // is scheduled.
                    ActionFactory.TransitionScreenshot = AsciiHelpers.GetFilled2dCharArray(Globals.raster.Width, Globals.raster.Height, ' ');
                    MusicLogic.HoldOnMusic();
                    ActionFactory.ScheduleEscapeTransition(ctx);
                    ActionFactory.UseScreenshotNextFullContextTransaction = true;
                    // Returning here skips the final battle check, because the battle has already
                    // been closed above.
                    return;
                }
                else
                {
                    // An enemy that escapes only moves and shows a message; the battle goes on and
                    // the check below runs.
                    Floaters.DisplayNotify(party1.GetNaturalName() + " has escaped from the battle");
                }
            }
            else
            {
                // The cornered message is shown only for friendly actors; enemies fail silently in
                // every branch.
                if (!escapeConditions1)
                {
                    if (isFriendlyParty)
                        Floaters.DisplayNotify("Party is cornered and cannot escape");
                }
                else if (isFriendlyParty)
                {
                    if(denyEscape)
                    {
                        // Repeated entries weight the pick: the "didn't feel like escaping" line
                        // has 3 of 10 chances.
                        string[] excuses = new string[]
                        {
                            party1.GetName() + " didn't feel like escaping",
                            party1.GetName() + " didn't feel like escaping",
                            party1.GetName() + " didn't feel like escaping",
                            "I'm not a coward",
                            "Fighting until the end",
                            "Gotta keep fighting",
                            "No escape",
                            "Got heavy legs",
                            "Glued to the ground",
                            "Your legs won't move"
                        };
                        var randomExcuse = excuses.PickOne(Globals.IntemporalRandom);
                        Floaters.DisplayNotify(randomExcuse);
                    }
                    else
                    {
                        Floaters.DisplayNotify("Failed to escape");
                    }
                }
            }
            BattleWorkFlow.BattleCheck(ocx.ctx_Rationale, false);
        };

        /// <summary>
        /// MISSION_Consume
        /// </summary>
        public Action<OperationContext> MISSION_Consume => (ocx) =>
        {
            var session = ocx.Input;
            var character = session.CharacterIdentity;
            // Only entities with a character identity can consume; others return without a
            // message.
            if (character == null)
                return;
            var carry = session.GetCarry();
            if (carry == null || carry.Name == "Nothing")
            {
                Floaters.DisplayNotify(session.GetName() + " was unable to consume [ Nothing ]");
            }
            else
            {
                // Consuming spends half the carried item's Value and heals a fifth of it, both
                // with integer division: Value 37 costs 18 and gives 7 hp, leaving 19. A Value of
                // 1 costs 0 and gives 0.
                long spenddur = carry.Value / 2;
                long gain = carry.Value / 5; // 20%
                character.Value += gain;
                character.Carry.Value -= spenddur;
                // The carry slot is emptied only when Value drops below zero, not when it reaches
                // zero.
                if (character.Carry.Value < 0)
                    character.Carry = null;
                Floaters.DisplayNotify($"{session.GetName()} consumed {spenddur} DUR from [{carry.GetNaturalName()}]\n[ +{gain}hp ]");
            }
        };

        /// <summary>
        /// MISSION_Salvage
        /// </summary>
        public Action<OperationContext> MISSION_Salvage => (ocx) =>
        {
            // Looks up the character entity action with the same mission name and runs it with
            // this context.
            var lootSol = ActionFactory.FetchCharacterEntityAction("MISSION_Salvage");
            lootSol(ocx);
        };

        /// <summary>
        /// MISSION_Use
        /// </summary>
        public Action<OperationContext> MISSION_Use => (ocx) =>
        {
            // EntityUse returns a message; a null or whitespace result shows nothing.
            string effect = GlobalWorldWorkFlow.EntityUse(ocx);
            if(!string.IsNullOrWhiteSpace(effect))
            {
                Floaters.DisplayNotify(effect);
            }
        };

        /// <summary>
        /// MISSION_Equip
        /// </summary>
        public Action<OperationContext> MISSION_Equip => (ocx) =>
        {
            // Equips onto the target when there is one and otherwise onto the actor. A payload
            // array gives only its first element, and a missing payload ends the handler with no
            // change.
            var entity = ocx.Output ?? ocx.Input;
            if (entity == null)
                return;
            ItemEntity[] items = ocx.ctx_Payload as ItemEntity[];
            ItemEntity item = ocx.ctx_Payload as ItemEntity;
            ItemEntity finalItem;
            if (items != null && items.Length > 0)
                finalItem = items[0];
            else if (item != null)
                finalItem = item;
            else
                return;
            GlobalWorldWorkFlow.EntityEquip(ocx.ctx_Rationale, entity, finalItem);
            GlobalWorldWorkFlow.DisplayEntityEquip(entity, finalItem);

            // Waits for transition code queued while the equip was displayed.
            ActionFactory.WaitForTransitionQueue();
        };

        /// <summary>
        /// MISSION_Inspect
        /// </summary>
        public Action<OperationContext> MISSION_Inspect => (ocx) =>
        {
            // The entity to inspect is the first payload array element, else the single payload
            // item, else the target entity's underlying entity.
            ItemEntity[] items = ocx.ctx_Payload as ItemEntity[];
            ItemEntity item = ocx.ctx_Payload as ItemEntity;
            WorldBaseEntity target = null;
            if (items != null && items.Length > 0)
                target = items[0];
            else if (item != null)
                target = item;
            else if (ocx.Output != null)
                target = ocx.Output.GetEntity();

            if(target != null)
            {
                // Dispatches on runtime type; any entity that is not an item, character or terrain
                // matches no case and shows nothing.
                switch(target)
                {
                    case ItemEntity it:
                        GlobalWorldWorkFlow.DisplayItemStats(it);
                        break;
                    case CharacterEntity it:
                        GlobalWorldWorkFlow.DisplayCharacterStats(it);
                        break;
                    case TerrainEntity it:
                        GlobalWorldWorkFlow.DisplayTerrainStats(it);
                        break;
                }
            }
        };

        /// <summary>
        /// MISSION_CoreElevate
        /// </summary>
        public Action<OperationContext> MISSION_CoreElevate => (ocx) =>
        {
            var entity = ocx.Input;

            // The armed-core fact decides the whole mission: without it the battle is abandoned,
            // and with it a new core fight is set up.
            bool canDoit = FactsManager.IsSet(FactsManager.DUNGEON + "_COREISARMED");
            if (!canDoit)
            {
                Floaters.DisplayNotify("The core is rejecting your interaction");
                ActionFactory.WaitForTransitionQueue();
                // A screenshot of the current raster is kept for the transition before the context
                // returns to WORLD.
                ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
                ocx.ctx_Rationale.GameCtx.LastDirectionKey = ConsoleKey.Enter;

                ocx.ctx_Rationale.State.Context = GameContext.WORLD;
                var enemies = ocx.ctx_Rationale.State.GameState.EnemyParty;
                // Each enemy loses MISSION_Fight and every slot is set to null, including slots
                // that were already empty.
                for (int i = 0; i < enemies.Length; i++)
                {
                    WorldEntity place = enemies[i];
                    if (place != null)
                    {
                        // An enemy without a CharacterIdentity has no missions to remove.
                        var msgz = place.CharacterIdentity?.Missions;
                        msgz?.Remove("MISSION_Fight");
                    }
                    enemies[i] = null;
                }

                ActionFactory.WaitForTransitionQueue();

                // After a forced world step the time chain is cleared, and a music update is
                // queued to run with the next transition.
                TimeFlow.PerformStep();
                TimeFlow.ClearTimeChain();
                ActionFactory.UseScreenshotNextFullContextTransaction = true;
                ActionFactory.AddCodeInTransitionQueue(() =>
                {
                    MusicLogic.UpdateMusic(ocx.ctx_Rationale);
                });
            }
            else
            {
                // The elevate transition plays and is waited on before the enemy slots are filled.
                ActionFactory.TransitionScreenshot = Globals.raster.GetRaster();
                ActionFactory.RequestTransition(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_CoreElevate", ctx_payload = "Battle12_PreBoss" });
                ActionFactory.WaitForTransitionQueue();

                // Enemy slots 0 to 2 are filled with fresh clones of two templates, each given
                // MISSION_Fight and wrapped in a new WorldEntity.
                var enemy1 = (CharacterEntity)CharacterTemplates.Satellite.Clone();
                enemy1.Missions.Add("MISSION_Fight");
                ocx.ctx_Rationale.GameCtx.EnemyParty[0] = new WorldEntity(enemy1);
                var enemy2 = (CharacterEntity)CharacterTemplates.Pointer.Clone();
                enemy2.Missions.Add("MISSION_Fight");
                ocx.ctx_Rationale.GameCtx.EnemyParty[1] = new WorldEntity(enemy2);
                var enemy3 = (CharacterEntity)CharacterTemplates.Satellite.Clone();
                enemy3.Missions.Add("MISSION_Fight");
                ocx.ctx_Rationale.GameCtx.EnemyParty[2] = new WorldEntity(enemy3);

                // The control entity's world hold is switched to the Wishful element for this
                // fight.
                ocx.ctx_Rationale.GameCtx.GetControlEntity().WorldHold.SetElement(Element.Wishful);

                // The waiting counters of the first three slots on both sides are set to 0 so the
                // new fight starts every combatant from zero.
                ocx.ctx_Rationale.GameCtx.FriendlyWaiting[0] = 0;
                ocx.ctx_Rationale.GameCtx.FriendlyWaiting[1] = 0;
                ocx.ctx_Rationale.GameCtx.FriendlyWaiting[2] = 0;
                ocx.ctx_Rationale.GameCtx.EnemyWaiting[0] = 0;
                ocx.ctx_Rationale.GameCtx.EnemyWaiting[1] = 0;
                ocx.ctx_Rationale.GameCtx.EnemyWaiting[2] = 0;

                // The second transition carries a callback that forces a battle scene update; the
                // battle is unlocked only after that transition has been waited on.
                ActionFactory.RequestTransition(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_HalfWormHole", ctx_payload = new Action(() =>
                {
                    BattleSceneController.BattleForceUpdate(ocx.ctx_Rationale, true);
                }) });
                ActionFactory.WaitForTransitionQueue();
                BattleWorkFlow.LockBattle(false);
                
                // The time chain is cleared and the rationale refreshed inside the TimeFlow.Sync
                // scope, which ends with the using block.
                using (TimeFlow.Sync)
                {
                    TimeFlow.ClearTimeChain();
                    ocx.ctx_Rationale.Refresh();
                }
            }
        };

        /// <summary>
        /// MISSION_Elevate
        /// </summary>
        public Action<OperationContext> MISSION_Elevate => (ocx) =>
        {
            // Only a target named exactly VoidPointer can be elevated; anything else gets a
            // message and no change.
            var entity = ocx.Output;
            var entityName = entity.GetName();

            if(entityName != "VoidPointer")
            {
                Floaters.DisplayNotify("Unable to elevate. Target is not a valid pointer type.");
                return;
            }

            

            // Counts enemies whose value is above zero; exactly one must remain, so elevation is
            // refused while other enemies still have value, and also when none do.
            var someEnemy = ocx.ctx_Rationale.State.GameState.EnemyParty.Where(it => it != null && it.GetValue() > 0);
            var enemyCount = someEnemy.Count();

            if (enemyCount != 1)
            {
                Floaters.DisplayNotify("Unable to elevate. The target is being protected.");
                return;
            }

            // Both loops start at 1 and leave slot 0 alone: friendly waiting counters from slot 1
            // are zeroed, and enemy slots from 1 are emptied along with their counters.
            for (int i = 1; i < ocx.ctx_Rationale.GameCtx.FriendlyParty.Length; i++)
            {
                ocx.ctx_Rationale.GameCtx.FriendlyWaiting[i] = 0;
            }
            for (int i = 1; i < ocx.ctx_Rationale.GameCtx.EnemyParty.Length; i++)
            {
                ocx.ctx_Rationale.GameCtx.EnemyParty[i] = null;
                ocx.ctx_Rationale.GameCtx.EnemyWaiting[i] = 0;
            }
            // Spoils are zeroed and any Chronon is removed from the carry slot and inventory
            // before the core battle starts.
            ocx.ctx_Rationale.State.Facts.Spoils = 0;
            var ctrl = ocx.ctx_Rationale.GameCtx.GetControlEntity();
            var ctrlCarry = ctrl.GetCarry();
            if (ctrlCarry != null && ctrlCarry.Name == "Chronon")
                ctrl.SetCarry(null);
            var ctrlItems = ctrl.GetItems();
            var ctrlItem = ctrlItems.FirstOrDefault(it => it.Name == "Chronon");
            if (ctrlItem != null)
                ctrlItems.Remove(ctrlItem);
            
            var rt = ocx.ctx_Rationale;
            // A weapon serial kept in a fact is restored when the value is not -1. The fact is
            // removed, and the inventory item with that serial is taken out of the inventory and
            // set as the carried item.
            long prevWeaponSerial = FactsManager.GetLong(FactsManager.FIRMWARECARELESS_SIMON_WEAPONBOSS, rt);
            if (prevWeaponSerial != -1)
            {
                FactsManager.Remove(FactsManager.FIRMWARECARELESS_SIMON_WEAPONBOSS, rt);
                var myItem = ctrlItems.FirstOrDefault(it => it.Serial == prevWeaponSerial);
                if (myItem != null)
                {
                    ctrlItems.Remove(myItem);
                    ctrl.SetCarry(myItem);
                }
            }
            // Queued code logs a message, waits, fades the music out, waits again and plays the
            // pointer sound, all as part of the transition rather than at once.
            ActionFactory.AddCodeInTransitionQueue(() =>
            {
                MetaLogger.Log(MetaLogger.MetaLogLevel.INFO, "[WARN] CONTEXT LOST", "Text");

                System.Threading.Thread.Sleep(255);
                MusicLogic.FadeOut();
                System.Threading.Thread.Sleep(255);
                SfxLogic.FireSfx("OpenPointer");
            });
            SB.RunMicroprogram("MP_OpenPointer", null, null, null, null, false, false, false, false, true, null, false, null, null);
            // The transaction queue is cleared right after the pointer microprogram and before the
            // context switches to COREBATTLE.
            ActionFactory.ClearTransactionQueue();
            ocx.ctx_Rationale.State.Context = GameContext.COREBATTLE;
            
            ActionFactory.RequestTransition(new ScenePackage() { Raster = GameEngine.Transition_SubRaster, Name = "TR_ChrononElevate", ctx_payload = "Battle12_Boss" });
            ActionFactory.WaitForTransitionQueue();
            // The core battle instance is set up only after the elevate transition has been waited
            // on.
            StepBack.WorldEmulator.CoreBattleContext.InitInstance("CarelessFirmwareBattle", ocx);
        };

        /// <summary>
        /// MISSION_Corrupt
        /// </summary>
        public Action<OperationContext> MISSION_Corrupt => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Friendly attacks play no microprogram, and enemy attacks play the corruption damage
            // animation. The extra true and false arguments to ExecuteBattleAction are shared with
            // Singuline, Doubline, Rapine and Rapine2.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? null : "MP_CorruptionDamage", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good, true, false);
            #endregion
        };

        /// <summary>
        /// MISSION_Singuline
        /// </summary>
        public Action<OperationContext> MISSION_Singuline => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Friendly attacks play nothing, and enemy attacks play a single-laser defense
            // animation, at a cost of 1 durability.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? null : "MP_OneLaser_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good, true, false);
            #endregion
        };

        /// <summary>
        /// MISSION_Doubline
        /// </summary>
        public Action<OperationContext> MISSION_Doubline => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            // Doubline doubles the power, so Power 5 is sent as 10.
            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower * 2);
            // The doubled power costs 3 durability, and enemy attacks play the two-laser defense
            // animation.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? null : "MP_TwoLaser_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 3 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good, true, false);
            #endregion
        };

        /// <summary>
        /// MISSION_Rapine
        /// </summary>
        public Action<OperationContext> MISSION_Rapine => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Plain power at 1 durability; enemy attacks play the fast single-laser animation and
            // friendly attacks play none.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? null : "MP_OneLaserFast_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good, true, false);
            #endregion
        };

        /// <summary>
        /// MISSION_Rapine2
        /// </summary>
        public Action<OperationContext> MISSION_Rapine2 => (ocx) =>
        {
            #region mission begin
            bool skipCombat = !BattleWorkFlow.BeginBattleAction(ocx);
            if (skipCombat)
                return;
            #endregion

            long attackPower = (ocx.ctx_Payload as ItemWeapon)?.Power ?? ocx.Input.GetCarry().Power;
            (int damage, bool good) report = ElementLogic.CalculateAttack(ocx.ctx_Rationale, ocx.Input, ocx.Output, attackPower);
            // Same as Rapine except that enemy attacks play the fast two-laser animation.
            ocx.ctx_ExecutionContext = new OperationExecutionContext() { microprogram = ocx.FriendlyAttacking ? null : "MP_TwoLaserFast_Defense", damage = report.damage, damagedItem = ocx.ctx_Payload as ItemWeapon ?? ocx.ctx_Actors.attacker.GetCarry(), durLoss = 1 };

            #region mission end
            BattleWorkFlow.ExecuteBattleAction(ocx, report.good, true, false);
            #endregion
        };
    }
}
