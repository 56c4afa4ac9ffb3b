/*
 * Hides a unit target from enemies by registering a VisibleForEnemy=false setter in the
 * state-effect storage for Value2, together with the post-effect ids.
 */
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Entity.Skill
{
	public class InvisibleEffect : SkillEffect
	{
		private readonly PropertySetterFactory _propertySetterFactory;
		private readonly StateEffectStorage _stateEffectStorage;

		public bool MakeVisible;
		public float Duration;

		public InvisibleEffect(SkillEffectConfig config, PropertySetterFactory propertySetterFactory, StateEffectStorage stateEffectStorage)
			: base(config)
		{
			// A Value1 of exactly 0 sets MakeVisible, and then Apply does nothing. Any other
			// value, for example 1, enables the hiding.
			MakeVisible = config.Value1 == 0f;
			Duration = config.Value2;
			_stateEffectStorage = stateEffectStorage;
			_propertySetterFactory = propertySetterFactory;
		}

		public override void Apply(UnitSkill unitSkill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			var unitTarget = target as Unit;
			if (unitTarget == null)
				return;

			if (MakeVisible)
				return;

			var propertySetter = _propertySetterFactory.Create(unitTarget, AffectedProperty.VisibleForEnemy, false);
			_stateEffectStorage.AddStateEffect(target, propertySetter, Duration, PostEffectIds);
		}
	}
}
