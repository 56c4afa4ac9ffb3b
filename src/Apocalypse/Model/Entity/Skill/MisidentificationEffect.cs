/*
 * For EffectTime (Value1), replaces a robot target's friend-or-foe identification with one that
 * the RobotIsEnemyIdentification factory builds for that robot. The PropertySetter saves the
 * previous identification so that cancelling puts it back.
 */
using Apocalypse.Model.Entity.Behavior;
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Entity.Skill
{
	public class MisidentificationEffect : SkillEffect
	{
		private readonly PropertySetterFactory _propertySetterFactory;
		private readonly RobotIsEnemyIdentification.Factory _robotIsEnemyIdentificationFactory;
		private readonly StateEffectStorage _stateEffectStorage;

		public float EffectTime;

		public MisidentificationEffect(
			SkillEffectConfig config, 
			StateEffectStorage stateEffectStorage, 
			PropertySetterFactory propertySetterFactory, 
			RobotIsEnemyIdentification.Factory robotIsEnemyIdentificationFactory)
			: base(config)
		{
			EffectTime = config.Value1;
			_stateEffectStorage = stateEffectStorage;
			_propertySetterFactory = propertySetterFactory;
			_robotIsEnemyIdentificationFactory = robotIsEnemyIdentificationFactory;
		}

		public override void Apply(UnitSkill unitSkill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			// Only RobotUnit targets qualify, because the setter casts the entity to RobotUnit to
			// reach its behavior. Other units are ignored.
			var unitTarget = target as RobotUnit;
			if (unitTarget == null)
				return;

		    var validationSystem = _robotIsEnemyIdentificationFactory.Create(unitTarget);
            // The explicit type argument makes T the interface rather than the concrete class.
            // Without it, saving the current identification could fail the cast inside
            // PropertySetter.Apply.
            var propertySetter = _propertySetterFactory.Create<IFriendOrFoeIdentification>(unitTarget, AffectedProperty.FriendOrFoeIdentificationSystem, validationSystem);
			_stateEffectStorage.AddStateEffect(target, propertySetter, EffectTime, PostEffectIds);
		}
	}
}
