using System;
using Apocalypse.Data;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Config;

namespace Assets.Scripts.Services.Utils
{
    /// <summary>
    /// Links the configs' buff property names to the unit properties they scale.
    /// </summary>
    public static class PropertyTypeUtil
    {
        /// <summary>
        /// Maps by name; None has no property and throws.
        /// </summary>
        public static AffectedProperty ToPropertyType(this BuffPropertyType type)
        {
            switch (type)
            {
                case BuffPropertyType.UnitSpeed:
                    return AffectedProperty.UnitSpeed;
                case BuffPropertyType.VisibleRange:
                    return AffectedProperty.VisibleRange;
                case BuffPropertyType.AttackRadius:
                    return AffectedProperty.AttackRadius;
                case BuffPropertyType.WarmupTime:
                    return AffectedProperty.WarmupTime;
                case BuffPropertyType.CritChance:
                    return AffectedProperty.CritChance;
                case BuffPropertyType.WeaponDamage:
                    return AffectedProperty.WeaponDamage;
                default:
                    throw new ArgumentOutOfRangeException(type.ToString());
            }
        }

        /// <summary>
        /// The unit's composite property behind a scalable property; the weapon ones read the
        /// weapon held now. Entities that are not units, and the properties that are not scalable,
        /// throw.
        /// </summary>
        public static ICompositeProperty GetCompositeProperty(this GameEntity entity, AffectedProperty property)
        {
            var unit = entity as Unit;
            if (unit == null)
            {
                throw new InvalidOperationException("Composite properties belong to units, not to " + entity);
            }

            switch (property)
            {
                case AffectedProperty.UnitSpeed:
                    return unit.MovementSpeed;
                case AffectedProperty.VisibleRange:
                    return unit.VisibleRange;
                case AffectedProperty.AttackRadius:
                    return unit.Weapon.Value.AttackDistance;
                case AffectedProperty.WarmupTime:
                    return unit.Weapon.Value.WarmupTime;
                case AffectedProperty.CritChance:
                    return unit.Weapon.Value.CritChance;
                case AffectedProperty.WeaponDamage:
                    return unit.Damage;
                default:
                    throw new ArgumentOutOfRangeException(property.ToString());
            }
        }
    }
}
