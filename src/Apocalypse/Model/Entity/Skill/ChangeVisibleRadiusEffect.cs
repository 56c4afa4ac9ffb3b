/*
 * Timed sight-range change for unit targets. Value1 is the multiplicator added to the target's
 * VisibleRange composite property, and Value2 is the duration registered with the state-effect
 * storage along with the post-effect ids.
 */
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Entity.Skill
{
	public class ChangeVisibleRadiusEffect : SkillEffect
	{
		private readonly PropertySetterFactory _propertySetterFactory;
		private readonly StateEffectStorage _stateEffectStorage;

		public float Duration;
		public float RangeModifier;

		public ChangeVisibleRadiusEffect(
			SkillEffectConfig config, 
			PropertySetterFactory propertySetterFactory, 
			StateEffectStorage stateEffectStorage)
			: base(config)
		{
			RangeModifier = config.Value1;
			Duration = config.Value2;
			_propertySetterFactory = propertySetterFactory;
			_stateEffectStorage = stateEffectStorage;
		}

		public override void Apply(UnitSkill unitSkill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			var unitTarget = target as Unit;
			// Null and non-unit targets are skipped.
			if (unitTarget == null)
				return;

			var propertySetter = _propertySetterFactory.Create(unitTarget, AffectedProperty.VisibleRange, RangeModifier);
			_stateEffectStorage.AddStateEffect(target, propertySetter, Duration, PostEffectIds);
		}
	}
}
