/*
 * Computes damage from a range plus armor, dodge, crit and stress modifiers. The public overloads
 * collect these values from either a GameEntity target or an IDestroyableGeometry target. A
 * GameEntity target contributes its armor and, optionally, geometry buffs; geometry contributes
 * armor and reduction only, with no dodge or crit. Both hand the values to the private overload,
 * which rolls and combines them into a Damage result. Every roll uses the injected IRandom.
 */
using System;
using Apocalypse.Data;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Common;
using Apocalypse.Services.Network;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Result of one damage roll; EntityDamager overwrites DamageValue after applying it.
/// </summary>
public class Damage
{
    public float DamageValue;

    public bool IsCrit;

    public bool IsDodged;
}

namespace Apocalypse.Commands.UnitAction
{
    public class DamageCalculator
    {
        [NotNull]
        private readonly GameSettings _gameSettings;

        [NotNull]
        private readonly IRandom _random;

        private readonly GeometryBuffCalculator _geometryBuffCalculator;


        public DamageCalculator([NotNull] GameSettings gameSettings, [NotNull] IRandom random, GeometryBuffCalculator geometryBuffCalculator)
        {
            _gameSettings = gameSettings;
            _random = random;
            _geometryBuffCalculator = geometryBuffCalculator;
        }

        [NotNull]
        public Damage CalculateDamage([NotNull] GameEntity attacker, [NotNull] GameEntity target, IntRange damageRange, DamageSettings config)
        {
            var attackerUnit = attacker as HumanUnit;
            var targetUnit = target as HumanUnit;

            // Stress is a bit in State. Only a HumanUnit can count as stressed; other entities
            // never are.
            var isAttackerStressed = attackerUnit != null && (attackerUnit.State.Value & State.Stressed) != 0;
            var isTargetStressed = targetUnit != null && (targetUnit.State.Value & State.Stressed) != 0;

            var armor = target.Armor;
            // IgnoreArmor or missing armor zeroes all three defensive values, while IgnoreDodge
            // removes only dodge.
            var armorValue = config.IgnoreArmor || !armor.HasValue ? 0f : armor.Value.ShieldValue;
            var damageReduction = config.IgnoreArmor || !armor.HasValue ? 0f : armor.Value.DamageReduction;
            var dodgeChance = config.IgnoreArmor || config.IgnoreDodge || !armor.HasValue ? 0f : armor.Value.DodgeChance;

            // Crit needs both the setting and a HumanUnit attacker, whose weapon supplies the
            // chance and multiplier.
            var critChance = config.IsCritPossible && attackerUnit != null ? attackerUnit.Weapon.Value.CritChance.Value : 0f;
            var critMultiplier = config.IsCritPossible && attackerUnit != null ? attackerUnit.Weapon.Value.CritMultiplier : 0f;

            // apply geometry bonuses
            if (config.ApplyGeometryBuffs)
            {
                var geometryBuffs = _geometryBuffCalculator.GetGeometryBuffs(attacker, config.BulletLaunchPosition, target);
                if (geometryBuffs != null)
                {
                    // Buffs are added only to stats that the settings do not ignore. For example,
                    // a geometry shield is not applied when IgnoreArmor is set.
                    if (!config.IgnoreArmor)
                    {
                        armorValue += geometryBuffs.Shield;
                        damageReduction += geometryBuffs.DamageReduction;
                    }

                    if (!config.IgnoreArmor && !config.IgnoreDodge)
                    {
                        dodgeChance += geometryBuffs.Dodge;
                    }

                    if (config.IsCritPossible)
                    {
                        critChance += geometryBuffs.CritChance;
                        critMultiplier += geometryBuffs.CritMultiplier;
                    }

                    // The multiplier scales both bounds and truncates, e.g. 10..15 with 1.5
                    // becomes 15..22.
                    damageRange = new IntRange(
                        (int) (damageRange.From * geometryBuffs.DamageMultiplier),
                        (int) (damageRange.To * geometryBuffs.DamageMultiplier)
                    );
                }
            }

            var damageDone = CalculateDamage(damageRange, isAttackerStressed, isTargetStressed, armorValue, damageReduction, dodgeChance, critChance, critMultiplier);

            return damageDone;
        }

        [NotNull]
        public Damage CalculateDamage([NotNull] GameEntity attacker, 
            [NotNull] IDestroyableGeometry target,
            IntRange damageRange,
            bool ignoreArmor)
        {
            var attackerUnit = attacker as HumanUnit;
            var isAttackerStressed = attackerUnit != null && (attackerUnit.State.Value & State.Stressed) != 0;

            // No dodge or crit against geometry, and the target is never treated as stressed.
            var armorValue = ignoreArmor ? 0f : target.Armor;
            var damageReduction = ignoreArmor ? 0f : target.DamageReduction;
            
            var damageDone = CalculateDamage(damageRange, isAttackerStressed, false, armorValue, damageReduction, 0, 0, 0);
            
            return damageDone;
        }

        [NotNull]
        private Damage CalculateDamage(IntRange damageRange, bool isAttackerStressed, bool isTargetStressed, float armorValue, float damageReduction, float dodgeChance, float critChance, float critMultiplier)
        {
            float damage = _random.Range(damageRange.From, damageRange.To);

            // Armor is a percentage of damage removed: armor 25 keeps 75%, so a roll of 20 becomes
            // 15.
            var armorConceder = (100f - armorValue) / 100f;
            damage *= armorConceder;

            // Stress modifiers are added as deltas rather than multiplied. An attacker's 1.2 and a
            // target's 1.3 give 1.5, not 1.56.
            var stressMultiplier = 1f;
            if (isAttackerStressed)
            {
                stressMultiplier += _gameSettings.DamageModifierWhenStressed - 1;
            }

            if (isTargetStressed)
            {
                stressMultiplier += _gameSettings.GetDamageModifierWhenStressed - 1;
            }

            damage *= stressMultiplier;

            var damageDone = new Damage();

            // only if attacker has crit to avoid random
            if (critChance > 0)
            {
                // Both chances are percentages compared against a roll from 0 to 100.
                var isCrit = _random.Range(0, 100) < critChance;
                if (isCrit)
                {
                    damage *= critMultiplier;
                    damageDone.IsCrit = true;
                }
            }

            // Flat reduction comes after the crit, so the crit multiplies the unreduced damage.
            // For example, 15 with crit 2 and reduction 5 gives 25.
            damage -= damageReduction;

            // Dodge is rolled last; it zeroes the damage but leaves IsCrit set if a crit was
            // rolled.
            if (dodgeChance > 0)
            {
                var isDodge = _random.Range(0, 100) < dodgeChance;
                if (isDodge)
                {
                    damage = 0;
                    damageDone.IsDodged = true;
                }
            }

            // The clamp turns a reduction larger than the damage into 0 rather than a negative
            // value, e.g. 3 minus 5 gives 0.
            damageDone.DamageValue = Mathf.Max(0f, damage);
            return damageDone;
        }
    }
}
