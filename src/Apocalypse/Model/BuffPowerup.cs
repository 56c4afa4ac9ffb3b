/*
 * Changes one unit property by Power through a property setter until cleared, and reports the size
 * of the change measured against the value before the buff.
 */
using Apocalypse.Data;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Config;
using Assets.Scripts.Services.Utils;

namespace Apocalypse.Model
{
    public class BuffPowerup : AbstractPowerup
    {
        private readonly PropertySetterFactory _propertySetterFactory;
        private readonly AffectedProperty _property;

        private PropertySetter<float> _propertySetter;

        public BuffPowerup(PowerupConfig config, PropertySetterFactory propertySetterFactory) : base(config)
        {
            if (config.BuffProperty.Equals(BuffPropertyType.None))
                throw new System.InvalidOperationException("Not specified buff property for powerup");
            // The None check runs before the mapping, so a powerup is never built without a buff
            // property.
            _property = config.BuffProperty.ToPropertyType();
            _propertySetterFactory = propertySetterFactory;
        }

        public override float Apply(Unit unit)
        {
            // Read before the setter applies, so the return is based on the unbuffed value: a
            // value of 100 with Power 0.2 returns 20.
            var currentAmount = PropertyTypeUtil.GetCompositeProperty(unit, _property).Value;
            // Each Apply replaces the stored setter, and Clear cancels only the latest one; Clear
            // needs Apply to have run first.
            _propertySetter = _propertySetterFactory.Create<float>(unit, _property, Power);
            _propertySetter.Apply();
            return Power * currentAmount;
        }

        public override void Clear(Unit unit)
        {
            _propertySetter.Cancel();
        }

        public AffectedProperty GetAffectedProperty()
        {
            return _property;
        }

        public override bool IsSameType(IPowerup powerup)
        {
            if (!base.IsSameType(powerup))
                return false;
            var buffPowerup = powerup as BuffPowerup;
            if (buffPowerup == null)
                return false;
            return _property == buffPowerup._property;
        }
    }
}
