/*
 * Makes a unit repair damaged geometry over game time, spending a random materials budget at a
 * fixed per-minute rate. A hit signal switches the unit into an older self-guarding sequence until
 * that sequence stops guarding. Repairing then resumes with its time baseline reset, so the
 * guarding minutes are not credited. Each tick of one or more whole minutes repairs the geometry,
 * advances a progress value and raises GeometryRepairedSignal.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Models;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Common;
using Apocalypse.Signals;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
    public class RepairGeometryAction : UnitActionSequence
    {
        private readonly IsGettingHitSignal _attackDetector;
        private readonly IRandom _random;
        private readonly GameSettings _gameSettings;
        private readonly GameTime _gameTime;
        private readonly float _materialsPerMinute;
        private readonly OldSelfGuardingActionSequence _oldSelfGuardingActionSequence;
        private readonly ReactiveProperty<float> _repairProgress = new ReactiveProperty<float>();
        private readonly IRepairableGeometry _geometry;
        private readonly GeometryRepairedSignal.Trigger _wallRepairedTrigger;
        private long _lastTickTime;
        private float _materiaslLeft;
        private bool _wasAttacked;

        [Inject]
        public RepairGeometryAction(
            Apocalypse.Model.Entity.Unit unit,
            IRepairableGeometry geometry,
            OldSelfGuardingActionSequence.Factory selfGuardingFactory,
            World world,
            GeometryRepairedSignal.Trigger wallRepairedTrigger,
            IsGettingHitSignal isGettingHitSignal, 
            IRandom random, 
            GameSettings gameSettings, UnitCommandProcessor processor) 
            : base(unit, processor)
        {
            _geometry = geometry;
            _wasAttacked = false;
            _wallRepairedTrigger = wallRepairedTrigger;
            _gameSettings = gameSettings;
            _oldSelfGuardingActionSequence = selfGuardingFactory.Create(unit);
            _attackDetector = isGettingHitSignal;
            _random = random;
            // For example, an IRandom.Range draw of 80 capped by a MaterialsNeeded of 60 gives 60,
            // and with a WallRepairTimeSec of 30 the rate is 2 per game minute.
            _materiaslLeft = _random.Range(_gameSettings.BuildingMaterialsMinHp, _gameSettings.BuildingMaterialsMaxHp);
            _materiaslLeft = Mathf.Min(_materiaslLeft, geometry.MaterialsNeeded);
            _materialsPerMinute = _materiaslLeft / _gameSettings.WallRepairTimeSec;
            _gameTime = world.GameTime;
            _lastTickTime = _gameTime.TotalMinutes.Value;
            _repairProgress.Value = 0;

            _attackDetector.Event += ReactToAttack;
        }

        /// <summary>
        /// The signal data is not inspected, so every hit event raised switches the unit to
        /// guarding. The -1 marks the time baseline for a reset.
        /// </summary>
        private void ReactToAttack(IsGettingHitSignal.SignalData data)
        {
            _lastTickTime = -1;
            _wasAttacked = true;
        }

        protected override ActionStatus Step()
        {
            if (!Unit.IsFunctional.Value)
            {
                return ActionStatus.Aborted;
            }

            // Once guarding stops or the guarding sequence finishes, the flag clears and this step
            // still returns InProgress, so repair resumes on the next step.
            if (_wasAttacked)
            {
                var status = _oldSelfGuardingActionSequence.InvokeStep();
                var isGuarding = _oldSelfGuardingActionSequence.IsGuarding && 
                                 status == ActionStatus.InProgress;
                if (isGuarding)
                {
                    return status;
                }
                else
                {
                    _wasAttacked = false;
                    return ActionStatus.InProgress;
                }                
            }
            else
            {
                return RepairWallStep();
            }
        }

        /// <summary>
        /// The first step after an attack only re-reads the clock.
        /// </summary>
        private ActionStatus RepairWallStep()
        {
            // can be -1 when unit is under fire
            if (_lastTickTime == -1)
            {
                _lastTickTime = _gameTime.TotalMinutes.Value;
            }
            else
            {
                var hasWallNoHealth    = !_geometry.IsDamaged;
                var hasMaterialsLeft   = _materiaslLeft > 0;
                // Repair completes when the geometry is no longer damaged or the budget is spent.
                var canCompleteRepair  = hasWallNoHealth || !hasMaterialsLeft;
                if (canCompleteRepair)
                {
                    return ActionStatus.Complete;
                }

                var timeToRepair = _gameTime.TotalMinutes.Value - _lastTickTime;
                // A tick needs at least one whole game minute. For example, 3 minutes at 2 per
                // minute repairs 6, capped at the materials left, and adds 3 / 30 = 0.1 to
                // progress.
                if (timeToRepair >= 1)
                {
                    var repair = timeToRepair * _materialsPerMinute;
                    repair = Mathf.Min(_materiaslLeft, repair);
                    _materiaslLeft -= repair;
                    _geometry.Repair(repair);

                    _lastTickTime = _gameTime.TotalMinutes.Value;
                    _repairProgress.Value += timeToRepair / _gameSettings.WallRepairTimeSec;
                    
                    _wallRepairedTrigger.Fire(new GeometryRepairedSignal.SignalData
                    {
                        Progress = _repairProgress,
                        Repairable = _geometry
                    });
                }
            }
            
            return ActionStatus.InProgress;
        }

        /// <summary>
        /// Unhooking from the hit signal stops a disposed action from reacting; the guarding
        /// sequence and progress property are disposed too.
        /// </summary>
        public override void Dispose()
        {
            if (_oldSelfGuardingActionSequence != null)
            {
                _oldSelfGuardingActionSequence.Dispose();
            }
            _attackDetector.Event -= ReactToAttack;
            _repairProgress.Dispose();
        }

        public class Factory : Factory<Apocalypse.Model.Entity.Unit, IRepairableGeometry, RepairGeometryAction>
        {
        }
    }
}
