/*
 * Makes a unit chase a given target. The sequence walks toward where the target stood and leaves
 * the attacking to the unit's shared PrototypeAutoAttackController, setting the target on it as
 * the manual one. On each step the controller's CanAttackManualTarget flag decides between moving
 * and holding position. Outside skill use, the sequence aborts once the target stops functioning.
 * A running UnitSkillAction stops the controller from being stepped.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
    /// <summary>
    /// Holds the dependencies every hunter sequence needs, so the Factory can keep one instance and
    /// pass it to each new sequence.
    /// </summary>
    public class PrototypeUnitHunterSequenceParams
    {
        public readonly UnitMoveAction.Factory MoveUnitFactory;
        public readonly UnitStartHunterSignal.Trigger UnitStartHunterTrigger;
        public readonly NavModel NavModel;
        public readonly UnitCommandProcessor Processor;
        public readonly PrototypeAutoAttackController.Factory AutoAttackFactory;
        
        public PrototypeUnitHunterSequenceParams(
            UnitMoveAction.Factory moveUnitFactory, 
            UnitStartHunterSignal.Trigger unitStartHunterTrigger, 
            NavModel navModel,
            UnitCommandProcessor processor,
            PrototypeAutoAttackController.Factory autoAttackFactory)
        {
            MoveUnitFactory = moveUnitFactory;
            UnitStartHunterTrigger = unitStartHunterTrigger;
            NavModel = navModel;
            Processor = processor;
            AutoAttackFactory = autoAttackFactory;
        }
    }
    
    public class PrototypeUnitHunterSequence : UnitActionSequence
    {
        public readonly Unit Target;
        private readonly IFactory<Unit, WorldPosition, UnitMoveAction> _moveUnitFactory;
        private readonly UnitStartHunterSignal.Trigger _unitStartHunterTrigger;
        private readonly PrototypeAutoAttackController.Factory _autoAttackFactory;
        private readonly WorldPosition _destination;
        private PrototypeAutoAttackController _autoAttackController;
        private UnitMoveAction _moveUnitAction;
        private bool _isInitialized;

        public PrototypeUnitHunterSequence(Unit unit, Unit target, PrototypeUnitHunterSequenceParams fixedParams) 
            : base(unit, fixedParams.Processor)
        {
            Target = target;
            _moveUnitFactory = fixedParams.MoveUnitFactory;
            _unitStartHunterTrigger = fixedParams.UnitStartHunterTrigger;
            // The destination is the target's position at construction, clamped by NavModel for
            // this unit's move blockers. It is not updated if the target later moves.
            _destination = fixedParams.NavModel.ClampPosition(target.Position.Value, Unit.MoveBlockerFlags);
            _autoAttackFactory = fixedParams.AutoAttackFactory;

            CanRunInParallelWith.Add(typeof(UnitSkillAction));
        }

        protected override ActionStatus Step()
        {
            // Setup runs on the first step rather than in the constructor, so the controller
            // target, the move action and the start-hunter signal happen only once the sequence
            // actually runs.
            if (!_isInitialized)
            {
                _autoAttackController = _autoAttackFactory.Create(Unit);
                _autoAttackController.SetTarget(Target);
                
                _moveUnitAction = _moveUnitFactory.Create(Unit, _destination);
                _unitStartHunterTrigger.Fire(new UnitStartHunterSignal.Data
                {
                    Unit = Unit
                });
                _isInitialized = true;
            }
                
            // While a skill runs, the controller is not stepped, so CanAttackManualTarget keeps
            // its last value. The unit holds position if the target was last attackable and moves
            // otherwise.
            var useSkillCommand = GetParallelCommand(typeof(UnitSkillAction));
            var isUsingSkill    = useSkillCommand != null;
            if (isUsingSkill)
            {
                var canAttackManualTarget = _autoAttackController.CanAttackManualTarget;
                if (canAttackManualTarget)
                {
                    return ActionStatus.InProgress;
                }
                else
                {
                    return _moveUnitAction.InvokeStep();
                }
            }
            else
            {
                _autoAttackController.InvokeStep();
                
                // The controller refreshes this flag only every five steps, so movement can stop
                // or resume a few steps late. A live target that is not attackable returns the
                // move status, and a dead target gives Aborted.
                var isTargetAlive = Target.IsFunctional.Value;
                var isAttacking = _autoAttackController.CanAttackManualTarget;
                var isMoving = isTargetAlive && !isAttacking;
                
                if (isMoving)
                {
                    return _moveUnitAction.InvokeStep();
                }
                else
                {
                    return isTargetAlive ? ActionStatus.InProgress : ActionStatus.Aborted;
                }
            }
        }

        /// <summary>
        /// Only the move action is disposed; the auto-attack controller is shared through the
        /// per-unit factory cache.
        /// </summary>
        public override void Dispose()
        {
            if (_moveUnitAction != null)
            {
                _moveUnitAction.Dispose();
            }
        }

        public class Factory : IFactory<Unit, Unit, PrototypeUnitHunterSequence>
        {
            private readonly PrototypeUnitHunterSequenceParams _fixedParams;

            public Factory(PrototypeUnitHunterSequenceParams fixedParams)
            {
                _fixedParams = fixedParams;
            }

            public PrototypeUnitHunterSequence Create(Unit param1, Unit param2)
            {
                return new PrototypeUnitHunterSequence(param1, param2, _fixedParams);
            }
        }
    }
}
