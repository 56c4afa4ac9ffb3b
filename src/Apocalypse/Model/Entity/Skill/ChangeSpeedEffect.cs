/*
 * Timed speed change for unit targets. Value1 is the multiplicator added to the target's UnitSpeed
 * composite property, and Value2 is the duration registered with the state-effect storage together
 * with the post-effect ids.
 */
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Entity.Skill
{
	public class ChangeSpeedEffect : SkillEffect
	{
		private readonly PropertySetterFactory _propertySetterFactory;
		private readonly StateEffectStorage _stateEffectStorage;

		public float Duration;
		public float SpeedModifier;

		public ChangeSpeedEffect(
			SkillEffectConfig config, 
			PropertySetterFactory propertySetterFactory, 
			StateEffectStorage stateEffectStorage)
			: base(config)
		{
			SpeedModifier = config.Value1;
			Duration = config.Value2;
			_stateEffectStorage = stateEffectStorage;
			_propertySetterFactory = propertySetterFactory;
		}

		public override void Apply(UnitSkill unitSkill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			var unitTarget = target as Unit;
			// Null and non-unit targets are skipped.
			if (unitTarget == null)
				return;

			var propertySetter = _propertySetterFactory.Create(unitTarget, AffectedProperty.UnitSpeed, SpeedModifier);
			_stateEffectStorage.AddStateEffect(target, propertySetter, Duration, PostEffectIds);
		}
	}
}
