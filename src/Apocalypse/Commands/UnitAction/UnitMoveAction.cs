/*
 * Drives one unit toward a world position as a stepwise action, where each Step call advances
 * movement by one fixed tick and reports progress, completion or abort. The first Step only hands
 * the destination and flags to a per-unit HumanMovementSystem and keeps the destination it
 * returns. Later steps publish that destination on the unit, then check reachability, arrival,
 * rotation and permission to move, in that order. Dispose stops the movement agent. A debug timing
 * measurement is logged when this unit is the one being measured.
 */
using System.Diagnostics;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Services.Entity;
using Apocalypse.View.Entity;
using Debug = UnityEngine.Debug;

namespace Apocalypse.Commands.UnitAction
{
    public class UnitMoveAction : UnitAtomicAction
    {
        /// <summary>
        /// Creates actions without movement flags, so each one falls back to the unit's own
        /// MoveBlockerFlags.
        /// </summary>
        public class Factory : Zenject.IFactory<Unit, WorldPosition, UnitMoveAction>
        {
            private readonly HumanMovementSystem.Factory _navigationAgentFactory;
            private readonly MovementProperties _movementProperties;
            private readonly World _world;

            public Factory(HumanMovementSystem.Factory navigationAgentFactory, MovementProperties movementProperties, World world)
            {
                _navigationAgentFactory = navigationAgentFactory;
                _movementProperties = movementProperties;
                _world = world;
            }

            public UnitMoveAction Create(Unit unit, WorldPosition destination)
            {
                return new UnitMoveAction(unit, destination, _navigationAgentFactory, _movementProperties, _world);
            }
        }

        public class FactoryWithNavFlags : Zenject.Factory<Unit, NavPointFlags, WorldPosition, UnitMoveAction>
        {}

        private readonly GameTime _gameTime;
        private readonly NavPointFlags _movementFlags;
        private readonly HumanMovementSystem _movement;
        private readonly MovementProperties _movementProperties;
        private WorldPosition _destination;
        private bool _isInitialized;
        /// <summary>
        /// Debug stopwatch reading at the initializing step, logged later alongside the time of the
        /// first real move.
        /// </summary>
        private long _firstStep;

        public UnitMoveAction(Unit unit, WorldPosition destination, HumanMovementSystem.Factory navigationAgentFactory, MovementProperties movementProperties, World world, NavPointFlags? movementFlags = null) : base(unit)
        {
            _movement = navigationAgentFactory.Create(unit);
            // A null argument falls back to the unit's MoveBlockerFlags.
            _movementFlags = movementFlags ?? unit.MoveBlockerFlags;
            _gameTime = world.GameTime;
            _destination = destination;
            _movementProperties = movementProperties;
        }

        protected override ActionStatus Step()
        {
            if (!_isInitialized) {
                // SetDestination may return a position other than the one requested; the returned
                // value replaces the stored destination and is what later steps write to the unit.
                _destination = _movement.SetDestination(_destination, _movementFlags);
                _isInitialized = true;
                if (DebugData.MeasureCommandDelay.IsEnabled && DebugData.MeasureCommandDelay.Unit == Unit) {
                    _firstStep = DebugData.MeasureCommandDelay.Stopwatch.ElapsedMilliseconds;
                }
                // The initializing step never moves the unit, so movement starts on the second
                // call.
                return ActionStatus.InProgress;
            }

            // Written on every step after initialization, including steps that go on to abort or
            // complete.
            Unit.Destination = _destination;

            // This is checked before arrival, so an unreachable flag aborts the action ahead of
            // any completion test.
            if (_movement.IsCannotReachTarget) {
                return ActionStatus.Aborted;
            }

            if (_movement.IsReachedDestination()) {
                return ActionStatus.Complete;
            }

            // Rotation runs before the can-move check, so a unit that may not move still turns
            // toward its path on the step that aborts.
            if (_movement.IsUnitRequiresRotationToPath()) {
                _movement.RotateUnitToPath(_gameTime.ConstantTickTime);
            }

            if (!_movementProperties.GetUnitCanMove(Unit)) {
                return ActionStatus.Aborted;
            }

            _movement.MoveUnit(_gameTime.ConstantTickTime);
            // Clearing the measured unit after the first real move means later steps never log
            // again.
            if (DebugData.MeasureCommandDelay.IsEnabled && DebugData.MeasureCommandDelay.Unit == Unit) {
                DebugData.MeasureCommandDelay.Unit = null;
                DebugData.MeasureCommandDelay.Stopwatch.Stop();
                Debug.LogError("first step " + _firstStep + ". Start move: " + DebugData.MeasureCommandDelay.Stopwatch.ElapsedMilliseconds);
            }
            return ActionStatus.InProgress;
        }

        /// <summary>
        /// Stops the movement agent whether the action completed, aborted or is still running.
        /// </summary>
        public override void Dispose()
        {
            _movement.Stop();
        }

    }
}
