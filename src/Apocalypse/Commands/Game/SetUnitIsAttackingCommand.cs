/*
 * Each step updates IsAttacking for every functional human and robot unit. A change reported by
 * GetIsAttackingThisTick is applied only after it has persisted for two ticks, which filters out
 * one-tick flickers. It also reloads a unit's weapon instantly once the unit has been out of the
 * attacking state long enough. Per-unit bookkeeping lives in _unitStatuses, keyed by InstanceId;
 * an entry is created the first time a unit is seen and is never removed. Non-functional units are
 * skipped entirely, so their entries are not updated.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using System.Collections.Generic;

namespace Apocalypse.Commands.Game
{
    public class SetUnitIsAttackingCommand : GameCommand
    {
        private const int _ticksToUpdateIsAttackingState = 2;
        private readonly World _world;
        private readonly GameTime _gameTime;
        private readonly Dictionary<string, UnitStatusData> _unitStatuses;
        private readonly WeaponHandler _weaponHandler;
        /// <summary>
        /// Reload delay divided by the tick length. For example, 1.5 / 0.05 gives 30 ticks. It is
        /// kept as a float and compared against integer tick differences.
        /// </summary>
        private readonly float _ticksRequiredForAutoReload;

        public SetUnitIsAttackingCommand(World world, GameTime gameTime, GameSettings gameSettings, WeaponHandler weaponHandler)
        {
            _world = world;
            _gameTime = gameTime;
            _weaponHandler = weaponHandler;

            _unitStatuses = new Dictionary<string, UnitStatusData>();
            _ticksRequiredForAutoReload = gameSettings.TimeToReloadWeaponAutomatically / _gameTime.ConstantTickTime;
        }

        public override void Dispose()
        {
        }

        protected override GameCommandStatus PerformStep()
        {
            for (int i = 0; i < _world.HumanUnits.Count; i++)
            {
                HumanUnit unit = _world.HumanUnits[i];
                UpdateUnitStatusData(unit);
            }

            for (int i = 0; i < _world.RobotUnits.Count; i++)
            {
                RobotUnit unit = _world.RobotUnits[i];
                UpdateUnitStatusData(unit);
            }

            return GameCommandStatus.InProgress;
        }

        private void UpdateUnitStatusData(Unit unit)
        {
            if (unit.IsFunctional.Value == false)
            {
                return;
            }

            string id = unit.InstanceId;

            // A new entry starts with NotifiedIsAttacking false and both ticks at 0. A unit first
            // seen attacking at tick 100 therefore has a difference of 100 and switches at once.
            if (_unitStatuses.ContainsKey(id) == false)
            {
                _unitStatuses[id] = new UnitStatusData();
            }

            UnitStatusData statusData = _unitStatuses[id];

            int tick = _gameTime.Tick;

            bool isAttackingInTick = unit.GetIsAttackingThisTick();

            //restricting status changing in 2 ticks
            if (statusData.NotifiedIsAttacking != isAttackingInTick)
            {
                // Because a mismatch never moves NotifiedChangeAttackStateTick, the difference
                // grows each tick; once it reaches 2 or more, the change is applied.
                int diff = tick - statusData.NotifiedChangeAttackStateTick;
                // Example: the reading agrees through tick 9, then reports a change at tick 10
                // (difference 1, ignored) and again at tick 11 (difference 2, applied). A reading
                // that flips back at tick 11 is never applied.
                if (diff >= _ticksToUpdateIsAttackingState)
                {
                    unit.IsAttacking = isAttackingInTick;
                    statusData.IsAttackingChangedTick = tick;

                    statusData.NotifiedIsAttacking = isAttackingInTick;
                    statusData.NotifiedChangeAttackStateTick = tick;
                }
            }
            else
            {
                // While the reading agrees with the applied state, the reference tick follows the
                // current tick, so any later change has to persist for two ticks.
                statusData.NotifiedChangeAttackStateTick = tick;
            }
            
            // Runs every tick for functional units, whether or not the attacking state changed
            // this tick.
            checkAutoReload();

            void checkAutoReload()
            {
                if (!unit.IsAttacking && _weaponHandler.CanReloadWeaponClip(unit))
                {
                    // Ticks since IsAttacking last changed. For a unit that has never attacked,
                    // this is measured from tick 0.
                    var diff = tick - statusData.IsAttackingChangedTick;
                    if (diff >= _ticksRequiredForAutoReload)
                    {
                        // IsAttackingChangedTick is not reset here, so an instant reload happens
                        // on every tick in which the delay has passed and CanReloadWeaponClip is
                        // true.
                        _weaponHandler.ReloadWeaponInstantly(unit);
                    }
                }
            }
        }

        /// <summary>
        /// Debounce record for one unit: the last applied state, the tick that the pending-change
        /// difference is measured from, and the tick of the last applied change.
        /// </summary>
        internal class UnitStatusData
        {
            public bool NotifiedIsAttacking { get; set; }
            public int NotifiedChangeAttackStateTick { get; set; }
            public int IsAttackingChangedTick { get; set; }
        }
        public class Factory : Zenject.Factory<SetUnitIsAttackingCommand> { }
    }
}
