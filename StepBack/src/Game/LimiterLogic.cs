/*
 * Limits character health and weapon durability to a free base plus the square of the relevant
 * item power. An excess is reduced step by step rather than all at once. Each penalty call removes
 * a fixed fraction of the current value, or sets the value to the cap once that cut would reach
 * it. ApplyLimitsParty applies both penalties to the first three friendly party slots.
 */
using StepBack.Models;
using StepBack.WorldEmulator;
using System;

namespace StepBack.Game
{
    public static class LimiterLogic
    {

        public static int FREE_MAXHEALTH = 35;
        public static int FREE_MAXDUR = 15;
        public static double OVERHEAL_PENALTY = 0.069;
        public static double OVERDUR_PENALTY = 0.042;

        /// <summary>
        /// With no carried item, the Nothing template's power is used. Example: power 4 gives 35 +
        /// 16 = 51. A null character has no limit (long.MaxValue).
        /// </summary>
        public static long GetCharacterMaxHealth(CharacterEntity character)
        {
            if (character == null)
                return long.MaxValue;
            var carry = character.Carry ?? Items.ItemTemplates.Nothing;

            long armorPower = carry.Power;
            long maxHealth = FREE_MAXHEALTH + armorPower * armorPower;
            return maxHealth;
        }

        /// <summary>
        /// Same shape as the health limit: power 3 gives 15 + 9 = 24, and a null weapon is never
        /// capped.
        /// </summary>
        public static long GetWeaponMaxdur(ItemWeapon? weapon)
        {
            if (weapon == null)
                return long.MaxValue;
            long weaponPower = weapon.Power;
            long maxDur = FREE_MAXDUR + weaponPower * weaponPower;
            return maxDur;
        }

        public static bool IsCharacterOverheal(CharacterEntity? character)
        {
            if (character == null)
                return false; 
            var currentHealth = character.Value;
            var carry = character.Carry ?? Items.ItemTemplates.Nothing;

            long armorPower = carry.Power;
            long maxHealth = GetCharacterMaxHealth(character);
            return currentHealth > maxHealth;
        }

        public static void ApplyOverhealPenalty(CharacterEntity character)
        {
            var currentHealth = character.Value;
            var carry = character.Carry ?? Items.ItemTemplates.Nothing;
            long armorPower = carry.Power;
            long maxHealth = GetCharacterMaxHealth(character);

            if (currentHealth > maxHealth)
            {
                // Convert.ToInt64 rounds to the nearest integer. With a cap of 51, health 100
                // loses round(6.9) = 7 and becomes 93. Health 53 would lose 4 and fall to 49, so
                // it is set to 51 instead.
                long damage = Convert.ToInt64(currentHealth * OVERHEAL_PENALTY);
                if (currentHealth - damage > maxHealth && damage >= 1)
                {
                    character.Value -= damage;
                }
                else
                {
                    character.Value = maxHealth; // Set the health to maxHealth if it goes below the maximum limit
                }
            }
        }

        public static bool IsWeaponOverdur(ItemWeapon weapon)
        {
            var currentDur = weapon.Value;
            long maxDur = LimiterLogic.GetWeaponMaxdur(weapon);
            return currentDur > maxDur; 
        }

        public static void ApplyOverdurPenalty(ItemWeapon weapon)
        {
            var currentDur = weapon.Value;
            long maxDur = LimiterLogic.GetWeaponMaxdur(weapon);
            if (currentDur > maxDur)
            {
                // With a cap of 24, durability 100 loses round(4.2) = 4 and becomes 96. Durability
                // 25 loses 1, which would not stay above 24, so it is set to 24.
                long penalty = Convert.ToInt64(currentDur * OVERDUR_PENALTY);
                if (currentDur - penalty > maxDur && penalty >= 1)
                {
                    weapon.Value -= penalty;
                }
                else
                {
                    weapon.Value = maxDur;
                }
            }
        }

        internal static void ApplyLimitsParty(Rationale rat)
        {
            var chars = rat.GameCtx.FriendlyParty;
            // Assumes FriendlyParty has at least three slots. Empty slots and entities without a
            // CharacterIdentity are skipped, and only a carried ItemWeapon gets the durability
            // penalty.
            for (int i = 0; i < 3; i++)
            {
                WorldEntity? worldEntity = chars[i];
                if (worldEntity != null && worldEntity.CharacterIdentity != null) 
                {
                    ApplyOverhealPenalty(worldEntity.CharacterIdentity);
                    ItemEntity? ie = worldEntity.CharacterIdentity.Carry;
                    if (ie is ItemWeapon weapon) ApplyOverdurPenalty(weapon);
                }
            }
        }

    }
}
