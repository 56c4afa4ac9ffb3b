/*
 * Walks a human unit to a crop container. Once it arrives, it fires a check-container signal and
 * reports completion. Each step first aborts if the unit is no longer functional or the container
 * is empty. On the first step only, it creates the move sequence. It then advances that sequence
 * while the unit is farther than 0.6 from the container. The move sequence is owned here and
 * released in Dispose.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
    public class GotoOpenChestActionSequence : UnitActionSequence
    {
        /// <summary>
        /// Zenject factory: callers pass the unit and the container, and the container supplies the
        /// move factory, the signal trigger and the processor.
        /// </summary>
        public class Factory : Factory<HumanUnit, CropContainer, GotoOpenChestActionSequence>
        {
        }

        private readonly IFactory<Unit, WorldPosition, bool, OldSelfGuardedMoveSequence> _moveUnitFactory;
        private readonly Apocalypse.Signals.CheckContainerSignal.Trigger _checkContainerTrigger;
        private OldSelfGuardedMoveSequence _oldSelfGuardedMovement;
        private bool _isInitialized;
        public CropContainer CropContainer { get; private set; }

        public GotoOpenChestActionSequence(HumanUnit unit,
            CropContainer cropContainer,
            OldSelfGuardedMoveSequence.Factory moveUnitFactory,
            Apocalypse.Signals.CheckContainerSignal.Trigger checkContainerTrigger,
            UnitCommandProcessor processor) : base(unit, processor)
        {
            CropContainer = cropContainer;
            _moveUnitFactory = moveUnitFactory;
            _checkContainerTrigger = checkContainerTrigger;
        }

        protected override ActionStatus Step()
        {
            if (!Unit.IsFunctional.Value)
                return ActionStatus.Aborted;

            if (CropContainer.IsEmpty)
                return ActionStatus.Aborted;

            // The move target is the container position read on the first step. Later steps keep
            // that move sequence even if the container's position changes afterwards.
            if (!_isInitialized)
            {
                _isInitialized = true;
                SetupMovement(Unit, CropContainer.Position.Value);
            }

            var dist = WorldPosition.Distance(Unit.Position.Value, CropContainer.Position.Value);
            // Within 0.6 the move is skipped. Otherwise a Complete from the move falls through to
            // the signal below even if the unit is still beyond 0.6, and any other status is
            // passed back unchanged.
            if (dist > 0.6f)
            {
                var status = _oldSelfGuardedMovement.InvokeStep();

                if (status != ActionStatus.Complete)
                    return status;
            }
            
            // The cast holds because the constructor accepts only a HumanUnit.
            _checkContainerTrigger.Fire(new Apocalypse.Signals.CheckContainerSignal.Data {Unit = (HumanUnit) Unit, CropContainer = CropContainer});
            return ActionStatus.Complete;
        }

        private void SetupMovement(Unit unit, WorldPosition worldPosition)
        {
            _oldSelfGuardedMovement = _moveUnitFactory.Create(unit, worldPosition, true);
        }

        /// <summary>
        /// Null until the first Step, so a sequence disposed before it ever ran has nothing to
        /// release.
        /// </summary>
        public override void Dispose()
        {
            if (_oldSelfGuardedMovement != null)
            {
                _oldSelfGuardedMovement.Dispose();
            }
        }
    }
}
