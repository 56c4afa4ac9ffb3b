/*
 * Drives a unit's automatic attacking one game step at a time: each InvokeStep reloads if needed,
 * picks an enemy and keeps at most one UnitAttackAction alive, stepping it until it ends. A
 * manually set target takes priority. It is rechecked for weapon range and line of sight only
 * every few steps, and it is dropped when it stops functioning or stays unattackable too long;
 * otherwise the unit's behaviour strategy picks the enemy. Changes of manual and current target
 * are broadcast through AttackingTargetUpdatedSignal. The nested Factory keeps one controller per
 * unit, so sequences asking for the same unit share its targeting state.
 */
using System;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Entity;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
    public class PrototypeAutoAttackController : IDisposable
    {
        private readonly IFactory<Unit, GameEntity, UnitAttackAction> _unitAttackFactory;
        private readonly VisibilityProperties                         _visibilityProperties;
        private readonly WeaponHandler                                _weaponHandler;
        private readonly INavProvider                                 _navProvider;
        private readonly AttackingTargetUpdatedSignal.Trigger         _targetUpdatedTrigger;
        private readonly UnitBehaviorManager                          _unitBehaviorManager;
        /// <summary>
        /// Counts down on steps that have a manual target; at zero the target's range and line of
        /// sight are rechecked. It starts at 0, so a fresh controller checks its first manual
        /// target on the first step.
        /// </summary>
        private          int                                          _stepsToCheckManualTargetCanBeAttacked;
        private readonly int                                          _maxStepsToCheckTargetVisible = 5;
        /// <summary>
        /// Reset to 1000 by SetTarget and by each passed check, and decremented on manual-target
        /// steps that skip the check. Since 4 of every 5 such steps skip it, a target that never
        /// passes is forgotten after about 1250 steps.
        /// </summary>
        private          int                                          _stepsToForgetTarget;
        private readonly int                                          _maxStepsToForgetTarget = 1000;

        private Unit             _targetSetManually;
        private UnitAttackAction _unitAttack;
        /// <summary>
        /// Starts at 0, so the first SelectEnemyInRange call queries the strategy at once, and
        /// every fifth call does after that.
        /// </summary>
        private int              _stepsToUpdateEnemy;
        private readonly int     _maxStepsToUpdateEnemy = 5;

        public PrototypeAutoAttackController(
            Unit                          unit,
            SelfGuardingActionSequenceParams selfGuardingActionSequenceParams,
            INavProvider                  navProvider,
            AttackingTargetUpdatedSignal.Trigger targetUpdatedTrigger)
        {
            _unitAttackFactory   = selfGuardingActionSequenceParams.UnitAttackFactory;
            _visibilityProperties = selfGuardingActionSequenceParams.VisibilityProperties;
            _weaponHandler        = selfGuardingActionSequenceParams.WeaponHandler;
            _unitBehaviorManager  = selfGuardingActionSequenceParams.UnitBehaviorManager;
            
            Unit                   = unit;
            _navProvider           = navProvider;
            _targetUpdatedTrigger  = targetUpdatedTrigger;
            
        }

        /// <summary>
        /// True only when the latest check found the manual target in range and in sight. Between
        /// checks it keeps its last value, so it can be up to five steps stale.
        /// </summary>
        public bool CanAttackManualTarget { get; private set; }

        public Unit Unit { get; private set; }

        /// <summary>
        /// This may be a strategy-chosen enemy rather than the manual target.
        /// </summary>
        public Unit GetCurrentTarget()
        {
            return _unitAttack == null ? null : (Unit)_unitAttack.Target;
        }

        /// <summary>
        /// An attack running against another unit is dropped at once. It is replaced right away
        /// only if the new target is in range and in sight; otherwise, or with no attack running,
        /// the target is picked up by later InvokeStep checks.
        /// </summary>
        public void SetTarget(Unit target)
        {
            SetManualTarget(target);
            _stepsToForgetTarget = _maxStepsToForgetTarget;
            if (_unitAttack != null && _unitAttack.Target != _targetSetManually)
            {
                RemoveAttack();
                var actorPosition = Unit.Position.Value;
                var targetPosition = _targetSetManually.Position.Value;

                if (Unit.Weapon.Value.IsInRange(actorPosition, targetPosition) &&
                    _navProvider.IsLineOfSight(actorPosition, targetPosition, NavPointFlags.ViewBlocker,
                        VisionFlags.Visibility))
                {
                    _unitAttack = _unitAttackFactory.Create(Unit, _targetSetManually);
                    NotifyAboutCurrentTarget(_targetSetManually);
                }
            }
        }

        public void Dispose()
        {
            Unit.IsReloading = false;
            RemoveAttack();
        }

        /// <summary>
        /// The order matters here. A non-functional unit drops everything first, IsReloading is
        /// true only on steps that start a reload, and a unit hidden from enemies stops attacking
        /// but keeps its manual target.
        /// </summary>
        public void InvokeStep()
        {
            if (!Unit.IsFunctional.Value)
            {   
                SetManualTarget(null);
                RemoveAttack();
                return;
            }
            
            Unit.IsReloading = false;
            if (_weaponHandler.IsReloadingRequired(Unit))
            {
                _weaponHandler.ReloadWeapon(Unit);
                Unit.IsReloading = true;
            }

            var hideSkillEnabled = !_visibilityProperties.GetVisibleForEnemy(Unit);
            if (hideSkillEnabled)
            {
                RemoveAttack();
                return;
            }

            // UpdateEnemy returns null on most steps, and null leaves the running attack
            // untouched. A new attack starts only when the returned enemy differs from the current
            // one.
            var enemy = UpdateEnemy();
            if (enemy != null)
            {
                if (_unitAttack == null || _unitAttack.Target != enemy)
                {
                    RemoveAttack();
                    _unitAttack = _unitAttackFactory.Create(Unit, enemy);
                    NotifyAboutCurrentTarget((Unit)enemy);
                }
            }

            if (_unitAttack != null)
            {
                var actionStatus = _unitAttack.InvokeStep();

                var isAttackComplete = actionStatus != ActionStatus.InProgress;
                if (isAttackComplete)
                {
                    RemoveAttack();
                }
            }
        }

        /// <summary>
        /// The manual target is returned only on a check step it passes; a failed check falls back
        /// to the strategy. Other steps return null and count toward forgetting the target, which
        /// clears both the target and the attack.
        /// </summary>
        private GameEntity UpdateEnemy()
        {
            if (_targetSetManually != null)
            {
                // A manual target that has stopped functioning is dropped here without the
                // SetManualTarget signal, and selection falls through to the strategy.
                if (!_targetSetManually.IsFunctional.Value)
                {
                    _targetSetManually = null;
                }
            }

            if (_targetSetManually == null)
            {
                return SelectEnemyInRange();
            }
            
            _stepsToCheckManualTargetCanBeAttacked--;
            if (_stepsToCheckManualTargetCanBeAttacked <= 0)
            {
                _stepsToCheckManualTargetCanBeAttacked = _maxStepsToCheckTargetVisible;
                var actorPosition  = Unit.Position.Value;
                var targetPosition = _targetSetManually.Position.Value;

                if (Unit.Weapon.Value.IsInRange(actorPosition, targetPosition) &&
                    _navProvider.IsLineOfSight(actorPosition, targetPosition, NavPointFlags.ViewBlocker,
                        VisionFlags.Visibility))
                {
                    CanAttackManualTarget = true;
                    _stepsToForgetTarget = _maxStepsToForgetTarget;
                    return _targetSetManually;
                }
                else
                {
                    CanAttackManualTarget = false;
                    return SelectEnemyInRange();
                }
            }
            else
            {
                _stepsToForgetTarget--;
                if (_stepsToForgetTarget <= 0)
                {
                    SetManualTarget(null);
                    RemoveAttack();
                }
            }
            
            return null;
        }

        /// <summary>
        /// Queries the behaviour strategy on one call in five and broadcasts its pick, even a null
        /// one. The other calls return null, so the current attack keeps running.
        /// </summary>
        private GameEntity SelectEnemyInRange()
        {
            _stepsToUpdateEnemy--;
            if (_stepsToUpdateEnemy <= 0)
            {
                _stepsToUpdateEnemy = _maxStepsToUpdateEnemy;
                var behavior = _unitBehaviorManager.GetBehavior(Unit);
                var        target    = behavior.SelectTargetStrategy.Execute();
                
                _targetUpdatedTrigger.Fire(new AttackingTargetUpdatedSignal.Data
                {
                    Actor = Unit,
                    Target = (Unit)target
                });
                
                return target;
            }

            return null;
        }

        /// <summary>
        /// IsCurrentlyAttakingTarget false lets listeners tell a chosen target from the one being
        /// attacked. CanAttackManualTarget is reset only when clearing, so a new target keeps the
        /// old flag until its first check.
        /// </summary>
        private void SetManualTarget(Unit target)
        {
            _targetSetManually    = target;
            if (target == null)
            { 
                CanAttackManualTarget = false;
            }
            
            _targetUpdatedTrigger.Fire(new AttackingTargetUpdatedSignal.Data
            {
                Actor                     = Unit,
                Target                    = target,
                IsCurrentlyAttakingTarget = false
            });

        }

        /// <summary>
        /// This broadcasts a null current target even when no attack existed, which makes
        /// PrototypeAutoAttackVisualizer hide that actor's line.
        /// </summary>
        private void RemoveAttack()
        {
            if (_unitAttack != null)
            {
                _unitAttack.Dispose();
            }

            _unitAttack = null;
            
            NotifyAboutCurrentTarget(null);
        }

        private void NotifyAboutCurrentTarget(Unit target)
        {
            _targetUpdatedTrigger.Fire(new AttackingTargetUpdatedSignal.Data
            {
                Actor   = Unit,
                Target  = target,
                IsCurrentlyAttakingTarget = true
            });
        }

        /// <summary>
        /// Create returns the cached controller for a unit it has already seen. A new controller is
        /// also handed to the binder as an IDisposable instance before it is cached.
        /// </summary>
        public class Factory : IFactory<Unit, PrototypeAutoAttackController>
        {
            private readonly IBinder                                           _binder;
            private readonly SelfGuardingActionSequenceParams                  _selfGuardingActionSequenceParams;
            private readonly System.Collections.Generic.Dictionary<Unit, PrototypeAutoAttackController> _unitControllers;
            private readonly Nav2DProvider                                     _nav2DProvider;
            private readonly AttackingTargetUpdatedSignal.Trigger              _attackTragetUpdatedTrigger;

            public Factory(
                IBinder                               binder,
                SelfGuardingActionSequenceParams      selfGuardingActionSequenceParams,
                Nav2DProvider                        nav2DProvider,
                AttackingTargetUpdatedSignal.Trigger attackTragetUpdatedTrigger)
            {
                _binder                           = binder;
                _selfGuardingActionSequenceParams = selfGuardingActionSequenceParams;
                _nav2DProvider                    = nav2DProvider;
                _unitControllers                  = new System.Collections.Generic.Dictionary<Unit, PrototypeAutoAttackController>();
                _attackTragetUpdatedTrigger       = attackTragetUpdatedTrigger;
            }

            public PrototypeAutoAttackController Create(Unit param)
            {
                if (_unitControllers.ContainsKey(param))
                {
                    return _unitControllers[param];
                }

                var selfGuardingActionSequence = new PrototypeAutoAttackController(
                    param, _selfGuardingActionSequenceParams, _nav2DProvider,
                    _attackTragetUpdatedTrigger);
                
                _binder.Bind<IDisposable>().FromInstance(selfGuardingActionSequence);
                
                _unitControllers[param] = selfGuardingActionSequence;
                
                return selfGuardingActionSequence;
            }

            /// <summary>
            /// Returns null for a unit never passed to Create; unlike Create, it never builds a
            /// controller.
            /// </summary>
            public PrototypeAutoAttackController GetUnitController(Unit param)
            {
                if (_unitControllers.ContainsKey(param))
                {
                    return _unitControllers[param];
                }
                
                return null;
            }
        }
    }
}
