/*
 * Spawns a scout drone next to the actor and sends it toward the aimed position. The drone is
 * taken from the robot repository, placed and turned, then registered with the entity manager as
 * the actor's drone. A move sequence is then queued on the command processor. The callback handed
 * to CreateDroneUnit fires a signal asking for the actor's skill to change to the skill's
 * SkillToTransform.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Entity;
using Apocalypse.Services.LevelInit;
using Apocalypse.Signals;

namespace Apocalypse.Model.Entity.Skill
{
	public class LaunchDroneEffect : SkillEffect
	{
		private readonly UnitCommandProcessor _commandProcessor;
		private readonly EntityManager _entityManager;
		private readonly ScoutDroneActionSequence.Factory _moveActionFactory;
		private readonly RobotUnitRepository _robotUnitRepository;
		private readonly TransformateUnitSkillSignal.Trigger _unitTransformSkillTrigger;

		public LaunchDroneEffect(
			SkillEffectConfig config, 
			EntityManager entityManager, 
			RobotUnitRepository robotUnitRepository, 
			UnitCommandProcessor commandProcessor, 
			ScoutDroneActionSequence.Factory moveActionFactory, 
			TransformateUnitSkillSignal.Trigger unitTransformSkillTrigger)
			: base(config)
		{
			_entityManager = entityManager;
			_robotUnitRepository = robotUnitRepository;
			_commandProcessor = commandProcessor;
			_moveActionFactory = moveActionFactory;
			_unitTransformSkillTrigger = unitTransformSkillTrigger;
		}

		public override void Apply(UnitSkill unitSkill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			var droneUnit = _robotUnitRepository.GetById("ScoutDrone");
			// The radius is overridden to 0.2 whatever the drone's configured radius is.
			droneUnit.Radius = 0.2f;
			// The offset is the normalized aim direction, so the drone appears one unit from the
			// actor. For example, an actor at (0,0) aiming at (0,5) gives (0,1).
			var dronePosition = actor.Position.Value + (effectPosition - actor.Position.Value).Normalized;
			droneUnit.Position.Value = dronePosition;
			// The drone is turned toward the target before it is registered, so it starts out
			// facing its destination.
			droneUnit.RotateTowardsInstantly(effectPosition);

			
			_entityManager.CreateDroneUnit(droneUnit, actor, x =>
			{
				_unitTransformSkillTrigger.Fire(new TransformateUnitSkillSignal.Data
				{
					Unit = actor, 
					Skill = unitSkill.SkillToTransform
				});
			});

			var moveAction = _moveActionFactory.Create(droneUnit, effectPosition);
			_commandProcessor.AddTeamAction(new SingleUnitInTeamAction(moveAction));
		}
	}
}
