/*
 * Moves a unit to a destination while its shared PrototypeAutoAttackController attacks whatever it
 * selects on the way. The move action's status is the sequence's status, so attacking never delays
 * arrival or completion. A running UnitSkillAction stops the controller from being stepped for as
 * long as it runs.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
    public class PrototypeUnitMoveSequenceParams
    {
        public readonly UnitMoveAction.Factory MoveUnitFactory;
        public readonly NavModel NavModel;
        public readonly UnitCommandProcessor Processor;
        public readonly PrototypeAutoAttackController.Factory Factory;

        public PrototypeUnitMoveSequenceParams(
            UnitMoveAction.Factory moveUnitFactory, 
            NavModel navModel,
            UnitCommandProcessor processor, PrototypeAutoAttackController.Factory factory)
        {
            MoveUnitFactory = moveUnitFactory;
            NavModel = navModel;
            Processor = processor;
            Factory = factory;
        }
    }
    
    public class PrototypeUnitMoveSequence : UnitActionSequence
    {
        public readonly WorldPosition Destination;
        private readonly IFactory<Unit, WorldPosition, UnitMoveAction> _moveUnitFactory;
        private readonly PrototypeAutoAttackController.Factory _autoAttackFactory;
        private readonly NavModel _navModel;
        private WorldPosition _destination;
        private PrototypeAutoAttackController _autoAttackController;
        private UnitMoveAction _moveUnitAction;
        private bool _isInitialized;

        public PrototypeUnitMoveSequence(Unit unit, WorldPosition destination, PrototypeUnitMoveSequenceParams fixedParams) 
            : base(unit, fixedParams.Processor)
        {
            Destination = destination;
            _moveUnitFactory = fixedParams.MoveUnitFactory;
            _autoAttackFactory = fixedParams.Factory;
            _navModel = fixedParams.NavModel;

            CanRunInParallelWith.Add(typeof(UnitSkillAction));
        }

        protected override ActionStatus Step()
        {
            if (!_isInitialized)
            {
                // Clamping happens on the first step. Destination and GetDestination still report
                // the unclamped value given at construction.
                _destination = _navModel.ClampPosition(Destination, Unit.MoveBlockerFlags);
                // The controller comes from the per-unit cache, so it may still hold a manual
                // target from a hunter sequence, and stepping it here still honours that target.
                _autoAttackController = _autoAttackFactory.Create(Unit);
                _moveUnitAction = _moveUnitFactory.Create(Unit, _destination);
                _isInitialized = true;
            }
                
            var useSkillCommand = GetParallelCommand(typeof(UnitSkillAction));
            var isUsingSkill    = useSkillCommand != null;
            // With a skill running, only movement advances; the controller is not stepped, so its
            // attack and step counters freeze.
            if (isUsingSkill)
            {
                return _moveUnitAction.InvokeStep();
            }
            else
            {
                _autoAttackController.InvokeStep();
                return _moveUnitAction.InvokeStep();
            }
        }
        

        public WorldPosition GetDestination()
        {
            return Destination;
        }

        /// <summary>
        /// Only the move action is disposed; the shared controller is left for the unit's other
        /// sequences.
        /// </summary>
        public override void Dispose()
        {
            if (_moveUnitAction != null)
            {
                _moveUnitAction.Dispose();
            }
        }

        public class Factory : IFactory<Unit, WorldPosition, PrototypeUnitMoveSequence>
        {
            private readonly PrototypeUnitMoveSequenceParams _fixedParams;

            public Factory(PrototypeUnitMoveSequenceParams fixedParams)
            {
                _fixedParams = fixedParams;
            }

            public PrototypeUnitMoveSequence Create(Unit param1, WorldPosition param2)
            {
                return new PrototypeUnitMoveSequence(param1, param2, _fixedParams);
            }
        }
    }
}
