/*
 * Works out final weapon parameter values and maps each ParameterType to a getter and setter on a
 * HumanUnit. CalculateParameters resolves modificator items and optional upgrade references
 * through the two repositories, then for every ParameterType takes a base value from
 * GetEntityValue and adds the matching modifications through CalculateValue.
 * GetPropertyModification is separate from that flow and returns delegates that read or write the
 * matching unit, armor or weapon property. Both switches throw ArgumentOutOfRangeException for an
 * unlisted value, so a new ParameterType needs a case in each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.Network;

namespace Apocalypse.Commands.UnitAction
{
    public class ParametersCalculator
    {
        private readonly ModificatorItemRepository _modificatorItemRepository;
        private readonly ModificationRepository _modificationRepository;

        public ParametersCalculator(ModificatorItemRepository modificatorItemRepository, ModificationRepository modificationRepository)
        {
            _modificatorItemRepository = modificatorItemRepository;
            _modificationRepository = modificationRepository;
        }

        /// <summary>
        /// Returns one Modification per ParameterType, in the order Enum.GetValues yields them, and
        /// each Value is the final total rather than a delta. For example, a weapon with
        /// Damage.Middle 10 and item modifications of 3 and 2 on WeaponDamage gives WeaponDamage
        /// 15. A null upgradeModRefs means no upgrades, and a null modificatorIds makes Select
        /// throw.
        /// </summary>
        public List<Modification> CalculateParameters(Weapon entityToModify, string[] modificatorIds, ModificationReference[] upgradeModRefs)
        {
            var calculatedModifications = new List<Modification>();

            // Items are resolved once, up front, so each id is looked up a single time per call.
            var modificatorItems = modificatorIds.Select(x => _modificatorItemRepository.GetById(x)).ToArray();
            // Upgrade references are resolved once and then concatenated into the query for every
            // parameter.
            var upgradeMods = upgradeModRefs == null ? null : upgradeModRefs.Select(x => _modificationRepository.GetModification(x.Id, x.Level)).ToArray();

            foreach (ParameterType parameterType in Enum.GetValues(typeof(ParameterType)))
            {
                // Throws for any ParameterType that GetEntityValue has no case for.
                var entityValue = this.GetEntityValue(parameterType, entityToModify);
                var parameter = parameterType;
                // The query is deferred and rebuilt on each loop pass, so the item modification
                // references are resolved through the repository again for every parameter when
                // CalculateValue enumerates it.
                var entityModifications = modificatorItems
                        .SelectMany(x => x.Modifications)
                        .Select(x => _modificationRepository.GetModification(x.Id, x.Level));
                if (upgradeMods != null)
                { 
                    entityModifications = entityModifications.Concat(upgradeMods);
                }
                // Only modifications aimed at the current parameter count, so a parameter with
                // none keeps its base value.
                entityModifications = entityModifications
                        .Where(x => x.Parameter == parameter);

                var calculatedValue = this.CalculateValue(entityValue, entityModifications);
                // An entry is added even when nothing modified the parameter, which keeps the
                // result covering every ParameterType.
                calculatedModifications.Add(new Modification
                {
                    Parameter = parameter,
                    Value = calculatedValue
                });
            }

            return calculatedModifications;
        }

        /// <summary>
        /// Purely additive, with no multipliers or clamping, and an empty sequence sums to 0 and
        /// returns entityValue unchanged. For example, a base of 0.2 with modifications 0.1 and
        /// 0.05 gives 0.35.
        /// </summary>
        public float CalculateValue(float entityValue, IEnumerable<Modification> modifications)
        {
            var bonusVelue = modifications.Sum(x => x.Value);
            return entityValue + bonusVelue;
        }

        /// <summary>
        /// Unit-level parameters (Hitpoints, DodgeChance, Shield, Speed, DamageReduction) start at
        /// 0 because the weapon holds no such value, so their result is the sum of their
        /// modifications alone. Weapon parameters read the weapon, with damage taken from
        /// Damage.Middle and range and crit chance from their Value members.
        /// </summary>
        private float GetEntityValue(ParameterType parameterType, Weapon entityToModify)
        {
            switch (parameterType)
            {
                case ParameterType.Hitpoints:
                    return 0;
                case ParameterType.DodgeChance:
                    return 0; 
                case ParameterType.WeaponDamage:
                    return entityToModify.Damage.Middle;
                case ParameterType.Shield:
                    return 0; 
                case ParameterType.Speed:
                    return 0; 
                case ParameterType.DamageReduction:
                    return 0; 
                case ParameterType.WeaponReloadTicks:
                    return entityToModify.ReloadTicks;
                case ParameterType.WeaponAttackRange:
                    return entityToModify.AttackDistance.Value;
                case ParameterType.WeaponAttackCooldownTicks:
                    return entityToModify.AttackCooldownTicks;
                case ParameterType.WeaponClipSize:
                    return entityToModify.ClipSize;
                case ParameterType.WeaponBulletCountInFireQueue:
                    return entityToModify.BulletCountInFireQueue;
                case ParameterType.WeaponTimeoutBetweenFireQueues:
                    return entityToModify.TicksBetweenFireQueues;
                case ParameterType.WeaponCritChance:
                    return entityToModify.CritChance.Value;
                case ParameterType.WeaponCritMultiplier:
                    return entityToModify.CritMultiplier;
                default:
                    throw new ArgumentOutOfRangeException("parameterType", parameterType, null);
            }
        }

        /// <summary>
        /// Each call builds a new pair of delegates. Armor and weapon entries reach the property
        /// through unit.Armor.Value or unit.Weapon.Value when the delegate runs, not when it is
        /// created.
        /// </summary>
        public PropertyModification GetPropertyModification(ParameterType parameterType)
        {
            switch (parameterType)
            {
                // Hitpoints are written through SetMaxHitPoints rather than by assigning the
                // property.
                case ParameterType.Hitpoints:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.MaxHitPoints.ToFloat(), 
                        SetValue = (unit, value) => unit.SetMaxHitPoints(value), 
                    };
                case ParameterType.DodgeChance:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Armor.Value.DodgeChance, 
                        SetValue = (unit, value) => unit.Armor.Value.DodgeChance = value, 
                    };
                // Reads Damage.Middle but writes through SetDamage, which takes a single float.
                case ParameterType.WeaponDamage:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Weapon.Value.Damage.Middle, 
                        SetValue = (unit, value) => unit.SetDamage(value), 
                    };
                case ParameterType.Shield:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Armor.Value.ShieldValue, 
                        SetValue = (unit, value) => unit.Armor.Value.ShieldValue = value, 
                    };
                // Speed is stored as Fixed4X4, so it is read with ToFloat and written by building
                // a new Fixed4X4 from the float.
                case ParameterType.Speed:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.MovementSpeed.BaseValue.ToFloat(), 
                        SetValue = (unit, value) => unit.MovementSpeed.BaseValue = new Fixed4X4(value),
                    };
                case ParameterType.DamageReduction:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Armor.Value.DamageReduction, 
                        SetValue = (unit, value) => unit.Armor.Value.DamageReduction = value, 
                    };
                // Tick and count properties are ints, and the (int) cast truncates toward zero, so
                // 12.9 is stored as 12 and -0.5 as 0.
                case ParameterType.WeaponReloadTicks:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Weapon.Value.ReloadTicks, 
                        SetValue = (unit, value) => unit.Weapon.Value.ReloadTicks = (int)value,
                    };
                // The getter reads AttackDistance.Value while the setter assigns
                // AttackDistance.BaseValue.
                case ParameterType.WeaponAttackRange:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Weapon.Value.AttackDistance.Value, 
                        SetValue = (unit, value) => unit.Weapon.Value.AttackDistance.BaseValue = value, 
                    };
                case ParameterType.WeaponAttackCooldownTicks:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Weapon.Value.AttackCooldownTicks, 
                        SetValue = (unit, value) => unit.Weapon.Value.AttackCooldownTicks = (int)value,
                    };
                case ParameterType.WeaponClipSize:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Weapon.Value.ClipSize, 
                        SetValue = (unit, value) => unit.Weapon.Value.ClipSize = (int)value,
                    };
                case ParameterType.WeaponBulletCountInFireQueue:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Weapon.Value.BulletCountInFireQueue, 
                        SetValue = (unit, value) => unit.Weapon.Value.BulletCountInFireQueue = (int)value,
                    };
                case ParameterType.WeaponTimeoutBetweenFireQueues:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Weapon.Value.TicksBetweenFireQueues, 
                        SetValue = (unit, value) => unit.Weapon.Value.TicksBetweenFireQueues = (int)value,
                    };
                // Both directions use CritChance.BaseValue, unlike GetEntityValue, which reads
                // CritChance.Value.
                case ParameterType.WeaponCritChance:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Weapon.Value.CritChance.BaseValue, 
                        SetValue = (unit, value) => unit.Weapon.Value.CritChance.BaseValue = value,
                    };
                case ParameterType.WeaponCritMultiplier:
                    return new PropertyModification 
                    { 
                        GetValue = unit => unit.Weapon.Value.CritMultiplier, 
                        SetValue = (unit, value) => unit.Weapon.Value.CritMultiplier = value, 
                    };
                default:
                    throw new ArgumentOutOfRangeException("parameterType", parameterType, null);
            }
        }

        /// <summary>
        /// Holds a read and write pair for one unit property, with floats as the common currency
        /// and the setter doing any conversion to the stored type.
        /// </summary>
        public class PropertyModification
        {
            public Func<HumanUnit, float> GetValue;

            public Action<HumanUnit, float> SetValue;
        }

    }
}
