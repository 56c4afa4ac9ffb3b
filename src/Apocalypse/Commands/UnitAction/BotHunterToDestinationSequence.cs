/*
 * Chases one target unit. On the first step it picks an attack position, starts auto-attacking the
 * target and fires the start-hunter signal. On each step it may try a skill, switches between
 * approaching and a short retreat, and advances the matching move action. The tick of the unit's
 * last movement drives the switch: standing still too long, or being under a visible-range effect,
 * starts a retreat. The retreat ends once the unit has stood still long enough again. The sequence
 * aborts when the target stops being functional.
 */
using System;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Commands.UnitAction {
	public class BotHunterToDestinationSequence : UnitActionSequence {
		public class Factory : IFactory<Unit, Unit, BotHunterToDestinationSequence> {
			private readonly BotHunterToDestinationSequenceParams _fixedParams;

			public Factory(BotHunterToDestinationSequenceParams fixedParams) {
				_fixedParams = fixedParams;
			}

			public BotHunterToDestinationSequence Create(Unit param1, Unit param2) {
				return new BotHunterToDestinationSequence(param1, param2, _fixedParams);
			}
		}

		private readonly IFactory<Unit, WorldPosition, UnitMoveAction> _moveUnitFactory;
		private readonly UnitStartHunterSignal.Trigger _unitStartHunterTrigger;
		private readonly PrototypeAutoAttackController.Factory _autoAttackFactory;
		private readonly BotPositionChooser _botPositionChooser;
		private readonly GameTime _gameTime;
		private readonly StateEffectStorage _stateEffectStorage;
		private readonly ActiveBotSettings _botSettings;
		private WorldPosition _destination;
		private PrototypeAutoAttackController _autoAttackController;
		private UnitMoveAction _moveToTargetAction;
		private UnitMoveAction _moveRetreatAction;
		private bool _isInitialized;
		private readonly BotSkillApplier _botSkillApplier;
		private readonly BotDelayController _botDelayController;

		public readonly Unit Target;
		private bool _isCustomAttackPositionFound;
		/// <summary>
		/// Together with _lastTickPositionKept, this records where the unit last moved and on which
		/// tick, so the step logic can measure how long it has stood still.
		/// </summary>
		private WorldPosition _lastPosition;
		private int _lastTickPositionKept;
		private MoveActivity _moveActivity;

		public BotHunterToDestinationSequence(Unit unit, Unit target, BotHunterToDestinationSequenceParams fixedParams) : base(unit, fixedParams.Processor) {
			Target = target;
			_moveUnitFactory = fixedParams.MoveUnitFactory;
			_unitStartHunterTrigger = fixedParams.UnitStartHunterTrigger;
			_autoAttackFactory = fixedParams.AutoAttackFactory;
			_botPositionChooser = fixedParams.BotPositionChooser.Create();
			_gameTime = fixedParams.GameTime;
			_stateEffectStorage = fixedParams.StateEffectStorage;
			_botSkillApplier = fixedParams.BotSkillApplier;
			_botSettings = fixedParams.BotSettings;
			_botDelayController = fixedParams.BotDelayController;
			CanRunInParallelWith.Add(typeof(UnitSkillAction));
		}

		protected override ActionStatus Step() {
			// The setup runs on the first step, not in the constructor, so the signal fires and
			// the destination is chosen only when the sequence actually starts running.
			if (!_isInitialized) {
				Initialize();
			}

			// This runs before HunterStep so that the retreat timing in SwitchMovementActivity
			// sees movement from this very tick.
			UpdatePositionKeptTick();
			return HunterStep();
		}

		private void Initialize() {
			_autoAttackController = _autoAttackFactory.Create(Unit);
			_autoAttackController.SetTarget(Target);
			_botPositionChooser.Initialize(Unit, Target);
			_destination = _botPositionChooser.ChooseAttackDestination();
			// A destination that differs from the target's own Destination counts as a better
			// attack spot. IsMoveRequired then keeps moving toward it even when the target is
			// already in attack range.
			_isCustomAttackPositionFound = _destination != Target.Destination;
			_moveToTargetAction = _moveUnitFactory.Create(Unit, _destination);
			_moveActivity = MoveActivity.MoveToTarget;
			_unitStartHunterTrigger.Fire(new UnitStartHunterSignal.Data {
				Unit = Unit
			});
			_isInitialized = true;
		}

		private ActionStatus HunterStep() {
			// While a UnitSkillAction is running in parallel, auto-attack and bot skills are both
			// skipped, so they do not compete with the running skill.
			var isCustomSkillApplying = GetParallelCommand(typeof(UnitSkillAction)) != null;
			if (!isCustomSkillApplying) {
				_autoAttackController.InvokeStep();

				// The skill is attempted only on steps where the delay controller does not ask to
				// wait.
				if (!_botDelayController.Delay(Unit, DelayCommandType.EnemyTryApplySkill)) {
					_botSkillApplier.TryApplySkill((HumanUnit)Unit);
				}
			}

			SwitchMovementActivity();
			if (IsMoveRequired()) {
				return Move();
			}

			var isTargetAlive = Target.IsFunctional.Value;
			// No move is needed at this point, so the sequence waits in place while the target is
			// alive and aborts once the target is down.
			return isTargetAlive ? ActionStatus.InProgress : ActionStatus.Aborted;
		}

		private void SwitchMovementActivity() {
			switch (_moveActivity) {
				case MoveActivity.MoveToTarget: {
					// This measures ticks since the unit last moved. With a threshold of 30 and a
					// last move on tick 100, tick 130 triggers the retreat.
					var isTimeToRetreat = _gameTime.Tick - _lastTickPositionKept >= _botSettings.EnemyBotTicksToStartRetreat;
					if (isTimeToRetreat) {
						// When Delay returns true, the switch is postponed and tried again on a
						// later step.
						if (_botDelayController.Delay(Unit, DelayCommandType.EnemyStartRetreatRandomDelay)) {
							return;
						}

						_lastTickPositionKept = _gameTime.Tick;
						_moveActivity = MoveActivity.ShortRetreat;
						UpdateRetreatAction();
					}
					else if (IsBlind()) {
						_lastTickPositionKept = _gameTime.Tick;
						_moveActivity = MoveActivity.ShortRetreat;
						UpdateRetreatAction();
					}
				}
					break;
				case MoveActivity.ShortRetreat:
					// The timer resets whenever the unit moves, so the retreat ends only after the
					// unit has stood still for the completion threshold.
					if (_gameTime.Tick - _lastTickPositionKept >= _botSettings.EnemyBotTicksToCompleteRetreat) {
						if (_botDelayController.Delay(Unit, DelayCommandType.EnemyCompleteRetreatRandomDelay)) {
							return;
						}

						_lastTickPositionKept = _gameTime.Tick;
						_moveActivity = MoveActivity.MoveToTarget;
					}

					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Checks whether any stored state effect on this unit alters VisibleRange.
		/// </summary>
		private bool IsBlind() {
			var stateEffects = _stateEffectStorage.GetEffects();
			for (var i = 0; i < stateEffects.Count; i++) {
				var stateEffect = stateEffects[i];
				if (stateEffect.Entity == Unit && stateEffect.Effect.Property == AffectedProperty.VisibleRange) {
					return true;
				}
			}

			return false;
		}

		private bool IsMoveRequired() {
			var isTargetAlive = Target.IsFunctional.Value;
			if (!isTargetAlive) {
				return false;
			}

			if (_moveActivity == MoveActivity.MoveToTarget) {
				var canAttackTarget = _autoAttackController.CanAttackManualTarget;
				// Movement continues toward a custom spot, or when auto-attack cannot hit the
				// target from the current position.
				var doingBetterMove = _isCustomAttackPositionFound || !canAttackTarget;
				return doingBetterMove;
			}
			else {
				// During a short retreat the unit always moves.
				return true;
			}
		}

		private ActionStatus Move() {
			if (_moveActivity == MoveActivity.MoveToTarget) {
				return _moveToTargetAction.InvokeStep();
			}
			else {
				// If no retreat position was found, the retreat phase keeps stepping the approach
				// move.
				return _moveRetreatAction != null ? _moveRetreatAction.InvokeStep() : _moveToTargetAction.InvokeStep();
			}
		}

		private void UpdatePositionKeptTick() {
			// Only a functional unit whose position changed resets the stand-still timer.
			if (!(Unit.IsFunctional.Value && _lastPosition != Unit.Position.Value)) {
				return;
			}
			
			_lastPosition = Unit.Position.Value;
			_lastTickPositionKept = _gameTime.Tick;
		}

		private void UpdateRetreatAction() {
			// The previous retreat move is disposed first, so each retreat owns exactly one move
			// action.
			if (_moveRetreatAction != null) {
				_moveRetreatAction.Dispose();
				_moveRetreatAction = null;
			}

			var retreatPosition = _botPositionChooser.ChooseRetreatDestination();
			// Without a retreat position the field stays null, and Move falls back to the approach
			// action.
			if (retreatPosition.HasValue) {
				_moveRetreatAction = _moveUnitFactory.Create(Unit, retreatPosition.Value);
			}
		}

		public override void Dispose() {
			if (_moveToTargetAction != null) {
				_moveToTargetAction.Dispose();
			}
			
			if (_moveRetreatAction != null) {
				_moveRetreatAction.Dispose();
			}
		}

		private enum MoveActivity {
			MoveToTarget,
			ShortRetreat,
		}
	}
}
