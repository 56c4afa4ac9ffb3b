/*
 * Detonates the drone that the actor currently owns. The drone is looked up through the possession
 * manager, and an explode action is built with Value1 as the radius and Value2 as the damage. The
 * action is then queued as a single-unit team action. The target and effect position are not used.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Entity;

namespace Apocalypse.Model.Entity.Skill
{
	public class ExplodeDroneEffect : SkillEffect
	{
		private readonly DronePosessionManager _dronePosessionManager;
		private readonly ExplodeDroneAction.Factory _explodeDroneFactory;
		private readonly UnitCommandProcessor _unitCommandProcessor;

		public float Damage;
		public float Radius;

		public ExplodeDroneEffect(
			SkillEffectConfig config, 
			DronePosessionManager dronePosessionManager, 
			UnitCommandProcessor unitCommandProcessor, 
			ExplodeDroneAction.Factory explodeDroneFactory) 
			: base(config)
		{
			Radius = config.Value1;
			Damage = config.Value2;

			_dronePosessionManager = dronePosessionManager;
			_unitCommandProcessor = unitCommandProcessor;
			_explodeDroneFactory = explodeDroneFactory;
		}

		public override void Apply(UnitSkill unitSkill, Unit actor, GameEntity target, WorldPosition effectPosition)
		{
			var drone = _dronePosessionManager.GetDrone(actor);
			// An actor without a drone makes the effect do nothing.
			if (drone == null)
				return;

			// The explosion is not run here. It happens when the command processor executes the
			// queued action.
			var command = _explodeDroneFactory.Create(drone, Radius, Damage);
			_unitCommandProcessor.AddTeamAction(new SingleUnitInTeamAction(command));
		}
	}
}
