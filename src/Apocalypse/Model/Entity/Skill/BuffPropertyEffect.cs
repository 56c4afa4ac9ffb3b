/*
 * Applies a timed change to one configurable property of a unit target. Config Value1 is the value
 * handed to the property setter, Value2 the duration, and BuffPropertyType selects the property.
 * Apply builds a PropertySetter and registers it in the state-effect storage together with the
 * post-effect ids.
 */
using System;
using Apocalypse.NetClient.Models.Config;
using Assets.Scripts.Services.Utils;

namespace Apocalypse.Model.Entity.Skill
{
	public class BuffPropertyEffect : SkillEffect
	{
		private readonly float _modifier;
		private readonly float _duration;
		private readonly AffectedProperty _affectedProperty;
		private readonly PropertySetterFactory _propertySetterFactory;
		private readonly StateEffectStorage _stateEffectStorage;

		public BuffPropertyEffect(SkillEffectConfig config, 
			PropertySetterFactory propertySetterFactory, StateEffectStorage stateEffectStorage) 
			: base(config)
		{
			_modifier = config.Value1;
			_duration = config.Value2;
			_affectedProperty = GetAffectedProperty(config);
			_propertySetterFactory = propertySetterFactory;
			_stateEffectStorage = stateEffectStorage;
		}

		public override void Apply(UnitSkill skill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			var unitTarget = target as Unit;
			// Null and non-unit targets are ignored without error.
			if (unitTarget == null)
				return;

			var propertySetter = _propertySetterFactory.Create(unitTarget, _affectedProperty, _modifier);
			_stateEffectStorage.AddStateEffect(target, propertySetter, _duration, PostEffectIds);
		}

		/// <summary>
		/// Throws while the effect is being constructed when the config names no property, so a
		/// misconfigured effect never reaches Apply.
		/// </summary>
		private static AffectedProperty GetAffectedProperty(SkillEffectConfig config)
		{
			if (config.BuffPropertyType == BuffPropertyType.None)
				throw new InvalidOperationException("Not specified property for buff property effect " + config.Id);

			return config.BuffPropertyType.ToPropertyType();
		}
	}
}
