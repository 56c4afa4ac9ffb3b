/*
 * Moves a unit to a destination while letting a guarding sequence shoot at enemies on the way. The
 * destination is clamped to the navigation model for the unit's move blockers, and the guarding
 * and move actions are created on the first step. While a skill action command holds the unit,
 * only the move is stepped. Otherwise the guarding sequence steps every time, and the move is
 * paused only while guarding is attacking and the unit is set to stop moving to attack.
 */
namespace Apocalypse.Commands.UnitAction
{
	using Infrastructure;
	using Model;
	using Model.Entity;
	using Zenject;

	public class OldSelfGuardedMoveSequence : UnitActionSequence
	{
		/// <summary>
		/// The destination as requested; GetDestination returns the clamped one actually used.
		/// </summary>
		public readonly WorldPosition Destination;
		public readonly bool IsStopMovingToAttack;

		private readonly IFactory<Unit, WorldPosition, UnitMoveAction> _moveUnitFactory;
		private readonly WorldPosition _destination;
		private readonly OldSelfGuardingActionSequence.Factory _actionSequenceUnitFactory;
		private OldSelfGuardingActionSequence _oldSelfGuardingActionSequence;
		private UnitMoveAction _moveUnitAction;
		private bool _isInitialized;

		public OldSelfGuardedMoveSequence(Unit unit, WorldPosition destination, bool isStopMovingToAttack, SelfGuardedMoveSequenceParams selfGuardedMoveSequenceParams)
			: base(unit, selfGuardedMoveSequenceParams.processor)
		{
			Destination = destination;
			IsStopMovingToAttack = isStopMovingToAttack;
			_moveUnitFactory = selfGuardedMoveSequenceParams.moveUnitFactory;
			_destination = selfGuardedMoveSequenceParams.navModel.ClampPosition(Destination, Unit.MoveBlockerFlags);
			_actionSequenceUnitFactory = selfGuardedMoveSequenceParams.actionSequenceUnitFactory;
			// Lets a skill action hold the same unit without either order being cancelled during
			// conflict resolution.
			CanRunInParallelWith.Add(typeof(UnitSkillAction));
		}

		protected override ActionStatus Step()
		{
			// Creating the actions only on the first step means Dispose must cope with them never
			// having been created.
			if (!_isInitialized)
			{
				_oldSelfGuardingActionSequence = _actionSequenceUnitFactory.Create(Unit);
				_moveUnitAction = _moveUnitFactory.Create(Unit, _destination);
				_isInitialized = true;
			}

			var parallelCommand = GetParallelCommand(typeof(UnitSkillAction));
			if (parallelCommand != null)
			{
				return _moveUnitAction.InvokeStep();
			}
			var result = _oldSelfGuardingActionSequence.InvokeStep();
			// Guarding reports only InProgress or Aborted, so an aborted guard never pauses the
			// move.
			var isGuardingInProgress = _oldSelfGuardingActionSequence.IsGuarding && result == ActionStatus.InProgress;
			// With the flag off the unit always moves and the move's result is returned; with it
			// on and an attack running, the guard's InProgress is returned and the unit stands
			// still.
			if (!isGuardingInProgress || !IsStopMovingToAttack)
			{
				result = _moveUnitAction.InvokeStep();
			}
			return result;
		}

		public WorldPosition GetDestination()
		{
			return _destination;
		}

		public override void Dispose()
		{
			if (_moveUnitAction != null)
				_moveUnitAction.Dispose();
			if (_oldSelfGuardingActionSequence != null)
				_oldSelfGuardingActionSequence.Dispose();
		}

		/// <summary>
		/// Creates the sequence from a unit, a destination and the stop-to-attack flag, adding the
		/// shared parameter bundle.
		/// </summary>
		public class Factory : IFactory<Unit, WorldPosition, bool, OldSelfGuardedMoveSequence>
		{
			private readonly SelfGuardedMoveSequenceParams _moveSequenceParams;

			public Factory(SelfGuardedMoveSequenceParams moveSequenceParams)
			{
				_moveSequenceParams = moveSequenceParams;
			}

			public OldSelfGuardedMoveSequence Create(Unit param1, WorldPosition param2, bool param3)
			{
				return new OldSelfGuardedMoveSequence(param1, param2, param3, _moveSequenceParams);
			}
		}
	}

	/// <summary>
	/// Bundles the dependencies shared by every guarded move so the factory takes a single object.
	/// </summary>
	public class SelfGuardedMoveSequenceParams
	{
		public UnitMoveAction.Factory moveUnitFactory;
		public readonly NavModel navModel;
		public readonly UnitCommandProcessor processor;
		public OldSelfGuardingActionSequence.Factory actionSequenceUnitFactory;

		public SelfGuardedMoveSequenceParams(UnitMoveAction.Factory moveUnitFactory, NavModel navModel, UnitCommandProcessor processor, OldSelfGuardingActionSequence.Factory actionSequenceUnitFactory)
		{
			this.navModel = navModel;
			this.processor = processor;
			this.actionSequenceUnitFactory = actionSequenceUnitFactory;
			this.moveUnitFactory = moveUnitFactory;
		}
	}
}
