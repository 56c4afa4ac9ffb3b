/*
 * Drives a unit with a simple autopilot. It picks the first functional human unit from another
 * alliance and moves toward that unit's Destination through a self-guarded move sequence. The move
 * is rebuilt whenever the victim dies or changes destination. The autopilot completes when no
 * enemy is left or when the unit has no lives remaining.
 */
using System.Linq;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services.Entity;
using Zenject;

namespace Apocalypse.Commands.UnitAction {
	public class DebugBotAutopilotSequence : UnitActionSequence {
		public class Factory : Factory<Unit, DebugBotAutopilotSequence> {
		}

		private readonly OldSelfGuardedMoveSequence.Factory _selfGuardingMoveFactory;
		private readonly UnitAlianceManager _alianceManager;
		private readonly World _world;
		private HumanUnit _unitToAttack;
		private OldSelfGuardedMoveSequence _gotoAttackSequence;

		[Inject]
		public DebugBotAutopilotSequence(Unit unit, OldSelfGuardedMoveSequence.Factory selfGuardingMoveFactory,
				UnitAlianceManager alianceManager, World world,
				UnitCommandProcessor processor) : base(unit, processor) {
			_selfGuardingMoveFactory = selfGuardingMoveFactory;
			_alianceManager = alianceManager;
			_world = world;
		}

		protected override ActionStatus Step() {
			// While the unit is down, it waits as long as it still has lives, and finishes once
			// LifeCount reaches zero.
			if (!Unit.IsFunctional.Value) {
				{
					var hero = (HumanUnit)Unit;
					return hero.LifeCount.Value > 0 ? ActionStatus.InProgress : ActionStatus.Complete;
				}
			}

			// A new victim is chosen only when there is none yet or the current one stopped being
			// functional.
			if (_unitToAttack == null || !_unitToAttack.IsFunctional.Value) {
				_unitToAttack = _world.HumanUnits.FirstOrDefault(x =>
						x.IsFunctional.Value && _alianceManager.GetAliance(x) != _alianceManager.GetAliance(Unit));

				if (_unitToAttack == null) {
					return ActionStatus.Complete;
				}

				UpdateGotoAttackAction();
			}

			{
				// The move sequence follows a fixed destination, so it is rebuilt when the victim
				// retargets.
				if (_unitToAttack.Destination != _gotoAttackSequence.Destination) {
					UpdateGotoAttackAction();
				}
			}

			_gotoAttackSequence.InvokeStep();
			return ActionStatus.InProgress;
		}

		/// <summary>
		/// The old move sequence is disposed before a new one is created, so only one is ever
		/// alive.
		/// </summary>
		private void UpdateGotoAttackAction() {
			if (_gotoAttackSequence != null) {
				_gotoAttackSequence.Dispose();
			}

			_gotoAttackSequence = _selfGuardingMoveFactory.Create(Unit, _unitToAttack.Destination, true);
		}

		public override void Dispose() {
			if (_gotoAttackSequence != null) {
				_gotoAttackSequence.Dispose();
			}
		}
	}
}
