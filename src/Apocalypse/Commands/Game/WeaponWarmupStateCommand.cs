/*
 * Each step drives weapon warm-up and cool-down for every human and robot unit. It tracks, per
 * unit InstanceId, whether the unit is attacking and the tick when that last changed. While the
 * unit attacks, the weapon becomes warmed up after its WarmupTime in ticks. After attacking stops,
 * a warmed-up weapon returns to Idle after CooldownTimeAfterWarmup. Signals and weapon state
 * changes are fired at the starts of these phases.
 */
using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.Game
{
    public class WeaponWarmupStateCommand : GameCommand
    {
        private readonly World _world;
        private readonly GameTime _gameTime;
        private readonly WeaponWarmupChangedSignal.Trigger _weaponWarmupSignalTrigger;

        /// <summary>
        /// Entries are created lazily on a unit's first step and are not removed here.
        /// </summary>
        private readonly Dictionary<string, WeaponStatusData> _weaponStatuses = new Dictionary<string, WeaponStatusData>();

        public WeaponWarmupStateCommand(World world, GameTime gameTime, WeaponWarmupChangedSignal.Trigger weaponWarmupSignalTrigger)
        {
            _world = world;
            _gameTime = gameTime;
            _weaponWarmupSignalTrigger = weaponWarmupSignalTrigger;
        }

        public override void Dispose()
        {}

        protected override GameCommandStatus PerformStep()
        {
            for (var i = 0; i < _world.HumanUnits.Count; i++)
            {
                var humanUnit = _world.HumanUnits[i];
                UpdateWeaponStatusData(humanUnit);
                UpdateWarmupState(humanUnit);
            }

            for (var i = 0; i < _world.RobotUnits.Count; i++)
            {
                var robotUnit = _world.RobotUnits[i];
                UpdateWeaponStatusData(robotUnit);
                UpdateWarmupState(robotUnit);                
            }

            return GameCommandStatus.InProgress;
        }

        private void UpdateWeaponStatusData(Unit unit)
        {
            var unitInstanceId = unit.InstanceId;
            // A fresh entry starts with IsAttacking false and tick 0, so a unit first seen while
            // attacking registers a change on that step.
            if (!_weaponStatuses.ContainsKey(unitInstanceId))
                _weaponStatuses[unitInstanceId] = new WeaponStatusData();

            var weaponStatus = _weaponStatuses[unitInstanceId];

            var isAttacking = unit.IsAttacking;
            // The change tick is recorded before UpdateWarmupState runs in the same step. That
            // call then sees ticksPassed 0 and fires the start signal right after this cancel
            // signal.
            if (weaponStatus.IsAttacking != isAttacking)
            {
                weaponStatus.ChangeAttackStateTick = _gameTime.Tick;
                weaponStatus.IsAttacking = isAttacking;

                _weaponWarmupSignalTrigger.Fire(new WeaponWarmupChangedSignal.Data
                {
                    Unit = unit,
                    State = WeaponWarmupChangedSignal.WarmupState.CancelledWarmupOrCooldown,
                    Ticks = 0
                });
            }
        }

        private void UpdateWarmupState(Unit unit)
        {
            var weaponStatus = _weaponStatuses[unit.InstanceId];
            // Number of ticks since the unit last started or stopped attacking.
            var ticksPassed = _gameTime.Tick - weaponStatus.ChangeAttackStateTick;

            var weapon = unit.Weapon.Value;
            var isWarmedUp = weapon.IsWarmedUp;

            if (weaponStatus.IsAttacking)
            {
                if (!isWarmedUp)
                {
                    // For example, WarmupTime 0.5 with ConstantTickTime 0.02 needs 25 ticks of
                    // continuous attacking.
                    var requiredTicks = (int)(weapon.WarmupTime.Value / _gameTime.ConstantTickTime);
                    if (ticksPassed >= requiredTicks)
                    {
                        weapon.IsWarmedUp = true;
                    }

                    // Only the step on which attacking began fires StartedWarmup and sets
                    // WarmingUp. With requiredTicks 0, the weapon is also marked warmed up in that
                    // same step.
                    if (ticksPassed == 0)
                    {
                        _weaponWarmupSignalTrigger.Fire(new WeaponWarmupChangedSignal.Data
                        {
                            Unit = unit,
                            State = WeaponWarmupChangedSignal.WarmupState.StartedWarmup,
                            Ticks = requiredTicks
                        });
                        weapon.State.OnNext(Weapon.WeaponState.WarmingUp);
                    }
                }
            }
            else if (isWarmedUp)
            {
                // This branch runs only when the weapon was warmed up as attacking stopped. A
                // weapon that stopped before warming up is not touched here.
                var requiredTicks = (int)(weapon.CooldownTimeAfterWarmup / _gameTime.ConstantTickTime);
                if (ticksPassed >= requiredTicks)
                {
                    weapon.IsWarmedUp = false;
                    weapon.State.OnNext(Weapon.WeaponState.Idle);
                }

                // On the step attacking stopped, StartedCooldown is fired with the cool-down
                // length in ticks.
                if (ticksPassed == 0)
                {
                    _weaponWarmupSignalTrigger.Fire(new WeaponWarmupChangedSignal.Data
                    {
                        Unit = unit,
                        State = WeaponWarmupChangedSignal.WarmupState.StartedCooldown,
                        Ticks = requiredTicks
                    });
                    weapon.State.OnNext(Weapon.WeaponState.Cooldown);
                }
            }
        }

        /// <summary>
        /// Last known attacking flag for a unit and the tick it last changed.
        /// </summary>
        internal class WeaponStatusData
        {
            public bool IsAttacking { get; set; }
            public int ChangeAttackStateTick { get; set; }
        }

        public class Factory : Zenject.Factory<WeaponWarmupStateCommand>
        {}
    }
}
