/*
 * Controls an enemy bot. While the bot is alive, it keeps one functional victim from another
 * alliance, preferring units that are not player entities. It spreads bots across victims by the
 * bot's index in its owner's unit list. Chasing is delegated to a BotHunterToDestinationSequence,
 * which is rebuilt when the victim changes or moves its destination. The delay controller can
 * postpone both retargeting and rebuilding.
 */
using System;
using System.Linq;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.Services.Entity;
using Zenject;

namespace Apocalypse.Commands.UnitAction {
	public class EnemyBotSequence : UnitActionSequence {
		public class Factory : IFactory<Unit, EnemyBotSequence> {
			private readonly EnemyBotSequenceParams _fixedParams;

			public Factory(EnemyBotSequenceParams fixedParams) {
				_fixedParams = fixedParams;
			}

			public EnemyBotSequence Create(Unit param) {
				return new EnemyBotSequence(param, _fixedParams);
			}
		}

		private readonly BotHunterToDestinationSequence.Factory _hunterFactory;
		private readonly UnitAlianceManager _alianceManager;
		private readonly World _world;
		private readonly PlayerUnitManager _playerUnitManager;
		private readonly int _botIndex;
		private HumanUnit _unitToAttack;
		private BotHunterToDestinationSequence _hunterSequence;
		private BotMainActivity _mainActivity;
		private bool _isInitialized;
		private WorldPosition _victimDestination;
		private readonly BotDelayController _botDelayController;

		[Inject]
		public EnemyBotSequence(Unit unit, EnemyBotSequenceParams fixedParams) : base(unit, fixedParams.Processor) {
			_alianceManager = fixedParams.AlianceManager;
			_playerUnitManager = fixedParams.PlayerUnitManager;
			_world = fixedParams.World;
			_hunterFactory = fixedParams.HunterFactory;
			_botDelayController = fixedParams.BotDelayController;

			// The bot's index is its position in the owning PVP player's unit list, found by
			// ConfigId. Single throws unless exactly one player matches. If no unit matches,
			// FindIndex gives -1, which the target choice clamps to 0.
			var botPlayerId = fixedParams.PlayerUnitManager.GetPvpPlayer(unit);
			var botPlayer = fixedParams.SessionData.PvpPlayers.Single(x => x.PlayerId == botPlayerId);
			_botIndex = botPlayer.Units.ToList().FindIndex(x => x.UnitId == unit.ConfigId);
		}

		protected override ActionStatus Step() {
			if (!Unit.IsFunctional.Value) {
				var hero = (HumanUnit)Unit;
				return hero.LifeCount.Value > 0 ? ActionStatus.InProgress : ActionStatus.Complete;
			}

			if (!_isInitialized) {
				_mainActivity = BotMainActivity.GotoBattle;
				_isInitialized = true;
			}

			switch (_mainActivity) {
				case BotMainActivity.GotoBattle:
					GotoBattleStep();
					break;
				default:
					throw new ArgumentOutOfRangeException(_mainActivity.ToString());
			}

			return ActionStatus.InProgress;
		}

		private void GotoBattleStep() {
			if (_unitToAttack == null || !_unitToAttack.IsFunctional.Value) {
				if (_botDelayController.Delay(Unit, DelayCommandType.EnemyStartNewAttack)) {
					return;
				}
				
				var availableTargets = _world.HumanUnits.Where(x =>
						x.IsFunctional.Value && _alianceManager.GetAliance(x) != _alianceManager.GetAliance(Unit));

				// OrderBy on a bool puts false first, so units that are not player entities come
				// before player units.
				var availableTargetsArray = availableTargets.OrderBy(x => _playerUnitManager.IsPlayerEntity(x)).ToArray();

				// Bots spread over the victims by index. For example, with three targets, bot
				// index 4 picks element 1 and index -1 picks element 0.
				_unitToAttack = availableTargetsArray.Length == 0 ? null :
						availableTargetsArray.Length == 1 ? availableTargetsArray[0] : availableTargetsArray[Math.Max(_botIndex, 0) % availableTargetsArray.Length];

				if (_unitToAttack == null) {
					return;
				}

				UpdateGotoAttackAction();
			}

			if (_unitToAttack.Destination != _victimDestination) {
				// While delayed, the old hunter keeps running toward the stale destination instead
				// of stopping.
				if (_botDelayController.Delay(Unit, DelayCommandType.EnemyUpdateAttackAfterTargetChangeDestination)) {
					_hunterSequence.InvokeStep();
					return;
				}
				
				UpdateGotoAttackAction();
			}

			_hunterSequence.InvokeStep();
		}

		private void UpdateGotoAttackAction() {
			if (_hunterSequence != null) {
				_hunterSequence.Dispose();
			}

			_hunterSequence = _hunterFactory.Create(Unit, _unitToAttack);
			// The victim's current destination is stored so that later steps can detect when it
			// changes.
			_victimDestination = _unitToAttack.Destination;
		}

		public override void Dispose() {
			if (_hunterSequence != null) {
				_hunterSequence.Dispose();
			}
		}
	}
}
